// Stand-in for the Infragistics WinForms controls: grid rows, cells and selection, wrapping DataGridView rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGrid grid;
        internal RowsCollection(UltraGrid grid) { this.grid = grid; }

        public int Count { get { return grid.BaseRows.Count; } }
        public UltraGridRow this[int index] { get { return grid.RowOf(grid.BaseRows[index]); } }

        public IEnumerator<UltraGridRow> GetEnumerator()
        {
            for (int i = 0; i < Count; i++) yield return this[i];
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    // One per data row: bound rows are keyed by their DataRow, so a row keeps its settings when the
    // DataGridView rebuilds its rows from the data source.
    public class UltraGridRow
    {
        private DataGridViewRow r;
        internal readonly UltraGrid G;
        internal readonly DataRow Key;
        internal readonly Dictionary<string, UltraGridCell> cells = new Dictionary<string, UltraGridCell>();
        private Appearance rowSelectorAppearance;
        private CellsCollection cellsCollection;
        private int? height;

        internal UltraGridRow(UltraGrid g, DataGridViewRow r, DataRow key) { G = g; this.r = r; Key = key; }

        internal static UltraGridRow Of(UltraGrid g, DataGridViewRow r) { return g.RowOf(r); }

        internal DataGridViewRow R
        {
            get
            {
                if (Key == null || G.Has(r)) return r;
                int i = G.IndexOfDataRow(Key);
                if (i >= 0) Attach(G.BaseRows[i]);
                return r;
            }
        }

        internal DataGridViewRow Current { get { return r; } }

        internal void Attach(DataGridViewRow row)
        {
            r = row;
            row.Tag = this;
            if (height.HasValue && row.Height != height.Value) G.Quiet(() => row.Height = Math.Min(65536, Math.Max(height.Value, row.MinimumHeight)));
        }

        // The cell kept for column c; none when it was made for a removed column of that name.
        internal UltraGridCell CachedCell(DataGridViewColumn c)
        {
            UltraGridCell cell;
            return cells.TryGetValue(c.Name, out cell) && cell.Column.C == c ? cell : null;
        }

        internal UltraGridCell CellOf(DataGridViewColumn c)
        {
            UltraGridCell cell = CachedCell(c);
            if (cell == null) { cell = new UltraGridCell(this, UltraGridColumn.Of(G, c)); cells[c.Name] = cell; }
            return cell;
        }

        public int Index { get { DataGridViewRow x = R; return G.Has(x) ? x.Index : -1; } }
        public CellsCollection Cells { get { return cellsCollection ?? (cellsCollection = new CellsCollection(this)); } }

        public int Height
        {
            get { return R.Height; }
            set { height = value; R.Height = Math.Min(65536, Math.Max(value, R.MinimumHeight)); }
        }

        internal void KeepHeight(int h) { height = h; }

        public bool Selected
        {
            get { return G.Selected.Rows.Contains(this); }
            set { G.Selected.Rows.Set(this, value); }
        }

        public void PerformAutoSize()
        {
            int i = Index;
            if (i >= 0) G.AutoResizeRow(i, DataGridViewAutoSizeRowMode.AllCells);
        }

        public Appearance RowSelectorAppearance
        {
            get
            {
                if (rowSelectorAppearance == null) { rowSelectorAppearance = new Appearance(); G.Watch(rowSelectorAppearance); }
                return rowSelectorAppearance;
            }
        }
        internal Appearance RowSelectorAppearanceOrNull { get { return rowSelectorAppearance; } }
    }

    public class CellsCollection : IEnumerable<UltraGridCell>
    {
        private readonly UltraGridRow row;
        internal CellsCollection(UltraGridRow row) { this.row = row; }

        public int Count { get { return row.G.Columns.Count; } }
        public UltraGridCell this[int index] { get { return row.CellOf(row.G.Columns[index]); } }
        public UltraGridCell this[UltraGridColumn column] { get { return row.CellOf(column.C); } }

        public UltraGridCell this[string key]
        {
            get
            {
                DataGridViewColumn c = key == null ? null : row.G.Columns[key];
                if (c == null) throw new ArgumentException("Key not found: " + key, "key");
                return row.CellOf(c);
            }
        }

        public IEnumerator<UltraGridCell> GetEnumerator()
        {
            for (int i = 0; i < Count; i++) yield return this[i];
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class UltraGridCell
    {
        private readonly UltraGridRow row;
        private readonly UltraGridColumn column;
        private Activation? activation;
        private Appearance appearance;

        internal UltraGridCell(UltraGridRow row, UltraGridColumn column) { this.row = row; this.column = column; }

        public UltraGridRow Row { get { return row; } }
        public UltraGridColumn Column { get { return column; } }
        internal UltraGrid G { get { return row.G; } }

        public object Value
        {
            get { return G.GetCellValue(this); }
            set { G.SetCellValue(this, value); }
        }

        // The shown text: the editor's text while editing, else the value or its value-list text.
        public string Text { get { return IsInEditMode ? G.EditorText : G.DisplayText(column, Value); } }

        public Activation Activation
        {
            get { return activation ?? column.CellActivation; }
            set { activation = value; }
        }

        public Appearance Appearance
        {
            get
            {
                if (appearance == null) Appearance = new Appearance();
                return appearance;
            }
            set { appearance = value; G.Watch(value); G.InvalidateCellOf(this); }
        }
        internal Appearance AppearanceOrNull { get { return appearance; } }

        public bool Selected
        {
            get { return G.Selected.Cells.Contains(this); }
            set { G.Selected.Cells.Set(this, value); }
        }

        public bool IsInEditMode { get { return G.EditCell == this; } }
        public void Activate() { G.ActiveCell = this; }
        public int Height { get { return row.Height; } }
        public int Width { get { return column.Width; } }
        public EmbeddableEditorBase EditorResolved { get { return G.Editor; } }

        public int SelStart
        {
            get { return IsInEditMode ? G.Editor.SelectionStart : 0; }
            set { if (IsInEditMode) G.Editor.SelectionStart = value; }
        }

        /// <summary>
        /// SelLength can only be read in this stub and is zero outside edit mode; the Infragistics
        /// cell property can also be set.
        /// </summary>
        public int SelLength { get { return IsInEditMode ? G.Editor.SelectionLength : 0; } }
    }

    public class Selected
    {
        internal Selected(UltraGrid grid)
        {
            Cells = new SelectedCellsCollection(grid);
            Rows = new SelectedRowsCollection(grid);
            Columns = new SelectedColsCollection(grid);
        }

        public SelectedCellsCollection Cells { get; }
        public SelectedRowsCollection Rows { get; }
        public SelectedColsCollection Columns { get; }
    }

    // An ordered set; every change repaints the grid and raises AfterSelectChange.
    public abstract class SelectedItems<T> : IEnumerable<T> where T : class
    {
        internal readonly UltraGrid grid;
        private readonly List<T> list = new List<T>();
        private readonly HashSet<T> set = new HashSet<T>();

        internal SelectedItems(UltraGrid grid) { this.grid = grid; }

        public int Count { get { return list.Count; } }
        public T this[int index] { get { return list[index]; } }
        internal bool Contains(T item) { return set.Contains(item); }

        public void Clear()
        {
            if (list.Count == 0) return;
            list.Clear();
            set.Clear();
            grid.SelectionChanged();
        }

        internal void Set(T item, bool selected)
        {
            if (selected == set.Contains(item)) return;
            if (selected) { set.Add(item); list.Add(item); } else { set.Remove(item); list.Remove(item); }
            grid.SelectionChanged();
        }

        internal void RemoveWhere(Predicate<T> stale)
        {
            if (list.RemoveAll(stale) > 0) { set.RemoveWhere(stale); grid.SelectionChanged(); }
        }

        public IEnumerator<T> GetEnumerator() { return ((IEnumerable<T>)list.ToArray()).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class SelectedCellsCollection : SelectedItems<UltraGridCell>
    {
        internal SelectedCellsCollection(UltraGrid grid) : base(grid) { }

        public void AddRange(UltraGridCell[] cells)
        {
            grid.BeginSelection();
            foreach (UltraGridCell c in cells) Set(c, true);
            grid.EndSelection();
        }
    }

    /// <summary>
    /// This stub has no Add or AddRange for rows, which the Infragistics collection offers; rows
    /// are selected here only through UltraGridRow.Selected.
    /// </summary>
    public class SelectedRowsCollection : SelectedItems<UltraGridRow>
    {
        internal SelectedRowsCollection(UltraGrid grid) : base(grid) { }
    }

    public class SelectedColsCollection : SelectedItems<ColumnHeader>
    {
        internal SelectedColsCollection(UltraGrid grid) : base(grid) { }
        public void Add(ColumnHeader header) { Set(header, true); }
    }
}
