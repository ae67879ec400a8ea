using System;

using System.Resources;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Text.RegularExpressions;
using System.Text;


using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;



using IXVEVO.CUE.Windows.Controls.OneVoice;
using IXVEVO.CUE.Utilities.InteropServices.ContextManager;


using IXVEVO.CUE.Gallery.Framework.Tray;
using IXVEVO.CUE.Gallery.ImageManager;
using IXVEVO.CUE.Gallery.Asset;
using IXVEVO.CUE.Gallery.Thumbnails; 

using IXVEVO.InstantShare;
using IXVEVO.CUE.Windows.Controls.LimitedL10N;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	using ImageManager = IXVEVO.CUE.Gallery.ImageManager.ImageManager;

	/// <summary>
	/// Tab page for composing an e-mail and sending the selected photos.
	/// </summary>
	public class SendEmailToDestination : ISTabPage
	{
		private HeaderPanel _HeaderPanel = new HeaderPanel();
		private ItemTray _Tray;
		private SubTrayImageList SubTrayList;
		private string SubTrayFileList;
		private string _OriginalFileList;
		private int _WidthSpacing = 16;
		private int _AttachmentControlYCrdnt = 0;
		private int _HeightSpacing = 20;
		private int _AttachmentInnerPanelHeight = 180;
		private TransparentLbl CloseLabel;
		private const int CloseHoverImageWidthAdjust = 4;	
		private ToolTip ToolTip;
		private SubTrayImage HoverPanel;
		private System.Windows.Forms.Timer HoverCheckTimer;
		private bool InstantShareTabActivated = false;
		private bool NewImagesSelected = false;
		private int HoverCheckTimerInterval = 3000;
		private int ImageDragDropHeight = 140;
		private int ImageDragDropWidth = 150;
	
		private SessionObject _SessionObject = SessionObject.Instance();
		private string _ConfigFile = "hpis_config.xml";
		
		
		
		public event TransitionEvent Transition;
		
		private bool _FocusOnPopup = false;
		private System.Windows.Forms.ToolTip toolTipCaptions;
		private string _DefaultFile = "hpis_defaults.xml";
		
		
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private Interop.HPAddressBk.AddressBookClass addressBook;

		private int _ThumbnailCounter = 0;
		private bool _GenerateThumbnailRepeat;
		private MethodInvoker _GenerateThumbnailMethodInvoker;
		private MethodInvoker _GenerateSingleThumbnailMethodInvoker;
		private string NewToEmailList;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _SelectedPhotosLabel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.TextBox _ToTextBox;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.TextBox _FromTextBox;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.TextBox _SubjectTextBox;
		private System.Windows.Forms.Label _ToCommentLabel;
		private IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton _CancelBtn;
		private IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton _SendBtn;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel _AttachmentPanel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _AddressBookLabel;
		

		private TipDialog _TipDialog;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _ToLabel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _FromLabel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _SubjectLabel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _MessageLabel;

		private IXVEVO.CUE.Windows.Controls.LimitedL10N.CheckBox _SendMeCopyLabel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.TextBox _MessageRchTextBox;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.CheckBox _SaveCaptionsCheckBox;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _ToLabelErrMsg;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _FromLabelErrMsg;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _SubjectLabelErrMsg;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _MessageLabelErrMsg;
		private IXVEVO.CUE.Windows.Controls.OneVoice.DarkGrayToolbarButton _TipButton;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel _SelectedImagesPanel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel _SelectedImagesSeperator;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox _AddressBookPBox;
		private FileFunctions _FileFunctions;
		private EmailAutoFill _EmailAutoFill;

		

	

		///<summary>
		///Constructor
		///</summary>
		public SendEmailToDestination()
		{
			Trace.IndentLevel = 1;
			Trace.WriteLine("SendEmailToDestination():  Constructor");
			Trace.IndentLevel = 2;
			
			InitializeComponent();

			_GenerateThumbnailMethodInvoker = new MethodInvoker (GenerateThumbnailDone);
			_GenerateSingleThumbnailMethodInvoker = new MethodInvoker(GenerateSingleThumbnailDone);

			_TipButton.Click += new System.EventHandler(this._TipButton_Click);
			_GenerateThumbnailRepeat = true;
			SetupUI();
		}

		/// <summary>
		/// Sets the UI
		/// </summary>
		public void SetupUI()
		{
			Trace.WriteLine("SendEmailToDestination:  SetupUI");
			//Label 
			_HeaderPanel._TitleLabel.Text = _isResources.StringResourceManager.GetString("BtnSendEmail");//Send as Email";
			
			
			
			Controls.Add(_HeaderPanel);
			_ToLabel.Text = _isResources.StringResourceManager.GetString("Shrek-LabelTo");//To:";
			_FromLabel.Text = _isResources.StringResourceManager.GetString("Shrek-LabelFrom");//"From:";
			_SubjectLabel.Text = _isResources.StringResourceManager.GetString("Shrek-LabelSubject");//"Subject:";
			_MessageLabel.Text = _isResources.StringResourceManager.GetString("Shrek-LabelMessage");//"Message:";
			
			_SendMeCopyLabel.Text = _isResources.StringResourceManager.GetString("Shrek-LabelSendCopy");//"Send me a copy";
			_SaveCaptionsCheckBox.Text = _isResources.StringResourceManager.GetString("Shrek-LabelSaveCaptions");//"&Save captions to images";

			_ToCommentLabel.Text = _isResources.StringResourceManager.GetString("Shrek-InstructionSeparateEmail");//"Separate email addresses with commas";

			_SendBtn.Text = _isResources.StringResourceManager.GetString("Shrek-BtnSend");//"Send";
			_CancelBtn.Text = _isResources.StringResourceManager.GetString("BtnCancel");//"Cancel";

			_TipButton.Image = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetBitmapByID("fw\\fw-tipHelpWhiteBg.png");

			//changing fonts as per language
			_FromTextBox.Font = _SessionObject._LOCFont;
			_MessageRchTextBox.Font = _SessionObject._LOCFont;
			_SubjectTextBox.Font = _SessionObject._LOCFont;
			_ToTextBox.Font = _SessionObject._LOCFont;

			
		}

		///<summary>
		///Constructor
		///</summary>
		public SendEmailToDestination(Destination dest, Bitmap bitMap)
		{
			Trace.WriteLine("SendEmailToDestination(dest, bitMap):  Constructor");
			
			InitializeComponent();
			_SessionObject._Bitmap = bitMap;
			// The tray and the file helper are taken as Activate takes them, because
			// InitializeDestination adds the image through the helper and subscribes to the tray.
			_Tray = _SessionObject._Tray;
			_FileFunctions = new FileFunctions(ref _SessionObject);
			InitializeDestination();
		}

		///<summary>
		///This Method is called when this class is activated.
		///</summary>
		public override void Activate (ref SessionObject so)
		{
			Trace.WriteLine("SendEmailToDestination:  Activate");
			
			//Added for the New Tray Change...
			_Tray = so._Tray;
			_SessionObject = so;
			_HeaderPanel.SessionObj = _SessionObject;
			// Each activation adds one more subscription to the tray event.
			_Tray.NewItemSelected += new ItemTray.TrayItemHandler(_Tray_NewItemSelected);

			if(_FileFunctions == null)
			{
				_FileFunctions = new FileFunctions(ref _SessionObject);
			}
			
			//methods added to change font type and size for different ui types when screens are activated.
			_FileFunctions.SetServiceTypeLimits();
			_FileFunctions.SetConvertOption();
			
			//HELP PATH
			_SessionObject.SetHelpPath("GTComposeEmail.htm");

			// Old attachment controls are removed because InitializeDestination rebuilds the list
			// and the panel from scratch.
			_AttachmentPanel.Controls.Clear();
			InitializeDestination();			
			
			_ToTextBox.Focus();
		}
		
		/// <summary>
		/// Cleans up any resources being used
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SendEmailToDestination));
			this._ToCommentLabel = new System.Windows.Forms.Label();
			this._CancelBtn = new IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton();
			this._SendBtn = new IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton();
			this._AttachmentPanel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			this._SelectedPhotosLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._AddressBookLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this.toolTipCaptions = new System.Windows.Forms.ToolTip(this.components);
			this._ToTextBox = new IXVEVO.CUE.Windows.Controls.LimitedL10N.TextBox();
			this._FromTextBox = new IXVEVO.CUE.Windows.Controls.LimitedL10N.TextBox();
			this._SubjectTextBox = new IXVEVO.CUE.Windows.Controls.LimitedL10N.TextBox();
			this._ToLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._FromLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._SubjectLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._MessageLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._SendMeCopyLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.CheckBox();
			this._MessageRchTextBox = new IXVEVO.CUE.Windows.Controls.LimitedL10N.TextBox();
			this._SaveCaptionsCheckBox = new IXVEVO.CUE.Windows.Controls.LimitedL10N.CheckBox();
			this._ToLabelErrMsg = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._FromLabelErrMsg = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._SubjectLabelErrMsg = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._MessageLabelErrMsg = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._TipButton = new IXVEVO.CUE.Windows.Controls.OneVoice.DarkGrayToolbarButton();
			this._SelectedImagesPanel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			this._SelectedImagesSeperator = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			this._AddressBookPBox = new IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox();
			this._EmailAutoFill = new EmailAutoFill();
			this._SelectedImagesPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _ToCommentLabel
			// 
			this._ToCommentLabel.AccessibleDescription = ((string)(resources.GetObject("_ToCommentLabel.AccessibleDescription")));
			this._ToCommentLabel.AccessibleName = ((string)(resources.GetObject("_ToCommentLabel.AccessibleName")));
			this._ToCommentLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_ToCommentLabel.Anchor")));
			this._ToCommentLabel.AutoSize = ((bool)(resources.GetObject("_ToCommentLabel.AutoSize")));
			this._ToCommentLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_ToCommentLabel.Dock")));
			this._ToCommentLabel.Enabled = ((bool)(resources.GetObject("_ToCommentLabel.Enabled")));
			this._ToCommentLabel.Font = ((System.Drawing.Font)(resources.GetObject("_ToCommentLabel.Font")));
			this._ToCommentLabel.Image = ((System.Drawing.Image)(resources.GetObject("_ToCommentLabel.Image")));
			this._ToCommentLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_ToCommentLabel.ImageAlign")));
			this._ToCommentLabel.ImageIndex = ((int)(resources.GetObject("_ToCommentLabel.ImageIndex")));
			this._ToCommentLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_ToCommentLabel.ImeMode")));
			this._ToCommentLabel.Location = ((System.Drawing.Point)(resources.GetObject("_ToCommentLabel.Location")));
			this._ToCommentLabel.Name = "_ToCommentLabel";
			this._ToCommentLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_ToCommentLabel.RightToLeft")));
			this._ToCommentLabel.Size = ((System.Drawing.Size)(resources.GetObject("_ToCommentLabel.Size")));
			this._ToCommentLabel.TabIndex = ((int)(resources.GetObject("_ToCommentLabel.TabIndex")));
			this._ToCommentLabel.Text = resources.GetString("_ToCommentLabel.Text");
			this._ToCommentLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_ToCommentLabel.TextAlign")));
			this.toolTipCaptions.SetToolTip(this._ToCommentLabel, resources.GetString("_ToCommentLabel.ToolTip"));
			this._ToCommentLabel.Visible = ((bool)(resources.GetObject("_ToCommentLabel.Visible")));
			// 
			// _CancelBtn
			// 
			this._CancelBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this._CancelBtn.CommandButtonStyle = IXVEVO.CUE.Windows.Controls.OneVoice.CommandButtonStyleEnum.SecondaryStyle;
			this._CancelBtn.Font = ((System.Drawing.Font)(resources.GetObject("_CancelBtn.Font")));
			this._CancelBtn.Image = null;
			this._CancelBtn.Location = ((System.Drawing.Point)(resources.GetObject("_CancelBtn.Location")));
			this._CancelBtn.Name = "_CancelBtn";
			this._CancelBtn.Size = ((System.Drawing.Size)(resources.GetObject("_CancelBtn.Size")));
			this._CancelBtn.TabIndex = 9;
			this._CancelBtn.Text = resources.GetString("_CancelBtn.Text");
			this.toolTipCaptions.SetToolTip(this._CancelBtn, resources.GetString("_CancelBtn.ToolTip"));
			this._CancelBtn.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// _SendBtn
			// 
			this._SendBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this._SendBtn.CommandButtonStyle = IXVEVO.CUE.Windows.Controls.OneVoice.CommandButtonStyleEnum.SecondaryStyle;
			this._SendBtn.Font = ((System.Drawing.Font)(resources.GetObject("_SendBtn.Font")));
			this._SendBtn.Image = null;
			this._SendBtn.Location = ((System.Drawing.Point)(resources.GetObject("_SendBtn.Location")));
			this._SendBtn.Name = "_SendBtn";
			this._SendBtn.Size = ((System.Drawing.Size)(resources.GetObject("_SendBtn.Size")));
			this._SendBtn.TabIndex = 10;
			this._SendBtn.Text = resources.GetString("_SendBtn.Text");
			this.toolTipCaptions.SetToolTip(this._SendBtn, resources.GetString("_SendBtn.ToolTip"));
			this._SendBtn.Click += new System.EventHandler(this.btnSend_Click);
			// 
			// _AttachmentPanel
			// 
			this._AttachmentPanel.Anchor = (System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left);
			this._AttachmentPanel.AutoScroll = true;
			this._AttachmentPanel.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this._AttachmentPanel.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this._AttachmentPanel.BackColor = System.Drawing.Color.WhiteSmoke;
			this._AttachmentPanel.Font = ((System.Drawing.Font)(resources.GetObject("_AttachmentPanel.Font")));
			this._AttachmentPanel.Location = ((System.Drawing.Point)(resources.GetObject("_AttachmentPanel.Location")));
			this._AttachmentPanel.Name = "_AttachmentPanel";
			this._AttachmentPanel.Size = ((System.Drawing.Size)(resources.GetObject("_AttachmentPanel.Size")));
			this._AttachmentPanel.TabIndex = 0;
			this.toolTipCaptions.SetToolTip(this._AttachmentPanel, resources.GetString("_AttachmentPanel.ToolTip"));
			// 
			// _SelectedPhotosLabel
			// 
			this._SelectedPhotosLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._SelectedPhotosLabel.Font = ((System.Drawing.Font)(resources.GetObject("_SelectedPhotosLabel.Font")));
			this._SelectedPhotosLabel.Image = null;
			this._SelectedPhotosLabel.Location = ((System.Drawing.Point)(resources.GetObject("_SelectedPhotosLabel.Location")));
			this._SelectedPhotosLabel.Name = "_SelectedPhotosLabel";
			this._SelectedPhotosLabel.Size = ((System.Drawing.Size)(resources.GetObject("_SelectedPhotosLabel.Size")));
			this._SelectedPhotosLabel.TabIndex = 0;
			this._SelectedPhotosLabel.Text = resources.GetString("_SelectedPhotosLabel.Text");
			this.toolTipCaptions.SetToolTip(this._SelectedPhotosLabel, resources.GetString("_SelectedPhotosLabel.ToolTip"));
			// 
			// _AddressBookLabel
			// 
			this._AddressBookLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._AddressBookLabel.Cursor = System.Windows.Forms.Cursors.Hand;
			this._AddressBookLabel.Font = ((System.Drawing.Font)(resources.GetObject("_AddressBookLabel.Font")));
			this._AddressBookLabel.Image = null;
			this._AddressBookLabel.Location = ((System.Drawing.Point)(resources.GetObject("_AddressBookLabel.Location")));
			this._AddressBookLabel.Name = "_AddressBookLabel";
			this._AddressBookLabel.Size = ((System.Drawing.Size)(resources.GetObject("_AddressBookLabel.Size")));
			this._AddressBookLabel.TabIndex = 0;
			this._AddressBookLabel.Text = resources.GetString("_AddressBookLabel.Text");
			this._AddressBookLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTipCaptions.SetToolTip(this._AddressBookLabel, resources.GetString("_AddressBookLabel.ToolTip"));
			this._AddressBookLabel.Click += new System.EventHandler(this.pboxAddressBook_Click);
			// 
			// _ToTextBox
			// 
			this._ToTextBox.AcceptsTab = true;
			this._ToTextBox.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this._ToTextBox.Font = ((System.Drawing.Font)(resources.GetObject("_ToTextBox.Font")));
			this._ToTextBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_ToTextBox.ImeMode")));
			this._ToTextBox.Location = ((System.Drawing.Point)(resources.GetObject("_ToTextBox.Location")));
			this._ToTextBox.MaxLength = 600;
			this._ToTextBox.Name = "_ToTextBox";
			this._ToTextBox.Size = ((System.Drawing.Size)(resources.GetObject("_ToTextBox.Size")));
			this._ToTextBox.TabIndex = 1;
			this._ToTextBox.Text = resources.GetString("_ToTextBox.Text");
			this.toolTipCaptions.SetToolTip(this._ToTextBox, resources.GetString("_ToTextBox.ToolTip"));
			this._ToTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			this._ToTextBox.LostFocus += new System.EventHandler(this.OnLostFocus);
			this._ToTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPress);
			this._ToTextBox.TextChanged += new System.EventHandler(this.OnTextChanged);
			// 
			// _FromTextBox
			// 
			this._FromTextBox.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this._FromTextBox.Font = ((System.Drawing.Font)(resources.GetObject("_FromTextBox.Font")));
			this._FromTextBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_FromTextBox.ImeMode")));
			this._FromTextBox.Location = ((System.Drawing.Point)(resources.GetObject("_FromTextBox.Location")));
			this._FromTextBox.MaxLength = 600;
			this._FromTextBox.Name = "_FromTextBox";
			this._FromTextBox.Size = ((System.Drawing.Size)(resources.GetObject("_FromTextBox.Size")));
			this._FromTextBox.TabIndex = 2;
			this._FromTextBox.Text = resources.GetString("_FromTextBox.Text");
			this.toolTipCaptions.SetToolTip(this._FromTextBox, resources.GetString("_FromTextBox.ToolTip"));
			// 
			// _SubjectTextBox
			// 
			this._SubjectTextBox.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this._SubjectTextBox.Font = ((System.Drawing.Font)(resources.GetObject("_SubjectTextBox.Font")));
			this._SubjectTextBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_SubjectTextBox.ImeMode")));
			this._SubjectTextBox.Location = ((System.Drawing.Point)(resources.GetObject("_SubjectTextBox.Location")));
			this._SubjectTextBox.MaxLength = 100;
			this._SubjectTextBox.Name = "_SubjectTextBox";
			this._SubjectTextBox.Size = ((System.Drawing.Size)(resources.GetObject("_SubjectTextBox.Size")));
			this._SubjectTextBox.TabIndex = 3;
			this._SubjectTextBox.Text = resources.GetString("_SubjectTextBox.Text");
			this.toolTipCaptions.SetToolTip(this._SubjectTextBox, resources.GetString("_SubjectTextBox.ToolTip"));
			// 
			// _ToLabel
			// 
			this._ToLabel.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this._ToLabel.Font = ((System.Drawing.Font)(resources.GetObject("_ToLabel.Font")));
			this._ToLabel.Image = null;
			this._ToLabel.Location = ((System.Drawing.Point)(resources.GetObject("_ToLabel.Location")));
			this._ToLabel.Name = "_ToLabel";
			this._ToLabel.Size = ((System.Drawing.Size)(resources.GetObject("_ToLabel.Size")));
			this._ToLabel.TabIndex = 0;
			this._ToLabel.Text = resources.GetString("_ToLabel.Text");
			this.toolTipCaptions.SetToolTip(this._ToLabel, resources.GetString("_ToLabel.ToolTip"));
			// 
			// _FromLabel
			// 
			this._FromLabel.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this._FromLabel.Font = ((System.Drawing.Font)(resources.GetObject("_FromLabel.Font")));
			this._FromLabel.Image = null;
			this._FromLabel.Location = ((System.Drawing.Point)(resources.GetObject("_FromLabel.Location")));
			this._FromLabel.Name = "_FromLabel";
			this._FromLabel.Size = ((System.Drawing.Size)(resources.GetObject("_FromLabel.Size")));
			this._FromLabel.TabIndex = 0;
			this._FromLabel.Text = resources.GetString("_FromLabel.Text");
			this.toolTipCaptions.SetToolTip(this._FromLabel, resources.GetString("_FromLabel.ToolTip"));
			// 
			// _SubjectLabel
			// 
			this._SubjectLabel.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this._SubjectLabel.Font = ((System.Drawing.Font)(resources.GetObject("_SubjectLabel.Font")));
			this._SubjectLabel.Image = null;
			this._SubjectLabel.Location = ((System.Drawing.Point)(resources.GetObject("_SubjectLabel.Location")));
			this._SubjectLabel.Name = "_SubjectLabel";
			this._SubjectLabel.Size = ((System.Drawing.Size)(resources.GetObject("_SubjectLabel.Size")));
			this._SubjectLabel.TabIndex = 0;
			this._SubjectLabel.Text = resources.GetString("_SubjectLabel.Text");
			this.toolTipCaptions.SetToolTip(this._SubjectLabel, resources.GetString("_SubjectLabel.ToolTip"));
			// 
			// _MessageLabel
			// 
			this._MessageLabel.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this._MessageLabel.Font = ((System.Drawing.Font)(resources.GetObject("_MessageLabel.Font")));
			this._MessageLabel.Image = null;
			this._MessageLabel.Location = ((System.Drawing.Point)(resources.GetObject("_MessageLabel.Location")));
			this._MessageLabel.Name = "_MessageLabel";
			this._MessageLabel.Size = ((System.Drawing.Size)(resources.GetObject("_MessageLabel.Size")));
			this._MessageLabel.TabIndex = 0;
			this._MessageLabel.Text = resources.GetString("_MessageLabel.Text");
			this.toolTipCaptions.SetToolTip(this._MessageLabel, resources.GetString("_MessageLabel.ToolTip"));
			this._MessageLabel.Click += new System.EventHandler(this._MessageLabel_Click);
			// 
			// _SendMeCopyLabel
			// 
			this._SendMeCopyLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._SendMeCopyLabel.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._SendMeCopyLabel.Checked = true;
			this._SendMeCopyLabel.CheckState = System.Windows.Forms.CheckState.Checked;
			this._SendMeCopyLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._SendMeCopyLabel.Font = ((System.Drawing.Font)(resources.GetObject("_SendMeCopyLabel.Font")));
			this._SendMeCopyLabel.Image = null;
			this._SendMeCopyLabel.Location = ((System.Drawing.Point)(resources.GetObject("_SendMeCopyLabel.Location")));
			this._SendMeCopyLabel.Name = "_SendMeCopyLabel";
			this._SendMeCopyLabel.Size = ((System.Drawing.Size)(resources.GetObject("_SendMeCopyLabel.Size")));
			this._SendMeCopyLabel.TabIndex = 6;
			this._SendMeCopyLabel.Text = resources.GetString("_SendMeCopyLabel.Text");
			this._SendMeCopyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTipCaptions.SetToolTip(this._SendMeCopyLabel, resources.GetString("_SendMeCopyLabel.ToolTip"));
			// 
			// _MessageRchTextBox
			// 
			this._MessageRchTextBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this._MessageRchTextBox.Font = ((System.Drawing.Font)(resources.GetObject("_MessageRchTextBox.Font")));
			this._MessageRchTextBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_MessageRchTextBox.ImeMode")));
			this._MessageRchTextBox.Location = ((System.Drawing.Point)(resources.GetObject("_MessageRchTextBox.Location")));
			this._MessageRchTextBox.MaxLength = 6500;
			this._MessageRchTextBox.Multiline = true;
			this._MessageRchTextBox.Name = "_MessageRchTextBox";
			this._MessageRchTextBox.Size = ((System.Drawing.Size)(resources.GetObject("_MessageRchTextBox.Size")));
			this._MessageRchTextBox.TabIndex = 4;
			this._MessageRchTextBox.Text = resources.GetString("_MessageRchTextBox.Text");
			this.toolTipCaptions.SetToolTip(this._MessageRchTextBox, resources.GetString("_MessageRchTextBox.ToolTip"));
			// 
			// _SaveCaptionsCheckBox
			// 
			this._SaveCaptionsCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this._SaveCaptionsCheckBox.Checked = true;
			this._SaveCaptionsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this._SaveCaptionsCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._SaveCaptionsCheckBox.Font = ((System.Drawing.Font)(resources.GetObject("_SaveCaptionsCheckBox.Font")));
			this._SaveCaptionsCheckBox.Image = null;
			this._SaveCaptionsCheckBox.Location = ((System.Drawing.Point)(resources.GetObject("_SaveCaptionsCheckBox.Location")));
			this._SaveCaptionsCheckBox.Name = "_SaveCaptionsCheckBox";
			this._SaveCaptionsCheckBox.Size = ((System.Drawing.Size)(resources.GetObject("_SaveCaptionsCheckBox.Size")));
			this._SaveCaptionsCheckBox.TabIndex = 7;
			this._SaveCaptionsCheckBox.Text = resources.GetString("_SaveCaptionsCheckBox.Text");
			this.toolTipCaptions.SetToolTip(this._SaveCaptionsCheckBox, resources.GetString("_SaveCaptionsCheckBox.ToolTip"));
			// 
			// _ToLabelErrMsg
			// 
			this._ToLabelErrMsg.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this._ToLabelErrMsg.Font = ((System.Drawing.Font)(resources.GetObject("_ToLabelErrMsg.Font")));
			this._ToLabelErrMsg.ForeColor = System.Drawing.Color.Red;
			this._ToLabelErrMsg.Image = null;
			this._ToLabelErrMsg.Location = ((System.Drawing.Point)(resources.GetObject("_ToLabelErrMsg.Location")));
			this._ToLabelErrMsg.Name = "_ToLabelErrMsg";
			this._ToLabelErrMsg.Size = ((System.Drawing.Size)(resources.GetObject("_ToLabelErrMsg.Size")));
			this._ToLabelErrMsg.TabIndex = 0;
			this._ToLabelErrMsg.Text = resources.GetString("_ToLabelErrMsg.Text");
			this._ToLabelErrMsg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTipCaptions.SetToolTip(this._ToLabelErrMsg, resources.GetString("_ToLabelErrMsg.ToolTip"));
			// 
			// _FromLabelErrMsg
			// 
			this._FromLabelErrMsg.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this._FromLabelErrMsg.Font = ((System.Drawing.Font)(resources.GetObject("_FromLabelErrMsg.Font")));
			this._FromLabelErrMsg.ForeColor = System.Drawing.Color.Red;
			this._FromLabelErrMsg.Image = null;
			this._FromLabelErrMsg.Location = ((System.Drawing.Point)(resources.GetObject("_FromLabelErrMsg.Location")));
			this._FromLabelErrMsg.Name = "_FromLabelErrMsg";
			this._FromLabelErrMsg.Size = ((System.Drawing.Size)(resources.GetObject("_FromLabelErrMsg.Size")));
			this._FromLabelErrMsg.TabIndex = 0;
			this._FromLabelErrMsg.Text = resources.GetString("_FromLabelErrMsg.Text");
			this._FromLabelErrMsg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTipCaptions.SetToolTip(this._FromLabelErrMsg, resources.GetString("_FromLabelErrMsg.ToolTip"));
			// 
			// _SubjectLabelErrMsg
			// 
			this._SubjectLabelErrMsg.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this._SubjectLabelErrMsg.Font = ((System.Drawing.Font)(resources.GetObject("_SubjectLabelErrMsg.Font")));
			this._SubjectLabelErrMsg.ForeColor = System.Drawing.Color.Red;
			this._SubjectLabelErrMsg.Image = null;
			this._SubjectLabelErrMsg.Location = ((System.Drawing.Point)(resources.GetObject("_SubjectLabelErrMsg.Location")));
			this._SubjectLabelErrMsg.Name = "_SubjectLabelErrMsg";
			this._SubjectLabelErrMsg.Size = ((System.Drawing.Size)(resources.GetObject("_SubjectLabelErrMsg.Size")));
			this._SubjectLabelErrMsg.TabIndex = 0;
			this._SubjectLabelErrMsg.Text = resources.GetString("_SubjectLabelErrMsg.Text");
			this.toolTipCaptions.SetToolTip(this._SubjectLabelErrMsg, resources.GetString("_SubjectLabelErrMsg.ToolTip"));
			// 
			// _MessageLabelErrMsg
			// 
			this._MessageLabelErrMsg.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this._MessageLabelErrMsg.Font = ((System.Drawing.Font)(resources.GetObject("_MessageLabelErrMsg.Font")));
			this._MessageLabelErrMsg.ForeColor = System.Drawing.Color.Red;
			this._MessageLabelErrMsg.Image = null;
			this._MessageLabelErrMsg.Location = ((System.Drawing.Point)(resources.GetObject("_MessageLabelErrMsg.Location")));
			this._MessageLabelErrMsg.Name = "_MessageLabelErrMsg";
			this._MessageLabelErrMsg.Size = ((System.Drawing.Size)(resources.GetObject("_MessageLabelErrMsg.Size")));
			this._MessageLabelErrMsg.TabIndex = 0;
			this._MessageLabelErrMsg.Text = resources.GetString("_MessageLabelErrMsg.Text");
			this.toolTipCaptions.SetToolTip(this._MessageLabelErrMsg, resources.GetString("_MessageLabelErrMsg.ToolTip"));
			// 
			// _TipButton
			// 
			this._TipButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this._TipButton.Font = ((System.Drawing.Font)(resources.GetObject("_TipButton.Font")));
			this._TipButton.Image = null;
			this._TipButton.Location = ((System.Drawing.Point)(resources.GetObject("_TipButton.Location")));
			this._TipButton.Name = "_TipButton";
			this._TipButton.Size = ((System.Drawing.Size)(resources.GetObject("_TipButton.Size")));
			this._TipButton.TabIndex = 8;
			this._TipButton.Text = resources.GetString("_TipButton.Text");
			this.toolTipCaptions.SetToolTip(this._TipButton, resources.GetString("_TipButton.ToolTip"));
			// 
			// _SelectedImagesPanel
			// 
			this._SelectedImagesPanel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._SelectedImagesPanel.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this._SelectedImagesPanel.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this._SelectedImagesPanel.Controls.Add(this._SelectedPhotosLabel);
			this._SelectedImagesPanel.Controls.Add(this._TipButton);
			this._SelectedImagesPanel.Font = ((System.Drawing.Font)(resources.GetObject("_SelectedImagesPanel.Font")));
			this._SelectedImagesPanel.Location = ((System.Drawing.Point)(resources.GetObject("_SelectedImagesPanel.Location")));
			this._SelectedImagesPanel.Name = "_SelectedImagesPanel";
			this._SelectedImagesPanel.Size = ((System.Drawing.Size)(resources.GetObject("_SelectedImagesPanel.Size")));
			this._SelectedImagesPanel.TabIndex = 0;
			this.toolTipCaptions.SetToolTip(this._SelectedImagesPanel, resources.GetString("_SelectedImagesPanel.ToolTip"));
			// 
			// _SelectedImagesSeperator
			// 
			this._SelectedImagesSeperator.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._SelectedImagesSeperator.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this._SelectedImagesSeperator.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this._SelectedImagesSeperator.Font = ((System.Drawing.Font)(resources.GetObject("_SelectedImagesSeperator.Font")));
			this._SelectedImagesSeperator.Location = ((System.Drawing.Point)(resources.GetObject("_SelectedImagesSeperator.Location")));
			this._SelectedImagesSeperator.Name = "_SelectedImagesSeperator";
			this._SelectedImagesSeperator.Size = ((System.Drawing.Size)(resources.GetObject("_SelectedImagesSeperator.Size")));
			this._SelectedImagesSeperator.TabIndex = 0;
			this.toolTipCaptions.SetToolTip(this._SelectedImagesSeperator, resources.GetString("_SelectedImagesSeperator.ToolTip"));
			// 
			// _AddressBookPBox
			// 
			this._AddressBookPBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._AddressBookPBox.Cursor = System.Windows.Forms.Cursors.Hand;
			this._AddressBookPBox.Location = ((System.Drawing.Point)(resources.GetObject("_AddressBookPBox.Location")));
			this._AddressBookPBox.Name = "_AddressBookPBox";
			this._AddressBookPBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_AddressBookPBox.RightToLeft")));
			this._AddressBookPBox.Size = ((System.Drawing.Size)(resources.GetObject("_AddressBookPBox.Size")));
			this._AddressBookPBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("_AddressBookPBox.SizeMode")));
			this._AddressBookPBox.TabIndex = 30;
			this._AddressBookPBox.TabStop = false;
			this.toolTipCaptions.SetToolTip(this._AddressBookPBox, resources.GetString("_AddressBookPBox.ToolTip"));
			this._AddressBookPBox.Click += new System.EventHandler(this.pboxAddressBook_Click);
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
			this._EmailAutoFill.IsMultipleEmailIdsAllowed = true;
			this._EmailAutoFill.IsSelecting = false;
			this._EmailAutoFill.ItemHeight = ((int)(resources.GetObject("_EmailAutoFill.ItemHeight")));
			this._EmailAutoFill.Location = ((System.Drawing.Point)(resources.GetObject("_EmailAutoFill.Location")));
			this._EmailAutoFill.Name = "_EmailAutoFill";
			this._EmailAutoFill.ScrollAlwaysVisible = ((bool)(resources.GetObject("_EmailAutoFill.ScrollAlwaysVisible")));
			this._EmailAutoFill.Size = ((System.Drawing.Size)(resources.GetObject("_EmailAutoFill.Size")));
			this._EmailAutoFill.TabIndex = 31;
			this.toolTipCaptions.SetToolTip(this._EmailAutoFill, resources.GetString("_EmailAutoFill.ToolTip"));
			this._EmailAutoFill.Visible = false;
			this._EmailAutoFill.Click += new System.EventHandler(this.EmailAddressSelected);
			this._EmailAutoFill.MouseEnter += new System.EventHandler(this._EmailAutoFill_MouseEnter);
			this._EmailAutoFill.MouseLeave += new System.EventHandler(this._EmailAutoFill_MouseLeave);
			// 
			// SendEmailToDestination
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.SystemColors.Window;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this._AddressBookPBox);
			this.Controls.Add(this._SelectedImagesSeperator);
			this.Controls.Add(this._SelectedImagesPanel);
			this.Controls.Add(this._MessageLabelErrMsg);
			this.Controls.Add(this._SubjectLabelErrMsg);
			this.Controls.Add(this._FromLabelErrMsg);
			this.Controls.Add(this._ToLabelErrMsg);
			this.Controls.Add(this._SaveCaptionsCheckBox);
			this.Controls.Add(this._MessageRchTextBox);
			this.Controls.Add(this._SendMeCopyLabel);
			this.Controls.Add(this._MessageLabel);
			this.Controls.Add(this._SubjectLabel);
			this.Controls.Add(this._FromLabel);
			this.Controls.Add(this._ToLabel);
			this.Controls.Add(this._SubjectTextBox);
			this.Controls.Add(this._FromTextBox);
			this.Controls.Add(this._ToTextBox);
			this.Controls.Add(this._AddressBookLabel);
			this.Controls.Add(this._AttachmentPanel);
			this.Controls.Add(this._SendBtn);
			this.Controls.Add(this._CancelBtn);
			this.Controls.Add(this._ToCommentLabel);
			this.Controls.Add(this._EmailAutoFill);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "SendEmailToDestination";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.toolTipCaptions.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this._SelectedImagesPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		///This methods is called first when the screen is activated.
		///It sets the labels, adds attachments, and sets the eventHandlers
		/// </summary>
		private void InitializeDestination()
		{
			Trace.WriteLine("SendEmailToDestination:  InitializeDestination");
			_SelectedPhotosLabel.Text = string.Format(_isResources.StringResourceManager.GetString("Shrek-LabelSelectedPhotos"), "0");
			_AddressBookLabel.Text = _isResources.StringResourceManager.GetString("Shrek-LabelAddressBook");

			//added new tool tip
			string strToolTip = _isResources.StringResourceManager.GetString("Shrek-LabelSaveCaptions");
			toolTipCaptions.SetToolTip(_SaveCaptionsCheckBox, strToolTip);

			SubTrayList = new SubTrayImageList();
			// The original paths start empty with the shown list and stay in line with it.
			_OriginalFileList = string.Empty;
			_AttachmentPanel.AllowDrop = true;
			_AttachmentPanel.AutoScroll = true;
			HoverPanel = null;
			
			
			_AttachmentPanel.MouseLeave += new System.EventHandler(this.pnlAttachment_MouseLeave);
			_AttachmentPanel.DragEnter += new System.Windows.Forms.DragEventHandler(this.pnlAttachment_DragEnter);
			_AttachmentPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.pnlAttachment_DragDrop);
			
			CloseLabel = new TransparentLbl();
			CloseLabel.BackColor = Color.Transparent;
			CloseLabel.MouseUp += new MouseEventHandler(CloseLabel_MouseUp);
			CloseLabel.Visible = false;
			CloseLabel.TabStop = false;
			CloseLabel.ImageAlign = ContentAlignment.MiddleLeft;
			CloseLabel.Text = string.Empty;
			CloseLabel.Height = 0;
			CloseLabel.Width = 0;
			CloseLabel.Cursor = System.Windows.Forms.Cursors.Hand;
			
			if (CloseLabel != null)
			{
				CloseLabel.Image = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetBitmapByID("is\\is-close.png");

				if (CloseLabel.Image != null)
				{
					CloseLabel.Height = CloseLabel.Image.Height;
					// The close image gets 4 extra pixels of width.
					CloseLabel.Width = CloseLabel.Image.Width + CloseHoverImageWidthAdjust;
				}
			}

			ToolTip = new ToolTip();
			//Set recipients, sender, subject and message.
			_ToTextBox.Text = _SessionObject._To.Replace("#",",");
			_FromTextBox.Text = GetFromField();
			_SubjectTextBox.Text = _SessionObject._Subject;
			_MessageRchTextBox.Text = _SessionObject._Message;

			// set up control colors from skin
			_SelectedImagesPanel.BackColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor("Grey1");
			_SelectedImagesSeperator.BackColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor("Grey9");
			_AddressBookPBox.Image = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetBitmapByID("is\\is-addressbook.png");
			_AddressBookLabel.ForeColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor("Color2");

			NewImagesSelected = true;

			//0021 change so that the server shows up only once 
			if(_SessionObject._Bitmap == null)
			{
				GetImagesFromTray();
			}
			else
			{
				//add only the currently selected image.
				AddImageToAttachmentArray(_SessionObject._Bitmap, _SessionObject._ImagePath[0], 1, false);
				AddImagesToAttachmentPanel();
			}

			_Tray.Click += new EventHandler(this._Tray_Click);
		}

		
		/// <summary>
		///This method reads the saved image quality from the .xml file,
		///adding a default entry if none exists.
		/// </summary>
		private int CheckIfImageQualitySaved()
		{
			Trace.WriteLine("SendEmailToDestination:  CheckIfImageQualitySaved");
			string filename = GetDefaultConfigFile();

			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, DTDs and other external resources named by the file are not
			// fetched.
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(filename);

			XmlNode xPath = xmlDoc.SelectSingleNode("descendant::instantShareConfig/userSettings/imagequality");

			//check if node already exits
			if(xPath != null)
			{
				return int.Parse(xPath.InnerText);
			}
			else
			{
				// A missing quality setting is added as 0 and saved, so the next read finds the
				// node.
				string strXML = "<imagequality>0</imagequality>";
				XmlDocumentFragment docFrag = xmlDoc.CreateDocumentFragment();
				docFrag.InnerXml = strXML;
				
				/* 0032 To work with WinNT, changes made from XML manipulation class
				 * to manually create xml nodes and save to the xml document.
				 */
				xPath = xmlDoc.SelectSingleNode("descendant::instantShareConfig/userSettings");
				xPath.AppendChild(docFrag);

				xmlDoc.Save(filename);
				return 0;
			}
		}

		/// <summary>
		///This method retrieves the contents of the 'From' field from the .xml file
		///and displays in the txtFrom textbox.
		/// </summary>
		private string GetFromField()
		{
			string filename = GetDefaultConfigFile();

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(filename);

			XmlNode xPath = xmlDoc.SelectSingleNode("descendant::instantShareConfig/userSettings/FromAddress");

			//check if node already exits
			if(xPath == null || string.Compare(xPath.InnerText,string.Empty)==0)
			{
				return string.Empty;
			}
			else
			{
				return xPath.InnerText;
			}
		}

		/// <summary>
		///This method gets the default config file which is used to get
		///to and from information.
		/// </summary>
		private string GetDefaultConfigFile()
		{

			Trace.WriteLine("SendEmailToDestination:  GetDefaultConfigFile");
			
			string fileDefaults = _SessionObject._UserLocalAppDataDir;
			fileDefaults = fileDefaults + "\\" + _ConfigFile;

			// On first use the shared defaults file is copied into the per-user folder. Its
			// attributes are set to Normal so a read-only source does not make the copy read-only.
			if(File.Exists(fileDefaults) == false)
			{
				File.Copy(_SessionObject._SharedDataDir + "\\" + _DefaultFile, fileDefaults, false);
				File.SetAttributes(fileDefaults, FileAttributes.Normal);
			}

			return fileDefaults;

		}
		/// <summary>
		///This method appends the file to the sub tray file list if it is valid.
		///</summary>
		private void AddValidFilesToSubTrayList(string strFilePath)
		{
			
			//First chek if the file is valid, if it is not then skip.
			int validFile = _FileFunctions.ValidFile(ref strFilePath);

			// A negative ValidFile result means the file is not added. The caller has just
			// appended it to _OriginalFileList, so it is taken off again to keep the lists in line.
			if(validFile < 0)
			{
				_OriginalFileList = _OriginalFileList.Substring(0, Math.Max(0, _OriginalFileList.LastIndexOf(';')));
				return;
			}

			// The first valid path starts the list, and later ones are joined with ';'. Invalid
			// paths are left out of both this list and _OriginalFileList.
			if(SubTrayFileList == null)
			{
				SubTrayFileList = strFilePath;
			}
			else
			{
				SubTrayFileList = SubTrayFileList + ";" + strFilePath;
			}
		}
		
		///<summary>
		/// This method loads the images in the tray into the attachment panel.
		///</summary>
		private void GetImagesFromTray()
		{
			Trace.WriteLine("SendEmailToDestination:  GetImagesFromTray");
			try
			{
				// The tray handler is detached while the whole tray is loaded so tray events
				// cannot add items in the middle of the load. It is reattached on both the normal
				// path and the failure path.
				_Tray.NewItemSelected -= new ItemTray.TrayItemHandler(_Tray_NewItemSelected);
					
				if(_Tray.FirstItem() != null)
				{
					AssetList tempList = _Tray.AllItems();

					SubTrayFileList = null;
					_OriginalFileList = string.Empty;

					//loop through the Tray to fill the array.
					for(int i=0;i<tempList.Count;i++)
					{
						if(string.Compare(_OriginalFileList,string.Empty,true,CultureInfo.CurrentCulture)==0)
						{
							_OriginalFileList = tempList[i].PathName;
						}
						else
						{
							_OriginalFileList = _OriginalFileList + ";" + tempList[i].PathName;
						}

						AddValidFilesToSubTrayList(tempList[i].PathName);
					}
					try
					{
						char[] strtok = new char[] {';'};
						// If every tray file was rejected, SubTrayFileList is still null. Split
						// then throws, and the catch leaves the panel without items.
						string[] FileArray = SubTrayFileList.Split(strtok);
						AddImageToAttachmentArrayNew(FileArray);
						_GenerateThumbnailRepeat = true;
						GeneratingThumbnail();
					}
					catch(Exception e)
					{
						string strError = e.Message;
					}
				}
				else
				{
					//If there are no images in the tray then close the form and
					// tell the user there is no images selected in the tray
					NoImagesSelectedDialog dlgMsg = new NoImagesSelectedDialog();
					dlgMsg.ShowDialog();	
				}
				_Tray.NewItemSelected += new ItemTray.TrayItemHandler(_Tray_NewItemSelected);
			}
			catch
			{
				_Tray.NewItemSelected += new ItemTray.TrayItemHandler(_Tray_NewItemSelected);
			}
		}

		/// <summary
		/// AddNewImagesToAttachmentArray
		/// Moves the new images to the top of the panel
		/// Its similar to AddImagesToAttachmentPanel but instead of removing
		/// and redrawing the panel its moves the controls
		/// This was needed because some of the lib used in 
		/// AddImagesToAttachmentPanel dont work with the parent element
		/// </summary>
		private void AddNewImagesToAttachmentArray(string[] imagesPath)
		{
			int i = 0;
			int l = 0;
			int t = 0;

			// Counter for to find out the old controls y coordinates.
			for(i=0; i<SubTrayList.Count;i++)
			{
				l = _WidthSpacing;

				if(i==0)
				{
					t = _AttachmentControlYCrdnt = _HeightSpacing;
				}
				else
				{
					t = _AttachmentControlYCrdnt + _HeightSpacing;
					_AttachmentControlYCrdnt += _HeightSpacing;
				}

				_AttachmentControlYCrdnt += _AttachmentInnerPanelHeight;
			}
			// Counter for to find out the old controls y coordinates ends here.
			char[] strtok = new char[] {';'};
			string[] OldFileArray = _OriginalFileList.Split(strtok);

			// Main loop to work over new controls
			for(i=0; i<imagesPath.Length;i++)
			{
				l = _WidthSpacing;
				t = _AttachmentControlYCrdnt + _HeightSpacing;
				_AttachmentControlYCrdnt += _HeightSpacing;

				SubTrayImage item = new SubTrayImage();
				item.fileName = imagesPath[i];
				item.outerPanel.Location = new Point(l,t);
				item.picImage.BorderStyle = BorderStyle.None;
				item.lblImageName.BorderStyle = BorderStyle.None;
				item.lblImageName.TextAlign = HorizontalAlignment.Center;
				int id = ImageManager.GetImageID(item.fileName);
				string Caption = ImageManager.GetImageData(ImageManager.ImageTagRead.ImageCaptionRead,id) as string;
				if(Caption == null || Caption == "" )
					Caption = _isResources.StringResourceManager.GetString("Shrek-LabelAddCaption");//"(Click to add caption)";
				item.lblImageName.Text = Caption;
				item.outerPanel.MouseMove += new MouseEventHandler(sub_tray_img_MouseMove);
				item.picImage.MouseMove += new MouseEventHandler(sub_tray_img_MouseMove);
				item.lblImageName.MouseMove += new MouseEventHandler(sub_tray_img_MouseMove);
				item.innerPanel.MouseMove += new MouseEventHandler(sub_tray_img_MouseMove);
				item.lblImageName.Enter += new EventHandler(sub_tray_img_lblImageName_Enter);
				item.lblImageName.Leave += new EventHandler(sub_tray_img_lblImageName_Leave);
				SubTrayList.Add(item);

				_AttachmentControlYCrdnt += _AttachmentInnerPanelHeight;
				try
				{
					// the new item is added after the old items.
					_AttachmentPanel.Controls.Add(SubTrayList[SubTrayList.Count - 1].outerPanel);
				}
				catch(Exception e)
				{
					string se = e.Message;
				}
				ShowPhotoSelectedCount();
			}
		}
		/// <summary
		/// AddImageToAttachmentArray
		/// Moves the new images to the top of the panel
		/// Its similar to AddImagesToAttachmentPanel but instead of removing
		/// and redrawing the panel its moves the controls
		/// This was needed because some of the lib used in 
		/// AddImagesToAttachmentPanel dont work with the parent element
		/// </summary>
		private void AddImageToAttachmentArrayNew(string[] imagesPath)
		{
			int i = 0;
			int l = 0;
			int t = 0;

			// Making a collection of old controls
			char[] strtok = new char[] {';'};
			string[] OldFileArray = _OriginalFileList.Split(strtok);
			//Making a collection of old controls Ends Here

			// Main loop to work over new controls
			for(i=0; i<imagesPath.Length;i++)
			{
				l = _WidthSpacing;
				if(i==0)
				{
					// The first item resets the running Y to one spacing. With spacing 20 and
					// height 180, items land at t = 20, 220, 420, and so on, and each one moves
					// the running Y on by 200.
					t = _AttachmentControlYCrdnt = _HeightSpacing;
				}
				else
				{
					t = _AttachmentControlYCrdnt + _HeightSpacing;
					_AttachmentControlYCrdnt += _HeightSpacing;
				}
				
				SubTrayImage item = new SubTrayImage();

				item.fileName = imagesPath[i];
				item.outerPanel.Location = new Point(l,t);
				item.picImage.BorderStyle = BorderStyle.None;
				item.lblImageName.BorderStyle = BorderStyle.None;
				item.lblImageName.TextAlign = HorizontalAlignment.Center;
				// The caption is read through entry i of the original tray list, not the validated
				// path. Both lists hold the valid files only, so they line up by index.
				int id = ImageManager.GetImageID(OldFileArray[i]);
				string Caption = ImageManager.GetImageData(ImageManager.ImageTagRead.ImageCaptionRead,id) as string;
				if(Caption == null || Caption == "" )
					Caption = _isResources.StringResourceManager.GetString("Shrek-LabelAddCaption");
				item.lblImageName.Text = Caption;
				item.outerPanel.MouseMove += new MouseEventHandler(sub_tray_img_MouseMove);
				item.picImage.MouseMove += new MouseEventHandler(sub_tray_img_MouseMove);
				item.lblImageName.MouseMove += new MouseEventHandler(sub_tray_img_MouseMove);
				item.innerPanel.MouseMove += new MouseEventHandler(sub_tray_img_MouseMove);
				item.lblImageName.Enter += new EventHandler(sub_tray_img_lblImageName_Enter);
				item.lblImageName.Leave += new EventHandler(sub_tray_img_lblImageName_Leave);
				SubTrayList.Add(item);

				_AttachmentControlYCrdnt += _AttachmentInnerPanelHeight;
				try
				{
					// Index i is the item just added only because this method is reached with an
					// empty SubTrayList. AddNewlySelectedImagesToSubTray calls it only when Count
					// is 0.
					_AttachmentPanel.Controls.Add(SubTrayList[i].outerPanel);
				}
				catch(Exception e)
				{
					string se = e.Message;
				}			
				ShowPhotoSelectedCount();
			}
		}
		private void GenerateThumbnailDone()
		{
			try
			{
				SubTrayList[_ThumbnailCounter].picImage.Image = GenerateThumbnail.ThumbnailImage.ToImage();
				
				if(SubTrayList[_ThumbnailCounter].picImage.Image.Height > SubTrayList[_ThumbnailCounter].picImage.Image.Width)
				{
					//0014
					SubTrayList[_ThumbnailCounter].picImage.Size = new Size(SubTrayList[_ThumbnailCounter].picImage.Image.Width, SubTrayList[_ThumbnailCounter].picImage.Image.Height);
					// This centres the picture in the inner panel. For example, with an inner
					// width of 180 and an image 160 wide, x = (180 - 160) / 2 = 10.
					SubTrayList[_ThumbnailCounter].picImage.Location = new Point((SubTrayList[_ThumbnailCounter].innerPanel.Width-SubTrayList[_ThumbnailCounter].picImage.Width)/2, (SubTrayList[_ThumbnailCounter].innerPanel.Height-SubTrayList[_ThumbnailCounter].picImage.Height)/2);
				}
				else
				{
					//0014
					SubTrayList[_ThumbnailCounter].picImage.Size = new Size(SubTrayList[_ThumbnailCounter].picImage.Image.Width, SubTrayList[_ThumbnailCounter].picImage.Image.Height);
					SubTrayList[_ThumbnailCounter].picImage.Location = new Point((SubTrayList[_ThumbnailCounter].innerPanel.Width-SubTrayList[_ThumbnailCounter].picImage.Width)/2, (SubTrayList[_ThumbnailCounter].innerPanel.Height-SubTrayList[_ThumbnailCounter].picImage.Height)/2);
				}
			}
			catch
			{}
			finally
			{
				// The counter advances even when applying the image failed, so one bad file does
				// not stop the chain. When it reaches Count (or passes it after a removal), the
				// chain stops and the counter returns to 0.
				_ThumbnailCounter++;
				if(_ThumbnailCounter >= SubTrayList.Count)
				{
					_GenerateThumbnailRepeat = false;
					_ThumbnailCounter = 0;
				}

				// Thumbnails are made one at a time. Each finished one starts the next from here.
				if(_GenerateThumbnailRepeat)
				{
					GeneratingThumbnail();
				}
			}
		}
		
		private void GenerateSingleThumbnailDone()
		{
			try
			{
				// UserData is the index passed in by GeneratingSingleThumbnail, so it selects the
				// item the thumbnail belongs to.
				SubTrayList[GenerateThumbnail.UserData].picImage.Image = GenerateThumbnail.ThumbnailImage.ToImage();
				
				if(SubTrayList[GenerateThumbnail.UserData].picImage.Image.Height > SubTrayList[GenerateThumbnail.UserData].picImage.Image.Width)
				{
					//0014
					SubTrayList[GenerateThumbnail.UserData].picImage.Size = new Size(SubTrayList[GenerateThumbnail.UserData].picImage.Image.Width, SubTrayList[GenerateThumbnail.UserData].picImage.Image.Height);
					SubTrayList[GenerateThumbnail.UserData].picImage.Location = new Point((SubTrayList[GenerateThumbnail.UserData].innerPanel.Width-SubTrayList[GenerateThumbnail.UserData].picImage.Width)/2, (SubTrayList[GenerateThumbnail.UserData].innerPanel.Height-SubTrayList[GenerateThumbnail.UserData].picImage.Height)/2);
				}
				else
				{
					//0014
					SubTrayList[GenerateThumbnail.UserData].picImage.Size = new Size(SubTrayList[GenerateThumbnail.UserData].picImage.Image.Width, SubTrayList[GenerateThumbnail.UserData].picImage.Image.Height);
					SubTrayList[GenerateThumbnail.UserData].picImage.Location = new Point((SubTrayList[GenerateThumbnail.UserData].innerPanel.Width-SubTrayList[GenerateThumbnail.UserData].picImage.Width)/2, (SubTrayList[GenerateThumbnail.UserData].innerPanel.Height-SubTrayList[GenerateThumbnail.UserData].picImage.Height)/2);
				}
			}
			catch
			{}
		}

		private void GeneratingThumbnail()
		{
			//0014
			try
			{
				// The thumbnail is made to fit 160 by 160. Each completed request calls
				// GenerateThumbnailDone, which starts the next one.
				GenerateThumbnail.GenerateThumbnailInBackground(SubTrayList[_ThumbnailCounter].fileName, 160, 160, _AttachmentPanel, _GenerateThumbnailMethodInvoker, _ThumbnailCounter);
			}
			catch
			{
				// If starting a request throws, this item is skipped synchronously, using the same
				// end-of-list rule as GenerateThumbnailDone.
				_ThumbnailCounter++;
				if(_ThumbnailCounter >= SubTrayList.Count)
				{
					_GenerateThumbnailRepeat = false;
					_ThumbnailCounter = 0;
				}

				if(_GenerateThumbnailRepeat)
				{
					GeneratingThumbnail();
				}
			}
		}
		
		private void GeneratingSingleThumbnail(string imgPath, int iCount)
		{
			//0014
			try
			{
				GenerateThumbnail.GenerateThumbnailInBackground(imgPath, 160, 160, _AttachmentPanel, _GenerateSingleThumbnailMethodInvoker, iCount);
			}
			catch
			{}
		}

		/// <summary
		/// AddImageToAttachmentArray
		/// Moves the new images to the top of the panel
		/// Its similar to AddImagesToAttachmentPanel but instead of removing
		/// and redrawing the panel its moves the controls
		/// This was needed because some of the lib used in 
		/// AddImagesToAttachmentPanel dont work with the parent element
		/// </summary>
		private void AddImageToAttachmentArray(Bitmap bitMap, string imagePath, int NumberOfImages, bool TrayOnClick)
		{
			Trace.WriteLine("SendEmailToDestination:  AddImageToAttachmentArray");
			
			int i = 0, l, t = 0;
			string originalPath = imagePath;

			int validFile = _FileFunctions.ValidFile(ref imagePath);

			if(CheckIfImageIsInSubTray(imagePath) == false)
			{
				// Locations inside an auto-scrolled panel are relative to the current scroll
				// offset. The scroll is reset to the top first so the computed Y values are
				// absolute.
				_AttachmentPanel.AutoScrollPosition = new Point(0,0);
				
				if (validFile < 0)
					return;

				try
				{
					// A negative result has already returned. Results 0 and 1 replace the path
					// with the corrected one, and higher values keep it as given.
					if(validFile >= 0 && validFile < 2)
						imagePath = _FileFunctions.GetCorrectPath(imagePath);
					
					l = t = 0;					
					// NumberOfImages becomes the total count. Existing items are repositioned, and
					// a new item is created only when i reaches the old Count.
					NumberOfImages = SubTrayList.Count + NumberOfImages;
					for(i=0; i<NumberOfImages;i++)
					{
						l = _WidthSpacing;
						
						if(i==0)
						{
							t = _AttachmentControlYCrdnt = _HeightSpacing;
						}
						else
						{
							t = _AttachmentControlYCrdnt + _HeightSpacing;
							_AttachmentControlYCrdnt += _HeightSpacing;
						}
					
						if(SubTrayList.Count == 0 || SubTrayList.Count == i)
						{
							SubTrayImage item = new SubTrayImage();
							item.fileName = imagePath;
							item.outerPanel.Location = new Point(l,t);
							item.picImage.BorderStyle = BorderStyle.None;
							item.lblImageName.BorderStyle = BorderStyle.None;
							item.lblImageName.TextAlign = HorizontalAlignment.Center;

							int id = ImageManager.GetImageID(item.fileName);
							string Caption = ImageManager.GetImageData(ImageManager.ImageTagRead.ImageCaptionRead,id) as string;
							if(Caption == null || Caption == "" )
								Caption = _isResources.StringResourceManager.GetString("Shrek-LabelAddCaption");
							item.lblImageName.Text = Caption;
							
							item.outerPanel.MouseMove += new MouseEventHandler(sub_tray_img_MouseMove);
							item.picImage.MouseMove += new MouseEventHandler(sub_tray_img_MouseMove);
							item.lblImageName.MouseMove += new MouseEventHandler(sub_tray_img_MouseMove);
							item.innerPanel.MouseMove += new MouseEventHandler(sub_tray_img_MouseMove);

							item.lblImageName.Enter += new EventHandler(sub_tray_img_lblImageName_Enter);
							item.lblImageName.Leave += new EventHandler(sub_tray_img_lblImageName_Leave);
							SubTrayList.Add(item);
							// The photo's own path joins the original list in line with the new item.
							_OriginalFileList = (SubTrayList.Count == 1) ? originalPath : _OriginalFileList + ";" + originalPath;
							
							// The new item is the last in the list, so its index is Count - 1.
							// That index comes back as UserData in GenerateSingleThumbnailDone.
							GeneratingSingleThumbnail(imagePath, SubTrayList.Count - 1);
						}
						else
						{
							SubTrayList[i].outerPanel.Location = new Point(l,t);
						}

						_AttachmentControlYCrdnt += _AttachmentInnerPanelHeight;
						ShowPhotoSelectedCount();
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
				}
			}
			
		}

		private void ShowPhotoSelectedCount()
		{
			//0021
			string strLabelText = "";
			// One photo uses its own singular text.
			if(SubTrayList.Count == 1)
				strLabelText = _isResources.StringResourceManager.GetString("Shrek-Label1PhotoSelected");
			else
				strLabelText = string.Format(_isResources.StringResourceManager.GetString("Shrek-LabelSelectedPhotos"), SubTrayList.Count.ToString());
			_SelectedPhotosLabel.Text = strLabelText;
		}
		
		private void AddImagesToAttachmentPanel()
		{
			Trace.WriteLine("SendEmailToDestination:  AddImagesToAttachmentPanel");
			_AttachmentPanel.Controls.Clear();

			// An empty list shows the no-images dialog instead of filling the panel.
			if(SubTrayList.Count > 0)
			{
				_AttachmentPanel.AutoScrollPosition = new Point(0,0);
				
				for(int i=0;i<SubTrayList.Count;i++)
				{
					_AttachmentPanel.Controls.Add(SubTrayList[i].outerPanel);
				}
			}
			else
			{
				//If there are no images in the tray then close the form and
				// tell the user there is no images selected in the tray
				NoImagesSelectedDialog dlgMsg = new NoImagesSelectedDialog();
				dlgMsg.ShowDialog();	
			}
			
		}

		private void sub_tray_img_MouseMove(object sender, MouseEventArgs e)
		{
			HoverButtonEnable(sender);
		}

		private void HoverButtonEnable(object sender)
		{
			if(HoverPanel != null)
			{
				// Moving within the control already hovered changes nothing.
				if(HoverPanel.outerPanel == sender || HoverPanel.picImage == sender || HoverPanel.lblImageName == sender)
				{
					return;
				}
				HoverButtonDisable();
			}

			SubTrayImage img = FindPanel(sender);
			
			HoverPanel = img;
			
			if(img != null)
			{	
				//0014 Change to get correct height and width after resize
				if(img.picImage.Image != null)
				{
					if(img.picImage.Height > img.picImage.Width)
					{
						// The close button sits at the top right of the picture. For example, for
						// a 160-pixel-high portrait, y = 160 / 20 = 8.
						CloseLabel.Location = new Point(img.picImage.Image.Width - CloseLabel.Width, img.picImage.Height/20);
					}
					else
					{
						CloseLabel.Location = new Point(img.picImage.Image.Width - CloseLabel.Width, img.picImage.Width/28);
					}

					// The close button is hosted inside the picture so it draws over it.
					img.picImage.Controls.Add(CloseLabel);
				}
				else
				{
					CloseLabel.Location = new Point(img.outerPanel.Width-CloseLabel.Width, img.outerPanel.Width/28);
					img.outerPanel.Controls.Add(CloseLabel);
				}
				CloseLabel.Visible = true;

				CloseLabel.BringToFront();
				try
				{
					if(HoverCheckTimer == null)
					{
						HoverCheckTimer = new System.Windows.Forms.Timer();
						HoverCheckTimer.Tick += new EventHandler(HoverCheckTimer_Tick);
						HoverCheckTimer.Interval = HoverCheckTimerInterval;
					}
					// Every 3000 ms the tick hides the button if it is still shown. A tick with
					// nothing hovered stops the timer.
					HoverCheckTimer.Start();
				}
				catch
				{}
			}		
		}

		private SubTrayImage FindPanel(object sender)
		{
			for(int i=0;i<SubTrayList.Count;i++)
			{
				if(SubTrayList[i].outerPanel == sender || SubTrayList[i].picImage == sender || SubTrayList[i].lblImageName == sender || SubTrayList[i].innerPanel == sender)
				{
					return SubTrayList[i];
				}
			}
			return null;
		}

		private void HoverButtonDisable()
		{
			if(HoverPanel != null)
			{
				HoverPanel.outerPanel.Controls.Remove(CloseLabel);
				CloseLabel.Visible = false;
				HoverPanel = null;
			}
		}

		private void HoverCheckTimer_Tick(Object sender, System.EventArgs e)
		{
			if(HoverPanel == null)
			{
				// stop the timer
				try{if(HoverCheckTimer != null)HoverCheckTimer.Stop();}catch{}
			}
			else
			{
				pnlAttachment_MouseLeave(sender, e);
			}
		}

		private void pnlAttachment_MouseLeave(object sender, EventArgs e)
		{
			if(HoverPanel != null)
			{
				HoverButtonDisable();
			}
		}


		/// <summary
		/// IndexOfSubTrayImage
		/// Documentation: Finds the index number of a certain SubTrayImage
		/// Returns: The index number of the SubTrayImage, -1 if not found
		/// </summary>
        private int IndexOfSubTrayImage(SubTrayImage img)
		{
			for(int i = 0; i < SubTrayList.Count; i++)
				if(SubTrayList[i] == img)
					return i;

			return -1;
		}

		/// <summary
		/// RemoveImageFromAttachementPanel
		/// </summary>
		private void RemoveImageFromAttachementPanel(System.Windows.Forms.Panel pnlOuterPanel)
		{
			Trace.WriteLine("SendEmailToDestination:  RemoveImageFromAttachmentPanel");
			int i = 0;

			// Every child of the attachment panel is assumed to be a Panel.
			for(i = 0; i < _AttachmentPanel.Controls.Count; i++)
			{
				if((System.Windows.Forms.Panel)_AttachmentPanel.Controls[i] == pnlOuterPanel)
				{
					_AttachmentPanel.Controls.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary
		/// RefreshAttachmentPanel
		/// </summary>
		private void RefreshAttachmentPanel()
		{
			Trace.WriteLine("SendEmailToDestination:  SetupUI");
			int i = 0;
			int l = 0;
			int t = 0;
			_AttachmentPanel.AutoScrollPosition = new Point(0,0);

			// Items are relaid out in child order with the same 20 and 180 spacing, which closes
			// the gap left by a removed item.
			for(i=0; i<_AttachmentPanel.Controls.Count;i++)
			{
				l = _WidthSpacing;
				if(i==0)
				{
					t = _AttachmentControlYCrdnt = _HeightSpacing;
				}
				else
				{
					t = _AttachmentControlYCrdnt + _HeightSpacing;
					_AttachmentControlYCrdnt += _HeightSpacing;
				}

				((System.Windows.Forms.Panel)_AttachmentPanel.Controls[i]).Location = new Point(l,t);
				_AttachmentControlYCrdnt += _AttachmentInnerPanelHeight;
			}
		}

		/// <summary>
		/// AttachmentPanel_DragEnter
		///	(In C#, DragEnter is not triggered without dropping on the panel's scroll bar first.
		///	A work around put the DragDrop event under the DragEnter directly to trigger the
		///	DragDrop event.  To be excepted in next C# release.)
		/// </summary>
		private void pnlAttachment_DragEnter(object sender, DragEventArgs e)
		{
			// Every drag over the panel is offered as a copy.
			e.Effect = DragDropEffects.Copy;
		}

		/// <summary>
		/// pnlAttachment_DragDrop
		/// </summary>
		private void pnlAttachment_DragDrop(object sender, DragEventArgs e)
		{
			string [] FileList = (string [])e.Data.GetData(DataFormats.FileDrop);

			try
			{
				bool CheckIfImageInSubTrayAlready = CheckIfImageIsInSubTray(FileList[0]);
			
				if(CheckIfImageInSubTrayAlready == false)
				{
					// Only the first dropped file is used. Its preview is made at 140 by 150 using
					// the uppercased text after the last '.'.
					AddImageToAttachmentArray((Bitmap)Image.FromStream(CommonFunctions.CreateThumbNail(FileList[0], FileList[0].Substring(FileList[0].LastIndexOf(".")+1).ToUpper(), ImageDragDropHeight, ImageDragDropWidth)),FileList[0], 1, true);
					AddImagesToAttachmentPanel();
				}
			}
			catch
			{}
		}

		/// <summary>
		/// This method handles the Cancel operation on click.
		/// First it tries to unHook from the events.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				_Tray.NewItemSelected -= new ItemTray.TrayItemHandler(_Tray_NewItemSelected);
				ResetAllFieldsAndErrorMessages();
			}
			catch
			{
			}

			// Cancel clears recipients, sender and the single-image bitmap, so the next activation
			// reads the tray again.
			_SessionObject._To = "";
			_SessionObject._From = "";
			//0021
			_SessionObject._Bitmap = null;

			NewImagesSelected = false;
			//Raise the event here to switch to other screens.
			TransEventArgs teaEmailCancel = new TransEventArgs(Transitions.sendEmailCancel,true,"","");
			Transition(this, teaEmailCancel);
			
		}

		/// <summary>
		/// ResetAllFieldsAndErrorMessages
		/// </summary>
		private void ResetAllFieldsAndErrorMessages()
		{
			_ToLabelErrMsg.Text = string.Empty;
			_FromLabelErrMsg.Text = string.Empty;
			_SubjectLabelErrMsg.Text = string.Empty;
			_MessageLabelErrMsg.Text = string.Empty;
			_ToTextBox.Text = string.Empty;
			_FromTextBox.Text = string.Empty;
			_SubjectTextBox.Text = string.Empty;
			_MessageRchTextBox.Text = string.Empty;
			_SendMeCopyLabel.Checked=true;
		}
		
		/// <summary>
		/// This method saves the ImageQuality.
		/// </summary>
		private void SaveImageQualitySelection()
		{
			string filename = GetDefaultConfigFile();

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(filename);

			//first delete the image quality node.
			XmlNode xPath = xmlDoc.SelectSingleNode("descendant::instantShareConfig/userSettings/imagequality");

			XmlNode childNode  = xPath.ParentNode;
			childNode.RemoveChild(xPath);

			//now save the image quality.
			string strXML = "<imagequality>1</imagequality>";
			XmlDocumentFragment docFrag = xmlDoc.CreateDocumentFragment();
			docFrag.InnerXml = strXML;
				
			/* 0032 To work with WinNT, changes made from XML manipulation class
			 * to manually create xml nodes and save to the xml document.
			 */
			xPath = xmlDoc.SelectSingleNode("descendant::instantShareConfig/userSettings");
			xPath.AppendChild(docFrag);
			xmlDoc.Save(filename);
		}
		
		/// <summary>
		/// This method saves the From field in the .xml file.
		/// </summary>
		private void SetFromField()
		{
			string filename = GetDefaultConfigFile();

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(filename);

			XmlNode xPath = xmlDoc.SelectSingleNode("descendant::instantShareConfig/userSettings/FromAddress");

			//check if node already exists
			if(xPath == null)
			{
				// The From text is placed into the XML markup unescaped.
				string strXML = "<FromAddress>" + _FromTextBox.Text + "</FromAddress>";
				XmlDocumentFragment docFrag = xmlDoc.CreateDocumentFragment();
				docFrag.InnerXml = strXML;

				/* 0032 To work with WinNT, changes made from XML manipulation class
				 * to manually create xml nodes and save to the xml document.
				 */
				xPath = xmlDoc.SelectSingleNode("descendant::instantShareConfig/userSettings");
				xPath.AppendChild(docFrag);
				xmlDoc.Save(filename);
			}
			else //change node text if it already exists
			{
				xPath.InnerText  =  _FromTextBox.Text;
				xmlDoc.Save(filename);
			}
		}
		private void SaveFromField()
		{
			XmlDocument destXMLDoc = new XmlDocument();
			destXMLDoc.XmlResolver = null;

			ContextManager cxm = new ContextManager();
			cxm.ContextID = null;
			
			string filename = cxm.GetPath(MacroStrings.UserLocalAppDataDir);
			
			try
			{
				destXMLDoc.Load(filename + "\\Destinations.xml");
			}
			catch
			{
				return;
			}

			if(destXMLDoc != null)
			{
				XmlNode destXMLDocRoot = destXMLDoc.DocumentElement;

				//Retrieve the destinations from the xDocument.
				XmlNodeList xlDestNode = destXMLDocRoot.SelectNodes("descendant::Destination");
					
				bool bFoundDestination = false;
				bool bFoundFrom = false;
				foreach(XmlNode xndDestNode in xlDestNode)
				{
					// Once the From of the matching destination has been written, the outer scan
					// stops.
					if(bFoundFrom == true)
						break;
					
					XmlNodeList xndChildNodes= xndDestNode.ChildNodes;

					foreach(XmlNode xndChildNode in xndChildNodes)
					{
						switch(xndChildNode.Name)
						{
							case "Destination_Name":
								if(string.Compare(xndChildNode.InnerText, _SessionObject._DestinationName, true) == 0)
								{
									bFoundDestination = true;
								}
								break;
							case "From":
								if(bFoundDestination)
								{
									xndChildNode.InnerText = _FromTextBox.Text;
									bFoundFrom = true;
									bFoundDestination = false;
								}
								break;
							default:
								break;
						}
						// The inner scan stops at the first child unless it is a matching
						// Destination_Name. Destination_Name must therefore come before From in
						// each Destination.
						if(bFoundDestination == false)
							break;
					}
				}
			}
			// If the file loaded, it is saved whether or not a matching destination was found.
			destXMLDoc.Save(filename + "\\Destinations.xml");
			_SessionObject._From = _FromTextBox.Text;
			ShowDestinationPanel.NewFromFieldAdded = true;
		}

		/// <summary>
		/// This method gets the e-mail style for e-mail sending
		/// </summary>
		private string GetEmailStyle()
		{
			string emailStyle = null;

			string filename = GetDefaultConfigFile();

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(filename);

			XmlNode xPath = xmlDoc.SelectSingleNode("descendant::instantShareConfig/Preferences/HTMLEmailFormat");

			//check if node already exists
			if(xPath == null)
			{
				Trace.WriteLine("No preference set for GetEmailStyle -- default to HTML");
				return "true";
			}
			else //change node text if it already exists
			{
				emailStyle = xPath.InnerText;
				// A stored "HTML" is rewritten as "true", but the original text is what gets
				// returned.
				if(string.Compare(xPath.InnerText, "HTML", true) == 0)
				{
					xPath.InnerText = "true";
					xmlDoc.Save(filename);
				}
			}
			return emailStyle;
		}

		/// <summary>
		/// This method determines if we should display a confirmation dialog
		/// </summary>
		private bool ShowEmailConfirmationDialog()
		{
			string filename = GetDefaultConfigFile();

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(filename);

			XmlNode xPath = xmlDoc.SelectSingleNode("descendant::instantShareConfig/Preferences/DisplayEmailConfirmation");

			//check if node already exists
			if(xPath == null)
			{
				Trace.WriteLine("No preference set for ShowEmailConfirmationDialog -- default to true");
				return true;
			}
			else //change node text if it already exists
			{
				// The comparison ignores case. Any value other than "true" turns the dialog off.
				if(string.Compare(xPath.InnerText, "true", true) == 0)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// This method handles the btnSend_click.
		/// </summary>
		private void btnSend_Click(object sender, EventArgs e)
		{
			//if no images, show message and return from here
			int iValidCount = 0;
			if(SubTrayList.Count == 0)
			{
				NoImagesSelectedDialog dlgMsg = new NoImagesSelectedDialog();
				dlgMsg.ShowDialog();	
				return;
			}

			//perform the validation here, if there are any errors return without proceeding further.
			if(!PageValidation())
				return;

			//generate Xml File here for e-mail, if the control reaches here, this means the Page is validated
			//now go ahead and start making an xml
			StringBuilder strBuilderFilePaths = new StringBuilder();
			strBuilderFilePaths.Append("<FileList>\n");

			//loop through the files that are checked and add them to the stringbuilder
			char[] strtok = new char[] {';'};
			string[] FileArray = _OriginalFileList.Split(strtok);
			int j = 0;

			foreach(SubTrayImage item in SubTrayList)
			{
				
					try 
					{ 
						if(System.IO.File.Exists(item.fileName))
						{
							strBuilderFilePaths.Append("<FileProperties>\n");
							// '&' is escaped because the list is sent as XML text. Captions
							// containing '&', '<', '>' or '%' never get here, because
							// PageValidation refuses them.
							strBuilderFilePaths.Append("<FileName>" + item.fileName.Replace("&", "&amp;") + "</FileName>\n");
							// The placeholder caption is sent as an empty Caption element.
							if(string.Compare(item.lblImageName.Text, _isResources.StringResourceManager.GetString("Shrek-LabelAddCaption"), true) != 0)
							{
								strBuilderFilePaths.Append("<Caption>" + item.lblImageName.Text.Replace("&", "&amp;") + "</Caption>\n");
							}
							else
							{
								strBuilderFilePaths.Append("<Caption></Caption>\n");
							}
							//added 1129
							FileInfo fileInf = new FileInfo(item.fileName);
							strBuilderFilePaths.Append("<SizeInBytes>" + fileInf.Length.ToString() + "</SizeInBytes>\n");
							// ends

							strBuilderFilePaths.Append("</FileProperties>\n");

							//Save off most recently used images (add to list of recently used)
							ImageManager.UpdateRecentlyUsed
							(
								ImageManager.RecentlyListOperation.AddtoRecentlyUsedList
								,ImageManager.RecentlyUsedTypes.MostRecentlyUsed
								,item.fileName
							);

							if(_SaveCaptionsCheckBox.Checked && (string.Compare(item.lblImageName.Text, _isResources.StringResourceManager.GetString("Shrek-LabelAddCaption"), true) != 0))
							{
								// Captions are saved against entry j of the original list, walked
								// in the same order as SubTrayList. Adding and removing photos keeps
								// the two lists in line by index.
								int id = ImageManager.GetImageID(FileArray[j]);
								ImageManager.SetImageData(ImageManager.ImageTagModify.ImageCaptionModify,id, item.lblImageName.Text);
								
							}
							//increment valid count
							iValidCount++;
						}
					}
					catch(Exception exp)
					{
						//most liekly goes here if for nay reason this is not a valid file format - particularly for backgorund sender
						Trace.WriteLine("Exception in btnSend_click:  " + exp.Message);
						MessageDialog.Show(string.Format(_isResources.StringResourceManager.GetString("ErrorFileProblem1"),item.fileName), _isResources.StringResourceManager.GetString("ErrorFileProblemTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					finally
					{
						j++;
					}
			}
			strBuilderFilePaths.Append("</FileList>\n");

			//Send only if there are valid files
			if(iValidCount > 0)
			{
				_FileFunctions.GetSetProxy(_SessionObject._HPISAPI);

				ServicePhotoShare myPhotoShareObj = new ServicePhotoShare();
			
				myPhotoShareObj.From = _FromTextBox.Text;

				// The sender address is stored for next time only when it is not empty.
				if(_FromTextBox.Text.CompareTo(string.Empty)!=0)
					SetFromField();
				myPhotoShareObj.To=NewToEmailList;
				myPhotoShareObj.Subject = _SubjectTextBox.Text;
				myPhotoShareObj.Message = _MessageRchTextBox.Text;

				//pass the style for the e-mail here.
				//can't be true or false on serverside
				myPhotoShareObj.EmailStyle = "html";

				// identify the type of device that is sending the job
				myPhotoShareObj.DeviceType = "Velvito-Calmelix#CUE60InstantShare";

				//end DeviceType
				myPhotoShareObj.ServiceType = _SessionObject._Type;

				// The copy to the sender is just the From address added to the recipient list.
				if(_SendMeCopyLabel.Checked && _FromTextBox.Text.CompareTo(string.Empty)!=0)
					myPhotoShareObj.To = myPhotoShareObj.To + "," + myPhotoShareObj.From;
					
				_SessionObject._HPISAPI.QueueJob(myPhotoShareObj, strBuilderFilePaths.ToString(), true);
				bool displayConfirmation = ShowEmailConfirmationDialog();
				if(displayConfirmation)
				{
					EmailSentConfirmation dlgEmailSentConfirmation = new EmailSentConfirmation();
					dlgEmailSentConfirmation.ShowDialog();
				}

				bool status = false;
				// The address cache is updated with the cleaned list that PageValidation built.
				status = EmailAddressCacheHandler.UpdateCache(NewToEmailList);
				//check for errors in the update
				if(status == true)
				{
					//updated sucessfully
					Trace.IndentLevel = 1;
					Trace.WriteLine("Update cache successful");
					Trace.IndentLevel = 2;
				}
				else
				{
					//update failed
					Trace.IndentLevel = 1;
					Trace.WriteLine("Update cache failed");
					Trace.IndentLevel = 2;
				}

				// The recipients and the single-image bitmap are cleared after sending, so the
				// next activation reads the tray again. The subject and message stay in the session.
				_SessionObject._To = "";
				_SessionObject._Bitmap = null;
				//Raise the event here to switch to other screens.
				TransEventArgs teaEmailSend = new TransEventArgs(Transitions.sendEmailSend,true,"","");
				Transition(this, teaEmailSend);
			}
			// This runs whether or not anything was sent, including when every file failed.
			try
			{
				_Tray.NewItemSelected -= new ItemTray.TrayItemHandler(this._Tray_NewItemSelected);
				NewImagesSelected = false;
			}
			catch
			{}
		}

		/// <summary>
		/// ResetForeColorOfAllControls
		///	This method resets the fore colors of all the controls.
		/// </summary>
		private void ResetForeColorOfAllControls()
		{
			_FromLabelErrMsg.Text = string.Empty;
			_ToLabelErrMsg.Text = string.Empty;
			_SubjectLabelErrMsg.Text = string.Empty;
			_MessageLabelErrMsg.Text = string.Empty;
			foreach(SubTrayImage item in SubTrayList)
			{
				item.lblImageName.ForeColor = Color.Black;
			}
		}

		/// <summary>
		/// This method does the validation on the To, From, Subject, and Message fields.
		/// </summary>
		private bool PageValidation()
		{
			Trace.WriteLineIf(_SessionObject._Debug,"SendEmailToDestination:  PageValidation");
			bool valid = true;
			ResetForeColorOfAllControls();

			// Below line of code obtain 'send to email(s)' and trims them accordingly
			char[] strtok = new char[] {','};
			NewToEmailList = null;
			string[] toIdArray = _ToTextBox.Text.Split(strtok);
			for(int i=0; i<toIdArray.Length; i++)
			{
				toIdArray[i] = toIdArray[i].Trim();
				if(_ToTextBox.Text == "")
				{
					_ToLabelErrMsg.Text = _isResources.StringResourceManager.GetString("Shrek-ErrorInvalidEmail2");//"Invalid e-mail(s). Please enter at least one e-mail address.";
					valid = false;
				}
				else
				{
					if(string.Compare(toIdArray[i].Trim(), string.Empty) != 0)//means check only for those id in which email ids are entered(some initial spaces and commas are reduced)
					{
						if(ValidateEmailPattern(toIdArray[i]) == false)
						{
							_ToLabelErrMsg.Text = _isResources.StringResourceManager.GetString("Shrek-ErrorInvalidEmail1");//"Invalid e-mail(s). Please press the help button for more information.";
							Trace.WriteLineIf(_SessionObject._Debug,"SendEmailToDestination:  PageValidation -->  Invalid email domain");
							valid = false;
						}
						else
						{
							if(NewToEmailList == null)
								NewToEmailList = toIdArray[i];
							else
								NewToEmailList = NewToEmailList + "," + toIdArray[i];
						}
					}
				}
			}
			if(NewToEmailList == null)
			{
				// The general message is shown only when no earlier To error was set, so a more
				// specific message is not overwritten.
				if(valid)
				{
					_ToLabelErrMsg.Text = _isResources.StringResourceManager.GetString("Shrek-ErrorInvalidEmail");//"Invalid e-mail(s). Please press the help button for more information.";
					valid = false;
				}
			}

			if(_FromTextBox.Text == "")
			{
				_FromLabelErrMsg.Text = _isResources.StringResourceManager.GetString("Shrek-ErrorInvalidEmail2");//"Invalid e-mail(s). Please enter at least one e-mail address.";
				valid = false;
			}
			else if(ValidateEmailPattern(_FromTextBox.Text) == false)
			{
				_FromLabelErrMsg.Text = _isResources.StringResourceManager.GetString("Shrek-ErrorInvalidEmail2");//"Invalid e-mail(s). Please enter at least one e-mail address.";
				Trace.WriteLineIf(_SessionObject._Debug,"SendEmailToDestination:  PageValidation -->  Invalid email");
				valid = false;
			}
			//0021 change for up to top of page messages
			if(SubTrayList.Count == 0)
			{
				MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-MessageIncludePhotos"));
				Trace.WriteLineIf(_SessionObject._Debug,"SendEmailToDestination:  PageValidation -->  No photos selected");
				valid = false;
			}
			TransEventArgs teaEmailSend = new TransEventArgs(Transitions.sendEmailSend,true,"","");
			foreach(SubTrayImage item in SubTrayList)
			{
				// Captions with '<', '>', '&' or '%' are refused and shown in red.
				// ResetForeColorOfAllControls sets them back to black on the next attempt.
				if(item.lblImageName.Text.IndexOf("<")!= -1 || item.lblImageName.Text.IndexOf(">")!= -1 || item.lblImageName.Text.IndexOf("&") != -1 || item.lblImageName.Text.IndexOf("%") != -1)
				{
					item.lblImageName.ForeColor = Color.Red;
					MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorCaptionInvalid"));//"Caption is invalid. Please check caption and try again.";
					Trace.WriteLineIf(_SessionObject._Debug,"SendEmailToDestination:  PageValidation -->  Invalid caption");
					valid = false;
				}
			}
			return valid;
		
		}

		/// <summary>
		/// This method checks whether the To, From field is a valid e-mail id.
		/// </summary>
		private bool ValidateEmailPattern(string strEmail)
		{
			// Validate the email.
			Regex re = new Regex(@"^([a-zA-Z0-9_\-\.]+)@([a-zA-Z0-9_\-\.]+)\.([a-zA-Z]{2,5}){1,25}$");
			return re.IsMatch(strEmail);
		}

		public void InInstanShareTab(bool bInstantShareTab)
		{
			
			InstantShareTabActivated = bInstantShareTab;
			
			if(NewImagesSelected == true)
			{
				if(InstantShareTabActivated == true)
				{
					// The prompt appears only when the tray holds more items than the panel shows.
					if(_Tray.Count > SubTrayList.Count)
					{
						string confirmationMessage = _isResources.StringResourceManager.GetString("Shrek-ErrorMessageAddImages1") + 
							"\n\n" + _isResources.StringResourceManager.GetString("Shrek-ErrorMessageAddImages2");
						DialogResult msgResult = MessageDialog.Show(confirmationMessage,_isResources.StringResourceManager.GetString("Shrek-LabelHPPhotosmartPremier"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
						if(msgResult == DialogResult.Yes)
						{
							AddNewlySelectedImagesToSubTray();
						}
					}
				}
			}
			//otherwise do nothing, or make it visually appaear as though you do nothing.
		}

		// This method adds the newly selected images to the sub panel
		private void AddNewlySelectedImagesToSubTray()
		{
			bool CheckIfImageInSubTrayAlready = false;
			AssetList tempList = _Tray.AllItems();
			SubTrayFileList = null;

			// Only tray items not already shown are appended to both lists.
			for(int i=0;i<tempList.Count;i++)
			{
				CheckIfImageInSubTrayAlready = CheckIfImageIsInSubTray(tempList[i].PathName);
				if(CheckIfImageInSubTrayAlready == false)
				{
					if(string.Compare(_OriginalFileList,string.Empty,true,CultureInfo.CurrentCulture)==0)
					{
						_OriginalFileList = tempList[i].PathName;
					}
					else
					{
						_OriginalFileList = _OriginalFileList + ";" + tempList[i].PathName;
					}
					
					AddValidFilesToSubTrayList(tempList[i].PathName);
				}
				
			}
			try
			{
				char[] strtok = new char[] {';'};
				string[] FileArray = SubTrayFileList.Split(strtok);

				// Starting the counter at the old Count means only the newly added items get
				// thumbnails. The existing ones keep theirs.
				_ThumbnailCounter = SubTrayList.Count;
				if(SubTrayList.Count == 0)
				{

					AddImageToAttachmentArrayNew(FileArray);
				}
				else
				{
					AddNewImagesToAttachmentArray(FileArray);
				}

				_GenerateThumbnailRepeat = true;
				GeneratingThumbnail();
			}
			catch(Exception e)
			{
				string strError = e.Message;
			}
		}
		/// <summary>
		///This method checks if the image already is displayed in the Sub Tray panel.
		///If it is displayed it returns true else false.
		/// </summary>
        private bool CheckIfImageIsInSubTray(string ImagePath)
		{
			string ImageName = "";
			string SubTrayImgName = "";
			for(Int32 i = 0; i < SubTrayList.Count; i++)
			{
				// An item matches on the full path. For paths containing "hpqistmp", it also
				// matches when its file name contains the new name, so a temp copy and its source
				// count as the same image.
				ImageName = ImagePath.Substring(ImagePath.LastIndexOf("\\") + 1);
				SubTrayImgName = SubTrayList[i].fileName.Substring(SubTrayList[i].fileName.LastIndexOf("\\") + 1);
				if(string.Compare(SubTrayList[i].fileName, ImagePath) == 0 ||
					((SubTrayImgName.IndexOf(ImageName) >= 0) && SubTrayList[i].fileName.IndexOf("hpqistmp") >= 0))
					return true;
			}
			return false;
		}

		/// <summary>
		///This method adds the images that are currently selected, to the assetList.
		/// </summary>
		private void _Tray_NewItemSelected (object sender, IXVEVO.CUE.Gallery.Framework.Tray.ItemTray.TrayEventArgs e)
		{
			try
			{
				if(InstantShareTabActivated == true)
				{
					bool CheckIfImageInSubTrayAlready = false;
					// The sender is assumed to be the tray, and its current item is the one just
					// selected.
					AssetBase CurrentItem = ((ItemTray)sender).CurrentItem();
					if(CurrentItem != null)
					{
						CheckIfImageInSubTrayAlready = CheckIfImageIsInSubTray(CurrentItem.PathName);

						if(CheckIfImageInSubTrayAlready == false)
						{
							try
							{
								// An item with no thumbnail is ignored and no message is shown.
								if(CurrentItem.ThumbnailImage == null)
								{
									return;
								}
								AddImageToAttachmentArray((Bitmap)CurrentItem.ThumbnailImage.ToImage(), CurrentItem.PathName, 1, true);
								AddImagesToAttachmentPanel();
							}
							catch
							{
								MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorInvalidImageFormat")+"\n\n"+
									_isResources.StringResourceManager.GetString("Shrek-ErrorImageNotAdded")+"\n  "+CurrentItem.PathName,
									_isResources.StringResourceManager.GetString("Shrek-ErrorInvalidImageFormat"), MessageBoxButtons.OK,
									MessageBoxIcon.Warning);
							}
						}
					}
				}
			}
			catch{}
			
		}

		// Error codes returned by the address book component.
		private const uint ADRBK_E_NOADDRESSBOOKS = 0x80040065;
		private const uint ADRBK_E_DEFAULT_NOTSUPPORTED = 0x80040066;
		private const uint ADRBK_E_SILENT = 0x80040067;
		private const uint ADRBK_E_MAPI_FAILURE = 0x800407D1;
		private const uint ADRBK_E_MAPI_UNKNOWN = 0x800407D2;
		private const uint ADRBK_E_MAPI_SILENT = 0x800407D3;

		/// <summary>
		///This method is called when the lgAddressBook is clicked.
		/// </summary>
		private void pboxAddressBook_Click(object sender, EventArgs e)
		{
			try
			{
				string strList="";

				addressBook=new Interop.HPAddressBk.AddressBookClass();
				addressBook.OpenAddressBook();

				//'To' is always accessible
				if(addressBook.To!="")
				{
					strList=addressBook.To;
				}

				if(addressBook.CC!="")
				{
					if(string.Compare(strList,"")==0)
					{
						strList=addressBook.CC;
					}
					else
					{
						strList=strList+","+addressBook.CC;
					}
				}

				if(addressBook.BCC!="")
				{
					if(string.Compare(strList,"")==0)
					{
						strList=addressBook.BCC;
					}
					else
					{
						strList=strList+","+addressBook.BCC;
					}
				}
				//Populate the To textbox with the email addresses from the address book.
				if(strList!="")
				{
					if(_ToTextBox.Text=="")
					{
						_ToTextBox.Text=strList;
					}
					else
					{
						// Picked addresses are appended to what is already in the field rather
						// than replacing it.
						_ToTextBox.Text=_ToTextBox.Text+","+strList;
					}
				}
			}
			catch(COMException ce)
			{
				// ErrorCode is a signed int. It is cast to uint so it can match the HRESULT
				// constants above, all of which have the high bit set.
				uint hResult=(uint)ce.ErrorCode;

				switch(hResult)
				{
					//No address book exist , show add entry dialog directly
					case ADRBK_E_NOADDRESSBOOKS:
						MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorNoAddressBook"));//"No address book is available.  Please use Outlook or create an IXVEVO address book to store your addresses";
						break;

					case ADRBK_E_DEFAULT_NOTSUPPORTED:
						MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorDefaultNotSupported"));//"The default address book is not supported.  Please change your default mail application to Outlook or Eudora.";
						break;

					// The silent codes show nothing.
					case ADRBK_E_SILENT:
					case ADRBK_E_MAPI_SILENT:
						break;
					
					case ADRBK_E_MAPI_FAILURE:
						MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorMAPI"));//"The MAPI list could not be displayed.  Please use another e-mail system to select the recipient list.";
						break;
					
					case ADRBK_E_MAPI_UNKNOWN:
					default:
						MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorUnknownABError"));//"An unknown address book error occurred.";
						break;
				}
			}
		}

		/// <summary>
		/// Opens Tip Dialog
		/// </summary>
		private void _TipButton_Click(object sender, System.EventArgs e)
		{
			_TipDialog = new TipDialog();
			_TipDialog.Show();
		}

		/// <summary>
		/// _MessageLabel_Click
		/// </summary>
		private void _MessageLabel_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// _Tray_Click
		/// </summary>
		private void _Tray_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// sub_tray_img_lblImageName_Enter
		/// </summary>
		private void sub_tray_img_lblImageName_Enter(object sender, EventArgs e)
		{
			for(int i=0; i<SubTrayList.Count; i++)
			{
				if(SubTrayList[i].lblImageName == sender)
				{
					SubTrayList[i].lblImageName.BorderStyle = BorderStyle.Fixed3D;

					//Select(' ', len) doesnt work, cause same as in txtMessage_Enter(),
					//ftm just use SelectAll() :(
					SubTrayList[i].lblImageName.SelectAll();

					//Repaint the font to non-italic if enter this text box
					SubTrayList[i].lblImageName.Font = new Font(_SessionObject._LOCFont,FontStyle.Regular);
					return;
				}
			}
		}

		/// <summary>
		/// sub_tray_img_lblImageName_Leave
		/// </summary>
		private void sub_tray_img_lblImageName_Leave(object sender, EventArgs e)
		{
			for(Int32 i=0; i<SubTrayList.Count; i++)
			{
				if(SubTrayList[i].lblImageName == sender)
				{
					SubTrayList[i].lblImageName.BorderStyle = BorderStyle.None;

					// A caption left empty, or left as the placeholder, goes back to the
					// placeholder in italics.
					if(string.Compare(SubTrayList[i].lblImageName.Text.Trim(), string.Empty) != 0 && string.Compare(SubTrayList[i].lblImageName.Text.Trim(), _isResources.StringResourceManager.GetString("Shrek-LabelAddCaption")) != 0)
					{
						break;
					}
					SubTrayList[i].lblImageName.Text = _isResources.StringResourceManager.GetString("Shrek-LabelAddCaption");
					SubTrayList[i].lblImageName.Font = new Font(_SessionObject._LOCFont,FontStyle.Italic);
					return;
				}
			}
		}

		/// <summary>
		/// CloseLabel_MouseUp
		/// </summary>
		private void CloseLabel_MouseUp(object sender, MouseEventArgs e)
		{

			// Determine which picture was deleted by the findPanel function that should have ben called
			// in pnlAttachment_OnMouseMove
			int iRemove = IndexOfSubTrayImage(HoverPanel);
			
			if(iRemove != -1)
			{
				// The item is taken out of the list first. HoverPanel still refers to it, so its
				// outer panel can then be removed from the attachment panel.
				SubTrayList.RemoveAt(iRemove);
				// Its original path leaves the original list too, so the two stay in line.
				System.Collections.ArrayList originals = new System.Collections.ArrayList(_OriginalFileList.Split(';'));
				originals.RemoveAt(iRemove);
				_OriginalFileList = string.Join(";", (string[])originals.ToArray(typeof(string)));

				// Remove the selected image from the attatchmentPanel
				RemoveImageFromAttachementPanel(HoverPanel.outerPanel);

				// Move the controls in attachementPanel backward by HoverPanel.outerPanel.Height
				RefreshAttachmentPanel();

				// Change label to reflect the number of selcted objects
				ShowPhotoSelectedCount();
			}
		}

		/// <summary>
		/// GetSelectedEmailList
		/// </summary>
		private string GetSelectedEmailList(string input)
		{
			int index = 0;
			string tempStr = "";
			string strPrefix = "";
			string strSuffix = "";

			if(input.Length > 0)
			{
				index = input.LastIndexOf(",");		// Get index of the last ','
				
				// No ',' found, i.e string contains email id without any previous entry
				if(index == -1)
				{
					// With no comma, the whole input is replaced by the selection plus a trailing
					// comma.
					tempStr = _EmailAutoFill.SelectedItem.ToString() + ",";
				}
					// ',' found i.e the string ma contain previous emailid
				else
				{
					strPrefix	= input.Substring(0, _EmailAutoFill.InsertAt-1);		// Get string before insert point
					strSuffix	= input.Substring(_EmailAutoFill.InsertAt-1);			// From input, get string to be included after insert point
					index = strSuffix.IndexOf(",");						// Check if there are more emailid's after insert point
					if(index == -1)
						strSuffix = ",";									// No more emailids
					else
						strSuffix = "," + strSuffix.Substring(index+1);		// The insert point in between emailids
			
					tempStr = strPrefix.Trim() + _EmailAutoFill.SelectedItem.ToString().Trim() + strSuffix.Trim();		//Get the result
				}
			}

			return tempStr;
		}

		/// <summary>
		///	When an emailid is selected using left mouse button, it is entered into the textbox
		/// </summary>
		private void EmailAddressSelected(object sender, EventArgs e)
		{
			_EmailAutoFill.IsSelecting = true;
			_EmailAutoFill.EmailField.Text = GetSelectedEmailList(_EmailAutoFill.EmailField.Text);
			
			_EmailAutoFill.Visible = false;						// Make the list box invisible

			//Place the cursor after the last ','
			SendKeys.Send("{RIGHT}");
			
			_EmailAutoFill.EmailField.Focus();					// Come back to Text box
		}

		/// <summary>
		/// OnTextChanged
		/// </summary>
		private void OnTextChanged(object sender, System.EventArgs e)
		{
			try
			{
				_EmailAutoFill.EmailField = (IXVEVO.CUE.Windows.Controls.LimitedL10N.TextBox)sender;
				_EmailAutoFill.DisplayMatchingList();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// OnKeyDown
		/// </summary>
		private void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				if(e.KeyCode == Keys.Down)	// Down arrow key is pressed to select emailid in the list box
				{	
					// This stops at the last item so the index never goes past the list.
					if(_EmailAutoFill.Items.Count - 1 > _EmailAutoFill.SelectedIndex)
						_EmailAutoFill.SelectedIndex++;

					_EmailAutoFill.IsSelecting = true;
					_EmailAutoFill.Visible = true;
				}
				else if(e.KeyCode == Keys.Up)	// Up arrow key is pressed to select emailid in the list box
				{	
					if(_EmailAutoFill.SelectedIndex > 0)
						_EmailAutoFill.SelectedIndex--;

					_EmailAutoFill.IsSelecting = true;
					_EmailAutoFill.Visible = true;
				}
				else
				{
					_EmailAutoFill.IsSelecting = false;
					
					//if the key pressed is escape, hide the list box
					if(e.KeyCode == Keys.Escape)
					{
						_EmailAutoFill.Visible = false;
					}
				}
			}
			catch(Exception se)
			{
				Trace.WriteLine("Exception in SendEmailToDestination.OnKeyDown : " + se.Message);
			}
		}

		/// <summary>
		/// OnKeyPress
		/// </summary>
		private void OnKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar == '\r' && _EmailAutoFill.Visible && _EmailAutoFill.SelectedItem != null && _EmailAutoFill.SelectedItem.ToString().Length > 0)
			{
				_EmailAutoFill.EmailField.Text = GetSelectedEmailList(_EmailAutoFill.EmailField.Text);
				// Selecting all of the text and then sending right-arrow places the caret at the
				// end.
				_EmailAutoFill.EmailField.SelectionLength = _EmailAutoFill.EmailField.Text.Length;
	
				//Place the cursor after the last ','
				SendKeys.Send("{RIGHT}");
				
				_EmailAutoFill.Visible = false;
			}
		}

		private void OnLostFocus(object sender, System.EventArgs e)
		{
			// While the mouse is over the list, losing focus leaves the list shown, so a click on
			// it can still select an address.
			if(_FocusOnPopup == false)	// Make the list box invisible only if not on listbox.
			{
				_EmailAutoFill.IsSelecting = false;
				_EmailAutoFill.Visible = false;
			}
		}

		private void _EmailAutoFill_MouseEnter(object sender, System.EventArgs e)
		{
			_FocusOnPopup = true;
			_EmailAutoFill.IsMouseOnTop = true;
		}

		private void _EmailAutoFill_MouseLeave(object sender, System.EventArgs e)
		{
			_FocusOnPopup = false;
			_EmailAutoFill.IsMouseOnTop = false;
		}
	
	} // SendEmailToDestination (class)
} // IXVEVO.CUE.Gallery.InstantShare (namespace)
