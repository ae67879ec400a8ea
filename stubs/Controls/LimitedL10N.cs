// Stand-in for the host's localisable control library (plain stand-in): each control is the
// WinForms control of the same name.
namespace IXVEVO.CUE.Windows.Controls.LimitedL10N
{
	public class Form : System.Windows.Forms.Form
	{
	}

	public class Panel : System.Windows.Forms.Panel
	{
	}

	public class Label : System.Windows.Forms.Label
	{
	}

	public class LinkLabel : System.Windows.Forms.LinkLabel
	{
	}

	public class PictureBox : System.Windows.Forms.PictureBox
	{
		private System.Windows.Forms.BorderStyle _BorderStyle = System.Windows.Forms.BorderStyle.None;

		// Mono makes a new window when the border changes, and a pointer over it then raises MouseLeave and
		// MouseEnter without end, so a border set while hovering would never settle: the border is drawn instead.
		public new System.Windows.Forms.BorderStyle BorderStyle
		{
			get { return _BorderStyle; }
			set
			{
				_BorderStyle = value;
				Invalidate();
			}
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_BorderStyle != System.Windows.Forms.BorderStyle.None)
			{
				System.Windows.Forms.ControlPaint.DrawBorder(e.Graphics, ClientRectangle, System.Drawing.SystemColors.ControlDark, System.Windows.Forms.ButtonBorderStyle.Solid);
			}
		}
	}

	public class CheckBox : System.Windows.Forms.CheckBox
	{
	}

	public class RadioButton : System.Windows.Forms.RadioButton
	{
	}

	public class TextBox : System.Windows.Forms.TextBox
	{
	}

	public class ListBox : System.Windows.Forms.ListBox
	{
	}

	public class ComboBox : System.Windows.Forms.ComboBox
	{
		// Mono keeps the list's item height when the font changes, which hides the items of a larger font.
		protected override void OnFontChanged(System.EventArgs e)
		{
			base.OnFontChanged(e);
			ItemHeight = Font.Height;
		}
	}
}
