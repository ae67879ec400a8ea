// Stand-in for the sharing server's client, InstantShareServerAPI (small working replacement).
// This part: the interactive-service pages, served over HTTP on the loopback address (port
// IS_SERVER_PORT), the form body that the tab posts to them, and the server status. The same port
// answers as an HTTP proxy (http_proxy=http://127.0.0.1:PORT) for the outside site's pages that the
// tab links to: its terms page (from hpis_terms.txt) and its help pages (from the help folder).
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Xml;

namespace IXVEVO.InstantShare
{
	public partial class InstantShareServerAPI
	{
		#region Interactive services

		// Paths of the pages. The tab ends its flow on a URL holding CompletedInstantShareFlow
		// or CancelledInstantShareFlow, and takes the text after "helpUrl=" of a link as its help page.
		private const string ServicePath = "/service";
		private const string FinishPath = "/CompletedInstantShareFlow";
		private const string CancelPath = "/CancelledInstantShareFlow";
		private const string HelpPath = "/help";
		private const string TermsPath = "/displayPage.asp";

		private TcpListener _Listener;
		private string _InteractiveURL = "";
		private string _ServerStatus = "";
		private string _ServerStatusURL = "";

		/// <summary>
		/// The page that takes the posted file list, e.g. http://127.0.0.1:8642/service.
		/// </summary>
		public string InteractiveURL
		{
			get { return _InteractiveURL; }
		}

		/// <summary>
		/// "OK" while the pages are served, otherwise why not.
		/// </summary>
		public string ServerStatus
		{
			get { return _ServerStatus; }
		}

		/// <summary>
		/// "" while the pages are served, otherwise a file: URL of a page saying why not.
		/// </summary>
		public string ServerStatusURL
		{
			get { return _ServerStatusURL; }
		}

		/// <summary>
		/// Starts the pages if they are not served yet; true when they are.
		/// </summary>
		public bool InitializeServerVariables()
		{
			return StartListener();
		}

		private bool StartListener()
		{
			lock (_Lock)
			{
				if (_Listener != null)
				{
					return true;
				}
				string baseUrl = "http://127.0.0.1:" + _Port.ToString() + "/";
				TcpListener listener = new TcpListener(IPAddress.Loopback, _Port);
				try
				{
					listener.Start();
				}
				catch (Exception e)
				{
					Trace.WriteLine("InstantShareServerAPI:  StartListener failed:  " + e.Message);
					listener.Stop();
					_InteractiveURL = "";
					_ServerStatus = "The service pages could not be served on " + baseUrl + ": " + e.Message;
					_ServerStatusURL = WriteStatusPage(_ServerStatus, baseUrl);
					return false;
				}
				Trace.WriteLine("InstantShareServerAPI:  StartListener on " + baseUrl);
				_Listener = listener;
				_InteractiveURL = baseUrl + ServicePath.Substring(1);
				_ServerStatus = "OK";
				_ServerStatusURL = "";
				Thread thread = new Thread(new ParameterizedThreadStart(ListenerThread));
				thread.IsBackground = true;
				thread.Start(listener);
				return true;
			}
		}

		/// <summary>
		/// Writes a page giving the reason, with the Cancel link, into the temp folder and returns its file: URL.
		/// </summary>
		private static string WriteStatusPage(string reason, string baseUrl)
		{
			try
			{
				string path = Path.Combine(Path.GetTempPath(), "is_server_status.html");
				File.WriteAllText(path, Page("Service not available", "<p>" + HttpUtility.HtmlEncode(reason) + "</p>" + CancelLink(baseUrl.TrimEnd('/'))), Encoding.UTF8);
				return new Uri(path).AbsoluteUri;
			}
			catch (Exception e)
			{
				Trace.WriteLine("InstantShareServerAPI:  WriteStatusPage failed:  " + e.Message);
				return "";
			}
		}

		/// <summary>
		/// The form body that the tab posts (UTF-8, application/x-www-form-urlencoded) to
		/// InteractiveURL: serviceType=N&amp;fileList=&lt;FileList XML&gt;.
		/// </summary>
		public string GetPostData(string fileList, string serviceType)
		{
			return "serviceType=" + HttpUtility.UrlEncode(serviceType, Encoding.UTF8)
				+ "&fileList=" + HttpUtility.UrlEncode(fileList, Encoding.UTF8);
		}

		private void ListenerThread(object listener)
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = ((TcpListener)listener).AcceptTcpClient();
				}
				catch (Exception e)
				{
					Trace.WriteLine("InstantShareServerAPI:  ListenerThread stopped:  " + e.Message);
					return;
				}
				try
				{
					Answer(client.GetStream());
				}
				catch (Exception e)
				{
					Trace.WriteLine("InstantShareServerAPI:  ListenerThread, request failed:  " + e.Message);
				}
				finally
				{
					client.Close();
				}
			}
		}

		/// <summary>
		/// Reads one request (its line, headers and body) and writes the page; the connection then
		/// closes. A request through the proxy names the whole address, any other only the path.
		/// </summary>
		private void Answer(NetworkStream stream)
		{
			stream.ReadTimeout = 10000;
			string[] requestLine = ReadLine(stream).Split(' ');
			int length = 0;
			string line;
			while ((line = ReadLine(stream)) != "")
			{
				int colon = line.IndexOf(':');
				string name = colon < 0 ? line : line.Substring(0, colon).Trim();
				string value = colon < 0 ? "" : line.Substring(colon + 1).Trim();
				if (string.Compare(name, "Content-Length", true) == 0)
				{
					length = int.Parse(value);
				}
				else if (string.Compare(name, "Expect", true) == 0)
				{
					Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
				}
			}
			byte[] form = new byte[length];
			for (int read = 0; read < length; )
			{
				int count = stream.Read(form, read, length - read);
				if (count <= 0)
				{
					throw new IOException("The request ended early.");
				}
				read += count;
			}

			string method = requestLine[0];
			string baseUrl = "http://127.0.0.1:" + _Port.ToString();
			Uri url = new Uri(new Uri(baseUrl), requestLine.Length > 1 ? requestLine[1] : "/");
			string path = url.AbsolutePath;
			Trace.WriteLine("InstantShareServerAPI:  Answer " + method + " " + url.AbsoluteUri);
			int status = 200;
			string body;

			if (path == ServicePath && method == "POST")
			{
				body = ServicePage(HttpUtility.ParseQueryString(Encoding.UTF8.GetString(form), Encoding.UTF8), baseUrl);
			}
			else if (path == FinishPath)
			{
				body = Page("Finished", "<p>Your photos were sent to the service.</p>");
			}
			else if (path == CancelPath)
			{
				body = Page("Cancelled", "<p>Nothing was sent.</p>");
			}
			else if (path.StartsWith(HelpPath + "/"))
			{
				int type;
				string name = Uri.UnescapeDataString(path.Substring(HelpPath.Length + 1));
				ServiceInfo info = int.TryParse(name, out type) ? GetServiceInfo(type) : null;
				// Any other name is a page of the help folder.
				string helpFile = Path.Combine(_HelpDir, Path.GetFileName(name));
				if (info == null && File.Exists(helpFile))
				{
					body = File.ReadAllText(helpFile, Encoding.UTF8);
				}
				else if (info == null)
				{
					status = 404;
					body = Page("Not found", "<p>No such service.</p>");
				}
				else
				{
					body = Page("Help: " + HttpUtility.HtmlEncode(info.ServiceName),
						"<p>" + HttpUtility.HtmlEncode(info.Description) + "</p>"
						+ "<p>Choose your photos in the tray before you open the service. It takes "
						+ HttpUtility.HtmlEncode(info.FileTypes.Replace(",", ", ")) + " files of up to "
						+ (info.MaxUploadFileSize / 1000000).ToString() + " MB each.</p>" + CancelLink(baseUrl));
				}
			}
			else if (path == TermsPath && HttpUtility.ParseQueryString(url.Query)["file"] == "terms.html")
			{
				string termsFile = Path.Combine(_SharedDataDir, "hpis_terms.txt");
				if (File.Exists(termsFile))
				{
					// Its lines as lines, its addresses as links.
					string terms = HttpUtility.HtmlEncode(File.ReadAllText(termsFile, Encoding.UTF8)).Replace("\n", "<br>\n");
					body = Page("Terms of use", "<p>" + Regex.Replace(terms, @"https?://[^\s<]+", "<a href=\"$0\">$0</a>") + "</p>");
				}
				else
				{
					status = 404;
					body = Page("Not found", "<p>The terms of use are missing.</p>");
				}
			}
			else
			{
				status = 404;
				body = Page("Not found", "<p>No page at " + HttpUtility.HtmlEncode(path) + ".</p>");
			}

			byte[] bytes = Encoding.UTF8.GetBytes(body);
			Write(stream, "HTTP/1.1 " + status.ToString() + (status == 200 ? " OK" : " Not Found") + "\r\n"
				+ "Content-Type: text/html; charset=utf-8\r\n"
				+ "Content-Length: " + bytes.Length.ToString() + "\r\n"
				+ "Connection: close\r\n\r\n");
			stream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// One line of the request head, without its line end; "" at the end of the stream.
		/// </summary>
		private static string ReadLine(NetworkStream stream)
		{
			StringBuilder line = new StringBuilder();
			int b;
			while ((b = stream.ReadByte()) >= 0 && b != '\n')
			{
				line.Append((char)b);
			}
			return line.ToString().TrimEnd('\r');
		}

		private static void Write(NetworkStream stream, string text)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// The page of the chosen service: each posted photo is read (its upload) and named,
		/// followed by the finish, cancel and help links.
		/// </summary>
		private string ServicePage(NameValueCollection form, string baseUrl)
		{
			int type;
			ServiceInfo info = int.TryParse(form["serviceType"], out type) ? GetServiceInfo(type) : null;
			string cancelLink = CancelLink(baseUrl);
			if (info == null)
			{
				return Page("Service not available", "<p>There is no service " + HttpUtility.HtmlEncode(form["serviceType"]) + ".</p>" + cancelLink);
			}

			StringBuilder list = new StringBuilder();
			int received = 0;
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(form["fileList"]);
				list.Append("<ul>\n");
				foreach (XmlNode node in doc.SelectNodes("descendant::FileProperties"))
				{
					XmlNode nameNode = node.SelectSingleNode("FileName");
					XmlNode captionNode = node.SelectSingleNode("Caption");
					if (nameNode == null)
					{
						continue;
					}
					string file = nameNode.InnerText;
					string name = HttpUtility.HtmlEncode(Path.GetFileName(file.Replace('\\', '/')));
					string caption = captionNode == null || captionNode.InnerText == "" ? "" : " (" + HttpUtility.HtmlEncode(captionNode.InnerText) + ")";
					if (File.Exists(file))
					{
						long size = File.ReadAllBytes(file).LongLength;
						list.Append("<li>" + name + caption + ": received, " + size.ToString() + " bytes</li>\n");
						received++;
					}
					else
					{
						list.Append("<li>" + name + caption + ": not found</li>\n");
					}
				}
				list.Append("</ul>\n");
			}
			catch (Exception e)
			{
				list.Append("<p>The list of photos could not be read: " + HttpUtility.HtmlEncode(e.Message) + "</p>\n");
			}

			string helpPage = baseUrl + HelpPath + "/" + info.ServiceType.ToString();
			return Page(HttpUtility.HtmlEncode(info.ServiceName),
				"<p>" + HttpUtility.HtmlEncode(info.Description) + "</p>\n"
				+ "<p>" + received.ToString() + " photo(s) received:</p>\n"
				+ list.ToString()
				+ "<p><a href=\"" + baseUrl + FinishPath + "?serviceType=" + info.ServiceType.ToString() + "\">Finish</a></p>\n"
				+ cancelLink + "\n"
				+ "<p><a href=\"" + helpPage + "?helpUrl=" + helpPage + "\">Help</a></p>");
		}

		private static string CancelLink(string baseUrl)
		{
			return "<p><a href=\"" + baseUrl + CancelPath + "\">Cancel</a></p>";
		}

		private static string Page(string title, string content)
		{
			return "<html><head><title>" + title + "</title></head>\n<body>\n<h1>" + title + "</h1>\n" + content + "\n</body></html>\n";
		}

		#endregion
	}
}
