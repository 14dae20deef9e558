/*
 * Selection, scroll, cell-value, colour and drop-down helpers for this control's grid,
 * partnerUltraGrid, all working on columns of band 0. Rows can be addressed by grid index or by a
 * row flag, which Preset.GetRowIndexFromRowFlag resolves against the control's table.
 * SetSelectedCellValue writes one value into the selected columns, then the selected rows, then
 * the selected cells, in that order. Each write is filtered by IsCellEnableSetValue and done
 * through SetCellValue, and UpdateData refreshes the headers afterwards. SetCellBackColor lazily
 * builds three shared Appearance objects on its first call and reuses them for every later call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using System.ComponentModel;
using System.Linq;
using Appearance = Infragistics.Win.Appearance;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace neoXPartner
{
    public partial class PartnerGrid : System.Windows.Forms.UserControl, IUIAppColorSet
    {
        /// <summary>
        /// Clears the whole selection, then selects column headers by key, rows by row flag, and
        /// lone cells by (row flag, column key). activeRowIndex is applied at most once, just
        /// before the first item that is actually selected, and is then reset to -1; if nothing
        /// valid is found, the active row is left alone.
        /// </summary>
        public void SetSelectRowColumnCells_RowFlag(List<long> rFlags, List<string> cols, List<Tuple<long, string>> cells, int activeRowIndex = -1)
        {
            //clear all cells ,rows, and columns
            partnerUltraGrid.Selected.Cells.Clear();
            partnerUltraGrid.Selected.Rows.Clear();
            partnerUltraGrid.Selected.Columns.Clear();


            // Used as a set: duplicate flags collapse, so each row is selected once, and the cell
            // pass below looks flags up in it.
            Dictionary<long, int> rdic = new Dictionary<long, int>();
            rFlags.ForEach(row => { rdic[row] = 1; });

            //select Columns
            cols.ForEach(col =>
            {
                // The name is checked against the data table's columns but selected among band 0's
                // columns, so both must use the same key.
                if (table.Columns.Contains(col))
                {
                    if (activeRowIndex >= 0)
                    {
                        partnerUltraGrid.ActiveRow = partnerUltraGrid.Rows[activeRowIndex];
                        activeRowIndex = -1;
                    }

                    partnerUltraGrid.DisplayLayout.Bands[0].Columns[col].Header.Selected = true;
                }
            });

            //select Rows
            foreach (var s in rdic)
            {
                // Flags that resolve to a negative index or an index past the last grid row are
                // skipped without error.
                var idx = Preset.GetRowIndexFromRowFlag(s.Key, table);
                if (idx >= 0 && idx < partnerUltraGrid.Rows.Count)
                {
                    if (activeRowIndex >= 0)
                    {
                        partnerUltraGrid.ActiveRow = partnerUltraGrid.Rows[activeRowIndex];
                        activeRowIndex = -1;
                    }

                    partnerUltraGrid.Rows[Preset.GetRowIndexFromRowFlag(s.Key, table)].Selected = true;
                }
            }


            //select Cells

            var cellsL = new List<UltraGridCell>();
            cells.ForEach(c =>
            {
                // Cells already covered by a selected row or column are skipped. Example: rFlags
                // {5}, cols {"Name"}, cells {(5,"Age"), (7,"Name"), (7,"Age")} collects only
                // (7,"Age").
                if (!rdic.ContainsKey(c.Item1) && !cols.Contains(c.Item2))
                {
                    var cellIdx = Preset.GetRowIndexFromRowFlag(c.Item1, table);
                    if (cellIdx < 0 || cellIdx >= partnerUltraGrid.Rows.Count)
                        return;

                    if (activeRowIndex >= 0)
                    {
                        partnerUltraGrid.ActiveRow = partnerUltraGrid.Rows[activeRowIndex];
                        activeRowIndex = -1;
                    }

                    var cell = partnerUltraGrid.Rows[cellIdx].Cells[c.Item2];
                    cellsL.Add(cell);
                }
            });

            // The cells are added in one call; if no cell qualified, an empty array is passed.
            partnerUltraGrid.Selected.Cells.AddRange(cellsL.ToArray());
        }

        /// <summary>
        /// Reports the index of the first visible row as y and the horizontal scroll position as x.
        /// Both stay 0 when there is no first visible row, such as in an empty grid. The result is
        /// meant to be fed back to SetScrollPosition.
        /// </summary>
        public void GetScrollPosition(out int x, out int y)
        {
            x = 0; y = 0;
            if (partnerUltraGrid.ActiveRowScrollRegion.FirstRow != null)
            {
                y = partnerUltraGrid.ActiveRowScrollRegion.FirstRow.Index;
                x = partnerUltraGrid.ActiveColScrollRegion.Position;
            }
        }

        /// <summary>
        /// The horizontal position is always restored, and the vertical one only when rows exist.
        /// If y is past the end, for example a saved y of 50 with 30 rows now, row 29 becomes the
        /// active row instead of the first visible row.
        /// </summary>
        public void SetScrollPosition(int x, int y)
        {
            partnerUltraGrid.ActiveColScrollRegion.Position = x;

            if (partnerUltraGrid.Rows.Count > 0)
            {
                if (y >= partnerUltraGrid.Rows.Count)
                    partnerUltraGrid.ActiveRow = partnerUltraGrid.Rows[partnerUltraGrid.Rows.Count - 1];
                else
                    partnerUltraGrid.ActiveRowScrollRegion.FirstRow = partnerUltraGrid.Rows[y];
            }
        }

        /// <summary>
        /// Returns true only when the matching column's CellMultiLine actually changed. It returns
        /// false when band 0 has no columns, when the key is not found, or when the column is
        /// already in the requested state. Only the first column with that key is handled.
        /// </summary>
        public bool SetColumnMultiline(string columnName, bool multiline)
        {
            if (partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count <= 0)
                return false;

            bool isModified = false;
            foreach (UltraGridColumn col in partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (col.Key == columnName)
                {
                    if (multiline)
                    {
                        if (col.CellMultiLine != DefaultableBoolean.True)
                        {
                            isModified = true;
                            col.CellMultiLine = DefaultableBoolean.True;
                        }
                    }
                    else
                    {
                        if (col.CellMultiLine != DefaultableBoolean.False)
                        {
                            isModified = true;
                            col.CellMultiLine = DefaultableBoolean.False;
                        }
                    }

                    return isModified;
                }
            }

            return isModified;
        }

        /// <summary>
        /// Changes only the column-chooser caption and leaves the header caption alone; an unknown
        /// key is a silent no-op.
        /// </summary>
        public void RenameColumn(string columnName, string newCaption)
        {
            foreach (UltraGridColumn col in partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (col.Key == columnName)
                {
                    col.ColumnChooserCaption = newCaption;
                    return;
                }
            }
        }

        /// <summary>
        /// The result means "the value changed": the old value's string form is compared with the
        /// new string before writing. An out-of-range row, or any exception from the read or the
        /// write, such as an unknown column key, returns false.
        /// </summary>
        public bool SetCellValue(string columnName, int rowIndex, string value)
        {
            if (rowIndex < 0 || rowIndex >= partnerUltraGrid.Rows.Count)
                return false;


            bool isModified = false;
            try
            {
                isModified = partnerUltraGrid.Rows[rowIndex].Cells[columnName].Value.ToString() != value;
                partnerUltraGrid.Rows[rowIndex].Cells[columnName].Value = value;
            }
            catch
            {
                return false;
            }

            return isModified;
        }

        /// <summary>
        /// For DropDown and DropDownList columns, maps display text to its data value and writes
        /// that value. Example: an item with DataValue "01" and DisplayText "Tokyo" turns "Tokyo"
        /// into "01", which is written and passed back through value. Text matching no item is
        /// written unchanged. Other column styles leave both the cell and value untouched. The
        /// method returns true in every case, and SetCellValue's result is discarded.
        /// </summary>
        public bool SetDropListCellValue(string columnName, int rowIndex, ref string value)
        {
            foreach (UltraGridColumn col in partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (col.Key == columnName)
                {
                    if (col.Style != ColumnStyle.DropDownList && col.Style != ColumnStyle.DropDown)
                    {
                        return true;
                    }

                    string changedValue = value;
                    for (int j = 0; j < col.ValueList.ItemCount; j++)
                    {
                        if (col.ValueList.GetText(j) == changedValue)
                        {
                            changedValue = col.ValueList.GetValue(j).ToString();
                            value = changedValue;
                            break;
                        }
                    }

                    SetCellValue(columnName, rowIndex, changedValue);
                }
            }

            return true;
        }

        /// <summary>
        /// UpdateData()
        /// </summary>
        public void UpdateData()
        {
            try
            {
                // Commits pending edits, then copies each data-table column caption onto the
                // band-0 header at the same index, which assumes both keep their columns in the
                // same order. Any exception is swallowed, leaving the remaining captions
                // unchanged.
                partnerUltraGrid.UpdateData();

                for (int i = 0; i < table.Columns.Count; i++)
                {
                    partnerUltraGrid.DisplayLayout.Bands[0].Columns[i].Header.Caption = table.Columns[i].Caption;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// This and the clipboard and delete methods below only forward to the members of the same
        /// name on partnerUltraGrid.
        /// </summary>
        public void CopyData()
        {
 			partnerUltraGrid.CopyData();
        }

        public void CutData()
        {
            partnerUltraGrid.CutData();
        }

        

        /// <summary>
        /// Exposes a flag stored on partnerUltraGrid itself rather than on this control.
        /// </summary>
        public bool IsPastedEx{
            get { return partnerUltraGrid.isPastedEx; }
            set { partnerUltraGrid.isPastedEx = value; }
        }

        public void DataPaste()
        {
 			partnerUltraGrid.DataPaste();
        }

        public void PasteData()
        {
            partnerUltraGrid.PasteData();
        }

        public void DataDelete()
        {
 			partnerUltraGrid.DataDelete();
        }

        public void DeleteData()
        {
            partnerUltraGrid.DeleteData();
        }

        public void SetCellBackColor(string columnName, int rowIndex, Color color)
        {
            // Forwards with display set to false.
            SetCellBackColor(columnName, rowIndex, color, false);
        }

        public void SetCellBackColor(int columnIndex, int rowIndex, Color color)
        {
            // Resolves the index to the band-0 column key; an out-of-range index throws from the
            // column collection.
            string columnName = partnerUltraGrid.DisplayLayout.Bands[0].Columns[columnIndex].Key;
            SetCellBackColor(columnName, rowIndex, color, false);
        }

        /// <summary>
        /// Rows out of range are ignored. Color.Pink maps to the shared error appearance, whose
        /// BackColor is errorCellColor and not necessarily pink. The empty-cell colour and
        /// WhiteSmoke also map to shared appearances. Any other colour gets a fresh per-cell
        /// Appearance. System.Drawing.Color equality also compares the name, so an ARGB-built pink
        /// does not match Color.Pink and takes the fallback branch.
        /// </summary>
        public void SetCellBackColor(string columnName, int rowIndex, Color color, bool display)
        {
            if (rowIndex < 0 || rowIndex >= partnerUltraGrid.Rows.Count)
                return;

            // All three shared appearances are cloned from the first cell this runs on. The white
            // one captures GetEmptyCellBackColor() at that moment, so later changes to that colour
            // do not reach it.
            if (pinkAppearence == null)
            {
                pinkAppearence = partnerUltraGrid.Rows[rowIndex].Cells[columnName].Appearance.Clone() as Appearance;
                whiteAppearence = pinkAppearence.Clone() as Appearance;
                whiteSmokeAppearence = pinkAppearence.Clone() as Appearance;
                pinkAppearence.BackColor = errorCellColor;
                whiteAppearence.BackColor = GetEmptyCellBackColor();
                whiteSmokeAppearence.BackColor = Color.WhiteSmoke;
            }

            if (color == Color.Pink)
            {
                // The object is shared, so editing this cell's Appearance would recolour every
                // cell given the error appearance.
                partnerUltraGrid.Rows[rowIndex].Cells[columnName].Appearance = pinkAppearence;
            }
            else if (color == GetEmptyCellBackColor())
            {
                partnerUltraGrid.Rows[rowIndex].Cells[columnName].Appearance = whiteAppearence;
            }
            else if (color == Color.WhiteSmoke)
            {
                partnerUltraGrid.Rows[rowIndex].Cells[columnName].Appearance = whiteSmokeAppearence;
            }
            else
            {
                partnerUltraGrid.Rows[rowIndex].Cells[columnName].Appearance = new Appearance();
                partnerUltraGrid.Rows[rowIndex].Cells[columnName].Appearance.BackColor = color;
            }
        }

        /// <summary>
        /// Falls back to the empty-cell colour for an out-of-range row, an unknown column, or a
        /// null appearance; otherwise it reports the appearance's BackColor.
        /// </summary>
        public Color GetCellColor(string columnName, int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= partnerUltraGrid.Rows.Count)
                return GetEmptyCellBackColor();
            else if (!ContainsColumn(columnName))
                return GetEmptyCellBackColor();
            else if (partnerUltraGrid.Rows[rowIndex].Cells[columnName].Appearance == null)
                return GetEmptyCellBackColor();
            else
                return partnerUltraGrid.Rows[rowIndex].Cells[columnName].Appearance.BackColor;
        }

        /// <summary>
        /// True when the cell's BackColor equals errorCellColor, which SetCellBackColor assigns for
        /// Color.Pink. Rows past the end report false.
        /// </summary>
        public bool IsCellError(string columnName, int rowIndex)
        {
            if (rowIndex >= partnerUltraGrid.Rows.Count)
                return false;

            return partnerUltraGrid.Rows[rowIndex].Cells[columnName].Appearance.BackColor == errorCellColor;
        }

        /// <summary>
        /// Same as GetCellValue but without the try/catch, so lookup and ToString exceptions reach
        /// the caller.
        /// </summary>
        private string GetCellValueEx(string columnName, int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= partnerUltraGrid.Rows.Count)
                return "";
            else
                return partnerUltraGrid.Rows[rowIndex].Cells[columnName].Value.ToString();
        }


        /// <summary>
        /// Returns "" both for an out-of-range row and for any exception, so callers cannot tell an
        /// empty cell from a failed lookup.
        /// </summary>
        public string GetCellValue(string columnName, int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= partnerUltraGrid.Rows.Count)
                return "";

            try
            {
                return partnerUltraGrid.Rows[rowIndex].Cells[columnName].Value.ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Candidates start as every band-0 column key and every row index. Each pass removes what
        /// it wrote, so no cell is written twice. Example: with column B, row 2 and cell (2,C)
        /// selected, B is written in every row, row 2 is written in all columns except B, and (2,C)
        /// is then skipped because row 2 is gone. UpdateData runs and PresetPaste is raised even if
        /// nothing was written.
        /// </summary>
        public void SetSelectedCellValue(string value, bool ignorePresetNoEmpty = false)
        {
            List<string> cols = new List<string>();
            List<int> rows = new List<int>();

            foreach (UltraGridColumn pgc in partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                cols.Add(pgc.Key);
            }

            for (int i = 0; i < partnerUltraGrid.DisplayLayout.Rows.Count; i++)
            {
                rows.Add(i);
            }

            if (ignorePresetNoEmpty)
            {
                // Walks backwards so that RemoveAt does not shift the positions still to be
                // visited. Rows whose PresetNo is null or empty are dropped from every pass.
                for (int i = rows.Count - 1; i >= 0; i--)
                {
                    var row = partnerUltraGrid.DisplayLayout.Rows[rows[i]];
                    if (row.Cells["PresetNo"].Value == null || row.Cells["PresetNo"].Value.ToString() == "")
                    {
                        rows.RemoveAt(i);
                    }
                }
            }

            if (partnerUltraGrid.Selected.Columns.Count > 0)
            {
                for (int i = 0; i < partnerUltraGrid.Selected.Columns.Count; i++)
                {
                    for (int j = 0; j < rows.Count; j++)
                    {
                        if (IsCellEnableSetValue(partnerUltraGrid.Selected.Columns[i].Column.Key, rows[j]))
                        {
                            SetCellValue(partnerUltraGrid.Selected.Columns[i].Column.Key, rows[j], value);
                        }
                    }

                    // Dropping the key keeps the row and cell passes from writing this column
                    // again.
                    cols.Remove(partnerUltraGrid.Selected.Columns[i].Column.Key);
                }
            }

            if (partnerUltraGrid.Selected.Rows.Count > 0)
            {
                for (int i = 0; i < partnerUltraGrid.Selected.Rows.Count; i++)
                {
                    // Selected rows that were filtered out by PresetNo are skipped entirely.
                    if (!rows.Contains(partnerUltraGrid.Selected.Rows[i].Index))
                        continue;

                    for (int j = 0; j < cols.Count; j++)
                    {
                        if (IsCellEnableSetValue(cols[j], partnerUltraGrid.Selected.Rows[i].Index))
                        {
                            SetCellValue(cols[j], partnerUltraGrid.Selected.Rows[i].Index, value);
                        }
                    }

                    // Removing the index makes the cell pass skip any selected cell in this row.
                    rows.Remove(partnerUltraGrid.Selected.Rows[i].Index);
                }
            }

            if (partnerUltraGrid.Selected.Cells.Count > 0)
            {
                for (int i = 0; i < partnerUltraGrid.Selected.Cells.Count; i++)
                {
                    UltraGridCell cell = partnerUltraGrid.Selected.Cells[i];
                    // A cell is written only if both its row and its column are still candidates
                    // after the two earlier passes.
                    if (!rows.Contains(cell.Row.Index))
                    {
                        continue;
                    }

                    if (!cols.Contains(cell.Column.Key))
                    {
                        continue;
                    }

                    if (IsCellEnableSetValue(cell.Column.Key, cell.Row.Index))
                    {
                        SetCellValue(cell.Column.Key, cell.Row.Index, value);
                    }
                }
            }

            UpdateData();

            if (PresetPaste != null)
            {
                PresetPaste(this, new EventArgs());
            }
        }

        /// <summary>
        /// Blocks writes when the whole grid is read-only, the column is read-only, the column is a
        /// checkbox column, or the cell's Activation is Disabled. Other activations such as NoEdit
        /// still allow writes. An unknown key skips the column checks, and an out-of-range row
        /// skips the cell check.
        /// </summary>
        private bool IsCellEnableSetValue(string key, int i)
        {
            if (partnerUltraGrid.ReadOnly)
                return false;

            if (ContainsColumn(key))
            {
                if (partnerUltraGrid.DisplayLayout.Bands[0].Columns[key].IsReadOnly)
                    return false;

                if (partnerUltraGrid.DisplayLayout.Bands[0].Columns[key].Style == ColumnStyle.CheckBox)
                    return false;
            }

            if (i >= 0 && i < partnerUltraGrid.DisplayLayout.Rows.Count)
            {
                if (partnerUltraGrid.DisplayLayout.Rows[i].Cells[key].Activation == Activation.Disabled)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// With any column selected, returns one entry per grid row, ignoring which columns are
        /// selected. Otherwise it returns the selected cells, then one entry per selected row, then
        /// the current cell. For rows, it takes Cells[1] when a Preset_Row_Flag column exists and
        /// Cells[0] otherwise. Null values become "". Duplicates between the cell and row entries
        /// are not removed.
        /// </summary>
        public List<PartnerGridCell> GetSelectedRowCells()
        {
            List<PartnerGridCell> selectedCells = new List<PartnerGridCell>();

            bool containsTopLeftColumn = ContainsColumn("Preset_Row_Flag");

            if (partnerUltraGrid.Selected.Columns.Count > 0)
            {
                foreach (UltraGridRow row in partnerUltraGrid.Rows)
                {
                    UltraGridCell cell = containsTopLeftColumn ? row.Cells[1] : row.Cells[0];
                    PartnerGridCell pc = new PartnerGridCell();
                    pc.RowIndex = cell.Row.Index;
                    pc.ColumnName = cell.Column.Key;
                    if (cell.Value == null)
                    {
                        pc.Value = "";
                    }
                    else
                    {
                        pc.Value = cell.Value.ToString();
                    }
                    selectedCells.Add(pc);
                }
            }
            else
            {
                foreach (UltraGridCell cell in partnerUltraGrid.Selected.Cells)
                {
                    PartnerGridCell pc = new PartnerGridCell();
                    pc.RowIndex = cell.Row.Index;
                    pc.ColumnName = cell.Column.Key;
                    if (cell.Value == null)
                    {
                        pc.Value = "";
                    }
                    else
                    {
                        pc.Value = cell.Value.ToString();
                    }
                    selectedCells.Add(pc);
                }

                foreach (UltraGridRow row in partnerUltraGrid.Selected.Rows)
                {
                    UltraGridCell cell = containsTopLeftColumn ? row.Cells[1] : row.Cells[0];
                    PartnerGridCell pc = new PartnerGridCell();
                    pc.RowIndex = cell.Row.Index;
                    pc.ColumnName = cell.Column.Key;
                    if (cell.Value == null)
                    {
                        pc.Value = "";
                    }
                    else
                    {
                        pc.Value = cell.Value.ToString();
                    }
                    selectedCells.Add(pc);
                }

                // The cell from GetCurrentCell is appended only when no entry already has its row
                // index and column key; its Value is left unset.
                UltraGridCell currentCell = GetCurrentCell();
                if (currentCell != null)
                {
                    PartnerGridCell pc = new PartnerGridCell();
                    pc.RowIndex = currentCell.Row.Index;
                    pc.ColumnName = currentCell.Column.Key;
                    bool contains = false;
                    foreach (PartnerGridCell pcc in selectedCells)
                    {
                        if (pcc.RowIndex == pc.RowIndex && pcc.ColumnName == pc.ColumnName)
                        {
                            contains = true;
                            break;
                        }
                    }

                    if (!contains)
                    {
                        selectedCells.Add(pc);
                    }
                }
            }

            return selectedCells;
        }

        /// <summary>
        /// Collects unique keys in order: selected column headers, then every band-0 column if any
        /// row is selected, then the columns of selected cells. When nothing is selected it falls
        /// back to the active cell's column, and otherwise returns an empty list.
        /// </summary>
        public List<string> GetSelectedColumnKeys()
        {
            List<string> selectedCells = new List<string>();

            if (partnerUltraGrid.Selected.Columns.Count > 0)
            {
                foreach (Infragistics.Win.UltraWinGrid.ColumnHeader gridColumn in partnerUltraGrid.Selected.Columns)
                {
                    string key = gridColumn.Column.Key;
                    if (!selectedCells.Contains(key))
                    {
                        selectedCells.Add(key);
                    }
                }
            }

            if (partnerUltraGrid.Selected.Rows.Count > 0)
            {
                foreach (UltraGridColumn col in partnerUltraGrid.DisplayLayout.Bands[0].Columns)
                {
                    string key = col.Key;
                    if (!selectedCells.Contains(key))
                    {
                        selectedCells.Add(key);
                    }
                }
            }

            if (partnerUltraGrid.Selected.Cells.Count > 0)
            {
                foreach (UltraGridCell gridCell in partnerUltraGrid.Selected.Cells)
                {
                    string key = gridCell.Column.Key;
                    if (!selectedCells.Contains(key))
                    {
                        selectedCells.Add(key);
                    }
                }
            }

            if (selectedCells.Count <= 0)
            {
                if (partnerUltraGrid.ActiveCell != null)
                {
                    selectedCells.Add(partnerUltraGrid.ActiveCell.Column.Key);
                }
            }

            return selectedCells;
        }

        /// <summary>
        /// True only for the strict DropDownList style; an unknown key gives false.
        /// </summary>
        public bool IsColumnDropDownList(string key)
        {
            foreach (UltraGridColumn column in partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (column.Key == key)
                {
                    return column.Style == ColumnStyle.DropDownList;
                }
            }

            return false;
        }

        /// <summary>
        /// Accepts both drop-down styles, unlike IsColumnDropDownList; an unknown key gives false.
        /// </summary>
        public bool IsColumnDropDown(string key)
        {
            foreach (UltraGridColumn column in partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (column.Key == key)
                {
                    return column.Style == ColumnStyle.DropDownList || column.Style == ColumnStyle.DropDown;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a new ValueList pairing values[i] with displays[i], so displays needs at least as
        /// many entries as values. Every band-0 column with the key gets the editable DropDown
        /// style and the list. Then ResetHScrollBar runs.
        /// </summary>
        public void ResetComboBoxColumnItems(string columnName, List<string> values, List<string> displays)
        {
            ValueList list = new ValueList();
            for (int i = 0; i < values.Count; i++)
            {
                ValueListItem item = new ValueListItem();
                item.DataValue = values[i];
                item.DisplayText = displays[i];
                list.ValueListItems.Add(item);
            }

            foreach (UltraGridColumn col in partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (col.Key == columnName)
                {
                    col.Style = ColumnStyle.DropDown;
                    col.ValueList = list;
                }
            }

            ResetHScrollBar();
        }

        /// <summary>
        /// Same as ResetComboBoxColumnItems, but sets the DropDownList style, so a cell can only
        /// hold a list item.
        /// </summary>
        public void ResetComboBoxColumnListItems(string columnName, List<string> values, List<string> displays)
        {
            ValueList list = new ValueList();
            for (int i = 0; i < values.Count; i++)
            {
                ValueListItem item = new ValueListItem();
                item.DataValue = values[i];
                item.DisplayText = displays[i];
                list.ValueListItems.Add(item);
            }

            foreach (UltraGridColumn col in partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (col.Key == columnName)
                {
                    col.Style = ColumnStyle.DropDownList;
                    col.ValueList = list;
                }
            }

            ResetHScrollBar();
        }
    }
}
