/*
 * Links the grid's column scroll position to a separate horizontal scroll bar, edits header
 * captions in place through a reused rich text box, and checks typed text against a column's
 * drop-down value list. It also offers selection, back-color and checkbox helpers. Most handlers
 * turn grid events into this control's own events, such as caption edit begin and end, read-only
 * double-click, column order changed and cell value changed. Grid state is read from band 0 and
 * from column scroll region 0. Flags such as autoScrollH, mouseSelectAll, cellDropDownOpen and
 * auto are shared with the rest of the class.
 */
using System;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Appearance = Infragistics.Win.Appearance;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace neoXPartner
{
  /// <summary>
  /// 申請パートナー用表クラス
  /// </summary>
  public partial class PartnerGrid : UserControl, IUIAppColorSet
  {
    /// <summary>
    /// 水平スクロールバー座標移動
    /// </summary>
    private void hScroll_ValueChanged(object sender, EventArgs e)
    {
      // autoScrollH is a re-entry guard: while it is true this handler returns at once, so pushing
      // the bar value into the grid cannot loop back into another update through code that checks
      // the same flag.
      if (autoScrollH) return;
      autoScrollH = true;
      int position = this.gridHBar.Value;
      this.partnerUltraGrid.DisplayLayout.ColScrollRegions[0].Position = position;
      autoScrollH = false;
    }

    /// <summary>
    /// 申請パートナー用水平スクロールバーリセット
    /// </summary>
    private void ResetHScrollBar()
    {
      if (gridHBar == null) return;
      if (!this.enableDalvenexHScroll) return;

      // Each visible column counts its width plus one pixel; visible columns of 100, 80 and 60
      // give a width of 243.
      int width = 0;
      foreach (UltraGridColumn c in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
      {
        if (c.Hidden) continue;
        width += c.Width + 1;
      }
      // Fixed columns do not scroll, so their widths are taken off the range; if the 100-wide
      // column is fixed, headerWidth is 101 and Maximum becomes 243 - 101 = 142.
      int headerWidth = 0;
      foreach (UltraGridColumn c in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
      {
        if (c.Header.Fixed && !c.Hidden)
        {
          headerWidth += (c.Width + 1);
        }
      }


      // An exception from any of these assignments is swallowed, and the assignments after the
      // failing one are skipped.
      try
      {
        this.gridHBar.Maximum = width - headerWidth;
        this.gridHBar.Value = this.partnerUltraGrid.DisplayLayout.ColScrollRegions[0].Position;
        // The page size is the part of the grid that scrolls: grid width minus row selectors,
        // fixed columns and a 10-pixel margin, for example 500 - 20 - 101 - 10 = 369.
        this.gridHBar.LargeChange = this.partnerUltraGrid.Width - this.partnerUltraGrid.DisplayLayout.Bands[0].RowSelectorWidthResolved - 10 - headerWidth;
        // The bar is enabled only when the scrollable content is wider than one page; with Maximum
        // 142 and LargeChange 369 it is disabled.
        this.gridHBar.Enabled = this.gridHBar.Maximum > this.gridHBar.LargeChange;
      }
      catch
      {
      }
    }

    /// <summary>
    /// Width of band 0's row selectors as the grid resolves it.
    /// </summary>
    public int RowSelecterWidth
    {
      get
      {
        return this.partnerUltraGrid.DisplayLayout.Bands[0].RowSelectorWidthResolved;
      }
    }

    /// <summary>
    /// When false, double-clicking a header does not open the caption editor.
    /// </summary>
    public bool EnableChangeColumnCaption
    {
      get { return enableChangeColumnCaption; }
      set { enableChangeColumnCaption = value; }
    }

    private void partnerUltraGrid_DoubleClickHeader(object sender, Infragistics.Win.UltraWinGrid.DoubleClickHeaderEventArgs e)
    {
      if (!enableChangeColumnCaption) return;

      // The column at index 0, a read-only grid and the PresetNo column are never edited here.
      if (!(e.Header.Column.Index > 0)) return;
      if (readOnly) return;
      if (e.Header.Column.Key == "PresetNo") return;
      // The editor is created once and reused, so its handlers are attached only once even after
      // many double-clicks.
      if (columnEdit == null)
      {
        columnEdit = new PartnerRichTextBox();
        columnEdit.EnterEnd += new EventHandler(columnEdit_EnterEnd);
        columnEdit.LostFocus += new EventHandler(columnEdit_LostFocus);
        columnEdit.TextChanged += new EventHandler(columnEdit_TextChanged);
      }
      PartnerRichTextBox pBox = columnEdit;
      pBox.Multiline = true;
      pBox.Font = this.Font;
      pBox.Visible = false;
      pBox.Width = e.Header.SizeResolved.Width;
      pBox.Height = e.Header.SizeResolved.Height;
      pBox.WordWrap = false;
      this.Controls.Add(pBox);
      // The box's left edge is the row selector width plus the widths of every column placed
      // before this header, leaving out Preset_Row_Flag. With a selector of 20 and earlier columns
      // of 50 and 70, left is 140.
      int left = this.partnerUltraGrid.DisplayLayout.Bands[0].RowSelectorWidthResolved;
      for (int i = 0; i < e.Header.VisiblePosition; i++)
      {
        foreach (UltraGridColumn v in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
        {
          if (v.Header.VisiblePosition == i && v.Key != "Preset_Row_Flag")
          {
            left += v.Width;
          }
        }
      }

      // Subtracting the scroll position keeps the box over the header when the grid is scrolled; a
      // scroll of 30 moves 140 to 110.
      pBox.Left = left - this.partnerUltraGrid.DisplayLayout.ColScrollRegions[0].Position;
      pBox.Top = 0;
      pBox.Text = e.Header.Caption;
      // Tag keeps the column key, which EndEditColumnCaption reads back as the event Id.
      pBox.Tag = e.Header.Column.Key;
      pBox.PrevText = pBox.Text;

      // Subscribers get the key and the caption before the editor appears.
      if (ColumnHeaderEditBegin != null)
      {
        ColumnHeaderEditEventArgs cea = new ColumnHeaderEditEventArgs();
        cea.Id = e.Header.Column.Key;
        cea.Caption = e.Header.Caption;
        ColumnHeaderEditBegin(this, cea);
      }

      // The box is brought to front so it covers the header, and all text is selected so typing
      // replaces the caption.
      pBox.BringToFront();
      pBox.Visible = true;
      pBox.Select();
      pBox.SelectAll();

    }

    /// <summary>
    /// The editor is multiline, but "\r\n" pairs are removed to keep the caption on one line.
    /// Setting Text raises this handler again, and it stops because no pair is left.
    /// </summary>
    void columnEdit_TextChanged(object sender, EventArgs e)
    {
      if (!(columnEdit.Text.IndexOf("\r\n") < 0))
      {
        columnEdit.Text = columnEdit.Text.Replace("\r\n", "");
      }
    }

    /// <summary>
    /// Losing focus commits the edit the same way Enter does.
    /// </summary>
    void columnEdit_LostFocus(object sender, EventArgs e)
    {
      EndEditColumnCaption();
    }

    void columnEdit_EnterEnd(object sender, EventArgs e)
    {
      EndEditColumnCaption();
    }

    /// <summary>
    /// The header caption is not set here; ColumnHeaderEditEnd subscribers get the key from Tag and
    /// the new text. The box is then hidden but stays in Controls for reuse.
    /// </summary>
    void EndEditColumnCaption()
    {
      PartnerRichTextBox pBox = columnEdit;
      string str = pBox.Text;
      ColumnHeaderEditEventArgs cea = new ColumnHeaderEditEventArgs();
      cea.Id = pBox.Tag.ToString();
      cea.Caption = pBox.Text;
      if (ColumnHeaderEditEnd != null)
      {
        ColumnHeaderEditEnd(this, cea);
      }
      columnEdit.Visible = false;
    }

    /// <summary>
    /// In a read-only grid any single selected cell is reported; otherwise only a single selected
    /// cell whose Activation is NoEdit. After the event, the grid's doubleClickReturn flag is set.
    /// </summary>
    private void partnerUltraGrid_ReadOnlyMouseDoubleClick(object sender, EventArgs e)
    {
      if (this.readOnly)
      {
        if (this.ReadOnlyDoubleClick != null)
        {
          if (this.partnerUltraGrid.Selected.Cells.Count == 1)
          {
            UltraGridCell c = this.partnerUltraGrid.Selected.Cells[0];
            CellEditEventArgs vce = new CellEditEventArgs();
            vce.Cell = new PartnerGridCell();
            vce.Cell.ColumnName = c.Column.Key;
            vce.Cell.RowIndex = c.Row.Index;
            vce.Cell.Value = c.Value.ToString();
            ReadOnlyDoubleClick(this, vce);
            this.partnerUltraGrid.doubleClickReturn = true;
          }
        }
      }
      else
      {
        if (this.ReadOnlyDoubleClick != null)
        {
          if (this.partnerUltraGrid.Selected.Cells.Count == 1)
          {
            UltraGridCell c = this.partnerUltraGrid.Selected.Cells[0];
            if (c.Activation == Activation.NoEdit)
            {
              CellEditEventArgs vce = new CellEditEventArgs();
              vce.Cell = new PartnerGridCell();
              vce.Cell.ColumnName = c.Column.Key;
              vce.Cell.RowIndex = c.Row.Index;
              vce.Cell.Value = c.Value.ToString();
              ReadOnlyDoubleClick(this, vce);
              this.partnerUltraGrid.doubleClickReturn = true;
            }
          }
        }

      }
    }

    /// <summary>
    /// A click inside the corner above the row selectors selects every band 0 column. With a
    /// selector width of 20 and a header height of 25, a click at (10, 10) selects all columns.
    /// </summary>
    private void partnerUltraGrid_MouseClick(object sender, MouseEventArgs e)
    {
      if (!(this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count > 0)) return;
      int w = this.partnerUltraGrid.DisplayLayout.Override.RowSelectorWidth;
      int h = this.partnerUltraGrid.DisplayLayout.Bands[0].Columns[0].Header.Height;
      if (e.X < w && e.Y < h)
      {
        ClearSelected();
        // mouseSelectAll is true only while the columns are being added, so code that reads it
        // during those additions can see that a select-all is in progress.
        mouseSelectAll = true;
        for (int i = 0; i < this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count; i++)
        {
          this.partnerUltraGrid.Selected.Columns.Add(
            this.partnerUltraGrid.DisplayLayout.Bands[0].Columns[i].Header);
        }
        mouseSelectAll = false;
      }
    }

    /// <summary>
    /// Passes the grid's find-and-replace request on to this control's subscribers.
    /// </summary>
    private void partnerUltraGrid_FindAndReplace(object sender, EventArgs e)
    {
      if (this.FindAndReplace != null)
      {
        this.FindAndReplace(this, new EventArgs());
      }
    }

    public bool CellDropDownOpen
    {
      get { return cellDropDownOpen; }
      set { this.cellDropDownOpen = value; }
    }

    /// <summary>
    /// The flag is set when a cell list opens and is not cleared here; callers reset it through
    /// CellDropDownOpen.
    /// </summary>
    private void partnerUltraGrid_BeforeCellListDropDown(object sender, CancelableCellEventArgs e)
    {
      this.cellDropDownOpen = true;
    }


    private void PartnerGrid_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Returns true only for a column with this key whose style is DropDownList; DropDown style and
    /// unknown keys give false.
    /// </summary>
    public bool IsDropList(string columnName)
    {

      foreach (UltraGridColumn c in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
      {
        if (c.Key == columnName)
        {
          if (c.Style == ColumnStyle.DropDownList)
          {
            return true;
          }
        }
      }
      return false;

    }


    /// <summary>
    /// Rebuilds the list of columns that CheckDropDownCellTextEx checks, taking band 0 columns
    /// whose keys are in the given list.
    /// </summary>
    public void InitCheckDropDown(List<string> columnName)
    {

      this.ugcCheckDropDown.Clear();

      foreach (UltraGridColumn c in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
      {
        if (columnName.Contains(c.Key))
        {
          this.ugcCheckDropDown.Add(c);
        }
      }
    }

    /// <summary>
    /// True means the text is acceptable: empty text, zero when checkZero is false, a column not
    /// set up by InitCheckDropDown, or a match on an item's value or display text. On a numeric
    /// match valr gets the item's value text. For an item with value "01" and val "1", both parse
    /// to 1, so valr is "01". Any exception gives false.
    /// </summary>
    public bool CheckDropDownCellTextEx(string val, string columnName, out string valr, bool checkZero = false)
    {
      valr = null;

      try
      {
        bool dropCol = false;

        if (string.IsNullOrEmpty(val)) return true;

        int thValue = -1;
        int thValue2;
        if (int.TryParse(val, out thValue2))
        {
          thValue = thValue2;
        }

        if (!checkZero)
        {
          if (thValue == 0) return true;
        }

        foreach (UltraGridColumn c in this.ugcCheckDropDown)
        {
          if (c.Key == columnName)
          {
            dropCol = true;
            for (int i = 0; i < c.ValueList.ItemCount; i++)
            {
              object v = c.ValueList.GetValue(i);
              string th = "";
              // A null item value is compared as an empty string.
              if (v != null)
              {
                th = v.ToString();
              }
              string display = c.ValueList.GetText(i);
              if (th == val || display == val)
              {
                return true;
              }
              else if (int.TryParse(th, out thValue2))
              {
                if (thValue == thValue2)
                {
                  valr = th;
                  return true;
                }
              }
            }

            // Only the first column with a matching key is searched.
            break;
          }
        }
        if (!dropCol) return true;
      }
      catch
      {
      }

      return false;

    }

    /// <summary>
    /// Same rules as CheckDropDownCellTextEx, but columns come from band 0 directly. A matching
    /// column that is not DropDown or DropDownList is accepted, and exceptions are not caught.
    /// </summary>
    public bool CheckDropDownCellText(string val, string columnName, out string valr, bool checkZero = false)
    {
      valr = null;

      bool dropCol = false;

      if (string.IsNullOrEmpty(val)) return true;

      int thValue = -1;
      int thValue2;
      if (int.TryParse(val, out thValue2))
      {
        thValue = thValue2;
      }

      if (!checkZero)
      {
        if (thValue == 0) return true;
      }

      foreach (UltraGridColumn c in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
      {
        if (c.Key == columnName)
        {
          if (c.Style != ColumnStyle.DropDown && c.Style != ColumnStyle.DropDownList)
          {
            return true;
          }
          dropCol = true;
          for (int i = 0; i < c.ValueList.ItemCount; i++)
          {
            string th = c.ValueList.GetValue(i).ToString();
            string display = c.ValueList.GetText(i);
            if (th == val || display == val)
            {
              return true;
            }
            else if (int.TryParse(th, out thValue2))
            {
              if (thValue == thValue2)
              {
                valr = th;
                return true;
              }
            }
          }
          break;
        }
      }
      if (!dropCol) return true;
      return false;

    }

    /// <summary>
    /// Clears the selection first, so only the given cell ends up marked by SetCellState.
    /// </summary>
    public void SetCurrentCell(int rowIndex, string columnName)
    {
      ClearSelected();
      this.SetCellState(columnName, rowIndex, true);
    }

    /// <summary>
    /// Priority: first selected cell, then the first cell of the first selected row, then row 0's
    /// cell in the first selected column, then the active cell. Returns null when the grid has no
    /// rows.
    /// </summary>
    public UltraGridCell GetCurrentCell()
    {
      if (!(this.partnerUltraGrid.Rows.Count > 0)) return null;

      if (this.partnerUltraGrid.Selected.Cells.Count > 0)
      {
        return this.partnerUltraGrid.Selected.Cells[0];
      }
      else if (this.partnerUltraGrid.Selected.Rows.Count > 0)
      {
        return this.partnerUltraGrid.Selected.Rows[0].Cells[0];
      }
      else if (this.partnerUltraGrid.Selected.Columns.Count > 0)
      {
        if (this.partnerUltraGrid.Selected.Columns[0].Column.Index >= 0)
        {
          return this.partnerUltraGrid.Rows[0].Cells[this.partnerUltraGrid.Selected.Columns[0].Column.Index];
        }
      }

      return this.partnerUltraGrid.ActiveCell;
    }

    /// <summary>
    /// Only real column moves are reported, and none while the auto flag is set.
    /// </summary>
    private void partnerUltraGrid_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
    {
      if (this.auto) return;
      if (e.PosChanged != PosChanged.Moved) return;
      CallColumnOrderChanged();
    }

    /// <summary>
    /// The lists are paired by index: ids with images, markid with marks, and keys with ismarks.
    /// For keys ["A","B"] and ismarks [true,false], A uses the marks list and B the images list.
    /// Every matching column shares the same ValueList object.
    /// </summary>
    public void SetImageColumn(List<string> keys, List<bool> ismarks, List<string> images, List<string> ids, List<string> marks, List<string> markid)
    {
      ValueList vMark = new ValueList();
      for (int i = 0; i < images.Count; i++)
      {
        ValueListItem item = new ValueListItem();
        item.DataValue = ids[i];
        item.DisplayText = images[i];
        vMark.ValueListItems.Add(item);
      }

      ValueList vMark2 = new ValueList();
      for (int i = 0; i < marks.Count; i++)
      {
        ValueListItem item = new ValueListItem();
        item.DataValue = markid[i];
        item.DisplayText = marks[i];
        vMark2.ValueListItems.Add(item);
      }

      foreach (UltraGridColumn c in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
      {
        if (keys.Contains(c.Key))
        {
          if (ismarks[keys.IndexOf(c.Key)])
          {
            c.Style = ColumnStyle.DropDownList;
            c.ValueList = vMark2;
          }
          else
          {
            c.Style = ColumnStyle.DropDownList;
            c.ValueList = vMark;
          }
        }
      }

      this.ResetHScrollBar();
    }


    /// <summary>
    /// Visible position 0 is left out, so the array has Count - 1 entries; with four columns it
    /// holds the keys at positions 1, 2 and 3. A position with no column leaves its entry null.
    /// </summary>
    private void CallColumnOrderChanged()
    {
      ColumnsOrderChangedEventArgs c = new ColumnsOrderChangedEventArgs();
      c.ColumnsOrder = new string[this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count - 1];
      for (int i = 1; i < this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count; i++)
      {
        foreach (UltraGridColumn v in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
        {
          if (v.Header.VisiblePosition == i)
          {
            c.ColumnsOrder[i - 1] = v.Key;
            break;
          }
        }
      }
      if (this.ColumnsOrderChanged != null)
      {
        ColumnsOrderChanged(this, c);
      }

    }

    /// <summary>
    /// A header click selects the whole column.
    /// </summary>
    private void partnerUltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
    {
      e.Layout.Override.HeaderClickAction = HeaderClickAction.Select;
    }

    public event System.EventHandler<CellEditEventArgs> AferCellUpdate;

    /// <summary>
    /// Builds the cell description and raises AferCellUpdate if anyone subscribed.
    /// </summary>
    private void CellUpdateMethod(string columnName, int rowIndex, string value)
    {
      CellEditEventArgs c = new CellEditEventArgs();
      c.Cell = new PartnerGridCell();
      c.Cell.ColumnName = columnName;
      c.Cell.RowIndex = rowIndex;
      c.Cell.Value = value;
      if (this.AferCellUpdate != null)
      {
        AferCellUpdate(this, c);
      }
    }

    /// <summary>
    /// Out-of-range rows are ignored. Cells already in the color are skipped; for the others, a
    /// clone of the appearance with the new back color is assigned instead of editing the current
    /// object.
    /// </summary>
    public void SetRowBackColor(int rowIndex, System.Drawing.Color c)
    {
      if (rowIndex < 0 || rowIndex >= this.partnerUltraGrid.Rows.Count) return;
      for (int i = 0; i < this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count; i++)
      {
        UltraGridCell cell = this.partnerUltraGrid.Rows[rowIndex].Cells[i];
        if (cell.Appearance.BackColor != c)
        {
          Appearance a = (Appearance)cell.Appearance.Clone();
          a.BackColor = c;
          cell.Appearance = a;
        }
      }
    }

    /// <summary>
    /// Returns the first row in which every band 0 cell has exactly this back color, or -1 if no
    /// row does.
    /// </summary>
    public int GetFirstBackColorRow(System.Drawing.Color c)
    {
      for (int i = 0; i < this.partnerUltraGrid.Rows.Count; i++)
      {
        bool find = true;
        for (int j = 0; j < this.partnerUltraGrid.DisplayLayout.Bands[0].Columns.Count; j++)
        {
          UltraGridCell cell = this.partnerUltraGrid.Rows[i].Cells[j];
          if (cell.Appearance.BackColor != c)
          {
            find = false;
            break;
          }
        }
        if (find)
        {
          return i;
        }
      }
      return -1;
    }

    /// <summary>
    /// A checkbox cell is flipped by parsing its text as a bool, then CellValueChanged is raised;
    /// every other cell starts editing.
    /// </summary>
    private void partnerUltraGrid_DoubleClickCell(object sender, DoubleClickCellEventArgs e)
    {
      if (e.Cell == null) return;

      foreach (UltraGridColumn c in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
      {
        if (c.Key == e.Cell.Column.Key)
        {

          if (c.Style == ColumnStyle.CheckBox)
          {
            e.Cell.Value = !bool.Parse(e.Cell.Value.ToString());

            if (this.CellValueChanged != null)
            {
              CellValueChangedEventArgs a = new CellValueChangedEventArgs();
              a.Cell.ColumnName = e.Cell.Column.Key;
              a.Cell.RowIndex = e.Cell.Row.Index;
              a.Cell.Value = e.Cell.Value.ToString();
              a.NewValue = e.Cell.Text;
              this.CellValueChanged(this, a);
            }

            return;
          }
        }
      }
      this.BeginEdit();
    }

    /// <summary>
    /// Flips a checkbox cell without raising any event; out-of-range rows, unknown keys and other
    /// column styles are ignored.
    /// </summary>
    public void SetCellChecked(int rowIndex, string columnName)
    {
      if (rowIndex < 0 || rowIndex >= this.partnerUltraGrid.Rows.Count) return;
      foreach (UltraGridColumn c in this.partnerUltraGrid.DisplayLayout.Bands[0].Columns)
      {
        if (c.Key == columnName)
        {
          if (c.Style == ColumnStyle.CheckBox)
          {
            this.partnerUltraGrid.Rows[rowIndex].Cells[columnName].Value =
                !bool.Parse(this.partnerUltraGrid.Rows[rowIndex].Cells[columnName].Value.ToString());
            return;
          }
        }
      }
    }

    /// <summary>
    /// Reads and writes the flag held by the inner grid.
    /// </summary>
    public bool CheckTableData
    {
      get { return this.partnerUltraGrid.CheckTableData; }
      set { this.partnerUltraGrid.CheckTableData = value; }
    }
  }
}
