/*
 * Shows the outbox of photo e-mail jobs as rows in a scrolling panel, built from the XML that the
 * session's JobStatus call returns. CreateEmailStatus parses each Job element into three parallel
 * lists (subject label, upload count and status panel) that share one index per row.
 * ShowEmailStatus lays those rows out and can start a three-second timer. Each tick re-queries the
 * service and rebuilds everything through RefreshEmailStatusPanel, and polling continues until the
 * jobs it checks report Complete or Failed. A retry button on failed rows resubmits that job and
 * rebuilds at once.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml;
using IXVEVO.CUE.Windows.Controls.OneVoice;
using IXVEVO.CUE.Skinning.OneVoiceSkin;
using IXVEVO.CUE.Gallery.InstantShareResources;
using System.Resources;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	/// <summary>
	/// Dialog showing the status of the sent emails.
	/// </summary>
	public class EmailStatus : System.Windows.Forms.Form
	{
		/// <summary>
		/// Layout sizes in pixels. iLabelHeight (60) is also the row height, and divided by 3 the
		/// 20-pixel height of the status label and progress bar. iLabelWidth (150) is the width of
		/// the upload count label and of the progress bar.
		/// </summary>
		private int iLabelWidth = 150;
		private int iSubjectWidth = 190;
		/// <summary>
		/// Lowered to 250 by ShowEmailStatus once more than three rows exist, and never set back.
		/// </summary>
		private int iStatusWidth = 268;
		private int iLabelHeight = 60;
		private int iBtnRetryWidth = 107;
		private int iBtnRetryHeight = 21;
		private int iDiffBetwMsgAndStat = 30;
		/// <summary>
		/// Polling period in milliseconds, so three seconds between JobStatus queries.
		/// </summary>
		private int StatusCheckTimerInterval = 3000;

		/// <summary>
		/// Progress bar range. JobPercentComplete values are written straight into the bar, so they
		/// are treated as percentages.
		/// </summary>
		private int iMinProgress = 0;
		private int iMaxProgress = 100;				

		private IXVEVO.CUE.Gallery.InstantShareResources.Resources _isResources = new IXVEVO.CUE.Gallery.InstantShareResources.Resources();
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel pnlEmailStatus;
		/// <summary>
		/// Latest XML returned by JobStatus. CreateEmailStatus reads it, and the timer tick and
		/// retry handler replace it before each rebuild.
		/// </summary>
		private string strEmailStatusXml;
		/// <summary>
		/// Three parallel lists with one entry per Job element, in document order. Index i in each
		/// list refers to the same row, so the lists are always added to and cleared together.
		/// </summary>
		private SentEmailSubjectList sentEmailSubList;
		private SentEmailStatusList sentEmailStatList;
		private UploadCountList uploadCountList;			
		private System.Windows.Forms.Timer StatusCheckTimer;

		private SessionObject _SessionObject;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel pnlNoEmailStatusPanel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label lblNoEmailStatusMessage;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel pnlShowEmailStatus;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _EmailOutboxHeader;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _SubjectLabel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _StatusLabel;
		private IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton _CloseBtn;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _PhotosLabel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox _EmailOutboxHeaderPic;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _EmailOutboxLabel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel _GrayBackgroundPnl;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds only the static, localized UI. The session, row lists and timer stay unset, so
		/// the list and polling methods need the constructor that takes a session.
		/// </summary>
		public EmailStatus()
		{
			Trace.IndentLevel = 1;

			Trace.WriteLine("EmailStatus:  Constructor");

			Trace.IndentLevel = 2;

			InitializeComponent();
			SetupUI();
		}

		/// <summary>
		/// Replaces the designer text with strings from the shared resource manager and applies the
		/// skin colour and envelope image. It must run after InitializeComponent, which creates the
		/// controls it touches.
		/// </summary>
		private void SetupUI()
		{
			Trace.WriteLine("EmailStatus:  SetupUI");
			this.Text = _isResources.StringResourceManager.GetString("WelcomeHeaderc");
			this._EmailOutboxHeader.Text = _isResources.StringResourceManager.GetString("Shrek-InstructionCheckStatus");
			this._SubjectLabel.Text = _isResources.StringResourceManager.GetString("Shrek-LabelMessageSubject");
			this._CloseBtn.Text = _isResources.StringResourceManager.GetString("Shrek-BtnClose");
			this._StatusLabel.Text = _isResources.StringResourceManager.GetString("Shrek-LabelStatus");
			this._PhotosLabel.Text = _isResources.StringResourceManager.GetString("Shrek-LabelPhotos");
			this._EmailOutboxLabel.Text = _isResources.StringResourceManager.GetString("Shrek-LabelEmailOutbox");
			this._GrayBackgroundPnl.BackColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor("Grey1");
			this._EmailOutboxHeaderPic.Image = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetBitmapByID("is\\is-envelope.png");
			this.lblNoEmailStatusMessage.Text = _isResources.StringResourceManager.GetString("Shrek-ErrorEmptyOutbox");
		}

		/// <summary>
		/// Keeps the session for the later JobStatus, retry and job-thread restart calls.
		/// </summary>
		public EmailStatus(ref SessionObject _sessionobject)
		{
			Trace.WriteLine("EmailStatus(_sessionObject):  Constructor");
			try 
			{
				InitializeComponent();
				SetupUI();
				_SessionObject = _sessionobject;
				// The first status snapshot is fetched synchronously, so the dialog opens with the
				// outbox as it stands at construction.
				strEmailStatusXml = _SessionObject._HPISAPI.JobStatus();
				sentEmailSubList = new SentEmailSubjectList();
				sentEmailStatList = new SentEmailStatusList();
				uploadCountList = new UploadCountList();

				// The timer is only configured here. ShowEmailStatus starts it, so an empty outbox
				// never begins polling.
				StatusCheckTimer = new Timer();
				StatusCheckTimer.Tick += new EventHandler(this.StatusCheckTimer_Tick);
				StatusCheckTimer.Interval = StatusCheckTimerInterval;

				// The lists must exist before this call because CreateEmailStatus appends to them.
				CreateEmailStatus();

				// One of the two stacked panels is brought to the front. With no Job elements it
				// is the empty-outbox message; otherwise it is the list, which is then laid out
				// with polling on.
				if (sentEmailSubList.Count == 0)
				{
					pnlShowEmailStatus.SendToBack();
					pnlNoEmailStatusPanel.BringToFront();
				}
				else
				{
					pnlNoEmailStatusPanel.SendToBack();
					pnlShowEmailStatus.BringToFront();
					ShowEmailStatus(true);
				}
			} 
			catch 
			{
				// Any failure while fetching, parsing or laying out lands here. The empty-outbox
				// message is then shown instead of a partial list.
				pnlShowEmailStatus.SendToBack();
				pnlNoEmailStatusPanel.BringToFront();
			}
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
				// The poll timer is not in components, so it is stopped here; otherwise it keeps
				// querying the service for a closed window.
				if (StatusCheckTimer != null)
				{
					StatusCheckTimer.Stop();
					StatusCheckTimer.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EmailStatus));
			this._EmailOutboxHeader = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._SubjectLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._StatusLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this.pnlEmailStatus = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			this._CloseBtn = new IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton();
			this.pnlNoEmailStatusPanel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			this.lblNoEmailStatusMessage = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this.pnlShowEmailStatus = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			this._PhotosLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._EmailOutboxLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._EmailOutboxHeaderPic = new IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox();
			this._GrayBackgroundPnl = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			this.pnlNoEmailStatusPanel.SuspendLayout();
			this.pnlShowEmailStatus.SuspendLayout();
			this._GrayBackgroundPnl.SuspendLayout();
			this.SuspendLayout();
			// 
			// _EmailOutboxHeader
			// 
			this._EmailOutboxHeader.Font = ((System.Drawing.Font)(resources.GetObject("_EmailOutboxHeader.Font")));
			this._EmailOutboxHeader.Image = null;
			this._EmailOutboxHeader.Location = ((System.Drawing.Point)(resources.GetObject("_EmailOutboxHeader.Location")));
			this._EmailOutboxHeader.Name = "_EmailOutboxHeader";
			this._EmailOutboxHeader.Size = ((System.Drawing.Size)(resources.GetObject("_EmailOutboxHeader.Size")));
			this._EmailOutboxHeader.TabIndex = 0;
			this._EmailOutboxHeader.Text = resources.GetString("_EmailOutboxHeader.Text");
			// 
			// _SubjectLabel
			// 
			this._SubjectLabel.Font = ((System.Drawing.Font)(resources.GetObject("_SubjectLabel.Font")));
			this._SubjectLabel.Image = null;
			this._SubjectLabel.Location = ((System.Drawing.Point)(resources.GetObject("_SubjectLabel.Location")));
			this._SubjectLabel.Name = "_SubjectLabel";
			this._SubjectLabel.Size = ((System.Drawing.Size)(resources.GetObject("_SubjectLabel.Size")));
			this._SubjectLabel.TabIndex = 1;
			this._SubjectLabel.Text = resources.GetString("_SubjectLabel.Text");
			// 
			// _StatusLabel
			// 
			this._StatusLabel.Font = ((System.Drawing.Font)(resources.GetObject("_StatusLabel.Font")));
			this._StatusLabel.Image = null;
			this._StatusLabel.Location = ((System.Drawing.Point)(resources.GetObject("_StatusLabel.Location")));
			this._StatusLabel.Name = "_StatusLabel";
			this._StatusLabel.Size = ((System.Drawing.Size)(resources.GetObject("_StatusLabel.Size")));
			this._StatusLabel.TabIndex = 2;
			this._StatusLabel.Text = resources.GetString("_StatusLabel.Text");
			// 
			// pnlEmailStatus
			// 
			this.pnlEmailStatus.AutoScroll = true;
			this.pnlEmailStatus.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.pnlEmailStatus.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.pnlEmailStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlEmailStatus.Font = ((System.Drawing.Font)(resources.GetObject("pnlEmailStatus.Font")));
			this.pnlEmailStatus.Location = ((System.Drawing.Point)(resources.GetObject("pnlEmailStatus.Location")));
			this.pnlEmailStatus.Name = "pnlEmailStatus";
			this.pnlEmailStatus.Size = ((System.Drawing.Size)(resources.GetObject("pnlEmailStatus.Size")));
			this.pnlEmailStatus.TabIndex = 3;
			// 
			// _CloseBtn
			// 
			this._CloseBtn.CommandButtonStyle = IXVEVO.CUE.Windows.Controls.OneVoice.CommandButtonStyleEnum.Default;
			this._CloseBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._CloseBtn.Font = ((System.Drawing.Font)(resources.GetObject("_CloseBtn.Font")));
			this._CloseBtn.Image = null;
			this._CloseBtn.Location = ((System.Drawing.Point)(resources.GetObject("_CloseBtn.Location")));
			this._CloseBtn.Name = "_CloseBtn";
			this._CloseBtn.Size = ((System.Drawing.Size)(resources.GetObject("_CloseBtn.Size")));
			this._CloseBtn.TabIndex = 4;
			this._CloseBtn.Text = resources.GetString("_CloseBtn.Text");
			this._CloseBtn.Click += new System.EventHandler(this._CloseBtn_Click);
			// 
			// pnlNoEmailStatusPanel
			// 
			this.pnlNoEmailStatusPanel.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.pnlNoEmailStatusPanel.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.pnlNoEmailStatusPanel.Controls.Add(this.lblNoEmailStatusMessage);
			this.pnlNoEmailStatusPanel.Font = ((System.Drawing.Font)(resources.GetObject("pnlNoEmailStatusPanel.Font")));
			this.pnlNoEmailStatusPanel.Location = ((System.Drawing.Point)(resources.GetObject("pnlNoEmailStatusPanel.Location")));
			this.pnlNoEmailStatusPanel.Name = "pnlNoEmailStatusPanel";
			this.pnlNoEmailStatusPanel.Size = ((System.Drawing.Size)(resources.GetObject("pnlNoEmailStatusPanel.Size")));
			this.pnlNoEmailStatusPanel.TabIndex = 5;
			// 
			// lblNoEmailStatusMessage
			// 
			this.lblNoEmailStatusMessage.Font = ((System.Drawing.Font)(resources.GetObject("lblNoEmailStatusMessage.Font")));
			this.lblNoEmailStatusMessage.Image = null;
			this.lblNoEmailStatusMessage.Location = ((System.Drawing.Point)(resources.GetObject("lblNoEmailStatusMessage.Location")));
			this.lblNoEmailStatusMessage.Name = "lblNoEmailStatusMessage";
			this.lblNoEmailStatusMessage.Size = ((System.Drawing.Size)(resources.GetObject("lblNoEmailStatusMessage.Size")));
			this.lblNoEmailStatusMessage.TabIndex = 0;
			this.lblNoEmailStatusMessage.Text = resources.GetString("lblNoEmailStatusMessage.Text");
			// 
			// pnlShowEmailStatus
			// 
			this.pnlShowEmailStatus.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.pnlShowEmailStatus.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.pnlShowEmailStatus.Controls.Add(this._PhotosLabel);
			this.pnlShowEmailStatus.Controls.Add(this._EmailOutboxHeader);
			this.pnlShowEmailStatus.Controls.Add(this.pnlEmailStatus);
			this.pnlShowEmailStatus.Controls.Add(this._StatusLabel);
			this.pnlShowEmailStatus.Controls.Add(this._SubjectLabel);
			this.pnlShowEmailStatus.Font = ((System.Drawing.Font)(resources.GetObject("pnlShowEmailStatus.Font")));
			this.pnlShowEmailStatus.Location = ((System.Drawing.Point)(resources.GetObject("pnlShowEmailStatus.Location")));
			this.pnlShowEmailStatus.Name = "pnlShowEmailStatus";
			this.pnlShowEmailStatus.Size = ((System.Drawing.Size)(resources.GetObject("pnlShowEmailStatus.Size")));
			this.pnlShowEmailStatus.TabIndex = 6;
			// 
			// _PhotosLabel
			// 
			this._PhotosLabel.Font = ((System.Drawing.Font)(resources.GetObject("_PhotosLabel.Font")));
			this._PhotosLabel.Image = null;
			this._PhotosLabel.Location = ((System.Drawing.Point)(resources.GetObject("_PhotosLabel.Location")));
			this._PhotosLabel.Name = "_PhotosLabel";
			this._PhotosLabel.Size = ((System.Drawing.Size)(resources.GetObject("_PhotosLabel.Size")));
			this._PhotosLabel.TabIndex = 4;
			this._PhotosLabel.Text = resources.GetString("_PhotosLabel.Text");
			// 
			// _EmailOutboxLabel
			// 
			this._EmailOutboxLabel.Font = ((System.Drawing.Font)(resources.GetObject("_EmailOutboxLabel.Font")));
			this._EmailOutboxLabel.Image = null;
			this._EmailOutboxLabel.Location = ((System.Drawing.Point)(resources.GetObject("_EmailOutboxLabel.Location")));
			this._EmailOutboxLabel.Name = "_EmailOutboxLabel";
			this._EmailOutboxLabel.Size = ((System.Drawing.Size)(resources.GetObject("_EmailOutboxLabel.Size")));
			this._EmailOutboxLabel.TabIndex = 1;
			this._EmailOutboxLabel.Text = resources.GetString("_EmailOutboxLabel.Text");
			this._EmailOutboxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _EmailOutboxHeaderPic
			// 
			this._EmailOutboxHeaderPic.Location = ((System.Drawing.Point)(resources.GetObject("_EmailOutboxHeaderPic.Location")));
			this._EmailOutboxHeaderPic.Name = "_EmailOutboxHeaderPic";
			this._EmailOutboxHeaderPic.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_EmailOutboxHeaderPic.RightToLeft")));
			this._EmailOutboxHeaderPic.Size = ((System.Drawing.Size)(resources.GetObject("_EmailOutboxHeaderPic.Size")));
			this._EmailOutboxHeaderPic.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("_EmailOutboxHeaderPic.SizeMode")));
			this._EmailOutboxHeaderPic.TabIndex = 0;
			this._EmailOutboxHeaderPic.TabStop = false;
			// 
			// _GrayBackgroundPnl
			// 
			this._GrayBackgroundPnl.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this._GrayBackgroundPnl.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this._GrayBackgroundPnl.Controls.Add(this._EmailOutboxHeaderPic);
			this._GrayBackgroundPnl.Controls.Add(this._EmailOutboxLabel);
			this._GrayBackgroundPnl.Font = ((System.Drawing.Font)(resources.GetObject("_GrayBackgroundPnl.Font")));
			this._GrayBackgroundPnl.Location = ((System.Drawing.Point)(resources.GetObject("_GrayBackgroundPnl.Location")));
			this._GrayBackgroundPnl.Name = "_GrayBackgroundPnl";
			this._GrayBackgroundPnl.Size = ((System.Drawing.Size)(resources.GetObject("_GrayBackgroundPnl.Size")));
			this._GrayBackgroundPnl.TabIndex = 8;
			// 
			// EmailStatus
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
			this.Controls.Add(this.pnlShowEmailStatus);
			this.Controls.Add(this.pnlNoEmailStatusPanel);
			this.Controls.Add(this._CloseBtn);
			this.Controls.Add(this._GrayBackgroundPnl);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "EmailStatus";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.pnlNoEmailStatusPanel.ResumeLayout(false);
			this.pnlShowEmailStatus.ResumeLayout(false);
			this._GrayBackgroundPnl.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Parses strEmailStatusXml and appends one subject label, upload count and status panel
		/// per Job element. Null or empty XML adds nothing, so the caller then sees a count of
		/// zero. Children are matched by element name in any order, and unknown children are
		/// ignored.
		/// </summary>
		private void CreateEmailStatus()
		{
			Trace.WriteLine("EmailStatus:  CreateEmailStatus");
			if ((strEmailStatusXml != null) && (strEmailStatusXml != "")) 
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, external entities or DTDs referenced by the returned XML are
				// not fetched while loading.
				doc.XmlResolver = null;
				doc.LoadXml(strEmailStatusXml);
			
				// Get the nodes that represent an IS email
				XmlNode root = doc.DocumentElement;
				// descendant::Job matches Job elements at any depth below the root, not only
				// direct children.
				XmlNodeList isEmailNodeList = root.SelectNodes("descendant::Job");
				foreach (XmlNode node in isEmailNodeList) 
				{
					SentEmailSubject sentEmailSubject = new SentEmailSubject();
					sentEmailSubject.SendEmailMsgLabel.Size = new Size(iSubjectWidth, iLabelHeight);
					sentEmailSubject.SendEmailMsgLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
					SentEmailStatusText sentEmailStatusText = new SentEmailStatusText();
					sentEmailStatusText.pnlUploadInfo.Size = new Size(iStatusWidth, iLabelHeight);
					sentEmailStatusText.SendEmailStatusLabel.Size = new Size(iSubjectWidth, iLabelHeight/3);
					// The progress bar is 150 by 20, the label width by a third of the label
					// height.
					sentEmailStatusText.UploadProgressBar.Size = new Size(iLabelWidth, iLabelHeight/3);
					sentEmailStatusText.UploadProgressBar.Minimum = iMinProgress;
					sentEmailStatusText.UploadProgressBar.Maximum = iMaxProgress;
					sentEmailStatusText.btnRetry.Size = new Size(iBtnRetryWidth, iBtnRetryHeight);
					// Every row's retry button shares one handler, which finds its row by
					// comparing the sender against each list entry.
					sentEmailStatusText.btnRetry.Click += new System.EventHandler(this.SentEmailStatusText_btnRetry_Click);
					UploadCount uploadCount = new UploadCount();
					uploadCount.UploadCountLabel.Size = new Size(iLabelWidth, iLabelHeight);
					uploadCount.UploadCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
					XmlNodeList isNodeChildList = node.ChildNodes;
					foreach (XmlNode child in isNodeChildList) 
					{
						switch (child.Name)
						{
							case "JobID":
								// Kept as text. The retry handler parses it as a Guid only when
								// the button is clicked.
								sentEmailStatusText.strRetryJobID = child.InnerText;
							
								break;
								
							case "ID":
							{
								// An empty ID falls back to a generic localized subject. Otherwise
								// each ampersand is doubled so the label shows it literally
								// instead of treating it as a mnemonic marker. Both cases are
								// indented by four spaces.
								if (String.Compare(child.InnerText, "") == 0)
								{
									sentEmailSubject.SendEmailMsgLabel.Text = "    " + this._isResources.StringResourceManager.GetString("Shrek-LabelISEmail");
								}
								else
								{
									sentEmailSubject.SendEmailMsgLabel.Text = "    " + child.InnerText.Replace("&", "&&");
								}
							}
							break;

							case "Status":
							{
								// All three flags are cleared first, so exactly one is set, or
								// none for an unrecognised status. ShowEmailStatus picks its
								// layout from the first true flag, in the order progress, retry,
								// status. Matching ignores case.
								sentEmailStatusText.ShowProgressBar = false;
								sentEmailStatusText.ShowRetryButton = false;
								sentEmailStatusText.ShowStatus = false;
							
								if (String.Compare("Failed", child.InnerText, true) == 0) 
								{
									sentEmailStatusText.ShowRetryButton = true;
									sentEmailStatusText.SendEmailStatusLabel.Text = this._isResources.StringResourceManager.GetString("Shrek-LabelUnableToSend");
								}
								else if (String.Compare("Queued", child.InnerText, true) == 0)
								{
									sentEmailStatusText.SendEmailStatusLabel.Text = this._isResources.StringResourceManager.GetString("Shrek-LabelReadyToSend");
									sentEmailStatusText.ShowStatus = true;
								}
								else if (String.Compare("Uploading", child.InnerText, true) == 0)
								{
									// Uploading, Starting and Finishing all show the progress bar.
									// Its label text is filled in later from the estimated
									// minutes.
									sentEmailStatusText.ShowProgressBar = true;
								}
								else if (String.Compare("Starting", child.InnerText, true) == 0)
								{
									sentEmailStatusText.ShowProgressBar = true;
								}
								else if (String.Compare("Finishing", child.InnerText, true) == 0)
								{
									sentEmailStatusText.ShowProgressBar = true;
								}
								else if (String.Compare("Complete", child.InnerText, true) == 0)
								{
									sentEmailStatusText.ShowStatus = true;
									sentEmailStatusText.SendEmailStatusLabel.Text = this._isResources.StringResourceManager.GetString("Shrek-LabelSuccess");
								}
							}
							break;

							case "ImagesCurrentNum":
							{
								try 
								{
									uploadCount.strImagesCurrentNum = child.InnerText;
								}
								catch 
								{
									uploadCount.strImagesCurrentNum = child.InnerText;
								}
							}
							break;
							case "ImagesTotalNum":
							{
								uploadCount.strImagesTotalNum = child.InnerText;
							}
							break;
							
							case "JobMinutesToFinish":
							{
								uploadCount.strEstimatedTimeMin = child.InnerText;
							}
							break;
							
							case "JobPercentComplete":
							{
								// Text that is not an integer counts as 0. The same value feeds
								// both the percent label and the bar.
								int iPercent;
								Int32.TryParse(child.InnerText, out iPercent);
								sentEmailStatusText.iPercentComplete = iPercent;
								sentEmailStatusText.UploadProgressBar.Current = iPercent;
							}
							break;
						}
					}

					// All three entries are added together, even for a Job with no recognised
					// children, which keeps the lists index-aligned.
					sentEmailSubList.Add (sentEmailSubject);
					sentEmailStatList.Add (sentEmailStatusText);
					uploadCountList.Add (uploadCount);
				}
			}
		}

		/// <summary>
		/// Positions each row, fills its texts from the three lists, adds the row's controls to the
		/// scrolling panel and starts the poll timer when asked. Rows stack vertically 60 pixels
		/// apart. iLastX is always 0, so x stays 0, and row 2 sits at y = 2 × 60 = 120.
		/// </summary>
		private void ShowEmailStatus(bool KeepPooling)
		{
			Trace.WriteLine("EmailStatus:  ShowEmailStatus");
			// Iterate through the SentEmailSubList and show each element
			int i, iLastX, iLastY, iCurrentX, iCurrentY;
			int iStartX = 0;
			int iStartY = 0;
			int iDiffBetMsgAndPhotos= this.iLabelHeight;
			int iDiffBetRows = 10;
			int iDiffRowsY = iLabelHeight;
			iCurrentY = 0;
			iCurrentX = 0;
			iLastY = 0;
			iLastX = 0;
			i = 0;
			
			///strech the width of the two row (status label and progress bar) in the pnlEmailStatus if more than three
			if (sentEmailSubList.Count > 3)
			{
				// Only the in-progress branch resizes its status panel to this width. Because the
				// field keeps the value, rows built by later refreshes also start at 250.
				iStatusWidth = 268 - 18;
			}

			for(i = 0; i < sentEmailSubList.Count; i++)
			{
				iCurrentX = iStartX + iLastX * (iDiffBetMsgAndPhotos + iDiffBetRows);
				iCurrentY = iStartY + iLastY * iDiffRowsY;
				// Columns follow the subject label's width. With the default sizes the photo count
				// starts at x = 190 and the status panel at 190 + 150 = 340.
				sentEmailSubList[i].SendEmailMsgLabel.Location = new Point(iCurrentX, iCurrentY);

				SetBackColor(i);
				//The label displaying the upload count
				uploadCountList[i].UploadCountLabel.Location = 
					new Point(iCurrentX + sentEmailSubList[i].SendEmailMsgLabel.Width, 
					iCurrentY);
			
				//The panel containing the total time and the progress bar
				sentEmailStatList[i].pnlUploadInfo.Location = new Point(
					iCurrentX + 							 			   
					sentEmailSubList[i].SendEmailMsgLabel.Width + 
					uploadCountList[i].UploadCountLabel.Width,
					iCurrentY);
		
				//If the email is being currently being sent by the IXVEVO Instant Share Service
				if (sentEmailStatList[i].ShowProgressBar)
				{
					// The estimated minutes are formatted into the localized minutes string, then
					// appended after the estimated-time caption.
					sentEmailStatList[i].SendEmailStatusLabel.Text = 
						_isResources.StringResourceManager.GetString("Shrek-LabelEstimatedTime") + " " +
							string.Format(_isResources.StringResourceManager.GetString("Shrek-LabelMin"), 
							uploadCountList[i].strEstimatedTimeMin);
					// Inside the 60-pixel status panel, the status label sits at y = 10 (half its
					// 20-pixel height). The bar sits at y = 30, and the percent label at x = 150 +
					// 10 = 160, y = 28.
					sentEmailStatList[i].SendEmailStatusLabel.Location = new System.Drawing.Point(0, sentEmailStatList[i].SendEmailStatusLabel.Height / 2);
					sentEmailStatList[i].pnlUploadInfo.Size = 
						new Size(iStatusWidth, iLabelHeight);

					//Percent Complete Label
					sentEmailStatList[i].SendEmailPercentLabel.Location = 
						new Point(sentEmailStatList[i].UploadProgressBar.Width + 10, sentEmailStatList[i].SendEmailStatusLabel.Height + sentEmailStatList[i].SendEmailStatusLabel.Height / 2 - 2);
					sentEmailStatList[i].SendEmailPercentLabel.Text =
						sentEmailStatList[i].iPercentComplete + "%";

					//Progress bar
					sentEmailStatList[i].UploadProgressBar.Location = 
						new Point(0, sentEmailStatList[i].SendEmailStatusLabel.Height + sentEmailStatList[i].SendEmailStatusLabel.Height / 2);

					//Retry Button
					sentEmailStatList[i].btnRetry.Visible = false;

					// A total of exactly "1" uses the singular message. Any other text, including
					// empty, goes into the plural format as current of total.
					if (uploadCountList[i].strImagesTotalNum == "1")
					{
						uploadCountList[i].UploadCountLabel.Text = 
							_isResources.StringResourceManager.GetString("Shrek-Message1PhotoSent");
					}
					else
					{
						uploadCountList[i].UploadCountLabel.Text =
							string.Format(_isResources.StringResourceManager.GetString("Shrek-MessageXPhotosSent"),
							uploadCountList[i].strImagesCurrentNum, 
							uploadCountList[i].strImagesTotalNum);
					}
				}
					//If the sent email is unable to be sent
				else if (sentEmailStatList[i].ShowRetryButton)
				{
					//Label Message
					sentEmailStatList[i].SendEmailStatusLabel.Location = new System.Drawing.Point(0, sentEmailStatList[i].SendEmailStatusLabel.Height / 2);
					
					// Retry Button
					sentEmailStatList[i].btnRetry.Location = new System.Drawing.Point(0, sentEmailStatList[i].SendEmailStatusLabel.Height + sentEmailStatList[i].SendEmailStatusLabel.Height / 2);
					
					// Progess Bar
					sentEmailStatList[i].UploadProgressBar.Visible = false;

					//Visibility on objects
					sentEmailStatList[i].btnRetry.Visible = true;

					// Failed rows place the label at y = 10 and the retry button below it at y =
					// 30, hide the bar, and still report how many photos were sent.
					if (uploadCountList[i].strImagesTotalNum == "1")
					{
						uploadCountList[i].UploadCountLabel.Text = 
							_isResources.StringResourceManager.GetString("Shrek-Message1PhotoSent");
					}
					else
					{
						uploadCountList[i].UploadCountLabel.Text =
							string.Format(_isResources.StringResourceManager.GetString("Shrek-MessageXPhotosSent"),
							uploadCountList[i].strImagesCurrentNum, 
							uploadCountList[i].strImagesTotalNum);
					}
				}
					//If the email has been sent
				else if (sentEmailStatList[i].ShowStatus)
				{				
					//Show status, hide progress bar and retry button
					sentEmailStatList[i].UploadProgressBar.Visible = false;
					sentEmailStatList[i].btnRetry.Visible = false;

					// Complete and Queued rows centre the single status label at y = 20, with no
					// bar or button.
					sentEmailStatList[i].SendEmailStatusLabel.Location = new System.Drawing.Point(0, sentEmailStatList[i].SendEmailStatusLabel.Height);
					
					if (uploadCountList[i].strImagesTotalNum == "1")
					{
						uploadCountList[i].UploadCountLabel.Text = 
							_isResources.StringResourceManager.GetString("Shrek-Message1PhotoSent");
					}
					else
					{
						uploadCountList[i].UploadCountLabel.Text =
							string.Format(_isResources.StringResourceManager.GetString("Shrek-MessageXPhotosSent"),
							uploadCountList[i].strImagesCurrentNum, 
							uploadCountList[i].strImagesTotalNum);
					}
				}
				
				// Controls join the scrolling panel only here, so RefreshEmailStatusPanel removes
				// exactly these three per row before the lists are rebuilt.
				pnlEmailStatus.Controls.Add(sentEmailSubList[i].SendEmailMsgLabel);
				pnlEmailStatus.Controls.Add(uploadCountList[i].UploadCountLabel);
				pnlEmailStatus.Controls.Add(sentEmailStatList[i].pnlUploadInfo);

				iLastY++;
				iLastX = 0;						
			}

			// Starting here is the only way polling resumes after a tick has stopped the timer.
			if (KeepPooling)
			{
				StatusCheckTimer.Start();
			}
		}

		/// <summary>
		/// Stripes rows by index. Even rows use skin colour Grey6 and odd rows Grey5, applied to
		/// all three controls of the row.
		/// </summary>
		private void SetBackColor(int iCount)
		{
			if(iCount%2 == 0)
			{
				sentEmailSubList[iCount].SendEmailMsgLabel.BackColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor (
					"Grey6");
				uploadCountList[iCount].UploadCountLabel.BackColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor (
					"Grey6");
				sentEmailStatList[iCount].pnlUploadInfo.BackColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor (
					"Grey6");
			}
			else
			{
				sentEmailSubList[iCount].SendEmailMsgLabel.BackColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor (
					"Grey5");
				uploadCountList[iCount].UploadCountLabel.BackColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor (
					"Grey5");
				sentEmailStatList[iCount].pnlUploadInfo.BackColor = IXVEVO.CUE.Skinning.OneVoiceSkin.Skin.GetColor (
					"Grey5");
			}
		}

		/// <summary>
		/// Each tick stops the timer, re-queries the service and rebuilds the list. The timer runs
		/// again only if the rebuild keeps polling and finds at least one row. A null or empty
		/// reply leaves the timer stopped and the old rows on screen.
		/// </summary>
		private void StatusCheckTimer_Tick(object sender, System.EventArgs e)
		{
			// Update the status if the server is alive and we're on the line			
			bool bJobsAreFinished = false;

			StatusCheckTimer.Stop();
			strEmailStatusXml = _SessionObject._HPISAPI.JobStatus();
			if ((strEmailStatusXml != null) && (strEmailStatusXml != "")) 
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(strEmailStatusXml);
			
				// Get the nodes that represent an IS email
				XmlNode root = doc.DocumentElement;
				XmlNodeList isEmailNodeList = root.SelectNodes("descendant::Job");
				// Jobs are checked in order, and the scan stops at the first one that is not
				// Complete or Failed. bJobsAreFinished therefore ends true only when every job
				// checked so far has finished. A Job without a Status child keeps the previous
				// job's value, which is false for the first job.
				foreach (XmlNode node in isEmailNodeList) 
				{
					XmlNodeList isNodeChildList = node.ChildNodes;
					foreach (XmlNode child in isNodeChildList) 
					{
						switch (child.Name)
						{
							case "Status":
							{
								//If the status is complete or failed, the job is finished
								if ((String.Compare(child.InnerText, "Complete", true) == 0) ||
									(String.Compare(child.InnerText, "Failed", true) == 0)) 
								{
									bJobsAreFinished = true;
								}
								else
								{
									//Be sure the connection is still live
									_SessionObject._SupressNoConnectDialog = true;
									// The flag is raised only for the server check and cleared
									// afterwards, whatever the result. When the check passes and
									// the job is still Queued, the job thread is restarted so
									// sending begins without waiting. The refresh below then
									// restarts the timer.
									if (_SessionObject._HPISAPI.InitializeServerVariables())
									{
										if (String.Compare(child.InnerText, "Queued", true) == 0)
										{
											//Stop the timer and restart it...this will cause the email job to start immediately instead of waiting for the timer to expire
											StatusCheckTimer.Stop();
											_SessionObject._HPISAPI.RestartJobThread();
										}
									}
									_SessionObject._SupressNoConnectDialog = false;

									bJobsAreFinished = false;
								}
							}
							break;
						}
					}

					if (!bJobsAreFinished) 
					{
						//One of the jobs is not finished...quit testing
						break;
					}
				}
				
				//If one of the jobs is still pending, refresh the panel and keep pooling
				if (!bJobsAreFinished)
				{
					// Pending work rebuilds with polling on. Otherwise the final rebuild leaves
					// the timer stopped.
					RefreshEmailStatusPanel(true);
				}
				//otherwise, just refresh the panel
				else
				{
					RefreshEmailStatusPanel(false);
				}
			}
		}

		/// <summary>
		/// Removes every row's controls from the scrolling panel and disposes them, empties the three
		/// lists and re-parses strEmailStatusXml. It then shows either the empty message or the new
		/// rows, so callers must refresh strEmailStatusXml first.
		/// </summary>
		private void RefreshEmailStatusPanel(bool KeepPooling)
		{
			//clear email panel
			for (int i = 0; i < sentEmailSubList.Count; i++)
			{
				pnlEmailStatus.Controls.Remove(sentEmailSubList[i].SendEmailMsgLabel);
				pnlEmailStatus.Controls.Remove(sentEmailStatList[i].pnlUploadInfo);
				pnlEmailStatus.Controls.Remove(uploadCountList[i].UploadCountLabel);
				sentEmailSubList[i].SendEmailMsgLabel.Dispose();
				sentEmailStatList[i].pnlUploadInfo.Dispose();
				uploadCountList[i].UploadCountLabel.Dispose();
			}
			sentEmailSubList.Clear();
			sentEmailStatList.Clear();
			uploadCountList.Clear();
					
			CreateEmailStatus();

			if (sentEmailSubList.Count == 0)
			{
				pnlShowEmailStatus.SendToBack();
				pnlNoEmailStatusPanel.BringToFront();
			}		
			else
			{
				pnlNoEmailStatusPanel.SendToBack();
				pnlShowEmailStatus.BringToFront();
				ShowEmailStatus(KeepPooling);
			}
		}

		/// <summary>
		/// Finds the row whose button raised the click, asks the service to retry that job by its
		/// Guid, then refreshes at once. The JobID text must be a valid Guid, or the Guid
		/// constructor throws.
		/// </summary>
		private void SentEmailStatusText_btnRetry_Click(object sender, System.EventArgs e)
		{
			for (int i = 0; i < sentEmailStatList.Count; i++) 
			{
				if (sentEmailStatList[i].btnRetry == sender)
				{					
					System.Guid jobID = new System.Guid(sentEmailStatList[i].strRetryJobID);
					_SessionObject._HPISAPI.RetryJob(jobID);

					//Stop the status check timer...It will be restarted in the ShowEmailStatus
					StatusCheckTimer.Stop();

					// After the rebuild the lists hold new buttons, so later passes of this loop
					// find no further match.
					strEmailStatusXml = _SessionObject._HPISAPI.JobStatus();
					RefreshEmailStatusPanel(true);

					// If the rebuild already started the timer, this leaves it running. If the
					// outbox came back empty, this call is what resumes polling.
					StatusCheckTimer.Start();
				}
			}
		}

		/// <summary>
		/// Closes the dialog. The button also carries DialogResult.OK for modal use.
		/// </summary>
		private void _CloseBtn_Click(object sender, System.EventArgs e)
		{
			Close();
		}	
	}
}
