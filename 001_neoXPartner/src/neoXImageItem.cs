/*
 * Image element storing horizontal and vertical ratios plus an image kind. Write appends a
 * 256-byte block after the base part: two ratio bytes and then a four-byte integer. Read consumes
 * the same block in the same order. The neo7 conversion narrows the image kind to one byte.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    // 画像アイテムです。
    public class neoXImageItem : neoXItemBase
    {
        //  水平バー比
        public byte horRatio;
        // 垂直バー比
        public byte verRatio;
        // 画像の種類
        public int imageType = 0;

        public neoXImageItem()
        {
            // Sets the base item-kind field so the base class treats this item as an image.
            this.type = ItemType.Image;
        }

        /// <summary>
        /// Copies the base fields, then the three image fields, which are all plain values.
        /// </summary>
        public void CopyTo(neoXImageItem img)
        {
            base.CopyTo(img);

            img.horRatio = this.horRatio;
            img.verRatio = this.verRatio;
            img.imageType = this.imageType;
        }

        public neoXImageItem Copy()
        {
            neoXImageItem ret = new neoXImageItem();
            CopyTo(ret);
            return ret;
        }

        /// <summary>
        /// Requires the base part to match, then compares both ratios and the image kind.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj) == false) return false;

            neoXImageItem img = obj as neoXImageItem;
            if (img == null) return false;

            if (img.horRatio != this.horRatio) return false;
            if (img.verRatio != this.verRatio) return false;
            if (img.imageType != this.imageType) return false;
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

        public override void Write(PartnerBuffer write, EncodeTransfer et)
        {
            base.Write(write, et);
            // The block is 256 bytes, although the fields take only 1 + 1 + 4 bytes.
            PartnerBuffer data = PartnerBuffer.MakeAPartnerBuffer(256);

            data.WriteByte(this.horRatio);
            data.WriteByte(this.verRatio);

            data.WriteInt(this.imageType);
            write.WritePartnerBuffer(data);
            data.Dispose();

        }

        public override void Read(PartnerBuffer read, EncodeTransfer et)
        {

            base.Read(read, et);
            // 256U matches the block length that Write reserves.
            PartnerBuffer text = PartnerBuffer.MakeAPartnerBuffer(read, 256U, false);

            this.horRatio = text.ReadByte();
            this.verRatio = text.ReadByte();

            this.imageType = text.ReadInt();
            text.Dispose();

        }

        // ネオ７クラスを変換する関数
        public void FromNeo7Item(neo7ImageItem img)
        {
            // The cast selects the base-class conversion rather than this overload.
            this.FromNeo7Item((neo7ItemBase)img);
            this.horRatio = img.horRatio;
            this.verRatio = img.verRatio;
            this.imageType = (byte)img.imageType;
        }

        // ネオ７形に戻します。
        public neo7ImageItem ToNeo7Item()
        {
            neo7ImageItem ret = new neo7ImageItem();
            this.ToNeo7Item(ret);
            ret.horRatio = this.horRatio;
            ret.verRatio = this.verRatio;
            // Keeps only the low byte of imageType, so 300 turns into 44 before the enum cast.
            ret.imageType = (ImageType)(byte)this.imageType;
            return ret;
        }
    }
}
