// Stand-in for the sharing server client's error event arguments (small working replacement),
// raised through InstantShareServerAPI.AddOnError. The type name is the one the callers use.
using System;

namespace IXVEVO.InstantShare
{
	public class HPISErrorEventArgs : EventArgs
	{
		public enum ErrorType
		{
			NoConnection,
			NoInternet,
			SendEmail,
			NoDiscovery,
			DiscontinuedService,
			ErrorFromServer
		}

		public ErrorType error;

		public HPISErrorEventArgs(ErrorType errorType)
		{
			error = errorType;
		}
	}
}
