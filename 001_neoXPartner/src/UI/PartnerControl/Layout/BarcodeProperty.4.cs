/*
 * Holds static state for the barcode property control, which every instance of the class shares.
 */
using SkiaSharp;
using System.Collections.Generic;
using System.Windows.Forms;

namespace neoXPartner.UI.PartnerControl.Layout
{
    public partial class BarcodeProperty : UserControl, ICheckPropertyData, IInitFontEx, IInitInputEx, IInitNumberRingEx, IInitNonpluEx, IUIAppColorSet, IUndoProperty
    {
        /// <summary>
        /// Starts as null, so readers must handle the unset case before use.
        /// </summary>
        private static List<string> sortedRatioString = null;

        /// <summary>
        /// Starts as an empty list rather than null.
        /// </summary>
        public static List<string> nonpluItems = new List<string>();
        public static bool clearNonplu = false;
        public static bool changeNonpluLength = false;
        public static bool makeNonpluF = false;
    }
}
