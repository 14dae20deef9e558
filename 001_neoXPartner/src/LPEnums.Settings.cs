using System;

namespace neoXPartner
{
    /// <summary>
    /// 値引き価格の端数処理の桁（値が小数点以下の桁数）
    /// </summary>
    public static class DiscountDigit
    {
        public const byte None = 0;
        public const byte Ten = 1;
        public const byte Hundred = 2;
    }

    /// <summary>
    /// neo7 設定項目の ID（neo7Const.setting_*）
    /// </summary>
    public enum SystemSettingItems : uint
    {
        JpnYear = 27,
        Gengo = 28,
        TaxRate = 29,
        TaxRate1 = 161,
        TaxRate2 = 162,
    }

    /// <summary>
    /// 項目の extendFlag（1: 別データ元の拡張、2: デフォルトデータ）
    /// </summary>
    public enum TableSettingState
    {
        InputWithDefaultDataSetting = 2,
    }

    /// <summary>
    /// 保持入力フィールドの inputType（1: 項目キー表を持つ）
    /// </summary>
    public enum KeepFieldIOType
    {
        ItemKey = 1,
    }

    /// <summary>
    /// シェルの属性フラグ（SFGAO_*）。値はそのまま受け渡す
    /// </summary>
    [Flags]
    public enum SFGAO : uint
    {
    }

    /// <summary>
    /// neo7 データの格納方式
    /// </summary>
    public enum NeoStorageType : uint
    {
        NeoStorageList = 1,
    }

    /// <summary>
    /// 項目の音声入力（voiceInput、JS ファイル番号）。0 は実行しない
    /// </summary>
    public static class VoiceInput
    {
        public const short DontExecute = 0;
    }
}
