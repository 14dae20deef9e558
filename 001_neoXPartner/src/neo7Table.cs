/*
 * Reads a neo7 table. Read parses a size-prefixed block into a header, header.fieldCount field
 * definitions and the raw record bytes. ReadNeo7TableFile opens a .tb7 file, reads its identifier
 * and version strings, reads the table big-endian, and then reads the seal and picture image
 * lists.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// neo7 テーブル
    /// 
    /// uint サイズ、ヘッダ（neo7TableHeader.size）、フィールド（fieldCount × neo7TableField.size）、以降最後までデータ
    /// </summary>
    public class neo7Table
    {
        public neo7TableHeader header = new neo7TableHeader();
        public List<neo7TableField> fields = new List<neo7TableField>();
        public byte[] data = new byte[0];

        public override string ToString()
        {
            return header.ToString() + " FieldCount:" + fields.Count.ToString();
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            uint tableSize = read.ReadUint();
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, (long)tableSize, false);

            header.Read(buf, et);

            fields.Clear();
            // fieldCount is a byte, so there are at most 255 field definitions.
            for (int i = 0; i < header.fieldCount; i++)
            {
                neo7TableField field = new neo7TableField();
                field.Read(buf, et);
                fields.Add(field);
            }

            // Everything after the last field definition is kept as the unparsed record data.
            data = buf.ReadByteArrayToTail();
            buf.Dispose();
        }

        /// <summary>
        /// neo7 テーブルファイル（.tb7）の読み込み
        /// 
        /// ファイル識別子、バージョン（0 終端文字列）、テーブル、印鑑イメージ（件数＋イメージ）、画像イメージ（件数＋イメージ）
        /// </summary>
        public void ReadNeo7TableFile(string file, EncodeTransfer et, List<neo7Image> marks = null, List<neo7Image> imgs = null)
        {
            PartnerBuffer read = PartnerBuffer.MakeAPartnerBuffer(file);
            // A file that cannot be opened is reported as an exception carrying the file-open
            // message.
            if (read == null) throw new Exception(MessageRes.FileOpenError);

            string flag = read.ReadString(et);
            string ver = read.ReadString(et);

            // The byte order is a static setting of VarToByte; the two strings above are read
            // before it is switched to big-endian.
            VarToByte.DataEndian = DataEndian.BigEndian;
            try
            {
                Read(read, et);

                //印鑑テーブル
                int mkc = read.ReadInt();
                for (int i = 0; i < mkc; i++)
                {
                    neo7Image img = new neo7Image();
                    img.Read(read, et);
                    // Images are read even when no list is passed, so the position still moves on
                    // to the picture table.
                    if (marks != null) marks.Add(img);
                }

                //画像テーブル
                int ic = read.ReadInt();
                for (int i = 0; i < ic; i++)
                {
                    neo7Image img = new neo7Image();
                    img.Read(read, et);
                    if (imgs != null) imgs.Add(img);
                }
            }
            finally
            {
                // This is restored in finally so that an exception while reading does not leave
                // later reads big-endian.
                VarToByte.DataEndian = DataEndian.LittleEndian;
                read.Dispose();
            }
        }
    }
}
