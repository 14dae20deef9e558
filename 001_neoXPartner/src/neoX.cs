/*
 * Models a table as a header, an ordered list of field definitions and a block of raw data bytes.
 * It reads and writes that table through PartnerBuffer as one length-prefixed block: a fixed-size
 * header block, one fixed-size block per field, then the remaining bytes as data. It also converts
 * in both directions to the neo7 table types, adjusting integer signedness and mapping table types
 * on the way. Separately, OnlinePrintJob turns a page count and a cut interval into a list of
 * OnlinePrintPage entries, each carrying its cut marks. The job also returns how many pages are
 * still owed to the current cut run, so the next job can continue the same cut rhythm.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using System.Drawing.Printing;

using Infragistics.Win;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Ionic.Zip;
using Infragistics.Win.UltraWinTree;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Security.Policy;
using SkiaSharp;
using System.Runtime.Remoting.Channels;

namespace neoXPartner
{
    /// <summary>
    /// A table definition plus its data bytes. On the wire, header.fieldCount decides how many
    /// field blocks Read consumes, so it must agree with fields.Count whenever the table is
    /// written.
    /// </summary>
    public class neoXTable
    {
        /// <summary>
        /// Only FromNeo7Table sets this to true, and Read clears it. Copy carries it over and
        /// Equals compares it, so a converted table never equals an otherwise identical table that
        /// was read from a buffer.
        /// </summary>
        public bool isFromNeo7 = false;
        public neoXTableHeader header = new neoXTableHeader();
        public List<neoXTableField> fields = new List<neoXTableField>();
        /// <summary>
        /// Holds every byte that follows the header and field blocks. It starts as an empty array
        /// rather than null, so the Length checks in Equals, CopyTo and Write work on a freshly
        /// built table.
        /// </summary>
        public byte[] data = new byte[0];

        /// <summary>
        /// Checks identity first, then the flag, the header, the fields pairwise by position, and
        /// the data byte by byte. Field order matters: the same fields in a different order compare
        /// unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            neoXTable that = obj as neoXTable;
            if (that == null)
                return false;

            if (that.isFromNeo7 != this.isFromNeo7)
                return false;

            if (!that.header.Equals(this.header))
                return false;

            // Comparing counts first keeps the loop below from indexing past the end of the
            // shorter list.
            if (that.fields.Count != fields.Count)
                return false;

            for (int i = 0; i < fields.Count; ++i)
            {
                if (!fields[i].Equals(that.fields[i]))
                    return false;
            }

            // Same length guard as for fields, so the byte loop stays within both arrays.
            if (that.data.Length != data.Length)
                return false;

            for(int i = 0; i < data.Length; ++i)
            {
                if (data[i] != that.data[i])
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
            return header.ToString() + " FieldCount:" + fields.Count.ToString();
        }

        /// <summary>
        /// Makes a deep copy: a new header, new field objects and a new byte array. Editing the
        /// copy therefore never touches the original's header, list or bytes. Strings are shared,
        /// but they are immutable.
        /// </summary>
        public neoXTable Copy()
        {
            neoXTable table = new neoXTable();
            this.CopyTo(table);
            return table;
        }

        /// <summary>
        /// Overwrites the target completely. The target's field list is cleared before the copies
        /// are appended, so a reused target keeps no stale fields. The header is replaced by a new
        /// object rather than filled in place, so anything still holding the target's old header no
        /// longer follows it.
        /// </summary>
        public void CopyTo(neoXTable table)
        {
            table.isFromNeo7 = this.isFromNeo7;
            table.header = this.header.Copy();
            table.fields.Clear();
            foreach (neoXTableField field in this.fields)
            {
                table.fields.Add(field.Copy());
            }
            table.data = new byte[this.data.Length];
            this.data.CopyTo(table.data, 0);
        }

        /// <summary>
        /// Consumes the block that Write produces: an int length, then a buffer of that many bytes
        /// holding the header, header.fieldCount field blocks and the data. The data length is not
        /// stored; it is whatever remains of tableSize. For example, if the header says 3, three
        /// field blocks are read and the rest of the block becomes data.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            int tableSize = read.ReadInt();
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, tableSize, false);

            this.header.Read(buf, et);

            this.fields.Clear();
            // The bound comes from the header just read, not from any earlier list. Because
            // fieldCount is a byte, at most 255 fields can be read.
            for (int i = 0; i < this.header.fieldCount; ++i)
            {
                neoXTableField field = new neoXTableField();
                field.Read(buf, et);
                this.fields.Add(field);
            }

            // This must run before buf is disposed, because it takes every remaining byte of the
            // block.
            this.data = buf.ReadByteArrayToTail();
            buf.Dispose();

            // A table loaded from a buffer counts as native, even if this instance was earlier
            // filled by FromNeo7Table.
            this.isFromNeo7 = false;
        }

        /// <summary>
        /// Builds the whole table in a temporary buffer first, because the length prefix must come
        /// before the content and is only known once the content is written. The order inside the
        /// buffer is the same as in Read.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer();

            this.header.Write(buf, et);

            // Every entry in fields is written, but Read reads back only header.fieldCount blocks.
            // If the two differ, field bytes and data bytes are split in the wrong place on
            // reading.
            foreach (neoXTableField field in this.fields)
            {
                field.Write(buf, et);
            }

            // The data must be the last thing in buf: Read recovers it as the tail, so anything
            // written after it would be read as data.
            buf.WriteByteArray(this.data, false);

            write.WriteInt((int)buf.Length);
            write.WritePartnerBuffer(buf);

            buf.Dispose();
        }

        /// <summary>
        /// Replaces the header, fields and data with converted copies. The data goes into a new
        /// array, so later changes to the neo7 table's array do not appear here. The field count in
        /// the header comes from the neo7 header, while the field list comes from the neo7 list, so
        /// those two must match for Write and Read to agree.
        /// </summary>
        public void FromNeo7Table(neo7Table table)
        {
            this.header.FromNeo7TableHeader(table.header);

            this.fields.Clear();
            for (int i = 0; i < table.fields.Count; ++i)
            {
                neoXTableField field = new neoXTableField();
                field.FromNeo7TableField(table.fields[i]);
                this.fields.Add(field);
            }

            this.data = new byte[table.data.Length];
            table.data.CopyTo(this.data, 0);

            this.isFromNeo7 = true;
        }

        /// <summary>
        /// Builds a new neo7Table on each call, with converted fields appended in order and a
        /// separate copy of the data. The table-type mapping, including the Store and Tax special
        /// cases, happens in ToNeo7TableHeader.
        /// </summary>
        public neo7Table ToNeo7Table()
        {
            neo7Table table = new neo7Table();
            table.header = this.header.ToNeo7TableHeader();

            foreach (neoXTableField field in this.fields)
            {
                neo7TableField f = field.ToNeo7TableField();
                table.fields.Add(f);
            }

            table.data = new byte[this.data.Length];
            this.data.CopyTo(table.data, 0);

            return table;
        }
    }

    /// <summary>
    /// Table metadata stored as one block built with length size. Read and Write handle the members
    /// in exactly the same order, so a new member must be added at the same position in both, and
    /// also to Equals, CopyTo and both neo7 conversions.
    /// </summary>
    public class neoXTableHeader
    {
        /// <summary>
        /// Both Read and Write build their buffer with this length, so the two sides agree on where
        /// the header ends and the first field block begins.
        /// </summary>
        public const uint size = 256;

        public DataSystemEnum dataSystemId;
        public int id;
        public string caption = "";
        public NeoXTableType type;
        public byte fieldCount = 0;
        /// <summary>
        /// Carried through Equals, copying, the wire format and neo7 conversion. However,
        /// neoXTable.Read takes the data length from the block length instead of from this value.
        /// </summary>
        public int dataLength_unused = 0;
        public bool isReadOnly = false;
        public byte keyFieldIndex = 0;
        public byte displayFieldIndex = 0;
        public byte areaFieldIndex = 0;
        public byte filterFieldIndex = 0;
        public byte departmentIndex = 0;
        public byte searchFieldIndex = 0;
        public bool isNotDisplayInPrinter = false;
        public bool isTempTable = false;
        public LayoutType tempLayoutType = LayoutType.None;
        public int tempTableIndex = 0;
        public TableInputPri inputPri = TableInputPri.NO;
        public int userDefineValue = 0;
        public int tag = 0;
        public bool isZeroKeyToNormalData = false;
        public bool isInputPriKeep = false;
        public string tempTitle = "";
        public TempTableMode tempMode = TempTableMode.None;
        public bool isAllowErrorNo = false;
        public byte ftpColumnHeader = 0;
        public byte ftpMode = 0;
        public bool isTagColumn = false;
        public string ftpFileName = "";
        public bool isManualId = false;

        public bool isEnableScanner = false;
        public bool isScannerInfo = false;
        public byte scannerBarcodeType = 0;
        public byte scannerBarcodeLength = 0;
        public byte scannerBarcodeStart = 0;
        public short scannerBarcodeAI = 0;
        public byte scannerBarocdeDataType = 0;

        public short taxS = 0;
        public short tax = 0;

        public bool isDisableGetDataWhileFAOrFROrMSCUMode = false;
        public bool isDisableGetDataWhileFAOrFROrMSCUSendAllData = false;

        public InputProperty inputProperty = InputProperty.None;

        /// <summary>
        /// Compares every member, including filterFieldIndex and departmentIndex, which are checked
        /// last rather than in declaration order.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            neoXTableHeader that = obj as neoXTableHeader;
            if (that == null)
                return false;

            if (that.dataSystemId != this.dataSystemId)
                return false;

            if (that.id != this.id)
                return false;

            if (that.caption != this.caption)
                return false;

            if (that.type != this.type)
                return false;

            if (that.fieldCount != this.fieldCount)
                return false;

            if (that.dataLength_unused != this.dataLength_unused)
                return false;

            if (that.isReadOnly != this.isReadOnly)
                return false;

            if (that.keyFieldIndex != this.keyFieldIndex)
                return false;

            if (that.displayFieldIndex != this.displayFieldIndex)
                return false;

            if (that.areaFieldIndex != this.areaFieldIndex)
                return false;

            if (that.searchFieldIndex != this.searchFieldIndex)
                return false;

            if (that.isNotDisplayInPrinter != this.isNotDisplayInPrinter)
                return false;

            if (that.isTempTable != this.isTempTable)
                return false;

            if (that.tempLayoutType != this.tempLayoutType)
                return false;

            if (that.tempTableIndex != this.tempTableIndex)
                return false;

            if (that.inputPri != this.inputPri)
                return false;

            if (that.userDefineValue != this.userDefineValue)
                return false;

            if (that.tag != this.tag)
                return false;

            if (that.isZeroKeyToNormalData != this.isZeroKeyToNormalData)
                return false;

            if (that.isInputPriKeep != this.isInputPriKeep)
                return false;

            if (that.tempTitle != this.tempTitle)
                return false;

            if (that.tempMode != this.tempMode)
                return false;

            if (that.isAllowErrorNo != this.isAllowErrorNo)
                return false;

            if (that.ftpColumnHeader != this.ftpColumnHeader)
                return false;

            if (that.ftpMode != this.ftpMode)
                return false;

            if (that.isTagColumn != this.isTagColumn)
                return false;

            if (that.ftpFileName != this.ftpFileName)
                return false;

            if (that.isManualId != this.isManualId)
                return false;

            if (that.isEnableScanner != this.isEnableScanner)
                return false;

            if (that.isScannerInfo != this.isScannerInfo)
                return false;

            if (that.scannerBarcodeType != this.scannerBarcodeType)
                return false;

            if (that.scannerBarcodeLength != this.scannerBarcodeLength)
                return false;

            if (that.scannerBarcodeStart != this.scannerBarcodeStart)
                return false;

            if (that.scannerBarcodeAI != this.scannerBarcodeAI)
                return false;

            if (that.scannerBarocdeDataType != this.scannerBarocdeDataType)
                return false;

            if (that.taxS != this.taxS)
                return false;

            if (that.tax != this.tax)
                return false;

            if (that.isDisableGetDataWhileFAOrFROrMSCUMode != this.isDisableGetDataWhileFAOrFROrMSCUMode)
                return false;

            if (that.isDisableGetDataWhileFAOrFROrMSCUSendAllData != this.isDisableGetDataWhileFAOrFROrMSCUSendAllData)
                return false;

            if (that.inputProperty != this.inputProperty)
                return false;

            if (that.filterFieldIndex != this.filterFieldIndex)
                return false;

            if (that.departmentIndex != this.departmentIndex)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0}({1}) - {2}", this.caption, this.id, this.type);
        }

        public neoXTableHeader Copy()
        {
            neoXTableHeader header = new neoXTableHeader();
            this.CopyTo(header);
            return header;
        }

        /// <summary>
        /// Assigns every member, so the target ends up equal to this header under Equals. Strings
        /// and enums are values or immutable, so nothing is left shared that could change later.
        /// </summary>
        public void CopyTo(neoXTableHeader header)
        {
            header.dataSystemId = this.dataSystemId;
            header.id = this.id;
            header.caption = this.caption;
            header.type = this.type;
            header.fieldCount = this.fieldCount;
            header.dataLength_unused = this.dataLength_unused;
            header.isReadOnly = this.isReadOnly;
            header.keyFieldIndex = this.keyFieldIndex;
            header.displayFieldIndex = this.displayFieldIndex;
            header.areaFieldIndex = this.areaFieldIndex;
            header.searchFieldIndex = this.searchFieldIndex;
            header.isNotDisplayInPrinter = this.isNotDisplayInPrinter;
            header.isTempTable = this.isTempTable;
            header.tempLayoutType = this.tempLayoutType;
            header.tempTableIndex = this.tempTableIndex;
            header.inputPri = this.inputPri;
            header.userDefineValue = this.userDefineValue;
            header.tag = this.tag;
            header.isZeroKeyToNormalData = this.isZeroKeyToNormalData;
            header.isInputPriKeep = this.isInputPriKeep;
            header.tempTitle = this.tempTitle;
            header.tempMode = this.tempMode;
            header.isAllowErrorNo = this.isAllowErrorNo;
            header.ftpColumnHeader = this.ftpColumnHeader;
            header.ftpMode = this.ftpMode;
            header.isTagColumn = this.isTagColumn;
            header.ftpFileName = this.ftpFileName;
            header.isManualId = this.isManualId;
            header.isEnableScanner = this.isEnableScanner;
            header.isScannerInfo = this.isScannerInfo;
            header.scannerBarcodeType = this.scannerBarcodeType;
            header.scannerBarcodeLength = this.scannerBarcodeLength;
            header.scannerBarcodeStart = this.scannerBarcodeStart;
            header.scannerBarcodeAI = this.scannerBarcodeAI;
            header.scannerBarocdeDataType = this.scannerBarocdeDataType;
            header.taxS = this.taxS;
            header.tax = tax;
            header.isDisableGetDataWhileFAOrFROrMSCUMode = this.isDisableGetDataWhileFAOrFROrMSCUMode;
            header.isDisableGetDataWhileFAOrFROrMSCUSendAllData = this.isDisableGetDataWhileFAOrFROrMSCUSendAllData;
            header.inputProperty = this.inputProperty;
            header.filterFieldIndex = this.filterFieldIndex;
            header.departmentIndex = this.departmentIndex;
        }

        /// <summary>
        /// Strings are read at a fixed width of 32 through et. The leading int is read into inner
        /// only to step past it; Write always puts 1 there.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

            int inner = buf.ReadInt();
            this.dataSystemId = (DataSystemEnum)buf.ReadInt();
            this.id = buf.ReadInt();
            this.caption = buf.ReadString(et, 32);
            this.type = (NeoXTableType)buf.ReadByte();
            this.fieldCount = buf.ReadByte();
            this.dataLength_unused = buf.ReadInt();
            /* create time, unused 4 byte */ buf.ReadInt();
            this.isReadOnly = buf.ReadBool();
            this.keyFieldIndex = buf.ReadByte();
            this.displayFieldIndex = buf.ReadByte();
            this.areaFieldIndex = buf.ReadByte();
            // On the wire, filterFieldIndex and departmentIndex sit between areaFieldIndex and
            // searchFieldIndex, even though they are declared elsewhere. Write uses the same
            // position.
            this.filterFieldIndex = buf.ReadByte();
            this.departmentIndex = buf.ReadByte();
            this.searchFieldIndex = buf.ReadByte();
            this.isNotDisplayInPrinter = buf.ReadBool();
            this.isTempTable = buf.ReadBool();
            this.tempLayoutType = (LayoutType)buf.ReadInt();
            this.tempTableIndex = buf.ReadInt();
            this.inputPri = (TableInputPri)buf.ReadByte();
            this.userDefineValue = buf.ReadInt();
            this.tag = buf.ReadInt();
            this.isZeroKeyToNormalData = buf.ReadBool();
            this.isInputPriKeep = buf.ReadBool();
            this.tempTitle = buf.ReadString(et, 32);
            this.tempMode = (TempTableMode)buf.ReadInt();
            this.isAllowErrorNo = buf.ReadBool();
            this.ftpColumnHeader = buf.ReadByte();
            this.ftpMode = buf.ReadByte();
            this.isTagColumn = buf.ReadBool();
            this.ftpFileName = buf.ReadString(et, 32);
            this.isManualId = buf.ReadBool();

            this.isEnableScanner = buf.ReadBool();
            this.isScannerInfo = buf.ReadBool();
            this.scannerBarcodeType = buf.ReadByte();
            this.scannerBarcodeLength = buf.ReadByte();
            this.scannerBarcodeStart = buf.ReadByte();
            // ReadShort here and WriteShort in Write keep scannerBarcodeAI two bytes wide. The
            // taxS and tax values below are likewise two bytes wide.
            this.scannerBarcodeAI = buf.ReadShort();
            this.scannerBarocdeDataType = buf.ReadByte();

            this.taxS = buf.ReadShort();
            this.tax = buf.ReadShort();

            this.isDisableGetDataWhileFAOrFROrMSCUMode = buf.ReadBool();
            this.isDisableGetDataWhileFAOrFROrMSCUSendAllData = buf.ReadBool();
            this.inputProperty = (InputProperty)buf.ReadInt();

            buf.Dispose();
        }

        /// <summary>
        /// Mirrors Read member for member. The caption, tempTitle and ftpFileName strings are each
        /// written at a fixed width of 32 through et.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(size);
            buf.WriteInt(1);    // innner
            buf.WriteInt((int)this.dataSystemId);
            buf.WriteInt(this.id);
            buf.WriteString(this.caption, et, 32);
            buf.WriteByte((byte)this.type);
            buf.WriteByte(this.fieldCount);
            buf.WriteInt(this.dataLength_unused);
            // Read discards this slot, so whatever was there before a round trip is replaced by 0.
            buf.WriteInt(0);       //create time
            buf.WriteBool(this.isReadOnly);
            buf.WriteByte(this.keyFieldIndex);
            buf.WriteByte(this.displayFieldIndex);
            buf.WriteByte(this.areaFieldIndex);
            buf.WriteByte(this.filterFieldIndex);
            buf.WriteByte(this.departmentIndex);
            buf.WriteByte(this.searchFieldIndex);
            buf.WriteBool(this.isNotDisplayInPrinter);
            buf.WriteBool(this.isTempTable);
            buf.WriteInt((int)this.tempLayoutType);
            buf.WriteInt(this.tempTableIndex);
            buf.WriteByte((byte)this.inputPri);
            buf.WriteInt(this.userDefineValue);
            buf.WriteInt(this.tag);
            buf.WriteBool(this.isZeroKeyToNormalData);
            buf.WriteBool(this.isInputPriKeep);
            buf.WriteString(this.tempTitle, et, 32);
            buf.WriteInt((int)this.tempMode);
            buf.WriteBool(this.isAllowErrorNo);
            buf.WriteByte(this.ftpColumnHeader);
            buf.WriteByte(this.ftpMode);
            buf.WriteBool(this.isTagColumn);
            buf.WriteString(this.ftpFileName, et, 32);
            buf.WriteBool(this.isManualId);

            buf.WriteBool(this.isEnableScanner);
            buf.WriteBool(this.isScannerInfo);
            buf.WriteByte(this.scannerBarcodeType);
            buf.WriteByte(this.scannerBarcodeLength);
            buf.WriteByte(this.scannerBarcodeStart);
            buf.WriteShort(this.scannerBarcodeAI);
            buf.WriteByte(this.scannerBarocdeDataType);

            buf.WriteShort(this.taxS);
            buf.WriteShort(this.tax);
            buf.WriteBool(this.isDisableGetDataWhileFAOrFROrMSCUMode);
            buf.WriteBool(this.isDisableGetDataWhileFAOrFROrMSCUSendAllData);
            buf.WriteInt((int)this.inputProperty);

            write.WritePartnerBuffer(buf);

            buf.Dispose();
        }

        /// <summary>
        /// dataSystemId is reset to None, and filterFieldIndex and departmentIndex to 0, whatever
        /// the source holds. Only Code and Multi are mapped in the switch; any other neo7 type
        /// leaves this.type at its previous value.
        /// </summary>
        public void FromNeo7TableHeader(neo7TableHeader header)
        {
            this.dataSystemId = DataSystemEnum.None;
            // In an unchecked context, a uint above int.MaxValue becomes negative here: for
            // example, 4294967295 becomes -1. The (uint) cast in ToNeo7TableHeader restores the
            // original value.
            this.id = (int)header.id;
            this.caption = header.caption;

            switch (header.type)
            {
                case TableType.Code:
                    this.type = NeoXTableType.Code;
                    break;
                case TableType.Multi:
                    this.type = NeoXTableType.Multi;
                    break;
            }
            this.fieldCount = header.fieldCount;
            // The neo7 dataLength is kept only as a value to carry along; the neoX data bytes are
            // copied separately in neoXTable.FromNeo7Table.
            this.dataLength_unused = (int)header.dataLength;
            this.isReadOnly = header.isReadOnly;
            this.keyFieldIndex = header.keyFieldIndex;
            this.displayFieldIndex = header.displayFieldIndex;
            this.areaFieldIndex = header.areaFieldIndex;
            this.filterFieldIndex = 0;
            this.departmentIndex = 0;
            this.searchFieldIndex = header.searchFieldIndex;
            this.isNotDisplayInPrinter = header.isNotDisplayInPrinter;
            this.isTempTable = header.isTempTable;
            this.tempLayoutType = header.tempLayoutType;
            this.tempTableIndex = (int)header.tempTableIndex;
            this.inputPri = header.inputPri;
            this.userDefineValue = (int)header.userDefineValue;
            this.tag = (int)header.tag;
            this.isZeroKeyToNormalData = header.isZeroKeyToNormalData;
            this.isInputPriKeep = header.isInputPriKeep;
            this.tempTitle = header.tempTitle;
            this.tempMode = header.tempMode;
            this.isAllowErrorNo = header.isAllowErrorNo;
            this.ftpColumnHeader = header.ftpColumnHeader;
            this.ftpMode = header.ftpMode;
            this.isTagColumn = header.isTagColumn;
            this.ftpFileName = header.ftpFileName;
            this.isManualId = header.isManualId;
            this.isEnableScanner = header.isEnableScanner;
            this.isScannerInfo = header.isScannerInfo;
            this.scannerBarcodeType = header.scannerBarcodeType;
            this.scannerBarcodeLength = header.scannerBarcodeLength;
            this.scannerBarcodeStart = header.scannerBarcodeStart;
            // These narrowing casts reinterpret the bits in the same way: in an unchecked context,
            // 65535 becomes -1 as a short and goes back to 65535 through the ushort casts in
            // ToNeo7TableHeader.
            this.scannerBarcodeAI = (short)header.scannerBarcodeAI;
            this.scannerBarocdeDataType = header.scannerBarocdeDataType;

            this.taxS = (short)header.taxS;
            this.tax = (short)header.tax;

            this.isDisableGetDataWhileFAOrFROrMSCUMode = header.isDisableGetDataWhileFAOrFROrMSCUMode;
            this.isDisableGetDataWhileFAOrFROrMSCUSendAllData = header.isDisableGetDataWhileFAOrFROrMSCUSendAllData;
            this.inputProperty = header.inputProperty;
        }

        /// <summary>
        /// Builds a fresh neo7 header. Its members with no neoX counterpart get fixed values:
        /// idInMaster 0, empty version and time strings, lastAccessOffset 0, and font control off.
        /// filterFieldIndex and departmentIndex are not carried over.
        /// </summary>
        public neo7TableHeader ToNeo7TableHeader()
        {
            neo7TableHeader header = new neo7TableHeader();
            header.idInMaster = 0;
            header.id = (uint)this.id;
            header.caption = this.caption;
            // id is assigned before this switch, so the Store and Tax cases can overwrite it with
            // their fixed ids.
            switch (this.type)
            {
                case NeoXTableType.Code:
                    header.type = TableType.Code;
                    break;
                case NeoXTableType.Multi:
                    header.type = TableType.Multi;
                    break;
                // Store and Tax are written as Multi with a fixed id. Converting back through
                // FromNeo7TableHeader gives a Multi table with that id, not the original type.
                case NeoXTableType.Store:
                    header.type = TableType.Multi;
                    header.id = 65535;
                    break;
                case NeoXTableType.Tax:
                    header.type = TableType.Multi;
                    header.id = 65534;
                    break;    
            }
            header.fieldCount = this.fieldCount;
            header.dataLength = (uint)this.dataLength_unused;
            header.isReadOnly = this.isReadOnly;
            header.keyFieldIndex = this.keyFieldIndex;
            header.displayFieldIndex = this.displayFieldIndex;
            header.areaFieldIndex = this.areaFieldIndex;
            header.version = "";
            header.createTime = "";
            header.updateTime = "";
            header.lastAccessOffset = 0;
            header.searchFieldIndex = this.searchFieldIndex;
            header.isNotDisplayInPrinter = this.isNotDisplayInPrinter;
            header.isTempTable = this.isTempTable;
            header.tempLayoutType = this.tempLayoutType;
            header.tempTableIndex = (uint)this.tempTableIndex;
            header.inputPri = this.inputPri;
            header.userDefineValue = (uint)this.userDefineValue;
            header.tag = (uint)this.tag;
            header.isZeroKeyToNormalData = this.isZeroKeyToNormalData;
            header.isEnableFontControlBesidesKeyField = false;
            header.isInputPriKeep = this.isInputPriKeep;
            header.tempTitle = this.tempTitle;
            header.tempMode = this.tempMode;
            header.isAllowErrorNo = this.isAllowErrorNo;
            header.ftpColumnHeader = this.ftpColumnHeader;
            header.ftpMode = this.ftpMode;
            header.isTagColumn = this.isTagColumn;
            header.ftpFileName = this.ftpFileName;
            header.isManualId = this.isManualId;

            header.isEnableScanner = this.isEnableScanner;
            header.isScannerInfo = this.isScannerInfo;
            header.scannerBarcodeType = this.scannerBarcodeType;
            header.scannerBarcodeLength = this.scannerBarcodeLength;
            header.scannerBarcodeStart = this.scannerBarcodeStart;
            // A short of -1 becomes 65535 here, and FromNeo7TableHeader turns it back into -1, so
            // the value survives a round trip.
            header.scannerBarcodeAI = (ushort)this.scannerBarcodeAI;
            header.scannerBarocdeDataType = this.scannerBarocdeDataType;
            header.taxS = (ushort)this.taxS;
            header.tax = (ushort)this.tax;

            header.isDisableGetDataWhileFAOrFROrMSCUMode = this.isDisableGetDataWhileFAOrFROrMSCUMode;
            header.isDisableGetDataWhileFAOrFROrMSCUSendAllData = this.isDisableGetDataWhileFAOrFROrMSCUSendAllData;
            header.inputProperty = this.inputProperty;
            return header;
        }
    }

    /// <summary>
    /// Describes one column as a block built with length size. Read, Write, Equals, CopyTo and both
    /// neo7 conversions all handle the same nine members.
    /// </summary>
    public class neoXTableField 
    {
        public const uint size = 128;

        public TableFieldType type = TableFieldType.Text;
        public string caption = "";
        /// <summary>
        /// Stored signed here but unsigned in neo7. Sizes above 32767 therefore appear negative in
        /// this model while still converting back correctly.
        /// </summary>
        public short fieldSize;
        public InputProperty input = InputProperty.None; 
        public ItemDataSet dataSet = ItemDataSet.All;
        public int userDefineValue = 0;
        public int tag = 0;
        public ItemDataSet defaultDataSet = ItemDataSet.All;
        public short linkTableNo = 0;

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            neoXTableField that = obj as neoXTableField;
            if (that == null)
                return false;

            if (that.type != this.type)
                return false;

            if (that.caption != this.caption)
                return false;

            if (that.fieldSize != this.fieldSize)
                return false;

            if (that.input != this.input)
                return false;

            if (that.dataSet != this.dataSet)
                return false;

            if (that.userDefineValue != this.userDefineValue)
                return false;

            if (that.tag != this.tag)
                return false;

            if (that.defaultDataSet != this.defaultDataSet)
                return false;

            if (that.linkTableNo != this.linkTableNo)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0} - {1} - {2}", this.caption, this.fieldSize, this.type);
        }

        public neoXTableField Copy()
        {
            neoXTableField field = new neoXTableField();
            this.CopyTo(field);
            return field;
        }

        /// <summary>
        /// Copies all nine members, so the target is equal to this field under Equals afterwards.
        /// </summary>
        public void CopyTo(neoXTableField field)
        {
            field.type = this.type;
            field.caption = this.caption;
            field.fieldSize = this.fieldSize;
            field.input = this.input;
            field.dataSet = this.dataSet;
            field.userDefineValue = this.userDefineValue;
            field.linkTableNo = this.linkTableNo;
            field.tag = this.tag;
            field.defaultDataSet = this.defaultDataSet;
        }

        /// <summary>
        /// Reads the members in the same order Write emits them: a one-byte type, a caption 32 wide
        /// through et, then size, input, data set, user value, tag, default data set and link
        /// table.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false); ;

            this.type = (TableFieldType)buf.ReadByte();
            this.caption = buf.ReadString(et, 32);
            this.fieldSize = buf.ReadShort();
            this.input = (InputProperty)buf.ReadInt();
            this.dataSet = (ItemDataSet)buf.ReadByte();
            this.userDefineValue = buf.ReadInt();
            this.tag = buf.ReadInt();
            this.defaultDataSet = (ItemDataSet)buf.ReadByte();
            this.linkTableNo = buf.ReadShort();

            buf.Dispose();
        }

        /// <summary>
        /// Each field goes into its own buffer built with length size before being appended,
        /// matching the block length Read uses.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(size);

            buf.WriteByte((byte)this.type);
            buf.WriteString(this.caption, et, 32);
            buf.WriteShort(this.fieldSize);
            buf.WriteInt((int)this.input);
            buf.WriteByte((byte)this.dataSet);
            buf.WriteInt(this.userDefineValue);
            buf.WriteInt(this.tag);
            buf.WriteByte((byte)this.defaultDataSet);
            buf.WriteShort(this.linkTableNo);

            write.WritePartnerBuffer(buf);

            buf.Dispose();
        }

        /// <summary>
        /// The uint-to-int and ushort-to-short casts reinterpret bits in an unchecked context.
        /// ToNeo7TableField's reverse casts restore the original values.
        /// </summary>
        public void FromNeo7TableField(neo7TableField field)
        {
            this.type = field.type;
            this.caption = field.caption;
            this.fieldSize = (short)field.fieldSize;
            this.input = field.input;
            this.dataSet = field.dataSet;
            this.userDefineValue = (int)field.userDefineValue;
            this.linkTableNo = (short)field.linkTableNo;
            this.tag = (int)field.tag;
            this.defaultDataSet = field.defaultDataSet;
        }

        /// <summary>
        /// Returns a new neo7 field. The casts to unsigned types restore values that
        /// FromNeo7TableField narrowed.
        /// </summary>
        public neo7TableField ToNeo7TableField()
        {
            neo7TableField field = new neo7TableField();

            field.type = this.type;
            field.caption = this.caption;
            field.fieldSize = (ushort)this.fieldSize;
            field.input = this.input;
            field.dataSet = this.dataSet;
            field.userDefineValue = (uint)this.userDefineValue;
            field.linkTableNo = (ushort)this.linkTableNo;
            field.tag = (uint)this.tag;
            field.defaultDataSet = this.defaultDataSet;

            return field;
        }
    }

    /// <summary>
    /// Read and Write neither consume nor produce any bytes, and IsWriteFile returns false.
    /// </summary>
    public class neoXVoiceManager
    {
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {

        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {

        }

        public bool IsWriteFile()
        {
            return false;
        }
    }

    public class neoXVoice
    {
    }

    /// <summary>
    /// A list of print entries for one child layout, built by Make or MakeATestJob.
    /// </summary>
    public class OnlinePrintJob
    {
        public int rowIndex = -1;
        public ChildLayout clyt = null;
        public bool isUseCommomSetting = false;
        public List<OnlinePrintPage> pages = new List<OnlinePrintPage>();

        /// <summary>
        /// Splits pages label pages into entries and sets their cut marks. cutPage of 0 or less
        /// cuts only where the next label differs, 1 cuts every page, and larger values cut every
        /// cutPage pages. startPage, when positive, is the run length carried over from the
        /// previous job's nextStartPage. nextStartPage reports how many pages the current run still
        /// needs, and stays 0 when the job ends exactly on a cut.
        /// </summary>
        public static OnlinePrintJob Make(ChildLayout clyt, Dictionary<string,string> presetData, int pages, string nextLblGid, int startPage, out int nextStartPage,
            int cutPage, DiscountGroupsEnum discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE)
        {
            nextStartPage = 0;
            PartnerLabel pLbl = clyt.GetLabel();
            // True when the next job uses a different label gid. In that case the last page of
            // this job gets a cut, even where the chosen cut mode would not place one.
            bool isLabelHasForbidCut = pLbl.label.gid != nextLblGid;

            OnlinePrintJob job = new OnlinePrintJob();
            job.clyt = clyt;

            // cutOffset is the length of the current cut run. The first run continues the previous
            // job's count; each run after a cut uses cutPage. For example, with cutPage 4 and
            // startPage 1, the first cut comes after one page.
            int cutOffset = startPage > 0 ? startPage : cutPage;

            int _pages = pages;
            
            int page = 0;
            int lastCutPage = 0;
            while (page < _pages)
            {
                // Each page gets its own entry when the layout has a date/time, counter or number
                // ring item, is two-page, or is free-size. Otherwise one entry can cover several
                // pages through printPages: for example, a static single-page layout with 10 pages
                // and cutPage 0 yields a single entry with printPages 10.
                if (!(!clyt.HasDateTimeItem() && !clyt.HasCounterItem() && !clyt.HasNumberRingItem() && 
                    !clyt.header.isTowPages) || clyt.header.isFreeSize)
                {
                    OnlinePrintPage p = new OnlinePrintPage();
                    p.layoutId = clyt.owner.header.id;
                    p.childLayoutId = clyt.cid;
                    p.pageIndex = page;
                    p.totalPage = _pages;
                    p.printPages = 1;
                    // Every entry receives the same dictionary instance in place of its own empty
                    // default, so a change made through one entry is seen by all of them.
                    p.presetData = presetData;
                    p.discountGroup = discountGroup;
                    p.lblGid = pLbl.label.gid;
                    job.pages.Add(p);

                    if (clyt.header.isTowPages)
                    {   //由於版型是雙頁 因此切頁時必須在該雙頁包含末頁才把剪刀放在第二頁

                        if (cutPage <= 0)       //cutting by layout
                        {
                            // In this mode only the final entry may be cut, and only after its
                            // second half.
                            if (page == (_pages - 1))
                            {
                                p.cut1 = CutMode.Cut_None;
                                p.cut2 = isLabelHasForbidCut ? CutMode.Cut_1 : CutMode.Cut_None;
                            }
                            else
                            {
                                p.cut1 = CutMode.Cut_None;
                                p.cut2 = CutMode.Cut_None; ;
                            }
                        }
                        else if (cutPage == 1)      //full cut
                        {
                            p.cut1 = CutMode.Cut_1;
                            p.cut2 = CutMode.Cut_1;
                        }
                        else                        //cutting by cut page
                        {
                            // lastCutPage counts label pages since the last cut, two per entry.
                            // With cutPage 3: entry 0 brings it to 2 (below 3, no cut); entry 1
                            // brings it to 4 (past 3, so the cut goes after the first half and the
                            // count becomes 1); entry 2 brings it to 3 (equal, so the cut goes
                            // after the second half and the count resets).
                            lastCutPage += 2;
                            if (lastCutPage < cutOffset)
                            {
                                p.cut1 = CutMode.Cut_None;

                                if (page == (_pages - 1))
                                {
                                    p.cut2 = isLabelHasForbidCut ? CutMode.Cut_1 : CutMode.Cut_None;
                                    // The pages still owed to the current run. For example,
                                    // cutOffset 4 with a single two-page entry leaves 2.
                                    nextStartPage = cutOffset - lastCutPage;
                                }
                                else
                                    p.cut2 = CutMode.Cut_None;
                            }
                            else if (lastCutPage == cutOffset)
                            {
                                p.cut1 = CutMode.Cut_None;
                                p.cut2 = CutMode.Cut_1;

                                lastCutPage = 0;
                                cutOffset = cutPage;
                            }
                            else
                            {
                                p.cut1 = CutMode.Cut_1;
                                if (page == (_pages - 1))
                                {
                                    p.cut2 = isLabelHasForbidCut ? CutMode.Cut_1 : CutMode.Cut_None;
                                    // This uses cutPage, the interval of the new run. The 1 is
                                    // the second half of this entry, already counted toward the
                                    // next run.
                                    nextStartPage = cutPage - 1;
                                }
                                else
                                    p.cut2 = CutMode.Cut_None;

                                lastCutPage = 1;
                                cutOffset = cutPage;
                            }
                        }
                    }
                    else if (clyt.header.isFreeSize)
                    {
                        // Free-size pages are always cut after each page, whatever cutPage or the
                        // next label is. cut2 keeps its default.
                        p.cut1 = CutMode.Cut_1;
                    }
                    else
                    {
                        if (cutPage <= 0)   //cutting by layout
                        {
                            if (page == (_pages - 1))
                                p.cut1 = isLabelHasForbidCut ? CutMode.Cut_1 : CutMode.Cut_None;
                            else
                                p.cut1 = CutMode.Cut_None;
                        }
                        else if (cutPage == 1) //full cut
                        {
                            p.cut1 = CutMode.Cut_1;
                        }
                        else                    //cutting by cut page
                        {
                            // lastCutPage holds the pages before this one since the last cut, so
                            // +1 counts the current page. cutOffset is at least 1 here, because
                            // either cutPage > 1 or startPage > 0, so the modulus is never by
                            // zero. With cutPage 3, pages 0 and 1 raise the count to 2, and page 2
                            // gives 3 % 3 == 0, so it is cut and the count resets.
                            if (((lastCutPage + 1) % cutOffset) == 0)
                            {
                                p.cut1 = CutMode.Cut_1;

                                cutOffset = cutPage;
                                lastCutPage = 0;
                            }
                            else
                            {
                                if (page == (_pages - 1))
                                {
                                    p.cut1 = isLabelHasForbidCut ? CutMode.Cut_1 : CutMode.Cut_None;
                                    // The last page is not counted into lastCutPage, so the +1
                                    // includes it. With cutPage 3 and 2 pages, the result is 3 - 2
                                    // = 1, and the next job cuts after its first page.
                                    nextStartPage = cutOffset - (lastCutPage + 1);
                                }
                                else
                                {
                                    p.cut1 = CutMode.Cut_None;
                                    ++lastCutPage;
                                }
                            }
                        }
                    }

                    ++page;
                }
                else
                {
                    // A batched entry prints printPages pages with a single cut decision in cut1,
                    // using Cut_Last rather than Cut_1. cut2 keeps its default.
                    OnlinePrintPage p = new OnlinePrintPage();
                    p.layoutId = clyt.owner.header.id;
                    p.childLayoutId = clyt.cid;
                    p.pageIndex = page;
                    p.totalPage = _pages;
                    p.presetData = presetData;
                    p.discountGroup = discountGroup;
                    p.lblGid = pLbl.label.gid;
                    if (cutPage <= 0)
                    {
                        p.cut1 = isLabelHasForbidCut ? CutMode.Cut_Last : CutMode.Cut_None;
                        // Setting page to _pages ends the loop, so one entry covers every page.
                        page = _pages;
                        p.printPages = _pages;
                    }
                    else if (cutPage == 1)
                    {
                        p.cut1 = CutMode.Cut_1;
                        page = _pages;
                        p.printPages = _pages;
                    }
                    else
                    {
                        // With 10 pages, cutPage 4 and startPage 0, this produces two 4-page
                        // entries with Cut_Last, then a 2-page remainder with nextStartPage 2. A
                        // remainder exactly equal to cutOffset takes the else branch instead, so
                        // it is cut and nextStartPage stays 0.
                        if ((_pages - page) < cutOffset)
                        {
                            // Equals cutOffset minus the remaining pages (_pages - page): the part
                            // of the run the next job must finish.
                            nextStartPage = cutOffset - _pages + page;
                            p.cut1 = isLabelHasForbidCut ? CutMode.Cut_Last : CutMode.Cut_None;
                            p.printPages = _pages - page;
                            page = _pages;
                        }
                        else
                        {
                            p.cut1 = CutMode.Cut_Last;
                            page += cutOffset;
                            p.printPages = cutOffset;
                            cutOffset = cutPage;
                        }
                    }
                    job.pages.Add(p);
                }
            }

            // The label's isForbidCut overrides every cut chosen above, including full-cut and
            // free-size cuts. nextStartPage is still returned as computed.
            if (pLbl.label.isForbidCut)
            {
                job.pages.ForEach(p =>
                    {
                        p.cut1 = CutMode.Cut_None;
                        p.cut2 = CutMode.Cut_None;
                    });
            }

            return job;
        }

        /// <summary>
        /// A single test entry covering one page. Its cut marks keep their Cut_1 defaults, since
        /// the label's isForbidCut is not consulted, and presetData stays empty.
        /// </summary>
        public static OnlinePrintJob MakeATestJob(ChildLayout clyt)                                                                                                              
        {
            OnlinePrintPage p = new OnlinePrintPage();
            p.layoutId = clyt.owner.header.id;
            p.childLayoutId = clyt.cid;
            p.pageIndex = 0;
            p.totalPage = 1;
            p.printPages = 1;
            p.isPrintTest = true;
            p.lblGid = clyt.GetLabel().label.gid;

            OnlinePrintJob job = new OnlinePrintJob();
            job.clyt = clyt;
            job.pages.Add(p);

            return job;
        }

        /// <summary>
        /// Sums printPages, so a batched entry counts every page it covers. For a job built by Make
        /// this equals the pages argument, or 0 when pages is 0 or less. The lambda's pages
        /// parameter is each entry, not the list.
        /// </summary>
        public int GetTotalPages()
        {
            int totalPages = 0;
            pages.ForEach(pages => 
            {
                totalPages += pages.printPages;
            });
            return totalPages;
        }

        /// <summary>
        /// A count line first, then each entry's ToString on its own CRLF-terminated line.
        /// </summary>
        public override string ToString()
        {
            string msg = string.Format("Page Count: {0}\r\n", pages.Count);
            pages.ForEach(p =>
                {
                    msg += p.ToString() + "\r\n";
                });

            return msg;
        }
    }

    public class OnlinePrintPage
    {
        public int layoutId = 0;
        public int childLayoutId = 0;
        public string lblGid = "";
        public int pageIndex = 0;
        public int totalPage = 0;
        /// <summary>
        /// The number of label pages this entry covers: 1 for per-page entries, and a run length or
        /// remainder for batched entries.
        /// </summary>
        public int printPages = 0;
        public DiscountGroupsEnum discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
        public Dictionary<string, string> presetData = new Dictionary<string, string>();
        public Dictionary<string, string> additionalData = new Dictionary<string, string>();
        public bool isPrintTest = false;
        /// <summary>
        /// Make's single-page, free-size and batched branches never assign cut2, so it stays Cut_1
        /// there unless isForbidCut clears it. Only the two-page branch sets cut2, for the cut
        /// after the second half.
        /// </summary>
        public CutMode cut1 = CutMode.Cut_1;
        public CutMode cut2 = CutMode.Cut_1;
        public Dictionary<string, Tuple<string, string>> onlinePrintLogData = new Dictionary<string, Tuple<string, string>>();

        public override string ToString()
        {
            return string.Format("{0} - {1}, {2} - {3} / {4}, isTest: {5}, {6} - {7}", layoutId, childLayoutId, pageIndex, printPages, totalPage, isPrintTest, cut1, cut2);
        }
    }
}
