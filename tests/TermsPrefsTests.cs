// Terms of use (J2) and the host's preferences dialog (J19).
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using IXVEVO.CUE.Gallery.InstantShare;
using IXVEVO.CUE.Gallery.Interfaces;
using Xunit;

namespace InstantShare.Tests
{
	public class TermsPrefsTests
	{
		/// <summary>
		/// Reloads hpis_config.xml on every call, so it returns what the code under test last
		/// saved. A path that matches no node makes SelectSingleNode return null, and reading
		/// InnerText then throws.
		/// </summary>
		private static string Config(string path)
		{
			XmlDocument config = new XmlDocument();
			config.Load(Path.Combine(Env.UserDir, "hpis_config.xml"));
			return config.SelectSingleNode("instantShareConfig/" + path).InnerText;
		}

		/// <summary>Opens the class of services "Prints", which the terms page holds back until it is accepted.</summary>
		private static TermsOfServices AskForPrints(TabHost host)
		{
			host.Activate("serviceClassType=1");
			return host.PageAs<TermsOfServices>();
		}

		[Fact]
		public void TheTermsMustBeAcceptedWithARegionAndThenLeadOnToThePageAskedFor()
		{
			Env.Reset(false);
			using (TabHost host = new TabHost().Activate())
			{
				TermsOfServices terms = AskForPrints(host);
				CheckBox agree = UI.Find<CheckBox>(terms, "_AgreeCheckBox");
				ComboBox region = UI.Find<ComboBox>(terms, "_SelectRegionCmbBox");
				Control next = UI.Find<Control>(terms, "_NextBtn");
				Assert.Contains("Canada", region.Items.Cast<string>());
				// Each click toggles the box. First click: checked with no region, so Next stays
				// disabled. Second click: unchecked, and the region is then set. Third click:
				// checked with a region, so Next is enabled.
				UI.Click(agree);
				Assert.False(next.Enabled);
				UI.Click(agree);
				region.SelectedItem = "Canada";
				Assert.False(next.Enabled);
				UI.Click(agree);
				Assert.True(next.Enabled);

				// Cancelling leads back to the destination panel and leaves dontShowTermsPage at
				// "false", so the next request shows the terms again.
				UI.Click(UI.Find<Control>(terms, "_CancelBtn"));
				host.PageAs<ShowDestinationPanel>();
				Assert.Equal("false", Config("userSettings/dontShowTermsPage"));

				terms = AskForPrints(host);
				UI.Find<ComboBox>(terms, "_SelectRegionCmbBox").SelectedItem = "Canada";
				UI.Click(UI.Find<Control>(terms, "_NextBtn"));
				// The move to ServiceInformation is awaited with WaitFor rather than checked at
				// once. The region is saved as the code CA, while a fresh preferences page shows
				// its name.
				Assert.True(UI.WaitFor(() => host.Page is ServiceInformation));
				Assert.Equal("true", Config("userSettings/dontShowTermsPage"));
				Assert.Equal("CA", Config("Preferences/Region"));
				Assert.Equal("Canada", ((ComboBox)UI.All(new InstantSharePreferences().GetPageData(3)).Single(c => c.Name == "cmbSelectRegionCombo")).Text);

				UI.Click(UI.Find<Control>(host.Page, "_CancelButton"));
				// Once accepted, a new request for Prints goes straight to ServiceInformation.
				host.Activate("serviceClassType=1");
				host.PageAs<ServiceInformation>();
			}
		}

		[Fact]
		public void ThePreferencePagesShowTheSavedValuesAndAChangedRegionRebuildsTheServices()
		{
			Env.Reset();
			// The catalogue text is kept so the finally block can restore it and rebuild the
			// services for later tests.
			string original = File.ReadAllText(Env.Catalogue);
			using (TabHost host = new TabHost().Activate())
			{
				InstantSharePreferences preferences = new InstantSharePreferences();
				PreferencePage[] pages = preferences.GetPreferences();
				// Page IDs 1 to 3 follow this order: e-mail format, online services, setup. The
				// GetPageData calls on the reloaded object rely on that.
				Assert.Equal(new[] { "Shrek-PrefEmailFormat", "Shrek-PrefOnlineServices", "Shrek-PrefISSetup" }.Select(UI.Text), pages.Select(p => p.PageName));
				Control[] data = pages.Select(p => preferences.GetPageData(p.PageID)).ToArray();
				Assert.IsType<OnlineServicesPreferences>(data[1]);
				CheckBox confirm = UI.Find<CheckBox>(data[0], "chkConfirmDialog");
				CheckBox goOnline = UI.Find<CheckBox>(data[2], "chkPromptGoOnline");
				ComboBox region = UI.Find<ComboBox>(data[1], "cmbSelectRegionCombo");
				Assert.True(confirm.Checked);
				Assert.True(goOnline.Checked);
				Assert.True(UI.Find<Control>(data[2], "btnInstantShareSetup").Visible);
				// Picks whichever of two regions is not current, so setting it is always a real
				// change.
				string other = region.Text == "Ireland" ? "Canada" : "Ireland";

				try
				{
					// Adds a service class "Cards" to the catalogue, so that its button appearing
					// after reactivation shows the region change rebuilt the services.
					OnlineTests.WriteCatalogue(original.Replace("</ServiceCatalogue>", "<ServiceClass id=\"3\" intents=\"ShareTab\"><Name>Cards</Name><ShortName>Cards</ShortName>"
						+ "<Service type=\"4\" intent=\"1\"><Name>Cards</Name><ShortName>Cards</ShortName><FileTypes>image/jpeg</FileTypes><MaxUploadFileSize>1000000</MaxUploadFileSize></Service></ServiceClass></ServiceCatalogue>"));
					confirm.Checked = false;
					goOnline.Checked = false;
					region.SelectedItem = other;
					preferences.UpdateData();
					// The unchecked go-online box is saved inverted, as dontShowGoOnline "True",
					// with a capital letter unlike the "true" of the terms flag.
					Assert.Equal("True", Config("userSettings/dontShowGoOnline"));
					Assert.True(WelcomeCtrlArea.RegionHasChangedFromPref);

					// A new instance reads the values back from storage, proving they were saved
					// and not merely held in the controls.
					InstantSharePreferences reloaded = new InstantSharePreferences();
					Assert.False(UI.Find<CheckBox>(reloaded.GetPageData(1), "chkConfirmDialog").Checked);
					Assert.False(UI.Find<CheckBox>(reloaded.GetPageData(2), "chkPromptGoOnline").Checked);
					Assert.Equal(other, UI.Find<ComboBox>(reloaded.GetPageData(3), "cmbSelectRegionCombo").Text);

					host.Tab.DeActivate("View");
					host.Activate();
					Assert.Contains("Cards", UI.All(host.ControlArea).OfType<ISServiceButton>().Where(b => b.Visible).Select(b => b.Text));
				}
				finally
				{
					// Runs even when an assertion fails, so the extra class never outlives this
					// test.
					OnlineTests.WriteCatalogue(original);
					OnlineTests.CheckForNewServices(host);
				}
			}
		}

		[Fact]
		public void WithNoRegionToPreselectThePreferencesStillSave()
		{
			Env.Reset();
			// The machine's Country value is removed and the culture made invariant so that
			// neither can supply a region. The old value is kept for restoring.
			Microsoft.Win32.RegistryKey remote = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\MellaDor\\DigitalImaging\\Services\\Remote");
			object saved = remote.GetValue("Country");
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			try
			{
				remote.DeleteValue("Country", false);
				System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
				InstantSharePreferences preferences = new InstantSharePreferences();
				Control[] data = preferences.GetPreferences().Select(p => preferences.GetPageData(p.PageID)).ToArray();
				// A SelectedIndex of -1 means no region was preselected.
				Assert.Equal(-1, UI.Find<ComboBox>(data[1], "cmbSelectRegionCombo").SelectedIndex);
				UI.Find<CheckBox>(data[0], "chkConfirmDialog").Checked = false;
				// An OK answer is queued in case a dialog opens; an empty Seen after Stop shows
				// that saving without a region opened none.
				Dialogs.Answer(DialogResult.OK);
				preferences.UpdateData();
				Dialogs.Stop();
				Assert.Empty(Dialogs.Seen);
				Assert.Equal("False", Config("Preferences/DisplayEmailConfirmation"));
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
				// If no Country value existed before, it stays deleted.
				if (saved != null)
				{
					remote.SetValue("Country", saved);
				}
				remote.Close();
			}
		}
	}
}
