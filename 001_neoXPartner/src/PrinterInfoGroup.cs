using Infragistics.Win.UltraWinGrid;
using Newtonsoft.Json;

namespace neoXPartner
{
    /// <summary>
    /// 情報グループ
    /// </summary>
    public class PrinterInfoGroup
    {
        /// <summary>
        /// ID
        /// </summary>
        public string groupId = "";

        /// <summary>
        /// 名称
        /// </summary>
        public string groupName = "";

        /// <summary>
        /// リスト
        /// </summary>
        public InfoItem[] subList = null;

        /// <summary>
        /// 宣言
        /// </summary>
        public PrinterInfoGroup()
        {
        }

        /// <summary>
        /// Infoアイテム
        /// </summary>
        public class InfoItem
        {
            /// <summary>
            /// 名称
            /// </summary>
            public string first = "";

            /// <summary>
            /// 値
            /// </summary>
            public string second = "";

            /// <summary>
            /// 宣言
            /// </summary>
            public InfoItem()
            {
            }
        }

    }
}
