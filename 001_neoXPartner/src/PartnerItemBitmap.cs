/*
 * Holds its own copy of a Bitmap, which it disposes and clears on Dispose so IsZero then reports
 * empty; Copy and the constructor clone, so wrappers never share one image.
 */
using System;
using System.Drawing;

namespace neoXPartner
{
    public class PartnerItemBitmap : IDisposable
    {
        public System.Drawing.Bitmap bmp = null;
        private bool isTransparent = false;
        private bool isDisposed = false;
        /// <summary>
        /// Clones the argument so the caller keeps its own bitmap; null leaves the wrapper empty.
        /// </summary>
        public PartnerItemBitmap(System.Drawing.Bitmap bmp=null)
        {
            if (bmp == null) return;
            this.bmp = (System.Drawing.Bitmap)bmp.Clone();
        }

        public PartnerItemBitmap Copy()
        {
            PartnerItemBitmap b = new PartnerItemBitmap();
            if (bmp != null)
            {
                b.bmp = (Bitmap)bmp.Clone();
            }
            b.isTransparent = this.isTransparent;
            return b;
        }

        public void MakeTransparentWhite()
        {
            if (bmp == null) return;
            // The flag keeps white from being made transparent twice, and Copy carries it over.
            if (isTransparent) return;
            bmp.MakeTransparent(Color.White);
            isTransparent = true;
        }

        public bool IsZero()
        {
            return (bmp == null || isDisposed == true);
        }
        public void Dispose()
        {
            if (isDisposed == false)
            {
                isDisposed = true;
                if (bmp != null)
                {
                    bmp.Dispose();
                    bmp = null;
                }
            }
        }

        /// <summary>
        /// Disposes the old bitmap only after the converted one exists, then swaps it in.
        /// </summary>
        public void ConvertGray()
        {
            Bitmap q = ImageTransfer.ConvertImage(bmp, Color.LightGray);
            bmp.Dispose();
            bmp = q;
        }
    }
}
