/*
 * Keeps the layout tabs, their views and the property panels in step with the partner data's
 * current layout. Each layout gets a top tab keyed by its header id. With several child layouts, a
 * nested LayoutTabControl keyed by cid holds one LayoutView per child; a single child's view sits
 * directly in the tab page. Tab selections, by the user or through SelectLayout, end in
 * ChangeCurrentLayout or ChangeCurrentChildLayout, which raise the shift events and refresh view,
 * tree, buttons and properties. isLoadOrInsertLayout mutes the tab handlers while tabs are
 * rebuilt, and the undo flags decide which switches are recorded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;

namespace neoXPartner
{
    /// <summary>
    /// レイアウトのタブとビューの作成・選択・削除、プロパティ表示
    /// </summary>
    public partial class LayoutControl : UserControl, IUIAppColorSet
    {
        #region パートナーデータとレイアウトタブ

        /// <summary>
        /// パートナーデータの全レイアウトをタブに読み込み、現在のレイアウトを表示する
        /// </summary>
        public void LoadPartnerData(PartnerData pdata)
        {
            // Views are removed before their tabs so each is detached and disposed; ToList is
            // needed because RemoveLayoutView changes layoutViews.
            HideAllSelectLayout();
            foreach (LayoutView v in layoutViews.ToList())
            {
                RemoveLayoutView(v);
            }
            // While set, the selection changes caused by removing and adding tabs are ignored by
            // the tab handlers.
            isLoadOrInsertLayout = true;
            try
            {
                // Tabs are removed from the end so the remaining indexes stay valid.
                for (int i = layoutTabControl.Tabs.Count - 1; i >= 0; i--)
                {
                    layoutTabControl.Tabs.RemoveAt(i);
                }
                // myPData is set before the layouts load, because view creation reads its encoder
                // and LoadLayout reads its password manager.
                myPData = pdata;
                foreach (Layout lyt in pdata.GetLayoutList().layouts.ToList())
                {
                    LoadLayout(lyt, pdata.et);
                }
            }
            finally
            {
                isLoadOrInsertLayout = false;
            }

            Layout cur = pdata.layoutManager.GetCurrentLayout();
            // With no current layout the first one is shown; with no layouts at all nothing is
            // selected.
            if (cur == null && pdata.GetLayoutList().layouts.Count > 0)
            {
                cur = pdata.GetLayoutList().layouts[0];
            }
            if (cur == null) return;
            isLoadOrInsertLayout = true;
            try
            {
                // The tab is selected under the flag, so the handler stays silent and the switch
                // happens once, in the call below.
                layoutTabControl.SelectedTab = GetTab(layoutTabControl, cur.header.id.ToString());
            }
            finally
            {
                isLoadOrInsertLayout = false;
            }
            ChangeCurrentLayout(cur, cur.currentChildLayoutCid);
            SetReadOnlyUI();
        }

        /// <summary>
        /// レイアウトのタブを作る（既にあれば中身を作り直す）。タブは最後に追加される
        /// </summary>
        public void LoadLayout(Layout layout, EncodeTransfer et)
        {
            // The previous flag is restored afterwards, so a call from LoadPartnerData or
            // InsertLayout leaves it set for the caller.
            bool old = isLoadOrInsertLayout;
            isLoadOrInsertLayout = true;
            try
            {
                UltraTab tab = GetTab(layoutTabControl, layout.header.id.ToString());
                if (tab != null)
                {
                    // Views are matched by layout object or by header id, so views of a replaced
                    // layout object with the same id are also removed.
                    foreach (LayoutView v in layoutViews.ToList())
                    {
                        if (v.ownerChildLayout.owner == layout || v.ownerChildLayout.owner.header.id == layout.header.id)
                        {
                            RemoveLayoutView(v);
                        }
                    }
                    // The page's old sub-tab control or view is removed and disposed, not reused.
                    foreach (Control c in tab.TabPage.Controls.Cast<Control>().ToList())
                    {
                        tab.TabPage.Controls.Remove(c);
                        c.Dispose();
                    }
                    tab.Text = layout.GetDevCaption();
                }
                else
                {
                    tab = layoutTabControl.Tabs.Add(layout.header.id.ToString(), layout.GetDevCaption());
                }

                // Two or more child layouts get a sub-tab control, one child puts its view
                // straight into the page, and none leaves the page empty.
                if (layout.childLayouts.Count > 1)
                {
                    LayoutTabControl subTab = new LayoutTabControl();
                    subTab.owner = this;
                    subTab.Dock = DockStyle.Fill;
                    subTab.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.Office2010;
                    // Tabs can be dragged only when the layout allows reordering and the user may
                    // edit, or when no partner data is set yet.
                    subTab.AllowTabMoving = layout.IsEnableMoveChildLayoutOrder()
                        && (myPData == null || myPData.passwordManager.IsEnableEditAll());
                    subTab.ContextMenuStrip = childLayoutContextMenuStrip;
                    subTab.SelectedTabChanged += new SelectedTabChangedEventHandler(ChildTabControl_SelectedTabChanged);
                    subTab.TabMoved += new TabMovedEventHandler(ChildTabControl_TabMoved);
                    tab.TabPage.Controls.Add(subTab);
                    foreach (ChildLayout clyt in layout.childLayouts)
                    {
                        UltraTab ctab = subTab.Tabs.Add(clyt.cid.ToString(), clyt.header.caption);
                        AddChildLayoutView(clyt, ctab.TabPage);
                    }
                    // The stored current child's tab is selected if it exists; otherwise the
                    // sub-tab keeps its default selection.
                    UltraTab curTab = GetTab(subTab, layout.currentChildLayoutCid.ToString());
                    if (curTab != null)
                    {
                        subTab.SelectedTab = curTab;
                    }
                    subTab.ResetUI(UIAPPSettingManager.Setting);
                }
                else if (layout.childLayouts.Count == 1)
                {
                    AddChildLayoutView(layout.childLayouts[0], tab.TabPage);
                }
            }
            finally
            {
                isLoadOrInsertLayout = old;
            }
            // The tab colour is set after the flag has been restored.
            SetLayoutTabColor(layout);
        }

        /// <summary>
        /// レイアウトのタブを、curLayoutId のタブの前に作る（見つからなければ最後）
        /// </summary>
        public void InsertLayout(int curLayoutId, Layout layout, EncodeTransfer et)
        {
            UltraTab posTab = GetTab(layoutTabControl, curLayoutId.ToString());
            // The position is taken before LoadLayout, which adds a new tab at the end.
            int pos = posTab == null ? -1 : posTab.VisibleIndex;
            LoadLayout(layout, et);
            // If curLayoutId has no tab, the new tab stays last.
            if (pos < 0) return;
            bool chg = isWriteLayoutTabChangedUndo;
            bool moveChg = isWriteLayoutTabMovedUndo;
            // Both undo flags are off while the tab moves, so the move is not recorded; the
            // finally block restores all three flags.
            isWriteLayoutTabChangedUndo = false;
            isWriteLayoutTabMovedUndo = false;
            bool old = isLoadOrInsertLayout;
            isLoadOrInsertLayout = true;
            try
            {
                // Moving to the old index pushes the reference tab right. With tabs A, B, C and
                // curLayoutId B, pos is 1; D is added at 3 and moved to 1, giving A, D, B, C.
                GetTab(layoutTabControl, layout.header.id.ToString()).VisibleIndex = pos;
            }
            finally
            {
                isLoadOrInsertLayout = old;
                isWriteLayoutTabChangedUndo = chg;
                isWriteLayoutTabMovedUndo = moveChg;
            }
        }

        /// <summary>
        /// レイアウト（cid が -1 なら全子レイアウトとタブ、それ以外はその子レイアウト）のビューを削除する。
        /// ビューが表示しているレイアウトのビューを全て削除したときは、その表示を忘れる（同じ id で作り直したレイアウトも SelectLayout で合わせる）
        /// </summary>
        public void DeleteLayoutView(int layoutId, int cid = -1)
        {
            foreach (LayoutView v in layoutViews.ToList())
            {
                // With cid -1 every view of the layout matches; otherwise only the view of that
                // child layout matches.
                if (v.ownerChildLayout.owner.header.id == layoutId && (cid < 0 || v.ownerChildLayout.cid == cid))
                {
                    RemoveLayoutView(v);
                }
            }
            // Deleting one child's view keeps the layout's tab and its shown state.
            if (cid >= 0) return;
            if (shownLayoutId == layoutId) shownLayoutId = -1;

            bool old = isLoadOrInsertLayout;
            isLoadOrInsertLayout = true;
            try
            {
                for (int i = layoutTabControl.Tabs.Count - 1; i >= 0; i--)
                {
                    // Every tab with the key is removed, not just the first.
                    if (layoutTabControl.Tabs[i].Key == layoutId.ToString())
                    {
                        layoutTabControl.Tabs.RemoveAt(i);
                    }
                }
            }
            finally
            {
                isLoadOrInsertLayout = old;
            }
        }

        /// <summary>
        /// 子レイアウトのビューを作って parent に置く
        /// </summary>
        private void AddChildLayoutView(ChildLayout clyt, Control parent)
        {
            LayoutView view = new LayoutView();
            view.owner = this;
            view.ownerChildLayout = clyt;
            view.et = myPData != null ? myPData.et : DataCenter.GetET();
            view.Dock = DockStyle.Fill;
            view.LayoutViewMouseUp += new EventHandler<LayoutViewMouseUpEventArgs>(LayoutView_LayoutViewMouseUp);
            view.LayoutViewMouseMove += new EventHandler<LayoutViewMouseMoveEventArgs>(LayoutView_LayoutViewMouseMove);
            view.LayoutViewMouseDoubleClick += new EventHandler<LayoutViewMouseDoubleClickEventArgs>(LayoutView_LayoutViewMouseDoubleClick);
            view.LayoutOrItemPropertyCheck += new EventHandler<LayoutOrItemPropertyCheckEventArgs>(LayoutView_LayoutOrItemPropertyCheck);
            parent.Controls.Add(view);
            // Registering the view lets RemoveLayoutView and the loops over layoutViews find it
            // later.
            layoutViews.Add(view);
        }

        private void RemoveLayoutView(LayoutView v)
        {
            layoutViews.Remove(v);
            // Images are released and the view is detached from its parent before it is disposed.
            v.ReleaseAddImageBMP();
            if (v.Parent != null)
            {
                v.Parent.Controls.Remove(v);
            }
            v.Dispose();
        }

        private static UltraTab GetTab(UltraTabControl tabControl, string key)
        {
            foreach (UltraTab tb in tabControl.Tabs)
            {
                // Linear search by key; returns null when no tab matches.
                if (tb.Key == key) return tb;
            }
            return null;
        }

        private LayoutTabControl GetChildTabControl(int layoutId)
        {
            UltraTab tab = GetTab(layoutTabControl, layoutId.ToString());
            // A single child layout's page holds a LayoutView, so the cast gives null, just as an
            // empty page does.
            if (tab == null || tab.TabPage.Controls.Count == 0) return null;
            return tab.TabPage.Controls[0] as LayoutTabControl;
        }

        #endregion

        #region レイアウトの選択

        // ビュー（プリセット・項目一覧・プロパティ）が表示しているレイアウト（ChangeCurrentLayout で合わせたもの）。
        // 現在のレイアウトのタブを削除したとき（isLoadOrInsertLayout 中）は残ったタブが選ばれてもビューは切り替わらない
        private int shownLayoutId = -1;

        /// <summary>
        /// レイアウト（と子レイアウト、-1 は現在の子レイアウト）を選択する。
        /// 表示が切り替わったときは true（アンドゥの記録は呼び出し側が行う）
        /// </summary>
        public bool SelectLayout(int layoutId, int cid = -1)
        {
            // Without partner data nothing can be selected.
            if (myPData == null) return false;
            bool chg = isWriteLayoutTabChangedUndo;
            // The tab handler must not record this switch; the flag is restored even if selection
            // throws.
            isWriteLayoutTabChangedUndo = false;
            try
            {
                return SelectLayoutTab(layoutId, cid);
            }
            finally
            {
                isWriteLayoutTabChangedUndo = chg;
            }
        }

        private bool SelectLayoutTab(int layoutId, int cid)
        {
            Layout lyt = myPData.layoutManager.GetLayout(layoutId);
            UltraTab tab = GetTab(layoutTabControl, layoutId.ToString());
            if (lyt == null || tab == null) return false;

            bool changed = false;
            // Only a child layout that exists and differs from the current one is taken up here.
            if (cid >= 0 && cid != lyt.currentChildLayoutCid && lyt.GetChildLayout(cid) != null)
            {
                // 子レイアウトを先に決めておくと、レイアウトのタブ切替で一緒に表示される
                if (layoutTabControl.SelectedTab != tab)
                {
                    // When the layout tab is about to change, storing the cid first lets the tab
                    // handler's ChangeCurrentLayout show that child at once.
                    lyt.currentChildLayoutCid = cid;
                }
            }
            if (layoutTabControl.SelectedTab != tab)
            {
                // Setting the tab normally raises LayoutTabControl_SelectedTabChanged, which
                // switches the current layout.
                layoutTabControl.SelectedTab = tab;
                changed = true;
            }
            // タブの切替イベントが来なかった場合（画面の作成前など）も現在のレイアウトを切り替える
            if (myPData.layoutManager.currentLayoutId != layoutId || shownLayoutId != layoutId)
            {
                ChangeCurrentLayout(lyt, cid);
                changed = true;
            }

            LayoutTabControl subTab = GetChildTabControl(layoutId);
            // With cid -1 the sub-tab shows the layout's stored current child.
            int selCid = cid >= 0 ? cid : lyt.currentChildLayoutCid;
            if (subTab != null)
            {
                UltraTab ctab = GetTab(subTab, selCid.ToString());
                if (ctab != null && subTab.SelectedTab != ctab)
                {
                    subTab.SelectedTab = ctab;
                    changed = true;
                }
            }
            // Checked again after the sub-tab selection, whose handler may already have switched
            // the child; the call runs only if the child still differs. Example: layout 3 is
            // current with child 1, and SelectLayout(3, 2) is called. There is no tab or layout
            // switch, the sub-tab moves to 2, and this call runs only if child 1 is still current.
            if (cid >= 0 && cid != lyt.currentChildLayoutCid && lyt.GetChildLayout(cid) != null)
            {
                ChangeCurrentChildLayout(lyt, cid);
                changed = true;
            }
            return changed;
        }

        private void LayoutTabControl_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            if (isLoadOrInsertLayout || myPData == null || e.Tab == null) return;
            int layoutId;
            // Tab keys are layout ids; a key that is not a number is ignored.
            if (!int.TryParse(e.Tab.Key, out layoutId)) return;
            Layout lyt = myPData.layoutManager.GetLayout(layoutId);
            if (lyt == null) return;

            // The old id is taken before the switch so only a real change of layout is recorded.
            int oldId = myPData.layoutManager.currentLayoutId;
            ChangeCurrentLayout(lyt, lyt.currentChildLayoutCid);
            // 利用者のタブ操作だけを記録する（SelectLayout からの切替は呼び出し側が記録する）
            if (isWriteLayoutTabChangedUndo && !isUndeRedo && oldId != layoutId)
            {
                MainFormNeoX.GetForm().method.undo.ShiftLayout();
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
        }

        /// <summary>
        /// 現在のレイアウトを切り替えて、プリセット・ビュー・項目一覧・プロパティを合わせる
        /// </summary>
        private void ChangeCurrentLayout(Layout lyt, int cid)
        {
            int oldId = myPData.layoutManager.currentLayoutId;
            myPData.layoutManager.currentLayoutId = lyt.header.id;
            // shownLayoutId follows every switch, so SelectLayoutTab can tell whether the side
            // views show this layout.
            shownLayoutId = lyt.header.id;
            // An unknown cid keeps the layout's stored current child.
            if (cid >= 0 && lyt.GetChildLayout(cid) != null)
            {
                lyt.currentChildLayoutCid = cid;
            }
            ChildLayout clyt = lyt.GetCurrentChildLayout();

            // The shift event carries the previous and new layout ids and is raised before the UI
            // refresh.
            if (ShiftLayoutChanged != null)
            {
                ShiftLayoutEventArgs e = new ShiftLayoutEventArgs();
                e.oldId = oldId;
                e.newId = lyt.header.id;
                ShiftLayoutChanged(this, e);
            }
            RefreshCurrentChildLayoutUI(lyt, clyt);
        }

        private void ChangeCurrentChildLayout(Layout lyt, int cid)
        {
            // The previous cid is taken before the change so the event can report both.
            int oldCid = lyt.currentChildLayoutCid;
            lyt.currentChildLayoutCid = cid;
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            if (ShiftChildLayoutChanged != null)
            {
                ShiftChildLayoutEventArgs e = new ShiftChildLayoutEventArgs();
                e.lytId = lyt.header.id;
                e.oldCidId = oldCid;
                e.newCidId = cid;
                ShiftChildLayoutChanged(this, e);
            }
            RefreshCurrentChildLayoutUI(lyt, clyt);
        }

        private void RefreshCurrentChildLayoutUI(Layout lyt, ChildLayout clyt)
        {
            RefreshLayoutView(lyt.header.id, clyt.cid);
            RefreshItemTree(clyt);
            ResetButton();
            ShowDiscLayoutTree(lyt);
            SelectDiscGroup(lyt);
            // The beef control is shown only when its button is already checked and the layout is
            // a beef layout.
            if (beefButton.Checked && lyt.IsBeefLayout())
            {
                ShowBeefControl();
            }
            LoadChildLayoutProperty(clyt);
            SetLayoutTabColor(lyt);
            RefreshLayoutSelect(lyt.header.id, clyt.cid);
        }

        private void ChildTabControl_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            if (isLoadOrInsertLayout || myPData == null || e.Tab == null) return;
            int cid;
            if (!int.TryParse(e.Tab.Key, out cid)) return;
            // The sender is matched to its layout by comparing sub-tab controls.
            foreach (Layout lyt in myPData.GetLayoutList().layouts)
            {
                if (GetChildTabControl(lyt.header.id) == sender)
                {
                    // For a layout that is not current only the stored child changes, so it is
                    // shown when that layout's tab is next selected.
                    if (lyt.header.id != myPData.layoutManager.currentLayoutId)
                    {
                        lyt.currentChildLayoutCid = cid;
                    }
                    else if (lyt.currentChildLayoutCid != cid)
                    {
                        ChangeCurrentChildLayout(lyt, cid);
                        MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// 子レイアウトのタブの並びを子レイアウトの順番に反映する
        /// </summary>
        private void ChildTabControl_TabMoved(object sender, TabMovedEventArgs e)
        {
            // Moves made during undo or redo are not written back.
            if (isUndeRedo || myPData == null) return;
            LayoutTabControl subTab = sender as LayoutTabControl;
            Layout lyt = myPData.layoutManager.GetCurrentLayout();
            // Only the current layout's sub-tab is written back.
            if (subTab == null || lyt == null || GetChildTabControl(lyt.header.id) != subTab) return;

            List<UltraTab> tabs = new List<UltraTab>();
            foreach (UltraTab tb in subTab.Tabs) tabs.Add(tb);
            // Tabs are ordered by VisibleIndex, the order shown after the move.
            tabs.Sort((a, b) => a.VisibleIndex.CompareTo(b.VisibleIndex));
            List<ChildLayout> ordered = new List<ChildLayout>();
            foreach (UltraTab tb in tabs)
            {
                int cid;
                ChildLayout clyt = int.TryParse(tb.Key, out cid) ? lyt.GetChildLayout(cid) : null;
                if (clyt != null && !ordered.Contains(clyt)) ordered.Add(clyt);
            }
            // If any key fails to match a child layout, the counts differ and the order is left
            // unchanged.
            if (ordered.Count != lyt.childLayouts.Count) return;
            lyt.childLayouts.Clear();
            lyt.childLayouts.AddRange(ordered);
            MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        /// <summary>
        /// 割引・媒体型のボタンを現在のレイアウトに合わせる
        /// </summary>
        public void ResetButton()
        {
            Layout lyt = myPData == null ? null : myPData.layoutManager.GetCurrentLayout();
            bool disc = lyt != null && lyt.IsDiscLayout();
            bool beef = lyt != null && lyt.IsBeefLayout();
            discButton.Enabled = disc;
            beefButton.Enabled = beef;
            // The item tree is shown when a checked button no longer applies to this layout, or
            // when neither button is checked.
            if ((discButton.Checked && !disc) || (beefButton.Checked && !beef) || (!discButton.Checked && !beefButton.Checked))
            {
                ShowItemTree();
            }
        }

        #endregion

        #region ビューのイベント

        private void LayoutView_LayoutViewMouseUp(object sender, LayoutViewMouseUpEventArgs e)
        {
            // When the event carries no layout, the view's own child layout is used.
            ChildLayout clyt = e.layout ?? ((LayoutView)sender).ownerChildLayout;
            // A single selected item is also selected in the item tree and in the preset's
            // columns.
            if (e.items.Count == 1)
            {
                SelectItemTree(e.items[0]);
                MainFormNeoX.GetForm().GetPresetControl().SelectColumn(e.items[0].itemBase.id);
            }
            ShowItemsProperty(clyt, e.items);
            if (isShowSmallProFormOnMouseClick)
            {
                ShowSmallForm();
            }
            else
            {
                ResetSmallForm();
            }
        }

        private void LayoutView_LayoutViewMouseMove(object sender, LayoutViewMouseMoveEventArgs e)
        {
            // Coordinates are shown only while the event reports items.
            if (e.layout != null && e.items.Count > 0)
            {
                ShowXY(e.layout);
            }
        }

        private void LayoutView_LayoutViewMouseDoubleClick(object sender, LayoutViewMouseDoubleClickEventArgs e)
        {
            // The property view is made visible first, because SetPropertyControl only fills a
            // visible form.
            ShowPropertyView(false);
            ShowProperty(e.layout ?? ((LayoutView)sender).ownerChildLayout, false);
        }

        private void LayoutView_LayoutOrItemPropertyCheck(object sender, LayoutOrItemPropertyCheckEventArgs e)
        {
            // The result of CheckLayoutOrItemProperty is handed back to the view through isRetOK.
            e.isRetOK = CheckLayoutOrItemProperty(true);
        }

        public void HideTextToolTip()
        {
            layoutViews.ForEach(v => v.HideTextToolTip());
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 子レイアウト（null は現在の子レイアウト）の選択中の項目のプロパティを表示する。
        /// 何も選択していなければ子レイアウトのプロパティ
        /// </summary>
        public void ShowProperty(ChildLayout clyt, bool isResetSmallForm = true)
        {
            // Nothing is shown without partner data, or without a current layout when clyt is
            // null.
            if (myPData == null) return;
            if (clyt == null)
            {
                Layout lyt = myPData.layoutManager.GetCurrentLayout();
                if (lyt == null) return;
                clyt = lyt.GetCurrentChildLayout();
            }
            ShowItemsProperty(clyt, GetPropertyItems(clyt));
            if (isResetSmallForm)
            {
                ResetSmallForm();
            }
        }

        /// <summary>
        /// グループ内で個別に選択された項目があればその項目、無ければ選択中の全項目
        /// </summary>
        private static List<LayoutItemBase> GetPropertyItems(ChildLayout clyt)
        {
            foreach (ItemGroup ig in clyt.GetActivedGroups())
            {
                foreach (ItemGroup ig2 in ig.GetAllGroups())
                {
                    // The first individually selected sub-group item takes the place of the whole
                    // selection.
                    if (!ig2.isTopGroup && ig2.isSecondActived && ig2.item != null)
                    {
                        return new List<LayoutItemBase>() { ig2.item };
                    }
                }
            }
            return clyt.GetActiveItems();
        }

        private void ShowItemsProperty(ChildLayout clyt, List<LayoutItemBase> items)
        {
            // With nothing selected, the child layout's own properties are shown.
            if (items.Count == 0)
            {
                LoadChildLayoutProperty(clyt);
                return;
            }
            Control c = null;
            if (items.Count == 1)
            {
                // ItemInput.Init does nothing while isInitAll is set: each newly shown item initialises it again.
                ItemInput.isInitAll = false;
                c = GetItemPropertyControl(items[0]);
                this.item = items[0];
            }
            else
            {
                this.item = null;
                // Several items share the font panel when any of them has a font; otherwise line
                // items share a line panel; otherwise the child layout's properties are shown.
                // this.item stays null for a multiple selection.
                List<IMyFont> fonts = items.OfType<IMyFont>().ToList();
                List<LineItem> lines = items.OfType<LineItem>().ToList();
                if (fonts.Count > 0)
                {
                    ifc.Init(fonts);
                    c = ifc;
                }
                else if (lines.Count > 0)
                {
                    ilnEx.Init(lines);
                    c = ilnEx;
                }
            }
            if (c == null)
            {
                LoadChildLayoutProperty(clyt);
                return;
            }
            SetPropertyControl(c, true);
            ShowXY(clyt);
        }

        /// <summary>
        /// 項目の種類に合ったプロパティパネルに項目を読み込んで返す
        /// </summary>
        private Control GetItemPropertyControl(LayoutItemBase it)
        {
            if (it is TextItem)
            {
                textProperty.Init((TextItem)it);
                return textProperty;
            }
            if (it is BarcodeItem)
            {
                barcodeProperty.Init((BarcodeItem)it);
                return barcodeProperty;
            }
            if (it is PriceItem)
            {
                PriceItem p = (PriceItem)it;
                // Price items with a tax type use the tax panel, and the others use the plain
                // price panel.
                if (p.item.tax.type != PriceType.None)
                {
                    taxProperty.Init(p);
                    return taxProperty;
                }
                priceProperty.Init(p);
                return priceProperty;
            }
            if (it is DateTimeItem)
            {
                DateTimeItem d = (DateTimeItem)it;
                if (d.item.timeType == TimeType.Date)
                {
                    dateProperty.Init(d);
                    return dateProperty;
                }
                timeProperty.Init(d);
                return timeProperty;
            }
            if (it is LineItem)
            {
                LineItem l = (LineItem)it;
                if (l.item.lineItemType == LineItemType.Line)
                {
                    lineProperty.Init(l);
                    return lineProperty;
                }
                rectangleProperty.Init(l);
                return rectangleProperty;
            }
            if (it is ImageItem)
            {
                imageProperty.Init((ImageItem)it);
                return imageProperty;
            }
            if (it is PresetNoItem)
            {
                presetNoProperty.Init((PresetNoItem)it);
                return presetNoProperty;
            }
            if (it is CounterItem)
            {
                counterProperty.Init((CounterItem)it);
                return counterProperty;
            }
            if (it is DiscountItem)
            {
                DiscountItem d = (DiscountItem)it;
                // Discount types not listed fall through to the IMyFont check below.
                switch (d.item.type)
                {
                    case DiscountItemType.OldPrice:
                    case DiscountItemType.NewPrice:
                        discPriceProperty.Init(d);
                        return discPriceProperty;
                    case DiscountItemType.PriceDisc:
                    case DiscountItemType.PercentDisc:
                        discSubProperty.Init(d);
                        return discSubProperty;
                    case DiscountItemType.Barcode:
                        discBarcodeProperty.Init(d);
                        return discBarcodeProperty;
                    case DiscountItemType.UserNo:
                        discUserProperty.Init(d);
                        return discUserProperty;
                }
            }
            // Any other item with a font uses the shared font panel; an item matching nothing
            // gives null, and the child layout is shown instead.
            if (it is IMyFont)
            {
                ifc.Init(new List<IMyFont>() { (IMyFont)it });
                return ifc;
            }
            return null;
        }

        /// <summary>
        /// 子レイアウトのプロパティを表示する
        /// </summary>
        public void LoadChildLayoutProperty(ChildLayout clyt)
        {
            this.item = null;
            childLytProperty.Init(clyt);
            SetPropertyControl(childLytProperty, false);
        }

        /// <summary>
        /// プロパティパネルを表示先（固定ならこのコントロールのパネル、そうでなければ表示中のプロパティ画面）に置く
        /// </summary>
        private void SetPropertyControl(Control c, bool isShowXY)
        {
            if (MainUISetting.isLockProperty)
            {
                // The panel is replaced only when a different one is shown, so the current one is
                // not removed and added again.
                if (!(propertyPanel.Controls.Count > 0 && propertyPanel.Controls[0] == c))
                {
                    propertyPanel.Controls.Clear();
                    c.Left = 0;
                    c.Top = 0;
                    propertyPanel.Controls.Add(c);
                }
                ICheckPropertyData chk = c as ICheckPropertyData;
                if (chk != null)
                {
                    // Read-only state is reapplied each time a panel is placed.
                    chk.SetReadOnlyUI();
                }
                label3.Visible = isShowXY;
                label4.Visible = isShowXY;
                xNumericUpDown.Visible = isShowXY;
                yNumericUpDown.Visible = isShowXY;
            }
            else if (propertyForm != null && !propertyForm.IsDisposed && propertyForm.Visible)
            {
                // Placed in the form only while it is visible; a hidden or missing form receives
                // no panel.
                propertyForm.SetPropertyControl(c, isShowXY);
                propertyForm.SetNeo10Show();
            }
        }

        /// <summary>
        /// 選択中のグループが１つならその座標を X/Y 欄に表示する
        /// </summary>
        private void ShowXY(ChildLayout clyt)
        {
            List<ItemGroup> groups = clyt.GetActivedGroups();
            bool one = groups.Count == 1;
            // With no group or several groups selected, 0, 0 is shown.
            short x = one ? (short)groups[0].x : (short)0;
            short y = one ? (short)groups[0].y : (short)0;
            if (MainUISetting.isLockProperty)
            {
                // isAutoXY keeps the TextChanged handlers from moving the group while the values
                // are set; the values are clamped to the boxes' ranges.
                isAutoXY = true;
                xNumericUpDown.Value = Math.Max(xNumericUpDown.Minimum, Math.Min(xNumericUpDown.Maximum, x));
                yNumericUpDown.Value = Math.Max(yNumericUpDown.Minimum, Math.Min(yNumericUpDown.Maximum, y));
                isAutoXY = false;
                // The boxes are editable only with edit rights and exactly one unlocked group.
                bool edit = myPData.passwordManager.IsEnableEditAll() && one && !groups[0].isLock;
                xNumericUpDown.Enabled = edit;
                yNumericUpDown.Enabled = edit;
            }
            else if (propertyForm != null && !propertyForm.IsDisposed)
            {
                propertyForm.GetXYFromLayout(x, y);
            }
        }

        /// <summary>
        /// X/Y 欄の値で選択中のグループを移動する。移動したら true
        /// </summary>
        public bool SetXYToLayout()
        {
            if (myPData == null || !myPData.passwordManager.IsEnableEditAll()) return false;
            short x, y;
            if (MainUISetting.isLockProperty)
            {
                // The text is parsed instead of Value because this runs from TextChanged; text
                // that is not a short number moves nothing.
                if (!short.TryParse(xNumericUpDown.Text, out x) || !short.TryParse(yNumericUpDown.Text, out y)) return false;
            }
            else
            {
                if (propertyForm == null) return false;
                propertyForm.SetXYToLayout(out x, out y);
            }
            Layout lyt = myPData.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            List<ItemGroup> groups = clyt.GetActivedGroups();
            if (groups.Count != 1 || groups[0].isLock) return false;
            // An unchanged position returns false without moving, so the caller records no undo
            // step.
            if (groups[0].x == x && groups[0].y == y) return false;
            groups[0].MoveTo(x, y);
            // Both up-link sets are reset after the move, then the view is redrawn.
            clyt.freeSize.ResetItemUpLink();
            clyt.freeBarcode.ResetItemUpLink();
            RefreshLayoutView(lyt.header.id, clyt.cid);
            return true;
        }

        private void XNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoXY) return;
            if (SetXYToLayout())
            {
                // The undo step is recorded only when the group actually moved.
                MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
            }
        }

        private void YNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoXY) return;
            if (SetXYToLayout())
            {
                MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
            }
        }

        /// <summary>
        /// プロパティの表示先を表示する。固定なら項目一覧側のパネル、そうでなければプロパティ画面。
        /// isResetLoc が true なら画面を既定の位置に置く
        /// </summary>
        public void ShowPropertyView(bool isResetLoc)
        {
            if (MainUISetting.isLockProperty)
            {
                // In locked mode the item view is opened, and the setting saved, if it was closed;
                // no form is used.
                if (!MainUISetting.isShowItemView)
                {
                    MainUISetting.isShowItemView = true;
                    MainUISetting.Write();
                    ResetPropertyView(true);
                }
                return;
            }
            MainFormNeoX form = MainFormNeoX.GetForm();
            if (propertyForm == null || propertyForm.IsDisposed)
            {
                propertyForm = new PropertyForm();
                propertyForm.ownerControl = this;
                propertyForm.StartPosition = FormStartPosition.Manual;
                // A new form goes to the default spot when asked, or when no position is saved
                // (both 0).
                isResetLoc = isResetLoc || (MainUISetting.propertyFormX == 0 && MainUISetting.propertyFormY == 0);
            }
            if (isResetLoc)
            {
                // The right edge sits 40 pixels in from the main form's width: a 1600-wide main
                // form and a 400-wide property form give x 1160, and narrow forms clamp to 0.
                propertyForm.MoveTo(Math.Max(0, form.Width - propertyForm.Width - 40), 120);
            }
            else if (!propertyForm.Visible)
            {
                // A hidden existing form reopens at the saved position, and a visible one is not
                // moved.
                propertyForm.MoveTo(MainUISetting.propertyFormX, MainUISetting.propertyFormY);
            }
            if (!propertyForm.Visible)
            {
                propertyForm.Show(form);
            }
        }

        /// <summary>
        /// プロパティの表示先を切り替える（true:このコントロールに固定 / false:プロパティ画面に分離）
        /// </summary>
        public void ShiftPropertyView(bool isLock)
        {
            MainUISetting.isLockProperty = isLock;
            if (isLock)
            {
                MainUISetting.isShowItemView = true;
                if (propertyForm != null && !propertyForm.IsDisposed)
                {
                    // The panel is taken out of the form and the form is hidden; ShowProperty
                    // below places the panel in the locked panel.
                    propertyForm.RemovePropertyControl();
                    propertyForm.Hide();
                }
            }
            else
            {
                // Unlocking empties the locked panel; ShowPropertyView and ShowProperty below move
                // the panel to the form.
                propertyPanel.Controls.Clear();
            }
            // The setting is saved and sizes are recalculated before the panel is shown in its new
            // place.
            MainUISetting.Write();
            InitControlSize();
            if (!isLock)
            {
                ShowPropertyView(false);
            }
            ShowProperty(null, false);
        }

        private void unLockPropertyButton_Click(object sender, EventArgs e)
        {
            // Leaving locked mode is refused while the current property data fails its check.
            if (!CheckLayoutOrItemProperty(true)) return;
            ShiftPropertyView(false);
        }

        #endregion

        #region 小プロパティ画面

        /// <summary>
        /// 選択中の項目に合わせて小プロパティ画面（文字・線の簡易設定）を表示する
        /// </summary>
        private void ShowSmallForm()
        {
            // With no font or line item selected, the small form is closed instead.
            if (!SetSmallPropertyControl())
            {
                ClearExtItemsProperty();
                return;
            }
            if (!smallPropertyForm.Visible)
            {
                // A newly shown small form opens 16 pixels right of and below the cursor; an open
                // one stays where it is.
                Point p = Cursor.Position;
                smallPropertyForm.StartPosition = FormStartPosition.Manual;
                smallPropertyForm.Location = new Point(p.X + 16, p.Y + 16);
                smallPropertyForm.Show(MainFormNeoX.GetForm());
            }
        }

        private bool SetSmallPropertyControl()
        {
            if (myPData == null) return false;
            Layout lyt = myPData.layoutManager.GetCurrentLayout();
            if (lyt == null) return false;
            List<LayoutItemBase> items = GetPropertyItems(lyt.GetCurrentChildLayout());
            List<IMyFont> fonts = items.OfType<IMyFont>().ToList();
            List<LineItem> lines = items.OfType<LineItem>().ToList();
            Control c = null;
            // Font items win over line items, as in the main panel; ifcEx and iln are fields
            // separate from the ifc and ilnEx used by ShowItemsProperty.
            if (fonts.Count > 0)
            {
                ifcEx.Init(fonts);
                c = ifcEx;
            }
            else if (lines.Count > 0)
            {
                iln.Init(lines);
                c = iln;
            }
            if (c == null) return false;
            // The form is created on first use, and again after it has been disposed.
            if (smallPropertyForm == null || smallPropertyForm.IsDisposed)
            {
                smallPropertyForm = new SmallPropertyForm();
            }
            // The control is set only when it differs from the form's current one.
            if (smallPropertyForm.GetPropertyControl() != c)
            {
                smallPropertyForm.SetPropertyControl(c);
            }
            return true;
        }

        /// <summary>
        /// 小プロパティ画面が表示中なら、選択中の項目に合わせて更新する（対象が無ければ閉じる）
        /// </summary>
        public void ResetSmallForm()
        {
            // Only an open small form is updated; a closed one stays closed.
            if (smallPropertyForm == null || smallPropertyForm.IsDisposed || !smallPropertyForm.Visible) return;
            if (!SetSmallPropertyControl())
            {
                smallPropertyForm.Hide();
            }
        }

        /// <summary>
        /// 小プロパティ画面を閉じる
        /// </summary>
        public void ClearExtItemsProperty()
        {
            if (smallPropertyForm != null && !smallPropertyForm.IsDisposed && smallPropertyForm.Visible)
            {
                smallPropertyForm.Hide();
            }
        }

        #endregion

        #region 表示スタイル

        /// <summary>
        /// 項目一覧の開閉ボタンの向きを表示スタイルに合わせる
        /// </summary>
        private void ResetButtonStyle()
        {
            if (itemsButton == null) return;
            MainViewStyleSetting.LayoutPresetViewStyle prSize = MainViewStyleSetting.GetViewStyle();
            // A layoutPresetStyle of 1 takes the horizontal button style, and any other value the
            // vertical one.
            itemsButton.ResetStyle(prSize.layoutPresetStyle == 1 ? ItemsViewButton.horStyle : ItemsViewButton.verStyle);
        }

        /// <summary>
        /// 項目一覧（とプロパティ）パネルを開く／閉じる
        /// </summary>
        private void ResetPropertyView(bool isShow)
        {
            if (itemsButton != null)
            {
                itemsButton.isShow = isShow;
            }
            // In NormalOnlyPreset style only the button state is updated.
            if (MainViewStyleSetting.style == LayoutPresetStyle.NormalOnlyPreset) return;
            MainViewStyleSetting.LayoutPresetViewStyle prSize = MainViewStyleSetting.GetViewStyle();
            viewShowPanel.Visible = isShow;
            splitter1.Enabled = isShow;
            // Style 1 sizes the panel by height and the others by width; when closed, it shrinks
            // to the button panel's size.
            if (prSize.layoutPresetStyle == 1)
            {
                viewPanel.Height = isShow ? GetViewSize() : buttonPanel.Height;
            }
            else
            {
                viewPanel.Width = isShow ? GetViewSize() : buttonPanel.Width;
            }
        }

        private void Bb_StatusChanged(object sender, EventArgs e)
        {
            // The button's new state is saved to the settings before the panel is resized.
            MainUISetting.isShowItemView = itemsButton.isShow;
            MainUISetting.Write();
            ResetPropertyView(itemsButton.isShow);
        }

        #endregion
    }
}
