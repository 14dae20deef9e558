/*
 * Validates and applies the property settings of a layout item edited in this control.
 * CheckDataSet runs when an extended source is set, and makes sure that every item a link,
 * composite or formula source draws from has a character-type set contained in the proposed one.
 * CheckDataSource and the recursive GetChildren follow an item's references to find whether a
 * given item id is reached, and return the chain of captions leading to it. Those references are
 * composite chains, links, math operands, formula tokens, table keys, price tax inputs, date hour
 * links and barcode children. SetProperty copies the form's controls into item.itemBase, calls
 * DoOkExt, caches the resulting data-source state and then forwards the call to ownerCheck.
 * Exceptions inside SetProperty are shown in a message box instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 項目プロパティ設定コントロール
    /// </summary>
    public partial class ItemInput : UserControl, ICheckPropertyData, IUIAppColorSet
    {
        /// <summary>
        /// 检查数据集
        /// </summary>
        /// <param name="itemDataSet"></param>
        /// <returns></returns>
        public bool CheckDataSet(ItemDataSet itemDataSet)
        {
            // When extendFlag is zero or negative there is no extended data source to compare
            // against, so any proposed set is accepted.
            if (item.itemBase.extendFlag <= 0) return true;
            // 内容除外，外部参照，按计算式参照，结合参照
            // 中外部参照，内容除外
            if (item.IsExtendDataSource(DataSource.Link))
            {
                // The link parent is looked up by its key in the owner's item collection; if the
                // lookup gives null, this source adds no restriction and the check moves on.
                LayoutItemBase parenItem = item.owner.items[item.itemBase.link.parentItemKey];
                if (parenItem != null)
                {
                    // Subset test: masking the parent's dataSet with the proposed itemDataSet must
                    // leave it unchanged. With bits, parent 0b0011 and proposed 0b0111 give
                    // 0b0011, which is accepted; parent 0b1001 and proposed 0b0111 give 0b0001,
                    // which is rejected because the parent allows a character type this item would
                    // not.
                    if ((parenItem.itemBase.dataSet & itemDataSet) != parenItem.itemBase.dataSet)
                    {
                        string mess = string.Format("{0}の入力可能な文字種類はこの項目入力文字種類の範囲を超えています（例：数字しか入力できない項目に漢字項目からデータを取得しようとする場合）。", parenItem.itemBase.caption);
                        // The message box is modal and names the offending item's caption; the
                        // caller only receives false and does not learn which item failed.
                        MessageBox.Show(mess, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            // 结合参照，内容除外
            if (item.IsExtendDataSource(DataSource.Composite))
            {
                // Composite sources form a singly linked chain that starts at
                // comProperty.firstItemKey and continues through each member's nextItemKey; the
                // walk ends when a lookup gives null, and the first member that fails the subset
                // test stops the check.
                LayoutItemBase na = item.owner.items[item.itemBase.comProperty.firstItemKey];
                while (na != null)
                {
                    if ((na.itemBase.dataSet & itemDataSet) != na.itemBase.dataSet)
                    {
                        string mess = string.Format("{0}の入力可能な文字種類はこの項目入力文字種類の範囲を超えています（例：数字しか入力できない項目に漢字項目からデータを取得しようとする場合）。", na.itemBase.caption);
                        MessageBox.Show(mess, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    na = item.owner.items[na.itemBase.comProperty.nextItemKey];
                }
            }
            // 按计算式参照，内容除外
            if (item.IsExtendDataSource(DataSource.Formula))
            {
                // For formula sources, the owner resolves the formula text stored at formulaNo
                // into the list of items it refers to, and each of those items must pass the same
                // subset test.
                List<LayoutItemBase> items = item.owner.GetItemsInFormula(item.owner.formulas[item.itemBase.formulaNo]);
                foreach (LayoutItemBase i in items)
                {
                    if ((i.itemBase.dataSet & itemDataSet) != i.itemBase.dataSet)
                    {
                        string mess = string.Format("{0}の入力可能な文字種類はこの項目入力文字種類の範囲を超えています（例：数字しか入力できない項目に漢字項目からデータを取得しようとする場合）。", i.itemBase.caption);
                        MessageBox.Show(mess, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            // Reached when every applicable source passed, or when the extend flag is set but none
            // of the link, composite or formula sources is.
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="clyt"></param>
        /// <param name="item"></param>
        /// <param name="ckeys"></param>
        /// <param name="ret"></param>
        /// <returns></returns>
        public static bool CheckDataSource(ChildLayout clyt, LayoutItemBase item, List<string> ckeys, out string ret)
        {
            // ret stays empty on success; on failure it holds the caption path that GetChildren
            // built.
            ret = "";
            // 要设置本身使用内容定义的项目
            Stack<LayoutItemBase> newItems = new Stack<LayoutItemBase>();

            // Each candidate key is tried in list order, and keys that do not resolve to an item
            // are skipped. The first candidate whose references reach this item's id, directly or
            // through other items, stops the loop, so at most one path is reported.
            foreach (string k in ckeys)
            {
                LayoutItemBase c = item.owner.items[k];
                if (c != null)
                {
                    // c is the starting point and item.itemBase.id is the target; an empty string
                    // back means no path was found from c.
                    string retMes = GetChildren(clyt, c, item.itemBase.id);
                    if (retMes != "")
                    {
                        ret = retMes;
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="clyt"></param>
        /// <param name="parent"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        static string GetChildren(ChildLayout clyt, LayoutItemBase parent, string key)
        {
            // 检查有没有
            string mes = "";
            // The separator wraps guid in underscores; a two-level path with captions A and B
            // becomes A, then the separator, then B, and deeper paths repeat the pattern.
            string tabStr = "_" + guid.ToString() + "_";

            // 如果是输出条码
            DiscountItem discountItem = parent as DiscountItem;
            // Barcode discount items are handled on their own: their references come from the
            // outBarcode children array, and none of the data-source, price or date checks further
            // down run for them.
            if (discountItem != null && discountItem.item.type == DiscountItemType.Barcode)
            {
                DiscountOutBarcode dob = discountItem.outBarcode;
                bool firstZ009 = true;
                // The scan starts at index 3, so the first three children entries are never
                // followed; the first empty entry ends the scan.
                for (int i = 3; i < dob.outBarcode.children.Length; i += 1)
                {
                    if (dob.outBarcode.children[i] == "") break;
                    // A child key that resolves to an item is first compared with key and then
                    // searched recursively; the first hit puts this item's caption in front and
                    // stops the scan.
                    LayoutItemBase child = clyt.items[dob.outBarcode.children[i]];
                    if (child != null)
                    {
                        if (child.itemBase.id == key)
                        {
                            mes = parent.itemBase.caption + tabStr + child.itemBase.caption;
                            break;
                        }
                        // A nonempty result from the recursive call already holds the deeper part
                        // of the path, so only this item's caption and the separator are added in
                        // front of it.
                        string rut = GetChildren(clyt, child, key);
                        if (rut != "")
                        {
                            mes = parent.itemBase.caption + tabStr + rut;
                            break;
                        }
                    }
                    else
                    {
                        // 检查输出条码定义来的项目
                        if (dob.outBarcode.children[i] == "Z009")
                        {
                            // 是否第一次
                            if (firstZ009)
                            {
                                // The first unresolved "Z009" entry is mapped to the item keyed
                                // "%013" and any later one to "%014"; firstZ009 tracks which, so
                                // the order of entries in the array decides the mapping.
                                firstZ009 = false;
                                child = clyt.items["%013"];
                            }
                            else
                            {
                                child = clyt.items["%014"];
                            }
                            if (child != null)
                            {
                                if (child.itemBase.id == key)
                                {
                                    mes = parent.itemBase.caption + tabStr + child.itemBase.caption;
                                    break;
                                }
                                string rut = GetChildren(clyt, child, key);
                                if (rut != "")
                                {
                                    mes = parent.itemBase.caption + tabStr + rut;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // 参照表内容
                if (parent.IsDataSource(DataSource.Table))
                {
                    // For table sources the only reference followed is the key item of a
                    // multi-value table. It is matched directly and not searched any further, and
                    // an empty keyId never matches.
                    string keyId = parent.itemBase.keyItemIdWhenUseMultiTable;
                    if (keyId != "" && keyId == key)
                    {
                        mes = parent.itemBase.caption + tabStr + clyt.items[keyId].itemBase.caption;
                    }
                }
                else
                {
                    // 结合参照
                    if (parent.IsDataSource(DataSource.Composite))
                    {
                        // Same chain walk as in CheckDataSet, but over clyt's items; each member
                        // is compared with key and then searched recursively, and the first hit
                        // ends the walk.
                        LayoutItemBase na = clyt.items[parent.itemBase.comProperty.firstItemKey];
                        while (na != null)
                        {
                            if (na.itemBase.id == key)
                            {
                                mes = parent.itemBase.caption + tabStr + na.itemBase.caption;
                                break;
                            }
                            string rt = GetChildren(clyt, na, key);
                            if (rt != "")
                            {
                                mes = parent.itemBase.caption + tabStr + rt;
                                break;
                            }
                            na = clyt.items[na.itemBase.comProperty.nextItemKey];
                        }
                    }
                    // 外部参照
                    if (parent.IsDataSource(DataSource.Link))
                    {
                        // The link parent is compared with key and, if it is not the target,
                        // searched recursively; a parent key that does not resolve adds nothing.
                        LayoutItemBase nt = clyt.items[parent.itemBase.link.parentItemKey];
                        if (nt != null)
                        {
                            if (nt.itemBase.id == key)
                            {
                                mes = parent.itemBase.caption + tabStr + nt.itemBase.caption;
                            }
                            else
                            {
                                string rt = GetChildren(clyt, nt, key);
                                if (rt != "")
                                {
                                    mes = parent.itemBase.caption + tabStr + rt;
                                }
                            }
                        }
                    }
                    // 加减乘除
                    if (parent.IsDataSource(DataSource.Math))
                    {
                        // Both math operands are examined in turn with no early exit, so when both
                        // reach key, the path through the second operand is the one kept in mes.
                        LayoutItemBase na = clyt.items[parent.itemBase.mathPro.firstItemKey];
                        if (na != null)
                        {
                            if (na.itemBase.id == key)
                            {
                                mes = parent.itemBase.caption + tabStr + na.itemBase.caption;
                            }
                            else
                            {
                                string rt = GetChildren(clyt, na, key);
                                if (rt != "")
                                {
                                    mes = parent.itemBase.caption + tabStr + rt;
                                }
                            }
                        }
                        na = clyt.items[parent.itemBase.mathPro.secondItemKey];
                        if (na != null)
                        {
                            if (na.itemBase.id == key)
                            {
                                mes = parent.itemBase.caption + tabStr + na.itemBase.caption;
                            }
                            else
                            {
                                string rt = GetChildren(clyt, na, key);
                                if (rt != "")
                                {
                                    mes = parent.itemBase.caption + tabStr + rt;
                                }
                            }
                        }
                    }
                    // 计算式表达
                    if (parent.IsDataSource(DataSource.Formula))
                    {
                        // The formula text is scanned token by token. An 'I' or 'P' at the start
                        // of an operand is followed by a four-character item key, so a formula
                        // starting I0001 yields the key 0001 and moves i past all five characters.
                        string str = clyt.formulas[parent.itemBase.formulaNo];
                        int i = 0;
                        var newStart = true;
                        while (i < str.Length)
                        {
                            char c = str[i];
                            // Only the first character, or a character right after one of the
                            // separators listed below, is read as a reference prefix; an 'I' or
                            // 'P' anywhere else is treated as an ordinary character.
                            if (newStart && ((c == 'I' || c == 'P')))
                            {
                                newStart = false;
                                // Exactly four characters after the prefix are taken as the key,
                                // so keys are assumed to have a fixed width of four.
                                string ckey = str.Substring(i + 1, 4);
                                i += 5;
                                if (ckey == key)
                                {
                                    // On a direct match the caption comes from clyt.items[key], or
                                    // is empty when no such item exists, so the path then ends in
                                    // the separator.
                                    mes = parent.itemBase.caption + tabStr + (clyt.items[key] == null ? "" : clyt.items[key].itemBase.caption);
                                    break;
                                }
                                else
                                {
                                    LayoutItemBase tItem = clyt.items[ckey];
                                    if (tItem != null)
                                    {
                                        string rt = GetChildren(clyt, tItem, key);
                                        if (rt != "")
                                        {
                                            mes = parent.itemBase.caption + tabStr + rt;
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Any other character clears newStart and advances one position.
                                // Only '=', '>', '<', '&', '|' and character code 29 set newStart
                                // again, so a reference is recognised only directly after one of
                                // them.
                                newStart = false;
                                i += 1;
                                switch (c)
                                {
                                    case '=':
                                    case '>':
                                    case '<':
                                    case '&':
                                    case '|':
                                    case (char)29:
                                        newStart = true;
                                        break;
                                }
                            }
                        }
                    }
                    // 关联猜度
                    TextItem tParent = parent as TextItem;
                    // A TextItem whose linkDateId equals key is reported directly without
                    // recursion; its caption is read through parent.owner.items rather than
                    // clyt.items.
                    if (tParent != null)
                    {
                        if (tParent.item.linkDateId == key)
                        {
                            mes = parent.itemBase.caption + tabStr + parent.owner.items[key].itemBase.caption;
                        }
                    }
                }

                // The price and date relations below are checked only when none of the checks
                // above produced a path.
                if (mes == "")
                {
                    // 检查价格的计算定义
                    if (clyt.items[key] is PriceItem)
                    {
                        // The tax input link is followed only when the target is a PriceItem with
                        // a tax type other than None and the parent is a PriceItem with such a tax
                        // type too; the parent's inputPriceId is then matched or searched
                        // recursively.
                        PriceItem curPriceItem = (PriceItem)clyt.items[key] as PriceItem;
                        if (curPriceItem.item.tax.type != PriceType.None)
                        {
                            if (parent is PriceItem)
                            {
                                PriceItem parentPriceItem = (PriceItem)parent as PriceItem;
                                if (parentPriceItem.item.tax.type != PriceType.None)
                                {
                                    LayoutItemBase j = clyt.items[parentPriceItem.item.tax.inputPriceId];
                                    if (j != null)
                                    {
                                        if (j.itemBase.id == key)
                                        {
                                            mes = parent.itemBase.caption + tabStr + j.itemBase.caption;
                                        }
                                        else
                                        {
                                            string rt = GetChildren(clyt, j, key);
                                            if (rt != "")
                                            {
                                                mes = parent.itemBase.caption + tabStr + rt;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // 检查时间元素动态的计算定义
                    if (clyt.items[key] is DateTimeItem && parent is DateTimeItem)
                    {
                        DateTimeItem parentItem = parent as DateTimeItem;
                        // For DateTimeItem parents of date type, a match is reported when
                        // date.hourItem equals the target's id; this is a direct comparison
                        // without recursion.
                        if (parentItem.item.timeType == TimeType.Date)
                        {
                            if (parentItem.item.date.hourItem == (clyt.items[key] as DateTimeItem).itemBase.id)
                            {
                                mes = parent.itemBase.caption + tabStr + (clyt.items[key] as DateTimeItem).itemBase.caption;
                            }
                        }
                    }
                }
            }
            // An empty string means key cannot be reached from parent through any of the relations
            // checked above.
            return mes;
        }

        /// <summary>
        /// 检查数据
        /// </summary>
        /// <param name="isShowMng"></param>
        /// <returns></returns>
        public bool CheckData(bool isShowMng = true)
        {
            // Validation is left to CheckInput with its second argument set to true; isShowMng is
            // passed through and defaults to true.
            if (!CheckInput(isShowMng, true)) return false;
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        private void SetProperty()
        {
            // Internal shortcut that passes this control as sender and allows the call to be
            // forwarded to ownerCheck at the end.
            SetProperty(this, true);
        }

        /// <summary>
        /// 设置属性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="isCallOSet"></param>
        public void SetProperty(Control sender, bool isCallOSet = true)
        {
            // All steps run inside one try block. An exception leaves item holding whatever
            // assignments were already made, skips the later steps and is only reported to the
            // user.
            try
            {
                // CheckInput runs with false as its first argument, unlike CheckData's default; a
                // form that fails it returns before the item is touched.
                if (!CheckInput(false, true))
                {
                    return;
                }

                // -1 means no source has computed a length, so the length control keeps the user's
                // value. Each source that sets printLen clamps it to the control's Minimum to
                // Maximum range. Later sources override earlier ones: table, then fixed data, then
                // composite, then formula.
                decimal printLen = -1;
                // keepInputId is cleared here and set again only at the end, when
                // keepInputCheckBox is checked.
                item.itemBase.keepInputId = 0;

                #region 加减乘除区域
                // An item without a Math source gets a fresh neoXItemMath, which drops any old
                // operands. Otherwise both operand keys and the operator are read from the combo
                // boxes.
                if (!item.IsDataSource(DataSource.Math))
                {
                    item.itemBase.mathPro = new neoXItemMath();
                }
                else
                {
                    // SelectedIndex is used directly to index Items, so the combo box must have a
                    // selection, and every entry must be an ItemKeyProperty for the cast to
                    // succeed.
                    int index = opItem1ComboBox.SelectedIndex;
                    ItemKeyProperty key = (ItemKeyProperty)opItem1ComboBox.Items[index];
                    item.itemBase.mathPro.firstItemKey = key.Key;

                    // Combo positions 0 to 4 map to Plus, Minus, Multiply, Divide and Mod; any
                    // other index leaves the earlier method in place.
                    switch (opMethodComboBox.SelectedIndex)
                    {
                        case 0:
                            item.itemBase.mathPro.method = MathMethod.Plus;
                            break;
                        case 1:
                            item.itemBase.mathPro.method = MathMethod.Minus;
                            break;
                        case 2:
                            item.itemBase.mathPro.method = MathMethod.Multiply;
                            break;
                        case 3:
                            item.itemBase.mathPro.method = MathMethod.Divide;
                            break;
                        case 4:
                            item.itemBase.mathPro.method = MathMethod.Mod;
                            break;
                    }

                    index = opItem2ComboBox.SelectedIndex;
                    key = (ItemKeyProperty)opItem2ComboBox.Items[index];
                    item.itemBase.mathPro.secondItemKey = key.Key;
                    item.isFixDataLength = fixDataLenCheckBox.Checked;
                }
                #endregion

                #region 外部参照区域
                // As with math, an item without a Link source gets a fresh neoXItemLink; otherwise
                // the parent key and the extraction rule come from the controls.
                if (!item.IsDataSource(DataSource.Link))
                {
                    item.itemBase.link = new neoXItemLink();
                }
                else
                {
                    int index = linkParentComboBox.SelectedIndex;
                    string itemKey = ((ItemKeyProperty)linkParentComboBox.Items[index]).Key;
                    item.itemBase.link.parentItemKey = itemKey;
                    // Left and Right take a start position from linkStartNumericUpDown minus one,
                    // so a displayed 1 is stored as 0. AI takes aiNumericUpDown unchanged. Any
                    // other index does not call SetLinkExt.
                    switch (linkExtComboBox.SelectedIndex)
                    {
                        case 0:
                            item.SetLinkExt(ItemLinkType.Left, (ushort)(linkStartNumericUpDown.Value - 1));
                            break;
                        case 1:
                            item.SetLinkExt(ItemLinkType.Right, (ushort)(linkStartNumericUpDown.Value - 1));
                            break;
                        case 2:
                            item.SetLinkExt(ItemLinkType.AI, (ushort)aiNumericUpDown.Value);
                            break;
                    }
                    // Marks the link parent as having a fixed data length, which changes that
                    // other item, not just this one.
                    item.owner.items[itemKey].isFixDataLength = true;
                }
                #endregion

                // The table is found by comparing each table's caption with the selected combo
                // text. The field number is stored one-based as list index plus one, so the third
                // field in the list gives tableFieldNo 3.
                if (item.IsDataSource(DataSource.Table))
                {
                    // 参照表
                    int tableIndex = tableComboBox.SelectedIndex;
                    int tableFieldIndex = tableFieldComboBox.SelectedIndex;
                    string tableFieldName = tableFieldComboBox.SelectedItem.ToString();

                    Table table = null;

                    foreach (Table t in tmgMng.tables)
                    {
                        if (t.header.caption == tableComboBox.Items[tableIndex].ToString())
                        {
                            table = t;
                            break;
                        }
                    }

                    item.itemBase.tableId = (short)table.header.id;
                    for (int j = 0; j < table.fields.Count; j += 1)
                    {
                        neoXTableField fd = table.fields[j];
                        if (fd.caption == tableFieldName)
                        {
                            item.itemBase.tableFieldNo = (byte)(j + 1);
                            break;
                        }
                    }
                    // dataSource is overwritten with Table alone, which clears any other bits; the
                    // Input bit may then be OR-ed back in, depending on the table kind and on
                    // whether the chosen field is the key.
                    item.itemBase.dataSource = DataSource.Table;
                    // 判断是否多值表
                    if (table.IsMultiTable() || table.IsTaxTable())
                    {
                        // 判断是否key
                        if (item.itemBase.tableFieldNo == table.header.keyFieldIndex)
                        {
                            // On a multi-value or tax table, the key field needs no key item, and
                            // input is allowed only when the table is not temporary.
                            item.itemBase.keyItemIdWhenUseMultiTable = "";
                            // 判断是否临时表
                            if (!table.header.isTempTable)
                            {
                                // 判断是否可以输入
                                item.itemBase.dataSource |= DataSource.Input;
                            }
                        }
                        else
                        {
                            // On a non-key field the key item comes from keyItemComboBox, and
                            // stays empty when nothing is selected or the selection is not an
                            // ItemKeyProperty.
                            item.itemBase.keyItemIdWhenUseMultiTable = "";
                            // 设置多值表对应条件
                            if (keyItemComboBox.SelectedIndex >= 0)
                            {
                                ItemKeyProperty ikp = keyItemComboBox.SelectedItem as ItemKeyProperty;
                                if (ikp != null) item.itemBase.keyItemIdWhenUseMultiTable = ikp.Key;
                            }
                        }
                    }
                    // Store tables follow the same key and non-key rules, except that when
                    // usePrinterStoreCheckBox is checked, input on the key field is not allowed
                    // and no key item is taken for other fields.
                    if (table.IsStoreTable())
                    {
                        // 判断是否key
                        if (item.itemBase.tableFieldNo == table.header.keyFieldIndex)
                        {
                            item.itemBase.keyItemIdWhenUseMultiTable = "";
                            // 判断是否临时表
                            if (!table.header.isTempTable)
                            {
                                if (!usePrinterStoreCheckBox.Checked)
                                {
                                    // 判断是否可以输入
                                    item.itemBase.dataSource |= DataSource.Input;
                                }
                            }
                        }
                        else
                        {
                            item.itemBase.keyItemIdWhenUseMultiTable = "";
                            // 设置多值表对应条件
                            if (usePrinterStoreCheckBox.Checked) { }
                            else
                            {
                                if (keyItemComboBox.SelectedIndex >= 0)
                                {
                                    ItemKeyProperty ikp = keyItemComboBox.SelectedItem as ItemKeyProperty;
                                    if (ikp != null) item.itemBase.keyItemIdWhenUseMultiTable = ikp.Key;
                                }
                            }
                        }
                        // This flag is the negation of the checkbox and is written only for store
                        // tables.
                        item.itemBase.isNotUserPrinterStoreInfo = !usePrinterStoreCheckBox.Checked;
                    }
                    // 判断是否代码表
                    if (table.IsCodeTable())
                    {
                        // Code tables always point at the key field, whatever field was chosen,
                        // allow input and clear the key item. Because this runs after the
                        // store-table step, it wins if a table is of both kinds.
                        item.itemBase.tableFieldNo = table.header.keyFieldIndex;
                        // 判断是否可以输入
                        item.itemBase.dataSource |= DataSource.Input;
                        item.itemBase.keyItemIdWhenUseMultiTable = "";
                    }
                    // 检查项目中的长度设置
                    decimal newSize = table.fields[item.itemBase.tableFieldNo - 1].fieldSize;

                    // The field size is read through the one-based tableFieldNo, hence the minus
                    // one, and then clamped; a size of 40 with a Maximum of 32 becomes 32.
                    if (newSize < dataLengthNumericUpDown.Minimum)
                    {
                        newSize = dataLengthNumericUpDown.Minimum;
                    }
                    if (newSize > dataLengthNumericUpDown.Maximum)
                    {
                        newSize = dataLengthNumericUpDown.Maximum;
                    }
                    printLen = newSize;
                }
                else
                {
                    // Non-table items have both table references reset to 0.
                    item.itemBase.tableFieldNo = 0;
                    item.itemBase.tableId = 0;
                }
                if (item.itemBase.type != ItemType.Time)
                {
                    // itemDs is the data source cached near the end of an earlier run of this
                    // method, so its Fix bit says whether a fixed-data slot was already allocated.
                    // If so, the slot at fixDataNo is overwritten; otherwise AddAFixData creates
                    // one and its number is stored. If Fix was set before but is no longer used,
                    // the old slot is left untouched.
                    if ((itemDs & DataSource.Fix) != 0)
                    {
                        if (!item.IsDataSource(DataSource.Fix)) { }
                        else
                        {
                            item.owner.fixDatas[item.itemBase.fixDataNo] = fixTextBox.Text;
                            // The print length is the length of the fixed text as et.GetLength
                            // measures it, clamped to the control's range.
                            int tpen = et.GetLength(fixTextBox.Text);
                            if (tpen < dataLengthNumericUpDown.Minimum)
                            {
                                tpen = (int)dataLengthNumericUpDown.Minimum;
                            }
                            if (tpen > dataLengthNumericUpDown.Maximum)
                            {
                                tpen = (int)dataLengthNumericUpDown.Maximum;
                            }
                            printLen = tpen;
                        }
                    }
                    else
                    {
                        if (item.IsDataSource(DataSource.Fix))
                        {
                            item.itemBase.fixDataNo = item.owner.AddAFixData(fixTextBox.Text);
                            int tpen = et.GetLength(fixTextBox.Text);
                            if (tpen < dataLengthNumericUpDown.Minimum)
                            {
                                tpen = (int)dataLengthNumericUpDown.Minimum;
                            }
                            if (tpen > dataLengthNumericUpDown.Maximum)
                            {
                                tpen = (int)dataLengthNumericUpDown.Maximum;
                            }
                            printLen = tpen;
                        }
                    }
                }
                else
                {
                    // Time items store a date or time string built from the masked text boxes, or
                    // from a day or hour count when the matching radio button is checked; their
                    // printLen is not derived from this text.
                    string date = "";
                    if (((DateTimeItem)item).item.timeType == TimeType.Date)
                    {
                        if (!fixDayRadioButton.Checked)
                        {
                            // Spaces are removed and the text is split on the first character of
                            // each of the year, month and day resource strings; the three parts
                            // are joined with dots, and blank parts stay empty, so parts 12, 3 and
                            // blank give "12.3.".
                            string[] dates = fixDateMaskedTextBox.Text.Replace(" ", "").Split(new char[] { PartnerRes.DateYear[0], PartnerRes.DateMonth[0], PartnerRes.DateDay[0] });
                            string year = "";
                            string month = "";
                            string day = "";
                            if (dates[0].Trim() != "")
                            {
                                year = dates[0];
                            }
                            else
                            {
                                year = "";
                            }
                            if (dates[1].Trim() != "")
                            {
                                month = dates[1];
                            }
                            else
                            {
                                month = "";
                            }
                            if (dates[2].Trim() != "")
                            {
                                day = dates[2];
                            }
                            else
                            {
                                day = "";
                            }
                            date = year + "." + month + "." + day;
                        }
                        else
                        {
                            // The day count is truncated to an int and stored as plain digits
                            // without dot separators.
                            date = ((int)fixDayNumericUpDown.Value).ToString();
                        }
                    }
                    else
                    {
                        if (!fixHourRadioButton.Checked)
                        {
                            // Same split as for dates, using the hour, minute and second resource
                            // characters and joining with colons, so parts 1, blank and 30 give
                            // "1::30".
                            string[] dates = fixTimeMaskedTextBox.Text.Replace(" ", "").Split(new char[] { PartnerRes.TimeHour[0], PartnerRes.TimeMinute[0], PartnerRes.TimeSecond[0] });
                            string hour = "";
                            string minute = "";
                            string dsecond = "";
                            if (dates[0].Trim() != "")
                            {
                                hour = dates[0];
                            }
                            else
                            {
                                hour = "";
                            }
                            if (dates[1].Trim() != "")
                            {
                                minute = dates[1];
                            }
                            else
                            {
                                minute = "";
                            }
                            if (dates[2].Trim() != "")
                            {
                                dsecond = dates[2];
                            }
                            else
                            {
                                dsecond = "";
                            }
                            date = hour + ":" + minute + ":" + dsecond;
                        }
                        else
                        {
                            date = ((int)fixHourNumericUpDown.Value).ToString();
                        }
                    }
                    // The same allocate-or-overwrite rule as for text items applies, based on the
                    // cached itemDs.
                    if ((itemDs & DataSource.Fix) != 0)
                    {
                        if (!item.IsDataSource(DataSource.Fix)) { }
                        else
                        {
                            item.owner.fixDatas[item.itemBase.fixDataNo] = date;
                        }
                    }
                    else
                    {
                        if (item.IsDataSource(DataSource.Fix))
                        {
                            item.itemBase.fixDataNo = item.owner.AddAFixData(date);
                        }
                    }
                }
                // When isNonplu is false, the old composite chain is taken apart first. Each
                // member not reported by IsNonpluChild gets a fresh comProperty keeping only its
                // firstItemKey, which drops nextItemKey and the fill settings. DateTimeItem
                // members go back to FixLength composite mode.
                if (!isNonplu)
                {
                    // All members are collected before any is reset, because resetting a member
                    // clears the nextItemKey that the walk relies on.
                    List<LayoutItemBase> childs1 = new List<LayoutItemBase>();
                    string key1 = item.itemBase.comProperty.firstItemKey;
                    LayoutItemBase iten = item.owner.items[key1];
                    while (iten != null)
                    {
                        childs1.Add(iten);
                        iten = item.owner.items[iten.itemBase.comProperty.nextItemKey];
                    }
                    foreach (LayoutItemBase i in childs1)
                    {
                        if (item.owner.IsNonpluChild(i)) { } else
                        {
                            neoXItemComposite ctemp = i.itemBase.comProperty.Copy();
                            i.itemBase.comProperty = new neoXItemComposite();
                            i.itemBase.comProperty.firstItemKey = ctemp.firstItemKey;

                            DateTimeItem dateTimeItem = i as DateTimeItem;
                            if (dateTimeItem != null)
                            {
                                dateTimeItem.item.compositeMode = TimeCompositeMode.FixLength;
                            }
                        }
                    }
                    // The item's own chain start and interval are cleared, so an item without a
                    // Composite source ends up with no chain.
                    item.itemBase.comProperty.firstItemKey = "";
                    item.itemBase.comInterval = "";
                }
                // Rebuilds the chain in toList order: the first entry becomes firstItemKey and
                // each member's nextItemKey points to the entry after it, while the last member
                // gets no nextItemKey here. Each member also takes its fill mode, fill char and a
                // fixed data length.
                if (item.IsDataSource(DataSource.Composite) && !isNonplu)
                {
                    // The interval text is converted by GetControlChar before being stored, and
                    // the same converted form is measured for the length below.
                    item.itemBase.comInterval = GetControlChar(comIntervalTextBox.Text);
                    // len adds each member's print length plus one interval between neighbours;
                    // three members of lengths 4, 2 and 6 with a one-character interval give
                    // 4+1+2+1+6 = 14, which is then clamped. DateTimeItem members contribute
                    // SetDateTimePrintLen instead of printLen.
                    int len = 0;
                    if (toList.Count > 0)
                    {
                        for (int i = 0; i < toList.Count; i += 1)
                        {
                            ItemKeyProperty fiku = toList[i];
                            if (i == 0)
                            {
                                item.itemBase.comProperty.firstItemKey = fiku.Key;
                            }
                            LayoutItemBase sec = item.owner.items[fiku.Key];
                            if (sec != null)
                            {
                                sec.itemBase.comProperty.fillMode = fiku.FillMode;
                                sec.itemBase.comProperty.fillChar = fiku.FillChar;
                                sec.isFixDataLength = true;

                                DateTimeItem dateTimeitem = sec as DateTimeItem;
                                if (dateTimeitem != null)
                                {
                                    dateTimeitem.item.compositeMode = fiku.timeComMode;
                                }

                                if (i < toList.Count - 1)
                                {
                                    ItemKeyProperty fiku1 = toList[i + 1];
                                    sec.itemBase.comProperty.nextItemKey = fiku1.Key;
                                }
                            }

                            if (sec is DateTimeItem)
                            {
                                len += SetDateTimePrintLen((DateTimeItem)sec);
                            }
                            else if (sec != null)
                            {
                                len += sec.itemBase.printLen;
                            }

                            if (i < toList.Count - 1)
                            {
                                len += et.GetLength(GetControlChar(comIntervalTextBox.Text));
                            }
                        }
                    }
                    // A sum above Maximum becomes Maximum and one below Minimum becomes Minimum;
                    // an empty toList gives 0, which then becomes Minimum.
                    if (len > dataLengthNumericUpDown.Maximum)
                    {
                        printLen = dataLengthNumericUpDown.Maximum;
                    }
                    else if (len < dataLengthNumericUpDown.Minimum)
                    {
                        printLen = dataLengthNumericUpDown.Minimum;
                    }
                    else
                    {
                        printLen = len;
                    }
                }

                if (item.IsDataSource(DataSource.Formula))
                {
                    // A positive formulaNo means a slot already exists and is overwritten;
                    // otherwise the formula is added and its new number is kept.
                    if (item.itemBase.formulaNo > 0)
                    {
                        item.owner.formulas[item.itemBase.formulaNo] = forMula.formula;
                    }
                    else
                    {
                        item.itemBase.formulaNo = item.owner.AddAFormula(forMula.formula);
                    }
                    // A forMula.printLen of zero or less becomes 1 before clamping. For a
                    // DateTimeItem with isAdjust the result is then forced into 3 to 4, so 10
                    // becomes 4 and 1 becomes 3.
                    int tpen = forMula.printLen;
                    if (tpen <= 0)
                    {
                        tpen = 1;
                    }
                    if (tpen < dataLengthNumericUpDown.Minimum)
                    {
                        tpen = (int)dataLengthNumericUpDown.Minimum;
                    }
                    if (tpen > dataLengthNumericUpDown.Maximum)
                    {
                        tpen = (int)dataLengthNumericUpDown.Maximum;
                    }
                    DateTimeItem dt = item as DateTimeItem;
                    if (dt != null)
                    {
                        if (dt.item.isAdjust)
                        {
                            if (tpen < 3)
                            {
                                tpen = 3;
                            }
                            if (tpen > 4)
                            {
                                tpen = 4;
                            }
                        }
                    }
                    printLen = tpen;
                }
                else
                {
                    // Non-formula items lose their formula number and have isFormulaInput set to
                    // null.
                    item.itemBase.formulaNo = 0;
                    item.isFormulaInput = null;
                }

                // isAutoSet is set to true while the computed length is written into the control,
                // then restored to its earlier value.
                bool ret = isAutoSet;
                isAutoSet = true;
                if (printLen >= 0)
                {
                    dataLengthNumericUpDown.Value = printLen;
                }
                isAutoSet = ret;
                // The control's value is converted to short, and anything that is not positive
                // becomes 1.
                short len1 = (short)dataLengthNumericUpDown.Value;

                if (len1 <= 0)
                {
                    len1 = 1;
                }

                // Input items store len1 as both data and print length, with PriceItem capped at
                // 8. For table sources dataLen is then replaced by the field size, and for code
                // tables printLen takes the size of fields[1], again capped at 8 for prices.
                if (item.IsDataSource(DataSource.Input))
                {
                    if (item is PriceItem)
                    {
                        if (len1 > 8)
                        {
                            len1 = 8;
                        }
                    }
                    item.isFixDataLength = fixDataLenCheckBox.Checked;
                    item.itemBase.dataLen = len1;
                    item.itemBase.printLen = len1;
                    if (item.IsDataSource(DataSource.Table))
                    {
                        // 参照表
                        foreach (Table t in tmgMng.tables)
                        {
                            if (t.header.id == item.itemBase.tableId)
                            {
                                neoXTableField field = t.fields[item.itemBase.tableFieldNo - 1];
                                item.itemBase.dataLen = field.fieldSize;
                                if (t.IsCodeTable())
                                {
                                    item.itemBase.printLen = t.fields[1].fieldSize;
                                    if (item is PriceItem)
                                    {
                                        if (item.itemBase.printLen > 8)
                                        {
                                            item.itemBase.printLen = 8;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Items without input only get a print length; their data length is 0.
                    item.itemBase.printLen = len1;
                    item.itemBase.dataLen = 0;
                }

                // FromPrinter overrides the input case above: dataLen goes back to 0 even when the
                // Input bit is set.
                if (item.IsDataSource(DataSource.FromPrinter))
                {
                    item.itemBase.dataLen = 0;
                    item.itemBase.printLen = len1;
                }

                // inputProperty is rebuilt from scratch on each call, so unchecked boxes clear
                // their flags.
                item.itemBase.inputProperty = InputProperty.None;

                if (changeAfterClearCheckBox.Checked)
                {
                    // ClearForModify follows its checkbox whatever the source; the other flags are
                    // set only when IsDataSourceInput is true.
                    item.itemBase.inputProperty |= InputProperty.ClearForModify;
                }

                if (item.IsDataSourceInput())
                {
                    if (mustInputCheckBox.Checked)
                    {
                        item.itemBase.inputProperty |= InputProperty.MustInput;
                    }
                    if (mustFullCheckBox.Checked)
                    {
                        item.itemBase.inputProperty |= InputProperty.MustFull;
                    }
                    if (notZeroCheckBox.Checked)
                    {
                        item.itemBase.inputProperty |= InputProperty.ZeroDisable;
                    }
                    if (fullAutoEndCheckBox.Checked)
                    {
                        item.itemBase.inputProperty |= InputProperty.ExitWhenFull;
                    }
                    if (allowScannerCheckBox.Checked)
                    {
                        item.itemBase.inputProperty |= InputProperty.ScannerEnable;
                    }
                    if (scanOnlyCheckBox.Checked)
                    {
                        item.itemBase.inputProperty |= InputProperty.ScanerOnly;
                    }
                    if (autoChangeCheckBox.Checked)
                    {
                        item.itemBase.inputProperty |= InputProperty.ModifyWhenCall;
                    }
                    if (keyChangeCheckBox.Checked)
                    {
                        item.itemBase.inputProperty |= InputProperty.ModifyByKey;
                    }
                    if (changeSavedCheckBox.Checked)
                    {
                        item.itemBase.inputProperty |= InputProperty.SaveModify;
                    }
                }

                // 编辑计算
                if (!DoOkExt())
                {
                    // If DoOkExt fails, the method returns after the item has already been changed
                    // above, but before itemDs, itemDsEx, extendFlag and keepInputId are updated
                    // and before ownerCheck is called.
                    return;
                }
                // 更新检查数据源集合
                itemDs = item.itemBase.dataSource;
                // These cached values are what the Fix-bit test earlier in this method reads on
                // the next call.
                itemDsEx = item.itemBase.extendDataSource;
                extendFlag = item.itemBase.extendFlag;

                // When neither ModifyByKey nor ModifyWhenCall is set, both formula temp-input
                // settings are zeroed.
                if ((item.itemBase.inputProperty & InputProperty.ModifyByKey) == 0 && (item.itemBase.inputProperty & InputProperty.ModifyWhenCall) == 0)
                {
                    // 清空更改控制条件
                    item.itemBase.formulaTempInputData = 0;
                    item.itemBase.formulaTempInputSave = 0;
                }
                // Items without input also lose their formulaCheckInput setting.
                if (!item.IsDataSource(DataSource.Input))
                {
                    item.itemBase.formulaCheckInput = 0;
                }
                if (keepInputCheckBox.Checked)
                {
                    // The keep-input id is taken at the selected combo index, from the table input
                    // list for none or master layouts and from the full inputList otherwise, so
                    // the combo box must have been filled from the matching list.
                    if (item.owner.owner.IsNoneLayout() || item.owner.owner.IsMasterLayout())
                    {
                        List<KeepInput> keepList = item.owner.owner.owner.owner.keepInputManager.GetTableInputs();
                        item.itemBase.keepInputId = keepList[keepInputComboBox.SelectedIndex].input.id;
                    }
                    else
                    {
                        item.itemBase.keepInputId = item.owner.owner.owner.owner.keepInputManager.inputList[keepInputComboBox.SelectedIndex].input.id;
                    }
                }
                if (ownerCheck != null)
                {
                    // ownerCheck receives the same call with isCallOSet false, which stops it from
                    // calling back. resetTabPage is false during that call and is set to true
                    // afterwards rather than restored.
                    if (isCallOSet)
                    {
                        resetTabPage = false;
                        ownerCheck.SetProperty(this, false);
                        resetTabPage = true;
                    }
                }
            }
            catch (Exception ex)
            {
                IWin32Window win;
                // The error dialog is owned by the main form when isLockProperty is set, and by
                // the layout control's propertyForm otherwise.
                if (MainUISetting.isLockProperty) win = MainFormNeoX.GetForm(); else win = MainFormNeoX.GetForm().GetLayoutControl().propertyForm;
                MessageBox.Show(win, ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
