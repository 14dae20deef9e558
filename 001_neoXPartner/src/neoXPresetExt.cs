/*
 * Defines the descriptor for one kind of preset extension record.
 */
namespace neoXPartner
{
    /// <summary>
    /// プリセット拡張データ
    /// プリセット名とプレビュー画像以外のオプションデータは、プリセット拡張データに格納します。
    /// 拡張データのそれぞれは、ヘッダ（バイト型）+ 拡張データサイズ（ＵＩＮＴ）+ 拡張データから構成され、
    /// ヘッダの値で用途を判別します。
    /// </summary>
    public class neoXPresetExt
    {
        public class ext
        {
            public byte id = 0;
            public byte length = 0;
            public string name = "";
            public string summery = "";
        }
        /// <summary>
        /// Length 12 is the number of characters in the summery pattern.
        /// </summary>
        public static readonly ext lastPrintDateTime = new ext() { id = 0x01, length = 12, name = "ナンバーリングリセット情報", summery = "YYMMDDhhmmSS" };
    }
}
