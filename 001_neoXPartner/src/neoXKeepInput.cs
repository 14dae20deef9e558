/*
 * Describes a keep-input block of a label file: a caption, an id, a declared field count,
 * end-separator settings, an input mode and a list of fields. It is stored as a 2048-byte record
 * that starts with a 64-byte header, followed by each field's own record. Item-key data is handled
 * in a separate pass. WriteItemKey stamps each item-key field with its absolute offset, and
 * ReadItemKey later seeks back to that offset using the same base, so it needs the fields that
 * Read has already rebuilt. Copy, Equals and the Neo 7 conversions handle the field list element
 * by element.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner
{
    /// <summary>
    /// 標籤檔 KeepInput
    /// </summary>
    public class neoXKeepInput
    {
        /// <summary>
        /// 標頭結構字元長度 -- 64
        /// </summary>
        public const int headerSize = 64;
        /// <summary>
        /// 加入新KeepInput最大值
        /// </summary>
        public const int fieldCountMax = 31;
        /// <summary>
        /// 結構字元長度
        /// </summary>
        public const int size = 2048;
        /// <summary>
        /// KeepInput標籤名稱
        /// </summary>
        public string caption = "";
        /// <summary>
        /// A single byte, so ids range from 0 to 255.
        /// </summary>
        public byte id;
         /// <summary>
        /// 字段数 Max = 31
        /// </summary>
        public byte fieldCount;
      /// <summary>
        ///是否为最后一个间隔字符,如果末歸則填入0
        /// </summary>
        public byte endUI;
        /// <summary>
        /// 设定为true表示上个参数为最后一个间隔字符,为真
        /// </summary>
        public bool isLastIntervalChar = false;
        /// <summary>
        /// 最後一個間隔字元
        /// </summary>
        public byte[] endUIBytes = new byte[4];
        /// <summary>
        /// 輸入KeepInput的方法
        /// </summary>
        public KeepInputMode inputMode;
        /// <summary>
        /// KeepInput欄位列表
        /// </summary>
        public List<neoXKeepInputField> fields = new List<neoXKeepInputField>();

        /// <summary>
        /// The separator bytes go into the target's existing array, and the target's field list is
        /// cleared and refilled with copies made by field.Copy, so the two instances share no field
        /// objects.
        /// </summary>
        public void CopyTo(neoXKeepInput input)
        {
            input.caption = this.caption;
            input.id = this.id;
            input.fieldCount = this.fieldCount;
            input.endUI = this.endUI;
            input.isLastIntervalChar = this.isLastIntervalChar;
            input.inputMode = this.inputMode;
            for (int i = 0; i < this.endUIBytes.Length; i++)
            {
                // The loop runs over this array's length, so the target array must be at least
                // that long; both are 4 when constructed.
                input.endUIBytes[i] = this.endUIBytes[i];
            }
            input.fields.Clear();
            foreach (neoXKeepInputField field in this.fields)
            {
                input.fields.Add(field.Copy());
            }
        }

        /// <summary>
        /// 複製本結構內容到新結構
        /// </summary>
        public neoXKeepInput Copy()
        {
            // The new instance starts with an empty field list and a 4-byte separator array, which
            // CopyTo then fills.
            neoXKeepInput input = new neoXKeepInput();
            CopyTo(input);
            return input;
        }

        /// <summary>
        /// Compares the header values, then the separator bytes, then the fields in order; the same
        /// fields in a different order are not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                return true;
            }
            neoXKeepInput _value = obj as neoXKeepInput;
            if (_value == null) return false;
            // caption
            if (_value.caption != this.caption) return false;
            // id
            if (!(_value.id == this.id)) return false;
            // fieldCount
            if (!(_value.fieldCount == this.fieldCount)) return false;
            // endUI
            if (!(_value.endUI == this.endUI)) return false;
            // isLastIntervalChar
            if (!(_value.isLastIntervalChar == this.isLastIntervalChar)) return false;
            // inputMode
            if (!(_value.inputMode == this.inputMode)) return false;
            // endUIBytes
            for (int j = 0; j < this.endUIBytes.Length; j++)
            {
                // Only as many bytes as this instance holds are compared.
                if (!(_value.endUIBytes[j] == this.endUIBytes[j])) return false;
            }
            // fields
            if (!(_value.fields.Count == this.fields.Count)) return false;
            for (int i = 0; i < this.fields.Count; i++)
            {
                // Field equality is left to neoXKeepInputField.Equals.
                if (!_value.fields[i].Equals(this.fields[i])) return false;
            }
            return true;
        }


        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // For example, caption "Qty", id 3 and fieldCount 2 give "Qty(3) - FieldCount:2".
            return string.Format("{0}({1}) - FieldCount:{2}", this.caption, this.id, this.fieldCount);
        }

        #region IObject Members

        /// <summary>
        /// 讀出動作
        /// </summary>
        /// <param name="read"></param>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // The whole 2048-byte record is taken first, and the header is then taken from the
            // start of that record.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, neoXKeepInput.size, false);
            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(pb, neoXKeepInput.headerSize, false);
            // The caption length argument is headerSize / 2, which is 32.
            this.caption = header.ReadString(et, neoXKeepInput.headerSize / 2);
            this.id = header.ReadByte();
            this.fieldCount = header.ReadByte();
            this.endUI = header.ReadByte();
            this.isLastIntervalChar = header.ReadBool();
            // This replaces endUIBytes with the array that was read, instead of filling the
            // existing one.
            this.endUIBytes = header.ReadByteArray(4, false);
            this.inputMode = (KeepInputMode)header.ReadByte();
            header.Dispose();

            // The list is rebuilt from the fieldCount header byte, so the fields are read back
            // from the record that follows the header.
            this.fields.Clear();
            for (int i = 0; i < this.fieldCount; i++)
            {
                neoXKeepInputField field = new neoXKeepInputField();
                field.Read(pb, et);
                this.fields.Add(field);
            }
            pb.Dispose();
        }

        /// <summary>
        /// For item-key fields only, the position is set to the stored absolute offset minus
        /// baseOffset; for example, offset 5120 with base 4096 reads from 1024. Other fields are
        /// skipped.
        /// </summary>
        public void ReadItemKey(PartnerBuffer read, EncodeTransfer et, int baseOffset)
        {
            foreach (neoXKeepInputField field in this.fields)
            {
                if (field.inputType == (int)KeepFieldIOType.ItemKey)
                {
                    read.Position = field.offset - baseOffset;
                    field.ReadItemKey(read, et);
                }
            }
        }

        /// <summary>
        /// fieldCount is written as stored, not recomputed from fields.Count, and Read reads back
        /// that many fields, so the two must agree before writing.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(neoXKeepInput.size);
            // Header 64 byte
            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(neoXKeepInput.headerSize);
            // Uses the same caption length of 32 that Read passes to ReadString.
            header.WriteString(this.caption, et, neoXKeepInput.headerSize / 2);
            header.WriteByte(this.id);
            header.WriteByte(this.fieldCount);
            header.WriteByte(this.endUI);
            header.WriteBool(this.isLastIntervalChar);
            header.WriteByteArray(this.endUIBytes, false);
            header.WriteByte((byte)this.inputMode);
            // The header is finished in its own 64-byte buffer before it is appended, so the first
            // field record starts right after it.
            pb.WritePartnerBuffer(header);
            header.Dispose();

            foreach (neoXKeepInputField field in this.fields)
            {
                // Each field appends its own record after the header, in list order, which is the
                // order Read rebuilds.
                field.Write(pb, et);
            }
            write.WritePartnerBuffer(pb);

            pb.Dispose();
        }

        /// <summary>
        /// Converts the buffer-relative position into an absolute offset; Position 1024 with base
        /// 4096 gives 5120, which ReadItemKey reverses.
        /// </summary>
        public void WriteItemKey(PartnerBuffer write, EncodeTransfer et, int baseOffset)
        {
            foreach (neoXKeepInputField field in this.fields)
            {
                if (field.inputType == (int)KeepFieldIOType.ItemKey)
                {
                    field.offset = (int)write.Position + baseOffset;
                    field.WriteItemKey(write, et);
                }
                else
                {
                    // Fields that are not item keys get offset 0, so no stale offset survives from
                    // an earlier write.
                    field.offset = 0;
                }
            }
        }

        #endregion

        /// <summary>
        /// 自「Neo 7 標籤KeepInput」匯入
        /// </summary>
        /// <param name="input">標籤KeepInput結構</param>
        public void FromNeo7KeepInput(neo7KeepInput input)
        {
            // Copies the header values, the separator bytes and the converted fields from the Neo
            // 7 structure.
            this.caption = input.caption;
            this.id = input.id;
            //--字段數量 0-31
            this.fieldCount = input.fieldCount;
            //--是否为最后一个间隔字符
            this.endUI = input.endUI;
            this.isLastIntervalChar = input.isLastIntervalChar;
            //--输入KeepInput方法
            this.inputMode = input.inputMode;
            // Reads as many bytes from the source as this array holds, which is 4 unless Read has
            // replaced the array.
            for (int i = 0; i < this.endUIBytes.Length; i++)
            {
                //--最后一个间隔字符
                this.endUIBytes[i] = input.endUIBytes[i];
            }
            // Existing fields are dropped first, so importing twice does not duplicate them.
            this.fields.Clear();
            foreach (neo7KeepInputField field in input.fields)
            {
                neoXKeepInputField keepInField = new neoXKeepInputField();
                keepInField.FromNeo7KeepInputField(field);
                this.fields.Add(keepInField);
            }            
        }

        /// <summary>
        /// Builds a new Neo 7 structure from this instance, converting each field through
        /// ToNeo7KeepInputField.
        /// </summary>
        public neo7KeepInput ToNeo7KeepInput()
        {
            neo7KeepInput keep = new neo7KeepInput();
            keep.caption = this.caption;
            keep.id = this.id;
            keep.fieldCount = this.fieldCount;
            keep.endUI = this.endUI;
            keep.isLastIntervalChar = this.isLastIntervalChar;
            keep.inputMode = this.inputMode;
            for (int i = 0; i < this.endUIBytes.Length; i++)
            {
                keep.endUIBytes[i] = this.endUIBytes[i];
            }
            // The list is cleared before filling, so the export holds only this instance's fields,
            // in the same order.
            keep.fields.Clear();
            foreach (neoXKeepInputField field in this.fields)
            {
                keep.fields.Add(field.ToNeo7KeepInputField());
            }
            return keep;
        }
    }
}
