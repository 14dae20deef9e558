/*
 * Serializes, compares and copies a barcode layout item built on neo7ItemBase. The base item block
 * comes first, then the barcode type, number ring and font. Next comes exactly one symbol-settings
 * block chosen by the type, then the additional number ring and reserved bytes. Read reads the
 * type before its switch so that it picks the same block Write emitted.
 */
using System;
using System.Collections.Generic;
using SkiaSharp;

namespace neoXPartner
{
    #region 共通部品

    public class neo7BarcodeItem : neo7ItemBase
    {
        public BarcodeType barType;
        public neo7ItemNumberRing numberRing;
        public neo7ItemFont myFont;
        public neo7ItemBarcode barcode;
        public neo7ItemRSS rss;
        public neo7ItemQR qr;
        public neo7ItemPdf417 pdf;
        public neo7ItemNumberRingAdd numberRingAdd = new neo7ItemNumberRingAdd();

        /// <summary>
        /// Starts as EAN13 with data and print length 13, input-sourced data, font number 3 and
        /// item type Barcode. All four symbol blocks are created, so whichever type is chosen later
        /// already has settings.
        /// </summary>
        public neo7BarcodeItem()
        {
            this.barType = BarcodeType.EAN13;
            this.dataLen = 13;
            this.printLen = this.dataLen;
            this.dataSource = DataSource.Input;
            this.numberRing = new neo7ItemNumberRing();
            this.myFont = new neo7ItemFont();
            this.barcode = new neo7ItemBarcode();
            this.rss = new neo7ItemRSS();
            this.qr = new neo7ItemQR();
            this.pdf = new neo7ItemPdf417();
            this.type = ItemType.Barcode;
            myFont.fontNo = 3;
            caption = "barcode";
        }

        //Set専用
        public override void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
            //親の部品定義値のセット
            base.Write(buffer, et);

            //バーコード部品
            buffer.WriteByte((byte)this.barType);

            //   連番部品定義
            this.numberRing.Write(buffer);

            //フォント設定
            this.myFont.Write(buffer);

            //設定値  バーコード設定↓連番設定↓フォント設定
            switch (this.barType)
            {
                // QR and GS1QR share the QR settings block; any type not listed here uses the
                // generic barcode block.
                case BarcodeType.QR:
                case BarcodeType.GS1QR:
                    this.qr.Write(buffer);
                    break;
                case BarcodeType.RSS:
                    this.rss.Write(buffer);
                    break;
                case BarcodeType.PDF417:
                    this.pdf.Write(buffer);
                    break;
                default:
                    this.barcode.Write(buffer);
                    break;
            }

            //余白
            this.numberRingAdd.Write(buffer);
            // Reserved bytes after the additional number ring; Read skips the same 15.
            buffer.WriteReverse(15);
        }
        //Read専用
        public override void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
            // The base block is read first because Write emitted it first; every later offset
            // depends on its size.
            base.Read(buffer, et);
            this.barType = (BarcodeType)buffer.ReadByte();
            this.numberRing.Read(buffer);
            this.myFont.Read(buffer);

            //設定値  バーコード設定↓連番設定↓フォント設定
            switch (this.barType)
            {
                case BarcodeType.QR:
                case BarcodeType.GS1QR:
                    this.qr.Read(buffer);
                    break;
                case BarcodeType.RSS:
                    this.rss.Read(buffer);
                    break;
                case BarcodeType.PDF417:
                    this.pdf.Read(buffer);
                    break;
                default:
                    this.barcode.Read(buffer);
                    break;
            }

            //余白
            this.numberRingAdd.Read(buffer);
            buffer.ReadByteArray(15, false);
        }

        /// <summary>
        /// This override requires base.Equals to succeed first, then compares every sub-block. That
        /// includes the symbol blocks that Write does not emit for the current barType.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }
            else if (!(obj is neo7BarcodeItem bar))
            {
                return false;
            }
            else if (bar.barType != this.barType)
            {
                return false;
            }
            else if (!bar.numberRing.Equals(this.numberRing))
            {
                return false;
            }
            else if (!bar.barcode.Equals(this.barcode))
            {
                return false;
            }
            else if (!bar.qr.Equals(this.qr))
            {
                return false;
            }
            else if (!bar.rss.Equals(this.rss))
            {
                return false;
            }
            else if (!bar.pdf.Equals(this.pdf))
            {
                return false;
            }
            else if (!bar.myFont.Equals(this.myFont))
            {
                return false;
            }
            else if (!bar.numberRingAdd.Equals(this.numberRingAdd))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Copies the base part, then gives the target fresh copies of every nested block, so no
        /// settings object is shared.
        /// </summary>
        public void CopyTo(neo7BarcodeItem bar)
        {
            base.CopyTo(bar);
            bar.barType = this.barType;
            bar.numberRing = this.numberRing.Copy();
            bar.myFont = this.myFont.Copy();
            bar.qr = this.qr.Copy();
            bar.rss = this.rss.Copy();
            bar.pdf = this.pdf.Copy();
            bar.barcode = this.barcode.Copy();
            bar.numberRingAdd = numberRingAdd.Copy();
        }

        public override neo7ItemBase Copy()
        {
            neo7BarcodeItem bar = new neo7BarcodeItem();

            this.CopyTo(bar);

            return bar;
        }
    }
    #endregion
}
