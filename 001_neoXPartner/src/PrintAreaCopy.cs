/*
 * Holds one copy-print area: a source rectangle from (xStart, yStart) to (xEnd, yEnd), a paste
 * anchor (xPrint, yPrint) and an item rotation, and lets the layout editor select, move, resize,
 * rotate and draw it. SetActived hit-tests a point and sets one of two selection flags, and those
 * flags then decide what Move, Resize and SetRotation act on. Painting reads the same geometry
 * scaled by a percent and applies the same rotation offsets that hit-testing uses. Every operation
 * returns early when area.isUsed is false. The private wfix, hfix, xdd and ydd fields carry state
 * between successive paint calls while isMoving is set.
 */
using System;
using System.Linq;
using System.Drawing;

namespace neoXPartner
{
    public class PrintAreaCopy : IUndoWrite, IDisposable
    {
        /// <summary>
        /// The edited record; each method copies its corners into locals, works on them and writes
        /// them back.
        /// </summary>
        public neoXLayoutPrintAreaCopy.neoXPrintArea area=new neoXLayoutPrintAreaCopy.neoXPrintArea();

        public bool isAdding = false;
        /// <summary>
        /// Set by SetActived when the source rectangle is hit; Move and Resize change the source
        /// only while it is true.
        /// </summary>
        public bool isActivedArea = false;
        /// <summary>
        /// Set by SetActived when the paste box is hit; SetActived never leaves this flag and
        /// isActivedArea both true.
        /// </summary>
        public bool isActivedAreaPaste = false;
        /// <summary>
        /// Read only by PaintBorder and PaintBack: while it is true they hold the paste box at the
        /// recorded values below, and when it is false they clear that record.
        /// </summary>
        public bool isMoving = false;
        /// <summary>
        /// Paste box size (wfix, hfix) and position (xdd, ydd) recorded by the first paint call of
        /// a drag; zero means not recorded, so a recorded value of exactly zero is recorded again
        /// on the next call.
        /// </summary>
        private int wfix = 0, hfix = 0;
        private int xdd = 0, ydd = 0;


        /// <summary>
        /// Reorders the stored corners for label rotation r without changing the rectangle's
        /// extent. R0 makes start the smaller value on both axes, R90 keeps x ascending but y
        /// descending, R180 makes both descending, and R270 makes x descending and y ascending.
        /// With R90, x0=50, x1=10, y0=5, y1=40 gives xStart=10, xEnd=50, yStart=40, yEnd=5. Any
        /// other value leaves the corners as they were.
        /// </summary>
        public void Reset(LabelRotation r)
        {
            if (!area.isUsed)
                return;
            short xStart = area.xStart;
            short xEnd = area.xEnd;
            short yStart = area.yStart;
            short yEnd = area.yEnd;
            short x0 = xStart, x1 = xEnd, y0 = yStart, y1 = yEnd;
            switch (r)
            {
                case LabelRotation.R0:
                    xStart = Math.Min(x0, x1);
                    xEnd = Math.Max(x0, x1);
                    yStart = Math.Min(y0, y1);
                    yEnd = Math.Max(y0, y1);
                    break;
                case LabelRotation.R90:
                    xStart = Math.Min(x0, x1);
                    xEnd = Math.Max(x0, x1);
                    yStart = Math.Max(y0, y1);
                    yEnd = Math.Min(y0, y1);
                    break;
                case LabelRotation.R180:
                    xStart = Math.Max(x0, x1);
                    xEnd = Math.Min(x0, x1);
                    yStart = Math.Max(y0, y1);
                    yEnd = Math.Min(y0, y1);
                    break;
                case LabelRotation.R270:
                    xStart = Math.Max(x0, x1);
                    xEnd = Math.Min(x0, x1);
                    yStart = Math.Min(y0, y1);
                    yEnd = Math.Max(y0, y1);
                    break;
                default:
                    break;
            }
            area.xStart = xStart;
            area.xEnd = xEnd;
            area.yStart = yStart;
            area.yEnd = yEnd;
        }


        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Value equality on area (through its own Equals) and the four public flags; the private
        /// move record is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj) == true)
                return true;

            PrintAreaCopy pc = obj as PrintAreaCopy;
            if (pc == null)
                return false;

            if (pc.area.Equals(area) == false)
                return false;
            if (pc.isAdding != isAdding)
                return false;
            if (pc.isActivedArea != isActivedArea)
                return false;
            if (pc.isActivedAreaPaste != isActivedAreaPaste)
                return false;
            if (pc.isMoving != isMoving)
                return false;
            return true;
        }
        public PrintAreaCopy Copy()
        {
            PrintAreaCopy pc=new PrintAreaCopy();
            CopyTo(pc);
            return pc;
        }
        /// <summary>
        /// area is duplicated through its own Copy method, and the target's move record is left
        /// untouched, so Copy yields an instance with nothing recorded.
        /// </summary>
        public void CopyTo(PrintAreaCopy pc)
        {
            pc.area=area.Copy();

            pc.isAdding = isAdding;
            pc.isActivedArea = isActivedArea;
            pc.isActivedAreaPaste = isActivedAreaPaste;
            pc.isMoving = isMoving;
        }
        public override string ToString()
        {
            short xStart = area.xStart;
            short xEnd = area.xEnd;
            short yStart = area.yStart;
            short yEnd = area.yEnd;
            short xPrint = area.xPrint;
            short yPrint = area.yPrint;
            // With isUsed true, rot Rotate0, start (10,20), end (110,60) and print (200,30) the
            // result is "True:Rotate0, 10-20", a tab, "110-60,", a tab, then "200-30".
            string str = string.Format("{0}:{1}, {2}-{3}\t{4}-{5},\t{6}-{7}", area.isUsed.ToString(), area.rot.ToString(), xStart, yStart, xEnd, yEnd, xPrint, yPrint);
            return str;
        }


        /// <summary>
        /// Copies the source rectangle's pixels out of copyPrintBmp, rotates them and draws them at
        /// the paste anchor, both back into copyPrintBmp and onto g. Coordinates are scaled by
        /// scalePercent, so copyPrintBmp must be at that same scale; at 50, an xStart of 200 reads
        /// pixel column 100.
        /// </summary>
        public void PaintArea(Graphics g, float scalePercent, Bitmap copyPrintBmp, LabelRotation r)
        {
            if (!area.isUsed)
                return;
            short xStart = area.xStart;
            short xEnd = area.xEnd;
            short yStart = area.yStart;
            short yEnd = area.yEnd;
            short xPrint = area.xPrint;
            short yPrint = area.yPrint;

            // Convert.ToInt16 rounds the scaled float and throws OverflowException outside the
            // short range, so scaled coordinates must fit in a short.
            short xS = Convert.ToInt16((float)xStart * scalePercent / 100);
            short yS = Convert.ToInt16((float)yStart * scalePercent / 100);
            short xE = Convert.ToInt16((float)xEnd * scalePercent / 100);
            short yE = Convert.ToInt16((float)yEnd * scalePercent / 100);
            short xP = Convert.ToInt16((float)xPrint * scalePercent / 100);
            short yP = Convert.ToInt16((float)yPrint * scalePercent / 100);

            // Min and Abs make the rectangle independent of whichever corner order Reset stored.
            Rectangle rec = new Rectangle(Math.Min(xS, xE), Math.Min(yS, yE), Math.Abs(xS - xE), Math.Abs(yS - yE));

            int w = rec.Width;
            int h = rec.Height;
            // An empty source returns before any bitmap or Graphics is created.
            if (w <= 0 || h <= 0)
                return;

            int tmpwh;

            Graphics tg = Graphics.FromImage(copyPrintBmp);

            Bitmap b = new Bitmap(w, h);
            Graphics newg = Graphics.FromImage(b);
            // Source and destination rectangles have the same size, so this is a 1:1 pixel copy.
            newg.DrawImage(copyPrintBmp, new Rectangle(0, 0, b.Width, b.Height), rec, GraphicsUnit.Pixel);
            newg.Dispose();

            // White becomes transparent, so only non-white pixels cover whatever lies under the
            // paste position.
            b.MakeTransparent(Color.White);

            // A turned label turns the copied image too, and its width and height trade places for
            // the offsets below.
            if (r == LabelRotation.R90)
            {
                b.RotateFlip(RotateFlipType.Rotate90FlipNone);
                tmpwh = w;
                w = h;
                h = tmpwh;
            }
            if (r == LabelRotation.R270)
            {
                b.RotateFlip(RotateFlipType.Rotate270FlipNone);
                tmpwh = w;
                w = h;
                h = tmpwh;
            }

            // Each case shifts the anchor so that (xPrint, yPrint) is where the source's top-left
            // pixel lands after rotation: Rotate90 turns the image a quarter counter-clockwise and
            // anchors its bottom-left, Rotate180 its bottom-right, Rotate270 its top-right. With
            // w=100, h=40 and Rotate90, the image becomes 40 wide and 100 tall and is drawn from
            // yP-100.
            switch (area.rot)
            {
                case ItemRotate.Rotate0:

                    break;
                case ItemRotate.Rotate90:
                    b.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    yP -= Convert.ToInt16(w);
                    break;
                case ItemRotate.Rotate180:
                    b.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    yP -= Convert.ToInt16(h);
                    xP -= Convert.ToInt16(w);
                    break;
                case ItemRotate.Rotate270:
                    b.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    xP -= Convert.ToInt16(h);
                    break;
                default:
                    break;
            }

            // Drawing into copyPrintBmp changes the bitmap the pixels were read from, so later
            // copies taken from it include this paste.
            tg.DrawImage(b, xP, yP);
            tg.Dispose();

            g.DrawImage(b, xP, yP);
            b.Dispose();
        }

        /// <summary>
        /// Outlines the source rectangle and the paste box, adding eight 6-pixel handles to
        /// whichever of the two is selected. The paste box size and anchor are worked out as in
        /// PaintArea, but from the scaled rectangle alone, without a bitmap.
        /// </summary>
        public void PaintBorder(Graphics g, float scalePercent, LabelRotation r)
        {
            if (!area.isUsed)
                return;
            short xStart = area.xStart;
            short xEnd = area.xEnd;
            short yStart = area.yStart;
            short yEnd = area.yEnd;
            short xPrint = area.xPrint;
            short yPrint = area.yPrint;

            short xS = Convert.ToInt16((float)xStart * scalePercent / 100);
            short yS = Convert.ToInt16((float)yStart * scalePercent / 100);
            short xE = Convert.ToInt16((float)xEnd * scalePercent / 100);
            short yE = Convert.ToInt16((float)yEnd * scalePercent / 100);
            short xP = Convert.ToInt16((float)xPrint * scalePercent / 100);
            short yP = Convert.ToInt16((float)yPrint * scalePercent / 100);

            Rectangle rec = new Rectangle(Math.Min(xS, xE), Math.Min(yS, yE), Math.Abs(xS - xE), Math.Abs(yS - yE));

            Pen p = new Pen(Brushes.Black, 1.0f);

            g.DrawRectangle(p, rec);

            if (isActivedArea)
            {
                int xx = rec.Left;
                int yy = rec.Top;
                int ww = rec.Width;
                int hh = rec.Height;
                // Four corner handles sit just outside the rectangle, then four side handles are
                // centred on the middle of each edge.
                g.DrawRectangle(p, xx - 6, yy - 6, 6, 6);
                g.DrawRectangle(p, xx - 6, yy + hh, 6, 6);
                g.DrawRectangle(p, xx + ww, yy - 6, 6, 6);
                g.DrawRectangle(p, xx + ww, yy + hh, 6, 6);

                g.DrawRectangle(p, xx - 6, yy + hh / 2 - 3, 6, 6);
                g.DrawRectangle(p, xx + ww / 2 - 3, yy - 6, 6, 6);
                g.DrawRectangle(p, xx + ww / 2 - 3, yy + hh, 6, 6);
                g.DrawRectangle(p, xx + ww, yy + hh / 2 - 3, 6, 6);
            }

            int wPrint = rec.Width;
            int hPrint = rec.Height;

            // Label rotation swaps the box first; the item rotation then offsets the anchor using
            // the pre-swap values and swaps again for 90 and 270, matching the bitmap sizes in
            // PaintArea.
            if (r == LabelRotation.R90 || r == LabelRotation.R270)
            {
                int tmpwh = wPrint;
                wPrint = hPrint;
                hPrint = tmpwh;
            }

            switch (area.rot)
            {
                case ItemRotate.Rotate0:


                    break;
                case ItemRotate.Rotate90:
                    yP -= Convert.ToInt16(wPrint);
                    int tmpwh = wPrint;
                    wPrint = hPrint;
                    hPrint = tmpwh;
                    break;
                case ItemRotate.Rotate180:
                    xP -= Convert.ToInt16(wPrint);
                    yP -= Convert.ToInt16(hPrint);
                    break;
                case ItemRotate.Rotate270:
                    xP -= Convert.ToInt16(hPrint);
                    tmpwh = wPrint;
                    wPrint = hPrint;
                    hPrint = tmpwh;
                    break;
                default:
                    break;
            }

            // While the source rectangle is dragged, the paste box keeps the size and place
            // recorded on the first paint; while the paste box itself is selected, it follows
            // xPrint and yPrint.
            if (isMoving)
            {
                if (isActivedAreaPaste == false)
                {
                    if (wfix == 0 || hfix == 0)
                    {
                        wfix = wPrint;
                        hfix = hPrint;
                    }
                    else
                    {
                        wPrint = wfix;
                        hPrint = hfix;
                    }

                    if (xdd == 0 || ydd == 0)
                    {
                        xdd = xP;
                        ydd = yP;
                    }
                    else
                    {
                        xP = (short)xdd;
                        yP = (short)ydd;
                    }
                }
            }
            else
            {
                // Any paint with isMoving false drops the record, so the next drag records afresh.
                wfix = 0;
                hfix = 0;
                xdd = 0;
                ydd = 0;
            }

            Rectangle recp = new Rectangle((int)xP, (int)yP, wPrint, hPrint);
            g.DrawRectangle(p, recp);

            if (isActivedAreaPaste)
            {
                int xx = xP;
                int yy = yP;
                int ww = recp.Width;
                int hh = recp.Height;
                g.DrawRectangle(p, xx - 6, yy - 6, 6, 6);
                g.DrawRectangle(p, xx - 6, yy + hh, 6, 6);
                g.DrawRectangle(p, xx + ww, yy - 6, 6, 6);
                g.DrawRectangle(p, xx + ww, yy + hh, 6, 6);

                g.DrawRectangle(p, xx - 6, yy + hh / 2 - 3, 6, 6);
                g.DrawRectangle(p, xx + ww / 2 - 3, yy - 6, 6, 6);
                g.DrawRectangle(p, xx + ww / 2 - 3, yy + hh, 6, 6);
                g.DrawRectangle(p, xx + ww, yy + hh / 2 - 3, 6, 6);
            }

            p.Dispose();
        }

        /// <summary>
        /// Fills the same two shapes as PaintBorder, the source in NavajoWhite and the paste box in
        /// LightSteelBlue, and shares the same move record; whichever of the two paints first
        /// during a drag records the values.
        /// </summary>
        public void PaintBack(Graphics g, float scalePercent, LabelRotation r)
        {
            if (!area.isUsed)
                return;
            short xStart = area.xStart;
            short xEnd = area.xEnd;
            short yStart = area.yStart;
            short yEnd = area.yEnd;
            short xPrint = area.xPrint;
            short yPrint = area.yPrint;

            short xS = Convert.ToInt16((float)xStart * scalePercent / 100);
            short yS = Convert.ToInt16((float)yStart * scalePercent / 100);
            short xE = Convert.ToInt16((float)xEnd * scalePercent / 100);
            short yE = Convert.ToInt16((float)yEnd * scalePercent / 100);
            short xP = Convert.ToInt16((float)xPrint * scalePercent / 100);
            short yP = Convert.ToInt16((float)yPrint * scalePercent / 100);

            Rectangle rec = new Rectangle(Math.Min(xS, xE), Math.Min(yS, yE), Math.Abs(xS - xE), Math.Abs(yS - yE));

            Pen p = new Pen(Brushes.Black, 1.0f);

            g.FillRectangle(Brushes.NavajoWhite, rec);
            int wPrint = rec.Width;
            int hPrint = rec.Height;

            if (r == LabelRotation.R90 || r == LabelRotation.R270)
            {
                int tmpwh = wPrint;
                wPrint = hPrint;
                hPrint = tmpwh;
            }

            switch (area.rot)
            {
                case ItemRotate.Rotate0:


                    break;
                case ItemRotate.Rotate90:
                    yP -= Convert.ToInt16(wPrint);
                    int tmpwh = wPrint;
                    wPrint = hPrint;
                    hPrint = tmpwh;
                    break;
                case ItemRotate.Rotate180:
                    xP -= Convert.ToInt16(wPrint);
                    yP -= Convert.ToInt16(hPrint);
                    break;
                case ItemRotate.Rotate270:
                    xP -= Convert.ToInt16(hPrint);
                    tmpwh = wPrint;
                    wPrint = hPrint;
                    hPrint = tmpwh;
                    break;
                default:
                    break;
            }

            if (isMoving)
            {
                if (isActivedAreaPaste == false)
                {
                    if (wfix == 0 || hfix == 0)
                    {
                        wfix = wPrint;
                        hfix = hPrint;
                    }
                    else
                    {
                        wPrint = wfix;
                        hPrint = hfix;
                    }

                    if (xdd == 0 || ydd == 0)
                    {
                        xdd = xP;
                        ydd = yP;
                    }
                    else
                    {
                        xP = (short)xdd;
                        yP = (short)ydd;
                    }
                }
            }
            else
            {
                wfix = 0;
                hfix = 0;
                xdd = 0;
                ydd = 0;
            }

            Rectangle recp = new Rectangle((int)xP, (int)yP, wPrint, hPrint);
            g.FillRectangle(Brushes.LightSteelBlue, recp);

            p.Dispose();
        }

        /// <summary>
        /// 旋转此标签中的打印区域，使用新的高度
        /// </summary>
        /// <param name="lytH">新的标签高度</param>
        /// <param name="r">由此产生的打印区中间数据结构的修改方向，一般与PrintAreaCopyRotate一致</param>
        public void Rotate(float lytH, LabelRotation r)
        {
            if (!area.isUsed)
                return;
            short xStart = area.xStart;
            short xEnd = area.xEnd;
            short yStart = area.yStart;
            short yEnd = area.yEnd;
            short xPrint = area.xPrint;
            short yPrint = area.yPrint;

            // Item rotation advances one quarter step, and Rotate270 wraps to Rotate0; any other
            // value stays as it is.
            switch (area.rot)
            {
                case ItemRotate.Rotate0:
                    area.rot = ItemRotate.Rotate90;
                    break;
                case ItemRotate.Rotate90:
                    area.rot = ItemRotate.Rotate180;
                    break;
                case ItemRotate.Rotate180:
                    area.rot = ItemRotate.Rotate270;
                    break;
                case ItemRotate.Rotate270:
                    area.rot = ItemRotate.Rotate0;
                    break;
                default:
                    break;
            }

            int w = Math.Abs(xStart - xEnd);
            int h = Math.Abs(yStart - yEnd);

            short tmp;

            // Each point (x, y) maps to (y, lytH - x), turning the whole area with the label. With
            // lytH 300, start (20, 50) becomes (50, 280) and print (200, 30) becomes (30, 100).
            tmp = xStart;
            xStart = yStart;
            yStart = Convert.ToInt16(lytH - tmp);

            tmp = xEnd;
            xEnd = yEnd;
            yEnd = Convert.ToInt16(lytH - tmp);

            tmp = xPrint;
            xPrint = yPrint;
            yPrint = Convert.ToInt16(lytH - tmp);

            area.xStart = xStart;
            area.xEnd = xEnd;
            area.yStart = yStart;
            area.yEnd = yEnd;
            area.xPrint = xPrint;
            area.yPrint = yPrint;

            // The mapping mixes up the corner order, so Reset restores the order expected for
            // label rotation r.
            Reset(r);
        }

        /// <summary>
        /// 旋转此标签中的打印区域。使用原有高度
        /// </summary>
        /// <param name="r">由此产生的打印区中间数据结构的修改方向，一般与PrintAreaCopyRotate一致</param>
        public void Rotate(LabelRotation r)
        {
            if (!area.isUsed)
                return;

            // The source rectangle stays where it is; only rot and the paste anchor change.
            short xStart = area.xStart;
            short xEnd = area.xEnd;
            short yStart = area.yStart;
            short yEnd = area.yEnd;
            short xPrint = area.xPrint;
            short yPrint = area.yPrint;

            short x0 = xStart, x1 = xEnd, y0 = yStart, y1 = yEnd;
            short w = (short)Math.Abs(x0 - x1);
            short h = (short)Math.Abs(y0 - y1);

            short tmp;

            // The swap happens when label and item orientation agree: r equal to 0 or R180 with
            // Rotate0/Rotate180, or R90/R270 with Rotate90/Rotate270. With label R0, Rotate0 and a
            // 100 by 40 source, this gives w=40 and h=100, so the step into Rotate90 adds 100 to
            // yPrint, which PaintArea subtracts again when drawing.
            if (r == 0 || r == LabelRotation.R180)
            {
                if (area.rot == ItemRotate.Rotate0 || area.rot == ItemRotate.Rotate180)
                {
                    tmp = w;
                    w = h;
                    h = tmp;
                }
            }
            if (r == LabelRotation.R90 || r == LabelRotation.R270)
            {
                if (area.rot == ItemRotate.Rotate90 || area.rot == ItemRotate.Rotate270)
                {
                    tmp = w;
                    w = h;
                    h = tmp;
                }
            }

            // Each step moves the anchor by one extent: +h on y into Rotate90, +w on x into
            // Rotate180, -h on y into Rotate270 and -w on x back to Rotate0.
            switch (area.rot)
            {
                case ItemRotate.Rotate0:
                    area.rot = ItemRotate.Rotate90;
                    yPrint = (short)(yPrint + h);
                    break;
                case ItemRotate.Rotate90:
                    area.rot = ItemRotate.Rotate180;
                    xPrint = (short)(xPrint + w);
                    break;
                case ItemRotate.Rotate180:
                    area.rot = ItemRotate.Rotate270;
                    yPrint = (short)(yPrint - h);
                    break;
                case ItemRotate.Rotate270:
                    area.rot = ItemRotate.Rotate0;
                    xPrint = (short)(xPrint - w);
                    break;
                default:
                    break;
            }

            area.xPrint = xPrint;
            area.yPrint = yPrint;

            Reset(r);
        }

        /// <summary>
        /// Clears both selection flags without touching the geometry or the move record.
        /// </summary>
        public void ClearActived()
        {
            isActivedArea = false;
            isActivedAreaPaste = false;
        }
        /// <summary>
        /// Hit-tests (x, y), in the area's own unscaled units, first against the source rectangle
        /// and then against the paste box; the first hit selects that part alone and returns true.
        /// A miss clears both flags and returns false, while an unused area returns false and
        /// leaves the flags as they were.
        /// </summary>
        public bool SetActived(int x, int y, LabelRotation r)
        {
            if (!area.isUsed)
                return false;
            short sstart = area.xStart;
            short send = area.xEnd;
            short tstart = area.yStart;
            short tend = area.yEnd;
            short pstart = area.xPrint;
            short ptend = area.yPrint;


            short xxstart = Math.Min(sstart, send);
            short xyStart = Math.Min(tstart, tend);

            short xxend = Math.Max(sstart, send);
            short xyEnd = Math.Max(tstart, tend);

            short xwidth = (short)Math.Abs(xxstart - xxend);
            short xheight = (short)Math.Abs(xyStart - xyEnd);

            isActivedArea = false;
            // Edges are inclusive, so a point on the border counts as a hit.
            if (x >= xxstart && x <= xxstart + xwidth && y >= xyStart && y <= xyStart + xheight)
            {
                isActivedArea = true;
                isActivedAreaPaste = false;
                return true;
            }
            else
            {
                short pwidth = xwidth;
                short pheight = xheight;
                short pstart1 = pstart;
                short ptend1 = ptend;
                short tmpwh = 0;
                // The paste box is rebuilt with the same swaps and anchor offsets that painting
                // uses, here in unscaled units. With label R0, Rotate90 and a 100 by 40 source,
                // the box is 40 wide and 100 tall and spans y from yPrint-100 to yPrint.
                switch (area.rot)
                {
                    case ItemRotate.Rotate0:

                        if (r == LabelRotation.R90 || r == LabelRotation.R270)
                        {
                            tmpwh = pheight;
                            pheight = pwidth;
                            pwidth = tmpwh;
                        }
                        break;
                    case ItemRotate.Rotate90:

                        if (r == LabelRotation.R0 || r == LabelRotation.R180)
                        {
                            tmpwh = pheight;
                            pheight = pwidth;
                            pwidth = tmpwh;
                        }

                        ptend1 -= pheight;
                        break;
                    case ItemRotate.Rotate180:

                        if (r == LabelRotation.R90 || r == LabelRotation.R270)
                        {
                            tmpwh = pheight;
                            pheight = pwidth;
                            pwidth = tmpwh;
                        }

                        ptend1 -= pheight;
                        pstart1 -= pwidth;
                        break;
                    case ItemRotate.Rotate270:

                        if (r == LabelRotation.R0 || r == LabelRotation.R180)
                        {
                            tmpwh = pheight;
                            pheight = pwidth;
                            pwidth = tmpwh;
                        }

                        pstart1 -= pwidth;
                        break;
                    default:
                        break;
                }
                isActivedAreaPaste = false;
                if (x >= pstart1 && x <= pstart1 + pwidth && y >= ptend1 && y <= ptend1 + pheight)
                {
                    isActivedArea = false;
                    isActivedAreaPaste = true;
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 打印区域是否被选中。包括复制区域和打印区域
        /// </summary>
        /// <returns></returns>
        public bool IsActived()
        {
            // The flags alone are not enough: an unused area is never reported as selected.
            if (!area.isUsed)
                return false;
            return (isActivedArea == true || isActivedAreaPaste == true);
        }

        /// <summary>
        /// Gives the normalised source rectangle only when the source is selected; when only the
        /// paste box is selected, rec is (0,0,1,1) and the result is false, and an unused area
        /// gives Rectangle.Empty.
        /// </summary>
        public bool GetActivedPrintArea(out Rectangle rec)
        {
            rec = Rectangle.Empty;

            if (!area.isUsed)
                return false;

            short xStart = area.xStart;
            short xEnd = area.xEnd;
            short yStart = area.yStart;
            short yEnd = area.yEnd;
            short xPrint = area.xPrint;
            short yPrint = area.yPrint;

            rec = new Rectangle(0, 0, 1, 1);

            if (isActivedArea == true)
            {
                short xxstart = Math.Min(xStart, xEnd);
                short xyStart = Math.Min(yStart, yEnd);

                short xxend = Math.Max(xStart, xEnd);
                short xyEnd = Math.Max(yStart, yEnd);

                short xwidth = Convert.ToInt16(Math.Abs(xxstart - xxend));
                short xheight = Convert.ToInt16(Math.Abs(xyStart - xyEnd));

                rec = new Rectangle(xxstart, xyStart, xwidth, xheight);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Shifts the source rectangle when it is selected and the paste anchor when the paste box
        /// is selected, or both when isActivedMoveOnly is false. With moveGrid set only the sign of
        /// xs and ys counts: the start corner, or the anchor, snaps to the next grid line in that
        /// direction, and the end corner moves by the same amount so the size is kept.
        /// </summary>
        public void Move(int xs, int ys, bool moveGrid, bool isActivedMoveOnly = true)
        {
            if (!area.isUsed)
                return;
            short xStart = area.xStart;
            short xEnd = area.xEnd;
            short yStart = area.yStart;
            short yEnd = area.yEnd;
            short xPrint = area.xPrint;
            short yPrint = area.yPrint;

            if (isActivedArea == true || isActivedMoveOnly == false)
            {
                if (moveGrid == true)
                {
                    if (xs < 0)
                    {
                        // The grid step g is layoutGridWidth * 11.8, rounded. With g = 59 and
                        // xStart 130, a negative step gives -12 (to 118) and a positive one 47 (to
                        // 177); from exactly 118 the remainder is 0, so a full -59 is used rather
                        // than staying put.
                        xs = -(xStart % Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f));
                        if (xs == 0)
                        {
                            xs = -Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f);
                        }
                    }
                    else if (xs > 0)
                    {
                        xs = Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f) - xStart % Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f);
                    }

                    if (ys < 0)
                    {
                        ys = -(yStart % Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f));
                        if (ys == 0)
                        {
                            ys = -Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f);
                        }
                    }
                    else if (ys > 0)
                    {
                        ys = Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f) - yStart % Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f);
                    }
                }

                xStart = (short)(xStart + xs);
                yStart = (short)(yStart + ys);
                xEnd = (short)(xEnd + xs);
                yEnd = (short)(yEnd + ys);

                area.xStart = xStart;
                area.xEnd = xEnd;
                area.yStart = yStart;
                area.yEnd = yEnd;
            }

            // xs and ys may already hold snapped values from the source block, but their signs are
            // unchanged, so the anchor snaps in the same directions from its own position.
            if (isActivedAreaPaste == true || isActivedMoveOnly == false)
            {
                if (moveGrid == true)
                {
                    if (xs < 0)
                    {
                        xs = -(xPrint % Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f));
                        if (xs == 0)
                        {
                            xs = -Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f);
                        }
                    }
                    else if (xs > 0)
                    {
                        xs = Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f) - xPrint % Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f);
                    }

                    if (ys < 0)
                    {
                        ys = -(yPrint % Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f));
                        if (ys == 0)
                        {
                            ys = -Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f);
                        }
                    }
                    else if (ys > 0)
                    {
                        ys = Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f) - yPrint % Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f);
                    }
                }

                xPrint = (short)(xPrint + xs);
                yPrint = (short)(yPrint + ys);

                area.xPrint = xPrint;
                area.yPrint = yPrint;
            }
        }

        /// <summary>
        /// Moves one edge or corner of the selected source rectangle to (xResize, yResize), with
        /// top meaning the smaller y. resizeTo picks which: 1 top-left, 2 bottom-right, 3 left and
        /// bottom, 4 top and right, 5 left, 6 right, 8 top, 7 bottom. Zero or negative does
        /// nothing, other codes leave the rectangle as it is, and the paste anchor never changes.
        /// </summary>
        public void Resize(int xResize, int yResize, ref int resizeTo, LabelRotation r)
        {
            if (!area.isUsed)
                return;
            if (resizeTo <= 0)
                return;

            short xStart = area.xStart;
            short xEnd = area.xEnd;
            short yStart = area.yStart;
            short yEnd = area.yEnd;
            short xPrint = area.xPrint;
            short yPrint = area.yPrint;

            if (isActivedArea == true)
            {
                int xxstart = Math.Min(xStart, xEnd);
                int xyStart = Math.Min(yStart, yEnd);

                int xxend = Math.Max(xStart, xEnd);
                int xyEnd = Math.Max(yStart, yEnd);

                int xwidth = xxend - xxstart;
                int xheight = xyEnd - xyStart;

                switch (resizeTo)
                {
                    case 1:
                        xxstart = xResize;
                        xyStart = yResize;
                        break;
                    case 2:
                        xxend = xResize;
                        xyEnd = yResize;
                        break;
                    case 3:
                        xxstart = xResize;
                        xyEnd = yResize;
                        break;
                    case 4:
                        xyStart = yResize;
                        xxend = xResize;
                        break;
                    case 5:
                        xxstart = xResize;
                        break;
                    case 6:
                        xxend = xResize;
                        break;
                    case 8:
                        xyStart = yResize;
                        break;
                    case 7:
                        xyEnd = yResize;
                        break;
                    default:
                        break;
                }

                int ww = xxend - xxstart;
                int hh = xyEnd - xyStart;

                // A change is kept freely only when the new width and height are at least 12 and
                // the old ones above 12; otherwise it is kept only if neither side shrinks. So a
                // rectangle 12 or narrower can only grow, and dragging an edge past the opposite
                // one gives a negative size and is rejected.
                if (ww >= 12 && hh >= 12 && xwidth > 12 && xheight > 12)
                {

                }
                else
                {
                    if (ww < xwidth || hh < xheight)
                    {
                        return;
                    }
                }

                // The new corners are taken only when the start corner lies strictly between
                // -19999 and 19999; otherwise the old corners are written back.
                if (xxstart < 19999 && xxstart > -19999 && xyStart < 19999 && xyStart > -19999)
                {
                    xStart = (short)xxstart;
                    yStart = (short)xyStart;
                    xEnd = (short)xxend;
                    yEnd = (short)xyEnd;
                }
            }

            area.xStart = xStart;
            area.xEnd = xEnd;
            area.yStart = yStart;
            area.yEnd = yEnd;
            area.xPrint = xPrint;
            area.yPrint = yPrint;

            // Reset restores the corner order for label rotation r after the min/max rewrite.
            Reset(r);
        }

        /// <summary>
        /// Turns the selected area to item rotation r by removing the anchor offset of the current
        /// rotation and adding the one for r. rot is set last because RotateInLabelTo0 reads the
        /// current value. Returns false when the area is unused, nothing is selected, or r is
        /// already current.
        /// </summary>
        public bool SetRotation(ItemRotate r, LabelRotation lr)
        {
            if (!area.isUsed)
                return false;
            if (isActivedArea == true || isActivedAreaPaste == true)
            {
                if (area.rot != r)
                {
                    RotateInLabelTo0(lr);
                    Rotate0InLabelTo(r, lr);
                    area.rot = r;
                    return true;
                }
            }
            return false;
        }

        public bool SetRotationNext(LabelRotation lr)
        {
            if (!area.isUsed) return false;
            if (isActivedArea == true || isActivedAreaPaste == true)
            {
                // The next rotation is one enum value higher, wrapping to 0 after 3; (n+1)%4 never
                // equals n, so the call always proceeds when something is selected.
                ItemRotate r = (ItemRotate)(((int)area.rot+1)%4);
                if (area.rot != r)
                {
                    RotateInLabelTo0(lr);
                    Rotate0InLabelTo(r, lr);
                    area.rot = r;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the anchor offset of the current rot, giving the anchor the unrotated box would
        /// have around the same centre. With w=100, h=40 at Rotate90, the anchor moves by (-30,
        /// -70).
        /// </summary>
        private void RotateInLabelTo0(LabelRotation lr)
        {
            if (!area.isUsed)
                return;
            short xStart = area.xStart;
            short xEnd = area.xEnd;
            short yStart = area.yStart;
            short yEnd = area.yEnd;
            short xPrint = area.xPrint;
            short yPrint = area.yPrint;

            short xxstart = Math.Min(xStart, xEnd);
            short xyStart = Math.Min(yStart, yEnd);

            short xxend = Math.Max(xStart, xEnd);
            short xyEnd = Math.Max(yStart, yEnd);

            short wstd = Convert.ToInt16(Math.Abs(xxstart - xxend));
            short hstd = Convert.ToInt16(Math.Abs(xyStart - xyEnd));


            // A turned label swaps the extents, just as PaintArea swaps the bitmap size.
            if (lr == LabelRotation.R90 || lr == LabelRotation.R270)
            {
                short tmp = wstd;
                wstd = hstd;
                hstd = tmp;
            }
            switch (area.rot)
            {
                case ItemRotate.Rotate0:
                    break;
                case ItemRotate.Rotate90:
                    xPrint = (short)(xPrint - wstd / 2 + hstd / 2);
                    yPrint = (short)(yPrint - hstd / 2 - wstd / 2);
                    break;
                case ItemRotate.Rotate180:
                    xPrint -= wstd;
                    yPrint -= hstd;
                    break;
                case ItemRotate.Rotate270:
                    xPrint = (short)(xPrint - wstd / 2 - hstd / 2);
                    yPrint = (short)(yPrint - hstd / 2 + wstd / 2);
                    break;
            }

            area.xStart = xStart;
            area.xEnd = xEnd;
            area.yStart = yStart;
            area.yEnd = yEnd;
            area.xPrint = xPrint;
            area.yPrint = yPrint;
        }

        /// <summary>
        /// Inverse of RotateInLabelTo0 for rotation r: adds the offset that keeps the box centre
        /// fixed. With w=100, h=40 and Rotate90, the anchor moves by (+30, +70), and PaintArea then
        /// draws the 40 by 100 image from (x+30, y-30), whose centre (x+50, y+20) matches the
        /// unrotated box. The integer halves cancel exactly against the other helper.
        /// </summary>
        private void Rotate0InLabelTo(ItemRotate r, LabelRotation lr)
        {
            if (!area.isUsed)
                return;
            short xStart = area.xStart;
            short xEnd = area.xEnd;
            short yStart = area.yStart;
            short yEnd = area.yEnd;
            short xPrint = area.xPrint;
            short yPrint = area.yPrint;

            short xxstart = Math.Min(xStart, xEnd);
            short xyStart = Math.Min(yStart, yEnd);

            short xxend = Math.Max(xStart, xEnd);
            short xyEnd = Math.Max(yStart, yEnd);

            short wstd = Convert.ToInt16(Math.Abs(xxstart - xxend));
            short hstd = Convert.ToInt16(Math.Abs(xyStart - xyEnd));


            if (lr == LabelRotation.R90 || lr == LabelRotation.R270)
            {
                short tmp = wstd;
                wstd = hstd;
                hstd = tmp;
            }

            switch (r)
            {
                case ItemRotate.Rotate0:
                    break;
                case ItemRotate.Rotate90:
                    xPrint = (short)(xPrint - hstd / 2 + wstd / 2);
                    yPrint = (short)(yPrint + hstd / 2 + wstd / 2);
                    break;
                case ItemRotate.Rotate180:
                    xPrint += wstd;
                    yPrint += hstd;
                    break;
                case ItemRotate.Rotate270:
                    xPrint = (short)(xPrint + wstd / 2 + hstd / 2);
                    yPrint = (short)(yPrint - wstd / 2 + hstd / 2);
                    break;
            }

            area.xStart = xStart;
            area.xEnd = xEnd;
            area.yStart = yStart;
            area.yEnd = yEnd;
            area.xPrint = xPrint;
            area.yPrint = yPrint;
        }

        public void UndoWrite(PartnerBuffer buffer, EncodeTransfer et)
        {
        }

        public void UndoRead(PartnerBuffer buffer, EncodeTransfer et)
        {
        }

        public void Dispose()
        {
        }
    }
}
