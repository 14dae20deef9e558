/*
 * Holds one calculation setting that combines two items, referenced by 4-character keys, using a
 * method, a digit count and a decimal treatment. It supports field-wise comparison, copying and
 * buffer serialization. Unlike the neighbouring settings blocks, Write and Read add no reserved
 * bytes, so the serialized block consists of just its five fields.
 */
using System;
using System.Collections.Generic;
using SkiaSharp;

namespace neoXPartner
{
    #region 制御部品

    /// <summary>
    /// 計算の設定情報
    /// </summary>
    public class neo7ItemMath
    {
        public string firstItemKey;
        public MathMethod method;
        public string secondItemKey;
        public byte digitCount;
        public DecimalTreament decimalTreament;
        /// <summary>
        /// Defaults to empty keys, Plus, zero digits and rounding.
        /// </summary>
        public neo7ItemMath()
        {
            this.firstItemKey = "";
            this.secondItemKey = "";
            this.digitCount = 0;
            this.method = MathMethod.Plus;
            this.decimalTreament = DecimalTreament.Round;
        }

        /// <summary>
        /// After the same-reference shortcut, all five fields must match, with the keys compared by
        /// string value.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                return true;
            }
            else if (!(obj is neo7ItemMath mi))
            {
                return false;
            }
            else if (mi.firstItemKey != this.firstItemKey)
            {
                return false;
            }
            else if (mi.secondItemKey != this.secondItemKey)
            {
                return false;
            }
            else if (mi.digitCount != this.digitCount)
            {
                return false;
            }
            else if (mi.method != this.method)
            {
                return false;
            }
            else if (mi.decimalTreament != this.decimalTreament)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Keys are immutable strings and the rest are value types, so the copy is independent.
        /// </summary>
        public void CopyTo(neo7ItemMath math)
        {
            math.firstItemKey = this.firstItemKey;
            math.secondItemKey = this.secondItemKey;
            math.digitCount = this.digitCount;
            math.method = this.method;
            math.decimalTreament = this.decimalTreament;
        }

        public neo7ItemMath Copy()
        {
            neo7ItemMath math = new neo7ItemMath();
            this.CopyTo(math);

            return math;
        }

        /// <summary>
        /// The keys go through 4-character ASCII fields on either side of the method byte, and the
        /// digit count and decimal treatment follow as single bytes.
        /// </summary>
        public void Write(PartnerBuffer buffer)
        {
            buffer.WriteAsciiString(this.firstItemKey, 4);
            buffer.WriteByte((byte)this.method);
            buffer.WriteAsciiString(this.secondItemKey, 4);
            buffer.WriteByte(this.digitCount);
            buffer.WriteByte((byte)this.decimalTreament);
        }
        /// <summary>
        /// Reads in Write's order; with no reserved bytes, the next block starts right after the
        /// decimal treatment byte.
        /// </summary>
        public void Read(PartnerBuffer buffer)
        {
            this.firstItemKey = buffer.ReadAsciiString(4);
            this.method = (MathMethod)buffer.ReadByte();
            this.secondItemKey = buffer.ReadAsciiString(4);
            this.digitCount = buffer.ReadByte();
            this.decimalTreament = (DecimalTreament)buffer.ReadByte();
        }
    }

    #endregion
}
