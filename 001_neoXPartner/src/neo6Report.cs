/*
 * Defines two record types: a setting key/value pair with a print length and a check flag, and a
 * table field description that can be compared, copied and stored as a record in a PartnerBuffer.
 * For a table field, Read and Write go through the same sequence of members in a working buffer
 * sized by the size constant, with the caption handled as 32 units through an EncodeTransfer.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Ionic.Zlib;
using SkiaSharp;


namespace neoXPartner
{
    #region Setting Key Value Helper Classes

    /// <summary>
    /// Holds one setting; key and value start as empty strings rather than null, and check starts
    /// true.
    /// </summary>
    public class neo7SettingKeyValue
    {
        public string key = "";
        public string value = "";
        public int printLen = 0;
        public bool check = true;
    }

    #endregion


    #region Table Field Definition

    /// <summary>
    /// Definition of a table field, stored as a fixed size record
    /// </summary>
    public class neo7TableField
    {
        /// <summary>
        /// Length given to both Read and Write when they make their working buffer, so each table
        /// field record uses the same span.
        /// </summary>
        public const uint size = 128u;

        public TableFieldType type = TableFieldType.Text;
        public string caption = "";
        public ushort fieldSize;
        public InputProperty input = InputProperty.None;
        public ItemDataSet dataSet = ItemDataSet.All;
        public uint userDefineValue = 0u;
        public uint tag = 0u;
        public ItemDataSet defaultDataSet = ItemDataSet.All;
        public ushort linkTableNo = 0;

        /// <summary>
        /// Returns true early if the base comparison succeeds; otherwise returns false for null or
        /// a non-neo7TableField, then compares all nine data members one by one.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;
            neo7TableField f = obj as neo7TableField;
            if (f == null)
                return false;
            if (f.type != type)
                return false;
            if (f.caption != caption)
                return false;
            if (f.fieldSize != fieldSize)
                return false;
            if (f.input != input)
                return false;
            if (f.dataSet != dataSet)
                return false;
            if (f.userDefineValue != userDefineValue)
                return false;
            if (f.tag != tag)
                return false;
            if (f.defaultDataSet != defaultDataSet)
                return false;
            if (f.linkTableNo != linkTableNo)
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// For example, a Text field with caption "Name" and size 20 gives "Name - 20 - Text".
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0} - {1} - {2}", caption, fieldSize, type);
        }

        public neo7TableField Copy()
        {
            neo7TableField ntf = new neo7TableField();
            this.CopyTo(ntf);
            return ntf;
        }

        /// <summary>
        /// Overwrites all nine data members of the target, so a result of Copy compares equal to
        /// its source under Equals.
        /// </summary>
        public void CopyTo(neo7TableField field)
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

        //******** structure

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // Members are read in exactly the order Write emits them; reordering either method
            // alone breaks existing records.
            PartnerBuffer b = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            type = (TableFieldType)b.ReadByte();
            caption = b.ReadString(et, 32);
            fieldSize = b.ReadUshort();
            input = (InputProperty)b.ReadUint();
            dataSet = (ItemDataSet)b.ReadByte();
            userDefineValue = b.ReadUint();
            tag = b.ReadUint();
            defaultDataSet = (ItemDataSet)b.ReadByte();
            linkTableNo = b.ReadUshort();
            b.Dispose();
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer b = PartnerBuffer.MakeAPartnerBuffer(size);
            // type and dataSet are narrowed to one byte each while input is kept as a uint,
            // matching the reads in Read.
            b.WriteByte((byte)type);
            b.WriteString(caption, et, 32);
            b.WriteUshort(fieldSize);
            b.WriteUint((uint)input);
            b.WriteByte((byte)dataSet);
            b.WriteUint(userDefineValue);
            b.WriteUint(tag);
            b.WriteByte((byte)defaultDataSet);
            b.WriteUshort(linkTableNo);
            // The whole record is built in its own buffer first and then appended to write in one
            // call.
            write.WritePartnerBuffer(b);
            b.Dispose();
        }
    }

    #endregion
}
