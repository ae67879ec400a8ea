/*
 * Builds a fixed-size side panel of three stacked picture boxes whose images come from the gallery
 * skin, with three transparent captions laid over the middle picture. The constructor lays out the
 * controls, moves the captions into the middle picture box, fills them with localized text and
 * applies a starting skin. Later skin switches arrive through the static GallerySkin.SkinChanged
 * event and go through ChangeSkin until Dispose unsubscribes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.GallerySkinning;
using IXVEVO.CUE.Gallery.CommonControls;
using IXVEVO.CUE.Gallery.Framework.PathFinder;
using IXVEVO.CUE.Gallery.InstantShareResources;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	////////////////////////////////////////////////////////////////////////////
	//// class WebBrowserCtrlArea /////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Side panel that shows the skinned branding images
	/// with three localized captions on top of the middle image.
	/// </summary>
	public class WebBrowserCtrlArea : System.Windows.Forms.UserControl, ISkinnable

	////////////////////////////////////////////////////////////////////////
	/////// Class Constructors, Overloads And Destructors ////////////////
	//////////////////////////////////////////////////////////////////////
	{


		/// <summary>
		/// Label that can show its parent through its background; the style must be enabled before
		/// BackColor is set to Transparent, because Windows Forms rejects a transparent back color
		/// on a control without it.
		/// </summary>
		public class TransparentLbl : Label
		{
			public TransparentLbl()
			{
				SetStyle(ControlStyles.SupportsTransparentBackColor,true);
				BackColor = Color.Transparent;
			}
		}



		public WebBrowserCtrlArea()
		{
			// ignore WM_ERASEBKGND (to avoid flicker) so that my OnPaint really works
			this.SetStyle(ControlStyles.Opaque,false);  // I dont want the BG chopped out by the Containing controls region
			this.SetStyle(ControlStyles.SupportsTransparentBackColor |
				ControlStyles.UserPaint |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer,true);

			//
			// Required for Windows.Forms Class Composition Designer support
			//

			InitializeComponent();
			// Reparenting makes each caption's Location relative to the middle picture box, so the
			// designer coordinates place the text over that image, and the image shows through the
			// transparent background.
			_Text1.Parent=_isBrandMid;
			_Text2.Parent=_isBrandMid;
			_Text3.Parent=_isBrandMid;

            SetupUI();
		}

        void SetupUI()
        {
			Resources resources = new Resources();
			local_ISSkin = new GallerySkin(null);

			_Text1.Text = resources.StringResourceManager.GetString("ControlAreaText3");
			_Text2.Text = resources.StringResourceManager.GetString("ControlAreaText4");
			_Text3.Text = resources.StringResourceManager.GetString("ControlAreaText5");

			////// Listen if my skin changes
			GallerySkin.SkinChanged += new IXVEVO.CUE.Gallery.GallerySkinning.SkinChangedHandler(this.OnSkinChanged);
			// Applied once here so the panel has images and colors before any SkinChanged event
			// arrives.
			ChangeSkin(local_ISSkin);
        }
        
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
					components.Dispose();
				// The event is static, so without this removal the disposed control would stay
				// reachable and keep receiving skin changes; a new delegate for the same method
				// and instance matches the one that was added.
				GallerySkin.SkinChanged -= new IXVEVO.CUE.Gallery.GallerySkinning.SkinChangedHandler(this.OnSkinChanged);
			}
			base.Dispose( disposing );
		}

		private GallerySkin local_ISSkin;

		private PictureBox	_isBrandTop;
		private PictureBox	_isBrandBottom;
		private TransparentLbl	_Text3;
		private TransparentLbl	_Text2;
		private TransparentLbl	_Text1;
		private PictureBox	_isBrandMid;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._isBrandTop = new PictureBox();
			this._isBrandBottom = new PictureBox();
			this._Text3 = new TransparentLbl();
			this._Text2 = new TransparentLbl();
			this._Text1 = new TransparentLbl();
			this._isBrandMid = new PictureBox();
			this.SuspendLayout();
			//
			// _isBrandTop
			//
			this._isBrandTop.BackColor = Color.Transparent;
			this._isBrandTop.Location = new Point(10, 45);
			this._isBrandTop.Name = "_isBrandTop";
			this._isBrandTop.Size = new Size(150, 119);
			this._isBrandTop.SizeMode = PictureBoxSizeMode.StretchImage;
			this._isBrandTop.TabIndex = 10;
			this._isBrandTop.TabStop = false;
			this._isBrandTop.Click += new EventHandler(this._isBrandTop_Click);
			//
			// _isBrandBottom
			//
			this._isBrandBottom.BackColor = Color.Transparent;
			this._isBrandBottom.Location = new Point(10, 235);
			this._isBrandBottom.Name = "_isBrandBottom";
			this._isBrandBottom.Size = new Size(150, 126);
			this._isBrandBottom.TabIndex = 12;
			this._isBrandBottom.TabStop = false;
			//
			// _Text3
			//
			this._Text3.BackColor = Color.Transparent;
			this._Text3.Font = new Font("Arial", 10F, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));
			this._Text3.Location = new Point(11, 48);
			this._Text3.Name = "_Text3";
			this._Text3.Size = new Size(135, 29);
			this._Text3.TabIndex = 9;
			this._Text3.Text = "sharing";
			this._Text3.TextAlign = ContentAlignment.MiddleCenter;
			//
			// _Text2
			//
			this._Text2.BackColor = Color.Transparent;
			this._Text2.Font = new Font("Arial", 10F, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));
			this._Text2.Location = new Point(10, 25);
			this._Text2.Name = "_Text2";
			this._Text2.Size = new Size(136, 24);
			this._Text2.TabIndex = 7;
			this._Text2.Text = "photo";
			this._Text2.TextAlign = ContentAlignment.BottomCenter;
			//
			// _Text1
			//
			this._Text1.BackColor = Color.Transparent;
			this._Text1.Font = new Font("Arial", 10F, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));
			this._Text1.Location = new Point(11, 7);
			this._Text1.Name = "_Text1";
			this._Text1.Size = new Size(135, 23);
			this._Text1.TabIndex = 0;
			this._Text1.Text = "Hassle-free";
			this._Text1.TextAlign = ContentAlignment.MiddleCenter;
			//
			// _isBrandMid
			//
			this._isBrandMid.BackColor = Color.Transparent;
			this._isBrandMid.Location = new Point(10, 164);
			this._isBrandMid.Name = "_isBrandMid";
			this._isBrandMid.Size = new Size(150, 71);
			this._isBrandMid.TabIndex = 11;
			this._isBrandMid.TabStop = false;
			//
			// WebBrowserCtrlArea
			//
			this.Controls.Add(this._Text2);
			this.Controls.Add(this._Text3);
			this.Controls.Add(this._isBrandBottom);
			this.Controls.Add(this._isBrandMid);
			this.Controls.Add(this._isBrandTop);
			this.Name = "WebBrowserCtrlArea";
			this.Size = new Size(170, 407);
			this.ResumeLayout(false);
		}
		#endregion Component Designer generated code



		#region ISkinnable members

		private void OnSkinChanged (object sender, EventArgs e)
		{
			GallerySkin newskin = (GallerySkin)sender;

			// A change with no sender or an empty skin name is ignored.
			if ( !( sender == null || newskin.currentSkinName == String.Empty) )
			{
				OnSkinChanged(newskin);
			}
		}
		public void OnSkinChanged (GallerySkin skin)
		{
			// The stored skin is replaced only when the name differs and is not empty, but the
			// passed skin is applied below in either case.
			if(	local_ISSkin.currentSkinName != skin.currentSkinName
				&& skin.currentSkinName != String.Empty)
				local_ISSkin=skin;

			// get my new skin
			ChangeSkin(skin);
		}

		public void ChangeSkin    (GallerySkin mySkin)
		{
			_isBrandTop.Image = (Image)mySkin.GetBitmapByID ("instantshare_brandingTop");
			_isBrandMid.Image = (Image)mySkin.GetBitmapByID ("instantshare_brandingMid");
			_isBrandBottom.Image = (Image)mySkin.GetBitmapByID ("instantshare_brandingBottom");

			// set my background color and BG image.
			Color BG,FG,TG,XG;
			BG=new Color(); FG=new Color(); TG=new Color(); XG=new Color();
			mySkin.setAttributesForAllChildcontrols("ControlAreaScheme", this);
			// Fills four colors from the Label entry of the scheme; only the foreground color is
			// used, for all three captions.
			mySkin.GetAllColors("ControlAreaScheme","Label", ref BG,ref FG, ref TG, ref XG);
			_Text1.ForeColor = FG ;
			_Text2.ForeColor = FG ;
			_Text3.ForeColor = FG ;

			// Set last, after the scheme call, so the captions end up transparent even if that
			// call changed their back color.
			_Text1.BackColor	= Color.Transparent;
			_Text2.BackColor	= Color.Transparent;
			_Text3.BackColor	= Color.Transparent;
		}

		#endregion ISkinnable members



		private void _isBrandTop_Click(object sender, EventArgs e)
		{
		}

	}
}
