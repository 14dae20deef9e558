/*
 * Manages undo and redo for the preset group form, validates edited grid cells and fills preset
 * numbers automatically. The nested undo helper stores snapshots of the form's preset table and
 * preset group manager in the shared all-preset undo store. It keeps its own lists of operation
 * kinds in step with that store, and on undo or redo it swaps the restored objects back into the
 * form. Cell validation colours each checked cell and adds its row flag to the preset's error
 * records, or removes it. Auto numbering builds a new table copy, swaps it in, records an undo
 * step and redraws the grid.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Newtonsoft.Json;
using neoXPartner;
using System.Threading.Tasks;
using SkiaSharp;
using Infragistics.Win.UltraWinTree;
using Microsoft.VisualBasic;

namespace neoXPartner
{
    public partial class PresetGroupForm : CommonDialog, IUIAppColorSet, IFindAndReplaceForm
    {
        public enum OnlinePrintTypeEnum
        {
            Selected,
            CurrentLayout,
            CurrentGroup,
            All
        }
        public class OnlineRow
        {
            public ChildLayout lyt = null;
            public Dictionary<string, string> data = new Dictionary<string, string>();
            public int groupId = 0;
            public int lytId = 0;
            public int lytCid = 0;
            public string labelGid;
            public int pages;
            public int rowIndex = 0;
            /// <summary>
            /// Throws if lyt is null or data has no "PresetNo" key, since both are read without
            /// checks.
            /// </summary>
            public override string ToString()
            {
                return $"{lyt.header.caption}={lytId}={lytCid}={labelGid}={groupId}: {data["PresetNo"]}({pages}-{rowIndex})";
            }
        }

        /// <summary>
        /// Wraps MainUndo.GetAllPresetUndo() for one form. The store holds the data snapshots,
        /// while the two lists here hold only the operation kinds, so IsModifyPreset and
        /// IsModifyPresetGroup can answer without asking the store.
        /// </summary>
        public class AllPresetFormUndoMethod
        {

            private PresetGroupForm owner = null;
            /// <summary>
            /// Operation kinds in the order recorded, with the most recent last; undo removes from
            /// the end.
            /// </summary>
            private List<MainUndoOperationEnum> undoOpList = new List<MainUndoOperationEnum>();
            /// <summary>
            /// Kinds that can be redone, with the next one to redo at index 0; Undo inserts at the
            /// front, Redo removes from the front, and any new operation clears the list.
            /// </summary>
            private List<MainUndoOperationEnum> redoOpList = new List<MainUndoOperationEnum>();
            public AllPresetFormUndoMethod(PresetGroupForm frm)
            {
                this.owner = frm;
            }
            /// <summary>
            /// Gives the store its baseline of the current preset table and group manager; with no
            /// owner it gets an empty list.
            /// </summary>
            public void InitUndo()
            {
                DateTime st = PartnerTrace.PrintMessageLine("Init Undo start...", TraceType.AddOpertation);
                EncodeTransfer et = DataCenter.GetET();
                List<IUndoData> undoDatas = new List<IUndoData>();
                if (this.owner != null)
                {
                    undoDatas.Add(this.owner.preset);
                    undoDatas.Add(this.owner.pgMng);
                }
                MainUndo.GetAllPresetUndo().Init(undoDatas, et);
                PartnerTrace.PrintMessageLine(string.Format("Init Undo end: {0}", (DateTime.Now - st).TotalSeconds.ToString("0.###")), TraceType.AddOpertation);

            }

            /// <summary>
            /// Convenience overload that wraps the params array in a list for the overload below.
            /// </summary>
            public void AddOperation(MainUndoOperationEnum op, params IUndoData[] datas)
            {
                AddOperation(op, new List<IUndoData>(datas));
            }
            public void AddOperation(MainUndoOperationEnum op, List<IUndoData> datas)
            {
                EncodeTransfer et = DataCenter.GetET();
                MainUndo.GetAllPresetUndo().AddOperation(op, et, datas);

                // Clearing the redo kinds matches the usual rule that a new edit discards the redo
                // history, keeping this list in step with the store.
                undoOpList.Add(op);
                redoOpList.Clear();
            }

            public MainUndoOperationEnum Undo()
            {
                MainUndo undo = MainUndo.GetAllPresetUndo();
                // When the store has nothing to undo, neither list is touched and None is
                // returned.
                if (false == undo.IsEnableUndo())
                    return MainUndoOperationEnum.None;

                DateTime st = PartnerTrace.PrintMessageLine($" Undo --- undo start...", TraceType.Undo);
                EncodeTransfer et = DataCenter.GetET();
                MainUndoOperationEnum opType = MainUndoOperationEnum.None;
                List<IUndoData> undoDatas = null;
                undo.Undo(out opType, out undoDatas, et);
                PartnerTrace.PrintMessageLine($" --- undo type: {opType.ToString()}", TraceType.Undo);
                PartnerTrace.PrintMessageLine($" --- undo data end: {(DateTime.Now - st).TotalSeconds.ToString("0.###")}", TraceType.Undo);

                // Relies on undoOpList holding one entry per undoable step in the store, since the
                // last entry is read without a count check; that kind moves to the front of the
                // redo list.
                MainUndoOperationEnum lastOp = undoOpList[undoOpList.Count - 1];
                undoOpList.RemoveAt(undoOpList.Count - 1);
                redoOpList.Insert(0, lastOp);

                DateTime st1 = PartnerTrace.PrintMessageLine($" --- load data start...", TraceType.Undo);
                // Only the two modify kinds load data back into the form; any other kind is
                // returned without changing the form.
                switch (opType)
                {
                    case MainUndoOperationEnum.AllPreset_ModifyPreset:
                    case MainUndoOperationEnum.AllPreset_ModifyPresetGroup:
                        {
                            foreach (IUndoData ud in undoDatas)
                            {
                                if (ud is AllPresetDataTable)
                                {
                                    // The old table is captured in a local before the swap, so the
                                    // background task disposes the replaced table and not the
                                    // restored one, and the form does not wait on the dispose.
                                    var ttmp = this.owner.preset;
                                    this.owner.preset = ud as AllPresetDataTable;
                                    Task.Run(() => { ttmp.Dispose(); });
                                }
                                if (ud is PresetGroupManager)
                                {
                                    // The group manager is replaced without being disposed, unlike
                                    // the table.
                                    this.owner.pgMng = ud as PresetGroupManager;
                                }
                            }
                        }
                        break;
                }
                PartnerTrace.PrintMessageLine($" --- load data end: {(DateTime.Now - st1).TotalSeconds.ToString("0.###")}", TraceType.Redo);

                PartnerTrace.PrintMessageLine($"Undo --- undo end: {(DateTime.Now - st).TotalSeconds.ToString("0.###")}", TraceType.Undo);

                return opType;
            }
            public MainUndoOperationEnum Redo()
            {
                MainUndo undo = MainUndo.GetAllPresetUndo();
                if (false == undo.IsEnableRedo())
                    return MainUndoOperationEnum.None;

                EncodeTransfer et = DataCenter.GetET();
                DateTime st = PartnerTrace.PrintMessageLine($" Redo --- redo start...", TraceType.Redo);
                MainUndoOperationEnum opType = MainUndoOperationEnum.None;
                List<IUndoData> undoDatas = null;
                undo.Redo(out opType, out undoDatas, et);
                PartnerTrace.PrintMessageLine($" --- redo type: {opType.ToString()}", TraceType.Redo);
                PartnerTrace.PrintMessageLine($" --- redo data end: {(DateTime.Now - st).TotalSeconds.ToString("0.###")}", TraceType.Redo);

                DateTime st1 = PartnerTrace.PrintMessageLine($" --- load data start...", TraceType.Redo);
                // Mirrors Undo in reverse: the front redo kind goes back to the end of the undo
                // list.
                MainUndoOperationEnum lastOp = redoOpList[0];
                undoOpList.Add(lastOp);
                redoOpList.RemoveAt(0);

                // Same loading rules as in Undo: the table is swapped and the old one disposed in
                // the background, and the group manager is replaced.
                switch (opType)
                {
                    case MainUndoOperationEnum.AllPreset_ModifyPreset:
                    case MainUndoOperationEnum.AllPreset_ModifyPresetGroup:
                        {
                            foreach (IUndoData ud in undoDatas)
                            {
                                if (ud is AllPresetDataTable)
                                {
                                    var ttmp = this.owner.preset;
                                    this.owner.preset = ud as AllPresetDataTable;
                                    Task.Run(() => { ttmp.Dispose(); });
                                }
                                if (ud is PresetGroupManager)
                                {
                                    this.owner.pgMng = ud as PresetGroupManager;
                                }
                            }
                        }
                        break;
                }
                PartnerTrace.PrintMessageLine($" --- load data end: {(DateTime.Now - st1).TotalSeconds.ToString("0.###")}", TraceType.Redo);

                PartnerTrace.PrintMessageLine($"Redo --- redo end: {(DateTime.Now - st).TotalSeconds.ToString("0.###")}", TraceType.Redo);

                return opType;
            }

            /// <summary>
            /// Records the form's current preset table as one AllPreset_ModifyPreset step, timed in
            /// the trace.
            /// </summary>
            public void ModifyPreset()
            {
                DateTime st = PartnerTrace.PrintMessageLine($"{MainUndoOperationEnum.AllPreset_ModifyPreset.ToString()} --- undo write start...", TraceType.AddOpertation);
                this.AddOperation(MainUndoOperationEnum.AllPreset_ModifyPreset, this.owner.preset);
                PartnerTrace.PrintMessageLine($"{MainUndoOperationEnum.AllPreset_ModifyPreset.ToString()} --- undo write end: {(DateTime.Now - st).TotalSeconds.ToString("0.###")}", TraceType.AddOpertation);
            }
            /// <summary>
            /// Records the current preset group manager as one AllPreset_ModifyPresetGroup step.
            /// </summary>
            public void ModifyPresetGroup()
            {
                DateTime st = PartnerTrace.PrintMessageLine($"{MainUndoOperationEnum.AllPreset_ModifyPresetGroup.ToString()} --- undo write start...", TraceType.AddOpertation);
                this.AddOperation(MainUndoOperationEnum.AllPreset_ModifyPresetGroup, this.owner.pgMng);
                PartnerTrace.PrintMessageLine($"{MainUndoOperationEnum.AllPreset_ModifyPresetGroup.ToString()} --- undo write end: {(DateTime.Now - st).TotalSeconds.ToString("0.###")}", TraceType.AddOpertation);
            }

            /// <summary>
            /// Linear search of the undo kinds, so the answer changes as steps are undone and
            /// redone: undoing every step of a kind makes it false again.
            /// </summary>
            private bool HasUndoOperation(MainUndoOperationEnum op)
            {
                return undoOpList.Contains(op);
            }

            public bool IsModifyPreset()
            {
                return this.HasUndoOperation(MainUndoOperationEnum.AllPreset_ModifyPreset);
            }
            public bool IsModifyPresetGroup()
            {
                return this.HasUndoOperation(MainUndoOperationEnum.AllPreset_ModifyPresetGroup);
            }
        }

        /// <summary>
        /// Returns false when the layout has no item under the id. It returns true only for a text
        /// item flagged as a text box or a barcode item whose IsQR() is true.
        /// </summary>
        internal static bool IsTextBoxOrQrItem(ChildLayout clytq, string idc)
        {
            string id = idc;
            if (clytq.items[id] == null) return false;
            LayoutItemBase itembase = clytq.items[id];
            TextItem t = itembase as TextItem;
            if (t != null && t.item.isTextBox) return true;
            BarcodeItem b = itembase as BarcodeItem;
            if (b != null && b.IsQR()) return true;
            return false;
        }
        /// <summary>
        /// Checks an edited cell by column: pages, preset number, or a layout item. An invalid cell
        /// gets errorCellColor and its row flag is added through SetErrorCell. A valid cell gets
        /// the empty colour and its row flag is removed from errCellDics for that column.
        /// </summary>
        void ValidateEditedCell(CellEditEventArgs e, ChildLayout clyt)
        {
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            // An empty pages value leaves the cell's colour and error state as they were. Text
            // that is not an integer, or a value outside 1..maxPages, is marked as an error; for
            // example "0" or "abc" fail, while "3" passes when maxPages is at least 3.
            if (e.Cell.ColumnName == PagesColumnName)
            {
                PartnerGridCell cell = e.Cell;
                if (e.Cell.Value != "")
                {
                    int pages;
                    if (int.TryParse(e.Cell.Value, out pages))
                    {
                        if (pages < 1 || pages > maxPages)
                        {
                            this.presetPartnerGrid.SetCellBackColor(cell.ColumnName, cell.RowIndex, this.presetPartnerGrid.errorCellColor);
                            this.preset.SetErrorCell(cell.ColumnName, this.preset.GetRowFlagFromRowIndex(cell.RowIndex), true);
                        }
                        else
                        {
                            this.presetPartnerGrid.SetCellBackColor(cell.ColumnName, cell.RowIndex, this.presetPartnerGrid.GetEmptyCellBackColor());
                            this.preset.errCellDics[cell.ColumnName].Remove(this.preset.GetRowFlagFromRowIndex(cell.RowIndex));
                        }
                    }
                    else
                    {
                        this.presetPartnerGrid.SetCellBackColor(cell.ColumnName, cell.RowIndex, this.presetPartnerGrid.errorCellColor);
                        this.preset.SetErrorCell(cell.ColumnName, this.preset.GetRowFlagFromRowIndex(cell.RowIndex), true);
                    }
                }
            }
            else if (e.Cell.ColumnName == "PresetNo")
            {
                // Every PresetNo cell is rechecked, not only the edited one, so an edit can change
                // the error state of other rows as far as CheckPresetNo depends on them.
                List<PartnerGridCell> cellList = this.GetCells("PresetNo");
                foreach (PartnerGridCell cell in cellList)
                {
                    if (cell.Value != "")
                    {
                        string rtn;
                        int presetNo;
                        if (int.TryParse(cell.Value, out presetNo))
                        {
                            if (this.CheckPresetNo(presetNo, out rtn))
                            {
                                this.presetPartnerGrid.SetCellBackColor(cell.ColumnName, cell.RowIndex, this.presetPartnerGrid.GetEmptyCellBackColor());
                                this.preset.errCellDics[cell.ColumnName].Remove(this.preset.GetRowFlagFromRowIndex(cell.RowIndex));
                            }
                            else
                            {
                                this.presetPartnerGrid.SetCellBackColor(cell.ColumnName, cell.RowIndex, this.presetPartnerGrid.errorCellColor);
                                this.preset.SetErrorCell(cell.ColumnName, this.preset.GetRowFlagFromRowIndex(cell.RowIndex), true);
                            }
                        }
                        else
                        {
                            this.presetPartnerGrid.SetCellBackColor(cell.ColumnName, cell.RowIndex, this.presetPartnerGrid.errorCellColor);
                            this.preset.SetErrorCell(cell.ColumnName, this.preset.GetRowFlagFromRowIndex(cell.RowIndex), true);
                        }
                    }
                    else
                    {
                        this.presetPartnerGrid.SetCellBackColor(cell.ColumnName, cell.RowIndex, this.presetPartnerGrid.GetEmptyCellBackColor());
                        this.preset.errCellDics[cell.ColumnName].Remove(this.preset.GetRowFlagFromRowIndex(cell.RowIndex));
                    }
                }
            }
            else
            {
                // Maps the column to a layout item; a column with no item is left unchecked.
                LayoutItemBase item = clyt.items[this.GetColumnKey(e.Cell.ColumnName)];
                if (item != null)
                {
                    PartnerGridCell cell = e.Cell;
                    string changeText = null ;
                    // The drop-down check runs only when the table manager asks for it. It can
                    // fail outright, or pass and return corrected text in changeText.
                    if (data.tableManager.IsCheckNoInputError(item) && false == this.presetPartnerGrid.CheckDropDownCellText(e.Cell.Value, e.Cell.ColumnName, out changeText, PresetControl.IsCheckZeroInTable(item.itemBase.id, clyt, data.tableManager)))
                    {
                        this.presetPartnerGrid.SetCellBackColor(cell.ColumnName, cell.RowIndex, this.presetPartnerGrid.errorCellColor);
                        this.preset.SetErrorCell(cell.ColumnName, this.preset.GetRowFlagFromRowIndex(cell.RowIndex), true);
                    }
                    else
                    {
                        // Corrected text is written into both the grid and the event's cell before
                        // CheckData, so the item check sees the corrected value, and the current
                        // row data is refreshed to match.
                        if (!string.IsNullOrEmpty(changeText))
                        {
                            this.presetPartnerGrid.SetCellValue(e.Cell.ColumnName, e.Cell.RowIndex, changeText);
                            e.Cell.Value = changeText;
                            this.RefreshCurrentRowData();
                        }

                        string rtn;
                        if (item.CheckData(e.Cell.Value, out rtn, DataCenter.GetET()))
                        {
                            this.presetPartnerGrid.SetCellBackColor(cell.ColumnName, cell.RowIndex, this.presetPartnerGrid.GetEmptyCellBackColor());
                            this.preset.errCellDics[cell.ColumnName].Remove(this.preset.GetRowFlagFromRowIndex(cell.RowIndex));
                        }
                        else
                        {
                            this.presetPartnerGrid.SetCellBackColor(cell.ColumnName, cell.RowIndex, this.presetPartnerGrid.errorCellColor);
                            this.preset.SetErrorCell(cell.ColumnName, this.preset.GetRowFlagFromRowIndex(cell.RowIndex), true);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Numbers rows from frm.startLine (1-based) with frm.startId up to frm.endId, then appends
        /// rows for the numbers left over. Example: with 5 rows, startLine 4, startId 10 and endId
        /// 14, rows 4 and 5 get 10 and 11, and new rows get 12, 13 and 14, giving 8 rows.
        /// </summary>
        void ApplyAutoPresetIds(AutoGetPresetIdForm frm, int presetCount)
        {
            this.Cursor = Cursors.WaitCursor;

            int startDataRow = frm.startLine;
            int startNo = frm.startId;
            int endNo = frm.endId;

            AllPresetDataTable dpr = this.preset;

            // Pending changes are accepted before copying, so all the editing happens on a
            // separate copy that replaces the live table in one step later.
            dpr.data.AcceptChanges();
            DataTable tmp = dpr.data.Copy();

            while (startDataRow <= presetCount && startNo <= endNo)
            {
                // startDataRow is 1-based, hence the -1; presetCount must not exceed the copy's
                // row count.
                tmp.Rows[startDataRow - 1]["PresetNo"] = startNo;
                // Clears the PresetNo error on the live table by row flag, which the copy shares.
                dpr.SetCellError((long)tmp.Rows[startDataRow - 1]["Preset_Row_Flag"], "PresetNo", false);
                startDataRow++;
                startNo++;
            }

            // From here presetCount counts every row, so the cap below applies to the whole table.
            presetCount = tmp.Rows.Count;

            // New rows take the layout of the last existing row, or the last layout when the table
            // is empty.
            Layout targetLayout = this.layouts[this.layouts.Count - 1];
            if (tmp.Rows.Count > 0)
                targetLayout = this.GetRowLayout(tmp.Rows.Count - 1).owner;
            while (startNo <= endNo)
            {
                // Stops at 1,000,000 rows; any numbers still unused are dropped without notice.
                if (presetCount >= 1000000)
                    break;

                DataRow newRow = tmp.NewRow();
                // Each new row gets a fresh row flag and a row extension built from the target
                // layout, stored under that flag.
                long rowFlag = neoXPartner.Preset.GetRowFlag();
                newRow["Preset_Row_Flag"] = rowFlag;
                newRow["PresetNo"] = startNo.ToString();
                tmp.Rows.Add(newRow);

                PresetRowExt rowExt = new PresetRowExt();
                targetLayout.MakeAPresetRowExt(rowExt);
                dpr.rowExtsDic[rowFlag] = rowExt;

                startNo++;
                presetCount++;
            }

            // The copy replaces the live table; the old one is kept in ttmp and disposed in the
            // background after the grid is rebuilt.
            DataTable ttmp = dpr.data;
            dpr.data = tmp;
            this.SetPresetNoList();
            this.CheckPresetNoList();

            // Records the undo snapshot of the swapped-in table at the same time as the grid
            // refresh; the wait below makes sure it finishes before the forced collection and the
            // cursor reset.
            Task undoHistoryTask = Task.Run(() =>
                        RecordPresetModification()

            );

            // Keeps the scroll position across the full grid rebuild.
            int hScroll, vScroll;
            this.presetPartnerGrid.GetScrollPosition(out hScroll, out vScroll);
            this.SetPresetToGridEx(true);
            this.presetPartnerGrid.SetScrollPosition(hScroll, vScroll);

            Task.Run(() => 
            {
                ttmp.Dispose();
            });
            this.ShowPresetNoCell(false);
            this.presetPartnerGrid.UpdateData();

            undoHistoryTask.Wait();
            // Forces a collection in the background so memory from the replaced table can be
            // released without blocking the form.
            Task.Run(() =>
            {
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect();
            }
            )
            ;

            this.Cursor = Cursors.Default;
        }
        /// <summary>
        /// Stores the current preset table as an undo step, then refreshes the undo and redo
        /// buttons.
        /// </summary>
        void RecordPresetModification()
        {
            this.undo.ModifyPreset();
            this.ResetUndoRedoButton();
        }
    }
}
