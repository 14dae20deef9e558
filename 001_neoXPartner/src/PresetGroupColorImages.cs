/*
 * Builds 16×16 color swatches for tree nodes and caches them by ARGB value, so each distinct
 * color's bitmap is created once and then reused.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace neoXPartner
{
    /// <summary>
    /// プリセット群ツリーのノードに表示する色見本イメージを色ごとに作成して保持する
    /// </summary>
    public class PresetGroupColorImages
    {
        private readonly Dictionary<int, Image> images = new Dictionary<int, Image>();

        public Image GetImage(Color color)
        {
            // The ARGB integer is the cache key, so two colors with equal components share one
            // bitmap.
            int key = color.ToArgb();
            Image img;
            if (images.TryGetValue(key, out img)) return img;

            Bitmap bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Brush b = new SolidBrush(color))
            {
                g.Clear(Color.Transparent);
                g.FillRectangle(b, 2, 2, 12, 12);
                g.DrawRectangle(Pens.Gray, 2, 2, 11, 11);
            }
            images[key] = bmp;
            return bmp;
        }
    }
}
