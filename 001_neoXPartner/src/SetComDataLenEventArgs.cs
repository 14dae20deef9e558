/*
 * Event data carrying a length and a cancel flag, both writable by handlers; a new instance starts
 * at zero and false.
 */
using System;

namespace neoXPartner
{
    public class SetComDataLenEventArgs : EventArgs
    {
        private bool cancel = false;
        private int len = 0;

        public bool Cancel
        {
            get
            {
                return cancel;
            }
            set
            {
                cancel = value;
            }
        }

        /// <summary>
        /// Accepts any int, negatives included; nothing here checks the range.
        /// </summary>
        public int Len
        {
            get
            {
                return len;
            }
            set
            {
                len = value;
            }
        }

        public SetComDataLenEventArgs() : base()
        {
        }
    }
}
