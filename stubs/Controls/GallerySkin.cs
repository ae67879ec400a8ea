// Stand-in for the older gallery skin (plain stand-in): placeholder bitmaps and a small colour
// table per scheme and element.
namespace IXVEVO.CUE.Gallery.GallerySkinning
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;
	using IXVEVO.CUE.Skinning.OneVoiceSkin;

	public delegate void SkinChangedHandler(object sender, EventArgs e);

	public interface ISkinnable
	{
		void OnSkinChanged(GallerySkin skin);
		void ChangeSkin(GallerySkin skin);
	}

	public class GallerySkin
	{
		/// <summary>
		/// Raised by the host when the user picks another skin; this stand-in has only one.
		/// </summary>
		public static event SkinChangedHandler SkinChanged;

		public string currentSkinName;

		private static Hashtable _Sizes = MakeSizeTable();

		/// <summary>
		/// null means the current skin.
		/// </summary>
		public GallerySkin(string skinName)
		{
			currentSkinName = (skinName == null) ? "Default" : skinName;
		}

		private static Hashtable MakeSizeTable()
		{
			Hashtable sizes = new Hashtable();
			sizes["instantShare_separator"] = new Size(547, 15);
			sizes["instantshare_brandingTop"] = new Size(150, 119);
			sizes["instantshare_brandingMid"] = new Size(150, 71);
			sizes["instantshare_brandingBottom"] = new Size(150, 126);
			sizes["instantShare_sendEmailWelcome"] = new Size(190, 155);
			sizes["instantShare_sendEmailWelcome_f2"] = new Size(190, 155);
			sizes["instantShare_onlineAlbumsWelcome"] = new Size(189, 155);
			sizes["instantShare_onlineAlbumsWelcome_f2"] = new Size(189, 155);
			sizes["instantShare_orderPrintsWelcome"] = new Size(190, 155);
			sizes["instantShare_orderPrintsWelcome_f2"] = new Size(190, 155);
			sizes["instantShare_allServicesWelcome"] = new Size(141, 170);
			sizes["instantShare_allServicesWelcome_f2"] = new Size(141, 170);
			sizes["instantShare_blank1"] = new Size(141, 70);
			sizes["instantShare_blank2"] = new Size(189, 155);
			sizes["instantShare_blank3"] = new Size(141, 70);
			sizes["instantShare_blank4"] = new Size(190, 155);
			return sizes;
		}

		public Bitmap GetBitmapByID(string id)
		{
			object size = _Sizes[id];
			return Skin.MakePlaceholder(size != null ? (Size)size : new Size(32, 32));
		}

		/// <summary>
		/// Gives the target the scheme's colours; its children take them over unless they set
		/// their own.
		/// </summary>
		public void setAttributesForAllChildcontrols(string scheme, Control target)
		{
			Color back = Color.Empty, fore = Color.Empty, backHi = Color.Empty, foreHi = Color.Empty, border = Color.Empty;
			GetAllColors(scheme, "Label", ref back, ref fore, ref backHi, ref foreHi, ref border);
			target.BackColor = back;
			target.ForeColor = fore;
		}

		public void GetAllColors(string scheme, string element, ref Color back, ref Color fore, ref Color backHi, ref Color foreHi, ref Color border)
		{
			if (scheme == "ControlAreaScheme")
			{
				back = Color.FromArgb(236, 236, 236);
				fore = Color.FromArgb(64, 64, 64);
			}
			else
			{
				back = Color.White;
				fore = Color.Black;
			}
			if (element != "Label")
			{
				// the hover control of the welcome page
				back = Color.FromArgb(204, 224, 255);
			}
			backHi = Color.FromArgb(0, 102, 204);
			foreHi = Color.White;
			border = Color.FromArgb(170, 170, 170);
		}

		public void GetAllColors(string scheme, string element, ref Color back, ref Color fore, ref Color backHi, ref Color foreHi)
		{
			Color border = Color.Empty;
			GetAllColors(scheme, element, ref back, ref fore, ref backHi, ref foreHi, ref border);
		}
	}
}
