/*
 * Works out and spreads the data lengths of a child label's items, and checks that the printed
 * data fits them. EnableChangeDataLen sets whether an item type may have its length changed and
 * the largest length it may take. The auto and message helpers use that limit to suggest a length
 * and ask the user to confirm it. The Set...DataLen methods walk the composite chains
 * (firstItemKey then nextItemKey) and the formula table to carry a length change up to parent
 * items. The CheckPrintSize family goes through the items in order and can resume from
 * checkItemId, raising ItemCheckPrintSize after each item and stopping when goAhead is false. It
 * also builds the bitmap bytes for online printing from a copy of the layout.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;

namespace neoXPartner
{
    /// <summary>
    /// 子标签类
    /// </summary>
    public partial class ChildLayout : IDisposable, IUndoWrite, IWriteTail
    {
        /// <summary>
        /// Sets b to true only for item types whose data length may be edited, and writes their
        /// upper limit into max. When no case matches, max keeps the caller's value. DateTimeItem
        /// sets b without touching max, so the caller's starting value is what comes back. Barcode
        /// types not tested here, and RSS types other than the two expanded forms, leave b false.
        /// </summary>
        public void EnableChangeDataLen(LayoutItemBase item, ref bool b, ref int max)
        {
            // Reset first so that an item matching none of the type tests below reports "not
            // editable".
            b = false;
            if (item is TextItem)
            {
                max = 2000;
                b = true;
            }
            if (item is PriceItem)
            {
                max = 8;
                b = true;
            }
            if (item is PresetNoItem)
            {
                // Preset number items are limited by the length the owning data currently uses for
                // preset numbers, not by a fixed constant.
                max = owner.owner.owner.GetCurrentPresetNoLength();
                b = true;
            }
            if (item is BarcodeItem)
            {
                BarcodeItem bar = (BarcodeItem)item;
                if (bar.item.barType == BarcodeType.CODE128)
                {
                    max = 2000;
                    b = true;
                }
                if (bar.item.barType == BarcodeType.CODE39)
                {
                    max = 2000;
                    b = true;
                }
                if (bar.item.barType == BarcodeType.CODEBAR)
                {
                    max = 2000;
                    b = true;
                }
                if (bar.item.barType == BarcodeType.EAN128)
                {
                    max = 2000;
                    b = true;
                }
                if (bar.item.barType == BarcodeType.ITF)
                {
                    max = 2000;
                    b = true;
                }
                if (bar.item.barType == BarcodeType.PDF417)
                {
                    max = 2000;
                    b = true;
                }
                // QR is tested through IsQR rather than barType; the micro module variant is
                // limited to 8 and every other QR form to 2000.
                if (bar.IsQR())
                {
                    if (bar.item.qr.type == QrType.ModuleMicro)
                    {
                        max = 8;
                    }
                    else
                    {
                        max = 2000;
                    }
                    b = true;
                }
                if (bar.item.barType == BarcodeType.RSS)
                {
                    if (bar.item.rss.type == RssType.RssExpandedStacked)
                    {
                        max = 2000;
                        b = true;
                    }
                    if (bar.item.rss.type == RssType.RssExpandedStandard)
                    {
                        max = 2000;
                        b = true;
                    }
                }
            }
            if (item is DateTimeItem)
            {
                b = true;
            }
            // A SpecialItem counts only when it is a page-number item, which gets the same 8 limit
            // as prices.
            SpecialItem sItem = item as SpecialItem;
            if (sItem != null)
            {
                if (sItem.item.specialType == SpecialItemTypeEnum.PrintPage)
                {
                    max = 8;
                    b = true;
                }
            }
        }

        /// <summary>
        /// Suggests a data length from the longest value stored in this layout's preset column for
        /// the item. Returns that length only when the user answers Yes, and returns 0 in every
        /// other case, including a No answer, no preset, or a missing column.
        /// </summary>
        public int SetItemDataLenAuto(LayoutItemBase item, EncodeTransfer et)
        {
            Preset p = owner.owner.owner.presetManager.GetPreset(owner.header.id);
            bool b = false;
            // Starts at 2000 so that GetAutoItemDataLen can only lower it, down to the type's own
            // limit.
            int max = 2000;
            GetAutoItemDataLen(item, ref max, ref b);
            // Price, preset number and date-time items are left out of the auto suggestion even
            // when their type allows a length change.
            if ((item is PriceItem || item is PresetNoItem || item is DateTimeItem))
            {
                b = false;
            }
            if (b)
            {
                if (p != null)
                {
                    // Table-sourced items are skipped because their data is not taken from the
                    // preset rows.
                    if (p.ContainsColumn(item.itemBase.id) && !item.IsDataSource(DataSource.Table))
                    {
                        int outLen = 0;
                        // Each row's cell is measured with et.GetLength rather than string.Length,
                        // so the count follows the encoding's idea of length.
                        foreach (DataRow itemRow in p.data.Rows)
                        {
                            string s = itemRow[item.itemBase.id].ToString();
                            int l = et.GetLength(s);
                            if (max < outLen)
                            {
                                outLen = max;
                            }
                            if (outLen < l)
                            {
                                outLen = l;
                            }
                        }
                        // A zero result means every row was empty (or there were no rows); the
                        // user is told so and 0 is returned.
                        if (outLen > 0)
                        {
                            string msg = string.Format(MessageRes.AutoSetDataLength, outLen);
                            // The dialog defaults to the second button (No), so pressing Enter
                            // keeps the current length.
                            if (MessageBox.Show(msg, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                return outLen;
                            }
                        }
                        else
                        {
                            MessageBox.Show(MessageRes.AutoSetDataLengthEmpty, PartnerRes.MessageBoxNotice, MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                            return 0;
                        }
                    }

                }
            }
            return 0;
        }

        /// <summary>
        /// Same confirmation flow as SetItemDataLenAuto, but the candidate is the length passed in,
        /// capped by the type limit. Example: len 30 on a micro QR item is capped to 8 and offered
        /// as 8. On a DateTimeItem the cap is 0, so the empty notice is shown and 0 is returned.
        /// </summary>
        public int SetItemDataLenMsg(LayoutItemBase item, int len)
        {
            int outLen = len;
            bool b = false;
            GetAutoItemDataLen(item, ref outLen, ref b);
            // Unlike the auto version, only price items are excluded here.
            if ((item is PriceItem))
            {
                b = false;
            }
            if (b)
            {
                if (outLen > 0)
                {
                    string msg = string.Format(MessageRes.AutoSetDataLength, outLen);
                    if (MessageBox.Show(msg, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo,
                     MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        return outLen;
                    }
                }
                else
                {
                    MessageBox.Show(MessageRes.AutoSetDataLengthEmpty, PartnerRes.MessageBoxNotice, MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                    return 0;
                }
            }
            return 0;
        }

        /// <summary>
        /// Gives b true only for items that take input data and are not table-sourced. In that case
        /// maxlen is lowered to the type limit from EnableChangeDataLen when it is above it. For
        /// every other item maxlen is left as passed in and b is false.
        /// </summary>
        public void GetAutoItemDataLen(LayoutItemBase item, ref int maxlen, ref bool b)
        {
            int len = 0;
            b = false;
            if (!item.IsDataSource(DataSource.Input) || item.IsDataSource(DataSource.Table))
            {
                len = 0;
                b = false;
            }
            else
            {
                // len starts at 0 and EnableChangeDataLen does not write max for DateTimeItem, so
                // a date-time item caps maxlen to 0.
                EnableChangeDataLen(item, ref b, ref len);
                if (maxlen > len)
                {
                    maxlen = len;
                }
            }
        }

        /// <summary>
        /// Decides whether the length of the item with this id may be changed. A missing id answers
        /// true. Otherwise the item's own type must allow it and
        /// EnableChangeFormulaAndComItemDataLen must agree. For a price item, every tax price item
        /// that takes this price as its input must also pass that check.
        /// </summary>
        public bool EnableChangeChildLayoutItemDatalen(string id, EncodeTransfer et, string expectParentId = null)
        {
            LayoutItemBase item = this.items[id];
            if (item == null) return true;
            bool b = true;
            int len = 0;
            this.EnableChangeDataLen(item, ref b, ref len);
            if (b)
            {
                // expectParentId is passed through so the caller can leave out one composite
                // parent from the check.
                b = EnableChangeFormulaAndComItemDataLen(item, et, expectParentId);
            }
            if (!b)
            {
                return false;
            }
            PriceItem price = item as PriceItem;
            if (price != null)
            {
                LayoutItemBaseCollection itemsk = this.items;
                foreach (LayoutItemBase item2 in itemsk)
                {
                    PriceItem price2 = item2 as PriceItem;
                    // Tax prices computed from this price depend on its length, so each of them is
                    // checked with no excluded parent.
                    if (price2 != null && price2.item.tax.inputPriceId == price.item.id)
                    {
                        if (!EnableChangeFormulaAndComItemDataLen(price2, et, null))
                            return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 获取一个公式里的所有项目
        /// </summary>
        /// <param name="formula">公式字符串</param>
        /// <returns>返回项目列表</returns>
        public List<LayoutItemBase> GetItemsInFormula(string formula)
        {
            // Results are kept distinct with a Contains test, and ids that resolve to null in
            // items are skipped. Both operands of every term are checked, and so are the true and
            // false results, but only when they refer to item input or print data.
            List<LayoutItemBase> list = new List<LayoutItemBase>();
            // Formula parsing needs the preset group and number ring managers of the top owner,
            // and this layout to look up item ids. A null parse gives an empty list.
            Formula ff = Formula.FromFormulaString(formula, this.owner.owner.owner.presetGroupManager,
            this.owner.owner.owner.comNumberRingManager, this);
            if (ff != null)
            {
                ff.items.ForEach(delegate (FormulaItem item)
                {
                    if (item.leftType == FormulaItemLeftTypeEnum.ItemInputData ||
                    item.leftType == FormulaItemLeftTypeEnum.ItemPrintData)
                    {
                        LayoutItemBase tmpItem = this.items[item.leftValue];
                        if (tmpItem != null)
                        {
                            if (!list.Contains(tmpItem))
                            {
                                list.Add(tmpItem);
                            }
                        }
                    }
                    if (item.rightType == FormulaItemRightTypeEnum.ItemInputData ||
                   item.rightType == FormulaItemRightTypeEnum.ItemPrintData)
                    {
                        LayoutItemBase tmpItem = this.items[item.rightValue];
                        if (tmpItem != null)
                        {
                            if (!list.Contains(tmpItem))
                            {
                                list.Add(tmpItem);
                            }
                        }
                    }
                });
                var result = ff.rstTrue;
                if (result != null)
                {
                    if (result.type == FormulaResultTypeEnum.ItemInputData ||
                    result.type == FormulaResultTypeEnum.ItemPrintData)
                    {
                        LayoutItemBase tmpItem = this.items[result.value];
                        if (tmpItem != null)
                        {
                            if (!list.Contains(tmpItem))
                            {
                                list.Add(tmpItem);
                            }
                        }
                    }
                }
                result = ff.rstFalse;
                if (result != null)
                {
                    if (result.type == FormulaResultTypeEnum.ItemInputData ||
                    result.type == FormulaResultTypeEnum.ItemPrintData)
                    {
                        LayoutItemBase tmpItem = this.items[result.value];
                        if (tmpItem != null)
                        {
                            if (!list.Contains(tmpItem))
                            {
                                list.Add(tmpItem);
                            }
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Stores the formula text in the lowest free slot from 1 to 999 and returns that slot
        /// number. 0 is returned when all 999 slots are taken, so 0 is never a valid formula
        /// number. Example: with slots 1 and 2 used and 3 free, the formula goes into 3.
        /// </summary>
        public short AddAFormula(string formula)
        {
            for (short i = 1; i <= 999; i++)
            {
                if (!this.formulas.ContainsKey(i))
                {
                    this.formulas[i] = formula;
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// True when the item is listed as a child of the output barcode of any barcode-type
        /// discount item. This only applies when the owner is a discount layout; every other layout
        /// answers false.
        /// </summary>
        public bool IsDiscOutBarcodeChild(LayoutItemBase item)
        {
            if (!owner.IsDiscLayout())
                return false;
            foreach (LayoutItemBase item2 in this.items)
            {
                DiscountItem disItem = item2 as DiscountItem;
                if (disItem != null && disItem.item.type == DiscountItemType.Barcode)
                {
                    DiscountOutBarcode outBar = disItem.outBarcode;
                    foreach (string child in outBar.outBarcode.children)
                    {
                        if (child == item.itemBase.id)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 判断是否被标签公式中使用
        /// </summary>
        /// <param name="itemk">要判断的目标item</param>
        /// <returns>布尔值</returns>
        public bool IsUsedByChildLayoutFormula(LayoutItemBase itemk)
        {
            // Child-layout formulas are used only when the owner has several child layouts chosen
            // by formula. In any other setup, or when this child has no print formula, the item
            // cannot be referenced.
            if (!owner.HasMultiChildLayout() || owner.header.childLayoutType != ChildLayoutType.Formula)
                return false;
            var data = this.owner.owner.owner;

            if (string.IsNullOrEmpty(this.header.printFormula))
                return false;
            // The layout argument is null here, unlike GetItemsInFormula. Only the raw ids in the
            // terms are compared, and the true or false results are not looked at.
            var formula = Formula.FromFormulaString(this.header.printFormula, data.presetGroupManager, data.comNumberRingManager, null);
            foreach (var item in formula.items)
            {
                if (item.leftType == FormulaItemLeftTypeEnum.ItemInputData || item.leftType == FormulaItemLeftTypeEnum.ItemPrintData)
                {
                    if (item.leftValue == itemk.itemBase.id)
                        return true;
                }

                if (item.rightType == FormulaItemRightTypeEnum.ItemInputData || item.rightType == FormulaItemRightTypeEnum.ItemPrintData)
                {
                    if (item.rightValue == itemk.itemBase.id)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取某一个ean13,9等码自身和所有组合对象，用于非P列打印
        /// </summary>
        public List<string> GetNonpluBarcodeAllItem(BarcodeItem barcode)
        {
            // Returns the barcode's own id first, followed by the ids of its composite children.
            // The list is empty for null, for types other than EAN8 and EAN13, and for barcodes
            // not marked as nonplu.
            List<string> listret = new List<string>();
            if (barcode == null || (barcode.item.barType != BarcodeType.EAN8 && barcode.item.barType != BarcodeType.EAN13))
                return listret;
            if (!barcode.item.barcode.isNonplu)
                return listret;
            listret.Add(barcode.item.id);
            var listcool = GetComChildrenList(barcode);
            foreach (var item in listcool)
            {
                listret.Add(item.itemBase.id);
            }
            return listret;
        }

        /// <summary>
        /// Collects the items tied to a price through tax. Each tax price item whose input is this
        /// price is added, each one directly followed by the text items whose taxId points to it.
        /// Text items whose taxId points straight at this price are added too, in the order the
        /// outer walk reaches them.
        /// </summary>
        public List<LayoutItemBase> GetTaxItems(PriceItem price)
        {
            var list = this.items;
            List<LayoutItemBase> listret = new List<LayoutItemBase>();
            list.ForEach(delegate (LayoutItemBase a)
            {
                PriceItem pi = a as PriceItem;
                if (pi != null)
                {
                    // Price items with tax type None are never taken as tax items, even when their
                    // inputPriceId matches.
                    if (pi.item.tax.type != PriceType.None)
                    {
                        if (pi.item.tax.inputPriceId == price.item.id)
                        {
                            listret.Add(pi);
                            list.ForEach(delegate (LayoutItemBase b)
                            {
                                TextItem ti = b as TextItem;
                                if (ti != null)
                                {
                                    if (ti.item.taxId == pi.item.id)
                                    {
                                        listret.Add(ti);
                                    }
                                }
                            });
                        }
                    }
                }
                TextItem tc = a as TextItem;
                if (tc != null)
                {
                    if (tc.item.taxId == price.item.id)
                    {
                        listret.Add(tc);
                    }
                }
            });
            return listret;
        }

        /// <summary>
        /// Carries a change in an item's print length to the items that depend on it, and recurses
        /// so the change keeps climbing. Composite parents grow by the same delta. Example: the
        /// child goes from 10 to 14 and a parent at 20 becomes 24; the parent is then passed on
        /// with old length 20. Formula items are recomputed as the largest operand length.
        /// </summary>
        public void SetComAndFormulaItemDataLen(LayoutItemBase item, int oldLen, EncodeTransfer et)
        {
            // Call this after item.printLen has already been updated; oldLen must be the value
            // from before the change.
            int len = item.itemBase.printLen - oldLen; //修改后打印长度减去原打印长度，所加长度
            foreach (LayoutItemBase itk in items)
            {
                if (itk.IsDataSource(DataSource.Composite))
                {
                    // Children form a linked chain from firstItemKey through each child's
                    // nextItemKey; the walk ends when the lookup gives null.
                    LayoutItemBase subItem = items[itk.itemBase.comProperty.firstItemKey];
                    while (subItem != null)
                    {
                        if (subItem.itemBase.id == item.itemBase.id)
                        {
                            int oldL = itk.itemBase.printLen;
                            // If the item appears more than once in the same chain, the parent is
                            // grown once for each appearance.
                            itk.itemBase.printLen += (ushort)len;
                            SetComAndFormulaItemDataLen(itk, oldL, et);
                        }
                        subItem = items[subItem.itemBase.comProperty.nextItemKey];
                    }

                }
                // Formula items are refreshed only when their formula number is still in the
                // formulas table.
                if (itk.IsDataSource(DataSource.Formula) && this.formulas.ContainsKey(itk.itemBase.formulaNo))
                {
                    List<bool> abList = new List<bool>();
                    List<LayoutItemBase> itemList;
                    // abList comes back with one flag per operand. A true flag measures the
                    // operand by its source data, a false flag by its print data.
                    GetItemFromFormula(this.formulas[itk.itemBase.formulaNo], out itemList, abList);
                    bool isC = false;
                    LayoutItemBase temLB = null;
                    ushort num = 0;
                    for (int i = 0; i < itemList.Count; i++)
                    {
                        if (itemList[i].itemBase.id == item.itemBase.id)
                        {
                            isC = true;
                        }
                        int slen = itemList[i].GetChildPrintLen(!abList[i], abList[i] == true ? TimeCompositeMode.SourceData : TimeCompositeMode.PrintData, et);
                        // Counter operands are counted 4 longer than their own print length.
                        if (itemList[i] is CounterItem)
                            slen += 4;
                        if (slen > num)
                        {
                            num = (ushort)slen;
                            temLB = itemList[i];
                        }
                    }
                    // The formula item is resized only when the changed item is among its
                    // operands, and only when the largest operand length differs from the current
                    // length. This keeps the recursion from running on unchanged values.
                    if (isC && temLB != null)
                    {
                        int oldL = itk.itemBase.printLen;
                        if (num != oldL)
                        {
                            itk.itemBase.printLen = num;
                            SetComAndFormulaItemDataLen(itk, oldL, et);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delta propagation like SetComAndFormulaItemDataLen, but it follows composite parents
        /// only, and skips any parent that EnableChangeComItemDataLen rejects. Formula items are
        /// not touched.
        /// </summary>
        public void SetComItemDataLen(LayoutItemBase item, int oldLen)
        {
            int len = item.itemBase.printLen - oldLen; //修改后打印长度减去原打印长度，所加长度
            foreach (LayoutItemBase itk in items)
            {
                if (itk.IsDataSource(DataSource.Composite))
                {
                    if (!EnableChangeComItemDataLen(itk))
                    {
                        continue;
                    }
                    LayoutItemBase subItem = items[itk.itemBase.comProperty.firstItemKey];
                    while (subItem != null)
                    {
                        if (subItem.itemBase.id == item.itemBase.id)
                        {
                            int oldL = itk.itemBase.printLen;
                            itk.itemBase.printLen += (ushort)len;
                            SetComItemDataLen(itk, oldL);
                        }
                        subItem = items[subItem.itemBase.comProperty.nextItemKey];
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether giving the item newLen would push any composite ancestor past 2000. Each
        /// parent's length is the sum over its chain, using newLen where the item appears. When the
        /// limit is passed, pId gets that parent's caption and the result is true. The walk follows
        /// only the first composite parent found to contain the item, and climbs from there with
        /// the parent's new total.
        /// </summary>
        public bool IsComParentItemDataLenMax(LayoutItemBase item, int newLen, out String pId, EncodeTransfer et)
        {
            foreach (LayoutItemBase itk in items)
            {
                if (itk.IsDataSource(DataSource.Composite))
                {
                    int totalLen = 0;
                    bool isC = false;
                    LayoutItemBase subItem = items[itk.itemBase.comProperty.firstItemKey];
                    while (subItem != null)
                    {
                        if (subItem.itemBase.id == item.itemBase.id)
                        {
                            isC = true;
                            totalLen += newLen;
                        }
                        else
                        {
                            // Date-time children are measured by how they enter the composite.
                            // Fixed-length and print modes build the item string and measure it.
                            // Source mode uses the input data length or the adjust length, and
                            // adds nothing when neither flag is set.
                            if (subItem is DateTimeItem)
                            {
                                switch (((DateTimeItem)subItem).item.compositeMode)
                                {
                                    case TimeCompositeMode.FixLength:
                                        ((DateTimeItem)subItem).MakeItemString(et, false);
                                        totalLen += ((DateTimeItem)subItem).GetFixLengthData(et).Length;
                                        break;
                                    case TimeCompositeMode.PrintData:
                                        {
                                            ((DateTimeItem)subItem).MakeItemString(et, false);
                                            totalLen += et.GetLength(((DateTimeItem)subItem).printText);
                                        }
                                        break;
                                    case TimeCompositeMode.SourceData:
                                        {
                                            DateTimeItem ti = subItem as DateTimeItem;
                                            if (ti.item.isInputDateTimeData)
                                            {
                                                totalLen += ti.GetInputDataLen();
                                            }
                                            else if (ti.item.isAdjust)
                                            {
                                                totalLen += ti.item.adjustLength;
                                            }
                                        }
                                        break;
                                }

                            }
                            else
                            {
                                totalLen += subItem.itemBase.printLen;
                            }
                        }
                        subItem = items[subItem.itemBase.comProperty.nextItemKey];
                    }
                    // Composites that do not contain the item play no part in the total.
                    if (!isC)
                    {
                        continue;
                    }
                    if (totalLen > 2000)
                    {
                        pId = itk.itemBase.caption;
                        return true;
                    }
                    // The parent is checked in turn against its own parents, using its new total
                    // as the proposed length.
                    return IsComParentItemDataLenMax(itk, totalLen, out pId, et);
                }
            }
            // No parent went over the limit (or the item has none), so pId is empty.
            pId = "";
            return false;
        }
        /// <summary>
        /// True when the item's type allows a length change and every composite parent it feeds can
        /// grow with it, checked up the chain. expectParentId leaves one parent out of the check.
        /// The method answers at the first parent where the item takes part in source form.
        /// </summary>
        public bool EnableChangeComItemDataLen(LayoutItemBase item, string expectParentId = null)
        {
            bool b = false;
            int maxLen = 0;
            EnableChangeDataLen(item, ref b, ref maxLen);
            if (!b)
                return false;
            foreach (LayoutItemBase itk in items)
            {
                if (itk.IsDataSource(DataSource.Composite))
                {
                    if (itk.itemBase.id == expectParentId)
                    {
                        continue;
                    }
                    LayoutItemBase subItem = items[itk.itemBase.comProperty.firstItemKey];
                    while (subItem != null)
                    {
                        if (subItem.itemBase.id == item.itemBase.id)
                        {
                            var b2 = false;
                            int max = 0;
                            // The parent's editability is worked out before the date-time test,
                            // but it is only used in the else branch.
                            EnableChangeDataLen(itk, ref b2, ref max);
                            DateTimeItem dti = subItem as DateTimeItem;
                            // A date-time child in fixed or print mode does not pass its length to
                            // the parent. The walk moves on along the chain, and this parent
                            // places no limit.
                            if (dti != null && dti.item.compositeMode != TimeCompositeMode.SourceData)
                            {
                                subItem = items[subItem.itemBase.comProperty.nextItemKey];
                            }
                            else
                            {
                                if (!b2)
                                {
                                    return false;
                                }
                                // The parent is checked recursively without expectParentId, so the
                                // exclusion applies only at the first level.
                                return EnableChangeComItemDataLen(itk);
                            }
                        }
                        else
                        {
                            subItem = items[subItem.itemBase.comProperty.nextItemKey];
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// The item's formula is cleared first, so that CheckFreeFormulaData runs after the item no
        /// longer holds it.
        /// </summary>
        public void ClearFormula(LayoutItemBase item, bool removeFormulaData = false)
        {
            item.ClearFormula();
            CheckFreeFormulaData();
        }

        /// <summary>
        /// True when any item has a number ring whose type is not None. Items without a number
        /// ring, and rings of type None, are ignored.
        /// </summary>
        public bool HasNumberRingItem()
        {
            foreach (LayoutItemBase item in this.items)
            {
                INumberRing nring = item as INumberRing;
                if (nring != null)
                {
                    if (nring.numberRing.type != NumberRingType.None)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool HasDateTimeItem()
        {
            foreach (LayoutItemBase item2 in this.items)
            {
                if (item2 is DateTimeItem)
                    return true;
            }
            return false;
        }

        public bool HasCounterItem()
        {
            foreach (LayoutItemBase item2 in this.items)
            {
                if (item2 is CounterItem)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Renders one page for online printing and returns its image bytes. The work is done on a
        /// copy, so the rotation and the filled-in data never change this layout. The copy's online
        /// print log is copied back before the copy is disposed.
        /// </summary>
        public byte[] MakeOnlinePrintData(Dictionary<string, string> presetData, Dictionary<string, string> additionalData,
        int pageIndex, int totalPage, DiscountGroupsEnum disGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE)
        {
            EncodeTransfer et = DataCenter.GetET();

            ChildLayout ll = this.Copy();
            ll.currentDiscount = disGroup;
            // Rotation is reset to R0 on the copy before data is filled in and the bitmap is
            // drawn.
            ll.Rotate(LabelRotation.R0, et);
            ll.MakeAllItem(presetData, ll.owner.owner.owner.tableManager, et, false, false, null, pageIndex, totalPage, true);
            this.onlinePrintLogData = ll.onlinePrintLogData;
            Bitmap bmp = ll.GetBmp(false, disGroup);
            // Page direction Dir0 is sent turned through 180 degrees.
            if (this.printSetting.pageDir == PageDir.Dir0)
                bmp.RotateFlip(RotateFlipType.Rotate180FlipNone);
            byte[] bb = ImageTransfer.GetBytes(bmp);
            // The bitmap and the copy are disposed only after the bytes have been taken.
            bmp.Dispose();
            ll.Dispose();
            return bb;
        }

        /// <summary>
        /// Builds a test page the size of the label, filled with diagonal black stripes and left
        /// blank at the edges. The stripe image is 23 pixels shorter than the page and is drawn 11
        /// pixels down.
        /// </summary>
        public byte[] MakeOnlinePrintTestData(Dictionary<string, string> presetData, Dictionary<string, string> additionalData,
       int pageIndex, int totalPage, DiscountGroupsEnum disGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE)
        {
            EncodeTransfer et = DataCenter.GetET();
            int height = (int)this.GetHeightD();
            PartnerLabel label = this.GetLabel();
            // GetLabelDot is called before widthD is read, and the bitmap width comes from widthD.
            label.GetLabelDot(0f);
            Bitmap bmp = new Bitmap((int)label.widthD, height);
            Graphics g = Graphics.FromImage(bmp);
            g.FillRectangle(Brushes.White, new Rectangle(0, 0, bmp.Width, bmp.Height));
            Bitmap bmp2 = new Bitmap(bmp.Width, bmp.Height - 23);
            Graphics g2 = Graphics.FromImage(bmp2);
            g2.FillRectangle(Brushes.White, new RectangleF(0, 0, bmp2.Width, bmp2.Height));
            g2.Dispose();
            for (int y = 0; y < bmp2.Height; y++)
            {
                // Stripes repeat every 48 pixels and are 8 pixels wide, moving one pixel right on
                // each row. Example: row 0 blackens x%48 in 0..7, and row 10 blackens 10..17.
                int d = y % 48;
                for (int x = 0; x < bmp2.Width; x++)
                {
                    int d2 = x % 48;
                    if (d <= 40)
                    {
                        if (d2 >= d && d2 < d + 8)
                        {
                            bmp2.SetPixel(x, y, Color.Black);
                        }
                    }
                    else
                    {
                        // For row phases above 40 the 8-pixel band runs past 47, so it wraps
                        // around. Example: phase 45 blackens 45..47 and 0..4, because (45+8)%48 is
                        // 5.
                        if (d2 >= d || d2 < (d + 8) % 48)
                        {
                            bmp2.SetPixel(x, y, Color.Black);
                        }
                    }
                }
            }
            g.DrawImage(bmp2, new Rectangle(0, 11, bmp2.Width, bmp2.Height));
            g.Dispose();
            bmp2.Dispose();
            byte[] bb = ImageTransfer.GetBytes(bmp);
            bmp.Dispose();
            return bb;
        }


        public event EventHandler ItemDataLenSetCell;
        /// <summary>
        /// Checks that the table data of table-sourced items fits their print size, and resumes
        /// from checkItemId when that is set. On a failure the item is stored and activated, its
        /// caption and the table, row and field are returned, and the result is false. The result
        /// is true when all items pass, or when a handler leaves goAhead false.
        /// </summary>
        public bool CheckTableDataPrintSize(TableManager tmg, bool igorn, out string itemCaption,
        out string tableCaption, out int rowIndex, out int tableNo, out int fieldNo, EncodeTransfer et)
        {
            itemCaption = "";
            tableCaption = "";
            rowIndex = 0;
            tableNo = -1;
            fieldNo = 0;
            var list = items.ToList();
            // The list is walked backwards, so RemoveAt never shifts an element that has not been
            // visited yet.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                LayoutItemBase item = list[i];
                // Exact type checks are used, so subclasses of these three types are dropped.
                if (item.GetType() != typeof(TextItem) && item.GetType() != typeof(PriceItem) && item.GetType() != typeof(PresetNoItem))
                {
                    list.RemoveAt(i);
                }
                if (!item.IsDataSource(DataSource.Table))
                {
                    // The Contains guard stops a second RemoveAt at the same index once the first
                    // test has already removed the item.
                    if (list.Contains(item))
                    {
                        list.RemoveAt(i);
                    }
                }
            }
            if (this.checkItemId == "")
            {
                foreach (LayoutItemBase item in list)
                {
                    if (!CheckItemTableDataPrintSize(item, tmg, out tableNo, out tableCaption, out rowIndex, out fieldNo, et))
                    {
                        this.CheckItemId = item.itemBase.id;
                        this.SetActived(item);
                        itemCaption = item.itemBase.caption;
                        return false;
                    }
                    // The event is raised after each item that passes. goAhead is read after it,
                    // so a handler can stop the run early.
                    if (this.ItemCheckPrintSize != null)
                    {
                        this.ItemCheckPrintSize(this, new EventArgs());
                    }
                    if (!goAhead)
                    {
                        return true;
                    }
                }
            }
            else
            {
                // When resuming, items before the stored id are skipped. With igorn set, the
                // stored item itself is skipped too, and checking starts with the next one.
                bool isC = false;
                foreach (LayoutItemBase item in list)
                {
                    if (item.itemBase.id == this.checkItemId)
                    {
                        isC = true;
                        if (igorn)
                            continue;
                    }
                    if (!isC)
                        continue;
                    if (!CheckItemTableDataPrintSize(item, tmg, out tableNo, out tableCaption, out rowIndex, out fieldNo, et))
                    {
                        this.CheckItemId = item.itemBase.id;
                        this.SetActived(item);
                        itemCaption = item.itemBase.caption;
                        return false;
                    }
                    if (this.ItemCheckPrintSize != null)
                    {
                        this.ItemCheckPrintSize(this, new EventArgs());
                    }
                    if (!goAhead)
                    {
                        return true;
                    }
                }
            }
            // A full pass clears the resume point, so the next call starts from the first item.
            this.CheckItemId = "";
            return true;
        }

        /// <summary>
        /// 检查打印尺寸的适配，并且返回具体出问题的项，若返回false则为错误，并且其余诸如itemCaption等值具体会出问题的相关项列队。
        /// </summary>
        /// <param name="itemCaption">返回出问题项目的标题</param>
        /// <param name="len">返回长度</param>
        /// <param name="igorn">是否有先前的重新启动，忽略先前的检查</param>
        /// <param name="rowIndex">返回具体出问题的那一行，类似于第几行</param>
        /// <param name="capName">返回出问题项目的id</param>
        /// <param name="msg">返回提示信息</param>
        /// <param name="pst">预设数据</param>
        /// <param name="et">文字转义转码器</param>
        public bool CheckPrintSize(out string itemCaption, out int len, bool igorn, out int rowIndex, out string capName, out string msg, Preset pst, EncodeTransfer et)
        {
            // The out values are set first, so the early returns below always hand back defined
            // values.
            len = 0;
            itemCaption = "";
            rowIndex = 0;
            capName = "";
            msg = "";
            var list = items.ToList();
            for (int i = list.Count - 1; i >= 0; i--)
            {
                LayoutItemBase item = list[i];
                // Beyond the three exact types, discount items of the barcode, new price, price
                // discount and percent discount kinds are also checked.
                if (item.GetType() != typeof(TextItem) && item.GetType() != typeof(PriceItem) && item.GetType() != typeof(PresetNoItem)
                && !(item is DiscountItem && (((DiscountItem)item).item.type == DiscountItemType.Barcode ||
                ((DiscountItem)item).item.type == DiscountItemType.NewPrice
                || ((DiscountItem)item).item.type == DiscountItemType.PriceDisc || ((DiscountItem)item).item.type == DiscountItemType.PercentDisc)))
                {
                    list.RemoveAt(i);
                }
            }
            List<int> rowIndexSkipDetected = new List<int>();
            // The indexes of empty preset rows are gathered once and passed to every item check,
            // so those rows are skipped.
            for(int rowIndex3 = 0; rowIndex3 < pst.data.Rows.Count; rowIndex3++)
            {
                PresetRowExt tmpRowExt;
                Dictionary<string, string> dic = pst.GetRowData(rowIndex3, out tmpRowExt);
                if (IsPresetRowEmpty(dic))
                {
                    rowIndexSkipDetected.Add(rowIndex3);
                }
            }
            // checkDic is a fresh list for the length of this run and is set back to null at every
            // exit.
            checkDic = new List<Dictionary<string, string>>();
            if (this.checkItemId == "")
            {
                foreach (LayoutItemBase item in list)
                {
                    if (!CheckItemPrintSize(item, out len, out rowIndex, true, out msg, pst, et, rowIndexSkipDetected))
                    {
                        this.CheckItemId = item.itemBase.id;
                        this.SetActived(item);
                        itemCaption = item.itemBase.caption;
                        capName = item.itemBase.id;
                        checkDic = null;
                        return false;
                    }
                    if (this.ItemCheckPrintSize != null)
                    {
                        this.ItemCheckPrintSize(this, new EventArgs());
                    }
                    if (!goAhead)
                    {
                        checkDic = null;
                        return true;
                    }
                }
            }
            else
            {
                bool isC = false;
                foreach (LayoutItemBase item in list)
                {
                    if (item.itemBase.id == this.checkItemId)
                    {
                        isC = true;
                        if (igorn)
                            continue;
                    }
                    if (!isC)
                        continue;
                    if (!CheckItemPrintSize(item, out len, out rowIndex, true, out msg, pst, et, rowIndexSkipDetected))
                    {
                        this.CheckItemId = item.itemBase.id;
                        this.SetActived(item);
                        itemCaption = item.itemBase.caption;
                        capName = item.itemBase.id;
                        checkDic = null;
                        return false;
                    }
                    if (this.ItemCheckPrintSize != null)
                    {
                        this.ItemCheckPrintSize(this, new EventArgs());
                    }
                    if (!goAhead)
                    {
                        checkDic = null;
                        return true;
                    }
                }
            }
            this.CheckItemId = "";
            checkDic = null;
            return true;
        }

        /// <summary>
        /// Convenience overload that drops the row index of the failing item.
        /// </summary>
        public bool CheckPrintSize(List<LayoutItemBase> items, out string msg, Preset pst, EncodeTransfer et)
        {
            msg = "";
            int tempout = 0;
            return CheckPrintSize(items, out msg, out tempout, pst, et);
        }

        /// <summary>
        /// Checks only the items passed in, with no resume point and no events. On failure msg
        /// holds the failing item's id and rIndex its row. The type filter takes discount items of
        /// every kind except barcode and user number.
        /// </summary>
        public bool CheckPrintSize(List<LayoutItemBase> items, out string msg, out int rIndex, Preset pst, EncodeTransfer et)
        {
            msg = "";
            rIndex = 0;
            checkDic = new List<Dictionary<string, string>>();
            List<LayoutItemBase> list = items;
            foreach (LayoutItemBase item in list)
            {
                if (!(item is TextItem || item is PriceItem || item is PresetNoItem || (item is DiscountItem && ((DiscountItem)item).item.type != DiscountItemType.Barcode &&
                ((DiscountItem)item).item.type != DiscountItemType.UserNo)))
                {
                    continue;
                }
                int len = 0;
                int rowIdx;
                // An exception from an item check is swallowed, and the loop carries on as if that
                // item had passed.
                try
                {
                    // null is passed for the rows to skip, so here no preset rows are excluded as
                    // empty.
                    if (!CheckItemPrintSize(item, out len, out rowIdx, false, out msg, pst, et, null))
                    {
                        msg = item.itemBase.id;
                        rIndex = rowIdx;
                        checkDic = null;
                        return false;
                    }
                }
                catch { };
            }
            checkDic = null;
            return true;
        }
    }
}
