/*
 * Shows one step of a tab-page flow that asks the user to go online and reports the choice through
 * the Transition event. Activate takes the shared State and clears its online flag. Next sets the
 * flag and raises a transition carrying the state's path, while Back and Cancel raise their own
 * transitions with empty strings. The checkbox writes a dontShowGoOnline setting into the per-user
 * XML config. The page also listens to the static GallerySkin.SkinChanged event to re-apply the
 * WorkAreaScheme look.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using IXVEVO.CUE.Gallery.Framework.PathFinder;
using IXVEVO.CUE.Gallery.InstantShareResources;
using IXVEVO.CUE.Gallery.GallerySkinning;

namespace IXVEVO.CUE.Gallery.InstantShare {
	/// <summary>
	/// Summary description for GoOnline.
	/// </summary>
	public class GoOnline : IXVEVO.CUE.Gallery.InstantShare.ISTabPage, ISkinnable {
		private IXVEVO.CUE.Gallery.CommonControls.TitleControl _Title = new IXVEVO.CUE.Gallery.CommonControls.TitleControl();
		private System.Windows.Forms.Label _Text1;
		private System.Windows.Forms.Label _Text2;
		private State _State = new State();
		
		private GallerySkin _ISSkin = null;

		public System.Windows.Forms.CheckBox _GoOnlineCheckbox;
		private System.Windows.Forms.Button _GoOnlineNext;
		private System.Windows.Forms.Button _GoOnlineCancel;
		private System.Windows.Forms.Button _GoOnlineBack;
		private System.Windows.Forms.Button _GoOnlineHelp;
		private System.Windows.Forms.PictureBox _Separator;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public event TransitionEvent Transition;
		public GoOnline() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			SetupUI();

		}

		/// <summary>
		/// Stores the caller's State so that flag changes made here are seen by every holder of it;
		/// resetting _Online means the flag is only true after Next is pressed on this visit.
		/// </summary>
		public override void Activate(ref State state) {
			_State = state;
			_State._Online = false;
		}

		private void SetupUI() {
			//hack alert!  This keeps the class from initializing the static skin variable with the embedded skin crap.
			//we access the getbitmap member during initialize, but we really don't want the default skin.  
			//gotta initialize it with the existing skin, so cue_main can set it,
			//otherwise this would be a race condition.
			//see GallerySkinning.GallerySkin() default constructor
			//See also SkinChanged delegate below.
			_ISSkin = new GallerySkin(null);

			IXVEVO.CUE.Gallery.InstantShareResources.Resources resources = new IXVEVO.CUE.Gallery.InstantShareResources.Resources();
			
			//Art
		_Separator.Image = _ISSkin.GetBitmapByID("instantShare_separator");

			//Strings 2.0
			_Title.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_Title.ForeColor = Color.White;
			_Title.Location = new System.Drawing.Point(8, 12);
			_Title.MinWidth = 200;
			_Title.Name = "_Title";
			_Title.Size = new System.Drawing.Size(588, 30);
			_Title.TabIndex = 0;
			_Title.TabStop = false;
			// The title is built here rather than in InitializeComponent, and the header string is
			// prefixed with one space.
			_Title.Text = " " + resources.StringResourceManager.GetString("GoOnlineHeader");
			this.Controls.Add(_Title);

			_Text1.Text = resources.StringResourceManager.GetString("GoOnlineConnectionReq");
			string sToConnect = resources.StringResourceManager.GetString("GoOnlineToConnect2");
			string sButtonName = resources.StringResourceManager.GetString("BtnNext");
			string sColor = string.Format(sButtonName, System.Drawing.Color.Black);
			// The Next button's label is put into any placeholder of the instruction text, so the
			// sentence can name the button the user sees.
			_Text2.Text = string.Format(sToConnect, sButtonName);
			_GoOnlineCheckbox.Text = resources.StringResourceManager.GetString("GoOnlineDontShow2");
			_GoOnlineNext.Text = resources.StringResourceManager.GetString("BtnNextArrow");
			_GoOnlineBack.Text = resources.StringResourceManager.GetString("BtnBackArrow");
			_GoOnlineCancel.Text = resources.StringResourceManager.GetString("BtnCancel");
			_GoOnlineHelp.Text = resources.StringResourceManager.GetString("BtnHelp");
			// A static event keeps this control reachable from GallerySkin until Dispose removes
			// the handler. ChangeSkin then applies the scheme once, so the page is styled before
			// any skin change arrives.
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
			this._Text2 = new System.Windows.Forms.Label();
			this._GoOnlineCheckbox = new System.Windows.Forms.CheckBox();
			this._GoOnlineNext = new System.Windows.Forms.Button();
			this._GoOnlineCancel = new System.Windows.Forms.Button();
			this._GoOnlineHelp = new System.Windows.Forms.Button();
			this._GoOnlineBack = new System.Windows.Forms.Button();
			this._Separator = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// _Text1
			// 
			this._Text1.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._Text1.Location = new System.Drawing.Point(16, 64);
			this._Text1.Name = "_Text1";
			this._Text1.Size = new System.Drawing.Size(536, 40);
			this._Text1.TabIndex = 6;
			this._Text1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// _Text2
			// 
			this._Text2.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._Text2.Location = new System.Drawing.Point(16, 128);
			this._Text2.Name = "_Text2";
			this._Text2.Size = new System.Drawing.Size(536, 72);
			this._Text2.TabIndex = 5;
			// 
			// _GoOnlineCheckbox
			// 
			this._GoOnlineCheckbox.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this._GoOnlineCheckbox.BackColor = System.Drawing.SystemColors.Control;
			this._GoOnlineCheckbox.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._GoOnlineCheckbox.Location = new System.Drawing.Point(16, 304);
			this._GoOnlineCheckbox.Name = "_GoOnlineCheckbox";
			this._GoOnlineCheckbox.Size = new System.Drawing.Size(536, 36);
			this._GoOnlineCheckbox.TabIndex = 4;
			this._GoOnlineCheckbox.CheckedChanged += new System.EventHandler(this._GoOnlineCheckbox_CheckedChanged);
			// 
			// _GoOnlineNext
			// 
			this._GoOnlineNext.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this._GoOnlineNext.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._GoOnlineNext.Location = new System.Drawing.Point(488, 360);
			this._GoOnlineNext.Name = "_GoOnlineNext";
			this._GoOnlineNext.TabIndex = 2;
			this._GoOnlineNext.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this._GoOnlineNext.Click += new System.EventHandler(this._GoOnlineNext_Click);
			// 
			// _GoOnlineCancel
			// 
			this._GoOnlineCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this._GoOnlineCancel.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._GoOnlineCancel.Location = new System.Drawing.Point(104, 360);
			this._GoOnlineCancel.Name = "_GoOnlineCancel";
			this._GoOnlineCancel.Size = new System.Drawing.Size(75, 24);
			this._GoOnlineCancel.TabIndex = 1;
			this._GoOnlineCancel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this._GoOnlineCancel.Click += new System.EventHandler(this._GoOnlineCancel_Click);
			// 
			// _GoOnlineHelp
			// 
			this._GoOnlineHelp.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this._GoOnlineHelp.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._GoOnlineHelp.ForeColor = System.Drawing.SystemColors.ControlText;
			this._GoOnlineHelp.Location = new System.Drawing.Point(16, 360);
			this._GoOnlineHelp.Name = "_GoOnlineHelp";
			this._GoOnlineHelp.TabIndex = 0;
			this._GoOnlineHelp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this._GoOnlineHelp.Click += new System.EventHandler(this._GoOnlineHelp_Click);
			// 
			// _GoOnlineBack
			// 
			this._GoOnlineBack.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this._GoOnlineBack.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._GoOnlineBack.Location = new System.Drawing.Point(400, 360);
			this._GoOnlineBack.Name = "_GoOnlineBack";
			this._GoOnlineBack.TabIndex = 3;
			this._GoOnlineBack.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this._GoOnlineBack.Click += new System.EventHandler(this._GoOnlineBack_Click);
			// 
			// _Separator
			// 
			this._Separator.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this._Separator.Location = new System.Drawing.Point(16, 280);
			this._Separator.Name = "_Separator";
			this._Separator.Size = new System.Drawing.Size(547, 15);
			this._Separator.TabIndex = 0;
			this._Separator.TabStop = false;
			this.Controls.Add(this._Separator);
			this.Controls.Add(this._GoOnlineHelp);
			this.Controls.Add(this._GoOnlineCancel);
			this.Controls.Add(this._GoOnlineNext);
			this.Controls.Add(this._GoOnlineBack);
			this.Controls.Add(this._GoOnlineCheckbox);
			this.Controls.Add(this._Text2);
			this.Controls.Add(this._Text1);
			this.Name = "GoOnline";
			this.Size = new System.Drawing.Size(619, 407);
			this.ResumeLayout(false);
		}
		#endregion

		

		private void OnSkinChanged(object sender, System.EventArgs e) {
			GallerySkin skin = (GallerySkin) sender;
			// Casting a null sender yields null, so the null test comes before the name is read; a
			// skin with an empty name is ignored.
			if((sender!=null) &&(skin.currentSkinName != string.Empty)){
				OnSkinChanged(skin);
			}
		}


		public void OnSkinChanged(GallerySkin skin) {
			// The stored skin is replaced only by a differently named, non-empty skin, but the
			// passed skin is applied in both cases.
			if((_ISSkin.currentSkinName!= skin.currentSkinName)&&(skin.currentSkinName != string.Empty)){
				_ISSkin = skin;

			}
			ChangeSkin(skin);
		}
		public void ChangeSkin(GallerySkin mySkin){
			mySkin.setAttributesForAllChildcontrols("WorkAreaScheme", this);
		
		}

		private void _GoOnlineBack_Click(object sender, System.EventArgs e)
		{
			TransEventArgs tea = new TransEventArgs(Transitions.goOnlineBack, true, "", "");
			Transition(this, tea);
		}

		private void _GoOnlineNext_Click(object sender, System.EventArgs e)
		{
			_State._Online = true;
			TransEventArgs tea = new TransEventArgs(Transitions.goOnlineNext, false, _State._Path, "");
			Transition(this, tea);

		}

		private void _GoOnlineCancel_Click(object sender, System.EventArgs e)
		{
			TransEventArgs tea = new TransEventArgs(Transitions.goOnlineCancel, true, "", "");
			Transition(this, tea);
		}

		private void _GoOnlineHelp_Click(object sender, System.EventArgs e)
		{

			PathFind p = new IXVEVO.CUE.Gallery.Framework.PathFinder.PathFind();
			string InstallDir = p.GetInstallDir() + "\\..\\help\\AllGoOnline.htm";
			HelpWindow hw = new HelpWindow(InstallDir);
			hw.ShowDialog();
			// ShowDialog blocks until the window closes, so disposing right after it frees the
			// window once the user is done.
			hw.Dispose();


		}

		private void _GoOnlineCheckbox_CheckedChanged(object sender, System.EventArgs e)
		{

			XmlDocument userconfigxml = new XmlDocument();
			string filename;
			try{
				// The file is loaded from the per-user config if it exists, else from the
				// defaults, but it is always saved to the per-user path, so the first toggle
				// creates the per-user copy from the defaults. A load failure returns without
				// saving.
				filename = _State.GetConfigPath();
				string configFile = _State.GetConfigOrDefaultFile();
				userconfigxml.Load(configFile);
			
			}catch{
				return;
			}

			try  
			{  

				// yea, this is hacky, but we don't want to have
				// to rewrite the xml file subsets from an XmlElement
				// back to an XmlString

				if (_GoOnlineCheckbox.Checked)
				{
					// When the node is missing, SelectSingleNode returns null and reading
					// InnerText throws, which sends control to the catch block that adds the
					// element.
					userconfigxml.SelectSingleNode("instantShareConfig/userSettings/dontShowGoOnline").InnerText = "true";  
				}
				else
				{
					userconfigxml.SelectSingleNode("instantShareConfig/userSettings/dontShowGoOnline").InnerText = "false";  
				}

			}  
			catch
			{  
				XmlElement goonline = userconfigxml.CreateElement("dontShowGoOnline");
				XmlNode myNode = userconfigxml.SelectSingleNode("instantShareConfig/userSettings");

				if (_GoOnlineCheckbox.Checked)
				{
					goonline.InnerText = "true";
				}
				else
				{
					goonline.InnerText = "false";
				}


				myNode.AppendChild(goonline);        
			  

			}  

			userconfigxml.Save(filename);

		}

	}

}
