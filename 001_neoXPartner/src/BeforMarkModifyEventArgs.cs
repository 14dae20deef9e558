/*
 * Event arguments holding only a Cancel flag, which starts false and which a handler may set.
 */
using System;

namespace neoXPartner
{
	public class BeforMarkModifyEventArgs : EventArgs
	{
		public BeforMarkModifyEventArgs()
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
