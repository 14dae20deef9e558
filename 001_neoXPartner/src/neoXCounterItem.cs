/*
 * Describes a print-count item and converts it between the binary record, the neo7 item type and
 * deep copies. Write and Read handle the common item fields through neoXItemBase first. A 256-size
 * block then holds alignment, font and counter settings in that fixed order, and only the counter
 * part uses the text encoder.
 */
namespace neoXPartner
{
    /// <summary>
    /// 打印次数条目
    /// </summary>
    public class neoXCounterItem : neoXItemBase
    {
        /// <summary>
        /// 对齐配置
        /// </summary>
        public neoXItemAlign align = new neoXItemAlign();
        /// <summary>
        /// 字体配置
        /// </summary>
        public neoXItemFont myFont = new neoXItemFont();
        /// <summary>
        /// 打印次数配置
        /// </summary>
        public neoXItemCounter coutner = new neoXItemCounter();

        /// <summary>
        /// Only the item type is set; the three configuration objects come from their field
        /// initializers.
        /// </summary>
        public neoXCounterItem()
        {
            this.type = ItemType.Counter;
        }

        /// <summary>
        /// Each configuration is copied with its own Copy, so the copy shares no mutable part with
        /// this item.
        /// </summary>
        public void CopyTo(neoXCounterItem cc)
        {
            base.CopyTo(cc);
            cc.align = this.align.Copy();
            cc.myFont = this.myFont.Copy();
            cc.coutner = this.coutner.Copy();
        }

        public neoXCounterItem Copy()
        {
            neoXCounterItem r = new neoXCounterItem();
            this.CopyTo(r);
            return r;
        }

        /// <summary>
        /// The base fields must match first, then alignment, font and counter settings.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;
            neoXCounterItem counter = obj as neoXCounterItem;
            if (counter == null) return false;
            if (!this.align.Equals(counter.align)) return false;
            if (!this.myFont.Equals(counter.myFont)) return false;
            if (!this.coutner.Equals(counter.coutner)) return false;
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

        public override void Write(PartnerBuffer write, EncodeTransfer et)
        {
            base.Write(write, et);
            PartnerBuffer t = PartnerBuffer.MakeAPartnerBuffer(256);

            align.Write(t);
            myFont.Write(t);
            coutner.Write(t, et);

            write.WritePartnerBuffer(t);
            t.Dispose();
        }

        public override void Read(PartnerBuffer read, EncodeTransfer et)
        {
            base.Read(read, et);
            // Reads the 256-size block in the same order Write uses; changing the order on one
            // side misaligns every field after it.
            PartnerBuffer t = PartnerBuffer.MakeAPartnerBuffer(read, 256, false);

            align.Read(t);
            myFont.Read(t);
            coutner.Read(t, et);

            t.Dispose();
        }

        public void FromNeo7Item(neo7CounterItem cc)
        {
            base.FromNeo7Item(cc);
            this.align.FromNeo7ItemAlign(cc.align);
            this.myFont.FromNeo7ItemFont(cc.myFont);
            this.coutner.FromNeo7ItemCounter(cc.coutner);
        }

        public neo7CounterItem ToNeo7Item()
        {
            neo7CounterItem r = new neo7CounterItem();
            this.ToNeo7Item(r);

            r.align = this.align.ToNeo7ItemAlign();
            r.myFont = this.myFont.ToNeo7ItemFont();
            r.coutner = this.coutner.ToNeo7ItemCounter();
            return r;
        }
    }
}
