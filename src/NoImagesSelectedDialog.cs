/*
 * Modal message shown when a page that sends photos finds none in the tray (the e-mail compose page
 * and the online-service page). It says that photos must be included and closes on OK; the caller
 * decides what happens next. The layout is set in code and the texts come from the string table.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.InstantShareResources;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	public class NoImagesSelectedDialog : System.Windows.Forms.Form
	{
		#region Declarations
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _MessageLabel;
		private IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton _OKBtn;
		/// <summary>
		/// Each dialog creates its own Resources, but the ResourceManager behind it is a static
		/// field, so all instances share it.
		/// </summary>
		private Resources _isResources = new Resources();
		#endregion Declarations

		#region construct
		public NoImagesSelectedDialog()
		{
			Trace.WriteLine("NoImagesSelectedDialog:  NoImagesSelectedDialog");
			InitializeComponent();
			// SetupUI must follow InitializeComponent, because the label and button fields stay
			// null until it creates them.
			SetupUI();
		}

		private void SetupUI()
		{
			Text = _isResources.StringResourceManager.GetString("WelcomeHeaderc");
			_MessageLabel.Text = _isResources.StringResourceManager.GetString("Shrek-MessageIncludePhotos");
			_OKBtn.Text = _isResources.StringResourceManager.GetString("BtnOk");
		}
		#endregion construct

		#region Layout
		/// <summary>
		/// The OK button is both the accept and the cancel button. Enter and Esc therefore both
		/// close the dialog with DialogResult.OK, and the caller sees the same result either way.
		/// </summary>
		private void InitializeComponent()
		{
			this._MessageLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._OKBtn = new IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton();
			this.SuspendLayout();
			// 
			// _MessageLabel
			// 
			this._MessageLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this._MessageLabel.Location = new System.Drawing.Point(15, 15);
			this._MessageLabel.Name = "_MessageLabel";
			this._MessageLabel.Size = new System.Drawing.Size(300, 50);
			this._MessageLabel.TabIndex = 0;
			// 
			// _OKBtn
			// 
			this._OKBtn.CommandButtonStyle = IXVEVO.CUE.Windows.Controls.OneVoice.CommandButtonStyleEnum.Secondary;
			this._OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._OKBtn.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this._OKBtn.Location = new System.Drawing.Point(235, 75);
			this._OKBtn.Name = "_OKBtn";
			this._OKBtn.Size = new System.Drawing.Size(80, 23);
			this._OKBtn.TabIndex = 1;
			// 
			// NoImagesSelectedDialog
			// 
			this.AcceptButton = this._OKBtn;
			this.CancelButton = this._OKBtn;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(330, 110);
			this.Controls.Add(this._OKBtn);
			this.Controls.Add(this._MessageLabel);
			this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NoImagesSelectedDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}
		#endregion Layout
	}
}
