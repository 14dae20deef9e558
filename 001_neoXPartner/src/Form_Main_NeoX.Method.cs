/*
 * Builds one container of editing helpers that all share a single UndoMethod, and implements
 * UndoMethod, which records snapshots in the MainUndo singleton and, on Undo, writes the restored
 * objects back into the current PartnerData. InitUndo seeds the history from the partner data's
 * own undo list, AddOperation records a snapshot for an operation type, and Undo pops the last
 * operation with its IUndoData objects and dispatches on its type. The layout-add, layout-delete,
 * table-add and table-delete cases each have their own branch; every other type takes a general
 * path that diffs layout orders and table orders. Each path swaps restored objects into the model,
 * sets their owner back-references, disposes what they replace and reloads the affected views.
 * After recording or undoing, the ribbon buttons and status bar are refreshed so the undo state
 * shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class MainFormNeoXMethod
    {
        #region Undo, Layout, File, Table, Com, Data, Preset, OC

        /// <summary>
        /// Shared undo helper; every editor below except com receives this same instance, so they
        /// all record into one history.
        /// </summary>
        public UndoMethod undo = null;
        public LayoutEdit layoutEdit = null;
        public FileEdit fileEdit = null;
        public TableEdit tableEdit = null;
        public Com com = null;
        public PresetEdit presetEdit = null;
        public DataEdit dataEdit = null;
        public OptionCheck oc = null;

        /// <summary>
        /// The undo helper is created first because each editor that records operations takes it as
        /// a constructor argument; com takes none.
        /// </summary>
        public MainFormNeoXMethod()
        {
            this.undo = new UndoMethod();
            this.layoutEdit = new LayoutEdit(this.undo);
            this.fileEdit = new FileEdit(this.undo);
            this.tableEdit = new TableEdit(this.undo);
            this.com = new Com();
            this.presetEdit = new PresetEdit(this.undo);
            this.dataEdit = new DataEdit(this.undo);
            this.oc = new OptionCheck(this.undo);
        }

        #endregion

        #region UndoMethod

        public partial class UndoMethod
        {
            /// <summary>
            /// Seeds the MainUndo singleton with the current partner data's undo list and encode
            /// transfer, then refreshes the ribbon and status bar so the undo button reflects the
            /// seeded history.
            /// </summary>
            public void InitUndo()
            {
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                EncodeTransfer et = DataCenter.GetET();

                // PrintMessageLine returns a timestamp that serves as the start time for the
                // elapsed-seconds figure logged at the end.
                DateTime dt = PartnerTrace.PrintMessageLine("Init Undo start...", TraceType.AddOpertation, true, false);

                List<IUndoData> initUndoData = pdata.GetUndoDatas();
                MainUndo undo = MainUndo.GetUndo();
                undo.Init(initUndoData, et);

                // Elapsed time is shown with up to three decimals, so 1.23456 seconds prints as
                // 1.235 and 2 seconds as 2.
                PartnerTrace.PrintMessageLine(string.Format("Init Undo end: {0}", (DateTime.Now - dt).TotalSeconds.ToString("0.###")), TraceType.AddOpertation, true, false);

                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                MainFormNeoX.GetForm().GetMainStatusBar().SetAllStatus();
            }

            /// <summary>
            /// Convenience overload: wraps the params array in a List and forwards, so a call with
            /// no data records the operation with an empty list.
            /// </summary>
            public void AddOperation(MainUndoOperationEnum op, params IUndoData[] datas)
            {
                this.AddOperation(op, new List<IUndoData>(datas));
            }
            /// <summary>
            /// Records a snapshot for operation op through MainUndo, using the current encode
            /// transfer, then refreshes the ribbon and status bar.
            /// </summary>
            public void AddOperation(MainUndoOperationEnum op, List<IUndoData> datas)
            {
                // Handlers ask for it from a worker beside their grid refresh, but the snapshot writes the tables it
                // keeps (AcceptChanges) that the grid reads: it is taken on the window's thread once the handler is done.
                MainFormNeoX form = MainFormNeoX.GetForm();
                // The posted call re-enters this same overload on the window's thread, where
                // InvokeRequired is false, so the snapshot is recorded once; the worker returns at
                // once without waiting for it.
                if (form.InvokeRequired) { form.BeginInvoke((MethodInvoker)(() => AddOperation(op, datas))); return; }
                EncodeTransfer et = DataCenter.GetET();
                MainUndo.GetUndo().AddOperation(op, et, datas);
                // Refreshing here is what enables the undo button right after the first recorded
                // operation.
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                MainFormNeoX.GetForm().GetMainStatusBar().SetAllStatus();
            }

            /// <summary>
            /// Pops the last operation from MainUndo and, when isLoadDataToDataCenter is true,
            /// applies its restored objects to the current partner data and views; with false the
            /// history still moves back but the model, views, ribbon and status bar are left as
            /// they were.
            /// </summary>
            public void Undo(Boolean isLoadDataToDataCenter = true)
            {
                // Returns without logging or touching the views when MainUndo reports nothing to
                // undo.
                if (!MainUndo.GetUndo().IsEnableUndo()) return;

                // Layout selections are hidden before any layout view is reloaded or removed
                // below.
                MainFormNeoX.GetForm().GetLayoutControl().HideAllSelectLayout();

                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                EncodeTransfer et = DataCenter.GetET();
                MainFormNeoX form = MainFormNeoX.GetForm();
                PresetControl preset = form.GetPresetControl();

                DateTime dt = PartnerTrace.PrintMessageLine(" Undo --- undo start...", TraceType.Undo, true, false);

                MainUndoOperationEnum operation = MainUndoOperationEnum.None;
                List<IUndoData> undoDatas;
                // MainUndo fills in the operation type and the list of restored objects; the
                // switch below relies on the type to know which object kinds the list holds.
                MainUndo.GetUndo().Undo(out operation, out undoDatas, et);

                PartnerTrace.PrintMessageLine(" --- undo type: " + operation.ToString(), TraceType.Undo, true, false);
                PartnerTrace.PrintMessageLine(" --- undo data end: " + (DateTime.Now - dt).TotalSeconds.ToString("0.###"), TraceType.Undo, true, false);

                if (isLoadDataToDataCenter)
                {
                    DateTime ndt = PartnerTrace.PrintMessageLine(" --- load data start...", TraceType.Undo, true, false);

                    // These flags are shared by the cases: isChangeLayout and isChangePreset mark
                    // that the current layout or its preset was replaced, isSetLoad that printer
                    // or system settings were swapped, and isPresetGroupLoad that the preset
                    // groups differ.
                    Boolean isChangeLayout = false;
                    Boolean isChangePreset = false;
                    Boolean isSetLoad = false;
                    Boolean isPresetGroupLoad = false;

                    switch (operation)
                    {
                        #region Single Layout

                        // Undoing a layout add: if the restored layout list is shorter, the added
                        // layout is removed; otherwise the restored layout and preset contents are
                        // copied over the live ones.
                        case MainUndoOperationEnum.AddSingleLayout:

                            #region Add Single Layout

                            // Kept as returned, not copied, because the restored list is copied
                            // into this same object at the end of either branch.
                            LayoutList orgLytList = pdata.GetLayoutList();
                            // A copy of the table order taken before a restored order replaces it,
                            // so the table counts can be compared afterwards.
                            TableManager.TableOrder orgTableOrder = pdata.tableManager.tableOrder.Copy();
                            TableManager.TableOrder newTableOrder = null;
                            LayoutList newLytList = null;
                            List<Layout> lyts = new List<Layout>();
                            List<Preset> psts = new List<Preset>();
                            List<Table> tbls = new List<Table>();

                            // Fonts are applied in a pass of their own, before any layout, preset,
                            // label or table from the snapshot is installed.
                            foreach (IUndoData data in undoDatas)
                            {
                                FontManager font = data as FontManager;
                                if (font != null)
                                {
                                    ResetFontManager(pdata, font);
                                }
                            }
                            foreach (IUndoData data in undoDatas)
                            {
                                LayoutList list = data as LayoutList;
                                if (list != null)
                                {
                                    newLytList = list;
                                }
                                Layout lyt = data as Layout;
                                if (lyt != null)
                                {
                                    lyts.Add(lyt);
                                }
                                Preset pst = data as Preset;
                                if (pst != null)
                                {
                                    psts.Add(pst);
                                }
                                // The label manager is replaced wholesale: the restored one takes
                                // pdata as owner and the old one is disposed before the swap.
                                PartnerLabelManager label = data as PartnerLabelManager;
                                if (label != null)
                                {
                                    label.owner = pdata;
                                    pdata.labelManager.Dispose();
                                    pdata.labelManager = label;
                                }
                                Table tbl = data as Table;
                                if (tbl != null)
                                {
                                    tbls.Add(tbl);
                                }
                                // A restored table order takes effect immediately and is also kept
                                // for the count comparison below.
                                TableManager.TableOrder order = data as TableManager.TableOrder;
                                if (order != null)
                                {
                                    pdata.tableManager.tableOrder = order;
                                    order.owner = pdata.tableManager;
                                    newTableOrder = order;
                                }
                            }

                            // With no order in the snapshot, a copy of the original makes the
                            // counts equal, so no table is deleted below.
                            if (newTableOrder == null)
                            {
                                newTableOrder = orgTableOrder.Copy();
                            }

                            Boolean isTableDataChanged = false;
                            if (tbls.Count > 0)
                            {
                                // Restored tables are matched to live ones by partnerId and
                                // replace them at the same index, keeping the table order; a
                                // restored table with no live match is ignored.
                                foreach (Table tbl in tbls)
                                {
                                    for (int j = 0; j < pdata.tableManager.tables.Count; j++)
                                    {
                                        if (pdata.tableManager.tables[j].partnerId == tbl.partnerId)
                                        {
                                            pdata.tableManager.tables[j].Dispose();
                                            pdata.tableManager.tables[j] = tbl;
                                            tbl.owner = pdata.tableManager;
                                            isTableDataChanged = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            // Tables are deleted only when the restored order is shorter; for
                            // example original ids [1,2,3] against restored [1,2] deletes table 3.
                            if (newTableOrder.tableIds.Count < orgTableOrder.tableIds.Count)
                            {
                                foreach (int tableId in orgTableOrder.tableIds)
                                {
                                    if (!newTableOrder.tableIds.Contains(tableId))
                                    {
                                        pdata.tableManager.DeleteTable(tableId);
                                    }
                                }

                            }
                            // Table menu, preset data and table status are refreshed only when a
                            // table was actually replaced.
                            if (isTableDataChanged)
                            {
                                form.GetToolBar().data.RefreshTableMenu();
                                preset.RefreshData();
                                form.GetMainStatusBar().SetTableStatusBarLabel();
                            }

                            Layout deleteLayout = null;
                            Preset deletePreset = null;
                            // A shorter restored list means the add is being reversed; the first
                            // id in the original order missing from the restored order is taken as
                            // the added layout, and only that one is removed.
                            if (orgLytList.lytOrder.Count > newLytList.lytOrder.Count)
                            {
                                foreach (int id in orgLytList.lytOrder)
                                {
                                    if (!newLytList.lytOrder.Contains(id))
                                    {
                                        deleteLayout = pdata.GetLayout(id);
                                        deletePreset = pdata.GetPreset(id);
                                        break;
                                    }
                                }
                                if (deleteLayout != null)
                                {
                                    // The layout is removed from the list and its view removed
                                    // before the object is disposed.
                                    orgLytList.DeleteLayout(deleteLayout.header.id);
                                    form.GetLayoutControl().DeleteLayoutView(deleteLayout.header.id);
                                    deleteLayout.Dispose();
                                }
                                // The preset attached to the removed layout is dropped from the
                                // preset manager by layout id and then disposed.
                                if (deletePreset != null)
                                {
                                    pdata.presetManager.DeletePreset(deletePreset.layoutid);
                                    deletePreset.Dispose();
                                }

                                // The restored list is then written into the live list object, and
                                // its owner reset, so the order and current id come from the
                                // snapshot.
                                newLytList.CopyTo(orgLytList);
                                orgLytList.owner = pdata.layoutManager;

                                form.GetLayoutControl().SelectLayout(pdata.GetLayoutList().currentLayoutId);
                            }
                            else
                            {
                                // Same count: the first non-null layout snapshot is copied over
                                // the live layout with the same id, its view reloaded, and a
                                // matching preset snapshot copied over the live preset.
                                Layout lyt = null;
                                foreach (Layout temp in lyts)
                                {
                                    if (temp != null)
                                    {
                                        lyt = temp;
                                        break;
                                    }
                                }
                                int id = lyt.header.id;
                                for (int i = 0; i < orgLytList.layouts.Count; i++)
                                {
                                    Layout pdLyt = orgLytList.layouts[i];
                                    if (pdLyt.header.id == id)
                                    {
                                        lyt.CopyTo(pdLyt);
                                        pdLyt.owner = pdata.layoutManager;
                                        // isUndeRedo is set only around the load and cleared
                                        // straight after, the same bracket used for every layout
                                        // view change in this method.
                                        form.GetLayoutControl().isUndeRedo = true;
                                        form.GetLayoutControl().LoadLayout(pdLyt, et);
                                        form.GetLayoutControl().isUndeRedo = false;

                                        // The main view style is reset for the restored layout id
                                        // after its view is reloaded.
                                        form.ResetMainUIViewStyle(pdLyt.header.id);

                                        Preset pdPst = pdata.GetPreset(id);
                                        if (pdPst != null)
                                        {
                                            foreach (Preset ps in psts)
                                            {
                                                // Only the preset snapshot whose layoutid matches
                                                // the live preset is applied and loaded into the
                                                // preset control.
                                                if (ps != null && ps.layoutid == pdPst.layoutid)
                                                {
                                                    ps.CopyTo(pdPst, true);
                                                    pdPst.owner = pdata.presetManager;

                                                    preset.LoadPreset(pdPst);
                                                }
                                            }
                                        }

                                        break;
                                    }
                                }
                                newLytList.CopyTo(orgLytList);
                                orgLytList.owner = pdata.layoutManager;
                                form.PresetRefreshCurrentLayoutView(false);
                            }

                            // The snapshot objects are disposed once their contents have been
                            // copied into the live objects, in both branches.
                            lyts.ForEach(lyt =>
                            {
                                if (lyt != null)
                                {
                                    lyt.Dispose();
                                }
                            });
                            psts.ForEach(pst =>
                            {
                                if (pst != null)
                                {
                                    pst.Dispose();
                                }
                            });

                            // The item tree and layout tree are rebuilt from the current layout as
                            // it stands after the undo.
                            form.GetLayoutControl().RefreshItemTree(pdata.layoutManager.GetCurrentLayout().GetCurrentChildLayout());
                            form.GetLayoutControl().ShowDiscLayoutTree(pdata.layoutManager.GetCurrentLayout());

                            preset.InitAllCell(true, true);
                            break;
                        #endregion
                        #region Delete single layout

                        // Undoing a layout delete: the first layout and the first preset in the
                        // snapshot are put back, so the snapshot must hold at least one of each.
                        case MainUndoOperationEnum.DeleteSingleLayout:

                            LayoutList origLytList = pdata.GetLayoutList();
                            LayoutList delLytList = null;
                            List<Layout> layouts = new List<Layout>();
                            List<Preset> presets = new List<Preset>();

                            foreach (IUndoData data in undoDatas)
                            {
                                FontManager font = data as FontManager;
                                if (font != null)
                                {
                                    ResetFontManager(pdata, font);
                                }
                            }
                            foreach (IUndoData data in undoDatas)
                            {
                                LayoutList list = data as LayoutList;
                                if (list != null)
                                {
                                    delLytList = list;
                                }
                                Layout ly = data as Layout;
                                if (ly != null)
                                {
                                    layouts.Add(ly);
                                }
                                Preset ps = data as Preset;
                                if (ps != null)
                                {
                                    presets.Add(ps);
                                }
                            }

                            int beforeId = -1;
                            int nextLayoutId = -1;
                            // Finds the first position where the pre-delete order differs from the
                            // current one; beforeId holds that index. For example, pre-delete
                            // [4,7,9] against current [4,9] stops at index 1 with nextLayoutId 9,
                            // so layout 7 goes back in front of 9.
                            for (int i = 0; i < delLytList.lytOrder.Count - 1; i++)
                            {
                                if (delLytList.lytOrder[i] != origLytList.lytOrder[i])
                                {
                                    beforeId = i;
                                    // This reads lytOrder[i], which follows the tab order. It is
                                    // the layout the restored one is inserted in front of.
                                    nextLayoutId = origLytList.lytOrder[i];
                                    break;
                                }
                            }
                            // The restored layout and preset are added to their managers and given
                            // their owners before any view is built for them.
                            origLytList.AddLayout(layouts[0]);
                            layouts[0].owner = pdata.layoutManager;
                            pdata.presetManager.presets.Add(presets[0]);
                            presets[0].owner = pdata.presetManager;
                            form.GetLayoutControl().isUndeRedo = true;
                            // When the deleted layout was last, for example pre-delete [4,7,9]
                            // against current [4,7], the loop stops one short and finds no
                            // difference, so the layout view is simply appended.
                            if (nextLayoutId < 0)
                            {
                                form.GetLayoutControl().LoadLayout(layouts[0], et);
                            }
                            else
                            {
                                // Otherwise the list order is adjusted first and the view inserted
                                // in front of the layout that now holds that position.
                                origLytList.ResetLayoutOrder(layouts[0].header.id, beforeId);
                                form.GetLayoutControl().InsertLayout(nextLayoutId, layouts[0], et);
                            }
                            form.GetLayoutControl().isUndeRedo = false;
                            // The pre-delete list is then copied over the live one, so the final
                            // order and current layout id come from the snapshot.
                            delLytList.CopyTo(origLytList);
                            origLytList.owner = pdata.layoutManager;

                            form.GetLayoutControl().SelectLayout(pdata.GetLayoutList().currentLayoutId);

                            form.GetLayoutControl().RefreshItemTree(pdata.layoutManager.GetCurrentLayout().GetCurrentChildLayout());
                            form.GetLayoutControl().ShowDiscLayoutTree(pdata.layoutManager.GetCurrentLayout());
                            break;
                        #endregion
                        #region Add Single Table

                        // Undoing a table add: each table in the snapshot is deleted by its header
                        // id, and a restored order drops any live table whose id it no longer
                        // lists.
                        case MainUndoOperationEnum.AddSingleTable:
                            foreach (IUndoData data in undoDatas)
                            {
                                Table tbl = data as Table;
                                if (tbl != null)
                                {
                                    pdata.tableManager.DeleteTable(tbl.header.id);
                                }
                                TableManager.TableOrder order = data as TableManager.TableOrder;
                                if (order != null)
                                {
                                    // Walks backwards so RemoveAt does not shift the indexes still
                                    // to be visited.
                                    for (int i = pdata.tableManager.tables.Count - 1; i >= 0; i--)
                                    {
                                        if (!order.tableIds.Contains(pdata.tableManager.tables[i].header.id))
                                        {
                                            pdata.tableManager.tables.RemoveAt(i);
                                        }
                                    }
                                    pdata.tableManager.tableOrder = order;
                                    order.owner = pdata.tableManager;
                                }
                                // A restored image manager replaces the live one; the image
                                // status, the preset image column and the layout image list are
                                // refreshed to match.
                                ImageManager image = data as ImageManager;
                                if (image != null)
                                {
                                    pdata.imageManager.Dispose();
                                    image.owner = pdata;
                                    pdata.imageManager = image;
                                    form.GetMainStatusBar().SetImageStatusBarLabel();
                                    preset.SetImagePresetColumn();
                                    form.GetLayoutControl().RefreshImagePropertyImageList();
                                }
                            }
                            // The table menu and table status are refreshed whatever the snapshot
                            // held.
                            form.GetToolBar().data.RefreshTableMenu();
                            form.GetMainStatusBar().SetTableStatusBarLabel();
                            break;
                        #endregion
                        #region Delete Single Table

                        // Undoing a table delete: the table goes back at the end of the list, and
                        // the layouts and presets the deletion changed are restored over the live
                        // ones.
                        case MainUndoOperationEnum.DeleteSingleTable:
                            foreach (IUndoData data in undoDatas)
                            {
                                Table tbl = data as Table;
                                if (tbl != null)
                                {
                                    pdata.tableManager.tables.Add(tbl);
                                    tbl.owner = pdata.tableManager;
                                }
                                TableManager.TableOrder order = data as TableManager.TableOrder;
                                if (order != null)
                                {
                                    pdata.tableManager.tableOrder = order;
                                    order.owner = pdata.tableManager;
                                }
                                Layout ly = data as Layout;
                                if (ly != null)
                                {
                                    for (int i = 0; i < pdata.layoutManager.layouts.Count; i++)
                                    {
                                        Layout pdLyt = pdata.layoutManager.layouts[i];
                                        if (pdLyt.header.id == ly.header.id)
                                        {
                                            ly.CopyTo(pdLyt);
                                            pdLyt.owner = pdata.layoutManager;
                                            form.GetLayoutControl().isUndeRedo = true;
                                            form.GetLayoutControl().LoadLayout(pdLyt, et);
                                            form.GetLayoutControl().isUndeRedo = false;
                                            // Only a restored current layout sets isChangeLayout,
                                            // which triggers the view refresh after the loop.
                                            if (ly.header.id == pdata.layoutManager.currentLayoutId)
                                            {
                                                isChangeLayout = true;
                                            }
                                        }
                                    }
                                }
                                Preset ps = data as Preset;
                                if (ps != null)
                                {
                                    // The preset snapshot is copied into the live preset with the
                                    // same layoutid, and the live preset keeps its owner.
                                    Preset pdPst = pdata.GetPreset(ps.layoutid);
                                    ps.CopyTo(pdPst, true);
                                    pdPst.owner = pdata.presetManager;
                                    ps.Dispose();
                                    if (ps.layoutid == pdata.layoutManager.currentLayoutId)
                                    {
                                        isChangePreset = true;
                                    }
                                }
                            }
                            // Rebuilds the table list in table-order sequence, so a table appended
                            // at the end moves back into place; for example order [5,2] with
                            // tables [2,5] gives [5,2]. Tables whose id is not in the order are
                            // left out, and ids with no table are skipped.
                            List<Table> tblList = new List<Table>();
                            pdata.tableManager.tableOrder.tableIds.ForEach(new Action<int>(delegate(int n)
                            {
                                foreach (Table tbl in pdata.tableManager.tables)
                                {
                                    if (n == tbl.header.id)
                                    {
                                        tblList.Add(tbl);
                                        break;
                                    }
                                }
                            }));
                            
                            pdata.tableManager.tables = tblList;
                            form.GetToolBar().data.RefreshTableMenu();
                            form.GetMainStatusBar().SetTableStatusBarLabel();
                            // The layout trees, preset and layout view are reloaded only when the
                            // current layout or its preset was replaced.
                            if (isChangeLayout || isChangePreset)
                            {
                                form.GetLayoutControl().RefreshItemTree(pdata.layoutManager.GetCurrentLayout().GetCurrentChildLayout());
                                form.GetLayoutControl().ShowDiscLayoutTree(pdata.layoutManager.GetCurrentLayout());
                                preset.LoadPreset(pdata.GetPreset(pdata.layoutManager.currentLayoutId));
                                form.PresetRefreshCurrentLayoutView(false);
                            }
                            break;
                        #endregion

                        #endregion

                        // General path for every other operation type: installs any restored
                        // managers and settings, then diffs the layout order before and after to
                        // update, delete or add layouts, then applies presets and tables.
                        default:

                            int prevRow;
                            int scrollRow;
                            // The preset grid scroll position is saved before anything is
                            // reloaded, so it can be put back after the preset reload below.
                            preset.presetPartnerGrid.GetScrollPosition(out scrollRow, out prevRow);

                            // A copy of the pre-undo layout list, used as the before side of the
                            // order diff.
                            LayoutList lytList = pdata.GetLayoutList().Copy();
                            LayoutList newlytList = null;
                            TableManager.TableOrder tableOrder = pdata.tableManager.tableOrder.Copy();
                            TableManager.TableOrder newTblOrder = null;
                            // The current layout id before the undo, compared at the end to decide
                            // whether to select another layout.
                            int currentLayoutId = pdata.layoutManager.currentLayoutId;

                            #region Init Datas

                            // First pass: a restored layout list is copied into the live list and
                            // its current id adopted, and fonts are reset, before any other object
                            // is installed.
                            foreach (IUndoData data in undoDatas)
                            {
                                LayoutList list = data as LayoutList;
                                if (list != null)
                                {
                                    LayoutList pdList = pdata.layoutManager.GetLayoutList();
                                    list.CopyTo(pdList);
                                    pdList.owner = pdata.layoutManager;
                                    pdata.layoutManager.currentLayoutId = list.currentLayoutId;

                                    newlytList = pdList;
                                }

                                FontManager font = data as FontManager;
                                if (font != null)
                                {
                                    ResetFontManager(pdata, font);
                                }
                            }

                            // Without a restored list, the after side is a copy of the before
                            // side, so the order diff finds nothing to add or delete.
                            if (newlytList == null)
                            {
                                newlytList = lytList.Copy();
                            }

                            List<Layout> undoLayouts = new List<Layout>();
                            List<Preset> undoPresets = new List<Preset>();
                            List<Table> undoTables = new List<Table>();
                            Boolean isLayoutChanged = false;
                            Boolean isTableChanged = false;

                            // Partner ids of presets already moved to a new layout id, so one
                            // preset is not moved twice during the remap below.
                            List<string> alreadyChangedPartnerID = new List<string>();

                            // Second pass: managers and settings are installed directly, while
                            // tables, layouts and presets are collected to be applied after the
                            // order diff.
                            foreach (IUndoData data in undoDatas)
                            {
                                ImageManager image = data as ImageManager;
                                if (image != null)
                                {
                                    pdata.imageManager.Dispose();
                                    image.owner = pdata;
                                    pdata.imageManager = image;
                                    form.GetMainStatusBar().SetImageStatusBarLabel();
                                    preset.SetImagePresetColumn();
                                    form.GetLayoutControl().RefreshImagePropertyImageList();
                                }
                                PartnerLabelManager label = data as PartnerLabelManager;
                                if (label != null)
                                {
                                    label.owner = pdata;
                                    pdata.labelManager.Dispose();
                                    pdata.labelManager = label;
                                }
                                PrinterLogManager log = data as PrinterLogManager;
                                if (log != null)
                                {
                                    pdata.logManager.Dispose();
                                    pdata.logManager = log;
                                }
                                PrinterMenuManager printMenu = data as PrinterMenuManager;
                                if (printMenu != null)
                                {
                                    pdata.printerMenuManager = printMenu;
                                    printMenu.owner = pdata;
                                }
                                Table tbl = data as Table;
                                if (tbl != null)
                                {
                                    undoTables.Add(tbl);
                                }
                                TableManager.TableOrder order = data as TableManager.TableOrder;
                                if (order != null)
                                {
                                    pdata.tableManager.tableOrder = order;
                                    order.owner = pdata.tableManager;

                                    newTblOrder = order;
                                }
                                Layout lyt = data as Layout;
                                if (lyt != null)
                                {
                                    undoLayouts.Add(lyt);
                                }
                                Preset pst = data as Preset;
                                if (pst != null)
                                {
                                    undoPresets.Add(pst);
                                }
                                // Printer and system settings set isSetLoad, which reloads the
                                // preset cells at the end only when no layout or preset reload
                                // already happens.
                                PrinterSetting set = data as PrinterSetting;
                                if (set != null)
                                {
                                    pdata.setting.Dispose();
                                    pdata.setting = set;
                                    isSetLoad = true;
                                }
                                JSManager js = data as JSManager;
                                if (js != null)
                                {
                                    pdata.jsManager.Dispose();
                                    // The live JS manager, manual and system manager receive the
                                    // result of Copy() on the restored objects rather than the
                                    // restored objects themselves.
                                    pdata.jsManager = js.Copy();
                                }
                                Manual manual = data as Manual;
                                if (manual != null)
                                {
                                    pdata.manual.Dispose();
                                    pdata.manual = manual.Copy();
                                }
                                DataSystemManager sys = data as DataSystemManager;
                                if (sys != null)
                                {
                                    pdata.systemManager.Dispose();
                                    pdata.systemManager = sys.Copy();
                                    isSetLoad = true;
                                }
                                PresetGroupManager mgr = data as PresetGroupManager;
                                if (mgr != null)
                                {
                                    // Compared before the replacement, so isPresetGroupLoad is
                                    // true only when the restored groups differ from the live
                                    // ones.
                                    isPresetGroupLoad = !pdata.presetGroupManager.Equals(mgr);
                                    pdata.presetGroupManager = mgr.Copy();
                                    pdata.presetGroupManager.owner = pdata;
                                }
                                ComNumberRingManager comRingMgr = data as ComNumberRingManager;
                                if (comRingMgr != null)
                                {
                                    pdata.comNumberRingManager = comRingMgr.Copy();
                                    pdata.comNumberRingManager.owner = pdata;
                                }
                                CommData commData = data as CommData;
                                if (commData != null)
                                {
                                    pdata.commData = commData.Copy();
                                }
                            }

                            // Without a restored order, a copy of the pre-undo order keeps the
                            // counts equal, so no table is deleted.
                            if (newTblOrder == null)
                            {
                                newTblOrder = tableOrder.Copy();
                            }
                            #endregion

                            // Remaps ids: a live layout sharing a partnerId with a snapshot layout
                            // but under a different id takes the snapshot's id, and one unmoved
                            // preset on the old id follows it. For example live id 3 and snapshot
                            // id 8 for the same partner turns layout 3 and its preset into 8.
                            foreach (Layout pdLyt in pdata.layoutManager.layouts)
                            {
                                foreach (Layout undoLyt in undoLayouts)
                                {
                                    if (pdLyt.partnerId == undoLyt.partnerId && pdLyt.header.id != undoLyt.header.id)
                                    {
                                        int oldId = pdLyt.header.id;
                                        Preset oldPreset = null;
                                        foreach (Preset pst in pdata.presetManager.presets)
                                        {
                                            if (pst.layoutid == oldId && !alreadyChangedPartnerID.Contains(pst.partnerId))
                                            {
                                                oldPreset = pst;
                                                break;
                                            }
                                        }
                                        pdLyt.header.id = undoLyt.header.id;
                                        if (oldPreset != null)
                                        {
                                            oldPreset.layoutid = pdLyt.header.id;
                                            alreadyChangedPartnerID.Add(oldPreset.partnerId);
                                        }
                                        // A remapped layout that is now current marks both the
                                        // layout and its preset for reloading.
                                        if (pdata.layoutManager.currentLayoutId == pdLyt.header.id)
                                        {
                                            isChangePreset = true;
                                            isLayoutChanged = true;
                                        }
                                        // The before order is replaced by the after order and the
                                        // tab ids reset, so the diff below does not treat the
                                        // remapped layout as deleted and added.
                                        lytList.lytOrder = new List<int>(newlytList.lytOrder);
                                        form.GetLayoutControl().ResetLayoutTabId(newlytList.lytOrder);
                                        break;
                                    }
                                }
                            }

                            // Walks the before order backwards: ids still present receive the
                            // snapshot contents if a snapshot layout has that id, and ids no
                            // longer present are deleted with their view and preset.
                            for (int i = lytList.lytOrder.Count - 1; i >= 0; i--)
                            {
                                int id = lytList.lytOrder[i];
                                if (newlytList.lytOrder.Contains(id))
                                {
                                    foreach (Layout undoLyt in undoLayouts)
                                    {
                                        if (undoLyt.header.id == id)
                                        {
                                            Layout pdLyt = pdata.GetLayout(id);
                                            undoLyt.CopyTo(pdLyt);
                                            pdLyt.owner = pdata.layoutManager;
                                            form.GetLayoutControl().isUndeRedo = true;
                                            form.GetLayoutControl().LoadLayout(pdLyt, et);
                                            form.GetLayoutControl().isUndeRedo = false;
                                            if (undoLyt.header.id == pdata.layoutManager.currentLayoutId)
                                            {
                                                isChangeLayout = true;
                                            }
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // The current layout id is saved and written back after the
                                    // deletion, so after this step the selection holds the id it
                                    // had before.
                                    int selectedId = pdata.layoutManager.currentLayoutId;
                                    lytList.DeleteLayout(id);
                                    form.GetLayoutControl().isUndeRedo = true;
                                    form.GetLayoutControl().DeleteLayoutView(id);
                                    form.GetLayoutControl().isUndeRedo = false;
                                    Preset pdPst = pdata.GetPreset(id);
                                    if (pdPst != null)
                                    {
                                        pdPst.Dispose();
                                    }
                                    pdata.presetManager.DeletePreset(id);
                                    pdata.layoutManager.currentLayoutId = selectedId;
                                }
                            }

                            // Walks the after order backwards and adds snapshot layouts whose ids
                            // were not in the before order; going backwards means the neighbour at
                            // the next position has already been handled when a layout is inserted
                            // in front of it.
                            for (int i = newlytList.lytOrder.Count - 1; i >= 0; i--)
                            {
                                int id = newlytList.lytOrder[i];
                                if (!lytList.lytOrder.Contains(id))
                                {
                                    foreach (Layout undoLyt in undoLayouts)
                                    {
                                        if (undoLyt.header.id == id)
                                        {
                                            pdata.layoutManager.layouts.Add(undoLyt);
                                            undoLyt.owner = pdata.layoutManager;
                                            int selectedId = pdata.layoutManager.currentLayoutId;
                                            form.GetLayoutControl().isUndeRedo = true;
                                            // A new layout in last position is appended; otherwise
                                            // it is inserted before the next id, for example new
                                            // order [1,6,2] over old [1,2] inserts 6 in front of
                                            // 2.
                                            if (i == newlytList.lytOrder.Count - 1)
                                            {
                                                form.GetLayoutControl().LoadLayout(undoLyt, et);
                                            }
                                            else
                                            {
                                                form.GetLayoutControl().InsertLayout(newlytList.lytOrder[i + 1], undoLyt, et);
                                            }
                                            form.GetLayoutControl().isUndeRedo = false;
                                            // Loading or inserting a view may change the
                                            // selection, so the saved current id is restored
                                            // before checking whether the added layout is current.
                                            pdata.layoutManager.currentLayoutId = selectedId;
                                            if (undoLyt.header.id == pdata.layoutManager.currentLayoutId)
                                            {
                                                isChangeLayout = true;
                                            }
                                            break;
                                        }
                                    }
                                }
                            }

                            foreach (Preset undoPst in undoPresets)
                            {
                                // A preset snapshot is copied into the live preset for its layout
                                // and then disposed; with no live preset, the snapshot itself is
                                // added and owned by the preset manager.
                                Preset pdPst = pdata.GetPreset(undoPst.layoutid);
                                if (pdPst != null)
                                {
                                    undoPst.CopyTo(pdPst, true);
                                    pdPst.owner = pdata.presetManager;
                                    undoPst.Dispose();
                                }
                                else
                                {
                                    pdata.presetManager.presets.Add(undoPst);
                                    undoPst.owner = pdata.presetManager;
                                }
                                if (undoPst.layoutid == pdata.layoutManager.currentLayoutId)
                                {
                                    isChangePreset = true;
                                }
                            }

                            // Restored tables replace live ones with the same partnerId at the
                            // same index, and the old ones are disposed; unmatched snapshots are
                            // ignored.
                            if (undoTables.Count > 0)
                            {
                                foreach (Table tbl in undoTables)
                                {
                                    for (int j = 0; j < pdata.tableManager.tables.Count; j++)
                                    {
                                        if (pdata.tableManager.tables[j].partnerId == tbl.partnerId)
                                        {
                                            pdata.tableManager.tables[j].Dispose();
                                            pdata.tableManager.tables[j] = tbl;
                                            tbl.owner = pdata.tableManager;
                                            isTableChanged = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            // Tables are deleted only when the restored order lists fewer ids than
                            // before.
                            if (newTblOrder.tableIds.Count < tableOrder.tableIds.Count)
                            {
                                foreach (int tableId in tableOrder.tableIds)
                                {
                                    if (!newTblOrder.tableIds.Contains(tableId))
                                    {
                                        pdata.tableManager.DeleteTable(tableId);
                                    }
                                }
                            }
                            if (isTableChanged)
                            {
                                form.GetToolBar().data.RefreshTableMenu();
                                form.GetMainStatusBar().SetTableStatusBarLabel();
                            }

                            // Tab order is reset from the live layout list after all adds and
                            // deletes.
                            form.GetLayoutControl().ResetLayoutOrder(pdata.GetLayoutList().lytOrder);
                            // If the current layout id changed, the new one is selected, and its
                            // preset, scroll position and group display are reloaded only when the
                            // change came from an id remap.
                            if (currentLayoutId != pdata.layoutManager.currentLayoutId)
                            {
                                form.GetLayoutControl().SelectLayout(pdata.layoutManager.currentLayoutId);
                                if (isLayoutChanged)
                                {
                                    preset.LoadPreset(pdata.GetPreset(pdata.layoutManager.currentLayoutId));
                                    preset.presetPartnerGrid.SetScrollPosition(scrollRow, prevRow);
                                    preset.SetPresetGroupText();
                                    preset.SetPresetGroupColor();
                                    form.PresetRefreshCurrentLayoutView(false);
                                }
                            }
                            else if (isChangeLayout || isChangePreset)
                            {
                                form.GetLayoutControl().RefreshItemTree(pdata.layoutManager.GetCurrentLayout().GetCurrentChildLayout());
                                form.GetLayoutControl().ShowDiscLayoutTree(pdata.layoutManager.GetCurrentLayout());
                                preset.LoadPreset(pdata.GetPreset(pdata.layoutManager.currentLayoutId));
                                preset.presetPartnerGrid.SetScrollPosition(scrollRow, prevRow);
                                preset.SetPresetGroupText();
                                preset.SetPresetGroupColor();
                                form.PresetRefreshCurrentLayoutView(false);
                            }
                            else if (isSetLoad)
                            {
                                preset.InitAllCell(true, true);
                            }

                            // Preset groups are reloaded only when the restored groups differed
                            // from the live ones.
                            if (isPresetGroupLoad)
                            {
                                preset.LoadPresetGroup();
                            }

                            PartnerTrace.PrintMessageLine(" --- load data end: " + (DateTime.Now - ndt).TotalSeconds.ToString("0.###"), TraceType.Undo, true, false);
                            break;
                    }

                    // After any undo case, the property panel is shown with no child layout and
                    // the ribbon and status bar are refreshed.
                    form.GetLayoutControl().ShowProperty((ChildLayout)null, false);
                    form.ResetRibbonToolBarButton();
                    form.GetMainStatusBar().SetAllStatus();
                }

                // Logs total time from the start of the undo, including both the pop from MainUndo
                // and any data reload.
                PartnerTrace.PrintMessageLine("Undo --- undo end: " + (DateTime.Now - dt).TotalSeconds.ToString("0.###"), TraceType.Undo, true, false);
            }
        }

        #endregion
    }
}
