/*
 * Extends the shared item fields for the preset-number item with three flags, a font and an
 * alignment. Copy, Equals, Write and Read delegate to the base first and then handle these fields.
 * Write stores the fields in a separate childSize block after the base block. FromNeo7Item and
 * ToNeo7Item move the same fields between this class and neo7PresetNoItem, converting font and
 * alignment through their own methods.
 */
using System;

namespace neoXPartner
{
    public class neoXPresetNoItem : neoXItemBase
    {
        public bool isFullZero = false;
        public neoXItemFont myFont = new neoXItemFont();
        public neoXItemAlign align = new neoXItemAlign();
        public bool isPrintWide = false;
        public bool isCancelFullZeroPrint = false;

        /// <summary>
        /// Marks the item as a preset number. Read later overwrites type from the stream.
        /// </summary>
        public neoXPresetNoItem()
        {
            this.type = ItemType.PresetNo;
        }

        #region neoXPresetNoItem

        /// <summary>
        /// Font and alignment are copied into new instances so the target never shares them. The
        /// flags are plain values.
        /// </summary>
        public void CopyTo(neoXPresetNoItem po)
        {
            base.CopyTo(po);
            po.isFullZero = this.isFullZero;
            po.isCancelFullZeroPrint = this.isCancelFullZeroPrint;
            po.isPrintWide = this.isPrintWide;
            po.align = this.align.Copy();
            po.myFont = this.myFont.Copy();
        }

        public neoXPresetNoItem Copy()
        {
            neoXPresetNoItem po = new neoXPresetNoItem();
            this.CopyTo(po);
            return po;
        }

        /// <summary>
        /// Shared fields are compared first, then the flags, then alignment and font through their
        /// own Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;

            neoXPresetNoItem po = obj as neoXPresetNoItem;
            if (po == null)
                return false;

            if (po.isFullZero != this.isFullZero)
                return false;
            if (po.isCancelFullZeroPrint != this.isCancelFullZeroPrint)
                return false;
            if (po.isPrintWide != this.isPrintWide)
                return false;
            if (!this.align.Equals(po.align))
                return false;
            if (!this.myFont.Equals(po.myFont))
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
        /// The block stores alignment and font before the three flags, which is not the declaration
        /// order. Read follows this stream order.
        /// </summary>
        public override void Write(PartnerBuffer write, EncodeTransfer et)
        {
            base.Write(write, et);

            PartnerBuffer bw = PartnerBuffer.MakeAPartnerBuffer(neoXItemBase.childSize);
            this.align.Write(bw);
            this.myFont.Write(bw);
            bw.WriteBool(this.isPrintWide);
            bw.WriteBool(this.isFullZero);
            bw.WriteBool(this.isCancelFullZeroPrint);

            write.WritePartnerBuffer(bw);
            bw.Dispose();
        }

        public override void Read(PartnerBuffer read, EncodeTransfer et)
        {
            base.Read(read, et);

            PartnerBuffer bw = PartnerBuffer.MakeAPartnerBuffer(read, neoXItemBase.childSize, false);
            this.align.Read(bw);
            this.myFont.Read(bw);
            this.isPrintWide = bw.ReadBool();
            this.isFullZero = bw.ReadBool();
            this.isCancelFullZeroPrint = bw.ReadBool();

            bw.Dispose();
        }

        /// <summary>
        /// Fills the existing align and myFont objects in place rather than replacing them.
        /// </summary>
        public void FromNeo7Item(neo7PresetNoItem po)
        {
            base.FromNeo7Item(po);

            isFullZero = po.isFullZero;
            isCancelFullZeroPrint = po.isCancelFullZeroPrint;
            isPrintWide = po.isPrintWide;
            align.FromNeo7ItemAlign(po.align);
            myFont.FromNeo7ItemFont(po.myFont);
        }

        /// <summary>
        /// Creates a new neo7PresetNoItem, fills its shared fields through the base, then sets the
        /// flags and new font and alignment objects.
        /// </summary>
        public neo7PresetNoItem ToNeo7Item()
        {
            neo7PresetNoItem po = new neo7PresetNoItem();
            base.ToNeo7Item(po);

            po.isFullZero = isFullZero;
            po.isCancelFullZeroPrint = isCancelFullZeroPrint;
            po.isPrintWide = isPrintWide;
            po.align = align.ToNeo7ItemAlign();
            po.myFont = myFont.ToNeo7ItemFont();

            return po;
        }

        #endregion
    }
}
