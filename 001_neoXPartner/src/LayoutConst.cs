namespace neoXPartner
{
    /// <summary>
    /// レイアウトに関する定数
    /// </summary>
    public class LayoutConst
    {
        /// <summary>
        /// ズーム下限
        /// </summary>
        public static float ZoomMin = 3.3333333F;

        /// <summary>
        /// ズーム上限
        /// </summary>
        public static float ZoomMax = 333.33334F;

        /// <summary>
        /// 規定のズーム倍率
        /// </summary>
        public static float ZoomDef = 33.333332F;

        /// <summary>
        /// レセプトの定規の幅
        /// </summary>
        public const int ReceptacleRulerWidth = 26;

        /// <summary>
        /// ラベルで利用することのできるアイテム数の上限
        /// </summary>
        public const int ItemCountMax = 1000;

        /// <summary>
        /// 値引バーコードのフォーマット
        /// </summary>
        public const string discount_percent = "％引き元価格あり_";

        /// <summary>
        /// 値引バーコードのフォーマット
        /// 元価格なし
        /// </summary>
        public const string discount_percentNotOldPrice = "％引き元価格なし_";

        /// <summary>
        /// 値引バーコードのフォーマット
        /// </summary>
        public const string discount_price = "円引き元価格あり_";

        /// <summary>
        /// 値引バーコードのフォーマット
        /// 元価格なし
        /// </summary>
        public const string discount_priceNotOldPrice = "円引き元価格なし_";

        /// <summary>
        /// 値引バーコードのフォーマット
        /// </summary>
        public const string discount_newPriceOP = "新価格 元価格あり_";

        /// <summary>
        /// 値引バーコードのフォーマット
        /// 元価格なし
        /// </summary>
        public const string discount_newPriceNotOldPrice = "新価格 元価格なし_";

        /// <summary>
        /// ノンプルバーコード値入力肢の標記
        /// </summary>
        public const string barcode_nonplu_pc_caption = "___p_c___%";
    }
}
