// Stand-in for the Windows Forms wrapper of the web browser ActiveX control (plain stand-in): a
// control that loads http: pages (GET, or POST of the given bytes with the given headers, through
// the process's default proxy, following redirects) and file: pages or plain paths itself, shows
// each page's text and its links (a click on a link opens it), and raises DocumentComplete with the
// final address.
namespace AxSHDocVw
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.IO;
	using System.Net;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Windows.Forms;

	public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);

	/// <summary>
	/// Arguments of DocumentComplete.
	/// </summary>
	public class DWebBrowserEvents2_DocumentCompleteEvent
	{
		/// <summary>
		/// Address of the page that finished loading, after redirects (a string).
		/// </summary>
		public object uRL;

		public DWebBrowserEvents2_DocumentCompleteEvent(object uRL)
		{
			this.uRL = uRL;
		}
	}

	public class AxWebBrowser : Control, ISupportInitialize
	{
		#region Declarations
		private PageView _PageView = new PageView();
		private FlowLayoutPanel _LinkPanel = new FlowLayoutPanel();
		private Label _StatusLabel = new Label();
		/// <summary>
		/// Polls on the UI thread for the page the loading thread has finished, so the page is
		/// shown and DocumentComplete raised there even before the control has a window.
		/// </summary>
		private System.Windows.Forms.Timer _LoadTimer = new System.Windows.Forms.Timer();
		private AxHost.State _OcxState;
		private BrowserDocument _Document;
		internal Interop.MsHtmHst.IDocHostUIHandler _UIHandler;
		/// <summary>
		/// Number of the latest navigation; a load that finishes for an older one is dropped.
		/// </summary>
		private int _NavigationNumber = 0;
		/// <summary>
		/// Set by the loading thread, taken by the timer.
		/// </summary>
		private BrowserDocument _LoadedDocument;
		private object _Lock = new object();

		public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;
		#endregion

		#region Construction
		public AxWebBrowser()
		{
			_PageView._Browser = this;
			_PageView.Multiline = true;
			_PageView.ReadOnly = true;
			_PageView.WordWrap = true;
			_PageView.ScrollBars = ScrollBars.Vertical;
			_PageView.BackColor = SystemColors.Window;
			_PageView.Dock = DockStyle.Fill;

			_LinkPanel.Dock = DockStyle.Bottom;
			_LinkPanel.FlowDirection = FlowDirection.TopDown;
			_LinkPanel.WrapContents = false;
			_LinkPanel.AutoScroll = true;
			_LinkPanel.Visible = false;

			_StatusLabel.Dock = DockStyle.Bottom;
			_StatusLabel.Height = 18;
			_StatusLabel.Visible = false;

			// The page fills what the links and the status line leave.
			this.Controls.Add(_PageView);
			this.Controls.Add(_LinkPanel);
			this.Controls.Add(_StatusLabel);

			_LoadTimer.Interval = 50;
			_LoadTimer.Tick += new EventHandler(LoadTimer_Tick);
		}

		/// <summary>
		/// Nothing to defer: the control is usable as soon as it is constructed.
		/// </summary>
		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_LoadTimer.Stop();
				_LoadTimer.Dispose();
				lock (_Lock)
				{
					_NavigationNumber++;
					_LoadedDocument = null;
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Saved state of the control from the designer resources; kept, not used.
		/// </summary>
		public AxHost.State OcxState
		{
			get
			{
				return _OcxState;
			}
			set
			{
				_OcxState = value;
			}
		}

		/// <summary>
		/// Shows a status line with the loading state under the page.
		/// </summary>
		public bool StatusBar
		{
			get
			{
				return _StatusLabel.Visible;
			}
			set
			{
				_StatusLabel.Visible = value;
			}
		}

		/// <summary>
		/// The page shown (mshtml.IHTMLDocument2 and Interop.MsHtmHst.ICustomDoc), or null before
		/// the first page has loaded.
		/// </summary>
		public object Document
		{
			get
			{
				return _Document;
			}
		}
		#endregion

		#region Navigation
		/// <summary>
		/// Starts loading URL: an http: or https: address (POST when PostData is a byte array,
		/// with Headers as "Name: value" lines, else GET), a file: address or a plain file path
		/// (backslashes allowed). Flags and TargetFrameName are not used: the page always loads
		/// here. DocumentComplete follows once the page is shown.
		/// </summary>
		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			Trace.WriteLine("AxWebBrowser:  Navigate " + URL);
			PageRequest request = new PageRequest();
			request._Url = URL;
			request._PostData = PostData as byte[];
			request._Headers = Headers as string;
			lock (_Lock)
			{
				_NavigationNumber++;
				request._Number = _NavigationNumber;
				_LoadedDocument = null;
			}
			_StatusLabel.Text = "Opening " + URL;
			ThreadPool.QueueUserWorkItem(new WaitCallback(LoadPage), request);
			_LoadTimer.Start();
		}

		/// <summary>
		/// Runs on a thread-pool thread: loads and parses the page; a failure becomes a page
		/// that says so.
		/// </summary>
		private void LoadPage(object state)
		{
			PageRequest request = (PageRequest)state;
			string finalUrl = request._Url;
			string html;
			try
			{
				if (Regex.IsMatch(request._Url, "^https?:", RegexOptions.IgnoreCase))
				{
					html = LoadHttp(request, out finalUrl);
				}
				else
				{
					html = LoadFile(request._Url, out finalUrl);
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine("AxWebBrowser:  LoadPage failed:  " + e.Message);
				html = "<p>The page cannot be displayed.</p><p>" + WebUtility.HtmlEncode(request._Url) + "</p><p>" + WebUtility.HtmlEncode(e.Message) + "</p>";
			}
			BrowserDocument document = new BrowserDocument(this, finalUrl, html);
			lock (_Lock)
			{
				if (request._Number == _NavigationNumber)
				{
					_LoadedDocument = document;
				}
			}
		}

		private static string LoadHttp(PageRequest pageRequest, out string finalUrl)
		{
			// The request's proxy is the process's default one (WebRequest.DefaultWebProxy), and
			// redirects are followed.
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(pageRequest._Url);
			if (pageRequest._Headers != null)
			{
				foreach (string line in pageRequest._Headers.Split('\r', '\n'))
				{
					int colon = line.IndexOf(':');
					if (colon > 0)
					{
						string name = line.Substring(0, colon).Trim();
						string value = line.Substring(colon + 1).Trim();
						if (string.Compare(name, "Content-Type", true) == 0)
						{
							request.ContentType = value;
						}
						else
						{
							request.Headers[name] = value;
						}
					}
				}
			}
			if (pageRequest._PostData != null)
			{
				request.Method = "POST";
				request.ContentLength = pageRequest._PostData.Length;
				using (Stream body = request.GetRequestStream())
				{
					body.Write(pageRequest._PostData, 0, pageRequest._PostData.Length);
				}
			}

			HttpWebResponse response;
			try
			{
				response = (HttpWebResponse)request.GetResponse();
			}
			catch (WebException e)
			{
				// An error status still has a page to show.
				if (e.Response == null)
				{
					throw;
				}
				response = (HttpWebResponse)e.Response;
			}
			using (response)
			{
				finalUrl = response.ResponseUri.AbsoluteUri;
				Encoding encoding = Encoding.UTF8;
				Match charset = Regex.Match(response.ContentType ?? "", @"charset=""?([^;""\s]+)", RegexOptions.IgnoreCase);
				if (charset.Success)
				{
					try
					{
						encoding = Encoding.GetEncoding(charset.Groups[1].Value);
					}
					catch (ArgumentException)
					{
					}
				}
				using (StreamReader reader = new StreamReader(response.GetResponseStream(), encoding, true))
				{
					return reader.ReadToEnd();
				}
			}
		}

		/// <summary>
		/// Reads a file: address or a plain path; a fragment or query is dropped.
		/// </summary>
		private static string LoadFile(string url, out string finalUrl)
		{
			string path = url;
			if (path.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				path = Uri.UnescapeDataString(path.Substring(5));
				while (path.StartsWith("//") || path.StartsWith("\\\\"))
				{
					path = path.Substring(1);
				}
				// "/C:/dir" names a drive path
				if (path.Length > 2 && (path[0] == '/' || path[0] == '\\') && path[2] == ':')
				{
					path = path.Substring(1);
				}
			}
			else if (Regex.IsMatch(path, "^[a-zA-Z][a-zA-Z0-9+.-]+:"))
			{
				throw new NotSupportedException("The address type is not supported.");
			}
			int cut = path.IndexOfAny(new char[] { '#', '?' });
			if (cut >= 0)
			{
				path = path.Substring(0, cut);
			}
			path = Path.GetFullPath(path.Replace('\\', Path.DirectorySeparatorChar));
			finalUrl = new Uri(path).AbsoluteUri;
			using (StreamReader reader = new StreamReader(path, Encoding.UTF8, true))
			{
				return reader.ReadToEnd();
			}
		}

		private void LoadTimer_Tick(object sender, EventArgs e)
		{
			BrowserDocument document;
			lock (_Lock)
			{
				document = _LoadedDocument;
				_LoadedDocument = null;
			}
			if (document == null)
			{
				return;
			}
			_LoadTimer.Stop();
			ShowDocument(document);
			Trace.WriteLine("AxWebBrowser:  DocumentComplete " + document._Url);
			if (DocumentComplete != null)
			{
				DocumentComplete(this, new DWebBrowserEvents2_DocumentCompleteEvent(document._Url));
			}
		}

		private void ShowDocument(BrowserDocument document)
		{
			_Document = document;
			_PageView.Text = document._Text;

			_LinkPanel.SuspendLayout();
			while (_LinkPanel.Controls.Count > 0)
			{
				_LinkPanel.Controls[0].Dispose();
			}
			int count = 0;
			foreach (object element in document.links)
			{
				mshtml.HTMLAnchorElementClass anchor = element as mshtml.HTMLAnchorElementClass;
				if (anchor == null)
				{
					continue;
				}
				LinkLabel link = new LinkLabel();
				link.AutoSize = true;
				link.Text = anchor.innerText;
				link.Tag = anchor.href;
				link.LinkClicked += new LinkLabelLinkClickedEventHandler(Link_LinkClicked);
				_LinkPanel.Controls.Add(link);
				count++;
			}
			_LinkPanel.Height = Math.Min(24 * count + 6, 126);
			_LinkPanel.Visible = count > 0;
			_LinkPanel.ResumeLayout();
			_StatusLabel.Text = "Done";
		}

		private void Link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			object o = null;
			Navigate((string)((LinkLabel)sender).Tag, ref o, ref o, ref o, ref o);
		}
		#endregion

		#region Helper classes
		private class PageRequest
		{
			public int _Number;
			public string _Url;
			public byte[] _PostData;
			public string _Headers;
		}

		/// <summary>
		/// The page's text area. Before it shows its context menu it asks the UI handler that
		/// the host installed through ICustomDoc.SetUIHandler.
		/// </summary>
		private class PageView : TextBox
		{
			private const int WM_CONTEXTMENU = 0x007B;
			private const int S_OK = 0;
			private const uint CONTEXT_MENU_DEFAULT = 0;

			public AxWebBrowser _Browser;

			protected override void WndProc(ref Message m)
			{
				if (m.Msg == WM_CONTEXTMENU && _Browser._UIHandler != null)
				{
					Interop.MsHtmHst.tagPOINT point = new Interop.MsHtmHst.tagPOINT();
					point.x = Control.MousePosition.X;
					point.y = Control.MousePosition.Y;
					if (_Browser._UIHandler.ShowContextMenu(CONTEXT_MENU_DEFAULT, ref point, null, null) == S_OK)
					{
						return;
					}
				}
				base.WndProc(ref m);
			}
		}
		#endregion
	}

	/// <summary>
	/// A loaded page: its final address, its text without markup and its links.
	/// </summary>
	internal class BrowserDocument : mshtml.IHTMLDocument2, Interop.MsHtmHst.ICustomDoc
	{
		private static Regex _AnchorPattern = new Regex(@"<(?<area>area)\s[^>]*?\bhref\s*=\s*(?:""(?<href>[^""]*)""|'(?<href>[^']*)'|(?<href>[^\s>]+))[^>]*>|<a\s[^>]*?\bhref\s*=\s*(?:""(?<href>[^""]*)""|'(?<href>[^']*)'|(?<href>[^\s>]+))[^>]*>(?<text>.*?)</a\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static Regex _HiddenPattern = new Regex(@"<(script|style|head)\b[^>]*>.*?</\1\s*>|<!--.*?-->", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static Regex _BreakPattern = new Regex(@"<(br|p|div|h[1-6]|li|tr|table|ul|ol|form|hr)\b[^>]*>|</(p|div|h[1-6]|li|tr|table|ul|ol|form)\s*>", RegexOptions.IgnoreCase);
		private static Regex _TagPattern = new Regex(@"<[^>]*>");

		private AxWebBrowser _Browser;
		private ArrayList _Links = new ArrayList();
		internal string _Url;
		internal string _Text;

		internal BrowserDocument(AxWebBrowser browser, string url, string html)
		{
			_Browser = browser;
			_Url = url;
			string shown = _HiddenPattern.Replace(html, "");
			_Text = PlainText(shown);
			foreach (Match anchor in _AnchorPattern.Matches(shown))
			{
				string href = Resolve(url, WebUtility.HtmlDecode(anchor.Groups["href"].Value.Trim()));
				string text = PlainText(anchor.Groups["text"].Value).Replace("\r\n", " ");
				if (anchor.Groups["area"].Success)
				{
					_Links.Add(new mshtml.HTMLAreaElementClass(href));
					continue;
				}
				_Links.Add(new mshtml.HTMLAnchorElementClass(href, text.Length > 0 ? text : href));
			}
		}

		public mshtml.IHTMLElementCollection links
		{
			get
			{
				return new mshtml.HTMLElementCollection(_Links);
			}
		}

		public void SetUIHandler(Interop.MsHtmHst.IDocHostUIHandler pUIHandler)
		{
			_Browser._UIHandler = pUIHandler;
		}

		/// <summary>
		/// Absolute addresses stay as written; relative ones are resolved against the page's.
		/// </summary>
		private static string Resolve(string pageUrl, string href)
		{
			if (Regex.IsMatch(href, "^[a-zA-Z][a-zA-Z0-9+.-]+:"))
			{
				return href;
			}
			try
			{
				return new Uri(new Uri(pageUrl), href).AbsoluteUri;
			}
			catch (UriFormatException)
			{
				return href;
			}
		}

		/// <summary>
		/// Text of the markup: tags dropped, block tags as line breaks, runs of white space as
		/// one space, at most one empty line in a row.
		/// </summary>
		private static string PlainText(string html)
		{
			string text = Regex.Replace(html, @"\s+", " ");
			text = _BreakPattern.Replace(text, "\n");
			text = WebUtility.HtmlDecode(_TagPattern.Replace(text, ""));

			StringBuilder page = new StringBuilder();
			bool blank = false;
			foreach (string rawLine in text.Split('\n'))
			{
				string line = rawLine.Trim();
				if (line.Length == 0)
				{
					blank = page.Length > 0;
					continue;
				}
				if (blank)
				{
					page.Append("\r\n");
					blank = false;
				}
				page.Append(line).Append("\r\n");
			}
			return page.ToString().TrimEnd();
		}
	}
}
