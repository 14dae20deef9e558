/*
 * Handles pointer movement over the label layout editor, working in layout units obtained by
 * subtracting the ruler origin and ruler size from the pointer position and dividing by the zoom
 * factor. It first hides the count display of text items once the pointer has moved away. When an
 * add mode is set in AddItemBar, it shows a placement preview or stretches the new line, rectangle
 * or print-copy area that a press has started. Otherwise it drags the selected groups, with grid
 * snapping or line-to-line snapping, then prepares resizing and marks which group the pointer
 * hovers over. Flags and anchors such as moving, resizing, choicing, mouseDownTime, xmove/ymove
 * and p2 are set by other handlers and updated here, and every handled move ends with a redraw and
 * a LayoutViewMouseMove event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
namespace neoXPartner {
    public partial class LayoutLabelView : ItemView, ILayoutCheckView, IUIAppColorSet {
        /// <summary>
        /// Converting a screen point to layout units: with rulerZeroX 10, a ruler size of 20 and
        /// scalePercent 200, a pointer at X 250 gives (250 - 10 - 20) / 2 = 110.
        /// </summary>
        private void LabelPic_MouseMove(object sender, MouseEventArgs e) {
            // The elapsed time since the press drives the 200 ms dead time below, which applies
            // only while moving or resizing.
            DateTime now = DateTime.Now;
            TimeSpan sp = now - this.mouseDownTime;
            PartnerPictureBox layoutPic = this.labelPic;
            // freeRent is true when the password manager does not enable editing of everything; it
            // blocks dragging and resize preparation further down but not add mode or hover
            // tracking.
            bool freeRent = !(DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll());
            // A move that arrives under 200 ms after the press while resizing or moving returns at
            // once, so no redraw, no position bookkeeping and no LayoutViewMouseMove event happen
            // for it.
            if (resizing) {
                if (sp.TotalMilliseconds < 200)
                    return;
            }
            if (moving) {
                if (sp.TotalMilliseconds < 200)
                    return;
            }
            // Reset on every move that gets past the dead time.
            this.timer = 0;

            // Kept as objList because the resizing step near the end walks the same item
            // collection.
            LayoutItemBaseCollection objList = this.ownerChildLayout.items;
            // xcharCount and ycharCount hold the pointer position of the previous handled move,
            // stored at the end of this method. A jump of more than 3 pixels on either axis hides
            // the count on every text item; a move of exactly 3 pixels keeps it.
            if (Math.Abs(e.X - this.xcharCount) > 3 || Math.Abs(e.Y - this.ycharCount) > 3) {
                foreach (LayoutItemBase item in objList) {
                    TextItem t = item as TextItem;
                    if (t != null) {
                        t.isShowCount = false;
                    }
                }
            }
            // Even when the pointer barely moved, text items inside printed-out groups, nested
            // groups included, lose their count display whenever the pointer is outside that
            // group's bounds.
            foreach (ItemGroup ig in this.ownerChildLayout.groups) {
                // mx and my depend only on the pointer, so they are the same for every top-level
                // group in this loop.
                int mx = (int)((e.X - this.rulerZeroX - this.GetRulerSize()) / (this.ownerChildLayout.vop.scalePercent / 100f));
                int my = (int)((e.Y - this.rulerZeroY - this.GetRulerSize()) / (this.ownerChildLayout.vop.scalePercent / 100f));
                // GetAllGroups flattens the nesting so that each subgroup is tested against the
                // pointer on its own.
                List<ItemGroup> groups = ig.GetAllGroups();
                foreach (ItemGroup igt in groups) {
                    if (!igt.IncludePoint(mx, my) && igt.IsPrintOut()) {
                        List<LayoutItemBase> its = igt.GetAllItems();
                        foreach (LayoutItemBase item in its) {
                            TextItem t = item as TextItem;
                            if (t != null) {
                                t.isShowCount = false;
                            }
                        }
                    }
                }
            }

            // A non-empty addItemString means an add mode is active, and this branch handles the
            // whole move; the dragging, resizing and hover logic in the else branch is skipped.
            if (AddItemBar.addItem.addItemString != "") {
                // p2 follows the pointer in screen pixels, and newX/newY are the same position in
                // layout units.
                this.p2.X = e.X;
                this.p2.Y = e.Y;
                int newX = (int)((this.p2.X - this.rulerZeroX - this.GetRulerSize()) / (this.ownerChildLayout.vop.scalePercent / 100f));
                int newY = (int)((this.p2.Y - this.rulerZeroY - this.GetRulerSize()) / (this.ownerChildLayout.vop.scalePercent / 100f));

                //もし、追加モードかつに追加処理が開始されていなかったら
                if (!this.adding) {
                    // For these item kinds the item is placed where the user clicks, so before any
                    // press the view only shows a crosshair and a preview image at the pointer's
                    // layout position.
                    if (AddItemBar.addItem.addItemString == AddItemStatus.AddText || 				//テキスト追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddTextNumber || 			//数値文字追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddTextAscii ||			//アスキー文字追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddTextNumberRing ||		//丸数値文字追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeJan13 || 			//JANコードバーコード追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeCode128 || 		//CODE128バーコード追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeCode39 || 		//CODE39バーコード追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeEan128 || 		//EAN128バーコード追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeItf ||		//ITFバーコード追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeJan8 ||			//ジャン8追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeNw7 ||			//NW7追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeQr ||			//QRコード追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddPrice ||					//価格追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddPriceTax ||				//価格（税抜き）追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddPriceTax1 ||				//価格（外税）追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddDateTime ||				//日付時刻追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddDate ||			//日付追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddTime ||					//時刻追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddImageMark ||			//定形マーク追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddPresetNo ||				//プリセットNo
                        AddItemBar.addItem.addItemString == AddItemStatus.AddCounter ||			//カウンタ追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddTax ||					//消費税追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddImage ||					//イメージ追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddImageDalvenexImage ||		//ランク追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddNewPriceItem ||			//新価格追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddOldPriceItem ||			//変更前価格追加
                        AddItemBar.addItem.addItemString == AddItemStatus.AddPercentDiscItem ||		//割引率
                        AddItemBar.addItem.addItemString == AddItemStatus.AddPriceDiscItem			//値引額
                   ) {
                        // Both the view and the picture box get the cursor, because the pointer is
                        // over the picture box.
                        this.Cursor = Cursors.Cross;
                        layoutPic.Cursor = this.Cursor;
                        // drawImage together with imageX/imageY give the view the spot where the
                        // preview is drawn.
                        this.drawImage = true;
                        this.imageX = newX;
                        this.imageY = newY;
                    }
                    //LINE・LINE2・Recの場合
                    if (AddItemBar.addItem.addItemString == AddItemStatus.AddLine ||
                        AddItemBar.addItem.addItemString == AddItemStatus.AddLine2 ||
                        AddItemBar.addItem.addItemString == AddItemStatus.AddRec ||
                        AddItemBar.addItem.addItemString == AddItemStatus.AddPrintCopy
                        ) {
                        this.Cursor = Cursors.Cross;
                        layoutPic.Cursor = this.Cursor;

                    }
                }
                else {//追加モード中
                    //LINEの場合
                    if (AddItemBar.addItem.addItemString == AddItemStatus.AddLine) {
                        // The new item in newItems[0] is cast straight to LineItem, so this mode
                        // expects the pending line there. Its start point stays fixed and only the
                        // end point follows the pointer.
                        LineItem litem = (LineItem)AddItemBar.addItem.newItems[0];
                        System.Drawing.Point cLine = new System.Drawing.Point((int)litem.item.endX, (int)litem.item.endY);
                        // PointStandbyLine receives the raw screen position and a snap distance of
                        // 11.8, and may replace cLine through ref. When it returns true the
                        // returned point is used, and otherwise the pointer's layout position is
                        // used.
                        if (this.PointStandbyLine(litem, litem.item.endX, litem.item.endY, 11.8f, e.X, e.Y, ref cLine)) {
                            // An AddLine line is always horizontal or vertical. The axis with the
                            // larger travel wins and ties count as horizontal: from a start of
                            // (100,100), a pointer at (130,110) gives an end of (130,100).
                            if (Math.Abs(cLine.X - litem.item.x) >= Math.Abs(cLine.Y - litem.item.y)) {
                                litem.item.endX = (short)cLine.X;
                                litem.item.endY = litem.item.y;
                            }
                            else {
                                litem.item.endX = litem.item.x;
                                litem.item.endY = (short)cLine.Y;
                            }
                        }
                        else {
                            if (Math.Abs(newX - litem.item.x) >= Math.Abs(newY - litem.item.y)) {
                                litem.item.endX = (short)newX;
                                litem.item.endY = litem.item.y;
                            }
                            else {
                                litem.item.endX = litem.item.x;
                                litem.item.endY = (short)newY;
                            }
                        }
                        // Each group wrapping this line item is matched by id and resized so that
                        // its bounds follow the new end point. Groups without an item, which are
                        // boxes, are skipped.
                        List<ItemGroup> gs = this.ownerChildLayout.groups;
                        foreach (ItemGroup gx in gs) {
                            if (gx.item != null && gx.item.itemBase.id == litem.item.id) {//アイテムだけ。　ハコは含みません。
                                gx.Resize();//サイズ変更
                            }
                        }
                        this.Cursor = Cursors.Cross;
                        layoutPic.Cursor = this.Cursor;
                    }
                    //LINE2の場合
                    if (AddItemBar.addItem.addItemString == AddItemStatus.AddLine2) {
                        LineItem litem = (LineItem)AddItemBar.addItem.newItems[0];
                        // Without Shift an AddLine2 line may take any angle and its end may snap
                        // like AddLine. With Shift alone it is constrained to horizontal or
                        // vertical in the same way. The test is an exact comparison, so Shift held
                        // together with another modifier counts as no Shift.
                        if (Control.ModifierKeys != Keys.Shift) {
                            System.Drawing.Point cLine2 = new System.Drawing.Point((int)litem.item.endX, (int)litem.item.endY);
                            if (this.PointStandbyLine(litem, litem.item.endX, litem.item.endY, 11.8f, e.X, e.Y, ref cLine2)) {
                                litem.item.endX = (short)cLine2.X;
                                litem.item.endY = (short)cLine2.Y;
                            }
                            else {
                                litem.item.endX = (short)newX;
                                litem.item.endY = (short)newY;
                            }
                        }
                        else {
                            if (Math.Abs(newX - litem.item.x) >= Math.Abs(newY - litem.item.y)) {
                                litem.item.endX = (short)newX;
                                litem.item.endY = litem.item.y;
                            }
                            else {
                                litem.item.endX = litem.item.x;
                                litem.item.endY = (short)newY;
                            }
                        }
                        List<ItemGroup> gs = this.ownerChildLayout.groups;
                        foreach (ItemGroup gx in gs) {
                            if (gx.item != null && gx.item.itemBase.id == litem.item.id) {//アイテムだけ。　ハコは含みません。
                                gx.Resize();//サイズ変更
                            }
                        }
                    }
                    //Recの場合
                    if (AddItemBar.addItem.addItemString == AddItemStatus.AddRec) {
                        // A rectangle runs from its fixed start corner to the pointer's layout
                        // position.
                        LineItem litem = (LineItem)AddItemBar.addItem.newItems[0];
                        litem.item.endX = (short)(newX);
                        litem.item.endY = (short)(newY);
                        // With Shift the rectangle becomes a square. The larger distance is copied
                        // onto the other axis and the pointer's side of the start is kept: from
                        // (50,50) with the pointer at (80,60), xDist 30 is larger than yDist 10,
                        // so endY becomes 80. On a tie the else branch sets endX to the distance
                        // it already has.
                        if (Control.ModifierKeys == Keys.Shift) {
                            int xDist = Math.Abs(litem.item.endX - litem.item.x);
                            int yDist = Math.Abs(litem.item.endY - litem.item.y);
                            if (xDist > yDist) {
                                if (litem.item.endY < litem.item.y) {
                                    litem.item.endY = (short)(litem.item.y - xDist);
                                }
                                else {
                                    litem.item.endY = (short)(litem.item.y + xDist);
                                }
                            }
                            else {
                                if (litem.item.endX < litem.item.x) {
                                    litem.item.endX = (short)(litem.item.x - yDist);
                                }
                                else {
                                    litem.item.endX = (short)(litem.item.x + yDist);
                                }
                            }
                        }
                        List<ItemGroup> gs = this.ownerChildLayout.groups;
                        foreach (ItemGroup gx in gs) {
                            // As with the lines, only the group wrapping this rectangle item is
                            // resized.
                            if (gx.item != null && gx.item != null && gx.item.itemBase.id == litem.item.id) {//アイテムだけ。　ハコは含みません。
                                gx.Resize();//サイズ変更
                            }
                        }
                    }
                    //印字コピーの場合
                    if (AddItemBar.addItem.addItemString == AddItemStatus.AddPrintCopy) {
                        // The area currently being added receives the new end point. If both areas
                        // report isAdding, area2 is used because it is checked second.
                        PrintAreaCopy copy = null;
                        if (this.ownerChildLayout.area1.isAdding) {
                            copy = this.ownerChildLayout.area1;
                        }
                        if (this.ownerChildLayout.area2.isAdding) {
                            copy = this.ownerChildLayout.area2;
                        }
                        if (copy != null) {
                            copy.area.xEnd = (short)newX;
                            copy.area.yEnd = (short)newY;
                            // The corners are put in order so that the print position does not
                            // depend on the direction of the drag.
                            int areaX1 = Math.Min(copy.area.xStart, copy.area.xEnd);
                            int areaY1 = Math.Min(copy.area.yStart, copy.area.yEnd);
                            int areaX2 = Math.Max(copy.area.xStart, copy.area.xEnd);
                            int areaY2 = Math.Max(copy.area.yStart, copy.area.yEnd);
                            // The print anchor depends on the label rotation. R0 uses the left X
                            // and the bottom Y, and R270 uses the right X and the bottom Y.
                            switch (this.ownerChildLayout.rotation) {
                                case LabelRotation.R0: {
                                        copy.area.xPrint = (short)areaX1;
                                        copy.area.yPrint = (short)areaY2;
                                        break;
                                    }
                                // For R90 the anchor lies one area height below the bottom edge:
                                // yStart 20 and yEnd 60 give areaY2 60 plus a height of 40, so
                                // yPrint is 100.
                                case LabelRotation.R90: {
                                        copy.area.rot = ItemRotate.Rotate90;
                                        copy.area.xPrint = (short)(areaX1);
                                        copy.area.yPrint = (short)(areaY2 + Math.Abs(copy.area.yStart - copy.area.yEnd));
                                        break;
                                    }
                                // R180 changes nothing, so the area keeps whatever rotation and
                                // print position it had.
                                case LabelRotation.R180: {
                                        break;
                                    }
                                case LabelRotation.R270: {
                                        copy.area.rot = ItemRotate.Rotate270;
                                        copy.area.xPrint = (short)areaX2;
                                        copy.area.yPrint = (short)areaY2;
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
            else {
                // No add mode, so the cursor is an arrow and the pointer's travel since the
                // xmove/ymove anchor is converted to layout units.
                this.Cursor = Cursors.Arrow;
                this.labelPic.Cursor = this.Cursor;
                // Convert.ToInt32 rounds to the nearest whole number, with halves going to the
                // even one. At 200 % zoom a travel of 1 pixel is 0.5 and becomes 0, and a travel
                // of 3 pixels is 1.5 and becomes 2.
                int dx = Convert.ToInt32((e.X - this.xmove) / (this.ownerChildLayout.vop.scalePercent / 100f));
                int dy = Convert.ToInt32((e.Y - this.ymove) / (this.ownerChildLayout.vop.scalePercent / 100f));
                // Dragging runs only while a move is in progress and editing is allowed.
                if (moving && !freeRent) {
                    // レイアウトアイテム　リスト作成 
                    LayoutItemBaseCollection objLayoutItemBaseCollection = this.ownerChildLayout.items;
                    // LayoutEditor line stickers.
                    LineItem fixedLine = null;
                    // 11.8 layout units is the snap radius used for line linking. It is also the
                    // base step of the grid, which is multiplied by layoutGridWidth.
                    float ldist = 11.8f;
                    float gridpitch = this.ownerChildLayout.vop.scalePercent / 100f;
                    bool isGridMove = false;
                    // Shift inverts the grid setting: grid moves happen when the setting is on and
                    // Shift is not held, or when it is off and Shift is held.
                    if ((MainUISetting.isMoveItemGrid && Control.ModifierKeys != Keys.Shift) ||
                        (MainUISetting.isMoveItemGrid == false && Control.ModifierKeys == Keys.Shift)) {
                        gridpitch *= 11.8f * MainUISetting.layoutGridWidth;
                        isGridMove = true;
                    }
                    // Line linking is turned off by grid moves and by the isLinkLine setting.
                    bool isLineProc = true;
                    if (isGridMove) {
                        isLineProc = false;
                    }
                    if (!MainUISetting.isLinkLine) {
                        isLineProc = false;
                    }
                    //選択されているのはLINEだけ場合かつ、線から線付近
                    if (isLineProc) {
                        // Linking also requires exactly one active group. That group must wrap an
                        // item, not a box, whose exact type is LineItem and whose lineItemType is
                        // Line.
                        List<ItemGroup> selectedItems = this.ownerChildLayout.GetActivedGroups();
                        if (selectedItems.Count != 1) {
                            isLineProc = false;
                        }
                        if (isLineProc) {
                            if (selectedItems[0].item == null) {
                                isLineProc = false;
                            }
                            else {
                                if (selectedItems[0].item.GetType() != typeof(LineItem)) {
                                    isLineProc = false;
                                }
                                else {
                                    fixedLine = (LineItem)selectedItems[0].item;
                                }
                                // fixedLine is only read when isLineProc is still true, which
                                // means the cast above has run.
                                if (isLineProc && fixedLine.item.lineItemType != LineItemType.Line) {
                                    isLineProc = false;
                                }
                            }
                        }
                        if (isLineProc) {
                            //このLINEの他にLINEがない場合
                            bool isOtherLine = false;
                            // With no other LineItem in the layout there is nothing to link to, so
                            // the plain move path is taken.
                            foreach (LayoutItemBase item in objLayoutItemBaseCollection) {
                                if (item is LineItem && item.itemBase.id != fixedLine.itemBase.id) {
                                    isOtherLine = true;
                                    break;
                                }
                            }
                            if (!isOtherLine) {
                                isLineProc = false;
                            }

                        }
                        if (isLineProc) {
                            //近いものを捜す
                            LineItem targetLine = null;
                            // Candidates are a copy of the items with the dragged line and
                            // anything that is not exactly a LineItem removed. The loop runs
                            // backwards so that RemoveAt does not skip the element that follows.
                            List<LayoutItemBase> allItems = this.ownerChildLayout.items.ToList();
                            for (int i = allItems.Count - 1; i >= 0; i--) {
                                if (allItems[i].GetType() != typeof(LineItem)) {
                                    allItems.RemoveAt(i);
                                    continue;
                                }
                                if (allItems[i].itemBase.id == fixedLine.itemBase.id) {
                                    allItems.RemoveAt(i);
                                    continue;
                                }
                            }
                            // dist holds the best distance found so far. distPoint is the matching
                            // point on the candidate and distPoint2 is the matching point on the
                            // dragged line, so moving by distPoint minus distPoint2 makes the two
                            // points meet.
                            int dist = int.MaxValue;
                            System.Drawing.Point distPoint = default(System.Drawing.Point);
                            System.Drawing.Point distPoint2 = default(System.Drawing.Point);
                            // isNear is shared by all candidates and never reset, so once any
                            // candidate has an endpoint pair within range, later candidates are
                            // compared endpoint to endpoint only.
                            bool isNear = false;
                            foreach (LayoutItemBase item in allItems) {
                                LineItem worked = (LineItem)item;
                                if (worked.item.lineItemType == LineItemType.Line) {
                                    System.Drawing.Point hPoint1;
                                    System.Drawing.Point hPoint2;
                                    int wStartX = worked.item.x;
                                    int wStartY = worked.item.y;
                                    int wEndX = worked.item.endX;
                                    int wEndY = worked.item.endY;
                                    int sStartX = fixedLine.item.x;
                                    int sStartY = fixedLine.item.y;
                                    int sEndX = fixedLine.item.endX;
                                    int sEndY = fixedLine.item.endY;

                                    //X同士が重なる
                                    if (wStartX == wEndX && sStartX == sEndX) {
                                        continue;
                                    }
                                    //Y同士が重なる
                                    if (wStartY == wEndY && sStartY == sEndY) {
                                        continue;
                                    }

                                    //横の線同士がくっついて動く場合
                                    if (wStartY == wEndY) {
                                        if (sStartX == sEndX) {
                                            if (Math.Min(sStartY, sEndY) >= wStartY + worked.item.lineWidth) {
                                                wStartY += worked.item.lineWidth;
                                                wEndY += worked.item.lineWidth;
                                            }
                                            if (wStartX > wEndX) {
                                                wStartX -= fixedLine.item.lineWidth;
                                            }
                                            else {
                                                wEndX -= fixedLine.item.lineWidth;
                                            }
                                        }
                                    }
                                    //縦の線同士がくっついて動く場合
                                    if (wStartX == wEndX) {
                                        if (sStartY == sEndY) {
                                            bool fixLine = false;
                                            if (sStartX < sEndX) {
                                                if (Math.Abs(sStartX - wStartX) > Math.Abs(sEndX - wStartX)) {
                                                    fixLine = true;
                                                }
                                            }
                                            else {
                                                if (Math.Abs(sStartX - wStartX) < Math.Abs(sEndX - wStartX)) {
                                                    fixLine = true;
                                                }
                                            }
                                            if (fixLine) {
                                                wStartX += fixedLine.item.lineWidth;
                                                wEndX += fixedLine.item.lineWidth;
                                            }
                                        }
                                    }


                                    //始点同士
                                    int dist1 = Convert.ToInt32(Math.Sqrt(Math.Pow(wStartX - sStartX, 2) + Math.Pow(wStartY - sStartY, 2)));
                                    if (dist1 <= ldist * 2) {
                                        isNear = true;
                                        if (dist1 < dist) {
                                            dist = dist1;
                                            distPoint = new System.Drawing.Point(wStartX, wStartY);
                                            targetLine = worked;
                                            distPoint2 = new System.Drawing.Point(sStartX, sStartY);
                                        }
                                    }
                                    //始点から終点
                                    int dist2 = Convert.ToInt32(Math.Sqrt(Math.Pow(wStartX - sEndX, 2) + Math.Pow(wStartY - sEndY, 2)));
                                    if (dist2 <= ldist * 2) {
                                        isNear = true;
                                        if (dist2 < dist) {
                                            dist = dist2;
                                            distPoint = new System.Drawing.Point(wStartX, wStartY);
                                            targetLine = worked;
                                            distPoint2 = new System.Drawing.Point(sEndX, sEndY);
                                        }
                                    }
                                    //終点始点
                                    int dist3 = Convert.ToInt32(Math.Sqrt(Math.Pow(wEndX - sStartX, 2) + Math.Pow(wEndY - sStartY, 2)));
                                    if (dist3 <= ldist * 2) {
                                        isNear = true;
                                        if (dist3 < dist) {
                                            dist = dist3;
                                            distPoint = new System.Drawing.Point(wEndX, wEndY);
                                            targetLine = worked;
                                            distPoint2 = new System.Drawing.Point(sStartX, sStartY);
                                        }
                                    }
                                    //終点終点
                                    int dist4 = Convert.ToInt32(Math.Sqrt(Math.Pow(wEndX - sEndX, 2) + Math.Pow(wEndY - sEndY, 2)));
                                    if (dist4 <= ldist * 2) {
                                        isNear = true;
                                        if (dist4 < dist) {
                                            dist = dist4;
                                            distPoint = new System.Drawing.Point(wEndX, wEndY);
                                            targetLine = worked;
                                            distPoint2 = new System.Drawing.Point(sEndX, sEndY);
                                        }
                                    }
                                    //今の点が始点の場合								
                                    if (!isNear) {
                                        int dist5 = Convert.ToInt32(LayoutLabelView.GetPointLineDist(new System.Drawing.Point(sStartX, sStartY), new System.Drawing.Point(wStartX, wStartY), new System.Drawing.Point(wEndX, wEndY), out hPoint1));
                                        if (dist5 <= ldist) {
                                            if (dist5 < dist) {
                                                dist = dist5;
                                                distPoint = hPoint1;
                                                targetLine = worked;
                                                distPoint2 = new System.Drawing.Point(sStartX, sStartY);
                                            }
                                        }
                                        int dist6 = Convert.ToInt32(LayoutLabelView.GetPointLineDist(new System.Drawing.Point(sEndX, sEndY), new System.Drawing.Point(wStartX, wStartY), new System.Drawing.Point(wEndX, wEndY), out hPoint2));
                                        if (dist6 <= ldist) {
                                            if (dist6 < dist) {
                                                dist = dist6;
                                                distPoint = hPoint2;
                                                targetLine = worked;
                                                distPoint2 = new System.Drawing.Point(sEndX, sEndY);
                                            }
                                        }
                                        int dist7 = Convert.ToInt32(LayoutLabelView.GetPointLineDist(new System.Drawing.Point(wStartX, wStartY), new System.Drawing.Point(sStartX, sStartY), new System.Drawing.Point(sEndX, sEndY), out hPoint1));
                                        if (dist7 <= ldist) {
                                            if (dist7 < dist) {
                                                dist = dist7;
                                                distPoint = new System.Drawing.Point(wStartX, wStartY);
                                                targetLine = worked;
                                                distPoint2 = hPoint1;
                                            }
                                        }
                                        int dist8 = Convert.ToInt32(LayoutLabelView.GetPointLineDist(new System.Drawing.Point(wEndX, wEndY), new System.Drawing.Point(sStartX, sStartY), new System.Drawing.Point(sEndX, sEndY), out hPoint2));
                                        if (dist8 <= ldist) {
                                            if (dist8 < dist) {
                                                dist = dist8;
                                                distPoint = new System.Drawing.Point(wEndX, wEndY);
                                                targetLine = worked;
                                                distPoint2 = hPoint2;

                                            }
                                        }
                                    }
                                }


                                // For a rectangle candidate, GetPointToRec tests each end of the
                                // dragged line. It shares the same ref best-match state, so a
                                // rectangle can win over a line found earlier or lose to one found
                                // later.
                                if (worked.item.lineItemType == LineItemType.Rectangle) {
                                    int wStartX = worked.item.x;
                                    int wStartY = worked.item.y;
                                    int wEndX = worked.item.endX;
                                    int wEndY = worked.item.endY;
                                    int sStartX = fixedLine.item.x;
                                    int sStartY = fixedLine.item.y;
                                    int sEndX = fixedLine.item.endX;
                                    int sEndY = fixedLine.item.endY;

                                    GetPointToRec(ldist, ref targetLine, ref dist, ref distPoint, ref distPoint2, worked, wStartX, wStartY, wEndX, wEndY, sStartX, sStartY);
                                    GetPointToRec(ldist, ref targetLine, ref dist, ref distPoint, ref distPoint2, worked, wStartX, wStartY, wEndX, wEndY, sEndX, sEndY);
                                }
                            }
                            // No candidate in range clears gotoLine, which re-arms snapping for
                            // the next time the line comes near another one.
                            if (targetLine == null) {
                                isLineProc = false;
                                this.gotoLine = false;
                            }
                            else {
                                // A best distance of at most 1 unit means the lines already touch.
                                // linkedLine is set to the target in that case and cleared
                                // otherwise, so isTargetOut below ends up true exactly when dist
                                // is greater than 1.
                                if (dist <= 1) {
                                    this.linkedLine = targetLine;
                                }
                                else {
                                    this.linkedLine = null;
                                }
                                bool isTargetOut = false;
                                if (linkedLine == null) {
                                    isTargetOut = true;
                                }
                                else {
                                    if (linkedLine.itemBase.id == targetLine.itemBase.id) {
                                        isTargetOut = false;
                                    }
                                    else {
                                        isTargetOut = true;
                                    }
                                }
                                // When the lines are not touching yet and the user has not pulled
                                // away, the selection jumps by the offset that makes the two
                                // matching points meet. linkPointM records the screen point where
                                // this happened.
                                if (isTargetOut && this.gotoLine == false) {
                                    selectedItems[0].Move(distPoint.X - distPoint2.X, distPoint.Y - distPoint2.Y, false);
                                    this.linkPointM = new System.Drawing.Point(e.X, e.Y);
                                    linkedLine = targetLine;
                                }
                                else {
                                    // Once attached, the pointer's travel since the snap point is
                                    // measured in layout units. The line stays put until that
                                    // travel exceeds 11.8 + 6 = 17.8: at 100 % zoom, 15 pixels
                                    // keeps it attached and 20 pixels releases it.
                                    int dx2 = (int)((e.X - this.linkPointM.X) / (this.ownerChildLayout.vop.scalePercent / 100f));
                                    int dy2 = (int)((e.Y - this.linkPointM.Y) / (this.ownerChildLayout.vop.scalePercent / 100f));
                                    if (this.gotoLine || Math.Sqrt(Math.Pow(dx2, 2) + Math.Pow(dy2, 2)) > ldist + 6) {
                                        // On release the selection is moved once by the whole
                                        // travel and gotoLine is set. On later moves isLineProc is
                                        // cleared so that the normal move path below drags the
                                        // line, until no line is in range any more.
                                        if (!this.gotoLine) {
                                            selectedItems[0].Move(dx2, dy2, false);
                                        }
                                        else {
                                            isLineProc = false;
                                        }
                                        this.gotoLine = true;
                                        linkedLine = null;
                                    }
                                }
                                // Stored for other handlers of this view; it is not read within
                                // this method.
                                this.prevDistLine = dist;
                            }
                        }
                    }
                    // This is the normal move path, used for grid moves, when linking is off or
                    // not applicable, and after the line has pulled away.
                    if (!isLineProc) {
                        // In a grid move the active, unlocked group with the smallest Y is the
                        // reference, and the first such group wins a tie. Only that group's
                        // snapped position decides dx and dy, so all selected groups keep their
                        // spacing.
                        if (isGridMove) {//グリッドに合わせて移動
                            string firstID = "";
                            int minY = int.MaxValue;
                            foreach (ItemGroup ig in this.ownerChildLayout.groups) {
                                if (ig.isActived && !ig.isLock) {
                                    if (ig.y < minY) {
                                        firstID = ig.id;
                                        minY = ig.y;
                                    }
                                }
                            }
                            foreach (ItemGroup ig in this.ownerChildLayout.groups) {
                                // The reference is used only if moveGridX and moveGridY have an
                                // entry for its id; otherwise dx and dy keep their free-move
                                // values.
                                if (ig.id == firstID && this.moveGridX.ContainsKey(firstID) && this.moveGridY.ContainsKey(firstID)) {
                                    // The target is the stored start position plus the pointer's
                                    // travel since xmoveGrid in layout units, cut down to a
                                    // multiple of the grid step. With a grid width of 1, a start
                                    // of 100 and a travel of 30 at 100 % zoom, 130 minus 130 %
                                    // 11.8 gives 129.8. Subtracting x 100 leaves 29.8, which
                                    // becomes 30. The remainder keeps the sign of the value, so
                                    // negative positions are cut toward zero.
                                    float dx2 = (e.X - this.xmoveGrid) / this.ownerChildLayout.vop.scalePercent * 100 + this.moveGridX[ig.id];
                                    dx = Convert.ToInt32(dx2 - dx2 % (11.8f * MainUISetting.layoutGridWidth) - ig.x);
                                    float dy2 = (e.Y - this.ymoveGrid) / this.ownerChildLayout.vop.scalePercent * 100 + this.moveGridY[ig.id];
                                    dy = Convert.ToInt32(dy2 - dy2 % (11.8f * MainUISetting.layoutGridWidth) - ig.y);
                                    break;
                                }
                            }
                            // With no group selected, the grid target comes from an active
                            // print-copy area, and area2 wins over area1. These branches read the
                            // fixed keys cp1 and cpp1, so the grid dictionaries must hold them
                            // whenever an area is being dragged.
                            if (firstID == "") {
                                PrintAreaCopy copy = null;
                                if (this.ownerChildLayout.area1.IsActived()) {
                                    copy = this.ownerChildLayout.area1;
                                }
                                if (this.ownerChildLayout.area2.IsActived()) {
                                    copy = this.ownerChildLayout.area2;
                                }
                                if (copy != null) {
                                    // Dragging the area itself snaps its start corner, while
                                    // dragging its paste target snaps the print position. If both
                                    // flags are set, the paste calculation is the one that stays.
                                    if (copy.isActivedArea) {
                                        float dx2 = (e.X - this.xmoveGrid) / this.ownerChildLayout.vop.scalePercent * 100 + this.moveGridX["cp1"];
                                        dx = Convert.ToInt32(dx2 - dx2 % (11.8f * MainUISetting.layoutGridWidth) - copy.area.xStart);
                                        float dy2 = (e.Y - this.ymoveGrid) / this.ownerChildLayout.vop.scalePercent * 100 + this.moveGridY["cp1"];
                                        dy = Convert.ToInt32(dy2 - dy2 % (11.8f * MainUISetting.layoutGridWidth) - copy.area.yStart);
                                    }
                                    if (copy.isActivedAreaPaste) {
                                        float dx2 = (e.X - this.xmoveGrid) / this.ownerChildLayout.vop.scalePercent * 100 + this.moveGridX["cpp1"];
                                        dx = Convert.ToInt32(dx2 - dx2 % (11.8f * MainUISetting.layoutGridWidth) - copy.area.xPrint);
                                        float dy2 = (e.Y - this.ymoveGrid) / this.ownerChildLayout.vop.scalePercent * 100 + this.moveGridY["cpp1"];
                                        dy = Convert.ToInt32(dy2 - dy2 % (11.8f * MainUISetting.layoutGridWidth) - copy.area.yPrint);
                                    }
                                }
                            }
                        }
                        //ハコを移動
                        foreach (ItemGroup ig in this.ownerChildLayout.groups) {
                            // Only groups that are active, unlocked and printed out move.
                            if (ig.isActived && !ig.isLock && ig.IsPrintOut()) {
                                if (isGridMove) {
                                    ig.Move(dx, dy, false);
                                    if (dx != 0 || dy != 0) {
                                        this.modified = true;
                                    }
                                }
                                else {
                                    // dx and dy are whole numbers, so each test below just checks
                                    // whether that axis changed. The effect is a move by whichever
                                    // components are non-zero, with no move at all when both are
                                    // zero.
                                    if ((Math.Abs(dx) >= 1 && Math.Abs(dy) >= 1)) {
                                        ig.Move(dx, dy, isGridMove);
                                        if (dx != 0 || dy != 0) {
                                            this.modified = true;
                                        }
                                    }
                                    else if (Math.Abs(dx) >= 1) {
                                        ig.Move(dx, 0, isGridMove);
                                        if (dx != 0) {
                                            this.modified = true;
                                        }
                                    }
                                    else if (Math.Abs(dy) >= 1) {
                                        ig.Move(0, dy, isGridMove);
                                        if (dy != 0) {
                                            this.modified = true;
                                        }
                                    }
                                }
                            }
                        }
                        // The active print-copy area follows the same displacement as the groups,
                        // and area2 wins if both are active. The last argument, true, is always
                        // passed from here.
                        PrintAreaCopy copy2 = null;
                        if (this.ownerChildLayout.area1.IsActived()) {
                            copy2 = this.ownerChildLayout.area1;
                        }
                        if (this.ownerChildLayout.area2.IsActived()) {
                            copy2 = this.ownerChildLayout.area2;
                        }
                        if (copy2 != null) {
                            if (isGridMove) {
                                copy2.Move(dx, dy, false, true);
                                if (dx != 0 || dy != 0) {
                                    this.modified = true;
                                }
                            }
                            else {
                                if ((Math.Abs(dx) >= 1 && Math.Abs(dy) >= 1)) {
                                    copy2.Move(dx, dy, false, true);
                                    if (dx != 0 || dy != 0) {
                                        this.modified = true;
                                    }
                                }
                                else if (Math.Abs(dx) >= 1) {
                                    copy2.Move(dx, 0, false, true);
                                    if (dx != 0) {
                                        this.modified = true;
                                    }
                                }
                                else if (Math.Abs(dy) >= 1) {
                                    copy2.Move(0, dy, false, true);
                                    if (dy != 0) {
                                        this.modified = true;
                                    }
                                }
                            }
                        }
                    }
                    // An anchor advances only on an axis that produced at least one whole unit, so
                    // motion smaller than a unit builds up instead of being lost. At 200 % zoom,
                    // one pixel leaves xmove in place and the next pixel gives a travel of 1 unit.
                    if (Math.Abs(dx) >= 1 && Math.Abs(dy) >= 1) {
                        this.xmove = e.X;
                        this.ymove = e.Y;
                    }
                    else if (Math.Abs(dx) >= 1) {
                        this.xmove = e.X;
                    }
                    else if (Math.Abs(dy) >= 1) {
                        this.ymove = e.Y;
                    }
                    // p2 follows the pointer on the axes that moved, which keeps the resize delta
                    // below from counting the same travel twice.
                    if (dx != 0) {
                        this.p2.X = e.X;
                    }
                    if (dy != 0) {
                        this.p2.Y = e.Y;
                    }
                    // isItemMoved and itemSel record for other handlers that this press changed
                    // the selection's position.
                    if (Math.Abs(dx) >= 1 || Math.Abs(dy) >= 1) {
                        this.isItemMoved = true;
                    }
                    if (dx != 0 || dy != 0) {
                        itemSel = true;
                    }
                }
                // This delta, measured from p2 rather than from xmove/ymove, feeds the resize
                // preparation on every non-add move, whether or not anything is being dragged.
                dx = Convert.ToInt32((e.X - p2.X) / (this.ownerChildLayout.vop.scalePercent / 100f));
                dy = Convert.ToInt32((e.Y - p2.Y) / (this.ownerChildLayout.vop.scalePercent / 100f));
                if (!freeRent) {
                    // For free-size labels the cut-line handler gets the first chance, and a true
                    // result skips PrepareToResize. For other labels ResizeCutLinePro is not
                    // called at all.
                    if (this.ownerChildLayout.header.isFreeSize &&
                        this.ownerChildLayout.freeSize.ResizeCutLinePro(layoutPic, new System.Drawing.Point(e.X, e.Y),
                        Convert.ToInt32((e.X - this.rulerZeroX - this.GetRulerSize()) / (this.ownerChildLayout.vop.scalePercent / 100f)),
                        Convert.ToInt32((e.Y - this.rulerZeroY - this.GetRulerSize()) / (this.ownerChildLayout.vop.scalePercent / 100f)), dx, dy)) {
                    }
                    else {
                        this.PrepareToResize(new System.Drawing.Point(e.X, e.Y),
                            Convert.ToInt32((e.X - this.rulerZeroX - this.GetRulerSize()) / (this.ownerChildLayout.vop.scalePercent / 100f)),
                            Convert.ToInt32((e.Y - this.rulerZeroY - this.GetRulerSize()) / (this.ownerChildLayout.vop.scalePercent / 100f)), dx, dy);
                        //リサイズ準備　リサイズの準備。
                    }
                }


                // While resizing, every text item that is visible in the layout gets the raw
                // screen pointer position in rx and ry.
                if (resizing) {
                    foreach (LayoutItemBase item in objList) {
                        if (item is TextItem && !item.IsHideInLayout()) {
                            TextItem t = (TextItem)item;
                            t.rx = e.X;
                            t.ry = e.Y;
                        }
                    }
                    itemSel = true;
                }
                // During a rubber-band choice, or a resize with a direction greater than 0, p2
                // tracks the pointer exactly.
                if (choicing || (resizing && this.rsztoward > 0)) {
                    p2.X = e.X;
                    p2.Y = e.Y;
                }

                //移動、リサイズ選択中じゃなければ、
                if (!moving && !resizing && !choicing && (!this.ownerChildLayout.header.isFreeSize || !this.ownerChildLayout.freeSize.resizingCutline)) {
                    //どのグループにマウスは入っているかチェックする。
                    int newX = (int)((e.X - this.rulerZeroX - this.GetRulerSize()) / (this.ownerChildLayout.vop.scalePercent / 100f));
                    int newY = (int)((e.Y - this.rulerZeroY - this.GetRulerSize()) / (this.ownerChildLayout.vop.scalePercent / 100f));

                    // Each printed-out group starts unmarked, and then the first group containing
                    // the point, searched from the end of the list, is marked. The later entries
                    // are the ones on top.
                    for (int i = this.ownerChildLayout.groups.Count - 1; i >= 0; i--) {
                        if (this.ownerChildLayout.groups[i].IsPrintOut()) {
                            this.ownerChildLayout.groups[i].isInclude = false;
                        }
                    }
                    //上の方のグループから処理を行う結果、重なっているケースで上の方がChecked Trueになることを防いでいる。
                    for (int i = this.ownerChildLayout.groups.Count - 1; i >= 0; i--) {
                        if (this.ownerChildLayout.groups[i].IncludePoint(newX, newY)) {
                            this.ownerChildLayout.groups[i].isInclude = true;
                            break;
                        }
                    }
                }
            }
            // These positions are the reference for the 3-pixel count-display check on the next
            // move.
            this.xcharCount = e.X;
            this.ycharCount = e.Y;
            // The view is redrawn on every move that passed the dead time, in add mode and outside
            // it.
            this.RefreshView(false);

            // Subscribers get the layout and a flat list of every item inside the active groups,
            // nested groups included.
            List<ItemGroup> activedGroup = this.ownerChildLayout.GetActivedGroups();
            if (LayoutViewMouseMove != null) {
                LayoutViewMouseMoveEventArgs eme = new LayoutViewMouseMoveEventArgs();
                eme.layout = this.ownerChildLayout;
                List<LayoutItemBase> items = new List<LayoutItemBase>();
                foreach (ItemGroup group in activedGroup) {
                    items.AddRange(group.GetAllItems());
                }
                eme.items.AddRange(items);
                LayoutViewMouseMove(this, eme);
            }
        }
    }
}
