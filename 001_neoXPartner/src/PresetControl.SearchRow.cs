/*
 * Finds the next or previous occurrence of a search string in the preset grid of the current child
 * layout, and in print-data mode also in the printed text of that layout's items, then moves the
 * grid cursor to the hit. SearchFromRow looks only within the current row. SearchFromFile walks a
 * full cycle: the rest of the current grid, the other layouts, then the part of the current grid
 * before the start point. ForWardSearchEx and ToWardSearchEx each scan one range of cells and
 * return true for a hit, false on reaching the start cell, and null when the range has no match.
 * FindAndReplacePresetForm keeps the start point and item hits between calls.
 */
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;


namespace neoXPartner
{
    /// <summary>
    /// プリセットコントロールクラス
    /// </summary>

    public partial class PresetControl : CheckControl, IUIAppColorSet
    {

		//子帳票内のデータ検索
		private bool? ForWardSearchEx(string data, ref int layoutId, ref int rowIndex, ref int columnIndex,
			  bool fullHalf, bool uperLower, bool sameWord, bool isPrintData, UltraGridCell firstC, UltraGridCell lastC, bool includeStart, bool includeEnd)
		{
			// Every lookup is taken from the current partner data on each call, so the search
			// always runs over the layout and child layout current at that moment, and preset is
			// the one keyed by that layout's header id.
			PartnerData curPD = DataCenter.GetData().GetCurrentPartnerData();
			Layout layout = curPD.layoutManager.GetCurrentLayout();
			ChildLayout childLayout = layout.GetCurrentChildLayout();
			Preset preset = curPD.presetManager.GetPreset(layout.header.id);
			EncodeTransfer et = DataCenter.GetET();
			MainFormNeoX form = MainFormNeoX.GetForm();
			LayoutControl layoutControl = form.GetLayoutControl();
			FindAndReplacePresetForm findForm = FindAndReplacePresetForm.GetForm(this);

			// presetColumnNames fixes the order in which grid columns are scanned; j below is a
			// position in this list, not a grid column index.
			List<string> presetColumnNames = GetPresetGridColumnNames();

			bool findData = false;
			LayoutItemBaseCollection items = childLayout.items;

			// Rows run from lastC down to firstC, so hits come in reverse order. Example: with
			// firstC at row 0 and lastC at row 5, visible position 3, row 5 is read only at
			// positions below 3 (and at 3 only when includeEnd is true), rows 4 to 1 in full, and
			// row 0 only from firstC's position onward.
			for (int i = lastC.Row.Index; i >= firstC.Row.Index; i--)
			{
				// ItemsId holds the ids of items already hit on row ItemIndex; reaching any other
				// row clears it so that row's items can all be matched again.
				if (findForm.ItemIndex != i)
				{
					findForm.ItemsId.Clear();
				}
				// In print-data mode a row's grid cells are skipped while ItemsId is not empty, so
				// repeated searches on the same row go on through its remaining items instead of
				// matching a cell again.
				if (!isPrintData || findForm.ItemsId.Count <= 0)
				{
					for (int j = presetColumnNames.Count - 1; j >= 0; j--)
					{
						UltraGridColumn column = presetPartnerGrid.GetColumn(presetColumnNames[j]);
						// Preset_Row_Flag is never searched.
						if (column.Key == "Preset_Row_Flag")
						{
							continue;
						}
						// On the boundary rows columns are limited by visible position, not by
						// list order: nothing right of lastC on its row and nothing left of firstC
						// on its row. The include flags decide whether the boundary cell itself is
						// read. When both cells share a row, both limits apply.
						if (i == lastC.Row.Index)
						{
							if (column.Header.VisiblePositionWithinBand > presetPartnerGrid.GetColumn(lastC.Column.Index).Header.VisiblePositionWithinBand)
							{
								continue;
							}
							if (!includeEnd && column.Header.VisiblePositionWithinBand == presetPartnerGrid.GetColumn(lastC.Column.Index).Header.VisiblePositionWithinBand)
							{
								continue;
							}
						}
						if (i == firstC.Row.Index)
						{
							if (column.Header.VisiblePositionWithinBand < presetPartnerGrid.GetColumn(firstC.Column.Index).Header.VisiblePositionWithinBand)
							{
								continue;
							}
							if (!includeStart && column.Header.VisiblePositionWithinBand == presetPartnerGrid.GetColumn(firstC.Column.Index).Header.VisiblePositionWithinBand)
							{
								continue;
							}
						}

						// The cell's Value text is what CompareString tests against data, using
						// the full/half-width, upper/lower and whole-word options and et.
						string val = presetPartnerGrid.GetCell(i, presetColumnNames[j]).Value.ToString();
						findData = CompareString(data, fullHalf, uperLower, sameWord, val, et);
						// On a hit the out values receive the grid column index rather than j,
						// item highlights and tree selection are cleared, and the cursor moves to
						// the hit.
						if (findData)
						{
							findForm.Searched = true;
							rowIndex = i;
							columnIndex = presetPartnerGrid.GetColumn(presetColumnNames[j]).Index;
							layoutId = layout.header.id;
							childLayout.ClearActived();
							MainFormNeoX.GetForm().GetLayoutControl().ClearItemTreeSelected();
							presetPartnerGrid.ClearSelected();
							presetPartnerGrid.SetCurrentCell(i, presetColumnNames[j]);
							//32、33でグリッド切替の時
							if (layout.header.id == findForm.CurLayoutId)
							{
								// EndSearch is asked about the hit only when this is the layout
								// the search started in; if it reports true, the end message is
								// shown and Searched is reset, yet the hit is still returned as
								// true.
								if (EndSearch(presetColumnNames, i, j))
								{
									ShowEndSearchMsg();
									findForm.Searched = false;
								}
							}
							return true;
						}

						//境界条件の判定
						if (layout.header.id == findForm.CurLayoutId)
						{

							// With no hit, reaching the stored start cell of the starting layout
							// means the search has come full circle, so it stops with false. The
							// column part compares j, the position in presetColumnNames, with
							// CurCellColumnIndex.
							if (i == findForm.CurCellRowIndex && j == findForm.CurCellColumnIndex)
							{
								// A grid-only search leaves the cursor on the start cell before
								// reporting the end.
								if (!isPrintData)
								{
									presetPartnerGrid.SetCurrentCell(i, presetColumnNames[j]);
									ShowEndSearchMsg();
									findForm.Searched = false;
									return false;
								}
								else
								{
									//32、33でグリッド切替の時
									presetPartnerGrid.ClearSelected();
									// In print-data mode the whole row is selected through its
									// PresetNo cell, and ItemIndex becomes -1 so the next call
									// starts with no remembered item hits.
									presetPartnerGrid.SetCurrentCell(i, "PresetNo");
									presetPartnerGrid.SetRowState(i, true);
									ShowEndSearchMsg();
									findForm.Searched = false;
									findForm.ItemIndex = -1;
									return false;
								}
							}
						}
					}
				}
				// In print-data mode the child layout's items are tested for row i after its grid
				// cells, in list order from first to last, even though rows are walked backwards.
				if (isPrintData)
				{
					for (int j = 0; j < items.Count; j++)
					{

						LayoutItemBase item = items[j];
						// Line items are skipped. Items bound to a preset column are covered by
						// the grid scan unless they are DateTimeItem, whose printed text is still
						// searched here. Ids already hit on this row are skipped too.
						if (item is LineItem)
						{
							continue;
						}
						if (preset.ContainsColumn(item.itemBase.id))
						{
							if (item.GetType() != typeof(DateTimeItem))
							{
								continue;
							}
						}
						if (findForm.ItemsId.Contains(item.itemBase.id))
						{
							continue;
						}
						// The item's text as printed for row i is what gets compared, not the raw
						// grid value.
						string itemStr = childLayout.GetItemPrintData(item, i, preset, curPD.tableManager, et);
						if (CompareString(data, fullHalf, uperLower, sameWord, itemStr, et))
						{
							// An item with a Fix data source counts as a hit only on the stored
							// start row; on any other row the scan goes on to the next item.
							if (item.IsDataSource(DataSource.Fix))
							{
								if (findForm.CurCellRowIndex != i)
								{
									continue;
								}
							}
							// An item hit reports column 0, highlights just that item, selects row
							// i through PresetNo, and records the id and row in ItemsId and
							// ItemIndex so the next call resumes after this item.
							findForm.Searched = true;
							rowIndex = i;
							columnIndex = 0;
							layoutId = layout.header.id;
							childLayout.ClearActived();
							childLayout.SetActived(new[] { item });

							presetPartnerGrid.ClearSelected();
							presetPartnerGrid.SetCurrentCell(i, "PresetNo");
							presetPartnerGrid.SetRowState(i, true);
							findForm.ItemsId.Add(item.itemBase.id);
							findForm.ItemIndex = i;
							return true;
						}
					}
				}
			}
			// null tells the caller that this range held neither a hit nor the start cell, so it
			// should go on to the next range.
			return null;
		}

		//子帳票内のデータ検索
		private bool? ToWardSearchEx(string data, ref int layoutId, ref int rowIndex, ref int columnIndex,
			 bool fullHalf, bool uperLower, bool sameWord, bool isPrintData, UltraGridCell firstC, UltraGridCell lastC, bool includeStart, bool includeEnd)
		{
			// Works like ForWardSearchEx with the walk reversed: rows from firstC to lastC,
			// columns in list order. The true, false and null results and the updates to findForm
			// are the same.
			PartnerData curPD = DataCenter.GetData().GetCurrentPartnerData();
			Layout layout = curPD.layoutManager.GetCurrentLayout();
			ChildLayout childLayout = layout.GetCurrentChildLayout();
			Preset preset = curPD.presetManager.GetPreset(layout.header.id);
			EncodeTransfer et = DataCenter.GetET();
			FindAndReplacePresetForm findForm = FindAndReplacePresetForm.GetForm(this);

			List<string> presetColumnNames = GetPresetGridColumnNames();

			LayoutItemBaseCollection items = childLayout.items;

			bool findData = false;
			int rowCount = presetPartnerGrid.GetRowsCount();
			// Example: with firstC at row 2, visible position 4, and includeStart false, row 2 is
			// read only after position 4. Later rows are read in full up to lastC's row, which
			// stops at lastC's position, or just before it when includeEnd is false.
			for (int i = firstC.Row.Index; i <= lastC.Row.Index; i++)
			{
				// Leaving the row of the last item hit clears ItemsId, as in the backward scan.
				if (findForm.ItemIndex != i)
				{
					findForm.ItemsId.Clear();
				}
				// A row that already has item hits in print-data mode skips straight to its items.
				if (!isPrintData || findForm.ItemsId.Count <= 0)
				{
					for (int j = 0; j < presetColumnNames.Count; j++)
					{

						UltraGridColumn column = presetPartnerGrid.GetColumn(presetColumnNames[j]);
						if (column.Key == "Preset_Row_Flag")
						{
							continue;
						}
						// Boundary rows are limited by visible position, as in ForWardSearchEx.
						if (i == lastC.Row.Index)
						{
							if (column.Header.VisiblePositionWithinBand > presetPartnerGrid.GetColumn(lastC.Column.Index).Header.VisiblePositionWithinBand)
							{
								continue;
							}
							if (!includeEnd && column.Header.VisiblePositionWithinBand == presetPartnerGrid.GetColumn(lastC.Column.Index).Header.VisiblePositionWithinBand)
							{
								continue;
							}
						}
						if (i == firstC.Row.Index)
						{
							if (column.Header.VisiblePositionWithinBand < presetPartnerGrid.GetColumn(firstC.Column.Index).Header.VisiblePositionWithinBand)
							{
								continue;
							}
							if (!includeStart && column.Header.VisiblePositionWithinBand == presetPartnerGrid.GetColumn(firstC.Column.Index).Header.VisiblePositionWithinBand)
							{
								continue;
							}
						}

						// The cell text is compared with the same options as every other check in
						// this file.
						string val = presetPartnerGrid.GetCell(i, presetColumnNames[j]).Value.ToString();
						findData = CompareString(data, fullHalf, uperLower, sameWord, val, et);
						// A hit fills the out values with the grid column index, clears item
						// highlights and tree selection, and moves the cursor.
						if (findData)
						{
							findForm.Searched = true;
							rowIndex = i;
							columnIndex = presetPartnerGrid.GetColumn(presetColumnNames[j]).Index;
							layoutId = layout.header.id;
							childLayout.ClearActived();
							MainFormNeoX.GetForm().GetLayoutControl().ClearItemTreeSelected();
							presetPartnerGrid.ClearSelected();
							presetPartnerGrid.SetCurrentCell(i, presetColumnNames[j]);
							//32、33でグリッド切替の時
							if (layout.header.id == findForm.CurLayoutId)
							{
								// Even when EndSearch reports the end, this hit is still returned
								// as true.
								if (EndSearch(presetColumnNames, i, j))
								{
									ShowEndSearchMsg();
									findForm.Searched = false;
								}
							}
							return true;
						}
						if (layout.header.id == findForm.CurLayoutId)
						{

							// Coming back to the stored start cell of the starting layout ends the
							// search with false; in print-data mode ItemIndex is reset to -1.
							if (i == findForm.CurCellRowIndex && j == findForm.CurCellColumnIndex)
							{
								if (!isPrintData)
								{
									presetPartnerGrid.SetCurrentCell(i, presetColumnNames[j]);
									ShowEndSearchMsg();
									findForm.Searched = false;
									return false;
								}
								else
								{
									//32、33でグリッド切替の時
									presetPartnerGrid.ClearSelected();
									presetPartnerGrid.SetCurrentCell(i, "PresetNo");
									presetPartnerGrid.SetRowState(i, true);
									ShowEndSearchMsg();
									findForm.Searched = false;
									findForm.ItemIndex = -1;
									return false;
								}
							}
						}
					}



				}
				// Item texts for row i are searched after its cells, with the same filters as the
				// backward scan.
				if (isPrintData)
				{
					for (int j = 0; j < items.Count; j++)
					{
						LayoutItemBase item = items[j];
						if (item is LineItem)
						{
							continue;
						}
						// Only DateTimeItem items survive among those bound to a preset column.
						if (preset.ContainsColumn(item.itemBase.id))
						{
							if (item.GetType() != typeof(DateTimeItem))
							{
								continue;
							}
						}
						if (findForm.ItemsId.Contains(item.itemBase.id))
						{
							continue;
						}
						var itemStr = childLayout.GetItemPrintData(item, i, preset, curPD.tableManager, et);
						if (CompareString(data, fullHalf, uperLower, sameWord, itemStr, et))
						{

							// Fix-source items count only on the stored start row.
							if (item.IsDataSource(DataSource.Fix))
							{
								if (findForm.CurCellRowIndex != i)
								{
									continue;
								}
							}
							// The item hit is remembered in ItemsId and ItemIndex so the next call
							// skips it.
							findForm.Searched = true;
							rowIndex = i;
							columnIndex = 0;
							layoutId = layout.header.id;
							childLayout.ClearActived();
							childLayout.SetActived(new[] { item });

							presetPartnerGrid.ClearSelected();
							presetPartnerGrid.SetCurrentCell(i, "PresetNo");
							presetPartnerGrid.SetRowState(i, true);
							findForm.ItemsId.Add(item.itemBase.id);
							findForm.ItemIndex = i;
							return true;
						}
					}
				}
			}
			// No hit and no start cell in this range.
			return null;
		}


		//指定したプルー形式から各行列の中ー対象文字を探す
		private bool SearchFromFile(string data, out int layoutId, out int rowIndex, out int columnIndex,
                                    bool fullHalf, bool uperLower, bool sameWord, bool forward,bool isPrintData)
        {
            // The out values start at -1 and are filled only through a grid hit inside the Ex
            // calls.
            PartnerData curPD = DataCenter.GetData().GetCurrentPartnerData();
            LayoutList layoutList = curPD.GetLayoutList();
            
            EncodeTransfer et = DataCenter.GetET();
            FindAndReplacePresetForm findForm = FindAndReplacePresetForm.GetForm(this);
            layoutId = -1;
            rowIndex = -1;
            columnIndex = -1;
            UltraGridCell curCell = presetPartnerGrid.GetCurrentCell();
            // With no current cell, the cursor is put on row 0's PresetNo. If there is still no
            // current cell, nothing is searched.
            if (curCell == null)
            {
                presetPartnerGrid.ClearSelected();
                presetPartnerGrid.SetCurrentCell(0, "PresetNo");
                curCell = presetPartnerGrid.GetCurrentCell();
                if (curCell == null)
                    return false;
            }
            // firstC and lastC cover the whole grid, from PresetNo of the first row to the last
            // column of the last row, and bound the parts of the cycle on either side of the
            // current cell.
            var firstC=presetPartnerGrid.GetCell(0, "PresetNo");
            var lastC=presetPartnerGrid.GetCell(presetPartnerGrid.GetRowsCount()-1,presetPartnerGrid.GetColumnsCount()-1);
            if(firstC ==null || lastC == null)
            {
                return false;
            }
            //循环得到数据
            //得到当前Id
            int index = -1;
            // index is the current layout's position in layoutList. Without it the other layouts
            // can't be ordered around it, so the search returns false.
            for (int i = 0; i < layoutList.layouts.Count; i++)
            {
                if (layoutList.layouts[i].header.id == curPD.layoutManager.currentLayoutId)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
                return false;
            //forward true  表示前方向
            //forward false 表示后方向
            if (forward)
            {
                //1.①同一子帳票内
                var rt = ForWardSearchEx(data, ref layoutId, ref rowIndex, ref columnIndex, fullHalf, uperLower, sameWord,isPrintData,firstC,curCell,true,false);
                // Forward first reads the cells before the current one back to firstC, leaving out
                // curCell. true ends with a hit, false ends at the start cell, and null moves on
                // to the next range.
                if (rt == true)
                    return true;
                else if (rt == false)
                    return false;
                //前の帳票に検索
                for (int i = index - 1; i >= 0; i--)
                {
                    // Next come the layouts before the current one, nearest first;
                    // ForWardSearchLayout receives the list position i and its result is read the
                    // same three ways.
                    var rt2 = ForWardSearchLayout(i, data, fullHalf, uperLower, sameWord,isPrintData);
                    if (rt2 == true)
                        return true;
                    else if (rt2 == false)
                        return false;

                }
                //②後の帳票に検索
                for (int i = layoutList.layouts.Count - 1; i > index; i--)
                {
                    // Then the walk wraps to the end of the list and comes back toward the current
                    // layout, which it leaves out.
                    var rt2 = ForWardSearchLayout(i, data, fullHalf, uperLower, sameWord,isPrintData);
                    if (rt2 == true)
                        return true;
                    else if (rt2 == false)
                        return false;
                }


                //③同一子帳票内（前回のセルまで）
                rt = ForWardSearchEx(data, ref layoutId, ref rowIndex, ref columnIndex, fullHalf, uperLower, sameWord, isPrintData, curCell, lastC,true,true);
                // Last, the current grid from curCell to lastC with both ends read. This is where
                // the scan meets the stored start cell and stops with false.
                if (rt == true)
                    return true;
                else if (rt == false)
                    return false;
            }
            else
            {
                //1.①同一子帳票内
                var rt = ToWardSearchEx(data, ref layoutId, ref rowIndex, ref columnIndex, fullHalf, uperLower, sameWord, isPrintData, curCell, lastC, false,true);
                // Backward first reads from just after curCell up to lastC.
                if (rt == true)
                    return true;
                else if (rt == false)
                    return false;
                //後ろの帳票に検索
                for (int i = index + 1; i < layoutList.layouts.Count; i++)
                {
                    // Then later layouts in ascending order; ToWardSearchLayout receives each
                    // layout's header id.
                    var rt2 = ToWardSearchLayout(layoutList.layouts[i].header.id, data, fullHalf, uperLower, sameWord, isPrintData);
                    if (rt2 == true)
                        return true;
                    else if (rt2 == false)
                        return false;
                }
                //②前の帳票に検索
                for (int i = 0; i < index; i++)
                {
                    // Then the walk wraps to the start of the list and goes on up to, but not
                    // into, the current layout.
                    var rt2 = ToWardSearchLayout(layoutList.layouts[i].header.id, data, fullHalf, uperLower, sameWord, isPrintData);
                    if (rt2 == true)
                        return true;
                    else if (rt2 == false)
                        return false;
                }

                //③同一子帳票内（前回のセルまで）
                rt = ToWardSearchEx(data, ref layoutId, ref rowIndex, ref columnIndex, fullHalf, uperLower, sameWord, isPrintData, firstC, curCell, true, false);
                // Finally firstC up to curCell, leaving out curCell, where the stored start cell
                // ends the scan.
                if (rt == true)
                    return true;
                else if (rt == false)
                    return false;
            }
            //セルを最初の候補に
            UltraGridCell btc = presetPartnerGrid.GetCell(findForm.CurCellRowIndex, findForm.CurCellColumnIndex);
            if (btc != null)
            {
                presetPartnerGrid.SetCurrentCell(btc.Row.Index, btc.Column.Key);
            }
            layoutId = -1;
            ShowEndSearchMsg();
            findForm.Searched = false;
            return false;
        }




        //指定したプルー形式から各行列の中ー対象文字を探す
        private bool SearchFromRow(string data, out int layoutId, out int rowIndex, out int columnIndex,
                                   bool fullHalf, bool uperLower, bool sameWord, bool forward,bool isPrintData)
        {
            // Searches only the current row: first its other cells in one direction, wrapping
            // around within the row, then the printed text of the child layout's items for that
            // row. It returns a plain bool, and a cell hit is the only thing that fills the out
            // values.
            PartnerData curPD = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = curPD.layoutManager.GetCurrentLayout();
            ChildLayout childLayout = layout.GetCurrentChildLayout();
            Preset preset = curPD.presetManager.GetPreset(layout.header.id);
            EncodeTransfer et = DataCenter.GetET();
            FindAndReplacePresetForm findForm = FindAndReplacePresetForm.GetForm(this);
            layoutId = -1;
            rowIndex = -1;
            columnIndex = -1;

            // lastCell is the stored start cell; the cursor goes back to it whenever the row
            // search ends without a hit.
            UltraGridCell lastCell = presetPartnerGrid.GetCell(findForm.CurCellRowIndex, findForm.CurCellColumnIndex);
            UltraGridCell curCell = presetPartnerGrid.GetCurrentCell();


            // A missing current cell, or one with a negative row or column index, falls back to
            // cell (0,0); the search fails only if that cell is missing too.
            if (curCell == null || curCell.Row.Index < 0 || curCell.Column.Index < 0)
            {
                curCell = presetPartnerGrid.GetCell(0, 0);
                if (curCell == null)
                    return false;
            }
            bool findData = false;
            LayoutItemBaseCollection items = childLayout.items;
            List<string> presetColumnNames = GetPresetGridColumnNames();

            // As in the Ex methods, the cells are skipped in print-data mode once items on this
            // row have been hit.
            if (!isPrintData || findForm.ItemsId.Count <= 0)
            {
                // k is used as a visible position and as an index into both Table.Columns and
                // presetColumnNames, so these three must be in the same order. Forward reads from
                // the current position down to 0, leaving out the current cell and
                // Preset_Row_Flag.
                if (forward)
                {
                    //前
                    for (int k = curCell.Column.Header.VisiblePositionWithinBand; k >= 0; k--)
                    {
                        //データー集配列は別でIsHiddenＩＤを認識させる
                        if (presetPartnerGrid.Table.Columns[k].ColumnName == "Preset_Row_Flag")
                        {
                            continue;
                        }
                        if (k == curCell.Column.Header.VisiblePositionWithinBand)
                        {
                            continue;
                        }
                        // Values come from the current row only; the search never moves to another
                        // row.
                        string val = curCell.Row.Cells[presetColumnNames[k]].Value.ToString();
                        findData = CompareString(data, fullHalf, uperLower, sameWord, val, et);
                        // A hit moves the cursor within the row and returns true. If EndSearch
                        // reports true for the hit's position, the end message is still shown and
                        // Searched is cleared.
                        if (findData)
                        {
                            //ヒットしました
                            findForm.Searched = true;
                            rowIndex = curCell.Row.Index;
                            columnIndex = presetPartnerGrid.GetColumn(presetColumnNames[k]).Index;
                            layoutId = layout.header.id;
                            childLayout.ClearActived();
                            MainFormNeoX.GetForm().GetLayoutControl().ClearItemTreeSelected();
                            presetPartnerGrid.ClearSelected();
                            presetPartnerGrid.SetCurrentCell(curCell.Row.Index, presetColumnNames[k]);
                            if (EndSearch(presetColumnNames, curCell.Row.Index, k))
                            {
                                ShowEndSearchMsg();
                                findForm.Searched = false;
                            }
                            return findData;
                        }
                        // In a grid-only search, a non-matching position for which EndSearch
                        // reports true ends the search: the cursor returns to lastCell, layoutId
                        // stays -1 and false is returned.
                        if (!isPrintData)
                        {

                            if (EndSearch(presetColumnNames, curCell.Row.Index, k))
                            {
                                if (lastCell != null)
                                {
                                    presetPartnerGrid.SetCurrentCell(lastCell.Row.Index, lastCell.Column.Key);
                                }
                                layoutId = -1;

                                ShowEndSearchMsg();
                                findForm.Searched = false;
                                return findData;
                            }
                        }
                    }
                    //前行
                    for (int k = presetPartnerGrid.GetColumnsCount() - 1; k > curCell.Column.Header.VisiblePositionWithinBand; k--)
                    {
                        //データー集配列は別でIsHiddenＩＤを認識させる
                        if (presetPartnerGrid.Table.Columns[k].ColumnName == "Preset_Row_Flag")
                        {
                            continue;
                        }
                        // This loop wraps within the row, from the last column down to just right
                        // of the current position. Example: with 6 columns and the cursor at
                        // position 2, the first loop reads 1 and 0, and this one reads 5, 4 and 3.
                        string val = curCell.Row.Cells[presetColumnNames[k]].Value.ToString();
                        findData = CompareString(data, fullHalf, uperLower, sameWord, val, et);
                        // Hits and EndSearch stops here are handled as in the first loop.
                        if (findData)
                        {
                            //ヒットしました
                            findForm.Searched = true;
                            rowIndex = curCell.Row.Index;
                            columnIndex = presetPartnerGrid.GetColumn(presetColumnNames[k]).Index;
                            layoutId = layout.header.id;
                            childLayout.ClearActived();
                            MainFormNeoX.GetForm().GetLayoutControl().ClearItemTreeSelected();
                            presetPartnerGrid.ClearSelected();
                            presetPartnerGrid.SetCurrentCell(curCell.Row.Index, presetColumnNames[k]);
                            if (EndSearch(presetColumnNames, curCell.Row.Index, k))
                            {
                                ShowEndSearchMsg();
                                findForm.Searched = false;
                            }
                            return findData;
                        }
                        if (!isPrintData)
                        {
                            if (EndSearch(presetColumnNames, curCell.Row.Index, k))
                            {
                                if (lastCell != null)
                                {
                                    presetPartnerGrid.SetCurrentCell(lastCell.Row.Index, lastCell.Column.Key);
                                }
                                layoutId = -1;
                                ShowEndSearchMsg();
                                findForm.Searched = false;
                                return findData;
                            }
                        }
                    }
                }
                else
                {
                    //次
                    for (int k = curCell.Column.Header.VisiblePositionWithinBand; k < presetPartnerGrid.GetColumnsCount(); k++)
                    {
                        //データー集配列は別でIsHiddenＩＤを認識させる
                        if (presetPartnerGrid.Table.Columns[k].ColumnName == "Preset_Row_Flag")
                        {
                            continue;
                        }
                        // The cell under the cursor is left out, so it is never matched again.
                        if (k == curCell.Column.Header.VisiblePositionWithinBand)
                        {
                            continue;
                        }
                        // Backward reads positions after the current one up to the last column,
                        // then the next loop wraps to 0 up to just before it. With 6 columns and
                        // the cursor at 2, that is 3, 4, 5, then 0, 1.
                        string val = curCell.Row.Cells[presetColumnNames[k]].Value.ToString();
                        findData = CompareString(data, fullHalf, uperLower, sameWord, val, et);
                        if (findData)
                        {
                            //ヒットしました
                            findForm.Searched = true;
                            rowIndex = curCell.Row.Index;
                            columnIndex = presetPartnerGrid.GetColumn(presetColumnNames[k]).Index;
                            layoutId = layout.header.id;
                            childLayout.ClearActived();
                            MainFormNeoX.GetForm().GetLayoutControl().ClearItemTreeSelected();
                            presetPartnerGrid.ClearSelected();
                            presetPartnerGrid.SetCurrentCell(curCell.Row.Index, presetColumnNames[k]);
                            if (EndSearch(presetColumnNames, curCell.Row.Index, k))
                            {
                                ShowEndSearchMsg();
                                findForm.Searched = false;
                            }
                            return findData;
                        }
                        if (!isPrintData)
                        {

                            if (EndSearch(presetColumnNames, curCell.Row.Index, k))
                            {
                                if (lastCell != null)
                                {
                                    presetPartnerGrid.SetCurrentCell(lastCell.Row.Index, lastCell.Column.Key);
                                }
                                layoutId = -1;
                                ShowEndSearchMsg();
                                findForm.Searched = false;
                                return findData;
                            }
                        }
                    }
                    //次行
                    for (int k = 0; k < curCell.Column.Header.VisiblePositionWithinBand; k++)
                    {
                        //データー集配列は別でIsHiddenＩＤを認識させる
                        if (presetPartnerGrid.Table.Columns[k].ColumnName == "Preset_Row_Flag")
                        {
                            continue;
                        }
                        // This is the wrapped part of the backward scan; hits and EndSearch stops
                        // work as above.
                        string val = curCell.Row.Cells[presetColumnNames[k]].Value.ToString();
                        findData = CompareString(data, fullHalf, uperLower, sameWord, val, et);
                        if (findData)
                        {
                            //ヒットしました
                            findForm.Searched = true;
                            rowIndex = curCell.Row.Index;
                            columnIndex = presetPartnerGrid.GetColumn(presetColumnNames[k]).Index;
                            layoutId = layout.header.id;
                            childLayout.ClearActived();
                            MainFormNeoX.GetForm().GetLayoutControl().ClearItemTreeSelected();
                            presetPartnerGrid.ClearSelected();
                            presetPartnerGrid.SetCurrentCell(curCell.Row.Index, presetColumnNames[k]);
                            if (EndSearch(presetColumnNames, curCell.Row.Index, k))
                            {
                                ShowEndSearchMsg();
                                findForm.Searched = false;
                            }
                            return findData;
                        }
                        if (!isPrintData)
                        {

                            if (EndSearch(presetColumnNames, curCell.Row.Index, k))
                            {
                                if (lastCell != null)
                                {
                                    presetPartnerGrid.SetCurrentCell(lastCell.Row.Index, lastCell.Column.Key);
                                }
                                layoutId = -1;
                                ShowEndSearchMsg();
                                findForm.Searched = false;
                                return findData;
                            }
                        }
                    }
                }
            }

            // The items' printed text for the current row is searched whenever the cell loops
            // neither hit nor stopped, and this loop does not depend on isPrintData. Items are
            // filtered as in the Ex methods, but with no Fix-source row check.
            for (int i = 0; i < items.Count; i++)
            {
                LayoutItemBase item = items[i];
                if (item is LineItem)
                {
                    continue;
                }
                if (preset.ContainsColumn(item.itemBase.id))
                {
                    if (item.GetType() != typeof(DateTimeItem))
                    {
                        continue;
                    }
                }
                if (findForm.ItemsId.Contains(item.itemBase.id))
                {
                    continue;
                }
                var itemStr = childLayout.GetItemPrintData(item, curCell.Row.Index, preset, curPD.tableManager, et);
                if (CompareString(data, fullHalf, uperLower, sameWord, itemStr, et))
                {
                    //ヒットしました
                    findForm.Searched = true;
                    childLayout.ClearActived();
                    childLayout.SetActived(new[] { item });

                    presetPartnerGrid.ClearSelected();
                    presetPartnerGrid.SetCurrentCell(curCell.Row.Index, "PresetNo");
                    presetPartnerGrid.SetRowState(curCell.Row.Index, true);
                    findForm.ItemsId.Add(item.itemBase.id);
                    return true;
                }
            }
            // With no hit in the row, the cursor goes back to lastCell and findData is returned,
            // which is false here since every hit returns earlier.
            if (lastCell != null)
            {
                presetPartnerGrid.SetCurrentCell(lastCell.Row.Index, lastCell.Column.Key);
            }
            layoutId = -1;

            ShowEndSearchMsg();
            findForm.Searched = false;
            return findData;
        }


    }
}
