namespace neoXPartner
{
    using System.Reflection;

    /// <summary>
    /// メインに関する定数
    /// </summary>
    public class MainConst
    {
        #region 文字列

        /// <summary>
        /// バージョン 
        /// </summary>
        public static readonly string verString = Assembly.GetExecutingAssembly().GetName().Version.ToString();

        /// <summary>
        /// ミリ換算の1pixに対する倍率
        /// </summary>
        public const float PixPerMm = 11.8F;

        /// <summary>
        /// デフォルトのラベル名称
        /// </summary>
        public const string defaultLabelCaption = "標準(マーク)55×43mm";

        /// <summary>
        /// メインフォームの幅(規定)
        /// </summary>
        public const int mainFormWidthDefault = 1280;

        /// <summary>
        /// メインフォームの高さ(規定)
        /// </summary>
        public const int mainFormHeightDefault = 720;

        /// <summary>
        /// メインフォームの幅(拡張)
        /// </summary>
        public const int mainFormWidthEx = 1920;

        /// <summary>
        /// メインフォームの高さ(拡張)
        /// </summary>
        public const int mainFormHeightEx = 1080;

        /// <summary>
        /// コードのフォント
        /// </summary>
        public const string NumberControlFont = "Ms Gothic";
        #endregion

        #region プログラム

        /// <summary>
        /// 規定のdpi
        /// </summary>
        public const int dpi = 300;

        /// <summary>
        /// フリーコードを利用するかどうか
        /// </summary>
        public const bool isEnableFreeBarcode = false;
        #endregion
    }
}
