/*
 * Describes a calculation between two items: two item keys, the method, a digit count and how
 * decimals are treated. Write and Read move these fields directly on the shared buffer in the
 * order first key, method byte, second key, digit count, decimal byte, so the two must stay in
 * step. Copy starts from constructor defaults and CopyTo overwrites all five fields Equals
 * compares, and the neo7ItemMath conversions copy the same five.
 */
using System.Collections.Generic;


namespace neoXPartner
{
    /// <summary>
    /// 計算用の属性です。
    /// </summary>
    public class neoXItemMath
    {
        public string firstItemKey; // 4Byte
        public MathMethod method;
        public string secondItemKey; // 4Byte
        public byte digitCount;
        public DecimalTreament decimalTreament;


        public neoXItemMath()
        {
            this.firstItemKey = "";
            this.secondItemKey = "";
            this.digitCount = 0;
            this.method = MathMethod.Plus;
            this.decimalTreament = DecimalTreament.Round;
        }

        public override bool Equals(object obj)
        {
            // Reference-equal objects match at once; null or another type is unequal, and the keys
            // compare by string value.
            if (base.Equals(obj)) return true;

            neoXItemMath item = obj as neoXItemMath;

            if (item == null) return false;
            if (item.firstItemKey != this.firstItemKey) return false;
            if (item.secondItemKey != this.secondItemKey) return false;
            if (item.digitCount != this.digitCount) return false;
            if (item.method != this.method) return false;
            if (item.decimalTreament != this.decimalTreament) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void CopyTo(neoXItemMath math)
        {
            math.firstItemKey = this.firstItemKey; // 4Byte
            math.secondItemKey = this.secondItemKey; // 4Byte
            math.digitCount = this.digitCount;
            math.method = this.method;
            math.decimalTreament = this.decimalTreament;
        }

        public neoXItemMath Copy()
        {
            neoXItemMath math = new neoXItemMath();
            this.CopyTo(math);
            return math;
        }

        public void Write(PartnerBuffer write)
        {
            // Unlike the date or font items, these fields go straight into write with no scratch
            // block of fixed size around them.
            write.WriteAsciiString(this.firstItemKey, 4);
            write.WriteByte((byte)this.method);
            write.WriteAsciiString(this.secondItemKey, 4);
            write.WriteByte(this.digitCount);
            write.WriteByte((byte)this.decimalTreament);
        }

        public void Read(PartnerBuffer read)
        {
            this.firstItemKey = read.ReadAsciiString(4);
            // Enum bytes are cast without checks, so an unknown byte still produces a MathMethod
            // or DecimalTreament value.
            this.method = (MathMethod)read.ReadByte();
            this.secondItemKey = read.ReadAsciiString(4);
            this.digitCount = read.ReadByte();
            this.decimalTreament = (DecimalTreament)read.ReadByte();
        }

        /// <summary>
        /// NEO7フォーマットの値からインスタンスを更新します。
        /// </summary>
        /// <param name="math"></param>
        public void FromNeo7ItemMath(neo7ItemMath math)
        {
            this.firstItemKey = math.firstItemKey;
            this.secondItemKey = math.secondItemKey;
            this.digitCount = math.digitCount;
            this.method = math.method;
            this.decimalTreament = math.decimalTreament;
        }

        /// <summary>
        /// NEO7フォーマットの値へ変換
        /// </summary>
        /// <returns></returns>
        public neo7ItemMath ToNeo7ItemMath()
        {
            neo7ItemMath math = new neo7ItemMath();
            math.firstItemKey = this.firstItemKey;
            math.secondItemKey = this.secondItemKey;
            math.digitCount = this.digitCount;
            math.method = this.method;
            math.decimalTreament = this.decimalTreament;

            return math;
        }
    }
}
