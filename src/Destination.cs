/*
 * Two overloads scale an image down or up to fit inside a requested width and height, keeping its
 * aspect ratio, and encode the result into a new MemoryStream in a format chosen from a file-type
 * string. Each looks up the installed encoders, reads or clones the source, draws it onto a new
 * bitmap of the computed size, then saves it with a quality setting of 80. Both return null on
 * failure; the image overload also passes the exception message to MessageDialog.Show. Destination
 * builds a fixed tree of panels, pictures and a label at construction, and DestinationList is a
 * typed collection of them.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using IXVEVO.CUE.Gallery;
using System.Drawing.Imaging;
using IXVEVO.CUE.Windows.Controls.OneVoice;
using System.Collections.Generic;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	#region CommonFunctions

	public abstract class CommonFunctions
	{
		public CommonFunctions()
		{
		}

		/// <summary>
		/// Creates thumbnails of the image file in memory. 
		/// </summary>
		public static MemoryStream CreateThumbNail(string sPFilePath, string sFileType, int iHeight, int iWidth)
		{
			Bitmap bmpSource = null;
			try
			{
				// One parameter set, quality 80, is built once and passed to whichever encoder the
				// switch below selects.
				System.Drawing.Imaging.EncoderParameters eps = new System.Drawing.Imaging.EncoderParameters();
				long[] qualities = new long[1];
				qualities[0] = 80;
				System.Drawing.Imaging.EncoderParameter ep = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, qualities);
				eps.Param[0] = ep;

				System.Drawing.Imaging.ImageCodecInfo[] arrayICI = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
				System.Drawing.Imaging.ImageCodecInfo jpegICI = null;
				System.Drawing.Imaging.ImageCodecInfo gifICI = null;
				System.Drawing.Imaging.ImageCodecInfo bmpICI = null;
				System.Drawing.Imaging.ImageCodecInfo pngICI = null;
				System.Drawing.Imaging.ImageCodecInfo tiffICI = null;
				// Encoders are matched by exact FormatDescription text, and a format whose
				// description is not found leaves its variable null.
				for (int x = 0; x < arrayICI.Length; x++)
				{
					if (arrayICI[x].FormatDescription.Equals("JPEG"))
						jpegICI = arrayICI[x];
					else if (arrayICI[x].FormatDescription.Equals("GIF"))
						gifICI = arrayICI[x];
					else if (arrayICI[x].FormatDescription.Equals("BMP"))
						bmpICI = arrayICI[x];
					else if (arrayICI[x].FormatDescription.Equals("PNG"))
						pngICI = arrayICI[x];
					else if (arrayICI[x].FormatDescription.Equals("TIFF"))
						tiffICI = arrayICI[x];
				}

				// The file stays locked while this bitmap is open, until it is disposed after
				// drawing or in the catch.
				bmpSource = (Bitmap)System.Drawing.Image.FromFile(sPFilePath);
				double dWidth = bmpSource.Width;
				double dHeight = bmpSource.Height;
				double resize = 0;
				// The smaller ratio wins, so the result fits both bounds. For example, a 1600x1200
				// source with iWidth 200 and iHeight 200 gives 0.125 against about 0.167, so
				// resize is 0.125 and the thumbnail is 200x150. The int is divided by a double, so
				// there is no integer truncation.
				if ((iWidth / dWidth) < (iHeight / dHeight))
				{
					resize = (iWidth / dWidth);
				}
				else
				{
					resize = (iHeight / dHeight);
				}
				// Convert.ToInt32 rounds to the nearest whole number. A result of zero makes new
				// Bitmap throw, which the catch turns into null.
				int finalHeight = System.Convert.ToInt32(dHeight * resize);
				int finalWidth = System.Convert.ToInt32(dWidth * resize);

				Bitmap bmpThumb = new Bitmap(finalWidth, finalHeight);

				Graphics g = Graphics.FromImage(bmpThumb);
				g.DrawImage(bmpSource, new Rectangle(0, 0, bmpThumb.Width, bmpThumb.Height), 0, 0, bmpSource.Width, bmpSource.Height, GraphicsUnit.Pixel);
				g.Dispose();
				bmpSource.Dispose();

				MemoryStream ms = new MemoryStream();
				// Only the spellings listed here match, and the match is case-sensitive. A value
				// such as "Jpg" or ".jpg" falls to default, so nothing is written and an empty
				// stream is returned.
				switch (sFileType)
				{
					case "jpg":
					case "JPG":
					case "jpeg":
					case "JPEG":
						bmpThumb.Save(ms, jpegICI, eps);
						break;
					case "bmp":
					case "BMP":
						bmpThumb.Save(ms, bmpICI, eps);
						break;
					case "GIF":
					case "gif":
						bmpThumb.Save(ms, gifICI, eps);
						break;
					case "PNG":
					case "png":
						bmpThumb.Save(ms, pngICI, eps);
						break;
					case "TIFF":
					case "tiff":
					case "TIF":
					case "tif":
						bmpThumb.Save(ms, tiffICI, eps);
						break;
					default:
						break;
				}

				// The stream's position is left after the written bytes, so a reader must rewind
				// it first.
				return ms;
			}
			catch
			{
				// Every failure, including a missing file or bad dimensions, comes back as null
				// with no message. A picture already loaded is released, so its file is not left
				// locked.
				if (bmpSource != null)
				{
					bmpSource.Dispose();
				}
				return null;
			}
		}


		/// <summary>
		/// Creates thumbnails of the input Bitmap image. 
		/// </summary>
		public static MemoryStream CreateThumbNail(System.Drawing.Image bitmap, string sFileType, int iHeight, int iWidth)
		{
			try
			{
				EncoderParameters eps = new EncoderParameters();
				long[] qualities = new long[1];
				qualities[0] = 80;
				EncoderParameter ep = new EncoderParameter(Encoder.Quality, qualities);
				eps.Param[0] = ep;

				ImageCodecInfo[] arrayICI = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
				System.Drawing.Imaging.ImageCodecInfo jpegICI = null;
				System.Drawing.Imaging.ImageCodecInfo gifICI = null;
				System.Drawing.Imaging.ImageCodecInfo bmpICI = null;
				System.Drawing.Imaging.ImageCodecInfo pngICI = null;
				System.Drawing.Imaging.ImageCodecInfo tiffICI = null;
				for (int x = 0; x < arrayICI.Length; x++)
				{
					if (arrayICI[x].FormatDescription.Equals("JPEG"))
						jpegICI = arrayICI[x];
					else if (arrayICI[x].FormatDescription.Equals("GIF"))
						gifICI = arrayICI[x];
					else if (arrayICI[x].FormatDescription.Equals("BMP"))
						bmpICI = arrayICI[x];
					else if (arrayICI[x].FormatDescription.Equals("PNG"))
						pngICI = arrayICI[x];
					else if (arrayICI[x].FormatDescription.Equals("TIFF"))
						tiffICI = arrayICI[x];
				}

				// Cloning lets the method dispose its working copy without disposing the caller's
				// image. An image that does not clone to a Bitmap fails this cast and ends in the
				// catch.
				Bitmap bmpSource = (Bitmap)bitmap.Clone();

				double dWidth = bmpSource.Width;
				double dHeight = bmpSource.Height;
				double resize = 0;
				if ((iWidth / dWidth) < (iHeight / dHeight))
				{
					resize = (iWidth / dWidth);
				}
				else
				{
					resize = (iHeight / dHeight);
				}
				int finalHeight = System.Convert.ToInt32(dHeight * resize);
				int finalWidth = System.Convert.ToInt32(dWidth * resize);

				Bitmap bmpThumb = new Bitmap(finalWidth, finalHeight);

				Graphics g = Graphics.FromImage(bmpThumb);
				g.DrawImage(bmpSource, new Rectangle(0, 0, bmpThumb.Width, bmpThumb.Height), 0, 0, bmpSource.Width, bmpSource.Height, GraphicsUnit.Pixel);
				g.Dispose();
				bmpSource.Dispose();

				MemoryStream ms = new MemoryStream();
				switch (sFileType)
				{
					case "jpg":
					case "JPG":
					case "jpeg":
					case "JPEG":
						bmpThumb.Save(ms, jpegICI, eps);
						break;
					case "bmp":
					case "BMP":
						bmpThumb.Save(ms, bmpICI, eps);
						break;
					case "GIF":
					case "gif":
						bmpThumb.Save(ms, gifICI, eps);
						break;
					case "PNG":
					case "png":
						bmpThumb.Save(ms, pngICI, eps);
						break;
					case "TIFF":
					case "tiff":
					case "TIF":
					case "tif":
						bmpThumb.Save(ms, tiffICI, eps);
						break;
					default:
						break;
				}

				return ms;
			}
			catch (Exception e)
			{
				MessageDialog.Show(e.Message);
				return null;
			}
		}

	}
	#endregion

	/// <summary>
	/// Holds the controls that draw one destination tile, together with its index, icon path and
	/// email fields. The strings start null and are set by whoever fills the tile.
	/// </summary>
	public class Destination
	{

		public IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel frame;
		public IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel outerPanel, shadowPanel;
		public IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox picDestIcon, menu;
		public IXVEVO.CUE.Windows.Controls.LimitedL10N.Label lblDestinationName;
		public String strDestination_Index, strIconPath, strEmailAddresses, strSubject, strMessage;
		public String strMyEmailAdd;
		public Destination()
		{
			frame = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			outerPanel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			shadowPanel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			picDestIcon = new IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox();
			picDestIcon.SizeMode = PictureBoxSizeMode.StretchImage;
			lblDestinationName = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			lblDestinationName.TextAlign = ContentAlignment.MiddleLeft;
			outerPanel.Controls.Add(picDestIcon);
			outerPanel.Controls.Add(lblDestinationName);
			// Controls added later sit lower in the z-order, so outerPanel would land behind
			// shadowPanel without the BringToFront that follows.
			frame.Controls.Add(shadowPanel);
			frame.Controls.Add(outerPanel);
			outerPanel.BringToFront();
			strDestination_Index = null;
			strEmailAddresses = null;
			strSubject = null;
			strMessage = null;
			strMyEmailAdd = null;

			// The menu picture is added after the icon and label, and it is brought to front so it
			// paints over them wherever they overlap.
			menu = new IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox();
			SessionObject session = SessionObject.Instance();
			// The label font comes from the SessionObject singleton's _LOCFont, made bold, so the
			// session must be set up before a Destination is built.
			lblDestinationName.Font = new Font(session._LOCFont, FontStyle.Bold);
			outerPanel.Controls.Add(menu);
			menu.BringToFront();
		}

	}

	#region DestinationList
	/// <summary>
	/// Summary description for DestinationList.
	/// </summary>
	public class DestinationList : System.Collections.CollectionBase
	{
		/// <summary>
		/// The list is typed only through these members. The indexer has no setter, and an
		/// out-of-range index throws from the underlying list.
		/// </summary>
		public void Add(Destination dest)
		{
			List.Add(dest);
		}
		public Destination this[int index]
		{
			get { return (Destination)List[index]; }
		}
	}
	#endregion
}
