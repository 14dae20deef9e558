/*
 * Models a log layout, made of settings for file naming and row formatting plus an ordered list of
 * log fields, and serializes it to and from PartnerBuffer in fixed-size blocks. Write builds a
 * block sized 2048 that holds a header sized 192, followed by a region sized for 28 fields of 64
 * each. Read takes the same regions in the same order, so any change to field order or widths in
 * one method must be made in the other. CopyTo and Copy make deep copies whose field entries are
 * new objects. Equals compares every setting and then the field list element by element, in order.
 */
using neoXPartner;
using System;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner
{
    public class neo7Log
    {
        public uint id = 0;
        public string caption = "";
        public LogSavePlace savePlace = LogSavePlace.CFCard;
        public bool isNotUploadWhenFTPDownLoad = false;

        public LayoutType type = LayoutType.None;
        public string logFileNameFormat = "\\DYYYY\\C-\\DMM\0";
        public string logFileDirectoryName = "\\";
        public string logFileExtName = "csv";
        public bool isPrintFieldCaptionRow = true;
        /// <summary>
        /// Separator between fields in a row, held as the byte value of the comma character (44) by
        /// default and written as a single byte.
        /// </summary>
        public byte fieldInterval = Convert.ToByte(',');
        public string rowReturnString = "\r\n";
        public ushort maxRowInOneFile = 1000;

        /// <summary>
        /// Block sizes shared by Write and Read: the whole log is created at 2048, its header at
        /// 192, and its field region at 28 × 64 = 1792, which leaves 64 of the 2048 beyond header
        /// and fields.
        /// </summary>
        public const int size = 2048;
        public const int headerSize = 192;
        public const int maxFieldCount = 28;

        /// <summary>
        /// Ordered list: the order matters to Equals and to serialization, and Read fills it with
        /// exactly the count stored in the header.
        /// </summary>
        public List<neo7LogField> fields = new List<neo7LogField>();

        /// <summary>
        /// Overwrites every setting of the target and fills its existing fields list with fresh
        /// copies from field.Copy(), so later edits to one log's fields do not reach the other.
        /// </summary>
        public void CopyTo(neo7Log log)
        {
            log.id = this.id;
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
            log.maxRowInOneFile = this.maxRowInOneFile;

            log.fields.Clear();
            foreach (neo7LogField field in this.fields)
            {
                log.fields.Add(field.Copy());
            }

        }

        public neo7Log Copy()
        {
            neo7Log result = new neo7Log();
            this.CopyTo(result);
            return result;
        }

        /// <summary>
        /// The same instance returns true at once through object.Equals. Null or a non-neo7Log
        /// gives false. Otherwise each setting is compared, then the fields are compared pairwise
        /// by index, so logs with the same fields in a different order are unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            neo7Log log = obj as neo7Log;
            if (log == null) return false;
            if (log.id != this.id) return false;
            if (log.caption != this.caption) return false;
            if (log.savePlace != this.savePlace) return false;
            if (log.isNotUploadWhenFTPDownLoad != this.isNotUploadWhenFTPDownLoad) return false;
            if (log.type != this.type) return false;
            if (log.logFileNameFormat != this.logFileNameFormat) return false;
            if (log.logFileDirectoryName != this.logFileDirectoryName) return false;
            if (log.logFileExtName != this.logFileExtName) return false;
            if (log.isPrintFieldCaptionRow != this.isPrintFieldCaptionRow) return false;
            if (log.fieldInterval != this.fieldInterval) return false;
            if (log.rowReturnString != this.rowReturnString) return false;
            if (log.maxRowInOneFile != this.maxRowInOneFile) return false;
            if (log.fields.Count != this.fields.Count) return false;

            for (int i = 0; i < this.fields.Count; i++)
            {
                if (!this.fields[i].Equals(log.fields[i])) return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // For caption "Sales", id 3 and two fields this gives "Sales(3) FieldCount: 2".
            return string.Format("{0}({1}) FieldCount: {2}", caption, id, fields.Count);
        }

        /// <summary>
        /// Appends the header buffer and then the field buffer to a buffer created at 2048, appends
        /// that buffer to write, and disposes each temporary buffer once it has been written into
        /// its parent.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer log = PartnerBuffer.MakeAPartnerBuffer(size);
            {
                PartnerBuffer logdata = PartnerBuffer.MakeAPartnerBuffer(headerSize);

                logdata.WriteUint(this.id);
                // Caption width is 32. The file name format, directory, extension and row return
                // settings below use 48, 32, 4 and 2, and Read must use the same widths in the
                // same order.
                logdata.WriteString(this.caption, et, 32);
                // The field count is cast to one byte, so the header can record at most 255, and
                // Read relies on this value to decide how many fields to read.
                logdata.WriteByte((byte)this.fields.Count);
                logdata.WriteByte((byte)this.savePlace);
                logdata.WriteBool(this.isNotUploadWhenFTPDownLoad);
                logdata.WriteUint((uint)this.type);

                logdata.WriteString(this.logFileNameFormat, et, 48);
                logdata.WriteString(this.logFileDirectoryName, et, 32);
                logdata.WriteString(this.logFileExtName, et, 4);
                logdata.WriteBool(this.isPrintFieldCaptionRow);
                logdata.WriteByte(this.fieldInterval);
                logdata.WriteString(this.rowReturnString, et, 2);
                logdata.WriteUshort(this.maxRowInOneFile);

                log.WritePartnerBuffer(logdata);
                logdata.Dispose();
            }

            {
                // Created with room for maxFieldCount entries (28 × 64 = 1792), however many
                // fields the log holds.
                PartnerBuffer logfields = PartnerBuffer.MakeAPartnerBuffer(neo7LogField.size * maxFieldCount);
                foreach (neo7LogField field in this.fields)
                {
                    field.Write(logfields, et);
                }
                log.WritePartnerBuffer(logfields);
                logfields.Dispose();
            }

            write.WritePartnerBuffer(log);
            log.Dispose();
        }

        /// <summary>
        /// Mirrors Write: it takes a sub-buffer sized 2048 from read, then from that sub-buffer a
        /// header sized 192 and a field region sized 1792, in that order.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer log = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            {
                PartnerBuffer logdata = PartnerBuffer.MakeAPartnerBuffer(log, headerSize, false);

                this.id = logdata.ReadUint();
                this.caption = logdata.ReadString(et, 32);
                // Kept local because the rebuilt fields list carries the count afterwards; a count
                // of zero reads no fields and leaves the list empty.
                byte fieldCount = logdata.ReadByte();

                this.savePlace = (LogSavePlace)logdata.ReadByte();
                this.isNotUploadWhenFTPDownLoad = logdata.ReadBool();
                this.type = (LayoutType)logdata.ReadUint();
                this.logFileNameFormat = logdata.ReadString(et, 48);
                this.logFileDirectoryName = logdata.ReadString(et, 32);
                this.logFileExtName = logdata.ReadString(et, 4);
                this.isPrintFieldCaptionRow = logdata.ReadBool();
                this.fieldInterval = logdata.ReadByte();
                this.rowReturnString = logdata.ReadString(et, 2);
                this.maxRowInOneFile = logdata.ReadUshort();

                logdata.Dispose();
            
                PartnerBuffer logfielddata = PartnerBuffer.MakeAPartnerBuffer(log, maxFieldCount * neo7LogField.size, false);

                // Clearing first means a repeated Read replaces the fields instead of appending to
                // them.
                this.fields.Clear();
                for (int i = 0; i < fieldCount; i++)
                {
                    neo7LogField logfield = new neo7LogField();
                    logfield.Read(logfielddata, et);
                    this.fields.Add(logfield);
                }

                logfielddata.Dispose();
            }
            log.Dispose();
        }
    }

    /// <summary>
    /// One log column, made of a caption, a numeric logType and a flag, serialized in a block
    /// created at 64.
    /// </summary>
    public class neo7LogField
    {
        public string caption = "";
        public uint logType = 0;
        public bool isUsePrintData = true;

        public const int size = 64;

        public void CopyTo(neo7LogField field)
        {
            field.caption = this.caption;
            field.logType = this.logType;
            field.isUsePrintData = this.isUsePrintData;
        }

        public neo7LogField Copy()
        {
            neo7LogField result = new neo7LogField();
            this.CopyTo(result);
            return result;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            neo7LogField field = obj as neo7LogField;
            if (field == null) return false;
            if (field.caption != this.caption) return false;
            if (field.logType != this.logType) return false;
            if (field.isUsePrintData != this.isUsePrintData) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // For caption "Name", logType 5 and the flag set this gives "Name: 5 - True".
            return string.Format("{0}: {1} - {2}", this.caption, this.logType, this.isUsePrintData);
        }

        /// <summary>
        /// Layout within the block: caption at width 32, two bytes from WriteReverse(2), logType as
        /// a uint, then the flag.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer logfield = PartnerBuffer.MakeAPartnerBuffer(size);

            logfield.WriteString(this.caption, et, 32);
            logfield.WriteReverse(2);
            logfield.WriteUint(this.logType);
            logfield.WriteBool(this.isUsePrintData);

            write.WritePartnerBuffer(logfield);
            logfield.Dispose();
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer logfield = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

            this.caption = logfield.ReadString(et, 32);
            // Discards the two bytes that Write emits through WriteReverse(2), so that logType is
            // read from its own position.
            logfield.ReadByteArray(2, false);
            this.logType = logfield.ReadUint();
            this.isUsePrintData = logfield.ReadBool();

            logfield.Dispose();
        }
    }
}
