/*
 * Implements the layout editor's item commands: cut, paste, clone, delete, select, lock, image
 * resize, layer order, zoom and alignment. Each method resolves the same chain of current objects
 * from DataCenter and the main form: partner data `pd`, current layout `cl`, its current child
 * layout `ccl`, and the LayoutControl `lc`. It then edits `ccl`, resets the freeSize and
 * freeBarcode up-links, redraws the affected view and records an undo step. Delete-style commands
 * first validate the selection on `ccl` and, when the layout has several child layouts, on every
 * sibling using the same group ids. They delete nothing unless every check passes. Commands that
 * can change images copy `pd.imageManager` beforehand and pass the live manager to undo only when
 * the copy no longer equals it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using neoXPartner.UI;

namespace neoXPartner
{
    /// <summary>
    /// MainFormNeoX 方法
    ///</summary>
    public partial class MainFormNeoXMethod
    {
        public partial class LayoutEdit
        {
            /// <summary>
            /// 剪切
            /// </summary>
            public void CutItems()
            {
                // The four lookups run in this order because each depends on the previous one.
                // Current partner data gives the current layout, that gives the current child
                // layout, and all later edits in this method act on that child layout.
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();

                //剪切
                ccl.CopyGroup(et);
                //获取删除的
                string msg;
                List<string> groupids, cgroupids;
                // deleteitems maps a child layout's cid to the child items its delete check
                // returned. Nothing is deleted until every needed entry has been gathered, so a
                // failed check leaves all child layouts unchanged.
                Dictionary<int, List<LayoutItemBase>> deleteitems = new Dictionary<int, List<LayoutItemBase>>();
                List<LayoutItemBase> childItems = new List<LayoutItemBase>();
                // CopyGroup has already run above this check. If this check or a sibling's check
                // refuses, the copy stays in place while nothing is removed. On success, groupids
                // holds the ids of the selected groups, which are reused to select the matching
                // groups in sibling child layouts.
                if (ccl.CheckDeleteSelectedGroups(out msg, out groupids, out childItems))
                {
                    deleteitems[ccl.cid] = childItems;
                    // When the owning layout has several child layouts, the same groups are
                    // removed from each of them. Each sibling must therefore pass its own delete
                    // check too.
                    if (ccl.owner.HasMultiChildLayout())
                    {
                        foreach (ChildLayout cclyt in ccl.owner.childLayouts)
                        {
                            // The current child layout was already checked above, so it is skipped
                            // here.
                            if (cclyt.cid == ccl.cid) continue;
                            List<LayoutItemBase> cgrouplist = new List<LayoutItemBase>();
                            // Each group id from the current selection is looked up in this
                            // sibling's items. This builds a selection mirroring the one on the
                            // current child layout.
                            groupids.ForEach((s) =>
                            {
                                cgrouplist.Add(cclyt.items[s]);
                            });
                            // The sibling's active selection is cleared before the mirrored groups
                            // are set. Its delete check then sees exactly those groups and none
                            // left over from earlier use.
                            cclyt.ClearActived();
                            cclyt.SetActived(cgrouplist);
                            // The first sibling that fails stops the whole cut. Its message is
                            // shown, the view switches to that child layout, and the method
                            // returns before any item is deleted. Siblings checked earlier keep
                            // the mirrored selection set above.
                            if (!cclyt.CheckDeleteSelectedGroups(out msg, out cgroupids, out childItems))
                            {
                                MessageBox.Show(msg, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                lc.SelectLayout(ccl.owner.header.id, cclyt.cid);
                                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                                return;
                            }
                            // childItems is overwritten by every CheckDeleteSelectedGroups call,
                            // so it is stored under the sibling's cid immediately after a passing
                            // check.
                            deleteitems[cclyt.cid] = childItems;
                        }
                    }
                }
                else
                {
                    // A refusal on the current child layout ends the cut with its message. No
                    // sibling is checked or changed in that case.
                    MessageBox.Show(msg, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                    return;
                }
                //layout modify
                ImageManager oldImageManager = pd.imageManager.Copy();

                //删除物件
                foreach (KeyValuePair<int, List<LayoutItemBase>> deleteKv in deleteitems)
                {
                    // The outer loop walks the gathered entries. The inner loop finds the child
                    // layout with the matching cid, deletes from it and breaks, so each entry
                    // deletes from exactly one child layout. The image manager copy was taken just
                    // before this loop, so any image change caused by these deletes shows up in
                    // the comparison below.
                    foreach (ChildLayout cclyt in ccl.owner.childLayouts)
                    {
                        if (cclyt.cid == deleteKv.Key)
                        {
                            cclyt.DeleteItems(deleteKv.Value);
                            // After items are removed, both the freeSize and freeBarcode up-links
                            // of that child layout are reset. The other item-changing commands in
                            // this file do the same after their edits.
                            cclyt.freeSize.ResetItemUpLink();
                            cclyt.freeBarcode.ResetItemUpLink();
                            break;
                        }
                    }
                }
                //更新界面
                lc.GetLayoutView(cl.header.id, ccl.cid).RefreshView();
                // Only the current child layout's view is redrawn above. Preset columns whose
                // items no longer exist are then deleted and the remaining column widths are
                // reinitialized.
                mf.DeletePresetColumnNotExist();
                mf.GetPresetControl().InitPresetColumnWidth();
                // The item tree and the child layout's properties are reloaded from ccl so they no
                // longer list the removed items.
                lc.RefreshItemTreeEx(ccl);
                lc.LoadChildLayoutProperty(ccl);
                // User fonts that are no longer used are deleted once the items are gone.
                pd.fontManager.DeleteNotUsedUserFont();

                // Undo receives the current preset, plus the image manager only when
                // pd.imageManager differs from the snapshot. For example, if none of the deletes
                // changed any image, Equals returns true and null is passed in place of the
                // manager.
                undo.ModifyCurrentLayout(undo.GetCurrentPreset(), oldImageManager.Equals(pd.imageManager) ? null : pd.imageManager);
                // The snapshot serves only the comparison above and is disposed right after it.
                oldImageManager.Dispose();
                // ShowProperty(null) empties the property panel because the items it could have
                // shown were removed.
                lc.ShowProperty(null);
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            /// <summary>
            /// 粘贴
            /// </summary>
            public void PasteItems()
            {
                // Paste runs no delete-style check. It pastes through et into the current child
                // layout and then updates the preset control, tree, data and view.
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                //layout modify
                ImageManager oldImageManager = pd.imageManager.Copy();
                //粘贴
                Dictionary<string, string[]> id2gifids;
                List<LayoutItemBase> _outcopyitems = null;
                // The image manager was copied just before this call, so the undo step at the end
                // can tell whether pasting changed pd.imageManager. _outcopyitems receives the
                // items PasteGroup created.
                ccl.PasteGroup(et, out id2gifids, out _outcopyitems);
                ccl.freeSize.ResetItemUpLink();
                ccl.freeBarcode.ResetItemUpLink();
                PresetControl pc = mf.GetPresetControl();
                // The pasted items are handed to the preset control to set their column properties
                // and then to be checked there.
                pc.SetColumnAddProperty(_outcopyitems);
                pc.CheckPasteItems(_outcopyitems);
                lc.RefreshItemTreeEx(ccl);
                // With exactly one pasted item, that item is selected in the item tree and its
                // preset column is selected. With several items, or none, this method changes no
                // selection.
                if (_outcopyitems.Count == 1)
                {
                    lc.SelectItemTree(_outcopyitems[0]);
                    pc.SelectColumn(_outcopyitems[0].itemBase.id);
                }
                // The preset is looked up by the current layout's header id and passed to
                // RefreshData with 0 as the second argument, together with the table manager and
                // et. The view and layout properties are then redrawn.
                Preset _outnewcolumnpreset = pd.presetManager.GetPreset(cl.header.id);
                ccl.RefreshData(_outnewcolumnpreset, 0, pd.tableManager, et);
                lc.GetLayoutView(cl.header.id, ccl.cid).RefreshView();
                lc.RefreshLytProperty();
                // Same image rule as the delete commands: the live image manager goes to undo only
                // when it no longer equals the snapshot taken before the paste.
                undo.ModifyCurrentLayout(undo.GetCurrentPreset(), oldImageManager.Equals(pd.imageManager) ? null : pd.imageManager);
                oldImageManager.Dispose();
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            /// <summary>
            /// 复制
            /// </summary>
            public void CloneItems()
            {
                // Duplicates the current selection in one step by calling CopyGroup and PasteGroup
                // back to back through et. The preset-control and tree updates after the paste
                // match PasteItems.
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                //复制
                ccl.CopyGroup(et);
                //粘贴
                Dictionary<string, string[]> id2gifids;
                List<LayoutItemBase> _outcopyitems = null;
                ccl.PasteGroup(et, out id2gifids, out _outcopyitems);
                ccl.freeSize.ResetItemUpLink();
                ccl.freeBarcode.ResetItemUpLink();
                PresetControl pc = mf.GetPresetControl();
                pc.SetColumnAddProperty(_outcopyitems);
                pc.CheckPasteItems(_outcopyitems);
                lc.RefreshItemTreeEx(ccl);
                // As in PasteItems, a single pasted item becomes the selected tree item and preset
                // column, while several leave selection alone.
                if (_outcopyitems.Count == 1)
                {
                    lc.SelectItemTree(_outcopyitems[0]);
                    pc.SelectColumn(_outcopyitems[0].itemBase.id);
                }
                // After the paste, the system clipboard is cleared before the data refresh.
                Clipboard.Clear();
                Preset _outnewcolumnpreset = pd.presetManager.GetPreset(cl.header.id);
                ccl.RefreshData(_outnewcolumnpreset, 0, pd.tableManager, et);
                lc.GetLayoutView(cl.header.id, ccl.cid).RefreshView();
                lc.RefreshLytProperty();
                // No image manager snapshot is taken in this command, so undo is recorded with the
                // current preset only.
                undo.ModifyCurrentLayout(undo.GetCurrentPreset());
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            /// <summary>
            /// Works like CloneItems, but also copies the preset data of input-sourced items so the
            /// duplicates get data entries of their own in the same preset.
            /// </summary>
            public void CloneItemsAndPresets()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();

                List<PartnerImage> _outimages, _removeimages;
                // GetCopyGroups returns the groups to be copied. Their items are flattened into
                // one list so the input-sourced items among them can be found.
                List<ItemGroup> newCopys = ccl.GetCopyGroups(out _outimages, out _removeimages);
                List<LayoutItemBase> copiedItems = new List<LayoutItemBase>();
                foreach (ItemGroup grp in newCopys)
                {
                    copiedItems.AddRange(grp.GetAllItems());
                }
                List<string> inputItemIds = new List<string>();
                // Only items whose data source is Input are collected, and their ids decide which
                // preset data is fetched.
                foreach (LayoutItemBase lib in copiedItems)
                {
                    if (lib.IsDataSource(DataSource.Input)) inputItemIds.Add(lib.itemBase.id);
                }
                // The source preset is read through the partner data's GetPreset with the layout's
                // header id. The later RefreshData uses pd.presetManager.GetPreset with the same
                // id.
                Preset srcColumnPreset = DataCenter.GetData().GetCurrentPartnerData().GetPreset(cl.header.id);
                // GetItemData returns a map from string keys to string arrays for the listed input
                // item ids. That map is passed to CopyGroup so it travels with the copied groups.
                Dictionary<string, string[]> item2data = srcColumnPreset.GetItemData(inputItemIds);
                ccl.CopyGroup(et, item2data);
                List<LayoutItemBase> _outcopyitems = null;
                // Unlike the other paste paths, the id2gifids map from PasteGroup is used here. It
                // is written back into the source preset with SetItemData after the up-links are
                // reset.
                ccl.PasteGroup(et, out Dictionary<string, string[]> id2gifids, out _outcopyitems);
                ccl.freeSize.ResetItemUpLink();
                ccl.freeBarcode.ResetItemUpLink();
                srcColumnPreset.SetItemData(id2gifids);
                PresetControl pc = mf.GetPresetControl();
                pc.SetColumnAddProperty(_outcopyitems);
                pc.CheckPasteItems(_outcopyitems);
                lc.RefreshItemTreeEx(ccl);
                // Single-item selection and the clipboard clear below follow the same pattern as
                // CloneItems.
                if (_outcopyitems.Count == 1)
                {
                    lc.SelectItemTree(_outcopyitems[0]);
                    pc.SelectColumn(_outcopyitems[0].itemBase.id);
                }
                Clipboard.Clear();
                Preset _outnewcolumnpreset = pd.presetManager.GetPreset(cl.header.id);
                ccl.RefreshData(_outnewcolumnpreset, 0, pd.tableManager, et);
                lc.GetLayoutView(cl.header.id, ccl.cid).RefreshView();
                lc.RefreshLytProperty();
                // Undo is recorded with the current preset only; no image manager comparison
                // happens in this command.
                undo.ModifyCurrentLayout(undo.GetCurrentPreset());
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            /// <summary>
            /// 删除
            /// </summary>
            public void DeleteItems()
            {
                // Follows the same flow as CutItems without the initial CopyGroup. The selection
                // is checked on the current child layout and on each sibling by group id, and
                // every gathered entry is deleted only when all checks pass.
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                //获取删除的
                string _outmsg;
                List<string> _outgroupids, _outcgroupids;
                Dictionary<int, List<LayoutItemBase>> deleteitems = new Dictionary<int, List<LayoutItemBase>>();
                List<LayoutItemBase> childItems = new List<LayoutItemBase>();
                // On success, _outgroupids lists the selected group ids and childItems the items
                // the check returned for ccl.
                if (ccl.CheckDeleteSelectedGroups(out _outmsg, out _outgroupids, out childItems))
                {
                    deleteitems[ccl.cid] = childItems;
                    if (ccl.owner.HasMultiChildLayout())
                    {
                        foreach (ChildLayout cclyt in ccl.owner.childLayouts)
                        {
                            if (cclyt.cid == ccl.cid) continue;
                            List<LayoutItemBase> cgrouplist = new List<LayoutItemBase>();
                            // Each sibling's items are looked up by the same group ids to mirror
                            // the current selection there.
                            _outgroupids.ForEach((s) =>
                            {
                                cgrouplist.Add(cclyt.items[s]);
                            });
                            cclyt.ClearActived();
                            cclyt.SetActived(cgrouplist);
                            // A failing sibling shows its message, switches the layout control to
                            // that child layout and returns before any delete.
                            if (!cclyt.CheckDeleteSelectedGroups(out _outmsg, out _outcgroupids, out childItems))
                            {
                                MessageBox.Show(_outmsg, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                lc.SelectLayout(ccl.owner.header.id, cclyt.cid);
                                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                                return;
                            }
                            deleteitems[cclyt.cid] = childItems;
                        }
                    }
                }
                else
                {
                    MessageBox.Show(_outmsg, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                    return;
                }
                //layout modify
                ImageManager oldImageManager = pd.imageManager.Copy();
                //删除物件
                foreach (KeyValuePair<int, List<LayoutItemBase>> deleteKv in deleteitems)
                {
                    // Each gathered cid is matched to its child layout, which then deletes its
                    // items and resets its freeSize and freeBarcode up-links.
                    foreach (ChildLayout cclyt in ccl.owner.childLayouts)
                    {
                        if (cclyt.cid == deleteKv.Key)
                        {
                            cclyt.DeleteItems(deleteKv.Value);
                            cclyt.freeSize.ResetItemUpLink();
                            cclyt.freeBarcode.ResetItemUpLink();
                            break;
                        }
                    }
                }
                //更新界面
                lc.GetLayoutView(cl.header.id, ccl.cid).RefreshView();
                mf.DeletePresetColumnNotExist();
                mf.GetPresetControl().InitPresetColumnWidth();
                lc.RefreshItemTreeEx(ccl);
                lc.LoadChildLayoutProperty(ccl);
                pd.fontManager.DeleteNotUsedUserFont();
                // Image manager passed to undo only if the deletes changed it, as in CutItems.
                undo.ModifyCurrentLayout(undo.GetCurrentPreset(), oldImageManager.Equals(pd.imageManager) ? null : pd.imageManager);
                oldImageManager.Dispose();
                lc.ShowProperty(null);
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            /// <summary>
            /// 删除全部
            /// </summary>
            public void DeleteAllItems()
            {
                // Deletes every group of the current child layout by selecting all groups and then
                // running the same checked delete as DeleteItems.
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                // Selecting all groups first makes the delete check below cover every group of
                // ccl. The siblings then receive the same group ids.
                ccl.SelectAllGroups();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                //获取删除的
                string _outmsg;
                List<string> _outgroupids, _outcgroupids;
                Dictionary<int, List<LayoutItemBase>> deleteitems = new Dictionary<int, List<LayoutItemBase>>();
                List<LayoutItemBase> childItems = new List<LayoutItemBase>();
                // If any group cannot be deleted, the message is shown and nothing is removed,
                // even though all groups remain selected.
                if (ccl.CheckDeleteSelectedGroups(out _outmsg, out _outgroupids, out childItems))
                {
                    deleteitems[ccl.cid] = childItems;
                    if (ccl.owner.HasMultiChildLayout())
                    {
                        foreach (ChildLayout cclyt in ccl.owner.childLayouts)
                        {
                            if (cclyt.cid == ccl.cid) continue;
                            List<LayoutItemBase> cgrouplist = new List<LayoutItemBase>();
                            _outgroupids.ForEach((s) =>
                            {
                                cgrouplist.Add(cclyt.items[s]);
                            });
                            cclyt.ClearActived();
                            cclyt.SetActived(cgrouplist);
                            // A sibling refusal switches the view to that sibling and aborts
                            // before deletion.
                            if (!cclyt.CheckDeleteSelectedGroups(out _outmsg, out _outcgroupids, out childItems))
                            {
                                MessageBox.Show(_outmsg, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                lc.SelectLayout(ccl.owner.header.id, cclyt.cid);
                                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                                return;
                            }
                            deleteitems[cclyt.cid] = childItems;
                        }
                    }
                }
                else
                {
                    MessageBox.Show(_outmsg, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                    return;
                }
                //layout modify
                ImageManager oldImageManager = pd.imageManager.Copy();
                //删除物件
                foreach (KeyValuePair<int, List<LayoutItemBase>> deleteKv in deleteitems)
                {
                    foreach (ChildLayout cclyt in ccl.owner.childLayouts)
                    {
                        if (cclyt.cid == deleteKv.Key)
                        {
                            cclyt.DeleteItems(deleteKv.Value);
                            cclyt.freeSize.ResetItemUpLink();
                            cclyt.freeBarcode.ResetItemUpLink();
                            break;
                        }
                    }
                }
                //更新界面
                lc.GetLayoutView(cl.header.id, ccl.cid).RefreshView();
                mf.DeletePresetColumnNotExist();
                mf.GetPresetControl().InitPresetColumnWidth();
                lc.RefreshItemTreeEx(ccl);
                lc.LoadChildLayoutProperty(ccl);
                pd.fontManager.DeleteNotUsedUserFont();
                // Undo gets the preset, plus the image manager when the snapshot no longer matches
                // it.
                undo.ModifyCurrentLayout(undo.GetCurrentPreset(), oldImageManager.Equals(pd.imageManager) ? null : pd.imageManager);
                oldImageManager.Dispose();
                lc.ShowProperty(null);
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            /// <summary>
            /// 选择全部
            /// </summary>
            public void SelectAllItems()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                // Selection only: all groups become active, the view is redrawn, the property
                // panel shows ccl, and no undo step is recorded.
                ccl.SelectAllGroups();
                lc.GetLayoutView(cl.header.id, ccl.cid).RefreshView();
                lc.ShowProperty(ccl);
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            /// <summary>
            /// 锁定全部
            /// </summary>
            public void LockAllItems()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                // LockAllGroups(true) is applied to the current child layout, and undo is recorded
                // before the view is redrawn and the property panel reloads ccl.
                ccl.LockAllGroups(true);
                undo.ModifyCurrentLayout();
                lc.GetLayoutView(cl.header.id, ccl.cid).RefreshView();
                lc.ShowProperty(ccl);
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            /// <summary>
            /// 恢复图片原始大小
            /// </summary>
            public void SetImageOrgSize()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                //layout modify
                ImageManager oldImageManager = pd.imageManager.Copy();
                // The image manager was copied first so the comparison below can tell whether
                // resetting image sizes through et changed pd.imageManager.
                ccl.SetImageOrgSize(et);
                // Image size changes move item bounds, so the up-links are reset as after other
                // geometry edits.
                ccl.freeSize.ResetItemUpLink();
                ccl.freeBarcode.ResetItemUpLink();
                // This undo overload receives only the image manager or null, with no preset
                // argument.
                undo.ModifyCurrentLayout(oldImageManager.Equals(pd.imageManager) ? null : pd.imageManager);
                lc.GetLayoutView(cl.header.id, ccl.cid).RefreshView();
                lc.ShowProperty(ccl);
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                // The snapshot is disposed last, after undo and the UI have been updated.
                oldImageManager.Dispose();
            }
            /// <summary>
            /// 置于最后(图层)
            /// </summary>
            public void SendToBack()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                // Layer-order commands only call ccl and record undo. No view refresh, property
                // reload or ribbon reset happens in this method.
                ccl.SendToBack();
                undo.ModifyCurrentLayout();
            }
            /// <summary>
            /// 后移(图层)
            /// </summary>
            public void SendToward()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                // Same pattern as SendToBack: reorder through ccl, then record undo.
                ccl.SendToward();
                undo.ModifyCurrentLayout();
            }
            /// <summary>
            /// 置于最前(图层)
            /// </summary>
            public void BringToFront()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                // Same pattern: reorder through ccl, then record undo, with no refresh here.
                ccl.BringToFront();
                undo.ModifyCurrentLayout();
            }
            /// <summary>
            /// 进前(图层)
            /// </summary>
            public void BringForward()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                // Same pattern: reorder through ccl, then record undo.
                ccl.BringForward();
                undo.ModifyCurrentLayout();
            }

            /// <summary>
            /// ZoomIn
            /// </summary>
            public void ZoomIn()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                // Zoom acts through the LayoutControl's current layout rather than through ccl,
                // and still records an undo step afterwards.
                lc.ZoomInCurrentLayout();
                undo.ModifyCurrentLayout();
            }
            /// <summary>
            /// ZoomOut
            /// </summary>
            public void ZoomOut()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                // Mirror of ZoomIn: zooms out through the LayoutControl, then records undo.
                lc.ZoomOutCurrentLayout();
                undo.ModifyCurrentLayout();
            }

            /// <summary>
            /// 物件整列(左)
            /// </summary>
            public void AlignLeft()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                // The number of active groups picks the variant. With more than one group they are
                // aligned to each other; for example, 3 active groups call SetGroupsAlignLeft.
                // With 1 or 0, SetGroupLeft runs instead.
                int groupCount = ccl.GetActivedGroupCount();
                if (groupCount > 1)
                {
                    ccl.SetGroupsAlignLeft();
                }
                else
                {
                    ccl.SetGroupLeft();
                }
                // Up-links for freeSize and freeBarcode are reset after the move and before the
                // redraw.
                ccl.freeSize.ResetItemUpLink();
                ccl.freeBarcode.ResetItemUpLink();
                lc.GetLayoutView(cl.header.id, ccl.cid).RefreshView();
                // Undo is reached here through the main form's method instance rather than the
                // undo member used by the other commands.
                MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
            }
            /// <summary>
            /// 物件整列(中)
            /// </summary>
            public void AlignCenter()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                // More than one active group calls SetGroupsAlignCenter; otherwise SetGroupXCenter
                // runs.
                int groupCount = ccl.GetActivedGroupCount();
                if (groupCount > 1)
                {
                    ccl.SetGroupsAlignCenter();
                }
                else
                {
                    ccl.SetGroupXCenter();
                }
                ccl.freeSize.ResetItemUpLink();
                ccl.freeBarcode.ResetItemUpLink();
                lc.GetLayoutView(cl.header.id, ccl.cid).RefreshView();
                undo.ModifyCurrentLayout();
            }
            /// <summary>
            /// 物件整列(右)
            /// </summary>
            public void AlignRight()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                // More than one active group calls SetGroupsAlignRight; otherwise SetGroupRight
                // runs.
                int groupCount = ccl.GetActivedGroupCount();
                if (groupCount > 1)
                {
                    ccl.SetGroupsAlignRight();
                }
                else
                {
                    ccl.SetGroupRight();
                }
                ccl.freeSize.ResetItemUpLink();
                ccl.freeBarcode.ResetItemUpLink();
                lc.GetLayoutView(cl.header.id, ccl.cid).RefreshView();
                undo.ModifyCurrentLayout();
            }
            /// <summary>
            /// 物件整列(上)
            /// </summary>
            public void AlignTop()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                // More than one active group calls SetGroupsAlignTop; otherwise SetGroupTop runs.
                int groupCount = ccl.GetActivedGroupCount();
                if (groupCount > 1)
                {
                    ccl.SetGroupsAlignTop();
                }
                else
                {
                    ccl.SetGroupTop();
                }
                ccl.freeSize.ResetItemUpLink();
                ccl.freeBarcode.ResetItemUpLink();
                lc.GetLayoutView(cl.header.id, ccl.cid).RefreshView();
                undo.ModifyCurrentLayout();
            }
            /// <summary>
            /// 物件整列(中)
            /// </summary>
            public void AlignMiddle()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                // More than one active group calls SetGroupsAlignMiddle; otherwise SetGroupYCenter
                // runs.
                int groupCount = ccl.GetActivedGroupCount();
                if (groupCount > 1)
                {
                    ccl.SetGroupsAlignMiddle();
                }
                else
                {
                    ccl.SetGroupYCenter();
                }
                ccl.freeSize.ResetItemUpLink();
                ccl.freeBarcode.ResetItemUpLink();
                lc.GetLayoutView(cl.header.id, ccl.cid).RefreshView();
                undo.ModifyCurrentLayout();
            }
            /// <summary>
            ///  物件整列(下)
            /// </summary>
            public void AlignBottom()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                // More than one active group calls SetGroupsAlignBottom; otherwise SetGroupBottom
                // runs.
                int groupCount = ccl.GetActivedGroupCount();
                if (groupCount > 1)
                {
                    ccl.SetGroupsAlignBottom();
                }
                else
                {
                    ccl.SetGroupBottom();
                }
                ccl.freeSize.ResetItemUpLink();
                ccl.freeBarcode.ResetItemUpLink();
                lc.GetLayoutView(cl.header.id, ccl.cid).RefreshView();
                undo.ModifyCurrentLayout();
            }
            /// <summary>
            /// 物件整列(X大小相同)
            /// </summary>
            public void XEqual()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                // No active-group count is checked here; SetGroupXEqual is called whatever the
                // selection size, then up-links are reset, the view redrawn and undo recorded.
                ccl.SetGroupXEqual();
                ccl.freeSize.ResetItemUpLink();
                ccl.freeBarcode.ResetItemUpLink();
                lc.GetLayoutView(cl.header.id, ccl.cid).RefreshView();
                undo.ModifyCurrentLayout();
            }
            /// <summary>
            /// 物件整列(Y大小相同)
            /// </summary>
            public void YEqual()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout cl = pd.layoutManager.GetCurrentLayout();
                ChildLayout ccl = cl.GetCurrentChildLayout();
                MainFormNeoX mf = MainFormNeoX.GetForm();
                LayoutControl lc = mf.GetLayoutControl();
                // Same flow as XEqual using SetGroupYEqual: no count check, then up-link reset,
                // redraw and undo.
                ccl.SetGroupYEqual();
                ccl.freeSize.ResetItemUpLink();
                ccl.freeBarcode.ResetItemUpLink();
                lc.GetLayoutView(cl.header.id, ccl.cid).RefreshView();
                undo.ModifyCurrentLayout();
            }
        }
    }
}
