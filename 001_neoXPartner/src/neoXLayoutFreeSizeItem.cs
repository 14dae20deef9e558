/*
 * Holds one layout item's link data, with a fixed-size binary form and conversion to and from the
 * neo7 layout item type. Write packs the fields into a block of size bytes and appends it to the
 * caller's buffer. Read takes a block of the same size, unpacks the same fields in the same order,
 * then sets type from the first character of id. Copy, CopyTo and Equals cover the same ten
 * fields.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    public class neoXLayoutFreeSizeItem
    {

        /// <summary>
        /// Block length passed to MakeAPartnerBuffer by both Write and Read, so a written record
        /// and a read record span the same size.
        /// </summary>
        public const int size = 128;

        public neoXLayoutFreeSizeItem Copy()
        {
            neoXLayoutFreeSizeItem si = new neoXLayoutFreeSizeItem();
            this.CopyTo(si);
            return si;
        }
        /// <summary>
        /// Copies field by field into an existing instance; the fields are strings, shorts, a bool
        /// and an enum, so the two objects share nothing mutable afterwards.
        /// </summary>
        public void CopyTo(neoXLayoutFreeSizeItem si)
        {
            si.id = this.id;
            si.type = this.type;
            si.itemId = this.itemId;
            si.groupId = this.groupId;
            si.upItem = this.upItem;
            si.upDiscance = this.upDiscance;
            si.downLineId = this.downLineId;
            si.downLineDistance = this.downLineDistance;
            si.height = this.height;
            si.isUseTextBoxEx = this.isUseTextBoxEx;
        }
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;
            neoXLayoutFreeSizeItem si = obj as neoXLayoutFreeSizeItem;
            if (si == null)
                return false;
            if (si.id != this.id)
                return false;
            if (si.type != this.type)
                return false;
            if (si.itemId != this.itemId)
                return false;
            if (si.groupId != this.groupId)
                return false;
            if (si.upItem != this.upItem)
                return false;
            if (si.upDiscance != this.upDiscance)
                return false;
            if (si.downLineId != this.downLineId)
                return false;
            if (si.downLineDistance != this.downLineDistance)
                return false;
            if (si.height != this.height)
                return false;
            if (si.isUseTextBoxEx != this.isUseTextBoxEx)
                return false;
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override string ToString()
        {
            return String.Format("{0} {1}({2}) - {3} {4}", this.id, this.type, this.itemId, this.upItem, this.upDiscance);
        }
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            // Fields are written into a separate size-byte block that is then appended to write
            // and released.
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(size);
            // This order, with upItem and upDiscance before itemId, must match Read exactly; type
            // is not written and is rebuilt from id on reading.
            buffer.WriteAsciiString(id, 4);
            buffer.WriteAsciiString(upItem, 4);
            buffer.WriteShort(upDiscance);
            buffer.WriteAsciiString(itemId, 4);
            buffer.WriteAsciiString(groupId, 4);
            buffer.WriteAsciiString(downLineId, 4);
            buffer.WriteShort(downLineDistance);
            buffer.WriteShort(height);
            buffer.WriteBool(isUseTextBoxEx);

            write.WritePartnerBuffer(buffer);
            buffer.Dispose();
        }
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(read, size);
            this.id = buffer.ReadAsciiString(4);
            this.upItem = buffer.ReadAsciiString(4);
            this.upDiscance = buffer.ReadShort();
            this.itemId = buffer.ReadAsciiString(4);
            this.groupId = buffer.ReadAsciiString(4);
            this.downLineId = buffer.ReadAsciiString(4);
            this.downLineDistance = buffer.ReadShort();
            this.height = buffer.ReadShort();
            this.isUseTextBoxEx = buffer.ReadBool();
            buffer.Dispose();

            // Only the first character of id decides type: F, X, G or L. Any other letter leaves
            // type as it was before Read, which is None for a new item.
            if (id[0] == 'F')
            {
                this.type = FreeSizeItemType.FreeSizeItem;
            }
            if (id[0] == 'X')
            {
                this.type = FreeSizeItemType.FixItem;
            }
            if (id[0] == 'G')
            {
                this.type = FreeSizeItemType.Group;
            }
            if (id[0] == 'L')
            {
                this.type = FreeSizeItemType.CutLine;
            }

        }
        public string id = "";


        public FreeSizeItemType type = FreeSizeItemType.None;
        public string itemId = "";
        public string groupId = "";

        public string upItem = "";
        public short upDiscance = 0;
        public string downLineId = "";
        public short downLineDistance = 0;
        public short height = 0;
        public bool isUseTextBoxEx = false;

        /// <summary>
        /// Distances and height arrive as ushort and are cast to short unchecked, so a value above
        /// 32767 wraps; for example, 40000 becomes -25536.
        /// </summary>
        public void FromNeo7LayoutFreeSizeItem(neo7LayoutFreeSizeItem si)
        {
            this.id = si.id;
            this.type = si.type;
            this.itemId = si.itemId;
            this.groupId = si.groupId;
            this.downLineId = si.downLineId;
            this.downLineDistance = (short)si.downLineDistance;
            this.height = (short)si.height;
            this.upItem = si.upItem;
            this.upDiscance = (short)si.upDiscance;
            this.isUseTextBoxEx = si.isUseTextBoxEx;
        }
        /// <summary>
        /// The reverse casts wrap negative values, for example -1 becomes 65535, so a round trip
        /// through both methods keeps the same 16 bits.
        /// </summary>
        public neo7LayoutFreeSizeItem ToNeo7LayoutFreeSizeItem()
        {
            neo7LayoutFreeSizeItem si = new neo7LayoutFreeSizeItem();
            si.id = this.id;
            si.type = this.type;
            si.itemId = this.itemId;
            si.groupId = this.groupId;
            si.downLineId = this.downLineId;
            si.downLineDistance = (ushort)this.downLineDistance;
            si.height = (ushort)this.height;
            si.upItem = this.upItem;
            si.upDiscance = (ushort)this.upDiscance;
            si.isUseTextBoxEx = this.isUseTextBoxEx;
            return si;
        }
    }
}
