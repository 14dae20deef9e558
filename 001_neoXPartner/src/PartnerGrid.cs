/*
 * PartnerGrid is a user control that wraps a PartnerUltraGrid, forwards many settings straight to
 * it, and adds column and cell read-only state, colouring and text narrowing on top. Assigning
 * Table binds a DataTable through a new BindingSource each time, and the old source is released in
 * the background. Column and cell colouring reuse appearance objects that are cloned once, on
 * first use, and then shared by every column or cell that gets them. When the bool constructor is
 * passed true, a separate horizontal scroll bar is kept in step with the grid's first column
 * scroll region, and the autoScrollH flag stops the update from re-entering. The grid's paste and
 * delete events are raised again with this control as the sender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace neoXPartner
{
	public partial class PartnerGrid : UserControl, IUIAppColorSet
	{
		private int rowSelectIndex;

		public readonly Color errorCellColor = Color.Pink;
		/// <summary>
		/// Back colour for cells while the control is read-only. Used by the ReadOnly setter and by
		/// GetEmptyCellBackColor.
		/// </summary>
		public readonly Color readOnlyCellColor = Color.FromArgb(240, 240, 240);

		private bool readOnly;

		private Cursor horArr;

		private Cursor verArr;

		private Cursor cross;

		private Cursor normal;

		/// <summary>
		/// Cache of row-selector bitmaps, keyed by Color.ToString(), so each colour is drawn once.
		/// SetRowHeaderColor adds entries and nothing here removes them.
		/// </summary>
		private Dictionary<string, Bitmap> rowHeaderColor = new Dictionary<string, Bitmap>();

		public const string DragDropId = "DragPresetRows 56bfaeec-8516-4586-b951-b2fce58a4ad7";

		/// <summary>
		/// Never null after the Table setter runs, because a null assignment is replaced with an
		/// empty DataTable.
		/// </summary>
		private DataTable table = new DataTable();

		/// <summary>
		/// Shared by every column and cell set to light grey. It is cloned from the first target's
		/// appearance, so later targets also take that first target's other appearance settings.
		/// </summary>
		private Infragistics.Win.Appearance lightGrayAppearance;

		private bool enableDalvenexHScroll;

		/// <summary>
		/// Re-entry guard used while partnerUltraGrid_AfterColRegionScroll writes the grid position
		/// into gridHBar.
		/// </summary>
		private bool autoScrollH;

		/// <summary>
		/// Stays null unless the control was built with PartnerGrid(true).
		/// </summary>
		private HScrollBar gridHBar;

		private bool enableChangeColumnCaption;

		private PartnerRichTextBox columnEdit;

		private bool cellDropDownOpen;

		//オートコンプリートモード用
		private bool auto = false;
		/// <summary>
		/// The BindingSource currently bound to the grid. Every Table assignment replaces it.
		/// </summary>
		private BindingSource bs;

		private bool mouseSelectAll;

		private int fullRowSelect;
		private int rowOldHeight;

		private bool selfM;

		private bool dropList;

		private bool drag;

		private bool bedrag;

		private int getRC;

		private int oldx = 99999;

		private int oldy = 99999;

		private bool isEnableDragRow;

		private int dragTick;

		private bool bArror = true;
		private Timer tdrag = new Timer();

		private List<int> columnsWidth = new List<int>();

		private int checkCellRowIndex;

		private string checkCellColumnName = "";
		private Dictionary<string, int> columnW = new Dictionary<string, int>();

		private List<UltraGridColumn> ugcCheckDropDown = new List<UltraGridColumn>();

		private IContainer components;
		private PartnerUltraGrid partnerUltraGrid;
		private bool autoClear;
		private Infragistics.Win.Appearance pinkAppearence;
		/// <summary>
		/// Shared appearance for columns given any colour except LightGray. Its back colour is
		/// fixed by GetEmptyCellBackColor when it is first created, so later ReadOnly changes do
		/// not update it.
		/// </summary>
		private Infragistics.Win.Appearance whiteAppearence;
		private Infragistics.Win.Appearance whiteSmokeAppearence;
		private bool autoSize;

		public bool EnableAddRow
		{
			get
			{
				return this.partnerUltraGrid.EnableAddRow;
			}
			set
			{
				this.partnerUltraGrid.EnableAddRow = value;
			}
		}
		public bool NotPasteDataInHideColumn
		{
			get
			{
				return this.partnerUltraGrid.NotPasteDataInHideColumn;
			}
			set
			{
				this.partnerUltraGrid.NotPasteDataInHideColumn = value;
			}
		}
		public List<int> ReadOnlyColumnIndexs
		{
			get
			{
				return this.partnerUltraGrid.ReadOnlyColumnIndexs;
			}
			set
			{
				this.partnerUltraGrid.ReadOnlyColumnIndexs = value;
			}
		}
		public bool PasteNewRow
		{
			get
			{
				return this.partnerUltraGrid.PasteNewRow;
			}
			set
			{
				this.partnerUltraGrid.PasteNewRow = value;
			}
		}
		public List<UltraGridCell> DoCells
		{
			get
			{
				return this.partnerUltraGrid.DoCells;
			}
		}
		public bool ShowRowHeader
		{
			get
			{
				return this.partnerUltraGrid.ShowRowHeader;
			}
			set
			{
				this.partnerUltraGrid.ShowRowHeader = value;
			}
		}
		public List<string> MatchColumns
		{
			get
			{
				return this.partnerUltraGrid.MatchColumns;
			}
			set
			{
				this.partnerUltraGrid.MatchColumns = value;
			}
		}

		/// <summary>
		/// Returns readOnlyCellColor while read-only and White otherwise.
		/// </summary>
		public Color GetEmptyCellBackColor()
		{
			return this.readOnly ? this.readOnlyCellColor : Color.White;
		}

		public bool ReadOnly
		{
			get
			{
				return this.readOnly;
			}
			set
			{
				// Order of steps: the grid flag is set first, then the cell colours, then column
				// moving and per-column edit state. Turning read-only off re-enables column moving
				// but leaves each column's CellActivation as it was. Columns made NoEdit therefore
				// stay that way until SetColumnReadOnly is called with false.
				this.readOnly = value;
				this.partnerUltraGrid.ReadOnly = this.readOnly;
				if (this.readOnly)
				{
					Color color = this.readOnlyCellColor;
					this.partnerUltraGrid.DisplayLayout.Override.CellAppearance.BackColor = color;
					this.partnerUltraGrid.DisplayLayout.Override.CellAppearance.BackColor2 = color;
				}
				else
				{
					this.partnerUltraGrid.DisplayLayout.Override.CellAppearance.BackColor = this.BackColor;
					this.partnerUltraGrid.DisplayLayout.Override.CellAppearance.BackColor2 = this.BackColor;
				}
				if (this.readOnly)
				{
					this.SetColumnMoveDisable();
					for (int i = 0; i < this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count; i++)
					{
						this.SetColumnReadOnly(i);
					}
				}
				else
				{
					this.SetColumnMoveEnable();
				}
			}
		}

		public bool EnableModifyFreeSizeDev
		{
			get
			{
				return this.partnerUltraGrid.EnableModifyFreeSizeDev;
			}
			set
			{
				this.partnerUltraGrid.EnableModifyFreeSizeDev = value;
			}
		}

		/// <summary>
		/// Matches on column Key in band 0. An unknown name changes nothing.
		/// </summary>
		public void SetColumnHeaderColor(string columnName, Color c)
		{
			foreach (UltraGridColumn column in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
			{
				if (column.Key == columnName)
				{
					column.Header.Appearance.BackColor = c;
					break;
				}
			}
		}

		/// <summary>
		/// Out-of-range rows are ignored. With remove set, the selector image is cleared and c is
		/// ignored.
		/// </summary>
		public void SetRowHeaderColor(int rowIndex, Color c, bool remove)
		{
			if (rowIndex < 0 || rowIndex >= this.partnerUltraGrid.Rows.Count)
			{
				return;
			}
			UltraGridRow row = this.partnerUltraGrid.Rows[rowIndex];
			if (remove)
			{
				row.RowSelectorAppearance.ImageBackground = null;
				return;
			}
			Bitmap bitmap;
			// Keys come from Color.ToString(), so a named colour and an equal ARGB colour get
			// separate cache entries.
			string key = c.ToString();
			if (this.rowHeaderColor.ContainsKey(key))
			{
				bitmap = this.rowHeaderColor[key];
			}
			else
			{
				// The 20x20 bitmap has a white-to-c gradient over its left 15 px and solid c over
				// its right 5 px. It is then stretched over the row selector.
				bitmap = new Bitmap(20, 20);
				Graphics graphics = Graphics.FromImage(bitmap);
				LinearGradientBrush gradientBrush = new LinearGradientBrush(new Rectangle(0, 0, 15, 20), Color.White, c, LinearGradientMode.Horizontal);
				graphics.FillRectangle(gradientBrush, new Rectangle(0, 0, 15, 20));
				SolidBrush solidBrush = new SolidBrush(c);
				graphics.FillRectangle(solidBrush, new Rectangle(15, 0, 5, 20));
				gradientBrush.Dispose();
				solidBrush.Dispose();
				graphics.Dispose();
				this.rowHeaderColor[key] = bitmap;
			}
			row.RowSelectorAppearance.ImageBackground = bitmap;
			row.RowSelectorAppearance.ImageBackgroundStyle = ImageBackgroundStyle.Stretched;
		}

		public DataTable Table
		{
			get
			{
				return this.table;
			}
			set
			{
				// Each assignment resets the custom-layout flag and builds a new BindingSource.
				// The previous source is detached and disposed on the thread pool, but only after
				// the grid has been switched to the new one.
				this.IsCustomLayout = false;
				this.table = value;
				BindingSource oldSource = this.partnerUltraGrid.DataSource as BindingSource;
				// created is true when the caller passed null. In that case the empty replacement
				// table gets no fixed-header setup.
				bool created = this.table == null;
				if (created)
				{
					this.table = new DataTable();
				}
				this.bs = new BindingSource();
				this.bs.DataSource = this.table;
				this.partnerUltraGrid.DataSource = this.bs;
				Task.Run(() =>
				{
					if (oldSource != null)
					{
						oldSource.DataSource = null;
						oldSource.Dispose();
					}
				});
				if (!created && this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count > 0)
				{
					ColumnsCollection columns = this.partnerUltraGrid.DisplayLayout.Bands[0].Columns;
					// Tables that carry Preset_Row_Flag hide that column and pin PresetNo. Any
					// other table pins column 0. Every column then shows the fixed-header button.
					if (this.table.Columns.Contains("Preset_Row_Flag"))
					{
						columns["Preset_Row_Flag"].Hidden = true;
						columns["PresetNo"].Header.Fixed = true;
					}
					else
					{
						columns[0].Header.Fixed = true;
					}
					this.partnerUltraGrid.DisplayLayout.UseFixedHeaders = true;
					foreach (UltraGridColumn column in columns)
					{
						column.Header.FixedHeaderIndicator = FixedHeaderIndicator.Button;
					}
				}
				this.ResetHScrollBar();
			}
		}

		public bool Modified
		{
			get
			{
				return this.partnerUltraGrid.Modified;
			}
		}

		public PartnerUltraGrid Grid
		{
			get
			{
				return this.partnerUltraGrid;
			}
		}

		/// <summary>
		/// Passing an empty value makes the cell's current text the input.
		/// </summary>
		public string ConvertToNarrow(int rowIndex, string columnName, bool convertLetter, bool writeCell)
		{
			return this.ConvertToNarrow(rowIndex, columnName, convertLetter, writeCell, "");
		}

		/// <summary>
		/// Returns true only if rowIndex is within the row count and band 0 has a column with that
		/// key.
		/// </summary>
		public bool HasCell(string columnName, int rowIndex)
		{
			if (rowIndex < 0 || rowIndex >= this.partnerUltraGrid.Rows.Count)
			{
				return false;
			}
			foreach (UltraGridColumn column in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
			{
				if (column.Key == columnName)
				{
					return true;
				}
			}
			return false;
		}

		public void SetAllCellVorAlignTop(string specialColumn)
		{
			// All exceptions are swallowed. A failure partway through leaves the rest of the
			// columns and the special-column setup undone.
			try
			{
				foreach (UltraGridColumn column in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
				{
					column.CellAppearance.TextVAlign = VAlign.Top;
				}
				this.partnerUltraGrid.SpecialColumn = specialColumn;
				this.SetColumnMultiline(specialColumn, true);
			}
			catch
			{
			}
		}

		public void SetColumnReadOnly(int columnIndex)
		{
			this.SetColumnReadOnly(columnIndex, true);
		}

		/// <summary>
		/// Out-of-range indexes are ignored. Read-only here means Activation.NoEdit, not a disabled
		/// cell.
		/// </summary>
		public void SetColumnReadOnly(int columnIndex, bool readOnly)
		{
			if (columnIndex < 0 || columnIndex >= this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count)
			{
				return;
			}
			this.partnerUltraGrid.DisplayLayout.Bands[0].Columns[columnIndex].CellActivation = readOnly ? Activation.NoEdit : Activation.AllowEdit;
		}

		public void SetColumnReadOnly(string columnName, bool readOnly)
		{
			if (!this.ContainsColumn(columnName))
			{
				return;
			}
			try
			{
				this.partnerUltraGrid.DisplayLayout.Bands[0].Columns[columnName].CellActivation = readOnly ? Activation.NoEdit : Activation.AllowEdit;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Only LightGray is treated as a distinct colour. Any other c gives the shared
		/// whiteAppearence, so SetColumnColor(2, Color.Red) paints column 2 in the empty-cell
		/// colour, not red. Changes to a shared appearance show on every column that uses it.
		/// </summary>
		public void SetColumnColor(int columnIndex, Color c)
		{
			if (columnIndex < 0 || columnIndex >= this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count)
			{
				return;
			}
			UltraGridColumn column = this.partnerUltraGrid.DisplayLayout.Bands[0].Columns[columnIndex];
			if (c == Color.LightGray)
			{
				if (this.lightGrayAppearance == null)
				{
					this.lightGrayAppearance = (Infragistics.Win.Appearance)column.CellAppearance.Clone();
					this.lightGrayAppearance.BackColor = Color.LightGray;
					this.lightGrayAppearance.BackColor2 = Color.LightGray;
				}
				column.CellAppearance = this.lightGrayAppearance;
			}
			else
			{
				if (this.whiteAppearence == null)
				{
					this.whiteAppearence = (Infragistics.Win.Appearance)column.CellAppearance.Clone();
					this.whiteAppearence.BackColor = this.GetEmptyCellBackColor();
					this.whiteAppearence.BackColor2 = this.GetEmptyCellBackColor();
				}
				column.CellAppearance = this.whiteAppearence;
			}
		}

		public void SetColumnColor(string columnName, Color c)
		{
			if (!this.ContainsColumn(columnName))
			{
				return;
			}
			try
			{
				UltraGridColumn column = this.partnerUltraGrid.DisplayLayout.Bands[0].Columns[columnName];
				if (c == Color.LightGray)
				{
					if (this.lightGrayAppearance == null)
					{
						this.lightGrayAppearance = (Infragistics.Win.Appearance)column.CellAppearance.Clone();
						this.lightGrayAppearance.BackColor = Color.LightGray;
						this.lightGrayAppearance.BackColor2 = Color.LightGray;
					}
					column.CellAppearance = this.lightGrayAppearance;
				}
				else
				{
					if (this.whiteAppearence == null)
					{
						this.whiteAppearence = (Infragistics.Win.Appearance)column.CellAppearance.Clone();
						this.whiteAppearence.BackColor = this.GetEmptyCellBackColor();
						this.whiteAppearence.BackColor2 = this.GetEmptyCellBackColor();
					}
					column.CellAppearance = this.whiteAppearence;
				}
			}
			catch
			{
			}
		}

		public bool EnableCopyReadOnly
		{
			get
			{
				return this.partnerUltraGrid.EnableCopyReadOnly;
			}
			set
			{
				this.partnerUltraGrid.EnableCopyReadOnly = value;
			}
		}

		/// <summary>
		/// Ignores out-of-range indexes. Otherwise it makes the cell NoEdit and gives it the shared
		/// light-grey appearance.
		/// </summary>
		public void SetCellReadOnly(int rowIndex, int columnIndex)
		{
			if (rowIndex < 0 || rowIndex >= this.partnerUltraGrid.Rows.Count)
			{
				return;
			}
			if (columnIndex < 0 || columnIndex >= this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count)
			{
				return;
			}
			UltraGridCell cell = this.partnerUltraGrid.Rows[rowIndex].Cells[columnIndex];
			cell.Activation = Activation.NoEdit;
			if (this.lightGrayAppearance == null)
			{
				this.lightGrayAppearance = (Infragistics.Win.Appearance)cell.Appearance.Clone();
				this.lightGrayAppearance.BackColor = Color.LightGray;
				this.lightGrayAppearance.BackColor2 = Color.LightGray;
			}
			cell.Appearance = this.lightGrayAppearance;
		}

		public void SetCellReadOnly(int rowIndex, string columnName, bool readOnly)
		{
			if (rowIndex < 0 || rowIndex >= this.partnerUltraGrid.Rows.Count)
			{
				return;
			}
			if (!this.ContainsColumn(columnName))
			{
				return;
			}
			UltraGridCell cell = this.partnerUltraGrid.Rows[rowIndex].Cells[columnName];
			if (readOnly)
			{
				cell.Activation = Activation.NoEdit;
				// Read-only cells share one grey appearance. Editable cells get their own appearance
				// in the control's background colour.
				if (this.lightGrayAppearance == null)
				{
					this.lightGrayAppearance = (Infragistics.Win.Appearance)cell.Appearance.Clone();
					this.lightGrayAppearance.BackColor = Color.LightGray;
					this.lightGrayAppearance.BackColor2 = Color.LightGray;
				}
				cell.Appearance = this.lightGrayAppearance;
			}
			else
			{
				cell.Activation = Activation.AllowEdit;
				// Cloning gives this cell its own object even if it currently holds the shared
				// grey appearance. Changing its colour therefore does not recolour other read-only
				// cells.
				Infragistics.Win.Appearance editAppearance = (Infragistics.Win.Appearance)cell.Appearance.Clone();
				editAppearance.BackColor = this.BackColor;
				editAppearance.BackColor2 = this.BackColor;
				cell.Appearance = editAppearance;
			}
		}

		public string ConvertToNarrow(int rowIndex, string columnName, bool convertLetter, bool writeCell, string value)
		{
			string text = this.GetCellValue(columnName, rowIndex);
			// Drop-down list columns are returned unchanged and never written back, even when
			// writeCell is set.
			if (this.IsColumnDropDownList(columnName))
			{
				return text;
			}
			if (value != null && value != "")
			{
				text = value;
			}
			// Conversion runs when convertLetter is set, or when the text has no non-digit
			// character. .NET's \d also matches full-width digits, so "１２３" qualifies but "ＡＢ"
			// does not unless convertLetter is true.
			if (convertLetter || !Regex.IsMatch(text, "[^\\d]+"))
			{
				string narrow = ProgramSetting.GetAET().ConvertToNarrow(text);
				bool isAscii = true;
				foreach (char ch in narrow)
				{
					if (ch > Convert.ToChar(127))
					{
						isAscii = false;
						break;
					}
				}
				// The converted text is used only if every character is at or below 127. Otherwise
				// the original text is kept.
				if (isAscii)
				{
					text = narrow;
				}
			}
			// With writeCell set, the result is written back even when nothing was converted.
			if (writeCell)
			{
				this.SetCellValue(columnName, rowIndex, text);
			}
			return text;
		}

		public PartnerGrid()
		{

			this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			// InitializeComponent must run before the handlers below are attached, because it
			// creates partnerUltraGrid.
			this.InitializeComponent();
			this.partnerUltraGrid.BeforeCellListDropDown += this.partnerUltraGrid_BeforeCellListDropDown;
			partnerUltraGrid.MouseMove += partnerUltraGrid_MouseMove;
			partnerUltraGrid.MouseDown += partnerUltraGrid_MouseDown;
			partnerUltraGrid.MouseUp += partnerUltraGrid_MouseUp;
			partnerUltraGrid.HandMouseDown += partnerUltraGrid_HandMouseDown;
			partnerUltraGrid.AfterRowResize += partnerUltraGrid_AfterRowResize;
			partnerUltraGrid.AfterColRegionSize += partnerUltraGrid_AfterColRegionSize;
			partnerUltraGrid.FindAndReplace += partnerUltraGrid_FindAndReplace;
			partnerUltraGrid.DoubleClickHeader += partnerUltraGrid_DoubleClickHeader;
			partnerUltraGrid.MouseClick += partnerUltraGrid_MouseClick;
			partnerUltraGrid.AllowDrop = true;
			// File drops are shown as Link. Any other dragged data is shown as Move.
			partnerUltraGrid.DragOver += delegate (object sender, DragEventArgs e)
			{
				if (e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					e.Effect = DragDropEffects.Link;
				}
				else
				{
					e.Effect = DragDropEffects.Move;
				}
			};
			this.InitGridSize();
			partnerUltraGrid.MouseLeave += partnerUltraGrid_MouseLeave;
			// The drag timer starts at once and calls tdrag_Tick every 100 ms.
			tdrag.Enabled = true;
			tdrag.Interval = 100;
			tdrag.Tick += new EventHandler(tdrag_Tick);
			partnerUltraGrid.ReadOnlyMouseDoubleClick += partnerUltraGrid_ReadOnlyMouseDoubleClick;
			partnerUltraGrid.DataPasted += PartnerUltraGrid_DataPasted;
			partnerUltraGrid.DataDeleted += PartnerUltraGrid_DataDeleted;
			partnerUltraGrid.DisplayLayout.Override.DragDropIndicatorSettings.ImageBottom = UIImageRes.action_arrow_up_red;
			partnerUltraGrid.DisplayLayout.Override.DragDropIndicatorSettings.ImageTop = UIImageRes.action_arrow_down_red;
			partnerUltraGrid.Owner = this;
		}

		/// <summary>
		/// Re-raises the grid's event with this control as sender and passes the same arguments
		/// through.
		/// </summary>
		private void PartnerUltraGrid_DataDeleted(object sender, PartnerUltraGrid.DeleteDataEventArgs e)
		{
			if (this.DataDeleted != null)
			{
				DataDeleted(this, e);
			}
		}

		private void PartnerUltraGrid_DataPasted(object sender, PartnerUltraGrid.PasteDataEventArgs e)
		{
			if (this.DataPasted != null)
			{
				DataPasted(this, e);
			}
		}

		/// <summary>
		/// Creates and starts a new 100 ms timer bound to tdrag_Tick and stores it in tdrag.
		/// </summary>
		public void SetTimer()
		{
			this.tdrag = new Timer();
			this.tdrag.Enabled = true;
			this.tdrag.Interval = 100;
			this.tdrag.Tick += new EventHandler(tdrag_Tick);
		}

		/// <summary>
		/// Runs the default constructor first. With true, it undocks the grid, leaves 20 px at the
		/// bottom for a docked HScrollBar, and wires the bar's ValueChanged and SizeChanged events
		/// and the grid's AfterColRegionScroll event. With false, gridHBar stays null.
		/// </summary>
		public PartnerGrid(bool enableDalvenexHScroll)
			: this()
		{
			if (enableDalvenexHScroll)
			{
				this.enableDalvenexHScroll = enableDalvenexHScroll;
				HScrollBar hScrollBar = new HScrollBar();
				base.Controls.Add(hScrollBar);
				this.partnerUltraGrid.Dock = DockStyle.None;
				this.partnerUltraGrid.Left = 0;
				this.partnerUltraGrid.Top = 0;
				this.partnerUltraGrid.Width = base.Width;
				this.partnerUltraGrid.Height = base.Height - 20;
				this.partnerUltraGrid.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
				this.partnerUltraGrid.DisplayLayout.Scrollbars = Scrollbars.Horizontal;
				hScrollBar.Height = 20;
				hScrollBar.BringToFront();
				hScrollBar.Dock = DockStyle.Bottom;
				hScrollBar.ValueChanged += this.hScroll_ValueChanged;
				hScrollBar.SizeChanged += this.hScroll_SizeChanged;
				partnerUltraGrid.AfterColRegionScroll += new ColScrollRegionEventHandler(partnerUltraGrid_AfterColRegionScroll);
				this.gridHBar = hScrollBar;
			}
		}

		/// <summary>
		/// Copies the position of the first column scroll region into gridHBar. The flag blocks
		/// re-entry while the bar's Value is being set.
		/// </summary>
		private void partnerUltraGrid_AfterColRegionScroll(object sender, ColScrollRegionEventArgs e)
		{
			if (!this.enableDalvenexHScroll)
			{
				return;
			}
			if (this.autoScrollH)
			{
				return;
			}
			this.autoScrollH = true;
			int position = this.partnerUltraGrid.DisplayLayout.ColScrollRegions[0].Position;
			try
			{
				// An out-of-range position throws from ScrollBar.Value. The exception is
				// swallowed, so the bar keeps its old value and the flag is still cleared.
				this.gridHBar.Value = position;
			}
			catch
			{
			}
			this.autoScrollH = false;
		}

		/// <summary>
		/// Rebuilds the bar's range whenever the bar is resized.
		/// </summary>
		private void hScroll_SizeChanged(object sender, EventArgs e)
		{
			this.ResetHScrollBar();
		}
	}
}
