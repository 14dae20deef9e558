/*
 * Extends the grid user control with helpers that read and change the wrapped UltraGrid's first
 * band: column styles and edit mode, fixed headers, column order, column widths, row heights,
 * selection queries and drop-down value lists. Most column helpers find a column by scanning
 * Bands[0].Columns for a matching Key, and most width setters finish by calling ResetHScrollBar.
 * The getters and setters form save-and-restore pairs: dictionaries keyed by column key or row
 * index, and Ex lists by position. The sizing setters set autoSize true while they work and false
 * afterwards, and SetColumnOrder does the same with auto. The rest of the file defines the event
 * argument classes, the PartnerGridCell snapshot of one cell, and a TextBox subclass that raises
 * EnterEnd when Enter or Escape is pressed.
 */
namespace neoXPartner
{
    using Infragistics;
    using Infragistics.Shared;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using Microsoft.VisualBasic;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class PartnerGrid : UserControl, IUIAppColorSet
    {
        // Fields
        private static Cursor rowsCursor = null;
        private static bool isEnableTick = true;
        private static bool notSelectCell = false;

        /// <summary>
        /// Every first-band column whose Key equals columnName becomes a check box that enters edit
        /// on click, with width 50. If no column matches, nothing changes, but ResetHScrollBar
        /// still runs.
        /// </summary>
        public void ResetCheckBoxColumn(string columnName)
        {
            foreach (UltraGridColumn column in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (column.Key == columnName)
                {
                    column.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox;
                    column.CellClickAction = CellClickAction.Edit;
                    column.Width = 50;
                }
            }
            this.ResetHScrollBar();
        }

        /// <summary>
        /// Clearing ValueList along with the Edit style leaves no list attached, so the column
        /// becomes a plain text editor even if it was a drop-down before.
        /// </summary>
        public void ResetTextBoxColumn(string columnName)
        {
            foreach (UltraGridColumn column in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (column.Key == columnName)
                {
                    column.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Edit;
                    column.ValueList = null;
                }
            }
            this.ResetHScrollBar();
        }

        /// <summary>
        /// Enters edit mode only when exactly one cell is selected. With zero cells, several cells,
        /// or only rows or columns selected, nothing happens.
        /// </summary>
        public void BeginEdit()
        {
            if ((this.partnerUltraGrid.Selected.Cells.Count <= 0) || (this.partnerUltraGrid.Selected.Cells.Count > 1))
            {
                return;
            }
            this.partnerUltraGrid.PerformAction(UltraGridAction.EnterEditMode, false, false);
        }

        /// <summary>
        /// Unlike BeginEdit, this also proceeds when a cell is being edited, however many cells are
        /// selected. After leaving edit mode it raises PresetCountRefresh if a handler is attached.
        /// </summary>
        public void EndEdit()
        {
            if ((this.partnerUltraGrid.EdittingCell == null) && ((this.partnerUltraGrid.Selected.Cells.Count <= 0) || (this.partnerUltraGrid.Selected.Cells.Count > 1)))
            {
                return;
            }
            this.partnerUltraGrid.PerformAction(UltraGridAction.ExitEditMode, false, false);
            if (this.PresetCountRefresh != null)
            {
                this.PresetCountRefresh(this, new EventArgs());
            }
        }

        public void RefreshData()
        {
            this.RefreshData(true);
        }

        /// <summary>
        /// Calls ResetBindings(true) on bs, then applies the fixed state to column 0 by index. The
        /// no-argument overload passes fix as true.
        /// </summary>
        public void RefreshData(bool fix)
        {
            this.bs.ResetBindings(true);
            this.SetColumnFix(0, fix);
        }

        public void SetColumnFix()
        {
            this.SetColumnFix(0, true);
        }

        /// <summary>
        /// An index outside the first band returns before any change. UseFixedHeaders is turned on
        /// whether fix is true or false, and every header's FixedHeaderIndicator is set to None, so
        /// no header shows the grid's own fix indicator and fixing is controlled only through this
        /// method.
        /// </summary>
        public void SetColumnFix(int columnIndex, bool fix)
        {
            if ((columnIndex < 0) || (columnIndex >= this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count))
            {
                return;
            }
            this.partnerUltraGrid.DisplayLayout.Bands[0].Columns[columnIndex].Header.Fixed = fix;
            this.partnerUltraGrid.DisplayLayout.UseFixedHeaders = true;
            foreach (UltraGridColumn column in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                column.Header.FixedHeaderIndicator = Infragistics.Win.UltraWinGrid.FixedHeaderIndicator.None;
            }
        }

        public string[] GetColumnOrderWidthOutPresetNoKey()
        {
            return this.GetColumnOrderWidthPresetNoKey(false);
        }

        public string[] GetColumnOrderWithOutFirstColumn()
        {
            return this.GetColumnOrderWithFirstColumn(false);
        }

        /// <summary>
        /// Moves each column named in keys so that it follows the order of the array. auto stays
        /// true for the whole move and is reset at the end. A null keys array throws at keys.Length
        /// before auto is reset.
        /// </summary>
        public void SetColumnOrder(string[] keys)
        {
            this.auto = true;
            bool flag = false;
            for (int i = 0; i < keys.Length; i++)
            {
                string key = keys[i];
                UltraGridColumn column = null;
                foreach (UltraGridColumn column2 in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
                {
                    // flag becomes true once a scan passes a column keyed Preset_Row_Flag before
                    // reaching or at the matched column. From then on it stays true for the rest
                    // of the keys, shifting their positions by one.
                    if (!flag && (column2.Key == "Preset_Row_Flag"))
                    {
                        flag = true;
                    }
                    if (column2.Key == key)
                    {
                        column = column2;
                        break;
                    }
                }
                if (column != null)
                {
                    // Positions are i + 1, or i + 2 once the preset column has been seen. Example:
                    // if Preset_Row_Flag is column 0 and keys is ["A","B"], A gets position 2 and
                    // B gets 3. A key with no matching column is skipped but still uses up its i,
                    // which leaves a gap in the positions.
                    column.Header.VisiblePosition = (i + (flag ? 2 : 1));
                }
            }
            this.auto = false;
        }

        /// <summary>
        /// Counts the distinct row indexes among the cells returned by GetSelectedRowCells.
        /// Example: cells in (row 2, A), (row 2, B) and (row 5, A) give 2.
        /// </summary>
        public int GetSelectedRowsCount()
        {
            List<PartnerGridCell> selectedRowCells = this.GetSelectedRowCells();
            List<int> list2 = new List<int>();
            foreach (PartnerGridCell cell in selectedRowCells)
            {
                if (!list2.Contains(cell.RowIndex))
                {
                    list2.Add(cell.RowIndex);
                }
            }
            return list2.Count;
        }

        /// <summary>
        /// Returns 0 when there is no active row, which looks the same as the first row.
        /// ActiveRowIndex returns -1 in that case.
        /// </summary>
        public int GetActiveRowIndex()
        {
            if (this.partnerUltraGrid.ActiveRow != null)
            {
                return this.partnerUltraGrid.ActiveRow.Index;
            }
            return 0;
        }

        public int GetRowsCount()
        {
            return this.partnerUltraGrid.Rows.Count;
        }

        /// <summary>
        /// True if any cell, row or column header is selected; false only when all three selections
        /// are empty.
        /// </summary>
        public bool IsSelectCell()
        {
            if (this.partnerUltraGrid.Selected.Cells.Count > 0)
            {
                return true;
            }
            if (this.partnerUltraGrid.Selected.Rows.Count > 0)
            {
                return true;
            }
            if (this.partnerUltraGrid.Selected.Columns.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// For each top-level row, scans the band's columns and adds one entry per match, holding
        /// the cell's value as text and the row's Index. An unknown column name gives an empty
        /// list, not null.
        /// </summary>
        public List<PartnerGridCell> GetCells(string columnName)
        {
            List<PartnerGridCell> list = new List<PartnerGridCell>();
            foreach (UltraGridRow row in this.partnerUltraGrid.Rows)
            {
                foreach (UltraGridColumn column in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
                {
                    if (column.Key == columnName)
                    {
                        UltraGridCell cell = row.Cells[column];
                        PartnerGridCell item = new PartnerGridCell();
                        item.ColumnName = column.Key;
                        item.RowIndex = row.Index;
                        item.Value = cell.Value.ToString();
                        list.Add(item);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Lists every cell in row-major order: row 0's columns by index, then row 1's, and so on.
        /// For example, 3 rows and 4 columns give 12 entries.
        /// </summary>
        public List<PartnerGridCell> GetCells()
        {
            List<PartnerGridCell> list = new List<PartnerGridCell>();
            foreach (UltraGridRow row in this.partnerUltraGrid.Rows)
            {
                foreach (UltraGridColumn column in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
                {
                    UltraGridCell cell = row.Cells[column];
                    PartnerGridCell item = new PartnerGridCell();
                    item.ColumnName = column.Key;
                    item.RowIndex = row.Index;
                    item.Value = cell.Value.ToString();
                    list.Add(item);
                }
            }
            return list;
        }

        public void SetColumnMoveDisable()
        {
            this.partnerUltraGrid.DisplayLayout.Override.AllowColMoving = AllowColMoving.NotAllowed;
        }

        public void SetColumnMoveEnable()
        {
            this.partnerUltraGrid.DisplayLayout.Override.AllowColMoving = AllowColMoving.Default;
        }

        /// <summary>
        /// Returns the smallest column index touched by the selection. Any selected row gives 0 at
        /// once, and no selection of any kind gives -1.
        /// </summary>
        public int GetFirstColumnSelect()
        {
            if (this.partnerUltraGrid.Selected.Rows.Count > 0)
            {
                return 0;
            }
            int num = -1;
            if (this.partnerUltraGrid.Selected.Columns.Count > 0)
            {
                // num starts at the last column index and drops to the lowest Index among the
                // selected column headers. Example: headers 3 and 5 selected give 3.
                num = this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count - 1;
                foreach (Infragistics.Win.UltraWinGrid.ColumnHeader header in this.partnerUltraGrid.Selected.Columns)
                {
                    if (header.Column.Index < num)
                    {
                        num = header.Column.Index;
                    }
                }
            }
            int num2 = -1;
            if (this.partnerUltraGrid.Selected.Cells.Count > 0)
            {
                num2 = this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count - 1;
                foreach (UltraGridRow row in this.partnerUltraGrid.Rows)
                {
                    // The inner loop bound i <= num2 shrinks each time a lower selected cell is
                    // found, so later rows only check columns to the left of the best index so
                    // far. Cells are addressed by column Index, not by visible position.
                    for (int i = 0; i <= num2; i++)
                    {
                        if (row.Cells[i].Selected && (num2 > i))
                        {
                            num2 = i;
                        }
                    }
                }
            }
            if ((num < 0) && (num2 < 0))
            {
                return -1;
            }
            if (num < 0)
            {
                return num2;
            }
            if (num2 < 0)
            {
                return num;
            }
            // Returns the smaller of the two results. Example: headers selected at 3 and a cell
            // selected in column 2 give 2.
            if (num > num2)
            {
                return num2;
            }
            return num;
        }

        /// <summary>
        /// Widths are applied by column index, up to the shorter of the array and the column count.
        /// For example, 5 widths for 3 columns set only the first 3, and the extra entries are
        /// ignored. A null array returns before ResetHScrollBar.
        /// </summary>
        public void SetColumnWidth(int[] width)
        {
            if (width == null)
            {
                return;
            }
            int num = (width.Length > this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count) ? this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count : width.Length;
            for (int i = 0; i < num; i++)
            {
                UltraGridColumn column = this.partnerUltraGrid.DisplayLayout.Bands[0].Columns[i];
                column.Width = width[i];
            }
            this.ResetHScrollBar();
        }

        public void SetColumnSortEnable(string columnName, bool enable)
        {
            UltraGridColumn column = null;
            foreach (UltraGridColumn column2 in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (column2.Key == columnName)
                {
                    column = column2;
                    break;
                }
            }
        }


        /// <summary>
        /// The map is keyed by column Key, so restoring it with the dictionary overload of
        /// SetColumnWidth does not depend on column order.
        /// </summary>
        public Dictionary<string, int> GetColumnWidth()
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>();
            foreach (UltraGridColumn column in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                dictionary[column.Key] = column.Width;
            }
            return dictionary;
        }

        /// <summary>
        /// Keys that ContainsColumn rejects are skipped, so a saved map can hold columns that no
        /// longer exist. Columns not in the map keep their current width.
        /// </summary>
        public void SetColumnWidth(Dictionary<string, int> dic)
        {
            if (dic == null)
            {
                return;
            }
            foreach (KeyValuePair<string, int> pair in dic)
            {
                if (this.ContainsColumn(pair.Key))
                {
                    this.GetColumn(pair.Key).Width = pair.Value;
                }
            }
            this.ResetHScrollBar();
        }

        /// <summary>
        /// Derives the default row height from the main form's horizontal DPI. 96 gives 21, 120
        /// gives 25 and 144 gives 29. Any other DPI scales 21 by dpi/96 and truncates, so 192 gives
        /// 42 and 168 gives 36 (from 36.75). The fixed values at 120 and 144 differ from the
        /// formula, which would give 26 and 31.
        /// </summary>
        public static int GetRowHeightDefault()
        {
            MainFormNeoX x = MainFormNeoX.GetForm();
            Graphics graphics = Graphics.FromHwnd(x.Handle);
            float dpiX = graphics.DpiX;
            int num = 21;
            if (dpiX == 120f)
            {
                num = 25;
            }
            else if (dpiX == 144f)
            {
                num = 29;
            }
            else if (dpiX != 96f)
            {
                num = (int)(21f * (dpiX / 96f));
            }
            return num;
        }

        /// <summary>
        /// Records only rows whose height differs from the DPI default. Example at 96 DPI: heights
        /// 21, 40, 21 give {1: 40}. Restoring this map sets only those rows, so the other rows keep
        /// whatever height they have at that time.
        /// </summary>
        public Dictionary<int, int> GetRowHeight()
        {
            int rowHeightDefault = GetRowHeightDefault();
            var dictionary = new Dictionary<int, int>();
            foreach (UltraGridRow row in this.partnerUltraGrid.Rows)
            {
                if (row.Height != rowHeightDefault)
                {
                    dictionary[row.Index] = row.Height;
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Row indexes outside the current row count are skipped. autoSize is true only while the
        /// heights are being assigned.
        /// </summary>
        public void SetRowHeight(Dictionary<int, int> dic)
        {
            if (dic == null)
            {
                return;
            }
            autoSize = true;
            foreach (KeyValuePair<int, int> pair in dic)
            {
                if ((pair.Key >= 0) && (pair.Key < this.partnerUltraGrid.Rows.Count))
                {
                    this.partnerUltraGrid.Rows[pair.Key].Height = pair.Value;
                }
            }
            autoSize = false;
        }

        /// <summary>
        /// Exposes the same autoSize flag that the sizing setters raise and lower, so a caller can
        /// set it directly.
        /// </summary>
        public bool AutoSize1
        {
            get
            {
                return this.autoSize;
            }
            set
            {
                this.autoSize = value;
            }
        }

        public bool IsCustomLayout
        {
            get
            {
                return this.partnerUltraGrid.IsCustomLayout;
            }
            set
            {
                this.partnerUltraGrid.IsCustomLayout = value;
            }
        }

        /// <summary>
        /// Carries a single long flag that stays 0 unless the code raising the event sets it.
        /// </summary>
        public class NewRowEventArgs : EventArgs
        {
            // Fields
            public long flag = 0L;
        }

        /// <summary>
        /// Applies heights by row position and only where they differ from the current height. If
        /// the list is longer than the row count, it clears autoSize before returning early, so the
        /// flag is never left set.
        /// </summary>
        public void SetRowHeightEx(List<int> list)
        {
            this.autoSize = true;
            for (int i = 0; i < list.Count; i++)
            {
                if (i >= this.partnerUltraGrid.Rows.Count)
                {
                    this.autoSize = false;
                    return;
                }
                if (this.partnerUltraGrid.Rows[i].Height != list[i])
                {
                    this.partnerUltraGrid.Rows[i].Height = list[i];
                }
            }
            this.autoSize = false;
        }

        /// <summary>
        /// Applies widths by column position. If the list is longer than the column count, it
        /// clears autoSize and returns without reaching ResetHScrollBar. Otherwise the scrollbar is
        /// reset after all widths are set.
        /// </summary>
        public void SetColumnWidthEx(List<int> list)
        {
            this.autoSize = true;
            for (int i = 0; i < list.Count; i++)
            {
                if (i >= this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count)
                {
                    this.autoSize = false;
                    return;
                }
                this.partnerUltraGrid.DisplayLayout.Bands[0].Columns[i].Width = list[i];
            }
            this.ResetHScrollBar();
            this.autoSize = false;
        }

        /// <summary>
        /// Records the height of every row in index order, including rows at the default height.
        /// This is the list that SetRowHeightEx takes.
        /// </summary>
        public List<int> GetRowHeightEx()
        {
            List<int> list = new List<int>();
            foreach (UltraGridRow row in this.partnerUltraGrid.Rows)
            {
                list.Add(row.Height);
            }
            return list;
        }

        /// <summary>
        /// Records the width of every first-band column in index order. This is the list that
        /// SetColumnWidthEx takes.
        /// </summary>
        public List<int> GetColumnWidthEx()
        {
            List<int> list = new List<int>();
            foreach (UltraGridColumn column in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                list.Add(column.Width);
            }
            return list;
        }

        /// <summary>
        /// Returns the Index of the first column in Columns order whose header VisiblePosition
        /// equals v, or -1 if none does.
        /// </summary>
        public int GetColumnByVisiblePosition(int v)
        {
            foreach (UltraGridColumn column in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (column.Header.VisiblePosition == v)
                {
                    return column.Index;
                }
            }
            return -1;
        }

        /// <summary>
        /// index goes straight to the Columns indexer without a range check.
        /// </summary>
        public Color GetColorHeaderColor(int index)
        {
            return this.partnerUltraGrid.DisplayLayout.Bands[0].Columns[index].Header.Appearance.BackColor;
        }

        public string[] GetCellsLinesFromPasteText(string pasteText)
        {
            return this.partnerUltraGrid.GetCellsLinesFromPasteText(pasteText);
        }

        public string[] GetCellsFromLineString(string line)
        {
            return this.partnerUltraGrid.GetCellsFromLineString(line);
        }

        /// <summary>
        /// Returns null when the column is missing, is not a DropDown or DropDownList style, has no
        /// ValueList, or has no item whose data value parses as an int. Otherwise it maps each
        /// parsed number to its original text, so "007" becomes key 7 with value "007". A later
        /// item that parses to the same number replaces the earlier entry.
        /// </summary>
        public Dictionary<int, string> GetColumnDropDownListMatch(string key)
        {
            Dictionary<int, string> dictionary = null;
            UltraGridColumn column = this.GetColumn(key);
            if ((column != null) && ((column.Style == Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList) || (column.Style == Infragistics.Win.UltraWinGrid.ColumnStyle.DropDown)))
            {
                ValueList valueList = column.ValueList as Infragistics.Win.ValueList;
                if (valueList != null)
                {
                    for (int i = 0; i < valueList.ValueListItems.Count; i++)
                    {
                        int num2;
                        string str2 = valueList.ValueListItems[i].DataValue.ToString();
                        if (int.TryParse(str2, out num2))
                        {
                            if (dictionary == null)
                            {
                                dictionary = new Dictionary<int, string>();
                            }
                            dictionary[num2] = str2;
                        }
                    }
                }
                return dictionary;
            }
            return dictionary;
        }

        /// <summary>
        /// Maps each item's data value text to its display text. The result is null rather than
        /// empty when the column does not qualify or the list has no items, so callers must check
        /// for null.
        /// </summary>
        public Dictionary<string, string> GetColumnDropDownListText(string key)
        {
            Dictionary<string, string> dictionary = null;
            UltraGridColumn column = this.GetColumn(key);
            if ((column != null) && ((column.Style == Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList) || (column.Style == Infragistics.Win.UltraWinGrid.ColumnStyle.DropDown)))
            {
                ValueList valueList = column.ValueList as Infragistics.Win.ValueList;
                if (valueList != null)
                {
                    for (int i = 0; i < valueList.ValueListItems.Count; i++)
                    {
                        if (dictionary == null)
                        {
                            dictionary = new Dictionary<string, string>();
                        }
                        dictionary[valueList.ValueListItems[i].DataValue.ToString()] = valueList.ValueListItems[i].DisplayText;

                    }
                }
                return dictionary;
            }
            return dictionary;
        }

        /// <summary>
        /// The index is checked against table.Rows.Count, then compared with the first and last
        /// rows visible in the active scroll region. Example: if rows 10 to 30 are visible, r = 15
        /// gives true and r = 31 gives false. An empty visible region gives false.
        /// </summary>
        public bool RowIsDisplay(int r)
        {
            if ((r < 0) || (r >= this.table.Rows.Count))
            {
                return false;
            }
            if (this.partnerUltraGrid.ActiveRowScrollRegion.VisibleRows.Count <= 0)
            {
                return false;
            }
            UltraGridRow row = this.partnerUltraGrid.Rows[r];
            return ((r >= this.partnerUltraGrid.ActiveRowScrollRegion.VisibleRows[0].Row.Index) && (r <= this.partnerUltraGrid.ActiveRowScrollRegion.VisibleRows[this.partnerUltraGrid.ActiveRowScrollRegion.VisibleRows.Count - 1].Row.Index));
        }

        /// <summary>
        /// ac goes straight to the Rows indexer without a range check.
        /// </summary>
        public void SetActiveRow(int ac)
        {
            this.partnerUltraGrid.ActiveRow = this.partnerUltraGrid.Rows[ac];
        }

        /// <summary>
        /// -1 means there is no active row; GetActiveRowIndex returns 0 in that case.
        /// </summary>
        public int ActiveRowIndex
        {
            get
            {
                if (this.partnerUltraGrid.ActiveRow == null)
                {
                    return -1;
                }
                return this.partnerUltraGrid.ActiveRow.Index;
            }
        }
    }

    /// <summary>
    /// Carries the resized row's index and new height, plus a column name, as one mutable bag for
    /// the handler.
    /// </summary>
    public class RowResizeEventArgs : EventArgs
    {
        // Fields
        private int rowHeight;
        private int rowIndex;
        private string columnName;

        // Properties
        public int RowHeight
        {
            get
            {
                return this.rowHeight;
            }
            set
            {
                this.rowHeight = value;
            }
        }

        public int RowIndex
        {
            get
            {
                return this.rowIndex;
            }
            set
            {
                this.rowIndex = value;
            }
        }

        public string ColumnName
        {
            get
            {
                return this.columnName;
            }
            set
            {
                this.columnName = value;
            }
        }
    }

    /// <summary>
    /// Holds a header's Id and Caption as mutable properties for header edit events.
    /// </summary>
    public class ColumnHeaderEditEventArgs : EventArgs
    {
        private System.String id;
        private System.String caption;

        public System.String Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public System.String Caption
        {
            get
            {
                return caption;
            }
            set
            {
                caption = value;
            }
        }
    }

    public class CellEditEventArgs : EventArgs
    {
        // Fields

        private PartnerGridCell cell;

        // Properties


        public PartnerGridCell Cell
        {
            get
            {
                return this.cell;
            }
            set
            {
                this.cell = value;
            }
        }

        /// <summary>
        /// Creating an empty PartnerGridCell up front means Cell is never null unless a caller sets
        /// it to null.
        /// </summary>
        public CellEditEventArgs()
        {
            cell = new PartnerGridCell();
        }
    }

    public class ColumnsOrderChangedEventArgs : EventArgs
    {
        private string[] columnsOrder; //컬럼 KEY

        public string[] ColumnsOrder
        {
            get { return columnsOrder; }
            set { columnsOrder = value; }
        }
    }

    /// <summary>
    /// Carries the index of the selected row.
    /// </summary>
    public class RowSelectedEventArgs : EventArgs
    {
        private int rowIndex;

        public int RowIndex
        {
            get
            {
                return this.rowIndex;
            }
            set
            {
                this.rowIndex = value;
            }
        }
    }

    /// <summary>
    /// Carries a PartnerGridCell for the selected cell, which is null until it is set.
    /// </summary>
    public class CellSelectedEventArgs : EventArgs
    {
        private PartnerGridCell selectedCell;

        public PartnerGridCell SelectedCell
        {
            get { return selectedCell; }
            set { selectedCell = value; }
        }
    }


    /// <summary>
    /// Carries the index of the row that became active.
    /// </summary>
    public class RowActivedEventArgs : EventArgs
    {
        // Fields
        private int rowIndex;

        // Properties
        public int RowIndex
        {
            get
            {
                return this.rowIndex;
            }
            set
            {
                this.rowIndex = value;
            }
        }
    }

    /// <summary>
    /// Carries the key of the column that became active.
    /// </summary>
    public class ColumnActivedEventArgs : EventArgs
    {
        private string columnName;

        public string ColumnName
        {
            get
            {
                return this.columnName;
            }
            set
            {
                this.columnName = value;
            }
        }
    }

    /// <summary>
    /// 컬럼 제목 수정 이벤트
    /// </summary>
    public class ColumnCaptionEditEventArgs : EventArgs
    {
        /// <summary>
        /// 수정 이벤트 발생 컬럼명
        /// </summary>
        private string columnName;

        /// <summary>
        /// 수정 이벤트 발생한 컬럼의 원래 제목
        /// </summary>
        private string columnOldCaption;

        /// <summary>
        /// 수정 이벤트 발생한 컬럼의 수정된 신규 제목
        /// </summary>
        private string columnNewCaption;

        public string ColumnName
        {
            get { return columnName; }
            set { columnName = value; }
        }

        public string ColumnOldCaption
        {
            get { return columnOldCaption; }
            set { columnOldCaption = value; }
        }

        public string ColumnNewCaption
        {
            get { return columnNewCaption; }
            set { columnNewCaption = value; }
        }
    }

    /// <summary>
    /// Carries a cell, the proposed new value and a Cancel flag that defaults to false. A handler
    /// can set Cancel; what the raiser then does with it is up to that code.
    /// </summary>
    public class CellValueChangedEventArgs : EventArgs
    {
        // Fields
        private PartnerGridCell cell;
        private string newValue;
        private bool cancel;

        // Properties
        public PartnerGridCell Cell
        {
            get
            {
                return this.cell;
            }
            set
            {
                this.cell = value;
            }
        }
        public string NewValue
        {
            get
            {
                return this.newValue;
            }
            set
            {
                this.newValue = value;
            }
        }
        public bool Cancel
        {
            get
            {
                return this.cancel;
            }
            set
            {
                this.cancel = value;
            }
        }

        /// <summary>
        /// Cell is created up front, as in CellEditEventArgs, so handlers can read or fill it
        /// without a null check.
        /// </summary>
        public CellValueChangedEventArgs()
        {
            cell = new PartnerGridCell();
        }
    }

    /// <summary>
    /// Holds a plain text snapshot of one cell: the column key, the row's Index and the value
    /// converted to a string, as filled in by GetCells.
    /// </summary>
    public class PartnerGridCell
    {
        private string columnName;
        private int rowIndex;
        private string value;

        public string ColumnName
        {
            get { return columnName; }
            set { columnName = value; }
        }
        public int RowIndex
        {
            get { return rowIndex; }
            set { rowIndex = value; }
        }
        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    class PartnerRichTextBox : TextBox
    {
        /// <summary>
        /// The text that Escape restores. It must be set by the owner before editing starts, or
        /// Escape restores whatever value it still holds.
        /// </summary>
        private string prevText;
        public string PrevText
        {
            get { return prevText; }
            set { prevText = value; }
        }

        public event EventHandler EnterEnd;
        /// <summary>
        /// Enter first lets the base class process the key, then raises EnterEnd. Escape puts
        /// PrevText back into Text before raising EnterEnd. Both return true, so the key counts as
        /// handled and goes no further. All other keys follow the normal base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                base.ProcessCmdKey(ref m, keyData);
                if (EnterEnd != null)
                    EnterEnd(this, new EventArgs());
                return true;
            }
            if (keyData == Keys.Escape)
            {
                Text = prevText;
                if (EnterEnd != null)
                    EnterEnd(this, new EventArgs());
                return true;
            }
            return base.ProcessCmdKey(ref m, keyData);
        }
    }

}
