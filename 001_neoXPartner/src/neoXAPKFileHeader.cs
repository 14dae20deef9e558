/*
 * Fixed 256-byte header record. In order it holds an int flag, ver (16), date (10), time (8), an
 * int dataSize and introduce (64). Read and Write must keep the same field order and sizes.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    public class neoXAPKFileHeader
    {
        /// <summary>
        /// The fields take 4+16+10+8+4+64 = 106 bytes, leaving the rest of the 256 bytes after
        /// them.
        /// </summary>
        private const int size = 256;
        public string ver = "";
        private const int verSize = 16;
        public string date = "";
        private const int dateSize = 10;
        public string time = "";
        private const int timeSize = 8;
        public int dataSize = 0;
        public string introduce = "";
        private const int introSize = 64;
        /// <summary>
        /// Always written as 1. Read takes it into a local of the same name and doesn't check it.
        /// </summary>
        private const int flag = 1;

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            neoXAPKFileHeader ifo = obj as neoXAPKFileHeader;
            if (ifo == null) return false;
            if (ifo.ver != this.ver) return false;
            if (ifo.date != this.date) return false;
            if (ifo.time != this.time) return false;
            if (ifo.dataSize != this.dataSize) return false;
            if (ifo.introduce != this.introduce) return false;
            return true;
        }
        public override int GetHashCode() 
        {
            // Combines the same five fields that Equals compares, and treats null strings as 0.
            // unchecked lets the multiplications wrap.
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + (ver == null ? 0 : ver.GetHashCode());
                hash = hash * 31 + (date == null ? 0 : date.GetHashCode());
                hash = hash * 31 + (time == null ? 0 : time.GetHashCode());
                hash = hash * 31 + dataSize;
                hash = hash * 31 + (introduce == null ? 0 : introduce.GetHashCode());
                return hash;
            }
        }
        public override string ToString() 
        {
            // For example ver "A", date "D", time "T" and dataSize 5 give "A(D_T): 5".
            return string.Format("{0}({1}_{2}): {3}", this.ver, this.date, this.time, this.dataSize);
        }

        public neoXAPKFileHeader Copy()
        {
            neoXAPKFileHeader header = new neoXAPKFileHeader();
            this.CopyTo(header);
            return header;
        }
        public void CopyTo(neoXAPKFileHeader header)
        {
            header.ver = this.ver;
            header.date = this.date;
            header.time = this.time;
            header.dataSize = this.dataSize;
            header.introduce = this.introduce;
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // The sub-buffer covers exactly 256 bytes, so the parent buffer moves past the whole
            // header even where the fields end earlier.
            PartnerBuffer body = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            int flag = body.ReadInt();//とりあえず1だったら問題ない
            ver = body.ReadString(et, verSize);
            date = body.ReadString(et, dateSize);
            time = body.ReadString(et, timeSize);
            dataSize = body.ReadInt();
            introduce = body.ReadString(et, introSize);
            body.Dispose();
        }
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer body = PartnerBuffer.MakeAPartnerBuffer(size);
            body.WriteInt(flag);
            body.WriteString(ver, et, verSize);
            body.WriteString(date, et, dateSize);
            body.WriteString(time, et, timeSize);
            body.WriteInt(dataSize);
            body.WriteString(introduce, et, introSize);
            write.WritePartnerBuffer(body);
            body.Dispose();
        }
    }
}
