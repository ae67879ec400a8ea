// Stand-in for the imaging toolkit the code loads, inspects and saves photos with (plain
// stand-in): its images, codecs, formats and errors, over System.Drawing. Files are read and
// written through managed streams, so paths joined with backslashes work under MONO_IOMAP=all.
namespace LEAD
{
	using System.Drawing.Imaging;
	using System.IO;

	/// <summary>
	/// Error codes of Exception.
	/// </summary>
	public enum Err
	{
		/// <summary>
		/// The file was read but is no image this toolkit can load.
		/// </summary>
		InvalidFormat = -9,
		/// <summary>
		/// The path could not be opened.
		/// </summary>
		InvalidPath = -10,
	}

	/// <summary>
	/// Raised by the toolkit's loads and saves.
	/// </summary>
	public class Exception : System.Exception
	{
		private Err _Code;

		public Exception(Err code, string message, System.Exception innerException) : base(message, innerException)
		{
			_Code = code;
		}

		public Err Code
		{
			get
			{
				return _Code;
			}
		}
	}

	/// <summary>
	/// File work shared by the stand-in's classes.
	/// </summary>
	internal class ImageFiles
	{
		private const int OrientationTag = 0x0112;

		/// <summary>
		/// Loads an image from a file; the file is not kept open.
		/// </summary>
		internal static System.Drawing.Image Load(string path)
		{
			byte[] data;
			try
			{
				data = File.ReadAllBytes(path);
			}
			catch (System.Exception e)
			{
				throw new LEAD.Exception(Err.InvalidPath, "Cannot open " + path + ": " + e.Message, e);
			}
			try
			{
				return System.Drawing.Image.FromStream(new MemoryStream(data));
			}
			catch (System.Exception e)
			{
				throw new LEAD.Exception(Err.InvalidFormat, "Not a supported image: " + path, e);
			}
		}

		/// <summary>
		/// Writes an image as the given format, first as 24 bits per pixel on white where asked
		/// (always for JPEG).
		/// </summary>
		internal static void Save(System.Drawing.Image image, string path, LEAD.Drawing.Imaging.ImageFormat format, bool to24bpp)
		{
			System.Drawing.Imaging.ImageFormat fileFormat;
			switch (format)
			{
				case LEAD.Drawing.Imaging.ImageFormat.Jpeg:
					fileFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
					to24bpp = true;
					break;
				case LEAD.Drawing.Imaging.ImageFormat.Bmp:
				case LEAD.Drawing.Imaging.ImageFormat.Dib:
					fileFormat = System.Drawing.Imaging.ImageFormat.Bmp;
					break;
				case LEAD.Drawing.Imaging.ImageFormat.Gif:
					fileFormat = System.Drawing.Imaging.ImageFormat.Gif;
					break;
				case LEAD.Drawing.Imaging.ImageFormat.Png:
					fileFormat = System.Drawing.Imaging.ImageFormat.Png;
					break;
				case LEAD.Drawing.Imaging.ImageFormat.TiffLzw:
					fileFormat = System.Drawing.Imaging.ImageFormat.Tiff;
					break;
				default:
					throw new LEAD.Exception(Err.InvalidFormat, "Cannot save as " + format, null);
			}

			System.Drawing.Image output = image;
			if (to24bpp && image.PixelFormat != PixelFormat.Format24bppRgb)
			{
				output = To24bpp(image);
			}
			try
			{
				using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write))
				{
					output.Save(file, fileFormat);
				}
			}
			catch (System.Exception e)
			{
				throw new LEAD.Exception(Err.InvalidPath, "Cannot write " + path + ": " + e.Message, e);
			}
			finally
			{
				if (output != image)
				{
					output.Dispose();
				}
			}
		}

		/// <summary>
		/// A copy of image with 24 bits per pixel, drawn on white. Metadata properties are not
		/// carried over: System.Drawing cannot write them on every platform.
		/// </summary>
		internal static System.Drawing.Image To24bpp(System.Drawing.Image image)
		{
			System.Drawing.Image copy = new System.Drawing.Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb);
			using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(copy))
			{
				graphics.Clear(System.Drawing.Color.White);
				graphics.DrawImage(image, 0, 0, image.Width, image.Height);
			}
			return copy;
		}

		/// <summary>
		/// The EXIF orientation (1-8) of a JPEG or TIFF file, 0 when it has none. Read from the
		/// file's bytes, as System.Drawing does not report it on every platform.
		/// </summary>
		internal static int ReadOrientation(string path)
		{
			byte[] data;
			try
			{
				data = File.ReadAllBytes(path);
			}
			catch (System.Exception e)
			{
				throw new LEAD.Exception(Err.InvalidPath, "Cannot open " + path + ": " + e.Message, e);
			}
			if (data.Length > 4 && (data[0] == 'I' || data[0] == 'M') && data[1] == data[0])
			{
				return TiffOrientation(data, 0);
			}
			// JPEG: walk the segments up to the image data, looking for the EXIF block
			int offset = 2;
			while (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8 && offset + 4 <= data.Length && data[offset] == 0xFF && data[offset + 1] != 0xDA)
			{
				int length = (data[offset + 2] << 8) | data[offset + 3];
				if (data[offset + 1] == 0xE1 && offset + 10 <= data.Length && data[offset + 4] == 'E' && data[offset + 5] == 'x' && data[offset + 6] == 'i' && data[offset + 7] == 'f')
				{
					return TiffOrientation(data, offset + 10);
				}
				offset += 2 + length;
			}
			return 0;
		}

		/// <summary>
		/// Looks up the orientation tag in the first directory of the TIFF structure at start.
		/// </summary>
		private static int TiffOrientation(byte[] data, int start)
		{
			bool littleEndian = data[start] == 'I';
			int directory = start + ReadNumber(data, start + 4, 4, littleEndian);
			int count = ReadNumber(data, directory, 2, littleEndian);
			for (int i = 0; i < count; i++)
			{
				int entry = directory + 2 + 12 * i;
				if (ReadNumber(data, entry, 2, littleEndian) == OrientationTag)
				{
					return ReadNumber(data, entry + 8, 2, littleEndian);
				}
			}
			return 0;
		}

		private static int ReadNumber(byte[] data, int offset, int size, bool littleEndian)
		{
			if (offset < 0 || offset + size > data.Length)
			{
				return 0;
			}
			int value = 0;
			for (int i = 0; i < size; i++)
			{
				int b = data[littleEndian ? offset + size - 1 - i : offset + i];
				value = (value << 8) | b;
			}
			return value;
		}
	}
}

namespace LEAD.Drawing
{
	using System;

	/// <summary>
	/// An image in memory.
	/// </summary>
	public class Image : IDisposable
	{
		internal System.Drawing.Image _Image;

		internal Image()
		{
		}

		public static Image FromFile(string filename)
		{
			Image image = new Image();
			image._Image = LEAD.ImageFiles.Load(filename);
			return image;
		}

		/// <summary>
		/// Format of the file the image was loaded from; TIFF counts as TiffLzw, EXIF as Jpeg
		/// and EMF as EmfPlus. Unknown for other formats and for an empty image.
		/// </summary>
		public LEAD.Drawing.Imaging.ImageFormat RawFormat
		{
			get
			{
				if (_Image == null)
				{
					return LEAD.Drawing.Imaging.ImageFormat.Unknown;
				}
				Guid format = _Image.RawFormat.Guid;
				if (format == System.Drawing.Imaging.ImageFormat.Jpeg.Guid || format == System.Drawing.Imaging.ImageFormat.Exif.Guid)
				{
					return LEAD.Drawing.Imaging.ImageFormat.Jpeg;
				}
				if (format == System.Drawing.Imaging.ImageFormat.Bmp.Guid)
				{
					return LEAD.Drawing.Imaging.ImageFormat.Bmp;
				}
				if (format == System.Drawing.Imaging.ImageFormat.Gif.Guid)
				{
					return LEAD.Drawing.Imaging.ImageFormat.Gif;
				}
				if (format == System.Drawing.Imaging.ImageFormat.Png.Guid)
				{
					return LEAD.Drawing.Imaging.ImageFormat.Png;
				}
				if (format == System.Drawing.Imaging.ImageFormat.Tiff.Guid)
				{
					return LEAD.Drawing.Imaging.ImageFormat.TiffLzw;
				}
				if (format == System.Drawing.Imaging.ImageFormat.Emf.Guid)
				{
					return LEAD.Drawing.Imaging.ImageFormat.EmfPlus;
				}
				if (format == System.Drawing.Imaging.ImageFormat.Wmf.Guid)
				{
					return LEAD.Drawing.Imaging.ImageFormat.Wmf;
				}
				if (format == System.Drawing.Imaging.ImageFormat.MemoryBmp.Guid)
				{
					return LEAD.Drawing.Imaging.ImageFormat.MemoryBmp;
				}
				return LEAD.Drawing.Imaging.ImageFormat.Unknown;
			}
		}

		public void Save(string filename, LEAD.Drawing.Imaging.ImageFormat format)
		{
			LEAD.ImageFiles.Save(_Image, filename, format, false);
		}

		public void Dispose()
		{
			if (_Image != null)
			{
				_Image.Dispose();
				_Image = null;
			}
		}
	}

	/// <summary>
	/// A bitmap image. Loaded from a path, it is turned upright in memory as its EXIF
	/// orientation says; the file is not changed.
	/// </summary>
	public class Bitmap : Image
	{
		public Bitmap()
		{
		}

		public Bitmap(string filename)
		{
			_Image = LEAD.ImageFiles.Load(filename);
			System.Drawing.RotateFlipType turn;
			switch (LEAD.ImageFiles.ReadOrientation(filename))
			{
				case 2:
					turn = System.Drawing.RotateFlipType.RotateNoneFlipX;
					break;
				case 3:
					turn = System.Drawing.RotateFlipType.Rotate180FlipNone;
					break;
				case 4:
					turn = System.Drawing.RotateFlipType.RotateNoneFlipY;
					break;
				case 5:
					turn = System.Drawing.RotateFlipType.Rotate90FlipX;
					break;
				case 6:
					turn = System.Drawing.RotateFlipType.Rotate90FlipNone;
					break;
				case 7:
					turn = System.Drawing.RotateFlipType.Rotate270FlipX;
					break;
				case 8:
					turn = System.Drawing.RotateFlipType.Rotate270FlipNone;
					break;
				default:
					return;
			}
			_Image.RotateFlip(turn);
		}
	}
}

namespace LEAD.Drawing.Drawing2D
{
	/// <summary>
	/// Where the first stored row and column of an image belong (the EXIF orientation values).
	/// </summary>
	public enum ViewPerspective
	{
		TopLeft = 1,
		TopRight = 2,
		BottomRight = 3,
		BottomLeft = 4,
		LeftTop = 5,
		RightTop = 6,
		RightBottom = 7,
		LeftBottom = 8,
	}
}

namespace LEAD.Drawing.Imaging
{
	/// <summary>
	/// File formats; the numbers are the ones the code compares raw values with.
	/// </summary>
	public enum ImageFormat
	{
		Unknown = 0,
		Dib = 3,
		EmfDual = 6,
		Bmp = 9,
		Jpeg = 10,
		JPEG = Jpeg,
		Pcx = 17,
		Wmf = 75,
		MemoryBmp = 76,
		EmfPlus = 84,
		Gif = 85,
		Pct = 86,
		Psd = 87,
		TiffLzw = 93,
		Png = 94,
	}

	/// <summary>
	/// Pixel layout to load or save with; Undefined keeps the file's own.
	/// </summary>
	public enum PixelFormat
	{
		Undefined = 0,
		Format24bppRGB = 24,
	}
}

namespace LEAD.Drawing.Imaging.Codecs
{
	using System;

	/// <summary>
	/// Loads, inspects and saves image files.
	/// </summary>
	public class Codecs : IDisposable
	{
		public enum SaveModifyConstants
		{
			OverwriteExistingFile = 1,
		}

		public enum GetInfoFlagsConstants
		{
			LoadBasicInfo = 1,
			BasicInfoOnly = LoadBasicInfo,
		}

		private LEAD.Drawing.Drawing2D.ViewPerspective _InfoViewPerspective;

		public Codecs()
		{
		}

		/// <summary>
		/// Reads the file's basic information; InfoViewPerspective then holds its orientation
		/// (0 when the file has none).
		/// </summary>
		public void GetInfo(string filename, int pageNumber, GetInfoFlagsConstants flags)
		{
			_InfoViewPerspective = (LEAD.Drawing.Drawing2D.ViewPerspective)LEAD.ImageFiles.ReadOrientation(filename);
		}

		public LEAD.Drawing.Drawing2D.ViewPerspective InfoViewPerspective
		{
			get
			{
				return _InfoViewPerspective;
			}
		}

		/// <summary>
		/// Loads the file's image (its first page) into bitmap.
		/// </summary>
		public void Load(LEAD.Drawing.Bitmap bitmap, string filename, LEAD.Drawing.Imaging.PixelFormat pixelFormat, int firstPage, int lastPage)
		{
			System.Drawing.Image image = LEAD.ImageFiles.Load(filename);
			if (pixelFormat == LEAD.Drawing.Imaging.PixelFormat.Format24bppRGB)
			{
				System.Drawing.Image loaded = image;
				image = LEAD.ImageFiles.To24bpp(loaded);
				loaded.Dispose();
			}
			bitmap.Dispose();
			bitmap._Image = image;
		}

		/// <summary>
		/// Writes image to filename, replacing a file that is there.
		/// </summary>
		public void Save(LEAD.Drawing.Image image, string filename, LEAD.Drawing.Imaging.ImageFormat format, LEAD.Drawing.Imaging.PixelFormat pixelFormat, SaveModifyConstants flags)
		{
			LEAD.ImageFiles.Save(image._Image, filename, format, pixelFormat == LEAD.Drawing.Imaging.PixelFormat.Format24bppRGB);
		}

		public void Dispose()
		{
		}
	}
}
