/*
 * Turns events of the wrapped Infragistics grid into PartnerGrid's own events for selection,
 * in-cell editing, preset commands, column sizing and row dragging. Editing runs in order:
 * AfterEnterEditMode stores the active cell in EdittingCell, saves the row height and subscribes
 * to the editor's ValueChanged. Each change is then reported and may resize the row.
 * AfterExitEditMode reports the final value, unsubscribes and restores the saved height. Row
 * dragging uses shared flags: mouse movement sets bedrag, tdrag_Tick turns a still hover over a
 * full-row selection into drag mode with a hand cursor, and a hand mouse-down then passes the
 * selected row indexes to DoDragDrop.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using System.Text;
using neoXPartner;

namespace neoXPartner
{
    public partial class PartnerGrid : System.Windows.Forms.UserControl, IUIAppColorSet
    {
        /// <summary>
        /// Sorts the new selection into a case and fires at most two events. Whole selected columns
        /// report ColumnActived, a single selected row reports RowSelected, and selected cells
        /// report RowSelected or CellSelected, plus ColumnActived when they all lie in one column.
        /// fullRowSelect is worked out again on every call, because tdrag_Tick allows dragging only
        /// while it is positive.
        /// </summary>
        private void partnerUltraGrid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {

            // Reset first, so the autoClear and CheckTableData exits leave no stale count that
            // would still allow dragging.
            fullRowSelect = 0;
            if (autoClear) return;
            if (CheckTableData)
            {
                return;
            }

            // A select-all made with the mouse counts as every row being fully selected.
            if (mouseSelectAll)
            {
                fullRowSelect = partnerUltraGrid.Rows.Count;
            }
            else if (partnerUltraGrid.Selected.Columns.Count > 0)
            {
                // Selected columns amount to full rows only when every band-0 column is selected;
                // for example, 3 of 5 columns gives 0.
                if (partnerUltraGrid.Selected.Columns.Count == partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count)
                {
                    fullRowSelect = partnerUltraGrid.Rows.Count;
                }
                else {
                    fullRowSelect = 0;
                }

                

                // When several columns are selected no single column can be reported, so no event
                // fires; fullRowSelect is already set above.
                if (partnerUltraGrid.Selected.Columns.Count > 1) {

                    return;
                }


                ColumnActivedEventArgs ce2 = new ColumnActivedEventArgs();
                ce2.ColumnName = partnerUltraGrid.Selected.Columns[0].Column.Key;





                // Without Ctrl held, focus moves to the chosen column's cell in the active row and
                // the other cells of that row are deselected; with Ctrl held the cell selection is
                // left as it is.
                if (Control.ModifierKeys != Keys.Control)
                {
                    int rowIndex = GetActiveRowIndex();
                    // A row index outside the rows, such as -1 when no row is active, ends the
                    // method before ColumnActived fires.
                    if (rowIndex < 0 || rowIndex >= partnerUltraGrid.Rows.Count)
                    {
                        return;
                    }
                    partnerUltraGrid.ActiveCell = partnerUltraGrid.Rows[rowIndex].Cells[ce2.ColumnName];
                    foreach (UltraGridCell uc in partnerUltraGrid.Rows[rowIndex].Cells)
                    {
                        if (uc.Column.Key != ce2.ColumnName) {
                            uc.Selected = false;
                        }
                    }
                }
                if (ColumnActived != null)
                {
                    ColumnActived(this,ce2);
                }
            }
            else if (partnerUltraGrid.Selected.Rows.Count > 0)
            {
                // Each selected row counts as a full row for dragging, so the count is set before
                // the multi-row early return.
                fullRowSelect = partnerUltraGrid.Selected.Rows.Count;
                if (partnerUltraGrid.Selected.Rows.Count > 1)
                {
                    return;
                }
                RowSelectedEventArgs ce2 = new RowSelectedEventArgs();
                ce2.RowIndex = partnerUltraGrid.Selected.Rows[0].Index;
                // rowSelectIndex keeps the last row reported, so the cell branch below does not
                // report the same row again.
                rowSelectIndex = ce2.RowIndex;
                if (RowSelected != null)
                {
                    RowSelected(this, ce2);
                }






            }

            else if (partnerUltraGrid.Selected.Cells.Count > 0)
            {
                // Selected cells count as full rows only when they cover whole rows, as
                // GetSelectedFullRowsCount decides.
                fullRowSelect = GetSelectedFullRowsCount();

                
                RowSelectedEventArgs ce2 = new RowSelectedEventArgs();
                // Starts from the row of the last selected cell; any cell in another row sets a
                // negative sentinel, so a single row is found only when every selected cell shares
                // one row.
                int index = partnerUltraGrid.Selected.Cells[partnerUltraGrid.Selected.Cells.Count - 1].Row.Index;
                foreach (UltraGridCell uc in partnerUltraGrid.Selected.Cells)
                {
                    if (uc.Row.Index != index)
                    {
                        index = -10000;
                        break;
                    }
                }

                // RowSelected fires only for a single row that differs from the last reported one.
                // Otherwise, or when the cells span rows, the last selected cell goes out through
                // CellSelected. For example, clicking a second cell in row 4 after row 4 was
                // reported gives CellSelected.
                if (index >= 0 && index != rowSelectIndex)
                {
                    ce2.RowIndex = index;
                    rowSelectIndex = index;
                    if (RowSelected != null)
                    {
                        RowSelected(this, ce2);
                    }
                }
                else {
                    UltraGridCell cell = partnerUltraGrid.Selected.Cells[partnerUltraGrid.Selected.Cells.Count - 1];
                    CellSelectedEventArgs ce = new CellSelectedEventArgs();
                    ce.SelectedCell = new PartnerGridCell();
                    ce.SelectedCell.RowIndex = partnerUltraGrid.Selected.Cells[partnerUltraGrid.Selected.Cells.Count - 1].Row.Index;
                    ce.SelectedCell.ColumnName = partnerUltraGrid.Selected.Cells[partnerUltraGrid.Selected.Cells.Count - 1].Column.Key;
                    if (partnerUltraGrid.Selected.Cells[partnerUltraGrid.Selected.Cells.Count - 1].Value == null)
                    {
                        ce.SelectedCell.Value = "";
                    }
                    else
                    {
                        ce.SelectedCell.Value = partnerUltraGrid.Selected.Cells[partnerUltraGrid.Selected.Cells.Count - 1].Value.ToString();
                    }
                    // A cell already in edit mode returns here, so neither CellSelected nor the
                    // ColumnActived check below runs.
                    if (cell.IsInEditMode) return;
                    if (CellSelected != null)
                    {
                        CellSelected(this,ce);
                    }
                }
                // Gathers distinct column indexes and stops at the second one, so ColumnActived
                // fires only when every selected cell lies in one column.
                List<int> soleCols = new List<int>();
                foreach (UltraGridCell cell in partnerUltraGrid.Selected.Cells)
                {
                    if (!soleCols.Contains(cell.Column.Index)) {
                        soleCols.Add(cell.Column.Index);
                    }
                    if (soleCols.Count > 1) {
                        return;
                    }
                }

                ColumnActivedEventArgs columnArgs = new ColumnActivedEventArgs();
                // soleCols holds a column index, which is mapped back to its key through band 0.
                columnArgs.ColumnName = partnerUltraGrid.DisplayLayout.Bands[0].Columns[soleCols[0]].Key;
                if (ColumnActived != null)
                {
                    ColumnActived(this, columnArgs);
                }

            }
        }

        /// <summary>
        /// Ends the edit begun in partnerUltraGrid_AfterEnterEditMode. EdittingCell is cleared
        /// first, so later code sees no edit in progress. A null cell means no edit was tracked,
        /// for instance because readOnly skipped the enter handler.
        /// </summary>
        private void partnerUltraGrid_AfterExitEditMode(object sender, EventArgs e)
        {
            UltraGridCell activeCell = partnerUltraGrid.EdittingCell;
            partnerUltraGrid.EdittingCell = null;
            if (activeCell == null) {
                return;
            }

            string newText = activeCell.Value.ToString();
            // For multi-line cells with a value list, a value equal to an item's display text is
            // swapped for that item's data value, both in the cell and in the text reported. For
            // example, text matching item 2 stores GetValue(2).ToString().
            if (activeCell.Column.CellMultiLine == DefaultableBoolean.True && activeCell.Column.ValueList != null)
            {
                for (int i = 0; i < activeCell.Column.ValueList.ItemCount; i++)
                {
                    if (activeCell.Column.ValueList.GetText(i) == newText)
                    {
                        newText = activeCell.Column.ValueList.GetValue(i).ToString();
                        activeCell.Value = newText;
                        break;
                    }
                }
            }





            // CellEndEdit gets the converted text. Its handlers may change the cell, so the value
            // is read again below for CellUpdate.
            if (CellEndEdit != null) {
                CellEditEventArgs ce2 = new CellEditEventArgs();
                ce2.Cell.ColumnName = activeCell.Column.Key;
                ce2.Cell.RowIndex = activeCell.Row.Index;
                ce2.Cell.Value = newText;
                CellEndEdit(this, ce2);
            }
            newText = activeCell.Value.ToString();
            CellEditEventArgs ce = new CellEditEventArgs();
            ce.Cell.RowIndex = activeCell.Row.Index;
            ce.Cell.ColumnName = activeCell.Column.Key;
            ce.Cell.Value = newText;


            if (CellUpdate != null) {
                CellUpdate(this, ce);
            }
            // Removes the handler added when editing began, so value changes on this cell are no
            // longer reported.
            activeCell.EditorResolved.ValueChanged -= new System.EventHandler(this.EditorResolved_ValueChanged);

            // Puts back the row height saved when editing began, undoing any growth from
            // ResizeEdittingRow, with autoSize raised during the change.
            autoSize = true;
            activeCell.Row.Height = rowOldHeight;
            autoSize = false;
        }

        /// <summary>
        /// Starts tracking an edit: records the active cell as EdittingCell, reports CellBeginEdit,
        /// saves the row height, hooks the editor's ValueChanged and sizes the row to its text. In
        /// read-only mode nothing is tracked, so the exit handler finds no cell.
        /// </summary>
        private void partnerUltraGrid_AfterEnterEditMode(object sender, EventArgs e)
        {



            if (readOnly) {
                return;
            }
            autoSize = true;
            partnerUltraGrid.EdittingCell = partnerUltraGrid.ActiveCell;
            if (CellBeginEdit != null)
            {
                CellEditEventArgs ce = new CellEditEventArgs();
                ce.Cell.ColumnName = partnerUltraGrid.EdittingCell.Column.Key;
                ce.Cell.RowIndex = partnerUltraGrid.EdittingCell.Row.Index;
                ce.Cell.Value = partnerUltraGrid.EdittingCell.Value.ToString();
                CellBeginEdit(this, ce);
            }


            // The saved height is both the floor ResizeEdittingRow keeps and the height restored
            // on exit.
            rowOldHeight = partnerUltraGrid.EdittingCell.Row.Height;
            partnerUltraGrid.EdittingCell.EditorResolved.ValueChanged += new System.EventHandler(this.EditorResolved_ValueChanged);

            ResizeEdittingRow();

            autoSize = false;
        }

        /// <summary>
        /// Reports each change in the editor as CellValueChanged and writes back the possibly
        /// altered NewValue. selfM blocks re-entry, because assigning uc.Value below raises
        /// ValueChanged again.
        /// </summary>
        private void EditorResolved_ValueChanged(object sender, EventArgs e)
        {


            if (selfM) return;

            selfM = true;
            // For DropDown columns a change is reported only while the list is open; edits made
            // with the list closed are ignored here.
            if (partnerUltraGrid.EdittingCell.Column.Style == ColumnStyle.DropDown ){
                if (!partnerUltraGrid.EdittingCell.EditorResolved.IsDroppedDown) {
                    selfM = false;
                    return;
                } 
            }


            try
            {
                CellValueChangedEventArgs cve = new CellValueChangedEventArgs();
                UltraGridCell uc = partnerUltraGrid.EdittingCell;
                cve.Cell.ColumnName = uc.Column.Key;
                cve.Cell.RowIndex = uc.Row.Index;
                cve.Cell.Value = uc.Value.ToString();
                // NewValue starts as the editor's current text; CellValueChanged handlers may
                // replace it before it is stored in the cell.
                cve.NewValue = uc.Text;
                if (CellValueChanged != null) {
                    CellValueChanged(this, cve);
                }

                // DropDownList cells keep their value. For other styles the value is written back,
                // the caret position saved before the write is restored, and the row is resized to
                // the new text.
                if (uc.Column.Style != ColumnStyle.DropDownList)
                {
                    int sStart = uc.EditorResolved.SelectionStart;

                    

                    uc.Value = cve.NewValue;
                    uc.EditorResolved.SelectionStart = sStart;
                    ResizeEdittingRow();
                }

            }
            catch
            {
            }
            // Cleared after the try, so an exception inside it is swallowed and does not leave
            // later changes blocked.
            selfM = false;
        }

        /// <summary>
        /// Grows the editing row to fit its text, never below the height saved when editing began,
        /// and reports the resulting height through RowResizeAuto. Does nothing when no edit is
        /// tracked or the cell text is null.
        /// </summary>
        private void ResizeEdittingRow() {
            
            if (partnerUltraGrid.EdittingCell == null) return;

            string strT = partnerUltraGrid.EdittingCell.Text;
            if (strT == null)
            {
                return;
            }
            autoSize = true;

            
            partnerUltraGrid.EdittingCell.Row.PerformAutoSize();

            
            int height = rowOldHeight;
           
         

            // PerformAutoSize may shrink the row below the saved height, for example to 18 when 40
            // was saved; the height is then set back to 40.
            if (partnerUltraGrid.Rows[partnerUltraGrid.EdittingCell.Row.Index].Height  < height)
            {
                partnerUltraGrid.Rows[partnerUltraGrid.EdittingCell.Row.Index].Height = height;
            }
            autoSize = false;


            if (RowResizeAuto != null) {
                RowResizeEventArgs rr = new RowResizeEventArgs();
                rr.RowHeight = partnerUltraGrid.Rows[partnerUltraGrid.EdittingCell.Row.Index].Height;
                rr.RowIndex = partnerUltraGrid.EdittingCell.Row.Index;
                rr.ColumnName = partnerUltraGrid.EdittingCell.Column.Key;
                RowResizeAuto(this,rr);
            }
        }

        /// <summary>
        /// Any character typed into the grid starts editing through BeginEdit.
        /// </summary>
        private void partnerUltraGrid_InputChar(object sender, EventArgs e)
        {
           
            BeginEdit();
           
        }

        /// <summary>
        /// Passes the grid's preset count refresh on as this control's own PresetCountRefresh
        /// event.
        /// </summary>
        private void partnerUltraGrid_PresetCountRefresh(object sender, System.EventArgs e)
        {
            if (PresetCountRefresh != null) {
                PresetCountRefresh(this, new EventArgs());
            }
        }

        public event EventHandler PresetCountRefresh;

        /// <summary>
        /// Runs when a cell's drop-down list closes. It commits the grid's pending edit and, if
        /// CellEndEdit has handlers, writes the selected item's data value into the bound table and
        /// reports it. An empty string is used when the cell is null or no item is selected.
        /// cellDropDownOpen is cleared at the end.
        /// </summary>
        private void partnerUltraGrid_AfterCellListCloseUp(object sender, CellEventArgs e)
        {

            try
            {
                ((Infragistics.Win.UltraWinGrid.UltraGridBase)(partnerUltraGrid)).UpdateData();
            }
            catch
            {
            }
            if (CellEndEdit != null)
            {
                CellEditEventArgs ce2 = new CellEditEventArgs();
                ce2.Cell.ColumnName = e.Cell.Column.Key;
                ce2.Cell.RowIndex = e.Cell.Row.Index;
                if (e.Cell.Value == null)
                {
                    ce2.Cell.Value = "";
                }
                else {

                    if (e.Cell.Column.ValueList.SelectedItemIndex >= 0)
                    {
                        ce2.Cell.Value = e.Cell.Column.ValueList.GetValue(e.Cell.Column.ValueList.SelectedItemIndex).ToString();
                    }
                    else
                    {
                        ce2.Cell.Value = "";
                    }
                }
                // The table row is addressed by the grid row index, so this relies on grid rows
                // and table rows being in the same order.
                table.Rows[ce2.Cell.RowIndex][ce2.Cell.ColumnName] = ce2.Cell.Value;
                CellEndEdit(this, ce2);
            }
            cellDropDownOpen = false;
        }



        /// <summary>
        /// Raises PresetDelete first, then clears the cells in DoCells through CellUpdateMethod,
        /// clearing the PresetNo cell after all the others.
        /// </summary>
        private void partnerUltraGrid_PresetDelete(object sender, System.EventArgs e)
        {

            if (PresetDelete != null)
            {
                PresetDelete(sender, e);
            }

            UltraGridCell presetCell = null;
            foreach (UltraGridCell cell in partnerUltraGrid.DoCells)
            {
                if (cell.Column.Key == "PresetNo") {
                    presetCell = cell;
                    continue;
                } 
                CellUpdateMethod(cell.Column.Key, cell.Row.Index, "");
            }

            if (presetCell != null) {
                CellUpdateMethod(presetCell.Column.Key, presetCell.Row.Index, "");
            }
            // Commits the grid's pending changes; a failure here is ignored.
            try
            {
                ((Infragistics.Win.UltraWinGrid.UltraGridBase)(partnerUltraGrid)).UpdateData();
            }
            catch { }

        }

        /// <summary>
        /// Writes each non-PresetNo cell in DoCells back through CellUpdateMethod and commits the
        /// grid. Only then does it raise PresetPaste, so handlers run after the values are written.
        /// </summary>
        private void partnerUltraGrid_PresetPaste(object sender, System.EventArgs e)
        {
            UltraGridCell presetCell = null;
            foreach (UltraGridCell cell in partnerUltraGrid.DoCells)
            {
                if (cell.Column.Key == "PresetNo")
                {
                    presetCell = cell;
                    continue;
                }
               
                // A null cell Value is written as an empty string.
                CellUpdateMethod(cell.Column.Key, cell.Row.Index, cell.Value == null ? "" : cell.Value.ToString());
            }

            try
            {
                ((Infragistics.Win.UltraWinGrid.UltraGridBase)(partnerUltraGrid)).UpdateData();
            }
            catch { }
           
            

                if (PresetPaste != null)
                {
                    PresetPaste(sender, e);
                }

            

        }

        /// <summary>
        /// Only passes the copy request on to PresetCopy handlers.
        /// </summary>
        private void partnerUltraGrid_PresetCopy(object sender, System.EventArgs e)
        {
            
            if (PresetCopy != null)
            {
                PresetCopy(sender, e);
            }

        }

        /// <summary>
        /// Returns null instead of throwing for any index outside the rows or band-0 columns; for
        /// example, (0, 5) with five columns gives null.
        /// </summary>
        public UltraGridCell GetCell(int rowIndex, int columnIndex)
        {
            if (rowIndex < 0 || columnIndex < 0)
            {
                return null;
            }
            if (rowIndex >= partnerUltraGrid.Rows.Count)
            {
                return null;
            }
            if (columnIndex >= partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count)
            {
                return null;
            }

            return partnerUltraGrid.Rows[rowIndex].Cells[columnIndex];
        }

        /// <summary>
        /// Finds the column by key through GetColumn; an unknown key or an out-of-range row gives
        /// null.
        /// </summary>
        public UltraGridCell GetCell(int rowIndex, string columnName)
        {

            if (rowIndex < 0)
            {
                return null;
            }
            if (rowIndex >= partnerUltraGrid.Rows.Count)
            {
                return null;
            }

            UltraGridColumn uc_col = GetColumn(columnName);


            if (uc_col == null)
            {
                return null;
            }

            return partnerUltraGrid.Rows[rowIndex].Cells[uc_col.Index];

        }

        /// <summary>
        /// Searches band-0 columns one by one for an exact key match; the first match wins and no
        /// match returns null.
        /// </summary>
        public UltraGridColumn GetColumn(string columnName)
        {
            foreach (UltraGridColumn uc_col in partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (uc_col.Key == columnName)
                {
                    return uc_col;
                }
            }
            return null;
            
        }

        /// <summary>
        /// Checks the index against band 0 and returns null outside 0 to Count-1.
        /// </summary>
        public UltraGridColumn GetColumn(int columnIndex)
        {
            if (columnIndex < 0 ||  columnIndex >= partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count)
            {

                return null;
            }
            return partnerUltraGrid.DisplayLayout.Bands[0].Columns[columnIndex];
        }

        public int GetColumnsCount()
        {
            return partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count;
        }



        /// <summary>
        /// Returns the cell tracked between entering and leaving edit mode, or null when no edit is
        /// tracked.
        /// </summary>
        public UltraGridCell GetEdittingCell() {
            return partnerUltraGrid.EdittingCell;
        }

        public RowsCollection GetRows()
        {
            return partnerUltraGrid.Rows;
        }

        /// <summary>
        /// Hides or shows every band-0 column whose key matches, then refreshes the horizontal
        /// scroll bar because the total width changed.
        /// </summary>
        public void SetColumnVisible(string columnName, bool visible)
        {
            foreach (UltraGridColumn uc in partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (uc.Key == columnName) {
                    uc.Hidden = !visible;
                }
            }
            ResetHScrollBar();
        }

        /// <summary>
        /// Shrinks the selected columns to 1 pixel rather than hiding them. MinWidth is lowered to
        /// 1 on all columns first so the width can go that low. RestoreColumn treats any width
        /// under 8 as collapsed.
        /// </summary>
        public void HideColumn()
        {
            List<string> k = GetSelectedColumnKeys();
            foreach(UltraGridColumn uc in partnerUltraGrid.DisplayLayout.Bands[0].Columns){
                uc.MinWidth = 1;
                if (k.Contains(uc.Key)) {
                    uc.Width = 1;
                }
            }
            ResetHScrollBar();
        }

        public void SetColumnWidthMin() {
            foreach (UltraGridColumn uc in partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                uc.MinWidth = 1;
            }
            ResetHScrollBar();
        }

        /// <summary>
        /// Widens to 150 every column narrower than 8 pixels, which includes those collapsed to 1
        /// by HideColumn.
        /// </summary>
        public void RestoreColumn()
        {
            foreach (UltraGridColumn uc in partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (uc.Width < 8) {
                    uc.Width = 150;
                }
            }
            ResetHScrollBar();
        }

        /// <summary>
        /// Ends any drag gesture by resetting the tick counter and the hover and drag flags. The
        /// grid's drag state is cleared only when the release point lies inside this control.
        /// </summary>
        private void partnerUltraGrid_MouseUp(object sender, MouseEventArgs e)
        {
            dragTick = 0;
            bedrag = false;

            drag = false;

            if (e.X >= 0 && e.Y >= 0 && e.X < this.Width && e.Y < this.Height) {
                partnerUltraGrid.IsDrag =false;
            }
           
        }

        /// <summary>
        /// Turning drag mode off also clears the grid's drag state and restores the arrow cursor;
        /// turning it on changes only the flag.
        /// </summary>
        public bool Drag {

            get { return drag; }
            set {
                drag = value;
                if (!drag) {
                    partnerUltraGrid.IsDrag = false;
                    this.Cursor = Cursors.Arrow;
                }
            } 
        
        }


        /// <summary>
        /// Records each column's width by key on every mouse-down, replacing the earlier record.
        /// </summary>
        private void partnerUltraGrid_MouseDown(object sender, MouseEventArgs e)
        {
            columnW.Clear();
            foreach (UltraGridColumn uc in partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                columnW[uc.Key] = uc.Width;
            }
        }

        /// <summary>
        /// Starts a row drag when tdrag_Tick has switched drag mode on and the selection covers
        /// whole rows. The drag cursor is built once from the PartnerRes.Rows resource and kept in
        /// rowsCursor.
        /// </summary>
        private void partnerUltraGrid_HandMouseDown(object sender, MouseEventArgs e)
        {
            if (!isEnableDragRow) return;
            if (!drag)
            {
                partnerUltraGrid.IsDrag = false;
            }

            if (GetSelectedFullRowsCount() > 0) {
                if (drag)
                {
                    partnerUltraGrid.IsDrag = true;
                    bedrag = false;
                    if (rowsCursor == null)
                    {
                        rowsCursor = new Cursor(new System.IO.MemoryStream(PartnerRes.Rows));
                    }
                    DragRows();

                }
            }

        }

        /// <summary>
        /// Counts fully selected rows. Selected rows count directly, and selecting every column
        /// means every row. A cell selection counts only when each row is either fully selected or
        /// untouched. For example, with 4 columns, 8 cells filling rows 2 and 5 give 2, while 8
        /// cells spread over three rows give 0.
        /// </summary>
        private int GetSelectedFullRowsCount()
        {
            // getRC counts calls and wraps to 0 when it reaches int.MaxValue, so the increment
            // never overflows.
            getRC++;
            if (getRC >= int.MaxValue)
            {
                getRC = 0;
            }

            if (partnerUltraGrid.Selected.Rows.Count > 0)
            {
                return partnerUltraGrid.Selected.Rows.Count;
            }
            else
            {
                if (partnerUltraGrid.Selected.Columns.Count > 0)
                {
                    if (partnerUltraGrid.Selected.Columns.Count == partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count)
                    {
                        return partnerUltraGrid.Rows.Count;
                    }
                }

                if (partnerUltraGrid.Selected.Cells.Count > 0)
                {
                    // Quick rejection: whole rows need a multiple of the column count, so 7 cells
                    // with 4 columns give 0 at once.
                    if (partnerUltraGrid.Selected.Cells.Count % partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count != 0) return 0;
                    List<int> drrg = new List<int>();
                    int colCount = partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count;
                    foreach (Infragistics.Win.UltraWinGrid.UltraGridRow gr in partnerUltraGrid.Rows)
                    {
                        bool hasCell = false;
                        bool hasMCell = false;
                        for (int i = 0; i < colCount; i++)
                        {
                            Infragistics.Win.UltraWinGrid.UltraGridCell uc = gr.Cells[i] as Infragistics.Win.UltraWinGrid.UltraGridCell;
                            if (!uc.Selected)
                            {
                                hasCell = true;
                            }
                            else
                            {
                                hasMCell = true;
                            }
                            // Once a row has both a selected and an unselected cell it is partial,
                            // and the result for the whole selection is 0.
                            if (hasMCell && hasCell)
                            {
                                break;
                            }
                        }
                        if (hasMCell && hasCell)
                        {
                            return 0;
                        }
                        if (hasMCell)
                        {
                            drrg.Add(gr.Index);
                        }
                    }
                    return drrg.Count;
                }
                else return 0;
            }
        }

        /// <summary>
        /// Real movement restarts the hover counter and marks the pointer as over the grid;
        /// repeated events at the same point are ignored.
        /// </summary>
        private void partnerUltraGrid_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.X == oldx && e.Y == oldy) {
                return;
            }
                oldx = e.X;
                oldy = e.Y;
            dragTick = 0; 
            bedrag = true;
        }


        /// <summary>
        /// Leaving the grid stops tdrag_Tick from counting toward drag mode.
        /// </summary>
        private void partnerUltraGrid_MouseLeave(object sender, EventArgs e)
        {
            bedrag = false;
        }
        /// <summary>
        /// Builds the drag payload as DragDropId followed by a tab and an index for each row
        /// involved, so rows 2 and 5 add "\t2\t5". It then starts a move drag-and-drop. Rows come
        /// from the selected rows, from all rows when every column is selected, or from rows whose
        /// cells are all selected. Drag mode is switched off at the end whether or not a drag ran.
        /// </summary>
        public void DragRows()
        {
            if (partnerUltraGrid.IsDrag)
            {
                string strRows = DragDropId;
                if (partnerUltraGrid.Selected.Rows.Count > 0){

                    StringBuilder sbrow = new StringBuilder();
                    foreach (Infragistics.Win.UltraWinGrid.UltraGridRow rc in partnerUltraGrid.Selected.Rows)
                    {
                        sbrow.Append("\t" + rc.Index.ToString());
                    }
                    strRows += sbrow.ToString(); 

                } 
                else if (partnerUltraGrid.Selected.Columns.Count > 0)
                {
                    if (partnerUltraGrid.Selected.Columns.Count == partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count)
                    {
                        StringBuilder sbrow = new StringBuilder();
                        foreach (Infragistics.Win.UltraWinGrid.UltraGridRow gr in partnerUltraGrid.Rows)
                        {
                            sbrow.Append("\t" + gr.Index.ToString());
                        
                        }
                        strRows += sbrow.ToString(); 
                    }
                   

                }
                else
                {
                    if (partnerUltraGrid.Selected.Cells.Count > 0)
                    {
                        List<int> drrg = new List<int>();
                        int colCount = partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count;
                        foreach (Infragistics.Win.UltraWinGrid.UltraGridRow gr in partnerUltraGrid.Rows)
                        {
                            bool hasCell = false;
                            bool hasMCell = false;
                            for (int i = 0; i < colCount; i++)
                            {
                                Infragistics.Win.UltraWinGrid.UltraGridCell uc = gr.Cells[i] as Infragistics.Win.UltraWinGrid.UltraGridCell;
                                if (!uc.Selected)
                                {
                                    hasCell = true;
                                }
                                else
                                {
                                    hasMCell = true;
                                }
                                if (hasMCell && hasCell)
                                {
                                    break;
                                }
                            }
                            // Only rows with every cell selected go into the payload; partly
                            // selected rows are skipped.
                            if (hasMCell && !hasCell)
                            {
                                drrg.Add(gr.Index);
                            }
                        }

                        StringBuilder sbrow = new StringBuilder();
                        foreach ( int ii in drrg)
                        {
                            sbrow.Append("\t" + ii.ToString());
                        }
                        strRows += sbrow.ToString();
                    }
                }
                this.Cursor = Cursors.Arrow;
                partnerUltraGrid.AllowDrop = true;
                DoDragDrop(strRows, DragDropEffects.Move);
            }

            Drag = false;
            bedrag = false;
        }



        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
        }


        public void InitGridSize() {
            InitColumnWidth();
        }


        /// <summary>
        /// Static, so one setting is shared by every PartnerGrid; tdrag_Tick reads it when the
        /// pointer is not hovering.
        /// </summary>
        public static bool IsEnableTick
        {
            get { return PartnerGrid.isEnableTick; }
            set { PartnerGrid.isEnableTick = value; }
        }

        /// <summary>
        /// When false, tdrag_Tick and the hand mouse-down handler return at once, so rows cannot be
        /// dragged.
        /// </summary>
        public bool IsEnableDragRow
        {
            get { return isEnableDragRow; }
            set { isEnableDragRow = value; }
        }


        /// <summary>
        /// Timer step that arms drag mode. While bedrag is set, each tick raises dragTick, which
        /// counts ticks since the last movement. From the fifth tick, drag turns on with a hand
        /// cursor if: the cursor is the default, at least one full row is selected, preset groups
        /// are shown and exist, and neither Shift nor Ctrl is held. Any exception resets to the
        /// arrow state.
        /// </summary>
        private void tdrag_Tick(object sender, EventArgs e)
        {
            try
            {

                if (!isEnableDragRow) return;
                if (partnerUltraGrid.IsDrag)
                {

                    return;
                }

                if (bedrag)
                {

                    dragTick++;
                    // Wraps the counter back to 5 rather than 0, so a long hover stays past the
                    // threshold without overflowing.
                    if (dragTick > 10000)
                    {
                        dragTick = 5;
                    }
                    if (dragTick >= 5)
                    {

                        if (!drag)
                        {
                            // Under Mono a control's default cursor is not Cursors.Arrow.
                            if (partnerUltraGrid.Cursor == Cursors.Arrow || partnerUltraGrid.Cursor == Cursors.Default)
                            {
                                if (this.fullRowSelect > 0)
                                {

                                    if (MainUISetting.isShowPresetGroup && DataCenter.GetData().GetCurrentPartnerData().presetGroupManager.groups.Count > 0) {

                                        if (Control.ModifierKeys != Keys.Shift && Control.ModifierKeys != Keys.Control)
                                        {
                                            drag = true;
                                            this.Cursor = Cursors.Hand;
                                            bArror = false;
                                        }
                                    }

                                }

                            }
                        }
                    }
                    else
                    {
                        drag = false;
                        // bArror records that the arrow is already set, so the cursor is assigned
                        // only once per change of state.
                        if (!bArror)
                        {
                            this.Cursor = Cursors.Arrow;
                            bArror = true;
                        }
                    }
                }
                else
                {
                    // With the pointer not moving over the grid, the arrow is restored only when
                    // the static IsEnableTick is set.
                    if (isEnableTick &&!bArror)
                    {
                        dragTick = 0;
                        drag = false;
                        this.Cursor = Cursors.Arrow;
                        bArror = true;
                    }

                }
            }
            catch {
                dragTick = 0;
                drag = false;
                this.Cursor = Cursors.Arrow;
                bArror = true;
            }

        }






    }

}
