/*
 * Holds six user-number and price-user option values with defaults, and supports comparing two
 * option sets and duplicating one. Callers read and set the values through the properties, and
 * Copy gives an independent instance that Equals can later compare with the original.
 */
namespace neoXPartner
{
    public class Step3Option
    {
        public bool EnableModifyUserNo { get { return enableModifyUserNo; } set { enableModifyUserNo = value; } }
        public bool HasUserNo { get { return hasUserNo; } set { hasUserNo = value; } }
        public int UserNoLength { get { return userNoLength; } set { userNoLength = value; } }
        public bool IsFullZero { get { return isFullZero; } set { isFullZero = value; } }
        public bool IsMaxPriceUser { get { return isMaxPriceUser; } set { isMaxPriceUser = value; } }
        public bool IsNewPriceUser { get { return isNewPriceUser; } set { isNewPriceUser = value; } }

        /// <summary>
        /// Returns false when obj is null or not a Step3Option, then compares five of the six
        /// fields; EnableModifyUserNo is not compared, so two options that differ only there count
        /// as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            Step3Option object_ = obj as Step3Option;
            if (object_ == null)
                return false;

            if (object_.hasUserNo != hasUserNo) return false;
            if (object_.isFullZero != isFullZero) return false;
            if (object_.isMaxPriceUser != isMaxPriceUser) return false;
            if (object_.isNewPriceUser != isNewPriceUser) return false;
            if (object_.userNoLength != userNoLength) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Copies all six fields into a new instance; since every field is a bool or int, changing
        /// the copy leaves this instance unchanged.
        /// </summary>
        public Step3Option Copy()
        {
            Step3Option object_ = new Step3Option();

            object_.userNoLength = this.userNoLength;
            object_.isNewPriceUser = this.isNewPriceUser;
            object_.isMaxPriceUser = this.isMaxPriceUser;
            object_.isFullZero = this.isFullZero;
            object_.hasUserNo = this.hasUserNo;
            object_.enableModifyUserNo = this.enableModifyUserNo;

            return object_;
        }



        /// <summary>
        /// A new instance starts with a user number length of 7 and every flag true except
        /// IsFullZero.
        /// </summary>
        bool enableModifyUserNo = true;
        bool hasUserNo = true;
        int userNoLength = 7;
        bool isFullZero = false;
        bool isMaxPriceUser = true;
        bool isNewPriceUser = true;
      
    }
}
