/*
 * Implements the editing commands of the preset grid: adding, inserting and deleting rows, one-
 * and two-key sorting, find and replace, loading a preset, coloring error cells, and turning
 * layout item columns into combo box or text box columns. Most commands look up the preset of the
 * current layout through DataCenter, change its data table, and start undo recording with
 * ModifyCurrentPreset on a thread-pool thread. While that runs, the UI thread saves the scroll
 * position and selection, reloads the grid with SetPresetToGrid and InitAllCell, and restores the
 * view. It then waits for the undo task before clearing the wait cursor. Error coloring reads
 * per-column dictionaries from the preset that map row flags to error states, converting the flags
 * back to row indexes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SkiaSharp;

namespace neoXPartner
{
    public partial class PresetControl : CheckControl, IUIAppColorSet
    {
        /// <summary>
        /// Inserts a user-chosen number of blank rows at the top of the current layout's preset,
        /// then reloads the grid while keeping the user's scroll position and selection where
        /// possible. Nothing changes unless the AddPresetRowForm dialog returns OK.
        /// </summary>
        public void AddRowsInHead()
        {
            PartnerData d = DataCenter.GetData().GetCurrentPartnerData();
            Layout lyt = d.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            Preset p = d.presetManager.GetPreset(lyt.header.id);
            MainFormNeoX mfrm = MainFormNeoX.GetForm();

            using AddPresetRowForm addPresetRowForm = new AddPresetRowForm();
            addPresetRowForm.Position = AddPresetRowPosition.Head;
            if (addPresetRowForm.ShowDialog() == DialogResult.OK)
            {
                DataTable tableUndo;

                mfrm.Cursor = Cursors.WaitCursor;

                int count = addPresetRowForm.InsertCount;
                // The row position passed to RowIsDisplay and to the selection restore is the
                // return value of InsertRows minus one. tableUndo receives a table from InsertRows
                // that is disposed in the background once the grid has been reloaded.
                int addRowFlag = p.InsertRows(0, count, out tableUndo) - 1;

                // Undo recording runs on a thread-pool thread while the grid is rebuilt on the UI
                // thread. The Wait near the end keeps the method from returning, and the wait
                // cursor from being cleared, before it finishes.
                Task settaskUndoButton = Task.Run(() =>
                {
                    mfrm.method.undo.ModifyCurrentPreset(new IUndoData[] { });
                });
      
                // データ行の再表示
                int scrollTop = 0, scrollLeft = 0;
                //プリセット表示一覧のスクロール位置を取得
                presetPartnerGrid.GetScrollPosition(out scrollLeft, out scrollTop);

                //追加先プリセットの行が一覧で表示されているか確認
                bool displayWasRow = presetPartnerGrid.RowIsDisplay(addRowFlag);

                // Active and selected cells are saved as row flags plus column names rather than
                // row indexes. The preset converts between the two (GetRowFlagFromRowIndex,
                // GetRowIndexFromRowFlag), so the same data rows can be selected again after the
                // insertion has shifted their indexes.
                List<long> saveActiveCellRowFlags;
                List<string> saveActiveCellColumnNames;
                List<Tuple<long, string>> saveSelectCells;
                presetPartnerGrid.GetSelectRowColumnCells_RowFlag(out saveActiveCellRowFlags, out saveActiveCellColumnNames, out saveSelectCells);

                // Scroll position, row visibility and selection are all read before
                // SetPresetToGrid and InitAllCell reload the grid. After the reload those readings
                // would describe the new rows instead of what the user was looking at.
                SetPresetToGrid(true);
                InitAllCell(false, false);

                // Both branches restore the saved selection with addRowFlag. They differ only in
                // that the old scroll offset is put back when the target row was on screen before
                // the reload.
                if (displayWasRow)
                {
                    // 表示されていた場合、元の表示状態
                    presetPartnerGrid.SetScrollPosition(scrollLeft, scrollTop);
                    //一覧設定された位置に対し保存していたセルに色付け
                    presetPartnerGrid.SetSelectRowColumnCells_RowFlag(saveActiveCellRowFlags, saveActiveCellColumnNames, saveSelectCells, addRowFlag);
                }
                else
                {
                    // 表示されていなかった場合　追加行をカレントへ
                    presetPartnerGrid.SetSelectRowColumnCells_RowFlag(saveActiveCellRowFlags, saveActiveCellColumnNames, saveSelectCells, addRowFlag);
                }

                // tableUndo is disposed on a thread-pool thread without being awaited; this method
                // does not use it after this point.
                Task.Run(() =>
                {
                    tableUndo.Dispose();
                });
      
                presetPartnerGrid.RefreshData();
                presetPartnerGrid.SetRowHeaderDefaultFont();


                // Blocks the UI thread until the undo recording started above completes, so the
                // cursor returns to normal only after that work is done.
                settaskUndoButton.Wait();
                mfrm.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Appends a user-chosen number of blank rows after the last row of the current preset. It
        /// then reloads the grid in the same sequence as AddRowsInHead: background undo recording,
        /// saving and restoring scroll and selection, and background disposal of the undo table.
        /// </summary>
        public void AddRowsInTail()
        {
            PartnerData d = DataCenter.GetData().GetCurrentPartnerData();
            Layout lyt = d.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            Preset p = d.presetManager.GetPreset(lyt.header.id);
            MainFormNeoX mfrm = MainFormNeoX.GetForm();

            using AddPresetRowForm addPresetRowForm = new AddPresetRowForm();
            addPresetRowForm.Position = AddPresetRowPosition.Tail;
            if (addPresetRowForm.ShowDialog() == DialogResult.OK)
            {
                DataTable tableUndo;

                mfrm.Cursor = Cursors.WaitCursor;

                int count = addPresetRowForm.InsertCount;
                // Row count is taken before AddRows runs. With 10 rows and 3 appended, addRowFlag
                // is 10, the index the first row gets when rows go to the end. Read after the
                // call, Rows.Count would already be 13.
                int addRowFlag = p.data.Rows.Count;
                p.AddRows(count, out tableUndo, true);

                //Undo処理を作成
                Task settaskUndoButton = Task.Run(() =>
                {
                    mfrm.method.undo.ModifyCurrentPreset(new IUndoData[] { });
                });

                // データ行の再表示
                int scrollTop = 0, scrollLeft = 0;
                //プリセット表示一覧のスクロール位置を取得
                presetPartnerGrid.GetScrollPosition(out scrollLeft, out scrollTop);

                //追加先プリセットの行が一覧で表示されているか確認
                bool displayWasRow = presetPartnerGrid.RowIsDisplay(addRowFlag);

                List<long> saveActiveCellRowFlags;
                List<string> saveActiveCellColumnNames;
                List<Tuple<long, string>> saveSelectCells;
                presetPartnerGrid.GetSelectRowColumnCells_RowFlag(out saveActiveCellRowFlags, out saveActiveCellColumnNames, out saveSelectCells);

                SetPresetToGrid(true);
                InitAllCell(false, false);

                // As in AddRowsInHead, the scroll offset is restored only when addRowFlag was
                // visible before the reload; the selection is restored either way.
                if (displayWasRow)
                {
                    // 表示されていた場合、元の表示状態
                    presetPartnerGrid.SetScrollPosition(scrollLeft, scrollTop);
                    //一覧設定された位置に対し保存していたセルに色付け
                    presetPartnerGrid.SetSelectRowColumnCells_RowFlag(saveActiveCellRowFlags, saveActiveCellColumnNames, saveSelectCells, addRowFlag);
                }
                else
                {
                    // 表示されていなかった場合　追加行をカレントへ
                    presetPartnerGrid.SetSelectRowColumnCells_RowFlag(saveActiveCellRowFlags, saveActiveCellColumnNames, saveSelectCells, addRowFlag);
                }

                Task.Run(() =>
                {
                    tableUndo.Dispose();
                });
                presetPartnerGrid.RefreshData();
                presetPartnerGrid.SetRowHeaderDefaultFont();

                settaskUndoButton.Wait();
                mfrm.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Inserts a user-chosen number of rows at the topmost row that has a selected cell, then
        /// reloads the grid as the other add commands do. Returns before showing the dialog when
        /// GetSelectedRowCells yields no cells.
        /// </summary>
        public void AddRows()
        {
            PartnerData d = DataCenter.GetData().GetCurrentPartnerData();
            Layout lyt = d.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            Preset p = d.presetManager.GetPreset(lyt.header.id);
            MainFormNeoX mfrm = MainFormNeoX.GetForm();

            List<PartnerGridCell> selectCells = presetPartnerGrid.GetSelectedRowCells();
            if (selectCells.Count <= 0) return;

            using AddPresetRowForm addPresetRowForm = new AddPresetRowForm();
            addPresetRowForm.Position = AddPresetRowPosition.Current;
            if (addPresetRowForm.ShowDialog() == DialogResult.OK)
            {
                DataTable tableUndo;

                mfrm.Cursor = Cursors.WaitCursor;

                int count = addPresetRowForm.InsertCount;
                // Finds the smallest RowIndex among the selected cells. With cells on rows 5, 2
                // and 7, currentCell ends on row 2 and the rows are inserted there; selection
                // order does not matter because every cell is compared.
                PartnerGridCell currentCell = selectCells[0];
                foreach (PartnerGridCell cell in selectCells)
                {
                    if (currentCell.RowIndex > cell.RowIndex)
                    {
                        currentCell = cell;
                    }
                }
                int addRowFlag = -1;

                // Unlike AddRowsInHead, the return value of InsertRows is used as is, with no
                // minus one, as the row position for RowIsDisplay and the selection restore.
                addRowFlag = p.InsertRows(currentCell.RowIndex, count, out tableUndo);

                //Undo処理を作成
                Task settaskUndoButton = Task.Run(() =>
                {
                    mfrm.method.undo.ModifyCurrentPreset(new IUndoData[] { });
                });

                // データ行の再表示
                int scrollTop = 0, scrollLeft = 0;
                //プリセット表示一覧のスクロール位置を取得
                presetPartnerGrid.GetScrollPosition(out scrollLeft, out scrollTop);

                //追加先プリセットの行が一覧で表示されているか確認
                bool displayWasRow = presetPartnerGrid.RowIsDisplay(addRowFlag);

                List<long> saveActiveCellRowFlags;
                List<string> saveActiveCellColumnNames;
                List<Tuple<long, string>> saveSelectCells;
                presetPartnerGrid.GetSelectRowColumnCells_RowFlag(out saveActiveCellRowFlags, out saveActiveCellColumnNames, out saveSelectCells);

                SetPresetToGrid(true);
                InitAllCell(false, false);

                if (displayWasRow)
                {
                    // 表示されていた場合、元の表示状態
                    presetPartnerGrid.SetScrollPosition(scrollLeft, scrollTop);
                    //一覧設定された位置に対し保存していたセルに色付け
                    presetPartnerGrid.SetSelectRowColumnCells_RowFlag(saveActiveCellRowFlags, saveActiveCellColumnNames, saveSelectCells, addRowFlag);
                }
                else
                {
                    // 表示されていなかった場合　追加行をカレントへ
                    presetPartnerGrid.SetSelectRowColumnCells_RowFlag(saveActiveCellRowFlags, saveActiveCellColumnNames, saveSelectCells, addRowFlag);
                }

                Task.Run(() =>
                {
                    tableUndo.Dispose();
                });
                presetPartnerGrid.RefreshData();
                presetPartnerGrid.SetRowHeaderDefaultFont();

                settaskUndoButton.Wait();
                mfrm.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Inserts one blank row per distinct selected row without a dialog: a contiguous selection
        /// as one block, a scattered one row by row. After the grid reload it also refreshes the
        /// main form's layout view for the active row and rebuilds the preset number list.
        /// </summary>
        public void InsertRow()
        {
            DataTable tableUndo;
            PartnerData d = DataCenter.GetData().GetCurrentPartnerData();
            Layout lyt = d.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            Preset p = d.presetManager.GetPreset(lyt.header.id);
            MainFormNeoX mfrm = MainFormNeoX.GetForm();
            // The wait cursor is set before the selection is checked, so the early return below
            // has to set it back.
            mfrm.Cursor = Cursors.WaitCursor;


            List<PartnerGridCell> selectCells = presetPartnerGrid.GetSelectedRowCells();
            //連続している場合、一行にして挿入をする
            List<int> selectRowIndexList = new List<int>();
            int activeCellRowIndex = -1;
            string activecellColumnName = "";
            // The dictionary collapses several selected cells on one row into a single key,
            // yielding each selected row index once; the stored value 1 is never read.
            Dictionary<int, int> dics = new Dictionary<int, int>();
            selectCells.ForEach(pc =>
            {
                dics[pc.RowIndex] = 1;
            });
            foreach (var item in dics)
            {
                selectRowIndexList.Add(item.Key);
            }
            if (!(selectRowIndexList.Count > 0))
            {
                mfrm.Cursor = Cursors.Default;
                return;
            }
            // Sorted order is needed both for the contiguity test and because the first element is
            // used as the insertion point.
            selectRowIndexList.Sort();


            // Checks that the sorted indexes have no gaps: {3,4,5} keeps containsall true, while
            // {2,5} turns it false at the first pair.
            bool containsall = true;
            for (int i = 0; i < selectRowIndexList.Count - 1; i++)
            {
                if (selectRowIndexList[i] + 1 != selectRowIndexList[i + 1])
                {
                    containsall = false;
                    break;
                }
            }

            int found = -1;
            tableUndo = new DataTable();
            if (containsall)
            {
                // Contiguous case: rows 3 to 5 give InsertRows(3, 3, ...), so the whole block of
                // new rows goes in before the first selected row and found holds its return value.
                found = p.InsertRows(selectRowIndexList[0], selectRowIndexList.Count, out tableUndo);
            }
            else
            {
                // Scattered case: inserts from the highest index down, so each insertion only
                // shifts rows below those still to be handled. For {2,5} this calls InsertRows(5,
                // 1) then InsertRows(2, 1); found keeps the result of the first call, the highest
                // row, and tableUndo holds the table from the last call.
                for (int i = selectRowIndexList.Count - 1; i >= 0; i--)
                {
                    int founding = p.InsertRows(selectRowIndexList[i], 1, out tableUndo);
                    if (found < 0) found = founding;
                }
            }

            //Undo処理を作成
            Task settaskUndoButton = Task.Run(() =>
            {
                mfrm.method.undo.ModifyCurrentPreset(new IUndoData[] { });
            });

            // データ行の再表示
            int scrollTop = 0, scrollLeft = 0;
            //プリセット表示一覧のスクロール位置を取得
            presetPartnerGrid.GetScrollPosition(out scrollLeft, out scrollTop);

            //挿入した行が一覧で表示されているか確認
            bool displayWasRow = presetPartnerGrid.RowIsDisplay(found);

            List<long> saveActiveCellRowFlags;
            List<string> saveActiveCellColumnNames;
            List<Tuple<long, string>> saveSelectCells;
            presetPartnerGrid.GetSelectRowColumnCells_RowFlag(out saveActiveCellRowFlags, out saveActiveCellColumnNames, out saveSelectCells);

            SetPresetToGrid(true);
            InitAllCell(false, false);

            if (displayWasRow)
            {
                // 表示されていた場合、元の表示状態
                presetPartnerGrid.SetScrollPosition(scrollLeft, scrollTop);
                //一覧設定された位置に対し保存していたセルに色付け
                presetPartnerGrid.SetSelectRowColumnCells_RowFlag(saveActiveCellRowFlags, saveActiveCellColumnNames, saveSelectCells, found);
            }
            else
            {
                // 表示されていなかった場合　追加行をカレントへ
                presetPartnerGrid.SetSelectRowColumnCells_RowFlag(saveActiveCellRowFlags, saveActiveCellColumnNames, saveSelectCells, found);
            }
            Task.Run(() =>
            {
                tableUndo.Dispose();
            });
            presetPartnerGrid.RefreshData();
            presetPartnerGrid.SetRowHeaderDefaultFont();

            // Unlike the add commands, InsertRow refreshes the main form's layout view for the
            // grid's active row and then calls SetPresetNoList, after the grid has been reloaded
            // and refreshed.
            mfrm.PresetRefreshCurrentLayoutView(p, presetPartnerGrid.GetActiveRowIndex());
            p.SetPresetNoList();



            settaskUndoButton.Wait();
            mfrm.Cursor = Cursors.Default;
        }


       
		 
		/// <summary>
		/// Deletes every row that has a selected cell, keeps at least one row in the preset, and
		/// rebuilds and checks preset numbers. It then places the current cell near where the
		/// deleted rows were. Here undo recording starts only after the rows are removed and the
		/// numbers rebuilt.
		/// </summary>
		public void DeleteRow()
        {
            DataTable tableUndo ;
            DataTable tmp;



            PartnerData d = DataCenter.GetData().GetCurrentPartnerData();
            Layout lyt = d.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            Preset p = d.presetManager.GetPreset(lyt.header.id);
            MainFormNeoX mfrm = MainFormNeoX.GetForm();

            List<PartnerGridCell> selectCells = presetPartnerGrid.GetSelectedRowCells();
            mfrm.Cursor = Cursors.WaitCursor;

            List<int> selectRowIndexList = new List<int>();
            int activeCellRowIndex = -1;
            string activecellColumnName = "";
            Dictionary<int, int> dics = new Dictionary<int, int>();
            selectCells.ForEach(pc =>
            {
                dics[pc.RowIndex] = 1;
            });
            foreach (var item in dics)
            {
                selectRowIndexList.Add(item.Key);
            }
            if (!(selectRowIndexList.Count > 0))
            {
                mfrm.Cursor = Cursors.Default;
                return;
            }
            selectRowIndexList.Sort();
            // activeCellRowIndex first gets the lowest selected row and is overwritten just below.
            // The column of the first selected cell becomes the column for the new current cell.
            activeCellRowIndex = selectRowIndexList[0];
            activecellColumnName = selectCells[0].ColumnName;
            //最終行を選択してた場合、選択している一つ前の行を最終行とする。
            if (selectRowIndexList[selectRowIndexList.Count - 1] < (p.data.Rows.Count - 1))
            {
                // When rows remain after the last selected row, that next row moves to index last
                // - count + 1. Deleting {2,3,4} from 10 rows gives 4 - 3 + 1 = 2; deleting {2,5}
                // gives 5 - 2 + 1 = 4, the new index of the old row 6.
                activeCellRowIndex = selectRowIndexList[selectRowIndexList.Count - 1] - selectRowIndexList.Count + 1;
            }
            else
            {
                // -1 marks that the selection reached the last row; the current cell is then put
                // on whichever row is last after the deletion.
                activeCellRowIndex = -1;
            }

            // The preset's table is replaced by a copy before any row is removed, so the deletions
            // are made on the copy. The previous table object is kept in tmp and disposed in the
            // background only after SetPresetToGrid has loaded the copy.
            tmp = p.data;
            p.data = tmp.Copy();
            tableUndo = new DataTable();
            DataTable tableDel = new DataTable();

            // Removes one row per call from the highest index down, so no removal shifts an index
            // still waiting to be removed. RemoveRows gets the same index as start and end, and
            // each call overwrites tableUndo.
            for (int i = selectRowIndexList.Count - 1; i >= 0; i--)
            {
                //preset行削除
                p.RemoveRows(selectRowIndexList[i], selectRowIndexList[i], out tableUndo,false);
            }
            // An emptied preset gets one new blank row so it is not left without rows. The layout
            // view refresh runs only when rows remained after the deletion.
            if (p.data.Rows.Count > 0)
            {
                mfrm.PresetRefreshCurrentLayoutView(false);
            }
            else
            {
                p.AddRows(1, out tableDel, true);
            }
            // Preset numbers are rebuilt and checked after the deletion, before the undo recording
            // and the grid reload start.
            p.SetPresetNoList();
            p.CheckPresetNo();
            //Undo処理を作成
            Task settaskUndoButton = Task.Run(() =>
            {
                mfrm.method.undo.ModifyCurrentPreset(new IUndoData[] { });
            });


            // データ行の再表示
            int scrollTop = 0, scrollLeft = 0;
            //プリセット表示一覧のスクロール位置を取得
            presetPartnerGrid.GetScrollPosition(out scrollLeft, out scrollTop);
            // Unlike the add commands, no selection is saved here. Scroll is restored
            // unconditionally, and the current cell is placed explicitly below.
            SetPresetToGrid(true);
            InitAllCell(false, false);
            presetPartnerGrid.SetScrollPosition(scrollLeft, scrollTop);
            Task.Run(() =>
            {
                tableUndo.Dispose();
                tmp.Dispose();
            });
            // When every row was deleted and one blank row added, activeCellRowIndex is -1 and
            // Rows.Count is 1, so the current cell lands on row 0.
            if (activeCellRowIndex >= 0)
            {
                presetPartnerGrid.SetCurrentCell(activeCellRowIndex, activecellColumnName);
            }
            else
            {
                if (p.data.Rows.Count > 0)
                {
                    presetPartnerGrid.SetCurrentCell(p.data.Rows.Count - 1, activecellColumnName);

                }
            }

            presetPartnerGrid.RefreshData();
            //ステータスバーの行数をクリアする
            mfrm.GetMainStatusBar().SetPresetSizeStatusBarLabel();
            // Recolors the PresetNo column with isResetEmptyCellColor false, using the results of
            // the CheckPresetNo call made above.
            ShowPresetNoCell(false);


            settaskUndoButton.Wait();
            mfrm.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Sorts the whole current preset ascending by the single selected column, then reloads the
        /// grid and moves the active cell to the top of that column. Does nothing unless exactly
        /// one column is selected; MainSetting.isPresetSortIncludeEmpty is passed through to Sort.
        /// </summary>
        public void SortPresetAsc()
        {
            PartnerData d = DataCenter.GetData().GetCurrentPartnerData();
            Layout lyt = d.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            Preset p = d.presetManager.GetPreset(lyt.header.id);
            MainFormNeoX mfrm = MainFormNeoX.GetForm();

            List<string> columnKeys =  presetPartnerGrid.GetSelectedColumnKeys();
            if (columnKeys.Count != 1) return;

            mfrm.Cursor = Cursors.WaitCursor;

            // PrintMessageLine returns a start time. The closing trace line reports the elapsed
            // seconds with up to three decimals, so 1.25 seconds prints as 1.25.
            DateTime start = PartnerTrace.PrintMessageLine(" asc sort start...", TraceType.NormalCommand, true, false);

            p.Sort(columnKeys[0], true, MainSetting.isPresetSortIncludeEmpty);

            Task settaskUndoButton = Task.Run(() =>
            {
                mfrm.method.undo.ModifyCurrentPreset(new IUndoData[] { });
            });

            int scrollTop, scrollLeft;
            presetPartnerGrid.GetScrollPosition(out scrollLeft, out scrollTop);
            // The scroll offset is put back right after SetPresetToGrid and before InitAllCell,
            // whereas the row-adding commands restore it after InitAllCell.
            SetPresetToGrid(true);
            presetPartnerGrid.SetScrollPosition(scrollLeft, scrollTop);
            InitAllCell(false, false);
            mfrm.GetRibbon().ResetTitle();

            // After sorting, the first row of the sorted column becomes both the grid's active
            // cell and the control's current preset row, and the layout view is refreshed. An
            // empty preset skips all three.
            if (p.data.Rows.Count > 0)
            {
                presetPartnerGrid.SetActiveCell(0, columnKeys[0]);
                SetPresetCurRowIndex(0);
                mfrm.PresetRefreshCurrentLayoutView(false);
            }

            settaskUndoButton.Wait();

            PartnerTrace.PrintMessageLine(string.Format(" asc sort end: {0}", (DateTime.Now - start).TotalSeconds.ToString("0.###")), TraceType.NormalCommand, true, false);
            mfrm.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Same sequence as SortPresetAsc, but the ascending flag passed to Sort is false, so rows
        /// come out in descending order of the selected column.
        /// </summary>
        public void SortPresetDec()
        {
            PartnerData d = DataCenter.GetData().GetCurrentPartnerData();
            Layout lyt = d.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            Preset p = d.presetManager.GetPreset(lyt.header.id);
            MainFormNeoX mfrm = MainFormNeoX.GetForm();

            List<string> columnKeys =  presetPartnerGrid.GetSelectedColumnKeys();
            if (columnKeys.Count != 1) return;

            mfrm.Cursor = Cursors.WaitCursor;

            DateTime start = PartnerTrace.PrintMessageLine(" dec sort start...", TraceType.NormalCommand, true, false);

            p.Sort(columnKeys[0], false, MainSetting.isPresetSortIncludeEmpty);

            Task settaskUndoButton = Task.Run(() =>
            {
                mfrm.method.undo.ModifyCurrentPreset(new IUndoData[] { });
            });

            int scrollTop, scrollLeft;
            presetPartnerGrid.GetScrollPosition(out scrollLeft, out scrollTop);
            SetPresetToGrid(true);
            presetPartnerGrid.SetScrollPosition(scrollLeft, scrollTop);
            InitAllCell(false, false);
            mfrm.GetRibbon().ResetTitle();
            if (p.data.Rows.Count > 0)
            {
                presetPartnerGrid.SetActiveCell(0, columnKeys[0]);
                SetPresetCurRowIndex(0);
                mfrm.PresetRefreshCurrentLayoutView(false);
            }

            settaskUndoButton.Wait();

            PartnerTrace.PrintMessageLine(string.Format(" dec sort end: {0}", (DateTime.Now - start).TotalSeconds.ToString("0.###")), TraceType.NormalCommand, true, false);
            mfrm.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Lets the user sort by up to two keys through SortPresetForm. The dialog lists PresetNo
        /// followed by the grid's other columns, each captioned from the current child layout, and
        /// the first key is preset from the current column selection.
        /// </summary>
        public void CustSortPreset()
        {
            PartnerData d = DataCenter.GetData().GetCurrentPartnerData();
            Layout lyt = d.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            Preset p = d.presetManager.GetPreset(lyt.header.id);
            MainFormNeoX mfrm = MainFormNeoX.GetForm();
            List<string> columnKeys =  presetPartnerGrid.GetSelectedColumnKeys();
            using SortPresetForm f = new SortPresetForm();
            string[] columnIDList = presetPartnerGrid.GetColumnOrderWidthOutPresetNoKey();
            // PresetNo is added first, so it is the default first key when no column is selected;
            // a null or empty column list leaves it as the only choice.
            List<string> checkItemList = new List<string>();
            checkItemList.Add("PresetNo");
            if(!(columnIDList==null || columnIDList.Length == 0))
            {
                checkItemList.AddRange(columnIDList);
            }

            // With columns selected, the first list entry in grid column order that is also
            // selected becomes FirstKey. If none of the selected columns is in the list, FirstKey
            // is not set here. With nothing selected, FirstKey is PresetNo.
            if(columnKeys.Count >0)
            {
                //見えているフィールドがあればキーに指定する
                foreach (string columnKeylng in checkItemList)
                {
                    if (columnKeys.Contains(columnKeylng))
                    {
                        f.FirstKey = columnKeylng;
                        break;
                    }
                };
            }
            else{
                f.FirstKey = checkItemList[0];
            }

            foreach(string key in checkItemList)
            {
                ColumnId ci = new ColumnId();
                ci.id = key;
                // A key without an item in the child layout gets the PresetNoColumnKey caption
                // resource; every other key shows its layout item's caption.
                if (clyt.items[key]== null)
                {
                    ci.caption = PartnerRes.PresetNoColumnKey;
                }
                else
                {
                    ci.caption = clyt.items[key].itemBase.caption;
                }
                f.List.Add(ci);
            };
            DialogResult result =  f.ShowDialog();
            if (result == DialogResult.OK)
            {
                mfrm.Cursor = Cursors.WaitCursor;

                DateTime start = PartnerTrace.PrintMessageLine(" cust sort start...", TraceType.NormalCommand, true, false);

                //キー指定(2番目)
                if (f.SecondKey != "")
                {
                    // Sorting by the second key first and by the first key last is the two-pass
                    // way to get a primary and secondary order. It yields that order only if
                    // Preset.Sort keeps rows with equal keys in their current order. An empty
                    // SecondKey skips this pass.
                    MainSetting.isPresetSortNumber = f.SortNumber2;
                    p.Sort(f.SecondKey, f.Asc2, MainSetting.isPresetSortIncludeEmpty);
                }

                //キー指定(1番目)
                if (f.SecondKey != f.FirstKey || !(f.Asc == f.Asc2))
                {
                    // The first-key pass is skipped only when it would exactly repeat the second,
                    // with the same key and direction. MainSetting.isPresetSortNumber is set
                    // before each Sort call, and whichever value was set last stays in MainSetting
                    // after the method returns.
                    MainSetting.isPresetSortNumber = f.SortNumber1;
                    p.Sort(f.FirstKey, f.Asc, MainSetting.isPresetSortIncludeEmpty);
                }

                Task settaskUndoButton = Task.Run(() =>
                {
                    mfrm.method.undo.ModifyCurrentPreset(new IUndoData[] { });
                });

                int scrollTop, scrollLeft;
                presetPartnerGrid.GetScrollPosition(out scrollLeft, out scrollTop);
                SetPresetToGrid(true);
                presetPartnerGrid.SetScrollPosition(scrollLeft, scrollTop);
                InitAllCell(false, false);
                mfrm.GetRibbon().ResetTitle();
                if (p.data.Rows.Count > 0)
                {
                    presetPartnerGrid.SetActiveCell(0, f.FirstKey);
                    SetPresetCurRowIndex(0);
                    mfrm.PresetRefreshCurrentLayoutView(false);
                }

                settaskUndoButton.Wait();

                PartnerTrace.PrintMessageLine(string.Format(" cust sort end: {0}", (DateTime.Now - start).TotalSeconds.ToString("0.###")), TraceType.NormalCommand, true, false);
                mfrm.Cursor = Cursors.Default;
            }
        }
		
        /// <summary>
        /// Hands deletion to the grid's DataDelete; this method itself does no undo recording or
        /// grid reload.
        /// </summary>
        private void DeletePreset()
        {
            presetPartnerGrid.DataDelete();
        }

        private void ManagerMasterPreset()
        {
            PartnerData d = DataCenter.GetData().GetCurrentPartnerData();
            Layout lyt = d.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            Preset p = d.presetManager.GetPreset(lyt.header.id);
            MainFormNeoX mfrm = MainFormNeoX.GetForm();
        }

        /// <summary>
        /// Shows the find-and-replace window modelessly, owned by this control. GetForm(this)
        /// supplies the form, and if it reports that it is already showing, nothing more is done.
        /// </summary>
        public void FindAndReplace()
        {
            FindAndReplacePresetForm f = FindAndReplacePresetForm.GetForm(this);
            if (f.IsShow) return;

            MainFormNeoX mfrm = MainFormNeoX.GetForm();
            // A form whose Left or Top is not positive is placed beside the main form, using the
            // main form's bounds; otherwise it keeps its previous location.
            if (!(f.Left > 0 && f.Top > 0))
            {
                //右枠に表示させる
                f.SetLocation(mfrm.Left, mfrm.Width, mfrm.Top, mfrm.Height);
            }
            f.Show(this);
        }

        public void PresetEndEdit()
        {
            presetPartnerGrid.EndEdit();
        }

        /// <summary>
        /// Binds a preset to the grid, or clears both the grid table and myPreset when preset is
        /// null. The child layout comes from the layout named by preset.layoutid, not from the
        /// current layout. Setup runs in this order: bind table, fill columns, rebuild preset
        /// numbers, initialise cells, then sizes, column moving and group text.
        /// </summary>
        public void LoadPreset(Preset preset)
        {
            if (preset == null)
            {
                presetPartnerGrid.Table = null;
                myPreset = null;
            }
            else
            {
                presetPartnerGrid.Table = preset.data;
                myPreset = preset;

                ChildLayout clyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetLayout(preset.layoutid).GetCurrentChildLayout();

                SetPresetToGrid(true, clyt, preset, DataCenter.GetData().et);

                preset.SetPresetNoList();

                // InitAllCell gets true as its first argument here, while the edit commands in
                // this file pass false.
                InitAllCell(true, false);

                GetGridSizeFromPreset();

                presetPartnerGrid.InitGridSize();

                ResetPresetColumnMoveEnable();

                SetPresetGroupText();
            }
        }

        /// <summary>
        /// Colors the PresetNo cell of each row in the preset's PresetNo error dictionary, which
        /// maps row flags to a flag. True rows get the grid's error color; false rows get the
        /// empty-cell color and are removed from that dictionary. With isResetEmptyCellColor false,
        /// false entries are dropped first, so only error cells are painted.
        /// </summary>
        public void ShowPresetNoCell(bool isResetEmptyCellColor = true)
        {
            //該当セルを特定し色付け
            PartnerData d = DataCenter.GetData().GetCurrentPartnerData();
            Layout lyt = d.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            Preset p = d.presetManager.GetPreset(lyt.header.id);
            EncodeTransfer et = DataCenter.GetET();
            Dictionary<long, bool> emptys = p.GetErrorDic("PresetNo");
            List<int> rowIndexs = new List<int>();
            //エラーチェック除外データ
            List<long> flgs = new List<long>();
            // Keys are copied into flgs before entries are removed, so the dictionary is never
            // modified while its own enumerator runs. Example: {100: true, 101: false} becomes
            // {100: true} here.
            if (!isResetEmptyCellColor)
            {
                foreach (var emptysitem in emptys)
                {
                    flgs.Add(emptysitem.Key);
                }

                foreach (var item in flgs)
                {
                    if (!emptys[item])
                    {
                        emptys.Remove(item);
                    }
                }
                flgs.Clear();

            }


            // Row flags and their current row indexes are collected in step, so rowIndexs[i] is
            // the row of flgs[i]. The coloring loop below can then remove entries from emptys
            // while walking these lists rather than the dictionary.
            foreach (var item in emptys)
            {
                flgs.Add(item.Key);
                rowIndexs.Add(p.GetRowIndexFromRowFlag(item.Key));
            }

            for (int i = 0; i < flgs.Count; i++)
            {
                if (emptys[flgs[i]])
                {
                    presetPartnerGrid.SetCellBackColor("PresetNo", rowIndexs[i], presetPartnerGrid.errorCellColor);
                }
                else
                {
                    presetPartnerGrid.SetCellBackColor("PresetNo", rowIndexs[i], presetPartnerGrid.GetEmptyCellBackColor());
                    emptys.Remove(flgs[i]);
                }
            }
            // A full garbage collection, including pending finalizers, is started on a thread-pool
            // thread and not awaited.
            Task.Run(()=> {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            });
         }

        /// <summary>
        /// Recolors one column from the preset's error dictionary for it, running the check first
        /// when isCheck is true. PresetNo goes through CheckPresetNo and ShowPresetNoCell with its
        /// default reset; other columns go through CheckItemAllData and the loop below.
        /// </summary>
        public void ShowColumnColor(string columnName, bool isCheck = true)
        {
            PartnerData d = DataCenter.GetData().GetCurrentPartnerData();
            Layout lyt = d.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            Preset p = d.presetManager.GetPreset(lyt.header.id);
            EncodeTransfer et = DataCenter.GetET();

            if (columnName == "PresetNo")
            {
                if (isCheck)
                {
                    p.CheckPresetNo();
                }
                ShowPresetNoCell();
            }
            else
            {
                List<PartnerGridCell> list = p.GetCells(columnName);
                LayoutItemBase lytItem = clyt.items[columnName];
                if (isCheck)
                {
                    p.CheckItemAllData(lytItem);
                }

                Dictionary<long, bool> errors = p.GetErrorDic(columnName);
                // Each cell's row index is turned into a row flag for the lookup. A true entry
                // paints the error color; a false entry paints the empty color and is removed from
                // the dictionary; a row with no entry keeps its color. When the column has no
                // layout item, nothing is painted.
                foreach (PartnerGridCell cell in list)
                {
                    if (lytItem != null)
                    {
                        long rowFlag = p.GetRowFlagFromRowIndex(cell.RowIndex);
                        if (errors.ContainsKey(rowFlag))
                        {
                            if (errors[rowFlag])
                            {
                                presetPartnerGrid.SetCellBackColor(cell.ColumnName, cell.RowIndex, presetPartnerGrid.errorCellColor);
                            }
                            else
                            {
                                presetPartnerGrid.SetCellBackColor(cell.ColumnName, cell.RowIndex, presetPartnerGrid.GetEmptyCellBackColor());
                                errors.Remove(rowFlag);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 全ゼロ入力時に入力仕様が「標準データに変換する」に設定されている対象商品を確定しているか
        /// </summary>
        /// <param name="idKey"></param>
        /// <param name="clyt"></param>
        /// <param name="tmg"></param>
        /// <returns></returns>
        public static bool IsCheckZeroInTable(string idKey, ChildLayout clyt, TableManager tmg)
        {
            // Each guard returns false: no item for idKey, an item not fed by both input and a
            // table, a tableId of zero or less, or no table with that id.
            LayoutItemBase item = clyt.items[idKey];
            if (item == null) return false;
            if (!item.IsDataSource(DataSource.Input)) return false;
            if (!item.IsDataSource(DataSource.Table)) return false;
            if (item.itemBase.tableId <= 0) return false;

            Table table = tmg.GetTable(item.itemBase.tableId);
            if (table == null) return false;

            // Both header settings must hold: zero keys are converted to normal data, and error
            // numbers are not allowed.
            return table.header.isZeroKeyToNormalData && !table.header.isAllowErrorNo;

        }
        /// <summary>
        /// Sets up the grid column for one layout item. A table-backed input item gets combo box
        /// choices built from its table; an item without a table goes back to a text box column.
        /// When preset editing is enabled, read-only state and color follow keepInputId. Returns
        /// early with no current layout, child layout or preset.
        /// </summary>
        public void SetPresetTableColumn(LayoutItemBase item)
        {
            PartnerData d = DataCenter.GetData().GetCurrentPartnerData();
            Layout lyt = d.layoutManager.GetCurrentLayout();
            if (lyt == null) return;
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            Preset p = d.presetManager.GetPreset(lyt.header.id);
            EncodeTransfer et = DataCenter.GetET();
            if (clyt == null) return;
            if (p == null) return;

            if (item.IsDataSource(DataSource.Input) && item.IsDataSource(DataSource.Table) && item.itemBase.tableId > 0)
            {
                int tid = item.itemBase.tableId;
                int tfno = item.itemBase.tableFieldNo;
                List<string> tableKeys = new List<string>();
                List<string> tableDisplayNames = new List<string>();
                Table table = null;
                // Linear search for the table whose header id equals tableId. When none matches,
                // table stays null and no combo box items are set.
                foreach (Table t in d.tableManager.tables)
                {
                    if (t.header.id == tid)
                    {
                        table = t;
                        break;
                    }
                }
                if (table != null)
                {
                    //コードテーブルの場合
                    if (table.IsCodeTable())
                    {
                        // Code table: column 0 holds the key and column 1 the display text. Rows
                        // with an empty key are skipped, and an empty display text becomes a
                        // single space.
                        foreach (DataRow row in table.table.Rows)
                        {
                            if (row[0].ToString() != "")
                            {
                                tableKeys.Add(row[0].ToString());
                                string dispText = row[1].ToString();
                                if (dispText == "") dispText = " ";
                                TextItem tmp = item as TextItem;
                                if (tmp != null)
                                {
                                }
                                tableDisplayNames.Add(dispText);
                            }
                        }

                        presetPartnerGrid.ResetComboBoxColumnItems(item.itemBase.id, tableKeys, tableDisplayNames);
                    }

                    //マルチテーブル
                    if (table.IsMultiTable() || table.IsStoreTable() || table.IsTaxTable())
                    {
                        // Header field indexes are one-based, hence the - 1 when reading fields
                        // and row cells. A separate display field is used only when
                        // displayFieldIndex is positive and differs from keyFieldIndex; otherwise
                        // the key text is shown.
                        if (table.header.displayFieldIndex > 0 && table.header.displayFieldIndex != table.header.keyFieldIndex)
                        {
                            neoXTableField tf = table.fields[table.header.displayFieldIndex - 1];
                            bool isMark = (tf.type == TableFieldType.Mark);
                            bool isImage = (tf.type == TableFieldType.Image);
                            Table table2 = null;
                            List<KeyValuePair<ulong, string>> list = new List<KeyValuePair<ulong, string>>();
                            // When the display field links to another table, its key/value pairs
                            // are loaded once here and used below to replace numeric display
                            // values.
                            if (tf.linkTableNo > 0)
                            {
                                table2 = d.tableManager.GetTable(tf.linkTableNo);
                                if (table2 != null)
                                {
                                    list = d.tableManager.GetLinkTableKeyValues(table2.header.id);
                                }
                            }

                            foreach (DataRow row in table.table.Rows)
                            {
                                if (row[table.header.keyFieldIndex - 1].ToString() != "")
                                {
                                    tableKeys.Add(row[table.header.keyFieldIndex - 1].ToString());

                                    string dispText = row[table.header.displayFieldIndex - 1].ToString();
                                    // For mark and image fields the stored text is an image id,
                                    // replaced by the caption of the matching mark or image; a
                                    // value of 0 is shown as なし.
                                    if (isMark)
                                    {
                                        foreach (PartnerImage img in d.imageManager.images)
                                        {
                                            if (img.IsMark())
                                            {
                                                if (img.img.id.ToString() == dispText.Trim())
                                                {
                                                    dispText = img.img.caption;
                                                    break;
                                                }
                                            }
                                        }
                                        if (dispText.Trim() == "0")
                                        {
                                            dispText = "なし";
                                        }
                                    }

                                    if (isImage)
                                    {
                                        foreach (PartnerImage img in d.imageManager.images)
                                        {
                                            if (img.IsImage())
                                            {
                                                if (img.img.id.ToString() == dispText.Trim())
                                                {
                                                    dispText = img.img.caption;
                                                    break;
                                                }
                                            }
                                        }
                                        if (dispText.Trim() == "0")
                                        {
                                            dispText = "なし";
                                        }
                                    }

                                    if (table2 != null)
                                    {
                                        ulong key = 0;
                                        // Only text that parses as an unsigned number is looked
                                        // up. A display value of 12 becomes the value paired with
                                        // key 12 in the linked table, and non-numeric text is left
                                        // as is.
                                        if (ulong.TryParse(dispText, out key))
                                        {
                                            foreach (KeyValuePair<ulong, string> kws in list)
                                            {
                                                if (kws.Key == key)
                                                {
                                                    dispText = kws.Value;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    if (dispText == "") dispText = " ";
                                    // Duplicate display names are made distinct by appending
                                    // spaces: a second "Red" becomes "Red " and a third "Red  ".
                                    // After 51 appended spaces the loop stops even if the name
                                    // still matches one already listed.
                                    int afterSpaceCount = 0;
                                    while (tableDisplayNames.Contains(dispText))
                                    {
                                        dispText += " ";
                                        afterSpaceCount++;
                                        if (afterSpaceCount > 50) break;

                                    }
                                    TextItem tmp = item as TextItem;
                                    if (tmp != null)
                                    {
                                    }

                                    tableDisplayNames.Add(dispText);
                                }
                            }
                        }
                        else
                        {
                            // Without a separate display field, each non-empty key serves as both
                            // key and display text.
                            foreach (DataRow row in table.table.Rows)
                            {
                                if (row[table.header.keyFieldIndex - 1].ToString() != "")
                                {
                                    tableKeys.Add(row[table.header.keyFieldIndex - 1].ToString());
                                    tableDisplayNames.Add(row[table.header.keyFieldIndex - 1].ToString());
                                }
                            }
                        }

                        presetPartnerGrid.ResetComboBoxColumnItems(item.itemBase.id, tableKeys, tableDisplayNames);
                    }
                }
            }

            // Items that are not table-backed, other than ImageItem columns, become text box
            // columns again. An item whose tableId is set but whose table was not found matches
            // neither this test nor the combo box setup, so its column is left unchanged.
            if ((!item.IsDataSource(DataSource.Table) || item.itemBase.tableId <= 0) && item.GetType() != typeof(ImageItem))
            {
                //テーブル設定の無い項目はテキストボックスに差戻し
                presetPartnerGrid.ResetTextBoxColumn(item.itemBase.id);
            }

            // Applies only when IsEnableEditPreset is true. An item with a positive keepInputId is
            // made read-only and shaded WhiteSmoke; any other item is made editable and gets the
            // empty-cell color unless the whole grid is read-only.
            if (d.passwordManager.IsEnableEditPreset())
            {
                if (item.itemBase.keepInputId > 0)
                {
                    presetPartnerGrid.SetColumnReadOnly(item.itemBase.id, true);
                    presetPartnerGrid.SetColumnColor(item.itemBase.id, Color.WhiteSmoke);
                }
                else
                {
                   presetPartnerGrid.SetColumnReadOnly(item.itemBase.id, false);
                    if (!(presetPartnerGrid.ReadOnly))
                    {
                        presetPartnerGrid.SetColumnColor(item.itemBase.id, presetPartnerGrid.GetEmptyCellBackColor());
                    }
                }
            }
        }

        /// <summary>
        /// Copies the child layout's items into a list and returns the result of the overload that
        /// takes that list.
        /// </summary>
        private bool CheckFilePrintWidth(ChildLayout clyt, bool activeLyt)
        {
            List<LayoutItemBase> list = clyt.items.ToList();
            return CheckFilePrintWidth(clyt, list, activeLyt);
        }
        private bool CheckFilePrintWidth(ChildLayout clyt, List<LayoutItemBase> list, bool activeLyt)
        {
            return true;
            
        }

        private void CheckLayoutItemsPrintWidth()
        {
        }

        private void CheckLayoutPresetNoPrintSize(ChildLayout clyt, int rowIndex)
        {
        }
    }
}
