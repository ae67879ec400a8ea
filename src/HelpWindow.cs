/*
 * Shows a form filled by an embedded browser control that navigates to the given address when the
 * form is constructed. The form closes itself once a loaded page's address contains
 * "CancelledInstantShareFlow".
 */
namespace IXVEVO.CUE.Gallery.InstantShare
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using IXVEVO.CUE.Gallery.InstantShareResources;

	public class HelpWindow : System.Windows.Forms.Form
	{
		private AxSHDocVw.AxWebBrowser WebBrowser;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Takes its title from the localized resources and keeps the designer's client size.
		/// </summary>
		public HelpWindow(string strUrl)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Resources resources = new Resources();
			this.Text = resources.StringResourceManager.GetString("HelpInstantShareHelp");
			// Fill docking overrides the browser's location and size from the designer.
			this.WebBrowser.Dock = DockStyle.Fill;
			this.Navigate(strUrl);
		}

		/// <summary>
		/// The caller supplies the title and the outer width and height in pixels.
		/// </summary>
		public HelpWindow(string strUrl, string title, int width, int height )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Width = width;
			this.Height = height;
			this.Text = title;
			this.WebBrowser.Dock = DockStyle.Fill;
			this.Navigate(strUrl);
		}

		public void Navigate(string strUrl)
		{
			object o = null;
			// Null is passed for the flags, target frame, post data and headers, so the page loads
			// into this control with no extra request data.
			this.WebBrowser.Navigate(strUrl, ref o, ref o, ref o, ref o);			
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HelpWindow));
			this.WebBrowser = new AxSHDocVw.AxWebBrowser();
			((System.ComponentModel.ISupportInitialize)(this.WebBrowser)).BeginInit();
			this.SuspendLayout();
			// 
			// WebBrowser
			// 
			this.WebBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.WebBrowser.Enabled = true;
			this.WebBrowser.Location = new System.Drawing.Point(56, 64);
			this.WebBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("WebBrowser.OcxState")));
			this.WebBrowser.Size = new System.Drawing.Size(432, 304);
			this.WebBrowser.TabIndex = 1;
			this.WebBrowser.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this.WebBrowser_DocumentComplete);
			// 
			// HelpWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(560, 421);
			this.Controls.Add(this.WebBrowser);
			this.Name = "HelpWindow";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			((System.ComponentModel.ISupportInitialize)(this.WebBrowser)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void WebBrowser_DocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
		{
			// IndexOf greater than 0 means a match at the very start of the address does not close
			// the window.
			if(e.uRL.ToString().IndexOf("CancelledInstantShareFlow") > 0)
			{
				this.Close();
			}
		}
	}
}
