/*
 * Renders the label preview. DrawItems turns the owner layout's label to match its rotation,
 * paints each printable ItemGroup into a margin rectangle, then paints character counts for text
 * items. The layout header selects one of three modes: free-size, free-barcode or the plain
 * layout. In the two free modes, groups that would print nothing are skipped. While the mode's
 * isEdit flag is set, a first pass boxes each free entry and records its scaled rectangle, and a
 * second pass uses those rectangles for red top-edge marks and green arrows to the entry each one
 * hangs from. Several origin shifts on the Graphics run in a fixed order, so every drawing step
 * depends on the shifts before it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using SkiaSharp;
namespace neoXPartner
{
    public partial class LayoutLabelView : ItemView, ILayoutCheckView, IUIAppColorSet
    {
		/// <summary>
		/// Draws onto g and moves its origin with paired TranslateTransform calls rather than
		/// saving and restoring its state. The plain branch shifts back by exactly the opening
		/// amount. The free branches shift back and forth by rulerZeroX + 26 and rulerZeroY + 26.
		/// The et argument is only handed on to Paint and PaintCharCount.
		/// </summary>
		private void DrawItems(System.Drawing.Graphics g, EncodeTransfer et)
		{
            // Offsets the painting below by rulerZeroX + rulerSize horizontally and rulerZeroY +
            // rulerSize vertically. Each branch shifts back before its crosshair, whose
            // coordinates then add the offsets themselves.
            g.TranslateTransform(rulerZeroX + rulerSize, rulerZeroY + rulerSize);
            float scale = 1.0f;            
            // scale carries the zoom as a percentage: the guide code divides the same value by
            // 100, so 150 means 1.5 times. Only the plain branch passes this local to Paint; the
            // free branches read scalePercent directly.
            scale = ownerChildLayout.vop.scalePercent;

            // For R90, RotationLabel is applied once to the object returned by Copy, not to the
            // label that GetLabel returned. Any rotation other than R90 or R270 uses the label as
            // returned.
            var printLabel = ownerChildLayout.GetLabel();
            if(ownerChildLayout.rotation == LabelRotation.R90)
            {
                printLabel = printLabel.Copy();
                printLabel.RotationLabel();
            }
            if (ownerChildLayout.rotation == LabelRotation.R270)
            {
                // R270 is reached as three applications of the same quarter-turn step that R90
                // uses once.
                printLabel = printLabel.Copy();
                printLabel.RotationLabel();
                printLabel.RotationLabel();
                printLabel.RotationLabel();
            }

            // Width comes from the possibly rotated label but height from the layout's GetHeightD.
            // Both are truncated to int before any margin arithmetic.
            var widthD = (int)printLabel.widthD;
            var heightD = (int)ownerChildLayout.GetHeightD();
            
            // For the quarter-turn rotations the layout height becomes the width, and the rotated
            // label's heightD becomes the height.
            if (ownerChildLayout.rotation == LabelRotation.R90 ||
                ownerChildLayout.rotation == LabelRotation.R270)
            {
                widthD = (int)ownerChildLayout.GetHeightD();
                heightD = (int)printLabel.heightD;
            }
            
            
            // Free-size mode filters and paints the groups. While freeSize.isEdit is set it then
            // overlays boxes, top-edge marks and hang arrows built from the freeSize entries.
            if (ownerChildLayout.header.isFreeSize)
            {
                //프리사이즈로 출력되지 않는 그룹은 일괄 무시
                var ignoreGroup = new List<ItemGroup>();
                // A group is kept only if IsPrintOut is true and it holds at least one item. While
                // editing, any item keeps it; otherwise it needs an item whose isNull is false, or
                // a LineItem. An empty group stays in ignoreGroup because the loop never runs.
                foreach (var group in ownerChildLayout.groups)
                {
                    var allItems = group.GetAllItems();
                    bool ignore = true;

                    if(group.IsPrintOut())
                    {
                        foreach(var item in allItems)
                        {
                            // The edit flag is tested before each item's own state, so in edit
                            // mode the first item of a printed group decides and the loop stops
                            // there.
                            if(ownerChildLayout.freeSize.isEdit || !item.isNull)
                            {
                                ignore = false;
                                break;
                            }
                            if(item is LineItem)
                            {
                                ignore = false;
                                break;
                            }
                        }
                    }
                    
                    if(ignore)
                    {
                        ignoreGroup.Add(group);
                    }
                }

                // Only groups left out of ignoreGroup are painted; the rectangle is rebuilt for
                // each group from the same margins.
                foreach (var group in ownerChildLayout.groups)
                {
                    if(ignoreGroup.Contains(group))
                    {
                        continue;
                    }
                    // The rectangle starts at the left and top margins, but its width and height
                    // subtract only the right and bottom margins. With widthD 400, left 10 and
                    // right 20 it starts at X 10 with width 380.
                    var rec = new Rectangle((int)printLabel.leftMarginD, (int)printLabel.topMarginD, widthD - (int)printLabel.rightMarginD, heightD - (int)printLabel.bottomMarginD);
                    // With page direction Dir180 the vertical margins trade places: Y becomes the
                    // bottom margin and the height is heightD minus the top margin.
                    if(ownerChildLayout.printSetting.pageDir == PageDir.Dir180)
                    {
                        rec = new Rectangle((int)printLabel.leftMarginD, (int)printLabel.bottomMarginD, widthD - (int)printLabel.rightMarginD, heightD - (int)printLabel.topMarginD);
                    }
                    // isRecLine is cleared before Paint. The crosshair below needs it to still be
                    // false on the active group after this pass.
                    group.isRecLine = false;
                    // The last rectangle covers the whole picture box, labelPic, at its current
                    // width and height.
                    group.Paint(g, ownerChildLayout.vop.scalePercent, et, rec, new Rectangle(0, 0, labelPic.Width, labelPic.Height));                    
                }

                // Counts active groups but stops at the second, so activeCount ends as 0, 1 or 2.
                // activeGroup is the last active group seen, and only a count of exactly 1 allows
                // the crosshair.
                var activeCount = 0;
                ItemGroup activeGroup = null;
                foreach (var group in ownerChildLayout.groups)
                {
                    if (group.isActived)
                    {
                        activeGroup = group;
                        if (++activeCount > 1)
                        {
                            break;
                        }
                    }
                }

                // Character counts are painted for every TextItem in the layout, including items
                // whose groups were ignored above. A snapshot list is iterated.
                var items = ownerChildLayout.items.ToList();
                foreach (var item in items)
                {
                    if (item is TextItem)
                    {
                        (item as TextItem).PaintCharCount(g, ownerChildLayout.vop.scalePercent, labelPic , et);
                    }
                }
                // Shifts back by rulerZeroX + 26 and rulerZeroY + 26, not by the opening rulerSize
                // amount. The crosshair coordinates below add the same 26.
                g.TranslateTransform(-rulerZeroX - 26, -rulerZeroY - 26);
                // classGroups is the painted group list. Both passes search it linearly for the
                // ItemGroup whose item has a given item id, which supplies that item's position
                // and size.
                var classGroups = ownerChildLayout.groups;

                if (ownerChildLayout.freeSize.isEdit)
                {

                    // The crosshair spans the whole picture through one corner of the active group
                    // chosen by rotate. Rotate0 uses top-left (x, y), Rotate90 bottom-left,
                    // Rotate180 bottom-right and Rotate270 top-right.
                    if (activeCount == 1 && activeGroup.IsPrintOut() && activeGroup.isRecLine == false)
                    {
                        Pen pen = new Pen(Brushes.Red);
                        switch (activeGroup.rotate)
                        {
                            case ItemRotate.Rotate0:
                                // Layout units scale by scalePercent / 100 before the offset is
                                // added. x 50 at scalePercent 200 gives posX = 100 + rulerZeroX +
                                // 26.
                                int posX = (int)(activeGroup.x * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroX + 26);
                                int posY = (int)(activeGroup.y * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroY + 26);
                                g.DrawLine(pen, new Point(0, posY), new Point(labelPic.Width, posY));
                                g.DrawLine(pen, new Point(posX, 0), new Point(posX, labelPic.Height));
                                break;
                            case ItemRotate.Rotate90:
                                posX = (int)(activeGroup.x * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroX + 26);
                                posY = (int)((activeGroup.y + activeGroup.height) * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroY + 26);
                                g.DrawLine(pen, new Point(0, posY), new Point(labelPic.Width, posY));
                                g.DrawLine(pen, new Point(posX, 0), new Point(posX, labelPic.Height));
                                break;
                            case ItemRotate.Rotate180:
                                posX = (int)((activeGroup.x + activeGroup.width) * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroX + 26);
                                posY = (int)((activeGroup.y + activeGroup.height) * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroY + 26);
                                g.DrawLine(pen, new Point(0, posY), new Point(labelPic.Width, posY));
                                g.DrawLine(pen, new Point(posX, 0), new Point(posX, labelPic.Height));
                                break;
                            case ItemRotate.Rotate270:
                                posX = (int)((activeGroup.x + activeGroup.width) * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroX + 26);
                                posY = (int)(activeGroup.y * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroY + 26);
                                g.DrawLine(pen, new Point(0, posY), new Point(labelPic.Width, posY));
                                g.DrawLine(pen, new Point(posX, 0), new Point(posX, labelPic.Height));
                                break;
                        }
                        // The red pen exists only for this crosshair and is disposed before the
                        // overlay pens are made.
                        pen.Dispose();
                    }

                    // Overlay pens: green for boxes and arrow shafts, a dashed 2px green pen for
                    // the full-width line when an arrow must bend, and two 2px red pens for
                    // top-edge marks.
                    Pen penRecCheck = new Pen(Brushes.Green, 1);
                    Pen penCtrlRec = new Pen(Brushes.Green, 1);
                    Pen penRecGroup = new Pen(Brushes.Green, 2);
                    penRecGroup.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    Pen penCheckLineZero = new Pen(Brushes.Red, 2);
                    Pen penCheckLineZero2 = new Pen(Brushes.Red, 2);
                    // Moves the origin back to the shifted position, so boxes and arrows use
                    // scaled label coordinates in which a layout value v maps to v * mkScale.
                    g.TranslateTransform(rulerZeroX + 26, rulerZeroY + 26);

                    // mkScale converts layout units to pixels. At scalePercent 150 a width of 60
                    // becomes 90.
                    float mkScale = ownerChildLayout.vop.scalePercent / 100.0f;
                    int subX = rulerZeroX - 26;
                    int subY = rulerZeroY - 26;

                    var allItems = items.ToList();
                    
                    // checkedGroup holds each free entry once, in the order its first layout item
                    // is met, and is the work list of the second pass. saveFreeItemRec maps
                    // entries to scaled rectangles for later marks and arrows.
                    var checkedGroup = new List<neoXLayoutFreeSizeItem>();
                    
                    var saveFreeItemRec = new Dictionary<neoXLayoutFreeSizeItem, Rectangle>();

                    // First pass. Each layout item is mapped to its free-size entry; items with no
                    // entry are skipped.
                    foreach (var item in allItems)
                    {
                        var fsItem = ownerChildLayout.freeSize.GetItem(item.itemBase.id);

                        if(fsItem == null)
                        {
                            continue;
                        }

                        // When the item belongs to a group, GetGroupItem swaps in the group's
                        // entry, so all members of one group collapse to a single entry in
                        // checkedGroup.
                        if(fsItem.groupId != "")
                        {
                            fsItem = ownerChildLayout.freeSize.GetGroupItem(item.itemBase.id);
                        }

                        // A second member of an already handled group stops here, so each group
                        // box is built once.
                        if(checkedGroup.Contains(fsItem))
                        {
                            continue;
                        }
                        checkedGroup.Add(fsItem);

                        

                        // The box of a group entry is the union of the ItemGroups of its members.
                        // Members at (10,20,30,40) and (50,10,20,20) give minimum 10,10 and
                        // maximum 70,60. At 150% that is (15,15,90,75): positions truncated, sizes
                        // rounded up.
                        if(fsItem.type == FreeSizeItemType.Group)
                        {//그룹일때는 모든 아이템이 사각형 테두리
                            var items2 = new List<LayoutItemBase>();
                            // Members are found by scanning every entry for groupId equal to this
                            // group's id; entries whose itemId yields no layout item are dropped.
                            foreach(var fs in ownerChildLayout.freeSize.freeSize.items)
                            {
                                if(fs.groupId == fsItem.id)
                                {
                                    var it = ownerChildLayout.items[fs.itemId];
                                    if (it != null)
                                    {
                                        items2.Add(it);
                                    }
                                }
                            }

                            // The minimums start at 100000 and the maximums at 0. If no member has
                            // a matching ItemGroup, the values stay as set and the rectangle is
                            // built from them.
                            var groupMinX = 100000;
                            var groupMinY = 100000;
                            var groupMaxX = 0;
                            var groupMaxY = 0;

                            foreach(var i2 in items2)
                            {
                                ItemGroup g2 = null;
                                // A member counts only if an ItemGroup holds exactly that item by
                                // id; members without one leave the bounds unchanged.
                                foreach(var g3 in classGroups)
                                {
                                    if(g3.item != null && g3.item.itemBase.id == i2.itemBase.id)
                                    {
                                        g2 = g3;
                                        break;
                                    }
                                }
                                if(g2 != null)
                                {
                                    if(g2.x < groupMinX)
                                    {
                                        groupMinX = g2.x;
                                    }
                                    if(g2.y < groupMinY)
                                    {
                                        groupMinY = g2.y;
                                    }
                                    if(g2.x + g2.width > groupMaxX)
                                    {
                                        groupMaxX = g2.x + g2.width;
                                    }
                                    if(g2.y + g2.height > groupMaxY)
                                    {
                                        groupMaxY = g2.y + g2.height;
                                    }
                                }
                            }

                            var rec = new Rectangle((int)(groupMinX * mkScale), (int)(groupMinY * mkScale), (int)Math.Ceiling((groupMaxX - groupMinX) * mkScale), (int)Math.Ceiling((groupMaxY - groupMinY) * mkScale));
                            // The rectangle is stored before drawing, so the second pass can place
                            // the group's top-edge mark and arrows on it.
                            saveFreeItemRec[fsItem] = rec;
                            g.DrawRectangle(penRecCheck, rec);
                        }
                        else
                        {//그룹이 아닐 때는 구분
                            // A single entry takes its rectangle from the first ItemGroup whose
                            // item has the same id. If none matches, nothing is stored, and the
                            // second pass reads saveFreeItemRec by indexer, so it expects a
                            // rectangle for each entry it handles.
                            ItemGroup tempGroup = null;
                            foreach (var checkGroup in classGroups)
                            {
                                if (checkGroup.item != null && checkGroup.item.itemBase.id == item.itemBase.id)
                                {
                                    tempGroup = checkGroup;
                                    break;
                                }
                            }

                            if (tempGroup != null)
                            {
                                // Lines get no box, but their rectangle is still stored so arrows
                                // can start from or end at them.
                                if (item.GetType() != typeof(LineItem))
                                {
                                    var ss = new Rectangle((int)(tempGroup.x * mkScale), (int)(tempGroup.y * mkScale), (int)Math.Ceiling(tempGroup.width * mkScale), (int)Math.Ceiling(tempGroup.height * mkScale));
                                    g.DrawRectangle(penRecCheck, ss);
                                    saveFreeItemRec[fsItem] = ss;
                                }
                                else
                                {
                                    var ss = new Rectangle((int)(tempGroup.x * mkScale), (int)(tempGroup.y * mkScale), (int)Math.Ceiling(tempGroup.width * mkScale), (int)Math.Ceiling(tempGroup.height * mkScale));
                                    saveFreeItemRec[fsItem] = ss;
                                }
                            }

                        }

                    }
                    // The shaft and arrowhead pens are replaced by 2px versions, so first-pass
                    // boxes are 1px and the arrows drawn next are 2px.
                    penRecCheck.Dispose();
                    penRecCheck = new Pen(Brushes.Green, 2);

                    penCtrlRec.Dispose();
                    penCtrlRec = new Pen(Brushes.Green, 2);

                    //한 묶음은 무조건 한 줄만 해야함
                    foreach (var item in checkedGroup)
                    {
                        // Second pass, once per entry. For a group, hasTextItem stays true only if
                        // no member of type FreeSizeItem is a TextItem, a non-mark ImageItem, a QR
                        // or PDF417 barcode, or one of the three stacked RSS kinds. The first such
                        // member ends the scan with false.
                        if(item.type == FreeSizeItemType.Group)
                        {
                            //그룹 구분선에 인쇄물이 있는지 체크
                            //문장아이템이 들어간 경우 + 바코드는 다른 마크타입!
                            var hasTextItem = true;
                            foreach(var it in ownerChildLayout.freeSize.freeSize.items)
                            {
                                if(it.groupId == item.id)
                                {//그룹 아이템
                                    // Only plain member entries are inspected; nested entries of
                                    // other types never change hasTextItem.
                                    if(it.type == FreeSizeItemType.FreeSizeItem)
                                    {
                                        var i2 = ownerChildLayout.items[it.itemId];
                                        if(i2 != null)
                                        {
                                            if(i2 is TextItem)
                                            {
                                                hasTextItem = false;
                                                break;                                                    
                                            }
                                            else if(i2 is ImageItem)
                                            {
                                                if(!(i2 as ImageItem).IsMark())
                                                {
                                                    hasTextItem = false;
                                                    break;
                                                }
                                            }
                                            else if(i2 is BarcodeItem)
                                            {
                                                var bar = i2 as BarcodeItem;
                                                // QR, PDF417 and the stacked RSS variants
                                                // Rss14Stacked, Rss14StackedOmni and
                                                // RssExpandedStacked count like text here; any other
                                                // barcode type does not.
                                                if(bar.IsQR() || bar.item.barType == BarcodeType.PDF417 || (bar.item.barType == BarcodeType.RSS && (bar.item.rss.type == RssType.Rss14Stacked || bar.item.rss.type == RssType.Rss14StackedOmni || bar.item.rss.type == RssType.RssExpandedStacked)))
                                                {
                                                    hasTextItem = false;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }                            

                            // With none of those members present, the mark depends on where the
                            // empty members sit relative to the others.
                            if (hasTextItem)
                            {
                                //지금껏 참조된 부분을 따로 모음.
                                var saveItems = new List<LayoutItemBase>();
                                // The members are collected again by groupId, this time with no
                                // filter on entry type.
                                foreach(var freeItem in ownerChildLayout.freeSize.freeSize.items)
                                {
                                    if(freeItem.groupId == item.id)
                                    {//그룹인 아이템만 저장
                                        var itt = ownerChildLayout.items[freeItem.itemId];
                                        if(itt != null)
                                        {
                                            saveItems.Add(itt);
                                        }
                                    }
                                }
                                var nullItems = new List<LayoutItemBase>();
                                //출력물이 비어있는 아이템.
                                bool onlyNullRec = true;
                                bool existTextItem = false;
                                foreach(var si in saveItems)
                                {
                                    var fItem = ownerChildLayout.freeSize.GetItem(si.itemBase.id);
                                    // An item whose formulaPrintOut is positive and is a key in
                                    // formulas is skipped, so it is never listed as empty.
                                    if(si.itemBase.formulaPrintOut > 0 && ownerChildLayout.formulas.ContainsKey(si.itemBase.formulaPrintOut))
                                    {//프리사이즈는 계산 수식 넣은 값은 무조건 출력물 생성
                                        continue;
                                    }
                                    
                                    // Members whose isFreeItem is false go into nullItems, the
                                    // empty members.
                                    if(si.isFreeItem == false)
                                    {
                                        nullItems.Add(si);
                                    }                           
                                }

                                if(existTextItem == false)
                                {
                                    // maxYFile is the largest bottom edge (y + height) among empty
                                    // members, and maxYEtc the largest among the others. Empty
                                    // bottoms at 80 with another member at 120 set existTextItem;
                                    // 120 and 80 leave it false.
                                    int maxYFile = 0;
                                    int maxYEtc = 0;
                                    foreach(var si in saveItems)
                                    {
                                        foreach(var classGroup in classGroups)
                                        {
                                            if(classGroup.item != null && classGroup.item.itemBase.id == si.itemBase.id)
                                            {
                                                // ChildLayout.ContainsItem decides empty membership
                                                // against nullItems, and each member can match
                                                // several ItemGroups in classGroups.
                                                if(ChildLayout.ContainsItem(nullItems, si))
                                                {
                                                    if(classGroup.y + classGroup.height > maxYFile)
                                                    {
                                                        maxYFile = classGroup.y + classGroup.height;
                                                    }
                                                }
                                                else
                                                {
                                                    if(classGroup.y + classGroup.height > maxYEtc)
                                                    {
                                                        maxYEtc = classGroup.y + classGroup.height;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Any empty member clears onlyNullRec. With no empty members
                                    // maxYFile stays 0, so any other member with a positive bottom
                                    // sets existTextItem. With no members at all, only onlyNullRec
                                    // stays true.
                                    if(nullItems.Count > 0)
                                    {
                                        onlyNullRec = false;
                                    }
                                    if(maxYEtc > maxYFile)
                                    {
                                        existTextItem = true;
                                    }
                                }        

                                // The mark is a horizontal line on the group box's top edge.
                                var recGroup = saveFreeItemRec[item];
                                if(existTextItem)
                                {
                                    // existTextItem gives the penCheckLineZero line, onlyNullRec
                                    // alone gives penCheckLineZero2, and with neither flag no mark
                                    // is drawn.
                                    g.DrawLine(penCheckLineZero, recGroup.X, recGroup.Y, recGroup.X + recGroup.Width, recGroup.Y);
                                }
                                else if(onlyNullRec)
                                {
                                    g.DrawLine(penCheckLineZero2, recGroup.X, recGroup.Y, recGroup.X + recGroup.Width, recGroup.Y);
                                }
                            }
                            else
                            {
                                // A group holding a printing member gets the penCheckLineZero mark
                                // with no further checks.
                                var recGroup = saveFreeItemRec[item];
                                g.DrawLine(penCheckLineZero, recGroup.X, recGroup.Y, recGroup.X + recGroup.Width, recGroup.Y);
                            }
                        }
                        else if (item.type == FreeSizeItemType.CutLine)
                        {
                        }
                        else if (item.type == FreeSizeItemType.FixItem)
                        {
                        }
                        else
                        {                            
                            // CutLine and FixItem entries get no mark in this pass. Any other
                            // entry counts as a single item: if its layout item exists and is not
                            // a LineItem, its top edge is marked.
                            var i2 = ownerChildLayout.items[item.itemId];
                            if (i2 != null && i2.GetType() != typeof(LineItem))
                            {
                                var recItem = saveFreeItemRec[item];
                                var hasText = false;
                                if(i2 is TextItem)
                                {
                                    hasText = true;
                                }
                                else if(i2 is ImageItem)
                                {//마크타입 이미지는 출력물X
                                    if(!(i2 as ImageItem).IsMark())
                                    {
                                        hasText = true;
                                    }
                                }
                                else if(i2 is BarcodeItem)
                                {//qr코드는 출력물 O
                                    var bar = i2 as BarcodeItem;
                                    if(bar.IsQR() || bar.item.barType == BarcodeType.PDF417 || (bar.item.barType == BarcodeType.RSS && (bar.item.rss.type == RssType.Rss14Stacked || bar.item.rss.type == RssType.Rss14StackedOmni || bar.item.rss.type == RssType.RssExpandedStacked)))
                                    {
                                        hasText = true;
                                    }
                                }

                                // Text, non-mark images and the listed 2D or stacked barcodes use
                                // penCheckLineZero; other items use penCheckLineZero2.
                                if(hasText)
                                {
                                    g.DrawLine(penCheckLineZero, recItem.X, recItem.Y, recItem.X + recItem.Width, recItem.Y);
                                }
                                else
                                {
                                    g.DrawLine(penCheckLineZero2, recItem.X, recItem.Y, recItem.X + recItem.Width, recItem.Y);
                                }
                            }
                        }


                        // When upItem names another entry, an arrow is drawn from this entry's top
                        // up to that entry's bottom. If no entry has that id, nothing is drawn.
                        if(item.upItem != "")
                        {//걸린 부분이 있으면 걸린부분 그리기
                            neoXLayoutFreeSizeItem matchItem = null;
                            foreach(var i in ownerChildLayout.freeSize.freeSize.items)
                            {
                                if (i.id == item.upItem)
                                {
                                    matchItem = i;
                                    break;
                                }
                            }
                            if(matchItem != null)
                            {
                                // isHLine is set for a LineItem whose y and endY differ, and then
                                // no arrow is drawn. Only non-line entries and lines with equal
                                // start and end y get one.
                                bool isHLine = false;
                                var lineItem = ownerChildLayout.items[item.itemId];
                                if(lineItem != null && lineItem is LineItem)
                                {
                                    var l = lineItem as LineItem;
                                    if (l.item.y != l.item.endY)
                                    {
                                        isHLine = true;
                                    }
                                }
                                if(isHLine == false)
                                {
                                    var recUp = new Rectangle(0, 0, 1, 1);
                                    // The target's rectangle comes from the first pass when stored
                                    // there.
                                    if (saveFreeItemRec.ContainsKey(matchItem))
                                    {
                                        recUp = saveFreeItemRec[matchItem];
                                    }
                                    else 
                                    {//맞는부분이 몇몇 프리사이즈 아이템은 rect를 파일로 관리하지 않음.(라인,절취선 제외)
                                        // Otherwise the target is a 1px band at its GetCutLine
                                        // position times mkScale, as wide as the label's widthD
                                        // times mkScale.
                                        recUp = new Rectangle(0, (int)(ownerChildLayout.freeSize.GetCutLine(matchItem)  * mkScale), (int)(ownerChildLayout.GetLabel().widthD * mkScale), 1);
                                    }
                                    var recThis = saveFreeItemRec[item];
                                    int rLength = 8;
                                    // maxUp is 8 pixels below the target's bottom edge and minUp
                                    // is this entry's top. The shaft runs between them and the
                                    // arrowhead fills the 8 pixels above maxUp.
                                    var maxUp = recUp.Height + recUp.Y + rLength;
                                    var minUp = recThis.Y;

                                    //자체 크기가 겹친 부분만 존재
                                    if ((recThis.X >= recUp.X && recThis.X <= recUp.X + recUp.Width) ||
                                        (recThis.X + recThis.Width >= recUp.X && recThis.X + recThis.Width <= recUp.X + recUp.Width) ||
                                        (recThis.X <= recUp.X && recThis.X + recThis.Width >= recUp.X + recUp.Width))
                                    {
                                        // Together the three tests mean the closed x ranges
                                        // overlap: this entry's left edge lies within the target,
                                        // its right edge does, or it spans the target. The shaft
                                        // stands at the middle of the overlap: target 10..110 and
                                        // this 60..200 give avgX (60 + 110) / 2 = 85.
                                        var maxX = Math.Max(recUp.X, recThis.X);
                                        var minX = Math.Min(recUp.X + recUp.Width, recThis.X + recThis.Width);
                                        var avgX = (int)((maxX + minX) / 2.0f);
                                        g.DrawLine(penCtrlRec, avgX, maxUp, avgX, minUp);
                                        // The head's apex sits at (avgX, maxUp - 8), on the
                                        // target's bottom edge, with a base 8 wide at maxUp, so it
                                        // points up at the target.
                                        g.DrawLine(penRecCheck, avgX, maxUp - rLength, avgX - rLength / 2, maxUp);
                                        g.DrawLine(penRecCheck, avgX, maxUp - rLength, avgX + rLength / 2, maxUp);
                                        g.DrawLine(penRecCheck, avgX - rLength / 2, maxUp, avgX + rLength / 2, maxUp);
                                    }
                                    else //각각의 크기가 다른 부분에 존재
                                    {//걸린 부분 꺾이게 그림
                                        // Without overlap, a dashed line crosses the label at the
                                        // target's bottom. The shaft is drawn at this entry's near
                                        // edge: its left edge if it lies right of the target, its
                                        // right edge if it lies left.
                                        g.DrawLine(penRecGroup, 0, recUp.Y + recUp.Height, (int)(widthD * mkScale), recUp.Y + recUp.Height);
                                        var avgX = 0;
                                        if(recThis.X > recUp.X + recUp.Width)
                                        {
                                            avgX = recThis.X;
                                            g.DrawLine(penCtrlRec, recThis.X, maxUp, recThis.X, minUp);
                                        }
                                        if(recThis.X + recThis.Width < recUp.X)
                                        {
                                            avgX = recThis.X + recThis.Width;
                                            g.DrawLine(penCtrlRec, recThis.X + recThis.Width, maxUp, recThis.X + recThis.Width, minUp);
                                        }

                                        // The head is drawn at whichever edge was chosen, on the
                                        // dashed line, not under the target.
                                        g.DrawLine(penRecCheck, avgX, maxUp - rLength, avgX - rLength / 2, maxUp);
                                        g.DrawLine(penRecCheck, avgX, maxUp - rLength, avgX + rLength / 2, maxUp);
                                        g.DrawLine(penRecCheck, avgX - rLength / 2, maxUp, avgX + rLength / 2, maxUp);
                                    }
                                }
                            }
                        }
                        else if(moving == false)
                        { 
                            //걸린부분 표시 아래선을 위치의 기준선으로 잡았을 때만 선택된 항목을 표시함.
                            bool isHLine = false;
                            // Reached only when upItem is empty and moving is false. The same
                            // LineItem test suppresses the arrow.
                            var lineItem = ownerChildLayout.items[item.itemId];
                            if(lineItem != null && lineItem is LineItem)
                            {
                                var l = lineItem as LineItem;
                                if (l.item.y != l.item.endY)
                                {
                                    isHLine = true;
                                }
                            }
                            if(isHLine == false)
                            {

                                // The reference is the label's top row: a 1px rectangle at y 0
                                // spanning 0 to GetWidthD() unscaled. That makes maxUp 0 + 1 + 8 =
                                // 9, with the head's apex at y 1.
                                var recUp = new Rectangle(0, 0, (int)ownerChildLayout.GetWidthD(), 1);
                                var recThis = saveFreeItemRec[item];
                                int rLength = 8;
                                var maxUp = recUp.Height + recUp.Y + rLength;
                                var minUp = recThis.Y;

                                //자체 크기가 겹친 부분만 존재
                                if ((recThis.X >= recUp.X && recThis.X <= recUp.X + recUp.Width) ||
                                    (recThis.X + recThis.Width >= recUp.X && recThis.X + recThis.Width <= recUp.X + recUp.Width) ||
                                    (recThis.X <= recUp.X && recThis.X + recThis.Width >= recUp.X + recUp.Width))
                                {
                                    // Only overlapping entries get this arrow; there is no bent
                                    // form for the label-top case.
                                    var maxX = Math.Max(recUp.X, recThis.X);
                                    var minX = Math.Min(recUp.X + recUp.Width, recThis.X + recThis.Width);
                                    var avgX = (int)((maxX + minX) / 2.0f);
                                    g.DrawLine(penCtrlRec, avgX, maxUp, avgX, minUp);
                                    g.DrawLine(penRecCheck, avgX, maxUp - rLength, avgX - rLength / 2, maxUp);
                                    g.DrawLine(penRecCheck, avgX, maxUp - rLength, avgX + rLength / 2, maxUp);
                                    g.DrawLine(penRecCheck, avgX - rLength / 2, maxUp, avgX + rLength / 2, maxUp);
                                }

                            }
                        }

                    }

                    // Cut lines have no first-pass rectangle. This loop draws their arrows
                    // separately, for each CutLine entry whose upItem names an existing entry.
                    for (int i = 0; i < ownerChildLayout.freeSize.freeSize.items.Count; i++)
                    {
                        var item = ownerChildLayout.freeSize.freeSize.items[i];
                        if(item.type == FreeSizeItemType.CutLine)
                        {//따로 절취선 프리사이즈 키에 절취선이 모여있으므로 3줄도 겹치는 부분이 없으면 꺾임을 그림
                            if(item.upItem != "")
                            {
                                neoXLayoutFreeSizeItem matchItem = null;
                                foreach (var it in ownerChildLayout.freeSize.freeSize.items)
                                {
                                    if (it.id == item.upItem)
                                    {
                                        matchItem = it;
                                        break;
                                    }
                                }
                                if (matchItem != null)
                                {
                                    var recUp = new Rectangle(0, 0, 1, 1);
                                    // A target without a stored rectangle becomes a band at its
                                    // GetCutLine position, here as wide as GetWidthD() times
                                    // mkScale.
                                    if (saveFreeItemRec.ContainsKey(matchItem))
                                    {
                                        recUp = saveFreeItemRec[matchItem];
                                    }
                                    else
                                    {//맞는부분이 몇몇 프리사이즈 아이템은 rect를 파일로 관리하지 않음.(라인,절취선 제외)
                                        recUp = new Rectangle(0, (int)(ownerChildLayout.freeSize.GetCutLine(matchItem) * mkScale), (int)(ownerChildLayout.GetWidthD() * mkScale), 1);
                                    }
                                    // This cut line is a band starting at X 0 with the same scaled
                                    // width, so any target whose x range lies within that width
                                    // takes the straight arrow.
                                    var recThis = new Rectangle(0, (int)(ownerChildLayout.freeSize.GetCutLine(item) * mkScale), (int)(ownerChildLayout.GetWidthD() * mkScale), 1);

                                    int rLength = 8;
                                    var maxUp = recUp.Height + recUp.Y + rLength;
                                    var minUp = recThis.Y;

                                    //자체 크기가 겹친 부분만 존재
                                    if ((recThis.X >= recUp.X && recThis.X <= recUp.X + recUp.Width) ||
                                        (recThis.X + recThis.Width >= recUp.X && recThis.X + recThis.Width <= recUp.X + recUp.Width) ||
                                        (recThis.X <= recUp.X && recThis.X + recThis.Width >= recUp.X + recUp.Width))
                                    {
                                        var maxX = Math.Max(recUp.X, recThis.X);
                                        var minX = Math.Min(recUp.X + recUp.Width, recThis.X + recThis.Width);
                                        // For two full-width bands 400 pixels wide the overlap is
                                        // 0..400, so avgX is 200.
                                        var avgX = (int)((maxX + minX) / 2.0f);
                                        g.DrawLine(penCtrlRec, avgX, maxUp, avgX, minUp);
                                        g.DrawLine(penRecCheck, avgX, maxUp - rLength, avgX - rLength / 2, maxUp);
                                        g.DrawLine(penRecCheck, avgX, maxUp - rLength, avgX + rLength / 2, maxUp);
                                        g.DrawLine(penRecCheck, avgX - rLength / 2, maxUp, avgX + rLength / 2, maxUp);
                                    }
                                    else //각각의 크기가 다른 부분에 존재
                                    {//걸린 부분 꺾이게 그림
                                        // In the bent case the dashed line and the edge-placed
                                        // shaft follow the same rule as for item arrows.
                                        g.DrawLine(penRecGroup, 0, recUp.Y + recUp.Height, (int)(widthD * mkScale), recUp.Y + recUp.Height);
                                        var avgX = 0;
                                        if (recThis.X > recUp.X + recUp.Width)
                                        {
                                            avgX = recThis.X;
                                            g.DrawLine(penCtrlRec, recThis.X, maxUp, recThis.X, minUp);
                                        }
                                        if (recThis.X + recThis.Width < recUp.X)
                                        {
                                            avgX = recThis.X + recThis.Width;
                                            g.DrawLine(penCtrlRec, recThis.X + recThis.Width, maxUp, recThis.X + recThis.Width, minUp);
                                        }

                                        g.DrawLine(penRecCheck, avgX, maxUp - rLength, avgX - rLength / 2, maxUp);
                                        g.DrawLine(penRecCheck, avgX, maxUp - rLength, avgX + rLength / 2, maxUp);
                                        g.DrawLine(penRecCheck, avgX - rLength / 2, maxUp, avgX + rLength / 2, maxUp);
                                    }
                                }
                            }
                        }
                    }

                    // Undoes the overlay shift and returns to the origin used for the crosshair.
                    g.TranslateTransform(-rulerZeroX - 26, -rulerZeroY - 26);

                    // penRecCheck and penCtrlRec are the 2px replacements here; the 1px pens were
                    // disposed after the first pass.
                    penRecCheck.Dispose();
                    penCtrlRec.Dispose();
                    penCheckLineZero.Dispose();
                }
            }
            else if (ownerChildLayout.header.isFreeBarcode)
            {
                //프리사이즈로 출력되지 않는 그룹은 일괄 무시
                var ignoreGroup = new List<ItemGroup>();
                // Free-barcode mode runs the free-size flow on freeBarcode data, gated by
                // freeBarcode.isEdit. It differs in the pen colours, in some mark rules, and in
                // arrow directions chosen by each entry's align.
                foreach (var group in ownerChildLayout.groups)
                {
                    var allItems = group.GetAllItems();
                    bool ignore = true;

                    if (group.IsPrintOut())
                    {
                        foreach (var item in allItems)
                        {
                            // The keep rule matches free-size mode: in edit mode any item of a
                            // printed group keeps it; otherwise a non-null item or a LineItem
                            // does.
                            if (ownerChildLayout.freeBarcode.isEdit || !item.isNull)
                            {
                                ignore = false;
                                break;
                            }
                            if (item is LineItem)
                            {
                                ignore = false;
                                break;
                            }
                        }
                    }

                    if (ignore)
                    {
                        ignoreGroup.Add(group);
                    }
                }

               
                // Kept groups are painted into the same margin rectangle, with top and bottom
                // margins swapped for Dir180.
                foreach (var group in ownerChildLayout.groups)
                {
                    if (ignoreGroup.Contains(group))
                    {
                        continue;
                    }
                    var rec = new Rectangle((int)printLabel.leftMarginD, (int)printLabel.topMarginD, widthD - (int)printLabel.rightMarginD, heightD - (int)printLabel.bottomMarginD);
                    if (ownerChildLayout.printSetting.pageDir == PageDir.Dir180)
                    {
                        rec = new Rectangle((int)printLabel.leftMarginD, (int)printLabel.bottomMarginD, widthD - (int)printLabel.rightMarginD, heightD - (int)printLabel.topMarginD);
                    }
                    // isRecLine is cleared so the crosshair check after painting reads this pass's
                    // state.
                    group.isRecLine = false;
                    group.Paint(g, ownerChildLayout.vop.scalePercent, et, rec, new Rectangle(0, 0, labelPic.Width, labelPic.Height));
                }

                // activeCount again stops at 2, and only exactly one active group draws the
                // crosshair.
                var activeCount = 0;
                ItemGroup activeGroup = null;
                foreach (var group in ownerChildLayout.groups)
                {
                    if (group.isActived)
                    {
                        activeGroup = group;
                        if (++activeCount > 1)
                        {
                            break;
                        }
                    }
                }

                // Character counts are painted for every TextItem, whether or not its group was
                // ignored.
                var items = ownerChildLayout.items.ToList();
                foreach (var item in items)
                {
                    if (item is TextItem)
                    {
                        (item as TextItem).PaintCharCount(g, ownerChildLayout.vop.scalePercent, labelPic, et);
                    }
                }
                // The same 26-based shift back as in free-size mode; the crosshair below adds
                // rulerZeroX + 26 itself.
                g.TranslateTransform(-rulerZeroX - 26, -rulerZeroY - 26);
                var classGroups = ownerChildLayout.groups;

                if (ownerChildLayout.freeBarcode.isEdit)
                {

                    // The crosshair corners follow rotate as in free-size mode: top-left for
                    // Rotate0, bottom-left for 90, bottom-right for 180, top-right for 270.
                    if (activeCount == 1 && activeGroup.IsPrintOut() && activeGroup.isRecLine == false)
                    {
                        Pen pen = new Pen(Brushes.Red);
                        switch (activeGroup.rotate)
                        {
                            case ItemRotate.Rotate0:
                                int posX = (int)(activeGroup.x * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroX + 26);
                                int posY = (int)(activeGroup.y * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroY + 26);
                                g.DrawLine(pen, new Point(0, posY), new Point(labelPic.Width, posY));
                                g.DrawLine(pen, new Point(posX, 0), new Point(posX, labelPic.Height));
                                break;
                            case ItemRotate.Rotate90:
                                posX = (int)(activeGroup.x * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroX + 26);
                                posY = (int)((activeGroup.y + activeGroup.height) * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroY + 26);
                                g.DrawLine(pen, new Point(0, posY), new Point(labelPic.Width, posY));
                                g.DrawLine(pen, new Point(posX, 0), new Point(posX, labelPic.Height));
                                break;
                            case ItemRotate.Rotate180:
                                posX = (int)((activeGroup.x + activeGroup.width) * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroX + 26);
                                posY = (int)((activeGroup.y + activeGroup.height) * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroY + 26);
                                g.DrawLine(pen, new Point(0, posY), new Point(labelPic.Width, posY));
                                g.DrawLine(pen, new Point(posX, 0), new Point(posX, labelPic.Height));
                                break;
                            case ItemRotate.Rotate270:
                                posX = (int)((activeGroup.x + activeGroup.width) * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroX + 26);
                                posY = (int)(activeGroup.y * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroY + 26);
                                g.DrawLine(pen, new Point(0, posY), new Point(labelPic.Width, posY));
                                g.DrawLine(pen, new Point(posX, 0), new Point(posX, labelPic.Height));
                                break;
                        }
                        pen.Dispose();
                    }

                    // The pens match free-size mode except penCheckLineZero2, which is DodgerBlue
                    // instead of red.
                    Pen penRecCheck = new Pen(Brushes.Green, 1);
                    Pen penCtrlRec = new Pen(Brushes.Green, 1);
                    Pen penRecGroup = new Pen(Brushes.Green, 2);
                    penRecGroup.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    Pen penCheckLineZero = new Pen(Brushes.Red, 2);
                    Pen penCheckLineZero2 = new Pen(Brushes.DodgerBlue, 2);
                    // From here on the drawing uses scaled label coordinates, with layout values
                    // multiplied by mkScale.
                    g.TranslateTransform(rulerZeroX + 26, rulerZeroY + 26);

                    float mkScale = ownerChildLayout.vop.scalePercent / 100.0f;
                    int subX = rulerZeroX - 26;
                    int subY = rulerZeroY - 26;

                    var allItems = items.ToList();

                    var checkedGroup = new List<neoXLayoutFreeBarcodeItem>();

                    var saveFreeItemRec = new Dictionary<neoXLayoutFreeBarcodeItem, Rectangle>();

                    // First pass as in free-size mode. Each layout item resolves to its
                    // free-barcode entry, or to its group's entry, and each entry is boxed and
                    // stored once.
                    foreach (var item in allItems)
                    {
                        var fsItem = ownerChildLayout.freeBarcode.GetItem(item.itemBase.id);

                        if (fsItem == null)
                        {
                            continue;
                        }

                        // GetGroupItem replaces a member's entry with its group's, so checkedGroup
                        // sees the group instead of its members.
                        if (fsItem.groupId != "")
                        {
                            fsItem = ownerChildLayout.freeBarcode.GetGroupItem(item.itemBase.id);
                        }

                        if (checkedGroup.Contains(fsItem))
                        {
                            continue;
                        }
                        checkedGroup.Add(fsItem);



                        // A group's box is the union of its members' ItemGroup rectangles. The
                        // scaling matches free-size mode: positions truncated, sizes rounded up
                        // with Math.Ceiling.
                        if (fsItem.type == FreeBarcodeItemType.Group)
                        {//그룹일때는 모든 아이템이 사각형 테두리
                            var items2 = new List<LayoutItemBase>();
                            foreach (var fs in ownerChildLayout.freeBarcode.freeBarcode.items)
                            {
                                if (fs.groupId == fsItem.id)
                                {
                                    var it = ownerChildLayout.items[fs.itemId];
                                    if (it != null)
                                    {
                                        items2.Add(it);
                                    }
                                }
                            }

                            // Same seeds as in free-size mode; a group with no matched member
                            // keeps them and builds its rectangle from them.
                            var groupMinX = 100000;
                            var groupMinY = 100000;
                            var groupMaxX = 0;
                            var groupMaxY = 0;

                            foreach (var i2 in items2)
                            {
                                ItemGroup g2 = null;
                                foreach (var g3 in classGroups)
                                {
                                    if (g3.item != null && g3.item.itemBase.id == i2.itemBase.id)
                                    {
                                        g2 = g3;
                                        break;
                                    }
                                }
                                if (g2 != null)
                                {
                                    if (g2.x < groupMinX)
                                    {
                                        groupMinX = g2.x;
                                    }
                                    if (g2.y < groupMinY)
                                    {
                                        groupMinY = g2.y;
                                    }
                                    if (g2.x + g2.width > groupMaxX)
                                    {
                                        groupMaxX = g2.x + g2.width;
                                    }
                                    if (g2.y + g2.height > groupMaxY)
                                    {
                                        groupMaxY = g2.y + g2.height;
                                    }
                                }
                            }

                            var rec = new Rectangle((int)(groupMinX * mkScale), (int)(groupMinY * mkScale), (int)Math.Ceiling((groupMaxX - groupMinX) * mkScale), (int)Math.Ceiling((groupMaxY - groupMinY) * mkScale));
                            saveFreeItemRec[fsItem] = rec;
                            g.DrawRectangle(penRecCheck, rec);
                        }
                        else
                        {//그룹이 아닐 때는 구분
                            // A single entry's rectangle comes from the first ItemGroup holding
                            // the same item id. Line items are stored without a drawn box.
                            ItemGroup tempGroup = null;
                            foreach (var checkGroup in classGroups)
                            {
                                if (checkGroup.item != null && checkGroup.item.itemBase.id == item.itemBase.id)
                                {
                                    tempGroup = checkGroup;
                                    break;
                                }
                            }

                            if (tempGroup != null)
                            {
                                if (item.GetType() != typeof(LineItem))
                                {
                                    var ss = new Rectangle((int)(tempGroup.x * mkScale), (int)(tempGroup.y * mkScale), (int)Math.Ceiling(tempGroup.width * mkScale), (int)Math.Ceiling(tempGroup.height * mkScale));
                                    g.DrawRectangle(penRecCheck, ss);
                                    saveFreeItemRec[fsItem] = ss;
                                }
                                else
                                {
                                    var ss = new Rectangle((int)(tempGroup.x * mkScale), (int)(tempGroup.y * mkScale), (int)Math.Ceiling(tempGroup.width * mkScale), (int)Math.Ceiling(tempGroup.height * mkScale));
                                    saveFreeItemRec[fsItem] = ss;
                                }
                            }

                        }

                    }
                    // Replaced with 2px pens for the arrows of the second pass.
                    penRecCheck.Dispose();
                    penRecCheck = new Pen(Brushes.Green, 2);

                    penCtrlRec.Dispose();
                    penCtrlRec = new Pen(Brushes.Green, 2);

                    //한 묶음은 무조건 한 줄만 해야함
                    foreach (var item in checkedGroup)
                    {
                        // For a group, hasTextItem stays true only if no member of type FreeItem
                        // is a TextItem, a non-mark ImageItem, a QR, PDF417 or stacked RSS
                        // barcode.
                        if (item.type == FreeBarcodeItemType.Group)
                        {
                            //그룹 구분선에 인쇄물이 있는지 체크
                            //문장아이템이 들어간 경우 + 바코드는 다른 마크타입!
                            var hasTextItem = true;
                            foreach (var it in ownerChildLayout.freeBarcode.freeBarcode.items)
                            {
                                if (it.groupId == item.id)
                                {//그룹 아이템
                                    if (it.type == FreeBarcodeItemType.FreeItem)
                                    {
                                        var i2 = ownerChildLayout.items[it.itemId];
                                        if (i2 != null)
                                        {
                                            if (i2 is TextItem)
                                            {
                                                hasTextItem = false;
                                                break;
                                            }
                                            else if (i2 is ImageItem)
                                            {
                                                if (!(i2 as ImageItem).IsMark())
                                                {
                                                    hasTextItem = false;
                                                    break;
                                                }
                                            }
                                            else if (i2 is BarcodeItem)
                                            {
                                                var bar = i2 as BarcodeItem;
                                                if (bar.IsQR() || bar.item.barType == BarcodeType.PDF417 || (bar.item.barType == BarcodeType.RSS && (bar.item.rss.type == RssType.Rss14Stacked || bar.item.rss.type == RssType.Rss14StackedOmni || bar.item.rss.type == RssType.RssExpandedStacked)))
                                                {
                                                    hasTextItem = false;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // As in free-size mode, the mark for a group with no such member
                            // depends on the bottoms of empty and other members.
                            if (hasTextItem)
                            {
                                //지금껏 참조된 부분을 따로 모음.
                                var saveItems = new List<LayoutItemBase>();
                                foreach (var freeItem in ownerChildLayout.freeBarcode.freeBarcode.items)
                                {
                                    if (freeItem.groupId == item.id)
                                    {//그룹인 아이템만 저장
                                        var itt = ownerChildLayout.items[freeItem.itemId];
                                        if (itt != null)
                                        {
                                            saveItems.Add(itt);
                                        }
                                    }
                                }
                                var nullItems = new List<LayoutItemBase>();
                                //출력물이 비어있는 아이템.
                                bool onlyNullRec = true;
                                bool existTextItem = false;
                                foreach (var si in saveItems)
                                {
                                    var fItem = ownerChildLayout.freeBarcode.GetItem(si.itemBase.id);
                                    // Here any member whose formulaPrintOut is a key in formulas
                                    // is skipped, with no check that the value is positive.
                                    if (ownerChildLayout.formulas.ContainsKey(si.itemBase.formulaPrintOut))
                                    {//프리사이즈는 계산 수식 넣은 값은 무조건 출력물 생성
                                        continue;
                                    }
                                    
                                    if (si.isFreeItem == false)
                                    {
                                        nullItems.Add(si);
                                    }
                                }

                                if (existTextItem == false)
                                {
                                    // maxYFile is the largest bottom among empty members and
                                    // maxYEtc the largest among the rest; existTextItem needs
                                    // maxYEtc to be strictly greater.
                                    int maxYFile = 0;
                                    int maxYEtc = 0;
                                    foreach (var si in saveItems)
                                    {
                                        foreach (var classGroup in classGroups)
                                        {
                                            if (classGroup.item != null && classGroup.item.itemBase.id == si.itemBase.id)
                                            {
                                                if (ChildLayout.ContainsItem(nullItems, si))
                                                {
                                                    if (classGroup.y + classGroup.height > maxYFile)
                                                    {
                                                        maxYFile = classGroup.y + classGroup.height;
                                                    }
                                                }
                                                else
                                                {
                                                    if (classGroup.y + classGroup.height > maxYEtc)
                                                    {
                                                        maxYEtc = classGroup.y + classGroup.height;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (nullItems.Count > 0)
                                    {
                                        onlyNullRec = false;
                                    }
                                    if (maxYEtc > maxYFile)
                                    {
                                        existTextItem = true;
                                    }
                                }

                                // The condition uses the non-short-circuit |, so the red
                                // penCheckLineZero mark is drawn when either existTextItem or
                                // onlyNullRec is set. With neither flag there is no mark.
                                var recGroup = saveFreeItemRec[item];
                                if (existTextItem | onlyNullRec)
                                {
                                    g.DrawLine(penCheckLineZero, recGroup.X, recGroup.Y, recGroup.X + recGroup.Width, recGroup.Y);
                                }
                                else if (onlyNullRec)
                                {
                                    g.DrawLine(penCheckLineZero2, recGroup.X, recGroup.Y, recGroup.X + recGroup.Width, recGroup.Y);
                                }
                            }
                            else
                            {
                                // A group with a printing member gets the red top-edge mark
                                // directly.
                                var recGroup = saveFreeItemRec[item];
                                g.DrawLine(penCheckLineZero, recGroup.X, recGroup.Y, recGroup.X + recGroup.Width, recGroup.Y);
                            }
                        }
                        else if (item.type == FreeBarcodeItemType.Barcode)
                        {
                        }
                        else if (item.type == FreeBarcodeItemType.FixItem)
                        {
                        }
                        else
                        {
                            // Barcode and FixItem entries get no mark. Any other entry with an
                            // existing non-line item gets a red top-edge line.
                            var i2 = ownerChildLayout.items[item.itemId];
                            if (i2 != null && i2.GetType() != typeof(LineItem))
                            {
                                var recItem = saveFreeItemRec[item];
                                var hasText = false;
                                if (i2 is TextItem)
                                {
                                    hasText = true;
                                }
                                else if (i2 is ImageItem)
                                {//마크타입 이미지는 출력물X
                                    if (!(i2 as ImageItem).IsMark())
                                    {
                                        hasText = true;
                                    }
                                }
                                else if (i2 is BarcodeItem)
                                {//qr코드는 출력물 O
                                    var bar = i2 as BarcodeItem;
                                    if (bar.IsQR() || bar.item.barType == BarcodeType.PDF417 || (bar.item.barType == BarcodeType.RSS && (bar.item.rss.type == RssType.Rss14Stacked || bar.item.rss.type == RssType.Rss14StackedOmni || bar.item.rss.type == RssType.RssExpandedStacked)))
                                    {
                                        hasText = true;
                                    }
                                }

                                g.DrawLine(penCheckLineZero, recItem.X, recItem.Y, recItem.X + recItem.Width, recItem.Y);
                            }
                        }

                        // Top or BothSide alignment draws the upward arrow; Bottom or BothSide,
                        // further down, draws the downward one, so BothSide gets both.
                        if (item.align == FreeBarcodeAlignType.Top || item.align == FreeBarcodeAlignType.BothSide)
                        {
                            if (item.upItem != "")
                            {//걸린 부분이 있으면 걸린부분 그리기
                                neoXLayoutFreeBarcodeItem matchItem = null;
                                foreach (var i in ownerChildLayout.freeBarcode.freeBarcode.items)
                                {
                                    if (i.id == item.upItem)
                                    {
                                        matchItem = i;
                                        break;
                                    }
                                }
                                // An upItem that matches no entry draws nothing.
                                if (matchItem != null)
                                {
                                    bool isHLine = false;
                                    var lineItem = ownerChildLayout.items[item.itemId];
                                    if (lineItem != null && lineItem is LineItem)
                                    {
                                        var l = lineItem as LineItem;
                                        if (l.item.y != l.item.endY)
                                        {
                                            isHLine = true;
                                        }
                                    }
                                    if (isHLine == false)
                                    {
                                        // A target without a stored rectangle leaves recUp as the
                                        // 1x1 rectangle at the origin; this mode has no cut-line
                                        // fallback.
                                        var recUp = new Rectangle(0, 0, 1, 1);
                                        if (saveFreeItemRec.ContainsKey(matchItem))
                                        {
                                            recUp = saveFreeItemRec[matchItem];
                                        }
                                        var recThis = saveFreeItemRec[item];
                                        int rLength = 8;
                                        // As in free-size mode, the shaft runs from 8 pixels below
                                        // the target's bottom up to this entry's top, and the head
                                        // fills those 8 pixels.
                                        var maxUp = recUp.Height + recUp.Y + rLength;
                                        var minUp = recThis.Y;

                                        //자체 크기가 겹친 부분만 존재
                                        if ((recThis.X >= recUp.X && recThis.X <= recUp.X + recUp.Width) ||
                                            (recThis.X + recThis.Width >= recUp.X && recThis.X + recThis.Width <= recUp.X + recUp.Width) ||
                                            (recThis.X <= recUp.X && recThis.X + recThis.Width >= recUp.X + recUp.Width))
                                        {
                                            // The x ranges overlap, so the shaft stands at the
                                            // middle of the shared span.
                                            var maxX = Math.Max(recUp.X, recThis.X);
                                            var minX = Math.Min(recUp.X + recUp.Width, recThis.X + recThis.Width);
                                            var avgX = (int)((maxX + minX) / 2.0f);
                                            g.DrawLine(penCtrlRec, avgX, maxUp, avgX, minUp);
                                            g.DrawLine(penRecCheck, avgX, maxUp - rLength, avgX - rLength / 2, maxUp);
                                            g.DrawLine(penRecCheck, avgX, maxUp - rLength, avgX + rLength / 2, maxUp);
                                            g.DrawLine(penRecCheck, avgX - rLength / 2, maxUp, avgX + rLength / 2, maxUp);
                                        }
                                        else //각각의 크기가 다른 부분에 존재
                                        {//걸린 부분 꺾이게 그림
                                            // Without overlap, a dashed line crosses the label at
                                            // the target's bottom, and the shaft stands at
                                            // whichever edge of this entry faces the target.
                                            g.DrawLine(penRecGroup, 0, recUp.Y + recUp.Height, (int)(widthD * mkScale), recUp.Y + recUp.Height);
                                            var avgX = 0;
                                            if (recThis.X > recUp.X + recUp.Width)
                                            {
                                                avgX = recThis.X;
                                                g.DrawLine(penCtrlRec, recThis.X, maxUp, recThis.X, minUp);
                                            }
                                            if (recThis.X + recThis.Width < recUp.X)
                                            {
                                                avgX = recThis.X + recThis.Width;
                                                g.DrawLine(penCtrlRec, recThis.X + recThis.Width, maxUp, recThis.X + recThis.Width, minUp);
                                            }

                                            g.DrawLine(penRecCheck, avgX, maxUp - rLength, avgX - rLength / 2, maxUp);
                                            g.DrawLine(penRecCheck, avgX, maxUp - rLength, avgX + rLength / 2, maxUp);
                                            g.DrawLine(penRecCheck, avgX - rLength / 2, maxUp, avgX + rLength / 2, maxUp);
                                        }
                                    }
                                }
                            }
                            else if (moving == false)
                            {
                                //걸린부분 표시 아래선을 위치의 기준선으로 잡았을 때만 선택된 항목을 표시함.
                                bool isHLine = false;
                                // With no upItem and moving false, the arrow points to the label's
                                // top row, provided the item is not a LineItem with differing y
                                // and endY.
                                var lineItem = ownerChildLayout.items[item.itemId];
                                if (lineItem != null && lineItem is LineItem)
                                {
                                    var l = lineItem as LineItem;
                                    if (l.item.y != l.item.endY)
                                    {
                                        isHLine = true;
                                    }
                                }
                                if (isHLine == false)
                                {

                                    // The top row is 1px high at y 0 and spans 0 to GetWidthD()
                                    // unscaled, so the head's apex lands at y 1.
                                    var recUp = new Rectangle(0, 0, (int)ownerChildLayout.GetWidthD(), 1);
                                    var recThis = saveFreeItemRec[item];
                                    int rLength = 8;
                                    var maxUp = recUp.Height + recUp.Y + rLength;
                                    var minUp = recThis.Y;

                                    //자체 크기가 겹친 부분만 존재
                                    if ((recThis.X >= recUp.X && recThis.X <= recUp.X + recUp.Width) ||
                                        (recThis.X + recThis.Width >= recUp.X && recThis.X + recThis.Width <= recUp.X + recUp.Width) ||
                                        (recThis.X <= recUp.X && recThis.X + recThis.Width >= recUp.X + recUp.Width))
                                    {
                                        var maxX = Math.Max(recUp.X, recThis.X);
                                        var minX = Math.Min(recUp.X + recUp.Width, recThis.X + recThis.Width);
                                        var avgX = (int)((maxX + minX) / 2.0f);
                                        g.DrawLine(penCtrlRec, avgX, maxUp, avgX, minUp);
                                        g.DrawLine(penRecCheck, avgX, maxUp - rLength, avgX - rLength / 2, maxUp);
                                        g.DrawLine(penRecCheck, avgX, maxUp - rLength, avgX + rLength / 2, maxUp);
                                        g.DrawLine(penRecCheck, avgX - rLength / 2, maxUp, avgX + rLength / 2, maxUp);
                                    }
                                }
                            }
                        }
                        // The downward arrow links this entry to the entry named by downItem, or
                        // to the label's bottom when downItem is empty and moving is false.
                        if (item.align == FreeBarcodeAlignType.Bottom || item.align == FreeBarcodeAlignType.BothSide)
                        {
                            if (item.downItem != "")
                            {//걸린 부분이 있으면 걸린부분 그리기
                                neoXLayoutFreeBarcodeItem matchItem = null;
                                foreach (var i in ownerChildLayout.freeBarcode.freeBarcode.items)
                                {
                                    if (i.id == item.downItem)
                                    {
                                        matchItem = i;
                                        break;
                                    }
                                }
                                // If no entry has the downItem id, nothing is drawn.
                                if (matchItem != null)
                                {
                                    bool isHLine = false;
                                    var lineItem = ownerChildLayout.items[item.itemId];
                                    if (lineItem != null && lineItem is LineItem)
                                    {
                                        var l = lineItem as LineItem;
                                        if (l.item.y != l.item.endY)
                                        {
                                            isHLine = true;
                                        }
                                    }
                                    if (isHLine == false)
                                    {
                                        var recUp = new Rectangle(0, 0, 1, 1);
                                        if (saveFreeItemRec.ContainsKey(matchItem))
                                        {
                                            recUp = saveFreeItemRec[matchItem];
                                        }
                                        var recThis = saveFreeItemRec[item];
                                        int rLength = 8;
                                        // The roles swap here: maxUp is this entry's bottom edge
                                        // and minUp the target's top, so the shaft runs down from
                                        // this entry.
                                        var maxUp = recThis.Height + recThis.Y;
                                        var minUp = recUp.Y;

                                        //자체 크기가 겹친 부분만 존재
                                        if ((recThis.X >= recUp.X && recThis.X <= recUp.X + recUp.Width) ||
                                            (recThis.X + recThis.Width >= recUp.X && recThis.X + recThis.Width <= recUp.X + recUp.Width) ||
                                            (recThis.X <= recUp.X && recThis.X + recThis.Width >= recUp.X + recUp.Width))
                                        {
                                            // This entry at (20,30,40,10) and a target at
                                            // (0,100,80,20) give maxUp 40, minUp 100 and overlap
                                            // 20..60. The shaft runs from (40,40) to (40,100).
                                            var maxX = Math.Max(recUp.X, recThis.X);
                                            var minX = Math.Min(recUp.X + recUp.Width, recThis.X + recThis.Width);
                                            var avgX = (int)((maxX + minX) / 2.0f);
                                            g.DrawLine(penCtrlRec, avgX, maxUp, avgX, minUp);
                                            // The head points down: apex at (avgX, minUp) on the
                                            // target's top, base 8 wide at minUp - 8.
                                            g.DrawLine(penRecCheck, avgX, minUp, avgX - rLength / 2, minUp - rLength);
                                            g.DrawLine(penRecCheck, avgX, minUp, avgX + rLength / 2, minUp - rLength);
                                            g.DrawLine(penRecCheck, avgX - rLength / 2, minUp - rLength, avgX + rLength / 2, minUp - rLength);
                                        }
                                        else //각각의 크기가 다른 부분에 존재
                                        {//걸린 부분 꺾이게 그림
                                            // Without overlap, the dashed line runs along the
                                            // target's top edge across the label width, and the
                                            // shaft stands at this entry's facing edge.
                                            g.DrawLine(penRecGroup, 0, recUp.Y, (int)(widthD * mkScale), recUp.Y);
                                            var avgX = 0;
                                            if (recThis.X > recUp.X + recUp.Width)
                                            {
                                                avgX = recThis.X;
                                                g.DrawLine(penCtrlRec, recThis.X, maxUp, recThis.X, minUp);
                                            }
                                            if (recThis.X + recThis.Width < recUp.X)
                                            {
                                                avgX = recThis.X + recThis.Width;
                                                g.DrawLine(penCtrlRec, recThis.X + recThis.Width, maxUp, recThis.X + recThis.Width, minUp);
                                            }

                                            // The head again sits on the dashed line at the chosen
                                            // edge, pointing down.
                                            g.DrawLine(penRecCheck, avgX, minUp, avgX - rLength / 2, minUp - rLength);
                                            g.DrawLine(penRecCheck, avgX, minUp, avgX + rLength / 2, minUp - rLength);
                                            g.DrawLine(penRecCheck, avgX - rLength / 2, minUp - rLength, avgX + rLength / 2, minUp - rLength);
                                        }
                                    }
                                }
                            }
                            else if (moving == false)
                            {
                                //걸린부분 표시 아래선을 위치의 기준선으로 잡았을 때만 선택된 항목을 표시함.
                                bool isHLine = false;
                                // With no downItem and moving false, the same LineItem test
                                // applies before the arrow to the label's bottom.
                                var lineItem = ownerChildLayout.items[item.itemId];
                                if (lineItem != null && lineItem is LineItem)
                                {
                                    var l = lineItem as LineItem;
                                    if (l.item.y != l.item.endY)
                                    {
                                        isHLine = true;
                                    }
                                }
                                if (isHLine == false)
                                {

                                    // The reference row is at GetHeightD() * mkScale - 1 and spans
                                    // GetWidthD() unscaled. The arrow runs from this entry's
                                    // bottom down to that row.
                                    var recUp = new Rectangle(0, (int)(ownerChildLayout.GetHeightD() * mkScale) - 1, (int)ownerChildLayout.GetWidthD(), (int)(ownerChildLayout.GetHeightD()*mkScale)-1);
                                    var recThis = saveFreeItemRec[item];
                                    int rLength = 8;
                                    var maxUp = recThis.Height + recThis.Y;
                                    var minUp = recUp.Y;

                                    //자체 크기가 겹친 부분만 존재
                                    if ((recThis.X >= recUp.X && recThis.X <= recUp.X + recUp.Width) ||
                                        (recThis.X + recThis.Width >= recUp.X && recThis.X + recThis.Width <= recUp.X + recUp.Width) ||
                                        (recThis.X <= recUp.X && recThis.X + recThis.Width >= recUp.X + recUp.Width))
                                    {
                                        // Only overlapping entries get the bottom arrow; there is
                                        // no bent form here.
                                        var maxX = Math.Max(recUp.X, recThis.X);
                                        var minX = Math.Min(recUp.X + recUp.Width, recThis.X + recThis.Width);
                                        var avgX = (int)((maxX + minX) / 2.0f);
                                        g.DrawLine(penCtrlRec, avgX, maxUp, avgX, minUp);
                                        g.DrawLine(penRecCheck, avgX, minUp, avgX - rLength / 2, minUp - rLength);
                                        g.DrawLine(penRecCheck, avgX, minUp, avgX + rLength / 2, minUp - rLength);
                                        g.DrawLine(penRecCheck, avgX - rLength / 2, minUp - rLength, avgX + rLength / 2, minUp - rLength);
                                    }
                                }
                            }
                        }

                    }

                    // Returns the origin to where it was before the overlay shift.
                    g.TranslateTransform(-rulerZeroX - 26, -rulerZeroY - 26);

                    penRecCheck.Dispose();
                    penCtrlRec.Dispose();
                    penCheckLineZero.Dispose();
                }
            } else
            {
                // Plain mode uses the same margin rectangle as the free modes: start at the left
                // and top margins, subtract the right and bottom margins from the size.
                Rectangle rec = new Rectangle((int)printLabel.leftMarginD, (int)printLabel.topMarginD, widthD - (int)printLabel.rightMarginD, heightD - (int)printLabel.bottomMarginD);
                if (ownerChildLayout.printSetting.pageDir == PageDir.Dir180)
                {

                    rec = new Rectangle((int)printLabel.leftMarginD, (int)printLabel.bottomMarginD, widthD - (int)printLabel.rightMarginD, heightD - (int)printLabel.topMarginD);
                }
                // For R90 or R270 with Dir180, left and right margins are swapped instead, and the
                // top and bottom stay as first computed, replacing the Dir180 swap above.
                if(ownerChildLayout.rotation == LabelRotation.R90 ||
                ownerChildLayout.rotation == LabelRotation.R270)
                {
                    if (ownerChildLayout.printSetting.pageDir == PageDir.Dir180)
                    {
                        rec = new Rectangle((int)printLabel.rightMarginD, (int)printLabel.topMarginD, widthD - (int)printLabel.leftMarginD, heightD - (int)printLabel.bottomMarginD);
                    }
                }
                // Every group with IsPrintOut is painted using the scale local, without the
                // empty-group filter of the free modes and without clearing isRecLine.
                foreach (var group in ownerChildLayout.groups)
                {
                    if(!group.IsPrintOut())
                    {
                        continue;
                    }
                    group.Paint(g, scale, et, rec, new Rectangle(0, 0, labelPic.Width, labelPic.Height));
                }


                ItemGroup modifyGroup = null;
                // The first active group is kept, but the crosshair is drawn only when exactly one
                // group is active.
                var modifyGroups = ownerChildLayout.GetActivedGroups();
                var modifyCount = modifyGroups.Count;
                if (modifyCount > 0)
                {
                    modifyGroup = modifyGroups[0];
                }



                // Character counts are painted for text items, skipping any item whose
                // IsHideInLayout is true.
                foreach (var item in ownerChildLayout.items)
                {
                    if (item.IsHideInLayout())
                    {
                        continue;
                    }
                    if (item is TextItem)
                    {
                        (item as TextItem).PaintCharCount(g, ownerChildLayout.vop.scalePercent, labelPic , et);
                    }
                }
                // Undoes the opening shift exactly, so the crosshair coordinates below add
                // rulerZeroX + rulerSize themselves.
                g.TranslateTransform(-rulerZeroX - rulerSize, -rulerZeroY - rulerSize);


                if (modifyCount == 1)
                {
                    // An active group that is not printed ends the method here with no crosshair.
                    if (!modifyGroup.IsPrintOut())
                        return;
                    Pen pen = new Pen(Brushes.Red);
                    // A group holding an item has rotate set to Rotate0 on the group object
                    // itself. Its crosshair then passes through (x, y), and the group keeps that
                    // value after drawing.
                    if (modifyGroup.item != null)
                    {
                        modifyGroup.rotate = ItemRotate.Rotate0;
                    }

                    switch (modifyGroup.rotate)
                    {
                        case ItemRotate.Rotate0:
                            int posX = (int)(modifyGroup.x * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroX + rulerSize);
                            int posY = (int)(modifyGroup.y * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroY + rulerSize);
                            g.DrawLine(pen, new Point(0, posY), new Point(labelPic.Width, posY));
                            g.DrawLine(pen, new Point(posX, 0), new Point(posX, labelPic.Height));
                            break;
                        case ItemRotate.Rotate90:
                            posX = (int)(modifyGroup.x * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroX + rulerSize);
                            posY = (int)((modifyGroup.y + modifyGroup.height) * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroY + rulerSize);
                            g.DrawLine(pen, new Point(0, posY), new Point(labelPic.Width, posY));
                            g.DrawLine(pen, new Point(posX, 0), new Point(posX, labelPic.Height));
                            break;
                        case ItemRotate.Rotate180:
                            // Rotate180 at x 40, width 60 and scalePercent 50 gives posX = (40 +
                            // 60) * 50 / 100 = 50, plus rulerZeroX + rulerSize.
                            posX = (int)((modifyGroup.x + modifyGroup.width) * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroX + rulerSize);
                            posY = (int)((modifyGroup.y + modifyGroup.height) * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroY + rulerSize);
                            g.DrawLine(pen, new Point(0, posY), new Point(labelPic.Width, posY));
                            g.DrawLine(pen, new Point(posX, 0), new Point(posX, labelPic.Height));
                            break;
                        case ItemRotate.Rotate270:
                            posX = (int)((modifyGroup.x + modifyGroup.width) * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroX + rulerSize);
                            posY = (int)(modifyGroup.y * ownerChildLayout.vop.scalePercent / 100.0f + rulerZeroY + rulerSize);
                            g.DrawLine(pen, new Point(0, posY), new Point(labelPic.Width, posY));
                            g.DrawLine(pen, new Point(posX, 0), new Point(posX, labelPic.Height));
                            break;
                    }
                    // The red pen is disposed at the end of each path that creates it.
                    pen.Dispose();
                } 
            }
		}

	}
}
