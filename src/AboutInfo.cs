/*
 * Builds the About page: the designer code lays out a white panel holding four labels from form
 * resources, then the constructor overwrites their text with strings from the shared InstantShare
 * string resources. The version label gets a resource prefix, a space and the file version of the
 * executing assembly's first module, and the trademark label is blanked.
 */
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;

using IXVEVO.CUE.Windows.Controls.LimitedL10N ;

namespace IXVEVO.CUE.Gallery.InstantShare
{
//	/// <summary>
//	/// Displays the credits information for IS-v0
//	/// This is the content of About page ...
//	/// </summary>
	public class AboutInfo : System.Windows.Forms.UserControl
	{
		//===========================================================================
		//============================= private class members ======================
		//===========================================================================
	
		// private controls
		private System.Windows.Forms.Panel _InfoPanel;
		private System.Windows.Forms.Label _VersionLabel;
		private System.Windows.Forms.Label _MicrosoftLabel;
		private System.Windows.Forms.Label _TradeMarkLabel;
		public IXVEVO.CUE.Windows.Controls.LimitedL10N.Label	_HPLabel;

		//===========================================================================
		//============================= Constructor/destructor ======================
		//===========================================================================
		
		public AboutInfo()
		{
			// Must run first, because it creates the labels the following lines write to.
			InitializeComponent();
			IXVEVO.CUE.Gallery.InstantShareResources.Resources isResource = new IXVEVO.CUE.Gallery.InstantShareResources.Resources() ;			
			_VersionLabel.Text = isResource.StringResourceManager.GetString("AboutVersion");
			_VersionLabel.Text += " " + GetVersion();
			_MicrosoftLabel.Text = isResource.StringResourceManager.GetString("AboutMSCopyright");
			_HPLabel.Text = isResource.StringResourceManager.GetString("InstnatShareCopyRight");
			_TradeMarkLabel.Text="";			
		}

		// get the file version of this assembly
		private string GetVersion()
		{
			// Reads the version resource of the module's file on disk, not the assembly's version
			// attribute.
			FileVersionInfo info = FileVersionInfo.GetVersionInfo(
			Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName) ;

			// Null when the file has no version resource, which leaves the label as just the
			// prefix and a space.
			return(info.FileVersion) ;
		}

		private void button1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if((ModifierKeys & Keys.Control) == Keys.Control)
				MessageBox.Show("Pressed " + Keys.Control);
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

		private System.ComponentModel.Container components = null;

		#region Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof (AboutInfo));

			_InfoPanel = new System.Windows.Forms.Panel();
			_TradeMarkLabel = new System.Windows.Forms.Label();
			_MicrosoftLabel = new System.Windows.Forms.Label();
			_VersionLabel = new System.Windows.Forms.Label();
			_HPLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			_InfoPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _InfoPanel
			// 
			_InfoPanel.AccessibleDescription = resources.GetString("_InfoPanel.AccessibleDescription");
			_InfoPanel.AccessibleName = resources.GetString("_InfoPanel.AccessibleName");
			_InfoPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_InfoPanel.Anchor")));
			_InfoPanel.AutoScroll = ((bool)(resources.GetObject("_InfoPanel.AutoScroll")));
			_InfoPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_InfoPanel.AutoScrollMargin")));
			_InfoPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_InfoPanel.AutoScrollMinSize")));
			_InfoPanel.BackColor = System.Drawing.Color.White;
			_InfoPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_InfoPanel.BackgroundImage")));
			_InfoPanel.Controls.Add(_HPLabel);
			_InfoPanel.Controls.Add(_TradeMarkLabel);
			_InfoPanel.Controls.Add(_MicrosoftLabel);
			_InfoPanel.Controls.Add(_VersionLabel);
			_InfoPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_InfoPanel.Dock")));
			_InfoPanel.Enabled = ((bool)(resources.GetObject("_InfoPanel.Enabled")));
			_InfoPanel.Font = ((System.Drawing.Font)(resources.GetObject("_InfoPanel.Font")));
			_InfoPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_InfoPanel.ImeMode")));
			_InfoPanel.Location = ((System.Drawing.Point)(resources.GetObject("_InfoPanel.Location")));
			_InfoPanel.Name = "_InfoPanel";
			_InfoPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_InfoPanel.RightToLeft")));
			_InfoPanel.Size = ((System.Drawing.Size)(resources.GetObject("_InfoPanel.Size")));
			_InfoPanel.TabIndex = ((int)(resources.GetObject("_InfoPanel.TabIndex")));
			_InfoPanel.Text = resources.GetString("_InfoPanel.Text");
			_InfoPanel.Visible = ((bool)(resources.GetObject("_InfoPanel.Visible")));
			// 
			// _TradeMarkLabel
			// 
			_TradeMarkLabel.AccessibleDescription = resources.GetString("_TradeMarkLabel.AccessibleDescription");
			_TradeMarkLabel.AccessibleName = resources.GetString("_TradeMarkLabel.AccessibleName");
			_TradeMarkLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_TradeMarkLabel.Anchor")));
			_TradeMarkLabel.AutoSize = ((bool)(resources.GetObject("_TradeMarkLabel.AutoSize")));
			_TradeMarkLabel.BackColor = System.Drawing.Color.White;
			_TradeMarkLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_TradeMarkLabel.Dock")));
			_TradeMarkLabel.Enabled = ((bool)(resources.GetObject("_TradeMarkLabel.Enabled")));
			_TradeMarkLabel.Font = ((System.Drawing.Font)(resources.GetObject("_TradeMarkLabel.Font")));
			_TradeMarkLabel.Image = ((System.Drawing.Image)(resources.GetObject("_TradeMarkLabel.Image")));
			_TradeMarkLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_TradeMarkLabel.ImageAlign")));
			_TradeMarkLabel.ImageIndex = ((int)(resources.GetObject("_TradeMarkLabel.ImageIndex")));
			_TradeMarkLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_TradeMarkLabel.ImeMode")));
			_TradeMarkLabel.Location = ((System.Drawing.Point)(resources.GetObject("_TradeMarkLabel.Location")));
			_TradeMarkLabel.Name = "_TradeMarkLabel";
			_TradeMarkLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_TradeMarkLabel.RightToLeft")));
			_TradeMarkLabel.Size = ((System.Drawing.Size)(resources.GetObject("_TradeMarkLabel.Size")));
			_TradeMarkLabel.TabIndex = ((int)(resources.GetObject("_TradeMarkLabel.TabIndex")));
			_TradeMarkLabel.Text = resources.GetString("_TradeMarkLabel.Text");
			_TradeMarkLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_TradeMarkLabel.TextAlign")));
			_TradeMarkLabel.Visible = ((bool)(resources.GetObject("_TradeMarkLabel.Visible")));
			// 
			// _MicrosoftLabel
			// 
			_MicrosoftLabel.AccessibleDescription = resources.GetString("_MicrosoftLabel.AccessibleDescription");
			_MicrosoftLabel.AccessibleName = resources.GetString("_MicrosoftLabel.AccessibleName");
			_MicrosoftLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_MicrosoftLabel.Anchor")));
			_MicrosoftLabel.AutoSize = ((bool)(resources.GetObject("_MicrosoftLabel.AutoSize")));
			_MicrosoftLabel.BackColor = System.Drawing.Color.White;
			_MicrosoftLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_MicrosoftLabel.Dock")));
			_MicrosoftLabel.Enabled = ((bool)(resources.GetObject("_MicrosoftLabel.Enabled")));
			_MicrosoftLabel.Font = ((System.Drawing.Font)(resources.GetObject("_MicrosoftLabel.Font")));
			_MicrosoftLabel.Image = ((System.Drawing.Image)(resources.GetObject("_MicrosoftLabel.Image")));
			_MicrosoftLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_MicrosoftLabel.ImageAlign")));
			_MicrosoftLabel.ImageIndex = ((int)(resources.GetObject("_MicrosoftLabel.ImageIndex")));
			_MicrosoftLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_MicrosoftLabel.ImeMode")));
			_MicrosoftLabel.Location = ((System.Drawing.Point)(resources.GetObject("_MicrosoftLabel.Location")));
			_MicrosoftLabel.Name = "_MicrosoftLabel";
			_MicrosoftLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_MicrosoftLabel.RightToLeft")));
			_MicrosoftLabel.Size = ((System.Drawing.Size)(resources.GetObject("_MicrosoftLabel.Size")));
			_MicrosoftLabel.TabIndex = ((int)(resources.GetObject("_MicrosoftLabel.TabIndex")));
			_MicrosoftLabel.Text = resources.GetString("_MicrosoftLabel.Text");
			_MicrosoftLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_MicrosoftLabel.TextAlign")));
			_MicrosoftLabel.Visible = ((bool)(resources.GetObject("_MicrosoftLabel.Visible")));
			// 
			// _VersionLabel
			// 
			_VersionLabel.AccessibleDescription = resources.GetString("_VersionLabel.AccessibleDescription");
			_VersionLabel.AccessibleName = resources.GetString("_VersionLabel.AccessibleName");
			_VersionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_VersionLabel.Anchor")));
			_VersionLabel.AutoSize = ((bool)(resources.GetObject("_VersionLabel.AutoSize")));
			_VersionLabel.BackColor = System.Drawing.Color.White;
			_VersionLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_VersionLabel.Dock")));
			_VersionLabel.Enabled = ((bool)(resources.GetObject("_VersionLabel.Enabled")));
			_VersionLabel.Font = ((System.Drawing.Font)(resources.GetObject("_VersionLabel.Font")));
			_VersionLabel.Image = ((System.Drawing.Image)(resources.GetObject("_VersionLabel.Image")));
			_VersionLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_VersionLabel.ImageAlign")));
			_VersionLabel.ImageIndex = ((int)(resources.GetObject("_VersionLabel.ImageIndex")));
			_VersionLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_VersionLabel.ImeMode")));
			_VersionLabel.Location = ((System.Drawing.Point)(resources.GetObject("_VersionLabel.Location")));
			_VersionLabel.Name = "_VersionLabel";
			_VersionLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_VersionLabel.RightToLeft")));
			_VersionLabel.Size = ((System.Drawing.Size)(resources.GetObject("_VersionLabel.Size")));
			_VersionLabel.TabIndex = ((int)(resources.GetObject("_VersionLabel.TabIndex")));
			_VersionLabel.Text = resources.GetString("_VersionLabel.Text");
			_VersionLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_VersionLabel.TextAlign")));
			_VersionLabel.Visible = ((bool)(resources.GetObject("_VersionLabel.Visible")));
			// 
			// _HPLabel
			// 
			_HPLabel.Font = ((System.Drawing.Font)(resources.GetObject("_HPLabel.Font")));
			_HPLabel.Image = null;
			_HPLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			_HPLabel.Location = ((System.Drawing.Point)(resources.GetObject("_HPLabel.Location")));
			_HPLabel.Name = "_HPLabel";
			_HPLabel.Size = ((System.Drawing.Size)(resources.GetObject("_HPLabel.Size")));
			_HPLabel.TabIndex = 5;
			_HPLabel.Text = resources.GetString("_HPLabel.Text");
			// 
			// AboutInfo
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(_InfoPanel);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "AboutInfo";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			_InfoPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
