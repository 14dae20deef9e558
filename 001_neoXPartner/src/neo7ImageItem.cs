/*
 * Describes an image field on a layout as the shared item header plus a horizontal ratio, a
 * vertical ratio and an image type. On the wire these are three single bytes after the header,
 * followed by a 109-byte tail. Comparison and copying cover the same three fields.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// 图形数据项
    /// </summary>
    public class neo7ImageItem : neo7ItemBase
    {
        public ImageType imageType = ImageType.Image;
        public byte horRatio;
        public byte verRatio;

        /// <summary>
        /// The byte order is horRatio, verRatio, then imageType, which differs from the declaration
        /// order. Read must match it. imageType is stored in one byte, so any enum value must fit
        /// in 0–255.
        /// </summary>
        public override void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
            base.Write(buffer, et);
            buffer.WriteByte(horRatio);
            buffer.WriteByte(verRatio);
            buffer.WriteByte((byte)imageType);
            buffer.WriteReverse(109);
        }

        public override void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
            base.Read(buffer, et);
            horRatio = buffer.ReadByte();
            verRatio = buffer.ReadByte();
            imageType = (ImageType)buffer.ReadByte();
            buffer.ReadByteArray(109);
        }

        /// <summary>
        /// The base check first compares the whole shared header. Only then are the three image
        /// fields compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;
            neo7ImageItem item = obj as neo7ImageItem;
            if (item == null) return false;
            if (item.horRatio != horRatio) return false;
            if (item.verRatio != verRatio) return false;
            if (item.imageType != imageType) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void CopyTo(neo7ImageItem img)
        {
            base.CopyTo(img);
            img.horRatio = horRatio;
            img.verRatio = verRatio;
            img.imageType = imageType;
        }

        public override neo7ItemBase Copy()
        {
            neo7ImageItem re = new neo7ImageItem();
            this.CopyTo(re);
            return re;
        }
    }
}
