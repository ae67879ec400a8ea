// Stand-in for the gallery's page title control (plain stand-in): a title bar label with a
// minimum width.
namespace IXVEVO.CUE.Gallery.CommonControls
{
	using System.Drawing;
	using System.Windows.Forms;

	public class TitleControl : Label
	{
		public TitleControl()
		{
			BackColor = Color.FromArgb(64, 64, 64);
			TextAlign = ContentAlignment.MiddleLeft;
		}

		public int MinWidth
		{
			get
			{
				return MinimumSize.Width;
			}
			set
			{
				MinimumSize = new Size(value, 0);
			}
		}
	}
}
