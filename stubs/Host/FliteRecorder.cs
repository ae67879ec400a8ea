// Stand-in for the host's usage counters (plain stand-in): counts how often a feature is used, per
// application id and counter name, in memory for the life of the host process, and traces each count.
using System;
using System.Collections;
using System.Diagnostics;

namespace IXVEVO.CUE.Utilities.InteropServices.FliteRecorder
{
	public class FliteRecorder
	{
		// Counter name for launches of the sharing tab (the name is the one its callers use).
		public const string HPAiO_SWCStrHPInstantShareLaunches = "InstantShareLaunches";

		private static Hashtable _Counters = new Hashtable();

		public FliteRecorder()
		{
		}

		public void UpdateCounter(int applicationID, string counter, int increment)
		{
			string key = applicationID + "/" + counter;
			int count;
			lock (_Counters)
			{
				count = (_Counters[key] == null ? 0 : (int)_Counters[key]) + increment;
				_Counters[key] = count;
			}
			Trace.WriteLine("FliteRecorder:  UpdateCounter " + key + " = " + count);
		}
	}
}
