/*
 * Wraps one DLayoutOption. Equals delegates to that option's Equals, and Copy builds a new wrapper
 * around Option.Copy() instead of sharing the reference.
 */
namespace neoXPartner
{
    /// <summary>
    /// 割引シールウィザード ステップ７（値下ボタン定義）の設定
    /// </summary>
    public class Step7Option
    {
        public DLayoutOption Option { get; set; } = new DLayoutOption();

        public override bool Equals(object obj)
        {
            Step7Option o = obj as Step7Option;
            if (o == null) return false;
            return Option.Equals(o.Option);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public Step7Option Copy()
        {
            Step7Option o = new Step7Option();
            o.Option = Option.Copy();
            return o;
        }
    }
}
