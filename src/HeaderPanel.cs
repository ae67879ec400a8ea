/*
 * Shows a header strip with a localized title and an e-mail outbox toolbar button. Clicking the
 * button opens or restores a single EmailStatus window that every header shares. The session for
 * that window must be set through SessionObj before the first click.
 */
namespace IXVEVO.CUE.Gallery.InstantShare
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using IXVEVO.CUE.Gallery.InstantShareResources;
	using IXVEVO.CUE.Skinning.OneVoiceSkin;
	using IXVEVO.CUE.Windows.Controls.LimitedL10N;
	using IXVEVO.CUE.Windows.Controls.OneVoice;

	public class HeaderPanel : System.Windows.Forms.Panel
	{
		public IXVEVO.CUE.Windows.Controls.OneVoice.ToolbarButton _EmailOutbox;
		public IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _TitleLabel;
		private SessionObject _SessionObject;
		private Resources _isResources = new Resources();
		/// <summary>
		/// Static, so all HeaderPanel instances share one outbox window.
		/// </summary>
		private static EmailStatus emailStat;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public HeaderPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//this is done like this so that designer can work
			SetupUI();
		}

		/// <summary>
		/// Overwrites the designer's placeholder texts and empty image with localized strings and
		/// skin assets, so it has to run after InitializeComponent.
		/// </summary>
		public void SetupUI()
		{
			this._TitleLabel.Text = this._isResources.StringResourceManager.GetString("WelcomeHeaderc");
			this._EmailOutbox.Text = _isResources.StringResourceManager.GetString("Shrek-LabelEmailOutbox");
			this._EmailOutbox.Image = Skin.GetBitmapByID("is\\is-envelope.png");
			this.BackColor = Skin.GetColor("Grey1");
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._TitleLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._EmailOutbox = new IXVEVO.CUE.Windows.Controls.OneVoice.ToolbarButton();
			this.SuspendLayout();
			// 
			// _TitleLabel
			// 
			this._TitleLabel.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._TitleLabel.Image = null;
			this._TitleLabel.Location = new System.Drawing.Point(17, 17);
			this._TitleLabel.Name = "_TitleLabel";
			this._TitleLabel.Size = new System.Drawing.Size(398, 28);
			this._TitleLabel.TabIndex = 0;
			this._TitleLabel.Text = "label1";
			// 
			// _EmailOutbox
			// 
			this._EmailOutbox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this._EmailOutbox.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._EmailOutbox.Image = null;
			this._EmailOutbox.Location = new System.Drawing.Point(416, 5);
			this._EmailOutbox.Name = "_EmailOutbox";
			this._EmailOutbox.Size = new System.Drawing.Size(130, 40);
			this._EmailOutbox.TabIndex = 1;
			this._EmailOutbox.Text = "toolbarButton1";
			this._EmailOutbox.Click += new System.EventHandler(this._EmailOutbox_Click);
			// 
			// HeaderPanel
			// 
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.Controls.Add(this._EmailOutbox);
			this.Controls.Add(this._TitleLabel);
			this.Size = new System.Drawing.Size(559, 50);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Creates a window when none exists or the last one was closed and disposed. Otherwise a
		/// window in normal state is brought to the front, and a minimized or maximized one is
		/// restored to normal.
		/// </summary>
		private void _EmailOutbox_Click(object sender, System.EventArgs e)
		{
			if(emailStat == null || emailStat.IsDisposed)
			{
				// If SessionObj has not been set yet, the field passed here is still null.
				emailStat = new EmailStatus(ref _SessionObject);
				emailStat.Show();
			}
			else
			{
				if(emailStat.WindowState == FormWindowState.Normal)
				{
					emailStat.BringToFront();
				}
				else
				{
					emailStat.WindowState = FormWindowState.Normal;
				}
			}
		}

		public SessionObject SessionObj
		{
			set
			{
				this._SessionObject = value;
			}
		}
	}
}
