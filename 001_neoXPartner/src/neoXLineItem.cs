/*
 * Adds line and rectangle geometry to the shared item fields: an end point, line style, width,
 * fill and a border flag. Copy, Equals, Write and Read each run the base version first and then
 * handle these fields. Write places these fields in a second block of childSize after the base
 * block. The neo7 conversions map the fields onto neo7LineItem's separate line and rec
 * sub-objects, choosing between them by the line item type.
 */
using System;

namespace neoXPartner
{
    public class neoXLineItem : neoXItemBase
    {
        public LineItemType lineItemType;
        public bool isNotPrintOutBorder = false;
        public short endX;
        public short endY;
        public LineType lineType;
        public byte lineWidth;
        public FillType fillType;
        /// <summary>
        /// Marks the item as a line. Read later overwrites type with the value taken from the
        /// stream.
        /// </summary>
        public neoXLineItem()
        {
            this.type = ItemType.Line;
        }

        #region neoXLineItem

        /// <summary>
        /// This overloads rather than overrides CopyTo, so it runs only when the target is
        /// statically a neoXLineItem. It copies the shared fields before the line fields.
        /// </summary>
        public void CopyTo(neoXLineItem line)
        {
            base.CopyTo(line);
            line.lineItemType = this.lineItemType;
            line.endX = this.endX;
            line.endY = this.endY;
            line.lineType = this.lineType;
            line.lineWidth = this.lineWidth;
            line.fillType = this.fillType;
            line.isNotPrintOutBorder = this.isNotPrintOutBorder;
        }

        /// <summary>
        /// Hides the base Copy. Called through a neoXItemBase reference, the base version runs
        /// instead and returns a plain neoXItemBase without line fields.
        /// </summary>
        public neoXLineItem Copy()
        {
            neoXLineItem line = new neoXLineItem();
            this.CopyTo(line);
            return line;
        }

        /// <summary>
        /// The shared fields are checked first, and any difference there returns false. A plain
        /// neoXItemBase whose shared fields match still fails the cast below.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;

            neoXLineItem line = obj as neoXLineItem;
            if (line == null)
                return false;
            if (line.lineItemType != this.lineItemType)
                return false;
            if (line.endX != this.endX)
                return false;
            if (line.endY != this.endY)
                return false;
            if (line.lineType != this.lineType)
                return false;
            if (line.lineWidth != this.lineWidth)
                return false;
            if (line.fillType != this.fillType)
                return false;
            if (line.isNotPrintOutBorder != this.isNotPrintOutBorder)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// The line fields go into their own childSize block after the base block, and Read expects
        /// this same order.
        /// </summary>
        public override void Write(PartnerBuffer write, EncodeTransfer et)
        {
            base.Write(write, et);

            PartnerBuffer bw = PartnerBuffer.MakeAPartnerBuffer(neoXItemBase.childSize);
            bw.WriteByte((byte)this.lineItemType);
            bw.WriteShort(this.endX);
            bw.WriteShort(this.endY);
            bw.WriteByte((byte)this.lineType);
            bw.WriteByte(this.lineWidth);
            bw.WriteByte((byte)this.fillType);
            bw.WriteBool(this.isNotPrintOutBorder);

            write.WritePartnerBuffer(bw);
            bw.Dispose();
        }

        /// <summary>
        /// Reads the base block first, then a childSize block whose field order mirrors Write.
        /// </summary>
        public override void Read(PartnerBuffer read, EncodeTransfer et)
        {
            base.Read(read, et);

            PartnerBuffer bw = PartnerBuffer.MakeAPartnerBuffer(read, neoXItemBase.childSize, false);
            this.lineItemType = (LineItemType)bw.ReadByte();
            this.endX = bw.ReadShort();
            this.endY = bw.ReadShort();
            this.lineType = (LineType)bw.ReadByte();
            this.lineWidth = bw.ReadByte();
            this.fillType = (FillType)bw.ReadByte();
            this.isNotPrintOutBorder = bw.ReadBool();

            bw.Dispose();
        }

        /// <summary>
        /// Only Line and Rectangle are mapped. For any other lineItemType, the end point, style,
        /// width, fill and border flag keep their current values. A Line carries no fill type or
        /// border flag, so those two fields also keep their current values in that case.
        /// </summary>
        public void FromNeo7Item(neo7LineItem line)
        {
            base.FromNeo7Item(line);

            this.lineItemType = line.lineType;
            if (this.lineItemType == LineItemType.Line)
            {
                this.endX = line.line.x;
                this.endY = line.line.y;
                this.lineType = line.line.line.lineType;
                this.lineWidth = line.line.line.lineWidth;
            }
            if (this.lineItemType == LineItemType.Rectangle)
            {
                this.endX = line.rec.x;
                this.endY = line.rec.y;
                this.lineType = line.rec.line.lineType;
                this.lineWidth = line.rec.line.lineWidth;
                this.fillType = line.rec.fillType;
                this.isNotPrintOutBorder = line.rec.isNotPrintOutBorder;
            }
        }

        /// <summary>
        /// Fills either line.line or line.rec according to lineItemType, leaving the other
        /// sub-object as the new neo7LineItem created it.
        /// </summary>
        public neo7LineItem ToNeo7Item()
        {
            neo7LineItem line = new neo7LineItem();
            base.ToNeo7Item(line);

            line.lineType = this.lineItemType;
            if (this.lineItemType == LineItemType.Line)
            {
                line.line.x = this.endX;
                line.line.y = this.endY;
                line.line.line.lineType = this.lineType;
                line.line.line.lineWidth = this.lineWidth;
            }
            if (lineItemType == LineItemType.Rectangle)
            {
                line.rec.x = this.endX;
                line.rec.y = this.endY;
                line.rec.line.lineType = this.lineType;
                line.rec.line.lineWidth = this.lineWidth;
                line.rec.fillType = this.fillType;
                line.rec.isNotPrintOutBorder = this.isNotPrintOutBorder;
            }

            return line;
        }

        #endregion

    }
}
