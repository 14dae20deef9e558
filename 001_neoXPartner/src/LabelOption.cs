/*
 * Wraps one PartnerLabel: two options are equal when their labels are equal by
 * PartnerLabel.Equals, and Copy returns a new option around the label's own Copy.
 */
namespace neoXPartner
{
    /// <summary>
    /// 割引シールウィザードのラベル設定
    /// </summary>
    public class LabelOption
    {
        public PartnerLabel Label { get; set; } = new PartnerLabel();

        public override bool Equals(object obj)
        {
            LabelOption o = obj as LabelOption;
            if (o == null) return false;
            return Label.Equals(o.Label);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public LabelOption Copy()
        {
            LabelOption o = new LabelOption();
            o.Label = Label.Copy();
            return o;
        }
    }
}
