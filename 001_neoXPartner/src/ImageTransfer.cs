/*
 * Converts form images between System.Drawing bitmaps, a packed one-bit-per-pixel layout and PNG
 * bytes. In the packed layout each row takes ceil(width / 8) bytes, the leftmost pixel sits in the
 * highest bit, and a set bit marks a dark pixel. GetBmpDataSizeToPartner gives the packed size,
 * BestTreshold and TrasferBmp fill the packed buffer, and GetBytes builds one with a fixed
 * cut-off. BuildBmp and GetReverse turn packed data back into a bitmap. GetImageSize finds the
 * first and last rows holding opaque pixels, ConvertImage recolours opaque pixels and makes the
 * rest transparent, and the PNG helpers round-trip images through 32-bit ARGB copies.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Image = System.Drawing.Image;
namespace neoXPartner
{
    public static class ImageTransfer
    {
        /// <summary>
        /// Preallocated stream that BuildBmp writes into, instead of a new one, when its Length
        /// already covers the headers and pixels.
        /// </summary>
        static MemoryStream msMe = new MemoryStream(1024 * 1024 * 100);
        public static long GetBmpDataSizeToPartner(Bitmap bmp)
        {
            if (bmp == null)
            {
                throw new ArgumentException(UtilityRes.ImageTransfer_ImageNull);
            }
            // ビットマップデータの取得
            long size = 0;
            // Bytes per row, rounded up: a width of 10 gives 2 bytes, so a 10 by 3 image needs 6
            // bytes.
            long width = (bmp.Width % 8 == 0) ? bmp.Width / 8 : bmp.Width / 8 + 1;
            size += width * bmp.Height;
            return size;
        }

        /// <summary>
        /// Picks a black/white cut-off from the image, packs every pixel darker than it into b, and
        /// returns the cut-off. b must be zeroed and at least GetBmpDataSizeToPartner bytes long,
        /// because bit values are added rather than set.
        /// </summary>
        public static int BestTreshold(Bitmap bmp, byte[] b)
        {
            if (bmp == null)
            {
                throw new ArgumentException(UtilityRes.ImageTransfer_ImageNull);
            }
            // 「適正データ（しきい値決定用データ）」の数を数える配列
            float[] ratio = new float[256];

            byte iMax = 0;
            byte iMin = 255;
            byte iThreshold,
                iAverageL,
                iAverageH;

            // 各画素の輝度の出現率を数える
            for (int y = 0; y <= bmp.Height - 1; y++)
            {
                for (int x = 0; x <= (bmp.Width) - 1; x++)
                {
                    Color dColor = bmp.GetPixel(x, y);
                    // The histogram and the min/max range use only the red channel, while the
                    // packing loop below compares the smallest of R, G and B.
                    byte iBright = dColor.R;
                    ratio[iBright]++;
                    // 輝度の最大値と最小値を比較して、iMaxとiMinを更新する
                    if (iMax < iBright)
                    {
                        iMax = iBright;
                    }
                    if (iMin > iBright)
                    {
                        iMin = iBright;
                    }
                }
            }

            // 判別域値の計算に必要な変数の初期化
            iThreshold = 0;
            byte iT = 0;
            int n = 0;
            // その１
            iT = (byte)((iMax + iMin) / 2);
            // The cut-off starts midway between the darkest and brightest red values. Each pass
            // moves it to the midpoint of the low group's average and the high group's average,
            // until it stops changing or 100 passes have run. For iMin 20 and iMax 220 the first
            // cut-off is 120.
            while (iThreshold != iT && n < 100)
            {
                int iProductL = 0, iSumL = 0, iProductH = 0, iSumH = 0;
                iThreshold = iT;
                // iThreshhold,iProductL,iSumLを求める
                for (int x = iMin; x <= iThreshold; x++)
                {
                    iProductL = iProductL + (int)(ratio[x] * x);
                    iSumL += (int)ratio[x];
                }
                // 平均輝度を計算する
                iAverageL = (byte)(iProductL / iSumL);
                // iProductH,iSumHを求める
                for (int x = iThreshold + 1; x <= iMax - 1; x++)
                {
                    iProductH += (int)(ratio[x] * x);
                    iSumH += (int)ratio[x];
                }
                // The high group runs only up to iMax - 1, so pixels at the maximum value are not
                // counted in it; when the group is empty its average is taken as 255.
                if (iSumH == 0)
                    iAverageH = 255;
                else
                {
                    iAverageH = (byte)(iProductH / iSumH);
                }
                // 新しいiTを求める
                iT = (byte)((iAverageL + iAverageH) / 2);
                n += 1;
            }
            // 転記
            for (int y = 0; y <= bmp.Height - 1; y++)
            {
                for (int x = 0; x <= (bmp.Width) - 1; x++)
                {
                    Color dColor = bmp.GetPixel(x, y);
                    // rgbの最小値を輝度とする
                    int iBright = Math.Min(dColor.R, Math.Min(dColor.B, dColor.G));
                    // A pixel is marked dark when its smallest channel is below the cut-off, so a
                    // pure red (255, 0, 0) counts as dark.
                    if (iBright < iThreshold)
                    {
                        int iWidth = (bmp.Width % 8 == 0) ? bmp.Width / 8 : bmp.Width / 8 + 1;
                        // Pixel x = 10 in row y lands in byte iWidth * y + 1 at bit 5, value 32.
                        // Adding the value gives the same result as setting the bit only while
                        // that bit starts clear.
                        int iBytes = iWidth * y + x / 8;
                        int iBit = 7 - (x % 8);
                        int iVal = (int)Math.Pow(2, iBit);
                        b[iBytes] = (byte)(b[iBytes] + iVal);
                    }
                    // 存在しないときは変換なし
                }
            }
            return iThreshold;
        }

        /// <summary>
        /// Packs pixels the same way as the end of BestTreshold, but with a cut-off the caller
        /// supplies; b must likewise start zeroed.
        /// </summary>
        public static void TrasferBmp(Bitmap bmp, int threshold, byte[] b)
        {
            if (bmp == null)
            {
                throw new ArgumentException(UtilityRes.ImageTransfer_ImageNull);
            }
            for (int y = 0; y <= bmp.Height - 1; y++)
            {
                for (int x = 0; x <= (bmp.Width) - 1; x++)
                {
                    Color dColor = bmp.GetPixel(x, y);
                    // rgbの最小値を輝度とする
                    int iBright = Math.Min(dColor.R, Math.Min(dColor.B, dColor.G));
                    if (iBright < threshold)
                    {
                        int iWidth = (bmp.Width % 8 == 0) ? bmp.Width / 8 : bmp.Width / 8 + 1;
                        int iBytes = iWidth * y + x / 8;
                        int iBit = 7 - (x % 8);
                        int iVal = (int)Math.Pow(2, iBit);
                        b[iBytes] = (byte)(b[iBytes] + iVal);
                    }
                    // 存在しないときは変換なし
                }
            }
        }

        /// <summary>
        /// Builds a 32-bit uncompressed BMP in memory from packed bits and loads it as a Bitmap;
        /// set bits become black pixels and clear bits white.
        /// </summary>
        public static Bitmap BuildBmp(byte[] b, int width, int height)
        {
            // Pixel bytes only: four per pixel with no row padding, since 32-bit rows are always a
            // multiple of four bytes. The headers take 54 bytes more.
            int fileSize = width * height * 4;

            Bitmap bn;

            MemoryStream ms = msMe;
            bool b1 = false;
            // A temporary stream is used when msMe is too short, and it is closed at the end; msMe
            // itself is kept.
            if (fileSize + 54 > msMe.Length)
            {
                ms = new MemoryStream(fileSize + 54);
                b1 = true;
            }
            ms.Position = 0;
            ms.Flush();

            ms.WriteByte(0x42);// B
            ms.WriteByte(0x4D);// M
            // ビット幅＋RGB4バイト(ビットマップイメージ形式)×高さ＋ヘッダー
            int tempSizeValue = fileSize + 54;
            // Total file size, little-endian, after the BM signature. The four reserved bytes
            // follow, then the pixel data offset 54 and the info header size 40.
            ms.WriteByte((byte)(tempSizeValue & 0xFF));
            ms.WriteByte((byte)((tempSizeValue >> 8) & 0xFF));
            ms.WriteByte((byte)((tempSizeValue >> 16) & 0xFF));
            ms.WriteByte((byte)((tempSizeValue >> 24) & 0xFF));
            byte[] pad = new byte[4];
            ms.Write(pad, 0, 4);
            ms.WriteByte(54);   // Offset:54
            ms.WriteByte(0);   // Offset:54
            ms.WriteByte(0);   // Offset:54
            ms.WriteByte(0);   // Offset:54
            ms.WriteByte(40);   // Size:40
            ms.WriteByte(0);   // Size:40
            ms.WriteByte(0);   // Size:40
            ms.WriteByte(0);   // Size:40
            // widthが32bit(4byte)で格納
            int tempWidthValue = width;
            ms.WriteByte((byte)(tempWidthValue & 0xFF));          // width
            ms.WriteByte((byte)((tempWidthValue >> 8) & 0xFF));     // width
            ms.WriteByte((byte)((tempWidthValue >> 16) & 0xFF));    // width
            ms.WriteByte((byte)((tempWidthValue >> 24) & 0xFF));    // width
            // height32bit(4byte)で格納
            int tempHeightValue = height;
            ms.WriteByte((byte)(tempHeightValue & 0xFF));          // height
            ms.WriteByte((byte)((tempHeightValue >> 8) & 0xFF));     // height
            ms.WriteByte((byte)((tempHeightValue >> 16) & 0xFF));    // height
            ms.WriteByte((byte)((tempHeightValue >> 24) & 0xFF));    // height

            // The plane count must be 1; 32 bits per pixel stores blue, green, red and one unused
            // byte.
            ms.WriteByte(0x01); // 1 plane
            ms.WriteByte(0x00); // 1 plane
            ms.WriteByte(32);   // 8 bits * 4(rgb + reserved)
            ms.WriteByte(0);    // 8 bits * 4(rgb + reserved)
            // These eight zero bytes are the compression field (0 means uncompressed) and the
            // image size field, which may be 0 for uncompressed data. The sixteen zero bytes after
            // them fill the two resolution fields and the two palette counts, bringing the header
            // to 54 bytes.
            ms.Write(pad, 0, 4);// no compression
            ms.Write(pad, 0, 4);// no compression

            // フォーマット調整用
            for (int i = 0; i < 16; i++)
            {
                ms.WriteByte(0);
            }
            // zero writes a black pixel and dot a white one.
            byte[] zero = new byte[4];
            byte[] dot = new byte[] { 0xff, 0xff, 0xff, 0xff };
            // A positive height in the header means BMP rows run bottom-up, so rows are written
            // from the last packed row to the first.
            for (int i = height - 1; i >= 0; i--)
            {
                for (int j = 0; j < width; j++)
                {
                    int iWidth = (width % 8 == 0) ? width / 8 : width / 8 + 1;
                    int iBytes = iWidth * (i) + j / 8;
                    int iBit = 7 - (j % 8);
                    int iVal = (int)Math.Pow(2, iBit);
                    // A clear bit becomes white and a set bit black, matching the rule that the
                    // packers set bits for dark pixels.
                    if ((b[iBytes] & iVal) == 0)
                    {
                        ms.Write(dot, 0, 4);
                    }
                    else
                    {
                        ms.Write(zero, 0, 4);
                    }
                }
            }
            // Copying into a new Bitmap lets the result outlive the stream; an image loaded by
            // GDI+ otherwise needs its stream kept open for its lifetime.
            using (Image tmp = Image.FromStream(ms))
            {
                bn = new Bitmap(tmp);
            }

            if (b1)
            {
                ms.Close();
                ms = null;
            }
            return bn;

        }

        /// <summary>
        /// Inverts every byte of a copy, so dark and light swap, then builds the bitmap from the
        /// copy; b itself is unchanged.
        /// </summary>
        public static Bitmap GetReverse(byte[] b, int width, int height)
        {
            byte[] bi = new byte[b.Length];
            // 反転用のデータを作成
            b.CopyTo(bi, 0);
            for (int i = 0; i < b.Length; i++)
            {
                bi[i] = (byte)(~bi[i]);
            }
            return BuildBmp(bi, width, height);
        }
        /// <summary> 赤インクを見て帳票の上下の余白を見つける ＨＭ４０だけでは機能しない </summary>

        public static void GetImageSize(Bitmap bmp, out int topMargin, out int bottomMargin)
        {
            if (bmp == null)
            {
                throw new ArgumentException(UtilityRes.ImageTransfer_ImageNull);
            }
            // Reads the pixels as 32-bit ARGB: each pixel is four bytes in blue, green, red, alpha
            // order, and rows have no padding. The index row * width * 4 + x * 4 + 3 is therefore
            // the alpha byte.
            BitmapData bmpData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            IntPtr ptr = bmpData.Scan0;
            int bytes = bmp.Width * bmp.Height * 4;
            byte[] pixelValues = new byte[bytes];
            System.Runtime.InteropServices.Marshal.Copy(ptr, pixelValues, 0, bytes);
            int TopMargin = 0;

            // The first row from the top with any alpha above 0x80 gives topMargin; if no row
            // qualifies, both margins stay at their starting value of 0.
            for (int counter = 0; counter < bmp.Height; counter++)
            {
                bool f = false;
                for (int x = 0; x < bmp.Width; x++)
                {
                    int ind = counter * bmp.Width * 4 + x * 4 + 3;
                    if (pixelValues[ind] > 0x80)
                    {
                        f = true;
                        break;
                    }
                }
                if (f == true)
                {
                    TopMargin = counter;
                    break;
                }
            }
            int BottomMargin = 0;
            for (int counter = bmp.Height - 1; counter >= 0; counter--)
            {
                bool f = false;
                for (int x = 0; x < bmp.Width; x++)
                {
                    int ind = counter * bmp.Width * 4 + x * 4 + 3;
                    if (pixelValues[ind] > 0x80)
                    {
                        f = true;
                        break;
                    }
                }
                if (f == true)
                {
                    BottomMargin = counter;
                    break;
                }
            }
            topMargin = TopMargin;
            // bottomMargin counts from the bottom of the image: with height 100 and the last
            // opaque row at 89, it is 100 - 89 + 1 = 12. With no opaque row it becomes height + 1.
            bottomMargin = bmp.Height - BottomMargin + 1;
            bmp.UnlockBits(bmpData);
        }
        /// <summary> 帳票データのバイト配列を取得 </summary>
        /// <param name="bmp">Bitmap</param>
        public static byte[] GetBytes(Bitmap bmp)
        {
            if (bmp == null)
            {
                throw new ArgumentException(UtilityRes.ImageTransfer_ImageNull);
            }
            // Redraws into 24-bit RGB so that every source format is read the same way; rows in
            // the locked data are Stride bytes apart, which may include padding.
            Bitmap bnew = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format24bppRgb);
            Graphics g = Graphics.FromImage(bnew);
            g.DrawImage(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height), new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
            g.Dispose();
            BitmapData data = bnew.LockBits(new Rectangle(0, 0, bnew.Width, bnew.Height), 
                ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            IntPtr ptr = data.Scan0;
            int bytes = data.Stride * bnew.Height;
            byte[] I = new byte[bytes];
            System.Runtime.InteropServices.Marshal.Copy(ptr, I, 0, bytes);
            List<byte> B = new List<byte>();
            int count = 0;


            byte d = 0;

            for (int l = 0; l < bnew.Height; ++l)
            {
                // Each row gets (Width + 7) / 8 bytes, the same row width as the other packers. A
                // byte is stored when eight bits have been gathered or at the row's last pixel.
                byte[] OneLine = new byte[(bnew.Width + 7) / 8];
                int y = 0;
                d = 0;
                for (int x = 0; x < bnew.Width; ++x)
                {
                    // I[i] is the first byte of the pixel, which in 24-bit data is the blue
                    // channel. Values below 125 count as dark and set a bit, most significant bit
                    // first.
                    int i = l * data.Stride + x * 3;
                    if (count > 7)
                    {
                        count = 0;
                        OneLine[y] = d; ++y;
                        d = 0;

                        if (x == bnew.Width - 1)
                        {
                            break;
                        }
                        if (I[i] < 125)
                        {
                            d += (byte)(1 << (7 - count));
                        }
                        count += 1;
                    }
                    else
                    {
                        if (I[i] < 125)
                        {
                            d += (byte)(1 << (7 - count));
                        }
                        count += 1;
                    }
                    if (x == bnew.Width - 1)
                    {
                        OneLine[y] = d; ++y;
                        d = 0;
                        count = 0;
                    }
                }
                B.AddRange(OneLine);
            }
            bnew.UnlockBits(data);
            bnew.Dispose();
            return B.ToArray();
        }

        /// <summary> 全白の所を透明にしＰＮＧ化 </summary>
        /// <param name="c">クリアにする色</param>
        public static Bitmap ConvertImage(Bitmap bmp, Color c)
        {
            if (bmp == null)
            {
                throw new ArgumentException(UtilityRes.ImageTransfer_ImageNull);
            }
            Bitmap bmpNew = null;
            // 32bit作成
            bmpNew = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(bmpNew);
            g.FillRectangle(Brushes.White, new Rectangle(0, 0, bmpNew.Width, bmpNew.Height));
            g.Dispose();
            BitmapData newBmpData = bmpNew.LockBits(new Rectangle(0, 0, bmpNew.Width, bmpNew.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            BitmapData oldBmpData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            IntPtr newScan0 = newBmpData.Scan0;
            IntPtr oldScan0 = oldBmpData.Scan0;
            // Assumes rows of exactly width * 4 bytes, which holds for 32-bit ARGB, so one byte
            // offset addresses the same pixel in both images.
            int bytes = bmpNew.Width * bmpNew.Height * 4;
            byte[] pixelValues = new byte[bytes];
            System.Runtime.InteropServices.Marshal.Copy(oldScan0, pixelValues, 0, bytes);
            // 白以外の文字を修正 アルファが0なら透明
            byte[] cols = new byte[3];
            int A;
            // 4byteずつカウント
            for (int counter = 0; counter < bytes; counter += 4)
            {
                A = pixelValues[counter + 3];
                if (A > 0x7F)
                {
                    cols[0] = c.R;
                    cols[1] = c.G;
                    cols[2] = c.B;
                    // Writes the bytes in blue, green, red order; the alpha byte keeps the 255
                    // left by the white fill.
                    Marshal.WriteByte(newScan0, counter, cols[2]);
                    Marshal.WriteByte(newScan0, counter + 1, cols[1]);
                    Marshal.WriteByte(newScan0, counter + 2, cols[0]);
                }
            }
            bmpNew.UnlockBits(newBmpData);
            bmp.UnlockBits(oldBmpData);
            bmpNew.MakeTransparent(Color.White);
            return bmpNew;
        }
        /// <summary> ＰＮＧイメージの取得 </summary>
        /// <param name="bmp">Bitmap</param>
        public static byte[] GetPngDataFromImage(Image bmp)
        {
            // A null image gives an empty array rather than an exception.
            if (bmp == null)
                return new byte[0];
            // Redrawing into 32-bit ARGB makes the PNG carry an alpha channel, whatever the source
            // format.
            Bitmap bmpNew = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(bmpNew);
            g.DrawImage(bmp, new Rectangle(0, 0, bmpNew.Width, bmpNew.Height), new Rectangle(0, 0, bmpNew.Width, bmpNew.Height), GraphicsUnit.Pixel);
            g.Dispose();
            MemoryStream memoryStream = new MemoryStream();
            bmpNew.Save(memoryStream, ImageFormat.Png);
            bmpNew.Dispose();
            return memoryStream.ToArray();
        }

        /// <summary> ＰＮＧイメージの復元 </summary>
        /// <param name="data">ＰＮＧデータ</param>
        public static Bitmap GetBmpFromPngData(byte[] data)
        {
            Image img = null;
            try
            {
                // GDI+ is tried first. On any exception the data is decoded with SkiaSharp,
                // re-encoded as PNG and loaded through GDI+ again.
                Image tImg = System.Drawing.Image.FromStream(new MemoryStream(data));
                img = tImg;

            }
            catch
            {
                SkiaSharp.SKBitmap map = SkiaSharp.SKBitmap.Decode(data);
                using (SkiaSharp.SKImage tImg = SkiaSharp.SKImage.FromBitmap(map))
                {
                    using (var d = tImg.Encode(SkiaSharp.SKEncodedImageFormat.Png, 100))
                    {
                        using (var s = new MemoryStream())
                        {
                            d.SaveTo(s);
                            s.Position = 0;
                            using (Image tmp = Image.FromStream(s))
                            {
                                img = new Bitmap(tmp);
                            }
                        }
                    }
                }
                map.Dispose();
            }
            // The final copy into a new 32-bit ARGB bitmap frees the result from the stream the
            // image was read from, so img can be disposed.
            Bitmap tBmp = new Bitmap(img.Width, img.Height, PixelFormat.Format32bppArgb);
            Graphics tGraph = Graphics.FromImage(tBmp);
            tGraph.DrawImage(img, new Rectangle(0, 0, img.Width, img.Height), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
            tGraph.Dispose();
            img.Dispose();
            return tBmp;
        }
    }
}
