/*
 * Describes a line-drawing field as the shared item header plus a lineType. lineType chooses
 * whether a straight-line block or a rectangle block follows. On the wire, the header comes first,
 * then a type byte and 31 spacer bytes, and then only the block that matches lineType. Both the
 * line and rectangle objects are kept, compared and copied whatever the type is.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// 线条数据项
    /// </summary>
    public class neo7LineItem : neo7ItemBase
    {
        public LineItemType lineType;
        public neo7ItemLine line = new neo7ItemLine();
        public neo7ItemRectangle rec = new neo7ItemRectangle();

        /// <summary>
        /// The type byte and its 31 spacer bytes come before the shape block. The shape's start
        /// therefore does not depend on the type. A lineType other than Line or Rectangle writes no
        /// shape data, and Read then reads none.
        /// </summary>
        public override void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
            base.Write(buffer, et);
            buffer.WriteByte((byte)lineType);
            buffer.WriteReverse(31);
            switch (lineType)
            {
                case LineItemType.Line:
                    line.Write(buffer);
                    break;

                case LineItemType.Rectangle:
                    rec.Write(buffer);
                    break;
            }
        }

        public override void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
            base.Read(buffer, et);
            lineType = (LineItemType)buffer.ReadByte();
            buffer.ReadByteArray(31);
            switch (lineType)
            {
                case LineItemType.Line:
                    line.Read(buffer);
                    break;

                case LineItemType.Rectangle:
                    rec.Read(buffer);
                    break;
            }
        }

        /// <summary>
        /// Both shapes are compared even though only one is serialized. Two items that round-trip
        /// to the same bytes can still differ in the unused shape.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;
            neo7LineItem item = obj as neo7LineItem;
            if (item == null) return false;
            if (item.lineType != lineType) return false;
            if (!item.rec.Equals(rec)) return false;
            if (!item.line.Equals(line)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The parameter is named line, like the field, so this.line is needed to reach the
        /// source's own line object.
        /// </summary>
        public void CopyTo(neo7LineItem line)
        {
            base.CopyTo(line);
            line.lineType = lineType;
            line.rec = rec.Copy();
            line.line = this.line.Copy();
        }

        public override neo7ItemBase Copy()
        {
            neo7LineItem re = new neo7LineItem();
            this.CopyTo(re);
            return re;
        }
    }
}
