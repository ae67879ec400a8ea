// Stand-in for the host's message dialog (plain stand-in): the standard message box.
namespace IXVEVO.CUE.Windows.Controls.OneVoice
{
	using System.Windows.Forms;

	public class MessageDialog
	{
		private MessageDialog()
		{
		}

		public static DialogResult Show(string text)
		{
			return MessageBox.Show(text);
		}

		public static DialogResult Show(string text, string caption)
		{
			return MessageBox.Show(text, caption);
		}

		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
		{
			return MessageBox.Show(text, caption, buttons);
		}

		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(text, caption, buttons, icon);
		}
	}
}

namespace IXVEVO.CUE.Gallery.MessageDialogs
{
	using System.Windows.Forms;

	// Stand-in for the older gallery message dialog (plain stand-in): the standard message box.
	public class MessageDialog
	{
		private MessageDialog()
		{
		}

		public static DialogResult Show(string text, string caption)
		{
			return MessageBox.Show(text, caption);
		}
	}
}
