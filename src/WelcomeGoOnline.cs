/*
 * Shows a wizard page telling the user a connection is needed, with localized text, the current
 * skin and Help, Cancel and Next buttons. Activate takes the shared State and clears its online
 * flag. Next sets that flag and raises the Transition event with one of two transitions, chosen by
 * whether State reports a connection, while Cancel raises a cancel transition. Ticking or clearing
 * the checkbox writes the dontShowGoOnline user setting straight into the XML config file. Skin
 * changes arrive through the static GallerySkin.SkinChanged event, subscribed in setup and removed
 * on Dispose.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.CommonControls;
using IXVEVO.CUE.Gallery.GallerySkinning;
using IXVEVO.CUE.Gallery.InstantShareResources;
using System.Xml;
using IXVEVO.CUE.Gallery.Framework.PathFinder;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	////////////////////////////////////////////////////////////////////////////
	//// class WelcomeGoOnline /////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Welcome page telling the user that a connection is required.
	/// Next, Cancel and the "don't show again" option are reported
	/// through the Transition event and the user settings file.
	/// </summary>
	public class WelcomeGoOnline : ISTabPage, ISkinnable

	////////////////////////////////////////////////////////////////////////
	/////// Class Constructors, Overloads And Destructors ////////////////
	//////////////////////////////////////////////////////////////////////
	{


		#region Zero State, Constructor, and Desposer


		public WelcomeGoOnline()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//

			InitializeComponent();

            //
            // Init the UI with localized strings for the Locale
            //
			SetupUI();


		}


		/// <summary>
		/// Keeps the caller's state so the click handlers read its connection flag, its path and
		/// its config paths; the online flag starts false each time the page is activated.
		/// </summary>
		public override void Activate(ref State state)
		{
			_State=state;
			_State._Online = false;
		}



		void	SetupUI()
		{
			local_ISSkin = new GallerySkin(null);
			Resources resources = new Resources();

			// The title control is created in its field initializer and is only configured and
			// added here, after InitializeComponent has added the other controls.
			_Title.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			_Title.ForeColor = System.Drawing.Color.White;
			_Title.Location = new System.Drawing.Point(8, 12);
			_Title.MinWidth = 400;
			_Title.Name = "_Title";
			_Title.Size = new System.Drawing.Size(588, 44);
			_Title.TabIndex = 0;
			_Title.TabStop = false;
			_Title.Text=" " + resources.StringResourceManager.GetString("WelcomeGoOnlineHeader");

			Controls.Add(_Title);
			_Separator.Image=local_ISSkin.GetBitmapByID("instantShare_separator");
			_Text1.Text	= resources.StringResourceManager.GetString("WelcomeSendEmail");
			_Text2.Text =resources.StringResourceManager.GetString("WelcomeGoOnlineEmailText7");
			_Text3.Text	= resources.StringResourceManager.GetString ("GoOnlineHeader");
			// The two messages are joined with two spaces and then formatted, so any {0}
			// placeholder in them is replaced by the BtnNext string, keeping the message in step
			// with the button label.
			string TempString=resources.StringResourceManager.GetString("GoOnlineConnectionReq")+"  "+resources.StringResourceManager.GetString("GoOnlineToConnect2");
			string NextString=resources.StringResourceManager.GetString("BtnNext");
			_Text5.Text=String.Format(TempString,NextString);
			_WelcomeGoOnlineCheckbox.Text = resources.StringResourceManager.GetString ("GoOnlineDontShow2");
			_WelcomeGoOnlineNext.Text = resources.StringResourceManager.GetString ("BtnNextArrow");
			_WelcomeGoOnlineCancel.Text = resources.StringResourceManager.GetString ("BtnCancel");
			_WelcomeGoOnlineHelp.Text = resources.StringResourceManager.GetString ("BtnHelp");
			////// Listen if my skin changes
			GallerySkin.SkinChanged += new IXVEVO.CUE.Gallery.GallerySkinning.SkinChangedHandler(this.OnSkinChanged);
			// Applies the starting skin once so the page is styled before any SkinChanged event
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
				// Removing the handler from the static event stops the disposed page from
				// receiving skin changes and lets it be collected.
				GallerySkin.SkinChanged -= new IXVEVO.CUE.Gallery.GallerySkinning.SkinChangedHandler(this.OnSkinChanged);
				if ( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}



		#endregion Zero State, Constructor, and Desposer


		#region fields

		/// <summary>
		/// Used only until Activate replaces it with the caller's state.
		/// </summary>
		private State _State= new State();


		// The Title
		private TitleControl _Title = new TitleControl();

		#endregion fields

		#region My controls

		private GallerySkin local_ISSkin;

		private Button _WelcomeGoOnlineHelp;
		private Button _WelcomeGoOnlineCancel;
		private Button _WelcomeGoOnlineNext;
		public CheckBox	_WelcomeGoOnlineCheckbox;
		private Label	_Text2;
		private Label	_Text1;
		private Label	_Text5;
		private Label	_Text3;
		private PictureBox	_Separator;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion My controls

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._WelcomeGoOnlineHelp = new System.Windows.Forms.Button();
			this._WelcomeGoOnlineCancel = new System.Windows.Forms.Button();
			this._WelcomeGoOnlineNext = new System.Windows.Forms.Button();
			this._WelcomeGoOnlineCheckbox = new System.Windows.Forms.CheckBox();
			this._Text2 = new System.Windows.Forms.Label();
			this._Text1 = new System.Windows.Forms.Label();
			this._Text5 = new System.Windows.Forms.Label();
			this._Text3 = new System.Windows.Forms.Label();
			this._Separator = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			//
			// _WelcomeGoOnlineHelp
			//
			this._WelcomeGoOnlineHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._WelcomeGoOnlineHelp.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._WelcomeGoOnlineHelp.ForeColor = System.Drawing.SystemColors.ControlText;
			this._WelcomeGoOnlineHelp.Location = new System.Drawing.Point(16, 360);
			this._WelcomeGoOnlineHelp.Name = "_WelcomeGoOnlineHelp";
			this._WelcomeGoOnlineHelp.TabIndex = 1;
			this._WelcomeGoOnlineHelp.Click += new System.EventHandler(this._WelcomeGoOnlineHelp_Click);
			//
			// _WelcomeGoOnlineCancel
			//
			this._WelcomeGoOnlineCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._WelcomeGoOnlineCancel.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._WelcomeGoOnlineCancel.Location = new System.Drawing.Point(104, 360);
			this._WelcomeGoOnlineCancel.Name = "_WelcomeGoOnlineCancel";
			this._WelcomeGoOnlineCancel.TabIndex = 2;
			this._WelcomeGoOnlineCancel.Click += new System.EventHandler(this._WelcomeGoOnlineCancel_Click);
			//
			// _WelcomeGoOnlineNext
			//
			this._WelcomeGoOnlineNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._WelcomeGoOnlineNext.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._WelcomeGoOnlineNext.Location = new System.Drawing.Point(488, 360);
			this._WelcomeGoOnlineNext.Name = "_WelcomeGoOnlineNext";
			this._WelcomeGoOnlineNext.TabIndex = 5;
			this._WelcomeGoOnlineNext.Click += new System.EventHandler(this._WelcomeGoOnlineNext_Click);
			//
			// _WelcomeGoOnlineCheckbox
			//
			this._WelcomeGoOnlineCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._WelcomeGoOnlineCheckbox.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._WelcomeGoOnlineCheckbox.Location = new System.Drawing.Point(16, 304);
			this._WelcomeGoOnlineCheckbox.Name = "_WelcomeGoOnlineCheckbox";
			this._WelcomeGoOnlineCheckbox.Size = new System.Drawing.Size(539, 36);
			this._WelcomeGoOnlineCheckbox.TabIndex = 6;
			this._WelcomeGoOnlineCheckbox.CheckedChanged += new System.EventHandler(this._WelcomeGoOnlineCheckbox_CheckedChanged);
			//
			// _Text2
			//
			this._Text2.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._Text2.Location = new System.Drawing.Point(48, 104);
			this._Text2.Name = "_Text2";
			this._Text2.Size = new System.Drawing.Size(480, 64);
			this._Text2.TabIndex = 9;
			//
			// _Text1
			//
			this._Text1.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._Text1.Location = new System.Drawing.Point(32, 72);
			this._Text1.Name = "_Text1";
			this._Text1.Size = new System.Drawing.Size(512, 24);
			this._Text1.TabIndex = 10;
			//
			// _Text5
			//
			this._Text5.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._Text5.Location = new System.Drawing.Point(48, 216);
			this._Text5.Name = "_Text5";
			this._Text5.Size = new System.Drawing.Size(480, 48);
			this._Text5.TabIndex = 13;
			//
			// _Text3
			//
			this._Text3.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._Text3.Location = new System.Drawing.Point(32, 184);
			this._Text3.Name = "_Text3";
			this._Text3.Size = new System.Drawing.Size(520, 23);
			this._Text3.TabIndex = 14;
			//
			// _Separator
			//
			this._Separator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._Separator.Location = new System.Drawing.Point(16, 280);
			this._Separator.Name = "_Separator";
			this._Separator.Size = new System.Drawing.Size(539, 15);
			this._Separator.TabIndex = 15;
			this._Separator.TabStop = false;
			//
			// WelcomeGoOnline
			//
			this.Controls.Add(this._Separator);
			this.Controls.Add(this._Text3);
			this.Controls.Add(this._Text5);
			this.Controls.Add(this._Text1);
			this.Controls.Add(this._Text2);
			this.Controls.Add(this._WelcomeGoOnlineCheckbox);
			this.Controls.Add(this._WelcomeGoOnlineNext);
			this.Controls.Add(this._WelcomeGoOnlineCancel);
			this.Controls.Add(this._WelcomeGoOnlineHelp);
			this.Name = "WelcomeGoOnline";
			this.Size = new System.Drawing.Size(619, 407);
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
			// Only a differently named, non-empty skin replaces the stored one, yet the passed
			// skin is applied in either case.
			if(	local_ISSkin.currentSkinName != skin.currentSkinName
				&& skin.currentSkinName != String.Empty)
				local_ISSkin=skin;

			// get my new skin
			ChangeSkin(skin);
		}

		public void ChangeSkin    (GallerySkin mySkin)
		{
			// Only the WorkAreaScheme attributes are applied, and no images are reloaded here, so
			// the separator keeps the image taken from the starting skin in SetupUI.
			mySkin.setAttributesForAllChildcontrols("WorkAreaScheme", this);

		}


		#endregion ISkinnable members


		#region event handler and UI updator for the various controller states

		private void _WelcomeGoOnlineNext_Click(object sender, System.EventArgs e)
		{

			// The flag is set before the transition is raised, so whatever handles the event
			// already sees the page as going online.
			_State._Online=true;
			TransEventArgs nextArgs;
			// With an existing connection the page skips ahead with connectingNext; otherwise
			// welcomeGoOnlineNext is raised. Both pass the state's path and false as the second
			// argument, where Cancel passes true.
			if(_State._Connected)
			{
				nextArgs = new TransEventArgs( Transitions.connectingNext, false, _State._Path, "");
				Transition(this, nextArgs);
			}
			else
			{
				nextArgs = new TransEventArgs( Transitions.welcomeGoOnlineNext, false, _State._Path, "");
				Transition(this, nextArgs);
			}
		}

		private void _WelcomeGoOnlineCancel_Click(object sender, System.EventArgs e)
		{
			////// tell the model what just happened via the controller
			////// so that it can change sates.
			TransEventArgs cancelArgs = new TransEventArgs( Transitions.welcomeGoOnlineCancel, true, "", "");
			// Cancel passes true and empty strings instead of the state's path.
			Transition(this, cancelArgs);
		}


		private void _WelcomeGoOnlineHelp_Click(object sender, System.EventArgs e)
		{
			PathFind mypath = new PathFind();
			// The help page is located relative to the install directory, one level up in a help
			// folder.
			string PathOfHelp = mypath.GetInstallDir() + @"\..\help\GTEmailWelcome.htm";
			HelpWindow myWin = new HelpWindow(PathOfHelp);
			// ShowDialog blocks until the window closes, so the Dispose call below runs only after
			// the user has finished with it.
			myWin.ShowDialog();
			myWin.Dispose();

		}


		private void _WelcomeGoOnlineCheckbox_CheckedChanged(object sender, System.EventArgs e)
		{
			// With a null resolver, loading does not fetch external resources such as a DTD.
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;

			string path;
			try
			{
				path =_State.GetConfigPath();
				// The file is read from GetConfigOrDefaultFile but saved to the path from
				// GetConfigPath; if either call or the load fails, the change is dropped and
				// nothing is written.
				doc.Load(_State.GetConfigOrDefaultFile());

			}
			catch
			{
				return;
			}
			try
			{
				if (_WelcomeGoOnlineCheckbox.Checked)
				{
					// When the node is missing, SelectSingleNode returns null and setting
					// InnerText throws, which sends control to the catch below that creates the
					// element.
					XmlNode dontShowGoOnline = doc.SelectSingleNode("instantShareConfig/userSettings/dontShowGoOnline");
					dontShowGoOnline.InnerText = "true";
				}
				else
				{
					XmlNode dontShowGoOnline = doc.SelectSingleNode("instantShareConfig/userSettings/dontShowGoOnline");
					dontShowGoOnline.InnerText = "false";
				}
			}
			catch
			{
				// Builds the missing dontShowGoOnline element holding the checkbox value and
				// appends it under userSettings.
				XmlElement dontShowGoOnline = doc.CreateElement("dontShowGoOnline");
				XmlNode toAttachTo = doc.SelectSingleNode("instantShareConfig/userSettings");
				if (_WelcomeGoOnlineCheckbox.Checked)
				{
					dontShowGoOnline.InnerText = "true";
				}
				else
				{
					dontShowGoOnline.InnerText = "false";
				}
				toAttachTo.AppendChild(dontShowGoOnline);
			}
			// The whole document is written back on every check and every uncheck.
			doc.Save(path);		
		}
		#region TransScenario
		/// <summary>
		/// Raised by Next and Cancel to tell the controller which transition the user chose.
		/// </summary>
		public event TransitionEvent Transition;
		#endregion		

		#endregion event handler and UI updator

	}
}
