/*
 * Static fields for the ItemInput control, shared by every instance instead of held per control.
 */
using System;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class ItemInput : UserControl, ICheckPropertyData, IUIAppColorSet
    {
        public static bool isInitAll = false;
        public static Guid guid = Guid.NewGuid();
        public static PropertyForm ownerPropertyForm = null;

    }
}
