/*
 * Reads a partner payload: a prefix (status, command and 60 further bytes), a version tail string,
 * then a body that may be GZip-compressed, stored in data. A tail other than tailer5, or an
 * out-of-range size, leaves data as an empty array.
 */
using neoXPartner;
using System;

namespace neoXPartner
{
    public class neo7PartnerData
    {
        //버전 구분
        const string tailer5 = "PartnerFileTail5.0";

        public byte[] data = null;

        public void Read(PartnerBuffer read)
        {
            uint status = read.ReadUint();
            uint command = read.ReadUint();
            read.ReadByteArray(60, false);
            string tail = read.ReadAsciiString(tailer5.Length);
            if (tail != tailer5)
            {
                data = new byte[0];
            }
            else
            {
                byte isCompress = read.ReadByte();
                int dataSize = read.ReadInt();
                if (dataSize < 0 || dataSize > read.Length)
                {
                    data = new byte[0];
                    return;
                }
                byte[] compressData = read.ReadByteArray(dataSize, false);
                try
                {
                    // Any nonzero flag means compressed; if decompression throws, data keeps its
                    // previous value, which is null on a new instance.
                    data = isCompress != 0 ? GZip.GZipDecompress(compressData) : compressData;
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
