/*
 * Builds small bitmaps for the decoration ring display on first request and caches them for reuse:
 * one image per character and colour, a blue background tile, a range line and up and down arrows.
 * GetInstance hands out one shared instance, so through it each image is drawn once and the same
 * object comes back on later calls. Callers share these images, so disposing one would break every
 * later call that returns it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace neoXPartner
{
    /// <summary>
    /// 装飾リング表示用のイメージ（数字、背景、範囲線、上下矢印）を作成して保持する
    /// </summary>
    public class NumberImages
    {
        private static NumberImages instance = null;

        /// <summary>
        /// Keyed by the character, an underscore and the colour's enum name, so each pair is drawn
        /// only once.
        /// </summary>
        private readonly Dictionary<string, Image> numbers = new Dictionary<string, Image>();
        private readonly Font font = new Font("Ms Gothic", 28, FontStyle.Bold);
        private Image blueBackground = null;
        private Image region = null;
        private Image up = null;
        private Image down = null;

        public static NumberImages GetInstance()
        {
            if (instance == null)
            {
                instance = new NumberImages();
            }
            return instance;
        }

        /// <summary>
        /// 白地に指定色で 1 文字を描いたイメージ（呼び出し側で白を透過にする）
        /// </summary>
        public Image GetNumberImage(char ch, NumberColor color)
        {
            string key = ch.ToString() + "_" + color.ToString();
            Image img;
            if (numbers.TryGetValue(key, out img)) return img;

            Size size;
            // The 1x1 scratch bitmap only provides a Graphics for measuring; the text size,
            // rounded up, sets the size of the real bitmap.
            using (Bitmap tmp = new Bitmap(1, 1))
            using (Graphics gm = Graphics.FromImage(tmp))
            {
                size = Size.Ceiling(gm.MeasureString(ch.ToString(), font));
            }
            // Kept at least 1x1 so that a zero measurement still yields a valid bitmap.
            Bitmap bmp = new Bitmap(Math.Max(size.Width, 1), Math.Max(size.Height, 1));
            using (Graphics g = Graphics.FromImage(bmp))
            using (Brush b = new SolidBrush(GetColor(color)))
            {
                // Cleared to white first, so the only non-white pixels are the glyph.
                g.Clear(Color.White);
                g.DrawString(ch.ToString(), font, b, 0, 0);
            }
            numbers[key] = bmp;
            return bmp;
        }

        public Image GetBlueBackground()
        {
            if (blueBackground == null)
            {
                Bitmap bmp = new Bitmap(8, 8);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.LightSkyBlue);
                }
                blueBackground = bmp;
            }
            return blueBackground;
        }

        /// <summary>
        /// 装飾リング範囲の左右の縦線
        /// </summary>
        public Image GetRegion()
        {
            if (region == null)
            {
                Bitmap bmp = new Bitmap(3, 40);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.RoyalBlue);
                }
                region = bmp;
            }
            return region;
        }

        public Image GetUp()
        {
            if (up == null) up = MakeArrow(true);
            return up;
        }

        public Image GetDown()
        {
            if (down == null) down = MakeArrow(false);
            return down;
        }

        private static Image MakeArrow(bool isUp)
        {
            Bitmap bmp = new Bitmap(17, 12);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // Unlike the number images, the arrows get a transparent background. Each triangle
                // spans the full 17x12 area, with its tip at x 8.5, the horizontal centre.
                g.Clear(Color.Transparent);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                PointF[] pts = isUp
                    ? new PointF[] { new PointF(8.5f, 0), new PointF(17, 12), new PointF(0, 12) }
                    : new PointF[] { new PointF(0, 0), new PointF(17, 0), new PointF(8.5f, 12) };
                g.FillPolygon(Brushes.RoyalBlue, pts);
            }
            return bmp;
        }

        private static Color GetColor(NumberColor color)
        {
            // The enum member's name is looked up as a colour name. A name that is not a known
            // colour gives a colour with IsKnownColor false, which falls back to black.
            Color c = Color.FromName(color.ToString());
            return c.IsKnownColor ? c : Color.Black;
        }
    }
}
