/*
 * Keeps the items of sibling child layouts under one owner in step, and checks whether a set of
 * items may be deleted. ChangedAllChildItemId finds input items that other children lack and hands
 * each to CopyItemToChildLayout. That method gives the item a fresh key and pastes it into every
 * other child through PasteItemFromChildLayout; for a tax-rate item, it renames the sibling's
 * existing one instead when the sibling has one. Pasting resets links that belong to the source
 * layout and relinks date/hour pairs and their color list. CheckDeleteSelectedGroups grows the
 * active selection with dependent items and refuses the delete with a message when a dependency
 * would be left behind. The other helpers maintain the input order chain, enforce number-ring and
 * item-count limits, and answer tax and discount-barcode queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner
{
    /// <summary>
    /// Inner Class
    /// </summary>
    public partial class ChildLayout : IDisposable, IUndoWrite, IWriteTail
    {
        /// <summary>
        /// 他のチャイルドにレイアウトアイテムをコピー
        /// </summary>
        public void CopyItemToChildLayout(LayoutItemBase item)
        {
            // Asks the owner for an unused key of the item's type. The copy is abandoned when that
            // key is empty, null or equal to the current id, so no sibling receives a blank or
            // unchanged id.
            String newId = this.owner.GetAEmptyKey(item.itemBase.type);
            if (item.itemBase.id == newId || newId == "" || newId == null) return;
            
            // References inside this layout are rewritten before the item's own id changes, so
            // they follow it; the item then carries the new id into every paste below, which is
            // what PasteItemFromChildLayout expects.
            this.ChangeItemId(item.itemBase.id, newId);     // add 2024.05.30 id変更時に、相互参照も変更漏れがないように見直し

            //id更新
            item.itemBase.id = newId;
            
            // Every sibling except this layout gets the item; layouts are told apart by cid.
            foreach (ChildLayout ch in owner.childLayouts)
            {
                if (ch.cid == this.cid)
                {
                    continue;
                }
                
                // downPaste stays true unless the tax-rate branch below has already handled this
                // sibling.
                bool downPaste = true;
                // A tax-rate special item is not duplicated when the sibling already has its own
                // tax-rate item: PasteTaxItemFromChildLayout renames that item to this id and
                // returns true. If the sibling has none it returns false, and the item is pasted
                // like any other.
                if (item is SpecialItem sp && sp.item.specialType == SpecialItemTypeEnum.Tax)
                {
                    if (ch.PasteTaxItemFromChildLayout(sp)) // アイテムのペーストはしない
                    {
                        downPaste = false;
                    }
                }

                if (downPaste)
                {
                    // ペースト
                    LayoutItemBase copyItem = ch.PasteItemFromChildLayout(item);

                    // Fixed-data items whose caption equals this exact marker string get a new
                    // fixed-data entry in the sibling, replacing the number copied from this
                    // layout with the one the sibling's AddAFixData returns. A print-page special
                    // item is seeded with "1", any other item with "0".
                    if (item.itemBase.caption == "___p_c___%" && item.IsDataSource(DataSource.Fix))
                    {
                        if (item is SpecialItem sp1 && sp1.item.specialType == SpecialItemTypeEnum.PrintPage)
                        {
                            copyItem.itemBase.fixDataNo = ch.AddAFixData("1");
                        }
                        else
                        {
                            copyItem.itemBase.fixDataNo = ch.AddAFixData("0");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// パーツ入力組合せ印刷の場合、非標準コードバーコードのバーコード項目を各チャイルドレイアウトにコピーする
        /// 巡回処理
        /// </summary>
        /// <param name="autoCloneItems">自動コピーされた入力データ項目</param>
        private void CloneNonpluBarToChildLayoutByPasteGroup(List<LayoutItemBase> autoCloneItems)
        {
            // The item collection is copied with ToList, and the non-standard (isNonplu) barcodes
            // of this layout are gathered from that copy before any sibling is changed.
            List<LayoutItemBase> itemList = items.ToList();
            List<BarcodeItem> nonPlus = new List<BarcodeItem>();
            foreach (LayoutItemBase item in itemList)
            {
                if (item is BarcodeItem bar)
                {
                    if (bar.item.barcode.isNonplu)
                    {
                        //コピー
                        nonPlus.Add(bar);
                    }
                }
            }
            // For each non-standard barcode, the related items from GetComChildrenList are
            // compared with the auto-cloned input items. The barcode is propagated only when at
            // least one related item was auto-cloned.
            foreach (BarcodeItem non in nonPlus)
            {
                //コピー
                List<LayoutItemBase> comItems = GetComChildrenList(non); //各チャイルドに存在しない同一の値表示のアイテムがあれば
                // exist turns true on the first id shared by an auto-cloned item and a related
                // item; both loops then break.
                bool exist = false;
                foreach (LayoutItemBase item in autoCloneItems)
                {
                    foreach (LayoutItemBase comItem in comItems)
                    {
                        if (item.itemBase.id == comItem.itemBase.id)
                        {
                            exist = true;
                            break;
                        }
                    }
                    if (exist)
                    {
                        break;
                    }
                }
                if (exist)
                {
                    //非標準コードバーコードコピー
                    LayoutItemBase barCopy = non.Copy();

                    //印刷同一項目(非標準バーコード入力項目の印刷の同一の場合は入力項目をコピーし、出力バーコード以降は無限ループに陥るのでコピーしない)
                    foreach (LayoutItemBase comItem in comItems)
                    {
                        // Related items that were auto-cloned already sit in every sibling under
                        // the same id, so they are not pasted again; only their comProperty is
                        // replaced by a copy of this layout's.
                        bool containCA = false;
                        foreach (LayoutItemBase item in autoCloneItems)
                        {
                            if (item.itemBase.id == comItem.itemBase.id)
                            {
                                containCA = true;
                                break;
                            }
                        }
                        if (containCA)
                        {
                            foreach (ChildLayout ch in owner.childLayouts)
                            {
                                if (ch.cid == this.cid)
                                {
                                    continue;
                                }
                                // The lookup uses this item's id in the sibling. The code treats a
                                // null result as absent and skips the update.
                                LayoutItemBase pasteItem = ch.items[comItem.itemBase.id];   //pasteItemはchチャイルドに存在しないことは担保済み
                                if (pasteItem != null)
                                { 
                                    pasteItem.itemBase.comProperty = comItem.itemBase.comProperty.Copy();   // add 2024.05.27 comProperty の項目IDが参照情報と乖離してしまう現象がある。この対処としてここでcomPropertyをdeepCopyする
                                }
                            }
                        }
                        else
                        {
                            // Related items that were not auto-cloned are pasted as fixed-data
                            // items with no data length. One copy serves all siblings: its id is
                            // overwritten with a key from each sibling's own keys before every
                            // paste. PasteItemFromChildLayout copies it again, so each sibling
                            // holds its own item.
                            LayoutItemBase itemCopy = comItem.Copy();                           
                            foreach (ChildLayout ch in owner.childLayouts)
                            {
                                if (ch.cid == this.cid)
                                {
                                    continue;
                                }
                                itemCopy.itemBase.id = ch.keys.GetItemKey(itemCopy.itemBase.type, null);
                                itemCopy.itemBase.dataSource = DataSource.Fix;
                                itemCopy.itemBase.dataLen = 0;
                                LayoutItemBase pasteItem = ch.PasteItemFromChildLayout(itemCopy);
                                // The pasted item's fixed data is taken from this layout's
                                // fixDatas when the source is fixed. Otherwise it is a string of
                                // zeros as long as the print length: a printLen of 5 gives
                                // "00000".
                                if (comItem.IsDataSource(DataSource.Fix))
                                {
                                    pasteItem.itemBase.fixDataNo = ch.AddAFixData(fixDatas[comItem.itemBase.fixDataNo]);
                                }
                                else
                                {
                                    pasteItem.itemBase.fixDataNo = ch.AddAFixData(new string('0', itemCopy.itemBase.printLen));
                                }
                            }
                        }
                    }
                    //非標準コードバーコードコピー数分(年齢チェック用シートで追加したいときに備えて)
                    foreach (ChildLayout ch in owner.childLayouts)
                    {
                        if (ch.cid == this.cid)
                        {
                            continue;
                        }
                        barCopy.itemBase.id = ch.keys.GetItemKey(barCopy.itemBase.type, null);
                        ch.PasteItemFromChildLayout(barCopy);
                    }
                }
            }
        }

        /// <summary>
        /// 他のチャイルドとのIDを同期と入力項目のchanged、現在不可視が同じこと
        /// </summary>
        public Dictionary<string, string> ChangedAllChildItemId(out List<LayoutItemBase> autoMakeItems)
        {
            // autoMakeItems is null until the loop ends. The returned dictionary maps each copied
            // item's old id to the id it holds after copying.
            autoMakeItems = null;
            Dictionary<string, string> changeIds = new Dictionary<string, string>();
            List<LayoutItemBase> itemList = items.ToList();
            // autoClone collects the items that were copied, in the order they were found.
            List<LayoutItemBase> autoClone = new List<LayoutItemBase>();
            //先ずinPut対応だけ行う
            foreach (LayoutItemBase item in itemList)
            {
                // Only items whose data source counts as input are examined.
                if (!item.IsDataSourceInput()) continue;
                foreach (ChildLayout ch in owner.childLayouts)
                {
                    if (ch.cid == this.cid)
                    {
                        continue;
                    }
                    else
                    {
                        // An item counts as missing from a sibling when the sibling has no item
                        // with this id, or has one that is not an Input data source. One such
                        // sibling is enough: CopyItemToChildLayout copies the item to all siblings
                        // at once, and the loop breaks so it is not copied twice.
                        LayoutItemBase src = ch.items[item.itemBase.id];
                        if (src == null || !src.IsDataSource(DataSource.Input))
                        {
                            String oldId = item.itemBase.id;
                            this.CopyItemToChildLayout(item);
                            // If CopyItemToChildLayout returned without finding a usable key, the
                            // item keeps its id and the entry maps it to itself, for example "A"
                            // to "A".
                            changeIds[oldId] = item.itemBase.id;
                            autoClone.Add(item);    // add 2019.08.05
                            break;
                        }
                    }
                }
            }
            autoMakeItems = autoClone;      // add 2019.08.05 println毎回入力にしている場合において自動コピーした入力項目を後続の変換処理から除外するために返す
            return changeIds;
        }


        /// <summary>
        /// 他のチャイルドレイアウトからアイテムをペースト
        /// アイテムIDは先に変更してから行うの事
        /// </summary>
        /// <param name="item">ペースト対象のアイテム</param>
        /// <returns></returns>
        public LayoutItemBase PasteItemFromChildLayout(LayoutItemBase item)
        {
            // Per the summary, the caller changes the id first, so the copy already has its final
            // id. Its formula is cleared and AddItem registers it in this layout before the
            // type-specific adjustments below, some of which search this layout's items.
            LayoutItemBase newItem = item.Copy();
            newItem.ClearFormula();
            this.AddItem(newItem, false);
            //非標準バーコードの場合はバーコードの置き場所を変更
            if (newItem is BarcodeItem newBarItem)
            {
                // When a barcode's human-readable text is placed as a separate attribute item,
                // that placement is switched to Bottom for both the standard and the RSS settings.
                // The number-ring formula number and its display string are also cleared.
                if (newBarItem.item.barcode.hriLoc == HriLocation.Attribute)
                {
                    newBarItem.item.barcode.hriLoc = HriLocation.Bottom;
                }
                if (newBarItem.item.rss.hriLoc == HriLocation.Attribute)
                {
                    newBarItem.item.rss.hriLoc = HriLocation.Bottom;
                }
                newBarItem.item.numberRing.numberRingFormulaNo = 0;
                newBarItem.formulaNumberRingString = "";
            }
            //テキストの場合の処理
            if (newItem is TextItem tx)
            {
                // Text items lose their number-ring formula in the same way as barcodes.
                tx.item.numberRing.numberRingFormulaNo = 0;
                tx.formulaNumberRingString = "";
            }

            //価格の場合の処理
            if (newItem is PriceItem pr)
            {
                // Pasted price items get tax type None.
                pr.item.tax.type = PriceType.None;
            }

            //日時項目の場合の処理
            if (newItem is DateTimeItem dt)
            {
                // A date-type item may name a companion hour item in hourItem. The link is kept
                // only if this layout has an Input item with that id. Otherwise the link is
                // cleared, and the color comes from GetDateTimeColor with the date id in the first
                // position.
                if(dt.item.timeType == TimeType.Date)
                {
                    if(dt.item.date.hourItem != null)
                    {
                        LayoutItemBase liHourItem = this.items[dt.item.date.hourItem];
                        if(liHourItem == null || !liHourItem.IsDataSource(DataSource.Input))
                        {
                            dt.item.date.hourItem = "";
                            dt.textColor = this.GetDateTimeColor(dt.item.id, "");
                        }
                        else
                        {
                            // When the link is kept, the date item takes the hour item's text
                            // color. Every color-list pair that names the hour item on one side
                            // gets the pasted date item's id on the other side.
                            if(liHourItem is DateTimeItem hourItem)
                            {
                                dt.textColor = hourItem.textColor;
                                //色情報リストにあるDateTimeItemの情報更新
                                dateTimeColorList.ForEach(dtcList =>
                                {
                                    if (dtcList.id1 == hourItem.item.id) dtcList.id2 = dt.item.id;
                                    if (dtcList.id2 == hourItem.item.id) dtcList.id1 = dt.item.id;
                                });
                            }
                        }
                    }
                }
                else
                {
                    // For a non-date item, the color is looked up with its id in the second
                    // position. This layout is then searched for the first date item whose
                    // hourItem equals the pasted id.
                    dt.textColor = this.GetDateTimeColor("", dt.item.id);
                    List<LayoutItemBase> itemList = items.ToList();
                    string otherItemId = "";
                    foreach (LayoutItemBase itx in itemList)
                    {
                        if (itx is DateTimeItem hourItem)
                        {
                            if (hourItem.item.timeType == TimeType.Date)
                            {
                                if (hourItem.item.date.hourItem == item.itemBase.id)
                                {
                                    otherItemId = hourItem.item.id;
                                    break;
                                }
                            }
                        }
                    }
                    // An empty otherItemId means no such date item was found; the lookup then
                    // yields null and nothing is relinked.
                    LayoutItemBase otherLi = this.items[otherItemId];
                    if(otherLi != null)
                    {
                        if(otherLi is DateTimeItem dateItem)
                        {
                            if(dateItem.item.timeType == TimeType.Date)
                            {
                                // The date item is linked to the pasted item only if it is an
                                // Input item and its current hourItem does not resolve to an item
                                // here. The pasted item then takes the date item's color, and the
                                // color-list pairs are rewritten as in the date branch.
                                if (dateItem.IsDataSource(DataSource.Input) && this.items[dateItem.item.date.hourItem] == null)
                                {
                                    dateItem.item.date.hourItem = newItem.itemBase.id;
                                    dt.textColor = dateItem.textColor;
                                    //色情報リストにあるDateTimeItemの情報更新
                                    dateTimeColorList.ForEach(dtcList =>
                                    {
                                        if (dtcList.id1 == dateItem.item.id) dtcList.id2 = dt.item.id;
                                        if (dtcList.id2 == dateItem.item.id) dtcList.id1 = dt.item.id;
                                    });
                                }
                            }
                        }
                    }
                }
            }
            return newItem;
        }

        /// <summary>
        /// 税率印字のペースト
        /// </summary>
        /// <param name="sp"></param>
        /// <returns></returns>
        private Boolean PasteTaxItemFromChildLayout(SpecialItem sp)
        {
            // Returns false when this layout has no tax-rate item, which tells
            // CopyItemToChildLayout to paste the source item instead.
            SpecialItem tax = this.GetTaxRateItem();
            if (tax == null)
            {
                return false;
            }
            // References to the existing tax-rate item are rewritten before it takes the source's
            // id. Its data source and length are then copied, so both layouts hold a matching
            // tax-rate item under one id.
            this.ChangeItemId(tax.itemBase.id, sp.itemBase.id);
            tax.itemBase.id = sp.itemBase.id;
            tax.item.dataSource = sp.item.dataSource;
            tax.item.dataLen = sp.item.dataLen;
            return true;
        }

        /// <summary>
        /// 入力順作成
        /// </summary>
        /// <param name="item"></param>
        public void AddInputOrder(LayoutItemBase item)
        {
            //値がnullのものはありえない
            if (item == null) return;
            //入力データでなければ対象外(EANコードも含める)
            if (!item.IsDataSourceInput()) return;

            // If the item is already in the input order, nothing changes, so calling this twice
            // for one item adds it once.
            List<LayoutInputStruct> list = this.GetInputOrder();
            bool exist = false;
            list.ForEach(ip => { if (ip.id == item.itemBase.id) exist = true; });
            if (exist) return;
            // The item is appended after the current last input item by linking nextItemId and
            // prevItemId. With no last item, it becomes header.firstItem and has no successor.
            LayoutItemBase ib = this.GetLastInputItem();
            if (ib == null)
            {
                //最初の要素
                this.header.firstItem = item.itemBase.id;
                item.itemBase.nextItemId = "";
            }
            else
            {
                //初め以外の場合
                ib.itemBase.nextItemId = item.itemBase.id;
                item.itemBase.prevItemId = ib.itemBase.id;
                item.itemBase.nextItemId = "";
            }
            // The order is read again after linking and handed to SetInputOrder as a plain id
            // list, so the stored order is rebuilt from the updated chain.
            List<LayoutInputStruct> inputStructList = this.GetInputOrder();
            List<String> ids = new List<String>();
            inputStructList.ForEach(ip => { ids.Add(ip.id); });
            //実行
            this.SetInputOrder(ids);
        }

        /// <summary>
        /// Passes an empty exceptId to the two-argument overload.
        /// </summary>
        public Boolean CheckComNumberRingAlreadyUse(byte nrId)
        {
            return this.CheckComNumberRingAlreadyUse(nrId, "");
        }

        /// <summary>
        /// 指定された番号付けオブジェクトが使用されているかを調べる
        /// レイアウト内で重複して使うことは出来ないので、その制限を調べる
        /// </summary>
        /// <param name="nrId"></param>
        /// <returns></returns>
        public Boolean CheckComNumberRingAlreadyUse(byte nrId, String exceptId)
        {
            // Every item except the one whose id equals exceptId is scanned. It returns false on
            // the first text item whose comNumberRingId equals nrId, and true when none does;
            // other item types are ignored. With text items using rings 3 and 5, nrId 3 gives
            // false and nrId 4 gives true.
            foreach (LayoutItemBase iBase in items)
            {
                if (iBase.itemBase.id == exceptId) continue;
                if (iBase is TextItem)
                {
                    if (((TextItem)iBase).item.numberRing.comNumberRingId == nrId)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Finds the named number ring with id p in the shared manager, reached through the owner
        /// chain, and checks its use type against this layout's owner. An unknown id, use type All,
        /// or any type the switch does not list returns true.
        /// </summary>
        private Boolean CheckComNumberRingType(byte p)
        {
            //名前付番リストから検索
            foreach (ComNumberRing r in owner.owner.owner.comNumberRingManager.comNumberRings)
            {
                if (r.ring.id == p)
                {
                    switch (r.ring.useType)
                    {
                        //常に使用可
                        case ComNumberRingType.All:
                            break;
                        //指定レイアウト番号に対して使用可
                        case ComNumberRingType.Layout:
                            // Layout-bound rings fit only the layout whose header id matches;
                            // type-bound rings fit only a layout whose header type, cast to a
                            // byte, matches.
                            if (r.ring.useTypeLayoutNo != owner.header.id)
                            {
                                return false;
                            }
                            break;
                        //レイアウト種別に対して使用可
                        case ComNumberRingType.LayoutType:
                            if (r.ring.useTypeLayoutType != (Byte)owner.header.type)
                            {
                                return false;
                            }
                            break;
                        //プリセットグループで編集可
                        case ComNumberRingType.PresetGroup:
                            // PresetGroup rings are refused for custom, table, discount, beef and
                            // copy layouts; PrintLayout rings are refused for any layout that is
                            // not a print layout.
                            if (owner.IsCustomLayout() || owner.IsTableLayout() || owner.IsDiscLayout() || owner.IsBeefLayout() || owner.IsCopyLayout())
                            {
                                return false;
                            }
                            break;
                        //印刷レイアウトのみ
                        case ComNumberRingType.PrintLayout:
                            if (!owner.IsPrintLayout())
                            {
                                return false;
                            }
                            break;
                    }
                    // Only the first ring with a matching id is judged; this break ends the search
                    // once its use type has passed.
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// 制限数を超えるアイテム数かを返します。
        /// </summary>
        /// <param name="addCount">追加するアイテム数</param>
        /// <returns>true：制限オーバー</returns>
        public Boolean IsMaxItemCount(int addCount)
        {
            // The limit is 1000 items in this child layout. With 998 items, adding 2 gives 1000
            // and returns false, while adding 3 gives 1001 and returns true.
            return this.items.Count + addCount > 1000;
        }

        public Boolean IsUseFixTax()
        {
            // A fixed tax is in use when header.tax is positive; zero or below means none.
            return header.tax > 0;
        }

        public Boolean IsUseAllFixTax()
        {
            // True if any child of the owner, this one included, uses a fixed tax.
            List<ChildLayout> childs = owner.childLayouts;
            foreach (ChildLayout ch in childs)
            {
                if (ch.IsUseFixTax()) return true;
            }
            return false;
        }

        public Boolean HasTaxRateItem()
        {
            // True as soon as any special item of type Tax is found.
            foreach (LayoutItemBase item in items)
            {
                if (item is SpecialItem sp)
                {
                    if (sp.item.specialType == SpecialItemTypeEnum.Tax) return true;
                }
            }
            return false;
        }

        public void MakeItemToFixDataSource(LayoutItemBase ib)
        {
            // Turns the item into a fixed-data item: the input property and data length are
            // cleared.
            ib.itemBase.dataSource = DataSource.Fix;
            ib.itemBase.inputProperty = InputProperty.None;
            ib.itemBase.dataLen = 0;
            if (ib is PriceItem)
            {
                // The tagString placeholder is as long as the print length. A printLen of 4 gives
                // "9999" for a price and "0000" for text or a barcode. Text and barcode number
                // rings are replaced by new empty ones, and text loses its keepInputId.
                ib.tagString = new String('9', ib.itemBase.printLen);
            }
            if (ib is TextItem txt)
            {
                ib.tagString = new String('0', ib.itemBase.printLen);
                txt.itemBase.keepInputId = 0;
                txt.item.numberRing = new neoXItemNumberRing();
            }
            if (ib is BarcodeItem bar)
            {
                ib.tagString = new String('0', ib.itemBase.printLen);
                bar.item.numberRing = new neoXItemNumberRing();
            }
            if (ib is DateTimeItem dt)
            {
                // Date/time items get "0" as placeholder, are marked for adjustment and stop
                // taking input date/time data.
                ib.tagString = "0";
                dt.item.isAdjust = true;
                dt.item.isInputDateTimeData = false;
            }
            if (ib is ImageItem img)
            {
                // Images and counters end up with data source None rather than Fix. Counters also
                // get no data length and a print length of 4.
                ib.itemBase.dataSource = DataSource.None;
            }
            if (ib is CounterItem cnt)
            {
                cnt.itemBase.dataSource = DataSource.None;
                cnt.itemBase.dataLen = 0;
                cnt.itemBase.printLen = 4;
            }
            if (ib is SpecialItem sp)
            {
                // Tax and print-page special items both get "1" as placeholder.
                if (sp.item.specialType == SpecialItemTypeEnum.Tax)
                {
                    sp.tagString = "1";
                }
                if (sp.item.specialType == SpecialItemTypeEnum.PrintPage)
                {
                    sp.tagString = "1";
                }
            }
            // Whatever its type, every item loses its table, table field and extend settings.
            ib.itemBase.tableId = 0;
            ib.itemBase.tableFieldNo = 0;
            ib.itemBase.extendFlag = 0;
            ib.itemBase.extendDataSource = DataSource.None;
            ib.itemBase.extendTableId = 0;
            ib.itemBase.extendTableField = 0;
        }

        /// <summary>
        /// Returns false with msg set at the first broken rule. On success, delItemList holds the
        /// checked items and inputItemIds the ids of the input items among them.
        /// </summary>
        public Boolean CheckDeleteSelectedGroups(out string msg, out List<String> inputItemIds, out List<LayoutItemBase> delItemList)
        {
            inputItemIds = new List<String>();
            delItemList = new List<LayoutItemBase>();
            msg = "";
            // delItems starts as the active items and grows with items that must be deleted
            // together with them.
            List<LayoutItemBase> delItems = GetActiveItems();
            //逆順
            for (int i = delItems.Count - 1; i >= 0; i--)
            {
                // The loop runs backward from the original last index, so items appended to
                // delItems inside it are not visited here. The second loop below checks them.
                LayoutItemBase item = delItems[i];

                //バーコードプリセットアイテムはバーコードの値域を消さないと消せない
                if (item is DiscountItem di1 && di1.item.type == DiscountItemType.Barcode)
                {
                    msg = MessageRes.DiscBarDeleteError;
                    return false;
                }
                // Discount items of user-number type block the whole delete in the same way as
                // discount barcodes.
                if (item is DiscountItem di3 && di3.item.type == DiscountItemType.UserNo)
                {
                    msg = MessageRes.DiscUserNoDeleteError;
                    return false;
                }
                if (item is BarcodeItem b2)
                {
                    //非標準バーコードの場合、依存関係を再帰的に調べないといけない
                    if ((b2.item.barType == BarcodeType.EAN13 || b2.item.barType == BarcodeType.EAN8)
                        && b2.item.barcode.isNonplu)
                    {
                        //値域アイテム
                        LayoutItemBase vi = items[b2.item.comProperty.firstItemKey];
                        // For EAN13/EAN8 non-standard barcodes, the value-range chain starting at
                        // comProperty.firstItemKey is followed through nextItemKey until a lookup
                        // gives null. Each member must be deleted with the barcode.
                        while (vi != null)
                        {
                            //価格の場合は特殊処理がいる
                            bool containsPrice = false;
                            // A price in the chain brings along the prices whose tax.inputPriceId
                            // points to it and the text items whose taxId points to it.
                            // containsPrice records whether any such dependant exists.
                            if (vi is PriceItem vip)
                            {
                                //値域アイテムで依存している価格アイテム
                                List<PriceItem> relPrice = new List<PriceItem>();
                                foreach (LayoutItemBase litem in items)
                                {
                                    //税率アイテム
                                    if (litem is PriceItem pi2)
                                    {
                                        if (pi2.item.tax.inputPriceId == vi.itemBase.id)
                                        {
                                            containsPrice = true;
                                            relPrice.Add(pi2);
                                        }
                                    }
                                    //テキストアイテム
                                    if (litem is TextItem ti)
                                    {
                                        if (ti.item.taxId == vi.itemBase.id)
                                        {
                                            containsPrice = true;
                                        }
                                    }
                                }
                                if (containsPrice)
                                {
                                    // With dependants, the chain price joins relPrice, so text
                                    // items tied to any related price are matched below.
                                    relPrice.Add((PriceItem)vi);
                                    foreach (LayoutItemBase litem in items)
                                    {
                                        //税率アイテム
                                        if (litem is PriceItem pi2)
                                        {
                                            if (pi2.item.tax.inputPriceId == vi.itemBase.id)
                                            {
                                                //依存関係を調査
                                                List<LayoutItemBase> test1 = GetDataSrouceItem(pi2);
                                                foreach (LayoutItemBase t1 in test1)
                                                {
                                                    // Each dependant may only go if every data-source
                                                    // item reported by GetDataSrouceItem is already
                                                    // being deleted; otherwise msg names the barcode,
                                                    // the chain member, the dependant and the missing
                                                    // source.
                                                    if (!ContainsItem(delItems, t1))
                                                    {
                                                        //p,bar,price,price-sPriceの順で同時に消す必要がある
                                                        msg = string.Format(MessageRes.DeleteErrorMsg1, item.itemBase.caption, vi.itemBase.caption, pi2.item.caption, t1.itemBase.caption);
                                                        return false;
                                                    }
                                                }
                                                if (!ContainsItem(delItems, pi2))
                                                {
                                                    delItems.Add(pi2);
                                                }
                                            }
                                        }
                                        //テキストアイテム
                                        if (litem is TextItem ti)
                                        {
                                            bool exist = false;
                                            foreach (PriceItem relItem in relPrice)
                                            {
                                                if (ti.item.taxId == relItem.itemBase.id)
                                                {
                                                    exist = true;
                                                    break;
                                                }
                                            }
                                            if (exist)
                                            {
                                                //依存関係を調査
                                                List<LayoutItemBase> test1 = GetDataSrouceItem(ti);
                                                foreach (LayoutItemBase t1 in test1)
                                                {
                                                    if (!ContainsItem(delItems, t1))
                                                    {
                                                        //p,bar,price,price-sPriceの順で同時に消す必要がある
                                                        msg = string.Format(MessageRes.DeleteErrorMsg1, item.itemBase.caption, vi.itemBase.caption, ti.item.caption, t1.itemBase.caption);
                                                        return false;
                                                    }
                                                }
                                                if (!ContainsItem(delItems, ti))
                                                {
                                                    delItems.Add(ti);
                                                }
                                            }
                                        }
                                    }
                                    // The chain price is added after its dependants have passed.
                                    if (!ContainsItem(delItems, vi))
                                    {
                                        //price-s
                                        delItems.Add(vi);
                                    }
                                }
                            }
                            // Text members, and prices without dependants, are checked directly:
                            // all their data-source items must already be in the delete list.
                            if (vi is TextItem || !containsPrice)
                            {
                                //依存関係を調査
                                List<LayoutItemBase> test1 = GetDataSrouceItem(vi);
                                foreach (LayoutItemBase t1 in test1)
                                {
                                    if (!ContainsItem(delItems, t1))
                                    {
                                        //p,bar,valueの順で同時に消す必要がある
                                        msg = string.Format(MessageRes.DeleteErrorMsg2, item.itemBase.caption, vi.itemBase.caption, t1.itemBase.caption);
                                        return false;
                                    }
                                }
                                if (!ContainsItem(delItems, vi))
                                {
                                    delItems.Add(vi);
                                }
                            }
                            // Moves to the next member of the value-range chain.
                            vi = items[vi.itemBase.comProperty.nextItemKey];
                        }
                    }
                    // For barcodes other than QR and PDF417, a text item marked isHri whose
                    // link.parentItemKey is the barcode is added when HRI is an attribute. RSS
                    // barcodes use the rss setting and others the barcode setting, and in both
                    // cases the text item's data sources must be in the list.
                    if (!b2.IsQR() && b2.item.barType != BarcodeType.PDF417)
                    {
                        if (b2.item.barType == BarcodeType.RSS)
                        {
                            if (b2.item.rss.hriLoc == HriLocation.Attribute)
                            {
                                foreach (LayoutItemBase lItem in items)
                                {
                                    if (lItem is TextItem t1)
                                    {
                                        if (t1.item.isHri && t1.item.link.parentItemKey == b2.item.id)
                                        {
                                            //依存関係を調査
                                            List<LayoutItemBase> test1 = GetDataSrouceItem(t1);
                                            foreach (LayoutItemBase srcItem in test1)
                                            {
                                                if (!ContainsItem(delItems, srcItem))
                                                {
                                                    //bar,textの順で同時に消す必要がある
                                                    msg = string.Format(MessageRes.DeleteErrorMsg2, b2.item.caption, t1.item.caption, srcItem.itemBase.caption);     // RSS属性
                                                    return false;
                                                }
                                            }
                                            if (!ContainsItem(delItems, t1))
                                            {
                                                delItems.Add(t1);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (b2.item.barcode.hriLoc == HriLocation.Attribute)
                            {
                                foreach (LayoutItemBase lItem in items)
                                {
                                    if (lItem is TextItem t1)
                                    {
                                        if (t1.item.isHri && t1.item.link.parentItemKey == b2.item.id)
                                        {
                                            //依存関係を調査
                                            List<LayoutItemBase> test1 = GetDataSrouceItem(t1);
                                            foreach (LayoutItemBase srcItem in test1)
                                            {
                                                if (!ContainsItem(delItems, srcItem))
                                                {
                                                    //bar,textの順で同時に消す必要がある
                                                    msg = string.Format(MessageRes.DeleteErrorMsg2, b2.item.caption, t1.item.caption, srcItem.itemBase.caption);
                                                    return false;
                                                }
                                            }
                                            if (!ContainsItem(delItems, t1))
                                            {
                                                delItems.Add(t1);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Selecting a price also removes the prices that use it as tax input and the text
                // items whose taxId refers to it or to a related price. Each is subject to the
                // same data-source check, reported with DeleteErrorMsg3.
                if (item is PriceItem p1)
                {
                    //依存する価格アイテム
                    List<PriceItem> relPrice = new List<PriceItem>();
                    foreach (LayoutItemBase litem in items)
                    {
                        //税率アイテム
                        if (litem is PriceItem pi2)
                        {
                            if (pi2.item.tax.inputPriceId == item.itemBase.id)
                            {
                                relPrice.Add(pi2);
                            }
                        }
                    }
                    // The selected price joins relPrice when another price depends on it or its
                    // own tax.inputPriceId resolves to an item.
                    if (relPrice.Count > 0 || items[p1.item.tax.inputPriceId] != null)
                    {
                        relPrice.Add(p1);
                    }
                    //指定の価格アイテム→価格アイテム→価格s-アイテム→価格s-アイテム→テキスト価格アイテム
                    foreach (LayoutItemBase litem in items)
                    {
                        //税率アイテム
                        if (litem is PriceItem pi2)
                        {
                            if (pi2.item.tax.inputPriceId == item.itemBase.id)
                            {
                                //依存関係を調査
                                List<LayoutItemBase> test1 = GetDataSrouceItem(pi2);
                                foreach (LayoutItemBase t1 in test1)
                                {
                                    if (!ContainsItem(delItems, t1))
                                    {
                                        msg = string.Format(MessageRes.DeleteErrorMsg3, item.itemBase.caption, pi2.itemBase.caption, t1.itemBase.caption);
                                        return false;
                                    }
                                }
                                if (!ContainsItem(delItems, pi2))
                                {
                                    delItems.Add(pi2);
                                }
                            }
                        }
                        //テキストアイテム
                        if (litem is TextItem ti)
                        {
                            bool exist = false;
                            //価格S-テキストアイテム
                            if (ti.item.taxId == item.itemBase.id)
                            {
                                exist = true;
                            }
                            //テキスト価格アイテム
                            foreach (PriceItem relItem in relPrice)
                            {
                                if (ti.item.taxId == relItem.item.id)
                                {
                                    exist = true;
                                    break;
                                }
                            }
                            if (exist)
                            {
                                //依存関係を調査
                                List<LayoutItemBase> test1 = GetDataSrouceItem(ti);
                                foreach (LayoutItemBase t1 in test1)
                                {
                                    if (!ContainsItem(delItems, t1))
                                    {
                                        msg = string.Format(MessageRes.DeleteErrorMsg3, item.itemBase.caption, ti.itemBase.caption, t1.itemBase.caption);
                                        return false;
                                    }
                                }
                                if (!ContainsItem(delItems, ti))
                                {
                                    delItems.Add(ti);
                                }
                            }
                        }
                    }
                }
                // An HRI text item may be deleted only if its parent barcode, when that still
                // exists, is also in the list.
                if (item is TextItem t2)
                {
                    //テキスト番付けはプリンタ出力時の値域アイテムでもあるので、印刷項目であっても消さないと依存関係から消せない
                    if (t2.item.isHri)
                    {
                        LayoutItemBase bar = items[t2.item.link.parentItemKey];
                        if (bar != null)
                        {
                            if (!ContainsItem(delItems, bar))
                            {
                                msg = string.Format(MessageRes.DeleteErrorMsg5, t2.item.caption, bar.itemBase.caption);
                                return false;
                            }
                        }
                    }

                }
                //日時アイテムの場合、入力日付表示項目も消える
                if (item is DateTimeItem dt)
                {
                    // Deleting a date/time item adds the first text item whose linkDateId refers
                    // to it and is not already listed; the break stops after one addition.
                    foreach (LayoutItemBase lItem in items)
                    {
                        if (lItem is TextItem t1 && t1.item.linkDateId == item.itemBase.id)
                        {
                            if (!ContainsItem(delItems, lItem))
                            {
                                delItems.Add(lItem);
                                break;
                            }
                        }
                    }

                }
            }

            //関連するアイテムとキー項目
            foreach (LayoutItemBase item in delItems)
            {
                //依存関係を調査
                List<LayoutItemBase> test1 = GetDataSrouceItem(item);
                // Second pass over the grown list: every data source of every item must be in the
                // list too.
                foreach (LayoutItemBase t1 in test1)
                {
                    if (!ContainsItem(delItems, t1))
                    {
                        msg = string.Format(MessageRes.DeleteErrorMsg4, item.itemBase.caption, t1.itemBase.caption);
                        return false;
                    }
                }
                //入力アイテムの場合は、入力順の変更
                if (item.IsDataSourceInput())
                {
                    // Input items are reported so the caller can update the input order.
                    inputItemIds.Add(item.itemBase.id);
                }
                //テーブル入力の場合、古いキー項目は使い続けられるので、キーは削除できない
                if (item.IsDataSourceTable() && item.IsDataSourceInput())
                {
                    // A table-fed input item cannot go while an undeleted table item uses it as
                    // keyItemIdWhenUseMultiTable.
                    bool find = false;
                    foreach (LayoutItemBase tbItem in items)
                    {
                        if (tbItem.IsDataSource(DataSource.Table))
                        {
                            if (tbItem.itemBase.keyItemIdWhenUseMultiTable == item.itemBase.id)
                            {
                                if (!ContainsItem(delItems, tbItem))
                                {
                                    msg = string.Format(MessageRes.TableKeyItemNotDelete, item.itemBase.caption);
                                    return false;
                                }
                            }
                        }
                    }
                }
                //コピー変動
                if (owner.IsCopyLayout())
                {
                    // In copy layouts, a text item with userDefineValue 1 can never be deleted. A
                    // barcode with userDefineValue 1, 2 or 3 is refused when
                    // GetCopyLayoutBarcodeCount reports at most one.
                    if (item.itemBase.userDefineValue == 1)
                    {
                        if (item is TextItem)
                        {
                            //文字を削除しようとしている
                            msg = MessageRes.DeleteCopyLayoutTextItem;
                            return false;
                        }
                    }
                    if (item.itemBase.userDefineValue == 1 ||
                        item.itemBase.userDefineValue == 2 ||
                        item.itemBase.userDefineValue == 3)
                    {
                        if (GetCopyLayoutBarcodeCount() <= 1)
                        {
                            if (item is BarcodeItem)
                            {
                                //バーコードを削除しようとしている
                                msg = MessageRes.DeleteCopyLayoutBarcodeItem;
                                return false;
                            }
                        }
                    }
                }
                if (owner.IsBeefLayout())
                {
                    // Beef layouts refuse any item with a positive tag.
                    if (item.itemBase.tag > 0)
                    {
                        msg = "トレーサビリティ仕様専用項目を削除できません。";
                        return false;
                    }
                }
                if (owner.IsDiscLayout())
                {
                    // In discount layouts, an item listed among the children of a barcode discount
                    // item cannot be deleted.
                    foreach (LayoutItemBase litem in items)
                    {
                        if (litem is DiscountItem di && di.item.type == DiscountItemType.Barcode)
                        {
                            foreach (String s in di.item.barcode.children)
                            {
                                if (s == item.itemBase.id)
                                {
                                    msg = string.Format(MessageRes.DiscBarChildDeleteError, item.itemBase.caption);
                                    return false;
                                }
                            }
                        }
                    }
                }
                //出力バーコードの一部となっている項目
                if (IsDiscInheritItem(item))
                {
                    // Items that a discount output barcode inherits, as reported by
                    // IsDiscInheritItem, are refused.
                    msg = string.Format("「{0}」が出力バーコードの一部ですので、削除できません。", item.itemBase.caption);
                    return false;
                }

                //子レイアウトで参照されているかどうか ※子レイアウトは親のアイテムを参照可能のため
                if (IsUsedByChildLayoutFormula(item))
                {
                    // Items used by a formula in a child layout are refused.
                    msg = MessageRes.DeleteErrorMsg8;
                    return false;
                }
                // Only items that passed every check reach delItemList, in delItems order. A false
                // result returns at once and leaves the out lists partly filled.
                delItemList.Add(item);
            }
            return true;
        }

        /// <summary>
        /// 商品券の出力バーコードを継承したバーコード
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public Boolean IsDiscInheritItem(LayoutItemBase item)
        {
            // Only discount layouts are checked, and a null item is never inherited.
            if (!owner.IsDiscLayout()) return false;
            if (item == null) return false;
            DiscountItem di = null;
            List<LayoutItemBase> itemList = items.ToList();
            foreach (LayoutItemBase i in itemList)
            {
                //バーコードのみマッチ対象
                if (i is DiscountItem d && d.item.type == DiscountItemType.Barcode)
                {
                    di = d;
                    break;
                }
            }
            // Only the first barcode-type discount item found is compared. The item matches when
            // its id equals inheritID1 or inheritID2 of that item's output barcode.
            if (di == null) return false;
            if (di.outBarcode.outBarcode.inheritID1 == item.itemBase.id || di.outBarcode.outBarcode.inheritID2 == item.itemBase.id)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 商品券の出力バーコードを継承したバーコードのときに、そのバーコードIDを返す（出力バーコードが替わる可能性があるので）
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public String GetInheritBarId(LayoutItemBase item)
        {
            // Returns an empty string unless IsDiscInheritItem confirms the item. This scan then
            // looks at every barcode discount item and returns the id of the first whose inherit
            // ids match.
            if (!IsDiscInheritItem(item)) return "";
            List<LayoutItemBase> itemList = items.ToList();
            foreach (LayoutItemBase i in itemList)
            {
                //バーコードのみマッチ対象
                if (i is DiscountItem d && d.item.type == DiscountItemType.Barcode)
                {
                    if (d.outBarcode.outBarcode.inheritID1 == item.itemBase.id || d.outBarcode.outBarcode.inheritID2 == item.itemBase.id)
                    {
                        return d.item.id;
                    }
                }
            }
            return "";
        }
    
    }//class
}//namespace
