/*
 * Shows a fixed dialog reporting a sent photo e-mail, filling its labels, outbox image and
 * checkbox text from string resources once the designer layout exists. Changing the checkbox finds
 * the user's sharing config file, copying shared defaults into the local application data folder
 * the first time. It then loads that file as XML and sets DisplayEmailConfirmation to False, or
 * appends a default Preferences block when that node is absent. OK only closes the form.
 */
namespace IXVEVO.CUE.Gallery.InstantShare
{
	using System;
	using System.Drawing;
	using System.Windows.Forms.Layout;
	using System.Windows.Forms;
	using IXVEVO.CUE.Gallery.InstantShareResources;
	using System.Xml;
	using IXVEVO.CUE.Utilities.InteropServices.ContextManager;
	using System.IO;
	using System.Resources;

	public class EmailSentConfirmation : System.Windows.Forms.Form
	{
		#region Declarations
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _EmailSentLabel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _EmailSentMessage;
		private IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton _OKBtn;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox _EmailOutboxPBox;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _EmailOutboxLabel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.CheckBox _EmailConfirmCheckbox;
		Resources _isResources = new Resources();
		private IXVEVO.CUE.Utilities.InteropServices.ContextManager.ContextManager _ContextManager = new  IXVEVO.CUE.Utilities.InteropServices.ContextManager.ContextManager();
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion Declarations

		#region construct

		public EmailSentConfirmation()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// SetupUI must follow InitializeComponent, since it sets texts and the image on
			// controls that method creates.
			SetupUI();
		}

		private void SetupUI()
		{
			Text = _isResources.StringResourceManager.GetString("WelcomeHeaderc");
			this._EmailSentLabel.Text = _isResources.StringResourceManager.GetString("Shrek-LabelISEmail");
            // The sent and check-status messages are joined with two spaces into one label text.
            string message = _isResources.StringResourceManager.GetString("Shrek-MessageEmailSent") + "  " + _isResources.StringResourceManager.GetString("Shrek-MessageCheckStatus");
            this._EmailSentMessage.Text = message;
			this._OKBtn.Text = _isResources.StringResourceManager.GetString("BtnOk");
			_EmailOutboxPBox.Image = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetBitmapByID("is\\is-envelope.png");			
			_EmailOutboxLabel.Text = _isResources.StringResourceManager.GetString("Shrek-LabelEmailOutbox");
			_EmailConfirmCheckbox.Text = _isResources.StringResourceManager.GetString("GoOnlineDontShow2");

		}
		#endregion construct

		#region Dispose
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
		#endregion Dispose
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._EmailSentLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
            this._EmailSentMessage = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
            this._OKBtn = new IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton();
            this._EmailOutboxPBox = new IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox();
            this._EmailOutboxLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
            this._EmailConfirmCheckbox = new IXVEVO.CUE.Windows.Controls.LimitedL10N.CheckBox();
            this.SuspendLayout();
            // 
            // _EmailSentLabel
            // 
            this._EmailSentLabel.Image = null;
            this._EmailSentLabel.Location = new System.Drawing.Point(15, 15);
            this._EmailSentLabel.Name = "_EmailSentLabel";
            this._EmailSentLabel.Size = new System.Drawing.Size(396, 33);
            this._EmailSentLabel.TabIndex = 0;
            this._EmailSentLabel.Text = "label";
            // 
            // _EmailSentMessage
            // 
            this._EmailSentMessage.Image = null;
            this._EmailSentMessage.Location = new System.Drawing.Point(15, 56);
            this._EmailSentMessage.Name = "_EmailSentMessage";
            this._EmailSentMessage.Size = new System.Drawing.Size(392, 68);
            this._EmailSentMessage.TabIndex = 1;
            this._EmailSentMessage.Text = "label";
            // 
            // _OKBtn
            // 
            this._OKBtn.CommandButtonStyle = IXVEVO.CUE.Windows.Controls.OneVoice.CommandButtonStyleEnum.OK;
            this._OKBtn.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this._OKBtn.Image = null;
            this._OKBtn.Location = new System.Drawing.Point(324, 224);
            this._OKBtn.Name = "_OKBtn";
            this._OKBtn.Size = new System.Drawing.Size(86, 21);
            this._OKBtn.TabIndex = 2;
            this._OKBtn.Text = "button";
            this._OKBtn.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // _EmailOutboxPBox
            // 
            this._EmailOutboxPBox.Location = new System.Drawing.Point(176, 126);
            this._EmailOutboxPBox.Name = "_EmailOutboxPBox";
            this._EmailOutboxPBox.Size = new System.Drawing.Size(32, 32);
            this._EmailOutboxPBox.TabIndex = 3;
            this._EmailOutboxPBox.TabStop = false;
            // 
            // _EmailOutboxLabel
            // 
            this._EmailOutboxLabel.Image = null;
            this._EmailOutboxLabel.Location = new System.Drawing.Point(224, 130);
            this._EmailOutboxLabel.Name = "_EmailOutboxLabel";
            this._EmailOutboxLabel.Size = new System.Drawing.Size(172, 28);
            this._EmailOutboxLabel.TabIndex = 4;
            this._EmailOutboxLabel.Text = "_EmailOutboxLabel";
            this._EmailOutboxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _EmailConfirmCheckbox
            // 
            this._EmailConfirmCheckbox.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this._EmailConfirmCheckbox.Image = null;
            this._EmailConfirmCheckbox.Location = new System.Drawing.Point(8, 172);
            this._EmailConfirmCheckbox.Name = "_EmailConfirmCheckbox";
            this._EmailConfirmCheckbox.Size = new System.Drawing.Size(404, 40);
            this._EmailConfirmCheckbox.TabIndex = 5;
            this._EmailConfirmCheckbox.Text = "_EmailConfirmCheckbox";
            this._EmailConfirmCheckbox.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this._EmailConfirmCheckbox.CheckedChanged += new System.EventHandler(this._EmailConfirmCheckbox_CheckedChanged);
            // 
            // EmailSentConfirmation
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(420, 252);
            this.Controls.Add(this._EmailConfirmCheckbox);
            this.Controls.Add(this._EmailOutboxLabel);
            this.Controls.Add(this._EmailOutboxPBox);
            this.Controls.Add(this._OKBtn);
            this.Controls.Add(this._EmailSentMessage);
            this.Controls.Add(this._EmailSentLabel);
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "EmailSentConfirmation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code

		#region Event Handlers

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Returns the full path of hpis_config.xml in the user's local application data folder.
		/// When that file is missing it first copies hpis_defaults.xml from the shared data folder,
		/// so callers get an existing file unless the copy throws.
		/// </summary>
		private string GetDefaultConfigFile()
		{
			string	ConfigfileName  = "hpis_config.xml";
			string defConfigfileName = "hpis_defaults.xml";
			// Get path to user config file
			string szHPIS_ConfigPath = _ContextManager.GetPath(MacroStrings.UserLocalAppDataDir);

			// Get path to default config file
			string szDefaultConfigPath = _ContextManager.GetPath(MacroStrings.SharedDataDir);
			szHPIS_ConfigPath = szHPIS_ConfigPath + @"\" + ConfigfileName;

			// Check if file exists or not
			if ( File.Exists(szHPIS_ConfigPath))
				return szHPIS_ConfigPath;

			// If Destination config file is not available 
			// copy the default config file from the shared data directory
			File.Copy(szDefaultConfigPath + @"\" + defConfigfileName, szHPIS_ConfigPath, false);
			// Clears attributes such as read-only that the copy may keep from the shared file, so
			// the later XML save can overwrite it.
			File.SetAttributes(szHPIS_ConfigPath, FileAttributes.Normal);

			return szHPIS_ConfigPath;
		}	

		/// <summary>
		/// Writes the checkbox's state into DisplayEmailConfirmation: checked turns the dialog off,
		/// unchecked turns it on again. The config path is resolved outside the try, so an error
		/// from the first-time copy is not swallowed here, while load, select and save errors are
		/// caught and ignored.
		/// </summary>
		private void _EmailConfirmCheckbox_CheckedChanged(object sender, System.EventArgs e)
		{
			string strConfigFile = GetDefaultConfigFile();
			XmlDocument xmlConfig = new XmlDocument();
			// With no resolver, loading the file never fetches external DTDs or entities.
			xmlConfig.XmlResolver = null;
			try  
			{
				xmlConfig.Load(strConfigFile);
				XmlNode node = xmlConfig.SelectSingleNode("descendant::instantShareConfig/Preferences/DisplayEmailConfirmation");
				// A config without the node first gets the default Preferences block, with the
				// region left empty as in the shipped defaults; the node is then set like any other.
				if ( node == null )
				{
					WriteDefaultPrefDataToXml(xmlConfig, strConfigFile, "");
					node = xmlConfig.SelectSingleNode("descendant::instantShareConfig/Preferences/DisplayEmailConfirmation");
				}
				node.InnerText =  _EmailConfirmCheckbox.Checked ? "False" : "True";
				xmlConfig.Save(strConfigFile);

			}
			catch(XmlException)
			{
			}
			catch(Exception)
			{
			}
		}

		#endregion Event Handlers
		#region XML

		/// <summary>
		/// Builds a Preferences element as a string, with region placed in its Region child and the
		/// other preferences at their defaults. It parses that into a fragment of the same
		/// document, appends it under instantShareConfig and saves.
		/// </summary>
		private void WriteDefaultPrefDataToXml(XmlDocument xmlConfig, string strConfigFilePath, string region)
		{
			string strPrefNode = "<Preferences>" +
				"<HTMLEmailFormat>HTML</HTMLEmailFormat>" + 
				"<ConvertToJPEGFormat>true</ConvertToJPEGFormat>" +
				"<DisplayEmailConfirmation>true</DisplayEmailConfirmation>" +
				"<DisplayIntroductoryScreens>true</DisplayIntroductoryScreens>" +
				"<Region>" + region + "</Region>" +
				"<GoOnline>true</GoOnline>" +
				"</Preferences>";
			

			XmlDocumentFragment docFrag = xmlConfig.CreateDocumentFragment();
			docFrag.InnerXml = strPrefNode;

			// If no instantShareConfig element exists this is null and AppendChild throws, which
			// the caller's catch absorbs, leaving the file unsaved.
			XmlNode isConfig = xmlConfig.SelectSingleNode("descendant::instantShareConfig");
			isConfig.AppendChild(docFrag);

			xmlConfig.Save(strConfigFilePath);
		}


		#endregion XML
	}
}
