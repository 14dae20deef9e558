/*
 * Supplies the minimum partner and printer data versions written to the file header. Both methods
 * return the base version and an empty memo for every pdata, the case the summary gives for data
 * that uses no new features.
 */
using System;

namespace neoXPartner
{
    /// <summary>
    /// データを扱える最低バージョン（ラベルパートナー、プリンタ本体）
    /// 
    /// ファイルヘッダの printerDataVersion（4 文字）、partnerDataVersion（a.b.c.d）に書き込まれる。
    /// 新機能を使っていないデータは基準バージョンになり、その場合の補足（新機能）は空。
    /// </summary>
    public static class DataVersion
    {
        public const string basePartnerDataVersion = "0.1.0.0";
        public const string basePrinterDataVersion = "0.01";

        public static void GetPartnerDataVersion(PartnerData pdata, out string version, out string memo)
        {
            version = basePartnerDataVersion;
            memo = "";
        }

        public static void GetPrinterDataVersion(PartnerData pdata, out string version, out string memo)
        {
            version = basePrinterDataVersion;
            memo = "";
        }
    }
}
