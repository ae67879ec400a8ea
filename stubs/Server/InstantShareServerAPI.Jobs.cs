// Stand-in for the sharing server's client, InstantShareServerAPI (small working replacement).
// This part: the e-mail job queue, worked by a job thread that delivers each e-mail with its
// photos through System.Net.Mail to the pickup directory (IS_MAIL_PICKUP_DIR), and the job status.
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;

namespace IXVEVO.InstantShare
{
	public partial class InstantShareServerAPI
	{
		#region Jobs

		/// <summary>
		/// One queued e-mail. Files holds a (FileName, Caption) pair per photo, or null when the
		/// file list could not be read.
		/// </summary>
		private class EmailJob
		{
			public Guid JobID;
			public ServicePhotoShare Share;
			public ArrayList Files;
			public string Status = "Queued";
			public int ImagesCurrentNum;
			public DateTime Started;
		}

		// Every job of this run, in queue order; the jobs live as long as the program.
		private ArrayList _Jobs = new ArrayList();
		private Queue _PendingJobs = new Queue();
		private Thread _JobThread;

		/// <summary>
		/// Queues an e-mail with the photos of a FileList XML
		/// (&lt;FileList&gt;&lt;FileProperties&gt;&lt;FileName/&gt;&lt;Caption/&gt;...&lt;/FileProperties&gt;...&lt;/FileList&gt;).
		/// When startNow is true the job thread is started if it isn't running; otherwise the job
		/// stays Queued until RestartJobThread.
		/// </summary>
		public Guid QueueJob(ServicePhotoShare job, string fileListXml, bool startNow)
		{
			Trace.WriteLine("InstantShareServerAPI:  QueueJob");
			EmailJob emailJob = new EmailJob();
			emailJob.JobID = Guid.NewGuid();
			emailJob.Share = job;
			emailJob.Files = ReadFileList(fileListXml);
			lock (_Lock)
			{
				_Jobs.Add(emailJob);
				_PendingJobs.Enqueue(emailJob);
			}
			if (startNow)
			{
				RestartJobThread();
			}
			return emailJob.JobID;
		}

		private static ArrayList ReadFileList(string fileListXml)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(fileListXml);
				ArrayList files = new ArrayList();
				foreach (XmlNode node in doc.SelectNodes("descendant::FileProperties"))
				{
					XmlNode name = node.SelectSingleNode("FileName");
					XmlNode caption = node.SelectSingleNode("Caption");
					if (name != null)
					{
						files.Add(new string[] {name.InnerText, caption == null ? "" : caption.InnerText});
					}
				}
				return files;
			}
			catch (Exception e)
			{
				Trace.WriteLine("InstantShareServerAPI:  ReadFileList failed:  " + e.Message);
				return null;
			}
		}

		/// <summary>
		/// Puts a failed job back in the queue.
		/// </summary>
		public void RetryJob(Guid jobID)
		{
			Trace.WriteLine("InstantShareServerAPI:  RetryJob " + jobID.ToString());
			lock (_Lock)
			{
				foreach (EmailJob job in _Jobs)
				{
					if (job.JobID == jobID && job.Status == "Failed")
					{
						job.Status = "Queued";
						job.ImagesCurrentNum = 0;
						_PendingJobs.Enqueue(job);
					}
				}
			}
			RestartJobThread();
		}

		/// <summary>
		/// Starts the job thread if it is not running.
		/// </summary>
		public void RestartJobThread()
		{
			lock (_Lock)
			{
				if (_JobThread == null)
				{
					Trace.WriteLine("InstantShareServerAPI:  RestartJobThread, starting");
					_JobThread = new Thread(new ThreadStart(JobThread));
					_JobThread.IsBackground = true;
					_JobThread.Start();
				}
			}
		}

		/// <summary>
		/// Works through the queue and ends when it is empty; a job queued later waits (Queued)
		/// until RestartJobThread is called.
		/// </summary>
		private void JobThread()
		{
			while (true)
			{
				EmailJob job;
				lock (_Lock)
				{
					if (_PendingJobs.Count == 0)
					{
						_JobThread = null;
						return;
					}
					job = (EmailJob)_PendingJobs.Dequeue();
					job.Status = "Uploading";
					job.Started = DateTime.Now;
				}

				bool sent = false;
				try
				{
					SendEmail(job);
					sent = true;
				}
				catch (Exception e)
				{
					Trace.WriteLine("InstantShareServerAPI:  JobThread, job " + job.JobID.ToString() + " failed:  " + e.Message);
				}

				lock (_Lock)
				{
					job.Status = sent ? "Complete" : "Failed";
				}
				if (!sent)
				{
					RaiseError(HPISErrorEventArgs.ErrorType.SendEmail);
				}
			}
		}

		/// <summary>
		/// Builds the e-mail (photos attached, captions in the body) and drops it in the pickup
		/// directory. Throws when a photo is missing or the delivery fails.
		/// </summary>
		private void SendEmail(EmailJob job)
		{
			if (job.Files == null)
			{
				throw new InvalidOperationException("The file list could not be read.");
			}
			ServicePhotoShare share = job.Share;
			bool html = string.Compare(share.EmailStyle, "html", true) == 0;
			using (MailMessage mail = new MailMessage())
			{
				mail.From = new MailAddress(share.From);
				foreach (string address in share.To.Split(new char[] {',', ';'}))
				{
					if (address.Trim() != "")
					{
						mail.To.Add(new MailAddress(address.Trim()));
					}
				}
				mail.Subject = share.Subject;
				mail.IsBodyHtml = html;

				StringBuilder body = new StringBuilder();
				body.Append(html ? "<html><body><p>" + HtmlText(share.Message) + "</p>\n<ul>\n" : share.Message + "\n\n");
				foreach (string[] file in job.Files)
				{
					if (!File.Exists(file[0]))
					{
						throw new FileNotFoundException("Photo not found: " + file[0]);
					}
					mail.Attachments.Add(new Attachment(file[0]));
					string name = Path.GetFileName(file[0].Replace('\\', '/'));
					if (html)
					{
						body.Append("<li><b>" + HttpUtility.HtmlEncode(name) + "</b>" + (file[1] == "" ? "" : ": " + HtmlText(file[1])) + "</li>\n");
					}
					else
					{
						body.Append(name + (file[1] == "" ? "" : ": " + file[1]) + "\n");
					}
					lock (_Lock)
					{
						job.ImagesCurrentNum++;
					}
				}
				if (html)
				{
					body.Append("</ul>\n</body></html>\n");
				}
				mail.Body = body.ToString();

				string pickupDir = Path.GetFullPath(_PickupDir);
				Directory.CreateDirectory(pickupDir);
				SmtpClient client = new SmtpClient();
				client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
				client.PickupDirectoryLocation = pickupDir;
				client.Send(mail);
			}
		}

		private static string HtmlText(string text)
		{
			return HttpUtility.HtmlEncode(text == null ? "" : text).Replace("\r\n", "\n").Replace("\n", "<br>\n");
		}

		/// <summary>
		/// The jobs of this run as XML, or "" when there are none:
		/// &lt;JobList&gt;&lt;Job&gt;&lt;JobID/&gt;&lt;ID/&gt;&lt;Status/&gt;&lt;ImagesCurrentNum/&gt;&lt;ImagesTotalNum/&gt;
		/// &lt;JobMinutesToFinish/&gt;&lt;JobPercentComplete/&gt;&lt;/Job&gt;...&lt;/JobList&gt;.
		/// Status is Queued, Uploading, Complete or Failed; ID is the subject.
		/// </summary>
		public string JobStatus()
		{
			lock (_Lock)
			{
				if (_Jobs.Count == 0)
				{
					return "";
				}
				XmlDocument doc = new XmlDocument();
				XmlElement root = doc.CreateElement("JobList");
				doc.AppendChild(root);
				foreach (EmailJob job in _Jobs)
				{
					int total = job.Files == null ? 0 : job.Files.Count;
					int percent = 0;
					int minutes = 0;
					if (job.Status == "Complete")
					{
						percent = 100;
					}
					else if (job.Status == "Uploading" && total > 0)
					{
						percent = job.ImagesCurrentNum * 100 / total;
						if (job.ImagesCurrentNum > 0)
						{
							double perImage = (DateTime.Now - job.Started).TotalMinutes / job.ImagesCurrentNum;
							minutes = (int)Math.Ceiling(perImage * (total - job.ImagesCurrentNum));
						}
					}
					XmlElement jobNode = doc.CreateElement("Job");
					root.AppendChild(jobNode);
					AddChild(jobNode, "JobID", job.JobID.ToString());
					AddChild(jobNode, "ID", job.Share.Subject);
					AddChild(jobNode, "Status", job.Status);
					AddChild(jobNode, "ImagesCurrentNum", job.ImagesCurrentNum.ToString());
					AddChild(jobNode, "ImagesTotalNum", total.ToString());
					AddChild(jobNode, "JobMinutesToFinish", minutes.ToString());
					AddChild(jobNode, "JobPercentComplete", percent.ToString());
				}
				return doc.OuterXml;
			}
		}

		private static void AddChild(XmlElement parent, string name, string text)
		{
			XmlElement child = parent.OwnerDocument.CreateElement(name);
			child.InnerText = text == null ? "" : text;
			parent.AppendChild(child);
		}

		#endregion
	}
}
