using System;
using System.Data;
using System.IO;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text;

using System.Security.Principal;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Timers;
using System.Threading;

using IXVEVO.CUE.Windows.Controls.OneVoice;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	/// <summary>
	/// All Services Control Page (Part of Center Window with verb head, icon, description, and buttons) </summary>
	public class WelcomeCtrlArea : ISTabPage
	{
		#region " Windows Form Designer generated code "
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel _NestedTabsPanel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel _ServiceListPanel;

		private SessionObject _LocalSessionObject = SessionObject.Instance();
		private CdFlowWrapper _CdFlowWrapper;
		private IXVEVO.CUE.Windows.Controls.OneVoice.Tab _TabShare;
		private IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton btnUpdateServices;
		private UpdateServices progressDlg;
		private ServicesControlPageArea servCtrlPgArea;
		///////////////////
		private int iServiceIndex = 0;
		private WelcomeCtrlArea.ServiceClickDelegate serviceclickDelegate = null;
		///////////////////
		private int iServiceWidth = 159;
		private int iServiceHeight = 37;
		/////////////////////

		private int iSendEmailServiceType = 0;
		private int iRemotePrintServiceType = 6;

		// The SDK doesn't know the send email intent type, so it is set up here.
		private int iSendEmailIntentType = 0;

		private int iCopyToCDServiceType = 100;
		private int iCopyToCDIntentType = 100;
		private bool iTermsOfUseDisplayed = false;
		private bool CDFlowCntrlAreaBringToFront = false;

		private TransitionEvent _TransitionEvent;

		public event TransitionEvent Transition
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_TransitionEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_TransitionEvent -= value;
			}
		}


		private ServiceList servList;
		private ServiceList _ServiceClassButtonList;

		private System.ComponentModel.IContainer components;
		private IXVEVO.InstantShare.ServiceInfo[] serviceInfo;
		private System.Collections.IEnumerable _ServiceClassList;

		private System.Windows.Forms.Timer UpdateServiceCheckTimer;
		private System.Windows.Forms.ToolTip _TooltipSendEmail;
		private System.Windows.Forms.ToolTip toolTip;

		#endregion

		bool Check_for_New_Service_List = false;   // Flag used to determine whether to refresh Service List or not

		public bool _PageInitializedCorrectly = false;

		private int UpdateServiceCheckTimerInterval = 3000;

		/// <summary>
		/// Initializes a new instance of the <see cref="WelcomeCtrlArea"/> class.
		/// </summary>
		public WelcomeCtrlArea()
		{
			// The indent level is global to all Trace listeners; it is set to 1 for this heading
			// and to 2 for the lines that follow.
			Trace.IndentLevel = 1;
			Trace.WriteLine("WelcomeCtrlArea:  Constructor");
			Trace.IndentLevel = 2;

			InitializeComponent();

			// The control is not anchored to the right, so widening the host does not stretch the
			// service column.
			Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom;
			servList = new ServiceList();
			_ServiceClassButtonList = new ServiceList();

			//_PageInitializedCorrectly indicates that this control completed its initialization
			//successfully; the ControlBox checks this to determine if _ShareTabPage should
			//maintain focus, or if focus should be passed on to _TabEmail
			if (SetupUI())
				_PageInitializedCorrectly = true;

			// The designer code creates the control disabled; it is only enabled here, after the
			// service buttons exist.
			Enabled = true;
		}


		/// <summary>
		/// Gets or sets the CD flow instance.
		/// </summary>
		public CdFlowWrapper CDFLowInstance
		{
			// Setting null adds nothing, so no Copy to CD button or CD panel appears. A non-null
			// value appends both, after the buttons SetupUI has already laid out.
			set
			{
				_CdFlowWrapper = value;

				// if this is null it wasn't initialized correctly
				if (_CdFlowWrapper != null)
				{
					AddCopyToButtonForXP();
					AddCDFlowControlPanelToThisControl();
				} // end of if ( _CdFlowWrapper != null )

			} // end of set

		} // end of CDFLowInstance


		/// <summary>
		/// Sets up the UI; called once by the constructor </summary>
		/// <returns>
		/// false if page was not initialized correctly; NavBox constructor checks this and will not
		/// set focus or selected page back to this page if false (if false, selected page is set to
		/// _TabEmail)
		/// </returns>
		bool SetupUI()
		{
			Trace.WriteLine("WelcomeCtrlArea:  SetupUI");

			//Localize Controls
			btnUpdateServices.Text = _isResources.StringResourceManager.GetString("Shrek-BtnUpdateServices");

			// Localized labels longer than 25 characters get a 32 pixel button instead of the
			// designer's 21, to leave room for the longer text.
			if (btnUpdateServices.Text.Length > 25)
			{
				btnUpdateServices.Height = 32;
			}

			_TabShare.Text = _isResources.StringResourceManager.GetString("Shrek-ShareTab");
			_TabShare.TabState = TabStateEnum.Selected;
			toolTip = new ToolTip();

			// ------------- code for services --------------------------
			try
			{
				// If this call throws, the method returns before servCtrlPgArea is created, so
				// servCtrlPgArea stays null for this instance.
				_ServiceClassList = GetServiceClassList();
			}
			catch
			{
				// serviceclass fails => servers are mis-configured
				Trace.WriteLine("WelcomeCtrlArea:  SetupUI, GetServiceClassList call failed");
				string msg = _isResources.StringResourceManager.GetString("createJob.error.401.detail"); //"Update operation failed due to errors connecting with InstantShare\r\nNetwork Settings and try again";
				string ttl = _isResources.StringResourceManager.GetString("ErrorTitle"); //"Error";
				MessageDialog.Show(msg, ttl, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// create the servicecontrol area
			servCtrlPgArea = new ServicesControlPageArea();
			// The service detail panel is given exactly the bounds of _ServiceListPanel, so the
			// two share one area and BringToFront decides which one shows.
			Controls.Add(servCtrlPgArea.ServiceCntrlAreaPanel);
			servCtrlPgArea.ServiceCntrlAreaPanel.Location = new System.Drawing.Point(_ServiceListPanel.Location.X, _ServiceListPanel.Location.Y);
			servCtrlPgArea.ServiceCntrlAreaPanel.Size = new System.Drawing.Size(_ServiceListPanel.Width, _ServiceListPanel.Height);


			// Buttons must exist before ShowServices positions them and adds them to the panel.
			CreateServiceClassButtons();
			ShowServices();
			LoadOVColors();

			//This is required because we are using a Panel and want the background of the Panel to match the background
			//of the control
			BackColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor("Grey1");
			return true;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._TooltipSendEmail = new System.Windows.Forms.ToolTip(this.components);
			this._NestedTabsPanel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			this._TabShare = new IXVEVO.CUE.Windows.Controls.OneVoice.Tab();
			this.btnUpdateServices = new IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton();
			this._ServiceListPanel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			this.SuspendLayout();
			// 
			// _NestedTabsPanel
			// 
			this._NestedTabsPanel.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this._NestedTabsPanel.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this._NestedTabsPanel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(204)), ((System.Byte)(204)));
			this._NestedTabsPanel.Location = new System.Drawing.Point(101, 0);
			this._NestedTabsPanel.Name = "_NestedTabsPanel";
			this._NestedTabsPanel.Size = new System.Drawing.Size(0, 0);
			this._NestedTabsPanel.TabIndex = 7;
			// 
			// _TabShare
			//        	
			this._TabShare.Cursor = System.Windows.Forms.Cursors.Hand;
			this._TabShare.Enabled = false;
			this._TabShare.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this._TabShare.Location = new System.Drawing.Point(0, 12);
			this._TabShare.Name = "_TabShare";
			this._TabShare.PreviousNeighborOffset = new System.Drawing.Size(0, 0);
			this._TabShare.Size = new System.Drawing.Size(85, 20);
			this._TabShare.TabButtonStyle = IXVEVO.CUE.Windows.Controls.OneVoice.TabButtonStyleEnum.Grey;
			this._TabShare.TabIndex = 0;
			this._TabShare.TabState = IXVEVO.CUE.Windows.Controls.OneVoice.TabStateEnum.Active;
			this._TabShare.TabStop = false;
			this._TabShare.Text = "Share";
			// 
			// btnUpdateServices
			// 
			this.btnUpdateServices.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnUpdateServices.CommandButtonStyle = IXVEVO.CUE.Windows.Controls.OneVoice.CommandButtonStyleEnum.Default;
			this.btnUpdateServices.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.btnUpdateServices.Image = null;
			this.btnUpdateServices.Location = new System.Drawing.Point(1, 384);
			this.btnUpdateServices.Name = "btnUpdateServices";
			this.btnUpdateServices.Size = new System.Drawing.Size(174, 21);
			this.btnUpdateServices.TabIndex = 8;
			this.btnUpdateServices.Text = "Check for new services wai";
			this.btnUpdateServices.Click += new System.EventHandler(this.btnUpdateServices_Click);
			// 
			// _ServiceListPanel
			// 
			this._ServiceListPanel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left);
			this._ServiceListPanel.AutoScroll = true;
			this._ServiceListPanel.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this._ServiceListPanel.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this._ServiceListPanel.BackColor = System.Drawing.Color.White;
			this._ServiceListPanel.Location = new System.Drawing.Point(0, 32);
			this._ServiceListPanel.Name = "_ServiceListPanel";
			this._ServiceListPanel.Size = new System.Drawing.Size(180, 344);
			this._ServiceListPanel.TabIndex = 9;
			// 
			// WelcomeCtrlArea
			//          	
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this._TabShare);
			this.Controls.Add(this._ServiceListPanel);
			this.Controls.Add(this.btnUpdateServices);
			this.Controls.Add(this._NestedTabsPanel);
			this.Enabled = false;
			this.ImeMode = System.Windows.Forms.ImeMode.Inherit;
			this.Name = "WelcomeCtrlArea";
			this.Size = new System.Drawing.Size(184, 412);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The same skin "White" is applied to the control and to the list panel so the two look
		/// continuous.
		/// </summary>
		private void LoadOVColors()
		{
			Trace.WriteLine("WelcomeCtrlArea:  LoadOVColors");
			//Color Init
			Color _ColorWhite = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor("White");

			//Panel Init
			BackColor = _ColorWhite;
			_ServiceListPanel.BackColor = _ColorWhite;
		}


		public delegate void ServiceClickDelegate();



		/// <summary>
		/// Gets the ServiceList from the stub interface. </summary>
		IXVEVO.InstantShare.ServiceInfo[] GetServiceList()
		{
			Trace.WriteLine("WelcomeCtrlArea:  GetServiceList");

			// The services are read from the session API each time; nothing is cached here.
			return _LocalSessionObject._HPISAPI.ServiceList;
		}

		System.Collections.IEnumerable GetServiceClassList()
		{
			Trace.WriteLine("WelcomeCtrlArea:  GetServiceClassList");

			string intent = "ShareTab";
			// "ShareTab" is the intent passed to the API, and it decides which service classes
			// this tab lists.
			return _LocalSessionObject._HPISAPI.GetServiceClassList(intent);
		}

		/// <summary>
		/// Appends the copy to CD button </summary>
		void AddCopyToButtonForXP()
		{
			Trace.WriteLine("WelcomeCtrlArea:  AddCopyToButtonForXP");
			// Create must run before Show, because CopyToCDShowService places the last entry of
			// _ServiceClassButtonList, which is the one just added.
			CopyToCDCreateService();
			CopyToCDShowService();
		}


		/// <summary>
		/// Builds the navigation buttons based on the serviceInfo structure </summary>
		private void CreateServices(IXVEVO.InstantShare.ServiceInfo[] servInfo)
		{
			Trace.WriteLine("WelcomeCtrlArea:  CreateServices");

			try
			{
				// The servInfo parameter is not read; the loop always walks the session's current
				// ServiceList.
				foreach (IXVEVO.InstantShare.ServiceInfo info in _LocalSessionObject._HPISAPI.ServiceList)
				{
					UIServiceObj serviceObj = new UIServiceObj();
					serviceObj.ServiceButton.AllowDrop = true;
					serviceObj.ServiceButton.DragEnter += new DragEventHandler(this.serv_DragEnter);
					serviceObj.ServiceButton.DragDrop += new DragEventHandler(this.serv_DragDrop);
					serviceObj.ServiceButton.Width = iServiceWidth;
					serviceObj.ServiceButton.Height = iServiceHeight;
					serviceObj.ServiceButton.DoubleClick += new System.EventHandler(this.serv_DoubleClick);
					serviceObj.ServiceButton.Click += new System.EventHandler(this.serv_outerPanel_Click);
					// Both _Type and strServiceType hold the service type, so click handlers can
					// compare either one.
					serviceObj.ServiceButton._Type = info.ServiceType;
					serviceObj.strServiceType = info.ServiceType;
					serviceObj.IntentType = info.IntentType;
					serviceObj.strServiceName = info.ServiceName;
					serviceObj.ServiceButton.Text = info.ServiceShortName;
					serviceObj.ServiceButton.TextAlign = ContentAlignment.MiddleCenter;
					serviceObj.ServiceButton.Image = info.IconBmp;
					serviceObj.ServiceButton.ImageAlign = ContentAlignment.MiddleLeft;
					serviceObj.strDescription = info.Description;
					serviceObj.strFileTypes = info.FileTypes;
					serviceObj.strMaxUploadFileSize = info.MaxUploadFileSize;
					toolTip.SetToolTip(serviceObj.ServiceButton, info.ServiceTooltip);
					servList.Add(serviceObj);
				}
			}
			catch (System.Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message.ToString());
			}
		}

		/// <summary>
		/// Creates buttons to be used to start entry of service classes
		/// </summary>
		void CreateServiceClassButtons()
		{
			Trace.WriteLine("WelcomeCtrlArea:  CreateServiceClassButtons");

			try
			{
				// Entries in this list are expected to be ServiceClassInfo; any other type makes
				// the cast throw, and the catch below shows the message. Buttons added before that
				// point stay in the list.
				foreach (IXVEVO.InstantShare.ServiceClassInfo info in _ServiceClassList)
				{
					UIServiceObj serviceObj = new UIServiceObj();
					serviceObj.ServiceButton.AllowDrop = true;
					serviceObj.ServiceButton.DragEnter += new DragEventHandler(this.serv_DragEnter);
					serviceObj.ServiceButton.DragDrop += new DragEventHandler(this.serv_DragDrop);
					serviceObj.ServiceButton.Width = iServiceWidth;
					serviceObj.ServiceButton.Height = iServiceHeight;

					serviceObj.ServiceButton.Click += new System.EventHandler(this.ServiceButton_Click);

					// Names arrive with "&amp;" escaped. It is turned back into "&", and each "&"
					// is then doubled so Windows Forms shows it literally instead of treating it
					// as a mnemonic underline.
					string t = info.ServiceClassName.Replace("&amp;", "&");
					serviceObj.strServiceName = t.Replace("&", "&&"); // need to display "R&&D"

					serviceObj.strServiceType = info.ServiceClass;
					serviceObj.ServiceButton._Type = info.ServiceClass;

					t = info.ServiceClassShortName.Replace("&amp;", "&");
					serviceObj.ServiceButton.Text = t.Replace("&", "&&"); // need to display "R&&D"

					serviceObj.ServiceButton.TextAlign = ContentAlignment.MiddleCenter;
					serviceObj.ServiceButton.Image = info.IconBmp;
					serviceObj.ServiceButton.ImageAlign = ContentAlignment.MiddleLeft;
					serviceObj.strDescription = info.Description;

					t = info.ServiceClassTooltip.Replace("&amp;", "&");
					t = t.Replace("&", "&&&"); // need to dislay "R&&D" which is the displayed name and
					// the tooltip gets confused.  to get tooltip to say R&D, we
					// need to replace with "R&&&D"
					toolTip.SetToolTip(serviceObj.ServiceButton, t);
					_ServiceClassButtonList.Add(serviceObj);
				}
			}
			catch (System.Exception e)
			{
				Trace.WriteLine("WelcomeCtrlArea:  CreateServiceClassButtons, exception creating buttons:  " + e.Message);
				System.Windows.Forms.MessageBox.Show(e.Message.ToString());
			}
		}

		/// <summary>
		/// Creates the copy to CD button
		/// </summary>
		void CopyToCDCreateService()
		{
			Trace.WriteLine("WelcomeCtrlArea:  CopyToCDCreateServices");

			try
			{
				UIServiceObj serviceObj = new UIServiceObj();
				serviceObj.ServiceButton.AllowDrop = true;
				serviceObj.ServiceButton.DragEnter += new DragEventHandler(this.serv_DragEnter);
				serviceObj.ServiceButton.DragDrop += new DragEventHandler(this.serv_DragDrop);
				serviceObj.ServiceButton.Width = iServiceWidth;
				serviceObj.ServiceButton.Height = iServiceHeight;
				serviceObj.ServiceButton.DoubleClick += new System.EventHandler(this.serv_DoubleClick);
				serviceObj.ServiceButton.Click += new System.EventHandler(this.serv_outerPanel_Click);

				// 100 is the type and intent reserved here for Copy to CD. Click handling compares
				// against iCopyToCDServiceType, so these values must stay equal to those fields.
				serviceObj.strServiceType = this.iCopyToCDServiceType;
				serviceObj.IntentType = this.iCopyToCDIntentType;
				serviceObj.strServiceName = _isResources.StringResourceManager.GetString("Shrek-BtnCopyToCD"); ///"Copy to CD";
				serviceObj.ServiceButton.Text =serviceObj.strServiceName;
				serviceObj.ServiceButton.TextAlign = ContentAlignment.MiddleCenter;
				serviceObj.ServiceButton.Image = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetBitmapByID("is\\is-Copy2CD.png");
				serviceObj.ServiceButton.ImageAlign = ContentAlignment.MiddleLeft;
				serviceObj.strDescription = _isResources.StringResourceManager.GetString("Shrek-BtnCopyToCD");//""Copy to CD";
				serviceObj.strFileTypes = "";
				// 5242880 = 5 * 1024 * 1024 bytes.
				serviceObj.strMaxUploadFileSize = 5242880; //Default is 5MB = 5242880 Byte
				toolTip.SetToolTip(serviceObj.ServiceButton,_isResources.StringResourceManager.GetString("Shrek-TooltipCopyToCD"));

				// Copy to CD goes into the same list as the service class buttons, so it takes
				// part in click lookup, drag-drop and the pressed-state reset.
				_ServiceClassButtonList.Add(serviceObj);
			}
			catch (System.Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message.ToString());
			}
		}

		/// <summary>
		/// Shows the copy to CD service.
		/// </summary>
		void CopyToCDShowService()
		{
			Trace.WriteLine("WelcomeCtrlArea:  CopyToCDShowService");
			// This repeats the ShowServices layout over the whole list but only places the last
			// button. Earlier buttons keep their positions.
			int x;
			int y;
			int iRow;
			int iCol;
			int iStartServiceY = 8;
			int iStartServiceX = 9;

			int iButtonWidth = this.iServiceWidth;
			int iSpacingX = 0;
			int i;
			int iButtonHeight = this.iServiceHeight;
			int iSpacingY = 10;
			int iStartX = 0;

			iRow = iStartX;
			iCol = iStartX;
			y = iStartX;
			x = iStartX;
			// work our way through the services....
			for (i = 0; i < _ServiceClassButtonList.Count; ++i)
			{
				x = iStartServiceX + iCol * (iButtonWidth + iSpacingX);

				// The wrap test here uses the control's Width (184), not the panel width used in
				// ShowServices.
				if ((x + iButtonWidth) > Width)
				{
					iRow = iRow + 1;
					x = iStartServiceX;
					iCol = 1;
				}
				else
				{
					iCol = iCol + 1;
				}

				y = iStartServiceY + iRow * (iButtonHeight + iSpacingY);
			}

			// The list must not be empty here. CopyToCDCreateService normally guarantees this, but
			// if it threw, Count - 1 is -1 and indexing fails.
			_ServiceClassButtonList[_ServiceClassButtonList.Count-1].ServiceButton.Location = new System.Drawing.Point(x, y);
			_ServiceListPanel.Controls.Add(_ServiceClassButtonList[_ServiceClassButtonList.Count-1].ServiceButton);

		}

		/// <summary>
		/// Add CDFlowControlPanel to this control and set location </summary>
		void AddCDFlowControlPanelToThisControl()
		{
			Trace.WriteLine("WelcomeCtrlArea:  AddCDFlowControlPanelToThisControl");

			// The CD panel covers the same area as the list panel and starts at the back, so it
			// stays hidden until CDFlowControlPanelBringToFront is called.
			Controls.Add(_CdFlowWrapper._CdFlow._ControlPanel);
			_CdFlowWrapper._CdFlow._ControlPanel.Location = new System.Drawing.Point(_ServiceListPanel.Location.X, _ServiceListPanel.Location.Y);
			_CdFlowWrapper._CdFlow._ControlPanel.Size = new System.Drawing.Size(_ServiceListPanel.Width, _ServiceListPanel.Height);
			_CdFlowWrapper._CdFlow._ControlPanel.SendToBack();
		}

		/// <summary>
		/// Show services updated to 6.5 OV Layout </summary>
		void ShowServices()
		{
			// Worked layout with a panel width of 180 and buttons 159 wide. Item 0: x = 9 + 0 = 9,
			// and 9 + 159 = 168 <= 180, so it sits at (9, 8). Item 1: x = 9 + 159 = 168, and 168 +
			// 159 > 180, so it wraps to row 1 at (9, 8 + 47 = 55). In practice this gives one
			// column, with rows 47 pixels apart.
			Trace.WriteLine("WelcomeCtrlArea:  ShowServices");

			int x;
			int y;
			int iRow;
			int iCol;
			int iStartServiceY = 8;
			int iStartServiceX = 9;
			int iButtonWidth = this.iServiceWidth;
			int iSpacingX = 0;
			int i;
			int iButtonHeight = this.iServiceHeight;
			int iSpacingY = 10;
			int iStartX = 0;

			iRow = iStartX;
			iCol = iStartX;
			y = iStartX;
			x = iStartX;
			// work our way through the services....
			for (i = 0; i < _ServiceClassButtonList.Count; ++i)
			{
				x = iStartServiceX + iCol * (iButtonWidth + iSpacingX);

				if ((x + iButtonWidth) > _ServiceListPanel.Width)
				{
					iRow = iRow + 1;
					x = iStartServiceX;
					iCol = 1;
				}
				else
				{
					iCol = iCol + 1;
				}

				y = iStartServiceY + iRow * (iButtonHeight + iSpacingY);
				_ServiceClassButtonList[i].ServiceButton.Location = new System.Drawing.Point(x, y);
				// Buttons are added in list order, so Copy to CD, when present, is always last.
				_ServiceListPanel.Controls.Add(_ServiceClassButtonList[i].ServiceButton);
			}
		}

		/// <summary>
		/// Event handler for service drag enter </summary>
		private void serv_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Every drag over a service button reports Copy, whatever data it carries. The drop
			// handler does the filtering.
			e.Effect = System.Windows.Forms.DragDropEffects.Copy;
		}

		/// <summary>
		/// Event handler for service drag drop </summary>
		private void serv_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// This is null when the drag carries no file list; the null check below handles that
			// case.
			string[] files = (string[])e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop);

			for (int i = 0; i < _ServiceClassButtonList.Count; i++)
			{
				// dropped onto ec?
				if ((_ServiceClassButtonList[i].ServiceButton == sender) &&
					(_ServiceClassButtonList[i].strServiceType == SessionObject.CLIENT_EMAIL_SERVICECLASS))
				{
					// Only the first dropped file is used; any others are ignored.
					if (files == null || files.Length == 0)
						break;

					// do something with the image
					ShowComposeEmailScreen(
						(Bitmap)Image.FromStream(
						CommonFunctions.CreateThumbNail(
						files[0], files[0].Substring(files[0].LastIndexOf(".") + 1).ToUpper(), 100, 100)),
						i, files[0]);
					break;
				}
			}
		}


		/// <summary>
		/// Show compose email screen </summary>
		private void ShowComposeEmailScreen(System.Drawing.Bitmap bitmap, int index, string ImagePath)
		{
			Trace.WriteLine("WelcomeCtrlArea:  ShowComposeEmailScreen");

			// The compose fields are cleared so values from an earlier message do not carry over
			// into the new one.
			_LocalSessionObject._To = "";
			_LocalSessionObject._From = "";
			_LocalSessionObject._Message = "";
			_LocalSessionObject._Subject = "";
			_LocalSessionObject._Bitmap = bitmap;
			_LocalSessionObject._ImagePath = new System.String[1];
			_LocalSessionObject._ImagePath[0] = ImagePath;
			iServiceIndex = index;

			ServiceCntrlAreaBringToFront = true;

			TransEventArgs e = new TransEventArgs(Transitions.showDestExecDest, true, "", "");
			// _TransitionEvent is the backing delegate of Transition and is invoked directly.
			_TransitionEvent(this, e);
		}


		/// <summary>
		/// Service control area is viewed in response to selection </summary>
		void ServiceControlAreaBringToFront(int type)
		{
			Trace.WriteLine("WelcomeCtrlArea:  ServiceControlAreaBringToFront");

			// get the correct info for the current service.
			IXVEVO.InstantShare.ServiceInfo info = _LocalSessionObject._HPISAPI.GetServiceInfo(_LocalSessionObject._Type);
			// display the information
			servCtrlPgArea.ServiceCntrlAreaPanel.BackColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor("White");
			servCtrlPgArea.ServiceCntrlHeadingText = info.ServiceName;
			servCtrlPgArea.ServiceCntrlAreaPictureBox = info.IconBmp;
			servCtrlPgArea.ServiceCntrlAreaDesc = info.Description;
			servCtrlPgArea.ServiceCntrlAreaPanel.BringToFront();
		}

		void ServiceClassControlAreaBringToFront(int type)
		{
			Trace.WriteLine("WelcomeCtrlArea:  ServiceClassControlAreaBringToFront");

			// get the correct info for the service class.
			IXVEVO.InstantShare.ServiceClassInfo info = _LocalSessionObject._HPISAPI.GetServiceClassInfo(type);

			// display the information
			servCtrlPgArea.ServiceCntrlAreaPanel.BackColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor("White");
			servCtrlPgArea.ServiceCntrlHeadingText = info.ServiceClassName;

			servCtrlPgArea.ServiceCntrlAreaPictureBox = info.IconBmp;

			servCtrlPgArea.ServiceCntrlAreaDesc = info.Description;
			servCtrlPgArea.ServiceCntrlAreaPanel.BringToFront();
		}

		void ShowTermsOfUseLeftPanel()
		{
			Trace.WriteLine("WelcomeCtrlArea:  ShowCreateShortcutLeftPanel");

			servCtrlPgArea.ServiceCntrlAreaPanel.BackColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor("White");
			servCtrlPgArea.ServiceCntrlHeadingText = _isResources.StringResourceManager.GetString("Shrek-LabelTOS");
			servCtrlPgArea.ServiceCntrlAreaPictureBox = null;
			servCtrlPgArea.ServiceCntrlAreaDesc = _isResources.StringResourceManager.GetString("Shrek-InstructionTOS") + "\n" +
				_isResources.StringResourceManager.GetString("Shrek-InstructionTOSUpdates");
			servCtrlPgArea.ServiceCntrlAreaPanel.BringToFront();
		}

		void ShowCreateShortcutLeftPanel()
		{
			Trace.WriteLine("WelcomeCtrlArea:  ShowCreateShortcutLeftPanel");

			// display the information
			servCtrlPgArea.ServiceCntrlAreaPanel.BackColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor("White");
			servCtrlPgArea.ServiceCntrlHeadingText = _isResources.StringResourceManager.GetString("Shrek-LabelEmailShortcut");

			servCtrlPgArea.ServiceCntrlAreaPictureBox = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetBitmapByID("is\\is-shortcut.png");

			servCtrlPgArea.ServiceCntrlAreaDesc = _isResources.StringResourceManager.GetString("Shrek-InstructionShortcutsQuick") + "\n" +
				_isResources.StringResourceManager.GetString("Shrek-InstructionShortcutsConvenient");
			servCtrlPgArea.ServiceCntrlAreaPanel.BringToFront();
		}


		public void TermsOfServiceBringToFront()
		{
			Trace.WriteLine("WelcomeCtrlArea:  ServiceControlAreaBringToFront");

			// display the information
			servCtrlPgArea.ServiceCntrlAreaPanel.BackColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor("White");

			servCtrlPgArea.ServiceCntrlHeadingText = _isResources.StringResourceManager.GetString("WelcomeHeaderc") +
				"\n" + _isResources.StringResourceManager.GetString("Shrek-TermsOfUse");

			// These static flags are shared by every WelcomeCtrlArea instance.
			ServiceCntrlAreaBringToFront = false;
			iCreateShortcutClick = false;
			// Setting this flag makes the next Exec or DirectEntry transition rebuild the service
			// list.
			Check_for_New_Service_List = true;

			servCtrlPgArea.ServiceCntrlAreaPanel.BringToFront();
		}

		public void ServiceControlPage(Transitions transition)
		{
			switch (transition)
			{
				case (Transitions.AllServicesCtrlArea):
					// A region change made in preferences forces a rebuild the next time the list
					// is shown, and the flag is cleared so the rebuild happens once.
					if (RegionHasChangedFromPref)
					{
						RefreshServiceList();
						RegionHasChangedFromPref = false;
					}
					btnUpdateServices.Visible = true;
					_ServiceListPanel.BringToFront();
					break;

				case (Transitions.ExecServiceCtrlArea):
					if (Check_for_New_Service_List || RegionHasChangedFromPref)
					{
						RefreshServiceList();
						Check_for_New_Service_List = false;
						RegionHasChangedFromPref = false;
					}
					ServiceControlAreaBringToFront(_LocalSessionObject._Type);
					btnUpdateServices.Visible = false;
					break;

				case (Transitions.DirectEntryServiceCtrlArea):
					Trace.WriteLine("WelcomeCtrlArea:  Transition DirectEntryServiceCtrlArea");

					if (Check_for_New_Service_List || RegionHasChangedFromPref)
					{
						RefreshServiceList();
						Check_for_New_Service_List = false;
						RegionHasChangedFromPref = false;
					}
					ServiceClassControlAreaBringToFront(_LocalSessionObject._ServiceClassType);
					btnUpdateServices.Visible = false;
					break;

				case (Transitions.CreateShortcutCtrlArea):
					ShowCreateShortcutLeftPanel();
					btnUpdateServices.Visible = false;
					break;

				case (Transitions.TOSCtrlArea):
					TermsOfServiceBringToFront();
					btnUpdateServices.Visible = false;
					break;

				case (Transitions.CDFlowCtrlArea):
					CDFlowControlPanelBringToFront();
					btnUpdateServices.Visible = false;
					break;

				default:
					btnUpdateServices.Visible = true;
					_ServiceListPanel.BringToFront();
					break;

			}

			// After every transition, all pressed buttons are released and the default selection
			// is recomputed.
			ResetServiceClickState();
			DefaultServiceType();
		}

		void DefaultServiceType()
		{
			//Set default service to EC for this service page
			for (int i = 0; i < _ServiceClassButtonList.Count; i++)
			{
				// The first entry with type 0 (email) becomes the default. If there is none,
				// iServiceIndex keeps its previous value.
				if (_ServiceClassButtonList[i].strServiceType == iSendEmailServiceType)
				{
					iServiceIndex = i;
					return;
				}
			}
		}

		void ResetServiceClickState()
		{
			for (int i = 0; i < _ServiceClassButtonList.Count; i++)
			{
				if (_ServiceClassButtonList[i].ServiceButton.Pressed)
				{
					_ServiceClassButtonList[i].ServiceButton.Pressed = false;
				}
			}
		}


		/// <summary>
		/// Moves the CD flow control panel to the front</summary>
		void CDFlowControlPanelBringToFront()
		{
			if (_CdFlowWrapper != null)
			{
				_CdFlowWrapper._CdFlow._ControlPanel.BringToFront();
			}
		}

		/// <summary>
		/// Double click on a service button; no action is taken </summary>
		/// <param name="sender">the object for the selected control</param>
		/// <param name="e">general arguments for the event</param>
		private void serv_DoubleClick(object sender, System.EventArgs e)
		{
		} // end serv_DoubleClick


		private void serv_outerPanel_Click(object sender, System.EventArgs e)
		{
			for (int i = 0; i < _ServiceClassButtonList.Count; i++)
			{
				// equality only works if the objects are the same instance
				if (_ServiceClassButtonList[i].ServiceButton == sender) // objects should be the same
				{
					IXVEVO.InstantShare.ServiceClassInfo pClassInfo =
						_LocalSessionObject._HPISAPI.GetServiceClassInfo(_ServiceClassButtonList[i].strServiceType);

					// Send Email Intent should display two NabBox pages
					if (_ServiceClassButtonList[i].IntentType == this.iSendEmailIntentType &&
						_ServiceClassButtonList[i].strServiceType != this.iRemotePrintServiceType)

					{
						{
							_LocalSessionObject._To = "";
							_LocalSessionObject._From = "";
							_LocalSessionObject._Message = "";
							_LocalSessionObject._Subject = "";

							iServiceIndex = i;

							ServiceCntrlAreaBringToFront = true;

							TransEventArgs emailArgs = new TransEventArgs(Transitions.showDestExecDest, true,
								"", _ServiceClassButtonList[i].strServiceType.ToString());

							_TransitionEvent(this, emailArgs);						
						} // 

						return;
					} // and send email

					// copy to CD needs to display InstructionCDFlow
					if (_ServiceClassButtonList[i].strServiceType == this.iCopyToCDServiceType)
					{
						// The CD flow is reached through its own transition, cdFlowShow, not
						// through the service panel.
						CDFlowCntrlAreaBringToFront = true;

						TransEventArgs cdFlowArgs = new TransEventArgs(Transitions.cdFlowShow, true, "", "");
						_TransitionEvent(this, cdFlowArgs);
						
						return;
					}

					iServiceIndex = i;

					ServiceCntrlAreaBringToFront = true;

					// need services that don't go straight to exec
					TransEventArgs serviceArgs = new TransEventArgs(Transitions.showDestExecInteractive, true,
						"", _ServiceClassButtonList[i].strServiceType.ToString());

					_TransitionEvent(this, serviceArgs);

					return;
				} // if thingy is there
			} // for each
		} // end serv_outerPanel_Click

		//NavBoxPage passes a delegate to this control when it loads; hold the reference
		public void ServiceClickEventHandler(WelcomeCtrlArea.ServiceClickDelegate ServiceClickHandler)
		{
			serviceclickDelegate = ServiceClickHandler;
		}

		/// <summary>
		/// Control flag to display create shortcut left side instructions </summary>
		public static bool ServiceCntrlAreaBringToFront = false;

		/// <summary>
		/// Control flag to display create shortcut left side instructions </summary>
		public static bool iCreateShortcutClick = false;

		/// <summary>
		/// Flag to refreash service list if region is changed </summary>
		public static bool RegionHasChangedFromPref = false;

		private void btnUpdateServices_Click(object sender, EventArgs e)
		{
			progressDlg = new UpdateServices();

			progressDlg.ProgressDialogTitle =
				_isResources.StringResourceManager.GetString("WelcomeHeaderc"); //"New Services";
			progressDlg.ProgressLabel =
				_isResources.StringResourceManager.GetString("Shrek-BtnUpdateServices"); //"Check and Update Services";
			progressDlg.ProgressDescriptiveText =
				_isResources.StringResourceManager.GetString("Shrek-MessageUpdateServices"); //"Checking for new services...";
			progressDlg.ProgressDescriptiveTextVisible = true;
			progressDlg.Button1Visible = true;
			progressDlg.ProgressInWorkPanelBringToFront();
			progressDlg.Button1Text = _isResources.StringResourceManager.GetString("BtnCancel");
			// This handler is added before the availability check, so Cancel is active while the
			// dialog is still in its checking state.
			progressDlg._Button1.Click += new EventHandler(progressDlg_Button1Click);

			bool NewServiceListAvailable = false;

			try
			{
				FileFunctions _InteractiveFileFunctions = new FileFunctions(ref _LocalSessionObject);
				_InteractiveFileFunctions.GetSetProxy( _LocalSessionObject._HPISAPI);

				// Proxy settings are applied first so that this network query and the later update
				// use them.
				NewServiceListAvailable = _LocalSessionObject._HPISAPI.NewServiceListAvailable;

				if (NewServiceListAvailable)
				{
					UpdateServiceCheckTimer = new System.Windows.Forms.Timer();
					UpdateServiceCheckTimer.Tick += new EventHandler(this.UpdateServiceCheckTimer_Tick);
					UpdateServiceCheckTimer.Interval = UpdateServiceCheckTimerInterval;
					// The update is started and the polling timer begins before the modal
					// ShowDialog call. The timer's Tick still fires on the UI thread while the
					// dialog's message loop runs.
					_LocalSessionObject._HPISAPI.StartServiceListUpdate();                    
					UpdateServiceCheckTimer.Start();
					progressDlg.ShowDialog();
					UpdateServiceCheckTimer.Dispose();
				}
				else
				{
					progressDlg.Button2Text = _isResources.StringResourceManager.GetString("BtnOk");
					progressDlg.txtProgressResultText = _isResources.StringResourceManager.GetString("Shrek-MessageNoNewServices");
					progressDlg.Button2Visible = true;
					progressDlg.Button1Visible = false;
					progressDlg.ProgressResultPanelBringToFront();
					// Removing a new delegate instance works because delegates compare equal when
					// their target and method are the same.
					progressDlg._Button1.Click -= new EventHandler(progressDlg_Button1Click);
					progressDlg._Button2.Click += new EventHandler(progressDlg_Button2Click);
					progressDlg.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				// progressDlg has already been created before the try block, so Close is always
				// valid here.
				progressDlg.Close();
				MessageDialog.Show(_isResources.StringResourceManager.GetString("ErrorNoConnection"),
					_isResources.StringResourceManager.GetString("ErrorTitle"));
				Trace.WriteLine("WelcomeCtrlArea:  btnUpdateServices_Click:  Exception -->  try setting the proxy");
				Trace.WriteLine(ex.Message);
			}
			progressDlg.Dispose();
		}


		private void UpdateServiceCheckTimer_Tick(object sender, System.EventArgs e)
		{
			// The timer is stopped first so that a slow completion check cannot overlap with the
			// next tick. It is restarted only while the update is still in progress, which means
			// polling every 3000 ms.
			UpdateServiceCheckTimer.Stop();
			if (_LocalSessionObject._HPISAPI.ServiceListUpdateComplete)
			{
				RefreshServiceList();
				progressDlg.Button1Visible = false;
				progressDlg.txtProgressResultText = _isResources.StringResourceManager.GetString("Shrek-MessageUpdated");
				progressDlg.Button2Text = _isResources.StringResourceManager.GetString("BtnOk");
				progressDlg.Button2Visible = true;
				progressDlg.ProgressResultPanelBringToFront();
				progressDlg._Button1.Click -= new EventHandler(progressDlg_Button1Click);
				// From now on the dialog offers only OK; Cancel is detached because there is
				// nothing left to cancel.
				progressDlg._Button2.Click += new EventHandler(progressDlg_Button2Click);
			}
			else
			{
				UpdateServiceCheckTimer.Start();
			}
		}

	
		/// <summary>
		/// Removes all buttons from _ServiceListPanel and reinitializes.  Usually called from NavBox after new services are
		/// downloaded or loaded from file.
		/// </summary>
		public void RefreshServiceList()
		{
			try
			{
				// The panel is cleared before the list so no stale button remains on screen. The
				// old buttons are removed and disposed.
				_ServiceListPanel.Controls.Clear();
				for (int i = 0; i < _ServiceClassButtonList.Count; i++)
				{
					_ServiceClassButtonList[i].ServiceButton.Dispose();
				}
				_ServiceClassButtonList.Clear();
				_ServiceClassList = GetServiceClassList();
				CreateServiceClassButtons();
				ShowServices();

				// append copy to CD button -- meant to go after ShowServices();
				if (_CdFlowWrapper != null)
				{
					// This must come after ShowServices, because CopyToCDShowService positions the
					// last list entry.
					AddCopyToButtonForXP();
					AddCDFlowControlPanelToThisControl();
				}
			}
			catch
			{
				Trace.WriteLine("WelcomeCtrlArea:  RefreshServiceList, exception refreshing the service list");
				string msg = _isResources.StringResourceManager.GetString("createJob.error.401.detail");
				string ttl = _isResources.StringResourceManager.GetString("ErrorTitle");
				MessageDialog.Show(msg, ttl, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}

		public void RemoteServiceListRefresh()
		{
			RefreshServiceList();
		}

		/// <summary>
		/// Closes the dialog box when user clicks Cancel </summary>
		private void progressDlg_Button1Click(object sender, System.EventArgs e)
		{
			// The running download is cancelled and the polling stopped before the dialog closes,
			// so the update does not continue in the background.
			UpdateServiceCheckTimer.Stop();
			_LocalSessionObject._HPISAPI.CancelServiceListUpdate();
			progressDlg.Close();
		}

		/// <summary>
		/// Closes the dialog box when user clicks OK </summary>
		private void progressDlg_Button2Click(object sender, System.EventArgs e)
		{
			progressDlg.Close();
		}


		/// <summary>
		/// Process the ServiceButton Click event </summary>
		/// <param name="sender">object that sent the event</param>
		/// <param name="e">any event arguments></param>
		private void ServiceButton_Click(object sender, System.EventArgs e)
		{
			// The cast assumes only ISServiceButton instances are wired to this handler.
			ISServiceButton objSender = (ISServiceButton)sender;

			IXVEVO.InstantShare.ServiceClassInfo classInfo = _LocalSessionObject._HPISAPI.GetServiceClassInfo(objSender._Type);

			try
			{
				// If the class no longer exists, reading it throws. The catch then tells the user
				// and rebuilds the list from the server's current data.
				_LocalSessionObject._ServiceClassType = classInfo.ServiceClass;
			}
			catch
			{
				string strMsg = _isResources.StringResourceManager.GetString("Shrek-ErrorServiceNotAvailable");
				//"Selected/Double Clicked service is no longer available. Updating the service list.";
				string strTitle = _isResources.StringResourceManager.GetString("ErrorTitle"); //"Service Unavailable";
				MessageDialog.Show(strMsg, strTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);

				RefreshServiceList();

				return;
			}
	
			Transitions newTransitionState = Transitions.showDestExecDest;

			// A class with exactly one service skips the service list and selects that service
			// directly. Class 0 also clears the email fields.
			if (classInfo.Services.Length == 1) // if there's only 1 service in this class then go straight til exec
			{
				_LocalSessionObject._Type = classInfo.Services[0].ServiceType;
				if (classInfo.ServiceClass == SessionObject.CLIENT_EMAIL_SERVICECLASS) // if it's EC Class
				{
					_LocalSessionObject._To = "";
					_LocalSessionObject._From = "";
					_LocalSessionObject._Message = "";
					_LocalSessionObject._Subject = "";
					newTransitionState = Transitions.showDestExecDest;
				}
				else
				{
					newTransitionState = Transitions.showDestExecInteractive;
				}
			}
			else // need to go through the service list first
			{
				newTransitionState = Transitions.ServiceInfo;
			}

			TransEventArgs transArgs = new TransEventArgs(newTransitionState, true, "", "");
			_TransitionEvent(this, transArgs);
		}

	} // end of class WelcomeCtrlArea
} // end of namespace HP.CUE.Gallery.InstantShare
