/*
 * Pairs a 256-byte header with a byte payload in a block that starts with an int size. Write puts
 * the size, the header and the data. Read takes the header and then every remaining byte of the
 * block as data.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    public class neoXMOTFile
    {
        public neoXMOTFileHeader header = new neoXMOTFileHeader();
        public byte[] data = new byte[0];

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            neoXMOTFile ifo = obj as neoXMOTFile;
            if (ifo == null) return false;
            if (!ifo.header.Equals(this.header)) return false;
            if (ifo.data.Length != this.data.Length) return false;
            for (int i = 0; i < this.data.Length; i++)
            {
                if (ifo.data[i] != this.data[i]) return false;
            }
            return true;
        }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() 
        {
            return this.header.ToString();
        }

        public neoXMOTFile Copy()
        {
            neoXMOTFile file = new neoXMOTFile();
            this.CopyTo(file);
            return file;
        }
        public void CopyTo(neoXMOTFile file)
        {
            file.header = this.header.Copy();
            file.data = new byte[this.data.Length];
            Array.Copy(this.data, file.data, this.data.Length);
        }
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            int size = read.ReadInt();
            // Limiting the sub-buffer to size bytes keeps data from running into whatever follows
            // this block.
            PartnerBuffer body = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

            header.Read(body, et);

            this.data = body.ReadByteArrayToTail();

            body.Dispose();
        }
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer body = PartnerBuffer.MakeAPartnerBuffer();
            // Synced before writing, so the stored dataSize always equals the payload length.
            header.dataSize = data.Length;
            header.Write(body, et);
            body.WriteByteArray(data, false);
            write.WriteInt((int)body.Length);
            write.WritePartnerBuffer(body);
            body.Dispose();
        }
        /// <summary>
        /// An empty payload means there is nothing to write.
        /// </summary>
        public bool IsWriteFile()
        {
            return data.Length != 0;
        }
    }
}
