/*
 * Represents one data section of a neo7 file: a section header followed by a payload that is kept
 * as raw bytes, which neo7Data decodes later by type. Read takes the payload length from the
 * header, and Copy and Equals work on the header and on every byte.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows;

namespace neoXPartner
{
    public class neo7FileDataSection
    {
        public neo7FileDataSectionHeader header = new neo7FileDataSectionHeader();
        public byte[] data = null;

        public void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
        }

        public void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
            this.header.Read(buffer, et);
            // dataSize is taken to include the 64-byte section header. A value below 64 wraps to a
            // very large uint, which the length test on the next line rejects just as it rejects a
            // payload longer than the bytes left.
            uint d = this.header.dataSize - 64;
            if (d < 0 || d > buffer.Length - buffer.Position)
            {
                throw new Exception(MessageRes.FileOpenError);
            }
            this.data = buffer.ReadByteArray(d);
        }

        public neo7FileDataSection Copy()
        {
            neo7FileDataSection dataSec = new neo7FileDataSection();
            this.CopyTo(dataSec);
            return dataSec;
        }

        public void CopyTo(neo7FileDataSection dataSection)
        {
            dataSection.header = this.header.Copy();
            // A fresh array is allocated, so changing the copy's bytes leaves this section
            // untouched.
            dataSection.data = new byte[this.data.Length];
            this.data.CopyTo(dataSection.data, 0);
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            neo7FileDataSection other = obj as neo7FileDataSection;
            if (other == null) return false;
            if (!other.header.Equals(this.header)) return false;
            // Payloads with different lengths are unequal; equal lengths are then compared byte by
            // byte.
            if (other.data.Length != this.data.Length) return false;
            for (int i = 0; i < other.data.Length; i++)
            {
                if (this.data[i] != other.data[i]) return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return this.header.ToString();
        }
    }
}
