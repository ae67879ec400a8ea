// Launch arguments (J17) and Copy to CD (J16).
using System.Linq;
using System.Windows.Forms;
using IXVEVO.CUE.Gallery.InstantShare;
using Xunit;

namespace InstantShare.Tests
{
	public class LaunchTests
	{
		[Fact]
		public void EMailArgumentsOpenTheComposePageAndABadServiceShowsTheErrorAndTheShortcuts()
		{
			Env.Reset();
			using (TabHost host = new TabHost(Env.Photo("a.jpg")).Activate())
			{
				Dialogs.Answer(DialogResult.OK);
				// Before each spelling, a class argument opens the service information page, which
				// is then cancelled, so every e-mail spelling starts from another page than the
				// compose page it must open.
				foreach (string args in new[] { "email", "/email", "emailLink" })
				{
					host.Activate("serviceClassType=1");
					UI.Click(UI.Find<Control>(host.PageAs<ServiceInformation>(), "_CancelButton"));
					host.Activate(args);
					host.PageAs<SendEmailToDestination>();
					// An e-mail launch must leave the session's _Type at 0.
					Assert.Equal(0, SessionObject.Instance()._Type);
				}
				// None of these launches may show a dialog, though an OK answer was set up at the
				// start.
				Assert.Empty(Dialogs.Seen);

				string notAvailable = UI.Text("Shrek-ErrorServiceNotAvailable");
				// A non-numeric class, an unknown class number and an empty service type each show
				// the not-available message once and then the shortcuts page.
				foreach (string args in new[] { "serviceClassType=abc", "serviceClassType=99", "serviceType=" })
				{
					Dialogs.Answer(DialogResult.OK);
					host.Activate(args);
					Assert.Equal(notAvailable, Dialogs.Seen.Single().Text);
					host.PageAs<ShowDestinationPanel>();
				}
			}
		}

		[Fact]
		public void WhileOnlineANewTaskAsksFirstAndOnlyCancelGoesOn()
		{
			Env.Reset();
			using (TabHost host = new TabHost(Env.Photo("a.jpg")).Activate())
			{
				// An online session makes a new launch ask first; the finally sets it back so
				// later tests start offline.
				SessionObject.Instance()._Online = true;
				try
				{
					// Retry keeps the current work: the launch is dropped and the shortcuts page
					// stays. Cancel, below, lets the launch go on.
					Dialogs.Answer(DialogResult.Retry);
					host.Activate("email");
					Assert.Equal(UI.Text("ErrorFinish"), Dialogs.Seen.Single().Title);
					host.PageAs<ShowDestinationPanel>();
					Dialogs.Answer(DialogResult.Cancel);
					host.Activate("email");
					host.PageAs<SendEmailToDestination>();
				}
				finally
				{
					SessionObject.Instance()._Online = false;
				}
			}
		}

		[Fact]
		public void CopyToCdShowsTheTrayPhotosAndCancelReturnsToTheShortcuts()
		{
			Env.Reset();
			string first = Env.Photo("cd1.jpg");
			string second = Env.Photo("cd2.jpg");
			using (TabHost host = new TabHost(first, second).Activate())
			{
				// Single fails unless exactly one visible service button has the Copy to CD text.
				UI.Click(UI.All(host.ControlArea).OfType<ISServiceButton>().Single(b => b.Visible && b.Text == UI.Text("Shrek-BtnCopyToCD")));
				ListBox photos = UI.Find<ListBox>(host.WorkArea, "_PhotoList");
				// The list shows the tray's photo paths in the order given to the TabHost.
				Assert.Equal(new[] { first, second }, photos.Items.Cast<string>());
				UI.Click(UI.Find<Button>(host.ControlArea, "_CancelButton"));
				host.PageAs<ShowDestinationPanel>();
			}
		}
	}
}
