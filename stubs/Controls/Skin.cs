// Stand-in for the host's skin (plain stand-in): a colour table by name, placeholder bitmaps, and
// real files under IS_SKIN_DIR (default <base>/skin) for the IDs that are loaded from disk.
namespace IXVEVO.CUE.Skinning.OneVoiceSkin
{
	using System;
	using System.Collections;
	using System.Diagnostics;
	using System.Drawing;
	using System.IO;

	public class Skin
	{
		private static Hashtable _Colors = MakeColorTable();
		private static Hashtable _Sizes = MakeSizeTable();

		private Skin()
		{
		}

		#region Colors

		private static Hashtable MakeColorTable()
		{
			Hashtable colors = new Hashtable();
			colors["White"] = Color.White;
			colors["Grey1"] = Color.FromArgb(236, 236, 236);	// page and column backgrounds
			colors["Grey2"] = Color.FromArgb(64, 64, 64);		// heading text
			colors["Grey5"] = Color.FromArgb(245, 245, 245);	// tile frame, odd rows
			colors["Grey6"] = Color.FromArgb(230, 230, 230);	// even rows
			colors["Grey9"] = Color.FromArgb(102, 102, 102);	// caption text, separators
			colors["Grey10"] = Color.FromArgb(170, 170, 170);	// tile shadow
			colors["Color2"] = Color.FromArgb(0, 102, 204);		// links
			colors["Color3"] = Color.FromArgb(0, 80, 160);		// links
			colors["Color8"] = Color.FromArgb(204, 224, 255);	// selection
			return colors;
		}

		public static Color GetColor(string name)
		{
			return (Color)_Colors[name];
		}

		#endregion

		#region Bitmaps

		private static Hashtable MakeSizeTable()
		{
			Hashtable sizes = new Hashtable();
			sizes["is\\is-envelope.png"] = new Size(32, 32);
			sizes["is\\is-Copy2CD.png"] = new Size(32, 32);
			sizes["is\\is-shortcut.png"] = new Size(32, 32);
			sizes["is\\is-shortcutimage.png"] = new Size(32, 32);
			sizes["is\\is-starburst.png"] = new Size(38, 38);
			sizes["is\\is-PhotoBoxPerson.png"] = new Size(96, 96);
			sizes["is\\is-addressbook.png"] = new Size(16, 16);
			sizes["is\\is-tourarrow.png"] = new Size(16, 16);
			sizes["is\\is-close.png"] = new Size(12, 12);
			sizes["fw\\fw-tipHelpWhiteBg.png"] = new Size(16, 16);
			sizes["fw\\fw-step.png"] = new Size(24, 24);
			sizes["mi\\mi-thumbArrow.png"] = new Size(11, 11);
			return sizes;
		}

		/// <summary>
		/// The skin folder: IS_SKIN_DIR, default &lt;base&gt;/skin.
		/// </summary>
		private static string SkinDir
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("IS_SKIN_DIR");
				if (dir == null || dir.Length == 0)
				{
					dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "skin");
				}
				return dir;
			}
		}

		/// <summary>
		/// The file of a bitmap ID (a path relative to the skin folder, joined with '\').
		/// </summary>
		public static string GetFullPathForBitmapID(string id)
		{
			return Path.Combine(SkinDir, id.Replace('\\', Path.DirectorySeparatorChar));
		}

		/// <summary>
		/// The bitmap of the skin file if there is one, else a placeholder of the usual size.
		/// </summary>
		public static Bitmap GetBitmapByID(string id)
		{
			string path = GetFullPathForBitmapID(id);
			if (File.Exists(path))
			{
				using (Image image = Image.FromFile(path))
				{
					return new Bitmap(image);
				}
			}
			Trace.WriteLine("Skin:  GetBitmapByID, placeholder for " + id);
			object size = _Sizes[id];
			return MakePlaceholder(size != null ? (Size)size : new Size(32, 32));
		}

		/// <summary>
		/// The callers do not show what the flag selects; every call returns a new bitmap.
		/// </summary>
		public static Bitmap GetBitmapByID(string id, bool flag)
		{
			return GetBitmapByID(id);
		}

		/// <summary>
		/// A light rectangle with a grey border.
		/// </summary>
		internal static Bitmap MakePlaceholder(Size size)
		{
			Bitmap bitmap = new Bitmap(size.Width, size.Height);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.FromArgb(232, 236, 240));
				using (Pen pen = new Pen(Color.FromArgb(170, 170, 170)))
				{
					g.DrawRectangle(pen, 0, 0, size.Width - 1, size.Height - 1);
				}
			}
			return bitmap;
		}

		#endregion
	}
}
