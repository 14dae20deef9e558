/*
 * Part of PartnerGrid that manages the look and layout of the wrapped UltraGrid, working almost
 * entirely on its first band. It snapshots column widths into columnsWidth and compares current
 * widths against columnW so that ColumnWidthChanged can be raised. It also lists column keys in
 * display order and drives editing of the cell held in checkCellRowIndex/checkCellColumnName.
 * NewRow appends rows to the bound table with a preset row flag, and other members compute where a
 * popup should sit beside a cell and test drop-down values. The remaining members apply fonts and
 * colours, including the IUIAppColorSet theme reset.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class PartnerGrid : UserControl, IUIAppColorSet
    {

        #region column width methods

        /// <summary>
        /// Rebuilds columnsWidth in band-0 collection order, not visible order, so index n always
        /// matches Columns[n]; ResetHScrollBar runs after the list is complete.
        /// </summary>
        public void InitColumnWidth()
        {
            columnsWidth.Clear();
            foreach (UltraGridColumn c in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                this.columnsWidth.Add(c.Width);
            }
            ResetHScrollBar();
        }

        /// <summary>
        /// Resizing a column scroll region changes the widths, so the snapshot is retaken.
        /// </summary>
        private void partnerUltraGrid_AfterColRegionSize(object sender, ColScrollRegionEventArgs e)
        {
            InitColumnWidth();
        }
        #endregion

        #region row height methods

        /// <summary>
        /// When autoSize is on, manual row resizes are not forwarded to RowHeightChanged listeners.
        /// </summary>
        private void partnerUltraGrid_AfterRowResize(object sender, RowEventArgs e)
        {
            if (autoSize)
                return;
            if (this.RowHeightChanged != null)
            {
                this.RowHeightChanged(this, e);
            }
        }
        #endregion

        #region Preset Checker Methods

        /// <summary>
        /// Insertion sort on Header.VisiblePosition: each key goes before the first listed column
        /// with a larger position. Preset_Row_Flag is always left out, and PresetNo is left out
        /// unless requested. Example: A(2), B(0), C(1) gives [A], then [B,A], then [B,C,A]. Equal
        /// positions keep collection order because the test is strict.
        /// </summary>
        public string[] GetColumnOrderWidthPresetNoKey(bool includePresetNoKeyColumn)
        {
            List<string> list = new List<string>();
            foreach (var c in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (c.Key == "Preset_Row_Flag")
                    continue;
                if (!includePresetNoKeyColumn && c.Key == "PresetNo")
                    continue;
                if (list.Count <= 0)
                {
                    list.Add(c.Key);
                    continue;
                }
                bool isAdded = false;
                for (int i = 0; i < list.Count; i++)
                {
                    if (this.partnerUltraGrid.DisplayLayout.Bands[0].Columns[list[i]].Header.VisiblePosition > c.Header.VisiblePosition)
                    {
                        list.Insert(i, c.Key);
                        isAdded = true;
                        break;
                    }

                }
                if (!isAdded)
                {
                    list.Add(c.Key);
                }
            }
            return list.ToArray();
        }
        /// <summary>
        /// For each slot i it scans all columns for VisiblePositionWithinBand == i, so the cost is
        /// quadratic in column count. A slot with no matching position stays null. The method
        /// returns null when there is no column, or only one column and the first is excluded.
        /// </summary>
        public string[] GetColumnOrderWithFirstColumn(bool includeFirstColumn)
        {
            if (includeFirstColumn)
            {
                if (this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count < 1)
                    return null;
                string[] r = new string[this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count];
                for (int i = 0; i < this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count; i++)
                {
                    foreach (var c in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
                    {
                        if (c.Header.VisiblePositionWithinBand == i)
                        {
                            r[i] = c.Key;
                            break;
                        }
                    }
                }
                return r;
            }
            else
            {
                // Without the first column, position 0 is skipped and position i is stored at r[i
                // - 1].
                if (this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count <= 1)
                    return null;
                string[] r = new string[this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count - 1];
                for (int i = 1; i < this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count; i++)
                {
                    foreach (var c in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
                    {
                        if (c.Header.VisiblePositionWithinBand == i)
                        {
                            r[i - 1] = c.Key;
                            break;
                        }
                    }
                }
                return r;
            }
        }
        #endregion

        #region check table methods

        /// <summary>
        /// Row index of the cell that CheckTableEdit puts into edit mode.
        /// </summary>
        public int CheckCellRowIndex
        {
            get
            {
                return checkCellRowIndex;
            }
            set
            {
                checkCellRowIndex = value;
            }
        }
        /// <summary>
        /// Column key of the cell that CheckTableEdit puts into edit mode.
        /// </summary>
        public string CheckCellColumnName
        {
            get
            {
                return checkCellColumnName;
            }
            set
            {
                checkCellColumnName = value;
            }
        }
        /// <summary>
        /// Forces autoClear on only while the selection is cleared and the current cell moved, then
        /// puts back the caller's value. The order is clear, move, then BeginEdit, so editing
        /// starts on the target cell.
        /// </summary>
        public void CheckTableEdit()
        {
            var clear = autoClear;
            this.autoClear = true;
            this.ClearSelected();
            this.SetCurrentCell(checkCellRowIndex, checkCellColumnName);
            this.BeginEdit();
            this.autoClear = clear;
        }

        #endregion

        #region Row Adder Methods

        /// <summary>
        /// The row is added to the table before NewRowAdd fires, so handlers already see it. e.flag
        /// is set only when the table has a Preset_Row_Flag column; otherwise it keeps its default.
        /// </summary>
        public void NewRow()
        {
            NewRowEventArgs e = new NewRowEventArgs();
            DataRow row = this.table.NewRow();
            
            if (this.table.Columns.Contains("Preset_Row_Flag"))
            {
                long flag = Preset.GetRowFlag();
                row["Preset_Row_Flag"] = flag;
                e.flag = flag;
            }
            this.table.Rows.Add(row);
            if (this.NewRowAdd != null)
            {
                this.NewRowAdd(this, e);
            }
        }

        #endregion

        #region ColumnWidthChanged
        /// <summary>
        /// Compares each column's width with the width recorded in columnW, skipping keys it has no
        /// record of. The loop stops at the first differing column, so the event is raised at most
        /// once per call. ResetHScrollBar runs only when a handler is attached. columnW itself is
        /// not updated here.
        /// </summary>
        public void GridMouseUp() 
        {
            foreach (var c in partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (!this.columnW.ContainsKey(c.Key))
                    continue;
                if (c.Width == this.columnW[c.Key])
                    continue;
                if (this.ColumnWidthChanged != null)
                {
                    this.ColumnWidthChanged(this, new EventArgs());
                    ResetHScrollBar();
                }
                break;
            }
        }

        #endregion

        public void SetActiveCell(int rowIndwx, string columnName) 
        {
            // An out-of-range row or unknown column is ignored without error. The column is
            // checked against the data table, not the grid's columns.
            if (rowIndwx < 0 || rowIndwx >= this.partnerUltraGrid.Rows.Count)
                return;
            if (!this.table.Columns.Contains(columnName))
                return;
            this.partnerUltraGrid.ActiveCell = this.partnerUltraGrid.Rows[rowIndwx].Cells[columnName];
        }

        /// <summary>
        /// With remove set, every current row loses its selector image. Otherwise each row gets a
        /// new 20x20 bitmap: a white-to-c gradient over the left 15 px and a solid 5 px strip of c,
        /// stretched across the selector. Rows added later are not covered.
        /// </summary>
        public void SetRowHeaderColor(Color c, bool remove) 
        {
            for (int i = 0; i < this.partnerUltraGrid.Rows.Count; i++)
            {
                UltraGridRow r = this.partnerUltraGrid.Rows[i];
                if (remove) 
                {
                    r.RowSelectorAppearance.ImageBackground = null;
                    continue;
                }
                Bitmap b = new Bitmap(20, 20);
                Graphics g = Graphics.FromImage(b);
                System.Drawing.Drawing2D.LinearGradientBrush gb = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, 15, 20), Color.White, c, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                g.FillRectangle(gb, new Rectangle(0, 0, 15, 20));
                SolidBrush sb = new SolidBrush(c);
                g.FillRectangle(sb, new Rectangle(15, 0, 5, 20));
                gb.Dispose();
                sb.Dispose();
                g.Dispose();
                r.RowSelectorAppearance.ImageBackground = (Image)b;
                r.RowSelectorAppearance.ImageBackgroundStyle = ImageBackgroundStyle.Stretched;
            }
        }

        /// <summary>
        /// An unknown key or any other failure is swallowed, so the call just has no effect. A null
        /// font clears only the font name; the size stays as it was.
        /// </summary>
        public void SetColumnFont(string p, System.Drawing.Font font)
        {
            try
            {
                var c = this.partnerUltraGrid.DisplayLayout.Bands[0].Columns[p];
                if (font != null)
                {
                    c.CellAppearance.FontData.Name = font.Name;
                    c.CellAppearance.FontData.SizeInPoints = font.SizeInPoints;
                }
                else
                {
                    c.CellAppearance.FontData.Name = null;
                }
            }
            catch { }
        }

        /// <summary>
        /// Clamps the popup horizontally. Example: maxw 800, controlWidth 200, cell X 700 gives 900
        /// &gt; 800, so X becomes 800 - 200 - 10 = 590. The header height is added because the
        /// private overload measures Y from the first scrolled row, below the header.
        /// </summary>
        public Point GetCellLocation(int rowIndex, string columnName, int controlWidth, int controlHeight, int maxw, int maxh) 
        {
            int cellW, cellH;
            Point p = GetCellLocation(rowIndex, columnName, out cellW, out cellH);

            int w = p.X + controlWidth;
            if (w > maxw)
            {
                p.X = maxw - controlWidth - 10;
            }
            // If the control would run past maxh when placed under the cell (10 px margin), it is
            // placed above the cell instead.
            int h = p.Y + controlHeight + cellH + 10;
            if (h > maxh)
            {
                p.Y = p.Y - controlHeight + this.partnerUltraGrid.DisplayLayout.Bands[0].Columns[columnName].Header.Height;
            }
            else 
            {
                p.Y += cellH + this.partnerUltraGrid.DisplayLayout.Bands[0].Columns[columnName].Header.Height;
            }
            return p;
        }
        /// <summary>
        /// Returns a position relative to the grid's data area. Width and height of the cell come
        /// back through the out parameters.
        /// </summary>
        private Point GetCellLocation(int rowIndex, string columnName, out int cellW, out int cellH) {
            Point p = new Point(100, 100);
            cellW = 0;
            cellH = 0;

            UltraGridCell c = this.GetCell(rowIndex, columnName);
            cellW = c.Width;
            cellH = c.Height;
            p.Y = 0;
            // Adds row heights from the first visible row (ScrollPosition) up to the target row,
            // subtracting 1 each for the shared border. A target above the scroll position leaves
            // Y at 0.
            for (int i =  this.partnerUltraGrid.DisplayLayout.RowScrollRegions[0].ScrollPosition; i < rowIndex; i++)
            {
                p.Y += this.partnerUltraGrid.Rows[i].Height - 1;
            }

            // X starts after the row selectors. It then adds the width of every visible column
            // whose VisiblePosition is below the target's, and finally subtracts the horizontal
            // scroll offset.
            int minX =  this.partnerUltraGrid.DisplayLayout.Bands[0].RowSelectorWidthResolved;

            for (int i = 0; i < this.partnerUltraGrid.DisplayLayout.Bands[0].Columns[columnName].Header.VisiblePosition; i++)
            {
                foreach (var ci in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
                {
                    if (ci.Header.VisiblePosition == i && !ci.Hidden)
                    {
                        minX += ci.Width;
                    }
                }
            }
            p.X = minX - this.partnerUltraGrid.DisplayLayout.ColScrollRegions[0].Position;

            return p;
        }

        #region UI Methods
        /// <summary>
        /// Sets the grid font to the control's font. Headers and the selectors of existing rows get
        /// the same name at a fixed 11 pt.
        /// </summary>
        public void SetDefaultFont() 
        {
            this.partnerUltraGrid.Font = this.Font;

            foreach (var c in partnerUltraGrid.DisplayLayout.Bands[0].Columns) 
            {
                c.Header.Appearance.FontData.Name = this.Font.Name;
                c.Header.Appearance.FontData.SizeInPoints = 11;
            }

            foreach (var r in partnerUltraGrid.Rows)
            {
                r.RowSelectorAppearance.FontData.Name = this.Font.Name;
                r.RowSelectorAppearance.FontData.SizeInPoints = 11;
            }
        }

        public void SetDefaultFontMSGothic()
        {
            this.partnerUltraGrid.Font = new System.Drawing.Font("MS GOTHIC", 11f);
        }

        /// <summary>
        /// Sets the font on the band Override rather than on each row, so rows added later pick it
        /// up too.
        /// </summary>
        public void SetRowHeaderDefaultFont()
        {
            this.partnerUltraGrid.DisplayLayout.Bands[0].Override.RowSelectorAppearance.FontData.Name = this.Font.Name;
            this.partnerUltraGrid.DisplayLayout.Bands[0].Override.RowSelectorAppearance.FontData.SizeInPoints = 11;
        }
        /// <summary>
        /// Same header font as SetDefaultFont, without touching the grid or row fonts.
        /// </summary>
        public void SetColumnHeaderDefaultFont()
        {
            foreach (var c in partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                c.Header.Appearance.FontData.Name = this.Font.Name;
                c.Header.Appearance.FontData.SizeInPoints = 11;
            }
        }
        #endregion

        /// <summary>
        /// Returns true if v equals either the stored value or the display text of any item. It
        /// returns false for an unknown column, a non-drop-down column or a column with no value
        /// list.
        /// </summary>
        public bool IsDropDownListValue(string columnName, string v)
        {
            if (!this.ContainsColumn(columnName))
                return false;
            if (!this.IsColumnDropDown(columnName))
                return false;
            foreach (var c in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (c.Key == columnName)
                {
                    if (c.ValueList != null)
                    {
                        for (int i = 0; i < c.ValueList.ItemCount; i++)
                        {
                            if (v == c.ValueList.GetValue(i).ToString())
                                return true;
                            if (v == c.ValueList.GetText(i).ToString())
                                return true;
                        }

                    }
                    break;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts items whose value or text contains val as a substring, and is true only for more
        /// than one match. Example: "10" against items 10, 100 and 20 matches twice, giving true.
        /// Null or empty input is always false.
        /// </summary>
        public bool CheckDropListMultiRow(string val, string columnName)
        {
            if (val == null || val == "")
                return false;
            int count = 0;
            foreach (var c in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns) 
            {
                if (c.Key == columnName) 
                {
                    if (c.Style != ColumnStyle.DropDownList && c.Style != ColumnStyle.DropDown) 
                    {
                        return false;
                    }
                    for (int i = 0; i < c.ValueList.ItemCount; i++)
                    {
                        string value = c.ValueList.GetValue(i).ToString();
                        string text = c.ValueList.GetText(i);
                        if (value.IndexOf(val) >= 0 || text.IndexOf(val) >= 0) 
                        {
                            count++;
                        }
                    }
                    break;
                }
            }
            if (count > 1)
                return true;
            return false;
        }

        /// <summary>
        /// Each entry maps a column key to per-row flags indexed by row number. Only flags equal to
        /// 1 reset that cell to the empty-cell colour. Flags beyond the grid's row count are
        /// ignored.
        /// </summary>
        public void ClearCellBackColor(Dictionary<string, List<int>> cells) 
        {
            foreach (var c in cells) 
            {
                if (!this.ContainsColumn(c.Key))
                    continue;
                for (int i = 0; i < c.Value.Count; i++)
                {
                    if (i >= this.partnerUltraGrid.DisplayLayout.Rows.Count)
                        break;
                    if (c.Value[i] == 1)
                    {
                        this.SetCellBackColor(c.Key, i, this.GetEmptyCellBackColor());
                    }
                }
            }
        }

        /// <summary>
        /// Marks every non-hidden cell of the row as selected; cells that were already selected
        /// stay selected.
        /// </summary>
        public void SelectRow(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= this.partnerUltraGrid.DisplayLayout.Rows.Count)
                return;
            foreach (var c in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (c.Hidden)
                    continue;
                this.partnerUltraGrid.Rows[rowIndex].Cells[c.Index].Selected = true;
            }
        }

        #region IUIAppColorSet
        /// <summary>
        /// Applies the theme colours to the control and grid layout. Headers and row selectors get
        /// WhiteSmoke, selected and active cells get the button hover and press colours, and the
        /// selector width is fixed at 80. The cell font name is read from this.Font before
        /// setting.SetFont(this) runs last.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetFont(this.partnerUltraGrid);
            this.partnerUltraGrid.DisplayLayout.Appearance.BackColor = this.BackColor;
            this.partnerUltraGrid.DisplayLayout.Appearance.ForeColor = this.ForeColor;
            this.partnerUltraGrid.DisplayLayout.Override.RowSelectorAppearance.BackColor = Color.WhiteSmoke;
            this.partnerUltraGrid.DisplayLayout.Override.RowSelectorAppearance.ForeColor = this.ForeColor;
            this.partnerUltraGrid.DisplayLayout.Override.RowSelectorHeaderAppearance.BackColor = Color.WhiteSmoke;
            this.partnerUltraGrid.DisplayLayout.Override.RowSelectorHeaderAppearance.ForeColor = this.ForeColor;
            this.partnerUltraGrid.DisplayLayout.Override.CellAppearance.BackColor = this.BackColor;
            this.partnerUltraGrid.DisplayLayout.Override.CellAppearance.ForeColor = this.ForeColor;
            this.partnerUltraGrid.DisplayLayout.Override.CellAppearance.FontData.Name = this.Font.Name;
            this.partnerUltraGrid.DisplayLayout.Override.HeaderAppearance.BackColor = Color.WhiteSmoke;
            this.partnerUltraGrid.DisplayLayout.Override.HeaderAppearance.ForeColor = this.ForeColor;
            this.partnerUltraGrid.DisplayLayout.Override.HeaderAppearance.TextHAlign = HAlign.Center;
            this.partnerUltraGrid.DisplayLayout.Override.HeaderAppearance.BorderColor = Color.Black;
            this.partnerUltraGrid.DisplayLayout.Override.SelectedCellAppearance.BackColor = setting.buttonMouseOverColor;
            this.partnerUltraGrid.DisplayLayout.Override.SelectedCellAppearance.ForeColor = setting.foreColor;
            this.partnerUltraGrid.DisplayLayout.Override.ActiveCellAppearance.BackColor = setting.buttonMouseDownColor;
            this.partnerUltraGrid.DisplayLayout.Override.ActiveCellAppearance.ForeColor = setting.foreColor;
            this.partnerUltraGrid.DisplayLayout.Override.RowSelectorWidth = 80;
            setting.SetFont(this);

        }

        #endregion

        /// <summary>
        /// Disposes designer-created components, if any, before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
