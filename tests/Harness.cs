// Test helpers: the host's part as example/ does it (window, control-area and work-area panels, tray with
// photos, framework object), a user folder made fresh for each test, and an answerer for modal dialogs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.Framework.Tray;
using IXVEVO.CUE.Gallery.Interfaces;
using IXVEVO.CUE.Gallery.InstantShare;

namespace InstantShare.Tests
{
	/// <summary>The folders of the run; set before the tab reads its settings.</summary>
	public static class Env
	{
		public static readonly string Root;
		public static readonly string UserDir;
		public static readonly string MailDir;
		public static readonly string PhotoDir;
		public static readonly string Catalogue;
		public static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;

		static Env()
		{
			Root = Path.Combine(Path.GetTempPath(), "is-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);
			UserDir = Path.Combine(Root, "user");
			MailDir = Path.Combine(Root, "mail");
			PhotoDir = Path.Combine(Root, "photos");
			Directory.CreateDirectory(UserDir);
			Directory.CreateDirectory(PhotoDir);
			Environment.SetEnvironmentVariable("IS_USER_DATA_DIR", UserDir);
			Environment.SetEnvironmentVariable("IS_MAIL_PICKUP_DIR", MailDir);
			System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			probe.Start();
			Environment.SetEnvironmentVariable("IS_SERVER_PORT", ((System.Net.IPEndPoint)probe.LocalEndpoint).Port.ToString());
			// The outside site's pages come from the server stand-in, as the README's start command sets it.
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port.ToString());
			probe.Stop();
			// A copy of the service catalogue, which tests may change.
			Catalogue = Path.Combine(Root, "services.xml");
			File.Copy(Path.Combine(BaseDir, "stubs", "services.xml"), Catalogue, true);
			Directory.CreateDirectory(Path.Combine(Root, "icons"));
			foreach (string icon in Directory.GetFiles(Path.Combine(BaseDir, "stubs", "icons")))
			{
				File.Copy(icon, Path.Combine(Root, "icons", Path.GetFileName(icon)), true);
			}
			Environment.SetEnvironmentVariable("IS_SERVICE_CATALOGUE", Catalogue);
		}

		/// <summary>Empties the user folder and writes hpis_config.xml from the shipped defaults.</summary>
		public static void Reset(bool termsAccepted = true)
		{
			foreach (string file in Directory.GetFiles(UserDir))
			{
				File.SetAttributes(file, FileAttributes.Normal);
				File.Delete(file);
			}
			foreach (string dir in Directory.GetDirectories(UserDir))
			{
				Directory.Delete(dir, true);
			}
			string config = File.ReadAllText(Path.Combine(BaseDir, "shared", "hpis_defaults.xml"));
			if (termsAccepted)
			{
				config = config.Replace("<dontShowTermsPage>false</dontShowTermsPage>", "<dontShowTermsPage>true</dontShowTermsPage>");
			}
			File.WriteAllText(Path.Combine(UserDir, "hpis_config.xml"), config);
		}

		/// <summary>A photo file of the given format and size, made for the run.</summary>
		public static string Photo(string name, int width = 320, int height = 240, ImageFormat format = null)
		{
			string path = Path.Combine(PhotoDir, name);
			using (Bitmap bitmap = new Bitmap(width, height))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(Color.FromArgb(name.Length * 20 % 255, 90, 160));
				}
				bitmap.Save(path, format ?? ImageFormat.Jpeg);
			}
			return path;
		}
	}

	/// <summary>The host window with the tab in it, started the way the host starts it.</summary>
	public class TabHost : IGalleryFramework2, IDisposable
	{
		public Form Window = new Form();
		public Panel ControlArea = new Panel();
		public Panel WorkArea = new Panel();
		public ItemTray Tray = new ItemTray();
		public StatusBar StatusBar = new StatusBar();
		public IXVEVO.CUE.Gallery.InstantShare.InstantShare Tab;
		public string Title;

		public TabHost(params string[] photos)
		{
			Window.ClientSize = new Size(760, 552);
			ControlArea.SetBounds(0, 0, 200, 412);
			WorkArea.SetBounds(200, 0, 560, 412);
			Tray.SetBounds(0, 412, 760, 118);
			Window.Controls.Add(ControlArea);
			Window.Controls.Add(WorkArea);
			Window.Controls.Add(Tray);
			Window.Controls.Add(StatusBar);
			Window.Show();
			foreach (string photo in photos)
			{
				Tray.Add(photo);
			}
			Tab = new IXVEVO.CUE.Gallery.InstantShare.InstantShare();
			Tab.SetTray(Tray);
		}

		public TabHost Activate(string args = null)
		{
			Tab.Activate(this, ControlArea, WorkArea, args);
			UI.Pump();
			return this;
		}

		/// <summary>The page shown in the work area.</summary>
		public Control Page
		{
			get { return WorkArea.Controls.Count == 0 || WorkArea.Controls[0].Controls.Count == 0 ? null : WorkArea.Controls[0].Controls[0]; }
		}

		public T PageAs<T>() where T : Control
		{
			return Assert(Page as T, typeof(T).Name + " expected, " + (Page == null ? "none" : Page.GetType().Name) + " shown");
		}

		private static T Assert<T>(T value, string message) where T : class
		{
			if (value == null)
			{
				throw new Xunit.Sdk.XunitException(message);
			}
			return value;
		}

		public StatusBar GalleryStatusBar() { return StatusBar; }
		public void SetTitleBar(string text) { Title = text; }
		public void LaunchAboutBox() { }

		public void Dispose()
		{
			Dialogs.Stop();
			Window.Dispose();
		}
	}

	/// <summary>Finding, reading and clicking controls as a user would.</summary>
	public static class UI
	{
		/// <summary>A text of the string table.</summary>
		public static string Text(string key)
		{
			return new IXVEVO.CUE.Gallery.InstantShareResources.Resources().StringResourceManager.GetString(key);
		}

		public static void Pump(int milliseconds = 50)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			do
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(5);
			}
			while (DateTime.Now < end);
		}

		/// <summary>Pumps messages until the condition holds or the time runs out.</summary>
		public static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (!condition())
			{
				if (DateTime.Now > end)
				{
					return false;
				}
				Pump(20);
			}
			return true;
		}

		public static IEnumerable<Control> All(Control root)
		{
			foreach (Control child in root.Controls)
			{
				yield return child;
				foreach (Control grandChild in All(child))
				{
					yield return grandChild;
				}
			}
		}

		public static T Find<T>(Control root, string name) where T : Control
		{
			T found = All(root).OfType<T>().FirstOrDefault(c => c.Name == name);
			if (found == null)
			{
				throw new Xunit.Sdk.XunitException("No " + typeof(T).Name + " named " + name + " in " + root.GetType().Name);
			}
			return found;
		}

		public static T Field<T>(object owner, string name)
		{
			FieldInfo field = owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			return (T)field.GetValue(owner);
		}

		public static void Click(Control control)
		{
			MethodInfo onClick = typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic);
			onClick.Invoke(control, new object[] { EventArgs.Empty });
			Pump();
		}
	}

	/// <summary>One modal dialog as the user saw it.</summary>
	public class Shown
	{
		public string Title;
		public string Text;
		public Form Form;
	}

	/// <summary>
	/// Answers the modal dialogs that the tab shows: a timer on the UI thread keeps running inside their
	/// modal loops, records each dialog and answers it with the reply given for it.
	/// </summary>
	public static class Dialogs
	{
		public static List<Shown> Seen = new List<Shown>();
		private static Func<Shown, DialogResult> _Reply;
		private static Timer _Timer;

		public static void Answer(Func<Shown, DialogResult> reply)
		{
			Stop();
			Seen.Clear();
			_Reply = reply;
			_Timer = new Timer();
			_Timer.Interval = 100;
			_Timer.Tick += new EventHandler(Tick);
			_Timer.Start();
		}

		public static void Answer(DialogResult reply)
		{
			Answer(shown => reply);
		}

		public static void Stop()
		{
			if (_Timer != null)
			{
				_Timer.Stop();
				_Timer.Dispose();
				_Timer = null;
			}
		}

		private static void Tick(object sender, EventArgs e)
		{
			foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
			{
				if (!form.Modal || !form.Visible || Seen.Any(s => s.Form == form))
				{
					continue;
				}
				Shown shown = new Shown();
				shown.Form = form;
				shown.Title = form.Text;
				shown.Text = string.Join("\n", UI.All(form).Where(c => !(c is ButtonBase) && !string.IsNullOrEmpty(c.Text)).Select(c => c.Text));
				FieldInfo messageBoxText = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
				if (messageBoxText != null)
				{
					// Mono's message box draws its text itself.
					shown.Text = (string)messageBoxText.GetValue(form);
				}
				Seen.Add(shown);
				DialogResult result = _Reply(shown);
				if (result != DialogResult.None)
				{
					form.DialogResult = result;
				}
			}
		}
	}
}
