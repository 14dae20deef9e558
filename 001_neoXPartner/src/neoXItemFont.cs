/*
 * Describes an item's font: number, width, height, interval, style flags and three switches,
 * stored as a 16-byte block through a scratch buffer. Write and Read share one field order, and
 * Copy relies on CopyTo covering every field Equals compares. The neo7ItemFont conversions turn
 * the three shorts into unsigned values and back, and they do not carry isAdjust.
 */
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// フォント用の属性です。
    /// </summary>
    public class neoXItemFont
    {
        public const int size = 16;
        public short fontNo { get; set; }
        public short width;
        public short height;
        public sbyte interval;
        public FontPartnerStyle style;
        public bool isCompressComma;
        public bool isReverseFull = false;
        public bool isAdjust = false;

        public neoXItemFont()
        {
            this.fontNo = 0x451;
            this.width = 1;
            this.height = 1;
            this.interval = 0;
            this.style = FontPartnerStyle.None;
            this.isCompressComma = false;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            neoXItemFont item = obj as neoXItemFont;

            if (item == null) return false;

            if (item.fontNo != this.fontNo) return false;
            if (item.width != this.width) return false;
            if (item.height != this.height) return false;
            if (item.interval != this.interval) return false;
            if (item.style != this.style) return false;
            if (item.isCompressComma != this.isCompressComma) return false;
            if (item.isReverseFull != this.isReverseFull) return false;
            if (item.isAdjust != this.isAdjust) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// このオブジェクトのコピーを作成します。
        /// </summary>
        /// <returns></returns>
        public neoXItemFont Copy()
        {
            neoXItemFont font = new neoXItemFont();
            this.CopyTo(font);
            return font;
        }

        public void CopyTo(neoXItemFont nif)
        {
            nif.fontNo = this.fontNo;
            nif.width = this.width;
            nif.height = this.height;
            nif.interval = this.interval;
            nif.style = this.style;
            nif.isCompressComma = this.isCompressComma;
            nif.isReverseFull = this.isReverseFull;
            nif.isAdjust = this.isAdjust;
        }

        public void Write(PartnerBuffer write)
        {

            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(size);
            // Three shorts, one sbyte, the style byte and three bools, in that order; Read mirrors
            // it exactly.
            buf.WriteShort(this.fontNo);
            buf.WriteShort(this.width);
            buf.WriteShort(this.height);
            buf.WriteSbyte(this.interval);
            // Only the low 8 bits of the style value survive this cast.
            buf.WriteByte((byte)this.style);
            buf.WriteBool(this.isCompressComma);
            buf.WriteBool(this.isReverseFull);
            buf.WriteBool(this.isAdjust);
            write.WritePartnerBuffer(buf);
            buf.Dispose();
        }

        public void Read(PartnerBuffer read)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            this.fontNo = buf.ReadShort();
            this.width = buf.ReadShort();
            this.height = buf.ReadShort();
            this.interval = buf.ReadSbyte();
            this.style = (FontPartnerStyle)buf.ReadByte();
            this.isCompressComma = buf.ReadBool();
            this.isReverseFull = buf.ReadBool();
            this.isAdjust = buf.ReadBool();

            buf.Dispose();
        }

        /// <summary>
        /// NEO7フォーマットの値からインスタンスを更新します。
        /// </summary>
        /// <param name="nif"></param>
        public void FromNeo7ItemFont(neo7ItemFont nif)
        {
            // The unchecked casts keep the bit pattern: a neo7 value of 40000 becomes -25536 here
            // and 40000 again in ToNeo7ItemFont. isAdjust is not copied, so it keeps whatever this
            // instance already held.
            this.fontNo = (short)nif.fontNo;
            this.width = (short)nif.width;
            this.height = (short)nif.height;
            this.interval = nif.interval;
            this.style = nif.style;
            this.isCompressComma = nif.isCompressComma;
            this.isReverseFull = nif.isReverseFull;
        }

        /// <summary>
        /// NEO7フォーマット値に変換します。
        /// </summary>
        /// <returns></returns>
        public neo7ItemFont ToNeo7ItemFont()
        {
            neo7ItemFont nif = new neo7ItemFont();
            // isAdjust is not set on the result, so that field is whatever neo7ItemFont starts
            // with.
            nif.fontNo = (ushort)this.fontNo;
            nif.width = (ushort)this.width;
            nif.height = (ushort)this.height;
            nif.interval = this.interval;
            nif.style = this.style;
            nif.isCompressComma = this.isCompressComma;
            nif.isReverseFull = this.isReverseFull;

            return nif;
        }

        /// <summary>
        /// True when style shares at least one bit with st: if style has bits 0x01 and 0x04 set, a
        /// mask of 0x04 or of 0x02|0x04 both give true, and a mask with no bits set gives false.
        /// </summary>
        public bool IsStyle(FontPartnerStyle st)
        {
            return (this.style & st) != 0;
        }
    }
}
