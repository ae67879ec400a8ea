/*
 * Fills a scrolling grid with thumbnails of the image files in an InstantShare folder under the
 * shared data directory, and lets the user either click one of those tiles or browse for a picture
 * file. Both routes go through ShowSelectedImageInPersonalizePicBox, which draws a thumbnail in
 * the preview panel, enables OK and writes the path into the text box. SelectedImageIndex holds
 * the clicked tile's index, or -1 for none, and that index is also used to read ImagePath. On OK
 * the chosen file is opened as a check: on success SelectedImage gets the path and the form
 * closes, and on failure an error is shown and DialogResult is set to None so the dialog stays
 * open.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Text;
using System.Globalization;
using System.Windows.Forms.VisualStyles;
using System.Diagnostics;

using Panel = IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel;
using RadioButton = IXVEVO.CUE.Windows.Controls.LimitedL10N.RadioButton;
using TextBox = IXVEVO.CUE.Windows.Controls.LimitedL10N.TextBox;
using Label = IXVEVO.CUE.Windows.Controls.LimitedL10N.Label;
using PictureBox = IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox;
using PushButton = IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton;
namespace IXVEVO.CUE.Gallery.InstantShare
{
    /// <summary>
    /// Provides a dialog to allow selection of an icon.
    /// </summary>
    public class SelectIconDialogBox : Form
    {
        /// <summary>
        /// Size in pixels of every grid tile; portrait thumbnails in both the grid and the preview
        /// are also bounded by it.
        /// </summary>
        private const int iGrpImageWidth = 76;
        private const int iGrpImageHeight = 60;
        /// <summary>
        /// Index of the highlighted tile, used both in _IconGroupBox.Controls and in ImagePath, so
        /// it relies on tiles being added in ImagePath order; -1 means no tile is selected.
        /// </summary>
        private int SelectedImageIndex;
        /// <summary>
        /// Read by the caller after the dialog closes: null after Cancel, and set only when the OK
        /// check opens the chosen file.
        /// </summary>
        public string SelectedImage;
        /// <summary>
        /// Sorted full paths of the images in the icon folder, or null when none matched or the
        /// folder listing threw.
        /// </summary>
        private string[] ImagePath;
        private Panel pnlIconSelectionPanel;
        private Label _ChoosePhotoInstructionLabel;
        private TextBox _IconPathTextBox;
        private PushButton _BrowseBtn;
        private RadioButton _ChooseIconRadioBtn ;
        private RadioButton _PhotoInstructionRadioBtn;
        private PushButton _OKBtn;
        private PushButton _CancelBtn ;
        private Panel _IconGroupBox;
        private Label _PreviewLabel ;
        private Panel PersonalizeImagePanel ;

        /// <summary>
        /// Preview box, created in SetupUI rather than in InitializeComponent and placed inside
        /// PersonalizeImagePanel.
        /// </summary>
        private PictureBox picPersonalizeImage;

        /// <summary>
        /// Folder of the last browsed file that previewed without error; the next Browse in this
        /// dialog instance starts there.
        /// </summary>
        private string strLastSelectedDirectory;

        /// <summary>
        /// Source of the localized strings for the control texts, error messages and title.
        /// </summary>
        IXVEVO.CUE.Gallery.InstantShareResources.Resources _isResources =
            new IXVEVO.CUE.Gallery.InstantShareResources.Resources();
        //Context Manager
        IXVEVO.CUE.Utilities.InteropServices.ContextManager.ContextManager _ContextManager =
            new IXVEVO.CUE.Utilities.InteropServices.ContextManager.ContextManager();
        /// <summary>
        /// Disposed in Dispose when set; the shown code never assigns it, so it stays null.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SelectIconDialogBox()
        {
            // InitializeComponent has to come first because SetupUI writes to the controls it
            // creates.
            InitializeComponent();
            // SetupUI has to run before any preview because it creates picPersonalizeImage, which
            // the preview code writes to.
            SetupUI();
            
            // Cleared before DisplayIconsFromPath asks this context manager for the shared data
            // path.
            _ContextManager.ContextID = null;
            SelectedImage = null;
            ImagePath=null;
            // -1 means no grid tile is selected, so OK stays disabled until a tile is clicked or a
            // file is browsed.
            SelectedImageIndex = (-1);
            DisplayIconsFromPath();
        }

        /// <summary>
        /// Construtor with a currently selected image path.
        /// </summary>
        /// <param name="currentIconPath">the path of the currently selected icon</param>
        public SelectIconDialogBox(string currentIconPath)
        {
            // Same order as the default constructor: controls first, then SetupUI to create the
            // preview box.
            InitializeComponent();
            SetupUI();
            _ContextManager.ContextID = null;
            // Previews the current icon before the grid is built; when the file exists this
            // enables OK and fills the path box, so the browse option, checked by default, is
            // ready to accept it, and a missing file leaves OK disabled.
            ShowSelectedImageInPersonalizePicBox(currentIconPath);
            DisplayIconsFromPath();
        }

        /// <summary>
        /// Replaces the designer texts with strings from the shared resources, then creates the
        /// preview box.
        /// </summary>
        private void SetupUI()
        {
            // Because this runs after InitializeComponent, these values win over the texts the
            // designer code loads for the same controls.
            Text = _isResources.StringResourceManager.GetString("WelcomeHeaderc"); //title
            _ChoosePhotoInstructionLabel.Text = _isResources.StringResourceManager.GetString("Shrek-InstructionSelection");
            _PhotoInstructionRadioBtn.Text = _isResources.StringResourceManager.GetString("Shrek-InstructionPersonalize");
            _BrowseBtn.Text = _isResources.StringResourceManager.GetString("Shrek-BtnBrowse");
            _OKBtn.Text = _isResources.StringResourceManager.GetString("BtnOk");
            _CancelBtn.Text = _isResources.StringResourceManager.GetString("BtnCancel");
            _ChooseIconRadioBtn.Text = _isResources.StringResourceManager.GetString("Shrek-InstructionOrChoose");
            _PreviewLabel.Text = _isResources.StringResourceManager.GetString("Shrek-LabelPreview");


            picPersonalizeImage = new IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox();
            // The panel gives the preview its border; the three layouts in
            // ShowSelectedImageInPersonalizePicBox position the box inside this panel.
            PersonalizeImagePanel.Controls.Add(picPersonalizeImage);
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base form
        /// release its controls.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if(disposing)
            {
                if(components != null)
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SelectIconDialogBox));
            this._ChooseIconRadioBtn = new IXVEVO.CUE.Windows.Controls.LimitedL10N.RadioButton();
            this._PhotoInstructionRadioBtn = new IXVEVO.CUE.Windows.Controls.LimitedL10N.RadioButton();
            this._BrowseBtn = new IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton();
            this._IconGroupBox = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
            this._OKBtn = new IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton();
            this._CancelBtn = new IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton();
            this.pnlIconSelectionPanel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
            this._IconPathTextBox = new IXVEVO.CUE.Windows.Controls.LimitedL10N.TextBox();
            this.PersonalizeImagePanel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
            this._PreviewLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
            this._ChoosePhotoInstructionLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
            this.pnlIconSelectionPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _ChooseIconRadioBtn
            // 
            this._ChooseIconRadioBtn.Font = ((System.Drawing.Font)(resources.GetObject("_ChooseIconRadioBtn.Font")));
            this._ChooseIconRadioBtn.Image = null;
            this._ChooseIconRadioBtn.Location = ((System.Drawing.Point)(resources.GetObject("_ChooseIconRadioBtn.Location")));
            this._ChooseIconRadioBtn.Name = "_ChooseIconRadioBtn";
            this._ChooseIconRadioBtn.Size = ((System.Drawing.Size)(resources.GetObject("_ChooseIconRadioBtn.Size")));
            this._ChooseIconRadioBtn.TabIndex = 3;
            this._ChooseIconRadioBtn.Text = resources.GetString("_ChooseIconRadioBtn.Text");
            this._ChooseIconRadioBtn.Click += new System.EventHandler(this._ChooseIconRadioBtn_Click);
            // 
            // _PhotoInstructionRadioBtn
            // 
            this._PhotoInstructionRadioBtn.Checked = true;
            this._PhotoInstructionRadioBtn.Font = ((System.Drawing.Font)(resources.GetObject("_PhotoInstructionRadioBtn.Font")));
            this._PhotoInstructionRadioBtn.Image = null;
            this._PhotoInstructionRadioBtn.Location = ((System.Drawing.Point)(resources.GetObject("_PhotoInstructionRadioBtn.Location")));
            this._PhotoInstructionRadioBtn.Name = "_PhotoInstructionRadioBtn";
            this._PhotoInstructionRadioBtn.Size = ((System.Drawing.Size)(resources.GetObject("_PhotoInstructionRadioBtn.Size")));
            this._PhotoInstructionRadioBtn.TabIndex = 1;
            this._PhotoInstructionRadioBtn.TabStop = true;
            this._PhotoInstructionRadioBtn.Text = resources.GetString("_PhotoInstructionRadioBtn.Text");
            this._PhotoInstructionRadioBtn.Click += new System.EventHandler(this._PhotoInsRd_Click);
            // 
            // _BrowseBtn
            // 
            this._BrowseBtn.CommandButtonStyle = IXVEVO.CUE.Windows.Controls.OneVoice.CommandButtonStyleEnum.PrimaryStyle;
            this._BrowseBtn.Font = ((System.Drawing.Font)(resources.GetObject("_BrowseBtn.Font")));
            this._BrowseBtn.Image = null;
            this._BrowseBtn.Location = ((System.Drawing.Point)(resources.GetObject("_BrowseBtn.Location")));
            this._BrowseBtn.Name = "_BrowseBtn";
            this._BrowseBtn.Size = ((System.Drawing.Size)(resources.GetObject("_BrowseBtn.Size")));
            this._BrowseBtn.TabIndex = 2;
            this._BrowseBtn.Text = resources.GetString("_BrowseBtn.Text");
            this._BrowseBtn.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // _IconGroupBox
            // 
            this._IconGroupBox.AutoScroll = true;
            this._IconGroupBox.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this._IconGroupBox.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this._IconGroupBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._IconGroupBox.Font = ((System.Drawing.Font)(resources.GetObject("_IconGroupBox.Font")));
            this._IconGroupBox.Location = ((System.Drawing.Point)(resources.GetObject("_IconGroupBox.Location")));
            this._IconGroupBox.Name = "_IconGroupBox";
            this._IconGroupBox.Size = ((System.Drawing.Size)(resources.GetObject("_IconGroupBox.Size")));
            this._IconGroupBox.TabIndex = 4;
            // 
            // _OKBtn
            // 
            this._OKBtn.CommandButtonStyle = IXVEVO.CUE.Windows.Controls.OneVoice.CommandButtonStyleEnum.PrimaryStyle;
            this._OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._OKBtn.Enabled = false;
            this._OKBtn.Font = ((System.Drawing.Font)(resources.GetObject("_OKBtn.Font")));
            this._OKBtn.Image = null;
            this._OKBtn.Location = ((System.Drawing.Point)(resources.GetObject("_OKBtn.Location")));
            this._OKBtn.Name = "_OKBtn";
            this._OKBtn.Size = ((System.Drawing.Size)(resources.GetObject("_OKBtn.Size")));
            this._OKBtn.TabIndex = 5;
            this._OKBtn.Text = resources.GetString("_OKBtn.Text");
            this._OKBtn.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // _CancelBtn
            // 
            this._CancelBtn.CommandButtonStyle = IXVEVO.CUE.Windows.Controls.OneVoice.CommandButtonStyleEnum.PrimaryStyle;
            this._CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._CancelBtn.Font = ((System.Drawing.Font)(resources.GetObject("_CancelBtn.Font")));
            this._CancelBtn.Image = null;
            this._CancelBtn.Location = ((System.Drawing.Point)(resources.GetObject("_CancelBtn.Location")));
            this._CancelBtn.Name = "_CancelBtn";
            this._CancelBtn.Size = ((System.Drawing.Size)(resources.GetObject("_CancelBtn.Size")));
            this._CancelBtn.TabIndex = 6;
            this._CancelBtn.Text = resources.GetString("_CancelBtn.Text");
            this._CancelBtn.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pnlIconSelectionPanel
            // 
            this.pnlIconSelectionPanel.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.pnlIconSelectionPanel.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.pnlIconSelectionPanel.Controls.Add(this._IconPathTextBox);
            this.pnlIconSelectionPanel.Controls.Add(this._PhotoInstructionRadioBtn);
            this.pnlIconSelectionPanel.Controls.Add(this._BrowseBtn);
            this.pnlIconSelectionPanel.Controls.Add(this._ChooseIconRadioBtn);
            this.pnlIconSelectionPanel.Controls.Add(this._IconGroupBox);
            this.pnlIconSelectionPanel.Font = ((System.Drawing.Font)(resources.GetObject("pnlIconSelectionPanel.Font")));
            this.pnlIconSelectionPanel.Location = ((System.Drawing.Point)(resources.GetObject("pnlIconSelectionPanel.Location")));
            this.pnlIconSelectionPanel.Name = "pnlIconSelectionPanel";
            this.pnlIconSelectionPanel.Size = ((System.Drawing.Size)(resources.GetObject("pnlIconSelectionPanel.Size")));
            this.pnlIconSelectionPanel.TabIndex = 9;
            // 
            // _IconPathTextBox
            // 
            this._IconPathTextBox.Font = ((System.Drawing.Font)(resources.GetObject("_IconPathTextBox.Font")));
            this._IconPathTextBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_IconPathTextBox.ImeMode")));
            this._IconPathTextBox.Location = ((System.Drawing.Point)(resources.GetObject("_IconPathTextBox.Location")));
            this._IconPathTextBox.Name = "_IconPathTextBox";
            this._IconPathTextBox.Size = ((System.Drawing.Size)(resources.GetObject("_IconPathTextBox.Size")));
            this._IconPathTextBox.TabIndex = 7;
            this._IconPathTextBox.Text = resources.GetString("_IconPathTextBox.Text");
            // 
            // PersonalizeImagePanel
            // 
            this.PersonalizeImagePanel.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.PersonalizeImagePanel.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.PersonalizeImagePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PersonalizeImagePanel.Font = ((System.Drawing.Font)(resources.GetObject("PersonalizeImagePanel.Font")));
            this.PersonalizeImagePanel.Location = ((System.Drawing.Point)(resources.GetObject("PersonalizeImagePanel.Location")));
            this.PersonalizeImagePanel.Name = "PersonalizeImagePanel";
            this.PersonalizeImagePanel.Size = ((System.Drawing.Size)(resources.GetObject("PersonalizeImagePanel.Size")));
            this.PersonalizeImagePanel.TabIndex = 8;
            // 
            // _PreviewLabel
            // 
            this._PreviewLabel.Font = ((System.Drawing.Font)(resources.GetObject("_PreviewLabel.Font")));
            this._PreviewLabel.Image = null;
            this._PreviewLabel.Location = ((System.Drawing.Point)(resources.GetObject("_PreviewLabel.Location")));
            this._PreviewLabel.Name = "_PreviewLabel";
            this._PreviewLabel.Size = ((System.Drawing.Size)(resources.GetObject("_PreviewLabel.Size")));
            this._PreviewLabel.TabIndex = 8;
            this._PreviewLabel.Text = resources.GetString("_PreviewLabel.Text");
            // 
            // _ChoosePhotoInstructionLabel
            // 
            this._ChoosePhotoInstructionLabel.Font = ((System.Drawing.Font)(resources.GetObject("_ChoosePhotoInstructionLabel.Font")));
            this._ChoosePhotoInstructionLabel.Image = null;
            this._ChoosePhotoInstructionLabel.Location = ((System.Drawing.Point)(resources.GetObject("_ChoosePhotoInstructionLabel.Location")));
            this._ChoosePhotoInstructionLabel.Name = "_ChoosePhotoInstructionLabel";
            this._ChoosePhotoInstructionLabel.Size = ((System.Drawing.Size)(resources.GetObject("_ChoosePhotoInstructionLabel.Size")));
            this._ChoosePhotoInstructionLabel.TabIndex = 0;
            this._ChoosePhotoInstructionLabel.Text = resources.GetString("_ChoosePhotoInstructionLabel.Text");
            // 
            // SelectIconDialogBox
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
            this.Controls.Add(this._ChoosePhotoInstructionLabel);
            this.Controls.Add(this.pnlIconSelectionPanel);
            this.Controls.Add(this._CancelBtn);
            this.Controls.Add(this._OKBtn);
            this.Controls.Add(this._PreviewLabel);
            this.Controls.Add(this.PersonalizeImagePanel);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "SelectIconDialogBox";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.pnlIconSelectionPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #region Display Icons From Path
        #region Display Icon From Path
        #region DisplayIconsFromPath
        /// <summary>
        /// Builds the folder path, lists its images and, when any were found, replaces the grid
        /// contents with one tile per image.
        /// </summary>
        private void DisplayIconsFromPath()
        {
            string sShrekLocal = _ContextManager.GetPath(IXVEVO.CUE.Utilities.InteropServices.ContextManager.MacroStrings.SharedDataDir);

            //Populate the Icon Panel with the images from the shared data folder
            // Joined with the system's separator: the paths go to the image loader and into
            // Destinations.xml, and the image loader does not map backslashes under Mono.
            string Localpath = Path.Combine(sShrekLocal, "InstantShare");

            // Any exception from the listing, such as a missing folder, is swallowed; ImagePath
            // then keeps its earlier value, null in the default constructor, and only a trace
            // message is written.
            try
            {
                ImagePath = GetImageFilesFromFolder(Localpath);
            }
            catch
            {
            }


            if (ImagePath != null)
            {
                // Clearing first keeps a repeated call from stacking a second set of tiles on top
                // of the first.
                _IconGroupBox.Controls.Clear();
                AddImagesToGroupPanel(ImagePath);

            }
            else
                Trace.WriteLine("No images installed for shortcut icons.  Check " + Localpath);
        }
        #endregion DisplayIconsFromPath
        #region AddImagesToGroupPanel
        /// <summary>
        /// This Function Takes in the array of images and loops the images based on the group page
        /// Function calculates the x position, y position of the picture 
        /// </summary>
        /// <returns>void</returns>
        /// <param name="imgPath">It takes the image path as input</param>
        private void AddImagesToGroupPanel(string[] imgPath)
        {
            // X and Y are a tile's pixel position, colCount is the column it takes and rowCount its row.
            int X, Y;
            int rowCount;
            int colCount = 0;
            int itemWidth;
            int itemHeight;
            int marginHeight;
            int marginWidth;
            int marginImageHeight;
            int marginImageWidth;

            /*instantiate items and begin column counter*/
            rowCount = colCount = X = Y = 0;

            /*specify margins*/
            itemHeight = iGrpImageHeight;
            // Gap between rows; with the 60-pixel tile height the row pitch is 70 pixels.
            marginHeight = 10;
            itemWidth = iGrpImageWidth;
            // Gap between columns; with the 76-pixel tile width the column pitch is 86 pixels.
            marginWidth = 10;
            marginImageHeight = 5;
            // Inset used to shrink and place portrait thumbnails inside a tile.
            marginImageWidth = 5;


            // One tile per path, placed left to right and wrapped to a new row when the next tile
            // would pass the panel's right edge.
            for (int i = 0; i < imgPath.Length; i++)
            {
                // we have a image to place, find the next open column
                X = (colCount * (itemWidth + marginWidth) + 15);
                // Wrap test, keeping 16 pixels clear at the right. For a 300-pixel-wide panel,
                // columns sit at X = 15, 101 and 187; the fourth tile would sit at 273, and 273 +
                // 76 = 349 > 284, so it moves to X = 15 on the next row and colCount becomes 1, putting
                // the following tile at 101.
                if ((X + (iGrpImageWidth)) > (_IconGroupBox.Width - 16))
                {
                    rowCount++;
                    X = 15;
                    // 1 rather than 0 because the wrapped tile has already taken column 0 of the
                    // new row.
                    colCount = 1;
                }
                else
                {
                    colCount++;
                }

                // Row pitch: rows 0, 1 and 2 sit at Y = 15, 85 and 155.
                Y = (rowCount * (itemHeight + marginHeight) + 15);

                // When an image fails to load or thumbnail, the catch skips it: no tile is added
                // and its path leaves ImagePath, so later tiles keep indexing their own files.
                try
                {
                    // Each tile is a panel holding the picture box; the click handler reads the
                    // picture as the panel's first child.
                    SelectIconPlaceHolder objSpd = new SelectIconPlaceHolder();
                    objSpd.picSelectIconForDestPanel.Location = new Point(X, Y);
                    objSpd.picSelectIconForDestPanel.Width = iGrpImageWidth;
                    objSpd.picSelectIconForDestPanel.Height = iGrpImageHeight;
                    objSpd.picSelectIconForDestPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
                    objSpd.picSelectIconForDest.BorderStyle = System.Windows.Forms.BorderStyle.None;
                    // The full bitmap is read only to compare its width and height and pick one of
                    // three layouts.
                    Bitmap bmpTemp = (Bitmap)(Image.FromFile(imgPath[i]));
                    if (bmpTemp.Width > bmpTemp.Height)
                    {
                        // Landscape layout: fixed offset (6, 7) and a thumbnail bounded by 47 high
                        // and 67 wide.
                        int xLoc = 6, yLoc = 7;
                        int calculatedWidth = 67, calculatedHeight = 47;
                        objSpd.picSelectIconForDest.Location = new Point(xLoc, yLoc);
                        // The thumbnail helper gets the path, the upper-cased text after the last
                        // dot (photo.jpg gives JPG), then the height and width bound, in that
                        // order.
                        Image tempImage = Image.FromStream(CommonFunctions.CreateThumbNail(imgPath[i],
	                        imgPath[i].Substring(imgPath[i].LastIndexOf(".") + 1).ToUpper(),
	                        calculatedHeight, calculatedWidth));
                        objSpd.picSelectIconForDest.Image = tempImage;
                        // The box is sized to the thumbnail, so the image fills it exactly.
                        objSpd.picSelectIconForDest.Size = new Size(tempImage.Width, tempImage.Height);

                    }
                    else if (bmpTemp.Height > bmpTemp.Width)
                    {
                        // Portrait layout: bounded by the tile height of 60 and a width of 76 - 2
                        // * 5 = 66.
                        objSpd.picSelectIconForDest.Image = Image.FromStream(
	                        CommonFunctions.CreateThumbNail(imgPath[i],
	                        imgPath[i].Substring(imgPath[i].LastIndexOf(".") + 1).ToUpper(),
	                        iGrpImageHeight, iGrpImageWidth - (2 * marginImageWidth)));

                        // Pixel X is always 15; the Y offset centres the image vertically, for
                        // example a 50-pixel-high thumbnail gets Y = (60 - 50) / 2 = 5, and a
                        // full-height one gets 5 as well.
                        if (iGrpImageHeight == objSpd.picSelectIconForDest.Image.Height)
                        {
                            objSpd.picSelectIconForDest.Location = new Point(3 * marginImageWidth, marginImageWidth);
                        }
                        else if (iGrpImageHeight > objSpd.picSelectIconForDest.Image.Height)
                        {
                            objSpd.picSelectIconForDest.Location = new Point(3 * marginImageWidth, (iGrpImageHeight - objSpd.picSelectIconForDest.Image.Height) / 2);
                        }
                        else
                        {
                            // Reached only when the thumbnail is taller than the tile; the offset
                            // is then half of the overflow.
                            objSpd.picSelectIconForDest.Location = new Point(3 * marginImageWidth, (objSpd.picSelectIconForDest.Image.Height - iGrpImageHeight) / 2);
                        }
                        objSpd.picSelectIconForDest.Size = new Size(objSpd.picSelectIconForDest.Image.Width, objSpd.picSelectIconForDest.Image.Height);
                    }
                    else
                    {
                        // Square layout: fixed offset (10, 10), with the thumbnail bounded by the
                        // picture box's current size.
                        int calX = 10, calY = 10;
                        objSpd.picSelectIconForDest.Location = new Point(calX, calY);
                        objSpd.picSelectIconForDest.Image = Image.FromStream(
	                        CommonFunctions.CreateThumbNail(imgPath[i],
	                        imgPath[i].Substring(imgPath[i].LastIndexOf(".") + 1).ToUpper(),
		                objSpd.picSelectIconForDest.Height, objSpd.picSelectIconForDest.Width));
                        objSpd.picSelectIconForDest.Size = new Size(objSpd.picSelectIconForDest.Image.Width, objSpd.picSelectIconForDest.Image.Height);
                    }
                    bmpTemp.Dispose();
                    // Both the tile panel and its picture are wired, so a click on the margin
                    // selects the tile just as a click on the image does.
                    objSpd.picSelectIconForDestPanel.Click += new System.EventHandler(this.picSelectIconForDest_Click);
                    objSpd.picSelectIconForDest.Click += new System.EventHandler(this.picSelectIconForDest_Click);
                    // Only the panel goes into the grid; the order of these adds is the order
                    // SelectedImageIndex indexes.
                    _IconGroupBox.Controls.Add(objSpd.picSelectIconForDestPanel);
                }
                catch
                {
                    System.Collections.Generic.List<string> kept = new System.Collections.Generic.List<string>(ImagePath);
                    kept.RemoveAt(_IconGroupBox.Controls.Count);
                    ImagePath = kept.ToArray();
                }
            }
        }
        #endregion AddImagesToGroupPanel
        #region GetImageFilesFromFolder
        /// <summary>
        /// This functions takes the path as input path and returns the all the image paths
        /// found on that folder 
        /// </summary>
        /// <returns>Array of Image Paths</returns>
        /// <param name="localpath">Path of the icon images folder</param>
        private string[] GetImageFilesFromFolder(string localpath)
        {
            // Matching paths are joined with '|' and split at the end; '|' cannot appear in a
            // Windows file name, so it cannot break a path apart.
            StringBuilder imageFileList = new StringBuilder();
            char[] split = { '|' };
            string[] folderFiles;
            string extension = null;
            // Throws when the folder is missing; DisplayIconsFromPath catches that.
            folderFiles = Directory.GetFiles(localpath);
            // Sorting fixes the tile order, which is also the order of ImagePath.
            Array.Sort(folderFiles, 0, folderFiles.Length);
            int fileIndex;
            for (fileIndex = 0; fileIndex < folderFiles.Length; fileIndex++)
            {
                // Strip away hidden files
                try
                {
                    // Hidden files are skipped and so get no tile.
                    if ((FileAttributes.Hidden & File.GetAttributes(folderFiles[fileIndex])) == FileAttributes.Hidden)
                    {
                        continue;
                    }
                }
                catch (FileNotFoundException)
                {
                    // A file that vanished between the listing and this check is skipped.
                    continue;
                }

                extension = System.IO.Path.GetExtension(folderFiles[fileIndex]);

                // The comparison is case-blind, so .JPG matches; .jpeg and .tiff do not, and such
                // files are skipped.
                switch (extension.ToLower(System.Globalization.CultureInfo.InvariantCulture))
                {
                    case ".jpg":
                    case ".tif":
                    case ".bmp":
                    case ".gif":
                    case ".png":
                        imageFileList.Append(folderFiles[fileIndex]);
                        // Appends the single '|' held in the array, so the list always ends with a
                        // separator.
                        imageFileList.Append(split);
                        break;
                    default:
                        // Skip bad file names, (This folder support's clips, which shows up as file name's)
                        continue;
                }

            }
            // For a.jpg and b.png the builder holds "a.jpg|b.png|"; the trailing '|' is removed so
            // the split gives two paths and no empty entry. With no match, null is returned.
            if (fileIndex > 0 && imageFileList.Length > 0)
            {
                imageFileList.Remove(imageFileList.Length - 1, 1);
                return imageFileList.ToString().Split(split);
            }
            else
            {
                return null;
            }
        }
        #endregion GetImageFilesFromFolder
        #endregion Display Icon From Path
        #endregion DisplayIconsFromPath

        #region Display Icon from Default Path
        #region Personalize Image Radio Button Click
        /// <summary>
        /// This function will reset all the icons color to the original white color and let the user
        /// know that he has to select the radio button I want to choose the instructions based of what he has selected
        /// </summary>
        /// <returns>void</returns>
        /// <param name="sender">Object that sent to this event</param>
        /// <param name="e">Events that were sucscribed to</param>
        private void picSelectIconForDest_Click(object sender, System.EventArgs e)
        {
            // Checking the grid option unchecks the browse option, so the reset below leaves the
            // tile colours alone.
            _ChooseIconRadioBtn.Checked = true;
            // The reset clears the preview, sets the index to -1 and disables OK; the preview call
            // further down re-enables OK.
            ResetAllChanges();
            _ChooseIconRadioBtn.Focus();

            // Walks every tile, highlighting the clicked one and whitening the rest; the sender
            // may be either the panel or its picture.
            for (int itemCount = 0; itemCount < _IconGroupBox.Controls.Count; itemCount++)
            {

                if (((Panel)_IconGroupBox.Controls[itemCount]) == sender ||
                    ((PictureBox)(((Panel)_IconGroupBox.Controls[itemCount])).Controls[0]) == sender)
                {
                    if (SelectedImageIndex != (-1))
                    {
                        ((Panel)_IconGroupBox.Controls[SelectedImageIndex]).BackColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor("White");
                    }

                    // This handler is the place that accepts a grid tile, so OK is enabled here.
                    _OKBtn.Enabled = true;
                    ((Panel)_IconGroupBox.Controls[itemCount]).BackColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor("Color8");

                    // Stored before the preview so OK later opens ImagePath at this index.
                    SelectedImageIndex = itemCount;
                    ShowSelectedImageInPersonalizePicBox(ImagePath[itemCount]);
                    // Must come after the preview, which writes the path into this box; clearing
                    // it keeps a grid choice from being read as a browsed file.
                    _IconPathTextBox.Text = "";
                }
                else
                {
                    ((Panel)_IconGroupBox.Controls[itemCount]).BackColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor("White");
                }
            }
        }
        #endregion Picture Container Picture Mouse Click
        #endregion Display Icon from Default Path

        #region DestinationSelection from Resource
        /// <summary>
        /// If I select cancel during the selection of the personalied image reset every thing to as it was and close the form
        /// </summary>
        /// <returns>Void</returns>
        /// <param name="sender">Object the send the request</param>
        /// <param name="e">Reference to the event that sent this</param>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // The button's DialogResult is Cancel, so the form closes after this; clearing the
            // field tells the caller nothing was chosen.
            SelectedImage = null;
        }


        /// <summary>
        /// Function to allow the user to browse and select the picture to upload
        /// </summary>
        /// <returns>Void</returns>
        /// <param name="sender">Object the send the request</param>
        /// <param name="e">Reference to the event that sent this</param>
        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            // Switches to the browse option; setting it from code does not raise its Click
            // handler.
            _PhotoInstructionRadioBtn.Checked = true;
            OpenFileDialog diaglogFile = new OpenFileDialog();
            // One filter entry: the first part is the text shown, the second is the
            // semicolon-separated pattern list.
            diaglogFile.Filter = "*.jpg,*.bmp,*.png,*.tif,*.gif|*.jpg;*.bmp;*.png;*.tif;*.gif";
            try
            {
                // Starts in the folder of the last good pick when it is set, not blank and still
                // exists, otherwise in the user's Pictures folder.
                if (strLastSelectedDirectory != null && string.Compare(strLastSelectedDirectory.Trim(), string.Empty) != 0 && Directory.Exists(strLastSelectedDirectory))
                {
                    diaglogFile.InitialDirectory = strLastSelectedDirectory;
                }
                else
                    diaglogFile.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
            }
            catch // this should never happen
            { diaglogFile.InitialDirectory = Directory.GetCurrentDirectory(); }

            // Nothing changes when the user cancels the file dialog.
            if (diaglogFile.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The preview loads the image first, so the folder is remembered and OK
                    // enabled only when the file decoded.
                    string filePath = diaglogFile.FileName;
                    //show the image...
                    ShowSelectedImageInPersonalizePicBox(filePath);
                    //everything worked, save this directory
                    DirectoryInfo parentFolder = Directory.GetParent(filePath);
                    strLastSelectedDirectory = parentFolder.FullName;

                    _IconPathTextBox.Text = filePath;
                    _OKBtn.Enabled = true;
                }
                catch
                {
                    // A file that is not a readable image clears the path and disables OK before
                    // the error is shown.
                    _IconPathTextBox.Text = "";
                    _OKBtn.Enabled = false;
                    MessageBox.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorInvalidImageFormat"));
                }
            }
        }

        /// <summary>
        /// Function to allow the user to ok their choices and close the dialogue
        /// </summary>
        /// <returns>Void</returns>
        /// <param name="sender">Object the send the request</param>
        /// <param name="e">Reference to the event that sent this</param>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // The reader is assigned only when the browsed file opens.
            BinaryReader fileReader = null;
            try
            {
                // The checked option decides whether the browsed file or the grid tile is the
                // choice.
                if (_PhotoInstructionRadioBtn.Checked == true)
                {
                    // Opening the file for reading checks that it still exists and can be read
                    // before it is accepted.
                    if (_IconPathTextBox.Text != "")
                    {
                        try
                        {
                            FileStream fs = File.OpenRead(_IconPathTextBox.Text);
                            fileReader = new BinaryReader(fs);
                            fileReader.Close();
                            SelectedImage = _IconPathTextBox.Text;
                            // The button's DialogResult is OK, so the caller sees OK with
                            // SelectedImage set.
                            Close();
                        }
                        catch (Exception)
                        {
	                        // something wrong with the file. display an error
                            IXVEVO.CUE.Windows.Controls.OneVoice.MessageDialog.Show(
                                string.Format(_isResources.StringResourceManager.GetString("ErrorFileProblem1"), this._IconPathTextBox.Text),
	                            _isResources.StringResourceManager.GetString("ErrorFileProblemTitle"));
                            // The OK button's DialogResult would close the form; None keeps it
                            // open so the user can choose again.
                            DialogResult = DialogResult.None;
                        }
                    }
                    else
                    {
                        // With no browsed path the stale preview is cleared and the dialog stays
                        // open.
                        IXVEVO.CUE.Windows.Controls.OneVoice.MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-InstructionNoSelection"));
                        if (picPersonalizeImage.Image != null)
                        {
                            picPersonalizeImage.Image = null;
                        }
                        DialogResult = DialogResult.None;
                    }
                }
                else
                {
                    // Opening the file checks the grid image can still be read; any failure is
                    // shown with the exception's message and keeps the dialog open.
                    try
                    {
                        System.IO.File.OpenRead(ImagePath[SelectedImageIndex]).Close();
                        if (SelectedImageIndex != (-1))
                        {
                            SelectedImage = ImagePath[SelectedImageIndex];
                        }
                        Close();
                    }
                    catch (Exception exc)
                    {
                        IXVEVO.CUE.Windows.Controls.OneVoice.MessageDialog.Show(string.Format(
                            _isResources.StringResourceManager.GetString("ErrorFileProblem1"), exc.Message));
                        DialogResult = DialogResult.None;
                    }
                }
            }
            catch
            {
                // Outer fallback: clears the path and disables OK before showing the
                // invalid-format message.
                _IconPathTextBox.Text = "";
                _OKBtn.Enabled = false;
                MessageBox.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorInvalidImageFormat"));
            }
        }

        /// <summary>
        /// During the change set the icons to white color and clear the preview picture
        /// </summary>
        /// <returns>void</returns>
        private void ResetAllChanges()
        {
            // Tile highlights are removed only while the browse option is checked; the preview,
            // selection index and OK state are reset either way.
            if (_PhotoInstructionRadioBtn.Checked)
            {
                for (int itemCount = 0; itemCount < _IconGroupBox.Controls.Count; itemCount++)
                {
                    ((Panel)_IconGroupBox.Controls[itemCount]).BackColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor("White");
                }
            }
            picPersonalizeImage.Image = null;
            SelectedImageIndex = (-1);

            _OKBtn.Enabled = false;
        }
        /// <summary>
        /// During the selection of the personalised image selection, if you select the radio button
        /// </summary>
        /// <returns>void</returns>
        /// <param name="sender">Object that sent to this event</param>
        /// <param name="e">Events that were sucscribed to</param>
        #region Chooses Personalized Select Browse Radio Button Click
        private void _PhotoInsRd_Click(object sender, System.EventArgs e)
        {
            // By the time Click fires the option is already checked, so the reset also whitens
            // every tile.
            ResetAllChanges();

            // The path box is emptied when a grid tile is chosen, so only a browsed path is
            // restored here.
            if (_IconPathTextBox.Text != string.Empty)
            {
                // previously they selected a icon to use, so we should show it here
                try
                {
                    // Redraws the preview and re-enables OK; a file that no longer loads clears
                    // the path and shows the error instead.
                    ShowSelectedImageInPersonalizePicBox(_IconPathTextBox.Text);
                    _OKBtn.Enabled = true;
                }
                catch (Exception exc)
                {
                    _IconPathTextBox.Text = "";
                    _OKBtn.Enabled = false;
                    IXVEVO.CUE.Windows.Controls.OneVoice.MessageDialog.Show(string.Format(
                        _isResources.StringResourceManager.GetString("ErrorFileProblem1"), exc.Message));
                }
            }
        }
        #endregion Chooses Personalized Selection Browse Radio Button Click
        #region Personalized Image Selection Screen Choose SPD Radio Button
        /// <summary>
        /// Forgets any tile choice and disables OK until a tile is clicked; the highlight and
        /// preview are left as they were.
        /// </summary>
        private void _ChooseIconRadioBtn_Click(object sender, System.EventArgs e)
        {
            SelectedImageIndex = (-1);
            _OKBtn.Enabled = false;
        }
        #endregion Personalized Selection Screen Chooose Selction of the next screen Radio Button

        #region Display The Panel inside the GroupPanel

        /// <summary>
        /// This Function loads the image into personalized Image Panel
        /// </summary>
        /// <returns>void</returns>
        /// <param name="ImgPath">Path of the Image that needs to be placed on the selection screen</param>
        private void ShowSelectedImageInPersonalizePicBox(string ImgPath)
        {
            // Landscape offset and bound, matching the landscape tiles in the grid.
            int xLoc = 6, yLoc = 7;
            int calculatedWidth = 67, calculatedHeight = 47;
            int marginImageHeight = 5, marginImageWidth = 5;
            Bitmap bmpTemp = null;
            // A missing file leaves the preview, path box and OK state as they were.
            if (System.IO.File.Exists(ImgPath))
            {
                // OK and the path are set before the image is read; when the read throws, the
                // caller's catch clears them again.
                _OKBtn.Enabled = true;
                _IconPathTextBox.Text = ImgPath;
                bmpTemp = (Bitmap)Image.FromFile(ImgPath);
                // Landscape: thumbnail bounded by 47 high and 67 wide at offset (6, 7).
                if (bmpTemp.Width > bmpTemp.Height) // picture is in landscape mode.
                {
                    picPersonalizeImage.Location = new Point(xLoc, yLoc);
                    picPersonalizeImage.Image = Image.FromStream(CommonFunctions.CreateThumbNail(ImgPath,ImgPath.Substring(ImgPath.LastIndexOf(".") + 1).ToUpper(), calculatedHeight, calculatedWidth));
                    picPersonalizeImage.Size = new Size(picPersonalizeImage.Image.Width, picPersonalizeImage.Image.Height);
                }
                else if (bmpTemp.Height > bmpTemp.Width)
                {
                    // Portrait: bounded by 60 high and 76 - 10 = 66 wide, placed at X = 3 * 5 =
                    // 15, Y = 1.
                    picPersonalizeImage.Image =
                        Image.FromStream(CommonFunctions.CreateThumbNail(ImgPath,
                        ImgPath.Substring(ImgPath.LastIndexOf(".") + 1).ToUpper(),
                        iGrpImageHeight, iGrpImageWidth - (2 * marginImageWidth)));
                    picPersonalizeImage.Location = new Point(3 * marginImageHeight, 1);
                    picPersonalizeImage.Size = new Size(picPersonalizeImage.Image.Width, picPersonalizeImage.Image.Height);
                }
                else
                {
                    // Square: the box is fixed at 76 by 60 at offset (10, 10), and the thumbnail
                    // is fitted to the box.
                    int calX = 10, calY = 10;
                    picPersonalizeImage.Location = new Point(calX, calY);
                    picPersonalizeImage.Size = new Size(iGrpImageWidth, iGrpImageHeight);
                    picPersonalizeImage.Image = 
                        Image.FromStream(CommonFunctions.CreateThumbNail(ImgPath,
                        ImgPath.Substring(ImgPath.LastIndexOf(".") + 1).ToUpper(),
                        picPersonalizeImage.Height, picPersonalizeImage.Width));
                }
                bmpTemp.Dispose();
            }
        }


        #endregion DisplayPanel

        #endregion
    }
}
