/*
 * Holds a font record: an integer code plus a byte payload that may be kept GZip-compressed in
 * memory. Read and FromNeo7Font load uncompressed bytes. Zip and UnZip compress or expand the
 * payload on a new thread while holding zipLock. Write and ToNeo7Font take data and isZip together
 * under that lock and decompress when needed, so both emit uncompressed bytes whether or not
 * compression has run.
 */
namespace neoXPartner
{
    public class neoXFont
    {
        public neoXFont Copy()
        {
            neoXFont font = new neoXFont();

            CopyTo(font);

            return font;
        }

        public void CopyTo(neoXFont font)
        {
            font.code = this.code;
            // The target gets its own array, so later edits to either payload leave the other
            // untouched.
            font.data = new byte[this.data.Length];
            font.isZip = this.isZip;
            this.data.CopyTo(font.data, 0);
        }

        public override bool Equals(object obj)
        {
            // Same reference matches at once; otherwise code, flag, length and then each byte must
            // agree.
            if (base.Equals(obj)) return true;

            neoXFont target = obj as neoXFont;
            if (target == null) return false;
            if (target.code != this.code) return false;
            if (target.data.Length != this.data.Length) return false;
            if (target.isZip != this.isZip) return false;

            for (int i = 0; i < this.data.Length; i++)
            {
                if (target.data[i] != this.data[i]) return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public int code = 0;
        public byte[] data = new byte[0];
        public bool isZip = false;
        private readonly object zipLock = new object();

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // Wire order is size, code, bytes; Write emits the same order.
            int size = read.ReadInt();
            code = read.ReadInt();
            data = read.ReadByteArray(size, false);
            isZip = false;
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            byte[] send;
            bool zipped;
            // Taking both fields under the lock keeps the pair consistent while a background Zip
            // or UnZip swaps them.
            lock (zipLock)
            {
                send = data;
                zipped = isZip;
            }
            if (zipped)
            {
                send = GZip.GZipDecompress(send);
            }

            write.WriteInt(send.Length);
            write.WriteInt(code);
            write.WriteByteArray(send, false);
        }

        public void FromNeo7Font(neo7Font font)
        {
            code = (int)font.code;
            data = new byte[font.data.Length];
            font.data.CopyTo(data, 0);
            isZip = false;
        }

        public neo7Font ToNeo7Font()
        {
            neo7Font font = new neo7Font();
            // A negative code wraps on the cast, so -1 becomes 4294967295.
            font.code = (uint)code;
            byte[] receive;
            bool zipped;
            lock (zipLock)
            {
                receive = data;
                zipped = isZip;
            }
            if (zipped)
            {
                receive = GZip.GZipDecompress(receive);
            }
            font.data = new byte[receive.Length];
            receive.CopyTo(font.data, 0);

            return font;
        }

        public void Zip()
        {
            // Returns at once; isZip may still be false after this call.
            System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ThreadStart(ZipT));
            th.Start();
        }

        private void ZipT()
        {
            lock (zipLock)
            {
                // The flag check makes a repeated Zip a no-op instead of compressing twice.
                if (isZip) return;

                data = GZip.GZipCompress(data);
                isZip = true;
            }
        }

        public void UnZip()
        {
            System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ThreadStart(UnZipT));
            th.Start();
        }

        private void UnZipT()
        {
            lock (zipLock)
            {
                if (!isZip) return;

                data = GZip.GZipDecompress(data);
                isZip = false;
            }
        }
    }
}
