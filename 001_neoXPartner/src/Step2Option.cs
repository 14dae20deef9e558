/*
 * Holds a discount group value and three boolean old-price flags. Equals compares all four fields,
 * and Copy duplicates them into a new instance.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;


namespace neoXPartner
{
    /// <summary>
    /// 商品選項(舊折扣塞選單)
    /// </summary>
    public class Step2Option
    {
       public bool MustOldPrice {
            get {
                return mustOldPrice;
            }
            set {
                mustOldPrice = value;
            }
        }

        public bool ShowOldPriceMenu {
            get {
                return showOldPriceMenu;
            }
            set {
                showOldPriceMenu = value;
            }
        }

        public bool OldPriceNotNew {
            get {
                return oldPriceNotNew;
            }
            set {
                oldPriceNotNew = value;
            }
        }

        /// <summary>
        /// Returns false for null or for any object the as-cast cannot turn into a Step2Option.
        /// Otherwise it checks the fields one by one and stops at the first mismatch.
        /// </summary>
        public override bool Equals(object obj)
        {
            Step2Option s2o = obj as Step2Option;
            if (s2o == null) return false;
            if (s2o.group != group) return false;
            if (s2o.mustOldPrice != mustOldPrice) return false;
            if (s2o.showOldPriceMenu != showOldPriceMenu) return false;
            if (s2o.oldPriceNotNew != oldPriceNotNew) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The group and the flags are value types, so the returned instance shares no state with
        /// this one.
        /// </summary>
        public Step2Option Copy()
        {
            Step2Option newOption = new Step2Option();
            newOption.group = group;
            newOption.mustOldPrice = mustOldPrice;
            newOption.showOldPriceMenu = showOldPriceMenu;
            newOption.oldPriceNotNew = oldPriceNotNew;

            return newOption;
        }

        /// <summary>
        /// The default combines six members with bitwise OR. Equals compares this whole combined
        /// value, so options whose group differs in any member are unequal.
        /// </summary>
        public DiscountGroupsEnum group = DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT
            | DiscountGroupsEnum.DISCOUNT_GROUP_PRICE
            | DiscountGroupsEnum.DISCOUNT_GROUP_NEW
            | DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE
            | DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE
            | DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE;
        /// <summary>
        /// All three flags start false. Their properties read and write these fields with no extra
        /// logic.
        /// </summary>
        private bool mustOldPrice = false;
        private bool showOldPriceMenu = false;
        private bool oldPriceNotNew = false;

    } //public class Step2Option
} //namespace rensaRen
