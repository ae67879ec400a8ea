/*
 * Modeless window opened by the tip button of the e-mail compose page. It lists short hints for
 * that page, taken from the string table, and closes on its Close button. The layout is set in
 * code.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.InstantShareResources;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	public class TipDialog : System.Windows.Forms.Form
	{
		#region Declarations
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _TipLabel;
		private IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton _CloseBtn;
		private Resources _isResources = new Resources();
		#endregion Declarations

		#region construct
		public TipDialog()
		{
			Trace.WriteLine("TipDialog:  TipDialog");
			InitializeComponent();
			SetupUI();
		}

		private void SetupUI()
		{
			Text = _isResources.StringResourceManager.GetString("WelcomeHeaderc");
			// One hint per paragraph: how to enter several addresses, and how to caption a photo.
			_TipLabel.Text = _isResources.StringResourceManager.GetString("Shrek-InstructionSeparateEmail") + "\n\n" +
				_isResources.StringResourceManager.GetString("Shrek-LabelAddCaption");
			_CloseBtn.Text = _isResources.StringResourceManager.GetString("Shrek-BtnClose");
		}
		#endregion construct

		#region Layout
		private void InitializeComponent()
		{
			this._TipLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._CloseBtn = new IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton();
			this.SuspendLayout();
			// 
			// _TipLabel
			// 
			this._TipLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this._TipLabel.Location = new System.Drawing.Point(15, 15);
			this._TipLabel.Name = "_TipLabel";
			this._TipLabel.Size = new System.Drawing.Size(300, 80);
			this._TipLabel.TabIndex = 0;
			// 
			// _CloseBtn
			// 
			this._CloseBtn.CommandButtonStyle = IXVEVO.CUE.Windows.Controls.OneVoice.CommandButtonStyleEnum.Secondary;
			this._CloseBtn.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this._CloseBtn.Location = new System.Drawing.Point(235, 105);
			this._CloseBtn.Name = "_CloseBtn";
			this._CloseBtn.Size = new System.Drawing.Size(80, 23);
			this._CloseBtn.TabIndex = 1;
			this._CloseBtn.Click += new System.EventHandler(this._CloseBtn_Click);
			// 
			// TipDialog
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(330, 140);
			this.Controls.Add(this._CloseBtn);
			this.Controls.Add(this._TipLabel);
			this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TipDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}
		#endregion Layout

		/// <summary>
		/// The window is modeless, so Close is called here rather than left to a DialogResult.
		/// </summary>
		private void _CloseBtn_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
