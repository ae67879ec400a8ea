/*
 * A wizard tab page that asks the user to pick a region and accept terms before moving on.
 * Construction fills the region combo box from a text file of resource keys and loads the terms
 * text into a read-only rich text box. Activate then restores a saved region from a per-user XML
 * config, or inserts a prompt entry at index 0. Next is enabled only while the agree box is
 * checked and a real region is chosen. On Next, the region is written to the config file and the
 * registry, the accepted flag is stored, a service list update is polled behind a modal progress
 * dialog, and Transition is raised.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using IXVEVO.CUE.Utilities.InteropServices.ContextManager;
using IXVEVO.CUE.Windows.Controls.LimitedL10N;
using IXVEVO.CUE.Windows.Controls.OneVoice;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	/// <summary>
	/// Summary description for TermsOfServices.
	/// </summary>
	public class TermsOfServices : IXVEVO.CUE.Gallery.InstantShare.ISTabPage
	{
		
		public event IXVEVO.CUE.Gallery.InstantShare.TransitionEvent Transition;
		private HeaderPanel _HeaderPanel = new HeaderPanel();
		/// <summary>
		/// Holds the raw resource keys read from the regions file, parallel to the combo box items,
		/// so combo index i maps to key i here; any insert into one must be mirrored in the other.
		/// </summary>
		private System.Collections.ArrayList _RegionList = new ArrayList();
		
		private IXVEVO.CUE.Gallery.InstantShareResources.Resources _ISResources = new IXVEVO.CUE.Gallery.InstantShareResources.Resources();
        /// <summary>
        /// Kept for the service-list update path, while _SessionObject is replaced by the caller's
        /// object in Activate.
        /// </summary>
        SessionObject _LocalSessionObject = SessionObject.Instance();
    
		private const string _RegionsFile = "hpis_regions.txt";
		private const string _TermsTextFile = "hpis_terms.txt";
		public const string _ConfigFile = "hpis_config.xml";
	
		private IXVEVO.CUE.Utilities.InteropServices.ContextManager.ContextManager _ContextManager = new ContextManager();
		private System.Windows.Forms.Timer UpdateServiceCheckTimer;

		/// <summary>
		/// Milliseconds between polls of the service-list completion flag.
		/// </summary>
		int UpdateServiceCheckTimerInterval = 1000;
		private bool AbortServiceListUpdate = false;
		/// <summary>
		/// Makes repeated Activate calls insert the prompt entry only once, so the combo box and
		/// _RegionList never gain duplicate prompts at index 0.
		/// </summary>
		bool bSelectARegionItemAdded = false;

        private SessionObject _SessionObject = SessionObject.Instance();

        private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _RegionInstruction;
        private IXVEVO.CUE.Windows.Controls.LimitedL10N.ComboBox _SelectRegionCmbBox;
        private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _TOSInstructionLabel;
        private System.Windows.Forms.RichTextBox _TOSRchTextBox;
        private IXVEVO.CUE.Windows.Controls.LimitedL10N.CheckBox _AgreeCheckBox;
        private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _ClickNextLabel;
        private IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton _CancelBtn;
        private IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton _NextBtn;
        private UpdateServices progressDlg;
        
		private System.ComponentModel.Container components = null;
	
		
		public TermsOfServices()
		{
			// Controls must exist before SetupUI and SetupRegions assign text and items to them.
			InitializeComponent();
			SetupUI();
			SetupRegions();
			SetupTermsText();
			// Context ID needs to be null here.
			_ContextManager.ContextID = null;
		}

		public override void Activate(ref SessionObject so)
		{
            _SessionObject = so;
			_SelectRegionCmbBox.Focus();
			_HeaderPanel.SessionObj = _SessionObject;

			try
			{
				XmlDocument configFile = new XmlDocument();
				string configFilePath = GetDefaultConfigFile();
				configFile.Load(configFilePath);

				string selectedText = "";
				XmlNode regionNode = configFile.SelectSingleNode("descendant::instantShareConfig/Preferences/Region");

				// A missing Region node throws here, and that falls to the catch block, which
				// shows the prompt instead.
				if (regionNode.InnerText != "")
				{
					//Set default region if region exists in config xml file
					selectedText = "spider.option." + regionNode.InnerText;
					// The config stores only the suffix, so the resource key is rebuilt first,
					// e.g. "US" becomes "spider.option.US", and its localized text selects the
					// matching combo entry.
					_SelectRegionCmbBox.Text = _isResources.StringResourceManager.GetString(selectedText);
				}
				else if (!bSelectARegionItemAdded)
				{
					//Set defaults to Please select a region
					_SelectRegionCmbBox.Items.Insert(0, _isResources.StringResourceManager.GetString("Shrek-InstructionSelectRegion"));
					// Mirrors the combo insert so btnNext_Click's index lookup into _RegionList
					// still lines up.
					_RegionList.Insert(0,_isResources.StringResourceManager.GetString("Shrek-InstructionSelectRegion"));
                    _SelectRegionCmbBox.Text = _isResources.StringResourceManager.GetString("Shrek-InstructionSelectRegion");
					bSelectARegionItemAdded = true;
				}
			}
			catch
			{
				// Reached when the config cannot be found, copied or loaded, or when the Region
				// node is missing.
				if (!bSelectARegionItemAdded)
				{
					//Set defaults to Please select a region
					_SelectRegionCmbBox.Items.Insert(0, _isResources.StringResourceManager.GetString("Shrek-InstructionSelectRegion"));
					_RegionList.Insert(0,_isResources.StringResourceManager.GetString("Shrek-InstructionSelectRegion"));
					bSelectARegionItemAdded = true;
				}
                _SelectRegionCmbBox.Text = _isResources.StringResourceManager.GetString("Shrek-InstructionSelectRegion");
			}
		}

		private void SetupUI()
		{
			_HeaderPanel._TitleLabel.Text = _isResources.StringResourceManager.GetString("Shrek-TermsOfUse");
			_RegionInstruction.Text = _isResources.StringResourceManager.GetString("Shrek-InstructionTOS");
			_TOSInstructionLabel.Text = _isResources.StringResourceManager.GetString("Shrek-InstructionReadTOS");
			_AgreeCheckBox.Text = _isResources.StringResourceManager.GetString("Shrek-LabelAgree");
			_ClickNextLabel.Text = _isResources.StringResourceManager.GetString("Shrek-InstructionClickNext");
			_NextBtn.Text = _isResources.StringResourceManager.GetString("BtnNext");
			_CancelBtn.Text = _isResources.StringResourceManager.GetString("BtnCancel");
       
			this.Controls.Add(this._HeaderPanel);
            this._SelectRegionCmbBox.Font = _SessionObject._LOCFont;
		}

		/// <summary>
		/// Each line of the regions file is a resource key; the combo box shows the localized
		/// string and _RegionList keeps the key. There is no try here, so a missing file throws out
		/// of the constructor.
		/// </summary>
		private void SetupRegions()
		{
			string _SharedHPISDataDir = _ContextManager.GetPath(MacroStrings.SharedDataDir);
			StreamReader regionReader = null;
			string currLine;
			int regionCounter = 0;

            _SelectRegionCmbBox.Text = _ISResources.StringResourceManager.GetString("Shrek-InstructionSelectRegion");
			
			regionReader = new StreamReader(_SharedHPISDataDir + "\\" + _RegionsFile, System.Text.Encoding.UTF8);

			while ((currLine = regionReader.ReadLine()) != null)
			{
				_SelectRegionCmbBox.Items.Add(_ISResources.StringResourceManager.GetString(currLine));
				_RegionList.Add(currLine);
				regionCounter++;
			}		
			regionReader.Close();
		}

		/// <summary>
		/// Any read failure is swallowed, leaving the box with whatever text the designer set.
		/// </summary>
		private void SetupTermsText()
		{
			string _SharedHPISDataDir = _ContextManager.GetPath(MacroStrings.SharedDataDir);
			
			try
			{
				using (StreamReader termsTextReader = new StreamReader(_SharedHPISDataDir + "\\" + _TermsTextFile, System.Text.Encoding.UTF8))
				{
					string termsText = termsTextReader.ReadToEnd();
					this._TOSRchTextBox.AppendText(termsText);
				}
			}
			catch{}
		}
		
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(IXVEVO.CUE.Gallery.InstantShare.TermsOfServices));
            this._RegionInstruction = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
            this._SelectRegionCmbBox = new IXVEVO.CUE.Windows.Controls.LimitedL10N.ComboBox();
            this._TOSInstructionLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
            this._TOSRchTextBox = new System.Windows.Forms.RichTextBox();
            this._AgreeCheckBox = new IXVEVO.CUE.Windows.Controls.LimitedL10N.CheckBox();
            this._ClickNextLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
            this._CancelBtn = new IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton();
            this._NextBtn = new IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton();
            this.SuspendLayout();
            // 
            // _RegionInstruction
            // 
            this._RegionInstruction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this._RegionInstruction.Font = ((System.Drawing.Font)(resources.GetObject("_RegionInstruction.Font")));
            this._RegionInstruction.Image = null;
            this._RegionInstruction.Location = ((System.Drawing.Point)(resources.GetObject("_RegionInstruction.Location")));
            this._RegionInstruction.Name = "_RegionInstruction";
            this._RegionInstruction.Size = ((System.Drawing.Size)(resources.GetObject("_RegionInstruction.Size")));
            this._RegionInstruction.TabIndex = 0;
            this._RegionInstruction.Text = resources.GetString("_RegionInstruction.Text");
            // 
            // _SelectRegionCmbBox
            // 
            this._SelectRegionCmbBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this._SelectRegionCmbBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._SelectRegionCmbBox.Font = ((System.Drawing.Font)(resources.GetObject("_SelectRegionCmbBox.Font")));
            this._SelectRegionCmbBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_SelectRegionCmbBox.ImeMode")));
            this._SelectRegionCmbBox.ItemHeight = ((int)(resources.GetObject("_SelectRegionCmbBox.ItemHeight")));
            this._SelectRegionCmbBox.Location = ((System.Drawing.Point)(resources.GetObject("_SelectRegionCmbBox.Location")));
            this._SelectRegionCmbBox.MaxDropDownItems = 5;
            this._SelectRegionCmbBox.Name = "_SelectRegionCmbBox";
            this._SelectRegionCmbBox.Size = ((System.Drawing.Size)(resources.GetObject("_SelectRegionCmbBox.Size")));
            this._SelectRegionCmbBox.TabIndex = 1;
            this._SelectRegionCmbBox.Text = resources.GetString("_SelectRegionCmbBox.Text");
            this._SelectRegionCmbBox.SelectedIndexChanged += new System.EventHandler(this._SelectRegionCmbBox_SelectedIndexChanged);
            // 
            // _TOSInstructionLabel
            // 
            this._TOSInstructionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this._TOSInstructionLabel.Font = ((System.Drawing.Font)(resources.GetObject("_TOSInstructionLabel.Font")));
            this._TOSInstructionLabel.Image = null;
            this._TOSInstructionLabel.Location = ((System.Drawing.Point)(resources.GetObject("_TOSInstructionLabel.Location")));
            this._TOSInstructionLabel.Name = "_TOSInstructionLabel";
            this._TOSInstructionLabel.Size = ((System.Drawing.Size)(resources.GetObject("_TOSInstructionLabel.Size")));
            this._TOSInstructionLabel.TabIndex = 2;
            this._TOSInstructionLabel.Text = resources.GetString("_TOSInstructionLabel.Text");
            // 
            // _TOSRchTextBox
            // 
            this._TOSRchTextBox.AccessibleDescription = resources.GetString("_TOSRchTextBox.AccessibleDescription");
            this._TOSRchTextBox.AccessibleName = resources.GetString("_TOSRchTextBox.AccessibleName");
            this._TOSRchTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_TOSRchTextBox.Anchor")));
            this._TOSRchTextBox.AutoSize = ((bool)(resources.GetObject("_TOSRchTextBox.AutoSize")));
            this._TOSRchTextBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_TOSRchTextBox.BackgroundImage")));
            this._TOSRchTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._TOSRchTextBox.BulletIndent = ((int)(resources.GetObject("_TOSRchTextBox.BulletIndent")));
            this._TOSRchTextBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_TOSRchTextBox.Dock")));
            this._TOSRchTextBox.Enabled = ((bool)(resources.GetObject("_TOSRchTextBox.Enabled")));
            this._TOSRchTextBox.Font = ((System.Drawing.Font)(resources.GetObject("_TOSRchTextBox.Font")));
            this._TOSRchTextBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_TOSRchTextBox.ImeMode")));
            this._TOSRchTextBox.Location = ((System.Drawing.Point)(resources.GetObject("_TOSRchTextBox.Location")));
            this._TOSRchTextBox.MaxLength = ((int)(resources.GetObject("_TOSRchTextBox.MaxLength")));
            this._TOSRchTextBox.Multiline = ((bool)(resources.GetObject("_TOSRchTextBox.Multiline")));
            this._TOSRchTextBox.Name = "_TOSRchTextBox";
            this._TOSRchTextBox.ReadOnly = true;
            this._TOSRchTextBox.RightMargin = ((int)(resources.GetObject("_TOSRchTextBox.RightMargin")));
            this._TOSRchTextBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_TOSRchTextBox.RightToLeft")));
            this._TOSRchTextBox.ScrollBars = ((System.Windows.Forms.RichTextBoxScrollBars)(resources.GetObject("_TOSRchTextBox.ScrollBars")));
            this._TOSRchTextBox.Size = ((System.Drawing.Size)(resources.GetObject("_TOSRchTextBox.Size")));
            this._TOSRchTextBox.TabIndex = ((int)(resources.GetObject("_TOSRchTextBox.TabIndex")));
            this._TOSRchTextBox.Text = resources.GetString("_TOSRchTextBox.Text");
            this._TOSRchTextBox.Visible = ((bool)(resources.GetObject("_TOSRchTextBox.Visible")));
            this._TOSRchTextBox.WordWrap = ((bool)(resources.GetObject("_TOSRchTextBox.WordWrap")));
            this._TOSRchTextBox.ZoomFactor = ((float)(resources.GetObject("_TOSRchTextBox.ZoomFactor")));
            this._TOSRchTextBox.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this._TOSRchTextBox_LinkClicked);
            // 
            // _AgreeCheckBox
            // 
            this._AgreeCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this._AgreeCheckBox.Font = ((System.Drawing.Font)(resources.GetObject("_AgreeCheckBox.Font")));
            this._AgreeCheckBox.Image = null;
            this._AgreeCheckBox.Location = ((System.Drawing.Point)(resources.GetObject("_AgreeCheckBox.Location")));
            this._AgreeCheckBox.Name = "_AgreeCheckBox";
            this._AgreeCheckBox.Size = ((System.Drawing.Size)(resources.GetObject("_AgreeCheckBox.Size")));
            this._AgreeCheckBox.TabIndex = 4;
            this._AgreeCheckBox.Text = resources.GetString("_AgreeCheckBox.Text");
            this._AgreeCheckBox.Click += new System.EventHandler(this._AgreeCheckBox_Click);
            // 
            // _ClickNextLabel
            // 
            this._ClickNextLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._ClickNextLabel.Font = ((System.Drawing.Font)(resources.GetObject("_ClickNextLabel.Font")));
            this._ClickNextLabel.Image = null;
            this._ClickNextLabel.Location = ((System.Drawing.Point)(resources.GetObject("_ClickNextLabel.Location")));
            this._ClickNextLabel.Name = "_ClickNextLabel";
            this._ClickNextLabel.Size = ((System.Drawing.Size)(resources.GetObject("_ClickNextLabel.Size")));
            this._ClickNextLabel.TabIndex = 5;
            this._ClickNextLabel.Text = resources.GetString("_ClickNextLabel.Text");
            this._ClickNextLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_ClickNextLabel.TextAlign")));
            // 
            // _CancelBtn
            // 
            this._CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._CancelBtn.CommandButtonStyle = CommandButtonStyleEnum.Back;
            this._CancelBtn.Font = ((System.Drawing.Font)(resources.GetObject("_CancelBtn.Font")));
            this._CancelBtn.Image = null;
            this._CancelBtn.Location = ((System.Drawing.Point)(resources.GetObject("_CancelBtn.Location")));
            this._CancelBtn.Name = "_CancelBtn";
            this._CancelBtn.Size = ((System.Drawing.Size)(resources.GetObject("_CancelBtn.Size")));
            this._CancelBtn.TabIndex = 6;
            this._CancelBtn.Text = resources.GetString("_CancelBtn.Text");
            this._CancelBtn.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // _NextBtn
            // 
            this._NextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._NextBtn.CommandButtonStyle = CommandButtonStyleEnum.Next;
            this._NextBtn.Enabled = false;
            this._NextBtn.Font = ((System.Drawing.Font)(resources.GetObject("_NextBtn.Font")));
            this._NextBtn.Image = null;
            this._NextBtn.Location = ((System.Drawing.Point)(resources.GetObject("_NextBtn.Location")));
            this._NextBtn.Name = "_NextBtn";
            this._NextBtn.Size = ((System.Drawing.Size)(resources.GetObject("_NextBtn.Size")));
            this._NextBtn.TabIndex = 7;
            this._NextBtn.Text = resources.GetString("_NextBtn.Text");
            this._NextBtn.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // TermsOfServices
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this._NextBtn);
            this.Controls.Add(this._CancelBtn);
            this.Controls.Add(this._ClickNextLabel);
            this.Controls.Add(this._AgreeCheckBox);
            this.Controls.Add(this._TOSRchTextBox);
            this.Controls.Add(this._TOSInstructionLabel);
            this.Controls.Add(this._SelectRegionCmbBox);
            this.Controls.Add(this._RegionInstruction);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "TermsOfServices";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);

        }
		#endregion

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			Trace.WriteLine("TermsOfService -->  btnNextClick()");
		
			//Write region to config file
			string region = "";
			string configFilePath = GetDefaultConfigFile();
			
			try
			{
				// SelectedIndex indexes the parallel _RegionList; with nothing selected it is -1,
				// the lookup throws, and region stays "".
				region = (string)_RegionList[_SelectRegionCmbBox.SelectedIndex];
				// Keeps the text after the last dot, e.g. "spider.option.US" gives "US"; a key
				// with no dot gives -1, and Substring(0) keeps the whole key.
				int index = region.LastIndexOf(".");
				region = region.Substring(index+1);

				//Write to config file
				XmlDocument configFile = new XmlDocument();
				configFile.Load(configFilePath);
				
				XmlNode regionNode = configFile.SelectSingleNode("descendant::instantShareConfig/Preferences/Region");
				// The region is saved only into an existing node; unlike dontShowTermsPage, no
				// node is created here.
				if (regionNode != null)
				{
					regionNode = configFile.SelectSingleNode("descendant::instantShareConfig/Preferences/Region");
					regionNode.InnerText = region;
					configFile.Save(configFilePath);
				}
			}
			catch(Exception exRegion)
			{
				Trace.WriteLine("Exception writing to file:  " + exRegion.Message);
				Trace.WriteLine("Could not write region to the config or defaults file" + configFilePath);
			}

			//Write to registry
			RegistryKey regRemote;
			try
			{
				// CreateSubKey opens or creates the key; writing under LocalMachine can be denied
				// to non-administrators, and any exception is only logged so the flow continues.
				regRemote = Registry.LocalMachine.CreateSubKey(@"Software\MellaDor\DigitalImaging\Services\Remote");
				// May write an empty string when the lookup above failed.
				regRemote.SetValue("Country", region);
				regRemote.Close();
				Trace.WriteLine("Region successfully written to registry.  Check HKLM\\Software\\MellaDor\\DigitalImaging\\Services\\Remote");
			}
			catch(Exception exReg)
			{
				Trace.WriteLine("Exception:  " + exReg.Message);
				Trace.WriteLine("User selected region:  " + region);
			}

			//Write user prefs to config xml here if user agreed to the terms
			if (_AgreeCheckBox.Checked)
			{
				try
				{
					XmlDocument configFile = new XmlDocument();
					configFile.Load(configFilePath);
					// Marks the terms as accepted so the terms page can be skipped later.
					XmlNode dontShowTermsPage = configFile.SelectSingleNode("descendant::instantShareConfig/userSettings/dontShowTermsPage");
					
					if (dontShowTermsPage != null)
					{
						dontShowTermsPage.InnerText = "true";
					}
					else 
					{
						// The element is missing, so it is built as a fragment and appended; if
						// userSettings is also missing, AppendChild on null throws and is caught
						// below.
						string innerXml = "<dontShowTermsPage>true</dontShowTermsPage>";
								
						XmlDocumentFragment node = configFile.CreateDocumentFragment();

						node.InnerXml = innerXml;
								
						dontShowTermsPage = configFile.SelectSingleNode("descendant::instantShareConfig/userSettings");
						dontShowTermsPage.AppendChild(node);
					}

					configFile.Save(configFilePath);
				}
				catch(Exception exTerms)
				{
					Trace.WriteLine("Exception writing to file:  " + exTerms.Message);
				}

				// Blocks until the progress dialog is closed by the timer tick.
				CheckforNewServicesForNewRegion();
			}

			this.progressDlg.Close();
			WelcomeCtrlArea.ServiceCntrlAreaBringToFront = true;
            // The next step comes from the session's _Transition value.
            TransEventArgs nextArgs = new TransEventArgs(_SessionObject._Transition, true, "", "");
			this.Transition(this, nextArgs);
		}

        /// <summary>
        /// attempt to update the service list and respond appropriately
        /// </summary>
        ///<remarks>The actual work is done behind the scenes and notification given when the work is
        ///         done.</remarks>
        private void CheckforNewServicesForNewRegion()
        {
			
            try
            {
                //Show progress dialog
                this.progressDlg = new UpdateServices();
                this.progressDlg.ProgressDialogTitle = _isResources.StringResourceManager.GetString("WelcomeHeaderc");
                this.progressDlg.ProgressDescriptiveText = _isResources.StringResourceManager.GetString("Shrek-MessageUpdateServices");
                this.progressDlg.ProgressDescriptiveTextVisible = true;
                this.progressDlg.Button1Visible = false;
                // Assigned before the update starts, because the tick handler closes this same
                // dialog.
                this.progressDlg.ProgressInWorkPanelBringToFront();

                //Start Service Update Check
                FileFunctions localFileFunctions = new FileFunctions(ref _LocalSessionObject);
				// Proxy settings are applied before the update begins.
				localFileFunctions.GetSetProxy(_LocalSessionObject._HPISAPI);
                this.UpdateServiceCheckTimer = new System.Windows.Forms.Timer();
                this.UpdateServiceCheckTimer.Tick += new System.EventHandler(UpdateServiceCheckTimer_Tick);
                this.UpdateServiceCheckTimer.Interval = this.UpdateServiceCheckTimerInterval;
                _LocalSessionObject._HPISAPI.StartServiceListUpdate(true);

                // The timer starts before ShowDialog so its ticks run inside the dialog's message
                // loop; ShowDialog returns once the tick closes the dialog.
                this.UpdateServiceCheckTimer.Start();
                //block until updating services is done
                this.progressDlg.ShowDialog();
            }
            catch (Exception e)
            {
                progressDlg.Close();
                Trace.WriteLine("TermsOfServices:  Next button clicked:  Exception -->  try updating service list");
                Trace.WriteLine(e.Message);
            }
        }

		/// <summary>
		/// Stops the timer while checking so ticks cannot pile up, then either closes the dialog or
		/// restarts for another second; it keeps polling until the flag becomes true.
		/// </summary>
		private void UpdateServiceCheckTimer_Tick(object sender, System.EventArgs e)
		{
			this.UpdateServiceCheckTimer.Stop();
			Trace.WriteLine(_LocalSessionObject._HPISAPI.ServiceListUpdateComplete.ToString());
			if (_LocalSessionObject._HPISAPI.ServiceListUpdateComplete)
			{
				this.progressDlg.Close();
			}
			else
			{
				this.UpdateServiceCheckTimer.Start();
			}
		}

		private void WriteDefaultPrefDataToXml(XmlDocument xmlConfig, string strConfigFilePath, string region)
		{
		}

		/// <summary>
		/// Clears the new-destination flag and leaves with the cancel transition, writing nothing
		/// to config or registry.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
            _SessionObject._NewDestination = false;
			TransEventArgs cancelArgs = new TransEventArgs(Transitions.termsOfUseCancel, true, "", "");
			this.Transition(this, cancelArgs);
		}

		private void _EmailOutbox_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Opens the clicked link's target in a modal HelpWindow titled with the terms-of-use
		/// string.
		/// </summary>
		private void _TOSRchTextBox_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			string windowTitle = _isResources.StringResourceManager.GetString("Shrek-TermsOfUse");
			HelpWindow htmlViewWindow = new HelpWindow(e.LinkText, windowTitle, 600, 500);
			htmlViewWindow.ShowDialog();
		}

		/// <summary>
		/// Next needs all three conditions: the box is checked, an item is selected, and the text
		/// is not the prompt (case-insensitive compare). _SelectRegionCmbBox_SelectedIndexChanged
		/// repeats this test; keep both in step.
		/// </summary>
		private void _AgreeCheckBox_Click(object sender, System.EventArgs e)
		{
			if (_AgreeCheckBox.Checked && _SelectRegionCmbBox.SelectedIndex != -1 && String.Compare(_SelectRegionCmbBox.Text, _isResources.StringResourceManager.GetString("Shrek-InstructionSelectRegion"),true) != 0)
			{
				_NextBtn.Enabled = true;
			}
			else
			{
				_NextBtn.Enabled = false;
			}
		}

		/// <summary>
		/// Returns the per-user config path. On first use it copies the defaults file from the
		/// session's shared data directory, with overwrite off, and copy failures propagate to the
		/// caller.
		/// </summary>
		private string GetDefaultConfigFile()
		{
			//Get the name of the default config file
			string configFileName = _ConfigFile;
			string defaultsFileName = "hpis_defaults.xml";
			string configFilePath = _ContextManager.GetPath(MacroStrings.UserLocalAppDataDir);

			configFilePath = configFilePath + "\\" + configFileName;

			if (File.Exists(configFilePath))
			{
				//Config file already exists
				return configFilePath;
			}

			File.Copy(_SessionObject._SharedDataDir + "\\" + defaultsFileName, configFilePath, false);
			
			// Clears attributes such as read-only carried over from the defaults file, so later
			// Save calls can write it.
			File.SetAttributes(configFilePath, FileAttributes.Normal);

			return configFilePath;
		}

		/// <summary>
		/// Re-evaluates the Next button whenever the region changes, because the agree box may
		/// already be checked.
		/// </summary>
		private void _SelectRegionCmbBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (_AgreeCheckBox.Checked && _SelectRegionCmbBox.SelectedIndex != -1 && String.Compare(_SelectRegionCmbBox.Text, _isResources.StringResourceManager.GetString("Shrek-InstructionSelectRegion"),true) != 0)
				{
					_NextBtn.Enabled = true;
				}
				else
				{
					_NextBtn.Enabled = false;
				}
		}

		

		
	}
}
