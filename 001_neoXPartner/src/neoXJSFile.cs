/*
 * A script entry with an id, a caption, a type number and a byte payload. Its block opens with an
 * int size that counts itself. After that comes a 124-byte header (id, 4 unused bytes, a 32-byte
 * caption, typeNo) and then the data. Write and Read keep this same layout so a written entry can
 * be read back.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    public class neoXJSFile
    {
        public int id = 0;
        public string caption = "";
        public JSTypeNoEnum typeNo = JSTypeNoEnum.None;//caption(サイズ32)
        public byte[] data = new byte[0];
        /// <summary>
        /// 4 bytes of size field plus the 124-byte header.
        /// </summary>
        private const int headSize = 128;

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            neoXJSFile ifo = obj as neoXJSFile;
            if (ifo == null) return false;
            if (ifo.id != this.id) return false;
            if (ifo.caption != this.caption) return false;
            if (ifo.typeNo != this.typeNo) return false;
            if (ifo.data.Length != this.data.Length) return false;
            for (int i = 0; i < this.data.Length; i++)
            {
                if (this.data[i] != ifo.data[i]) return false;
            }
            return true;
        }
        public override int GetHashCode() 
        {
            return base.GetHashCode();
        }

        public neoXJSFile Copy()
        {
            neoXJSFile file = new neoXJSFile();
            this.CopyTo(file);
            return file;
        }
        public void CopyTo(neoXJSFile js)
        {
            js.id = this.id;
            js.typeNo = this.typeNo;
            js.caption = this.caption;
            js.data = new byte[this.data.Length];
            Array.Copy(this.data, js.data, this.data.Length);
        }
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            int size = read.ReadInt();
            // The stored size includes its own 4 bytes. For 10 data bytes the stored size is 138,
            // which leaves 134 here: 124 for the header and 10 for data.
            size -= 4;
            PartnerBuffer body = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            PartnerBuffer hd = PartnerBuffer.MakeAPartnerBuffer(body, 124, false);
            id = hd.ReadInt();
            // These 4 bytes are written as 0 and skipped on read.
            hd.ReadByteArray(4,false);// caption size
            caption = hd.ReadString(et, 32);
            typeNo = (JSTypeNoEnum)hd.ReadInt();
            hd.Dispose();
            data = body.ReadByteArrayToTail();
            body.Dispose();
        }
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            // Unlike the other file types, the size goes inside ifo itself, as its first int.
            PartnerBuffer ifo = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(124);
            pb.WriteInt(id);
            pb.WriteInt(0);
            pb.WriteString(caption, et, 32);
            pb.WriteInt((int)typeNo);
            ifo.WriteInt(headSize + this.data.Length);
            ifo.WritePartnerBuffer(pb);
            pb.Dispose();
            ifo.WriteByteArray(data, false);
            write.WritePartnerBuffer(ifo);
            ifo.Dispose();
        }
    }
}
