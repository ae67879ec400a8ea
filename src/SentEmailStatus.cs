/*
 * Bundles the widgets for one sent-email status row: a status label, a percent-complete label, a
 * progress bar and a retry button, all parented to one panel. Flags and values describing what the
 * row should show sit beside them. The flags and the percent value are plain fields that this code
 * only initialises and never applies to the widgets. SentEmailStatusList is a typed collection of
 * such rows with indexed access.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using IXVEVO.CUE.Windows.Controls.LimitedL10N;
using IXVEVO.CUE.Windows.Controls.OneVoice;


namespace IXVEVO.CUE.Gallery.InstantShare
{
	public class SentEmailStatusText
	{
		public IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel pnlUploadInfo;
		public IXVEVO.CUE.Windows.Controls.LimitedL10N.Label SendEmailStatusLabel;
		public IXVEVO.CUE.Windows.Controls.LimitedL10N.Label SendEmailPercentLabel;
		public IXVEVO.CUE.Windows.Controls.OneVoice.ProgressBar UploadProgressBar;
		public CommandButton btnRetry;
		public bool ShowRetryButton;
		public bool ShowProgressBar;
		public bool ShowStatus;
		public int iPercentComplete;
		public string strRetryJobID;
		private IXVEVO.CUE.Gallery.InstantShareResources.Resources _isResources = new IXVEVO.CUE.Gallery.InstantShareResources.Resources();
		public SentEmailStatusText()
		{
			pnlUploadInfo = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			SendEmailStatusLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			SendEmailStatusLabel.Font = new Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			SendEmailPercentLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			SendEmailPercentLabel.Font = new Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			UploadProgressBar = new IXVEVO.CUE.Windows.Controls.OneVoice.ProgressBar();
			btnRetry = new CommandButton();
			btnRetry.CommandButtonStyle = CommandButtonStyleEnum.Square;
			btnRetry.Text = _isResources.StringResourceManager.GetString("BtnRetry");
			// The panel owns the four child controls, so callers place and show the whole row by
			// handling pnlUploadInfo alone.
			pnlUploadInfo.Controls.Add(SendEmailStatusLabel);
			pnlUploadInfo.Controls.Add(SendEmailPercentLabel);
			pnlUploadInfo.Controls.Add(UploadProgressBar);
			pnlUploadInfo.Controls.Add(btnRetry);

			ShowRetryButton = false;
			ShowProgressBar = false;
			iPercentComplete = 0;
			strRetryJobID = null;
		}
	}

	public class SentEmailStatusList:CollectionBase
	{
		public void Add(SentEmailStatusText sendStatus)
		{
			List.Add(sendStatus);
		}

		public SentEmailStatusText this[int index]
		{
			get
			{
				// An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the inner
				// list.
				return((SentEmailStatusText)List[index]);
			}
		}
	}
}
