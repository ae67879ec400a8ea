using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using IXVEVO.CUE.Gallery.GallerySkinning;
using IXVEVO.CUE.Gallery.InstantShareResources;

namespace IXVEVO.CUE.Gallery.InstantShare {
	/// <summary>
	/// Summary description for GoOnlineCtrlArea.
	/// </summary>
	public class GoOnlineCtrlArea : System.Windows.Forms.UserControl, ISkinnable {
		private GallerySkin _ISSkin = null;

		private System.Windows.Forms.Label _Text1;
		private System.Windows.Forms.PictureBox _isBrandTop;
		private System.Windows.Forms.PictureBox _isBrandBottom;
		private System.Windows.Forms.Label _Text2;
		private System.Windows.Forms.Label _Text3;
		private System.Windows.Forms.PictureBox _isBrandMid;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public GoOnlineCtrlArea() {

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			SetupUI();
		}

		/// <summary>
		/// The skin is created before the images are requested, and ChangeSkin at the end loads the
		/// branding images.
		/// </summary>
		private void SetupUI() {

			//need to do Specific strings, which aren't set by the general ui method.
			IXVEVO.CUE.Gallery.InstantShareResources.Resources resources = new IXVEVO.CUE.Gallery.InstantShareResources.Resources();

			//hack alert!  This keeps the class from initializing the static skin variable with the embedded skin crap.
			//we access the getbitmap member during initialize, but we really don't want the default skin.  
			//gotta initialize it with the existing skin, so cue_main can set it,
			//otherwise this would be a race condition.
			//see GallerySkinning.GallerySkin() default constructor
			//See also SkinChanged delegate below.
			_ISSkin = new GallerySkin(null);
			
			this._Text1.Text = resources.StringResourceManager.GetString("ControlAreaText3");
			this._Text2.Text = resources.StringResourceManager.GetString("ControlAreaText4");
			this._Text3.Text = resources.StringResourceManager.GetString("ControlAreaText5");
			
			// The handler is attached to a static event, so the event keeps this control reachable
			// for as long as it stays subscribed.
			GallerySkin.SkinChanged += new SkinChangedHandler(this.OnSkinChanged);
			ChangeSkin(_ISSkin);   
					
		}



		/// <summary> 
        /// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				GallerySkin.SkinChanged -= new SkinChangedHandler(this.OnSkinChanged);
				if(components != null) {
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
		private void InitializeComponent() {
			this._Text1 = new System.Windows.Forms.Label();
			this._isBrandTop = new System.Windows.Forms.PictureBox();
			this._isBrandBottom = new System.Windows.Forms.PictureBox();
			this._Text2 = new System.Windows.Forms.Label();
			this._Text3 = new System.Windows.Forms.Label();
			this._isBrandMid = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// _Text1
			// 
			this._Text1.BackColor = System.Drawing.Color.Transparent;
			this._Text1.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._Text1.Location = new System.Drawing.Point(31, 172);
			this._Text1.Name = "_Text1";
			this._Text1.Size = new System.Drawing.Size(109, 20);
			this._Text1.TabIndex = 14;
			this._Text1.Text = "hassle-free";
			this._Text1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _isBrandTop
			// 
			this._isBrandTop.BackColor = System.Drawing.Color.Transparent;
			this._isBrandTop.Location = new System.Drawing.Point(10, 42);
			this._isBrandTop.Name = "_isBrandTop";
			this._isBrandTop.Size = new System.Drawing.Size(150, 119);
			this._isBrandTop.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this._isBrandTop.TabIndex = 16;
			this._isBrandTop.TabStop = false;
			// 
			// _isBrandBottom
			// 
			this._isBrandBottom.BackColor = System.Drawing.Color.Transparent;
			this._isBrandBottom.Location = new System.Drawing.Point(10, 232);
			this._isBrandBottom.Name = "_isBrandBottom";
			this._isBrandBottom.Size = new System.Drawing.Size(150, 126);
			this._isBrandBottom.TabIndex = 18;
			this._isBrandBottom.TabStop = false;
			// 
			// _Text2
			// 
			this._Text2.BackColor = System.Drawing.Color.Transparent;
			this._Text2.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._Text2.Location = new System.Drawing.Point(30, 186);
			this._Text2.Name = "_Text2";
			this._Text2.Size = new System.Drawing.Size(107, 20);
			this._Text2.TabIndex = 13;
			this._Text2.Text = "photo";
			this._Text2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _Text3
			// 
			this._Text3.BackColor = System.Drawing.Color.Transparent;
			this._Text3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._Text3.Location = new System.Drawing.Point(44, 203);
			this._Text3.Name = "_Text3";
			this._Text3.Size = new System.Drawing.Size(80, 29);
			this._Text3.TabIndex = 15;
			this._Text3.Text = "sharing";
			this._Text3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// _isBrandMid
			// 
			this._isBrandMid.BackColor = System.Drawing.Color.Transparent;
			this._isBrandMid.Location = new System.Drawing.Point(10, 161);
			this._isBrandMid.Name = "_isBrandMid";
			this._isBrandMid.Size = new System.Drawing.Size(150, 71);
			this._isBrandMid.TabIndex = 17;
			this._isBrandMid.TabStop = false;
			// 
			// GoOnlineCtrlArea
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this._Text1);
			this.Controls.Add(this._isBrandTop);
			this.Controls.Add(this._isBrandBottom);
			this.Controls.Add(this._Text2);
			this.Controls.Add(this._Text3);
			this.Controls.Add(this._isBrandMid);
			this.Name = "GoOnlineCtrlArea";
			this.Size = new System.Drawing.Size(170, 400);
			this.ResumeLayout(false);
		}
		#endregion



		private void OnSkinChanged(object sender, System.EventArgs e) {
			GallerySkin skin = (GallerySkin) sender;
			// A skin with an empty name is ignored.
			if((sender!=null) &&(skin.currentSkinName != string.Empty)){
				OnSkinChanged(skin);
			}
		}



		public void OnSkinChanged(GallerySkin skin) {
			// The stored skin is replaced only when the name differs and is not empty, but the
			// incoming skin is applied either way.
			if((_ISSkin.currentSkinName!= skin.currentSkinName)&&(skin.currentSkinName != string.Empty)){
				_ISSkin = skin;
			}
			ChangeSkin(skin);
		}


		public void ChangeSkin(GallerySkin mySkin){
			
			//Art
			_isBrandTop.Image = mySkin.GetBitmapByID("instantshare_brandingTop");
			_isBrandTop.BackColor = Color.Transparent;
			_isBrandMid.Image = mySkin.GetBitmapByID("instantshare_brandingMid");
			_isBrandMid.BackColor = Color.Transparent;
			_isBrandBottom.Image = mySkin.GetBitmapByID("instantshare_brandingBottom");
			_isBrandBottom.BackColor = Color.Transparent;

			// The scheme sets colours on every child control, including these labels.
			mySkin.setAttributesForAllChildcontrols("ControlAreaScheme", this);
			//special override. for whatever skin
			_Text1.BackColor = Color.Transparent;
			_Text2.BackColor = Color.Transparent;
			_Text3.BackColor = Color.Transparent;
		}

	}
}
