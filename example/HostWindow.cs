// The photo-gallery host's part, and no more: a window with a control-area panel and a work-area panel,
// the tray filled with the photos named on the command line, the framework object, a Help menu through
// IHelp, a Preferences dialog through IPreference2, tab switching, and OkToTerminate/Terminate on close.
using System;
using System.IO;
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.Framework.Tray;
using IXVEVO.CUE.Gallery.Interfaces;
using IXVEVO.CUE.Gallery.InstantShare;

namespace ExampleHost
{
	/// <summary>
	/// The tab gets this form as its framework object when Activate is called, so the title, status
	/// bar and About box it uses are the members in the IGalleryFramework2 region below.
	/// </summary>
	public class HostWindow : Form, IGalleryFramework2
	{
		/// <summary>
		/// Together with _WorkareaParent, this panel is handed to the tab on each Activate. The
		/// menu handlers read an empty control panel as the tab not being shown.
		/// </summary>
		private Panel _ControlParent = new Panel();
		private Panel _WorkareaParent = new Panel();
		private StatusBar _StatusBar = new StatusBar();
		private ItemTray _Tray = new ItemTray();
		private InstantShare _Tab;
		/// <summary>
		/// Holds the last command-line argument that is not an existing file, or null. Only the
		/// first Activate in OnLoad receives it.
		/// </summary>
		private string _Args;

		public HostWindow(string[] photos, string args)
		{
			Text = "Photo Gallery";
			ClientSize = new System.Drawing.Size(760, 552);
			// The widths add up to the window: 200 + 560 = 760. The tray starts at 412 and is 118
			// high, ending at 530 and leaving 552 − 530 = 22 pixels for the status bar.
			_ControlParent.SetBounds(0, 0, 200, 412);
			_ControlParent.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			_WorkareaParent.SetBounds(200, 0, 560, 412);
			_WorkareaParent.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_Tray.SetBounds(0, 412, 760, 118);
			_Tray.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			foreach (string photo in photos)
			{
				// Relative names are made absolute against the current directory, so the tray
				// holds full paths.
				_Tray.Add(Path.GetFullPath(photo));
			}
			Controls.Add(_ControlParent);
			Controls.Add(_WorkareaParent);
			Controls.Add(_Tray);
			Controls.Add(_StatusBar);
			_Args = args;

			_Tab = new InstantShare();
			// The tray is filled above and handed over here, before OnLoad activates the tab.
			_Tab.SetTray(_Tray);

			MainMenu menu = new MainMenu();
			MenuItem tabs = menu.MenuItems.Add("&Tabs");
			tabs.MenuItems.Add("&Share", new EventHandler(ShareTab_Click));
			tabs.MenuItems.Add("&View", new EventHandler(ViewTab_Click));
			MenuItem edit = menu.MenuItems.Add("&Edit");
			edit.MenuItems.Add("&Preferences...", new EventHandler(Preferences_Click));
			MenuItem help = menu.MenuItems.Add("&Help");
			// The Help item's label is asked of the tab, so _Tab must be created before the menu
			// is built.
			help.MenuItems.Add(_Tab.HelpMenuItemLabel(), new EventHandler(Help_Click));
			help.MenuItems.Add("&About", new EventHandler(About_Click));
			Menu = menu;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Activation waits for the load, so the tab first sees the form once its window
			// exists.
			_Tab.Activate(this, _ControlParent, _WorkareaParent, _Args);
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// A refusal cancels the close and skips Terminate, leaving the tab running.
			if (!_Tab.OkToTerminate())
			{
				e.Cancel = true;
				return;
			}
			_Tab.Terminate();
			base.OnClosing(e);
		}

		private void ShareTab_Click(object sender, EventArgs e)
		{
			// Activates only when the control panel is empty, so a second click does not activate
			// the tab twice; later activations get null arguments.
			if (_ControlParent.Controls.Count == 0)
			{
				_Tab.Activate(this, _ControlParent, _WorkareaParent, null);
			}
		}

		private void ViewTab_Click(object sender, EventArgs e)
		{
			// Deactivates only while the tab is shown and only if it agrees.
			if (_ControlParent.Controls.Count > 0 && _Tab.OkToDeactivate())
			{
				_Tab.DeActivate("View");
			}
		}

		private void Help_Click(object sender, EventArgs e)
		{
			_Tab.ShowHelp();
		}

		private void About_Click(object sender, EventArgs e)
		{
			LaunchAboutBox();
		}

		/// <summary>
		/// Builds a dialog with one tab page per preference page. UpdateData is called only when
		/// the dialog returns OK.
		/// </summary>
		private void Preferences_Click(object sender, EventArgs e)
		{
			InstantSharePreferences preferences = new InstantSharePreferences();
			// Disposing the dialog after ShowDialog also disposes the page controls added to it.
			using (Form dialog = new Form())
			{
				TabControl pages = new TabControl();
				pages.Dock = DockStyle.Fill;
				foreach (PreferencePage page in preferences.GetPreferences())
				{
					TabPage tabPage = new TabPage(page.PageName);
					Control pageData = preferences.GetPageData(page.PageID);
					tabPage.Controls.Add(pageData);
					pages.TabPages.Add(tabPage);
				}
				Button ok = new Button();
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				ok.Dock = DockStyle.Bottom;
				dialog.Text = "Preferences";
				dialog.ClientSize = new System.Drawing.Size(520, 460);
				dialog.Controls.Add(pages);
				dialog.Controls.Add(ok);
				dialog.AcceptButton = ok;
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					preferences.UpdateData();
				}
			}
		}

		#region IGalleryFramework2
		public StatusBar GalleryStatusBar()
		{
			return _StatusBar;
		}

		public void SetTitleBar(string text)
		{
			// The base text is written anew on each call, so a second call replaces the suffix
			// rather than adding to it.
			Text = "Photo Gallery - " + text;
		}

		public void LaunchAboutBox()
		{
			MessageBox.Show(this, "Photo Gallery example host", "About");
		}
		#endregion

		[STAThread]
		public static void Main(string[] arguments)
		{
			System.Collections.Generic.List<string> photos = new System.Collections.Generic.List<string>();
			string args = null;
			// Arguments naming existing files become photos. Any other argument overwrites args,
			// so only the last one is kept.
			foreach (string argument in arguments)
			{
				if (File.Exists(argument))
				{
					photos.Add(argument);
				}
				else
				{
					args = argument;
				}
			}
			Application.EnableVisualStyles();
			Application.Run(new HostWindow(photos.ToArray(), args));
		}
	}
}
