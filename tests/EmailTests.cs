/*
 * Drives the sharing tab's e-mail flow through a TabHost window, the way a user would. Each test
 * arms Dialogs.Answer, fills the compose page's boxes and clicks send, then polls the server's job
 * status XML and the .eml files in the mail pickup folder until the job is Complete. Protected
 * Control events are raised by reflection, and messages are pumped so that handlers and timers run
 * on the test thread. Every test starts with Env.Reset. Tests that queue a job without starting it
 * end by letting the job thread run and waiting for that job's mail, so no pending job is left for
 * the next test.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using IXVEVO.CUE.Gallery.ImageManager;
using IXVEVO.CUE.Gallery.InstantShare;
using IXVEVO.InstantShare;
using Xunit;

namespace InstantShare.Tests
{
	public class EmailTests
	{
		/// <summary>
		/// Control's On* methods are protected, so reflection invokes the named one. The pump
		/// afterwards lets anything posted to the message queue run before the caller checks the
		/// result.
		/// </summary>
		private static void Raise(Control control, string method, EventArgs args)
		{
			typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args });
			UI.Pump();
		}

		/// <summary>A left click on the shortcut's picture.</summary>
		private static SendEmailToDestination ClickShortcut(TabHost host, string name)
		{
			// Finds the shortcut tile by its label text. First throws when no tile has that name,
			// which fails the test.
			Destination dest = UI.Field<DestinationList>(host.PageAs<ShowDestinationPanel>(), "destList").Cast<Destination>().First(d => d.lblDestinationName.Text == name);
			// A left mouse-down on the icon opens the compose page. The 5,5 point lies inside the
			// picture.
			Raise(dest.picDestIcon, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
			// PageAs throws unless the work area now shows the compose page.
			return host.PageAs<SendEmailToDestination>();
		}

		private static SubTrayImage[] Attached(SendEmailToDestination page)
		{
			// Returns a snapshot of the tiles, so callers fetch it again after a tile is removed.
			return UI.Field<SubTrayImageList>(page, "SubTrayList").Cast<SubTrayImage>().ToArray();
		}

		private static void Send(SendEmailToDestination page, string to, string subject)
		{
			UI.Find<TextBox>(page, "_ToTextBox").Text = to;
			// The sender address also ends up on the mail's To line, after the typed addresses.
			UI.Find<TextBox>(page, "_FromTextBox").Text = "me@example.net";
			UI.Find<TextBox>(page, "_SubjectTextBox").Text = subject;
			// Any modal dialog opened during the send is answered by the Dialogs timer inside its
			// modal loop. Arm Dialogs.Answer before calling this, or such a dialog stays open.
			UI.Click(UI.Find<Control>(page, "_SendBtn"));
		}

		/// <summary>The delivered e-mail with the subject, once its job is complete.</summary>
		private static string Mail(string subject)
		{
			string found = null;
			// Polls until the job is Complete and an .eml with this exact Subject header exists.
			// found is set inside the condition, so it holds the mail text when the wait succeeds.
			// The trailing CRLF stops a longer subject from matching. The wait gives up after
			// WaitFor's default 10 seconds.
			Assert.True(UI.WaitFor(() => Status(subject) == "Complete" && (found = Directory.GetFiles(Env.MailDir, "*.eml")
				.Select(File.ReadAllText).FirstOrDefault(m => m.Contains("Subject: " + subject + "\r\n"))) != null), "no e-mail " + subject);
			return found;
		}

		private static string Status(string subject)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(InstantShareServerAPI.Instance().JobStatus());
			// The tests compare job IDs to subjects. Last picks the newest job when a subject
			// repeats, and it throws when no job has that ID.
			return doc.SelectNodes("//Job").Cast<XmlNode>().Last(j => j["ID"].InnerText == subject)["Status"].InnerText;
		}

		[Fact]
		public void ShortcutSendsTheTrayPhotosToEveryAddressWithTheirCaptions()
		{
			Env.Reset();
			StartTests.WriteShortcuts("Family");
			using (TabHost host = new TabHost(Env.Photo("a.jpg"), Env.Photo("b.jpg")).Activate())
			{
				SendEmailToDestination page = ClickShortcut(host, "Family");
				Assert.Equal("family@example.com", UI.Find<TextBox>(page, "_ToTextBox").Text);
				SubTrayImage[] tiles = Attached(page);
				Assert.Equal(new[] { "a.jpg", "b.jpg" }, tiles.Select(t => Path.GetFileName(t.fileName)));
				// Thumbnails arrive later, so the test waits for every tile to have one before
				// editing a caption.
				Assert.True(UI.WaitFor(() => tiles.All(t => t.picImage.Image != null)));
				tiles[0].lblImageName.Text = "On the beach";
				// This one OK answer covers the confirmation shown after sending.
				Dialogs.Answer(DialogResult.OK);
				Send(page, "family@example.com, friend@example.org", "Holiday");

				// Single checks that exactly one modal dialog appeared since Answer cleared the
				// list.
				Assert.IsType<EmailSentConfirmation>(Dialogs.Seen.Single().Form);
				// After sending, the work area returns to the destination page.
				host.PageAs<ShowDestinationPanel>();
				string mail = Mail("Holiday");
				Assert.Contains("To: family@example.com, friend@example.org, me@example.net\r\n", mail);
				Assert.Contains("filename=a.jpg", mail);
				Assert.Contains("filename=b.jpg", mail);
				Assert.Contains("<li><b>a.jpg</b>: On the beach</li>", mail);
				// The typed caption is also written to the photo's image data.
				Assert.Equal("On the beach", ImageManager.GetImageData(ImageManager.ImageTagRead.Caption, ImageManager.GetImageID(tiles[0].fileName)));
			}
		}

		[Fact]
		public void SendRefusesMissingAddressesBadAddressesBadCaptionsAndNoPhotos()
		{
			Env.Reset();
			using (TabHost host = new TabHost(Env.Photo("a.jpg")).Activate("email"))
			{
				SendEmailToDestination page = host.PageAs<SendEmailToDestination>();
				Label toError = UI.Find<Label>(page, "_ToLabelErrMsg");
				Dialogs.Answer(DialogResult.OK);
				Send(page, "", "Refused");
				// An empty To box gives this label error, not a dialog.
				Assert.Equal(UI.Text("Shrek-ErrorInvalidEmail2"), toError.Text);
				Send(page, "friend@example", "Refused");
				// An address with no dot after the at sign gives the other label message. Seen
				// stays empty because both errors appear only in the label.
				Assert.Equal(UI.Text("Shrek-ErrorInvalidEmail1"), toError.Text);
				Assert.Empty(Dialogs.Seen);

				Attached(page)[0].lblImageName.Text = "Tom & Jerry";
				Send(page, "friend@example.org", "Refused");
				// A caption containing an ampersand is refused with a dialog. The To label is
				// cleared because the address now passes.
				Assert.Equal(UI.Text("Shrek-ErrorCaptionInvalid"), Dialogs.Seen.Single().Text);
				Assert.Equal("", toError.Text);

				// The tile's close button removes the photo.
				Raise(Attached(page)[0].picImage, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0));
				// Raised after the hover above, as a user would do it.
				Raise(UI.Field<Control>(page, "CloseLabel"), "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
				Assert.Empty(Attached(page));
				Send(page, "friend@example.org", "Refused");
				// With no photos left, sending shows NoImagesSelectedDialog, stays on the compose
				// page and queues no job.
				Assert.IsType<NoImagesSelectedDialog>(Dialogs.Seen.Last().Form);
				host.PageAs<SendEmailToDestination>();
				Assert.DoesNotContain("<ID>Refused</ID>", InstantShareServerAPI.Instance().JobStatus());
			}
		}

		[Fact]
		public void ADroppedPhotoIsSentAloneAndTheNextComposeShowsTheTray()
		{
			Env.Reset();
			StartTests.WriteShortcuts("Family");
			string dropped = Env.Photo("dropped.jpg");
			using (TabHost host = new TabHost(Env.Photo("a.jpg"), Env.Photo("b.jpg")).Activate())
			{
				Destination dest = UI.Field<DestinationList>(host.PageAs<ShowDestinationPanel>(), "destList").Cast<Destination>().Single();
				// Dropping a file on the shortcut icon opens the compose page with only that file
				// attached.
				Raise(dest.picDestIcon, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { dropped }), 0, 5, 5, DragDropEffects.Copy, DragDropEffects.Copy));
				SendEmailToDestination page = host.PageAs<SendEmailToDestination>();
				Assert.Equal(new[] { dropped }, Attached(page).Select(t => t.fileName));
				Dialogs.Answer(DialogResult.OK);
				Send(page, "family@example.com", "Dropped");
				string mail = Mail("Dropped");
				Assert.Contains("filename=dropped.jpg", mail);
				Assert.DoesNotContain("filename=a.jpg", mail);

				page = ClickShortcut(host, "Family");
				// The dropped file does not stay: the next compose shows the tray photos again.
				Assert.Equal(new[] { "a.jpg", "b.jpg" }, Attached(page).Select(t => Path.GetFileName(t.fileName)));
			}
		}

		[Fact]
		public void PhotosFailingTheChecksAreLeftOutWithTheirMessagesAndOthersConvertedToJpeg()
		{
			Env.Reset();
			string big = Env.Photo("big.jpg");
			using (FileStream stream = File.OpenWrite(big))
			{
				// Grows the JPEG to 10000001 bytes and keeps its header.
				stream.SetLength(10000001);
			}
			File.WriteAllText(Path.Combine(Env.PhotoDir, "notes.txt"), "not a photo");
			File.WriteAllText(Path.Combine(Env.PhotoDir, "empty.jpg"), "");
			// Armed before the host is built, because the file checks run during Activate and show
			// their dialogs then.
			Dialogs.Answer(DialogResult.OK);
			using (TabHost host = new TabHost(Env.Photo("good.jpg"), Path.Combine(Env.PhotoDir, "notes.txt"), big,
				Path.Combine(Env.PhotoDir, "empty.jpg"), Env.Photo("pic.bmp", 64, 48, ImageFormat.Bmp)).Activate("email"))
			{
				// One message per rejected file, in tray order: notes.txt, big.jpg, empty.jpg.
				// good.jpg and pic.bmp raise none.
				string[] messages = { UI.Text("Shrek-ErrorInvalidImageFormat"), string.Format(UI.Text("Shrek-MessagePhotoTooBig"), 10), UI.Text("upload.error.451") };
				Assert.Equal(messages.Length, Dialogs.Seen.Count);
				for (int i = 0; i < messages.Length; i++)
				{
					// Each dialog has more text after the message, hence StartsWith with a
					// newline.
					Assert.StartsWith(messages[i] + "\n", Dialogs.Seen[i].Text);
				}
				string converted = Path.Combine(Env.UserDir, "hpqistmp", "pic.bmp.jpg");
				// The BMP is replaced by a JPEG copy in the user folder. Backslashes are swapped
				// so paths compare with either separator.
				Assert.Equal(new[] { Path.Combine(Env.PhotoDir, "good.jpg"), converted }, Attached(host.PageAs<SendEmailToDestination>()).Select(t => t.fileName.Replace('\\', '/')));
				using (System.Drawing.Image image = System.Drawing.Image.FromFile(converted))
				{
					// RawFormat shows the content is JPEG, not just the file name.
					Assert.Equal(ImageFormat.Jpeg, image.RawFormat);
				}
			}
		}

		[Fact]
		public void CaptionsStayWithTheirPhotosAfterARejectedFileAndARemovedPhoto()
		{
			Env.Reset();
			File.WriteAllText(Path.Combine(Env.PhotoDir, "notes.txt"), "not a photo");
			string a = Env.Photo("kept-a.jpg");
			string b = Env.Photo("kept-b.jpg");
			ImageManager.SetImageData(ImageManager.ImageTagModify.Caption, ImageManager.GetImageID(b), "Bee");
			Dialogs.Answer(DialogResult.OK);
			using (TabHost host = new TabHost(Path.Combine(Env.PhotoDir, "notes.txt"), a, b).Activate("email"))
			{
				SendEmailToDestination page = host.PageAs<SendEmailToDestination>();
				// The rejected notes.txt does not shift captions. The first tile shows the
				// placeholder, and the second shows the caption already stored for kept-b.jpg.
				Assert.Equal(new[] { UI.Text("Shrek-LabelAddCaption"), "Bee" }, Attached(page).Select(t => t.lblImageName.Text));

				// The first photo is removed; the caption typed on the other one is saved to it.
				Raise(Attached(page)[0].picImage, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0));
				Raise(UI.Field<Control>(page, "CloseLabel"), "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
				Attached(page).Single().lblImageName.Text = "Bee again";
				Send(page, "family@example.com", "Captions");
				Mail("Captions");
				Assert.Equal("Bee again", ImageManager.GetImageData(ImageManager.ImageTagRead.Caption, ImageManager.GetImageID(b)));
				// The removed photo got no caption, so the read returns null.
				Assert.Null(ImageManager.GetImageData(ImageManager.ImageTagRead.Caption, ImageManager.GetImageID(a)));
			}
		}

		[Fact]
		public void ClosingTheOutboxStopsItsPolling()
		{
			Env.Reset();
			using (TabHost host = new TabHost().Activate())
			{
				QueueWithoutStarting("Waiting while closed");
				try
				{
					// The outbox form opens modeless, so the test continues and finds it in
					// OpenForms.
					UI.Click(UI.Field<Control>(UI.Field<HeaderPanel>(host.PageAs<ShowDestinationPanel>(), "_HeaderPanel"), "_EmailOutbox"));
					Application.OpenForms.OfType<EmailStatus>().Single().Close();
					// Pumps 3.5 seconds so any timer left by the closed window gets to run. The
					// job must still be Queued afterwards.
					UI.Pump(3500);
					Assert.Equal("Queued", Status("Waiting while closed"));
				}
				finally
				{
					// Starts the job thread so the queued job is delivered before the next test.
					InstantShareServerAPI.Instance().RestartJobThread();
					Mail("Waiting while closed");
				}
			}
		}

		[Fact]
		public void TheOutboxListsSentAndFailedJobsAndRetrySendsTheFailedOne()
		{
			Env.Reset();
			StartTests.WriteShortcuts("Family");
			// The folder must exist so it can be moved away below.
			Directory.CreateDirectory(Env.MailDir);
			using (TabHost host = new TabHost(Env.Photo("a.jpg")).Activate())
			{
				Dialogs.Answer(DialogResult.OK);
				Send(ClickShortcut(host, "Family"), "family@example.com", "Outbox sent");
				Mail("Outbox sent");
				// The pickup directory cannot be reached: the next delivery fails.
				Directory.Move(Env.MailDir, Env.MailDir + ".away");
				// A file at the folder's path takes its place, so the next delivery fails.
				File.WriteAllText(Env.MailDir, "");
				try
				{
					Send(ClickShortcut(host, "Family"), "family@example.com", "Outbox failed");
					// The failure is reported later, by a dialog with this title.
					Assert.True(UI.WaitFor(() => Dialogs.Seen.Any(s => s.Title == UI.Text("Shrek-LabelISEmail"))));
					Assert.Equal(UI.Text("Shrek-ErrorEmailSend"), Dialogs.Seen.Last().Text);
				}
				finally
				{
					File.Delete(Env.MailDir);
					Directory.Move(Env.MailDir + ".away", Env.MailDir);
				}

				UI.Click(UI.Field<Control>(UI.Field<HeaderPanel>(host.PageAs<ShowDestinationPanel>(), "_HeaderPanel"), "_EmailOutbox"));
				EmailStatus outbox = Application.OpenForms.OfType<EmailStatus>().Single();
				try
				{
					// For each subject label that matches, takes the status row at the same index.
					// That row reads Retry when its button is visible, otherwise its status text.
					// Matches are joined with bars, so a repeated subject shows up as two entries.
					Func<string, string> row = subject => string.Join("|", UI.Field<SentEmailSubjectList>(outbox, "sentEmailSubList").Cast<SentEmailSubject>()
						.Select((s, i) => s.SendEmailMsgLabel.Text.Trim() != subject ? null : UI.Field<SentEmailStatusList>(outbox, "sentEmailStatList")[i])
						.Where(s => s != null).Select(s => s.btnRetry.Visible ? "Retry" : s.SendEmailStatusLabel.Text));
					Assert.Equal(UI.Text("Shrek-LabelSuccess"), row("Outbox sent"));
					Assert.Equal("Retry", row("Outbox failed"));
					Control retry = UI.Field<SentEmailStatusList>(outbox, "sentEmailStatList").Cast<SentEmailStatusText>().Last(s => s.btnRetry.Visible).btnRetry;
					UI.Click(retry);
					// The click disposes the retry button.
					Assert.True(retry.IsDisposed);
					Mail("Outbox failed");
					Assert.True(UI.WaitFor(() => row("Outbox failed") == UI.Text("Shrek-LabelSuccess")));
				}
				finally
				{
					outbox.Close();
				}
			}
		}

		/// <summary>Raises the server's error event as the server does.</summary>
		private static void ServerError(HPISErrorEventArgs.ErrorType error)
		{
			// RaiseError is non-public. Invoking it fires the server's error event with the given
			// type.
			typeof(InstantShareServerAPI).GetMethod("RaiseError", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(InstantShareServerAPI.Instance(), new object[] { error });
		}

		private static void QueueWithoutStarting(string subject)
		{
			ServicePhotoShare share = new ServicePhotoShare();
			share.From = "me@example.net";
			share.To = "family@example.com";
			share.Subject = subject;
			// Queues a one-file job. Its callers later run it with RestartJobThread or a Retry
			// answer.
			InstantShareServerAPI.Instance().QueueJob(share, "<FileList><FileProperties><FileName>" + Env.Photo("q.jpg") + "</FileName></FileProperties></FileList>", false);
		}

		[Fact]
		public void NoConnectionWhileAJobIsPendingOffersRetryWhichRestartsTheJobThread()
		{
			Env.Reset();
			using (TabHost host = new TabHost().Activate())
			{
				QueueWithoutStarting("Waiting");
				Dialogs.Answer(DialogResult.Cancel);
				ServerError(HPISErrorEventArgs.ErrorType.NoConnection);
				Assert.True(UI.WaitFor(() => Dialogs.Seen.Count == 1));
				Assert.Equal(UI.Text("GoOnlineHeader"), Dialogs.Seen[0].Title);
				UI.Pump(500);
				// Cancelling the go-online dialog leaves the job queued.
				Assert.Equal("Queued", Status("Waiting"));

				// A Retry answer restarts the job thread, so the waiting job is delivered.
				Dialogs.Answer(DialogResult.Retry);
				ServerError(HPISErrorEventArgs.ErrorType.NoConnection);
				Mail("Waiting");
			}
		}

		[Fact]
		public void ClosingAsksWhileAJobIsPendingAndTerminateSavesTheAddressesAndDeletesTheTempFiles()
		{
			Env.Reset();
			using (TabHost host = new TabHost(Env.Photo("pic.bmp", 64, 48, ImageFormat.Bmp)).Activate("email"))
			{
				Dialogs.Answer(DialogResult.OK);
				// The double space after the comma is dropped. The cache holds the trimmed
				// address.
				Send(host.PageAs<SendEmailToDestination>(), "family@example.com,  friend@example.org", "Closing");
				Mail("Closing");
				Assert.True(host.Tab.OkToTerminate());
				// With nothing pending, terminating asks nothing. Seen still holds only the send
				// confirmation.
				Assert.Single(Dialogs.Seen);

				QueueWithoutStarting("Pending at close");
				try
				{
					Dialogs.Answer(DialogResult.Cancel);
					// With a job pending, Cancel on ClosingGalleryError refuses termination, and
					// OK allows it.
					Assert.False(host.Tab.OkToTerminate());
					Assert.IsType<ClosingGalleryError>(Dialogs.Seen.Single().Form);
					Dialogs.Answer(DialogResult.OK);
					Assert.True(host.Tab.OkToTerminate());
				}
				finally
				{
					InstantShareServerAPI.Instance().RestartJobThread();
					Mail("Pending at close");
				}

				string converted = Path.Combine(Env.UserDir, "hpqistmp", "pic.bmp.jpg");
				Assert.Contains(converted, ImageManager.GetRecentlyUsed().Select(p => p.Replace('\\', '/')));
				host.Tab.Terminate();
				// A second Terminate after the temp files are gone must not throw.
				host.Tab.Terminate();
				Assert.False(Directory.Exists(Path.Combine(Env.UserDir, "hpqistmp")));
				// Terminate removes the converted copies both from disk and from the recently-used
				// list.
				Assert.DoesNotContain(converted, ImageManager.GetRecentlyUsed().Select(p => p.Replace('\\', '/')));
				XmlDocument cache = new XmlDocument();
				cache.Load(Path.Combine(Env.UserDir, "hpis_email.xml"));
				// The addresses are saved in the order typed.
				Assert.Equal(new[] { "family@example.com", "friend@example.org" }, cache.SelectNodes("//EmailAddress").Cast<XmlNode>().Select(n => n.InnerText));
				// The static in-memory list holds them too.
				Assert.Contains("friend@example.org", EmailAddressCacheHandler._EmailList.Cast<string>());
			}
		}

		[Fact]
		public void StayingOpenWhileAJobIsPendingKeepsTheServicePagesWorking()
		{
			Env.Reset();
			using (TabHost host = new TabHost(Env.Photo("stay.jpg")).Activate())
			{
				QueueWithoutStarting("Staying open");
				try
				{
					Dialogs.Answer(DialogResult.Cancel);
					Assert.False(host.Tab.OkToTerminate());
				}
				finally
				{
					InstantShareServerAPI.Instance().RestartJobThread();
					Mail("Staying open");
				}
				// After the tab stays open, the service page for serviceType=1 still loads, and
				// its Cancel link returns to the destination page.
				host.Activate("serviceType=1");
				Assert.StartsWith("Order prints", OnlineTests.ServicePage(host, "stay.jpg: received"));
				OnlineTests.ClickLink(host.Page, "Cancel");
				Assert.True(UI.WaitFor(() => host.Page is ShowDestinationPanel));
			}
		}

		[Fact]
		public void DontShowAgainTurnsTheSentConfirmationOff()
		{
			Env.Reset();
			StartTests.WriteShortcuts("Family");
			using (TabHost host = new TabHost(Env.Photo("a.jpg")).Activate())
			{
				Dialogs.Answer(shown =>
				{
					// The reply ticks the dialog's checkbox before answering OK.
					UI.Find<CheckBox>(shown.Form, "_EmailConfirmCheckbox").Checked = true;
					return DialogResult.OK;
				});
				Send(ClickShortcut(host, "Family"), "family@example.com", "Confirmed once");
				Assert.IsType<EmailSentConfirmation>(Dialogs.Seen.Single().Form);
				Dialogs.Answer(DialogResult.OK);
				Send(ClickShortcut(host, "Family"), "family@example.com", "Not confirmed");
				Mail("Not confirmed");
				// Once turned off, the confirmation is not shown for the next send.
				Assert.Empty(Dialogs.Seen);
			}
		}

		[Fact]
		public void DontShowAgainWorksWithAConfigWithoutPreferences()
		{
			Env.Reset();
			string file = Path.Combine(Env.UserDir, "hpis_config.xml");
			XmlDocument config = new XmlDocument();
			config.Load(file);
			// Removes the Preferences node before the tab reads the config.
			config.DocumentElement.RemoveChild(config.SelectSingleNode("//Preferences"));
			config.Save(file);
			using (TabHost host = new TabHost(Env.Photo("a.jpg")).Activate("email"))
			{
				Dialogs.Answer(shown =>
				{
					UI.Find<CheckBox>(shown.Form, "_EmailConfirmCheckbox").Checked = true;
					return DialogResult.OK;
				});
				Send(host.PageAs<SendEmailToDestination>(), "family@example.com", "Confirmed without preferences");
				Mail("Confirmed without preferences");
				config.Load(file);
				// Turning the confirmation off recreates Preferences with DisplayEmailConfirmation
				// False and an empty Region.
				Assert.Equal("False", config.SelectSingleNode("//Preferences/DisplayEmailConfirmation").InnerText);
				Assert.Equal("", config.SelectSingleNode("//Preferences/Region").InnerText);
			}
		}
	}
}
