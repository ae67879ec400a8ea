/*
 * Drives the shortcut editor, the shortcut tiles, the icon dialog, the address book, address
 * autofill and the tour links through a TabHost, mostly by reading private fields with UI.Field
 * and raising protected On... methods by reflection through Raise. The helpers build on each
 * other: OpenEditor opens the editor from the shortcuts page, Save fills the name and address
 * fields and clicks save, ChangeIcon runs steps inside the modal icon dialog, and Menu opens a
 * tile's context menu and clicks one item. Saves are checked on disk as well as on screen, by
 * reading Destinations.xml back through Addresses.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using IXVEVO.CUE.Gallery.InstantShare;
using Xunit;

namespace InstantShare.Tests
{
	public class ShortcutTests
	{
		private static void Raise(Control control, string method, EventArgs e)
		{
			// The method is looked up by name and by the exact runtime type of e, so an overload
			// of the same name taking another argument type is not picked; UI.Pump then lets
			// queued messages run before the caller asserts.
			control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
			UI.Pump();
		}

		private static void LinkClick(Control page, string link)
		{
			LinkLabel label = UI.Field<LinkLabel>(page, link);
			// The label's first Link is passed, as a real click on its text would.
			Raise(label, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(label.Links[0]));
		}

		/// <summary>The "Create shortcut" link: the editor in create mode.</summary>
		private static EditDestinationPanel OpenEditor(TabHost host)
		{
			LinkClick(host.PageAs<ShowDestinationPanel>(), "_CreateShortcutLink");
			return host.PageAs<EditDestinationPanel>();
		}

		private static EmailAddress[] Fields(EditDestinationPanel edit)
		{
			// A new array is built on each call, so after a field is added the next call sees the
			// new count.
			return UI.Field<EmailAddressesList>(edit, "emailAddList").Cast<EmailAddress>().ToArray();
		}

		private static void Save(EditDestinationPanel edit, string name, params string[] addresses)
		{
			UI.Field<TextBox>(edit, "_ShortcutTextBox").Text = name;
			// Address i goes into field i, so the fields must already exist: more addresses than
			// fields throws. With two fields and one address, only the first field is set and the
			// second keeps its text.
			for (int i = 0; i < addresses.Length; i++)
			{
				Fields(edit)[i].EmailAddressText = addresses[i];
			}
			UI.Click(UI.Field<Button>(edit, "_SaveBtn"));
		}

		/// <summary>Change icon, then the steps in the icon dialog; returns the icon the editor then holds.</summary>
		private static string ChangeIcon(EditDestinationPanel edit, Action<SelectIconDialogBox> steps, Func<Shown, DialogResult> other = null)
		{
			// Exceptions thrown by steps are caught on the UI thread, the dialog is closed, and
			// the exception is rethrown here once the dialog is gone, so a failed assertion inside
			// the dialog fails the test.
			Exception failed = null;
			Dialogs.Answer(shown =>
			{
				SelectIconDialogBox box = shown.Form as SelectIconDialogBox;
				if (box == null)
				{
					// Any other dialog is passed to other, or gets OK if none was given.
					return other == null ? DialogResult.OK : other(shown);
				}
				// Run after this answer, so that the steps may open dialogs of their own.
				box.BeginInvoke((MethodInvoker)(() =>
				{
					try
					{
						steps(box);
					}
					catch (Exception e)
					{
						failed = e;
						box.Close();
					}
				}));
				// None leaves the icon dialog open, so the queued steps can close it themselves
				// through OK or the catch above.
				return DialogResult.None;
			});
			UI.Click(UI.Field<Button>(edit, "_ChangeIconBtn"));
			Dialogs.Stop();
			if (failed != null)
			{
				throw failed;
			}
			// The label holds the path of the icon the editor now has.
			return UI.Field<Label>(edit, "lblEditDestIconLabel").Text;
		}

		private static void PickLibraryIcon(SelectIconDialogBox box, int index)
		{
			// index picks a library tile by its place among the group box's controls.
			UI.Click(UI.Field<Panel>(box, "_IconGroupBox").Controls[index]);
			UI.Click(UI.Field<Button>(box, "_OKBtn"));
		}

		/// <summary>A right click on a shortcut tile, then a click on the item of the menu it opens.</summary>
		private static void Menu(TabHost host, string tile, string item)
		{
			ShowDestinationPanel page = host.PageAs<ShowDestinationPanel>();
			// The tile is found by its name label; First throws if no tile has that name.
			Destination dest = UI.Field<DestinationList>(page, "destList").Cast<Destination>().First(d => d.lblDestinationName.Text == tile);
			ContextMenu menu = UI.Field<ContextMenu>(page, "_TextContextMenu");
			// Mono runs a loop until the menu closes; it is closed as a click beside it would.
			MethodInfo hide = typeof(ContextMenu).GetMethod("Hide", BindingFlags.Instance | BindingFlags.NonPublic);
			// The timer fires once after 300 ms on a pool thread, and BeginInvoke moves the hide
			// onto the page's thread, which is blocked in the menu's loop until then.
			using (new System.Threading.Timer(o => page.BeginInvoke((MethodInvoker)(() => hide.Invoke(menu, null))), null, 300, System.Threading.Timeout.Infinite))
			{
				Raise(dest.lblDestinationName, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
			}
			// The right click must have opened the menu on this tile's label.
			Assert.Same(dest.lblDestinationName, menu.SourceControl);
			// PerformClick runs the item's Click with the menu already closed; Pump lets what it
			// queues finish.
			UI.Field<MenuItem>(page, item).PerformClick();
			UI.Pump();
		}

		private static string Destinations
		{
			get { return Path.Combine(Env.UserDir, "Destinations.xml"); }
		}

		private static string Library(string name)
		{
			return Path.Combine(Env.BaseDir, "shared", "InstantShare", name);
		}

		private static string[] Addresses(string shortcut)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(Destinations);
			XmlNode node = doc.SelectSingleNode("//Destination[Destination_Name='" + shortcut + "']");
			// Null when no Destination has that name; an empty array when it has one but no
			// addresses.
			return node == null ? null : node.SelectNodes("Email_Addresses/Email_Address").Cast<XmlNode>().Select(n => n.InnerText).ToArray();
		}

		[Fact]
		public void CreatingAShortcutWritesItAndShowsItsTile()
		{
			Env.Reset();
			using (TabHost host = new TabHost(Env.Photo("a.jpg")).Activate())
			{
				EditDestinationPanel edit = OpenEditor(host);
				int fields = Fields(edit).Length;
				UI.Click(UI.Field<LinkLabel>(edit, "_AddMoreLabel"));
				// Add more must add exactly one address field.
				Assert.Equal(fields + 1, Fields(edit).Length);
				Fields(edit).Last().EmailAddressText = "ben@example.com";
				string icon = ChangeIcon(edit, box => PickLibraryIcon(box, 1));
				// Save puts its address into field 0, while the added last field keeps its own, so
				// the file lists the first address before the added one.
				Save(edit, "Family", "anna@example.com");

				Assert.Equal(new[] { "Family" }, StartTests.Tiles(host));
				Assert.Equal(new[] { "anna@example.com", "ben@example.com" }, Addresses("Family"));
				Assert.Equal(Library("diamond.png"), icon);
				Assert.Contains("<Path>" + icon + "</Path>", File.ReadAllText(Destinations));
				// After saving, the shortcuts page is shown again with this label.
				Assert.True(UI.Find<Label>(host.Page, "lblChooseServicefromLeft").Visible);
			}
		}

		[Fact]
		public void SaveRefusesABadShortcutWithItsMessageAndWritesNothing()
		{
			Env.Reset();
			StartTests.WriteShortcuts("Family");
			string before = File.ReadAllText(Destinations);
			using (TabHost host = new TabHost(Env.Photo("a.jpg")).Activate())
			{
				EditDestinationPanel edit = OpenEditor(host);
				// A refused save stays on the editor, sets the named error label to the text of
				// the given key, and leaves Destinations.xml unchanged byte for byte.
				Action<string, string, string, string> refused = (name, address, label, key) =>
				{
					Save(edit, name, address);
					Assert.Same(edit, host.Page);
					Assert.Equal(UI.Text(key), UI.Field<Label>(edit, label).Text);
					Assert.Equal(before, File.ReadAllText(Destinations));
				};
				// Without an icon the image error is given even when name and address are valid;
				// an icon is then picked so the later calls reach the name and address checks.
				refused("Friends", "anna@example.com", "_ImageLabelErrMsg", "Shrek-ErrorMissingImage");
				ChangeIcon(edit, box => PickLibraryIcon(box, 0));
				refused("", "anna@example.com", "_ShortcutNameLabelErrMsg", "Shrek-ErrorShortcutNameMissing");
				refused("Family", "anna@example.com", "_ShortcutNameLabelErrMsg", "Shrek-ErrorDuplicateNameMessage");
				// Each of these four characters inside a name is refused.
				foreach (string bad in new[] { "<", ">", "&", "%" })
				{
					refused("A" + bad + "B", "anna@example.com", "_ShortcutNameLabelErrMsg", "Shrek-ErrorShortcutNameInvalid");
				}
				// An empty address and an address with no dot after the @ give two different
				// messages.
				refused("Friends", "", "_AddressesLabelErrMsg", "Shrek-ErrorInvalidEmail2");
				refused("Friends", "anna@example", "_AddressesLabelErrMsg", "Shrek-ErrorInvalidEmail1");
			}
		}

		[Fact]
		public void ModifyFillsTheEditorAndSaveReplacesThatShortcut()
		{
			Env.Reset();
			StartTests.WriteShortcuts("Family", "Work");
			// Family's entry is rewritten to hold heart.png and two addresses, so the editor must
			// read its icon and both addresses from disk; if the searched text is not found,
			// Replace changes nothing and the asserts below fail.
			File.WriteAllText(Destinations, File.ReadAllText(Destinations).Replace("<Path></Path><Email_Addresses><Email_Address>family@example.com</Email_Address>",
				"<Path>" + Library("heart.png") + "</Path><Email_Addresses><Email_Address>anna@example.com</Email_Address><Email_Address>ben@example.com</Email_Address>"));
			using (TabHost host = new TabHost(Env.Photo("a.jpg")).Activate())
			{
				Menu(host, "Family", "_TextModifyMenu");
				EditDestinationPanel edit = host.PageAs<EditDestinationPanel>();
				Assert.Equal("Family", UI.Field<TextBox>(edit, "_ShortcutTextBox").Text);
				Assert.Equal(new[] { "anna@example.com", "ben@example.com" }, Fields(edit).Select(f => f.EmailAddressText));
				Assert.Equal(Library("heart.png"), UI.Field<Label>(edit, "lblEditDestIconLabel").Text);

				// A new name that another shortcut has is refused.
				string before = File.ReadAllText(Destinations);
				// Taking another shortcut's name is refused, while keeping Family, the name of the
				// shortcut being modified, is allowed below.
				Save(edit, "Work", "anna@example.com");
				Assert.Same(edit, host.Page);
				Assert.Equal(UI.Text("Shrek-ErrorDuplicateNameMessage"), UI.Field<Label>(edit, "_ShortcutNameLabelErrMsg").Text);
				Assert.Equal(before, File.ReadAllText(Destinations));

				// The saved addresses replace the old ones rather than adding to them, and the
				// other shortcut and the tile order stay as they were.
				Save(edit, "Family", "anna@example.com", "carl@example.com");
				Assert.Equal(new[] { "Family", "Work" }, StartTests.Tiles(host));
				Assert.Equal(new[] { "anna@example.com", "carl@example.com" }, Addresses("Family"));
				Assert.Equal(new[] { "work@example.com" }, Addresses("Work"));
			}
		}

		[Fact]
		public void DeleteAsksAndOnOkRemovesTheShortcut()
		{
			Env.Reset();
			StartTests.WriteShortcuts("Family", "Work");
			using (TabHost host = new TabHost(Env.Photo("a.jpg")).Activate())
			{
				// Cancel on the confirmation keeps the shortcut; OK then removes its tile and its
				// entry in the file.
				Dialogs.Answer(DialogResult.Cancel);
				Menu(host, "Family", "_TextDeleteMenu");
				Assert.Equal(UI.Text("Shrek-MessageDeleteDestConfirm"), Dialogs.Seen.Single().Text);
				Assert.Equal(new[] { "Family", "Work" }, StartTests.Tiles(host));

				Dialogs.Answer(DialogResult.OK);
				Menu(host, "Family", "_TextDeleteMenu");
				Assert.Equal(new[] { "Work" }, StartTests.Tiles(host));
				Assert.Null(Addresses("Family"));
				Assert.NotNull(Addresses("Work"));
			}
		}

		[Fact]
		public void TheIconDialogListsTheLibraryPreviewsAPickAndBrowsesToAPhoto()
		{
			Env.Reset();
			// A 400 by 400 photo, larger than the preview box on both sides.
			string photo = Env.Photo("big.png", 400, 400, ImageFormat.Png);
			string notImage = Path.Combine(Env.PhotoDir, "notes.jpg");
			File.WriteAllText(notImage, "not a picture");
			string browse = null;
			int tiles = 0;
			// These are set inside the dialog steps and asserted only after ChangeIcon returns
			// with the dialog closed.
			Size gridPreview = Size.Empty, photoPreview = Size.Empty;
			bool openAfterBadFile = false;
			using (TabHost host = new TabHost().Activate())
			{
				EditDestinationPanel edit = OpenEditor(host);
				string icon = ChangeIcon(edit, box =>
				{
					PictureBox preview = UI.Field<PictureBox>(box, "picPersonalizeImage");
					tiles = UI.Field<Panel>(box, "_IconGroupBox").Controls.Count;
					UI.Click(UI.Field<Panel>(box, "_IconGroupBox").Controls[2]);
					gridPreview = preview.Image.Size;
					// browse is read by the file dialog's answer below and set back to null there,
					// so later dialogs such as the error message get OK.
					browse = notImage;
					UI.Click(UI.Field<Button>(box, "_BrowseBtn"));
					// After the bad file and its message the icon dialog must still be open.
					openAfterBadFile = box.Visible;
					browse = photo;
					UI.Click(UI.Field<Button>(box, "_BrowseBtn"));
					photoPreview = preview.Image.Size;
					UI.Click(UI.Field<Button>(box, "_OKBtn"));
				}, shown =>
				{
					if (browse == null)
					{
						return DialogResult.OK;
					}
					// The file dialog: the path typed as its file name, then Open.
					UI.All(shown.Form).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.Text == "").Text = browse;
					UI.Click(UI.All(shown.Form).OfType<Button>().First(b => b.Text == "Open"));
					browse = null;
					return DialogResult.None;
				});
				// One tile for each file in the library folder.
				Assert.Equal(Directory.GetFiles(Path.Combine(Env.BaseDir, "shared", "InstantShare")).Length, tiles);
				Assert.NotEqual(Size.Empty, gridPreview);
				Assert.Contains(Dialogs.Seen, shown => shown.Text == UI.Text("Shrek-ErrorInvalidImageFormat"));
				Assert.True(openAfterBadFile);
				// A square photo larger than the preview box is fitted to it.
				Assert.True(photoPreview.Width <= 76 && photoPreview.Height <= 60, photoPreview.ToString());
				Assert.Equal(photo, icon);
			}
		}

		[Fact]
		public void ModifyAfterTheTermsShowsTheGenericIconWhenTheIconFileWasDeletedMeanwhile()
		{
			Env.Reset();
			string icon = Env.Photo("gone.jpg");
			StartTests.WriteShortcuts("Family");
			// The shortcut's icon is a photo that is deleted later, while the terms page is shown.
			File.WriteAllText(Destinations, File.ReadAllText(Destinations).Replace("<Path></Path>", "<Path>" + icon + "</Path>"));
			using (TabHost host = new TabHost(Env.Photo("a.jpg")).Activate())
			{
				string config = Path.Combine(Env.UserDir, "hpis_config.xml");
				// Turning dontShowTermsPage off makes Modify go through the terms page first.
				File.WriteAllText(config, File.ReadAllText(config).Replace("<dontShowTermsPage>true</dontShowTermsPage>", "<dontShowTermsPage>false</dontShowTermsPage>"));
				Menu(host, "Family", "_TextModifyMenu");
				TermsOfServices terms = host.PageAs<TermsOfServices>();
				File.Delete(icon);
				UI.Click(UI.Find<CheckBox>(terms, "_AgreeCheckBox"));
				UI.Find<ComboBox>(terms, "_SelectRegionCmbBox").SelectedItem = "Canada";
				// The services' refresh closes by itself; an error would be answered.
				Dialogs.Answer(shown => shown.Form is UpdateServices ? DialogResult.None : DialogResult.OK);
				UI.Click(UI.Find<Control>(terms, "_NextBtn"));
				Assert.True(UI.WaitFor(() => host.Page is EditDestinationPanel));
				Assert.Equal(new[] { typeof(UpdateServices) }, Dialogs.Seen.Select(shown => shown.Form.GetType()));
				EditDestinationPanel edit = host.PageAs<EditDestinationPanel>();
				Assert.Equal("Family", UI.Field<TextBox>(edit, "_ShortcutTextBox").Text);
				// With the icon file gone, the editor shows the _GenericIcon image object itself,
				// not a copy.
				Assert.Same(UI.Field<Image>(edit, "_GenericIcon"), UI.Field<PictureBox>(edit, "picEditDestinationIconImage").Image);
			}
		}

		[Fact]
		public void ABrokenLibraryImageGetsNoTileAndTheNextTilePicksItsOwnFile()
		{
			Env.Reset();
			string broken = Library("broken.png");
			// A file that is no picture is put into the library; index 0 must still give
			// circle.png, so the broken file gets no tile and the first tile carries its own path.
			File.WriteAllText(broken, "not a picture");
			try
			{
				using (TabHost host = new TabHost().Activate())
				{
					Assert.Equal(Library("circle.png"), ChangeIcon(OpenEditor(host), box => PickLibraryIcon(box, 0)));
				}
			}
			finally
			{
				// Deleted even on failure, so the tile count checked in another test stays right.
				File.Delete(broken);
			}
		}

		[Fact]
		public void TilesAndTheIconAreaTakeOnlyDroppedFilesAndAFileThatIsNoPictureGivesItsMessage()
		{
			Env.Reset();
			StartTests.WriteShortcuts("Family");
			string notImage = Path.Combine(Env.PhotoDir, "notes.jpg");
			File.WriteAllText(notImage, "not a picture");
			using (TabHost host = new TabHost(Env.Photo("a.jpg")).Activate())
			{
				Func<Control, DragEventArgs> dragText = control =>
				{
					// A text drag must give no effect on each part of a tile; only files are
					// taken.
					DragEventArgs drag = new DragEventArgs(new DataObject(DataFormats.Text, "some text"), 0, 5, 5, DragDropEffects.All, DragDropEffects.None);
					Raise(control, "OnDragEnter", drag);
					return drag;
				};
				Destination dest = UI.Field<DestinationList>(host.PageAs<ShowDestinationPanel>(), "destList").Cast<Destination>().Single();
				foreach (Control tilePart in new Control[] { dest.outerPanel, dest.picDestIcon, dest.lblDestinationName })
				{
					Assert.Equal(DragDropEffects.None, dragText(tilePart).Effect);
				}
				Dialogs.Answer(DialogResult.OK);
				// A dropped file that is no picture gives the format message and leaves the
				// shortcuts page in place.
				Raise(dest.picDestIcon, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { notImage }), 0, 5, 5, DragDropEffects.Copy, DragDropEffects.Copy));
				Assert.Equal(UI.Text("Shrek-ErrorInvalidImageFormat"), Dialogs.Seen.Single().Text);
				Assert.True(host.Page is ShowDestinationPanel);

				EditDestinationPanel edit = OpenEditor(host);
				PictureBox area = UI.Field<PictureBox>(edit, "picEditDestinationIconImage");
				Assert.Equal(DragDropEffects.None, dragText(area).Effect);
				Dialogs.Answer(DialogResult.OK);
				Raise(area, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { notImage }), 0, 5, 5, DragDropEffects.Copy, DragDropEffects.Copy));
				Assert.Equal(UI.Text("Shrek-ErrorInvalidImageFormat"), Dialogs.Seen.Single().Text);
				// After the refused drop the editor keeps the generic icon.
				Assert.Same(UI.Field<Image>(edit, "_GenericIcon"), area.Image);
			}
		}

		[Fact]
		public void TheAddressBookFillsTheAddressFieldsOrTellsItsError()
		{
			Env.Reset();
			string contacts = Path.Combine(Env.Root, "contacts.txt");
			try
			{
				using (TabHost host = new TabHost(Env.Photo("a.jpg")).Activate())
				using (TabHost compose = new TabHost(Env.Photo("b.jpg")).Activate("email"))
				{
					EditDestinationPanel edit = OpenEditor(host);
					SendEmailToDestination send = compose.PageAs<SendEmailToDestination>();
					// IS_CONTACTS_FILE points the address book at this text file; the finally
					// clears it for later tests.
					Environment.SetEnvironmentVariable("IS_CONTACTS_FILE", contacts);
					File.WriteAllText(contacts, "To: anna@example.com, ben@example.com\nCC: carl@example.com\nBCC: dora@example.com\n");
					UI.Click(UI.Field<Label>(edit, "_AddressBookLabel"));
					// To, CC and BCC addresses fill the editor's fields in that order, followed by
					// one empty field.
					Assert.Equal(new[] { "anna@example.com", "ben@example.com", "carl@example.com", "dora@example.com", "" }, Fields(edit).Select(f => f.EmailAddressText));
					UI.Click(UI.Field<Label>(send, "_AddressBookLabel"));
					// The compose page joins the same addresses with commas into its To box.
					Assert.Equal("anna@example.com,ben@example.com,carl@example.com,dora@example.com", UI.Field<TextBox>(send, "_ToTextBox").Text);

					// Each error of the address book, on both pages: its message, or none.
					foreach (string[] error in new[] { new[] { "", "Shrek-ErrorNoAddressBook" }, new[] { "80040066", "Shrek-ErrorDefaultNotSupported" },
						new[] { "80040067", null }, new[] { "800407D1", "Shrek-ErrorMAPI" }, new[] { "800407D2", "Shrek-ErrorUnknownABError" },
						new[] { "800407D3", null }, new[] { "80041234", "Shrek-ErrorUnknownABError" } })
					{
						Environment.SetEnvironmentVariable("IS_CONTACTS_FILE", error[0] == "" ? null : contacts);
						File.WriteAllText(contacts, "Error: 0x" + error[0]);
						foreach (Control page in new Control[] { edit, send })
						{
							Dialogs.Answer(DialogResult.OK);
							UI.Click(UI.Field<Label>(page, "_AddressBookLabel"));
							Assert.Equal(error[1] == null ? new string[0] : new[] { UI.Text(error[1]) }, Dialogs.Seen.Select(shown => shown.Text));
						}
					}
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("IS_CONTACTS_FILE", null);
			}
		}

		[Fact]
		public void ASavedAddressIsOfferedAsItIsTypedAndTerminateKeepsIt()
		{
			Env.Reset();
			using (TabHost host = new TabHost(Env.Photo("a.jpg")).Activate())
			{
				EditDestinationPanel edit = OpenEditor(host);
				ChangeIcon(edit, box => PickLibraryIcon(box, 0));
				Save(edit, "Zoe", "zoe@example.com");

				edit = OpenEditor(host);
				TextBox field = Fields(edit)[1].txtCrtDestEmailAdd1;
				EmailAutoFill list = UI.Field<EmailAutoFill>(edit, "_EmailAutoFill");
				field.AppendText("zo");
				UI.Pump();
				Assert.True(list.Visible);
				Assert.Equal(new[] { "zoe@example.com" }, list.Items.Cast<string>());
				// Enter accepts the offered address into the field.
				Raise(field, "OnKeyPress", new KeyPressEventArgs('\r'));
				Assert.Equal("zoe@example.com", field.Text);
				// Terminate writes the typed addresses to hpis_email.xml, which is read after the
				// tab is disposed.
				host.Tab.Terminate();
			}
			Assert.Contains("<EmailAddress>zoe@example.com</EmailAddress>", File.ReadAllText(Path.Combine(Env.UserDir, "hpis_email.xml")));

			// A new tab loads the addresses again; the compose page offers them too.
			EmailAddressCacheHandler._EmailList.Clear();
			using (TabHost host = new TabHost(Env.Photo("a.jpg")).Activate("email"))
			{
				SendEmailToDestination send = host.PageAs<SendEmailToDestination>();
				TextBox to = UI.Field<TextBox>(send, "_ToTextBox");
				to.Clear();
				to.AppendText("zo");
				UI.Pump();
				Assert.Equal(new[] { "zoe@example.com" }, UI.Field<EmailAutoFill>(send, "_EmailAutoFill").Items.Cast<string>());
				Raise(to, "OnKeyPress", new KeyPressEventArgs('\r'));
				// The compose page accepts the address with a trailing comma for the next one.
				Assert.Equal("zoe@example.com,", to.Text);
			}
		}

		/// <summary>The argument of the tour player started from this run, which is then ended.</summary>
		private static string TourPlayed()
		{
			string[] args = null;
			UI.WaitFor(() =>
			{
				// Each numeric /proc entry's cmdline is split on NUL; a match needs at least three
				// parts, with a Flashpla.exe under BaseDir as the second, and is killed so it
				// won't outlive the test.
				foreach (string dir in Directory.GetDirectories("/proc"))
				{
					int pid = 0;
					string[] found = null;
					try
					{
						found = int.TryParse(Path.GetFileName(dir), out pid) ? File.ReadAllText(dir + "/cmdline").Split('\0') : null;
					}
					catch (IOException)
					{
					}
					if (found != null && found.Length > 2 && found[1].StartsWith(Env.BaseDir) && found[1].EndsWith("Flashpla.exe"))
					{
						Process.GetProcessById(pid).Kill();
						args = found;
					}
				}
				return args != null;
			});
			Assert.NotNull(args);
			// The third part is the tour file; backslashes become this system's separator and the
			// path is made full to compare with Path.Combine.
			return Path.GetFullPath(args[2].Replace('\\', Path.DirectorySeparatorChar));
		}

		[Fact]
		public void TheTourLinksStartThePlayerWithTheTourFile()
		{
			Env.Reset();
			string tour = Path.Combine(Env.BaseDir, "help", "flash", "hpistour.swf");
			using (TabHost host = new TabHost(Env.Photo("a.jpg")).Activate())
			{
				LinkClick(host.Page, "_TourLink");
				Assert.Equal(tour, TourPlayed());
				EditDestinationPanel edit = OpenEditor(host);
				LinkClick(edit, "_TourLink");
				Assert.Equal(tour, TourPlayed());
			}
		}
	}
}
