/*
 * Builds the data for copying the selected layout groups. GetCopyGroups clones the active groups
 * and pulls in every item the selection depends on: date and hour pairs, tax and input prices,
 * non-PLU barcode parts, HRI texts and multi-table key items. It then turns links, math operands
 * and composite chains that point outside the copied set into plain Input data. AddCopyItem,
 * ProcPriceCopyData and ProcBarcodeCopyData share the growing item list and group list, and
 * ProcPriceCopyData marks prices with isProcCopyData so its recursion ends. GetCopyGroups clears
 * that mark on every layout item once collection is done. GetItemsImage draws groups onto a white
 * bitmap cropped to their bounds, and CopyGroup runs collection, drawing and the clipboard
 * hand-off in that order.
 */
namespace neoXPartner
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Imaging;


    public partial class ChildLayout : IDisposable, IUndoWrite, IWriteTail
    {
        
        /// <summary>
        /// Returns a bitmap of the given groups whose top-left corner is the smallest show
        /// coordinate of their items, and reports that corner through x and y. An empty list gives
        /// null with x and y set to 0. boldLine thickens line items according to label size, and
        /// disc hides items whose discount group does not match the current discount.
        /// </summary>
        public Bitmap GetItemsImage(List<ItemGroup> listIg, out int x, out int y, bool boldLine, bool disc,EncodeTransfer et)
        {
            if (listIg.Count <= 0)
            {
                x = 0;
                y = 0;
                return null;
            }
            else
            {
                // The label is used only for its widthF or heightF when bold lines are scaled. For
                // R90 and R270 the code turns the object returned by Copy with RotationLabel, once
                // for R90 and three times for R270, rather than the label GetLabel gave.
                PartnerLabel pl = GetLabel();
                if (this.rotation == LabelRotation.R90)
                {
                    pl = pl.Copy();
                    pl.RotationLabel();
                }
                if (this.rotation == LabelRotation.R270)
                {
                    pl = pl.Copy();
                    pl.RotationLabel();
                    pl.RotationLabel();
                    pl.RotationLabel();
                }

                // Items of all groups are flattened into one list, which the measuring passes and
                // the painting pass below share.
                List<LayoutItemBase> listItems = new List<LayoutItemBase>();
                foreach (ItemGroup ig in listIg)
                {
                    List<LayoutItemBase> items = ig.GetAllItems();
                    listItems.AddRange(items);
                }

                int w = 0;
                int h = 0;
                // x and y start at int.MaxValue so the first item sets them. Groups that yield no
                // items leave x and y at int.MaxValue, and the bitmap falls back to 255 by 255.
                x = int.MaxValue;
                y = int.MaxValue;

                foreach (LayoutItemBase item in listItems)
                {
                    int tx, ty;
                    item.GetShowCoordinate(out tx, out ty);
                    if (tx < x) { x = tx; }
                    if (ty < y) { y = ty; }
                }

                // This pass grows w and h until x+w and y+h reach the far edge of every item.
                // Example: an item at (10,20) sized 30x40 unrotated and one at (50,5) sized 20x10
                // rotated 90 give x=10, y=5. The first item sets w=30 and h=55. The second, with
                // its sides swapped, sets w=60-10=50 and leaves h, so the bitmap is 50x55.
                foreach (LayoutItemBase item in listItems)
                {
                    int tx, ty;
                    item.GetShowCoordinate(out tx, out ty);
                    // A width or height of zero or less is measured as 255 pixels.
                    int iw = (item.width >0 ) ? item.width : 255;
                    int ih = (item.height > 0) ? item.height : 255;

                    // For Rotate90 and Rotate270 the item's width runs vertically, so ih extends
                    // the horizontal bound and iw the vertical one. Any other rotate value adds
                    // nothing to the bounds.
                    switch (item.itemBase.printProperty.rotate)
                    {
                        case ItemRotate.Rotate0: 
                        case ItemRotate.Rotate180:
                            if (x + w < tx + iw)
                            {
                                w = tx + iw - x;
                            }
                            if (y + h < ty + ih)
                            {
                                h = ty + ih - y;
                            }
                            break;
                        case ItemRotate.Rotate90:
                        case ItemRotate.Rotate270:
                            if (x + w < tx + ih)
                            {
                                w = tx + ih - x;
                            }
                            if (y + h < ty + iw)
                            {
                                h = ty + iw - y;
                            }
                            break;
                    }
                }

                // A side of zero or less would be an invalid Bitmap size, so 255 is used instead.
                if (w <= 0) w = 255;
                if (h <= 0) h = 255;

                Bitmap img = new Bitmap(w, h, PixelFormat.Format32bppArgb);
                Graphics g = Graphics.FromImage(img);
                // The whole bitmap is filled white first, so any area no item covers stays white.
                g.FillRectangle(Brushes.White, new Rectangle(0, 0, w, h));

                foreach (LayoutItemBase item in listItems)
                {
                    // Hidden items are skipped whatever boldLine and disc are.
                    if (item.itemBase.printProperty.isHidden) continue;
                    
                    // With disc set, an item whose discountGroup is non-zero is drawn only when at
                    // least one of its bits is also set in currentDiscount, and discountGroup 0 is
                    // always drawn. Example: group 6 (bits 0110) with currentDiscount 4 (0100) is
                    // drawn, but with currentDiscount 1 it is skipped.
                    if (disc)
                    {
                        if (item.itemBase.discountGroup != 0 && (item.itemBase.discountGroup & this.currentDiscount) == 0)
                        {
                            continue;
                        }
                    }

                    if (item is LineItem)
                    {
                        // Lines are painted from the object Copy returns, and only that object's
                        // start and end points are shifted by (x,y) into bitmap coordinates.
                        LineItem line = (LineItem)item.Copy();
                        line.item.x -= (short)x;
                        line.item.y -= (short)y;
                        line.item.endX -= (short)x;
                        line.item.endY -= (short)y;
                        // Bold mode multiplies lineWidth by 3, or by 1 when the label side is
                        // under 30 and by 2 when it is under 60. The side is widthF for R0 and
                        // R180, and heightF of the turned label for R90 and R270. Example: an
                        // unrotated label 45 wide and lineWidth 2 paint at width 4, then 2 is
                        // written back.
                        if (boldLine)
                        {
                            // Both branches compute the same factor, so splitting on
                            // LineItemType.Line does not change the result.
                            if (line.item.lineItemType == LineItemType.Line)
                            {
                                int oldW = line.item.lineWidth;
                                byte factor = 3;
                                if (this.rotation == LabelRotation.R0 || this.rotation == LabelRotation.R180)
                                {
                                    if (pl.label.widthF < 30f)
                                    {
                                        factor = 1;
                                    }
                                    else if (pl.label.widthF < 60f)
                                    {
                                        factor = 2;
                                    }
                                }
                                else if (this.rotation == LabelRotation.R90 || this.rotation == LabelRotation.R270)
                                {
                                    if (pl.label.heightF < 30f)
                                    {
                                        factor = 1;
                                    }
                                    else if (pl.label.heightF < 60f)
                                    {
                                        factor = 2;
                                    }
                                }

                                line.item.lineWidth *= factor;
                                // Every Paint call in this method uses the scale 100f.
                                line.Paint(g, 100f, et);
                                line.item.lineWidth = (byte)oldW;
                            }
                            else
                            {
                                int oldW2 = line.item.lineWidth;
                                byte factor2 = 3;
                                if (this.rotation == LabelRotation.R0 || this.rotation == LabelRotation.R180)
                                {
                                    if (pl.label.widthF < 30f)
                                    {
                                        factor2 = 1;
                                    }
                                    else if (pl.label.widthF < 60f)
                                    {
                                        factor2 = 2;
                                    }
                                }
                                else if (this.rotation == LabelRotation.R90 || this.rotation == LabelRotation.R270)
                                {
                                    if (pl.label.heightF < 30f)
                                    {
                                        factor2 = 1;
                                    }
                                    else if (pl.label.heightF < 60f)
                                    {
                                        factor2 = 2;
                                    }
                                }
                                line.item.lineWidth *= factor2;
                                line.Paint(g, 100f, et);
                                line.item.lineWidth = (byte)oldW2;
                            }
                        }
                        else
                        {
                            line.Paint(g, 100f, et);
                        }

                    }
                    else
                    {
                        // Other kinds are painted through the layout's own item, found by id in
                        // items, not through the group's entry. Its current state at drawing time
                        // is what appears.
                        var curItem = items[item.itemBase.id];
                        if (curItem != null)
                        {
                            // isDrawInPreview is set before Paint and cleared after the
                            // coordinates are restored.
                            curItem.isDrawInPreview = true;

                            //去掉空值效果
                            if (this.header.isFreeSize || this.header.isFreeBarcode)//自由版面或自由条码，不显示空白内容
                            {
                                // isNull items are left out only in free-size or free-barcode
                                // layouts; elsewhere they are painted.
                                if (curItem.isNull)
                                { continue; }
                            }

                            // The item's own x and y are shifted by the crop corner, cast to
                            // short, for this one Paint call, then set back so the layout keeps
                            // its positions.
                            short temp1 = curItem.itemBase.x;
                            short temp2 = curItem.itemBase.y;
                            curItem.itemBase.x -= (short)x;
                            curItem.itemBase.y -= (short)y;
                            curItem.Paint(g, 100f, et);
                            curItem.itemBase.x = temp1;
                            curItem.itemBase.y = temp2;

                            curItem.isDrawInPreview = false;
                        }


                    }
                }

                // The Graphics is disposed here, and the caller owns the returned bitmap.
                g.Dispose();
                return img;
            }
        }

        

        /// <summary>
        /// Returns copies of the active groups plus the groups of every item they depend on, with
        /// items prepared for pasting elsewhere. Fixed data, images and formula text travel as
        /// strings, links, math and composites become Input when their partners are not copied, and
        /// discount items and special copy-layout items are removed. imgList and imgOrgList receive
        /// copies of the images that fixed-data ImageItems point to.
        /// </summary>
        public List<ItemGroup> GetCopyGroups(out List<PartnerImage> imgList, out List<PartnerImage> imgOrgList)
        {
            imgList = new List<PartnerImage>();
            imgOrgList = new List<PartnerImage>();

            List<ItemGroup> copyGroups = new List<ItemGroup>();
            List<ItemGroup> actiodGroups = this.GetActivedGroups();

            //以防影响当前窗体被选中的ItemGroup，先克隆一份
            foreach (var ag in actiodGroups)
            {
                copyGroups.Add(ag.Copy());
            }

            //得到编辑框中被选择的所有Item;并处理相关子级
            List<LayoutItemBase> allItems = new List<LayoutItemBase>();
            foreach (var cg in copyGroups)
            {
                List<LayoutItemBase> items = cg.GetAllItems();
                foreach (var itemBase in items)
                {
                    // Items are compared by id, so an item shared by several copied groups is
                    // listed once.
                    if (!ContainsItem(allItems, itemBase))
                    {
                        allItems.Add(itemBase);
                    }
                }
            }

            // Walking backwards from the count taken when the loop starts visits only the items
            // gathered so far. Items that AddCopyItem appends during the walk lie beyond that
            // start index and are not visited by this loop.
            for (int i = allItems.Count - 1; i >= 0; i--)
            {
                LayoutItemBase li = allItems[i];

                // A Date item brings its hour item and every TextItem whose linkDateId equals the
                // date's id.
                if (li is DateTimeItem)
                {
                    DateTimeItem date = (DateTimeItem)li;
                    if (date.item.timeType == TimeType.Date)
                    {
                        LayoutItemBase hourItem = items[date.item.date.hourItem];
                        if (hourItem != null)
                        {
                            AddCopyItem(allItems, hourItem, copyGroups);
                        }

                        //对应的固定值
                        foreach (LayoutItemBase li_link in items)
                        {
                            if (li_link is TextItem)
                            {
                                TextItem text = (TextItem)li_link;
                                if (text.item.linkDateId == date.item.id)
                                {
                                    AddCopyItem(allItems, li_link, copyGroups);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A non-Date item is treated as the hour of some Date item. That Date item
                        // and its linked texts are added.
                        foreach (var li_link in items)
                        {
                            if (li_link is DateTimeItem)
                            {
                                DateTimeItem hourItem = (DateTimeItem)li_link;
                                if (hourItem.item.timeType == TimeType.Date)
                                {
                                    if (hourItem.item.date.hourItem == date.item.id)
                                    {
                                        AddCopyItem(allItems, hourItem, copyGroups);
                                        foreach (LayoutItemBase li_ti in items)
                                        {
                                            if (li_ti is TextItem)
                                            {
                                                TextItem text = (TextItem)li_ti;
                                                if (text.item.linkDateId == hourItem.item.id)
                                                {
                                                    AddCopyItem(allItems, li_ti, copyGroups);
                                                }
                                            }
                                        }
                                        // The search stops at the first Date item that owns this
                                        // hour.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // A barcode's parts and HRI texts are added by ProcBarcodeCopyData. The barcode
                // itself is already in the list.
                if (li is BarcodeItem)
                {
                    ProcBarcodeCopyData(allItems, (BarcodeItem)li, copyGroups);
                }

                if (li is TextItem)
                {
                    TextItem text = (TextItem)li;

                    // A text's taxId names a price item. The lookup result is cast to PriceItem,
                    // and that price brings its whole price group through ProcPriceCopyData.
                    if (items[text.item.taxId] != null)
                    {
                        PriceItem tax = (PriceItem)items[text.item.taxId];
                        AddCopyItem(allItems, tax, copyGroups);
                        ProcPriceCopyData(allItems, tax, copyGroups);
                    }

                    // A text linked to a date brings the date and, when the lookup finds one, the
                    // date's hour item.
                    if (items[text.item.linkDateId] != null)
                    {
                        DateTimeItem linkDate = (DateTimeItem)items[text.item.linkDateId];
                        AddCopyItem(allItems, linkDate, copyGroups);

                        LayoutItemBase linkDateHour = items[linkDate.item.date.hourItem];
                        if (linkDateHour != null)
                        {
                            AddCopyItem(allItems, linkDateHour, copyGroups);
                        }
                    }

                    if (text.item.isHri)
                    {
                        // An HRI text brings its parent only when the parent is a BarcodeItem,
                        // together with that barcode's parts.
                        if (items[text.item.link.parentItemKey] != null)
                        {
                            BarcodeItem barcode =(BarcodeItem)( items[text.item.link.parentItemKey] as BarcodeItem);
                            if (barcode != null)
                            {
                                AddCopyItem(allItems, barcode, copyGroups);
                                ProcBarcodeCopyData(allItems, barcode, copyGroups);
                            }
                        }
                    }
                    else
                    {
                        // A plain text that appears in the composite chain of an EAN8 or EAN13
                        // non-PLU barcode brings that barcode and its parts. The chain walk
                        // follows nextItemKey until the lookup gives null.
                        foreach (LayoutItemBase li_bar in items)
                        {
                            if (li_bar is BarcodeItem)
                            {
                                BarcodeItem barcode = (BarcodeItem)li_bar;
                                if (barcode.item.barType == BarcodeType.EAN8 || barcode.item.barType == BarcodeType.EAN13)
                                {
                                    if (barcode.item.barcode.isNonplu)
                                    {
                                        LayoutItemBase curItem = items[barcode.item.comProperty.firstItemKey];
                                        while (curItem != null)
                                        {
                                            if (curItem.itemBase.id == text.item.id)
                                            {
                                                AddCopyItem(allItems, barcode, copyGroups);
                                                ProcBarcodeCopyData(allItems, barcode, copyGroups);
                                                break;
                                            }
                                            curItem = items[curItem.itemBase.comProperty.nextItemKey];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }


                // A price brings its linked barcode, input-price group and tax texts.
                if (li is PriceItem)
                {
                    PriceItem price = (PriceItem)li;
                    ProcPriceCopyData(allItems, price, copyGroups);
                }

                // An item fed from a table, directly or as an extended source, brings the key item
                // named by keyItemIdWhenUseMultiTable.
                if (li.IsDataSource(DataSource.Table) || li.IsExtendDataSource(DataSource.Table))
                {
                    if (items[li.itemBase.keyItemIdWhenUseMultiTable] != null)
                    {
                        AddCopyItem(allItems, items[li.itemBase.keyItemIdWhenUseMultiTable], copyGroups);
                    }
                }
            }

            //清除所有Item的处理过复制数据标记了
            foreach (var item in this.items)
            {
                // Without this reset, the next copy would skip ProcPriceCopyData for every price
                // handled here.
                item.isProcCopyData = false;
            }

            // From here on allItems holds the items of the groups in copyGroups, while lookups
            // through items still return the layout's own items. Membership tests compare ids, so
            // a layout item found through items matches its counterpart in allItems.
            allItems.Clear();
            foreach (var cg in copyGroups)
            {
                allItems.AddRange(cg.GetAllItems());
            }

            List<LayoutItemBase> compositeItems = new List<LayoutItemBase>();
            // If several discount items of one type are present, the last one in allItems is the
            // one kept for removal.
            DiscountItem discBarcode = null;
            DiscountItem discUserNo = null;

            LayoutItemBase copyPriceItem = null;
            LayoutItemBase copyNameItem = null;

            // Images are looked up in the image manager reached through three levels of owner.
            ImageManager myImageManager = this.owner.owner.owner.imageManager;

            foreach (LayoutItemBase li in allItems)
            {
                if (li is DiscountItem)
                {
                    DiscountItem di = (DiscountItem)li;
                    if (di.item.type == DiscountItemType.Barcode)
                    {
                        discBarcode = di;
                    }
                    if (di.item.type == DiscountItemType.UserNo)
                    {
                        discUserNo = di;
                    }
                }
                else
                {

                    // When the owner reports a copy layout, a PriceItem with tag 3 and a TextItem
                    // with userDefineValue 1 are set aside for removal and skip all processing
                    // below. The last match of each wins.
                    if (owner.IsCopyLayout())
                    {
                        if (li is PriceItem && li.itemBase.tag == 3) { copyPriceItem = li; continue; }
                        if (li is TextItem && li.itemBase.userDefineValue == 1) { copyNameItem = li; continue; }
                    }

                    if (li.IsDataSource(DataSource.Fix) || li.IsExtendDataSource(DataSource.Fix))
                    {
                        // A fixed-source item carries its fixed string in tagString, taken from
                        // fixDatas by fixDataNo.
                        string fixString = this.fixDatas[li.itemBase.fixDataNo];
                        li.tagString = fixString;

                        // For an ImageItem, the fixed string is parsed as an image id. The first
                        // image with that id is copied into imgList, and the first original image
                        // with the same id, if any, into imgOrgList. A string that is not an
                        // integer adds nothing.
                        if (li is ImageItem)
                        {
                            foreach(PartnerImage pi in myImageManager.images)
                            {
                                int imgId;
                                if(Int32.TryParse(fixString,out imgId))
                                {
                                    if (pi.img.id == imgId)
                                    {
                                        PartnerImage copyImg = pi.Copy();
                                        imgList.Add(copyImg);

                                        foreach (PartnerImage oi in myImageManager.orgImages)
                                        {
                                            if (oi.img.id == imgId)
                                            {
                                                imgOrgList.Add(oi.Copy());
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                }
                            }

                        }
                    }

                    // A linked item whose parent is not among the copied items becomes an Input
                    // item with an empty link. A price with IsPrintLenAddR first has PrintLenSubR
                    // applied. If the parent lookup gives null, the item is left as it is.
                    if (li.IsDataSource(DataSource.Link))
                    {
                        LayoutItemBase parentItem = items[li.itemBase.link.parentItemKey];
                        if (parentItem != null)
                        { 
                            bool ignore = false;
                            // In a copy layout, some barcodes keep their link whether or not the
                            // parent is copied, and get defaultText "0000" instead. These are QR,
                            // PDF417 and RSS barcodes with userDefineValue 2 or 3, and other
                            // barcodes with userDefineValue 1.
                            if (owner.IsCopyLayout())
                            {
                                if(li is BarcodeItem)
                                {
                                    BarcodeItem barItem =(BarcodeItem) li as BarcodeItem;
                                    if (barItem.IsQR() || barItem.item.barType == BarcodeType.PDF417 || barItem.item.barType == BarcodeType.RSS)
                                    {
                                        if (barItem.item.userDefineValue == 2 || barItem.item.userDefineValue == 3)
                                        {
                                            ignore = true;
                                        }
                                    }
                                    else
                                    {
                                        if (barItem.item.userDefineValue == 1)
                                        {
                                            ignore = true;
                                        }
                                    }
                                }

                            }

                            if (!ignore)
                            {
                                if (!ContainsItem(allItems, parentItem))
                                {
                                    if (li is PriceItem)
                                    {
                                        PriceItem pItem = li as PriceItem;
                                        if (pItem.IsPrintLenAddR())
                                        { pItem.PrintLenSubR(); }
                                    }
                                    li.itemBase.dataSource = DataSource.Input;
                                    li.itemBase.link = new neoXItemLink();
                                }
                            }
                            else
                            {
                                li.defaultText = "0000";
                            }
                        }
                    }

                    // A math item stays a math item only if both operands are copied. With either
                    // one missing, it becomes Input with a fresh neoXItemMath. A null lookup for
                    // either key leaves it unchanged.
                    if (li.IsDataSource(DataSource.Math))
                    {
                        LayoutItemBase firItem = items[li.itemBase.mathPro.firstItemKey];
                        LayoutItemBase secItem = items[li.itemBase.mathPro.secondItemKey];
                        if (firItem != null && secItem != null)
                        {
                            if (!ContainsItem(allItems, firItem) || !ContainsItem(allItems, secItem))
                            {
                                li.itemBase.dataSource = DataSource.Input;
                                li.itemBase.mathPro = new neoXItemMath();
                            }
                        }
                    }

                    // The members of a composite item are read by following comProperty from
                    // firstItemKey through each nextItemKey.
                    if (li.IsDataSource(DataSource.Composite))
                    {
                        List<LayoutItemBase> cItems = new List<LayoutItemBase>();
                        LayoutItemBase curItem = items[li.itemBase.comProperty.firstItemKey];
                        while (curItem != null)
                        {
                            cItems.Add(curItem);
                            curItem = items[curItem.itemBase.comProperty.nextItemKey];
                        }

                        // If any member is missing, the item becomes Input and its members' chain
                        // keys are cleared. Otherwise the item and all its members go into
                        // compositeItems, so their comProperty survives the reset further down.
                        bool needCompose = false;
                        foreach (LayoutItemBase cItem in cItems)
                        {
                            if (!ContainsItem(allItems, cItem))
                            {
                                needCompose = true;
                                break;
                            }
                        }
                        if (needCompose)
                        {
                            
                            if (li is PriceItem)
                            {
                                PriceItem pItem = li as PriceItem;
                                if (pItem.IsPrintLenAddR())
                                { pItem.PrintLenSubR(); }
                            }
                            li.itemBase.dataSource = DataSource.Input;
                            // dataLen becomes printLen, except for DateTimeItems: isAdjust uses
                            // adjustLength, and isInputDateTimeData, checked second, overrides
                            // that with GetInputDataLen.
                            li.itemBase.dataLen = li.itemBase.printLen;
                            if (li is DateTimeItem)
                            {
                                DateTimeItem dt = (DateTimeItem)li;
                                if (dt.item.isAdjust)
                                {
                                    li.itemBase.dataLen = dt.item.adjustLength;
                                }
                                if (dt.item.isInputDateTimeData)
                                {
                                    li.itemBase.dataLen = dt.GetInputDataLen();
                                }
                            }
                            li.itemBase.comProperty.firstItemKey = "";
                            // nextItemKey is cleared only on members that are among the copied
                            // items, since the others are not in allItems.
                            foreach (LayoutItemBase comItem in allItems)
                            {
                                if (ContainsItem(cItems, comItem))
                                {
                                    comItem.itemBase.comProperty.nextItemKey = "";
                                }
                            } 
                        }
                        else
                        {
                            foreach (LayoutItemBase ci in cItems)
                            {
                                compositeItems.Add(ci);
                            }
                            compositeItems.Add(li);
                        }
                    }

                    // Formula numbers above 0 are resolved to their text from formulas so the
                    // strings travel with the item. A number of 0 or less means no formula.
                    if (li.itemBase.formulaNo > 0)
                    {
                        li.formulaInputString = this.formulas[li.itemBase.formulaNo];
                    }
                    if (li.itemBase.formulaPrintOut > 0)
                    {
                        li.formulaPrintString = this.formulas[li.itemBase.formulaPrintOut];
                    }
                    if (li.itemBase.formulaCheckInput > 0)
                    {
                        li.formulaCheckInputString = this.formulas[li.itemBase.formulaCheckInput];
                    }
                    if (li.itemBase.formulaTempInputData > 0)
                    {
                        li.formulaTempInputDataString = this.formulas[li.itemBase.formulaTempInputData];
                    }
                    if (li.itemBase.formulaTempInputSave > 0)
                    {
                        li.formulaTempInputSaveString = this.formulas[li.itemBase.formulaTempInputSave];
                    }

                    // Items that implement INumberRing also carry the text of their number-ring
                    // formula when its number is above 0.
                    INumberRing n = li as INumberRing;
                    if (n != null)
                    {
                        if (n.numberRing.numberRingFormulaNo > 0)
                        {
                            li.formulaNumberRingString = this.formulas[n.numberRing.numberRingFormulaNo];
                        }
                    }

                }
            }

            // Items collected here are taken out of the copied groups after all processing is
            // finished.
            List<LayoutItemBase> removeFromGroups = new List<LayoutItemBase>();

            if (discBarcode != null)
            {
                removeFromGroups.Add(discBarcode);
                // When there is a discount barcode, the HRI texts linked to it that share its
                // discountGroup are removed as well.
                foreach (var li in allItems)
                {
                    if (li is TextItem)
                    {
                        TextItem ti = (TextItem)li;
                        if (ti.item.isHri)
                        {
                            if (ti.item.link.parentItemKey == discBarcode.item.id)
                            {
                                if (ti.item.discountGroup == discBarcode.item.discountGroup)
                                    removeFromGroups.Add(ti);
                            }
                        }
                    }
                }
            }
            if (discUserNo != null)
            {
                removeFromGroups.Add(discUserNo);
            }
            if (copyPriceItem != null)
            { removeFromGroups.Add(copyPriceItem); }
            if (copyNameItem != null)
            { removeFromGroups.Add(copyNameItem); }

            // Every item outside a kept composite gets an empty neoXItemComposite, which drops any
            // chain keys that could point to items left behind.
            foreach (var li in allItems)
            {
                if (!ContainsItem(compositeItems, li))
                {
                    li.itemBase.comProperty = new neoXItemComposite();
                }
            }

            // Each removed item is taken out of every group, scanning from the end so RemoveAt
            // keeps the unvisited indexes valid. A group is dropped when RemoveAItem returns true.
            // Otherwise a group left with exactly one subgroup is replaced by that subgroup, which
            // is marked as a top group.
            foreach (LayoutItemBase li in removeFromGroups)
            {
                for (int i = copyGroups.Count - 1; i >= 0; i--)
                {
                    if (copyGroups[i].RemoveAItem(li))
                    {
                        copyGroups.RemoveAt(i);
                    }
                    else
                    {
                        if (copyGroups[i].groups.Count == 1)
                        {
                            copyGroups[i] = copyGroups[i].groups[0];
                            copyGroups[i].isTopGroup = true;
                        }
                    }
                }
            }

            return copyGroups;
        }

        /// <summary>
        /// Adds an item to the list unless its id is already there, then adds a copy of the group
        /// that wraps it, marked active, unless a group with the same id is already in gs. An item
        /// with no wrapping group is only listed. An item with a null or empty id is never found by
        /// ContainsItem, so it is listed again on each call.
        /// </summary>
        private void AddCopyItem(List<LayoutItemBase> itemList, LayoutItemBase item, List<ItemGroup> gs)
        {
            if (!ContainsItem(itemList, item))
            {
                itemList.Add(item);
                ItemGroup ig = this.GetFromGroup(item);
                if (ig != null)
                {
                    if (!ContainsItemGroup(gs, ig))
                    {
                        var newIg = ig.Copy();
                        newIg.isActived = true;
                        gs.Add(newIg);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first group from GetAllGroup whose own item has the same id as item, or
        /// null. Groups without an item of their own are passed over.
        /// </summary>
        private ItemGroup GetFromGroup(LayoutItemBase item)
        {
            ItemGroup itemIg = null;

            var ags = this.GetAllGroup();
            foreach (var ag in ags)
            {
                if (ag.item != null)
                {
                    if (ag.item.itemBase.id == item.itemBase.id)
                    {
                        return ag;
                    }
                }
            }

            return itemIg;
        }

        /// <summary>
        /// Groups match on id alone, by a linear scan of the list.
        /// </summary>
        public static bool ContainsItemGroup(List<ItemGroup> list, ItemGroup ig)
        {
            foreach (var item in list)
            {
                if (item.id == ig.id)
                { return true; }
            }

            return false;
        }

        /// <summary>
        /// Adds the items tied to a price. First comes the non-PLU EAN barcode whose composite
        /// chain holds the price, with every chain member and, for attribute HRI, the barcode's HRI
        /// texts. Then come the prices sharing one input price, each with its tax texts, recursing
        /// into each. The isProcCopyData mark set at entry makes repeated and recursive calls for
        /// the same price return at once, so cycles among prices end.
        /// </summary>
        private void ProcPriceCopyData(List<LayoutItemBase> itemList, PriceItem price, List<ItemGroup> gs)
        {
            if (price.isProcCopyData) return;

            price.isProcCopyData = true;//标记为处理过，以免重复处理

            LayoutItemBase bItem = null;
            // When several barcodes hold the price, break leaves only the chain walk, so the last
            // matching barcode in items is the one used.
            foreach (var li in items)
            {
                if (li is BarcodeItem)
                {
                    BarcodeItem bar = (BarcodeItem)li;
                    if (bar.item.barType == BarcodeType.EAN8 || bar.item.barType == BarcodeType.EAN13)
                    {
                        if (bar.item.barcode.isNonplu)
                        {
                            LayoutItemBase curItem = items[bar.item.comProperty.firstItemKey];
                            while (curItem != null)
                            {
                                if (curItem.itemBase.id == price.item.id)
                                {
                                    bItem = bar;
                                    break;
                                }
                                curItem = items[curItem.itemBase.comProperty.nextItemKey];
                            }
                        }
                    }
                }
            }
            if (bItem != null)
            {
                AddCopyItem(itemList, bItem, gs);
                LayoutItemBase curItem2 = items[bItem.itemBase.comProperty.firstItemKey];
                while (curItem2 != null)
                {
                    AddCopyItem(itemList, curItem2, gs);
                    curItem2 = items[curItem2.itemBase.comProperty.nextItemKey];
                }

                // The barcode's HRI texts are added only when its hriLoc is Attribute.
                BarcodeItem bar = (BarcodeItem)bItem;
                if (bar.item.barcode.hriLoc == HriLocation.Attribute)
                {
                    foreach (LayoutItemBase li_text in items)
                    {
                        if (li_text is TextItem)
                        {
                            TextItem text = (TextItem)li_text;
                            if (text.item.isHri)
                            {
                                if (text.item.link.parentItemKey == bar.item.id)
                                {
                                    AddCopyItem(itemList, text, gs);
                                }
                            }
                        }
                    }

                }
            }

            // itemsDisplay starts with the price itself. Example: if A's inputPriceId names B and
            // C also names B, the list is A, B, C. If A names no price the lookup finds, the list
            // is A followed by every price that names A.
            List<LayoutItemBase> itemsDisplay = new List<LayoutItemBase>();
            itemsDisplay.Add(price);

            if (items[price.item.tax.inputPriceId] != null)
            {
                PriceItem temp1 = (PriceItem)items[price.item.tax.inputPriceId];

                if (!ContainsItem(itemsDisplay, temp1))
                { itemsDisplay.Add(temp1); }

                foreach (var li in items)
                {
                    if (li is PriceItem)
                    {
                        if (((PriceItem)li).item.tax.inputPriceId == temp1.item.id)
                        {
                            if (!ContainsItem(itemsDisplay, li))
                            {
                                itemsDisplay.Add(li);
                            }
                        }
                    }
                }

                

                // Each member is added, processed recursively, and brings every TextItem whose
                // taxId is that member's id. A itself returns at once from the recursion because
                // it is already marked.
                foreach (var li in itemsDisplay)
                {
                    AddCopyItem(itemList, li, gs);
                    this.ProcPriceCopyData(itemList, (PriceItem)li, gs);

                    foreach(LayoutItemBase li_text in items)
                    {
                        if(li_text is TextItem)
                        {
                            if(((TextItem)li_text).item.taxId == li.itemBase.id)
                            {
                                AddCopyItem(itemList, li_text, gs);
                            }
                        }
                    }
                }
            }
            else
            {
                // With no input price found, the group is this price plus the prices that use it
                // as their input price.
                foreach (var li in items)
                {
                    if (li is PriceItem)
                    {
                        if (((PriceItem)li).item.tax.inputPriceId == price.item.id)
                        {
                            if (!ContainsItem(itemsDisplay, li))
                            {
                                itemsDisplay.Add(li);
                            }
                        }
                    }
                }



                foreach (var li in itemsDisplay)
                {
                    AddCopyItem(itemList, li, gs);
                    this.ProcPriceCopyData(itemList, (PriceItem)li, gs);

                    foreach (LayoutItemBase li_text in items)
                    {
                        if (li_text is TextItem)
                        {
                            if (((TextItem)li_text).item.taxId == li.itemBase.id)
                            {
                                AddCopyItem(itemList, li_text, gs);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Adds what a barcode needs. An EAN8 or EAN13 non-PLU barcode brings every item of its
        /// composite chain, with price members processed through ProcPriceCopyData. A barcode other
        /// than QR and PDF417 whose HRI location is Attribute brings each HRI text whose parent key
        /// is its id; that location is read from rss for RSS and from barcode otherwise. The
        /// barcode itself is not added here.
        /// </summary>
        private void ProcBarcodeCopyData(List<LayoutItemBase> itemList, BarcodeItem barcode, List<ItemGroup> gs)
        {
            if (barcode.item.barType == BarcodeType.EAN8 || barcode.item.barType == BarcodeType.EAN13)
            {
                if (barcode.item.barcode.isNonplu)
                {
                    List<LayoutItemBase> polist = new List<LayoutItemBase>();
                    LayoutItemBase curItem = items[barcode.item.comProperty.firstItemKey];
                    while (curItem != null)
                    {
                        polist.Add(curItem);
                        curItem = items[curItem.itemBase.comProperty.nextItemKey];
                    }

                    foreach (var li in polist)
                    {
                        AddCopyItem(itemList, li, gs);
                        if (li is PriceItem)
                        {
                            ProcPriceCopyData(itemList, (PriceItem)li, gs);
                        }
                    }
                }
            }

            if (!barcode.IsQR() && barcode.item.barType != BarcodeType.PDF417)
            {
                bool has = false;
                if (barcode.item.barType == BarcodeType.RSS)
                {
                    if (barcode.item.rss.hriLoc == HriLocation.Attribute)
                    {
                        has = true;
                    }
                }
                else
                {
                    if (barcode.item.barcode.hriLoc == HriLocation.Attribute)
                    {
                        has = true;
                    }
                }
                if (has)
                {
                    foreach (LayoutItemBase li_text in items)
                    {
                        if (li_text is TextItem)
                        {
                            TextItem text = (TextItem)li_text;
                            if (text.item.isHri)
                            {
                                if (text.item.link.parentItemKey == barcode.item.id)
                                {
                                    AddCopyItem(itemList, text, gs);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Membership is by itemBase.id, so two different objects for the same item match.
        /// </summary>
        public static bool ContainsItem(List<LayoutItemBase> list,LayoutItemBase item)
        {
            return ContainsItem(list,item.itemBase.id);
        }

        private static bool ContainsItem(List<LayoutItemBase> items, string id)
        {
            // A null or empty id never matches, even when the list holds items with an empty id.
            if (id == null || id == "") return false;
            foreach (LayoutItemBase li in items)
            {
                if (li.itemBase.id == id) return true;
            }
            return false;
        }

        /// <summary>
        /// GetCopyGroups gathers and adjusts the items first. The image is then drawn from the
        /// groups it returns, and all of it goes to ClipboardData.CopyItems with both image lists
        /// and the optional pst.
        /// </summary>
        public void CopyGroup(EncodeTransfer et,Dictionary<string,string[]> pst=null)
        {
            List<PartnerImage> _imgList,imgOrgList;
            List<ItemGroup> _igs = GetCopyGroups(out _imgList, out imgOrgList);
            Bitmap _bp = this.GetCopyItemsImage(_igs,et);
            ClipboardData.CopyItems(this, _igs, _bp, et, _imgList, imgOrgList, pst);
        }
    }
}
