/*
 * Handles the ItemInput editor's events that choose where an item's data comes from (link, fixed
 * value, math, formula or table) and that set its input options. Each data-source radio handler
 * follows the same path. It returns if isAutoSet is already set, then raises isAutoSet so its own
 * control changes do not re-enter other handlers. It then disables the shared option groups,
 * writes the new DataSource to item.itemBase, initialises and shows the matching tab page, adjusts
 * the data length control, raises DataSourceChanged, clears isAutoSet and finally calls
 * SetProperty. The formula buttons edit text kept in the owner layout's formulas table, and the
 * item stores only a formula number. The table handlers find the chosen table by caption in
 * tmgMng.tables and enable the key, default and extend options according to the table's kind.
 */
using System;
using System.Drawing;
using Infragistics.Win;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using neoXPartner;

namespace neoXPartner
{
    public partial class ItemInput : UserControl, ICheckPropertyData, IUIAppColorSet
    {
        #region Event Handler

        /// <summary>
        /// Runs on both check and uncheck. Unchecking only restores the main length control for
        /// non-date items, copying the link length back into it. Checking switches the item to
        /// DataSource.Link and moves the current length onto linkDataLenNumericUpDown with a range
        /// chosen by item kind. Adjusted dates get 3..4, entered date/time data gets 0..2000, and
        /// other items copy the main control's range, with dataMax replacing the Maximum when it is
        /// positive.
        /// </summary>
        private void linkRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // isAutoSet guards against re-entry: the control changes below raise other
            // CheckedChanged and SelectedIndexChanged handlers in this file, and those return at
            // once while it is true.
            if (isAutoSet) return;
            isAutoSet = true;

            // The parent selection is cleared in both branches; the checked branch selects the
            // first entry again further down once the link page has been set up.
            linkParentComboBox.SelectedIndex = -1;

            if (!linkRadioButton.Checked)
            {
                // DateTimeItem items are skipped here, so for them the main length control keeps
                // whatever visibility and value it had.
                if (item.GetType() != typeof(DateTimeItem))
                {
                    dataLenlabel.Visible = true;
                    dataLengthNumericUpDown.Visible = true;
                    dataLengthNumericUpDown.Value = linkDataLenNumericUpDown.Value;
                }

                // The unchecked branch clears the guard and returns without raising
                // DataSourceChanged or calling SetProperty.
                isAutoSet = false;
            }
            else
            {
                // Every source handler in this file (link, fixed, math, formula) turns off both
                // option groups before writing its DataSource.
                DisableGroupbox1(true, false);
                DisableGroupbox2();

                item.itemBase.dataSource = DataSource.Link;

                InitLinkPage(true);

                SetTabPage(linkTabPage);

                // A positive fixDataLen overrides the current length; zero or below leaves it. The
                // value set here is what dateTimeLinkLen and linkLen read below.
                if (fixDataLen > 0)
                {
                    dataLengthNumericUpDown.Value = fixDataLen;
                }

                // SetLockStatus is given isFixDataLength only after the forced length has been
                // applied.
                SetLockStatus(isFixDataLength);

                // For a link source the length is shown on linkDataLenNumericUpDown, so the main
                // length control and its label are hidden.
                dataLenlabel.Visible = false;
                dataLengthNumericUpDown.Visible = false;

                DateTimeItem dateItem = item as DateTimeItem;
                if (dateItem != null)
                {
                    // An adjusted date allows a link length of only 3 or 4 and stays editable;
                    // entered date/time data allows 0..2000 and is locked. If neither flag is set,
                    // the range and dateTimeLinkLenEnable keep their earlier values.
                    if (dateItem.item.isAdjust)
                    {
                        linkDataLenNumericUpDown.Minimum = 3;
                        linkDataLenNumericUpDown.Maximum = 4;

                        dateTimeLinkLenEnable = true;
                    }
                    else if (dateItem.item.isInputDateTimeData)
                    {
                        linkDataLenNumericUpDown.Minimum = 0;
                        linkDataLenNumericUpDown.Maximum = 2000;

                        dateTimeLinkLenEnable = false;
                    }

                    // The current main length is checked against the new range, and an
                    // out-of-range length becomes the Maximum. Example: an adjusted date with
                    // length 6 gives 4, while entered date data with length 8 stays 8.
                    dateTimeLinkLen = (int)dataLengthNumericUpDown.Value;

                    if (dateTimeLinkLen < linkDataLenNumericUpDown.Minimum || dateTimeLinkLen > linkDataLenNumericUpDown.Maximum)
                    {
                        dateTimeLinkLen = (int)linkDataLenNumericUpDown.Maximum;
                    }

                    // The length is in range by now, so assigning Value cannot fall outside
                    // Minimum and Maximum.
                    linkDataLenNumericUpDown.Value = dateTimeLinkLen;

                    SetLinkDatalenNumericUpDownEnable(dateTimeLinkLenEnable);
                }
                else
                {
                    decimal linkLen = dataLengthNumericUpDown.Value;
                    // Non-date items need a link length of at least 1, so a length of 0 is raised
                    // to 1 before the range is copied.
                    if (linkLen < 1)
                    {
                        linkLen = 1;
                    }
                    // Minimum and Maximum are copied before the value, so it always lies inside
                    // them; a length above the new Maximum is held to it.
                    linkDataLenNumericUpDown.Minimum = dataLengthNumericUpDown.Minimum;

                    // Example: with dataMax 20 and a current length of 30, Maximum becomes 20 and
                    // Value 20. With dataMax 0 the main control's Maximum is used instead.
                    linkDataLenNumericUpDown.Maximum = dataMax > 0 ?  dataMax : dataLengthNumericUpDown.Maximum;
                    linkDataLenNumericUpDown.Value = Math.Min(linkLen, linkDataLenNumericUpDown.Maximum);
                }

                // The parent length label is refreshed after the link length is final.
                SetParentLenLabel();

                // The first parent is selected only when the list has entries; an empty list
                // leaves SelectedIndex at -1 as cleared at the start.
                if (linkParentComboBox.Items.Count > 0)
                {
                    linkParentComboBox.SelectedIndex = 0;
                }

                // DataSourceChanged is raised while isAutoSet is still true, and SetProperty runs
                // only after the guard is cleared; the other source handlers keep the same order.
                if (DataSourceChanged != null)
                {
                    DataSourceChanged(this, new EventArgs());
                }

                isAutoSet = false;

                SetProperty();
            }
        }

        /// <summary>
        /// Unchecking clears all four fixed-kind radios (day, date, time, hour). Checking switches
        /// the item to DataSource.Fix. For date items it then picks a default kind when none of the
        /// relevant pair is set: day for a Date time type, hour otherwise. It hides the matching
        /// masked text box, since the default kind needs no typed value.
        /// </summary>
        private void fixRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            isAutoSet = true;

            if (!fixRadioButton.Checked)
            {
                // Leaving no kind chosen means the default below applies again the next time the
                // fixed source is picked.
                fixDayRadioButton.Checked = false;
                fixDateRadioButton.Checked = false;
                fixTimeRadioButton.Checked = false;
                fixHourRadioButton.Checked = false;

                isAutoSet = false;

            }
            else
            {
                DisableGroupbox2();
                DisableGroupbox1(true, false);

                item.itemBase.dataSource = DataSource.Fix;

                InitFixPage(true);

                SetTabPage(fixTabPage);

                // Date items hide the main length control for a fixed source; other items show it.
                DateTimeItem dateItem = item as DateTimeItem;
                if (dateItem != null)
                {
                    if (dateItem.item.timeType == TimeType.Date)
                    {
                        if (!fixDateRadioButton.Checked && !fixDayRadioButton.Checked)
                        {
                            fixDayRadioButton.Checked = true;
                            fixDateMaskedTextBox.Visible = false;
                        }
                    }
                    else
                    {
                        if (!fixHourRadioButton.Checked && !fixTimeRadioButton.Checked)
                        {
                            fixHourRadioButton.Checked = true;
                            fixTimeMaskedTextBox.Visible = false;
                        }
                    }

                    dataLengthNumericUpDown.Visible = false;
                    dataLenlabel.Visible = false;
                }
                else
                {
                    dataLengthNumericUpDown.Visible = true;
                    dataLenlabel.Visible = true;
                }

                // When the day/hour branch below runs, its length replaces the fixDataLen set
                // here.
                if (fixDataLen > 0)
                {
                    dataLengthNumericUpDown.Value = fixDataLen;
                }

                SetLockStatus(isFixDataLength);

                // A day or hour kind marks the fixed value as an adjustment and sets the length to
                // adjustLength, or to 4 when adjustLength is 0 or below. Example: adjustLength 3
                // gives 3, and adjustLength 0 gives 4.
                if (fixDayRadioButton.Checked || fixHourRadioButton.Checked)
                {
                    isDateTimeFixAdjust = true;
                    dataLengthNumericUpDown.Value = ((DateTimeItem)item).item.adjustLength <= 0 ? 4 : ((DateTimeItem)item).item.adjustLength;
                }
                else
                {
                    isDateTimeFixAdjust = false;
                }

                if (DataSourceChanged != null)
                {
                    DataSourceChanged(this, new EventArgs());
                }

                isAutoSet = false;

                SetProperty();
            }
        }

        /// <summary>
        /// Switches the item to DataSource.Math and shows the length control. Adjusted date items
        /// are held to 3..4 and editable unless readOnly; an adjustLength outside that range is
        /// written back to the item as 4. Other date items get 0..2000, locked, with the length of
        /// the date or hour input format string. Non-date items keep their current length and
        /// range.
        /// </summary>
        private void mathRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            isAutoSet = true;
            if (!mathRadioButton.Checked)
            {
                isAutoSet = false;
            }
            else
            {
                DisableGroupbox2();
                DisableGroupbox1(true, false);

                item.itemBase.dataSource = DataSource.Math;

                InitMathPage(true);

                SetTabPage(mathTabPage);

                SetLockStatus(isFixDataLength);

                dataLengthNumericUpDown.Visible = true;
                dataLenlabel.Visible = true;

                DateTimeItem dateItem = item as DateTimeItem;
                if (dateItem != null)
                {
                    if (dateItem.item.isAdjust)
                    {
                        dataLengthNumericUpDown.Minimum = 3;
                        dataLengthNumericUpDown.Maximum = 4;
                        dataLengthNumericUpDown.Enabled = !readOnly;

                        // Example: an adjustLength of 0 or 6 is stored back on the item as 4
                        // before being shown, while 3 stays 3.
                        if (dateItem.item.adjustLength < 3 || dateItem.item.adjustLength > 4)
                        {
                            dateItem.item.adjustLength = 4;
                        }

                        dataLengthNumericUpDown.Value = dateItem.item.adjustLength;
                    }
                    else
                    {
                        dataLengthNumericUpDown.Minimum = 0;
                        dataLengthNumericUpDown.Maximum = 2000;
                        dataLengthNumericUpDown.Enabled = false;

                        // The length equals the number of characters in the active input format; a
                        // Date time type uses date.inputFormat and any other type uses
                        // hour.inputFormat.
                        dataLengthNumericUpDown.Value = (dateItem.item.timeType == TimeType.Date) ? dateItem.item.date.inputFormat.Length : dateItem.item.hour.inputFormat.Length;
                    }
                }

                if (DataSourceChanged != null)
                {
                    DataSourceChanged(this, new EventArgs());
                }

                isAutoSet = false;

                SetProperty();
            }
        }

        /// <summary>
        /// Switches the item to DataSource.Formula. The length control is locked and fixed length
        /// is unchecked and disabled, because forMula_FormulaChanged later sets the length from the
        /// formula's print length. Non-date items start from a length of 1.
        /// </summary>
        private void formulaRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            isAutoSet = true;
            if (!formulaRadioButton.Checked)
            {
                isAutoSet = false;
            }
            else
            {
                DisableGroupbox2();
                DisableGroupbox1(true, false);

                item.itemBase.dataSource = DataSource.Formula;
                InitFormulaPage(true);

                SetTabPage(formulaTabPage);

                dataLengthNumericUpDown.Enabled = false;

                DateTimeItem dateItem = item as DateTimeItem;
                if (dateItem == null)
                {
                    dataLengthNumericUpDown.Value = 1;
                }

                // isAutoSetLock brackets the fixed-length checkbox change, the same pattern
                // InitFormula uses; it is a separate flag from isAutoSet.
                isAutoSetLock = true;

                fixDataLenCheckBox.Checked = false;
                fixDataLenCheckBox.Enabled = false;

                isAutoSetLock = false;

                forMula.ShowErrorMsg = true;

                dataLengthNumericUpDown.Visible = true;
                dataLenlabel.Visible = true;

                // When the previous item state (oldItem) was not a formula source, the editor is
                // emptied, with ShowErrorMsg switched off only for that SetFormula call.
                if (!oldItem.IsDataSourceFormula())
                {
                    forMula.ShowErrorMsg = false;
                    forMula.SetFormula("");
                    forMula.ShowErrorMsg = true;
                }

                if (DataSourceChanged != null)
                {
                    DataSourceChanged(this, new EventArgs());
                }

                isAutoSet = false;

                SetProperty();
            }
        }

        /// <summary>
        /// Creates the FormulaInput once, places it in panelSP8 at the formula tab page's size, and
        /// ties it to this item's id and owner layout before Init. If the item is a formula source
        /// with extendFlag 0, the method also selects the formula radio and loads the text stored
        /// under formulaNo. It uses an empty string when the owner has no such entry, then sets the
        /// length and turns fixed length off.
        /// </summary>
        private void InitFormula()
        {
            if (forMula == null)
            {
                forMula = new FormulaInput();
            }

            forMula.itemId = item.itemBase.id;

            panelSP8.Controls.Add(forMula);
            forMula.Left = 0;
            forMula.Top = 0;
            forMula.Width = formulaTabPage.Width;
            forMula.Height = formulaTabPage.Height;
            forMula.ownerLayout = item.owner;
            forMula.Init();

            if (item.itemBase.extendFlag == 0 && item.IsDataSource(DataSource.Formula))
            {
                formulaRadioButton.Checked = true;
                SetTabPage(formulaTabPage);
                string formula = "";
                if (item.owner.formulas.ContainsKey(item.itemBase.formulaNo))
                {
                    formula = item.owner.formulas[item.itemBase.formulaNo];
                }
                forMula.SetFormula(formula);
                dataLengthNumericUpDown.Enabled = false;

                // Length source: an adjusted date uses adjustLength, and entered date/time data
                // uses GetInputDataLen. When both flags are set, GetInputDataLen wins because it
                // is applied second. Every other item uses printLen.
                bool isAdjustDateTime = false;

                DateTimeItem dateItem = item as DateTimeItem;
                if (dateItem != null)
                {
                    if (dateItem.item.isAdjust)
                    {
                        isAdjustDateTime = true;
                        dataLengthNumericUpDown.Value = dateItem.item.adjustLength;
                    }

                    if (dateItem.item.isInputDateTimeData)
                    {
                        isAdjustDateTime = true;
                        dataLengthNumericUpDown.Value = dateItem.GetInputDataLen();
                    }
                }

                if (!isAdjustDateTime)
                {
                    dataLengthNumericUpDown.Value = item.itemBase.printLen;
                }

                // isAutoSetLock is raised around the fixed-length checkbox change, as in
                // formulaRadioButton_CheckedChanged.
                isAutoSetLock = true;
                fixDataLenCheckBox.Checked = false;
                fixDataLenCheckBox.Enabled = false;
                isAutoSetLock = false;
            }

            // Removing the handler before adding it keeps a single subscription when InitFormula
            // runs more than once on the same FormulaInput.
            forMula.FormulaChanged -= forMula_FormulaChanged;
            forMula.FormulaChanged += forMula_FormulaChanged;
        }

        /// <summary>
        /// Copies the formula's print length into the data length unless the item is an extended
        /// table or a default. A print length below the control's Minimum keeps the current value,
        /// and one above Maximum is cut to Maximum. Adjusted dates are then held to 3..4. Example:
        /// with range 1..100, printLen 150 gives 100; for an adjusted date, printLen 2 gives 3.
        /// SetProperty runs in every case.
        /// </summary>
        private void forMula_FormulaChanged(object sender, EventArgs e)
        {
            if (!IsExtendTable() && !IsDefault())
            {
                int len = forMula.printLen;

                if (len < dataLengthNumericUpDown.Minimum)
                {
                    len = (int)dataLengthNumericUpDown.Value;
                }
                if (len > dataLengthNumericUpDown.Maximum)
                {
                    len = (int)dataLengthNumericUpDown.Maximum;
                }

                DateTimeItem dateItem = item as DateTimeItem;
                if (dateItem != null)
                {
                    if (dateItem.item.isAdjust)
                    {
                        if (len < 3)
                        {
                            len = 3;
                        }

                        if (len > 4)
                        {
                            len = 4;
                        }
                    }
                }

                dataLengthNumericUpDown.Value = len;

                // FixORTableORComDataChanged is raised only when the length was updated, not for
                // extended-table or default items.
                if (FixORTableORComDataChanged != null)
                {
                    FixORTableORComDataChanged(this, new EventArgs());
                }
            }

            SetProperty();
        }

        /// <summary>
        /// Only raises DataSourceChanged and calls SetProperty. Unlike the other source handlers it
        /// writes no DataSource to the item and does the same work on uncheck as on check.
        /// </summary>
        private void fromPrinterRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            isAutoSet = true;

            if (DataSourceChanged != null)
            {
                DataSourceChanged(this, new EventArgs());
            }


            isAutoSet = false;

            SetProperty();
        }

        /// <summary>
        /// The plain option checkboxes have no side effects beyond SetProperty and are ignored
        /// while isAutoSet is set.
        /// </summary>
        private void mustInputCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            SetProperty();
        }

        private void mustFullCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            SetProperty();
        }

        /// <summary>
        /// For a PriceItem, requiring a non-zero value also turns on must-input, and unchecking
        /// leaves must-input as it is. isAutoSet is not raised here, so
        /// mustInputCheckBox_CheckedChanged calls SetProperty as well.
        /// </summary>
        private void notZeroCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            if (item is PriceItem)
            {
                if (notZeroCheckBox.Checked)
                {
                    mustInputCheckBox.Checked = true;
                }
            }
            SetProperty();
        }

        private void fullAutoEndCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            SetProperty();
        }

        private void allowScannerCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            // The scanner options are kept consistent both ways: turning scanning off clears
            // scan-only here, and turning scan-only on sets scanning in
            // scanOnlyCheckBox_CheckedChanged.
            if (!allowScannerCheckBox.Checked)
            {
                scanOnlyCheckBox.Checked = false;
            }

            SetProperty();
        }

        private void scanOnlyCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            if (scanOnlyCheckBox.Checked)
            {
                allowScannerCheckBox.Checked = true;
            }

            SetProperty();
        }

        /// <summary>
        /// The first block runs even while isAutoSet is true, so the change-formula buttons follow
        /// this checkbox whether code or the user changed it. When neither auto nor key change is
        /// checked, both change formulas are dropped from the item: their numbers become 0 and
        /// their cached strings empty. The buttons are also hidden when
        /// ProgramSetting.IsVerProOrAddVerDev returns false.
        /// </summary>
        private void autoChangeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!autoChangeCheckBox.Checked && !keyChangeCheckBox.Checked)
            {
                changeFormulaButton.Enabled = false;
                changeSaveFormulaButton.Enabled = false;

                item.itemBase.formulaTempInputData = 0;
                item.formulaTempInputDataString = "";
                item.itemBase.formulaTempInputSave = 0;
                item.formulaTempInputSaveString = "";

                if (!ProgramSetting.IsVerProOrAddVerDev())
                {
                    changeFormulaButton.Visible = false;
                    changeSaveFormulaButton.Visible = false;

                }
            }
            else
            {
                changeFormulaButton.Enabled = !readOnly;
                changeSaveFormulaButton.Enabled = !readOnly;
            }

            // The steps below change other checkboxes, so they are guarded and skipped during
            // programmatic changes.
            if (isAutoSet) return;

            isAutoSet = true;

            if (!autoChangeCheckBox.Checked && !keyChangeCheckBox.Checked)
            {
                changeSavedCheckBox.Enabled = false;
                changeSavedCheckBox.Checked = false;
            }
            else
            {
                changeAfterClearCheckBox.Enabled =  !readOnly ;
                changeSavedCheckBox.Enabled = !readOnly;
            }

            // Auto change and key change exclude each other; checking auto change clears key
            // change.
            if (autoChangeCheckBox.Checked)
            {
                keyChangeCheckBox.Checked = false;
            }

            // Clear-after-change and saved-change exclude each other; if both are on, saved-change
            // is kept and clear-after-change is turned off.
            if (changeAfterClearCheckBox.Checked && changeSavedCheckBox.Checked)
            {
                changeAfterClearCheckBox.Checked = false;
            }

            isAutoSet = false;

            // Button colours are refreshed after the guard is cleared and before SetProperty.
            SetFormulaButtonTextColor();
            SetProperty();
        }

        /// <summary>
        /// Disabling auto change clears and disables keep-input. Re-enabling auto change does not
        /// enable keep-input again here.
        /// </summary>
        private void autoChangeCheckBox_EnabledChanged(object sender, EventArgs e)
        {
            if (!autoChangeCheckBox.Enabled)
            {
                keepInputCheckBox.Checked = false;
                keepInputCheckBox.Enabled = false;
            }
        }

        /// <summary>
        /// Mirrors autoChangeCheckBox_CheckedChanged, except that checking key change clears auto
        /// change. It also does not settle the clear-after/saved pair, so both may remain checked.
        /// </summary>
        private void keyChangeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!autoChangeCheckBox.Checked && !keyChangeCheckBox.Checked)
            {
                changeFormulaButton.Enabled = false;
                changeSaveFormulaButton.Enabled = false;

                item.itemBase.formulaTempInputData = 0; 
                item.formulaTempInputDataString = ""; 
                item.itemBase.formulaTempInputSave = 0; 
                item.formulaTempInputSaveString = ""; 

                if (!ProgramSetting.IsVerProOrAddVerDev())
                {
                    changeFormulaButton.Visible = false;
                    changeSaveFormulaButton.Visible = false;

                }
            }
            else
            {
                changeFormulaButton.Enabled = !readOnly;
                changeSaveFormulaButton.Enabled = !readOnly;
            }

            if (isAutoSet) return;

            isAutoSet = true;

            if (!autoChangeCheckBox.Checked && !keyChangeCheckBox.Checked)
            {
                changeSavedCheckBox.Enabled = false;
                changeSavedCheckBox.Checked = false;
            }
            else
            {
                changeAfterClearCheckBox.Enabled = !readOnly;
                changeSavedCheckBox.Enabled = !readOnly;
            }

            if (keyChangeCheckBox.Checked)
            {
                autoChangeCheckBox.Checked = false;
            }

            isAutoSet = false;

            SetFormulaButtonTextColor();
            SetProperty();
        }

        /// <summary>
        /// Like autoChangeCheckBox_EnabledChanged: disabling key change clears and disables
        /// keep-input.
        /// </summary>
        private void keyChangeCheckBox_EnabledChanged(object sender, EventArgs e)
        {
            if (!keyChangeCheckBox.Enabled)
            {
                keepInputCheckBox.Checked = false;
                keepInputCheckBox.Enabled = false;
            }
        }

        /// <summary>
        /// The two options exclude each other only while auto change is checked; with key change
        /// alone, both clear-after and saved may be on.
        /// </summary>
        private void changeSavedCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            if (autoChangeCheckBox.Checked && changeSavedCheckBox.Checked)
            {
                changeAfterClearCheckBox.Checked = false;
            }

            SetProperty();
        }

        private void changeAfterClearCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            if (autoChangeCheckBox.Checked && changeAfterClearCheckBox.Checked)
            {
                changeSavedCheckBox.Checked = false;
            }
            SetProperty();

        }

        /// <summary>
        /// Edits the formula whose number is in itemBase.formulaTempInputData, where 0 or below
        /// means none. After OK, empty text with an existing number resets the number to 0 and
        /// calls CheckFreeFormulaData. Changed text with a number overwrites that entry, and new
        /// text with no number is added with AddAFormula, keeping the returned number. Unchanged
        /// text, or empty text with no number, changes nothing and skips SetProperty.
        /// </summary>
        private void changeFormulaButton_Click(object sender, EventArgs e)
        {
            using FormulaInputForm formulaInputForm = new FormulaInputForm();

            short alStepFormulaNo = item.itemBase.formulaTempInputData;

            formulaInputForm.isFormulaCheck = true;
            formulaInputForm.ownerLayout = item.owner;
            formulaInputForm.itemId = item.itemBase.id;
            formulaInputForm.Init();
            // With a positive number the stored text is loaded for editing; otherwise the dialog
            // starts empty.
            if (alStepFormulaNo > 0)
            {
                formulaInputForm.SetFormula(item.owner.formulas[alStepFormulaNo]);
            }
            else
            {
                formulaInputForm.SetFormula("");
            }

            if (formulaInputForm.ShowDialog() == DialogResult.OK)
            {
                string alStepFormula = formulaInputForm.GetFormula();

                // The button colour is reset from whether any text remains, before the item is
                // compared.
                changeFormulaButton.ResetFormulaColor(alStepFormula != "");

                bool isDirty = false;

                if (alStepFormula == "" && alStepFormulaNo > 0)
                {
                    item.itemBase.formulaTempInputData = 0;
                    item.owner.CheckFreeFormulaData();
                    isDirty = true;
                }
                else if (alStepFormulaNo > 0 && alStepFormula != item.owner.formulas[alStepFormulaNo])
                {
                    // The item keeps the same number; only the text stored under it in
                    // owner.formulas is replaced.
                    item.owner.formulas[alStepFormulaNo] = alStepFormula;
                    isDirty = true;
                }
                else if (alStepFormulaNo <= 0 && alStepFormula != "")
                {
                    item.itemBase.formulaTempInputData = item.owner.AddAFormula(alStepFormula);
                    isDirty = true;
                }

                if (isDirty)
                {
                    SetProperty();
                }
            }
        }

        /// <summary>
        /// Same flow as changeFormulaButton_Click, applied to itemBase.formulaTempInputSave.
        /// </summary>
        private void changeSaveFormulaButton_Click(object sender, EventArgs e)
        {
            using FormulaInputForm formulaInputForm = new FormulaInputForm();

            short formulaNo = item.itemBase.formulaTempInputSave;

            formulaInputForm.isFormulaCheck = true;
            formulaInputForm.ownerLayout = item.owner;
            formulaInputForm.itemId = item.itemBase.id;
            formulaInputForm.Init();

            if (formulaNo > 0)
            {
                formulaInputForm.SetFormula(item.owner.formulas[formulaNo]);
            }
            else
            {
                formulaInputForm.SetFormula("");
            }


            if (formulaInputForm.ShowDialog() == DialogResult.OK)
            {
                string alStepFormula = formulaInputForm.GetFormula();

                changeSaveFormulaButton.ResetFormulaColor(alStepFormula != "");

                bool isDirty = false;

                if (alStepFormula == "" && formulaNo > 0)
                {
                    item.itemBase.formulaTempInputSave = 0;
                    item.owner.CheckFreeFormulaData();
                    isDirty = true;
                }
                else if (formulaNo > 0 && alStepFormula != item.owner.formulas[formulaNo])
                {
                    item.owner.formulas[formulaNo] = alStepFormula;
                    isDirty = true;
                }
                else if (formulaNo <= 0 && alStepFormula != "")
                {
                    item.itemBase.formulaTempInputSave = item.owner.AddAFormula(alStepFormula);
                    isDirty = true;
                }

                if (isDirty)
                {
                    SetProperty();
                }
            }
        }

        /// <summary>
        /// Same flow for itemBase.formulaCheckInput, but the dialog is opened with isFormulaCheck
        /// false, unlike the two change-formula buttons.
        /// </summary>
        private void formulaCheckInputButton_Click(object sender, EventArgs e)
        {
            using FormulaInputForm formulaInputForm = new FormulaInputForm();

            short formulaNo = item.itemBase.formulaCheckInput;

            formulaInputForm.isFormulaCheck = false;
            formulaInputForm.ownerLayout = item.owner;
            formulaInputForm.itemId = item.itemBase.id;
            formulaInputForm.Init();

            if (formulaNo > 0)
            {
                formulaInputForm.SetFormula(item.owner.formulas[formulaNo]);
            }
            else
            {
                formulaInputForm.SetFormula("");
            }

            if (formulaInputForm.ShowDialog() == DialogResult.OK)
            {
                string formula = formulaInputForm.GetFormula();

                formulaCheckInputButton.ResetFormulaColor(formula != "");

                bool isDirty = false;

                if (formula == "" && formulaNo > 0)
                {
                    item.itemBase.formulaCheckInput = 0;
                    item.owner.CheckFreeFormulaData();
                    isDirty = true;
                }
                else if (formulaNo > 0 && formula != item.owner.formulas[formulaNo])
                {
                    item.owner.formulas[formulaNo] = formula;
                    isDirty = true;
                }
                else if (formulaNo <= 0 && formula != "")
                {
                    item.itemBase.formulaCheckInput = item.owner.AddAFormula(formula);
                    isDirty = true;
                }

                if (isDirty)
                {
                    SetProperty();
                }
            }
        }

        /// <summary>
        /// Keep-input and the save formula exclude each other. Checking keep-input locks the
        /// save-formula button and sets formulaTempInputSave to 0. Unchecking re-enables the button
        /// only when not readOnly and auto or key change is checked. There is no isAutoSet check,
        /// so SetProperty also runs for programmatic changes.
        /// </summary>
        private void keepInputCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            keepInputComboBox.Enabled = !readOnly && keepInputCheckBox.Checked;

            if (keepInputCheckBox.Checked)
            {
                changeSaveFormulaButton.Enabled = false;

                item.itemBase.formulaTempInputSave = 0;
            }
            else
            {
                changeSaveFormulaButton.Enabled = !readOnly && (autoChangeCheckBox.Checked || keyChangeCheckBox.Checked);
            }

            SetProperty();
        }

        private void keepInputComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetProperty();
        }

        /// <summary>
        /// Refills the field list for the table chosen by caption and sets the key, default and
        /// extend options for that table's kind. Mark and Image fields are left out, so list
        /// positions need not match field indexes. Multi, store and tax tables have default and
        /// extend forced off and disabled. Code tables have them unchecked but editable unless
        /// readOnly. Both cases hide the extend group and show the table tab.
        /// </summary>
        private void tableComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            isAutoSet = true;

            int tableSelectedIndex = tableComboBox.SelectedIndex;

            if (tableSelectedIndex < 0)
            {
                isAutoSet = false;
                return;
            }

            Table table = null;
            // The loop does not break, so if captions repeat the last matching table is used;
            // ResetTableKeyItem and tableFieldComboBox_SelectedIndexChanged search the same way.
            foreach (Table t in tmgMng.tables)
            {
                if (t.header.caption == tableComboBox.Items[tableComboBox.SelectedIndex].ToString())
                {
                    table = t;
                }
            }

            if (table == null)
            {
                isAutoSet = false;
                return;
            }

            bool isIgnoreKeyField = false;

            tableFieldComboBox.Items.Clear();

            for (int i = 0; i < table.fields.Count; i++)
            {
                if (isIgnoreKeyField && i == table.header.keyFieldIndex - 1)
                {
                    continue;
                }

                neoXTableField field = table.fields[i];
                if (field.type != TableFieldType.Mark && field.type != TableFieldType.Image)
                {
                    tableFieldComboBox.Items.Add(field.caption);
                }
            }

            if (table.IsCodeTable())
            {
                // Code tables always use list entry 1, the second field remaining after Mark and
                // Image fields are skipped, and the list is locked.
                tableFieldComboBox.SelectedIndex = 1;
                tableFieldComboBox.Enabled = false;
            }
            else
            {
                tableFieldComboBox.Enabled = !readOnly;
            }

            #region 店舗情報の場合
            if (table.IsStoreTable())
            {
                usePrinterStoreCheckBox.Visible = true;
                // The store checkbox starts as the inverse of isNotUserPrinterStoreInfo; while it
                // is checked, the key item list is locked.
                usePrinterStoreCheckBox.Checked = !item.itemBase.isNotUserPrinterStoreInfo;

                if (usePrinterStoreCheckBox.Checked)
                {
                    keyItemComboBox.Enabled = false;
                }
                else
                {
                    keyItemComboBox.Enabled = !readOnly;
                }
            }
            else
            {
                usePrinterStoreCheckBox.Visible = false;
            }
            #endregion

            if (FixORTableORComDataChanged != null)
            {
                FixORTableORComDataChanged(this, new EventArgs());
            }

            // The key item controls are disabled for every table here, overriding the store-table
            // choice above; ResetTableKeyItem enables them again when a field is chosen.
            label21.Enabled = false;
            keyItemComboBox.Enabled = false;

            if (table.IsMultiTable() || table.IsStoreTable() || table.IsTaxTable()) 
            {
                tableExtendCheckBox.Checked = false;
                tableExtendCheckBox.Enabled = false;

                tableDefaultCheckBox.Checked = false;
                tableDefaultCheckBox.Enabled = false;

                table_extendComRadioButton.Checked = false;
                table_extendFixRadioButton.Checked = false;
                table_extendFormulaRadioButton.Checked = false;
                table_extendLinkRadioButton.Checked = false;
                table_extendMathRadioButton.Checked = false;
                table_extendTableRadioButton.Checked = false;

                table_extendGroupBox.Visible = false;

                SetTabPage(tableTabPage);
            }

            if (table.IsCodeTable())
            {
                tableExtendCheckBox.Checked = false;
                tableExtendCheckBox.Enabled = !readOnly;

                tableDefaultCheckBox.Checked = false;
                tableDefaultCheckBox.Enabled = !readOnly;

                table_extendComRadioButton.Checked = false;
                table_extendFixRadioButton.Checked = false;
                table_extendFormulaRadioButton.Checked = false;
                table_extendLinkRadioButton.Checked = false;
                table_extendMathRadioButton.Checked = false;
                table_extendTableRadioButton.Checked = false;

                table_extendGroupBox.Visible = false;

                SetTabPage(tableTabPage);
            }

            isAutoSet = false;

            SetProperty();
        }

        /// <summary>
        /// Fills keyItemComboBox with the owner's items that read this table's key field. It does
        /// so only for multi, store and tax tables, when the chosen field is not the key itself
        /// and, for store tables, printer store info is off. keyFieldIndex is 1-based: fields are
        /// read at keyFieldIndex - 1 but compared with tableFieldNo as is. In a discount layout, an
        /// item with a discount group other than NONE is listed only when its group equals this
        /// item's.
        /// </summary>
        private void ResetTableKeyItem()
        {
            string fieldName = tableFieldComboBox.SelectedItem.ToString();
            Table table = null;
            foreach (Table t in tmgMng.tables)
            {
                if (t.header.caption == tableComboBox.Items[tableComboBox.SelectedIndex].ToString())
                {
                    table = t;
                }
            }
            if (table == null) return;

            if (!table.IsMultiTable() && !table.IsStoreTable() && !table.IsTaxTable())
            {
                label21.Enabled = false;
                keyItemComboBox.Enabled = false;
                keyItemComboBox.Items.Clear();
                return;
            }

            // Choosing the key field itself, or a store table that uses printer store info, leaves
            // no key item to pick.
            if (fieldName == table.fields[table.header.keyFieldIndex - 1].caption || 
                (table.IsStoreTable() && usePrinterStoreCheckBox.Checked))
            {
                label21.Enabled = false;
                keyItemComboBox.Enabled = false;
                keyItemComboBox.Items.Clear();
            }
            else
            {
                label21.Enabled = !readOnly;
                keyItemComboBox.Enabled = !readOnly;
                keyItemComboBox.Items.Clear();
                foreach (LayoutItemBase itemBase in item.owner.items)
                {
                    if (itemBase.owner.owner.IsDiscLayout())
                    {
                        //割引明細レイアウトを判定
                        if (itemBase.itemBase.discountGroup != DiscountGroupsEnum.DISCOUNT_GROUP_NONE)
                        {
                            if (itemBase.itemBase.discountGroup != item.itemBase.discountGroup)
                            {
                                continue;
                            }
                        }
                    }
                    if (itemBase.IsDataSource(DataSource.Table))
                    {
                        if (itemBase.itemBase.tableId == table.header.id && itemBase.itemBase.tableFieldNo == table.header.keyFieldIndex)
                        {
                            ItemKeyProperty itemKeyProperty = new ItemKeyProperty();
                            itemKeyProperty.Caption = itemBase.itemBase.caption;
                            itemKeyProperty.Key = itemBase.itemBase.id;
                            keyItemComboBox.Items.Add(itemKeyProperty);
                        }
                    }
                }

                if (keyItemComboBox.Items.Count > 0)
                {
                    // The last candidate is selected, so when several items match, the one
                    // furthest down owner.items becomes the default.
                    keyItemComboBox.SelectedIndex = keyItemComboBox.Items.Count - 1;
                }
            }
        }

        /// <summary>
        /// Sets the allowed input options, the data length and the store, default and extend
        /// options for the chosen field. A temporary table turns both option groups off. Otherwise
        /// the options are enabled only for the key field (with printer store info off on a store
        /// table) or for any field of a code table. The length becomes the field size clamped to
        /// the length control's range; e.g. size 50 with range 1..20 gives 20.
        /// </summary>
        private void tableFieldComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            isAutoSet = true;

            int tableFieldSelectedIndex = tableFieldComboBox.SelectedIndex;

            if (tableFieldSelectedIndex < 0)
            {
                isAutoSet = false;
                return;
            }

            string fieldName = tableFieldComboBox.SelectedItem.ToString();

            int tableSelectedIndex = tableComboBox.SelectedIndex;

            if (tableSelectedIndex < 0)
            {
                isAutoSet = false;
                return;
            }

            Table table = null;
            foreach (Table tmpTable in tmgMng.tables)
            {
                if (tmpTable.header.caption == tableComboBox.Items[tableComboBox.SelectedIndex].ToString())
                {
                    table = tmpTable;
                }
            }

            if (table == null)
            {
                isAutoSet = false;
                return;
            }

            if (table.header.isTempTable)
            {
                //¥ﾗｺｰﾄﾞ参照時店別会計データ再更新対応時にテンポラリー品種子レイアウトは、「属性駆動」、「入力カスタマイズ」を不可（上書き日２０２１．２．２４）
                DisableGroupbox1(true, false);
                DisableGroupbox2();
            }
            else
            {
                // && binds tighter than ||, so this reads: (key field and not a printer-store
                // store table) or a code table.
                if (fieldName == table.fields[table.header.keyFieldIndex - 1].caption &&
                    (!table.IsStoreTable() || !usePrinterStoreCheckBox.Checked) || table.IsCodeTable())
                {
                    //購買では肉商品の入力属性は使用できる。
                    EnableGroupbox1(!isBeefItem);
                    inputPropertyGroupBox.Enabled = !readOnly;

                    //入力属性の自動切替えと切換え後クリアの論理整合性を
                    if (!autoChangeCheckBox.Checked && !keyChangeCheckBox.Checked)
                    {
                        changeSavedCheckBox.Enabled = false;
                    }
                }
                else
                {
                    DisableGroupbox1(true, false);
                    DisableGroupbox2();
                }
            }

            neoXTableField field = null;

            // The field is found by caption, taking the first match.
            foreach (neoXTableField tmpField in table.fields)
            {
                if (tmpField.caption == fieldName)
                {
                    field = tmpField;
                    break;
                }
            }

            if (field != null)
            {
                decimal inputLenValue = field.fieldSize;

                if (inputLenValue < dataLengthNumericUpDown.Minimum)
                {
                    inputLenValue = dataLengthNumericUpDown.Minimum;
                }
                else if (inputLenValue > dataLengthNumericUpDown.Maximum)
                {
                    inputLenValue = dataLengthNumericUpDown.Maximum;
                }

                dataLengthNumericUpDown.Value = inputLenValue;
            }

            #region  店舗情報の場合のキー設定
            // Choosing the key field turns printer store info on. For another field, it is turned
            // off only when another item already reads the key field with printer store info off
            // (LayoutHasKeyItem), so that item can be listed as the key; otherwise it is turned
            // on.
            if (table.IsStoreTable())
            {
                if (fieldName == table.fields[table.header.keyFieldIndex - 1].caption)
                {
                    usePrinterStoreCheckBox.Checked = true;
                }
                else
                {
                    if (LayoutHasKeyItem(table.header.id, table.header.keyFieldIndex))
                    {
                        usePrinterStoreCheckBox.Checked = false;
                    }
                    else
                    {
                        usePrinterStoreCheckBox.Checked = true;
                    }
                }
            }
            #endregion

            if (FixORTableORComDataChanged != null)
            {
                FixORTableORComDataChanged(this, new EventArgs());
            }

            // Runs after usePrinterStoreCheckBox is settled, because it reads that checkbox for
            // store tables.
            ResetTableKeyItem();

            // For multi and tax tables, default and extend are editable only for the key field;
            // for store tables, only for the key field with printer store info off. In every
            // branch they are unchecked, the extend radios cleared, the extend group hidden and
            // the table tab shown.
            if (table.IsMultiTable() || table.IsTaxTable()) 
            {
                if (fieldName == table.fields[table.header.keyFieldIndex - 1].caption)
                {
                    tableDefaultCheckBox.Checked = false;
                    tableDefaultCheckBox.Enabled = !readOnly;

                    tableExtendCheckBox.Checked = false;
                    tableExtendCheckBox.Enabled = !readOnly;

                    table_extendComRadioButton.Checked = false;
                    table_extendFixRadioButton.Checked = false;
                    table_extendFormulaRadioButton.Checked = false;
                    table_extendLinkRadioButton.Checked = false;
                    table_extendMathRadioButton.Checked = false;
                    table_extendTableRadioButton.Checked = false;

                    table_extendGroupBox.Visible = false;

                    SetTabPage(tableTabPage);
                }
                else
                {
                    tableDefaultCheckBox.Checked = false;
                    tableDefaultCheckBox.Enabled = false;

                    tableExtendCheckBox.Checked = false;
                    tableExtendCheckBox.Enabled = false;

                    table_extendComRadioButton.Checked = false;
                    table_extendFixRadioButton.Checked = false;
                    table_extendFormulaRadioButton.Checked = false;
                    table_extendLinkRadioButton.Checked = false;
                    table_extendMathRadioButton.Checked = false;
                    table_extendTableRadioButton.Checked = false;

                    table_extendGroupBox.Visible = false;

                    SetTabPage(tableTabPage);
                }
            }

            if (table.IsStoreTable())
            {
                if (fieldName == table.fields[table.header.keyFieldIndex - 1].caption && !usePrinterStoreCheckBox.Checked)
                {
                    tableDefaultCheckBox.Checked = false;
                    tableDefaultCheckBox.Enabled = !readOnly;

                    tableExtendCheckBox.Checked = false;
                    tableExtendCheckBox.Enabled = !readOnly;

                    table_extendComRadioButton.Checked = false;
                    table_extendFixRadioButton.Checked = false;
                    table_extendFormulaRadioButton.Checked = false;
                    table_extendLinkRadioButton.Checked = false;
                    table_extendMathRadioButton.Checked = false;
                    table_extendTableRadioButton.Checked = false;

                    table_extendGroupBox.Visible = false;

                    SetTabPage(tableTabPage);
                }
                else
                {
                    tableDefaultCheckBox.Checked = false;
                    tableDefaultCheckBox.Enabled = false;

                    tableExtendCheckBox.Checked = false;
                    tableExtendCheckBox.Enabled = false;

                    table_extendComRadioButton.Checked = false;
                    table_extendFixRadioButton.Checked = false;
                    table_extendFormulaRadioButton.Checked = false;
                    table_extendLinkRadioButton.Checked = false;
                    table_extendMathRadioButton.Checked = false;
                    table_extendTableRadioButton.Checked = false;

                    table_extendGroupBox.Visible = false;

                    SetTabPage(tableTabPage);
                }
            }
            isAutoSet = false;

            SetProperty();
        }

        /// <summary>
        /// Locks the item to an extended fixed value of zeros as wide as the table's key field.
        /// Both option groups are turned off, default and extend are disabled, and extend is
        /// checked with the fixed radio. Example: a key field size of 6 fills fixTextBox with six
        /// zeros. isAutoSet is saved and restored rather than cleared, so a caller already inside a
        /// guarded section keeps its guard.
        /// </summary>
        private void SetChildLayoutTableKey(Table t)
        {
            DisableGroupbox1(true, false);
            DisableGroupbox2();

            bool old = isAutoSet;
            isAutoSet = true;
            tableDefaultCheckBox.Enabled = false;
            tableExtendCheckBox.Enabled = false;

            tableExtendCheckBox.Checked = true;
            table_extendFixRadioButton.Checked = true;
            fixTextBox.Text = new string('0', (int)t.fields[t.header.keyFieldIndex - 1].fieldSize);
            isAutoSet = old;
        }

        //指定テーブル、指定キー番号を既にキーにしているレイアウトが存在するか。
        private bool LayoutHasKeyItem(int tableNo, int tableKeyNo)
        {
            // The current item is skipped by id. For a store table only items with
            // isNotUserPrinterStoreInfo set count; for any other table, every item reading field
            // tableKeyNo of table tableNo counts. The first match returns true.
            Table tmpTable = tmgMng.GetTable(tableNo);

            foreach (LayoutItemBase itemBase in item.owner.items)
            {
                if(itemBase.itemBase.id != item.itemBase.id )
                {
                    if (itemBase.IsDataSource(DataSource.Table))
                    {
                        if (itemBase.itemBase.tableId == tableNo && itemBase.itemBase.tableFieldNo == tableKeyNo)
                        {
                            if (tmpTable.IsStoreTable())
                            {
                                if (itemBase.itemBase.isNotUserPrinterStoreInfo)
                                    return true;
                            }
                            else
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        #endregion
    }

}
