/*
 * Keeps an ordered list of images and moves it to and from a PartnerBuffer as one length-prefixed
 * section. Write first builds the whole section in a scratch buffer, so its length is known before
 * that length is written in front of it. The section holds a headSize header with version 1 and
 * the image count, followed by each image's own record. Read takes the header from a headSize
 * sub-buffer, then has each neo7Image read its record from the source buffer in turn. Equals
 * compares the lists element by element, and Copy copies each image so that copies share no bitmap
 * arrays.
 */
using System.Collections.Generic;

namespace neoXPartner
{
    /* Class: neo7 圖檔管理
   */
    public class neo7ImageManager
    {
        //圖片檔案
        public List<neo7Image> images = new List<neo7Image>();
        //標頭長度
        public const int headSize = 64;

        /// <summary>
        /// Returns true only when the list holds at least one image; an empty manager reports
        /// nothing to write.
        /// </summary>
        public bool IsWriteFile()
        {
            return images.Count > 0;
        }

        public override bool Equals(object obj)
        {
            // object.Equals compares references, so the same instance matches at once without
            // walking the list.
            if (base.Equals(obj))
                return true;

            neo7ImageManager img = obj as neo7ImageManager;
            if (img == null)
                return false;

            // Order matters: the lists must have the same length and match image by image at each
            // index, so the same images in another order are not equal.
            if (images.Count != img.images.Count)
            {
                return false;
            }

            for (int i = 0; i < images.Count; i++)
            {
                if (!images[i].Equals(img.images[i]))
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
            return string.Format("Neo7ImageManager: {0}", images.Count);
        }

        public void CopyTo(neo7ImageManager imgMng)
        {
            // The target list is cleared first, so any images it held are dropped rather than
            // merged.
            imgMng.images.Clear();
            foreach (neo7Image img in images)
            {
                // Each image is copied, not shared, so later edits to either manager's images do
                // not show in the other.
                imgMng.images.Add(img.Copy());
            }
        }

        public neo7ImageManager Copy()
        {
            neo7ImageManager ImgMng = new neo7ImageManager();
            CopyTo(ImgMng);
            return ImgMng;
        }

        //從 Partner Buffer裡將資料讀取至此neo7ImageManager中
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // The section length is read to get past the prefix; the images themselves are then
            // read one by one from read, not from a sub-buffer of that length.
            uint totalLength = read.ReadUint();
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(read, headSize);
            // Only the count is used from the header; the version value is read and discarded.
            buffer.ReadUint();//ver
            uint imageCount = buffer.ReadUint();
            buffer.Dispose();
            // Existing images are cleared, so Read replaces the list rather than appending to it.
            images.Clear();
            for (int i = 0; i < imageCount; i++)
            {
                neo7Image img = new neo7Image();
                img.Read(read, et);
                images.Add(img);
            }
        }

        //將此neo7ImageManager的資訊寫入到PartnerBuffer中
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            //先將影像檔案寫入buffer
            PartnerBuffer imgBuf = PartnerBuffer.MakeAPartnerBuffer();
            // The header is its own headSize buffer, so the image records start right after the
            // headSize bytes that Read takes as the header.
            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(headSize);
            head.WriteUint(1);//ver
            head.WriteUint((uint)images.Count);
            imgBuf.WritePartnerBuffer(head);
            head.Dispose();

            foreach (neo7Image img in images)
            {
                img.Write(imgBuf, et);
            }

            // The prefix counts the header and the image records but not its own four bytes,
            // unlike the per-image length in neo7Image.Write, which includes them.
            write.WriteUint((uint)imgBuf.Length);
            write.WritePartnerBuffer(imgBuf);
            imgBuf.Dispose();
        }
    }

    /* Class: 影像檔
   */
    public class neo7Image
    {
        public ushort id;
        public string caption;                   //註解
        public ushort width;
        public ushort height;
        /// <summary>
        /// Stored as a single byte on write and cast back on read.
        /// </summary>
        public ImageColorType colorType = ImageColorType.BlackWhite;
        /// <summary>
        /// Starts as an empty array rather than null, so Write, Equals and CopyTo can read its
        /// Length on a new image.
        /// </summary>
        public byte[] bmpData = new byte[0];
        /// <summary>
        /// Size of the header fields after the four-byte length; Read takes exactly this many bytes
        /// for them.
        /// </summary>
        public const int headerSize = 64;

        // Serialize to  PartnerBuffer for file storage
        //將image的資訊寫入buffer
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            // Sized for the four-byte length plus headerSize bytes of fields, so new header fields
            // must fit inside headerSize or Read will not see them as header.
            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(headerSize + 4);

            //uint 指示此圖檔占內存長度
            header.WriteUint((uint)(bmpData.Length + headerSize + 4));

            header.WriteUshort(id);
            header.WriteString(caption, et, 32);
            header.WriteUshort(width);
            header.WriteUshort(height);
            header.WriteByte((byte)colorType);
            write.WritePartnerBuffer(header);
            header.Dispose();
            // The bitmap has no count of its own; its size is known only from the record length at
            // the front.
            write.WriteByteArray(bmpData, false);
        }

        // Serialize from  PartnerBuffer
        //從此PartnerBuffer裡將資料讀回
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            uint length = read.ReadUint();
            length -= 4;    //因為讀取總長度時，已經讀過4個byte了

            // Bounding the rest of the record in its own buffer lets ReadByteArrayToTail below
            // take only this image's bitmap. Example: a 100-byte bitmap was written with length
            // 100 + 64 + 4 = 168; after subtracting 4, 164 bytes remain, 64 for the header and 100
            // for the bitmap.
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(read, length);

            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(buffer, headerSize);

            // Fields are read in the same order Write used: id, caption with size 32, width,
            // height, then the one-byte color type.
            id = header.ReadUshort();
            caption = header.ReadString(et, 32);
            width = header.ReadUshort();
            height = header.ReadUshort();
            // The byte is cast straight to the enum with no range check, so an unknown value is
            // kept as is.
            colorType = (ImageColorType)header.ReadByte();
            header.Dispose();

            bmpData = buffer.ReadByteArrayToTail();
            buffer.Dispose();
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            neo7Image img = obj as neo7Image;
            if (img == null) return false;

            if (img.id != id)
                return false;

            // Strings compare by value here, and two null captions count as equal.
            if (img.caption != caption)
                return false;

            if (img.width != width)
                return false;

            if (img.height != height)
                return false;

            if (img.colorType != colorType)
                return false;
            // Bitmaps are compared by length first, then byte by byte.
            if (img.bmpData.Length != bmpData.Length)
                return false;

            for (int i = 0; i < bmpData.Length; i++)
            {
                if (bmpData[i] != img.bmpData[i])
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
            return string.Format("{0} - {1}: {2} - {3}", id, caption, width, height);
        }

        public void CopyTo(neo7Image img)
        {
            img.id = id;
            img.caption = caption;
            img.width = width;
            img.height = height;
            img.colorType = colorType;
            // A new array is made so the copy shares no bitmap bytes with the source; the caption
            // string can be shared because strings cannot change.
            img.bmpData = new byte[bmpData.Length];
            System.Array.Copy(bmpData, img.bmpData, bmpData.Length);
        }

        public neo7Image Copy()
        {
            neo7Image img = new neo7Image();
            CopyTo(img);
            return img;
        }
    }
}
