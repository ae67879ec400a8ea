using System;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	/// <summary>
	/// The step a sharing screen asks for when it raises its Transition event.
	/// </summary>
	public class TransEventArgs : EventArgs
	{
		public Transitions _Transition;

		public TransEventArgs(Transitions transition, bool bValue, string strValue1, string strValue2)
		{
			_Transition = transition;
		}
	}
}
