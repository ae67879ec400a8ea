/*
 * Dialog asking the user to confirm closing while an e-mail is being sent. The designer code lays
 * out three labels and two buttons from form resources, then DisplayWarnings overwrites the
 * caption, labels and button text with InstantShare resource strings. OK and Cancel carry
 * DialogResult values, so a caller of ShowDialog learns the choice from the result without any
 * click handlers.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using IXVEVO.CUE.Windows.Controls.LimitedL10N ;
using IXVEVO.CUE.Windows.Controls.OneVoice ;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	//	/// <summary>
	//	/// Summary description for ClosingGalleryError.
	//	/// </summary>
	public class ClosingGalleryError : System.Windows.Forms.Form
	{
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label lblWarning;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label lblWarningText1;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label lblWarningText2;
		private CommandButton btnOk;
		private CommandButton btnCancel;
		public	IXVEVO.CUE.Gallery.InstantShareResources.Resources isResources	= new IXVEVO.CUE.Gallery.InstantShareResources.Resources();

		private System.ComponentModel.Container components = null;

		public ClosingGalleryError()
		{
			InitializeComponent();
			// Runs after InitializeComponent so the controls exist, and its text replaces the
			// designer's resource text.
			DisplayWarnings();
		}

		private void DisplayWarnings()
		{
			Text							= isResources.StringResourceManager.GetString("Shrek-LabelHPPhotosmartPremier");
			lblWarning.Text					= isResources.StringResourceManager.GetString("Shrek-ErrorWarning");
			// The first warning line is two resource strings joined directly, with no separator
			// between them.
			lblWarningText1.Text			= isResources.StringResourceManager.GetString("Shrek-ErrorEmailInProgress1") +
				isResources.StringResourceManager.GetString("Shrek-ErrorEmailInProgress2");
			lblWarningText2.Text			= isResources.StringResourceManager.GetString("Shrek-ErrorAreYouSureClose");
			btnCancel.Text					= isResources.StringResourceManager.GetString("BtnCancel");
			btnOk.Text						= isResources.StringResourceManager.GetString("BtnOk");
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

		#region Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof (ClosingGalleryError));
			this.lblWarning = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this.lblWarningText1 = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this.lblWarningText2 = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this.btnOk = new CommandButton();
			this.btnCancel = new CommandButton();
			this.SuspendLayout();
			// 
			// lblWarning
			// 
			this.lblWarning.Font = ((System.Drawing.Font)(resources.GetObject("lblWarning.Font")));
			this.lblWarning.Image = null;
			this.lblWarning.Location = ((System.Drawing.Point)(resources.GetObject("lblWarning.Location")));
			this.lblWarning.Name = "lblWarning";
			this.lblWarning.Size = ((System.Drawing.Size)(resources.GetObject("lblWarning.Size")));
			this.lblWarning.TabIndex = 0;
			this.lblWarning.Text = resources.GetString("lblWarning.Text");
			// 
			// lblWarningText1
			// 
			this.lblWarningText1.Font = ((System.Drawing.Font)(resources.GetObject("lblWarningText1.Font")));
			this.lblWarningText1.Image = null;
			this.lblWarningText1.Location = ((System.Drawing.Point)(resources.GetObject("lblWarningText1.Location")));
			this.lblWarningText1.Name = "lblWarningText1";
			this.lblWarningText1.Size = ((System.Drawing.Size)(resources.GetObject("lblWarningText1.Size")));
			this.lblWarningText1.TabIndex = 1;
			this.lblWarningText1.Text = resources.GetString("lblWarningText1.Text");
			// 
			// lblWarningText2
			// 
			this.lblWarningText2.Font = ((System.Drawing.Font)(resources.GetObject("lblWarningText2.Font")));
			this.lblWarningText2.Image = null;
			this.lblWarningText2.Location = ((System.Drawing.Point)(resources.GetObject("lblWarningText2.Location")));
			this.lblWarningText2.Name = "lblWarningText2";
			this.lblWarningText2.Size = ((System.Drawing.Size)(resources.GetObject("lblWarningText2.Size")));
			this.lblWarningText2.TabIndex = 2;
			this.lblWarningText2.Text = resources.GetString("lblWarningText2.Text");
			// 
			// btnOk
			// 
			this.btnOk.CommandButtonStyle = CommandButtonStyleEnum.Secondary;
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Font = ((System.Drawing.Font)(resources.GetObject("btnOk.Font")));
			this.btnOk.Image = null;
			this.btnOk.Location = ((System.Drawing.Point)(resources.GetObject("btnOk.Location")));
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = ((System.Drawing.Size)(resources.GetObject("btnOk.Size")));
			this.btnOk.TabIndex = 3;
			this.btnOk.Text = resources.GetString("btnOk.Text");
			// 
			// btnCancel
			// 
			this.btnCancel.CommandButtonStyle = CommandButtonStyleEnum.Secondary;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = ((System.Drawing.Font)(resources.GetObject("btnCancel.Font")));
			this.btnCancel.Image = null;
			this.btnCancel.Location = ((System.Drawing.Point)(resources.GetObject("btnCancel.Location")));
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = ((System.Drawing.Size)(resources.GetObject("btnCancel.Size")));
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = resources.GetString("btnCancel.Text");
			// 

			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.SystemColors.Window;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.lblWarningText2);
			this.Controls.Add(this.lblWarningText1);
			this.Controls.Add(this.lblWarning);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = ((System.Windows.Forms.FormBorderStyle)(resources.GetObject("$this.FormBorderStyle")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "ClosingGalleryError";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.ResumeLayout(false);
		}
		#endregion
	}
}
