/*
 * Models a label-layout selection as a tree. Each node either wraps one layout item as a leaf or
 * holds child ItemGroup nodes, and most methods recurse through that tree. Resize builds each
 * node's bounding box from its children's shown corners. Hit tests, label-bound checks, painting,
 * moving and rotation all read those bounds, so they are only as current as the last Resize or
 * Move. Painting and the label checks also read the shared owner layout. Undo data is a
 * length-prefixed header followed by the children or the item: ReadGroupHeader creates empty
 * children, and UndoRead then fills them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace neoXPartner
{
    /// <summary>
    /// 此Class用來放置群組化且被選中的Item
    /// </summary>
    public class ItemGroup : IUndoWrite, IDisposable
    {
        /// <summary>
        /// ItemGroup實際byte長度 sizeof(ItemGroup)：無法正確的取得結果
        /// </summary>
        public const int headerSize = 128;

        /// <summary>
        /// 需要群組化的Item
        /// </summary>
        public LayoutItemBase item = null;

        /// <summary>
        /// 需要群組化的群組
        /// </summary>
        public List<ItemGroup> groups = new List<ItemGroup>();

        /// <summary>
        /// 群組id
        /// </summary>
        public string id = "";

        /// <summary>
        /// x軸
        /// </summary>
        public int x = 0;

        /// <summary>
        /// y軸
        /// </summary>
        public int y = 0;

        /// <summary>
        /// 寬度
        /// </summary>
        public int width = 0;

        /// <summary>
        /// 高度
        /// </summary>
        public int height = 0;

        /// <summary>
        ///  是否有被選中
        /// </summary>
        public bool isActived = false;

        /// <summary>
        /// 是否有被第二次選中
        /// </summary>
        public bool isSecondActived = false;

        /// <summary>
        /// 是否為最上層的Group
        /// </summary>
        public bool isTopGroup = false;

        /// <summary>
        /// 是否鎖定。如果是就不在自由群組內移動
        /// </summary>
        public bool isLock = false;

        /// <summary>
        /// 用來解決框選後有下方功能會影響畫框（左鍵單點displaypage--滑鼠會拉出框線來）
        /// </summary>
        public bool isRecLine = false;

        /// <summary>
        /// 告訴繪圖不需要畫兩種Item(真正的Item跟調整大小用的Item)
        /// </summary>
        public bool isTmpRec = false;

        /// <summary>
        /// 用來調整大小
        /// </summary>
        public bool isResizing = false;

        /// <summary>
        /// 用來繪圖
        /// </summary>
        public bool isInclude = false;

        /// <summary>
        /// 該Item的群組本身旋轉屬性
        /// </summary>
        public ItemRotate rotate = ItemRotate.Rotate0;

        /// <summary>
        /// 每個item專屬的id
        /// </summary>
        public PartnerGUId gid = new PartnerGUId();

        /// <summary>
        /// 用來記錄是否是這個Undo所記錄的item(如果有item的情況下)
        /// binary中不需要存
        /// </summary>
        public string undoItemId = "";

        /// <summary>
        /// 用來記住繪圖用資訊
        /// </summary>
        public ChildLayout owner = null;

        /// <summary>
        /// Set by the first Dispose call, so later calls return at once and DisposeItem runs
        /// through this node only once. DisposeItem and CopyTo can still be called directly;
        /// neither reads nor sets this flag.
        /// </summary>
        private bool isDisposed = false;

        /// <summary>
        /// 以遞迴方式取出所有的群組
        /// </summary>
        /// <returns></returns>
        public List<ItemGroup> GetAllGroups()
        {
            // Builds a pre-order list that starts with this node and then adds each child's own
            // list in order. For a root holding A (which holds A1) and then B, the result is root,
            // A, A1, B. A leaf with no children yields just itself. RotateTo0 and R0ToRotate
            // depend on this node being in the list, because they rewrite the rotate field of
            // every entry, this one included.
            List<ItemGroup> igs = new List<ItemGroup>();
            igs.Add(this);
            foreach (ItemGroup ig in groups)
            {
                igs.AddRange(ig.GetAllGroups());
            }
            return igs;
        }

        /// <summary>
        /// 清除被再次選取的狀態
        /// 使用於不在自由繪圖模式的時候
        /// </summary>
        public void ClearSecondActived()
        {
            // Because GetAllGroups includes this node, the flag is cleared here and on every
            // descendant. isActived, isInclude and the other flags are left as they are, so only
            // the second-selection state is reset.
            List<ItemGroup> igs = GetAllGroups();
            foreach (ItemGroup ig in igs)
            {
                ig.isSecondActived = false;
            }
        }

        /// <summary>
        /// 查詢被再次選取的狀態
        /// 使用於不在自由繪圖模式的時候
        /// </summary>
        public bool SearchSecondActived(int xv, int yv)
        {
            //是否在範圍內
            bool isInThis = false;
            // A leaf answers by hit-testing its own item with IncludePoint, which also rejects
            // hidden and non-printing items. A group walks its children in list order. It clears
            // each child's isTopGroup before asking it and returns true at the first child that
            // reports a hit. Children after that one are not visited, so their isTopGroup and
            // isSecondActived keep their old values. A group with no children reports no hit.
            if (item != null)
            {
                isInThis = IncludePoint(xv, yv);
            }
            else
            {
                foreach (ItemGroup ig in groups)
                {
                    ig.isTopGroup = false;
                    // The recursive call can change isSecondActived on leaves further down: a leaf
                    // that is not a top group gets true on a hit and false on a miss. So one call
                    // can set a new second selection and clear old ones in the children it
                    // reaches.
                    bool isR = ig.SearchSecondActived(xv, yv);
                    if (isInThis == false)
                    {
                        isInThis = isR;
                        if (isInThis == true)
                        {
                            return isInThis;
                        }
                    }
                }
            }

            // Only a leaf that is not a top group stores the result in isSecondActived. Groups and
            // top-level leaves keep their flag unchanged. Paint matches this: it draws
            // second-selection handles only for non-top leaves whose flag is set.
            if (isTopGroup == false)
            {
                if (item != null)
                {
                    isSecondActived = isInThis;
                }
            }

            return isInThis;
        }


        /// <summary>
        /// 以遞迴方式去取得所有Item
        /// </summary>
        /// <returns></returns>
        public List<LayoutItemBase> GetAllItems()
        {
            // A leaf returns only its own item and ignores any entries in its groups list. A group
            // gathers its children's items depth first, so the order follows GetAllGroups with the
            // group nodes left out. A group with no children yields an empty list; IsPrintOut then
            // returns true and the rotation loops move nothing.
            List<LayoutItemBase> items = new List<LayoutItemBase>();
            if (item != null)
            {
                items.Add(item);
            }
            else
            {
                foreach (ItemGroup ig in groups)
                {
                    items.AddRange(ig.GetAllItems());
                }
            }
            return items;
        }

        /// <summary>
        /// 重新取得自由樣式的標籤的最外圍標籤
        /// </summary>
        public void Resize()
        {
            // A leaf copies its bounds straight from the item's base position and size. Rotation
            // is not applied to the leaf's own box here; GetShowCoordinate and the group branch
            // below handle it when they read this box.
            if (item != null)
            {
                x = item.itemBase.x;
                y = item.itemBase.y;
                width = item.width;
                height = item.height;

                //線條型的再做修正
                LineItem li = item as LineItem;
                // Line items use the smaller of each start and end coordinate as the origin. A
                // line from (50,40) to (10,20) gets origin (10,20). The width and height copied
                // above are kept.
                if (li != null)
                {
                    x = Math.Min(li.item.x, li.item.endX);
                    y = Math.Min(li.item.y, li.item.endY);
                }
            }
            else
            {
                // A group with no children and no item keeps whatever bounds it already had,
                // because nothing below replaces them.
                if (groups.Count > 0)
                {
                    //如果本身是package則先進行子層的群組resize
                    foreach (ItemGroup ig in groups)
                    {
                        // Children are resized first, so the union below is built from current
                        // child boxes and a nested group's box reflects its own descendants. This
                        // makes Resize on the root refresh every node in the tree.
                        ig.Resize();
                    }

                    // The union is seeded from the first child: i0 and i1 start at its origin, and
                    // i2 and i3 at its width and height. The passes below only lower i0 and i1 and
                    // only raise i2 and i3, so the first child's size acts as a floor for the
                    // result.
                    int i0 = groups[0].x;
                    int i1 = groups[0].y;
                    int i2 = groups[0].width;
                    int i3 = groups[0].height;

                    // For a non-line first child, the seed origin becomes the item's shown corner.
                    // At 90 or 270 degrees, width and height trade places, so the seed matches the
                    // drawn footprint rather than the unrotated size.
                    if (groups[0].item != null && groups[0].item.GetType() != typeof(LineItem))
                    {
                        groups[0].item.GetShowCoordinate(out i0, out i1);

                        //旋轉90的時候再做一次修正
                        if (groups[0].item.itemBase.printProperty.rotate == ItemRotate.Rotate90 ||
                            groups[0].item.itemBase.printProperty.rotate == ItemRotate.Rotate270)
                        {
                            i2 = groups[0].height;
                            i3 = groups[0].width;
                        }
                    }

                    foreach (ItemGroup ig in groups)
                    {
                        // The first pass finds the smallest left and top edges among all children.
                        // It uses the shown corner for non-line items and the stored origin for
                        // lines and nested groups, whose boxes are already in drawn space.
                        int p0 = ig.x;
                        int p1 = ig.y;
                        if (ig.item != null && ig.item.GetType() != typeof(LineItem))
                        {
                            ig.item.GetShowCoordinate(out p0, out p1);
                        }
                        if (p0 < i0)
                        {
                            i0 = p0;
                        }
                        if (p1 < i1)
                        {
                            i1 = p1;
                        }
                    }

                    // The second pass widens the box until every child's right and bottom edge
                    // fits, measured from the new origin. Example: children shown at (10,20) sized
                    // 30x10 and at (5,40) sized 20x5 give origin (5,20). Widths: 10+30-5=35 and
                    // 5+20-5=20, so width is 35. Heights: 20+10-20=10 and 40+5-20=25, so height is
                    // 25.
                    foreach (ItemGroup ig in groups)
                    {
                        int p0 = ig.x;
                        int p1 = ig.y;

                        if (ig.item != null)
                        {
                            if (ig.item.GetType() != typeof(LineItem))
                            {
                                ig.item.GetShowCoordinate(out p0, out p1);
                            }
                            else
                            {
                                LineItem li = ig.item as LineItem;
                                if (li != null)
                                {
                                    // A straight horizontal line has no height and a vertical one
                                    // has no width. So the line's thickness is written into the
                                    // child's height or width before the extent is measured. This
                                    // changes the child node's stored size, not just a local
                                    // value, so the child keeps it afterwards.
                                    if (li.item.lineItemType == LineItemType.Line)
                                    {
                                        if (li.item.y == li.item.endY)
                                        {
                                            ig.height = li.item.lineWidth;
                                        }
                                        if (li.item.x == li.item.endX)
                                        {
                                            ig.width = li.item.lineWidth;
                                        }
                                    }
                                }
                            }
                        }

                        // w and h are the child's drawn footprint. For items turned 90 or 270
                        // degrees the stored width and height are swapped, the same swap applied
                        // to the seed, so rotated children are measured the way they are drawn.
                        int w = ig.width;
                        if (ig.item != null)
                        {
                            if (ig.item.itemBase.printProperty.rotate == ItemRotate.Rotate270
                                || ig.item.itemBase.printProperty.rotate == ItemRotate.Rotate90)
                            {
                                w = ig.height;
                            }
                        }
                        int h = ig.height;
                        if (ig.item != null)
                        {
                            if (ig.item.itemBase.printProperty.rotate == ItemRotate.Rotate270
                                || ig.item.itemBase.printProperty.rotate == ItemRotate.Rotate90)
                            {
                                h = ig.width;
                            }
                        }

                        if (p0 + w - i0 > i2)
                        {
                            i2 = p0 + w - i0;
                        }
                        if (p1 + h - i1 > i3)
                        {
                            i3 = p1 + h - i1;
                        }
                    }
                    // These results replace this group's bounds only when the group has at least
                    // one child; otherwise the earlier values stay.
                    x = i0;
                    y = i1;
                    width = i2;
                    height = i3;
                }
            }
        }

        /// <summary>
        /// Returns false as soon as any item in the subtree reports that it is hidden in the
        /// layout, and also when anything in the walk throws. A node with no items returns true.
        /// IncludePoint and IncludeArea call this first, so a group that holds any hidden item
        /// cannot be picked at all.
        /// </summary>
        public bool IsPrintOut()
        {
            try
            {
                List<LayoutItemBase> items = GetAllItems();
                foreach (LayoutItemBase lib in items)
                {
                    if (lib.IsHideInLayout())
                    {
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 判定是否是否超出標籤之外
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public bool IsOutLabel(System.Drawing.Rectangle rec, out string itemId)
        {
            // The output id is emptied first, so every false result leaves it empty. A true result
            // carries the id of the first item found outside the rectangle.
            itemId = "";
            // The near limits are Left and Top. The far limits are compared against Width and
            // Height directly, not against Left+Width and Top+Height, for both the line test and
            // the box test below.
            float width = rec.Width;
            float height = rec.Height;
            float trec0 = rec.Left;
            float trec1 = rec.Top;
            //線條型的
            if (item != null && item.itemBase.type == ItemType.Line
                && ((LineItem)item).item.lineItemType == LineItemType.Line
                && (item.itemBase.printProperty.isPrintOut || item.itemBase.formulaPrintOut > 0))
            {
                // A straight line that prints, by flag or by formula, is tested point by point. It
                // is out if either endpoint lies before Left or Top or past Width or Height. A
                // line that does not print falls through to the box test below, whose print check
                // then keeps it from being reported.
                LineItem li = ((LineItem)item);
                if (li.item.x < trec0 || li.item.y < trec1 || li.item.endX < trec0 || li.item.endY < trec1 ||
                    li.item.x > width || li.item.y > height || li.item.endX > width || li.item.endY > height)
                {
                    itemId = li.item.id;
                    return true;
                }
            }
            else
            {
                //先預算出大小及座標
                float tx = this.x;
                float ty = this.y;
                if (item != null)
                {
                    if (item is ImageItem)
                    {
                        // Image items are rebuilt through Make with the value from
                        // DataCenter.GetET(), and the node is re-measured with Resize, so the test
                        // uses the image's current size rather than a stale box.
                        item.Make(DataCenter.GetET());
                        Resize();
                    }

                    // The test uses the item's shown corner, which differs from its base position
                    // when it is rotated. GetShowCoordinate gives the offset for each angle.
                    item.GetShowCoordinate(out int ttx, out int tty);
                    tx = ttx;
                    ty = tty;


                    //兩種特殊字串，不需判斷
                    if (item.itemBase.caption == "___p_c___%")
                    {
                        return false;
                    }
                }
                float tw = this.width;
                float th = this.height;

                float tw1 = tx;
                float ty1 = ty;

                //看是否會超出標籤印出範圍
                float tw2 = tw;
                float th2 = th;

                // At 90 or 270 degrees the footprint's width and height are swapped. At 0 and 180
                // they stay, because those turns keep the same extents.
                if (item != null)
                {
                    switch (item.itemBase.printProperty.rotate)
                    {
                        case ItemRotate.Rotate90:
                            float t01 = tw2;
                            tw2 = th2;
                            th2 = t01;
                            break;
                        case ItemRotate.Rotate180:
                            break;
                        case ItemRotate.Rotate270:
                            float t2 = tw2;
                            tw2 = th2;
                            th2 = t2;
                            break;
                    }
                }

                // Out means any edge lies beyond a limit. Example: label (0,0,400,300) and an item
                // shown at (380,10) sized 40x20. Then 380+40=420 exceeds 400, so it is out, while
                // 10+20=30 stays within the height.
                if (tw1 < trec0 || ty1 < trec1 || tw1 + tw2 > width || ty1 + th2 > height)
                {
                    // A leaf is reported only when it prints by flag or by formula; a non-printing
                    // item outside the label counts as inside. A leaf has no children, so for a
                    // leaf the search ends here.
                    if (item != null && (item.itemBase.printProperty.isPrintOut || item.itemBase.formulaPrintOut > 0))
                    {
                        itemId = item.itemBase.id;
                        return true;
                    }
                    //item == null 判斷自由群組內是否超出標籤之外
                    // isTopGroup && item != null 判斷是自由群組外的Item是否超出標籤之外
                    foreach (ItemGroup ig in groups)
                    {
                        // A group's children are checked only when the group's own box is already
                        // out. The first child that reports true supplies the id; if none does,
                        // the group returns false even though its box crossed the limit.
                        if (ig.IsOutLabel(rec, out itemId))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 判定是否是否接觸標籤之外，用來提示外觀設定裡面的調整間距是規劃在標籤內或者標籤外
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public bool IsOnLabelBorder(System.Drawing.Rectangle rec, out string itemId)
        {
            // Same convention as IsOutLabel: the id stays empty unless a reported item's id is
            // returned.
            itemId = "";

            // ta, tb, tc and td hold the left, top, width and height of the rectangle that is
            // finally tested against rec.
            float ta = 0f;
            float tb = 0f;
            float tc = 0f;
            float td = 0f;

            //線條型的
            if (item != null && item.itemBase.type == ItemType.Line
                && ((LineItem)item).item.lineItemType == LineItemType.Line
                && (item.itemBase.printProperty.isPrintOut || item.itemBase.formulaPrintOut > 0))
            {
                LineItem li = ((LineItem)item);
                // A printing straight line uses the box spanned by its endpoints. An axis-aligned
                // line gives a box of zero width or zero height; it is tested as that thin box,
                // not widened by its thickness.
                ta = Math.Min(li.item.x, li.item.endX);
                tb = Math.Min(li.item.y, li.item.endY);
                tc = Math.Abs(li.item.x - li.item.endX);
                td = Math.Abs(li.item.y - li.item.endY);
            }
            else
            {
                //可以跳過庫存重生條碼單的條碼畫線
                if (owner.owner.IsCopyLayout())
                {
                    // On this path owner and owner.owner are dereferenced before item is checked,
                    // so both must be set, for groups too. When that layout reports IsCopyLayout,
                    // a barcode item whose userDefineValue is 1 is skipped and reported as not
                    // touching.
                    BarcodeItem bi = item as BarcodeItem;
                    if (bi != null)
                    {
                        if (bi.item.userDefineValue == 1)
                        {
                            return false;
                        }
                    }
                }

                //先預算出大小及座標
                float tx = this.x;
                float ty = this.y;
                if (item != null)
                {
                    if (item is ImageItem)
                    {
                        // The preparation matches IsOutLabel. Images are rebuilt and re-measured,
                        // the shown corner replaces the stored origin, the marker caption returns
                        // false at once, and 90 or 270 degree items swap width and height.
                        item.Make(DataCenter.GetET());
                        Resize();
                    }
                    item.GetShowCoordinate(out int ttx, out int tty);
                    tx = ttx;
                    ty = tty;

                    //兩種特殊字串，不需判斷
                    if (item.itemBase.caption == "___p_c___%")
                    {
                        return false;
                    }
                }
                float tw = this.width;
                float th = this.height;

                float tw1 = tx;
                float ty1 = ty;

                //看是否會超出標籤印出範圍
                float tw2 = tw;
                float th2 = th;

                if (item != null)
                {
                    switch (item.itemBase.printProperty.rotate)
                    {
                        case ItemRotate.Rotate90:
                            float t01 = tw2;
                            tw2 = th2;
                            th2 = t01;
                            break;
                        case ItemRotate.Rotate180:
                            break;
                        case ItemRotate.Rotate270:
                            float t2 = tw2;
                            tw2 = th2;
                            th2 = t2;
                            break;
                    }
                }

                // For non-line nodes these four values, the shown corner and the rotated
                // footprint, become the rectangle compared with rec.
                ta = tw1;
                tb = ty1;
                tc = tw2;
                td = th2;
            }

            //記得剛好碰觸到是不被允許的狀態
            RectangleF tf = new RectangleF(ta, tb, tc, td);
            // RectangleF.IntersectsWith uses strict comparisons, so a box that only shares an edge
            // with rec does not count, while any overlap with positive extent does. Example: box
            // (390,0,20,10) against (0,0,400,300) overlaps by 10 units and counts. A box starting
            // at (400,0) does not.
            if (tf.IntersectsWith(rec))
            {
                //打KEY鍵要跳出警告
                //自動日期尚未過，列印時不會被超出標籤
                if (item != null && (!(!item.itemBase.printProperty.isPrintOut &&
                    item.itemBase.formulaPrintOut <= 0 && !item.IsInputProperty(InputProperty.ModifyByKey))
                    || item.IsInputProperty(InputProperty.ModifyWhenCall)))
                {
                    // The nested negation reduces to four alternatives. The item is reported when
                    // it prints by flag, prints by formula, can be changed by key, or is marked
                    // ModifyWhenCall; any one is enough. A leaf matching none of them returns
                    // false, because it has no children to search.
                    itemId = item.itemBase.id;
                    return true;
                }
                //item == null 判斷自由群組內是否超出標籤之外
                // isTopGroup && item != null 判斷是自由群組外的Item是否超出標籤之外
                foreach (ItemGroup ig in groups)
                {
                    // A group is searched only when its own box meets rec. The first child
                    // reporting true supplies the id.
                    if (ig.IsOnLabelBorder(rec, out itemId))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 畫各種群組Item
        /// </summary>
        /// <param name="g"></param>
        /// <param name="scalePercent"></param>
        /// <param name="et"></param>
        /// <param name="label">傳入標籤排版的整張標籤，用來比對是否有超出標籤外的功能</param>
        /// <param name="container">用來告訴自由模式該重畫還是繼續畫</param>
        public void Paint(System.Drawing.Graphics g, float scalePercent, EncodeTransfer et,
            System.Drawing.Rectangle label, System.Drawing.Rectangle container)
        {

            // The drawing mode comes from owner.header: free size, free barcode, or neither. In
            // the first two modes this call draws only this node's own item and does not descend
            // into child groups. In the third it recurses. The flag checks in each mode decide
            // which outlines are drawn over or under the item.
            if (owner.header.isFreeSize == true)
            {
                if (isActived == true)
                {
                    if (owner.freeSize.isEdit == true)
                    {
                        if (isRecLine == false)
                        {
                            // In free size mode, selection handles appear only while the layout is
                            // in edit mode and only when isRecLine is false. They are drawn before
                            // the item, so the item paints over them where they overlap.
                            PaintActived(g, scalePercent);
                        }
                    }
                }

                if (item != null)
                {
                    if (isTmpRec == false)
                    {
                        // isDrawView is raised only for this Paint call and lowered right after,
                        // so it is true only while the item is being drawn from here. A node
                        // marked isTmpRec does not draw its item at all in the free modes.
                        item.isDrawView = true;
                        item.Paint(g, scalePercent, et);
                        item.isDrawView = false;
                    }
                }

                //item為null表示為群組，我不必特別去畫他被框選的樣子，就讓他跟下層畫一樣
                //item不為null表示為一般的Item
                if (isTopGroup == false && item != null && isSecondActived == true)
                {
                    // Second-selection handles come after the item so they sit on top of it. Only
                    // non-top leaves get them, and only while editing without a drag frame.
                    if (owner.freeSize.isEdit == true)
                    {
                        if (isRecLine == false)
                        {
                            PaintSecondActived(g, scalePercent);
                        }
                    }
                }

                string tempItemId;
                //畫出被觸碰到的框線
                if (isTopGroup == true && isActived == false && isSecondActived == false)
                {
                    if (isInclude == true)
                    {
                        // An unselected top group gets the dotted include frame only when it lies
                        // inside the label and the layout's CheckPaintOutLabel does not flag it.
                        // Otherwise only the frame from PaintOutLabel below shows.
                        if (IsOutLabel(label, out tempItemId) == false)
                        {
                            if (owner.freeSize.CheckPaintOutLabel(this) == false)
                            {
                                if (isRecLine == false)
                                {
                                    PaintInclude(g, scalePercent);
                                }
                            }
                        }
                    }
                }

                if (isTopGroup == true)
                {
                    // Top groups get PaintOutLabel last in this mode, so the warning frame is
                    // painted over everything this node drew.
                    PaintOutLabel(g, scalePercent, label);
                }
            }
            else if (owner.header.isFreeBarcode == true)
            {
                // Free barcode mode repeats the free size steps against owner.freeBarcode. The one
                // difference is that the include frame is not gated by CheckPaintOutLabel.
                if (isActived == true)
                {
                    if (owner.freeBarcode.isEdit == true)
                    {
                        if (isRecLine == false)
                        {
                            PaintActived(g, scalePercent);
                        }
                    }
                }

                if (item != null)
                {
                    if (isTmpRec == false)
                    {
                        item.isDrawView = true;
                        item.Paint(g, scalePercent, et);
                        item.isDrawView = false;
                    }
                }

                //item為null表示為群組，我不必特別去畫他被框選的樣子，就讓他跟下層畫一樣
                //item不為null表示為一般的Item
                if (isTopGroup == false && item != null && isSecondActived == true)
                {
                    if (owner.freeBarcode.isEdit == true)
                    {
                        if (isRecLine == false)
                        {
                            PaintSecondActived(g, scalePercent);
                        }
                    }
                }

                string tempItemId;
                //畫出被觸碰到的框線
                if (isTopGroup == true && isActived == false && isSecondActived == false)
                {
                    if (isInclude == true)
                    {
                        if (IsOutLabel(label, out tempItemId) == false)
                        {
                            if (isRecLine == false)
                            {
                                PaintInclude(g, scalePercent);
                            }
                        }
                    }
                }

                if (isTopGroup == true)
                {
                    PaintOutLabel(g, scalePercent, label);
                }

            }
            else
            {

                // Outside the free modes, handles are drawn whenever the node is active, with no
                // edit or drag check. The out-of-label frame is drawn before the contents, so
                // items painted afterwards cover it.
                if (isActived == true)
                {
                    PaintActived(g, scalePercent);
                }

                if (isTopGroup == true)
                {
                    PaintOutLabel(g, scalePercent, label);
                }

                if (item != null)
                {

                    item.Paint(g, scalePercent, et);

                }
                else
                {
                    // A group paints its children in list order with the same arguments, so later
                    // children draw over earlier ones, and each child applies these same rules for
                    // itself.
                    foreach (ItemGroup ig in groups)
                    {
                        ig.Paint(g, scalePercent, et, label, container);

                    }
                }

                //item為null表示為群組，我不必特別去畫他被框選的樣子，就讓他跟下層畫一樣
                //item不為null表示為一般的Item
                if (isTopGroup == false && item != null && isSecondActived == true)
                {
                    // Second-selection handles still follow the item here, so the item does not
                    // hide them.
                    PaintSecondActived(g, scalePercent);
                }

                //畫出被觸碰到的框線
                if (isTopGroup == true && isActived == false && isSecondActived == false)
                {
                    if (isInclude == true)
                    {
                        // The include frame still requires the node to be inside the label; a node
                        // outside keeps only the frame PaintOutLabel drew.
                        if (IsOutLabel(label, out string tempItemId) == false)
                        {
                            PaintInclude(g, scalePercent);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 畫出此Item被滑鼠選取後有的Item狀況
        /// </summary>
        public void PaintActived(System.Drawing.Graphics g, float scalePercent)
        {
            // Both pens are created for each call and disposed at the end. The dotted pen outlines
            // the footprint and the solid one draws the handles.
            Pen p = new Pen(Brushes.Black);
            Pen pDot = new Pen(Brushes.Black);
            pDot.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

            // Coordinates are stored unscaled and multiplied here by scalePercent/100; a value of
            // 150 gives a factor of 1.5.
            float newPercent = scalePercent / 100f;
            LineItem li = item as LineItem;
            // A straight line gets three 6x6 handles centred on its start, its end and its
            // midpoint. Example at 200%: endpoints (10,20) and (50,20) give centres (20,40),
            // (100,40) and (60,40). The first square therefore starts at (17,37).
            if (item != null && li != null && li.item.lineItemType == LineItemType.Line)
            {
                g.DrawRectangle(p, li.item.x * newPercent - 3f, li.item.y * newPercent - 3f, 6, 6f);
                g.DrawRectangle(p, li.item.endX * newPercent - 3f, li.item.endY * newPercent - 3f, 6, 6f);

                g.DrawRectangle(p, ((li.item.x * newPercent + li.item.endX * newPercent) / 2f) - 3f, ((li.item.y * newPercent + li.item.endY * newPercent) / 2f) - 3f, 6f, 6f);
            }
            else
            {
                // Box-shaped nodes start from the node origin. A leaf switches to the item's shown
                // corner, so rotated items are framed where they are drawn rather than at their
                // anchor.
                float x = this.x;
                float y = this.y;

                x *= newPercent;
                y *= newPercent;
                if (item != null)
                {
                    //如果此Item為線條item的話，要額外進行特別畫出被選取外觀
                    item.GetShowCoordinate(out int ttx, out int tty);
                    x = ttx * newPercent;
                    y = tty * newPercent;
                }

                float width = this.width * newPercent;
                float height = this.height * newPercent;

                if (item != null)
                {
                    // During a resize drag the handles follow the pending xModify, yModify,
                    // widthModify and heightModify instead of the committed size. The pending
                    // corner also goes through GetShowCoordinate, so rotation is honoured.
                    if (isResizing == true)
                    {
                        width = item.widthModify * newPercent;
                        height = item.heightModify * newPercent;

                        item.GetShowCoordinate(out int ttx, out int tty, item.xModify, item.yModify, item.widthModify, item.heightModify);
                        x = ttx * newPercent;
                        y = tty * newPercent;
                    }
                }

                float x1 = x;
                float y1 = y;

                //看是否會超出標籤印出範圍
                float width2 = width;
                float height2 = height;
                // At 90 or 270 degrees the footprint's width and height are swapped, so the frame
                // matches the drawn item.
                if (item != null)
                {
                    switch (item.itemBase.printProperty.rotate)
                    {
                        case ItemRotate.Rotate90:
                            float t01 = width2;
                            width2 = height2;
                            height2 = t01;
                            break;
                        case ItemRotate.Rotate180:
                            break;
                        case ItemRotate.Rotate270:
                            float t2 = width2;
                            width2 = height2;
                            height2 = t2;
                            break;
                    }
                }

                //表示是圓形或是方型的item被調整過範圍
                if (item != null && item is LineItem)
                {
                    LineItem li1 = ((LineItem)item);
                    if (li1.item.lineItemType == LineItemType.Rectangle)
                    {
                        if (isResizing == true)
                        {
                            return;
                        }
                    }
                }

                //記住四個端點
                g.DrawRectangle(p, x1 - 6f, y1 - 6f, 6f, 6f);
                g.DrawRectangle(p, x1 - 6f, y1 + height2, 6f, 6f);
                g.DrawRectangle(p, x1 + width2, y1 - 6f, 6f, 6f);
                g.DrawRectangle(p, x1 + width2, y1 + height2, 6f, 6f);

                //記住四個邊
                g.DrawRectangle(p, x1 - 6f, y1 + (height2 / 2) - 3f, 6, 6);
                g.DrawRectangle(p, x1 + (width2 / 2) - 3f, y1 - 6f, 6, 6);
                g.DrawRectangle(p, x1 + (width2 / 2) - 3f, y1 + height2, 6, 6);
                g.DrawRectangle(p, x1 + width2, y1 + (height2 / 2) - 3f, 6, 6);

                // The dotted rectangle traces the footprint itself, inside the ring of handles.
                g.DrawRectangle(pDot, x1, y1, width2, height2);
            }
            p.Dispose();
            pDot.Dispose();
        }


        /// <summary>
        /// 用來畫出自由群組下層Item被觸碰到的框線
        /// </summary>
        /// <param name="g"></param>
        /// <param name="scalePercent"></param>
        public void PaintSecondActived(System.Drawing.Graphics g, float scalePercent)
        {
            // Top groups never get second-selection handles; only nodes below a top group do.
            if (isTopGroup == true) return;
            Pen p = new Pen(Brushes.Black);
            Pen pDot = new Pen(Brushes.Black);
            pDot.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

            float newPercent = scalePercent / 100f;

            LineItem li = item as LineItem;
            // The handle geometry matches PaintActived. Here each square is outlined in black and
            // then filled gray, which is what marks a second selection as different from a first.
            if (item != null && li != null && li.item.lineItemType == LineItemType.Line)
            {
                g.DrawRectangle(p, li.item.x * newPercent - 3f, li.item.y * newPercent - 3f, 6, 6f);
                g.FillRectangle(Brushes.Gray, li.item.x * newPercent - 3f, li.item.y * newPercent - 3f, 6, 6f);
                g.DrawRectangle(p, li.item.endX * newPercent - 3f, li.item.endY * newPercent - 3f, 6, 6f);
                g.FillRectangle(Brushes.Gray, li.item.endX * newPercent - 3f, li.item.endY * newPercent - 3f, 6, 6f);

                g.DrawRectangle(p, ((li.item.x * newPercent + li.item.endX * newPercent) / 2f) - 3f, ((li.item.y * newPercent + li.item.endY * newPercent) / 2f) - 3f, 6f, 6f);
                g.FillRectangle(Brushes.Gray, ((li.item.x * newPercent + li.item.endX * newPercent) / 2f) - 3f, ((li.item.y * newPercent + li.item.endY * newPercent) / 2f) - 3f, 6f, 6f);
            }
            else
            {
                float x = this.x;
                float y = this.y;

                x *= newPercent;
                y *= newPercent;
                if (item != null)
                {
                    //如果此Item為線條item的話，要額外進行特別畫出被選取外觀
                    item.GetShowCoordinate(out int ttx, out int tty);
                    x = ttx * newPercent;
                    y = tty * newPercent;
                }

                float width = this.width * newPercent;
                float height = this.height * newPercent;

                // As in PaintActived, the pending resize geometry replaces the committed one while
                // isResizing is set. A rectangle-type line item that is being resized returns
                // before anything is drawn.
                if (item != null)
                {
                    if (isResizing == true)
                    {
                        width = item.widthModify * newPercent;
                        height = item.heightModify * newPercent;

                        item.GetShowCoordinate(out int ttx, out int tty, item.xModify, item.yModify, item.widthModify, item.heightModify);
                        x = ttx * newPercent;
                        y = tty * newPercent;
                    }
                }

                float x1 = x;
                float y1 = y;

                //看是否會超出標籤印出範圍
                float width2 = width;
                float height2 = height;

                if (item != null)
                {
                    switch (item.itemBase.printProperty.rotate)
                    {
                        case ItemRotate.Rotate90:
                            float t01 = width2;
                            width2 = height2;
                            height2 = t01;
                            break;
                        case ItemRotate.Rotate180:
                            break;
                        case ItemRotate.Rotate270:
                            float t2 = width2;
                            width2 = height2;
                            height2 = t2;
                            break;
                    }
                }


                //表示是圓形或是方型的item被調整過範圍
                if (item != null && item is LineItem)
                {
                    LineItem li1 = ((LineItem)item);
                    if (li1.item.lineItemType == LineItemType.Rectangle)
                    {
                        if (isResizing == true)
                        {
                            return;
                        }
                    }
                }


                //記住四個端點
                g.DrawRectangle(p, x1 - 6f, y1 - 6f, 6, 6f);
                // Each outline is followed by a gray fill over the same square. The fill is drawn
                // last and covers the outline's interior, so the handle reads as a solid gray
                // block with a black edge.
                g.FillRectangle(Brushes.Gray, x1 - 6f, y1 - 6f, 6, 6f);
                g.DrawRectangle(p, x1 - 6f, y1 + height2, 6f, 6f);
                g.FillRectangle(Brushes.Gray, x1 - 6f, y1 + height2, 6f, 6f);
                g.DrawRectangle(p, x1 + width2, y1 - 6f, 6f, 6f);
                g.FillRectangle(Brushes.Gray, x1 + width2, y1 - 6f, 6f, 6f);
                g.DrawRectangle(p, x1 + width2, y1 + height2, 6f, 6f);
                g.FillRectangle(Brushes.Gray, x1 + width2, y1 + height2, 6f, 6f);

                //記住四個邊
                g.DrawRectangle(p, x1 - 6f, y1 + (height2 / 2) - 3f, 6, 6);
                g.FillRectangle(Brushes.Gray, x1 - 6f, y1 + (height2 / 2) - 3f, 6, 6);
                g.DrawRectangle(p, x1 + (width2 / 2) - 3f, y1 - 6f, 6, 6);
                g.FillRectangle(Brushes.Gray, x1 + (width2 / 2) - 3f, y1 - 6f, 6, 6);
                g.DrawRectangle(p, x1 + (width2 / 2) - 3f, y1 + height2, 6, 6);
                g.FillRectangle(Brushes.Gray, x1 + (width2 / 2) - 3f, y1 + height2, 6, 6);
                g.DrawRectangle(p, x1 + width2, y1 + (height2 / 2) - 3f, 6, 6);
                g.FillRectangle(Brushes.Gray, x1 + width2, y1 + (height2 / 2) - 3f, 6, 6);

                // The dotted outline is drawn last, over the filled handles where they meet.
                g.DrawRectangle(pDot, x1, y1, width2, height2);

            }
            p.Dispose();
            pDot.Dispose();
        }

        /// <summary>
        /// 用來畫出自由群組下層Item被觸碰到的框線
        /// </summary>
        /// <param name="g"></param>
        /// <param name="scalePercent"></param>
        public void PaintInclude(System.Drawing.Graphics g, float scalePercent)
        {

            // Draws a dotted frame around the node's drawn shape, scaled by scalePercent/100.
            Pen p = new Pen(Brushes.Black);
            Pen pDot = new Pen(Brushes.Black);
            pDot.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

            float newPercent = scalePercent / 100f;

            LineItem li = item as LineItem;
            if (item != null && li != null && li.item.lineItemType == LineItemType.Line)
            {
                // A vertical line is framed from 3 units left of its x to 3 units past its
                // thickness, running from its upper end for the item's stored height. Example at
                // 100%: x=100, thickness 2, ends at y 80 and 20 give a frame at (97,20) that is 8
                // wide.
                if (li.item.x == li.item.endX)
                {
                    float ttc = li.item.y > li.item.endY ? li.item.endY : li.item.y;
                    g.DrawRectangle(pDot,
                        (li.item.x - 3) * newPercent,
                        (ttc) * newPercent,
                        (li.item.lineWidth + 6) * newPercent,
                        li.height * newPercent);
                }
                else if (li.item.y == li.item.endY)
                {
                    // A horizontal line is framed the same way on the other axis: from its left
                    // end, starting 3 units above its y, for the item's stored width.
                    float ttc = li.item.x > li.item.endX ? li.item.endX : li.item.x;
                    g.DrawRectangle(pDot,
                        (ttc) * newPercent, (li.item.y - 3) * newPercent,
                        li.width * newPercent, (li.item.lineWidth + 6) * newPercent
                        );
                }
                else
                {
                    //傾斜角度約為 13/17 以下
                    if (li.item.lineWidth <= 4)
                    {
                        // Thin slanted lines are framed in a rotated space. The saved transform is
                        // replaced by one translated to the scaled start point plus the old
                        // offset, and restored afterwards. Only the old offset carries into the
                        // new matrix, not any scale or rotation it held. Thicker lines use their
                        // precomputed corner points instead.
                        System.Drawing.Drawing2D.Matrix m = g.Transform;
                        System.Drawing.Drawing2D.Matrix m1 = new System.Drawing.Drawing2D.Matrix();

                        m1.Translate(li.item.x * newPercent + m.OffsetX, li.item.y * newPercent + m.OffsetY);
                        float temp1 = Math.Abs(li.item.x - li.item.endX) * newPercent;
                        float temp2 = Math.Abs(li.item.y - li.item.endY) * newPercent;

                        // Both axis-aligned cases are handled above, so the spans are non-zero
                        // here. The angle -atan(dx/dy), in degrees, turns the local y-axis along
                        // the line. Example: start (0,0), end (30,40): atan(30/40) is about 36.87
                        // degrees, so the rotation is -36.87, and the y-axis then points along
                        // (0.6, 0.8).
                        float temp3 = (float)(-Math.Atan(temp1 / temp2) * 180 / Math.PI);
                        // Quadrant corrections depend on where the end lies relative to the start.
                        // Above and left: subtract 180. Above and right: negate, then add 180.
                        // Below and left: negate. Below and right: no change.
                        if (li.item.x > li.item.endX && li.item.y > li.item.endY)
                        {
                            temp3 = temp3 - 180;
                        }
                        if (li.item.x < li.item.endX && li.item.y > li.item.endY)
                        {
                            temp3 = -temp3 + 180;
                        }
                        if (li.item.x > li.item.endX && li.item.y < li.item.endY)
                        {
                            temp3 = -temp3;
                        }

                        m1.Rotate(temp3);

                        g.Transform = (m1);

                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        // These two assignments overwrite the line item's stored width and height
                        // with the endpoint spans. The item keeps those values after painting.
                        li.width = Math.Abs(li.item.x - li.item.endX);
                        li.height = Math.Abs(li.item.y - li.item.endY);
                        // In the rotated space the frame runs from y=0 for the line's length, the
                        // hypotenuse of the two spans, and extends half the thickness plus 3 to
                        // each side. Example at 100%: thickness 2 and spans 30 and 40 give x from
                        // -4, width 8 and length 50.
                        g.DrawRectangle(pDot,
                            (-li.item.lineWidth / 2 - 3) * newPercent, 0,
                            (li.item.lineWidth + 6) * newPercent, (float)Math.Sqrt(Math.Pow(li.width * newPercent, 2) + Math.Pow(li.height * newPercent, 2))
                            );
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
                        g.Transform = m;
                    }
                    else
                    {
                        // Thick slanted lines use the four corners in ObliLinePoint, drawn as
                        // edges 0-1, 1-3, 0-2 and 2-3, so points 0 and 3 are opposite corners. If
                        // the array is null, nothing is drawn for the line.
                        if (li.ObliLinePoint != null)
                        {
                            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                            g.DrawLine(pDot, li.ObliLinePoint[0], li.ObliLinePoint[1]);
                            g.DrawLine(pDot, li.ObliLinePoint[1], li.ObliLinePoint[3]);
                            g.DrawLine(pDot, li.ObliLinePoint[0], li.ObliLinePoint[2]);
                            g.DrawLine(pDot, li.ObliLinePoint[2], li.ObliLinePoint[3]);
                            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
                        }

                    }
                }
            }
            else
            {
                float x = this.x;
                float y = this.y;

                x *= newPercent;
                y *= newPercent;
                if (item != null)
                {
                    //如果此Item為線條item的話，要額外進行特別畫出被選取外觀
                    item.GetShowCoordinate(out int ttx, out int tty);
                    x = ttx * newPercent;
                    y = tty * newPercent;
                }

                float width = this.width * newPercent;
                float height = this.height * newPercent;

                float x1 = x;
                float y1 = y;

                //看是否會超出標籤印出範圍
                float width2 = width;
                float height2 = height;

                if (item != null)
                {
                    switch (item.itemBase.printProperty.rotate)
                    {
                        case ItemRotate.Rotate90:
                            float t01 = width2;
                            width2 = height2;
                            height2 = t01;
                            break;
                        case ItemRotate.Rotate180:
                            break;
                        case ItemRotate.Rotate270:
                            float t2 = width2;
                            width2 = height2;
                            height2 = t2;
                            break;
                    }
                }


                // When MainUISetting.isShowItemBorder is on, the frame is moved 3 units out on
                // every side, adding 6 to each size. The offsets are applied after scaling, so
                // they stay 3 units at any zoom.
                if (MainUISetting.isShowItemBorder == true)
                {
                    //將框線調整到object外面
                    x1 -= 3;
                    y1 -= 3;
                    width2 += 6;
                    height2 += 6;
                }

                g.DrawRectangle(pDot, x1, y1, width2, height2);
            }
            p.Dispose();
            pDot.Dispose();
        }

        /// <summary>
        /// 用來畫出自由群組下層Item超出Label框線之外的顏色
        /// </summary>
        /// <param name="g"></param>
        /// <param name="scalePercent"></param>
        public void PaintOutLabel(System.Drawing.Graphics g, float scalePercent, System.Drawing.Rectangle label)
        {
            // Draws the warning frame for nodes that cross or touch the label. Free size mode and
            // the other modes differ in which nodes get a frame, how far outside it sits, and
            // whether a program setting gates it.
            if (owner.header.isFreeSize == true)
            {
                //此Item為條碼內包含的回文字條碼，不表示出來
                List<LayoutItemBase> items = GetAllItems();
                // If any item below this node has an owner in preview, nothing at all is drawn for
                // this node.
                foreach (LayoutItemBase item in items)
                {
                    if (item.owner != null && item.owner.isPreview)
                    {
                        return;
                    }
                }

                // Pens start SandyBrown. If IsOnLabelBorder returns false they are replaced by
                // green ones and isOk becomes true. The thin pen is 2 scaled units wide and the
                // wide one 3, for example 3 and 4.5 at 150%.
                System.Drawing.Pen p = new System.Drawing.Pen(Brushes.SandyBrown);
                p.Width = 2 * scalePercent / 100f;
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

                System.Drawing.Pen p2 = new System.Drawing.Pen(Brushes.SandyBrown);
                p2.Width = 3 * scalePercent / 100f;
                p2.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

                bool isOk = false;
                string tempString;
                if (IsOnLabelBorder(label, out tempString) == false)
                {
                    p = new System.Drawing.Pen(Brushes.Green);
                    p.Width = 2 * scalePercent / 100f;
                    p.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

                    p2 = new System.Drawing.Pen(Brushes.Green);
                    p2.Width = 3 * scalePercent / 100f;
                    p2.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

                    isOk = true;
                }

                // A node marked included but not active gets dashed pens; otherwise the frame is
                // solid.
                if (isInclude == true && isActived == false)
                {
                    p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    p2.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                }

                float newPercent = scalePercent / 100f;


                // As in IsOutLabel, the near limits come from Left and Top and the far limits from
                // Width and Height.
                float trec0 = label.Left;
                float trec1 = label.Top;

                float width = label.Width;
                float height = label.Height;

                //線條型的
                LineItem li = item as LineItem;
                if (item != null && li != null && li.item.lineItemType == LineItemType.Line)
                {
                    LineItem li1 = ((LineItem)item);
                    bool isOutLabelDrawBorder = false;
                    // A line with any endpoint past the limits is marked for a frame. An active or
                    // second-active node returns here instead, so its selection handles stay its
                    // only outline.
                    if (li1.item.x < trec0 || li1.item.y < trec1 || li1.item.endX < trec0 || li1.item.endY < trec1 ||
                        li1.item.x > width || li1.item.y > height
                        || li1.item.endX > width || li1.item.endY > height)
                    {
                        //被選中的item會畫出被選中用的顏色
                        //二次選中的item會畫出被二次選中用的顏色
                        if (isActived == true) return;
                        if (isSecondActived == true) return;
                        isOutLabelDrawBorder = true;
                    }

                    //主題提示有問題的item
                    if (owner.freeSize.CheckPaintOutLabel(this) == true)
                    {
                        //被選中的item會畫出被選中用的顏色
                        //二次選中的item會畫出被二次選中用的顏色
                        if (isActived == true) return;
                        // The layout's CheckPaintOutLabel can mark the line too, with the same
                        // early return for selected nodes.
                        if (isSecondActived == true) return;
                        isOutLabelDrawBorder = true;
                    }

                    // A line that does not print by flag stays unframed when isOk is false, that
                    // is, when IsOnLabelBorder reported it as touching.
                    if (item != null)
                    {
                        //打KEY鍵要跳出警告
                        //自動日期尚未過，列印時不會被超出標籤
                        if (item.itemBase.printProperty.isPrintOut == false
                            && isOk == false)
                        {
                            isOutLabelDrawBorder = false;
                        }
                    }
                    if (isOutLabelDrawBorder == true)
                    {
                        // The frame shapes repeat PaintInclude: padded rectangles for vertical and
                        // horizontal lines, a rotated rectangle for thin slanted lines, and the
                        // corner outline for thick ones. All are drawn with the thin pen.
                        if (li1.item.x == li1.item.endX)
                        {
                            float ttc = li1.item.y > li1.item.endY ? li1.item.endY : li1.item.y;
                            g.DrawRectangle(p,
                                 (li1.item.x - 3) * newPercent,
                                  (ttc) * newPercent,
                                  (li1.item.lineWidth + 6) * newPercent,
                                  li1.height * newPercent);
                        }
                        else if (li1.item.y == li1.item.endY)
                        {
                            float ttc = li1.item.x > li1.item.endX ? li1.item.endX : li1.item.x;
                            g.DrawRectangle(p,
                                (ttc) * newPercent, (li1.item.y - 3) * newPercent,
                                li1.width * newPercent, (li1.item.lineWidth + 6) * newPercent
                                );
                        }
                        else
                        {
                            //傾斜角度約為 13/17 以下
                            if (li1.item.lineWidth <= 4)
                            {
                                // The rotated-space drawing is the same as in PaintInclude,
                                // including the overwrite of the line's stored width and height
                                // and the restore of the saved transform afterwards.
                                System.Drawing.Drawing2D.Matrix m = g.Transform;
                                System.Drawing.Drawing2D.Matrix m1 = new System.Drawing.Drawing2D.Matrix();

                                m1.Translate(li1.item.x * newPercent + m.OffsetX, li1.item.y * newPercent + m.OffsetY);
                                float temp1 = Math.Abs(li1.item.x - li1.item.endX) * newPercent;
                                float temp2 = Math.Abs(li1.item.y - li1.item.endY) * newPercent;

                                float temp3 = (float)(-Math.Atan(temp1 / temp2) * 180 / Math.PI);
                                if (li1.item.x > li1.item.endX && li1.item.y > li1.item.endY)
                                {
                                    temp3 = temp3 - 180;
                                }
                                if (li1.item.x < li1.item.endX && li1.item.y > li1.item.endY)
                                {
                                    temp3 = -temp3 + 180;
                                }
                                if (li1.item.x > li1.item.endX && li1.item.y < li1.item.endY)
                                {
                                    temp3 = -temp3;
                                }

                                m1.Rotate(temp3);

                                g.Transform = (m1);

                                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                                li1.width = Math.Abs(li1.item.x - li1.item.endX);
                                li1.height = Math.Abs(li1.item.y - li1.item.endY);
                                g.DrawRectangle(p,
                                    (-li1.item.lineWidth / 2 - 3) * newPercent, 0,
                                    (li1.item.lineWidth + 6) * newPercent, (float)Math.Sqrt(Math.Pow(li1.width * newPercent, 2) + Math.Pow(li1.height * newPercent, 2))
                                    );
                                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
                                g.Transform = m;
                            }
                            else
                            {
                                if (li1.ObliLinePoint != null)
                                {
                                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                                    g.DrawLine(p, li1.ObliLinePoint[0], li1.ObliLinePoint[1]);
                                    g.DrawLine(p, li1.ObliLinePoint[1], li1.ObliLinePoint[3]);
                                    g.DrawLine(p, li1.ObliLinePoint[0], li1.ObliLinePoint[2]);
                                    g.DrawLine(p, li1.ObliLinePoint[2], li1.ObliLinePoint[3]);
                                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
                                }

                            }
                        }
                    }
                }
                else
                {
                    //先預算出大小及座標
                    float tx = this.x;
                    float ty = this.y;
                    if (item != null)
                    {
                        // Box-shaped nodes use the shown corner, which switches to the pending
                        // resize geometry while isResizing is set, as in PaintActived.
                        item.GetShowCoordinate(out int ttx, out int tty);
                        tx = ttx;
                        ty = tty;
                    }
                    float tw = this.width;
                    float th = this.height;

                    if (item != null)
                    {
                        if (isResizing == true)
                        {
                            tw = item.widthModify;
                            th = item.heightModify;
                            item.GetShowCoordinate(out int ttx, out int tty, item.xModify, item.yModify, item.widthModify, item.heightModify);
                            tx = ttx;
                            ty = tty;
                        }
                    }
                    float tw1 = tx;
                    float ty1 = ty;

                    //看是否會超出標籤印出範圍

                    float tw2 = tw;
                    float th2 = th;

                    if (item != null)
                    {
                        // At 90 or 270 degrees the footprint's width and height are swapped, as in
                        // the other bound checks.
                        switch (item.itemBase.printProperty.rotate)
                        {
                            case ItemRotate.Rotate90:
                                float t01 = tw2;
                                tw2 = th2;
                                th2 = t01;
                                break;
                            case ItemRotate.Rotate180:
                                break;
                            case ItemRotate.Rotate270:
                                float t2 = tw2;
                                tw2 = th2;
                                th2 = t2;
                                break;
                        }
                    }

                    //表示是圓形或是方型的item被調整過範圍
                    if (item != null && item is LineItem)
                    {
                        // A rectangle-type line item being resized draws nothing here; both pens
                        // are disposed before returning.
                        LineItem li1 = ((LineItem)item);
                        if (li1.item.lineItemType == LineItemType.Rectangle)
                        {
                            if (isResizing == true)
                            {
                                p.Dispose();
                                p2.Dispose();
                                return;
                            }
                        }
                    }

                    // A box past any limit is framed with the wide pen, 1 unit outside on each
                    // side in scaled space. Example at 150%: corner (100,50) and size 40x20 give a
                    // frame at (149,74) sized 62x32. The item's isOutLabelDrawBorder flag is then
                    // cleared.
                    if (tw1 < trec0 || ty1 < trec1 || tw1 + tw2 > width || ty1 + th2 > height)
                    {
                        //將框線調整到object外面
                        g.DrawRectangle(p2,
                            tw1 * newPercent - 1,
                            ty1 * newPercent - 1,
                            tw2 * newPercent + 2,
                            th2 * newPercent + 2);

                        if (item != null)
                        {
                            item.isOutLabelDrawBorder = false;
                        }
                    }

                    //主題提示有問題的item
                    if (owner.freeSize.CheckPaintOutLabel(this) == true)
                    {
                        // A node flagged by CheckPaintOutLabel gets the same frame even when it
                        // lies inside the label. A node that is both out and flagged is framed
                        // twice in the same place.
                        g.DrawRectangle(p2,
                            tw1 * newPercent - 1,
                            ty1 * newPercent - 1,
                            tw2 * newPercent + 2,
                            th2 * newPercent + 2);

                        if (item != null)
                        {
                            item.isOutLabelDrawBorder = false;
                        }
                    }
                }

                p.Dispose();
                p2.Dispose();
            }
            else
            {
                //此Item為條碼內包含的回文字條碼，不表示出來
                List<LayoutItemBase> items = GetAllItems();
                foreach (LayoutItemBase item in items)
                {
                    if (item.owner != null && item.owner.isPreview)
                    {
                        return;
                    }
                }

                // Outside free size mode the pen setup is the same. Frames are drawn only while
                // ProgramSetting.isItemOutLabelWarning is on, and CheckPaintOutLabel is not
                // consulted.
                System.Drawing.Pen p = new System.Drawing.Pen(Brushes.SandyBrown);
                p.Width = 2 * scalePercent / 100f;
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

                System.Drawing.Pen p2 = new System.Drawing.Pen(Brushes.SandyBrown);
                p2.Width = 3 * scalePercent / 100f;
                p2.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

                bool isOk = false;
                string tempString;
                if (IsOnLabelBorder(label, out tempString) == false)
                {
                    p = new System.Drawing.Pen(Brushes.Green);
                    p.Width = 2 * scalePercent / 100f;
                    p.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

                    p2 = new System.Drawing.Pen(Brushes.Green);
                    p2.Width = 3 * scalePercent / 100f;
                    p2.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

                    isOk = true;
                }

                if (isInclude == true && isActived == false)
                {
                    p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    p2.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                }

                float newPercent = scalePercent / 100f;


                float trec0 = label.Left;
                float trec1 = label.Top;

                float width = label.Width;
                float height = label.Height;

                //線條型的
                LineItem li = item as LineItem;
                if (item != null && li != null && li.item.lineItemType == LineItemType.Line)
                {
                    LineItem li1 = ((LineItem)item);
                    if (li1.item.x < trec0 || li1.item.y < trec1 || li1.item.endX < trec0 || li1.item.endY < trec1 ||
                        li1.item.x > width || li1.item.y > height
                        || li1.item.endX > width || li1.item.endY > height)
                    {
                        //被選中的item會畫出被選中用的顏色
                        //二次選中的item會畫出被二次選中用的顏色
                        if (isActived == true) return;
                        if (isSecondActived == true) return;
                        // Lines past the limits are framed only while the warning setting is on,
                        // and selected nodes still return first. This branch does not filter out
                        // lines that do not print.
                        if (ProgramSetting.isItemOutLabelWarning == true)
                        {
                            if (li1.item.x == li1.item.endX)
                            {
                                float ttc = li1.item.y > li1.item.endY ? li1.item.endY : li1.item.y;
                                g.DrawRectangle(p,
                                     (li1.item.x - 3) * newPercent,
                                      (ttc) * newPercent,
                                      (li1.item.lineWidth + 6) * newPercent,
                                      li1.height * newPercent);
                            }
                            else if (li1.item.y == li1.item.endY)
                            {
                                float ttc = li1.item.x > li1.item.endX ? li1.item.endX : li1.item.x;
                                g.DrawRectangle(p,
                                    (ttc) * newPercent, (li1.item.y - 3) * newPercent,
                                    li1.width * newPercent, (li1.item.lineWidth + 6) * newPercent
                                    );
                            }
                            else
                            {
                                //傾斜角度約為 13/17 以下
                                if (li1.item.lineWidth <= 4)
                                {
                                    System.Drawing.Drawing2D.Matrix m = g.Transform;
                                    System.Drawing.Drawing2D.Matrix m1 = new System.Drawing.Drawing2D.Matrix();

                                    m1.Translate(li1.item.x * newPercent + m.OffsetX, li1.item.y * newPercent + m.OffsetY);
                                    float temp1 = Math.Abs(li1.item.x - li1.item.endX) * newPercent;
                                    float temp2 = Math.Abs(li1.item.y - li1.item.endY) * newPercent;

                                    float temp3 = (float)(-Math.Atan(temp1 / temp2) * 180 / Math.PI);
                                    if (li1.item.x > li1.item.endX && li1.item.y > li1.item.endY)
                                    {
                                        temp3 = temp3 - 180;
                                    }
                                    if (li1.item.x < li1.item.endX && li1.item.y > li1.item.endY)
                                    {
                                        temp3 = -temp3 + 180;
                                    }
                                    if (li1.item.x > li1.item.endX && li1.item.y < li1.item.endY)
                                    {
                                        temp3 = -temp3;
                                    }

                                    m1.Rotate(temp3);

                                    g.Transform = (m1);

                                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                                    li1.width = Math.Abs(li1.item.x - li1.item.endX);
                                    li1.height = Math.Abs(li1.item.y - li1.item.endY);
                                    g.DrawRectangle(p,
                                        (-li1.item.lineWidth / 2 - 3) * newPercent, 0,
                                        (li1.item.lineWidth + 6) * newPercent, (float)Math.Sqrt(Math.Pow(li1.width * newPercent, 2) + Math.Pow(li1.height * newPercent, 2))
                                        );
                                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
                                    g.Transform = m;
                                }
                                else
                                {
                                    if (li1.ObliLinePoint != null)
                                    {
                                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                                        g.DrawLine(p, li1.ObliLinePoint[0], li1.ObliLinePoint[1]);
                                        g.DrawLine(p, li1.ObliLinePoint[1], li1.ObliLinePoint[3]);
                                        g.DrawLine(p, li1.ObliLinePoint[0], li1.ObliLinePoint[2]);
                                        g.DrawLine(p, li1.ObliLinePoint[2], li1.ObliLinePoint[3]);
                                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
                                    }

                                }
                            }
                        }
                    }
                }
                else
                {
                    //先預算出大小及座標
                    float tx = this.x;
                    float ty = this.y;
                    if (item != null)
                    {
                        item.GetShowCoordinate(out int ttx, out int tty);
                        tx = ttx;
                        ty = tty;
                    }
                    float tw = this.width;
                    float th = this.height;

                    if (item != null)
                    {
                        if (isResizing == true)
                        {
                            tw = item.widthModify;
                            th = item.heightModify;
                            item.GetShowCoordinate(out int ttx, out int tty, item.xModify, item.yModify, item.widthModify, item.heightModify);
                            tx = ttx;
                            ty = tty;
                        }
                    }
                    float tw1 = tx;
                    float ty1 = ty;

                    //看是否會超出標籤印出範圍

                    float tw2 = tw;
                    float th2 = th;

                    if (item != null)
                    {
                        switch (item.itemBase.printProperty.rotate)
                        {
                            case ItemRotate.Rotate90:
                                float t01 = tw2;
                                tw2 = th2;
                                th2 = t01;
                                break;
                            case ItemRotate.Rotate180:
                                break;
                            case ItemRotate.Rotate270:
                                float t2 = tw2;
                                tw2 = th2;
                                th2 = t2;
                                break;
                        }
                    }

                    //表示是圓形或是方型的item被調整過範圍
                    if (item != null && item is LineItem)
                    {
                        LineItem li1 = ((LineItem)item);
                        if (li1.item.lineItemType == LineItemType.Rectangle)
                        {
                            if (isResizing == true)
                            {
                                p.Dispose();
                                p2.Dispose();
                                return;
                            }
                        }
                    }

                    // A box that does not print by flag and has isOk false returns without a
                    // frame, before the bounds test.
                    if (item != null)
                    {
                        if (item.itemBase.printProperty.isPrintOut == false
                             && isOk == false)
                        {
                            p.Dispose();
                            p2.Dispose();
                            return;
                        }
                    }

                    // Frames here sit 2 scaled units outside on each side. At 150%, corner
                    // (100,50) and size 40x20 give a frame at (148,73) sized 64x34.
                    if (tw1 < trec0 || ty1 < trec1 || tw1 + tw2 > width || ty1 + th2 > height)
                    {
                        if (ProgramSetting.isItemOutLabelWarning == true)
                        {
                            //將框線調整到object外面
                            g.DrawRectangle(p2,
                                tw1 * newPercent - 2,
                                ty1 * newPercent - 2,
                                tw2 * newPercent + 4,
                                th2 * newPercent + 4);

                            if (item != null)
                            {
                                item.isOutLabelDrawBorder = false;
                            }

                        }
                    }
                }

                p.Dispose();
                p2.Dispose();
            }
        }


        /// <summary>
        /// 是否有被點取到
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool IncludePoint(int x, int y)
        {
            //需判斷目前未列印的項目，不要判斷
            if (IsPrintOut() == false) return false;

            //清除防呆的狀態
            if (item != null)
            {
                //判斷HIDE的屬性就不讓他顯示在畫面上
                //跟start用的功能不一樣所以要分開判斷，目前只有條碼超出labelwidth的功能要另外開發
                if (item.itemBase.printProperty.isHidden == true)
                {
                    // A leaf whose print property is hidden cannot be hit. This adds to the
                    // IsPrintOut check above, which covers the whole subtree.
                    return false;
                }
            }



            // Line items are tested by shape, other items by their rotated box, and groups by
            // their bounding box. The box tests use strict comparisons, so a point exactly on an
            // edge misses.
            if (item != null)
            {
                LineItem li = item as LineItem;
                if (li != null)
                {
                    if (li.item.lineItemType == LineItemType.Line)
                    {
                        int x1 = li.item.x;
                        int y1 = li.item.y;
                        int x2 = li.item.endX;
                        int y2 = li.item.endY;
                        int tempw = li.item.lineWidth;
                        // Axis-aligned lines accept a band of the line's thickness plus 2.5 units
                        // of slack on either side, and only between the ends. Example: a vertical
                        // line at x=100, thickness 2, from y 10 to 50. A hit needs x from 97.5 to
                        // 104.5 and y from 10 to 50, both inclusive.
                        float doubw = 5;

                        int tempx = x1 > x2 ? x2 : x1;
                        int tempy = y1 > y2 ? y2 : y1;

                        int endtempx = x1 < x2 ? x2 : x1;
                        int endtempy = y1 < y2 ? y2 : y1;

                        if (x1 == x2)
                        {
                            if (x >= tempx - doubw / 2f && x <= tempx + tempw + doubw / 2f
                            && y >= tempy && y <= endtempy)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }

                        if (y1 == y2)
                        {
                            if (y >= tempy - doubw / 2f && y <= tempy + tempw + doubw / 2f
                            && x >= tempx && x <= endtempx)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }

                        // A slanted line is hit inside the polygon through ObliLinePointF corners
                        // 0, 1, 3, 2, closed back at 0. GraphicsPath.IsVisible performs the test.
                        System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
                        PointF[] ps = new PointF[]
                        {
                                    li.ObliLinePointF[0],
                                    li.ObliLinePointF[1],
                                    li.ObliLinePointF[3],
                                    li.ObliLinePointF[2],
                                    li.ObliLinePointF[0],
                        };

                        gp.AddPolygon(ps);
                        if (gp.IsVisible(x, y))
                        {
                            return true;
                        }

                        return false;
                    }

                    if (li.item.lineItemType == LineItemType.Rectangle)
                    {
                        LineItem l1 = li as LineItem;
                        // A rectangle filled white is hollow for picking: only a band about 8
                        // units to either side of its outline hits. Example: x=100 and width 60,
                        // with y in range. x from 93 to 107 or from 153 to 167 hits. Points with x
                        // from 108 to 152 and y likewise inside the inner box miss.
                        if (l1.item.fillType == FillType.White)
                        {
                            int dd = 8;
                            if (x > this.x - dd && x < this.x + width + dd && y > this.y - dd && y < this.y + height + dd)
                            {
                                //內部空心就不可點選
                                if (x >= this.x + dd && x <= this.x + width - dd && y >= this.y + dd && y <= this.y + height - dd)
                                {

                                }
                                else
                                {
                                    return true;
                                }
                            }
                        }
                        else
                        {
                            // Any other rectangle fill hits anywhere strictly inside the node's
                            // box.
                            if (x > this.x && x < this.x + width && y > this.y && y < this.y + height) return true;
                        }
                    }
                }
                else
                {
                    // Non-line items use the node origin as the rotation anchor and pick the
                    // covered quadrant: 90 spans right and up, 180 left and up, 270 left and down.
                    // Example at 90 degrees with origin (100,200), width 50 and height 20: x from
                    // 101 to 119 and y from 151 to 199 hit.
                    switch (item.itemBase.printProperty.rotate)
                    {
                        case ItemRotate.Rotate0:
                            if (x > this.x && x < this.x + width && y > this.y && y < this.y + height) return true;
                            break;
                        case ItemRotate.Rotate90:
                            if (x > this.x && x < this.x + height && y > this.y - width && y < this.y) return true;
                            break;
                        case ItemRotate.Rotate180:
                            if (x > this.x - width && x < this.x && y > this.y - height && y < this.y) return true;
                            break;
                        case ItemRotate.Rotate270:
                            if (x > this.x - height && x < this.x && y > this.y && y < this.y + width) return true;
                            break;
                    }
                }
            }
            else
            {
                // A group is hit anywhere strictly inside its bounding box, without asking its
                // children. A gap between members still counts as a hit.
                if (x > this.x && x < this.x + width && y > this.y && y < this.y + height) return true;
            }

            return false;
        }

        /// <summary>
        /// 是否有被點取到
        /// </summary>
        public bool IncludeArea(int x, int y, int width, int height)
        {
            //需判斷是否是要列印出來的。
            if (IsPrintOut() == false) return false;


            //清除防呆的狀態
            if (item != null)
            {
                //判斷HIDE的屬性就不讓他顯示在畫面上
                //跟start用的功能不一樣所以要分開判斷，目前只有條碼超出labelwidth的功能要另外開發
                if (item.itemBase.printProperty.isHidden == true)
                {
                    // Hidden leaves are excluded here as in IncludePoint, after the same
                    // IsPrintOut check on the whole subtree.
                    return false;
                }
            }

            // This asks whether the given area fully contains the node, strictly on every side, so
            // a drag box must extend past all four edges. Example: a node at (10,10) sized 40x20
            // needs x<10, x+width>50, y<10 and y+height>30.
            if (item != null)
            {
                LineItem li = item as LineItem;
                if (li != null && li.item.lineItemType == LineItemType.Line)
                {
                    // A straight line is tested by its endpoints' span. A horizontal line at y=10
                    // from x 10 to 50 is enclosed by area (5,5,50,10), since 5<10, 55>50, 5<10 and
                    // 15>10.
                    int x1 = li.item.x > li.item.endX ? li.item.endX : li.item.x;
                    int y1 = li.item.y > li.item.endY ? li.item.endY : li.item.y;
                    int x2 = li.item.x < li.item.endX ? li.item.endX : li.item.x;
                    int y2 = li.item.y < li.item.endY ? li.item.endY : li.item.y;
                    if (x < x1 && x + width > x2 && y < y1 && y + height > y2)
                    {
                        return true;
                    }
                }
                else
                {
                    // Rotated items use the same anchor-and-quadrant footprint as IncludePoint.
                    switch (item.itemBase.printProperty.rotate)
                    {
                        case ItemRotate.Rotate0:
                            if (x < this.x && x + width > this.x + this.width && y < this.y && y + height > this.y + this.height) return true;
                            break;
                        case ItemRotate.Rotate90:
                            if (x < this.x && x + width > this.x + this.height && y < this.y - this.width && y + height > this.y) return true;
                            break;
                        case ItemRotate.Rotate180:
                            if (x < this.x - this.width && x + width > this.x && y < this.y - this.height && y + height > this.y) return true;
                            break;
                        case ItemRotate.Rotate270:
                            if (x < this.x - this.height && x + width > this.x && y < this.y && y + height > this.y + this.width) return true;
                            break;
                    }
                }

            }
            else
            {
                if (x < this.x && x + width > this.x + this.width && y < this.y && y + height > this.y + this.height) return true;
            }

            return false;
        }

        /// <summary>
        /// 用來移動Item
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Move(int x, int y, bool moveGrid = false)
        {
            // A locked node ignores the move entirely, and so do its children and item, because
            // the return comes before they are reached.
            if (isLock == true) return;

            // With grid snapping, only the sign of each delta is used: the node goes to the next
            // grid line in that direction. The step is layoutGridWidth*11.8 rounded to an int, and
            // it must not be 0, since % by zero throws. Example with step 59 and x=130: a negative
            // delta becomes -12 (to 118) and a positive one 47 (to 177). At x=118 a negative delta
            // becomes -59.
            if (moveGrid == true)
            {
                //修正格線定位對齊
                if (x < 0)
                {
                    //移動-
                    x = -(this.x % Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f));
                    if (x == 0)
                    {
                        x = -Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f);
                    }
                }
                else if (x > 0)
                {
                    x = Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f) - this.x % Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f);
                }

                if (y < 0)
                {
                    //移動-
                    y = -(this.y % Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f));
                    if (y == 0)
                    {
                        y = -Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f);
                    }
                }
                else if (y > 0)
                {
                    y = Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f) - this.y % Convert.ToInt32(MainUISetting.layoutGridWidth * 11.8f);
                }
            }


            // Children and the item receive the already snapped delta with snapping off, so the
            // whole subtree shifts by the same amount. A locked child still stays where it is.
            foreach (ItemGroup ig in groups)
            {
                ig.Move(x, y, false);
            }

            if (item != null)
            {
                item.Move(x, y);
            }

            // The node's own bounds shift by the delta without a Resize, so the box keeps its
            // size.
            this.x += x;
            this.y += y;

        }

        /// <summary>
        /// 檢查此群組內是否有此item，以遞迴方式檢查
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool ContainsItem(string id)
        {
            // Matches by item id across the whole subtree. Entries in a leaf's own groups list are
            // not searched, because GetAllItems ignores them.
            List<LayoutItemBase> items = GetAllItems();
            foreach (LayoutItemBase item in items)
            {
                if (item.itemBase.id == id)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 檢查此是否和這個Item相同 不以遞迴方式檢查
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool IsItem(LayoutItemBase item)
        {
            // Only this node's own item is compared, by id. A group with no item never matches,
            // even when it contains the item.
            if (item == null)
                return false;
            if (this.item != null && this.item.itemBase.id == item.itemBase.id)
                return true;
            return false;
        }

        /// <summary>
        /// 將這個Item移動到指定的XY座標上
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void MoveTo(short x, short y)
        {
            // Turns an absolute target into a delta from the current origin and moves without grid
            // snapping. Example: origin (40,30) and target (100,50) move by (60,20). A locked node
            // does not move.
            Move(x - this.x, y - this.y);
        }

        /// <summary>
        /// Disposes this node's item and every item below it, but leaves the item references and
        /// the groups list in place. CopyTo sets the target's reference to null after calling this.
        /// </summary>
        public void DisposeItem()
        {
            if (item != null)
            {
                item.Dispose();
            }
            foreach (ItemGroup ig in groups)
            {
                ig.DisposeItem();
            }
        }

        /// <summary>
        /// 複製完全相同的一個ItemGroup
        /// </summary>
        /// <returns></returns>
        public ItemGroup Copy()
        {
            // Creates an empty node and fills it through CopyTo, so the result is a deep copy of
            // the children and item, with owner shared.
            ItemGroup ig = new ItemGroup();
            CopyTo(ig);
            return ig;
        }

        /// <summary>
        /// 將此群組完全複製到要某一個
        /// </summary>
        public void CopyTo(ItemGroup ig)
        {
            // The target's current items are disposed first, so they must not be shared with
            // anything still in use. The item is cloned with its own Copy and each child with
            // Copy, giving a fresh tree. owner is shared by reference, and gid goes through
            // gid.Copy.
            ig.DisposeItem();
            if (ig.item != null)
            {
                ig.item = null;
            }
            if (item != null)
            {
                ig.item = item.Copy();
            }
            ig.groups.Clear();
            foreach (ItemGroup g in this.groups)
            {
                ig.groups.Add(g.Copy());
            }
            ig.x = this.x;
            ig.y = this.y;
            ig.width = this.width;
            ig.height = this.height;
            ig.isActived = this.isActived;
            ig.isSecondActived = this.isSecondActived;
            ig.isTopGroup = this.isTopGroup;
            ig.id = this.id;
            ig.isLock = this.isLock;
            ig.isRecLine = this.isRecLine;
            ig.isTmpRec = this.isTmpRec;
            ig.isResizing = this.isResizing;
            ig.isInclude = this.isInclude;
            ig.rotate = this.rotate;
            ig.owner = this.owner;
            ig.gid = this.gid.Copy();
            ig.undoItemId = this.undoItemId;
        }

        /// <summary>
        /// The same reference returns true at once. Otherwise the following must all match:
        /// geometry, id, isTopGroup, isLock, isRecLine, isTmpRec, isResizing, rotation, gid, the
        /// item through its own Equals, and the children, pairwise in list order. isActived,
        /// isSecondActived, isInclude, owner and undoItemId are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            ItemGroup ig = obj as ItemGroup;

            if (ig == null)
            {
                return false;
            }
            if (ig.x != this.x)
            {
                return false;
            }
            if (ig.y != this.y)
            {
                return false;
            }
            if (ig.width != this.width)
            {
                return false;
            }
            if (ig.height != this.height)
            {
                return false;
            }
            if (ig.isTopGroup != this.isTopGroup)
            {
                return false;
            }
            if (ig.id != this.id)
            {
                return false;
            }
            if (ig.isLock != this.isLock)
            {
                return false;
            }
            if (ig.isRecLine != this.isRecLine)
            {
                return false;
            }
            if (ig.isTmpRec != this.isTmpRec)
            {
                return false;
            }
            if (ig.isResizing != this.isResizing)
            {
                return false;
            }
            if (ig.rotate != this.rotate)
            {
                return false;
            }
            if (ig.gid.Equals(this.gid) == false)
            {
                return false;
            }
            if (ig.item != null && this.item == null)
            {
                return false;
            }
            if (ig.item == null && this.item != null)
            {
                return false;
            }
            if (ig.item != null && this.item != null)
            {
                if (ig.item.Equals(this.item) == false)
                {
                    return false;
                }
            }
            if (ig.groups.Count != this.groups.Count)
            {
                return false;
            }
            for (int i = 0; i < groups.Count; i++)
            {
                if (ig.groups[i].Equals(groups[i]) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the reference-based hash from object, not one built from the fields Equals
        /// compares.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// This form writes headers only; no item data is included for any leaf.
        /// </summary>
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            UndoWrite(write, et, false);
        }

        /// <summary>
        /// Each node is written as an int length followed by a block. The block holds this node's
        /// header and then either its children's blocks, in order, or, for a leaf when isWriteItem
        /// is set, the item's own undo data. Nested blocks repeat the same layout at every level.
        /// </summary>
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et, bool isWriteItem)
        {
            PartnerBuffer groupWrite = PartnerBuffer.MakeAPartnerBuffer();

            if (item != null)
            {
                // The item's id goes into undoItemId before the header is built, so the header
                // records which item this leaf held.
                undoItemId = item.itemBase.id;
            }

            PartnerBuffer header = WriteGroupHeader(et);
            groupWrite.WritePartnerBuffer(header);
            header.Dispose();

            //只有最上層的才會將Item寫入，其餘只會將大小及座標數值寫入
            if (groups.Count <= 0)
            {
                // Item data is written only for nodes without children. The reader must pass the
                // same isReadItem value, because UndoRead decides whether item data follows from
                // that flag, not from the data.
                if (item != null && isWriteItem == true)
                {
                    item.UndoWrite(groupWrite, et);
                }
            }
            else
            {
                foreach (ItemGroup ig in groups)
                {
                    ig.UndoWrite(groupWrite, et, isWriteItem);
                }
            }

            // The length is taken from the finished inner buffer, so it covers the header and
            // everything nested below it.
            write.WriteInt((int)(groupWrite.Length));
            write.WritePartnerBuffer(groupWrite);
            groupWrite.Dispose();
        }

        /// <summary>
        /// This form reads headers only and keeps each leaf's current item object, matching the
        /// two-argument UndoWrite.
        /// </summary>
        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            UndoRead(read, et, false);
        }

        public void UndoRead(PartnerBuffer read, EncodeTransfer et, bool isReadItem)
        {
            // Reads the block length and opens a view of that many bytes over the read buffer for
            // this node's header and contents.
            int size = read.ReadInt();

            PartnerBuffer groupRead = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

            // ReadGroupHeader replaces the children with new empty nodes sized by the stored
            // count, so the loop below reads exactly as many child blocks as were written.
            ReadGroupHeader(groupRead, et);


            if (groups.Count > 0)//群組
            {
                foreach (ItemGroup ig in groups)
                {
                    // Each new child receives this node's owner before reading, since fresh nodes
                    // start with a null owner.
                    ig.owner = owner;
                    ig.UndoRead(groupRead, et, isReadItem);
                }
            }
            else//單個的item
            {

                if (isReadItem == true)
                {
                    // The byte 8 positions ahead is read as the item type, and the position moves
                    // back 9. That returns it to where it started, so the item's own UndoRead
                    // begins at the start of its data. A type not listed leaves item unchanged.
                    groupRead.Position += 8;
                    ItemType type = (ItemType)groupRead.ReadSbyte();
                    groupRead.Position -= 9;

                    switch (type)
                    {
                        case ItemType.Text:
                            item = new TextItem();
                            item.UndoRead(groupRead, et);
                            break;
                        case ItemType.Discount:
                            item = new DiscountItem();
                            item.UndoRead(groupRead, et);
                            break;
                        case ItemType.Barcode:
                            item = new BarcodeItem();
                            item.UndoRead(groupRead, et);
                            break;
                        case ItemType.Price:
                            item = new PriceItem();
                            item.UndoRead(groupRead, et);
                            break;
                        case ItemType.PresetNo:
                            item = new PresetNoItem();
                            item.UndoRead(groupRead, et);
                            break;
                        case ItemType.Counter:
                            item = new CounterItem();
                            item.UndoRead(groupRead, et);
                            break;
                        case ItemType.Line:
                            item = new LineItem();
                            item.UndoRead(groupRead, et);
                            break;
                        case ItemType.Image:
                            item = new ImageItem();
                            item.UndoRead(groupRead, et);
                            break;
                        case ItemType.Time:
                            item = new DateTimeItem();
                            item.UndoRead(groupRead, et);
                            break;
                        case ItemType.SpecialItem:
                            item = new SpecialItem();
                            item.UndoRead(groupRead, et);
                            break;
                    }
                }
            }
            groupRead.Dispose();
        }

        /// <summary>
        /// The header buffer is sized for headerSize plus the 4-byte length prefix. The first value
        /// written is the constant headerSize, not a count of the bytes that follow;
        /// ReadGroupHeader uses it to size its view.
        /// </summary>
        public PartnerBuffer WriteGroupHeader(EncodeTransfer et)
        {
            PartnerBuffer groupWrite = PartnerBuffer.MakeAPartnerBuffer(ItemGroup.headerSize + 4);
            groupWrite.WriteInt(ItemGroup.headerSize);
            // Field order must mirror ReadGroupHeader exactly. It is: id as 4 ASCII bytes, child
            // count, x, y, width, height, three flags, a zero byte, five more flags, rotation as a
            // byte, the gid string at length 36 through et, a false flag, and undoItemId as 4
            // ASCII bytes.
            groupWrite.WriteAsciiString(id, 4);
            groupWrite.WriteInt(this.groups.Count);
            groupWrite.WriteInt(this.x);
            groupWrite.WriteInt(this.y);
            groupWrite.WriteInt(this.width);
            groupWrite.WriteInt(this.height);
            groupWrite.WriteBool(this.isActived);
            groupWrite.WriteBool(this.isSecondActived);
            groupWrite.WriteBool(this.isTopGroup);
            groupWrite.WriteByte(0);
            groupWrite.WriteBool(this.isLock);
            groupWrite.WriteBool(this.isRecLine);
            groupWrite.WriteBool(this.isTmpRec);
            groupWrite.WriteBool(this.isResizing);
            groupWrite.WriteBool(this.isInclude);
            groupWrite.WriteByte((byte)this.rotate);
            groupWrite.WriteString(this.gid.guid, et, 36);
            groupWrite.WriteBool(false);
            groupWrite.WriteAsciiString(undoItemId, 4);
            return groupWrite;
        }

        /// <summary>
        /// Reads the length written first and opens a view of that size, then reads the fields in
        /// the order WriteGroupHeader wrote them.
        /// </summary>
        public void ReadGroupHeader(PartnerBuffer read, EncodeTransfer et)
        {
            int hSize = read.ReadInt();
            PartnerBuffer groupRead = PartnerBuffer.MakeAPartnerBuffer(read, hSize, false);
            this.id = groupRead.ReadAsciiString(4);
            int groupenSize = groupRead.ReadInt();
            this.x = groupRead.ReadInt();
            this.y = groupRead.ReadInt();
            this.width = groupRead.ReadInt();
            this.height = groupRead.ReadInt();
            this.isActived = groupRead.ReadBool();
            this.isSecondActived = groupRead.ReadBool();
            this.isTopGroup = groupRead.ReadBool();
            // This byte, and the flag read just before undoItemId, are read only to keep the
            // position in step; their values are discarded.
            groupRead.ReadByte();
            this.isLock = groupRead.ReadBool();
            this.isRecLine = groupRead.ReadBool();
            this.isTmpRec = groupRead.ReadBool();
            this.isResizing = groupRead.ReadBool();
            this.isInclude = groupRead.ReadBool();
            this.rotate = (ItemRotate)groupRead.ReadByte();
            // A fresh PartnerGUId replaces the old one before its guid string is read, so the node
            // does not share its id object with a copy.
            gid = new PartnerGUId();
            gid.guid = groupRead.ReadString(et, 36);
            groupRead.ReadBool();
            undoItemId = groupRead.ReadAsciiString(4);//只有在串item進來的時候才會有正常的Item Id否則只會有全0的id


            // Existing children are removed from the list without being disposed here, and
            // groupenSize new empty nodes take their place. A count of zero or less leaves the
            // list empty.
            this.groups.Clear();
            if (groupenSize > 0)
            {
                for (int i = 0; i < groupenSize; i++)
                {
                    ItemGroup newig = new ItemGroup();
                    groups.Add(newig);
                }
            }
            groupRead.Dispose();
        }

        /// <summary>
        /// 移除一個完全相同的item
        /// </summary>
        public bool RemoveAItem(LayoutItemBase reItem)
        {
            if (item != null)
            {
                // Items are matched by id, and reItem must be non-null because its itemBase is
                // read. A matching leaf disposes and drops its item and returns true, which tells
                // its parent to remove it. A leaf that does not match returns false.
                if (item.itemBase.id == reItem.itemBase.id)
                {
                    item.Dispose();
                    item = null;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Children are scanned from the end, and at most one is removed per call. The
                // first that reports true is taken out, its id is added to delGroupsIds, and this
                // node's box is recomputed.
                for (int i = groups.Count - 1; i >= 0; i--)
                {
                    if (groups[i].RemoveAItem(reItem) == true)
                    {
                        delGroupsIds.Add(groups[i].id);

                        groups.RemoveAt(i);
                        Resize();
                        break;
                    }
                }
                //如果群組只剩一個成員時則刪除群組
                if (item == null && groups.Count == 1)
                {
                    // A group left with one child absorbs it. A leaf child's item becomes this
                    // node's item; otherwise the child's children become this node's children. The
                    // absorbed child's id is recorded too. Example: removing A from group [A, B]
                    // leaves [B], and this node becomes a leaf holding B's item.
                    ItemGroup mig = groups[0];
                    groups.RemoveAt(0);
                    delGroupsIds.Add(mig.id);
                    if (mig.item != null)
                    {
                        item = mig.item;
                    }
                    else
                    {
                        groups.AddRange(mig.groups);
                    }
                    Resize();
                }

                //如果群組的香光成員量等於0則自己是要刪除自己
                if (item == null && groups.Count == 0)
                {
                    // True means nothing remains, so the parent removes this node in turn; at the
                    // root, true means the whole group is now empty.
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Safe to call more than once; only the first call disposes the items, through
        /// DisposeItem.
        /// </summary>
        public void Dispose()
        {
            if (isDisposed == true) return;

            isDisposed = true;
            DisposeItem();
        }

        /// <summary>
        /// 是否有點選到文字item
        /// </summary>
        public bool IsPaintCharCount(int x, int y, out TextItem txt)
        {
            //需判斷是否是要列印出來的。
            //未列印出來的不能被選取到
            txt = null;

            // A node is considered only if it is included, active or second active. Children are
            // tested against their own flags, so a hit needs the flag set at every level from here
            // down.
            if (isInclude == false && isActived == false && isSecondActived == false) return false;

            // The point must hit this node, with IncludePoint's print and hidden checks. Then a
            // leaf reports its text item, or a group asks its children in order. The first text
            // item found comes back through txt, which stays null otherwise.
            if (IncludePoint(x, y) == true)
            {
                if (item != null)
                {
                    if (item is TextItem)
                    {
                        txt = (TextItem)(item);
                        return true;
                    }
                    else return false;
                }
                else
                {
                    foreach (ItemGroup ig in groups)
                    {
                        if (ig.IsPaintCharCount(x, y, out txt) == true)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 獲得真正的座標(要考慮旋轉後的要畫出來的座標)
        /// </summary>
        /// <param name="xshow"></param>
        /// <param name="yshow"></param>
        public void GetShowCoordinate(out int xshow, out int yshow)
        {
            if (item == null)
            {
                // Resize runs first, so reading a shown corner also refreshes the node's bounds
                // and, for groups, every child's box.
                Resize();
                xshow = this.x;
                yshow = this.y;
            }
            else
            {
                Resize();
                xshow = item.itemBase.x;
                yshow = item.itemBase.y;

                // A line's shown corner is the smaller of each start and end coordinate, whatever
                // its print rotation.
                if (item is LineItem)
                {
                    LineItem li = (LineItem)item;
                    xshow = li.item.x > li.item.endX ? li.item.endX : li.item.x;
                    yshow = li.item.y > li.item.endY ? li.item.endY : li.item.y;
                }
                else
                {
                    // Rotated items are anchored at their base position and extend away from it.
                    // Example: an item at (100,200), width 50 and height 20, shows at (100,150) at
                    // 90 degrees, (50,180) at 180 and (80,200) at 270.
                    switch (item.itemBase.printProperty.rotate)
                    {
                        case ItemRotate.Rotate0:
                            break;
                        case ItemRotate.Rotate90:
                            yshow = item.itemBase.y - item.width;
                            break;
                        case ItemRotate.Rotate180:
                            xshow = item.itemBase.x - item.width;
                            yshow = item.itemBase.y - item.height;
                            break;
                        case ItemRotate.Rotate270:
                            xshow = item.itemBase.x - item.height;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 設定該Item的絕對旋轉位置(90 => 90)
        /// </summary>
        public void Rotate(ItemRotate r, EncodeTransfer et)
        {
            if (item != null)
            {
                //線條item不在此旋轉
                if ((item is LineItem) == false)
                {
                    // The item's print rotation is set absolutely. Images then refresh via SetXS,
                    // and Make followed by MakeSize rebuilds the item with the new angle. Line
                    // leaves are not rotated here at all.
                    item.itemBase.printProperty.rotate = r;
                    //圖片旋轉時，XS也需要旋轉
                    ImageItem ii = item as ImageItem;
                    if (ii != null)
                    {
                        ii.SetXS();
                    }

                    //重新Make後再Make轉正90
                    item.Make(et);
                    item.MakeSize(et);
                }
            }
            else
            {
                // For a group, the current rotation is undone first and the new one applied from
                // the upright position, so turns do not accumulate. Both helpers rewrite rotate on
                // every node, this one included. The assignment below then fixes this node's value
                // at r.
                RotateTo0();
                R0ToRotate(r);

                //走完Rotate以後才能將上層的rotate指定到r
                rotate = r;

            }
        }

        /// <summary>
        /// 設定該Item目前的旋轉角度，將目前的+1
        /// </summary>
        public void RotateNext(EncodeTransfer et)
        {
            if (item != null)
            {
                //線條item不在此旋轉
                if ((item is LineItem) == false)
                {
                    // The next angle is the enum's integer value plus 1, modulo 4, so the last of
                    // the four values wraps to the first. Line leaves are skipped as in Rotate.
                    item.itemBase.printProperty.rotate = (ItemRotate)(((int)item.itemBase.printProperty.rotate + 1) % 4);
                    //圖片旋轉時，XS也需要旋轉
                    ImageItem ii = item as ImageItem;
                    if (ii != null)
                    {
                        ii.SetXS();
                    }

                    //重新Make後再Make轉正90
                    item.Make(et);
                    item.MakeSize(et);
                }
            }
            else
            {
                // The target is computed before RotateTo0 runs, because that call rewrites this
                // node's rotate field to the upright value.
                ItemRotate tr = (ItemRotate)(((int)rotate + 1) % 4);

                RotateTo0();
                R0ToRotate(tr);

                //走完Rotate以後才能將上層的rotate指定到r
                rotate = tr;
            }
        }

        /// <summary>
        /// 將該Item從原來的位置設定到R0位置(沒有旋轉過的位置!!!)
        /// </summary>
        /// <param name="r"></param>
        private void R0ToRotate(ItemRotate r)
        {
            // Turns every item in the subtree about the node origin (x, y) by r. It then advances
            // every node's rotate and recomputes the box. Both callers here run RotateTo0 first,
            // so the contents start upright. The items are collected before any coordinate
            // changes.
            List<LayoutItemBase> items = GetAllItems();
            switch (r)
            {
                case ItemRotate.Rotate0:
                    break;
                case ItemRotate.Rotate90:
                    foreach (LayoutItemBase item in items)
                    {
                        if (item is LineItem)    //表示匯入item
                        {
                            // For 90 degrees a point (tx, ty) goes to (ty - y + x, y + x - tx).
                            // Example: origin (100,100) sends (110,130) to (130,90). Line items
                            // map their start, their pending xModify and yModify, and their end
                            // this way. They then refresh width and height and copy them into the
                            // pending size. Values cast to short wrap if they leave the short
                            // range.
                            int ttx = item.itemBase.x;
                            int tty = item.itemBase.y;

                            item.itemBase.x = (short)(tty - this.y + this.x);
                            item.itemBase.y = (short)(this.y + this.x - ttx);

                            ttx = item.xModify;
                            tty = item.yModify;
                            item.xModify = tty - y + x;
                            item.yModify = y + x - ttx;

                            LineItem li = (LineItem)item;
                            ttx = li.item.endX;
                            tty = li.item.endY;
                            li.item.endX = (short)(tty - this.y + this.x);
                            li.item.endY = (short)(this.y + this.x - ttx);
                            li.SetWidthHeight();
                            li.widthModify = li.width;
                            li.heightModify = li.height;
                        }
                        else
                        {
                            //Y軸必須調整到底
                            //X軸必須為靠左
                            int ttx = item.itemBase.x;
                            int tty = item.itemBase.y;
                            // Other items are moved by the difference between that target and
                            // their base position, so the item's own Move shifts whatever it
                            // tracks. Their print rotation then advances by 90 degrees.
                            item.Move(tty - y + x - ttx, y + x - ttx - tty);

                            switch (item.itemBase.printProperty.rotate)
                            {
                                case ItemRotate.Rotate0:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate90;
                                    break;
                                case ItemRotate.Rotate90:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate180;
                                    break;
                                case ItemRotate.Rotate180:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate270;
                                    break;
                                case ItemRotate.Rotate270:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate0;
                                    break;
                            }
                        }

                        //圖片旋轉時，XS也需要旋轉
                        if (item is ImageItem)
                        {
                            ((ImageItem)item).SetXS();
                        }
                    }
                    break;
                case ItemRotate.Rotate180:
                    foreach (LayoutItemBase item in items)
                    {
                        if (item is LineItem)    //表示匯入item
                        {
                            int ttx = item.itemBase.x;
                            int tty = item.itemBase.y;
                            // For 180 degrees each point is reflected through the origin: (tx, ty)
                            // goes to (2x - tx, 2y - ty). Example: origin (100,100) sends
                            // (110,130) to (90,70). Print rotations advance by 180.
                            item.itemBase.x = (short)(2 * this.x - ttx);
                            item.itemBase.y = (short)(2 * this.y - tty);

                            ttx = item.xModify;
                            tty = item.yModify;
                            item.xModify = 2 * this.x - ttx;
                            item.yModify = 2 * this.y - tty;

                            LineItem li = (LineItem)item;
                            ttx = li.item.endX;
                            tty = li.item.endY;
                            li.item.endX = (short)(2 * this.x - ttx);
                            li.item.endY = (short)(2 * this.y - tty);

                            li.SetWidthHeight();
                            li.widthModify = li.width;
                            li.heightModify = li.height;
                        }
                        else
                        {
                            //Y軸必須調整到底
                            //X軸必須為靠左
                            int ttx = item.itemBase.x;
                            int tty = item.itemBase.y;
                            item.Move(2 * this.x - ttx - ttx, 2 * this.y - tty - tty);

                            switch (item.itemBase.printProperty.rotate)
                            {
                                case ItemRotate.Rotate0:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate180;
                                    break;
                                case ItemRotate.Rotate90:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate270;
                                    break;
                                case ItemRotate.Rotate180:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate0;
                                    break;
                                case ItemRotate.Rotate270:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate90;
                                    break;
                            }
                        }

                        //圖片旋轉時，XS也需要旋轉
                        if (item is ImageItem)
                        {
                            ((ImageItem)item).SetXS();
                        }
                    }
                    break;
                case ItemRotate.Rotate270:
                    foreach (LayoutItemBase item in items)
                    {
                        if (item is LineItem)    //表示匯入item
                        {
                            int ttx = item.itemBase.x;
                            int tty = item.itemBase.y;
                            // For 270 degrees a point (tx, ty) goes to (x + y - ty, y - x + tx).
                            // Example: origin (100,100) sends (110,130) to (70,110). Print
                            // rotations advance by 270.
                            item.itemBase.x = (short)(this.x + this.y - tty);
                            item.itemBase.y = (short)(this.y - this.x + ttx);

                            ttx = item.xModify;
                            tty = item.yModify;
                            item.xModify = this.x + this.y - tty;
                            item.yModify = this.y - this.x + ttx;

                            LineItem li = (LineItem)item;

                            ttx = li.item.endX;
                            tty = li.item.endY;
                            li.item.endX = (short)(this.x + this.y - tty);
                            li.item.endY = (short)(this.y - this.x + ttx);

                            li.SetWidthHeight();
                            li.widthModify = li.width;
                            li.heightModify = li.height;
                        }
                        else
                        {
                            //Y軸必須調整到底
                            //X軸必須為靠左
                            int ttx = item.itemBase.x;
                            int tty = item.itemBase.y;

                            item.Move(this.x + this.y - tty - ttx, this.y - this.x + ttx - tty);

                            switch (item.itemBase.printProperty.rotate)
                            {
                                case ItemRotate.Rotate0:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate270;
                                    break;
                                case ItemRotate.Rotate90:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate0;
                                    break;
                                case ItemRotate.Rotate180:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate90;
                                    break;
                                case ItemRotate.Rotate270:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate180;
                                    break;
                            }
                        }

                        //圖片旋轉時，XS也需要旋轉
                        if (item is ImageItem)
                        {
                            ((ImageItem)item).SetXS();
                        }
                    }
                    break;
            }

            // Every node in the subtree, this one included, has its rotate advanced by the same
            // step; Rotate0 leaves all unchanged.
            List<ItemGroup> itemGroups = GetAllGroups();
            switch (r)
            {
                case ItemRotate.Rotate0:
                    break;
                case ItemRotate.Rotate90:
                    foreach (ItemGroup ig in itemGroups)
                    {
                        switch (ig.rotate)
                        {
                            case ItemRotate.Rotate0:
                                ig.rotate = ItemRotate.Rotate90;
                                break;
                            case ItemRotate.Rotate90:
                                ig.rotate = ItemRotate.Rotate180;
                                break;
                            case ItemRotate.Rotate180:
                                ig.rotate = ItemRotate.Rotate270;
                                break;
                            case ItemRotate.Rotate270:
                                ig.rotate = ItemRotate.Rotate0;
                                break;
                        }
                    }
                    break;
                case ItemRotate.Rotate180:
                    foreach (ItemGroup ig in itemGroups)
                    {
                        switch (ig.rotate)
                        {
                            case ItemRotate.Rotate0:
                                ig.rotate = ItemRotate.Rotate180;
                                break;
                            case ItemRotate.Rotate90:
                                ig.rotate = ItemRotate.Rotate270;
                                break;
                            case ItemRotate.Rotate180:
                                ig.rotate = ItemRotate.Rotate0;
                                break;
                            case ItemRotate.Rotate270:
                                ig.rotate = ItemRotate.Rotate90;
                                break;
                        }
                    }
                    break;
                case ItemRotate.Rotate270:
                    foreach (ItemGroup ig in itemGroups)
                    {
                        switch (ig.rotate)
                        {
                            case ItemRotate.Rotate0:
                                ig.rotate = ItemRotate.Rotate270;
                                break;
                            case ItemRotate.Rotate90:
                                ig.rotate = ItemRotate.Rotate0;
                                break;
                            case ItemRotate.Rotate180:
                                ig.rotate = ItemRotate.Rotate90;
                                break;
                            case ItemRotate.Rotate270:
                                ig.rotate = ItemRotate.Rotate180;
                                break;
                        }
                    }
                    break;
            }

            // The box is recomputed last, from the moved items, so origin and size describe the
            // turned contents.
            Resize();


        }

        /// <summary>
        /// 只恢復該當前旋轉角度到Rotate0
        /// </summary>
        private void RotateTo0()
        {
            // Inverts R0ToRotate for the current rotate, using the box Resize produced after that
            // turn, so the contents return to their upright place. Example: content 40 wide and 30
            // high with origin (100,100), turned 90 degrees, leaves a box at (100,60) with height
            // 40.
            List<LayoutItemBase> items = GetAllItems();
            switch (rotate)
            {
                case ItemRotate.Rotate0:
                    break;
                case ItemRotate.Rotate90:
                    foreach (LayoutItemBase item in items)
                    {
                        if (item is LineItem)    //表示匯入item
                        {
                            int ttx = item.itemBase.x;
                            int tty = item.itemBase.y;
                            // 90 case: (tx, ty) goes to (height - ty + x + y, tx - x + y +
                            // height). With the box at (100,60) and height 40, the turned point
                            // (130,90) goes back to (110,130). Print rotations step back 90
                            // degrees.
                            item.itemBase.x = (short)(this.height - tty + this.x + this.y);
                            item.itemBase.y = (short)(ttx - this.x + this.y + this.height);

                            ttx = item.xModify;
                            tty = item.yModify;
                            item.xModify = this.height - tty + this.x + this.y;
                            item.yModify = ttx - this.x + this.y + this.height;

                            LineItem li = (LineItem)item;

                            ttx = li.item.endX;
                            tty = li.item.endY;

                            li.item.endX = (short)(this.height - tty + this.x + this.y);
                            li.item.endY = (short)(ttx - this.x + this.y + this.height);

                            li.SetWidthHeight();
                        }
                        else
                        {
                            int ttx = item.itemBase.x;
                            int tty = item.itemBase.y;

                            item.Move(this.height - tty + this.x + this.y - ttx, ttx - this.x + this.y + this.height - tty);

                            switch (item.itemBase.printProperty.rotate)
                            {
                                case ItemRotate.Rotate0:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate270;
                                    break;
                                case ItemRotate.Rotate90:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate0;
                                    break;
                                case ItemRotate.Rotate180:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate90;
                                    break;
                                case ItemRotate.Rotate270:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate180;
                                    break;
                            }
                        }

                        //圖片旋轉時，XS也需要旋轉
                        if (item is ImageItem)
                        {
                            ((ImageItem)item).SetXS();
                        }
                    }
                    break;
                case ItemRotate.Rotate180:
                    foreach (LayoutItemBase item in items)
                    {
                        if (item is LineItem)    //表示匯入item
                        {
                            int ttx = item.itemBase.x;
                            int tty = item.itemBase.y;
                            // 180 case: (tx, ty) goes to (2width + 2x - tx, 2height + 2y - ty). A
                            // 40x30 block turned 180 degrees about (100,100) has its box at
                            // (60,70), which sends (90,70) back to (110,130).
                            item.itemBase.x = (short)(2 * this.width + 2 * this.x - ttx);
                            item.itemBase.y = (short)(2 * this.height + 2 * this.y - tty);

                            ttx = item.xModify;
                            tty = item.yModify;
                            item.xModify = 2 * width + 2 * x - ttx;
                            item.yModify = 2 * height + 2 * y - tty;


                            LineItem li = (LineItem)item;

                            ttx = li.item.endX;
                            tty = li.item.endY;
                            li.item.endX = (short)(2 * this.width + 2 * this.x - ttx);
                            li.item.endY = (short)(2 * this.height + 2 * this.y - tty);

                            li.SetWidthHeight();
                        }
                        else
                        {
                            int ttx = item.itemBase.x;
                            int tty = item.itemBase.y;

                            item.Move(2 * this.width + 2 * this.x - 2 * ttx, 2 * this.height + 2 * this.y - 2 * tty);

                            switch (item.itemBase.printProperty.rotate)
                            {
                                case ItemRotate.Rotate0:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate180;
                                    break;
                                case ItemRotate.Rotate90:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate270;
                                    break;
                                case ItemRotate.Rotate180:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate0;
                                    break;
                                case ItemRotate.Rotate270:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate90;
                                    break;
                            }
                        }

                        //圖片旋轉時，XS也需要旋轉
                        if (item is ImageItem)
                        {
                            ((ImageItem)item).SetXS();
                        }
                    }
                    break;
                case ItemRotate.Rotate270:
                    foreach (LayoutItemBase item in items)
                    {
                        if (item is LineItem)    //表示匯入item
                        {
                            int ttx = item.itemBase.x;
                            int tty = item.itemBase.y;
                            // 270 case: (tx, ty) goes to (ty - y + x + width, width - tx + x + y).
                            // After a 270 degree turn about (100,100) of content 30 high, the box
                            // is at (70,100) with width 30, which sends (70,110) back to
                            // (110,130).
                            item.itemBase.x = (short)(tty - this.y + this.x + this.width);
                            item.itemBase.y = (short)(this.width - ttx + this.x + this.y);

                            ttx = item.xModify;
                            tty = item.yModify;
                            item.xModify = tty - y + x + width;
                            item.yModify = width - ttx + x + y;

                            LineItem li = (LineItem)item;

                            ttx = li.item.endX;
                            tty = li.item.endY;
                            li.item.endX = (short)(tty - this.y + this.x + this.width);
                            li.item.endY = (short)(this.width - ttx + this.x + this.y);

                            li.SetWidthHeight();
                        }
                        else
                        {
                            int ttx = item.itemBase.x;
                            int tty = item.itemBase.y;

                            item.Move(tty - this.y + this.x + this.width - ttx, this.width - ttx + this.x + this.y - tty);

                            switch (item.itemBase.printProperty.rotate)
                            {
                                case ItemRotate.Rotate0:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate90;
                                    break;
                                case ItemRotate.Rotate90:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate180;
                                    break;
                                case ItemRotate.Rotate180:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate270;
                                    break;
                                case ItemRotate.Rotate270:
                                    item.itemBase.printProperty.rotate = ItemRotate.Rotate0;
                                    break;
                            }
                        }

                        //圖片旋轉時，XS也需要旋轉
                        if (item is ImageItem)
                        {
                            ((ImageItem)item).SetXS();
                        }
                    }
                    break;
            }

            // Every node's rotate steps back by the current angle, so this node's own value
            // becomes Rotate0 before R0ToRotate runs.
            List<ItemGroup> itemGroups = GetAllGroups();
            switch (rotate)
            {
                case ItemRotate.Rotate0:
                    break;
                case ItemRotate.Rotate90:
                    foreach (ItemGroup ig in itemGroups)
                    {
                        switch (ig.rotate)
                        {
                            case ItemRotate.Rotate0:
                                ig.rotate = ItemRotate.Rotate270;
                                break;
                            case ItemRotate.Rotate90:
                                ig.rotate = ItemRotate.Rotate0;
                                break;
                            case ItemRotate.Rotate180:
                                ig.rotate = ItemRotate.Rotate90;
                                break;
                            case ItemRotate.Rotate270:
                                ig.rotate = ItemRotate.Rotate180;
                                break;
                        }
                    }
                    break;
                case ItemRotate.Rotate180:
                    foreach (ItemGroup ig in itemGroups)
                    {
                        switch (ig.rotate)
                        {
                            case ItemRotate.Rotate0:
                                ig.rotate = ItemRotate.Rotate180;
                                break;
                            case ItemRotate.Rotate90:
                                ig.rotate = ItemRotate.Rotate270;
                                break;
                            case ItemRotate.Rotate180:
                                ig.rotate = ItemRotate.Rotate0;
                                break;
                            case ItemRotate.Rotate270:
                                ig.rotate = ItemRotate.Rotate90;
                                break;
                        }
                    }
                    break;
                case ItemRotate.Rotate270:
                    foreach (ItemGroup ig in itemGroups)
                    {
                        switch (ig.rotate)
                        {
                            case ItemRotate.Rotate0:
                                ig.rotate = ItemRotate.Rotate90;
                                break;
                            case ItemRotate.Rotate90:
                                ig.rotate = ItemRotate.Rotate180;
                                break;
                            case ItemRotate.Rotate180:
                                ig.rotate = ItemRotate.Rotate270;
                                break;
                            case ItemRotate.Rotate270:
                                ig.rotate = ItemRotate.Rotate0;
                                break;
                        }
                    }
                    break;
            }

            // The box is rebuilt from the restored items, giving the upright bounds that
            // R0ToRotate pivots around next.
            Resize();
        }

        /// <summary>
        /// 顯示大小(非真正的Width Height，而是手動旋轉過後，畫出來的真正值)
        /// </summary>
        public void GetShowSize(out int width, out int height)
        {
            // Groups and line leaves report their stored box. Other leaves report the item's size
            // with width and height exchanged at 90 or 270 degrees, so a 50x20 item at 90 reports
            // 20x50.
            width = 0;
            height = 0;

            if (item == null)
            {
                width = this.width;
                height = this.height;
            }
            else
            {
                if (item is LineItem)
                {
                    width = this.width;
                    height = this.height;
                }
                else
                {
                    if (item.itemBase.printProperty.rotate == ItemRotate.Rotate90
                        || item.itemBase.printProperty.rotate == ItemRotate.Rotate270)
                    {
                        width = item.height;
                        height = item.width;
                    }
                    else
                    {
                        width = item.width;
                        height = item.height;
                    }
                }
            }
        }

        /// <summary>
        /// 除去某一個item的群組
        /// </summary>
        /// <param name="item"></param>
        public void DisgroupAItem(LayoutItemBase item)
        {
            // Takes the leaf holding the given item, matched by id, out of whichever group
            // contains it, without disposing it or recomputing bounds. A call on that leaf itself
            // does nothing.
            if (this.item != null && this.item.itemBase.id == item.itemBase.id)
                return;
            // Children are scanned from the end. A direct match is removed and the call returns.
            // Otherwise child groups are searched recursively and the scan goes on, so a match in
            // a nested group does not stop this loop.
            for (int i = groups.Count - 1; i >= 0; i--)
            {
                ItemGroup ig = groups[i];
                if (ig.item != null && ig.item.itemBase.id == item.itemBase.id)
                {
                    groups.RemoveAt(i);
                    return;
                }
                else
                {
                    if (ig.groups.Count > 0)
                    {
                        ig.DisgroupAItem(item);
                    }
                }
            }
        }

        /// <summary>
        /// 將該單位群組內的item資料全部分配到父群組內
        /// 以遞迴方式去檢查每一個item內的group
        /// </summary>
        public List<ItemGroup> RemoveEmptyGroups(List<ItemGroup> parentIGS)
        {
            // Flattens the tree and returns the groups that were taken out of it. A leaf returns
            // an empty list at once.
            List<ItemGroup> leftGroups = new List<ItemGroup>();
            if (item != null)
            {
                return leftGroups;
            }

            // Scanning from the end lets the loop remove index i and append promoted nodes safely.
            // Appended entries land above i, so they are not visited again.
            for (int i = groups.Count - 1; i >= 0; i--)
            {
                ItemGroup ig = groups[i];
                // Each child is cleaned first with this node's children list as its parent list,
                // so a child left with one member pushes that member up into this node.
                List<ItemGroup> igsIgs = ig.RemoveEmptyGroups(groups);
                leftGroups.AddRange(igsIgs);
                if (ig.item == null && ig.groups.Count == 1)
                {
                    groups.Add(ig.groups[0]);
                    ig.groups.Clear();
                }

                // A child with neither item nor children is removed and reported. A child that
                // flattened itself is returned by its own call and added again here, so the result
                // can hold it twice.
                if (ig.item == null && ig.groups.Count <= 0)
                {
                    leftGroups.Add(ig);
                    groups.RemoveAt(i);
                }
            }

            // A node left with one child hands it to the parent list, clears its own list and
            // reports itself as emptied.
            if (groups.Count == 1)
            {
                parentIGS.Add(groups[0]);
                groups.Clear();
                leftGroups.Add(this);
            }

            return leftGroups;
        }

        /// <summary>
        /// 拿出此群組被選取的item來進行群組動作
        /// </summary>
        public void MakeGroups(List<ItemGroup> list)
        {
            // An empty list changes nothing. Each member loses its top, lock and active state and
            // is appended after any existing members. The box is recomputed from the enlarged
            // list, and this node becomes the active top group.
            if (list.Count <= 0) return;
            foreach (ItemGroup ig in list)
            {
                ig.isTopGroup = false;
                ig.isLock = false;
                ig.isActived = false;
                groups.Add(ig);
            }
            Resize();
            isTopGroup = true;
            isActived = true;
        }
        /// <summary>
        /// Shared by every ItemGroup. RemoveAItem appends the id of each group it removes or
        /// absorbs. Nothing in this class clears it, so ids accumulate across calls, duplicates
        /// included.
        /// </summary>
        public static List<string> delGroupsIds = new List<string>();
    }
}
