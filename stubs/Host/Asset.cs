// Stand-in for the gallery host's asset classes (plain stand-in): one photo of the tray with its path and the
// thumbnail the gallery made for it, and the list the tray hands out.
using System;
using System.Collections;
using System.Drawing;

namespace IXVEVO.CUE.Gallery.Asset
{
	/// <summary>
	/// A thumbnail as the gallery keeps it; ToImage gives it as a System.Drawing image.
	/// </summary>
	public class AssetThumbnail
	{
		private Bitmap _Bitmap;

		public AssetThumbnail(Bitmap bitmap)
		{
			_Bitmap = bitmap;
		}

		/// <summary>
		/// A copy of the thumbnail, so the caller may keep or dispose of it.
		/// </summary>
		public Image ToImage()
		{
			return new Bitmap(_Bitmap);
		}

		/// <summary>
		/// Makes a thumbnail of the picture file that fits width x height, keeping its proportions.
		/// Null when the file cannot be read as a picture.
		/// </summary>
		public static AssetThumbnail FromFile(string path, int width, int height)
		{
			try
			{
				// Read through a stream: the host's paths may be joined with backslashes.
				using (System.IO.Stream stream = System.IO.File.OpenRead(path))
				using (Image source = Image.FromStream(stream))
				{
					double scale = Math.Min((double)width / source.Width, (double)height / source.Height);
					if (scale > 1.0)
					{
						scale = 1.0;
					}
					int w = Math.Max(1, (int)(source.Width * scale));
					int h = Math.Max(1, (int)(source.Height * scale));
					Bitmap bitmap = new Bitmap(w, h);
					using (Graphics g = Graphics.FromImage(bitmap))
					{
						g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
						g.DrawImage(source, 0, 0, w, h);
					}
					return new AssetThumbnail(bitmap);
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine("AssetThumbnail:  FromFile " + path + " " + e.Message);
				return null;
			}
		}
	}

	/// <summary>
	/// One item of the tray: a photo file.
	/// </summary>
	public class AssetBase
	{
		private string _PathName;
		private AssetThumbnail _ThumbnailImage;

		public AssetBase(string pathName, AssetThumbnail thumbnailImage)
		{
			_PathName = pathName;
			_ThumbnailImage = thumbnailImage;
		}

		public string PathName
		{
			get { return _PathName; }
		}

		/// <summary>
		/// Null when the gallery could not make a thumbnail of the file.
		/// </summary>
		public AssetThumbnail ThumbnailImage
		{
			get { return _ThumbnailImage; }
		}
	}

	/// <summary>
	/// A list of tray items.
	/// </summary>
	public class AssetList
	{
		private ArrayList _Items;

		public AssetList(ICollection items)
		{
			_Items = new ArrayList(items);
		}

		public int Count
		{
			get { return _Items.Count; }
		}

		public AssetBase this[int index]
		{
			get { return (AssetBase)_Items[index]; }
		}
	}
}
