/*
 * Holds one image entry made of a fixed 64-byte index record and a separately stored data block.
 * ReadIndex and WriteIndex handle the record, and ReadData and WriteData handle the data block,
 * whose length comes from the size field. So the index must be read, or size set, before the data.
 * CopyTo copies the bytes into a new array, Equals compares every field and each data byte, and
 * Dispose drops the data array.
 */
using neoXPartner;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;

namespace neoXPartner
{
    // 画像用データ
    public class neo7ViewImage : IDisposable
    {
        /// <summary>
        /// Fixed length of the index record built by WriteIndex and parsed by ReadIndex.
        /// </summary>
        public const int headerSize = 64;

        public uint linkNo = 0;                   //!< 画像登録番号(入稿データ共有先番号)
        public string caption = "";                //!< 管理名称
        public uint offset = 0;                   //!< イメージ格納 先頭アドレスオフセット
        public uint size = 0;                     //!< 登録データサイズ（単位：バイト）
        public ushort width = 0;                  //!< 幅(ピクセル)
        public ushort height = 0;                 //!< 高さ(ピクセル)
        /// <summary>
        /// Defaults to 1, while the other numeric fields default to 0.
        /// </summary>
        public byte groupId = 1;                  //!< グループ番号
        public byte usage = 0x00;                 //!< 用途フラグ
        public byte colorType = 0x00;             //!< 色タイプ
        public bool isLz77 = false;               //!< 圧縮フラグ
        public uint id = 0;                       //!< ID番号(ID指定モードで使用)(!の後の数字です)
        /// <summary>
        /// Starts as an empty array, so Copy and Equals work on a fresh instance.
        /// </summary>
        public byte[] bmpData = new byte[0];      //!< 実データ

        /// <summary>
        /// Set by the first Dispose call so that later calls return at once.
        /// </summary>
        private bool isDisposed = false;

        public void CopyTo(neo7ViewImage img)
        {
            img.linkNo = linkNo;
            img.caption = caption;
            img.offset = offset;
            img.size = size;
            img.width = width;
            img.height = height;
            img.groupId = groupId;
            img.usage = usage;
            img.colorType = colorType;
            img.isLz77 = isLz77;
            img.id = id;
            // A new array is allocated, so the copy and the source never share image bytes.
            img.bmpData = new byte[bmpData.Length];
            bmpData.CopyTo(img.bmpData, 0);
        }
        public neo7ViewImage Copy()
        {
            neo7ViewImage image = new neo7ViewImage();
            CopyTo(image);
            return image;
        }
        public override bool Equals(object obj)
        {
            // 参照
            if (base.Equals(obj)) return true;

            neo7ViewImage image = obj as neo7ViewImage;
            if (image == null) return false;

            if (image.linkNo != linkNo) return false;
            if (image.caption != caption) return false;
            if (image.offset != offset) return false;
            if (image.size != size) return false;
            if (image.groupId != groupId) return false;
            if (image.usage != usage) return false;
            if (image.colorType != colorType) return false;
            if (image.width != width) return false;
            if (image.height != height) return false;
            if (image.isLz77 != isLz77) return false;
            if (image.id != id) return false;
            // Lengths are compared first, so the byte loop below cannot index past the end of the
            // other array.
            if (image.bmpData.Length != bmpData.Length) return false;
            for (int i = 0; i < bmpData.Length; i++)
            {
                if (bmpData[i] != image.bmpData[i]) return false;
            }

            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override string ToString()
        {
            return $"{caption}({linkNo}) {width} - {height}";
        }

        public void WriteIndex(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer index = PartnerBuffer.MakeAPartnerBuffer(headerSize);
            index.WriteUint(linkNo);
            // The caption is encoded through et with a length argument of 32. ReadIndex must use
            // the same argument to keep later fields in place.
            index.WriteString(caption, et, 32);
            index.WriteUint(offset);
            index.WriteUint(size);
            index.WriteUshort(width);
            index.WriteUshort(height);
            index.WriteByte(groupId);
            index.WriteByte(usage);
            index.WriteByte(colorType);
            index.WriteBool(isLz77);
            index.WriteUint(id);
            write.WritePartnerBuffer(index);
            index.Dispose();
        }
        public void ReadIndex(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer index = PartnerBuffer.MakeAPartnerBuffer(read, headerSize, false);
            linkNo = index.ReadUint();
            caption = index.ReadString(et, 32);
            offset = index.ReadUint();
            size = index.ReadUint();
            width = index.ReadUshort();
            height = index.ReadUshort();
            groupId = index.ReadByte();
            usage = index.ReadByte();
            colorType = index.ReadByte();
            isLz77 = index.ReadBool();
            id = index.ReadUint();
            index.Dispose();
        }
        /// <summary>
        /// Builds a block whose length is the size field, not bmpData.Length, fills it from bmpData
        /// and appends it to write.
        /// </summary>
        public void WriteData(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer data = PartnerBuffer.MakeAPartnerBuffer(size);
            data.WriteByteArray(bmpData, false);
            write.WritePartnerBuffer(data);
            data.Dispose();
        }
        /// <summary>
        /// Needs size already set, normally by ReadIndex. Every byte of the size-long block becomes
        /// the new bmpData.
        /// </summary>
        public void ReadData(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer data = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            bmpData = data.ReadByteArrayToTail();
            data.Dispose();
        }

        /// <summary>
        /// After Dispose, bmpData is null, so CopyTo and Equals throw NullReferenceException on
        /// this instance; ReadData assigns a new array.
        /// </summary>
        public void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;

            bmpData = null;
        }
    }
}
