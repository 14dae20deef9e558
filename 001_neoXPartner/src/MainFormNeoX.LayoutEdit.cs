/*
 * Implements the layout-editing commands of the main form: appending or inserting blank, discount,
 * copy-type and Beef-type layouts, importing a discount layout file, creating a Teltavik print
 * layout, and copying an item group. Most commands run the same sequence: hide selection marks,
 * fetch the current PartnerData, choose a label, create the layout in the layout manager, mirror
 * it in the LayoutControl, make it current, create and load a preset, select it, recompute data,
 * redraw, and record one undo step. State is shared through the DataCenter and
 * MainFormNeoX.GetForm() accessors and the undo member. The discount commands replace an empty
 * current layout by reusing its ID, and they pass the removed layout and preset to undo before
 * disposing them.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace neoXPartner
{
    public partial class MainFormNeoXMethod
    {
        public partial class LayoutEdit
        {
            /// <summary>
            /// 新規レイアウトを追加する
            /// </summary>
            public void NewLayout()
            {
                // form and mainform both come from MainFormNeoX.GetForm(). The later steps use
                // form to reach the layout control, to load the preset and to redraw.
                MainFormNeoX form = MainFormNeoX.GetForm();
                MainFormNeoX mainform = MainFormNeoX.GetForm();
                {
                    // Selection marks on all existing layouts are hidden first. The SelectLayout
                    // call near the end then marks the new layout.
                    mainform.GetLayoutControl().HideAllSelectLayout();
                }
                // ラベルデータの取得
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                // pdata.et is refreshed from DataCenter, so LoadLayout and RefreshData below
                // receive the EncodeTransfer object that DataCenter currently holds.
                pdata.et = DataCenter.GetET();
                Layout cur_layout = pdata.layoutManager.GetCurrentLayout();

                // Text tool tips are hidden on the existing layouts before a layout is added to
                // the list.
                pdata.layoutManager.HideAllTextToolTip();

                // 外部図面とその他で処理を分岐
                PartnerLabel label = null;
                LayoutList layouts = pdata.layoutManager.GetLayoutList();
                Layout current_layout = pdata.layoutManager.GetCurrentLayout();
                // The label is chosen in three steps. First, when the current layout is a discount
                // layout, the user must pick a label in NewLabelForm. Cancelling that dialog
                // returns at once, before any layout is created and before the ribbon reset at the
                // end.
                if (current_layout.IsDiscLayout())
                {
                    label = NewLabel();
                    if (label == null)
                        return;
                }
                // Second, when no label has been chosen yet, the label of the current child layout
                // is looked up by its labelGid. A null lookup result moves on to the default
                // label.
                if (label == null && current_layout != null)
                {
                    label = pdata.labelManager.GetLabelByGid(current_layout.GetCurrentChildLayout().header.labelGid);
                }
                if (label == null)
                {
                    // Third, the default label is the last fallback. It is added to the label list
                    // only when no label with the same gid is already present, so the list never
                    // gets a second entry for one gid.
                    label = pdata.labelManager.GetDefaultLabel();
                    if (!pdata.labelManager.ContainsLabel(label.label.gid))
                    {
                        pdata.labelManager.labels.Add(label);
                    }
                }
                // レイアウトの作成
                Layout layout = pdata.layoutManager.NewLayout(label.label.gid, LayoutType.None);
                // childLayout stays null when NewLayout returns null. In that case the whole block
                // is skipped and only the ribbon reset runs.
                ChildLayout childLayout = null;
                if (layout != null)
                {
                    LayoutControl layoutControl = form.GetLayoutControl();
                    // The child layout is taken with the argument 100 (marked MM). All later
                    // configuration, data refresh and redraw in this method act on this one child
                    // layout.
                    childLayout = layout.GetChildLayout(100 /* MM */); // PEND 暫定対応 PaperSize.DeafultPaperSizemmにすると不正値になるため
                    // ラベル情報によってレイアウト情報の初期設定を行わせる
                    if (label.label.isFreesizeLabel)
                    {
                        // For a free-size label, the child is flagged as free size, free-size
                        // editing is switched on, the print mode becomes PeelOff and cutPage is
                        // set to 1. This happens before LoadLayout, so the control loads the
                        // layout with these settings already in place.
                        childLayout.header.isFreeSize = true;
                        childLayout.freeSize.SetEditting(true);
                        childLayout.printSetting.printMode = neoXPrintMode.PeelOff;
                        childLayout.printSetting.cutPage = 1;
                    }
                    // レイアウト情報の初期設定:サイズ調整
                    layoutControl.LoadLayout(layout, pdata.et);
                    // アクティブレイアウトの変更
                    pdata.layoutManager.currentLayoutId = layout.header.id;
                    // プリセットの作成
                    Preset preset = pdata.presetManager.NewPreset(layout.header.id);
                    if (preset != null)
                    {
                        form.LoadPreset(preset);
                    }
                    // Selection happens after currentLayoutId is set and the preset is loaded. By
                    // then the new layout is both the active layout in the manager and the
                    // selected one in the control.
                    layoutControl.SelectLayout(layout.header.id, -1);
                    // データの計算
                    Preset calPreset = pdata.GetPreset(pdata.layoutManager.currentLayoutId);
                    // The preset used for calculation is fetched back through pdata.GetPreset with
                    // the new current ID, rather than taken from the NewPreset return value. The
                    // second argument is fixed at 0, as its inline comment states.
                    childLayout.RefreshData(calPreset, 0 /* 0固定で */, pdata.tableManager, pdata.et);
                    // レイアウトの再描画
                    form.RefreshLayoutView(layout.header.id, childLayout.cid, true);
                    // The new layout and its preset are recorded together as a single undo entry,
                    // after the redraw has finished.
                    undo.AddSingleLayout(new IUndoData[] { layout, calPreset });
                }
                // The ribbon is reset on every path that reaches this point, including when
                // NewLayout returned null. The early return after a cancelled NewLabel skips it.
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }

            

            /// <summary>
            /// Shows NewLabelForm modally, owned by the main form, with isRunFirst off and isKeyEsc
            /// on. It returns the chosen label only when the dialog ends with OK, and null
            /// otherwise; every caller treats null as a cancel. The using declaration disposes the
            /// form after the label has been read.
            /// </summary>
            private PartnerLabel NewLabel()
            {
                PartnerLabel pLabel = null;
                using NewLabelForm fmNewLabel = new NewLabelForm();
                fmNewLabel.isRunFirst = false;
                fmNewLabel.isKeyEsc = true;
                if (fmNewLabel.ShowDialog(MainFormNeoX.GetForm()) == System.Windows.Forms.DialogResult.OK)
                {
                    pLabel = fmNewLabel.label;
                }
                return pLabel;
            }
            /// <summary>
            /// 選択レイアウトの前に、新規レイアウトを挿入する
            /// </summary>
            public void InsertLayout()
            {
                // Same flow as NewLayout, except that the new layout is placed relative to the
                // current layout instead of being appended. The summary places it before the
                // selected layout.
                MainFormNeoX form = MainFormNeoX.GetForm();
                MainFormNeoX mainform = MainFormNeoX.GetForm();
                {
                    mainform.GetLayoutControl().HideAllSelectLayout();
                }
                // ラベルデータの取得
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                pdata.et = DataCenter.GetET();
                pdata.layoutManager.HideAllTextToolTip();
                // 外部図面とその他で処理を分岐
                PartnerLabel label = null;
                Layout cur_layout = pdata.layoutManager.GetCurrentLayout();
                // The label is chosen exactly as in NewLayout: a discount current layout asks the
                // user (cancel aborts), then the current child layout's label is tried, then the
                // default label, which is added to the list if its gid is missing.
                if (cur_layout.IsDiscLayout())
                {
                    label = NewLabel();
                    if (label == null)
                        return;
                }
                if (label == null && cur_layout != null)
                {
                    label = pdata.labelManager.GetLabelByGid(cur_layout.GetCurrentChildLayout().header.labelGid);
                }
                if (label == null)
                {
                    label = pdata.labelManager.GetDefaultLabel();
                    if (!pdata.labelManager.ContainsLabel(label.label.gid))
                    {
                        pdata.labelManager.labels.Add(label);
                    }
                }
                // 現在のレイアウトIDを取得
                int curLayoutId = pdata.layoutManager.currentLayoutId;
                // レイアウトの作成（レイアウトマネージャにも登録）
                Layout layout = pdata.layoutManager.InsertNewLayout(curLayoutId, label.label.gid, LayoutType.None);
                ChildLayout childLayout = null;
                if (layout != null)
                {
                    // curLayoutId was read before currentLayoutId is overwritten with the new ID.
                    // InsertNewLayout and layoutControl.InsertLayout both use this old ID as the
                    // anchor, so the manager and the view put the new layout at the same position.
                    LayoutControl layoutControl = form.GetLayoutControl();
                    childLayout = layout.GetChildLayout(100 /* MM */); // PEND 暫定対応 PaperSize.DeafultPaperSizemmにすると不正値になるため
                    // ラベル情報によってレイアウト情報の初期設定を行わせる
                    if (label.label.isFreesizeLabel)
                    {
                        // The free-size setup matches NewLayout. It runs before
                        // layoutControl.InsertLayout, so the inserted view reflects these
                        // settings.
                        childLayout.header.isFreeSize = true;
                        childLayout.freeSize.SetEditting(true);
                        childLayout.printSetting.printMode = neoXPrintMode.PeelOff;
                        childLayout.printSetting.cutPage = 1;
                    }
                    // レイアウトエリアにレイアウトを挿入 
                    layoutControl.InsertLayout(curLayoutId, layout, pdata.et);
                    // アクティブレイアウトの変更
                    pdata.layoutManager.currentLayoutId = layout.header.id;
                    // プリセットの作成
                    Preset preset = pdata.presetManager.NewPreset(layout.header.id);
                    if (preset != null)
                    {
                        form.LoadPreset(preset);
                    }
                    layoutControl.SelectLayout(layout.header.id, -1);
                    // データの計算
                    Preset calPreset = pdata.GetPreset(pdata.layoutManager.currentLayoutId);
                    childLayout.RefreshData(calPreset, 0 /* 0固定で */, pdata.tableManager, pdata.et);
                    // レイアウトの再描画
                    form.RefreshLayoutView(layout.header.id, childLayout.cid, true);
                    // One undo step covers the inserted layout and the preset that pdata returns
                    // for it.
                    undo.AddSingleLayout(new IUndoData[] { layout, calPreset });
                }
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }

            /// <summary>
            /// 新規の値引きレイアウトを追加する
            /// </summary>
            public void NewDiscountLayout()
            {
                // Shows DiscountWizardForm. On OK the method either builds a discount layout from
                // the wizard options or imports a file named by ImportLayoutFileName. The wait
                // cursor is set before the dialog opens and restored at the end on both the OK and
                // cancel paths.
                MainFormNeoX mainform = MainFormNeoX.GetForm();
                {
                    mainform.GetLayoutControl().HideAllSelectLayout();
                }
                // パーツデータの取得
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();

                // フォントマネージャの取得
                FontManager fmgr = pdata.fontManager;
                // レイアウトリストの取得
                LayoutList layouts = pdata.GetLayoutList();
                // メインフォームの取得
                MainFormNeoX mform = MainFormNeoX.GetForm();
                // レイアウトコントロールの取得
                LayoutControl lcontrol = mform.GetLayoutControl();
                // 文字コード変換情報の取得
                EncodeTransfer et = DataCenter.GetET();

                // カーソルを変更
                mform.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                // ラベルデータの取得
                pdata.layoutManager.HideAllTextToolTip();

                using DiscountWizardForm form_v = new DiscountWizardForm();
                // The wizard is shown without an owner window. Any result other than OK goes to
                // the else branch, which only reloads fonts.
                if (form_v.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Layout delLyt = null;
                    Preset delpst = null;
                    // A null ImportLayoutFileName selects the wizard path; any other value is
                    // treated as a file path to import.
                    if (form_v.ImportLayoutFileName == null)
                    {//値引きウィザードから来た場合
                        Layout curLyt = pdata.layoutManager.GetCurrentLayout();
                        ChildLayout curChildLyt = curLyt.GetCurrentChildLayout();

                        // 現在のレイアウトＩＤを取得
                        int insertPosId = curLyt.header.id;

                        // Finds the list index of the current layout by comparing header IDs. When
                        // no ID matches, the index defaults to the last position, Count - 1.
                        int insertPos = layouts.layouts.Count - 1;
                        for (int i = 0; i < layouts.layouts.Count; i++)
                        {
                            if (layouts.layouts[i].header.id == curLyt.header.id)
                            {//現在選択しているレイアウトが、どこにあるか探す。見つかったら、レイアウト番号を一時保管
                                insertPos = i;
                                break;
                            }
                        }
                        // 現在のレイアウトが空なら置換するので削除し、そうでなければ末尾に追加する
                        if (curLyt.IsEmptyItems())
                        {
                            // A current layout with no items is replaced. insertPosId becomes the
                            // ID of the layout after it, and the layout is removed from the list,
                            // the view and the preset manager. The removed layout and preset are
                            // kept for undo. For example, if the second of three layouts is empty,
                            // insertPosId becomes the third layout's ID and the new layout goes in
                            // front of it.
                            insertPosId = pdata.layoutManager.GetNextLayoutId(curLyt.header.id);// 現在のレイアウトＩＤの１つ後ろのレイアウトを保持
                            layouts.DeleteLayout(curLyt.header.id);// レイアウトデータの削除
                            lcontrol.DeleteLayoutView(curLyt.header.id, -1);// Picture/PictureBox等を削除
                            delLyt = curLyt;
                            delpst = pdata.presetManager.GetPreset(curLyt.header.id);
                            pdata.presetManager.DeletePreset(curLyt.header.id);
                        }
                        else
                        {
                            // A non-empty current layout is kept. insertPosId -1 then sends the
                            // new layout to the end of the list.
                            insertPosId = -1;
                        }

                        // The layout is built directly rather than through
                        // layoutManager.NewLayout. When a layout was replaced, its ID is reused;
                        // otherwise a free number comes from GetAFreeLayoutNo. The wizard's label
                        // is registered only if its gid is not already in the label list.
                        Layout layout = new Layout();
                        // 親オブジェクト追加
                        layout.owner = pdata.layoutManager;
                        // フリーID
                        layout.header.id = delLyt == null ? pdata.layoutManager.GetAFreeLayoutNo(pdata.currentSystemId, null, false) : delLyt.header.id;
                        // 指定コントロール情報の設定（None)
                        layout.header.dataSystem = DataSystemEnum.None;
                        // 作成
                        // ウィザードで作ったラベルを登録
                        if (!pdata.labelManager.ContainsLabel(form_v.Option.Label.Label.label.gid))
                            pdata.labelManager.labels.Add(form_v.Option.Label.Label);
                        // InitDiscountLayout fills the layout from the wizard Option and returns
                        // its preset. The preset is then given the preset manager as owner and
                        // appended to presets directly. The caption is built next and then made
                        // distinct from existing layout names.
                        Preset preset = layout.InitDiscountLayout(et, form_v.Option);
                        // 親オブジェクト追加
                        preset.owner = pdata.presetManager;
                        // 登録
                        pdata.presetManager.presets.Add(preset);

                        // タイトルの作成
                        layout.header.caption = pdata.layoutManager.GetLayoutCaption(layout, et, pdata.currentSystemId);
                        // 同じ図面名があればタイトルを変更
                        layout.header.caption = pdata.layoutManager.GetDifferentLayoutCaption(layout, et);

                        // 登録
                        if (insertPosId > 0)
                        {//置換の場合
                            // Only a positive insertPosId inserts, in front of that ID, in both
                            // the manager and the control. The value -1, or any non-positive ID
                            // returned by GetNextLayoutId, appends instead.
                            pdata.layoutManager.InsertLayout(insertPosId, layout);
                            lcontrol.InsertLayout(insertPosId, layout, et);
                        }
                        else
                        {
                            // Append branch: the layout is added to the end of the list and loaded
                            // into the control.
                            layouts.AddLayout(layout);
                            lcontrol.LoadLayout(layout, et);
                        }

                        // Input items and preset data are initialised only after the layout is
                        // registered and present in the control, and before it is selected and its
                        // preset is loaded.
                        layout.InitDiscountInputItemAndPreset(et);
                        // 新規レイアウトをアクティブにする
                        lcontrol.SelectLayout(layout.header.id, -1);
                        // Preset情報の読み込み
                        mform.LoadPreset(preset);
                        // 表示しているレイアウト情報を再描画する
                        mform.PresetRefreshCurrentLayoutView(preset, 0);

                        // The undo entry holds the new layout, its preset, and the removed layout
                        // and preset. The last two are null unless an empty layout was replaced.
                        // The removed objects are disposed only after they are recorded.
                        undo.AddSingleLayout(new IUndoData[] { layout, preset, delLyt, delpst });
                        if (delLyt != null)
                            delLyt.Dispose();
                        if (delpst != null)
                            delpst.Dispose();

                        // User and custom fonts are reloaded after the wizard path. The cancel
                        // branch does the same.
                        fmgr.ReloadDLLUserAndCustomFont();
                    }
                    else
                    {
                        // ファイル情報の取得
                        FileInfo fileInfo = new FileInfo(form_v.ImportLayoutFileName);
                        // 現在のレイアウトの取得
                        Layout curLyt = pdata.layoutManager.GetCurrentLayout();
                        // If the chosen file does not exist, nothing is imported and no message is
                        // shown. The cursor and ribbon are still reset below.
                        ChildLayout curChildLyt = curLyt.GetCurrentChildLayout();
                        // ファイルの存在チェック
                        if (fileInfo.Exists)
                        {
                            // 値引きヘッドスリップファイル読込
                            ImportDiscLayout(fileInfo.FullName, out delLyt, out delpst, -1);
                            {
                                // ImportDiscLayout ends by selecting the imported layout, so
                                // GetCurrentLayout returns it here. The wizard's Step7 option is
                                // then written onto it. Passing -1 means the import appends,
                                // unless it replaces an empty current layout.
                                Layout layout = pdata.layoutManager.GetCurrentLayout();
                                form_v.Option.Step7.Option.WriteToLayout(layout);
                                Preset preset = pdata.GetPreset(layout.header.id);
                                // The same four-slot undo entry is used as in the wizard branch,
                                // with the removed layout and preset taken from ImportDiscLayout's
                                // out parameters.
                                undo.AddSingleLayout(new IUndoData[] { layout, preset, delLyt, delpst });
                                if (delLyt != null)
                                    delLyt.Dispose();
                                if (delpst != null)
                                    delpst.Dispose();
                            }
                        }
                    }
                }
                else
                {
                    // On cancel, fonts are reloaded from the current partner data and no layout
                    // changes are made.
                    DataCenter.GetData().GetCurrentPartnerData().fontManager.ReloadDLLUserAndCustomFont();
                }

                // The cursor is restored and the ribbon buttons are reset on both the OK and the
                // cancel paths.
                mform.Cursor = System.Windows.Forms.Cursors.Default;
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }

            /// <summary>
            /// 選択レイアウトの前に、新規の値引きレイアウトを挿入する
            /// </summary>
            public void InsertDiscountLayout()
            {
                // Same as NewDiscountLayout, except where the new discount layout goes when the
                // current layout is kept. There is no branch that sets insertPosId to -1, so it
                // stays at the current layout's ID.
                MainFormNeoX form = MainFormNeoX.GetForm();
                MainFormNeoX mainform = MainFormNeoX.GetForm();
                {
                    mainform.GetLayoutControl().HideAllSelectLayout();
                }
                // パーツデータの取得
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();

                // フォントマネージャの取得
                FontManager fmgr = pdata.fontManager;
                // レイアウトリストの取得
                LayoutList layouts = pdata.GetLayoutList();
                // メインフォームの取得
                MainFormNeoX mform = MainFormNeoX.GetForm();
                // レイアウトコントロールの取得
                LayoutControl lcontrol = mform.GetLayoutControl();
                // 文字コード変換情報の取得
                EncodeTransfer et = DataCenter.GetET();

                // カーソルを変更
                mform.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                // ラベルデータの取得
                pdata.layoutManager.HideAllTextToolTip();

                using DiscountWizardForm form_v = new DiscountWizardForm();
                if (form_v.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Layout delLyt = null;
                    Preset delpst = null;
                    if (form_v.ImportLayoutFileName == null)
                    {//値引きウィザードから来た場合
                        // The current layout's ID is taken as the default insertion anchor. The
                        // index search below works the same way as in NewDiscountLayout.
                        Layout curLyt = pdata.layoutManager.GetCurrentLayout();
                        ChildLayout curChildLyt = curLyt.GetCurrentChildLayout();

                        // 現在のレイアウトＩＤを取得
                        int insertPosId = curLyt.header.id;

                        int insertPos = layouts.layouts.Count - 1;
                        for (int i = 0; i < layouts.layouts.Count; i++)
                        {
                            if (layouts.layouts[i].header.id == curLyt.header.id)
                            {//現在選択しているレイアウトが、どこにあるか探す。見つかったら、レイアウト番号を一時保管
                                insertPos = i;
                                break;
                            }
                        }
                        //現在のレイアウト[何もしていない]かつ[挿入位置のレイアウト]なら 置換(新規値引きレイアウト：挿入前レイアウトに置換)するので、レイアウトを削除(→新規値引きレイアウトを挿入時)
                        if (curLyt.IsEmptyItems())
                        {
                            // Replacement of an empty current layout is identical to
                            // NewDiscountLayout. Here insertPosId moves from the current ID to the
                            // next layout's ID.
                            insertPosId = pdata.layoutManager.GetNextLayoutId(curLyt.header.id);// 現在のレイアウトＩＤの１つ後ろのレイアウトを保持
                            layouts.DeleteLayout(curLyt.header.id);// レイアウトデータの削除
                            lcontrol.DeleteLayoutView(curLyt.header.id, -1);// Picture/PictureBox等を削除
                            delLyt = curLyt;
                            delpst = pdata.presetManager.GetPreset(curLyt.header.id);
                            pdata.presetManager.DeletePreset(curLyt.header.id);
                        }

                        // The ID is reused from the removed layout, or taken from GetAFreeLayoutNo
                        // when nothing was removed.
                        Layout layout = new Layout();
                        // 親オブジェクト追加
                        layout.owner = pdata.layoutManager;
                        // フリーID
                        layout.header.id = delLyt == null ? pdata.layoutManager.GetAFreeLayoutNo(pdata.currentSystemId, null, false) : delLyt.header.id;//挿入の場合(値引きレイアウトを挿入後に表示させる場合)
                        // 指定コントロール情報の設定（None)
                        layout.header.dataSystem = DataSystemEnum.None;
                        // 作成
                        // ウィザードで作ったラベルを登録
                        if (!pdata.labelManager.ContainsLabel(form_v.Option.Label.Label.label.gid))
                            pdata.labelManager.labels.Add(form_v.Option.Label.Label);
                        // Building the discount content from the wizard Option and registering its
                        // preset match NewDiscountLayout.
                        Preset preset = layout.InitDiscountLayout(et, form_v.Option);
                        // 親オブジェクト追加
                        preset.owner = pdata.presetManager;
                        // 登録
                        pdata.presetManager.presets.Add(preset);

                        // タイトルの作成
                        layout.header.caption = pdata.layoutManager.GetLayoutCaption(layout, et, pdata.currentSystemId);
                        // 同じ図面名があればタイトルを変更
                        layout.header.caption = pdata.layoutManager.GetDifferentLayoutCaption(layout, et);

                        // 登録
                        if (insertPosId > 0)
                        {//挿入の場合('値引きレイアウトを挿入後に表示される場合')
                            // With a kept current layout, insertPosId is that layout's own ID, so
                            // the new discount layout lands in front of the selected one. For
                            // example, with IDs 4, 7, 9 and 7 selected and non-empty, the order
                            // becomes 4, new, 7, 9. Only when the ID is not positive does the
                            // layout fall back to appending.
                            pdata.layoutManager.InsertLayout(insertPosId, layout);//insertPosIdの前に挿入(挿入した値引きレイアウトが表示される)
                            lcontrol.InsertLayout(insertPosId, layout, et);
                        }
                        else
                        {
                            layouts.AddLayout(layout);
                            lcontrol.LoadLayout(layout, et);
                        }

                        // Input items and the preset are initialised after the layout is
                        // registered and placed in the view, as in NewDiscountLayout.
                        layout.InitDiscountInputItemAndPreset(et);
                        // 新規レイアウトをアクティブにする
                        lcontrol.SelectLayout(layout.header.id, -1);
                        // Preset情報の読み込み
                        mform.LoadPreset(preset);
                        // 表示しているレイアウト情報を再描画する
                        mform.PresetRefreshCurrentLayoutView(preset,0);

                        // The undo entry and the disposal of the removed layout and preset follow
                        // the same order as in NewDiscountLayout.
                        undo.AddSingleLayout(new IUndoData[] { layout, preset, delLyt, delpst });
                        if (delLyt != null)
                            delLyt.Dispose();
                        if (delpst != null)
                            delpst.Dispose();

                        fmgr.ReloadDLLUserAndCustomFont();
                    }
                    else
                    {
                        // ファイル情報の取得
                        FileInfo fileInfo = new FileInfo(form_v.ImportLayoutFileName);
                        // 現在のレイアウトの取得
                        Layout curLyt = pdata.layoutManager.GetCurrentLayout();
                        ChildLayout curChildLyt = curLyt.GetCurrentChildLayout();
                        // ファイルの存在チェック
                        if (fileInfo.Exists)
                        {
                            // 値引きヘッドスリップファイル読込
                            ImportDiscLayout(fileInfo.FullName, out delLyt, out delpst, pdata.layoutManager.currentLayoutId);
                            {
                                // The import receives currentLayoutId, so ImportDiscLayout uses
                                // the current layout as its anchor and inserts in front of it,
                                // unless that layout is empty and gets replaced.
                                Layout layout = pdata.layoutManager.GetCurrentLayout();
                                form_v.Option.Step7.Option.WriteToLayout(layout);
                                Preset preset = pdata.GetPreset(layout.header.id);
                                undo.AddSingleLayout(new IUndoData[] { layout, preset, delLyt, delpst });
                                if (delLyt != null)
                                    delLyt.Dispose();
                                if (delpst != null)
                                    delpst.Dispose();
                            }
                        }
                    }
                }
                else
                {
                    // On cancel, fonts are reloaded and the layout list is left unchanged.
                    DataCenter.GetData().GetCurrentPartnerData().fontManager.ReloadDLLUserAndCustomFont();
                }

                mform.Cursor = System.Windows.Forms.Cursors.Default;
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }

            /// <summary>
            /// 新規レイアウトの挿入
            /// 媒体型のコピー机能
            /// </summary>
            public void NewCopyLayout()
            {
                // Adds a layout of type CopyLayout at the end. The label is chosen as in
                // NewLayout, including the abort when the NewLabel dialog is cancelled.
                MainFormNeoX form = MainFormNeoX.GetForm();
                MainFormNeoX mainform = MainFormNeoX.GetForm();
                {
                    mainform.GetLayoutControl().HideAllSelectLayout();
                }
                // ラベルデータの取得
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                pdata.et = DataCenter.GetET();
                Layout cur_layout = pdata.layoutManager.GetCurrentLayout();
                pdata.layoutManager.HideAllTextToolTip();

                // 外部図面とその他で処理を分岐
                PartnerLabel label = null;
                LayoutList layouts = pdata.layoutManager.GetLayoutList();
                Layout current_layout = pdata.layoutManager.GetCurrentLayout();
                // A discount current layout makes the user pick a label. Otherwise the current
                // child layout's label or the default label is used.
                if (current_layout.IsDiscLayout())
                {
                    label = NewLabel();
                    if (label == null)
                        return;
                }
                if (label == null && current_layout != null)
                {
                    label = pdata.labelManager.GetLabelByGid(current_layout.GetCurrentChildLayout().header.labelGid);
                }
                if (label == null)
                {
                    label = pdata.labelManager.GetDefaultLabel();
                    if (!pdata.labelManager.ContainsLabel(label.label.gid))
                    {
                        pdata.labelManager.labels.Add(label);
                    }
                }
                // レイアウトの作成
                Layout layout = pdata.layoutManager.NewLayout(label.label.gid, LayoutType.CopyLayout);
                ChildLayout childLayout = null;
                if (layout != null)
                {
                    LayoutControl layoutControl = form.GetLayoutControl();
                    // Unlike NewLayout, this layout is loaded into the control and made current
                    // before the free-size settings are applied.
                    childLayout = layout.GetChildLayout(100 /* MM */); // PEND 暫定対応 PaperSize.DeafultPaperSizemmにすると不正値になるため
                    // レイアウト情報の初期設定:サイズ調整
                    layoutControl.LoadLayout(layout, pdata.et);
                    // アクティブレイアウトの変更
                    pdata.layoutManager.currentLayoutId = layout.header.id;
                    
                    // カットラインの初期化
                    int cutOffset = 0;
                    // ラベル情報によってレイアウト情報の初期設定を行わせる
                    if (label.label.isFreesizeLabel)
                    {
                        childLayout.header.isFreeSize = true;
                        childLayout.freeSize.SetEditting(true);
                        childLayout.printSetting.printMode = neoXPrintMode.PeelOff;
                        // cutOffset stays 0 for ordinary labels. For a free-size label it is read
                        // with GetLastCutLine after editing is switched on, and then passed to
                        // InitCopyLayout.
                        cutOffset = childLayout.freeSize.GetLastCutLine();
                        childLayout.printSetting.cutPage = 1;
                    }
                    // 参照元のレイアウトを保持する
                    layout.InitCopyLayout(cutOffset);

                    // プリセットの作成
                    Preset preset = pdata.presetManager.NewPreset(layout.header.id);
                    if (preset != null)
                    {
                        // The input order is read from the child layout after InitCopyLayout has
                        // run, and InitCopyPreset builds the preset from that order before the
                        // preset is loaded into the form.
                        List<LayoutInputStruct> inputOrder = childLayout.GetInputOrder();
                        preset.InitCopyPreset(inputOrder);
                        form.LoadPreset(preset);
                    }
                    layoutControl.SelectLayout(layout.header.id, -1);
                    // データの計算
                    Preset calPreset = pdata.GetPreset(pdata.layoutManager.currentLayoutId);
                    // Data is recalculated with the preset that pdata holds for the new current
                    // ID, using the fixed index 0.
                    childLayout.RefreshData(calPreset, 0 /* 0固定で */, pdata.tableManager, pdata.et);
                    // レイアウトの再描画
                    form.RefreshLayoutView(layout.header.id, childLayout.cid, true);
                    // フリーサイズサイズの場合、アイテム間の結合情報を初期化
                    if (childLayout.header.isFreeSize)
                    {
                        // For free-size layouts, the up-links between items are reset after the
                        // redraw, and before the undo step is recorded.
                        childLayout.freeSize.ResetItemUpLink();
                    }
                    // The layout and its preset are recorded as one undo step.
                    undo.AddSingleLayout(new IUndoData[] { layout, calPreset });
                }
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            
            /// <summary>
            /// 選択レイアウトの前に、媒体型のコピー机能
            /// </summary>
            public void InsertCopyLayout()
            {
                // Insert variant of NewCopyLayout. The label rules are the same, and the new
                // layout is placed using the ID of the layout that was current before the call.
                MainFormNeoX form = MainFormNeoX.GetForm();
                MainFormNeoX mainform = MainFormNeoX.GetForm();
                {
                    mainform.GetLayoutControl().HideAllSelectLayout();
                }
                // ラベルデータの取得
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                pdata.et = DataCenter.GetET();
                pdata.layoutManager.HideAllTextToolTip();

                // 外部図面とその他で処理を分岐
                PartnerLabel label = null;
                Layout cur_layout = pdata.layoutManager.GetCurrentLayout();
                if (cur_layout.IsDiscLayout())
                {
                    label = NewLabel();
                    if (label == null)
                        return;
                }
                if (label == null && cur_layout != null)
                {
                    // When the current layout is not a discount layout, the current child layout's
                    // label is reused when it is found.
                    label = pdata.labelManager.GetLabelByGid(cur_layout.GetCurrentChildLayout().header.labelGid);
                }
                if (label == null)
                {
                    label = pdata.labelManager.GetDefaultLabel();
                    if (!pdata.labelManager.ContainsLabel(label.label.gid))
                    {
                        pdata.labelManager.labels.Add(label);
                    }
                }
                // 現在のレイアウトIDを取得
                int curLayoutId = pdata.layoutManager.currentLayoutId;
                // レイアウトの作成（レイアウトマネージャにも登録）
                Layout layout = pdata.layoutManager.InsertNewLayout(curLayoutId, label.label.gid, LayoutType.CopyLayout);
                ChildLayout childLayout = null;
                if (layout != null)
                {
                    LayoutControl layoutControl = form.GetLayoutControl();
                    // The child layout is taken before layoutControl.InsertLayout, which places
                    // the view at the old current ID, matching InsertNewLayout in the manager.
                    childLayout = layout.GetChildLayout(100 /* MM */); // PEND 暫定対応 PaperSize.DeafultPaperSizemmにすると不正値になるため
                    // レイアウトエリアにレイアウトを挿入
                    layoutControl.InsertLayout(curLayoutId, layout, pdata.et);
                    // アクティブレイアウトの変更
                    pdata.layoutManager.currentLayoutId = layout.header.id;

                    // カットラインの初期化
                    int cutOffset = 0;
                    // ラベル情報によってレイアウト情報の初期設定を行わせる
                    if (label.label.isFreesizeLabel)
                    {
                        childLayout.header.isFreeSize = true;
                        childLayout.freeSize.SetEditting(true);
                        childLayout.printSetting.printMode = neoXPrintMode.PeelOff;
                        // As in NewCopyLayout, the cut offset is non-zero only when read from a
                        // free-size child layout.
                        cutOffset = childLayout.freeSize.GetLastCutLine();
                        childLayout.printSetting.cutPage = 1;
                    }
                    // 参照元のレイアウトを保持する
                    layout.InitCopyLayout(cutOffset);

                    // プリセットの作成
                    Preset preset = pdata.presetManager.NewPreset(layout.header.id);
                    if (preset != null)
                    {
                        // The preset is initialised from the child layout's input order after
                        // InitCopyLayout has run.
                        List<LayoutInputStruct> inputOrder = childLayout.GetInputOrder();
                        preset.InitCopyPreset(inputOrder);
                        form.LoadPreset(preset);
                    }
                    layoutControl.SelectLayout(layout.header.id, -1);
                    // データの計算
                    Preset calPreset = pdata.GetPreset(pdata.layoutManager.currentLayoutId);
                    childLayout.RefreshData(calPreset, 0 /* 0固定で */, pdata.tableManager, pdata.et);
                    // レイアウトの再描画
                    form.RefreshLayoutView(layout.header.id, childLayout.cid, true);
                    // フリーサイズサイズの場合、アイテム間の結合情報を初期化
                    if (childLayout.header.isFreeSize)
                    {
                        // For free-size layouts, item up-links are reset after the redraw and
                        // before undo is recorded.
                        childLayout.freeSize.ResetItemUpLink();
                    }
                    undo.AddSingleLayout(new IUndoData[] { layout, calPreset });
                }
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            /// <summary>
            /// Step7値引き印字取込みファイルの読込
            /// </summary>
            /// <param name="fullName"></param>
            public void ImportDiscLayout(string fullName, out Layout delLyt, out Preset delpst, int insertPosId = -1)
            {
                // Both out parameters stay null unless the target layout is empty and gets
                // replaced. Callers pass them straight into undo and dispose them.
                delLyt = null;
                delpst = null;
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                MainFormNeoX form = MainFormNeoX.GetForm();
                LayoutControl lcontrol = form.GetLayoutControl();

                //ファイル格納
                neoXFile fileinfo = new neoXFile();
                bool isFreeSize;
                // Read reports through isFreeSize whether the file is a free-size file.
                // CheckFileOpen uses that flag and the file header.
                fileinfo.Read(fullName, et, out isFreeSize);

                //印字可能ファイルか？ （自機じゃない/ネットワーク印字可能タイプ以外/バージョン不正）
                string ret = FileOpen.CheckFileOpen(isFreeSize, fileinfo.header);
                // A non-empty message from CheckFileOpen becomes an exception carrying that text.
                // It is thrown before pdata, the layout list or the view has been touched.
                if (!string.IsNullOrEmpty(ret))
                { //発生してはならないエラーが発生したので処理を終える
                    throw new Exception(ret);//表示（発生時点では握りつぶす）
                }

                //読込ファイルオブジェクトを生成
                neoXData neoxdata = new neoXData();
                // The file is converted in two steps, into a neoXData object and then into a
                // separate PartnerData. Its layouts stay apart from the current data until they
                // are copied in below.
                neoxdata.ReadFromNeoXFile(fileinfo, et);

                //読み込んだファイルデータをパートナーデータ形式に変換
                PartnerData data = new PartnerData();
                data.FromNeoXData(neoxdata, et);

                // Fonts are reloaded before the merge. The inline comment gives list building as
                // the reason.
                pdata.fontManager.ReloadDLLUserAndCustomFont();//リスト作成のために

                // Fonts and labels from the imported data are merged into the current partner
                // data.
                pdata.MergeFontList(data);// フォント (パートナーデータの取り込み)
                pdata.MergeLabelList(data);// ラベル				

                LayoutList templates = data.GetLayoutList();
                LayoutList layouts = pdata.GetLayoutList();

                Layout curLyt = pdata.layoutManager.GetCurrentLayout();
                // A positive insertPosId selects the layout with that ID as the target, instead of
                // the current layout. NewDiscountLayout passes -1, and InsertDiscountLayout passes
                // the current ID.
                if (insertPosId > 0)
                {
                    curLyt = pdata.GetLayout(insertPosId);  // 値引きレイアウトを挿入後に表示される場合はIDが設定済みで呼ばれる
                }
 
                ChildLayout curChildLyt = curLyt.GetCurrentChildLayout();
                //現在のレイアウトが初期状態の場合、現在のレイアウトを置換する(置き換え)
                if (curLyt.IsEmptyItems())
                {
                    // An empty target is replaced: insertPosId becomes the next layout's ID, and
                    // the target is removed from the list, the view and the presets. Otherwise
                    // insertPosId keeps its incoming value. For example, a call with -1 and a
                    // non-empty current layout appends at the end.
                    insertPosId = pdata.layoutManager.GetNextLayoutId(curLyt.header.id);				// 現在のレイアウトＩＤの１つ後ろのレイアウトを保持
                    layouts.DeleteLayout(curLyt.header.id);				// レイアウトデータの削除
                    lcontrol.DeleteLayoutView(curLyt.header.id, -1);	// Picture/PictureBox等を削除

                    delLyt = curLyt;
                    // The preset removed here is fetched through pdata.GetPreset, then deleted
                    // from the preset manager by the same ID.
                    delpst = pdata.GetPreset(curLyt.header.id);
                    pdata.presetManager.DeletePreset(curLyt.header.id);
                }

                bool bPcTaxDecimal;
                DecimalTreament nTaxDecimalTreament;
                byte nTaxPrintOption;
                bool bPaticaDecimal;
                // The POS tax-decimal settings are read here. They are applied to the new layout
                // only when bPcTaxDecimal is true.
                pdata.setting.GetTaxDecimalTreament(out bPcTaxDecimal, out nTaxDecimalTreament, out nTaxPrintOption, out bPaticaDecimal);

                // 取込みファイルのレイアウトを複製して登録する
                Layout template = templates.layouts[0];
                // Only the first layout in the file is used. It is copied and given the replaced
                // layout's ID, or a free number, and its caption is made distinct from existing
                // names.
                Layout newLayout = template.Copy();
                newLayout.header.id = delLyt == null ? pdata.layoutManager.GetAFreeLayoutNo(pdata.currentSystemId, null, false) : delLyt.header.id;
                // 同じ図面名があればタイトルを変更
                newLayout.header.caption = pdata.layoutManager.GetDifferentLayoutCaption(newLayout, et);

                //レイアウトの登録
                if (insertPosId < 0)
                {
                    // A negative insertPosId appends. Zero or a positive value inserts in front of
                    // that ID, and the view update below makes the same choice.
                    layouts.AddLayout(newLayout);
                }
                else
                {
                    pdata.layoutManager.InsertLayout(insertPosId, newLayout);
                }

                newLayout.owner = pdata.layoutManager;
                // The preset is looked up in the imported data by the template's ID. Its layoutid
                // is rewritten to the new ID before it joins the preset manager.
                Preset newPreset = data.GetPreset(templates.layouts[0].header.id);
                newPreset.layoutid = newLayout.header.id;
                // プリセットの登録
                pdata.presetManager.presets.Add(newPreset);
                newPreset.owner = pdata.presetManager;
                // パーツデータの登録
                newLayout.InitDiscountInputItemAndPreset(et);
                // 定義情報の取込
                {
                    // Each child layout's label is brought in when pdata lacks its gid, and a
                    // child with an empty caption takes the layout's caption.
                    foreach (ChildLayout childLayout in newLayout.childLayouts)
                    {
                        if (!pdata.labelManager.ContainsLabel(childLayout.header.labelGid))
                        {
                            foreach (PartnerLabel label in data.labelManager.labels)
                            {
                                // A copy is added for every imported label whose gid matches the
                                // child's labelGid, not only the first match.
                                if (label.label.gid == childLayout.header.labelGid)
                                {
                                    PartnerLabel newLabel = label.Copy();
                                    pdata.labelManager.labels.Add(newLabel);
                                }
                            }
                        }

                        if (string.IsNullOrEmpty(childLayout.header.caption))
                        {
                            childLayout.header.caption = newLayout.header.caption;
                        }
                    }
                }

                // 表示しているレイアウトを更新
                if (insertPosId < 0)
                {
                    // The view is updated with the same append-or-insert choice used for the
                    // layout list, so list order and view order match.
                    lcontrol.LoadLayout(newLayout, et);
                }
                else
                {
                    lcontrol.InsertLayout(insertPosId, newLayout, et);
                }
                //レイアウトビューの更新
                //プリセット情報をフォームに渡して、プリセット内容を表示する時の更新
                form.LoadPreset(newPreset);
                // 取込んだレイアウトを選択する
                lcontrol.SelectLayout(newLayout.header.id, -1);

                // 消費税小数点をPOSの設定を合わせる
                if (bPcTaxDecimal)
                {
                    // The POS tax-decimal treatment, print option and flag are applied to the
                    // imported layout, overriding what the file held.
                    newLayout.SetCommTaxDecimal(nTaxDecimalTreament, nTaxPrintOption, bPaticaDecimal);
                }

                // 取込んだレイアウトで使用されているユーザフォントを全て登録
                pdata.fontManager.MergAllUserFont();
                // After all user fonts used by the imported layout are merged, user and custom
                // font files belonging to other partners are deleted.
                pdata.fontManager.DeleteOtherUserAndCustomFontFile(); //他のパートナのユーザー外字情報を削除                
            }
            //新規媒体型挿入
            public void NewBeefLayout()
            {
                // Adds a layout of type Beef configured by NewBeefLayoutWizardForm. Tables that
                // the wizard options create are recorded in the same undo step as the layout.
                MainFormNeoX mainform = MainFormNeoX.GetForm();
                {
                    mainform.GetLayoutControl().HideAllSelectLayout();
                }
                // パーツデータの取得
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                // フォントマネージャの取得
                FontManager fmgr = pdata.fontManager;
                // レイアウトリストの取得
                LayoutList layouts = pdata.GetLayoutList();
                // メインフォームの取得
                MainFormNeoX mform = MainFormNeoX.GetForm();
                // レイアウトコントロールの取得
                LayoutControl lcontrol = mform.GetLayoutControl();
                // 文字コード変換情報の取得
                EncodeTransfer et = DataCenter.GetET();

                // ラベルデータの取得
                pdata.layoutManager.HideAllTextToolTip();

                PartnerLabel label = null;
                LayoutList templates = pdata.layoutManager.GetLayoutList();
                Layout curLayout = pdata.layoutManager.GetCurrentLayout();
                // The label is chosen before the wizard opens. A cancelled NewLabel returns before
                // the wait cursor is set and before the ribbon reset.
                if (curLayout.IsDiscLayout())// if the current layout is a value reduction layout 
                {
                    label = NewLabel();
                    if (label == null)
                        return;
                }
                if (label == null && curLayout != null)
                {
                    label = pdata.labelManager.GetLabelByGid(curLayout.GetCurrentChildLayout().header.labelGid);
                }
                if (label == null)
                {
                    label = pdata.labelManager.GetDefaultLabel();
                    if (!pdata.labelManager.ContainsLabel(label.label.gid))
                    {
                        pdata.labelManager.labels.Add(label);
                    }
                }
                // カーソルを変更
                mform.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                using NewBeefLayoutWizardForm form = new NewBeefLayoutWizardForm();
                // The layout is created only when the wizard ends with OK. The cursor and ribbon
                // are reset either way.
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // レイアウトの作成
                    Layout layout = pdata.layoutManager.NewLayout(label.label.gid, LayoutType.Beef);
                    ChildLayout childLayout = null;
                    if (layout != null)
                    {
                        // The layout is loaded into the control and made current before the
                        // free-size settings are applied.
                        childLayout = layout.GetChildLayout(100 /* MM */);
                        // レイアウト情報の初期設定:サイズ調整
                        lcontrol.LoadLayout(layout, pdata.et);
                        // アクティブレイアウトの変更
                        pdata.layoutManager.currentLayoutId = layout.header.id;
                        // ラベル情報によってレイアウト情報の初期設定を行わせる
                        int cutOffset = 0;
                        // Free-size labels get the same setup as the copy layouts. The cut offset
                        // is read here but is not passed to InitBeefLayout.
                        if (label.label.isFreesizeLabel)
                        {
                            childLayout.header.isFreeSize = true;
                            childLayout.freeSize.SetEditting(true);
                            childLayout.printSetting.printMode = neoXPrintMode.PeelOff;
                            cutOffset = childLayout.freeSize.GetLastCutLine();
                            childLayout.printSetting.cutPage = 1;
                        }
                        // テーブル処理
                        int beforeTableCount = pdata.tableManager.tables.Count;
                        // The table count and the IDs of all existing tables are saved before
                        // InitBeefLayout. Tables added by it can then be found by comparing
                        // against this snapshot.
                        List<int> tids = new List<int>();
                        pdata.tableManager.tables.ForEach(t => tids.Add(t.header.id));

                        // プリセットの作成
                        Preset preset = pdata.presetManager.NewPreset(layout.header.id);

                        // 媒体型の設定を反映
                        layout.InitBeefLayout(form.Option);

                        // The preset is created before InitBeefLayout. InitBeefPreset is then run
                        // with the input order that results from the wizard settings.
                        if (preset != null)
                        {
                            List<LayoutInputStruct> inputOrder = childLayout.GetInputOrder();
                            preset.InitBeefPreset(inputOrder);
                            mform.LoadPreset(preset);
                        }
                        lcontrol.SelectLayout(layout.header.id, -1);

                        // データの計算
                        Preset calPreset = pdata.GetPreset(pdata.layoutManager.currentLayoutId);
                        // Data is recalculated for the new current layout with the fixed index 0.
                        childLayout.RefreshData(calPreset, 0 /* 0固定で */, pdata.tableManager, pdata.et);
                        // レイアウトの再描画
                        mform.RefreshLayoutView(layout.header.id, childLayout.cid, true);
                        // フリーサイズサイズの場合、アイテム間の結合情報を初期化
                        if (childLayout.header.isFreeSize)
                        {
                            // For free-size layouts, item up-links are reset after the redraw.
                            childLayout.freeSize.ResetItemUpLink();
                        }
                        // The MultiId type loads B-type default data from the layout's beef lines,
                        // and MultiMaker loads C-type default data. Other types load neither.
                        if (layout.beef.beefType == neoXPartner.BeefType.MultiId)
                        {
                            lcontrol.SetBTypeDefaultData(layout.beef.lines);
                        }
                        if (layout.beef.beefType == neoXPartner.BeefType.MultiMaker)
                        {
                            lcontrol.SetCTypeDefaultData(layout.beef.lines);
                        }
                        List<IUndoData> undoList = new List<IUndoData>();
                        undoList.Add(layout);
                        undoList.Add(calPreset);
                        // If the table count changed, the table menu is refreshed and undo also
                        // records the table order and every table whose ID is not in the snapshot.
                        // For example, tables 1 and 2 before and 1, 2 and 7 after add tableOrder
                        // and table 7.
                        if (beforeTableCount != pdata.tableManager.tables.Count)
                        {
                            mform.GetRibbon().data.RefreshTableMenu();
                            undoList.Add(pdata.tableManager.tableOrder);
                            pdata.tableManager.tables.ForEach(t =>
                            {
                                if (!tids.Contains(t.header.id))
                                {
                                    undoList.Add(t);//新規追加されたテーブルがあれば記録する
                                }
                            });
                        }
                        // Layout, preset, table order and new tables are recorded as a single undo
                        // entry.
                        undo.AddSingleLayout(undoList.ToArray());//２回分の操作を記録
                        mform.GetMainStatusBar().SetAllStatus();
                    }
                }

                // The cursor and ribbon are reset whether the wizard was confirmed or cancelled.
                mform.Cursor = System.Windows.Forms.Cursors.Default;
                mform.ResetRibbonToolBarButton();
            }
            //新規媒体型挿入
            public void InsertBeefLayout()
            {
                // Insert variant of NewBeefLayout. The layout that was current before the wizard
                // opened is the insertion anchor for both the manager and the view.
                MainFormNeoX mainform = MainFormNeoX.GetForm();
                {
                    mainform.GetLayoutControl().HideAllSelectLayout();
                }
                // パーツデータの取得
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                // フォントマネージャの取得
                FontManager fmgr = pdata.fontManager;
                // レイアウトリストの取得
                LayoutList layouts = pdata.GetLayoutList();
                // メインフォームの取得
                MainFormNeoX mform = MainFormNeoX.GetForm();
                // レイアウトコントロールの取得
                LayoutControl lcontrol = mform.GetLayoutControl();
                // 文字コード変換情報の取得
                EncodeTransfer et = DataCenter.GetET();


                // ラベルデータの取得
                pdata.layoutManager.HideAllTextToolTip();

                PartnerLabel label = null;
                LayoutList templates = pdata.layoutManager.GetLayoutList();
                Layout curLayout = pdata.layoutManager.GetCurrentLayout();
                // The label rules are the same as in NewBeefLayout. A cancelled NewLabel returns
                // before the cursor changes.
                if (curLayout.IsDiscLayout())
                {
                    label = NewLabel();
                    if (label == null)
                        return;
                }
                if (label == null && curLayout != null)
                {
                    label = pdata.labelManager.GetLabelByGid(curLayout.GetCurrentChildLayout().header.labelGid);
                }
                if (label == null)
                {
                    label = pdata.labelManager.GetDefaultLabel();
                    if (!pdata.labelManager.ContainsLabel(label.label.gid))
                    {
                        pdata.labelManager.labels.Add(label);
                    }
                }
                // 現在のレイアウトIDを取得
                int curLayoutId = pdata.layoutManager.currentLayoutId;


                // カーソルを変更
                mform.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                using NewBeefLayoutWizardForm form = new NewBeefLayoutWizardForm();
                // Only OK from the wizard creates and inserts the layout.
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // レイアウトの作成（レイアウトマネージャにも登録）
                    Layout layout = pdata.layoutManager.InsertNewLayout(curLayoutId, label.label.gid, LayoutType.Beef);
                    ChildLayout childLayout = null;
                    if (layout != null)
                    {
                        // The child layout is taken before layoutControl.InsertLayout places the
                        // new view at curLayoutId.
                        childLayout = layout.GetChildLayout(100 /* MM */);
                        // レイアウトエリアにレイアウトを挿入
                        lcontrol.InsertLayout(curLayoutId, layout, pdata.et);
                        // アクティブレイアウトの変更
                        pdata.layoutManager.currentLayoutId = layout.header.id;
                        // ラベル情報によってレイアウト情報の初期設定を行わせる
                        int cutOffset = 0;
                        // The free-size settings match NewBeefLayout.
                        if (label.label.isFreesizeLabel)
                        {
                            childLayout.header.isFreeSize = true;
                            childLayout.freeSize.SetEditting(true);
                            childLayout.printSetting.printMode = neoXPrintMode.PeelOff;
                            cutOffset = childLayout.freeSize.GetLastCutLine();
                            childLayout.printSetting.cutPage = 1;
                        }
                        // テーブル処理
                        int beforeTableCount = pdata.tableManager.tables.Count;
                        // The table IDs are snapshotted before InitBeefLayout, so that new tables
                        // can be added to undo afterwards.
                        List<int> tids = new List<int>();
                        pdata.tableManager.tables.ForEach(t => tids.Add(t.header.id));

                        // プリセットの作成
                        Preset preset = pdata.presetManager.NewPreset(layout.header.id);

                        // 媒体型の設定を反映
                        layout.InitBeefLayout(form.Option);

                        // The Beef preset is initialised from the input order after InitBeefLayout
                        // has applied the wizard Option.
                        if (preset != null)
                        {
                            List<LayoutInputStruct> inputOrder = childLayout.GetInputOrder();
                            preset.InitBeefPreset(inputOrder);
                            mform.LoadPreset(preset);
                        }
                        lcontrol.SelectLayout(layout.header.id, -1);
                        // データの計算
                        Preset calPreset = pdata.GetPreset(pdata.layoutManager.currentLayoutId);
                        childLayout.RefreshData(calPreset, 0 /* 0固定で */, pdata.tableManager, pdata.et);
                        // レイアウトの再描画
                        mform.RefreshLayoutView(layout.header.id, childLayout.cid, true);
                        // フリーサイズサイズの場合、アイテム間の結合情報を初期化
                        if (childLayout.header.isFreeSize)
                        {
                            childLayout.freeSize.ResetItemUpLink();
                        }
                        // The default data for the MultiId and MultiMaker types is loaded exactly
                        // as in NewBeefLayout.
                        if (layout.beef.beefType == neoXPartner.BeefType.MultiId)
                        {
                            lcontrol.SetBTypeDefaultData(layout.beef.lines);
                        }
                        if (layout.beef.beefType == neoXPartner.BeefType.MultiMaker)
                        {
                            lcontrol.SetCTypeDefaultData(layout.beef.lines);
                        }
                        List<IUndoData> undoList = new List<IUndoData>();
                        undoList.Add(layout);
                        undoList.Add(calPreset);
                        // New tables, detected by the count change and the ID snapshot, are
                        // recorded with the table order, and the table menu is refreshed.
                        if (beforeTableCount != pdata.tableManager.tables.Count)
                        {
                            mform.GetRibbon().data.RefreshTableMenu();
                            undoList.Add(pdata.tableManager.tableOrder);
                            pdata.tableManager.tables.ForEach(t =>
                            {
                                if (!tids.Contains(t.header.id))
                                {
                                    undoList.Add(t);//新規追加されたテーブルがあれば記録する
                                }
                            });
                        }
                        // One undo entry covers the inserted layout, its preset and any table
                        // changes.
                        undo.AddSingleLayout(undoList.ToArray());//２回分の操作を記録
                        mform.GetMainStatusBar().SetAllStatus();
                    }
                }

                // The cursor is restored and the ribbon is reset on both dialog outcomes.
                mform.Cursor = System.Windows.Forms.Cursors.Default;
                mform.ResetRibbonToolBarButton();
            }
            /// <summary>
            /// 新規印刷専用レイアウトを追加
            /// </summary>
            /// <param name="sys"></param>
            public void NewPrintLayout(DataSystemEnum sys, bool loadPrintLayout = true)
            {
                MainFormNeoX form = MainFormNeoX.GetForm();
                MainFormNeoX mainform = MainFormNeoX.GetForm();
                {
                    mainform.GetLayoutControl().HideAllSelectLayout();
                }
                // ラベルデータの取得
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                pdata.et = DataCenter.GetET();
                // The master data for sys is fetched from DataCenter alongside the current partner
                // data.
                PartnerData master_pdata = DataCenter.GetData().GetMasterData(sys);
                MainFormNeoX mform = MainFormNeoX.GetForm();
                LayoutControl lcontrol = mform.GetLayoutControl();
                
                // Only the Teltavik system is handled here. Any other value returns without creating
                // a layout.
                if (sys == DataSystemEnum.Teltavik)
                {
                    LayoutList templates = pdata.GetLayoutList();

                    PartnerLabel label = null;
                    if (templates.layouts.Count > 0)
                    {
                        // The label comes from the first child layout of the last layout in the
                        // list, when the list is not empty. A missing label falls back to the
                        // default label, which is added to the list if its gid is not present.
                        label = pdata.labelManager.GetLabelByGid(templates.layouts[templates.layouts.Count - 1].childLayouts[0].header.labelGid);
                    }
                    if (label == null)
                    {
                        label = pdata.labelManager.GetDefaultLabel();
                        if (!pdata.labelManager.ContainsLabel(label.label.gid))
                        {
                            pdata.labelManager.labels.Add(label);
                        }
                    }
                    // レイアウトの作成
                    Layout layout = pdata.layoutManager.NewLayout(label.label.gid, LayoutType.None);
                    ChildLayout childLayout = null;
                    if (layout != null)
                    {
                        childLayout = layout.GetChildLayout(100 /* MM */); // PEND 暫定対応 PaperSize.DeafultPaperSizemmにすると不正値になるため

                        Layout masLayout = master_pdata.layoutManager.GetMasterLayout(sys);
                        // With loadPrintLayout false, the layout is still created by NewLayout,
                        // but it is not loaded into the control, made current, selected or
                        // refreshed. This method creates no preset, records no undo and does not
                        // reset the ribbon.
                        if (loadPrintLayout)
                        {
                            // レイアウト情報の初期設定:サイズ調整
                            lcontrol.LoadLayout(layout, pdata.et);
                            // アクティブレイアウトの変更
                            pdata.layoutManager.currentLayoutId = layout.header.id;

                            lcontrol.SelectLayout(layout.header.id, -1);
                            // データの計算
                            Preset calPreset = pdata.GetPreset(pdata.layoutManager.currentLayoutId);
                            // Data is recalculated with the preset that pdata holds for the new
                            // current ID, using index 0.
                            childLayout.RefreshData(calPreset, 0 /* 0固定で */, pdata.tableManager, pdata.et);
                            // レイアウトの再描画
                            mform.RefreshLayoutView(layout.header.id, childLayout.cid, true);
                        }
                    }
                }
            }

            /// <summary>
            /// 媒体型用のコピー
            /// </summary>
            public void CopyItems()
            {
                // Copies the item group of the current child layout with CopyGroup, passing null
                // as the second argument, then resets the ribbon buttons.
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                Layout curLyt = pdata.layoutManager.GetCurrentLayout();
                ChildLayout curChildLyt = curLyt.GetCurrentChildLayout();
                // Only the child layout that GetCurrentChildLayout reports for the current layout
                // is copied.
                curChildLyt.CopyGroup(et, null);
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();

            }
        }
    }
}
