// Online services (J13), service information (J14), check for new services (J15) and help (J18).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.InstantShare;
using IXVEVO.InstantShare;
using Xunit;
using ImageManager = IXVEVO.CUE.Gallery.ImageManager.ImageManager;

namespace InstantShare.Tests
{
	public class OnlineTests
	{
		/// <summary>
		/// Counts catalogue writes so each one gets a later time than the one before; it is static
		/// and keeps growing across the tests of this class.
		/// </summary>
		private static int _CatalogueChanges = 0;

		private static void ClickServiceButton(TabHost host, string text)
		{
			UI.Click(UI.All(host.ControlArea).OfType<ISServiceButton>().First(b => b.Visible && b.Text == text));
		}

		/// <summary>The text of the page that the service page's browser shows, once it shows one.</summary>
		internal static string ServicePage(TabHost host, string expected)
		{
			// The page must be a WebBrowser page with exactly one TextBox. WaitFor's result is
			// ignored here, so after a timeout the current text is returned and the caller's
			// assertion fails.
			TextBox view = UI.All(host.PageAs<IXVEVO.CUE.Gallery.InstantShare.WebBrowser>()).OfType<TextBox>().Single();
			UI.WaitFor(() => view.Text.Contains(expected));
			return view.Text;
		}

		internal static void ClickLink(Control root, string text)
		{
			LinkLabel link = UI.All(root).OfType<LinkLabel>().First(l => l.Text == text);
			// OnLinkClicked is protected, so it is called by reflection with the first Link, as a
			// real click on the label would.
			typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
		}

		/// <summary>Runs what opens a HelpWindow and returns the text of the page it shows.</summary>
		private static string HelpPage(Action open)
		{
			string text = null;
			// The callback reads the help window's text once it is filled and then cancels it;
			// other dialogs are cancelled too, and text stays null if no HelpWindow is shown.
			Dialogs.Answer(shown =>
			{
				if (shown.Form is HelpWindow)
				{
					TextBox view = UI.All(shown.Form).OfType<TextBox>().Single();
					UI.WaitFor(() => view.Text != "");
					text = view.Text;
				}
				return DialogResult.Cancel;
			});
			open();
			Dialogs.Stop();
			return text;
		}

		/// <summary>Clicks "Check for new services" and returns the result that its dialog shows.</summary>
		internal static string CheckForNewServices(TabHost host)
		{
			string result = null;
			Dialogs.Answer(shown =>
			{
				Control label = UI.Find<Control>(shown.Form, "_ProgressResultLabel");
				// The result label starts empty and is read only once the check has filled it.
				UI.WaitFor(() => label.Text != "");
				result = label.Text;
				return DialogResult.OK;
			});
			UI.Click(UI.Find<Control>(host.ControlArea, "btnUpdateServices"));
			Dialogs.Stop();
			return result;
		}

		internal static void WriteCatalogue(string xml)
		{
			File.WriteAllText(Env.Catalogue, xml);
			// Each write is stamped the counter's seconds ahead of now, so the third write carries
			// now plus 3 s and is newer than any earlier write, even two made within the same
			// second.
			File.SetLastWriteTimeUtc(Env.Catalogue, DateTime.UtcNow.AddSeconds(++_CatalogueChanges));
		}

		[Fact]
		public void OneServiceClassShowsThePostedPhotosAndFinishReturnsToTheShortcuts()
		{
			Env.Reset();
			string first = Env.Photo("finished1.jpg");
			string second = Env.Photo("finished2.jpg");
			// A caption with &, < and > checks that the service page shows it as typed.
			ImageManager.SetImageData(ImageManager.ImageTagModify.Caption, ImageManager.GetImageID(first), "Tom & Jerry <3>");
			using (TabHost host = new TabHost(first, second).Activate())
			{
				ClickServiceButton(host, "Album");
				string page = ServicePage(host, "received:");
				Assert.Contains("finished1.jpg (Tom & Jerry <3>): received", page);
				Assert.Contains("finished2.jpg: received", page);
				ClickLink(host.Page, "Finish");
				Assert.True(UI.WaitFor(() => host.Page is ShowDestinationPanel));
				// After Finish both posted photos are in the recently used list; cancelling leaves
				// them out.
				Assert.Contains(first, ImageManager.GetRecentlyUsed());
				Assert.Contains(second, ImageManager.GetRecentlyUsed());
			}
		}

		[Fact]
		public void LaunchArgsOpenTheServiceAndCancelReturnsWithoutMarkingThePhotos()
		{
			Env.Reset();
			string photo = Env.Photo("cancelled.jpg");
			using (TabHost host = new TabHost(photo).Activate("serviceClassType=2"))
			{
				Assert.StartsWith("Online album", ServicePage(host, "cancelled.jpg: received"));
				ClickLink(host.Page, "Cancel");
				Assert.True(UI.WaitFor(() => host.Page is ShowDestinationPanel));
				// A service type launch opens one service directly, where a class launch may list
				// several.
				host.Activate("serviceType=1");
				Assert.StartsWith("Order prints", ServicePage(host, "cancelled.jpg: received"));
				ClickLink(host.Page, "Cancel");
				Assert.True(UI.WaitFor(() => host.Page is ShowDestinationPanel));
				// Cancelling either service must not mark the photo as recently used.
				Assert.DoesNotContain(photo, ImageManager.GetRecentlyUsed());
			}
		}

		[Fact]
		public void WithTheServiceDownItsStatusPageIsShown()
		{
			Env.Reset();
			InstantShareServerAPI api = InstantShareServerAPI.Instance();
			// The server's listener is stopped and set to null by reflection, and another listener
			// takes the port from IS_SERVER_PORT; it never accepts or reads, so the service page
			// gets no answer.
			FieldInfo listener = typeof(InstantShareServerAPI).GetField("_Listener", BindingFlags.Instance | BindingFlags.NonPublic);
			((TcpListener)listener.GetValue(api)).Stop();
			listener.SetValue(api, null);
			TcpListener other = new TcpListener(IPAddress.Loopback, int.Parse(Environment.GetEnvironmentVariable("IS_SERVER_PORT")));
			other.Start();
			try
			{
				using (TabHost host = new TabHost(Env.Photo("offline.jpg")).Activate("serviceType=3"))
				{
					Assert.StartsWith("Service not available", ServicePage(host, "could not be served"));
				}
			}
			finally
			{
				other.Stop();
				// The port is freed first, and the server's setup must then succeed again for
				// later tests.
				Assert.True(api.InitializeServerVariables());
			}
		}

		[Fact]
		public void SeveralServicesAreListedAndTheChosenOneOpens()
		{
			Env.Reset();
			string original = File.ReadAllText(Env.Catalogue);
			using (TabHost host = new TabHost(Env.Photo("book.jpg")).Activate("serviceClassType=1"))
			{
				// Rows are ordered by Top so the order on screen is checked, not the order of the
				// controls.
				ServiceInfoControl[] rows = UI.All(host.PageAs<ServiceInformation>()).OfType<ServiceInfoControl>().OrderBy(r => r.Top).ToArray();
				Assert.Equal(new[] { "Prints", "Photo book" }, rows.Select(r => r._ServiceName.Text));
				Assert.Equal(new[] { "Order paper prints of your photos in the sizes you choose.", "Lay out your photos in a bound photo book." }, rows.Select(r => r._DescriptionText.Text));
				UI.Click(rows[1]._LargeIcon);
				Assert.StartsWith("Photo book", ServicePage(host, "book.jpg: received"));
				ClickLink(host.Page, "Cancel");
				Assert.True(UI.WaitFor(() => host.Page is ShowDestinationPanel));

				host.Activate("serviceClassType=1");
				UI.Click(UI.Find<Control>(host.PageAs<ServiceInformation>(), "_EmailOutbox"));
				// The outbox link opens exactly one EmailStatus form with its session set; it is
				// closed before going on.
				EmailStatus outbox = Application.OpenForms.OfType<EmailStatus>().Single();
				Assert.NotNull(UI.Field<SessionObject>(outbox, "_SessionObject"));
				outbox.Close();
				UI.Click(UI.Find<Control>(host.PageAs<ServiceInformation>(), "_CancelButton"));
				host.PageAs<ShowDestinationPanel>();

				// The e-mail class with two services: a click opens the compose page.
				try
				{
					// With a count of 1 the new service goes only into the first ServiceClass of
					// the catalogue, which the test then reaches through the E-mail button.
					WriteCatalogue(new Regex("</ServiceClass>").Replace(original, "<Service type=\"5\" intent=\"0\"><Name>Mail link</Name><ShortName>Mail link</ShortName>"
						+ "<FileTypes>image/jpeg</FileTypes><MaxUploadFileSize>1000000</MaxUploadFileSize></Service></ServiceClass>", 1));
					// A changed catalogue takes effect only after the check for new services.
					CheckForNewServices(host);
					ClickServiceButton(host, "E-mail");
					rows = UI.All(host.PageAs<ServiceInformation>()).OfType<ServiceInfoControl>().OrderBy(r => r.Top).ToArray();
					UI.Click(rows[1]._LargeIcon);
					host.PageAs<SendEmailToDestination>();
				}
				finally
				{
					// The original catalogue is written and loaded again so later tests see the
					// original services.
					WriteCatalogue(original);
					CheckForNewServices(host);
				}
			}
		}

		[Fact]
		public void CheckForNewServicesRebuildsTheButtonsFromAChangedCatalogue()
		{
			Env.Reset();
			string original = File.ReadAllText(Env.Catalogue);
			using (TabHost host = new TabHost().Activate())
			{
				// Before any change the check reports no new services.
				Assert.Equal(UI.Text("Shrek-MessageNoNewServices"), CheckForNewServices(host));
				try
				{
					// A new class with one service is added at the end; the check must then report
					// an update and show a visible Cards button.
					WriteCatalogue(original.Replace("</ServiceCatalogue>", "<ServiceClass id=\"3\" intents=\"ShareTab\"><Name>Cards</Name><ShortName>Cards</ShortName>"
						+ "<Service type=\"4\" intent=\"1\"><Name>Cards</Name><ShortName>Cards</ShortName><FileTypes>image/jpeg</FileTypes><MaxUploadFileSize>1000000</MaxUploadFileSize></Service></ServiceClass></ServiceCatalogue>"));
					Assert.Equal(UI.Text("Shrek-MessageUpdated"), CheckForNewServices(host));
					Assert.Contains("Cards", UI.All(host.ControlArea).OfType<ISServiceButton>().Where(b => b.Visible).Select(b => b.Text));
				}
				finally
				{
					WriteCatalogue(original);
					CheckForNewServices(host);
				}
			}
		}

		[Fact]
		public void HelpShowsEachPagesHelpAndTheLinkedPages()
		{
			Env.Reset();
			using (TabHost host = new TabHost(Env.Photo("help.jpg")).Activate())
			{
				// The help topic follows the page shown: shortcuts, editor, compose and service
				// pages each give their own.
				Assert.StartsWith("Sharing your photos", HelpPage(host.Tab.ShowHelp));
				UI.Click(UI.Find<Control>(host.Page, "_CreateShortcutLinkPic"));
				host.PageAs<EditDestinationPanel>();
				Assert.StartsWith("Creating an e-mail shortcut", HelpPage(host.Tab.ShowHelp));
				ClickServiceButton(host, "E-mail");
				host.PageAs<SendEmailToDestination>();
				Assert.StartsWith("Sending photos by e-mail", HelpPage(host.Tab.ShowHelp));
				host.Activate("serviceType=3");
				ServicePage(host, "Help");
				Assert.StartsWith("Help: Online album", HelpPage(host.Tab.ShowHelp));
				// A page whose links hold an image-map area before its help link.
				string map = Path.Combine(Env.PhotoDir, "map.htm");
				// The Cancel link's Tag holds its target, reused in the written page so that its
				// Cancel link still works.
				string cancel = (string)UI.All(host.Page).OfType<LinkLabel>().First(l => l.Text == "Cancel").Tag;
				File.WriteAllText(map, "<map name=\"m\"><area href=\"next.htm\"></map><a href=\"page.htm?helpUrl=mapped.htm\">Help</a><a href=\"" + cancel + "\">Cancel</a>");
				object none = null;
				UI.Field<AxSHDocVw.AxWebBrowser>(host.Page, "_WebBrowser").Navigate(map, ref none, ref none, ref none, ref none);
				// The help file must be taken from the helpUrl query of the later link, past the
				// image-map area listed first.
				Assert.True(UI.WaitFor(() => SessionObject.Instance()._HelpFile == "mapped.htm"));
				ClickLink(host.Page, "Cancel");
				Assert.True(UI.WaitFor(() => host.Page is ShowDestinationPanel));
			}

			// The links to the outside site: in the terms text, and on the online-services preferences page.
			Env.Reset(false);
			using (TabHost host = new TabHost(Env.Photo("help.jpg")).Activate())
			{
				ClickServiceButton(host, "Album");
				RichTextBox terms = UI.Find<RichTextBox>(host.PageAs<TermsOfServices>(), "_TOSRchTextBox");
				// The first http URL in the terms text is passed to the protected OnLinkClicked,
				// as a click on it would.
				string link = Regex.Match(terms.Text, @"http://\S+").Value;
				MethodInfo onLinkClicked = typeof(RichTextBox).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic);
				Assert.StartsWith("About the terms of use", HelpPage(() => onLinkClicked.Invoke(terms, new object[] { new LinkClickedEventArgs(link) })));
			}
			// The preferences page is built on its own, with no TabHost, and its terms link must
			// open help too.
			Control preferences = new InstantSharePreferences().GetPageData(3);
			Assert.Contains("TERMS OF USE", HelpPage(() => ClickLink(preferences, UI.Text("Shrek-LabelTOS"))));
		}
	}
}
