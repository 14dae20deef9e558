/*
 * Holds a set of images and serializes them to and from PartnerBuffer streams, with conversions to
 * and from neo7 image objects. neoXImageManager writes a total length, a fixed-size header holding
 * version 1 and the image count, then each image; Read reverses this by taking a sub-buffer of
 * that length, reading the header and then reading count images from the rest. Each neoXImage
 * writes its own length-prefixed header and data. For the five bitmap-style types, the PNG bytes
 * held in memory are turned into bitmap bytes on write and rebuilt as PNG on read. Images of the
 * ImageJpg type are re-encoded to WebP at quality 75 when written.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using neoXPartner;
using SkiaSharp;

namespace neoXPartner
{
    public class neoXImageManager
    {
        /// <summary>
        /// Read takes exactly this many bytes as the header before reading images, so Write's
        /// header buffer must take up the same size.
        /// </summary>
        public const int headSize = 64;

        public System.Collections.Generic.List<neoXImage> images = new System.Collections.Generic.List<neoXImage>();



        /// <summary>
        /// True only when there is at least one image to save.
        /// </summary>
        public bool IsWriteFile()
        {
            return images.Count > 0;
        }

        /// <summary>
        /// Order matters: the same images in a different order are not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;
            var t = obj as neoXImageManager;
            if (t == null)
                return false;
            if (images.Count != t.images.Count)
                return false;
            for (int i = 0; i < images.Count; i++)
            {
                if (!images[i].Equals(t.images[i]))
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
            return string.Format("NeoXImageCount: {0}", images.Count);
        }

        /// <summary>
        /// Clears the target first and adds deep copies, so the two managers share no image
        /// objects.
        /// </summary>
        public void CopyTo(neoXImageManager imgMng)
        {
            imgMng.images.Clear();
            foreach (var item in images)
            {
                imgMng.images.Add(item.Copy());
            }
        }

        public neoXImageManager Copy()
        {
            var t = new neoXImageManager();
            CopyTo(t);
            return t;
        }

        /// <summary>
        /// Expects the layout Write produces: an int total length, then that many bytes holding the
        /// header and then the images.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            var length = read.ReadInt();
            var per = PartnerBuffer.MakeAPartnerBuffer(read, length, false);
            // The header is a sub-buffer of per, so the images are read from per starting right
            // after the headSize bytes.
            var head = PartnerBuffer.MakeAPartnerBuffer(per, headSize, false);

            var version = head.ReadInt();
            var count = head.ReadInt();
            head.Dispose();

            images.Clear();
            // A count of 0 leaves the list empty; the images must follow one after another,
            // because each Read consumes its own length-prefixed block.
            for (int i = 0; i < count; i++)
            {
                var t = new neoXImage();
                t.Read(per, et);
                images.Add(t);
            }
            per.Dispose();
        }
        /// <summary>
        /// Builds the whole block in a temporary buffer first, because its total length has to be
        /// written before its contents.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer per = PartnerBuffer.MakeAPartnerBuffer();
            //set head
            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(headSize);
            // Version 1 and the image count fill the start of the fixed-size header.
            head.WriteInt(1);
            head.WriteInt(images.Count);
            per.WritePartnerBuffer(head);
            head.Dispose();

            foreach (var item in images)
            {
                item.Write(per, et);
            }

            //set total
            write.WriteInt((int)per.Length);
            write.WritePartnerBuffer(per);
            per.Dispose();
        }

        /// <summary>
        /// Replaces the current images; each converted image is stamped with the given system,
        /// since FromNeo7Image does not set it.
        /// </summary>
        public void FromNeo7ImageManager(neo7ImageManager imgMng, DataSystemEnum sys)
        {
            images.Clear();
            foreach (var item in imgMng.images)
            {
                var t = new neoXImage();
                t.FromNeo7Image(item);
                images.Add(t);
                t.system = sys;
            }
        }

        /// <summary>
        /// Only id, caption, width, height and the pixels go across; type, linkNo, system and
        /// departmentId are not part of the neo7 result.
        /// </summary>
        public neo7ImageManager ToNeo7ImageManager()
        {
            var t = new neo7ImageManager();
            foreach (var item in images)
            {
                t.images.Add(item.ToNeo7Image());
            }
            return t;
        }
    }
    public class neoXImage
    {
        /// <summary>
        /// 图片描述头信息
        /// </summary>
        public const int headerSize = 128;

        /// <summary>
        /// 图片ID
        /// </summary>
        public int id = 0;
        /// <summary>
        /// 图片标题
        /// </summary>
        public string caption = "";
        /// <summary>
        /// 宽度
        /// </summary>
        public short width = 0;
        /// <summary>
        /// 高度
        /// </summary>
        public short height = 0;

        /// <summary>
        /// 图片类型
        /// </summary>
        public int type = (int)ImageType.Image;
        /// <summary>
        /// 分类id
        /// </summary>
        public int linkNo = 0;
        /// <summary>
        /// 数据类型
        /// </summary>
        public DataSystemEnum system = DataSystemEnum.None;
        /// <summary>
        /// 部署ID
        /// </summary>
        public int departmentId = 0;
        /// <summary>
        /// PNG 数据
        /// </summary>
        public byte[] bmpData = new byte[0];

        /// <summary>
        /// Writes an int length, a header padded to headerSize, then the image data; the bmpData
        /// field itself is not changed.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            // 4 extra bytes hold the length int that begins the header.
            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(headerSize + 4);
            byte[] data = this.bmpData;

            // For these five types the PNG in memory is decoded and saved as bitmap bytes, which
            // Read rebuilds using width and height.
            if (this.type == (int)ImageType.Pic || this.type == (int)ImageType.Person || this.type == (int)ImageType.Image || this.type == (int)ImageType.Mark || this.type == (int?)ImageType.DipCode)
            {
                Bitmap img = ImageTransfer.GetBmpFromPngData(data);
                data = ImageTransfer.GetBytes(img);
            }


            // JPEG-type data is decoded with SkiaSharp and re-encoded as WebP at quality 75; on
            // any exception the catch leaves data as the original bytes.
            if (this.type == (int?)ImageType.ImageJpg)
            {
                MemoryStream ms = new MemoryStream(data);
                ms.Position = 0;
                try
                {
                    Image img = Image.FromStream(ms);
                    // The stream is rewound because Image.FromStream has already moved its
                    // position.
                    ms.Position = 0;
                    var oBmp = SkiaSharp.SKBitmap.Decode(ms);

                    using (SKImage sKImage = SKImage.FromBitmap(oBmp))
                    {
                        using (SKData sKData = sKImage.Encode(SKEncodedImageFormat.Webp, 75))
                        {
                            using (MemoryStream tmpStream = new MemoryStream())
                            {
                                sKData.SaveTo(tmpStream);
                                tmpStream.Position = 0;
                                data = tmpStream.ToArray();
                            }
                        }
                    }
                    ms.Dispose();
                    oBmp.Dispose();
                }
                catch
                {

                }
            }
            // Example: 1000 data bytes give 1000 + 128 + 4 = 1132, counting the length field
            // itself.
            head.WriteInt(data.Length + headerSize + 4);
            head.WriteInt(id);
            // The caption takes a fixed 32-byte field in the encoding given by et.
            head.WriteString(caption, et, 32);
            head.WriteShort(width);
            head.WriteShort(height);
            head.WriteInt(type);
            head.WriteInt(linkNo);
            head.WriteInt((int)system);
            head.WriteInt(departmentId);

            write.WritePartnerBuffer(head);
            head.Dispose();
            write.WriteByteArray(data, false);
        }

        /// <summary>
        /// Mirror of Write: the fields must be read in the same order and sizes they were written
        /// in.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            var length = read.ReadInt();
            // Example: a stored 1132 becomes 1128, since the 4-byte length has already been read;
            // 128 of that is header and 1000 is data.
            length = length - 4;
            PartnerBuffer per = PartnerBuffer.MakeAPartnerBuffer(read, length, false);

            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(per, headerSize, false);
            id = head.ReadInt();
            caption = head.ReadString(et, 32);
            width = head.ReadShort();
            height = head.ReadShort();
            type = head.ReadInt();
            linkNo = head.ReadInt();
            system = (DataSystemEnum)head.ReadInt();
            departmentId = head.ReadInt();

            head.Dispose();
            // Everything after the header in this block is image data.
            bmpData = per.ReadByteArrayToTail();

            // Same five types as Write: the bitmap bytes are turned back into PNG using the width
            // and height from the header. ImageJpg data stays as stored, which is WebP if the
            // encoding worked.
            if (this.type == (int)ImageType.Pic || this.type == (int)ImageType.Person || this.type == (int)ImageType.Image || this.type == (int)ImageType.Mark || this.type == (int?)ImageType.DipCode)
            {
                Bitmap img = ImageTransfer.BuildBmp(bmpData, width, height);
                bmpData = ImageTransfer.GetPngDataFromImage(img);
            }


            per.Dispose();
        }

        /// <summary>
        /// Compares every field and then the image data byte by byte; arrays of different lengths
        /// fail before the loop.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;
            var t = obj as neoXImage;
            if (t == null)
                return false;
            if (t.id != this.id)
                return false;
            if (t.caption != this.caption)
                return false;
            if (t.width != this.width)
                return false;
            if (t.height != this.height)
                return false;
            if (t.type != this.type)
                return false;
            if (t.system != this.system)
                return false;
            if (t.linkNo != this.linkNo)
                return false;
            if (t.departmentId != this.departmentId)
                return false;
            if (t.bmpData.Length != this.bmpData.Length)
                return false;
            for (int i = 0; i < this.bmpData.Length; i++)
            {
                if (this.bmpData[i] != t.bmpData[i])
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
            return string.Format("{0}({1} - {2}): {3} - {4}", caption, id, type, width, height);
        }

        /// <summary>
        /// Makes a new array for the image data, so the copy and the source never share a buffer.
        /// </summary>
        public void CopyTo(neoXImage img)
        {
            img.id = id;
            img.caption = caption;
            img.width = width;
            img.height = height;
            img.type = type;
            img.system = system;
            img.linkNo = linkNo;
            img.departmentId = departmentId;
            img.bmpData = new byte[bmpData.Length];
            Array.Copy(bmpData, img.bmpData, bmpData.Length);
        }

        public neoXImage Copy()
        {
            var t = new neoXImage();
            CopyTo(t);
            return t;
        }
        /// <summary>
        /// Example: 500 gives Mark, 15000 gives Image, 20500 gives TeltavikMark, 21500 gives
        /// TeltavikImage and 22500 gives TeltavikPop; 0, negative ids and ids above 23000 fall back
        /// to Image.
        /// </summary>
        public static ImageType GetImageTypeFromNeo7Image(int id)
        {
            if (id > 0 && id <= 10000)
            {
                return ImageType.Mark;
            }
            else if (id > 10000 && id <= 20000)
            {
                return ImageType.Image;
            }
            else if (id >= 20001 && id <= 21000)
            {
                return ImageType.TeltavikMark;
            }
            else if (id >= 21001 && id <= 22000)
            {
                return ImageType.TeltavikImage;
            }
            else if (id >= 22001 && id <= 23000)
            {
                return ImageType.TeltavikPop;
            }
            return ImageType.Image;
        }

        public void FromNeo7Image(neo7Image img)
        {
            // The short cast makes ids above 32767 negative, and such ids then map to Image below.
            id = (short)img.id;
            caption = img.caption;
            width = (short)img.width;
            height = (short)img.height;
            // The type is chosen from the converted id, not from any type stored in the neo7
            // image.
            type = (byte)GetImageTypeFromNeo7Image(id);
            // Copies the neo7 pixels, then builds a bitmap from width and height and keeps it as
            // PNG, matching what Read produces for bitmap types.
            bmpData = new byte[img.bmpData.Length];
            Array.Copy(img.bmpData, bmpData, img.bmpData.Length);

            Bitmap bmp = ImageTransfer.BuildBmp(bmpData, width, height);
            bmpData = ImageTransfer.GetPngDataFromImage(bmp);
            bmp.Dispose();
        }

        /// <summary>
        /// Always marks the result black and white, and turns the PNG back into bitmap bytes the
        /// way Write does.
        /// </summary>
        public neo7Image ToNeo7Image()
        {
            var t = new neo7Image();
            // The ushort casts wrap negative values, so a short of -1 becomes 65535.
            t.id = (ushort)id;
            t.caption = caption;
            t.width = (ushort)width;
            t.height = (ushort)height;
            t.colorType = ImageColorType.BlackWhite;
            var data = ImageTransfer.GetBmpFromPngData(bmpData);
            t.bmpData = ImageTransfer.GetBytes(data);
            data.Dispose();
            return t;
        }
    }
}
