// Stand-in for the sharing server client's ServiceClassInfo (small working replacement): one
// service class of the catalogue that InstantShareServerAPI reads from its data file.
using System;
using System.Drawing;

namespace IXVEVO.InstantShare
{
	/// <summary>
	/// One service class (one button of the sharing tab) and its services. The three name texts
	/// are never null, because the tab calls Replace on them.
	/// </summary>
	public class ServiceClassInfo
	{
		public int ServiceClass;
		public string ServiceClassName = "";
		public string ServiceClassShortName = "";
		public string ServiceClassTooltip = "";
		public string Description = "";
		public Image IconBmp;
		public ServiceInfo[] Services = new ServiceInfo[0];
	}
}
