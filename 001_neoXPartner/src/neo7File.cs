/*
 * Loads a neo7 file from disk into a header and a list of raw data sections. The file system (Std
 * or FA4) is chosen from the file extension, and a Std header is parsed before dataCount sections
 * are read one after another. Reading switches the shared VarToByte.DataEndian to big-endian and
 * sets it back to little-endian in a finally block. Copy, CopyTo and Equals work on the header,
 * the GUID, the sections and the file name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows;

namespace neoXPartner
{
    public class neo7File : neoFile
    {
        public neo7FileEnum fileSys = neo7FileEnum.Std;
        public PartnerGUId guid = new PartnerGUId();
        /// <summary>
        /// Stays null until Read has seen a Std or FA4 extension.
        /// </summary>
        public neo7FileHeader header = null;
        public List<neo7FileDataSection> dataSecs = new List<neo7FileDataSection>();
        public string fileName = "";


        public void Read(string file, EncodeTransfer et)
        {
            // データの格納方法をビッグエンディアンに変更
            VarToByte.DataEndian = DataEndian.BigEndian;

            // ファイル名によってファイルを区別
            neo7FileEnum fileEnum = neo7FileHeader.GetFileHeaderEnum(file);

            // The buffer is built from the path; fileName is set only after the inner Read returns
            // without throwing.
            PartnerBuffer buff = PartnerBuffer.MakeAPartnerBuffer(file);
            try
            {
                Read(buff, et, fileEnum);
                fileName = file;
            }
            finally
            {
                // The byte order is set back and the buffer freed also when reading throws.
                // データの格納方式を戻しておく
                VarToByte.DataEndian = DataEndian.LittleEndian;
                buff.Dispose();
            }
        }

        private void Read(PartnerBuffer buffer, EncodeTransfer et, neo7FileEnum fe)
        {
            // A null buffer or an unknown extension returns early, leaving header, fileSys and
            // dataSecs as they were.
            if (buffer == null) return;
            uint dataCount = 0;

            if (fe == neo7FileEnum.Std)
            {
                neo7StdFileHeader stdHeader = new neo7StdFileHeader();
                stdHeader.Read(buffer, et);
                dataCount = stdHeader.dataCount;
                this.header = stdHeader;
            }
            else if (fe == neo7FileEnum.FA4)
            {
                // No bytes are read for an FA4 header and dataCount stays 0, so dataSecs ends
                // empty.
                neo7FA4FileHeader fa4Header = new neo7FA4FileHeader();
                this.header = fa4Header;
            }
            else
            {
                return;
            }
            this.fileSys = fe;

            // ヘッダは読み込んだので、ここからデータ行
            this.dataSecs.Clear();
            // Sections are read back to back; each one takes its own 64-byte header and then its
            // payload from the buffer.
            for (int i = 0; i < dataCount; i++)
            {
                neo7FileDataSection dataSec = new neo7FileDataSection();
                dataSec.Read(buffer, et);
                this.dataSecs.Add(dataSec);
            }
        }

        public void Write(string file, EncodeTransfer et)
        {
        }

        public void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
        }

        public neo7File Copy()
        {
            neo7File file = new neo7File();
            CopyTo(file);
            return file;
        }

        public void CopyTo(neo7File file7)
        {
            file7.guid = this.guid.Copy();

            file7.header = this.header.Copy();

            // Sections are copied one by one with their bytes, so the copy does not share arrays
            // with the source.
            file7.dataSecs.Clear();
            file7.fileName = this.fileName;
            foreach (var dataSec in this.dataSecs)
            {
                file7.dataSecs.Add(dataSec.Copy());
            }
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            neo7File other = obj as neo7File;
            if (other == null) return false;
            // fileSys is not part of the comparison; sections must match in count and in order.
            if (!other.header.Equals(header)) return false;
            if (!other.guid.Equals(guid)) return false;
            if (!(other.dataSecs.Count == this.dataSecs.Count)) return false;
            if (other.fileName != this.fileName) return false;
            for (int i = 0; i < this.dataSecs.Count; i++)
            {
                if (!(this.dataSecs[i].Equals(other.dataSecs[i]))) return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void WriteXmlFile(string file)
        {
            Xml.WriteFile<neo7File>(file, this);
        }

        public void ReadXmlFile(string file)
        {
        }

        public override string ToString()
        {
            return this.header.ToString();
        }
    }
}
