/*
 * Data model for automatic font settings. neoXAutoFontSetting holds an ordered list of
 * neoXAutoFont entries, and each entry pairs a text box and a font with two margins and a
 * highlight print id. Neither type reads or writes itself.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// AutoFontSetting 「AutoFontManager.cs(neo32)」
    /// </summary>
    public class neoXAutoFontSetting
    {
        public List<neoXAutoFont> settings = new List<neoXAutoFont>();
	public neoXAutoFontSetting() { }
    }

    public class neoXAutoFont
    {
        public neoXAutoFont Copy()
        {
            return null;
        }

        public neoXItemTextBox textBox = new neoXItemTextBox();
        public Int32 topBottomMargin = 0;
        public Int32 leftRightMargin = 0;
        public byte highLightPrintId = 0;
        public neoXItemFont font = new neoXItemFont();
    }
}
