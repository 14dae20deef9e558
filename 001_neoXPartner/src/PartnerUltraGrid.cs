/*
 * Adds spreadsheet-style keyboard, mouse and clipboard behaviour to an Infragistics UltraGrid that
 * sits inside a PartnerGrid, working only on the first band. ProcessCmdKey and IsInputChar send
 * Ctrl+C/V/X, Delete and Backspace either to CopyData, PasteData and DeleteData, which write cell
 * values themselves, or, when isPastedEx is set, to DataPaste and DataDelete, which only collect
 * target positions and raise DataPasted or DataDeleted. The readOnly flag is checked at the start
 * of the key, clipboard and delete paths and blocks all of them. EdittingCell is only assigned
 * through its property and decides whether an action works on the text of one cell in edit or on
 * the whole selection. Clipboard text uses tab-separated cells and CRLF-separated rows, with
 * multi-line cells wrapped in double quotes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using ColumnHeader = Infragistics.Win.UltraWinGrid.ColumnHeader;

namespace neoXPartner
{
    /// <summary>
    /// Several handlers cast Parent to PartnerGrid, so this grid must be placed directly inside
    /// one, or those casts throw. Every column lookup goes through Bands[0], so only the root band
    /// takes part in copy, paste and delete.
    /// </summary>
    public class PartnerUltraGrid : UltraGrid
    {
        #region 自定义私有变量
        /// <summary>
        /// Win32 mouse message ids. WndProc filters on them, and OnMouseDown also posts
        /// WM_LBUTTONDOWN to turn a right press into a left click.
        /// </summary>
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONDBLCLK = 0x0203;
        private const int WM_RBUTTONDOWN = 0x0204;

        // 是否入力编辑中
        private UltraGridCell edittingCell;
        /// <summary>
        /// While true, OnMouseDown and OnMouseMove return without calling the base grid, so presses
        /// and moves are ignored.
        /// </summary>
        private bool isDrag = false;
        /// <summary>
        /// Makes Ctrl+V, Delete, Backspace and cut use the event-based DataPaste/DataDelete instead
        /// of PasteData/DeleteData.
        /// </summary>
        public bool isPastedEx = false; //是否是自定义粘贴

        private bool readOnly = false;
        /// <summary>
        /// When set, Enter, Tab and every non-hand mouse press hand control to
        /// PartnerGrid.CheckTableEdit. For Enter and Tab the grid's own navigation is skipped.
        /// </summary>
        private bool checkTableData = false;
        private bool showRowHeader = true;
        /// <summary>
        /// Key of the column in which ProcessCmdKey swallows two particular key combinations while
        /// a cell in that column is in edit.
        /// </summary>
        private string specialColumn = "";
        /// <summary>
        /// CopyData sets this to true after a selection copy and to false after an in-cell copy.
        /// CutData resets it, and no other member of this class reads it.
        /// </summary>
        private bool copy = false;
        /// <summary>
        /// Keys of drop-down columns whose pasted numeric text PasteData maps through the column's
        /// value list.
        /// </summary>
        private List<string> matchColumns = new List<string>();

        private bool enableAddRow = true;
        /// <summary>
        /// When true, the next left double-click message is consumed in WndProc and the flag is
        /// cleared.
        /// </summary>
        public bool doubleClickReturn = false;

        /// <summary>
        /// Turns on the WndProc handling that ends editing of free-size and free-barcode child
        /// layouts on left or right button presses.
        /// </summary>
        private bool enableModifyFreeSizeDev = false;

        /// <summary>
        /// Static, so it is shared by every instance. IsInputChar clears it and swallows the first
        /// printable key that would otherwise start editing.
        /// </summary>
        public static bool isSaveAsFile;

        /// <summary>
        /// True only while a PresetPaste or PresetDelete handler runs. Handlers can read it to tell
        /// that the change came from a paste or a delete.
        /// </summary>
        public bool modifyDeleteOrPaste = false;
        #endregion

        #region 自定义属性
        //是否是在编辑状态
        public UltraGridCell EdittingCell
        {
            get { return edittingCell; }
            set { edittingCell = value; }
        }

        //是否在拖动中
        public bool IsDrag
        {
            get { return isDrag; }
            set { isDrag = value; }
        }

        /// <summary>
        /// Does not change the grid's own cell activation. It is enforced only by the overrides and
        /// clipboard methods of this class.
        /// </summary>
        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; }
        }

        public bool CheckTableData
        {
            get { return checkTableData; }
            set { checkTableData = value; }
        }

        /// <summary>
        /// The setter writes straight to RowSelectors of band 0, so the layout must already have a
        /// band when the property is assigned.
        /// </summary>
        public bool ShowRowHeader
        {
            get { return showRowHeader; }
            set
            {
                showRowHeader = value;
                if (value)
                {
                    this.DisplayLayout.Bands[0].Override.RowSelectors = DefaultableBoolean.True;
                }
                else
                {
                    this.DisplayLayout.Bands[0].Override.RowSelectors = DefaultableBoolean.False;
                }
            }
        }

        public string SpecialColumn
        {
            get { return specialColumn; }
            set { specialColumn = value; }
        }

        /// <summary>
        /// A null assignment is replaced by an empty list, so PasteData can enumerate the list
        /// without checking for null.
        /// </summary>
        public List<string> MatchColumns
        {
            get { return matchColumns; }
            set
            {
                if (value == null)
                {
                    matchColumns = new List<string>();
                }
                else
                {
                    matchColumns = value;
                }
            }
        }
        #endregion

        #region override
        // 当前CELL不能下拉时的事件
        protected override void OnBeforeCellListDropDown(CancelableCellEventArgs e)
        {
            // Cancelling here stops drop-down lists from opening in read-only mode. Otherwise the
            // base grid raises its usual event.
            if (readOnly)
            {
                e.Cancel = true;
            }
            else
            {
                base.OnBeforeCellListDropDown(e);
            }
        }

        // 新加行
        private void NewRow()
        {
            // Row creation is left to the owning PartnerGrid. The cast throws if Parent is any
            // other control.
            PartnerGrid partnerGrid = (PartnerGrid)this.Parent;
            partnerGrid.NewRow();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Base handling of the release runs before PartnerGrid.GridMouseUp is notified.
            base.OnMouseUp(e);
            PartnerGrid partnerGrid = (PartnerGrid)this.Parent;
            partnerGrid.GridMouseUp();
        }

        public event EventHandler InputChar;
        /// <summary>
        /// Called for each character key. In read-only mode it returns true right away, without
        /// running the base check and without changing any cell value.
        /// </summary>
        protected override bool IsInputChar(char charCode)
        {
            if (readOnly)
            {
                return true;
            }

            // 在非编辑状态下处理删除键
            if (charCode == 8)
            {
                // Backspace (char 8) clears the whole edited cell, not one character: drop-down
                // lists get DBNull, other cells get an empty string with the caret at 0. InputChar
                // is raised first. With no cell in edit, the current selection is deleted instead,
                // through DataDelete when isPastedEx is set.
                if (edittingCell != null)
                {
                    InputChar.Invoke(this, new EventArgs());

                    if (this.DisplayLayout.Bands[0].Columns[edittingCell.Column.Index].Style == ColumnStyle.DropDownList)
                    {
                        edittingCell.Value = DBNull.Value;
                    }
                    else
                    {
                        edittingCell.Value = "";
                        edittingCell.SelStart = 0;
                    }
                }
                else
                {
                    if (isPastedEx)
                    {
                        this.DataDelete();
                    }
                    else
                    {
                        this.DeleteData();
                    }
                }

                // After the values have changed, the backspace still goes on to the base grid's
                // check.
                return base.IsInputChar(charCode);
            }


            // Tab and Enter go straight to the base check here. Their navigation is handled in
            // ProcessCmdKey.
            if (charCode == '\t' || charCode=='\r')
            {
                return base.IsInputChar(charCode);
            }

            // Other control characters below space, such as those produced by Ctrl+letter, pass
            // through without editing anything.
            if (charCode >= '\0' && charCode < ' ')
            {
                return base.IsInputChar(charCode);
            }

            // A printable key with no cell in edit and Control not held raises InputChar. The
            // check after the invoke picks up any cell the handler put into edit, and that cell's
            // value is replaced by the typed character with the caret moved to the end. Drop-down
            // list cells are left unchanged.
            if (this.InputChar != null && edittingCell == null && ModifierKeys != Keys.Control)
            {
                // The first such key after isSaveAsFile was set is consumed and the flag is
                // cleared, so that key starts no edit.
                if (isSaveAsFile)
                {
                    isSaveAsFile = false;
                    return true;
                }

                InputChar.Invoke(this, new EventArgs());

                if (edittingCell != null)
                {
                    if (this.DisplayLayout.Bands[0].Columns[edittingCell.Column.Index].Style == ColumnStyle.DropDownList)
                    {
                    }
                    else
                    {
                        edittingCell.Value = charCode;
                        edittingCell.SelStart = edittingCell.Text.Length;
                    }
                }
            }
            else if(edittingCell != null)
            {
                if (this.DisplayLayout.Bands[0].Columns[edittingCell.Column.Index].Style == ColumnStyle.DropDownList)
                {
                }
                else
                {
                    int idx = edittingCell.SelStart;
                    edittingCell.Value = edittingCell.Text.Substring(0, idx) + edittingCell.Text.Substring(idx + edittingCell.SelLength);
                    edittingCell.Value = edittingCell.Text.Insert(idx, charCode.ToString());
                    edittingCell.SelStart = idx + 1;
                }
            }

            return base.IsInputChar(charCode);
        }

        /// <summary>
        /// Lets Enter on the last cell of the last row append a row through the parent PartnerGrid.
        /// </summary>
        public bool EnableAddRow
        {
            get { return enableAddRow; }
            set { enableAddRow = value; }
        }

        public event EventHandler FindAndReplace;
        /// <summary>
        /// Intercepts keys before the grid handles them. In read-only mode every key that reaches
        /// this method is swallowed, including Enter and Tab. Clipboard and Delete actions run
        /// under the main form's autoLock, so they do not overlap other code that holds the same
        /// lock. Each of them returns true, so the base grid's own clipboard handling never runs.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (readOnly)
            {
                return true;
            }

            if (keyData == (Keys.Control | Keys.C))
            {
                lock (MainFormNeoX.GetForm().autoLock)
                {
                    CopyData();
                }
                return true;
            }

            // Ctrl+V chooses DataPaste or PasteData according to isPastedEx.
            if (keyData == (Keys.Control | Keys.V))
            {
                lock (MainFormNeoX.GetForm().autoLock)
                {
                    if (isPastedEx)
                    {
                        DataPaste();
                    }
                    else
                    {
                        this.PasteData();
                    }
                }
                return true;
            }

            if (keyData == (Keys.Control | Keys.X))
            {
                lock (MainFormNeoX.GetForm().autoLock)
                {
                    CutData();
                }
                return true;
            }

            // Delete clears the selection only when no cell is in edit. During editing it falls
            // through to the base grid, so the editor handles it.
            if (edittingCell == null && keyData == Keys.Delete)
            {
                lock (MainFormNeoX.GetForm().autoLock)
                {
                    if (isPastedEx)
                    {
                        this.DataDelete();
                    }
                    else
                    {
                        this.DeleteData();
                    }
                }
                return true;
            }

            // Enter with checkTableData set runs only CheckTableEdit. Otherwise, if the edited
            // cell (or the single selected cell) is in the last row and the last column by index
            // (not by display position), a row is appended first. The grid then moves right or
            // down and re-enters edit mode.
            if (keyData == Keys.Return)
            {
                if (this.checkTableData)
                {
                    PartnerGrid partnerGrid = (PartnerGrid)this.Parent;
                    partnerGrid.CheckTableEdit();

                    return true;
                }

                if (edittingCell != null)
                {
                    if (edittingCell.Row.Index == this.Rows.Count - 1 && edittingCell.Column.Index == this.DisplayLayout.Bands[0].Columns.Count - 1)
                    {
                        if (this.enableAddRow)
                        {
                            NewRow();
                        }
                    }
                }
                else
                {
                    // Outside edit mode, a row is appended only when exactly one cell is selected.
                    if (this.Selected.Cells.Count == 1)
                    {
                        UltraGridCell cell = this.Selected.Cells[0];

                        if (cell.Row.Index == this.Rows.Count - 1 && cell.Column.Index == this.DisplayLayout.Bands[0].Columns.Count - 1)
                        {
                            if (this.enableAddRow)
                            {
                                NewRow();
                            }
                        }
                    }
                }

                // Holding Alt forces the move downward even when MainSetting.isEnterRight is set.
                if (MainSetting.isEnterRight && ModifierKeys != Keys.Alt)
                {
                    base.PerformAction(UltraGridAction.NextCellByTab);
                    base.PerformAction(UltraGridAction.EnterEditMode);
                    return true;
                }
                else
                {
                    base.PerformAction(UltraGridAction.BelowCell);
                    base.PerformAction(UltraGridAction.EnterEditMode);
                    return true;
                }
            }

            // Tab is intercepted only when checkTableData is set. Otherwise it reaches the base
            // grid.
            if (keyData == Keys.Tab)
            {
                if (this.checkTableData)
                {
                    PartnerGrid partnerGrid = (PartnerGrid)this.Parent;
                    partnerGrid.CheckTableEdit();

                    return true;
                }
            }

            // While a cell is in edit, two key combinations (with and without Alt) are swallowed
            // in the special column. Backspace is swallowed in drop-down and drop-down-list cells,
            // so it cannot change their text through the base grid.
            if (edittingCell != null)
            {
                string txt = edittingCell.Text;

                if (edittingCell.Column.Key == specialColumn)
                {
                    if (keyData == (Keys.LButton | Keys.MButton | Keys.Back | Keys.Shift) || keyData == (Keys.LButton | Keys.MButton | Keys.Back | Keys.Shift | Keys.Alt))
                    {
                        return true;
                    }
                }

                if (edittingCell.Column.Style == ColumnStyle.DropDown
                    || edittingCell.Column.Style == ColumnStyle.DropDownList)
                {
                    if (keyData == Keys.Back)
                    {
                        return true;
                    }
                }
            }

            // Ctrl+F raises FindAndReplace when it has subscribers and is consumed either way.
            if (keyData == (Keys.Control | Keys.F))
            {
                if (this.FindAndReplace != null)
                {
                    this.FindAndReplace.Invoke(this, new EventArgs());
                }

                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        public bool EnableModifyFreeSizeDev
        {
            get { return enableModifyFreeSizeDev; }
            set { enableModifyFreeSizeDev = value; }
        }

        /// <summary>
        /// Every window message first looks up the preset layout of the current partner data, so
        /// DataCenter must have current partner data. With no current layout the message goes
        /// straight to the base grid. Left double-clicks raise ReadOnlyMouseDoubleClick and are
        /// then dropped in read-only mode or when doubleClickReturn is set.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
            Layout currentPresetLayout = partnerData.layoutManager.GetCurrentLayout();
            if (currentPresetLayout == null)
            {
                base.WndProc(ref m);
                return;
            }
            // cl may be null. The button branches check it before use.
            ChildLayout cl = currentPresetLayout.GetCurrentChildLayout();

            switch (m.Msg)
            {
                case WM_LBUTTONDBLCLK:
                    {
                        if (this.ReadOnlyMouseDoubleClick != null)
                        {
                            ReadOnlyMouseDoubleClick.Invoke(this, new EventArgs());
                        }
                        // doubleClickReturn is cleared here too, so a flag left set during
                        // read-only mode does not swallow a later double-click.
                        if (this.readOnly)
                        {
                            this.doubleClickReturn = false;
                            return;
                        }

                        if(this.doubleClickReturn)
                        {
                            this.doubleClickReturn = false;
                            return;
                        }

                        break;
                    }
                case WM_RBUTTONDOWN:
                    {
                        // Free-size and free-barcode are checked separately. When a child layout
                        // has both flags, both editors end and the view is refreshed twice.
                        if (this.EnableModifyFreeSizeDev)
                        {
                            if (cl != null && cl.header.isFreeSize)
                            {
                                cl.freeSize.SetEditting(false);
                                MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
                            }
                        }

                        if (this.EnableModifyFreeSizeDev)
                        {
                            if (cl != null && cl.header.isFreeBarcode)
                            {
                                cl.freeBarcode.SetEditting(false);
                                MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
                            }
                        }

                        // In read-only mode right button presses never reach the base grid.
                        if (this.readOnly)
                        {
                            return;
                        }
                        break;
                    }
                // Left presses run the same free-layout checks but are always passed on, even in
                // read-only mode.
                case WM_LBUTTONDOWN:
                    {
                        if (this.EnableModifyFreeSizeDev)
                        {
                            if (cl != null && cl.header.isFreeSize)
                            {
                                cl.freeSize.SetEditting(false);
                                MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
                            }
                        }

                        if (this.EnableModifyFreeSizeDev)
                        {
                            if (cl != null && cl.header.isFreeBarcode)
                            {
                                cl.freeBarcode.SetEditting(false);
                                MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
                            }
                        }
                        break;
                    }
            }

            base.WndProc(ref m);
        }

        #region  剪切板粘贴
        /// <summary>
        /// Writes clipboard text into the grid. With no cell in edit, the lines are written row by
        /// row from an origin cell, across columns in display order. With a cell in edit, the text
        /// is inserted at the caret instead. Afterwards UpdateData commits to the data source and
        /// PresetCountRefresh is raised. PresetPaste is raised only in the selection path, and only
        /// if some target's old text differed from the pasted text.
        /// </summary>
        public void PasteData()
        {
            if (readOnly)
            {
                return;
            }

            if (this.Selected.Cells.Count <= 0 && this.ActiveCell == null && this.Selected.Rows.Count <= 0 && this.Selected.Columns.Count <= 0)
            {
                return;
            }

            // modified is reset here and set again when any written cell's text changes. Callers
            // read it through Modified.
            this.modified = false;

            bool modifyContent = false;

            //判断是否存入Cell，存入则用PASTE功能，否则直接粘贴
            if (this.EdittingCell == null)
            {
                List<UltraGridCell> checkCells = new List<UltraGridCell>();

                //判断选择的Row MOUSE横向
                foreach (UltraGridRow row in this.Selected.Rows)
                {
                    checkCells.Add(row.Cells[GetVisibleIndexColumnIndex(0)]);
                }

                //判断选择的Column MOUSE横向
                foreach (ColumnHeader header in this.Selected.Columns)
                {
                    checkCells.Add(this.Rows[0].Cells[header.Column.Key]);
                }

                //判断选择的Cell
                foreach (UltraGridCell cell in this.Selected.Cells)
                {
                    checkCells.Add(cell);
                }

                if (checkCells.Count <= 0)
                {
                    return;
                }

                // The origin starts at the first collected cell and is lowered to the smallest row
                // index and display position over all collected cells. For example, cells at (row
                // 3, position 2) and (row 1, position 4) give origin row 1, position 2.
                int checkRowIndex = checkCells[0].Row.Index;
                int checkColumnIndex = checkCells[0].Column.Header.VisiblePosition;

                // In custom layouts colIndexs below leaves out PresetNo, making it one entry
                // shorter than the display positions. Only the first cell's position is reduced by
                // one here, and the minimum loop then compares raw positions against it.
                if (isCustomLayout && checkColumnIndex > 0)
                {
                    checkColumnIndex--;
                }

                foreach (UltraGridCell cell in checkCells)
                {
                    int cellColumnIndex = cell.Column.Header.VisiblePosition;
                    if (checkRowIndex > cell.Row.Index)
                    {
                        checkRowIndex = cell.Row.Index;
                    }

                    if (checkColumnIndex > cellColumnIndex)
                    {
                        checkColumnIndex = cellColumnIndex;
                    }
                }

                int activeRow = checkRowIndex;

                string txt = "";
                // Clipboard access can throw while another process holds the clipboard. That case
                // is treated like empty text, so nothing is pasted.
                try
                {
                    txt = Clipboard.GetText();
                }
                catch
                {
                    txt = null;
                }

                if (string.IsNullOrEmpty(txt)) return;

                // If the text ends with two CRLF pairs, the last pair is dropped. For example,
                // "a\tb\r\n\r\n" becomes "a\tb\r\n", so the line splitter yields no trailing empty
                // row.
                if (txt.Length >= 2)
                {
                     string temp2 = txt.Substring(txt.Length - 2, 2);
                     string temp = txt.Substring(0, txt.Length - 2);

                    if (temp2 == "\r\n" && temp.Length >= 2)
                     {
                        temp2 = temp.Substring(temp.Length - 2, 2);
                        if (temp2 == "\r\n")
                        {
                            //如果最后字符两个换行则删除最后一个换行符
                            txt = txt.Substring(0, txt.Length - 2);
                        }
                    }
                }

                string[] rows = GetCellsLinesFromPasteText(txt); //柱方向解析

                txt = null;

                // maxRowIndex steps once per pasted line starting from the origin. Each step
                // beyond the last grid row becomes a new DataTable row below.
                int maxRowIndex = activeRow;
                int rowCount = activeRow;

                DataTable dt = null;

                // Values go straight into a DataTable only when DataSource is a BindingSource over
                // a DataTable. Any other source leaves dt null: values go through grid cells and
                // no rows are appended.
                if (this.DataSource is BindingSource)
                {
                    if (((BindingSource)this.DataSource).DataSource is DataTable)
                    {
                        dt = (DataTable)((BindingSource)this.DataSource).DataSource;
                    }
                }

                // When pasteNewRow is on and a DataTable is present, rows are appended until the
                // pasted block fits. For example, origin row 8 in a 10-row grid with 4 pasted
                // lines appends rows for slots 10 and 11. New rows get Preset.GetRowFlag() when
                // the table has Preset_Row_Flag, and Owner marks readOnlyColumnIndexs read-only on
                // them.
                if (this.pasteNewRow)
                {
                    for (int j = 0; j < rows.Length; j++)
                    {
                        if (maxRowIndex > this.Rows.Count - 1)
                        {
                            if (dt != null)
                            {
                                DataRow dr = dt.NewRow();

                                if (dt.Columns.Contains("Preset_Row_Flag"))
                                {
                                    dr["Preset_Row_Flag"] = Preset.GetRowFlag();
                                }

                                dt.Rows.Add(dr);

                                if (owner != null)
                                {
                                    foreach (int col in readOnlyColumnIndexs)
                                    {
                                        owner.SetCellReadOnly(dt.Rows.Count - 1, col);
                                    }
                                }

                                rowCount++;
                            }
                        }

                        maxRowIndex++;
                    }
                }

                // doCells is rebuilt with every target cell this paste visits, including cells
                // that are not editable and so are not written.
                this.doCells = new List<UltraGridCell>();

                DateTime dtNow = DateTime.Now;

                // Maps display position to column index: colIndexs[p] is the index of the column
                // shown at position p, leaving out PresetNo in custom layouts. For example,
                // columns A, B, C at positions 2, 0, 1 give [1, 2, 0]. Positions with no column
                // are skipped, which moves later entries forward.
                List<int> colIndexs = new List<int>();
                for (int i = 0; i < this.DisplayLayout.Bands[0].Columns.Count; i++)
                {
                    for (int y = 0; y < this.DisplayLayout.Bands[0].Columns.Count; y++)
                    {
                        if (this.DisplayLayout.Bands[0].Columns[y].Header.VisiblePosition == i && (!isCustomLayout || this.DisplayLayout.Bands[0].Columns[y].Key != "PresetNo"))
                        {
                            colIndexs.Add(y);
                            break;
                        }
                    }
                }

                //预设匹配导入
                Dictionary<string, Dictionary<int, string>> colMatchSetting = new Dictionary<string, Dictionary<int, string>>();
                // For each match column with a drop-down style, collects the value-list data
                // values that parse as integers, keyed by the parsed number with the original
                // string as the value. For example, data value "07" is stored under 7, so a pasted
                // "7" later becomes "07". Match columns of other styles get no entry.
                foreach (string matchCol in matchColumns)
                {
                    for (int i = 0; i < this.DisplayLayout.Bands[0].Columns.Count; i++)
                    {
                        if (this.DisplayLayout.Bands[0].Columns[i].Key == matchCol)
                        {
                            UltraGridColumn col = this.DisplayLayout.Bands[0].Columns[i];
                            if (col.Style == ColumnStyle.DropDown || col.Style == ColumnStyle.DropDownList)
                            {
                                colMatchSetting[matchCol] = new Dictionary<int, string>();

                                ValueList colValueList = col.ValueList as ValueList;

                                if (colValueList != null)
                                {
                                    for (int j = 0; j < colValueList.ValueListItems.Count; j++)
                                    {
                                        int temp;
                                        string tempStr = colValueList.ValueListItems[j].DataValue.ToString();
                                        if (int.TryParse(tempStr, out temp))
                                        {
                                            colMatchSetting[matchCol][temp] = tempStr;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Each pasted line fills one grid row starting at the origin. Within a line, cells
                // go to consecutive display positions starting at checkColumnIndex.
                for (int i = 0; i < rows.Length; i++)
                {
                    string row = rows[i];
                    string[] cells = GetCellsFromLineString(row);

                    //柱方向对应列
                    int colCount = checkColumnIndex;

                    for (int j = 0; j < cells.Length; j++)
                    {
                        string cell = cells[j];

                        // A line stops once the next position runs past the column count or the
                        // end of colIndexs, so extra pasted cells are dropped.
                        if (colCount > this.DisplayLayout.Bands[0].Columns.Count - 1)
                        {
                            break;
                        }

                        if (!(colCount < colIndexs.Count))
                        {
                            break;
                        }

                        string keyName = "";
                        keyName = this.DisplayLayout.Bands[0].Columns[colIndexs[colCount]].Key;

                        // Hidden columns are skipped by moving on to the next display position, so
                        // the value lands in the next visible column. For example, with position 1
                        // hidden, a two-cell line starting at 0 fills positions 0 and 2. If no
                        // visible column remains, the rest of the line is dropped.
                        int tmpCount = colCount;
                        bool breakFlag = false;

                        while (this.DisplayLayout.Bands[0].Columns[keyName].Hidden)
                        {
                            if (tmpCount + 1 > this.DisplayLayout.Bands[0].Columns.Count - 1 || tmpCount + 1 > colIndexs.Count - 1)
                            {
                                breakFlag = true;
                                break;
                            }

                            keyName = this.DisplayLayout.Bands[0].Columns[colIndexs[++tmpCount]].Key;
                        }

                        if (breakFlag)
                        {
                            break;
                        }
                        colCount = tmpCount;

                        // Only CRLF pairs are removed here. Quoted multi-line cells have already
                        // had their line breaks normalised to CRLF by GetCellsFromLineString.
                        if (this.DisplayLayout.Bands[0].Columns[keyName].CellMultiLine != DefaultableBoolean.True)
                        {
                            cell = cell.Replace("\r\n", ""); //非多行时去掉换行符
                        }

                        // The old text comes from the DataTable row when one exists, otherwise
                        // from the grid cell. activeRow indexes both, so grid rows and table rows
                        // must be in the same order.
                        string dtOldTxt = "";
                        if(dt != null)
                        {
                            dtOldTxt = dt.Rows[activeRow][keyName].ToString();
                        }
                        else
                        {
                            dtOldTxt = this.Rows[activeRow].Cells[keyName].Value.ToString();
                        }
                       
                        // modifyContent records a difference even on cells that are not written
                        // below. It alone decides whether PresetPaste is raised.
                        if (modifyContent == false)
                        {
                            if (dtOldTxt != cell)
                            {
                                modifyContent = true;
                            }
                        }

                        // Only AllowEdit cells are written. Hidden columns are also left out when
                        // notPasteDataInHideColumn is set.
                        if (this.Rows[activeRow].Cells[keyName].Activation == Activation.AllowEdit 
                            && (!this.notPasteDataInHideColumn || !this.DisplayLayout.Bands[0].Columns[keyName].Hidden))
                        {
                            if (dtOldTxt != cell)
                            {
                                this.modified = true;
                            }

                            //预设匹配导入
                            if (colMatchSetting.ContainsKey(keyName))
                            {
                                int temp;
                                if (int.TryParse(cell, out temp))
                                {
                                    if (colMatchSetting[keyName].ContainsKey(temp))
                                    {
                                        cell = colMatchSetting[keyName][temp];
                                    }
                                }
                            }

                            // A drop-down list cell accepts text equal to an item's display text
                            // or to its data value string, and is set through ValueList.GetValue.
                            // Text that matches no item sets the value to an empty string.
                            if (this.DisplayLayout.Bands[0].Columns[keyName].Style == ColumnStyle.DropDownList)
                            {
                                bool isFind = false;
                                for (int k = 0; k < this.DisplayLayout.Bands[0].Columns[keyName].ValueList.ItemCount; k++)
                                {
                                    int index = 0;
                                    if (cell == this.DisplayLayout.Bands[0].Columns[keyName].ValueList.GetText(k) || cell == this.DisplayLayout.Bands[0].Columns[keyName].ValueList.GetValue(k).ToString())
                                    {
                                        this.Rows[activeRow].Cells[keyName].Value = this.DisplayLayout.Bands[0].Columns[keyName].ValueList.GetValue(cell, ref index);
                                        isFind = true;
                                    }
                                }

                                if (!isFind)
                                {
                                    this.Rows[activeRow].Cells[keyName].Value = "";
                                }
                            }
                            else
                            {
                                // Other styles write into the DataTable row when bound to one,
                                // otherwise into the grid cell.
                                if(dt != null)
                                {
                                    dt.Rows[activeRow][keyName] = cell;
                                }
                                else
                                {
                                    this.Rows[activeRow].Cells[keyName].Value = cell;
                                }
                            }
                        }

                        this.doCells.Add(this.Rows[activeRow].Cells[keyName]);

                        //往柱方向加
                        colCount++;
                    }

                    //往行方向加
                    activeRow++;

                    // The paste ends at the last grid row. Lines beyond it are ignored.
                    if (activeRow >= this.Rows.Count)
                    {
                        break;
                    }

                    // Each processed line is released, and a full garbage collection is forced
                    // whenever i is a multiple of 10000, the first line included.
                    rows[i] = null;
                    if (i % 10000 == 0)
                    {
                        GC.Collect();
                    }
                }

                TimeSpan ts = DateTime.Now - dtNow;
            }
            else
            {
                // With a cell in edit, tabs are removed and every line-break form is normalised to
                // CRLF. For example, "a\tb\rc\n" becomes "ab\r\nc\r\n". For single-line columns
                // all CR and LF characters are then removed.
                DataObject dataObj = (DataObject)Clipboard.GetDataObject();
                string txt = dataObj.GetText();

                txt = txt.Replace("\t", "").Replace("\r\n", "\r").Replace("\r", "\n").Replace("\n", "\r\n");

                if (this.edittingCell.Column.CellMultiLine != DefaultableBoolean.True)
                {
                    txt = txt.Replace("\r", "");
                    txt = txt.Replace("\n", "");
                }

                string oldTxt = this.edittingCell.Value.ToString();

                // In a drop-down list the whole text must match an item's display text or data
                // value. A paste that matches nothing leaves the value unchanged.
                if (this.edittingCell.Column.Style == ColumnStyle.DropDownList)
                {
                    bool isFind = false;
                    for (int i = 0; i < this.edittingCell.Column.ValueList.ItemCount; i++)
                    {
                        int index = 0;
                        if (txt == this.edittingCell.Column.ValueList.GetText(i) || txt == this.edittingCell.Column.ValueList.GetValue(i).ToString())
                        {
                            this.edittingCell.Value = this.edittingCell.Column.ValueList.GetValue(txt, ref index);
                            isFind = true;
                        }
                    }
                }
                else
                {
                    // The selected text is replaced and the caret is placed after the inserted
                    // text. For example, "hello" with SelStart 1, SelLength 3 and pasted "XY"
                    // becomes "ho", then "hXYo", with the caret at 3.
                    int idx = this.edittingCell.SelStart;
                    this.EdittingCell.Value = this.EdittingCell.Text.Remove(idx, this.EdittingCell.SelLength);
                    this.EdittingCell.Value = this.EdittingCell.Text.Insert(idx, txt);
                    this.EdittingCell.SelStart = idx + txt.Length;
                }

                if (oldTxt != this.edittingCell.Value.ToString())
                {
                    this.modified = true;
                }
            }

            // UpdateData commits pending grid edits to the data source before the events are
            // raised.
            this.UpdateData();

            if (this.PresetCountRefresh != null)
            {
                this.PresetCountRefresh.Invoke(this, new EventArgs());
            }

            if (modifyContent)
            {
                if (this.PresetPaste != null)
                {
                    this.modifyDeleteOrPaste = true;
                    this.PresetPaste.Invoke(this, new EventArgs());
                    this.modifyDeleteOrPaste = false;
                }
            }
        }

        /// <summary>
        /// Raised by DataPaste with either the paste origin and target columns or the edited cell.
        /// DataPaste itself writes grid cells only in the edited-cell case.
        /// </summary>
        public event EventHandler<PasteDataEventArgs> DataPasted;

        // 自定义粘贴：只收集粘贴位置，由DataPasted事件处理
        public void DataPaste()
        {
            // Finds the same origin as PasteData but writes nothing for a selection: args.rowIndex
            // gets the origin row and args.columns the keys of visible columns from the origin
            // position rightward. With a cell in edit, the clipboard text goes into that cell as
            // in PasteData and the cell is passed in args.edittingCell. Neither UpdateData nor the
            // Preset events are called here.
            PasteDataEventArgs args = new PasteDataEventArgs();

            if (readOnly)
            {
                return;
            }

            if (this.Selected.Cells.Count <= 0 && this.ActiveCell == null && this.Selected.Rows.Count <= 0 && this.Selected.Columns.Count <= 0)
            {
                return;
            }

            this.modified = false;

            if (this.EdittingCell == null)
            {
                List<UltraGridCell> checkCells = new List<UltraGridCell>();

                foreach (UltraGridRow row in this.Selected.Rows)
                {
                    checkCells.Add(row.Cells[GetVisibleIndexColumnIndex(0)]);
                }

                foreach (ColumnHeader header in this.Selected.Columns)
                {
                    checkCells.Add(this.Rows[0].Cells[header.Column.Key]);
                }

                foreach (UltraGridCell cell in this.Selected.Cells)
                {
                    checkCells.Add(cell);
                }

                if (checkCells.Count <= 0)
                {
                    return;
                }

                int checkRowIndex = checkCells[0].Row.Index;
                int checkColumnIndex = checkCells[0].Column.Header.VisiblePosition;

                if (isCustomLayout && checkColumnIndex > 0)
                {
                    checkColumnIndex--;
                }

                foreach (UltraGridCell cell in checkCells)
                {
                    int cellColumnIndex = cell.Column.Header.VisiblePosition;
                    if (checkRowIndex > cell.Row.Index)
                    {
                        checkRowIndex = cell.Row.Index;
                    }

                    if (checkColumnIndex > cellColumnIndex)
                    {
                        checkColumnIndex = cellColumnIndex;
                    }
                }

                args.rowIndex = checkRowIndex;

                // 从起始列开始按显示顺序收集可见列
                for (int i = checkColumnIndex; i < this.DisplayLayout.Bands[0].Columns.Count; i++)
                {
                    foreach (UltraGridColumn column in this.DisplayLayout.Bands[0].Columns)
                    {
                        if (column.Header.VisiblePosition == i && !column.Hidden)
                        {
                            args.columns.Add(column.Key);
                            break;
                        }
                    }
                }
            }
            else
            {
                args.edittingCell = edittingCell;

                DataObject dataObj = (DataObject)Clipboard.GetDataObject();
                string txt = dataObj.GetText();

                txt = txt.Replace("\t", "").Replace("\r\n", "\r").Replace("\r", "\n").Replace("\n", "\r\n");

                if (this.edittingCell.Column.CellMultiLine != DefaultableBoolean.True)
                {
                    txt = txt.Replace("\r", "");
                    txt = txt.Replace("\n", "");
                }

                string oldTxt = this.edittingCell.Value.ToString();

                if (this.edittingCell.Column.Style == ColumnStyle.DropDownList)
                {
                    for (int i = 0; i < this.edittingCell.Column.ValueList.ItemCount; i++)
                    {
                        int index = 0;
                        if (txt == this.edittingCell.Column.ValueList.GetText(i) || txt == this.edittingCell.Column.ValueList.GetValue(i).ToString())
                        {
                            this.edittingCell.Value = this.edittingCell.Column.ValueList.GetValue(txt, ref index);
                        }
                    }
                }
                else
                {
                    int idx = this.edittingCell.SelStart;
                    this.EdittingCell.Value = this.EdittingCell.Text.Remove(idx, this.EdittingCell.SelLength);
                    this.EdittingCell.Value = this.EdittingCell.Text.Insert(idx, txt);
                    this.EdittingCell.SelStart = idx + txt.Length;
                }

                if (oldTxt != this.edittingCell.Value.ToString())
                {
                    this.modified = true;
                }
            }

            if (this.DataPasted != null)
            {
                this.DataPasted.Invoke(this, args);
            }
        }

        // 取得显示位置对应的列索引
        private int GetVisibleIndexColumnIndex(int visibleIndex)
        {
            // Linear search over band 0. Returns the first column index whose header sits at the
            // given display position, or -1 when none does.
            for (int i = 0; i < this.DisplayLayout.Bands[0].Columns.Count; i++)
            {
                if (this.DisplayLayout.Bands[0].Columns[i].Header.VisiblePosition == visibleIndex)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Splits one pasted line on tabs. A cell that contains a line break and is wrapped in
        /// double quotes is unwrapped, and each doubled quote inside becomes one, which reverses
        /// CopyData's quoting. For example, the quoted cell x""y&lt;CRLF&gt;z becomes
        /// x"y&lt;CRLF&gt;z. Cells without a line break keep any quotes they have.
        /// </summary>
        public string[] GetCellsFromLineString(string line)
        {
            string[] cells = line.Split('\t');

            for (int i = 0; i < cells.Length; i++)
            {
                string txt = cells[i];

                txt = txt.Replace("\r\n", "\r").Replace("\r", "\n").Replace("\n", "\r\n");

                if (txt.IndexOf("\r\n") >= 0)
                {
                    if (txt.Length >= 2)
                    {
                        if (txt[0] == '"' && txt[txt.Length - 1] == '"')
                        {
                            txt = txt.Substring(1, txt.Length - 2);
                            txt = txt.Replace("\"\"", "\"");
                            cells[i] = txt;
                        }
                    }
                }
            }

            return cells;
        }

        /// <summary>
        /// Splits pasted text into lines. CR, LF and CRLF end a line except inside a double-quoted
        /// section, so a quoted multi-line cell stays on its line with its quotes, for
        /// GetCellsFromLineString to remove. For example, a&lt;TAB&gt;"b&lt;CRLF&gt;c"&lt;CRLF&gt;d
        /// gives the two lines a&lt;TAB&gt;"b&lt;CRLF&gt;c" and d.
        /// </summary>
        public string[] GetCellsLinesFromPasteText(string pasteText)
        {
            List<string> pasteList = new List<string>();

            bool inStr = false;
            bool beginLine = true;

            // The builder named cell collects the whole current line, tabs included, not just one
            // cell.
            StringBuilder cell = new StringBuilder();

            for (int i = 0; i < pasteText.Length; i++)
            {
                char c = pasteText[i];

                if (c == '"')
                {
                    // A quote opens a section when none is open or when nothing has yet been
                    // collected for the line. Inside a section a quote closes it, and the next
                    // character decides whether the line also ends.
                    if (inStr && cell.Length > 0)
                    {
                        if (i < pasteText.Length - 1)
                        {
                            if (pasteText[i + 1] == '"')
                            {
                                // Two quotes in a row are kept doubled and the section stays open.
                                // GetCellsFromLineString collapses them later.
                                cell.Append(c);
                                cell.Append(c);
                                i++;
                            }
                            else if (pasteText[i + 1] == '\t')
                            {
                                // A closing quote followed by a tab keeps both characters, and the
                                // next cell starts outside a section.
                                cell.Append(c);
                                cell.Append('\t');
                                i++;
                                inStr = false;
                            }
                            else if (pasteText[i + 1] == '\r')
                            {
                                // A closing quote followed by CR ends the line, and an LF right
                                // after that CR is consumed too.
                                cell.Append(c);
                                pasteList.Add(cell.ToString());

                                cell = new StringBuilder();
                                i++;
                                if (i < pasteText.Length - 1)
                                {
                                    if (pasteText[i + 1] == '\n')
                                    {
                                        i++;
                                    }
                                }
                                inStr = false;
                            }
                            else if (pasteText[i + 1] == '\n')
                            {
                                cell.Append(c);
                                pasteList.Add(cell.ToString());

                                cell = new StringBuilder();
                                i++;
                                inStr = false;
                            }
                            else
                            {
                                // Any other character after a closing quote only ends the section.
                                // That character is handled on the next pass of the loop.
                                inStr = false;
                                cell.Append(c); 
                            }
                        }
                        else
                        {
                            // A quote as the very last character closes the section and flushes
                            // the line.
                            inStr = false;
                            cell.Append(c);

                            pasteList.Add(cell.ToString());

                            cell = new StringBuilder();
                        }

                        
                    }
                    else
                    {
                        inStr = true;
                        cell.Append(c);
                    }
                }
                else
                {
                    if (inStr)
                    {
                        cell.Append(c);
                    }
                    else
                    {
                        // Outside a section, CRLF, a lone CR and a lone LF each end one line. A
                        // blank line produces an empty entry.
                        if (c == '\r')
                        {
                            if (i < pasteText.Length - 1)
                            {
                                if (pasteText[i + 1] == '\n')
                                {
                                    i++;
                                }
                            }
                            pasteList.Add(cell.ToString());
                            cell = new StringBuilder();
                        }
                        else if (c == '\n')
                        {
                            pasteList.Add(cell.ToString());
                            cell = new StringBuilder();
                        }
                        else cell.Append(c);
                    }
                }
            }

            // A final line with no line break is added only when it is non-empty, so a trailing
            // CRLF adds no empty row.
            if (cell.Length > 0)
            {
                pasteList.Add(cell.ToString());
            }

            return pasteList.ToArray();
        }

        /// <summary>
        /// When set, PasteData does not write into hidden columns.
        /// </summary>
        private bool notPasteDataInHideColumn = false;
        public bool NotPasteDataInHideColumn
        {
            get { return notPasteDataInHideColumn; }
            set { notPasteDataInHideColumn = value; }
        }

        /// <summary>
        /// Column indexes that PasteData marks read-only, through Owner.SetCellReadOnly, on each
        /// row it appends. Used only when Owner is set.
        /// </summary>
        private List<int> readOnlyColumnIndexs = new List<int>();
        public List<int> ReadOnlyColumnIndexs
        {
            get { return readOnlyColumnIndexs; }
            set { readOnlyColumnIndexs = value; }
        }

        /// <summary>
        /// Separate from Parent. PasteData uses it only to mark appended rows, while other methods
        /// reach the PartnerGrid through Parent.
        /// </summary>
        private PartnerGrid owner = null;
        public PartnerGrid Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        // 能否粘贴一行的数据。
        private bool pasteNewRow = true;
        /// <summary>
        /// When true, PasteData appends DataTable rows for pasted lines beyond the last row. When
        /// false, the paste is cut off at the last row.
        /// </summary>
        public bool PasteNewRow
        {
            get { return pasteNewRow; }
            set { pasteNewRow = value; }
        }

        private bool enableCopyReadOnly = true;
        /// <summary>
        /// When false, CopyData leaves out NoEdit cells, which moves the later values of that row
        /// left in the copied text.
        /// </summary>
        public bool EnableCopyReadOnly
        {
            get { return enableCopyReadOnly; }
            set { enableCopyReadOnly = value; }
        }
        #endregion

        #region 复制、剪切
        /// <summary>
        /// Builds tab/CRLF text for the clipboard. While a cell is in edit, only its selected
        /// substring is copied. Otherwise rows are walked in grid order and, within each row,
        /// visible columns in display order. A cell is included when it is selected, its row is
        /// selected or its column is selected. PresetCopy is raised afterwards.
        /// </summary>
        public void CopyData()
        {
            if (readOnly)
            {
                return;
            }

            if (this.edittingCell != null)
            {
                copy = false;
                int idx = this.edittingCell.SelStart;
                int length = this.edittingCell.SelLength;

                // For example, Text "abcdef" with SelStart 2 and SelLength 3 copies "cde".
                string copyStr = this.edittingCell.Text.Substring(idx, length);

                DataObject dataObj = new DataObject();
                dataObj.SetData(copyStr);
                Clipboard.SetDataObject(dataObj);
                return;
            }

            copy = true;
            StringBuilder sb = new StringBuilder();
            DataObject dataObj1 = new DataObject();

            //列、单元格选择逻辑
            List<int> rows = new List<int>();
            List<string> columns = new List<string>();

            foreach (UltraGridRow row in this.Selected.Rows)
            {
                rows.Add(row.Index);
            }

            foreach (ColumnHeader columnHeader in this.Selected.Columns)
            {
                columns.Add(columnHeader.Column.Key);
            }

            // With no column selected, rows outside the range from the smallest to the largest
            // selected cell or row index are skipped up front. With nothing selected, the minimum
            // stays at Rows.Count and the maximum at 0, so no row passes.
            int minRowIndex = this.Rows.Count;
            int maxRowIndex = 0;
            if (columns.Count <= 0)
            {
                foreach (UltraGridCell cell in this.Selected.Cells)
                {
                    if (minRowIndex > cell.Row.Index)
                    {
                        minRowIndex = cell.Row.Index;
                    }

                    if (maxRowIndex < cell.Row.Index)
                    {
                        maxRowIndex = cell.Row.Index;
                    }
                }

                foreach (int rowIndex in rows)
                {
                    if (minRowIndex > rowIndex)
                    {
                        minRowIndex = rowIndex;
                    }

                    if (maxRowIndex < rowIndex)
                    {
                        maxRowIndex = rowIndex;
                    }
                }
            }
            //列、单元格选择逻辑

            DateTime dtNow = DateTime.Now;
            List<int> colIndexs = new List<int>();
            // Unlike the list in PasteData, this one also leaves out hidden columns and
            // Preset_Row_Flag, besides PresetNo in custom layouts.
            for (int i = 0; i < this.DisplayLayout.Bands[0].Columns.Count; i++)
            {
                for (int y = 0; y < this.DisplayLayout.Bands[0].Columns.Count; y++)
                {
                    if (this.DisplayLayout.Bands[0].Columns[y].Header.VisiblePosition == i 
                        && (!isCustomLayout || this.DisplayLayout.Bands[0].Columns[y].Key != "PresetNo")
                        && this.DisplayLayout.Bands[0].Columns[y].Key != "Preset_Row_Flag"
                        && !this.DisplayLayout.Bands[0].Columns[y].Hidden)
                    {
                        colIndexs.Add(y);
                        break;
                    }
                }
            }

            foreach (UltraGridRow row in this.Rows)
            {
                //行列限制选择数据逻辑
                if (columns.Count <= 0)
                {
                    if (row.Index < minRowIndex)
                    {
                        continue;
                    }

                    if (row.Index > maxRowIndex)
                    {
                        continue;
                    }
                }

                bool addFlag = false;
                //By Column
                for (int i = 0; i < colIndexs.Count; i++)
                {
                    // row.Cells is indexed by column index, taken from colIndexs in display order.
                    UltraGridCell cell = row.Cells[colIndexs[i]];

                    if (cell.Selected || rows.Contains(cell.Row.Index) || columns.Contains(cell.Column.Key))
                    {
                        if (this.notPasteDataInHideColumn)
                        {
                            if (cell.Column.Hidden)
                            {
                                continue;
                            }
                        }

                        if (!enableCopyReadOnly && cell.Activation == Activation.NoEdit)
                        {
                            //readOnly的cell直接跳过
                            continue;
                        }

                        // A value containing a line break is quoted: CRLF becomes LF, inner quotes
                        // are doubled and the whole value is wrapped in quotes. For example,
                        // a"b<CRLF>c becomes "a""b<LF>c". Pasting undoes this and turns LF back
                        // into CRLF.
                        StringBuilder cellString = new StringBuilder(cell.Value.ToString());
                        cellString = cellString.Replace("\r\n", "\n"); //多行时用换行符替换
                        string txt = cellString.ToString();
                        if (txt.IndexOf('\n') >= 0)
                        {
                            cellString.Replace("\"", "\"\"");
                            cellString.Insert(0, '"');
                            cellString.Append('"');
                        }

                        // Each included cell is followed by a tab. The last tab of a row is
                        // replaced by CRLF, and a row with no included cell adds nothing.
                        cellString.Append('\t');
                        sb.Append(cellString);
                        addFlag = true;
                    }
                }

                if (addFlag)
                {
                    sb.Remove(sb.Length - 1, 1);
                    sb.Append("\r\n");
                }
            }

            string copyText = sb.ToString();
            // The final CRLF is dropped so the text ends at the last cell. PasteData accepts text
            // with or without it.
            if (copyText.Length >= 2)
            {
                if (copyText[copyText.Length - 1] == '\n' && copyText[copyText.Length - 2] == '\r')
                {
                    copyText = copyText.Substring(0, copyText.Length - 2);
                }
            }

            dataObj1.SetData(copyText);
            copyText = null;
            sb = null;
            // References to the large strings are cleared and a collection is forced before the
            // clipboard is set.
            GC.Collect();
            Clipboard.SetDataObject(dataObj1);

            if (this.PresetCopy != null)
            {
                PresetCopy.Invoke(this, new EventArgs());
            }

            TimeSpan ts = DateTime.Now - dtNow;
        }

        /// <summary>
        /// Copies first, then deletes through the same route as the Delete key. Cells that are not
        /// editable can be copied but stay in place. The lock is taken by the ProcessCmdKey caller,
        /// not here.
        /// </summary>
        public void CutData()
        {
            if (readOnly)
            {
                return;
            }

            this.CopyData();
            if (copy == true)
            {
                copy = false;
            }

            if (isPastedEx)
            {
                this.DataDelete();
            }
            else
            {
                this.DeleteData();
            }
        }
        #endregion

        /// <summary>
        /// PasteData, DeleteData and DataDelete each start a new list here in their selection mode
        /// and fill it with the cells they touched.
        /// </summary>
        private List<UltraGridCell> doCells = new List<UltraGridCell>();
        public List<UltraGridCell> DoCells
        {
            get { return doCells; }
            set { doCells = value; }
        }

        /// <summary>
        /// Reset at the start of each paste or delete and set when a value actually changed.
        /// CopyData never changes it.
        /// </summary>
        private bool modified = false;
        public bool Modified
        {
            get { return modified; }
            set { modified = value; }
        }

        /// <summary>
        /// In custom layouts, PresetNo is left out of the paste and copy column lists, and the
        /// paste origin moves one display position left.
        /// </summary>
        private bool isCustomLayout = false;
        public bool IsCustomLayout
        { 
            get => isCustomLayout; 
            set => isCustomLayout = value; 
        }

        #region 删除
        /// <summary>
        /// With no cell in edit, every editable cell that is selected, in a selected row or in a
        /// selected column is set to DBNull and added to doCells. modified becomes true only if one
        /// of those cells held non-empty text, and PresetDelete is raised only then, after
        /// PresetCountRefresh. With a cell in edit, only its selected text is removed and no events
        /// are raised.
        /// </summary>
        public void DeleteData()
        {
            if (readOnly)
            {
                return;
            }

            this.modified = false;

            if (edittingCell == null)
            {
                List<int> rows = new List<int>();
                List<string> columns = new List<string>();

                foreach (UltraGridRow row in this.Selected.Rows)
                {
                    rows.Add(row.Index);
                }

                foreach (ColumnHeader columnHeader in this.Selected.Columns)
                {
                    columns.Add(columnHeader.Column.Key);
                }

                this.doCells = new List<UltraGridCell>();
                // Every cell of every row is visited, so the cost grows with the whole grid, not
                // with the size of the selection.
                foreach (UltraGridRow row in this.Rows)
                {
                    foreach (UltraGridCell cell in row.Cells)
                    {
                        if (cell.Activation == Activation.NoEdit)
                        {
                            continue;
                        }

                        if (cell.Selected)
                        {
                            if (!this.modified)
                            {
                                if (cell.Value != null && cell.Value != DBNull.Value && cell.Value.ToString() != "")
                                {
                                    this.modified = true;
                                }
                            }
                            cell.Value = DBNull.Value;
                            doCells.Add(cell);
                        }
                        else if (rows.Contains(cell.Row.Index))
                        {
                            if (!this.modified)
                            {
                                if (cell.Value != null && cell.Value != DBNull.Value && cell.Value.ToString() != "")
                                {
                                    this.modified = true;
                                }
                            }
                            cell.Value = DBNull.Value;
                            doCells.Add(cell);
                        }
                        else if (columns.Contains(cell.Column.Key))
                        {
                            if (!this.modified)
                            {
                                if (cell.Value != null && cell.Value != DBNull.Value && cell.Value.ToString() != "")
                                {
                                    this.modified = true;
                                }
                            }
                            cell.Value = DBNull.Value;
                            doCells.Add(cell);
                        }
                    }
                }

                if (this.PresetCountRefresh != null)
                {
                    this.PresetCountRefresh.Invoke(this, new EventArgs());
                }

                if (this.modified)
                {
                    if (this.PresetDelete != null)
                    {
                        this.modifyDeleteOrPaste = true;
                        this.PresetDelete.Invoke(this, new EventArgs());
                        this.modifyDeleteOrPaste = false;
                    }
                }
            }
            else
            {
                string oldTxt = this.edittingCell.Value.ToString();
                int idx = this.edittingCell.SelStart;
                int length = this.edittingCell.SelLength;
                // For example, "abcdef" with SelStart 1 and SelLength 2 becomes "adef". SelStart
                // is restored only when it still lies within the shorter text.
                this.edittingCell.Value = this.edittingCell.Text.Remove(idx, length);
                if (idx <= this.edittingCell.Text.Length)
                {
                    this.edittingCell.SelStart = idx;
                }

                if (oldTxt != this.edittingCell.Value.ToString())
                {
                    this.modified = true;
                }
            }
        }

        /// <summary>
        /// Raised by DataDelete with either (row index, column key) pairs or the edited cell.
        /// </summary>
        public event EventHandler<DeleteDataEventArgs> DataDeleted;

        // 自定义删除：只收集删除对象，由DataDeleted事件处理
        public void DataDelete()
        {
            // Uses the same cell choice as DeleteData but does not clear selected cells. Their
            // positions go into args.delCellList, leaving out Preset_Row_Flag, although doCells
            // still includes those cells. With a cell in edit, the selected text is removed
            // directly and the cell is passed in args. PresetCountRefresh and PresetDelete are not
            // raised here.
            DeleteDataEventArgs args = new DeleteDataEventArgs();

            if (readOnly)
            {
                return;
            }

            this.modified = false;

            if (edittingCell != null)
            {
                args.edittingCell = edittingCell;

                string oldTxt = this.edittingCell.Value.ToString();
                int idx = this.edittingCell.SelStart;
                int length = this.edittingCell.SelLength;
                this.edittingCell.Value = this.edittingCell.Text.Remove(idx, length);
                if (idx <= this.edittingCell.Text.Length)
                {
                    this.edittingCell.SelStart = idx;
                }

                if (oldTxt != this.edittingCell.Value.ToString())
                {
                    this.modified = true;
                }
            }
            else
            {
                List<int> rows = new List<int>();
                List<string> columns = new List<string>();

                foreach (UltraGridRow row in this.Selected.Rows)
                {
                    rows.Add(row.Index);
                }

                foreach (ColumnHeader columnHeader in this.Selected.Columns)
                {
                    columns.Add(columnHeader.Column.Key);
                }

                this.doCells = new List<UltraGridCell>();
                foreach (UltraGridRow row in this.Rows)
                {
                    foreach (UltraGridCell cell in row.Cells)
                    {
                        if (cell.Activation == Activation.NoEdit)
                        {
                            continue;
                        }

                        if (cell.Selected || rows.Contains(cell.Row.Index) || columns.Contains(cell.Column.Key))
                        {
                            doCells.Add(cell);
                        }
                    }
                }

                foreach (UltraGridCell cell in doCells)
                {
                    if (cell.Column.Key == "Preset_Row_Flag")
                    {
                        continue;
                    }

                    args.delCellList.Add(new Tuple<int, string>(cell.Row.Index, cell.Column.Key));
                }
            }

            if (this.DataDeleted != null)
            {
                this.DataDeleted.Invoke(this, args);
            }
        }

        /// <summary>
        /// PresetCountRefresh follows every PasteData and each selection-mode DeleteData.
        /// PresetDelete and PresetPaste are raised only when content changed. PresetCopy follows
        /// each selection copy.
        /// </summary>
        public event EventHandler PresetCountRefresh;
        public event EventHandler PresetDelete;
        public event EventHandler PresetPaste;
        public event EventHandler PresetCopy;
        #endregion

        #region 鼠标事件
        /// <summary>
        /// Raised in place of normal mouse-down handling while the cursor is the hand cursor. The
        /// base grid does not see that press.
        /// </summary>
        public event EventHandler<MouseEventArgs> HandMouseDown;

        /// <summary>
        /// Raised from WndProc on each left double-click that arrives while a preset layout is
        /// current, before the read-only check.
        /// </summary>
        public event EventHandler ReadOnlyMouseDoubleClick;

        /// <summary>
        /// Right-button double-clicks are dropped in read-only mode. All others reach the base
        /// grid.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (readOnly)
                {
                    return;
                }
            }

            base.OnMouseDoubleClick(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (isDrag)
            {
                return;
            }

            if (this.Cursor == Cursors.Hand)
            {
                if (HandMouseDown != null)
                {
                    HandMouseDown.Invoke(this, e);
                }
            }
            else
            {
                if (e.Button == MouseButtons.Right)
                {
                    if (readOnly)
                    {
                        return;
                    }

                    // A right press with at most one cell and no rows or columns selected posts a
                    // left-button-down at the same point. That message is handled after this
                    // method returns, passing through WndProc like a real click. lParam packs X in
                    // the low word and Y in the high word: (10, 20) gives 10 + 20 * 65536 =
                    // 1310730.
                    if (this.Selected.Cells.Count <= 1 && this.Selected.Columns.Count <= 0 && this.Selected.Rows.Count <= 0)
                    {
                        int wParam = 0;
                        int lParam = e.X + e.Y * 65536;

                        WinAPI.PostMessage(this.Handle, WM_LBUTTONDOWN, wParam, lParam);
                    }
                }

                base.OnMouseDown(e);

                // After base handling, each non-hand press, left or right, also calls
                // CheckTableEdit when checkTableData is set.
                if (checkTableData)
                {
                    PartnerGrid partnerGrid = (PartnerGrid)this.Parent;
                    partnerGrid.CheckTableEdit();
                }
            }
        }

        /// <summary>
        /// Mouse moves during a drag are not passed to the base grid.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (isDrag)
            {
            }
            else
            {
                base.OnMouseMove(e);
            }
        }
        #endregion

        /// <summary>
        /// Any exception from the base painting is caught and discarded, so that paint pass ends
        /// without raising.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                base.OnPaint(pe);
            }
            catch
            {
            }
        }
        #endregion

        protected override void OnAfterCellListCloseUp(CellEventArgs e)
        {
            base.OnAfterCellListCloseUp(e);
        }

        /// <summary>
        /// For a selection paste, rowIndex is the origin row and columns holds the target column
        /// keys in display order. For an in-cell paste, edittingCell is set and the other fields
        /// keep their defaults.
        /// </summary>
        public class PasteDataEventArgs : EventArgs
        {
            public List<string> columns = new List<string>();
            public int rowIndex = 0;
            public UltraGridCell edittingCell = null;
        }

        /// <summary>
        /// delCellList holds (row index, column key) pairs for a selection delete. edittingCell is
        /// set instead when text inside an edited cell was removed.
        /// </summary>
        public class DeleteDataEventArgs : EventArgs
        {
            public List<Tuple<int, string>> delCellList = new List<Tuple<int, string>>();
            public UltraGridCell edittingCell = null;
        }
    }
}
