/*
 * Wraps a manual as HTML or PDF bytes inside a block that starts with an int size. A 64-byte
 * header follows, holding an int written as 1 and the manual type, and then the raw data. Read
 * skips the first header int and takes the type and the remaining bytes.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// Stored as plain ints, so the numbers 101 and 102 are what goes into the file.
    /// </summary>
    public enum ManualTypeEnum
    {
        HTML = 101,
        PDF = 102
    }
    public class neoXManual
    {
        private const int headSize = 64;
        public ManualTypeEnum manualType = ManualTypeEnum.HTML;
        public byte[] data = new byte[0];//serialsize

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            neoXManual manual = obj as neoXManual;
            if (manual == null) return false;
            if (manual.manualType != this.manualType) return false;
            if (manual.data.Length != this.data.Length) return false;
            for (int i = 0; i < this.data.Length; i++)
            {
                if (manual.data[i] != this.data[i]) return false;
            }
            return true;
        }
        public override int GetHashCode() 
        {
            return base.GetHashCode();
        }

        public neoXManual Copy()
        {
            neoXManual manual = new neoXManual();
            this.CopyTo(manual);
            return manual;
        }
        public void CopyTo(neoXManual manual)
        {
            manual.manualType = this.manualType;
            manual.data = new byte[this.data.Length];
            Array.Copy(this.data, manual.data, this.data.Length);
        }
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            int size = read.ReadInt();
            PartnerBuffer body = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            // The literal 64 equals headSize, and Write uses the same literal, so all three need
            // to change together.
            PartnerBuffer h = PartnerBuffer.MakeAPartnerBuffer(body, 64, false);
            h.ReadInt();
            // The cast doesn't check the value: an unknown number such as 103 is kept as an
            // unnamed ManualTypeEnum.
            manualType = (ManualTypeEnum)h.ReadInt();
            h.Dispose();
            data = body.ReadByteArrayToTail();
            body.Dispose();
        }
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer body = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer h = PartnerBuffer.MakeAPartnerBuffer(64);
            h.WriteInt(1);
            h.WriteInt((int)manualType);
            body.WritePartnerBuffer(h);
            h.Dispose();
            body.WriteByteArray(data, false);
            write.WriteInt((int)body.Length);
            write.WritePartnerBuffer(body);
            body.Dispose();
        }

        public bool IsWriteFile()
        {
            // Checks for null as well as for empty data.
            return data != null && data.Length != 0;
        }
    }
}
