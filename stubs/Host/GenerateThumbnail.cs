// Stand-in for the gallery host's thumbnail maker (plain stand-in): makes a thumbnail of a photo file on a
// background thread with System.Drawing and hands it back on the UI thread.
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

using IXVEVO.CUE.Gallery.Asset;

namespace IXVEVO.CUE.Gallery.Thumbnails
{
	/// <summary>
	/// GenerateThumbnailInBackground makes the thumbnail on a worker thread. When it is ready,
	/// ThumbnailImage and UserData are set to the result of that request on the UI thread (through
	/// marshalTo, or the caller's synchronisation context while marshalTo has no window yet) and onDone
	/// is called right after, so onDone always reads its own result. ThumbnailImage is null when the
	/// file could not be read as a picture.
	/// </summary>
	public class GenerateThumbnail
	{
		private static AssetThumbnail _ThumbnailImage = null;
		private static int _UserData = 0;

		private GenerateThumbnail()
		{
		}

		public static AssetThumbnail ThumbnailImage
		{
			get { return _ThumbnailImage; }
		}

		public static int UserData
		{
			get { return _UserData; }
		}

		public static void GenerateThumbnailInBackground(string path, int width, int height, Control marshalTo, MethodInvoker onDone, int userData)
		{
			Trace.WriteLine("GenerateThumbnail:  GenerateThumbnailInBackground " + path);
			if (marshalTo == null || onDone == null)
			{
				throw new ArgumentNullException(marshalTo == null ? "marshalTo" : "onDone");
			}
			SynchronizationContext context = SynchronizationContext.Current;
			if (!marshalTo.IsHandleCreated && context == null)
			{
				throw new InvalidOperationException("No UI thread to hand the thumbnail back to");
			}

			Thread worker = new Thread(delegate()
			{
				AssetThumbnail thumbnail = AssetThumbnail.FromFile(path, width, height);
				MethodInvoker deliver = delegate()
				{
					_ThumbnailImage = thumbnail;
					_UserData = userData;
					onDone();
				};
				try
				{
					if (marshalTo.IsHandleCreated)
					{
						marshalTo.BeginInvoke(deliver);
					}
					else if (context != null)
					{
						context.Post(delegate(object state) { deliver(); }, null);
					}
				}
				catch (InvalidOperationException e)
				{
					// The control went away before the thumbnail was ready: nobody to hand it to.
					Trace.WriteLine("GenerateThumbnail:  " + e.Message);
				}
			});
			worker.IsBackground = true;
			worker.Start();
		}
	}
}
