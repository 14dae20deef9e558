/*
 * Defines layout settings blocks that copy themselves, compare field by field and serialize to a
 * PartnerBuffer stream in a fixed binary order. Each block's Write fills a fresh buffer sized by
 * the class constant and appends it to the caller's buffer. Read builds a window of the same
 * constant size from the caller's buffer and reads the fields back in the same order. The two list
 * classes write a header holding a signature and an item count, then each item's block right after
 * it, so Read must take the header first and then read exactly that many items from the same
 * source. Copy builds a new instance and fills it through CopyTo, and Equals returns true at once
 * for the same reference before comparing fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Windows.Forms;

namespace neoXPartner
{
    // beef block
    public class neo7LayoutBeef
    {
        /// <summary>
        /// Length passed to MakeAPartnerBuffer in both Write and Read, so every field Write emits
        /// must fit inside it and both sides must keep using the same constant.
        /// </summary>
        public const int size = 512;

        /// <summary>
        /// Declaration order is not wire order: Write puts ai7002Type and the flags between ai2 and
        /// aiex1, and hasMakerAddress right after hasBeefType. When changing the layout, follow
        /// Write and Read, not this list.
        /// </summary>
        public BeefType beefType = BeefType.SingleId;       // 01
        public BeefInputType inputType = BeefInputType.SingleBarcode;   //02
        public byte lines = 3;                      //03
        public bool hasURL = true;                 //04
        /// <summary>
        /// Four 16-entry tables that CopyTo, Equals, Write and Read all walk by array length.
        /// CopyTo copies into the target's existing arrays and Equals indexes the other instance by
        /// this one's length, so any replacement array should keep the same length on both sides.
        /// </summary>
        public UInt16[] ai1 = new UInt16[16];
        public UInt16[] ai2 = new UInt16[16];
        public UInt16[] aiex1 = new UInt16[16];
        public UInt16[] aiex2 = new UInt16[16];
        public byte ai7002Type = 1;    // M7002Type
        public bool hasMaker = false;          //04A
        public bool hasBeef = false;           //05
        public bool hasLeftRight = false;      //06
        public bool hasBeastType = false;     //07
        public bool hasBeefType = false;       //08
        public bool hasMakerAddress = false;       //08
        public bool hasJis = false;            //09
        public bool hasUI1 = false;         //10
        public bool hasUI2 = false;            //11
        /// <summary>
        /// Written as a uint right after aiex2, making it the last field of the block.
        /// </summary>
        public uint cBits = 20;       //12

        /// <summary>
        /// Deep copy: the new instance allocates its own four arrays and CopyTo fills them element
        /// by element, so editing the copy's tables leaves this instance unchanged.
        /// </summary>
        public neo7LayoutBeef Copy()
        {
            neo7LayoutBeef nlbBeef = new neo7LayoutBeef();
            this.CopyTo(nlbBeef);
            return nlbBeef;
        }

        /// <summary>
        /// Overwrites every field of the target. Arrays go through Array.CopyTo from index 0 into
        /// the target's own arrays, which throws ArgumentException if a target array is shorter
        /// than the source.
        /// </summary>
        public void CopyTo(neo7LayoutBeef beef)
        {
            beef.beefType = this.beefType;
            beef.inputType = this.inputType;
            beef.lines = this.lines;
            beef.hasURL = this.hasURL;
            this.ai1.CopyTo(beef.ai1, 0);
            this.ai2.CopyTo(beef.ai2, 0);
            this.aiex1.CopyTo(beef.aiex1, 0);
            this.aiex2.CopyTo(beef.aiex2, 0);
            beef.ai7002Type = this.ai7002Type;
            beef.hasMakerAddress = this.hasMakerAddress;
            beef.hasMaker = this.hasMaker;
            beef.hasBeef = this.hasBeef;
            beef.hasLeftRight = this.hasLeftRight;
            beef.hasBeastType = this.hasBeastType;
            beef.hasBeefType = this.hasBeefType;
            beef.hasJis = this.hasJis;
            beef.hasUI1 = this.hasUI1;
            beef.hasUI2 = this.hasUI2;
            beef.cBits = this.cBits;
        }

        /// <summary>
        /// Same reference gives true through object.Equals; null or another type gives false.
        /// Otherwise every serialized field must match, with the four arrays compared entry by
        /// entry, and the first difference returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;
            neo7LayoutBeef nlbBeef = obj as neo7LayoutBeef;
            if (nlbBeef == null)
                return false;
            if (!(nlbBeef.beefType == this.beefType)) return false;
            if (!(nlbBeef.inputType == this.inputType)) return false;
            if (!(nlbBeef.lines == this.lines)) return false;
            if (!(nlbBeef.hasURL == this.hasURL)) return false;
            for (int ix = 0; ix < this.ai1.Length; ix++)
            {
                if (!(nlbBeef.ai1[ix] == this.ai1[ix]))
                    return false;
            }
            for (int ix = 0; ix < this.ai2.Length; ix++)
            {
                if (!(nlbBeef.ai2[ix] == this.ai2[ix]))
                    return false;
            }
            for (int ix = 0; ix < this.aiex1.Length; ix++)
            {
                if (!(nlbBeef.aiex1[ix] == this.aiex1[ix]))
                    return false;
            }
            for (int ix = 0; ix < this.aiex2.Length; ix++)
            {
                if (!(nlbBeef.aiex2[ix] == this.aiex2[ix]))
                    return false;
            }
            if (!(nlbBeef.ai7002Type == this.ai7002Type)) return false;
            if (!(nlbBeef.hasMaker == this.hasMaker)) return false;
            if (!(nlbBeef.hasMakerAddress == this.hasMakerAddress)) return false;
            if (!(nlbBeef.hasBeef == this.hasBeef)) return false;
            if (!(nlbBeef.hasLeftRight == this.hasLeftRight)) return false;
            if (!(nlbBeef.hasBeastType == this.hasBeastType)) return false;
            if (!(nlbBeef.hasBeefType == this.hasBeefType)) return false;
            if (!(nlbBeef.hasJis == this.hasJis)) return false;
            if (!(nlbBeef.hasUI1 == this.hasUI1)) return false;
            if (!(nlbBeef.hasUI2 == this.hasUI2)) return false;
            if (!(nlbBeef.cBits == this.cBits)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Falls back to object.ToString, which gives the type name.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Builds a standalone buffer of the block size and writes signature 8 followed by the
        /// fields in the order Read expects. It then appends the buffer to write and disposes it.
        /// et is not used here.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(size); //_______________________________0
            // Constant 8 marks this block; the two list headers below use 9 and 7.
            buf.WriteUint(8);                                           //_______________________________4:signature
            buf.WriteByte((byte)this.beefType);                         //_______________________________8:1
            buf.WriteByte((byte)this.inputType);                        //_______________________________9:2
            buf.WriteByte(this.lines);                                  //_______________________________10:3
            buf.WriteBool(this.hasURL);                                 //_______________________________11:4
            foreach (UInt16 ix in this.ai1)                                 //_______________________________12:5~20
                buf.WriteUshort(ix);
            foreach (UInt16 ix in this.ai2)                                 //_______________________________44:21~36
                buf.WriteUshort(ix);
            buf.WriteByte(this.ai7002Type);                                 //_______________________________76:37
            buf.WriteBool(this.hasMaker);                               //_______________________________77:38
            buf.WriteBool(this.hasBeef);                                //_______________________________78:39
            buf.WriteBool(this.hasLeftRight);                           //_______________________________79:40
            buf.WriteBool(this.hasBeastType);                           //_______________________________80:41
            buf.WriteBool(this.hasBeefType);                            //_______________________________81:42
            buf.WriteBool(this.hasMakerAddress);                             //_______________________________82:43
            buf.WriteBool(this.hasJis);                                 //_______________________________83:44
            buf.WriteBool(this.hasUI1);                              //_______________________________84:45
            buf.WriteBool(this.hasUI2);                                 //_______________________________85:46
            // aiex1 and aiex2 follow the flags on the wire even though they are declared next to
            // ai1 and ai2.
            foreach (UInt16 ix in this.aiex1)                               //_______________________________86:47~62
                buf.WriteUshort(ix);
            foreach (UInt16 ix in this.aiex2)                               //_______________________________118:
                buf.WriteUshort(ix);
            buf.WriteUint(this.cBits);                                      //150
            // buf is appended only once every field is in it, and it is disposed only after
            // WritePartnerBuffer has been called.
            write.WritePartnerBuffer(buf);
            buf.Dispose();
        }

        /// <summary>
        /// Takes a window of the block size from read and fills this instance in the exact order
        /// Write used, so a change to either method must be mirrored in the other.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            // The signature is read so the following fields line up; its value is not compared
            // afterwards.
            uint sig = buf.ReadUint();
            // The raw byte is cast straight to the enum, so an unknown byte gives an undefined
            // enum value rather than an error.
            this.beefType = (BeefType)buf.ReadByte();
            this.inputType = (BeefInputType)buf.ReadByte();
            this.lines = buf.ReadByte();
            this.hasURL = buf.ReadBool();
            // Fills the existing arrays in place; their lengths, 16 each by default, decide how
            // many ushorts are consumed.
            for (int ix = 0; ix < this.ai1.Length; ix++)
                this.ai1[ix] = buf.ReadUshort();
            for (int ix = 0; ix < this.ai2.Length; ix++)
                this.ai2[ix] = buf.ReadUshort();
            this.ai7002Type = buf.ReadByte();
            this.hasMaker = buf.ReadBool();
            this.hasBeef = buf.ReadBool();
            this.hasLeftRight = buf.ReadBool();
            this.hasBeastType = buf.ReadBool();
            this.hasBeefType = buf.ReadBool();
            this.hasMakerAddress = buf.ReadBool();
            this.hasJis = buf.ReadBool();
            this.hasUI1 = buf.ReadBool();
            this.hasUI2 = buf.ReadBool();
            for (int ix = 0; ix < this.aiex1.Length; ix++)
                this.aiex1[ix] = buf.ReadUshort();
            for (int ix = 0; ix < this.aiex2.Length; ix++)
                this.aiex2[ix] = buf.ReadUshort();
            this.cBits = buf.ReadUint();
            buf.Dispose();
        }
    }

    // free barcode block
    public class neo7LayoutFreeBarcode
    {
        /// <summary>
        /// Fixed header length holding the signature, item count, index pairs, group id and minimum
        /// height. Items follow as separate blocks, so a list of n items writes the header plus n
        /// item blocks.
        /// </summary>
        public const int headerSize = 64;
        /// <summary>
        /// Eight Int16 start/end pairs, all -1 on a new instance, written and read as signed shorts
        /// in the pairs' declared order.
        /// </summary>
        public Int16 upBarcodeIndexStart = -1;
        public Int16 upBarcodeIndexEnd = -1;
        public Int16 barcodeIndexStart = -1;
        public Int16 barcodeIndexEnd = -1;
        public Int16 downBarcodeIndexStart = -1;
        public Int16 downBarcodeIndexEnd = -1;
        public Int16 vLineIndexStart = -1;
        public Int16 vLineIndexEnd = -1;
        /// <summary>
        /// Written and read as a 4-character ASCII field.
        /// </summary>
        public string barcodeGroupId = "";
        public float barcodeHeightMin = 3.0f;
        /// <summary>
        /// Each item serializes as its own block after the header, and Read rebuilds this list from
        /// the count stored in the header.
        /// </summary>
        public List<neo7LayoutFreeBarcodeItem> items = new List<neo7LayoutFreeBarcodeItem>();

        /// <summary>
        /// Deep copy: items are copied one by one through neo7LayoutFreeBarcodeItem.Copy, so the
        /// new list shares no item objects with this one.
        /// </summary>
        public neo7LayoutFreeBarcode Copy()
        {
            neo7LayoutFreeBarcode freeBarcodeLine = new neo7LayoutFreeBarcode();
            this.CopyTo(freeBarcodeLine);
            return freeBarcodeLine;
        }

        /// <summary>
        /// Clears the target's list before adding copies, so any items it already had are dropped,
        /// not merged.
        /// </summary>
        public void CopyTo(neo7LayoutFreeBarcode lfb)
        {
            lfb.upBarcodeIndexStart = this.upBarcodeIndexStart;
            lfb.upBarcodeIndexEnd = this.upBarcodeIndexEnd;
            lfb.barcodeIndexStart = this.barcodeIndexStart;
            lfb.barcodeIndexEnd = this.barcodeIndexEnd;
            lfb.downBarcodeIndexStart = this.downBarcodeIndexStart;
            lfb.downBarcodeIndexEnd = this.downBarcodeIndexEnd;
            lfb.vLineIndexStart = this.vLineIndexStart;
            lfb.vLineIndexEnd = this.vLineIndexEnd;
            lfb.barcodeGroupId = this.barcodeGroupId;
            lfb.barcodeHeightMin = this.barcodeHeightMin;
            lfb.items.Clear();
            foreach (neo7LayoutFreeBarcodeItem item in this.items)
            {
                lfb.items.Add(item.Copy());
            }
        }

        /// <summary>
        /// Same reference gives true. Otherwise all scalar fields, the item count and each item by
        /// position must match, so the same items in a different order compare unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;
            neo7LayoutFreeBarcode lfb = obj as neo7LayoutFreeBarcode;
            if (lfb == null)
                return false;
            if (!(lfb.upBarcodeIndexStart == this.upBarcodeIndexStart)) return false;
            if (!(lfb.upBarcodeIndexEnd == this.upBarcodeIndexEnd)) return false;
            if (!(lfb.barcodeIndexStart == this.barcodeIndexStart)) return false;
            if (!(lfb.barcodeIndexEnd == this.barcodeIndexEnd)) return false;
            if (!(lfb.downBarcodeIndexStart == this.downBarcodeIndexStart)) return false;
            if (!(lfb.downBarcodeIndexEnd == this.downBarcodeIndexEnd)) return false;
            if (!(lfb.vLineIndexStart == this.vLineIndexStart)) return false;
            if (!(lfb.vLineIndexEnd == this.vLineIndexEnd)) return false;
            if (lfb.barcodeGroupId != this.barcodeGroupId) return false;
            if (!(lfb.barcodeHeightMin == this.barcodeHeightMin)) return false;
            if (!(lfb.items.Count == this.items.Count)) return false;
            for (int ix = 0; ix < this.items.Count; ix++)
            {
                if (!this.items[ix].Equals(lfb.items[ix]))
                    return false;
            }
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
        /// Writes the header first, with signature 9 and the current item count, then appends each
        /// item's block in list order. et is not used for the header and is only handed on to each
        /// item.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(headerSize);   //___________________________0
            buf.WriteUint(9);                                                   //___________________________4:signature
            // Example: a list of three items stores 3 here and is followed by three item blocks of
            // neo7LayoutFreeBarcodeItem.size each.
            buf.WriteUint((uint)this.items.Count);                              //___________________________8:items.Count
            buf.WriteShort(this.upBarcodeIndexStart);       //__________________12:2
            buf.WriteShort(this.upBarcodeIndexEnd);         //__________________14:2
            buf.WriteShort(this.barcodeIndexStart);         //__________________16:2
            buf.WriteShort(this.barcodeIndexEnd);           //__________________18:2
            buf.WriteShort(this.downBarcodeIndexStart);     //__________________20:2
            buf.WriteShort(this.downBarcodeIndexEnd);       //__________________22:2
            buf.WriteShort(this.vLineIndexStart);           //__________________24:2
            buf.WriteShort(this.vLineIndexEnd);             //__________________26:2
            buf.WriteAsciiString(this.barcodeGroupId, 4);   //__________________28:4
            buf.WriteFloat(this.barcodeHeightMin);          //__________________32:4
            // The header must be appended before any item so that a reader meets the count before
            // the item blocks.
            write.WritePartnerBuffer(buf);
            buf.Dispose();
            foreach (neo7LayoutFreeBarcodeItem item in this.items)
                item.Write(write, et);
        }

        /// <summary>
        /// Reads and disposes the header window, then reads cItems item blocks directly from read,
        /// each into a fresh item whose type starts as None. Existing items are discarded first.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, headerSize, false);
            UInt32 sig = buf.ReadUint();
            // Drives the item loop below; a count of 0 leaves items empty.
            UInt32 cItems = buf.ReadUint();
            this.upBarcodeIndexStart = buf.ReadShort();
            this.upBarcodeIndexEnd = buf.ReadShort();
            this.barcodeIndexStart = buf.ReadShort();
            this.barcodeIndexEnd = buf.ReadShort();
            this.downBarcodeIndexStart = buf.ReadShort();
            this.downBarcodeIndexEnd = buf.ReadShort();
            this.vLineIndexStart = buf.ReadShort();
            this.vLineIndexEnd = buf.ReadShort();
            this.barcodeGroupId = buf.ReadAsciiString(4);
            this.barcodeHeightMin = buf.ReadFloat();
            buf.Dispose();
            this.items.Clear();
            // ix is int and cItems is uint, so C# promotes both to long for the comparison and the
            // loop bound holds for any stored count.
            for (int ix = 0; ix < cItems; ix++)
            {
                neo7LayoutFreeBarcodeItem item = new neo7LayoutFreeBarcodeItem();
                item.Read(read, et);
                this.items.Add(item);
            }
        }
    }

    // free barcode item       //size 128
    public class neo7LayoutFreeBarcodeItem
    {
        /// <summary>
        /// Fixed block length for one item, used by both Write and Read.
        /// </summary>
        public const int size = 128;
        public string id = "";
        /// <summary>
        /// type is not serialized; Read derives it from the first character of id.
        /// </summary>
        public FreeBarcodeItemType type = FreeBarcodeItemType.None ;
        public string itemId = "";
        public string groupId = "";
        public string upItem= "";
        /// <summary>
        /// upDiscance and downDistance are written as ushorts right after upItem and downItem.
        /// </summary>
        public UInt16 upDiscance = 0;
        public string downItem = "";
        public UInt16 downDistance = 0;
        public UInt16 height = 0;
        /// <summary>
        /// Serialized as a uint, so the enum's integer value is what lands in the block.
        /// </summary>
        public FreeBarcodeAlignType align = FreeBarcodeAlignType.Top;
        public bool isUseTextBoxEx = false;
        public bool isMaxSize = false;

        /// <summary>
        /// Every field is a string, enum, number or bool, so the field-by-field CopyTo gives an
        /// independent item.
        /// </summary>
        public neo7LayoutFreeBarcodeItem Copy()
        {
            neo7LayoutFreeBarcodeItem fbitem = new neo7LayoutFreeBarcodeItem();
            this.CopyTo(fbitem);
            return fbitem;
        }

        /// <summary>
        /// Copies type along with id, so a copy keeps whatever type was set even if it does not
        /// match id's first character.
        /// </summary>
        public void CopyTo(neo7LayoutFreeBarcodeItem fbi)
        {
            fbi.id = this.id;
            fbi.type = this.type;
            fbi.itemId = this.itemId;
            fbi.groupId = this.groupId;
            fbi.upItem = this.upItem;
            fbi.upDiscance = this.upDiscance;
            fbi.downItem = this.downItem;
            fbi.downDistance = this.downDistance;
            fbi.height = this.height;
            fbi.align = this.align;
            fbi.isUseTextBoxEx = this.isUseTextBoxEx;
            fbi.isMaxSize = this.isMaxSize;
        }

        /// <summary>
        /// Compares type as well as id. An item whose type was set by hand and one restored by Read
        /// from the same id can compare unequal when the type differs from what id's first letter
        /// maps to.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;
            neo7LayoutFreeBarcodeItem fbi = obj as neo7LayoutFreeBarcodeItem;
            if (fbi == null)
                return false;
            if (fbi.id != this.id) return false;
            if (!(fbi.type == this.type)) return false;
            if (!(fbi.itemId == this.itemId)) return false;
            if (!(fbi.groupId == this.groupId)) return false;
            if (!(fbi.upItem == this.upItem)) return false;
            if (!(fbi.upDiscance == this.upDiscance)) return false;
            if (!(fbi.downItem == this.downItem)) return false;
            if (!(fbi.downDistance == this.downDistance)) return false;
            if (!(fbi.height == this.height)) return false;
            if (!(fbi.align == this.align)) return false;
            if (!(fbi.isUseTextBoxEx == this.isUseTextBoxEx)) return false;
            if (!(fbi.isMaxSize == this.isMaxSize)) return false;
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
        /// Write order is id, align, upItem, downItem, the two distances, itemId, groupId, height,
        /// then the two flags. It follows neither the declaration order nor the Equals order, only
        /// Read. No signature and no type are written.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(size); //__________________________0
            buf.WriteAsciiString(this.id, 4);            //____________________________4:id
            buf.WriteUint((UInt32)this.align);           //____________________________8:align
            buf.WriteAsciiString(this.upItem, 4);        //____________________________12:upItem
            buf.WriteAsciiString(this.downItem, 4);      //____________________________16:downItem
            buf.WriteUshort(this.upDiscance);            //____________________________20:upDiscance
            buf.WriteUshort(this.downDistance);          //____________________________22:downDistance
            buf.WriteAsciiString(this.itemId, 4);        //____________________________24:itemId
            buf.WriteAsciiString(this.groupId, 4);       //____________________________28:groupId
            buf.WriteUshort(this.height);                //____________________________32:height
            buf.WriteBool(this.isUseTextBoxEx);         //_____________________________34:
            buf.WriteBool(this.isMaxSize);              //_____________________________35:
            write.WritePartnerBuffer(buf);
            buf.Dispose();
        }

        /// <summary>
        /// Reads the fields in Write's order from a window of the item size, disposes the window,
        /// and then sets type from id.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            this.id = buf.ReadAsciiString(4);
            this.align = (FreeBarcodeAlignType)buf.ReadUint();
            this.upItem = buf.ReadAsciiString(4);
            this.downItem = buf.ReadAsciiString(4);
            this.upDiscance = buf.ReadUshort();
            this.downDistance = buf.ReadUshort();
            this.itemId = buf.ReadAsciiString(4);
            this.groupId = buf.ReadAsciiString(4);
            this.height = buf.ReadUshort();
            this.isUseTextBoxEx = buf.ReadBool();
            this.isMaxSize = buf.ReadBool();
            buf.Dispose();
            // Maps the leading character to a type: 'F' to FreeItem, 'X' to FixItem, 'G' to Group
            // and 'B' to Barcode. Any other character leaves type unchanged, which is None for the
            // fresh items neo7LayoutFreeBarcode.Read creates. id needs at least one character
            // here, since id[0] on an empty string throws IndexOutOfRangeException.
            if (this.id[0] == 'F')
            {
                this.type = FreeBarcodeItemType.FreeItem;
            }
            if (this.id[0] == 'X')
            {
                this.type = FreeBarcodeItemType.FixItem;
            }
            if (this.id[0] == 'G')
            {
                this.type = FreeBarcodeItemType.Group;
            }
            if (this.id[0] == 'B')
            {
                this.type = FreeBarcodeItemType.Barcode;
            }
        }
    }

    /// <summary>
    /// List-only block: a header carrying signature 7 and the item count, followed by one block per
    /// neo7LayoutFreeSizeItem in list order.
    /// </summary>
    public class neo7LayoutFreeSize
    {
        /// <summary>
        /// Length of the header window used by both Write and Read; only the signature and count
        /// are written into it.
        /// </summary>
        public const int headerSize = 64;
        public List<neo7LayoutFreeSizeItem> items = new List<neo7LayoutFreeSizeItem>();

        public neo7LayoutFreeSize Copy()
        {
            neo7LayoutFreeSize freeSize = new neo7LayoutFreeSize();
            this.CopyTo(freeSize);
            return freeSize;
        }

        /// <summary>
        /// Clears the target's list and adds a Copy of each item, so the target ends with its own
        /// item objects.
        /// </summary>
        public void CopyTo(neo7LayoutFreeSize fs)
        {
            fs.items.Clear();
            foreach (neo7LayoutFreeSizeItem item in this.items)
            {
                fs.items.Add(item.Copy());
            }
        }

        /// <summary>
        /// Same reference gives true. Otherwise the counts must match and items must be equal
        /// position by position. The loop uses fs.items.Count, which equals this.items.Count once
        /// the count check has passed.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;
            neo7LayoutFreeSize fs = obj as neo7LayoutFreeSize;
            if (fs == null)
                return false;
            if (!(fs.items.Count == this.items.Count)) return false;
            for (int ix = 0; ix < fs.items.Count; ix++)
            {
                if (!this.items[ix].Equals(fs.items[ix]))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Example: a list of three items gives "ItemCount: 3".
        /// </summary>
        public override string ToString()
        {
            return string.Format("ItemCount: {0}", this.items.Count);
        }

        /// <summary>
        /// Writes the header with signature 7 and the current count, appends it, disposes it, then
        /// writes each item after it. A reader must therefore take the header first to learn how
        /// many item blocks follow.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(headerSize);    //___________________________0
            buf.WriteUint(7);                                                   //___________________________4:signature
            buf.WriteUint((uint)this.items.Count);                              //___________________________8:items.Count

            write.WritePartnerBuffer(buf);
            buf.Dispose();
            foreach (neo7LayoutFreeSizeItem item in this.items)
                item.Write(write, et);
        }

        /// <summary>
        /// Reads the signature and count from the header window without comparing the signature,
        /// disposes the window, and then reads exactly cItems items from read into a cleared list.
        /// A stored count of 0 gives an empty list.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, headerSize, false);
            UInt32 sig = buf.ReadUint();
            UInt32 cItems = buf.ReadUint();
            buf.Dispose();
            this.items.Clear();
            for (int ix = 0; ix < cItems; ix++)
            {
                neo7LayoutFreeSizeItem item = new neo7LayoutFreeSizeItem();
                item.Read(read, et);
                this.items.Add(item);
            }
        }
    }
}
