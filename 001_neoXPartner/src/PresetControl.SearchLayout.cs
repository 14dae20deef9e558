/*
 * Searches the partner's preset grid for a string, and optionally also the print data of the
 * current child layout's items, returning after the first hit so each call moves one hit further
 * and wraps around to where the search began. SearchFromLayout picks ForWardSearch, which walks
 * rows from the current cell toward row 0 and columns from last to first, or ToWardSearch, which
 * walks rows toward the end and columns from first to last. ForWardSearchLayout and
 * ToWardSearchLayout run the same two directions over a given layout's preset DataTable and return
 * null when that layout yields nothing. These methods share state through
 * FindAndReplacePresetForm. CurLayoutId, CurCellRowIndex and CurCellColumnIndex mark the start
 * point, Searched records whether anything matched in this pass, and ItemIndex with ItemsId
 * remember which layout items on a row were already reported. Meeting the start point again ends
 * the pass: ShowEndSearchMsg reports it, ItemsId is cleared and Searched is reset.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Data;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;

using SkiaSharp;

namespace neoXPartner
{
	public partial class PresetControl : CheckControl, IUIAppColorSet
	{
		/// <summary>
		/// 帳票内の文字列を検索
		/// </summary>
		/// <param name="data"></param>
		/// <param name="layoutId"></param>
		/// <param name="layoutId"></param>
		/// <param name="rowIndex"></param>
		/// <param name="columnIndex"></param>
		/// <param name="fullHalf"></param>
		/// <param name="uperLower"></param>
		/// <param name="uperLower"></param>
		/// <param name="forward"></param>
		/// <returns></returns>
		private bool SearchFromLayout(string data, out int layoutId, out int rowIndex, out int columnIndex, bool fullHalf, bool uperLower, bool sameWord, bool forward, bool isPrintData)
		{
			// The out values stay -1 unless a branch below sets them, and layoutId is set back to
			// -1 whenever a pass ends without a new hit.
			layoutId = -1;
			rowIndex = -1;
			columnIndex = -1;
			// With no valid current cell (null, or a negative row or column index), the search
			// starts from cell (0, 0).
			UltraGridCell curCell = presetPartnerGrid.GetCurrentCell();
			if (curCell == null || curCell.Row.Index < 0 || curCell.Column.Index < 0)
			{
				curCell = presetPartnerGrid.GetCell(0, 0);
			}
			// forward=true goes to ForWardSearch, which scans rows downward from the current row.
			// forward=false goes to ToWardSearch, which scans rows upward.
			if (forward)
			{//検索のとき
				return this.ForWardSearch(data, ref layoutId, ref rowIndex, ref columnIndex, fullHalf, uperLower, sameWord, isPrintData, curCell);
			}
			else
			{//検索先へ戻るのとき
				return this.ToWardSearch(data, ref layoutId, ref rowIndex, ref columnIndex, fullHalf, uperLower, sameWord, isPrintData, curCell);
			}
		}

		/// <summary>
		/// Returns true only when grid cell (i, columns[j]) is the start cell recorded on the
		/// search form, and then makes it current. A negative recorded row or column means no start
		/// point, so the result is false.
		/// </summary>
		private bool EndSearch(List<string> columns, int i, int j)
		{
			FindAndReplacePresetForm form = FindAndReplacePresetForm.GetForm(this);
			if (form.CurCellRowIndex < 0)
			{
				return false;
			}
			else if (form.CurCellColumnIndex < 0)
			{
				return false;
			}
			else
			{
				// The recorded indices are turned into a grid cell so the row index and column key
				// can be compared against this loop's position rather than raw column indices.
				UltraGridCell selCell = presetPartnerGrid.GetCell(form.CurCellRowIndex, form.CurCellColumnIndex);
				if (selCell.Row.Index == i && selCell.Column.Key == columns[j])
				{
					presetPartnerGrid.SetCurrentCell(i, columns[j]);
					return true;
				}
				else
					return false;
			}
		}
		/// <summary>
		/// Variant that compares the recorded start row and column index directly with i and j,
		/// where j is a grid column index and not a position in the column-name list.
		/// </summary>
		private bool EndSearch(int i, int j)
		{
			FindAndReplacePresetForm form = FindAndReplacePresetForm.GetForm(this);
			if (form.CurCellRowIndex == i && form.CurCellColumnIndex == j)
			{
				presetPartnerGrid.SetCurrentCell(i, presetPartnerGrid.GetColumn(j).Key);
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// 検索終りのメッセージ表示
		/// </summary>
		private void ShowEndSearchMsg()
		{
			// Searched is true if some match was found since the pass began, which selects the
			// end-of-search message. Otherwise the not-found message is shown.
			FindAndReplacePresetForm form = FindAndReplacePresetForm.GetForm(this);
			if (form.Searched)
			{
				MessageBox.Show(this, MessageRes.SearchEndmsg, PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				MessageBox.Show(this, MessageRes.NotSearchmsg, PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			// Clearing the reported item ids lets the next pass report every layout item on a row
			// again.
			form.ItemsId.Clear();
		}

		/// <summary>
		/// 検索対象のプリセットダイグリッド列を取得
		/// </summary>
		/// <returns></returns>
		private List<string> GetPresetGridColumnNames()
		{
			// PresetNo is always at index 0, so the forward column loop (j descending) reaches it
			// last and the backward loop reaches it first.
			List<string> columns = new List<string>();
			columns.Add("PresetNo");
			// A null result leaves the list holding just PresetNo.
			string[] ss = presetPartnerGrid.GetColumnOrderWidthOutPresetNoKey();
			if (ss != null)
			{
				columns.AddRange(ss);
			}
			return columns;
		}

		/// <summary>
		/// 検索先へ進む
		/// </summary>
		/// <param name="data"></param>
		/// <param name="layoutId"></param>
		/// <param name="layoutId"></param>
		/// <param name="rowIndex"></param>
		/// <param name="columnIndex"></param>
		/// <param name="fullHalf"></param>
		/// <param name="uperLower"></param>
		/// <returns></returns>
		private bool ForWardSearch(String data, ref int layoutId, ref int rowIndex, ref int columnIndex, bool fullHalf, bool uperLower, bool sameWord, bool isPrintData, UltraGridCell curCell)
		{
			// Reads from the current partner data, its current layout and that layout's current
			// child layout; the preset is looked up by the layout header id.
			PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
			Layout layout = partnerData.layoutManager.GetCurrentLayout();
			ChildLayout childLayout = layout.GetCurrentChildLayout();
			Preset preset = partnerData.presetManager.GetPreset(layout.header.id);
			EncodeTransfer et = DataCenter.GetET();
			FindAndReplacePresetForm form = FindAndReplacePresetForm.GetForm(this);

			// isCompare keeps the result of the last comparison. Every true result returns at
			// once, so the value returned after both loops finish is false.
			List<string> columns = this.GetPresetGridColumnNames();
			bool isCompare = false;
			LayoutItemBaseCollection items = childLayout.items;

			UltraGridCell selCell;
			// First leg: from the current row down to row 0. For example, with the current cell at
			// row 5, visible position 3, row 5 checks only columns placed before position 3, then
			// rows 4 to 0 check every column.
			for (int i = curCell.Row.Index; 0 <= i; i--)
			{
				// ItemsId holds the items already reported for row ItemIndex only. Moving to
				// another row forgets them, so each row's items can be reported again.
				if (form.ItemIndex != i)
				{
					form.ItemsId.Clear();
				}
				// In print-data mode, once any item on this row has been reported, the grid cells
				// of the row are skipped and only the remaining items are searched on the next
				// call.
				if (!isPrintData || form.ItemsId.Count <= 0)
				{
					for (int j = columns.Count - 1; 0 <= j; j--)	//グリッドから
					{
						UltraGridColumn column = presetPartnerGrid.GetColumn(columns[j]);
						if (column.Key == "Preset_Row_Flag")
							continue;
						// On the start row, cells at or after the current cell's visible position
						// are left to the second leg, so the current cell itself is checked last.
						if (i == curCell.Row.Index && column.Header.VisiblePositionWithinBand >= presetPartnerGrid.GetColumn(curCell.Column.Index).Header.VisiblePositionWithinBand)
						{
							continue;
						}
						string cellStr = presetPartnerGrid.GetCell(i, columns[j]).Value.ToString();

						// CompareString receives the fullHalf, uperLower and sameWord flags
						// together with the EncodeTransfer from DataCenter.
						isCompare = this.CompareString(data, fullHalf, uperLower, sameWord, cellStr, et);
						if (isCompare)
						{
							form.Searched = true;
							rowIndex = i;
							columnIndex = presetPartnerGrid.GetColumn(columns[j]).Index;
							layoutId = layout.header.id;
							childLayout.ClearActived();
							MainFormNeoX.GetForm().GetLayoutControl().ClearItemTreeSelected();
							presetPartnerGrid.ClearSelected();
							presetPartnerGrid.SetCurrentCell(i, columns[j]);
							// A hit on the start cell itself still returns true, but it also
							// closes the pass with the end message and resets Searched.
							if (this.EndSearch(columns, i, j))
							{
								this.ShowEndSearchMsg();
								form.Searched = false;
							}
							return isCompare;
						}
						else if (this.EndSearch(columns, i, j))
						{
							// Reaching the start cell without a hit ends the pass. In plain grid
							// mode the start cell becomes current again and false is returned.
							if (!isPrintData)
							{
								presetPartnerGrid.SetCurrentCell(i, columns[j]);
								layoutId = -1;
								this.ShowEndSearchMsg();
								form.Searched = false;
								return isCompare;
							}
							else
							{
								// In print-data mode the row is shown by selecting its PresetNo
								// cell and setting the row state, and ItemIndex is set to -1 so no
								// row keeps its reported items.
								presetPartnerGrid.ClearSelected();
								presetPartnerGrid.SetCurrentCell(i, "PresetNo");
								presetPartnerGrid.SetRowState(i, true);
							}
							layoutId = -1;
							this.ShowEndSearchMsg();
							form.Searched = false;
							form.ItemIndex = -1;
							return false;
						}
					}
				}
				// Print-data search runs after the grid cells of the same row, so one call can
				// move from a cell hit to an item hit on that row before the row changes.
				if (isPrintData)	//帳票の印字データから
				{
					for (int j = 0; j < items.Count; j++)
					{
						LayoutItemBase item = items[j];
						if (item is LineItem)
							continue;
						// Items whose id is a preset column are skipped here unless they are
						// DateTimeItem. Line items are skipped by the check above.
						if (preset.ContainsColumn(item.itemBase.id) && item.GetType() != typeof(DateTimeItem))
							continue;
						// Items already reported on this row are skipped, which is how repeated
						// calls move to the next matching item.
						if (form.ItemsId.Contains(item.itemBase.id))
							continue;
						string itemStr = childLayout.GetItemPrintData(item, i, preset, partnerData.tableManager, et);
						if (this.CompareString(data, fullHalf, uperLower, sameWord, itemStr, et))
						{
							// A Fix data-source item only counts as a hit on the recorded start
							// row, so the same item is not reported again on each other row.
							if (item.IsDataSource(DataSource.Fix) && form.CurCellRowIndex != i)
								continue;
							form.Searched = true;
							rowIndex = i;
							columnIndex = 0;
							layoutId = layout.header.id;
							childLayout.ClearActived();
							childLayout.SetActived(new LayoutItemBase[] { item });
							presetPartnerGrid.ClearSelected();
							presetPartnerGrid.SetCurrentCell(i, "PresetNo");
							presetPartnerGrid.SetRowState(i, true);
							// Recording the item id and its row makes the next call skip this item
							// and the row's grid cells, and continue with the following items.
							form.ItemsId.Add(item.itemBase.id);
							form.ItemIndex = i;
							return true;
						}
					}
				}
			}
			//	残り
			for (int i = presetPartnerGrid.GetRowsCount() - 1; i >= curCell.Row.Index; i--)
			{
				// Second leg, which wraps around: from the last row down to the current row
				// inclusive. With the example above, rows from the last down to 6 check every
				// column, and row 5 checks positions 3 and later.
				if (form.ItemIndex != i)
				{
					form.ItemsId.Clear();
				}
				if (!isPrintData || form.ItemsId.Count <= 0)
				{
					for (int j = columns.Count - 1; 0 <= j; j--)	//グリッドから
					{
						UltraGridColumn column = presetPartnerGrid.GetColumn(columns[j]);
						if (column.Key == "Preset_Row_Flag")
							continue;
						// On the start row only cells at or after the current cell's visible
						// position are checked, which completes the wrap-around.
						if (i == curCell.Row.Index && column.Header.VisiblePositionWithinBand < presetPartnerGrid.GetColumn(curCell.Column.Index).Header.VisiblePositionWithinBand)
						{
							continue;
						}

						string cellStr = presetPartnerGrid.GetCell(i, columns[j]).Value.ToString();

						isCompare = this.CompareString(data, fullHalf, uperLower, sameWord, cellStr, et);
						if (isCompare)
						{
							form.Searched = true;
							rowIndex = i;
							columnIndex = presetPartnerGrid.GetColumn(columns[j]).Index;
							layoutId = layout.header.id;
							childLayout.ClearActived();
							MainFormNeoX.GetForm().GetLayoutControl().ClearItemTreeSelected();
							presetPartnerGrid.ClearSelected();
							presetPartnerGrid.SetCurrentCell(i, columns[j]);
							if (this.EndSearch(columns, i, j))
							{
								this.ShowEndSearchMsg();
								form.Searched = false;
							}
							return isCompare;
						}
						else if (this.EndSearch(columns, i, j))
						{
							if (!isPrintData)
							{
								presetPartnerGrid.SetCurrentCell(i, columns[j]);
								layoutId = -1;
								this.ShowEndSearchMsg();
								form.Searched = false;
								return isCompare;
							}
							else
							{
								presetPartnerGrid.ClearSelected();
								presetPartnerGrid.SetCurrentCell(i, "PresetNo");
								presetPartnerGrid.SetRowState(i, true);
							}
							layoutId = -1;
							this.ShowEndSearchMsg();
							form.Searched = false;
							form.ItemIndex = -1;
							return false;
						}
					}
				}

				if (isPrintData)	//帳票の印字データから
				{
					foreach (LayoutItemBase item in items)
					{
						if (item is LineItem)
							continue;
						if (preset.ContainsColumn(item.itemBase.id) && item.GetType() != typeof(DateTimeItem))
							continue;
						if (form.ItemsId.Contains(item.itemBase.id))
							continue;
						string itemStr = childLayout.GetItemPrintData(item, i, preset, partnerData.tableManager, et);

						if (this.CompareString(data, fullHalf, uperLower, sameWord, itemStr, et))
						{
							if (item.IsDataSource(DataSource.Fix) && form.CurCellRowIndex != i)
								continue;
							form.Searched = true;
							rowIndex = i;
							columnIndex = 0;
							layoutId = layout.header.id;
							childLayout.ClearActived();
							childLayout.SetActived(new LayoutItemBase[] { item });
							presetPartnerGrid.ClearSelected();
							presetPartnerGrid.SetCurrentCell(i, "PresetNo");
							presetPartnerGrid.SetRowState(i, true);
							form.ItemsId.Add(item.itemBase.id);
							form.ItemIndex = i;
							return true;
						}
					}
				}
			}

			// 检索到开始的位置
			selCell = presetPartnerGrid.GetCell(form.CurCellRowIndex, form.CurCellColumnIndex);
			// Both legs finished without a hit or a stop: the recorded start cell is made current
			// again when it exists, and the pass ends.
			if (selCell != null)
			{
				presetPartnerGrid.SetCurrentCell(selCell.Row.Index, selCell.Column.Key);
			}
			layoutId = -1;
			this.ShowEndSearchMsg();
			form.Searched = false;
			return isCompare;
		}

		/// <summary>
		/// 指定帳票の印字データから文字列を検索
		/// </summary>
		/// <param name="layoutId"></param>
		/// <param name="data"></param>
		/// <param name="fullHalf"></param>
		/// <param name="uperLower"></param>
		private bool? ForWardSearchLayout(int layoutId, String data, bool fullHalf, bool uperLower, bool sameWord, bool isPrintData)
		{
			// A layout id of 0 or less is rejected with null, the same result as finding nothing
			// in the layout.
			if (layoutId <= 0) return null;

			PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
			Layout layout = partnerData.layoutManager.GetLayout(layoutId);
			ChildLayout childLayout = layout.GetCurrentChildLayout();
			Preset preset = partnerData.presetManager.GetPreset(layout.header.id);
			EncodeTransfer et = DataCenter.GetET();
			MainFormNeoX form = MainFormNeoX.GetForm();
			LayoutControl layoutControl = form.GetLayoutControl();
			FindAndReplacePresetForm presetForm = FindAndReplacePresetForm.GetForm(this);
			LayoutItemBaseCollection items = childLayout.items;
			DataTable presetDataTable = preset.data;

			// Walks the preset DataTable of the given layout rather than the grid, from the last
			// row to the first and in each row from the last column to the first, by DataTable
			// column index.
			for (int i = presetDataTable.Rows.Count - 1; 0 <= i; i--)
			{
				if (presetForm.ItemIndex != i)
				{
					presetForm.ItemsId.Clear();
				}
				if (!isPrintData || presetForm.ItemsId.Count <= 0)
				{
					DataRow presetDataRow = presetDataTable.Rows[i];
					// These column indices are compared with CurCellColumnIndex below, so the
					// start point is matched by DataTable column position.
					for (int j = presetDataTable.Columns.Count - 1; 0 <= j; j--)
					{
						//プリセットグリッドフラグ(赤丸フラグ)は除外Keyで比較
						if (presetDataTable.Columns[j].ColumnName == "Preset_Row_Flag")
							continue;

						string presetData = presetDataRow[j].ToString();
						if (this.CompareString(data, fullHalf, uperLower, sameWord, presetData, et))
						{
							presetForm.Searched = true;

							// SelectLayout(layoutId, -1) is called on every outcome that returns a
							// bool. undo.ShiftLayout runs only when it returned true.
							bool isSelectedLayout = layoutControl.SelectLayout(layoutId, -1);
							childLayout.ClearActived();
							layoutControl.ClearItemTreeSelected();
							presetPartnerGrid.ClearSelected();
							presetPartnerGrid.SetCurrentCell(i, presetDataTable.Columns[j].ColumnName);

							// A hit on the recorded start cell in the recorded layout still
							// returns true, but it also shows the end message and resets Searched.
							if (layoutId == presetForm.CurLayoutId && i == presetForm.CurCellRowIndex && j == presetForm.CurCellColumnIndex)
							{
								this.ShowEndSearchMsg();
								presetForm.Searched = false;
							}

							if (isSelectedLayout)
							{
								MainFormNeoX.GetForm().method.undo.ShiftLayout();
							}

							return true;
						}
						else
						{
							if (!isPrintData)
							{
								// In plain mode the pass ends only at the start cell of the start
								// layout. In any other layout, reaching a row's end just moves on
								// to the next row.
								if (layoutId == presetForm.CurLayoutId && i == presetForm.CurCellRowIndex && j == presetForm.CurCellColumnIndex)
								{	//最後のデータのセル

									bool isSelectedLayout = layoutControl.SelectLayout(layoutId, -1);
									presetPartnerGrid.ClearSelected();
									presetPartnerGrid.SetCurrentCell(i, presetDataTable.Columns[j].ColumnName);

									this.ShowEndSearchMsg();
									presetForm.Searched = false;

									if( isSelectedLayout )
									{
										MainFormNeoX.GetForm().method.undo.ShiftLayout();
									}

									return false;
								}
							}
							else
							{
								// In print-data mode on the start layout, meeting a cell at or
								// before the start point, in (row, column) order, leaves the
								// column loop, and the row's items are searched next. For example,
								// with the start at (2, 4), row 2 stops at column 4 and every row
								// below 2 stops at once.
								if (layoutId == presetForm.CurLayoutId && (i < presetForm.CurCellRowIndex || (i == presetForm.CurCellRowIndex && j <= presetForm.CurCellColumnIndex)))
								{	//現在のセル以前のときは次の行に移動
									break;
								}
							}
						}
					}
				}

				if (isPrintData)
				{	//指定帳票ありでは、とりあえず止めておく。f_Mse→f_ms的なことが起こりかねないので
					// In print-data mode, reaching the start row of the start layout ends the pass
					// before that row's items are searched. The result is false and ItemIndex is
					// set to -1.
					if (layoutId == presetForm.CurLayoutId)
					{
						if (i == presetForm.CurCellRowIndex)
						{
							bool isSelectedLayout = layoutControl.SelectLayout(layoutId, -1);
							presetPartnerGrid.ClearSelected();
							presetPartnerGrid.SetCurrentCell(i, "PresetNo");
							presetPartnerGrid.SetRowState(i, true);
							this.ShowEndSearchMsg();
							presetForm.Searched = false;
							presetForm.ItemIndex = -1;

							if( isSelectedLayout )
							{
								MainFormNeoX.GetForm().method.undo.ShiftLayout();
							}

							return false;
						}
					}

					for (int j = 0; j < items.Count; j++)
					{
						LayoutItemBase item = items[j];
						if (item is LineItem)
							continue;
						if (preset.ContainsColumn(item.itemBase.id) && item.GetType() != typeof(DateTimeItem))
							continue;
						if (presetForm.ItemsId.Contains(item.itemBase.id))
							continue;
						string itemStr = childLayout.GetItemPrintData(item, i, preset, partnerData.tableManager, et);
						if (this.CompareString(data, fullHalf, uperLower, sameWord, itemStr, et))
						{
							// Fix data-source items count only on the start row in the start
							// layout, and only on row 0 in any other layout.
							int curRowIndex = presetForm.CurLayoutId == layoutId ? presetForm.CurCellRowIndex : 0;
							if (item.IsDataSource(DataSource.Fix) && i != curRowIndex)
								continue;
							presetForm.Searched = true;
							bool isSelectedLayout = layoutControl.SelectLayout(layoutId, -1);
							childLayout.ClearActived();
							childLayout.SetActived(new LayoutItemBase[] { item });
							presetPartnerGrid.ClearSelected();
							presetPartnerGrid.SetCurrentCell(i, "PresetNo");
							presetPartnerGrid.SetRowState(i, true);
							presetForm.ItemsId.Add(item.itemBase.id);
							presetForm.ItemIndex = i;

							if( isSelectedLayout )
							{
								MainFormNeoX.GetForm().method.undo.ShiftLayout();
							}

							return true;
						}
					}
				}
			}
			// null tells the caller that this layout held no hit and no end point, unlike false,
			// which means the pass ended here.
			return null;
		}

		/// <summary>
		/// 指定帳票の印字データから文字列を検索
		/// </summary>
		/// <param name="layoutId"></param>
		/// <param name="data"></param>
		/// <param name="fullHalf"></param>
		/// <param name="uperLower"></param>
		private bool? ToWardSearchLayout(int layoutId, String data, bool fullHalf, bool uperLower, bool sameWord, bool isPrintData)
		{
			// Mirror of ForWardSearchLayout: rows from first to last and columns from first to
			// last, with the same null, true and false meanings.
			if (layoutId <= 0) return null;

			PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
			Layout layout = partnerData.layoutManager.GetLayout(layoutId);
			ChildLayout childLayout = layout.GetCurrentChildLayout();
			Preset preset = partnerData.presetManager.GetPreset(layout.header.id);
			EncodeTransfer et = DataCenter.GetET();
			MainFormNeoX form = MainFormNeoX.GetForm();
			LayoutControl layoutControl = form.GetLayoutControl();
			FindAndReplacePresetForm presetForm = FindAndReplacePresetForm.GetForm(this);
			LayoutItemBaseCollection items = childLayout.items;
			DataTable presetDataTable = preset.data;

			// Each row first checks its DataTable cells, unless print-data items were already
			// reported on it, and then its layout items.
			for (int i = 0; i < presetDataTable.Rows.Count; i++)
			{
				if (presetForm.ItemIndex != i)
				{
					presetForm.ItemsId.Clear();
				}
				if (!isPrintData || presetForm.ItemsId.Count <= 0)
				{
					DataRow presetDataRow = presetDataTable.Rows[i];
					for (int j = 0; j < presetDataTable.Columns.Count; j++)
					{
						//プリセットグリッドフラグ(赤丸フラグ)は除外Keyで比較
						if (presetDataTable.Columns[j].ColumnName == "Preset_Row_Flag")
							continue;

						string presetData = presetDataRow[j].ToString();
						if (this.CompareString(data, fullHalf, uperLower, sameWord, presetData, et))
						{
							presetForm.Searched = true;

							bool isSelectedLayout = layoutControl.SelectLayout(layoutId, -1);
							childLayout.ClearActived();
							layoutControl.ClearItemTreeSelected();
							presetPartnerGrid.ClearSelected();
							presetPartnerGrid.SetCurrentCell(i, presetDataTable.Columns[j].ColumnName);

							if (layoutId == presetForm.CurLayoutId && i == presetForm.CurCellRowIndex && j == presetForm.CurCellColumnIndex)
							{
								this.ShowEndSearchMsg();
								presetForm.Searched = false;
							}

							if (isSelectedLayout)
							{
								MainFormNeoX.GetForm().method.undo.ShiftLayout();
							}

							return true;
						}
						else
						{
							if (!isPrintData)
							{
								if (layoutId == presetForm.CurLayoutId && i == presetForm.CurCellRowIndex && j == presetForm.CurCellColumnIndex)
								{	//最後のデータのセル

									bool isSelectedLayout = layoutControl.SelectLayout(layoutId, -1);
									presetPartnerGrid.ClearSelected();
									presetPartnerGrid.SetCurrentCell(i, presetDataTable.Columns[j].ColumnName);

									this.ShowEndSearchMsg();
									presetForm.Searched = false;

									if( isSelectedLayout )
									{
										MainFormNeoX.GetForm().method.undo.ShiftLayout();
									}

									return false;
								}
							}
							else
							{
								// In print-data mode on the start layout, any cell at or after the
								// start point, in (row, column) order, ends the column loop for
								// that row. With the start at (2, 4), row 2 stops at column 4 and
								// every later row stops at column 0.
								if (layoutId == presetForm.CurLayoutId && (i > presetForm.CurCellRowIndex || (i == presetForm.CurCellRowIndex && j >= presetForm.CurCellColumnIndex)))
								{	//現在のセル以前のときは次の行に移動
									break;
								}
							}
						}
					}
				}
				if (isPrintData)
				{	//指定帳票ありでは、とりあえず止めておく。f_Mse→f_ms的なことが起こりかねないので
					if (layoutId == presetForm.CurLayoutId)
					{
						if (i == presetForm.CurCellRowIndex)
						{
							bool isSelectedLayout = layoutControl.SelectLayout(layoutId, -1);
							presetPartnerGrid.ClearSelected();
							presetPartnerGrid.SetCurrentCell(i, "PresetNo");
							presetPartnerGrid.SetRowState(i, true);
							this.ShowEndSearchMsg();
							presetForm.Searched = false;
							presetForm.ItemIndex = -1;

							if( isSelectedLayout )
							{
								MainFormNeoX.GetForm().method.undo.ShiftLayout();
							}

							return false;
						}
					}

					for (int j = 0; j < items.Count; j++)
					{
						LayoutItemBase item = items[j];
						if (item is LineItem)
							continue;
						if (preset.ContainsColumn(item.itemBase.id) && item.GetType() != typeof(DateTimeItem))
							continue;
						if (presetForm.ItemsId.Contains(item.itemBase.id))
							continue;
						string itemStr = childLayout.GetItemPrintData(item, i, preset, partnerData.tableManager, et);

						if (this.CompareString(data, fullHalf, uperLower, sameWord, itemStr, et))
						{
							// Same Fix data-source rule as the forward version: the recorded start
							// row in the start layout, otherwise row 0.
							int curRowIndex = presetForm.CurLayoutId == layoutId ? presetForm.CurCellRowIndex : 0;
							if (item.IsDataSource(DataSource.Fix) && i != curRowIndex)
								continue;
							presetForm.Searched = true;
							bool isSelectedLayout = layoutControl.SelectLayout(layoutId, -1);
							childLayout.ClearActived();
							childLayout.SetActived(new LayoutItemBase[] { item });
							presetPartnerGrid.ClearSelected();
							presetPartnerGrid.SetCurrentCell(i, "PresetNo");
							presetPartnerGrid.SetRowState(i, true);
							presetForm.ItemsId.Add(item.itemBase.id);
							presetForm.ItemIndex = i;

							if( isSelectedLayout )
							{
								MainFormNeoX.GetForm().method.undo.ShiftLayout();
							}

							return true;
						}
					}
				}
			}
			return null;
		}
		/// <summary>
		/// 検索先へ戻る
		/// </summary>
		/// <param name="data"></param>
		/// <param name="layoutId"></param>
		/// <param name="layoutId"></param>
		/// <param name="rowIndex"></param>
		/// <param name="columnIndex"></param>
		/// <param name="fullHalf"></param>
		/// <param name="uperLower"></param>
		/// <param name="isPrintData"></param>
		/// <returns></returns>
		private bool ToWardSearch(String data, ref int layoutId, ref int rowIndex, ref int columnIndex, bool fullHalf, bool uperLower, bool sameWord, bool isPrintData, UltraGridCell curCell)
		{
			// Mirror of ForWardSearch that moves toward higher rows and columns and uses the same
			// start-cell, ItemsId and Searched rules.
			PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
			Layout layout = partnerData.layoutManager.GetCurrentLayout();
			ChildLayout childLayout = layout.GetCurrentChildLayout();
			Preset preset = partnerData.presetManager.GetPreset(layout.header.id);
			EncodeTransfer et = DataCenter.GetET();
			MainFormNeoX form = MainFormNeoX.GetForm();
			LayoutControl layoutControl = form.GetLayoutControl();
			FindAndReplacePresetForm presetForm = FindAndReplacePresetForm.GetForm(this);

			List<string> columns = this.GetPresetGridColumnNames();
			LayoutItemBaseCollection items = childLayout.items;
			bool isCompare = false;
			// First leg: from the current row to the last row. On the current row only columns
			// after the current cell's visible position are checked.
			for (int i = curCell.Row.Index; i < presetPartnerGrid.GetRowsCount(); i++)
			{
				if (presetForm.ItemIndex != i)
				{
					presetForm.ItemsId.Clear();
				}
				if (!isPrintData || presetForm.ItemsId.Count <= 0)
				{
					for (int j = 0; j < columns.Count; j++)
					{
						UltraGridColumn column = presetPartnerGrid.GetColumn(columns[j]);
						if (column.Key == "Preset_Row_Flag")
							continue;
						// The current cell itself is excluded here (<=) and is checked at the end
						// of the wrap-around leg.
						if (i == curCell.Row.Index && column.Header.VisiblePositionWithinBand <= presetPartnerGrid.GetColumn(curCell.Column.Index).Header.VisiblePositionWithinBand)
						{
							continue;
						}
						string cellStr = presetPartnerGrid.GetCell(i, columns[j]).Value.ToString();
						isCompare = this.CompareString(data, fullHalf, uperLower, sameWord, cellStr, et);
						if (isCompare)
						{
							presetForm.Searched = true;
							rowIndex = i;
							columnIndex = presetPartnerGrid.GetColumn(columns[j]).Index;
							layoutId = layout.header.id;
							childLayout.ClearActived();
							MainFormNeoX.GetForm().GetLayoutControl().ClearItemTreeSelected();
							presetPartnerGrid.ClearSelected();
							presetPartnerGrid.SetCurrentCell(i, columns[j]);
							if (this.EndSearch(columns, i, j))
							{
								this.ShowEndSearchMsg();
								presetForm.Searched = false;
							}
							return isCompare;
						}
						else if (this.EndSearch(columns, i, j))
						{
							if (!isPrintData)
							{
								presetPartnerGrid.SetCurrentCell(i, columns[j]);
								layoutId = -1;
								this.ShowEndSearchMsg();
								presetForm.Searched = false;
								return isCompare;
							}
							else
							{
								presetPartnerGrid.ClearSelected();
								presetPartnerGrid.SetCurrentCell(i, "PresetNo");
								presetPartnerGrid.SetRowState(i, true);
							}
							layoutId = -1;
							this.ShowEndSearchMsg();
							presetForm.Searched = false;
							presetForm.ItemIndex = -1;
							return false;
						}
					}
				}
				if (isPrintData)
				{
					// This item loop does not test for LineItem before reading print data. The
					// wrap-around loop below does.
					for (int j = 0; j < items.Count; j++)
					{
						LayoutItemBase item = items[j];
						if (preset.ContainsColumn(item.itemBase.id) && item.GetType() != typeof(DateTimeItem))
							continue;
						if (presetForm.ItemsId.Contains(item.itemBase.id))
							continue;
						string itemStr = childLayout.GetItemPrintData(item, i, preset, partnerData.tableManager, et);

						if (this.CompareString(data, fullHalf, uperLower, sameWord, itemStr, et))
						{
							if (item.IsDataSource(DataSource.Fix) && presetForm.CurCellRowIndex != i)
								continue;
							presetForm.Searched = true;
							rowIndex = i;
							columnIndex = 0;
							layoutId = layout.header.id;
							childLayout.ClearActived();
							childLayout.SetActived(new LayoutItemBase[] { item });
							presetPartnerGrid.ClearSelected();
							presetPartnerGrid.SetCurrentCell(i, "PresetNo");
							presetPartnerGrid.SetRowState(i, true);
							presetForm.ItemsId.Add(item.itemBase.id);
							presetForm.ItemIndex = i;
							return true;
						}
					}
				}
			}

			// Wrap-around leg: from row 0 up to the current row inclusive. With the current cell
			// at row 5, visible position 3, rows 0 to 4 check every column, and row 5 checks up to
			// position 3.
			for (int i = 0; i <= curCell.Row.Index; i++)
			{
				if (presetForm.ItemIndex != i)
				{
					presetForm.ItemsId.Clear();
				}
				if (!isPrintData || presetForm.ItemsId.Count <= 0)
				{
					for (int j = 0; j < columns.Count; j++)
					{
						UltraGridColumn column = presetPartnerGrid.GetColumn(columns[j]);
						if (column.Key == "Preset_Row_Flag")
							continue;
						// On the start row the column loop stops at the first column placed after
						// the current cell, and the remaining columns in list order are not
						// checked.
						if (i == curCell.Row.Index && column.Header.VisiblePositionWithinBand > presetPartnerGrid.GetColumn(curCell.Column.Index).Header.VisiblePositionWithinBand)
						{
							break;
						}
						string cellStr = presetPartnerGrid.GetCell(i, columns[j]).Value.ToString();
						isCompare = this.CompareString(data, fullHalf, uperLower, sameWord, cellStr, et);
						if (isCompare)
						{
							presetForm.Searched = true;
							rowIndex = i;
							columnIndex = presetPartnerGrid.GetColumn(columns[j]).Index;
							layoutId = layout.header.id;
							childLayout.ClearActived();
							MainFormNeoX.GetForm().GetLayoutControl().ClearItemTreeSelected();
							presetPartnerGrid.ClearSelected();
							presetPartnerGrid.SetCurrentCell(i, columns[j]);
							if (this.EndSearch(columns, i, j))
							{
								this.ShowEndSearchMsg();
								presetForm.Searched = false;
							}
							return isCompare;
						}
						else if (this.EndSearch(columns, i, j))
						{
							if (!isPrintData)
							{
								presetPartnerGrid.SetCurrentCell(i, columns[j]);
								layoutId = -1;
								this.ShowEndSearchMsg();
								presetForm.Searched = false;
								return isCompare;
							}
							else
							{
								presetPartnerGrid.ClearSelected();
								presetPartnerGrid.SetCurrentCell(i, "PresetNo");
								presetPartnerGrid.SetRowState(i, true);
							}
							layoutId = -1;
							this.ShowEndSearchMsg();
							presetForm.Searched = false;
							presetForm.ItemIndex = -1;
							return false;
						}
					}
				}
				if (isPrintData)
				{
					foreach (LayoutItemBase item in items)
					{
						if (item is LineItem)
							continue;
						if (preset.ContainsColumn(item.itemBase.id) && item.GetType() != typeof(DateTimeItem))
							continue;
						if (presetForm.ItemsId.Contains(item.itemBase.id))
							continue;
						string itemStr = childLayout.GetItemPrintData(item, i, preset, partnerData.tableManager, et);

						if (this.CompareString(data, fullHalf, uperLower, sameWord, itemStr, et))
						{
							if (item.IsDataSource(DataSource.Fix) && presetForm.CurCellRowIndex != i)
								continue;
							presetForm.Searched = true;
							rowIndex = i;
							columnIndex = 0;
							layoutId = layout.header.id;
							childLayout.ClearActived();
							childLayout.SetActived(new LayoutItemBase[] { item });
							presetPartnerGrid.ClearSelected();
							presetPartnerGrid.SetCurrentCell(i, "PresetNo");
							presetPartnerGrid.SetRowState(i, true);
							presetForm.ItemsId.Add(item.itemBase.id);
							presetForm.ItemIndex = i;
							return true;
						}
					}
				}
			}

			// 検索到開始的位置
			UltraGridCell selCell = presetPartnerGrid.GetCell(presetForm.CurCellRowIndex, presetForm.CurCellColumnIndex);
			// No hit in either leg: the recorded start cell becomes current again when it exists,
			// and the pass ends with the end message.
			if (selCell != null)
			{
				presetPartnerGrid.SetCurrentCell(selCell.Row.Index, selCell.Column.Key);
			}
			layoutId = -1;
			this.ShowEndSearchMsg();
			presetForm.Searched = false;
			// isCompare is false here, because every true result returned inside the loops.
			return isCompare;
		}
	}
}
