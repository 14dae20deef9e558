/*
 * Holds printer font files and video records and converts them to and from PartnerBuffer records.
 * Write builds each record in a scratch buffer and emits its length as an int, then the buffer.
 * Read takes that length, cuts out the block and parses a fixed-size header, then takes the rest
 * of the block as the file data. A font header holds a flag and a version string of verSize width
 * inside an area of 64; a video header holds a flag, an id and a name of nameSize width inside an
 * area of 256. Equals compares contents, and Copy and CopyTo give copies with their own byte
 * arrays.
 */
using midaTra;
using System;

namespace neoXPartner
{
    /// <summary>
    /// プリンタフォント
    /// </summary>
    public class neoXPrinterFontFile
    {

        #region プロパティ

        /// <summary>
        /// Reference equality decides first; otherwise both must be font files with equal header
        /// versions and the same bytes. Example: ver "1.0" on both sides with data {1,2} and {1,3}
        /// returns false at index 1.
        /// </summary>
        public override bool Equals(object obj)
        {

            if (base.Equals(obj))
            {
                return true;
            }

            neoXPrinterFontFile printerFontFile = obj as neoXPrinterFontFile;

            if (printerFontFile == null)
            {
                return false;
            }

            if (!printerFontFile.header.Equals(this.header))
            {
                return false;
            }
            if (printerFontFile.data.Length != this.data.Length)
            {
                return false;
            }

            for (int i = 0; i < this.data.Length; i++)
            {
                if (printerFontFile.data[i] != this.data[i])
                {
                    return false;
                }
            }

            return true;

        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override string ToString()
        {

            // Only the header version appears, so two files with the same ver but different data
            // print the same.
            return header.ToString();

        }
        /// <summary>
        /// ヘッダ
        /// </summary>
        public neoXPrinterFontFileHeader header = new neoXPrinterFontFileHeader();
        /// <summary>
        /// ファイルバイナリ
        /// </summary>
        public byte[] data = new byte[0];
        #endregion
        #region メソッド

        /// <summary>
        /// コピーを作成
        /// </summary>
        /// <returns></returns>
        public neoXPrinterFontFile Copy()
        {

            neoXPrinterFontFile printerFontFile = new neoXPrinterFontFile();
            CopyTo(printerFontFile);

            return printerFontFile;

        }
        /// <summary>
        /// 指定したオブジェクトにコピーする
        /// </summary>
        public void CopyTo(neoXPrinterFontFile file)
        {

            // The header and the data array are both replaced with new objects, so later changes
            // to one file's bytes do not show in the other.
            file.header = header.Copy();
            file.data = new byte[data.Length];
            Array.Copy(data, file.data, data.Length);

        }
        /// <summary>
        /// 読込
        /// </summary>
        public void Read(PartnerBuffer read , EncodeTransfer et)
        {

            // The leading int gives this record's block length; header and data are read only from
            // the cut-out block.
            int size = read.ReadInt();//サイズを取得
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(read, size, false);//サイズ分切り抜き

            header.Read(buffer, et);

            // dataSize is read only to move past it; data takes every remaining byte of the block,
            // so the block length decides the data length.
            int dataSize = buffer.ReadInt();
            data = buffer.ReadByteArrayToTail();

            buffer.Dispose();
            buffer = null;
        }
        /// <summary>
        /// 書込
        /// </summary>
        public void Write(PartnerBuffer write , EncodeTransfer et)
        {

            //内容サイズと内容を記録
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer();

            // The order must match Read: header, then data length, then data.
            header.Write(buffer, et);
            buffer.WriteInt(data.Length);
            buffer.WriteByteArray(data, false);

            // The block is built first so its length is known and written before it.
            write.WriteInt((int)buffer.Length);//サイズを記録
            write.WritePartnerBuffer(buffer);       //内容
            buffer.Dispose();
            buffer = null;

        }
        /// <summary>
        /// 書込ファイルの場合はtrue
        /// </summary>
        public bool IsWriteFile()
        {

            // Non-empty data marks a file to be written; the default empty array gives false.
            return (data.Length != 0);

        }
        #endregion

    }

    /// <summary>
    /// プリンタフォント
    /// </summary>
    public class neoXPrinterFontFileHeader
    {

        #region プロパティ

        public override bool Equals(object obj)
        {

            if (base.Equals(obj))
            {
                return true;
            }

            neoXPrinterFontFileHeader header = obj as neoXPrinterFontFileHeader;

            if (header == null)
            {
                return false;
            }

            // Header equality depends on ver alone.
            if (header.ver != this.ver)
            {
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

            return string.Format("{0}", ver);

        }

        /// <summary>
        /// Read and Write share these constants: size is the header area, verSize the width of the
        /// version string in it, flag the value written first.
        /// </summary>
        private const int size = 64;
        private const int verSize = 16;
        private const int flag = 1;
        /// <summary>
        /// バージョン
        /// </summary>
        public string ver = "";

        #endregion
        #region メソッド

        /// <summary>
        /// コピーを作成
        /// </summary>
        /// <returns></returns>
        public neoXPrinterFontFileHeader Copy()
        {

            neoXPrinterFontFileHeader header = new neoXPrinterFontFileHeader();
            CopyTo(header);

            return header;

        }
        /// <summary>
        /// 指定したオブジェクトにコピーする
        /// </summary>
        public void CopyTo(neoXPrinterFontFileHeader header)
        {

            header.ver = ver;

        }
        /// <summary>
        /// 読込
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {

            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(read, size, false);//サイズ分切り抜き
           
            // The flag is read only to move past it; its value is not checked.
            int flg = buffer.ReadInt();

            // The version is read at the fixed width verSize with et, the same width Write uses.
            ver = buffer.ReadString(et, verSize);
            
            buffer.Dispose();
            buffer = null;
        }
        /// <summary>
        /// 書込
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {

            // The header buffer is created with size, the same size Read cuts out, so the data
            // length field follows at the same place on both sides.
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(size);

            buffer.WriteInt(flag);
            buffer.WriteString(ver, et, verSize);

            write.WritePartnerBuffer(buffer);
            buffer.Dispose();
            buffer = null;

        }
        #endregion
    }

    /// <summary>
    /// Vidio
    /// </summary>
    public class neoXVidio
    {
        #region 定数

        /// <summary>
        /// nameSize is the width of the name inside the header area of headerSize.
        /// </summary>
        public const int nameSize = 64;
        private const int headerSize = 256;
        #endregion
        #region プロパティ

        public override bool Equals(object obj)
        {

            if (base.Equals(obj))
            {
                return true;
            }

            neoXVidio vv = obj as neoXVidio;

            if (vv == null)
            {
                return false;
            }

            // Two records are equal when id, name and every data byte match.
            if (vv.id != this.id)
            {
                return false;
            }
            if (vv.name != this.name)
            {
                return false;
            }
            if (vv.data.Length != this.data.Length)
            {
                return false;
            }

            for (int i = 0; i < this.data.Length; i++)
            {
                if (vv.data[i] != this.data[i])
                {
                    return false;
                }
            }

            return true;

        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// ID
        /// </summary>
        public int id = 0;
        /// <summary>
        /// Vidio名
        /// </summary>
        public string name = "";
        /// <summary>
        /// ファイルバイナリ
        /// </summary>
        public byte[] data = new byte[0];
        #endregion
        #region メソッド

        /// <summary>
        /// コピーを作成
        /// </summary>
        /// <returns></returns>
        public neoXVidio Copy()
        {

            neoXVidio vv = new neoXVidio();
            CopyTo(vv);

            return vv;

        }
        /// <summary>
        /// 指定したオブジェクトにコピーする
        /// </summary>
        public void CopyTo(neoXVidio vv)
        {
            vv.id = id;
            vv.name = name;
            vv.data = new byte[data.Length];
            Array.Copy(data, vv.data, data.Length);
        }
        /// <summary>
        /// 読込
        /// </summary>
        public void Read(PartnerBuffer read , EncodeTransfer et)
        {

            int size = read.ReadInt();//サイズを取得
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(read, size, false);//サイズ分切り抜き

            // The header is cut from the start of the block at headerSize; the data follows right
            // after it with no length field, unlike the font file.
            PartnerBuffer bufferHeader = PartnerBuffer.MakeAPartnerBuffer(buffer, headerSize, false);

            // flg is read only to move past it; Write always stores 1 there.
            int flg = bufferHeader.ReadInt();
            id = bufferHeader.ReadInt();
            name = bufferHeader.ReadString(et, nameSize);
            
            bufferHeader.Dispose();
            bufferHeader = null;

            // All bytes left in the block after the header become data.
            data = buffer.ReadByteArrayToTail();

            buffer.Dispose();
            buffer = null;
        }
        /// <summary>
        /// 書込
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {

            //内容サイズと内容を記録
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer();

            // Written in the order Read expects: flag 1, id, then name at nameSize width, all
            // inside a header of headerSize, followed by the raw data.
            PartnerBuffer bufferHeader = PartnerBuffer.MakeAPartnerBuffer(headerSize);

            bufferHeader.WriteInt(1);
            bufferHeader.WriteInt(id);
            bufferHeader.WriteString(name, et, nameSize);
            buffer.WritePartnerBuffer(bufferHeader);

            bufferHeader.Dispose();
            bufferHeader = null;

            buffer.WriteByteArray(data, false);

            // The length prefix covers the header and data together, which Read uses to cut out
            // the block.
            write.WriteInt((int)buffer.Length);//サイズを記録
            write.WritePartnerBuffer(buffer);       //内容
            buffer.Dispose();
            buffer = null;

        }
        #endregion
    }

}
