/*
 * Wraps a header and a byte payload and stores them as one length-prefixed block. Write puts an
 * int size, then the 256-byte header, then the raw data. Read reverses this, taking all bytes
 * after the header inside the block as data.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    public class neoXAPKFile
    {
        public neoXAPKFileHeader header = new neoXAPKFileHeader();
        public byte[] data = new byte[0];

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            neoXAPKFile ifo = obj as neoXAPKFile;
            if (ifo == null) return false;
            if (!ifo.header.Equals(this.header)) return false;
            if (ifo.data.Length != this.data.Length) return false;
            for(int i=0;i<this.data.Length;i++)
            {
                if(ifo.data[i] != this.data[i])return false;
            }
            return true;
        }
        public override int GetHashCode() 
        {
            int hash = this.data.Length;
            // Uses only the data bytes, so objects that Equals calls equal also get equal hashes.
            // Example for data {1,2}: 2, then 2*31+1=63, then 63*31+2=1955.
            foreach (byte b in this.data) hash = unchecked(hash * 31 + b);
            return hash;
        }
        public override string ToString() 
        {
            return this.header.ToString();
        }

        public neoXAPKFile Copy()
        {
            neoXAPKFile file = new neoXAPKFile();
            this.CopyTo(file);
            return file;
        }
        public void CopyTo(neoXAPKFile file)
        {
            file.header = this.header.Copy();
            file.data = new byte[this.data.Length];
            Array.Copy(this.data, file.data, this.data.Length);
        }
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            int size = read.ReadInt();
            // The sub-buffer is limited to size bytes, so reading up to its tail stops at the end
            // of this block.
            PartnerBuffer body = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            header.Read(body, et);
            this.data = body.ReadByteArrayToTail();
            body.Dispose();
        }
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer body = PartnerBuffer.MakeAPartnerBuffer();
            // dataSize is set from the payload just before the header is written, so the stored
            // header always matches the data. Read never checks it.
            header.dataSize = data.Length;
            header.Write(body, et);
            body.WriteByteArray(data, false);
            write.WriteInt((int)body.Length);
            write.WritePartnerBuffer(body);
            body.Dispose();
        }

        public bool IsWriteFile()
        {
            return data.Length != 0;
        }
    }
}
