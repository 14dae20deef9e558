// Stand-in for the Infragistics WinForms controls: UltraGrid built on DataGridView (selection, editing, events, painting).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// This stub's grid is a DataGridView, so DataGridView members such as Columns, CurrentCell and
    /// EndEdit can be reached on it directly and act on that control. Infragistics' UltraGridBase
    /// is not a DataGridView.
    /// </summary>
    public class UltraGridBase : DataGridView
    {
        // Commits pending edits to the data source.
        public virtual void UpdateData()
        {
            EndEdit();
            BindingSource bs = base.DataSource as BindingSource;
            if (bs != null) bs.EndEdit();
            else if (base.DataSource != null && BindingContext != null) BindingContext[base.DataSource, DataMember].EndCurrentEdit();
        }
    }

    public class UltraGrid : UltraGridBase
    {
        private readonly UltraGridLayout layout;
        private readonly Selected selected;
        private readonly RowsCollection rows;
        private readonly EmbeddableEditorBase editor;
        private readonly HashSet<Appearance> watched = new HashSet<Appearance>();
        private TextBox editText;
        private ComboBox editCombo;
        private Control editCtl;
        private UltraGridCell editCell;
        private object editOriginal;
        private bool syncingEditor;
        private int selectionBatch;
        private bool selectionDirty, raisingSelect;
        private bool keyNav, settingCurrent, colMoved, mouseDownLeft;
        private UltraGridCell anchorCell;
        private UltraGridRow anchorRow;
        private ColumnHeader anchorCol;
        private object stateSource;
        private readonly Dictionary<string, UltraGridColumn> columnState = new Dictionary<string, UltraGridColumn>();
        private readonly Dictionary<DataRow, UltraGridRow> rowState = new Dictionary<DataRow, UltraGridRow>();
        private List<string> savedOrder;
        private int rowsVersion, mapVersion = -1, quiet;
        private Dictionary<DataRow, int> rowIndexMap;
        private static readonly bool onMono = Type.GetType("Mono.Runtime") != null;
        private const BindingFlags Priv = BindingFlags.NonPublic | BindingFlags.Instance;
        private static readonly FieldInfo monoFirstRow = onMono ? typeof(DataGridView).GetField("first_row_index", Priv) : null;
        private static readonly MethodInfo monoHScroll = onMono ? typeof(DataGridView).GetMethod("OnHScrollBarScroll", Priv) : null;
        private static readonly MethodInfo monoVScroll = onMono ? typeof(DataGridView).GetMethod("OnVScrollBarScroll", Priv) : null;

        public UltraGrid()
        {
            layout = new UltraGridLayout(this);
            selected = new Selected(this);
            rows = new RowsCollection(this);
            editor = new EmbeddableEditorBase(() => editCtl);
            AllowUserToAddRows = false;
            AutoGenerateColumns = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            EditMode = DataGridViewEditMode.EditProgrammatically;
            SelectionMode = DataGridViewSelectionMode.CellSelect;
            MultiSelect = true;
            EnableHeadersVisualStyles = false;
            BackgroundColor = SystemColors.Window;
            float dpi = 96f;
            try { using (Graphics g = Graphics.FromHwnd(IntPtr.Zero)) dpi = g.DpiX; } catch (Exception) { }
            RowTemplate.Height = dpi == 96f ? 21 : (int)(21f * dpi / 96f);
        }

        internal DataGridViewRowCollection BaseRows { get { return base.Rows; } }
        internal EmbeddableEditorBase Editor { get { return editor; } }
        internal UltraGridCell EditCell { get { return editCell; } }
        internal string EditorText { get { return editCtl == null ? "" : editCtl.Text; } }

        public UltraGridLayout DisplayLayout { get { return layout; } }
        public new RowsCollection Rows { get { return rows; } }
        public Selected Selected { get { return selected; } }
        /// <summary>
        /// This stub only keeps this value: an edit reaches the bound DataRow as soon as the editor
        /// commits, whatever it holds. In Infragistics, UpdateMode decides when changes go to the
        /// data source, for example on a row change or on a cell change.
        /// </summary>
        public UpdateMode UpdateMode { get; set; }
        public ColScrollRegion ActiveColScrollRegion { get { return layout.ColScrollRegions[0]; } }
        public RowScrollRegion ActiveRowScrollRegion { get { return layout.RowScrollRegions[0]; } }

        public event InitializeLayoutEventHandler InitializeLayout;
        public event AfterSelectChangeEventHandler AfterSelectChange;
        public event DoubleClickCellEventHandler DoubleClickCell;
        public event DoubleClickHeaderEventHandler DoubleClickHeader;
        public event CellEventHandler AfterCellListCloseUp;
        public event CancelableCellEventHandler BeforeCellListDropDown;
        public event AfterColPosChangedEventHandler AfterColPosChanged;
        public event EventHandler AfterEnterEditMode;
        public event EventHandler AfterExitEditMode;
        public event RowEventHandler AfterRowResize;
        public event ColScrollRegionEventHandler AfterColRegionScroll;
        public event ColScrollRegionEventHandler AfterColRegionSize;

        protected virtual void OnBeforeCellListDropDown(CancelableCellEventArgs e) { BeforeCellListDropDown?.Invoke(this, e); }
        protected virtual void OnAfterCellListCloseUp(CellEventArgs e) { AfterCellListCloseUp?.Invoke(this, e); }

        #region wrappers and their state
        // Settings belong to one data source; binding another one starts afresh.
        private void EnsureState()
        {
            if (ReferenceEquals(base.DataSource, stateSource)) return;
            stateSource = base.DataSource;
            columnState.Clear();
            rowState.Clear();
            savedOrder = null;
        }

        internal UltraGridColumn ColumnOf(DataGridViewColumn c)
        {
            UltraGridColumn w = c.Tag as UltraGridColumn;
            if (w != null && w.C == c) return w;
            EnsureState();
            if (!string.IsNullOrEmpty(c.Name) && columnState.TryGetValue(c.Name, out w) && (w.C == c || !Has(w.C))) { w.Attach(c); return w; }
            w = new UltraGridColumn(this, c);
            c.Tag = w;
            if (!string.IsNullOrEmpty(c.Name)) columnState[c.Name] = w;
            return w;
        }

        // Whether the column or row is still one of this grid's (a removed one may keep its grid and index).
        internal bool Has(DataGridViewColumn c) { int i = c.Index; return c.DataGridView == this && i >= 0 && i < Columns.Count && Columns[i] == c; }
        internal bool Has(DataGridViewRow r) { int i = r.Index; return r.DataGridView == this && i >= 0 && i < base.Rows.Count && base.Rows.SharedRow(i) == r; }

        internal UltraGridRow RowOf(DataGridViewRow r)
        {
            UltraGridRow w = r.Tag as UltraGridRow;
            if (w != null && w.Current == r) return w;
            EnsureState();
            DataRowView drv = r.DataBoundItem as DataRowView;
            DataRow key = drv == null ? null : drv.Row;
            if (key != null && rowState.TryGetValue(key, out w)) { w.Attach(r); return w; }
            w = new UltraGridRow(this, r, key);
            r.Tag = w;
            if (key != null) rowState[key] = w;
            return w;
        }

        private CurrencyManager Manager
        {
            get { try { return base.DataSource == null || BindingContext == null ? null : BindingContext[base.DataSource, DataMember] as CurrencyManager; } catch (ArgumentException) { return null; } }
        }

        internal int IndexOfDataRow(DataRow key)
        {
            if (mapVersion != rowsVersion || rowIndexMap == null)
            {
                rowIndexMap = new Dictionary<DataRow, int>();
                CurrencyManager cm = Manager;
                if (cm != null)
                    for (int i = 0; i < cm.List.Count && i < base.Rows.Count; i++) { DataRowView v = cm.List[i] as DataRowView; if (v != null) rowIndexMap[v.Row] = i; }
                mapVersion = rowsVersion;
            }
            int idx;
            return rowIndexMap.TryGetValue(key, out idx) ? idx : -1;
        }

        // The wrapper of a shown row if one was made, without making one (used while painting).
        private UltraGridRow PeekRow(int index)
        {
            UltraGridRow w = base.Rows.SharedRow(index).Tag as UltraGridRow;
            if (w != null || rowState.Count == 0) return w;
            CurrencyManager cm = Manager;
            DataRowView v = cm != null && index < cm.List.Count ? cm.List[index] as DataRowView : null;
            return v != null && rowState.TryGetValue(v.Row, out w) ? w : null;
        }

        private UltraGridCell PeekCell(int row, int col)
        {
            UltraGridRow w = PeekRow(row);
            return w != null ? w.CachedCell(Columns[col]) : null;
        }

        internal void Quiet(Action a)
        {
            quiet++;
            try { a(); } finally { quiet--; }
        }

        private List<DataGridViewColumn> ColumnsInOrder()
        {
            List<DataGridViewColumn> l = new List<DataGridViewColumn>();
            foreach (DataGridViewColumn c in Columns) l.Add(c);
            l.Sort((a, b) => a.DisplayIndex != b.DisplayIndex ? a.DisplayIndex.CompareTo(b.DisplayIndex) : a.Index.CompareTo(b.Index));
            return l;
        }

        internal void SetVisiblePosition(UltraGridColumn col, int pos)
        {
            List<DataGridViewColumn> order = ColumnsInOrder();
            order.Remove(col.C);
            order.Insert(Math.Max(0, Math.Min(pos, order.Count)), col.C);
            ApplyOrder(order);
        }

        // Gives the columns display indexes 0..n-1 in the given order; saved so a rebuild of the columns keeps it.
        private void ApplyOrder(List<DataGridViewColumn> order)
        {
            Quiet(() =>
            {
                for (int i = 0; i < order.Count; i++)
                {
                    try { order[i].DisplayIndex = onMono ? order.Count : i; } catch (InvalidOperationException) { } catch (ArgumentOutOfRangeException) { }
                }
            });
            Invalidate();
            savedOrder = ColumnsInOrder().ConvertAll(c => c.Name);
        }

        private void RestoreOrder()
        {
            if (savedOrder == null) return;
            List<DataGridViewColumn> now = ColumnsInOrder(), want = new List<DataGridViewColumn>();
            foreach (string n in savedOrder) { DataGridViewColumn c = Columns[n]; if (c != null) want.Add(c); }
            foreach (DataGridViewColumn c in now) if (!want.Contains(c)) want.Add(c);
            for (int i = 0; i < now.Count; i++) if (now[i] != want[i]) { ApplyOrder(want); return; }
        }

        // Moves the current cell off a column about to be hidden.
        internal void LeaveColumn(DataGridViewColumn c)
        {
            ExitEditMode(true);
            DataGridViewColumn next = NextVisibleColumn(c);
            if (next == null) foreach (DataGridViewColumn x in ColumnsInOrder()) if (x != c && x.Visible) { next = x; break; }
            int row = CurrentCell.RowIndex;
            SetCurrent(next == null ? null : base.Rows[row].Cells[next.Index]);
            if (CurrentCell != null && CurrentCell.ColumnIndex == c.Index) SetCurrent(null);
        }

        private DataGridViewColumn NextVisibleColumn(DataGridViewColumn after)
        {
            bool found = after == null;
            foreach (DataGridViewColumn c in ColumnsInOrder())
            {
                if (found && c.Visible) return c;
                if (c == after) found = true;
            }
            return null;
        }
        #endregion

        #region scrolling
        // Mono's DataGridView keeps its scroll state in fields of its own and scrolls only from its scroll bars.
        internal int FirstShownRow
        {
            get { return base.Rows.Count == 0 ? -1 : monoFirstRow != null ? (int)monoFirstRow.GetValue(this) : FirstDisplayedScrollingRowIndex; }
            set
            {
                if (value < 0 || value >= base.Rows.Count) return;
                if (monoVScroll == null) { try { FirstDisplayedScrollingRowIndex = value; } catch (InvalidOperationException) { } return; }
                int off = 0;
                for (int i = 0; i < value; i++) if (base.Rows.SharedRow(i).Visible) off += base.Rows.SharedRow(i).Height;
                ScrollBarTo(VerticalScrollBar, monoVScroll, off, ScrollOrientation.VerticalScroll);
            }
        }

        internal int HorizontalOffset
        {
            get { return HorizontalScrollingOffset; }
            set
            {
                if (monoHScroll == null) { try { HorizontalScrollingOffset = Math.Max(0, value); } catch (ArgumentException) { } return; }
                ScrollBarTo(HorizontalScrollBar, monoHScroll, value, ScrollOrientation.HorizontalScroll);
            }
        }

        private void ScrollBarTo(ScrollBar bar, MethodInfo handler, int value, ScrollOrientation o)
        {
            int v = Math.Max(bar.Minimum, Math.Min(value, Math.Max(bar.Minimum, bar.Maximum - bar.LargeChange + 1)));
            if (!bar.Visible) v = 0;
            bar.Value = v;
            handler.Invoke(this, new object[] { bar, new ScrollEventArgs(ScrollEventType.ThumbPosition, v, o) });
        }
        #endregion

        #region active cell and row
        private UltraGridCell hiddenActive;
        public UltraGridCell ActiveCell
        {
            get
            {
                DataGridViewCell c = CurrentCell;
                if (c == null && hiddenActive != null) return hiddenActive;
                return c == null || c.RowIndex < 0 ? null : RowOf(base.Rows[c.RowIndex]).CellOf(Columns[c.ColumnIndex]);
            }
            set
            {
                if (value != null && editCell == value) return;
                ExitEditMode(true);
                // a cell of a hidden column can be active too (DataGridView can't make it current)
                hiddenActive = value != null && !value.Column.C.Visible ? value : null;
                SetCurrent(value == null ? null : value.Row.R.Cells[value.Column.Index]);
            }
        }

        public UltraGridRow ActiveRow
        {
            get { DataGridViewRow r = CurrentRow; return r == null || r.Index < 0 ? null : RowOf(r); }
            set
            {
                ExitEditMode(true);
                if (value == null) { SetCurrent(null); return; }
                DataGridViewColumn c = CurrentCell != null ? Columns[CurrentCell.ColumnIndex] : NextVisibleColumn(null);
                if (c != null) SetCurrent(value.R.Cells[c.Index]);
            }
        }

        private void SetCurrent(DataGridViewCell c)
        {
            if (c != null && (!c.Visible || c.RowIndex < 0)) return;
            settingCurrent = true;
            try { CurrentCell = c; } catch (InvalidOperationException) { } finally { settingCurrent = false; }
        }
        #endregion

        #region actions
        public bool PerformAction(UltraGridAction action) { return PerformAction(action, false, false); }

        /// <summary>
        /// Only the four actions in the switch do anything in this stub; every other
        /// UltraGridAction returns false. The shift and control flags are ignored here, while
        /// Infragistics carries out its other actions and uses these flags to extend the selection.
        /// </summary>
        public bool PerformAction(UltraGridAction action, bool shift, bool control)
        {
            switch (action)
            {
                case UltraGridAction.EnterEditMode: return EnterEditMode();
                case UltraGridAction.ExitEditMode: return ExitEditMode(true);
                case UltraGridAction.NextCellByTab: return MoveTo(NextCellByTab());
                case UltraGridAction.BelowCell: return MoveTo(BelowCell());
            }
            return false;
        }

        private DataGridViewCell NextCellByTab()
        {
            DataGridViewCell c = CurrentCell;
            if (c == null) return null;
            DataGridViewColumn next = NextVisibleColumn(Columns[c.ColumnIndex]);
            if (next != null) return base.Rows[c.RowIndex].Cells[next.Index];
            if (c.RowIndex + 1 >= base.Rows.Count) return null;
            DataGridViewColumn first = NextVisibleColumn(null);
            return first == null ? null : base.Rows[c.RowIndex + 1].Cells[first.Index];
        }

        private DataGridViewCell BelowCell()
        {
            DataGridViewCell c = CurrentCell;
            if (c == null || c.RowIndex + 1 >= base.Rows.Count) return null;
            return base.Rows[c.RowIndex + 1].Cells[c.ColumnIndex];
        }

        // Keyboard-style move: the new cell becomes the active and only selected cell.
        private bool MoveTo(DataGridViewCell c)
        {
            if (c == null) return false;
            int ri = c.RowIndex, ci = c.ColumnIndex;
            ExitEditMode(true);
            // the edit's handlers may rebind the rows, so the target is looked up again by index
            if (ri >= base.Rows.Count) return false;
            SetCurrent(base.Rows[ri].Cells[ci]);
            UltraGridCell cell = ActiveCell;
            if (cell == null) return false;
            BeginSelection();
            ClearSelection3();
            cell.Selected = true;
            anchorCell = cell;
            EndSelection();
            return true;
        }
        #endregion

        #region editing
        // Mono's DataGridView begins its own edit on a key even in EditProgrammatically; this grid edits only with its own editor.
        public override bool BeginEdit(bool selectAll) { return false; }

        private bool EnterEditMode()
        {
            UltraGridCell cell = ActiveCell;
            if (cell == null || editCell != null) return false;
            // In this stub a check box cell gets no editor, and a click on it only selects it. In
            // Infragistics a click on an editable check box cell flips its value.
            if (cell.Activation != Activation.AllowEdit || cell.Column.Hidden || cell.Column.Style == ColumnStyle.CheckBox) return false;
            UltraGridColumn col = cell.Column;
            editOriginal = cell.Value;
            Control ctl;
            syncingEditor = true;
            if (col.IsDropDown)
            {
                if (editCombo == null)
                {
                    editCombo = new ComboBox { Visible = false, IntegralHeight = false };
                    editCombo.TextChanged += (s, e) => EditorTextChanged();
                    editCombo.SelectedIndexChanged += (s, e) => EditorTextChanged();
                    editCombo.DropDown += EditCombo_DropDown;
                    editCombo.DropDownClosed += EditCombo_DropDownClosed;
                    Controls.Add(editCombo);
                }
                editCombo.DropDownStyle = col.Style == ColumnStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
                editCombo.Items.Clear();
                ValueList vl = col.ValueList as ValueList;
                if (vl != null) for (int i = 0; i < vl.ItemCount; i++) editCombo.Items.Add(vl.GetText(i));
                int idx = vl == null ? -1 : vl.IndexOfValue(editOriginal);
                editCombo.SelectedIndex = idx;
                if (idx < 0 && editCombo.DropDownStyle == ComboBoxStyle.DropDown) editCombo.Text = DisplayText(col, editOriginal);
                ctl = editCombo;
            }
            else
            {
                if (editText == null)
                {
                    editText = new TextBox { Visible = false, Multiline = true, BorderStyle = BorderStyle.None, AcceptsReturn = false };
                    editText.TextChanged += (s, e) => EditorTextChanged();
                    Controls.Add(editText);
                }
                editText.WordWrap = col.CellMultiLine == DefaultableBoolean.True;
                editText.Text = DisplayText(col, editOriginal);
                ctl = editText;
            }
            syncingEditor = false;
            ctl.Font = CellFont(cell);
            editCell = cell;
            editCtl = ctl;
            PlaceEditor();
            ctl.Visible = true;
            ctl.BringToFront();
            ctl.Focus();
            if (ctl == editText) { editText.SelectionStart = editText.Text.Length; editText.SelectionLength = 0; }
            InvalidateCellOf(cell);
            AfterEnterEditMode?.Invoke(this, EventArgs.Empty);
            return true;
        }

        // Ends editing; with commit the editor's value is written to the cell, otherwise the old value is put back.
        internal bool ExitEditMode(bool commit)
        {
            if (editCell == null) return false;
            UltraGridCell cell = editCell;
            Control ctl = editCtl;
            if (commit) CommitEditor();
            else SetCellValue(cell, editOriginal);
            bool hadFocus = ctl.ContainsFocus;
            editCell = null;
            editCtl = null;
            if (ctl == editCombo && editCombo.DroppedDown) editCombo.DroppedDown = false;
            ctl.Visible = false;
            if (hadFocus && CanFocus) Focus();
            InvalidateCellOf(cell);
            AfterExitEditMode?.Invoke(this, EventArgs.Empty);
            return true;
        }

        private void CommitEditor()
        {
            UltraGridCell cell = editCell;
            object v = EditorValue();
            object cur = cell.Value;
            if (DisplayText(cell.Column, v) == DisplayText(cell.Column, cur) && (v is string || v == null || v == DBNull.Value)) return;
            if (Equals(v, cur)) return;
            // The value is written straight to the cell, and this stub raises no BeforeCellUpdate
            // or AfterCellUpdate around the write. Infragistics raises both when a changed cell
            // value is committed.
            SetCellValue(cell, v);
        }

        private object EditorValue()
        {
            if (editCtl == editCombo)
            {
                ValueList vl = editCell.Column.ValueList as ValueList;
                int idx = editCombo.SelectedIndex;
                if (vl != null && idx >= 0 && idx < vl.ItemCount && (editCombo.DropDownStyle == ComboBoxStyle.DropDownList || editCombo.Text == vl.GetText(idx))) return vl.GetValue(idx);
                if (editCombo.DropDownStyle == ComboBoxStyle.DropDownList) return editCell.Value;
                if (vl != null)
                {
                    int i = -1;
                    object byText = vl.GetValue(editCombo.Text, ref i);
                    if (i >= 0 && vl.GetText(i) == editCombo.Text) return byText;
                }
            }
            return editCtl.Text;
        }

        public override void UpdateData()
        {
            if (editCell != null) CommitEditor();
            base.UpdateData();
        }

        private void EditorTextChanged()
        {
            if (syncingEditor || editCell == null) return;
            editor.RaiseValueChanged();
        }

        private void EditCombo_DropDown(object sender, EventArgs e)
        {
            if (editCell == null) return;
            CancelableCellEventArgs a = new CancelableCellEventArgs(editCell);
            OnBeforeCellListDropDown(a);
            // When a handler cancels, the list has already opened in this stub and is closed on
            // the next message-loop turn. In Infragistics, cancelling BeforeCellListDropDown keeps
            // the list from dropping down at all.
            if (a.Cancel) BeginInvoke((MethodInvoker)(() => { if (editCombo.DroppedDown) editCombo.DroppedDown = false; }));
        }

        private void EditCombo_DropDownClosed(object sender, EventArgs e)
        {
            if (editCell == null) return;
            UltraGridCell cell = editCell;
            ValueList vl = cell.Column.ValueList as ValueList;
            if (vl != null) vl.SelectedItemIndex = editCombo.SelectedIndex;
            CommitEditor();
            OnAfterCellListCloseUp(new CellEventArgs(cell));
        }

        private void PlaceEditor()
        {
            if (editCell == null || editCell.Row.Index < 0) return;
            Rectangle r = GetCellDisplayRectangle(editCell.Column.Index, editCell.Row.Index, false);
            if (r.Width <= 0 || r.Height <= 0) { editCtl.Bounds = new Rectangle(-1000, -1000, 10, 10); return; }
            editCtl.Bounds = new Rectangle(r.X + 1, r.Y + 1, Math.Max(4, r.Width - 2), Math.Max(4, r.Height - 2));
        }

        // Bound rows read and write their DataRow; other rows their DataGridView cell.
        private DataRow BoundRow(UltraGridCell cell, out string name)
        {
            name = cell.Column.C.DataPropertyName;
            DataRow dr = cell.Row.Key;
            return dr != null && !string.IsNullOrEmpty(name) && dr.Table.Columns.Contains(name) ? dr : null;
        }

        internal object GetCellValue(UltraGridCell cell)
        {
            string name;
            DataRow dr = BoundRow(cell, out name);
            if (dr != null) return dr[name];
            return cell.Row.R.Cells[cell.Column.Index].Value ?? DBNull.Value;
        }

        internal void SetCellValue(UltraGridCell cell, object value)
        {
            string name;
            DataRow dr = BoundRow(cell, out name);
            if (dr != null) dr[name] = value ?? DBNull.Value;
            else cell.Row.R.Cells[cell.Column.Index].Value = value;
            if (cell == editCell) SyncEditor(value);
            InvalidateCellOf(cell);
        }

        private void SyncEditor(object value)
        {
            if (editCtl == editCombo)
            {
                ValueList vl = editCell.Column.ValueList as ValueList;
                int idx = vl == null ? -1 : vl.IndexOfValue(value);
                if (idx >= 0) { if (editCombo.SelectedIndex != idx) editCombo.SelectedIndex = idx; }
                else if (editCombo.DropDownStyle == ComboBoxStyle.DropDown) { string t = DisplayText(editCell.Column, value); if (editCombo.Text != t) editCombo.Text = t; }
                else editCombo.SelectedIndex = -1;
            }
            else
            {
                string t = DisplayText(editCell.Column, value);
                if (editCtl.Text != t) editCtl.Text = t;
            }
        }

        internal string DisplayText(UltraGridColumn col, object value)
        {
            if (value == null || value == DBNull.Value) return "";
            ValueList vl = col.ValueList as ValueList;
            if (vl != null && col.IsDropDown)
            {
                int i = vl.IndexOfValue(value);
                if (i >= 0) return vl.GetText(i);
            }
            return Convert.ToString(value);
        }
        #endregion

        #region selection
        internal void BeginSelection() { selectionBatch++; }

        internal void EndSelection()
        {
            if (--selectionBatch == 0 && selectionDirty) SelectionChanged();
        }

        internal void SelectionChanged()
        {
            Invalidate();
            if (selectionBatch > 0) { selectionDirty = true; return; }
            selectionDirty = false;
            if (raisingSelect) return;
            raisingSelect = true;
            try { AfterSelectChange?.Invoke(this, new AfterSelectChangeEventArgs()); }
            finally { raisingSelect = false; }
        }

        private void ClearSelection3()
        {
            selected.Cells.Clear();
            selected.Rows.Clear();
            selected.Columns.Clear();
        }

        private void SelectCellRange(UltraGridCell from, UltraGridCell to)
        {
            int r0 = Math.Min(from.Row.Index, to.Row.Index), r1 = Math.Max(from.Row.Index, to.Row.Index);
            int d0 = Math.Min(from.Column.C.DisplayIndex, to.Column.C.DisplayIndex), d1 = Math.Max(from.Column.C.DisplayIndex, to.Column.C.DisplayIndex);
            selected.Cells.Clear();
            for (int r = r0; r <= r1; r++)
            {
                foreach (DataGridViewColumn c in Columns)
                {
                    if (c.Visible && c.DisplayIndex >= d0 && c.DisplayIndex <= d1) rows[r].CellOf(c).Selected = true;
                }
            }
        }

        private void SelectRowRange(int a, int b)
        {
            selected.Rows.Clear();
            for (int r = Math.Min(a, b); r <= Math.Max(a, b); r++) rows[r].Selected = true;
        }

        private void SelectColumnRange(ColumnHeader a, ColumnHeader b)
        {
            int d0 = Math.Min(a.VisiblePosition, b.VisiblePosition), d1 = Math.Max(a.VisiblePosition, b.VisiblePosition);
            selected.Columns.Clear();
            foreach (DataGridViewColumn c in Columns)
            {
                if (c.Visible && c.DisplayIndex >= d0 && c.DisplayIndex <= d1) UltraGridColumn.Of(this, c).Header.Selected = true;
            }
        }

        private void PruneSelection()
        {
            selected.Cells.RemoveWhere(c => c.Row.Index < 0 || c.Column.Index < 0);
            selected.Rows.RemoveWhere(r => r.Index < 0);
            selected.Columns.RemoveWhere(h => h.Column.Index < 0);
        }

        private bool IsSelectedCell(int row, int col)
        {
            if (selected.Columns.Count > 0 && selected.Columns.Contains(UltraGridColumn.Of(this, Columns[col]).Header)) return true;
            UltraGridRow w = PeekRow(row);
            if (w == null) return false;
            if (selected.Rows.Contains(w)) return true;
            UltraGridCell cell;
            return w.cells.TryGetValue(Columns[col].Name, out cell) && selected.Cells.Contains(cell);
        }
        #endregion

        #region mouse and keys
        protected override void OnMouseDown(MouseEventArgs e)
        {
            HitTestInfo hit = HitTest(e.X, e.Y);
            ExitEditMode(true);
            // Mono gives no focus back to a control its container still holds as active (as after a modal dialog)
            if (!Focused && CanFocus) Focus();
            bool onBorder = Cursor == Cursors.SizeWE || Cursor == Cursors.SizeNS;
            mouseDownLeft = e.Button == MouseButtons.Left;
            if (mouseDownLeft && !onBorder)
            {
                bool ctrl = (ModifierKeys & Keys.Control) != 0, shift = (ModifierKeys & Keys.Shift) != 0;
                BeginSelection();
                if (hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex >= 0 && hit.ColumnIndex >= 0)
                {
                    UltraGridCell cell = rows[hit.RowIndex].CellOf(Columns[hit.ColumnIndex]);
                    if (shift && anchorCell != null && anchorCell.Row.Index >= 0) { selected.Rows.Clear(); selected.Columns.Clear(); SelectCellRange(anchorCell, cell); }
                    else if (ctrl) { cell.Selected = !cell.Selected; anchorCell = cell; }
                    else { ClearSelection3(); cell.Selected = true; anchorCell = cell; }
                }
                else if (hit.Type == DataGridViewHitTestType.RowHeader && hit.RowIndex >= 0)
                {
                    UltraGridRow row = rows[hit.RowIndex];
                    if (shift && anchorRow != null && anchorRow.Index >= 0) { selected.Cells.Clear(); selected.Columns.Clear(); SelectRowRange(anchorRow.Index, row.Index); }
                    else if (ctrl) { selected.Cells.Clear(); selected.Columns.Clear(); row.Selected = !row.Selected; anchorRow = row; }
                    else { ClearSelection3(); row.Selected = true; anchorRow = row; }
                }
                else if (hit.Type == DataGridViewHitTestType.ColumnHeader && hit.ColumnIndex >= 0 && HeaderClickAction() == Infragistics.Win.UltraWinGrid.HeaderClickAction.Select)
                {
                    ColumnHeader h = UltraGridColumn.Of(this, Columns[hit.ColumnIndex]).Header;
                    if (shift && anchorCol != null && anchorCol.Column.Index >= 0) { selected.Cells.Clear(); selected.Rows.Clear(); SelectColumnRange(anchorCol, h); }
                    else if (ctrl) { selected.Cells.Clear(); selected.Rows.Clear(); h.Selected = !h.Selected; anchorCol = h; }
                    else { ClearSelection3(); h.Selected = true; anchorCol = h; }
                }
                settingCurrent = true;
                try { base.OnMouseDown(e); } finally { settingCurrent = false; }
                EndSelection();
            }
            else
            {
                settingCurrent = true;
                try { base.OnMouseDown(e); } finally { settingCurrent = false; }
            }
            // In this stub a click starts editing only on the right-hand 18-pixel strip of the
            // active drop-down cell, and typing never starts it, since BeginEdit returns false.
            // Otherwise only PerformAction(EnterEditMode) starts an edit. In Infragistics, by
            // default a click or a keystroke on an editable cell starts editing.
            if (mouseDownLeft && !onBorder && hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex >= 0 && hit.ColumnIndex >= 0)
            {
                UltraGridCell cell = ActiveCell;
                Rectangle r = GetCellDisplayRectangle(hit.ColumnIndex, hit.RowIndex, false);
                if (cell != null && cell.Row.Index == hit.RowIndex && cell.Column.Index == hit.ColumnIndex && cell.Column.IsDropDown && e.X >= r.Right - 18)
                {
                    if (EnterEditMode() && editCtl == editCombo) editCombo.DroppedDown = true;
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Mono's DataGridView sets its own cursor on each move (Default off its borders); the Infragistics grid shows its parent's cursor.
            if (Cursor == Cursors.Default) ResetCursor();
            if (!mouseDownLeft || e.Button != MouseButtons.Left || editCell != null) return;
            HitTestInfo hit = HitTest(e.X, e.Y);
            if (hit.RowIndex < 0 && hit.Type != DataGridViewHitTestType.ColumnHeader) return;
            BeginSelection();
            if (hit.Type == DataGridViewHitTestType.Cell && anchorCell != null && anchorCell.Row.Index >= 0 && selected.Cells.Count > 0 && hit.ColumnIndex >= 0)
                SelectCellRange(anchorCell, rows[hit.RowIndex].CellOf(Columns[hit.ColumnIndex]));
            else if (hit.Type == DataGridViewHitTestType.RowHeader && anchorRow != null && anchorRow.Index >= 0 && selected.Rows.Count > 0)
                SelectRowRange(anchorRow.Index, hit.RowIndex);
            else if (hit.Type == DataGridViewHitTestType.ColumnHeader && !AllowUserToOrderColumns && anchorCol != null && selected.Columns.Count > 0 && hit.ColumnIndex >= 0)
                SelectColumnRange(anchorCol, UltraGridColumn.Of(this, Columns[hit.ColumnIndex]).Header);
            EndSelection();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            mouseDownLeft = false;
            base.OnMouseUp(e);
            if (colMoved)
            {
                colMoved = false;
                savedOrder = ColumnsInOrder().ConvertAll(c => c.Name);
                AfterColPosChanged?.Invoke(this, new AfterColPosChangedEventArgs(PosChanged.Moved));
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (e.Button != MouseButtons.Left) return;
            HitTestInfo hit = HitTest(e.X, e.Y);
            if (hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex >= 0 && hit.ColumnIndex >= 0)
                DoubleClickCell?.Invoke(this, new DoubleClickCellEventArgs(rows[hit.RowIndex].CellOf(Columns[hit.ColumnIndex])));
            else if (hit.Type == DataGridViewHitTestType.ColumnHeader && hit.ColumnIndex >= 0)
                DoubleClickHeader?.Invoke(this, new DoubleClickHeaderEventArgs(UltraGridColumn.Of(this, Columns[hit.ColumnIndex]).Header));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            keyNav = true;
            try { base.OnKeyDown(e); } finally { keyNav = false; }
        }

        // Mono asks IsInputChar again after PreProcessMessage (.NET asks once per char): the char is pre-processed once here and handed on.
        public override bool PreProcessMessage(ref Message msg)
        {
            if (!onMono || msg.Msg != 0x102) return base.PreProcessMessage(ref msg);
            if (!base.PreProcessMessage(ref msg)) WndProc(ref msg);
            return true;
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (editCell != null && keyData == Keys.Escape) { ExitEditMode(false); return true; }
            keyNav = true;
            try { return base.ProcessDialogKey(keyData); } finally { keyNav = false; }
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (editCell != null && (CurrentCell == null || CurrentCell.RowIndex != editCell.Row.Index || CurrentCell.ColumnIndex != editCell.Column.Index)) ExitEditMode(true);
            if (!keyNav || settingCurrent) return;
            UltraGridCell cell = ActiveCell;
            if (cell == null) return;
            BeginSelection();
            if ((ModifierKeys & Keys.Shift) != 0 && anchorCell != null && anchorCell.Row.Index >= 0) { selected.Rows.Clear(); selected.Columns.Clear(); SelectCellRange(anchorCell, cell); }
            else { ClearSelection3(); cell.Selected = true; anchorCell = cell; }
            EndSelection();
        }

        protected override void OnLeave(EventArgs e)
        {
            ExitEditMode(true);
            base.OnLeave(e);
        }

        private HeaderClickAction HeaderClickAction()
        {
            HeaderClickAction a = layout.Bands[0].Override.HeaderClickAction;
            return a != Infragistics.Win.UltraWinGrid.HeaderClickAction.Default ? a : layout.Override.HeaderClickAction;
        }
        #endregion

        #region grid events
        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            base.OnDataBindingComplete(e);
            rowsVersion++;
            RestoreOrder();
            PruneSelection();
            if (e.ListChangedType == ListChangedType.Reset) InitializeLayout?.Invoke(this, new InitializeLayoutEventArgs(layout));
        }

        // Mono's DataGridView adds or drops no column when the bound table gains or loses one (.NET's and the grid's do).
        private IBindingList schemaList;
        // The source the code bound, not the wrapper that brings its list changes to the grid's thread (bound at once: rows
        // from the bare source could change on a pool thread while the grid drops them).
        public new object DataSource
        {
            get { UiThreadSource w = base.DataSource as UiThreadSource; return w != null ? w.DataSource : base.DataSource; }
            set { base.DataSource = value is BindingSource ? new UiThreadSource(this, value) : value; }
        }

        protected override void OnDataSourceChanged(EventArgs e)
        {
            base.OnDataSourceChanged(e);
            if (schemaList != null) schemaList.ListChanged -= SchemaChanged;
            schemaList = base.DataSource as IBindingList;
            if (schemaList != null) schemaList.ListChanged += SchemaChanged;
            SyncSchema();
        }

        // Mono's DataGridView rebuilds its rows on the thread a list change comes from (a table's AcceptChanges on a pool
        // thread resets it): such changes reach the grid on its own thread, and a reset that keeps the row count is dropped.
        private class UiThreadSource : BindingSource
        {
            private readonly UltraGrid owner;
            internal UiThreadSource(UltraGrid owner, object source)
            {
                this.owner = owner;
                DataSource = source;
                // Mono's BindingSource rebuilds its list whenever its source's current item changes (as on a cell edit); .NET's does not.
                MethodInfo m = onMono ? typeof(BindingSource).GetMethod("OnParentCurrencyManagerChanged", Priv) : null;
                CurrencyManager cm = ((ICurrencyManagerProvider)source).CurrencyManager;
                if (m != null && cm != null) cm.CurrentItemChanged -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), this, m);
            }

            protected override void OnListChanged(ListChangedEventArgs e)
            {
                if (owner == null || !owner.InvokeRequired) { base.OnListChanged(e); return; }
                if (e.ListChangedType == ListChangedType.Reset && Count == owner.BaseRows.Count) return;
                owner.BeginInvoke((MethodInvoker)(() => base.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1))));
            }
        }

        private void SchemaChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted
                || e.ListChangedType == ListChangedType.PropertyDescriptorChanged) SyncSchema();
        }

        // Bound columns follow the source's properties in the source's order: a column of an earlier source or under an old
        // name goes, a new one comes at its place, or at the end once an order is saved (Mono can't insert a column, and keeps
        // a column bound by its property's index, so the ones from a new or a removed column on are added again; the saved
        // order is put back, and then holds the columns there are now, so a removed one doesn't take its old place when its
        // name comes again). A table's column shows its caption, read again on each change (a rename's ResetBindings).
        private void SyncSchema()
        {
            ITypedList tl = base.DataSource as ITypedList;
            if (tl == null) return;
            PropertyDescriptorCollection props = tl.GetItemProperties(null);
            int removed = Columns.Count;
            for (int i = Columns.Count - 1; i >= 0; i--)
                if (!string.IsNullOrEmpty(Columns[i].DataPropertyName) && props.Find(Columns[i].DataPropertyName, false) == null) { Columns.RemoveAt(i); removed = i; }
            List<DataGridViewColumn> want = new List<DataGridViewColumn>();
            foreach (PropertyDescriptor pd in props)
            {
                DataGridViewColumn c = Columns[pd.Name];
                if (c == null) { c = new DataGridViewTextBoxColumn(); c.Name = c.DataPropertyName = c.HeaderText = pd.Name; }
                want.Add(c);
            }
            int k = 0;
            while (k < removed && k < want.Count && k < Columns.Count && Columns[k] == want[k]) k++;
            for (int i = Columns.Count - 1; i >= k; i--) if (want.Contains(Columns[i])) Columns.RemoveAt(i);
            for (int i = k; i < want.Count; i++) Columns.Add(want[i]);
            object list = base.DataSource;
            while (list is BindingSource) list = ((BindingSource)list).List;
            DataTable t = (list as DataView)?.Table;
            foreach (DataGridViewColumn c in want) if (t != null && t.Columns.Contains(c.DataPropertyName)) ColumnOf(c).Header.Caption = t.Columns[c.DataPropertyName].Caption;
            RestoreOrder();
            if (savedOrder != null) savedOrder = ColumnsInOrder().ConvertAll(c => c.Name);
        }

        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            base.OnColumnAdded(e);
            // Every column is made unsortable, so a header click never sorts in this stub; only
            // HeaderClickAction.Select has any effect. In Infragistics, HeaderClickAction
            // SortSingle or SortMulti sorts the rows on a header click.
            e.Column.SortMode = DataGridViewColumnSortMode.NotSortable;
            EnsureState();
            if (!string.IsNullOrEmpty(e.Column.Name) && columnState.ContainsKey(e.Column.Name)) ColumnOf(e.Column);
        }

        protected override void OnColumnRemoved(DataGridViewColumnEventArgs e)
        {
            if (editCell != null && editCell.Column.C == e.Column) ExitEditMode(false);
            base.OnColumnRemoved(e);
            PruneSelection();
        }

        protected override void OnRowsRemoved(DataGridViewRowsRemovedEventArgs e)
        {
            rowsVersion++;
            if (editCell != null && editCell.Row.Index < 0) { editCell = null; editCtl.Visible = false; editCtl = null; AfterExitEditMode?.Invoke(this, EventArgs.Empty); }
            base.OnRowsRemoved(e);
            // Mono resets the rows by clearing them and adding them again from the list (as on a table's AcceptChanges):
            // the selection keeps its rows until they are back, as the grid's does.
            if (base.Rows.Count > 0 || ListCount == 0) PruneSelection();
        }

        protected override void OnRowsAdded(DataGridViewRowsAddedEventArgs e)
        {
            base.OnRowsAdded(e);
            rowsVersion++;
            if (base.Rows.Count == ListCount) PruneSelection();
        }

        private int ListCount { get { CurrencyManager cm = Manager; return cm == null ? 0 : cm.List.Count; } }

        protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnDisplayIndexChanged(e);
            if (mouseDownLeft && quiet == 0) colMoved = true;
            PlaceEditor();
        }

        protected override void OnRowHeightChanged(DataGridViewRowEventArgs e)
        {
            base.OnRowHeightChanged(e);
            PlaceEditor();
            if (quiet > 0 || e.Row.Index < 0) return;
            UltraGridRow row = RowOf(e.Row);
            row.KeepHeight(e.Row.Height);
            AfterRowResize?.Invoke(this, new RowEventArgs(row));
        }

        /// <summary>
        /// When the user resizes a column, this stub raises no AfterColPosChanged. Infragistics
        /// raises that event with PosChanged.Sized.
        /// </summary>
        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            PlaceEditor();
        }

        protected override void OnScroll(ScrollEventArgs e)
        {
            base.OnScroll(e);
            PlaceEditor();
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll) AfterColRegionScroll?.Invoke(this, new ColScrollRegionEventArgs());
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            PlaceEditor();
            AfterColRegionSize?.Invoke(this, new ColScrollRegionEventArgs());
        }

        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
        }
        #endregion

        #region painting
        internal void Watch(Appearance a)
        {
            if (a != null && watched.Add(a)) a.Changed += (s, e) => { if (s == layout.AppearanceOrNull) ApplyLayoutAppearance(); Invalidate(); };
        }

        internal void ApplyLayoutAppearance()
        {
            Appearance a = layout.AppearanceOrNull;
            if (a != null && !a.BackColor.IsEmpty && BackgroundColor != a.BackColor) BackgroundColor = a.BackColor;
        }

        internal void InvalidateColumn(int index) { if (index >= 0) base.InvalidateColumn(index); }

        internal void InvalidateCellOf(UltraGridCell cell)
        {
            if (cell.Row.Index >= 0 && cell.Column.Index >= 0) InvalidateCell(cell.Column.Index, cell.Row.Index);
        }

        private Font CellFont(UltraGridCell cell)
        {
            Font f = Font;
            foreach (Appearance a in new[] { layout.Override.CellOrNull, layout.Bands[0].Override.CellOrNull, cell.Column.CellAppearanceOrNull, cell.AppearanceOrNull })
            {
                Font r = a == null ? null : a.FontData.Resolve(f);
                if (r != null) f = r;
            }
            return f;
        }

        private static void Apply(Appearance a, DataGridViewCellStyle s, Font baseFont)
        {
            if (a == null) return;
            if (!a.BackColor.IsEmpty) s.BackColor = a.BackColor;
            if (!a.ForeColor.IsEmpty) s.ForeColor = a.ForeColor;
            Font f = a.FontData.Resolve(s.Font ?? baseFont);
            if (f != null) s.Font = f;
            if (a.TextHAlign != HAlign.Default || a.TextVAlign != VAlign.Default)
            {
                bool top = a.TextVAlign == VAlign.Top, center = a.TextHAlign == HAlign.Center;
                s.Alignment = top ? (center ? DataGridViewContentAlignment.TopCenter : DataGridViewContentAlignment.TopLeft)
                                  : (center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft);
            }
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= base.Rows.Count) return;
            DataGridViewColumn dc = Columns[e.ColumnIndex];
            UltraGridColumn col = UltraGridColumn.Of(this, dc);
            UltraGridCell cell = PeekCell(e.RowIndex, e.ColumnIndex);
            DataGridViewCellStyle s = e.CellStyle;
            Apply(layout.Override.CellOrNull, s, Font);
            Apply(layout.Bands[0].Override.CellOrNull, s, Font);
            Apply(col.CellAppearanceOrNull, s, Font);
            if (cell != null) Apply(cell.AppearanceOrNull, s, Font);
            bool isCurrent = CurrentCell != null && CurrentCell.RowIndex == e.RowIndex && CurrentCell.ColumnIndex == e.ColumnIndex;
            if (IsSelectedCell(e.RowIndex, e.ColumnIndex))
            {
                Appearance sel = layout.Override.SelectedCellOrNull;
                s.BackColor = sel != null && !sel.BackColor.IsEmpty ? sel.BackColor : SystemColors.Highlight;
                s.ForeColor = sel != null && !sel.ForeColor.IsEmpty ? sel.ForeColor : SystemColors.HighlightText;
            }
            if (isCurrent && Focused) Apply(layout.Override.ActiveCellOrNull, s, Font);
            s.SelectionBackColor = s.BackColor;
            s.SelectionForeColor = s.ForeColor;
            if (col.IsDropDown && col.ValueList != null) { e.Value = DisplayText(col, e.Value); e.FormattingApplied = true; }
            else if (col.Style == ColumnStyle.CheckBox) { e.Value = ""; e.FormattingApplied = true; }
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
            if (e.Handled) return;
            if (e.RowIndex >= 0 && e.ColumnIndex < 0) { PaintRowSelector(e); return; }
            if (e.RowIndex < 0 && e.ColumnIndex >= 0)
            {
                UltraGridColumn col = UltraGridColumn.Of(this, Columns[e.ColumnIndex]);
                Apply(layout.Override.HeaderOrNull, e.CellStyle, Font);
                Apply(col.Header.AppearanceOrNull, e.CellStyle, Font);
                if (selected.Columns.Contains(col.Header)) { e.CellStyle.BackColor = SystemColors.Highlight; e.CellStyle.ForeColor = SystemColors.HighlightText; }
                e.CellStyle.SelectionBackColor = e.CellStyle.BackColor;
                return;
            }
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            UltraGridColumn c = UltraGridColumn.Of(this, Columns[e.ColumnIndex]);
            if (c.Style == ColumnStyle.CheckBox)
            {
                e.PaintBackground(e.ClipBounds, false);
                object v = GetCellValue(rows[e.RowIndex].CellOf(c.C));
                bool check;
                bool.TryParse(Convert.ToString(v), out check);
                Rectangle b = e.CellBounds;
                ControlPaint.DrawCheckBox(e.Graphics, b.X + (b.Width - 13) / 2, b.Y + (b.Height - 13) / 2, 13, 13, check ? ButtonState.Checked : ButtonState.Normal);
                e.Handled = true;
            }
            else if (c.IsDropDown && CurrentCell != null && CurrentCell.RowIndex == e.RowIndex && CurrentCell.ColumnIndex == e.ColumnIndex && editCell == null)
            {
                e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
                Rectangle b = e.CellBounds;
                ControlPaint.DrawComboButton(e.Graphics, new Rectangle(b.Right - 18, b.Y + 1, 17, b.Height - 3), ButtonState.Normal);
                e.Handled = true;
            }
            else if (e.FormattedValue is string && ((string)e.FormattedValue).Length > 0 && (e.PaintParts & DataGridViewPaintParts.ContentForeground) != 0)
            {
                // Mono draws no text whose line is taller than the cell (the 11pt cell font in a 21-pixel row): it is drawn here.
                e.Paint(e.ClipBounds, e.PaintParts & ~DataGridViewPaintParts.ContentForeground);
                DataGridViewCellStyle s = e.CellStyle;
                int a = s.Alignment == DataGridViewContentAlignment.NotSet ? 16 : (int)s.Alignment;
                using (StringFormat f = new StringFormat())
                using (SolidBrush b = new SolidBrush((e.State & DataGridViewElementStates.Selected) != 0 ? s.SelectionForeColor : s.ForeColor))
                {
                    f.LineAlignment = a < 16 ? StringAlignment.Near : a < 256 ? StringAlignment.Center : StringAlignment.Far;
                    f.Alignment = (a & 0x111) != 0 ? StringAlignment.Near : (a & 0x222) != 0 ? StringAlignment.Center : StringAlignment.Far;
                    if (s.WrapMode != DataGridViewTriState.True) f.FormatFlags |= StringFormatFlags.NoWrap;
                    f.Trimming = StringTrimming.EllipsisCharacter;
                    Rectangle r = e.CellBounds;
                    r.Inflate(-2, -1);
                    e.Graphics.DrawString((string)e.FormattedValue, s.Font, b, r, f);
                }
                e.Handled = true;
            }
        }

        private void PaintRowSelector(DataGridViewCellPaintingEventArgs e)
        {
            UltraGridRow row = PeekRow(e.RowIndex);
            Appearance ov = layout.Override.RowSelectorOrNull, band = layout.Bands[0].Override.RowSelectorOrNull;
            Appearance own = row == null ? null : row.RowSelectorAppearanceOrNull;
            Color back = SystemColors.Control, fore = SystemColors.ControlText;
            Font font = Font;
            Image image = null;
            foreach (Appearance a in new[] { ov, band, own })
            {
                if (a == null) continue;
                if (!a.BackColor.IsEmpty) back = a.BackColor;
                if (!a.ForeColor.IsEmpty) fore = a.ForeColor;
                font = a.FontData.Resolve(font) ?? font;
                if (a == own) image = a.ImageBackground;
            }
            if (row != null && selected.Rows.Contains(row)) { back = SystemColors.Highlight; fore = SystemColors.HighlightText; }
            Rectangle b = e.CellBounds;
            using (SolidBrush br = new SolidBrush(back)) e.Graphics.FillRectangle(br, b);
            if (image != null) e.Graphics.DrawImage(image, b);
            e.Graphics.DrawLine(SystemPens.ControlDark, b.Left, b.Bottom - 1, b.Right - 1, b.Bottom - 1);
            e.Graphics.DrawLine(SystemPens.ControlDark, b.Right - 1, b.Top, b.Right - 1, b.Bottom - 1);
            RowSelectorNumberStyle ns = layout.Bands[0].Override.RowSelectorNumberStyle != RowSelectorNumberStyle.Default ? layout.Bands[0].Override.RowSelectorNumberStyle : layout.Override.RowSelectorNumberStyle;
            // Only RowIndex draws a number here, the row's index plus one, so row 0 shows 1; any
            // other style leaves the selector blank. Infragistics can also number rows by their
            // visible index or their list index.
            if (ns == RowSelectorNumberStyle.RowIndex)
                TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(), font, b, fore, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            e.Handled = true;
        }
        #endregion
    }
}
