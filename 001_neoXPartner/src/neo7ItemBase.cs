/*
 * Holds the properties every layout item shares: identity, caption, lengths, position, print
 * adjustments, data-source and formula numbers, links to neighbouring items and various flags.
 * Every concrete item calls its Write and Read first, so each serialized item starts with a fixed
 * 144-byte block built in a separate PartnerBuffer. WriteExt and ReadExt handle a second, 256-byte
 * extension record keyed by id that carries formulaCheckInput. Equals and CopyTo walk the same
 * field list as serialization, so a new field has to be added to Write, Read, Equals and CopyTo
 * together.
 */
using System;

namespace neoXPartner
{
    /// <summary>
    /// 单个数据项的信息，用来描述其特性[每个数据项都必须拥有的]
    /// </summary>
    public abstract class neo7ItemBase
    {
        /// <summary>
        /// Sets a complete default state so every reference-typed part is non-null before Read or
        /// Write runs. Read and Write call into printProperty, comProperty, mathPro and link
        /// without null checks. Strings start as "" and the composite fill character is preset.
        /// </summary>
        public neo7ItemBase()
        {
            #region 初始化
            this.caption = "";
            this.comProperty = new neo7ItemComposite();
            this.comProperty.fillChar = 0x30;
            this.dataLen = 0;
            this.printLen = 0;
            // By default the item accepts digits, marks and letters all together, as a flag
            // combination.
            this.dataSet = ItemDataSet.Number | ItemDataSet.Mark | ItemDataSet.Letter;
            this.dataSource = DataSource.None;
            this.fixDataNo = 0;
            this.formulaNo = 0;
            this.id = "";
            this.inputProperty = InputProperty.None;
            this.link = new neo7ItemLink();
            this.logFieldNo = 0;
            this.mathPro = new neo7ItemMath();
            this.nextItemId = "";
            this.prevItemId = "";
            this.printProperty = new neo7ItemProperty();
            this.tableFieldNo = 0;
            this.tableNo = 0;
            this.type = ItemType.Text;
            this.x = 0;
            this.y = 0;
            #endregion
        }
        public ItemType type;           //类型
        public string id;               //标识
        public string caption;          //标题
        public ushort dataLen;          //长度
        public ushort printLen;         //打印时长度
        public short x;                 //坐标X
        public short y;                 //坐标Y
        public neo7ItemProperty printProperty;      //打印机对单个数据项的打印调整和版式
        public neo7ItemLink link;       //单个数据项在数据项树中的连接

        #region 隐藏的属性，但是在客户端设置
        public DataSource dataSource;           //数据来源方式
        public InputProperty inputProperty;     //输入数据的属性
        public ItemDataSet dataSet;             //字符输入方式
        public string prevItemId;               //前面的数据项
        public string nextItemId;               //后面的数据项
        public ushort tableNo;                  //制表号
        public byte tableFieldNo;               //表的栏位号 
        public ushort fixDataNo;                //固定数据号
        public ushort formulaNo;                //公式号
        public byte logFieldNo;                 //数据项号
        public neo7ItemComposite comProperty;   //单个数据的合成栏位
        public neo7ItemMath mathPro;            //自动运算项目
        #endregion

        public DiscountGroupsEnum discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;//折扣组，分为A=1，B=2，C=3，D=4，D=4不折扣，为0表示没有折扣
        public string keyItemIdWhenUseMultiTable = "";//如果用了数据项公式，需要更改数据的主键数据项ID，具体内容请见该数据项公式字段中描述
        public UInt32 userDefineValue = 0;//自定义的数据项（不用于打印机的打印机运算，用于服务器中对单个数据项进行各种操作）
        public byte fromPrinterData = 0;
        public ushort formulaPrintOut = 0;
        public bool isCheckBeforePrint = false;
        public ushort formulaTempInputData = 0;//临时输入公式
        public ushort formulaTempInputSave = 0;//临时输入公式---用来保存打印机中的
        /// <summary>
        /// This field is absent from the main 144-byte block. It travels only through WriteExt and
        /// ReadExt.
        /// </summary>
        public ushort formulaCheckInput = 0;//临时输入之后的内检公式
        public bool isNotUserPrinterStoreInfo = false;//是否不使用打印机中的门店数据
        public string nextShowItem = "";   //选择该数据项后接着输入哪个数据项
        public byte extendFlag = 0;
        public byte extendTableField = 0;
        public ushort extendTableId = 0;
        public DataSource extendDataSource = DataSource.None;
        public UInt32 tag = 0;
        public ushort exDataLen = 0;//打印机扩展公式的长度，零表示采用功能自定义的公式
        public string comInterval = "";//单个数据项间插入的分隔符
        public byte keepInputId = 0;     //保持此数据项号
        public bool isNotCheckPrintSizeInPrinter = false;//此数据项不受置中打印前必须检查其是否可打印功能限制

        /// <summary>
        /// Each concrete item builds a new instance of its own type and fills it through its typed
        /// CopyTo. Callers can then clone through a base reference.
        /// </summary>
        public abstract neo7ItemBase Copy();

        /// <summary>
        /// Fields are serialized into a private buffer fixed at 144 bytes, which is then appended
        /// to the caller's buffer. The common header therefore has a fixed length, and subclass
        /// data always starts at the same offset. The write order here is the wire format. Read
        /// consumes the fields in exactly this order.
        /// </summary>
        public virtual void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
            PartnerBuffer p = PartnerBuffer.MakeAPartnerBuffer(144);
            p.WriteSbyte((sbyte)this.type);
            // Item ids occupy four ASCII bytes here, and so do prevItemId, nextItemId,
            // keyItemIdWhenUseMultiTable and nextShowItem. Ids longer than that cannot survive a
            // round trip.
            p.WriteAsciiString(this.id, 4);
            p.WriteString(this.caption, et, 32);
            p.WriteUshort(this.dataLen);
            p.WriteUshort(this.printLen);
            p.WriteShort(this.x);
            p.WriteShort(this.y);
            this.printProperty.Write(p);
            p.WriteUshort(this.formulaPrintOut);
            p.WriteUint((uint)this.dataSource);
            p.WriteUshort(this.formulaNo);
            p.WriteUint((uint)this.inputProperty);
            p.WriteByte((byte)this.dataSet);
            p.WriteAsciiString(this.prevItemId, 4);
            p.WriteAsciiString(this.nextItemId, 4);
            p.WriteUshort(this.tableNo);
            p.WriteByte(this.tableFieldNo);
            p.WriteUshort(this.fixDataNo);
            p.WriteByte(this.logFieldNo);
            this.comProperty.Write(p);
            this.mathPro.Write(p);
            this.link.Write(p);
            p.WriteByte((byte)discountGroup);
            p.WriteAsciiString(this.keyItemIdWhenUseMultiTable, 4);
            p.WriteUint(this.userDefineValue);
            p.WriteByte(this.fromPrinterData);
            p.WriteUshort(this.formulaTempInputData);
            p.WriteBool(this.isCheckBeforePrint);
            p.WriteBool(this.isNotUserPrinterStoreInfo);
            p.WriteUshort(this.exDataLen);
            p.WriteAsciiString(this.nextShowItem, 4);
            p.WriteByte(this.extendFlag);
            p.WriteByte(this.extendTableField);
            p.WriteUshort(this.extendTableId);
            p.WriteUint((uint)this.extendDataSource);
            p.WriteUint(this.tag);
            p.WriteString(this.comInterval, et, 2);
            // One byte is left between comInterval and formulaTempInputSave. Read skips it with a
            // ReadByte that it does not use.
            p.WriteReverse(1);
            p.WriteUshort(this.formulaTempInputSave);
            p.WriteByte(keepInputId);
            p.WriteBool(isNotCheckPrintSizeInPrinter);

            // The 144-byte block is copied into the caller's buffer, and then the temporary buffer
            // is disposed.
            buffer.WritePartnerBuffer(p);
            p.Dispose();
        }

        /// <summary>
        /// Takes exactly 144 bytes from the stream as one block and parses fields out of that
        /// block. Subclass reads then start right after it, even if this parser uses fewer bytes
        /// than the block holds. Enum fields are cast straight from their stored widths, so unknown
        /// stored values come through as undefined enum values.
        /// </summary>
        public virtual void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
            PartnerBuffer p = buffer.ReadPartnerBuffer(144);
            this.type = (ItemType)p.ReadSbyte();
            this.id = p.ReadAsciiString(4);
            this.caption = p.ReadString(et, 32);
            this.dataLen = p.ReadUshort();
            this.printLen = p.ReadUshort();
            this.x = p.ReadShort();
            this.y = p.ReadShort();
            this.printProperty.Read(p);
            this.formulaPrintOut = p.ReadUshort();
            this.dataSource = (DataSource)p.ReadUint();
            this.formulaNo = p.ReadUshort();
            this.inputProperty = (InputProperty)p.ReadUint();
            this.dataSet = (ItemDataSet)p.ReadByte();
            this.prevItemId = p.ReadAsciiString(4);
            this.nextItemId = p.ReadAsciiString(4);
            this.tableNo = p.ReadUshort();
            this.tableFieldNo = p.ReadByte();
            this.fixDataNo = p.ReadUshort();
            this.logFieldNo = p.ReadByte();
            this.comProperty.Read(p);
            this.mathPro.Read(p);
            this.link.Read(p);
            discountGroup = (DiscountGroupsEnum)p.ReadByte();
            this.keyItemIdWhenUseMultiTable = p.ReadAsciiString(4);
            this.userDefineValue = p.ReadUint();
            this.fromPrinterData = p.ReadByte();
            this.formulaTempInputData = p.ReadUshort();
            this.isCheckBeforePrint = p.ReadBool();
            this.isNotUserPrinterStoreInfo = p.ReadBool();
            this.exDataLen = p.ReadUshort();
            this.nextShowItem = p.ReadAsciiString(4);
            this.extendFlag = p.ReadByte();
            this.extendTableField = p.ReadByte();
            this.extendTableId = p.ReadUshort();
            this.extendDataSource = (DataSource)p.ReadUint();
            this.tag = p.ReadUint();
            this.comInterval = p.ReadString(et, 2);
            // This consumes the single spacer byte that Write places after comInterval.
            p.ReadByte();
            this.formulaTempInputSave = p.ReadUshort();
            keepInputId = p.ReadByte();
            this.isNotCheckPrintSizeInPrinter = p.ReadBool();
            p.Dispose();
        }

        /// <summary>
        /// The extension record has two parts. The first is a 160-byte block holding the id, a zero
        /// ushort and formulaCheckInput. The second is an empty 96-byte block. Each record is
        /// therefore 256 bytes, which ReadExt expects.
        /// </summary>
        public void WriteExt(PartnerBuffer buffer, EncodeTransfer et)
        {
            PartnerBuffer p = PartnerBuffer.MakeAPartnerBuffer(160);
            p.WriteAsciiString(this.id, 4);
            // A zero placeholder is written here. ReadExt reads and discards it.
            p.WriteUshort(0);
            p.WriteUshort(this.formulaCheckInput);
            buffer.WritePartnerBuffer(p);
            p.Dispose();

            p = PartnerBuffer.MakeAPartnerBuffer(96);
            buffer.WritePartnerBuffer(p);
            p.Dispose();
        }

        /// <summary>
        /// Reads a 160-byte block and accepts it only if its id matches this item's id. For that
        /// reason, Read (which sets id) has to run before ReadExt. On a match, the following
        /// 96-byte block is consumed as well, so the stream moves forward by the full 256 bytes.
        /// </summary>
        public void ReadExt(PartnerBuffer buffer, EncodeTransfer et)
        {
            PartnerBuffer p = buffer.ReadPartnerBuffer(160);
            string id = p.ReadAsciiString(4);
            // When the ids differ, the stream is rewound by the 160 bytes just read, so the record
            // stays available for another item. This item keeps its current formulaCheckInput.
            if (id != this.id)
            {
                buffer.Position -= 160;
                p.Dispose();
                return;
            }

            p.ReadUshort();
            this.formulaCheckInput = p.ReadUshort();
            p.Dispose();
            // The trailing 96 bytes are read only to move the stream past them.
            p = buffer.ReadPartnerBuffer(96);
            p.Dispose();
        }

        /// <summary>
        /// Returns true at once when obj is this same instance, which is the case object.Equals
        /// covers. Otherwise it compares every shared field, including formulaCheckInput. Subclass
        /// Equals methods call this first and then add their own fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            neo7ItemBase item = obj as neo7ItemBase;
            if (item == null) return false;

            if (item.type != this.type) return false;
            if (item.id != this.id) return false;
            if (item.caption != this.caption) return false;
            if (item.dataLen != this.dataLen) return false;
            if (item.printLen != this.printLen) return false;
            if (item.x != this.x) return false;
            if (item.y != this.y) return false;
            if (!item.printProperty.Equals(this.printProperty)) return false;
            if (item.formulaPrintOut != formulaPrintOut) return false;
            if (item.dataSource != this.dataSource) return false;
            if (item.formulaNo != this.formulaNo) return false;
            if (item.inputProperty != inputProperty) return false;
            if (item.dataSet != this.dataSet) return false;
            if (item.prevItemId != prevItemId) return false;
            if (item.nextItemId != this.nextItemId) return false;
            if (item.tableNo != this.tableNo) return false;
            if (item.tableFieldNo != this.tableFieldNo) return false;
            if (item.fixDataNo != this.fixDataNo) return false;
            if (item.logFieldNo != this.logFieldNo) return false;
            if (!item.comProperty.Equals(this.comProperty)) return false;
            if (!item.mathPro.Equals(this.mathPro)) return false;
            if (!item.link.Equals(this.link)) return false;
            if (item.discountGroup != this.discountGroup) return false;
            if (item.keyItemIdWhenUseMultiTable != this.keyItemIdWhenUseMultiTable) return false;
            if (item.userDefineValue != this.userDefineValue) return false;
            if (item.fromPrinterData != this.fromPrinterData) return false;
            if (item.formulaTempInputData != this.formulaTempInputData) return false;
            if (item.isCheckBeforePrint != this.isCheckBeforePrint) return false;
            if (item.isNotUserPrinterStoreInfo != this.isNotUserPrinterStoreInfo) return false;
            if (item.exDataLen != this.exDataLen) return false;
            if (item.nextShowItem != this.nextShowItem) return false;
            if (item.extendFlag != this.extendFlag) return false;
            if (item.extendTableField != this.extendTableField) return false;
            if (item.extendTableId != this.extendTableId) return false;
            if (item.extendDataSource != this.extendDataSource) return false;
            if (item.tag != this.tag) return false;
            if (item.comInterval != this.comInterval) return false;
            if (item.formulaTempInputSave != this.formulaTempInputSave) return false;
            if (item.keepInputId != this.keepInputId) return false;
            if (item.isNotCheckPrintSizeInPrinter != this.isNotCheckPrintSizeInPrinter) return false;
            if (item.formulaCheckInput != this.formulaCheckInput) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Copies every shared field. The mutable sub-objects printProperty, comProperty, mathPro
        /// and link are given fresh copies, while strings and values are assigned directly.
        /// Subclass CopyTo overloads call this before copying their own parts.
        /// </summary>
        public void CopyTo(neo7ItemBase item)
        {
            item.id = this.id;
            item.caption = this.caption;
            item.type = this.type;
            item.dataLen = this.dataLen;
            item.printLen = this.printLen;
            item.x = this.x;
            item.y = this.y;
            item.printProperty = this.printProperty.Copy();
            item.formulaPrintOut = formulaPrintOut;
            item.dataSource = this.dataSource;
            item.formulaNo = this.formulaNo;
            item.inputProperty = inputProperty;
            item.dataSet = this.dataSet;
            item.prevItemId = prevItemId;
            item.nextItemId = this.nextItemId;
            item.tableNo = this.tableNo;
            item.tableFieldNo = this.tableFieldNo;
            item.fixDataNo = this.fixDataNo;
            item.logFieldNo = this.logFieldNo;
            item.comProperty = this.comProperty.Copy();
            item.mathPro = this.mathPro.Copy();
            item.link = this.link.Copy();
            item.discountGroup = this.discountGroup;
            item.keyItemIdWhenUseMultiTable = this.keyItemIdWhenUseMultiTable;
            item.userDefineValue = this.userDefineValue;
            item.fromPrinterData = this.fromPrinterData;
            item.formulaTempInputData = this.formulaTempInputData;
            item.isCheckBeforePrint = this.isCheckBeforePrint;
            item.isNotUserPrinterStoreInfo = this.isNotUserPrinterStoreInfo;
            item.exDataLen = this.exDataLen;
            item.nextShowItem = this.nextShowItem;
            item.extendFlag = this.extendFlag;
            item.extendTableField = this.extendTableField;
            item.extendTableId = this.extendTableId;
            item.extendDataSource = this.extendDataSource;
            item.tag = this.tag;
            item.comInterval = this.comInterval;
            item.formulaTempInputSave = this.formulaTempInputSave;
            item.keepInputId = keepInputId;
            item.isNotCheckPrintSizeInPrinter = isNotCheckPrintSizeInPrinter;
            item.formulaCheckInput = formulaCheckInput;

        }

        /// <summary>
        /// Used for display. It shows id, caption, type, the two lengths and the data source, for
        /// example "A001 - Total - Text dataLen:8 printLen:8 dataSource:None".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1} - {2} dataLen:{3} printLen:{4} dataSource:{5}",
                this.id, this.caption, this.type, this.dataLen, this.printLen, this.dataSource);
        }
    }
}
