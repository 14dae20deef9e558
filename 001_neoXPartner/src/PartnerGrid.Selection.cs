/*
 * Lays out an embedded PartnerUltraGrid and keeps its selection state in step with callers that
 * refer to rows by index or by a row flag. InitializeComponent docks the inner grid to fill the
 * control and shows a single band with row selectors numbered by row index. A cell click selects
 * the cell, and copied cells are tab-separated with CRLF rows. It also wires the inner grid's
 * events to this control's handlers. The selection methods read the grid's Selected collections
 * and the backing table, which they index by grid row position, and rebuild selections from plain
 * lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;

namespace neoXPartner
{
    public partial class PartnerGrid : UserControl, IUIAppColorSet
    {
        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PartnerGrid));
            this.partnerUltraGrid = new neoXPartner.PartnerUltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.partnerUltraGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // partnerUltraGrid
            // 
            appearance2.BackColor = System.Drawing.SystemColors.Window;
            appearance2.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.partnerUltraGrid.DisplayLayout.Appearance = appearance2;
            ultraGridBand1.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            this.partnerUltraGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.partnerUltraGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.partnerUltraGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.partnerUltraGrid.DisplayLayout.ClipboardCellDelimiter = "";
            this.partnerUltraGrid.DisplayLayout.ClipboardCellSeparator = "\t";
            this.partnerUltraGrid.DisplayLayout.ClipboardRowSeparator = "\r\n";
            appearance3.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance3.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.BorderColor = System.Drawing.SystemColors.Window;
            this.partnerUltraGrid.DisplayLayout.GroupByBox.Appearance = appearance3;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.partnerUltraGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance4;
            this.partnerUltraGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.partnerUltraGrid.DisplayLayout.GroupByBox.Hidden = true;
            appearance5.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance5.BackColor2 = System.Drawing.SystemColors.Control;
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance5.ForeColor = System.Drawing.SystemColors.GrayText;
            this.partnerUltraGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance5;
            this.partnerUltraGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.partnerUltraGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            appearance6.TextTrimming = Infragistics.Win.TextTrimming.None;
            this.partnerUltraGrid.DisplayLayout.Override.ActiveCellAppearance = appearance6;
            this.partnerUltraGrid.DisplayLayout.Override.AllowMultiCellOperations = Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.All;
            this.partnerUltraGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.partnerUltraGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.partnerUltraGrid.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextHAlign = Infragistics.Win.HAlign.Left;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.Word;
            appearance8.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.partnerUltraGrid.DisplayLayout.Override.CellAppearance = appearance8;
            this.partnerUltraGrid.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.Color.White;
            appearance9.ForeColor = System.Drawing.SystemColors.WindowText;
            appearance9.TextHAlign = Infragistics.Win.HAlign.Left;
            appearance9.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.partnerUltraGrid.DisplayLayout.Override.EditCellAppearance = appearance9;
            appearance10.BackColor = System.Drawing.SystemColors.Control;
            appearance10.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance10.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance10.BorderColor = System.Drawing.SystemColors.Window;
            this.partnerUltraGrid.DisplayLayout.Override.GroupByRowAppearance = appearance10;
            this.partnerUltraGrid.DisplayLayout.Override.HeaderPlacement = Infragistics.Win.UltraWinGrid.HeaderPlacement.FixedOnTop;
            this.partnerUltraGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.Standard;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.partnerUltraGrid.DisplayLayout.Override.RowAppearance = appearance11;
            appearance12.TextHAlign = Infragistics.Win.HAlign.Center;
            appearance12.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.partnerUltraGrid.DisplayLayout.Override.RowSelectorAppearance = appearance12;
            this.partnerUltraGrid.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            this.partnerUltraGrid.DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.RowIndex;
            this.partnerUltraGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.partnerUltraGrid.DisplayLayout.Override.RowSelectorStyle = Infragistics.Win.HeaderStyle.Standard;
            this.partnerUltraGrid.DisplayLayout.Override.RowSelectorWidth = 50;
            this.partnerUltraGrid.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Free;
            appearance13.BackColor = System.Drawing.SystemColors.ControlLight;
            this.partnerUltraGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance13;
            this.partnerUltraGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.partnerUltraGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.partnerUltraGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.partnerUltraGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.partnerUltraGrid.EdittingCell = null;
            this.partnerUltraGrid.Location = new System.Drawing.Point(0, 0);
            this.partnerUltraGrid.Modified = false;
            this.partnerUltraGrid.Name = "partnerUltraGrid";
            this.partnerUltraGrid.ReadOnly = false;
            this.partnerUltraGrid.Size = new System.Drawing.Size(285, 305);
            this.partnerUltraGrid.TabIndex = 0;
            this.partnerUltraGrid.Text = "ultraGrid1";
            this.partnerUltraGrid.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnRowChangeOrLostFocus;
            this.partnerUltraGrid.AfterExitEditMode += new System.EventHandler(this.partnerUltraGrid_AfterExitEditMode);
            this.partnerUltraGrid.InputChar += new System.EventHandler(this.partnerUltraGrid_InputChar);
            this.partnerUltraGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.partnerUltraGrid_InitializeLayout);
            this.partnerUltraGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.partnerUltraGrid_AfterSelectChange);
            this.partnerUltraGrid.PresetCopy += new System.EventHandler(this.partnerUltraGrid_PresetCopy);
            this.partnerUltraGrid.PresetCountRefresh += new System.EventHandler(this.partnerUltraGrid_PresetCountRefresh);
            this.partnerUltraGrid.DoubleClickCell += new Infragistics.Win.UltraWinGrid.DoubleClickCellEventHandler(this.partnerUltraGrid_DoubleClickCell);
            this.partnerUltraGrid.AfterCellListCloseUp += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.partnerUltraGrid_AfterCellListCloseUp);
            this.partnerUltraGrid.AfterColPosChanged += new Infragistics.Win.UltraWinGrid.AfterColPosChangedEventHandler(this.partnerUltraGrid_AfterColPosChanged);
            this.partnerUltraGrid.AfterEnterEditMode += new System.EventHandler(this.partnerUltraGrid_AfterEnterEditMode);
            this.partnerUltraGrid.PresetPaste += new System.EventHandler(this.partnerUltraGrid_PresetPaste);
            this.partnerUltraGrid.PresetDelete += new System.EventHandler(this.partnerUltraGrid_PresetDelete);
            // 
            // PartnerGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.partnerUltraGrid);
            this.Name = "PartnerGrid";
            this.Size = new System.Drawing.Size(285, 305);
            this.Load += new System.EventHandler(this.PartnerGrid_Load);
            ((System.ComponentModel.ISupportInitialize)(this.partnerUltraGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public event System.EventHandler<CellEditEventArgs> CellBeginEdit;
        public event System.EventHandler<CellEditEventArgs> CellEndEdit;
        public event System.EventHandler<CellEditEventArgs> CellUpdate;
        public event System.EventHandler<ColumnsOrderChangedEventArgs> ColumnsOrderChanged;
        public event System.EventHandler<RowSelectedEventArgs> RowSelected;
        public event System.EventHandler<CellSelectedEventArgs> CellSelected;
        public event System.EventHandler<ColumnCaptionEditEventArgs> ColumnCaptionBeginEdit;
        public event System.EventHandler<ColumnCaptionEditEventArgs> ColumnCaptionEndEdit;
        public event System.EventHandler<CellValueChangedEventArgs> CellValueChanged;
        public event System.EventHandler<RowActivedEventArgs> RowActived;
        public event System.EventHandler<ColumnActivedEventArgs> ColumnActived;
        public event System.EventHandler PresetDelete;
        public event System.EventHandler PresetPaste;
        public event System.EventHandler PresetCopy;
        public event System.EventHandler ColumnWidthChanged;
        public event System.EventHandler<RowEventArgs> RowHeightChanged;
        public event System.EventHandler<NewRowEventArgs> NewRowAdd;
        public event System.EventHandler FindAndReplace;
        public event System.EventHandler<CellEditEventArgs> ReadOnlyDoubleClick;
        public event System.EventHandler<ColumnHeaderEditEventArgs> ColumnHeaderEditEnd;
        public event System.EventHandler<ColumnHeaderEditEventArgs> ColumnHeaderEditBegin;
        /// <summary>
        /// 行自动高度修改事件
        /// </summary>
        public event System.EventHandler<RowResizeEventArgs> RowResizeAuto;
        /// <summary>
        /// 数据粘贴事件
        /// </summary>
        public event System.EventHandler<PartnerUltraGrid.PasteDataEventArgs> DataPasted;
        /// <summary>
        /// 数据删除事件
        /// </summary>
        public event System.EventHandler<PartnerUltraGrid.DeleteDataEventArgs> DataDeleted;

        /// <summary>
        /// autoClear is true only while the selected cells, columns and rows are emptied and the
        /// active cell is dropped, and it returns to false once all four resets have run.
        /// </summary>
        public void ClearSelected() {
            autoClear = true;
            this.partnerUltraGrid.Selected.Cells.Clear();
            this.partnerUltraGrid.Selected.Columns.Clear();
            this.partnerUltraGrid.Selected.Rows.Clear();
            this.partnerUltraGrid.ActiveCell = null;
            autoClear = false;
        }

        /// <summary>
        /// 设置活动列
        /// </summary>
        public void SetColumnState(string columnName, bool selected) {
            // Existing rows and a column known to the backing table are both needed, and otherwise
            // nothing changes. Without an active row, the cell in row 0 becomes active. With one,
            // the cell in the same row but the named column becomes active, so 10 rows with row 3
            // active gives Rows[3].Cells[columnName]. A negative index also falls back to row 0.
            // The selected argument is not read.
            if (this.partnerUltraGrid.Rows.Count > 0) {
                if (this.table.Columns.Contains(columnName)) {
                    if (this.partnerUltraGrid.ActiveRow == null) {
                        this.partnerUltraGrid.ActiveCell = this.partnerUltraGrid.Rows[0].Cells[columnName];
                    }
                    else {
                        if (this.partnerUltraGrid.Rows.Count > this.partnerUltraGrid.ActiveRow.Index) {
                            if (this.partnerUltraGrid.ActiveRow.Index < 0 && this.partnerUltraGrid.Rows.Count > 0) {
                                this.partnerUltraGrid.ActiveCell = this.partnerUltraGrid.Rows[0].Cells[columnName];
                            }
                            else if (this.partnerUltraGrid.ActiveRow.Index >= 0) {
                                this.partnerUltraGrid.ActiveCell = this.partnerUltraGrid.Rows[this.partnerUltraGrid.ActiveRow.Index].Cells[columnName];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 设置活动行
        /// </summary>
        public void SetRowState(int rowIndex, bool selected) {
            // Only selected == true does anything. Any earlier selection is cleared first, so the
            // given row ends up as the only selected row, and rowSelectIndex records its index. An
            // index outside 0..Rows.Count-1 leaves everything untouched.
            if (selected) {
                if (rowIndex < 0 || rowIndex >= this.partnerUltraGrid.Rows.Count) return;
                ClearSelected();
                this.partnerUltraGrid.Rows[rowIndex].Selected = true;
                this.partnerUltraGrid.ActiveRow = this.partnerUltraGrid.Rows[rowIndex];
                this.rowSelectIndex = rowIndex;
            }
        }

        /// <summary>
        /// 判断是否包含列
        /// </summary>
        public bool ContainsColumn(string name) {
            // Scans only band 0 and compares keys with exact, case-sensitive string equality. An
            // empty band gives false.
            foreach (UltraGridColumn c in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns) {
                if (c.Key == name) {
                    return true;
                }
            }
            return false;
        }

        #region static var
        /// <summary>
        /// The backing field is static, so setting this affects every PartnerGrid instance at once.
        /// While it is true, SetCellState returns without acting.
        /// </summary>
        public static bool NotSelectCell { get => notSelectCell; set => notSelectCell = value; }
        #endregion

        public void SetCellState(string columnName, int rowIndex, bool selected) {
            if (NotSelectCell) return;
            if (selected) {
                // rowIndex must lie in 0..Rows.Count-1 and selected must be true. The cell is made
                // active and selected, then the column scroll region scrolls its column into view.
                if (this.partnerUltraGrid.Rows.Count <= rowIndex) return;
                if (rowIndex < 0) return;
                this.partnerUltraGrid.ActiveCell = this.partnerUltraGrid.Rows[rowIndex].Cells[columnName];
                this.partnerUltraGrid.ActiveCell.Selected = true;
                this.partnerUltraGrid.ActiveCell.Activate();
                this.partnerUltraGrid.ActiveColScrollRegion.ScrollColIntoView(this.partnerUltraGrid.ActiveCell.Column);
            }
        }
        /// <summary>
        /// 获取选定的行列
        /// </summary>
        public void GetSelectRowColumnCells(out List<int> rows, out List<string> cols, out List<Tuple<int, string>> cells) {
            // All three lists are created fresh, so callers get empty lists rather than null when
            // nothing of a kind is selected. Rows and cells are identified by UltraGridRow.Index,
            // their position in the grid's row list. The order of each list follows the grid's
            // Selected collections.
            rows = new List<int>();
            cols = new List<string>();
            cells = new List<Tuple<int, string>>();
            if (this.partnerUltraGrid.Selected.Columns.Count > 0) {
                foreach (Infragistics.Win.UltraWinGrid.ColumnHeader c in this.partnerUltraGrid.Selected.Columns) {
                    cols.Add(c.Column.Key);
                }
            }
            if (this.partnerUltraGrid.Selected.Rows.Count > 0) {
                foreach (UltraGridRow r in this.partnerUltraGrid.Selected.Rows) {
                    rows.Add(r.Index);
                }
            }
            if (this.partnerUltraGrid.Selected.Cells.Count > 0) {
                foreach (UltraGridCell c in this.partnerUltraGrid.Selected.Cells) {
                    cells.Add(new Tuple<int, string>(c.Row.Index, c.Column.Key));
                }
            }
        }
        /// <summary>
        /// 设置选定的行列
        /// </summary>
        public void SetSelectRowColumnCells(List<int> rows, List<string> cols, List<Tuple<int, string>> cells) {
            this.partnerUltraGrid.Selected.Cells.Clear();
            this.partnerUltraGrid.Selected.Rows.Clear();
            this.partnerUltraGrid.Selected.Columns.Clear();
            // rdic acts as a set of row indices, so duplicate entries in rows select a row once.
            // Columns are selected through their header, and only when the backing table has that
            // column. Given rows [2, 2, 5], cols ["A"] and cells [(2,"B"), (3,"A"), (3,"B")], rows
            // 2 and 5 and header A are selected, and of the cells only (3,"B") is selected.
            Dictionary<int, int> rdic = new Dictionary<int, int>();
            rows.ForEach((row) => {
                rdic[row] = 1;
            });
            cols.ForEach((col) => {
                if (this.table.Columns.Contains(col)) {
                    this.partnerUltraGrid.DisplayLayout.Bands[0].Columns[col].Header.Selected = true;
                }
            });
            foreach (var sp in rdic) {
                if (sp.Key >= 0 && sp.Key < this.partnerUltraGrid.Rows.Count) {
                    this.partnerUltraGrid.Rows[sp.Key].Selected = true;
                }
            }
            cells.ForEach((c) => {
                // Cells inside a selected row or column are skipped because that row or column is
                // already selected. Like rows, a cell whose row index is out of range is skipped.
                if (!rdic.ContainsKey(c.Item1) && !cols.Contains(c.Item2) && c.Item1 >= 0 && c.Item1 < this.partnerUltraGrid.Rows.Count) {
                    this.partnerUltraGrid.Rows[c.Item1].Cells[c.Item2].Selected = true;
                }
            });
        }

        /// <summary>
        /// 获取选定的行列,RowFlag
        /// </summary>
        public void GetSelectRowColumnCells_RowFlag(out List<long> rFlags, out List<string> cols, out List<Tuple<long, string>> cells) {
            // Works like GetSelectRowColumnCells, but rows and cells are identified by the
            // Preset_Row_Flag value instead of the grid index. That value is taken from table.Rows
            // at the grid row's index, so grid row i must correspond to table row i.
            rFlags = new List<long>();
            cols = new List<string>();
            cells = new List<Tuple<long, string>>();
            if (this.partnerUltraGrid.Selected.Columns.Count > 0) {
                foreach (Infragistics.Win.UltraWinGrid.ColumnHeader c in this.partnerUltraGrid.Selected.Columns) {
                    cols.Add(c.Column.Key);
                }
            }
            if (this.partnerUltraGrid.Selected.Rows.Count > 0) {
                foreach (UltraGridRow r in this.partnerUltraGrid.Selected.Rows) {
                    // The (long) cast unboxes the value, so the Preset_Row_Flag column must hold
                    // Int64 values. Any other stored type, DBNull included, throws
                    // InvalidCastException.
                    rFlags.Add((long)this.table.Rows[r.Index]["Preset_Row_Flag"]);
                }
            }
            if (this.partnerUltraGrid.Selected.Cells.Count > 0) {
                foreach (UltraGridCell c in this.partnerUltraGrid.Selected.Cells) {
                    cells.Add(new Tuple<long, string>((long)this.table.Rows[c.Row.Index]["Preset_Row_Flag"], c.Column.Key));
                }
            }
        }
    }
}
