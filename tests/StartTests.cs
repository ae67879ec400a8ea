/*
 * Tests that opening the share tab with photos shows its title, one tile per saved shortcut and
 * the visible service buttons, and that the tab comes back on the page last shown after switching
 * away. WriteShortcuts writes Destinations.xml into the user directory after Env.Reset and before
 * the TabHost is built. Tiles then reads the shortcut names back from the destination page.
 */
using System.IO;
using System.Linq;
using IXVEVO.CUE.Gallery.InstantShare;
using Xunit;

namespace InstantShare.Tests
{
	public class StartTests
	{
		public static void WriteShortcuts(params string[] names)
		{
			string xml = "<Destinations>";
			foreach (string name in names)
			{
				xml += "<Destination><Destination_Name>" + name + "</Destination_Name><Path></Path><Email_Addresses><Email_Address>"
					+ name.ToLower() + "@example.com</Email_Address></Email_Addresses><From></From><Destination_Index>" + name + "_01</Destination_Index></Destination>";
			}
			File.WriteAllText(Path.Combine(Env.UserDir, "Destinations.xml"), xml + "</Destinations>");
		}

		public static string[] Tiles(TabHost host)
		{
			ShowDestinationPanel page = host.PageAs<ShowDestinationPanel>();
			// A control counts as a tile only if it has a parent and is the name label of a
			// Destination in the page's private destList field. The texts are sorted so the
			// assertion does not depend on control order.
			return UI.All(page).Where(c => c.Parent != null && UI.Field<DestinationList>(page, "destList").Cast<Destination>().Any(d => d.lblDestinationName == c))
				.Select(c => c.Text).OrderBy(n => n).ToArray();
		}

		[Fact]
		public void OpeningTheTabShowsTheServiceButtonsAndOneTilePerShortcut()
		{
			Env.Reset();
			WriteShortcuts("Family", "Work");
			using (TabHost host = new TabHost(Env.Photo("a.jpg"), Env.Photo("b.jpg")).Activate())
			{
				Assert.Equal(UI.Text("TabText"), host.Title);
				Assert.Equal(new[] { "Family", "Work" }, Tiles(host));
				string[] buttons = UI.All(host.ControlArea).OfType<ISServiceButton>().Where(b => b.Visible).Select(b => b.Text).ToArray();
				// Only visible buttons are compared, in the order the control area holds them.
				Assert.Equal(new[] { "E-mail", "Prints", "Album", UI.Text("Shrek-BtnCopyToCD") }, buttons);
			}
		}

		[Fact]
		public void SwitchingTabsAwayAndBackShowsThePageLastShown()
		{
			Env.Reset();
			WriteShortcuts("Family");
			using (TabHost host = new TabHost(Env.Photo("a.jpg")).Activate("email"))
			{
				host.PageAs<SendEmailToDestination>();
				Assert.True(host.Tab.OkToDeactivate());
				host.Tab.DeActivate("View");
				Assert.Empty(host.ControlArea.Controls);
				Assert.Empty(host.WorkArea.Controls);
				// Activate is called with no page argument, so the PageAs after it checks that the
				// e-mail page is shown again rather than the destination panel.
				host.Activate();
				host.PageAs<SendEmailToDestination>();
				Assert.NotEmpty(host.ControlArea.Controls);
			}
		}
	}
}
