/*
 * Holds the ChildLayout operations that keep sibling layouts in step with this one and that tidy a
 * layout after it is read. Most Clone and Copy methods take an item from this layout, visit every
 * other entry in owner.childLayouts, look up the item with the same id there and copy input
 * settings, data source or caption into it. The clone methods return at once unless
 * owner.IsEnableMoveChildLayoutOrder() allows it. AfterRead normalises a freshly read layout and
 * finishes with ResetInputOrder, which rebuilds the input chain from header.firstItem. Other
 * methods flag items lying outside the printable label area, move non-printing items off the
 * label, and rebuild the show order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SkiaSharp;

namespace neoXPartner
{
    //----------------------------
    // 親子レイアウトクラス
    //----------------------------
    public partial class ChildLayout : IDisposable, IUndoWrite, IWriteTail
    {
        #region Functions

        /// <summary>
        /// レイアウトアイテムの完全にラベル外とラベルギリの全部ラベル外フラグ設定 
        /// </summary>
        public void ResetItemAllOutLabel()
        {
            // Every item is cleared first, so only items the group test below marks stay flagged;
            // without this, flags from an earlier call would remain.
            items.ForEach(it => { it.itemBase.printProperty.isAllOutLabel = false; });

            //原初シフトする、レイアウト全体移動する
            PartnerLabel label = GetLabel();
            // Computes the label's dot sizes before widthD, heightD and the margins are read
            // below.
            label.GetLabelDot(0);

            // The layout height comes from GetHeightD, not from the label, so the test area
            // follows the layout's own height.
            int width = (int)label.widthD;
            int height = (int)GetHeightD();

            //全体文字回転
            if (rotation == LabelRotation.R90 || rotation == LabelRotation.R270)
            {
                // For a quarter-turned layout the axes swap: the layout height becomes the width
                // and the label height becomes the height.
                width = (int)GetHeightD();
                height = (int)label.heightD;
            }

            // Rectangle takes x, y, width and height, so the far margins are taken off the size.
            // For example, width 400 with left 10 and right 20 gives x 10 and width 380.
            Rectangle rec = new Rectangle((int)label.leftMarginD, (int)label.topMarginD, width - (int)label.rightMarginD, height - (int)label.bottomMarginD);

            if (printSetting.pageDir == PageDir.Dir180)
            {
                // Turning the page 180 degrees puts the bottom margin at the top edge, so it
                // becomes the y offset and the top margin is taken off the height.
                rec = new Rectangle((int)label.leftMarginD, (int)label.bottomMarginD, width - (int)label.rightMarginD, height - (int)label.topMarginD);
            }
            if (rotation == LabelRotation.R90 ||
                rotation == LabelRotation.R270)
            {
                if (printSetting.pageDir == PageDir.Dir180)
                {
                    // A quarter-turned layout on a 180-degree page also puts the right margin on
                    // the left, so the margins trade places on both axes.
                    rec = new Rectangle((int)label.rightMarginD, (int)label.topMarginD, width - (int)label.leftMarginD, height - (int)label.bottomMarginD);
                }
            }

            foreach (var ig in groups)
            {
                // GetAllGroups gives the group itself together with its nested groups. Each one
                // that holds an item is flagged from the result for the top-level group ig.
                List<ItemGroup> igs = ig.GetAllGroups();

                igs.ForEach((igg) =>
                {
                    // Groups without their own item only hold other groups and have no print
                    // property to flag.
                    if (igg.item != null)
                    {
                        string overAndLeftOut;
                        string overRightAndBottomSize;

                        //完全ラベル外
                        if (ig.IsOutLabel(rec, out overAndLeftOut) &&
                            //ギリラベルまた完全ラベルに
                            !ig.IsOnLabelBorder(rec, out overRightAndBottomSize))
                        {
                            // An item is flagged only when the group lies outside rec and does not
                            // touch its border. A group that is only partly over the edge stays
                            // printable.
                            igg.item.itemBase.printProperty.isAllOutLabel = true;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// 会員バーコード取得
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public BarcodeItem GetChildLayoutNonpluBarcode(List<string> ids)
        {
            //全部レイアウトから
            BarcodeItem result = null;
            //指定したレイアウトから
            foreach (string id in ids)
            {
                // The items indexer gives null for an unknown id, so that case is skipped below
                // rather than thrown.
                LayoutItemBase lit = items[id];

                if (lit == null)
                {
                    continue;
                }
                // Only input items can hold member data, so fixed, table and other data sources
                // are passed over.
                if (lit.IsDataSource(DataSource.Input) == false)
                {
                    continue;
                }

                //ID
                if (lit is BarcodeItem)
                {
                    // An input barcode named directly in ids wins at once and ends the search.
                    result = lit as BarcodeItem;
                    break;
                }
                else
                {
                    //NONPLUバーコードから
                    foreach (LayoutItemBase li in items)
                    {
                        // For any other input item, look for an EAN8 or EAN13 NONPLU barcode whose
                        // compound children include it. The first such barcode found is the
                        // result.
                        BarcodeItem bi = li as BarcodeItem;
                        if (bi != null)
                        {
                            if (bi.item.barType == BarcodeType.EAN8 || bi.item.barType == BarcodeType.EAN13)
                            {
                                if (bi.item.barcode.isNonplu)
                                {
                                    List<LayoutItemBase> itemscores = GetComChildrenList(bi);
                                    if (ContainsItem(itemscores, lit))
                                    {
                                        // This break only leaves the inner scan of items. The
                                        // return just after it ends the outer loop over ids.
                                        result = bi; break;
                                    }
                                }
                            }
                        }
                    }
                    // Returns the first barcode found through the ids in the order given. When
                    // nothing matches, the loop runs on to the next id and the method ends with
                    // null.
                    if (result != null) return result;
                }
            }

            // Here result is null, or the barcode found by the direct match that broke the loop.
            return result;
        }

        #region ChildLayout Input property

        /// <summary>
        /// H:Link Numeric
        /// </summary>
        /// <param name="item"></param>
        public void CloneCounterProperty(LayoutItemBase item)
        {
            // When the owner does not allow linked child layout order, nothing is copied to
            // sibling layouts.
            if (!owner.IsEnableMoveChildLayoutOrder()) return;

            // Only an input CounterItem is copied. Any other item type, or a counter with another
            // data source, leaves the siblings as they are.
            CounterItem source = item as CounterItem;
            if (source == null) return;
            if (source.IsDataSource(DataSource.Input) == false)
                return;
            foreach (ChildLayout child in owner.childLayouts)
            {
                // The layout list includes this layout, so it is skipped by its cid to avoid
                // copying an item onto itself.
                if (child.cid == cid)
                    continue;

                // Siblings are matched by item id, so only items sharing the source's id receive
                // the settings.
                LayoutItemBase childItem = child.items[item.itemBase.id];

                if (childItem == null)
                {
                    continue;
                }

                CounterItem target = childItem as CounterItem;

                if (target == null)
                {
                    continue;
                }
                // The target must also be an input counter. A sibling whose item became fixed or
                // table-driven keeps its own settings.
                if (target.IsDataSource(DataSource.Input) == false)
                {
                    continue;
                }


                // Only the input flags and the table link are copied. Counter-specific data is
                // left alone.
                CloneItemInputProperty(source, target);
            }
        }

        /// <summary>
        /// H:Link Numeric
        /// </summary>
        /// <param name="item"></param>
        public void ClonePriceProperty(LayoutItemBase item)
        {
            // Same gate and sibling walk as CloneCounterProperty, here for input PriceItem
            // entries.
            if (!owner.IsEnableMoveChildLayoutOrder()) return;

            PriceItem source = item as PriceItem;
            if (source == null) return;
            if (source.IsDataSource(DataSource.Input) == false)
                return;
            foreach (ChildLayout child in owner.childLayouts)
            {
                if (child.cid == cid)
                    continue;

                LayoutItemBase childItem = child.items[item.itemBase.id];

                if (childItem == null)
                {
                    continue;
                }

                PriceItem target = childItem as PriceItem;

                if (target == null)
                {
                    continue;
                }
                if (target.IsDataSource(DataSource.Input) == false)
                {
                    continue;
                }

                // The price item's input flags and table link are copied. Price-specific settings
                // stay per layout.
                CloneItemInputProperty(source, target);
            }
        }
        /// <summary>
        ///     H: Clone Control property
        ///
        /// </summary>
        /// <param name="source"></param>
        /// <param name="item"></param>
        private void CloneItemInputProperty(LayoutItemBase source, LayoutItemBase item)
        {
            //必須入力
            if (source.IsInputProperty(InputProperty.MustInput))
            {
                // Each flag is set with OR when the source has it. It is taken away only when the
                // target has it, because subtracting a bit that is not set would corrupt the other
                // flags.
                item.itemBase.inputProperty |= InputProperty.MustInput;
            }
            else
            {
                if (item.IsInputProperty(InputProperty.MustInput))
                {
                    // For example, with target flags MustInput|ZeroDisable and source flags
                    // ZeroDisable, this subtraction leaves only ZeroDisable. That is the same as
                    // clearing the bit, which is safe because of the check just above.
                    item.itemBase.inputProperty -= (int)InputProperty.MustInput;
                }
            }
            //FULL必須
            if (source.IsInputProperty(InputProperty.MustFull))
            {
                item.itemBase.inputProperty |= InputProperty.MustFull;
            }
            else
            {
                if (item.IsInputProperty(InputProperty.MustFull))
                {
                    item.itemBase.inputProperty -= (int)InputProperty.MustFull;
                }
            }
            //スキャナーのみ
            if (source.IsInputProperty(InputProperty.ScanerOnly))
            {
                item.itemBase.inputProperty |= InputProperty.ScanerOnly;
            }
            else
            {
                if (item.IsInputProperty(InputProperty.ScanerOnly))
                {
                    item.itemBase.inputProperty -= (int)InputProperty.ScanerOnly;
                }
            }
            //スキャナー
            if (source.IsInputProperty(InputProperty.ScannerEnable))
            {
                item.itemBase.inputProperty |= InputProperty.ScannerEnable;
            }
            else
            {
                if (item.IsInputProperty(InputProperty.ScannerEnable))
                {
                    item.itemBase.inputProperty -= (int)InputProperty.ScannerEnable;
                }
            }
            //0不可
            if (source.IsInputProperty(InputProperty.ZeroDisable))
            {
                item.itemBase.inputProperty |= InputProperty.ZeroDisable;
            }
            else
            {
                if (item.IsInputProperty(InputProperty.ZeroDisable))
                {
                    item.itemBase.inputProperty -= (int)InputProperty.ZeroDisable;
                }
            }
            //全部入力したら、次のアイテムに展開
            if (source.IsInputProperty(InputProperty.ExitWhenFull))
            {
                item.itemBase.inputProperty |= InputProperty.ExitWhenFull;
            }
            else
            {
                if (item.IsInputProperty(InputProperty.ExitWhenFull))
                {
                    item.itemBase.inputProperty -= (int)InputProperty.ExitWhenFull;
                }
            }

            //tableid
            if (source.IsInputProperty(InputProperty.TableLink))
            {
                // The table link flag travels with its table id and field number, so the target
                // reads the same table column.
                item.itemBase.inputProperty |= InputProperty.TableLink;
                item.itemBase.tableId = source.itemBase.tableId;
                item.itemBase.tableFieldNo = source.itemBase.tableFieldNo;
            }
            else
            {
                if (item.IsInputProperty(InputProperty.TableLink))
                {
                    item.itemBase.inputProperty -= (int)InputProperty.TableLink;
                    //set to 0
                    item.itemBase.tableId = 0;
                    item.itemBase.tableFieldNo = 0;
                }
            }
        }

        /// <summary>
        ///     H: Clone Control property
        /// </summary>
        /// <param name="item"></param>
        public void CloneDateTimeProperty(LayoutItemBase item)
        {
            // Same gate as the other clone methods, for input DateTimeItem entries.
            if (!owner.IsEnableMoveChildLayoutOrder()) return;

            DateTimeItem source = item as DateTimeItem;
            if (source == null) return;
            if (source.IsDataSource(DataSource.Input) == false)
                return;
            foreach (ChildLayout child in owner.childLayouts)
            {
                if (child.cid == cid)
                    continue;

                LayoutItemBase childItem = child.items[item.itemBase.id];

                if (childItem == null)
                {
                    continue;
                }

                DateTimeItem target = childItem as DateTimeItem;

                if (target == null)
                {
                    continue;
                }
                if (target.IsDataSource(DataSource.Input) == false)
                {
                    continue;
                }
                // Date and time items keep different sub-settings, so only a sibling of the same
                // timeType is updated. A mismatch is skipped and not converted.
                if (target.item.timeType != source.item.timeType)
                    continue;

                // The shared input flags are copied first, then the adjust switches, then the unit
                // and format of whichever branch matches the common timeType.
                CloneItemInputProperty(source, target);
                target.item.isAdjust = source.item.isAdjust;
                target.item.isInputDateTimeData = source.item.isInputDateTimeData;
                if (target.item.timeType == TimeType.Date)
                {
                    // A date item uses item.date. The else branch uses item.hour for every other
                    // timeType.
                    target.item.date.adjustUnit = source.item.date.adjustUnit;
                    target.item.date.inputFormat = source.item.date.inputFormat;
                }
                else
                {
                    target.item.hour.adjustUnit = source.item.hour.adjustUnit;
                    target.item.hour.inputFormat = source.item.hour.inputFormat;
                }
            }
        }

        /// <summary>
        /// H:Link Numeric
        /// </summary>
        /// <param name="item"></param>
        public void CloneBarcodeProperty(LayoutItemBase item)
        {
            // Same gate and sibling walk as the other clone methods, for input BarcodeItem
            // entries.
            if (!owner.IsEnableMoveChildLayoutOrder()) return;

            BarcodeItem source = item as BarcodeItem;
            if (source == null) return;
            if (source.IsDataSource(DataSource.Input) == false)
                return;
            foreach (ChildLayout child in owner.childLayouts)
            {
                if (child.cid == cid)
                    continue;

                LayoutItemBase childItem = child.items[item.itemBase.id];

                if (childItem == null)
                {
                    continue;
                }

                BarcodeItem target = childItem as BarcodeItem;

                if (target == null)
                {
                    continue;
                }
                if (target.IsDataSource(DataSource.Input) == false)
                {
                    continue;
                }

                //CLONE
                CloneItemInputProperty(source, target);
                // The number ring is taken as a Copy, so later edits in one layout do not change
                // the sibling's ring object.
                target.item.numberRing = source.item.numberRing.Copy();
                // A formula number above 0 points into this layout's formulas table. The copied
                // ring would keep that number, which is only meaningful here.
                if (source.item.numberRing.numberRingFormulaNo > 0)
                {
                    // Resolves the number to its formula text and caches that text on the source.
                    source.formulaNumberRingString = formulas[source.item.numberRing.numberRingFormulaNo];
                    target.formulaNumberRingString = source.formulaNumberRingString;
                    // The formula text is registered in the child's own table, and the number
                    // AddAFormula returns replaces the copied one. For example, number 3 here
                    // might become 1 in the child.
                    target.item.numberRing.numberRingFormulaNo = child.AddAFormula(target.formulaNumberRingString);
                }
            }
        }

        /// <summary>
        /// H:Link Numeric
        /// </summary>
        /// <param name="item"></param>
        public void CloneTextProperty(LayoutItemBase item)
        {
            // Same as CloneBarcodeProperty for input TextItem entries, and it also copies the menu
            // data set.
            if (!owner.IsEnableMoveChildLayoutOrder()) return;

            TextItem source = item as TextItem;
            if (source == null) return;
            if (source.IsDataSource(DataSource.Input) == false)
                return;
            foreach (ChildLayout child in owner.childLayouts)
            {
                if (child.cid == cid)
                    continue;

                LayoutItemBase childItem = child.items[item.itemBase.id];

                if (childItem == null)
                {
                    continue;
                }

                TextItem target = childItem as TextItem;

                if (target == null)
                {
                    continue;
                }
                if (target.IsDataSource(DataSource.Input) == false)
                {
                    continue;
                }

                CloneItemInputProperty(source, target);
                target.item.numberRing = source.item.numberRing.Copy();
                // The formula is re-registered in the child, because formula numbers belong to
                // each layout's own formulas table.
                if (source.item.numberRing.numberRingFormulaNo > 0)
                {
                    source.formulaNumberRingString = formulas[source.item.numberRing.numberRingFormulaNo];
                    target.formulaNumberRingString = source.formulaNumberRingString;
                    target.item.numberRing.numberRingFormulaNo = child.AddAFormula(target.formulaNumberRingString);
                }
                //menu
                target.item.dataSet = source.item.dataSet;
            }
        }




        /// <summary>
        /// ボジデータ競争
        /// </summary>
        /// <param name="item"></param>
        public void CopyItemDataSourceToChildLayout(LayoutItemBase item)
        {
            // Unlike the clone methods, this copy is not gated and applies whatever data source
            // the matching sibling item has.
            if (item == null) return;
            foreach (ChildLayout child in owner.childLayouts)
            {
                if (child.cid == cid)
                    continue;

                LayoutItemBase childItem = child.items[item.itemBase.id];

                if (childItem != null)
                {
                    // When either side is table-driven, the table id and field are copied and
                    // every extend setting is cleared. This covers a change to a table and a
                    // change away from one.
                    if (item.IsDataSource(DataSource.Table) ||
                        childItem.IsDataSource(DataSource.Table))
                    {
                        childItem.itemBase.tableId = item.itemBase.tableId;
                        childItem.itemBase.tableFieldNo = item.itemBase.tableFieldNo;
                        childItem.itemBase.extendDataSource = DataSource.None;
                        childItem.itemBase.extendFlag = 0;
                        childItem.itemBase.extendTableId = 0;
                        childItem.itemBase.extendTableField = 0;
                    }
                    //Datasouse
                    childItem.itemBase.dataSource = item.itemBase.dataSource;

                }
            }
        }
        #endregion

        #region ChildLayout Input序

        /// <summary>
        ///     setting captioon to child layout
        /// </summary>
        /// <param name="id"></param>
        public void CloneItemCaption(string id, string caption)
        {
            // There is no gate here: every sibling's matching input item gets the caption.
            // Non-input siblings keep theirs.
            foreach (ChildLayout child in owner.childLayouts)
            {
                if (child.cid == cid)
                    continue;

                LayoutItemBase childItem = child.items[id];

                if (childItem == null)
                {
                    continue;
                }
                if (childItem.IsDataSource(DataSource.Input) == false)
                {
                    continue;
                }

                childItem.itemBase.caption = caption;
            }
        }

        /// <summary>
        ///     make Child layout input item to fix i.e.
        /// </summary>
        /// <param name="id"></param>
        public void MakeChildLayoutInputItemToFix(string id)
        {
            // Turns the matching input item of each sibling into a fixed item and takes it out of
            // that sibling's input order.
            foreach (ChildLayout child in owner.childLayouts)
            {
                if (child.cid == cid)
                    continue;

                LayoutItemBase childItem = child.items[id];

                if (childItem == null)
                {
                    continue;
                }
                if (childItem.IsDataSource(DataSource.Input) == false)
                {
                    continue;
                }
                // This must run before RemoveInputItemId: that method returns early while the item
                // is still an input item.
                MakeItemToFixDataSource(childItem);
                // Image items get no fix data entry. Every other item has its tagString registered
                // in the child's fix data, and the returned number is stored.
                if (childItem is ImageItem)
                {

                }
                else
                {
                    childItem.itemBase.fixDataNo = child.AddAFixData(childItem.tagString);
                }
                // Called on the child, so the id is taken out of that child's input chain and not
                // out of this layout's chain.
                child.RemoveInputItemId(id);
            }
        }

        /// <summary>
        ///     remove item from input order list
        /// </summary>
        /// <param name="id"></param>
        private void RemoveInputItemId(string id)
        {
            // Removal only goes ahead once the item exists and is no longer an input item. That is
            // why callers change the data source first.
            LayoutItemBase item = items[id];

            if (item == null) return;
            if (item.IsDataSource(DataSource.Input)) return;

            string itemNexItemId = item.itemBase.nextItemId;
            // The removed id and its next id are passed to the owner before the item leaves the
            // order, so a header that starts at this item can move on to its successor.
            owner.ChangeHeaderItemId(id, itemNexItemId);
            RemoveItemInputOrder(new List<string> { id });
        }

        /// <summary>
        /// アイテムのデータ長と印字長を設定
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dataLen"></param>
        /// <param name="printLen"></param>
        /// <returns></returns>
        public bool SetItemDataLen(string id, int dataLen, int printLen)
        {
            // Returns true when the id is unknown or the item is not an input item, because
            // nothing needs changing. It returns false only when a check refuses the new length.
            LayoutItemBase item = items[id];

            if (item != null)
            {
                // 入力アイテム 入力項目、静的項目
                if (item.IsDataSource(DataSource.Input))
                {
                    bool isOk = true;
                    int errCode = 0;
                    // The ref isOk parameter is set to false when the length may not change.
                    // errCode is filled in but not used here.
                    EnableChangeDataLen(item, ref isOk, ref errCode);
                    if (isOk)
                    {
                        // The length is also checked against formulas and compound items that
                        // depend on this item. It runs only when the first check passed.
                        isOk = EnableChangeFormulaAndComItemDataLen(item, DataCenter.GetET(), null);
                    }
                    if (isOk)
                    {
                        // Both lengths are written only after both checks pass, so a refused
                        // change leaves the item as it was.
                        item.itemBase.dataLen = dataLen;
                        item.itemBase.printLen = printLen;

                        //消費税を設定を取得して、設定転送
                        PriceItem pdi = item as PriceItem;
                        // For a price item, the tax items linked to it have their print lengths
                        // set again to match the new length.
                        if (pdi != null)
                        {
                            //change taxes
                            pdi.SetTaxsPrintLen(pdi.GetTaxSameBit(), DataCenter.GetET(), true);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 入力アイテムのユーザー定義値とタグを設定
        /// </summary>
        public void SetItemUserValueAndTag(string id, int userDefineValue, int tag)
        {
            // Gated like the clone methods. It also returns quietly for unknown ids, non-input
            // items and items with no data length.
            if (!owner.IsEnableMoveChildLayoutOrder()) return;

            LayoutItemBase item = items[id];

            if (item == null) return;
            if (item.IsDataSource(DataSource.Input) == false) return;

            // An item with a data length of 0 or less keeps its user value and tag.
            if (item.itemBase.dataLen <= 0) return;

            item.itemBase.userDefineValue = userDefineValue;

            item.itemBase.tag = tag;
        }

        /// <summary>
        /// アイテムのID一覧を取得
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public List<string> GetItemsIds(List<LayoutItemBase> items)
        {
            // Ids come out in the same order as the items given, and duplicates are kept.
            List<string> list = new List<string>();
            items.ForEach((item) =>
            {
                list.Add(item.itemBase.id);
            });
            return list;
        }

        /// <summary>
        ///  set all custom caption to childlayout
        /// </summary>
        public void CloneAllInputCaptionToChildLayout()
        {
            // Pushes the caption of every input item here to the matching input items in all
            // sibling layouts.
            foreach (LayoutItemBase item in items)
            {
                if (item.IsDataSourceInput())
                {
                    CloneItemCaption(item.itemBase.id, item.itemBase.caption);
                }
            }
        }
        /// <summary>
        /// NONPLUバーコードの子アイテムを削除
        /// </summary>
        /// <param name="bar"></param>
        /// <param name="deletePrice"></param>
        public void DeleteNonpluChild(BarcodeItem bar, bool deletePrice = true)
        {
            // NONPLU only
            if (bar.item.barType != BarcodeType.EAN13 && bar.item.barType != BarcodeType.EAN8) return;

            List<LayoutItemBase> comChilds = GetComChildrenList(bar);
            List<string> ids = new List<string>();
            foreach (LayoutItemBase li in comChilds)
            {
                // When deletePrice is false, input price children are kept. Non-input price
                // children are still deleted.
                if (li is PriceItem && li.IsDataSourceInput() && !deletePrice)
                {
                    continue;
                }
                PriceItem pi = li as PriceItem;
                if (pi != null && deletePrice)
                {
                    // A deleted price item also takes its tax items with it, so no tax item is
                    // left pointing at a removed price.
                    List<LayoutItemBase> taxItems = GetTaxItems(pi);
                    taxItems.ForEach((it) =>
                    {
                        ids.Add(it.itemBase.id);
                    });
                }
                ids.Add(li.itemBase.id);
            }


            // All ids are collected first and deleted in one call, so comChilds is never changed
            // while it is being read.
            DeleteItems(ids.ToArray());
        }
        /// <summary>
        ///     reset to normal input sequence
        /// </summary>
        public void ResetInputOrder()
        {
            // The current chain is read before header.firstItem is cleared. Clearing it first
            // would leave nothing to read.
            List<LayoutInputStruct> inputOrder = GetInputOrder();
            Dictionary<string, LayoutItemBase> order = new Dictionary<string, LayoutItemBase>();
            header.firstItem = "";
            foreach (LayoutInputStruct lis in inputOrder)
            {
                // Items are added again in their existing order, so the chain is rebuilt in the
                // same sequence.
                AddInputOrder(items[lis.id]);
                // Records the ids already placed, so the second pass adds each input item only
                // once.
                order[lis.id] = items[lis.id];
            }
            foreach (LayoutItemBase item in items)
            {
                // Input items missing from the old chain are added at the end, in the order of
                // items. Non-input items never enter the chain.
                if (!item.IsDataSourceInput())
                {
                    continue;
                }
                else
                {
                    if (order.ContainsKey(item.itemBase.id))
                    {
                        continue;
                    }
                    else
                    {
                        AddInputOrder(item);
                        order[item.itemBase.id] = item;
                    }
                }
            }
        }
        /// <summary>
        ///     After open and read layout
        /// </summary>
        public void AfterRead()
        {
            //set dateitem colors
            SetAllDateTimeColor();
            // Runs after the date colours are set and before the free size check.
            SetBarcodeNonpluPriceLength();
            //set freesize
            if (header.isFreeSize)
            {
                freeSize.AfterRead();
                // A free-size layout is always given a cutPage of 1 after reading.
                printSetting.cutPage = 1;
            }
            if (header.isFreeBarcode)
            {
                freeBarcode.AfterRead();
            }
            bool isFreeBarcode = true;

            //adjust freebarcode direction
            if (isFreeBarcode)
            {
                header.isFreeBarcode = false;
                freeBarcode = new ChildLayoutFreeBarcode();
                freeBarcode.owner = this;
            }
            foreach (LayoutItemBase item in items)
            {
                // Children of a compound item get a fixed data length, so their length cannot be
                // changed on its own.
                if (IsComItemChild(item))
                {
                    item.isFixDataLength = true;
                }
                // An item whose caption equals this marker value has any positive data length set
                // to 0.
                if (item.itemBase.caption == "___p_c___%")
                {
                    if (item.itemBase.dataLen > 0)
                    {
                        item.itemBase.dataLen = 0;
                    }
                }
            }
            // The input order is rebuilt last, so it reflects the items as adjusted above.
            ResetInputOrder();
        }
        /// <summary>
        /// 指定のアイテムはラベル外に移動
        /// </summary>
        public void MoveNoPrintItemOutLabel(params string[] ids)
        {
            // Any exception in this method is caught and ignored. Items already moved stay moved,
            // and the group resize may not run.
            try
            {
                // An empty ids array means every item is considered. Otherwise only the listed ids
                // are.
                List<string> idLs = new List<string>(ids);

                PartnerLabel label = GetLabel();
                if (label == null) return;
                // Computes the label's dot sizes so widthD is current before it is used as the
                // offset.
                label.GetLabelDot(0);

                foreach (LayoutItemBase it in items)
                {
                    if (idLs.Count > 0)
                    {
                        if (!idLs.Contains(it.itemBase.id))
                        {
                            continue;
                        }

                    }
                    if (!it.itemBase.printProperty.isPrintOut)
                    {
                        // Items that do not print are placed 50 dots past the label's right edge
                        // and cast to short. For example, widthD 400 gives x 450.
                        it.itemBase.x = (short)(label.widthD + 50);
                    }
                }
                // Groups are resized after the moves, so their bounds include the new item
                // positions.
                ResizeAllItemGroup();
            }
            catch (System.Exception)
            {

            }
        }
        /// <summary>
        /// 空の表示順をリセット
        /// </summary>
        public void ResetEmptyShowOrder()
        {
            // Nothing is done while the first show item still names an existing item. The show
            // order is rebuilt only when that id no longer resolves.
            if (items[header.firstShowItem] != null) return;
            header.firstShowItem = "";
            List<LayoutItemBase> command1 = new List<LayoutItemBase>();
            List<LayoutItemBase> command2 = new List<LayoutItemBase>();
            items.ForEach((it) =>
            {
                // Items checked before printing are gathered first. Items that can be changed by
                // key or on call are gathered second, and an item matching both lands in both
                // lists.
                if (it.itemBase.isCheckBeforePrint)
                {
                    command1.Add(it);
                }
                if (it.IsInputProperty(InputProperty.ModifyByKey) || it.IsInputProperty(InputProperty.ModifyWhenCall))
                {
                    command2.Add(it);
                }

                // Every item's next show link is cleared, so the rebuild starts from empty links.
                it.itemBase.nextShowItem = "";
            });

            // The check-before-print items go first in the new show order, followed by the modify
            // items.
            command1.AddRange(command2);

            command1.ForEach((it) =>
            {
                ResetItemShowOrder(it);
            });
        }
        /// <summary>
        ///     make item from file
        /// </summary>
        public void MakeVerTextItemFromFile()
        {
            items.ForEach(item =>
            {
                if (item is TextItem)
                {
                    TextItem textItem = item as TextItem;
                    // Only vertical-text items are changed. Each is turned one quarter forward and
                    // its box is swapped, giving an equal horizontal item.
                    if (textItem.isVerText)
                    {
                        //changeitem
                        textItem.GetShowCoordinate(out var x, out var y);
                        int width = textItem.item.textBox.width;
                        int height = textItem.item.textBox.height;
                        // Each turn moves the origin by the box height to keep the text in place.
                        // For example, Rotate0 with y 100 and height 30 becomes Rotate90 with y
                        // 130.
                        switch (textItem.item.printProperty.rotate)
                        {
                            case ItemRotate.Rotate270:
                                textItem.item.printProperty.rotate = ItemRotate.Rotate0;
                                textItem.item.x -= (short)height;
                                break;
                            case ItemRotate.Rotate0:
                                textItem.item.printProperty.rotate = ItemRotate.Rotate90;
                                textItem.item.y += (short)height;
                                break;
                            case ItemRotate.Rotate90:
                                textItem.item.printProperty.rotate = ItemRotate.Rotate180;
                                textItem.item.x += (short)height;
                                break;
                            case ItemRotate.Rotate180:
                                textItem.item.printProperty.rotate = ItemRotate.Rotate270;
                                textItem.item.y -= (short)height;
                                break;

                        }

                        // Width and height are swapped after the turn, because the box now lies
                        // along the other axis.
                        short tmp = textItem.item.textBox.width;
                        textItem.item.textBox.width = textItem.item.textBox.height;
                        textItem.item.textBox.height = tmp;
                    }
                }
            });
        }
        #endregion

        // day color
        private static readonly System.Drawing.Color[] dateTimeColor = new System.Drawing.Color[]
        {
            System.Drawing.Color.Blue,// "Blue"),
            System.Drawing.Color.DarkViolet,// "Purple"),
            System.Drawing.Color.LimeGreen,// "Green"),
            System.Drawing.Color.DarkGoldenrod,// "Yellow"),
            System.Drawing.Color.SteelBlue,// "Cyan"),
            System.Drawing.Color.Red,// "Red"),
            System.Drawing.Color.SaddleBrown,// "Brown"),
            System.Drawing.Color.Indigo,// "BlueMagenta"),
            System.Drawing.Color.DodgerBlue,// "BlueCyan"),
            System.Drawing.Color.SeaGreen,// "GreenCyan"),
            System.Drawing.Color.MediumVioletRed,// "RedMagenta"),
            System.Drawing.Color.Olive,// "YellowGreen"),
            System.Drawing.Color.RosyBrown// "YellowRed")
        };

        /// <summary>
        /// オンライン処理時の値引きグループの印刷の切り替え
        /// </summary>
        public static bool isOnlinePrintAllDiscountGroup = false;
        /// <summary>
        /// Private and static, so a single value is shared by every instance.
        /// </summary>
        static bool makeDecimalNormal = false;
        /// <summary>
        /// Holds two item ids and a colour index, where the index is expected to fall within the 13
        /// entries of dateTimeColor.
        /// </summary>
        private class DateTimeColor
        {
            //company on item
            public string id1 = "";
            //relyon item
            public string id2 = "";
            /// <summary>
            /// Starts at 0, the first entry of dateTimeColor.
            /// </summary>
            public int colorIndex = 0;
        }

        #endregion

        // tmp store
        public static Table tmpStoreInfoTable = null;

        // タックス履歴
        private static List<Table> tmpTables = new List<Table>();

    }
}
