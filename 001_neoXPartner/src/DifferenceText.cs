/*
 * Makes a string unique against a list by appending _1, _2 and so on. One version caps the result
 * at 32 units as measured by an EncodeTransfer; the other has no length limit.
 */
using Infragistics.Win.UltraWinGrid;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace neoXPartner
{
    public static class DifferenceText
    {
        /// <summary>
        /// 重複番号は小文字にして最長32文字になるように文字列を返す関数
        /// ID用
        /// </summary>
        /// <param name="text">元文字列</param>
        /// <param name="usedTexts">比較に使う文字列リスト</param>
        /// <param name="et">バイト列を渡す関数に渡すための文字列編集・バイト列編集インターフェース</param>
        /// <returns>重複しないように調整した文字列</returns>
        public static string GetDifferenceText(string text, List<string> usedTexts, EncodeTransfer et)
        {
            // Candidate i=0 is the text unchanged, and later candidates add _i, truncating the
            // text first so that text plus suffix fits in 32 as counted by et. Example: with Abc
            // and Abc_1 already used, Abc_2 is returned.
            for (int i = 0; i < 10000; i++)
            {
                string num = "_" + i.ToString();
                if (i == 0)
                {
                    num = "";
                }
                string texts = text;
                if (et.GetLength(texts) + num.Length > 32)
                {
                    texts = et.SubString(texts, 32 - num.Length);
                }
                texts += num;

                //同じ名前があるか調べる
                bool b = false;
                // Matching is exact, case-sensitive string equality.
                foreach (string str in usedTexts)
                {
                    if (str == texts)
                    {
                        b = true;
                        break;
                    }
                }
                //同じ名前がなければ
                if (!b)
                {
                    return texts;
                }
            }
            // If all 10000 candidates are taken, the original, untruncated text is returned.
            return text;
        }

        /// <summary>
        /// 重複しないように番号を付けた文字列を返す関数
        /// ID用
        /// </summary>
        /// <param name="text">元文字列</param>
        /// <param name="usedTexts">比較に使う文字列リスト</param>
        /// <returns>重複しないように調整した文字列</returns>
        public static string GetDifferenceTextEx(string text, List<string> usedTexts)
        {
            for (int i = 0; i < 10000; i++)
            {
                string num = "_" + i.ToString();
                if (i == 0)
                {
                    num = "";
                }
                string texts = text;
                // Same search without truncation, so the result can be any length.
                texts += num;

                //同じ名前があるか調べる
                bool b = false;
                foreach (string str in usedTexts)
                {
                    if (str == texts)
                    {
                        b = true;
                        break;
                    }
                }
                //同じ名前がなければ
                if (!b)
                {
                    return texts;
                }
            }
            // Falls back to text when all 10000 candidates are already used.
            return text;
        }
    }
}
