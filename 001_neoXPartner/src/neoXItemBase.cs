/*
 * Defines the fields shared by printable items, together with deep copy, field-by-field equality,
 * binary serialization into a PartnerBuffer, and conversion to and from the neo7ItemBase form. The
 * line, preset-number and price subclasses in this program call CopyTo, Equals, Write and Read
 * here first and then handle their own fields. As a result, the base block comes ahead of each
 * subclass block in a stream. Write and Read walk the fields in one fixed order that must stay
 * identical on both sides. The neo7 conversions move each field across with plain casts, which
 * wrap out-of-range numbers instead of rejecting them.
 */
using System;

namespace neoXPartner
{
    public class neoXItemBase
    {
        /// <summary>
        /// Block size passed to MakeAPartnerBuffer by both Write and Read for the base fields, so
        /// the two sides agree on the block they exchange.
        /// </summary>
        public const int baseSize = 256;
        /// <summary>
        /// Same role for the subclass block that the line, preset-number and price items write
        /// directly after the base block.
        /// </summary>
        public const int childSize = 256;

        #region all field

        /// <summary>
        /// Write never stores this field. Read takes it from the first byte of the base block, and
        /// each subclass constructor shown sets its own value.
        /// </summary>
        public ItemType type;               /* item type */
        /// <summary>
        /// Write and Read store this as a fixed 4-character ASCII field, as they do the other
        /// item-id links below (prevItemId, nextItemId, keyItemIdWhenUseMultiTable, nextShowItem).
        /// </summary>
        public string id = "";                  /* item id, range from 1 2 3 4 5 ... 999, transfer to ASCII */
        public string caption = "";             /* title string */
        public int dataLen;                         /* data length in printer */
        public int printLen;                        /* data length in printer */
        public short x;                                    /* x pos */
        public short y;                                    /* y pos */
        /// <summary>
        /// CopyTo replaces the nested property objects (this one, comProperty, mathPro and link)
        /// with fresh copies, and Equals compares them through their own Equals. A copied item
        /// therefore shares none of them with its source.
        /// </summary>
        public neoXItemProperty printProperty = new neoXItemProperty();  /* item print property */
        public short formulaPrintOut = 0;                   /* In prg, print item is controlled by formula if > 0 */
        public DataSource dataSource;       /* Data sources for item */
        public short formulaNo;                            /* formula No,0~n */
        public InputProperty inputProperty; /* item input property */
        public ItemDataSet dataSet;         /* no set, can be use in program or user printer */
        public string prevItemId = ""; /* up item of current item per print posit */
        public string nextItemId = ""; /* next item of current item per print posit */
        /* for data source "F" up use */
        public short tableId;                   /* table */
        public byte tableFieldNo;           /* cell No */
        public short fixDataNo;                 /* fix Data No, 0...999 */
        public byte logFieldNo;             /* log cell( memcell) No */
        public neoXItemComposite comProperty = new neoXItemComposite();  /* merge item property */
        public neoXItemMath mathPro = new neoXItemMath();                /* data math property */
        public neoXItemLink link = new neoXItemLink();           /* link item property */
        public DiscountGroupsEnum discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE; /* vip card discount protocal */
        public string keyItemIdWhenUseMultiTable = "";  /* use multi-table, if this item's source data==F, memory the item's number that keep in multy-table-onePrint */
        public int userDefineValue = 0;             /* for item user-define */
        public byte fromPrinterData = 0; /* 1 ~ 5, example if user input A, 1 mean get data from A, 2 mean ABC, 3 mean abc, 4 mean single A, 5 mean AAA */
        public short formulaTempInputData = 0;                  /* temp KB input, 0 or formulaNo, then inputData will not be stored */
        public bool isCheckBeforePrint = false;

        /* cur item isn't item store to memory for print, but have formula item check input property */
        public bool isNotUserPrinterStoreInfo = false;

        public short exDataLen = 0;                             /* ex data length */
        public string nextShowItem = ""; /* when use jump item and VIP, after stock/buy, jump next item for print */
        public byte extendFlag = 0;                             /* item ex property */
        public byte extendTableField = 0;                       /* table ex cell no */
        public short extendTableId = 0;                         /* table ex table no */
        public DataSource extendDataSource = DataSource.None;                     /* 1 - ; 2 ^; 3 /; 4 ?; 5 AA      ; 6 DD  ; 7 GG    ; 8 bb  ; 9 cc   */
                                                                /*                      up, right, front, SKIP, PLU, DEPT, GROUP, BUDGET, CUST */
        public int tag = 0; /* extern memory */
        /// <summary>
        /// Serialized through the EncodeTransfer with width 2, followed by one zero byte in the
        /// stream.
        /// </summary>
        public string comInterval = ""; /* split char for combin item */
        public byte comDecimalMethod = 0; /* 0=not set method, 1=decimal bit, 2=use formulaCom */
        public short formulaTempInputSave = 0; /* KB temp input, but saved in memory, used for console print */
        public byte keepInputId = 0; /* can keep 1~9 item input */
        public bool isNotCheckPrintSizeInPrinter = false; /* when print, for seting range, not begin 1 space, or not end follow 1 space */
        public short formulaFilter = 0;
        public short formulaCheckInput = 0;
        public short voiceInId = 0;                             /* voice input id */
        public short voiceOutId = 0;                            /* voice output id */
        #endregion

        #region neoXItemBase function

        /// <summary>
        /// Assigns this item's fields onto an existing target. Each nested property object is
        /// duplicated with its own Copy, so later edits to the target's properties do not reach
        /// this item. Strings, enums and numbers are assigned directly. Subclasses call this first
        /// and then copy their own fields.
        /// </summary>
        public void CopyTo(neoXItemBase item)
        {
            item.type = this.type;
            item.id = this.id;
            item.caption = this.caption;
            item.dataLen = this.dataLen;
            item.printLen = this.printLen;
            item.x = this.x;
            item.y = this.y;
            item.printProperty = this.printProperty.Copy();
            item.formulaPrintOut = this.formulaPrintOut;
            item.dataSource = this.dataSource;
            item.formulaNo = this.formulaNo;
            item.inputProperty = this.inputProperty;
            item.dataSet = this.dataSet;
            item.prevItemId = this.prevItemId;
            item.nextItemId = this.nextItemId;
            item.tableId = this.tableId;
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
            item.keepInputId = this.keepInputId;
            item.isNotCheckPrintSizeInPrinter = this.isNotCheckPrintSizeInPrinter;
            item.formulaFilter = this.formulaFilter;
            item.formulaCheckInput = this.formulaCheckInput;
            item.voiceInId = this.voiceInId;
            item.voiceOutId = this.voiceOutId;
        }

        /// <summary>
        /// Creates a plain neoXItemBase and fills it through CopyTo. Each subclass declares its own
        /// Copy that hides this one, so the runtime type of the result follows the static type of
        /// the reference it is called through.
        /// </summary>
        public neoXItemBase Copy()
        {
            neoXItemBase item = new neoXItemBase();
            this.CopyTo(item);
            return item;
        }

        /// <summary>
        /// A reference-equal argument returns true at once. Otherwise obj must be a neoXItemBase,
        /// and the first field that differs returns false. Nested property objects are compared
        /// through their own Equals, so their definition of equality decides those fields.
        /// Subclasses call this first and then check their own fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            // A null obj or one of an unrelated type fails this cast and returns false.
            neoXItemBase item = obj as neoXItemBase;
            if (item == null)
                return false;
            if (item.type != this.type)
                return false;
            if (item.id != this.id)
                return false;
            if (item.caption != this.caption)
                return false;
            if (item.dataLen != this.dataLen)
                return false;
            if (item.printLen != this.printLen)
                return false;
            if (item.x != this.x)
                return false;
            if (item.y != this.y)
                return false;
            // Nested objects are compared with Equals rather than !=, so two separate but equal
            // property objects count as a match.
            if (!item.printProperty.Equals(this.printProperty))
                return false;
            if (item.formulaPrintOut != this.formulaPrintOut)
                return false;
            if (item.dataSource != this.dataSource)
                return false;
            if (item.formulaNo != this.formulaNo)
                return false;
            if (item.inputProperty != this.inputProperty)
                return false;
            if (item.dataSet != this.dataSet)
                return false;
            if (item.prevItemId != this.prevItemId)
                return false;
            if (item.nextItemId != this.nextItemId)
                return false;
            if (item.tableId != this.tableId)
                return false;
            if (item.tableFieldNo != this.tableFieldNo)
                return false;
            if (item.fixDataNo != this.fixDataNo)
                return false;
            if (item.logFieldNo != this.logFieldNo)
                return false;
            if (!item.comProperty.Equals(this.comProperty))
                return false;
            if (!item.mathPro.Equals(this.mathPro))
                return false;
            if (!item.link.Equals(this.link))
                return false;
            if (item.discountGroup != this.discountGroup)
                return false;
            if (item.keyItemIdWhenUseMultiTable != this.keyItemIdWhenUseMultiTable)
                return false;
            if (item.userDefineValue != this.userDefineValue)
                return false;
            if (item.fromPrinterData != this.fromPrinterData)
                return false;
            if (item.formulaTempInputData != this.formulaTempInputData)
                return false;
            if (item.isCheckBeforePrint != this.isCheckBeforePrint)
                return false;
            if (item.isNotUserPrinterStoreInfo != this.isNotUserPrinterStoreInfo)
                return false;
            if (item.exDataLen != this.exDataLen)
                return false;
            if (item.nextShowItem != this.nextShowItem)
                return false;
            if (item.extendFlag != this.extendFlag)
                return false;
            if (item.extendTableField != this.extendTableField)
                return false;
            if (item.extendTableId != this.extendTableId)
                return false;
            if (item.extendDataSource != this.extendDataSource)
                return false;
            if (item.tag != this.tag)
                return false;
            if (item.comInterval != this.comInterval)
                return false;
            if (item.formulaTempInputSave != this.formulaTempInputSave)
                return false;
            if (item.keepInputId != this.keepInputId)
                return false;
            if (item.isNotCheckPrintSizeInPrinter != this.isNotCheckPrintSizeInPrinter)
                return false;
            if (item.formulaFilter != this.formulaFilter)
                return false;
            if (item.formulaCheckInput != this.formulaCheckInput)
                return false;
            if (item.voiceInId != this.voiceInId)
                return false;
            if (item.voiceOutId != this.voiceOutId)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Formats id, caption, data source and both lengths. For example, id 12, caption Total,
        /// dataLen 8 and printLen 10 give "12 - Total: &lt;data source name&gt; - DataLen:8 -
        /// PrintLen:10". The subclasses shown reuse this unchanged.
        /// </summary>
        public override string ToString()
        {
            return $"{this.id} - {this.caption}: {this.dataSource} - DataLen:{this.dataLen} - PrintLen:{this.printLen}";
        }

        /// <summary>
        /// Stages the base fields in a new buffer created with baseSize, appends that buffer to the
        /// caller's buffer with WritePartnerBuffer, then disposes the staging buffer. Read takes
        /// each value from the next position, so the order here must match Read field for field.
        /// Inserting, removing or reordering a field needs the same change in both methods.
        /// </summary>
        public virtual void Write(PartnerBuffer write, EncodeTransfer et)
        {
            // write all baseProperty
            PartnerBuffer bw = PartnerBuffer.MakeAPartnerBuffer(neoXItemBase.baseSize);
            // The type field is not written, so the block begins with the id as 4 ASCII
            // characters.
            bw.WriteAsciiString(this.id, 4);
            // Unlike the ASCII id fields, the caption is encoded through the EncodeTransfer with
            // width 32.
            bw.WriteString(this.caption, et, 32);
            bw.WriteInt(this.dataLen);
            bw.WriteInt(this.printLen);
            bw.WriteShort(this.x);
            bw.WriteShort(this.y);
            // Nested properties write themselves into the same staging buffer at this point, so
            // their own layouts become part of this block's sequence.
            this.printProperty.Write(bw);
            bw.WriteShort(this.formulaPrintOut);
            // Most enum fields go out as 4-byte ints. dataSet and discountGroup are narrowed to
            // single bytes further down.
            bw.WriteInt((int)this.dataSource);
            bw.WriteShort(this.formulaNo);
            bw.WriteInt((int)this.inputProperty);
            bw.WriteByte((byte)this.dataSet);
            bw.WriteAsciiString(this.prevItemId, 4);
            bw.WriteAsciiString(this.nextItemId, 4);
            bw.WriteShort(this.tableId);
            bw.WriteByte(this.tableFieldNo);
            bw.WriteShort(this.fixDataNo);
            bw.WriteByte(this.logFieldNo);
            this.comProperty.Write(bw);
            this.mathPro.Write(bw);
            this.link.Write(bw);
            bw.WriteByte((byte)this.discountGroup);
            bw.WriteAsciiString(this.keyItemIdWhenUseMultiTable, 4);
            bw.WriteInt(this.userDefineValue);
            bw.WriteByte(this.fromPrinterData);
            bw.WriteShort(this.formulaTempInputData);
            bw.WriteBool(this.isCheckBeforePrint);
            bw.WriteBool(this.isNotUserPrinterStoreInfo);
            bw.WriteShort(this.exDataLen);
            bw.WriteAsciiString(this.nextShowItem, 4);
            bw.WriteByte(this.extendFlag);
            bw.WriteByte(this.extendTableField);
            bw.WriteShort(this.extendTableId);
            bw.WriteInt((int)this.extendDataSource);
            bw.WriteInt(this.tag);
            bw.WriteString(this.comInterval, et, 2);
            // A single zero byte fills this slot. Read consumes and discards one byte at the same
            // place.
            bw.WriteByte(0);
            bw.WriteShort(this.formulaTempInputSave);
            bw.WriteByte(this.keepInputId);
            bw.WriteBool(this.isNotCheckPrintSizeInPrinter);
            bw.WriteShort(this.formulaFilter);
            bw.WriteShort(this.formulaCheckInput);
            bw.WriteShort(this.voiceInId);
            bw.WriteShort(this.voiceOutId);

            // The finished block is appended only after all fields are staged, so the caller's
            // buffer receives the base block as one unit.
            write.WritePartnerBuffer(bw);
            bw.Dispose();
        }

        /// <summary>
        /// Builds a baseSize buffer from the source and reads the fields in exactly the order Write
        /// produced them. It overwrites this item's values in place, including the contents of the
        /// existing nested property objects, which are not replaced.
        /// </summary>
        public virtual void Read(PartnerBuffer write, EncodeTransfer et)
        {
            // read all baseProperty
            PartnerBuffer bw = PartnerBuffer.MakeAPartnerBuffer(write, neoXItemBase.baseSize, false);
            // Reads the first byte as the item type, then moves Position back one so the id read
            // below starts from that same byte.
            this.type = (ItemType)bw.ReadSbyte(); bw.Position--;
            this.id = bw.ReadAsciiString(4);
            this.caption = bw.ReadString(et, 32);
            this.dataLen = bw.ReadInt();
            this.printLen = bw.ReadInt();
            this.x = bw.ReadShort();
            this.y = bw.ReadShort();
            this.printProperty.Read(bw);
            this.formulaPrintOut = bw.ReadShort();
            // Casting the int to the enum performs no range check, so a number with no named
            // member is kept as that number.
            this.dataSource = (DataSource)bw.ReadInt();
            this.formulaNo = bw.ReadShort();
            this.inputProperty = (InputProperty)bw.ReadInt();
            this.dataSet = (ItemDataSet)bw.ReadByte();
            this.prevItemId = bw.ReadAsciiString(4);
            this.nextItemId = bw.ReadAsciiString(4);
            this.tableId = bw.ReadShort();
            this.tableFieldNo = bw.ReadByte();
            this.fixDataNo = bw.ReadShort();
            this.logFieldNo = bw.ReadByte();
            // Nested properties read their own portions at the same point where Write emitted
            // them.
            this.comProperty.Read(bw);
            this.mathPro.Read(bw);
            this.link.Read(bw);
            this.discountGroup = (DiscountGroupsEnum)bw.ReadByte();
            this.keyItemIdWhenUseMultiTable = bw.ReadAsciiString(4);
            this.userDefineValue = bw.ReadInt();
            this.fromPrinterData = bw.ReadByte();
            this.formulaTempInputData = bw.ReadShort();
            this.isCheckBeforePrint = bw.ReadBool();
            this.isNotUserPrinterStoreInfo = bw.ReadBool();
            this.exDataLen = bw.ReadShort();
            this.nextShowItem = bw.ReadAsciiString(4);
            this.extendFlag = bw.ReadByte();
            this.extendTableField = bw.ReadByte();
            this.extendTableId = bw.ReadShort();
            this.extendDataSource = (DataSource)bw.ReadInt();
            this.tag = bw.ReadInt();
            this.comInterval = bw.ReadString(et, 2);
            // Discards the byte Write emitted after comInterval so the following fields stay
            // aligned.
            bw.ReadByte();
            this.formulaTempInputSave = bw.ReadShort();
            this.keepInputId = bw.ReadByte();
            this.isNotCheckPrintSizeInPrinter = bw.ReadBool();
            this.formulaFilter = bw.ReadShort();
            this.formulaCheckInput = bw.ReadShort();
            this.voiceInId = bw.ReadShort();
            this.voiceOutId = bw.ReadShort();

            bw.Dispose();
        }

        /// <summary>
        /// Copies fields from a neo7ItemBase, casting numeric fields to short or int under the
        /// default unchecked arithmetic. For example, a formulaNo of 40000 arrives as -25536.
        /// Nested properties are converted into the existing instances through their own FromNeo7
        /// methods. formulaFilter, voiceInId and voiceOutId are not assigned here and keep whatever
        /// values this item already had.
        /// </summary>
        protected void FromNeo7Item(neo7ItemBase neo7Item)
        {
            this.type = neo7Item.type;
            this.id = neo7Item.id;
            this.caption = neo7Item.caption;
            this.dataLen = neo7Item.dataLen;
            this.printLen = neo7Item.printLen;
            this.x = neo7Item.x;
            this.y = neo7Item.y;
            this.printProperty.FromNeo7ItemProperty(neo7Item.printProperty);
            this.formulaPrintOut = (short)neo7Item.formulaPrintOut;
            this.dataSource = neo7Item.dataSource;
            this.formulaNo = (short)neo7Item.formulaNo;
            this.inputProperty = neo7Item.inputProperty;
            this.dataSet = neo7Item.dataSet;
            this.prevItemId = neo7Item.prevItemId;
            this.nextItemId = neo7Item.nextItemId;
            // On the neo7 side this value is named tableNo. It maps to tableId here.
            this.tableId = (short)neo7Item.tableNo;
            this.tableFieldNo = neo7Item.tableFieldNo;
            this.fixDataNo = (short)neo7Item.fixDataNo;
            this.logFieldNo = neo7Item.logFieldNo;
            this.comProperty.FromNeo7ItemComposite(neo7Item.comProperty);
            this.mathPro.FromNeo7ItemMath(neo7Item.mathPro);
            this.link.FromNeo7ItemLink(neo7Item.link);
            this.discountGroup = neo7Item.discountGroup;
            this.keyItemIdWhenUseMultiTable = neo7Item.keyItemIdWhenUseMultiTable;
            this.userDefineValue = (int)neo7Item.userDefineValue;
            this.fromPrinterData = neo7Item.fromPrinterData;
            this.formulaTempInputData = (short)neo7Item.formulaTempInputData;
            this.isCheckBeforePrint = neo7Item.isCheckBeforePrint;
            this.isNotUserPrinterStoreInfo = neo7Item.isNotUserPrinterStoreInfo;
            this.exDataLen = (short)neo7Item.exDataLen;
            this.nextShowItem = neo7Item.nextShowItem;
            this.extendFlag = neo7Item.extendFlag;
            this.extendTableField = neo7Item.extendTableField;
            this.extendTableId = (short)neo7Item.extendTableId;
            this.extendDataSource = neo7Item.extendDataSource;
            this.tag = (int)neo7Item.tag;
            this.comInterval = neo7Item.comInterval;
            this.formulaTempInputSave = (short)neo7Item.formulaTempInputSave;
            this.keepInputId = neo7Item.keepInputId;
            this.isNotCheckPrintSizeInPrinter = neo7Item.isNotCheckPrintSizeInPrinter;
            this.formulaCheckInput = (short)neo7Item.formulaCheckInput;
        }

        /// <summary>
        /// Writes this item's fields onto an existing neo7ItemBase, casting signed values to
        /// unsigned ones. A short of -1 becomes 65535, and a negative int becomes a large uint.
        /// Nested properties are replaced on the target by new objects built by their To methods.
        /// </summary>
        protected void ToNeo7Item(neo7ItemBase neo7Item)
        {
            neo7Item.type = this.type;
            neo7Item.id = this.id;
            neo7Item.caption = this.caption;
            // An int above 65535 wraps in the ushort cast: a dataLen of 70000 becomes 4464.
            neo7Item.dataLen = (ushort)this.dataLen;
            neo7Item.printLen = (ushort)this.printLen;
            neo7Item.x = this.x;
            neo7Item.y = this.y;
            neo7Item.printProperty = this.printProperty.ToNeo7ItemProperty();
            neo7Item.formulaPrintOut = (ushort)this.formulaPrintOut;
            neo7Item.dataSource = this.dataSource;
            neo7Item.formulaNo = (ushort)this.formulaNo;
            neo7Item.inputProperty = this.inputProperty;
            neo7Item.dataSet = this.dataSet;
            neo7Item.prevItemId = this.prevItemId;
            neo7Item.nextItemId = this.nextItemId;
            neo7Item.tableNo = (ushort)this.tableId;
            neo7Item.tableFieldNo = this.tableFieldNo;
            neo7Item.fixDataNo = (ushort)this.fixDataNo;
            neo7Item.logFieldNo = this.logFieldNo;
            neo7Item.comProperty = this.comProperty.ToNeo7ItemComposite();
            neo7Item.mathPro = this.mathPro.ToNeo7ItemMath();
            neo7Item.link = this.link.ToNeo7ItemLink();
            neo7Item.discountGroup = this.discountGroup;
            neo7Item.keyItemIdWhenUseMultiTable = this.keyItemIdWhenUseMultiTable;
            neo7Item.userDefineValue = (uint)this.userDefineValue;
            neo7Item.fromPrinterData = this.fromPrinterData;
            neo7Item.formulaTempInputData = (ushort)this.formulaTempInputData;
            neo7Item.isCheckBeforePrint = this.isCheckBeforePrint;
            neo7Item.isNotUserPrinterStoreInfo = this.isNotUserPrinterStoreInfo;
            neo7Item.exDataLen = (ushort)this.exDataLen;
            neo7Item.nextShowItem = this.nextShowItem;
            neo7Item.extendFlag = this.extendFlag;
            neo7Item.extendTableField = this.extendTableField;
            neo7Item.extendTableId = (ushort)this.extendTableId;
            neo7Item.extendDataSource = this.extendDataSource;
            neo7Item.tag = (uint)this.tag;
            neo7Item.comInterval = this.comInterval;
            neo7Item.formulaTempInputSave = (ushort)this.formulaTempInputSave;
            neo7Item.keepInputId = this.keepInputId;
            neo7Item.isNotCheckPrintSizeInPrinter = this.isNotCheckPrintSizeInPrinter;
            neo7Item.formulaCheckInput = (ushort)this.formulaCheckInput;
        }

        #endregion

        #region XMLIO

        /// <summary>
        /// 复制出可用于XML写入的类
        /// </summary>
        /// <returns>用于拷贝的类</returns>
        public neoXItemBase CopyToXMLWriterObject()
        {
            return null;
        }

        /// <summary>
        /// 将复制的XML写入类转换为原类型
        /// </summary>
        /// <returns>转换后的类</returns>
        public neoXItemBase CopyFromXMLReadObject()
        {
            return null;
        }

        #endregion

    }
}
