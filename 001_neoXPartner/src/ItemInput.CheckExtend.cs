/*
 * Validates and saves how a layout item's default value, or the data it takes from an extended
 * table, is sourced: fixed text or date/time, a table field, a formula, a link to part of another
 * item, a composite of several items, or arithmetic on two items. CheckExtentAndDefault reads the
 * radio buttons and combo boxes and checks lengths, formats and selections against the item's
 * allowed length. It also checks for circular references among the items a source uses, and with
 * isShowMsg false it fails without showing any message box. DoOkExt then writes the chosen
 * settings into item.itemBase and into the owner's shared fix-data, formula and item collections.
 * Each pair of input_default… and table_extend… radio buttons is read as one flag, so both modes
 * share the same source logic. The remaining members size and restyle controls and set a few radio
 * buttons and panels from outside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Linq.Expressions;
using System.Xml.XPath;

namespace neoXPartner
{
    public partial class ItemInput : UserControl, ICheckPropertyData, IUIAppColorSet
    {
        /// <summary>
        /// Writes the default or extended-table settings from the controls into item.itemBase and
        /// into the owner's shared collections, returning true on success. It reads combo box
        /// selections without checking them, so it relies on CheckExtentAndDefault having passed
        /// first. Any exception is caught and turned into false, and fields written before the
        /// exception keep their new values.
        /// </summary>
        private bool DoOkExt()
        {
            try
            {
                // The extended-source fields are cleared first, so a source chosen earlier leaves
                // no table id, field number or length behind when another source is saved now.
                item.itemBase.extendTableField = 0;
                item.itemBase.extendTableId = 0;
                item.itemBase.extendDataSource = DataSource.None;
                item.itemBase.exDataLen = 0;
                // When the item is in neither default mode nor extended-table mode, there is
                // nothing to save: the flag is cleared and the save counts as a success.
                if (!IsDefault() && !IsExtendTable())
                {
                    item.itemBase.extendFlag = 0;
                    return true;
                }

                // Each flag joins the default-mode button and the extended-table button of the
                // same kind, because the source blocks below serve both modes.
                bool isFix = input_defaultFixRadioButton.Checked || table_extendFixRadioButton.Checked;
                bool isTable = input_defaultTableRadioButton.Checked || table_extendTableRadioButton.Checked;
                bool isFormula = input_defaultFormulaRadioButton.Checked || table_extendFormulaRadioButton.Checked;
                bool isLink = input_defaultLinkRadioButton.Checked || table_extendLinkRadioButton.Checked;
                bool isComp = input_defaultComRadioButton.Checked || table_extendComRadioButton.Checked;
                bool isMath = input_defaultMathRadioButton.Checked || table_extendMathRadioButton.Checked;

                // A mode is active but no source is picked, so the flag is cleared and the save is
                // refused.
                if (!isFix && !isTable && !isFormula && !isLink && !isComp && !isMath)
                {
                    item.itemBase.extendFlag = 0;
                    return false;
                }

                // extendFlag is 2 for default mode and 1 for extended-table mode. If both checks
                // held, the later assignment of 1 would be the one kept.
                if (IsDefault())
                {
                    item.itemBase.extendFlag = 2;
                }
                if (IsExtendTable())
                {
                    item.itemBase.extendFlag = 1;
                    // In extended-table mode the item's own source is fixed to Table with dataLen
                    // 0, while the value it pulls is described by the extend fields below.
                    item.itemBase.dataSource = DataSource.Table;
                    item.itemBase.dataLen = 0;
                }

                // Each source block sets extendDataSource, so if more than one flag were true the
                // last block that runs (formula, then composite, fix, table, link, math in
                // reverse) decides the stored source.
                if (isMath)
                {
                    item.itemBase.extendDataSource = DataSource.Math;

                    // The operand combo boxes hold ItemKeyProperty objects, so the selected entry
                    // is cast back to get the item key.
                    int k = opItem1ComboBox.SelectedIndex;
                    ItemKeyProperty itemKeyProperty = (ItemKeyProperty)opItem1ComboBox.Items[k];
                    item.itemBase.mathPro.firstItemKey = itemKeyProperty.Key;
                    
                    // The operator combo's index order must match the cases: plus, minus,
                    // multiply, divide, remainder. An index outside 0 to 4 leaves the previous
                    // method in place.
                    switch (opMethodComboBox.SelectedIndex)
                    {
                        case 0: //＋
                            item.itemBase.mathPro.method = MathMethod.Plus;
                            break;
                        case 1: //ー
                            item.itemBase.mathPro.method = MathMethod.Minus;
                            break;
                        case 2: //×
                            item.itemBase.mathPro.method = MathMethod.Multiply;
                            break;
                        case 3: //÷
                            item.itemBase.mathPro.method = MathMethod.Divide;
                            break;
                        case 4: //余り
                            item.itemBase.mathPro.method = MathMethod.Mod;
                            break;
                    }

                    k = opItem2ComboBox.SelectedIndex;
                    itemKeyProperty = (ItemKeyProperty)opItem2ComboBox.Items[k];
                    item.itemBase.mathPro.secondItemKey = itemKeyProperty.Key;

                    // The numeric box value is cast straight to byte, so the box's range is what
                    // keeps it within 0 to 255.
                    item.itemBase.mathPro.digitCount = (byte)digitCountNumericUpDown.Value;

                    // The rounding combo's index order is truncate, round up, round half up. Any
                    // other index leaves the previous treatment unchanged.
                    switch (decimalTreamentComboBox.SelectedIndex)
                    {
                        case 0: //切捨て
                            item.itemBase.mathPro.decimalTreament = DecimalTreament.Strip;
                            break;
                        case 1: //切上げ
                            item.itemBase.mathPro.decimalTreament = DecimalTreament.Carry;
                            break;
                        case 2: //四捨五入
                            item.itemBase.mathPro.decimalTreament = DecimalTreament.Round;
                            break;
                    }
                }
                // A link takes part of the parent item's data: the parent key, which side or mode
                // to count from, a start offset and a length.
                if (isLink)
                {
                    item.itemBase.extendDataSource = DataSource.Link;

                    int k = linkParentComboBox.SelectedIndex;
                    string key = ((ItemKeyProperty)linkParentComboBox.Items[k]).Key;
                    item.itemBase.link.parentItemKey = key;

                    switch (linkExtComboBox.SelectedIndex)
                    {
                        case 0: //左
                            // The start box is 1-based and the stored offset is 0-based. For
                            // example, a start of 3 is stored as offset 2.
                            item.SetLinkExt(ItemLinkType.Left, (ushort)(linkStartNumericUpDown.Value - 1));
                            break;
                        case 1: //右
                            item.SetLinkExt(ItemLinkType.Right, (ushort)(linkStartNumericUpDown.Value - 1));
                            break;
                        case 2: //AI
                            // AI mode takes its offset from aiNumericUpDown instead of the link
                            // start box, with the same minus-one conversion.
                            item.SetLinkExt(ItemLinkType.AI, (ushort)(aiNumericUpDown.Value - 1));
                            break;
                    }
                    // The parent item is marked as fixed-length. A key with no item in the owner's
                    // collection would throw here and end the save with false.
                    item.owner.items[key].isFixDataLength = true;
                    // The link length goes through int before it is narrowed to short, because
                    // NumericUpDown.Value is a decimal.
                    item.itemBase.exDataLen = (short)(int)linkDataLenNumericUpDown.Value;
                }
                // The extended table is found by matching its caption against the text of the
                // selected combo entry, and the first match wins.
                if (isTable)
                {
                    item.itemBase.extendDataSource = DataSource.Table;

                    int i = extendTableComboBox.SelectedIndex;
                    int j = extendTableFieldComboBox.SelectedIndex;
                    string extendTableFieldName = extendTableFieldComboBox.SelectedItem.ToString();

                    Table extendTable = null;
                    foreach (Table t in this.tmgMng.tables)
                    {
                        if (t.header.caption == extendTableComboBox.Items[i].ToString())
                        {
                            extendTable = t;
                            break;
                        }
                    }
                    // If no table caption matched, extendTable is null, this line throws, and the
                    // catch returns false.
                    item.itemBase.extendTableId = (short)extendTable.header.id;

                    // extendTableField is stored 1-based: the first field is stored as 1, and 0
                    // stays meaning "no field" after the reset at the top.
                    for (int k = 0; k < extendTable.fields.Count; k++)
                    {
                        neoXTableField tf = extendTable.fields[k];
                        if (tf.caption == extendTableFieldName)
                        {
                            item.itemBase.extendTableField = (byte)(k + 1);
                            break;
                        }
                    }
                    
                    // keyFieldIndex is also 1-based (CheckExtentAndDefault reads
                    // fields[keyFieldIndex - 1]), so this compares like with like. Picking the key
                    // field itself needs no relative key item.
                    if (item.itemBase.extendTableField == extendTable.header.keyFieldIndex)
                    {
                        item.itemBase.keyItemIdWhenUseMultiTable = "";
                    }
                    else
                    {
                        // The relative key starts empty and is filled only when a key item is
                        // selected. For a store table with the printer-store box checked, it stays
                        // empty.
                        item.itemBase.keyItemIdWhenUseMultiTable = "";

                        if (extendTable.IsStoreTable())
                        {
                            //プリンタ種別に紐づく
                            if (extendUsePrinterStoreCheckBox.Checked)
                            {
                            }
                            else
                            {
                                if (extendKeyComboBox.SelectedIndex >= 0)
                                {
                                    ItemKeyProperty selectedItemKeyProperty = extendKeyComboBox.SelectedItem as ItemKeyProperty;
                                    if (selectedItemKeyProperty != null)
                                    {
                                        item.itemBase.keyItemIdWhenUseMultiTable = selectedItemKeyProperty.Key;//選択した相対項目のキー
                                    }
                                }
                            }
                        }
                        else {
                            if (extendKeyComboBox.SelectedIndex >= 0)
                            {
                                ItemKeyProperty selectedItemKeyProperty = extendKeyComboBox.SelectedItem as ItemKeyProperty;
                                if (selectedItemKeyProperty != null)
                                {
                                    item.itemBase.keyItemIdWhenUseMultiTable = selectedItemKeyProperty.Key;//選択した相対項目のキー
                                }
                            }
                        }
                    }
                    // The printer-store flag is written only for store tables, and it is stored
                    // inverted from the check box.
                    if (extendTable.IsStoreTable()) {
                        item.itemBase.isNotUserPrinterStoreInfo = !extendUsePrinterStoreCheckBox.Checked;
                    }
                }

                if (isFix)
                {
                    // Items other than Time type take their fixed value from the plain text box.
                    // Time items build it from the date or time controls instead.
                    if (item.itemBase.type != ItemType.Time)
                    {
                        // When extendFlag is 0 or itemDsEx is not Fix, a new fix-data entry is
                        // added and its number is kept in fixDataNo. Otherwise the existing entry
                        // at fixDataNo is overwritten, so the numbering of the other entries is
                        // kept.
                        item.itemBase.extendDataSource = DataSource.Fix;

                        //固定データを追加
                        if (extendFlag == 0 || itemDsEx != DataSource.Fix)
                        {
                            //新規追加する時、
                            item.itemBase.fixDataNo = item.owner.AddAFixData(fixTextBox.Text);
                        }
                        else
                        {
                            //修正する時、
                            item.owner.fixDatas[item.itemBase.fixDataNo] = fixTextBox.Text;
                        }
                    }
                    else
                    {
                        string timeText = "";
                        // Time-type items are handled as DateTimeItem here, and timeType chooses
                        // between the date controls and the time controls.
                        if (((DateTimeItem)item).item.timeType == TimeType.Date)
                        {
                            // When the day radio button is not checked, the masked date text is
                            // split on the first character of each localized year, month and day
                            // label. Spaces are removed first so padding does not end up in the
                            // parts.
                            if (!this.fixDayRadioButton.Checked)
                            {
                                // The split must yield at least three parts, because indexes 0 to
                                // 2 are read below.
                                string[] ss = this.fixDateMaskedTextBox.Text.Replace(" ", "").Split(new char[] { PartnerRes.DateYear[0], PartnerRes.DateMonth[0], PartnerRes.DateDay[0] });
                                string ys = "";
                                string mon = "";
                                string day = "";
                                if (ss[0].Trim() != "")
                                {
                                    ys = ss[0];
                                }
                                else
                                {
                                    ys = "";
                                }
                                if (ss[1].Trim() != "")
                                {
                                    mon = ss[1];
                                }
                                else
                                {
                                    mon = "";
                                }
                                if (ss[2].Trim() != "")
                                {
                                    day = ss[2];
                                }
                                else
                                {
                                    day = "";
                                }
                                // The stored text is always three dot-separated parts, and empty
                                // parts stay empty. For example, only a day of 5 gives "..5".
                                timeText = ys + "."+mon + "." + day;
                            }
                            else {
                                // In day-count mode the stored fixed text is just the whole number
                                // from the spin box.
                                timeText = ((int)fixDayNumericUpDown.Value).ToString();
                            }                           
                        }
                        else
                        {
                            // Same as the date branch, but split on the first characters of the
                            // localized hour, minute and second labels.
                            if (!this.fixHourRadioButton.Checked)
                            {
                                string[] ss = this.fixTimeMaskedTextBox.Text.Replace(" ", "").Split(new char[] { PartnerRes.TimeHour[0], PartnerRes.TimeMinute[0], PartnerRes.TimeSecond[0] });
                                string h = "";
                                string m = "";
                                string s = "";
                                if (ss[0].Trim() != "")
                                {
                                    h = ss[0];
                                }
                                else
                                {
                                    h = "";
                                }
                                if (ss[1].Trim() != "")
                                {
                                    m = ss[1];
                                }
                                else
                                {
                                    m = "";
                                }
                                if (ss[2].Trim() != "")
                                {
                                    s = ss[2];
                                }
                                else
                                {
                                    s = "";
                                }
                                // The parts are joined with colons. For example, hour 9, empty
                                // minute and second 30 give "9::30".
                                timeText = h + ":" + m + ":" + s;
                            }
                            else
                            {
                                // In hour-count mode the stored text is just the whole number from
                                // the hour spin box.
                                timeText = ((int)fixHourNumericUpDown.Value).ToString();
                            }
                        }

                        // This repeats the add-or-overwrite rule of the non-time branch, using the
                        // built date or time text.
                        item.itemBase.extendDataSource = DataSource.Fix;

                        //固定データを追加
                        if (extendFlag == 0 || itemDsEx != DataSource.Fix)
                        {
                            //新規追加する時、
                            item.itemBase.fixDataNo = item.owner.AddAFixData(
                                timeText
                            );
                        }
                        else
                        {
                            //修正する時、
                            item.owner.fixDatas[item.itemBase.fixDataNo] = timeText;
                        }
                    }
                }

                //クリアしていない複合設定が存在しているならば、クリア
                LayoutItemBaseCollection items = item.owner.items;
                // The old composite chain is walked from firstItemKey through each nextItemKey
                // until a lookup gives null. It is gathered into a list before any reset, because
                // resetting replaces the comProperty whose nextItemKey the walk follows.
                List<LayoutItemBase> itemList = new List<LayoutItemBase>();
                string itemkey_temp = item.itemBase.comProperty.firstItemKey;
                LayoutItemBase nextItem = items[itemkey_temp];
                while (nextItem != null)
                {
                    itemList.Add(nextItem);
                    nextItem = items[nextItem.itemBase.comProperty.nextItemKey];
                }
                // Each member of the old chain gets a fresh composite property that keeps only its
                // own firstItemKey, and date/time members go back to fixed-length composite mode.
                // Items that IsNonpluChild reports are left as they are.
                foreach (LayoutItemBase itemBase in itemList) {
                    if (itemBase.owner.IsNonpluChild(itemBase))
                    {
                    }
                    else {
                        neoXItemComposite comCopy = itemBase.itemBase.comProperty.Copy();
                        itemBase.itemBase.comProperty = new neoXItemComposite();
                        itemBase.itemBase.comProperty.firstItemKey = comCopy.firstItemKey;

                        if (itemBase is DateTimeItem) {
                            ((DateTimeItem)itemBase).item.compositeMode = TimeCompositeMode.FixLength;
                        }
                        
                    }
                }
                // The chain head is cleared even when composite is not chosen, so switching away
                // from composite drops the old chain.
                item.itemBase.comProperty.firstItemKey = "";

                // The composite chain is rebuilt in toList order. For example, [A, B, C] gives
                // firstItemKey A, A.next B and B.next C, and C keeps the empty next key from the
                // reset.
                if (isComp)
                {
                    item.itemBase.extendDataSource = DataSource.Composite;

                    // The separator text goes through GetControlChar before it is stored. The same
                    // conversion is used when CheckExtentAndDefault adds up the composite length.
                    item.itemBase.comInterval = GetControlChar(comIntervalTextBox.Text);
                    if (toList.Count > 0)
                    {
                        for (int i = 0; i < toList.Count; i++)
                        {
                            ItemKeyProperty it = toList[i];
                            if (i == 0)
                            {
                                item.itemBase.comProperty.firstItemKey = it.Key;
                            }

                            // A key with no item is skipped, but the previous item's nextItemKey
                            // still points to it.
                            LayoutItemBase ipa = item.owner.items[it.Key];
                            if (ipa != null)
                            {
                                ipa.itemBase.comProperty.fillMode = it.FillMode;
                                ipa.itemBase.comProperty.fillChar = it.FillChar;
                                ipa.isFixDataLength = true;
                                if (ipa is DateTimeItem)
                                {
                                    ((DateTimeItem)ipa).item.compositeMode = it.timeComMode;
                                }
                                if (i < toList.Count - 1)
                                {
                                    ItemKeyProperty itn = toList[i + 1];
                                    ipa.itemBase.comProperty.nextItemKey = itn.Key;
                                }
                            }
                        }
                    }
                }

                // A formulaNo above 0 means the item already owns a slot in owner.formulas, which
                // is overwritten in place. Otherwise AddAFormula adds the text and returns the new
                // number.
                if (isFormula)
                {
                    item.itemBase.extendDataSource = DataSource.Formula;

                    if (item.itemBase.formulaNo > 0)
                    {
                        item.owner.formulas[item.itemBase.formulaNo] = forMula.formula;
                    }
                    else
                    {
                        item.itemBase.formulaNo = item.owner.AddAFormula(forMula.formula);
                    }
                }
                else
                {
                    // Any other source sets formulaNo back to 0, so a later formula save adds a
                    // new slot.
                    item.itemBase.formulaNo = 0;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 項目の拡張設定、デフォルトのチェック
        /// </summary>
        private bool CheckExtentAndDefault(bool checkFixData, bool isShowMsg)
        {
            // Validates the current source settings without changing the layout, except for the
            // extendFlag reset just below and the composite fill settings noted in the existing
            // comment. checkFixData turns the plain fixed-text checks on or off, and isShowMsg
            // turns the message boxes on or off. Outside default and extended-table modes there is
            // nothing to check.
            if (!IsDefault() && !IsExtendTable())
            {
                return true;
            }
            bool isFix = input_defaultFixRadioButton.Checked || table_extendFixRadioButton.Checked;
            bool isTable = input_defaultTableRadioButton.Checked || table_extendTableRadioButton.Checked;
            bool isFormula = input_defaultFormulaRadioButton.Checked || table_extendFormulaRadioButton.Checked;
            bool isLink = input_defaultLinkRadioButton.Checked || table_extendLinkRadioButton.Checked;
            bool isComp = input_defaultComRadioButton.Checked || table_extendComRadioButton.Checked;
            bool isMath = input_defaultMathRadioButton.Checked || table_extendMathRadioButton.Checked;

            // With no source picked, extendFlag is cleared but checking goes on, and the method
            // can still return true.
            if (!isFix && !isTable && !isFormula && !isLink && !isComp && !isMath)
            {
                item.itemBase.extendFlag = 0;
            }
            // maxLen is the longest value the item can take. In input mode it is the data length
            // box. In table mode it is the selected field's size, or the key field's size for code
            // tables. A date/time item with input data uses the length returned by its format
            // check instead.
            int maxLen = 0;
            Table selectTable = null;
            if (inputRadioButton.Checked)
            {
                maxLen = (int)dataLengthNumericUpDown.Value;
            }
            if (tableRadioButton.Checked)
            {
                //テーブル名
                foreach (Table tabd in this.tmgMng.tables)
                {
                    if (tabd.header.caption == tableComboBox.Items[tableComboBox.SelectedIndex].ToString())
                    {
                        selectTable = tabd;
                    }
                }
                // If no table matches, the method returns true right away and skips every source
                // check below.
                if (selectTable == null)
                {
                    return true;
                }
                //テーブル項目
                string tableFieldName = tableFieldComboBox.Items[tableFieldComboBox.SelectedIndex].ToString();
                neoXTableField selectedTableField = null;
                foreach (neoXTableField tf in selectTable.fields)
                {
                    if (tf.caption == tableFieldName)
                    {
                        selectedTableField = tf;
                        break;
                    }
                }
                maxLen = selectedTableField.fieldSize;

                if (selectTable.IsCodeTable())
                {
                    // keyFieldIndex is 1-based. For example, a keyFieldIndex of 1 reads fields[0].
                    maxLen = selectTable.fields[selectTable.header.keyFieldIndex - 1].fieldSize;
                }
            }
            if (item is DateTimeItem)
            {
                DateTimeItem it = ((DateTimeItem)item);

                if (it.item.isInputDateTimeData)
                {
                    if (it.item.timeType == TimeType.Date)
                    {
                        maxLen = it.CheckDateInputFormat();
                    }
                    else
                    {
                        maxLen = it.CheckTimeInputFormat();
                    }
                }
            }

            if (isFix)
            {
                if (item.itemBase.type != ItemType.Time)
                {
                    if (checkFixData)
                    {
                        // Fixed text must not be empty, and its et.GetLength result must not
                        // exceed maxLen.
                        if (fixTextBox.Text == "")
                        {
                            if (isShowMsg)
                            {
                                MessageBox.Show(MessageRes.ItemSetFixNotEmpty, PartnerRes.MessageBoxError,
                                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            return false;
                        }

                        if (maxLen < et.GetLength(fixTextBox.Text))
                        {
                            ShowDefaultOrExtendLengthError(isShowMsg);
                            return false;
                        }
                    }
                }
                else
                {
                    DateTimeItem dt = (DateTimeItem)item;
                    if (dt.item.timeType == TimeType.Date)
                    {
                        if (!this.fixDayRadioButton.Checked)
                        {
                            // Unlike the save, the spaces are not stripped here. int.TryParse with
                            // default styles accepts leading and trailing spaces, so padded parts
                            // still parse.
                            string[] ss = this.fixDateMaskedTextBox.Text.Split(new char[] { PartnerRes.DateYear[0], PartnerRes.DateMonth[0], PartnerRes.DateDay[0] });
                            int y = 0;
                            int mon = 0;
                            int day = 0;
                            //年
                            if (ss[0].Trim() != "")
                            {
                                // The year must be a number from 2000 to 2099. For example, 1999,
                                // 2100 and non-numeric text are all rejected. An empty year is let
                                // through as 0 and left to CheckDate.
                                if (!(int.TryParse(ss[0], out y) && y >= 2000) || y > 2099)
                                {

                                    if (isShowMsg)
                                    {
                                        MessageBox.Show(MessageRes.ItemDateFixDataError, PartnerRes.MessageBoxError,
                                                      MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    return false;
                                }
                            }
                            else
                            {
                            }
                            //月
                            if (ss[1].Trim() != "")
                            {
                                // Month and day only need to parse as integers here. Their ranges
                                // are judged by CheckDate together with the year.
                                if (!int.TryParse(ss[1], out mon))
                                {
                                    if (isShowMsg)
                                    {
                                        MessageBox.Show(MessageRes.ItemDateFixDataError, PartnerRes.MessageBoxError,
                                                      MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    return false;
                                }
                            }
                            else
                            {
                            }
                            //日
                            if (ss[2].Trim() != "")
                            {
                                if (!int.TryParse(ss[2], out day))
                                {
                                    if (isShowMsg)
                                    {
                                        MessageBox.Show(MessageRes.ItemDateFixDataError, PartnerRes.MessageBoxError,
                                                      MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    return false;
                                }
                            }
                            else
                            {
                            }

                            if (!dt.CheckDate(y, mon, day))
                            {
                                if (isShowMsg)
                                {
                                    MessageBox.Show(MessageRes.ItemDateFixDataError, PartnerRes.MessageBoxError,
                                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                return false;
                            }
                        }
                    }
                    else
                    {
                        if (!this.fixHourRadioButton.Checked)
                        {
                            // Time parts are parsed the same way as the date parts: empty parts
                            // stay 0, and CheckTime judges the ranges.
                            string[] ss = this.fixTimeMaskedTextBox.Text.Split(new char[] { PartnerRes.TimeHour[0], PartnerRes.TimeMinute[0], PartnerRes.TimeSecond[0] });
                            int h = 0;
                            int m = 0;
                            int s = 0;
                            if (ss[0].Trim() != "")
                            {
                                if (!int.TryParse(ss[0], out h))
                                {
                                    if (isShowMsg)
                                    {
                                        MessageBox.Show(MessageRes.ItemTimeFixDataError, PartnerRes.MessageBoxError,
                                                      MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    return false;
                                }
                            }
                            else
                            {
                            }
                            if (ss[1].Trim() != "")
                            {
                                if (!int.TryParse(ss[1], out m))
                                {
                                    if (isShowMsg)
                                    {
                                        MessageBox.Show(MessageRes.ItemTimeFixDataError, PartnerRes.MessageBoxError,
                                                      MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    return false;
                                }
                            }
                            else
                            {
                            }
                            if (ss[2].Trim() != "")
                            {
                                if (!int.TryParse(ss[2], out s))
                                {
                                    if (isShowMsg)
                                    {
                                        MessageBox.Show(MessageRes.ItemTimeFixDataError, PartnerRes.MessageBoxError,
                                                      MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    return false;
                                }
                            }
                            else
                            {
                            }
                            if (!dt.CheckTime(h, m, s))
                            {
                                if (isShowMsg)
                                {
                                    MessageBox.Show(MessageRes.ItemTimeFixDataError, PartnerRes.MessageBoxError,
                                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                return false;
                            }
                        }
                    }
                }
            }

            // childIdList gathers the keys of every item the chosen source reads from, for the
            // circular-reference check at the end.
            List<string> childIdList = new List<string>();
            if (isFormula)
            {
                // The formula's own message setting is replaced for the DoOk call and restored on
                // both the failure and the success path, so this check does not change how the
                // formula control reports errors later.
                bool showMsg = forMula.ShowErrorMsg;
                forMula.ShowErrorMsg = isShowMsg;
                if (!forMula.DoOk(true))
                {
                    forMula.ShowErrorMsg = showMsg;
                    return false;
                }
                forMula.ShowErrorMsg = showMsg;

                string fom_t = forMula.formula;
                int index_t = 0;
                bool isLop = true;
                while (index_t < fom_t.Length)
                {
                    char cr = fom_t[index_t];
                    if (isLop && (cr == 'I' || cr == 'P'))
                    {
                        isLop = false;
                        string keycode = fom_t.Substring(index_t + 1, 4);
                        index_t = index_t + 5;
                        LayoutItemBase childItem = item.owner.items[keycode];
                        // Only keys of items in the owner's collection are kept, each once.
                        if (childItem != null)
                        {
                            if (!childIdList.Contains(keycode))
                            {
                                childIdList.Add(keycode);
                            }
                        }
                    }
                    else
                    {
                        isLop = false;
                        index_t++;
                        switch (cr)
                        {
                            case '=':
                            case '>':
                            case '<':
                            case '&':
                            case '|':
                            case '\u001d':
                                {
                                    isLop = true;
                                    break;
                                }
                        }
                    }
                }

                // The formula's print length must fit in maxLen, unless the formula control has
                // IsNotCheckUserdefine set.
                int maxLen_t = forMula.printLen;
                if (!forMula.IsNotCheckUserdefine) {
                    if (maxLen_t > maxLen)
                    {
                        ShowDefaultOrExtendLengthError(isShowMsg);
                        return false;
                    }
                }
            }
            if (isLink)
            {
                if (linkParentComboBox.SelectedIndex < 0)
                {
                    if (isShowMsg)
                    {
                        MessageBox.Show(MessageRes.ItemSetLinkParentError, PartnerRes.MessageBoxError,
                                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }
                ItemKeyProperty itemKeyProperty = (ItemKeyProperty)linkParentComboBox.Items[linkParentComboBox.SelectedIndex];
                LayoutItemBase itemTar = item.owner.items[itemKeyProperty.Key];
                if (itemTar != null)
                {
                    // The parent's usable length is its dataLen, or its printLen when dataLen is
                    // 0. For date/time parents, adjust mode uses the link length box, and
                    // input-data mode uses the input format's length, which wins when both apply.
                    int len_t = itemTar.itemBase.dataLen == 0 ? itemTar.itemBase.printLen : itemTar.itemBase.dataLen;
                    if (itemTar is DateTimeItem)
                    {
                        DateTimeItem it = itemTar as DateTimeItem;
                        if (it.item.isAdjust)
                        {
                            len_t = (int)linkDataLenNumericUpDown.Value;
                        }
                        if (it.item.isInputDateTimeData)
                        {
                            if (it.item.timeType == TimeType.Date)
                            {
                                len_t = it.item.date.inputFormat.Length;
                            }
                            else
                            {
                                len_t = it.item.hour.inputFormat.Length;
                            }
                        }
                    }
                    int linkStart = (int)linkStartNumericUpDown.Value;
                    // The 1-based start must lie within the parent. For example, with a length of
                    // 10, a start of 11 is rejected.
                    if (linkStart > len_t)
                    {
                        if (isShowMsg)
                        {
                            MessageBox.Show(MessageRes.ItemSetLinkOffsetError, PartnerRes.MessageBoxError,
                                         MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return false;
                    }
                    int linkLen = (int)linkDataLenNumericUpDown.Value;
                    // The link must end inside the parent: start + length - 1 must not exceed the
                    // parent length. For example, length 10, start 8 and link length 4 reach 11
                    // and are rejected, while link length 3 is accepted. HRI text items skip this
                    // check.
                    if (!(item is TextItem && ((TextItem)item).item.isHri)) {
                        if (linkStart + linkLen - 1 > len_t)
                        {
                            if (isShowMsg)
                            {
                                MessageBox.Show(MessageRes.LinkLengthError, PartnerRes.MessageBoxError,
                                             MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            return false;
                        }
                    }

                    // The linked length must also fit the item's own maxLen.
                    if (linkLen > maxLen)
                    {
                        ShowDefaultOrExtendLengthError(isShowMsg);
                        return false;
                    }
                }
                // The parent key is recorded even when no item has that key.
                childIdList.Add(itemKeyProperty.Key);
            }
            if (isComp)
            {
                if (toList.Count <= 0)
                {
                    if (isShowMsg)
                    {
                        MessageBox.Show(MessageRes.ItemSetCompositeChildEmpty, PartnerRes.MessageBoxError,
                                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }
                // A separator longer than one character is accepted only if CheckControlChar
                // approves it. Empty and one-character separators pass without that check.
                if (comIntervalTextBox.Text.Length > 1)
                {
                    if (!CheckControlChar(comIntervalTextBox.Text))
                    {
                        if (isShowMsg)
                        {
                            MessageBox.Show("区切り文字を全角・半角の1文字にして下さい。", PartnerRes.MessageBoxError,
                                         MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return false;
                    }
                }
                for (int i = 0; i < toList.Count; i++)
                {
                    if (toList[i] != null)
                    {
                        ItemKeyProperty it = toList[i];
                        childIdList.Add(it.Key);
                    }
                }

                // This loop also writes the fill settings into the children while it checks. The
                // chain links are left to the save, which first walks the old chain from them to
                // clear it. If a listed key has no item, ipa is null and printLen throws.
                int len_n = 0;
                // The composite length adds up each child's print length, plus one separator
                // between each pair. For example, children of 4, 6 and 2 with a 1-character
                // separator give 4+1+6+1+2 = 14.
                for (int i = 0; i < toList.Count; i++)
                {
                    ItemKeyProperty it = toList[i];

                    LayoutItemBase ipa = item.owner.items[it.Key];
                    if (ipa != null)
                    {
                        ipa.itemBase.comProperty.fillMode = it.FillMode;
                        ipa.itemBase.comProperty.fillChar = it.FillChar;
                        ipa.isFixDataLength = true;
                    }
                    if (ipa is DateTimeItem)
                    {
                        // Date/time children get their length from SetDateTimePrintLen instead of
                        // their stored printLen.
                        len_n = len_n + SetDateTimePrintLen((DateTimeItem)ipa);
                    }
                    else
                    {

                        len_n = len_n + ipa.itemBase.printLen;
                    }

                    if (i < toList.Count - 1)
                    {
                        len_n = len_n + et.GetLength(GetControlChar(comIntervalTextBox.Text));
                    }
                }
                if (len_n > maxLen)
                {
                    ShowDefaultOrExtendLengthError(isShowMsg);
                    return false;
                }
            }
            if (isMath)
            {
                // Both operands must be selected before anything else about the math source is
                // checked.
                if (opItem1ComboBox.SelectedIndex < 0 || opItem2ComboBox.SelectedIndex < 0)
                {
                    if (isShowMsg)
                    {
                        MessageBox.Show(MessageRes.ItemSetMathEmptyItem, PartnerRes.MessageBoxError,
                                     MessageBoxButtons.OK, MessageBoxIcon.Error);    
                    }
                    return false;
                }
                string keyFirst = "";
                string keySecond = "";
                if (opItem1ComboBox.SelectedItem is ItemKeyProperty)
                {
                    keyFirst = ((ItemKeyProperty)opItem1ComboBox.SelectedItem).Key;
                    childIdList.Add(keyFirst);
                }
                if (opItem2ComboBox.SelectedItem is ItemKeyProperty)
                {
                    keySecond = ((ItemKeyProperty)opItem2ComboBox.SelectedItem).Key;
                    childIdList.Add(keySecond);
                }
                // Only a date/time target gets the extra operand checks. Other item types accept
                // any two operands.
                DateTimeItem vt = item as DateTimeItem;
                if (vt != null)
                {
                    if (vt.item.timeType == TimeType.Date)
                    {
                        // For an adjusted date target, a second operand that exists must itself be
                        // a date/time item.
                        if (vt.item.isAdjust)
                        {
                            LayoutItemBase it2 = item.owner.items[keySecond];
                            if (it2 != null && !(it2 is DateTimeItem))
                            {
                                if (isShowMsg)
                                {
                                    MessageBox.Show("演算式設定エラー", PartnerRes.MessageBoxError,
                                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                return false;
                            }
                        }

                        // For a date target with input data, the second operand must not be a
                        // date/time item. If both conditions apply, the two checks together reject
                        // any existing second operand.
                        if (vt.item.isInputDateTimeData)
                        {
                            LayoutItemBase it2 = item.owner.items[keySecond];
                            if (it2 != null && it2 is DateTimeItem)
                            {
                                if (isShowMsg)
                                {
                                    MessageBox.Show("演算式設定エラー", PartnerRes.MessageBoxError,
                                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                return false;
                            }
                        }
                    }
                    // CheckDateTimeMath runs for both date and time targets once the type checks
                    // pass.
                    if (!CheckDateTimeMath(keyFirst, keySecond, isShowMsg))
                    {
                        return false;
                    }
                }
            }
            if (isTable)
            {
                //テーブル名
                int i = extendTableComboBox.SelectedIndex;
                int j = extendTableFieldComboBox.SelectedIndex;
                // Both the table and the field must be selected.
                if (i < 0 || j < 0)
                {
                    if (isShowMsg)
                    {
                        MessageBox.Show(MessageRes.TableInputSetError, PartnerRes.MessageBoxError,
                                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }
                selectTable = null;
                if (extendTableComboBox.SelectedIndex >= 0)
                {
                    foreach (Table tabd in this.tmgMng.tables)
                    {
                        if (tabd.header.caption == extendTableComboBox.Items[extendTableComboBox.SelectedIndex].ToString())
                        {
                            selectTable = tabd;
                        }
                    }
                }
                // Here a table that cannot be found fails the check, unlike the early true return
                // in table mode above.
                if (selectTable == null)
                {
                    return false;
                }
                //テーブル項目
                string tableFieldName = extendTableFieldComboBox.SelectedIndex >= 0 ? extendTableFieldComboBox.Items[extendTableFieldComboBox.SelectedIndex].ToString() : "";

                neoXTableField selectedTableField = null;
                foreach (neoXTableField tf in selectTable.fields)
                {
                    if (tf.caption == tableFieldName)
                    {
                        selectedTableField = tf;
                        break;
                    }
                }
                int tableFieldSize = selectedTableField.fieldSize;
                // The selected field's size must not exceed maxLen.
                if (maxLen < tableFieldSize)
                {
                    ShowDefaultOrExtendLengthError(isShowMsg);
                    return false;
                }
            }

            if (childIdList.Count > 0)
            {
                string errorMsg;
                // CheckDataSource is given the owner, this item and every source key gathered
                // above. On failure, its errorMsg holds item names joined by a separator built
                // from guid, and that list is rebuilt into a readable chain starting with this
                // item's caption.
                bool check = CheckDataSource(item.owner, item, childIdList, out errorMsg);
                if (!check)
                {
                    string[] itemNames = errorMsg.Split(new string[] { "_" + guid.ToString() + "_" }, StringSplitOptions.RemoveEmptyEntries);
                    errorMsg = MessageRes.DataSourceCircle + "\r\n" + item.itemBase.caption;
                    for (int cc = 0; cc < itemNames.Length; cc++) {
                        errorMsg = errorMsg + MessageRes.DataSourceFrom + itemNames[cc];
                    }
                    if (isShowMsg)
                    {
                        MessageBox.Show(errorMsg, PartnerRes.MessageBoxError,
                                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Shows the length error that fits the active mode. If both modes reported true, both
        /// messages would appear in turn.
        /// </summary>
        private void ShowDefaultOrExtendLengthError(bool isShowMsg = true)
        {
            if (isShowMsg)
            {
                if (IsDefault())
                {
                    MessageBox.Show("デフォルト値の桁数は項目桁数より多いです。", PartnerRes.MessageBoxError,
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (IsExtendTable())
                {
                    MessageBox.Show("取得するデータの桁数はキー項目より多いです。", PartnerRes.MessageBoxError,
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Keeps the data length box sized whenever the fixed-length check box appears or
        /// disappears.
        /// </summary>
        private void fixDataLenCheckBox_VisibleChanged(object sender, EventArgs e)
        {
            SetDataLenNumericWidth();
        }

        /// <summary>
        /// While the check box shows, the spin box stops 5 pixels left of it. While it is hidden,
        /// the spin box reaches its right edge. For example, with the spin box at left 100 and the
        /// check box at left 200 and width 60, the width is 95 or 160.
        /// </summary>
        private void SetDataLenNumericWidth()
        {

            if (fixDataLenCheckBox.Visible)
            {
                this.dataLengthNumericUpDown.Width = fixDataLenCheckBox.Left - dataLengthNumericUpDown.Left - 5;
            }
            else
            {
                this.dataLengthNumericUpDown.Width = fixDataLenCheckBox.Left - dataLengthNumericUpDown.Left + fixDataLenCheckBox.Width;
            }
        }


        /// <summary>
        /// In link mode the item's length is the link length. In every other mode it is the data
        /// length box.
        /// </summary>
        public int GetDataLength() {
            if (linkRadioButton.Checked)
            {
                return (int)linkDataLenNumericUpDown.Value;
            }
            else {
                return (int)dataLengthNumericUpDown.Value;
            }
        }

        /// <summary>
        /// Applies the colors, control styles and font from the setting to this control and to the
        /// formula control when one exists.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;

            setting.SetNumericUpDown(this.linkDataLenNumericUpDown);
            setting.SetCheckBox(this.fixDataLenCheckBox);
            setting.SetButtonAppearance(this.autoLenButton);
            setting.SetToolsButtonAppearance(this.toButton);
            setting.SetToolsButtonAppearance(this.backButton);
            setting.SetToolsButtonAppearance(this.upButton);
            setting.SetToolsButtonAppearance(this.downButton);
            setting.SetFormulaButtonAppearance(this.changeFormulaButton);
            setting.SetFormulaButtonAppearance(this.formulaCheckInputButton);
            setting.SetFormulaButtonAppearance(this.changeSaveFormulaButton);
            setting.SetControls(this.datasourceGroupBox);
            setting.SetControls(this.inputPropertyGroupBox);
            setting.SetControls(this.inputTempGroupBox);
            setting.SetControls(this.panelSP1);
            setting.SetControls(this.panelSP2);
            setting.SetControls(this.panelSP3);
            setting.SetControls(this.panelSP4);
            setting.SetControls(this.panelSP5);
            setting.SetControls(this.panelSP6);
            setting.SetControls(this.panelSP7);
            setting.SetControls(this.panelSP8);
            if (forMula != null)
            {
                forMula.ResetUI(setting);
            }
            setting.SetFont(this);
            // The two labels are set red after SetControls and SetFont, so the setting cannot
            // override that color.
            modlabel.ForeColor = Color.Red;
            modlabel2.ForeColor = Color.Red;
        }
        /// <summary>
        /// Shows or hides the data length label and its box together.
        /// </summary>
        public void SetDataLenVisible(bool v)
        {
            this.dataLenlabel.Visible = v;
            this.dataLengthNumericUpDown.Visible = v;
        }

        /// <summary>
        /// Checking this radio button makes the save store a plain day count instead of parsing the
        /// masked date.
        /// </summary>
        public void SetFixDayAdjust() {
            fixDayRadioButton.Checked = true;
        }

        /// <summary>
        /// Checking this radio button makes the save store a plain hour count instead of parsing
        /// the masked time.
        /// </summary>
        public void SetFixTimeAdjust()
        {
            fixHourRadioButton.Checked = true;
        }

        /// <summary>
        /// Shows or hides the digit panel and moves the two labels so they stack under it, or start
        /// at its top when it is hidden, each 5 pixels below the one before.
        /// </summary>
        public void SetMathDigiVisible(bool v) {
            this.mathDigitPanel.Visible = v;
            if (v)
            {
                modlabel.Top = mathDigitPanel.Bottom + 5;
                modlabel2.Top = modlabel.Bottom + 5;
            }
            else {
                modlabel.Top = mathDigitPanel.Top;
                modlabel2.Top = modlabel.Bottom + 5;
            }
        }
    }
}
