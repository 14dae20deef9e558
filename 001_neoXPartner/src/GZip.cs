/*
 * Compresses and decompresses whole byte arrays in the gzip format, using MemoryStream on both
 * sides so that no file is touched.
 */
using System.IO;
using System.IO.Compression;

namespace neoXPartner
{
    public static class GZip
    {
        public static byte[] GZipDecompress(byte[] data)
        {
            using (var ms = new MemoryStream())
            {
                using (var dstream = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
                {
                    byte[] readbuf = new byte[40960];
                    int readSize;
                    // Reads the decompressed stream in 40 KB chunks until Read returns 0,
                    // appending each chunk to the output.
                    while ((readSize = dstream.Read(readbuf, 0, readbuf.Length)) != 0)
                    {
                        ms.Write(readbuf, 0, readSize);
                    }
                    dstream.Close();
                    readbuf = null;
                }
                return ms.ToArray();
            }
        }

        public static byte[] GZipCompress(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream zipStream = new GZipStream(ms, CompressionMode.Compress))
                {
                    zipStream.Write(data, 0, data.Length);
                    // Closing the GZipStream writes the gzip trailer, so the array must be taken
                    // after this; MemoryStream.ToArray still works once the stream is closed.
                    zipStream.Close();
                }
                return ms.ToArray();
            }
        }
    }
}
