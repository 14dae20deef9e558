/*
 * Holds one child layout: a header, an ordered list of print items, a print setting, optional
 * free-size and free-barcode blocks, and two string tables keyed by Int16. It moves that data to
 * and from PartnerBuffer streams, and it can also be filled from the neo7 model. Write emits each
 * part as its own section, a 32-bit length followed by the section bytes, in a fixed order. The
 * free-size and free-barcode sections appear only when the matching header flags are set, and
 * GetWriteDataCount counts the same way. Each section opens with a tag equal to cid plus a section
 * number, and ReadData decodes one section per call by taking that tag modulo 100. Copy and CopyTo
 * make deep copies, and Equals compares content rather than identity.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner
{
    public class neoXChildLayout
    {
        /// <summary>
        /// Sizes of the fixed blocks that open the items, fix-data and formula sections with a tag
        /// and an entry count. Each writer and its matching reader use the same constant, so
        /// changing one of these changes the stream format for both.
        /// </summary>
        public const int itemsHeaderSize = 64;
        public const int fixDatasHeaderSize = 64;
        public const int formulaDatasHeaderSize = 64;

        /// <summary>
        /// Base of every section tag this layout writes: the header uses cid+1, items cid+2, the
        /// print setting cid+3, fix data cid+6 and formulas cid+7. ReadData maps 4 and 5 to free
        /// size and free barcode. The section number is recovered as tag % 100, so this only works
        /// when cid is a multiple of 100; with cid 200, the print-setting tag 203 gives 3.
        /// </summary>
        public int cid;
        /// <summary>
        /// Nothing in this class sets, copies or compares this reference, so Copy leaves it null on
        /// the new object.
        /// </summary>
        public neoXLayout owner = null;
        public neoXChildLayoutHeader header=new neoXChildLayoutHeader();
        /// <summary>
        /// Order matters here: WriteItems writes the items in list order, and Equals compares the
        /// two lists position by position.
        /// </summary>
        public List<neoXItemBase> items=new List<neoXItemBase>();
        public neoXLayoutPrintSetting printSetting=new neoXLayoutPrintSetting();
        public neoXLayoutFreeSize freeSize = new neoXLayoutFreeSize();
        public neoXLayoutFreeBarcode freeBarcode=new neoXLayoutFreeBarcode();
        /// <summary>
        /// Each entry is written as a 16-bit key, a 16-bit byte length and then the text. Equals
        /// compares these tables by key, so insertion order does not matter.
        /// </summary>
        public Dictionary<Int16, string> fixDatas = new Dictionary<Int16, string>();
        public Dictionary<Int16, string> formulas = new Dictionary<Int16, string>();

        /// <summary>
        /// Compares by content: cid, then header, free size, free barcode and print setting through
        /// their own Equals, then the item lists pairwise, then both tables entry by entry. The
        /// owner reference is ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            // object.Equals here is reference equality, so the same instance matches without
            // comparing any fields.
            if (base.Equals(obj))
            {
                return true;
            }
            neoXChildLayout other = obj as neoXChildLayout;
            if (other == null)
            {
                return false;
            }
            if (other.cid != this.cid)
            {
                return false;
            }
            if (!other.header.Equals(this.header))
            {
                return false;
            }
            if (!other.freeSize.Equals(this.freeSize))
            {
                return false;
            }
            if (!other.freeBarcode.Equals(this.freeBarcode))
            {
                return false;
            }
            if (!other.printSetting.Equals(this.printSetting))
            {
                return false;
            }
            // Checking the counts first keeps other.items[i] in range inside the loop below.
            if (other.items.Count != this.items.Count)
            {
                return false;
            }
            for (int i = 0; i < this.items.Count; i++)
            {
                if (!this.items[i].Equals(other.items[i]))
                {
                    return false;
                }
            }
            if (other.fixDatas.Count != this.fixDatas.Count)
            {
                return false;
            }
            // Equal counts, plus every key of this table present in the other with the same value,
            // means the two tables hold exactly the same entries.
            foreach (KeyValuePair<Int16, string> kvp in this.fixDatas)
            {
                if (!other.fixDatas.ContainsKey(kvp.Key) || other.fixDatas[kvp.Key] != kvp.Value)
                {
                    return false;
                }
            }
            if (other.formulas.Count != this.formulas.Count)
            {
                return false;
            }
            foreach (KeyValuePair<Int16, string> kvp in this.formulas)
            {
                if (!other.formulas.ContainsKey(kvp.Key) || other.formulas[kvp.Key] != kvp.Value)
                {
                    return false;
                }
            }
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return this.header.ToString()+String.Format(" cid:{0}", this.cid);
        }
        /// <summary>
        /// Returns a deep copy built by CopyTo on a fresh object; owner is not copied and stays
        /// null.
        /// </summary>
        public neoXChildLayout Copy()
        {
            neoXChildLayout newone = new neoXChildLayout();
            this.CopyTo(newone);
            return newone;
        }
        /// <summary>
        /// Overwrites the target's contents with deep copies of this layout's parts. The target's
        /// dictionaries and item list are cleared and refilled in place rather than replaced, so
        /// any other reference to those collections sees the new contents.
        /// </summary>
        public void CopyTo(neoXChildLayout clyt)
        {
            clyt.cid = this.cid;
            clyt.header = this.header.Copy();
            clyt.freeSize = this.freeSize.Copy();
            clyt.freeBarcode = this.freeBarcode.Copy();
            clyt.printSetting = this.printSetting.Copy();
            clyt.fixDatas.Clear();
            foreach (KeyValuePair<Int16, string> kvp in this.fixDatas)
            {
                // Strings are immutable, so copying the references gives an independent table.
                clyt.fixDatas[kvp.Key] = kvp.Value;
            }
            clyt.formulas.Clear();
            foreach (KeyValuePair<Int16, string> kvp in this.formulas)
            {
                clyt.formulas[kvp.Key] = kvp.Value;
            }
            clyt.items.Clear();
            // Each item is copied through the Copy method of its concrete type. The checks below
            // are not exclusive, so when an item passes more than one of them, the last matching
            // check produces the copy.
            foreach (neoXItemBase item in this.items)
            {
                neoXItemBase newitem = null;
                if (item is neoXTextItem)
                {
                    newitem = (item as neoXTextItem).Copy();
                }
                if (item is neoXPriceItem)
                {
                    newitem = (item as neoXPriceItem).Copy();
                }
                if (item is neoXBarcodeItem)
                {
                    newitem = (item as neoXBarcodeItem).Copy();
                }
                if (item is neoXDiscountItem)
                {
                    newitem = (item as neoXDiscountItem).Copy();
                }
                if (item is neoXDateTimeItem)
                {
                    newitem = (item as neoXDateTimeItem).Copy();
                }
                if (item is neoXImageItem)
                {
                    newitem = (item as neoXImageItem).Copy();
                }
                if (item is neoXPresetNoItem)
                {
                    newitem = (item as neoXPresetNoItem).Copy();
                }
                if (item is neoXLineItem)
                {
                    newitem = (item as neoXLineItem).Copy();
                }
                if (item is neoXCounterItem)
                {
                    newitem = (item as neoXCounterItem).Copy();
                }
                if (item is neoXSpecialItem)
                {
                    newitem = (item as neoXSpecialItem).Copy();
                }
                // An item whose type matches none of the checks above leaves newitem null and is
                // not carried into the target.
                if (newitem != null)
                {
                    clyt.items.Add(newitem);
                }
            }
        }

        /// <summary>
        /// cid
        /// header
        /// items
        /// printSettings
        /// [freeSizeDatas]
        /// [barcodeDatas]
        /// fixDatas
        /// formulas
        /// </summary>
        /// <returns></returns>
        public int GetWriteDataCount()
        {
            // Five sections are always written: header, items, print setting, fix data and
            // formulas. Each free flag adds one more, matching Write; for example, isFreeSize true
            // and isFreeBarcode false gives 6.
            int count = 5;
            if (this.header.isFreeSize)
            {
                count += 1;
            }
            if (this.header.isFreeBarcode)
            {
                count += 1;
            }
            return count;
        }

        public void ReadData(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer pbuff = read;
            // Reads one section per call. The first int must be the section tag, so the buffer has
            // to be positioned past the 32-bit length that Write puts in front of each section.
            int cid = pbuff.ReadInt();
            // Steps back over the peeked tag so the chosen section reader starts at the tag it
            // expects to read itself.
            pbuff.Position -= 4;
            // Only the section number is kept; for example, 102 selects the items reader. An
            // unknown number reads nothing and leaves the position at the tag.
            cid %= 100;
            switch (cid)
            {
                case 1:
                    this.header.Read(pbuff, et);
                    break;
                case 2:
                    this.ReadItems(pbuff, et);
                    break;
                case 3:
                    this.printSetting.Read(pbuff, et);
                    break;
                case 4:
                    this.freeSize.Read(pbuff, et);
                    break;
                case 5:
                    this.freeBarcode.Read(pbuff, et);
                    break;
                case 6:
                    this.ReadFixData(pbuff, et);
                    break;
                case 7:
                    this.ReadFormula(pbuff, et);
                    break;
            }
        }
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            // Each section is built in its own scratch buffer so its byte length is known before
            // it is copied out. The stream then gets that length as an int, followed by the bytes.
            PartnerBuffer pw = PartnerBuffer.MakeAPartnerBuffer();
            this.header.Write(pw, et, this.cid);
            write.WriteInt((int)pw.Length);
            write.WritePartnerBuffer(pw);
            pw.Dispose();
            
            pw = PartnerBuffer.MakeAPartnerBuffer();
            this.WriteItems(pw, et);
            write.WriteInt((int)pw.Length);
            write.WritePartnerBuffer(pw);
            pw.Dispose();

            pw = PartnerBuffer.MakeAPartnerBuffer();
            this.printSetting.Write(pw, et, this.cid);
            write.WriteInt((int)pw.Length);
            write.WritePartnerBuffer(pw);
            pw.Dispose();

            // Written only when the header flag is set, the same condition GetWriteDataCount uses.
            // A reader therefore needs this header to know how many sections follow.
            if (this.header.isFreeSize)
            {
                pw = PartnerBuffer.MakeAPartnerBuffer();
                this.freeSize.Write(pw, et, this.cid);
                write.WriteInt((int)pw.Length);
                write.WritePartnerBuffer(pw);
                pw.Dispose();
            }
            if (this.header.isFreeBarcode)
            {
                pw = PartnerBuffer.MakeAPartnerBuffer();
                this.freeBarcode.Write(pw, et, this.cid);
                write.WriteInt((int)pw.Length);
                write.WritePartnerBuffer(pw);
                pw.Dispose();
            }

            // Fix data and formulas always come last, after the optional sections.
            pw = PartnerBuffer.MakeAPartnerBuffer();
            this.WriteFixData(pw, et);
            write.WriteInt((int)pw.Length);
            write.WritePartnerBuffer(pw);
            pw.Dispose();

            pw = PartnerBuffer.MakeAPartnerBuffer();
            this.WriteFormulaData(pw, et);
            write.WriteInt((int)pw.Length);
            write.WritePartnerBuffer(pw);
            pw.Dispose();
        }
        public void ReadItems(PartnerBuffer read, EncodeTransfer et)
        {
            // Opens the fixed block that WriteItems writes first, holding the section tag and the
            // item count. The tag is read only to step past it.
            PartnerBuffer pbuff = PartnerBuffer.MakeAPartnerBuffer(read,
                neoXChildLayout.itemsHeaderSize, false);
            int cid = pbuff.ReadInt();
            int count = pbuff.ReadInt();
            pbuff.Dispose();
            // Items are appended, so entries already in the list are kept and the new ones follow
            // them.
            for (int i=0; i < count; i++)
            {
                // Each item occupies its own 512-byte block whose first byte is its ItemType.
                PartnerBuffer itempbuff=read.ReadPartnerBuffer(512,false);
                ItemType type = (ItemType)itempbuff.ReadByte();
                // Steps back one byte so the item's own Read starts at the type byte.
                itempbuff.Position--;
                // A block whose type is not listed below adds no item but is still disposed.
                switch (type)
                {
                    case ItemType.Text:
                        neoXTextItem ti = new neoXTextItem();
                        ti.Read(itempbuff, et);
                        this.items.Add(ti);
                        break;
                    case ItemType.Barcode:
                        neoXBarcodeItem ti2 = new neoXBarcodeItem();
                        ti2.Read(itempbuff, et);
                        this.items.Add(ti2);
                        break;
                    case ItemType.Line:
                        neoXLineItem ti3 = new neoXLineItem();
                        ti3.Read(itempbuff, et);
                        this.items.Add(ti3);
                        break;
                    case ItemType.Price:
                        neoXPriceItem ti4 = new neoXPriceItem();
                        ti4.Read(itempbuff, et);
                        this.items.Add(ti4);
                        break;
                    case ItemType.Time:
                        neoXDateTimeItem ti5 = new neoXDateTimeItem();
                        ti5.Read(itempbuff, et);
                        this.items.Add(ti5);
                        break;
                    case ItemType.SpecialItem:
                        neoXSpecialItem ti6 = new neoXSpecialItem();
                        ti6.Read(itempbuff, et);
                        this.items.Add(ti6);
                        break;
                    case ItemType.Image:
                        neoXImageItem ti7 = new neoXImageItem();
                        ti7.Read(itempbuff, et);
                        this.items.Add(ti7);
                        break;
                    case ItemType.Counter:
                        neoXCounterItem ti8 = new neoXCounterItem();
                        ti8.Read(itempbuff, et);
                        this.items.Add(ti8);
                        break;
                    case ItemType.PresetNo:
                        neoXPresetNoItem ti9 = new neoXPresetNoItem();
                        ti9.Read(itempbuff, et);
                        this.items.Add(ti9);
                        break;
                    case ItemType.Discount:
                        neoXDiscountItem ti10 = new neoXDiscountItem();
                        ti10.Read(itempbuff, et);
                        this.items.Add(ti10);
                        break;
                }
                itempbuff.Dispose();
            }
        }
        public void WriteItems(PartnerBuffer write, EncodeTransfer et)
        {
            // Builds the items section in a scratch buffer: first the fixed block with tag cid+2
            // and the item count, then each item's own bytes in list order. This is the layout
            // ReadItems expects.
            PartnerBuffer itemspbuff = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer pbuff=PartnerBuffer.MakeAPartnerBuffer(
                neoXChildLayout.itemsHeaderSize);
            pbuff.WriteInt(this.cid+2);
            pbuff.WriteInt(this.items.Count);
            itemspbuff.WritePartnerBuffer(pbuff);
            pbuff.Dispose();
            foreach (neoXItemBase item in this.items)
            {
                item.Write(itemspbuff, et);
            }
            write.WritePartnerBuffer(itemspbuff);
            itemspbuff.Dispose();
        }

        public void ReadFixData(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer pbuff = PartnerBuffer.MakeAPartnerBuffer(read,
                neoXChildLayout.fixDatasHeaderSize, false);
            int cid = pbuff.ReadInt();
            int count = pbuff.ReadInt();
            pbuff.Dispose();
            // Clears the table before filling it. Each record is a 16-bit key, a 16-bit byte
            // length and that many bytes of text decoded with et. If a key repeats, the last value
            // read wins.
            this.fixDatas.Clear();
            for (int i = 0; i < count; i++)
            {
                Int16 key = read.ReadShort();
                Int16 len = read.ReadShort();
                string value = read.ReadString(et, len);
                this.fixDatas[key] = value;
            }
        }
        public void ReadFormula(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer pbuff = PartnerBuffer.MakeAPartnerBuffer(read,
                neoXChildLayout.formulaDatasHeaderSize, false);
            int cid = pbuff.ReadInt();
            int count = pbuff.ReadInt();
            pbuff.Dispose();
            // Uses the same record layout as ReadFixData, but fills formulas instead.
            this.formulas.Clear();
            for (int i = 0; i < count; i++)
            {
                Int16 key = read.ReadShort();
                Int16 len = read.ReadShort();
                string value = read.ReadString(et, len);
                this.formulas[key] = value;
            }
        }
        public void WriteFixData(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer datapbuff = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer pbuff = PartnerBuffer.MakeAPartnerBuffer(
                neoXChildLayout.fixDatasHeaderSize);
            // Tag cid+6, which ReadData's modulo maps to ReadFixData.
            pbuff.WriteInt(this.cid+6);
            pbuff.WriteInt(this.fixDatas.Count);
            datapbuff.WritePartnerBuffer(pbuff);
            pbuff.Dispose();
            foreach (var kvp in this.fixDatas)
            {
                Int16 key = kvp.Key;
                // The length is et's encoded byte length, narrowed to Int16. That one value tells
                // WriteString how many bytes to write and lets ReadFixData read the text back, so
                // a text longer than Int16.MaxValue bytes does not fit this field.
                Int16 len = (Int16)et.GetLength(kvp.Value);
                datapbuff.WriteShort(key);
                datapbuff.WriteShort(len);
                datapbuff.WriteString(kvp.Value, et, len);
            }
            write.WritePartnerBuffer(datapbuff);
            datapbuff.Dispose();
        }
        public void WriteFormulaData(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer datapbuff = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer pbuff = PartnerBuffer.MakeAPartnerBuffer(
                neoXChildLayout.formulaDatasHeaderSize);
            // Tag cid+7, which ReadData's modulo maps to ReadFormula.
            pbuff.WriteInt(this.cid + 7);
            pbuff.WriteInt(this.formulas.Count);
            datapbuff.WritePartnerBuffer(pbuff);
            pbuff.Dispose();
            foreach (var kvp in this.formulas)
            {
                Int16 key = kvp.Key;
                // Uses the same key, length and text record as WriteFixData.
                Int16 len = (Int16)et.GetLength(kvp.Value);
                datapbuff.WriteShort(key);
                datapbuff.WriteShort(len);
                datapbuff.WriteString(kvp.Value, et, len);
            }
            write.WritePartnerBuffer(datapbuff);
            datapbuff.Dispose();
        }
        #region Compatible
        public void FromNeo7ChildLayout(neo7ChildLayout clyt)
        {
            // Ids in this model are shifted by 100; for example, a neo7 cid of 0 becomes 100,
            // whose section tags 101 to 107 decode to 1 to 7 in ReadData.
            this.cid = (int)clyt.cid + 100;
            this.header = new neoXChildLayoutHeader();
            this.header.FromNeo7LayoutHeader(clyt.header);
            this.items.Clear();
            // Each neo7 item becomes a new neoX item of the matching kind, filled by that item's
            // FromNeo7Item. An item of none of these kinds is not carried over.
            foreach (neo7ItemBase item in clyt.items)
            {
                neo7TextItem ti=item as neo7TextItem;
                if (ti != null)
                {
                    neoXTextItem ni = new neoXTextItem();
                    ni.FromNeo7Item(ti);
                    this.items.Add(ni);
                }
                neo7BarcodeItem bi = item as neo7BarcodeItem;
                if (bi != null)
                {
                    neoXBarcodeItem ni = new neoXBarcodeItem();
                    ni.FromNeo7Item(bi);
                    this.items.Add(ni);
                }
                neo7PriceItem pi = item as neo7PriceItem;
                if (pi != null)
                {
                    neoXPriceItem ni = new neoXPriceItem();
                    ni.FromNeo7Item(pi);
                    this.items.Add(ni);
                }
                neo7DateTimeItem di = item as neo7DateTimeItem;
                if (di != null)
                {
                    neoXDateTimeItem ni = new neoXDateTimeItem();
                    ni.FromNeo7Item(di);
                    this.items.Add(ni);
                }
                neo7ImageItem ii = item as neo7ImageItem;
                if (ii != null)
                {
                    neoXImageItem ni = new neoXImageItem();
                    ni.FromNeo7Item(ii);
                    this.items.Add(ni);
                }
                neo7LineItem li = item as neo7LineItem;
                if (li != null)
                {
                    neoXLineItem ni = new neoXLineItem();
                    ni.FromNeo7Item(li);
                    this.items.Add(ni);
                }
                neo7PresetNoItem npi = item as neo7PresetNoItem;
                if (npi != null)
                {
                    neoXPresetNoItem ni = new neoXPresetNoItem();
                    ni.FromNeo7Item(npi);
                    this.items.Add(ni);
                }
                neo7CounterItem counti = item as neo7CounterItem;
                if (counti != null)
                {
                    neoXCounterItem ni = new neoXCounterItem();
                    ni.FromNeo7Item(counti);
                    this.items.Add(ni);
                }
                neo7SpecialItem spi = item as neo7SpecialItem;
                if (spi != null)
                {
                    neoXSpecialItem ni = new neoXSpecialItem();
                    ni.FromNeo7Item(spi);
                    this.items.Add(ni);
                }
                neo7DiscountItem disi = item as neo7DiscountItem;
                if (disi != null)
                {
                    neoXDiscountItem ni = new neoXDiscountItem();
                    ni.FromNeo7Item(disi);
                    this.items.Add(ni);
                }
            }
            // Second pass over composite items. A composite names the first item of a chain
            // through firstItemKey, and each chain member names the next one through nextItemKey.
            foreach (neo7ItemBase item in clyt.items)
            {
                if (item.dataSource == DataSource.Composite)
                {
                    TimeCompositeMode tmode = item.comProperty.timeCompositeMode;
                    neo7ItemBase fitem = null;
                    foreach (neo7ItemBase innerItem in clyt.items)
                    {
                        if (innerItem.id == item.comProperty.firstItemKey)
                        {
                            fitem = innerItem;
                            break;
                        }
                    }
                    // For every date-time item along the chain, the converted copy with the same
                    // id receives the composite's time mode. This relies on FromNeo7Item keeping
                    // ids. The walk ends when nextItemKey matches no item.
                    while (fitem != null)
                    {
                        if (fitem is neo7DateTimeItem)
                        {
                            foreach (neoXItemBase innerItem in this.items)
                            {
                                if (innerItem.id == fitem.id)
                                {
                                    neoXDateTimeItem dt = innerItem as neoXDateTimeItem;
                                    dt.compositeMode = tmode;
                                    break;
                                }
                            }
                        }
                        neo7ItemBase nitem = null;
                        foreach (neo7ItemBase innerItem in clyt.items)
                        {
                            if (innerItem.id == fitem.comProperty.nextItemKey)
                            {
                                nitem = innerItem;
                                break;
                            }
                        }
                        fitem = nitem;
                    }
                }
            }
            // The print setting is taken from the neo7 parent layout, not from the child.
            this.printSetting.FromNeo7LayoutPrintSetting(clyt.owner.printSetting);
            this.freeSize.FromNeo7LayoutFreeSize(clyt.freeSize);
            this.freeBarcode.FromNeo7LayoutFreeBarcode(clyt.freeBarcode);
            this.fixDatas.Clear();
            // List positions become 1-based keys; for example, a list of A then B gives key 1 for
            // A and key 2 for B.
            for (int i = 1; i <= clyt.fixDataList.Count; i++)
            {
                this.fixDatas[(Int16)i] = clyt.fixDataList[i - 1];
            }
            this.formulas.Clear();
            for (int i = 1; i <= clyt.formulaList.Count; i++)
            {
                this.formulas[(Int16)i] = clyt.formulaList[i - 1];
            }
        }
        public void ToNeo7ChildLayout(neo7ChildLayout clyt)
        {

        }
        #endregion
        #region xml
        public neoXChildLayout CopyToXMLWriterObject()
        {
            return null;
        }
        public neoXChildLayout CopyFromXMLReadObject()
        {
            return null;
        }
        #endregion
    }
}
