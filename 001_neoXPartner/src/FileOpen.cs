/*
 * Runs three checks in order (unpacking and header, data system support, required version) and
 * returns the message of the first one that fails.
 */
using System;

namespace neoXPartner
{
    /// <summary>
    /// 開こうとしているファイルを、このプログラムで開けるかどうかの確認
    /// </summary>
    public static class FileOpen
    {
        /// <summary>
        /// 開けない場合はその理由、開ける場合は "" を返す
        /// </summary>
        /// <param name="zipError">ファイルの展開に失敗した（暗号化、パスワード付き、破損）</param>
        /// <param name="header">ファイルヘッダ</param>
        public static string CheckFileOpen(bool zipError, neoXFileHeader header)
        {
            if (zipError || header == null)
            {
                return MessageRes.FileOpenError;
            }

            // このプログラムが対応していないデータシステムのファイル
            if (!DataSystemManager.CheckSurportTeltavikDataSystem(header.dataSystem))
            {
                return "このデータシステムのファイルには対応していません。";
            }

            // ファイルが必要とするバージョンがこのプログラムより新しい
            Version need;
            Version own;
            // The version check runs only when both strings parse; if either does not, the file is
            // accepted. Example: a header needing 2.1 against a program at 2.0.5 counts as newer,
            // since Version compares Major first, then Minor.
            if (Version.TryParse(header.partnerDataVersion, out need) && Version.TryParse(MainConst.verString, out own))
            {
                if (need > own)
                {
                    return "新しいバージョンのラベルパートナーで作成されたファイルです。バージョンアップしてから開いてください。";
                }
            }
            return "";
        }
    }
}
