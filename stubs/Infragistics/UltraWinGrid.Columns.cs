// Stand-in for the Infragistics WinForms controls: grid columns and column headers, wrapping DataGridView columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly UltraGrid grid;
        internal ColumnsCollection(UltraGrid grid) { this.grid = grid; }

        public int Count { get { return grid == null ? 0 : grid.Columns.Count; } }
        public UltraGridColumn this[int index] { get { return UltraGridColumn.Of(grid, grid.Columns[index]); } }

        public UltraGridColumn this[string key]
        {
            get
            {
                DataGridViewColumn c = grid == null || key == null ? null : grid.Columns[key];
                if (c == null) throw new ArgumentException("Key not found: " + key, "key");
                return UltraGridColumn.Of(grid, c);
            }
        }

        public IEnumerator<UltraGridColumn> GetEnumerator()
        {
            for (int i = 0; i < Count; i++) yield return this[i];
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    // Keeps the column's grid settings by key, so they outlive the DataGridView regenerating its bound columns.
    public class UltraGridColumn
    {
        internal DataGridViewColumn C;
        internal readonly UltraGrid G;
        private ColumnHeader header;
        private ColumnStyle style;
        private DefaultableBoolean cellMultiLine;
        private IValueList valueList;
        private Appearance cellAppearance;
        private int? width, minWidth;
        private bool? hidden, frozen;
        private string caption;

        internal UltraGridColumn(UltraGrid g, DataGridViewColumn c) { G = g; C = c; }

        internal static UltraGridColumn Of(UltraGrid g, DataGridViewColumn c) { return g.ColumnOf(c); }

        // Moves the settings made so far onto a regenerated DataGridView column of the same key.
        internal void Attach(DataGridViewColumn c)
        {
            C = c;
            c.Tag = this;
            if (minWidth.HasValue) c.MinimumWidth = minWidth.Value;
            if (width.HasValue) c.Width = Math.Max(width.Value, c.MinimumWidth);
            if (hidden.HasValue) Hidden = hidden.Value;
            if (frozen.HasValue) Header.Fixed = frozen.Value;
            if (caption != null) c.HeaderText = caption;
            if (cellMultiLine != DefaultableBoolean.Default) CellMultiLine = cellMultiLine;
        }

        public string Key { get { return C.Name; } }
        public int Index { get { return G.Has(C) ? C.Index : -1; } }
        public bool IsReadOnly { get { return C.ReadOnly; } }
        public ColumnHeader Header { get { return header ?? (header = new ColumnHeader(this)); } }

        public int Width
        {
            get { return C.Width; }
            set { width = value; C.Width = Math.Max(value, C.MinimumWidth); }
        }

        public int MinWidth
        {
            get { return C.MinimumWidth; }
            set { minWidth = Math.Max(2, value); C.MinimumWidth = minWidth.Value; }
        }

        public bool Hidden
        {
            get { return !C.Visible; }
            set
            {
                hidden = value;
                if (value && G.CurrentCell != null && G.CurrentCell.ColumnIndex == C.Index && G.Has(C)) G.LeaveColumn(C);
                try { C.Visible = !value; } catch (InvalidOperationException) { }
            }
        }

        internal bool? FrozenSetting { set { frozen = value; } }
        internal string CaptionSetting { set { caption = value; } }

        public ColumnStyle Style
        {
            get { return style; }
            set { if (style != value) { G.ExitEditMode(true); style = value; G.InvalidateColumn(Index); } }
        }

        public IValueList ValueList
        {
            get { return valueList; }
            set { valueList = value; G.InvalidateColumn(Index); }
        }

        public Activation CellActivation { get; set; }
        /// <summary>
        /// This stub only keeps this value. Infragistics uses it to decide what a click on a cell
        /// does, such as entering edit mode or selecting the row or the cell.
        /// </summary>
        public CellClickAction CellClickAction { get; set; }
        /// <summary>
        /// This stub only keeps this value. In Infragistics it is the name under which the column
        /// chooser lists the column.
        /// </summary>
        public string ColumnChooserCaption { get; set; }

        public DefaultableBoolean CellMultiLine
        {
            get { return cellMultiLine; }
            set
            {
                cellMultiLine = value;
                C.DefaultCellStyle.WrapMode = value == DefaultableBoolean.True ? DataGridViewTriState.True : DataGridViewTriState.False;
            }
        }

        public Appearance CellAppearance
        {
            get { if (cellAppearance == null) CellAppearance = new Appearance(); return cellAppearance; }
            set { cellAppearance = value; G.Watch(value); G.InvalidateColumn(Index); }
        }
        internal Appearance CellAppearanceOrNull { get { return cellAppearance; } }

        internal bool IsDropDown { get { return style == ColumnStyle.DropDown || style == ColumnStyle.DropDownList; } }
    }

    public class ColumnHeader
    {
        private readonly UltraGridColumn column;
        private Appearance appearance;

        internal ColumnHeader(UltraGridColumn column) { this.column = column; }

        public UltraGridColumn Column { get { return column; } }

        public string Caption
        {
            get { return column.C.HeaderText; }
            set { column.CaptionSetting = value; column.C.HeaderText = value; }
        }

        public bool Fixed
        {
            get { return column.C.Frozen; }
            set { column.FrozenSetting = value; try { column.C.Frozen = value; } catch (InvalidOperationException) { } }
        }

        /// <summary>
        /// This stub only keeps this value and draws no fixing button in the header. In
        /// Infragistics this setting decides whether the header shows the button that lets the user
        /// fix the column in place.
        /// </summary>
        public FixedHeaderIndicator FixedHeaderIndicator { get; set; }

        // The place among all the band's columns, hidden ones included, counted from 0.
        public int VisiblePosition
        {
            get { return column.C.DisplayIndex; }
            set { column.G.SetVisiblePosition(column, value); }
        }

        public int VisiblePositionWithinBand { get { return column.C.DisplayIndex; } }
        public int Height { get { return column.G.ColumnHeadersHeight; } }
        public Size SizeResolved { get { return new Size(column.C.Width, column.G.ColumnHeadersHeight); } }

        public bool Selected
        {
            get { return column.G.Selected.Columns.Contains(this); }
            set { column.G.Selected.Columns.Set(this, value); }
        }

        public Appearance Appearance
        {
            get
            {
                if (appearance == null) { appearance = new Appearance(); column.G.Watch(appearance); }
                return appearance;
            }
        }
        internal Appearance AppearanceOrNull { get { return appearance; } }
    }
}
