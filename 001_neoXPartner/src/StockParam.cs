using System;

namespace neoXPartner
{
    /// <summary>
    /// 保存データ（StockData）で使う定数
    /// </summary>
    public static class StockParam
    {
        /// <summary>
        /// 子レイアウトの cid（通常の子レイアウトは 100）
        /// </summary>
        public static class ChildLayoutStockType
        {
            public const int Normal = 100;
        }
    }
}
