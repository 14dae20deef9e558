/*
 * Keeps an ordered list of fonts and moves it to and from a PartnerBuffer as one length-prefixed
 * section. The section starts with a headerSize header holding version 1 and the font count. Write
 * builds the section in a scratch buffer so its length can be written first. Read bounds the
 * section by that length in a sub-buffer, reads the header from it, and has each neo7Font read its
 * record from the same sub-buffer in turn.
 */
using System.Collections.Generic;



namespace neoXPartner
{
    public class neo7FontManager
    {
        public List<neo7Font> fonts = new List<neo7Font>();

        public const int headerSize = 64;

        public bool IsWriteFile()
        {
            return fonts.Count > 0;
        }

        public neo7FontManager Copy()
        {
            neo7FontManager fontMng = new neo7FontManager();
            CopyTo(fontMng);
            return fontMng;
        }
        public void CopyTo(neo7FontManager fontMng)
        {
            // Clears the target first and then adds copies, so the target ends up with exactly
            // this manager's fonts and shares no font objects with it.
            fontMng.fonts.Clear();
            foreach (neo7Font f in fonts)
            {
                fontMng.fonts.Add(f.Copy());
            }
        }



        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            neo7FontManager x = obj as neo7FontManager;

            if (x == null)
                return false;

            if (x.fonts.Count != fonts.Count)
            {
                return false;
            }

            // Fonts must match in the same order at each index.
            for (int i = 0; i < fonts.Count; i++)
            {
                if (!fonts[i].Equals(x.fonts[i]))
                    return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("Font Count: {0}", fonts.Count);
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            uint totalLength = read.ReadUint();
            // Fonts are read from this buffer bounded by totalLength, so the loop reads only
            // within the section.
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(read, totalLength);
            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(buffer, headerSize);
            // The version is read and ignored; only the count drives the loop.
            head.ReadUint(); //ver
            uint fontCount = head.ReadUint();
            head.Dispose();
            fonts.Clear();
            for (int i = 0; i < fontCount; i++)
            {
                neo7Font f = new neo7Font();
                f.Read(buffer, et);

                fonts.Add(f);
            }
            buffer.Dispose();
        }
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer imgBuf = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(headerSize);
            head.WriteUint(1);//ver
            head.WriteUint((uint)fonts.Count);
            imgBuf.WritePartnerBuffer(head);
            head.Dispose();

            foreach (neo7Font f in fonts)
            {
                f.Write(imgBuf, et);
            }
            // The prefix counts the header and font records but not its own four bytes, which
            // matches the length Read uses to bound the section.
            write.WriteUint((uint)imgBuf.Length);
            write.WritePartnerBuffer(imgBuf);
            imgBuf.Dispose();
        }
    }
}
