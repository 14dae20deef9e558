/*
 * Builds a list with every installed font family name prefixed by "@", the form Windows uses to
 * name vertical fonts. The collection is read once in the constructor and disposed after use, so
 * fonts installed later are not listed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;

namespace neoXPartner
{
    /// <summary>
    /// 縦書き用フォント（インストール済みフォントの "@" 付きの名前）の一覧
    /// </summary>
    public class CheckVerFont
    {
        public List<string> verFonts = new List<string>();

        public CheckVerFont()
        {
            using (InstalledFontCollection fontCol = new InstalledFontCollection())
            {
                foreach (FontFamily family in fontCol.Families)
                {
                    // No family is skipped, so the list has one entry per installed family whether
                    // or not the font has vertical glyphs.
                    verFonts.Add("@" + family.Name);
                }
            }
        }
    }
}
