/*
 * Wraps a neoXLineItem record as a layout item that is a horizontal, vertical or oblique line or a
 * rectangle, defined by its two end points. Paint scales those points by scalePercent and draws
 * the shape. For an oblique line it also caches the four rounded corners in ObliLinePoint, while
 * ObliLinePointF computes the same corners unscaled on demand. Move, Resize and the size hooks
 * edit the short end coordinates in place and then recompute width and height through
 * SetWidthHeight. Copy, Equals and the undo buffer methods extend the base versions with the
 * isOpliqe flag.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace neoXPartner
{
    /// <summary>
    /// 「罫線項目」クラスです（直線、斜線、四角形）。
    /// 
    /// 直線は (x, y) から (endX, endY) まで。水平線は y から下へ、垂直線は x から右へ lineWidth の太さで、
    /// 斜線は両端を結ぶ軸を中心に lineWidth の太さで描く。四角形は (x, y)-(endX, endY) の内側に
    /// lineWidth の枠を描き、内部を fillType で塗る。width、height は両端の差の絶対値。
    /// </summary>
    public class LineItem : LayoutItemBase
    {
        /// <summary>neo10パートナー罫線項目</summary>
        public neoXLineItem item;

        /// <summary>斜線（両端の x、y が共に違ってよい線）かどうか</summary>
        public bool isOpliqe = false;

        /// <summary>
        /// 斜線の四隅（表示座標、最後に描画した倍率）。0、1 が始点側、2、3 が終点側
        /// </summary>
        public Point[] ObliLinePoint = null;

        /// <summary>
        /// 斜線の四隅（レイアウト座標）。並びは ObliLinePoint と同じ
        /// </summary>
        public PointF[] ObliLinePointF
        {
            // Scale 1 gives the corners in layout units. The getter builds a new array on every
            // call and returns null for anything that is not an oblique line.
            get { return GetObliLineCorners(1f); }
        }

        /// <summary>コンストラクタ</summary>
        public LineItem()
        {
            item = new neoXLineItem();
            // itemBase refers to the same record, so edits made through the base class and through
            // item stay in step.
            itemBase = item;
            item.lineWidth = neoXConst.line_LineWidthDefault;
        }

        /// <summary>
        /// 両端の座標から width、height を設定します。
        /// </summary>
        public void SetWidthHeight()
        {
            // The end points may be in either order: with x = 10 and endX = 4, width is 6.
            width = Math.Abs(item.x - item.endX);
            height = Math.Abs(item.y - item.endY);
        }

        private bool IsObliLine()
        {
            // A line is oblique only when both its x and its y differ. A rectangle never counts,
            // even though its ends always differ diagonally.
            return item.lineItemType == LineItemType.Line && item.x != item.endX && item.y != item.endY;
        }

        /// <summary>
        /// 斜線の軸から左右に lineWidth / 2 離れた四隅（scale 倍）。斜線でなければ null
        /// </summary>
        private PointF[] GetObliLineCorners(float scale)
        {
            if (!IsObliLine()) return null;
            // len is never zero here, because IsObliLine rules out ends that share an x or a y.
            float dx = item.endX - item.x;
            float dy = item.endY - item.y;
            float len = (float)Math.Sqrt(dx * dx + dy * dy);
            // (nx, ny) is the unit normal (-dy, dx) times half the width. Example: from (0,0) to
            // (3,4) with lineWidth 10, len is 5, so nx = -4 and ny = 3, and the corners are
            // (-4,3), (4,-3), (-1,7) and (7,1).
            float nx = -dy / len * item.lineWidth / 2f;
            float ny = dx / len * item.lineWidth / 2f;
            return new PointF[]
            {
                new PointF((item.x + nx) * scale, (item.y + ny) * scale),
                new PointF((item.x - nx) * scale, (item.y - ny) * scale),
                new PointF((item.endX + nx) * scale, (item.endY + ny) * scale),
                new PointF((item.endX - nx) * scale, (item.endY - ny) * scale),
            };
        }

        /// <summary>
        /// Any line type not listed falls back to a solid pen.
        /// </summary>
        private static DashStyle GetDashStyle(LineType t)
        {
            switch (t)
            {
                case LineType.Tensen: return DashStyle.Dot;
                case LineType.Hasen: return DashStyle.Dash;
                case LineType.DotDash: return DashStyle.DashDot;
                default: return DashStyle.Solid;
            }
        }

        /// <summary>
        /// Returns a new brush that the caller must dispose, or null when the fill type means no
        /// fill.
        /// </summary>
        private static Brush GetFillBrush(FillType t)
        {
            switch (t)
            {
                case FillType.Dot: return new HatchBrush(HatchStyle.Percent25, Color.Black, Color.White);
                case FillType.Syasen1: return new HatchBrush(HatchStyle.ForwardDiagonal, Color.Black, Color.White);
                case FillType.Syasen2: return new HatchBrush(HatchStyle.BackwardDiagonal, Color.Black, Color.White);
                case FillType.Net: return new HatchBrush(HatchStyle.Cross, Color.Black, Color.White);
                case FillType.Black: return new SolidBrush(Color.Black);
                default: return null;
            }
        }

        /// <summary>罫線項目の描画</summary>
        public override void Paint(Graphics g, float scalePercent, EncodeTransfer et)
        {
            // The percent becomes a factor, so 150 gives s = 1.5. Both the coordinates and the pen
            // width are scaled by it.
            float s = scalePercent / 100f;
            float w = item.lineWidth * s;
            float left = Math.Min(item.x, item.endX) * s;
            float top = Math.Min(item.y, item.endY) * s;
            float right = Math.Max(item.x, item.endX) * s;
            float bottom = Math.Max(item.y, item.endY) * s;

            // Cleared on every paint, so corners from an earlier oblique shape do not survive a
            // change to another kind of shape.
            ObliLinePoint = null;
            if (item.lineItemType == LineItemType.Rectangle)
            {
                Brush b = GetFillBrush(item.fillType);
                if (b != null)
                {
                    // The fill covers the whole box, and the border is drawn afterwards on top of
                    // it.
                    g.FillRectangle(b, left, top, right - left, bottom - top);
                    b.Dispose();
                }
                if (!item.isNotPrintOutBorder && w > 0)
                {
                    using (Pen p = new Pen(Color.Black, w))
                    {
                        p.DashStyle = GetDashStyle(item.lineType);
                        // A pen is centred on its path, so the outline is inset by half the width
                        // to keep the border inside the box. Example: a box from 0 to 100 with w =
                        // 4 is drawn at 2 with size 96 and covers 0 to 100. The size is clamped to
                        // 0 when the pen is wider than the box.
                        g.DrawRectangle(p, left + w / 2, top + w / 2, Math.Max(right - left - w, 0), Math.Max(bottom - top - w, 0));
                    }
                }
            }
            else if (w > 0)
            {
                using (Pen p = new Pen(Color.Black, w))
                {
                    p.DashStyle = GetDashStyle(item.lineType);
                    if (item.y == item.endY)
                    {
                        // Shifting down by w/2 makes the stroke cover y to y + w instead of
                        // straddling y.
                        g.DrawLine(p, left, top + w / 2, right, top + w / 2);
                    }
                    else if (item.x == item.endX)
                    {
                        // Likewise, the vertical stroke covers x to x + w.
                        g.DrawLine(p, left + w / 2, top, left + w / 2, bottom);
                    }
                    else
                    {
                        // The smoothing mode is restored afterwards, so the higher quality applies
                        // only to this diagonal stroke.
                        SmoothingMode sm = g.SmoothingMode;
                        g.SmoothingMode = SmoothingMode.HighQuality;
                        g.DrawLine(p, item.x * s, item.y * s, item.endX * s, item.endY * s);
                        g.SmoothingMode = sm;
                        // The corners use the same scale as the drawing and are rounded to whole
                        // display points.
                        PointF[] c = GetObliLineCorners(s);
                        ObliLinePoint = Array.ConvertAll(c, Point.Round);
                    }
                }
            }

            base.Paint(g, scalePercent, et);
        }

        public override void MakeSize(EncodeTransfer et)
        {
            SetWidthHeight();
        }

        /// <summary>
        /// 始点と終点を一緒に移動します。
        /// </summary>
        public override void Move(int x, int y)
        {
            base.Move(x, y);
            // base.Move is left to shift the start point, and the end point is shifted here by the
            // same offset. Values are truncated to short.
            item.endX += (short)x;
            item.endY += (short)y;
        }

        /// <summary>
        /// 直線は、resizeTo が 1 の時は始点、2 の時は終点を (xResize, yResize) だけ動かします。
        /// 四角形は、resizeTo のハンドル（1:左上 2:右下 3:左下 4:右上 5:左 6:右 7:下 8:上）の辺を
        /// 座標 (xResize, yResize) まで動かします（幅・高さは line_RecWidthMin / line_RecHeightMin 以上）。
        /// </summary>
        public override void Resize(int xResize, int yResize, ref int resizeTo, EncodeTransfer et)
        {
            if (item.lineItemType == LineItemType.Line)
            {
                // For a line the offsets are relative, and only handles 1 and 2 change anything.
                // Any other value only recomputes width and height.
                if (resizeTo == 1)
                {
                    item.x += (short)xResize;
                    item.y += (short)yResize;
                }
                else if (resizeTo == 2)
                {
                    item.endX += (short)xResize;
                    item.endY += (short)yResize;
                }
                SetWidthHeight();
                return;
            }

            // The corners are normalised first, so the handles behave the same whichever corner x
            // and y held before.
            int left = Math.Min(item.x, item.endX);
            int top = Math.Min(item.y, item.endY);
            int right = Math.Max(item.x, item.endX);
            int bottom = Math.Max(item.y, item.endY);
            // A side handle moves only one edge. Handle 5, for example, sets l only, because it is
            // not in the t or b sets.
            bool l = resizeTo == 1 || resizeTo == 3 || resizeTo == 5;
            bool r = resizeTo == 2 || resizeTo == 4 || resizeTo == 6;
            bool t = resizeTo == 1 || resizeTo == 4 || resizeTo == 8;
            bool b = resizeTo == 2 || resizeTo == 3 || resizeTo == 7;
            // The resize coordinates are absolute. The clamp stops the box from flipping: dragging
            // the left edge past the right edge leaves the width at line_RecWidthMin.
            if (l) left = Math.Min(xResize, right - neoXConst.line_RecWidthMin);
            if (r) right = Math.Max(xResize, left + neoXConst.line_RecWidthMin);
            if (t) top = Math.Min(yResize, bottom - neoXConst.line_RecHeightMin);
            if (b) bottom = Math.Max(yResize, top + neoXConst.line_RecHeightMin);
            // After a rectangle resize, (x, y) is always the top-left corner and (endX, endY) the
            // bottom-right.
            item.x = (short)left;
            item.y = (short)top;
            item.endX = (short)right;
            item.endY = (short)bottom;
            SetWidthHeight();
        }

        public override void EndResize(EncodeTransfer et)
        {
            SetWidthHeight();
        }

        /// <summary>
        /// この罫線項目をコピーします。
        /// </summary>
        public override LayoutItemBase Copy()
        {
            LineItem o = new LineItem();
            CopyTo(o);
            return o;
        }

        public void CopyTo(LineItem line)
        {
            base.CopyTo(line);
            // itemBase is pointed at the copy's own item, so both references inside the copy
            // agree.
            line.item = item.Copy();
            line.itemBase = line.item;
            line.isOpliqe = isOpliqe;
        }

        public override bool Equals(object obj)
        {
            // base.Equals decides first, and then the flag must also match.
            if (!base.Equals(obj)) return false;
            LineItem line = obj as LineItem;
            if (line == null) return false;
            return line.isOpliqe == isOpliqe;
        }

        public override int GetHashCode()
        {
            // The hash depends on base state only. This stays consistent with Equals, because
            // equal objects must also be equal to the base.
            return base.GetHashCode();
        }

        public override void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            // The fields go into a separate buffer so the length can be written first. UndoRead
            // relies on that length to bound its reading.
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer();
            base.UndoWrite(buf, et);
            buf.WriteBool(isOpliqe);
            write.WriteInt((int)buf.Length);
            write.WritePartnerBuffer(buf);
            buf.Dispose();
        }

        public override void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            // This mirrors UndoWrite: it reads the length, then reads the base data and the flag
            // from a sub-buffer of exactly that size, in the same order.
            int size = read.ReadInt();
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            base.UndoRead(buf, et);
            isOpliqe = buf.ReadBool();
            buf.Dispose();
        }
    }
}
