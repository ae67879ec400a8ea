/*
 * Shows a preferences form for instant sharing and hands its pages to a host through IPreference2.
 * The constructor fills the form's checkboxes from the per-user config file. It shows the setup
 * controls only when a registered device class and the setup program are both present.
 * GetPreferences lists three pages, and GetPageData reloads the config into a fresh XmlDocument
 * and builds the control for one page ID over it. UpdateData rewrites the Preferences element and
 * the userSettings flags in that document from the page controls, saves it, and after a region
 * change starts a service-list refresh that waits up to 100 seconds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using System.Diagnostics;
using IXVEVO.CUE.Gallery;
using IXVEVO.CUE.Gallery.Interfaces;
using IXVEVO.CUE.Gallery.InstantShareResources;
using IXVEVO.CUE.Utilities.InteropServices.ContextManager;
using IXVEVO.CUE.Windows.Controls.OneVoice;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	public class InstantSharePreferences : System.Windows.Forms.Form, IPreference2
	{
		private System.Windows.Forms.TabControl _ISPreferencesTab;
		private System.Windows.Forms.TabPage _ISTab;
		private System.Windows.Forms.CheckBox _GoOnlineCheckbox;
		private System.Windows.Forms.CheckBox _WelcomeCheckbox;
		private System.Windows.Forms.CheckBox _JPEGCheckbox;
		private System.Windows.Forms.GroupBox _ClientGroupbox;
		private System.Windows.Forms.GroupBox _ServerGroupbox;
		private System.Windows.Forms.Label _AdvancedSettingsLabel;
		private System.Windows.Forms.LinkLabel _AdvancedSettingsLink;
		private System.Windows.Forms.Button _ISSetup;

		/// <summary>
		/// Registration URL read from the downloaded discovery file; it is set on each successful
		/// link click and passed to the help window.
		/// </summary>
		private string _OnlinePrefsURL="";
		/// <summary>
		/// Read from the discoveryURL element of the config file in SetupUI; it stays empty when
		/// that element is missing or the file can't be loaded.
		/// </summary>
		private string _DiscoveryURL="";

		// OneVoice Context Manager object
		private ContextManager _ContextManager = new ContextManager();

		//Gallery Session Object 
		private IXVEVO.CUE.Gallery.InstantShare.SessionObject _LocalSessionObject = SessionObject.Instance();

		// Set update service check timer for Refresh Service list
		private System.Windows.Forms.Timer UpdateServiceCheckTimer; // Timer for checking if Service Updated
		/// <summary>
		/// In milliseconds; this is the longest ServiceListUpdate waits for a service-list update
		/// before the timer tick cuts the wait off.
		/// </summary>
		private int UpdateServiceCheckTimerInterval = 100000; // 100 seconds

		public Resources isResources = new Resources();

		private IXVEVO.CUE.Gallery.Interfaces.PreferencePage[] _PreferencesPages;
		private EmailFormatPreferences _EmailFormatPreferences = null;
		private HPInstantShareSetupPreferences _HPInstantShareSetupPreferences = null;
		private OnlineServicesPreferences _OnlineServicesPreferences = null;
		/// <summary>
		/// Config document shared by the page controls and written back by UpdateData; each
		/// GetPageData call replaces it with a newly loaded copy, so it is always the document
		/// given to the most recently built page.
		/// </summary>
		private XmlDocument xmlConfig;
		/// <summary>
		/// Path returned by GetDefaultConfigFile; UpdateData saves the document back to this path.
		/// </summary>
		private string strConfigFilePath;

		//Flag to determine if Abort/Cancel operations for Service Updates is called
		bool AbortServiceListUpdate = false;

		/// <summary>
		/// Numbering starts at 1 so the values match the page IDs the constructor passes to
		/// GetPageData and that GetPreferences hands to the host.
		/// </summary>
		private enum Pages {
			EmailFormat = 1,
			HPInstantShareSetup,
			OnlineServices
		};

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public InstantSharePreferences()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			SetupUI();

			SetupPrefData();
			// All three page controls are built here, so the fields UpdateData reads are set
			// before any call from the host.
			GetPageData((int) Pages.EmailFormat);
			GetPageData((int) Pages.HPInstantShareSetup);
			GetPageData((int) Pages.OnlineServices);
			_ContextManager.ContextID = null;
		}

		private void SetupUI()
		{
			// Set the text from the resource manager.  
			_GoOnlineCheckbox.Text = this.isResources.StringResourceManager.GetString("PrefGoOnlineCheckbox");
			// Set the Tag to a key identifier in the config file.
			_GoOnlineCheckbox.Tag = "dontShowGoOnline";

			// Set the text from the resource manager.  
			_JPEGCheckbox.Text = this.isResources.StringResourceManager.GetString("PrefJPEGCheckbox");
			// Set the Tag to a key identifier in the config file.
			_JPEGCheckbox.Tag = "dontConvert";

			_ServerGroupbox.Text = this.isResources.StringResourceManager.GetString("PrefServerGroupbox");
			_ClientGroupbox.Text = this.isResources.StringResourceManager.GetString("PrefClientGroupbox");
			_AdvancedSettingsLabel.Text = this.isResources.StringResourceManager.GetString("PrefAdvancedSettingsLabel");
			_AdvancedSettingsLink.Text = this.isResources.StringResourceManager.GetString("PrefAdvancedSettingsLink");

			// Set the text from the resource manager.  
			_WelcomeCheckbox.Text = this.isResources.StringResourceManager.GetString("PrefWelcomeCheckbox");
			// Set the Tag to a key identifier in the config file.
			_WelcomeCheckbox.Tag = "dontShowSetupWelcome";
			_ISSetup.Text = this.isResources.StringResourceManager.GetString("PrefISSetupButton");

			// Don't show the setup checkbox or the Setup button if the full app isn't available.
			_WelcomeCheckbox.Visible = false;
			_ISSetup.Visible = false;

			/*****  determine and set the UI for the Setup choice  */
			Interop.CtxMgrImp.HPCUECtxMgrClass ctxMgr = new Interop.CtxMgrImp.HPCUECtxMgrClass();

			// The ContextID of each returned descriptor is split on '#' below, and its third field
			// names the product class.
			Interop.CtxMgrImp.HPCUECtxDescs descs=(Interop.CtxMgrImp.HPCUECtxDescs)ctxMgr.GetDeviceInstances("#MellaDor");

			foreach(Interop.CtxMgrImp.HPCUECtxDesc desc in descs)
			{
				// parse the context and find the Devicegroup
				string[] arryContext=desc.ContextID.Split('#');

				// For example, a ContextID of "x#y#z" splits into three fields and gives devId
				// "z".
				string devId=arryContext[2];
				string strContextKeyPath = @"SOFTWARE\MellaDor\DigitalImaging\InstantShare\ProductClasses\";
				// Retrieve the product class's registry entry
				Microsoft.Win32.RegistryKey regProdKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strContextKeyPath+devId);
				if (regProdKey != null)
				{
					// Does this class support Instant Share?
					string strValue = (string)regProdKey.GetValue("ProgID");
					if (strValue != null)
					{
						// Make sure the full app is available.
						string strSetupPath = _ContextManager.GetPath(MacroStrings.ProgramDir);
						// Both conditions need to hold for only one device; once the controls are
						// shown, later devices never hide them again.
						if (System.IO.File.Exists(strSetupPath + "\\" + "hpqiscfg.exe"))
						{
							// if setup is enabled, then we want to show both these options
							_WelcomeCheckbox.Visible = true;
							_ISSetup.Visible = true;
						}
					}
					regProdKey.Close();
				}
			}

			/*****  setup the UI for the config choices  */
			XmlDocument _XDoc = new XmlDocument();
			XmlNode _Node;
			string strGo="";
			string strWelcome="";
			string strConvert = "";

			// Get parameters written to the config file
			try
			{
				string _ConfigFile = GetDefaultConfigFile();
				// If the config file can't be found, copied or parsed, the checkboxes keep their
				// designer defaults and the discovery URL stays empty.
				_XDoc.Load(_ConfigFile);
			}
			catch(System.Exception)
			{
				// we can't really do much else...
				return;
			}

			_Node = _XDoc.DocumentElement;

			try
			{
				// A missing element makes SelectSingleNode return null, so InnerText throws and
				// the catch supplies the fallback; the three settings below use the same pattern.
				this._DiscoveryURL = _Node.SelectSingleNode("discoveryURL").InnerText;
			}
			catch(System.Exception)
			{
				this._DiscoveryURL = "";
				// Without a discovery URL, the explanatory label is greyed out.
				this._AdvancedSettingsLabel.Enabled = false;
			}

			try
			{
				strGo = _Node.SelectSingleNode("userSettings/dontShowGoOnline").InnerText;
			}
			catch(System.Exception)
			{
				strGo = "false";
			}

			try
			{
				strWelcome = _Node.SelectSingleNode("userSettings/dontShowSetupWelcome").InnerText;
			}
			catch(System.Exception)
			{
				strWelcome = "false";
			}

			try
			{
				strConvert = _Node.SelectSingleNode("userSettings/dontConvert").InnerText;
			}
			catch(System.Exception)
			{
				strConvert = "false";
			}

			// "true" in any case counts as set, as UpdateData writes "True"; any other value,
			// including a missing element, leaves the box unchecked.
			if (string.Compare(strGo, "true", true) == 0)
				_GoOnlineCheckbox.Checked = true;
			else
				_GoOnlineCheckbox.Checked = false;

			if (string.Compare(strWelcome, "true", true) == 0)
				_WelcomeCheckbox.Checked = true;
			else
				_WelcomeCheckbox.Checked = false;

			// The checkbox shows the opposite of dontConvert: "true" unchecks it and any other
			// value checks it.
			if (string.Compare(strConvert, "true", true) == 0)
				_JPEGCheckbox.Checked = false;
			else
				_JPEGCheckbox.Checked = true;

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._ISPreferencesTab = new System.Windows.Forms.TabControl();
			this._ISTab = new System.Windows.Forms.TabPage();
			this._ServerGroupbox = new System.Windows.Forms.GroupBox();
			this._AdvancedSettingsLink = new System.Windows.Forms.LinkLabel();
			this._AdvancedSettingsLabel = new System.Windows.Forms.Label();
			this._GoOnlineCheckbox = new System.Windows.Forms.CheckBox();
			this._ClientGroupbox = new System.Windows.Forms.GroupBox();
			this._ISSetup = new System.Windows.Forms.Button();
			this._JPEGCheckbox = new System.Windows.Forms.CheckBox();
			this._WelcomeCheckbox = new System.Windows.Forms.CheckBox();
			this._ISPreferencesTab.SuspendLayout();
			this._ISTab.SuspendLayout();
			this._ServerGroupbox.SuspendLayout();
			this._ClientGroupbox.SuspendLayout();
			this.SuspendLayout();
			// 
			// _ISPreferencesTab
			// 
			this._ISPreferencesTab.Controls.Add(this._ISTab);
			this._ISPreferencesTab.Location = new System.Drawing.Point(32, 72);
			this._ISPreferencesTab.Name = "_ISPreferencesTab";
			this._ISPreferencesTab.SelectedIndex = 0;
			this._ISPreferencesTab.Size = new System.Drawing.Size(460, 270);
			this._ISPreferencesTab.TabIndex = 0;
			// 
			// _ISTab
			// 
			this._ISTab.Controls.Add(this._ServerGroupbox);
			this._ISTab.Controls.Add(this._GoOnlineCheckbox);
			this._ISTab.Controls.Add(this._ClientGroupbox);
			this._ISTab.Location = new System.Drawing.Point(4, 22);
			this._ISTab.Name = "_ISTab";
			this._ISTab.Size = new System.Drawing.Size(452, 244);
			this._ISTab.TabIndex = 0;
			this._ISTab.Text = "IXVEVO Instant Share";
			// 
			// _ServerGroupbox
			// 
			this._ServerGroupbox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._ServerGroupbox.Controls.Add(this._AdvancedSettingsLink);
			this._ServerGroupbox.Controls.Add(this._AdvancedSettingsLabel);
			this._ServerGroupbox.Location = new System.Drawing.Point(8, 153);
			this._ServerGroupbox.Name = "_ServerGroupbox";
			this._ServerGroupbox.Size = new System.Drawing.Size(432, 87);
			this._ServerGroupbox.TabIndex = 3;
			this._ServerGroupbox.TabStop = false;
			this._ServerGroupbox.Text = "groupBox2";
			// 
			// _AdvancedSettingsLink
			// 
			this._AdvancedSettingsLink.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this._AdvancedSettingsLink.Location = new System.Drawing.Point(16, 56);
			this._AdvancedSettingsLink.Name = "_AdvancedSettingsLink";
			this._AdvancedSettingsLink.Size = new System.Drawing.Size(408, 24);
			this._AdvancedSettingsLink.TabIndex = 1;
			this._AdvancedSettingsLink.TabStop = true;
			this._AdvancedSettingsLink.Text = "Online Preferences";
			this._AdvancedSettingsLink.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this._AdvancedSettingsLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._AdvancedSettingsLink_LinkClicked);
			// 
			// _AdvancedSettingsLabel
			// 
			this._AdvancedSettingsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._AdvancedSettingsLabel.BackColor = System.Drawing.SystemColors.Window;
			this._AdvancedSettingsLabel.Location = new System.Drawing.Point(16, 15);
			this._AdvancedSettingsLabel.Name = "_AdvancedSettingsLabel";
			this._AdvancedSettingsLabel.Size = new System.Drawing.Size(408, 33);
			this._AdvancedSettingsLabel.TabIndex = 0;
			this._AdvancedSettingsLabel.Text = "You must connect to the Internet to change your settings for e-mail address, capt" +
				"ions, and more.  Click the link below to change your online preferences.";
			// 
			// _GoOnlineCheckbox
			// 
			this._GoOnlineCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this._GoOnlineCheckbox.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this._GoOnlineCheckbox.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this._GoOnlineCheckbox.Location = new System.Drawing.Point(24, 32);
			this._GoOnlineCheckbox.Name = "_GoOnlineCheckbox";
			this._GoOnlineCheckbox.Size = new System.Drawing.Size(400, 32);
			this._GoOnlineCheckbox.TabIndex = 0;
			this._GoOnlineCheckbox.Text = "checkBox1";
			this._GoOnlineCheckbox.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this._GoOnlineCheckbox.Click += new System.EventHandler(this.Checkbox_CheckedChanged);
			// 
			// _ClientGroupbox
			// 
			this._ClientGroupbox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this._ClientGroupbox.Controls.Add(this._ISSetup);
			this._ClientGroupbox.Controls.Add(this._JPEGCheckbox);
			this._ClientGroupbox.Controls.Add(this._WelcomeCheckbox);
			this._ClientGroupbox.Location = new System.Drawing.Point(8, 8);
			this._ClientGroupbox.Name = "_ClientGroupbox";
			this._ClientGroupbox.Size = new System.Drawing.Size(432, 144);
			this._ClientGroupbox.TabIndex = 2;
			this._ClientGroupbox.TabStop = false;
			// 
			// _ISSetup
			// 
			this._ISSetup.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this._ISSetup.Location = new System.Drawing.Point(272, 88);
			this._ISSetup.Name = "_ISSetup";
			this._ISSetup.Size = new System.Drawing.Size(152, 40);
			this._ISSetup.TabIndex = 3;
			this._ISSetup.Text = "Set up IXVEVO Instant Share";
			this._ISSetup.Click += new System.EventHandler(this._ISSetup_Click);
			// 
			// _JPEGCheckbox
			// 
			this._JPEGCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this._JPEGCheckbox.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this._JPEGCheckbox.Location = new System.Drawing.Point(16, 56);
			this._JPEGCheckbox.Name = "_JPEGCheckbox";
			this._JPEGCheckbox.Size = new System.Drawing.Size(400, 32);
			this._JPEGCheckbox.TabIndex = 2;
			this._JPEGCheckbox.Text = "checkBox1";
			this._JPEGCheckbox.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this._JPEGCheckbox.CheckedChanged += new System.EventHandler(this.Checkbox_CheckedChanged);
			// 
			// _WelcomeCheckbox
			// 
			this._WelcomeCheckbox.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this._WelcomeCheckbox.Location = new System.Drawing.Point(16, 96);
			this._WelcomeCheckbox.Name = "_WelcomeCheckbox";
			this._WelcomeCheckbox.Size = new System.Drawing.Size(248, 32);
			this._WelcomeCheckbox.TabIndex = 1;
			this._WelcomeCheckbox.Text = "checkBox1";
			this._WelcomeCheckbox.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this._WelcomeCheckbox.CheckedChanged += new System.EventHandler(this.Checkbox_CheckedChanged);
			// 
			// InstantSharePreferences
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(512, 381);
			this.Controls.Add(this._ISPreferencesTab);
			this.Name = "InstantSharePreferences";
			this.Text = "InstantSharePreferences";
			this._ISPreferencesTab.ResumeLayout(false);
			this._ISTab.ResumeLayout(false);
			this._ServerGroupbox.ResumeLayout(false);
			this._ClientGroupbox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void _ISSetup_Click(object sender, System.EventArgs e)
		{
			// call the full app's setup
			string strSetupPath = _ContextManager.GetPath(MacroStrings.ProgramDir);
			try
			{
				// Any failure to start the setup program, such as a missing file, shows the
				// generic error dialog instead.
				System.Diagnostics.Process.Start(strSetupPath + "\\" + "hpqiscfg.exe");
			}
			catch
			{
				Resources resMgr = new Resources();
				string strErrorMessage = resMgr.StringResourceManager.GetString("ErrorGeneric");
				string strCaption = resMgr.StringResourceManager.GetString("ErrorTitle");
				MessageDialog.Show(strErrorMessage, strCaption);
			}
		}

		private void _AdvancedSettingsLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// get the discovery file
			System.IO.Stream dataStream = null;

			System.Net.WebRequest req1;
			XmlDocument xmlDoc;
			try
			{
				//create a web request from a string Uri
				req1=System.Net.WebRequest.Create(this._DiscoveryURL);
				// Uses the system default proxy and gives up after 20 seconds.
				req1.Proxy = System.Net.WebProxy.GetDefaultProxy();
				req1.Timeout = 20000;
				// Send request and get response; disposing the response closes its stream and
				// frees the connection, also when the parse below throws.
				using (System.Net.WebResponse resp1 = req1.GetResponse())
				{
					dataStream = resp1.GetResponseStream();
					//Parse response stream (xml string) to fill XMLDocument
					xmlDoc = new XmlDocument();
					// With no resolver, the loader fetches no external DTDs or entities that the
					// discovery file references.
					xmlDoc.XmlResolver = null;
					xmlDoc.Load(dataStream);
					// Expects a root serviceInstance element with a registrationURL child; a missing
					// node throws and lands in the catch.
					_OnlinePrefsURL = xmlDoc.SelectSingleNode("/serviceInstance/registrationURL").InnerText;
				}
			}
			catch(System.Exception) // Catch All
			{
				// let the user know we can't connect to the internet
				Resources resMgr = new Resources();
				String strErrorMessage = resMgr.StringResourceManager.GetString("ErrorNoDiscovery");
				String strCaption = resMgr.StringResourceManager.GetString("ErrorTitle");
				MessageDialog.Show(strErrorMessage, strCaption);
				// Any failure, from an unusable discovery URL to a timeout or bad XML, shows the
				// no-discovery message and skips the help window.
				return;
			}

			// launch the help window
			HelpWindow winHelp = new HelpWindow(this._OnlinePrefsURL);
			Resources resMgr2 = new Resources();
			winHelp.Text = resMgr2.StringResourceManager.GetString("PrefServerGroupbox");
			
			// The window is modal, so this handler waits until the user closes it.
			winHelp.ShowDialog();
			winHelp.Close();
			winHelp.Dispose();

		}

		private void Checkbox_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		#region IPreference implementation

		public IXVEVO.CUE.Gallery.Interfaces.PreferencePage[] GetPreferences()
		{

			// One entry per Pages member, so three entries.
			_PreferencesPages = new PreferencePage[Enum.GetValues(typeof(Pages)).Length];

			// Email Format Page
			_PreferencesPages[0].PageName = this.isResources.StringResourceManager.GetString("Shrek-PrefEmailFormat");
			_PreferencesPages[0].PageID = (int) Pages.EmailFormat;
			_PreferencesPages[0].HelpLink = 0;

			// Online Services Page
			_PreferencesPages[1].PageName = this.isResources.StringResourceManager.GetString("Shrek-PrefOnlineServices");
			// The array order differs from the enum order: index 1 carries PageID 3, which
			// GetPageData maps to the online services page.
			_PreferencesPages[1].PageID = (int) Pages.OnlineServices;
			_PreferencesPages[1].HelpLink = 0;

			// IXVEVO Instant Share Setup Page
			_PreferencesPages[2].PageName = this.isResources.StringResourceManager.GetString("Shrek-PrefISSetup");
			_PreferencesPages[2].PageID = (int) Pages.HPInstantShareSetup;
			_PreferencesPages[2].HelpLink = 0;

			return _PreferencesPages;
		}

		public System.Windows.Forms.Control GetPageData(int pageID)
		{
			// Reloads the config from disk on every call, so each page control gets its own fresh
			// document and the shared field then points at that new document, which UpdateData
			// will save.
			SetupPrefData();

			switch (pageID)
			{
				case (int) Pages.EmailFormat:
					_EmailFormatPreferences = new EmailFormatPreferences(xmlConfig);
					return _EmailFormatPreferences;

				case (int) Pages.OnlineServices:
					_OnlineServicesPreferences = new OnlineServicesPreferences(xmlConfig);
					return _OnlineServicesPreferences;

				case (int) Pages.HPInstantShareSetup:
					_HPInstantShareSetupPreferences = new HPInstantShareSetupPreferences(xmlConfig);
					return _HPInstantShareSetupPreferences;
			}
			// Any other ID yields null.
			return null;
		}

		public void UpdateData()
		{
			try
			{
				// concat the XML string 
				string _strPreferences = "<Preferences><HTMLEmailFormat>" +
											_EmailFormatPreferences.HTMLorTEXT +
											"</HTMLEmailFormat><ConvertToJPEGFormat>" +
											_EmailFormatPreferences.JPEG + 
											"</ConvertToJPEGFormat><DisplayEmailConfirmation>" +
											_EmailFormatPreferences.CONFIRM + 
											"</DisplayEmailConfirmation><DisplayIntroductoryScreens>" +
											_HPInstantShareSetupPreferences.DisplayInstantShareSetup +
											"</DisplayIntroductoryScreens><Region>" +
											_OnlineServicesPreferences.UserRegion +
											"</Region><GoOnline>" +
											_HPInstantShareSetupPreferences.PromptGoOnline +
											"</GoOnline></Preferences>";

				XmlDocumentFragment _DataFragment = xmlConfig.CreateDocumentFragment();
				// The text is parsed here, so markup that isn't well formed throws before the old
				// Preferences element is removed.
				_DataFragment.InnerXml = _strPreferences;

				// Remove the old Preferences and populate with new info 
				XmlNode _PreferencesNode = xmlConfig.SelectSingleNode("descendant::instantShareConfig/Preferences"); 
				XmlNode parentNode = _PreferencesNode.ParentNode;
				// A missing Preferences element leaves _PreferencesNode null and throws here,
				// before anything is saved.
				parentNode.RemoveChild(_PreferencesNode);
				
				XmlNode _InstantShareConfigNode = xmlConfig.SelectSingleNode("descendant::instantShareConfig"); 
				// The new Preferences element goes at the end of instantShareConfig, wherever the
				// old one stood.
				_InstantShareConfigNode.AppendChild(_DataFragment);

				// we need to update the config file to persist this user pref.
				XmlNode _OnlinePrefNode = xmlConfig.SelectSingleNode("descendant::instantShareConfig/userSettings/dontShowGoOnline"); 
				
				// The stored flag is the inverse of the page option: prompting to go online writes
				// False to dontShowGoOnline.
				if (_HPInstantShareSetupPreferences.PromptGoOnline == true)
					_OnlinePrefNode.InnerText = Boolean.FalseString;
				else
					_OnlinePrefNode.InnerText = Boolean.TrueString;

				// now the default app welcome page preference
				XmlNode _WelcomePrefNode = xmlConfig.SelectSingleNode("descendant::instantShareConfig/userSettings/dontShowSetupWelcome"); 
				XmlNode _WelcomeApp = xmlConfig.SelectSingleNode("descendant::instantShareConfig/userSettings/dontShowSetupAppWelcome"); 
				XmlNode _WelcomeCam = xmlConfig.SelectSingleNode("descendant::instantShareConfig/userSettings/dontShowSetupCamWelcome"); 
				XmlNode _WelcomeRemPrint = xmlConfig.SelectSingleNode("descendant::instantShareConfig/userSettings/dontShowRemPrintWelcome"); 

				// One page option drives four welcome flags together, each set to the inverse of
				// DisplayInstantShareSetup.
				if (_HPInstantShareSetupPreferences.DisplayInstantShareSetup == true)
				{
					_WelcomePrefNode.InnerText = Boolean.FalseString;
					_WelcomeApp.InnerText = Boolean.FalseString;
					_WelcomeCam.InnerText = Boolean.FalseString;
					_WelcomeRemPrint.InnerText = Boolean.FalseString;
				}
				else
				{
					_WelcomePrefNode.InnerText = Boolean.TrueString;
					_WelcomeApp.InnerText = Boolean.TrueString;
					_WelcomeCam.InnerText = Boolean.TrueString;
					_WelcomeRemPrint.InnerText = Boolean.TrueString;
				}
				// Saving comes before the refresh, so the choices persist even if the service-list
				// refresh fails.
				xmlConfig.Save(strConfigFilePath);
				// Refresh Service List to get new flyouts
				if(_OnlineServicesPreferences.RegionSelectionChanged)
				{
					CheckforNewServicesForNewRegion();
				}

			}
			catch(System.Exception)
			{
				// let the user know something went wrong
				Resources resMgr = new Resources();
				// A missing node or a failing save ends here with a generic error; nothing is
				// written if the failure came before Save.
				String strErrorMessage = resMgr.StringResourceManager.GetString("ErrorGeneric");
				String strCaption = resMgr.StringResourceManager.GetString("ErrorTitle");
				MessageDialog.Show(strErrorMessage, strCaption);
			}
		}

		private void CheckforNewServicesForNewRegion()
		{
			try
			{
				FileFunctions fileFunc = new FileFunctions(ref _LocalSessionObject); 
				fileFunc.GetSetProxy(_LocalSessionObject._HPISAPI);

				// Set update service check timer for Refresh Service list
				UpdateServiceCheckTimer = new System.Windows.Forms.Timer();
				UpdateServiceCheckTimer.Tick += new EventHandler(UpdateServiceCheckTimer_Tick);
				UpdateServiceCheckTimer.Interval = UpdateServiceCheckTimerInterval;
				// The update runs elsewhere; the timer starts right after it so that it can end
				// the wait in ServiceListUpdate.
				_LocalSessionObject._HPISAPI.StartServiceListUpdate(true);
				UpdateServiceCheckTimer.Start();
				// Blocks until the update reports completion or the timer fires after
				// UpdateServiceCheckTimerInterval milliseconds.
				ServiceListUpdate();
				// This is reached only if nothing above threw, and it runs whether the update
				// completed or was cut off.
				WelcomeCtrlArea.RegionHasChangedFromPref = true;
			}
			catch(System.Exception ex)
			{
				// Exceptions are only traced; the preferences already saved are unaffected.
				Trace.WriteLine("TermsOfServices:  Next button clicked:  Exception -->  try updating service list");
				Trace.WriteLine(ex.Message);
			}
		}

		private void ServiceListUpdate() 
		{
			// Stop the background process when update complete
			do
			{
				// Polls the completion flag in a loop; DoEvents keeps the UI message queue moving,
				// which is also what lets the timer's Tick run on this thread.
				if (_LocalSessionObject._HPISAPI.ServiceListUpdateComplete == true)
				{
					UpdateServiceCheckTimer.Stop();
					// The flag is reset on both exits, so the next wait starts unaborted.
					AbortServiceListUpdate = false;
					return;
				}
				// Let the timer fire so the wait can be aborted
				Application.DoEvents();

			} while (AbortServiceListUpdate == false);
			AbortServiceListUpdate = false;
			return;		

		}

		private void UpdateServiceCheckTimer_Tick(object sender, EventArgs e)
		{
			UpdateServiceCheckTimer.Stop();
			// Stopping first keeps the tick from firing again; the flag ends the loop in
			// ServiceListUpdate on its next pass.
			AbortServiceListUpdate = true;
		}

		private void SetupPrefData()
		{
			strConfigFilePath = GetDefaultConfigFile();
			xmlConfig = new XmlDocument();
			// Load throws if the file is missing or malformed, and GetPageData, and through it the
			// constructor, passes that exception on.
			xmlConfig.Load(strConfigFilePath);
			XmlNode Prefsnode = xmlConfig.SelectSingleNode("descendant::instantShareConfig/Preferences");

		}
		
		private void WriteDefaultPrefDataToXml()
		{
		}


		private string GetDefaultConfigFile()
		{

			// Do not alter the strings unless you update them in the other places that use them.
			string configFile = "hpis_config.xml";
			string defaultFile = "hpis_defaults.xml";

			// Get User LocalAppData dir 
			string strConfigFile = _ContextManager.GetPath(MacroStrings.UserLocalAppDataDir);
			string strDefaultDir = _ContextManager.GetPath(MacroStrings.SharedDataDir);
			strConfigFile = strConfigFile + "\\" + configFile;

			// An existing per-user file is always used as is; the defaults are copied only when it
			// doesn't exist yet.
			if(System.IO.File.Exists(strConfigFile))
				return strConfigFile;

			// Copy default config file from shared data to UserLocalAppData dir
			System.IO.File.Copy(strDefaultDir + "\\" + defaultFile, strConfigFile,false);

			// Clear read-only attributes:
			System.IO.File.SetAttributes(strConfigFile, System.IO.FileAttributes.Normal);

			return strConfigFile;
		}

		#endregion

	}
}
