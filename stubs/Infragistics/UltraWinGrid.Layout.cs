// Stand-in for the Infragistics WinForms controls: grid layout, bands, overrides and scroll regions over a DataGridView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridLayout
    {
        private readonly UltraGrid grid;
        private Appearance appearance;
        private Scrollbars scrollbars;

        internal UltraGridLayout(UltraGrid grid)
        {
            this.grid = grid;
            Bands = new BandsCollection(grid);
            Override = new UltraGridOverride(grid);
            ColScrollRegions = new ColScrollRegionsCollection(grid);
            RowScrollRegions = new RowScrollRegionsCollection(grid);
            GroupByBox = new GroupByBox();
            BandsSerializer = new BandsSerializer(Bands);
        }

        public BandsCollection Bands { get; }
        public UltraGridOverride Override { get; }
        public RowsCollection Rows { get { return grid.Rows; } }
        public ColScrollRegionsCollection ColScrollRegions { get; }
        public RowScrollRegionsCollection RowScrollRegions { get; }
        public GroupByBox GroupByBox { get; }
        public BandsSerializer BandsSerializer { get; }

        // Its BackColor paints the area outside the cells.
        public Appearance Appearance
        {
            get { if (appearance == null) Appearance = new Appearance(); return appearance; }
            set { appearance = value; grid.Watch(value); grid.ApplyLayoutAppearance(); }
        }
        internal Appearance AppearanceOrNull { get { return appearance; } }

        // Kept only: the grid's rows scroll with the wheel, the keys and a vertical bar whatever it says (Mono's DataGridView
        // without its vertical bar scrolls no rows once rebound).
        public Scrollbars Scrollbars
        {
            get { return scrollbars; }
            set { scrollbars = value; }
        }

        public UIElementBorderStyle BorderStyle { get; set; }
        public DefaultableBoolean CaptionVisible { get; set; }
        public string ClipboardCellDelimiter { get; set; }
        public string ClipboardCellSeparator { get; set; }
        public string ClipboardRowSeparator { get; set; }
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public bool UseFixedHeaders { get; set; }
        public ViewStyle ViewStyle { get; set; }
        public ViewStyleBand ViewStyleBand { get; set; }
    }

    public class BandsCollection : IEnumerable<UltraGridBand>
    {
        private readonly List<UltraGridBand> bands = new List<UltraGridBand>();
        private readonly UltraGrid grid;

        /// <summary>
        /// This starts with one band and never grows: Replace only swaps band zero, so Count stays
        /// one and no child bands are built, whereas Infragistics keeps a band for each level of
        /// hierarchical data.
        /// </summary>
        internal BandsCollection(UltraGrid grid)
        {
            this.grid = grid;
            UltraGridBand b = new UltraGridBand("", -1);
            b.Attach(grid);
            bands.Add(b);
        }

        public int Count { get { return bands.Count; } }
        public UltraGridBand this[int index] { get { return bands[index]; } }

        // A band made by designer code takes the place of the single band the grid shows.
        internal void Replace(UltraGridBand band)
        {
            band.Attach(grid);
            bands[0] = band;
        }

        public IEnumerator<UltraGridBand> GetEnumerator() { return bands.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class BandsSerializer
    {
        private readonly BandsCollection bands;
        internal BandsSerializer(BandsCollection bands) { this.bands = bands; }
        public void Add(UltraGridBand band) { bands.Replace(band); }
    }

    public class UltraGridBand
    {
        private UltraGrid grid;
        private ColumnsCollection columns;

        /// <summary>
        /// key and parentIndex are ignored in this stub, so the band has no key and no parent,
        /// unlike the Infragistics band, whose Key comes from this argument.
        /// </summary>
        public UltraGridBand(string key, int parentIndex)
        {
            Override = new UltraGridOverride(null);
        }

        internal void Attach(UltraGrid g)
        {
            grid = g;
            columns = new ColumnsCollection(g);
            Override.Attach(g);
        }

        public ColumnsCollection Columns { get { return columns ?? (columns = new ColumnsCollection(null)); } }
        public UltraGridOverride Override { get; }
        public int RowSelectorWidthResolved { get { return grid != null && grid.RowHeadersVisible ? grid.RowHeadersWidth : 0; } }
    }

    public class DragDropIndicatorSettings
    {
        public Image ImageTop { get; set; }
        public Image ImageBottom { get; set; }
    }

    public class GroupByBox
    {
        public Appearance Appearance { get; set; }
        public Appearance BandLabelAppearance { get; set; }
        public Appearance PromptAppearance { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public bool Hidden { get; set; }
    }

    // Settings of the layout or of a band; the ones the grid can show are passed to the DataGridView.
    public class UltraGridOverride
    {
        private UltraGrid grid;
        private Appearance activeCell, cell, editCell, header, row, rowSelector, rowSelectorHeader, selectedCell, cardArea, groupByRow, templateAddRow;
        private AllowColMoving allowColMoving;
        private RowSizing rowSizing;
        private DefaultableBoolean rowSelectors;
        private int rowSelectorWidth;
        private bool colMovingSet, rowSizingSet, rowSelectorsSet, rowSelectorWidthSet;

        internal UltraGridOverride(UltraGrid grid) { this.grid = grid; }

        internal void Attach(UltraGrid g)
        {
            grid = g;
            if (colMovingSet) AllowColMoving = allowColMoving;
            if (rowSizingSet) RowSizing = rowSizing;
            if (rowSelectorsSet) RowSelectors = rowSelectors;
            if (rowSelectorWidthSet) RowSelectorWidth = rowSelectorWidth;
            foreach (Appearance a in new[] { activeCell, cell, header, rowSelector, rowSelectorHeader, selectedCell }) g.Watch(a);
        }

        private Appearance Get(ref Appearance a) { if (a == null) { a = new Appearance(); grid?.Watch(a); } return a; }
        private void Set(ref Appearance a, Appearance v) { a = v; grid?.Watch(v); grid?.Invalidate(); }
        internal Appearance CellOrNull { get { return cell; } }
        internal Appearance ActiveCellOrNull { get { return activeCell; } }
        internal Appearance SelectedCellOrNull { get { return selectedCell; } }
        internal Appearance HeaderOrNull { get { return header; } }
        internal Appearance RowSelectorOrNull { get { return rowSelector; } }

        public Appearance ActiveCellAppearance { get { return Get(ref activeCell); } set { Set(ref activeCell, value); } }
        public Appearance CellAppearance { get { return Get(ref cell); } set { Set(ref cell, value); } }
        public Appearance EditCellAppearance { get { return Get(ref editCell); } set { Set(ref editCell, value); } }
        public Appearance HeaderAppearance { get { return Get(ref header); } set { Set(ref header, value); } }
        public Appearance RowAppearance { get { return Get(ref row); } set { Set(ref row, value); } }
        public Appearance RowSelectorAppearance { get { return Get(ref rowSelector); } set { Set(ref rowSelector, value); } }
        public Appearance RowSelectorHeaderAppearance { get { return Get(ref rowSelectorHeader); } set { Set(ref rowSelectorHeader, value); } }
        public Appearance SelectedCellAppearance { get { return Get(ref selectedCell); } set { Set(ref selectedCell, value); } }
        public Appearance CardAreaAppearance { get { return Get(ref cardArea); } set { Set(ref cardArea, value); } }
        public Appearance GroupByRowAppearance { get { return Get(ref groupByRow); } set { Set(ref groupByRow, value); } }
        public Appearance TemplateAddRowAppearance { get { return Get(ref templateAddRow); } set { Set(ref templateAddRow, value); } }

        public CellClickAction CellClickAction { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        public AllowMultiCellOperation AllowMultiCellOperations { get; set; }
        public RowSelectorNumberStyle RowSelectorNumberStyle { get; set; }
        public RowSelectorHeaderStyle RowSelectorHeaderStyle { get; set; }
        public HeaderStyle RowSelectorStyle { get; set; }
        public HeaderPlacement HeaderPlacement { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
        public int CellPadding { get; set; }
        public DragDropIndicatorSettings DragDropIndicatorSettings { get; } = new DragDropIndicatorSettings();

        public AllowColMoving AllowColMoving
        {
            get { return allowColMoving; }
            set { allowColMoving = value; colMovingSet = true; if (grid != null) grid.AllowUserToOrderColumns = value != AllowColMoving.NotAllowed; }
        }

        public RowSizing RowSizing
        {
            get { return rowSizing; }
            set { rowSizing = value; rowSizingSet = true; if (grid != null) grid.AllowUserToResizeRows = value == RowSizing.Free; }
        }

        public DefaultableBoolean RowSelectors
        {
            get { return rowSelectors; }
            set { rowSelectors = value; rowSelectorsSet = true; if (grid != null) grid.RowHeadersVisible = value != DefaultableBoolean.False; }
        }

        public int RowSelectorWidth
        {
            get { return grid != null ? grid.RowHeadersWidth : rowSelectorWidth; }
            set { rowSelectorWidth = value; rowSelectorWidthSet = true; if (grid != null) grid.RowHeadersWidth = Math.Max(4, value); }
        }
    }

    public class ColScrollRegion
    {
        private readonly UltraGrid grid;
        internal ColScrollRegion(UltraGrid grid) { this.grid = grid; }

        public int Position
        {
            get { return grid.HorizontalOffset; }
            set { grid.HorizontalOffset = value; }
        }

        public void ScrollColIntoView(UltraGridColumn column)
        {
            DataGridViewColumn c = column.C;
            if (!c.Visible || c.Frozen || c.Displayed) return;
            int x = 0;
            foreach (DataGridViewColumn o in grid.Columns) if (o.Visible && !o.Frozen && o.DisplayIndex < c.DisplayIndex) x += o.Width;
            grid.HorizontalOffset = x;
        }
    }

    public class ColScrollRegionsCollection
    {
        private readonly ColScrollRegion region;
        internal ColScrollRegionsCollection(UltraGrid grid) { region = new ColScrollRegion(grid); }
        /// <summary>
        /// Count is fixed at one and every index, even one out of range, gives the same region,
        /// while an Infragistics grid can be split into several column scroll regions;
        /// MaxColScrollRegions changes nothing here.
        /// </summary>
        public int Count { get { return 1; } }
        public ColScrollRegion this[int index] { get { return region; } }
    }

    public class RowScrollRegion
    {
        private readonly UltraGrid grid;
        internal RowScrollRegion(UltraGrid grid) { this.grid = grid; VisibleRows = new VisibleRowsCollection(grid); }

        public int ScrollPosition { get { return Math.Max(0, grid.FirstShownRow); } }

        public UltraGridRow FirstRow
        {
            get { int i = grid.FirstShownRow; return i < 0 ? null : grid.Rows[i]; }
            set { if (value != null) grid.FirstShownRow = value.Index; }
        }

        public VisibleRowsCollection VisibleRows { get; }
    }

    public class RowScrollRegionsCollection
    {
        private readonly RowScrollRegion region;
        internal RowScrollRegionsCollection(UltraGrid grid) { region = new RowScrollRegion(grid); }
        /// <summary>
        /// The same holds for row scroll regions: every index gives one region, whatever
        /// MaxRowScrollRegions holds.
        /// </summary>
        public int Count { get { return 1; } }
        public RowScrollRegion this[int index] { get { return region; } }
    }

    public class VisibleRow
    {
        internal VisibleRow(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; }
    }

    public class VisibleRowsCollection
    {
        private readonly UltraGrid grid;
        internal VisibleRowsCollection(UltraGrid grid) { this.grid = grid; }
        private int First { get { return grid.FirstShownRow; } }
        public int Count { get { return First < 0 ? 0 : Math.Min(grid.DisplayedRowCount(true), grid.Rows.Count - First); } }
        public VisibleRow this[int index] { get { return new VisibleRow(grid.Rows[First + index]); } }
    }
}
