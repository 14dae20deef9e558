/*
 * Edits where an item's data comes from and how long that data is. The InitExt methods each add
 * one tab page (fixed value, formula, link, math or extended table) and load the item's stored
 * settings from item.itemBase and item.owner into its controls. The public setters choose the
 * data-source radio button, set the data-length limits and turn controls on or off, and the
 * getters read those choices back. Most setters set isAutoSet to true while they change controls
 * and then restore the old value. Every Enabled assignment is also gated by readOnly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace neoXPartner
{
    public partial class ItemInput : UserControl, ICheckPropertyData, IUIAppColorSet
    {
        #region 動的にタブページを構成するメソッド
        /// <summary>
        /// Loads the fixed-value page from item.owner.fixDatas under fixDataNo, using an empty
        /// string when that number has no entry. Non-time items show the text in fixTextBox. Time
        /// items use either an absolute date or time mask or a relative count spinner, chosen by
        /// whether the stored text contains a separator.
        /// </summary>
        private void InitExtFixInput()
        {
            // The page is prepared by InitFixPage(false) before it is appended. AppendTabPage only
            // adds it while resetTabPage is set.
            InitFixPage(false);
            AppendTabPage(fixTabPage);
            if (item.itemBase.type != ItemType.Time)
            {
                string fixData = "";
                if (item.owner.fixDatas.ContainsKey(item.itemBase.fixDataNo))
                {
                    fixData = item.owner.fixDatas[item.itemBase.fixDataNo];
                }
                // bmt is forced to true while the text is assigned, so any code that reads bmt
                // during the change sees a programmatic load. Restoring the saved value
                // afterwards, rather than setting false, keeps a caller's own setting intact.
                bool ba = bmt;
                bmt = true;
                fixTextBox.Text = fixData;
                bmt = ba;
            }
            else
            {
                // Time items use the date or time panel, so the plain text panel is hidden.
                normalPanel.Visible = false;
                // This is a direct cast, so an item of type ItemType.Time must be a DateTimeItem.
                // Any other class throws InvalidCastException here.
                DateTimeItem dateItem = (DateTimeItem)item;
                if (dateItem.item.timeType == TimeType.Date)
                {
                    string fixData = "";
                    if (item.owner.fixDatas.ContainsKey(item.itemBase.fixDataNo))
                    {
                        fixData = item.owner.fixDatas[item.itemBase.fixDataNo];
                    }
                    // A dot marks an absolute date split into year, month and day parts. Text
                    // without a dot, including an empty entry, is read as a whole-number count for
                    // the day spinner.
                    if ((fixData.IndexOf('.')) >= 0)
                    {
                        string[] params2 = fixData.Split('.');
                        // Each part is left-padded with spaces to the mask's width: 4 for the
                        // first part and 2 for the rest. For example, a first part "12" becomes "
                        // 12" and a part "3" becomes " 3". Parts already at or over the width are
                        // kept unchanged.
                        for (int i = 0; i < params2.Length; i++)
                        {
                            if (i == 0)
                            {
                                int j = 4 - params2[i].Length;
                                if (j > 0)
                                {
                                    params2[i] = (new String(' ', j)) + params2[i];
                                }
                            }
                            else
                            {
                                int j = 2 - params2[i].Length;
                                if (j > 0)
                                {
                                    params2[i] = (new String(' ', j)) + params2[i];
                                }
                            }
                        }
                        // The mask text is built only when there are at least three parts, joined
                        // with the PartnerRes unit labels. With fewer parts the mask keeps its
                        // earlier text, but absolute-date mode is still selected.
                        if (params2.Length > 2)
                        {
                            fixDateMaskedTextBox.Text = params2[0] + PartnerRes.DateYear + params2[1] + PartnerRes.DateMonth + params2[2] + PartnerRes.DateDay;
                        }
                        fixDateMaskedTextBox.Visible = true;
                        fixDayNumericUpDown.Visible = false;
                        fixDateRadioButton.Checked = true;
                        // label19 is hidden only in absolute-date mode; the count branch leaves it
                        // as it is.
                        label19.Visible = false;
                    }
                    else
                    {
                        int n = 0;
                        // TryParse leaves n at 0 for empty or non-integer text, so a missing entry
                        // shows as 0.
                        Int32.TryParse(fixData, out n);
                        fixDayRadioButton.Checked = true;
                        // Minimum and Maximum are set before Value because NumericUpDown rejects a
                        // value outside its current range. The stored count must therefore lie in
                        // 0..9999.
                        fixDayNumericUpDown.Minimum = 0;
                        fixDayNumericUpDown.Maximum = 9999;
                        fixDayNumericUpDown.Value = n;
                        fixDateMaskedTextBox.Visible = false;
                        fixDayNumericUpDown.Visible = true;
                    }
                }
                else
                {
                    string fixData = "";
                    if (item.owner.fixDatas.ContainsKey(item.itemBase.fixDataNo))
                    {
                        fixData = item.owner.fixDatas[item.itemBase.fixDataNo];
                    }
                    // Same scheme for times: a colon marks an absolute value in three parts. Each
                    // part is padded to width 2, for example "9" becomes " 9" and "30" stays "30".
                    // Text without a colon is a count for the hour spinner.
                    if ((fixData.IndexOf(':')) >= 0)
                    {
                        string[] params2 = fixData.Split(':');
                        for (int i = 0; i < params2.Length; i++)
                        {
                            int j = 2 - params2[i].Length;
                            if (j > 0)
                            {
                                params2[i] = (new String(' ', j)) + params2[i];
                            }
                        }
                        // Only three or more parts fill the mask; otherwise its earlier text stays
                        // while time mode is still selected.
                        if (params2.Length > 2)
                        {
                            fixTimeMaskedTextBox.Text = params2[0] + PartnerRes.TimeHour + params2[1] + PartnerRes.TimeMinute + params2[2] + PartnerRes.TimeSecond;
                        }
                        fixTimeMaskedTextBox.Visible = true;
                        fixHourNumericUpDown.Visible = false;
                        fixTimeRadioButton.Checked = true;
                        label20.Visible = false;
                    }
                    else
                    {
                        // As in the date branch, unparsable text gives 0, and the count must fit
                        // the 0..9999 range set just before it is assigned.
                        int n = 0;
                        Int32.TryParse(fixData, out n);
                        fixHourRadioButton.Checked = true;
                        fixHourNumericUpDown.Minimum = 0;
                        fixHourNumericUpDown.Maximum = 9999;
                        fixHourNumericUpDown.Value = n;
                        fixTimeMaskedTextBox.Visible = false;
                        fixHourNumericUpDown.Visible = true;
                    }
                }
            }
            // Each InitExt method ends by enabling its panel only when
            // ProgramSetting.IsVerProOrAddVerDev returns true.
            panelSP2.Enabled = ProgramSetting.IsVerProOrAddVerDev();
        }
        /// <summary>
        /// Loads the formula page with the text stored in item.owner.formulas under formulaNo, or
        /// an empty formula when that number has no entry.
        /// </summary>
        private void InitExtFormulaInput()
        {
            InitFormulaPage(false);
            AppendTabPage(formulaTabPage);
            string formulaStr = "";
            if (item.owner.formulas.ContainsKey(item.itemBase.formulaNo))
            {
                formulaStr = item.owner.formulas[item.itemBase.formulaNo];
            }

            forMula.SetFormula(formulaStr);
            panelSP8.Enabled = ProgramSetting.IsVerProOrAddVerDev();
        }
        private void InitExtLinkInput()
        {
            InitLinkPage(false);
            AppendTabPage(linkTabPage);
            // A null result from the owner's item lookup is treated as having no parent, which
            // leaves linkParentComboBox without a selection.
            LayoutItemBase parentItem = item.owner.items[item.itemBase.link.parentItemKey];
            if (parentItem != null)
            {
                // The loop does not break, so if several entries carry the parent's id, the last
                // one becomes the selection.
                for (int i = 0; i < linkParentComboBox.Items.Count; i++)
                {
                    ItemKeyProperty p = (ItemKeyProperty)linkParentComboBox.Items[i];
                    if (p.Key == parentItem.itemBase.id)
                    {
                        linkParentComboBox.SelectedIndex = i;
                    }
                }
                // When the parent is not among the listed candidates, an entry is appended for it
                // and selected, so the saved link is still shown.
                if (linkParentComboBox.SelectedIndex < 0)
                {
                    ItemKeyProperty p = new ItemKeyProperty();
                    p.Caption = parentItem.itemBase.caption;
                    p.Key = parentItem.itemBase.id;
                    linkParentComboBox.Items.Add(p);
                    linkParentComboBox.SelectedIndex = linkParentComboBox.Items.Count - 1;
                }
            }
            // The stored offset counts from 0 and the spinner counts from 1, so offset 0 is shown
            // as 1.
            linkStartNumericUpDown.Value = item.GetOffset() + 1;
            aiNumericUpDown.Value = item.GetAI();
            // Link types map to combo positions Left 0, Right 1 and AI 2. Any other value leaves
            // the current selection. SetLinkDatalenNumericUpDownEnable disables the length spinner
            // whenever the last combo entry is selected.
            switch (item.GetLinkType())
            {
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
            DateTimeItem dateItem = item as DateTimeItem;
            if (dateItem != null)
            {
                // isInputDateTimeData is tested after isAdjust, so when both are set the range is
                // 0..2000. When neither is set, the spinner keeps its current range, and exDataLen
                // must already fall inside it or the assignment throws.
                if (dateItem.item.isAdjust)
                {
                    linkDataLenNumericUpDown.Minimum = 3;
                    linkDataLenNumericUpDown.Maximum = 4;
                }
                if (dateItem.item.isInputDateTimeData)
                {
                    linkDataLenNumericUpDown.Minimum = 0;
                    linkDataLenNumericUpDown.Maximum = 2000;
                }
                short exDataLen = item.itemBase.exDataLen;
                linkDataLenNumericUpDown.Value = exDataLen;
            }
            else
            {
                // Other items copy the main length spinner's range. The link length is printLen
                // unless exDataLen is positive and shorter. For example, printLen 10 with
                // exDataLen 6 gives 6, while exDataLen 0 or 12 gives 10.
                linkDataLenNumericUpDown.Minimum = dataLengthNumericUpDown.Minimum;
                linkDataLenNumericUpDown.Maximum = dataLengthNumericUpDown.Maximum;
                int dataLength = item.itemBase.printLen;
                if (item.itemBase.exDataLen > 0 && item.itemBase.exDataLen < item.itemBase.printLen)
                {
                    dataLength = item.itemBase.exDataLen;
                }
                linkDataLenNumericUpDown.Value = dataLength;
            }
            SetParentLenLabel();
            panelSP4.Enabled = ProgramSetting.IsVerProOrAddVerDev();
        }
        /// <summary>
        /// Loads the math page: both operand items are selected by key, then the digit count,
        /// operator and decimal handling are set. An operand key that no entry matches leaves that
        /// combo's selection unchanged.
        /// </summary>
        private void InitExtMathInput()
        {
            InitMathPage(false);
            AppendTabPage(mathTabPage);
            for (int i = 0; i < opItem1ComboBox.Items.Count; i++)
            {
                if (((ItemKeyProperty)opItem1ComboBox.Items[i]).Key == item.itemBase.mathPro.firstItemKey)
                {
                    opItem1ComboBox.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < opItem2ComboBox.Items.Count; i++)
            {
                if (((ItemKeyProperty)opItem2ComboBox.Items[i]).Key == item.itemBase.mathPro.secondItemKey)
                {
                    opItem2ComboBox.SelectedIndex = i;
                    break;
                }
            }
            digitCountNumericUpDown.Value = item.itemBase.mathPro.digitCount;
            // Operators map to combo positions Plus 0, Minus 1, Multiply 2, Divide 3 and Mod 4.
            // Any other value leaves the combo as it is.
            switch (item.itemBase.mathPro.method)
            {
                case MathMethod.Mod:
                    opMethodComboBox.SelectedIndex = 4;
                    break;
                case MathMethod.Divide:
                    opMethodComboBox.SelectedIndex = 3;
                    break;
                case MathMethod.Minus:
                    opMethodComboBox.SelectedIndex = 1;
                    break;
                case MathMethod.Multiply:
                    opMethodComboBox.SelectedIndex = 2;
                    break;
                case MathMethod.Plus:
                    opMethodComboBox.SelectedIndex = 0;
                    break;
            }
            // Decimal handling maps to positions Strip 0, Carry 1 and Round 2.
            switch (item.itemBase.mathPro.decimalTreament)
            {
                case DecimalTreament.Carry:
                    decimalTreamentComboBox.SelectedIndex = 1;
                    break;
                case DecimalTreament.Round:
                    decimalTreamentComboBox.SelectedIndex = 2;
                    break;
                case DecimalTreament.Strip:
                    decimalTreamentComboBox.SelectedIndex = 0;
                    break;
            }
            panelSP5.Enabled = ProgramSetting.IsVerProOrAddVerDev();
        }
        /// <summary>
        /// Loads the extended-table page. It finds the table by extendTableId in tmgMng.tables,
        /// selects it by caption and fills the field combo from it. It then selects the stored
        /// field and decides whether the key-item combo is offered.
        /// </summary>
        private void InitExtTableInput()
        {
            AppendTabPage(extendTableTabPage);
            int tid = item.itemBase.extendTableId;
            // extendTableField counts from 1 and tidx is a zero-based index into table.fields.
            // Field 1 becomes index 0; a stored 0 becomes -1, which the range check below skips.
            int tidx = item.itemBase.extendTableField - 1;
            string tname = "";
            Table table = null;
            foreach (Table t in this.tmgMng.tables)
            {
                if (t.header.id == tid)
                {
                    tname = t.header.caption;
                    table = t;
                    break;
                }
            }
            // The table combo is matched on caption text, so among tables with the same caption
            // the first listed entry is selected. When no table has the id, tname stays empty.
            for (int i = 0; i < extendTableComboBox.Items.Count; i++)
            {
                if (extendTableComboBox.Items[i].ToString() == tname)
                {
                    extendTableComboBox.SelectedIndex = i;
                    break;
                }
            }
            if (table != null)
            {
                for (int i = 0; i < table.fields.Count; i++)
                {
                    neoXTableField f = table.fields[i];
                    // Image and Mark fields are never listed. For multi, store and tax tables the
                    // key field (keyFieldIndex counts from 1) is left out too. Combo positions
                    // therefore do not match field indexes, which is why the stored field is
                    // matched by caption.
                    if (f.type != TableFieldType.Image && f.type != TableFieldType.Mark)
                    {
                        if ((table.IsMultiTable() || table.IsStoreTable() || table.IsTaxTable()) && i == table.header.keyFieldIndex - 1)
                        {

                        }
                        else
                        {
                            extendTableFieldComboBox.Items.Add(f.caption);
                        }
                    }
                }
                if (tidx >= 0 && tidx < table.fields.Count)
                {
                    string fname = table.fields[tidx].caption;
                    for (int i = 0; i < extendTableFieldComboBox.Items.Count; i++)
                    {
                        if (extendTableFieldComboBox.Items[i].ToString() == fname)
                        {
                            extendTableFieldComboBox.SelectedIndex = i;
                            break;
                        }
                    }
                }
                // For a code table the field choice is forced to combo position 1 and locked, and
                // the printer-store checkbox is hidden.
                if (table.IsCodeTable())
                {
                    extendTableFieldComboBox.SelectedIndex = 1;
                    extendTableFieldComboBox.Enabled = false;
                    extendUsePrinterStoreCheckBox.Visible = false;
                }
                else
                {
                    extendTableFieldComboBox.Enabled = this.readOnly == false;
                }
                // enableConbobox decides whether the key-item combo is filled. For multi, tax and
                // store tables it is true only when the chosen field is not the key field and the
                // stored key item id is empty or resolves to an item. Code tables always enable
                // it.
                bool enableConbobox = false;
                if (table.IsMultiTable() || table.IsTaxTable())
                {
                    if (tidx != table.header.keyFieldIndex - 1)
                    {
                        if (item.owner.items[item.itemBase.keyItemIdWhenUseMultiTable] != null || item.itemBase.keyItemIdWhenUseMultiTable == "")
                        {
                            enableConbobox = true;
                        }
                    }
                    // The printer-store box shows the inverse of isNotUserPrinterStoreInfo. For
                    // multi and tax tables it is set but hidden.
                    extendUsePrinterStoreCheckBox.Checked = item.itemBase.isNotUserPrinterStoreInfo == false;
                    extendUsePrinterStoreCheckBox.Visible = false;
                }
                if (table.IsStoreTable())
                {
                    extendUsePrinterStoreCheckBox.Checked = item.itemBase.isNotUserPrinterStoreInfo == false;
                    if (tidx != table.header.keyFieldIndex - 1)
                    {
                        if (item.owner.items[item.itemBase.keyItemIdWhenUseMultiTable] != null || item.itemBase.keyItemIdWhenUseMultiTable == "")
                        {
                            enableConbobox = true;
                        }
                    }
                    // For a store table that uses the printer's store info, the key combo is
                    // disabled here. The key-combo block below sets Enabled again.
                    if (extendUsePrinterStoreCheckBox.Checked)
                    {
                        extendKeyComboBox.Enabled = false;
                    }
                }
                if (table.IsCodeTable())
                {
                    enableConbobox = true;
                }
                if (enableConbobox)
                {
                    label21.Enabled = readOnly == false;
                    extendKeyComboBox.Items.Clear();
                    // Candidate keys are the other items whose source is Table, with the same
                    // table id, bound to that table's key field. tableFieldNo is compared with the
                    // one-based keyFieldIndex. The current item itself is excluded.
                    foreach (LayoutItemBase theitem in item.owner.items)
                    {
                        if (theitem.IsDataSource(DataSource.Table)
                            && theitem.itemBase.tableId == table.header.id
                            && theitem.itemBase.tableFieldNo == table.header.keyFieldIndex
                            && theitem.itemBase.id != item.itemBase.id)
                        {
                            ItemKeyProperty ip = new ItemKeyProperty();
                            ip.Caption = theitem.itemBase.caption;
                            ip.Key = theitem.itemBase.id;
                            extendKeyComboBox.Items.Add(ip);
                        }
                    }
                    // The stored keyItemIdWhenUseMultiTable is selected when it is among the
                    // candidates; otherwise nothing is selected.
                    for (int i = 0; i < extendKeyComboBox.Items.Count; i++)
                    {
                        ItemKeyProperty ip = extendKeyComboBox.Items[i] as ItemKeyProperty;
                        if (ip != null && ip.Key == item.itemBase.keyItemIdWhenUseMultiTable)
                        {
                            extendKeyComboBox.SelectedIndex = i;
                            break;
                        }
                    }
                    // For store tables the key combo is usable only when not read-only and the
                    // printer-store box is unchecked. When unusable, its list is emptied so no key
                    // can be picked.
                    if (table.IsStoreTable())
                    {
                        extendKeyComboBox.Enabled = this.readOnly == false && extendUsePrinterStoreCheckBox.Checked == false;
                        if (!extendKeyComboBox.Enabled)
                        {
                            extendKeyComboBox.Items.Clear();
                        }
                    }
                    else
                    {
                        extendKeyComboBox.Enabled = this.readOnly == false;
                    }
                }
                else
                {
                    // With no key choice allowed, the key combo is disabled and emptied.
                    label21.Enabled = false;
                    extendKeyComboBox.Enabled = false;
                    extendKeyComboBox.Items.Clear();
                }
            }
            panelSP7.Enabled = ProgramSetting.IsVerProOrAddVerDev();
        }
        #endregion

        #region publicメソッド
        /// <summary>
        /// The step becomes the spinner's increment. With step 2, an odd current value is raised by
        /// one so it stays on the even grid, for example 7 becomes 8.
        /// </summary>
        public void SetDatalenStep(int step)
        {
            dataLengthNumericUpDown.Increment = step;
            if (step == 2)
            {
                if (dataLengthNumericUpDown.Value % 2 != 0)
                {
                    dataLengthNumericUpDown.Value += 1;
                }
            }
        }

        /// <summary>
        /// 入力方法を設定します。
        /// </summary>
        /// <param name="ds"></param>
        public void SetDataSource(DataSource ds)
        {
            // isAutoSet is held true while radio buttons change and is restored at the end, so
            // code that reads it during these changes sees an automatic set.
            bool ba = this.isAutoSet;
            this.isAutoSet = true;
            // Without the Pro or dev setting, the data-source group box is resized to end 5 pixels
            // below either the formula row or the fix row. The other two group boxes are then
            // restacked 6 pixels apart. The formula row is used when formula is visible, old
            // formula input is on, or the source is FromPrinter. When only FromPrinter needs the
            // row, its button takes the formula button's place.
            if (!ProgramSetting.IsVerProOrAddVerDev())
            {
                if (formulaRadioButton.Visible || oldFormulaInput || ds == DataSource.FromPrinter)
                {
                    datasourceGroupBox.Height = formulaRadioButton.Bottom + 5;
                    inputPropertyGroupBox.Top = datasourceGroupBox.Bottom + 6;
                    inputTempGroupBox.Top = inputPropertyGroupBox.Bottom + 6;
                    if (!formulaRadioButton.Visible && !oldFormulaInput)
                    {
                        fromPrinterRadioButton.Left = formulaRadioButton.Left;
                    }
                }
                else
                {
                    datasourceGroupBox.Height = fixRadioButton.Bottom + 5;
                    inputPropertyGroupBox.Top = datasourceGroupBox.Bottom + 6;
                    inputTempGroupBox.Top = inputPropertyGroupBox.Bottom + 6;
                }
            }
            // The printer button is visible only while FromPrinter is the source being set; any
            // other source hides it.
            fromPrinterRadioButton.Visible = ds == DataSource.FromPrinter;
            //表示用
            switch (ds)
            {
                case DataSource.Composite:
                    compositeRadioButton.Checked = true;
                    break;
                case DataSource.Fix:
                    fixRadioButton.Checked = true;
                    // For Fix, fixType selects the day or hour sub-mode radio; FixType.Normal
                    // checks neither.
                    if (fixType == FixType.Date)
                    {
                        fixDayRadioButton.Checked = true;
                    }
                    if (fixType == FixType.Time)
                    {
                        fixHourRadioButton.Checked = true;
                    }
                    break;
                case DataSource.Input:
                    inputRadioButton.Checked = true;
                    break;
                case DataSource.Link:
                    linkRadioButton.Checked = true;
                    break;
                case DataSource.Math:
                    mathRadioButton.Checked = true;
                    break;
                case DataSource.Table:
                    tableRadioButton.Checked = true;
                    break;
                case DataSource.FromPrinter:
                    fromPrinterRadioButton.Checked = true;
                    // FromPrinter and None remove all tab pages through ClearAllPage.
                    // DataSource.Formula has no case here, so passing it changes only layout and
                    // printer-button visibility.
                    ClearAllPage();
                    break;
                case DataSource.None:
                    // Checking the input button and then unchecking it leaves no radio button in
                    // the group checked. The item's stored source is then set to None.
                    inputRadioButton.Checked = true;
                    inputRadioButton.Checked = false;
                    ClearAllPage();
                    item.itemBase.dataSource = DataSource.None;
                    break;
            }
            this.isAutoSet = ba;
        }
        /// <summary>
        /// Reads the current radio buttons rather than the stored item. None is true only when no
        /// source button is checked, and any value without a case returns true.
        /// </summary>
        public bool IsDataSource(DataSource ds)
        {
            switch (ds)
            {
                case DataSource.Composite:
                    return compositeRadioButton.Checked;
                case DataSource.Fix:
                    return fixRadioButton.Checked;
                case DataSource.Input:
                    return inputRadioButton.Checked;
                case DataSource.Link:
                    return linkRadioButton.Checked;
                case DataSource.Math:
                    return mathRadioButton.Checked;
                case DataSource.Table:
                    return tableRadioButton.Checked;
                case DataSource.Formula:
                    return formulaRadioButton.Checked;
                case DataSource.FromPrinter:
                    return fromPrinterRadioButton.Checked;
                case DataSource.None:
                    return (!compositeRadioButton.Checked && !fixRadioButton.Checked && !inputRadioButton.Checked && !linkRadioButton.Checked && !tableRadioButton.Checked && !mathRadioButton.Checked && !formulaRadioButton.Checked && !fromPrinterRadioButton.Checked);
            }
            return true;
        }

        /// <summary>
        /// 姿勢単位で可変の場合には、こちらを使ってください。
        /// 姿勢が切り替わる度にenableModifyを制御することはできません。
        /// </summary>
        /// <param name="length"></param>
        /// <param name="enableModify"></param>
        public int SetDataLength(int length, bool enableModify)
        {
            // Uses 1 as the minimum and the spinner's current Maximum as the upper limit.
            return SetDataLength(length, 1, (int)dataLengthNumericUpDown.Maximum, enableModify);
        }
        public int SetDataLength(int length, int lengthMax, bool enableModify)
        {
            return SetDataLength(length, 1, lengthMax, enableModify);
        }
        /// <summary>
        /// When enableModify is set, the spinner range becomes lengthmin..lengthmax and length is
        /// clamped into it. For example, with range 1..20, 25 becomes 20 and 0 becomes 1. Otherwise
        /// fixDataLen records length and the range opens to 0..2000 without clamping. The value
        /// actually used is returned.
        /// </summary>
        public int SetDataLength(int length, int lengthmin, int lengthmax, bool enableModify)
        {
            bool ba = isAutoSet;
            this.isAutoSet = true;
            this.dataMax = lengthmax;
            if (enableModify)
            {
                this.fixDataLen = 0;
                dataLengthNumericUpDown.Minimum = lengthmin;
                dataLengthNumericUpDown.Maximum = lengthmax;
                if (length < lengthmin)
                {
                    length = lengthmin;
                }
                if (length > lengthmax)
                {
                    length = lengthmax;
                }
            }
            else
            {
                this.fixDataLen = length;
                dataLengthNumericUpDown.Minimum = 0;
                dataLengthNumericUpDown.Maximum = 2000;
            }
            // Value is written only when the source is not Table, Composite, Fix or Formula. When
            // enableModify is false, length must lie in 0..2000 for this assignment.
            if (!tableRadioButton.Checked && !compositeRadioButton.Checked &&
                !fixRadioButton.Checked && !formulaRadioButton.Checked)
            {
                dataLengthNumericUpDown.Value = length;
            }
            // Editable only when not read-only, modifiable, the stored source is not None, and
            // none of those four sources is chosen.
            dataLengthNumericUpDown.Enabled =
                (this.readOnly == false &&
                enableModify &&
                item.itemBase.dataSource != DataSource.None) &&
                (!tableRadioButton.Checked && !compositeRadioButton.Checked &&
                !fixRadioButton.Checked && !formulaRadioButton.Checked);
            this.isEnableDatalength = enableModify;

            //リンク入力の場合に、連動する。
            decimal v = dataLengthNumericUpDown.Value;
            linkDataLenNumericUpDown.Minimum = dataLengthNumericUpDown.Minimum;
            linkDataLenNumericUpDown.Maximum = dataLengthNumericUpDown.Maximum;
            dataLengthNumericUpDown.Value = v;
            if (linkRadioButton.Checked)
            {
                linkDataLenNumericUpDown.Value = v;
                SetLinkDatalenNumericUpDownEnable(dataLengthNumericUpDown.Enabled);
            }
            // SetLockStatus is reapplied with the unchanged isFixDataLength so the lock display
            // matches the new limits.
            SetLockStatus(this.isFixDataLength);
            isAutoSet = ba;
            return length;
        }

        /// <summary>
        /// 日付時刻入力の場合に、連動する。
        /// </summary>
        /// <param name="len"></param>
        /// <param name="enable"></param>
        public void SetDateTimeItemLinkDataLenEnable(int len, bool enable)
        {
            // Used for date/time items: len is clamped to 1..2000, for example 0 becomes 1 and
            // 3000 becomes 2000, and stored with the enable flag in dateTimeLinkLen and
            // dateTimeLinkLenEnable.
            bool ba = isAutoSet;
            this.isAutoSet = true;
            if (linkRadioButton.Checked)
            {
                SetLinkDatalenNumericUpDownEnable(enable);
            }
            if (len < 1)
            {
                len = 1;
            }
            if (len > 2000)
            {
                len = 2000;
            }
            linkDataLenNumericUpDown.Minimum = 1;
            linkDataLenNumericUpDown.Maximum = 2000;
            linkDataLenNumericUpDown.Value = len;
            this.dateTimeLinkLen = len;
            this.dateTimeLinkLenEnable = enable;
            // This assignment runs after the link-type check above and replaces its result, so the
            // link spinner here follows only readOnly and enable.
            linkDataLenNumericUpDown.Enabled = this.readOnly == false && enable;
            this.isAutoSet = ba;
        }
        private void SetLinkDatalenNumericUpDownEnable(bool b)
        {
            // A SelectedIndex of -1 also counts as not the last entry, so the spinner stays
            // enabled when no link type is chosen.
            linkDataLenNumericUpDown.Enabled = 
                (this.readOnly == false && b && linkExtComboBox.SelectedIndex < linkExtComboBox.Items.Count - 1);
        }

        /// <summary>
        /// データ長だけを、使用可能or使用不能にします。
        /// これは、元のデータ長の値を保持しますので、
        /// 印刷出力時にだけ変更する場合に使用します。
        /// </summary>
        /// <param name="enable"></param>
        public void SetDataLengthEnable(bool enable)
        {
            // Table, Composite, Fix and Formula always keep the length disabled. The stored
            // isEnableDatalength decides later whether SetLock may change the lock.
            enable = enable && (!tableRadioButton.Checked && !compositeRadioButton.Checked &&
                !fixRadioButton.Checked && !formulaRadioButton.Checked);
            dataLengthNumericUpDown.Enabled = (this.readOnly == false && enable);
            if (linkRadioButton.Checked)
            {
                SetLinkDatalenNumericUpDownEnable(enable);
            }
            this.isEnableDatalength = enable;
            SetLockStatus(this.isFixDataLength);
        }

        /// <summary>
        /// 入力方法を変更できるかどうかを設定します。
        /// </summary>
        /// <param name="enable"></param>
        public void SetDataSourceEnable(bool enable)
        {
            // Enables or disables the whole data-source group box at once.
            datasourceGroupBox.Enabled = (this.readOnly == false && enable);
        }
        /// <summary>
        /// Sources without a case, such as FromPrinter and None, fall to the default branch, which
        /// toggles the whole group box.
        /// </summary>
        public void SetDataSourceEnable(DataSource ds, bool enable)
        {
            enable = this.readOnly == false && enable;
            switch (ds)
            {
                case DataSource.Input:
                    inputRadioButton.Enabled = enable;
                    break;
                case DataSource.Link:
                    linkRadioButton.Enabled = enable;
                    break;
                case DataSource.Math:
                    mathRadioButton.Enabled = enable;
                    break;
                case DataSource.Table:
                    tableRadioButton.Enabled = enable;
                    break;
                case DataSource.Formula:
                    formulaRadioButton.Enabled = enable;
                    break;
                case DataSource.Fix:
                    fixRadioButton.Enabled = enable;
                    break;
                case DataSource.Composite:
                    compositeRadioButton.Enabled = enable;
                    break;
                default:
                    SetDataSourceEnable(enable);
                    break;
            }
        }
        /// <summary>
        /// Empties the composite list and its grid rows while isAutoSet is true.
        /// </summary>
        public void ClearComposite()
        {
            bool tmp = isAutoSet;
            isAutoSet = true;
            this.toList.Clear();
            this.toDataGridView.RowCount = 0;
            isAutoSet = tmp;
        }

        #endregion

        #region privateメソッド
        private void AppendTabPage(TabPage page)
        {
            // Pages are added only while resetTabPage is set; adding one also makes the tab
            // control visible.
            if (!resetTabPage) return;
            inputModeTabControl.TabPages.Add(page);
            inputModeTabControl.Visible = true;
        }

        /// <summary>
        /// その他　固定データの場合の表示を切り替える
        /// </summary>
        /// <param name="f"></param>
        public void SetFixType(FixType f)
        {
            // Exactly one of the three panels is shown for each listed type, and the length-lock
            // checkbox only for Normal.
            switch (f)
            {
                case FixType.Normal:
                    normalPanel.Visible = true;
                    datePanel.Visible = false;
                    timePanel.Visible = false;
                    fixDataLenCheckBox.Visible = true;
                    break;
                case FixType.Time:
                    normalPanel.Visible = false;
                    datePanel.Visible = false;
                    timePanel.Visible = true;
                    fixDataLenCheckBox.Visible = false;
                    break;
                case FixType.Date:
                    normalPanel.Visible = false;
                    datePanel.Visible = true;
                    timePanel.Visible = false;
                    fixDataLenCheckBox.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Each formula button is highlighted only while its formula number is above 0 and Input or
        /// Table is the source. The two temp-input buttons also need auto-change or key-change
        /// checked. Otherwise the button is plain and its stored formula number is reset to 0.
        /// CheckFreeFormulaData runs after all three resets.
        /// </summary>
        private void SetFormulaButtonTextColor()
        {
            if (item.itemBase.formulaCheckInput > 0 && (inputRadioButton.Checked || tableRadioButton.Checked))
            {
                this.formulaCheckInputButton.ResetFormulaColor(true);
            }
            else
            {
                this.formulaCheckInputButton.ResetFormulaColor(false);
                item.itemBase.formulaCheckInput = 0;
            }
            if (item.itemBase.formulaTempInputData > 0 && (inputRadioButton.Checked || tableRadioButton.Checked)
                && (autoChangeCheckBox.Checked || keyChangeCheckBox.Checked))
            {
                this.changeFormulaButton.ResetFormulaColor(true);
            }
            else
            {
                this.changeFormulaButton.ResetFormulaColor(false);
                item.itemBase.formulaTempInputData = 0;
            }
            if (item.itemBase.formulaTempInputSave > 0 && (inputRadioButton.Checked || tableRadioButton.Checked)
                && (autoChangeCheckBox.Checked || keyChangeCheckBox.Checked))
            {
                this.changeSaveFormulaButton.ResetFormulaColor(true);
            }
            else
            {
                this.changeSaveFormulaButton.ResetFormulaColor(false);
                item.itemBase.formulaTempInputSave = 0;
            }

            this.item.owner.CheckFreeFormulaData();
        }
        /// <summary>
        /// Unchecks and disables auto-change, key-change and the formula-check button. The two
        /// flags leave the change-after-clear and change-saved boxes untouched when true.
        /// </summary>
        private void DisableGroupbox1(bool releaseChangeClear = false, bool releaseChangeSave = false)
        {
            autoChangeCheckBox.Checked = false;
            keyChangeCheckBox.Checked = false;
            autoChangeCheckBox.Enabled = false;
            keyChangeCheckBox.Enabled = false;
            formulaCheckInputButton.Enabled = false;
            if (!releaseChangeClear)
            {
                changeAfterClearCheckBox.Checked = false;
                changeAfterClearCheckBox.Enabled = false;
            }
            if (!releaseChangeSave)
            {
                changeSavedCheckBox.Checked = false;
                changeSavedCheckBox.Enabled = false;
            }
        }
        private void EnableGroupbox1(bool enable)
        {
            // A one-argument call binds to this overload rather than the one with defaults. It
            // passes enable for both keep flags, so disabling also clears the two boxes and
            // enabling keeps change-after-clear as it is.
            EnableGroupbox1(enable, enable);
        }
        /// <summary>
        /// When enabling with neither change box checked, change-saved is unchecked and disabled,
        /// and change-after-clear is disabled unless releaseChangeClear is set. When either change
        /// box is checked, both follow readOnly. releaseChangeSave matters only on the disable
        /// path.
        /// </summary>
        private void EnableGroupbox1(bool enable, bool releaseChangeClear = false, bool releaseChangeSave = false)
        {
            if (enable)
            {
                autoChangeCheckBox.Enabled = this.readOnly == false;
                keyChangeCheckBox.Enabled = this.readOnly == false;
                if (!autoChangeCheckBox.Checked && !keyChangeCheckBox.Checked)
                {
                    if (!releaseChangeClear)
                    {
                        changeAfterClearCheckBox.Enabled = false;
                    }
                    changeSavedCheckBox.Enabled = false;
                    changeSavedCheckBox.Checked = false;
                }
                else
                {
                    changeAfterClearCheckBox.Enabled = this.readOnly == false;
                    changeSavedCheckBox.Enabled = this.readOnly == false;
                }
                formulaCheckInputButton.Enabled = this.readOnly == false && enable;
            }
            else
            {
                DisableGroupbox1(releaseChangeClear, releaseChangeSave);
            }
        }

        public void EnableInputZero(bool enable, bool check)
        {
            // The zero-input box takes check whether or not it is enabled.
            notZeroCheckBox.Enabled = this.readOnly == false && enable;
            notZeroCheckBox.Checked = check;
        }
        #endregion

        public void SetDataInputEnable(bool b)
        {
            // Input properties can only be enabled while Input is the chosen source.
            if (!inputRadioButton.Checked)
            {
                b = false;
            }
            inputPropertyGroupBox.Enabled = this.readOnly == false && b;
        }
        public void SetSeDataSourceEnable(bool b)
        {
            // b is kept for Input. For Table it is kept only when the bound field is a key field
            // per tmgMng.IsKeyField and, for a store table, neither printer-store nor table-extend
            // is checked. Every other source forces b to false.
            if (!inputRadioButton.Checked)
            {
                if (!tableRadioButton.Checked)
                {
                    b = false;
                }
                else
                {
                    if (!this.tmgMng.IsKeyField(item.itemBase.tableId, item.itemBase.tableFieldNo))
                    {
                        b = false;
                    }
                    else
                    {
                        Table t = this.tmgMng.GetTable(item.itemBase.tableId);
                        if (t.IsStoreTable())
                        {
                            if (usePrinterStoreCheckBox.Checked)
                            {
                                b = false;
                            }
                            if (tableExtendCheckBox.Checked)
                            {
                                b = false;
                            }
                        }
                    }
                }
            }
            if (b)
            {
                // isBeefItem turns off the first group while the property group stays enabled. On
                // the false path, change-after-clear is left as it is.
                EnableGroupbox1(!isBeefItem);
                inputPropertyGroupBox.Enabled = this.readOnly == false;
            }
            else
            {
                DisableGroupbox1(true);
                DisableGroupbox2();
            }
        }

        /// <summary>
        /// Like IsDataSource, but Formula always returns false and values without a case, including
        /// None, return false.
        /// </summary>
        internal bool IsInput(DataSource dataSource)
        {
            switch(dataSource)
            {
                case DataSource.Input:
                    return (inputRadioButton.Checked);
                case DataSource.Composite:
                    return compositeRadioButton.Checked;
                case DataSource.Fix:
                    return fixRadioButton.Checked;
                case DataSource.Formula:
                    return false;
                case DataSource.Link:
                    return linkRadioButton.Checked;
                case DataSource.Math:
                    return mathRadioButton.Checked;
                case DataSource.Table:
                    return tableRadioButton.Checked;
                case DataSource.FromPrinter:
                    return fromPrinterRadioButton.Checked;
            }
            return false;
        }

        public string GetFixData()
        {
            return fixTextBox.Text;
        }
        public DataStatus GetDataStatus()
        {
            // The checks run in a fixed order and a later checked button overwrites an earlier
            // one. With none checked, for example Formula, DataSource keeps DataStatus's default.
            DataStatus s = new DataStatus();
            s.LockDataLength = fixDataLenCheckBox.Checked;
            s.DataLength = (int)dataLengthNumericUpDown.Value;
            if (inputRadioButton.Checked)
                s.DataSource = DataSource.Input;
            if (mathRadioButton.Checked)
                s.DataSource = DataSource.Math;
            if (linkRadioButton.Checked)
                s.DataSource = DataSource.Link;
            if (compositeRadioButton.Checked)
                s.DataSource = DataSource.Composite;
            if (tableRadioButton.Checked)
                s.DataSource = DataSource.Table;
            if (fixRadioButton.Checked)
                s.DataSource = DataSource.Fix;
            if (fromPrinterRadioButton.Checked)
                s.DataSource = DataSource.FromPrinter;
            return s;
        }
        public void SetLock(bool lockDataLength)
        {
            // Unlocking returns early, changing nothing, while any item links to this one as its
            // parent. It also returns early while any composite item's chain contains this item.
            if (!lockDataLength)
            {
                foreach (LayoutItemBase child in item.owner.items)
                {
                    if (child.IsDataSource(DataSource.Link) && child.itemBase.link.parentItemKey == item.itemBase.id)
                    {
                        return;
                    }
                    if (child.IsDataSource(DataSource.Composite))
                    {
                        // The chain starts at firstItemKey and follows each nextItemKey until the
                        // owner's lookup gives null.
                        LayoutItemBase ci = child.owner.items[child.itemBase.comProperty.firstItemKey];
                        while (ci != null)
                        {
                            if (ci.itemBase.id == item.itemBase.id)
                            {
                                return;
                            }
                            ci = child.owner.items[ci.itemBase.comProperty.nextItemKey];
                        }
                    }
                }
            }
            // The lock flag changes only while the length is editable; SetLockStatus is reapplied
            // either way.
            if (this.isEnableDatalength)
            {
                this.isFixDataLength = lockDataLength;
            }
            SetLockStatus(this.isFixDataLength);
        }

        /// <summary>
        /// Lists table captions, leaving out voice tables, store tables unless enableStore is set,
        /// and temp tables whose tempLayoutType is neither AllType nor the owner's layout type. It
        /// then resets the key combo and the printer-store box.
        /// </summary>
        private void InitExtendTable(bool enableStore)
        {
            extendTableComboBox.Items.Clear();
            extendTableFieldComboBox.Items.Clear();
            foreach (Table t in this.tmgMng.tables)
            {
                if (t.IsVoiceTable())
                {

                } else if (t.IsStoreTable() && !enableStore)
                {

                }
                else
                {
                    if (t.header.isTempTable)
                    {
                        if (t.header.tempLayoutType!= LayoutType.AllType && t.header.tempLayoutType != item.owner.owner.header.type)
                        {
                            continue;
                        }
                    }
                    extendTableComboBox.Items.Add(t.header.caption);
                }
            }
            label22.Enabled = false;
            extendKeyComboBox.Enabled = false;
            extendKeyComboBox.Items.Clear();
            extendUsePrinterStoreCheckBox.Checked = false;
        }

        private void DisableGroupbox2()
        {
            inputPropertyGroupBox.Enabled = false;
        }
        #region ICheckPropertyData メンバ

        public string GetFixDataEx()
        {
            // Returns the fixed text only when a fix option of the table-extend or input-default
            // choices is selected; otherwise it returns an empty string.
            if (table_extendFixRadioButton.Checked || input_defaultFixRadioButton.Checked)
            {
                return fixTextBox.Text;
            }
            else
            {
                return "";
            }
        }

        public bool IsDataSourceEx(DataSource dataSource)
        {
            // Answers only when one of the three extended or default checkboxes is checked. Input,
            // FromPrinter and None have no case and give false.
            if (inputDefaultCheckBox.Checked || tableExtendCheckBox.Checked || tableDefaultCheckBox.Checked)
            {
                switch (dataSource)
                {
                    case DataSource.Composite:
                        return table_extendComRadioButton.Checked || input_defaultComRadioButton.Checked;
                    case DataSource.Fix:
                        return table_extendFixRadioButton.Checked || input_defaultFixRadioButton.Checked;
                    case DataSource.Formula:
                        return table_extendFormulaRadioButton.Checked || input_defaultFormulaRadioButton.Checked;
                    case DataSource.Link:
                        return table_extendLinkRadioButton.Checked || input_defaultLinkRadioButton.Checked;
                    case DataSource.Math:
                        return table_extendMathRadioButton.Checked || input_defaultMathRadioButton.Checked;
                    case DataSource.Table:
                        return table_extendTableRadioButton.Checked || input_defaultTableRadioButton.Checked;

                }
            }
            return false;
        }

        public List<LayoutItemBase> GetComChildren()
        {
            List<LayoutItemBase> list = new List<LayoutItemBase>();
            // Returns an empty list unless Composite is chosen; otherwise each toList key is
            // looked up in the owner's items, in list order.
            if (!this.compositeRadioButton.Checked)
            {
                return list;
            }
            if (toList.Count > 0)
            {
                for (int ii = 0; ii < toList.Count; ii++)
                {
                    ItemKeyProperty ip = toList[ii];
                    list.Add(item.owner.items[ip.Key]);
                }
            }
            return list;
        }

        public void SetKeepInputEnable(bool p)
        {
            // Always unchecks the keep-input box, so GetKeepInputUsed reports false until the user
            // checks it again.
            keepInputCheckBox.Checked = false;
        }

        public bool GetKeepInputUsed()
        {
            return keepInputCheckBox.Checked;
        }

        public KeyValuePair<string, string> GetMathItems()
        {
            string s1 = "", s2 = "";
            // Both keys are returned only in math mode with both operands selected; otherwise both
            // strings are empty.
            if (mathRadioButton.Checked)
            {
                if (opItem1ComboBox.SelectedIndex >= 0 && opItem2ComboBox.SelectedIndex >= 0)
                {
                    s1 = ((ItemKeyProperty)opItem1ComboBox.SelectedItem).Key;
                    s2 = ((ItemKeyProperty)opItem2ComboBox.SelectedItem).Key;
                }
            }
            return new KeyValuePair<string, string>(s1, s2);
        }
        #endregion

        public void SetFromPrinterVisible(bool visible)
        {
            // SetDataSource also sets this visibility, so a later call to it overrides this
            // setting.
            fromPrinterRadioButton.Visible = visible;
        }
    }
}
