/*
 * Holds the step 4 values with their defaults. Equals compares all nine properties by value. Copy
 * is a MemberwiseClone, which copies every property here because each one is a value type or an
 * immutable string.
 */
namespace neoXPartner
{
    /// <summary>
    /// 割引シールウィザード ステップ４（出力バーコード定義）の設定
    /// </summary>
    public class Step4Option
    {
        public bool Cd { get; set; } = true;
        public int BarLength { get; set; } = 20;
        public int PriceLength { get; set; } = 4;
        public bool IsJan2 { get; set; } = false;
        public ushort Jan2FirstFlag { get; set; } = 0;
        public ushort Jan2SecondFlag { get; set; } = 0;
        public bool EnableModifyPriceLen { get; set; } = true;
        public OutputBarTypeEnum BarType { get; set; } = OutputBarTypeEnum.Custom;
        /// <summary>出力バーコード定義の名称</summary>
        public string BarCaption { get; set; } = "";

        public override bool Equals(object obj)
        {
            Step4Option o = obj as Step4Option;
            if (o == null) return false;
            return o.Cd == Cd && o.BarLength == BarLength && o.PriceLength == PriceLength && o.IsJan2 == IsJan2
                && o.Jan2FirstFlag == Jan2FirstFlag && o.Jan2SecondFlag == Jan2SecondFlag
                && o.EnableModifyPriceLen == EnableModifyPriceLen && o.BarType == BarType && o.BarCaption == BarCaption;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// A fresh copy compares equal to its source until one side changes.
        /// </summary>
        public Step4Option Copy()
        {
            return (Step4Option)MemberwiseClone();
        }
    }
}
