/*
 * Holds a neo7 table's settings, such as its caption, type, field count, key, display and search
 * field indexes, timestamps, and its temporary-table, FTP, scanner and tax settings, and fills
 * them from one header block of the table stream.
 */
using System;

namespace neoXPartner
{
    /// <summary>
    /// neo7 テーブルヘッダ（固定 256 バイト）
    /// </summary>
    public class neo7TableHeader
    {
        /// <summary>
        /// neo7Table.Read takes this header from the start of its table block, before the field
        /// definitions.
        /// </summary>
        public const uint size = 256;

        public uint idInMaster = 0;
        public uint id = 0;
        public string caption = "";
        public TableType type = TableType.Code;
        /// <summary>
        /// neo7Table.Read loops this many times to read the field definitions, so this value also
        /// sets how far the field area extends.
        /// </summary>
        public byte fieldCount = 0;
        public uint dataLength = 0;
        public bool isReadOnly = false;
        public byte keyFieldIndex = 0;
        public byte displayFieldIndex = 0;
        public byte areaFieldIndex = 0;
        public string version = "";
        public string createTime = "";
        public string updateTime = "";
        public uint lastAccessOffset = 0;
        public byte searchFieldIndex = 0;
        public bool isNotDisplayInPrinter = false;
        public bool isTempTable = false;
        public LayoutType tempLayoutType = LayoutType.None;
        public uint tempTableIndex = 0;
        public TableInputPri inputPri = TableInputPri.NO;
        public uint userDefineValue = 0;
        public uint tag = 0;
        public bool isZeroKeyToNormalData = false;
        public bool isEnableFontControlBesidesKeyField = false;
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
        public ushort scannerBarcodeAI = 0;
        public byte scannerBarocdeDataType = 0;
        public ushort taxS = 0;
        public ushort tax = 0;
        public bool isDisableGetDataWhileFAOrFROrMSCUMode = false;
        public bool isDisableGetDataWhileFAOrFROrMSCUSendAllData = false;
        public InputProperty inputProperty = InputProperty.None;

        public override string ToString()
        {
            // For example, a caption "Items" with id 3 and type Code prints as "Items(3) - Code".
            return string.Format("{0}({1}) - {2}", caption, id, type);
        }

        /// <summary>
        /// size バイトの固定ブロックを読み込む（未使用部分は読み捨て）
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            // Every read below is positional: the order of the calls is the byte layout of the
            // header, so moving, adding or removing a read shifts every later field.
            idInMaster = buf.ReadUint();
            id = buf.ReadUint();
            // Caption, tempTitle and ftpFileName are decoded through et, while version (16 bytes)
            // and the two timestamps (20 bytes each) are read as ASCII.
            caption = buf.ReadString(et, 32);
            // Enum fields are cast straight from the stored number, so unknown values are kept as
            // undefined enum members rather than rejected.
            type = (TableType)buf.ReadByte();
            fieldCount = buf.ReadByte();
            dataLength = buf.ReadUint();
            isReadOnly = buf.ReadBool();
            keyFieldIndex = buf.ReadByte();
            displayFieldIndex = buf.ReadByte();
            areaFieldIndex = buf.ReadByte();
            version = buf.ReadAsciiString(16);
            createTime = buf.ReadAsciiString(20);
            updateTime = buf.ReadAsciiString(20);
            lastAccessOffset = buf.ReadUint();
            searchFieldIndex = buf.ReadByte();
            isNotDisplayInPrinter = buf.ReadBool();
            isTempTable = buf.ReadBool();
            // Enums read with ReadUint take four bytes, and those read with ReadByte take one; the
            // read must match the file layout, not the enum's declared type.
            tempLayoutType = (LayoutType)buf.ReadUint();
            tempTableIndex = buf.ReadUint();
            inputPri = (TableInputPri)buf.ReadByte();
            userDefineValue = buf.ReadUint();
            tag = buf.ReadUint();
            isZeroKeyToNormalData = buf.ReadBool();
            isEnableFontControlBesidesKeyField = buf.ReadBool();
            isInputPriKeep = buf.ReadBool();
            tempTitle = buf.ReadString(et, 32);
            tempMode = (TempTableMode)buf.ReadUint();
            isAllowErrorNo = buf.ReadBool();
            ftpColumnHeader = buf.ReadByte();
            ftpMode = buf.ReadByte();
            isTagColumn = buf.ReadBool();
            ftpFileName = buf.ReadString(et, 32);
            isManualId = buf.ReadBool();
            isEnableScanner = buf.ReadBool();
            isScannerInfo = buf.ReadBool();
            scannerBarcodeType = buf.ReadByte();
            scannerBarcodeLength = buf.ReadByte();
            scannerBarcodeStart = buf.ReadByte();
            // The barcode AI and the two tax values are two-byte unsigned values.
            scannerBarcodeAI = buf.ReadUshort();
            scannerBarocdeDataType = buf.ReadByte();
            taxS = buf.ReadUshort();
            tax = buf.ReadUshort();
            isDisableGetDataWhileFAOrFROrMSCUMode = buf.ReadBool();
            isDisableGetDataWhileFAOrFROrMSCUSendAllData = buf.ReadBool();
            inputProperty = (InputProperty)buf.ReadUint();
            buf.Dispose();
        }
    }
}
