/*
 * Fills the property tabs of ItemInput for one layout item (link, math, composite, table, and the
 * extension and default settings) from that item and the other items of its owning layout. Each
 * Init*Page method runs once while its isInited flag is set. It rebuilds its combo boxes from
 * owner.items, filtering by discount group, item type and data source, and when isInput is true it
 * selects the stored values and switches to its own tab. The extension and default routines check
 * the radio button for each extend data source set on the item and call the matching InitExt*
 * routine. Programmatic control changes are wrapped by saving isAutoSet, setting it, and then
 * restoring the saved value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Newtonsoft.Json;
using SkiaSharp;
using System.Security.Cryptography;
using Microsoft.Win32;
using Infragistics.Win.UltraWinTree;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Runtime.CompilerServices;

namespace neoXPartner {
    public partial class ItemInput : System.Windows.Forms.UserControl, ICheckPropertyData, IUIAppColorSet {

        #region コンボボックスの値を画面に設定

        /// <summary>
        /// Builds the list of items this item may link to and, when isInput is true, loads the
        /// stored link settings and shows the link tab. With isInput false only the lists, ranges
        /// and defaults are prepared.
        /// </summary>
        private void InitLinkPage(bool isInput = true) {
            // The flag makes later calls return at once, so the parent list is built only once
            // while it stays set.
            if (isInitedLink) return;

            isInitedLink = true;
            linkStartRangeLabel.Text = "";
            this.linkStartNumericUpDown.Minimum = 1;
            linkStartNumericUpDown.Maximum = 2000;
            this.linkParentComboBox.Items.Clear();
            // Each candidate passes a series of filters, and the survivors are added as
            // ItemKeyProperty entries (id plus caption) in layout order.
            foreach (LayoutItemBase li in this.item.owner.items) {
                // In a discount layout, an item with a nonzero discountGroup is skipped when it
                // shares no bit with this item's group. For example, groups 1 and 2 give 1 & 2 =
                // 0, so the item is skipped. Items whose group is 0 always pass this test.
                if (item.owner.owner.IsDiscLayout()) {
                    if (li.itemBase.discountGroup != 0 && (li.itemBase.discountGroup & this.item.itemBase.discountGroup) == 0) {
                        continue;
                    }
                }

                // Lines, images, counters and the item itself can never be a link parent.
                if (li is LineItem || li is ImageItem || li.itemBase.id == this.item.itemBase.id || li is CounterItem) {
                    continue;
                }
                // A date/time item qualifies only if it is adjusted or takes input date/time data.
                if (li is DateTimeItem && !((DateTimeItem)li).item.isAdjust && !((DateTimeItem)li).item.isInputDateTimeData) {
                    continue;
                }
                if (this.item is DateTimeItem) {
                    if (li is DateTimeItem) {
                        continue;
                    }
                }
                // An image item gets no candidates at all, so its parent list stays empty.
                if (this.item is ImageItem) {
                    continue;
                }
                // Prices with decimal places are excluded.
                if (li is PriceItem && ((PriceItem)li).item.decimalBit > 0) {
                    continue;
                }

                if (li.IsDiscountHideInputItem()) {
                    continue;
                }

                ItemKeyProperty ikp = new ItemKeyProperty();
                ikp.Key = li.itemBase.id;
                ikp.Caption = li.itemBase.caption;
                this.linkParentComboBox.Items.Add(ikp);
            }
            // A default selection is made only when the list is not empty; with no candidates the
            // combo keeps no selection.
            if (this.linkParentComboBox.Items.Count > 0) {
                this.linkParentComboBox.SelectedIndex = 0;
            }
            linkExtComboBox.SelectedIndex = 0;
            SetLinkDatalenNumericUpDownEnable(dataLengthNumericUpDown.Enabled);
            // The link length box takes its allowed range from the main data length box.
            linkDataLenNumericUpDown.Minimum = dataLengthNumericUpDown.Minimum;
            linkDataLenNumericUpDown.Maximum = dataLengthNumericUpDown.Maximum;

            if (isInput) {
                LayoutItemBase parentItem = this.item.owner.items[this.item.itemBase.link.parentItemKey];

                if (parentItem != null) {
                    this.linkParentComboBox.SelectedIndex = -1;
                    for (int idx = 0; idx < this.linkParentComboBox.Items.Count; idx++) {
                        ItemKeyProperty ikp = (ItemKeyProperty)this.linkParentComboBox.Items[idx];
                        if (ikp.Key == parentItem.itemBase.id) {
                            this.linkParentComboBox.SelectedIndex = idx;
                        }
                    }

                    // If the stored parent was filtered out, it is appended and selected anyway,
                    // so an existing link is still shown instead of silently switching to another
                    // parent.
                    if (this.linkParentComboBox.SelectedIndex < 0) {
                        ItemKeyProperty ikp = new ItemKeyProperty();
                        ikp.Caption = parentItem.itemBase.caption;
                        ikp.Key = parentItem.itemBase.id;
                        this.linkParentComboBox.Items.Add(ikp);
                        this.linkParentComboBox.SelectedIndex = this.linkParentComboBox.Items.Count - 1;
                    }

                }
                // While the link tab is in use, the main data length controls are hidden and the
                // link length box takes over their current value.
                dataLenlabel.Visible = false;
                dataLengthNumericUpDown.Visible = false;
                linkDataLenNumericUpDown.Value = this.dataLengthNumericUpDown.Value;
                // The label is refreshed after the length is copied, because it depends on both
                // the start and length boxes.
                SetParentLenLabel();
                switch (this.item.GetLinkType()) {
                    // Link types map to linkExtComboBox indexes as Left 0, Right 1, AI 2.
                    case ItemLinkType.Left:
                        linkExtComboBox.SelectedIndex = 0;
                        break;
                    case ItemLinkType.Right:
                        linkExtComboBox.SelectedIndex = 1;
                        break;
                    case ItemLinkType.AI:
                        linkExtComboBox.SelectedIndex = 2;
                        break;
                }
                // GetOffset is zero-based, while the box is one-based. For example, an offset of 4
                // shows as start 5.
                this.linkStartNumericUpDown.Value = this.item.GetOffset() + 1;
                this.aiNumericUpDown.Value = this.item.GetAI();

                SetTabPage(this.linkTabPage);
            }
        }

        /// <summary>
        /// Shows the minimum parent length that the current range needs: start + length - 1. For
        /// example, start 3 with length 5 requires a parent at least 7 long. The label is visible
        /// only for extraction mode index 0.
        /// </summary>
        private void SetParentLenLabel() {
            parentLenLabel.Visible = linkExtComboBox.SelectedIndex == 0;
            if (linkExtComboBox.SelectedIndex == 0) {
                parentLenLabel.Text = string.Format(PartnerRes.LinkParentItemLength, linkStartNumericUpDown.Value + linkDataLenNumericUpDown.Value - 1);
            } else {
                parentLenLabel.Text = string.Format(PartnerRes.LinkParentItemLength, linkStartNumericUpDown.Value + linkDataLenNumericUpDown.Value - 1);
            }
        }

        /// <summary>
        /// Fills the two operand combos for a calculated item and, when isInput is true, loads the
        /// stored operands, operator, digit count and decimal handling, then shows the math tab.
        /// </summary>
        private void InitMathPage(bool isInput = true) {
            // Like the other page initializers, this returns at once on later calls while its flag
            // stays set.
            if (isInitedMath) return;

            isInitedMath = true;
            // The number of result digits is limited to 0 through 4.
            this.digitCountNumericUpDown.Minimum = 0;
            this.digitCountNumericUpDown.Maximum = 4;
            this.opItem1ComboBox.Items.Clear();
            this.opItem2ComboBox.Items.Clear();

            // 日付時刻項目
            if (this.item is DateTimeItem) {
                modlabel.Visible = true;
                modlabel.Text = "※注：日付範囲外(2000年1月1日～2099年12月31日)";
                modlabel2.Visible = true;
                modlabel2.Text = "になる場合、neo-10の演算結果を保証できません。";
            }

            // The operand lists depend on the kind of target item. The same discount-group filter
            // as the link page is applied, and the item itself is never offered.
            foreach (LayoutItemBase li in this.item.owner.items) {
                if (item.owner.owner.IsDiscLayout()) {
                    if (li.itemBase.discountGroup != 0 && (li.itemBase.discountGroup & this.item.itemBase.discountGroup) == 0) {
                        continue;
                    }
                }

                if (li.itemBase.id == this.item.itemBase.id) {
                    continue;
                }

                if (li.IsDiscountHideInputItem()) {
                    continue;
                }

                if (this.item is DateTimeItem) {
                    DateTimeItem dti = this.item as DateTimeItem;

                    // For a date/time target, text items are offered only as the second operand.
                    if (li is TextItem) {
                        ItemKeyProperty ikp = new ItemKeyProperty();
                        ikp.Key = li.itemBase.id;
                        ikp.Caption = li.itemBase.caption;
                        this.opItem2ComboBox.Items.Add(ikp);
                    }
                    if (li is DateTimeItem) {
                        // A date target offers other date items as both operands.
                        if (dti.item.timeType == TimeType.Date) {
                            DateTimeItem dtiValue = li as DateTimeItem;
                            if (dtiValue.item.timeType == TimeType.Date) {
                                string format = dtiValue.item.date.format.ToUpper();
                                ItemKeyProperty ikp = new ItemKeyProperty();
                                ikp.Key = li.itemBase.id;
                                ikp.Caption = li.itemBase.caption;
                                this.opItem1ComboBox.Items.Add(ikp);
                                this.opItem2ComboBox.Items.Add(ikp);
                            }
                        }
                        // An hour target offers other hour items only as the first operand. The
                        // second list then holds only the text items.
                        if (dti.item.timeType == TimeType.Hour) {
                            DateTimeItem dtiValue = li as DateTimeItem;
                            if (dtiValue.item.timeType == TimeType.Hour) {
                                string format = dtiValue.item.hour.format.ToUpper();
                                ItemKeyProperty ikp = new ItemKeyProperty();
                                ikp.Key = li.itemBase.id;
                                ikp.Caption = li.itemBase.caption;
                                this.opItem1ComboBox.Items.Add(ikp);
                            }
                        }
                    }
                } else if (this.item is TextItem) {
                    // For a text target, text items, price items, and discount items of the
                    // PercentDisc or NewPrice type can be either operand. Date items are also
                    // allowed in both lists.
                    if (li is TextItem || li is PriceItem || (li is DiscountItem && (((DiscountItem)li).item.type == DiscountItemType.PercentDisc || ((DiscountItem)li).item.type == DiscountItemType.NewPrice))) {
                        ItemKeyProperty ikp = new ItemKeyProperty();
                        ikp.Key = li.itemBase.id;
                        ikp.Caption = li.itemBase.caption;
                        this.opItem1ComboBox.Items.Add(ikp);
                        this.opItem2ComboBox.Items.Add(ikp);
                    }
                    if (li is DateTimeItem) {
                        DateTimeItem dtiValue = li as DateTimeItem;
                        if (dtiValue.item.timeType == TimeType.Date) {
                            string format = dtiValue.item.date.format.ToUpper();
                            ItemKeyProperty ikp = new ItemKeyProperty();
                            ikp.Key = li.itemBase.id;
                            ikp.Caption = li.itemBase.caption;
                            this.opItem1ComboBox.Items.Add(ikp);
                            this.opItem2ComboBox.Items.Add(ikp);
                        }
                    }
                } else {
                    // For all other targets, the text/price/discount rule is the same as for text
                    // targets, but date items are not offered.
                    if (li is TextItem || li is PriceItem || (li is DiscountItem && (((DiscountItem)li).item.type == DiscountItemType.PercentDisc || ((DiscountItem)li).item.type == DiscountItemType.NewPrice))) {
                        ItemKeyProperty ikp = new ItemKeyProperty();
                        ikp.Key = li.itemBase.id;
                        ikp.Caption = li.itemBase.caption;
                        this.opItem1ComboBox.Items.Add(ikp);
                        this.opItem2ComboBox.Items.Add(ikp);
                    }
                }
            }
            // Both combos default to their first entry when not empty. A stored key that is
            // missing from a list leaves this default selected.
            if (this.opItem1ComboBox.Items.Count > 0) {
                this.opItem1ComboBox.SelectedIndex = 0;
            }
            if (this.opItem2ComboBox.Items.Count > 0) {
                this.opItem2ComboBox.SelectedIndex = 0;
            }

            if (isInput) {
                // Stored operands are matched by item id, and the first match ends the search.
                for (int idx = 0; idx < this.opItem1ComboBox.Items.Count; idx++) {
                    if (((ItemKeyProperty)this.opItem1ComboBox.Items[idx]).Key == this.item.itemBase.mathPro.firstItemKey) {
                        this.opItem1ComboBox.SelectedIndex = idx;
                        break;
                    }
                }
                for (int idx = 0; idx < this.opItem2ComboBox.Items.Count; idx++) {
                    if (((ItemKeyProperty)this.opItem2ComboBox.Items[idx]).Key == this.item.itemBase.mathPro.secondItemKey) {
                        this.opItem2ComboBox.SelectedIndex = idx;
                        break;
                    }
                }

                // If the stored digit count is outside 0–4, setting Value here is rejected by the
                // NumericUpDown range set above.
                this.digitCountNumericUpDown.Value = this.item.itemBase.mathPro.digitCount;
                // Operators map to opMethodComboBox indexes as Plus 0, Minus 1, Multiply 2, Divide
                // 3, Mod 4.
                switch (this.item.itemBase.mathPro.method) {
                    case MathMethod.Mod:
                        this.opMethodComboBox.SelectedIndex = 4;
                        break;
                    case MathMethod.Divide:
                        this.opMethodComboBox.SelectedIndex = 3;
                        break;
                    case MathMethod.Minus:
                        this.opMethodComboBox.SelectedIndex = 1;
                        break;
                    case MathMethod.Multiply:
                        this.opMethodComboBox.SelectedIndex = 2;
                        break;
                    case MathMethod.Plus:
                        this.opMethodComboBox.SelectedIndex = 0;
                        break;
                }
                // Decimal handling maps to decimalTreamentComboBox indexes as Strip 0, Carry 1,
                // Round 2.
                switch (this.item.itemBase.mathPro.decimalTreament) {
                    case DecimalTreament.Carry:
                        this.decimalTreamentComboBox.SelectedIndex = 1;
                        break;
                    case DecimalTreament.Round:
                        this.decimalTreamentComboBox.SelectedIndex = 2;
                        break;
                    case DecimalTreament.Strip:
                        this.decimalTreamentComboBox.SelectedIndex = 0;
                        break;
                }

                SetTabPage(this.mathTabPage);
            }
        }

        /// <summary>
        /// Rebuilds the composite tab. It fills toList and the grid with the item's current chain
        /// of parts, and fromListBox with items that are not yet used in any chain. When isInput is
        /// true, it also loads the settings of the selected part.
        /// </summary>
        private void InitCompositePage(bool isInput = true) {
            if (isInitedComposite) return;

            isInitedComposite = true;
            // The selected grid row is remembered before the grid is cleared, so the same row
            // position can be reselected after the rebuild.
            int selIdx = 0;
            if (toDataGridView.SelectedRows.Count > 0) {
                selIdx = toDataGridView.SelectedRows[0].Index;
            }
            toList.Clear();
            fromListBox.Items.Clear();
            toDataGridView.Rows.Clear();
            // The composite parts form a chain: the first key comes from this item, and each
            // part's comProperty.nextItemKey points to the next part. The walk ends when a lookup
            // yields null, so an empty or unknown first key gives an empty chain.
            string firstKey = this.item.itemBase.comProperty.firstItemKey;
            LayoutItemBase curItem = this.item.owner.items[firstKey];
            while (curItem != null) {
                ItemKeyProperty ikp = new ItemKeyProperty();

                ikp.Key = curItem.itemBase.id;
                ikp.Caption = curItem.itemBase.caption;
                // Fill settings, and the composite mode for date/time parts, are copied into the
                // entry so the grid selection can show them without another lookup.
                ikp.FillChar = curItem.itemBase.comProperty.fillChar;
                ikp.FillMode = curItem.itemBase.comProperty.fillMode;
                DateTimeItem dti = curItem as DateTimeItem;
                if (dti != null) {
                    ikp.timeComMode = dti.item.compositeMode;
                }
                toList.Add(ikp);
                curItem = this.item.owner.items[curItem.itemBase.comProperty.nextItemKey];
            }
            // toList stays parallel to the grid only while every part still exists. A part whose
            // lookup fails gets no grid row, which would shift later rows against toList.
            foreach (ItemKeyProperty ikp in toList) {
                if (this.item.owner.items[ikp.Key] != null) {
                    toDataGridView.RowCount++;
                    toDataGridView.Rows[toDataGridView.RowCount - 1].Cells[0].Value = ikp.Caption;
                    toDataGridView.Rows[toDataGridView.RowCount - 1].Cells[0].ReadOnly = true;
                    if (this.item.owner.items[ikp.Key] is DateTimeItem) {
                        // Date/time parts get their displayed length from SetDateTimePrintLen.
                        // Other parts use printLen directly.
                        toDataGridView.Rows[toDataGridView.RowCount - 1].Cells[1].Value = SetDateTimePrintLen((DateTimeItem)this.item.owner.items[ikp.Key]);
                    } else {
                        LayoutItemBase li = this.item.owner.items[ikp.Key];
                        int priLen = li.itemBase.printLen;
                        PriceItem pi = li as PriceItem;
                        if (pi != null) {
                            // For price items where IsPrintLenAddR is true, 3 is subtracted from
                            // printLen. For example, a print length of 10 is shown as 7.
                            if (pi.IsPrintLenAddR()) {
                                priLen -= 3;
                            }
                        }
                        toDataGridView.Rows[toDataGridView.RowCount - 1].Cells[1].Value = priLen;
                    }
                    bool isAuto = false;
                    int len = 0;
                    // The length cell stays editable only when the part's data length is automatic
                    // and the layout has no multi-child layout. Otherwise it is read-only.
                    this.item.owner.GetAutoItemDataLen(this.item.owner.items[ikp.Key], ref len, ref isAuto);
                    if (!isAuto || item.owner.owner.HasMultiChildLayout()) {
                        toDataGridView.Rows[toDataGridView.RowCount - 1].Cells[1].ReadOnly = true;
                    }
                }
            }

            if (toDataGridView.RowCount > 0) {
                if (selIdx >= 0) {
                    // If the remembered row no longer exists after the rebuild, the selection
                    // falls back to the first row.
                    if (selIdx >= toDataGridView.RowCount) {
                        selIdx = 0;
                    }
                    toDataGridView.Rows[selIdx].Selected = true;
                }
            }
            // Builds the list of parts that can still be added. It uses the same discount-group
            // and hidden-discount filters as the other pages.
            foreach (LayoutItemBase li in this.item.owner.items) {
                if (item.owner.owner.IsDiscLayout()) {
                    if (li.itemBase.discountGroup != 0 && (li.itemBase.discountGroup & this.item.itemBase.discountGroup) == 0) {
                        continue;
                    }
                }

                if (li.IsDiscountHideInputItem()) {
                    continue;
                }

                if (item.owner.owner.IsPrintLayout()) {
                    // In a print layout, when this item's tag is 1–999 or it is a master item
                    // child, only text, price or barcode items fed by input, composite or fixed
                    // data are allowed as parts.
                    if (this.item.itemBase.tag >= 1 && this.item.itemBase.tag <= 999 || IsMasterItemChild(this.item)) {
                        if (li is TextItem || li is PriceItem || li is BarcodeItem) {
                            if (li.IsDataSource(DataSource.Input) || li.IsDataSource(DataSource.Composite) || li.IsDataSource(DataSource.Fix)) {
                            } else {
                                continue;
                            }
                        } else {
                            continue;
                        }
                    }
                }

                // The chain's first item and this item itself are not offered. The remaining
                // checks apply to every other item.
                if (li.itemBase.id != firstKey && li.itemBase.id != this.item.itemBase.id) {
                    if (li.itemBase.type == ItemType.Line || li.itemBase.type == ItemType.Counter) {
                        continue;
                    }
                    // Items that read a code table are excluded. Items on other tables, or on a
                    // table id that is not found, pass this check.
                    if (li.IsDataSource(DataSource.Table)) {
                        Table t = tmgMng.GetTable(li.itemBase.tableId);
                        if (t != null) {
                            if (t.IsCodeTable()) {
                                continue;
                            }
                        }
                    }
                    // Items with a positive keepInputId are excluded.
                    if (li.itemBase.keepInputId > 0) {
                        continue;
                    }

                    bool isFind = false;
                    // An item already referenced by any item's chain, either as a first key or as
                    // a next key, is excluded. This keeps an item from joining two chains or
                    // appearing twice in one.
                    foreach (LayoutItemBase li2 in item.owner.items) {
                        if (li2.itemBase.comProperty.firstItemKey == li.itemBase.id) {
                            isFind = true;
                        }
                        if (li2.itemBase.comProperty.nextItemKey == li.itemBase.id) {
                            isFind = true;
                        }
                        if (isFind) {
                            break;
                        }
                    }
                    if (isFind) {
                        continue;
                    }

                    if (li is ImageItem) {
                        continue;
                    }
                    if (li is PriceItem && ((PriceItem)li).item.decimalBit > 0) {
                        continue;
                    }

                    ItemKeyProperty ikp = new ItemKeyProperty();
                    ikp.Key = li.itemBase.id;
                    ikp.Caption = li.itemBase.caption;
                    ikp.FillMode = li.itemBase.comProperty.fillMode;
                    ikp.FillChar = li.itemBase.comProperty.fillChar;
                    DateTimeItem dti = li as DateTimeItem;
                    if (dti != null) {
                        ikp.timeComMode = dti.item.compositeMode;
                    }
                    this.fromListBox.Items.Add(ikp);
                }
            }
            if (isInput) {
                // The separator is shown in escaped form so that control characters can be seen
                // and typed in the text box.
                comIntervalTextBox.Text = GetControlCharText(item.itemBase.comInterval);
                if (toDataGridView.SelectedRows.Count > 0) {
                    // The grid row index is used to index toList, which relies on the two staying
                    // parallel as built above.
                    ItemKeyProperty ikp = toList[toDataGridView.SelectedRows[0].Index];
                    LayoutItemBase li2 = this.item.owner.items[ikp.Key];
                    if (li2 != null) {
                        // Fill characters from 32 upward map to combo index fillChar - 32, so a
                        // space (32) is index 0. Smaller values fall back to index 0.
                        if (li2.itemBase.comProperty.fillChar >= 32) {
                            fullCharComboBox.SelectedIndex = li2.itemBase.comProperty.fillChar - 32;
                        } else {
                            fullCharComboBox.SelectedIndex = 0;
                        }
                        // Fill modes map to fullComboBox indexes as FillNone 0, FillLeft 1,
                        // FillRight 2.
                        switch (li2.itemBase.comProperty.fillMode) {
                            case CompositeFillMode.FillNone:
                                fullComboBox.SelectedIndex = 0;
                                break;
                            case CompositeFillMode.FillLeft:
                                fullComboBox.SelectedIndex = 1;
                                break;
                            case CompositeFillMode.FillRight:
                                fullComboBox.SelectedIndex = 2;
                                break;
                        }
                        DateTimeItem dti = li2 as DateTimeItem;
                        if (dti != null) {
                            // The third composite-mode entry is added or removed before the mode
                            // is selected. Otherwise index 2 could be out of range.
                            CheckDateTimeNotAdjust(dti);
                            timeCompositeComboBox.Enabled = !readOnly;
                            switch (dti.item.compositeMode) {
                                // Composite modes map to timeCompositeComboBox indexes as
                                // FixLength 0, PrintData 1, SourceData 2.
                                case TimeCompositeMode.FixLength:
                                    timeCompositeComboBox.SelectedIndex = 0;
                                    break;
                                case TimeCompositeMode.PrintData:
                                    timeCompositeComboBox.SelectedIndex = 1;
                                    break;
                                case TimeCompositeMode.SourceData:
                                    timeCompositeComboBox.SelectedIndex = 2;
                                    break;
                            }
                        } else {
                            timeCompositeComboBox.Enabled = false;
                        }
                    }
                }
                // A composite item's data length cannot be edited directly on the main box.
                dataLengthNumericUpDown.Enabled = false;
                SetTabPage(this.compositeTabPage);
            }
        }

        /// <summary>
        /// Offers the third composite-mode entry only for date/time items that are adjusted or take
        /// input date/time data, and removes it for all others. The count checks make the add and
        /// the remove happen at most once, so the list holds two or three entries.
        /// </summary>
        private void CheckDateTimeNotAdjust(DateTimeItem dti) {
            if (dti == null) return;

            // isAutoSet is set while the list changes and then restored to its saved value, so a
            // caller that had already set it keeps its own setting.
            bool bBkAutoSet = isAutoSet;
            isAutoSet = true;
            if (dti.item.isAdjust || dti.item.isInputDateTimeData) {
                if (!(this.timeCompositeComboBox.Items.Count > 2)) {
                    this.timeCompositeComboBox.Items.Add(comDateTimeModeString3);
                }
            } else {
                if (this.timeCompositeComboBox.Items.Count == 3) {
                    this.timeCompositeComboBox.Items.RemoveAt(2);
                }
            }
            isAutoSet = bBkAutoSet;
        }

        /// <summary>
        /// Turns a separator made of one carriage return, newline, backspace or tab into its
        /// two-character escape text, for example a tab becomes backslash followed by t. Any other
        /// string is returned unchanged. GetControlChar below performs the reverse conversion.
        /// </summary>
        private string GetControlCharText(string comInterval) {
            if (comInterval == "\r") {
                return "\\r";
            } else if (comInterval == "\n") {
                return "\\n";
            } else if (comInterval == "\b") {
                return "\\b";
            } else if (comInterval == "\t") {
                return "\\t";
            } else {
                return comInterval;
            }
        }

        /// <summary>
        /// Reverses GetControlCharText: the four two-character escape texts become the single
        /// control character, and any other text passes through unchanged. Only exact whole-string
        /// matches are converted, so "\\t\\t" stays as typed.
        /// </summary>
        private string GetControlChar(string comInterval) {
            if (comInterval == "\\r") {
                return "\r";
            } else if (comInterval == "\\n") {
                return "\n";
            } else if (comInterval == "\\b") {
                return "\b";
            } else if (comInterval == "\\t") {
                return "\t";
            } else {
                return comInterval;
            }
        }

        /// <summary>
        /// Tests whether the text is one of the entries in cc. The array is copied into a new list
        /// on every call just to use Contains.
        /// </summary>
        private bool CheckControlChar(string text) {
            List<string> lp = new List<string>(cc);
            return lp.Contains(text);
        }

        /// <summary>
        /// Fills the table and field combos, selects the item's stored table and field, and decides
        /// whether a key item must be chosen. It always ends by showing the table tab.
        /// </summary>
        private void InitTablePage() {
            if (isInitedTable) return;

            isInitedTable = true;
            this.tableComboBox.Items.Clear();
            this.tableFieldComboBox.Items.Clear();
            // Voice tables are never offered. A temporary table is offered only if it is meant for
            // all layout types or for this layout's type.
            foreach (Table t in tmgMng.tables) {
                if (t.IsVoiceTable()) {
                    continue;
                }
                if (t.header.isTempTable) {
                    if (t.header.tempLayoutType != LayoutType.AllType && t.header.tempLayoutType != item.owner.owner.header.type) {
                        continue;
                    }
                }
                this.tableComboBox.Items.Add(t.header.caption);
            }

            label21.Enabled = false;
            this.keyItemComboBox.Enabled = false;
            keyItemComboBox.Items.Clear();

            tableTabPage.Text = PartnerRes.UseTable;
            int tableId = this.item.itemBase.tableId;
            // tableFieldNo is one-based, so 0 gives -1 and no field is selected below.
            int fieldIdx = this.item.itemBase.tableFieldNo - 1;
            string tableName = "";
            Table findTable = null;

            // The stored table is found by id over all tables, but is selected in the combo by
            // caption. If two offered tables share a caption, the first one is selected.
            foreach (Table t in tmgMng.tables) {
                if (t.header.id == tableId) {
                    tableName = t.header.caption;
                    findTable = t;
                    break;
                }
            }
            // If the stored table was filtered out of the combo or is not found, no table is
            // selected while the field list below can still be filled from it.
            for (int idx = 0; idx < this.tableComboBox.Items.Count; idx++) {
                if (this.tableComboBox.Items[idx].ToString() == tableName) {
                    this.tableComboBox.SelectedIndex = idx;
                    break;
                }
            }

            if (findTable != null) {
                for (int i = 0; i < findTable.fields.Count; i++) {
                    neoXTableField field = findTable.fields[i];
                    // Image and Mark fields are skipped, so combo positions do not match field
                    // indexes. This is why the stored field is matched by caption below.
                    if (field.type == TableFieldType.Image || field.type == TableFieldType.Mark) {
                        continue;
                    }
                    this.tableFieldComboBox.Items.Add(field.caption);
                }

                if (fieldIdx >= 0 && fieldIdx < findTable.fields.Count) {
                    string caption = findTable.fields[fieldIdx].caption;
                    for (int idx = 0; idx < this.tableFieldComboBox.Items.Count; idx++) {
                        if (this.tableFieldComboBox.Items[idx].ToString() == caption) {
                            this.tableFieldComboBox.SelectedIndex = idx;
                            break;
                        }
                    }
                }

                // For a code table the field choice is fixed at combo index 1, and the data length
                // comes from the key field's size. keyFieldIndex is one-based, hence the - 1.
                if (findTable.IsCodeTable()) {
                    this.tableFieldComboBox.SelectedIndex = 1;
                    this.tableFieldComboBox.Enabled = false;
                    this.dataLengthNumericUpDown.Value = findTable.fields[findTable.header.keyFieldIndex - 1].fieldSize;
                } else {
                    tableFieldComboBox.Enabled = !readOnly;
                }

                bool isUseKeyItem = false;

                // For multi and tax tables, a key item is needed when the chosen field is not the
                // key field and the stored key item exists or is empty. The printer-store check
                // box is loaded but hidden for these tables.
                if (findTable.IsMultiTable() || findTable.IsTaxTable()) {
                    if (fieldIdx != findTable.header.keyFieldIndex - 1) {
                        if (item.owner.items[item.itemBase.keyItemIdWhenUseMultiTable] != null || item.itemBase.keyItemIdWhenUseMultiTable == "") {
                            isUseKeyItem = true;
                        }
                    }
                    this.usePrinterStoreCheckBox.Checked = !this.item.itemBase.isNotUserPrinterStoreInfo;
                    this.usePrinterStoreCheckBox.Visible = false;
                }
                // For store tables the same key-item rule applies. The printer-store box keeps its
                // visibility, and when it is checked the key item combo is disabled, because that
                // choice is not used.
                if (findTable.IsStoreTable()) {
                    this.usePrinterStoreCheckBox.Checked = !this.item.itemBase.isNotUserPrinterStoreInfo;
                    if (fieldIdx != findTable.header.keyFieldIndex - 1) {
                        if (this.item.owner.items[this.item.itemBase.keyItemIdWhenUseMultiTable] != null || this.item.itemBase.keyItemIdWhenUseMultiTable == "") {
                            isUseKeyItem = true;
                        }
                    }
                    if (usePrinterStoreCheckBox.Checked) {
                        this.keyItemComboBox.Enabled = false;
                    }
                }

                if (isUseKeyItem) {
                    label21.Enabled = !readOnly;
                    keyItemComboBox.Items.Clear();
                    // Offers as key items the layout items that read the same table's key field.
                    // tableFieldNo and keyFieldIndex are both one-based here.
                    foreach (LayoutItemBase ti in item.owner.items) {
                        if (ti.IsDataSource(DataSource.Table)) {
                            if (ti.itemBase.tableId == findTable.header.id) {
                                if (ti.itemBase.tableFieldNo == findTable.header.keyFieldIndex) {
                                    ItemKeyProperty ikp = new ItemKeyProperty();
                                    ikp.Caption = ti.itemBase.caption;
                                    ikp.Key = ti.itemBase.id;
                                    this.keyItemComboBox.Items.Add(ikp);
                                }
                            }
                        }
                    }
                    for (int i = 0; i < keyItemComboBox.Items.Count; i++) {
                        ItemKeyProperty p = keyItemComboBox.Items[i] as ItemKeyProperty;
                        if (p != null) {
                            if (p.Key == this.item.itemBase.keyItemIdWhenUseMultiTable) {
                                keyItemComboBox.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                    // When the printer-store box is shown and checked, the key item combo is
                    // disabled and its list emptied. In read-only mode it is also disabled and
                    // emptied.
                    if (usePrinterStoreCheckBox.Visible) {
                        keyItemComboBox.Enabled = !readOnly && !usePrinterStoreCheckBox.Checked;
                        if (!keyItemComboBox.Enabled) {
                            keyItemComboBox.Items.Clear();
                        }
                    } else {
                        this.keyItemComboBox.Enabled = !readOnly;
                    }
                } else {
                    label21.Enabled = false;
                    this.keyItemComboBox.Enabled = false;
                    this.keyItemComboBox.Items.Clear();
                }
            }
            this.SetTabPage(this.tableTabPage);
        }

        /// <summary>
        /// True only when the table source is chosen and table extension is turned on.
        /// </summary>
        private bool IsExtendTable() {
            return this.tableRadioButton.Checked && this.tableExtendCheckBox.Checked;
        }

        /// <summary>
        /// True when a default source is turned on for the current main source, either table or
        /// input.
        /// </summary>
        private bool IsDefault() {
            return (this.tableRadioButton.Checked && this.tableDefaultCheckBox.Checked) || (this.inputRadioButton.Checked && this.inputDefaultCheckBox.Checked);
        }

        /// <summary>
        /// Loads the table extension controls from extendFlag: 1 shows and loads the extension
        /// source, and 0 hides the group. Any other value unchecks the extension box but leaves the
        /// group's visibility as it is, which is how InitDefault's value 2 is kept.
        /// </summary>
        private void InitTableExtend() {

            bool bBkAutoSet = isAutoSet;
            isAutoSet = true;

            if (item.itemBase.extendFlag == 1) {
                this.table_extendGroupBox.Visible = true;
                this.tableExtendCheckBox.Checked = true;
                this.tableExtendCheckBox.Enabled = !readOnly;
                this.tableDefaultCheckBox.Enabled = !readOnly;
                // Each extend data source that is set on the item checks its radio button and
                // loads its page. A table extension also needs a positive extendTableId.
                if (item.IsExtendDataSource(DataSource.Table) && item.itemBase.extendTableId > 0) {
                    Table t = this.tmgMng.GetTable(item.itemBase.extendTableId);
                    this.table_extendTableRadioButton.Checked = true;
                    // InitExtendTable receives true only for an existing table that is not a store
                    // table.
                    InitExtendTable(t != null && !t.IsStoreTable());
                    InitExtTableInput();
                }
                if (item.IsExtendDataSource(DataSource.Math)) {
                    this.table_extendMathRadioButton.Checked = true;
                    this.InitExtMathInput();
                }
                if (item.IsExtendDataSource(DataSource.Link)) {
                    this.table_extendLinkRadioButton.Checked = true;
                    this.InitExtLinkInput();
                }
                if (item.IsExtendDataSource(DataSource.Formula)) {
                    this.table_extendFormulaRadioButton.Checked = true;
                    this.InitExtFormulaInput();
                }
                if (item.IsExtendDataSource(DataSource.Fix)) {
                    this.table_extendFixRadioButton.Checked = true;
                    this.InitExtFixInput();
                }
                if (item.IsExtendDataSource(DataSource.Composite)) {
                    this.table_extendComRadioButton.Checked = true;
                    this.InitExtComInput();
                }
                // These calls run after the pages are loaded, so they can change the controls
                // those pages just set.
                DisableGroupbox1(true, false);
                DisableGroupbox2();
            } else {
                this.tableExtendCheckBox.Checked = false;
                if (item.itemBase.extendFlag == 0) {
                    this.table_extendGroupBox.Visible = false;
                }
            }

            // When IsVerProOrAddVerDev is false, an existing extension or default setting is still
            // shown, but the group is disabled. Only the check box matching the current flag (1
            // extension, 2 default) is enabled. Items without a flag, or without a table source,
            // hide the panel entirely.
            if (!ProgramSetting.IsVerProOrAddVerDev()) {
                if (item.IsDataSourceTable()) {
                    if (item.itemBase.extendFlag > 0) {
                        this.table_extendPanel.Visible = true;
                        this.table_extendPanel.Enabled = true;
                        this.table_extendGroupBox.Visible = true;
                        this.table_extendGroupBox.Enabled = false;
                        if (item.itemBase.extendFlag == 1) {
                            tableDefaultCheckBox.Enabled = false;
                            tableExtendCheckBox.Enabled = true;
                        }
                        if (item.itemBase.extendFlag == 2) {
                            tableExtendCheckBox.Enabled = false;
                            tableDefaultCheckBox.Enabled = true;
                        }
                    } else {
                        this.table_extendPanel.Visible = false;
                        this.table_extendGroupBox.Visible = false;
                    }
                } else {
                    this.table_extendPanel.Visible = false;
                    this.table_extendGroupBox.Visible = false;
                }
            }
            // The saved isAutoSet is restored only here, at the end, so every control change above
            // runs with it set.
            isAutoSet = bBkAutoSet;
        }

        // 補完データ
        private void InitDefault() {
            // Both default check boxes start unchecked. Only an extendFlag of 2 checks one of them
            // again below.
            inputDefaultCheckBox.Checked = false;
            tableDefaultCheckBox.Checked = false;
            //input puts only
            if (item.IsDataSource(DataSource.Input) && (!item.IsDataSource(DataSource.Table) || item.itemBase.tableId <= 0)) {
                // isAutoDefault and isAutoSet stay set while the default controls are loaded, and
                // are cleared or restored at the end of each branch.
                isAutoDefault = true;
                bool bBkAutoSet = isAutoSet;
                isAutoSet = true;

                if (item.itemBase.extendFlag == 2) {
                    inputDefaultCheckBox.Checked = true;
                    if (item.IsExtendDataSource(DataSource.Table)) {
                        input_defaultTableRadioButton.Checked = true;
                        // Unlike the table branch, an input default always passes true to
                        // InitExtendTable and does not require a positive extendTableId.
                        InitExtendTable(true);
                        InitExtTableInput();
                    }
                    if (item.IsExtendDataSource(DataSource.Math)) {
                        input_defaultMathRadioButton.Checked = true;
                        InitExtMathInput();
                    }
                    if (item.IsExtendDataSource(DataSource.Link)) {
                        input_defaultLinkRadioButton.Checked = true;
                        InitExtLinkInput();
                    }
                    if (item.IsExtendDataSource(DataSource.Formula)) {
                        input_defaultFormulaRadioButton.Checked = true;
                        InitExtFormulaInput();
                    }
                    if (item.IsExtendDataSource(DataSource.Fix)) {
                        input_defaultFixRadioButton.Checked = true;
                        InitExtFixInput();
                    }
                    if (item.IsExtendDataSource(DataSource.Composite)) {
                        input_defaultComRadioButton.Checked = true;
                        InitExtComInput();
                    }
                    // The input default group is visible only when extendFlag is 2.
                    input_DefaultGroupBox.Visible = true;
                } else {
                    inputDefaultCheckBox.Checked = false;
                    this.input_DefaultGroupBox.Visible = false;
                }
                isAutoDefault = false;
                isAutoSet = bBkAutoSet;
            } else if (item.IsDataSource(DataSource.Table)) {//テーブル
                isAutoDefault = true;
                bool bBkAutoSet = isAutoSet;
                isAutoSet = true;
                // A table item's default uses the same table_extend controls as the extension in
                // InitTableExtend, but checks tableDefaultCheckBox instead of the extension box.
                if (item.itemBase.extendFlag == 2) {
                    this.tableExtendCheckBox.Enabled = !readOnly;
                    this.tableDefaultCheckBox.Enabled = !readOnly;
                    this.table_extendGroupBox.Visible = true;
                    tableDefaultCheckBox.Checked = true;
                    if (item.IsExtendDataSource(DataSource.Table) && item.itemBase.extendTableId > 0) {
                        Table t = this.tmgMng.GetTable(item.itemBase.extendTableId);
                        this.table_extendTableRadioButton.Checked = true;
                        InitExtendTable(t != null && !t.IsStoreTable());
                        InitExtTableInput();
                    }
                    if (item.IsExtendDataSource(DataSource.Math)) {
                        this.table_extendMathRadioButton.Checked = true;
                        this.InitExtMathInput();
                    }
                    if (item.IsExtendDataSource(DataSource.Link)) {
                        this.table_extendLinkRadioButton.Checked = true;
                        this.InitExtLinkInput();
                    }
                    if (item.IsExtendDataSource(DataSource.Formula)) {
                        this.table_extendFormulaRadioButton.Checked = true;
                        this.InitExtFormulaInput();
                    }
                    if (item.IsExtendDataSource(DataSource.Fix)) {
                        this.table_extendFixRadioButton.Checked = true;
                        this.InitExtFixInput();
                    }
                    if (item.IsExtendDataSource(DataSource.Composite)) {
                        this.table_extendComRadioButton.Checked = true;
                        this.InitExtComInput();
                    }
                } else {
                    tableDefaultCheckBox.Checked = false;
                    // Only a flag of 0 hides the shared group, so an extension (flag 1) set up by
                    // InitTableExtend stays visible.
                    if (item.itemBase.extendFlag == 0) {
                        this.table_extendGroupBox.Visible = false;
                    }
                }
                isAutoSet = bBkAutoSet;
                isAutoDefault = false;
            }
        }

        /// <summary>
        /// Loads the composite page as an extension or default source. It builds the lists without
        /// selecting the tab, adds the composite tab to the shown pages, and then loads the
        /// selected part's fill and date/time settings, as InitCompositePage does when isInput is
        /// true.
        /// </summary>
        private void InitExtComInput() {
            // If the composite page was already initialized, this call returns at once and the
            // existing lists and selection are reused.
            this.InitCompositePage(false);
            this.AppendTabPage(this.compositeTabPage);
            if (toDataGridView.SelectedRows.Count > 0) {
                ItemKeyProperty ikp = toList[toDataGridView.SelectedRows[0].Index];
                LayoutItemBase li = this.item.owner.items[ikp.Key];
                if (li != null) {
                    if (li.itemBase.comProperty.fillChar >= 32) {
                        fullCharComboBox.SelectedIndex = li.itemBase.comProperty.fillChar - 32;
                    } else {
                        fullCharComboBox.SelectedIndex = 0;
                    }
                    switch (li.itemBase.comProperty.fillMode) {
                        case CompositeFillMode.FillNone:
                            fullComboBox.SelectedIndex = 0;
                            break;
                        case CompositeFillMode.FillLeft:
                            fullComboBox.SelectedIndex = 1;
                            break;
                        case CompositeFillMode.FillRight:
                            fullComboBox.SelectedIndex = 2;
                            break;
                    }
                    DateTimeItem dti = li as DateTimeItem;
                    if (dti != null) {
                        CheckDateTimeNotAdjust(dti);
                        timeCompositeComboBox.Enabled = !readOnly;
                        switch (dti.item.compositeMode) {
                            case TimeCompositeMode.FixLength:
                                timeCompositeComboBox.SelectedIndex = 0;
                                break;
                            case TimeCompositeMode.PrintData:
                                timeCompositeComboBox.SelectedIndex = 1;
                                break;
                            case TimeCompositeMode.SourceData:
                                timeCompositeComboBox.SelectedIndex = 2;
                                break;
                        }
                    } else {
                        timeCompositeComboBox.Enabled = false;
                    }
                }
            }
            comIntervalTextBox.Text = GetControlCharText(item.itemBase.comInterval);
            // The panel holding these settings is enabled only when IsVerProOrAddVerDev returns
            // true.
            panelSP3.Enabled = ProgramSetting.IsVerProOrAddVerDev();
        }
        #endregion    
    }
}
