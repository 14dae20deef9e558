/*
 * Builds and applies a free layout in which label items move vertically with their data: each
 * tracked item gets an entry linked to a neighbour above or below by a gap, and one linear barcode
 * may stretch between both. ResetItemUpLink derives these links from current positions by grouping
 * items into rows, then MakeVLine links vertical and diagonal lines. ResetItemLoc, and
 * ResetItemLocEx after MakeAllItemEx fills one preset row, walk the links to recompute positions,
 * skipping items that will not print so gaps close. PrepareToNeoXChildLayout stores entries in
 * sections that AfterRead restores, and entry ids come from four pools.
 */
using Ionic.Zip;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Each instance works on one ChildLayout through owner, which nearly every method below reads
    /// without a null check, so owner must be assigned before the layout methods run. UndoWrite and
    /// UndoRead let the editor snapshot and restore the model together with the four id pools.
    /// </summary>
    public class ChildLayoutFreeBarcode : IUndoWrite, IDisposable
    {
        #region "変数定義領域"
        /// <summary>
        /// The free-layout model. Its items list holds one entry per tracked layout item plus one
        /// per row group. Its index fields mark the sections written by PrepareToNeoXChildLayout
        /// and read back by AfterRead.
        /// </summary>
        public neoXLayoutFreeBarcode freeBarcode = new neoXLayoutFreeBarcode();
        /// <summary>
        /// Edit flag. ResetItemUpLink does nothing while it is false. MakeAllItemEx reads it to
        /// decide tax-text hiding, default text and whether a grown text-box height is kept.
        /// CheckBarcodeMinHeight clears it, and CheckEmptyLinkId sets it when a link dangles.
        /// </summary>
        public bool isEdit = false;

        /// <summary>
        /// Layout whose items, groups, label and print settings are read and changed here. Copy and
        /// CopyTo do not assign it, so a copy has no owner until one is set.
        /// </summary>
        public ChildLayout owner = null;

        /// <summary>
        /// Pool of unused ids for FreeItem entries, "F000" to "F998". The next three pools serve
        /// FixItem ("X"), Group ("G") and Barcode ("B") entries the same way. CreateAItemKey takes
        /// an id from the head of a pool, and RemoveFreeBarcodeItem, or retyping a line, appends
        /// one back.
        /// </summary>
        private List<string> fIds = new List<string>();
        private List<string> xIds = new List<string>();
        private List<string> gIds = new List<string>();
        private List<string> lIds = new List<string>();

        /// <summary>
        /// Set true at the end of ResetItemLoc and ResetItemLocEx once every position has been
        /// recomputed. Nothing in this class sets it back to false.
        /// </summary>
        public bool isReadOk = false;

        /// <summary>
        /// Static, so it is shared by every instance. It maps an image item's input data to the
        /// height found the first time that image was sized, letting later rows skip MakeSizeEx.
        /// CheckBarcodeMinHeight clears it before each run.
        /// </summary>
        private static Dictionary<string, int> imgHeight = new Dictionary<string, int>();
        /// <summary>
        /// Static lookup from layout item id to item. CheckBarcodeMinHeight fills it and only
        /// ResetItemLocEx reads it, so MakeAllItemEx must run after it has been filled for the
        /// current layout.
        /// </summary>
        private static Dictionary<string, LayoutItemBase> ownerItems = new Dictionary<string, LayoutItemBase>();
        /// <summary>
        /// Static id of the barcode that stretches between its up and down anchors. MakeAllItemEx
        /// finds it lazily and CheckBarcodeMinHeight clears it. That barcode is not sized from its
        /// data, because ResetItemLocEx sets its height.
        /// </summary>
        private static string bothBarId = "";

        /// <summary>
        /// Position, bar height and id of the linear barcode that ResetItemUpLink finds in the
        /// first barcode row. barId is emptied on every run and stays empty when no such barcode
        /// exists.
        /// </summary>
        public int barY = 0;
        public int barHeight = 0;
        public string barId = "";

        /// <summary>
        /// Becomes true once ResetItemUpLink has built the links. It takes part in Equals and
        /// CopyTo.
        /// </summary>
        private bool maked = false;

        /// <summary>
        /// Lower bound returned by GetViewHeight and written by AppendLayoutHeight.
        /// </summary>
        private uint tmpLabelHeight;

        /// <summary>
        /// Cache of every layout item by id, used by SetFreeSizeItemHeight. It is cleared at the
        /// start of ResetItemUpLink, after rectangles are split, and refilled by the next call that
        /// finds it empty.
        /// </summary>
        private Dictionary<string, LayoutItemBase> resetUpItems = new Dictionary<string, LayoutItemBase>();
        /// <summary>
        /// Scratch map passed to each owner.GetItemData call during one MakeAllItemEx run. It is
        /// cleared before and after the run, so values from one preset row do not reach the next.
        /// </summary>
        private Dictionary<string, string> itemMakeDatas = new Dictionary<string, string>();
        #endregion
        #region "初期化処理領域"
        public ChildLayoutFreeBarcode()
        {
            // Fills the four pools, so a fresh instance hands out ids from 000 upward.
            InitIds();
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        private void InitIds()
        {
            // Clearing first means a rerun from AfterRead or ResetFreeBarcodeItem restores full
            // pools instead of appending a second copy of every id.
            fIds.Clear();
            xIds.Clear();
            gIds.Clear();
            lIds.Clear();
            // The bound 999 gives ids 000 through 998 in each pool. The "000" format pads to three
            // digits, so i = 7 yields "F007", "X007", "G007" and "B007".
            for (int i = 0; i < 999; i++)
            {
                fIds.Add("F" + i.ToString("000"));
                xIds.Add("X" + i.ToString("000"));
                gIds.Add("G" + i.ToString("000"));
                lIds.Add("B" + i.ToString("000"));
            }
        }

        /// <summary>
        /// Removes from the pools every id an entry already carries, keeping the rule that a pool
        /// holds only ids no entry uses. AfterRead calls it after InitIds so that entries created
        /// later cannot collide with restored ones. Entries of any type outside the four listed
        /// touch no pool.
        /// </summary>
        private void ResetIds()
        {
            foreach (neoXLayoutFreeBarcodeItem item in freeBarcode.items)
            {
                switch (item.type)
                {
                    case FreeBarcodeItemType.Barcode:
                        lIds.Remove(item.id);
                        break;
                    case FreeBarcodeItemType.FixItem:
                        xIds.Remove(item.id);
                        break;
                    case FreeBarcodeItemType.FreeItem:
                        fIds.Remove(item.id);
                        break;
                    case FreeBarcodeItemType.Group:
                        gIds.Remove(item.id);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
        #region "コピー処理領域"
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // A reference match ends the check at once; otherwise the fields are compared by value
            // below.
            if (base.Equals(obj)) return true;
            // Anything that is not a ChildLayoutFreeBarcode, including null, is unequal.
            ChildLayoutFreeBarcode free = obj as ChildLayoutFreeBarcode;
            if (free == null) return false;
            // The model comparison is left to neoXLayoutFreeBarcode.Equals.
            if (!free.freeBarcode.Equals(this.freeBarcode)) return false;
            if (free.isEdit != isEdit) return false;
            // Each pool is compared by count and then by membership, so the same ids in another
            // order still match; for example ["F001","F000"] equals ["F000","F001"].
            if (free.fIds.Count != fIds.Count) return false;
            foreach (string f in fIds)
            {
                if (!free.fIds.Contains(f))
                {
                    return false;
                }
            }

            if (free.xIds.Count != xIds.Count) return false;
            foreach (string x in xIds)
            {
                if (!free.xIds.Contains(x))
                {
                    return false;
                }
            }
            if (free.gIds.Count != gIds.Count) return false;
            foreach (string g in gIds)
            {
                if (!free.gIds.Contains(g))
                {
                    return false;
                }
            }
            if (free.lIds.Count != lIds.Count) return false;
            foreach (string b in lIds)
            {
                if (!free.lIds.Contains(b))
                {
                    return false;
                }
            }
            // owner, isReadOk and the static fields are not compared.
            if (free.barHeight != this.barHeight) return false;
            if (free.barId != this.barId) return false;
            if (free.barY != this.barY) return false;
            if (free.maked != this.maked) return false;
            if (free.tmpLabelHeight != this.tmpLabelHeight) return false;
            return true;

        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return base.ToString();
        }
        /// <summary>
        /// コピー
        /// </summary>
        /// <returns></returns>
        public ChildLayoutFreeBarcode Copy()
        {
            // The new instance starts with full pools from its constructor, which CopyTo then
            // replaces.
            ChildLayoutFreeBarcode freebarcode = new ChildLayoutFreeBarcode();
            this.CopyTo(freebarcode);
            return freebarcode;
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <param name="freebarcode">子帳票情報</param>
        public void CopyTo(ChildLayoutFreeBarcode freebarcode)
        {
            // The model is duplicated through neoXLayoutFreeBarcode.Copy. The pools are copied
            // element by element into the target's own lists, so later id allocation in either
            // instance does not change the other's pools.
            freebarcode.freeBarcode = freeBarcode.Copy();
            freebarcode.isEdit = isEdit;
            // Clearing before AddRange replaces the target's constructor-filled pool instead of
            // extending it.
            freebarcode.fIds.Clear();
            freebarcode.fIds.AddRange(fIds);
            freebarcode.xIds.Clear();
            freebarcode.xIds.AddRange(xIds);
            freebarcode.gIds.Clear();
            freebarcode.gIds.AddRange(gIds);
            freebarcode.lIds.Clear();
            freebarcode.lIds.AddRange(lIds);
            freebarcode.barHeight = barHeight;
            freebarcode.barId = barId;
            freebarcode.barY = barY;
            freebarcode.maked = maked;
            freebarcode.tmpLabelHeight = tmpLabelHeight;
        }
        #endregion
        #region "行の処理を戻す用処理領域"
        /// <summary>
        /// アンドウ用保存処理
        /// </summary>
        /// <param name="et"></param>
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            // Writes, in order, the model, the edit flag, then the F, X, G and B pools, each as a
            // count followed by its ids. UndoRead reads in exactly this order, so both methods
            // must change together. The bar fields, maked and tmpLabelHeight are not saved.
            freeBarcode.Write(write, et, 0);
            write.WriteBool(isEdit);
            write.WriteInt(fIds.Count);
            fIds.ForEach((s) =>
            {
                // Every pool id is four characters long, a letter and three digits, which matches
                // the fixed width of 4.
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
        /// アンドウ用取得処理
        /// </summary>
        /// <param name="et"></param>
        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            // Mirrors UndoWrite field by field. Each pool is cleared and refilled from the stored
            // count, so after a read the pools hold exactly the saved ids.
            freeBarcode.Read(read, et);
            isEdit = read.ReadBool();
            // The count read here says how many four-byte ids follow for the F pool; the same
            // pattern repeats for X, G and B.
            int size = read.ReadInt();
            fIds.Clear();
            for (int i = 0; i < size; i++)
            {
                string id = read.ReadAsciiString(4);
                fIds.Add(id);
            }
            size = read.ReadInt();
            xIds.Clear();
            for (int i = 0; i < size; i++)
            {
                string id = read.ReadAsciiString(4);
                xIds.Add(id);
            }

            size = read.ReadInt();
            gIds.Clear();
            for (int i = 0; i < size; i++)
            {
                string id = read.ReadAsciiString(4);
                gIds.Add(id);
            }

            size = read.ReadInt();
            lIds.Clear();
            for (int i = 0; i < size; i++)
            {
                string id = read.ReadAsciiString(4);
                lIds.Add(id);
            }
        }

        /// <summary>
        /// リソース破棄
        /// </summary>
        public void Dispose()
        {

        }
        #endregion
        #region "編集する・しない切り替え領域"
        /// <summary>
        /// 編集中に設定する
        /// </summary>
        /// <param name="v">true:edit, false:not edit</param>
        public void SetEditting(bool v)
        {
            // Only stores the flag. The links are rebuilt only when ResetItemUpLink later runs
            // while the flag is true.
            isEdit = v;
        }
        #endregion
        #region "自由帳票形式生成領域"
        #region "XML形式読取領域(X3未使用)"
        /// <summary>
        /// Item型を取得
        /// </summary>
        /// <param name="id">Item ID</param>
        /// <returns>Item型</returns>
        public FreeBarcodeItemType GetItemType(string id)
        {
            // Returns None for an id with no entry, and for an id whose only entries are groups.
            neoXLayoutFreeBarcodeItem item = GetItem(id);
            if (item == null) return FreeBarcodeItemType.None;
            return item.type;
        }
        /// <summary>
        /// IDで検索する
        /// </summary>
        /// <param name="id">Item ID</param>
        /// <returns>Item</returns>
        public neoXLayoutFreeBarcodeItem GetItem(string id)
        {
            // Matches on the layout item id and skips group entries, returning the first match in
            // list order. Group entries are reached through GetGroupItem or GetItemFree instead.
            foreach (neoXLayoutFreeBarcodeItem item in freeBarcode.items)
            {
                if (item.itemId == id)
                    if (item.type != FreeBarcodeItemType.Group)
                        return item;
            }
            return null;
        }
        /// <summary>
        /// IDでグループしを検索する
        /// </summary>
        /// <param name="id">Item ID</param>
        /// <returns>Item</returns>
        public neoXLayoutFreeBarcodeItem GetGroupItem(string id)
        {
            // Finds the item's own entry first, then the entry whose free id equals that entry's
            // groupId. Returns null when the item has no entry or belongs to no group.
            neoXLayoutFreeBarcodeItem item = GetItem(id);
            if (item == null) return null;
            foreach (neoXLayoutFreeBarcodeItem grp in freeBarcode.items)
            {
                if (grp.id == item.groupId)
                {
                    return grp;
                }
            }
            return null;
        }


        /// <summary>
        /// IDでItemを検索する
        /// </summary>
        /// <param name="freeId">支援が使用するId</param>
        /// <returns>Item</returns>
        private neoXLayoutFreeBarcodeItem GetItemFree(string freeId)
        {
            // Looks up by free id such as "X003" or "G001", so unlike GetItem it can return group
            // entries. Up and down links store free ids, so every walk along a link goes through
            // this method.
            foreach (neoXLayoutFreeBarcodeItem item in freeBarcode.items)
            {
                if (item.id == freeId) return item;
            }
            return null;
        }

        /// <summary>
        /// 支援が使用するIDからシステムのIDに変換する
        /// </summary>
        /// <param name="freeId">支援が使用するId</param>
        /// <returns>Item</returns>
        private string FreeIdToLayoutId(string freeId)
        {
            // Returns empty when no entry has the free id.
            foreach (neoXLayoutFreeBarcodeItem item in freeBarcode.items)
            {
                if (item.id == freeId) return item.itemId;
            }
            return "";
        }
        /// <summary>
        /// システムのIDから支援が使用するIDに変換する
        /// </summary>
        /// <param name="id">システムのId</param>
        /// <returns>支援が使用するId</returns>
        private string LayoutIdToFreeId(string id)
        {
            // An empty id maps straight to empty, which is how SetUpLineId and SetDownLineId clear
            // a link.
            if (id == "") return "";
            foreach (neoXLayoutFreeBarcodeItem item in freeBarcode.items)
            {
                if (item.itemId == id) return item.id;
            }
            return "";
        }

        /// <summary>
        /// Chooses whether a new entry is a FreeItem, whose size follows its data, or a FixItem.
        /// Images, and stacked or two-dimensional barcodes, are always FreeItem. Lines, preset
        /// numbers, counters, fixed-data items, other barcodes, dates, texts and prices follow the
        /// layout item's isFreeItem flag. Any other kind becomes FixItem, and a null layout item
        /// gives None.
        /// </summary>
        private FreeBarcodeItemType CreateAItemType(neoXLayoutFreeBarcodeItem fc)
        {
            LayoutItemBase base1 = owner.items[fc.itemId];
            if (base1 == null)
            {
                return FreeBarcodeItemType.None;
            }
            if (((base1 is LineItem) || (base1 is PresetNoItem)) || (base1 is CounterItem))
            {
                return base1.isFreeItem ? FreeBarcodeItemType.FreeItem : FreeBarcodeItemType.FixItem;
            }
            if (base1.IsDataSource(DataSource.Fix))
            {
                return base1.isFreeItem ? FreeBarcodeItemType.FreeItem : FreeBarcodeItemType.FixItem;
            }
            if (base1 is ImageItem)
            {
                ImageItem imageitem = base1 as ImageItem;
                return FreeBarcodeItemType.FreeItem;
            }
            if (base1 is BarcodeItem)
            {
                BarcodeItem barcodeitem = base1 as BarcodeItem;
                // QR, PDF417 and the three stacked RSS variants are forced to FreeItem whatever
                // the flag says; a linear barcode follows isFreeItem.
                if (((barcodeitem.IsQR() || (barcodeitem.item.barType == BarcodeType.PDF417)) || ((barcodeitem.item.barType == BarcodeType.RSS) && ((((barcodeitem.item.rss.type == RssType.RssExpandedStacked) || (barcodeitem.item.rss.type == RssType.Rss14Stacked)) || (barcodeitem.item.rss.type == RssType.Rss14StackedOmni))))))
                {
                    return FreeBarcodeItemType.FreeItem;
                }
                return base1.isFreeItem ? FreeBarcodeItemType.FreeItem : FreeBarcodeItemType.FixItem;
            }
            if (base1 is DateTimeItem)
            {
                return base1.isFreeItem ? FreeBarcodeItemType.FreeItem : FreeBarcodeItemType.FixItem;
            }
            if ((base1 is TextItem) || (base1 is PriceItem))
            {
                return base1.isFreeItem ? FreeBarcodeItemType.FreeItem : FreeBarcodeItemType.FixItem;
            }
            return FreeBarcodeItemType.FixItem;
        }

        /// <summary>
        /// IDから要素をセットあっぷする。
        /// </summary>
        /// <param name="id">Item ID</param>
        /// <returns>Item</returns>
        private neoXLayoutFreeBarcodeItem SetUpitem(string id)
        {
            // An existing entry is returned unchanged. Only a new entry gets its type, a pool id
            // and an empty up link, so calling this twice for the same item creates one entry.
            neoXLayoutFreeBarcodeItem item = GetItem(id);
            if (item == null)
            {
                item = new neoXLayoutFreeBarcodeItem();
                freeBarcode.items.Add(item);
                item.itemId = id;
                // The type must be set before CreateAItemKey, because the type picks the pool; a
                // None type yields an empty id.
                item.type = CreateAItemType(item);
                item.id = CreateAItemKey(item.type);
                item.upItem = "";
            }
            return item;
        }
        /// <summary>
        /// IDから要素をセットあっぷする。
        /// </summary>
        /// <param name="id">Item ID</param>
        /// <returns>Item</returns>
        private neoXLayoutFreeBarcodeItem SetUpdistance(string id, int distance)
        {
            // Same creation path as SetUpitem, but the up distance is always overwritten. The
            // value is cast to short, so a distance outside -32768..32767 wraps.
            neoXLayoutFreeBarcodeItem item = GetItem(id);
            if (item == null)
            {
                item = new neoXLayoutFreeBarcodeItem();
                freeBarcode.items.Add(item);
                item.itemId = id;
                item.type = CreateAItemType(item);
                item.id = CreateAItemKey(item.type);
            }
            item.upDiscance = (short)distance;
            return item;
        }
        /// <summary>
        /// IDから要素を検索する。
        /// </summary>
        /// <param name="id">Item ID</param>
        /// <returns>Item</returns>
        private neoXLayoutFreeBarcodeItem SetDownDistance(string id, int distance)
        {
            // Down-side counterpart of SetUpdistance: it finds or creates the entry and overwrites
            // its down distance with the same short cast.
            neoXLayoutFreeBarcodeItem item = GetItem(id);
            if (item == null)
            {
                item = new neoXLayoutFreeBarcodeItem();
                freeBarcode.items.Add(item);
                item.itemId = id;
                item.type = CreateAItemType(item);
                item.id = CreateAItemKey(item.type);
            }
            item.downDistance = (short)distance;
            return item;
        }
        /// <summary>
        /// IDから要素を検索する。
        /// </summary>
        /// <param name="id">Item ID</param>
        /// <returns>Item</returns>
        private neoXLayoutFreeBarcodeItem SetUpLineId(string id, string upId)
        {
            // Unlike SetUpitem, a new entry here is always a FixItem with an X id. The
            // vertical-line code retypes it afterwards when the line has the deciding link.
            neoXLayoutFreeBarcodeItem item = GetItem(id);
            if (item == null)
            {
                item = new neoXLayoutFreeBarcodeItem();
                item.type = FreeBarcodeItemType.FixItem;
                freeBarcode.items.Add(item);
                item.itemId = id;
                item.id = CreateAItemKey(item.type);
            }
            // Stores the neighbour's free id, not its layout id. When the neighbour has no entry,
            // or upId is empty, the link becomes empty.
            item.upItem = LayoutIdToFreeId(upId);
            return item;
        }
        /// <summary>
        /// IDから要素を検索する。
        /// </summary>
        /// <param name="id">Item ID</param>
        /// <returns>Item</returns>
        private neoXLayoutFreeBarcodeItem SetDownLineId(string id, string downId)
        {
            neoXLayoutFreeBarcodeItem item = GetItem(id);
            if (item == null)
            {
                item = new neoXLayoutFreeBarcodeItem();
                item.type = FreeBarcodeItemType.FixItem;
                freeBarcode.items.Add(item);
                item.itemId = id;
                item.id = CreateAItemKey(item.type);
            }
            // Same rule as SetUpLineId, for the link below.
            item.downItem = LayoutIdToFreeId(downId);
            return item;
        }

        /// <summary>
        /// IDから要素を検索する。
        /// </summary>
        /// <param name="id">Item ID</param>
        /// <returns>Item</returns>
        private string GetUpLineId(string id)
        {
            // Turns a stored up link back into a layout id; the result is empty when the item has
            // no entry or the link names no entry.
            neoXLayoutFreeBarcodeItem item = GetItem(id);
            if (item == null) return "";
            return FreeIdToLayoutId(item.upItem);
        }
        /// <summary>
        /// IDから要素を検索する。
        /// </summary>
        /// <param name="id">Item ID</param>
        /// <returns>Item</returns>
        private string GetDownLineId(string id)
        {
            // Down-side counterpart of GetUpLineId.
            neoXLayoutFreeBarcodeItem item = GetItem(id);
            if (item == null) return "";
            return FreeIdToLayoutId(item.downItem);
        }

        /// <summary>
        /// 要素のIDを生成する
        /// </summary>
        /// <param name="type">Item Type</param>
        /// <returns>Item ID</returns>
        private string CreateAItemKey(FreeBarcodeItemType type)
        {
            // Takes the head of the matching pool and removes it, so ids are handed out in pool
            // order: with fresh pools the first three FixItem entries get X000, X001 and X002. A
            // None or other type returns an empty id. An empty pool makes the [0] index throw
            // ArgumentOutOfRangeException.
            string id = "";
            switch (type)
            {
                case FreeBarcodeItemType.FreeItem:
                    id = fIds[0];
                    fIds.RemoveAt(0);
                    break;
                case FreeBarcodeItemType.FixItem:
                    id = xIds[0];
                    xIds.RemoveAt(0);
                    break;
                case FreeBarcodeItemType.Group:
                    id = gIds[0];
                    gIds.RemoveAt(0);
                    break;
                case FreeBarcodeItemType.Barcode:
                    id = lIds[0];
                    lIds.RemoveAt(0);
                    break;
                default:
                    break;
            }
            return id;
        }
        /// <summary>
        /// Itemを追加する
        /// </summary>
        /// <param name="type">Item Type</param>
        /// <returns>Item</returns>
        private neoXLayoutFreeBarcodeItem AddFreeBarcodeItem(FreeBarcodeItemType type)
        {
            // Creates an entry that has no layout item behind it, such as a row group or a
            // placeholder barcode entry. Its itemId is left as the constructor sets it.
            neoXLayoutFreeBarcodeItem item = new neoXLayoutFreeBarcodeItem();
            item.type = type;
            item.id = CreateAItemKey(type);
            freeBarcode.items.Add(item);
            return item;
        }
        /// <summary>
        /// Itemを削除する
        /// </summary>
        /// <param name="id">Item ID</param>
        private void RemoveFreeBarcodeItem(string id)
        {
            // Removes only the first entry with that layout id, then appends its free id to the
            // end of its pool. The returned id is handed out again only after every id ahead of it
            // in that pool.
            neoXLayoutFreeBarcodeItem item = null;
            for (int i = 0; i < freeBarcode.items.Count; i++)
            {
                if (freeBarcode.items[i].itemId == id)
                {
                    item = freeBarcode.items[i];
                    freeBarcode.items.RemoveAt(i);
                    break;
                }
            }
            // When no entry has the id, nothing changes.
            if (item == null) return;
            switch (item.type)
            {
                case FreeBarcodeItemType.FreeItem:
                    fIds.Add(item.id);
                    break;
                case FreeBarcodeItemType.FixItem:
                    xIds.Add(item.id);
                    break;
                case FreeBarcodeItemType.Group:
                    gIds.Add(item.id);
                    break;
                case FreeBarcodeItemType.Barcode:
                    lIds.Add(item.id);
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// 読取後の修正
        /// </summary>
        public void AfterRead()
        {

            // Rebuilds the item list from the sections recorded by PrepareToNeoXChildLayout, in
            // the order top, bottom, barcode, vertical lines. A start index below zero marks an
            // empty section.
            List<neoXLayoutFreeBarcodeItem> items = new List<neoXLayoutFreeBarcodeItem>();

            if (freeBarcode.upBarcodeIndexStart >= 0)
            {
                for (int i = freeBarcode.upBarcodeIndexStart; i <= freeBarcode.upBarcodeIndexEnd; i++)
                {
                    items.Add(freeBarcode.items[i]);
                }
            }

            if (freeBarcode.downBarcodeIndexStart >= 0)
            {
                // The bottom section is walked from its end back to its start, the reverse of the
                // order in which it was stored.
                for (int i = freeBarcode.downBarcodeIndexEnd; i >= freeBarcode.downBarcodeIndexStart; i--)
                {
                    items.Add(freeBarcode.items[i]);
                }
            }

            if (freeBarcode.barcodeIndexStart >= 0)
            {
                for (int i = freeBarcode.barcodeIndexStart; i <= freeBarcode.barcodeIndexEnd; i++)
                {
                    items.Add(freeBarcode.items[i]);
                }
            }

            if (freeBarcode.vLineIndexStart >= 0)
            {
                for (int i = freeBarcode.vLineIndexStart; i <= freeBarcode.vLineIndexEnd; i++)
                {
                    items.Add(freeBarcode.items[i]);
                }
            }


            // The list is cleared and refilled with copies below, and the pools are refilled so
            // that ResetIds can take out every restored id.
            freeBarcode.items.Clear();

            InitIds();
            foreach (var item in items)
            {
                // Pushes the stored entry type back onto the layout item: FreeItem sets
                // isFreeItem, FixItem clears it, and other types leave the flag alone. The
                // TextBoxEx setting is copied as stored.
                LayoutItemBase itemData = owner.items[item.itemId];
                if (itemData != null)
                {
                    if (item.type == FreeBarcodeItemType.FreeItem)
                    {
                        itemData.isFreeItem = true;
                    }
                    else if (item.type == FreeBarcodeItemType.FixItem)
                    {
                        itemData.isFreeItem = false;
                    }

                    if (item.isUseTextBoxEx)
                    {
                        itemData.isUseTextBoxExFree = true;
                    }
                    else
                    {
                        itemData.isUseTextBoxExFree = false;
                    }
                }
                neoXLayoutFreeBarcodeItem item2 = item.Copy();
                freeBarcode.items.Add(item2);
            }
            // Must follow the refill, so that entries created later do not get an id already
            // present in the list.
            ResetIds();
        }
        /// <summary>
        /// 制御情報を最適化
        /// </summary>
        public void AppendLayoutHeight(int rulerZeroX, int rulerZeroY, int panelHeight, int m, ref int vscrollValue, int vscrollMax, int vscrollLargeChange)
        {
            // Returns for a layout that is not free and for one that is 800 or more tall, as
            // reported by owner.GetHeightF.
            if (!owner.header.isFreeBarcode) return;
            if (owner.GetHeightF() >= 800) return;
            // Acts only when the scroll position is on its last page, that is value >= max -
            // largeChange, and the change m is negative.
            if (vscrollValue >= vscrollMax - vscrollLargeChange)
            {
                if (m < 0)
                {
                    tmpLabelHeight = GetViewHeight(rulerZeroX, rulerZeroY, panelHeight) + (uint)Math.Abs(m);
                    // tmpLabelHeight ends up as the layout height in dots, which GetViewHeight
                    // then uses as its floor.
                    tmpLabelHeight = (uint)owner.GetHeightD();
                    // Pins the scroll value to the last page so the view stays at the bottom.
                    vscrollValue = vscrollMax - vscrollLargeChange;
                }
            }
        }

        public uint GetViewHeight(int rulerZeroX, int rulerZeroY, int panelHeight)
        {
            uint ret = 0;
            // Converts the panel space below the ruler into label units: subtract the ruler offset
            // and 26, then divide by the zoom fraction. With panelHeight 600, rulerZeroY 40 and
            // scalePercent 200, the result is (600 - 40 - 26) / 2 = 267.
            ret = (uint)Math.Abs((panelHeight - rulerZeroY - 26) / (owner.vop.scalePercent / 100f));
            // The returned height is never less than tmpLabelHeight.
            return Math.Max(tmpLabelHeight, ret);
        }


        /// <summary>
        /// 帳票全体をフリー化に設定する
        /// </summary>
        public void ResetItemUpLink()
        {
            // Public entry point that rebuilds the links for the whole layout from the owner's
            // current label.
            ResetItemUpLink(owner.GetLabel(), true);
        }

        /// <summary>
        /// 帳票全体をフリー化に設定する
        /// </summary>
        private void ResetItemUpLink(PartnerLabel label, bool refresh)
        {
            // Runs only for a free layout, while editing, and when a label is available.
            if (!owner.header.isFreeBarcode) return;
            if (!isEdit) return;
            if (label == null) return;
            // Rectangles are split into four lines first, so every line in the scan below is a
            // plain line.
            RecToLine();
            // Clearing the cache here, after RecToLine, makes SetFreeSizeItemHeight rebuild it
            // from a layout that already holds the split lines.
            resetUpItems.Clear();
            label.GetLabelDot(0);

            // Every existing entry is dropped and the pools are refilled, so this run hands out
            // all ids afresh.
            ResetFreeBarcodeItem();
            List<LayoutItemBase> alls = owner.items.ToList();
            List<LayoutItemBase> items = new List<LayoutItemBase>();

            // Keeps only items whose box lies on the label: not right of its width, not above
            // zero, not left of zero, not below the layout height. A line must also be a plain
            // horizontal line ending above the layout bottom, which leaves vertical and diagonal
            // lines to MakeVLine. Items hidden in the layout are dropped.
            foreach (LayoutItemBase item in alls)
            {
                if (item.itemBase.x > label.widthD) continue;
                if (item.itemBase.y < 0) continue;
                if (item.itemBase.x + item.width < 0) continue;
                if (item.itemBase.y + item.height > owner.GetHeightD()) continue;
                if (item is LineItem)
                {
                    LineItem nowLine = item as LineItem;
                    if (nowLine.item.lineItemType != LineItemType.Line) continue;
                    if (nowLine.item.y != nowLine.item.endY) continue;
                    if (nowLine.item.y + nowLine.item.lineWidth > owner.GetHeightD()) continue;
                }
                if (item.IsHideInLayout()) continue;

                // Insertion sort by shown y. The loop walks back from the last kept item and
                // inserts after the first one with a smaller y; if none is smaller, the item goes
                // to the front. An item whose y equals existing ones lands before them: with
                // [A(10), C(20)], a new B(10) gives [B, A, C].
                if (items.Count <= 0)
                {
                    items.Add(item);
                }
                else
                {
                    for (int i = items.Count - 1; i >= 0; i--)
                    {
                        item.GetShowCoordinate(out int x2, out int y2);
                        items[i].GetShowCoordinate(out int x3, out int y3);

                        if (y2 > y3)
                        {
                            items.Insert(i + 1, item);
                            break;
                        }
                        if (i == 0)
                        {
                            items.Insert(0, item);
                            break;
                        }
                    }
                }
            }

            // Records each kept item's top and height from the group that wraps it, using the
            // group box rather than the item's own box. For a horizontal line the height is its
            // line width. The lookups below expect every sorted item to have such a group.
            List<ItemGroup> groups = owner.groups;
            Dictionary<string, int> tmpItemTops = new Dictionary<string, int>();
            Dictionary<string, int> tmpItemHeights = new Dictionary<string, int>();
            foreach (LayoutItemBase item in items)
            {
                foreach (ItemGroup g in groups)
                {
                    if (g.item == null) continue;
                    if (g.item.itemBase.id == item.itemBase.id)
                    {
                        int gx = g.x;
                        int gy = g.y;
                        int gw = g.width;
                        int gh = g.height;

                        if (item is LineItem)
                        {
                            LineItem line = item as LineItem;
                            if (line.item.y == line.item.endY)
                            {
                                gh = line.item.lineWidth;
                            }
                        }
                        tmpItemTops[item.itemBase.id] = gy;
                        tmpItemHeights[item.itemBase.id] = gh;
                        break;
                    }
                }
            }

            // Splits the sorted items into rows of vertically overlapping items, keeping for each
            // row its ids, its top in lineTopYs and its bottom in lineBtYs, all at the same index.
            List<List<string>> lines = new List<List<string>>();
            List<int> lineTopYs = new List<int>();
            List<int> lineBtYs = new List<int>();
            for (int i = 0; i < items.Count; i++)
            {
                string itemId = items[i].itemBase.id;
                int top = tmpItemTops[itemId];
                int height = tmpItemHeights[itemId];

                int lineIndex = 0;
                List<string> selLines = null;

                // An item already pulled into a row by an earlier item stays in that row instead
                // of opening a new one.
                foreach (List<string> insLines in lines)
                {
                    if (insLines.Contains(itemId))
                    {
                        selLines = insLines;
                        lineIndex = lines.IndexOf(insLines);
                        break;
                    }
                }
                if (selLines == null)
                {
                    selLines = new List<string>();
                    selLines.Add(itemId);
                    lines.Add(selLines);
                    lineIndex = lines.Count - 1;
                    lineTopYs.Add(top);
                    lineBtYs.Add(height + top);
                }

                for (int j = i + 1; j < items.Count; j++)
                {
                    string t2Id = items[j].itemBase.id;
                    int tp2 = tmpItemTops[t2Id];
                    int height2 = tmpItemHeights[t2Id];

                    // Item j joins the row when item i's top lies inside j, i's bottom lies inside
                    // j, or i spans all of j. For i at 10 with height 20 (10 to 30) and j at 25
                    // with height 10 (25 to 35), i's bottom 30 lies inside 25..35, so j joins and
                    // the row bottom grows to 35.
                    if (top >= tp2 && top <= tp2 + height2 || top + height >= tp2 && top + height <= tp2 + height2
                        || (top <= tp2 && (top + height >= tp2 + height2)))
                    {
                        if (!selLines.Contains(t2Id))
                        {
                            selLines.Add(t2Id);
                            // The row bounds grow to cover every member, while the overlap test
                            // itself uses item i's own box.
                            if (tp2 < lineTopYs[lineIndex])
                            {
                                lineTopYs[lineIndex] = tp2;
                            }
                            if (tp2 + height2 > lineBtYs[lineIndex])
                            {
                                lineBtYs[lineIndex] = tp2 + height2;
                            }
                        }
                    }
                }
            }

            // Builds the up links row by row. The first row is measured from zero, and each later
            // row links to the previous row's first entry, or to that entry's group, with a gap
            // measured from the previous row's bottom.
            for (int i = 0; i < lines.Count; i++)
            {
                List<string> line = lines[i];
                int upValue = lineTopYs[i];
                int downValue = lineBtYs[i];

                string checkUpItemStr = "";

                if (i == 0)
                {
                    // A one-item first row gets an entry whose up distance is its own top,
                    // measured from zero.
                    if (line.Count == 1)
                    {
                        string itemId = line[0];
                        int top = lineTopYs[i];
                        var newItem = SetUpitem(itemId);
                        SetUpdistance(itemId, top);
                        SetFreeSizeItemHeight(newItem, itemId, tmpItemHeights);
                    }
                    else if (line.Count > 0)
                    {
                        // A first row with several items gets a group entry placed at the row top.
                        // Each member links up to the group with its offset from that top, so a
                        // member at 18 in a row starting at 12 gets 6.
                        var item = AddFreeBarcodeItem(FreeBarcodeItemType.Group);
                        item.upItem = "";
                        item.upDiscance = (short)lineTopYs[i];
                        foreach (string itemId in line)
                        {
                            int top = tmpItemTops[itemId];

                            var newItem = SetUpitem(itemId);
                            newItem.groupId = item.id;
                            newItem.upItem = item.id;
                            SetUpdistance(itemId, top - lineTopYs[i]);
                            SetFreeSizeItemHeight(newItem, itemId, tmpItemHeights);
                        }
                    }
                }

                // The anchor for the next row is this row's first item, or the group that item
                // belongs to. For a row without items, the last Barcode entry created so far is
                // used.
                checkUpItemStr = "";
                if (line.Count <= 0)
                {
                    for (int k = freeBarcode.items.Count - 1; k >= 0; k--)
                    {
                        if (freeBarcode.items[k].type == FreeBarcodeItemType.Barcode)
                        {
                            checkUpItemStr = freeBarcode.items[k].id;
                            break;
                        }
                    }
                }
                else
                {
                    var item = GetItem(line[0]);
                    if (item.groupId != "")
                    {
                        item = GetGroupItem(line[0]);
                    }
                    checkUpItemStr = item.id;
                }
                var lowLine = line;
                // Sets up the row below this one. Its up distance is the gap between this row's
                // bottom and that row's top, so a row ending at 40 followed by one starting at 55
                // gets 15.
                if (i < lines.Count - 1)
                {
                    line = lines[i + 1];
                    if (line.Count == 1)
                    {
                        string itemId = line[0];
                        int top = lineTopYs[i + 1];
                        var newItem = SetUpitem(itemId);
                        newItem.upItem = checkUpItemStr;
                        SetUpdistance(itemId, top - downValue);
                        SetFreeSizeItemHeight(newItem, itemId, tmpItemHeights);
                    }
                    else if (line.Count <= 0)
                    {
                        // A row without items gets a Barcode-typed entry that carries only the
                        // link and the gap.
                        var item = AddFreeBarcodeItem(FreeBarcodeItemType.Barcode);
                        item.upItem = checkUpItemStr;
                        item.upDiscance = (short)(lineTopYs[i + 1] - downValue);
                    }
                    else if (line.Count > 0)
                    {
                        // A row with several items gets a new group linked to the anchor, and each
                        // member links to the group with its offset from the row top.
                        var item = AddFreeBarcodeItem(FreeBarcodeItemType.Group);
                        item.upItem = checkUpItemStr;
                        item.upDiscance = (short)(lineTopYs[i + 1] - downValue);
                        foreach (string itemId in line)
                        {
                            int top = tmpItemTops[itemId];

                            var newItem = SetUpitem(itemId);
                            newItem.groupId = item.id;
                            newItem.upItem = item.id;
                            SetUpdistance(itemId, top - lineTopYs[i + 1]);
                            SetFreeSizeItemHeight(newItem, itemId, tmpItemHeights);
                        }
                    }
                }
            }


            // Every entry starts top-aligned; only the barcode row and the rows below it are given
            // other alignments further down.
            foreach (var item in freeBarcode.items)
            {
                item.align = FreeBarcodeAlignType.Top;
            }

            // Finds the first row, top to bottom, that holds a linear barcode (not RSS, QR or
            // PDF417). That row and every row below it go into resetLines, and barHr is that
            // barcode. With no such row the list stays empty and only the top links built above
            // remain.
            LayoutItemBase barHr = null;
            List<List<string>> resetLines = new List<List<string>>();
            for (int i = 0; i < lines.Count; i++)
            {
                bool isBarcode = false;

                foreach (var id in lines[i])
                {
                    if (owner.items[id] is BarcodeItem)
                    {
                        BarcodeItem barc = owner.items[id] as BarcodeItem;
                        if (barc.item.barType != BarcodeType.RSS && !barc.IsQR() && barc.item.barType != BarcodeType.PDF417)
                        {
                            isBarcode = true;
                            barHr = barc;
                            break;
                        }
                    }
                }
                if (isBarcode)
                {
                    for (int j = i; j < lines.Count; j++)
                    {
                        resetLines.Add(lines[j]);
                    }
                    break;
                }
            }
            // Cleared on every run, so the bar fields describe only a barcode found by this run.
            barId = "";
            if (resetLines.Count > 0)
            {
                List<neoXLayoutFreeBarcodeItem> resetItems = new List<neoXLayoutFreeBarcodeItem>();
                // Collects the entries of the bottom region in row order. For a grouped row the
                // members come first and the group entry last, which the backward walk below
                // relies on.
                for (int j = 0; j < resetLines.Count; j++)
                {
                    List<string> line = resetLines[j];
                    if (line.Count == 1)
                    {
                        var item = GetItem(line[0]);

                        resetItems.Add(item);

                        // In the first row of the region, the single item is the barcode, so its
                        // entry is retyped to Barcode and given a B id.
                        if (j == 0)
                        {
                            item.type = FreeBarcodeItemType.Barcode;
                            item.id = CreateAItemKey(FreeBarcodeItemType.Barcode);
                            var bi = (owner.items[item.itemId]) as BarcodeItem;
                            // The bar fields are copied only when this is the barcode found above.
                            if (bi.item.id == barHr.itemBase.id)
                            {
                                barId = bi.item.id;
                                barHeight = bi.item.barcode.height;
                                barY = bi.item.y;
                            }
                        }
                    }
                    else if (line.Count > 0)
                    {

                        string itemId = line[0];
                        // Members are gathered in model-list order. In the first row, only the
                        // member that is the found linear barcode is retyped to Barcode.
                        var grp = GetGroupItem(itemId);
                        foreach (var item in freeBarcode.items)
                        {
                            if (item.groupId == grp.id)
                            {
                                resetItems.Add(item);

                                if (j == 0)
                                {
                                    if (owner.items[item.itemId] != null)
                                    {
                                        if (owner.items[item.itemId] is BarcodeItem)
                                        {
                                            BarcodeItem bi = owner.items[item.itemId] as BarcodeItem;
                                            if (bi.item.id == barHr.itemBase.id)
                                            {
                                                if (bi.item.barType != BarcodeType.RSS && !bi.IsQR() && bi.item.barType != BarcodeType.PDF417)
                                                {
                                                    item.type = FreeBarcodeItemType.Barcode;
                                                    item.id = CreateAItemKey(FreeBarcodeItemType.Barcode);
                                                    barId = bi.item.id;
                                                    barHeight = bi.item.barcode.height;
                                                    barY = bi.item.y;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        resetItems.Add(grp);
                    }
                }
                // Walks the region from the bottom up, linking each entry to the one below it.
                // downId is the anchor below, where empty means the label bottom, and maxBottom is
                // that anchor's top, starting at the label height.
                string downId = "";
                uint maxBottom = label.heightD;
                string dtDownLineId = "";

                int sucTop = 0;
                int sucBottom = 0;
                bool isTop = false;
                for (int i = resetItems.Count - 1; i >= 0; i--)
                {
                    var item = resetItems[i];
                    // A group's extent is the smallest top and the largest bottom among its
                    // members. Horizontal lines count their line width, and other lines are
                    // skipped.
                    if (item.type == FreeBarcodeItemType.Group)
                    {
                        dtDownLineId = item.id;
                        sucTop = (int)label.heightD;
                        sucBottom = 0;
                        List<LayoutItemBase> groupItems = new List<LayoutItemBase>();
                        foreach (var it in freeBarcode.items)
                        {
                            if (it.groupId == item.id)
                            {
                                groupItems.Add(owner.items[it.itemId]);
                            }
                        }
                        foreach (LayoutItemBase it in groupItems)
                        {
                            if (it == null) continue;
                            if (it is LineItem)
                            {
                                LineItem line = it as LineItem;
                                if (line.itemBase.y != line.item.endY)
                                {
                                    continue;
                                }
                                if (it.itemBase.y < sucTop)
                                {
                                    sucTop = it.itemBase.y;
                                }
                                if (line.itemBase.y + line.item.lineWidth > sucBottom)
                                {
                                    sucBottom = line.itemBase.y + line.item.lineWidth;
                                }
                                continue;
                            }
                            if (it.itemBase.y < sucTop)
                            {
                                sucTop = it.itemBase.y;
                            }
                            if (it.itemBase.y + it.height > sucBottom)
                            {
                                sucBottom = it.itemBase.y + it.height;
                            }
                        }

                        // The group is the barcode row when a Barcode entry sits among its
                        // members, which come just before it in resetItems.
                        isTop = false;
                        for (int j = i - 1; j >= 0; j--)
                        {
                            var tItem = resetItems[j];
                            // The backward scan stops at the first entry that is not a member of
                            // this group.
                            if (tItem.groupId != item.id) break;
                            if (tItem.type == FreeBarcodeItemType.Barcode)
                            {
                                isTop = true;
                                break;
                            }
                        }

                        // The barcode row's group keeps its up link and gains a down link, so as
                        // BothSide it can stretch. Its down distance is the gap from its bottom to
                        // the anchor below: with the label 400 tall and the group ending at 380,
                        // the distance is 20.
                        if (isTop)
                        {
                            item.align = FreeBarcodeAlignType.BothSide;
                            item.downItem = downId;
                            item.downDistance = (short)(maxBottom - sucBottom);
                        }
                        else
                        {
                            //Bottom明細
                            item.align = FreeBarcodeAlignType.Bottom;
                            // A group below the barcode row drops its up link and hangs from the
                            // anchor below, so it follows the bottom of the label.
                            item.upItem = "";
                            item.upDiscance = 0;

                            item.downItem = downId;
                            item.downDistance = (short)(maxBottom - sucBottom);
                        }
                        // This group becomes the anchor for the next entry up, and its top becomes
                        // the new limit.
                        downId = item.id;
                        maxBottom = (uint)sucTop;
                    }
                    else
                    {
                        LayoutItemBase it = owner.items[item.itemId];
                        if (it == null) continue;
                        // Members of the group just processed are positioned inside that group
                        // rather than linked to downId.
                        if (item.groupId != "" && item.groupId == dtDownLineId)
                        {
                            if (isTop)
                            {
                                // In the barcode row, a member that starts below the barcode's top
                                // and ends below its bottom hangs from the group's bottom. Other
                                // members keep their top alignment inside the group.
                                if (it.itemBase.id != barHr.itemBase.id)
                                {
                                    if (it.itemBase.y > barHr.itemBase.y)
                                    {
                                        if (it.itemBase.y + it.height > barHr.itemBase.y + barHr.height)
                                        {
                                            //Bottom明細
                                            item.align = FreeBarcodeAlignType.Bottom;
                                            item.upItem = "";
                                            item.upDiscance = 0;
                                            item.downItem = dtDownLineId;
                                            item.downDistance = (short)(sucBottom - it.itemBase.y - it.height);
                                        }
                                    }
                                }
                                else
                                {
                                    // The barcode itself becomes BothSide, linked to its group
                                    // with the gap from its own bottom to the group's bottom.
                                    item.align = FreeBarcodeAlignType.BothSide;
                                    item.downItem = dtDownLineId;
                                    item.downDistance = (short)(sucBottom - it.itemBase.y - it.height);
                                }
                            }
                            else
                            {
                                //Bottom明細
                                item.align = FreeBarcodeAlignType.Bottom;
                                // In a group below the barcode row, every member hangs from the
                                // group bottom with the gap between its own bottom and the group's
                                // bottom.
                                item.upDiscance = 0;
                                item.upItem = "";
                                item.downItem = dtDownLineId;
                                item.downDistance = (short)(sucBottom - it.itemBase.y - it.height);

                                // A horizontal line measures that gap from its line width instead
                                // of its box height. A vertical or diagonal member moves on with
                                // the box-based gap already set.
                                if (it is LineItem)
                                {
                                    LineItem line = it as LineItem;
                                    if (line.itemBase.y != line.item.endY)
                                    {
                                        continue;
                                    }
                                    item.downDistance = (short)(sucBottom - it.itemBase.y - line.item.lineWidth);
                                }
                            }
                        }
                        else
                        {
                            // An entry outside any group; a horizontal line's height is its line
                            // width.
                            int height = it.height;
                            if (it is LineItem)
                            {
                                LineItem line = it as LineItem;
                                if (line.itemBase.y == line.item.endY)
                                {
                                    height = line.item.lineWidth;
                                }
                            }
                            if (it != null)
                            {
                                // A standalone Barcode keeps its up link and gains a down link as
                                // BothSide; any other standalone entry becomes bottom-aligned.
                                // Either way the gap runs from its bottom to maxBottom: an item at
                                // 300 with height 40 under a limit of 360 gets 20.
                                if (item.type == FreeBarcodeItemType.Barcode)
                                {
                                    item.align = FreeBarcodeAlignType.BothSide;
                                    item.downItem = downId;
                                    item.downDistance = (short)(maxBottom - height - it.itemBase.y);
                                }
                                else
                                {
                                    //Bottom明細
                                    item.align = FreeBarcodeAlignType.Bottom;
                                    item.upItem = "";
                                    item.upDiscance = 0;
                                    item.downItem = downId;
                                    item.downDistance = (short)(maxBottom - height - it.itemBase.y);
                                }
                                // This entry becomes the anchor for the next one up, and its top
                                // becomes the new limit.
                                downId = item.id;
                                maxBottom = (uint)it.itemBase.y;
                            }
                            if (item.groupId != "" && item.groupId != dtDownLineId)
                            {
                                dtDownLineId = "";
                            }
                        }
                    }
                }
            }
            // Vertical and diagonal lines are linked only after every other entry exists, because
            // a neighbour needs an entry before a line can link to it.
            MakeVLine();

            // Pushes the entry types back onto the layout items' isFreeItem flags.
            ResetItemFree();

            // Each entry records its layout item's TextBoxEx setting, so it is stored with the
            // model.
            foreach (neoXLayoutFreeBarcodeItem fi in freeBarcode.items)
            {
                LayoutItemBase ibase = owner.items[fi.itemId];
                if (ibase != null)
                {
                    fi.isUseTextBoxEx = ibase.isUseTextBoxExFree;
                }
            }
            maked = true;
        }
        /// <summary>
        /// Sets an entry's stored height. Plain lines use their line width when horizontal and
        /// their vertical span otherwise. FreeItem images and stacked or two-dimensional barcodes
        /// store 0. Other Fix and Free items take their row height from hs, or 0 when hs is null or
        /// lacks the id. Group and Barcode entries get 0.
        /// </summary>
        private void SetFreeSizeItemHeight(neoXLayoutFreeBarcodeItem item, string id, Dictionary<string, int> hs)
        {
            if (owner == null) return;
            // Builds the id lookup on the first call after ResetItemUpLink cleared it.
            if (resetUpItems.Count <= 0)
            {
                List<LayoutItemBase> alls = owner.items.ToList();
                foreach (var it in alls)
                {
                    resetUpItems[it.itemBase.id] = it;
                }
            }

            if (!resetUpItems.ContainsKey(id)) return;
            if (item == null)
            {
                item = GetItem(id);
            }
            // Does nothing when the passed entry belongs to another layout item.
            if (item.itemId != id) return;

            var fi = resetUpItems[id];
            if (fi is LineItem)
            {
                LineItem line = fi as LineItem;
                // Rectangles and other non-plain line kinds keep whatever height the entry already
                // had.
                if (line.item.lineItemType == LineItemType.Line)
                {
                    if (line.item.y == line.item.endY)
                    {
                        item.height = line.item.lineWidth;
                    }
                    else
                    {
                        item.height = (short)Math.Abs(line.item.y - line.item.endY);
                    }
                }
            }
            else
            {
                if (item.type == FreeBarcodeItemType.FixItem || item.type == FreeBarcodeItemType.FreeItem)
                {
                    if (item.type == FreeBarcodeItemType.FreeItem)
                    {
                        if (fi is BarcodeItem)
                        {
                            //バーコードの場合、0
                            BarcodeItem bi = fi as BarcodeItem;
                            if (bi.IsQR() || bi.item.barType == BarcodeType.PDF417
                                || (bi.item.barType == BarcodeType.RSS &&
                                (bi.item.rss.type == RssType.RssExpandedStacked
                                || bi.item.rss.type == RssType.Rss14Stacked
                                || bi.item.rss.type == RssType.Rss14StackedOmni)))
                            {
                                item.height = 0;
                                return;
                            }
                        }

                        if (fi is ImageItem)
                        {
                            item.height = 0;
                            return;
                        }
                    }

                    if (hs == null || !hs.ContainsKey(id))
                    {
                        item.height = 0;
                    }
                    else
                    {
                        item.height = (short)hs[id];
                    }
                }
                else item.height = 0;
            }

        }

        /// <summary>
        /// フリーバーコードの情報をすべて削除
        /// </summary>
        private void ResetFreeBarcodeItem()
        {
            // Refills the pools and drops every entry, leaving an empty model with all ids free.
            InitIds();
            freeBarcode.items.Clear();
        }

        /// <summary>
        /// 垂線情報を作成
        /// </summary>
        public void ResetVLine(Dictionary<neoXLayoutFreeBarcodeItem, int> fiYs,
            Dictionary<neoXLayoutFreeBarcodeItem, int> fiBs, List<neoXLayoutFreeBarcodeItem> vLinesItems)
        {
            // Moves vertical and diagonal lines after every other entry has been placed. fiYs and
            // fiBs hold the placed top and bottom of each printed entry, and each line is
            // re-anchored through its up or down link according to its alignment.
            if (!owner.header.isFreeBarcode) return;
            PartnerLabel label = owner.GetLabel();
            foreach (neoXLayoutFreeBarcodeItem fi in vLinesItems)
            {
                LayoutItemBase item = owner.items[fi.itemId];
                if (item == null) continue;
                LineItem line = item as LineItem;
                if (line == null) continue;
                // Horizontal lines are skipped; they were positioned with the rows.
                if (line.item.y == line.item.endY) continue;
                // A top-aligned line keeps its length and is shifted so its start sits upDiscance
                // below the nearest printed anchor above. When no anchor printed, it sits below
                // the top margin, or below the bottom margin when the page is turned 180 degrees.
                if (fi.align == FreeBarcodeAlignType.Top)
                {
                    if (fi.upItem == "")
                    {

                    }
                    else
                    {
                        // When the direct anchor did not print, the walk follows its up links to
                        // the first one that did.
                        var up = GetItemFree(fi.upItem);

                        if (up != null && fiBs.ContainsKey(up))
                        {

                        }
                        else
                        {
                            while (up.upItem != "")
                            {
                                up = GetItemFree(up.upItem);
                                if (up != null && fiBs.ContainsKey(up))
                                {
                                    break;
                                }
                            }
                        }
                        if (fiBs.ContainsKey(up))
                        {
                            int ud = fiBs[up] + fi.upDiscance;

                            int s = line.item.y;

                            // Both ends shift by the same amount: with an anchor bottom of 120,
                            // upDiscance 5 and the line at 100..160, y becomes 125 and endY 185.
                            line.item.y = (short)ud;
                            line.item.endY = (short)(line.item.endY + (ud - s));
                        }
                        else
                        {
                            int ud = (int)(owner.printSetting.pageDir == PageDir.Dir180 ?
                                        label.bottomMarginD : label.topMarginD) + fi.upDiscance;

                            int s = line.item.y;

                            line.item.y = (short)ud;
                            line.item.endY = (short)(line.item.endY + (ud - s));
                        }
                    }
                    // If the line also links down to a visible horizontal line, its end is pulled
                    // to that line's y minus the stored gap, so the line stretches or shrinks.
                    if (fi.downItem != "")
                    {
                        var dowmIteId = GetDownLineId(line.item.id);
                        LayoutItemBase dItem = owner.items[dowmIteId];
                        if (dItem == null) continue;
                        LineItem dowmLine = dItem as LineItem;
                        if (dowmLine.item.lineItemType != LineItemType.Line) continue;
                        if (dowmLine.item.y != dowmLine.item.endY) continue;
                        if (dowmLine.IsHideInLayout()) continue;
                        line.item.endY = (short)(dowmLine.item.y - GetItem(line.item.id).downDistance);
                        // A line shorter than 2 is given length 2, so it does not collapse to a
                        // point.
                        if (Math.Abs(line.item.y - line.item.endY) < 2)
                        {
                            line.item.endY = (short)(line.item.y + 2);
                        }
                    }

                }
                else if (fi.align == FreeBarcodeAlignType.Bottom)
                {
                    // A bottom-aligned line keeps its length and is shifted so its end sits
                    // downDistance above the nearest printed anchor below. When none printed, it
                    // sits above the layout height minus the bottom margin, or minus the top
                    // margin when turned 180 degrees.
                    if (fi.downItem == "")
                    {

                    }
                    else
                    {
                        var dowm = GetItemFree(fi.downItem);
                        if (dowm != null && fiYs.ContainsKey(dowm))
                        {

                        }
                        else
                        {
                            while (dowm.downItem != "")
                            {
                                dowm = GetItemFree(dowm.downItem);
                                if (dowm != null && fiYs.ContainsKey(dowm))
                                {
                                    break;
                                }
                            }
                        }
                        if (fiYs.ContainsKey(dowm))
                        {
                            int ud = fiYs[dowm] - fi.downDistance;

                            // Both ends shift by the same amount, as in the top-aligned case.
                            int s = line.item.endY;

                            line.item.endY = (short)ud;
                            line.item.y = (short)(line.item.y + (ud - s));
                        }
                        else
                        {
                            int ud = (int)owner.GetHeightD() - (int)(owner.printSetting.pageDir != PageDir.Dir180 ?
                                        label.bottomMarginD : label.topMarginD) - fi.downDistance;

                            int s = line.item.endY;

                            line.item.endY = (short)ud;
                            line.item.y = (short)(line.item.y + (ud - s));
                        }
                    }

                    // An up link to a visible horizontal line then moves only the start, to that
                    // line's y minus the stored up distance.
                    if (fi.upItem != "")
                    {
                        var upId = GetUpLineId(line.item.id);

                        LayoutItemBase upItem = owner.items[upId];
                        if (upItem == null) continue;
                        LineItem upLine = upItem as LineItem;
                        if (upLine.item.lineItemType != LineItemType.Line) continue;
                        if (upLine.item.y != upLine.item.endY) continue;
                        if (upLine.IsHideInLayout()) continue;
                        line.item.y = (short)(upLine.item.y - GetItem(line.item.id).upDiscance);
                        if (Math.Abs(line.item.y - line.item.endY) < 2)
                        {
                            line.item.endY = (short)(line.item.y + 2);
                        }
                    }
                }
                else if (fi.align == FreeBarcodeAlignType.BothSide)
                {
                    // A both-side line sets its start from the anchor above and its end from the
                    // anchor below, independently, so its length follows the space between them.
                    if (fi.upItem != "")
                    {
                        var up = GetItemFree(fi.upItem);
                        if (up != null && fiBs.ContainsKey(up))
                        {

                        }
                        else
                        {
                            while (up.upItem != "")
                            {
                                up = GetItemFree(up.upItem);
                                if (up != null && fiBs.ContainsKey(up))
                                {
                                    break;
                                }
                            }
                        }
                        if (fiBs.ContainsKey(up))
                        {
                            int ud = fiBs[up] + fi.upDiscance;
                            // Only the start moves here.
                            line.item.y = (short)ud;
                        }
                        else
                        {
                            int ud = (int)(owner.printSetting.pageDir == PageDir.Dir180 ?
                                        label.bottomMarginD : label.topMarginD) + fi.upDiscance;
                            line.item.y = (short)ud;
                        }
                    }

                    if (fi.downItem != "")
                    {
                        var dowm = GetItemFree(fi.downItem);
                        if (dowm != null && fiYs.ContainsKey(dowm))
                        {

                        }
                        else
                        {
                            while (dowm.downItem != "")
                            {
                                dowm = GetItemFree(dowm.downItem);
                                if (dowm != null && fiYs.ContainsKey(dowm))
                                {
                                    break;
                                }
                            }
                        }
                        if (fiYs.ContainsKey(dowm))
                        {
                            int ud = fiYs[dowm] - fi.downDistance;
                            // Only the bottom end moves here, so the line keeps the top set above
                            // and stretches.
                            line.item.endY = (short)ud;
                        }
                        else
                        {
                            int ud = (int)owner.GetHeightD() - (int)(owner.printSetting.pageDir != PageDir.Dir180 ?
                                        label.bottomMarginD : label.topMarginD) - fi.downDistance;
                            line.item.endY = (short)ud;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 垂線情報を作成
        /// </summary>
        public void MakeVLine()
        {
            // Decides for every vertical or diagonal line whether it hangs from above, hangs from
            // below, or spans the stretching barcode, and links it accordingly.
            if (!owner.header.isFreeBarcode) return;
            List<LayoutItemBase> alls = owner.items.ToList();
            // bsmax ends as the top and bsmin as the bottom of the stretching barcode's area,
            // taken from the first Barcode entry that is BothSide.
            int bsmin = 0;
            int bsmax = (int)owner.GetHeightD();
            neoXLayoutFreeBarcodeItem barItem = null;

            foreach (var fi in freeBarcode.items)
            {
                if (fi.type == FreeBarcodeItemType.Barcode
                    && fi.align == FreeBarcodeAlignType.BothSide)
                {
                    if (fi.groupId == "")
                    {
                        LayoutItemBase item = owner.items[fi.itemId];
                        // For a standalone barcode the area is its own box.
                        bsmax = item.itemBase.y;
                        bsmin = bsmax + item.height;

                        barItem = fi;
                    }
                    else
                    {
                        // For a barcode inside a group, the area is the union of all members;
                        // horizontal lines count their line width.
                        var bgr = GetGroupItem(fi.itemId);
                        if (bgr != null) 
                        {
                            foreach (var baritem in freeBarcode.items)
                            {
                                if (baritem.groupId == bgr.id)
                                {
                                    LayoutItemBase item = owner.items[baritem.itemId];
                                    if (item != null)
                                    {
                                        LineItem line = item as LineItem;
                                        if (line == null)
                                        {
                                            if (item.itemBase.y < bsmax)
                                            {
                                                bsmax = item.itemBase.y;
                                            }
                                            if (item.itemBase.y + item.height > bsmin)
                                            {
                                                bsmin = item.itemBase.y + item.height;
                                            }
                                        }
                                        else
                                        {
                                            if (line.itemBase.y < bsmax)
                                            {
                                                bsmax = line.itemBase.y;
                                            }
                                            if (line.itemBase.y + line.item.lineWidth > bsmin)
                                            {
                                                bsmin = line.itemBase.y + line.item.lineWidth;
                                            }
                                        }
                                    }
                                }
                            }
                            barItem = bgr;
                        }

                    }
                    // Only the first matching entry is used.
                    break;
                }
            }
            // With no stretching barcode, bsmax becomes int.MaxValue, so every line passes the
            // first test below and goes to MakeVLineUp. MakeVlineBothSide, which reads barItem, is
            // reached only when a stretching barcode exists.
            if (barItem == null)
            {
                bsmax = int.MaxValue;
            }

            //垂線の座標を置換する
            foreach (LayoutItemBase item in alls)
            {
                LineItem line = item as LineItem;
                if (line == null) continue;
                if (line.item.y == line.item.endY) continue;
                // A line drawn upward is flipped so y is its upper end; x and endX are swapped
                // with it, so the segment stays the same.
                if (line.item.endY < line.item.y)
                {
                    int n = line.item.y;
                    line.item.y = line.item.endY;
                    line.item.endY = (short)n;

                    int x = line.item.x;
                    line.item.x = line.item.endX;
                    line.item.endX = (short)x;
                }
            }
            foreach (LayoutItemBase item in alls)
            {
                LineItem line = item as LineItem;
                if (line == null) continue;
                if (line.item.y == line.item.endY) continue;
                int y1 = line.item.y;
                int y2 = line.item.endY;
                int x1 = Math.Min(line.item.x, line.item.endX);
                int x2 = Math.Min(line.item.x, line.item.endX);

                // Both ends above the barcode top: the line hangs from above. Both ends below its
                // bottom: it hangs from below. Otherwise it crosses the barcode area and is linked
                // both ways. For a barcode at 200..260, a line at 50..150 goes up, one at 280..350
                // goes down, and one at 150..300 goes both ways.
                if (y1 < bsmax && y2 < bsmax)
                {
                    MakeVLineUp(line);
                }
                else if (y1 > bsmin && y2 > bsmin)
                {
                    MakeVlineDown(line);
                }
                else
                {
                    MakeVlineBothSide(line, bsmax, bsmin, barItem);
                }
            }
        }

        /// <summary>
        /// Links a line that crosses the barcode area to the nearest item below and the nearest
        /// item above that overlap it horizontally, leaving out the barcode or its group's members.
        /// Horizontal lines touching its ends can then replace those links.
        /// </summary>
        private void MakeVlineBothSide(LineItem line, int yBar, int bBar, neoXLayoutFreeBarcodeItem barItem)
        {
            List<LayoutItemBase> alls = owner.items.ToList();
            int yA = Math.Min(line.item.y, line.item.endY);
            int yB = Math.Max(line.item.y, line.item.endY);
            int xA = Math.Min(line.item.x, line.item.endX);
            int xB = Math.Max(line.item.x, line.item.endX);
            // The barcode row's items are left out, so the line is anchored outside the stretching
            // area.
            List<string> selId = new List<string>();
            if (barItem.type == FreeBarcodeItemType.Group)
            {
                foreach (var fi in freeBarcode.items)
                {
                    if (fi.groupId == barItem.id)
                    {
                        selId.Add(fi.itemId);
                    }
                }
            }
            else
            {
                selId.Add(barItem.itemId);
            }

            // Starting at the layout height means any qualifying item below wins.
            int sidex = (int)owner.GetHeightD();
            string sidexId = "";
            //垂線から下にある物の中からもっとも上にあるものを選ぶ


            foreach (LayoutItemBase item in alls)
            {
                if (item.itemBase.id == line.item.id) continue;
                if (selId.Contains(item.itemBase.id)) continue;
                int xa = 0;
                int xb = 0;
                if (item is LineItem)
                {
                    LineItem near = item as LineItem;
                    xa = Math.Min(near.item.x, near.item.endX);
                    xb = Math.Max(near.item.x, near.item.endX);
                }
                else
                {
                    xa = item.itemBase.x;
                    xb = item.itemBase.x + item.width;
                }
                // Horizontal overlap: either end of the line's x range lies inside the item's
                // range, or the line's range covers the item's. For a line at x 100..100 and an
                // item spanning 80..140, 100 lies inside, so the item qualifies.
                if (
                    (xA >= xa && xA <= xb) || (xB >= xa && xB <= xb) || (xA <= xa && xB >= xb)
                    )
                {
                    // Among overlapping items whose top is at or below the line's bottom, the one
                    // with the smallest top wins.
                    if (yB <= item.itemBase.y)
                    {
                        if (sidex > item.itemBase.y)
                        {
                            sidex = item.itemBase.y;
                            sidexId = item.itemBase.id;
                        }
                    }
                }
            }
            // The down link is made only when the chosen item has an entry. With nothing below,
            // the gap is measured to the layout height: a line ending at 300 on a 400-tall layout
            // gets 100.
            if (sidexId != "")
            {
                var nItem = GetItem(sidexId);
                if (nItem != null)
                {
                    SetDownLineId(line.item.id, sidexId);
                    SetDownDistance(line.item.id, sidex - yB);
                }
            }
            else
            {
                var dl = SetDownLineId(line.item.id, "");
                dl.downDistance = (short)(owner.GetHeightD() - yB);
            }

            int sideb = 0;
            string sidebId = "";
            int sidebb = 0;

            //垂線から上にある物の中からもっとも下にあるものを選ぶ


            foreach (LayoutItemBase item in alls)
            {
                if (item.itemBase.id == line.item.id) continue;
                if (selId.Contains(item.itemBase.id)) continue;
                int xa = 0;
                int xb = 0;

                // For the upward search an item's bottom is its box bottom; for a line it is y
                // plus the line width when horizontal, or plus the vertical span otherwise.
                int yb = 0;
                if (item is LineItem)
                {
                    LineItem near = item as LineItem;
                    if (near.item.y == near.item.endY)
                    {
                        yb = near.item.y + near.item.lineWidth;
                    }
                    else
                    {
                        yb = near.item.y + Math.Abs(near.item.y - near.item.endY);
                    }

                    xa = Math.Min(near.item.x, near.item.endX);
                    xb = Math.Max(near.item.x, near.item.endX);
                }
                else
                {
                    yb = item.itemBase.y + item.height;

                    xa = item.itemBase.x;
                    xb = item.itemBase.x + item.width;
                }
                if (
                    (xA >= xa && xA <= xb) || (xB >= xa && xB <= xb) || (xA <= xa && xB >= xb)
                    )
                {
                    // Among overlapping items whose bottom is at or above the line's top, the one
                    // with the largest bottom wins, and the up gap is the distance between them.
                    if (yb <= yA)
                    {
                        if (sideb < yb)
                        {
                            sideb = yb;
                            sidebId = item.itemBase.id;
                            sidebb = yb;
                        }
                    }
                }
            }

            if (sidebId != "")
            {
                var nItem = GetItem(sidebId);
                if (nItem != null)
                {
                    SetUpLineId(line.item.id, sidebId);
                    SetUpdistance(line.item.id, yA - sidebb);
                }
            }
            else
            {
                var dl = SetUpLineId(line.item.id, "");
                // With nothing above, the up distance is the line's top measured from zero.
                dl.upDiscance = (short)(yA);
            }

            var yitem = GetItem(line.item.id);
            yitem.align = FreeBarcodeAlignType.BothSide;

            // For a strictly vertical line, horizontal lines at its ends take over the links. The
            // line's x must fall within the horizontal line's x range widened by the vertical
            // line's width, and the vertical distance must be within the larger of the two widths.
            if (line.item.x == line.item.endX)
            {
                yA = Math.Min(line.item.y, line.item.endY);
                yB = Math.Max(line.item.y, line.item.endY);
                foreach (LayoutItemBase item in alls)
                {
                    LineItem near = item as LineItem;
                    if (near == null) continue;
                    if (near.item.id == line.item.id) continue;
                    if (near.item.lineItemType != LineItemType.Line) continue;
                    if (near.item.y != near.item.endY) continue;

                    // With MainUISetting.isLinkLine on, a touching end links with gap 0 from
                    // either side. For a vertical line starting at 102 and a horizontal line at 98
                    // with width 3, |102 - 98 - 3| = 1 is within 3, so the up link is made with
                    // distance 0.
                    if (MainUISetting.isLinkLine)
                    {
                        if (Math.Abs(line.item.y - near.item.y - near.item.lineWidth) <= Math.Max(line.item.lineWidth, near.item.lineWidth) &&
                        line.item.x >= Math.Min(near.item.x, near.item.endX) - line.item.lineWidth
                        && line.item.x <= Math.Max(near.item.x, near.item.endX) + line.item.lineWidth)
                        {
                            //Upライン
                            var l = SetUpLineId(line.item.id, near.item.id);
                            SetUpdistance(line.item.id, 0);
                        }
                        if (Math.Abs(near.item.y - line.item.endY) <= Math.Max(line.item.lineWidth, near.item.lineWidth) &&
                            line.item.x >= Math.Min(near.item.x, near.item.endX) - line.item.lineWidth
                            && line.item.x <= Math.Max(near.item.x, near.item.endX) + line.item.lineWidth)
                        {

                            //Downライン
                            var l = SetDownLineId(line.item.id, near.item.id);
                            SetDownDistance(line.item.id, 0);
                        }
                    }
                    else
                    {


                        // With linking off, the end must lie on the far side of the horizontal
                        // line and the real gap is stored: in the same example 102 >= 101 holds,
                        // so the up distance is 1.
                        if (line.item.y >= near.item.y + near.item.lineWidth &&
                        Math.Abs(line.item.y - near.item.y - near.item.lineWidth) <= Math.Max(line.item.lineWidth, near.item.lineWidth) &&
                        line.item.x >= Math.Min(near.item.x, near.item.endX) - line.item.lineWidth
                        && line.item.x <= Math.Max(near.item.x, near.item.endX) + line.item.lineWidth)
                        {
                            //Upライン
                            var l = SetUpLineId(line.item.id, near.item.id);
                            SetUpdistance(line.item.id, line.item.y - near.item.y - near.item.lineWidth);
                        }
                        if (near.item.y >= line.item.endY && Math.Abs(near.item.y - line.item.endY) <= Math.Max(line.item.lineWidth, near.item.lineWidth) &&
                            line.item.x >= Math.Min(near.item.x, near.item.endX) - line.item.lineWidth
                            && line.item.x <= Math.Max(near.item.x, near.item.endX) + line.item.lineWidth)
                        {

                            //Downライン
                            var l = SetDownLineId(line.item.id, near.item.id);
                            SetDownDistance(line.item.id, near.item.y - line.item.endY);
                        }
                    }
                }
                var xitem = GetItem(line.item.id);
                xitem.align = FreeBarcodeAlignType.BothSide;
                // A line with an up link is retyped to FreeItem: its X id goes back to the X pool
                // and it takes an F id. A line without one stays FixItem and gets its height
                // stored.
                if (xitem.upItem != "")
                {
                    xitem.type = FreeBarcodeItemType.FreeItem;
                    xIds.Add(xitem.id);
                    xitem.id = CreateAItemKey(FreeBarcodeItemType.FreeItem);
                }
                else
                {
                    SetFreeSizeItemHeight(xitem, line.item.id, null);
                }
            }
            else
            {
                // For a diagonal line, the start is compared with a horizontal line's y using x,
                // and the end with that y using endX; the end match uses a strict less-than.
                int y1 = line.item.y;
                int y2 = line.item.endY;

                foreach (LayoutItemBase item in alls)
                {
                    LineItem near = item as LineItem;
                    if (near == null) continue;
                    if (near.item.id == line.item.id) continue;
                    if (near.item.lineItemType != LineItemType.Line) continue;
                    if (near.item.y != near.item.endY) continue;

                    if (Math.Abs(line.item.y - near.item.y) <= Math.Max(line.item.lineWidth, near.item.lineWidth) &&
                        line.item.x >= Math.Min(near.item.x, near.item.endX) - line.item.lineWidth
                        && line.item.x <= Math.Max(near.item.x, near.item.endX) + line.item.lineWidth)
                    {
                        //Upライン
                        var l = SetUpLineId(line.item.id, near.item.id);
                        SetUpdistance(line.item.id, 0);
                    }
                    if (Math.Abs(line.item.endY - near.item.y) < Math.Max(line.item.lineWidth, near.item.lineWidth) &&
                        line.item.endX >= Math.Min(near.item.x, near.item.endX) - line.item.lineWidth
                        && line.item.endX <= Math.Max(near.item.x, near.item.endX) + line.item.lineWidth)
                    {

                        //Downライン
                        var l = SetDownLineId(line.item.id, near.item.id);
                        SetDownDistance(line.item.id, 0);
                    }
                }

                // Same retyping rule as for the vertical case.
                var hitem = GetItem(line.item.id);
                hitem.align = FreeBarcodeAlignType.BothSide;
                if (hitem.upItem != "")
                {
                    hitem.type = FreeBarcodeItemType.FreeItem;
                    xIds.Add(hitem.id);
                    hitem.id = CreateAItemKey(FreeBarcodeItemType.FreeItem);
                }
                else
                {
                    SetFreeSizeItemHeight(hitem, line.item.id, null);
                }
            }
        }

        /// <summary>
        /// Links a line lying below the barcode area to the nearest overlapping item below it,
        /// clears its up link and aligns it to the bottom. The end-touching rules of the both-sided
        /// case then apply.
        /// </summary>
        private void MakeVlineDown(LineItem line)
        {
            if (!owner.header.isFreeBarcode) return;
            List<LayoutItemBase> alls = owner.items.ToList();
            // yA is the lower end, from which the gap to the item below is measured.
            int yA = Math.Max(line.itemBase.y, line.item.endY);
            int xA = Math.Min(line.itemBase.x, line.item.endX);
            int xB = Math.Max(line.itemBase.x, line.item.endX);

            int sidey = (int)owner.GetHeightD();
            string sideyId = "";
            //垂線から下にある物の中からもっとも上にあるものを選ぶ

            foreach (LayoutItemBase item in alls)
            {
                if (item.itemBase.id == line.item.id) continue;
                int xa = 0;
                int xb = 0;
                if (item is LineItem)
                {
                    LineItem near = item as LineItem;
                    xa = Math.Min(near.item.x, near.item.endX);
                    xb = Math.Max(near.item.x, near.item.endX);
                }
                else
                {
                    xa = item.itemBase.x;
                    xb = item.itemBase.x + item.width;
                }
                if (
                    (xA >= xa && xA <= xb) || (xB >= xa && xB <= xb) || (xA <= xa && xB >= xb)
                    )
                {
                    // Among overlapping items starting at or below the line's bottom, the one with
                    // the smallest top is the anchor.
                    if (yA <= item.itemBase.y)
                    {
                        if (sidey > item.itemBase.y)
                        {
                            sidey = item.itemBase.y;
                            sideyId = item.itemBase.id;
                        }
                    }
                }
            }

            if (sideyId != "")
            {
                var item = GetItem(sideyId);
                if (item != null)
                {
                    SetDownLineId(line.item.id, sideyId);
                    SetDownDistance(line.item.id, sidey - yA);
                }
            }
            else
            {
                // With nothing below, the gap is measured to the layout height.
                var dl = SetDownLineId(line.item.id, "");
                dl.downDistance = (short)(owner.GetHeightD() - yA);
            }
            var item2 = GetItem(line.item.id);
            item2.align = FreeBarcodeAlignType.Bottom;

            if (line.item.x == line.item.endX)
            {
                // The up link is cleared before the end checks, so only a touching horizontal line
                // can set it.
                SetUpLineId(line.item.id, "");
                int y2 = Math.Min(line.item.y, line.item.endY);
                yA = Math.Max(line.item.y, line.item.endY);
                foreach (LayoutItemBase item in alls)
                {
                    LineItem near = item as LineItem;
                    if (near == null) continue;
                    if (near.item.id == line.item.id) continue;
                    if (near.item.lineItemType != LineItemType.Line) continue;
                    if (near.item.y != near.item.endY) continue;

                    if (MainUISetting.isLinkLine)
                    {


                        if (Math.Abs(line.item.y - near.item.y - near.item.lineWidth) <= Math.Max(line.item.lineWidth, near.item.lineWidth) &&
                        line.item.x >= Math.Min(near.item.x, near.item.endX) - line.item.lineWidth
                        && line.item.x <= Math.Max(near.item.x, near.item.endX) + line.item.lineWidth)
                        {
                            //Upライン
                            var l = SetUpLineId(line.item.id, near.item.id);
                            SetUpdistance(line.item.id, 0);
                        }
                        if (Math.Abs(near.item.y - line.item.endY) <= Math.Max(line.item.lineWidth, near.item.lineWidth) &&
                            line.item.x >= Math.Min(near.item.x, near.item.endX) - line.item.lineWidth
                            && line.item.x <= Math.Max(near.item.x, near.item.endX) + line.item.lineWidth)
                        {

                            //Downライン
                            var l = SetDownLineId(line.item.id, near.item.id);
                            SetDownDistance(line.item.id, 0);
                        }
                    }
                    else
                    {


                        if (line.item.y >= near.item.y + near.item.lineWidth &&
                        Math.Abs(line.item.y - near.item.y - near.item.lineWidth) <= Math.Max(line.item.lineWidth, near.item.lineWidth) &&
                        line.item.x >= Math.Min(near.item.x, near.item.endX) - line.item.lineWidth
                        && line.item.x <= Math.Max(near.item.x, near.item.endX) + line.item.lineWidth)
                        {
                            //Upライン
                            var l = SetUpLineId(line.item.id, near.item.id);
                            SetUpdistance(line.item.id, line.item.y - near.item.y - near.item.lineWidth);
                        }
                        if (near.item.y >= line.item.endY && Math.Abs(near.item.y - line.item.endY) <= Math.Max(line.item.lineWidth, near.item.lineWidth) &&
                            line.item.x >= Math.Min(near.item.x, near.item.endX) - line.item.lineWidth
                            && line.item.x <= Math.Max(near.item.x, near.item.endX) + line.item.lineWidth)
                        {

                            //Downライン
                            var l = SetDownLineId(line.item.id, near.item.id);
                            SetDownDistance(line.item.id, near.item.y - line.item.endY);
                        }
                    }
                }

                var xitem = GetItem(line.item.id);
                xitem.align = FreeBarcodeAlignType.Bottom;
                // As in the both-sided case, an up link turns the line into a FreeItem with a new
                // F id; otherwise its height is stored.
                if (xitem.upItem != "")
                {
                    xitem.type = FreeBarcodeItemType.FreeItem;
                    xIds.Add(xitem.id);
                    xitem.id = CreateAItemKey(FreeBarcodeItemType.FreeItem);
                }
                else
                {
                    SetFreeSizeItemHeight(xitem, line.item.id, null);
                }
            }
            else
            {
                // The diagonal case also clears the up link first, then applies the start-and-end
                // rules of the both-sided diagonal case.
                SetUpLineId(line.item.id, "");
                int y1 = line.item.y;
                int y2 = line.item.endY;

                foreach (LayoutItemBase item in alls)
                {
                    LineItem near = item as LineItem;
                    if (near == null) continue;
                    if (near.item.id == line.item.id) continue;
                    if (near.item.lineItemType != LineItemType.Line) continue;
                    if (near.item.y != near.item.endY) continue;

                    if (Math.Abs(line.item.y - near.item.y) <= Math.Max(line.item.lineWidth, near.item.lineWidth) &&
                        line.item.x >= Math.Min(near.item.x, near.item.endX) - line.item.lineWidth
                        && line.item.x <= Math.Max(near.item.x, near.item.endX) + line.item.lineWidth)
                    {
                        //Upライン
                        var l = SetUpLineId(line.item.id, near.item.id);
                        SetUpdistance(line.item.id, 0);
                    }
                    if (Math.Abs(line.item.endY - near.item.y) < Math.Max(line.item.lineWidth, near.item.lineWidth) &&
                        line.item.endX >= Math.Min(near.item.x, near.item.endX) - line.item.lineWidth
                        && line.item.endX <= Math.Max(near.item.x, near.item.endX) + line.item.lineWidth)
                    {

                        //Downライン
                        var l = SetDownLineId(line.item.id, near.item.id);
                        SetDownDistance(line.item.id, 0);
                    }
                }

                var xitem = GetItem(line.item.id);
                xitem.align = FreeBarcodeAlignType.Bottom;
                if (xitem.upItem != "")
                {
                    xitem.type = FreeBarcodeItemType.FreeItem;
                    xIds.Add(xitem.id);
                    xitem.id = CreateAItemKey(FreeBarcodeItemType.FreeItem);
                }
                else
                {
                    SetFreeSizeItemHeight(xitem, line.item.id, null);
                }
            }
        }

        /// <summary>
        /// Links a line lying above the barcode area, or every line when no stretching barcode
        /// exists, to the nearest overlapping item above it, clears its down link and aligns it to
        /// the top.
        /// </summary>
        private void MakeVLineUp(LineItem line)
        {
            if (!owner.header.isFreeBarcode) return;
            List<LayoutItemBase> alls = owner.items.ToList();
            int yA = Math.Min(line.itemBase.y, line.item.endY);
            int xA = Math.Min(line.itemBase.x, line.item.endX);
            int xB = Math.Max(line.itemBase.x, line.item.endX);

            int sidey = 0;
            string sideyId = "";
            int sideyy = 0;

            //垂線から上にある物の中からもっとも下にあるものを選ぶ

            foreach (LayoutItemBase item in alls)
            {
                if (item.itemBase.id == line.itemBase.id) continue;
                int xa = 0;
                int xb = 0;

                int ya = 0;
                if (item is LineItem)
                {
                    LineItem near = item as LineItem;
                    if (near.itemBase.y == near.item.endY)
                    {
                        ya = near.itemBase.y + near.item.lineWidth;
                    }
                    else
                    {
                        ya = near.itemBase.y + Math.Abs(near.itemBase.y - near.item.endY);
                    }
                    xa = Math.Min(near.itemBase.x, near.item.endX);
                    xb = Math.Max(near.itemBase.x, near.item.endX);
                }
                else
                {
                    ya = item.itemBase.y + item.height;
                    xa = item.itemBase.x;
                    xb = item.itemBase.x + item.width;
                }
                if (
                    (xA >= xa && xA <= xb) || (xB >= xa && xB <= xb) || (xA <= xa && xB >= xb)
                    )
                {
                    // Among overlapping items ending at or above the line's top, the one with the
                    // largest bottom is the anchor. For a line starting at 90, an item ending at
                    // 80 beats one ending at 60, giving an up distance of 10.
                    if (ya <= yA)
                    {
                        if (sidey < ya)
                        {
                            sidey = ya;
                            sideyId = item.itemBase.id;
                            sideyy = ya;
                        }
                    }
                }
            }

            if (sideyId != "")
            {
                var item = GetItem(sideyId);
                if (item != null)
                {
                    SetUpLineId(line.itemBase.id, sideyId);
                    SetUpdistance(line.itemBase.id, yA - sideyy);
                }
            }
            else
            {
                // With nothing above, the up distance is the line's top measured from zero.
                var dl = SetUpLineId(line.itemBase.id, "");
                dl.upDiscance = (short)(yA);
            }


            var item2 = GetItem(line.itemBase.id);
            item2.align = FreeBarcodeAlignType.Top;

            // For a vertical line the ends are written back in top-to-bottom order before the
            // end-touching checks.
            if (line.itemBase.x == line.item.endX)
            {
                SetDownLineId(line.itemBase.id, "");
                var y2 = Math.Min(line.itemBase.y, line.item.endY);
                var y = Math.Max(line.itemBase.y, line.item.endY);
                line.itemBase.y = y2;
                line.item.endY = y;
                foreach (LayoutItemBase item in alls)
                {
                    LineItem near = item as LineItem;
                    if (near == null) continue;
                    if (near.item.id == line.itemBase.id) continue;
                    if (near.item.lineItemType != LineItemType.Line) continue;
                    if (near.item.y != near.item.endY) continue;

                    if (MainUISetting.isLinkLine)
                    {
                        if (Math.Abs(line.item.y - near.item.y - near.item.lineWidth) <= Math.Max(line.item.lineWidth, near.item.lineWidth) &&
                        line.item.x >= Math.Min(near.item.x, near.item.endX) - line.item.lineWidth
                        && line.item.x <= Math.Max(near.item.x, near.item.endX) + line.item.lineWidth)
                        {
                            //Upライン
                            var l = SetUpLineId(line.item.id, near.item.id);
                            SetUpdistance(line.item.id, 0);
                        }
                        if (Math.Abs(near.item.y - line.item.endY) <= Math.Max(line.item.lineWidth, near.item.lineWidth) &&
                            line.item.x >= Math.Min(near.item.x, near.item.endX) - line.item.lineWidth
                            && line.item.x <= Math.Max(near.item.x, near.item.endX) + line.item.lineWidth)
                        {

                            //Downライン
                            var l = SetDownLineId(line.item.id, near.item.id);
                            SetDownDistance(line.item.id, 0);
                        }
                    }
                    else
                    {


                        if (line.item.y >= near.item.y + near.item.lineWidth &&
                        Math.Abs(line.item.y - near.item.y - near.item.lineWidth) <= Math.Max(line.item.lineWidth, near.item.lineWidth) &&
                        line.item.x >= Math.Min(near.item.x, near.item.endX) - line.item.lineWidth
                        && line.item.x <= Math.Max(near.item.x, near.item.endX) + line.item.lineWidth)
                        {
                            //Upライン
                            var l = SetUpLineId(line.item.id, near.item.id);
                            SetUpdistance(line.item.id, line.item.y - near.item.y - near.item.lineWidth);
                        }
                        if (near.item.y >= line.item.endY && Math.Abs(near.item.y - line.item.endY) <= Math.Max(line.item.lineWidth, near.item.lineWidth) &&
                            line.item.x >= Math.Min(near.item.x, near.item.endX) - line.item.lineWidth
                            && line.item.x <= Math.Max(near.item.x, near.item.endX) + line.item.lineWidth)
                        {

                            //Downライン
                            var l = SetDownLineId(line.item.id, near.item.id);
                            SetDownDistance(line.item.id, near.item.y - line.item.endY);
                        }
                    }
                }

                var xitem = GetItem(line.item.id);
                xitem.align = FreeBarcodeAlignType.Top;

                // Here a down link, not an up link, is what retypes the line to FreeItem with a
                // new F id.
                if (xitem.downItem != "")
                {
                    xitem.type = FreeBarcodeItemType.FreeItem;
                    xIds.Add(xitem.id);
                    xitem.id = CreateAItemKey(FreeBarcodeItemType.FreeItem);
                }
                else
                {
                    SetFreeSizeItemHeight(xitem, line.item.id, null);
                }
            }
            else
            {
                SetDownLineId(line.itemBase.id, "");
                int y1 = line.item.y;
                int y2 = line.item.endY;
                // A diagonal line drawn upward is flipped, swapping both coordinates, so y is its
                // upper end.
                if (y1 > y2)
                {
                    int n = line.item.x;
                    line.item.x = line.item.endX;
                    line.item.endX = (short)n;

                    line.item.y = (short)y2;
                    line.item.endY = (short)y1;
                }

                foreach (LayoutItemBase item in alls)
                {
                    LineItem near = item as LineItem;
                    if (near == null) continue;
                    if (near.item.id == line.item.id) continue;
                    if (near.item.lineItemType != LineItemType.Line) continue;
                    if (near.item.y != near.item.endY) continue;

                    if (Math.Abs(line.item.y - near.item.y) <= Math.Max(line.item.lineWidth, near.item.lineWidth) &&
                        line.item.x >= Math.Min(near.item.x, near.item.endX) - line.item.lineWidth
                        && line.item.x <= Math.Max(near.item.x, near.item.endX) + line.item.lineWidth)
                    {
                        //Upライン
                        var l = SetUpLineId(line.item.id, near.item.id);
                        SetUpdistance(line.item.id, 0);
                    }
                    if (Math.Abs(line.item.endY - near.item.y) < Math.Max(line.item.lineWidth, near.item.lineWidth) &&
                        line.item.endX >= Math.Min(near.item.x, near.item.endX) - line.item.lineWidth
                        && line.item.endX <= Math.Max(near.item.x, near.item.endX) + line.item.lineWidth)
                    {

                        //Downライン
                        var l = SetDownLineId(line.item.id, near.item.id);
                        SetDownDistance(line.item.id, 0);
                    }
                }

                var xitem = GetItem(line.item.id);
                xitem.align = FreeBarcodeAlignType.Top;
                if (xitem.downItem != "")
                {
                    xitem.type = FreeBarcodeItemType.FreeItem;
                    xIds.Add(xitem.id);
                    xitem.id = CreateAItemKey(FreeBarcodeItemType.FreeItem);
                }
                else
                {
                    SetFreeSizeItemHeight(xitem, line.item.id, null);
                }
            }
        }

        /// <summary>
        /// フリー帳票して保存したときに、整理する
        /// </summary>
        public void ResetItemLoc()
        {


            // Recomputes positions for printing: top entries are placed downward from their
            // anchors, bottom entries upward, then the barcode region is sized between them,
            // vertical lines are moved and groups resized. fiYs and fiBs record each placed
            // entry's top and bottom. Entries that do not print get no record, so links pass over
            // them and the space closes.
            var label = owner.GetLabel();
            Dictionary<neoXLayoutFreeBarcodeItem, int> fiYs = new Dictionary<neoXLayoutFreeBarcodeItem, int>();
            Dictionary<neoXLayoutFreeBarcodeItem, int> fiBs = new Dictionary<neoXLayoutFreeBarcodeItem, int>();

            List<neoXLayoutFreeBarcodeItem> topItems = new List<neoXLayoutFreeBarcodeItem>();
            List<neoXLayoutFreeBarcodeItem> barItems = new List<neoXLayoutFreeBarcodeItem>();
            List<neoXLayoutFreeBarcodeItem> bottomItems = new List<neoXLayoutFreeBarcodeItem>();
            List<neoXLayoutFreeBarcodeItem> vLinesItems = new List<neoXLayoutFreeBarcodeItem>();

            this.GetSaveItems(ref topItems, ref barItems, ref bottomItems, ref vLinesItems);
            //上の座標を決める
            foreach (neoXLayoutFreeBarcodeItem fi in topItems)
            {
                int ud = 0;
                // An entry without an up link is measured from zero, not from the margin.
                if (fi.upItem != "")
                {
                    var up = GetItemFree(fi.upItem);
                    if (up != null && fiBs.ContainsKey(up))
                    {
                        ud = fiBs[up];
                    }
                    else
                    {
                        // When the direct neighbour above was not printed on this row, this
                        // follows the chain up to the nearest printed one. The loop stops at the
                        // first printed anchor found, and that anchor sets ud.
                        while (up.upItem != "")
                        {
                            up = GetItemFree(up.upItem);
                            if (up != null && fiBs.ContainsKey(up))
                            {
                                ud = fiBs[up];
                                break;
                            }
                        }
                        // When no printed anchor is found up the chain, the entry is measured from
                        // the top margin, or from the bottom margin when the page is turned 180
                        // degrees.
                        if (ud <= 0)
                        {
                            ud = (int)(owner.printSetting.pageDir == PageDir.Dir180 ?
                                        label.bottomMarginD : label.topMarginD);
                        }
                    }
                }
                // A group sits at the anchor plus its gap, and each printed member at the group
                // top plus its own offset. With an anchor bottom of 100, a group gap of 8 and a
                // member offset of 4, the member lands at 112.
                if (fi.type == FreeBarcodeItemType.Group)
                {
                    int baseY = ud + fi.upDiscance;
                    int baseB = 0;
                    bool flag = false;
                    foreach (var sub in topItems)
                    {
                        if (sub.groupId == fi.id)
                        {
                            LayoutItemBase item = owner.items[sub.itemId];
                            if (item == null) continue;
                            if (IsPrint(item))
                            {
                                flag = true;
                                LineItem line = item as LineItem;
                                if (line == null)
                                {
                                    item.itemBase.y = (short)(baseY + sub.upDiscance);
                                    // The group's bottom becomes the lowest bottom among its
                                    // printed members.
                                    if (baseB < item.itemBase.y + item.height)
                                    {
                                        baseB = item.itemBase.y + item.height;
                                    }
                                    fiYs[sub] = (int)(item.itemBase.y);
                                    fiBs[sub] = item.itemBase.y + item.height;
                                }
                                else
                                {
                                    // Vertical or diagonal members are not moved here.
                                    if (line.itemBase.y != line.item.endY)
                                    {
                                        continue;
                                    }
                                    line.itemBase.y = (short)(baseY + sub.upDiscance);
                                    line.item.endY = line.itemBase.y;
                                    if (baseB < line.itemBase.y + line.item.lineWidth)
                                    {
                                        baseB = line.itemBase.y + line.item.lineWidth;
                                    }
                                    fiYs[sub] = (int)(item.itemBase.y);
                                    fiBs[sub] = item.itemBase.y + line.item.lineWidth;
                                }
                            }
                        }
                    }
                    // A group with no printed member gets no record, so entries linked to it fall
                    // through to its own anchor.
                    if (flag)
                    {
                        fiBs[fi] = baseB;
                        fiYs[fi] = baseY;
                    }
                }
                else
                {
                    // Standalone top entries sit at the anchor plus their gap; grouped ones were
                    // placed with their group.
                    LayoutItemBase item = owner.items[fi.itemId];
                    if (item == null) continue;
                    if (fi.groupId == "")
                    {
                        if (IsPrint(item))
                        {
                            int baseB = 0;
                            //itemがlineItem
                            LineItem line = item as LineItem;
                            if (line == null)
                            {
                                item.itemBase.y = (short)(ud + fi.upDiscance);
                                baseB = item.itemBase.y + item.height;
                            }
                            else
                            {
                                if (line.itemBase.y != line.item.endY)
                                {
                                    continue;
                                }
                                line.itemBase.y = (short)(ud + fi.upDiscance);
                                line.item.endY = line.itemBase.y;
                                baseB = item.itemBase.y + line.item.lineWidth;
                            }
                            fiYs[fi] = (int)(item.itemBase.y);
                            fiBs[fi] = baseB;
                        }
                    }
                }
            }

            //下の座標を決める
            foreach (neoXLayoutFreeBarcodeItem fi in bottomItems)
            {
                // An entry without a down link hangs from the layout height itself. When a link
                // exists but no printed anchor is found, it hangs from the height minus the bottom
                // margin, or minus the top margin when turned 180 degrees.
                int downT = (int)owner.GetHeightD();
                if (fi.downItem != "")
                {
                    var down = GetItemFree(fi.downItem);
                    if (down != null && fiYs.ContainsKey(down))
                    {
                        downT = fiYs[down];
                    }
                    else
                    {
                        while (down.downItem != "")
                        {
                            down = GetItemFree(down.downItem);
                            if (down != null && fiYs.ContainsKey(down))
                            {
                                downT = fiYs[down];
                                break;
                            }
                        }
                        if (downT >= owner.GetHeightD())
                        {
                            downT = (int)owner.GetHeightD() - (int)(owner.printSetting.pageDir != PageDir.Dir180 ?
                                        label.bottomMarginD : label.topMarginD);
                        }
                    }

                }
                if (fi.type == FreeBarcodeItemType.Group)
                {
                    // The group bottom is the anchor top minus the gap, and each printed member's
                    // bottom sits sub.downDistance above it. With an anchor at 380, a gap of 10, a
                    // member gap of 5 and height 20, the member lands at 345.
                    int baseB = downT - fi.downDistance;
                    bool flag = false;
                    // The group top starts at its bottom and moves up to the highest member top.
                    int baseT = baseB;
                    foreach (var sub in bottomItems)
                    {
                        if (sub.groupId == fi.id)
                        {
                            LayoutItemBase item = owner.items[sub.itemId];
                            if (item == null) continue;
                            if (IsPrint(item))
                            {
                                flag = true;
                                LineItem line = item as LineItem;
                                if (line == null)
                                {
                                    item.itemBase.y = (short)(baseB - sub.downDistance - item.height);
                                    if (item.itemBase.y < baseT)
                                    {
                                        baseT = item.itemBase.y;
                                    }
                                    fiYs[sub] = (int)(item.itemBase.y);
                                    fiBs[sub] = item.itemBase.y + item.height;
                                }
                                else
                                {
                                    if (line.itemBase.y != line.item.endY)
                                    {
                                        continue;
                                    }
                                    line.itemBase.y = (short)(baseB - sub.downDistance - line.item.lineWidth);
                                    line.item.endY = line.itemBase.y;
                                    if (item.itemBase.y < baseT)
                                    {
                                        baseT = item.itemBase.y;
                                    }
                                    fiYs[sub] = (int)(item.itemBase.y);
                                    fiBs[sub] = item.itemBase.y + line.item.lineWidth;
                                }
                            }
                        }
                    }
                    if (flag)
                    {
                        fiBs[fi] = baseB;
                        fiYs[fi] = baseT;
                    }
                }
                else
                {
                    LayoutItemBase item = owner.items[fi.itemId];
                    if (item == null) continue;
                    if (fi.groupId == "")
                    {
                        if (IsPrint(item))
                        {
                            LineItem line = item as LineItem;
                            if (line == null)
                            {
                                // A standalone bottom entry sits with its bottom downDistance
                                // above the anchor top.
                                item.itemBase.y = (short)(downT - item.height - fi.downDistance);
                                fiYs[fi] = (int)(item.itemBase.y);
                                fiBs[fi] = item.itemBase.y + item.height;
                            }
                            else
                            {
                                if (line.itemBase.y != line.item.endY)
                                {
                                    continue;
                                }
                                line.itemBase.y = (short)(downT - fi.downDistance - line.item.lineWidth);
                                line.item.endY = line.itemBase.y;
                                fiYs[fi] = (int)(item.itemBase.y);
                                fiBs[fi] = item.itemBase.y + line.item.lineWidth;
                            }
                        }
                    }
                }
            }

            //バーコードの座標を決める
            foreach (neoXLayoutFreeBarcodeItem fi in barItems)
            {
                // The barcode region runs from baseT, the anchor bottom above plus the up gap, to
                // baseB, the anchor top below minus the down gap.
                if (fi.type == FreeBarcodeItemType.Group)
                {
                    int baseT = fi.upDiscance;
                    int baseB = (int)owner.GetHeightD() - fi.downDistance;
                    if (fi.upItem != "")
                    {
                        var up = GetItemFree(fi.upItem);
                        if (up != null && fiBs.ContainsKey(up))
                        {
                            baseT += fiBs[up];
                        }
                        else
                        {
                            while (up.upItem != "")
                            {
                                up = GetItemFree(up.upItem);
                                if (up != null && fiBs.ContainsKey(up))
                                {
                                    baseT += fiBs[up];
                                    break;
                                }
                            }
                            // If baseT still equals the gap, no printed anchor above was found, so
                            // the margin is added instead.
                            if (baseT <= fi.upDiscance)
                            {
                                baseT += (int)(owner.printSetting.pageDir == PageDir.Dir180 ?
                                        label.bottomMarginD : label.topMarginD);
                            }
                        }
                    }
                    if (fi.downItem != "")
                    {
                        var down = GetItemFree(fi.downItem);
                        if (down != null && fiYs.ContainsKey(down))
                        {
                            baseB = fiYs[down] - fi.downDistance;
                        }
                        else
                        {
                            while (down.downItem != "")
                            {
                                down = GetItemFree(down.downItem);
                                if (down != null && fiYs.ContainsKey(down))
                                {
                                    baseB = fiYs[down] - fi.downDistance;
                                    break;
                                }
                            }
                            // Likewise, when no printed anchor below was found, baseB falls back
                            // to the layout height minus the gap and the bottom margin.
                            if (baseB >= owner.GetHeightD() - fi.downDistance)
                            {
                                baseB = (int)owner.GetHeightD() - fi.downDistance - (int)(owner.printSetting.pageDir != PageDir.Dir180 ?
                                        label.bottomMarginD : label.topMarginD);
                            }
                        }
                    }
                    // The region is recorded for the group before its members, so vertical lines
                    // can anchor to it.
                    fiYs[fi] = baseT;
                    fiBs[fi] = baseB;

                    foreach (var sub in barItems)
                    {
                        if (sub.groupId != fi.id) continue;
                        LayoutItemBase item = owner.items[sub.itemId];
                        if (item == null) continue;

                        LineItem line = item as LineItem;
                        if (line == null)
                        {
                            // Inside the barcode group, top-aligned members follow baseT and
                            // bottom-aligned members follow baseB.
                            if (sub.align == FreeBarcodeAlignType.Top)
                            {
                                if (IsPrint(item))
                                {
                                    item.itemBase.y = (short)(baseT + sub.upDiscance);
                                    fiYs[sub] = (int)(item.itemBase.y);
                                    fiBs[sub] = item.itemBase.y + item.height;
                                }
                            }
                            if (sub.align == FreeBarcodeAlignType.Bottom)
                            {
                                if (IsPrint(item))
                                {
                                    item.itemBase.y = (short)(baseB - sub.downDistance - item.height);
                                    fiYs[sub] = (int)(item.itemBase.y);
                                    fiBs[sub] = item.itemBase.y + item.height;
                                }
                            }
                            // The stretching barcode fills its slot from ubase to blase. When its
                            // readable text prints (hriLoc other than Attribute or None), the text
                            // height and a further 6 come off the bar height: a slot 120..220 with
                            // a bitmap font of height 24 at multiplier 1 gives 100 - 24 - 6 = 70.
                            // The result is at least 1.
                            if (sub.align == FreeBarcodeAlignType.BothSide)
                            {
                                BarcodeItem bi = item as BarcodeItem;
                                if (bi == null) continue;
                                int ubase = baseT + sub.upDiscance;
                                int blase = baseB - sub.downDistance;
                                int fheight = 0;
                                NeoFont font = owner.owner.owner.owner.fontManager.GetFont((int)bi.myFont.fontNo);
                                if (font == null) continue;
                                // An outline font gives the text height directly; a bitmap font
                                // gives a base height times the item's multiplier.
                                if (font.isOutLine)
                                {
                                    fheight = bi.myFont.height;
                                }
                                else
                                {
                                    fheight = font.fontHeight * bi.myFont.height;
                                }
                                int sheight = blase - ubase - fheight - 6;
                                if (bi.item.barcode.hriLoc == HriLocation.Attribute
                                    || bi.item.barcode.hriLoc == HriLocation.None)
                                {
                                    sheight = blase - ubase;
                                }
                                if (sheight <= 0)
                                {
                                    sheight = 1;
                                }
                                bi.itemBase.y = (short)ubase;
                                bi.item.barcode.height = (short)sheight;
                                // The barcode is then measured and rebuilt with the new bar
                                // height.
                                bi.MakeSize(DataCenter.GetET());
                                bi.Make(DataCenter.GetET());
                                fiYs[sub] = ubase;
                                fiBs[sub] = blase;
                            }


                        }
                        else
                        {
                            if (sub.align == FreeBarcodeAlignType.Top)
                            {
                                if (IsPrint(item))
                                {
                                    if (line.itemBase.y != line.item.endY)
                                    {
                                        continue;
                                    }
                                    line.itemBase.y = (short)(baseT + sub.upDiscance);
                                    line.item.endY = line.itemBase.y;
                                    fiYs[sub] = (int)(item.itemBase.y);
                                    fiBs[sub] = item.itemBase.y + line.item.lineWidth;
                                }
                            }
                            if (sub.align == FreeBarcodeAlignType.Bottom)
                            {
                                if (IsPrint(item))
                                {
                                    if (line.itemBase.y != line.item.endY)
                                    {
                                        continue;
                                    }
                                    line.itemBase.y = (short)(baseB - sub.downDistance - line.item.lineWidth);
                                    line.item.endY = line.itemBase.y;
                                    fiYs[sub] = (int)(item.itemBase.y);
                                    fiBs[sub] = item.itemBase.y + line.item.lineWidth;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Members of a barcode group were placed with their group, and only Barcode
                    // entries are handled here.
                    if (fi.groupId != "") continue;
                    if (fi.type != FreeBarcodeItemType.Barcode) continue;
                    LayoutItemBase item = owner.items[fi.itemId];
                    if (item == null) continue;
                    BarcodeItem bi = item as BarcodeItem;
                    if (bi == null) continue;
                    // A barcode not in a group is placed here only when its alignment is BothSide. One
                    // aligned to the top or the bottom outside a group is not placed by this loop.
                    if (fi.align != FreeBarcodeAlignType.BothSide) continue;

                    // Same region calculation and bar-height rule as for a barcode inside a group.
                    int baseT = fi.upDiscance;
                    int baseB = (int)owner.GetHeightD() - fi.downDistance;
                    if (fi.upItem != "")
                    {
                        var up = GetItemFree(fi.upItem);
                        if (up != null && fiBs.ContainsKey(up))
                        {
                            baseT += fiBs[up];
                        }
                        else
                        {
                            while (up.upItem != "")
                            {
                                up = GetItemFree(up.upItem);
                                if (up != null && fiBs.ContainsKey(up))
                                {
                                    baseT += fiBs[up];
                                    break;
                                }
                            }
                            if (baseT <= fi.upDiscance)
                            {
                                baseT += (int)(owner.printSetting.pageDir == PageDir.Dir180 ?
                                        label.bottomMarginD : label.topMarginD);
                            }
                        }
                    }
                    if (fi.downItem != "")
                    {
                        var down = GetItemFree(fi.downItem);
                        if (down != null && fiYs.ContainsKey(down))
                        {
                            baseB = fiYs[down] - fi.downDistance;
                        }
                        else
                        {
                            while (down.downItem != "")
                            {
                                down = GetItemFree(down.downItem);
                                if (down != null && fiYs.ContainsKey(down))
                                {
                                    baseB = fiYs[down] - fi.downDistance;
                                    break;
                                }
                            }
                            if (baseB >= owner.GetHeightD() - fi.downDistance)
                            {
                                baseB = (int)owner.GetHeightD() - fi.downDistance - (int)(owner.printSetting.pageDir != PageDir.Dir180 ?
                                        label.bottomMarginD : label.topMarginD);
                            }
                        }
                    }

                    int fheight = 0;
                    NeoFont font = owner.owner.owner.owner.fontManager.GetFont((int)bi.myFont.fontNo);
                    if (font == null) continue;
                    if (font.isOutLine)
                    {
                        fheight = bi.myFont.height;
                    }
                    else
                    {
                        fheight = font.fontHeight * bi.myFont.height;
                    }
                    int sheight = baseB - baseT - fheight - 6;
                    if (bi.item.barcode.hriLoc == HriLocation.Attribute
                                    || bi.item.barcode.hriLoc == HriLocation.None)
                    {
                        sheight = baseB - baseT;
                    }
                    if (sheight <= 0)
                    {
                        sheight = 1;
                    }
                    bi.itemBase.y = (short)baseT;
                    bi.item.barcode.height = (short)sheight;
                    bi.MakeSize(DataCenter.GetET());
                    bi.Make(DataCenter.GetET());
                    // The whole slot is recorded, so vertical lines anchored to the barcode use
                    // its full extent.
                    fiYs[fi] = baseT;
                    fiBs[fi] = baseB;
                }
            }

            //垂線の座標を決める
            ResetVLine(fiYs, fiBs, vLinesItems);

            //グループの位置を設定する
            foreach (var g in owner.groups)
            {
                // Groups are resized after every item has moved, so their boxes follow the new
                // positions.
                g.Resize();
            }
            isReadOk = true;
        }
        /// <summary>
        /// Decides whether an entry takes space. A free item prints when not hidden and not empty,
        /// except a TextBoxEx free text, which prints whenever it is not hidden. A fixed item
        /// always prints except an empty TextBoxEx text, so fixed items keep their space even when
        /// hidden.
        /// </summary>
        private static bool IsPrint(LayoutItemBase item)
        {


            if (item.isFreeItem)
            {
                if (item is TextItem)
                {
                    if (((TextItem)item).isUseTextBoxExFree) 
                    {
                        return !item.IsHideInLayout();
                    }
                }
                return !item.IsHideInLayout() && !item.isNull;
            }
            else
            {
                if (item is TextItem)
                {
                    TextItem tx = item as TextItem;
                    if (tx.isUseTextBoxExFree && item.isNull)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// Same placement as ResetItemLoc for one preset row, with three differences: layout items
        /// come from the static ownerItems filled by CheckBarcodeMinHeight, a stretched barcode
        /// gets its y, bar height and box height set directly instead of being rebuilt, and
        /// vertical lines are not moved.
        /// </summary>
        private void ResetItemLocEx()
        {

            Dictionary<neoXLayoutFreeBarcodeItem, int> fiYs = new Dictionary<neoXLayoutFreeBarcodeItem, int>();
            Dictionary<neoXLayoutFreeBarcodeItem, int> fiBs = new Dictionary<neoXLayoutFreeBarcodeItem, int>();

            List<neoXLayoutFreeBarcodeItem> topItems = new List<neoXLayoutFreeBarcodeItem>();
            List<neoXLayoutFreeBarcodeItem> barItems = new List<neoXLayoutFreeBarcodeItem>();
            List<neoXLayoutFreeBarcodeItem> bottomItems = new List<neoXLayoutFreeBarcodeItem>();
            List<neoXLayoutFreeBarcodeItem> vLinesItems = new List<neoXLayoutFreeBarcodeItem>();

            GetSaveItems(ref topItems, ref barItems, ref bottomItems, ref vLinesItems);

            PartnerLabel pLabel = owner.GetLabel();
            //上の座標を決める
            foreach (neoXLayoutFreeBarcodeItem fi in topItems)
            {
                int ud = 0;
                if (fi.upItem != "")
                {
                    var up = GetItemFree(fi.upItem);
                    if (up != null && fiBs.ContainsKey(up))
                    {
                        ud = fiBs[up];
                    }
                    else
                    {
                        while (up.upItem != "")
                        {
                            up = GetItemFree(up.upItem);
                            if (up != null && fiBs.ContainsKey(up))
                            {
                                ud = fiBs[up];
                                break;
                            }
                        }
                        if (ud <= 0)
                        {
                            ud = (int)(owner.printSetting.pageDir == PageDir.Dir180 ?
                                        pLabel.bottomMarginD : pLabel.topMarginD);
                        }
                    }
                }
                if (fi.type == FreeBarcodeItemType.Group)
                {
                    int baseY = ud + fi.upDiscance;
                    int baseB = 0;
                    bool flag = false;
                    foreach (var sub in topItems)
                    {
                        if (sub.groupId == fi.id)
                        {
                            LayoutItemBase item = ownerItems[sub.itemId];
                            if (item == null) continue;
                            if (IsPrint(item))
                            {
                                flag = true;
                                LineItem line = item as LineItem;
                                if (line == null)
                                {
                                    item.itemBase.y = (short)(baseY + sub.upDiscance);
                                    if (baseB < item.itemBase.y + item.height)
                                    {
                                        baseB = item.itemBase.y + item.height;
                                    }
                                    fiYs[sub] = (int)(item.itemBase.y);
                                    fiBs[sub] = item.itemBase.y + item.height;
                                }
                                else
                                {
                                    if (line.itemBase.y != line.item.endY)
                                    {
                                        continue;
                                    }
                                    line.itemBase.y = (short)(baseY + sub.upDiscance);
                                    line.item.endY = line.itemBase.y;
                                    if (baseB < line.itemBase.y + line.item.lineWidth)
                                    {
                                        baseB = line.itemBase.y + line.item.lineWidth;
                                    }
                                    fiYs[sub] = (int)(item.itemBase.y);
                                    fiBs[sub] = item.itemBase.y + line.item.lineWidth;
                                }
                            }
                        }
                    }
                    if (flag)
                    {
                        fiBs[fi] = baseB;
                        fiYs[fi] = baseY;
                    }
                }
                else
                {
                    LayoutItemBase item = ownerItems[fi.itemId];
                    if (item == null) continue;
                    if (fi.groupId == "")
                    {
                        if (IsPrint(item))
                        {
                            int baseB = 0;
                            //itemがlineItem
                            LineItem line = item as LineItem;
                            if (line == null)
                            {
                                item.itemBase.y = (short)(ud + fi.upDiscance);
                                baseB = item.itemBase.y + item.height;
                            }
                            else
                            {
                                if (line.itemBase.y != line.item.endY)
                                {
                                    continue;
                                }
                                line.itemBase.y = (short)(ud + fi.upDiscance);
                                line.item.endY = line.itemBase.y;
                                baseB = item.itemBase.y + line.item.lineWidth;
                            }
                            fiYs[fi] = (int)(item.itemBase.y);
                            fiBs[fi] = baseB;
                        }
                    }
                }
            }

            //下の座標を決める
            foreach (neoXLayoutFreeBarcodeItem fi in bottomItems)
            {
                int downT = (int)owner.GetHeightD();
                if (fi.downItem != "")
                {
                    var down = GetItemFree(fi.downItem);
                    if (down != null && fiYs.ContainsKey(down))
                    {
                        downT = fiYs[down];
                    }
                    else
                    {
                        while (down.downItem != "")
                        {
                            down = GetItemFree(down.downItem);
                            if (down != null && fiYs.ContainsKey(down))
                            {
                                downT = fiYs[down];
                                break;
                            }
                        }
                        if (downT >= owner.GetHeightD())
                        {
                            downT = (int)owner.GetHeightD() - (int)(owner.printSetting.pageDir != PageDir.Dir180 ?
                                        pLabel.bottomMarginD : pLabel.topMarginD);
                        }
                    }

                }
                if (fi.type == FreeBarcodeItemType.Group)
                {
                    int baseB = downT - fi.downDistance;
                    bool flag = false;
                    int baseT = baseB;
                    foreach (var sub in bottomItems)
                    {
                        if (sub.groupId == fi.id)
                        {
                            LayoutItemBase item = ownerItems[sub.itemId];
                            if (item == null) continue;
                            if (IsPrint(item))
                            {
                                flag = true;
                                LineItem line = item as LineItem;
                                if (line == null)
                                {
                                    item.itemBase.y = (short)(baseB - sub.downDistance - item.height);
                                    if (item.itemBase.y < baseT)
                                    {
                                        baseT = item.itemBase.y;
                                    }
                                    fiYs[sub] = (int)(item.itemBase.y);
                                    fiBs[sub] = item.itemBase.y + item.height;
                                }
                                else
                                {
                                    if (line.itemBase.y != line.item.endY)
                                    {
                                        continue;
                                    }
                                    line.itemBase.y = (short)(baseB - sub.downDistance - line.item.lineWidth);
                                    line.item.endY = line.itemBase.y;
                                    if (item.itemBase.y < baseT)
                                    {
                                        baseT = item.itemBase.y;
                                    }
                                    fiYs[sub] = (int)(item.itemBase.y);
                                    fiBs[sub] = item.itemBase.y + line.item.lineWidth;
                                }
                            }
                        }
                    }
                    if (flag)
                    {
                        fiBs[fi] = baseB;
                        fiYs[fi] = baseT;
                    }
                }
                else
                {
                    LayoutItemBase item = ownerItems[fi.itemId];
                    if (item == null) continue;
                    if (fi.groupId == "")
                    {
                        if (IsPrint(item))
                        {
                            LineItem line = item as LineItem;
                            if (line == null)
                            {
                                item.itemBase.y = (short)(downT - item.height - fi.downDistance);
                                fiYs[fi] = (int)(item.itemBase.y);
                                fiBs[fi] = item.itemBase.y + item.height;
                            }
                            else
                            {
                                if (line.itemBase.y != line.item.endY)
                                {
                                    continue;
                                }
                                line.itemBase.y = (short)(downT - fi.downDistance - line.item.lineWidth);
                                line.item.endY = line.itemBase.y;
                                fiYs[fi] = (int)(item.itemBase.y);
                                fiBs[fi] = item.itemBase.y + line.item.lineWidth;
                            }
                        }
                    }
                }
            }

            //バーコードの座標を決める
            foreach (neoXLayoutFreeBarcodeItem fi in barItems)
            {
                if (fi.type == FreeBarcodeItemType.Group)
                {
                    int baseT = fi.upDiscance;
                    int baseB = (int)owner.GetHeightD() - fi.downDistance;
                    if (fi.upItem != "")
                    {
                        var up = GetItemFree(fi.upItem);
                        if (up != null && fiBs.ContainsKey(up))
                        {
                            baseT += fiBs[up];
                        }
                        else
                        {
                            while (up.upItem != "")
                            {
                                up = GetItemFree(up.upItem);
                                if (up != null && fiBs.ContainsKey(up))
                                {
                                    baseT += fiBs[up];
                                    break;
                                }
                            }
                            if (baseT <= fi.upDiscance)
                            {
                                baseT += (int)(owner.printSetting.pageDir == PageDir.Dir180 ?
                                        pLabel.bottomMarginD : pLabel.topMarginD);
                            }
                        }
                    }
                    if (fi.downItem != "")
                    {
                        var down = GetItemFree(fi.downItem);
                        if (down != null && fiYs.ContainsKey(down))
                        {
                            baseB = fiYs[down] - fi.downDistance;
                        }
                        else
                        {
                            while (down.downItem != "")
                            {
                                down = GetItemFree(down.downItem);
                                if (down != null && fiYs.ContainsKey(down))
                                {
                                    baseB = fiYs[down] - fi.downDistance;
                                    break;
                                }
                            }
                            if (baseB >= owner.GetHeightD() - fi.downDistance)
                            {
                                baseB = (int)owner.GetHeightD() - fi.downDistance - (int)(owner.printSetting.pageDir != PageDir.Dir180 ?
                                        pLabel.bottomMarginD : pLabel.topMarginD);
                            }
                        }
                    }
                    fiYs[fi] = baseT;
                    fiBs[fi] = baseB;

                    foreach (var sub in barItems)
                    {
                        if (sub.groupId != fi.id) continue;
                        LayoutItemBase item = ownerItems[sub.itemId];
                        if (item == null) continue;

                        LineItem line = item as LineItem;
                        if (line == null)
                        {
                            if (sub.align == FreeBarcodeAlignType.Top)
                            {
                                if (IsPrint(item))
                                {
                                    item.itemBase.y = (short)(baseT + sub.upDiscance);
                                    fiYs[sub] = (int)(item.itemBase.y);
                                    fiBs[sub] = item.itemBase.y + item.height;
                                }
                            }
                            if (sub.align == FreeBarcodeAlignType.Bottom)
                            {
                                if (IsPrint(item))
                                {
                                    item.itemBase.y = (short)(baseB - sub.downDistance - item.height);
                                    fiYs[sub] = (int)(item.itemBase.y);
                                    fiBs[sub] = item.itemBase.y + item.height;
                                }
                            }
                            if (sub.align == FreeBarcodeAlignType.BothSide)
                            {
                                BarcodeItem bi = item as BarcodeItem;
                                if (bi == null) continue;
                                int ubase = baseT + sub.upDiscance;
                                int blase = baseB - sub.downDistance;
                                int fheight = 0;
                                NeoFont font = owner.owner.owner.owner.fontManager.GetFont((int)bi.myFont.fontNo);
                                if (font == null) continue;
                                if (font.isOutLine)
                                {
                                    fheight = bi.myFont.height;
                                }
                                else
                                {
                                    fheight = font.fontHeight * bi.myFont.height;
                                }
                                int sheight = blase - ubase - fheight - 6;
                                if (bi.item.barcode.hriLoc == HriLocation.Attribute
                                    || bi.item.barcode.hriLoc == HriLocation.None)
                                {
                                    sheight = blase - ubase;
                                }
                                if (sheight <= 0)
                                {
                                    sheight = 1;
                                }
                                // The box height spans the whole slot, while the bar height leaves
                                // room for the readable text.
                                bi.item.y = (short)ubase;
                                bi.item.barcode.height = (short)sheight;
                                bi.height = blase - ubase;
                                fiYs[sub] = ubase;
                                fiBs[sub] = blase;
                            }


                        }
                        else
                        {
                            if (sub.align == FreeBarcodeAlignType.Top)
                            {
                                if (IsPrint(item))
                                {
                                    if (line.itemBase.y != line.item.endY)
                                    {
                                        continue;
                                    }
                                    line.itemBase.y = (short)(baseT + sub.upDiscance);
                                    line.item.endY = line.itemBase.y;
                                    fiYs[sub] = (int)(item.itemBase.y);
                                    fiBs[sub] = item.itemBase.y + line.item.lineWidth;
                                }
                            }
                            if (sub.align == FreeBarcodeAlignType.Bottom)
                            {
                                if (IsPrint(item))
                                {
                                    if (line.itemBase.y != line.item.endY)
                                    {
                                        continue;
                                    }
                                    line.itemBase.y = (short)(baseB - sub.downDistance - line.item.lineWidth);
                                    line.item.endY = line.itemBase.y;
                                    fiYs[sub] = (int)(item.itemBase.y);
                                    fiBs[sub] = item.itemBase.y + line.item.lineWidth;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (fi.groupId != "") continue;
                    if (fi.type != FreeBarcodeItemType.Barcode) continue;
                    LayoutItemBase item = ownerItems[fi.itemId];
                    if (item == null) continue;
                    BarcodeItem bi = item as BarcodeItem;
                    if (bi == null) continue;
                    if (fi.align != FreeBarcodeAlignType.BothSide) continue;

                    int baseT = fi.upDiscance;
                    int baseB = (int)owner.GetHeightD() - fi.downDistance;
                    if (fi.upItem != "")
                    {
                        var up = GetItemFree(fi.upItem);
                        if (up != null && fiBs.ContainsKey(up))
                        {
                            baseT += fiBs[up];
                        }
                        else
                        {
                            while (up.upItem != "")
                            {
                                up = GetItemFree(up.upItem);
                                if (up != null && fiBs.ContainsKey(up))
                                {
                                    baseT += fiBs[up];
                                    break;
                                }
                            }
                            if (baseT <= fi.upDiscance)
                            {
                                baseT += (int)(owner.printSetting.pageDir == PageDir.Dir180 ?
                                        pLabel.bottomMarginD : pLabel.topMarginD);
                            }
                        }
                    }
                    if (fi.downItem != "")
                    {
                        var down = GetItemFree(fi.downItem);
                        if (down != null && fiYs.ContainsKey(down))
                        {
                            baseB = fiYs[down] - fi.downDistance;
                        }
                        else
                        {
                            while (down.downItem != "")
                            {
                                down = GetItemFree(down.downItem);
                                if (down != null && fiYs.ContainsKey(down))
                                {
                                    baseB = fiYs[down] - fi.downDistance;
                                    break;
                                }
                            }
                            if (baseB >= owner.GetHeightD() - fi.downDistance)
                            {
                                baseB = (int)owner.GetHeightD() - fi.downDistance - (int)(owner.printSetting.pageDir != PageDir.Dir180 ?
                                        pLabel.bottomMarginD : pLabel.topMarginD);
                            }
                        }
                    }

                    int fheight = 0;
                    NeoFont font = owner.owner.owner.owner.fontManager.GetFont((int)bi.myFont.fontNo);
                    if (font == null) continue;
                    if (font.isOutLine)
                    {
                        fheight = bi.myFont.height;
                    }
                    else
                    {
                        fheight = font.fontHeight * bi.myFont.height;
                    }
                    int sheight = baseB - baseT - fheight - 6;
                    if (bi.item.barcode.hriLoc == HriLocation.Attribute
                                    || bi.item.barcode.hriLoc == HriLocation.None)
                    {
                        sheight = baseB - baseT;
                    }
                    if (sheight <= 0)
                    {
                        sheight = 1;
                    }
                    // Same direct assignment as for a barcode inside a group: y, bar height and a
                    // box height covering the whole slot.
                    bi.item.y = (short)baseT;
                    bi.item.barcode.height = (short)sheight;
                    bi.height = baseB - baseT;
                    fiYs[fi] = baseT;
                    fiBs[fi] = baseB;
                }
            }

            //グループの位置を設定する
            foreach (var g in owner.groups)
            {
                g.Resize();
            }
            isReadOk = true;
        }

        /// <summary>
        /// 保存する場所を決定します
        /// </summary>
        private void GetSaveItems(ref List<neoXLayoutFreeBarcodeItem> topItems, ref List<neoXLayoutFreeBarcodeItem> barItems,
            ref List<neoXLayoutFreeBarcodeItem> bottomItems, ref List<neoXLayoutFreeBarcodeItem> vLinesItems)
        {
            //保存する場所を決める
            topItems.Clear();
            // Sorts every entry into one of four placement lists. BothSide non-line entries, along
            // with all members of a BothSide group, go to barItems; ungrouped vertical and
            // diagonal lines go to vLinesItems; bottom-aligned entries go to bottomItems;
            // everything else goes to topItems.
            barItems.Clear();
            bottomItems.Clear();
            vLinesItems.Clear();

            foreach (var fi in freeBarcode.items)
            {
                if (barItems.Contains(fi))
                {
                    continue;
                }
                else if (fi.align == FreeBarcodeAlignType.BothSide)
                {
                    //Itemが線であればスルー
                    LayoutItemBase nelItem = owner.items[fi.itemId];
                    if (nelItem != null)
                    {
                        if (nelItem is LineItem)
                        {
                            continue;
                        }
                    }
                    barItems.Add(fi);
                    // A BothSide group brings all its members along, whatever their own alignment.
                    if (fi.type == FreeBarcodeItemType.Group)
                    {
                        foreach (var sub in freeBarcode.items)
                        {
                            if (sub.groupId == fi.id)
                            {
                                barItems.Add(sub);
                            }
                        }
                    }
                }
            }

            //垂線
            for (int index = freeBarcode.items.Count - 1; index >= 0; index--)
            {
                // Vertical lines are collected from the end of the list backwards. Group entries
                // and group members are left out.
                neoXLayoutFreeBarcodeItem fi = freeBarcode.items[index];
                if (fi.type == FreeBarcodeItemType.Group)
                {
                    continue;
                }
                else if (fi.groupId != "")
                {
                    continue;
                }
                LayoutItemBase item = owner.items[fi.itemId];
                if (item == null) continue;
                LineItem line = item as LineItem;
                if (line == null) continue;
                if (line.item.y == line.item.endY)
                {
                    continue;
                }
                vLinesItems.Add(fi);
            }


            //二つのスペースにある物を保存する
            for (int index = freeBarcode.items.Count - 1; index >= 0; index--)
            {
                // Bottom entries are collected from the end of the list backwards. ResetItemUpLink
                // creates entries top to bottom, so lower rows are placed first, before the
                // entries that link down to them.
                var fi = freeBarcode.items[index];
                if (fi.align != FreeBarcodeAlignType.Bottom) continue;
                if (barItems.Contains(fi))
                {
                    continue;
                }
                else if (vLinesItems.Contains(fi))
                {
                    continue;
                }
                else
                {
                    if (fi.type == FreeBarcodeItemType.Group)
                    {

                        bottomItems.Add(fi);
                        // Members follow their group, ordered by increasing downDistance, with
                        // equal gaps kept in scan order: members with gaps 5, 2 and 5 come out as
                        // 2, 5, 5.
                        List<neoXLayoutFreeBarcodeItem> sub = new List<neoXLayoutFreeBarcodeItem>();
                        for (int i = freeBarcode.items.Count - 1; i >= 0; i--)
                        {
                            if (freeBarcode.items[i].groupId == fi.id)
                            {
                                if (sub.Count <= 0)
                                {
                                    sub.Add(freeBarcode.items[i]);
                                }
                                else
                                {
                                    for (int j = 0, end = sub.Count; j < end; j++)
                                    {
                                        if (sub[j].downDistance > freeBarcode.items[i].downDistance)
                                        {
                                            sub.Insert(j, freeBarcode.items[i]);
                                            break;
                                        }
                                        else if (j == end - 1)
                                        {
                                            sub.Add(freeBarcode.items[i]);
                                        }
                                    }
                                }
                            }
                        }
                        bottomItems.AddRange(sub);
                    }
                    else if (fi.groupId == "")
                    {
                        bottomItems.Add(fi);
                    }
                }
            }

            // Whatever is left goes to the top list: groups followed by their members sorted by
            // increasing upDiscance, and standalone entries. The scan runs from the start, so
            // entries higher up are placed first.
            foreach (var fi in freeBarcode.items)
            {
                if (bottomItems.Contains(fi)
                    || barItems.Contains(fi)
                    || vLinesItems.Contains(fi))
                {
                    continue;
                }
                else if (fi.type == FreeBarcodeItemType.Group)
                {
                    topItems.Add(fi);
                    List<neoXLayoutFreeBarcodeItem> sub = new List<neoXLayoutFreeBarcodeItem>();
                    for (int i = 0; i < freeBarcode.items.Count; i++)
                    {
                        if (freeBarcode.items[i].groupId == fi.id)
                        {
                            if (sub.Count <= 0)
                            {
                                sub.Add(freeBarcode.items[i]);
                            }
                            else
                            {
                                for (int j = 0, end = sub.Count; j < end; j++)
                                {
                                    if (sub[j].upDiscance > freeBarcode.items[i].upDiscance)
                                    {
                                        sub.Insert(j, freeBarcode.items[i]);
                                        break;
                                    }
                                    else if (j == end - 1)
                                    {
                                        sub.Add(freeBarcode.items[i]);
                                    }
                                }
                            }
                        }
                    }
                    topItems.AddRange(sub);
                }
                else if (fi.groupId == "")
                {
                    topItems.Add(fi);
                }
            }
        }

        /// <summary>
        /// 項目IDを変更する
        /// </summary>
        /// <param name="oldId"></param>
        /// <param name="newId"></param>
        public void ChangeItemId(string oldId, string newId)
        {
            // Renames the layout id on every matching entry. Free ids, and the links that use
            // them, stay valid.
            if (!owner.header.isFreeBarcode) return;
            foreach (var fi in freeBarcode.items)
            {
                if (fi.itemId == oldId)
                {
                    fi.itemId = newId;
                }
            }
        }
        /// <summary>
        /// 帳票全体の各アイテムをメイクする。
        /// </summary>
        private void MakeAllItemEx(Dictionary<string, string> presetData, TableManager tmg, EncodeTransfer et, bool fixDataMake, bool discMake, LayoutItemBase sitem)
        {
            // Fills every layout item's data for one preset row, decides which items are empty,
            // sizes free texts, images and barcodes, then lays everything out through
            // ResetItemLocEx. When sitem is given, only that item is filled, while print-out
            // formulas are still evaluated for all items.
            List<LayoutItemBase> texts = new List<LayoutItemBase>();
            bool isNullFormatSet = false;
            // The empty-data rule below applies only when the row carries a PresetNo that parses
            // as a long.
            if (presetData.ContainsKey("PresetNo"))
            {
                long pNo;
                if (presetData["PresetNo"] != "")
                {
                    if (long.TryParse(presetData["PresetNo"], out pNo))
                    {
                        isNullFormatSet = true;
                    }
                }
            }
            // Cleared so data cached from an earlier row is not reused.
            itemMakeDatas.Clear();
            foreach (var item in owner.items)
            {
                // A print-out formula is referenced by a positive index into owner.formulas. It is
                // evaluated only when isFormulaPrintOut is null; a true or false value forces the
                // status instead.
                if (item.itemBase.formulaPrintOut > 0)
                {
                    if (item.isFormulaPrintOut == null)
                    {
                        string formulaPrintString = owner.formulas[item.itemBase.formulaPrintOut];
                        bool calRes;

                        // result = 判定式の計算結果の文字列、calRes = 判定式が成り立つか
                        string result = owner.GetItemFormulaData(formulaPrintString, presetData, tmg, et, item.isFormulaInput, out calRes);

                        if (calRes)
                        {
                            item.isFormulaPrintOutStatus = true;
                        }
                        else
                        {
                            item.isFormulaPrintOutStatus = false;
                        }
                    }
                    if (item.isFormulaPrintOut == true)
                    {
                        item.isFormulaPrintOutStatus = true;
                    }
                    if (item.isFormulaPrintOut == false)
                    {
                        item.isFormulaPrintOutStatus = false;
                    }
                }
                if (sitem != null)
                {
                    if (item.itemBase.id != sitem.itemBase.id)
                    {
                        continue;
                    }
                }
                // Hidden items are left as they are.
                if (item.itemBase.printProperty.isHidden)
                {

                }
                else
                {
                    LineItem line = item as LineItem;
                    // Lines never count as empty and need no data.
                    if (line != null)
                    {
                        line.isNull = false;
                        continue;
                    }
                    string data = owner.GetItemData(item, presetData, tmg, et, true, false, itemMakeDatas);
                    item.isNull = false;
                    // An item becomes empty when its data is empty, it keeps no input id, the row
                    // has a PresetNo, it is not a DateTimeItem, and it is not a counter whose data
                    // source is None.
                    if (String.IsNullOrEmpty(data) && item.itemBase.keepInputId <= 0 && isNullFormatSet && item.GetType() != typeof(DateTimeItem)
                        && (!(item is CounterItem) || !item.IsDataSourceNone()))
                    {
                        item.isNull = true;
                    }
                    else
                    {
                        bool flag = false;
                        if (item is DateTimeItem)
                        {
                            DateTimeItem datei = item as DateTimeItem;
                            // A date-time item with input data is empty when its data is not a
                            // number, or is a non-zero number that fails CheckData; zero passes.
                            // Empty data makes it empty only when the row carries a PresetNo.
                            if (datei.item.isInputDateTimeData)
                            {
                                if (data != "")
                                {
                                    int strL = et.GetLength(data);
                                    int days = -1;
                                    if (int.TryParse(data, out days))
                                    {
                                        if (days != 0)
                                        {
                                            string infoStr;
                                            if (!datei.CheckData(data, out infoStr, et))
                                            {
                                                flag = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        flag = true;
                                    }
                                }
                                else
                                {
                                    if (isNullFormatSet)
                                        flag = true;
                                }
                            }
                        }
                        if (flag)
                        {
                            item.isNull = true;
                        }
                        else
                        {
                            item.isNull = false;
                            // isFromDateTimeEmpty forces the item empty; it is reset a few steps
                            // later, after use.
                            if (item.isFromDateTimeEmpty)
                            {
                                item.isNull = true;
                            }
                        }
                    }

                    if (item is PresetNoItem)
                    {
                        long templong;
                        // A PresetNo that does not parse as a long makes the preset-number item
                        // empty and clears its data.
                        if (presetData.ContainsKey("PresetNo") && presetData["PresetNo"] != "")
                        {
                            if (!long.TryParse(presetData["PresetNo"], out templong))
                            {
                                item.isNull = true;
                                data = "";
                            }
                        }
                    }
                    if (item is ImageItem)
                    {
                        #region 「画像マークが入っていたら、クリア」対応
                        //今までは「NULL文字が入っていたら、クリア」だったので、
                        //マークにNULL文字があると、見つからないの場合はクリアされない。
                        //TryGetValueは条件下以下のため、同じレベルで、"NULL文字<>"を加える
                        ImageItem imgItem = (ImageItem)item;
                        bool exists = false;

                        // An image's data must equal the id of a known image of the same kind,
                        // mark or not. Otherwise the data is cleared, and the item counts as empty
                        // when its data was not already empty.
                        if (imgItem.IsMark())
                        {
                            foreach (PartnerImage image in owner.owner.owner.owner.imageManager.images)
                            {
                                if (image.IsMark())
                                {
                                    if (image.img.id.ToString() == data)
                                    {
                                        exists = true;
                                        break;
                                    }
                                }
                            }
                            if (!exists)
                            {
                                if (data != "")
                                {
                                    item.isNull = true;
                                }
                                data = "";
                            }
                        }
                        else
                        {
                            foreach (PartnerImage image in owner.owner.owner.owner.imageManager.images)
                            {
                                if (!image.IsMark())
                                {
                                    if (image.img.id.ToString() == data)
                                    {
                                        exists = true;
                                        break;
                                    }
                                }
                            }
                            if (!exists)
                            {
                                if (data != "")
                                {
                                    item.isNull = true;
                                }
                                data = "";
                            }
                        }
                        #endregion
                    }

                    // The data, possibly cleared above, is stored on the item; text items may
                    // still replace it with their default text below.
                    item.inputData = data;

                    if (item is TextItem)
                    {
                        TextItem txt = item as TextItem;
                        // Text items are switched to text-box mode at their current size before
                        // being measured.
                        if (!txt.item.isTextBox)
                        {
                            txt.item.isTextBox = true;
                            txt.item.textBox.width = (short)txt.width;
                            txt.item.textBox.height = (short)txt.height;
                        }
                        txt.isShowTaxText = true;
                        // When the linked tax price does not print zero and its value parses to 0,
                        // the tax text is hidden, except while editing a free layout.
                        if (owner.items[txt.item.taxId] != null)
                        {
                            PriceItem pri = (PriceItem)owner.items[txt.item.taxId];
                            if (!pri.item.isPrintZeroPrice)
                            {
                                string data2 = owner.GetItemData(pri, presetData, tmg, et, true, false, itemMakeDatas);
                                decimal priNum;
                                if (decimal.TryParse(data2, out priNum))
                                {
                                    if (!owner.header.isFreeBarcode || !isEdit)
                                    {
                                        if (priNum == 0)
                                        {
                                            txt.isShowTaxText = false;
                                        }
                                    }
                                }
                            }
                        }
                        // While editing, a free text that does not take fixed data shows its
                        // default text; otherwise the default text only fills empty data.
                        if (isEdit && !txt.IsDataSource(DataSource.Fix) && txt.isFreeItem)
                        {
                            txt.inputData = txt.defaultText;
                        }
                        else
                        {
                            if (txt.inputData == "")
                            {
                                txt.inputData = txt.defaultText;
                            }
                        }
                        // A free text is measured with its font, and the height used is at least
                        // 12.
                        if (txt.isFreeItem)
                        {
                            DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.owner.fontManager, (uint)txt.myFont.fontNo);
                            int tmpTextHeight = 0;
                            txt.GetPrintSize(txt.inputData, out tmpTextHeight, et, null);
                            DalvenexFontAndBarcodeAPI.EndCheckFontData();
                            if (tmpTextHeight < 12)
                            {
                                tmpTextHeight = 12;
                            }
                            // For a TextBoxEx text the original box height is saved, and the box
                            // only grows. Outside editing the saved height is restored after
                            // layout, so the growth lasts only for this placement; while editing,
                            // the grown height is saved instead and kept.
                            if (txt.isUseTextBoxExFree)
                            {
                                texts.Add(txt);
                                txt.textBoxExFreeHeight = txt.item.textBox.height;
                                if (tmpTextHeight > txt.item.textBox.height)
                                {
                                    txt.item.textBox.height = (short)tmpTextHeight;
                                    txt.height = tmpTextHeight;
                                    if (isEdit)
                                    {
                                        txt.textBoxExFreeHeight = txt.item.textBox.height;
                                    }
                                }

                            }
                            else
                            {
                                // Other free texts take exactly the measured height.
                                txt.height = tmpTextHeight;
                                txt.item.textBox.height = (short)tmpTextHeight;
                                if (isEdit)
                                {
                                    txt.item.isTextBox = false;
                                    txt.align.width = txt.item.textBox.width;
                                }
                            }
                            txt.item.isTextBox = true;
                        }
                    }
                    // Reset after being read above, so the flag affects only this row.
                    item.isFromDateTimeEmpty = false;

                    if (item is ImageItem)
                    {
                        // Image heights are cached by data in the static map, so an image shown on
                        // several rows is sized once. Because the map is static, a height is
                        // reused across instances until CheckBarcodeMinHeight clears it.
                        if (!imgHeight.ContainsKey(item.inputData))
                        {
                            ((ImageItem)item).MakeSizeEx();
                            imgHeight[item.inputData] = item.height;
                        }
                        else
                        {
                            item.height = imgHeight[item.inputData];
                        }
                    }
                    if (item is BarcodeItem)
                    {
                        // The stretching barcode's id is found once and kept in the static field.
                        // Every other barcode is sized from its data, while that one is sized by
                        // ResetItemLocEx.
                        if (bothBarId == "")
                        {
                            foreach (var fi in freeBarcode.items)
                            {
                                if (fi.type == FreeBarcodeItemType.Barcode
                                    && fi.align == FreeBarcodeAlignType.BothSide)
                                {
                                    if (fi.itemId == item.itemBase.id)
                                    {
                                        bothBarId = item.itemBase.id;
                                        break;
                                    }
                                }
                            }
                        }
                        if (bothBarId != item.itemBase.id)
                        {
                            ((BarcodeItem)item).MakeSizeEx(item.inputData, DataCenter.GetET());
                        }
                    }
                }

            }

            // Before layout, texts linked to an empty tax item or with their tax text hidden
            // become empty, and price items with isShowZero false become empty.
            List<LayoutItemBase> alls = owner.items.ToList();
            foreach (var fo in alls)
            {
                TextItem text = fo as TextItem;
                if (text != null)
                {
                    if (text.item.taxId != "")
                    {
                        if (owner.items[text.item.taxId] != null)
                        {
                            if (owner.items[text.item.taxId].isNull)
                            {
                                fo.isNull = true;
                            }
                            if (!text.isShowTaxText)
                            {
                                fo.isNull = true;
                            }
                        }
                    }
                }
                PriceItem price = fo as PriceItem;
                if (price != null)
                {
                    if (!price.isShowZero)
                        price.isNull = true;
                }
            }

            // Layout runs only once every empty flag is final, because IsPrint reads them.
            ResetItemLocEx();
            // TextBoxEx boxes go back to the heights saved during measuring.
            foreach (var fi in texts)
            {
                TextItem txt = fi as TextItem;
                if (txt == null)
                {
                    continue;
                }
                else
                    txt.item.textBox.height = (short)txt.textBoxExFreeHeight;
            }

            // Cleared again so this row's cached data does not stay behind.
            itemMakeDatas.Clear();
            // Group boxes are refitted to the final item positions.
            owner.ResizeAllItemGroup();
        }
        /// <summary>
        /// 矩形を4本の線に変換する
        /// </summary>
        public void RecToLine()
        {
            // Replaces every grouped rectangle with four lines, each given a fresh key and caption
            // and added to the layout. Groups are then resized, and the item tree is refreshed
            // only when a rectangle was replaced.
            if (!owner.header.isFreeBarcode) return;
            bool flag = false;
            List<ItemGroup> groups = owner.groups;
            // The group list is walked from the end.
            for (int index = groups.Count - 1; index >= 0; index--)
            {
                ItemGroup g = groups[index];
                if (g.item != null)
                {
                    LineItem line = g.item as LineItem;
                    if (line != null)
                    {
                        if (line.item.lineItemType == LineItemType.Rectangle)
                        {
                            List<LineItem> recLines = MakeRecLines(line);
                            owner.DeleteItems(line);
                            foreach (var rec in recLines)
                            {
                                // A new key and caption replace the ones set in MakeRecLines
                                // before the line is added.
                                rec.item.id = owner.keys.GetItemKey(ItemType.Line, null);
                                rec.item.caption = owner.GetCaption(ItemType.Line, "", DiscountItemType.None);
                                owner.AddItem(rec);
                                rec.MakeSize(DataCenter.GetET());
                            }
                            flag = true;
                        }
                    }
                }
            }
            foreach (var g in owner.groups)
            {
                g.Resize();
            }
            if (flag)
            {
                MainFormNeoX.GetForm().GetLayoutControl().RefreshItemTree(owner);
            }
        }

        /// <summary>
        /// Recを4つの線にする
        /// </summary>
        /// <returns></returns>
        public List<LineItem> MakeRecLines(LineItem rec)
        {
            // Builds the rectangle's edges as plain lines with its line type and width: top along
            // y, left along x, bottom at endY minus the width, right at endX minus the width. For
            // (10,20)-(110,70) with width 2, the edges are (10,20)-(110,20), (10,20)-(10,70),
            // (10,68)-(110,68) and (108,20)-(108,70).
            List<LineItem> result = new List<LineItem>();
            // Null or non-rectangle input gives an empty list.
            if (rec == null || rec.item.lineItemType != LineItemType.Rectangle) return result;
            LineItem i1 = new LineItem();
            i1.owner = owner;
            i1.item.id = owner.keys.GetItemKey(ItemType.Line, null);
            i1.item.caption = owner.GetCaption(ItemType.Line, "", DiscountItemType.None);
            i1.item.x = rec.item.x;
            i1.item.y = rec.item.y;
            i1.item.endX = rec.item.endX;
            i1.item.endY = rec.item.y;
            i1.item.lineItemType = LineItemType.Line;
            i1.item.lineType = rec.item.lineType;
            i1.item.lineWidth = rec.item.lineWidth;
            i1.item.formulaPrintOut = rec.item.formulaPrintOut;
            i1.formulaPrintString = rec.formulaPrintString;
            i1.isFormulaPrintOut = rec.isFormulaPrintOut;
            result.Add(i1);

            i1 = new LineItem();
            i1.owner = owner;
            i1.item.id = owner.keys.GetItemKey(ItemType.Line, null);
            i1.item.caption = owner.GetCaption(ItemType.Line, "", DiscountItemType.None);
            i1.item.x = rec.item.x;
            i1.item.y = rec.item.y;
            i1.item.endX = rec.item.x;
            i1.item.endY = rec.item.endY;
            i1.item.lineItemType = LineItemType.Line;
            i1.item.lineType = rec.item.lineType;
            i1.item.lineWidth = rec.item.lineWidth;
            i1.item.formulaPrintOut = rec.item.formulaPrintOut;
            i1.formulaPrintString = rec.formulaPrintString;
            i1.isFormulaPrintOut = rec.isFormulaPrintOut;
            result.Add(i1);

            i1 = new LineItem();
            i1.owner = owner;
            i1.item.id = owner.keys.GetItemKey(ItemType.Line, null);
            i1.item.caption = owner.GetCaption(ItemType.Line, "", DiscountItemType.None);
            i1.item.x = rec.item.x;
            i1.item.y = (short)(rec.item.endY - rec.item.lineWidth);
            i1.item.endX = rec.item.endX;
            i1.item.endY = (short)(rec.item.endY - rec.item.lineWidth);
            i1.item.lineItemType = LineItemType.Line;
            i1.item.lineType = rec.item.lineType;
            i1.item.lineWidth = rec.item.lineWidth;
            i1.item.formulaPrintOut = rec.item.formulaPrintOut;
            i1.formulaPrintString = rec.formulaPrintString;
            i1.isFormulaPrintOut = rec.isFormulaPrintOut;
            result.Add(i1);

            i1 = new LineItem();
            i1.owner = owner;
            i1.item.id = owner.keys.GetItemKey(ItemType.Line, null);
            i1.item.caption = owner.GetCaption(ItemType.Line, "", DiscountItemType.None);
            i1.item.x = (short)(rec.item.endX - rec.item.lineWidth);
            i1.item.y = rec.item.y;
            i1.item.endX = (short)(rec.item.endX - rec.item.lineWidth);
            i1.item.endY = rec.item.endY;
            i1.item.lineItemType = LineItemType.Line;
            i1.item.lineType = rec.item.lineType;
            i1.item.lineWidth = rec.item.lineWidth;
            i1.item.formulaPrintOut = rec.item.formulaPrintOut;
            i1.formulaPrintString = rec.formulaPrintString;
            i1.isFormulaPrintOut = rec.isFormulaPrintOut;
            result.Add(i1);
            // All four edges end up with no print-out formula.
            foreach (LineItem q in result)
            {
                q.formulaPrintString = "";
                q.item.formulaPrintOut = 0;
                q.isFormulaPrintOut = null;
                q.isFormulaPrintOutStatus = false;
            }
            owner.CheckFreeFormulaData();
            return result;
        }

        /// <summary>
        /// アイテムがRecかどうか
        /// </summary>
        /// <param name="item"></param>
        public bool IsRecLine(LayoutItemBase item)
        {
            if (!owner.header.isFreeBarcode) return false;
            LineItem line = item as LineItem;
            if (line == null) return false;
            return false;
        }

        /// <summary>
        /// Sets the free flag of the selected items to p and adjusts their print lengths. Images,
        /// QR, PDF417, stacked RSS, vertical text and texts with an auto font are left alone.
        /// </summary>
        public void ResetItemFree(bool p)
        {
            List<LayoutItemBase> selItems = owner.GetActiveItems();
            List<LayoutItemBase> items = owner.items.ToList();
            foreach (LayoutItemBase item in selItems)
            {
                if (item is BarcodeItem)
                {
                    BarcodeItem barcodeItem = item as BarcodeItem;
                    if (barcodeItem.IsQR() || barcodeItem.item.barType == BarcodeType.PDF417)
                    {
                        continue;
                    }
                    if (barcodeItem.item.barType == BarcodeType.RSS)
                    {
                        if (barcodeItem.item.rss.type == RssType.Rss14StackedOmni
                            || barcodeItem.item.rss.type == RssType.Rss14Stacked
                            || barcodeItem.item.rss.type == RssType.RssExpandedStacked)
                        {

                            continue;
                        }
                    }
                }
                if (item is ImageItem)
                {
                    continue;
                }
                if (item is TextItem)
                {
                    TextItem txt = item as TextItem;
                    if (txt.isVerText || txt.item.autoFontId > 0)
                    {
                        continue;
                    }
                }

                // isFixDataLength follows p.
                item.isFreeItem = p;
                if (p)
                {
                    item.isFixDataLength = true;
                }
                else
                {
                    item.isFixDataLength = false;
                }

                // When the owner refuses the change, the flags stay set but the lengths are not
                // touched.
                if (!owner.EnableChangeFormulaAndComItemDataLen(item, DataCenter.GetET()))
                {
                    continue;
                }

                //表の設定時または合成文字の親
                bool flag = false;
                // An item used as a parent, a composite part or a math source by another item
                // keeps its lengths.
                foreach (var comItem in items)
                {
                    if (comItem.itemBase.link.parentItemKey == item.itemBase.id
                        || comItem.itemBase.comProperty.firstItemKey == item.itemBase.id
                        || comItem.itemBase.comProperty.nextItemKey == item.itemBase.id
                        || comItem.itemBase.mathPro.firstItemKey == item.itemBase.id
                        || comItem.itemBase.mathPro.secondItemKey == item.itemBase.id)
                    {
                        flag = true;
                        break;
                    }
                }

                if (flag)
                {
                    continue;
                }
                // A free input text not tied to a table, in a layout without several child
                // layouts, gets print and data length 1000, and a math text gets print length
                // 1000. A fixed text gets its printable character count instead.
                if (p)
                {
                    if (item is TextItem)
                    {
                        if (item.IsDataSource(DataSource.Input))
                        {
                            //表に関連がある場合はスルー
                            bool isSetTable = false;
                            if (item.IsDataSource(DataSource.Table))
                            {
                                isSetTable = true;
                            }
                            if (!isSetTable && !owner.owner.HasMultiChildLayout())
                            {
                                item.itemBase.printLen = 1000;
                                item.itemBase.dataLen = item.itemBase.printLen;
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
                        short charCount = (short)((TextItem)item).GetPrintCharCount(DataCenter.GetET(), false);

                        if (item.IsDataSource(DataSource.Input))
                        {
                            bool isSetTable = false;
                            if (item.IsDataSource(DataSource.Table))
                            {
                                isSetTable = true;
                            }

                            if (!isSetTable && !owner.owner.HasMultiChildLayout())
                            {
                                item.itemBase.printLen = charCount;
                                item.itemBase.dataLen = item.itemBase.printLen;
                            }
                        }
                        if (item.IsDataSource(DataSource.Math))
                        {
                            item.itemBase.printLen = charCount;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets each layout item's isFreeItem from its entry: FreeItem sets it, any other type
        /// clears it, and items without an entry keep theirs.
        /// </summary>
        private void ResetItemFree()
        {
            List<LayoutItemBase> alls = owner.items.ToList();
            foreach (LayoutItemBase fi in alls)
            {
                var node = GetItem(fi.itemBase.id);
                if (node == null) continue;
                if (node.type == FreeBarcodeItemType.FreeItem)
                {
                    fi.isFreeItem = true;
                }
                else
                {
                    fi.isFreeItem = false;
                }
            }
        }

        /// <summary>
        /// 自由帳票に変換する準備。グループを整理する
        /// </summary>
        public void ChangeToFreeBarcode()
        {
            // Drops groups that wrap no item, releasing their keys, and stores the remaining list
            // on the owner. Rectangles then print their border with a white fill, and other items
            // return to no rotation and are resized.
            List<ItemGroup> groups = owner.GetAllGroup();
            for (int i = groups.Count - 1; i >= 0; i--)
            {
                if (groups[i].item == null)
                {
                    owner.keys.RemoveItemGroupKey(groups[i]);
                    groups.RemoveAt(i);
                }
            }
            owner.groups = groups;
            for (int i = groups.Count - 1; i >= 0; i--)
            {
                ItemGroup g = groups[i];

                if (g.item is LineItem)
                {
                    LineItem line = g.item as LineItem;
                    if (line.item.lineItemType == LineItemType.Rectangle)
                    {
                        line.item.isNotPrintOutBorder = false;
                        line.item.fillType = FillType.White;
                    }
                }
                else
                {
                    g.item.itemBase.printProperty.rotate = ItemRotate.Rotate0;
                    g.item.MakeSize(DataCenter.GetET());
                    g.Resize();
                }
            }
        }

        /// <summary>
        /// アイテムをPagedirを参考して移動させる
        /// </summary>
        public void MoveItemByPageDir()
        {
            // Shifts the gaps measured from the label edges by the margin difference. Entries
            // linked to nothing above gain topMargin - bottomMargin on their up gap, and entries
            // linked to nothing below lose it on their down gap; the sign flips when the page is
            // turned 180 degrees. Margins of 30 and 10 give +20 up and -20 down.
            PartnerLabel label = owner.GetLabel();
            int updistance = (int)(label.topMarginD - label.bottomMarginD);
            if (owner.printSetting.pageDir == PageDir.Dir180)
            {
                updistance = -updistance;
            }
            foreach (var fi in freeBarcode.items)
            {
                if (fi.align == FreeBarcodeAlignType.BothSide || fi.align == FreeBarcodeAlignType.Top)
                {
                    if (fi.upItem == "")
                    {
                        fi.upDiscance += (short)updistance;
                    }
                }
                if (fi.align == FreeBarcodeAlignType.BothSide || fi.align == FreeBarcodeAlignType.Bottom)
                {
                    if (fi.downItem == "")
                    {
                        fi.downDistance -= (short)updistance;
                    }
                }
            }
        }

        /// <summary>
        /// 関連付ける帳票が存在しない場合は無しにする
        /// </summary>
        public bool CheckEmptyLinkId()
        {
            // A layout that is not free always passes. Returns false and sets the edit flag when
            // any up or down link names a free id that no entry has.
            if (!owner.header.isFreeBarcode) return true;
            List<string> ids = new List<string>();
            foreach (var fi in freeBarcode.items)
            {
                ids.Add(fi.id);
            }
            foreach (var fi in freeBarcode.items)
            {
                string upItemId = fi.upItem;
                string downItemId = fi.downItem;
                if (upItemId != "" && !ids.Contains(upItemId) || downItemId != "" && !ids.Contains(downItemId))
                {
                    isEdit = true;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// バーコード高さ９ミリ　チェク機能
        /// </summary>
        public bool CheckBarcodeMinHeight(out int rowIndex)
        {
            // Lays out every preset row that has data and checks each linear Barcode entry,
            // returning false with the row index at the first bar shorter than barcodeHeightMin
            // multiplied by 11.8. The static caches are reset first, and the edit flag is left
            // false.
            rowIndex = 0;
            if (!owner.header.isFreeBarcode) return true;

            //必要な変数をセット
            imgHeight.Clear();
            ownerItems.Clear();
            bothBarId = "";
            // The layout for the check runs in non-edit mode, which changes default text, tax text
            // and TextBoxEx heights in MakeAllItemEx.
            isEdit = false;
            Dictionary<string, string> headData = new Dictionary<string, string>();

            List<LayoutItemBase> alls = owner.items.ToList();
            foreach (var item in alls)
            {
                // Fills the static lookup that ResetItemLocEx reads.
                ownerItems[item.itemBase.id] = item;
            }
            Preset presetData = owner.owner.owner.owner.GetPreset(owner.owner.header.id);

            // Without a preset there is nothing to check.
            if (presetData == null) return true;

            for (int ri = 0; ri < presetData.data.Rows.Count; ri++)
            {
                PresetRowExt rowExt;
                headData = presetData.GetRowData(ri, out rowExt);
                bool haveData = false;
                // A row counts only when a value other than Preset_Row_Flag is non-empty.
                foreach (KeyValuePair<string, string> item in headData)
                {
                    if (item.Key == "Preset_Row_Flag")
                    {
                        continue;
                    }
                    if (item.Value == "") continue;
                    haveData = true;
                }
                if (!haveData)
                {
                    continue;
                }
                // Each qualifying row is laid out in full, so the bar heights checked below are
                // the ones this row would print with.
                MakeAllItemEx(headData, owner.owner.owner.owner.tableManager, DataCenter.GetET(), true, false, null);
                foreach (var fi in freeBarcode.items)
                {
                    if (fi.type == FreeBarcodeItemType.Barcode)
                    {
                        LayoutItemBase item = owner.items[fi.itemId];
                        if (item != null)
                        {
                            BarcodeItem bi = item as BarcodeItem;
                            if (bi != null)
                            {
                                if (!bi.IsQR() && bi.item.barType != BarcodeType.RSS
                                    && bi.item.barType != BarcodeType.PDF417)
                                {
                                    if (bi.item.barcode.height < freeBarcode.barcodeHeightMin * 11.8f)
                                    {
                                        rowIndex = ri;
                                        isEdit = false;
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// (グループ)コピーする
        /// </summary>
        /// <param name="pasteGroups"></param>
        public List<ItemGroup> PasteGroup(List<ItemGroup> pasteGroups)
        {
            // Flattens the pasted groups together with their nested groups, drops those without an
            // item and releases their keys. It then resets rotation and sets every rectangle to
            // print its border with a white fill, as ChangeToFreeBarcode does.
            List<ItemGroup> newGroups = new List<ItemGroup>();
            foreach (ItemGroup g in pasteGroups)
            {
                newGroups.AddRange(g.GetAllGroups().ToArray());
            }
            for (int i = newGroups.Count - 1; i >= 0; i--)
            {
                if (newGroups[i].item == null)
                {
                    owner.keys.RemoveItemGroupKey(newGroups[i].id);
                    newGroups.RemoveAt(i);
                }
            }
            for (int i = newGroups.Count - 1; i >= 0; i--)
            {
                if (newGroups[i].item.itemBase.printProperty.rotate != ItemRotate.Rotate0)
                {
                    newGroups[i].item.itemBase.printProperty.rotate = ItemRotate.Rotate0;
                    newGroups[i].Resize();
                }
            }
            for (int i = newGroups.Count - 1; i >= 0; i--)
            {
                ItemGroup g = newGroups[i];
                if (g.item is LineItem)
                {
                    LineItem line = g.item as LineItem;
                    if (line.item.lineItemType == LineItemType.Rectangle)
                    {
                        line.item.isNotPrintOutBorder = false;
                        line.item.fillType = FillType.White;
                    }
                }

            }
            return newGroups;
        }

        /// <summary>
        /// チェックを行う。自由帳票の座標る最適化をする
        /// </summary>
        public void PrepareToNeoXChildLayout()
        {
            // Reorders the model for storage into top, barcode, bottom and vertical-line sections
            // and records each section's first and last index; AfterRead depends on these ranges.
            if (!owner.header.isFreeBarcode) return;
            List<neoXLayoutFreeBarcodeItem> items = new List<neoXLayoutFreeBarcodeItem>();

            List<neoXLayoutFreeBarcodeItem> topItems = new List<neoXLayoutFreeBarcodeItem>();
            List<neoXLayoutFreeBarcodeItem> barItems = new List<neoXLayoutFreeBarcodeItem>();
            List<neoXLayoutFreeBarcodeItem> bottomItems = new List<neoXLayoutFreeBarcodeItem>();
            List<neoXLayoutFreeBarcodeItem> vLinesItems = new List<neoXLayoutFreeBarcodeItem>();

            GetSaveItems(ref topItems, ref barItems, ref bottomItems, ref vLinesItems);
            // Every range starts at -1, which AfterRead reads as an empty section.
            freeBarcode.barcodeGroupId = "";
            freeBarcode.barcodeIndexEnd = -1;
            freeBarcode.barcodeIndexStart = -1;
            freeBarcode.downBarcodeIndexEnd = -1;
            freeBarcode.downBarcodeIndexStart = -1;
            freeBarcode.upBarcodeIndexEnd = -1;
            freeBarcode.upBarcodeIndexStart = -1;
            freeBarcode.vLineIndexEnd = -1;
            freeBarcode.vLineIndexStart = -1;
            if (topItems.Count > 0)
            {
                // Indexes are stored as short, and each section starts at the count so far: with 3
                // top entries and 2 barcode entries, the top range is 0..2 and the barcode range
                // is 3..4.
                freeBarcode.upBarcodeIndexStart = (short)items.Count;
                items.AddRange(topItems);
                freeBarcode.upBarcodeIndexEnd = (short)(items.Count - 1);
            }
            if (barItems.Count > 0)
            {
                freeBarcode.barcodeIndexStart = (short)items.Count;
                items.AddRange(barItems);
                freeBarcode.barcodeIndexEnd = (short)(items.Count - 1);
                // With more than one barcode entry, the first group among them is recorded as the
                // barcode group.
                if (barItems.Count > 1)
                {
                    foreach (var bi in barItems)
                    {
                        if (bi.type == FreeBarcodeItemType.Group)
                        {
                            freeBarcode.barcodeGroupId = bi.id;
                            break;
                        }
                    }
                }
            }
            if (bottomItems.Count > 0)
            {
                freeBarcode.downBarcodeIndexStart = (short)items.Count;
                items.AddRange(bottomItems);
                freeBarcode.downBarcodeIndexEnd = (short)(items.Count - 1);
            }
            if (vLinesItems.Count > 0)
            {
                freeBarcode.vLineIndexStart = (short)items.Count;
                items.AddRange(vLinesItems);
                freeBarcode.vLineIndexEnd = (short)(items.Count - 1);
            }
            // The list is replaced, so the model now holds its entries in section order.
            freeBarcode.items = items;
        }
        #endregion
    }
}
