/*
 * Holds the list of highlight-print entries and builds a style string from a highlight-print id,
 * text and default style; as written the style string is always empty.
 */
using neoXPartner;
using System.Collections.Generic;

namespace neoXPartner
{
    // ********************************
    // ハイライト印刷管理
    // ********************************
    public class HighLightPrintManager
    {
        #region パブリック変数

        // ハイライト印刷一覧
        public List<HighLightPrint> apList = new List<HighLightPrint>();

        #endregion

        #region ハイライト印刷

        // ハイライト印刷のスタイル文字列取得
        public string GetStyleString(
                byte highLightPrintId, // ハイライト印刷Id
                string data, // 文字列
                FontPartnerStyle style // デフォルトのスタイル
        )
        {
            return "";
        }

        #endregion

    }
}
