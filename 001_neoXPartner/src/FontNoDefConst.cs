namespace neoXPartner
{
    using System;

    /// <summary>
    /// フォントのデフォルト定数
    /// </summary>
    public class FontNoDefConst
    {
        /// <summary>
        /// バーコードのフォント番号
        /// </summary>
        public const Int32 Barcode = 3;

        /// <summary>
        /// 売価 
        /// </summary>
        public const Int32 Price = 133;

        /// <summary>
        /// 売価マーク
        /// </summary>
        public const String Price_Mark = "Y";

        /// <summary>
        /// テキストのフォント番号
        /// </summary>
        public const Int32 Text = 1105;

        /// <summary>
        /// 時刻のフォント番号
        /// </summary>
        public const Int32 DateTime = 1105;

        /// <summary>
        /// カウンターのフォント番号
        /// </summary>
        public const Int32 Counter = 1105;

        /// <summary>
        /// 外税対応用
        /// </summary>
        public const Int32 Tax = 1105;

        /// <summary>
        /// プリセットNoのフォント番号
        /// </summary>
        public const Int32 PresetNo = 100;

        /// <summary>
        /// Width and height values for the preset number, kept next to its font number.
        /// </summary>
        public const Int32 PresetNoW = 30;

        public const Int32 PresetNoH = 40;

        /// <summary>
        /// 値引バーコードのフォント番号
        /// </summary>
        public const Int32 Disc_Bar = 3;

        /// <summary>
        /// ユーザー定義のフォント番号
        /// </summary>
        public const Int32 Disc_User = 1105;

        /// <summary>
        /// 価格取得用表記
        /// </summary>
        public const Int32 Disc_Price = 1000;

        /// <summary>
        /// %取得用表記
        /// </summary>
        public const Int32 Disc_Percent = 1000;
    }
}
