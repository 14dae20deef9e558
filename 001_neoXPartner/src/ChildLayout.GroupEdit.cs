/*
 * Editing operations for a child layout's items and item groups: dependency lookup, deletion with
 * clean-up of every structure that refers to the deleted items, label rotation, stepwise and
 * margin-aligned moves, z-order changes, zoom, and grouping or ungrouping. Items live in the items
 * collection keyed by id and are linked into an input-order chain through prevItemId and
 * nextItemId. The groups list holds the top-level ItemGroup objects, whose isActived flag is the
 * selection state that the move, rotate, order and grouping methods act on. Deletion is the
 * heaviest path: it unlinks items, disposes them, prunes or shrinks groups, and then runs
 * CheckFreeFixData and CheckFreeFormulaData so the fixDatas and formulas tables keep only the
 * entries still referenced. Whenever a group enters or leaves the groups list, its key in keys is
 * added or removed alongside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner
{
    public partial class ChildLayout : IDisposable, IUndoWrite, IWriteTail
    {
        /// <summary>
        /// Returns the items whose value is computed from the given item, so callers can see what
        /// depends on it. Each candidate is tested separately against every kind of reference: math
        /// operands, membership in a composite chain, link parent, the key item of a multi-table
        /// source, children of a barcode discount item, and each formula slot. The formula slots
        /// are data, print-out, temporary input data and save, input check, and the number-ring
        /// formulas of text and barcode items. An item with no dependents yields an empty list, not
        /// null.
        /// </summary>
        public List<LayoutItemBase> GetDataSrouceItem(LayoutItemBase item)
        {
            List<LayoutItemBase> list = new List<LayoutItemBase>();
            foreach (LayoutItemBase findItem in items)
            {
                if (findItem.IsDataSource(DataSource.Math))
                {
                    // A math item depends on the given item when that item is either of its two
                    // operands.
                    if (findItem.itemBase.mathPro.firstItemKey == item.itemBase.id ||
                        findItem.itemBase.mathPro.secondItemKey == item.itemBase.id)
                    {
                        if (!list.Contains(findItem))
                        {
                            list.Add(findItem);
                        }
                    }
                }
                if (findItem.IsDataSource(DataSource.Composite))
                {
                    // A composite chain starts at firstItemKey and is followed through nextItemKey
                    // until the items indexer yields null. The walk stops at the first match, so
                    // only membership in the chain matters, not position.
                    LayoutItemBase layoutItemBase = this.items[findItem.itemBase.comProperty.firstItemKey];
                    while (layoutItemBase != null)
                    {
                        if (layoutItemBase.itemBase.id == item.itemBase.id)
                        {
                            if (!list.Contains(findItem))
                            {
                                list.Add(findItem);
                            }
                            break;
                        }
                        layoutItemBase = this.items[layoutItemBase.itemBase.comProperty.nextItemKey];
                    }
                }
                // A linked item depends on the given item when that item is its parent.
                if (findItem.IsDataSource(DataSource.Link))
                {
                    //父行目
                    if (findItem.itemBase.link.parentItemKey == item.itemBase.id)
                    {
                        if (!list.Contains(findItem))
                        {
                            list.Add(findItem);
                        }
                    }
                }
                // For table data sources, the dependency is the item that serves as the key when
                // several tables are used.
                if (findItem.IsDataSourceTable())
                {
                    if (findItem.itemBase.keyItemIdWhenUseMultiTable == item.itemBase.id)
                    {
                        list.Add(findItem);
                    }
                }
                // Only barcode-type discount items are checked; their children list holds the ids
                // of the items they draw from.
                DiscountItem discountItem = findItem as DiscountItem;
                if (discountItem != null)
                {
                    if (discountItem.item.type == DiscountItemType.Barcode)
                    {
                        if (discountItem.item.barcode.children.Contains(item.itemBase.id))
                        {
                            list.Add(discountItem);
                        }
                    }
                }
                // The main formula counts only when Formula is the item's primary or extended data
                // source. The print-out, temporary input and input-check formula numbers below are
                // checked for every item, provided the number exists in formulas.
                if (findItem.IsDataSource(DataSource.Formula) || findItem.IsExtendDataSource(DataSource.Formula))
                {
                    if (this.formulas.ContainsKey(findItem.itemBase.formulaNo))
                    {
                        List<LayoutItemBase> itemsInFormula = GetItemsInFormula(this.formulas[findItem.itemBase.formulaNo]);
                        if (ContainsItem(itemsInFormula, item))
                        {
                            list.Add(findItem);
                        }
                    }
                }
                if (this.formulas.ContainsKey(findItem.itemBase.formulaPrintOut))
                {
                    List<LayoutItemBase> itemsInFormula2 = GetItemsInFormula(this.formulas[findItem.itemBase.formulaPrintOut]);
                    if (ContainsItem(itemsInFormula2, item))
                    {
                        list.Add(findItem);
                    }
                }
                if (this.formulas.ContainsKey(findItem.itemBase.formulaTempInputData))
                {
                    List<LayoutItemBase> itemsInFormula3 = GetItemsInFormula(this.formulas[findItem.itemBase.formulaTempInputData]);
                    if (ContainsItem(itemsInFormula3, item))
                    {
                        list.Add(findItem);
                    }
                }
                if (this.formulas.ContainsKey(findItem.itemBase.formulaTempInputSave))
                {
                    List<LayoutItemBase> itemsInFormula4 = GetItemsInFormula(this.formulas[findItem.itemBase.formulaTempInputSave]);
                    if (ContainsItem(itemsInFormula4, item))
                    {
                        list.Add(findItem);
                    }
                }
                if (this.formulas.ContainsKey(findItem.itemBase.formulaCheckInput))
                {
                    List<LayoutItemBase> itemsInFormula5 = GetItemsInFormula(this.formulas[findItem.itemBase.formulaCheckInput]);
                    if (ContainsItem(itemsInFormula5, item))
                    {
                        list.Add(findItem);
                    }
                }
                // Number-ring formulas count only when the ring type is not None, for text items
                // here and for barcode items below.
                if (findItem is TextItem)
                {
                    TextItem textItem = findItem as TextItem;
                    if (textItem.item.numberRing.type != NumberRingType.None)
                    {
                        if (this.formulas.ContainsKey(textItem.item.numberRing.numberRingFormulaNo))
                        {
                            List<LayoutItemBase> itemsInFormula6 = GetItemsInFormula(this.formulas[textItem.item.numberRing.numberRingFormulaNo]);
                            if (ContainsItem(itemsInFormula6, item))
                            {
                                list.Add(findItem);
                            }
                        }
                    }
                }
                if (findItem is BarcodeItem)
                {
                    BarcodeItem barcodeItem = findItem as BarcodeItem;
                    if (barcodeItem.item.numberRing.type != NumberRingType.None)
                    {
                        if (this.formulas.ContainsKey(barcodeItem.item.numberRing.numberRingFormulaNo))
                        {
                            List<LayoutItemBase> itemsInFormula7 = GetItemsInFormula(this.formulas[barcodeItem.item.numberRing.numberRingFormulaNo]);
                            if (ContainsItem(itemsInFormula7, item))
                            {
                                list.Add(findItem);
                            }
                        }
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Unlinks every item whose id is in itemids from the doubly linked input-order chain that
        /// starts at header.firstItem, and clears the removed items' own links. A null from the
        /// items indexer marks the end of the chain. Trace with chain A-B-C and itemids {A, B}: A
        /// is the head, so firstItem becomes B and B.prevItemId is cleared. B is now the head, so
        /// firstItem becomes C, and C stays.
        /// </summary>
        public void RemoveItemInputOrder(List<string> itemids)
        {
            LayoutItemBase layoutItemBase = this.items[this.header.firstItem];
            while (layoutItemBase != null)
            {
                if (itemids.Contains(layoutItemBase.itemBase.id))
                {
                    // Removing the head promotes its successor, or empties the chain when there is
                    // none.
                    if (layoutItemBase.itemBase.id == this.header.firstItem)
                    {
                        if (this.items[layoutItemBase.itemBase.nextItemId] != null)
                        {
                            this.header.firstItem = layoutItemBase.itemBase.nextItemId;
                            this.items[layoutItemBase.itemBase.nextItemId].itemBase.prevItemId = "";
                        }
                        else
                        {
                            this.header.firstItem = "";
                        }
                    }
                    else
                    {
                        // For a middle item the two neighbours are joined directly; for the last
                        // item only the predecessor's forward link is cleared.
                        LayoutItemBase layoutItemBase2 = this.items[layoutItemBase.itemBase.prevItemId];
                        LayoutItemBase layoutItemBase3 = this.items[layoutItemBase.itemBase.nextItemId];
                        if (layoutItemBase2 != null && layoutItemBase3 != null)
                        {
                            layoutItemBase2.itemBase.nextItemId = layoutItemBase3.itemBase.id;
                            layoutItemBase3.itemBase.prevItemId = layoutItemBase2.itemBase.id;
                        }
                        else if (layoutItemBase2 != null)
                        {
                            layoutItemBase2.itemBase.nextItemId = "";
                        }
                    }
                    // The next id is read before the removed item's links are blanked; otherwise
                    // the walk would lose its place in the chain.
                    LayoutItemBase item = layoutItemBase;
                    layoutItemBase = this.items[layoutItemBase.itemBase.nextItemId];
                    item.itemBase.prevItemId = (item.itemBase.nextItemId = "");
                }
                else
                {
                    layoutItemBase = this.items[layoutItemBase.itemBase.nextItemId];
                }
            }
        }
        /// <summary>
        /// Rebuilds fixDatas so it keeps only the entries referenced by an item whose primary or
        /// extended data source is Fix; all other entries are dropped. A number referenced by
        /// several items appears more than once in the list, but assigning into the new dictionary
        /// makes the repeats harmless. With no qualifying items the table becomes empty.
        /// </summary>
        public void CheckFreeFixData()
        {
            List<short> list = new List<short>();
            foreach (LayoutItemBase find in items)
            {
                if (find.IsDataSource(DataSource.Fix) || find.IsExtendDataSource(DataSource.Fix))
                {
                    if (this.fixDatas.ContainsKey(find.itemBase.fixDataNo))
                    {
                        list.Add(find.itemBase.fixDataNo);
                    }
                }
            }
            Dictionary<short, string> dictionary = new Dictionary<short, string>();
            foreach (short key in list)
            {
                dictionary[key] = this.fixDatas[key];
            }
            this.fixDatas = dictionary;
        }
        /// <summary>
        /// Rebuilds formulas the same way as CheckFreeFixData, keeping only numbers that some item
        /// still references. The slots checked mirror GetDataSrouceItem: the main formula only for
        /// Formula-sourced items, the print-out, temporary input and input-check slots for every
        /// item, and number-ring formulas for text and barcode items whose ring type is not None. A
        /// slot whose number is not in formulas adds nothing.
        /// </summary>
        public void CheckFreeFormulaData()
        {
            List<short> list = new List<short>();
            foreach (LayoutItemBase find in items)
            {
                if (find.IsDataSource(DataSource.Formula) || find.IsExtendDataSource(DataSource.Formula))
                {
                    if (this.formulas.ContainsKey(find.itemBase.formulaNo))
                    {
                        list.Add(find.itemBase.formulaNo);
                    }
                }
                if (this.formulas.ContainsKey(find.itemBase.formulaPrintOut))
                {
                    list.Add(find.itemBase.formulaPrintOut);
                }
                if (this.formulas.ContainsKey(find.itemBase.formulaTempInputData))
                {
                    list.Add(find.itemBase.formulaTempInputData);
                }
                if (this.formulas.ContainsKey(find.itemBase.formulaTempInputSave))
                {
                    list.Add(find.itemBase.formulaTempInputSave);
                }
                if (this.formulas.ContainsKey(find.itemBase.formulaCheckInput))
                {
                    list.Add(find.itemBase.formulaCheckInput);
                }
                TextItem textItem = find as TextItem;
                if (textItem != null)
                {
                    if (textItem.item.numberRing.type != NumberRingType.None)
                    {
                        if (this.formulas.ContainsKey(textItem.item.numberRing.numberRingFormulaNo))
                        {
                            list.Add(textItem.item.numberRing.numberRingFormulaNo);
                        }
                    }
                }
                BarcodeItem barcodeItem = find as BarcodeItem;
                if (barcodeItem != null)
                {
                    if (barcodeItem.item.numberRing.type != NumberRingType.None)
                    {
                        if (this.formulas.ContainsKey(barcodeItem.item.numberRing.numberRingFormulaNo))
                        {
                            list.Add(barcodeItem.item.numberRing.numberRingFormulaNo);
                        }
                    }
                }
            }
            Dictionary<short, string> dictionary = new Dictionary<short, string>();
            foreach (short key in list)
            {
                dictionary[key] = this.formulas[key];
            }
            this.formulas = dictionary;
        }
        /// <summary>
        /// Counts barcode items whose userDefineValue is 1, 2 or 3; the result is 0 unless the
        /// owner reports a copy layout.
        /// </summary>
        private int GetCopyLayoutBarcodeCount()
        {
            int num = 0;
            foreach (LayoutItemBase layoutItemBase in items)
            {
                if (owner.IsCopyLayout())
                {
                    if ((layoutItemBase.itemBase.userDefineValue == 1 ||
                        layoutItemBase.itemBase.userDefineValue == 2) ||
                        layoutItemBase.itemBase.userDefineValue == 3)
                    {
                        if (layoutItemBase is BarcodeItem)
                        {
                            num++;
                        }
                    }
                }
            }
            return num;
        }
        /// <summary>
        /// Deletes items by id, skipping ids that are not found. Each item goes through the list
        /// overload on its own, so the whole clean-up (group pruning, table pruning, head reset)
        /// runs once per id.
        /// </summary>
        public void DeleteItems(params string[] ids)
        {
            foreach (string text in ids)
            {
                LayoutItemBase layoutItemBase = this.items[text];
                if (layoutItemBase != null)
                {
                    DeleteItems(new LayoutItemBase[]
                    {
                    layoutItemBase
                    });
                }
            }
        }
        /// <summary>
        /// Wraps the array in a new List, so the list overload, which may remove entries, works on
        /// a separate list.
        /// </summary>
        public void DeleteItems(params LayoutItemBase[] delItems)
        {
            DeleteItems(new List<LayoutItemBase>(delItems));
        }
        /// <summary>
        /// Deletes the given items and removes their traces from input and show order, composite
        /// chains, date-to-hour links, keys, groups, and the fix and formula tables. The
        /// copy-layout guard can shorten the caller's list. isMultiDeleteItem is saved on entry and
        /// restored at the end, so setting it during the loop only affects what runs inside this
        /// call.
        /// </summary>
        public void DeleteItems(List<LayoutItemBase> delItems)
        {
            bool tmpIsMultiDeleteItem = isMultiDeleteItem;
            // In a copy layout, at least one barcode with userDefineValue 1, 2 or 3 must survive.
            // Such barcodes are counted, and those selected for deletion are subtracted. If the
            // result is zero or less, the last qualifying barcode in delItems is taken out of the
            // list. Example: two such barcodes, both selected, give 2 - 2 = 0, so the later one in
            // the list is kept.
            if (owner.IsCopyLayout())
            {
                int num = GetCopyLayoutBarcodeCount();
                foreach (LayoutItemBase layoutItemBase in delItems)
                {
                    if (layoutItemBase is BarcodeItem &&
                        ((layoutItemBase.itemBase.userDefineValue == 1 ||
                        layoutItemBase.itemBase.userDefineValue == 2) ||
                        layoutItemBase.itemBase.userDefineValue == 3))
                    {
                        num--;
                    }
                }
                if (num <= 0)
                {
                    for (int i = delItems.Count - 1; i >= 0; i--)
                    {
                        if (delItems[i] is BarcodeItem &&
                            ((delItems[i].itemBase.userDefineValue == 1 ||
                            delItems[i].itemBase.userDefineValue == 2) ||
                            delItems[i].itemBase.userDefineValue == 3))
                        {
                            delItems.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
            // Ids of Input-sourced items are gathered first so they can be removed from the input
            // and show orders in one pass each, before the items themselves are removed.
            List<LayoutItemBase> list = new List<LayoutItemBase>();
            List<string> list2 = new List<string>();
            foreach (LayoutItemBase layoutItemBase2 in delItems)
            {
                if (layoutItemBase2.IsDataSource(DataSource.Input))
                {
                    list.Add(layoutItemBase2);
                    list2.Add(layoutItemBase2.itemBase.id);
                }
            }
            RemoveItemInputOrder(list2);
            RemoveItemShowOrder(list2);
            bool flag = true;
            foreach (LayoutItemBase layoutItemBase in delItems)
            {
                // A non-mark image item with fixed data receives its fixDatas text in tagString
                // now, because CheckFreeFixData at the end drops that entry once no item refers to
                // it.
                ImageItem imageItem = layoutItemBase as ImageItem;
                if (imageItem != null)
                {
                    if (!imageItem.IsMark() && layoutItemBase.IsDataSource(DataSource.Fix))
                    {
                        layoutItemBase.tagString = this.fixDatas[layoutItemBase.itemBase.fixDataNo];
                    }
                }
                // delItems is never empty inside this loop, so any Input-sourced item sets
                // isMultiDeleteItem for the rest of the call.
                if (layoutItemBase.IsDataSource(DataSource.Input))
                {
                    if (delItems.Count >= 1)
                    {
                        this.isMultiDeleteItem = true;
                    }
                }
                // Deleting a composite item dissolves its chain: each member's comProperty is
                // replaced by a fresh one that keeps only firstItemKey. The next member is fetched
                // before the replacement, because the new property no longer holds nextItemKey.
                // When the composite is a barcode, a following text member whose fixCDBarId points
                // at it has that link cleared.
                if (layoutItemBase.IsDataSource(DataSource.Composite))
                {
                    LayoutItemBase layoutItemBase3 = this.items[layoutItemBase.itemBase.comProperty.firstItemKey];
                    while (layoutItemBase3 != null)
                    {
                        LayoutItemBase layoutItemBase4 = this.items[layoutItemBase3.itemBase.comProperty.nextItemKey];
                        neoXItemComposite comProperty = layoutItemBase3.itemBase.comProperty;
                        layoutItemBase3.itemBase.comProperty = new neoXItemComposite();
                        layoutItemBase3.itemBase.comProperty.firstItemKey = comProperty.firstItemKey;
                        layoutItemBase3 = layoutItemBase4;
                        if (layoutItemBase is BarcodeItem)
                        {
                            if (layoutItemBase4 is TextItem)
                            {
                                TextItem textItem = layoutItemBase4 as TextItem;
                                if (textItem.item.fixCDBarId == layoutItemBase.itemBase.id)
                                {
                                    textItem.item.fixCDBarId = "";
                                }
                            }
                        }
                    }
                }
                // Deleting an hour item clears hourItem in every date item that points to it, so
                // no date keeps a reference to a removed item.
                if (layoutItemBase is DateTimeItem)
                {
                    DateTimeItem dti = (DateTimeItem)layoutItemBase;
                    if (dti.item.timeType == TimeType.Hour)
                    {
                        //日付の場合は時間を消す
                        foreach (LayoutItemBase layoutItemBase2 in this.items)
                        {
                            if (layoutItemBase2 is DateTimeItem)
                            {
                                if (((DateTimeItem)layoutItemBase2).item.timeType == TimeType.Date)
                                {
                                    if (((DateTimeItem)layoutItemBase2).item.date.hourItem == dti.itemBase.id)
                                    {
                                        ((DateTimeItem)layoutItemBase2).item.date.hourItem = "";
                                    }
                                }
                            }
                        }
                    }
                }
                // The key, the collection entry and the object are removed in that order; disposal
                // comes last, after everything above has finished reading the item.
                keys.RemoveItemKey(layoutItemBase);
                items.Remove(layoutItemBase);
                layoutItemBase.Dispose();
            }
            // Groups are scanned from the end so that RemoveAt never shifts an index not yet
            // visited.
            for (int k = groups.Count - 1; k >= 0; k--)
            {
                bool flag2 = false;
                // A single-item group is disposed and dropped as a whole when its item is among
                // the deleted ones.
                if (groups[k].item != null)
                {
                    foreach (LayoutItemBase layoutItemBase in delItems)
                    {
                        if (layoutItemBase.itemBase.id == groups[k].item.itemBase.id)
                        {
                            flag2 = true;
                        }
                    }
                    if (flag2)
                    {
                        groups[k].Dispose();
                        keys.RemoveItemGroupKey(groups[k]);
                        groups.RemoveAt(k);
                    }
                }
                else
                {
                    // A compound group loses each deleted item in turn. RemoveAItem reports
                    // emptied sub-groups through the static ItemGroup.delGroupsIds, so that list
                    // is cleared before each call and its ids are removed from keys afterwards.
                    foreach (LayoutItemBase item in delItems)
                    {
                        if (k < groups.Count)
                        {
                            ItemGroup.delGroupsIds.Clear();
                            groups[k].RemoveAItem(item);
                            foreach (string id in ItemGroup.delGroupsIds)
                            {
                                keys.RemoveItemGroupKey(id);
                            }
                            // Once a compound group holds neither an item nor sub-groups, it is
                            // removed and the loop breaks, since index k no longer names it;
                            // otherwise it is resized to its remaining contents.
                            if (groups[k].item == null && groups[k].groups.Count <= 0)
                            {
                                groups[k].Dispose();
                                keys.RemoveItemGroupKey(groups[k]);
                                groups.RemoveAt(k);
                                break;
                            }
                            else
                            {
                                groups[k].Resize();
                            }
                        }
                    }
                }
            }
            // These clean-ups run after all items and groups are gone, so the fix and formula
            // tables are pruned against the final item set.
            this.RemoveColorFromDeleteDatetime();
            this.CheckFreeFixData();
            this.CheckFreeFormulaData();
            this.owner.ResetHeadItemId();
            this.isMultiDeleteItem = tmpIsMultiDeleteItem;
        }
        /// <summary>
        /// Deletes every item in the given discount group, and does nothing outside a discount
        /// layout. Items are collected first and deleted afterwards, so items is not changed while
        /// it is being enumerated.
        /// </summary>
        private void DeleteItems(DiscountGroupsEnum dis)
        {
            if (!owner.IsDiscLayout()) return;
            List<LayoutItemBase> list = new List<LayoutItemBase>();
            foreach (LayoutItemBase layoutItemBase in items)
            {
                if (layoutItemBase.itemBase.discountGroup == dis)
                {
                    list.Add(layoutItemBase);
                }
            }
            DeleteItems(list);
        }
        /// <summary>
        /// Turns off the count display and hides the tip on every text item.
        /// </summary>
        public void HideTextTip()
        {
            foreach (LayoutItemBase item in items)
            {
                if(item is TextItem)
                {
                    TextItem txtItem = item as TextItem;
                    txtItem.isShowCount=false;
                    txtItem.HideTip();
                }
            }
        }
        /// <summary>
        /// Prepares the free barcode settings, then resets the input order.
        /// </summary>
        public void PrepareToNeoXChildLayout()
        {
            freeBarcode.PrepareToNeoXChildLayout();
            ResetInputOrder();
        }
        /// <summary>
        /// Activates whichever used print area contains the point, testing area1 first; on a hit,
        /// the other area's activation is cleared. If area1 is used and hit, area2 is never tested.
        /// With no hit, nothing changes.
        /// </summary>
        public void SetPrintAreaCopyActived(int x, int y)
        {
            if (area1.area.isUsed)
            {
                if (area1.SetActived(x, y, rotation))
                {
                    area2.ClearActived();
                    return;
                }
            }
            if (area2.area.isUsed)
            {
                if (area2.SetActived(x, y, rotation))
                {
                    area1.ClearActived();
                    return;
                }
            }
        }
        /// <summary>
        /// Turns the layout to rotation r: all items are first rotated forward until they are back
        /// at R0, then forward again to r. Each RotateItem call is one quarter turn, so three turns
        /// (R180, R270, R0) return from R90 and one turn returns from R270. Reaching R90 then takes
        /// one turn and R270 takes three. For other current or target values, that stage makes no
        /// turns. The rotation field is updated only after the items have moved.
        /// </summary>
        public void Rotate(LabelRotation r, EncodeTransfer et)
        {
            PartnerLabel partnerLabel = this.GetLabel().Copy();
            switch (this.rotation)
            {
                case LabelRotation.R90:
                    this.RotateItem(et, LabelRotation.R180);
                    this.RotateItem(et, LabelRotation.R270);
                    this.RotateItem(et, LabelRotation.R0);
                    break;

                case LabelRotation.R270:
                    this.RotateItem(et, LabelRotation.R0);
                    break;
            }
            switch (r)
            {
                case LabelRotation.R90:
                    this.RotateItem(et, LabelRotation.R90);
                    partnerLabel.RotationLabel();
                    break;

                case LabelRotation.R270:
                    this.RotateItem(et, LabelRotation.R90);
                    this.RotateItem(et, LabelRotation.R180);
                    this.RotateItem(et, LabelRotation.R270);
                    partnerLabel.RotationLabel();
                    partnerLabel.RotationLabel();
                    partnerLabel.RotationLabel();
                    break;
            }
            this.rotation = r;
        }
        /// <summary>
        /// Applies one quarter turn to every visible item, then resizes all groups and turns both
        /// print areas. The turn maps (x, y) to (y, num - x), where num is the label height
        /// (doubled for two-page layouts), or the width when rr is R90 or R270. Example: with num =
        /// 100, an item at (10, 20) moves to (20, 90). Hidden items are left untouched.
        /// </summary>
        private void RotateItem(EncodeTransfer et, LabelRotation rr)
        {
            PartnerLabel partnerLabel = this.GetLabel().Copy();
            float num = (float)(this.header.isTowPages ? (partnerLabel.heightD * 2u) : partnerLabel.heightD);
            float num2 = (float)partnerLabel.widthD;
            if (rr == LabelRotation.R90 || rr == LabelRotation.R270)
            {
                num = (float)partnerLabel.widthD;
                num2 = (float)(this.header.isTowPages ? (partnerLabel.heightD * 2u) : partnerLabel.heightD);
            }
            foreach (LayoutItemBase layoutItemBase in this.items)
            {
                if (!layoutItemBase.itemBase.printProperty.isHidden)
                {
                    //表示のアイテムのみ
                    if (layoutItemBase is LineItem)
                    {
                        // A line turns both its start and end points with the same mapping, then
                        // recomputes its size.
                        LineItem lineItem = (LineItem)(layoutItemBase);
                        int num3 = (int)layoutItemBase.itemBase.x;
                        int num4 = (int)layoutItemBase.itemBase.y;
                        layoutItemBase.itemBase.x = (short)num4;
                        layoutItemBase.itemBase.y = (short)System.Convert.ToInt32(num - (float)num3);
                        // xModify and yModify are set equal to the new position.
                        layoutItemBase.xModify = layoutItemBase.itemBase.x;
                        layoutItemBase.yModify = layoutItemBase.itemBase.y;
                        num3 = (int)lineItem.item.endX;
                        num4 = (int)lineItem.item.endY;
                        lineItem.item.endX = (short)num4;
                        lineItem.item.endY = (short)System.Convert.ToInt32(num - (float)num3);
                        lineItem.MakeSize(et);
                    }
                    else
                    {
                        int num3 = (int)layoutItemBase.itemBase.x;
                        int num4 = (int)layoutItemBase.itemBase.y;
                        layoutItemBase.itemBase.x = (short)num4;
                        layoutItemBase.itemBase.y = (short)System.Convert.ToInt32(num - (float)num3);
                        layoutItemBase.xModify = layoutItemBase.itemBase.x;
                        layoutItemBase.yModify = layoutItemBase.itemBase.y;
                        // The item's own rotation advances by one quarter, wrapping from Rotate270
                        // back to Rotate0.
                        switch (layoutItemBase.itemBase.printProperty.rotate)
                        {
                            case ItemRotate.Rotate0:
                                layoutItemBase.itemBase.printProperty.rotate = ItemRotate.Rotate90;
                                break;
                            case ItemRotate.Rotate90:
                                layoutItemBase.itemBase.printProperty.rotate = ItemRotate.Rotate180;
                                break;
                            case ItemRotate.Rotate180:
                                layoutItemBase.itemBase.printProperty.rotate = ItemRotate.Rotate270;
                                break;
                            case ItemRotate.Rotate270:
                                layoutItemBase.itemBase.printProperty.rotate = ItemRotate.Rotate0;
                                break;
                        }
                    }
                }
            }
            foreach (ItemGroup itemGroup in this.groups)
            {
                itemGroup.Resize();
            }
            this.area1.Rotate(num, rr);
            this.area2.Rotate(num, rr);
        }
        /// <summary>
        /// Moves each active, printed group and each active print area one unit left, and returns
        /// true if anything moved. After any move, the free-size and free-barcode up-links are
        /// reset when those modes are on. The right, up and down variants below follow the same
        /// pattern with a different offset.
        /// </summary>
        public bool SetGroupLeftStep()
        {
            int num = -1;
            bool result = false;
            foreach (ItemGroup itemGroup in this.groups)
            {
                if (itemGroup.isActived && itemGroup.IsPrintOut())
                {
                    itemGroup.Move(num, 0, false);
                    result = true;
                }
            }
            if (this.area1.IsActived())
            {
                this.area1.Move(num, 0, false, true);
                result = true;
            }
            if (this.area2.IsActived())
            {
                this.area2.Move(num, 0, false, true);
                result = true;
            }
            if (result)
            {
                if (this.header.isFreeSize)
                {
                    this.freeSize.ResetItemUpLink();
                }
                if (this.header.isFreeBarcode)
                {
                    this.freeBarcode.ResetItemUpLink();
                }
            }
            return result;
        }
        /// <summary>
        /// Same as SetGroupLeftStep, with an offset of one unit to the right.
        /// </summary>
        public bool SetGroupRightStep()
        {
            int x = 1;
            bool result = false;
            foreach (ItemGroup itemGroup in this.groups)
            {
                if (itemGroup.isActived && itemGroup.IsPrintOut())
                {
                    itemGroup.Move(x, 0, false);
                    result = true;
                }
            }
            if (this.area1.IsActived())
            {
                this.area1.Move(x, 0, false, true);
                result = true;
            }
            if (this.area2.IsActived())
            {
                this.area2.Move(x, 0, false, true);
                result = true;
            }
            if (result)
            {
                if (this.header.isFreeSize)
                {
                    this.freeSize.ResetItemUpLink();
                }
                if (this.header.isFreeBarcode)
                {
                    this.freeBarcode.ResetItemUpLink();
                }
            }
            return result;
        }
        /// <summary>
        /// One unit up, as a negative y offset.
        /// </summary>
        public bool SetGroupUpStep()
        {
            int num = -1;
            bool result = false;
            foreach (ItemGroup itemGroup in this.groups)
            {
                if (itemGroup.isActived && itemGroup.IsPrintOut())
                {
                    itemGroup.Move(0, num, false);
                    result = true;
                }
            }
            if (this.area1.IsActived())
            {
                this.area1.Move(0, num, false, true);
                result = true;
            }
            if (this.area2.IsActived())
            {
                this.area2.Move(0, num, false, true);
                result = true;
            }
            if (result)
            {
                if (this.header.isFreeSize)
                {
                    this.freeSize.ResetItemUpLink();
                }
                if (this.header.isFreeBarcode)
                {
                    this.freeBarcode.ResetItemUpLink();
                }
            }
            return result;
        }
        /// <summary>
        /// One unit down, as a positive y offset.
        /// </summary>
        public bool SetGroupDownStep()
        {
            int y = 1;
            bool result = false;
            foreach (ItemGroup itemGroup in this.groups)
            {
                if (itemGroup.isActived && itemGroup.IsPrintOut())
                {
                    itemGroup.Move(0, y, false);
                    result = true;
                }
            }
            if (this.area1.IsActived())
            {
                this.area1.Move(0, y, false, true);
                result = true;
            }
            if (this.area2.IsActived())
            {
                this.area2.Move(0, y, false, true);
                result = true;
            }
            if (result)
            {
                if (this.header.isFreeSize)
                {
                    this.freeSize.ResetItemUpLink();
                }
                if (this.header.isFreeBarcode)
                {
                    this.freeBarcode.ResetItemUpLink();
                }
            }
            return result;
        }
        /// <summary>
        /// Clears the selection, then selects every printed group. In a discount layout, a group is
        /// selected only if each of its items is either in no discount group or in currentDiscount;
        /// a single item from another discount group leaves the whole group unselected.
        /// </summary>
        public void SelectAllGroups()
        {
            ClearActived();
            foreach (ItemGroup itemGroup in this.groups)
            {
                if (itemGroup.IsPrintOut())
                {
                    bool isActived = true;
                    if (this.owner.IsDiscLayout())
                    {
                        List<LayoutItemBase> allItems = itemGroup.GetAllItems();
                        allItems.ForEach(delegate (LayoutItemBase a)
                        {
                            if (a.itemBase.discountGroup != DiscountGroupsEnum.DISCOUNT_GROUP_NONE &&
                            a.itemBase.discountGroup != currentDiscount)
                            {
                                isActived = false;
                            }
                        });
                    }
                    itemGroup.isActived = isActived;
                }
            }
        }
        /// <summary>
        /// Moves each active group one place toward the end of groups, past an inactive neighbour.
        /// Scanning downward from the second-last index lets a run of active groups move together.
        /// Example: [A*, B*, C] becomes [A*, C, B*] at i = 1, then [C, A*, B*] at i = 0.
        /// </summary>
        public void BringForward()
        {
            bool flag = false;
            for (int i = this.groups.Count - 2; i >= 0; i--)
            {
                if (this.groups[i].isActived && !this.groups[i + 1].isActived)
                {
                    ItemGroup value = this.groups[i];
                    this.groups.RemoveAt(i);
                    this.groups.Insert(i + 1, value);
                    flag = true;
                }
            }
        }
        /// <summary>
        /// Mirror of BringForward, moving active groups one place toward the start. Example: [A,
        /// B*, C*] becomes [B*, A, C*] at i = 1, then [B*, C*, A] at i = 2.
        /// </summary>
        public void SendToward()
        {
            bool flag = false;
            for (int i = 1; i < this.groups.Count; i++)
            {
                if (this.groups[i].isActived && !this.groups[i - 1].isActived)
                {
                    ItemGroup value = this.groups[i];
                    this.groups.RemoveAt(i);
                    this.groups.Insert(i - 1, value);
                    flag = true;
                }
            }
        }
        /// <summary>
        /// Moves all active groups to the end of groups, keeping their relative order. The index
        /// steps back after each removal because RemoveAt shifts the next group into position i.
        /// </summary>
        public void BringToFront()
        {
            bool flag = false;
            List<ItemGroup> list = new List<ItemGroup>();
            for (int i = 0; i < this.groups.Count; i++)
            {
                if (this.groups[i].isActived)
                {
                    ItemGroup item = this.groups[i];
                    this.groups.RemoveAt(i);
                    list.Add(item);
                    flag = true;
                    i--;
                }
            }
            foreach (ItemGroup item2 in list)
            {
                this.groups.Add(item2);
            }
        }
        /// <summary>
        /// Moves all active groups to the start of groups, keeping their relative order. They are
        /// collected last-first, and each is inserted at index 0, which reverses them back.
        /// Example: [A*, B, C*] gives the list [C, A]; inserting C, then A, yields [A, C, B].
        /// </summary>
        public void SendToBack()
        {
            bool flag = false;
            List<ItemGroup> list = new List<ItemGroup>();
            for (int i = this.groups.Count - 1; i >= 0; i--)
            {
                if (this.groups[i].isActived)
                {
                    ItemGroup item = this.groups[i];
                    this.groups.RemoveAt(i);
                    list.Add(item);
                    flag = true;
                }
            }
            foreach (ItemGroup item2 in list)
            {
                this.groups.Insert(0, item2);
            }
        }
        /// <summary>
        /// Raises scalePercent by a fixed step unless the result would pass ZoomMax + 1; the extra
        /// unit lets the last step land slightly above ZoomMax.
        /// </summary>
        public void ZoomIn()
        {
            if (this.vop.scalePercent + 3.33333325f > LayoutConst.ZoomMax + 1)
            {
                return;
            }
            else
            {
                this.vop.scalePercent += 3.33333325f;
                return;
            }
        }
        /// <summary>
        /// Lowers scalePercent by the same step unless the result would fall below ZoomMin - 1.
        /// </summary>
        public void ZoomOut()
        {
            if (this.vop.scalePercent - 3.33333325f < LayoutConst.ZoomMin - 1)
            {
                return;
            }
            else
            {
                this.vop.scalePercent -= 3.33333325f;
                return;
            }
        }
        /// <summary>
        /// Rotates each active group to r, then resizes every group, active or not.
        /// </summary>
        public void RotActivedGroups(ItemRotate r, EncodeTransfer et)
        {
            this.groups.ForEach(delegate (ItemGroup a)
            {
                if (a.isActived)
                {
                    a.Rotate(r, et);
                }
            });
            this.groups.ForEach(delegate (ItemGroup a)
            {
                a.Resize();
            });
        }
        /// <summary>
        /// Advances each active group by its next rotation step, then resizes every group.
        /// </summary>
        public void RotActivedGroupsNext(EncodeTransfer et)
        {
            this.groups.ForEach(delegate (ItemGroup a)
            {
                if (a.isActived)
                {
                    a.RotateNext(et);
                }
            });
            this.groups.ForEach(delegate (ItemGroup a)
            {
                a.Resize();
            });
        }
        /// <summary>
        /// Combines the active groups into one new group through SetItemGroup; the new group is
        /// then selected and given this layout as its owner. In a discount layout, grouping is
        /// abandoned if any item in the active groups has a discountGroup other than
        /// currentDiscount. Unlike SelectAllGroups, this also aborts for items in no discount
        /// group.
        /// </summary>
        public void GroupActivedGroups()
        {
            List<ItemGroup> list = new List<ItemGroup>();
            foreach (ItemGroup itemGroup in this.groups)
            {
                if (itemGroup.isActived)
                {
                    list.Add(itemGroup);
                }
            }
            if (owner.IsDiscLayout())
            {
                DiscountGroupsEnum discount = currentDiscount;
                foreach (ItemGroup itemGroup in list)
                {
                    List<LayoutItemBase> allItems = itemGroup.GetAllItems();
                    foreach (LayoutItemBase item in allItems)
                    {
                        if (item.itemBase.discountGroup != discount) return;
                    }
                }
            }
            ItemGroup itemGroup2 = SetItemGroup(list);
            itemGroup2.isActived = true;
            itemGroup2.owner = this;
        }
        /// <summary>
        /// Takes the group holding the item out of its parent and makes it a selected top-level
        /// group; nothing happens if it is already top-level. Every top-level group is asked to
        /// release the item, then empty groups are removed and all groups are resized.
        /// </summary>
        public void DisgroupAItemFromGroup(LayoutItemBase item)
        {
            ItemGroup itemGroup = GetItemGroup(item);
            if (itemGroup.isTopGroup) return;
            foreach (ItemGroup g in groups)
            {
                g.DisgroupAItem(item);
            }
            groups.Add(itemGroup);
            itemGroup.isTopGroup = true;
            itemGroup.isSecondActived = false;
            itemGroup.isActived = true;
            RemoveEmptyGroups();
            ResizeAllItemGroup();
        }
        /// <summary>
        /// Removes top-level groups left with neither an item nor sub-groups and drops their keys.
        /// The keys of emptied nested groups that g.RemoveEmptyGroups reports are dropped as well.
        /// Scanning from the end keeps RemoveAt from skipping entries. Finally, each remaining
        /// top-level group is marked as top and loses any secondary selection.
        /// </summary>
        private void RemoveEmptyGroups()
        {
            for (int i = groups.Count - 1; i >= 0; i--)
            {
                ItemGroup g = groups[i];
                List<ItemGroup> removeGs = g.RemoveEmptyGroups(groups);
                if (g.item == null && g.groups.Count <= 0)
                {
                    groups.RemoveAt(i);
                    keys.RemoveItemGroupKey(g);
                }
                foreach (ItemGroup rg in removeGs)
                {
                    if (rg.item == null && rg.groups.Count <= 0)
                    {
                        keys.RemoveItemGroupKey(rg);
                    }
                }
            }
            groups.ForEach(delegate (ItemGroup g) { g.isTopGroup = true; g.isSecondActived = false; });
        }
        /// <summary>
        /// Ungroups the active groups by one level. Each active group is removed from groups and
        /// keys. A single-item group is then added back as it was, while a compound group is
        /// replaced by its direct sub-groups. All re-added groups are appended to the end of
        /// groups, selected, marked top-level and given keys.
        /// </summary>
        public void DisgroupActivedGroups()
        {
            List<ItemGroup> activedGroups = GetActivedGroups();
            for (int i = groups.Count - 1; i >= 0; i--)
            {
                ItemGroup g = groups[i];
                foreach (ItemGroup g2 in activedGroups)
                {
                    if (g2.id == g.id)
                    {
                        g2.isActived = false;
                        groups.RemoveAt(i);
                        keys.RemoveItemGroupKey(g.id);
                        break;
                    }
                }
            }
            List<ItemGroup> disgroups = new List<ItemGroup>();
            foreach (ItemGroup g in activedGroups)
            {
                if (g.item != null)
                {
                    disgroups.Add(g);
                }
                else
                {
                    disgroups.AddRange(g.groups);
                }
            }
            foreach (ItemGroup g in disgroups)
            {
                groups.Add(g);
                g.isActived = true;
                g.isTopGroup = true;
                keys.AddItemGroupKey(g);
            }
        }
        /// <summary>
        /// Ungroups the active groups completely. Of the groups GetAllGroups returns for each
        /// active group, those holding an item become selected top-level groups with keys. The
        /// others only lose their keys, so the nesting is discarded.
        /// </summary>
        public void DisgroupActivedAllGroups()
        {
            List<ItemGroup> activedGroups = GetActivedGroups();
            for (int i = groups.Count - 1; i >= 0; i--)
            {
                ItemGroup g = groups[i];
                foreach (ItemGroup g2 in activedGroups)
                {
                    if (g2.id == g.id)
                    {
                        g2.isActived = false;
                        groups.RemoveAt(i);
                        keys.RemoveItemGroupKey(g.id);
                        break;
                    }
                }
            }
            List<ItemGroup> disgroups = new List<ItemGroup>();
            foreach (ItemGroup g2 in activedGroups)
            {
                disgroups.AddRange(g2.GetAllGroups());
            }
            foreach (ItemGroup g in disgroups)
            {
                if (g.item != null)
                {
                    groups.Add(g);
                    g.isActived = true;
                    g.isTopGroup = true;
                    keys.AddItemGroupKey(g);
                }
                else
                {
                    keys.RemoveItemGroupKey(g.id);
                }
            }
        }
        /// <summary>
        /// Aligns the single active group's shown x with the left margin and returns true if it
        /// moved. The label is copied and rotated to match the layout rotation, so its margins are
        /// read in the rotated frame. At R90 or R270 with page direction Dir180, the right margin
        /// is used instead. Example: a shown x of 30 and a margin of 10 give a move of -20.
        /// </summary>
        public bool SetGroupLeft()
        {
            PartnerLabel label = GetLabel();
            if (this.rotation == LabelRotation.R90)
            {
                label = label.Copy();
                label.RotationLabel();
            }
            if (this.rotation == LabelRotation.R270)
            {
                label = label.Copy();
                label.RotationLabel();
                label.RotationLabel();
                label.RotationLabel();
            }
            // Only one active group may be aligned: the counting loop returns false as soon as a
            // second one is found, and also when there is none.
            int num = 0;
            bool result = false;
            foreach (ItemGroup itemGroup in this.groups)
            {
                if (itemGroup.isActived)
                {
                    num++;
                    if (num > 1) return result;
                }
            }
            if (num < 1) return result;
            foreach (ItemGroup itemGroup in this.groups)
            {
                if (itemGroup.isActived)
                {
                    int num2;
                    int num3;
                    itemGroup.GetShowCoordinate(out num2, out num3);
                    int num4 = (int)label.leftMarginD;
                    if (rotation == LabelRotation.R90 || rotation == LabelRotation.R270)
                    {
                        if (printSetting.pageDir == PageDir.Dir180)
                        {
                            num4 = (int)label.rightMarginD;
                        }
                    }
                    itemGroup.Move(-num2 + num4, 0, false);
                    if (-num2 + num4 != 0)
                    {
                        result = true;
                    }
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Aligns the single active group's right edge with the right boundary. The boundary is the
        /// label width minus the right margin; in an R90 or R270 layout it is GetHeightD minus the
        /// right margin, or minus the left margin for Dir180. The group's extent is its height when
        /// its item is turned 90 or 270 degrees, otherwise its width. Example: boundary 400 - 10 =
        /// 390, width 50 and x 100 give a move of 240, putting the right edge at 390.
        /// </summary>
        public bool SetGroupRight()
        {
            PartnerLabel label = GetLabel();
            if (this.rotation == LabelRotation.R90)
            {
                label = label.Copy();
                label.RotationLabel();
            }
            if (this.rotation == LabelRotation.R270)
            {
                label = label.Copy();
                label.RotationLabel();
                label.RotationLabel();
                label.RotationLabel();
            }
            int num = 0;
            bool result = false;
            foreach (ItemGroup itemGroup in this.groups)
            {
                if (itemGroup.isActived)
                {
                    num++;
                    if (num > 1) return result;
                }
            }
            if (num < 1) return result;
            int num5 = (int)(label.widthD - label.rightMarginD);
            if (rotation == LabelRotation.R90 || rotation == LabelRotation.R270)
            {
                num5 = (int)(GetHeightD() - (float)label.rightMarginD);
                if (printSetting.pageDir == PageDir.Dir180)
                {
                    num5 = (int)(GetHeightD() - (float)label.leftMarginD);
                }
            }
            foreach (ItemGroup itemGroup in this.groups)
            {
                if (itemGroup.isActived)
                {
                    int num2;
                    int num3;
                    itemGroup.GetShowCoordinate(out num2, out num3);
                    int num4;
                    if (itemGroup.item != null)
                    {
                        num4 = ((itemGroup.item.itemBase.printProperty.rotate != ItemRotate.Rotate0 &&
                            itemGroup.item.itemBase.printProperty.rotate != ItemRotate.Rotate180) ?
                        itemGroup.height : itemGroup.width);
                    }
                    else
                    {
                        num4 = itemGroup.width;
                    }
                    itemGroup.Move(num5 - num4 - num2, 0, false);
                    if (num5 - num4 - num2 != 0)
                    {
                        result = true;
                    }
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Aligns the single active group's shown y with the top margin, or with the bottom margin
        /// when the page direction is Dir180, whatever the rotation. Returns true only if the group
        /// actually moved. Example: a shown y of 5 and a top margin of 12 give a move of 7.
        /// </summary>
        public bool SetGroupTop()
        {
            PartnerLabel label = GetLabel();
            if (this.rotation == LabelRotation.R90)
            {
                label = label.Copy();
                label.RotationLabel();
            }
            if (this.rotation == LabelRotation.R270)
            {
                label = label.Copy();
                label.RotationLabel();
                label.RotationLabel();
                label.RotationLabel();
            }
            int num = 0;
            bool result = false;
            foreach (ItemGroup itemGroup in this.groups)
            {
                if (itemGroup.isActived)
                {
                    num++;
                    if (num > 1) return result;
                }
            }
            if (num < 1) return result;
            foreach (ItemGroup itemGroup in this.groups)
            {
                if (itemGroup.isActived)
                {
                    int num2;
                    int num3;
                    itemGroup.GetShowCoordinate(out num2, out num3);
                    int num4 = (int)label.topMarginD;
                    if (printSetting.pageDir == PageDir.Dir180)
                    {
                        num4 = (int)label.bottomMarginD;
                    }
                    itemGroup.Move(0, -num3 + num4, false);
                    if (-num3 + num4 != 0)
                    {
                        result = true;
                    }
                    break;
                }
            }
            return result;
        }
    }
}
