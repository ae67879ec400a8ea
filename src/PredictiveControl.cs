/*
 * Builds a welcome panel with four clickable image tiles (e-mail, online albums, order prints and
 * all services), plus a caption label for each, tooltips, filler images and a title bar, all drawn
 * from a GallerySkin. The constructor first sets the paint styles and builds the designer layout.
 * It then moves three caption labels onto their pictures, decides from registry value names and
 * the current region whether the order-prints tile is shown, and calls SetupUI. SetupUI loads
 * bitmaps and strings, subscribes to the static SkinChanged event (removed again in Dispose) and
 * ends with ChangeSkin, which caches the colors that the mouse handlers use to recolor captions
 * while swapping each tile between its normal bitmap and its "_f2" bitmap.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using IXVEVO.CUE.Gallery.GallerySkinning;
using IXVEVO.CUE.Gallery.CommonControls;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	/// <summary>
	/// Implements ISkinnable so a skin can be applied to it through ChangeSkin and OnSkinChanged.
	/// </summary>
	public class PredictiveControl : System.Windows.Forms.UserControl,ISkinnable
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		protected static System.Array Images;

		/// <summary>
		/// Created with the control, but only placed, labelled and added to Controls in SetupUI.
		/// </summary>
		private TitleControl	_TitleBox	=	new TitleControl();
		public TransparentLbl _HoverOrder;
		public TransparentLbl _HoverAlbums;
		public TransparentLbl _HoverEmail;
		public TransparentLbl _EmailText;
		public TransparentLbl _HoverSeeAllServices;
		public PictureBox _EmailPicture;
		public PictureBox _OrderPrintsPicture;
		public PictureBox _OnlineAlbumsPicture;
		private System.Windows.Forms.Label _ISText;
		public System.Windows.Forms.PictureBox _ISPicture;
		private System.Windows.Forms.ToolTip _TooltipSendEmail;
		private System.Windows.Forms.ToolTip _TooltipAllServices;
		private System.Windows.Forms.ToolTip _TooltipOnlineAlbums;
		private System.Windows.Forms.ToolTip _TooltipOrderPrints;
		public System.Windows.Forms.PictureBox _Blank3;
		public System.Windows.Forms.PictureBox _Blank1;
		public System.Windows.Forms.PictureBox _Blank2;
		public System.Windows.Forms.PictureBox _Blank4;
		/// <summary>
		/// Decided in the constructor before SetupUI runs; SetupUI reads it to show either the
		/// order-prints tile and its caption or _Blank4, which has the same bounds (44,227,
		/// 190x155).
		/// </summary>
		public bool _DisplayOrderPrints = false;


		public PredictiveControl()
		{
			// Turns off opaque painting and enables transparent back colors with double-buffered
			// user painting, so the transparent captions and pictures show what lies beneath them.
			SetStyle ( ControlStyles.Opaque, false);
			SetStyle ( ControlStyles.UserPaint | ControlStyles.DoubleBuffer | ControlStyles.SupportsTransparentBackColor |
				ControlStyles.AllPaintingInWmPaint, true );

			InitializeComponent();
			// Reparenting makes each caption's Location relative to its picture, and its
			// transparent background shows that picture's image. For example, _HoverEmail at
			// (0,12) sits inside _EmailPicture. _HoverOrder is not reparented and stays on this
			// control at (23,336).
			_HoverSeeAllServices.BackColor =  Color.Transparent;
			_HoverSeeAllServices.Parent = _ISPicture;
			_HoverEmail.Parent = _EmailPicture;
			_HoverAlbums.Parent = _OnlineAlbumsPicture;
			
			string theSKU = "";
			// OpenSubKey returns null when the key is absent, so GetValueNames then throws, and
			// the catch below treats that case as a core SKU.
			RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\MellaDor\DigitalImaging\Services\SKU", false );
			try
			{
				string[] valueNames = key.GetValueNames();
				// Value names are joined with no separator, so the test below is a substring match
				// over all of them. For example, names "HPCORE" and "X" give "HPCOREX", which
				// matches.
				for(int i=0; i<valueNames.Length; i++)
				{
					theSKU  +=  valueNames[i].ToString();
				}
			}
			catch
			{
				// Any failure while reading the key falls back to the core SKU, so order prints
				// can still be shown.
				theSKU = "HPCORE";
			}

			// Only the exact casings "HPCORE" and "hpcore" match; "HpCore" would not.
			if(theSKU.IndexOf("HPCORE") >= 0 || theSKU.IndexOf("hpcore") >= 0  )
			{
				// The region is read once, at construction.
				if(System.Globalization.RegionInfo.CurrentRegion.ThreeLetterISORegionName == "USA" )
				{
					_DisplayOrderPrints = true;		// Allow order prints only for core accounts from US
				}
			}

			// Must follow InitializeComponent and the _DisplayOrderPrints decision, because
			// SetupUI uses both.
			SetupUI();			
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The event is static, so this handler must be removed here or the event would keep
			// referring to this control after disposal.
			if( disposing )
			{
				GallerySkin.SkinChanged -= new SkinChangedHandler( OnSkinChanged );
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
			this.components = new System.ComponentModel.Container();
			this._ISPicture = new System.Windows.Forms.PictureBox();
			this._HoverOrder = new TransparentLbl();
			this._HoverAlbums = new TransparentLbl();
			this._HoverEmail = new TransparentLbl();
			this._HoverSeeAllServices = new TransparentLbl();
			this._EmailPicture = new System.Windows.Forms.PictureBox();
			this._OrderPrintsPicture = new System.Windows.Forms.PictureBox();
			this._OnlineAlbumsPicture = new System.Windows.Forms.PictureBox();
			this._ISText = new System.Windows.Forms.Label();
			this._TooltipSendEmail = new System.Windows.Forms.ToolTip(this.components);
			this._TooltipAllServices = new System.Windows.Forms.ToolTip(this.components);
			this._TooltipOnlineAlbums = new System.Windows.Forms.ToolTip(this.components);
			this._TooltipOrderPrints = new System.Windows.Forms.ToolTip(this.components);
			this._Blank3 = new System.Windows.Forms.PictureBox();
			this._Blank1 = new System.Windows.Forms.PictureBox();
			this._Blank2 = new System.Windows.Forms.PictureBox();
			this._Blank4 = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// _ISPicture
			// 
			this._ISPicture.BackColor = System.Drawing.Color.Transparent;
			this._ISPicture.Location = new System.Drawing.Point(234, 142);
			this._ISPicture.Name = "_ISPicture";
			this._ISPicture.Size = new System.Drawing.Size(141, 170);
			this._ISPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this._ISPicture.TabIndex = 15;
			this._ISPicture.TabStop = false;
			this._ISPicture.MouseEnter += new System.EventHandler(this._AllServices_MouseEnter);
			this._ISPicture.MouseLeave += new System.EventHandler(this._AllServices_MouseLeave);
			this._ISPicture.MouseDown += new System.Windows.Forms.MouseEventHandler(this._AllServices_MouseDown);
			// 
			// _HoverOrder
			// 
			this._HoverOrder.BackColor = System.Drawing.Color.Transparent;
			this._HoverOrder.CausesValidation = false;
			this._HoverOrder.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._HoverOrder.Location = new System.Drawing.Point(23, 336);
			this._HoverOrder.Name = "_HoverOrder";
			this._HoverOrder.Size = new System.Drawing.Size(80, 38);
			this._HoverOrder.TabIndex = 21;
			this._HoverOrder.Text = "Order Prints";
			this._HoverOrder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this._HoverOrder.MouseEnter += new System.EventHandler(this._OrderPrints_MouseEnter);
			this._HoverOrder.MouseLeave += new System.EventHandler(this._OrderPrints_MouseLeave);
			this._HoverOrder.MouseDown += new System.Windows.Forms.MouseEventHandler(this._OrderPrints_MouseDown);
			// 
			// _HoverAlbums
			// 
			this._HoverAlbums.BackColor = System.Drawing.Color.Transparent;
			this._HoverAlbums.CausesValidation = false;
			this._HoverAlbums.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._HoverAlbums.Location = new System.Drawing.Point(100, 113);
			this._HoverAlbums.Name = "_HoverAlbums";
			this._HoverAlbums.Size = new System.Drawing.Size(80, 40);
			this._HoverAlbums.TabIndex = 22;
			this._HoverAlbums.Text = "Create online albums";
			this._HoverAlbums.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this._HoverAlbums.MouseEnter += new System.EventHandler(this._OnlineAlbums_MouseEnter);
			this._HoverAlbums.MouseLeave += new System.EventHandler(this._OnlineAlbums_MouseLeave);
			this._HoverAlbums.MouseDown += new System.Windows.Forms.MouseEventHandler(this._OnlineAlbums_MouseDown);
			// 
			// _HoverEmail
			// 
			this._HoverEmail.BackColor = System.Drawing.Color.Transparent;
			this._HoverEmail.CausesValidation = false;
			this._HoverEmail.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._HoverEmail.Location = new System.Drawing.Point(0, 12);
			this._HoverEmail.Name = "_HoverEmail";
			this._HoverEmail.Size = new System.Drawing.Size(70, 39);
			this._HoverEmail.TabIndex = 20;
			this._HoverEmail.Text = "Send E-mail";
			this._HoverEmail.MouseEnter += new System.EventHandler(this._Email_MouseEnter);
			this._HoverEmail.MouseLeave += new System.EventHandler(this._Email_MouseLeave);
			this._HoverEmail.MouseDown += new System.Windows.Forms.MouseEventHandler(this._Email_MouseDown);
			// 
			// _HoverSeeAllServices
			// 
			this._HoverSeeAllServices.BackColor = System.Drawing.Color.Transparent;
			this._HoverSeeAllServices.CausesValidation = false;
			this._HoverSeeAllServices.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._HoverSeeAllServices.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this._HoverSeeAllServices.Location = new System.Drawing.Point(25, 133);
			this._HoverSeeAllServices.Name = "_HoverSeeAllServices";
			this._HoverSeeAllServices.Size = new System.Drawing.Size(95, 38);
			this._HoverSeeAllServices.TabIndex = 20;
			this._HoverSeeAllServices.Text = "See All Services";
			this._HoverSeeAllServices.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this._HoverSeeAllServices.MouseEnter += new System.EventHandler(this._AllServices_MouseEnter);
			this._HoverSeeAllServices.MouseLeave += new System.EventHandler(this._AllServices_MouseLeave);
			this._HoverSeeAllServices.MouseDown += new System.Windows.Forms.MouseEventHandler(this._AllServices_MouseDown);
			// 
			// _EmailPicture
			// 
			this._EmailPicture.BackColor = System.Drawing.Color.Transparent;
			this._EmailPicture.Location = new System.Drawing.Point(44, 72);
			this._EmailPicture.Name = "_EmailPicture";
			this._EmailPicture.Size = new System.Drawing.Size(190, 155);
			this._EmailPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this._EmailPicture.TabIndex = 23;
			this._EmailPicture.TabStop = false;
			this._EmailPicture.MouseEnter += new System.EventHandler(this._Email_MouseEnter);
			this._EmailPicture.MouseLeave += new System.EventHandler(this._Email_MouseLeave);
			this._EmailPicture.MouseDown += new System.Windows.Forms.MouseEventHandler(this._Email_MouseDown);
			// 
			// _OrderPrintsPicture
			// 
			this._OrderPrintsPicture.BackColor = System.Drawing.Color.Transparent;
			this._OrderPrintsPicture.Location = new System.Drawing.Point(44, 227);
			this._OrderPrintsPicture.Name = "_OrderPrintsPicture";
			this._OrderPrintsPicture.Size = new System.Drawing.Size(190, 155);
			this._OrderPrintsPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this._OrderPrintsPicture.TabIndex = 24;
			this._OrderPrintsPicture.TabStop = false;
			this._OrderPrintsPicture.MouseEnter += new System.EventHandler(this._OrderPrints_MouseEnter);
			this._OrderPrintsPicture.MouseLeave += new System.EventHandler(this._OrderPrints_MouseLeave);
			this._OrderPrintsPicture.MouseDown += new System.Windows.Forms.MouseEventHandler(this._OrderPrints_MouseDown);
			// 
			// _OnlineAlbumsPicture
			// 
			this._OnlineAlbumsPicture.BackColor = System.Drawing.Color.Transparent;
			this._OnlineAlbumsPicture.Location = new System.Drawing.Point(375, 227);
			this._OnlineAlbumsPicture.Name = "_OnlineAlbumsPicture";
			this._OnlineAlbumsPicture.Size = new System.Drawing.Size(189, 155);
			this._OnlineAlbumsPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this._OnlineAlbumsPicture.TabIndex = 25;
			this._OnlineAlbumsPicture.TabStop = false;
			this._OnlineAlbumsPicture.MouseEnter += new System.EventHandler(this._OnlineAlbums_MouseEnter);
			this._OnlineAlbumsPicture.MouseLeave += new System.EventHandler(this._OnlineAlbums_MouseLeave);
			this._OnlineAlbumsPicture.MouseDown += new System.Windows.Forms.MouseEventHandler(this._OnlineAlbums_MouseDown);
			// 
			// _ISText
			// 
			this._ISText.BackColor = System.Drawing.Color.Transparent;
			this._ISText.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._ISText.Location = new System.Drawing.Point(12, 50);
			this._ISText.Name = "_ISText";
			this._ISText.Size = new System.Drawing.Size(580, 33);
			this._ISText.TabIndex = 26;
			this._ISText.Text = "Use IXVEVO Instant Share for hassle-free photo sharing with friends -- no downloading " +
				"attachments!";
			// 
			// _Blank3
			// 
			this._Blank3.Location = new System.Drawing.Point(234, 312);
			this._Blank3.Name = "_Blank3";
			this._Blank3.Size = new System.Drawing.Size(141, 70);
			this._Blank3.TabIndex = 27;
			this._Blank3.TabStop = false;
			// 
			// _Blank1
			// 
			this._Blank1.Location = new System.Drawing.Point(234, 72);
			this._Blank1.Name = "_Blank1";
			this._Blank1.Size = new System.Drawing.Size(141, 70);
			this._Blank1.TabIndex = 28;
			this._Blank1.TabStop = false;
			// 
			// _Blank2
			// 
			this._Blank2.Location = new System.Drawing.Point(375, 72);
			this._Blank2.Name = "_Blank2";
			this._Blank2.Size = new System.Drawing.Size(189, 155);
			this._Blank2.TabIndex = 29;
			this._Blank2.TabStop = false;
			// 
			// _Blank4
			// 
			this._Blank4.Location = new System.Drawing.Point(44, 227);
			this._Blank4.Name = "_Blank4";
			this._Blank4.Size = new System.Drawing.Size(190, 155);
			this._Blank4.TabIndex = 30;
			this._Blank4.TabStop = false;
			// 
			// PredictiveControl
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this._HoverSeeAllServices);
			this.Controls.Add(this._ISText);
			this.Controls.Add(this._HoverEmail);
			this.Controls.Add(this._HoverAlbums);
			this.Controls.Add(this._Blank2);
			this.Controls.Add(this._Blank1);
			this.Controls.Add(this._EmailPicture);
			this.Controls.Add(this._HoverOrder);
			this.Controls.Add(this._OnlineAlbumsPicture);
			this.Controls.Add(this._OrderPrintsPicture);
			this.Controls.Add(this._Blank4);
			this.Controls.Add(this._Blank3);
			this.Controls.Add(this._ISPicture);
			this.Name = "PredictiveControl";
			this.Size = new System.Drawing.Size(606, 382);
			this.Resize += new System.EventHandler(this.OnResize);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.OnLayout);
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Fills tiles, captions and tooltips from the skin and the string resources, then adds the
		/// title bar and hooks skin changes. ChangeSkin runs last, so its colors are the ones that
		/// remain.
		/// </summary>
		public void SetupUI()
		{
			// This skin serves every bitmap lookup until OnSkinChanged replaces it.
			_ISSkin = new GallerySkin ( null );
			_ISSkin.GetAllColors ( "WorkAreaScheme", "HpodHoverControl", ref backColor, ref foreColor, ref backHiColor, ref foreHiColor, ref borderColor );

			// Overwritten to Transparent further down; the value that stays is the borderColor set
			// by ChangeSkin at the end.
			_ISPicture.BackColor = borderColor;

			// _HoverAlbums is already parented to _OnlineAlbumsPicture, so Right is 100 + 80 = 180
			// in that picture's coordinates.
			_TitleBox.MinWidth = _HoverAlbums.Right;

			InstantShareResources.Resources res = new InstantShareResources.Resources();

			//Tooltips;
			_TooltipSendEmail.SetToolTip(_EmailPicture, res.StringResourceManager.GetString ( "WelcomeEmailTooltip" ));
			// Each tooltip is set on both the picture and its caption, so hovering over either one
			// shows the same tip.
			_TooltipOnlineAlbums.SetToolTip(_OnlineAlbumsPicture, res.StringResourceManager.GetString ( "WelcomeAlbumsTooltip" ));
			_TooltipOrderPrints.SetToolTip(_OrderPrintsPicture, res.StringResourceManager.GetString ( "WelcomePrintsTooltip" ));
			_TooltipAllServices.SetToolTip(_ISPicture, res.StringResourceManager.GetString ( "WelcomeSeeAllTooltip" ));
			_TooltipSendEmail.SetToolTip(_HoverEmail, res.StringResourceManager.GetString ( "WelcomeEmailTooltip" ));
			_TooltipOnlineAlbums.SetToolTip(_HoverAlbums, res.StringResourceManager.GetString ( "WelcomeAlbumsTooltip" ));
			_TooltipOrderPrints.SetToolTip(_HoverOrder, res.StringResourceManager.GetString ( "WelcomePrintsTooltip" ));
			_TooltipAllServices.SetToolTip(_HoverSeeAllServices, res.StringResourceManager.GetString ( "WelcomeSeeAllTooltip" ));

			//PictureBoxes;
			_EmailPicture.Image = _ISSkin.GetBitmapByID("instantShare_sendEmailWelcome");
			_EmailPicture.BackColor = Color.Transparent;

			_OnlineAlbumsPicture.Image = _ISSkin.GetBitmapByID("instantShare_onlineAlbumsWelcome");
			_OnlineAlbumsPicture.BackColor = Color.Transparent;

			_OrderPrintsPicture.Image = _ISSkin.GetBitmapByID("instantShare_orderPrintsWelcome");
			_OrderPrintsPicture.BackColor = Color.Transparent;

			_ISPicture.Image = _ISSkin.GetBitmapByID("instantShare_allServicesWelcome");
			_ISPicture.BackColor = Color.Transparent;	

			// Filler images for the cells of the grid that have no tile.
			_Blank1.Image = _ISSkin.GetBitmapByID("instantShare_blank1");
			_Blank2.Image = _ISSkin.GetBitmapByID("instantShare_blank2");
			_Blank3.Image = _ISSkin.GetBitmapByID("instantShare_blank3");
			_Blank4.Image = _ISSkin.GetBitmapByID("instantShare_blank4");
            
			//Text;
			_ISText.Text = res.StringResourceManager.GetString ( "WelcomeText4" );

			_HoverEmail.Text = res.StringResourceManager.GetString ( "BtnSendEmail" );
			_HoverEmail.BackColor = Color.Transparent;

			_HoverAlbums.Text = res.StringResourceManager.GetString ( "BtnCreateAlbums" );
			_HoverAlbums.BackColor = Color.Transparent;

			_HoverOrder.Text = res.StringResourceManager.GetString ( "BtnOrderPrints" );
			_HoverOrder.BackColor = Color.Transparent;

			_HoverSeeAllServices.Text = res.StringResourceManager.GetString ( "BtnSeeAllServices" );
			_HoverSeeAllServices.BackColor = Color.Transparent;

			// Order prints and _Blank4 occupy the same cell, and exactly one of them is made
			// visible.
			if(_DisplayOrderPrints == false)
			{
				_HoverOrder.Visible = false;
				_OrderPrintsPicture.Visible = false;
				_Blank4.Visible = true;
			}
			else
			{
				_Blank4.Visible = false;
				_OrderPrintsPicture.Visible = true;
				_HoverOrder.Visible = true;
			}

			_TitleBox.Anchor = AnchorStyles.Left|AnchorStyles.Right|AnchorStyles.Top;
			_TitleBox.ForeColor = Color.White;
			_TitleBox.Location = new System.Drawing.Point(8, 12);
			_TitleBox.Name = "_TitleBox";
			_TitleBox.Size = new System.Drawing.Size(581, 30);
			_TitleBox.TabIndex = 0;
			_TitleBox.TabStop = false;
			// The text is prefixed with a space.
			_TitleBox.Text = " " + res.StringResourceManager.GetString ( "WelcomeHeaderb" );

			Controls.Add (_TitleBox);

			// Removed in Dispose.
			GallerySkin.SkinChanged += new SkinChangedHandler( OnSkinChanged );	

			_HoverEmail.BackColor = Color.Transparent;
			_HoverAlbums.BackColor = Color.Transparent;
			_HoverOrder.BackColor = Color.Transparent;
			_HoverSeeAllServices.BackColor = Color.Transparent;

			this.Controls.Add(_TitleBox);

			// ChangeSkin works on _ISSkin, which is the same object as its argument here.
			ChangeSkin(this._ISSkin);
		}

		private void OnLayout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
		}

		private void OnResize(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Handler for the static SkinChanged event. Senders with an empty skin name are ignored.
		/// </summary>
		private void OnSkinChanged(object sender, System.EventArgs e)
		{
			GallerySkin sk = (GallerySkin)sender;

			if (sender != null && sk.currentSkinName != string.Empty)
				{
				OnSkinChanged(sk);
				}
		}

		/// <summary>
		/// _ISSkin is replaced only when the incoming name differs from the current one and is not
		/// empty. ChangeSkin uses _ISSkin rather than its argument, so this swap is what makes a
		/// new skin's scheme and colors take effect.
		/// </summary>
		public void OnSkinChanged(GallerySkin skin)
		{
			if(_ISSkin.currentSkinName != skin.currentSkinName && skin.currentSkinName != string.Empty)
			{
				_ISSkin = skin;
			}

			ChangeSkin(skin);
		}

		/// <summary>
		/// Applies the "WorkAreaScheme" attributes to every child control, then refreshes the
		/// cached colors used by the mouse handlers.
		/// </summary>
		public void ChangeSkin(GallerySkin mySkin)
		{
			_ISSkin.setAttributesForAllChildcontrols ( "WorkAreaScheme", this );

			// All five colors come from "Label". The next call overwrites only backHiColor,
			// foreHiColor and borderColor, so backColor and foreColor keep their "Label" values.
			_ISSkin.GetAllColors ( "WorkAreaScheme", "Label", ref backColor, ref foreColor, ref backHiColor, ref foreHiColor, ref borderColor );
			
			_ISSkin.GetAllColors ( "WorkAreaScheme", "HpodHoverControl", ref hoverBackColor, ref hoverForeColor, ref backHiColor, ref foreHiColor, ref borderColor );
			/* no picture so fill in the backcolor with the border 
			 * color to make the user think there is a picture there */
			_ISPicture.BackColor = borderColor;
			// Reasserts transparency after the scheme has been applied to all child controls.
			_ISText.BackColor = Color.Transparent;
			
			// Resets every caption to its normal color, for example after a tile has been left
			// highlighted.
			_HoverAlbums.ForeColor = foreColor;
			_HoverEmail.ForeColor = foreColor;
			_HoverOrder.ForeColor = foreColor;
			_HoverSeeAllServices.ForeColor = foreColor;
		}

		/// <summary>
		/// Shown on entering either the picture or its caption, since both are wired to this
		/// handler.
		/// </summary>
		private void _Email_MouseEnter(object sender, System.EventArgs e)	//MouseEnter event handler
		{
			_EmailPicture.Image = _ISSkin.GetBitmapByID("instantShare_sendEmailWelcome_f2");
			_HoverEmail.ForeColor = foreHiColor;
		}

		private void _Email_MouseLeave(object sender, System.EventArgs e)	//MouseLeave event handler
		{
			_EmailPicture.Image = _ISSkin.GetBitmapByID("instantShare_sendEmailWelcome");
			_HoverEmail.ForeColor = foreColor;
		}

		/// <summary>
		/// Text uses backHiColor while pressed. There is no mouse-up handler, so the pressed look
		/// stays until the pointer leaves.
		/// </summary>
		private void _Email_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)	//MouseDown event handler
		{
			_EmailPicture.Image = _ISSkin.GetBitmapByID("instantShare_sendEmailWelcome_f2");
			_HoverEmail.ForeColor = backHiColor;
		}

		/// <summary>
		/// Wired to both the order-prints picture and _HoverOrder; it has no effect while they are
		/// hidden.
		/// </summary>
		private void _OrderPrints_MouseEnter(object sender, System.EventArgs e)	//MouseEnter event handler
		{
			_OrderPrintsPicture.Image = _ISSkin.GetBitmapByID("instantShare_orderPrintsWelcome_f2");
			_HoverOrder.ForeColor = foreHiColor;
		}

		private void _OrderPrints_MouseLeave(object sender, System.EventArgs e)	//MouseLeave event handler
		{
			_OrderPrintsPicture.Image = _ISSkin.GetBitmapByID("instantShare_orderPrintsWelcome");
			_HoverOrder.ForeColor = foreColor;
		}

		private void _OrderPrints_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)	//MouseDown event handler
		{
			_OrderPrintsPicture.Image = _ISSkin.GetBitmapByID("instantShare_orderPrintsWelcome_f2");
			_HoverOrder.ForeColor = backHiColor;
		}

		/// <summary>
		/// Same pressed look as the e-mail tile.
		/// </summary>
		private void _OnlineAlbums_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)	//MouseDown event handler
		{
			_OnlineAlbumsPicture.Image = _ISSkin.GetBitmapByID("instantShare_onlineAlbumsWelcome_f2");
			_HoverAlbums.ForeColor = backHiColor;

		}

		private void _OnlineAlbums_MouseEnter(object sender, System.EventArgs e)	//MouseEnter event handler
		{
			_OnlineAlbumsPicture.Image = _ISSkin.GetBitmapByID("instantShare_onlineAlbumsWelcome_f2");
			_HoverAlbums.ForeColor = foreHiColor;
		}

		/// <summary>
		/// Restores the normal bitmap and the caption color cached by ChangeSkin.
		/// </summary>
		private void _OnlineAlbums_MouseLeave(object sender, System.EventArgs e)	//MouseLeave event handler
		{
			_OnlineAlbumsPicture.Image = _ISSkin.GetBitmapByID("instantShare_onlineAlbumsWelcome");
			_HoverAlbums.ForeColor = foreColor;
		}

		/// <summary>
		/// Also wired to _HoverSeeAllServices, which sits inside _ISPicture.
		/// </summary>
		private void _AllServices_MouseEnter(object sender, System.EventArgs e)	//MouseEnter event handler
		{
			_ISPicture.Image = _ISSkin.GetBitmapByID("instantShare_allServicesWelcome_f2");
			_HoverSeeAllServices.ForeColor = foreHiColor;
		}

		private void _AllServices_MouseLeave(object sender, System.EventArgs e)	//MouseLeave event handler
		{
			_ISPicture.Image = _ISSkin.GetBitmapByID("instantShare_allServicesWelcome");
			_HoverSeeAllServices.ForeColor = foreColor;
		}

		/// <summary>
		/// Pressed state for all services, which also lasts until mouse leave.
		/// </summary>
		private void _AllServices_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)	//MouseDown event handler
		{
			_ISPicture.Image = _ISSkin.GetBitmapByID("instantShare_allServicesWelcome_f2");
			_HoverSeeAllServices.ForeColor = backHiColor;
		}
     
		/// <summary>
		/// A label that accepts Color.Transparent as its back color.
		/// </summary>
		public class TransparentLbl : Label
       	{
            public TransparentLbl()
            {
                // Must come before BackColor is set to Transparent; without this style WinForms
                // throws ArgumentException for a transparent back color.
                SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                this.BackColor = Color.Transparent;
            }
		}
     
		#region Private members
		/// <summary>
		/// These start as Color.Empty. GetAllColors fills them through ref parameters in SetupUI
		/// and ChangeSkin, and the mouse handlers read them.
		/// </summary>
		private Color backColor = new Color();
		private Color foreColor = new Color();
		private Color backHiColor = new Color();
		private Color foreHiColor = new Color();
		private Color borderColor = new Color();
		private Color hoverBackColor = new Color();
		private Color hoverForeColor = new Color();
		#endregion
     
		/// <summary>
		/// The skin used for all bitmap and color lookups; replaced only in OnSkinChanged.
		/// </summary>
		private GallerySkinning.GallerySkin _ISSkin;
     


	}
}
