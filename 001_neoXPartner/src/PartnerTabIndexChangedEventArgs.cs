/*
 * Carries a tab's old and new index, plus whether a menu shows, and where.
 */
using System;

namespace neoXPartner
{
    public class PartnerTabIndexChangedEventArgs : EventArgs
    {
        public int oldIndex;
        public int newIndex;
        public bool isShowMenu = false;
        public int showMenuX = 0;
        public int showMenuY = 0;
        public int showMenuIndex = 0;

    }
}
