/*
 * Holds settings for kept input fields, log definitions with their columns, and menu entries, and
 * turns each into and out of fixed-size binary records through PartnerBuffer, passing
 * EncodeTransfer along for text fields. Most classes write their values in a set order into a
 * sub-buffer made with their size constant and append it to the caller's buffer, and Read takes
 * the same layout back in the same order, so a field that is added or moved must change both
 * methods. Copy and CopyTo give deep copies of nested lists, and Equals compares value by value,
 * with lists compared in order. The From and To neo7 methods map each object to and from its neo7
 * counterpart, casting between signed and unsigned widths. neoXLogManager wraps its logs in a
 * length-prefixed block, and neoXMenu picks its extension record type from neoXConst.neoXfuncs by
 * function id.
 */
using System;
using System.Collections.Generic;

using neoXPartner;

namespace neoXPartner
{
    /// <summary>
    /// One kept input field, stored as a header record of size bytes plus, only when inputType is
    /// 1, a separate block of ItemKeyData records. Read must run before ReadItemKey, and Write
    /// before WriteItemKey, because the key methods size their block from itemCount, which Read
    /// loads from the stream and Write recomputes from datas.
    /// </summary>
    public class neoXKeepInputField
    {
        /// <summary>
        /// Links an item id of up to four ASCII characters to a layoutId and cid, and is serialized
        /// as one record of keySize bytes.
        /// </summary>
        public class ItemKeyData
        {
            public int layoutId;
            public int cid;
            public string itemId;

            /// <summary>
            /// Builds a new instance holding the same three values, and the string reference can be
            /// shared because .NET strings are immutable.
            /// </summary>
            public ItemKeyData Copy()
            {
                var r = new ItemKeyData();

                r.layoutId = layoutId;
                r.cid = cid;
                r.itemId = itemId;

                return r;
            }

            /// <summary>
            /// object.Equals gives a reference match first, otherwise the objects are equal only
            /// when obj is an ItemKeyData with the same layoutId, cid and itemId, and the string
            /// comparison is ordinal.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (base.Equals(obj))
                    return true;

                var r = obj as ItemKeyData;

                if (r == null)
                    return false;

                if (r.layoutId != this.layoutId)
                    return false;

                if (r.cid != this.cid)
                    return false;

                if (r.itemId != this.itemId)
                    return false;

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
            /// Writes layoutId, then cid, then itemId as four ASCII characters into a keySize
            /// sub-buffer and appends it to write, so records appear in the stream in the order the
            /// caller writes them.
            /// </summary>
            public void Write(PartnerBuffer write, EncodeTransfer et)
            {
                var write1 = PartnerBuffer.MakeAPartnerBuffer(12);

                write1.WriteInt(layoutId);
                write1.WriteInt(cid);
                write1.WriteAsciiString(itemId, 4);

                write.WritePartnerBuffer(write1);

                write1.Dispose();
            }

            /// <summary>
            /// Opens a window of keySize bytes on read and takes the three values back in the order
            /// Write used.
            /// </summary>
            public void Read(PartnerBuffer read, EncodeTransfer et)
            {
                var read1 = PartnerBuffer.MakeAPartnerBuffer(read, 12, false);

                layoutId = read1.ReadInt();
                cid = read1.ReadInt();
                itemId = read1.ReadAsciiString(4);

                read1.Dispose();
            }
        }

        /// <summary>
        /// Byte size of one header record, used as the window size by both Read and Write.
        /// </summary>
        public const int size = 64;
        /// <summary>
        /// Byte size of one ItemKeyData record, and the key block is keySize * itemCount bytes, so
        /// three items take 36.
        /// </summary>
        public const int keySize = 12;

        public byte id;
        public byte inputType;
        public byte sameInputId;
        public bool isSameSelectedShow = false;
        /// <summary>
        /// Travels as a two-byte text field rather than as a raw char.
        /// </summary>
        public char intervalChar = '\r';
        public short tableId;
        public byte tableFieldId;
        public byte presetItemDataType;
        /// <summary>
        /// Write overwrites this with datas.Count, or with 0 for inputType 2, so a value set by
        /// hand is not what gets written.
        /// </summary>
        public short itemCount;
        /// <summary>
        /// Carried through as stored, except that Write forces it to 0 when inputType is 2.
        /// </summary>
        public int offset;

        public string caption = "";
        public List<ItemKeyData> datas = new List<ItemKeyData>();

        /// <summary>
        /// Overwrites every value on the target and refills its datas with new ItemKeyData copies,
        /// so later edits to items in either list do not reach the other.
        /// </summary>
        public void CopyTo(neoXKeepInputField field)
        {
            field.id = id;
            field.inputType = inputType;
            field.sameInputId = sameInputId;
            field.isSameSelectedShow = isSameSelectedShow;
            field.intervalChar = intervalChar;

            field.tableId = tableId;
            field.tableFieldId = tableFieldId;
            field.presetItemDataType = presetItemDataType;
            field.itemCount = itemCount;
            field.offset = offset;

            field.caption = caption;
            field.datas.Clear();
            foreach (var l in datas)
            {
                field.datas.Add(l.Copy());
            }
        }

        public neoXKeepInputField Copy()
        {
            var r = new neoXKeepInputField();
            CopyTo(r);

            return r;
        }

        /// <summary>
        /// Compares every scalar value and caption, then walks datas item by item, so the same keys
        /// in a different order make the fields unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            var r = obj as neoXKeepInputField;

            if (r == null)
                return false;

            if (r.id != this.id)
                return false;

            if (r.inputType != this.inputType)
                return false;

            if (r.sameInputId != this.sameInputId)
                return false;

            if (r.isSameSelectedShow != this.isSameSelectedShow)
                return false;

            if (r.intervalChar != this.intervalChar)
                return false;

            if (r.tableId != this.tableId)
                return false;

            if (r.tableFieldId != this.tableFieldId)
                return false;

            if (r.presetItemDataType != this.presetItemDataType)
                return false;

            if (r.itemCount != this.itemCount)
                return false;

            if (r.offset != this.offset)
                return false;

            if (r.caption != this.caption)
                return false;

            if (r.datas.Count != this.datas.Count)
                return false;

            for (var i = 0; i < datas.Count; i++)
            {
                if (!datas[i].Equals(r.datas[i]))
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
            return string.Format("{0}({1}) - {2}", caption, id, inputType);
        }

        /// <summary>
        /// Reads the header values in the order Write emits them and leaves the key records in the
        /// stream, so ReadItemKey has to follow.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            var read1 = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

            id = read1.ReadByte();
            inputType = read1.ReadByte();
            sameInputId = read1.ReadByte();
            isSameSelectedShow = read1.ReadBool();
            // char.Parse throws FormatException unless the decoded two-byte field yields exactly
            // one character.
            intervalChar = char.Parse(read1.ReadString(et, 2));
            tableId = read1.ReadShort();
            tableFieldId = read1.ReadByte();
            presetItemDataType = read1.ReadByte();
            itemCount = read1.ReadShort();
            offset = read1.ReadInt();
            // Caption takes the last 32-byte text slot of the header.
            caption = read1.ReadString(et, 32);

            read1.Dispose();
        }

        /// <summary>
        /// Only inputType 1 carries key records, and for any other type nothing is taken from read
        /// and datas keeps its previous contents.
        /// </summary>
        public void ReadItemKey(PartnerBuffer read, EncodeTransfer et)
        {
            if (inputType == 1)
            {
                // The window covers every key record at once, so with itemCount 3 it spans 36
                // bytes and the loop reads three 12-byte records from it.
                var read1 = PartnerBuffer.MakeAPartnerBuffer(read, keySize * itemCount, false);

                datas.Clear();

                for (var i = 0; i < itemCount; i++)
                {
                    var field = new ItemKeyData();
                    field.Read(read1, et);
                    datas.Add(field);
                }

                read1.Dispose();
            }
        }

        /// <summary>
        /// itemCount and offset are updated on the object itself before the header is written, so
        /// the header always states the count that WriteItemKey will use next.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            itemCount = (short)datas.Count;
            // For inputType 2 the header reports no items and a zero offset even when datas is not
            // empty.
            if (inputType == 2)
            {
                itemCount = 0;
                offset = 0;
            }

            var write1 = PartnerBuffer.MakeAPartnerBuffer(size);

            write1.WriteByte(id);
            write1.WriteByte(inputType);
            write1.WriteByte(sameInputId);
            write1.WriteBool(isSameSelectedShow);
            // The char goes out as a two-byte string, matched by char.Parse in Read.
            write1.WriteString(intervalChar.ToString(), et, 2);
            write1.WriteShort(tableId);
            write1.WriteByte(tableFieldId);
            write1.WriteByte(presetItemDataType);
            write1.WriteShort(itemCount);
            write1.WriteInt(offset);
            write1.WriteString(caption, et, 32);

            write.WritePartnerBuffer(write1);

            write1.Dispose();
        }

        /// <summary>
        /// Writes the key block only for inputType 1, sized keySize * itemCount, so it depends on
        /// the itemCount set by a prior Write, and four items then give a 48-byte block.
        /// </summary>
        public void WriteItemKey(PartnerBuffer write, EncodeTransfer et)
        {
            if (inputType == 1)
            {
                var write1 = PartnerBuffer.MakeAPartnerBuffer(keySize * itemCount);

                foreach (var item in datas)
                {
                    item.Write(write1, et);
                }

                write.WritePartnerBuffer(write1);

                write1.Dispose();
            }
        }

        /// <summary>
        /// Copies the header values across and splits each numeric key of the neo7 field into
        /// layoutId and cid, with the key's string value as itemId.
        /// </summary>
        public void FromNeo7KeepInputField(neo7KeepInputField field)
        {
            this.id = field.id;
            this.inputType = field.inputType;
            this.sameInputId = field.sameInputId;
            this.isSameSelectedShow = field.isSameSelectedShow;
            this.intervalChar = field.intervalChar;
            this.tableId = (short)field.tableId;
            this.tableFieldId = field.tableFieldId;
            this.presetItemDataType = field.presetItemDataType;
            this.itemCount = (short)field.itemCount;
            this.offset = (int)field.offset;
            this.caption = field.caption;

            this.datas.Clear();
            foreach (var l in field.fields)
            {
                var f = new ItemKeyData();

                f.itemId = l.Value;
                // The low three decimal digits become layoutId and the rest gives cid, raised to
                // at least 101, so key 2005 gives layoutId 5 and cid 2000 / 10 + 1 = 201, while
                // key 5 gives layoutId 5 and cid 1, which is raised to 101.
                f.layoutId = l.Key % 1000;
                f.cid = (l.Key - f.layoutId) / 10 + 1;
                f.cid = f.cid < 101 ? 101 : f.cid;

                this.datas.Add(f);
            }
        }

        /// <summary>
        /// Builds a neo7 copy, casting tableId, itemCount and offset to unsigned widths.
        /// </summary>
        public neo7KeepInputField ToNeo7KeepInputField()
        {
            var field = new neo7KeepInputField();

            field.id = this.id;
            field.inputType = this.inputType;
            field.sameInputId = this.sameInputId;
            field.isSameSelectedShow = this.isSameSelectedShow;
            field.intervalChar = this.intervalChar;
            field.tableId = (ushort)this.tableId;
            field.tableFieldId = this.tableFieldId;
            field.presetItemDataType = this.presetItemDataType;
            field.itemCount = (ushort)this.itemCount;
            field.offset = (uint)this.offset;
            field.caption = this.caption;

            field.fields.Clear();
            foreach (var l in this.datas)
            {
                // Rebuilds the key as (cid - 1) * 10 + layoutId, which undoes the split in
                // FromNeo7KeepInputField, so cid 201 with layoutId 5 gives 2005 again, and items
                // are stored by that computed key.
                field.fields[(ushort)((l.cid - 1) * 10 + l.layoutId)] = l.itemId;
            }

            return field;
        }
    }

    /// <summary>
    /// All log definitions, serialized as one block: an int byte length, then a header of
    /// headerSize bytes holding the constant 1 and the log count, then one fixed record per log.
    /// </summary>
    public class neoXLogManager
    {
        public const int headerSize = 64;
        public List<neoXLog> logs = new List<neoXLog>();

        /// <summary>
        /// Returns true only when the list holds at least one log.
        /// </summary>
        public bool IsWriteFile()
        {
            return (logs.Count > 0);
        }

        /// <summary>
        /// Replaces the target's logs with deep copies, so the two managers share no neoXLog
        /// instances.
        /// </summary>
        public void CopyTo(neoXLogManager logMng)
        {
            logMng.logs.Clear();
            foreach (var l in logs)
            {
                logMng.logs.Add(l.Copy());
            }
        }

        public neoXLogManager Copy()
        {
            var r = new neoXLogManager();
            CopyTo(r);

            return r;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            var r = obj as neoXLogManager;

            if (r == null)
                return false;

            if (r.logs.Count != this.logs.Count)
                return false;
            for (int i = 0; i < logs.Count; i++)
            {
                if (!logs[i].Equals(r.logs[i]))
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
            return string.Format("LogCount: {0}", logs.Count);
        }

        /// <summary>
        /// The body is built in its own buffer first so that its total length is known and can be
        /// written ahead of it.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            var write1 = PartnerBuffer.MakeAPartnerBuffer();
            var write2 = PartnerBuffer.MakeAPartnerBuffer(headerSize);
            // The first header int is always 1, and Read skips it.
            write2.WriteInt(1);
            write2.WriteInt(logs.Count);
            write1.WritePartnerBuffer(write2);
            write2.Dispose();

            foreach (var log in logs)
            {
                log.Write(write1, et);
            }

            // The length prefix lets Read open a window over exactly this block.
            write.WriteInt((int)write1.Length);
            write.WritePartnerBuffer(write1);

            write1.Dispose();
        }

        /// <summary>
        /// Reads the length prefix, opens a window of that many bytes, takes the log count from its
        /// header and then reads that many log records from the rest of the window.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            var read0 = read.ReadInt();
            var read1 = PartnerBuffer.MakeAPartnerBuffer(read, read0, false);
            // The header has its own window inside read1, and the log records follow it within
            // read1, in the order Write placed them.
            var read2 = PartnerBuffer.MakeAPartnerBuffer(read1, headerSize, false);

            // The first header int is read only to step past it.
            read2.ReadInt();

            var logCount = read2.ReadInt();

            read2.Dispose();

            logs.Clear();
            for (var i = 0; i < logCount; i++)
            {
                var log = new neoXLog();
                log.Read(read1, et);
                logs.Add(log);
            }

            read1.Dispose();
        }

        /// <summary>
        /// Replaces the logs with converted copies of the neo7 logs, in the same order.
        /// </summary>
        public void FromNeo7LogManager(neo7LogManager logMng)
        {
            logs.Clear();
            foreach (var log in logMng.logs)
            {
                var newLog = new neoXLog();
                newLog.FromNeo7Log(log);
                logs.Add(newLog);
            }
        }

        public neo7LogManager ToNeo7LogManager()
        {
            var r = new neo7LogManager();
            r.logs.Clear();
            foreach (var log in logs)
            {
                r.logs.Add(log.ToNeo7Log());
            }
            return r;
        }
    }

    /// <summary>
    /// One log definition written as a fixed record of size bytes: a header window of headerSize
    /// bytes, then a field area of 64 * maxFieldCount = 1792 bytes, 1984 bytes in all within the
    /// 2048-byte record.
    /// </summary>
    public class neoXLog
    {
        public const int size = 2048;
        public const int headerSize = 192;
        public const int maxFieldCount = 28;

        public int id = 0;
        public string caption = "";
        public LogSavePlace savePlace = LogSavePlace.CFCard;	//Enum LogSavePlace
        public bool isNotUploadWhenFTPDownLoad = false;
        public LayoutType type = LayoutType.None;
        public string logFileNameFormat = "\\DYYYY\\C-\\DMM\0";
        public string logFileDirectoryName = "\\";
        public string logFileExtName = "csv";
        public bool isPrintFieldCaptionRow = true;
        /// <summary>
        /// Stored as one byte, holding the character code of a comma by default.
        /// </summary>
        public byte fieldInterval = Convert.ToByte(',');
        /// <summary>
        /// Written as a two-byte text field.
        /// </summary>
        public string rowReturnString = "\r\n";
        /// <summary>
        /// Written as a short, and converted to an unsigned width for neo7.
        /// </summary>
        public short maxRowInOneFile = 1000;
        public bool isPageClearZero = false;

        public List<neoXLogField> fields = new List<neoXLogField>();

        public void CopyTo(neoXLog log)
        {
            log.id = id;
            log.caption = caption;
            log.savePlace = savePlace;
            log.isNotUploadWhenFTPDownLoad = isNotUploadWhenFTPDownLoad;
            log.type = type;
            log.logFileNameFormat = logFileNameFormat;
            log.logFileDirectoryName = logFileDirectoryName;
            log.logFileExtName = logFileExtName;
            log.isPrintFieldCaptionRow = isPrintFieldCaptionRow;
            log.fieldInterval = fieldInterval;
            log.rowReturnString = rowReturnString;
            log.maxRowInOneFile = maxRowInOneFile;
            log.isPageClearZero = isPageClearZero;

            log.fields.Clear();
            foreach (var f in fields)
            {
                log.fields.Add(f.Copy());
            }
        }

        public neoXLog Copy()
        {
            var r = new neoXLog();
            CopyTo(r);

            return r;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            var r = obj as neoXLog;

            if (r == null)
                return false;
            if (r.id != this.id)
                return false;
            if (r.caption != this.caption)
                return false;
            if (r.savePlace != this.savePlace)
                return false;
            if (r.isNotUploadWhenFTPDownLoad != isNotUploadWhenFTPDownLoad)
                return false;
            if (r.type != this.type)
                return false;
            if (r.logFileNameFormat != this.logFileNameFormat)
                return false;
            if (r.logFileDirectoryName != this.logFileDirectoryName)
                return false;
            if (r.logFileExtName != this.logFileExtName)
                return false;
            if (r.isPrintFieldCaptionRow != this.isPrintFieldCaptionRow)
                return false;
            if (r.fieldInterval != this.fieldInterval)
                return false;
            if (r.rowReturnString != this.rowReturnString)
                return false;
            if (r.maxRowInOneFile != this.maxRowInOneFile)
                return false;
            if (r.isPageClearZero != this.isPageClearZero)
                return false;

            if (r.fields.Count != this.fields.Count)
                return false;
            for (var i = 0; i < fields.Count; i++)
            {
                if (!fields[i].Equals(r.fields[i]))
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
            return string.Format("{0}({1}) FieldCount: {2}", caption, id, fields.Count);
        }

        /// <summary>
        /// Builds the header and the field area in separate windows and appends them to the outer
        /// record in that order, which Read follows.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            var write1 = PartnerBuffer.MakeAPartnerBuffer(size);
            var write2 = PartnerBuffer.MakeAPartnerBuffer(headerSize);

            write2.WriteInt(id);
            write2.WriteString(caption, et, 32);
            // The field count goes out as a single byte, and Read uses it to decide how many field
            // records to take from the field area.
            write2.WriteByte((byte)fields.Count);
            write2.WriteByte((byte)savePlace);
            write2.WriteBool(isNotUploadWhenFTPDownLoad);
            write2.WriteInt((int)type);
            write2.WriteString(logFileNameFormat, et, 48);
            write2.WriteString(logFileDirectoryName, et, 32);
            write2.WriteString(logFileExtName, et, 4);
            write2.WriteBool(isPrintFieldCaptionRow);
            write2.WriteByte(fieldInterval);
            write2.WriteString(rowReturnString, et, 2);
            write2.WriteShort(maxRowInOneFile);
            write2.WriteBool(isPageClearZero);

            write1.WritePartnerBuffer(write2);

            write2.Dispose();

            // The field area is sized for maxFieldCount records whatever the actual number of
            // fields.
            var write3 = PartnerBuffer.MakeAPartnerBuffer(64 * maxFieldCount);

            foreach (var f in fields)
            {
                f.Write(write3, et);
            }

            write1.WritePartnerBuffer(write3);

            write3.Dispose();

            write.WritePartnerBuffer(write1);

            write1.Dispose();
        }

        /// <summary>
        /// Opens a size window for the whole record, reads the header from its own window, then
        /// reads fieldCount records from the field area.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            var read1 = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            var read2 = PartnerBuffer.MakeAPartnerBuffer(read1, headerSize, false);

            id = read2.ReadInt();
            caption = read2.ReadString(et, 32);
            // Kept in a local because it is needed after the header window is disposed.
            var fieldCount = read2.ReadByte();
            savePlace = (LogSavePlace)read2.ReadByte();
            isNotUploadWhenFTPDownLoad = read2.ReadBool();
            type = (LayoutType)read2.ReadInt();
            logFileNameFormat = read2.ReadString(et, 48);
            logFileDirectoryName = read2.ReadString(et, 32);
            logFileExtName = read2.ReadString(et, 4);
            isPrintFieldCaptionRow = read2.ReadBool();
            fieldInterval = read2.ReadByte();
            rowReturnString = read2.ReadString(et, 2);
            maxRowInOneFile = read2.ReadShort();
            isPageClearZero = read2.ReadBool();

            read2.Dispose();

            // 64 * 28 is the same field area as 64 * maxFieldCount in Write, and only its first
            // fieldCount records are parsed.
            var read3 = PartnerBuffer.MakeAPartnerBuffer(read1, 64 * 28, false);

            fields.Clear();
            for (var i = 0; i < fieldCount; i++)
            {
                var field = new neoXLogField();
                field.Read(read3, et);
                fields.Add(field);
            }

            read3.Dispose();

            read1.Dispose();
        }

        /// <summary>
        /// Copies the neo7 log's values across with signed casts and replaces fields with converted
        /// copies.
        /// </summary>
        public void FromNeo7Log(neo7Log log)
        {
            this.id = (int)log.id;
            this.caption = log.caption;
            this.savePlace = log.savePlace;
            this.isNotUploadWhenFTPDownLoad = log.isNotUploadWhenFTPDownLoad;
            this.type = log.type;
            this.logFileNameFormat = log.logFileNameFormat;
            this.logFileDirectoryName = log.logFileDirectoryName;
            this.logFileExtName = log.logFileExtName;
            this.isPrintFieldCaptionRow = log.isPrintFieldCaptionRow;
            this.fieldInterval = log.fieldInterval;
            this.rowReturnString = log.rowReturnString;
            this.maxRowInOneFile = (short)log.maxRowInOneFile;

            this.fields.Clear();
            foreach (var f in log.fields)
            {
                var f1 = new neoXLogField();
                f1.FromNeo7LogField(f);
                this.fields.Add(f1);
            }
        }

        /// <summary>
        /// Builds a neo7 log from the values, casting id and maxRowInOneFile to unsigned widths.
        /// </summary>
        public neo7Log ToNeo7Log()
        {
            var log = new neo7Log();

            log.id = (uint)this.id;
            log.caption = this.caption;
            log.savePlace = this.savePlace;
            log.isNotUploadWhenFTPDownLoad = this.isNotUploadWhenFTPDownLoad;
            log.type = this.type;
            log.logFileNameFormat = this.logFileNameFormat;
            log.logFileDirectoryName = this.logFileDirectoryName;
            log.logFileExtName = this.logFileExtName;
            log.isPrintFieldCaptionRow = this.isPrintFieldCaptionRow;
            log.fieldInterval = this.fieldInterval;
            log.rowReturnString = this.rowReturnString;
            log.maxRowInOneFile = (ushort)this.maxRowInOneFile;

            log.fields.Clear();
            foreach (var f in this.fields)
            {
                log.fields.Add(f.ToNeo7LogField());
            }

            return log;
        }
    }

    /// <summary>
    /// One log column, written as caption in 32 bytes, logType as an int and a bool inside a record
    /// of size bytes.
    /// </summary>
    public class neoXLogField
    {
        public const int size = 64;

        public string caption = "";
        public int logType = 0;
        public bool isUsePrintData = true;

        public void CopyTo(neoXLogField field)
        {
            field.caption = caption;
            field.logType = logType;
            field.isUsePrintData = isUsePrintData;
        }

        public neoXLogField Copy()
        {
            var r = new neoXLogField();
            CopyTo(r);

            return r;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            var r = obj as neoXLogField;

            if (r == null)
                return false;

            if (r.caption != this.caption)
                return false;
            if (r.logType != this.logType)
                return false;
            if (r.isUsePrintData != this.isUsePrintData)
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0}: {1} - {2}", caption, logType, isUsePrintData);
        }

        /// <summary>
        /// Writes caption, logType and isUsePrintData in that order into a size window, matched by
        /// Read.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            var write1 = PartnerBuffer.MakeAPartnerBuffer(size);

            write1.WriteString(caption, et, 32);
            write1.WriteInt(logType);
            write1.WriteBool(isUsePrintData);

            write.WritePartnerBuffer(write1);

            write1.Dispose();
        }

        /// <summary>
        /// Reads one size window in the order Write used.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            var read1 = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

            caption = read1.ReadString(et, 32);
            logType = read1.ReadInt();
            isUsePrintData = read1.ReadBool();

            read1.Dispose();
        }

        public void FromNeo7LogField(neo7LogField field)
        {
            this.caption = field.caption;
            this.logType = (int)field.logType;
            this.isUsePrintData = field.isUsePrintData;
        }

        public neo7LogField ToNeo7LogField()
        {
            var field = new neo7LogField();

            field.caption = this.caption;
            field.logType = (uint)this.logType;
            field.isUsePrintData = this.isUsePrintData;

            return field;
        }
    }

    /// <summary>
    /// One menu entry as a size-byte record: a headerSize window, then, when the function has one,
    /// an extension record of neoXMenuExtData.size bytes, and 160 + 96 fills the 256 bytes exactly.
    /// </summary>
    public class neoXMenu
    {
        public const int size = 256;
        public const int headerSize = 160;

        public const int nameLength = 16;
        public const int formulaLength = 64;

        public bool isVisible = true;
        public int id;
        public int funcId;

        /// <summary>
        /// The display and data system values are written as ints, each followed by its department
        /// id.
        /// </summary>
        public DataSystemEnum systemDisp = DataSystemEnum.None;
        public int departmentIdDisp = 0;
        public DataSystemEnum systemData = DataSystemEnum.None;
        public int departmentIdData = 0;
        public int imageId1 = 0;
        public string name;
        public string formula = "";

        /// <summary>
        /// Written as one byte followed by two reserved bytes.
        /// </summary>
        public PrinterMenuDisplayModeEnum dispayMode = PrinterMenuDisplayModeEnum.Auto;
        public int imageId2 = 0;
        public neoXMenuExtData extData = null;

        public const byte printMode_presetNo = 0;
        public const byte printMode_barcode = 1;
        public const byte printMode_text = 2;
        public const byte printMode_view = 3;

        /// <summary>
        /// Copies every value, and extData is deep-copied through its own Copy, with null staying
        /// null.
        /// </summary>
        public void CopyTo(neoXMenu menu)
        {
            menu.id = id;
            menu.isVisible = isVisible;
            menu.funcId = funcId;
            menu.systemDisp = systemDisp;
            menu.departmentIdDisp = departmentIdDisp;
            menu.systemData = systemData;
            menu.departmentIdData = departmentIdData;
            menu.imageId1 = imageId1;
            menu.name = name;
            menu.formula = formula;
            menu.dispayMode = dispayMode;
            menu.imageId2 = imageId2;

            if (extData == null)
            {
                menu.extData = null;
            }
            else
            {
                menu.extData = extData.Copy();
            }
        }

        public neoXMenu Copy()
        {
            var r = new neoXMenu();
            CopyTo(r);

            return r;
        }

        /// <summary>
        /// Compares every scalar value, and extData counts as equal when both sides are null or
        /// both are non-null and Equals agrees.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            var r = obj as neoXMenu;

            if (r == null)
                return false;
            if (r.id != this.id)
                return false;
            if (r.isVisible != this.isVisible)
                return false;
            if (r.funcId != this.funcId)
                return false;
            if (r.systemDisp != this.systemDisp)
                return false;
            if (r.departmentIdDisp != this.departmentIdDisp)
                return false;
            if (r.systemData != this.systemData)
                return false;
            if (r.departmentIdData != this.departmentIdData)
                return false;
            if (r.imageId1 != this.imageId1)
                return false;
            if (r.name != this.name)
                return false;
            if (r.formula != this.formula)
                return false;
            if (r.imageId2 != this.imageId2)
                return false;
            if (r.dispayMode != this.dispayMode)
                return false;

            if (r.extData == null && this.extData != null)
                return false;
            if (r.extData != null && this.extData == null)
                return false;
            if (r.extData != null && this.extData != null)
            {
                if (!r.extData.Equals(this.extData))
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
            return string.Format("{0}({1}), FUNC:{2}, IMAGE:{3} - {4} --- {5}", name, id, funcId, imageId1, imageId2,
                (extData == null ? "" : extData.ToString()));
        }

        /// <summary>
        /// Reads the header window in the order Write used, then decides from funcId whether an
        /// extension record follows inside the same size window.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            var read1 = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            var read2 = PartnerBuffer.MakeAPartnerBuffer(read1, headerSize, false);

            id = read2.ReadInt();
            isVisible = read2.ReadBool();
            funcId = read2.ReadInt();
            systemDisp = (DataSystemEnum)read2.ReadInt();
            departmentIdDisp = read2.ReadInt();
            systemData = (DataSystemEnum)read2.ReadInt();
            departmentIdData = read2.ReadInt();
            imageId1 = read2.ReadInt();
            name = read2.ReadString(et, 16);
            formula = read2.ReadString(et, 64);
            dispayMode = (PrinterMenuDisplayModeEnum)read2.ReadByte();
            // These two bytes are read and discarded, matching the zero short Write puts after the
            // display mode.
            read2.ReadByteArray(2, false);
            imageId2 = read2.ReadInt();

            read2.Dispose();

            // Cleared first so that an entry whose function is unknown, or has no extension type,
            // ends up with none.
            extData = null;
            // The function's extData acts as a prototype: it is copied and the copy reads the
            // extension bytes, so the shared entry in neoXConst.neoXfuncs does not receive this
            // menu's values.
            var f = GetMenuFunc(funcId);
            if (f != null)
            {
                if (f.extData != null)
                {
                    extData = f.extData.Copy();

                    extData.Read(read1, et);
                }
            }

            read1.Dispose();
        }

        /// <summary>
        /// Read picks the extension type from funcId and not from the stream, so a record reads
        /// back the same only when extData's type matches the extData of the function's entry in
        /// neoXConst.neoXfuncs.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            var write1 = PartnerBuffer.MakeAPartnerBuffer(size);
            var write2 = PartnerBuffer.MakeAPartnerBuffer(headerSize);

            write2.WriteInt(id);
            write2.WriteBool(isVisible);	// 1 - Visible
            write2.WriteInt(funcId);	//  Func ID
            write2.WriteInt((int)systemDisp);
            write2.WriteInt(departmentIdDisp);
            write2.WriteInt((int)systemData);
            write2.WriteInt(departmentIdData);
            write2.WriteInt(imageId1);
            write2.WriteString(name, et, 16);
            write2.WriteString(formula, et, 64);
            write2.WriteByte((byte)dispayMode);
            // Two reserved bytes, skipped by Read.
            write2.WriteShort((short)0);
            write2.WriteInt(imageId2);

            write1.WritePartnerBuffer(write2);

            write2.Dispose();

            if (extData != null)
            {
                extData.Write(write1, et);
            }

            write.WritePartnerBuffer(write1);

            write1.Dispose();
        }

        /// <summary>
        /// Linear search of neoXConst.neoXfuncs that returns the first entry with a matching id, or
        /// null when none matches.
        /// </summary>
        public static neoXMenuFunc GetMenuFunc(int foncId)
        {
            for (var i = 0; i < neoXConst.neoXfuncs.Length; i++)
            {
                if (neoXConst.neoXfuncs[i].id == foncId)
                {
                    return neoXConst.neoXfuncs[i];
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Base for menu extension records of size bytes, and neoXMenu.Read uses Copy to get a new
    /// target before calling Read on it.
    /// </summary>
    public abstract class neoXMenuExtData
    {
        public const int size = 96;

        public abstract neoXMenuExtData Copy();
        public abstract void CopyTo(neoXMenuExtData data);

        public abstract void Write(PartnerBuffer write, EncodeTransfer et);
        public abstract void Read(PartnerBuffer read, EncodeTransfer et);
    }

    /// <summary>
    /// Print layout extension holding a layout name in 32 bytes and a print mode byte inside the
    /// 96-byte record.
    /// </summary>
    public class neoXMenuExtData_PrintLayout : neoXMenuExtData
    {
        public string printLayoutName = "";
        public byte printMode = 0;

        public const byte printMode_presetNo = 0;
        public const byte printMode_barcode = 1;
        public const byte printMode_text = 2;
        public const byte printMode_view = 3;

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            var r = obj as neoXMenuExtData_PrintLayout;

            if (r == null)
                return false;

            if (r.printLayoutName != this.printLayoutName)
                return false;
            if (r.printMode != this.printMode)
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return printLayoutName;
        }

        public override neoXMenuExtData Copy()
        {
            var r = new neoXMenuExtData_PrintLayout();
            CopyTo(r);

            return r;
        }

        /// <summary>
        /// Returns without change when data is not a neoXMenuExtData_PrintLayout, so copying into
        /// another extension type does nothing.
        /// </summary>
        public override void CopyTo(neoXMenuExtData data)
        {
            var t = data as neoXMenuExtData_PrintLayout;
            if (t == null)
                return;

            t.printLayoutName = this.printLayoutName;
            t.printMode = this.printMode;
        }

        /// <summary>
        /// Opens a size window so that the whole 96-byte extension is taken from read even though
        /// only the name and mode are parsed.
        /// </summary>
        public override void Read(PartnerBuffer read, EncodeTransfer et)
        {
            var read1 = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

            printLayoutName = read1.ReadString(et, 32);
            printMode = read1.ReadByte();

            read1.Dispose();
        }

        /// <summary>
        /// Writes the name and mode into a size buffer and appends it, keeping the extension at its
        /// fixed length.
        /// </summary>
        public override void Write(PartnerBuffer write, EncodeTransfer et)
        {
            var write1 = PartnerBuffer.MakeAPartnerBuffer(size);

            write1.WriteString(printLayoutName, et, 32);
            write1.WriteByte(printMode);

            write.WritePartnerBuffer(write1);

            write1.Dispose();
        }
    }
}
