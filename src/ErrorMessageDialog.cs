/*
 * Shows a fixed-border dialog whose fonts, layout and default texts all come from the form's
 * resources. Callers replace the heading and description through write-only properties before
 * showing it. The OK button carries DialogResult.OK, so it closes the dialog with that result when
 * the dialog is shown modally.
 */
namespace IXVEVO.CUE.Gallery.InstantShare
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using IXVEVO.CUE.Windows.Controls.LimitedL10N;

	public class ErrorMessageDialog : System.Windows.Forms.Form
	{
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label lblMessageHeading;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label lblMessageDescription;
		private IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton btnOk;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ErrorMessageDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ErrorMessageDialog));
			this.lblMessageHeading = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this.lblMessageDescription = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this.btnOk = new IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton();
			this.SuspendLayout();
			// 
			// lblMessageHeading
			// 
			this.lblMessageHeading.Font = (System.Drawing.Font)(resources.GetObject("lblMessageHeading.Font"));
			this.lblMessageHeading.Image = null;
			this.lblMessageHeading.Location = (System.Drawing.Point)(resources.GetObject("lblMessageHeading.Location"));
			this.lblMessageHeading.Name = "lblMessageHeading";
			this.lblMessageHeading.Size = (System.Drawing.Size)(resources.GetObject("lblMessageHeading.Size"));
			this.lblMessageHeading.TabIndex = 0;
			this.lblMessageHeading.Text = resources.GetString("lblMessageHeading.Text");
			// 
			// lblMessageDescription
			// 
			this.lblMessageDescription.Font = (System.Drawing.Font)(resources.GetObject("lblMessageDescription.Font"));
			this.lblMessageDescription.Image = null;
			this.lblMessageDescription.Location = (System.Drawing.Point)(resources.GetObject("lblMessageDescription.Location"));
			this.lblMessageDescription.Name = "lblMessageDescription";
			this.lblMessageDescription.Size = (System.Drawing.Size)(resources.GetObject("lblMessageDescription.Size"));
			this.lblMessageDescription.TabIndex = 1;
			this.lblMessageDescription.Text = resources.GetString("lblMessageDescription.Text");
			// 
			// btnOk
			// 
			this.btnOk.CommandButtonStyle = IXVEVO.CUE.Windows.Controls.OneVoice.CommandButtonStyleEnum.Regular;
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Font = (System.Drawing.Font)(resources.GetObject("btnOk.Font"));
			this.btnOk.Image = null;
			this.btnOk.Location = (System.Drawing.Point)(resources.GetObject("btnOk.Location"));
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = (System.Drawing.Size)(resources.GetObject("btnOk.Size"));
			this.btnOk.TabIndex = 2;
			this.btnOk.Text = resources.GetString("btnOk.Text");
			// 
			// ErrorMessageDialog
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = (System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize"));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = (System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin"));
			this.AutoScrollMinSize = (System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize"));
			this.BackColor = System.Drawing.SystemColors.Window;
			this.BackgroundImage = (System.Drawing.Image)(resources.GetObject("$this.BackgroundImage"));
			this.ClientSize = (System.Drawing.Size)(resources.GetObject("$this.ClientSize"));
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.lblMessageDescription);
			this.Controls.Add(this.lblMessageHeading);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = (System.Drawing.Font)(resources.GetObject("$this.Font"));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
			this.ImeMode = (System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode"));
			this.Location = (System.Drawing.Point)(resources.GetObject("$this.Location"));
			this.MaximumSize = (System.Drawing.Size)(resources.GetObject("$this.MaximumSize"));
			this.MinimumSize = (System.Drawing.Size)(resources.GetObject("$this.MinimumSize"));
			this.Name = "ErrorMessageDialog";
			this.RightToLeft = (System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft"));
			this.StartPosition = (System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition"));
			this.Text = resources.GetString("$this.Text");
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Write-only, so the text cannot be read back. The value replaces the heading loaded from
		/// resources, so it must be set after construction and before the dialog is shown.
		/// </summary>
		public string MessageHeading
		{
			set
			{
				this.lblMessageHeading.Text = value;
			}
		}

		public string MessageDescription
		{
			set
			{
				this.lblMessageDescription.Text = value;
			}
		}
	}
}
