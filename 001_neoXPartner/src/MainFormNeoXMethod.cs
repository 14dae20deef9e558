/*
 * Replays one recorded step from the shared undo history onto the current partner data and
 * refreshes the main form, and records new steps by gathering live data objects into lists for
 * AddOperation. Redo asks the MainUndo singleton for the next operation type and its data list. It
 * then applies that list in one of five branches: four operation types have their own branch, and
 * every other type goes through a general branch that handles any kind of data object. The
 * recording methods read the current partner data from DataCenter, and some add the font manager
 * only when it differs from the copy the history already holds. Redo and ClearNext end with the
 * same refresh of the property panel, ribbon buttons and status bar.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class MainFormNeoXMethod
    {
        public partial class UndoMethod
        {
            /// <summary>
            /// Returns at once when MainUndo reports nothing to redo. Otherwise it fetches the
            /// operation type and a mixed list of data objects, and sorts that list by runtime type
            /// with `as` casts, so the order of items in the list matters only where a branch makes
            /// two passes. The restored objects are then wired into the current partner data by
            /// setting their owner fields. Affected layout views are reloaded with isUndeRedo set
            /// to true, and UI refreshes are collected in flags so each runs once after the branch
            /// finishes.
            /// </summary>
            public void Redo()
            {
                if (!MainUndo.GetUndo().IsEnableRedo())
                    return;

                // Selection highlights are hidden before any layout view is reloaded or deleted
                // below.
                MainFormNeoX.GetForm().GetLayoutControl().HideAllSelectLayout();

                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                EncodeTransfer et = DataCenter.GetET();
                MainFormNeoX mainForm = MainFormNeoX.GetForm();
                PresetControl presetCtrl = mainForm.GetPresetControl();

                // PrintMessageLine returns the start time, which the closing trace lines use to
                // report elapsed seconds in "0.###" format, e.g. 1.23456 seconds prints as
                // "1.235".
                DateTime dt = PartnerTrace.PrintMessageLine(" Redo --- redo start...", TraceType.Redo);
                MainUndoOperationEnum optType;
                List<IUndoData> datas;
                // Fills optType and datas for the step being redone; datas holds the saved objects
                // themselves, which the branches below either insert directly or copy into live
                // objects and dispose.
                MainUndo.GetUndo().Redo(out optType, out datas, et);
                PartnerTrace.PrintMessageLine(" --- redo type: " + optType.ToString(), TraceType.Redo);
                PartnerTrace.PrintMessageLine(" --- redo data end: " + (DateTime.Now - dt).TotalSeconds.ToString("0.###"), TraceType.Redo);

                DateTime dt1 = PartnerTrace.PrintMessageLine(" --- load data start...", TraceType.Redo);
                bool needRefreshLayoutTree = false;//是否要刷新右邊layout tree
                // These flags and the one above start false; a branch sets one when it changes the
                // matching data, and the refresh for it then runs once after the branch instead of
                // once per data object.
                bool needRefreshPreset = false;
                bool needRefreshPrinterSetting = false;
                bool needRefreshPresetGroup = false;
                switch (optType)
                {
                    // Redo of adding one layout: the saved list carries the layout list, the
                    // layout and preset, the label manager, and possibly tables, a table order and
                    // a font manager. If the saved layout order is longer than the live one, the
                    // layout is inserted again; otherwise the live layout with the same id is
                    // overwritten from the saved one.
                    case MainUndoOperationEnum.AddSingleLayout:
                        LayoutList copoldlyts = pdata.GetLayoutList();
                        // The copy is taken before the second pass can replace the live table
                        // order, so the later count comparison can tell which table ids are new.
                        TableManager.TableOrder oldTableOrder = pdata.tableManager.tableOrder.Copy();//ctrl+z時需要將已存在layouts的表格尺寸順序刪除訊息
                        TableManager.TableOrder newTableOrder = null;
                        Preset newp = null;
                        LayoutList drldlyts = null;
                        List<Layout> dlyts = new List<Layout>();
                        List<Preset> dprests = new List<Preset>();
                        List<Table> dtbls = new List<Table>();

                        //先確認字型是否與操作是相符合
                        foreach (IUndoData udata in datas)
                        {
                            // Fonts are restored in a separate first pass so they are in place
                            // before any layout below is loaded into a view.
                            FontManager uFontManager = udata as FontManager;
                            if (uFontManager != null)
                            {
                                // The saved font manager's fonts are moved into the live font
                                // manager, and the saved one is disposed.
                                ResetFontManager(pdata,uFontManager);
                            }
                        }

                        // The last LayoutList in the list wins. The label manager and table order
                        // replace the live ones right away, while layouts, presets and tables are
                        // only collected here for the steps below.
                        foreach (IUndoData obj in datas)
                        {
                            LayoutList dlist = obj as LayoutList;
                            Layout dlyt = obj as Layout;
                            Preset Pt = obj as Preset;
                            PartnerLabelManager lt = obj as PartnerLabelManager;
                            Table tbl = obj as Table;
                            TableManager.TableOrder tl = obj as TableManager.TableOrder;

                            if (dlist != null)
                                drldlyts = dlist;
                            if (dlyt != null)
                                dlyts.Add(dlyt);
                            if (Pt != null)
                                dprests.Add(Pt);
                            if (lt != null)
                            {
                                // The owner is set before the old label manager is disposed and
                                // the field is swapped.
                                lt.owner = pdata;
                                pdata.labelManager.Dispose();
                                pdata.labelManager = lt;
                            }
                            if (tbl != null)
                                dtbls.Add(tbl);
                            if (tl != null)
                            {
                                pdata.tableManager.tableOrder = tl;
                                tl.owner = pdata.tableManager;
                                newTableOrder = tl;
                            }
                        }

                        // A longer saved order means the redo brings back a layout that the live
                        // list lacks.
                        if (drldlyts.lytOrder.Count > copoldlyts.lytOrder.Count)
                        {
                            //找出新增的layout的位置
                            int insertLayoutIndex = -1;
                            int newIndex = -1;
                            // Finds the first position where the orders differ. E.g. live [3,5,7]
                            // and saved [3,9,5,7] differ at i=1, so newIndex=1 and
                            // insertLayoutIndex=5, the id now sitting where the new layout
                            // belongs. If the new id is only appended at the end, no position
                            // differs, insertLayoutIndex stays -1, and the layout is loaded with
                            // LoadLayout instead.
                            for (int i = 0; i < copoldlyts.lytOrder.Count; i++)
                            {
                                if (drldlyts.lytOrder[i] != copoldlyts.lytOrder[i])
                                {
                                    insertLayoutIndex = copoldlyts.lytOrder[i];
                                    newIndex = i;
                                    break;
                                }
                            }

                            //新增分頁
                            dlyts[0].owner = pdata.layoutManager;
                            // Only the first collected layout and preset are used, so this path
                            // needs at least one of each in the saved data.
                            copoldlyts.AddLayout(dlyts[0]);
                            pdata.presetManager.presets.Add(dprests[0]);
                            dprests[0].owner = pdata.presetManager;

                            // isUndeRedo is raised only around the view call and lowered right
                            // after; every view load or delete in Redo follows this same pattern.
                            mainForm.GetLayoutControl().isUndeRedo = true;
                            if (insertLayoutIndex >= 0)
                            {
                                // The new id is moved to the found position in the list, and the
                                // view inserts it at the layout whose id was found there.
                                copoldlyts.ResetLayoutOrder(dlyts[0].header.id, newIndex);
                                mainForm.GetLayoutControl().InsertLayout(insertLayoutIndex, dlyts[0], et);
                            }
                            else
                            {
                                mainForm.GetLayoutControl().LoadLayout(dlyts[0], et);
                            }
                            mainForm.GetLayoutControl().isUndeRedo = false;

                            // After the view is in place, the saved list state is copied onto the
                            // live list, which is then re-owned by the layout manager.
                            drldlyts.CopyTo(copoldlyts);
                            copoldlyts.owner = pdata.layoutManager;

                            needRefreshLayoutTree = true;
                        }
                        else
                        {
                            // Same or shorter order: finds the live layout whose id matches the
                            // first saved layout. The first saved layout with a different guid is
                            // copied into it and its view reloaded. The live preset for that id is
                            // then overwritten by the first saved preset with a different guid.
                            for (int i = 0; i < copoldlyts.layouts.Count; i++)
                            {
                                Layout layout = copoldlyts.layouts[i];
                                if (layout.header.id == dlyts[0].header.id)
                                {
                                    foreach (Layout lyt in dlyts)
                                    {
                                        // A saved layout whose guid equals the live one's is
                                        // skipped, so a layout is never copied onto an object with
                                        // the same guid.
                                        if (lyt.guid != layout.guid)
                                        {
                                            lyt.CopyTo(layout);
                                            layout.owner = pdata.layoutManager;
                                            mainForm.GetLayoutControl().isUndeRedo = true;
                                            mainForm.GetLayoutControl().LoadLayout(layout, et);
                                            mainForm.GetLayoutControl().isUndeRedo = false;
                                            mainForm.ResetMainUIViewStyle(layout.header.id);
                                            break;
                                        }
                                    }
                                    Preset curPreset = pdata.GetPreset(layout.header.id);
                                    if (curPreset != null)
                                    {
                                        foreach (Preset pst in dprests)
                                        {
                                            if (pst.guid != curPreset.guid)
                                            {
                                                pst.CopyTo(curPreset, true);
                                                curPreset.owner = pdata.presetManager;
                                                newp = curPreset;
                                                break;
                                            }
                                        }
                                    }
                                    break;
                                }
                            }

                            // In this path the saved layouts and presets were copied into live
                            // objects rather than inserted, so the snapshots are disposed.
                            dlyts.ForEach(lyt =>
                            {
                                if (lyt != null)
                                    lyt.Dispose();
                            });
                            dprests.ForEach(pst =>
                            {
                                if (pst != null)
                                    pst.Dispose();
                            });
                        }

                        //設定表格操作順序
                        if (newTableOrder == null)
                            newTableOrder = oldTableOrder.Copy();

                        // Set when a saved table replaced a live one, which triggers the table
                        // menu and status bar refresh below.
                        bool contianmas = false;
                        if (dtbls.Count > 0)
                        {
                            foreach (Table tbl in dtbls)
                            {
                                // Tables are matched by partnerId; the live table is disposed and
                                // its slot is given the saved one, keeping its position in the
                                // list.
                                for (int i = 0; i < pdata.tableManager.tables.Count; i++)
                                {
                                    if (pdata.tableManager.tables[i].partnerId == tbl.partnerId)
                                    {
                                        pdata.tableManager.tables[i].Dispose();
                                        pdata.tableManager.tables[i] = tbl;
                                        tbl.owner = pdata.tableManager;
                                        contianmas = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // A longer table order means tables were added. E.g. old ids [1,2] and new
                        // ids [1,2,4]: id 4 is missing from the old order, so the saved table with
                        // header.id 4 is appended.
                        if (newTableOrder.tableIds.Count > oldTableOrder.tableIds.Count)
                        {
                            foreach (int id in newTableOrder.tableIds)
                            {
                                if (!oldTableOrder.tableIds.Contains(id))
                                {
                                    foreach (Table tbl in dtbls)
                                    {
                                        if (tbl.header.id == id)
                                        {
                                            pdata.tableManager.tables.Add(tbl);
                                            tbl.owner = pdata.tableManager;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        if (contianmas)
                        {
                            mainForm.GetToolBar().data.RefreshTableMenu();
                            mainForm.GetMainStatusBar().SetTableStatusBarLabel();
                        }

                        // Reselects the current layout only when a layout was inserted; the item
                        // tree and disc tree are refreshed in both paths.
                        if (needRefreshLayoutTree)
                            mainForm.GetLayoutControl().SelectLayout(pdata.GetLayoutList().currentLayoutId, -1);
                        // newp is set only when a live preset was overwritten in the same-count
                        // path.
                        if (newp != null)
                            presetCtrl.LoadPreset(newp);
                        mainForm.GetLayoutControl().RefreshItemTree(pdata.layoutManager.GetCurrentLayout().GetCurrentChildLayout());
                        mainForm.GetLayoutControl().ShowDiscLayoutTree(pdata.layoutManager.GetCurrentLayout());
                        break;
                    // Redo of deleting one layout: the layout to remove is named by the id of the
                    // first saved layout, and the saved layout list gives the order and state
                    // afterwards.
                    case MainUndoOperationEnum.DeleteSingleLayout:
                        LayoutList oldlyts = pdata.GetLayoutList();
                        LayoutList newlyts = null;
                        List<Layout> dlyts1 = new List<Layout>();
                        List<Preset> dprests1 = new List<Preset>();

                        // As in the add branch, fonts are restored before any layout or view work.
                        foreach (IUndoData udata in datas)
                        {
                            FontManager uFontManager = udata as FontManager;
                            if (uFontManager != null)
                            {
                                ResetFontManager(pdata, uFontManager);
                            }
                        }

                        foreach (IUndoData obj in datas)
                        {
                            LayoutList dlist = obj as LayoutList;
                            Layout dlyt = obj as Layout;
                            Preset Pt = obj as Preset;
                            if (dlist != null)
                                newlyts = dlist;
                            if (dlyt != null)
                                dlyts1.Add(dlyt);
                            if (Pt != null)
                                dprests1.Add(Pt);
                        }

                        // The live layout and its preset are looked up before deletion so they can
                        // still be disposed after the view is gone; this needs the layout to still
                        // exist.
                        Layout curlayout = pdata.GetLayout(dlyts1[0].header.id);
                        Preset newp1 = pdata.GetPreset(curlayout.header.id);
                        // The layout, its preset and its view are removed in that order, then the
                        // saved list is copied over the live one and the current layout is
                        // reselected.
                        oldlyts.DeleteLayout(dlyts1[0].header.id);
                        pdata.presetManager.DeletePreset(dlyts1[0].header.id);
                        mainForm.GetLayoutControl().DeleteLayoutView(dlyts1[0].header.id, -1);
                        newlyts.CopyTo(oldlyts);
                        oldlyts.owner = pdata.layoutManager;
                        mainForm.GetLayoutControl().SelectLayout(pdata.GetLayoutList().currentLayoutId, -1);

                        // Disposal waits until the view and list no longer refer to these objects;
                        // the saved snapshots are not reused either, so they are disposed too.
                        curlayout.Dispose();
                        newp1.Dispose();
                        dlyts1.ForEach(lyt => lyt.Dispose());
                        dprests1.ForEach(pst => pst.Dispose());
                        mainForm.GetLayoutControl().RefreshItemTree(pdata.layoutManager.GetCurrentLayout().GetCurrentChildLayout());
                        mainForm.GetLayoutControl().ShowDiscLayoutTree(pdata.layoutManager.GetCurrentLayout());
                        break;
                    // Redo of adding a table: saved tables are appended, a saved table order
                    // replaces the live one, and a saved image manager replaces the live one.
                    case MainUndoOperationEnum.AddSingleTable:
                        foreach (IUndoData obj in datas)
                        {
                            Table tbl = obj as Table;
                            TableManager.TableOrder tl = obj as TableManager.TableOrder;
                            if (tbl != null)
                            {
                                pdata.tableManager.tables.Add(tbl);
                                tbl.owner = pdata.tableManager;
                            }

                            if (tl != null)
                            {
                                pdata.tableManager.tableOrder = tl;
                                tl.owner = pdata.tableManager;
                            }


                            // Replacing the image manager also refreshes the image status label,
                            // the image column in the preset grid and the image list in the
                            // property panel, because all three show images.
                            ImageManager img = obj as ImageManager;
                            if (img != null)
                            {
                                pdata.imageManager.Dispose();
                                img.owner = pdata;
                                pdata.imageManager = img;

                                mainForm.GetMainStatusBar().SetImageStatusBarLabel();

                                presetCtrl.SetImagePresetColumn();

                                mainForm.GetLayoutControl().RefreshImagePropertyImageList();
                            }
                        }

                        // Table menu and status bar are refreshed every time in this branch, even
                        // if only the image manager changed.
                        mainForm.GetToolBar().data.RefreshTableMenu();
                        mainForm.GetMainStatusBar().SetTableStatusBarLabel();
                        break;
                    // Redo of deleting a table: each saved table is deleted from the live manager
                    // by header id. The saved order replaces the live one, and saved layouts and
                    // presets overwrite the live ones that referred to the table.
                    case MainUndoOperationEnum.DeleteSingleTable:
                        foreach (IUndoData obj in datas)
                        {
                            Table tbl = obj as Table;
                            TableManager.TableOrder tl = obj as TableManager.TableOrder;
                            Layout layout = obj as Layout;
                            Preset pst = obj as Preset;
                            if (tbl != null)
                            {
                                pdata.tableManager.DeleteTable(tbl.header.id);

                            }

                            if (tl != null)
                            {
                                pdata.tableManager.tableOrder = tl;
                                tl.owner = pdata.tableManager;
                            }

                            // Layouts are matched by header id. Every match is copied into and
                            // reloaded, and the tree refresh is needed only when the current
                            // layout was one of them.
                            if (layout != null)
                            {
                                for (int i = 0; i < pdata.layoutManager.layouts.Count; i++)
                                {
                                    Layout lyt1 = pdata.layoutManager.layouts[i];
                                    if (lyt1.header.id == layout.header.id)
                                    {
                                        layout.CopyTo(lyt1);
                                        lyt1.owner = pdata.layoutManager;
                                        mainForm.GetLayoutControl().isUndeRedo = true;
                                        mainForm.GetLayoutControl().LoadLayout(lyt1, et);
                                        mainForm.GetLayoutControl().isUndeRedo = false;
                                        if (layout.header.id == pdata.layoutManager.currentLayoutId)
                                            needRefreshLayoutTree = true;
                                    }
                                }
                            }

                            // The saved preset is copied into the live preset for the same layout
                            // id and then disposed; a preset refresh is needed only when that
                            // layout is current.
                            if (pst != null)
                            {
                                Preset prst = pdata.GetPreset(pst.layoutid);
                                pst.CopyTo(prst,true);
                                prst.owner = pdata.presetManager;
                                pst.Dispose();
                                if (pst.layoutid == pdata.layoutManager.currentLayoutId)
                                    needRefreshPreset = true;
                            }
                        }

                        mainForm.GetToolBar().data.RefreshTableMenu();
                        mainForm.GetMainStatusBar().SetTableStatusBarLabel();
                        // When the current layout or its preset changed, both trees, the preset
                        // grid and the layout view are rebuilt from the live data.
                        if (needRefreshLayoutTree || needRefreshPreset)
                        {
                            mainForm.GetLayoutControl().RefreshItemTree(pdata.layoutManager.GetCurrentLayout().GetCurrentChildLayout());
                            mainForm.GetLayoutControl().ShowDiscLayoutTree(pdata.layoutManager.GetCurrentLayout());
                            presetCtrl.LoadPreset(pdata.GetPreset(pdata.layoutManager.currentLayoutId));
                            mainForm.PresetRefreshCurrentLayoutView(false);
                        }
                        break;

                    // General branch for every other operation type. First the layout list and
                    // fonts are restored, then every other kind of manager. Next, live layouts are
                    // given the ids of saved layouts for the same partner, layouts missing from
                    // the restored order are deleted, and saved layouts are copied in or added.
                    // Presets and tables follow, and finally the UI.
                    default:
                        // The current layout id and grid scroll position are taken before anything
                        // changes, so the end of the branch can tell whether the current layout
                        // moved and can restore the scroll.
                        int oldCurrentLyt = pdata.layoutManager.currentLayoutId;
                        int oldVisibleRowIndex, oldVisibleColumeIndex;
                        // The out arguments come back column first, then row, and are passed back
                        // to SetScrollPosition in the same order.
                        presetCtrl.presetPartnerGrid.GetScrollPosition(out oldVisibleColumeIndex, out oldVisibleRowIndex);
                        // A copy of the live list taken before restoring, used below as the
                        // "before" order when deciding which layouts to delete, copy into or add.
                        LayoutList oldLayoutList = pdata.GetLayoutList().Copy();
                        LayoutList newLayoutList = null;
                        TableManager.TableOrder oldTableOrder1 = pdata.tableManager.tableOrder.Copy();//ctrl+z時需要將已存在layouts的表格尺寸順序刪除訊息
                        TableManager.TableOrder newTableOrder1 = null;
                        List<Layout> dlyts2 = new List<Layout>();
                        List<Preset> dprests2 = new List<Preset>();
                        List<Table> dtbls2 = new List<Table>();

                        // The first pass handles only the layout list and fonts, so the restored
                        // order and current layout id are in place before the second pass deals
                        // with layouts.
                        foreach(IUndoData obj in datas)
                        {
                            LayoutList dlist = obj as LayoutList;
                            if (dlist != null)
                            {
                                LayoutList lytlist = pdata.layoutManager.GetLayoutList();
                                dlist.CopyTo(lytlist);
                                lytlist.owner = pdata.layoutManager;
                                // The current layout id is written to the layout manager directly
                                // as well, taking the value from the saved list.
                                pdata.layoutManager.currentLayoutId = dlist.currentLayoutId;
                                newLayoutList = lytlist;
                            }

                            FontManager uFontManager = obj as FontManager;
                            if (uFontManager != null)
                            {
                                ResetFontManager(pdata,uFontManager);
                            }
                        }

                        // Without a saved list, the "after" order is a copy of the "before" order,
                        // so the steps below find nothing to delete or add.
                        if (newLayoutList == null)
                            newLayoutList = oldLayoutList.Copy();

                        // The second pass replaces whole managers one by one and collects layouts,
                        // presets and tables for the merge steps that follow.
                        foreach (IUndoData obj in datas)
                        {
                            Layout dlyt = obj as Layout;
                            Preset Pt = obj as Preset;
                            PartnerLabelManager lt = obj as PartnerLabelManager;
                            PrinterLogManager lg = obj as PrinterLogManager;
                            PrinterMenuManager mg = obj as PrinterMenuManager;
                            Table tbl = obj as Table;
                            TableManager.TableOrder tl = obj as TableManager.TableOrder;
                            ImageManager img = obj as ImageManager;

                            if (dlyt != null)
                                dlyts2.Add(dlyt);
                            if (Pt != null)
                                dprests2.Add(Pt);
                            if (lt != null)
                            {
                                lt.owner = pdata;
                                pdata.labelManager.Dispose();
                                pdata.labelManager = lt;
                            }
                            if (lg != null)
                            {
                                pdata.logManager.Dispose();
                                pdata.logManager = lg;
                            }
                            if (mg != null)
                            {
                                pdata.printerMenuManager = mg;
                                mg.owner = pdata;
                            }
                            if (img != null)
                            {
                                pdata.imageManager.Dispose();
                                img.owner = pdata;
                                pdata.imageManager = img;

                                mainForm.GetMainStatusBar().SetImageStatusBarLabel();

                                presetCtrl.SetImagePresetColumn();

                                mainForm.GetLayoutControl().RefreshImagePropertyImageList();
                            }
                            if (tbl != null)
                                dtbls2.Add(tbl);
                            if (tl != null)
                            {
                                pdata.tableManager.tableOrder = tl;
                                tl.owner = pdata.tableManager;
                                newTableOrder1 = tl;
                            }

                            PrinterSetting setting = obj as PrinterSetting;
                            if (setting != null)
                            {
                                pdata.setting.Dispose();
                                pdata.setting = setting;
                                needRefreshPrinterSetting = true;
                            }

                            // For the script manager, manual, system manager, preset groups,
                            // number ring and comm data, the live field receives the result of
                            // Copy() rather than the saved object itself.
                            JSManager jsManager = obj as JSManager;
                            if (jsManager != null)
                            {
                                pdata.jsManager.Dispose();
                                pdata.jsManager = jsManager.Copy();
                            }

                            Manual manual = obj as Manual;
                            if (manual != null)
                            {
                                pdata.manual.Dispose();
                                pdata.manual = manual.Copy();
                            }

                            DataSystemManager systemSetting = obj as DataSystemManager;
                            if (systemSetting != null)
                            {
                                pdata.systemManager.Dispose();
                                pdata.systemManager = systemSetting.Copy();
                                // A system manager change sets the same flag as a printer setting
                                // change, so both lead to InitAllCell when nothing larger is
                                // refreshed.
                                needRefreshPrinterSetting = true;
                            }

                            PresetGroupManager peGroup = obj as PresetGroupManager;
                            if (peGroup != null)
                            {
                                // The preset group list is reloaded at the end only when Equals
                                // reports that the live groups differ from the saved ones.
                                needRefreshPresetGroup = pdata.presetGroupManager.Equals(peGroup) == false;
                                pdata.presetGroupManager = peGroup.Copy();
                                pdata.presetGroupManager.owner = pdata;
                            }

                            ComNumberRingManager comNumberRing = obj as ComNumberRingManager;
                            if(comNumberRing != null)
                            {
                                pdata.comNumberRingManager = comNumberRing.Copy();
                                pdata.comNumberRingManager.owner = pdata;
                            }

                            CommData comData = obj as CommData;
                            if (comData != null)
                            {
                                pdata.commData = comData.Copy();
                            }
                        }

                        if (newTableOrder1 == null)
                            newTableOrder1 = oldTableOrder1.Copy();

                        // Renumbers live layouts: one with the same partnerId as a saved layout
                        // but a different id takes the saved id, and its preset follows.
                        // modifyPrtIds stops one preset from moving twice. E.g. live A id 2 goes
                        // to 3 and moves A's preset from layoutid 2 to 3; if live B id 3 then goes
                        // to 4, the search for layoutid 3 skips A's preset because its partnerId
                        // is already listed.
                        bool isSameLayoutId = false;
                        List<string> modifyPrtIds = new List<string>();
                        foreach (Layout oldlyt in pdata.layoutManager.layouts)
                        {
                            foreach (Layout newlyt in dlyts2)
                            {
                                if (oldlyt.partnerId == newlyt.partnerId && oldlyt.header.id != newlyt.header.id)
                                {
                                    int oldLayoutId = oldlyt.header.id;
                                    //需要修正成新預存組合的位子
                                    Preset oldPreset = null;
                                    foreach (Preset pst in pdata.presetManager.presets)
                                    {
                                        if (pst.layoutid != oldLayoutId || modifyPrtIds.Contains(pst.partnerId))
                                            continue;
                                        oldPreset = pst;
                                        break;
                                    }
                                    oldlyt.header.id = newlyt.header.id;
                                    if (oldPreset != null)
                                    {
                                        oldPreset.layoutid = oldlyt.header.id;
                                        modifyPrtIds.Add(oldPreset.partnerId);
                                    }
                                    // When the renamed layout is the current one, the preset must
                                    // be reloaded at the end, and isSameLayoutId marks that this
                                    // happened.
                                    if (pdata.layoutManager.currentLayoutId == oldlyt.header.id)
                                    {
                                        needRefreshPreset = true;
                                        isSameLayoutId = true;
                                    }
                                    // After a renumber, the "before" order is set to the restored
                                    // order and the tabs take the new ids, so the deletion pass
                                    // below finds every id present and deletes nothing.
                                    oldLayoutList.lytOrder = new List<int>(newLayoutList.lytOrder);
                                    mainForm.GetLayoutControl().ResetLayoutTabId(newLayoutList.lytOrder);
                                    break;
                                }
                            }
                        }

                        // The current id is kept and written back after the deletions, so deleting
                        // views does not leave a different layout current.
                        int oldLayoutId1 = pdata.layoutManager.currentLayoutId;
                        //刪除掉無關的layout
                        for (int i = oldLayoutList.lytOrder.Count - 1; i >= 0; i--)
                        {
                            // Walks from the end and deletes the layout, preset and view of every
                            // id absent from the restored order; going backwards keeps the
                            // remaining indices valid if DeleteLayout shortens the list.
                            int layoutID = oldLayoutList.lytOrder[i];
                            if (!newLayoutList.lytOrder.Contains(layoutID))
                            {
                                oldLayoutList.DeleteLayout(layoutID);
                                pdata.presetManager.DeletePreset(layoutID);
                                mainForm.GetLayoutControl().isUndeRedo = true;
                                mainForm.GetLayoutControl().DeleteLayoutView(layoutID, -1);
                                mainForm.GetLayoutControl().isUndeRedo = false;
                            }
                        }
                        pdata.layoutManager.currentLayoutId = oldLayoutId1;

                        // Walks the restored order from the end and takes the saved layout with
                        // each id. Ids already present are copied into the live layout; new ones
                        // are added and inserted before the next id in the order. E.g. order
                        // [2,5,8] with 5 new gives nextLayoutIndex 8 and InsertLayout(8, ...).
                        // Going backwards means a new follower has already been added before it
                        // serves as an insert point.
                        for (int i = newLayoutList.lytOrder.Count - 1; i >= 0; i--)
                        {
                            int oldLayoutid = newLayoutList.lytOrder[i];
                            Layout targetLayout = null;
                            Layout tempLayout = null;
                            int nextLayoutIndex = -1;
                            //取得準備搬移的layout
                            foreach (Layout dlyt in dlyts2)
                            {
                                if (dlyt.header.id == oldLayoutid)
                                {
                                    tempLayout = dlyt;
                                    break;
                                }
                            }

                            // Ids with no saved layout are left as they are.
                            if (tempLayout == null)
                                continue;
                            if (oldLayoutList.lytOrder.Contains(oldLayoutid))
                            {
                                //表示已存在 => copy
                                Layout oldLayout = pdata.GetLayout(oldLayoutid);
                                if (oldLayout != null)
                                {
                                    tempLayout.CopyTo(oldLayout);
                                    targetLayout = oldLayout;
                                }
                            }
                            else
                            {
                                //沒有則直接加入
                                pdata.layoutManager.layouts.Add(tempLayout);
                                targetLayout = tempLayout;
                                // The last id in the order has no follower, so nextLayoutIndex
                                // stays -1 and the layout is loaded with LoadLayout.
                                if (i < newLayoutList.lytOrder.Count - 1)
                                {
                                    nextLayoutIndex = newLayoutList.lytOrder[i + 1];
                                }
                            }
                            if (targetLayout != null)
                            {
                                targetLayout.owner = pdata.layoutManager;
                                // The current id is written back after the view call so that
                                // loading a view does not change which layout is current.
                                int chkCurrentLyt = pdata.layoutManager.currentLayoutId;
                                mainForm.GetLayoutControl().isUndeRedo = true;
                                // A follower id of 0 or less also takes the LoadLayout path.
                                if (nextLayoutIndex <= 0)
                                {
                                    mainForm.GetLayoutControl().LoadLayout(targetLayout, et);
                                }
                                else
                                {
                                    mainForm.GetLayoutControl().InsertLayout(nextLayoutIndex, targetLayout, et);
                                }
                                mainForm.GetLayoutControl().isUndeRedo = false;
                                pdata.layoutManager.currentLayoutId = chkCurrentLyt;

                                if (targetLayout.header.id == pdata.layoutManager.currentLayoutId)
                                    needRefreshLayoutTree = true;
                            }
                        }

                        // Saved presets are applied only for layouts in the restored order: copied
                        // into an existing preset and disposed, or added as new when that layout
                        // has none.
                        foreach (Preset pst in dprests2)
                        {
                            if (newLayoutList.lytOrder.Contains(pst.layoutid))
                            {
                                Preset oldPreset = pdata.GetPreset(pst.layoutid);
                                if (oldPreset != null)
                                {
                                    if (oldPreset.layoutid == pdata.layoutManager.currentLayoutId)
                                        needRefreshPreset = true;
                                    pst.CopyTo(oldPreset, true);
                                    oldPreset.owner = pdata.presetManager;
                                    pst.Dispose();
                                }
                                else
                                {
                                    pdata.presetManager.presets.Add(pst);
                                    pst.owner = pdata.presetManager;
                                }
                            }
                        }
                        // Tables are merged as in the add-layout branch: they are replaced by
                        // partnerId, and new ids from a longer table order are appended.
                        bool contianmas1 = false;
                        if (dtbls2.Count > 0)
                        {
                            foreach (Table tbl in dtbls2)
                            {
                                for (int i = 0; i < pdata.tableManager.tables.Count; i++)
                                {
                                    if (pdata.tableManager.tables[i].partnerId == tbl.partnerId)
                                    {
                                        pdata.tableManager.tables[i].Dispose();
                                        pdata.tableManager.tables[i] = tbl;
                                        tbl.owner = pdata.tableManager;
                                        contianmas1 = true;
                                        break;
                                    }
                                }
                            }
                        }

                        if (newTableOrder1.tableIds.Count > oldTableOrder1.tableIds.Count)
                        {
                            foreach (int id in newTableOrder1.tableIds)
                            {
                                if (!oldTableOrder1.tableIds.Contains(id))
                                {
                                    foreach (Table tbl in dtbls2)
                                    {
                                        if (tbl.header.id == id)
                                        {
                                            pdata.tableManager.tables.Add(tbl);
                                            tbl.owner = pdata.tableManager;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        if (contianmas1)
                        {
                            mainForm.GetToolBar().data.RefreshTableMenu();
                            mainForm.GetMainStatusBar().SetTableStatusBarLabel();
                        }

                        // Tab order is set from the live list, which by now holds the restored
                        // order.
                        mainForm.GetLayoutControl().ResetLayoutOrder(pdata.GetLayoutList().lytOrder);

                        // If the restored list changed the current layout, it is selected. The
                        // preset, scroll and group display are reloaded here only when a renumber
                        // hit the current layout.
                        if (oldCurrentLyt != pdata.layoutManager.currentLayoutId)
                        {
                            mainForm.GetLayoutControl().SelectLayout(pdata.layoutManager.currentLayoutId, -1);

                            if (isSameLayoutId)
                            {
                                presetCtrl.LoadPreset(pdata.GetPreset(pdata.layoutManager.currentLayoutId));
                                presetCtrl.presetPartnerGrid.SetScrollPosition(oldVisibleColumeIndex, oldVisibleRowIndex);

                                presetCtrl.SetPresetGroupText();
                                presetCtrl.SetPresetGroupColor();
                                mainForm.PresetRefreshCurrentLayoutView(false);
                            }
                        }
                        else
                        {
                            // If the current layout stayed the same, a full tree and preset reload
                            // runs when layouts or presets changed; otherwise a printer or system
                            // setting change rebuilds only the grid cells.
                            if (needRefreshLayoutTree || needRefreshPreset)
                            {
                                mainForm.GetLayoutControl().RefreshItemTree(pdata.layoutManager.GetCurrentLayout().GetCurrentChildLayout());
                                mainForm.GetLayoutControl().ShowDiscLayoutTree(pdata.layoutManager.GetCurrentLayout());
                                presetCtrl.LoadPreset(pdata.GetPreset(pdata.layoutManager.currentLayoutId));
                                presetCtrl.presetPartnerGrid.SetScrollPosition(oldVisibleColumeIndex, oldVisibleRowIndex);

                                presetCtrl.SetPresetGroupText();
                                presetCtrl.SetPresetGroupColor();
                                mainForm.PresetRefreshCurrentLayoutView(false);
                            }
                            else if (needRefreshPrinterSetting)
                            {
                                presetCtrl.InitAllCell(true, true);
                            }
                        }

                        // Preset groups are reloaded in any case where the restored groups differ
                        // from the live ones, whichever refresh ran above.
                        if(needRefreshPresetGroup)
                        {
                            presetCtrl.LoadPresetGroup();
                        }
                        break;
                }
                // Common tail for every branch: clears the property panel and refreshes ribbon
                // buttons and status bar to match the restored data.
                mainForm.GetLayoutControl().ShowProperty(null, false);
                mainForm.ResetRibbonToolBarButton();
                mainForm.GetMainStatusBar().SetAllStatus();

                PartnerTrace.PrintMessageLine(" --- load data end: " + (DateTime.Now - dt1).TotalSeconds.ToString("0.###"), TraceType.Redo);
                PartnerTrace.PrintMessageLine("Redo --- redo end: " + (DateTime.Now - dt).TotalSeconds.ToString("0.###"), TraceType.Redo);
            }

            /// <summary>
            /// Records the given list as one ModifyAllPreset step; the caller chooses which presets
            /// go in.
            /// </summary>
            public void ModifyAllPreset(List<IUndoData> datas)
            {
                AddOperation(MainUndoOperationEnum.ModifyAllPreset, datas);
            }

            /// <summary>
            /// Records the given list as one ImportLayouts step, which Redo handles in its general
            /// branch.
            /// </summary>
            public void ImportLayouts(List<IUndoData> datas)
            {
                AddOperation(MainUndoOperationEnum.ImportLayouts, datas);
            }

            /// <summary>
            /// Drops the steps after the current position in the history, then runs the same UI
            /// refresh as the end of Redo so the ribbon buttons reflect the shorter history.
            /// </summary>
            public void ClearNext()
            {
                MainUndo.GetUndo().ClearNextOperation();
                MainFormNeoX mainForm = MainFormNeoX.GetForm();
                mainForm.GetLayoutControl().ShowProperty(null, false);
                mainForm.ResetRibbonToolBarButton();
                mainForm.GetMainStatusBar().SetAllStatus();
            }

            /// <summary>
            /// Records comm data together with every layout and every table of the current partner
            /// data, so redoing this step restores all of them in the general branch.
            /// </summary>
            public void ModifyFTPSetting()
            {
                PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
                List<IUndoData> list = new List<IUndoData>();
                list.Add(data.commData);
                list.AddRange(data.layoutManager.layouts);
                list.AddRange(data.tableManager.tables);
                AddOperation(MainUndoOperationEnum.ModifyFTPSetting, list);
            }

            /// <summary>
            /// The number ring manager goes first, followed by any extra objects the caller passes.
            /// </summary>
            public void ModifyCommNumberRing(params IUndoData[] addtionDatas)
            {
                PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
                List<IUndoData> list = new List<IUndoData>();
                list.Add(data.comNumberRingManager);
                list.AddRange(addtionDatas);
                AddOperation(MainUndoOperationEnum.ModifyCommNumberRing, list);
            }

            /// <summary>
            /// Keeps the live FontManager instance and swaps only its contents: user and custom
            /// fonts are unloaded, then the saved manager's custom and user fonts are appended.
            /// Other references to pdata.fontManager stay valid, and the saved manager is disposed
            /// once its fonts are taken.
            /// </summary>
            private void ResetFontManager(PartnerData pdata, FontManager fmng)
            {
                FontManager oldFontManager = pdata.fontManager;
                oldFontManager.UnloadAllUserAndCustomFont(true);
                oldFontManager.AppendCustomFont(fmng.customFontManager);
                oldFontManager.AppendUserFont(fmng.userFontManager);
                fmng.Dispose();
            }

            /// <summary>
            /// The system manager goes first, then any extra objects; Redo sets the printer setting
            /// refresh flag when it restores this manager.
            /// </summary>
            public void ModifyDataSystem(params IUndoData[] addtionDatas)
            {
                PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
                List<IUndoData> list = new List<IUndoData>(new IUndoData[] { data.systemManager });
                list.AddRange(addtionDatas);
                AddOperation(MainUndoOperationEnum.ModifyDataSystem, list);
            }

            /// <summary>
            /// Records only the image manager, as a ModifyImage step.
            /// </summary>
            public void ModifyImageManager()
            {
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                AddOperation(MainUndoOperationEnum.ModifyImage, new IUndoData[] { pdata.imageManager });
            }

            /// <summary>
            /// The printer setting goes first, then any extra objects; restoring it in Redo leads
            /// to a grid cell rebuild.
            /// </summary>
            public void ModifySetting(params IUndoData[] addtionDatas)
            {
                PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
                List<IUndoData> list = new List<IUndoData>(new IUndoData[] { data.setting });
                list.AddRange(addtionDatas);
                AddOperation(MainUndoOperationEnum.ModifySetting, list);
            }

            /// <summary>
            /// Records only the comm data, as a ModifyCommData step.
            /// </summary>
            public void ModifyCommData()
            {
                PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
                AddOperation(MainUndoOperationEnum.ModifyCommData, new IUndoData[] { data.commData });
            }

            /// <summary>
            /// Records the current layout after any extra objects, and adds the font manager when
            /// it differs from the history's copy. The start and end are traced with elapsed
            /// seconds.
            /// </summary>
            public void ModifyCurrentLayout(params IUndoData[] addtionDatas)
            {
                DateTime dt = PartnerTrace.PrintMessageLine(MainUndoOperationEnum.ModifyLayout.ToString() + " --- undo write start...",
                                                      TraceType.AddOpertation);
                PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = data.layoutManager.GetCurrentLayout();

                List<IUndoData> list = new List<IUndoData>(addtionDatas);
                list.Add(layout);
                MakeUndoFonts(list);
                AddOperation(MainUndoOperationEnum.ModifyLayout, list);

                PartnerTrace.PrintMessageLine(MainUndoOperationEnum.ModifyLayout.ToString() + " --- undo write end: " + (DateTime.Now - dt).TotalSeconds.ToString("0.###"),
                                            TraceType.AddOpertation);
            }

            /// <summary>
            /// Records the preset belonging to the current layout's id after any extra objects;
            /// unlike ModifyCurrentLayout it does not check fonts.
            /// </summary>
            public void ModifyCurrentPreset(params IUndoData[] addtionDatas)
            {
                DateTime dt = PartnerTrace.PrintMessageLine(MainUndoOperationEnum.ModifyPreset.ToString() + " --- undo write start...",
                                                      TraceType.AddOpertation);
                PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = data.layoutManager.GetCurrentLayout();
                Preset Pt = data.GetPreset(layout.header.id);
                List<IUndoData> list = new List<IUndoData>(addtionDatas);
                list.Add(Pt);
                AddOperation(MainUndoOperationEnum.ModifyPreset, list);

                PartnerTrace.PrintMessageLine(MainUndoOperationEnum.ModifyPreset.ToString() + " --- undo write end: " + (DateTime.Now - dt).TotalSeconds.ToString("0.###"),
                                            TraceType.AddOpertation);
            }

            /// <summary>
            /// Records the given objects as a ModifyLog step; Redo's general branch swaps in a
            /// PrinterLogManager found among them.
            /// </summary>
            public void ModifyPrintLogManager(params IUndoData[] datas)
            {
                AddOperation(MainUndoOperationEnum.ModifyLog, datas);
            }

            /// <summary>
            /// Records the given objects as a ModifyLabels step; a PartnerLabelManager among them
            /// replaces the live one on redo.
            /// </summary>
            public void ModifyLabelManager(params IUndoData[] datas)
            {
                AddOperation(MainUndoOperationEnum.ModifyLabels, datas);
            }

            /// <summary>
            /// Records the given objects as a ModifyMenu step; a PrinterMenuManager among them
            /// replaces the live one on redo.
            /// </summary>
            public void ModifyMenuManager(params IUndoData[] datas)
            {
                AddOperation(MainUndoOperationEnum.ModifyMenu, datas);
            }

            /// <summary>
            /// Adds the label manager and layout list to the caller's objects, plus fonts when
            /// changed; these are the items Redo's AddSingleLayout branch looks for.
            /// </summary>
            public void AddSingleLayout(params IUndoData[] datas)
            {
                List<IUndoData> ls = new List<IUndoData>(datas);
                ls.Add(DataCenter.GetData().GetCurrentPartnerData().labelManager);
                ls.Add(DataCenter.GetData().GetCurrentPartnerData().GetLayoutList());
                MakeUndoFonts(ls);
                AddOperation(MainUndoOperationEnum.AddSingleLayout, ls.ToArray());
            }

            /// <summary>
            /// Asks the history for the data it holds under the font manager's partnerId and adds
            /// the live font manager only when Equals reports a difference, so unchanged fonts are
            /// not stored with each step.
            /// </summary>
            private void MakeUndoFonts(List<IUndoData> list)
            {
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                FontManager fontManager = pdata.fontManager;
                IUndoData current = MainUndo.GetUndo().GetCurrentData(fontManager.partnerId, DataCenter.GetET());
                if (!current.Equals(fontManager))
                    list.Add(fontManager);
            }

            /// <summary>
            /// Adds the layout list to the caller's objects, plus fonts when changed; Redo's
            /// DeleteSingleLayout branch reads the first layout among them for the id to delete.
            /// </summary>
            public void DeleteSingleLayout(params IUndoData[] datas)
            {
                List<IUndoData> ls = new List<IUndoData>(datas);
                ls.Add(DataCenter.GetData().GetCurrentPartnerData().GetLayoutList());
                MakeUndoFonts(ls);
                AddOperation(MainUndoOperationEnum.DeleteSingleLayout, ls.ToArray());
            }

            /// <summary>
            /// Records only the layout list; Redo applies it in the general branch, where the
            /// restored order drives tab order and deletions.
            /// </summary>
            public void MoveLayoutOrder()
            {
                PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
                AddOperation(MainUndoOperationEnum.MoveLayoutOrder, new IUndoData[] { data.GetLayoutList() });
            }

            /// <summary>
            /// Records only the layout list, as a ShiftLayout step handled like MoveLayoutOrder.
            /// </summary>
            public void ShiftLayout()
            {
                PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
                AddOperation(MainUndoOperationEnum.ShiftLayout, new IUndoData[] { data.GetLayoutList() });
            }

            /// <summary>
            /// Records the caller's tables, order and images as an AddSingleTable step for Redo's
            /// own table branch.
            /// </summary>
            public void AddSingleTable(params IUndoData[] datas)
            {
                AddOperation(MainUndoOperationEnum.AddSingleTable, datas);
            }

            /// <summary>
            /// Records the given objects as a DeleteSingleTable step; Redo deletes each Table among
            /// them by header id.
            /// </summary>
            public void DeleteSingleTable(params IUndoData[] datas)
            {
                AddOperation(MainUndoOperationEnum.DeleteSingleTable, datas);
            }

            /// <summary>
            /// Records the given objects as a ModifyTable step, merged in Redo's general branch by
            /// partnerId.
            /// </summary>
            public void ModifyTable(params IUndoData[] datas)
            {
                AddOperation(MainUndoOperationEnum.ModifyTable, datas);
            }

            /// <summary>
            /// Records the live font manager on its own as a ModifyCustomFont step.
            /// </summary>
            public void ModifyCustomFont()
            {
                PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
                FontManager dataFont = data.fontManager;
                AddOperation(MainUndoOperationEnum.ModifyCustomFont, new IUndoData[] { dataFont });
            }

            /// <summary>
            /// Returns the current partner data's current layout typed as IUndoData, so callers can
            /// pass it straight to the recording methods above.
            /// </summary>
            public IUndoData GetCurrentLayout()
            {
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                Layout dataLayout = pdata.layoutManager.GetCurrentLayout();
                return dataLayout;
            }
        }
    }
}
