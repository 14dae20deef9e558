/*
 * Runs find and replace over presetPartnerGrid for the form, using the shared FindAndReplaceForm
 * returned by GetAllPresetFindForm. SearchFromPreset and ReplaceFromPreset choose a scope (Layout,
 * Column or Row) and hand off to the scan methods. Those methods walk cells outward from the
 * current cell with wraparound, test each one with CompareString and move the grid's current cell
 * onto a hit. The find form carries state between calls: a remembered cell (CurCellRowIndex and
 * CurCellColumnName) that is put back when a scan ends without a hit, the Searched flag, and
 * LockCurrentCell, which is raised only while a search or replace runs. Replacements rewrite cell
 * values through ReplaceString, and when anything changed they record one undo step and refresh
 * the undo/redo buttons.
 */
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace neoXPartner {
    public partial class PresetGroupForm : CommonDialog, IUIAppColorSet, IFindAndReplaceForm {

        /// <summary>
        /// Searches the current cell's column row by row, wrapping around the grid. The current row
        /// itself is never tested. With 5 rows and the current cell in row 2, forward visits rows
        /// 1, 0, 4, 3, and backward visits rows 3, 4, 0, 1. On a hit it selects that cell and
        /// returns true with its row and column index. Otherwise both out values stay -1 and the
        /// remembered cell is restored.
        /// </summary>
        private bool SearchFromColumn(string data, out int rowIndex, out int columnIndex, bool fullHalf, bool uperLower, bool sameWord, bool forward) {
            // The find form is shared with the caller. Its Searched flag and remembered cell are
            // read and written here.
            FindAndReplaceForm find = FindAndReplaceForm.GetAllPresetFindForm(this);
            rowIndex = -1;
            columnIndex = -1;

            //カレントセルの取得
            UltraGridCell curCell = presetPartnerGrid.GetCurrentCell();
            //カレントセルが選択されていない場合は最初のセルを指定
            if (!(!(curCell == null) && curCell.Row.Index >= 0 && curCell.Column.Index >= 0)) {
                // With no valid current cell the scan is anchored at row 0, column 0. The anchor
                // row is then skipped like any current row.
                curCell = presetPartnerGrid.GetCell(0, 0);
            }

            bool result = false;
            // forward walks toward lower row indexes first ("before" the caret), and the else
            // branch walks toward higher ones.
            if (forward) {
                //指定キャレット位置より前
                //カレント行を除く
                for (int rowCount = curCell.Row.Index; rowCount >= 0; rowCount--) {
                    // The loop starts on the current row only so that the skip can drop it. The
                    // first row actually tested is the one just above it.
                    if (rowCount == curCell.Row.Index) {
                        continue;
                    }
                    // The column stays fixed at the start cell's column for the whole scan. Only
                    // the row changes.
                    string str = presetPartnerGrid.GetCell(rowCount, curCell.Column.Index).Value.ToString();
                    result = CompareString(data, fullHalf, uperLower, sameWord, str);
                    if (result) {
                        // Searched is set before the cell moves, so any handler watching the
                        // current cell can tell a search caused the move.
                        find.Searched = true;
                        rowIndex = rowCount;
                        columnIndex = curCell.Column.Index;
                        presetPartnerGrid.ClearSelected();
                        presetPartnerGrid.SetCurrentCell(rowCount, curCell.Column.Key);
                        // A hit that also lands on EndSearch's stopping point still returns true.
                        // The end-of-search message is shown as well, and Searched is cleared so
                        // the next search starts fresh.
                        if (EndSearch(rowCount, curCell.Column.Index)) {
                            //「次の要素は見つかりません」チェック
                            ShowEndSearchMsg();
                            find.Searched = false;
                        }
                        return result;
                    }
                    // EndSearch is checked after each miss. When it reports the stopping point,
                    // the scan ends early, the cell remembered before searching is restored, and
                    // false is returned.
                    if (EndSearch(rowCount, curCell.Column.Index)) {
                        if (!(find.CurCellRowIndex < 0)) {
                            presetPartnerGrid.SetCurrentCell(find.CurCellRowIndex, find.CurCellColumnName);
                        }
                        //「次の要素は見つかりません」メッセージ
                        ShowEndSearchMsg();
                        find.Searched = false;
                        return result;
                    }
                }
                // Wraparound phase: from the last row back down to the row just below the current
                // one. Together with the first loop, this covers every row except the current one
                // exactly once.
                for (int rowCounter = presetPartnerGrid.GetRowsCount() - 1; rowCounter > curCell.Row.Index; rowCounter--) {
                    string str = presetPartnerGrid.GetCell(rowCounter, curCell.Column.Index).Value.ToString();
                    result = CompareString(data, fullHalf, uperLower, sameWord, str);
                    if (result) {
                        find.Searched = true;
                        rowIndex = rowCounter;
                        columnIndex = curCell.Column.Index;
                        presetPartnerGrid.ClearSelected();
                        presetPartnerGrid.SetCurrentCell(rowCounter, curCell.Column.Key);
                        if (EndSearch(rowCounter, curCell.Column.Index)) {
                            //「次の要素は見つかりません」チェック
                            ShowEndSearchMsg();
                            find.Searched = false;
                        }
                        return result;
                    }
                    if (EndSearch(rowCounter, curCell.Column.Index)) {
                        if (!(find.CurCellRowIndex < 0)) {
                            presetPartnerGrid.SetCurrentCell(find.CurCellRowIndex, find.CurCellColumnName);
                        }
                        //「次の要素は見つかりません」メッセージ
                        ShowEndSearchMsg();
                        find.Searched = false;
                        return result;
                    }
                }
            } else {
                //指定キャレット位置より後
                //カレント行を除く
                for (int rowCount = curCell.Row.Index; rowCount < presetPartnerGrid.GetRowsCount(); rowCount++) {
                    // Same skip as the forward branch. Scanning downward begins at the next row.
                    if (rowCount == curCell.Row.Index) {
                        continue;
                    }
                    string str = presetPartnerGrid.GetCell(rowCount, curCell.Column.Index).Value.ToString();
                    result = CompareString(data, fullHalf, uperLower, sameWord, str);
                    if (result) {
                        find.Searched = true;
                        rowIndex = rowCount;
                        columnIndex = curCell.Column.Index;
                        presetPartnerGrid.ClearSelected();
                        presetPartnerGrid.SetCurrentCell(rowCount, curCell.Column.Key);
                        if (EndSearch(rowCount, curCell.Column.Index)) {
                            //「次の要素は見つかりません」チェック
                            ShowEndSearchMsg();
                            find.Searched = false;
                        }
                        return result;
                    }
                    if (EndSearch(rowCount, curCell.Column.Index)) {
                        if (!(find.CurCellRowIndex < 0)) {
                            presetPartnerGrid.SetCurrentCell(find.CurCellRowIndex, find.CurCellColumnName);
                        }
                        ShowEndSearchMsg();
                        find.Searched = false;
                        return result;
                    }
                }
                // Wraparound for the downward direction: rows 0 up to, but not including, the
                // current row.
                for (int rowCounter = 0; rowCounter < curCell.Row.Index; rowCounter++) {
                    string str = presetPartnerGrid.GetCell(rowCounter, curCell.Column.Index).Value.ToString();
                    result = CompareString(data, fullHalf, uperLower, sameWord, str);
                    if (result) {
                        find.Searched = true;
                        rowIndex = rowCounter;
                        columnIndex = curCell.Column.Index;
                        presetPartnerGrid.ClearSelected();
                        presetPartnerGrid.SetCurrentCell(rowCounter, curCell.Column.Key);
                        if (EndSearch(rowCounter, curCell.Column.Index)) {
                            ShowEndSearchMsg();
                            find.Searched = false;
                        }
                        return result;
                    }
                    if (EndSearch(rowCounter, curCell.Column.Index)) {
                        if (!(find.CurCellRowIndex < 0)) {
                            presetPartnerGrid.SetCurrentCell(find.CurCellRowIndex, find.CurCellColumnName);
                        }
                        ShowEndSearchMsg();

                        find.Searched = false;
                        return result;
                    }
                }
            }
            // Reached when every candidate row was tested without a hit and EndSearch never
            // stopped the scan. The user's remembered cell is restored (only when one was stored),
            // the end message is shown, and false is returned.
            if (!(find.CurCellRowIndex < 0)) {
                presetPartnerGrid.SetCurrentCell(find.CurCellRowIndex, find.CurCellColumnName);
            }
            ShowEndSearchMsg();
            find.Searched = false;
            return result;
        }

        /// <summary>
        /// Searches across the current row cell by cell, in visible column order, wrapping around.
        /// It mirrors SearchFromColumn. The start column and columns for which IsDataColumn returns
        /// true are not tested. On a hit it returns the row index and the grid column's Index,
        /// which can differ from the visible position used for looping.
        /// </summary>
        private bool SearchFromRow(string data, out int rowIndex, out int columnIndex, bool fullHalf, bool uperLower, bool sameWord, bool forward) {
            FindAndReplaceForm find = FindAndReplaceForm.GetAllPresetFindForm(this);
            rowIndex = -1;
            columnIndex = -1;

            //カレントセルの取得
            UltraGridCell curCell = presetPartnerGrid.GetCurrentCell();
            //カレントセルが選択されていない場合は最初のセルを指定
            if (!(!(curCell == null) && curCell.Row.Index >= 0 && curCell.Column.Index >= 0)) {
                curCell = presetPartnerGrid.GetCell(0, 0);
            }

            bool result = false;
            // The names list is indexed by visible position, so columns[n] is the key of the
            // column shown at position n.
            List<string> columns = GetPresetGridColumnNames();
            if (forward) {
                //指定キャレット位置より前
                for (int columnCount = curCell.Column.Header.VisiblePositionWithinBand; columnCount >= 0; columnCount--) {
                    // This test runs before the start-column skip. Columns that IsDataColumn
                    // accepts are never compared or passed to EndSearch.
                    if (IsDataColumn(columnCount)) {
                        continue;
                    }
                    // Skips the column the search started from, so repeated searches move off the
                    // current hit.
                    if (columnCount == curCell.Column.Header.VisiblePositionWithinBand) {
                        continue;
                    }
                    // The cell is fetched from the current row by column key. That keeps the
                    // lookup valid even when visible order and column Index differ.
                    string str = curCell.Row.Cells[columns[columnCount]].Value.ToString();
                    result = CompareString(data, fullHalf, uperLower, sameWord, str);
                    if (result) {
                        find.Searched = true;
                        rowIndex = curCell.Row.Index;
                        // The result reports the grid column's Index, not the loop's visible
                        // position, so callers can pass it straight to GetCell.
                        columnIndex = presetPartnerGrid.GetColumn(columns[columnCount]).Index;
                        presetPartnerGrid.ClearSelected();
                        presetPartnerGrid.SetCurrentCell(curCell.Row.Index, columns[columnCount]);
                        // This EndSearch overload takes the names list because its position
                        // argument is a visible position rather than a column Index.
                        if (EndSearch(columns, curCell.Row.Index, columnCount)) {
                            //「次の要素は見つかりません」チェック
                            ShowEndSearchMsg();
                            find.Searched = false;
                        }
                        return result;
                    }
                    if (EndSearch(columns, curCell.Row.Index, columnCount)) {
                        if (!(find.CurCellRowIndex < 0)) {
                            presetPartnerGrid.SetCurrentCell(find.CurCellRowIndex, find.CurCellColumnName);
                        }
                        //「次の要素は見つかりません」メッセージ
                        ShowEndSearchMsg();
                        find.Searched = false;
                        return result;
                    }
                }
                // Wraparound phase for the leftward direction: from the last visible position down
                // to the one just right of the start column.
                for (int columnCounter = presetPartnerGrid.GetColumnsCount() - 1; columnCounter > curCell.Column.Header.VisiblePositionWithinBand; columnCounter--) {
                    if (IsDataColumn(columnCounter)) {
                        continue;
                    }
                    string str = curCell.Row.Cells[columns[columnCounter]].Value.ToString();
                    result = CompareString(data, fullHalf, uperLower, sameWord, str);
                    if (result) {
                        find.Searched = true;
                        rowIndex = curCell.Row.Index;
                        columnIndex = presetPartnerGrid.GetColumn(columns[columnCounter]).Index;
                        presetPartnerGrid.ClearSelected();
                        presetPartnerGrid.SetCurrentCell(curCell.Row.Index, columns[columnCounter]);
                        if (EndSearch(columns, curCell.Row.Index, columnCounter)) {
                            //「次の要素は見つかりません」チェック
                            ShowEndSearchMsg();
                            find.Searched = false;
                        }
                        return result;
                    }
                    if (EndSearch(columns, curCell.Row.Index, columnCounter)) {
                        if (!(find.CurCellRowIndex < 0)) {
                            presetPartnerGrid.SetCurrentCell(find.CurCellRowIndex, find.CurCellColumnName);
                        }
                        //「次の要素は見つかりません」メッセージ
                        ShowEndSearchMsg();
                        find.Searched = false;
                        return result;
                    }
                }
            } else {
                //指定キャレット位置より後
                for (int columnCount = curCell.Column.Header.VisiblePositionWithinBand; columnCount < presetPartnerGrid.GetColumnsCount(); columnCount++) {
                    // Same skip order as the forward branch. Columns accepted by IsDataColumn are
                    // passed over before the start column is considered.
                    if (IsDataColumn(columnCount)) {
                        continue;
                    }
                    if (columnCount == curCell.Column.Header.VisiblePositionWithinBand) {
                        continue;
                    }
                    string str = curCell.Row.Cells[columns[columnCount]].Value.ToString();
                    result = CompareString(data, fullHalf, uperLower, sameWord, str);
                    if (result) {
                        find.Searched = true;
                        rowIndex = curCell.Row.Index;
                        columnIndex = presetPartnerGrid.GetColumn(columns[columnCount]).Index;
                        presetPartnerGrid.ClearSelected();
                        presetPartnerGrid.SetCurrentCell(curCell.Row.Index, columns[columnCount]);
                        if (EndSearch(columns, curCell.Row.Index, columnCount)) {
                            //「次の要素は見つかりません」チェック
                            ShowEndSearchMsg();
                            find.Searched = false;
                        }
                        return result;
                    }
                    if (EndSearch(columns, curCell.Row.Index, columnCount)) {
                        if (!(find.CurCellRowIndex < 0)) {
                            presetPartnerGrid.SetCurrentCell(find.CurCellRowIndex, find.CurCellColumnName);
                        }
                        ShowEndSearchMsg();
                        find.Searched = false;
                        return result;
                    }
                }
                // Wraparound for the rightward direction: visible positions from 0 up to, but not
                // including, the start column.
                for (int columnCounter = 0; columnCounter < curCell.Column.Header.VisiblePositionWithinBand; columnCounter++) {
                    if (IsDataColumn(columnCounter)) {
                        continue;
                    }
                    string str = curCell.Row.Cells[columns[columnCounter]].Value.ToString();
                    result = CompareString(data, fullHalf, uperLower, sameWord, str);
                    if (result) {
                        find.Searched = true;
                        rowIndex = curCell.Row.Index;
                        columnIndex = presetPartnerGrid.GetColumn(columns[columnCounter]).Index;
                        presetPartnerGrid.ClearSelected();
                        presetPartnerGrid.SetCurrentCell(curCell.Row.Index, columns[columnCounter]);
                        if (EndSearch(columns, curCell.Row.Index, columnCounter)) {
                            //「次の要素は見つかりません」チェック
                            ShowEndSearchMsg();
                            find.Searched = false;
                        }
                        return result;
                    }
                    if (EndSearch(columns, curCell.Row.Index, columnCounter)) {
                        if (!(find.CurCellRowIndex < 0)) {
                            presetPartnerGrid.SetCurrentCell(find.CurCellRowIndex, find.CurCellColumnName);
                        }
                        //「次の要素は見つかりません」メッセージ
                        ShowEndSearchMsg();
                        find.Searched = false;
                        return result;
                    }
                }
            }
            // Reached when every candidate column in the row missed without EndSearch stopping the
            // scan. The remembered cell is restored if one is stored, and false is returned.
            if (!(find.CurCellRowIndex < 0)) {
                presetPartnerGrid.SetCurrentCell(find.CurCellRowIndex, find.CurCellColumnName);
            }
            //要素が見つからない場合
            ShowEndSearchMsg();
            find.Searched = false;
            return result;
        }

        /// <summary>
        /// Stores the grid's current cell in the find form as the remembered cell that scans
        /// restore. It reads curCell without a null check, so it needs a current cell to exist.
        /// </summary>
        public void SetCurrentCell() {
            FindAndReplaceForm find = FindAndReplaceForm.GetAllPresetFindForm(this);
            UltraGridCell curCell = presetPartnerGrid.GetCurrentCell();
            find.CurCellRowIndex = curCell.Row.Index;
            find.CurCellColumnName = curCell.Column.Key;
        }

        /// <summary>
        /// Replaces every matching cell within the chosen scope. It returns how many cells changed,
        /// not how many occurrences were replaced. A cell with three hits counts once.
        /// </summary>
        public int ReplaceAllDataFromPreset(string data, SearchAndReplaceMode searchMode, string replaceData, bool fullHalf, bool uperLower, bool sameWord) {
            int result = 0;
            switch (searchMode) {
                // Layout covers every row and every cell, except those in columns accepted by
                // IsDataColumn.
                case SearchAndReplaceMode.Layout: {
                        //レイアウト
                        RowsCollection rowsCollection = presetPartnerGrid.GetRows();
                        foreach (UltraGridRow row in rowsCollection) {
                            foreach (UltraGridCell cell in row.Cells) {
                                if (IsDataColumn(cell.Column.Index)) {
                                    continue;
                                }
                                // The cell is first tested with CompareString using the same
                                // options. ReplaceString only runs on cells that match.
                                if (CompareString(data, fullHalf, uperLower, sameWord, cell.Value.ToString())) {
                                    string val = cell.Value.ToString();
                                    ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref val);
                                    cell.Value = val;
                                    result++;
                                    //編集中のセルは更新されないので無理矢理更新する
                                    if (!(presetPartnerGrid.GetEdittingCell() == null)) {
                                        if (presetPartnerGrid.GetEdittingCell().Row.Index == cell.Row.Index
                                            && presetPartnerGrid.GetEdittingCell().Column.Index == cell.Column.Index) {
                                            presetPartnerGrid.GetEdittingCell().Value = val;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case SearchAndReplaceMode.Column: {
                        //カレントセルの取得
                        UltraGridCell curCell = presetPartnerGrid.GetCurrentCell();
                        // Column and Row scopes need a valid current cell. Without one, nothing
                        // changes and 0 is returned before any undo step is recorded.
                        if (!(!(curCell == null) && curCell.Row.Index >= 0 && curCell.Column.Index >= 0)) {
                            return 0;
                        }
                        RowsCollection rowsCollection = presetPartnerGrid.GetRows();
                        foreach (UltraGridRow row in rowsCollection) {
                            // Column scope takes the same column Index from every row. Unlike the
                            // other scopes, it does not consult IsDataColumn.
                            UltraGridCell cell = row.Cells[curCell.Column.Index];
                            if (CompareString(data, fullHalf, uperLower, sameWord, cell.Value.ToString())) {
                                string val = cell.Value.ToString();
                                ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref val);
                                cell.Value = val;
                                result++;
                                //編集中のセルは更新されないので無理矢理更新する
                                if (!(presetPartnerGrid.GetEdittingCell() == null)) {
                                    if (presetPartnerGrid.GetEdittingCell().Row.Index == cell.Row.Index
                                        && presetPartnerGrid.GetEdittingCell().Column.Index == cell.Column.Index) {
                                        presetPartnerGrid.GetEdittingCell().Value = val;
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Row scope covers only the cells of the current cell's row. It skips columns
                // accepted by IsDataColumn, as Layout does.
                case SearchAndReplaceMode.Row: {
                        //カレントセルの取得
                        UltraGridCell curCell = presetPartnerGrid.GetCurrentCell();
                        if (!(!(curCell == null) && curCell.Row.Index >= 0 && curCell.Column.Index >= 0)) {
                            return 0;
                        }
                        UltraGridRow row = curCell.Row;
                        foreach (UltraGridCell cell in row.Cells) {
                            if (IsDataColumn(cell.Column.Index)) {
                                continue;
                            }
                            if (CompareString(data, fullHalf, uperLower, sameWord, cell.Value.ToString())) {
                                string val = cell.Value.ToString();
                                ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref val);
                                cell.Value = val;
                                result++;
                                //編集中のセルは更新されないので無理矢理更新する
                                if (!(presetPartnerGrid.GetEdittingCell() == null)) {
                                    if (presetPartnerGrid.GetEdittingCell().Row.Index == cell.Row.Index
                                        && presetPartnerGrid.GetEdittingCell().Column.Index == cell.Column.Index) {
                                        presetPartnerGrid.GetEdittingCell().Value = val;
                                    }
                                }
                            }
                        }
                    }
                    break;
            }

            // One undo step covers the whole batch, recorded only when at least one cell changed.
            // A replace-all with no hits leaves the undo history untouched.
            if (result > 0) {
                this.undo.ModifyPreset();
                ResetUndoRedoButton();
            }

            return result;
        }

        /// <summary>
        /// Rewrites value in place, replacing occurrences of data with replaceData under the same
        /// options CompareString uses. orgVal is a comparison copy of value, and all searching
        /// happens on it. When sameWord is true, the whole value becomes replaceData. Otherwise
        /// each occurrence is first swapped for a single placeholder character, (char)3, and all
        /// placeholders are expanded at the end. This keeps replaceData from being searched again
        /// and keeps positions aligned between value and orgVal.
        /// </summary>
        private void ReplaceString(string data, string replaceData, bool fullHalf, bool uperLower, bool sameWord, ref string value) {
            // orgData keeps the caller's search text unchanged for the CompareString calls below,
            // since data itself is converted.
            string orgVal = value;
            string orgData = data;
            // When fullHalf is false, both strings go through ConvertToWide. When uperLower is
            // false, both then go through ConvertToLowercase. The same steps are applied to both
            // so that IndexOf compares like with like.
            if (!fullHalf) {
                orgVal = this.et.ConvertToWide(value);
                data = et.ConvertToWide(data);
            }
            if (!uperLower) {
                orgVal = this.et.ConvertToLowercase(orgVal);
                data = et.ConvertToLowercase(data);
            }
            // A whole-value replace. This relies on the caller having already matched the cell
            // with CompareString.
            if (sameWord) {
                value = replaceData;
            } else {
                // The first search runs on the converted copy. A negative result means no
                // occurrence, and value is left as it was.
                int startIndex = orgVal.IndexOf(data, 0);
                // Equal lengths mean positions in orgVal match positions in value one to one. Hits
                // found in orgVal can then be cut directly out of value.
                if (orgVal.Length == value.Length) {
                    while (startIndex >= 0) {
                        value = value.Remove(startIndex, data.Length);
                        // Both strings shrink by the same amount, because one placeholder replaces
                        // data.Length characters in each, so later indexes stay aligned. Example:
                        // value "abcabc" and data "bc" give a hit at 1, and both become "a" +
                        // marker + "abc". The next search from 2 finds a hit at 3, and both become
                        // "a" + marker + "a" + marker.
                        value = value.Insert(startIndex, ((char)3).ToString());
                        orgVal = orgVal.Remove(startIndex, data.Length);
                        orgVal = orgVal.Insert(startIndex, ((char)3).ToString());
                        // The next search starts just past the placeholder. When the placeholder
                        // is the last character, the loop stops instead, as in the "abcabc"
                        // example, where the length is 4 and startIndex + 1 is 4.
                        if (startIndex + 1 < value.Length) {
                            startIndex = orgVal.IndexOf(data, startIndex + 1);
                        } else {
                            break;
                        }
                    }
                    // Expands every placeholder at once. In the example, with replaceData "X", the
                    // result is "aXaX".
                    value = value.Replace(((char)3).ToString(), replaceData);
                } else {
                    // Converted and original lengths differ, so positions from orgVal cannot be
                    // used on value. The hit in orgVal only confirms that something matches. The
                    // scan then restarts at 0 on the original text, and CompareString decides each
                    // span.
                    if (startIndex >= 0) {
                        startIndex = 0;
                        while (startIndex < value.Length) {
                            int endIndex = startIndex;
                            // A window begins as the single character at startIndex. It grows one
                            // character at a time until CompareString reports a match for it.
                            string subData = value.Substring(startIndex, endIndex - startIndex + 1);
                            while (!CompareString(orgData, fullHalf, uperLower, sameWord, subData)) {
                                endIndex++;
                                if (endIndex == value.Length) {
                                    break;
                                }
                                subData = value.Substring(startIndex, endIndex - startIndex + 1);
                            }
                            // The window reached the end of value without a match, so no further
                            // occurrence exists and the loop ends.
                            if (endIndex == value.Length) {
                                break;
                            }

                            // The window is then trimmed from the left. Starting from the single
                            // character at endIndex, it extends leftward until it matches, which
                            // gives the shortest matching span that ends at endIndex. For
                            // instance, if "xAb" at 0 to 2 was the first growing window to match,
                            // the trim tries "b" and then "Ab". If "Ab" matches, positions 1 to 2
                            // are replaced.
                            int tmpEndIndex = endIndex;
                            string tmpSubData = value.Substring(tmpEndIndex, endIndex - tmpEndIndex + 1);
                            while (!CompareString(orgData, fullHalf, uperLower, sameWord, tmpSubData)) {
                                tmpEndIndex--;
                                if (tmpEndIndex < startIndex) {
                                    break;
                                }
                                tmpSubData = value.Substring(tmpEndIndex, endIndex - tmpEndIndex + 1);
                            }
                            // No suffix of the window matched again, so the loop gives up rather
                            // than replace an undetermined span.
                            if (tmpEndIndex < startIndex) {
                                break;
                            }
                            // The matched span collapses to one placeholder. Scanning resumes
                            // right after it, so replaced text is never examined again.
                            value = value.Remove(tmpEndIndex, endIndex - tmpEndIndex + 1);
                            value = value.Insert(tmpEndIndex, ((char)3).ToString());
                            startIndex = tmpEndIndex + 1;
                        }
                        value = value.Replace(((char)3).ToString(), replaceData);
                    }
                }
            }
        }

        /// <summary>
        /// Entry point for one search step. It ensures the find form has a valid remembered cell,
        /// locks the current cell, and dispatches to the scope's scan. On success it returns that
        /// scan's hit position in rowIndex and columnIndex, and -1 for both otherwise.
        /// </summary>
        public bool SearchFromPreset(string data, SearchAndReplaceMode searchMode, out int rowIndex, out int columnIndex, bool fullHalf, bool uperLower, bool sameWord, bool forward, bool isPrintData) {
            rowIndex = -1;
            columnIndex = -1;
            bool result = false;
            FindAndReplaceForm find = FindAndReplaceForm.GetAllPresetFindForm(this);
            // The first search after a reset, marked by a negative CurCellRowIndex, remembers
            // where the user was. Later calls keep the stored cell.
            if (find.CurCellRowIndex < 0) {
                UltraGridCell curCell = presetPartnerGrid.GetCurrentCell();
                if (!(curCell == null)) {
                    find.CurCellRowIndex = curCell.Row.Index;
                    find.CurCellColumnName = curCell.Column.Key;
                }
            }
            //検索を行うとセルが選択されてしまうので現在のセルを記憶しておく
            if (find.CurCellRowIndex < 0 || !presetPartnerGrid.HasCell(find.CurCellColumnName, find.CurCellRowIndex)) {
                // The fallback is row 0, column 0. It is used when nothing was remembered or when
                // the remembered cell no longer exists in the grid, for example after rows were
                // removed.
                UltraGridCell curCell = presetPartnerGrid.GetCell(0, 0);
                find.CurCellRowIndex = curCell.Row.Index;
                find.CurCellColumnName = curCell.Column.Key;
            }
            // LockCurrentCell stays raised only for the duration of the scan. It is set false
            // again right after the switch.
            find.LockCurrentCell = true;

            switch (searchMode) {
                case SearchAndReplaceMode.Layout:
                    result = SearchFromLayout(data, out rowIndex, out columnIndex, fullHalf, uperLower, sameWord, forward);
                    break;
                case SearchAndReplaceMode.Column:
                    result = SearchFromColumn(data, out rowIndex, out columnIndex, fullHalf, uperLower, sameWord, forward);
                    break;
                case SearchAndReplaceMode.Row:
                    result = SearchFromRow(data, out rowIndex, out columnIndex, fullHalf, uperLower, sameWord, forward);
                    break;
            }
            // Because the scan methods catch no exceptions, an exception thrown inside them would
            // leave the lock raised.
            find.LockCurrentCell = false;
            return result;
        }

        /// <summary>
        /// One replace step. If the current cell already matches, it is rewritten in place and no
        /// move happens. In that case the method returns true while rowIndex and columnIndex remain
        /// -1. Otherwise the scope's scan looks for the next hit, and that cell is rewritten. Its
        /// position is returned through the out values.
        /// </summary>
        public bool ReplaceFromPreset(string data, SearchAndReplaceMode searchMode, string replaceData, out int rowIndex, out int columnIndex, bool fullHalf, bool uperLower, bool sameWord, bool forward) {
            FindAndReplaceForm find = FindAndReplaceForm.GetAllPresetFindForm(this);
            rowIndex = -1;
            columnIndex = -1;
            bool result = false;

            //カレントセルの取得
            UltraGridCell curCell = presetPartnerGrid.GetCurrentCell();
            // An invalid current cell is treated as no current cell. The in-place check is then
            // skipped, and the search path is used.
            if (!(!(curCell == null) && curCell.Row.Index >= 0 && curCell.Column.Index >= 0)) {
                curCell = null;
            }

            // If the remembered cell is missing from the grid, it is reset to row 0, column 0. A
            // failed scan then has a valid cell to restore.
            if (!presetPartnerGrid.HasCell(find.CurCellColumnName, find.CurCellRowIndex)) {
                UltraGridCell cell = presetPartnerGrid.GetCell(0, 0);
                find.CurCellRowIndex = cell.Row.Index;
                find.CurCellColumnName = cell.Column.Key;
            }
            // LockCurrentCell stays set while the replace and the scan run. It is cleared after
            // the switch.
            find.LockCurrentCell = true;

            switch (searchMode) {
                case SearchAndReplaceMode.Layout: {
                        //カレントセルと比較
                        if (!(curCell == null) && CompareString(data, fullHalf, uperLower, sameWord, curCell.Value.ToString())) {
                            // Replacing the current cell first means repeated Replace presses
                            // change the visible hit before moving on to the next one.
                            string val = curCell.Value.ToString();
                            ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref val);
                            curCell.Value = val;
                            //編集中のセルは更新されないので無理矢理更新する
                            if (!(presetPartnerGrid.GetEdittingCell() == null)) {
                                if (presetPartnerGrid.GetEdittingCell().Row.Index == curCell.Row.Index
                                    && presetPartnerGrid.GetEdittingCell().Column.Index == curCell.Column.Index) {
                                    presetPartnerGrid.GetEdittingCell().Value = val;
                                }
                            }
                            // No scan runs on this path, so the out positions are not filled in.
                            result = true;
                        } else {
                            // The scan moves the current cell onto the hit, and the cell is
                            // fetched again by the returned position. The editing-cell refresh
                            // used on the in-place path is not repeated here.
                            result = SearchFromLayout(data, out rowIndex, out columnIndex, fullHalf, uperLower, sameWord, forward);
                            if (result) {
                                curCell = presetPartnerGrid.GetCell(rowIndex, columnIndex);
                                string val = curCell.Value.ToString();
                                ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref val);
                                curCell.Value = val;
                            }
                        }
                    }
                    break;
                case SearchAndReplaceMode.Column: {
                        //カレントセルと比較
                        if (!(curCell == null) && CompareString(data, fullHalf, uperLower, sameWord, curCell.Value.ToString())) {
                            string val = curCell.Value.ToString();
                            ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref val);
                            curCell.Value = val;
                            //編集中のセルは更新されないので無理矢理更新する
                            if (!(presetPartnerGrid.GetEdittingCell() == null)) {
                                if (presetPartnerGrid.GetEdittingCell().Row.Index == curCell.Row.Index
                                    && presetPartnerGrid.GetEdittingCell().Column.Index == curCell.Column.Index) {
                                    presetPartnerGrid.GetEdittingCell().Value = val;
                                }
                            }
                            result = true;
                        } else {
                            result = SearchFromColumn(data, out rowIndex, out columnIndex, fullHalf, uperLower, sameWord, forward);
                            if (result) {
                                curCell = presetPartnerGrid.GetCell(rowIndex, columnIndex);
                                string val = curCell.Value.ToString();
                                ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref val);
                                curCell.Value = val;
                            }
                        }
                    }
                    break;
                case SearchAndReplaceMode.Row: {
                        //カレントセルと比較
                        if (!(curCell == null) && CompareString(data, fullHalf, uperLower, sameWord, curCell.Value.ToString())) {
                            string val = curCell.Value.ToString();
                            ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref val);
                            curCell.Value = val;
                            //編集中のセルは更新されないので無理矢理更新する
                            if (!(presetPartnerGrid.GetEdittingCell() == null)) {
                                if (presetPartnerGrid.GetEdittingCell().Row.Index == curCell.Row.Index
                                    && presetPartnerGrid.GetEdittingCell().Column.Index == curCell.Column.Index) {
                                    presetPartnerGrid.GetEdittingCell().Value = val;
                                }
                            }
                            result = true;
                        } else {
                            result = SearchFromRow(data, out rowIndex, out columnIndex, fullHalf, uperLower, sameWord, forward);
                            if (result) {
                                curCell = presetPartnerGrid.GetCell(rowIndex, columnIndex);
                                string val = curCell.Value.ToString();
                                ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref val);
                                curCell.Value = val;
                            }
                        }
                    }
                    break;
            }
            find.LockCurrentCell = false;

            // A single successful replace records one undo step and refreshes the undo/redo
            // buttons. A miss leaves the history unchanged.
            if (result) {
                this.undo.ModifyPreset();
                ResetUndoRedoButton();
            }

            return result;
        }

        /// <summary>
        /// Disposes the components container only on an explicit dispose, when it was created. The
        /// base class then releases the rest.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
