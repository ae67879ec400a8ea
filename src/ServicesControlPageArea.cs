/*
 * A reusable panel area that shows a heading, a picture and a description for a service section,
 * with its layout, fonts, texts and state loaded from the control's localized resources. The three
 * public properties read and write the heading text, picture and description straight through to
 * the inner controls. ServiceCntrlAreaPanel is exposed so callers can add their own controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using IXVEVO.CUE.Skinning.OneVoiceSkin;
using IXVEVO.CUE.Windows.Controls.OneVoice;
using IXVEVO.CUE.Windows.Controls.LimitedL10N;


namespace IXVEVO.CUE.Gallery.InstantShare
{
	public class ServicesControlPageArea : System.Windows.Forms.UserControl
	{
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label lblServCtrlHeadingText;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox picServCtrlAreaImg;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label txtServCtrlAreaTxt;
		public IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel ServiceCntrlAreaPanel;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The heading colour must be set after InitializeComponent, which creates the label; the
		/// skin's Grey2 colour is used.
		/// </summary>
		public ServicesControlPageArea()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Color of heading text
			lblServCtrlHeadingText.ForeColor = Skin.GetColor("Grey2");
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(IXVEVO.CUE.Gallery.InstantShare.ServicesControlPageArea));
			this.lblServCtrlHeadingText = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this.picServCtrlAreaImg = new IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox();
			this.ServiceCntrlAreaPanel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			this.txtServCtrlAreaTxt = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this.ServiceCntrlAreaPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblServCtrlHeadingText
			// 
			this.lblServCtrlHeadingText.Font = ((System.Drawing.Font)(resources.GetObject("lblServCtrlHeadingText.Font")));
			this.lblServCtrlHeadingText.Image = null;
			this.lblServCtrlHeadingText.Location = ((System.Drawing.Point)(resources.GetObject("lblServCtrlHeadingText.Location")));
			this.lblServCtrlHeadingText.Name = "lblServCtrlHeadingText";
			this.lblServCtrlHeadingText.Size = ((System.Drawing.Size)(resources.GetObject("lblServCtrlHeadingText.Size")));
			this.lblServCtrlHeadingText.TabIndex = 0;
			this.lblServCtrlHeadingText.Text = resources.GetString("lblServCtrlHeadingText.Text");
			this.lblServCtrlHeadingText.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblServCtrlHeadingText.TextAlign")));
			this.lblServCtrlHeadingText.UseMnemonic = false;
			// 
			// picServCtrlAreaImg
			// 
			this.picServCtrlAreaImg.Location = ((System.Drawing.Point)(resources.GetObject("picServCtrlAreaImg.Location")));
			this.picServCtrlAreaImg.Name = "picServCtrlAreaImg";
			this.picServCtrlAreaImg.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("picServCtrlAreaImg.RightToLeft")));
			this.picServCtrlAreaImg.Size = ((System.Drawing.Size)(resources.GetObject("picServCtrlAreaImg.Size")));
			this.picServCtrlAreaImg.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("picServCtrlAreaImg.SizeMode")));
			this.picServCtrlAreaImg.TabIndex = 1;
			this.picServCtrlAreaImg.TabStop = false;
			// 
			// ServiceCntrlAreaPanel
			// 
			this.ServiceCntrlAreaPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ServiceCntrlAreaPanel.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.ServiceCntrlAreaPanel.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.ServiceCntrlAreaPanel.Controls.Add(this.txtServCtrlAreaTxt);
			this.ServiceCntrlAreaPanel.Controls.Add(this.lblServCtrlHeadingText);
			this.ServiceCntrlAreaPanel.Controls.Add(this.picServCtrlAreaImg);
			this.ServiceCntrlAreaPanel.Font = ((System.Drawing.Font)(resources.GetObject("ServiceCntrlAreaPanel.Font")));
			this.ServiceCntrlAreaPanel.Location = ((System.Drawing.Point)(resources.GetObject("ServiceCntrlAreaPanel.Location")));
			this.ServiceCntrlAreaPanel.Name = "ServiceCntrlAreaPanel";
			this.ServiceCntrlAreaPanel.Size = ((System.Drawing.Size)(resources.GetObject("ServiceCntrlAreaPanel.Size")));
			this.ServiceCntrlAreaPanel.TabIndex = 3;
			// 
			// txtServCtrlAreaTxt
			// 
			this.txtServCtrlAreaTxt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this.txtServCtrlAreaTxt.Font = ((System.Drawing.Font)(resources.GetObject("txtServCtrlAreaTxt.Font")));
			this.txtServCtrlAreaTxt.Image = null;
			this.txtServCtrlAreaTxt.Location = ((System.Drawing.Point)(resources.GetObject("txtServCtrlAreaTxt.Location")));
			this.txtServCtrlAreaTxt.Name = "txtServCtrlAreaTxt";
			this.txtServCtrlAreaTxt.Size = ((System.Drawing.Size)(resources.GetObject("txtServCtrlAreaTxt.Size")));
			this.txtServCtrlAreaTxt.TabIndex = 3;
			this.txtServCtrlAreaTxt.Text = resources.GetString("txtServCtrlAreaTxt.Text");
			this.txtServCtrlAreaTxt.UseMnemonic = false;
			// 
			// ServicesControlPageArea
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.SystemColors.Window;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.ServiceCntrlAreaPanel);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "ServicesControlPageArea";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ServiceCntrlAreaPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion


		/// <summary>
		/// Setting the text replaces the resource default; the heading label has mnemonics turned
		/// off, so ampersands show as typed.
		/// </summary>
		public string ServiceCntrlHeadingText
		{
			get { return this.lblServCtrlHeadingText.Text;}
			set	{ lblServCtrlHeadingText.Text = value;}
		}

		public System.Drawing.Image ServiceCntrlAreaPictureBox
		{
			get { return this.picServCtrlAreaImg.Image; }
			set { picServCtrlAreaImg.Image = value;}
		}

		public String ServiceCntrlAreaDesc
		{
			get { return this.txtServCtrlAreaTxt.Text; }
			set { txtServCtrlAreaTxt.Text = value; }
		}
	}

}
