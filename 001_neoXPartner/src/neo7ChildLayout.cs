/*
 * Parses a child label layout out of a PartnerBuffer: a fixed-width header, then numbered fix-data
 * and formula strings, a run of typed items, and the free-size and free-barcode blocks. The header
 * must be read first, because fixDataCount, formulaCount and itemCount decide how many entries the
 * later reads consume. Fix data and formulas arrive as index/length/text triples and are rebuilt
 * into lists ordered by index. Each item is parsed from its own sub-buffer by a reader chosen from
 * its leading type byte. neo7LayoutHeader and neo7LayoutPrintSetting can also be copied field by
 * field, and the print setting can serialize itself and compare by value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner
{
    /// <summary>
    /// Holds one parsed child layout. Its lists and the free-size and free-barcode objects are
    /// filled by the Read methods below, in stream order, starting with ReadHeader.
    /// </summary>
    public class neo7ChildLayout
    {
        /// <summary>
        /// The parent layout is not set anywhere in this class and stays null until a caller
        /// assigns it.
        /// </summary>
        public neo7Layout owner = null;
        public neo7LayoutHeader header = new neo7LayoutHeader();
        public List<string> fixDataList = new List<string>();
        public List<string> formulaList = new List<string>();
        /// <summary>
        /// Parsed layout items, one object per recognised type byte. The list is never cleared
        /// here, so calling ReadItems twice appends a second set of items.
        /// </summary>
        public List<neo7ItemBase> items = new List<neo7ItemBase>();

        /// <summary>
        /// These two objects are filled only through ReadFreeSize and ReadFreeBarcode.
        /// </summary>
        public neo7LayoutFreeSize freeSize = new neo7LayoutFreeSize();
        public neo7LayoutFreeBarcode freeBarcode = new neo7LayoutFreeBarcode();

        public uint cid;

        public void WriteHeader(PartnerBuffer buffer, EncodeTransfer et)
        {
        }

        /// <summary>
        /// Consumes the leading uint of the block before the header fields. The counts read here
        /// (fixDataCount, formulaCount, itemCount) are what ReadFixData, ReadFormula and ReadItems
        /// loop over.
        /// </summary>
        public void ReadHeader(PartnerBuffer buffer, EncodeTransfer et)
        {
            var cnt = buffer.ReadUint();
            header.Read(buffer, et);
        }

        public void WriteFixData(PartnerBuffer buffer, EncodeTransfer et)
        {
        }

        /// <summary>
        /// Rebuilds fixDataList from header.fixDataCount records. Each record is a ushort index, a
        /// ushort byte length, then the text decoded through et.
        /// </summary>
        public void ReadFixData(PartnerBuffer buffer, EncodeTransfer et)
        {
            var cnt = buffer.ReadUint();

            var count = header.fixDataCount;
            fixDataList.Clear();
            // Records may come in any order, so they are first collected by their index. A
            // repeated index keeps the text of the last record read.
            Dictionary<ushort, string> sortedFixDataList = new Dictionary<ushort, string>();
            for (int i = 0; i < count; i++)
            {
                var index = buffer.ReadUshort();
                var len = buffer.ReadUshort();
                var str = buffer.ReadString(et, len);

                sortedFixDataList[index] = str;
            }

            // Only indices from 1 up to count are copied, in ascending order, and gaps are
            // skipped. For example, with count 3 and records (2,"B"), (1,"A"), (5,"E"), the list
            // becomes ["A","B"]. Index 5 falls outside the range and index 3 is missing, so the
            // list can be shorter than count.
            for (ushort i = 1; i <= count; i++)
            {
                if (sortedFixDataList.ContainsKey(i))
                    fixDataList.Add(sortedFixDataList[i]);
            }
        }

        public void WriteFormula(PartnerBuffer buffer, EncodeTransfer et)
        {
        }

        /// <summary>
        /// Same record format and 1-based reordering as ReadFixData, but driven by
        /// header.formulaCount and filling formulaList. It has the same rules for duplicates, gaps
        /// and out-of-range indices.
        /// </summary>
        public void ReadFormula(PartnerBuffer buffer, EncodeTransfer et)
        {
            var cnt = buffer.ReadUint();

            var count = header.formulaCount;
            formulaList.Clear();
            Dictionary<ushort, string> sortedFormulaList = new Dictionary<ushort, string>();
            for (int i = 0; i < count; i++)
            {
                var index = buffer.ReadUshort();
                var len = buffer.ReadUshort();
                var str = buffer.ReadString(et, len);

                sortedFormulaList[index] = str;
            }

            for (ushort i = 1; i <= count; i++)
            {
                if (sortedFormulaList.ContainsKey(i))
                    formulaList.Add(sortedFormulaList[i]);
            }
        }

        public void WriteItems(PartnerBuffer buffer, EncodeTransfer et)
        {
        }

        /// <summary>
        /// Reads header.itemCount item records after the leading uint. The header must already be
        /// loaded, or the count is the default 0 and no items are read.
        /// </summary>
        public void ReadItems(PartnerBuffer buffer, EncodeTransfer et)
        {
            var cnt = buffer.ReadUint();
            var count = header.itemCount;
            for (int i = 0; i < count; i++)
            {
                // Each item is parsed from a separate sub-buffer taken with a size argument of
                // 256. An item reader therefore works only on its own record's bytes.
                var pb = buffer.ReadPartnerBuffer(256, false);
                var type = (ItemType)pb.ReadByte();
                // The type byte is only peeked at. Stepping Position back one byte lets the chosen
                // item's Read start at the beginning of the record, type byte included.
                pb.Position--;
                // A type byte that matches none of these cases adds nothing. That record is passed
                // over, and the items list ends up with fewer than itemCount entries.
                switch (type)
                {
                    case ItemType.Text:
                        {
                            var item = new neo7TextItem();
                            item.Read(pb, et);
                            items.Add(item);
                        }
                        break;
                    case ItemType.Barcode:
                        {
                            var item = new neo7BarcodeItem();
                            item.Read(pb, et);


                            items.Add(item);

                        }
                        break;
                    case ItemType.Line:
                        {
                            var item = new neo7LineItem();
                            item.Read(pb, et);
                            items.Add(item);
                        }
                        break;
                    case ItemType.Price:
                        {
                            var item = new neo7PriceItem();
                            item.Read(pb, et);
                            items.Add(item);
                        }
                        break;
                    case ItemType.Time:
                        {
                            var item = new neo7DateTimeItem();
                            item.Read(pb, et);
                            items.Add(item);
                        }
                        break;
                    case ItemType.SpecialItem:
                        {
                            var item = new neo7SpecialItem();
                            item.Read(pb, et);
                            items.Add(item);
                        }
                        break;
                    case ItemType.Image:
                        {
                            var item = new neo7ImageItem();
                            item.Read(pb, et);
                            items.Add(item);
                        }
                        break;
                    case ItemType.Counter:
                        {
                            var item = new neo7CounterItem();
                            item.Read(pb, et);
                            items.Add(item);
                        }
                        break;
                    case ItemType.PresetNo:
                        {
                            var item = new neo7PresetNoItem();
                            item.Read(pb, et);
                            items.Add(item);
                        }
                        break;
                    case ItemType.Discount:
                        {
                            var item = new neo7DiscountItem();
                            item.Read(pb, et);
                            items.Add(item);
                        }
                        break;
                }

                // The sub-buffer is disposed once per record, whether or not an item was
                // recognised.
                pb.Dispose();
            }
        }

        /// <summary>
        /// Delegates to neo7LayoutFreeSize; this class does not check header.isFreeSize before
        /// reading.
        /// </summary>
        public void ReadFreeSize(PartnerBuffer buffer, EncodeTransfer et)
        {
            freeSize.Read(buffer, et);
        }

        /// <summary>
        /// Delegates to neo7LayoutFreeBarcode; header.isFreeBarcode is likewise not checked here.
        /// </summary>
        public void ReadFreeBarcode(PartnerBuffer buffer, EncodeTransfer et)
        {
            freeBarcode.Read(buffer, et);
        }
    }

    /// <summary>
    /// Fixed-layout header of a child layout. Read takes every field at a set width and position,
    /// so the field order in Read must match the stream exactly.
    /// </summary>
    public class neo7LayoutHeader
    {
        public ushort presetSize = 0;
        public UInt16 userPresetLen = 0;
        /// <summary>
        /// Two eight-byte arrays. Read replaces them with arrays whose length is taken from these
        /// current arrays, so their size fixes how many bytes are consumed.
        /// </summary>
        public byte[] presetExtType = new byte[8];
        public byte[] presetExtLength = new byte[8];
        /// <summary>
        /// Defaults to R180 until Read overwrites it from the stream.
        /// </summary>
        public LabelRotation rot = LabelRotation.R180;
        public UInt32 id = 0;
        public string caption;
        public bool isTowPages = false;
        public uint presetCount = 0;
        public string keyItem;
        public string keyBarcodeItem;
        public string firstItem;//Preset No, Barcode
        public LayoutType type = 0;
        public string indexItemId;
        public UInt32 userDefineValue = 0;
        public UInt16 layoutHeight = 0;
        public UInt16 layoutWidth = 0;
        public UInt16 itemCount = 0;
        public UInt16 fixDataCount = 0;
        public UInt16 formulaCount = 0;
        public UInt32 logId = 0;
        public byte tax = 0;

        public BarcodeType indexBarcodeType = BarcodeType.EAN13;
        public UInt32 indexBarcodeCompareLen = 0;
        public byte uiBeforePrint = 0;
        public string masterBarcodeId = "";
        public string masterSearchId = "";
        public string summury = "";

        public byte fTPMode = 0;
        public bool isftpColumnHeader = false;
        public string ftpFile = "";

        public string printName = "";
        public string printFormula = "";
        public byte printCount = 0;

        public UInt16 visibleIndex = 0;
        public byte printScale = 0;
        public bool hasDefaultPages = false;
        public UInt16 defaultPages = 0;
        public bool hasFixPages = false;
        public UInt16 fixPages = 0;
        public byte modifyItemStatus = 0;
        public byte previewItemStatus = 0;
        public byte customLayoutAfterPrint = 0;
        public string labelGid = "";
        public string firstShowItem = "";
        public bool isFreeSize = false;

        public uint tag = 0;
        public bool isFreeBarcode = false;
        public uint saveFlag = 0;
        public uint deleteFlag = 0;
        public uint ex1Flag = 0;
        public uint ex2Flag = 0;

        //---------------------------------
        public ushort controlColumnIndex = 0;
        /// <summary>
        /// Unlike the other column indexes, which start at 0, this one starts at 1.
        /// </summary>
        public ushort presetNoColumnIndex = 1;
        public string printLayoutNameColumnId = "";
        public ushort departmentColumnIndex = 0;
        public ushort groupColumnIndex = 0;
        public ChildLayoutType childLayoutType = ChildLayoutType.Formula;
        public uint linkTableId = 0;//0:Not Link, 1:Temp1, 2:Temp2……

        public bool isManualLayoutNo = false;
        public uint manualNo = 0;

        /// <summary>
        /// The nested print-area block, read at the end of the header's field list and duplicated
        /// through its own Copy when the header is copied.
        /// </summary>
        public neo7LayoutPrintAreaCopy areaCopy = new neo7LayoutPrintAreaCopy();

        /// <summary>
        /// Copies every header field into the target. The byte arrays get fresh copies and areaCopy
        /// is duplicated, so later edits to those on either header do not reach the other. Strings
        /// are shared, which is harmless because they are immutable.
        /// </summary>
        public void CopyTo(neo7LayoutHeader header)
        {
            header.presetSize = this.presetSize;
            header.userPresetLen = this.userPresetLen;
            // Going through a List creates a new array with the same contents, so the target does
            // not share this array.
            header.presetExtType = new List<byte>(this.presetExtType).ToArray();
            header.presetExtLength = new List<byte>(this.presetExtLength).ToArray();
            header.id = this.id;
            header.caption = this.caption;
            header.isTowPages = this.isTowPages;
            header.presetCount = this.presetCount;
            header.keyItem = this.keyItem;
            header.keyBarcodeItem = this.keyBarcodeItem;
            header.firstItem = this.firstItem;
            header.type = this.type;
            header.indexItemId = this.indexItemId;
            header.userDefineValue = this.userDefineValue;
            header.layoutHeight = this.layoutHeight;
            header.layoutWidth = this.layoutWidth;
            header.tax = this.tax;
            header.indexBarcodeType = this.indexBarcodeType;
            header.indexBarcodeCompareLen = this.indexBarcodeCompareLen;
            header.uiBeforePrint = this.uiBeforePrint;
            header.masterBarcodeId = this.masterBarcodeId;
            header.masterSearchId = this.masterSearchId;
            header.summury = this.summury;
            header.fTPMode = this.fTPMode;
            header.isftpColumnHeader = this.isftpColumnHeader;
            header.ftpFile = this.ftpFile;
            header.printName = this.printName;
            header.printFormula = this.printFormula;
            header.printCount = this.printCount;
            header.visibleIndex = this.visibleIndex;
            header.printScale = this.printScale;
            header.hasDefaultPages = this.hasDefaultPages;
            header.defaultPages = this.defaultPages;
            header.hasFixPages = this.hasFixPages;
            header.fixPages = this.fixPages;
            header.modifyItemStatus = this.modifyItemStatus;
            header.previewItemStatus = this.previewItemStatus;
            header.customLayoutAfterPrint = this.customLayoutAfterPrint;
            header.labelGid = this.labelGid;
            header.itemCount = this.itemCount;
            header.fixDataCount = this.fixDataCount;
            header.formulaCount = this.formulaCount;
            header.logId = this.logId;
            header.firstShowItem = this.firstShowItem;
            header.isFreeSize = this.isFreeSize;
            header.tag = this.tag;
            header.isFreeBarcode = this.isFreeBarcode;
            header.saveFlag = this.saveFlag;
            header.deleteFlag = this.deleteFlag;
            header.ex1Flag = this.ex1Flag;
            header.ex2Flag = this.ex2Flag;
            header.controlColumnIndex = this.controlColumnIndex;
            header.presetNoColumnIndex = this.presetNoColumnIndex;
            header.printLayoutNameColumnId = this.printLayoutNameColumnId;
            header.departmentColumnIndex = this.departmentColumnIndex;
            header.groupColumnIndex = this.groupColumnIndex;
            header.childLayoutType = this.childLayoutType;
            header.linkTableId = this.linkTableId;
            header.isManualLayoutNo = isManualLayoutNo;
            header.manualNo = manualNo;
            header.areaCopy = this.areaCopy.Copy();

            header.rot = this.rot;
        }

        /// <summary>
        /// Returns a new header filled by CopyTo, so it carries the same independent array and
        /// areaCopy copies.
        /// </summary>
        public neo7LayoutHeader Copy()
        {
            var header = new neo7LayoutHeader();
            CopyTo(header);
            return header;
        }

        public void Write(PartnerBuffer buffer, EncodeTransfer et)
        {

        }

        /// <summary>
        /// Reads the header in a fixed order. Strings decoded through et take 32 bytes, the GID
        /// takes 36 ASCII bytes, and item ids take 4 ASCII bytes each. Bare byte-array reads skip
        /// padding so that later fields land at their set offsets.
        /// </summary>
        public void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
            id = buffer.ReadUint();
            // The caption is decoded through et from a 32-byte slot, unlike the item ids, which
            // are plain ASCII.
            caption = buffer.ReadString(et, 32);
            labelGid = buffer.ReadAsciiString(36);

            layoutHeight = buffer.ReadUshort();
            layoutWidth = buffer.ReadUshort();
            itemCount = buffer.ReadUshort();
            type = (LayoutType)buffer.ReadByte();
            presetSize = buffer.ReadUshort();
            userPresetLen = buffer.ReadUshort();
            presetCount = buffer.ReadUint();
            keyItem = buffer.ReadAsciiString(4);
            keyBarcodeItem = buffer.ReadAsciiString(4);
            indexItemId = buffer.ReadAsciiString(4);
            firstItem = buffer.ReadAsciiString(4);
            // Two padding bytes sit between the item ids and logId; they are read and thrown away.
            buffer.ReadByteArray(2);

            logId = buffer.ReadUint();
            userDefineValue = buffer.ReadUint();

            fixDataCount = buffer.ReadUshort();
            formulaCount = buffer.ReadUshort();

            tax = buffer.ReadByte();
            buffer.ReadByteArray(3);
            isTowPages = buffer.ReadBool();
            // The rotation byte is cast straight to LabelRotation, with no range check.
            rot = (LabelRotation)buffer.ReadByte();
            customLayoutAfterPrint = buffer.ReadByte();
            firstShowItem = buffer.ReadAsciiString(4);
            buffer.ReadByteArray(4);
            isFreeSize = buffer.ReadBool();
            isFreeBarcode = buffer.ReadBool();
            uiBeforePrint = buffer.ReadByte();
            isftpColumnHeader = buffer.ReadBool();
            tag = buffer.ReadUint();
            saveFlag = buffer.ReadUint();
            deleteFlag = buffer.ReadUint();
            ex1Flag = buffer.ReadUint();
            ex2Flag = buffer.ReadUint();

            controlColumnIndex = buffer.ReadUshort();
            presetNoColumnIndex = buffer.ReadUshort();
            departmentColumnIndex = buffer.ReadUshort();
            groupColumnIndex = buffer.ReadUshort();
            printLayoutNameColumnId = buffer.ReadAsciiString(4);
            indexBarcodeType = (BarcodeType)buffer.ReadUint();
            indexBarcodeCompareLen = buffer.ReadUint();
            masterBarcodeId = buffer.ReadAsciiString(4);
            masterSearchId = buffer.ReadAsciiString(4);
            summury = buffer.ReadString(et, 32);
            // New format
            var newdata = buffer.ReadBool();

            fTPMode = buffer.ReadByte();
            ftpFile = buffer.ReadString(et, 32);

            printCount = buffer.ReadByte();

            isManualLayoutNo = buffer.ReadBool();
            // manualNo is not stored in the stream; it always starts equal to the layout id,
            // whatever isManualLayoutNo holds.
            manualNo = id;
            printName = buffer.ReadString(et, 32);
            printFormula = buffer.ReadString(et, 32);

            visibleIndex = buffer.ReadUshort();
            printScale = buffer.ReadByte();
            hasFixPages = buffer.ReadBool();
            hasDefaultPages = buffer.ReadBool();
            childLayoutType = (ChildLayoutType)buffer.ReadByte();
            fixPages = buffer.ReadUshort();
            defaultPages = buffer.ReadUshort();
            modifyItemStatus = buffer.ReadByte();
            previewItemStatus = buffer.ReadByte();
            // Reads as many bytes as the current arrays hold, eight each with the defaults, and
            // replaces both arrays.
            presetExtType = buffer.ReadByteArray(presetExtType.Length);
            presetExtLength = buffer.ReadByteArray(presetExtLength.Length);
            linkTableId = buffer.ReadUint();
            areaCopy.Read(buffer, et);

            // A 132-byte reserved tail ends the header and is skipped.
            buffer.ReadByteArray(132);

            // Id 100 forces the master layout type, whatever type byte was read. The master search
            // and barcode ids then fill indexItemId and keyBarcodeItem, but only when those are
            // empty strings.
            if (id == 100)
            {
                type = LayoutType.MasterLayout;

                // For example, with masterSearchId "A001" and indexItemId "" after reading,
                // indexItemId becomes "A001". A non-empty indexItemId is left unchanged.
                if (masterSearchId != "" && indexItemId == "")
                    indexItemId = masterSearchId;

                if (masterBarcodeId != "" && keyBarcodeItem == "")
                    keyBarcodeItem = masterBarcodeId;
            }
        }
    }
    /// <summary>
    /// Printer handling settings for a layout. It supports value comparison, copying, and a 64-byte
    /// serialized block.
    /// </summary>
    public class neo7LayoutPrintSetting
    {
        public PrintMode printMode = PrintMode.TearOff;
        public PeelType peelType = PeelType.Sensor;
        public PeelType continueWateType = PeelType.Sensor;
        public PageDir pageDir = PageDir.Dir180;
        public SByte xOffset = 0;
        public byte realTimer = 0;
        public bool isTestPattern = false;
        public UInt16 cutPages = 1;
        public PeelType cutType = PeelType.Sensor;
        public PrintMode mPrinterPrintMode = PrintMode.TearOff;

        /// <summary>
        /// Identity, as decided by base.Equals, short-circuits to true. Otherwise any
        /// non-neo7LayoutPrintSetting gives false, and the ten setting fields must all match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            var set = obj as neo7LayoutPrintSetting;
            if (set == null)
                return false;

            if (set.printMode != this.printMode)
                return false;

            if (set.peelType != this.peelType)
                return false;

            if (set.continueWateType != this.continueWateType)
                return false;

            if (set.pageDir != this.pageDir)
                return false;

            if (set.xOffset != this.xOffset)
                return false;

            if (set.realTimer != this.realTimer)
                return false;

            if (set.cutPages != this.cutPages)
                return false;

            if (set.cutType != this.cutType)
                return false;

            if (set.isTestPattern != this.isTestPattern)
                return false;

            if (set.mPrinterPrintMode != this.mPrinterPrintMode)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Copies all ten setting fields. Every field is a value type, so the target shares nothing
        /// with this object.
        /// </summary>
        public void CopyTo(neo7LayoutPrintSetting set)
        {
            set.printMode = this.printMode;
            set.peelType = this.peelType;
            set.continueWateType = this.continueWateType;
            set.pageDir = this.pageDir;
            set.xOffset = this.xOffset;
            set.realTimer = this.realTimer;
            set.cutPages = this.cutPages;
            set.cutType = this.cutType;
            set.isTestPattern = this.isTestPattern;
            set.mPrinterPrintMode = mPrinterPrintMode;
        }

        /// <summary>
        /// Returns a new instance holding the same ten values, filled through CopyTo.
        /// </summary>
        public neo7LayoutPrintSetting Copy()
        {
            var set = new neo7LayoutPrintSetting();
            CopyTo(set);
            return set;
        }

        /// <summary>
        /// Builds the settings in a scratch buffer created with size 64. It writes a uint 64 to the
        /// outer buffer, then the scratch buffer itself, and disposes the scratch buffer
        /// afterwards.
        /// </summary>
        public void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
            var pb = PartnerBuffer.MakeAPartnerBuffer(64);
            // The block begins with a uint 6 ahead of the lock byte.
            pb.WriteUint(6);
            // Lock, darkness and delay are always written as 0; this class has no fields for them.
            pb.WriteByte(0);//Lock;
            pb.WriteByte((byte)printMode);
            pb.WriteByte((byte)peelType);
            pb.WriteByte((byte)continueWateType);
            pb.WriteByte((byte)pageDir);
            pb.WriteByte(0);//Dark
            pb.WriteByte(0);//Delay
            // xOffset is signed, so it is written with the signed byte writer.
            pb.WriteSbyte(xOffset);
            pb.WriteByte(realTimer);
            pb.WriteBool(isTestPattern);
            pb.WriteUshort(cutPages);
            pb.WriteByte((byte)cutType);
            pb.WriteByte((byte)mPrinterPrintMode);
            buffer.WriteUint(64);
            buffer.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        /// <summary>
        /// Reads a uint prefix, then the lock, mode, peel, page direction, darkness and delay
        /// bytes. It keeps only the fields this class holds; the lock, darkness and delay values
        /// are discarded.
        /// </summary>
        public void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
            var cnt = buffer.ReadUint();
            var lock1 = buffer.ReadByte();
            printMode = (PrintMode)buffer.ReadByte();
            peelType = (PeelType)buffer.ReadByte();
            continueWateType = (PeelType)buffer.ReadByte();
            pageDir = (PageDir)buffer.ReadByte();
            var dark1 = buffer.ReadByte();// Label Darkness
            var delay1 = buffer.ReadByte();// Label Handling - Label Delay
            xOffset = buffer.ReadSbyte();
            realTimer = buffer.ReadByte();
            isTestPattern = buffer.ReadBool();
            // cutPages is read as a two-byte ushort, matching the WriteUshort in Write.
            cutPages = buffer.ReadUshort();
            cutType = (PeelType)buffer.ReadByte();
            mPrinterPrintMode = (PrintMode)buffer.ReadByte();

            // Continue is not kept as the mPrinter print mode. It is replaced with TearOff, so
            // after Read, mPrinterPrintMode is never Continue.
            if (mPrinterPrintMode == PrintMode.Continue)
            {
                mPrinterPrintMode = PrintMode.TearOff;
            }
        }
    }
}
