/*
 * Works out, on each pointer update over the label picture, which edge or corner of the selected
 * print area, straight line or item the pointer is over, shows the matching resize cursor, and
 * during a drag applies the resize. The fields rsztoward, resizing and moving join the two kinds
 * of pass. A pass with resizing false only hit-tests and sets rsztoward. A pass with resizing true
 * acts only when rsztoward is already non-zero, so a hover pass must come before any drag pass.
 * Print areas are handled when no group is active, straight lines by their two endpoints, and
 * other items by their box, where parts drawn in non-outline fonts can limit stretching to one
 * axis. Changes are found by comparing copies taken beforehand, and they raise isItemResized, plus
 * modified for lines.
 */
using Infragistics.Win;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
        /// <summary>
        /// ラベルの印刷領域の図表化を担当します。
        /// 単位はmm、ピクセル、ラベルサイズです。
        /// </summary>
        public partial class LayoutLabelView : ItemView, ILayoutCheckView, IUIAppColorSet
        {
                /// <summary>
                /// //ボーダーのサイズ変更を準備する
                /// </summary>
                /// <param name="e"></param>
                /// <param name="x"></param>
                /// <param name="y"></param>
                /// <param name="xResize"></param>
                /// <param name="yResize"></param>
                public void PrepareToResize(Point e, int x, int y, int xResize, int yResize)
                {
                        // The font manager is read once here and later used to tell outline fonts
                        // from non-outline ones. The discount checks further down reach the same
                        // fontManager through the same owner chain.
                        FontManager fm = ownerChildLayout.owner.owner.owner.fontManager;

                        bool lockSheet = false;

                        //ロック部分を超えて選択されると、対選択してもサイズ変更はできません
                        int groupActived = 0;
                        // Holds the active group found by the loop. Past the loop it is used only
                        // when exactly one group is active, because a second active group ends the
                        // method.
                        ItemGroup actived = null;
                        List<LineItem> listLine = null;
                        // Set when the first active group is met in free-size or free-barcode
                        // mode, so that meeting a second active group makes the method return.
                        bool isLock = false;

                        // Snapshot of the item taken before any change. At the end it is compared
                        // with the item to decide isItemResized, then disposed.
                        LayoutItemBase backup;

                        // Walks the groups from the last index down to the first and counts the
                        // active ones. Zero active groups leads to the print-area path, exactly
                        // one to the line or item path, and two or more end the method.
                        for (int i = ownerChildLayout.groups.Count - 1; i >= 0; i--)
                        {
                                if (ownerChildLayout.groups[i].isActived)
                                {
                                        groupActived++;
                                        // Remembers the active group. Because the method returns
                                        // as soon as a second one is found, this is the only
                                        // active group whenever control gets past the loop.
                                        actived = ownerChildLayout.groups[i];

                                        //複数属性図形単体の場合
                                        if (ownerChildLayout.header.isFreeSize || ownerChildLayout.header.isFreeBarcode)
                                        {
                                                bool skipCheck = false;

                                                // In free-size or free-barcode mode a second active
                                                // group returns at once. isLock was already set when
                                                // the first one was seen, and skipCheck is false, so
                                                // both tests below return.
                                                if (groupActived > 1)
                                                {
                                                        if (isLock) return;
                                                        if (!skipCheck) return;
                                                }

                                                if (!skipCheck)
                                                {
                                                        // The first active group in these modes sets isLock,
                                                        // which arms the return above for any later active
                                                        // group.
                                                        isLock = true;
                                                }
                                        }
                                        else
                                        {
                                                // Outside the free-size and free-barcode modes a
                                                // second active group also ends the method, leaving
                                                // the cursor and rsztoward as they were.
                                                if (groupActived > 1) return;
                                        }
                                }
                        }

                        if (lockSheet)
                        {
                                labelPic.Cursor = System.Windows.Forms.Cursors.Arrow;
                                rsztoward = 0;
                                return;
                        }
                        //印刷領域機能の場合
                        else if (groupActived < 1)
                        {
                                //印刷領域を取得する
                                Rectangle Area;
                                // Area comes from area1 when area1 reports an active print area.
                                // area2 is asked only when area1 does not, because && stops once
                                // its first negated call gives false.
                                if (!ownerChildLayout.area1.GetActivedPrintArea(out Area) && !ownerChildLayout.area2.GetActivedPrintArea(out Area))
                                {
                                        // Neither print area is active, so nothing can be resized:
                                        // the plain arrow is shown and the direction is cleared.
                                        labelPic.Cursor = System.Windows.Forms.Cursors.Arrow;
                                        rsztoward = 0; //「カーソルによって識別される印刷領域のサイズ変更は不可能。
                                }
                                else
                                {
                                        // Drag pass for print areas. It changes something only
                                        // when an earlier hover pass left a direction in
                                        // rsztoward.
                                        if (resizing)
                                        {
                                                if (rsztoward > 0)
                                                {
                                                        // Copies of both areas are taken first, so a call
                                                        // that really changes an area can be told apart from
                                                        // one that leaves it as it was.
                                                        PrintAreaCopy printArea1Copy = ownerChildLayout.area1.Copy();
                                                        PrintAreaCopy printArea2Copy = ownerChildLayout.area2.Copy();
                                                        // Both areas get the same pointer position,
                                                        // direction and rotation. rsztoward is passed by
                                                        // reference, so the area1 call may change the value
                                                        // that the area2 call sees.
                                                        ownerChildLayout.area1.Resize(x, y, ref rsztoward, ownerChildLayout.rotation);
                                                        ownerChildLayout.area2.Resize(x, y, ref rsztoward, ownerChildLayout.rotation);
                                                        // isItemResized is raised only when either area
                                                        // differs from its copy. A drag step that moves
                                                        // nothing leaves the flag as it was.
                                                        if (!printArea1Copy.Equals(ownerChildLayout.area1) || !printArea2Copy.Equals(ownerChildLayout.area2))
                                                        {
                                                                this.isItemResized = true; //アイテムのサイズ変更フラグを立てます。
                                                        }
                                                }
                                        }
                                        else //リサイズ不可の場合カーソルの場所に印刷領域でサイズ変更方向を確認
                                        {
                                                // Edges of the active print area in the same
                                                // coordinates as x and y. Right is left plus width,
                                                // and bottom is top plus height.
                                                float areaFrameLeft = Area.Left;
                                                float areaFrameTop = Area.Top;
                                                float areaFrameRight = Area.Left + Area.Width;
                                                float areaFrameBottom = Area.Top + Area.Height;
            
                                                // Half-width of the grab band around each edge. It
                                                // shrinks as scalePercent grows: 100 gives 4 and 200
                                                // gives 2. A scalePercent of zero makes this line
                                                // throw.
                                                int s = System.Convert.ToInt32(4 / (ownerChildLayout.vop.scalePercent / 100));
                                                // Corners are tested before edges, so a point near a
                                                // corner gets the corner direction even when it also
                                                // lies in an edge band. Each corner zone is a square
                                                // of side 2s centred on that corner.
                                                if (x >= areaFrameLeft - s && x < areaFrameLeft + s && y >= areaFrameTop - s && y < areaFrameTop + s)
                                                {
                                                        //rsztowardは当然のように三角形とアーカーのサイズの範囲内にある場合の値とカーソルは矢印型に変更の時だけ利用する
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
                                                        // Direction 1, the top-left corner. Values 1 to 8
                                                        // are passed to the print-area Resize calls on later
                                                        // drag passes.
                                                        rsztoward = 1; //左上<-----カーソルが印刷領域の左上角をクリックするとき
                                                }
                                                else if (x > areaFrameRight - s && x <= areaFrameRight + s && y > areaFrameBottom - s && y <= areaFrameBottom + s)
                                                {
                                                        // The bottom-right corner lies on the same diagonal
                                                        // as the top-left one, so it uses the same NWSE
                                                        // cursor.
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
                                                        // Direction 2, the bottom-right corner.
                                                        rsztoward = 2; //右下<------カーソルが印刷領域の右下角をクリックするとき
                                                }
                                                else if (x > areaFrameLeft - s && x < areaFrameLeft + s && y >= areaFrameBottom - s && y < areaFrameBottom + s)
                                                {
                                                        // The bottom-left and top-right corners lie on the
                                                        // other diagonal and use the NESW cursor.
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeNESW;
                                                        // Direction 3, the bottom-left corner.
                                                        rsztoward = 3; //左下<---カーソルが印刷領域の左下角をクリックするとき
                                                }
                                                else if (x >= areaFrameRight - s && x < areaFrameRight + s && y >= areaFrameTop - s && y < areaFrameTop + s)
                                                {
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeNESW;
                                                        // Direction 4, the top-right corner.
                                                        rsztoward = 4; //右上<---カーソルが印刷領域の右上部の角をクリックするとき
                                                }
                                                else if (x >= areaFrameLeft - s && x < areaFrameLeft + s && y >= areaFrameTop && y <= areaFrameBottom)
                                                {
                                                        // Left edge band, 2s wide, limited vertically to the
                                                        // area's own top-to-bottom span. Points beyond that
                                                        // span near a corner were already caught by the
                                                        // corner tests.
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeWE;
                                                        // Direction 5, the left edge.
                                                        rsztoward = 5; //左<----カーソルが印刷領域の左をクリックするとき
                                                }
                                                else if (x > areaFrameRight - s && x <= areaFrameRight + s && y >= areaFrameTop && y <= areaFrameBottom)
                                                {
                                                        // Right edge, horizontal-only cursor.
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeWE;
                                                        // Direction 6, the right edge.
                                                        rsztoward = 6; //右<------カーソルが印刷領域の右をクリックするとき
                                                }
                                                else if (y > areaFrameBottom - s && y <= areaFrameBottom + s && x >= areaFrameLeft && x <= areaFrameRight)
                                                {
                                                        // Bottom edge, limited horizontally to the area's
                                                        // left-to-right span.
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeNS;
                                                        // Direction 7, the bottom edge.
                                                        rsztoward = 7; //下<------カーソルが印刷領域の下をクリックするとき
                                                }
                                                else if (y >= areaFrameTop - s && y < areaFrameTop + s && x >= areaFrameLeft && x <= areaFrameRight)
                                                {
                                                        // Top edge, the last zone tested.
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeNS;
                                                        // Direction 8, the top edge.
                                                        rsztoward = 8; //上<--カーソルが印刷領域の上部をクリックするとき
                                                }
                                                else
                                                {

                                                        // Outside every zone the arrow is restored only when
                                                        // no move is in progress, so a move cursor is not
                                                        // replaced. The direction is cleared in both cases.
                                                        if (!moving)//印刷領域の範囲内にいないだろう前提は動いていないものは
                                                        {
                                                                labelPic.Cursor = System.Windows.Forms.Cursors.Arrow;
                                                        }
                                                        // A zero direction makes the next drag pass do
                                                        // nothing to the areas.
                                                        rsztoward = 0;
                                                }

                                                }
                                        }
                                        // The print-area path always ends here. The line and item
                                        // handling below therefore runs only when exactly one
                                        // group is active.
                                        return;
                                        }
                        // A group without an item, or a locked group, is never resized. actived is
                        // not null here, because the method has already returned unless exactly
                        // one group was active.
                        if (actived.item == null || actived.isLock) return;
                        // Snapshot taken before either branch below can change the item, including
                        // the hover-time font bookkeeping in the item branch.
                        backup = actived.item.Copy();

                        //_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/
                        //罫線の場合
                        if (actived.item is LineItem && ((LineItem)actived.item).item.lineItemType == LineItemType.Line)
                        {
                                // Only items of line type Line take this path. Other LineItem
                                // kinds fall through to the box-based handling further down.
                                LineItem line = (LineItem)actived.item;
                                // The current endpoints are kept in locals. They drive hit-testing
                                // and the choice of cursor shape.
                                float leftBK = line.item.x;
                                float topBK = line.item.y;
                                float rightBK = line.item.endX;
                                float bottomBK = line.item.endY;

                                // Hover pass for a line. Only its two endpoints are grab points,
                                // so this branch sets rsztoward only to 0, 1 or 2.
                                if (!resizing)
                                {
                                        // Same grab tolerance as for print areas: 4 at
                                        // scalePercent 100, 2 at 200.
                                        int s = System.Convert.ToInt32(4 / (ownerChildLayout.vop.scalePercent / 100));
                                        //The cursor is located on the original point
                                        if (x >= leftBK - s && y >= topBK - s && x <= leftBK + s && y <= topBK + s)
                                        {
                                                //Standby sizing handling coordinate number setting
                                                if (topBK == bottomBK) //With the horizontal lines  
                                                {
                                                        // topBK equal to bottomBK means both ends share a Y,
                                                        // a horizontal line, so only the west-east cursor is
                                                        // shown. Equal X values mean a vertical line and the
                                                        // north-south cursor. Any other slope gets the
                                                        // diagonal NWSE cursor.
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeWE;
                                                }
                                                else if (leftBK == rightBK) //With the perpendicular lines
                                                {
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeNS;
                                                }
                                                else
                                                {
                                                        //Normal lines
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
                                                }
                                                // Direction 1 means the start point (x, y) is the
                                                // one being dragged.
                                                rsztoward = 1;
                                        }
                                        //The cursor is located at the target point
                                        else if (x >= rightBK - s && y >= bottomBK - s && x <= rightBK + s && y <= bottomBK + s)
                                        {
                                                //Standby sizing handling coordinate number setting
                                                if (topBK == bottomBK) //With horizontal lines
                                                {
                                                        // The end point uses the same three cursor shapes as
                                                        // the start point, chosen by the same tests.
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeWE;
                                                }
                                                else if (leftBK == rightBK) //With vertical lines
                                                {
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeNS;
                                                }
                                                else
                                                {
                                                        //Normal lines
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
                                                }
                                                // Direction 2 means the end point (endX, endY) is
                                                // the one being dragged.
                                                rsztoward = 2;
                                        }
                                        else
                                        {
                                                // Pointer is on neither endpoint: as with print
                                                // areas, the cursor is reset only when not moving,
                                                // and the direction is cleared.
                                                if (!moving)
                                                {
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.Arrow;
                                                }
                                                rsztoward = 0;
                                        }
                                }
                                else
                                {
                                        //ハンドルが選択した状態でサイズ異動処理
                                        if (0 != rsztoward)
                                        {
                                                // The cross cursor is shown for every drag step of a
                                                // line endpoint. A copy of the line is then kept in
                                                // bk for the change test at the end of this branch.
                                                labelPic.Cursor = System.Windows.Forms.Cursors.Cross;

                                                //罫線のコピーを作る
                                                LineItem bk = (LineItem)line.Copy();
                                                //Shiftキーを押してないと罫線の角度に基づいての座標移動があります。
                                                if (Control.ModifierKeys != System.Windows.Forms.Keys.Shift && line.isOpliqe)
                                                {
                                                        //リサイズ作業の指定の座標と狙った待機線との交差座標を取得した場合
                                                        if (rsztoward == 1)
                                                        {
                                                                // This branch runs when the modifier state is not
                                                                // exactly Shift alone and the line's isOpliqe is
                                                                // true; Shift held together with another key also
                                                                // counts as not Shift. The point starts as the
                                                                // current start point and PointStandbyLine may
                                                                // overwrite it through ref.
                                                                Point StandbyLinePoint = new Point((int)line.item.x, (int)line.item.y);

                                                                // The snap is tried with the raw pointer e rather
                                                                // than x and y, and with a fixed 11.8f. When it
                                                                // returns true, the start point takes the returned
                                                                // point.
                                                                if (PointStandbyLine(line, line.item.x, line.item.y, 11.8f, e.X, e.Y, ref StandbyLinePoint))
                                                                {
                                                                        // The int point is narrowed to short for storage. In
                                                                        // an unchecked context, values outside the short
                                                                        // range wrap.
                                                                        line.item.x = (short)StandbyLinePoint.X;
                                                                        line.item.y = (short)StandbyLinePoint.Y;
                                                                }
                                                                else
                                                                {
                                                                        // Without a snap, the line's own Resize moves the
                                                                        // start by the caller's xResize and yResize. It also
                                                                        // gets et, and may update rsztoward.
                                                                        line.Resize(xResize, yResize, ref rsztoward, et);
                                                                }
                                                        }
                                                        else if (rsztoward == 2)
                                                        {
                                                                // Same snap attempt for the end point, starting from
                                                                // its current position.
                                                                Point StandbyLinePoint = new Point((int)line.item.endX, (int)line.item.endY);
                                                                if (PointStandbyLine(line, line.item.endX, line.item.endY, 11.8f, e.X, e.Y, ref StandbyLinePoint))
                                                                {
                                                                        // An accepted snap replaces the end point, narrowed
                                                                        // to short like the start point.
                                                                        line.item.endX = (short)StandbyLinePoint.X;
                                                                        line.item.endY = (short)StandbyLinePoint.Y;
                                                                }
                                                                else
                                                                {
                                                                        // Otherwise the end moves by the caller's offsets
                                                                        // through the line's Resize.
                                                                        line.Resize(xResize, yResize, ref rsztoward, et);
                                                                }
                                                        }
                                                }
                                                //Shiftを押した形は、縦横対比に基づいて、現地で行ったり来たり又行われていたサイズ異動する
                                                else
                                                {
                                                        // Path for Shift held alone, or for lines whose
                                                        // isOpliqe is false. resized stays true unless a
                                                        // snapped point is accepted; while it is true, the
                                                        // dragged point is forced onto a horizontal or
                                                        // vertical line through the fixed end.
                                                        bool resized = true;

                                                        //リサイズ作業の指定の座標と狙った待機線との交差座標を取得した場合
                                                        if (rsztoward == 1)
                                                        {
                                                                // The start point is seeded with its current
                                                                // position before the snap attempt.
                                                                Point StandbyLinePoint = new Point((int)line.item.x, (int)line.item.y);
                                                                // Same snap attempt as on the oblique path, but its
                                                                // result may be refused below.
                                                                if (PointStandbyLine(line, line.item.x, line.item.y, 11.8f, e.X, e.Y, ref StandbyLinePoint))
                                                                {
                                                                        // A snap is kept only if it keeps an axis-aligned
                                                                        // line aligned. For a vertical line (x equals endX)
                                                                        // the snapped X must equal endX, and for a
                                                                        // horizontal line the snapped Y must equal endY. A
                                                                        // line that is neither accepts any snapped point.
                                                                        // For example, start (10,5), end (10,40) and snapped
                                                                        // point (12,5) is refused.
                                                                        if ((line.item.x != line.item.endX || line.item.endX == StandbyLinePoint.X) && (line.item.y != line.item.endY || line.item.endY == StandbyLinePoint.Y))
                                                                        {
                                                                                line.item.x = (short)StandbyLinePoint.X;
                                                                                line.item.y = (short)StandbyLinePoint.Y;
                                                                                // Accepted snap: the axis-constrained resize below
                                                                                // is skipped.
                                                                                resized = false;
                                                                        }
                                                                }

                                                                // No snap, or a refused one: the start point is
                                                                // constrained to one axis instead.
                                                                if (resized)
                                                                {
                                                                        // The larger of the horizontal and vertical pointer
                                                                        // distances from the fixed end picks the axis. For
                                                                        // example, end (50,40) and pointer (0,20) give 50
                                                                        // against 20, so the horizontal form runs. From a
                                                                        // start of (10,10) it passes offsets (-10, 30),
                                                                        // which lead from the start to (0,40), on the end's
                                                                        // row.
                                                                        if (Math.Abs(x - line.item.endX) >= Math.Abs(y - line.item.endY))
                                                                        {
                                                                                // The offsets lead from the start to (pointer X, end
                                                                                // Y), so the requested line is horizontal.
                                                                                line.Resize(x - line.item.x, line.item.endY - line.item.y, ref rsztoward, et);
                                                                        }
                                                                        else
                                                                        {
                                                                                // The offsets lead from the start to (end X, pointer
                                                                                // Y), a vertical line. An exact tie in distance goes
                                                                                // to the horizontal form above because of >=.
                                                                                line.Resize(line.item.endX - line.item.x, y - line.item.y, ref rsztoward, et);
                                                                        }
                                                                }
                                                        }
                                                        else //2
                                                        {
                                                                // Any direction other than 1 is treated here as
                                                                // dragging the end point, seeded with its current
                                                                // position.
                                                                Point StandbyLinePoint = new Point((int)line.item.endX, (int)line.item.endY);
                                                                if (PointStandbyLine(line, line.item.endX, line.item.endY, 11.8f, e.X, e.Y, ref StandbyLinePoint))
                                                                {
                                                                        // Mirror of the start-point rule. A vertical line
                                                                        // needs the snapped X to equal the start X, and a
                                                                        // horizontal line needs the snapped Y to equal the
                                                                        // start Y.
                                                                        if ((line.item.x != line.item.endX || line.item.x == StandbyLinePoint.X) && (line.item.y != line.item.endY || line.item.y == StandbyLinePoint.Y))
                                                                        {
                                                                                line.item.endX = (short)StandbyLinePoint.X;
                                                                                line.item.endY = (short)StandbyLinePoint.Y;
                                                                                // Accepted snap: no axis-constrained resize for the
                                                                                // end point.
                                                                                resized = false;
                                                                        }
                                                                }

                                                                // The end point is constrained to one axis through
                                                                // the start point.
                                                                if (resized)
                                                                {
                                                                        // The same axis choice is measured from the start
                                                                        // point. The offsets lead from the end to (pointer
                                                                        // X, start Y) or to (start X, pointer Y). A tie goes
                                                                        // to the horizontal form.
                                                                        if (Math.Abs(x - line.item.x) >= Math.Abs(y - line.item.y))
                                                                        {
                                                                                line.Resize(x - line.item.endX, line.item.y - line.item.endY, ref rsztoward, et);
                                                                        }
                                                                        else
                                                                        {
                                                                                line.Resize(line.item.x - line.item.endX, y - line.item.endY, ref rsztoward, et);
                                                                        }
                                                                }
                                                        }
                                                }

                                                // The group's Resize runs after every endpoint drag
                                                // step, whichever branch ran and whether or not a
                                                // point moved.
                                                actived.Resize();

                                                // modified is raised only when some endpoint differs
                                                // from the copy bk. isItemResized is decided
                                                // separately at the end, from backup.
                                                if (bk.item.x != line.item.x || bk.item.y != line.item.y || bk.item.endX != line.item.endX || bk.item.endY != line.item.endY)
                                                {
                                                        this.modified = true;
                                                }
                                        }
                                }
                        }
                        else //罫線ではない場合
                        {
                                // isRstOk marks items whose box may be stretched only along one
                                // axis. The hover tests below then offer no corners and only the
                                // edges across the item's width.
                                bool isRstOk = false;
                                // isFontItem starts true and is cleared only for item kinds
                                // outside those tested below.
                                bool isFontItem = true;

                                //フォントのチェックが必要なアイテムかどうかを判定する
                                if (!(actived.item is CounterItem))
                                {
                                        // Counter items skip every test and stay font items. Text
                                        // items that are not text boxes also stay font items.
                                        if (
                                                !(actived.item is TextItem)
                                                || ((TextItem)actived.item).item.isTextBox
                                        )
                                        {
                                                // Price, date-time and preset-number items also keep
                                                // isFontItem true.
                                                if (
                                                        !(actived.item is PriceItem)
                                                        && !(actived.item is DateTimeItem)
                                                        && !(actived.item is PresetNoItem)
                                                        && !(actived.item is CounterItem)
                                                )
                                                {
                                                        // From here on the item is none of the kinds above.
                                                        // That covers text boxes as well as item kinds not
                                                        // named above.
                                                        DiscountItem discount = actived.item as DiscountItem;
                                                        // A discount item of any type except Barcode keeps
                                                        // isFontItem true. For everything else, the
                                                        // special-item test below decides.
                                                        if (
                                                                discount == null
                                                                || discount.item.type == DiscountItemType.Barcode
                                                        )
                                                        {
                                                                SpecialItem special = actived.item as SpecialItem;
                                                                // Among the remaining items only special items of
                                                                // type Tax or PrintPage count as font items, so text
                                                                // boxes and barcode discounts, for example, skip the
                                                                // font checks.
                                                                isFontItem =
                                                                        special != null
                                                                        && (
                                                                                special.item.specialType == SpecialItemTypeEnum.Tax
                                                                                || special.item.specialType == SpecialItemTypeEnum.PrintPage
                                                                        );
                                                        }
                                                }
                                        }
                                }
                                if (isFontItem)
                                {
                                        // The cast relies on every kind counted as a font item
                                        // implementing IMyFont.
                                        IMyFont myFont = (IMyFont)actived.item;
                                        // With a non-outline main font, only the kinds listed
                                        // below may still be resized, and then only along one
                                        // axis. Date-time items and any other kind return here
                                        // unchanged.
                                        if (!fm.IsOutlineFont(myFont.myFont))
                                        {
                                                //ビットマップフォントで出来ているカウンタ、テキスト、金額、特殊（消費税など）項目、金額などオブジェクトのサイズ変更はしない方向
                                                //カウンタやテキスト、金額などターゲット物についてのサイズ調整 かつスペシャルアイテムはチェックを付けないのにリサイズ可能です。
                                                if ((actived.item is CounterItem)
                                                        || (actived.item is TextItem)
                                                        || (actived.item is PriceItem)
                                                        || (actived.item is PresetNoItem)
                                                        || (actived.item is DiscountItem && ((DiscountItem)actived.item).item.type != DiscountItemType.Barcode)
                                                        || (actived.item is SpecialItem && ((SpecialItem)actived.item).item.specialType == SpecialItemTypeEnum.Tax)
                                                        || (actived.item is SpecialItem && ((SpecialItem)actived.item).item.specialType == SpecialItemTypeEnum.PrintPage))
                                                {
                                                        // Non-outline main font on an allowed kind:
                                                        // stretching is limited to one axis.
                                                        isRstOk = true;
                                                }
                                                //それ以外はサイズ変更しない
                                                else
                                                {
                                                        // Returning here also skips the final comparison
                                                        // with backup, so isItemResized is left as it was.
                                                        return;
                                                }
                                        }

                                        //外字フォントの場合
                                        if (actived.item is PriceItem)
                                        {
                                                //但し外字の場合、括弧付き消費税の括弧についてはアーカサイズ変更できないみたいです。
                                                PriceItem price = (PriceItem)actived.item;
                                                //括弧をサイズ変更します。
                                                if (0 < price.item.pricePro.markCode.Length)
                                                {
                                                        // A price mark (non-empty markCode) in an outline
                                                        // font is allowed to resize with the item. In a
                                                        // non-outline font it limits the whole item to one
                                                        // axis.
                                                        if (fm.IsOutlineFont(price.item.pricePro.markFont))
                                                        {
                                                                // The price item's isMarkResize flag is set during
                                                                // the hover pass, before any drag.
                                                                price.isMarkResize = true;
                                                        }
                                                        else
                                                        {
                                                                // A non-outline mark font restricts the price item
                                                                // even when its main font is an outline font.
                                                                isRstOk = true;
                                                        }
                                                }
                                                //値段の小数点、小数点以下はサイズ変更が有効かどうか
                                                if (price.item.decimalBit > 0)
                                                {
                                                        //個別の属性ならば、小数点、小数点以下は存在しない
                                                        if (!price.item.decimalPrivateFont)
                                                        {
                                                                // Without a private decimal font, the decimal part
                                                                // follows the main font, so the main font is copied
                                                                // into decimalFont before the test. The copy is
                                                                // written to the item on hover passes too, not only
                                                                // while dragging.
                                                                price.item.decimalFont = price.myFont.Copy();
                                                        }
                                                        // A non-outline decimal font also limits the price
                                                        // item to one axis.
                                                        if (!fm.IsOutlineFont(price.item.decimalFont))
                                                        {
                                                                // Restricted by the decimal font.
                                                                isRstOk = true;
                                                        }
                                                }
                                        }

                                        //Discountアイテムの場合。
                                        DiscountItem discountFontCheck = actived.item as DiscountItem;
                                        // Discount items: each sub-type checks the font of its own
                                        // part. An outline font sets that part's MarkResize, and a
                                        // non-outline one limits the item to one axis.
                                        if (discountFontCheck != null)
                                        {
                                                //通常価格
                                                if (discountFontCheck.item.type == DiscountItemType.OldPrice)
                                                {
                                                        //大型の場合、個人の文字列が有効かどうか
                                                        if (0 < discountFontCheck.oldPrice.price.price.markCode.Length)
                                                        {
                                                                // Old price: the mark font is checked only when the
                                                                // mark code is non-empty.
                                                                if (this.ownerChildLayout.owner.owner.owner.fontManager.IsOutlineFont(discountFontCheck.oldPrice.price.price.markFont))
                                                                {
                                                                        // Outline mark font: the old-price mark may resize.
                                                                        discountFontCheck.oldPrice.MarkResize = true;
                                                                }
                                                                else
                                                                {
                                                                        // Non-outline mark font: the item is restricted.
                                                                        isRstOk = true;
                                                                }
                                                        }
                                                }

                                                //特別価格
                                                if (discountFontCheck.item.type == DiscountItemType.NewPrice)
                                                {
                                                        //大型の場合、個人の文字列が有効かどうか
                                                        if (0 < discountFontCheck.newPrice.price.price.markCode.Length)
                                                        {
                                                                // New price: same rule as the old price, using its
                                                                // own mark code and font.
                                                                if (this.ownerChildLayout.owner.owner.owner.fontManager.IsOutlineFont(discountFontCheck.newPrice.price.price.markFont))
                                                                {
                                                                        // Outline mark font: the new-price mark may resize.
                                                                        discountFontCheck.newPrice.MarkResize = true;
                                                                }
                                                                else
                                                                {
                                                                        // Non-outline mark font: the item is restricted.
                                                                        isRstOk = true;
                                                                }
                                                        }
                                                }

                                                //割引単価
                                                if (discountFontCheck.item.type == DiscountItemType.PriceDisc)
                                                {
                                                        // Unit-price discount: the unit font is tested with
                                                        // no mark-code check.
                                                        if (this.ownerChildLayout.owner.owner.owner.fontManager.IsOutlineFont(discountFontCheck.priceSub.sub.unitFont))
                                                        {
                                                                // Outline unit font: the unit part may resize.
                                                                discountFontCheck.priceSub.MarkResize = true;
                                                        }
                                                        else
                                                        {
                                                                // Non-outline unit font: the item is restricted.
                                                                isRstOk = true;
                                                        }
                                                }

                                                //割引率
                                                if (discountFontCheck.item.type == DiscountItemType.PercentDisc)
                                                {
                                                        // Percent discount: the unit font is tested the same
                                                        // way as for the unit-price discount.
                                                        if (this.ownerChildLayout.owner.owner.owner.fontManager.IsOutlineFont(discountFontCheck.percentSub.sub.unitFont))
                                                        {
                                                                // Outline unit font: the percent part may resize.
                                                                discountFontCheck.percentSub.MarkResize = true;
                                                        }
                                                        else
                                                        {
                                                                // Non-outline unit font: the item is restricted.
                                                                isRstOk = true;
                                                        }
                                                }
                                        }
                                }

                                //図表の座標、幅、高さを取得
                                int itemX, itemY;
                                // The displayed top-left of the group. Width and height are added
                                // to it to get the far edges.
                                actived.GetShowCoordinate(out itemX, out itemY);
                                float itemLeft = (float)itemX, itemTop = (float)itemY, itemRight, itemBottom;
                                // Right and bottom assume no rotation here. They are replaced
                                // below for quarter turns.
                                itemRight = itemX + actived.item.width;
                                itemBottom = itemY + actived.item.height;
                                //回転処理あり
                                if (actived.item.itemBase.printProperty.rotate == ItemRotate.Rotate90 || actived.item.itemBase.printProperty.rotate == ItemRotate.Rotate270)
                                {
                                        // At 90 or 270 rotation the item's width runs vertically
                                        // on screen, so width and height swap. For example, width
                                        // 40 and height 10 at (0,0) rotated 90 give right 10 and
                                        // bottom 40.
                                        itemRight = itemX + actived.item.height;
                                        itemBottom = itemY + actived.item.width;
                                }

                                // Hover pass for a boxed item, using the same zone order as for
                                // print areas: corners first, then edges.
                                if (!resizing)
                                {
                                        // Same grab tolerance as above: 4 at scalePercent 100.
                                        int s = System.Convert.ToInt32(4 / (ownerChildLayout.vop.scalePercent / 100));
                                        // Corners go only to items without the one-axis
                                        // restriction. For restricted items a corner hit changes
                                        // neither the cursor nor rsztoward.
                                        if (x >= itemLeft - s && x < itemLeft + s && y >= itemTop - s && y < itemTop + s)
                                        {
                                                //Fixed fonts in Cursors.SizeNWSE drag are similar
                                                if (!isRstOk)
                                                {
                                                        //rsztowardは当然のように三角形とアーカーのサイズの範囲内にある場合の値とカーソルは矢印型に変更の時だけ利用する
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
                                                        // Direction 1, the item's top-left corner.
                                                        rsztoward = 1; //左上<-----カーソルが印刷領域の左上角をクリックするとき
                                                }
                                        }
                                        else if (x > itemRight - s && x <= itemRight + s && y > itemBottom - s && y <= itemBottom + s)
                                        {
                                                //Fixed fonts in Cursors.SizeNWSE and drag
                                                if (!isRstOk)
                                                {
                                                        // Bottom-right corner, offered only to unrestricted
                                                        // items.
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
                                                        // Direction 2, the bottom-right corner.
                                                        rsztoward = 2; //右下<------カーソルが印刷領域の右下角をクリックするとき
                                                }
                                        }
                                        else if (x > itemLeft - s && x < itemLeft + s && y >= itemBottom - s && y < itemBottom + s)
                                        {
                                                //Fixed fonts in Cursors.SizeNESW and drag
                                                if (!isRstOk)
                                                {
                                                        // Bottom-left corner, NESW cursor.
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeNESW;
                                                        // Direction 3, the bottom-left corner.
                                                        rsztoward = 3; //左下<---カーソルが印刷領域の左下角をクリックするとき
                                                }
                                        }
                                        else if (x >= itemRight - s && x < itemRight + s && y >= itemTop - s && y < itemTop + s)
                                        {
                                                //Fixed fonts in Cursors.SizeNWSE and drag
                                                if (!isRstOk)
                                                {
                                                        // Top-right corner, NESW cursor.
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeNESW;
                                                        // Direction 4, the top-right corner.
                                                        rsztoward = 4; //右上<---カーソルが印刷領域の右上部の角をクリックするとき
                                                }
                                        }
                                        else if (x >= itemLeft - s && x < itemLeft + s && y >= itemTop && y <= itemBottom)
                                        {
                                                //If magnification is the same, each direction is independent of drag (also for a counter is it OK magnification does not vary in each direction)
                                                if (isRstOk)
                                                {
                                                        //primary font is fixed in the right-left but "drag" is not allowed magnified size is limited direction is adapted to the.
                                                        if (actived.item.itemBase.printProperty.rotate == ItemRotate.Rotate0 || actived.item.itemBase.printProperty.rotate == ItemRotate.Rotate180)
                                                        {
                                                                // With the restriction, the left and right edges
                                                                // work only at 0 or 180 rotation, where the item's
                                                                // width lies horizontally. At other rotations the
                                                                // hit changes nothing.
                                                                labelPic.Cursor = System.Windows.Forms.Cursors.SizeWE;
                                                                // Direction 5, the item's left edge.
                                                                rsztoward = 5; //左<----カーソルが印刷領域の左をクリックするとき
                                                        }
                                                }
                                                else
                                                {
                                                        // Unrestricted items always get the left edge.
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeWE;
                                                        // Direction 5 for an unrestricted item.
                                                        rsztoward = 5; //左<----カーソルが印刷領域の左をクリックするとき
                                                }
                                        }
                                        else if (x > itemRight - s && x <= itemRight + s && y >= itemTop && y <= itemBottom)
                                        {
                                                //每个功能是独立的drag な拡大は同じの倍率（カウンタも同じであることを利用で倍率が変わらない方向も独立して拡大）
                                                if (isRstOk)
                                                {
                                                        //左右固定フォントやドラッグ拡大方向は同じで限定されたサイズ拡大はrsztowardに適合する。
                                                        if (actived.item.itemBase.printProperty.rotate == ItemRotate.Rotate0 || actived.item.itemBase.printProperty.rotate == ItemRotate.Rotate180)
                                                        {
                                                                // Restricted right edge, again only at 0 or 180
                                                                // rotation.
                                                                labelPic.Cursor = System.Windows.Forms.Cursors.SizeWE;
                                                                // Direction 6, the item's right edge.
                                                                rsztoward = 6; //右<------カーソルが印刷領域の右をクリックするとき
                                                        }
                                                }
                                                else
                                                {
                                                        // Unrestricted items always get the right edge.
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeWE;
                                                        // Direction 6 for an unrestricted item.
                                                        rsztoward = 6; //右<------カーソルが印刷領域の右をクリックするとき
                                                }
                                        }
                                        else if (y > itemBottom - s && y <= itemBottom + s && x >= itemLeft && x <= itemRight)
                                        {
                                                //サイズ変更の方向が規制されている場合、上下に固定されているフォントをドラッグすることはできません
                                                if (isRstOk)
                                                {
                                                        // With the restriction, the top and bottom edges
                                                        // work only at 90 or 270 rotation, where the width
                                                        // lies vertically. A restricted item can therefore
                                                        // be stretched only along its width.
                                                        if (actived.item.itemBase.printProperty.rotate == ItemRotate.Rotate90 || actived.item.itemBase.printProperty.rotate == ItemRotate.Rotate270)
                                                        {
                                                                // Restricted bottom edge at a quarter turn.
                                                                labelPic.Cursor = System.Windows.Forms.Cursors.SizeNS;
                                                                // Direction 7, the item's bottom edge.
                                                                rsztoward = 7; //下<------カーソルが印刷領域の下をクリックするとき
                                                        }
                                                }
                                                else
                                                {
                                                        // Unrestricted items always get the bottom edge.
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeNS;
                                                        // Direction 7 for an unrestricted item.
                                                        rsztoward = 7; //下<------カーソルが印刷領域の下をクリックするとき
                                                }
                                        }
                                        else if (y >= itemTop - s && y < itemTop + s && x >= itemLeft && x <= itemRight)
                                        {
                                                //サイズ変更方向が制限がされている場合 ソードに固定フォントの場合ドラッグはできません
                                                if (isRstOk)
                                                {
                                                        // Restricted top edge, only at 90 or 270 rotation.
                                                        if (actived.item.itemBase.printProperty.rotate == ItemRotate.Rotate90 || actived.item.itemBase.printProperty.rotate == ItemRotate.Rotate270)
                                                        {
                                                                // Restricted top edge at a quarter turn.
                                                                labelPic.Cursor = System.Windows.Forms.Cursors.SizeNS;
                                                                // Direction 8, the item's top edge.
                                                                rsztoward = 8; //上<--カーソルが印刷領域の上部をクリックするとき
                                                        }
                                                }
                                                else
                                                {
                                                        // Unrestricted items always get the top edge.
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.SizeNS;
                                                        // Direction 8 for an unrestricted item.
                                                        rsztoward = 8; //上<--カーソルが印刷領域の上部をクリックするとき
                                                }
                                        }
                                        else
                                        {
                                                // Outside every zone: the arrow is restored only
                                                // when not moving, and the direction is cleared.
                                                if (!moving)
                                                {
                                                        labelPic.Cursor = System.Windows.Forms.Cursors.Arrow;
                                                }
                                                // A zero direction means the following drag passes
                                                // leave the item alone.
                                                rsztoward = 0;
                                        }
            
                                }
                                else
                                {
                                        //サイズ変更
                                        if (rsztoward > 0)
                                        {
                                                // Drag pass for items. The item's own Resize gets
                                                // the pointer position, the direction by reference
                                                // and et, and only when a hover pass left a positive
                                                // direction.
                                                actived.item.Resize(x, y, ref rsztoward, et);
                                                // The group is refreshed from the resized item.
                                                actived.Resize();
                                                // isResizing is set on the group after each drag
                                                // step. Nothing here clears it.
                                                actived.isResizing = true;
                                        }
                                }
                        }

                        // Any difference from the snapshot raises isItemResized, for lines as well
                        // as other items. It is never cleared here.
                        if (!backup.Equals(actived.item))
                        {
                                this.isItemResized = true; //サイズ変更されるアイテムのフラグビット
                        }
                        // The snapshot is released once it has been compared.
                        backup.Dispose();
                }
        }
}
