/*
 * Keeps an auto-height layout model for a child layout: a flat list of cells, each tied to one
 * visible item, to a group of items sharing a row, or to a horizontal cut line, and each linked to
 * the cell above it by cell id and a vertical distance. ResetItemUpLink builds that list from
 * current item positions and cutLineLoc, and ResetItemLoc goes the other way, computing each
 * cell's Y from the cell above it and writing positions back onto the items. Cell ids come from
 * four pools of prefixed keys, taken as cells are created and given back when they are removed.
 * The state can be copied, compared and saved to an undo buffer, and mouse and right-click helpers
 * edit cutLineLoc directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Implements IUndoWrite so the undo system can store and restore the cell list, the edit flag
    /// and the four id pools. Dispose releases nothing.
    /// </summary>
    public class ChildLayoutFreeSize : IUndoWrite, IDisposable
    {
        private const int minCutLineDistanceMM = 1;
        private const int minCutLineDistanceMMPrev = 10;
        /// <summary>
        /// Lower bound for the height GetViewHeight reports. AppendLayoutHeight is the only method
        /// that sets it.
        /// </summary>
        private uint tmpLabelHeight = 0;
        /// <summary>
        /// Distance tolerance, in layout units, for treating rightMouseY as lying on a cut line in
        /// DeleteACutLine and IsOnACutLine. A gap of 4 counts and a gap of 5 does not.
        /// ResizeCutLinePro uses the same value 5 as a literal.
        /// </summary>
        private const int cutLineR = 5;
        /// <summary>
        /// Holds the cell list. UndoWrite serializes it, ResetItemUpLink rebuilds it, PrepareWrite
        /// replaces it with stripped copies, and ResetItemLoc reads it to place items.
        /// </summary>
        public neoXLayoutFreeSize freeSize = new neoXLayoutFreeSize();

        /// <summary>
        /// While false, ResetItemUpLink returns at once. ResetItemLoc also switches rules on it: in
        /// print mode it drops empty items from the spacing and keeps cut lines at least 118 apart.
        /// </summary>
        public bool isEdit = false;
        /// <summary>
        /// Almost every method dereferences this, so it must be set before anything beyond
        /// construction, copying or undo. CopyTo hands the same reference to the copy.
        /// </summary>
        public ChildLayout owner = null;

        /// <summary>
        /// Cache from item id to layout item. ResetItemUpLink clears it, and the first
        /// SetFreeSizeItemHeight call after that fills it, so the cache reflects the items left
        /// after rectangles were split into lines.
        /// </summary>
        private Dictionary<string, LayoutItemBase> resetUpItems = new Dictionary<string, LayoutItemBase>();//用于重设高度
        //用于多项目拼图模式
        private ItemGroup upItem = null;
        /// <summary>
        /// Set to true at the end of every ResetItemLoc run.
        /// </summary>
        private bool isReadOk = false;
        //用于笔刺图
        public int rightMouseX = 0;
        public int rightMouseY = 0;

        /// <summary>
        /// Set by ResizeCutLinePro while the pointer hovers within 5 units of a cut line, and
        /// cleared when it moves away.
        /// </summary>
        public bool resizeCutline = false;
        /// <summary>
        /// When true, ResizeCutLinePro treats mouse moves as dragging the cut line at
        /// moveCutlinePos instead of hit-testing.
        /// </summary>
        public bool resizingCutline = false;
        /// <summary>
        /// Index into cutLineLoc of the cut line under the pointer or being dragged, or -1 when
        /// there is none.
        /// </summary>
        private int moveCutlinePos = -1;

        /// <summary>
        /// Fills the four id pools and starts with one cut line at 118. That way GetLastCutLine and
        /// PrepareWrite always find at least one entry in a new instance.
        /// </summary>
        public ChildLayoutFreeSize()
        {
            InitIds();
            cutLineLoc.Add(118);
        }
        /// <summary>
        /// Returns true at once for the same reference. Otherwise it compares freeSize, isEdit and
        /// each id pool by count and membership, so pool order does not matter. cutLineLoc, owner
        /// and the mouse state are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            var re = base.Equals(obj);
            if (re) return true;
            ChildLayoutFreeSize free = obj as ChildLayoutFreeSize;
            if (free == null) return false;
            if (!free.freeSize.Equals(freeSize)) return false;
            if (free.isEdit != isEdit) return false;
            if (free.fIds.Count != fIds.Count) return false;
            foreach (var i in fIds)
            {
                if (!free.fIds.Contains(i))
                {
                    return false;
                }
            }
            if (free.xIds.Count != xIds.Count) return false;
            foreach (var i in xIds)
            {
                if (!free.xIds.Contains(i))
                {
                    return false;
                }
            }
            if (free.gIds.Count != gIds.Count) return false;
            foreach (var i in gIds)
            {
                if (!free.gIds.Contains(i))
                {
                    return false;
                }
            }
            if (free.lIds.Count != lIds.Count) return false;
            foreach (var i in lIds)
            {
                if (!free.lIds.Contains(i))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return freeSize.ToString();
        }

        /// <summary>
        /// The new instance starts with full pools and the default cut line at 118. CopyTo then
        /// overwrites the pools and the cells, but cutLineLoc stays at that default.
        /// </summary>
        public ChildLayoutFreeSize Copy()
        {
            var re = new ChildLayoutFreeSize();
            CopyTo(re);
            return re;    
        }
        /// <summary>
        /// Deep-copies the cell list through freeSize.Copy and copies the contents of each id pool
        /// into the target's existing lists. owner is shared, not cloned. cutLineLoc, the mouse
        /// fields and the resize flags on the target are left as they were.
        /// </summary>
        public void CopyTo(ChildLayoutFreeSize freesize)
        {
            freesize.freeSize = freeSize.Copy();
            freesize.isEdit = isEdit;
            freesize.owner = owner;
            freesize.fIds.Clear();
            freesize.fIds.AddRange(fIds);
            freesize.xIds.Clear();
            freesize.xIds.AddRange(xIds);
            freesize.gIds.Clear();
            freesize.gIds.AddRange(gIds);
            freesize.lIds.Clear();
            freesize.lIds.AddRange(lIds);
        }

        /// <summary>
        /// Buffer layout: the cell list, isEdit, then for each pool in the order F, X, G, L, a
        /// count followed by that many 4-character ASCII ids such as "F000". UndoRead must read in
        /// exactly this order.
        /// </summary>
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            freeSize.Write(write, et, 0);
            write.WriteBool(isEdit);
            write.WriteInt(fIds.Count);
            fIds.ForEach((s) =>
            {
                write.WriteAsciiString(s, 4);
            });
            write.WriteInt(xIds.Count);
            xIds.ForEach((s) =>
            {
                write.WriteAsciiString(s, 4);
            });
            write.WriteInt(gIds.Count);
            gIds.ForEach((s) =>
            {
                write.WriteAsciiString(s, 4);
            });
            write.WriteInt(lIds.Count);
            lIds.ForEach((s) =>
            {
                write.WriteAsciiString(s, 4);
            });
        }

        /// <summary>
        /// Mirrors UndoWrite field for field. Each pool is cleared before it is refilled, so after
        /// the read the pools match the saved ones exactly. cutLineLoc is not part of the buffer
        /// and keeps its current values.
        /// </summary>
        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            freeSize.Read(read, et);
            isEdit = read.ReadBool();
            var count = read.ReadInt();
            fIds.Clear();
            for (var i = 0; i < count; i++)
            {
                var s = read.ReadAsciiString(4);
                fIds.Add(s);
            }
            count = read.ReadInt();
            xIds.Clear();
            for (var i = 0; i < count; i++)
            {
                var s = read.ReadAsciiString(4);
                xIds.Add(s);
            }
            count = read.ReadInt();
            gIds.Clear();
            for (var i = 0; i < count; i++)
            {
                var s = read.ReadAsciiString(4);
                gIds.Add(s);
            }
            count = read.ReadInt();
            lIds.Clear();
            for (var i = 0; i < count; i++)
            {
                var s = read.ReadAsciiString(4);
                lIds.Add(s);
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// isEdit gates ResetItemUpLink and changes the visibility rules used by ResetItemLoc.
        /// </summary>
        public void SetEditting(bool isEditing)
        {
            isEdit = isEditing;
        }
        /// <summary>
        /// 获取id项对应的对值
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public FreeSizeItemType GetItemType(string id)
        {
            // Returns None when the id has no item cell, including ids that belong only to group
            // or cut line cells.
            neoXLayoutFreeSizeItem re = GetItem(id);
            if (re == null) return FreeSizeItemType.None;
            return re.type;
        }
        /// <summary>
        /// Linear search for the first cell whose itemId matches. Group and CutLine cells are
        /// skipped, so they never match even though PrepareWrite gives them an empty itemId.
        /// Returns null when nothing matches.
        /// </summary>
        public neoXLayoutFreeSizeItem GetItem(string id)
        {
            foreach (var fc in freeSize.items)
            {
                if (fc.itemId == id && fc.type != FreeSizeItemType.Group && fc.type != FreeSizeItemType.CutLine) return fc;
            }
            return null;
        }
        /// <summary>
        /// Follows the item cell's groupId to its Group cell. Returns null when the item has no
        /// cell or when no cell carries that group id.
        /// </summary>
        public neoXLayoutFreeSizeItem GetGroupItem(string id)
        {
            var item = GetItem(id);
            if (item == null) return null;
            foreach (var fc in freeSize.items)
            {
                if (fc.id == item.groupId)
                {
                    return fc;
                }
            }
            return null;
        }



        /// <summary>
        /// Pool of free cell ids for FreeSizeItem cells. CreateAItemKey takes ids from the front,
        /// and RemoveFreeSizeItem and MakeVLine add ids back at the end.
        /// </summary>
        private List<string> fIds = new List<string>();
        /// <summary>
        /// Pool of free ids for FixItem cells.
        /// </summary>
        private List<string> xIds = new List<string>();
        /// <summary>
        /// Pool of free ids for Group cells.
        /// </summary>
        private List<string> gIds = new List<string>();
        /// <summary>
        /// Pool of free ids for CutLine cells.
        /// </summary>
        private List<string> lIds = new List<string>();
        /// <summary>
        /// Y positions of the horizontal cut lines, in layout units. Most writers keep it sorted.
        /// ResetItemUpLink and GetCutLine pair the i-th entry with the i-th CutLine cell in
        /// freeSize.items order, so the two must stay in step.
        /// </summary>
        public List<int> cutLineLoc = new List<int>();


        /// <summary>
        /// 获取与本对象在同一格子行的cutline位置
        /// </summary>
        /// <param name="fc"></param>
        /// <returns></returns>
        public int GetCutLine(neoXLayoutFreeSizeItem fc)
        {
            // Counts CutLine cells while walking the list, so the result is the position of the
            // last cut line at or before fc in list order. Example: for cells [L000, F000, L001,
            // X000], F000 gets cutLineLoc[0] and X000 gets cutLineLoc[1]. A cell that precedes
            // every cut line leaves the counter at -1 and falls through.
            int cutlineNo = -1;//定位cutline的序号
            foreach (var cl in freeSize.items)
            {
                if (cl.type == FreeSizeItemType.CutLine)
                {
                    cutlineNo++;
                }
                if (cl.id == fc.id)
                {
                    if (cutlineNo >= 0 && cutlineNo < cutLineLoc.Count)
                    {
                        return cutLineLoc[cutlineNo];
                    }
                }
            }
            // Also reached when fc is not in the list or its cut line index is past the end of
            // cutLineLoc.
            return 0;
        }


        /// <summary>
        /// 获取下连结id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetDownLineId(string id)
        {
            // Translates the cell's stored downLineId, which is a cell id, back into a layout item
            // id. Returns "" when the item has no cell or the link names no cell.
            var item = GetItem(id);
            if (item == null) return "";
            return FreeIdToLayoutId(item.downLineId);
        }
        /// <summary>
        /// Returns the itemId of the first cell with that cell id, or "". For a group or cut line
        /// cell this can be an empty itemId.
        /// </summary>
        private string FreeIdToLayoutId(string freeId)
        {
            foreach (var fc in freeSize.items)
            {
                if (fc.id == freeId) return fc.itemId;
            }
            return "";
        }
        /// <summary>
        /// Handles empty input explicitly, so a blank id cannot accidentally match group or cut
        /// line cells whose itemId was cleared to "".
        /// </summary>
        private string LayoutIdToFreeId(string id)
        {
            if (id == "") return "";
            foreach (var fc in freeSize.items)
            {
                if (fc.itemId == id) return fc.id;
            }
            return "";
        }
        /// <summary>
        /// Decides whether an item's cell grows with its content (FreeSizeItem) or keeps a fixed
        /// height (FixItem). The order of the checks matters. For example, a fixed-source image
        /// reaches the fixed-source branch first and follows its isFreeItem flag, instead of
        /// reaching the image branch that always returns FreeSizeItem. Unmatched item types fall
        /// through to FixItem.
        /// </summary>
        private FreeSizeItemType CreateAItemType(neoXLayoutFreeSizeItem fc)
        {
            var _item = owner.items[fc.itemId];
            // When the owner has no item for the cell's itemId, the cell is classified as a cut
            // line.
            if (_item == null)
            {
                return FreeSizeItemType.CutLine;
            }
            // Lines, preset numbers and counters are always fixed, whatever their isFreeItem flag
            // says.
            if (_item is LineItem || _item is PresetNoItem || _item is CounterItem)
            {
                return FreeSizeItemType.FixItem;
            }
            // Any other item with fixed data follows its own isFreeItem flag before its type is
            // considered.
            if (_item.IsDataSource(DataSource.Fix))
            {
                //是固定框架的纯文本框时，如果不设置高度自适应时，什么时候都应该用自由格子
                return (_item.isFreeItem ? FreeSizeItemType.FreeSizeItem : FreeSizeItemType.FixItem);
            }
            if (_item is ImageItem)
            {
                return FreeSizeItemType.FreeSizeItem;
            }
            if (_item is BarcodeItem)
            {
                var barc = _item as BarcodeItem;
                // QR, PDF417 and the three stacked RSS kinds always get free cells. Other barcodes
                // follow isFreeItem.
                if (barc.IsQR() || barc.item.barType == BarcodeType.PDF417 ||
                    (barc.item.barType == BarcodeType.RSS && 
                    (barc.item.rss.type == RssType.RssExpandedStacked || barc.item.rss.type == RssType.Rss14Stacked 
                    || barc.item.rss.type == RssType.Rss14StackedOmni)))
                {
                    return FreeSizeItemType.FreeSizeItem;
                }
                return (_item.isFreeItem ? FreeSizeItemType.FreeSizeItem : FreeSizeItemType.FixItem);
            }
            if (_item is DateTimeItem)
            {
                // A date-time with no data source is fixed. Otherwise it follows its flag.
                if (_item.IsDataSource(DataSource.None))
                {
                    return FreeSizeItemType.FixItem;
                }
                else
                {
                    return ((_item as DateTimeItem).isFreeItem) ? FreeSizeItemType.FreeSizeItem : FreeSizeItemType.FixItem;
                }
            }
            if (_item is TextItem || _item is PriceItem)
            {
                return (_item.isFreeItem ? FreeSizeItemType.FreeSizeItem : FreeSizeItemType.FixItem);
            }
            return FreeSizeItemType.FixItem;
        }
        /// <summary>
        /// Takes the first id from the pool matching the type. Because returned ids are appended at
        /// the back, they are reused only after the ids ahead of them. An empty pool makes the [0]
        /// access throw ArgumentOutOfRangeException. Type None returns "".
        /// </summary>
        private string CreateAItemKey(FreeSizeItemType type)
        {
            var re = "";
            switch (type)
            {
                case FreeSizeItemType.FreeSizeItem:
                    re = fIds[0];
                    fIds.RemoveAt(0);
                    break;
                case FreeSizeItemType.FixItem:
                    re = xIds[0];
                    xIds.RemoveAt(0);
                    break;
                case FreeSizeItemType.Group:
                    re = gIds[0];
                    gIds.RemoveAt(0);
                    break;
                case FreeSizeItemType.CutLine:
                    re = lIds[0];
                    lIds.RemoveAt(0);
                    break;
                default:
                    break;
            }
            return re;
        }

        /// <summary>
        /// Removes from each pool every id already used by a cell, so new keys cannot collide with
        /// loaded ones. It must run after InitIds, as AfterRead does.
        /// </summary>
        private void ResetIds()
        {
            foreach (var item in freeSize.items)
            {
                switch (item.type)
                {
                    case FreeSizeItemType.CutLine:
                        lIds.Remove(item.id);
                        break;
                    case FreeSizeItemType.FixItem:
                        xIds.Remove(item.id);
                        break;
                    case FreeSizeItemType.FreeSizeItem:
                        fIds.Remove(item.id);
                        break;
                    case FreeSizeItemType.Group:
                        gIds.Remove(item.id);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Refills each pool with 999 ids: the prefix plus three digits, from "F000" to "F998".
        /// Clearing first keeps the pools free of duplicates when this is called again.
        /// </summary>
        private void InitIds()
        {
            fIds.Clear();
            xIds.Clear();
            gIds.Clear();
            lIds.Clear();
            for (var i = 0; i < 999; i++)
            {
                fIds.Add("F" + i.ToString("000"));
                xIds.Add("X" + i.ToString("000"));
                gIds.Add("G" + i.ToString("000"));
                lIds.Add("L" + i.ToString("000"));
            }
        }

        /// <summary>
        /// Gets or creates the item cell for a layout item id. itemId must be set before
        /// CreateAItemType, which reads it, and the type must be known before a key can be drawn
        /// from the right pool. A new cell starts with no upper link, and an existing cell keeps
        /// its link.
        /// </summary>
        private neoXLayoutFreeSizeItem SetUpitem(string id)
        {
            var re = GetItem(id);
            if(re==null)
            {
                re = new neoXLayoutFreeSizeItem();
                freeSize.items.Add(re);
                re.itemId = id;
                re.type = CreateAItemType(re);
                re.id = CreateAItemKey(re.type);
                re.upItem = "";
            }
            return re;
        }
        /// <summary>
        /// Gets or creates the cell, then stores the distance as short. A cell created here keeps
        /// the default upItem instead of being set to "".
        /// </summary>
        private neoXLayoutFreeSizeItem SetUpdistance(string id, int distance)
        {
            var re = GetItem(id);
            if (re == null)
            {
                re = new neoXLayoutFreeSizeItem();
                freeSize.items.Add(re);
                re.itemId = id;
                re.type = CreateAItemType(re);
                re.id = CreateAItemKey(re.type);
            }
            re.upDiscance = (short)distance;
            return re;
        }

        /// <summary>
        /// Only in free-size mode, replaces each rectangle group with four line items from
        /// MakeRecLines. Each new line gets a fresh key and caption again after the rectangle has
        /// been deleted, is added without the extra AddItem option, and is sized. Every group is
        /// then resized, and the item tree refreshes only when at least one rectangle was
        /// converted.
        /// </summary>
        public void RecToLine()
        {
            if (!owner.header.isFreeSize) return;
            var isUser = false;
            var igs = owner.groups;
            for (var ig = igs.Count - 1; ig >= 0; ig--)
            {
                var g = igs[ig];
                if (g.item != null)
                {
                    var linen = g.item as LineItem;
                    if (linen != null)
                    {
                        if (linen.item.lineItemType == LineItemType.Rectangle)
                        {
                            var ls = MakeRecLines(linen);
                            owner.DeleteItems(linen);
                            foreach (var line in ls)
                            {
                                line.item.id = owner.keys.GetItemKey(ItemType.Line);
                                line.item.caption = owner.GetCaption(ItemType.Line);
                                owner.AddItem(line, false);
                                line.MakeSize(DataCenter.GetET());
                            }
                            isUser = true;
                        }
                    }
                }
            }
            foreach (var ig in owner.groups)
            {
                ig.Resize();
            }
            if(isUser)
            {
                MainFormNeoX.GetForm().GetLayoutControl().RefreshItemTree(owner);
            }
        }
        /// <summary>
        /// Returns four lines: top edge, left edge, a bottom edge raised by lineWidth and a right
        /// edge moved left by lineWidth, so every stroke stays inside the rectangle. Example: x=10,
        /// y=20, endX=110, endY=70, width 2 gives top 10,20 to 110,20; left 10,20 to 10,70; bottom
        /// 10,68 to 110,68; right 108,20 to 108,70. Returns an empty list for null or a
        /// non-rectangle.
        /// </summary>
        public List<LineItem> MakeRecLines(LineItem rec)
        {
            var re = new List<LineItem>();
            if (rec == null || rec.item.lineItemType != LineItemType.Rectangle) return re;

            var line = new LineItem();
            line.owner = owner;
            line.item.id = owner.keys.GetItemKey(ItemType.Line);
            line.item.caption = owner.GetCaption(ItemType.Line);

            line.item.x = rec.item.x;
            line.item.y = rec.item.y;
            line.item.endX = rec.item.endX;
            line.item.endY = rec.item.y;
            line.item.lineItemType = LineItemType.Line;
            line.item.lineType = rec.item.lineType;
            line.item.lineWidth = rec.item.lineWidth;
            line.item.formulaPrintOut = rec.item.formulaPrintOut;
            line.formulaPrintString = rec.formulaPrintString;
            line.isFormulaPrintOut = rec.isFormulaPrintOut;
            re.Add(line);

            line = new LineItem();
            line.owner = owner;
            line.item.id = owner.keys.GetItemKey(ItemType.Line);
            line.item.caption = owner.GetCaption(ItemType.Line);

            line.item.x = rec.item.x;
            line.item.y = rec.item.y;
            line.item.endX = rec.item.x;
            line.item.endY = rec.item.endY;
            line.item.lineItemType = LineItemType.Line;
            line.item.lineType = rec.item.lineType;
            line.item.lineWidth = rec.item.lineWidth;
            line.item.formulaPrintOut = rec.item.formulaPrintOut;
            line.formulaPrintString = rec.formulaPrintString;
            line.isFormulaPrintOut = rec.isFormulaPrintOut;
            re.Add(line);

            line = new LineItem();
            line.owner = owner;
            line.item.id = owner.keys.GetItemKey(ItemType.Line);
            line.item.caption = owner.GetCaption(ItemType.Line);

            line.item.x = rec.item.x;
            line.item.y = (short)(rec.item.endY - rec.item.lineWidth);
            line.item.endX = rec.item.endX;
            line.item.endY = (short)(rec.item.endY - rec.item.lineWidth);
            line.item.lineItemType = LineItemType.Line;
            line.item.lineType = rec.item.lineType;
            line.item.lineWidth = rec.item.lineWidth;
            line.item.formulaPrintOut = rec.item.formulaPrintOut;
            line.formulaPrintString = rec.formulaPrintString;
            line.isFormulaPrintOut = rec.isFormulaPrintOut;
            re.Add(line);

            line = new LineItem();
            line.owner = owner;
            line.item.id = owner.keys.GetItemKey(ItemType.Line);
            line.item.caption = owner.GetCaption(ItemType.Line);

            line.item.x = (short)(rec.item.endX - rec.item.lineWidth);
            line.item.y = rec.item.y;
            line.item.endX = (short)(rec.item.endX - rec.item.lineWidth);
            line.item.endY = rec.item.endY;
            line.item.lineItemType = LineItemType.Line;
            line.item.lineType = rec.item.lineType;
            line.item.lineWidth = rec.item.lineWidth;
            line.item.formulaPrintOut = rec.item.formulaPrintOut;
            line.formulaPrintString = rec.formulaPrintString;
            line.isFormulaPrintOut = rec.isFormulaPrintOut;
            re.Add(line);
            // The formula print settings copied from the rectangle are cleared again on all four
            // lines before the owner re-checks its free formula data.
            foreach (var item in re)
            {
                item.formulaPrintString = "";
                item.item.formulaPrintOut = 0;
                item.isFormulaPrintOut = null;
                item.isFormulaPrintOutStatus = false;
            }
            owner.CheckFreeFormulaData();
            return re;
        }

        /// <summary>
        /// With a sorted list this is the lowest cut line. Returns 0 when the list is null or
        /// empty.
        /// </summary>
        public int GetLastCutLine()
        {
            if (cutLineLoc == null) return 0;
            if (cutLineLoc.Count > 0) return cutLineLoc[cutLineLoc.Count - 1];
            return 0;
        }
        /// <summary>
        /// Switches each active item between free and fixed height, then rebuilds the cells through
        /// ResetItemUpLink. Lines, images, preset numbers, counters, date-times with no source, QR,
        /// PDF417 and stacked RSS barcodes, vertical text and auto-font text are skipped. For the
        /// others, print lengths are adjusted: free mode sets 1000, and fixed mode sets the current
        /// printed character count.
        /// </summary>
        public void ResetItemFree(bool isFreeItem)
        {
            var activeItems = owner.GetActiveItems();
            var items = owner.items.ToList();
            foreach (var item in activeItems)
            {
                if (item is LineItem || item is ImageItem || item is PresetNoItem || item is CounterItem)
                {
                    continue;
                }
                if (item is DateTimeItem && item.IsDataSource(DataSource.None))
                {
                    continue;
                }
                if (item is BarcodeItem)
                {
                    var bi = item as BarcodeItem;
                    if (bi.IsQR() || bi.item.barType == BarcodeType.PDF417)
                    {
                        continue;
                    }
                    if (bi.item.barType == BarcodeType.RSS && 
                        (bi.item.rss.type == RssType.Rss14Stacked ||
                        bi.item.rss.type == RssType.Rss14StackedOmni || 
                        bi.item.rss.type == RssType.RssExpandedStacked))
                    {
                        continue;
                    }
                }
                if (item is TextItem && (((TextItem)item).isVerText || ((TextItem)item).item.autoFontId > 0))
                {
                    continue;
                }
                // The flag and isFixDataLength are set before the owner's permission check and the
                // reference check below. An item skipped by either check still keeps the new
                // flags, only its print length stays unchanged.
                item.isFreeItem = isFreeItem;
                if (isFreeItem)
                {
                    item.isFixDataLength = true;
                }
                else
                {
                    item.isFixDataLength = false;
                }
                if (!owner.EnableChangeFormulaAndComItemDataLen(item, DataCenter.GetET()))
                {
                    continue;
                }
                bool needContinue = false;
                // Searches all of the owner's items, not just the active ones, for any item that
                // refers to this one as link parent, as the first or next part of a combination,
                // or as an operand of a calculation. Such an item keeps its print length.
                foreach (var i in items)
                {
                    if (i.itemBase.link.parentItemKey == item.itemBase.id || 
                        i.itemBase.comProperty.firstItemKey == item.itemBase.id || 
                        i.itemBase.comProperty.nextItemKey == item.itemBase.id || 
                        i.itemBase.mathPro.firstItemKey == item.itemBase.id || 
                        i.itemBase.mathPro.secondItemKey == item.itemBase.id)
                    {
                        needContinue = true;
                        break;
                    }
                }
                if (needContinue)
                {
                    continue;
                }
                if (isFreeItem)
                {
                    if (item is TextItem)
                    {
                        if (item.IsDataSource(DataSource.Input))
                        {
                            bool isVarText = false;
                            // An input item that also uses a table source counts as variable text
                            // and keeps its length.
                            if (item.IsDataSource(DataSource.Table))
                            {
                                isVarText = true;
                            }
                            if (!isVarText)
                            {
                                // The input text length is changed only when the parent layout has
                                // no more than one child layout. Calculated text below is changed
                                // either way.
                                if (!owner.owner.HasMultiChildLayout())
                                {
                                    item.itemBase.printLen = 1000;
                                    item.itemBase.dataLen = item.itemBase.printLen;
                                }
                            }
                        }
                        if (item.IsDataSource(DataSource.Math))
                        {
                            item.itemBase.printLen = 1000;
                        }
                    }
                }
                else
                {
                    if (item is TextItem)
                    {
                        // The character count is taken once and truncated to short. It is applied
                        // to input text and to calculated text.
                        var len = (short)((TextItem)item).GetPrintCharCount(DataCenter.GetET(), false);
                        if (item.IsDataSource(DataSource.Input))
                        {
                            bool isVarText = false;
                            if (item.IsDataSource(DataSource.Table))
                            {
                                isVarText = true;
                            }
                            if (!isVarText)
                            {
                                if (!owner.owner.HasMultiChildLayout())
                                {
                                    item.itemBase.printLen = len;
                                    item.itemBase.dataLen = item.itemBase.printLen;
                                }
                            }
                        }
                        if (item.IsDataSource(DataSource.Math))
                        {
                            item.itemBase.printLen = len;
                        }
                    }
                }
            }
            ResetItemUpLink();
        }
        /// <summary>
        /// The reverse direction: copies each item cell's type onto its layout item's isFreeItem
        /// flag. Items with no cell are left alone. GetItem never returns group or cut line cells,
        /// so they are not involved.
        /// </summary>
        private void ResetItemFree()
        {
            var items = owner.items.ToList();
            foreach (var item in items)
            {
                var fc = GetItem(item.itemBase.id);
                if (fc == null)
                {
                    continue;
                }
                if (fc.type == FreeSizeItemType.FreeSizeItem)
                {
                    item.isFreeItem = true;
                }
                else
                {
                    item.isFreeItem = false;
                }
            }
        }
        /// <summary>
        /// Returns true when the group's vertical span reaches into the margin band around any cut
        /// line, which runs from cutLine minus the bottom margin to cutLine plus the top margin.
        /// Example: cut at 200, top margin 10, bottom 8 gives the band 192 to 210. An item spanning
        /// 205 to 215 meets both tests and returns true.
        /// </summary>
        public bool CheckPaintOutLabel(ItemGroup ig)
        {
            var pl = owner.GetLabel();
            // With the page turned 180 degrees, the top and bottom margins swap roles.
            int top = (int)(owner.printSetting.pageDir == PageDir.Dir180 ? pl.bottomMarginD : pl.topMarginD);
            int bottom = (int)(owner.printSetting.pageDir != PageDir.Dir180 ? pl.bottomMarginD : pl.topMarginD);
            var cutLines = new List<int>();
            cutLines.AddRange(cutLineLoc);
            if (ig.item != null)
            {
                var item = ig.item;
                if(item is LineItem)
                {
                    var line = item as LineItem;
                    // A horizontal line spans only its stroke width, and any other line spans from
                    // y to endY.
                    if(line.item.y==line.item.endY)
                    {
                        foreach (var cutLine in cutLines)
                        {
                            if (cutLine + top > line.item.y && cutLine - bottom < line.item.y + line.item.lineWidth) return true;
                        }
                    }
                    else
                    {
                        foreach (var cutLine in cutLines)
                        {
                            if (cutLine + top > line.item.y && cutLine - bottom < line.item.endY) return true;
                        }
                    }
                }
                else
                {
                    // An item whose caption equals this fixed string is never reported as crossing
                    // a cut line.
                    if (item.itemBase.caption == "___p_c___%")
                    {
                        return false;
                    }
                    foreach (var cutLine in cutLines)
                    {
                        if (cutLine + top > ig.y && cutLine - bottom < ig.y + ig.height) return true;
                    }
                }
            }
            else
            {
                foreach (var cutLine in cutLines)
                {
                    if (cutLine + top > ig.y && cutLine - bottom < ig.y + ig.height) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Prepares groups for free-size mode. Groups without an item are dropped and their keys
        /// released, and owner.groups becomes the flat list from GetAllGroup. Rectangles get a
        /// printed border and white fill. Every other item has its rotation reset to 0 and is
        /// re-measured. The loops run backwards so RemoveAt does not skip entries.
        /// </summary>
        public void ChangeToFreeSize()
        {
            var igs = owner.GetAllGroup();
            for (var ig = igs.Count - 1; ig >= 0; ig--)
            {
                if (igs[ig].item == null)
                {
                    owner.keys.RemoveItemGroupKey(igs[ig]);
                    igs.RemoveAt(ig);
                }
            }
            owner.groups = igs;
            for (var ig = igs.Count-1; ig >= 0; ig--)
            {
                var g = igs[ig];
                if (g.item is LineItem)
                {
                    var linen = g.item as LineItem;
                    if (linen.item.lineItemType == LineItemType.Rectangle)
                    {
                        linen.item.isNotPrintOutBorder = false;
                        linen.item.fillType = FillType.White;
                    }
                    continue;
                }
                g.item.itemBase.printProperty.rotate = ItemRotate.Rotate0;
                g.item.MakeSize(DataCenter.GetET());
                g.Resize();
            }
        }

        /// <summary>
        /// Moves between the two page directions by shifting by the difference between the top and
        /// bottom margins, with the sign flipped for 180 degrees. Cut lines move up by that amount,
        /// and top-level cells hanging from the top or from a cut line move down by it. Example:
        /// top 12, bottom 4 gives len 8; a cut line at 100 becomes 92 and an item below it at 5
        /// becomes 13.
        /// </summary>
        public void MoveItemByPageDir()
        {
            var pl = owner.GetLabel();
            var len = (int)(pl.topMarginD - pl.bottomMarginD);
            if(owner.printSetting.pageDir==PageDir.Dir180)
            {
                len = -len;
            }
            foreach (var fsitem in freeSize.items)
            {
                // Group members are skipped because their distances are measured from their group
                // cell, not from the page.
                if (fsitem.groupId != "") continue;
                if (fsitem.type == FreeSizeItemType.CutLine)
                {
                    fsitem.upDiscance -= (short)len;
                    continue;
                }
                var upLine = false;
                if (fsitem.upItem == "")
                {
                    upLine = true;
                }
                else
                {
                    foreach (var fsitem2 in freeSize.items) 
                    {
                        if (fsitem.upItem == fsitem2.id && fsitem2.type == FreeSizeItemType.CutLine)
                        {
                            upLine = true;
                            break;
                        }
                    }
                }
                if(!upLine)
                {
                    continue;
                }
                fsitem.upDiscance += (short)len;
            }
        }

        /// <summary>
        /// Returns false when any non-empty upItem or downLineId names no existing cell id. Because
        /// &amp;&amp; binds tighter than ||, either link dangling on its own is enough. Outside
        /// free-size mode it always returns true.
        /// </summary>
        public bool CheckEmptyLinkId()
        {
            if (!owner.header.isFreeSize) return true;
            List<string> ids = new List<string>();
            foreach (var fsitem in freeSize.items)
            {
                ids.Add(fsitem.id);
            }
            foreach (var fsitem in freeSize.items)
            {
                var upid = fsitem.upItem;
                var downid = fsitem.downLineId;
                if (upid != "" && !ids.Contains(upid) || downid != "" && !ids.Contains(downid))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Renames the item reference in every cell that points at oldId. Cell ids and the links
        /// between cells are unchanged.
        /// </summary>
        public void ChangeItemId(string oldId,string newId)
        {
            if (!owner.header.isFreeSize) return;
            foreach (var fc in freeSize.items)
            {
                if (fc.itemId == oldId)
                {
                    fc.itemId = newId;
                }
            }
        }

        /// <summary>
        /// Draws each cut line as a 6-wide light blue stroke centred on cl - 2, so it covers
        /// roughly cl - 5 to cl + 1 across the full width w. Values are used as given, with no
        /// scaling applied here. Without an explicit list it draws a copy of cutLineLoc.
        /// </summary>
        public void DrawClipBmpCutline(Graphics g, int w, List<int> cutLines = null)
        {
            var cutlinepen = new Pen(Brushes.LightBlue, 6);
            if (cutLines == null)
            {
                cutLines = new List<int>(cutLineLoc);
            }
            foreach (var cl in cutLines)
            {
                g.DrawLine(cutlinepen, 0, cl - 2, w, cl - 2);
            }
        }

        /// <summary>
        /// Flattens the pasted groups into their nested groups and drops those without an item,
        /// releasing their keys. Rotated items are reset to 0 degrees and resized, and rectangles
        /// get a printed border and white fill, matching what ChangeToFreeSize does. Returns the
        /// flat list.
        /// </summary>
        public List<ItemGroup> PasteGroup(List<ItemGroup> pasteGroups)
        {
            var re = new List<ItemGroup>();
            foreach (var g in pasteGroups)
            {
                re.AddRange(g.GetAllGroups().ToArray());
            }
            for (var ig = re.Count-1; ig >= 0; ig--)
            {
                if (re[ig].item == null)
                {
                    owner.keys.RemoveItemGroupKey(re[ig].id);
                    re.RemoveAt(ig);
                }
            }
            //非0度旋转的元素重设去掉其旋转属性
            for (var ig = re.Count - 1; ig >= 0; ig--)
            {
                if (re[ig].item.itemBase.printProperty.rotate != ItemRotate.Rotate0)
                {
                    re[ig].item.itemBase.printProperty.rotate = ItemRotate.Rotate0;
                    re[ig].Resize();
                }
            }
            for (var ig = re.Count - 1; ig >= 0; ig--)
            {
                var g = re[ig];
                if (g.item is LineItem)
                {
                    var linen = g.item as LineItem;
                    if (linen.item.lineItemType == LineItemType.Rectangle)
                    {
                        linen.item.isNotPrintOutBorder = false;
                        linen.item.fillType = FillType.White;
                        continue;
                    }
                }
            }
            return re;
        }
        /// <summary>
        /// Gets or creates the cell and stores the gap between a vertical line's end and the line
        /// it hangs down to.
        /// </summary>
        private neoXLayoutFreeSizeItem SetDownDistance(string id, int distance)
        {
            var re = GetItem(id);
            if (re == null)
            {
                re = new neoXLayoutFreeSizeItem();
                freeSize.items.Add(re);
                re.itemId = id;
                re.type = CreateAItemType(re);
                re.id = CreateAItemKey(re.type);
            }
            re.downLineDistance = (short)distance;
            return re;
        }
        /// <summary>
        /// A cell created here is always FixItem, unlike SetUpitem. MakeVLine may later turn it
        /// into a FreeSizeItem. upItem becomes the cell id of upId, or "" when upId is empty or has
        /// no cell, so calling it with "" clears the link.
        /// </summary>
        private neoXLayoutFreeSizeItem SetUpLineId(string id, string upId)
        {
            var re = GetItem(id);
            if (re == null)
            {
                re = new neoXLayoutFreeSizeItem();
                re.type = FreeSizeItemType.FixItem;
                freeSize.items.Add(re);
                re.itemId = id;
                re.id = CreateAItemKey(re.type);
            }
            re.upItem = LayoutIdToFreeId(upId);
            return re;
        }
        /// <summary>
        /// Same rule as SetUpLineId for the down link. MakeVLine calls it with "" first so a stale
        /// link from an earlier pass cannot survive.
        /// </summary>
        private neoXLayoutFreeSizeItem SetDownLineId(string id, string downId)
        {
            var re = GetItem(id);
            if (re == null)
            {
                re = new neoXLayoutFreeSizeItem();
                re.type = FreeSizeItemType.FixItem;
                freeSize.items.Add(re);
                re.itemId = id;
                re.id = CreateAItemKey(re.type);
            }
            re.downLineId = LayoutIdToFreeId(downId);
            return re;
        }
        private string GetUpLineId(string id)
        {
            var item = GetItem(id);
            if (item == null) return "";
            return FreeIdToLayoutId(item.upItem);
        }

        /// <summary>
        /// Creates a cell that is not tied to a layout item, which is how cut line and group cells
        /// are made, and appends it to the list. Only the type and id are set, and callers fill in
        /// the links.
        /// </summary>
        private neoXLayoutFreeSizeItem AddFreeSizeItem(FreeSizeItemType type)
        {
            var fitem = new neoXLayoutFreeSizeItem();
            fitem.type = type;
            fitem.id = CreateAItemKey(type);
            freeSize.items.Add(fitem);
            return fitem;
        }
        /// <summary>
        /// Removes only the first cell whose itemId matches and returns its cell id to the end of
        /// its pool. An unknown id changes nothing.
        /// </summary>
        private void RemoveFreeSizeItem(string id)
        {
            neoXLayoutFreeSizeItem removeItem = null;
            for (var i = 0; i < freeSize.items.Count; i++)
            {
                if (freeSize.items[i].itemId == id)
                {
                    removeItem = freeSize.items[i];
                    freeSize.items.RemoveAt(i);
                    break;
                }
            }
            if (removeItem == null) return;
            switch (removeItem.type)
            {
                case FreeSizeItemType.FreeSizeItem:
                    fIds.Add(removeItem.id);
                    break;
                case FreeSizeItemType.FixItem:
                    xIds.Add(removeItem.id);
                    break;
                case FreeSizeItemType.Group:
                    gIds.Add(removeItem.id);
                    break;
                case FreeSizeItemType.CutLine:
                    lIds.Add(removeItem.id);
                    break;
            }
        }
        /// <summary>
        /// Replaces every cell with a copy stripped of fields the saved form does not use. Cut
        /// lines and groups lose their down links and itemId, except that groups keep groupId. Item
        /// cells lose down links, except free line cells, because ResetVLine reads their down link
        /// and distance. Text boxes using the extended box record its current height. At least one
        /// CutLine cell is guaranteed.
        /// </summary>
        public void PrepareWrite()
        {
            var tmpList = new List<neoXLayoutFreeSizeItem>();
            foreach (var fsitem in freeSize.items)
            {
                var newItem = fsitem.Copy();
                if (newItem.type == FreeSizeItemType.CutLine)//清除切断线的相关
                {
                    newItem.downLineDistance = 0;
                    newItem.downLineId = "";
                    newItem.groupId = "";
                    newItem.itemId = "";//纯切断线在写入时不需要元素对应
                }
                if (newItem.type == FreeSizeItemType.FixItem)
                {
                    // Down links are cleared only when the layout item still exists.
                    var item = owner.items[newItem.itemId];
                    if (item != null)
                    {
                        newItem.downLineDistance = 0;
                        newItem.downLineId = "";
                    }
                }
                if (newItem.type == FreeSizeItemType.FreeSizeItem)
                {
                    var item = owner.items[newItem.itemId];
                    if (item != null)
                    {
                        if (item is LineItem)//线的高度为线的高度需要存下来
                        {
                        }
                        else
                        {
                            newItem.downLineDistance = 0;
                            newItem.downLineId = "";
                        }
                    }
                }
                if (newItem.type == FreeSizeItemType.Group)
                {
                    newItem.downLineId = "";
                    newItem.downLineDistance = 0;
                    newItem.itemId = "";//成组则成组需要用到groupId,这里清除itemId
                }
                tmpList.Add(newItem);
            }
            foreach (var fsitem in tmpList)
            {
                if (fsitem.type == FreeSizeItemType.FreeSizeItem && fsitem.isUseTextBoxEx)
                {
                    var item = owner.items[fsitem.itemId];
                    if (item != null)
                    {
                        var textitem = item as TextItem;
                        if (textitem != null)
                        {
                            fsitem.height = textitem.item.textBox.height;
                        }
                    }
                }
            }
            // Clears and refills the same list object, so anything holding freeSize.items sees the
            // new cells.
            freeSize.items.Clear();
            freeSize.items.AddRange(tmpList);
            var exCutLine = false;
            freeSize.items.ForEach(it => {
                if (it.type == FreeSizeItemType.CutLine)
                {
                    exCutLine = true;
                }
            });
            if(!exCutLine)
            {
                // Reading the last entry needs a non-empty cutLineLoc, otherwise it throws. The
                // constructor and MoveCutLineItem keep at least one entry.
                var cutLoc = cutLineLoc[cutLineLoc.Count - 1];
                var it = new neoXLayoutFreeSizeItem();
                it.type = FreeSizeItemType.CutLine;
                it.id = CreateAItemKey(it.type);
                it.upItem = "";
                it.upDiscance = (short)cutLoc;
                it.downLineDistance = 0;
                it.downLineId = "";
                it.groupId = "";
                it.itemId = "";
                it.height = 0;
                it.isUseTextBoxEx = false;
                freeSize.items.Add(it);
            }
        }
        /// <summary>
        /// Run after the cell list has been loaded. Copies each cell's type onto its item's
        /// isFreeItem flag (only FreeSizeItem and FixItem change it) and copies isUseTextBoxEx onto
        /// isUseTextBoxExFree. The cells are then replaced by copies. InitIds before ResetIds
        /// leaves the pools holding exactly the ids not used by loaded cells.
        /// </summary>
        public void AfterRead()
        {
            var tmpItems = new List<neoXLayoutFreeSizeItem>(freeSize.items.ToArray());
            freeSize.items.Clear();
            InitIds();
            foreach (var item in tmpItems)
            {
                var item2 = item;
                var item3 = owner.items[item.itemId];
                if (item3 != null)
                {
                    if (item.type == FreeSizeItemType.FreeSizeItem)
                    {
                        item3.isFreeItem = true;
                    }
                    else if (item.type == FreeSizeItemType.FixItem)
                    {
                        item3.isFreeItem = false;
                    }
                    if (item.isUseTextBoxEx)
                    {
                        item3.isUseTextBoxExFree = true;
                    }
                    else
                    {
                        item3.isUseTextBoxExFree = false;
                    }
                }
                var item4 = item.Copy();
                freeSize.items.Add(item4);
            }
            ResetIds();
        }

        /// <summary>
        /// Adjusts cutLineLoc to the current items. Each cut line that passes through a visible
        /// item is pushed down to that item's bottom, repeating until no item spans it. The last
        /// line is kept below the lowest item plus a margin, and neighbours too close together are
        /// merged. Example: a cut at 100 with an item spanning 90 to 120 moves to 120; if another
        /// item spans 115 to 140 the next pass moves it to 140.
        /// </summary>
        private void MoveCutLineItem()
        {
            var igs = owner.GetAllGroup();
            var items = owner.items.ToList();
            var pl = owner.GetLabel();
            //将切断线下的元素上移
            for (int i = 0; i < cutLineLoc.Count; i++)
            {
                var isOk = true;
                var fuckTop = cutLineLoc[i];
                while (isOk)
                {
                    isOk = false;
                    foreach (var item in items)
                    {
                        ItemGroup ig = null;
                        foreach (var g in igs)
                        {
                            if (g.item != null && g.item.itemBase.id == item.itemBase.id)
                            {
                                ig = g;
                                break;
                            }
                        }
                        if (ig == null) continue;
                        // Items whose group lies right of the label, fully left of it, above the
                        // top, or hidden from layout do not hold a cut line back.
                        if (ig.x >= pl.widthD) continue;
                        if (ig.x + ig.width <= 0) continue;
                        if (ig.y < 0) continue;
                        if (item.IsHideInLayout()) continue;//纯检查逻辑隐藏的会被处理了，(精确位置元素的Y时隐时显会移动)
                        var itemTop = ig.y;
                        var itemHeight = ig.height;
                        // The span is half-open, so a cut line exactly at an item's bottom stays
                        // where it is.
                        if (fuckTop >= itemTop && fuckTop < itemTop + itemHeight)
                        {
                            isOk = true;
                            // A pushed cut line never goes below the layout height.
                            if (itemTop + itemHeight <= owner.GetHeightD())
                            {
                                cutLineLoc[i] = itemTop + itemHeight;
                            }
                            else
                            {
                                cutLineLoc[i] = (int)owner.GetHeightD();
                            }
                            fuckTop = itemTop + itemHeight;
                        }
                    }
                }
            }
            // Guarantees at least one cut line for the steps below and for later readers.
            if (cutLineLoc.Count <= 0)
            {
                cutLineLoc.Add(118);
            }
            //根据最下方的物体重设底线坐标
            var maxBottom = -100000;
            foreach (var item in items)
            {
                ItemGroup ig = null;
                foreach (var g in igs)
                {
                    if (g.item != null && g.item.itemBase.id == item.itemBase.id)
                    {
                        ig = g;
                        break;
                    }
                }
                if (ig == null) continue;
                if (ig.x >= pl.widthD) continue;
                if (ig.x + ig.width <= 0) continue;
                if (ig.y < 0) continue;
                if (item.IsHideInLayout()) continue;//纯检查逻辑隐藏的会被处理了，(精确位置元素的Y时隐时显会移动)
                var itemTop = ig.y;
                var itemHeight = ig.height;
                if (maxBottom < itemTop + itemHeight)
                {
                    maxBottom = itemTop + itemHeight;
                }
            }
            cutLineLoc.Sort();
            // Only the last cut line is pushed, and only when it sits above the lowest item
            // bottom. With no visible items, maxBottom stays -100000 and nothing moves.
            if (cutLineLoc[cutLineLoc.Count - 1] < maxBottom && maxBottom >= 0)
            {
                // The margin is the bottom margin only for page direction Dir0. Every other
                // direction uses the top margin.
                var margin = (owner.printSetting.pageDir == PageDir.Dir0) ? pl.bottomMarginD : pl.topMarginD;
                // Prefers bottom plus margin, then the bottom alone if the margin does not fit,
                // and finally the layout height.
                if (maxBottom + margin <= owner.GetHeightD())
                {
                    cutLineLoc[cutLineLoc.Count - 1] = (int)(maxBottom + margin);
                }
                else if (maxBottom <= owner.GetHeightD())
                {
                    cutLineLoc[cutLineLoc.Count - 1] = maxBottom;
                }
                else
                {
                    cutLineLoc[cutLineLoc.Count - 1] = (int)owner.GetHeightD();
                }
            }
            cutLineLoc.Sort();
            for (var i = cutLineLoc.Count - 1; i >= 1;i--)
            {
                if(cutLineLoc[i] - cutLineLoc[i-1] < pl.topMarginD + pl.bottomMarginD)
                {
                    cutLineLoc[i - 1] = (int)((cutLineLoc[i] + cutLineLoc[i - 1])/2f);
                    cutLineLoc.RemoveAt(i);
                    i--;
                }
            }
        }
        /// <summary>
        /// Public entry that rebuilds the cells against the owner's current label.
        /// </summary>
        public void ResetItemUpLink()
        {
            ResetItemUpLink(owner.GetLabel(), true);
        }
        /// <summary>
        /// 重设面对象间的连结关系
        /// </summary>
        private void ResetItemUpLink(PartnerLabel label, bool refresh)
        {
            // Rebuilding happens only for free-size layouts and only while editing.
            if (!owner.header.isFreeSize) return;
            if (!isEdit) return;
            // The order matters: rectangles become lines first, so only line items take part
            // below. Cut lines are then moved clear of items before rows are formed, and the cell
            // list and pools are reset so every cell is recreated from scratch.
            RecToLine();
            resetUpItems.Clear();
            MoveCutLineItem();
            label.GetLabelDot(0);
            ResetFreeSizeItem();
            var items = owner.items.ToList();
            
            
            var showItems = new List<LayoutItemBase>();
            // Skips items that start right of the label, start above the top or end left of it. It
            // also skips vertical, slanted and non-line line items (MakeVLine and the line loop
            // below link them), print-hidden items and items hidden from layout. Formula-print
            // items are marked before the hidden-in-layout test.
            foreach (var item in items)
            {
                if (item.itemBase.x > label.widthD) continue;
                if (item.itemBase.y < 0) continue;
                if (item.itemBase.x + item.width < 0) continue;
                if (item is LineItem)
                {
                    var line = item as LineItem;
                    if (line.item.lineItemType != LineItemType.Line || line.item.y != line.item.endY)
                    {
                        continue;
                    }
                }
                if (item.itemBase.printProperty.isHidden)
                {
                    continue;
                }
                if (item.itemBase.formulaPrintOut > 0)
                {
                    item.isFormulaPrintOutStatus = true;
                }
                //某些特定情况下的隐藏从布局自由的计算中排除
                if (item.IsHideInLayout())
                {
                    continue;
                }
                //按y的坐标序，处理
                if (showItems.Count <= 0)
                {
                    showItems.Add(item);
                }
                else
                {
                    // Insertion sort by displayed bottom: scanning backwards, the item goes after
                    // the first entry with a smaller bottom, or at the front. Example: bottoms 30,
                    // 50 and a new item with bottom 40 insert at 1, giving 30, 40, 50. A new
                    // bottom of 20 is inserted at 0. Equal bottoms go before the existing one.
                    for (var i = showItems.Count - 1; i >= 0; i--)
                    {
                        int itemTop;
                        int itemBottom;
                        item.GetShowCoordinate(out itemTop,out itemBottom);

                        int checkTop;
                        int checkBottom;
                        showItems[i].GetShowCoordinate(out checkTop, out checkBottom);
                        if (itemBottom > checkBottom)
                        {
                            showItems.Insert(i + 1, item);
                            break;
                        }
                        if (i == 0)
                        {
                            showItems.Insert(0, item);
                        }
                    }
                }
            }
            var igs = owner.groups;
            var ys = new Dictionary<string, int>();
            var hs = new Dictionary<string, int>();
            // Records each shown item's top and height from its group. Horizontal lines use their
            // stroke width, because their group box is taller than the line itself.
            for (var i = 0; i < showItems.Count; i++)
            {
                var item = showItems[i];
                foreach (var ig in igs)
                {
                    if (ig.item != null)
                    {
                        if (ig.item.itemBase.id == item.itemBase.id)
                        {
                            int itemLeft = ig.x;
                            int itemTop = ig.y;
                            int itemWidth = ig.width;
                            int itemHeight = ig.height;
                            //处理横线的高度时，使用线的本身的高度而不是id对应的group的高度
                            if (item is LineItem)
                            {
                                var line = item as LineItem;
                                if (line.item.y == line.item.endY)
                                {
                                    itemHeight = line.item.lineWidth;
                                }
                            }
                            ys[item.itemBase.id] = itemTop;
                            hs[item.itemBase.id] = itemHeight;
                            break;
                        }
                    }
                }
            }
            var cutLines = new List<int>();
            cutLines.AddRange(cutLineLoc.ToArray());
            //沿y轴重要性排序，重要性有控制重要区域的按这个排序，将其它的按重要的排开
            var rows = new List<List<string>>();
            var rowTops = new List<int>();
            var rowBottoms = new List<int>();
            // Builds rows: an item not yet in a row starts one, and every later item whose span
            // overlaps this item's span joins it and widens the row's top and bottom. Touching
            // edges count as overlap. Example: A 0 to 20, B 15 to 40, C 35 to 50. B joins A's row,
            // and when B is processed C overlaps B and joins too, so chains of overlaps form one
            // row.
            for (var i = 0; i < showItems.Count; i++)
            {
                var id = showItems[i].itemBase.id;
                var itemY = ys[id];
                var itemH = hs[id];
                var rowItems = 0;
                List<string> aRow = null;
                foreach (var row in rows)
                {
                    if (row.Contains(id))
                    {
                        aRow = row;
                        rowItems = rows.IndexOf(row);
                        break;
                    }
                }
                if (aRow == null)
                {
                    aRow = new List<string>();
                    aRow.Add(id);
                    rows.Add(aRow);
                    rowItems = rows.Count - 1;
                    rowTops.Add(itemY);
                    rowBottoms.Add(itemY + itemH);
                }
                for (var j = i + 1; j < showItems.Count; j++)
                {
                    var id2 = showItems[j].itemBase.id;
                    int checkX = ys[id2];
                    var checkH = hs[id2];
                    //在行框架内，包含的，或者在开始结束线内
                    var inCheck = ((itemY >= checkX && itemY <= checkX + checkH) ||
                        (itemY + itemH >= checkX && itemY + itemH <= checkX + checkH)
                        || (itemY <= checkX && itemY + itemH >= checkX + checkH));
                    if (inCheck)
                    {
                        if (!aRow.Contains(id2))
                        {
                            aRow.Add(id2);
                            if (checkX < rowTops[rowItems])
                            {
                                rowTops[rowItems] = checkX;
                            }
                            if (checkX + checkH > rowBottoms[rowItems])
                            {
                                rowBottoms[rowItems] = checkX + checkH;
                            }
                        }
                    }
                }
            }

            // Inserts an empty row for each cut line, after the last row whose bottom is at or
            // above the cut line, or at the front. Its top and bottom both equal the cut line.
            // Example: row bottoms 20 and 50 with a cut at 30 put the empty row between them.
            cutLines.Sort();
            foreach (var cutLine in cutLines)
            {
                for (var i = rows.Count - 1; i >= 0; i--)
                {
                    if (rowBottoms[i] <= cutLine)
                    {
                        rows.Insert(i + 1, new List<string>()); 
                        rowTops.Insert(i + 1, cutLine);
                        rowBottoms.Insert(i + 1, cutLine); 
                        break;
                    }
                    if (i == 0)
                    {
                        rows.Insert(0, new List<string>());
                        rowTops.Insert(0, cutLine);
                        rowBottoms.Insert(0, cutLine); 
                    }
                }
            }
            //将物体按行分
            var isReferenced = false;
            // Walks adjacent row pairs. The first row is anchored to the page top, and each
            // following row is linked to the cell of the row above it. A one-item row becomes an
            // item cell, an empty row becomes a CutLine cell, and several items become a Group
            // cell with member cells. With a single row the body never runs, and PrepareWrite at
            // the end still supplies a cut line cell.
            for (var i = 0; i < rows.Count-1; i++)
            {
                var row = rows[i];
                var st = rowTops[i];
                var sb = rowBottoms[i];
                var topUpLine = "";
                //生成切断线
                if (i == 0)
                {
                    if (row.Count == 1)
                    {
                        var id = row[0];
                        var top = rowTops[i];
                        var upd = SetUpitem(id);
                        // SetUpitem and SetUpdistance act on the same cell, so the first row's
                        // item gets its absolute top as the distance.
                        SetUpdistance(id, top);
                        SetFreeSizeItemHeight(upd, id, hs);
                    }
                    else if (row.Count <= 0)
                    {
                        var clItem = AddFreeSizeItem(FreeSizeItemType.CutLine);
                        clItem.upItem = "";
                        clItem.upDiscance = (short)rowTops[i];
                    }
                    else
                    {
                        var gpitem = AddFreeSizeItem(FreeSizeItemType.Group);
                        gpitem.upItem = "";
                        gpitem.upDiscance = (short)rowTops[i];
                        foreach (var id in row)
                        {
                            var y = ys[id];
                            var upd = SetUpitem(id);
                            upd.groupId = gpitem.id;
                            upd.upItem = gpitem.id;
                            // Member distances are measured from the row top, so each member keeps
                            // its position inside the group.
                            SetUpdistance(id, y - rowTops[i]);
                            SetFreeSizeItemHeight(upd, id, hs);
                        }
                    }
                }
                //设置底层id
                //设置插入下一行的cutline id
                if (row.Count <= 0)
                {
                    // For an empty row, the cut line cell created most recently is this row's cut
                    // line, and it becomes the anchor for the next row.
                    for (var j = freeSize.items.Count - 1; j >= 0; j--)
                    {
                        if (freeSize.items[j].type == FreeSizeItemType.CutLine)
                        {
                            topUpLine = freeSize.items[j].id;
                            break;
                        }
                    }
                }
                else if (row.Count > 0)
                {
                    // This item's cell already exists, created either by the first-row branch or
                    // as the next row of the previous pass. A grouped item passes its Group cell
                    // on as the anchor.
                    var itItem = GetItem(row[0]);
                    if (itItem.groupId != "")
                    {
                        itItem = GetGroupItem(row[0]);
                    }
                    topUpLine = itItem.id;
                }
                
                //处理下一行
                row = rows[i + 1];
                if (row.Count == 1)
                {
                    var id = row[0];
                    var top = rowTops[i + 1];
                    var upd = SetUpitem(id);
                    upd.upItem = topUpLine;
                    // The distance is the gap from this row's bottom to the next row's top.
                    // Example: a row spanning 10 to 40 followed by a row at 55 stores 15. Cut line
                    // rows have top equal to bottom, so gaps are measured from the line itself.
                    SetUpdistance(id, top - sb);
                    SetFreeSizeItemHeight(upd, id, hs);
                }
                else if (row.Count <= 0)
                {
                    var itItem = AddFreeSizeItem(FreeSizeItemType.CutLine);
                    itItem.upItem = topUpLine;
                    itItem.upDiscance = (short)(rowTops[i + 1] - sb);
                }
                else if (row.Count > 1)
                {
                    var gpitem = AddFreeSizeItem(FreeSizeItemType.Group);
                    gpitem.upItem = topUpLine;
                    gpitem.upDiscance = (short)(rowTops[i + 1] - sb);
                    foreach (var id in row)
                    {
                        int y = ys[id];
                        var upd = SetUpitem(id);
                        upd.groupId = gpitem.id;
                        upd.upItem = gpitem.id;
                        SetUpdistance(id, y - rowTops[i + 1]);
                        SetFreeSizeItemHeight(upd, id, hs);
                    }
                }
            }
            // Horizontal tolerance added to both sides of other items when testing whether they
            // lie above a vertical or slanted line.
            const int clRange = 3;//切断线连结的宽度，每边是2个倍线宽。
            // Links each non-horizontal line to what lies nearest above its top t. Among other
            // items whose widened horizontal extent overlaps the line's x range and whose bottom
            // lies above t, the largest bottom wins. topd starts at 0, so bottoms at or above 0
            // never win.
            foreach (var item in items)
            {
                var line = item as LineItem;
                if (line == null) continue;
                if (line.item.y == line.item.endY) continue;
                var t = Math.Min((int)line.item.y, (int)line.item.endY);
                var l = Math.Min((int)line.item.x, (int)line.item.endX);
                var r = Math.Max((int)line.item.x, (int)line.item.endX);
                var topd = 0;
                var tops = "";
                var topt = 0;
                foreach (var item2 in items)
                {
                    if (item2.itemBase.id == item.itemBase.id) continue;
                    var itemt = 0;
                    var iteml = 0;
                    var itemr = 0;

                    if (item2 is LineItem)
                    {
                        var line2 = item2 as LineItem;
                        if (line2.item.y == line2.item.endY)
                        {
                            // For a horizontal line the bottom is its y. For other lines it is y
                            // plus their vertical extent, and for other items it is top plus
                            // height.
                            itemt = (int)line2.item.y;
                        }
                        else
                        {
                            var rh = Math.Abs(line2.item.y - line2.item.endY);
                            itemt = (int)line2.item.y + rh;
                        }
                        iteml = Math.Min((int)line2.item.x, (int)line2.item.endX);
                        itemr = Math.Max((int)line2.item.x, (int)line2.item.endX);
                    }
                    else
                    {
                        itemt = item2.itemBase.y + item2.height;
                        iteml = item2.itemBase.x;
                        itemr = item2.itemBase.x + item2.width;
                    }
                    iteml = iteml - clRange;
                    itemr = itemr + clRange;
                    var checkx = false;
                    if ((l >= iteml && l <= itemr) || (r >= iteml && r <= itemr)
                        || (l <= iteml && r >= itemr))
                    {
                        checkx = true;
                    }
                    if (checkx)
                    {
                        if (itemt < t)
                        {
                            if (topd < itemt)
                            {
                                topd = itemt;
                                tops = item2.itemBase.id;
                                topt = itemt;
                            }
                        }
                    }
                }
                //和最近的横分割线比较，取和高度比较近的那边
                var topUpCutLineId = "";
                // A cut line between the chosen bottom and the line's top takes precedence over
                // the item. The first matching entry is mapped to the CutLine cell with the same
                // index and becomes the anchor. With no item found, topt is 0, so any cut line
                // above t qualifies.
                for (var i = 0; i < cutLineLoc.Count; i++)
                {
                    if (cutLineLoc[i] >= topt && cutLineLoc[i] <= t)
                    {
                        int indexti = -1;
                        foreach (var fitem in freeSize.items)
                        {
                            if (fitem.type == FreeSizeItemType.CutLine)
                            {
                                indexti++;
                                if (indexti == i)
                                {
                                    topUpCutLineId = fitem.id;
                                    break;
                                }
                            }
                        }
                        tops = "";
                        topt = cutLineLoc[i];
                        break;
                    }
                }
                //设置自己的在那个下线
                if (tops != "")
                {
                    // When the item above has no cell, for example because it was filtered out of
                    // the rows, no link or distance is set here.
                    var upitem = GetItem(tops);
                    if (upitem != null)
                    {
                        SetUpLineId(line.itemBase.id, tops);
                        SetUpdistance(line.itemBase.id, t - topt);
                    }
                }
                else if (topUpCutLineId != "")
                {
                    // Cut line cells cannot be reached through a layout item id, so the link is
                    // cleared through SetUpLineId and then set directly to the cut line cell id.
                    var fitem = SetUpLineId(line.item.id, "");
                    fitem.upItem = topUpCutLineId;
                    fitem.upDiscance = (short)(t - topt);
                }
                else
                {
                    // With nothing above, the distance is the absolute top.
                    var fitem = SetUpLineId(line.item.id, "");
                    fitem.upDiscance = (short)(t);
                }
            }


            //设置竖线，变成式样。并设置对应的联结。
            MakeVLine();
            // Runs after MakeVLine so any line cells it turned into FreeSizeItem are reflected in
            // the items' flags.
            ResetItemFree();
            // An empty layout keeps no cells and a single cut line at the previous last position,
            // but never above 11.
            if (owner.items.Count <= 0)
            {
                ResetFreeSizeItem();
                var cl = 0;
                if (cutLineLoc.Count > 0)
                    cl = cutLineLoc[cutLineLoc.Count - 1];
                cutLineLoc.Clear();
                cl = cl > 11 ? cl : 11;
                cutLineLoc.Add(cl);
            }
            // Copies the items' text box flag into the cells before PrepareWrite, which reads it
            // to store the text box heights.
            foreach (var fsItem in freeSize.items)
            {
                var item = owner.items[fsItem.itemId];
                if (item != null)
                {
                    fsItem.isUseTextBoxEx = item.isUseTextBoxExFree;
                }
            }
            PrepareWrite();
        }
        /// <summary>
        /// Sets a cell's stored height. A line stores its stroke: its width when horizontal, the
        /// vertical distance between its ends otherwise. A non-line FreeSizeItem stores 0 because
        /// its height comes from content. A FixItem stores its measured height from hs, or 0
        /// without one. It returns early when owner is null, the id is unknown, or the cell belongs
        /// to another item.
        /// </summary>
        private void SetFreeSizeItemHeight(neoXLayoutFreeSizeItem fc, string id, Dictionary<string, int> hs)
        {
            if (owner == null) return;
            // The cache is built only when empty, so it holds the items as they were on the first
            // call after ResetItemUpLink cleared it.
            if (resetUpItems.Count <= 0)
            {
                var tmpItems = owner.items.ToList();
                foreach (var tmpItem in tmpItems)
                {
                    resetUpItems[tmpItem.itemBase.id] = tmpItem;
                }
            }
            if (!resetUpItems.ContainsKey(id)) return;
            if (fc == null)
            {
                fc = GetItem(id) as neoXLayoutFreeSizeItem;
            }
            if (fc.itemId != id) return;
            var item = resetUpItems[id];
            if (item is LineItem)
            {
                var line = item as LineItem;
                // Line items that are not plain lines leave the height unchanged.
                if (line.item.lineItemType == LineItemType.Line)
                {
                    if (line.item.y == line.item.endY)
                    {
                        fc.height = (short)line.item.lineWidth;
                    }
                    else
                    {
                        fc.height = (short)Math.Abs(line.item.y - line.item.endY);
                    }
                }
            }
            else
            {
                if (fc.type == FreeSizeItemType.FreeSizeItem) 
                {
                    fc.height = 0;
                }
                else if (fc.type == FreeSizeItemType.FixItem)
                {
                    if (hs == null || !hs.ContainsKey(id))
                    {
                        fc.height = 0;
                    }
                    else
                    {
                        fc.height = (short)hs[id];
                    }
                }else
                {
                    fc.height = 0;
                }
            }
        }
        /// <summary>
        /// 清空格子并重置编号
        /// </summary>
        private void ResetFreeSizeItem()
        {
            // Resetting the pools together with clearing the list keeps every id available again
            // for the rebuild.
            InitIds();
            freeSize.items.Clear();
        }
        /// <summary>
        /// Converts the visible panel height into layout units: the absolute value of (panelHeight
        /// - rulerZeroY - 26) divided by the zoom factor, and never less than tmpLabelHeight.
        /// Example: panel 626, ruler zero 100, zoom 200 percent gives 500 / 2 = 250.
        /// </summary>
        public uint GetViewHeight(int rulerZeroX, int rulerZeroY, int panelHeight)
        {
            uint re = 0;
            re = (uint)Math.Abs((panelHeight - rulerZeroY - 26) / (owner.vop.scalePercent / 100f));
            return Math.Max(tmpLabelHeight, re);
        }
        /// <summary>
        /// Only for free-size layouts under 800 in height. When the scrollbar is already at its
        /// bottom and the wheel delta m is negative, tmpLabelHeight ends up as the value from
        /// GetHeightD and the scroll value is pinned to max minus large change, passed back through
        /// the ref parameter.
        /// </summary>
        public void AppendLayoutHeight(int rulerZeroX, int rulerZeroY,
            int panelHeight, int m, ref int vscrollValue, int vscrollMax, int vscrollLargeChange)
        {
            if (!owner.header.isFreeSize) return;
            if (owner.GetHeightF() >= 800) return;
            if (vscrollValue >= (vscrollMax - vscrollLargeChange) && m < 0)
            {
                tmpLabelHeight = GetViewHeight(rulerZeroX, rulerZeroY, panelHeight) + (uint)Math.Abs(m);
                tmpLabelHeight = (uint)owner.GetHeightD();
                vscrollValue = (vscrollMax - vscrollLargeChange);
            }

        }
        /// <summary>
        /// Stretches each vertical or slanted plain line that has a down link to a horizontal line,
        /// so it ends at that line's y minus the stored down distance, and then resizes its group.
        /// Example: the target at 200 with distance 3 gives endY 197. If y is 196 the length would
        /// be under 2, so endY becomes 198. Lines whose target is missing or not horizontal are
        /// skipped without resizing.
        /// </summary>
        public void ResetVLine()
        {
            if (!owner.header.isFreeSize) return;
            foreach (var item in owner.groups)
            {
                if (item.item is LineItem)
                {
                    var line = item.item as LineItem;
                    if (line.item.lineItemType != LineItemType.Line)
                    {
                        continue;
                    }
                    if (line.item.y == line.item.endY)
                    {
                        continue;
                    }
                    if (GetDownLineId(line.item.id) != null)
                    {
                        var itemDl = owner.items[GetDownLineId(line.item.id)];
                        if (itemDl == null) continue;
                        var downLine = itemDl as LineItem;
                        if (downLine.item.lineItemType != LineItemType.Line)
                        {
                            continue;
                        }
                        if (downLine.item.y != downLine.item.endY)
                        {
                            continue;
                        }
                        line.item.endY = (short)(downLine.item.y - GetItem(line.item.id).downLineDistance);
                        if (Math.Abs(line.item.y - line.item.endY) < 2)
                        {
                            line.item.endY = (short)(line.item.y + 2);
                        }
                    }
                    item.Resize();
                }
            }
        }

        /// <summary>
        /// 制作竖分割线
        /// </summary>
        private void MakeVLine()
        {
            // Builds the links for vertical lines. Each one is normalised so y is its upper end,
            // then tested against every horizontal line. Its top may meet a horizontal line's
            // lower edge (up link) and its bottom that line's y (down link), within the larger
            // stroke width and with x inside the horizontal span widened by its own width. A line
            // with a down link becomes a stretching FreeSizeItem.
            if (!owner.header.isFreeSize) return;
            var items = owner.items.ToList();
            foreach (var item in items)
            {
                var line = item as LineItem;
                if (line == null) continue;
                if (line.item.lineItemType != LineItemType.Line) continue;
                if (line.item.x != line.item.endX) continue;
                SetDownLineId(line.item.id, "");
                var t = Math.Min((int)line.item.y, (int)line.item.endY);
                var b = Math.Max((int)line.item.y, (int)line.item.endY);
                line.item.y = (short)t;//确保y是小的那个
                line.item.endY = (short)b;
                foreach (var item2 in items)
                {
                    var line2 = item2 as LineItem;
                    if (line2 == null) continue;
                    if (line2.item.id == line.item.id) continue;
                    if (line2.item.lineItemType != LineItemType.Line) continue;
                    if (line2.item.y != line2.item.endY) continue;
                    if(MainUISetting.isLinkLine)
                    {
                        // When linked lines are enabled, both tests apply regardless of direction,
                        // the up distance is 0 and no down distance is stored. Example: a vertical
                        // line from 40 to 100 of width 1 and a horizontal line at 38 of width 2
                        // spanning 0 to 200 give (40 - 38) - 2 = 0, so the lines are linked.
                        if (Math.Abs((line.item.y - line2.item.y) - line2.item.lineWidth) <= Math.Max(line.item.lineWidth, line2.item.lineWidth)
                        && line.item.x >= Math.Min((int)line2.item.x, (int)line2.item.endX) - line.item.lineWidth
                        && line.item.x <= Math.Max((int)line2.item.x, (int)line2.item.endX) + line.item.lineWidth)
                        {
                            SetUpLineId(line.item.id, line2.item.id);
                            SetUpdistance(line.item.id, 0);
                        }
                        if (Math.Abs(line2.item.y - line.item.endY) <= Math.Max(line.item.lineWidth, line2.item.lineWidth)
                        && line.item.x >= Math.Min((int)line2.item.x, (int)line2.item.endX) - line.item.lineWidth
                        && line.item.x <= Math.Max((int)line2.item.x, (int)line2.item.endX) + line.item.lineWidth)
                        {
                            SetDownLineId(line.item.id, line2.item.id);
                        }
                    }
                    else
                    {
                        // Otherwise only a horizontal line fully above can be the up link and only
                        // one at or below the end can be the down link, and the actual gaps are
                        // stored as distances.
                        if(line.item.y >= line2.item.y + line2.item.lineWidth)
                        {
                            if (Math.Abs((line.item.y - line2.item.y) - line2.item.lineWidth) <= Math.Max(line.item.lineWidth, line2.item.lineWidth)
                                && line.item.x >= Math.Min((int)line2.item.x, (int)line2.item.endX) - line.item.lineWidth
                                && line.item.x <= Math.Max((int)line2.item.x, (int)line2.item.endX) + line.item.lineWidth)
                            {
                                SetUpLineId(line.item.id, line2.item.id);
                                SetUpdistance(line.item.id, line.item.y - line2.item.y - line2.item.lineWidth);
                            }
                        }
                        if(line2.item.y >= line.item.endY)
                        {
                            if (Math.Abs(line2.item.y - line.item.endY) <= Math.Max(line.item.lineWidth, line2.item.lineWidth)
                                && line.item.x >= Math.Min((int)line2.item.x, (int)line2.item.endX) - line.item.lineWidth
                                && line.item.x <= Math.Max((int)line2.item.x, (int)line2.item.endX) + line.item.lineWidth)
                            {
                                SetDownLineId(line.item.id, line2.item.id);
                                SetDownDistance(line.item.id, line2.item.y - line.item.endY);
                            }
                        }
                    }
                }
                // The cell exists because SetDownLineId above created it if needed.
                var fline = GetItem(line.item.id);
                if(fline.downLineId!="")
                {
                    fline.type = FreeSizeItemType.FreeSizeItem;
                    // The cell's old id goes back to the fixed pool, and a new id is drawn from
                    // the free pool to match the new type.
                    xIds.Add(fline.id);//原号在X区
                    fline.id = CreateAItemKey(FreeSizeItemType.FreeSizeItem);
                }
                else
                {
                    SetFreeSizeItemHeight(fline, line.item.id, null);
                }
            }
            // Slanted plain lines: the endpoints are swapped as a pair when y is the lower end, so
            // each x stays with its own y. The up link requires the start to be near a horizontal
            // line's y, not its lower edge, with a stricter test for the end. Only the start x and
            // end x are checked against the span, and the up distance is always 0.
            foreach (var item in items)
            {
                var line = item as LineItem;
                if (line == null) continue;
                if (line.item.lineItemType != LineItemType.Line) continue;
                if (line.item.x == line.item.endX) continue;
                if (line.item.y == line.item.endY) continue;
                SetDownLineId(line.item.id, "");
                //斜线线Y的控制尽量真实
                var checkEndY = line.item.y;
                var checkY = line.item.endY;
                if (checkEndY > checkY)
                {
                    var x = line.item.x;
                    line.item.x = line.item.endX;
                    line.item.endX = x;

                    line.item.y = checkY;
                    line.item.endY = checkEndY;
                }
                foreach (var item2 in items)
                {
                    var line2 = item2 as LineItem;
                    if (line2 == null) continue;
                    if (line2.item.id == line.item.id) continue;
                    if (line2.item.lineItemType != LineItemType.Line) continue;
                    if (line2.item.y != line2.item.endY) continue;
                    if (Math.Abs(line.item.y - line2.item.y) <= Math.Max(line.item.lineWidth, line2.item.lineWidth)
                        && line.item.x >= Math.Min((int)line2.item.x, (int)line2.item.endX) - line.item.lineWidth
                        && line.item.x <= Math.Max((int)line2.item.x, (int)line2.item.endX) + line.item.lineWidth)
                    {
                        SetUpLineId(line.item.id, line2.item.id);
                        SetUpdistance(line.item.id, 0);
                    }
                    if (Math.Abs(line.item.endY - line2.item.y) < Math.Max(line.item.lineWidth, line2.item.lineWidth)
                        && line.item.endX >= Math.Min((int)line2.item.x, (int)line2.item.endX) - line.item.lineWidth
                        && line.item.endX <= Math.Max((int)line2.item.x, (int)line2.item.endX) + line.item.lineWidth)
                    {
                        SetDownLineId(line.item.id, line2.item.id);
                    }
                }
                var fline = GetItem(line.item.id);
                if (fline.downLineId != "")
                {
                    fline.type = FreeSizeItemType.FreeSizeItem;
                    xIds.Add(fline.id);//原号在X区
                    fline.id = CreateAItemKey(FreeSizeItemType.FreeSizeItem);
                }
                else
                {
                    SetFreeSizeItemHeight(fline, line.item.id, null);
                }
            }


        }
        /// <summary>
        /// 根据格子配置重设位置,将先更新Y的值，
        /// 再按重要的正确排序，
        /// 重设Y的值。
        /// </summary>
        public void ResetItemLoc()
        {
            //租格子按ditance的排序，先每个格子的距离
            var rs = new List<neoXLayoutFreeSizeItem>();
            // Orders the top-level cells so each comes after the cell it hangs from: cells without
            // an upper link go to the front, and linked cells go right after their upper cell.
            // This relies on freeSize.items listing upper cells before the cells below them, as
            // ResetItemUpLink builds it. Group members are skipped because they are placed through
            // their group.
            foreach (var item in freeSize.items)
            {
                if (item.groupId != "") continue;
                if (rs.Count <= 0)
                {
                    rs.Add(item); 
                    continue;
                }
                if (item.upItem == "")
                {
                    rs.Insert(0, item);
                    continue;
                }
                for (var j = 0; j < rs.Count; j++)
                {
                    if (item.upItem == rs[j].id)
                    {
                        rs.Insert(j + 1, item);
                    }
                }
            }
            // Groups are resized first so the heights measured below reflect current content.
            foreach (var g in owner.groups)
            {
                g.Resize();
            }
            var cellHs = new Dictionary<neoXLayoutFreeSizeItem, int>();
            var igs = owner.GetAllGroup();
            // Works out each cell's height. A group spans from its members' top to the bottom of
            // the members that take space. Cut lines take 0. An item takes its group's height, or
            // its stroke width when it is a horizontal line. While editing, anything not hidden
            // from layout takes space. When printing, empty or hidden free items take none, and so
            // do empty fixed text items using the extended box.
            foreach (var item in rs)
            {
                if (item.type == FreeSizeItemType.Group)
                {
                    var groupItems = new List<LayoutItemBase>();
                    foreach (var item2 in freeSize.items)
                    {
                        if (item2.groupId == item.id)
                        {
                            var _item = owner.items[item2.itemId];
                            if (_item != null)
                            {
                                groupItems.Add(_item);
                            }
                        }
                    }
                    int left = 100000;
                    int top = 100000;
                    int rig = 0;
                    int bot = 0;
                    bool setValue = false;//设置对象有值的物体存在(比如对象为空时即使有横线什么的也取为间隔为0)
                    foreach (var gp in groupItems)
                    {
                        var needE = false;
                        if (isEdit)
                        {
                            if (!gp.IsHideInLayout())
                            {
                                needE = true;
                                setValue = true;
                            }
                        }
                        else
                        {
                            if (gp.isFreeItem)
                            {
                                if (!gp.IsHideInLayout() && !gp.isNull)
                                {
                                    needE = true;
                                    setValue = true;
                                }
                                if (gp is TextItem)
                                {
                                    if ((gp as TextItem).isUseTextBoxExFree)//自动伸缩留空时，在成组时特别对待。
                                    {
                                        if (!gp.IsHideInLayout())
                                        {
                                            needE = true;
                                            setValue = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                var fixD = false;
                                if (gp is TextItem)
                                {
                                    if ((gp as TextItem).isUseTextBoxExFree)//自动伸缩留空时，在成组时特别对待。
                                    {
                                        if (gp.isNull)
                                        {
                                            fixD = true;
                                        }
                                    }
                                }
                                if (!fixD)
                                {
                                    needE = true;
                                    setValue = true;
                                }
                            }
                        }
                        if (gp is LineItem)
                        {
                            setValue = true;
                            needE = true;
                        }
                        ItemGroup gpv = null;
                        foreach (var ig in igs)
                        {
                            if (ig.item != null && ig.item.itemBase.id == gp.itemBase.id)
                            {
                                gpv = ig;
                                if (gp is LineItem)
                                {
                                    var linePro = gp as LineItem;
                                    if (linePro.item.y == linePro.item.endY)
                                    {
                                        // This overwrites the group's height with the stroke width
                                        // as a side effect, so later reads of that group see the
                                        // thin height.
                                        gpv.height = linePro.item.lineWidth;
                                    }
                                }
                                break;
                            }
                        }
                        if (gpv != null)
                        {
                            if (gpv.x < left) left = gpv.x;
                            if (gpv.y < top) top = gpv.y;
                            if (gpv.x + gpv.width > rig) rig = gpv.x + gpv.width;
                            // Only members that take space extend the bottom, while the top always
                            // includes every member. Example: members at 10 to 30 and an empty
                            // free one at 25 to 60 give 20 while printing, but 50 while editing.
                            if (gpv.y + gpv.height > bot)
                            {
                                if (needE)
                                {
                                    bot = gpv.y + gpv.height;
                                }
                            }
                        }
                    }
                    if (setValue)
                    {
                        // A group with space-taking members is never given height 0, so it still
                        // pushes the cells below it.
                        if (bot == top) bot = top + 1;//具有有效元素框架的格子高度不能为0
                        cellHs[item] = bot - top;
                    }
                    else
                    {
                        cellHs[item] = 0;
                    }
                }
                else if (item.type == FreeSizeItemType.CutLine)
                {
                    cellHs[item] = 0;

                }
                else
                {
                    var gp = owner.items[item.itemId];
                    if (gp != null)
                    {
                        var needE = true;
                        if (isEdit)
                        {
                            if (gp.IsHideInLayout())
                            {
                                needE = false;
                            }
                        }
                        else
                        {
                            if (!gp.isFreeItem)
                            {
                                if (gp is TextItem)
                                {
                                    var gpt = gp as TextItem;
                                    if (gpt.isUseTextBoxExFree && gp.isNull)
                                    {
                                        needE = false;
                                    }
                                }
                            }
                            else
                            {
                                if (gp.IsHideInLayout() || gp.isNull)
                                {
                                    needE = false;
                                }
                                if (gp is TextItem)
                                {
                                    if (!gp.IsHideInLayout())
                                    {
                                        if ((gp as TextItem).isUseTextBoxExFree)
                                        {
                                            needE = true;
                                        }
                                    }
                                }
                            }
                        }
                        if (needE)
                        {
                            foreach (var ig in igs)
                            {
                                if (ig.item != null && ig.item.itemBase.id == gp.itemBase.id)
                                {
                                    // A vertical or slanted line gets no entry here. Lookups below
                                    // use ContainsKey and treat that as height 0.
                                    if (gp is LineItem)
                                    {
                                        var linePro = gp as LineItem;
                                        if (linePro.item.y == linePro.item.endY)
                                        {
                                            cellHs[item] = (int)linePro.item.lineWidth;
                                        }
                                    }
                                    else
                                    {
                                        cellHs[item] = ig.height;
                                    }
                                    break;
                                }
                            }
                        }
                        else
                        {
                            cellHs[item] = 0;
                        }
                    }
                }
            }
            //根据高度计算格子的最小Y，与cutlineLoc一起再整}整
            var cellYs = new Dictionary<neoXLayoutFreeSizeItem, int>();
            // Computes each cell's Y as its own distance plus the upper cell's Y plus the upper
            // cell's height, in the order built above. A cell that takes no space counts its
            // distance as 0. Example: a root cell at distance 10 with height 30 gives Y 10, and a
            // cell 5 below it gives 10 + 30 + 5 = 45.
            var cutMinLoc = 0;//第一个cutline后面不再考虑
            foreach (var item in rs)
            {
                var v = item.upDiscance;
                if (item.type == FreeSizeItemType.Group)
                {
                    if (cellHs.ContainsKey(item))
                    {
                        if (cellHs[item] == 0)
                        {
                            v = 0;
                        }
                    }
                }
                else if(item.type != FreeSizeItemType.CutLine)
                {
                    var gp = owner.items[item.itemId];
                    if (gp != null)
                    {
                        var needE = true;
                        if (isEdit)
                        {
                            if (gp.IsHideInLayout())
                            {
                                needE = false;
                            }
                        }
                        else
                        {
                            if (!gp.isFreeItem)
                            {
                                if (gp is TextItem)
                                {
                                    var gpt = gp as TextItem;
                                    if (gpt.isUseTextBoxExFree && gp.isNull)
                                    {
                                        needE = false;
                                    }
                                }
                            }
                            else
                            {
                                if (gp.IsHideInLayout() || gp.isNull)
                                {
                                    needE = false;
                                }
                                if (gp is TextItem)
                                {
                                    if (!gp.IsHideInLayout())
                                    {
                                        if ((gp as TextItem).isUseTextBoxExFree)
                                        {
                                            needE = true;
                                        }
                                    }
                                }
                            }
                        }
                        // Lines always keep their distance, even when hidden or empty.
                        if (gp is LineItem)
                        {
                            needE = true;
                        }
                        if (!needE)
                        {
                            v = 0;
                        }
                    }
                }
                if (item.upItem == "")
                {
                    cellYs[item] = v;
                }
                else
                {
                    foreach (var fitem in freeSize.items)
                    {
                        if (fitem.id == item.upItem)
                        {
                            if (cellYs.ContainsKey(fitem))
                            {
                                cellYs[item] = v + cellYs[fitem] + (cellHs.ContainsKey(fitem) ? cellHs[fitem] : 0);
                            }
                            else
                            {
                                cellYs[item] = v;
                            }
                            break;
                        }
                    }
                    // A non-cut-line cell is flagged when its Y equals its stored distance, or its
                    // stored distance plus the Y of some cut line other than its own anchor.
                    // Flagged cells are moved down by the top margin, or by the bottom margin when
                    // the page is turned 180 degrees.
                    var equievUpCutLine = false;//上线存在言语元素的正常结果
                    if (cellYs[item] == item.upDiscance)
                    {
                        if (item.type != FreeSizeItemType.CutLine)
                        {
                            equievUpCutLine = true;
                        }
                    }
                    if (!equievUpCutLine)//这个条件中"上线距离"指定为容许错误值范围内的某个cutline的相对距离时
                    {
                        foreach (var fitem in cellYs)
                        {
                            if (fitem.Key.type == FreeSizeItemType.CutLine && fitem.Key.id != item.upItem)
                            {
                                if (cellYs[item] == item.upDiscance + fitem.Value)
                                {
                                    if (item.type != FreeSizeItemType.CutLine)
                                    {
                                        equievUpCutLine = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    //加上上线距离,照顾正确结果l
                    if (equievUpCutLine)
                    {

                        var pl = owner.GetLabel();
                        cellYs[item] = (int)(cellYs[item] + (owner.printSetting.pageDir == PageDir.Dir180 ? pl.bottomMarginD : pl.topMarginD));
                    }
                    // When printing, every cut line is kept at least 118 below the previous one,
                    // starting from 0. Example: the previous one at 130 and a computed 200 give
                    // 200 - 130 = 70 < 118, so the line moves to 248.
                    if(item.type==FreeSizeItemType.CutLine&&!isEdit)
                    {
                        if(cellYs[item]-cutMinLoc<118f)
                        {
                            cellYs[item] = (int)(cutMinLoc + 118f);
                        }
                        cutMinLoc = cellYs[item];
                    }
                }
            }
            // Writes the results back. cutLineLoc is rebuilt from the cut line cells in list
            // order. Top-level items take their cell's Y. Group members take their group's Y plus
            // their own distance, and among member lines only horizontal plain lines move.
            var oldLastCut = cutLineLoc.Count>0?cutLineLoc[cutLineLoc.Count-1]:0;
            cutLineLoc.Clear();
            foreach (var item in freeSize.items)
            {
                if (item.type == FreeSizeItemType.Group)
                {
                    continue;
                }
                else if (item.type == FreeSizeItemType.CutLine)
                {
                    if (cellYs.ContainsKey(item))
                    {
                        cutLineLoc.Add(cellYs[item]);
                    }
                    continue;
                }
                if (item.groupId == "")
                {
                    if (cellYs.ContainsKey(item))
                    {
                        var gp = owner.items[item.itemId];
                        if (gp != null)
                        {
                            if (gp is LineItem)
                            {
                                var line = gp as LineItem;
                                if (line.item.lineItemType == LineItemType.Line)
                                {
                                    if (line.item.y == line.item.endY)
                                    {
                                        line.item.y = (short)cellYs[item];
                                        line.item.endY = (short)cellYs[item];
                                    }
                                    else
                                    {
                                        // Keeps the old top so a vertical or slanted line keeps
                                        // its length. Example: y 40 and endY 100 moved to 60 give
                                        // endY 60 + 100 - 40 = 120.
                                        var itemH = line.item.y;
                                        line.item.y = (short)cellYs[item];
                                        line.item.endY = (short)(cellYs[item] + line.item.endY - itemH);
                                    }
                                }
                            }else
                            {
                                gp.itemBase.y = (short)cellYs[item];
                            }
                        }
                    }
                }
                else
                {
                    foreach (var fitem in freeSize.items)
                    {
                        if (fitem.id == item.groupId)
                        {
                            var topCell = cellYs.ContainsKey(fitem) ? cellYs[fitem] : 0;
                            var gp = owner.items[item.itemId];
                            if (gp != null)
                            {
                                if (gp is LineItem)
                                {
                                    var line = gp as LineItem;
                                    if (line.item.lineItemType == LineItemType.Line)
                                    {
                                        if (line.item.y == line.item.endY)
                                        {
                                            line.item.y = (short)(topCell + item.upDiscance);
                                            line.item.endY = line.item.y;
                                        }
                                    }
                                }
                                else
                                {
                                    gp.itemBase.y = (short)(topCell + item.upDiscance);
                                }
                            }
                        }
                    }
                }
            }
            // Groups are resized so their boxes follow the moved items.
            foreach (var ig in owner.groups)
            {
                ig.Resize();
            }
            // With no cut line cells, the previous last position is kept, raised to at least 11
            // while editing or 110 when printing.
            if (cutLineLoc.Count <= 0)
            {
                var cl = oldLastCut;
                if (isEdit)
                {
                    cl = cl > 11 ? cl : 11;
                }
                else
                {
                    cl = cl > 110 ? cl : 110;
                }
                cutLineLoc.Add(cl);
            }
            isReadOk = true;
        }

        #region 右键菜单
        /// <summary>
        /// Removes only the first cut line within the tolerance of the right-click Y, then rebuilds
        /// the cells. If the list ends up empty, MoveCutLineItem puts the default back during the
        /// rebuild.
        /// </summary>
        public void DeleteACutLine()
        {
            for (var i = 0; i<cutLineLoc.Count; i++)
            {
                if (Math.Abs(cutLineLoc[i] - rightMouseY)<cutLineR)
                {
                    cutLineLoc.RemoveAt(i);
                    break;
                }
            }
            ResetItemUpLink();
        }
        /// <summary>
        /// Sorting keeps the index pairing with the cut line cells. The rebuild then pushes the new
        /// line below any item it cuts through.
        /// </summary>
        public void AddACutLine()
        {
            cutLineLoc.Add(rightMouseY);
            cutLineLoc.Sort();
            ResetItemUpLink();
        }
        #endregion
        /// <summary>
        /// The same downward push as MoveCutLineItem, for one position and without the layout
        /// height cap. It returns the first Y at or below pos that no visible item spans. Example:
        /// pos 50 with an item spanning 40 to 70 returns 70, or 90 if another item spans 65 to 90.
        /// </summary>
        public int GetCutlineMoveLoc(int pos)
        {
            var igs = owner.GetAllGroup();
            var items = owner.items.ToList();
            var isOk = true;
            var cutPos = pos;
            while (isOk)
            {
                isOk = false;
                foreach (var item in items)
                {
                    ItemGroup ig = null;
                    foreach (var g in igs)
                    {
                        if (g.item != null && g.item.itemBase.id == item.itemBase.id)
                        {
                            ig = g;
                            break;
                        }
                    }
                    if (ig == null) continue;
                    if (ig.x >= owner.GetLabel().widthD) continue;
                    if (ig.x + ig.width <= 0) continue;
                    if (ig.y < 0) continue;
                    if (item.IsHideInLayout()) continue;//纯检查逻辑隐藏的会被处理了，(精确位置元素的Y时隐时显会移动)
                    var itemTop = ig.y;
                    var itemHeight = ig.height;
                    if (cutPos >= itemTop && cutPos < itemTop + itemHeight)
                    {
                        isOk = true;
                        cutPos = itemTop + itemHeight;
                    }
                }
            }
            return cutPos;
        }
        /// <summary>
        /// Tests the right-click position after pushing it below items. It rejects a line within
        /// 11.8 of an existing cut line, of the top or of the layout bottom. It also rejects one
        /// inside a group that lies fully on the label (ends inclusive), within 2 of a horizontal
        /// line, or inside a non-horizontal line's y range. That last test needs y to be the upper
        /// end, which MakeVLine ensures.
        /// </summary>
        public bool IsEnableAddCutLine()
        {
            const float CUTLINEWIDTH = 11.8f;
            var selCutPos = GetCutlineMoveLoc(rightMouseY);
            foreach (var cut in cutLineLoc)
            {
                if (Math.Abs(cut - selCutPos) < CUTLINEWIDTH) return false;
            }
            if (selCutPos < CUTLINEWIDTH) return false;
            if (owner.GetHeightD() - selCutPos < CUTLINEWIDTH) return false;
            var pl = owner.GetLabel();
            var igs = owner.GetAllGroup();
            foreach(var ig in igs)
            {
                if (ig.x >= pl.widthD || ig.x + ig.width < 0 || ig.y < 0 || ig.y + ig.height > pl.heightD)
                {
                    continue;
                }
                if (selCutPos >= ig.y && selCutPos <= ig.y + ig.height) return false;
            }
            var items = owner.items.ToList();
            foreach (var item in items)
            {
                if (item is LineItem)
                {
                    var iline = item as LineItem;
                    if (iline.item.y == iline.item.endY)
                    {
                        if (Math.Abs(selCutPos - iline.item.y) < 2) return false;
                    }
                    else
                    {
                        if(selCutPos>=iline.item.y && selCutPos <= iline.item.endY) return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Same tolerance test as DeleteACutLine, without changing anything.
        /// </summary>
        public bool IsOnACutLine()
        {
            foreach (var cut in cutLineLoc)
            {
                if (Math.Abs(cut - rightMouseY) < cutLineR) return true;
            }
            return false;
        }

        /// <summary>
        /// Mouse-move handler for cut lines. When not dragging, it hit-tests within 5 units, sets
        /// the cursor and remembers the index. When dragging, it moves the selected line to y if
        /// the limits for the direction in ys allow it. Moving up keeps at least 12 from the top or
        /// the previous line; moving down keeps the last line on the layout. It returns true when
        /// over or dragging a cut line.
        /// </summary>
        public bool ResizeCutLinePro(PictureBox labelPX, Point point, int x, int y, int xs, int ys)
        {
            bool isOnCutLine = false;
            var maxH = (int)owner.GetHeightD();
            // The ceiling of 11.8, which is 12.
            int minCutMargin = (int)Math.Ceiling(11.8f);
            if (resizingCutline)
            {
                // With one cut line, moving up stops 12 from the top and moving down stops at the
                // layout height. A zero ys leaves the line where it is.
                if (cutLineLoc.Count == 1)
                {
                    if (ys < 0)
                    {
                        if (y >= minCutMargin)
                        {
                            cutLineLoc[moveCutlinePos] = y;
                        }
                    }
                    if (ys > 0)
                    {
                        if (maxH - y >= 0)
                        {
                            cutLineLoc[moveCutlinePos] = y;
                        }
                    }
                }
                else
                {
                    if (moveCutlinePos == cutLineLoc.Count - 1)
                    {
                        if (ys < 0)
                        {
                            if (y - cutLineLoc[moveCutlinePos - 1] >= minCutMargin)
                            {
                                cutLineLoc[moveCutlinePos] = y;
                            }
                        }
                        if (ys > 0)
                        {
                            if (maxH - y >= 0)
                            {
                                cutLineLoc[moveCutlinePos] = y;
                            }
                        }
                    }
                    else if (moveCutlinePos == 0)
                    {
                        if (ys > 0)
                        {
                            // The next line must stay at least 12 below where this one would be
                            // pushed by the items under y, but the unpushed y is what is stored.
                            var minspos = GetCutlineMoveLoc(y);
                            if (cutLineLoc[moveCutlinePos + 1] - minspos >= minCutMargin)
                            {
                                cutLineLoc[moveCutlinePos] = y;
                            }
                        }
                        if (ys < 0)
                        {
                            if (y >= minCutMargin)
                            {
                                cutLineLoc[moveCutlinePos] = y;
                            }
                        }
                    }
                    else if (moveCutlinePos > 0)
                    {
                        if (ys < 0)
                        {
                            if (y - cutLineLoc[moveCutlinePos - 1] >= minCutMargin)
                            {
                                cutLineLoc[moveCutlinePos] = y;
                            }
                        }
                        if (ys > 0)
                        {
                            var minspos = GetCutlineMoveLoc(y);
                            if (cutLineLoc[moveCutlinePos + 1] - minspos >= minCutMargin)
                            {
                                cutLineLoc[moveCutlinePos] = y;
                            }
                        }
                    }
                }
                isOnCutLine = true;
            }
            else
            {
                for (int i = 0; i < cutLineLoc.Count; i++)
                {
                    int pos = cutLineLoc[i];
                    if (Math.Abs(y - pos) < 5)
                    {
                        moveCutlinePos = i;
                        labelPX.Cursor = Cursors.SizeNS;
                        resizeCutline = true;
                        isOnCutLine = true;
                        break;
                    }
                }
                if (!isOnCutLine)
                {
                    labelPX.Cursor = Cursors.Arrow;
                    resizeCutline = false;
                    moveCutlinePos = -1;
                }
            }

            return isOnCutLine;
        }
    }
}
