// Stand-in for the host's connected-device list (plain stand-in for its COM interop assembly). No device is
// connected on this machine, so the device list is empty.
using System;
using System.Collections;

namespace Interop.CtxMgrImp
{
	/// <summary>
	/// One connected device; ContextID is '#'-separated, its third field naming the product class.
	/// </summary>
	public class HPCUECtxDesc
	{
		private string _ContextID;

		public HPCUECtxDesc(string contextID)
		{
			_ContextID = contextID;
		}

		public string ContextID
		{
			get { return _ContextID; }
		}
	}

	/// <summary>
	/// A list of connected devices.
	/// </summary>
	public class HPCUECtxDescs : IEnumerable
	{
		private ArrayList _Descs = new ArrayList();

		public IEnumerator GetEnumerator()
		{
			return _Descs.GetEnumerator();
		}
	}

	public class HPCUECtxMgrClass
	{
		public HPCUECtxMgrClass()
		{
		}

		/// <summary>
		/// The connected devices whose context matches filter: none here.
		/// </summary>
		public object GetDeviceInstances(string filter)
		{
			System.Diagnostics.Trace.WriteLine("HPCUECtxMgrClass:  GetDeviceInstances " + filter);
			return new HPCUECtxDescs();
		}
	}
}
