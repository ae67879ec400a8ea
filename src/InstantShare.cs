namespace IXVEVO.CUE.Gallery.InstantShare
{	using System;
    using System.Runtime.InteropServices;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Globalization;
	using System.Windows.Forms;
    using IXVEVO.CUE.Gallery.Interfaces;
    using IXVEVO.CUE.Gallery.Framework.Tray;
    using IXVEVO.CUE.Gallery.InstantShareResources;
    using IXVEVO.CUE.Utilities.InteropServices.FliteRecorder;
    using IXVEVO.CUE.Windows.Controls.OneVoice;
    using System.Xml;
    using IXVEVO.CUE.Gallery.ImageManager;
    using Trace = System.Diagnostics.Trace;

    /// <summary>
    /// Instant Share Tab for Shrek
	/// </summary>
	public class InstantShare : IXVEVO.CUE.Windows.Controls.LimitedL10N.Form, IGalleryComponent2,IHelp
	{			
		#region private data
		private Panel						_ParentControlPanel;
		private Panel						_ParentWorkareaPanel;
        private StatusBar			        _ParentStatusBar;
        private ItemTray			        _ItemTray;
        private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel _ControlArea = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
        private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel _WorkArea = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();

        private CdFlowWrapper               _CdFlowWrapper;
        private SessionObject               _SessionObject = SessionObject.Instance();

        private string                      _DefaultFile = "hpis_defaults.xml";
        private string                      _ConfigFile = "hpis_config.xml";

        private System.ComponentModel.Container components = null;
        #endregion
		
		/// <summary>
		/// Debug mode sends trace output to a log file in the working directory. If the file cannot
		/// be created, tracing still runs but has no file listener.
		/// </summary>
		public InstantShare()
		{
            if (_SessionObject._Debug)
            {
                try
                {
                    Trace.Listeners.Add(new System.Diagnostics.TextWriterTraceListener(System.IO.File.Create("is_log.txt")));
                }
                catch
                {
                    // Just swallow the exception
                }
                Trace.WriteLine("");
                Trace.WriteLine("Starting tracing in InstantShare");
                Trace.WriteLine("--------------------------------");
                Trace.WriteLine("");
    
                Trace.IndentSize = 3;
                Trace.AutoFlush = true;
            }
			InitializeComponent();
            InitializeComponent2();
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);

            // This must run after the field initializers and before InitializeTransitionTable. At
            // this point _CdFlowWrapper has not been created, so nothing is passed here. SetTray
            // passes the instance later.
            PassCDFlowWrapperInstance();

            // The transition tables have to be filled before any Transition call. Activate depends
            // on them to pick the panels to show.
            InitializeTransitionTable();

            const string contextID = null;
            IXVEVO.CUE.Utilities.InteropServices.ContextManager.ContextManager ctxMngr = new IXVEVO.CUE.Utilities.InteropServices.ContextManager.ContextManager();
            ctxMngr.ContextID = contextID;

            // load the e-mail address cache
            Gallery.InstantShare.EmailAddressCacheHandler.XmlFileName = ctxMngr.GetPath(IXVEVO.CUE.Utilities.InteropServices.ContextManager.MacroStrings.UserLocalAppDataDir + "\\hpis_email.xml");
            // The cache path is static on EmailAddressCacheHandler. It must be set before
            // LoadFromXML, and Terminate saves to the same path.
            Gallery.InstantShare.EmailAddressCacheHandler.LoadFromXML();
        }

        #region Transition Control
        private WebBrowser _WebBrowser = new WebBrowser();
        private ShowDestinationPanel _ShowDestPanel = new ShowDestinationPanel();
        private SendEmailToDestination _SendEmailToDest = new SendEmailToDestination();
        private EditDestinationPanel _EditDestPanel = new EditDestinationPanel();
        private TermsOfServices _TermsOfServices = new TermsOfServices();
        private ServiceInformation _ServiceInfoPanel = new ServiceInformation();

        /// <summary>
        /// The panel containing all of the welcome screen elements
        /// </summary>
        private WelcomeCtrlArea _WelcomeCtrlArea = new WelcomeCtrlArea();

        private Hashtable _WorkAreaTransTable = new Hashtable();
        private Hashtable _ControlAreaTransTable = new Hashtable();

        private InstantShareResources.Resources isResources = new InstantShareResources.Resources();

        /// <summary>
        /// Initializes the transition ctrl area and workarea hash lists used to switch control panels and workarea panels
        /// </summary>
        public void InitializeTransitionTable() {
			// attach transition event to each tray item
			_WelcomeCtrlArea.Transition += new TransitionEvent(this.Transition);
			_WebBrowser.Transition += new TransitionEvent(this.Transition);
			_ShowDestPanel.Transition += new TransitionEvent(this.Transition);
            _EditDestPanel.Transition += new TransitionEvent(this.Transition);
            _SendEmailToDest.Transition += new TransitionEvent(this.Transition);
            _TermsOfServices.Transition += new TransitionEvent(this.Transition);
            _ServiceInfoPanel.Transition += new TransitionEvent(this.Transition);

            // Attach known nestable workarea panel objects to transition control

            try
            {
                // If CdFlowWrapper cannot be constructed, _CdFlowWrapper stays null. The cdFlow
                // entries below are then still set in the control table but are missing from the
                // work area table. Every later use checks for null.
                _CdFlowWrapper = new CdFlowWrapper();
                _CdFlowWrapper.Transition += new TransitionEvent(this.Transition);
                // Both cdFlow keys are overwritten further down with Transitions values. The panel
                // objects stored here therefore never survive in the control table.
                _ControlAreaTransTable[Transitions.cdFlowShow] = this._WelcomeCtrlArea;
                _ControlAreaTransTable[Transitions.cdFlowCancel] = this._WelcomeCtrlArea;
                _WorkAreaTransTable[Transitions.cdFlowShow] = this._CdFlowWrapper;
                _WorkAreaTransTable[Transitions.cdFlowCancel] = this._ShowDestPanel;
            }
            catch 
            {
                _CdFlowWrapper = null;
            }
            
            // Set control area panels
            _ControlAreaTransTable[Transitions.createDestCancel] = Transitions.AllServicesCtrlArea;
            _ControlAreaTransTable[Transitions.createDestSave] = Transitions.AllServicesCtrlArea;
            _ControlAreaTransTable[Transitions.editDestCancel] = Transitions.AllServicesCtrlArea;
            _ControlAreaTransTable[Transitions.editDestSave] = Transitions.AllServicesCtrlArea;
            _ControlAreaTransTable[Transitions.sendEmailCancel] = Transitions.AllServicesCtrlArea;
            _ControlAreaTransTable[Transitions.sendEmailSend] = Transitions.AllServicesCtrlArea;
            _ControlAreaTransTable[Transitions.showDestExecDest] = Transitions.ExecServiceCtrlArea;
            _ControlAreaTransTable[Transitions.showDestNew] = Transitions.CreateShortcutCtrlArea;
            _ControlAreaTransTable[Transitions.showDestExecInteractive] = Transitions.ExecServiceCtrlArea;
            _ControlAreaTransTable[Transitions.termsOfUseCancel] = Transitions.AllServicesCtrlArea;
            _ControlAreaTransTable[Transitions.termsOfUseSave] = Transitions.ExecServiceCtrlArea;
            _ControlAreaTransTable[Transitions.webBrowserBack] = Transitions.AllServicesCtrlArea;
            _ControlAreaTransTable[Transitions.webBrowserCancel] = Transitions.AllServicesCtrlArea;
            // webBrowserNext has a control page but no work area entry. Looking it up in the work
            // area table yields null, so the Transition path that uses the work area fails inside
            // its try and shows the error dialog.
            _ControlAreaTransTable[Transitions.webBrowserNext] = Transitions.ExecServiceCtrlArea;
            _ControlAreaTransTable[Transitions.showTermsOfUse] = Transitions.TOSCtrlArea;
            _ControlAreaTransTable[Transitions.cdFlowShow] = Transitions.CDFlowCtrlArea;
            _ControlAreaTransTable[Transitions.cdFlowCancel] = Transitions.AllServicesCtrlArea;
            _ControlAreaTransTable[Transitions.ServiceInfo] = Transitions.DirectEntryServiceCtrlArea;
            _ControlAreaTransTable[Transitions.ServiceInfoCancel] = Transitions.AllServicesCtrlArea;
            _ControlAreaTransTable[Transitions.ServiceInfoNext] = Transitions.ExecServiceCtrlArea;

            
            // Set work area panels
            _WorkAreaTransTable[Transitions.createDestCancel] = this._ShowDestPanel;
            _WorkAreaTransTable[Transitions.createDestSave] = this._ShowDestPanel;
            _WorkAreaTransTable[Transitions.editDestCancel] = this._ShowDestPanel;
            _WorkAreaTransTable[Transitions.editDestSave] = this._ShowDestPanel;
            _WorkAreaTransTable[Transitions.sendEmailCancel] = this._ShowDestPanel;
            _WorkAreaTransTable[Transitions.sendEmailSend] = this._ShowDestPanel;
            _WorkAreaTransTable[Transitions.showDestExecDest] = this._SendEmailToDest;
            _WorkAreaTransTable[Transitions.showDestNew] = this._EditDestPanel;
            _WorkAreaTransTable[Transitions.showDestExecInteractive] = this._WebBrowser;
            _WorkAreaTransTable[Transitions.termsOfUseCancel] = this._ShowDestPanel;
            _WorkAreaTransTable[Transitions.termsOfUseSave] = this._ShowDestPanel;
            _WorkAreaTransTable[Transitions.showTermsOfUse] = this._TermsOfServices;
            _WorkAreaTransTable[Transitions.webBrowserBack] = this._ShowDestPanel;
            _WorkAreaTransTable[Transitions.webBrowserCancel] = this._ShowDestPanel;
            _WorkAreaTransTable[Transitions.ServiceInfo] = this._ServiceInfoPanel;
            _WorkAreaTransTable[Transitions.ServiceInfoCancel] = this._ShowDestPanel;
            _WorkAreaTransTable[Transitions.ServiceInfoNext] = this._WebBrowser;
        }

        /// <summary>
        /// Transitions the UI from the current state to a new state
        /// </summary>
        /// <param name="o"> A transition event object</param>
        /// <param name="te"> Event arguments for the transition object</param>

        public void Transition(object o, TransEventArgs te)
		{
            Trace.WriteLine("Transition:  " + te._Transition.ToString());
            //Check if TOS Page needs to be displayed and if so, switch to it. 
            ISTabPage workAreaPage = (ISTabPage)(_WorkAreaTransTable[te._Transition]);
            ISTabPage controlAreaPage = this._WelcomeCtrlArea;


            // The first transition of a session skips the terms-of-use check. If it fails,
            // _Initial stays true and execution falls through to the normal path below.
            if (this._SessionObject._Initial)
            {
                try
                {
                    _ControlArea.Controls.Clear();
                    controlAreaPage.Size = _ControlArea.Size;
                    _ControlArea.Controls.Add(controlAreaPage);
                    _ControlArea.BringToFront();
                    _WelcomeCtrlArea.ServiceControlPage((Transitions) _ControlAreaTransTable[te._Transition]);

                    _WorkArea.Controls.Clear();
                    workAreaPage.Size = _WorkArea.Size;
                    _WorkArea.Controls.Add(workAreaPage);

                    workAreaPage.Activate(ref this._SessionObject);

                    this._SessionObject._Initial = false;
                    return;
                }
                catch{
                    MessageDialog.Show(isResources.StringResourceManager.GetString("Shrek-ErrorServiceNotAvailable"), isResources.StringResourceManager.GetString("Shrek-LabelHPPhotosmartPremier"), MessageBoxButtons.OK);
                }
                
            }
            // The terms-of-use page takes over every transition except cancelling it and the CD
            // flow transitions. Without that exclusion, cancelling the terms page would just open
            // it again.
            if (this.CheckIfTOSNeedsToBeDisplayed() && 
                (te._Transition != Transitions.termsOfUseCancel) &&
                (te._Transition != Transitions.cdFlowShow) && 
                (te._Transition != Transitions.cdFlowCancel))
            {
                try
                {
                    ISTabPage _TOSWorkAreaPage = (ISTabPage)(_WorkAreaTransTable[Transitions.showTermsOfUse]);
                    _ControlArea.Controls.Clear();
                    controlAreaPage.Size = _ControlArea.Size;
                    _ControlArea.Controls.Add(controlAreaPage);
                    _ControlArea.BringToFront();
                    _WelcomeCtrlArea.TermsOfServiceBringToFront();

                    _WorkArea.Controls.Clear();
                    workAreaPage.Size = _WorkArea.Size;
                    // The requested work area page is resized but not shown. Only the terms page
                    // is added to the work area.
                    _TOSWorkAreaPage.Size = _WorkArea.Size;
                    _WorkArea.Controls.Add(_TOSWorkAreaPage);

                    // The requested transition is stored in the session. The terms page can then
                    // carry on to it once the user accepts.
                    this._SessionObject._Transition = te._Transition;
                    _TOSWorkAreaPage.Activate(ref this._SessionObject);
                }
                catch{
                    MessageDialog.Show(isResources.StringResourceManager.GetString("Shrek-ErrorServiceNotAvailable"), isResources.StringResourceManager.GetString("Shrek-LabelHPPhotosmartPremier"), MessageBoxButtons.OK);
                }

            }
            else
            {
                try
                {
                    this._SessionObject._Initial = false;
                    // The tray is restored only when offline. Activate hides it and locks it while
                    // _Online is set.
                    if (!_SessionObject._Online)
                    {
                        _ItemTray.SetTrayState(this._SessionObject._TrayState);
                        _ItemTray.SetTrayVisibility(true);
                    }
                    _ControlArea.Controls.Clear();
                    controlAreaPage.Size = _ControlArea.Size;
                    _ControlArea.Controls.Add(controlAreaPage);
                    _ControlArea.BringToFront();
                   _WelcomeCtrlArea.ServiceControlPage((Transitions) _ControlAreaTransTable[te._Transition]);

                    _WorkArea.Controls.Clear();
                    workAreaPage.Size = _WorkArea.Size;
                    _WorkArea.Controls.Add(workAreaPage);

                    workAreaPage.Activate(ref this._SessionObject);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("InstantShare:  Transition:  Exception = " + ex.Message);
                    MessageDialog.Show(isResources.StringResourceManager.GetString("Shrek-ErrorServiceNotAvailable"), isResources.StringResourceManager.GetString("Shrek-LabelHPPhotosmartPremier"), MessageBoxButtons.OK);
                }
            }
        }

        // This function checks whether or not we need to display the ToS page
        /// <summary>
        /// Calculates whether or not the terms of service page needs to be displayed
        /// </summary>
        /// <remarks>
        /// Reads the dontShowTermsPage user setting from the config file
        /// If TOS page is on on then returns true, other wise returns false
        /// </remarks>
        /// <returns>true if TOS page needs to be switched to </returns>
        private bool CheckIfTOSNeedsToBeDisplayed() {
            Trace.WriteLine("ShowDestinationPanel:  CheckIfTOSNeedsToBeDisplayed");
            
            // Initialize to true, which means always do check the TOS content.
            bool retVal = true;

            // This may copy the defaults file into the user profile first. Load throws if the file
            // is missing or malformed, and no exception is caught here.
            string strDefaultConfigFilePath = GetDefaultConfigFile();

            XmlDocument DefaultConfigFile = new XmlDocument();
            // With a null resolver, the config file cannot pull in external entities or DTDs.
            DefaultConfigFile.XmlResolver = null;
            DefaultConfigFile.Load(strDefaultConfigFilePath);

            // Check to see if their is a user settings setting that relates to whether or not to show the TOS page again.
            // If this setting is found, the initial value returned by retVal will be altered.
            XmlNode dontShowNode = DefaultConfigFile.SelectSingleNode("descendant::instantShareConfig/userSettings/dontShowTermsPage");
            // A missing node means the terms page is shown. Only a case-insensitive "true"
            // suppresses it. Any other text, including empty text, keeps it shown.
            if (dontShowNode != null) {
                if (String.Compare (dontShowNode.InnerText, "true", true ) == 0) {
                    retVal = false;
                }
                else {
                    retVal = true;
                }
            }

            if (retVal) {
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Passes an instance of a CdFlow object to the welcome screen control panel
        /// </summary>
        /// <remarks>
        /// For OSs that do not support copyCd, the CdFlow instance is set to null and is handled
        /// appropriately by the welcome screen control panel
        /// </remarks>
        private void PassCDFlowWrapperInstance()
        {
            if (this._CdFlowWrapper != null)
            {
                // Pass on the CdFlow instance to the welcome screen control panel
                this._WelcomeCtrlArea.CDFLowInstance = this._CdFlowWrapper;
            }
        }


        /// <summary>
        /// Checks to see if the O/S is Windows XP or better
        /// </summary>
        /// <returns>true if YES</returns>
        private bool CheckIfOSisXP()
        {
            try
            {
                string strProgramDir = this._SessionObject._ProgramDir;
                string strPathToCopyEvent = strProgramDir + "\\hpqcdcpy.dll";
                // The check tests only whether hpqcdcpy.dll exists in the program directory. It
                // does not query the OS version.
                if (System.IO.File.Exists(strPathToCopyEvent))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // if there is an error checking for the file than return false
                return false;
            }
        }

        /// <summary>
        /// Deletes the temporary directory and all files stored in it
        /// </summary>
        /// <remarks>
        /// Instant share creates a temporary directory for some services to store intermediat
        /// files during the upload process. This owuld happen also if the user cancels the 
        /// upload process before it is complete. THis method handles clean up at shutdown
        /// which is only after interrogating the imaging api for any Instant share jobs in progress
        /// </remarks>
        private void DeleteTmpDir()
		{
			CatalogValidator	catalogValidator = new CatalogValidator();

			try
			{
				
			string strUserLocalAppDataDir = this._SessionObject._UserLocalAppDataDir;
                string strTempPath = strUserLocalAppDataDir + "\\hpqistmp";
                if (System.IO.Directory.Exists(strTempPath) == true)
                {
					// Every file in the temp directory is deleted and then reported to the catalog
					// as a deleted item, so the catalog forgets it.
					foreach (string strFile in System.IO.Directory.GetFiles(strTempPath))
					{
						System.IO.File.Delete(strFile);
				
						catalogValidator.ValidateImage(CatalogValidatorOperation.DeleteItem, strFile);
					}

					// The recursive delete also removes subdirectories, whose files are not
					// reported to the catalog. The first failure aborts the rest of the cleanup
					// without any notice.
					System.IO.Directory.Delete(strTempPath, true);
					
                }
			}
			catch
			{
				return;
			}
            
        }


		#region IGalleryComponent Implementation
		/// <summary>
		/// Called immediately after the interface has been created
		/// </summary>
		public void Initialize()
		{
		}
		
		
		
		public void TurnOnDoNotShowDialogs()
		{ 
		}        

		
		/// <summary>
		/// This function transfers visibility to this application
		/// </summary>
		public void Activate(IGalleryFramework2 framework, Control controlParent, Control workareaParent, string args)
		{
            Trace.IndentLevel = 2;
            Trace.WriteLine("InstantShare:  Activate");
            Trace.WriteLineIf(this._SessionObject._Debug, "Activate Instant Share Tab");

            // We know that the control area and workarea will fail to render if the 
            // web application failed to load, typically in the case where a corrupt  
            // defaults file is detected. Exit early and let the task manager know
            if (!_WelcomeCtrlArea._PageInitializedCorrectly)
            {
                DeActivate("View");
                return;
            }

            // Flite recorder
            FliteRecorder fs = new FliteRecorder();
            fs.UpdateCounter(83, FliteRecorder.HPAiO_SWCStrHPInstantShareLaunches, 1);

            
            // The proxy settings are applied to the imaging API before any service panel can be
            // shown.
            FileFunctions wfileFunctions = new FileFunctions(ref this._SessionObject);
            wfileFunctions.GetSetProxy(_SessionObject._HPISAPI);

            this._ParentControlPanel = (Panel)controlParent;
            this._ParentWorkareaPanel = (Panel)workareaParent;
            _Framework = framework;
            _ParentStatusBar = framework.GalleryStatusBar();
            framework.SetTitleBar(isResources.StringResourceManager.GetString("TabText"));

			// Set the style of the control and workare panels so that they span the parent area
            _ControlArea.Dock= DockStyle.None;
            _ControlArea.Width = controlParent.Width;
            _ControlArea.Height = controlParent.Height;
            _ControlArea.Left = 0;
            _WorkArea.Dock=DockStyle.None;
            _WorkArea.Width = workareaParent.Width;
            _WorkArea.Height = workareaParent.Height;
            _WorkArea.Left = 0;

			// Make the control and workarea panels visible
			_ControlArea.Visible=true;
			_WorkArea.Visible=true;

			// Add the controla rea to its parent control and set the style
			controlParent.Controls.Add(_ControlArea);
			_ControlArea.Dock=DockStyle.Fill;

            // The service list is rebuilt only when the region differs from the stored preference.
            if(WelcomeCtrlArea.RegionHasChangedFromPref)
            {
                this._WelcomeCtrlArea.RefreshServiceList();
            }
            _ControlArea.Refresh();

			// Add the workarea panel to its parent control and set the style
			workareaParent.Controls.Add(_WorkArea);
			_WorkArea.Dock=DockStyle.Fill;
            _WorkArea.Refresh();

            _ParentStatusBar = framework.GalleryStatusBar();

            // Register To Tray events
            _ItemTray.ItemAdded += new ItemTray.TrayItemHandler(this._ItemTray_ItemAdded);
            _ItemTray.ItemRemoved += new ItemTray.TrayItemHandler(this._ItemTray_ItemRemoved);

			// Set the InInstantShareTab boolean in senddestination so it knows
			// when it needs its UI to go back to Instant Share mode
			_SendEmailToDest.InInstanShareTab(true);
            // While an upload is online, the tray is hidden and its state is set. Transition
            // restores it once the session is no longer online.
            if (this._SessionObject._Online)
            {
                this._SessionObject._Tray.SetTrayVisibility(false);
                this._SessionObject._Tray.SetTrayState(true); 
            }
      
            if (args != null)
            {
                string state = "";
                // The args format is "name=value". For example, "serviceType=3" gives args
                // "serviceType" and state "3". An "=" at position 0, or no "=" at all, leaves args
                // whole and state empty.
                int index = args.IndexOf('=');
                if (index > 0)
                {
                    // on init second field should be set to string containing parent tab (ie. View)
                    state = args.Substring(index + 1);
                    args = args.Substring(0, index);
                }
                switch (args)
                {
						
                    // The instanly share tab was just clicked on.  Determine whether display the IS 
                    // tab in welcome or email mode.
                    case "instantshare":
                        Trace.WriteLineIf(this._SessionObject._Debug,"Args:  instantshare");
                        TransEventArgs teaInitial = new TransEventArgs(Transitions.sendEmailSend, true, "", "");
					    Transition(this, teaInitial);
						break;
                    // The email a link was selected from the images page
					case "emailLink":
                        Trace.WriteLineIf(this._SessionObject._Debug,"Args:  emailLink");
                        _SessionObject._Type = _SessionObject._HPISAPI.GetServiceClassInfo(SessionObject.CLIENT_EMAIL_SERVICECLASS).Services[0].ServiceType;
                        TransEventArgs teaEmail = new TransEventArgs(Transitions.showDestExecDest, true, "", "");
					    Transition(this, teaEmail);
						break;

                    // Someone clicked on an email button from the tray
					case "/email":
                    case "email":
                        Trace.WriteLineIf(this._SessionObject._Debug,"Args:  email");
                        if (_SessionObject._Online)
                        {
 						    // While online, Cancel moves to the e-mail page and Retry stays on the
 						    // current page.
 						    DialogResult result = MessageDialog.Show(isResources.StringResourceManager.GetString("Shrek-ErrorMessageAttemptingToLaunchNewTask"), isResources.StringResourceManager.GetString("ErrorFinish"),MessageBoxButtons.RetryCancel, MessageBoxIcon.Question);
						    if ( result == DialogResult.Cancel )
						    {
                                _SessionObject._Type = _SessionObject._HPISAPI.GetServiceClassInfo(SessionObject.CLIENT_EMAIL_SERVICECLASS).Services[0].ServiceType;
                                TransEventArgs teaEmail1 = new TransEventArgs(Transitions.showDestExecDest, true, "", "");
						        Transition(this, teaEmail1);
						    }
                        }
                        else
                        {
							_SessionObject._Type = _SessionObject._HPISAPI.GetServiceClassInfo(SessionObject.CLIENT_EMAIL_SERVICECLASS).Services[0].ServiceType;
							TransEventArgs teaEmail2 = new TransEventArgs(Transitions.showDestExecDest, true, "", "");
						    Transition(this, teaEmail2);
                        }
						break;

					case "serviceClassType":
						try
						{
                            Trace.WriteLine("InstantShare:  LaunchParam = ServiceClassType");
							Transitions serviceClassTransition = (Transitions.showDestExecDest);
							// If state is empty or not a number, ToInt16 throws. The catch then
							// shows the error and returns to the destinations page.
							this._SessionObject._ServiceClassType = System.Convert.ToInt16(state);
                            // A service class with exactly one service goes straight to that
                            // service in the browser. Otherwise the user first picks from the
                            // service information page.
                            if (_SessionObject._HPISAPI.GetServiceClassInfo(this._SessionObject._ServiceClassType).Services.Length == 1)
                            {
                                this._SessionObject._Type = (short)_SessionObject._HPISAPI.GetServiceClassInfo(this._SessionObject._ServiceClassType).Services[0].ServiceType;
                                serviceClassTransition = (Transitions.showDestExecInteractive);
                            }
                            else
                            {
                                serviceClassTransition = (Transitions.ServiceInfo);
                            }

							this._SessionObject._LaunchParam = ISLaunchParams.serviceClassType;
                            if (_SessionObject._Online)
                            {
						        DialogResult result = MessageDialog.Show(isResources.StringResourceManager.GetString("Shrek-ErrorMessageAttemptingToLaunchNewTask"), isResources.StringResourceManager.GetString("ErrorFinish"),MessageBoxButtons.RetryCancel, MessageBoxIcon.Question);
						        if ( result == DialogResult.Cancel )
						        {
						            TransEventArgs teaService = new TransEventArgs(serviceClassTransition, true, "", "");
							        Transition(this, teaService);
						        }
                            }
                            else
                            {
                                TransEventArgs teaService = new TransEventArgs(serviceClassTransition, true, "", "");
						        Transition(this, teaService);
                            }
						}
						catch
						{
							MessageDialog.Show(isResources.StringResourceManager.GetString("Shrek-ErrorServiceNotAvailable"), isResources.StringResourceManager.GetString("Shrek-LabelHPPhotosmartPremier"), MessageBoxButtons.OK);
                            TransEventArgs teaCancel = new TransEventArgs(Transitions.webBrowserCancel, true, "", "");
                            Transition(this, teaCancel);

						}
						break;

					case "serviceType":
						try
						{
                            Trace.WriteLine("InstantShare:  LaunchParam = ServiceType");
							this._SessionObject._LaunchParam = ISLaunchParams.serviceType;
							this._SessionObject._Type = System.Convert.ToInt16(state);
							if (_SessionObject._Online)
                            {
						        DialogResult result = MessageDialog.Show(isResources.StringResourceManager.GetString("Shrek-ErrorMessageAttemptingToLaunchNewTask"), isResources.StringResourceManager.GetString("ErrorFinish"),MessageBoxButtons.RetryCancel, MessageBoxIcon.Question);
						        if ( result == DialogResult.Cancel )
						        {
						            TransEventArgs teaService = new TransEventArgs(Transitions.ServiceInfoNext, true, "", "");
							        Transition(this, teaService);
						        }
                            }
                            else
                            {
                                TransEventArgs teaService = new TransEventArgs(Transitions.ServiceInfoNext, true, "", "");
						        Transition(this, teaService);
                            }
						}
						catch
						{
							MessageDialog.Show(isResources.StringResourceManager.GetString("Shrek-ErrorServiceNotAvailable"), isResources.StringResourceManager.GetString("Shrek-LabelHPPhotosmartPremier"), MessageBoxButtons.OK);
                            TransEventArgs teaCancel = new TransEventArgs(Transitions.webBrowserCancel, true, "", "");
                            Transition(this, teaCancel);

						}
						break;

					// default case
					default:
                        Trace.WriteLineIf(this._SessionObject._Debug,"Args:  instantshare");
						TransEventArgs teaDef = new TransEventArgs(Transitions.sendEmailSend, true, "", "");
						Transition(this, teaDef);
						break;
				}

            }
            else   // No arguments were passed in - go to welcome screen
            {
                Trace.WriteLineIf(this._SessionObject._Debug,"Args:  none");
                // Without arguments, the welcome page is built only if a panel is empty. Switching
                // back to the tab otherwise keeps the last page the user saw.
                if (_ControlArea.Controls.Count == 0 || _WorkArea.Controls.Count == 0)
                {
					TransEventArgs teaEmail = new TransEventArgs(Transitions.sendEmailSend, true, "", "");
					Transition(this, teaEmail);
				}
			}
            if (this._CdFlowWrapper != null)
            {
                this._CdFlowWrapper.ISTabActivate();
            }
        }

        /// <summary>
        /// Tells the main shell that it can deactivate this tab
        /// </summary>
        /// <returns></returns>
        public bool OkToDeactivate()
		{
            Trace.WriteLineIf(this._SessionObject._Debug, "InstantShare:  OkToDeactivate");
			return true;
		}


		/// <summary>
		/// This function callback occurs right before this if de-activated by a call to 
		/// Activate from another gallery component.  Any work that needs to be done in
		/// de-activate should be done here
		/// </summary>
		public void DeActivate(string strNameOfTabSwitchingTo)
		{
			try
			{
                Trace.WriteLineIf(this._SessionObject._Debug, "DeActivate");
			    // Remove the controll area and work area from their parents
			    if (_ParentControlPanel.Controls.Contains(_ControlArea))
                {
				    _ParentControlPanel.Controls.Remove(_ControlArea);
			    }
				
			    if (_ParentWorkareaPanel.Controls.Contains(_WorkArea))
                {	
				    _ParentWorkareaPanel.Controls.Remove(_WorkArea);
			    }
				
			    // Turn off email mode in send destination
			    _SendEmailToDest.InInstanShareTab(false);
                _ItemTray.ItemAdded -= new ItemTray.TrayItemHandler(this._ItemTray_ItemAdded);
                _ItemTray.ItemRemoved -= new ItemTray.TrayItemHandler(this._ItemTray_ItemRemoved);
                _ItemTray.SetTrayVisibility(true);

                if (_CdFlowWrapper != null)
                {
                    _CdFlowWrapper.ISTabDeactivate();
                }	
			 
			}
            catch
            {
                // Swallow any potential errors
            }

		}


        public bool OkToTerminate()
        {
            bool retVal = false;

            // CheckJobStatus returns true when no job is pending. A false result asks the user
            // whether to close anyway.
            retVal = CheckJobStatus();

            if (!retVal)
            {
                // Instant share has background operations that are in progress. Warn the user
                // that some work will continue after the application is terminated
			    ClosingGalleryError cge = new ClosingGalleryError();
			    if (cge.ShowDialog() == DialogResult.OK)
			    {
                    retVal = true;
                    Trace.WriteLineIf(this._SessionObject._Debug, "OkToTerminate = true");
			    }
			    else
			    {
                    Trace.WriteLineIf(this._SessionObject._Debug, "OkToTerminate = false");
				    retVal = false;
			    }
			    cge.Dispose();
            }
            // The embedded browser is disposed only once closing goes ahead, so a user who stays
            // keeps working service pages.
            if (retVal)
            {
                _WebBrowser.DisposeWebBrowser();
            }
            return retVal;

        }

        
        /// <summary>
        /// Checks if there are any imaging api jobs still pending
        /// </summary>
        /// <returns>true if there are no active jobs</returns>
        private bool CheckJobStatus()
        {
            // call the JobStatus method of the HPISAPI but let the exception handler catch
            // any interna error and return the empty string
            string strJobStatus = "";

            try
            {
                // Any failure from the API is treated as "no jobs", so shutdown is not blocked.
                strJobStatus = this._SessionObject._HPISAPI.JobStatus();
            }
            catch
            {
                strJobStatus = "";
            }


            if (strJobStatus != null && strJobStatus != "")
            {
                // Instantiate an xml document and load the raw result string
                // into it. 
                XmlDocument XMLJobList = new XmlDocument();
                XMLJobList.XmlResolver = null;
                // Malformed status XML throws here without a catch, and the exception propagates
                // out of OkToTerminate.
                XMLJobList.LoadXml(strJobStatus);

                // Select all of the job nodes then check each one for Status == complete or 
                // Status == failed
                XmlNode JobList = XMLJobList.DocumentElement;
                XmlNodeList Jobs = JobList.SelectNodes("descendant::Job");
                foreach (XmlNode Job in Jobs)
                {
                    XmlNodeList JobElements = Job.ChildNodes;
                    foreach (XmlNode JobElement in JobElements)
                    {
                        switch(JobElement.Name)
                        {
                            case "Status":
                                // A job counts as finished only with a Status of "Complete" or
                                // "Failed", compared case-insensitively. Any other status blocks
                                // shutdown without confirmation. A job with no Status element
                                // counts as finished.
                                if (String.Compare(JobElement.InnerText, "Complete", true) != 0 &&
                                    String.Compare(JobElement.InnerText, "Failed", true) != 0)
                                {
                                    // Then this job still has some outstanding work. We break out of the 
                                    // loops and return false
                                    return false;
                                }
                                break;
                        }
                    }
                }
                // If we're here then there were no jobs with a status other than Complete
                // or Failur. 
                return true;
            }
            else { // There were no jobs at all 
                return true;
            }
        }

        public void Terminate()
        {
			// Save the e-mail address cache
			Gallery.InstantShare.EmailAddressCacheHandler.SaveToXML();

			System.Diagnostics.Trace.IndentSize = 3;
            DeleteTmpDir();
        }

        public void SaveState() 
        {
        }
        public void RestoreState() 
        {
        }

        /// <summary>
        /// Attach this tray to the application
        /// </summary>
        /// <param name="myTray">An instance of an Item Tray</param>
        public void SetTray(ItemTray myTray)
        {
            // Setting the same tray again is a no-op. A new tray is also passed to the CD flow and
            // to the session.
            if (_ItemTray == myTray)
            {
                return;
            }

            _ItemTray = myTray;
            if (this._CdFlowWrapper != null)
            {
                _WelcomeCtrlArea.CDFLowInstance = this._CdFlowWrapper;
                _CdFlowWrapper.TrayInstance = this._ItemTray;
            }

            _SessionObject._Tray = myTray;
        }

		#endregion
		

		#region Help Functions
		public string HelpMenuItemLabel()
		{
			return isResources.StringResourceManager.GetString("HelpInstantShareHelp");
		}


		public void ShowHelp()
		{
            try
            {
              String strIHPath = _SessionObject._HelpFile;
              HelpWindow newHelpWindow = new HelpWindow(strIHPath);
              newHelpWindow.ShowDialog();
              newHelpWindow.Dispose();
            }
            catch
            {
                //swallow error
            }
		}
		#endregion  // Help Functions


		#region  Windows Form Code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>	
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        public enum ISLaunchParams
		{
			none = 0,
			serviceType = 1,
			serviceClassType = 2,
		}

        private void _BaseHelpbuttonWithMenu_Click(object sender, System.EventArgs e)
        {

        }
		private System.Windows.Forms.MenuItem		_HelpMenuItemInstantShare;
		private IXVEVO.CUE.Gallery.Interfaces.IGalleryFramework _Framework;
        private System.Windows.Forms.MenuItem _HelpMenuItemAbout;
        
        /// <summary>
        /// Launches the Instant Help Menu Item
        /// </summary>
        /// Opens a new window in HTML
        ///<param name="sender"></param>
        ///<param name="e"></param>
        private void LaunchHelpInstantShare(object sender, System.EventArgs e)
        {
                String strProgramDir = _SessionObject._ProgramDir;
                String strIHPath = strProgramDir + "\\..\\help\\GTWelcome-StartIS_noprints.htm";
                
                // Only the USA region gets the help page variant with prints. Every other region
                // gets the page without prints.
                if(RegionInfo.CurrentRegion.ThreeLetterISORegionName == "USA")
                {
                    strIHPath = strProgramDir + "\\..\\help\\GTWelcome-StartIS_prints.htm";
                }
    			

                HelpWindow newHelpWindow = new HelpWindow(strIHPath);
                newHelpWindow.Text="";
                newHelpWindow.ShowDialog();
                newHelpWindow.Dispose();
        }
        private void LaunchAbout(object sender, System.EventArgs e)
        {
            _Framework.LaunchAboutBox();
        }


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(InstantShare));
            this._HelpMenuItemInstantShare = new System.Windows.Forms.MenuItem();
            this._HelpMenuItemAbout = new System.Windows.Forms.MenuItem();
            // 
            // _HelpMenuItemInstantShare
            // 
            this._HelpMenuItemInstantShare.Enabled = ((bool)(resources.GetObject("_HelpMenuItemInstantShare.Enabled")));
            this._HelpMenuItemInstantShare.Index = 0;
            this._HelpMenuItemInstantShare.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("_HelpMenuItemInstantShare.Shortcut")));
            this._HelpMenuItemInstantShare.ShowShortcut = ((bool)(resources.GetObject("_HelpMenuItemInstantShare.ShowShortcut")));
            this._HelpMenuItemInstantShare.Text = resources.GetString("_HelpMenuItemInstantShare.Text");
            this._HelpMenuItemInstantShare.Visible = ((bool)(resources.GetObject("_HelpMenuItemInstantShare.Visible")));
            this._HelpMenuItemInstantShare.Click += new System.EventHandler(this.LaunchHelpInstantShare);
            // 
            // _HelpMenuItemAbout
            // 
            this._HelpMenuItemAbout.Enabled = ((bool)(resources.GetObject("_HelpMenuItemAbout.Enabled")));
            this._HelpMenuItemAbout.Index = 1;
            this._HelpMenuItemAbout.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("_HelpMenuItemAbout.Shortcut")));
            this._HelpMenuItemAbout.ShowShortcut = ((bool)(resources.GetObject("_HelpMenuItemAbout.ShowShortcut")));
            this._HelpMenuItemAbout.Text = resources.GetString("_HelpMenuItemAbout.Text");
            this._HelpMenuItemAbout.Visible = ((bool)(resources.GetObject("_HelpMenuItemAbout.Visible")));
            this._HelpMenuItemAbout.Click += new System.EventHandler(this.LaunchAbout);
            // 
            // InstantShare
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "InstantShare";
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");

		}

		private void InitializeComponent2()
		{
			_TermsOfServices.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;

			
			_ShowDestPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;


			_SendEmailToDest.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;

			
			_EditDestPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;

			
			_WebBrowser.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;

			
			_ServiceInfoPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;


		}
		#endregion

		#region Misc. Event Processing
		private void _BaseWorkareaPanel_Resize(object sender, System.EventArgs e)
		{
		}
		#endregion
		
	  

        private void _ItemTray_ItemAdded(object sender, ItemTray.TrayEventArgs e)
		{
        }
		
		
		private void _ItemTray_ItemRemoved(object sender, ItemTray.TrayEventArgs e)
		{
        }

        /// <summary>
        /// Gets the path of the user's config file, copying the defaults file there if it does not exist
        /// </summary>
        /// <returns></returns>
        public string GetDefaultConfigFile()
        {
            string strUserLocalAppDataDir = this._SessionObject._UserLocalAppDataDir;

            string strConfigFile = strUserLocalAppDataDir;
            strConfigFile = strConfigFile + "\\" + this._ConfigFile;



            // The configFile in user profile does not exist. 
            if (!System.IO.File.Exists(strConfigFile))
            {
                // The defaults file is copied into the user profile once. The Normal attribute
                // clears a read-only flag copied from the shared file so the user settings can
                // later be written. The copy throws if the shared defaults file is missing.
                System.IO.File.Copy((this._SessionObject._SharedDataDir + "\\" + this._DefaultFile), strConfigFile, false);
                System.IO.File.SetAttributes(strConfigFile, System.IO.FileAttributes.Normal);

            }
            return strConfigFile;

        }
	}
}
