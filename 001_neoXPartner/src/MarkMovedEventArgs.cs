/*
 * Event arguments with a single Cancel flag, left false until a handler sets it to true.
 */
using System;

namespace neoXPartner
{
	public class MarkMovedEventArgs : EventArgs
	{
		public MarkMovedEventArgs()
			: base()
		{
		}

		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}
		private bool cancel = false;
	}
}
