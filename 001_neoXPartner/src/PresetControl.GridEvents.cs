/*
 * Handles the editing events of presetPartnerGrid, the table of preset rows whose columns are the
 * current child layout's items plus a PresetNo column, and runs the bulk edits made on it. Cell
 * edits flow from CellBeginEdit through CellValueChanged and CellUpdate to CellEndEdit. Each step
 * narrows the typed text by item kind, updates the status-bar length counter, and in the last two
 * checks barcode length, drop-down table text, item format, print size and preset numbers. The
 * fields oldCellValue, isEndEdit, isShowMsg, isEnableRibbon and the grid's CellDropDownOpen flag
 * are set in one handler and read in another, so begin-edit has to run before end-edit.
 * InputDataToPreset and SortByGroup build a new DataTable, swap it into pst.data, redraw the grid
 * and record undo on a worker task.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using neoXPartner.UI.MainForm.Others;
using Infragistics.Win.UltraWinGrid;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace neoXPartner
{
    public partial class PresetControl : neoXPartner.CheckControl, IUIAppColorSet
    {
        #region ------- 预设单元格 ---

        /// <summary>
        /// Keeps the layout side in step with the grid. Activating an item column makes the item
        /// with the same key current in the child layout, selects it in the left tree and redraws
        /// the layout view. The PresetNo column only resets the ribbon. While isAutoSelectColumn is
        /// set, the handler returns before the ribbon reset, so an automatic selection changes
        /// nothing here.
        /// </summary>
        void PresetPartnerGrid_ColumnActived(object sender, ColumnActivedEventArgs e)
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();

            // choose current layout
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout clyt = layout.GetCurrentChildLayout();
            
            LayoutControl lycon = (MainFormNeoX.GetForm()).GetLayoutControl();

            // 自动选择列时候的机制，以避免重复的SELECT Event
            if (isAutoSelectColumn) return;

            // A grid column name is also the key of the matching item in clyt.items, so the same
            // string selects both.
            string key = e.ColumnName;
            // PresetNo is the only column with no layout item behind it, so it skips the tree and
            // view update.
            if (key != "PresetNo")
            {
                // 因为预设grid联动布局GRID，所以SELECT的时候把布局GRID的当前显示画面也一并切换过来
                clyt.SetActived(clyt.items[key]);

                // SET tv left
                lycon.SelectItemTree(clyt.items[key]);                
                
                // 选择触发
                (MainFormNeoX.GetForm()).RefreshCurrentLayoutView();
            }

            (MainFormNeoX.GetForm()).ResetRibbonToolBarButton();
        }

        /// <summary>
        /// Runs while the user types. It rewrites the cell text into its narrowed form for the item
        /// kind and updates the length counter. For drop-down columns it can replace the text with
        /// a matching list or table entry. It shows no dialogs; those come in CellUpdate and
        /// CellEndEdit.
        /// </summary>
        void PresetPartnerGrid_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            EncodeTransfer et = DataCenter.GetET();

            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();

            // choose current layout
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout clyt = layout.GetCurrentChildLayout();

            // choose current preset
            Preset pst = pdata.presetManager.GetPreset(layout.header.id);
            
            mainStatusBar statusbar = (MainFormNeoX.GetForm()).GetMainStatusBar();

            // -1 means no caret was captured. The values stay -1 when no cell is in edit mode or
            // when the editing column uses a drop-down style.
            int selectionStart = -1;
            int selectionLength = -1;
            // The caret is read before any assignment to e.Cell.Value below, because rewriting the
            // text replaces what the editor holds.
            UltraGridCell cell = presetPartnerGrid.GetEdittingCell();
            if (cell != null)
            {
                // Caret positions are read only from editors that are not DropDownList or DropDown
                // columns, and the restore below applies the same test.
                if ((cell.Column.Style != Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList)
                    && (cell.Column.Style != Infragistics.Win.UltraWinGrid.ColumnStyle.DropDown)
                    )
                {
                    selectionStart = cell.EditorResolved.SelectionStart;
                    selectionLength = cell.EditorResolved.SelectionLength;
                }
            }

            // For PresetNo, clyt.items yields no item used below. In the else branch a null lit
            // fails every `is` test and the final null check, so only the plain copy of NewValue
            // runs.
            string id = e.Cell.ColumnName;
            LayoutItemBase lit = clyt.items[id];
            // src keeps the text exactly as typed, before any narrowing, for the highLightPrintId
            // case below.
            string src = e.NewValue;
            string vaule = e.Cell.Value;
        
            // 打印数据量
            if (id == "PresetNo")
            {
                // The PresetNo branch refreshes the preset-size label, narrows with the third and
                // fourth flags false, and then shows a character count against the configured
                // preset number length.
                statusbar.SetPresetSizeStatusBarLabel();

                // 预设番号Cell
                // 全角英数修正
                e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, "PresetNo", false, false, e.Cell.Value);

                int presetNoLength = pdata.GetCurrentPresetNoLength();
                // This counter uses the raw e.NewValue.Length, a plain char count. Item columns
                // use et.GetLength on the converted cell value instead.
                statusbar.SetInputLengthStatusBarLabel(e.NewValue.Length, presetNoLength, false);
            }
            else
            {
                // The typed text goes into the cell first. Item kinds not matched below, such as
                // ImageItem, keep it unchanged.
                e.Cell.Value = e.NewValue;

                // Price and date columns narrow with the third flag false. Text and barcode
                // columns pass true. The fourth flag is false here and in CellUpdate, and true in
                // CellEndEdit.
                if ((lit is PriceItem) || (lit is DateTimeItem))
                {
                    e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, lit.itemBase.id, false, false, e.NewValue);
                }

                if (lit is TextItem)
                {
                    string val = e.NewValue;
                    // When highLightPrintId equals 255, the text used is src, the unconverted
                    // input.
                    if (((TextItem)lit).item.highLightPrintId == 255)
                    {
                        val = src;
                    }

                    // Text is narrowed only when the item's dataSet is not All, the text is not
                    // empty and it is not a value of the column's drop-down list. List values are
                    // kept exactly so they still match their entry.
                    if (lit.itemBase.dataSet != ItemDataSet.All)
                    {
                        // 文本项目里的ASCII码转变角
                        if ((val != "") && (presetPartnerGrid.IsDropDownListValue(lit.itemBase.id, val) == false))
                        {
                            val = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, lit.itemBase.id, true, false, val);
                        }
                    }

                    // The converted text is written back into the event args so the later checks
                    // in this handler read the same value as the cell.
                    e.NewValue = val;
                    // cell can be null if no cell is in edit mode, so it is checked before use.
                    if ((cell != null)
                    && (cell.Column.Style != Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList)
                    && (cell.Column.Style != Infragistics.Win.UltraWinGrid.ColumnStyle.DropDown))
                    {
                        // The caret goes back to the captured start before the value is assigned,
                        // so typing keeps its place. Only the start is restored.
                        cell.EditorResolved.SelectionStart = selectionStart;
                    }
                    e.Cell.Value = val;
                }

                // QR and PDF417 barcodes keep the typed text. Every other symbology is narrowed
                // with the third flag true.
                if (lit is BarcodeItem)
                {
                    BarcodeItem lbar = (BarcodeItem)lit;

                    // check QR
                    if (lbar.IsQR() == false)
                    {

                        // 文字项目里的ASCII码变角码
                        if (lbar.item.barType != BarcodeType.PDF417)
                        {
                            e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, lit.itemBase.id, true, false, e.NewValue);
                        }

                    }
                }

                // Example: a text item with dataLen 20 whose converted value has an et.GetLength
                // of 5 shows 5 against 20, and the last argument marks it as a text item.
                if (lit != null)
                {
                    // 输入一个项目 长度变化加以display
                    int tmpLen = et.GetLength(e.Cell.Value);
                    if (presetPartnerGrid.IsColumnDropDown(lit.itemBase.id) == false)
                    {
                        int maxLen = lit.itemBase.dataLen;

                        statusbar.SetInputLengthStatusBarLabel(tmpLen, maxLen, lit is TextItem);
                    }
                    else
                    {
                        // Drop-down columns show no length, only a blank label.
                        statusbar.SetInputLengthStatusBarLabel("  ");

                        string ret = null;
                        // When IsCheckNoInputError is false, the OR short-circuits:
                        // CheckDropDownCellText is not called and ret stays null. Otherwise the
                        // table text check must pass, and it may return a replacement text in ret.
                        if (pdata.tableManager.IsCheckNoInputError(lit) == false // 初期输入状态，不报错
                            || presetPartnerGrid.CheckDropDownCellText(e.Cell.Value, e.Cell.ColumnName, out ret, IsCheckZeroInTable(e.Cell.ColumnName, clyt, pdata.tableManager)))
                        {
                            // When CheckDropListMultiRow returns false, SetDropListCellValue can
                            // rewrite the text through ref. The row then becomes current and the
                            // layout view redraws for it.
                            if (presetPartnerGrid.CheckDropListMultiRow(e.Cell.Value, e.Cell.ColumnName) == false)
                            {
                                string val = e.Cell.Value;
                                presetPartnerGrid.SetDropListCellValue(e.Cell.ColumnName, e.Cell.RowIndex, ref val);
                                e.Cell.Value = val;
                                e.NewValue = e.Cell.Value;

                                SetPresetCurRowIndex(e.Cell.RowIndex);
                                (MainFormNeoX.GetForm()).PresetRefreshCurrentLayoutView(false, e.Cell.RowIndex);

                                // Clearing ret here means a value resolved from the drop-down list
                                // wins over the replacement text from the table check.
                                ret = null; // dropdown优先
                            }


                            // 设置表格中的数据
                            if (string.IsNullOrEmpty(ret) == false)
                            {
                                // The replacement text from the table check goes into both the
                                // grid and the event args, and the layout view redraws that row.
                                presetPartnerGrid.SetCellValue(e.Cell.ColumnName, e.Cell.RowIndex, ret);
                                e.Cell.Value = ret;
                                e.NewValue = e.Cell.Value;

                                SetPresetCurRowIndex(e.Cell.RowIndex);
                                (MainFormNeoX.GetForm()).PresetRefreshCurrentLayoutView(false, e.Cell.RowIndex);
                            }
                        }

                    }

                }
            }
        }

        /// <summary>
        /// Runs when the cell value is committed during editing. It applies the same narrowing as
        /// CellValueChanged to e.Cell.Value and then the same checks as CellEndEdit, except the
        /// CODE128/EAN128 length rule. It keeps no error flag and does not touch oldCellValue,
        /// undo, mouse input or the ribbon. Any exception inside the try ends the handler silently,
        /// and the cell keeps whatever value it had been given so far.
        /// </summary>
        void PresetPartnerGrid_CellUpdate(object sender, CellEditEventArgs e)
        {
            EncodeTransfer et = DataCenter.GetET();

            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();

            // choose current layout
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout clyt = layout.GetCurrentChildLayout();

            // choose current preset
            Preset pst = pdata.presetManager.GetPreset(layout.header.id);
            
            mainStatusBar statusbar = (MainFormNeoX.GetForm()).GetMainStatusBar();

            // The caret is captured with the same drop-down test as in the other handlers.
            int selectionStart = -1;
            int selectionLength = -1;
            UltraGridCell cell = presetPartnerGrid.GetEdittingCell();
            if (cell != null)
            {
                if ((cell.Column.Style != Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList)
                    && (cell.Column.Style != Infragistics.Win.UltraWinGrid.ColumnStyle.DropDown)
                    )
                {
                    selectionStart = cell.EditorResolved.SelectionStart;
                    selectionLength = cell.EditorResolved.SelectionLength;
                }
            }
            try
            {
                LayoutItemBase lit = clyt.items[e.Cell.ColumnName];
                // val holds the text before blank removal, so the highLightPrintId 255 case can
                // fall back to it.
                string val = e.Cell.Value;
                // RemoveBarcodeDataBlank runs on every column, PresetNo included, before the
                // item-type branches.
                e.Cell.Value = clyt.RemoveBarcodeDataBlank(e.Cell.ColumnName, e.Cell.Value);

                if (lit != null)
                {
                    if ((lit is PriceItem) || (lit is DateTimeItem))
                    {
                        e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, lit.itemBase.id, false, false, e.Cell.Value);
                    }
                    // Unlike CellValueChanged, empty text also goes through ConvertToNarrow. Text
                    // that is not narrowed, because dataSet is All or it is a list value, is
                    // written straight to the grid with SetCellValue.
                    if (lit is TextItem)
                    {
                        //文字
                        string tmp = e.Cell.Value;
                        if (((TextItem)lit).item.highLightPrintId == 255)
                        {
                            tmp = val;
                        }
                        if ((lit.itemBase.dataSet != ItemDataSet.All)
                                && (presetPartnerGrid.IsDropDownListValue(lit.itemBase.id, tmp) == false))
                        {
                            // 文本项目里的ASCII码变角
                            tmp = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, lit.itemBase.id, true, false, tmp);
                        }
                        else
                        {
                            presetPartnerGrid.SetCellValue(lit.itemBase.id, e.Cell.RowIndex, tmp);
                        }
                        e.Cell.Value = tmp;
                    }
                    if (lit is BarcodeItem)
                    {
                        BarcodeItem lbar = (BarcodeItem)lit;
                        // check QR
                        if (lbar.IsQR() == false)
                        {
                            // 文字项目里的ASCII码变角码
                            if (lbar.item.barType != BarcodeType.PDF417)
                            {
                                e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, lit.itemBase.id, true, false, e.Cell.Value);
                            }
                        }
                    }


                }
                // 输入检查机制追加
                isEndEdit = true;
                // Validation phase. val is re-read from the cell, so it carries the narrowed text.
                if (lit != null)
                {
                    // 输入项目检查机制
                    string msg;
                    // 输入值保持
                    val = e.Cell.Value;
                    // 条形码输入修正


                    if (lit is BarcodeItem)
                    {
                        // The barcode value is checked for length. When it passes, SetRightData
                        // normalizes it, and the result is stored in the grid.
                        BarcodeItem lbar = (BarcodeItem)lit;

                        // 条形码的时候，存值的时候要去掉收尾的"｜"，否则在检查时会被认为是字母，从而意外报错
                        val = clyt.RemoveBarcodeDataBlank(lbar.item.id, val);

                        // flag set to true means the value is too long. SetRightData is then
                        // skipped and the value is stored as it is. Example: an EAN13 item with
                        // dataLen 13 and a value whose et.GetLength is 14 sets the flag.
                        bool flag = false;  // 检查数量一致性

                        // targetLength
                        if (lbar.item.barType == BarcodeType.EAN8)
                        {
                            if (et.GetLength(val) > lbar.item.dataLen)
                                flag = true;
                        }
                        if (lbar.item.barType == BarcodeType.EAN13)
                        {
                            if (et.GetLength(val) > lbar.item.dataLen)
                                flag = true;
                        }
                        if (lbar.item.barType == BarcodeType.UPCA)
                        {
                            if (et.GetLength(val) > lbar.item.dataLen)
                                flag = true;
                        }
                        if (lbar.item.barType == BarcodeType.UPCE)
                        {
                            if (et.GetLength(val) > lbar.item.dataLen)
                                flag = true;
                        }
                        // RSS lengths are checked only for the non-expanded types.
                        // RssExpandedStacked and RssExpandedStandard never set the flag.
                        if (lbar.item.barType == BarcodeType.RSS)
                        {
                            if (lbar.item.rss.type != RssType.RssExpandedStacked && lbar.item.rss.type != RssType.RssExpandedStandard) // 非复合
                            {
                                // 不需要cd
                                if (et.GetLength(val) > lbar.item.dataLen)
                                    flag = true;
                            }
                        }

                        // 检查数量一致性
                        if (flag == false)
                        {
                            (lit as BarcodeItem).SetRightData(val, out val, et);
                            // For non-expanded RSS with check digit set to Add, a cell text
                            // shorter than dataLen - 1 chars keeps the cell text instead of the
                            // SetRightData result. Example: dataLen 14 and 12 chars, since 12 <
                            // 13.
                            if (lbar.item.barType == BarcodeType.RSS)
                            {
                                if (lbar.item.rss.type != RssType.RssExpandedStacked && lbar.item.rss.type != RssType.RssExpandedStandard) // 非复合
                                {
                                    if (e.Cell.Value.Length < lbar.item.dataLen - 1)
                                    {
                                        if (lbar.item.rss.cd == CDWay.Add)
                                        {
                                            val = e.Cell.Value;
                                        }
                                    }
                                }
                            }
                        }

                        // This fallback applies whether or not SetRightData ran, so an empty val
                        // always becomes the current cell text.
                        if (val == "")
                        {
                            val = e.Cell.Value; // 避免显示数据被((BarcodeItem)lit).SetRightData()替换为""而非预期地不显示任何条形码图形
                        }

                        // The grid cell gets val, but e.Cell.Value is not reassigned here, and the
                        // checks below use val.
                        presetPartnerGrid.SetCellValue(e.Cell.ColumnName, e.Cell.RowIndex, val);
                    }

                    // errorString stays null unless CheckDropDownCellText is called and fills it.
                    // A non-empty result is replacement text, not an error.
                    string errorString = null;

                    // A failed table text check shows a format error when isShowMsg is set. The
                    // item format and print-size checks are then skipped for this value.
                    if (pdata.tableManager.IsCheckNoInputError(lit) == true
                        && (presetPartnerGrid.CheckDropDownCellText(val, e.Cell.ColumnName, out errorString, IsCheckZeroInTable(e.Cell.ColumnName, clyt, pdata.tableManager)) == false))
                    {
                        // 字符转成数值的时候出错
                        if (isShowMsg)
                        {
                            System.Windows.Forms.MessageBox.Show(MessageRes.CheckItemDataFormatError,
                                PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        // The replacement text from the table check is written into grid and cell,
                        // and the row's preview redraws before the format check.
                        if (string.IsNullOrEmpty(errorString) == false)
                        {
                            presetPartnerGrid.SetCellValue(e.Cell.ColumnName, e.Cell.RowIndex, errorString);
                            e.Cell.Value = errorString;

                            // 预设详情dispaly刷新
                            SetPresetCurRowIndex(e.Cell.RowIndex);
                            (MainFormNeoX.GetForm()).PresetRefreshCurrentLayoutView(false, e.Cell.RowIndex);

                        }
                        // 检查打印格式机制
                        if (lit.CheckData(val, out msg, et) == false)
                        {
                            // Format errors show a dialog only while CellDropDownOpen is set,
                            // which CellBeginEdit does for columns that are not drop-down lists,
                            // and only when isShowMsg allows it.
                            if (presetPartnerGrid.CellDropDownOpen == true)
                            {
                                if (isShowMsg)
                                {
                                    System.Windows.Forms.MessageBox.Show(msg,
                                      PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                }
                            }
                        }
                        else
                        {
                            // 变量项目数据打印coverage检查
                            if (clyt.CheckSingleItemSize(lit, e.Cell.RowIndex, pst, et) == false)
                            {
                                // The print-size check runs only after CheckData passes, and warns
                                // with the item caption.
                                if (presetPartnerGrid.CellDropDownOpen == true)
                                {
                                    if (isShowMsg)
                                    {
                                        string tscheckmsg = string.Format(MessageRes.ItemPrintSizeBeyongTextBox, lit.itemBase.caption);
                                        MessageBox.Show((MainFormNeoX.GetForm()), tscheckmsg, PartnerRes.MessageBoxWarn, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                }
                            }
                        }

                    }
                }
                else
                {
                    //列：打印预设番号
                    if (e.Cell.ColumnName == "PresetNo")
                    {
                        // Both preset lists are rebuilt and rechecked before the typed number
                        // itself is examined, whatever the cell holds.
                        pst.SetPresetNoList();

                        pst.CheckPresetNo();

                        string tsmsg;
                        int tsTypeNumber;

                        // Setting isContinue to true skips the print-size check for a preset
                        // number that already failed.
                        bool isContinue = false;

                        // An empty PresetNo skips both number checks and goes straight to the
                        // print-size check.
                        if (e.Cell.Value != "")
                        {
                            //是整数
                            if (int.TryParse(e.Cell.Value, out tsTypeNumber))
                            {
                                // A parsed integer is validated by pdata.CheckPresetNo, which
                                // supplies the message text.
                                if (pdata.CheckPresetNo(tsTypeNumber, out tsmsg) == false)
                                {
                                    if (presetPartnerGrid.CellDropDownOpen == true)
                                    {
                                        if (isShowMsg)
                                        {
                                            MessageBox.Show(tsmsg, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }
                                    }
                                    isContinue = true;
                                }
                            }
                            else//是字符
                            {
                                // Text that is not an integer is rejected with a message built
                                // from the range 1 to GetCurrentPresetNoMax(). For example, a
                                // maximum of 9999 formats the message with 1 and 9999.
                                if (presetPartnerGrid.CellDropDownOpen == true)
                                {
                                    if (isShowMsg)
                                    {
                                        string tmstr = string.Format(MessageRes.CheckPresetNo, 1, pdata.GetCurrentPresetNoMax());
                                        MessageBox.Show(tmstr, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                isContinue = true;
                            }
                        }


                        if (isContinue == false)
                        {
                            // 预设番号print判断
                            if (presetPartnerGrid.CellDropDownOpen == true)
                            {
                                // The preset number's print size is checked against the child
                                // layout for this row only while CellDropDownOpen is set.
                                CheckLayoutPresetNoPrintSize(clyt, e.Cell.RowIndex);
                            }
                        }
                    }
                }

            }
            catch
            {
            }
        }

         
        /// <summary>
        /// Runs when editing ends, and it performs the final normalization and checks. These match
        /// CellUpdate, with the fourth narrowing flag true, no highLightPrintId fallback and an
        /// extra CODE128/EAN128 length rule. The outcome is collected in isError. When the value
        /// differs from oldCellValue, it stores the row's error state, refreshes and records undo.
        /// It then restores the layout view's mouse input, CellDropDownOpen and the ribbon. An
        /// exception in the try skips this cleanup as well, so those keep the state CellBeginEdit
        /// gave them.
        /// </summary>
        void PresetPartnerGrid_CellEndEdit(object sender, CellEditEventArgs e)
        {
            EncodeTransfer et = DataCenter.GetET();

            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();

            // choose current layout
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout clyt = layout.GetCurrentChildLayout();

            // choose current preset
            Preset pst = pdata.presetManager.GetPreset(layout.header.id);

            mainStatusBar statusbar = (MainFormNeoX.GetForm()).GetMainStatusBar();

            // isError is set by a failed table text check whatever CellDropDownOpen is. Format,
            // size and preset number failures set it only while CellDropDownOpen is true.
            bool isError = false; // for enable Ribbon(Caption & Layout Button)

            try
            {
                LayoutItemBase lit = clyt.items[e.Cell.ColumnName];

                int selectionStart = -1;
                int selectionLength = -1;
                UltraGridCell cell = presetPartnerGrid.GetEdittingCell();
                if (cell != null)
                {
                    if ((cell.Column.Style != Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList)
                        && (cell.Column.Style != Infragistics.Win.UltraWinGrid.ColumnStyle.DropDown)
                        )
                    {
                        selectionStart = cell.EditorResolved.SelectionStart;
                        selectionLength = cell.EditorResolved.SelectionLength;
                    }
                }

                string src = e.Cell.Value;

                // The length counter is cleared because editing is over.
                statusbar.SetInputLengthStatusBarLabel("");

                // 打印数据量
                if (e.Cell.ColumnName == "PresetNo")
                {
                    // PresetNo is narrowed with the fourth flag true, the end-of-edit form, before
                    // the number checks below.
                    statusbar.SetPresetSizeStatusBarLabel();

                    // 预设番号Cell
                    // 全角英数修正
                    e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, "PresetNo", false, true, e.Cell.Value);
                }

                // lit is null for PresetNo, so these `is` tests are false and only the PresetNo
                // branches apply to that column.
                if ((lit is PriceItem) || (lit is DateTimeItem))
                {
                    e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, lit.itemBase.id, false, true, e.Cell.Value);
                }
                if (lit is TextItem)
                {
                    string tmp = e.Cell.Value;

                    // Here the list test uses the cell value and there is no highLightPrintId
                    // fallback, unlike CellUpdate.
                    if (lit.itemBase.dataSet != ItemDataSet.All
                        && (presetPartnerGrid.IsDropDownListValue(lit.itemBase.id, e.Cell.Value) == false))
                    {
                        // 文本项目里的ASCII码变角
                        e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, lit.itemBase.id, true, true, tmp);
                    }
                    else
                    {
                        presetPartnerGrid.SetCellValue(lit.itemBase.id, e.Cell.RowIndex, tmp);
                    }
                }

                if (lit is BarcodeItem)
                {
                    BarcodeItem lbar = (BarcodeItem)lit;
                    // check QR
                    if (lbar.IsQR() == false)
                    {
                        // 文字项目里的ASCII码变角码 
                        if (lbar.item.barType != BarcodeType.PDF417)
                        {
                            e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, lit.itemBase.id, true, true, e.Cell.Value);
                        }
                    }
                }
                // 输入检查机制追加
                isEndEdit = true;
                if (lit != null)
                {
                    // 输入项目检查机制
                    string msg;

                    // 输入值保存
                    string val = e.Cell.Value;

                    // 条形码输入修正
                    if (lit is BarcodeItem)
                    {
                        // Same barcode length rules as CellUpdate, plus the CODE128/EAN128 rule
                        // below.
                        BarcodeItem lbar = (BarcodeItem)lit;

                        // 条形码的时候，存值的时候要去掉收尾的"｜"，否则在检查时会被认为是字母，从而意外报错
                        val = clyt.RemoveBarcodeDataBlank(lbar.item.id, val);

                        bool flag = false;  // 检查数量一致性

                        // targetLength
                        if (lbar.item.barType == BarcodeType.EAN8)
                        {
                            if (et.GetLength(val) > lbar.item.dataLen)
                                flag = true;
                        }
                        if (lbar.item.barType == BarcodeType.EAN13)
                        {
                            if (et.GetLength(val) > lbar.item.dataLen)
                                flag = true;
                        }
                        if (lbar.item.barType == BarcodeType.UPCA)
                        {
                            if (et.GetLength(val) > lbar.item.dataLen)
                                flag = true;
                        }
                        if (lbar.item.barType == BarcodeType.UPCE)
                        {
                            if (et.GetLength(val) > lbar.item.dataLen)
                                flag = true;
                        }
                        if (lbar.item.barType == BarcodeType.RSS)
                        {
                            if (lbar.item.rss.type != RssType.RssExpandedStacked && lbar.item.rss.type != RssType.RssExpandedStandard) // 非复合
                            {
                                // 不需要cd
                                if (et.GetLength(val) > lbar.item.dataLen)
                                    flag = true;
                            }
                        }

                        // With check digit set to Add, CODE128 and EAN128 accept exactly dataLen
                        // or dataLen - 1 characters. Example: dataLen 10 accepts 9 or 10, and 8 or
                        // 11 sets the flag.
                        if (lbar.item.barType == BarcodeType.EAN128
                            || lbar.item.barType == BarcodeType.CODE128)
                        {
                            if (lbar.item.barcode.cd == CDWay.Add)
                            {
                                // 需要cd
                                if (et.GetLength(val) != lbar.item.dataLen
                                      && (et.GetLength(val) != lbar.item.dataLen - 1))
                                    flag = true;
                            }
                        }

                        // 检查数量一致性
                        if (flag == false)
                        {
                            (lit as BarcodeItem).SetRightData(val, out val, et);
                            if (lbar.item.barType == BarcodeType.RSS)
                            {
                                if (lbar.item.rss.type != RssType.RssExpandedStacked && lbar.item.rss.type != RssType.RssExpandedStandard) // 非复合
                                {
                                    if (e.Cell.Value.Length < lbar.item.dataLen - 1)
                                    {
                                        if (lbar.item.rss.cd == CDWay.Add)
                                        {
                                            val = e.Cell.Value;
                                        }
                                    }
                                }
                            }
                        }

                        if (val == "")
                        {
                            val = e.Cell.Value; // 避免显示数据被((BarcodeItem)lit).SetRightData()替换为""而非预期地不显示任何条形码图形
                        }
                        // Only the grid cell receives the normalized barcode text. The later
                        // checks read val.
                        presetPartnerGrid.SetCellValue(e.Cell.ColumnName, e.Cell.RowIndex, val);
                    }

                    string errorString = null;

                    if (pdata.tableManager.IsCheckNoInputError(lit) == true
                        && (presetPartnerGrid.CheckDropDownCellText(val, e.Cell.ColumnName, out errorString, IsCheckZeroInTable(e.Cell.ColumnName, clyt, pdata.tableManager)) == false))
                    {
                        // 字符转成数值的时候出错
                        if (isShowMsg)
                        {
                            System.Windows.Forms.MessageBox.Show(MessageRes.CheckItemDataFormatError,
                                PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        }
                        // A table text failure always marks the cell as an error, even when no
                        // dialog is shown.
                        isError = true;
                    }
                    else
                    {
                        // A non-empty errorString is the replacement text from the table check. It
                        // overwrites the cell and redraws that row's preview.
                        if (string.IsNullOrEmpty(errorString) == false)
                        {
                            presetPartnerGrid.SetCellValue(e.Cell.ColumnName, e.Cell.RowIndex, errorString);
                            e.Cell.Value = errorString;

                            // 预设详情dispaly刷新
                            SetPresetCurRowIndex(e.Cell.RowIndex);
                            (MainFormNeoX.GetForm()).PresetRefreshCurrentLayoutView(false, e.Cell.RowIndex);
                        }
                        // 检查打印格式机制
                        if (lit.CheckData(val, out msg, et) == false)
                        {
                            if (presetPartnerGrid.CellDropDownOpen == true)
                            {
                                if (isShowMsg)
                                {
                                    System.Windows.Forms.MessageBox.Show(msg,
                                      PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                }
                                // Format failures count as errors only while CellDropDownOpen is
                                // set.
                                isError = true;
                            }
                        }
                        else
                        {
                            // 変数項目印刷データ範囲チェック
                            if (clyt.CheckSingleItemSize(lit, e.Cell.RowIndex, pst, et) == false)
                            {
                                if (presetPartnerGrid.CellDropDownOpen == true)
                                {
                                    if (isShowMsg)
                                    {
                                        string tscheckmsg = string.Format(MessageRes.ItemPrintSizeBeyongTextBox, lit.itemBase.caption);
                                        DialogResult dr = MessageBox.Show((MainFormNeoX.GetForm()), tscheckmsg, PartnerRes.MessageBoxWarn, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    // The size warning is a plain OK dialog, and its result is not
                                    // used. The cell is still flagged as an error.
                                    isError = true;
                                }
                            }
                        }

                    }
                }
                else
                {
                    //列：打印预设番号
                    if (e.Cell.ColumnName == "PresetNo")
                    {
                        pst.SetPresetNoList();

                        pst.CheckPresetNo();

                        string tsmsg;
                        int tsTypeNumber;

                        bool isContinue = false;

                        if (e.Cell.Value != "")
                        {
                            //是整数
                            if (int.TryParse(e.Cell.Value, out tsTypeNumber))
                            {
                                if (pdata.CheckPresetNo(tsTypeNumber, out tsmsg) == false)
                                {
                                    if (presetPartnerGrid.CellDropDownOpen == true)
                                    {
                                        if (isShowMsg)
                                        {
                                            MessageBox.Show(tsmsg, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }
                                        // An out-of-range number is flagged only while
                                        // CellDropDownOpen is set, but it always blocks the
                                        // print-size check.
                                        isError = true;
                                    }
                                    isContinue = true;
                                }
                            }
                            else//是字符
                            {
                                if (presetPartnerGrid.CellDropDownOpen == true)
                                {
                                    if (isShowMsg)
                                    {
                                        string tmstr = string.Format(MessageRes.CheckPresetNo, 1, pdata.GetCurrentPresetNoMax());
                                        MessageBox.Show(tmstr, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    // Non-numeric preset numbers follow the same rule: flagged
                                    // only with CellDropDownOpen set, and always excluded from the
                                    // size check.
                                    isError = true;
                                }
                                isContinue = true;
                            }
                        }
                        if (isContinue == false)
                        {
                            // 预设番号print判断
                            if (presetPartnerGrid.CellDropDownOpen == true)
                            {
                                CheckLayoutPresetNoPrintSize(clyt, e.Cell.RowIndex);
                            }
                        }
                    }
                }

                // 返回错误的cell state信息(当isError为true的时候，错误颜色surface)
                if (oldCellValue != e.Cell.Value) // 下次选择前，如果值被修改，即使没有变成错误，到底在色没有更新的问题。
                {
                    // Updating oldCellValue first means a second end-edit with the same text does
                    // nothing. The error state is stored under the row flag, not the row index.
                    // Because this runs only on a change, an unchanged value never clears or sets
                    // an error.
                    oldCellValue = e.Cell.Value;
                    // A changed value with isError false clears any earlier error mark on that
                    // cell.
                    pst.SetCellError(pst.GetRowFlagFromRowIndex(e.Cell.RowIndex), e.Cell.ColumnName, isError);

                    SetPresetCurRowIndex(e.Cell.RowIndex);
                    (MainFormNeoX.GetForm()).PresetRefreshCurrentLayoutView(false);

                    (MainFormNeoX.GetForm()).method.undo.ModifyCurrentPreset();
                }

                (MainFormNeoX.GetForm().GetLayoutControl().GetLayoutView(layout.header.id, clyt.cid)).SetMouseEnable(true);

                // Resetting the flag set in CellBeginEdit stops later CellUpdate calls from
                // showing dialogs until the next edit starts.
                presetPartnerGrid.CellDropDownOpen = false;

                // isEnableRibbon set to false suppresses exactly one ribbon re-enable, and it is
                // set back to true right away.
                if (isEnableRibbon)
                {
                    (MainFormNeoX.GetForm()).SetRibbonToolBarEnable(true);
                }
                else
                {
                    isEnableRibbon = true;
                }


            }
            catch
            {
            }

        }


        /// <summary>
        /// Prepares a cell for editing. It sets CellDropDownOpen for columns that are not drop-down
        /// lists, turns off mouse input on the current layout view, remembers the starting value in
        /// oldCellValue for CellEndEdit, and shows the length counter.
        /// </summary>
        void PresetPartnerGrid_CellBeginEdit(object sender, CellEditEventArgs e)
        {
            EncodeTransfer et = DataCenter.GetET();

            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();

            // choose current layout
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout clyt = layout.GetCurrentChildLayout();

            // choose current preset
            Preset pst = pdata.presetManager.GetPreset(layout.header.id);

            mainStatusBar statusbar = (MainFormNeoX.GetForm()).GetMainStatusBar();

            // choose dropdownlist option
            if (presetPartnerGrid.IsColumnDropDownList(e.Cell.ColumnName) == false)
            {
                presetPartnerGrid.CellDropDownOpen = true;
            }

            LayoutControl lycon = (MainFormNeoX.GetForm()).GetLayoutControl();
            // The view is found through the child layout's owner header id and cid. CellEndEdit
            // re-enables the one found by the current layout's header id and the same cid.
            LayoutView lyview = lycon.GetLayoutView(clyt.owner.header.id, clyt.cid);
            lyview.SetMouseEnable(false);

            oldCellValue = e.Cell.Value; // 次回选择前如果也保存值改变，没有变成错误，则像颜色没有update的问题

            // 发生编辑cell的时候，control显示统一的项目编辑需要的字符数
            statusbar.SetInputLengthToolStripStatusLabelVisible(true);

            string id = e.Cell.ColumnName;

            if (id == "PresetNo")
            {
                // 输入预设名
                int presetNoLength = pdata.GetCurrentPresetNoLength();
                // For PresetNo, the counter is the plain char count of the cell text against the
                // configured preset number length.
                statusbar.SetInputLengthStatusBarLabel(e.Cell.Value.ToString().Length, presetNoLength, false);
            }
            else
            {
                LayoutItemBase lit = clyt.items[id];
                if (lit != null)
                {
                    // Item columns count with et.GetLength. Drop-down columns show a blank label
                    // instead of a length.
                    int tmpLen = et.GetLength(e.Cell.Value.ToString());
                    if (presetPartnerGrid.IsColumnDropDown(lit.itemBase.id) == false)
                    {
                        // 计算输入有效字符数
                        int maxLen = lit.itemBase.dataLen;
                        statusbar.SetInputLengthStatusBarLabel(tmpLen, maxLen, lit is TextItem);
                    }
                    else
                    {
                        statusbar.SetInputLengthStatusBarLabel("  ");
                    }
                }
            }
        }


        /// <summary>
        /// Fills the selected column on the selected rows with one value from InputDataForm. Rows
        /// with an empty preset number are skipped when the dialog asks so, except on custom layouts.
        /// </summary>
        void InputDataToPreset()
        {
            // Each bulk operation resolves the current partner, layout, child layout and preset
            // the same way the handlers do.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout clyt = layout.GetCurrentChildLayout();
            Preset pst = pdata.presetManager.GetPreset(layout.header.id);

            MainFormNeoX pfrm = MainFormNeoX.GetForm();

            using InputDataForm fm = new InputDataForm();
            // Only the first selected column is used. With no column selected, nothing happens.
            List<string> keys = presetPartnerGrid.GetSelectedColumnKeys();
            if (keys.Count <= 0)
            {
                return;
            }

            // A column with no layout item, such as PresetNo, ends the method before the dialog
            // opens.
            LayoutItemBase itemBase = clyt.items[keys[0]];
            if (itemBase == null)
            {
                return;
            }

            fm.Item = itemBase;

            // Any result other than OK leaves the data untouched.
            if (fm.ShowDialog() == DialogResult.OK)
            {
                pfrm.Cursor = Cursors.WaitCursor;
                // The timestamp returned by PrintMessageLine is later subtracted from DateTime.Now
                // to log elapsed seconds.
                DateTime oldDt = PartnerTrace.PrintMessageLine("input data start...", TraceType.NormalCommand, true, false);

                // Sets fm.IgnoreEmptyPresetNo to false for custom layouts, so the loop below fills
                // their rows with an empty PresetNo too.
                if (layout.IsCustomLayout())
                {
                    fm.IgnoreEmptyPresetNo = false;
                }

                // copy数据，加快速度
                pst.data.AcceptChanges();
                // AcceptChanges first leaves every row Unchanged, so the copy carries no pending
                // edits. Writing into the copy keeps the grid's bound table untouched until the
                // swap.
                DataTable tmptable = pst.data.Copy();
                // With no rows selected, the method returns without touching the data, after
                // restoring the cursor.
                List<PartnerGridCell> cells = presetPartnerGrid.GetSelectedRowCells();
                if (cells.Count <= 0)
                {
                    // If no rows are selected, the cursor is restored and the method returns here.
                    pfrm.Cursor = Cursors.Default;
                    return;
                }
                // The first selected cell's row becomes the current row again after the grid is
                // rebuilt.
                int curRowIndex = cells[0].RowIndex;
                   

                DateTime oldDt2 = PartnerTrace.PrintMessageLine(" --- set data start...", TraceType.NormalCommand, true, false);
                for (int i = 0; i < cells.Count; i++)
                {
                    // The grid row index is used directly as a position in the copied table, so
                    // grid row order has to match table row order.
                    DataRow dr = tmptable.Rows[cells[i].RowIndex];
                    // A DBNull PresetNo gives an empty string from ToString, so it counts as empty
                    // for the IgnoreEmptyPresetNo test.
                    if (dr["PresetNo"] != null)
                    {
                        string ws_PresetNo = dr["PresetNo"].ToString();
                        // Example: with IgnoreEmptyPresetNo true, a row whose PresetNo is "" is
                        // skipped and a row with "12" is filled. With it false, every selected row
                        // is filled.
                        if (!fm.IgnoreEmptyPresetNo || !string.IsNullOrEmpty(ws_PresetNo))
                        {
                            dr[itemBase.itemBase.id] = fm.Data;
                        }
                    }
                }
                // Elapsed time is logged in seconds with at most three decimals.
                PartnerTrace.PrintMessageLine(" --- set data end: " + (DateTime.Now - oldDt2).TotalSeconds.ToString("0.###"), TraceType.NormalCommand, true, false);

                oldDt2 = PartnerTrace.PrintMessageLine(" --- check data start...", TraceType.NormalCommand, true, false);
                // The old table is kept in tmp so it can be disposed after the grid has moved to
                // the new one.
                DataTable tmp = pst.data;
                pst.data = tmptable;

                // input data可能有同一行检查，做某一列的检查，防止多余的错误
                pst.CheckItemAllData(itemBase);
                // The check runs only for the filled item's column, against the swapped-in table.
                PartnerTrace.PrintMessageLine(" --- check data end: " + (DateTime.Now - oldDt2).TotalSeconds.ToString("0.###"), TraceType.NormalCommand, true, false);

                // Undo is recorded on a worker task while the grid is rebuilt, and the method
                // waits for it before restoring the cursor.
                var tsk = Task.Run(() =>
                {
                    pfrm.method.undo.ModifyCurrentPreset();
                });

                int scrolltop, scrollleft;
                // The scroll position and selection are saved before SetPresetToGrid(true)
                // rebuilds the grid and restored afterwards. The selection is saved by row flag,
                // so it survives the rebuild.
                presetPartnerGrid.GetScrollPosition(out scrolltop, out scrollleft);

                List<long> ccolumn;
                List<string> ccid;
                List<Tuple<long, string>> cflags;
                presetPartnerGrid.GetSelectRowColumnCells_RowFlag(out ccolumn, out ccid, out cflags);

                SetPresetToGrid(true);

                // The saved selection is reapplied, and the row from the first selected cell
                // becomes current.
                presetPartnerGrid.SetSelectRowColumnCells_RowFlag(ccolumn, ccid, cflags, curRowIndex);

                presetPartnerGrid.SetScrollPosition(scrolltop, scrollleft);

                // Cell states are re-initialized after the rebuild. SortByGroup passes false as
                // the second argument where this passes true.
                InitAllCell(false, true);

                // The undo task must finish before the end is logged and the cursor is restored.
                tsk.Wait();
                PartnerTrace.PrintMessageLine(string.Format("input data end: {0}", (DateTime.Now - oldDt).TotalSeconds.ToString("0.###")), TraceType.NormalCommand, true, false);
                pfrm.Cursor = Cursors.Default;

                // The old table is disposed and garbage is collected in the background. This task
                // is not awaited.
                Task.Run(() =>
                {
                    tmp.Dispose();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                });
            }
        }

        /// <summary>
        /// Reorders the preset rows by group id and keeps undo, scroll position and cell state in
        /// step. Rows with a positive groupId come first in ascending group order, equal groups
        /// keep their original order, and rows with groupId &lt;= 0 follow in their original order.
        /// Example: group ids [0, 2, 1, 2] become [1, 2, 2, 0]. Nothing happens when no groups are
        /// defined.
        /// </summary>
        void SortByGroup()
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout clyt = layout.GetCurrentChildLayout();
            Preset pst = pdata.presetManager.GetPreset(layout.header.id);

            MainFormNeoX pfrm = MainFormNeoX.GetForm();

            if (pdata.presetGroupManager.groups.Count <= 0)
            {
                return;
            }

            pfrm.Cursor = Cursors.WaitCursor;

            // Clone copies only the schema, so the new table starts empty and rows are added in
            // the new order.
            DataTable tmpdt = pst.data.Clone();
            tmpdt.Rows.Clear();
            List<PresetRowExt> tmpRowExts = new List<PresetRowExt>();
            Dictionary<long, int> oldNoKeyRowIndex = new Dictionary<long, int>();

            // 按照Group顺序排列新的表
            List<Tuple<int, PresetRowExt>> tmpRowsWithIndex = new List<Tuple<int, PresetRowExt>>();
            for (int i = 0; i < pst.data.Rows.Count; i++)
            {
                // Each row's extension record, which carries groupId, is fetched through its row
                // flag. The original index is kept for copying the values.
                tmpRowsWithIndex.Add(new Tuple<int, PresetRowExt>(i, pst.rowExtsDic[pst.GetRowFlagFromRowIndex(i)]));
            }

            List<Tuple<int, PresetRowExt>> nlist = new List<Tuple<int, PresetRowExt>>();
            tmpRowsWithIndex.ForEach(t =>
            {
                // Non-grouped rows, and the very first row, are appended when reached. Later
                // grouped rows are inserted ahead of them.
                if (t.Item2.groupId <= 0 || nlist.Count <= 0)
                {
                    nlist.Add(t);
                    return;
                }

                for (int i = 0; i < nlist.Count; i++)
                {
                    // A grouped row goes before the first non-grouped row or the first row with a
                    // larger groupId. Rows with an equal groupId stay ahead of it, so ties keep
                    // their original order.
                    if (nlist[i].Item2.groupId <= 0 || nlist[i].Item2.groupId > t.Item2.groupId)
                    {
                        nlist.Insert(i, t);
                        break;
                    }

                    // Reaching the last entry without an insert point puts the row at the end.
                    if (i == nlist.Count - 1)
                    {
                        nlist.Add(t);
                        break;
                    }
                }
            });

            foreach (var item in nlist)
            {
                DataRow dr = tmpdt.NewRow();
                for (int iCol = 0; iCol < tmpdt.Columns.Count; iCol++)
                {
                    // Values are copied as strings from ToString, so a DBNull value becomes an
                    // empty string.
                    dr[iCol] = pst.data.Rows[item.Item1][iCol].ToString();
                }
                tmpdt.Rows.Add(dr);
                tmpRowExts.Add(item.Item2);
            }
            
            // The old table is held so it can be disposed in the background after the swap.
            DataTable tmpdbak = pst.data;
            pst.data = tmpdt;
            // Undo for the reordered table is recorded on a worker task while the grid is rebuilt,
            // and it is waited on at the end.
            var tsk = Task.Run(() =>
            {
                pfrm.method.undo.ModifyCurrentPreset();
            });

            int scrolltop, scrollleft;
            presetPartnerGrid.GetScrollPosition(out scrolltop, out scrollleft);

            // The grid is rebuilt from the swapped-in table, with the scroll position saved before
            // and restored after. The selection is not restored.
            SetPresetToGrid(true);

            presetPartnerGrid.SetScrollPosition(scrolltop, scrollleft);


            // Cell states are re-initialized for the new row order, and the ribbon title is reset
            // afterwards.
            InitAllCell(false, false);
            pfrm.GetRibbon().ResetTitle();

            Task.Run(() =>
            {
                tmpdbak.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            });

            // Only the undo task is waited on. The disposal task runs on its own.
            tsk.Wait();
            pfrm.Cursor = Cursors.Default;
        }

        // 预设列移动允许/禁止设置
        void ResetPresetColumnMoveEnable()
        {
            // Column moving and caption editing are both enabled or both disabled, following
            // passwordManager.IsEnableEditAll.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout clyt = layout.GetCurrentChildLayout();
            Preset pst = pdata.presetManager.GetPreset(layout.header.id);
            MainFormNeoX pfrm = MainFormNeoX.GetForm();

            // 自由设定编辑
            if (pdata.passwordManager.IsEnableEditAll() == false)
            {
                presetPartnerGrid.SetColumnMoveDisable();

                presetPartnerGrid.EnableChangeColumnCaption = false;
            }
            else
            {
                presetPartnerGrid.SetColumnMoveEnable();

                presetPartnerGrid.EnableChangeColumnCaption = true;
            }
        }

        /// <summary>
        /// 输入检查
        /// </summary>
        /// <param name="layoutId">レイアウトＩＤ</param>
        /// <param name="rowIndex">预设grid里的row索引id</param>
        /// <param name="columnName">预设grid里的列name</param>
        /// <param name="ret">错误提示，null时不显示</param>
        public void SetCellErrorStart(int layoutId, int rowIndex, string columnName, string ret = null)
        {
            // The layout-only overload passes child layout id 0.
            SetCellErrorStart(layoutId, 0, rowIndex, columnName, ret);
        }
        public void SetCellErrorStart(int layoutId, int cid, int rowIndex, string columnName, string ret = null)
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Preset pst = pdata.presetManager.GetPreset(layoutId);
            MainFormNeoX pfrm = MainFormNeoX.GetForm();

            LayoutControl lycon = pfrm.GetLayoutControl();
            // SelectLayout reports whether the layout actually changed. Undo records a layout
            // shift only in that case.
            bool changeOne = lycon.SelectLayout(layoutId, cid);

            if (changeOne)
            {
                // jump 跳转current的layout时，此时的layout信息这样才会是当前跳转布局的布局。
                MainFormNeoX.GetForm().method.undo.ShiftLayout();
            }
            // Existing selection is cleared so the error cell ends up as the only selected cell.
            presetPartnerGrid.ClearSelected();
            presetPartnerGrid.SetCellState(columnName, rowIndex, true);     // selected错误单元格

            SetPresetCurRowIndex(rowIndex);
            // The row becomes current and the layout view draws that row of the given preset.
            pfrm.PresetRefreshCurrentLayoutView(pst, rowIndex);

            if (ret != null)
            {
                // The cell enters edit mode before the modal message, so the user can correct it
                // as soon as the dialog closes.
                presetPartnerGrid.BeginEdit();

                MessageBox.Show(ret, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // isJumpToErrorCell is set on every call, whether or not a message was shown.
            isJumpToErrorCell = true;
        }

        #endregion

        #region ------- 预设右键菜单 --------

        void CopyPreset()
        {
            // Copy, cut and paste are handed to presetPartnerGrid as they are.
            presetPartnerGrid.CopyData();
        }

        void CutPreset()
        {
            presetPartnerGrid.CutData();
        }

        void PastePreset()
        {
            presetPartnerGrid.DataPaste();
        }

        #endregion


        /// <summary>
        /// 选定的列是否为数值列
        /// </summary>
        /// <returns></returns>
        public bool SelectNumberColumn()
        {
            // Returns true only when exactly one column is selected and it holds a price, a date,
            // a Number text item, an image, a UPCA, UPCE, EAN8, EAN13 or EAN128 barcode, a
            // non-expanded RSS barcode, or PresetNo.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout clyt = layout.GetCurrentChildLayout();
            Preset pst = pdata.presetManager.GetPreset(layout.header.id);

            MainFormNeoX pfrm = MainFormNeoX.GetForm();

            // 获得选择列的ID
            List<string> keys = presetPartnerGrid.GetSelectedColumnKeys();
            if (keys.Count == 1)
            {
                LayoutItemBase lit = clyt.items[keys[0]];
                if (lit != null)
                {
                    if (lit is PriceItem)
                    {
                        return true;
                    }
                    else if (lit is DateTimeItem)
                    {
                        return true;
                    }
                    else if (lit is TextItem)
                    {
                        TextItem ti = lit as TextItem;
                        // The test reads ti.item.dataSet, the text item's own setting.
                        if (ti.item.dataSet == ItemDataSet.Number)
                        {
                            return true;
                        }
                    }
                    else if (lit is ImageItem)
                    {
                        return true;
                    }
                    else if (lit is BarcodeItem)
                    {
                        BarcodeItem bi = (BarcodeItem)lit;
                        // Barcode types not listed, such as CODE128, fall out of the switch and
                        // return false.
                        switch (bi.item.barType)
                        {
                            // 非RSS条码
                            case BarcodeType.UPCA:
                            case BarcodeType.UPCE:
                            case BarcodeType.EAN8:
                            case BarcodeType.EAN13:
                            case BarcodeType.EAN128:
                                return true;
                                // RSS条码
                            case BarcodeType.RSS:
                                if (bi.item.rss.type != RssType.RssExpandedStacked
                                    && bi.item.rss.type != RssType.RssExpandedStandard) // 非复合
                                {
                                    return true;
                                }
                                // Expanded RSS types break out of the switch and reach the final
                                // false.
                                break;
                        }
                    }
                }
                else
                {
                    // 预设号
                    if (keys[0] == "PresetNo")
                        return true;
                }
            }

            // No selected column, or two or more, always returns false.
            return false;
        }
    }
}
