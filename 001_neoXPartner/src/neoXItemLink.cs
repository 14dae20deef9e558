/*
 * Ties an item to a parent item key with a link type and offset, and moves these values to a
 * PartnerBuffer or the neo7ItemLink form. Write and Read work directly on the shared buffer in the
 * order key, type byte, int offset. The neo7 form packs type and offset into one value, so
 * conversion to it keeps only part of the offset.
 */
using System;
using System.Collections.Generic;


namespace neoXPartner
{
    /// <summary>
    /// リンク用の属性です。
    /// </summary>
    public class neoXItemLink
    {
        public string parentItemKey = ""; // 4Byte
        public ItemLinkType linkType = ItemLinkType.Left;
        public int offset = 0;


        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            neoXItemLink item = obj as neoXItemLink;

            if (item == null) return false;
            if (item.parentItemKey != this.parentItemKey) return false;
            if (item.offset != this.offset) return false;
            if (item.linkType != this.linkType) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void CopyTo(neoXItemLink link)
        {
            link.parentItemKey = this.parentItemKey; // 4Byte
            link.offset = this.offset;
            link.linkType = this.linkType;
        }

        public neoXItemLink Copy()
        {
            neoXItemLink link = new neoXItemLink();
            this.CopyTo(link);
            return link;
        }

        public void Write(PartnerBuffer write)
        {
            write.WriteAsciiString(this.parentItemKey, 4);
            write.WriteByte((byte)this.linkType);
            write.WriteInt(this.offset);
        }

        public void Read(PartnerBuffer read)
        {
            this.parentItemKey = read.ReadAsciiString(4);
            this.linkType = (ItemLinkType)read.ReadByte();
            this.offset = read.ReadInt();
        }

        /// <summary>
        /// NEO7フォーマットの値からインスタンスを更新します。
        /// </summary>
        /// <param name="link"></param>
        public void FromNeo7ItemLink(neo7ItemLink link)
        {
            this.parentItemKey = link.parentItemKey;
            // The low 6 bits give the offset and the bits from 14 up give the type: 0x4005 yields
            // offset 5 and type value 1, 0x8005 yields offset 5 and type value 2, and bits 6 to 13
            // are dropped.
            this.offset = link.offset & 0x003F;
            int type = link.offset >> 14;
            this.linkType = (ItemLinkType)(byte)type;
        }


        public neo7ItemLink ToNeo7ItemLink()
        {
            neo7ItemLink link = new neo7ItemLink();
            link.parentItemKey = this.parentItemKey;
            // Offsets above 63 keep only their low 6 bits, so 70 is stored as 6; Right then adds
            // 0x4000 and AI 0x8000, turning offset 5 into 0x4005 or 0x8005, while Left leaves the
            // high bits clear.
            link.offset = (ushort)(this.offset & 0x3F); // 下位6ビットを保持
            switch (this.linkType)
            {
                case ItemLinkType.Left:
                    break;
                case ItemLinkType.Right:
                    link.offset |= 0x4000;
                    break;
                case ItemLinkType.AI:
                    link.offset |= 0x8000;
                    break;
            }

            return link;
        }
    }
}
