/*
 * Event handlers for the item input control that switch a layout item's data source and extension
 * mode and keep the bound item in step with the UI. Nearly every handler uses the shared isAutoSet
 * flag as a re-entry guard. It returns at once when the flag is set, raises it while it changes
 * other controls (whose own handlers then return early), clears it, and finally calls SetProperty
 * to write the UI state back to the item. The table extension and default checkboxes show or hide
 * the extension group. Its radio buttons add or remove tab pages through AppendTabPage and
 * TabPages.Remove. The composite editor moves entries between fromListBox and the paired
 * toList/toDataGridView, and ReSetComDataLen sums their print lengths into the data length, which
 * ComDataLenSet handlers may cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports;

using Newtonsoft.Json;

namespace neoXPartner
{
    public partial class ItemInput : UserControl,ICheckPropertyData, IUIAppColorSet
    {

        /// <summary>
        /// A key item change made by code (isAutoSet raised) is ignored; a user change only writes
        /// the current combo state to the item through SetProperty.
        /// </summary>
        void keyItemComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            isAutoSet = true;

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// Switches a store table field between its own input and the printer's store information.
        /// Nothing happens unless a table is selected, a table with that caption exists and it is a
        /// store table.
        /// </summary>
        void usePrinterStoreCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            isAutoSet = true;

            int index = tableComboBox.SelectedIndex;
            // Every early return clears isAutoSet first; leaving it raised would make every later
            // handler on this control return at once.
            if ( index < 0)
            {
                isAutoSet = false;
                return;
            }

            Table selectedTable = null;
            // Matches the table by caption against the combo's text; the loop does not break, so
            // if two tables share a caption the last one is used.
            foreach( Table t in tmgMng.tables )
            {
                if( t.header.caption == tableComboBox.Items[tableComboBox.SelectedIndex].ToString() )
                {
                    selectedTable = t;
                }
            }
            
            if ( selectedTable == null )
            {
                isAutoSet = false;
                return;
            }

            //店舗テーブル以外には適用しない
            if (!selectedTable.IsStoreTable())
            {
                isAutoSet = false;
                return;
            }

            //選択フィールドを取得する
            if( tableFieldComboBox.SelectedItem == null )
            {
                // With no field chosen a key item cannot apply, so its combo is disabled.
                keyItemComboBox.Enabled = false;
                isAutoSet = false;
                return;
            }

            string tablefieldstr = tableFieldComboBox.SelectedItem.ToString();
            neoXTableField selectedField = null;
            // selectedField stays null when no caption matches the chosen field.
            foreach ( neoXTableField f in selectedTable.fields )
            {
                if ( f.caption == tablefieldstr )
                {
                    selectedField = f;
                    break;
                }
            }

            // The item stores the inverted flag, so a checked box saves false.
            item.itemBase.isNotUserPrinterStoreInfo = !usePrinterStoreCheckBox.Checked;
            
            //支所連携用の値を利用するかどうかのuiと保存する情報を反転しておく
            if (usePrinterStoreCheckBox.Checked)
            {
                    //支所連携利用時は基本的に全て入力出来なくする
                    DisableGroupbox1(true, false);
                    // In printer store mode both input groups are locked, and the extension and
                    // default options are cleared and disabled, since the value comes from the
                    // printer.
                    DisableGroupbox2();
                    tableDefaultCheckBox.Checked = false;
                    tableDefaultCheckBox.Enabled = false;
                    tableExtendCheckBox.Checked = false;
                    tableExtendCheckBox.Enabled = false;

                    table_extendGroupBox.Visible = false;
            }
            else
            {
                    //通信支所がfalseで支所連携をfalseにしてしまうと入力できなくなりそう、
                    //支所連携切り替えで、再度多分そちらのベースを読んでいるはずなので修正
                    if (selectedTable.IsCodeTable())
                    {
                        //親・子
                        EnableGroupbox1(!isBeefItem);
                        // For code tables the input groups reopen (group 1 only for non-beef
                        // items), and the extension options are cleared but stay editable unless
                        // readOnly.
                        inputPropertyGroupBox.Enabled = !readOnly;
                        tableDefaultCheckBox.Checked = false;
                        tableDefaultCheckBox.Enabled = !readOnly;
                        tableExtendCheckBox.Checked = false;
                        tableExtendCheckBox.Enabled = !readOnly;

                        
                    }
                    // On this path the table is known to be a store table, so this test passes.
                    // Only when the chosen field is the key field, whose 0-based combo index
                    // equals keyFieldIndex - 1, are the inputs reopened; any other field keeps the
                    // extension options disabled.
                    if (selectedTable.IsMultiTable() || selectedTable.IsStoreTable() || selectedTable.IsTaxTable())
                    {
                        //親・子・店舗
                        if (tableFieldComboBox.SelectedIndex == selectedTable.header.keyFieldIndex - 1)
                        {
                            //親
                            EnableGroupbox1(!isBeefItem);
                            inputPropertyGroupBox.Enabled = !readOnly;
                            tableDefaultCheckBox.Checked = false;
                            tableDefaultCheckBox.Enabled = !readOnly;
                            tableExtendCheckBox.Checked = false;
                            tableExtendCheckBox.Enabled = !readOnly;
                        }
                        else
                        {
                            //子なら無視
                            tableDefaultCheckBox.Checked = false;
                            tableDefaultCheckBox.Enabled = false;
                            tableExtendCheckBox.Checked = false;
                            tableExtendCheckBox.Enabled = false;
                        }
                    }

                    // The extension group is hidden in both branches of this handler.
                    table_extendGroupBox.Visible = false;
            }

            // keyFieldIndex is 1-based while the field list is 0-based, hence the -1:
            // keyFieldIndex 1 means the first field is the key. A non-key field gets its key item
            // reset, and the key combo is enabled only when editable and not using printer store
            // data.
            if ( selectedTable.fields.IndexOf( selectedField ) != selectedTable.header.keyFieldIndex - 1 )
            {
                ResetTableKeyItem();
                keyItemComboBox.Enabled = !readOnly && !usePrinterStoreCheckBox.Checked;
            }
            else
            {
                keyItemComboBox.Enabled = false;
            }

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// Turns table extension mode on or off; isAutoExtend lets other code set the checkbox
        /// without running this logic.
        /// </summary>
        void tableExtendCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            if (isAutoExtend) return;
            isAutoSet = true;

            if( tableExtendCheckBox.Checked )
            {
                // Extension and default are exclusive, so checking extension shows the shared
                // group, clears default and locks the normal input groups.
                table_extendGroupBox.Visible = true;
                tableDefaultCheckBox.Checked = false;
                DisableGroupbox1(true, false);
                DisableGroupbox2();
            }
            else
            {
                // When ProgramSetting.IsVerProOrAddVerDev() is false, switching extension off also
                // hides the extension panel and makes the input panel read-only.
                if (!ProgramSetting.IsVerProOrAddVerDev())
                {
                    table_extendPanel.Visible = false;
                    table_extendGroupBox.Visible = false;
                    SetInputPanelReadOnly();
                }

                // The radio buttons are cleared only when default is also off, because both
                // options share the extension group; the tabs then return to tableTabPage through
                // SetTabPage.
                if (!tableDefaultCheckBox.Checked)
                {
                    table_extendComRadioButton.Checked = false;
                    table_extendFixRadioButton.Checked = false;
                    table_extendFormulaRadioButton.Checked = false;
                    table_extendLinkRadioButton.Checked = false;
                    table_extendMathRadioButton.Checked = false;
                    table_extendTableRadioButton.Checked = false;

                    table_extendGroupBox.Visible = false;

                    SetTabPage(tableTabPage);
                }

                if (tableRadioButton.Checked)
                {
                    // Indexes tmgMng.tables by the combo's position, so the combo must list the
                    // tables in that list's order and a table must be selected.
                    Table selectedTable = tmgMng.tables[tableComboBox.SelectedIndex];
                    if (selectedTable.IsCodeTable())
                    {
                        //親・子
						EnableGroupbox1(!isBeefItem);
						inputPropertyGroupBox.Enabled = !readOnly;
                    }
                    // Temporary tables are skipped; for multi, store or tax tables the input
                    // groups reopen only when the chosen field's caption equals the key field's
                    // caption.
                    if ((selectedTable.IsMultiTable() || selectedTable.IsStoreTable() || selectedTable.IsTaxTable()) && !selectedTable.header.isTempTable)
                    {
                        string keystr = selectedTable.fields[selectedTable.header.keyFieldIndex - 1].caption;
						if (tableFieldComboBox.SelectedIndex >= 0)
						{
							if (tableFieldComboBox.SelectedItem.ToString() == keystr)
							{
								//親
								EnableGroupbox1(!isBeefItem);
								inputPropertyGroupBox.Enabled = !readOnly;
							}
						}
                    }
                }
            }

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// Mirrors the extension checkbox for default-value mode and is guarded by isAutoDefault
        /// instead. Checking it shows the extension group and clears the extension option, but
        /// unlike extension it leaves the input groups unlocked.
        /// </summary>
        void tableDefaultCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            if (isAutoDefault) return;
            isAutoSet = true;

            if( tableDefaultCheckBox.Checked )
            {
                table_extendGroupBox.Visible = true;
                tableExtendCheckBox.Checked = false;
            }
            else
            {
                if (!ProgramSetting.IsVerProOrAddVerDev())
                {
                    table_extendPanel.Visible = false;
                    table_extendGroupBox.Visible = false;
                    SetInputPanelReadOnly();
                }

                // The same shared cleanup as in the extension handler, run only when neither
                // option remains checked.
                if (!tableExtendCheckBox.Checked)
                {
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
        /// The extension radio handlers react to both check and uncheck: the newly checked button
        /// appends its page, and the one being unchecked removes its own. While isAutoDefault or
        /// isAutoExtend is set they return, so state restored by code does not rebuild pages.
        /// </summary>
        void extendTableRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            if ( isAutoDefault || isAutoExtend ) return;
            isAutoSet = true;

            if( table_extendTableRadioButton.Checked )
            {
                // Looks up the item's stored extension table. The printer store option is hidden
                // on this page, and InitExtendTable gets true only when that table exists and is
                // not a store table.
                Table t = tmgMng.GetTable(item.itemBase.extendTableId);
                extendUsePrinterStoreCheckBox.Visible = false;

                AppendTabPage(extendTableTabPage);
                InitExtendTable(t != null && !t.IsStoreTable());
            }
            else
            {
                inputModeTabControl.TabPages.Remove(extendTableTabPage);
            }

            isAutoSet = false;
            SetProperty();
           
        }

        void extendComRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            if (isAutoDefault || isAutoExtend) return;
            isAutoSet = true;

            // Unchecking removes the composite page and returns without SetProperty; checking
            // initialises the page and appends it.
            if (table_extendComRadioButton.Checked)
            {

            }
            else
            {
                inputModeTabControl.TabPages.Remove(compositeTabPage);
                isAutoSet = false;
                return;
            }
            
            InitCompositePage(false);
            AppendTabPage(compositeTabPage);
                

            isAutoSet = false;
            SetProperty();
        }

        void extendFixRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            if (isAutoDefault || isAutoExtend) return;
            isAutoSet = true;

            // Checking initialises the fix page and empties the fixed text. For time items with
            // neither radio of the pair set, it picks Day for date items and Hour otherwise.
            if( !table_extendFixRadioButton.Checked )
            {
                inputModeTabControl.TabPages.Remove(fixTabPage);
                isAutoSet = false;
            }
            else
            {
                InitFixPage(false);
                AppendTabPage(fixTabPage);
                // Clearing the text raises fixTextBox_TextChanged, which returns because isAutoSet
                // is still raised.
                fixTextBox.Text = "";

                //時刻分析にのみ行う処理だが無駄な分岐を減らす
                if (item.itemBase.type == ItemType.Time)
                {
                    DateTimeItem ti = (DateTimeItem)item;

                    if (ti.item.timeType == TimeType.Date)
                    {
                        if (!fixDateRadioButton.Checked && !fixDayRadioButton.Checked)
                        {
                            // This raises fixDayRadioButton_CheckedChanged, which returns under
                            // isAutoSet, so isDateTimeFixAdjust is set below from the radio state
                            // instead.
                            fixDayRadioButton.Checked = true;
                        }
                    }
                    else
                    {
                        if (!fixHourRadioButton.Checked && !fixTimeRadioButton.Checked)
                        {
                            fixHourRadioButton.Checked = true;
                        }
                    }
                }

                // isDateTimeFixAdjust is true when a relative choice (Day or Hour) is active and
                // false for an absolute date or time.
                if (fixDayRadioButton.Checked || fixHourRadioButton.Checked)
                {
                    isDateTimeFixAdjust = true;
                }
                else
                {
                    isDateTimeFixAdjust = false;
                }

                isAutoSet = false;
                SetProperty();
            }
        }

        void extendLinkRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            // Unlike the other radio handlers, this clears the parent selection before the
            // isAutoDefault/isAutoExtend check, so it is reset even during automatic setup.
            linkParentComboBox.SelectedIndex = -1;
            if (isAutoDefault || isAutoExtend) return;
            isAutoSet = true;

            if( !table_extendLinkRadioButton.Checked )
            {
                inputModeTabControl.TabPages.Remove(linkTabPage);
                isAutoSet = false;
            }
            else
            {
                InitLinkPage(false);
                AppendTabPage(linkTabPage);
                DateTimeItem dtItem = item as DateTimeItem;

                // For date-time items the link length range depends on the mode: adjusted items
                // allow 3 to 4, items fed by input date-time data allow 0 to 2000, and other
                // date-time items keep the current range.
                if( dtItem != null )
                {
                    if (dtItem.item.isAdjust == true)
                    {
                        linkDataLenNumericUpDown.Minimum = 3;
                        linkDataLenNumericUpDown.Maximum = 4;
                        // Adjusted items keep the link length editable only if the main data
                        // length box is enabled.
                        dateTimeLinkLenEnable = dataLengthNumericUpDown.Enabled;
                    }
                    else if (dtItem.item.isInputDateTimeData == true)
                    {
                        linkDataLenNumericUpDown.Minimum = 0;
                        linkDataLenNumericUpDown.Maximum = 2000; 
                        dateTimeLinkLenEnable = false;
                    }
                    dateTimeLinkLen = (int)dataLengthNumericUpDown.Value;

                    //入力フォームの長さではなくデータ長が持つ性質。                    
                    if (dateTimeLinkLen < (int)linkDataLenNumericUpDown.Minimum ||
                        dateTimeLinkLen > (int)linkDataLenNumericUpDown.Maximum)
                    {
                        dateTimeLinkLen = (int)linkDataLenNumericUpDown.Maximum;
                    }


                    // Value is assigned after Minimum and Maximum so that it lies inside the new
                    // range, since NumericUpDown rejects values outside it.
                    linkDataLenNumericUpDown.Value = dateTimeLinkLen;

                    SetLinkDatalenNumericUpDownEnable( dateTimeLinkLenEnable );
                }
                else
                {
                    // For other items, the range is copied before the value, as above, so the
                    // value always lies inside it.
                    linkDataLenNumericUpDown.Minimum = dataLengthNumericUpDown.Minimum;
                    linkDataLenNumericUpDown.Maximum = dataLengthNumericUpDown.Maximum;
                    linkDataLenNumericUpDown.Value = dataLengthNumericUpDown.Value;
                    SetLinkDatalenNumericUpDownEnable( true );
                }
                SetParentLenLabel();
                
                // Selects the first parent by default; with an empty list the selection stays at
                // -1 from the start of this handler.
                if( linkParentComboBox.Items.Count > 0 )
                {
                    linkParentComboBox.SelectedIndex = 0;
                }

                isAutoSet = false;
                SetProperty();
            }
        }

        void extendFormulaRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            if (isAutoDefault || isAutoExtend) return;
            isAutoSet = true;
            if (!table_extendFormulaRadioButton.Checked)
            {
                inputModeTabControl.TabPages.Remove(formulaTabPage);
                isAutoSet = false;
            }
            else
            {
                InitFormulaPage(false);
                AppendTabPage(formulaTabPage);
                // Error messages are switched off while the formula is reset to empty, so the
                // blank formula produces no message, and then switched back on.
                forMula.ShowErrorMsg = false;
                forMula.SetFormula("");
                forMula.ShowErrorMsg = true;

                isAutoSet = false;
                SetProperty();
            }

                
        }

        void extendMathRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            if (isAutoDefault || isAutoExtend) return;
            isAutoSet = true;
            // Unchecking removes the math page; checking initialises and appends it, then saves
            // through SetProperty.
            if (!table_extendMathRadioButton.Checked)
            {
                inputModeTabControl.TabPages.Remove(mathTabPage);
                isAutoSet = false;
            }
            else
            {
                InitMathPage(false);
                AppendTabPage(mathTabPage);
                
                isAutoSet = false;
                SetProperty();
            }

        }

        /// <summary>
        /// Strips typed or pasted line breaks from the fixed text unless the item is a multi-line
        /// text box or a QR barcode. bmt is a second guard against re-entry while Text is
        /// reassigned.
        /// </summary>
        void fixTextBox_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            isAutoSet = true;

            if( bmt )
            {
                isAutoSet = false;
                return;
            }

            bmt = true;
            
            bool isLineNotChange = true;
            if( item is TextItem )
            {
                if( ((TextItem)item).item.isTextBox )
                {
                    isLineNotChange = false;
                }
            }
            if ( item is BarcodeItem )
            {
                BarcodeItem qritem = item as BarcodeItem;
                if ( qritem.IsQR() )
                {
                    isLineNotChange = false;
                }
            }

            if ( isLineNotChange )
            {
                // When a CRLF appears, the last accepted text and selection are restored, so the
                // whole edit is undone rather than only the break removed; pasting "A\r\nB" into
                // "xy" leaves "xy".
                if ( fixTextBox.Text.IndexOf("\r\n") >= 0)
                {
                    prevText = prevText.Replace("\r\n", "");
                    fixTextBox.Text = prevText;
                    fixTextBox.SelectionStart = selIndex;
                    fixTextBox.SelectionLength = selLength;
                }
            }
            // The accepted text and selection are saved on every change, ready for the next
            // rejected edit or Enter key.
            prevText = fixTextBox.Text;
            selIndex = fixTextBox.SelectionStart;
            selLength = fixTextBox.SelectionLength;
            
            bmt = false;

            // Only in plain fixed mode, neither extension nor default, are owners told of the
            // change through FixORTableORComDataChanged.
            if( !IsExtendTable() && !IsDefault() )
            {
                if (this.FixORTableORComDataChanged != null)
                {
                    FixORTableORComDataChanged(this, new EventArgs());
                }
            }

            isAutoSet = false;
            SetProperty();
        }
        
        /// <summary>
        /// In a single-line fixed text field, Enter acts as the owner form's OK button. If the
        /// owner allows it, the text is restored to the last accepted value without line breaks
        /// under isAutoSet, and then SetOK is called. Multi-line text boxes and QR barcodes keep
        /// Enter as a newline.
        /// </summary>
        void fixTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            //印刷条件はエンターキーを受け付けない
            bool isLineNotChange = true;
            if (item is TextItem)
            {
                if (((TextItem)item).item.isTextBox)
                {
                    isLineNotChange = false;
                }
            }
            if (item is BarcodeItem)
            {
                BarcodeItem qritem = item as BarcodeItem;
                if (qritem.IsQR())
                {
                    isLineNotChange = false;
                }
            }

            if ( e.KeyCode == Keys.Return )
            {
                if (isLineNotChange)
                {
                    if (ownerPropertyForm != null)
                    {
                        if (ownerPropertyForm.IsEnableSetOK())
                        {

                            isAutoSet = true;
                            prevText = prevText.Replace("\r\n", "");
                            fixTextBox.Text = prevText;
                            fixTextBox.SelectionStart = selIndex;
                            fixTextBox.SelectionLength = selLength;
                            isAutoSet = false;
                            ownerPropertyForm.SetOK();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 改行文字、制御文字などを削る
        /// </summary>
        /// <param name="data">対象文字列</param>
        /// <returns></returns>
        string ReMakeTextControlChar( string data , int selStart, int selLength)
        {
            string newData = data;

            return newData;
        }


        /// <summary>
        /// 特定の文字数に編集する
        /// </summary>
        /// <param name="p">特定の文字</param>
        /// <param name="prev">選択範囲までの文字列</param>
        /// <param name="tail">選択範囲〜行終端の文字列</param>
        /// <returns></returns>
        string ReMakeTextChar(char p, string prev, string tail, ref int posq)
        {
            // Balances a paired character p across the text before (prev) and after (tail) the
            // caret, counting p as the length lost when p is removed. If prev is odd and tail
            // even, the last p in prev is removed and posq decremented because the caret moves
            // left. If prev is even and tail odd, the first p in tail is removed and posq is
            // unchanged. Otherwise prev+tail is returned as is; for example, p '"', prev 'ab"c'
            // and tail 'de' give 'abcde' and posq one less.
            string src = prev;
            if ((src.Length - src.Replace(p.ToString(), "").Length) % 2 != 0
                && (tail.Length - tail.Replace(p.ToString(), "").Length) % 2 == 0)
            {
                int index = src.LastIndexOf(p);
                src = src.Remove(index, 1);
                src += tail;
                posq--;
                return src;
            }
            else if ((src.Length - src.Replace(p.ToString(), "").Length) % 2 == 0
                    && (tail.Length - tail.Replace(p.ToString(), "").Length) % 2 != 0)
            {

                int index = tail.IndexOf(p);
                tail = tail.Remove(index, 1);
                src += tail;
                return src;
            }

            return src + tail;
        }

        /// <summary>
        /// Value edits on the fix page need no local adjustment; user edits only write the new
        /// value through SetProperty.
        /// </summary>
        void FixHourNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            isAutoSet = true;


            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// Switching to an absolute time shows the masked time box and hides the hour offset box
        /// and its label. The handler ignores its own uncheck event, so only the newly checked
        /// radio does the work.
        /// </summary>
        void fixTimeRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            isAutoSet = true;

            if( !fixTimeRadioButton.Checked )
            {
                isAutoSet = false;
                return;
            }

            //MaskedTextBoxを見せる
            fixTimeMaskedTextBox.Visible = true;
            
            fixHourNumericUpDown.Visible = false;
            label20.Visible = false;
            
            if( !IsDefault() && !IsExtendTable() )
            {
                if( this.DataSourceChanged != null )
                {
                    DataSourceChanged(this, new EventArgs());
                }
            }

            isAutoSet = false;
            SetProperty();
        }

        void fixHourRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            isAutoSet = true;

            // Leaving Hour clears isDateTimeFixAdjust; the Time handler does not touch that flag.
            if (!fixHourRadioButton.Checked)
            {
                isDateTimeFixAdjust = false;
                isAutoSet = false;
                return;
            }

            isDateTimeFixAdjust = true;

            //Value表示させなくするがEnableは変更しない方針
            fixTimeMaskedTextBox.Visible = false;

            fixHourNumericUpDown.Visible = true;
            label20.Visible = true;

            // Hour offset mode forces the data length to 4. In plain mode, owners are told of the
            // source change through DataSourceChanged.
            dataLengthNumericUpDown.Value = 4;

            if (!IsDefault() && !IsExtendTable())
            {
                if (this.DataSourceChanged != null)
                {
                    DataSourceChanged(this, new EventArgs());
                }
            }

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// Same pattern as the other value edits: only SetProperty runs, and only for user edits.
        /// </summary>
        void fixDateMaskedTextBox_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            isAutoSet = true;

            isAutoSet = false;
            SetProperty();
        }

        void fixTimeMaskedTextBox_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            isAutoSet = true;

            isAutoSet = false;
            SetProperty();
        }

        void FixDayNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            isAutoSet = true;

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// Switching to an absolute date shows the masked date box and hides the day offset box and
        /// its label; isDateTimeFixAdjust is left untouched.
        /// </summary>
        void fixDateRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            isAutoSet = true;

            if( !fixDateRadioButton.Checked )
            {
                isAutoSet = false;
                return;
            }

            fixDateMaskedTextBox.Visible = true;

            fixDayNumericUpDown.Visible = false;
            label19.Visible = false;

            if (!IsExtendTable() && !IsDefault())
            {
                if (this.DataSourceChanged != null)
                {
                    DataSourceChanged(this, new EventArgs());
                }
            }

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// Day offset mode sets isDateTimeFixAdjust and forces the data length to 4; unchecking Day
        /// clears the flag.
        /// </summary>
        void fixDayRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            isAutoSet = true;
            if (!fixDayRadioButton.Checked)
            {
                isDateTimeFixAdjust = false;
                isAutoSet = false;
                return;
            }

            fixDateMaskedTextBox.Visible = false;

            fixDayNumericUpDown.Visible = true;
            label19.Visible = true;
            
            isDateTimeFixAdjust = true;
            dataLengthNumericUpDown.Value = 4;

            if (!IsExtendTable() && !IsDefault())
            {
                if (this.DataSourceChanged != null)
                {
                    DataSourceChanged(this, new EventArgs());
                }
            }

            isAutoSet = false;
            SetProperty();
        }

        void fromListBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Works like toButton. isAutoSet is raised without the usual early check, so grid
            // events raised inside ToItem return at once.
            isAutoSet = true;

            ToItem();

            isAutoSet = false;
            SetProperty();
        }

        void toDataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only double-clicks on the caption column of a real row remove the item; header
            // clicks have RowIndex -1, and the length column stays editable.
            if (e.ColumnIndex > 0) return;
            if (e.RowIndex < 0) return;
            isAutoSet = true;

            FromItem();

            isAutoSet = false;
            SetProperty();
        }
        //グリッドの変更点確認を終了するときにデータ同期して」おく実装
        void toDataGridView_CellEndEdit( object sender , DataGridViewCellEventArgs e )
        {
            //入力可能な長さ
            int maxLen = 0;
            bool isInputAble = false;

            // The grid row index is also the toList index, which gives the layout item key.
            // EnableChangeDataLen supplies maxLen, the upper bound for the new print length.
            LayoutItemBase li = item.owner.items[toList[e.RowIndex].Key];
            item.owner.EnableChangeDataLen( li , ref isInputAble , ref maxLen );

            //不可能ならエラーメッセージ出力して終了
            isInputAble = false;
            int newPrintLen = 0;
            // Accepts only an integer cell value from 1 to maxLen; with maxLen 10, the values
            // '12', '0' and 'ab' all show the error and leave the item unchanged.
            if( toDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != DBNull.Value
                && toDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null )
            {
                if( int.TryParse( toDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() , out newPrintLen ) )
                {
                    if( newPrintLen >= 1 && newPrintLen <= maxLen )
                    {
                        isInputAble = true;
                    }
                }
            }
            if( isInputAble == false )
            {
                string msg = string.Format( MessageRes.DataLenError, 1, maxLen );
                MessageBox.Show( msg , PartnerRes.MessageBoxError ,
                                            MessageBoxButtons.OK, MessageBoxIcon.Hand );
                return;
            }

            //エラーがない場合、表示データを同期する
            if (!ResetItemComDataLen(li, newPrintLen))
            {
                return;
            }
            // printLen always takes the new value. dataLen is updated only when it was already
            // positive, and a change to it marks the owner's preset for saving through
            // IUndoProperty.IsSavePreset.
            li.itemBase.printLen = (ushort)newPrintLen;

            if (li.itemBase.dataLen > 0)
            {
                if (li.itemBase.dataLen != newPrintLen)
                {
                    IUndoProperty iowner = ownerCheck as IUndoProperty;
                    if (iowner != null)
                    {
                        iowner.IsSavePreset = true;
                    }
                }
                li.itemBase.dataLen = (ushort)newPrintLen;
            }

            //合成シリーズの変更においては、画像表示の長さを変更する処理が必要
            if ( !IsDefault() &&
                !IsExtendTable()  )
            {
                if( this.FixORTableORComDataChanged != null )
                {
                    FixORTableORComDataChanged( this , new EventArgs() );
                }
            }


            if (!IsDefault() && !IsExtendTable())
            {
                // For non-PLU barcode composites the chain is rebuilt in row order. Each item
                // takes its row's fill mode and fill character, is marked as fixed length and
                // points to the next row's key; the last item keeps its existing nextItemKey.
                if (item is BarcodeItem && !isNonplu)
                {
                    int l = 0;
                    if (toList.Count > 0)
                    {
                        for (int i = 0; i < toList.Count; i++)
                        {
                            ItemKeyProperty ip = toList[i];

                            if (i == 0)
                            {
                                // firstItemKey is written on li, the item of the edited row.
                                li.itemBase.comProperty.firstItemKey = ip.Key;
                            }
                            LayoutItemBase t = item.owner.items[ip.Key];
                            if (t != null)
                            {
                                t.itemBase.comProperty.fillMode = ip.FillMode;
                                t.itemBase.comProperty.fillChar = ip.FillChar;

                                t.isFixDataLength = true;

                                if (i < toList.Count - 1)
                                {
                                    ItemKeyProperty rip = toList[i + 1];
                                    t.itemBase.comProperty.nextItemKey = rip.Key;
                                }
                            }

                            if (t is DateTimeItem)
                            {
                                l += SetDateTimePrintLen((DateTimeItem)t);

                            }
                            else
                            {
                                l += t.itemBase.printLen;
                            }
                        }
                    }

                    // The summed length is clamped into the data length range; with rows of 3 and
                    // 5 and a range of 1 to 20, the value becomes 8, and a sum of 25 becomes 20.
                    if ((decimal)l > dataLengthNumericUpDown.Maximum)
                    {
                        dataLengthNumericUpDown.Value = dataLengthNumericUpDown.Maximum;
                    }
                    else if ((decimal)l < dataLengthNumericUpDown.Minimum)
                    {
                        dataLengthNumericUpDown.Value = dataLengthNumericUpDown.Minimum;
                    }
                    else
                    {
                        dataLengthNumericUpDown.Value = l;
                    }
                }
            }

            SetProperty();
        }

        void toDataGridView_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            if (isAutoSet) return;
            

            // Handles only selection changes. autoLenButton follows whether the row's length cell
            // is read-only, and isAutoSet is restored to its saved value afterwards.
            if( e.StateChanged == DataGridViewElementStates.Selected )
            {
                bool bk = isAutoSet;
                isAutoSet = true;

                //桁数のコントローラー
                bool isRowReadOnly = toDataGridView.Rows[e.Row.Index].Cells[1].ReadOnly;

                autoLenButton.Enabled = !readOnly && !isRowReadOnly;

                // toList and the grid rows share indices, so the row index picks the matching
                // ItemKeyProperty.
                ItemKeyProperty ip = toList[e.Row.Index];
                RefreshItemComProperty(ip);

                isAutoSet = bk;
            }
        }


        void autoLenButton_Click(object sender, EventArgs e)
        {
            isAutoSet = true;

            // Needs a selected row. The owner computes an automatic length for that row's item
            // with SetItemDataLenAuto, and a result different from the old dataLen marks the
            // preset for saving.
            LayoutItemBase il = item.owner.items[toList[toDataGridView.SelectedRows[0].Index].Key];

            int bkdatalen = il.itemBase.dataLen;

            int datalen = item.owner.SetItemDataLenAuto(il, et);

            if (datalen != bkdatalen)
            {
                IUndoProperty iowner = ownerCheck as IUndoProperty;
                if (iowner != null)
                {
                    iowner.IsSavePreset = true;
                }
            }
            
            // A positive length goes into the row's length cell; printLen is updated only if
            // ResetItemComDataLen accepts it, and dataLen only if it was already set.
            if (datalen > 0 )
            {
                toDataGridView.SelectedRows[0].Cells[1].Value = datalen;
                
                if (!ResetItemComDataLen(il, datalen))
                {
                    isAutoSet = false;
                    return;
                }
                il.itemBase.printLen = (ushort)datalen;

                if (il.itemBase.dataLen > 0)
                {
                    il.itemBase.dataLen = (ushort)datalen;
                }
            }

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// 外部からこの項目のセレクタにリクエストすために開放
        /// 例：住所の地域コードで住所に変換する等
        /// </summary>
        /// <param name="len">指定なしは0（または未入力）</param>
        public void AutoSetDataLenButton( int len )
        {
            // The owner returns a data length for the given hint, 0 meaning none. A positive
            // answer is applied through SetDataLength with the data length box's current range.
            int datalen = item.owner.SetItemDataLenMsg(item, len);
            if (datalen > 0)
            {
                SetDataLength(datalen, (int)dataLengthNumericUpDown.Minimum, (int)dataLengthNumericUpDown.Maximum, true);
 
            }

        }


        void toButton_Click(object sender, EventArgs e)
        {
            isAutoSet = true;

            ToItem();

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// Moves the selected fromListBox entry to the end of the composite: it joins toList and
        /// gets a new grid row.
        /// </summary>
        void ToItem()
        {

            int i = fromListBox.SelectedIndex;
            // Returns when nothing is selected (index -1) or the index is out of range.
            if( i < 0 || i > fromListBox.Items.Count - 1 ) return;

            ItemKeyProperty ip = (ItemKeyProperty)fromListBox.Items[i];
            fromListBox.Items.Remove(ip);

            toList.Add(ip);

            LayoutItemBase li = item.owner.items[ip.Key];
            // The new entry is now last in the chain, so it points to no next item, and its fill
            // character defaults to '0' (code 48).
            li.itemBase.comProperty.nextItemKey = "";

            li.itemBase.comProperty.fillChar = Convert.ToSByte('0');
            ip.FillChar = li.itemBase.comProperty.fillChar;

            toDataGridView.RowCount++;

            //ここで印刷位置取得
            int printlen = li.itemBase.printLen;
            // Date-time items show the length from SetDateTimePrintLen. Price items whose
            // IsPrintLenAddR is true show 3 less than printLen, so 10 becomes 7.
            if (li is DateTimeItem)
            {
                printlen = SetDateTimePrintLen((DateTimeItem)li);
            }
            //印刷長に+3のチェック
            PriceItem p = li as PriceItem;
            if (p != null)
            {
                if (p.IsPrintLenAddR())
                {
                    printlen -= 3;
                }
            }

            toDataGridView.Rows[toDataGridView.RowCount - 1].Cells[0].Value = ip.Caption;
            toDataGridView.Rows[toDataGridView.RowCount - 1].Cells[0].ReadOnly = true;
            toDataGridView.Rows[toDataGridView.RowCount - 1].Cells[1].Value = printlen;
            int itemMaxLen = 0;
            bool is1LineItem = false;
            item.owner.GetAutoItemDataLen(item.owner.items[ip.Key], ref itemMaxLen, ref is1LineItem);
            //FillMaxは可変アイテムでなく、複数行コントロールオブジェクトでない場合、且つ日時アイテムは設定できない。
            if (!(is1LineItem && !item.owner.owner.HasMultiChildLayout()) || li is DateTimeItem)
            {
                toDataGridView.Rows[toDataGridView.RowCount - 1].Cells[1].ReadOnly = true;
            }


            //価格アイテムだった場合は自動桁数の対象外とする
            if (item.owner.items[ip.Key] is PriceItem)
            {
                is1LineItem = false;
            }

            //idxの初期反映も行うので必ず行う見直し
            ReSetComDataLen();

            // Selecting the new row raises RowStateChanged, which returns under isAutoSet, so the
            // fill and time controls are refreshed directly.
            toDataGridView.Rows[toDataGridView.RowCount - 1].Selected = true;
            RefreshItemComProperty(ip);

            // autoLenButton is set here only for the first row; for later rows it follows row
            // selection.
            if (toDataGridView.RowCount == 1)
            {
                autoLenButton.Enabled = !readOnly && is1LineItem;
            }

            if ( !IsDefault() &&
                !IsExtendTable()  )
            {
                if( this.FixORTableORComDataChanged != null )
                {
                    FixORTableORComDataChanged( this , new EventArgs() );
                }
            }
        }
        /// <summary>
        /// 指定キーの連結設定をコントーラーの表示をリフレッシュする
        /// </summary>
        /// <param name="ip"></param>
        void RefreshItemComProperty(ItemKeyProperty ip)
        {
			// Shows the row's fill character, fill mode and, for date-time items, the composite
			// mode. This runs under isAutoSet so that setting SelectedIndex does not run those
			// controls' handlers, and the previous flag value is restored afterwards.
			bool rbak = isAutoSet;
			isAutoSet = true;

            LayoutItemBase li = item.owner.items[ip.Key];

            //文字データ修正プロパティ
			if (ip.FillChar < (byte)' ')
			{
				fullCharComboBox.SelectedIndex = 0;
			}
			else
			{
                // The combo lists characters from space upward, so its index is the code minus 32:
                // '0' (48) selects 16, and any character below space selects entry 0.
                fullCharComboBox.SelectedIndex = ip.FillChar - ' ';
            }

			// Fill modes map to entries 0 for none, 1 for left and 2 for right; any other value
			// leaves the selection unchanged.
			switch (ip.FillMode)
			{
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

			//時間アイテムプロパティ
            DateTimeItem timeItem = li as DateTimeItem;
            // Date-time items are also passed to CheckDateTimeNotAdjust and get the composite mode
            // combo (0 fixed length, 1 print data, 2 source data); for other items that combo is
            // disabled.
            if (timeItem != null)
            {
                CheckDateTimeNotAdjust(timeItem);
                timeCompositeComboBox.Enabled = !readOnly;
                switch (timeItem.item.compositeMode)
                {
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
            }
            else
            {
                timeCompositeComboBox.Enabled = false;
            }


            isAutoSet = rbak;
        }


        void backButton_Click(object sender, EventArgs e)
        {
            isAutoSet = true;

            // Same as double-clicking the caption of the selected row.
            FromItem();

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// Reverse of ToItem: returns the selected row's entry to fromListBox, removes its grid row
        /// and clears its nextItemKey, then reselects a remaining row.
        /// </summary>
        void FromItem()
        {
            if (toDataGridView.SelectedRows.Count <= 0) return;

            int i = toDataGridView.SelectedRows[0].Index;
            if (i < 0 || i > toList.Count - 1) return;
            ItemKeyProperty ip = toList[i];

            toList.Remove(ip);
            fromListBox.Items.Add(ip);
            
            //行削除後の行番号を覚えておく。
            int index = i;
            toDataGridView.Rows.RemoveAt(i);
            
            //行数が変わるので行番号を再度補正する
            //順序の整理
            if (index >= toDataGridView.RowCount)
            {
                index = toDataGridView.Rows.Count - 1;
            }
            LayoutItemBase li = item.owner.items[ip.Key];
            //連結情報の掃除
            if ( li != null )
            {
                li.itemBase.comProperty.nextItemKey = "";
            }

            //データ長再計算確認
            ReSetComDataLen();

            if ( !IsExtendTable() &&
                !IsDefault() )
            {
                if (this.FixORTableORComDataChanged != null)
                {
                    FixORTableORComDataChanged(this, new EventArgs());
                }
            }

            //作成結果で行にデータがありませんでしたらfalse
            if (!(toDataGridView.Rows.Count > 0))
            {
                autoLenButton.Enabled = false;
            }
            else
            {
                //データグリッドの選択を再インポート
                toDataGridView.Rows[index].Selected = true;
                RefreshItemComProperty(toList[index]);
            }
        }

        public void SetDataRange()
        {

            // Copies the data length box's current range into dataMin and dataMax.
            this.dataMin = (int)dataLengthNumericUpDown.Minimum;
            this.dataMax = (int)dataLengthNumericUpDown.Maximum;



        }

        public void SetFixData(string msg2)
        {
            // Ignored unless enableChangeFixData is set. Unless isAutoSet is raised, assigning the
            // text runs fixTextBox_TextChanged, so line breaks may be stripped and change events
            // raised as for user input.
            if (!enableChangeFixData)
            {
                return;
            }

            fixTextBox.Text = msg2;

        }

        public DataSource GetDataSource()
        {
            // Reports the first checked source radio in a fixed order, Input first and FromPrinter
            // last, and None when none is checked.
            if (inputRadioButton.Checked)
                return DataSource.Input;
            else if (tableRadioButton.Checked)
                return DataSource.Table;
            else if (fixRadioButton.Checked)
                return DataSource.Fix;
            else if(linkRadioButton.Checked)
                return DataSource.Link;
            else if (mathRadioButton.Checked)
                return DataSource.Math;
            else if( compositeRadioButton.Checked )
                return DataSource.Composite;
            else if( fromPrinterRadioButton.Checked )
                return DataSource.FromPrinter;
            else
                return DataSource.None;
        }

        public void SetInputFull(bool isFull)
        {
            mustFullCheckBox.Checked = isFull;
        }

        public void SetOnlyFixData(bool isOnlyFix = true )
        {
            // True disables every direct child except inputModeTabControl. False re-enables every
            // direct child unless readOnly; nested controls are not touched directly but follow
            // their parent's Enabled state.
            if (isOnlyFix)
            {
                foreach (Control c in this.Controls)
                {
                    if (c.Equals(inputModeTabControl))
                    {

                    }
                    else
                        c.Enabled = false;
                }
            }
            else
            {
                if (!readOnly)
                {
                    foreach (Control c in this.Controls)
                    {
                        c.Enabled = true;
                    }
                }
            }
        }

        bool ReSetComDataLen()
        {
            // In extension or default mode this returns false and changes nothing.
            if (IsExtendTable() || IsDefault() )
            {
                return false;
            }
            else
            {
                int datalen = 0;
                // Sums the print lengths of the composite items, using SetDateTimePrintLen for
                // date-time items and skipping keys with no item.
                foreach( ItemKeyProperty ip in toList )
                {
                    if( item.owner.items[ip.Key] != null )
                    {
                        if (item.owner.items[ip.Key] is DateTimeItem)
                        {
                            datalen += SetDateTimePrintLen((DateTimeItem)item.owner.items[ip.Key]);
                        }
                        else
                        {
                            datalen += item.owner.items[ip.Key].itemBase.printLen;
                        }
                    }
                }

                // Clamps the sum into the box's range; a sum of 0 with Minimum 1 becomes 1.
                if ((decimal)datalen < dataLengthNumericUpDown.Minimum)
                {
                    datalen = (int)dataLengthNumericUpDown.Minimum;
                }
                if ((decimal)datalen > dataLengthNumericUpDown.Maximum)
                {
                    datalen = (int)dataLengthNumericUpDown.Maximum;
                }
                dataLengthNumericUpDown.Value = datalen;

                // ComDataLenSet handlers are offered the length and may cancel. The method then
                // returns false, but the box keeps the value already written.
                if (this.ComDataLenSet != null)
                {
                    SetComDataLenEventArgs sclea = new SetComDataLenEventArgs();
                    sclea.Len = datalen;

                    this.ComDataLenSet(this, sclea);

                    if (sclea.Cancel)
                    {
                        return false;
                    }
                }
                return true;
            }

        }

    }

}
