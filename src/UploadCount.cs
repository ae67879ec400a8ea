/*
 * Holds one 12-pixel Arial label for a sent email's photo count, with the raw counts and the
 * estimated minutes taken from the job status XML. UploadCountList keeps such holders in order as
 * a typed collection with indexed access, index-aligned with the subject and status lists.
 */
using System.Collections;
using System.Drawing;


namespace IXVEVO.CUE.Gallery.InstantShare
{
	public class UploadCount
	{
		public IXVEVO.CUE.Windows.Controls.LimitedL10N.Label UploadCountLabel;
		/// <summary>
		/// Texts of the ImagesCurrentNum, ImagesTotalNum and JobMinutesToFinish elements, as read.
		/// </summary>
		public string strImagesCurrentNum;
		public string strImagesTotalNum;
		public string strEstimatedTimeMin;

		public UploadCount()
		{
			UploadCountLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			UploadCountLabel.Font = new Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			strImagesCurrentNum = "";
			strImagesTotalNum = "";
			strEstimatedTimeMin = "";
		}
	}

	public class UploadCountList:CollectionBase
	{
		public void Add(UploadCount uploadCount)
		{
			List.Add(uploadCount);
		}

		public UploadCount this[int index]
		{
			get
			{
				return((UploadCount)List[index]);
			}
		}
	}
}
