/*
 * Loads one layout item into the input-properties panel so it can be edited. Init first climbs
 * four owner levels to reach the table, image and keep-input managers, and keeps a copy of the
 * item. It then clears every data-source choice, works out the length to show, and checks the
 * radio button for each data source the item reports. Per-source page builders fill the tab
 * control through SetTabPage, and each runs only once per Init because of its isInited flag. After
 * that Init sets the input-property check boxes, the table default and extend options, the
 * keep-input choices and the length locking. isAutoSet stays true for the whole fill and is
 * cleared at the end, and isInitAll stops a second Init.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

namespace neoXPartner
{
    public partial class ItemInput : UserControl, ICheckPropertyData, IUIAppColorSet
    {
        #region 初始化
        /// <summary>
        /// Returns without touching any control if the panel is already initialized, if the item or
        /// any of its four owner levels is null, or if any of the three managers is missing.
        /// </summary>
        public void Init(LayoutItemBase item)
        {
            // isInitAll is set true only at the very end, so an early return from a null check
            // below leaves it false and a later call can try again.
            if (isInitAll) return;//防止重复初始化
            if (item == null) return;
            if (item.owner == null) return;
            if (item.owner.owner == null) return;
            if (item.owner.owner.owner == null) return;
            if (item.owner.owner.owner.owner == null) return;
            // Each owner level is checked before the next one is dereferenced, so this four-step
            // chain is known to be non-null here.
            TableManager tmg = item.owner.owner.owner.owner.tableManager;
            if (tmg == null) return;
            ImageManager imgMng = item.owner.owner.owner.owner.imageManager;
            if (imgMng == null) return;
            KeepInputManager inputmng = item.owner.owner.owner.owner.keepInputManager;
            if (inputmng == null) return;

            // readOnly is the inverse of whether all edits are allowed, and most Enabled settings
            // below use !readOnly.
            readOnly = !item.owner.owner.owner.owner.passwordManager.IsEnableEditAll();
            // SetLockStatus later combines this flag with readOnly to decide whether the length
            // spinner and its lock check box can be edited.
            isEnableDatalength = true;

            SetInputPanelReadOnly();

            // The item's original data source, extend data source and extend flag are read before
            // any control is changed.
            itemDs = item.itemBase.dataSource;
            itemDsEx = item.itemBase.extendDataSource;
            extendFlag = item.itemBase.extendFlag;

            // The copy gets the same owner set explicitly, so the snapshot still resolves against
            // the live collection. oldprintlen keeps the print length from before any edit.
            oldItem = item.Copy();
            oldItem.owner = item.owner;

            oldprintlen = oldItem.itemBase.printLen;

            #region *** 进行初始化 ***
            // Each Init*Page method returns at once when its flag is set. Clearing the flags here
            // lets the page for this item's source be built again.
            isInitedInput = false;
            isInitedTable = false;
            isInitedMath = false;
            isInitedLink = false;
            isInitedComposite = false;
            isInitedFormula = false;
            isInitedFix = false;

            // isAutoSet marks the programmatic fill. It stays true until just before ResetUI, and
            // SetLockStatus saves and restores it around its own changes.
            isAutoSet = true;
            #region 取消单选按钮
            // Both radio groups, the default-value group and the table-extend group, are unchecked
            // so no choice from an earlier state is carried over.
            input_defaultTableRadioButton.Checked = false;
            input_defaultFixRadioButton.Checked = false;
            input_defaultFormulaRadioButton.Checked = false;
            input_defaultLinkRadioButton.Checked = false;
            input_defaultMathRadioButton.Checked = false;
            input_defaultComRadioButton.Checked = false;

            table_extendComRadioButton.Checked = false;
            table_extendFixRadioButton.Checked = false;
            table_extendFormulaRadioButton.Checked = false;
            table_extendLinkRadioButton.Checked = false;
            table_extendMathRadioButton.Checked = false;
            table_extendTableRadioButton.Checked = false;

            #endregion
            // The fixed-value inputs and the selection lists are emptied before the page builders
            // refill them.
            fixDateMaskedTextBox.Text = "";
            fixTimeMaskedTextBox.Text = "";
            fixTextBox.Text = "";
            fromListBox.Items.Clear();

            opItem1ComboBox.Items.Clear();
            opItem2ComboBox.Items.Clear();
            linkParentComboBox.Items.Clear();
            keyItemComboBox.Items.Clear();
            extendKeyComboBox.Items.Clear();

            // The item and managers are stored only after every null check has passed. The page
            // builders called below read these fields.
            this.item = item;
            tmgMng = tmg;
            this.imgMng = imgMng;
            keepInputMng = inputmng;

            // A date/time item gets FixType.Date when its time type is Date and FixType.Time for
            // any other time type. Other items keep the fixType they already had.
            DateTimeItem dt = item as DateTimeItem;
            if (dt != null)
            {
                if (dt.item.timeType == TimeType.Date)
                {
                    fixType = FixType.Date;
                }
                else
                {
                    fixType = FixType.Time;
                }
            }

            // The stored length is used, and the print length replaces it when the stored length
            // is zero or negative. Example: dataLen 0 and printLen 8 give 8.
            decimal dataLen = (decimal)item.itemBase.dataLen;//存储的长度
            if (dataLen <= 0)
            {
                dataLen = (decimal)item.itemBase.printLen;//印字的长度
            }

            // For date/time items this replaces the length worked out above: the adjust length
            // when adjusting, GetInputDataLen for input date/time data, otherwise 0. The clamp
            // below then raises 0 to the spinner minimum.
            DateTimeItem dttt = item as DateTimeItem;
            if (dttt != null)
            {
                if (dttt.item.isAdjust)//调整
                {
                    dataLen = (decimal)dttt.item.adjustLength;
                }
                else if (dttt.item.isInputDateTimeData)//1271需求
                {
                    dataLen = (decimal)dttt.GetInputDataLen();
                }
                else
                {
                    dataLen = 0;
                }
            }

            // For barcodes whose length is not fixed, with cd set to CDWay.Add and a Fix,
            // Composite or Math source, the shown length is one less. The barcode and RSS checks
            // are separate, so both can apply. Example: 12 becomes 10 when both match.
            BarcodeItem barcode = item as BarcodeItem;
            if (barcode != null)
            {
                if (barcode.IsBarcodeNotFixLength())
                {
                    if (barcode.item.barcode.cd == CDWay.Add)
                    {
                        if (barcode.IsDataSource(DataSource.Fix)
                         || barcode.IsDataSource(DataSource.Composite)
                         || barcode.IsDataSource(DataSource.Math))
                        {
                            dataLen--;
                        }
                    }
                }

                if (barcode.IsRssNotFixLength())
                {
                    if (barcode.item.rss.cd == CDWay.Add)
                    {
                        if (barcode.IsDataSource(DataSource.Fix)
                         || barcode.IsDataSource(DataSource.Composite)
                         || barcode.IsDataSource(DataSource.Math))
                        {
                            dataLen--;
                        }
                    }
                }
            }

            // The value is kept inside the spinner's current range because setting
            // NumericUpDown.Value outside Minimum..Maximum throws ArgumentOutOfRangeException. The
            // table and formula branches change the range afterwards.
            if (dataLen < dataLengthNumericUpDown.Minimum)
            {
                dataLen = dataLengthNumericUpDown.Minimum;
            }
            if (dataLen > dataLengthNumericUpDown.Maximum)
            {
                dataLen = dataLengthNumericUpDown.Maximum;
            }

            // The length label is shown by default. Only the Fix branch for date/time items hides
            // it again.
            dataLenlabel.Visible = true;
            oldFormulaInput = false;
            // The source branches below are separate ifs, not else-ifs. An item that reports
            // several sources runs each matching branch in turn, and later branches overwrite the
            // spinner settings and page choice of earlier ones.
            if (item.IsDataSourceNone())
            {
                inputRadioButton.Checked = false;
                fixRadioButton.Checked = false;
                compositeRadioButton.Checked = false;
                mathRadioButton.Checked = false;
                linkRadioButton.Checked = false;
                formulaRadioButton.Checked = false;
                fromPrinterRadioButton.Checked = false;//f1991
                
                tableRadioButton.Checked = false;
                
                // With no data source the length is shown but can't be changed, and the tab
                // control is emptied and hidden.
                dataLengthNumericUpDown.Value = dataLen;
                dataLengthNumericUpDown.Enabled = false;
                dataLengthNumericUpDown.Visible = true;
                dataLenlabel.Visible = true;

                ClearAllPage();
            }

            // Manual input counts only when the item is not also table-sourced, because table
            // items are handled by their own branch.
            if (item.IsDataSourceInput() && !item.IsDataSourceTable())
            {
                inputRadioButton.Checked = true;
                dataLengthNumericUpDown.Value = dataLen;
                dataLengthNumericUpDown.Visible = true;

                InitInputPage();

                DateTimeItem dtItem = item as DateTimeItem;
                if (dtItem != null)
                {
                    // Adjusted date/time items may pick 3 or 4 in the spinner. Other date/time
                    // items can't change the length, and non-date items can change it unless the
                    // panel is read-only.
                    if (dtItem.item.isAdjust)
                    {
                        dataLengthNumericUpDown.Minimum = 3;
                        dataLengthNumericUpDown.Maximum = 4;
                        dataLengthNumericUpDown.Enabled = !readOnly;
                    }
                    else
                    {
                        dataLengthNumericUpDown.Enabled = false;
                    }
                }
                else
                {
                    dataLengthNumericUpDown.Enabled = !readOnly;
                }
            }

            // For date/time items with a Fix source the length controls are hidden. The adjust
            // length is still written to the spinner so it holds the right value.
            if (item.IsDataSourceFix())
            {
                fixRadioButton.Checked = true;

                DateTimeItem dtItem = item as DateTimeItem;
                if (dtItem != null)
                {
                    dataLenlabel.Visible = false;
                    dataLengthNumericUpDown.Visible = false;

                    if (dtItem.item.isAdjust)
                    {
                        dataLengthNumericUpDown.Value = (decimal)dtItem.item.adjustLength;
                    }
                }
                else
                {
                    // Other Fix items show the worked-out length but can't change it.
                    dataLenlabel.Visible = true;
                    dataLengthNumericUpDown.Enabled = false;
                    dataLengthNumericUpDown.Visible = true;
                    dataLengthNumericUpDown.Value = dataLen;
                }

                InitFixPage();

            }

            if (item.IsDataSourceCom())
            {
                // A composite source shows its length read-only and builds the composite page with
                // the item's own settings.
                compositeRadioButton.Checked = true;
                dataLengthNumericUpDown.Value = dataLen;
                dataLengthNumericUpDown.Enabled = false;
                dataLengthNumericUpDown.Visible = true;

                InitCompositePage(true);

            }

            if (item.IsDataSourceMath())
            {
                mathRadioButton.Checked = true;
                dataLengthNumericUpDown.Value = dataLen;
                dataLengthNumericUpDown.Visible = true;

                // With a Math source only adjusted date/time items get an editable length, limited
                // to 3..4. Every other item shows it read-only.
                DateTimeItem dtItem = item as DateTimeItem;
                if (dtItem != null)
                {
                    if (dtItem.item.isAdjust)
                    {
                        dataLengthNumericUpDown.Enabled = !readOnly;
                        dataLengthNumericUpDown.Minimum = 3;
                        dataLengthNumericUpDown.Maximum = 4;
                    }
                    else
                    {
                        dataLengthNumericUpDown.Enabled = false;
                    }
                }
                else
                {
                    dataLengthNumericUpDown.Enabled = false;
                }


                InitMathPage(true);

            }

            if (item.IsDataSourceLink())
            {
                // Link items keep the length in the spinner but hide it and disable it.
                linkRadioButton.Checked = true;
                dataLengthNumericUpDown.Value = dataLen;
                dataLengthNumericUpDown.Enabled = false;
                dataLengthNumericUpDown.Visible = false;
                InitLinkPage(true);

            }
            if (item.IsDataSourceTable())
            {
                tableRadioButton.Checked = true;
                // For a table source the range widens to 0..2000 only after Value is set, so Value
                // was clamped against the range that applied earlier.
                dataLengthNumericUpDown.Value = dataLen;
                dataLengthNumericUpDown.Enabled = false;
                dataLengthNumericUpDown.Visible = true;
                dataLengthNumericUpDown.Minimum = 0;
                dataLengthNumericUpDown.Maximum = 2000;

                InitTablePage();
            }


            if (item.IsDataSourceFormula())
            {
                formulaRadioButton.Checked = true;
                // For a formula source the range widens to 0..2000 before Value is set, so the
                // clamp above is the only limit that applies.
                dataLengthNumericUpDown.Minimum = 0;
                dataLengthNumericUpDown.Maximum = 2000;
                dataLengthNumericUpDown.Value = dataLen;
                dataLengthNumericUpDown.Enabled = false;
                dataLengthNumericUpDown.Visible = true;

                InitFormulaPage();
            }
            //f1991
            fromPrinterRadioButton.Visible = item.IsDataSourceFromPrinter();
            // The from-printer choice is visible only for items that already use it. Its length
            // stays editable unless the panel is read-only, and it shows no tab page.
            if (item.IsDataSourceFromPrinter())
            {
                dataLengthNumericUpDown.Value = dataLen;
                dataLengthNumericUpDown.Enabled = !readOnly;
                dataLengthNumericUpDown.Visible = true;
                fromPrinterRadioButton.Checked = true;
                ClearAllPage();
            }

            // Outside the Pro/Addition edition the formula choice stays visible, but disabled,
            // only when the item already uses it, and oldFormulaInput records that case. Otherwise
            // it is hidden and the group boxes are laid out again.
            if (!ProgramSetting.IsVerProOrAddVerDev())//非PRO/Addition
            {

                if (formulaRadioButton.Checked)
                {
                    formulaRadioButton.Enabled = false;//非PRO屏蔽式计算
                    forMula.Enabled = false;
                    formulaRadioButton.Visible = true;
                    oldFormulaInput = true;

                }
                else
                {
                    formulaRadioButton.Visible = false;
                }

                // The data-source group ends 5 pixels below its last visible radio row, and the
                // two groups under it stack 6 pixels apart. When formula is hidden, from-printer
                // moves into its left slot.
                if (formulaRadioButton.Visible || fromPrinterRadioButton.Visible)
                {
                    datasourceGroupBox.Height = formulaRadioButton.Bottom + 5;
                    inputPropertyGroupBox.Top = datasourceGroupBox.Bottom + 6;
                    inputTempGroupBox.Top = inputPropertyGroupBox.Bottom + 6;

                    if (!formulaRadioButton.Visible)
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

                // The temp group height grows to the lowest visible control. It starts at
                // changeSavedCheckBox, then the formula buttons when either is visible, then the
                // check-input button, and each later case overrides the earlier one.
                inputTempGroupBox.Height = changeSavedCheckBox.Bottom + 5;

                changeFormulaButton.Visible = item.itemBase.formulaTempInputData > 0 ? true : false;
                changeSaveFormulaButton.Visible = item.itemBase.formulaTempInputSave > 0 ? true : false;

                if (changeFormulaButton.Visible || changeSaveFormulaButton.Visible)
                {
                    inputTempGroupBox.Height = changeSaveFormulaButton.Bottom + 5;
                }

                formulaCheckInputButton.Visible = item.itemBase.formulaCheckInput > 0 ? true : false;//2148
                if (formulaCheckInputButton.Visible)
                {
                    inputTempGroupBox.Height = formulaCheckInputButton.Bottom + 5;
                }
            }

            // Disc layouts never allow manual input.
            if (item.owner.owner.IsDiscLayout())
            {
                inputRadioButton.Enabled = false;
            }
            else
            {
                inputRadioButton.Enabled = true;
            }

            #region 输入属性的迷惑
            // Each check box mirrors one InputProperty flag of the item. Nothing here changes the
            // flags themselves.
            if (item.IsInputProperty(InputProperty.ClearForModify))
            {
                changeAfterClearCheckBox.Checked = true;
            }
            else
            {
                changeAfterClearCheckBox.Checked = false;
            }

            if (item.IsInputProperty(InputProperty.ExitWhenFull))
            {
                fullAutoEndCheckBox.Checked = true;
            }
            else
            {
                fullAutoEndCheckBox.Checked = false;
            }

            if (item.IsInputProperty(InputProperty.ModifyByKey))
            {
                keyChangeCheckBox.Checked = true;
            }
            else
            {
                keyChangeCheckBox.Checked = false;
            }

            if (item.IsInputProperty(InputProperty.ModifyWhenCall))
            {
                autoChangeCheckBox.Checked = true;
            }
            else
            {
                autoChangeCheckBox.Checked = false;
            }

            if (item.IsInputProperty(InputProperty.MustFull))
            {
                mustFullCheckBox.Checked = true;
            }
            else
            {
                mustFullCheckBox.Checked = false;
            }

            if (item.IsInputProperty(InputProperty.SaveModify))
            {
                changeSavedCheckBox.Checked = true;
            }
            else
            {
                changeSavedCheckBox.Checked = false;
            }

            if (item.IsInputProperty(InputProperty.ScannerEnable))
            {
                allowScannerCheckBox.Checked = true;
            }
            else
            {
                allowScannerCheckBox.Checked = false;
            }

            if (item.IsInputProperty(InputProperty.TableOnly))
            {
                linkTableReadTableOnlyCheckBox.Checked = true;
            }
            else
            {
                linkTableReadTableOnlyCheckBox.Checked = false;
            }

            if (item.IsInputProperty(InputProperty.ZeroDisable))
            {
                notZeroCheckBox.Checked = true;
            }
            else
            {
                notZeroCheckBox.Checked = false;
            }

            if (item.IsInputProperty(InputProperty.MustInput))
            {
                mustInputCheckBox.Checked = true;
            }
            else
            {
                mustInputCheckBox.Checked = false;
            }

            if (item.IsInputProperty(InputProperty.ScanerOnly))
            {
                scanOnlyCheckBox.Checked = true;
            }
            else
            {
                scanOnlyCheckBox.Checked = false;
            }

            // Without auto-change or key-change, keeping the change can't be edited. Only a
            // composite master item in a print layout (tag 1..999) keeps its checked state, and
            // every other item is unchecked.
            if (!autoChangeCheckBox.Checked && !keyChangeCheckBox.Checked)
            {
                if (item.IsDataSourceCom() && item.owner.owner.IsPrintLayout() && ((item.itemBase.tag >= 1 && item.itemBase.tag <= 999)))
                {
                    changeSavedCheckBox.Enabled = false;
                }
                else
                {
                    changeSavedCheckBox.Enabled = false;
                    changeSavedCheckBox.Checked = false;
                }

            }
            else
            {
                // With auto-change or key-change on, clear-after-change and keep-change follow
                // read-only.
                changeAfterClearCheckBox.Enabled = !readOnly;
                changeSavedCheckBox.Enabled = !readOnly;
            }

            // Input properties can be set for manual input. For a table source they can be set
            // only on key fields, and store tables managed by the printer are left as they are.
            if (inputRadioButton.Checked)
            {
                EnableGroupbox1(!isBeefItem);
                inputPropertyGroupBox.Enabled = !readOnly;

            }
            else
            {
                // 《键项目》和《存储表（除代码表）的连接项目》的输入属性是可以设定的
                var isSupport = false;
                if (tableRadioButton.Checked)
                {
                    // GetTable's result is used without a null check here, unlike the table block
                    // further down.
                    if (tmg.IsKeyField(item.itemBase.tableId, item.itemBase.tableFieldNo))
                    {
                        // 键项目
                        var table = tmg.GetTable(item.itemBase.tableId);
                        if (table.IsStoreTable())
                        {
                            if (usePrinterStoreCheckBox.Checked)
                            {
                                // 打印机代管理，不可以编辑输入属性
                            }
                            else
                            {
                                EnableGroupbox1(!isBeefItem);
                                inputPropertyGroupBox.Enabled = !readOnly;
                            }
                        }
                        else
                        {
                            EnableGroupbox1(!isBeefItem);
                            inputPropertyGroupBox.Enabled = !readOnly;
                        }
                        isSupport = true;
                    }
                }
                // Every other source disables both property groups. If SaveModify was set, the
                // item's whole inputProperty is replaced by SaveModify alone, so that flag is kept
                // and every other flag is dropped.
                if (!isSupport)
                {
                    var save = item.IsInputProperty(InputProperty.SaveModify);
                    // 输入以外的数据源的输入属性不可设定
                    DisableGroupbox1(true, false);
                    DisableGroupbox2();
                    if (save)
                    {
                        //如果原始属性保留入力变更，则在输入属性不可用时应继续保留入力变更属性
                        item.itemBase.inputProperty = InputProperty.SaveModify;
                    }
                }
            }

            // Default and extend options depend on the table kind. Every branch unchecks both
            // boxes and hides the extend group, so only their Enabled state differs.
            if (item.IsDataSource(DataSource.Table))
            {
                var t = tmg.GetTable(item.itemBase.tableId);
                if (t != null)
                {
                    // In store tables only the key field may take a default or extend value, and
                    // only when the printer does not manage the table. Link fields never may.
                    if (t.IsStoreTable())
                    {
                        // 存储表
                        if (item.itemBase.tableFieldNo == t.header.keyFieldIndex)
                        {
                            // 键项目
                            if (usePrinterStoreCheckBox.Checked)
                            {
                                // 打印机代管理项目不可以设置缺省值1185
                                tableDefaultCheckBox.Checked = false;
                                // Printer-managed key fields never get a default or extend value,
                                // even when the panel is editable.
                                tableDefaultCheckBox.Enabled = false;
                                tableExtendCheckBox.Checked = false;
                                tableExtendCheckBox.Enabled = false;
                                table_extendGroupBox.Visible = false;
                            }
                            else
                            {
                                tableDefaultCheckBox.Checked = false;
                                tableDefaultCheckBox.Enabled = !readOnly;
                                tableExtendCheckBox.Checked = false;
                                tableExtendCheckBox.Enabled = !readOnly;
                                table_extendGroupBox.Visible = false;
                            }
                        }
                        else
                        {
                            // 连接项目
                            tableDefaultCheckBox.Checked = false;
                            // Non-key link fields of a store table never get a default or extend
                            // value.
                            tableDefaultCheckBox.Enabled = false;
                            tableExtendCheckBox.Checked = false;
                            tableExtendCheckBox.Enabled = false;
                            table_extendGroupBox.Visible = false;
                        }
                    }
                    else
                    {
                        // 代码表1159
                        if (t.IsCodeTable() || item.itemBase.tableFieldNo == t.header.keyFieldIndex)
                        {
                            // In non-store tables a code table or a key field may take default and
                            // extend values unless the panel is read-only, and the printer-store
                            // option is hidden.
                            tableDefaultCheckBox.Checked = false;
                            tableDefaultCheckBox.Enabled = !readOnly;
                            tableExtendCheckBox.Checked = false;
                            tableExtendCheckBox.Enabled = !readOnly;
                            table_extendGroupBox.Visible = false;
                        }
                        else
                        {
                            tableDefaultCheckBox.Checked = false;
                            tableDefaultCheckBox.Enabled = false;
                            tableExtendCheckBox.Checked = false;
                            tableExtendCheckBox.Enabled = false;
                            table_extendGroupBox.Visible = false;
                        }
                        usePrinterStoreCheckBox.Visible = false;
                    }
                    // Temporary tables disable both input-property groups, whatever the branches
                    // above decided.
                    if (t.header.isTempTable)
                    {
                        //临时表1437
                        DisableGroupbox1(true, false);
                        DisableGroupbox2();
                    }
                }
            }
            else
            {
                table_extendGroupBox.Visible = false;
            }



            // The change formula buttons work only with auto-change or key-change on.
            if (!autoChangeCheckBox.Checked && !keyChangeCheckBox.Checked)
            {
                changeFormulaButton.Enabled = false;
                changeSaveFormulaButton.Enabled = false;
            }

            // In a print layout a composite master item (tag 1..999) can't change keep-change,
            // which stays checked when SaveModify is set.
            if (item.IsDataSource(DataSource.Composite))
            {
                // 主项目的合成项目控制
                if (item.owner.owner.IsPrintLayout() && ((item.itemBase.tag >= 1 && item.itemBase.tag <= 999)))
                {
                    changeSavedCheckBox.Enabled = false;
                    if (item.IsInputProperty(InputProperty.SaveModify))
                    {
                        // 变更后保留是选中状态
                        changeSavedCheckBox.Checked = true;
                    }
                }
            }
            #endregion
            // Each formula button's colour shows whether its formula index is above zero.
            formulaCheckInputButton.ResetFormulaColor(item.itemBase.formulaCheckInput > 0 );
            changeFormulaButton.ResetFormulaColor(item.itemBase.formulaTempInputData > 0 );
            changeSaveFormulaButton.ResetFormulaColor(item.itemBase.formulaTempInputSave > 0 );

            // SetLockStatus reads the source radio buttons, so it has to run after they are all
            // set above.
            SetLockStatus(isFixDataLength);
            InitDefault();
            InitTableExtend();

            //FFID1245
            if (item.owner.owner.IsPrintLayout())
            {
                // In a print layout, master items (tag 1..999) and items nested under a master
                // composite can't switch to a table, link, math or formula source.
                if (item.itemBase.tag >= 1 && item.itemBase.tag <= 999)
                {
                    tableRadioButton.Enabled = false;
                    linkRadioButton.Enabled = false;
                    mathRadioButton.Enabled = false;
                    formulaRadioButton.Enabled = false;
                }
                else
                {
                    if (IsMasterItemChild(item))
                    {
                        tableRadioButton.Enabled = false;
                        linkRadioButton.Enabled = false;
                        mathRadioButton.Enabled = false;
                        formulaRadioButton.Enabled = false;
                    }
                }
            }


            // The type check is exact, so classes derived from TextItem also lose the keep-input
            // option.
            if(item.GetType() != typeof(TextItem))
            {
                isEnableInputTable = false;
            }

            if (!isEnableInputTable)//字符删除 只有在"字符项目"下才能显示
            {
                keepInputCheckBox.Visible = false;
                keepInputComboBox.Visible = false;
            }

            // None and master layouts offer only the table inputs, while other layouts offer the
            // full input list. The combo is filled in list order, so a combo index matches a list
            // index.
            List<KeepInput> ins = item.owner.owner.owner.owner.keepInputManager.GetTableInputs();
            if (item.owner.owner.IsNoneLayout() || item.owner.owner.IsMasterLayout())
            {
                //都可以选择
            }
            else
            {
                ins = item.owner.owner.owner.owner.keepInputManager.inputList;
            }
            foreach (KeepInput keepin in ins)
            {
                keepInputComboBox.Items.Add(keepin.input.caption);
            }

            ushort id;
            // Keep-input is disabled when there are no candidates or when the item is already used
            // by an input field. The returned id is not used.
            if (keepInputComboBox.Items.Count <= 0 || item.owner.owner.owner.owner.keepInputManager.CheckItemUsedByInputFields(item, out id))
            {
                keepInputCheckBox.Enabled = false;
                keepInputComboBox.Enabled = false;
            }
            else
            {
                // The first entry is selected by default. Other selections are made only for
                // manual-input items.
                keepInputComboBox.SelectedIndex = 0;
                if (inputRadioButton.Checked)
                {
                    if (item.itemBase.keepInputId > 0)
                    {
                        keepInputCheckBox.Checked = true;

                        // The saved keepInputId is looked up by position. When no entry matches,
                        // the index stays -1 and the combo shows no selection.
                        int inputIndex = -1;
                        for (int i = 0; i < ins.Count; i++)
                        {
                            if (item.itemBase.keepInputId == ins[i].input.id)
                            {
                                inputIndex = i;
                                break;
                            }
                        }
                        keepInputComboBox.SelectedIndex = inputIndex;
                    }
                    else
                    {
                        // With no saved link the box can be ticked only if the panel is editable,
                        // the item is not a child of a composite item, and the item takes manual
                        // input.
                        keepInputCheckBox.Enabled = !readOnly && !item.owner.IsComItemChild(item) && inputRadioButton.Checked;
                        keepInputCheckBox.Checked = false;
                        keepInputComboBox.Enabled = false;
                    }
                }
                else
                {
                    keepInputCheckBox.Enabled = false;
                    keepInputComboBox.Enabled = false;
                }
            }


            // InitFixPage may already have checked the day or hour radio, and that marks the fixed
            // date/time as an offset rather than an absolute value.
            if (fixDayRadioButton.Checked || fixHourRadioButton.Checked)
            {
                isDateTimeFixAdjust = true;
            }
            else
            {
                isDateTimeFixAdjust = false;
            }

            //项目属性
            if (item.IsDataSourceNone())
            {
                // An item with no data source can't change its length or lock it. This overrides
                // whatever SetLockStatus enabled.
                dataLengthNumericUpDown.Enabled = false;
                fixDataLenCheckBox.Enabled = false;
            }

            isAutoSet = false;
            #endregion

            // Settings are applied after isAutoSet is cleared, and isInitAll is set last so only a
            // fully completed fill counts.
            ResetUI(UIAPPSettingManager.Setting);
            isInitAll = true;
        }

        //判断是否是printPartner主项目的子項目
        private bool IsMasterItemChild(LayoutItemBase itemc)
        {
            // The search covers every composite item in the current item's owner collection and
            // follows its children from firstItemKey through nextItemKey until a lookup returns
            // null. When itemc's id turns up, the result is true if that composite is a
            // print-layout master (tag 1..999). Otherwise the search repeats with the composite
            // itself to find whether it sits under a master.
            LayoutItemBaseCollection items = item.owner.items;
            foreach (LayoutItemBase i in items)
            {
                if (i.IsDataSource(DataSource.Composite))
                {
                    //进行监查是否在主项目中
                    LayoutItemBase child = items[i.itemBase.comProperty.firstItemKey];
                    while (child != null)
                    {
                        if (child.itemBase.id == itemc.itemBase.id)
                        {
                            if (i.owner.owner.IsPrintLayout() && ((i.itemBase.tag >= 1 && i.itemBase.tag <= 999)))
                            {
                                return true;
                            }
                            else
                            {
                                return IsMasterItemChild(i);
                            }
                        }
                        child = items[child.itemBase.comProperty.nextItemKey];
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// 锁定印字长 恢复长度
        /// </summary>
        /// <param name="lockLength">锁定印字长</param>
        private void SetLockStatus(bool lockLength)
        {
            // isAutoSet is forced true while controls change and then set back to its earlier
            // value, so calls made during Init leave it true.
            bool save = isAutoSet;
            isAutoSet = true;

            // For manual input, from-printer and math sources the lock box follows readOnly and
            // isEnableDatalength, and the spinner can be edited only while the length is not
            // locked.
            if (inputRadioButton.Checked || fromPrinterRadioButton.Checked)
            {
                fixDataLenCheckBox.Enabled = !readOnly && isEnableDatalength;
                fixDataLenCheckBox.Checked = lockLength;
                dataLengthNumericUpDown.Enabled = !readOnly && isEnableDatalength && !lockLength;
                fixDataLenCheckBox.Visible = true;
            }
            if (mathRadioButton.Checked)
            {
                fixDataLenCheckBox.Enabled = !readOnly && isEnableDatalength;
                fixDataLenCheckBox.Checked = lockLength;
                dataLengthNumericUpDown.Enabled = !readOnly && isEnableDatalength && !lockLength;
                fixDataLenCheckBox.Visible = true;
            }
            if (linkRadioButton.Checked)
            {
                // For links, the owner decides through EnableChangeFormulaAndComItemDataLen
                // whether the length can change. Input date/time items stay locked in every case,
                // and the lock box is hidden.
                if (!item.owner.EnableChangeFormulaAndComItemDataLen(item, et, null))
                {
                    SetLinkDatalenNumericUpDownEnable(false);
                }
                else
                {
                    DateTimeItem dt = item as DateTimeItem;//1685
                    if (dt != null && dt.item.isInputDateTimeData)
                    {
                        SetLinkDatalenNumericUpDownEnable(false);
                    }
                    else
                    {
                        SetLinkDatalenNumericUpDownEnable(true);
                    }
                }
                fixDataLenCheckBox.Visible = false;
            }
            if (compositeRadioButton.Checked)
            {
                // Composite and table sources show the lock state but allow no change to the
                // length or the lock.
                fixDataLenCheckBox.Enabled = false;
                fixDataLenCheckBox.Checked = lockLength;
                dataLengthNumericUpDown.Enabled = false;
                SetLinkDatalenNumericUpDownEnable(false);
                fixDataLenCheckBox.Visible = true;
            }
            if (tableRadioButton.Checked)
            {
                fixDataLenCheckBox.Enabled = false;
                fixDataLenCheckBox.Checked = lockLength;
                dataLengthNumericUpDown.Enabled = false;
                fixDataLenCheckBox.Visible = true;
            }
            if (fixRadioButton.Checked)
            {
                // A Fix source shows the lock state read-only and disables the link length control
                // as well.
                fixDataLenCheckBox.Enabled = false; //Fix状态下不让修改印字长
                fixDataLenCheckBox.Checked = lockLength;
                dataLengthNumericUpDown.Enabled = false; //Fix状态下不让修改印字长
                SetLinkDatalenNumericUpDownEnable(false);
                fixRadioButton.Visible = true;
            }
            // Whenever a fixed date or time type is active, the lock box is hidden.
            if (fixType != FixType.None)
            {
                fixDataLenCheckBox.Visible = false;
            }

            // 考虑调整日时数据长可编辑
            DateTimeItem dt1 = item as DateTimeItem;
            // For date/time items the lock box is always hidden, and the spinner widens to end
            // where the lock box ends. Input date/time data also disables the spinner.
            if (dt1 != null)
            {
                //防止与调整日时冲突
                fixDataLenCheckBox.Visible = false;
                dataLengthNumericUpDown.Width = fixDataLenCheckBox.Right - dataLengthNumericUpDown.Left;

                //1271需求
                if (dt1.item.isInputDateTimeData)
                {
                    dataLengthNumericUpDown.Enabled = false;
                }
            }
            isAutoSet = save;

        }



        /// <summary>
        /// 清空连页
        /// </summary>
        private void ClearAllPage()
        {
            // Removing every page and hiding the control leaves no source page on screen.
            inputModeTabControl.TabPages.Clear();
            inputModeTabControl.Visible = false;
        }

        /// <summary>
        /// 初始化手动输入
        /// </summary>
        private void InitInputPage()
        {
            // Runs once per Init. Outside Pro/Addition the page is dropped when extendFlag is 0,
            // and otherwise it is shown with its default group disabled.
            if (isInitedInput)
            {
                return;
            }
            isInitedInput = true;

            bool isShowDefault = true;
            if (!ProgramSetting.IsVerProOrAddVerDev())//非PRO/Addition
            {
                if (item.itemBase.extendFlag == 0)//延长输入
                {
                    isShowDefault = false;
                }
                else
                {
                    input_DefaultGroupBox.Enabled = false;
                }
            }
            //隐藏默认设置
            if (isShowDefault)
            {
                SetTabPage(normalInputTabPage);
            }
            else
            {
                ClearAllPage();
            }
        }

        /// <summary>
        /// 设置默认显示页签
        /// </summary>
        public void SetInitDefaultTabPage()
        {
            // The normal input page is shown only in the Pro/Addition edition, and every other
            // edition clears all pages.
            bool isShowDefault = true;
            if (ProgramSetting.IsVerProOrAddVerDev())//PRO/Addition
            {
                isShowDefault = true;
            }
            else
            {
                isShowDefault = false;
            }

            //隐藏默认设置
            if (isShowDefault)
            {
                SetTabPage(normalInputTabPage);
            }
            else
            {
                ClearAllPage();
            }
        }

        private void SetTabPage(TabPage p)
        {
            // Nothing happens unless resetTabPage allows page changes.
            if (!resetTabPage)
            {
                return;
            }
            // The control stays hidden while pages change so it does not repaint part-way through.
            inputModeTabControl.Visible = false;//界面去掉闪烁
            // The loop runs backwards so RemoveAt doesn't shift pages still to be visited. Every
            // page except p is removed.
            for (int i = inputModeTabControl.TabPages.Count - 1; i >= 0; i--)
            {
                if (inputModeTabControl.TabPages[i] != p)
                {
                    inputModeTabControl.TabPages.RemoveAt(i);//延长输入不要也得清空
                }
            }


            // If p was not present, the control is now empty and p is added, so exactly one page
            // remains.
            if (inputModeTabControl.TabPages.Count <= 0)//只要不是存在相应的输入 就创建新的输入
            {
                inputModeTabControl.TabPages.Add(p);
            }
            this.ActiveControl = null;
            inputModeTabControl.Visible = true;//界面去掉闪烁
        }

        private void InitFormulaPage(bool isInput = true)
        {
            // Runs once per Init. The formula settings are loaded even when isInput is false, but
            // the page is shown only when it is true.
            if (isInitedFormula) return;

            isInitedFormula = true;

            InitFormula();

            if (isInput)
            {
                SetTabPage(formulaTabPage);
            }
        }

        /// <summary>
        /// 固定项目初始化
        /// </summary>
        private void InitFixPage(bool isInput = true)
        {
            // Runs once per Init. Both offset spinners get a range of 0..9999 before any value is
            // written.
            if (isInitedFix) return;
            isInitedFix = true;

            fixHourNumericUpDown.Minimum = 0;
            fixHourNumericUpDown.Maximum = 9999;
            fixDayNumericUpDown.Minimum = 0;
            fixDayNumericUpDown.Maximum = 9999;

            SetFixType(fixType);

            if (isInput)
            {
                // For non-time items the fixed text is looked up by fixDataNo, and it is empty
                // when absent. bmt is forced true only while the text is assigned and then set
                // back.
                if (item.itemBase.type != ItemType.Time)
                {
                    string _fixData = "";
                    if (item.owner.fixDatas.ContainsKey(item.itemBase.fixDataNo))
                    {
                        _fixData = item.owner.fixDatas[item.itemBase.fixDataNo];
                    }

                    bool saveFlag = bmt;
                    bmt = true;
                    fixTextBox.Text = _fixData;
                    bmt = saveFlag;
                }
                else
                {
                    this.normalPanel.Visible = false;

                    // Items of type Time are cast to DateTimeItem, so any item with that type has
                    // to be a DateTimeItem.
                    DateTimeItem inner = (DateTimeItem)item;
                    //判断是日期还是时间
                    if (inner.item.timeType == TimeType.Date)//日期
                    {
                        string _fixData = "";
                        if (item.owner.fixDatas.ContainsKey(item.itemBase.fixDataNo))
                        {
                            _fixData = item.owner.fixDatas[item.itemBase.fixDataNo];
                        }

                        // A dotted value is an absolute date. The year is left-padded with spaces
                        // to 4 characters and the other parts to 2. Example: a one-digit month
                        // gets one leading space.
                        if (_fixData.IndexOf('.') >= 0)
                        {
                            //2270日期格式 2018.10.12
                            string[] dates = _fixData.Split('.');
                            for (int i = 0; i < dates.Length; i++)
                            {
                                if (i == 0)
                                {
                                    //years
                                    int count = 4 - dates[i].Length;
                                    if (count > 0)
                                    {
                                        dates[i] = new string(' ', count) + dates[i];
                                    }
                                }
                                else
                                {
                                    int count = 2 - dates[i].Length;
                                    if (count > 0)
                                    {
                                        dates[i] = new string(' ', count) + dates[i];
                                    }
                                }
                            }

                            // With fewer than three parts the masked box keeps the empty text set
                            // earlier, but the date mode is still chosen.
                            if (dates.Length > 2)
                            {
                                fixDateMaskedTextBox.Text = dates[0] + PartnerRes.DateYear + dates[1] + PartnerRes.DateMonth + dates[2] + PartnerRes.DateDay;
                            }
                            fixDateMaskedTextBox.Visible = true;
                            fixDayNumericUpDown.Visible = false;
                            fixDateRadioButton.Checked = true;
                            label19.Visible = false;
                            isDateTimeFixAdjust = false;
                        }
                        else
                        {
                            // Any other value is a day offset. int.TryParse gives 0 for text that
                            // isn't a number, so an empty value selects 0 days.
                            int days = 0;
                            int.TryParse(_fixData, out days);
                            fixDayRadioButton.Checked = true;
                            fixDayNumericUpDown.Minimum = 0;
                            fixDayNumericUpDown.Maximum = 9999;
                            fixDayNumericUpDown.Value = days;

                            fixDateMaskedTextBox.Visible = false;
                            fixDayNumericUpDown.Visible = true;
                            isDateTimeFixAdjust = true;
                        }
                    }
                    else//时间
                    {
                        string _fixData = "";
                        if (item.owner.fixDatas.ContainsKey(item.itemBase.fixDataNo))
                        {
                            _fixData = item.owner.fixDatas[item.itemBase.fixDataNo];
                        }
                        //2270 时间格式  08:31:02
                        if (_fixData.IndexOf(':') >= 0)
                        {
                            // A value with colons is an absolute time. Each part is left-padded
                            // with spaces to 2 characters, and the parts are joined with the hour,
                            // minute and second labels when there are at least three.
                            string[] times = _fixData.Split(':');
                            for (int i = 0; i < times.Length; i++)
                            {
                                int count = 2 - times[i].Length;
                                if (count > 0)
                                {
                                    times[i] = new string(' ', count) + times[i];
                                }
                            }

                            if (times.Length > 2)
                            {
                                string time = times[0] + PartnerRes.TimeHour + times[1] + PartnerRes.TimeMinute + times[2] + PartnerRes.TimeSecond;
                                fixTimeMaskedTextBox.Text = time;
                            }

                            fixTimeMaskedTextBox.Visible = true;
                            fixHourNumericUpDown.Visible = false;
                            fixTimeRadioButton.Checked = true;
                            label20.Visible = false;
                            isDateTimeFixAdjust = false;
                        }
                        else
                        {
                            // Without colons the value is an hour offset, and text that isn't a
                            // number falls back to 0.
                            int hours = 0;
                            int.TryParse(_fixData, out hours);
                            fixHourRadioButton.Checked = true;
                            fixHourNumericUpDown.Minimum = 0;
                            fixHourNumericUpDown.Maximum = 9999;
                            fixHourNumericUpDown.Value = hours;

                            fixTimeMaskedTextBox.Visible = false;
                            fixHourNumericUpDown.Visible = true;
                            isDateTimeFixAdjust = true;
                        }
                    }
                }
                // The Fix page is shown only when building from the item's own data.
                SetTabPage(fixTabPage);
            }
        }
        #endregion
    }
}
