/*
 * A preferences panel with a localized title, a description, two checkboxes and a button that
 * launches hpqiscfg.exe. Both constructors build the controls, clear the context ID and fill in
 * text through SetupUI. The XmlDocument constructor then copies stored settings into the
 * checkboxes through DisplayPrefData. The button is visible only if the executable exists in the
 * program directory when SetupUI runs. The two public properties read and write the checkbox
 * states directly, so callers always get the user's current choices.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;

using IXVEVO.CUE.Windows.Controls.LimitedL10N;
using IXVEVO.CUE.Windows.Controls.OneVoice;
using IXVEVO.CUE.Utilities.InteropServices.ContextManager;
using IXVEVO.CUE.Gallery.InstantShareResources;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	public class HPInstantShareSetupPreferences : System.Windows.Forms.UserControl
	{
		#region Controls
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label lblInstantShareSetup;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.CheckBox	chkInstantShareSetup;
		private IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton	btnInstantShareSetup;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.CheckBox chkPromptGoOnline;
		#endregion

		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _Title;

		#region Member Variables
		/// <summary>
		/// SetupUI uses this to look up every UI string by key.
		/// </summary>
		Resources                                   _isResources              = new Resources();
		private IXVEVO.CUE.Utilities.InteropServices.ContextManager.ContextManager _ContextManager     = new IXVEVO.CUE.Utilities.InteropServices.ContextManager.ContextManager();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructor
		public HPInstantShareSetupPreferences()
		{
			// This call is required by the IXVEVO WinForm Designer.
			InitializeComponent();
			// Cleared before SetupUI, whose GetPath call on this manager resolves the program
			// directory.
			_ContextManager.ContextID = null;
			SetupUI();
		}

		public HPInstantShareSetupPreferences(XmlDocument xmlDoc)
		{
			InitializeComponent();            

            _ContextManager.ContextID = null;
			SetupUI();

			// With a null document the checkboxes keep the states InitializeComponent gave them,
			// so the welcome box starts checked.
			if (xmlDoc != null) 
			{
				DisplayPrefData(xmlDoc);
			}
		}
		#endregion

		#region Initialization

		/// <summary>
		/// Sets up the user interface, putting the UX strings into a nice, clean place.
		/// </summary>
		private void SetupUI()
		{
            _Title.Text = _isResources.StringResourceManager.GetString("Shrek-PrefISSetup");
			lblInstantShareSetup.Text	= _isResources.StringResourceManager.GetString("Shrek-PrefISSetupDescription");
			chkInstantShareSetup.Text	= _isResources.StringResourceManager.GetString("Shrek-PrefLabelWelcomeCheckbox");
			chkPromptGoOnline.Text = _isResources.StringResourceManager.GetString("Shrek-PrefLabelGoOnlineCheckbox");
			btnInstantShareSetup.Text  = _isResources.StringResourceManager.GetString("Shrek-PrefISSetup");
            
            string Path = _ContextManager.GetPath(Utilities.InteropServices.ContextManager.MacroStrings.ProgramDir);
            
            // Hiding the button when the file is absent means the click handler can only run if
            // the file existed at construction time.
            if (System.IO.File.Exists(Path + @"\hpqiscfg.exe"))
                this.btnInstantShareSetup.Visible = true;
            else
                this.btnInstantShareSetup.Visible = false;
		}

		private void DisplayPrefData(XmlDocument xmlConfig)
		{
            // The descendant axis matches the first instantShareConfig/userSettings at any depth.
            // If there is no match, every checkbox is left unchanged.
            XmlNode uSNode = xmlConfig.SelectSingleNode("descendant::instantShareConfig/userSettings");
            if (uSNode != null)
            {
                XmlNodeList childNodes = uSNode.ChildNodes;
                foreach (XmlNode node in childNodes)
                {
                    // Child elements with any other name fall to the default case and are ignored.
                    // If a name repeats, the last one wins.
                    switch (node.Name)
                    {
                        case "dontShowSetupWelcome":
                            // The stored flag is inverted: "true" in any letter case, since the
                            // compare ignores case, unchecks the box. Any other text, including
                            // empty, checks it. So "TRUE" gives unchecked, and "false" or "yes"
                            // gives checked.
                            if (string.Compare(node.InnerText, "true", true) == 0)
                            {
                                chkInstantShareSetup.Checked = false;
                            }
                            else
                            {
                                chkInstantShareSetup.Checked = true;
                            }
                            break;
                        case "dontShowGoOnline":
                            // Applies the same inversion for the go-online prompt checkbox.
                            if (string.Compare(node.InnerText, "true", true) == 0)
                            {
                                this.chkPromptGoOnline.Checked = false;
                            }
                            else
                            {
                                this.chkPromptGoOnline.Checked = true;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
		}

		#endregion

		#region Properties

        /// <summary>
        /// Gets or sets whether or not the instant share setup drawer is loaded.
        /// </summary>
		public bool DisplayInstantShareSetup
		{
			// After DisplayPrefData this is the negation of the stored dontShowSetupWelcome flag.
			get { return chkInstantShareSetup.Checked; }
			set { chkInstantShareSetup.Checked = value; }
		}

        /// <summary>
        /// Gets or sets whether or not to prompt the user to go online when appropriate.
        /// </summary>
        public bool PromptGoOnline
        {
            get { return chkPromptGoOnline.Checked; }
            set { chkPromptGoOnline.Checked = value; }
        }

		#endregion

		#region Events
		private void _ISSetup_Click(object sender, System.EventArgs e)
		{
			// The path is resolved again at click time rather than reusing the value SetupUI
			// computed.
			string Path = _ContextManager.GetPath(Utilities.InteropServices.ContextManager.MacroStrings.ProgramDir);
			try
			{
			System.Diagnostics.Process.Start(Path + @"\hpqiscfg.exe");
			}
			catch 
			{
				Resources ResTmp = new Resources();
				string sMessage = ResTmp.StringResourceManager.GetString("ErrorGeneric");
				string sTitle = ResTmp.StringResourceManager.GetString("ErrorTitle");
				IXVEVO.CUE.Windows.Controls.OneVoice.MessageDialog.Show(sMessage, sTitle);	
			}
		}
		#endregion
        #region Disposal
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on explicit disposal, and base.Dispose runs in
			// both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkPromptGoOnline = new IXVEVO.CUE.Windows.Controls.LimitedL10N.CheckBox();
			this.btnInstantShareSetup = new IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton();
			this.chkInstantShareSetup = new IXVEVO.CUE.Windows.Controls.LimitedL10N.CheckBox();
			this.lblInstantShareSetup = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._Title = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this.SuspendLayout();
			// 
			// chkPromptGoOnline
			// 
			this.chkPromptGoOnline.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.chkPromptGoOnline.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.chkPromptGoOnline.Image = null;
			this.chkPromptGoOnline.Location = new System.Drawing.Point(20, 148);
			this.chkPromptGoOnline.Name = "chkPromptGoOnline";
			this.chkPromptGoOnline.Size = new System.Drawing.Size(416, 32);
			this.chkPromptGoOnline.TabIndex = 3;
			this.chkPromptGoOnline.Text = "checkBox1";
			this.chkPromptGoOnline.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			// 
			// btnInstantShareSetup
			// 
			this.btnInstantShareSetup.CommandButtonStyle = IXVEVO.CUE.Windows.Controls.OneVoice.CommandButtonStyleEnum.Orange;
			this.btnInstantShareSetup.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.btnInstantShareSetup.Image = null;
			this.btnInstantShareSetup.Location = new System.Drawing.Point(20, 184);
			this.btnInstantShareSetup.Name = "btnInstantShareSetup";
			this.btnInstantShareSetup.Size = new System.Drawing.Size(332, 21);
			this.btnInstantShareSetup.TabIndex = 2;
			this.btnInstantShareSetup.Text = "IXVEVO Photosmart Share Setup";
			this.btnInstantShareSetup.Click += new System.EventHandler(this._ISSetup_Click);
			// 
			// chkInstantShareSetup
			// 
			this.chkInstantShareSetup.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.chkInstantShareSetup.Checked = true;
			this.chkInstantShareSetup.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkInstantShareSetup.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.chkInstantShareSetup.Image = null;
			this.chkInstantShareSetup.Location = new System.Drawing.Point(20, 112);
			this.chkInstantShareSetup.Name = "chkInstantShareSetup";
			this.chkInstantShareSetup.Size = new System.Drawing.Size(416, 32);
			this.chkInstantShareSetup.TabIndex = 1;
			this.chkInstantShareSetup.Text = "chkInstantShareSetup";
			this.chkInstantShareSetup.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			// 
			// lblInstantShareSetup
			// 
			this.lblInstantShareSetup.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.lblInstantShareSetup.Image = null;
			this.lblInstantShareSetup.Location = new System.Drawing.Point(20, 52);
			this.lblInstantShareSetup.Name = "lblInstantShareSetup";
			this.lblInstantShareSetup.Size = new System.Drawing.Size(416, 56);
			this.lblInstantShareSetup.TabIndex = 0;
			this.lblInstantShareSetup.Text = "lblInstantShareSetup";
			// 
			// _Title
			// 
			this._Title.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this._Title.Image = null;
			this._Title.Location = new System.Drawing.Point(10, 16);
			this._Title.Name = "_Title";
			this._Title.Size = new System.Drawing.Size(459, 23);
			this._Title.TabIndex = 3;
			this._Title.Text = "label1";
			// 
			// HPInstantShareSetupPreferences
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this._Title);
			this.Controls.Add(this.chkPromptGoOnline);
			this.Controls.Add(this.btnInstantShareSetup);
			this.Controls.Add(this.chkInstantShareSetup);
			this.Controls.Add(this.lblInstantShareSetup);
			this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.Name = "HPInstantShareSetupPreferences";
			this.Size = new System.Drawing.Size(500, 360);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
