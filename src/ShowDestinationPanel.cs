/*
 * A WinForms tab page that shows each saved sharing destination as a tile the user can click,
 * double-click or drop files on, and moves the user to other screens by raising the Transition
 * event. Tiles are built from Destinations.xml in the user's local application data folder,
 * sorted, held in destList and placed in rows inside _DestinationsPanel when the page is built,
 * shown or resized. The mouse, drag and context-menu handlers find the tile whose control raised
 * the event by scanning destList. They copy that destination's addresses and name into the shared
 * SessionObject, then ask for the compose, edit or new-destination screen. Delete removes the
 * matching node from the XML file and sets _NewDestination, so the next Activate rebuilds every
 * tile from the file. Activate must supply _SessionObject before any handler that reads it runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Collections;


using IXVEVO.CUE.Utilities.InteropServices.ContextManager;
using IXVEVO.CUE.Windows.Controls.OneVoice;
using System.Data ;
using IXVEVO.CUE.Skinning.OneVoiceSkin;
using IXVEVO.CUE.Gallery.InstantShare;
using System.Diagnostics;
using System.Runtime.InteropServices ;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	/// <summary>
    /// show destination panel
    /// </summary>
    public class ShowDestinationPanel : ISTabPage
	{
        #region "delegates"

        /// <summary>
        /// Static, so one flag is shared by every instance and can be set without a reference to
        /// this page. Activate reads it, copies _SessionObject._From onto each tile whose name
        /// equals _SessionObject._DestinationName, and then clears it.
        /// </summary>
        public static bool NewFromFieldAdded = false;
        public delegate void EmptyDestinationPanelClickDelegate();
        /// <summary>
        /// Signature of the handler that DragDropEventHandler stores in thbDragDropDelegate: the
        /// target destination and the dragged bitmap.
        /// </summary>
        public delegate void ThumbDragDropDelegate ( Destination dest , System.Drawing.Bitmap bitMap  );

        #endregion

        #region private instance variables

        /// <summary>
        /// Outer size of a tile's frame in pixels. ShowDestinations also uses these values as the
        /// tile width and height when it spaces columns and rows.
        /// </summary>
        private const int iDestinationFrameWidth = 121 ;
        private const int iDestinationFrameHeight= 130 ;
        
        /// <summary>
        /// Size shared by a tile's shadow panel and its white outer panel, 4 pixels smaller than
        /// the frame each way. The placeholder tiles use it as their whole size.
        /// </summary>
        private const int iDestinationOuterPanelWidth = 117 ;
        private const int iDestinationOuterPanelHeight = 126 ;
        
        /// <summary>
        /// Picture box for landscape icons, placed at (5, 17). The placeholder tiles reuse this
        /// size and position for their large name label.
        /// </summary>
        private const int iDestinationPicBoxWidth =107 ;
        private const int iDestinationPicBoxHeight=75 ;
        
        /// <summary>
        /// Picture box for portrait icons, placed at (17, 5). Square icons take this width for both
        /// sides.
        /// </summary>
        private const int iDestinationPicBoxPotraitWidth =80 ;
        private const int iDestinationPicBoxPotraitHeight=100 ;
        
        private const int iDestinationPicBoxRelativePotraitLocX = 17;
        private const int iDestinationPicBoxRelativePotraitLocY = 5;

        private const int iDestinationPicBoxRelativeLocX = 5;
        private const int iDestinationPicBoxRelativeLocY = 17;

        /// <summary>
        /// The name label sits 108 pixels down the tile, under the picture area, and measures 106
        /// by 12.
        /// </summary>
        private const int iDestinationLabelRelativeLocX = 0;
        private const int iDestinationLabelRelativeLocY = 108;

        private const int iDestinationNameWidth =106;
        private const int iDestinationNameHeight=12;

        /// <summary>
        /// Position of the tile's menu arrow, on the same line as the name label near the right
        /// edge.
        /// </summary>
        private const int _MenuX = 95;
        private const int _MenuY = 108;

        /// <summary>
        /// Bound of the thumbnail made from a file that is dropped on a tile's picture or name.
        /// </summary>
        private const int ImageDragDropHeight = 100;
        private const int ImageDragDropWidth = 100;

        private const int _ThbShadowSize = 3;

        //global Variable
        private DestinationList destList;
        /// <summary>
        /// Placeholder tiles built by AddExtraPanel and AddCreateNewDestinationPanel. They are kept
        /// apart from destList, so the destination handlers, which scan only destList, never match
        /// them. The EmptyPanel click handlers search this list instead.
        /// </summary>
        private DestinationList emptyList;
        /// <summary>
        /// Cleared, when set, before a double-click opens the compose screen.
        /// </summary>
        private SubTrayImageList SubTrayList ;
        /// <summary>
        /// Index in destList of the tile whose context menu was opened last. _TextModifyMenu_Click
        /// and _TextDeleteMenu_Click act on that tile, so the index only means something until
        /// Activate replaces destList.
        /// </summary>
        private int iDestContextMenuPopUpIndex=0;
       
        /// <summary>
        /// Staging list that CreateDestinations fills and sorts. MoveDestinationCollectionToList
        /// then copies it into destList and empties it.
        /// </summary>
        private ArrayList DestCol ;
        /// <summary>
        /// One ToolTip serves every tile. dest_MouseEnter puts the destination name on whichever
        /// part the pointer entered.
        /// </summary>
        private System.Windows.Forms.ToolTip ToolTip ;

        /// <summary>
        /// Transparent 38 by 38 starburst picture created in code and placed at the top-left corner
        /// of pnlCreateEasyShortcut.
        /// </summary>
        private TransparentLbl NewLabel;

        /// <summary>
        /// File names used by GetDefaultConfigFile: the per-user settings file, and the defaults
        /// file copied in its place when it is missing.
        /// </summary>
        private string _ConfigFile = "hpis_config.xml";
        private string _DefaultFile = "hpis_defaults.xml";

        /// <summary>
        /// Handler supplied through DragDropEventHandler. A later call replaces the earlier
        /// handler.
        /// </summary>
        private ThumbDragDropDelegate thbDragDropDelegate = null;
        #endregion

        #region private Controls
        private System.Windows.Forms.VScrollBar vScrollBar1;
		private IXVEVO.CUE.Windows.Controls.OneVoice.OVContextMenu _TextContextMenu;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel _DestinationsPanel;
		private System.Windows.Forms.MenuItem _TextDeleteMenu;
        private System.Windows.Forms.MenuItem _TextModifyMenu;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.LinkLabel _CreateShortcutLink;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.LinkLabel _TourLink;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _EmailShortcutTitle;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox _TourIcon;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox _CreateShortcutLinkPic;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _DestinationsTitle;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _DestinationsInstruction;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel pnlCreateEasyShortcut;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label lblInstructionEmailShortcuts;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label lblChooseServicefromLeft;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _NewText;
		private System.ComponentModel.Container components = null;

        #endregion

        #region public instance variables
        /// <summary>
        /// Created together with the page. InitializeHeader adds it to Controls, and so does
        /// Activate, because Controls.Clear can empty the page.
        /// </summary>
        private HeaderPanel _HeaderPanel = new HeaderPanel();
        
        /// <summary>
        /// Every navigation from this page raises Transition directly. A handler must therefore be
        /// attached before the user can click; raising an event that has no subscriber throws
        /// NullReferenceException.
        /// </summary>
        public event TransitionEvent Transition;
        /// <summary>
        /// Shared state between screens. Activate sets it, and the click, drag and menu handlers
        /// read and write its fields.
        /// </summary>
        public SessionObject _SessionObject ;
        
        #endregion

		#region method InitializeComponent
		/// <summary>
		/// Designer-style setup. Most sizes, positions, fonts and texts come from this type's
		/// localized resources, and InitializeHeader later replaces the texts. Layout is suspended
		/// while the controls are configured and added, then resumed without forcing a layout pass.
		/// It also wires the Modify (index 0) and Delete (index 1) menu items, the link and picture
		/// clicks, and the page's own Resize to the tile reflow.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ShowDestinationPanel));
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this._DestinationsPanel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
            this._TextContextMenu = new IXVEVO.CUE.Windows.Controls.OneVoice.OVContextMenu();
            this._TextModifyMenu = new System.Windows.Forms.MenuItem();
            this._TextDeleteMenu = new System.Windows.Forms.MenuItem();
            this._CreateShortcutLink = new IXVEVO.CUE.Windows.Controls.LimitedL10N.LinkLabel();
            this._TourLink = new IXVEVO.CUE.Windows.Controls.LimitedL10N.LinkLabel();
            this._EmailShortcutTitle = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
            this._TourIcon = new IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox();
            this._CreateShortcutLinkPic = new IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox();
            this._DestinationsTitle = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
            this._DestinationsInstruction = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
            this.pnlCreateEasyShortcut = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
            this._NewText = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
            this.lblInstructionEmailShortcuts = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
            this.lblChooseServicefromLeft = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
            this.pnlCreateEasyShortcut.SuspendLayout();
            this.SuspendLayout();
            // 
            // vScrollBar1
            // 
            this.vScrollBar1.AccessibleDescription = resources.GetString("vScrollBar1.AccessibleDescription");
            this.vScrollBar1.AccessibleName = resources.GetString("vScrollBar1.AccessibleName");
            this.vScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("vScrollBar1.Anchor")));
            this.vScrollBar1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("vScrollBar1.BackgroundImage")));
            this.vScrollBar1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("vScrollBar1.Dock")));
            this.vScrollBar1.Enabled = ((bool)(resources.GetObject("vScrollBar1.Enabled")));
            this.vScrollBar1.Font = ((System.Drawing.Font)(resources.GetObject("vScrollBar1.Font")));
            this.vScrollBar1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("vScrollBar1.ImeMode")));
            this.vScrollBar1.Location = ((System.Drawing.Point)(resources.GetObject("vScrollBar1.Location")));
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("vScrollBar1.RightToLeft")));
            this.vScrollBar1.Size = ((System.Drawing.Size)(resources.GetObject("vScrollBar1.Size")));
            this.vScrollBar1.TabIndex = ((int)(resources.GetObject("vScrollBar1.TabIndex")));
            this.vScrollBar1.Visible = ((bool)(resources.GetObject("vScrollBar1.Visible")));
            // 
            // _DestinationsPanel
            // 
            this._DestinationsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._DestinationsPanel.AutoScroll = true;
            this._DestinationsPanel.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this._DestinationsPanel.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this._DestinationsPanel.Font = ((System.Drawing.Font)(resources.GetObject("_DestinationsPanel.Font")));
            this._DestinationsPanel.Location = ((System.Drawing.Point)(resources.GetObject("_DestinationsPanel.Location")));
            this._DestinationsPanel.Name = "_DestinationsPanel";
            this._DestinationsPanel.Size = ((System.Drawing.Size)(resources.GetObject("_DestinationsPanel.Size")));
            this._DestinationsPanel.TabIndex = 3;
            // 
            // _TextContextMenu
            // 
            this._TextContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this._TextModifyMenu,
            this._TextDeleteMenu});
            this._TextContextMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_TextContextMenu.RightToLeft")));
            this._TextContextMenu.Popup += new System.EventHandler(this._TextContextMenu_Popup);
            // 
            // _TextModifyMenu
            // 
            this._TextModifyMenu.Enabled = ((bool)(resources.GetObject("_TextModifyMenu.Enabled")));
            this._TextModifyMenu.Index = 0;
            this._TextModifyMenu.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("_TextModifyMenu.Shortcut")));
            this._TextModifyMenu.ShowShortcut = ((bool)(resources.GetObject("_TextModifyMenu.ShowShortcut")));
            this._TextModifyMenu.Text = resources.GetString("_TextModifyMenu.Text");
            this._TextModifyMenu.Visible = ((bool)(resources.GetObject("_TextModifyMenu.Visible")));
            this._TextModifyMenu.Click += new System.EventHandler(this._TextModifyMenu_Click);
            // 
            // _TextDeleteMenu
            // 
            this._TextDeleteMenu.Enabled = ((bool)(resources.GetObject("_TextDeleteMenu.Enabled")));
            this._TextDeleteMenu.Index = 1;
            this._TextDeleteMenu.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("_TextDeleteMenu.Shortcut")));
            this._TextDeleteMenu.ShowShortcut = ((bool)(resources.GetObject("_TextDeleteMenu.ShowShortcut")));
            this._TextDeleteMenu.Text = resources.GetString("_TextDeleteMenu.Text");
            this._TextDeleteMenu.Visible = ((bool)(resources.GetObject("_TextDeleteMenu.Visible")));
            this._TextDeleteMenu.Click += new System.EventHandler(this._TextDeleteMenu_Click);
            // 
            // _CreateShortcutLink
            // 
            this._CreateShortcutLink.Font = ((System.Drawing.Font)(resources.GetObject("_CreateShortcutLink.Font")));
            this._CreateShortcutLink.Image = null;
            this._CreateShortcutLink.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("_CreateShortcutLink.LinkArea")));
            this._CreateShortcutLink.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(31)), ((System.Byte)(52)), ((System.Byte)(73)));
            this._CreateShortcutLink.Location = ((System.Drawing.Point)(resources.GetObject("_CreateShortcutLink.Location")));
            this._CreateShortcutLink.Name = "_CreateShortcutLink";
            this._CreateShortcutLink.Size = ((System.Drawing.Size)(resources.GetObject("_CreateShortcutLink.Size")));
            this._CreateShortcutLink.TabIndex = 5;
            this._CreateShortcutLink.TabStop = true;
            this._CreateShortcutLink.Text = resources.GetString("_CreateShortcutLink.Text");
            this._CreateShortcutLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.CreateShortcut_Click);
            // 
            // _TourLink
            // 
            this._TourLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._TourLink.Font = ((System.Drawing.Font)(resources.GetObject("_TourLink.Font")));
            this._TourLink.Image = null;
            this._TourLink.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this._TourLink.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("_TourLink.LinkArea")));
            this._TourLink.Location = ((System.Drawing.Point)(resources.GetObject("_TourLink.Location")));
            this._TourLink.Name = "_TourLink";
            this._TourLink.Size = ((System.Drawing.Size)(resources.GetObject("_TourLink.Size")));
            this._TourLink.TabIndex = 6;
            this._TourLink.TabStop = true;
            this._TourLink.Text = resources.GetString("_TourLink.Text");
            this._TourLink.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this._TourLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.TourLink_Click);
            // 
            // _EmailShortcutTitle
            // 
            this._EmailShortcutTitle.Font = ((System.Drawing.Font)(resources.GetObject("_EmailShortcutTitle.Font")));
            this._EmailShortcutTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(60)), ((System.Byte)(101)), ((System.Byte)(131)));
            this._EmailShortcutTitle.Image =null;
            this._EmailShortcutTitle.Location = ((System.Drawing.Point)(resources.GetObject("_EmailShortcutTitle.Location")));
            this._EmailShortcutTitle.Name = "_EmailShortcutTitle";
            this._EmailShortcutTitle.Size = ((System.Drawing.Size)(resources.GetObject("_EmailShortcutTitle.Size")));
            this._EmailShortcutTitle.TabIndex = 7;
            this._EmailShortcutTitle.Text = resources.GetString("_EmailShortcutTitle.Text");
            // 
            // _TourIcon
            // 
            this._TourIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._TourIcon.Cursor = System.Windows.Forms.Cursors.Hand;
            this._TourIcon.Location = ((System.Drawing.Point)(resources.GetObject("_TourIcon.Location")));
            this._TourIcon.Name = "_TourIcon";
            this._TourIcon.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_TourIcon.RightToLeft")));
            this._TourIcon.Size = ((System.Drawing.Size)(resources.GetObject("_TourIcon.Size")));
            this._TourIcon.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("_TourIcon.SizeMode")));
            this._TourIcon.TabIndex = 8;
            this._TourIcon.TabStop = false;
            this._TourIcon.Click += new System.EventHandler(this.TourLink_Click);
            // 
            // _CreateShortcutLinkPic
            // 
            this._CreateShortcutLinkPic.Cursor = System.Windows.Forms.Cursors.Hand;
            this._CreateShortcutLinkPic.Location = ((System.Drawing.Point)(resources.GetObject("_CreateShortcutLinkPic.Location")));
            this._CreateShortcutLinkPic.Name = "_CreateShortcutLinkPic";
            this._CreateShortcutLinkPic.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_CreateShortcutLinkPic.RightToLeft")));
            this._CreateShortcutLinkPic.Size = ((System.Drawing.Size)(resources.GetObject("_CreateShortcutLinkPic.Size")));
            this._CreateShortcutLinkPic.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("_CreateShortcutLinkPic.SizeMode")));
            this._CreateShortcutLinkPic.TabIndex = 10;
            this._CreateShortcutLinkPic.TabStop = false;
            this._CreateShortcutLinkPic.Click += new System.EventHandler(this._CreateShortcutLinkPic_Click);
            // 
            // _DestinationsTitle
            // 
            this._DestinationsTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._DestinationsTitle.BackColor = System.Drawing.SystemColors.Window;
            this._DestinationsTitle.Font = ((System.Drawing.Font)(resources.GetObject("_DestinationsTitle.Font")));
            this._DestinationsTitle.Image = null;
            this._DestinationsTitle.Location = ((System.Drawing.Point)(resources.GetObject("_DestinationsTitle.Location")));
            this._DestinationsTitle.Name = "_DestinationsTitle";
            this._DestinationsTitle.Size = ((System.Drawing.Size)(resources.GetObject("_DestinationsTitle.Size")));
            this._DestinationsTitle.TabIndex = 1;
            this._DestinationsTitle.Text = resources.GetString("_DestinationsTitle.Text");
            // 
            // _DestinationsInstruction
            // 
            this._DestinationsInstruction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._DestinationsInstruction.BackColor = System.Drawing.SystemColors.Window;
            this._DestinationsInstruction.Font = ((System.Drawing.Font)(resources.GetObject("_DestinationsInstruction.Font")));
            this._DestinationsInstruction.Image =null;
            this._DestinationsInstruction.Location = ((System.Drawing.Point)(resources.GetObject("_DestinationsInstruction.Location")));
            this._DestinationsInstruction.Name = "_DestinationsInstruction";
            this._DestinationsInstruction.Size = ((System.Drawing.Size)(resources.GetObject("_DestinationsInstruction.Size")));
            this._DestinationsInstruction.TabIndex = 0;
            this._DestinationsInstruction.Text = resources.GetString("_DestinationsInstruction.Text");
            // 
            // pnlCreateEasyShortcut
            // 
            this.pnlCreateEasyShortcut.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlCreateEasyShortcut.AutoScroll = true;
            this.pnlCreateEasyShortcut.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.pnlCreateEasyShortcut.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.pnlCreateEasyShortcut.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(217)), ((System.Byte)(246)));
            this.pnlCreateEasyShortcut.Controls.Add(this._NewText);
            this.pnlCreateEasyShortcut.Controls.Add(this._CreateShortcutLinkPic);
            this.pnlCreateEasyShortcut.Controls.Add(this.lblInstructionEmailShortcuts);
            this.pnlCreateEasyShortcut.Controls.Add(this._CreateShortcutLink);
            this.pnlCreateEasyShortcut.Controls.Add(this._EmailShortcutTitle);
            this.pnlCreateEasyShortcut.Controls.Add(this._TourIcon);
            this.pnlCreateEasyShortcut.Controls.Add(this._TourLink);
            this.pnlCreateEasyShortcut.Font = ((System.Drawing.Font)(resources.GetObject("pnlCreateEasyShortcut.Font")));
            this.pnlCreateEasyShortcut.Location = ((System.Drawing.Point)(resources.GetObject("pnlCreateEasyShortcut.Location")));
            this.pnlCreateEasyShortcut.Name = "pnlCreateEasyShortcut";
            this.pnlCreateEasyShortcut.Size = ((System.Drawing.Size)(resources.GetObject("pnlCreateEasyShortcut.Size")));
            this.pnlCreateEasyShortcut.TabIndex = 11;
            this.pnlCreateEasyShortcut.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlCreateEasyShortcut_Paint);
            // 
            // _NewText
            // 
            this._NewText.BackColor = System.Drawing.Color.White;
            this._NewText.Font = ((System.Drawing.Font)(resources.GetObject("_NewText.Font")));
            this._NewText.Image = null;
            this._NewText.Location = ((System.Drawing.Point)(resources.GetObject("_NewText.Location")));
            this._NewText.Name = "_NewText";
            this._NewText.Size = ((System.Drawing.Size)(resources.GetObject("_NewText.Size")));
            this._NewText.TabIndex = 0;
            this._NewText.Text = resources.GetString("_NewText.Text");
            // 
            // lblInstructionEmailShortcuts
            // 
            this.lblInstructionEmailShortcuts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInstructionEmailShortcuts.Image = null;
            this.lblInstructionEmailShortcuts.Font = ((System.Drawing.Font)(resources.GetObject("lblInstructionEmailShortcuts.Font")));
            this.lblInstructionEmailShortcuts.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(60)), ((System.Byte)(101)), ((System.Byte)(131)));
            this.lblInstructionEmailShortcuts.Location = ((System.Drawing.Point)(resources.GetObject("lblInstructionEmailShortcuts.Location")));
            this.lblInstructionEmailShortcuts.Name = "lblInstructionEmailShortcuts";
            this.lblInstructionEmailShortcuts.Size = ((System.Drawing.Size)(resources.GetObject("lblInstructionEmailShortcuts.Size")));
            this.lblInstructionEmailShortcuts.TabIndex = 13;
            this.lblInstructionEmailShortcuts.Text = resources.GetString("lblInstructionEmailShortcuts.Text");
            // 
            // lblChooseServicefromLeft
            // 
            this.lblChooseServicefromLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblChooseServicefromLeft.BackColor = System.Drawing.SystemColors.Window;
            this.lblChooseServicefromLeft.Font = ((System.Drawing.Font)(resources.GetObject("lblChooseServicefromLeft.Font")));
            this.lblChooseServicefromLeft.Image =null;
            this.lblChooseServicefromLeft.Location = ((System.Drawing.Point)(resources.GetObject("lblChooseServicefromLeft.Location")));
            this.lblChooseServicefromLeft.Name = "lblChooseServicefromLeft";
            this.lblChooseServicefromLeft.Size = ((System.Drawing.Size)(resources.GetObject("lblChooseServicefromLeft.Size")));
            this.lblChooseServicefromLeft.TabIndex = 12;
            this.lblChooseServicefromLeft.Text = resources.GetString("lblChooseServicefromLeft.Text");
            // 
            // ShowDestinationPanel
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.lblChooseServicefromLeft);
            this.Controls.Add(this.pnlCreateEasyShortcut);
            this.Controls.Add(this._DestinationsPanel);
            this.Controls.Add(this._DestinationsInstruction);
            this.Controls.Add(this._DestinationsTitle);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "ShowDestinationPanel";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.Resize += new System.EventHandler(this._DestinationsPanel_Resize);
            this.Load += new System.EventHandler(this.ShowDestinationPanel_Load);
            this.pnlCreateEasyShortcut.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		#region method ShowDestinationPanel - constructor
		/// <summary>
		/// The order matters. InitializeComponent creates the controls that every later step uses,
		/// and NewLabel needs pnlCreateEasyShortcut. InitializeDestinationPanel reads
		/// Destinations.xml and places the tiles at once, so a new page shows the saved
		/// destinations before Activate is ever called.
		/// </summary>
		public ShowDestinationPanel()
		{
            Trace.WriteLine ( "ShowDestinationPanel:  Constructor") ;
            // Trace.IndentLevel is static and shared by all Trace output in the process. The tour
            // and demo launchers set it to 3 and then back to 2.
            Trace.IndentLevel = 2;
								
			InitializeComponent();
            InitializeTransparentNewLabel();

            InitializeHeader();
            InitializeDestinationPanel();
		}
		#endregion


        /// <summary>
        /// Builds the starburst label in code and adds it last to pnlCreateEasyShortcut. A control
        /// added last sits at the back of its parent's z-order, beneath the designer children added
        /// before it.
        /// </summary>
        private void InitializeTransparentNewLabel()
        {
            NewLabel = new TransparentLbl();
            NewLabel.BackColor = Color.Transparent;
            NewLabel.Visible = true;
            NewLabel.TabStop = false;
            NewLabel.ImageAlign = ContentAlignment.TopLeft;
            NewLabel.Location = new System.Drawing.Point(0, 0);
            NewLabel.Size = new System.Drawing.Size(38, 38);

            // The skin looks the picture up by its relative ID. The cast to Bitmap throws if the
            // skin hands back some other kind of Image.
            NewLabel.Image = (Bitmap)IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetBitmapByID(
                   "is\\is-starburst.png");
            NewLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            pnlCreateEasyShortcut.Controls.Add(NewLabel);
        }


        #region method InitializeHeader
        /// <summary>
        /// Replaces the resource texts with strings from the shared string table, takes the link
        /// colours from the skin, loads three skin pictures and adds the header panel. Activate
        /// calls it each time the page is shown, so text and colours follow the current resources
        /// and skin.
        /// </summary>
        private void InitializeHeader()
        {
            Trace.WriteLine ( "ShowDestinationPanel:  InitializeHeader") ;
                        
            this._DestinationsTitle.Text = _isResources.StringResourceManager.GetString("Shrek-LabelShare");
            this._DestinationsInstruction.Text = _isResources.StringResourceManager.GetString ("Shrek-InstructionWelcome");
            this._HeaderPanel._TitleLabel.Text = _isResources.StringResourceManager.GetString ("WelcomeHeaderc");

            this._CreateShortcutLink.Text = _isResources.StringResourceManager.GetString ("Shrek-BtnNewShortcut");
            
            // Overrides the fixed link colour set in InitializeComponent with the skin's Color3
            // entry. The tour link below uses the same entry.
            this._CreateShortcutLink.LinkColor = Skin.GetColor("Color3");

            this._TourLink.Text = _isResources.StringResourceManager.GetString ("Shrek-TakeTheTour");
            this._TourLink.LinkColor = Skin.GetColor("Color3");
            this._EmailShortcutTitle.Text = _isResources.StringResourceManager.GetString ("Shrek-InstructionEasilySharePhotos2");
            this.lblInstructionEmailShortcuts.Text = _isResources.StringResourceManager.GetString ("Shrek-InstructionEmailShortcuts");
            this.lblChooseServicefromLeft.Text = _isResources.StringResourceManager.GetString("Shrek-LabelChooseServicefromLeft");
            
            this._TextDeleteMenu.Text = _isResources.StringResourceManager.GetString ("Shrek-BtnDeleteShortcut");
            this._TextModifyMenu.Text = _isResources.StringResourceManager.GetString ("Shrek-LabelModifyDestination");
            this._NewText.Text = _isResources.StringResourceManager.GetString ("Shrek-InstructionEasilySharePhotosNew");

            //load images
            try
            {
                // All three pictures load inside one try block. If one fails, the lines after it
                // are skipped: a missing shortcut picture also leaves the tour icon empty. The
                // failure itself is swallowed.
                this._CreateShortcutLinkPic.Image = (Bitmap)IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetBitmapByID(
                    "is\\is-shortcutimage.png");
                // Raises the shortcut picture and _NewText above the other children of
                // pnlCreateEasyShortcut, NewLabel included.
                this._CreateShortcutLinkPic.BringToFront ();
                this._NewText.BringToFront();
                this._TourIcon.Image = (Bitmap)IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetBitmapByID("is\\is-tourarrow.png");
            }
            catch{}

            // Adding the header here and again in Activate keeps it on the page after
            // Controls.Clear.
            this.Controls.Add(this._HeaderPanel) ; 
        }
        #endregion 

        #region method InitializeDestinationPanel
        /// <summary>
        /// destList must exist before CreateDestinations runs, because that method appends the
        /// loaded tiles to it at its end. The tooltip must exist before the pointer can reach a
        /// tile, since dest_MouseEnter writes to it.
        /// </summary>
        private void InitializeDestinationPanel()
        {
            Trace.WriteLine ( "ShowDestinationPanel:  InitializeDestinationPanel") ;

            // Create the Destination List.
            destList = new DestinationList() ;
            emptyList = new DestinationList() ;

            // Initalizes Tool-Tip for different controls in the Destination Panel.
            this.ToolTip = new System.Windows.Forms.ToolTip () ;

            // Create the Destinations and Show them
            CreateDestinations() ;

            ShowDestinations();
        }
        #endregion

        // **************************************************************************
        #region method Activate
        public override void Activate(ref SessionObject so)
		{
            //Activate is called whenever this screen is shown.
            Trace.WriteLine ( "ShowDestinationPanel:  Activate:") ;

			// Every handler on this page reads _SessionObject, so the session must be stored here
			// before the page takes input.
			_SessionObject = so;
            this._HeaderPanel.SessionObj = this._SessionObject;
            
            _SessionObject.SetHelpPath("GTShowDestinations.htm");

            // _NewDestination is true after Delete and after the create and edit paths. It forces
            // a full reload, so the tiles match Destinations.xml again.
            if ( so._NewDestination == true )
            {
                
                // This empties the page itself, not only the tile area. That is why the designer
                // controls and the header are added back at the end of this method.
                Controls.Clear();
                this._DestinationsPanel.Controls.Clear() ;
                // destList is replaced before CreateDestinations appends the reloaded tiles;
                // otherwise old and new tiles would both be listed. emptyList is left as it is.
                destList = new DestinationList();
                CreateDestinations();
                // Reset so the next Activate reuses these tiles rather than reading the file
                // again. CreateDestinations catches its own errors, so this line runs even when
                // the read failed.
                so._NewDestination = false ;
            }

            // Runs on every Activate, whether or not the tiles were reloaded. It places the tiles
            // for the current panel width and scrolls the area back to the top.
            ShowDestinations();
            InitializeHeader();

            // Applies a sender address chosen on another screen to each tile whose name matches
            // _DestinationName in a case-sensitive comparison. Only the tile in memory changes;
            // Destinations.xml is not written here.
            if ( NewFromFieldAdded == true )
            {
                for ( int i = 0 ; i < destList.Count ; i ++ )
                {
                    if ( string.Compare ( destList[i].lblDestinationName.Text , _SessionObject._DestinationName ) == 0 )
                    {
                        destList[i].strMyEmailAdd = _SessionObject._From ;
                    }
                }
                
                NewFromFieldAdded = false ;
           }

            
            // Puts back the page's controls, which Controls.Clear removed when the tiles were
            // reloaded.
            this.Controls.Add (this._DestinationsPanel) ;
            this.Controls.Add (this.pnlCreateEasyShortcut) ;
            this.Controls.Add (this._DestinationsTitle) ;
            this.Controls.Add (this._DestinationsInstruction) ;
            this.Controls.Add (this.lblChooseServicefromLeft) ;
            this.Controls.Add (this._HeaderPanel) ; 

		} // End Activate
		#endregion
        // **************************************************************************
        #region method Dispose
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only when disposing is true. The base
			// Control.Dispose then disposes the child controls.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
        // **************************************************************************
        #region method createDestinations
        private void CreateDestinations()
        {
            
            // Turns every Destination element of Destinations.xml into a tile. It sizes and
            // colours the frame, shadow panel, outer panel, picture, name label and menu arrow,
            // wires their events, and fills the fields from the child elements. The tiles are then
            // sorted with DestinationComparer and appended to destList. Any exception, such as a
            // missing or malformed file, is only traced. A failure before the sort leaves destList
            // without any tile from this read.
            Trace.WriteLine ( "ShowDestinationPanel:  CreateDestinations") ;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external references in the document, such as a DTD, are not
                // fetched while it loads.
                xmlDoc.XmlResolver = null;
                
                ContextManager cm = new ContextManager ();
                cm.ContextID = null;

                string strPath = cm.GetPath ( MacroStrings.UserLocalAppDataDir )  ;
                
                // Load throws when the file is missing or not well-formed, and control then goes
                // straight to the catch at the end.
                xmlDoc.Load ( strPath + @"\Destinations.xml") ;
                	
                // A fresh staging list for this read, created only once Load has succeeded.
                DestCol = new ArrayList();

                if ( xmlDoc != null )
                {
                    #region read dest xml
                    XmlNodeList destNodeList ;
                    XmlNode nodeRoot = xmlDoc.DocumentElement;

                    // The descendant axis finds Destination elements at any depth under the root,
                    // not only its direct children.
                    destNodeList = nodeRoot.SelectNodes ( "descendant::Destination" );
                    foreach ( XmlNode node in destNodeList )
                    {
                        Destination dest = new Destination () ;
                        dest.frame.Width = iDestinationFrameWidth ;
                        dest.frame.Height = iDestinationFrameHeight ;
                        dest.frame.BackColor = Skin.GetColor("Grey5");

                        dest.shadowPanel.Width = iDestinationOuterPanelWidth + 0;
                        dest.shadowPanel.Height = iDestinationOuterPanelHeight + 0 ;
                        dest.shadowPanel.Location = new Point ( 7 , 7 );
                        dest.shadowPanel.BorderStyle = System.Windows.Forms.BorderStyle.None ;
                        dest.shadowPanel.BackColor = Skin.GetColor("Grey10");
                        // The same enter and leave handlers go on the shadow panel, outer panel,
                        // picture, name label and menu arrow. Highlight and tooltip therefore
                        // follow the pointer over any of those parts. The handlers find the tile
                        // by comparing sender with each part of every tile.
                        dest.shadowPanel.MouseEnter += new System.EventHandler(this.dest_MouseEnter);
                        dest.shadowPanel.MouseLeave +=new System.EventHandler(this.dest_MouseLeave);
                        
                        dest.outerPanel.Width = iDestinationOuterPanelWidth ;
                        dest.outerPanel.Height = iDestinationOuterPanelHeight ;
                        dest.outerPanel.BackColor = Skin.GetColor("White");
                        dest.outerPanel.Location = new Point( 2 , 2 );
                        // The outer panel, picture and name label all accept drops and share the
                        // DragEnter and DragLeave handlers, but each has its own DragDrop. A drop
                        // on the outer panel forwards the dragged bitmap; a drop on the picture or
                        // name builds a thumbnail from the file.
                        dest.outerPanel.AllowDrop = true ;
                        dest.outerPanel.BorderStyle = System.Windows.Forms.BorderStyle.None ;
                        dest.outerPanel.DoubleClick +=new System.EventHandler(this.dest_outerPanel_DoubleClick);
                        dest.outerPanel.DragEnter +=new System.Windows.Forms.DragEventHandler(this.pnlDestinationHolder1_DragEnter);
                        dest.outerPanel.DragLeave +=new System.EventHandler(this.pnlDestinationHolder1_DragLeave);
                        dest.outerPanel.DragDrop +=new System.Windows.Forms.DragEventHandler(this.outerPanel_DragDrop);
                        // MouseDown separates the buttons. The right button opens the Modify and
                        // Delete menu; any other button opens the edit screen.
                        dest.outerPanel.MouseDown +=new System.Windows.Forms.MouseEventHandler(this.outerPanel_MouseDown);
                        dest.outerPanel.MouseEnter += new System.EventHandler(this.dest_MouseEnter);
                        dest.outerPanel.MouseLeave +=new System.EventHandler(this.dest_MouseLeave);
                        
                        dest.picDestIcon.AllowDrop = true ;
                        dest.picDestIcon.BorderStyle = System.Windows.Forms.BorderStyle.None ;
                        dest.picDestIcon.DoubleClick +=new System.EventHandler(this.dest_picDestIcon_DoubleClick);
                        dest.picDestIcon.DragEnter +=new System.Windows.Forms.DragEventHandler(this.pnlDestinationHolder1_DragEnter);
                        dest.picDestIcon.DragLeave +=new System.EventHandler(this.pnlDestinationHolder1_DragLeave);
                        dest.picDestIcon.DragDrop +=new System.Windows.Forms.DragEventHandler(this.picDestIcon_DragDrop);
                        dest.picDestIcon.MouseEnter += new System.EventHandler(this.dest_MouseEnter);
                        dest.picDestIcon.MouseDown +=new System.Windows.Forms.MouseEventHandler(this.picDestIcon_MouseDown);
                        dest.picDestIcon.MouseLeave +=new System.EventHandler(this.dest_MouseLeave);
                        
                        dest.lblDestinationName.AllowDrop = true ;
                        dest.lblDestinationName.Width = iDestinationNameWidth ;
                        dest.lblDestinationName.Height = iDestinationNameHeight;
                        dest.lblDestinationName.Location = new System.Drawing.Point ( iDestinationLabelRelativeLocX , iDestinationLabelRelativeLocY );
                        dest.lblDestinationName.DoubleClick +=new System.EventHandler(this.dest_lblDestinationName_DoubleClick);
                        dest.lblDestinationName.DragEnter +=new System.Windows.Forms.DragEventHandler(this.pnlDestinationHolder1_DragEnter);
                        dest.lblDestinationName.DragLeave +=new System.EventHandler(this.pnlDestinationHolder1_DragLeave);
                        dest.lblDestinationName.DragDrop +=new System.Windows.Forms.DragEventHandler(this.lblDestinationName_DragDrop);
                        dest.lblDestinationName.MouseEnter += new System.EventHandler(this.dest_MouseEnter);
                        dest.lblDestinationName.MouseDown +=new System.Windows.Forms.MouseEventHandler(this.lblDestinationName_MouseDown);
                        dest.lblDestinationName.MouseLeave +=new System.EventHandler(this.dest_MouseLeave);
                        
                        dest.menu.Location = new System.Drawing.Point (_MenuX,_MenuY);
                        dest.menu.Image = (Bitmap) Skin.GetBitmapByID("mi\\mi-thumbArrow.png", true );
                        dest.menu.MouseEnter += new System.EventHandler(this.dest_MouseEnter);
                        dest.menu.MouseLeave +=new System.EventHandler(this.dest_MouseLeave);
                        // Clicking the arrow opens the same context menu as a right click,
                        // anchored near the tile's lower-right corner.
                        dest.menu.Click += new System.EventHandler(this.menu_Click);

                        // Child elements are matched by name. Names not listed below are ignored,
                        // and a missing element leaves its field as the Destination constructor
                        // set it.
                        XmlNodeList destSetNodeList = node.ChildNodes;
                        foreach ( XmlNode nodeDestSetting in destSetNodeList )
                        {
                            switch ( nodeDestSetting.Name )
                            {
                                case "Destination_Name" :
                                    // This text serves as the tile's key. Activate,
                                    // _TextDeleteMenu_Click and the tooltip all go by it.
                                    dest.lblDestinationName.Text = nodeDestSetting.InnerText;
                                    dest.lblDestinationName.Font = new Font ( "Arial", 8, FontStyle.Regular );
                                    break ;
								
                                case "Path" :
                                {
                                    // strIconPath keeps the path from the file unless that picture
                                    // cannot be used. In that case it is replaced below by the
                                    // skin's full path to the generic person icon.
                                    dest.strIconPath = nodeDestSetting.InnerText ;
                                    Image imgLoad = null;
                                    string strIcon = null;

                                    if ( System.IO.File.Exists ( nodeDestSetting.InnerText ) )
                                    {
                                        // A file that is no readable image gets the generic icon,
                                        // as a missing one does.
                                        try
                                        {
                                            imgLoad = Image.FromFile( nodeDestSetting.InnerText );
                                            strIcon = dest.strIconPath;
                                        }
                                        catch ( Exception xe )
                                        {
                                            Trace.WriteLine ( xe.Message.ToString() ) ;
                                        }
                                    }
                                
                                    // Reached both when the path does not exist and when
                                    // Image.FromFile threw.
                                    if ( imgLoad == null )
                                    {
                                        strIcon = "is\\is-PhotoBoxPerson.png";
                                        imgLoad = (Bitmap) Skin.GetBitmapByID( "is\\is-PhotoBoxPerson.png");
                                        dest.strIconPath = Skin.GetFullPathForBitmapID(strIcon);
                                    }
                                    
                                    // The picture box shape follows the picture's shape. A 640 by
                                    // 480 picture is landscape and gets a 107 by 75 box at (5,
                                    // 17). A 480 by 640 picture gets 80 by 100 at (17, 5). A 500
                                    // by 500 picture gets 80 by 80 at (17, 17).
                                    if ( imgLoad.Width > imgLoad.Height ) //Landscape.
                                    {
                                        dest.picDestIcon.Location = new System.Drawing.Point ( iDestinationPicBoxRelativeLocX , 
                                            iDestinationPicBoxRelativeLocY);

                                        dest.picDestIcon.Width = iDestinationPicBoxWidth ;
                                        dest.picDestIcon.Height = iDestinationPicBoxHeight ;

                                        // The thumbnail format is the text after the last dot,
                                        // upper-cased: C:\pics\a.jpg gives JPG and the generic
                                        // icon gives PNG. With no dot, LastIndexOf returns -1, so
                                        // the whole path is used. Height is passed before width,
                                        // and Image.FromStream reads the stream that
                                        // CreateThumbNail returns.
                                        dest.picDestIcon.Image = (Image.FromStream(CommonFunctions.CreateThumbNail(imgLoad, strIcon.Substring(strIcon.LastIndexOf(".")+1).ToUpper(),dest.picDestIcon.Height,dest.picDestIcon.Width)));
                                    }
                                    else if ( imgLoad.Width == imgLoad.Height ) //Square.
                                    {
                                        dest.picDestIcon.Location = new System.Drawing.Point ( iDestinationPicBoxRelativePotraitLocX ,
                                             iDestinationPicBoxRelativePotraitLocX );
                                        dest.picDestIcon.Width = iDestinationPicBoxPotraitWidth ;
                                        dest.picDestIcon.Height = iDestinationPicBoxPotraitWidth ;
										dest.picDestIcon.Image = (Image.FromStream(CommonFunctions.CreateThumbNail(imgLoad, strIcon.Substring(strIcon.LastIndexOf(".")+1).ToUpper(),dest.picDestIcon.Height,dest.picDestIcon.Width)));
                                    }
                                    else //Potrait.
                                    {
                                        dest.picDestIcon.Location = new System.Drawing.Point ( iDestinationPicBoxRelativePotraitLocX ,
                                                iDestinationPicBoxRelativePotraitLocY  );
                                        
                                        dest.picDestIcon.Width = iDestinationPicBoxPotraitWidth ; 
                                        dest.picDestIcon.Height = iDestinationPicBoxPotraitHeight ;

										dest.picDestIcon.Image = (Image.FromStream(CommonFunctions.CreateThumbNail(imgLoad, strIcon.Substring(strIcon.LastIndexOf(".")+1).ToUpper(),dest.picDestIcon.Height,dest.picDestIcon.Width)));
                                    }

                                    // The picture read from the icon file is released; the skin's
                                    // generic picture is not ours to dispose.
                                    if ( strIcon == dest.strIconPath )
                                    {
                                        imgLoad.Dispose();
                                    }
                                    break;
                                }

                                case "Email_Addresses":
                                    // Each child element holds one address, and they are joined
                                    // with '#' in document order, so children a, b and c give
                                    // a#b#c. The first address is stored on its own only while the
                                    // field is still null.
                                    XmlNodeList EmailNodeList = nodeDestSetting.ChildNodes;
                                    foreach ( XmlNode EmailNode in EmailNodeList )
                                    {
                                        if ( dest.strEmailAddresses == null )
                                        {
                                            dest.strEmailAddresses = EmailNode.InnerText ;
                                        }
                                        else
                                        {
                                            dest.strEmailAddresses = dest.strEmailAddresses +  "#" + EmailNode.InnerText;
                                        }
                                    }
                                    break ;

                                case "From" :
                                    dest.strMyEmailAdd = nodeDestSetting.InnerText ;
                                    break ;

                                case "Subject" :
                                    dest.strSubject = nodeDestSetting.InnerText ;
                                    break;

                                case "Message" :
                                    dest.strMessage = nodeDestSetting.InnerText ;
                                    break ;
								
                                case "Destination_Index" :
                                    dest.strDestination_Index = nodeDestSetting.InnerText ;
                                    break ;
                            }
                        }

                        DestCol.Add ( dest );
                    }

                    // Sorting happens only once every tile is read. destList order, screen order
                    // and iDestContextMenuPopUpIndex therefore all refer to the sorted order.
                    DestCol.Sort ( new DestinationComparer ( SortDirection.Ascending ) );
					
                    MoveDestinationCollectionToList();
                    #endregion
                }
            }

            catch ( Exception xe )
            {
                Trace.WriteLine ( "Exception:  ShowDestinationPanel.cs -- CreateDestinations" );
                Trace.WriteLine ( xe.Message.ToString() ) ;                
            }
        }
        #endregion
        // **************************************************************************
        #region method MoveDestinationCollectionToList
        private void MoveDestinationCollectionToList()
        {
            // Appends rather than replaces, so it depends on destList being new or empty;
            // otherwise tiles would be duplicated. Clearing DestCol afterwards drops the staging
            // references.
            for ( int iLoop = 0 ; iLoop < DestCol.Count ; iLoop ++ )
            {
                this.destList.Add((Destination)DestCol[iLoop]);
            }
            DestCol.Clear();
        }
        #endregion
        // **************************************************************************
        #region method ShowDestinations
        private int iEmptyPanelCount = 0;
        /// <summary>
        /// Lays the tiles out left to right, starting a new row when a tile would end past the tile
        /// area's width minus 16. Columns start at x = 8 + col * 127, which is 121 wide plus a 6
        /// gap. Rows start at y = 7 + row * 137, which is 130 high plus 7. With a 400-pixel panel
        /// the limit is 384: tiles go at x 8, 135 and 262 (262 + 121 = 383), and the fourth would
        /// reach 510, so it moves to x 8, y 144.
        /// </summary>
        private void ShowDestinations()
        {
            Trace.WriteLine ( "ShowDestinationPanel:  ShowDestinations") ;

            int x, y ;
            int rowCount  = 0 ;
            int colCount = 0 ;

            int DestinationDistanceX = 8 ;
            int DestinationDistanceY = 7 ;
            int DestinationWidth = iDestinationFrameWidth ;
            int DestinationGapX = 6 ;
            int DestinationHeight = iDestinationFrameHeight ;
            int DestinationGapY = 7;
            x = 0 ; y = 0 ;
            
            // Scroll back to the top first. In an auto-scrolling panel, child locations are
            // measured from the visible area, so tiles placed while scrolled would be shifted by
            // the scroll amount.
            _DestinationsPanel.AutoScrollPosition = new Point(0,0);

            for ( int iLoop = 0 ; iLoop < destList.Count ; iLoop ++ )
            {
                x = DestinationDistanceX + (colCount * (DestinationWidth + DestinationGapX)) ;
                
                // In a panel narrower than 145 pixels, even the first column fails this test.
                // Every tile then starts a new row, and the first tile already sits on row 1 at y
                // 144.
                if ( x + DestinationWidth > _DestinationsPanel.Width - 16 )
                {
                    //Change for each new line.
                    rowCount ++ ;
                    x = DestinationDistanceX ;
                    // colCount becomes 1, not 0, because the tile that moved to the new row takes
                    // its column 0.
                    colCount = 1 ;
                }
                else
                {
                    colCount ++;
                }
                y = DestinationDistanceY + ( rowCount * ( DestinationHeight + DestinationGapY ) );

                destList[iLoop].frame.Location = new System.Drawing.Point ( x , y );
                _DestinationsPanel.Controls.Add(destList[iLoop].frame);
            }
        }
        #endregion
        #region method AddExtraPanel
        /// <summary>
        /// Builds a placeholder tile with no picture. A sunken name label fills the picture area
        /// and shows the string-table text for label. name becomes the label's Name, which the
        /// EmptyPanel click handlers test. Position comes only from _row and _col: xPos and yPos
        /// are overwritten, and the row and column changes stay local because the parameters are
        /// passed by value.
        /// </summary>
        private void AddExtraPanel ( int xPos , int yPos , int _row , int _col , string label ,string name )
        {
            Trace.WriteLine ( "ShowDestinationPanel:  AddExtraPanel") ;

            int DestinationDistanceX = 15 ;
            int DestinationDistanceY = 10 ;
            int DestinationDistanceXX = 10 ;
            int DestinationDistanceYY = 10 ;
            int DestinationWidth = iDestinationOuterPanelWidth ;
            int DestinationHeight= iDestinationOuterPanelHeight ;

            // Example for column 2 in a 400-pixel panel: xPos = 15 + 2 * 127 = 269. Since 269 + 15
            // = 284 is within 384, the tile stays on _row, with yPos = 10 + _row * 136.
            xPos = DestinationDistanceX + ( _col * ( DestinationWidth + DestinationDistanceXX ) );
            
            if ( xPos + DestinationDistanceX > _DestinationsPanel.Width - 16 )
            {
                //Change for each new line.
                _row ++ ;
                xPos = DestinationDistanceX ;
                _col = 1 ;
            }
            else
            {
                _col ++;
            }
            yPos = DestinationDistanceY + ( _row * ( DestinationHeight + DestinationDistanceYY ) );

            Destination dest = new Destination ();
            dest.outerPanel.Location = new Point ( xPos , yPos );
            dest.outerPanel.Width = iDestinationOuterPanelWidth ;
            dest.outerPanel.Height = iDestinationOuterPanelHeight ;
            dest.outerPanel.BorderStyle = BorderStyle.FixedSingle;
            dest.lblDestinationName.Width = iDestinationPicBoxWidth;
            dest.lblDestinationName.Height = iDestinationPicBoxHeight ;
            dest.lblDestinationName.Location = new Point ( iDestinationPicBoxRelativeLocX , iDestinationPicBoxRelativeLocY );
            dest.lblDestinationName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D ;
            dest.lblDestinationName.Font =new Font ( "Arial", 9.75f, FontStyle.Regular);
            // A zero-sized picture box keeps the placeholder from showing any icon.
            dest.picDestIcon.Width = 0 ;
            dest.picDestIcon.Height = 0 ;
            
            dest.lblDestinationName.Text = _isResources.StringResourceManager.GetString(label);
            dest.lblDestinationName.Name = name ;

            // Only click handlers are wired, so placeholders get no drag, double-click, hover or
            // menu handling.
            dest.outerPanel.Click += new System.EventHandler(this.EmptyPanel_OuterPanel_Click);            
            dest.lblDestinationName.Click +=new System.EventHandler(this.EmptyPanel_Label_Click);

            dest.menu.Visible = false;
            
            emptyList.Add ( dest );
            _DestinationsPanel.Controls.Add ( dest.outerPanel );
        }
        #endregion
        
         #region method AddCreateNewDestinationPanel
        /// <summary>
        /// Follows the same placement rules as AddExtraPanel, with no border and always the
        /// new-destination text. It sets no Name, so which EmptyPanel branch it reaches depends on
        /// the name the Destination constructor gives its label.
        /// </summary>
        private void AddCreateNewDestinationPanel ( int xPos , int yPos , int _row , int _col )
        {
            Trace.WriteLine ( "ShowDestinationPanel:  AddCreateNewDestinationPanel") ;

            int DestinationDistanceX = 15 ;
            int DestinationDistanceY = 10 ;
            int DestinationDistanceXX = 10 ;
            int DestinationDistanceYY = 10 ;
            int DestinationWidth = iDestinationOuterPanelWidth ;
            int DestinationHeight= iDestinationOuterPanelHeight ;

            xPos = DestinationDistanceX + ( _col * ( DestinationWidth + DestinationDistanceXX ) );
            
            if ( xPos + DestinationDistanceX > _DestinationsPanel.Width - 16 )
            {
                //Change for each new line.
                _row ++ ;
                xPos = DestinationDistanceX ;
                _col = 1 ;
            }
            else
            {
                _col ++;
            }
            yPos = DestinationDistanceY + ( _row * ( DestinationHeight + DestinationDistanceYY ) );

            Destination dest = new Destination ();
            dest.outerPanel.Location = new Point ( xPos , yPos );
            dest.outerPanel.Width = iDestinationOuterPanelWidth ;
            dest.outerPanel.Height = iDestinationOuterPanelHeight ;
            dest.outerPanel.BorderStyle = BorderStyle.None;
            dest.lblDestinationName.Width = iDestinationPicBoxWidth;
            dest.lblDestinationName.Height = iDestinationPicBoxHeight ;
            dest.lblDestinationName.Location = new Point ( iDestinationPicBoxRelativeLocX , iDestinationPicBoxRelativeLocY );
            dest.lblDestinationName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D ;
            dest.lblDestinationName.Font =new Font ( "Arial", 9.75f, FontStyle.Regular);
            dest.picDestIcon.Width = 0 ;
            dest.picDestIcon.Height = 0 ;
            
            
            dest.lblDestinationName.Text = _isResources.StringResourceManager.GetString("Shrek-BtnNewDestination");          
           
            dest.outerPanel.Click += new System.EventHandler(this.EmptyPanel_OuterPanel_Click);
            
            dest.lblDestinationName.Click +=new System.EventHandler(this.EmptyPanel_Label_Click);

            dest.menu.Visible = false;

            emptyList.Add ( dest );
            _DestinationsPanel.Controls.Add ( dest.outerPanel );
        }
        #endregion


        

		/// <summary>
		/// This overload of ShowComposeEmailScreen copies nothing from the tile into the session. A
		/// double-click, however, follows a MouseDown, and the left-button branch of that event has
		/// already copied this tile's addresses and name through ShowEditDestinationScreen.
		/// </summary>
		private void dest_outerPanel_DoubleClick ( object sender , System.EventArgs e )
        {
           
                if ( SubTrayList != null )
                    SubTrayList.Clear();

                for ( int i = 0 ; i < destList.Count ; i ++ )
                {
                    if ( destList[i].outerPanel == sender )
                    {			
                        ShowComposeEmailScreen ( destList[i] ) ;
                    }
                }
            
        }

        #region mehod dest_picDestIcon_DoubleClick
        /// <summary>
        /// Counterpart for the picture, relying on the same earlier MouseDown for the session
        /// contents.
        /// </summary>
        private void dest_picDestIcon_DoubleClick(object sender, System.EventArgs e)
        {            
                if ( SubTrayList != null )
                    SubTrayList.Clear();
                                
                for ( int i = 0 ; i < destList.Count ; i++ )
                {
                    if (destList[i].picDestIcon == sender)
                    {
                        ShowComposeEmailScreen ( destList [i] ) ;
                    }
                }
           
        } 
        #endregion
		/// <summary>
		/// Counterpart for the name label, relying on the same earlier MouseDown for the session
		/// contents.
		/// </summary>
		private void dest_lblDestinationName_DoubleClick ( object sender , System.EventArgs e  )
        {
            
                if ( SubTrayList != null )
                    SubTrayList.Clear();
                                 			
                for ( int i = 0 ; i < destList.Count ; i ++ )
                {
                    if ( destList[i].lblDestinationName == sender )
                    {			
                        ShowComposeEmailScreen ( destList[i] ) ;
                    }
                }
            
        }


        #region mehod pnlDestinationHolder1_DragEnter
        /// <summary>
        /// Highlights the tile under the drag with Color8, whichever of its five parts raised the
        /// event.
        /// </summary>
        private void pnlDestinationHolder1_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {            
            for ( int i = 0 ; i < destList.Count ; i ++ )
            {
                if ( destList[i].outerPanel == sender || destList[i].lblDestinationName == sender
                    || destList[i].picDestIcon == sender || destList[i].menu == sender
                    || destList[i].shadowPanel == sender)
                {
                    destList[i].outerPanel.BackColor = Skin.GetColor("Color8");
                }
            }
            // Only a file list can be dropped: the drop handlers read the dropped paths.
            if ( e.Data.GetDataPresent ( System.Windows.Forms.DataFormats.FileDrop ) )
            {
                e.Effect = System.Windows.Forms.DragDropEffects.Copy;
            }
            else
            {
                e.Effect = System.Windows.Forms.DragDropEffects.None;
            }
        }
        #endregion

        #region mehod pnlDestinationHolder1_DragLeave
        /// <summary>
        /// Restores white only on the tile the drag left. A completed drop raises DragDrop instead
        /// of DragLeave, which is why the drop handlers reset every tile.
        /// </summary>
        private void pnlDestinationHolder1_DragLeave ( object sender , System.EventArgs e )
        {            
            for ( int i = 0 ; i < destList.Count ; i ++ )
            {
                if ( destList[i].outerPanel == sender || destList[i].lblDestinationName == sender || destList[i].picDestIcon == sender
                    || destList[i].menu == sender || destList[i].shadowPanel == sender )
                {
                    destList[i].outerPanel.BackColor = Skin.GetColor("White");
                }
            }
        }
        #endregion
        #region mehod ResetDestinationsBackColor
        /// <summary>
        /// Used after a drop, when the handler does not know which tile still shows the highlight.
        /// </summary>
        private void ResetDestinationsBackColor()
        {
            for ( int i = 0 ; i < destList.Count ; i ++ )
            {
                destList[i].outerPanel.BackColor = Skin.GetColor("White");
            }
        }
        #endregion
        #region mehod outerPanel_DragDrop
        /// <summary>
        /// Only a drop on the outer panel also forwards the drag's Bitmap data. GetData returns
        /// null when that format is absent, and the null is passed on. Only the first dropped path
        /// is used.
        /// </summary>
        private void outerPanel_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            ResetDestinationsBackColor();
            for ( int i = 0 ; i < destList.Count ; i ++ )
            {
                if ( destList[i].outerPanel == sender)
                {
                    // DragEnter allows only drops that carry FileDrop, so paths is expected to
                    // hold at least one entry.
                    string[] paths = (string[]) e.Data.GetData ( System.Windows.Forms.DataFormats.FileDrop );
                            
                    this.ShowComposeEmailScreen ( destList[i] ,
                                (System.Drawing.Bitmap)e.Data.GetData(System.Windows.Forms.DataFormats.Bitmap) ,
                                paths[0] );

                    return ;
                }
            }
        }
        #endregion
        #region mehod picDestIcon_DragDrop
        /// <summary>
        /// A drop on the picture builds a thumbnail bounded by 100 by 100 from the first dropped
        /// file, instead of using any bitmap in the drag data.
        /// </summary>
        private void picDestIcon_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            ResetDestinationsBackColor();
            for ( int i = 0 ; i< destList.Count ; i ++)
            {
                if (destList[i].picDestIcon == sender)
                {
                    string[] paths = (string[]) e.Data.GetData ( System.Windows.Forms.DataFormats.FileDrop );
                    this.ShowComposeEmailScreenForDroppedFile ( destList [i] , paths );
                    return ;
                }
            }
        } 
        #endregion
        #region mehod lblDestinationName_DragDrop
        /// <summary>
        /// The same as the picture drop, for a drop on the name label.
        /// </summary>
        private void lblDestinationName_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            ResetDestinationsBackColor();
            for ( int i = 0 ; i< destList.Count ; i ++)
            {
                if (destList[i].lblDestinationName == sender)
                {							
                    string[] paths = (string[]) e.Data.GetData ( System.Windows.Forms.DataFormats.FileDrop );
                    this.ShowComposeEmailScreenForDroppedFile ( destList [i] , paths );
                    return ;
                }
            }
        } 
        #endregion

        #region mehod ShowComposeEmailScreen
        /// <summary>
        /// Copies the tile's recipients and sender into the session, together with the bitmap and
        /// the image path, then asks for the compose screen. The static
        /// ServiceCntrlAreaBringToFront flag is set before the transition is raised.
        /// </summary>
        private void ShowComposeEmailScreen ( Destination dest , System.Drawing.Bitmap bitMap, string imagePath )
        {
            WelcomeCtrlArea.ServiceCntrlAreaBringToFront = true;
            _SessionObject._To = dest.strEmailAddresses;
            _SessionObject._From = dest.strMyEmailAdd;                        
            _SessionObject._Bitmap = bitMap ;            
            
            // A new one-element array each time, so any earlier list of paths in the session is
            // replaced by this single path.
            _SessionObject._ImagePath = new string[1];
            _SessionObject._ImagePath[0] = imagePath ;

            TransEventArgs e = new TransEventArgs ( Transitions.showDestExecDest , true , "" , "");
            Transition ( this , e ) ;
        }
        #endregion
        #region method ShowComposeEmailScreenForDroppedFile
        /// <summary>
        /// Dropping C:\pics\beach.png passes PNG as the format and 100 by 100 as the bound. The try
        /// block also covers ShowComposeEmailScreen and the Transition handlers, so any failure in
        /// them is reported with the same invalid-format message.
        /// </summary>
        private void ShowComposeEmailScreenForDroppedFile ( Destination dest , string[] paths )
        {
            // A dropped file that is no picture has no thumbnail and gives its message.
            try
            {
                this.ShowComposeEmailScreen ( dest ,
                    (Bitmap) System.Drawing.Image.FromStream ( CommonFunctions.CreateThumbNail ( paths[0] , paths[0].Substring(paths[0].LastIndexOf(".")+1).ToUpper(),
                    ImageDragDropHeight,ImageDragDropWidth))  , paths[0] );
            }
            catch
            {
                MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorInvalidImageFormat"));
            }
        }
        #endregion
        #region mehod ShowComposeEmailScreen
        /// <summary>
        /// Raises the compose transition without touching the session. The caller relies on the
        /// session already describing this destination.
        /// </summary>
        private void ShowComposeEmailScreen ( Destination dest )
        {
            WelcomeCtrlArea.ServiceCntrlAreaBringToFront = true;
            TransEventArgs e = new TransEventArgs ( Transitions.showDestExecDest , true , "" , "");
            Transition ( this , e ) ;
        }
        #endregion

        #region mehod AddImageToAttachmentArray
        private void AddImageToAttachmentArray ( Bitmap bitMap , int NumberOfImages )
        { 
        }
        #endregion

        #region mehod EmptyPanel_OuterPanel_Click
        /// <summary>
        /// Acts only on placeholder tiles and chooses by the label's Name. "Demo" starts the Flash
        /// player from the help folder beside the program directory with the tour movie. "New"
        /// marks a new destination and raises showDestNew. Any other name does nothing.
        /// </summary>
        private void EmptyPanel_OuterPanel_Click(object sender, System.EventArgs e)
        {
            for ( int i = 0 ; i < emptyList.Count ; i ++ )
            {
                if ( emptyList[i].outerPanel == sender )
                {
                    Label lblTempLabel = emptyList[i].lblDestinationName ;					
                    if ( lblTempLabel.Name == "Demo" )
                    {
                        // The path is built relative to _ProgramDir, so a program directory of
                        // D:\App\bin yields D:\App\bin\..\help\player\Flashpla.exe.
                        string strOpenPath = _SessionObject._ProgramDir + "\\..\\help\\" ;					
						
                        System.Diagnostics.ProcessStartInfo si = new System.Diagnostics.ProcessStartInfo () ;
                        si.FileName = strOpenPath + "player\\Flashpla.exe" ; 
                        si.Arguments = strOpenPath + "flash\\hpistour.swf";
                        // With UseShellExecute false, FileName must be the executable itself; no
                        // file association is consulted.
                        si.UseShellExecute = false;
                        si.RedirectStandardOutput = false;
                        si.RedirectStandardError = false;
                        System.Diagnostics.Process process = System.Diagnostics.Process.Start(si);

                        Trace.WriteLine ( "ShowDestinationPanel:  EmptyPanel_Click") ;
                    Trace.IndentLevel = 3;
                        Trace.WriteLine ( "Create command line: " + si.FileName.ToString() +  " " + si.Arguments.ToString()) ;
                    Trace.IndentLevel = 2;
                        // Close releases only this Process object's handle; the player keeps
                        // running.
                        process.Close();
                    }
                    else if ( lblTempLabel.Name == "New" )
                    {
                        _SessionObject._NewDestination = true ;
                        ContextManager cm = new ContextManager();
                        string strPath  = cm.GetPath( MacroStrings.UserLocalAppDataDir );
                        string strPath1 = strPath +@"\..\help\" ;

                        TransEventArgs ea = new TransEventArgs ( Transitions.showDestNew , true , "" , "");
                        Transition ( this , ea ) ;
                    }
                }
            }
        }
        #endregion
        
        #region mehod EmptyPanel_Label_Click
        /// <summary>
        /// Label counterpart of EmptyPanel_OuterPanel_Click. Its create branch tests for the Name
        /// "_CreateShortcutLink" rather than "New".
        /// </summary>
        private void EmptyPanel_Label_Click ( object sender , System.EventArgs e )
        {
       
            for ( int i = 0 ; i < emptyList.Count ; i ++ )
            {
                if ( emptyList[i].lblDestinationName == sender )
                {
                    Label lblTempLabel = emptyList[i].lblDestinationName ;					
                    if ( lblTempLabel.Name == "Demo" )
                    {
                        string strOpenPath = _SessionObject._ProgramDir + "\\..\\help\\" ;					
						
                        System.Diagnostics.ProcessStartInfo si = new System.Diagnostics.ProcessStartInfo () ;
                        si.FileName = strOpenPath + "player\\Flashpla.exe" ; 
                        si.Arguments = strOpenPath + "flash\\hpistour.swf";
                        si.UseShellExecute = false;
                        si.RedirectStandardOutput = false;
                        si.RedirectStandardError = false;
                        System.Diagnostics.Process process = System.Diagnostics.Process.Start(si);

                        Trace.WriteLine ( "ShowDestinationPanel:  EmptyPanel_Click") ;
                    Trace.IndentLevel = 3;
                        Trace.WriteLine ( "Create command line: " + si.FileName.ToString() +  " " + si.Arguments.ToString()) ;
                    Trace.IndentLevel = 2;
                        process.Close();
                    
                    }
                    else if ( lblTempLabel.Name == "_CreateShortcutLink" )
                    {
                        _SessionObject._NewDestination = true ;
                        TransEventArgs ea = new TransEventArgs ( Transitions.showDestNew , true , "", "" );
                        Transition ( this , ea ) ;
                    }
                }
            }
        }
        #endregion
        #region mehod ShowEditDestinationScreen
        /// <summary>
        /// Copies the tile's sender, recipients and name into the session and clears
        /// _NewDestination. It then raises showDestExecDest, the same transition the compose
        /// methods raise.
        /// </summary>
        private void ShowEditDestinationScreen(Destination dest)
        {
            Trace.WriteLine ( "ShowDestinationPanel:  ShowEditDestinationScreen") ;
            WelcomeCtrlArea.ServiceCntrlAreaBringToFront = true;
            _SessionObject._NewDestination = false ;
            _SessionObject._From= dest.strMyEmailAdd ;
            _SessionObject._To = dest.strEmailAddresses ;
            _SessionObject._DestinationName = dest.lblDestinationName.Text ;
            TransEventArgs e = new TransEventArgs ( Transitions.showDestExecDest , true , "" , "");
            Transition ( this , e ) ;
        }
        #endregion

        /// <summary>
        /// Keeps a single handler; a second call replaces the first.
        /// </summary>
        public void DragDropEventHandler ( ThumbDragDropDelegate DragDropHandler )
        {
            thbDragDropDelegate = DragDropHandler ;
        }

        

        #region method ShowDestinationDragDropEventHandler
        /// <summary>
        /// Public entry that raises the compose transition. Any exception from the transition is
        /// shown in a message dialog instead of reaching the caller.
        /// </summary>
        public void ShowDestinationDragDropEventHandler ( Destination dest , Bitmap bitMap )
        {
            try
            {
                WelcomeCtrlArea.ServiceCntrlAreaBringToFront = true;
                TransEventArgs e = new TransEventArgs ( Transitions.showDestExecDest , true , "" , "" );
                Transition ( this , e );
            }
            catch ( Exception ee )
            {
                IXVEVO.CUE.Windows.Controls.OneVoice.MessageDialog.Show (ee.Message.ToString());
            }
        }
        #endregion
        #region method menu_Click
        /// <summary>
        /// Remembers the tile, then shows the context menu at (Width - 20, Height - 5) of its outer
        /// panel, which is (97, 121) for a 117 by 126 panel.
        /// </summary>
        private void menu_Click(object sender, System.EventArgs e)
        {
            for ( int i = 0 ; i < destList.Count ; i ++ )
            {
                if ( destList[i].menu == sender )
                {
                    iDestContextMenuPopUpIndex = i ;
                    this._TextContextMenu.Show(destList[i].outerPanel, new System.Drawing.Point ( destList[i].outerPanel.Width-20, destList[i].outerPanel.Height-5));
                    return ;
                }
            }
        }
        #endregion

        #region method _TextContextMenu_Popup
        private void _TextContextMenu_Popup(object sender, System.EventArgs e)
        {
        }
        #endregion 

        #region method _TextDeleteMenu_Click
        /// <summary>
        /// After confirmation, removes from Destinations.xml the first Destination whose
        /// Destination_Name equals the selected tile's name, and saves the file. It then sets
        /// _NewDestination and _Initial and raises editDestSave whether or not a node was found, so
        /// the next Activate reloads the tiles. The folder comes from
        /// _SessionObject._UserLocalAppDataDir, while CreateDestinations asks ContextManager for
        /// it.
        /// </summary>
        private void _TextDeleteMenu_Click(object sender, System.EventArgs e)
        {
            if ( MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-MessageDeleteDestConfirm"),_isResources.StringResourceManager.GetString ("Shrek-BtnDeleteShortcut") , MessageBoxButtons.OKCancel ) ==DialogResult.OK  )
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;

                string strContext = _SessionObject._UserLocalAppDataDir;

                xmlDoc.Load ( strContext + @"\Destinations.xml") ;

                if ( xmlDoc != null )
                {
                    XmlNodeList destNodeList ;
                    XmlNode nodeRoot = xmlDoc.DocumentElement;
                    bool bFound = false ;

                    destNodeList = nodeRoot.SelectNodes ( "descendant::Destination" );
                    foreach ( XmlNode node in destNodeList )
                    {
                        XmlNodeList destSetNodeList = node.ChildNodes;
                        foreach ( XmlNode nodeDestSetting in destSetNodeList )
                        {
                            switch ( nodeDestSetting.Name )
                            {
                                case "Destination_Name" :
                                    
                                    // Case-sensitive comparison with the name of the tile
                                    // remembered when the menu was opened.
                                    if ( string.Compare(nodeDestSetting.InnerText , this.destList [ iDestContextMenuPopUpIndex ].lblDestinationName.Text ) == 0 )
                                    {
                                        XmlNode parentNode = node.ParentNode ;
                                        
                                        if ( node != null )
                                        {
                                            // Removing the node through its own parent works for
                                            // Destination elements at any depth, matching the
                                            // descendant search.
                                            parentNode.RemoveChild ( node );
                                        }

                                        xmlDoc.Save ( strContext + @"\Destinations.xml") ;

                                        bFound = true ;

                                    }
                                    // break leaves only the switch. The bFound tests below end the
                                    // two loops after the first match, so when two destinations
                                    // share a name, only one node is removed.
                                    break ;
                            }
                            if ( bFound == true )
                                break ;
                        }
                        if ( bFound == true )
                            break ;
                    }
                    _SessionObject._NewDestination = true ;
                    _SessionObject._Initial = true;				

                    TransEventArgs ea = new TransEventArgs ( Transitions.editDestSave , true , "" , "" );
                    Transition ( this , ea ) ;                    
                }
            }

        }
        #endregion
        #region method _TextModifyMenu_Click
        /// <summary>
        /// Loads the selected tile into the session for the destination editor. A missing icon file
        /// is replaced by the skin's generic person icon, in the tile's own strIconPath as well.
        /// _NewDestination false separates this path from the create links, which raise the same
        /// showDestNew with the flag set.
        /// </summary>
        private void _TextModifyMenu_Click(object sender, System.EventArgs e)
        {
            _SessionObject._To = destList[iDestContextMenuPopUpIndex].strEmailAddresses ;
            _SessionObject._From = destList[iDestContextMenuPopUpIndex].strMyEmailAdd ;
            if (  !System.IO.File.Exists ( destList[iDestContextMenuPopUpIndex].strIconPath  ) )
            {
                destList[iDestContextMenuPopUpIndex].strIconPath = 
                        Skin.GetFullPathForBitmapID("is\\is-PhotoBoxPerson.png");
            }
            _SessionObject._DestIconPath = destList[iDestContextMenuPopUpIndex].strIconPath ;
            _SessionObject._DestinationName = destList[iDestContextMenuPopUpIndex].lblDestinationName.Text ;
            _SessionObject._NewDestination = false ;			
            TransEventArgs ea = new TransEventArgs ( Transitions.showDestNew , true , "" , "");
            Transition ( this , ea) ;
        }
        #endregion

        /// <summary>
        /// Returns the path of hpis_config.xml in the user's local data folder, creating it from
        /// hpis_defaults.xml first when it is missing. ..\data\ is resolved against the process's
        /// current directory, not the program folder. Copying with overwrite false would throw on
        /// an existing target, which the Exists check rules out. Setting the attributes to Normal
        /// clears flags such as read-only that were copied with the file.
        /// </summary>
        private string GetDefaultConfigFile()
        {
            
            string config_path = _SessionObject._UserLocalAppDataDir ;
            config_path = config_path + "\\" + _ConfigFile ;

            if ( System.IO.File.Exists ( config_path ) == true )
                return config_path ;
            else
            {
                System.IO.File.Copy("..\\data\\" + _DefaultFile, config_path , false );
                System.IO.File.SetAttributes ( config_path, FileAttributes.Normal ) ;
                return config_path ;
            }
            

        }



        #region mehod dest_MouseEnter
        /// <summary>
        /// Highlights the whole tile and sets the destination name as the tooltip on the exact part
        /// that was entered, since a ToolTip keeps one text per control.
        /// </summary>
        private void dest_MouseEnter(object sender, System.EventArgs e)
        {
            string strTooltipText;
            for ( int i = 0 ; i < destList.Count ; i ++ )
            {
                if ( destList[i].outerPanel == sender || destList[i].lblDestinationName == sender 
                    || destList[i].picDestIcon == sender || destList[i].menu == sender || destList[i].shadowPanel == sender)
                {
                    destList[i].outerPanel.BackColor = Skin.GetColor("Color8");
                    strTooltipText = destList[i].lblDestinationName.Text;
                    if ( destList[i].outerPanel == sender )
                    {
                        ToolTip.SetToolTip ( destList[i].outerPanel , strTooltipText );
                    }
                    else if ( destList[i].lblDestinationName == sender )
                    {
                        ToolTip.SetToolTip ( destList[i].lblDestinationName , strTooltipText );
                    }
                    else if ( destList[i].picDestIcon == sender )
                    {
                        ToolTip.SetToolTip ( destList[i].picDestIcon , strTooltipText );
                    }
                    else if ( destList[i].menu == sender )
                    {
                        ToolTip.SetToolTip ( destList[i].menu , strTooltipText );
                    }
                    else if ( destList[i].shadowPanel == sender )
                    {
                        ToolTip.SetToolTip ( destList[i].shadowPanel , strTooltipText );
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Turns the tile white when the pointer leaves any of its parts. Moving onto another part
        /// of the same tile raises that part's MouseEnter, which restores the highlight.
        /// </summary>
        private void dest_MouseLeave(object sender, System.EventArgs e)
        {
            for ( int i = 0 ; i < destList.Count ; i ++ )
            {
                if ( destList[i].outerPanel == sender || destList[i].lblDestinationName == sender 
                    || destList[i].picDestIcon == sender || destList[i].menu == sender || destList[i].shadowPanel == sender )
                {
                    destList[i].outerPanel.BackColor = Skin.GetColor("White");
                }
            }
        }
        /// <summary>
        /// Right button: remembers the tile and opens the menu at the pointer, in the outer panel's
        /// coordinates. Any other button, including the first press of a double-click, opens the
        /// edit screen for the tile.
        /// </summary>
        private void outerPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                for ( int i = 0 ; i < destList.Count ; i ++ )
                {
                    if ( destList[i].outerPanel == sender )
                    {
                        iDestContextMenuPopUpIndex = i ;
                        this._TextContextMenu.Show(destList[i].outerPanel, new System.Drawing.Point ( e.X,e.Y ));
                        return ;
                    }
                }
            }
            else
            {
                for ( int i = 0 ; i < destList.Count ; i ++ )
                {
                    if ( destList[i].outerPanel == sender )
                    {			
                        ShowEditDestinationScreen ( destList[i] ) ;
                    }
                }
            }
        }

        /// <summary>
        /// Same button split as outerPanel_MouseDown. For the picture, the left branch also sets
        /// _Type before it opens the edit screen.
        /// </summary>
        private void picDestIcon_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if(e.Button==System.Windows.Forms.MouseButtons.Right)
            {
                for ( int i = 0 ; i < destList.Count ; i ++ )
                {
                    if ( destList[i].picDestIcon == sender )
                    {
                        iDestContextMenuPopUpIndex = i ;
                        this._TextContextMenu.Show(destList[i].picDestIcon, new System.Drawing.Point ( e.X,e.Y ));
                        return ;
                    }
                }
            }
            else
            {
                // Runs before the tile search, so _Type is set even when no tile matches sender.
                // Indexing Services[0] throws if service class 0 has no services.
                _SessionObject._Type = _SessionObject._HPISAPI.GetServiceClassInfo (0).Services[0].ServiceType;
                for ( int i = 0 ; i < destList.Count ; i ++ )
                {
                    if ( destList[i].picDestIcon == sender )
                    {			
                        ShowEditDestinationScreen ( destList[i] ) ;

                    }
                }
            }
        }

        /// <summary>
        /// Same button split as outerPanel_MouseDown, for the name label.
        /// </summary>
        private void lblDestinationName_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if(e.Button==System.Windows.Forms.MouseButtons.Right)
            {
                for ( int i = 0 ; i < destList.Count ; i ++ )
                {
                    if ( destList[i].lblDestinationName == sender )
                    {
                        iDestContextMenuPopUpIndex = i ;
                        this._TextContextMenu.Show(destList[i].lblDestinationName, new System.Drawing.Point ( e.X,e.Y ));
                        return ;
                    }
                }
            }
            else
            {
                for ( int i = 0 ; i < destList.Count ; i ++ )
                {
                    if ( destList[i].lblDestinationName == sender )
                    {			
                        ShowEditDestinationScreen ( destList[i] ) ;
                    }
                }
            }
        }

        /// <summary>
        /// Starts a new destination. The static iCreateShortcutClick and _NewDestination are both
        /// set before showDestNew is raised.
        /// </summary>
        private void CreateShortcut_Click(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            WelcomeCtrlArea.iCreateShortcutClick = true;
            _SessionObject._NewDestination = true ;
            TransEventArgs ea = new TransEventArgs ( Transitions.showDestNew , true , "" , "" );
            Transition ( this , ea ) ;
        }

        /// <summary>
        /// Starts the Flash player from the help folder beside _ProgramDir with the tour movie,
        /// then closes only its process handle. An overload taking EventArgs serves the tour icon's
        /// Click.
        /// </summary>
        private void TourLink_Click(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            string strOpenPath = _SessionObject._ProgramDir + "\\..\\help\\";

            System.Diagnostics.ProcessStartInfo si = new System.Diagnostics.ProcessStartInfo();
            si.FileName = strOpenPath + "player\\Flashpla.exe";
            // Quoted so that the movie path reaches the player whole, spaces and backslashes included.
            si.Arguments = "\"" + strOpenPath + "flash\\hpistour.swf\"";
            si.UseShellExecute = false;
            si.RedirectStandardOutput = false;
            si.RedirectStandardError = false;
            // Throws if Flashpla.exe is not at the built path, because the player is started
            // directly rather than through the shell.
            System.Diagnostics.Process process = System.Diagnostics.Process.Start(si);

            Trace.WriteLine("ShowDestinationPanel:  EmptyPanel_Click");
            Trace.IndentLevel = 3;
            Trace.WriteLine("Create command line: " + si.FileName.ToString() + " " + si.Arguments.ToString());
            Trace.IndentLevel = 2;
            process.Close();
        }
        private void pnlCreateEasyShortcut_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {        
        }

        /// <summary>
        /// Wired to the page's own Resize. The tile area is anchored on all four sides, so it
        /// resizes with the page and the tiles reflow for the new width.
        /// </summary>
        private void  _DestinationsPanel_Resize ( object sender, System.EventArgs e)
        {
            ShowDestinations();
        }

        /// <summary>
        /// The same as CreateShortcut_Click, for the picture beside the link.
        /// </summary>
        private void _CreateShortcutLinkPic_Click(object sender, System.EventArgs e)
        {
            WelcomeCtrlArea.iCreateShortcutClick = true;
            _SessionObject._NewDestination = true ;
            TransEventArgs ea = new TransEventArgs ( Transitions.showDestNew , true , "" , "" );
            Transition ( this , ea ) ;
        }

        private void ShowDestinationPanel_Load(object sender, System.EventArgs e)
        {
        
        }

        /// <summary>
        /// Overload for _TourIcon.Click, which supplies plain EventArgs. Its body matches the
        /// LinkClicked version.
        /// </summary>
        private void TourLink_Click(object sender, System.EventArgs e)
        {
            string strOpenPath = _SessionObject._ProgramDir + "\\..\\help\\";

            System.Diagnostics.ProcessStartInfo si = new System.Diagnostics.ProcessStartInfo();
            si.FileName = strOpenPath + "player\\Flashpla.exe";
            si.Arguments = "\"" + strOpenPath + "flash\\hpistour.swf\"";
            si.UseShellExecute = false;
            si.RedirectStandardOutput = false;
            si.RedirectStandardError = false;
            System.Diagnostics.Process process = System.Diagnostics.Process.Start(si);

            Trace.WriteLine("ShowDestinationPanel:  EmptyPanel_Click");
            Trace.IndentLevel = 3;
            Trace.WriteLine("Create command line: " + si.FileName.ToString() + " " + si.Arguments.ToString());
            Trace.IndentLevel = 2;
            process.Close();
        }




    }
}
