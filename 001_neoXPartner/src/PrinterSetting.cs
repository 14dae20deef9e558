/*
 * Keeps a printer's option settings in three lists of typed option items (current, factory and
 * single), along with rounding settings and formula options, and converts them between several
 * formats. Items come in from JSON arrays through PrinterSettingItem.MakeAItem, which picks the
 * concrete option class from each object's "type" field. They go out as JSON through
 * Json.Serialize, as a setting file built by neoXFile, or as a length-prefixed PartnerBuffer
 * stream for the undo interfaces. A static dictionary of template items, filled by the first
 * constructor call, supplies the fixed options that FromCommData fills from a CommData and that
 * ToCommData reads back. The buffer writers and readers must keep the same order: list counts, the
 * three lists, then the rounding block with the formula options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using neoXPartner;

namespace neoXPartner
{
    /// <summary>
    /// Equality is by content rather than by reference, and Copy/CopyTo make deep copies, so two
    /// instances can be compared after a round trip through a buffer.
    /// </summary>
    public class PrinterSetting : IUndoWrite, IDisposable, IUndoData, IWriteTail
    {

        #region Field

        /// <summary>
        /// Filled by ReadFromJsonText with Current. factoryItems is filled by any other optionType,
        /// and singleItems by ReadFromJsonTextSingle and FromCommData. The undo buffer keeps the
        /// order of all three lists.
        /// </summary>
        public List<PrinterSettingItem> currentItems = new List<PrinterSettingItem>();
        public List<PrinterSettingItem> factoryItems = new List<PrinterSettingItem>();
        public List<PrinterSettingItem> singleItems = new List<PrinterSettingItem>();

        /// <summary>
        /// Serialized last inside the rounding block by WriteOthers and WriteTail, deep-copied in
        /// CopyTo and compared in Equals.
        /// </summary>
        public FormulaOptionManager formulaOpManager = new FormulaOptionManager();

        #endregion

        #region 端数処理

        /// <summary>
        /// These four values are always read, written, copied and compared together: through
        /// Get/SetTaxDecimalTreament, in CopyTo and Equals, and in one fixed order in
        /// WriteOthers/ReadOthers and WriteTail/ReadTail.
        /// </summary>
        private bool isUsedCommonDecimalTreament = true;

        private DecimalTreament commonTreament = DecimalTreament.Strip;

        private byte priceDigitBit = 0;

        private bool isNotTreaTax = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Shared by every instance and keyed by option id. FromCommData copies entries out of it
        /// by id and never changes the stored templates.
        /// </summary>
        static private Dictionary<string, PrinterSettingItem> orgItems = new Dictionary<string, PrinterSettingItem>();

        public PrinterSetting()
        {
            // Only a constructor call that finds the dictionary empty parses the templates, so
            // normally this runs once per process and later instances skip it.
            if (orgItems.Count <= 0)
            {
                // A comma-separated list of option objects with no enclosing brackets. Each object
                // carries its type, id and default value, and FromCommData looks these up by id.
                string orgText = @"{
                                        ""type"": ""jp.co.oblanex.neoXprinter.system.DecimalOption"",
                                        ""groupId"": 0,
                                        ""title"": ""消費税率"",
                                        ""menuName"": ""消費税率"",
                                        ""ownerGroupId"": 100,
                                        ""id"": ""O029"",
                                        ""version"": ""neo10-std-0.3"",
                                        ""systemId"": 0,
                                        ""departmentNo"": 0,
                                        ""caption"": """",
                                        ""isHidden"": false,
                                        ""reserved"": """",
                                        ""value"": 8.0,
                                        ""length"": 4,
                                        ""min"": 0,
                                        ""max"": 40.0,
                                        ""startUnit"": """",
                                        ""endUnit"": ""%"",
                                        ""isMinus"": false,
                                        ""viewRange"": false,
                                        ""digitLength"": 1
                                      }, {
    ""type"": ""jp.co.oblanex.neoXprinter.system.DecimalOption"",
    ""groupId"": 0,
    ""title"": ""軽減税率"",
    ""menuName"": ""軽減税率"",
    ""ownerGroupId"": 101,
    ""id"": ""O161"",
    ""version"": ""neo10-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": """",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": 8.0,
    ""length"": 4,
    ""min"": 0,
    ""max"": 40.0,
    ""startUnit"": """",
    ""endUnit"": ""%"",
    ""isMinus"": false,
    ""viewRange"": false,
    ""digitLength"": 1
  }, {
    ""type"": ""jp.co.oblanex.neoXprinter.system.DecimalOption"",
    ""groupId"": 0,
    ""title"": ""標準税率"",
    ""menuName"": ""標準税率"",
    ""ownerGroupId"": 101,
    ""id"": ""O162"",
    ""version"": ""neo10-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": """",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": 10.0,
    ""length"": 4,
    ""min"": 0,
    ""max"": 40.0,
    ""startUnit"": """",
    ""endUnit"": ""%"",
    ""isMinus"": false,
    ""viewRange"": false,
    ""digitLength"": 1
  }, {
    ""type"": ""jp.co.oblanex.neoXprinter.system.NumberOption"",
    ""groupId"": 0,
    ""title"": ""和暦元年"",
    ""menuName"": ""和暦元年"",
    ""ownerGroupId"": 100,
    ""id"": ""O027"",
    ""version"": ""neoX-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": """",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": 2019,
    ""length"": 4,
    ""min"": 2000,
    ""max"": 2999,
    ""isPassword"": false,
    ""startUnit"": """",
    ""endUnit"": """",
    ""isMinus"": false,
    ""viewRange"": false
  },{
    ""type"": ""jp.co.oblanex.neoXprinter.system.StringOption"",
    ""groupId"": 0,
    ""title"": ""和暦年号"",
    ""menuName"": ""和暦年号"",
    ""ownerGroupId"": 100,
    ""id"": ""O028"",
    ""version"": ""neoX-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": """",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": ""令和"",
    ""isPassword"": false,
    ""length"": 6,
    ""keyType"": 3
  },{
    ""type"": ""jp.co.oblanex.neoXprinter.system.NumberDotOption"",
    ""groupId"": 0,
    ""title"": ""NONPLU13 価格4桁"",
    ""menuName"": ""NONPLU13 価格4桁"",
    ""ownerGroupId"": 102,
    ""id"": ""O031"",
    ""version"": ""neoX-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": "".区切りで入力してください。"",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": """"
  },{
    ""type"": ""jp.co.oblanex.neoXprinter.system.NumberDotOption"",
    ""groupId"": 0,
    ""title"": ""NONPLU13 価格5桁"",
    ""menuName"": ""NONPLU13 価格5桁"",
    ""ownerGroupId"": 102,
    ""id"": ""O032"",
    ""version"": ""neoX-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": "".区切りで入力してください。"",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": """"
  }, {
    ""type"": ""jp.co.oblanex.neoXprinter.system.NumberDotOption"",
    ""groupId"": 0,
    ""title"": ""NONPLU13 価格6桁"",
    ""menuName"": ""NONPLU13 価格6桁"",
    ""ownerGroupId"": 102,
    ""id"": ""O033"",
    ""version"": ""neoX-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": "".区切りで入力してください。"",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": """"
  }, {
    ""type"": ""jp.co.oblanex.neoXprinter.system.NumberDotOption"",
    ""groupId"": 0,
    ""title"": ""NONPLU13 価格4桁PC"",
    ""menuName"": ""NONPLU13 価格4桁PC"",
    ""ownerGroupId"": 102,
    ""id"": ""O054"",
    ""version"": ""neoX-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": "".区切りで入力してください。"",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": """"
  }, {
    ""type"": ""jp.co.oblanex.neoXprinter.system.NumberDotOption"",
    ""groupId"": 0,
    ""title"": ""PLU13"",
    ""menuName"": ""PLU13"",
    ""ownerGroupId"": 102,
    ""id"": ""Q001"",
    ""version"": ""neoX-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": "".区切りで入力してください。"",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": """"
  }, {
    ""type"": ""jp.co.oblanex.neoXprinter.system.NumberDotOption"",
    ""groupId"": 0,
    ""title"": ""NONPLU8 価格4桁"",
    ""menuName"": ""NONPLU8 価格4桁"",
    ""ownerGroupId"": 102,
    ""id"": ""O034"",
    ""version"": ""neoX-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": "".区切りで入力してください。"",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": """"
  }";
                // The brackets turn the object list into one JSON array so DeserializeJArray can
                // parse it as a whole.
                orgText = "[" + orgText + "]";

                var array = JsonDeserializer.DeserializeJArray(orgText);

                // If parsing gives null the dictionary stays empty. The next constructor then
                // tries again, and the orgItems indexer in FromCommData throws
                // KeyNotFoundException for any id it asks for.
                if (array == null) return;
                var dic = orgItems;
                dic.Clear();
                foreach (var obj in array)
                {
                    // obj.ToString() gives the JSON text of one object. Its "type" field chooses
                    // the concrete option class, and an item with a repeated id replaces the
                    // earlier one in the dictionary.
                    var item = PrinterSettingItem.MakeAItem(obj.ToString(), obj["type"].ToString());
                    dic[item.option.id] = item;
                }
            }
        }

        #endregion

        #region GUID

        /// <summary>
        /// Stored inside the PartnerGUId field, so CopyTo and Equals cover it through guid.
        /// </summary>
        public string partnerId
        {
            get
            {
                return guid.guid;
            }
            set
            {
                guid.guid = value;
            }
        }

        PartnerGUId guid = new PartnerGUId();

        #endregion

        #region Override

        /// <summary>
        /// Returns true at once for the same reference. Otherwise it compares the guid, the four
        /// rounding values and the formula options, then each list: counts first, then every item
        /// of this list is looked up in the other by id (or groupId) and compared. List order
        /// therefore does not matter: [A,B] equals [B,A].
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            PrinterSetting setting = obj as PrinterSetting;
            if (setting == null) return false;
            if (!setting.guid.Equals(guid)) return false;
            if (setting.isUsedCommonDecimalTreament != isUsedCommonDecimalTreament) return false;
            if (setting.commonTreament != commonTreament) return false;
            if (setting.priceDigitBit != priceDigitBit) return false;
            if (setting.isNotTreaTax != isNotTreaTax) return false;
            if (!setting.formulaOpManager.Equals(formulaOpManager)) return false;
            if (setting.currentItems.Count != currentItems.Count) return false;
            foreach (var item in currentItems)
            {
                // The lookup key comes from this side's item, so a group option with an empty id
                // is matched in the other list by its groupId.
                PrinterSettingItem p = GetItem(setting.currentItems, item.option.id, item.option.groupId);
                if (p == null || !p.Equals(item)) return false;
            }
            if (setting.factoryItems.Count != factoryItems.Count) return false;
            foreach (var item in factoryItems)
            {
                PrinterSettingItem p = GetItem(setting.factoryItems, item.option.id, item.option.groupId);
                if (p == null || !p.Equals(item)) return false;
            }
            if (setting.singleItems.Count != singleItems.Count) return false;
            foreach (var item in singleItems)
            {
                PrinterSettingItem p = GetItem(setting.singleItems, item.option.id, item.option.groupId);
                if (p == null || !p.Equals(item)) return false;
            }
            return true;
        }

        /// <summary>
        /// Linear scan that returns the first match, or null when nothing matches. Only a
        /// group-option entry is matched by groupId, and only when the id asked for is null or
        /// empty. Every other entry is compared by id, so an empty id can still match a non-group
        /// entry whose id is also empty.
        /// </summary>
        public static PrinterSettingItem GetItem(List<PrinterSettingItem> list, string id, int groupId)
        {
            foreach (var item in list)
            {
                if (item.IsGroupOption() && string.IsNullOrEmpty(id))
                {
                    if (item.option.groupId == groupId) return item;
                }
                else
                {
                    if (item.option.id == id) return item;
                }
            }
            return null;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Setting

        /// <summary>
        /// Going through the constructor means a new instance also runs the template check before
        /// CopyTo overwrites every field.
        /// </summary>
        public PrinterSetting Copy()
        {
            PrinterSetting newSetting = new PrinterSetting();
            CopyTo(newSetting);
            return newSetting;
        }

        /// <summary>
        /// The target's lists are cleared and refilled with item copies, and guid and formula
        /// options are copied too, so later changes to either setting do not reach the other.
        /// </summary>
        public void CopyTo(PrinterSetting setting)
        {
            setting.guid = guid.Copy();
            setting.isUsedCommonDecimalTreament = isUsedCommonDecimalTreament;
            setting.commonTreament = commonTreament;
            setting.priceDigitBit = priceDigitBit;
            setting.isNotTreaTax = isNotTreaTax;
            setting.formulaOpManager = formulaOpManager.Copy();
            setting.currentItems.Clear();
            foreach (var item in currentItems)
            {
                setting.currentItems.Add(item.Copy());
            }
            setting.factoryItems.Clear();
            foreach (var item in factoryItems)
            {
                setting.factoryItems.Add(item.Copy());
            }
            setting.singleItems.Clear();
            foreach (var item in singleItems)
            {
                setting.singleItems.Add(item.Copy());
            }
        }

        public void Dispose()
        {

        }

        #endregion

        #region Common

        /// <summary>
        /// UndoRead takes a headSize-long sub-buffer for the three list counts. UndoWrite creates
        /// its head buffer with the same size, so both sides must keep this value the same.
        /// </summary>
        const int headSize = 64;
        const string settingFileFlag = "neo10PrinterSettingFile";
        static readonly int settingFileFlagLength = settingFileFlag.Length;
        const int settingFileHeaderSize = 128;

        #endregion


        /// <summary>
        /// Both interface methods only forward to UndoRead/UndoWrite, so the stream layout is
        /// defined there.
        /// </summary>
        public void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et)
        {
            UndoRead(read, et);
        }
        public void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et)
        {
            UndoWrite(write, et);
        }

        /// <summary>
        /// Stream layout: an int length, then a block of that length holding the head (three
        /// counts), the items of current, factory and single in that order, and then the rounding
        /// block. For counts 2, 1, 0 it reads three items in a row: the first two go to
        /// currentItems and the third to factoryItems. Each list is cleared first, so its old
        /// content is replaced and not merged.
        /// </summary>
        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            int len = read.ReadInt();
            var main = PartnerBuffer.MakeAPartnerBuffer(read, len, false);
            var head = PartnerBuffer.MakeAPartnerBuffer(main, headSize, false);
            var cCount = head.ReadInt();
            var fCount = head.ReadInt();
            var aCount = head.ReadInt();

            // The counts are already held in locals, so the head buffer can be released before the
            // items are read from main.
            head.Dispose();

            currentItems.Clear();
            for (int i = 0; i < cCount; i++)
            {
                var item = new PrinterSettingItem();
                item.UndoRead(main, et);
                currentItems.Add(item);
            }
            factoryItems.Clear();
            for (int i = 0; i < fCount; i++)
            {
                var item = new PrinterSettingItem();
                item.UndoRead(main, et);
                factoryItems.Add(item);
            }
            singleItems.Clear();
            for (int i = 0; i < aCount; i++)
            {
                var item = new PrinterSettingItem();
                item.UndoRead(main, et);
                singleItems.Add(item);
            }
            // The rounding block comes after all items in the stream, so it can only be read once
            // every counted item has been consumed.
            ReadOthers(main, et);

            main.Dispose();
        }

        /// <summary>
        /// Everything is first written into a separate main buffer because the target needs main's
        /// length before main's bytes. UndoRead relies on that length prefix to bound the block.
        /// </summary>
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer main = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(headSize);
            head.WriteInt(currentItems.Count);
            head.WriteInt(factoryItems.Count);
            head.WriteInt(singleItems.Count);
            // The head goes into main before any item so that UndoRead finds the counts at the
            // start of the block.
            main.WritePartnerBuffer(head);
            head.Dispose();

            foreach (var item in currentItems)
            {
                item.UndoWrite(main, et);
            }
            foreach (var item in factoryItems)
            {
                item.UndoWrite(main, et);
            }
            foreach (var item in singleItems)
            {
                item.UndoWrite(main, et);
            }
            WriteOthers(main, et);

            // The length is taken after WriteOthers, so it covers the head, all items and the
            // rounding block.
            write.WriteInt((int)main.Length);
            write.WritePartnerBuffer(main);
            main.Dispose();
        }

        /// <summary>
        /// Writes its own length-prefixed block: a bool, the rounding method as an int, a bool, the
        /// price-digit byte, then the formula options. This is the same layout as WriteTail, so
        /// either reader can read what either writer wrote.
        /// </summary>
        private void WriteOthers(PartnerBuffer write, EncodeTransfer et)
        {
            var part = PartnerBuffer.MakeAPartnerBuffer();
            part.WriteBool(isUsedCommonDecimalTreament);
            // Casting to byte before widening to int keeps the stored value in 0–255. ReadOthers
            // narrows the int back to byte before the enum cast, so the two sides stay symmetric.
            part.WriteInt((byte)commonTreament);
            part.WriteBool(isNotTreaTax);
            part.WriteByte(priceDigitBit);
            formulaOpManager.UndoWrite(part, et);
            write.WriteInt((int)part.Length);
            write.WritePartnerBuffer(part);
            part.Dispose();
        }

        /// <summary>
        /// Mirrors WriteOthers field by field. A change to one method's order must be made in the
        /// other, and in WriteTail/ReadTail as well.
        /// </summary>
        private void ReadOthers(PartnerBuffer read, EncodeTransfer et)
        {
            int len = read.ReadInt();
            var part = PartnerBuffer.MakeAPartnerBuffer(read, len, false);

            isUsedCommonDecimalTreament = part.ReadBool();
            commonTreament = (DecimalTreament)((byte)part.ReadInt());
            isNotTreaTax = part.ReadBool();
            priceDigitBit = part.ReadByte();
            formulaOpManager.UndoRead(part, et);

            part.Dispose();
        }

        /// <summary>
        /// Returns the four rounding values as out parameters in one call, and the final parameter
        /// is filled from the field of the same name.
        /// </summary>
        public void GetTaxDecimalTreament(out bool isUseComDecimalTreament, out DecimalTreament method, out byte digitBits, out bool isNotTreaTax)
        {
            isUseComDecimalTreament = isUsedCommonDecimalTreament;
            method = commonTreament;
            digitBits = priceDigitBit;
            isNotTreaTax = this.isNotTreaTax;
        }

        /// <summary>
        /// Stores the values as given with no range checks, and they take effect on the next write
        /// or copy.
        /// </summary>
        public void SetTaxDecimalTreament(bool isUseComDecimalTreament, DecimalTreament method, byte digitBits, bool isNotTreaTax)
        {
            isUsedCommonDecimalTreament = isUseComDecimalTreament;
            commonTreament = method;
            priceDigitBit = digitBits;
            this.isNotTreaTax = isNotTreaTax;
        }

        /// <summary>
        /// Writes the same length-prefixed block as WriteOthers, for callers of the tail interface,
        /// and ReadTail reads it back.
        /// </summary>
        public void WriteTail(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer part = PartnerBuffer.MakeAPartnerBuffer();
            part.WriteBool(isUsedCommonDecimalTreament);
            part.WriteInt((byte)commonTreament);
            part.WriteBool(isNotTreaTax);
            part.WriteByte(priceDigitBit);
            formulaOpManager.UndoWrite(part, et);
            write.WriteInt((int)part.Length);
            write.WritePartnerBuffer(part);
            part.Dispose();

        }

        /// <summary>
        /// The length prefix bounds the block, so the formula options are read only from inside it.
        /// </summary>
        public void ReadTail(PartnerBuffer read, EncodeTransfer et)
        {
            int len = read.ReadInt();
            var part = PartnerBuffer.MakeAPartnerBuffer(read, len, false);

            isUsedCommonDecimalTreament = part.ReadBool();
            commonTreament = (DecimalTreament)((byte)part.ReadInt());
            isNotTreaTax = part.ReadBool();
            priceDigitBit = part.ReadByte();
            formulaOpManager.UndoRead(part, et);

            part.Dispose();
        }

        /// <summary>
        /// Replaces the whole current list when optionType is Current, and the factory list for any
        /// other value. A null parse returns before Clear, so the list is left as it was. An object
        /// whose type matches no known string becomes an item holding a plain neoX_Option.
        /// </summary>
        public void ReadFromJsonText(string json, neoXOptionTypeEnum optionType)
        {

            var array = JsonDeserializer.DeserializeJArray(json);

            if (array == null) return;
            var list = optionType == neoXOptionTypeEnum.Current ? currentItems : factoryItems;
            list.Clear();
            foreach (var obj in array)
            {
                var item = PrinterSettingItem.MakeAItem(obj.ToString(), obj["type"].ToString());
                list.Add(item);
            }
        }

        /// <summary>
        /// Same as ReadFromJsonText but always targets singleItems, which FromCommData also
        /// rebuilds.
        /// </summary>
        public void ReadFromJsonTextSingle(string json)
        {
            var array = JsonDeserializer.DeserializeJArray(json);

            if (array == null) return;
            var list = singleItems;
            list.Clear();
            foreach (var obj in array)
            {
                var item = PrinterSettingItem.MakeAItem(obj.ToString(), obj["type"].ToString());
                list.Add(item);
            }
        }

        /// <summary>
        /// Serializes only the option objects in list order. Any optionType other than Current
        /// selects the factory list, the same rule ReadFromJsonText uses.
        /// </summary>
        public string WriteToJsonText(neoXOptionTypeEnum optionType)
        {
            var list = optionType == neoXOptionTypeEnum.Current ? currentItems : factoryItems;
            List<neoX_Option> items = new List<neoX_Option>();
            foreach (var item in list)
            {
                items.Add(item.option);
            }
            string json = Json.Serialize(items);
            return json;
        }

        /// <summary>
        /// The single-list counterpart of WriteToJsonText, serializing singleItems in the same way.
        /// </summary>
        public string WriteToJsonTextSingle()
        {
            var list = singleItems;
            List<neoX_Option> items = new List<neoX_Option>();
            foreach (var item in list)
            {
                items.Add(item.option);
            }
            string json = Json.Serialize(items);
            return json;
        }

        /// <summary>
        /// Puts only the current and factory lists into the file, as UTF-8 JSON. Single items, the
        /// rounding values and the formula options are not written.
        /// </summary>
        public void WriteSettingFile(string fileName)
        {
            var et = DataCenter.GetET();
            var json = WriteToJsonText(neoXOptionTypeEnum.Current);
            var json1 = WriteToJsonText(neoXOptionTypeEnum.Factory);
            byte[] data = Encoding.UTF8.GetBytes(json);
            byte[] data1 = Encoding.UTF8.GetBytes(json1);
            neoXFile file = new neoXFile();
            file.header = neoXData.MakeFileHeader(false);
            // ReadSettingFile rejects any file whose header has a different fileType, so both
            // methods must use the same number.
            file.header.fileType = 3;
            file.AddSettingData(data, neoXOptionTypeEnum.Current);
            file.AddSettingData(data1, neoXOptionTypeEnum.Factory);
            file.Write(fileName, et);
        }

        /// <summary>
        /// Returns without changing anything if the file cannot be read or its fileType differs.
        /// Each setting entry replaces its whole list, so when several entries share an optionType
        /// the last one wins.
        /// </summary>
        public void ReadSettingFile(string fileName)
        {
            neoXFile file = new neoXFile();
            bool isExt;
            bool isOk = file.Read(fileName, DataCenter.GetET(), out isExt);
            if (!isOk) return;
            if (file.header.fileType != 3) return;
            neoXData data = new neoXData();
            data.ReadFromNeoXFile(file, DataCenter.GetET());
            foreach (var item in data.settingManager.optionList)
            {
                if (item.optionType == neoXOptionTypeEnum.Current)
                {
                    ReadFromJsonText(item.optionJson, neoXOptionTypeEnum.Current);
                }
                if (item.optionType == neoXOptionTypeEnum.Factory)
                {
                    ReadFromJsonText(item.optionJson, neoXOptionTypeEnum.Factory);
                }
            }
        }

        /// <summary>
        /// Rebuilds singleItems from CommData. Each flag that is set adds a fixed group in a fixed
        /// order: three rate items, two year items, then six number-dot items. With every flag
        /// false the list ends up empty. Templates are copied so orgItems keeps its defaults, and a
        /// constructor must already have filled it.
        /// </summary>
        public void FromCommData(CommData commData)
        {
            singleItems.Clear();
            if (commData.isSendTax)
            {
                PrinterSettingItem item = orgItems["O029"].Copy();
                // The fraction becomes a percentage with one decimal place, for example 0.08 gives
                // 8.0, 0.1 gives 10.0 and 0.085 gives 8.5.
                item.GetDecimalOption().value = Math.Round(commData.taxRate * 100d, 1);
                singleItems.Add(item);

                item = orgItems["O161"].Copy();
                item.GetDecimalOption().value = Math.Round(commData.taxRate1 * 100d, 1);
                singleItems.Add(item);

                item = orgItems["O162"].Copy();
                item.GetDecimalOption().value = Math.Round(commData.taxRate2 * 100d, 1);
                singleItems.Add(item);
            }

            // The year number and year name are always added together, as a pair.
            if (commData.isSendJpnYear)
            {
                PrinterSettingItem item = orgItems["O027"].Copy();
                item.GetNumberOption().value = commData.jpnFirstYear;
                singleItems.Add(item);

                item = orgItems["O028"].Copy();
                item.GetStringOption().value = commData.jpnYearName;
                singleItems.Add(item);
            }

            // All six number-dot values are copied into their templates as given, with no checks.
            if (commData.isSendNonpluFlag)
            {
                PrinterSettingItem item = orgItems["O031"].Copy();
                item.GetNumberDotOption().value = commData.jan13_4;
                singleItems.Add(item);
                item = orgItems["O032"].Copy();
                item.GetNumberDotOption().value = commData.jan13_5;
                singleItems.Add(item);
                item = orgItems["O033"].Copy();
                item.GetNumberDotOption().value = commData.jan13_6;
                singleItems.Add(item);
                item = orgItems["O054"].Copy();
                item.GetNumberDotOption().value = commData.jan13_pc_4;
                singleItems.Add(item);
                item = orgItems["Q001"].Copy();
                item.GetNumberDotOption().value = commData.jan13_plu;
                singleItems.Add(item);
                item = orgItems["O034"].Copy();
                item.GetNumberDotOption().value = commData.jan8;
                singleItems.Add(item);
            }
        }

        /// <summary>
        /// Reverses FromCommData by id. A group's flag is set once any one of its items is present,
        /// and fields whose items are missing keep CommData's defaults. Items with other ids are
        /// skipped, and a repeated id means the later item wins.
        /// </summary>
        public CommData ToCommData()
        {
            CommData data = new CommData();

            foreach (var item in singleItems)
            {
                if (item.option.id == "O029")
                {
                    data.isSendTax = true;
                    // The cast to float happens before the division, so the division is done in
                    // float: 8.0 becomes 0.08f, not the exact double value.
                    data.taxRate = (float)item.GetDecimalOption().value / 100;
                }
                if (item.option.id == "O161")
                {
                    data.isSendTax = true;
                    data.taxRate1 = (float)item.GetDecimalOption().value / 100;
                }
                if (item.option.id == "O162")
                {
                    data.isSendTax = true;
                    data.taxRate2 = (float)item.GetDecimalOption().value / 100;
                }
                if (item.option.id == "O027")
                {
                    data.isSendJpnYear = true;
                    data.jpnFirstYear = item.GetNumberOption().value;
                }
                if (item.option.id == "O028")
                {
                    data.isSendJpnYear = true;
                    data.jpnYearName = item.GetStringOption().value;
                }
                if (item.option.id == "O031")
                {
                    data.isSendNonpluFlag = true;
                    data.jan13_4 = item.GetNumberDotOption().value;
                }
                if (item.option.id == "O032")
                {
                    data.isSendNonpluFlag = true;
                    data.jan13_5 = item.GetNumberDotOption().value;
                }
                if (item.option.id == "O033")
                {
                    data.isSendNonpluFlag = true;
                    data.jan13_6 = item.GetNumberDotOption().value;
                }
                if (item.option.id == "O054")
                {
                    data.isSendNonpluFlag = true;
                    data.jan13_pc_4 = item.GetNumberDotOption().value;
                }
                if (item.option.id == "Q001")
                {
                    data.isSendNonpluFlag = true;
                    data.jan13_plu = item.GetNumberDotOption().value;
                }
                if (item.option.id == "O034")
                {
                    data.isSendNonpluFlag = true;
                    data.jan8 = item.GetNumberDotOption().value;
                }
            }
            return data;
        }

    }

    /// <summary>
    /// Wraps a single option object and tells which concrete class it holds, both by its type
    /// string and by a cast. It makes those objects from JSON, and reads and writes them in undo
    /// buffers.
    /// </summary>
    public class PrinterSettingItem : IUndoWrite, IDisposable
    {

        #region

        /// <summary>
        /// The type strings recognised by MakeAItem, the Is* checks and the UndoRead switch. An
        /// option is handled by type only when its type string equals one of these exactly.
        /// </summary>
        public const string typeText_BoolOption = "jp.co.oblanex.neoXprinter.system.BoolOption";
        public const string typeText_StringOption = "jp.co.oblanex.neoXprinter.system.StringOption";
        public const string typeText_IpOption = "jp.co.oblanex.neoXprinter.system.IpOption";
        public const string typeText_NumberOption = "jp.co.oblanex.neoXprinter.system.NumberOption";
        public const string typeText_DecimalOption = "jp.co.oblanex.neoXprinter.system.DecimalOption";
        public const string typeText_ChoiceOption = "jp.co.oblanex.neoXprinter.system.ChoiceOption";
        public const string typeText_MenuOption = "jp.co.oblanex.neoXprinter.system.MenuOption";
        public const string typeText_GroupOption = "jp.co.oblanex.neoXprinter.system.GroupOption";
        public const string typeText_NumberDotOption = "jp.co.oblanex.neoXprinter.system.NumberDotOption";

        /// <summary>
        /// Starts as a plain neoX_Option. MakeAItem, UndoRead and CopyTo replace it with a concrete
        /// instance.
        /// </summary>
        public neoX_Option option = new neoX_Option();

        /// <summary>
        /// The typeText argument, not the JSON, picks the class, and callers pass the object's
        /// "type" field. If no constant matches, the default neoX_Option is kept and every Get*
        /// accessor returns null.
        /// </summary>
        public static PrinterSettingItem MakeAItem(string json, string typeText)
        {
            PrinterSettingItem item = new PrinterSettingItem();
            if (typeText == typeText_BoolOption)
            {
                item.option = Json.Deserialize<neoX_BoolOption>(json);
            }
            if (typeText == typeText_StringOption)
            {
                item.option = Json.Deserialize<neoX_StringOption>(json);
            }
            if (typeText == typeText_IpOption)
            {
                item.option = Json.Deserialize<neoX_IpOption>(json);
            }
            if (typeText == typeText_NumberOption)
            {
                item.option = Json.Deserialize<neoX_NumberOption>(json);
            }
            if (typeText == typeText_DecimalOption)
            {
                item.option = Json.Deserialize<neoX_DecimalOption>(json);
            }
            if (typeText == typeText_ChoiceOption)
            {
                item.option = Json.Deserialize<neoX_ChoiceOption>(json);
            }
            if (typeText == typeText_MenuOption)
            {
                item.option = Json.Deserialize<neoX_MenuOption>(json);
            }
            if (typeText == typeText_GroupOption)
            {
                item.option = Json.Deserialize<neoX_GroupOption>(json);
            }
            if (typeText == typeText_NumberDotOption)
            {
                item.option = Json.Deserialize<neoX_NumberDotOption>(json);
            }
            return item;
        }

        /// <summary>
        /// The Is* checks compare the option's type string, but the Get* accessors use an as-cast
        /// on the actual class. The two can disagree if the type field does not match the class,
        /// and a Get* call on a different class returns null.
        /// </summary>
        public bool IsBoolOption()
        {
            return option.type == typeText_BoolOption;
        }

        public neoX_BoolOption GetBoolOption()
        {
            return option as neoX_BoolOption;
        }

        public bool IsStringOption()
        {
            return option.type == typeText_StringOption;
        }

        public neoX_StringOption GetStringOption()
        {
            return option as neoX_StringOption;
        }

        public bool IsIpOption()
        {
            return option.type == typeText_IpOption;
        }

        public neoX_IpOption GetIpOption()
        {
            return option as neoX_IpOption;
        }

        public bool IsDecimalOption()
        {
            return option.type == typeText_DecimalOption;
        }

        public neoX_DecimalOption GetDecimalOption()
        {
            return option as neoX_DecimalOption;
        }

        public bool IsChoiceOption()
        {
            return option.type == typeText_ChoiceOption;
        }

        public neoX_ChoiceOption GetChoiceOption()
        {
            return option as neoX_ChoiceOption;
        }

        public bool IsMenuOption()
        {
            return option.type == typeText_MenuOption;
        }

        public neoX_MenuOption GetMenuOption()
        {
            return option as neoX_MenuOption;
        }

        public bool IsGroupOption()
        {
            return option.type == typeText_GroupOption;
        }

        public neoX_GroupOption GetGroupOption()
        {
            return option as neoX_GroupOption;
        }

        public bool IsNumberOption()
        {
            return option.type == typeText_NumberOption;
        }

        public neoX_NumberOption GetNumberOption()
        {
            return option as neoX_NumberOption;
        }

        public bool IsNumberDotOption()
        {
            return option.type == typeText_NumberDotOption;
        }

        public neoX_NumberDotOption GetNumberDotOption()
        {
            return option as neoX_NumberDotOption;
        }

        #endregion

        #region Override

        /// <summary>
        /// Content equality is left entirely to the option's own Equals, which decides whether two
        /// items match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            var item = obj as PrinterSettingItem;
            if (item == null) return false;
            if (!item.option.Equals(option)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Shows whatever the option's own ToString produces, so items display like their options.
        /// </summary>
        public override string ToString()
        {
            return option.ToString();
        }

        #endregion

        #region Copy

        /// <summary>
        /// The option is copied through its own Copy, so changing the new item's value leaves the
        /// source untouched. FromCommData relies on this for the templates.
        /// </summary>
        public PrinterSettingItem Copy()
        {
            PrinterSettingItem newItem = new PrinterSettingItem();
            CopyTo(newItem);
            return newItem;
        }

        public void CopyTo(PrinterSettingItem item)
        {
            item.option = option.Copy();
        }

        #endregion

        #region Dispose

        public void Dispose()
        {

        }


        #endregion

        /// <summary>
        /// Reads the type string first, creates the matching concrete option, and then lets that
        /// option read its own fields. If the string matches no case, the existing option object
        /// stays and reads the fields itself.
        /// </summary>
        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            var type = read.ReadString(et);
            switch (type)
            {
                case typeText_BoolOption:
                    option = new neoX_BoolOption();
                    break;
                case typeText_ChoiceOption:
                    option = new neoX_ChoiceOption();
                    break;
                case typeText_DecimalOption:
                    option = new neoX_DecimalOption();
                    break;
                case typeText_GroupOption:
                    option = new neoX_GroupOption();
                    break;
                case typeText_IpOption:
                    option = new neoX_IpOption();
                    break;
                case typeText_MenuOption:
                    option = new neoX_MenuOption();
                    break;
                case typeText_NumberDotOption:
                    option = new neoX_NumberDotOption();
                    break;
                case typeText_NumberOption:
                    option = new neoX_NumberOption();
                    break;
                case typeText_StringOption:
                    option = new neoX_StringOption();
                    break;
            }
            option.UndoRead(read, et);
        }

        /// <summary>
        /// Writes the option's type field before its data, in the order UndoRead expects. That
        /// field, not the runtime class, is what later picks the class when the buffer is read
        /// back.
        /// </summary>
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            write.WriteString(option.type, et);
            option.UndoWrite(write, et);
        }
    }
}
