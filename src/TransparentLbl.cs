/*
 * A Label that paints with a transparent background, so its parent's drawing shows through behind
 * the text.
 */
using System.Drawing;
using System.Windows.Forms;


namespace IXVEVO.CUE.Gallery.InstantShare
{
	/// <summary>
	/// Summary description for TransparentLbl.
	/// </summary>
	public class TransparentLbl:System.Windows.Forms.Label
	{
		public TransparentLbl()
		{
			// This style must be on before BackColor is set to Transparent, which a Label
			// otherwise rejects.
			SetStyle(ControlStyles.SupportsTransparentBackColor,true);
			this.BackColor=Color.Transparent;
		}
	}
}
