/*
 * Builds the page where a user creates or edits a sharing shortcut, which has an icon image, a
 * name and a list of e-mail addresses. The shortcut is saved as a Destination element in
 * Destinations.xml in the user's local application data folder. Activate must run before the page
 * is used. It takes the session object, reads whether this is a new or an existing destination,
 * clears the address rows, and then either builds five empty rows or fills rows from the session's
 * '#'-separated address string. Address rows are EmailAddress objects held in emailAddList, paired
 * by index with their panels in pnlCrtDestEmailPanel, and one shared EmailAutoFill list follows
 * whichever row last changed. Save validates the fields, writes or replaces the XML node, updates
 * the address cache and raises Transition. Cancel raises Transition without writing.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

using IXVEVO.CUE.Windows.Controls.OneVoice;
using IXVEVO.CUE.Skinning.OneVoiceSkin;
using IXVEVO.CUE.Gallery.InstantShareResources;

using IXVEVO.CUE.Utilities.InteropServices.ContextManager;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	/// <summary>
	/// A tab page that reports where to go next through its Transition event. Save and Cancel both
	/// invoke Transition directly, so a handler must be attached before either button can be
	/// clicked.
	/// </summary>
	public class EditDestinationPanel : ISTabPage
	{
		public delegate void EditDestinationDoneDelegate();

		//controls
		private EmailAddressesList emailAddList;
		/// <summary>
		/// A new icon dialog is created on each click of the icon area, so no choice carries over
		/// between dialogs.
		/// </summary>
		private SelectIconDialogBox iconDB;
		/// <summary>
		/// A new address book object is created on each address book click.
		/// </summary>
		private Interop.HPAddressBk.AddressBookClass addressBook;

		//constants
		private int iEmailAddressTextBoxWidth = 300;
		private int iEmailAddressTextBoxHeight = 22;

		//iMaxEmailAddresses
		private int iNumberEmailAddressTextBox = 5;

		private int iMaxDestLength = 128;

		// Variables
		private bool bNewDestination = false;

		/// <summary>
		/// The header is added to Controls at the end of InitializeStrings, and Activate sets its
		/// title for create or edit mode.
		/// </summary>
		private HeaderPanel _HeaderPanel = new HeaderPanel();

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The constructor fills this from the session singleton, and Activate replaces it with the
		/// session passed in.
		/// </summary>
		private SessionObject _SessionObject;

		/// <summary>
		/// A single popup list is shared by every address row. Its EmailField is pointed at the
		/// text box of the row that raised the latest text change, and the key and selection
		/// handlers write into that field.
		/// </summary>
		private EmailAutoFill _EmailAutoFill;
		private EmailAddress emailAdd;

		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel pnlCrtDestEmailPanel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel pnlSelectedIconPanel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox picEditDestinationIconImage;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label lblEditDestIconLabel;
		/// <summary>
		/// This is true while the mouse is over the popup. A row that loses focus because of a
		/// click on the list then leaves the popup open until the click is handled.
		/// </summary>
		private bool _FocusOnPopup = false;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _ShortcutNameLabel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _ImageLabel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.TextBox _ShortcutTextBox;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _AddressBookLabel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _AddressesLabel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.LinkLabel _AddMoreLabel;
		private IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton _ChangeIconBtn;
		private IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton _SaveBtn;
		private IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton _CancelBtn;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _ShortcutNameLabelErrMsg;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _ImageLabelErrMsg;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _AddressesLabelErrMsg;
		/// <summary>
		/// This is the placeholder image. Save compares the picture box Image with this exact
		/// object to find out that no icon was chosen, so ShowGenericIcon must assign this same
		/// instance and not a copy.
		/// </summary>
		private Image _GenericIcon;
		/// <summary>
		/// Holds the chosen icon's path, set by Activate in edit mode, by the icon dialog and by a
		/// drop. The path written to the XML is taken from lblEditDestIconLabel, which ShowIcon
		/// sets.
		/// </summary>
		private string DestinationIconPath;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox pboxAddressBook;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _ShortcutInstructionLabel;
		/// <summary>
		/// Used by Save and CheckIfShortcutNameAlreadyExists to resolve the user's local
		/// application data folder.
		/// </summary>
		private ContextManager _ContextManager = new ContextManager();
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel pnlCreateShortcut1;
		public IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel pnlCreateShortcut2;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel pnlCreateShortcut3;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox picStepNumber2;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox picStepNumber1;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox picStepNumber3;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.LinkLabel _TourLink;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox _TourIcon;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel pnlTourLink;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label picStepNumberLabel1;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label picStepNumberLabel2;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label picStepNumberLabel3;

		/// <summary>
		/// Holds the tray state read in Activate before it is forced on. Cancel passes the negation
		/// of this value back to the tray.
		/// </summary>
		private bool _TrayState = false;

		public event TransitionEvent Transition;

		#region Constructor
		/// <summary>
		/// The order matters. InitializeComponent creates the controls, InitializeStrings replaces
		/// their designer texts, and only then are images and colours set on them.
		/// </summary>
		public EditDestinationPanel()
		{
			Trace.IndentLevel = 1;
			Trace.WriteLine("EditDestinationPanel:  EditDestinationPanel:  Constructor");
			Trace.IndentLevel = 2;
			InitializeComponent();
			InitializeStrings();

			emailAdd = new EmailAddress(pnlCrtDestEmailPanel.Width - 16);
			// The address book picture gets its click handler here, while the label next to it is
			// wired to the same handler in InitializeComponent.
			pboxAddressBook.Image = (Bitmap)Skin.GetBitmapByID("is\\is-addressbook.png");
			
			pboxAddressBook.Click += new EventHandler(pboxAddressBook_Click);
			
			emailAddList = new EmailAddressesList();


			Image resizeImage = Skin.GetBitmapByID("is\\is-PhotoBoxPerson.png");
			// The placeholder is made as a thumbnail of the picture box size, so it fits the box
			// the same way the icons chosen later do.
			_GenericIcon = Image.FromStream(CommonFunctions.CreateThumbNail(resizeImage, "PNG", picEditDestinationIconImage.Height, picEditDestinationIconImage.Width));

			// Both the picture and the panel around it accept drops and share the same DragEnter
			// and DragDrop handlers, so a file dropped on the border works as well.
			picEditDestinationIconImage.AllowDrop = true;
			pnlSelectedIconPanel.AllowDrop = true;
			_ContextManager.ContextID = null;

			string path = Skin.GetFullPathForBitmapID("fw\\fw-step.png");
			// The format name is the text after the last dot, in upper case. For example,
			// "...\fw-step.png" gives "PNG". All three step images come from one file, each scaled
			// to its own box.
			picStepNumber1.Image = Image.FromStream(CommonFunctions.CreateThumbNail(path, path.Substring(path.LastIndexOf(".") + 1).ToUpper(), picStepNumber1.Height, picStepNumber1.Width));
			picStepNumber2.Image = Image.FromStream(CommonFunctions.CreateThumbNail(path, path.Substring(path.LastIndexOf(".") + 1).ToUpper(), picStepNumber2.Height, picStepNumber2.Width));
			picStepNumber3.Image = Image.FromStream(CommonFunctions.CreateThumbNail(path, path.Substring(path.LastIndexOf(".") + 1).ToUpper(), picStepNumber3.Height, picStepNumber3.Width));

			// Each number label is brought in front of its step image, so its text is drawn on top
			// of the picture.
			picStepNumberLabel1.BackColor = Color.FromArgb(117, 145, 172);
			picStepNumberLabel1.ForeColor = Skin.GetColor("White");
			picStepNumberLabel1.BringToFront();
			picStepNumberLabel2.BackColor = Color.FromArgb(117, 145, 172);
			picStepNumberLabel2.ForeColor = Skin.GetColor("White");
			picStepNumberLabel2.BringToFront();
			picStepNumberLabel3.BackColor = Color.FromArgb(117, 145, 172);
			picStepNumberLabel3.ForeColor = Skin.GetColor("White");
			picStepNumberLabel3.BringToFront();

			_SessionObject = SessionObject.Instance();
			_ShortcutTextBox.Font = _SessionObject._LOCFont;

		}
		#endregion Constructor
		/// <summary>
		/// Sets the localised texts from the resource manager, and these overwrite the texts the
		/// designer loaded.
		/// </summary>
		private void InitializeStrings()
		{
			Trace.WriteLine("EditDestinationPanel:  EditDestinationPanel:  InitializeStrings");

			_ImageLabel.Text = _isResources.StringResourceManager.GetString("Shrek-LabelSelectShortcutImage");
			_AddressBookLabel.Text = _isResources.StringResourceManager.GetString("Shrek-LabelAddressBook");
			_AddMoreLabel.Text = _isResources.StringResourceManager.GetString("Shrek-InstructionAddMore");
			_ChangeIconBtn.Text = _isResources.StringResourceManager.GetString("Shrek-InstructionChangeIcon");
			_ShortcutNameLabel.Text = _isResources.StringResourceManager.GetString("Shrek-LabelEnterShortcutName");
			_ShortcutInstructionLabel.Text = _isResources.StringResourceManager.GetString("Shrek-InstructionCreateDestination");
			_AddressesLabel.Text = _isResources.StringResourceManager.GetString("Shrek-LabelEnterEmailAddresses");
			_AddressBookLabel.ForeColor = Skin.GetColor("Color2");

			_TourLink.Text = _isResources.StringResourceManager.GetString("Shrek-TakeTheTour");
			_TourLink.LinkColor = Skin.GetColor("Color2");


			_SaveBtn.Text = _isResources.StringResourceManager.GetString("Shrek-BtnSave");
			_CancelBtn.Text = _isResources.StringResourceManager.GetString("BtnCancel");
			
			
			// If the tour arrow image cannot be loaded, the error is ignored and the tour icon
			// stays without an image.
			try
			{
				_TourIcon.Image = (Bitmap)Skin.GetBitmapByID("is\\is-tourarrow.png");
				
			}
			catch
			{
			}
			

			// A button caption longer than 14 characters makes the button taller, at 30 pixels. A
			// 20-character caption, for example, gets the taller button, while one of 14
			// characters keeps the designer height.
			if ((_ChangeIconBtn.Text).Length > 14)
			{
				_ChangeIconBtn.Height = 30;
			}

			this.Controls.Add(_HeaderPanel);

		}
		#region Public Methods
		/// <summary>
		/// Resets the whole form for each showing. Nothing typed during an earlier visit survives,
		/// because the rows, the name and the icon are all cleared before the mode is chosen.
		/// </summary>
		public override void Activate(ref SessionObject so)
		{
			Trace.WriteLine("EditDestinationPanel:  Activate");

			_SessionObject = so;

			// The current tray state is saved before the tray is forced on, so that Cancel can use
			// it later.
			_TrayState = _SessionObject._Tray.GetTrayState();
			_SessionObject._Tray.SetTrayState(true);
			_HeaderPanel.SessionObj = _SessionObject;
			_SessionObject.SetHelpPath("GTCreateEditShortcut.htm");


			// The session flag selects the mode. Save sets it to true afterwards and Cancel sets
			// it to false.
			bNewDestination = _SessionObject._NewDestination;
			// The list and the panel are cleared together. Code that follows uses index j in both
			// emailAddList and pnlCrtDestEmailPanel.Controls, so they must keep the same count and
			// order.
			if (emailAddList != null)
			{
				emailAddList.Clear();
			}
			if (pnlCrtDestEmailPanel.Controls.Count > 0)
			{
				pnlCrtDestEmailPanel.Controls.Clear();
			}

			this._ShortcutTextBox.Clear();

			//resetting dest icon
			ShowGenericIcon();

			// A new destination gets five empty rows. An existing one gets exactly one row per
			// stored address, with no empty rows added.
			if (bNewDestination)
			{
				_HeaderPanel._TitleLabel.Text = _isResources.StringResourceManager.GetString("Shrek-LabelCreateShortcut");
				BuildEmailAddressesPanelForCreateDestinationScreen();
			}
			else
			{
				_HeaderPanel._TitleLabel.Text = _isResources.StringResourceManager.GetString("Shrek-LabelModifyDestination");
			    char[] splitter = { '#' };
				_ShortcutTextBox.Text = _SessionObject._DestinationName;

				BuildEmailAddressesPanelForCreateDestinationScreen(_SessionObject._To.Split(splitter));


				DestinationIconPath = _SessionObject._DestIconPath;
				// The icon is shown only when its file still exists and the path differs from the
				// generic person image, compared without regard to case. A missing file or a generic
				// path leaves the placeholder in place, so a save fails the image check until a new
				// icon is picked.
				if (File.Exists(DestinationIconPath) && 0 != String.Compare(DestinationIconPath, Skin.GetFullPathForBitmapID("is\\is-PhotoBoxPerson.png"), true, System.Globalization.CultureInfo.CurrentCulture))
				{
					ShowIcon(_SessionObject._DestIconPath);
				}

			}
		}

		#endregion Public Methods

		#region Dispose
		/// <summary>
		/// Only the components container is disposed here, and base.Dispose handles the child
		/// controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion Dispose

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditDestinationPanel));
			this._SaveBtn = new IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton();
			this._CancelBtn = new IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton();
			this._AddressesLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._AddMoreLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.LinkLabel();
			this.pnlCrtDestEmailPanel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			this._EmailAutoFill = new EmailAutoFill();
			this.pnlSelectedIconPanel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			this.picEditDestinationIconImage = new IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox();
			this.lblEditDestIconLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._ImageLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._ShortcutNameLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._ShortcutTextBox = new IXVEVO.CUE.Windows.Controls.LimitedL10N.TextBox();
			this._AddressBookLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._ChangeIconBtn = new IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton();
			this._ShortcutNameLabelErrMsg = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._ImageLabelErrMsg = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._AddressesLabelErrMsg = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this.pboxAddressBook = new IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox();
			this._ShortcutInstructionLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this.pnlCreateShortcut1 = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			this.picStepNumber1 = new IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox();
			this.picStepNumberLabel1 = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this.pnlCreateShortcut2 = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			this.picStepNumberLabel2 = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this.picStepNumber2 = new IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox();
			this.pnlCreateShortcut3 = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			this.picStepNumberLabel3 = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this.picStepNumber3 = new IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox();
			this._TourLink = new IXVEVO.CUE.Windows.Controls.LimitedL10N.LinkLabel();
			this._TourIcon = new IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox();
			this.pnlTourLink = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			this.pnlSelectedIconPanel.SuspendLayout();
			this.pnlCreateShortcut1.SuspendLayout();
			this.pnlCreateShortcut2.SuspendLayout();
			this.pnlCreateShortcut3.SuspendLayout();
			this.pnlTourLink.SuspendLayout();
			this.SuspendLayout();
			// 
			// _SaveBtn
			// 
			this._SaveBtn.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this._SaveBtn.CommandButtonStyle = IXVEVO.CUE.Windows.Controls.OneVoice.CommandButtonStyleEnum.Primary;
			this._SaveBtn.Font = ((System.Drawing.Font)(resources.GetObject("_SaveBtn.Font")));
			this._SaveBtn.Image = null;
			this._SaveBtn.Location = ((System.Drawing.Point)(resources.GetObject("_SaveBtn.Location")));
			this._SaveBtn.Name = "_SaveBtn";
			this._SaveBtn.Size = ((System.Drawing.Size)(resources.GetObject("_SaveBtn.Size")));
			this._SaveBtn.TabIndex = 6;
			this._SaveBtn.Text = resources.GetString("_SaveBtn.Text");
			this._SaveBtn.Click += new System.EventHandler(this.btnSaveDestination_Click);
			// 
			// _CancelBtn
			// 
			this._CancelBtn.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this._CancelBtn.CommandButtonStyle = IXVEVO.CUE.Windows.Controls.OneVoice.CommandButtonStyleEnum.Primary;
			this._CancelBtn.Font = ((System.Drawing.Font)(resources.GetObject("_CancelBtn.Font")));
			this._CancelBtn.Image = null;
			this._CancelBtn.Location = ((System.Drawing.Point)(resources.GetObject("_CancelBtn.Location")));
			this._CancelBtn.Name = "_CancelBtn";
			this._CancelBtn.Size = ((System.Drawing.Size)(resources.GetObject("_CancelBtn.Size")));
			this._CancelBtn.TabIndex = 7;
			this._CancelBtn.Text = resources.GetString("_CancelBtn.Text");
			this._CancelBtn.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// _AddressesLabel
			// 
			this._AddressesLabel.Font = ((System.Drawing.Font)(resources.GetObject("_AddressesLabel.Font")));
			this._AddressesLabel.Image = null;
			this._AddressesLabel.Location = ((System.Drawing.Point)(resources.GetObject("_AddressesLabel.Location")));
			this._AddressesLabel.Name = "_AddressesLabel";
			this._AddressesLabel.Size = ((System.Drawing.Size)(resources.GetObject("_AddressesLabel.Size")));
			this._AddressesLabel.TabIndex = 0;
			this._AddressesLabel.Text = resources.GetString("_AddressesLabel.Text");
			// 
			// _AddMoreLabel
			// 
			this._AddMoreLabel.ActiveLinkColor = System.Drawing.SystemColors.WindowText;
			this._AddMoreLabel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this._AddMoreLabel.Font = ((System.Drawing.Font)(resources.GetObject("_AddMoreLabel.Font")));
			this._AddMoreLabel.Image = null;
			this._AddMoreLabel.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("_AddMoreLabel.LinkArea")));
			this._AddMoreLabel.LinkColor = System.Drawing.Color.Black;
			this._AddMoreLabel.Location = ((System.Drawing.Point)(resources.GetObject("_AddMoreLabel.Location")));
			this._AddMoreLabel.Name = "_AddMoreLabel";
			this._AddMoreLabel.Size = ((System.Drawing.Size)(resources.GetObject("_AddMoreLabel.Size")));
			this._AddMoreLabel.TabIndex = 5;
			this._AddMoreLabel.TabStop = true;
			this._AddMoreLabel.Text = resources.GetString("_AddMoreLabel.Text");
			this._AddMoreLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this._AddMoreLabel.Click += new System.EventHandler(this.lnkAddMoreEmailAddrs_Click);
			// 
			// pnlCrtDestEmailPanel
			// 
			this.pnlCrtDestEmailPanel.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right);
			this.pnlCrtDestEmailPanel.AutoScroll = true;
			this.pnlCrtDestEmailPanel.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.pnlCrtDestEmailPanel.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.pnlCrtDestEmailPanel.Font = ((System.Drawing.Font)(resources.GetObject("pnlCrtDestEmailPanel.Font")));
			this.pnlCrtDestEmailPanel.Location = ((System.Drawing.Point)(resources.GetObject("pnlCrtDestEmailPanel.Location")));
			this.pnlCrtDestEmailPanel.Name = "pnlCrtDestEmailPanel";
			this.pnlCrtDestEmailPanel.Size = ((System.Drawing.Size)(resources.GetObject("pnlCrtDestEmailPanel.Size")));
			this.pnlCrtDestEmailPanel.TabIndex = 4;
			// 
			// _EmailAutoFill
			// 
			this._EmailAutoFill.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._EmailAutoFill.ColumnWidth = ((int)(resources.GetObject("_EmailAutoFill.ColumnWidth")));
			this._EmailAutoFill.EmailField = null;
			this._EmailAutoFill.Font = ((System.Drawing.Font)(resources.GetObject("_EmailAutoFill.Font")));
			this._EmailAutoFill.HorizontalExtent = ((int)(resources.GetObject("_EmailAutoFill.HorizontalExtent")));
			this._EmailAutoFill.HorizontalScrollbar = ((bool)(resources.GetObject("_EmailAutoFill.HorizontalScrollbar")));
			this._EmailAutoFill.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_EmailAutoFill.ImeMode")));
			this._EmailAutoFill.IntegralHeight = ((bool)(resources.GetObject("_EmailAutoFill.IntegralHeight")));
			this._EmailAutoFill.IsMouseOnTop = false;
			this._EmailAutoFill.IsMultipleEmailIdsAllowed = false;
			this._EmailAutoFill.IsSelecting = false;
			this._EmailAutoFill.ItemHeight = ((int)(resources.GetObject("_EmailAutoFill.ItemHeight")));
			this._EmailAutoFill.Location = ((System.Drawing.Point)(resources.GetObject("_EmailAutoFill.Location")));
			this._EmailAutoFill.Name = "_EmailAutoFill";
			this._EmailAutoFill.ScrollAlwaysVisible = ((bool)(resources.GetObject("_EmailAutoFill.ScrollAlwaysVisible")));
			this._EmailAutoFill.Size = ((System.Drawing.Size)(resources.GetObject("_EmailAutoFill.Size")));
			this._EmailAutoFill.TabIndex = 0;
			this._EmailAutoFill.Visible = false;
			this._EmailAutoFill.Click += new System.EventHandler(this.EmailAddressSelected);
			this._EmailAutoFill.MouseEnter += new System.EventHandler(this._EmailAutoFill_MouseEnter);
			this._EmailAutoFill.MouseLeave += new System.EventHandler(this._EmailAutoFill_MouseLeave);
			// 
			// pnlSelectedIconPanel
			// 
			this.pnlSelectedIconPanel.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.pnlSelectedIconPanel.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.pnlSelectedIconPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlSelectedIconPanel.Controls.Add(this.picEditDestinationIconImage);
			this.pnlSelectedIconPanel.Font = ((System.Drawing.Font)(resources.GetObject("pnlSelectedIconPanel.Font")));
			this.pnlSelectedIconPanel.Location = ((System.Drawing.Point)(resources.GetObject("pnlSelectedIconPanel.Location")));
			this.pnlSelectedIconPanel.Name = "pnlSelectedIconPanel";
			this.pnlSelectedIconPanel.Size = ((System.Drawing.Size)(resources.GetObject("pnlSelectedIconPanel.Size")));
			this.pnlSelectedIconPanel.TabIndex = 0;
			this.pnlSelectedIconPanel.Click += new System.EventHandler(this.picEditDestinationIconImage_Click);
			this.pnlSelectedIconPanel.DragEnter += new System.Windows.Forms.DragEventHandler(this.picEditDestinationIconImage_DragEnter);
			this.pnlSelectedIconPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.picEditDestinationIconImage_DragDrop);
			// 
			// picEditDestinationIconImage
			// 
			this.picEditDestinationIconImage.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(238)), ((System.Byte)(238)), ((System.Byte)(238)));
			this.picEditDestinationIconImage.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picEditDestinationIconImage.Location = ((System.Drawing.Point)(resources.GetObject("picEditDestinationIconImage.Location")));
			this.picEditDestinationIconImage.Name = "picEditDestinationIconImage";
			this.picEditDestinationIconImage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("picEditDestinationIconImage.RightToLeft")));
			this.picEditDestinationIconImage.Size = ((System.Drawing.Size)(resources.GetObject("picEditDestinationIconImage.Size")));
			this.picEditDestinationIconImage.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("picEditDestinationIconImage.SizeMode")));
			this.picEditDestinationIconImage.TabIndex = 0;
			this.picEditDestinationIconImage.TabStop = false;
			this.picEditDestinationIconImage.Click += new System.EventHandler(this.picEditDestinationIconImage_Click);
			this.picEditDestinationIconImage.DragEnter += new System.Windows.Forms.DragEventHandler(this.picEditDestinationIconImage_DragEnter);
			this.picEditDestinationIconImage.DragDrop += new System.Windows.Forms.DragEventHandler(this.picEditDestinationIconImage_DragDrop);
			// 
			// lblEditDestIconLabel
			// 
			this.lblEditDestIconLabel.Font = ((System.Drawing.Font)(resources.GetObject("lblEditDestIconLabel.Font")));
			this.lblEditDestIconLabel.Image = null;
			this.lblEditDestIconLabel.Location = ((System.Drawing.Point)(resources.GetObject("lblEditDestIconLabel.Location")));
			this.lblEditDestIconLabel.Name = "lblEditDestIconLabel";
			this.lblEditDestIconLabel.Size = ((System.Drawing.Size)(resources.GetObject("lblEditDestIconLabel.Size")));
			this.lblEditDestIconLabel.TabIndex = 0;
			this.lblEditDestIconLabel.Text = resources.GetString("lblEditDestIconLabel.Text");
			this.lblEditDestIconLabel.Click += new System.EventHandler(this.picEditDestinationIconImage_Click);
			// 
			// _ImageLabel
			// 
			this._ImageLabel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right);
			this._ImageLabel.Font = ((System.Drawing.Font)(resources.GetObject("_ImageLabel.Font")));
			this._ImageLabel.Image = null;
			this._ImageLabel.Location = ((System.Drawing.Point)(resources.GetObject("_ImageLabel.Location")));
			this._ImageLabel.Name = "_ImageLabel";
			this._ImageLabel.Size = ((System.Drawing.Size)(resources.GetObject("_ImageLabel.Size")));
			this._ImageLabel.TabIndex = 0;
			this._ImageLabel.Text = resources.GetString("_ImageLabel.Text");
			// 
			// _ShortcutNameLabel
			// 
			this._ShortcutNameLabel.Font = ((System.Drawing.Font)(resources.GetObject("_ShortcutNameLabel.Font")));
			this._ShortcutNameLabel.Image = null;
			this._ShortcutNameLabel.Location = ((System.Drawing.Point)(resources.GetObject("_ShortcutNameLabel.Location")));
			this._ShortcutNameLabel.Name = "_ShortcutNameLabel";
			this._ShortcutNameLabel.Size = ((System.Drawing.Size)(resources.GetObject("_ShortcutNameLabel.Size")));
			this._ShortcutNameLabel.TabIndex = 0;
			this._ShortcutNameLabel.Text = resources.GetString("_ShortcutNameLabel.Text");
			// 
			// _ShortcutTextBox
			// 
			this._ShortcutTextBox.Font = ((System.Drawing.Font)(resources.GetObject("_ShortcutTextBox.Font")));
			this._ShortcutTextBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_ShortcutTextBox.ImeMode")));
			this._ShortcutTextBox.Location = ((System.Drawing.Point)(resources.GetObject("_ShortcutTextBox.Location")));
			this._ShortcutTextBox.MaxLength = 128;
			this._ShortcutTextBox.Name = "_ShortcutTextBox";
			this._ShortcutTextBox.Size = ((System.Drawing.Size)(resources.GetObject("_ShortcutTextBox.Size")));
			this._ShortcutTextBox.TabIndex = 2;
			this._ShortcutTextBox.Text = resources.GetString("_ShortcutTextBox.Text");
			// 
			// _AddressBookLabel
			// 
			this._AddressBookLabel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this._AddressBookLabel.Cursor = System.Windows.Forms.Cursors.Hand;
			this._AddressBookLabel.Font = ((System.Drawing.Font)(resources.GetObject("_AddressBookLabel.Font")));
			this._AddressBookLabel.Image = null;
			this._AddressBookLabel.Location = ((System.Drawing.Point)(resources.GetObject("_AddressBookLabel.Location")));
			this._AddressBookLabel.Name = "_AddressBookLabel";
			this._AddressBookLabel.Size = ((System.Drawing.Size)(resources.GetObject("_AddressBookLabel.Size")));
			this._AddressBookLabel.TabIndex = 3;
			this._AddressBookLabel.Text = resources.GetString("_AddressBookLabel.Text");
			this._AddressBookLabel.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			this._AddressBookLabel.Click += new System.EventHandler(this.pboxAddressBook_Click);
			// 
			// _ChangeIconBtn
			// 
			this._ChangeIconBtn.CommandButtonStyle = IXVEVO.CUE.Windows.Controls.OneVoice.CommandButtonStyleEnum.Primary;
			this._ChangeIconBtn.Font = ((System.Drawing.Font)(resources.GetObject("_ChangeIconBtn.Font")));
			this._ChangeIconBtn.Image = null;
			this._ChangeIconBtn.Location = ((System.Drawing.Point)(resources.GetObject("_ChangeIconBtn.Location")));
			this._ChangeIconBtn.Name = "_ChangeIconBtn";
			this._ChangeIconBtn.Size = ((System.Drawing.Size)(resources.GetObject("_ChangeIconBtn.Size")));
			this._ChangeIconBtn.TabIndex = 1;
			this._ChangeIconBtn.Text = resources.GetString("_ChangeIconBtn.Text");
			this._ChangeIconBtn.Click += new System.EventHandler(this.picEditDestinationIconImage_Click);
			// 
			// _ShortcutNameLabelErrMsg
			// 
			this._ShortcutNameLabelErrMsg.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right);
			this._ShortcutNameLabelErrMsg.Font = ((System.Drawing.Font)(resources.GetObject("_ShortcutNameLabelErrMsg.Font")));
			this._ShortcutNameLabelErrMsg.ForeColor = System.Drawing.Color.Red;
			this._ShortcutNameLabelErrMsg.Image = null;
			this._ShortcutNameLabelErrMsg.Location = ((System.Drawing.Point)(resources.GetObject("_ShortcutNameLabelErrMsg.Location")));
			this._ShortcutNameLabelErrMsg.Name = "_ShortcutNameLabelErrMsg";
			this._ShortcutNameLabelErrMsg.Size = ((System.Drawing.Size)(resources.GetObject("_ShortcutNameLabelErrMsg.Size")));
			this._ShortcutNameLabelErrMsg.TabIndex = 0;
			this._ShortcutNameLabelErrMsg.Text = resources.GetString("_ShortcutNameLabelErrMsg.Text");
			// 
			// _ImageLabelErrMsg
			// 
			this._ImageLabelErrMsg.Font = ((System.Drawing.Font)(resources.GetObject("_ImageLabelErrMsg.Font")));
			this._ImageLabelErrMsg.ForeColor = System.Drawing.Color.Red;
			this._ImageLabelErrMsg.Image = null;
			this._ImageLabelErrMsg.Location = ((System.Drawing.Point)(resources.GetObject("_ImageLabelErrMsg.Location")));
			this._ImageLabelErrMsg.Name = "_ImageLabelErrMsg";
			this._ImageLabelErrMsg.Size = ((System.Drawing.Size)(resources.GetObject("_ImageLabelErrMsg.Size")));
			this._ImageLabelErrMsg.TabIndex = 0;
			this._ImageLabelErrMsg.Text = resources.GetString("_ImageLabelErrMsg.Text");
			// 
			// _AddressesLabelErrMsg
			// 
			this._AddressesLabelErrMsg.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right);
			this._AddressesLabelErrMsg.Font = ((System.Drawing.Font)(resources.GetObject("_AddressesLabelErrMsg.Font")));
			this._AddressesLabelErrMsg.ForeColor = System.Drawing.Color.Red;
			this._AddressesLabelErrMsg.Image = null;
			this._AddressesLabelErrMsg.Location = ((System.Drawing.Point)(resources.GetObject("_AddressesLabelErrMsg.Location")));
			this._AddressesLabelErrMsg.Name = "_AddressesLabelErrMsg";
			this._AddressesLabelErrMsg.Size = ((System.Drawing.Size)(resources.GetObject("_AddressesLabelErrMsg.Size")));
			this._AddressesLabelErrMsg.TabIndex = 0;
			this._AddressesLabelErrMsg.Text = resources.GetString("_AddressesLabelErrMsg.Text");
			// 
			// pboxAddressBook
			// 
			this.pboxAddressBook.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.pboxAddressBook.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pboxAddressBook.Location = ((System.Drawing.Point)(resources.GetObject("pboxAddressBook.Location")));
			this.pboxAddressBook.Name = "pboxAddressBook";
			this.pboxAddressBook.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pboxAddressBook.RightToLeft")));
			this.pboxAddressBook.Size = ((System.Drawing.Size)(resources.GetObject("pboxAddressBook.Size")));
			this.pboxAddressBook.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pboxAddressBook.SizeMode")));
			this.pboxAddressBook.TabIndex = 43;
			this.pboxAddressBook.TabStop = false;
			// 
			// _ShortcutInstructionLabel
			// 
			this._ShortcutInstructionLabel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right);
			this._ShortcutInstructionLabel.Font = ((System.Drawing.Font)(resources.GetObject("_ShortcutInstructionLabel.Font")));
			this._ShortcutInstructionLabel.Image = null;
			this._ShortcutInstructionLabel.Location = ((System.Drawing.Point)(resources.GetObject("_ShortcutInstructionLabel.Location")));
			this._ShortcutInstructionLabel.Name = "_ShortcutInstructionLabel";
			this._ShortcutInstructionLabel.Size = ((System.Drawing.Size)(resources.GetObject("_ShortcutInstructionLabel.Size")));
			this._ShortcutInstructionLabel.TabIndex = 44;
			this._ShortcutInstructionLabel.Text = resources.GetString("_ShortcutInstructionLabel.Text");
			// 
			// pnlCreateShortcut1
			// 
			this.pnlCreateShortcut1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)));
			this.pnlCreateShortcut1.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.pnlCreateShortcut1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.pnlCreateShortcut1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(238)), ((System.Byte)(238)), ((System.Byte)(238)));
			this.pnlCreateShortcut1.Controls.Add(this.picStepNumber1);
			this.pnlCreateShortcut1.Controls.Add(this._ImageLabel);
			this.pnlCreateShortcut1.Controls.Add(this._ChangeIconBtn);
			this.pnlCreateShortcut1.Controls.Add(this._ImageLabelErrMsg);
			this.pnlCreateShortcut1.Controls.Add(this.pnlSelectedIconPanel);
			this.pnlCreateShortcut1.Controls.Add(this.picStepNumberLabel1);
			this.pnlCreateShortcut1.Font = ((System.Drawing.Font)(resources.GetObject("pnlCreateShortcut1.Font")));
			this.pnlCreateShortcut1.Location = ((System.Drawing.Point)(resources.GetObject("pnlCreateShortcut1.Location")));
			this.pnlCreateShortcut1.Name = "pnlCreateShortcut1";
			this.pnlCreateShortcut1.Size = ((System.Drawing.Size)(resources.GetObject("pnlCreateShortcut1.Size")));
			this.pnlCreateShortcut1.TabIndex = 45;
			// 
			// picStepNumber1
			// 
			this.picStepNumber1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(238)), ((System.Byte)(238)), ((System.Byte)(238)));
			this.picStepNumber1.Cursor = System.Windows.Forms.Cursors.Default;
			this.picStepNumber1.Location = ((System.Drawing.Point)(resources.GetObject("picStepNumber1.Location")));
			this.picStepNumber1.Name = "picStepNumber1";
			this.picStepNumber1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("picStepNumber1.RightToLeft")));
			this.picStepNumber1.Size = ((System.Drawing.Size)(resources.GetObject("picStepNumber1.Size")));
			this.picStepNumber1.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("picStepNumber1.SizeMode")));
			this.picStepNumber1.TabIndex = 4;
			this.picStepNumber1.TabStop = false;
			// 
			// picStepNumberLabel1
			// 
			this.picStepNumberLabel1.Font = ((System.Drawing.Font)(resources.GetObject("picStepNumberLabel1.Font")));
			this.picStepNumberLabel1.Image = null;
			this.picStepNumberLabel1.Location = ((System.Drawing.Point)(resources.GetObject("picStepNumberLabel1.Location")));
			this.picStepNumberLabel1.Name = "picStepNumberLabel1";
			this.picStepNumberLabel1.Size = ((System.Drawing.Size)(resources.GetObject("picStepNumberLabel1.Size")));
			this.picStepNumberLabel1.TabIndex = 51;
			this.picStepNumberLabel1.Text = resources.GetString("picStepNumberLabel1.Text");
			// 
			// pnlCreateShortcut2
			// 
			this.pnlCreateShortcut2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)));
			this.pnlCreateShortcut2.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.pnlCreateShortcut2.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.pnlCreateShortcut2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(238)), ((System.Byte)(238)), ((System.Byte)(238)));
			this.pnlCreateShortcut2.Controls.Add(this.picStepNumberLabel2);
			this.pnlCreateShortcut2.Controls.Add(this.picStepNumber2);
			this.pnlCreateShortcut2.Controls.Add(this._ShortcutNameLabel);
			this.pnlCreateShortcut2.Controls.Add(this._ShortcutTextBox);
			this.pnlCreateShortcut2.Controls.Add(this._ShortcutNameLabelErrMsg);
			this.pnlCreateShortcut2.Font = ((System.Drawing.Font)(resources.GetObject("pnlCreateShortcut2.Font")));
			this.pnlCreateShortcut2.Location = ((System.Drawing.Point)(resources.GetObject("pnlCreateShortcut2.Location")));
			this.pnlCreateShortcut2.Name = "pnlCreateShortcut2";
			this.pnlCreateShortcut2.Size = ((System.Drawing.Size)(resources.GetObject("pnlCreateShortcut2.Size")));
			this.pnlCreateShortcut2.TabIndex = 46;
			// 
			// picStepNumberLabel2
			// 
			this.picStepNumberLabel2.Font = ((System.Drawing.Font)(resources.GetObject("picStepNumberLabel2.Font")));
			this.picStepNumberLabel2.Image = null;
			this.picStepNumberLabel2.Location = ((System.Drawing.Point)(resources.GetObject("picStepNumberLabel2.Location")));
			this.picStepNumberLabel2.Name = "picStepNumberLabel2";
			this.picStepNumberLabel2.Size = ((System.Drawing.Size)(resources.GetObject("picStepNumberLabel2.Size")));
			this.picStepNumberLabel2.TabIndex = 0;
			this.picStepNumberLabel2.Text = resources.GetString("picStepNumberLabel2.Text");
			// 
			// picStepNumber2
			// 
			this.picStepNumber2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(238)), ((System.Byte)(238)), ((System.Byte)(238)));
			this.picStepNumber2.Cursor = System.Windows.Forms.Cursors.Default;
			this.picStepNumber2.Location = ((System.Drawing.Point)(resources.GetObject("picStepNumber2.Location")));
			this.picStepNumber2.Name = "picStepNumber2";
			this.picStepNumber2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("picStepNumber2.RightToLeft")));
			this.picStepNumber2.Size = ((System.Drawing.Size)(resources.GetObject("picStepNumber2.Size")));
			this.picStepNumber2.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("picStepNumber2.SizeMode")));
			this.picStepNumber2.TabIndex = 3;
			this.picStepNumber2.TabStop = false;
			// 
			// pnlCreateShortcut3
			// 
			this.pnlCreateShortcut3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlCreateShortcut3.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.pnlCreateShortcut3.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.pnlCreateShortcut3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(238)), ((System.Byte)(238)), ((System.Byte)(238)));
			this.pnlCreateShortcut3.Controls.Add(this._EmailAutoFill);
			this.pnlCreateShortcut3.Controls.Add(this.picStepNumberLabel3);
			this.pnlCreateShortcut3.Controls.Add(this.picStepNumber3);
			this.pnlCreateShortcut3.Controls.Add(this._AddressesLabel);
			this.pnlCreateShortcut3.Controls.Add(this._AddressBookLabel);
			this.pnlCreateShortcut3.Controls.Add(this.pboxAddressBook);
			this.pnlCreateShortcut3.Controls.Add(this.pnlCrtDestEmailPanel);
			this.pnlCreateShortcut3.Controls.Add(this._AddMoreLabel);
			this.pnlCreateShortcut3.Controls.Add(this._AddressesLabelErrMsg);
			this.pnlCreateShortcut3.Controls.Add(this._SaveBtn);
			this.pnlCreateShortcut3.Controls.Add(this._CancelBtn);
			this.pnlCreateShortcut3.Font = ((System.Drawing.Font)(resources.GetObject("pnlCreateShortcut3.Font")));
			this.pnlCreateShortcut3.Location = ((System.Drawing.Point)(resources.GetObject("pnlCreateShortcut3.Location")));
			this.pnlCreateShortcut3.Name = "pnlCreateShortcut3";
			this.pnlCreateShortcut3.Size = ((System.Drawing.Size)(resources.GetObject("pnlCreateShortcut3.Size")));
			this.pnlCreateShortcut3.TabIndex = 47;
			// 
			// picStepNumberLabel3
			// 
			this.picStepNumberLabel3.Font = ((System.Drawing.Font)(resources.GetObject("picStepNumberLabel3.Font")));
			this.picStepNumberLabel3.Image = null;
			this.picStepNumberLabel3.Location = ((System.Drawing.Point)(resources.GetObject("picStepNumberLabel3.Location")));
			this.picStepNumberLabel3.Name = "picStepNumberLabel3";
			this.picStepNumberLabel3.Size = ((System.Drawing.Size)(resources.GetObject("picStepNumberLabel3.Size")));
			this.picStepNumberLabel3.TabIndex = 0;
			this.picStepNumberLabel3.Text = resources.GetString("picStepNumberLabel3.Text");
			// 
			// picStepNumber3
			// 
			this.picStepNumber3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(238)), ((System.Byte)(238)), ((System.Byte)(238)));
			this.picStepNumber3.Cursor = System.Windows.Forms.Cursors.Default;
			this.picStepNumber3.Location = ((System.Drawing.Point)(resources.GetObject("picStepNumber3.Location")));
			this.picStepNumber3.Name = "picStepNumber3";
			this.picStepNumber3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("picStepNumber3.RightToLeft")));
			this.picStepNumber3.Size = ((System.Drawing.Size)(resources.GetObject("picStepNumber3.Size")));
			this.picStepNumber3.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("picStepNumber3.SizeMode")));
			this.picStepNumber3.TabIndex = 44;
			this.picStepNumber3.TabStop = false;
			// 
			// _TourLink
			// 
			this._TourLink.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this._TourLink.Font = ((System.Drawing.Font)(resources.GetObject("_TourLink.Font")));
			this._TourLink.Image = null;
			this._TourLink.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("_TourLink.LinkArea")));
			this._TourLink.Location = ((System.Drawing.Point)(resources.GetObject("_TourLink.Location")));
			this._TourLink.Name = "_TourLink";
			this._TourLink.Size = ((System.Drawing.Size)(resources.GetObject("_TourLink.Size")));
			this._TourLink.TabIndex = 48;
			this._TourLink.TabStop = true;
			this._TourLink.Text = resources.GetString("_TourLink.Text");
			this._TourLink.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._TourLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.TourLink_Click);
			// 
			// _TourIcon
			// 
			this._TourIcon.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this._TourIcon.Cursor = System.Windows.Forms.Cursors.Hand;
			this._TourIcon.Location = ((System.Drawing.Point)(resources.GetObject("_TourIcon.Location")));
			this._TourIcon.Name = "_TourIcon";
			this._TourIcon.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_TourIcon.RightToLeft")));
			this._TourIcon.Size = ((System.Drawing.Size)(resources.GetObject("_TourIcon.Size")));
			this._TourIcon.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("_TourIcon.SizeMode")));
			this._TourIcon.TabIndex = 49;
			this._TourIcon.TabStop = false;
			this._TourIcon.Click += new System.EventHandler(this.TourLink_Click);
			// 
			// pnlTourLink
			// 
			this.pnlTourLink.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.pnlTourLink.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.pnlTourLink.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.pnlTourLink.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(238)), ((System.Byte)(238)), ((System.Byte)(238)));
			this.pnlTourLink.Controls.Add(this._TourLink);
			this.pnlTourLink.Controls.Add(this._TourIcon);
			this.pnlTourLink.Font = ((System.Drawing.Font)(resources.GetObject("pnlTourLink.Font")));
			this.pnlTourLink.Location = ((System.Drawing.Point)(resources.GetObject("pnlTourLink.Location")));
			this.pnlTourLink.Name = "pnlTourLink";
			this.pnlTourLink.Size = ((System.Drawing.Size)(resources.GetObject("pnlTourLink.Size")));
			this.pnlTourLink.TabIndex = 50;
			// 
			// EditDestinationPanel
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.SystemColors.Window;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.pnlTourLink);
			this.Controls.Add(this.pnlCreateShortcut3);
			this.Controls.Add(this.pnlCreateShortcut2);
			this.Controls.Add(this.pnlCreateShortcut1);
			this.Controls.Add(this._ShortcutInstructionLabel);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "EditDestinationPanel";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Load += new System.EventHandler(this.EditDestinationPanel_Load);
			this.pnlSelectedIconPanel.ResumeLayout(false);
			this.pnlCreateShortcut1.ResumeLayout(false);
			this.pnlCreateShortcut2.ResumeLayout(false);
			this.pnlCreateShortcut3.ResumeLayout(false);
			this.pnlTourLink.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code

		
		#region  Private Menthods for the class
		 /// <summary>
		 /// Lays out rows top to bottom at x = 8 and y = 8 + i * 32, where 32 is a row height of 22
		 /// plus a spacing of 10. Five rows therefore sit at y = 8, 40, 72, 104 and 136.
		 /// </summary>
		 private void BuildEmailAddressesPanelForCreateDestinationScreen()
		{
			Trace.WriteLine("EditDestinationPanel:  BuildEmailAddressesPanelForCreateDestinationScreen()");



			/*X and Y axis coordinates*/
			int coordinateX, coordinateY, iCount;

			/*Spacing  coordinate*/
			const int yOffset = 8;
			const int spacing = 10;
			const int textBoxSize = 22;


			iCount = 0;
			coordinateY = iCount;
			coordinateX = coordinateY;
			for (int i = 0; i < iNumberEmailAddressTextBox; i++)
			{
				coordinateX = yOffset;
				coordinateY = (yOffset) + iCount * (textBoxSize + spacing);
				iCount++;

				// Each row's panel is added to pnlCrtDestEmailPanel and the row is added to
				// emailAddList in the same step, which keeps the two collections paired by index.
				EmailAddress emailAddTextField = new EmailAddress(this.pnlCrtDestEmailPanel.Width - 16);
				emailAddTextField.EmailTextChanged += new EventHandler(email_EmailTextChanged);
				emailAddTextField.EmailKeyDown += new KeyEventHandler(email_EmailKeyDown);
				emailAddTextField.EmailKeyPress += new KeyPressEventHandler(email_EmailKeyPress);

				emailAddTextField.EmailLostFocus += new EventHandler(email_EmailLostFocus);

				emailAddTextField.frmEmailAddrPanel.Location = new Point(coordinateX, coordinateY);
				this.pnlCrtDestEmailPanel.Controls.Add(emailAddTextField.frmEmailAddrPanel);

				emailAddList.Add(emailAddTextField);
			}
		}

		 /// <summary>
		 /// Merges addresses into the existing rows. An empty row is filled first, and a new row is
		 /// appended only when no empty row remains.
		 /// </summary>
		 private void BuildEmailAddressesPanelForCreateDestinationScreen(string[] emailAddresses)
		{
			Trace.WriteLine("EditDestinationPanel:  BuildEmailAddressesPanelForCreateDestinationScreen(emailAddresses)");



			/*X and Y axis coordinates*/
			int coordinateX, coordinateY, iCount;

			/*Spacing  coordinate*/
			const int yOffset = 8;
			const int spacing = 10;
			const int textBoxSize = 22;


			iCount = 0;
			coordinateY = iCount;
			coordinateX = coordinateY;
			for (int i = 0; i < emailAddresses.Length; i++)
			{
				// For an address whose index has a row: if that row is blank, the address goes
				// there. Otherwise the scan below fills the first blank row or appends one.
				if (i < emailAddList.Count)
				{
					emailAddList[i].EmailAddressText = emailAddList[i].EmailAddressText.Trim();
					if (String.Compare(emailAddList[i].EmailAddressText, String.Empty) == 0)
					{
						emailAddList[i].EmailAddressText = emailAddresses[i].Trim();
					}
					else
					{
						iCount = 0;
						coordinateY = iCount;
						coordinateX = coordinateY;
						// The scan runs one step past the row count. The extra step, at j equal to
						// Controls.Count, creates a row at y = 8 + Controls.Count * 32. For
						// example, with 5 full rows the new row goes to y = 168. This relies on
						// Controls and emailAddList having the same count.
						for (int j = 0; j < (pnlCrtDestEmailPanel.Controls.Count + 1); j++)
						{
							coordinateX = yOffset;
							coordinateY = (yOffset) + iCount * (textBoxSize + spacing);
							iCount++;

							// Worked case: row 0 holds "a" and row 1 is blank. Address 0 finds row
							// 0 full, so the scan fills row 1. Address 1 then finds row 1 full, so
							// the scan moves on to row 2.
							if ((j < pnlCrtDestEmailPanel.Controls.Count) && (String.Compare(emailAddList[j].EmailAddressText, String.Empty) == 0))
							{
								emailAddList[j].EmailAddressText = emailAddresses[i].Trim();
								break;
							}
							else if (j == pnlCrtDestEmailPanel.Controls.Count)
							{

								EmailAddress emailAddTextField = new EmailAddress(this.pnlCrtDestEmailPanel.Width - 16);

								emailAddTextField.EmailTextChanged += new EventHandler(email_EmailTextChanged);
								emailAddTextField.EmailTextChanged += new EventHandler(email_EmailTextChanged);
								emailAddTextField.EmailKeyDown += new KeyEventHandler(email_EmailKeyDown);
								emailAddTextField.EmailKeyPress += new KeyPressEventHandler(email_EmailKeyPress);

								emailAddTextField.EmailLostFocus += new EventHandler(email_EmailLostFocus);

								emailAddTextField.frmEmailAddrPanel.Location = new Point(coordinateX, coordinateY);
								emailAddTextField.EmailAddressText = emailAddresses[i].Trim();
								pnlCrtDestEmailPanel.Controls.Add(emailAddTextField.frmEmailAddrPanel);
								emailAddList.Add(emailAddTextField);
								break;
							}
						}
					}
				}
				else
				{
					// This loop only computes the position of the next row. After it runs,
					// coordinateY = 8 + emailAddList.Count * 32, which is the slot just below the
					// last row.
					iCount = 0;
					coordinateY = iCount;
					coordinateX = coordinateY;
					for (int j = 0; j <= emailAddList.Count; j++)
					{
						coordinateX = yOffset;
						coordinateY = (yOffset) + iCount * (textBoxSize + spacing);
						iCount++;
					}


					EmailAddress emailAddTextField = new EmailAddress(this.pnlCrtDestEmailPanel.Width - 16);

					emailAddTextField.EmailTextChanged += new EventHandler(email_EmailTextChanged);
					emailAddTextField.EmailTextChanged += new EventHandler(email_EmailTextChanged);
					emailAddTextField.EmailKeyDown += new KeyEventHandler(email_EmailKeyDown);
					emailAddTextField.EmailKeyPress += new KeyPressEventHandler(email_EmailKeyPress);

					emailAddTextField.EmailLostFocus += new EventHandler(email_EmailLostFocus);

					emailAddTextField.frmEmailAddrPanel.Location = new Point(coordinateX, coordinateY);
					emailAddTextField.EmailAddressText = emailAddresses[i].Trim();
					this.pnlCrtDestEmailPanel.Controls.Add(emailAddTextField.frmEmailAddrPanel);
					emailAddList.Add(emailAddTextField);
				}
			}
		}

		/// <summary>
		/// Appends one blank row below the existing ones. Before that, it moves every existing row
		/// back to its computed slot.
		/// </summary>
		private void lnkAddMoreEmailAddrs_Click(object sender, System.EventArgs e)
		{
			int coordinateX, coordinateY, iCount;

			/*Spacing  coordinate*/
			const int yOffset = 8;
			const int spacing = 10;
			const int textBoxSize = 22;


			iCount = 0;
			coordinateY = iCount;
			coordinateX = coordinateY;
			// Scrolling back to the top and turning AutoScroll off means the Locations set below
			// are plain panel coordinates and not offsets of a scrolled view.
			pnlCrtDestEmailPanel.AutoScrollPosition = new Point(0, 0);
			pnlCrtDestEmailPanel.AutoScroll = false;
			// Rows 0 to Count - 1 are moved to y = 8 + j * 32. The step at j = Count appends the
			// new row. With 5 rows, the new one lands at y = 168.
			for (int j = 0; j <= emailAddList.Count; j++)
			{
				coordinateX = yOffset;
				coordinateY = (yOffset) + iCount * (textBoxSize + spacing);
				iCount++;

				if (j < emailAddList.Count)
				{
					this.pnlCrtDestEmailPanel.Controls[j].Location = new Point(coordinateX, coordinateY);
				}
				else
				{

					EmailAddress emailAddTextField = new EmailAddress(this.pnlCrtDestEmailPanel.Width - 16);

					emailAddTextField.EmailTextChanged += new EventHandler(email_EmailTextChanged);
					emailAddTextField.EmailTextChanged += new EventHandler(email_EmailTextChanged);
					emailAddTextField.EmailKeyDown += new KeyEventHandler(email_EmailKeyDown);
					emailAddTextField.EmailKeyPress += new KeyPressEventHandler(email_EmailKeyPress);

					emailAddTextField.EmailLostFocus += new EventHandler(email_EmailLostFocus);

					emailAddTextField.frmEmailAddrPanel.Location = new Point(coordinateX, coordinateY);
					emailAddList.Add(emailAddTextField);


					pnlCrtDestEmailPanel.Controls.Add(emailAddTextField.frmEmailAddrPanel);
					break;
				}
			}
			// Turning AutoScroll back on lets the panel show a scroll bar once the rows reach past
			// its height.
			pnlCrtDestEmailPanel.AutoScroll = true;


		}

		/// <summary>
		/// Opens the icon picker. The picker starts at the current icon only when the path is set,
		/// differs from the placeholder image path and still exists on disk.
		/// </summary>
		private void picEditDestinationIconImage_Click(object sender, System.EventArgs e)
		{


			if ((DestinationIconPath != null) && (DestinationIconPath != String.Empty) && (0 != String.Compare(DestinationIconPath, Skin.GetFullPathForBitmapID("is\\is-PhotoBoxPerson.png"))))
			{
				if (File.Exists(DestinationIconPath))
				{
					iconDB = new SelectIconDialogBox(DestinationIconPath);
				}
				else
				{
					iconDB = new SelectIconDialogBox();
				}

			}
			else
			{
				iconDB = new SelectIconDialogBox();
			}
			System.Windows.Forms.DialogResult dlgResult = iconDB.ShowDialog();

			// Only OK with a selected image changes the icon. On cancel, both the path and the
			// shown picture stay as they were.
			if ((dlgResult == System.Windows.Forms.DialogResult.OK) && (iconDB.SelectedImage != null))
			{
				DestinationIconPath = iconDB.SelectedImage;
				ShowIcon(DestinationIconPath);
			}

		}


		/// <summary>
		/// All checks run before the result is tested, so every failing field shows its message at
		/// the same time. Nothing is written unless all the checks pass.
		/// </summary>
		private void btnSaveDestination_Click(object sender, System.EventArgs e)
		{
			ResetErrorMessages();
			
			bool bStatus = true;

			
			IXVEVO.CUE.Gallery.InstantShareResources.Resources resInstantShare = new IXVEVO.CUE.Gallery.InstantShareResources.Resources();

			///Validate the Destination name Text field 
			if (String.Compare(this._ShortcutTextBox.Text, String.Empty) == 0)
			{
				this._ShortcutNameLabelErrMsg.Text = resInstantShare.StringResourceManager.GetString("Shrek-ErrorShortcutNameMissing");
				bStatus = false;
			}
			else if ((bNewDestination || String.Compare(this._ShortcutTextBox.Text, _SessionObject._DestinationName) != 0) && CheckIfShortcutNameAlreadyExists(this._ShortcutTextBox.Text))
			{
				this._ShortcutNameLabelErrMsg.Text = resInstantShare.StringResourceManager.GetString("Shrek-ErrorDuplicateNameMessage");
				bStatus = false;
			}

			// The characters <, >, & and % are rejected. This keeps them out of the name, which is
			// placed without escaping into the XML text below. When this message is set, it
			// replaces any earlier name message.
			if ((this._ShortcutTextBox.Text.IndexOf("<") != -1) || (this._ShortcutTextBox.Text.IndexOf(">") != -1) || (this._ShortcutTextBox.Text.IndexOf("&") != -1) || this._ShortcutTextBox.Text.IndexOf("%") != -1)
			{
				this._ShortcutNameLabelErrMsg.Text = resInstantShare.StringResourceManager.GetString("Shrek-ErrorShortcutNameInvalid");
				bStatus = false;
			}
			// At least one row must hold a non-blank address. Rows that hold only spaces count as
			// blank.
			bool bOne = false;
			int iTextBox;

			//Validate the Email Address Text Fields
			for (iTextBox = 0; iTextBox < emailAddList.Count; iTextBox++)
			{
				if (String.Compare(emailAddList[iTextBox].EmailAddressText.Trim(), String.Empty) != 0)
				{
					bOne = true;
					break;
				}
			}
			if (!bOne)
			{
				this._AddressesLabelErrMsg.Text = resInstantShare.StringResourceManager.GetString("Shrek-ErrorInvalidEmail2");

				bStatus = false;
			}


			//Validate the icon selection
			if (this.picEditDestinationIconImage.Image == _GenericIcon)
			{
				this._ImageLabelErrMsg.Text = resInstantShare.StringResourceManager.GetString("Shrek-ErrorMissingImage");
				bStatus = false;
			}
			int iValidEmail;
			// Blank rows are skipped, and each non-blank row must match the pattern. Every invalid
			// row writes the same message, so only one message is shown however many rows fail.
			for (iValidEmail = 0; iValidEmail < emailAddList.Count; iValidEmail++)
			{
				if ((String.Compare(emailAddList[iValidEmail].EmailAddressText.Trim(), String.Empty) != 0) && (!ValidateEmailPattern(emailAddList[iValidEmail].EmailAddressText.Trim())))
				{
					this._AddressesLabelErrMsg.Text = _isResources.StringResourceManager.GetString("Shrek-ErrorInvalidEmail1");
					bStatus = false;
				}
			}
			if (!bStatus)
			{
				return;
			}
			
			string settingsDir = _ContextManager.GetPath(MacroStrings.UserLocalAppDataDir);
			XmlDocument Doc = new XmlDocument();

			/// if the destinations xml file does not exisit creat the file with a basic xml stucture
			if (File.Exists(settingsDir + @"\Destinations.xml"))
			{
				Doc.Load(settingsDir + @"\Destinations.xml");
			}
			else
			{
				FileStream tmpFile = File.Create(settingsDir + @"\Destinations.xml");

				UTF8Encoding UTF = new UTF8Encoding();
				string start = "<Destinations></Destinations>";
				byte[] buffer = UTF.GetBytes(start);
				tmpFile.Write(buffer, 0, buffer.Length);
				tmpFile.Close();

				Doc.Load(settingsDir + @"\Destinations.xml");

			}
			string EmailAddress = "";
			string cacheAddress = "";

			for (iTextBox = 0; iTextBox < emailAddList.Count; iTextBox++)
			{
				if (String.Compare(emailAddList[iTextBox].EmailAddressText.Trim(), String.Empty) != 0)
				{
					EmailAddress = @EmailAddress + "<Email_Address>" + @emailAddList[iTextBox].EmailAddressText.Trim() + "</Email_Address>";
					cacheAddress = @cacheAddress + @emailAddList[iTextBox].EmailAddressText.Trim() + ",";
				}
			}

			// The icon path comes from the label that ShowIcon sets, with & escaped.
			// Destination_Index is the name followed by "_01". For example, "Family" gives
			// "Family_01".
			string XMLString = "<Destination><Destination_Name>" + this._ShortcutTextBox.Text +
				"</Destination_Name><Path>" + this.lblEditDestIconLabel.Text.Replace("&", "&amp;") +
				"</Path><Email_Addresses>" + EmailAddress + "</Email_Addresses><From>" + _SessionObject._From +
				"</From><Destination_Index>" + this._ShortcutTextBox.Text + "_01</Destination_Index></Destination>";
			XmlDocumentFragment xfrag = Doc.CreateDocumentFragment();

			// Assigning InnerXml parses the text into nodes, so text that is not well-formed XML
			// throws here, before anything is saved.
			xfrag.InnerXml = XMLString;

			// A new destination is appended as the last child of the root.
			if (bNewDestination)
			{
				/// Insert the new node into the destination docuement.
				Doc.DocumentElement.AppendChild(xfrag);
				Doc.Save(settingsDir + @"\Destinations.xml");

			}
			else
			{
				///
				/// Editing a destination, so we need to locate the node and then replace it with a new
				/// node to contain the new parameters. To do this we must find the node to replace. 
				/// And then insert the new one on top of it. Then delete the old node that was underneath.
				///
				if (Doc != null)
				{
					XmlNode root = Doc.DocumentElement;
					XmlNodeList elemList = root.SelectNodes("descendant::Destination");
					bool done = false;

					/// Search through the Destination nodes to find the destination name node. if the name node
					/// equals the name of the destination shortcut icon clicked, then we found the correct Destination 
					/// node. Insert a new node above this one that contains the changes then delete the old node.

					foreach (XmlNode destNode in elemList)
					{
						XmlNodeList childrenList = destNode.ChildNodes;
						foreach (XmlNode child in childrenList)
						{
							switch (child.Name)
							{
								case "Destination_Name":
									// The match uses the name from the session, not the edited
									// text, so a renamed shortcut still finds its old node. The
									// first match is replaced. When no node matches, the file is
									// left unchanged and the steps below still run.
									if (0 == String.Compare(child.InnerText, _SessionObject._DestinationName))
									{

										Doc.DocumentElement.InsertBefore(xfrag, destNode);

										XmlNode parentNode = destNode.ParentNode;
										if (destNode != null)
										{
											parentNode.RemoveChild(destNode);
										}
										Doc.Save(settingsDir + @"\Destinations.xml");
										done = true;

									}
									break;
							}
							if (done) { break; }
						}
						if (done) { break; }
					}
				}

			}
			{
				bool Success;

				// The cache update only writes to the trace. A failed update does not stop the
				// save or the transition.
				Success = EmailAddressCacheHandler.UpdateCache(cacheAddress);
				if (Success)
				{
					Trace.IndentLevel = 1;
					Trace.WriteLine("Update cache successful");
					Trace.IndentLevel = 2;
				}
				else
				{
					Trace.IndentLevel = 1;
					Trace.WriteLine("Update cache failed");
					Trace.IndentLevel = 2;
				}  

				// This is set to true after each save, so the next Activate opens in create mode
				// unless the flag is changed before then.
				_SessionObject._NewDestination = true;

				{
					TransEventArgs ea = new TransEventArgs(
						Transitions.editDestSave,
						true,
						"",
						"");
					Transition(this, ea);
				}


			}
		}

		private void ResetErrorMessages()
		{

			this._ShortcutNameLabelErrMsg.Text = string.Empty;
			this._AddressesLabelErrMsg.Text = string.Empty;
			this._ImageLabelErrMsg.Text = string.Empty;
			this._AddressesLabelErrMsg.Text = string.Empty;
		
		}

		private bool ValidateEmailPattern(string strEmail)
		{
			/// <summary>
			/// Verifies that string conforms to an email address.
			/// </summary>
			Regex f_rgEmail = new Regex(@"^([a-zA-Z0-9_\-\.]+)@([a-zA-Z0-9_\-\.]+)\.([a-zA-Z]{2,5}){1,25}$");
			return f_rgEmail.IsMatch(strEmail);
		}
		/// <summary>
		/// Leaves the XML file and the rows untouched. It sets the tray state from the value saved
		/// in Activate, clears the error labels and asks the host to leave.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			_SessionObject._NewDestination = false;
			_SessionObject._Tray.SetTrayState(!_TrayState);
			ResetErrorMessages();
			{
				TransEventArgs ea = new TransEventArgs(
					Transitions.createDestCancel,
					true,
					"",
					"");
				Transition(this, ea);
			}
		}

		/// <summary>
		/// Shows the icon file as a thumbnail sized to the box, then places it by shape. A wide
		/// image sits at x = 9 and is centred vertically: with a panel 100 high and an image 60
		/// high, y = (100 - 60) / 2 - 1 = 19. A tall image is centred horizontally at y = 9, and a
		/// square one is centred both ways.
		/// </summary>
		private void ShowIcon(string iconPath)
		{
			picEditDestinationIconImage.Visible = true;
            // If the file cannot be read as an image, the error goes to the caller. The drop
            // handler catches it, but Activate and the icon dialog do not.
            picEditDestinationIconImage.Image = Image.FromStream(CommonFunctions.CreateThumbNail(iconPath, 
                iconPath.Substring(iconPath.LastIndexOf(".") + 1).ToUpper(), picEditDestinationIconImage.Height, picEditDestinationIconImage.Width));
			picEditDestinationIconImage.BringToFront();

			int width = picEditDestinationIconImage.Image.Width;
			int height = picEditDestinationIconImage.Image.Height;

			if (width > height)
			{
				picEditDestinationIconImage.Location = new Point(9, (pnlSelectedIconPanel.Height - height) / 2 - 1);
			}
			else if (height > width)
			{
				picEditDestinationIconImage.Location = new Point((pnlSelectedIconPanel.Width - width) / 2 - 1, 9);
			}
			else
			{
				picEditDestinationIconImage.Location = new Point((pnlSelectedIconPanel.Width - width) / 2 - 1, (pnlSelectedIconPanel.Height - height) / 2 - 1);
			}
			// The label keeps the full path, and Save writes this text as the Path element.
			lblEditDestIconLabel.Text = iconPath;
		}

		/// <summary>
		/// Same placement as ShowIcon, but flush with the edge at 0 instead of 9. It does not
		/// change the path label or DestinationIconPath.
		/// </summary>
		private void ShowGenericIcon()
		{
			picEditDestinationIconImage.Visible = true;
			picEditDestinationIconImage.Image = _GenericIcon;
			picEditDestinationIconImage.BringToFront();

			int width = picEditDestinationIconImage.Image.Width;
			int height = picEditDestinationIconImage.Image.Height;

			if (width > height)
			{
				picEditDestinationIconImage.Location = new Point(0, (pnlSelectedIconPanel.Height - height) / 2 - 1);
			}
			else if (height > width)
			{
				picEditDestinationIconImage.Location = new Point((pnlSelectedIconPanel.Width - width) / 2 - 1, 0);
			}
			else
			{
				picEditDestinationIconImage.Location = new Point((pnlSelectedIconPanel.Width - width) / 2 - 1, (pnlSelectedIconPanel.Height - height) / 2 - 1);
			}
		}

		/// <summary>
		/// Collects the To, CC and BCC fields chosen in the address book, joined by commas with
		/// empty fields skipped. For example, To "a@x", CC "" and BCC "b@y" give "a@x,b@y". These
		/// addresses then fill the blank rows before any new rows are added.
		/// </summary>
		private void pboxAddressBook_Click(object sender, System.EventArgs e)
		{
			try
			{

				char[] arEmailSeperator = { ',' };
				string strTotalEmailAddresses = "";
				//AddressBook Code
				addressBook = new Interop.HPAddressBk.AddressBookClass();
				addressBook.OpenAddressBook();
				if (addressBook.To != "")
				{
					strTotalEmailAddresses = addressBook.To;
				}

				if (addressBook.CC != "")
				{
					if (String.Compare(strTotalEmailAddresses, "") == 0)
					{
						strTotalEmailAddresses = addressBook.CC;
					}
					else
					{
						strTotalEmailAddresses = strTotalEmailAddresses + "," + addressBook.CC;
					}
				}

				if (addressBook.BCC != "")
				{
					if (String.Compare(strTotalEmailAddresses, "") == 0)
					{
						strTotalEmailAddresses = addressBook.BCC;
					}
					else
					{
						strTotalEmailAddresses = strTotalEmailAddresses + "," + addressBook.BCC;
					}
				}

				if (strTotalEmailAddresses != "")
				{
					BuildEmailAddressesPanelForCreateDestinationScreen(strTotalEmailAddresses.Split(arEmailSeperator));
				}


			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				uint uAddressBookErr  =(uint) ex.ErrorCode;
				switch (uAddressBookErr)
				{

					case 0x80040065:
						MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorNoAddressBook"));
						break;
					case 0x80040066:
						MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorDefaultNotSupported"));
						break;
					case 0x80040067:
						break;
					default:
						switch (uAddressBookErr)
						{
							case 0x800407D1:
								MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorMAPI"));
								break;
							case 0x800407D2:
								MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorUnknownABError"));
								break;
							case 0x800407D3:
								break;
							default:
								MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorUnknownABError"));
								break;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Runs the same steps as pboxAddressBook_Click, including the same handling of error
		/// codes.
		/// </summary>
		private void lblEditDestAddressBook_Click(object sender, System.EventArgs e)
		{
			try
			{
				char[] arEmailSeperator = { ',' };
				string strTotalEmailAddresses = "";
				//AddressBook Code
				addressBook = new Interop.HPAddressBk.AddressBookClass();
				addressBook.OpenAddressBook();
				if (addressBook.To != "")
				{
					strTotalEmailAddresses = addressBook.To;
				}

				if (addressBook.CC != "")
				{
					if (String.Compare(strTotalEmailAddresses, "") == 0)
					{
						strTotalEmailAddresses = addressBook.CC;
					}
					else
					{
						strTotalEmailAddresses = strTotalEmailAddresses + "," + addressBook.CC;
					}
				}

				if (addressBook.BCC != "")
				{
					if (String.Compare(strTotalEmailAddresses, "") == 0)
					{
						strTotalEmailAddresses = addressBook.BCC;
					}
					else
					{
						strTotalEmailAddresses = strTotalEmailAddresses + "," + addressBook.BCC;
					}
				}

				if (strTotalEmailAddresses != "")
				{
					BuildEmailAddressesPanelForCreateDestinationScreen(strTotalEmailAddresses.Split(arEmailSeperator));
				}


			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				uint uAddressBookErr  =(uint) ex.ErrorCode;
				switch (uAddressBookErr)
				{

					case 0x80040065:
						MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorNoAddressBook"));
						break;
					case 0x80040066:
						MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorDefaultNotSupported"));
						break;
					case 0x80040067:
						break;
					default:
						switch (uAddressBookErr)
						{
							case 0x800407D1:
								MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorMAPI"));
								break;
							case 0x800407D2:
								MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorUnknownABError"));
								break;
							case 0x800407D3:
								break;
							default:
								MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorUnknownABError"));
								break;
						}
						break;
				}
			}
		}




		private void picEditDestinationIconImage_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only the first dropped file is used. It is shown before DestinationIconPath is
			// updated, so a file that cannot be read leaves the old path in place and gives the
			// message for a file that is no image.
			string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
			// The cast assumes DragEnter accepted only file lists, so the data holds a string
			// array of paths.
			try
			{
				ShowIcon(fileNames[0]);
				DestinationIconPath = fileNames[0];
			}
			catch
			{
				MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorInvalidImageFormat"));
			}
		}

		private void picEditDestinationIconImage_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only a file list is accepted, as DragDrop reads the dropped paths.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void EditDestinationPanel_Load(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		///
		/// Function used to determine a destination name is already used by another destination.
		/// 
		/// </summary>
		/// 
		private bool CheckIfShortcutNameAlreadyExists(string shortcutName)
		{
			// Reads the file again on each call. A missing file means no clash. The first
			// Destination_Name that equals the given name, compared case-sensitively, returns
			// true.
			string settingsDir = _ContextManager.GetPath(MacroStrings.UserLocalAppDataDir);
			XmlDocument Doc = new XmlDocument();

			if (File.Exists(settingsDir + @"\Destinations.xml"))
			{
				Doc.Load(settingsDir + @"\Destinations.xml");

				XmlNode root = Doc.DocumentElement;
				XmlNodeList elemList = root.SelectNodes("descendant::Destination");

				foreach (XmlNode destNode in elemList)
				{
					XmlNodeList childrenList = destNode.ChildNodes;
					foreach (XmlNode child in childrenList)
					{

						switch (child.Name)
						{
							case "Destination_Name":
								if (0 == String.Compare(child.InnerText, shortcutName))
								{
									return true;
								}
								break;
						}
					}
				}
			}
			return false;

		}


		#endregion  Private Menthods for the class

		private void TourLink_Click(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The tour player and its movie are found relative to the program folder, one level up
			// under "help". Both Click overloads start the same command. The movie path is quoted
			// so that it reaches the player whole, spaces and backslashes included.
			string strHelpDir = @_SessionObject._ProgramDir + "\\..\\help\\";
			ProcessStartInfo psi = new ProcessStartInfo();
			psi.FileName = strHelpDir + "player\\Flashpla.exe";
			psi.Arguments = "\"" + strHelpDir + "flash\\hpistour.swf\"";
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = false;
			psi.RedirectStandardError = false;

			// Closing the Process object only releases its handle, and the started player keeps
			// running.
			Process proc = Process.Start(psi);
			Trace.WriteLine("ShowDestinationPanel:  EmptyPanel_Click");
			Trace.IndentLevel = 3;
			Trace.WriteLine("Create command line: " + psi.FileName.ToString() + " " + psi.Arguments.ToString());
			Trace.IndentLevel = 2;
			proc.Close();
		}

		/// <summary>
		/// The tour icon's Click event is wired to this overload, and the link's LinkClicked event
		/// to the one above.
		/// </summary>
		private void TourLink_Click(object sender, System.EventArgs e)
		{
			string strHelpDir = @_SessionObject._ProgramDir + "\\..\\help\\";
			ProcessStartInfo psi = new ProcessStartInfo();
			psi.FileName = strHelpDir + "player\\Flashpla.exe";
			psi.Arguments = "\"" + strHelpDir + "flash\\hpistour.swf\"";
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = false;
			psi.RedirectStandardError = false;

			Process proc = Process.Start(psi);
			Trace.WriteLine("ShowDestinationPanel:  EmptyPanel_Click");
			Trace.IndentLevel = 3;
			Trace.WriteLine("Create command line: " + psi.FileName.ToString() + " " + psi.Arguments.ToString());
			Trace.IndentLevel = 2;
			proc.Close();
		}

		/// <summary>
		/// Points the shared popup at the text box of the row that changed and refreshes its
		/// matches. The popup is then placed under that row: its top is the panel top plus the row
		/// top plus the text box height. For example, 40 + 72 + 22 gives 134.
		/// </summary>
		private void email_EmailTextChanged(object sender, System.EventArgs e)
		{
			int xOffset = 8;
			EmailAddress emailAdd = (EmailAddress)sender;
			this._EmailAutoFill.EmailField = emailAdd.txtCrtDestEmailAdd1;

			this._EmailAutoFill.DisplayMatchingList();
			this._EmailAutoFill.Left = this.pnlCrtDestEmailPanel.Left + xOffset;
			this._EmailAutoFill.Top = this.pnlCrtDestEmailPanel.Top + this._EmailAutoFill.EmailField.Parent.Top + this._EmailAutoFill.EmailField.Height;
	
		}

		/// <summary>
		/// Down and Up move the selection within the list bounds and show the popup while marking
		/// it as selecting. Any other key clears that mark, and Escape also hides a visible popup.
		/// Any exception is written to the trace and not raised.
		/// </summary>
		private void email_EmailKeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Down)
				{
					if (this._EmailAutoFill.Items.Count - 1 > this._EmailAutoFill.SelectedIndex)
					{
						this._EmailAutoFill.SelectedIndex++;
					}
					this._EmailAutoFill.IsSelecting = true;
					this._EmailAutoFill.Visible = true;
				}
				else if (e.KeyCode == Keys.Up)
				{
					if (this._EmailAutoFill.SelectedIndex > 0)
					{
						this._EmailAutoFill.SelectedIndex--;
					}
					this._EmailAutoFill.IsSelecting = true;
					this._EmailAutoFill.Visible = true;
				}
				else
				{

					this._EmailAutoFill.IsSelecting = false;
					if (e.KeyCode == Keys.Escape && this._EmailAutoFill.Visible == true)
					{

						this._EmailAutoFill.Visible = false;
					}

				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Exception in SendEmailToDestination.OnKeyDown : " + ex.Message);
			}
		}

		private void email_EmailKeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter, which is character 13, takes effect only when the popup is visible and has a
			// non-empty selected item. The item is copied into the field, and the Right key sent
			// next moves the caret to the end so the text is no longer selected.
			if (e.KeyChar == 13 && this._EmailAutoFill.Visible == true && this._EmailAutoFill.SelectedItem != null && this._EmailAutoFill.SelectedItem.ToString().Length > 0)
			{
				this._EmailAutoFill.EmailField.Text = this._EmailAutoFill.SelectedItem.ToString();
				this._EmailAutoFill.EmailField.SelectionLength = this._EmailAutoFill.EmailField.Text.Length;
				System.Windows.Forms.SendKeys.Send("{RIGHT}");
				this._EmailAutoFill.Visible = false;
			}
		}

		private void email_EmailLostFocus(object sender, System.EventArgs e)
		{
			// A row losing focus hides the popup, unless the mouse is over it, so that a click on
			// a list item can still be handled.
			if (_FocusOnPopup == false)
			{
				this._EmailAutoFill.IsSelecting = false;
				this._EmailAutoFill.Visible = false;
			}
		}

		/// <summary>
		/// Clicking an item copies it into the row that owns the popup, hides the list and gives
		/// focus back to that row. A click with no item selected only sets the selecting mark.
		/// </summary>
		private void EmailAddressSelected(object sender, System.EventArgs e)
		{
			this._EmailAutoFill.IsSelecting = true;
			if (this._EmailAutoFill.SelectedItem == null)
			{
				return;
			}
			this._EmailAutoFill.EmailField.Text = this._EmailAutoFill.SelectedItem.ToString();
			this._EmailAutoFill.Visible = false;
			System.Windows.Forms.SendKeys.Send("{RIGHT}");
			this._EmailAutoFill.EmailField.Focus();
		}

		private void _EmailAutoFill_MouseEnter(object sender, System.EventArgs e)
		{
			_FocusOnPopup = true;
			this._EmailAutoFill.IsMouseOnTop = true;
		}

		private void _EmailAutoFill_MouseLeave(object sender, System.EventArgs e)
		{
			_FocusOnPopup = false;
			this._EmailAutoFill.IsMouseOnTop = false;
		}
	}
}
