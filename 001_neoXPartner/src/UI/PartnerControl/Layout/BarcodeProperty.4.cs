using neo10PartnerServer;
using neoXPartner.PartnerControl;
using neoXPartner.UI.View.Layout;
using neoXPartner.Utils;
using neoXPartner.Utils.File;
using neoXPartner.UI.PartnerControl.General.Shape;
using SkiaSharp;
using System.Collections.Generic;
using System.Windows.Forms;
using static neoXPartner.UI.PartnerControl.Layout.BarcodeOption;
using static neoXPartner.UI.PartnerControl.ChartProperty;
using static neoXPartner.UI.PartnerControl.Layout.ImageOption;

namespace neoXPartner.UI.PartnerControl.Layout
{
    public partial class BarcodeProperty : UserControl, ICheckPropertyData, IInitFontEx, IInitInputEx, IInitNumberRingEx, IInitNonpluEx, IUIAppColorSet, IUndoProperty
    {
        /// <summary>
        /// Also static and starts null, so it holds no sorted ratio texts until something assigns
        /// it.
        /// </summary>
        private static List<string> sortedRatioString = null;

        /// <summary>
        /// Static, so every BarcodeProperty instance shares this one list; it starts empty rather
        /// than null.
        /// </summary>
        public static List<string> nonpluItems = new List<string>();
        /// <summary>
        /// These switches are static and start false, so a value set from one panel is seen by all.
        /// </summary>
        public static bool clearNonplu = false;
        public static bool changeNonpluLength = false;
        public static bool makeNonpluF = false;
    }
}
