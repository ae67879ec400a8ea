// Stand-in for the sharing server's client, InstantShareServerAPI (small working replacement).
// This part: the shared instance, its settings, the service catalogue read from a data file,
// the check for a new catalogue, the proxy setting and the error event. The job queue is in
// InstantShareServerAPI.Jobs.cs, the interactive-service pages in InstantShareServerAPI.Interactive.cs.
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Xml;

namespace IXVEVO.InstantShare
{
	/// <summary>
	/// The client of the sharing server, done locally. Settings (environment variables, with
	/// defaults relative to the running program):
	///   IS_SERVICE_CATALOGUE  the catalogue file (default &lt;base&gt;/stubs/services.xml)
	///   IS_MAIL_PICKUP_DIR    where e-mails are delivered (default &lt;base&gt;/mail)
	///   IS_SERVER_PORT        loopback port of the interactive pages (default 8642)
	///   IS_SHARED_DATA_DIR    holds hpis_terms.txt for the terms page (default &lt;base&gt;/shared)
	///   IS_PROGRAM_DIR        its sibling folder help holds the help pages (default &lt;base&gt;/program)
	/// </summary>
	public partial class InstantShareServerAPI
	{
		#region Instance and settings

		private static InstantShareServerAPI _Instance;
		private static readonly object _InstanceLock = new object();

		private readonly object _Lock = new object();

		private string _CataloguePath;
		private string _PickupDir;
		private int _Port;
		private string _SharedDataDir;
		private string _HelpDir;

		public static InstantShareServerAPI Instance()
		{
			lock (_InstanceLock)
			{
				if (_Instance == null)
				{
					_Instance = new InstantShareServerAPI();
				}
				return _Instance;
			}
		}

		private InstantShareServerAPI()
		{
			Trace.WriteLine("InstantShareServerAPI:  Constructor");
			string baseDir = AppDomain.CurrentDomain.BaseDirectory;
			_CataloguePath = Setting("IS_SERVICE_CATALOGUE", Path.Combine(Path.Combine(baseDir, "stubs"), "services.xml"));
			_PickupDir = Setting("IS_MAIL_PICKUP_DIR", Path.Combine(baseDir, "mail"));
			_SharedDataDir = Setting("IS_SHARED_DATA_DIR", Path.Combine(baseDir, "shared"));
			_HelpDir = Path.Combine(Path.GetDirectoryName(Setting("IS_PROGRAM_DIR", Path.Combine(baseDir, "program")).TrimEnd('/', '\\')), "help");
			if (!int.TryParse(Setting("IS_SERVER_PORT", "8642"), out _Port))
			{
				_Port = 8642;
			}

			ReadCatalogue(false);
			// The pages are served from the start, so that the terms page can be shown before
			// any interactive service is opened.
			StartListener();
		}

		private static string Setting(string name, string defaultValue)
		{
			string value = Environment.GetEnvironmentVariable(name);
			if (value == null || value.Trim() == "")
			{
				return defaultValue;
			}
			return value;
		}

		#endregion

		#region Errors and proxy

		private EventHandler _OnError;
		private SynchronizationContext _ErrorContext;
		private string _ProxyServer = "";

		/// <summary>
		/// Adds an error handler. When it is added on a UI thread, the errors are raised on that
		/// thread (the handlers show dialogs); otherwise on the job thread.
		/// </summary>
		public void AddOnError(EventHandler handler)
		{
			lock (_Lock)
			{
				_OnError += handler;
				if (SynchronizationContext.Current != null)
				{
					_ErrorContext = SynchronizationContext.Current;
				}
			}
		}

		/// <summary>
		/// Raises the error event; called without holding the lock, because handlers ask for
		/// JobStatus.
		/// </summary>
		private void RaiseError(HPISErrorEventArgs.ErrorType errorType)
		{
			Trace.WriteLine("InstantShareServerAPI:  RaiseError " + errorType.ToString());
			EventHandler handler;
			SynchronizationContext context;
			lock (_Lock)
			{
				handler = _OnError;
				context = _ErrorContext;
			}
			if (handler == null)
			{
				return;
			}
			HPISErrorEventArgs args = new HPISErrorEventArgs(errorType);
			if (context != null)
			{
				context.Post(delegate(object state) { handler(this, args); }, null);
			}
			else
			{
				handler(this, args);
			}
		}

		/// <summary>
		/// "address:port" or "" for none. Kept for the record: the e-mails go to a local folder
		/// and the pages are on the loopback address, so no request goes through a proxy.
		/// </summary>
		public string ProxyServer
		{
			get { return _ProxyServer; }
			set { _ProxyServer = value == null ? "" : value; }
		}

		#endregion

		#region Service catalogue

		private ServiceClassInfo[] _ServiceClasses = new ServiceClassInfo[0];
		private ServiceInfo[] _Services = new ServiceInfo[0];
		private string[][] _ClassIntents = new string[0][];
		private string _CatalogueError = null;
		private DateTime _CatalogueWriteTime;

		/// <summary>
		/// Reads the catalogue file and replaces the lists. A file that can't be read leaves the
		/// lists as they were and keeps the reason for GetServiceClassList. For an update
		/// (byUpdate true) nothing is replaced once the update was cancelled or restarted.
		/// </summary>
		/// <returns>false when a cancelled or restarted update left the lists alone</returns>
		private bool ReadCatalogue(bool byUpdate)
		{
			Trace.WriteLine("InstantShareServerAPI:  ReadCatalogue " + _CataloguePath);
			DateTime writeTime = File.GetLastWriteTimeUtc(_CataloguePath);
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(_CataloguePath);
				string iconDir = Path.GetDirectoryName(Path.GetFullPath(_CataloguePath));

				ArrayList classes = new ArrayList();
				ArrayList services = new ArrayList();
				ArrayList intents = new ArrayList();
				foreach (XmlElement classNode in doc.DocumentElement.SelectNodes("ServiceClass"))
				{
					ServiceClassInfo classInfo = new ServiceClassInfo();
					classInfo.ServiceClass = int.Parse(classNode.GetAttribute("id"));
					classInfo.ServiceClassName = Text(classNode, "Name");
					classInfo.ServiceClassShortName = Text(classNode, "ShortName");
					classInfo.ServiceClassTooltip = Text(classNode, "Tooltip");
					classInfo.Description = Text(classNode, "Description");
					classInfo.IconBmp = LoadIcon(iconDir, Text(classNode, "Icon"));

					ArrayList classServices = new ArrayList();
					foreach (XmlElement serviceNode in classNode.SelectNodes("Service"))
					{
						ServiceInfo info = new ServiceInfo();
						info.ServiceType = int.Parse(serviceNode.GetAttribute("type"));
						info.IntentType = int.Parse(serviceNode.GetAttribute("intent"));
						info.ServiceName = Text(serviceNode, "Name");
						info.ServiceShortName = Text(serviceNode, "ShortName");
						info.ServiceTooltip = Text(serviceNode, "Tooltip");
						info.Description = Text(serviceNode, "Description");
						info.FileTypes = Text(serviceNode, "FileTypes");
						info.MaxUploadFileSize = uint.Parse(Text(serviceNode, "MaxUploadFileSize"));
						info.IconBmp = LoadIcon(iconDir, Text(serviceNode, "Icon"));
						info.LargeIconBmp = LoadIcon(iconDir, Text(serviceNode, "LargeIcon"));
						classServices.Add(info);
						services.Add(info);
					}
					classInfo.Services = (ServiceInfo[])classServices.ToArray(typeof(ServiceInfo));
					classes.Add(classInfo);
					intents.Add(classNode.GetAttribute("intents").Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries));
				}

				lock (_Lock)
				{
					if (byUpdate && (_UpdateCancelled || _UpdateThread != Thread.CurrentThread))
					{
						return false;
					}
					_ServiceClasses = (ServiceClassInfo[])classes.ToArray(typeof(ServiceClassInfo));
					_Services = (ServiceInfo[])services.ToArray(typeof(ServiceInfo));
					_ClassIntents = (string[][])intents.ToArray(typeof(string[]));
					_CatalogueError = null;
					_CatalogueWriteTime = writeTime;
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine("InstantShareServerAPI:  ReadCatalogue failed:  " + e.Message);
				lock (_Lock)
				{
					if (byUpdate && (_UpdateCancelled || _UpdateThread != Thread.CurrentThread))
					{
						return false;
					}
					_CatalogueError = "The service catalogue " + _CataloguePath + " could not be read: " + e.Message;
					_CatalogueWriteTime = writeTime;
				}
			}
			return true;
		}

		private static string Text(XmlElement parent, string name)
		{
			XmlNode node = parent.SelectSingleNode(name);
			return node == null ? "" : node.InnerText.Trim();
		}

		/// <summary>
		/// Loads an icon named relative to the catalogue's folder; none or a missing file gives null.
		/// The bitmap is copied so that the file is not kept open.
		/// </summary>
		private static Image LoadIcon(string dir, string name)
		{
			if (name == "")
			{
				return null;
			}
			string path = Path.Combine(dir, name.Replace('\\', '/'));
			if (!File.Exists(path))
			{
				Trace.WriteLine("InstantShareServerAPI:  LoadIcon, no file " + path);
				return null;
			}
			using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(path)))
			using (Image image = Image.FromStream(stream))
			{
				return new Bitmap(image);
			}
		}

		/// <summary>
		/// The service classes offered for an intent (a class lists its intents in the catalogue).
		/// Throws when the catalogue could not be read.
		/// </summary>
		public IEnumerable GetServiceClassList(string intent)
		{
			Trace.WriteLine("InstantShareServerAPI:  GetServiceClassList " + intent);
			lock (_Lock)
			{
				if (_CatalogueError != null)
				{
					throw new InvalidOperationException(_CatalogueError);
				}
				ArrayList list = new ArrayList();
				for (int i = 0; i < _ServiceClasses.Length; i++)
				{
					if (Array.IndexOf(_ClassIntents[i], intent) >= 0)
					{
						list.Add(_ServiceClasses[i]);
					}
				}
				return list;
			}
		}

		/// <summary>
		/// The class with this number, or null when there is none.
		/// </summary>
		public ServiceClassInfo GetServiceClassInfo(int serviceClass)
		{
			lock (_Lock)
			{
				foreach (ServiceClassInfo info in _ServiceClasses)
				{
					if (info.ServiceClass == serviceClass)
					{
						return info;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// The service of this type, or null when there is none.
		/// </summary>
		public ServiceInfo GetServiceInfo(int serviceType)
		{
			lock (_Lock)
			{
				foreach (ServiceInfo info in _Services)
				{
					if (info.ServiceType == serviceType)
					{
						return info;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Every service of every class.
		/// </summary>
		public ServiceInfo[] ServiceList
		{
			get
			{
				lock (_Lock)
				{
					return _Services;
				}
			}
		}

		#endregion

		#region Service-list update

		private Thread _UpdateThread;
		private bool _UpdateComplete = true;
		private bool _UpdateCancelled = false;

		/// <summary>
		/// True when the catalogue file changed (its last write time) since it was read.
		/// </summary>
		public bool NewServiceListAvailable
		{
			get
			{
				DateTime writeTime = File.GetLastWriteTimeUtc(_CataloguePath);
				lock (_Lock)
				{
					return writeTime != _CatalogueWriteTime;
				}
			}
		}

		public void StartServiceListUpdate()
		{
			StartServiceListUpdate(false);
		}

		/// <summary>
		/// Reads the catalogue again on a worker thread. The flag (given after a region change)
		/// changes nothing here: the catalogue is the same for every region.
		/// </summary>
		public void StartServiceListUpdate(bool regionChanged)
		{
			Trace.WriteLine("InstantShareServerAPI:  StartServiceListUpdate");
			lock (_Lock)
			{
				_UpdateComplete = false;
				_UpdateCancelled = false;
				_UpdateThread = new Thread(new ThreadStart(UpdateThread));
				_UpdateThread.IsBackground = true;
				_UpdateThread.Start();
			}
		}

		private void UpdateThread()
		{
			if (ReadCatalogue(true))
			{
				lock (_Lock)
				{
					// A cancelled update does not report completion.
					if (!_UpdateCancelled && _UpdateThread == Thread.CurrentThread)
					{
						_UpdateComplete = true;
					}
				}
			}
		}

		public bool ServiceListUpdateComplete
		{
			get
			{
				lock (_Lock)
				{
					return _UpdateComplete;
				}
			}
		}

		public void CancelServiceListUpdate()
		{
			Trace.WriteLine("InstantShareServerAPI:  CancelServiceListUpdate");
			lock (_Lock)
			{
				_UpdateCancelled = true;
			}
		}

		#endregion
	}
}
