/*
 * Converts between strings and byte arrays in one of four selectable encodings and does
 * culture-aware width and case conversion. Setting EnType chooses both the Encoding in ec and the
 * CultureInfo in ci. Every other method reads those two fields, so the setter must have run before
 * use; the constructor runs it. Byte conversions go through UTF-16 as an intermediate form. Width
 * and case conversion use the Visual Basic StrConv function with the culture's LCID.
 */
using Microsoft.VisualBasic;
using System;
using System.Text;
using System.Globalization;

namespace neoXPartner
{
    public class EncodeTransfer
    {
        // 言語対応用
        public CultureInfo ci;
        // 言語対応用
        public Encoding ec;
        private EncodeType enType;
        /// <summary>
        /// Unicode here means UTF-16 little-endian, and it is paired with the Japanese culture, as
        /// Shift_jis is. An enum value not listed in the switch leaves ec and ci unchanged.
        /// </summary>
        public EncodeType EnType
        {
            get
            {
                return enType;
            }
            set
            {
                enType = value;
                switch (enType)
                {
                    // 言語対応用
                    case EncodeType.Ascii:
                        ec = Encoding.ASCII;
                        ci = new System.Globalization.CultureInfo("en-us");
                        break;
                    // 言語対応用
                    case EncodeType.Gb2312:
                        ec = Encoding.GetEncoding("gb2312");
                        ci = new System.Globalization.CultureInfo("zh-cn");
                        break;
                    // 言語対応用
                    case EncodeType.Shift_jis:
                        ec = Encoding.GetEncoding("shift-jis");
                        ci = new System.Globalization.CultureInfo("ja-JP");
                        break;
                    // 言語対応用
                    case EncodeType.Unicode:
                        ec = Encoding.Unicode;
                        ci = new System.Globalization.CultureInfo("ja-JP");
                        break;
                }
            }
        }
        public EncodeTransfer(EncodeType enType = EncodeType.Unicode)
        {
            EnType = enType;
        }
        public string GetString(byte[] b, bool autoSub = true)
        {
            // 言語対応用
            byte[] unicode = (enType == EncodeType.Unicode) ? b : Encoding.Convert(ec, Encoding.Unicode, b);
            // Bytes in another encoding are first converted to UTF-16 and then decoded. With
            // autoSub the string is cut at the first NUL character, so a zero-padded fixed-size
            // buffer yields only its text.
            string res = Encoding.Unicode.GetString(unicode);
            int index = res.IndexOf('\0');
            if (index >= 0 & autoSub == true)
            {
                res = res.Substring(0, index);
            }
            return res;
        }
        public byte[] GetBytes(string text)
        {
            if (text == null) return null;
            // 言語対応用
            byte[] bytes = Encoding.Unicode.GetBytes(text);
            if (enType == EncodeType.Unicode) return bytes;
            byte[] res = Encoding.Convert(Encoding.Unicode, ec, bytes);
            return res;
        }
        /// <summary>
        /// Returns the byte count in the selected encoding, not the character count; null and empty
        /// both give 0.
        /// </summary>
        public int GetLength(string text)
        {
            if (text == null || text == "") return 0;
            // 言語対応用
            byte[] bytes = Encoding.Unicode.GetBytes(text);
            if (enType == EncodeType.Unicode) return bytes.Length;
            byte[] res = Encoding.Convert(Encoding.Unicode, ec, bytes);
            return res.Length;
        }
        public string SubString(string data, int len)
        {
            return SubString(data, 0, len);
        }
        /// <summary>
        /// Drops characters from the end until the encoded length fits in length bytes.
        /// Characters before start are skipped first.
        /// </summary>
        public string SubString(string res, int start, int length)
        {
            if (res != null) res = res.Substring(start);
            // Removes one trailing character per pass and re-encodes each time until the text
            // fits. In Shift_jis, "あいa" encodes to 5 bytes; with length 4 the a is dropped and
            // "あい" (4 bytes) is returned. A null string comes back as null because its length
            // counts as 0.
            for (int len = GetLength(res); len > length; len = GetLength(res))
            {
                res = res.Substring(0, res.Length - 1);
            }
            return res;
        }
        /// <summary>
        /// After StrConv widens the text, half-width spaces are replaced by the ideographic space
        /// U+3000 for every encoding.
        /// </summary>
        public string ConvertToWide(string data)
        {
            // 言語対応用
            // 全角至急機対策暫定策
            string res = Strings.StrConv(data, VbStrConv.Wide, ci.CompareInfo.LCID);
            // In Shift_jis the backslash shares its code with the yen sign, so the wide form uses
            // the full-width yen; ConvertToNarrow maps it back.
            if (enType == EncodeType.Shift_jis)
            {
                res = res.Replace("\\", "￥");
            }
            // 簡体字対応
            res = res.Replace(" ", "\u3000");
            return res;
        }
        /// <summary>
        /// Reverses ConvertToWide. StrConv narrows using the culture's LCID, then the full-width
        /// yen becomes a backslash (Shift_jis only) and U+3000 becomes a plain space.
        /// </summary>
        public string ConvertToNarrow(string data)
        {
            // 言語対応用
            // 全角至急機対策暫定策
            string res = Strings.StrConv(data, VbStrConv.Narrow, ci.CompareInfo.LCID);
            if (enType == EncodeType.Shift_jis)
            {
                res = res.Replace("￥", "\\");
            }
            // 簡体字対応
            res = res.Replace("\u3000", " ");
            return res;
        }
        /// <summary>
        /// Case conversion also follows the culture chosen by EnType, through its LCID.
        /// </summary>
        public string ConvertToUppercase(string data)
        {
            // 言語対応用
            return Strings.StrConv(data, VbStrConv.Uppercase, ci.CompareInfo.LCID);
        }
        public string ConvertToLowercase(string data)
        {
            // 言語対応用
            return Strings.StrConv(data, VbStrConv.Lowercase, ci.CompareInfo.LCID);
        }
    }
}
