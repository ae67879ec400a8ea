/*
 * Holds one 12-pixel Arial label for a sent email's subject, and SentEmailSubjectList keeps such
 * holders in order as a typed collection with indexed access.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using IXVEVO.CUE.Windows.Controls.LimitedL10N;
using IXVEVO.CUE.Windows.Controls.OneVoice;


namespace IXVEVO.CUE.Gallery.InstantShare
{
	public class SentEmailSubject
	{
		public IXVEVO.CUE.Windows.Controls.LimitedL10N.Label SendEmailMsgLabel;
		public SentEmailSubject()
		{
			SendEmailMsgLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			SendEmailMsgLabel.Font = new Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
		}
	}

	public class SentEmailSubjectList:CollectionBase
	{
		/// <summary>
		/// Items keep the order they were added in, and duplicates are not checked.
		/// </summary>
		public void Add(SentEmailSubject sendEmail)
		{
			List.Add(sendEmail);
		}

		public SentEmailSubject this[int index]
		{
			get
			{
				return((SentEmailSubject)List[index]);
			}
		}
	}
}
