/*
 * Handles the preset grid's right-click menu and the grid's own events in PresetControl. It turns
 * menu choices and grid edits into changes on the current Preset, its row extensions, the current
 * child layout and the main form. Most handlers look up the current partner data, layout, child
 * layout and preset from DataCenter on each event rather than caching them, so they act on
 * whichever layout is current at that moment. Rows are identified by their Preset_Row_Flag values,
 * which handlers convert to and from grid row indices. The Opening handler decides which menu
 * items are enabled and rebuilds the group submenu, and the group handlers later match that
 * submenu by caption text. Handlers that change preset data call ModifyCurrentPreset on the undo
 * manager so the change becomes an undo step.
 */
namespace neoXPartner
{
    using neoXPartner.UI.MainForm.Others;
    using neoXPartner.UI;
    using Infragistics.Win.UltraWinGrid;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    public partial class PresetControl : CheckControl
    {
        #region "プリセットグリッド右クリックメニュー"
        /// <summary>
        /// プリセットグリッド右クリックメニュー描画前
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void presetContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // プロパティパネル表示時はキャセルする
            if (MainFormNeoX.GetForm().CheckLayoutOrItemProperty(true) == false)
            {
                // Cancelling here stops the menu from appearing at all, so the rest of the setup
                // is skipped because nothing will be shown.
                e.Cancel = true;
                return;
            }

            // These objects are looked up again on every opening so the menu always reflects the
            // layout that is current right now.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            Preset preset = pdata.presetManager.GetPreset(layout.header.id);
            EncodeTransfer et = DataCenter.GetET();

            //運用時標準レイアウトマスタ時はコードしないモードで表示
            bool isMasterLayoutAtNDayUnYo = pdata.passwordManager.IsEnableEditPreset() == false;
            // clip is assigned by one of the two branches below. Reading the clipboard can throw
            // when it cannot be accessed, so any failure is turned into null instead of escaping
            // the menu event. A null value simply leaves Paste disabled.
            string clip;
            try
            {
                // クリップボードの内容を取得
                clip = Clipboard.GetText();
            }
            catch
            {
                // クリップボードの内容が取得ができないのでnull
                clip = null;
            }
            // Paste needs non-empty clipboard text and permission to edit presets. When editing is
            // not allowed (isMasterLayoutAtNDayUnYo is true), Paste stays disabled even if there
            // is text on the clipboard.
            pastePToolStripMenuItem.Enabled = !string.IsNullOrEmpty(clip) && !isMasterLayoutAtNDayUnYo;

            // enter移動指定切替
            enterRightToolStripMenuItem.Checked = MainSetting.isEnterRight;
            // The two Enter-direction items both come from the single MainSetting.isEnterRight
            // flag, so they are always opposite here. This also resyncs them after the click
            // handlers below, which each toggle only their own item.
            enterDownToolStripMenuItem.Checked = !MainSetting.isEnterRight;


            // ソートの対象の列の判定
            List<string> keys = presetPartnerGrid.GetSelectedColumnKeys();
            // 一列以上選択されているか判定
            if (keys.Count > 1)
            {
                // Sorting works on one column at a time, so selecting two or more columns disables
                // both sort menus whatever the edit permission.
                ascSortPToolStripMenuItem.Enabled = false;
                decSortPToolStripMenuItem.Enabled = false;
            }
            else
            {
                // 以下「数値」について。
                // 昇順ソートならば「数値」を含む
                // SelectNumberColumnに文字列が含まれていれば
                // ascSortPToolStripMenuItemのソート文字を「数値」で上書きする
                // それ以外は文字列ソートとなり「文字」
                ascSortPToolStripMenuItem.Enabled = !isMasterLayoutAtNDayUnYo;
                decSortPToolStripMenuItem.Enabled = !isMasterLayoutAtNDayUnYo;
                // SelectNumberColumn is also the gate in the parent sort click handlers. When it
                // returns true, the number/text sub-items are hidden and a click on the parent
                // item sorts numerically itself. When it returns false, the sub-items are shown so
                // the user chooses the ordering. A selection of zero columns also takes this
                // branch.
                bool isheadText = SelectNumberColumn();

                ascNumberToolStripMenuItem.Visible = !isheadText;
                ascTextToolStripMenuItem.Visible = !isheadText;
                dscNumberToolStripMenuItem.Visible = !isheadText;
                dscTextToolStripMenuItem.Visible = !isheadText;
            }
            // The basic editing commands all follow the same edit permission. The custom-layout
            // block further down can disable several of them again.
            copyPToolStripMenuItem.Enabled = !isMasterLayoutAtNDayUnYo;
            cutPToolStripMenuItem.Enabled = !isMasterLayoutAtNDayUnYo;
            deletePToolStripMenuItem.Enabled = !isMasterLayoutAtNDayUnYo;
            insertRowPToolStripMenuItem.Enabled = !isMasterLayoutAtNDayUnYo;
            deleteRowPToolStripMenuItem.Enabled = !isMasterLayoutAtNDayUnYo;
            newPresetRowsPToolStripMenuItem.Enabled = !isMasterLayoutAtNDayUnYo;
            enterChangeToolStripMenuItem.Enabled = !isMasterLayoutAtNDayUnYo;
            custSortPresetPToolStripMenuItem.Enabled = !isMasterLayoutAtNDayUnYo;
            autoMakePresetNoPToolStripMenuItem.Enabled = !isMasterLayoutAtNDayUnYo;

            // The group submenu is rebuilt from scratch on every opening so it matches the current
            // group list. Each new item starts unchecked and is wired to itemmenu_Click, which
            // later finds its group by comparing the group caption with the item text.
            setGroupToolStripMenuItem.DropDownItems.Clear();

            foreach (PresetGroup pg in pdata.presetGroupManager.groups)
            {
                ToolStripMenuItem tsmi = new ToolStripMenuItem();
                tsmi.Text = pg.group.caption;
                this.setGroupToolStripMenuItem.DropDownItems.Add(tsmi);
                tsmi.Click += new EventHandler(itemmenu_Click);
            }
            // Sorting by group, assigning a group and removing a group all need at least one
            // group, so an empty group list disables all three.
            setSortToolStripMenuItem.Enabled = !isMasterLayoutAtNDayUnYo && pdata.presetGroupManager.groups.Count > 0;
            setGroupToolStripMenuItem.Enabled = !isMasterLayoutAtNDayUnYo && pdata.presetGroupManager.groups.Count > 0;
            removeGroupToolStripMenuItem.Enabled = !isMasterLayoutAtNDayUnYo && pdata.presetGroupManager.groups.Count > 0;
            // Data input needs exactly one selected column whose key resolves to an item in the
            // current child layout. Zero or several selected columns disable it.
            if (keys.Count == 1)
            {
                // 一個だけ選択した
                // そのセルを所持する項目を得る
                string key = keys[0];
                LayoutItemBase viewItem = child.items[key];
                // 右クリックしたのがテキスト項目なら入力データの編集メニューを出す
                inputDataToolStripMenuItem.Enabled = !isMasterLayoutAtNDayUnYo && viewItem != null;
            }
            else
            {
                inputDataToolStripMenuItem.Enabled = false;
            }


            /*------------------------------------------
             * 編集不可能設定
             *-----------------------------------------*/
            // 帳票レイアウトのみ印刷レイアウト名の追加機能を実装
            this.setPrintLayoutNameColumnToolStripMenuItem.Visible = layout.IsMasterLayout();

            // For master layouts, the print-layout-name item is enabled only when the single
            // selected column belongs to a TextItem. Any other item type, a key that resolves to
            // null, or a multi-column selection disables it.
            if (layout.IsMasterLayout())
            {
                // 選択列が１つならば
                if (keys.Count == 1)
                {
                    LayoutItemBase li = child.items[keys[0]];
                    // テキスト項目なら印刷レイアウト名の追加機能を有効にする
                    if ((li != null) && (li is TextItem))
                    {
                        this.setPrintLayoutNameColumnToolStripMenuItem.Enabled = true;
                    }
                    else
                    {
                        this.setPrintLayoutNameColumnToolStripMenuItem.Enabled = false;
                    }
                }
                else
                {
                    // 印刷レイアウト名の追加機能を無効にする
                    this.setPrintLayoutNameColumnToolStripMenuItem.Enabled = false;
                }

            }


            // The master-preset item is considered for every system other than DataSystemEnum.Std.
            // Without edit permission it is made visible but disabled. With permission it is
            // enabled only when the current layout is not a master layout and the layout list
            // contains a PrintLayout. At the end of the handler both this item and the
            // print-layout-name item are set invisible, so only their Enabled state remains from
            // these checks.
            if (isMasterLayoutAtNDayUnYo)
            {
                // ラべエテ／サブ以外
                if (pdata.currentSystemId != DataSystemEnum.Std)
                {
                    masterPresetToolStripMenuItem.Visible = true;
                    masterPresetToolStripMenuItem.Enabled = false;
                }
                else
                {
                    masterPresetToolStripMenuItem.Visible = false;
                }
            }
            else
            {
                
                if (pdata.currentSystemId != DataSystemEnum.Std)
                {
                    this.masterPresetToolStripMenuItem.Visible = true;
                    if (layout.IsMasterLayout())
                    {
                        this.masterPresetToolStripMenuItem.Enabled = false;
                    }
                    else
                    {
                        // 帳票レイアウトが存在する場合有効にする
                        this.masterPresetToolStripMenuItem.Enabled = pdata.GetLayoutList().HasLayoutType(LayoutType.PrintLayout);
                    }
                }
                else
                {
                    this.masterPresetToolStripMenuItem.Visible = false;
                }
            }

            // カスタマイズレイアウトの場合は一部機能を無効にする
            if (layout.IsCustomLayout())
            {
                // Custom layouts lose every row-structure, sorting, numbering and grouping command
                // plus the preset manager, overriding whatever the permission checks above
                // enabled. For all other layouts the preset manager item is enabled here
                // regardless of edit permission.
                this.insertRowPToolStripMenuItem.Enabled = false;
                this.deleteRowPToolStripMenuItem.Enabled = false;
                this.newPresetRowsPToolStripMenuItem.Enabled = false;
                this.enterChangeToolStripMenuItem.Enabled = false;
                this.ascSortPToolStripMenuItem.Enabled = false;
                this.decSortPToolStripMenuItem.Enabled = false;
                this.custSortPresetPToolStripMenuItem.Enabled = false;
                this.setSortToolStripMenuItem.Enabled = false;
                this.autoMakePresetNoPToolStripMenuItem.Enabled = false;
                this.setGroupToolStripMenuItem.Enabled = false;
                this.removeGroupToolStripMenuItem.Enabled = false;
                this.allPresetToolStripMenuItem.Enabled = false;
            }
            else
            {
                this.allPresetToolStripMenuItem.Enabled = true;
            }
            // プリセット機能の新旧切り替え
            this.masterPresetToolStripMenuItem.Visible = false;

            // 帳票レイアウトのみ印刷レイアウト名の追加機能を実装
            this.setPrintLayoutNameColumnToolStripMenuItem.Visible = false;

        }

        /// <summary>
        /// プリセット印刷メニュー選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void previewPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //プリセット単体印刷
            MainFormNeoX.GetForm().method.com.OnlinePrintSinglePreset();
        }

        /// <summary>
        /// コピーメニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void copyPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The copy, cut, delete and paste handlers forward straight to the matching
            // PresetControl methods and make no extra checks of their own here.
            CopyPreset();
        }

        /// <summary>
        /// 切り取りメニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cutPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CutPreset();
        }

        /// <summary>
        /// 削除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deletePToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeletePreset();
        }

        /// <summary>
        /// 貼り付け
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pastePToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PastePreset();
        }

        /// <summary>
        /// 行－行挿入利用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void insertRowPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InsertRow();
        }

        /// <summary>
        /// 行－行削除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deleteRowPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteRow();
        }

        /// <summary>
        /// 行－先頭行挿入メニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void insertInTableHeadPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddRowsInHead();
        }

        /// <summary>
        /// 行－末尾行挿入メニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void insertInTableTailPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddRowsInTail();
        }

        /// <summary>
        /// 行－任意挿入メニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void insertInCurrencyPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddRows();
        }

        /// <summary>
        /// 移動方向－右メニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void enterRightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The new setting is the opposite of the item's current check mark, so clicking a
            // checked Right item switches Enter movement to downward. The setting is saved with
            // MainSetting.Write before the check mark flips. The Down item is left as it is and is
            // resynced from the setting the next time the menu opens.
            if (enterRightToolStripMenuItem.Checked)
            {
                MainSetting.isEnterRight = false;
            }
            else
            {
                MainSetting.isEnterRight = true;
            }
            MainSetting.Write();
            enterRightToolStripMenuItem.Checked = !enterRightToolStripMenuItem.Checked;
        }

        /// <summary>
        /// 移動方向－下メニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void enterDownToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This mirrors the Right handler. Clicking an unchecked Down item sets isEnterRight to
            // false, and clicking a checked one sets it back to true.
            if (!enterDownToolStripMenuItem.Checked)
            {
                MainSetting.isEnterRight = false;
            }
            else
            {
                MainSetting.isEnterRight = true;
            }
            MainSetting.Write();
            enterDownToolStripMenuItem.Checked = !enterDownToolStripMenuItem.Checked;
        }

        /// <summary>
        /// 並べ替え－数値（昇順）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ascSortPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 数値以外なら以下処理をさせない
            if (!SelectNumberColumn()) return;
            // 数値ソートにする
            MainSetting.isPresetSortNumber = true;
            // This parent item sorts only when SelectNumberColumn returns true, the same condition
            // under which the Opening handler hides the number/text sub-items. Otherwise the click
            // does nothing and the sub-items are used instead. isPresetSortNumber stays set in
            // MainSetting after the sort.
            this.SortPresetAsc();
        }

        /// <summary>
        /// 並べ替え－数値（降順）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void decSortPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 数値以外なら以下処理をさせない
            if (!SelectNumberColumn()) return;
            // 数値ソートにする
            MainSetting.isPresetSortNumber = true;
            // This is the descending counterpart, with the same SelectNumberColumn gate and
            // numeric flag.
            this.SortPresetDec();
        }

        /// <summary>
        /// 並べ替え－文字列（昇順）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ascTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 文字列ソートにする
            MainSetting.isPresetSortNumber = false;
            // The four sub-item handlers set the number/text flag and sort without calling
            // SelectNumberColumn. They are visible only when the parent items do not sort by
            // themselves.
            this.SortPresetAsc();
        }

        /// <summary>
        /// 並べ替え－数値（昇順）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ascNumberToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 数値ソートにする
            MainSetting.isPresetSortNumber = true;
            this.SortPresetAsc();
        }

        /// <summary>
        /// 並べ替え－文字列（降順）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dscTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 文字列ソートにする
            MainSetting.isPresetSortNumber = false;
            this.SortPresetDec();
        }

        /// <summary>
        /// 並べ替え－数値（降順）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dscNumberToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 数値ソートにする
            MainSetting.isPresetSortNumber = true;
            this.SortPresetDec();
        }

        /// <summary>
        /// ソート機能のメニューで項目を選択した場合
        /// カスタムソート機能のダイアログを表示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void custSortPresetPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CustSortPreset();
        }

        /// <summary>
        /// 並べ替え－グループ順
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void setSortToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SortByGroup();
        }

        /// <summary>
        /// 表示列選択－非表示にするメニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hideColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Hiding or restoring columns changes the preset, so each change is recorded as an
            // undo step straight after the grid update.
            presetPartnerGrid.HideColumn();
            MainFormNeoX.GetForm().method.undo.ModifyCurrentPreset();
        }

        /// <summary>
        /// 表示列選択－表示にするメニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void showColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            presetPartnerGrid.RestoreColumn();
            MainFormNeoX.GetForm().method.undo.ModifyCurrentPreset();
        }

        /// <summary>
        /// プリセットNo自動採番
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void autoMakePresetNoPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Numbers preset rows one after another. The selected rows give the dialog its
            // starting line; PresetNo values are then written into a copy of the preset table,
            // rows are appended if the numbering runs past the end, and the copy replaces the
            // original. The wait cursor is shown while the selection is gathered and while the
            // table is rebuilt, and it is reset before the modal dialog and on each normal exit.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            Preset preset = pdata.presetManager.GetPreset(layout.header.id);
            MainFormNeoX form = MainFormNeoX.GetForm();

            form.Cursor = Cursors.WaitCursor;

            using AutoGetPresetIdForm agpif = new AutoGetPresetIdForm();
            agpif.startId = 1;

            List<int> rows = new List<int>();
            // プリセットグリッドの選択行セル情報を取得
            List<PartnerGridCell> pgcs = presetPartnerGrid.GetSelectedRowCells();
            // 選択行を設定（重複しては欲しくないので削除用にディクショナリ作成）
            Dictionary<int, int> dics = new Dictionary<int, int>();
            // Several cells of one row share the same RowIndex, so a dictionary keyed by row index
            // reduces them to one entry per row. For example, cells in rows 4, 2 and 2 give the
            // keys {4, 2}, which become [2, 4] after sorting.
            pgcs.ForEach(pc =>
           {
               dics[pc.RowIndex] = 1;
           });
            // ディクショナリで作成した選択行をデータとして影響しないリストへ格納
            foreach (KeyValuePair<int, int> dic in dics)
            {
                rows.Add(dic.Key);
            }
            rows.Sort();
            // With no selected cells there is no starting row, so the cursor is restored and the
            // handler returns before the dialog is shown.
            if (rows.Count == 0)
            {
                form.Cursor = Cursors.Default;
                return;
            }

            // グリッドの行数を取得（初期設定より大きくしないと入らない場合がある）
            int maxRows = presetPartnerGrid.GetRowsCount();

            // 以下をAutoGetPresetIdFormへ最小値、最大値、開始行、開始Ｎｏで制御をかける
            agpif.minLine = 1;
            agpif.maxLine = maxRows;
            // rows[0]先頭値の最若値
            agpif.startLine = rows[0] + 1;
            agpif.startId = 1;
            // 終了Noは選択行数（プリセットNo上限まで）
            agpif.endId = Math.Min(rows.Count, pdata.GetCurrentPresetNoMax());

            form.Cursor = Cursors.Default;

            // The dialog may change startLine, startId and endId. They are read back only when it
            // returns OK; cancelling leaves the preset untouched.
            if (agpif.ShowDialog() == DialogResult.OK)
            {
                form.Cursor = Cursors.WaitCursor;

                int row = agpif.startLine;
                int id = agpif.startId;
                int endid = agpif.endId;

                // 指定された行数まで下記の処理を繰り返す
                preset.data.AcceptChanges();
                // Pending changes are accepted before copying so every row in the copy starts out
                // unchanged. All numbering is done on dtw, and preset.data is replaced only after
                // both loops have finished.
                DataTable dtw = preset.data.Copy();
                while (row <= maxRows && id <= endid)
                {
                    // プリセットNoを格納
                    dtw.Rows[row - 1]["PresetNo"] = id;
                    // プリセットNoのチェック用のキー用領域に格納（0=エラーなしで仮定）
                    preset.SetCellError((long)dtw.Rows[row - 1]["Preset_Row_Flag"], "PresetNo", false);
                    row++;
                    id++;
                }
                // maxRows is reset to the copied table's row count, which is what the append loop
                // counts against.
                maxRows = dtw.Rows.Count;
                // The second pass appends one new row for each id not yet placed; in the example,
                // ids 3 and 4 become rows 6 and 7. Each new row gets a fresh flag from
                // Preset.GetRowFlag and a matching row extension built from the layout, so every
                // flag keeps an entry in rowExtsDic. The total row count is capped at 1,000,000.
                while ((id <= endid) && (maxRows < 1000000))
                {
                    // プリセット行
                    DataRow el = dtw.NewRow();

                    long keyflag = Preset.GetRowFlag();
                    el["Preset_Row_Flag"] = keyflag;
                    el["PresetNo"] = id.ToString();

                    // 列に行の値を格納
                    dtw.Rows.Add(el);
                    PresetRowExt rowExt = new PresetRowExt();
                    layout.MakeAPresetRowExt(rowExt);
                    preset.rowExtsDic[keyflag] = rowExt;

                    id++;
                    maxRows++;
                }
                // The old table is held in ttmp so it can be disposed after the swap.
                // SetPresetNoList and CheckPresetNo then run against the new table.
                DataTable ttmp = preset.data;
                preset.data = dtw;
                preset.SetPresetNoList();
                preset.CheckPresetNo();
                // The undo step is recorded on a worker thread while the grid is reloaded on the
                // UI thread. The later task.Wait makes sure it has finished before the handler
                // returns.
                Task task = Task.Run(() =>
                {
                    MainFormNeoX.GetForm().method.undo.ModifyCurrentPreset();
                });
                // The scroll position is read before SetPresetToGrid reloads the grid and restored
                // afterwards, so the view stays where it was.
                presetPartnerGrid.GetScrollPosition(out int rowScroll, out int colScroll);
                SetPresetToGrid(true);
                presetPartnerGrid.SetScrollPosition(rowScroll, colScroll);
                // The replaced table is disposed in the background, since preset.data now points
                // to the copy.
                Task task1 = Task.Run(() =>
                {
                    ttmp.Dispose();
                });
                ShowPresetNoCell(false);
                presetPartnerGrid.UpdateData();   // バグ対応(プリセットNoを変更時、プレビューが更新されない)
                form.GetMainStatusBar().SetPresetSizeStatusBarLabel();

                task.Wait();

                // After the table has been replaced, a full garbage collection is started on a
                // worker thread and not waited for.
                Task.Run(() =>
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                });

                form.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// グループ編集－グループの編集メニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void setGroupToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Checks the submenu item for the selected rows' group. Distinct group ids are
            // collected from the row extensions of all selected rows, each reached through its row
            // flag. A check mark is applied only when exactly one group is found and its id is
            // positive. A mixed selection or ungrouped rows leave every item unchecked, as the
            // Opening handler created them.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            Preset preset = pdata.presetManager.GetPreset(layout.header.id);
            MainFormNeoX form = MainFormNeoX.GetForm();

            if (preset == null) return;

            List<PartnerGridCell> pgcs = presetPartnerGrid.GetSelectedRowCells();
            if (pgcs.Count <= 0) return;
            List<int> groupIds = new List<int>();


            // プリセットIDは破棄
            List<int> presetIds = new List<int>();

            foreach (PartnerGridCell pgc in pgcs)
            {
                // index→flag
                long flag = preset.GetRowFlagFromRowIndex(pgc.RowIndex);
                // rowExtsDic is indexed directly, so every selected row's flag must already have
                // an extension entry.
                short gid = preset.rowExtsDic[flag].groupId;
                // すでに同じ行が登録されていなければ重複しないように
                if (!groupIds.Contains(gid))
                {
                    groupIds.Add(gid);
                }
            }

            // 選択行のグループが1つでない場合は何もしない
            if (groupIds.Count != 1) return;

            // 選択グループをチェックする
            int groupId = groupIds[0];
            if (groupId > 0)
            {
                string name = "";
                // The group's caption is looked up by id and then compared with each item's text,
                // because the submenu items carry only the caption. If the id is not in the group
                // list, name stays empty and no item with non-empty text is checked.
                foreach (PresetGroup pgroup in pdata.presetGroupManager.groups)
                {

                    if (pgroup.group.id == groupId)
                    {
                        name = pgroup.group.caption;
                        break;
                    }
                }
                foreach (ToolStripMenuItem item in setGroupToolStripMenuItem.DropDownItems)
                {
                    if (item.Text == name)
                    {
                        item.Checked = true;
                    }
                    else
                    {
                        item.Checked = false;
                    }
                }
            }
        }

        /// <summary>
        /// グループ編集－グループの編集-グループ名メニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itemmenu_Click(object sender, EventArgs e)
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            Preset preset = pdata.presetManager.GetPreset(layout.header.id);
            MainFormNeoX form = MainFormNeoX.GetForm();

            if (preset == null) return;
            PresetGroupManager pgm = pdata.presetGroupManager;
            ToolStripMenuItem item = sender as ToolStripMenuItem;

            if (item == null) return;

            List<PartnerGridCell> pgcs = this.presetPartnerGrid.GetSelectedRowCells();

            if (pgcs.Count <= 0) return;
            // The group is found by comparing its caption with the clicked item's text; if two
            // groups share a caption, the first one in the list is used. groupId 0 means no
            // caption matched, and the handler returns before any row is changed.
            short groupId = 0;
            foreach (PresetGroup pg in pgm.groups)
            {
                if (pg.group.caption == item.Text)
                {
                    groupId = (short)pg.group.id;
                    break;
                }
            }

            // コードに一致するグループが見つからない場合はなにもしない
            if (groupId == 0)
                return;

            // 選択配下の行からグループとして登録されている行を削除する
            foreach (PartnerGridCell pgc in pgcs)
            {
                // index→flag
                long flag = preset.GetRowFlagFromRowIndex(pgc.RowIndex);
                // This first pass resets every selected row to group 0 before the assignment pass
                // below.
                preset.rowExtsDic[flag].groupId = 0;
            }

            // 配下全部をグループ登録
            Color color = Color.AliceBlue;
            // Row headers take the group's groupColor. AliceBlue is used if no group with this id
            // is found.
            foreach (PresetGroup pg in pgm.groups)
            {
                if (groupId == pg.group.id)
                {
                    color = pg.group.groupColor;
                    break;
                }
            }
            foreach (PartnerGridCell pgc in pgcs)
            {
                long flag = preset.GetRowFlagFromRowIndex(pgc.RowIndex);
                preset.rowExtsDic[flag].groupId = groupId;
                presetPartnerGrid.SetRowHeaderColor(pgc.RowIndex, color, false);
            }
            form.method.undo.ModifyCurrentPreset();
            SetPresetGroupText();
        }

        /// <summary>
        /// グループ編集－グループの編集-グループ解除メニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void removeGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Ungroups the selected rows by setting their groupId to 0 and painting their row
            // headers AliceBlue. It then records the undo step and refreshes the group colours and
            // text. Unlike assigning a group, it needs no menu item or caption lookup.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            LayoutList layoutList = pdata.GetLayoutList();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            Preset preset = pdata.presetManager.GetPreset(layout.header.id);
            MainFormNeoX form = MainFormNeoX.GetForm();

            if (preset == null) return;
            PresetGroupManager pgm = pdata.presetGroupManager;
            List<PartnerGridCell> pgcs = this.presetPartnerGrid.GetSelectedRowCells();

            if (pgcs.Count <= 0) return;
            // 選択配下の行からグループとして登録されている行を削除する
            foreach (PartnerGridCell pgc in pgcs)
            {
                // index→flag
                long flag = preset.GetRowFlagFromRowIndex(pgc.RowIndex);
                preset.rowExtsDic[flag].groupId = 0;
                presetPartnerGrid.SetRowHeaderColor(pgc.RowIndex, Color.AliceBlue, true);
            }
            form.method.undo.ModifyCurrentPreset();
            SetPresetGroupColor();
            SetPresetGroupText();
        }

        /// <summary>
        /// プリセットの管理（機能ON）メニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void allPresetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.presetEdit.ManagerPreset(false);
        }

        /// <summary>
        /// マスタープリセット機能使用(ラベ・エテ・サブで使用可能)メニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void masterPresetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ManagerMasterPreset();
        }

        /// <summary>
        /// 印刷レイアウト名の追加メニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void setPrintLayoutNameColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Applies the same conditions the Opening handler uses to enable this item: a master
            // layout and exactly one selected column. Any other layout or selection returns early.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            Preset preset = pdata.presetManager.GetPreset(layout.header.id);
            MainFormNeoX form = MainFormNeoX.GetForm();

            // 帳票レイアウトでない場合は以下の処理をさせない
            if (!layout.IsMasterLayout()) return;

            List<string> keys = presetPartnerGrid.GetSelectedColumnKeys();

            // 列の選択が１つでない場合は以下の処理をさせない
            if (keys.Count != 1) return;

            LayoutItemBase li = child.items[keys[0]];
        }

        /// <summary>
        /// データ入力メニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void inputDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InputDataToPreset();
        }

        /// <summary>
        /// セル高さ標準設定メニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cellDefaultHeightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Resets every stored custom row height to the grid's default row height.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            Preset pst = pdata.presetManager.GetPreset(layout.header.id);
            MainFormNeoX form = MainFormNeoX.GetForm();
            int rowHeightDefault = PartnerGrid.GetRowHeightDefault();

            // presetRowDefaultHeight takes the grid default only while it is still negative, so a
            // value that is already set is kept.
            if (presetRowDefaultHeight < 0)
            {
                presetRowDefaultHeight = rowHeightDefault;
            }
            // Only rows that have a stored height are reset: each flag key in preset_rowHeights is
            // converted to its current row index and mapped to the default height. This map is
            // fully built before the background task clears the dictionary, so reading it and
            // clearing it do not overlap.
            Dictionary<int, int> dics = new Dictionary<int, int>();
            foreach (KeyValuePair<long, int> kp in pst.preset_rowHeights)
            {
                dics.Add(pst.GetRowIndexFromRowFlag(kp.Key), rowHeightDefault);
            }

            // Clearing the stored heights and recording the undo step run on a worker thread while
            // the grid applies the default heights. task.Wait keeps the handler from returning
            // until both are done.
            Task task = Task.Run(() =>
            {
                pst.preset_rowHeights.Clear();
                MainFormNeoX.GetForm().method.undo.ModifyCurrentPreset();
            });
            presetPartnerGrid.SetRowHeight(dics);
            task.Wait();
        }

        /// <summary>
        /// Runs the same single-preset online print as the preview menu item.
        /// </summary>
        private void onlinePresetMenu_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.com.OnlinePrintSinglePreset();
        }
        #endregion

        #region "プリセットグリッド"
        // プリセットグリッド左クリックにてグリッドのフォーカスが来た場合
        /// <summary>
        /// プリセットグリッド行選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetPartnerGrid_RowSelected(object sender, RowSelectedEventArgs e)
        {
            // プリセットデータがなかったら終了
            if (this.myPData == null) return;

            // 引数の検査
            int index = e.RowIndex;
            // The index is checked against the preset's data rows, so an out-of-range selection is
            // ignored before the current row changes or RefreshLayout is raised.
            if ((index < 0) || (index >= myPreset.data.Rows.Count))
            {
                return;
            }
            EncodeTransfer et = this.myPData.et;

            // The current row index stored on the preset is written only when it actually changes.
            if (this.GetPresetCurRowIndex() != e.RowIndex)
            {
                this.SetPresetCurRowIndex(e.RowIndex);
            }

            PresetRefreshDataEventArgs prde = new PresetRefreshDataEventArgs();
            prde.preset = this.myPreset;
            prde.index = index;
            // Subscribers to RefreshLayout receive the preset and the selected index; with no
            // subscribers nothing further happens.
            if (RefreshLayout != null)
            {
                RefreshLayout(this, prde);
            }
        }

        /// <summary>
        /// プリセットグリッドセルの選択が変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetPartnerGrid_CellSelected(object sender, CellSelectedEventArgs e)
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            Preset preset = pdata.presetManager.GetPreset(layout.header.id);
            EncodeTransfer et = DataCenter.GetET();
            mainStatusBar mainsb = MainFormNeoX.GetForm().GetMainStatusBar();

            // isEndEdit is a one-time flag. When it is set, the current layout view is refreshed
            // once on the next cell selection and the flag is cleared.
            if (isEndEdit)
            {
                MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
                isEndEdit = false;
            }
            if (e.SelectedCell.RowIndex != GetPresetCurRowIndex())
            {
                this.SetPresetCurRowIndex(e.SelectedCell.RowIndex);
            }
            // The current row index is brought in line with the selected cell before
            // SetCurrentCell and the ribbon reset run.
            SetCurrentCell();
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        // 総行高さが変更せかちゅ
        private void PresetPartnerGrid_RowResizeAuto(object sender, RowResizeEventArgs e)
        { 
            
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            Preset preset = pdata.presetManager.GetPreset(layout.header.id);
            EncodeTransfer et = DataCenter.GetET();
            mainStatusBar mainsb = MainFormNeoX.GetForm().GetMainStatusBar();
        }

        /// <summary>
        /// プリセットグリッドのカラムヘッダー編集終了時に発生するイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetPartnerGrid_ColumnHeaderEditEnd(object sender, ColumnHeaderEditEventArgs e)
        {
            // Commits a renamed column header to the layout item and the preset table. Every exit
            // path turns back on the ribbon toolbar and the layout view's mouse input, which the
            // edit-begin handler turned off.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            Preset preset = pdata.presetManager.GetPreset(layout.header.id);
            EncodeTransfer et = DataCenter.GetET();
            MainFormNeoX form = MainFormNeoX.GetForm();
            string caption = e.Caption;
            string keyId = e.Id;
            // An empty caption is rejected with an error message and nothing is renamed, but the
            // UI is still restored before returning.
            if (caption == "")
            {
                MessageBox.Show(MessageRes.ItemCaptionEmptyError, PartnerRes.MessageBoxError,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                form.SetRibbonToolBarEnable(true);
                LayoutView lv = form.GetLayoutControl().GetLayoutView(layout.header.id, child.cid);
                lv.SetMouseEnable(true);
                return;
            }
            // 項目名長さ32文字以上チェック(項目名自動で短くなる)
            if (et.GetLength(caption) > 32)
            {
                // The length is measured with the EncodeTransfer instead of string.Length. After
                // the message, an over-long caption is cut to 32 of those units with et.SubString,
                // and the rename continues with the shortened name.
                string msg = string.Format(MessageRes.ItemCaptionLengthError, 16, 32);
                MessageBox.Show(msg, PartnerRes.MessageBoxError,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                caption = et.SubString(caption, 32);
            }

            LayoutItemBase item = child.items[keyId];

            // If the key has no item in the current child layout, the edit ends after restoring
            // the UI.
            if (item == null)
            {
                form.SetRibbonToolBarEnable(true);
                LayoutView nlv = form.GetLayoutControl().GetLayoutView(layout.header.id, child.cid);
                nlv?.SetMouseEnable(true);
                return;
            }
            // printText is saved before the caption changes, so the TextItem branch can tell
            // whether inputData still equals the old printed text.
            string oldInputData = item.printText;

            // 先ず項目名を変える
            item.itemBase.caption = caption;

            // テキスト項目なら表示データを作る
            if (item is TextItem)
            {
                // 変更前のデータと変更後のデータが等しいなら
                // 変更後のデータを空白にする（入力データの再作成を促す）
                if (item.inputData == oldInputData)
                {
                    // If the input data matched the old printed text, it is cleared so that Make
                    // regenerates it. Input data that differs from the old text is kept.
                    item.inputData = "";
                }
                item.Make(et);
                form.RefreshCurrentLayoutView();
            }

            // データグリッドの項目名を変える
            if (preset.data.Columns.Contains(keyId))
            {
                // The table column is renamed only when the preset table has a column with this
                // key; the grid data is refreshed in either case.
                preset.data.Columns[keyId].Caption = caption;
                presetPartnerGrid.RenameColumn(keyId, caption);
            }
            presetPartnerGrid.RefreshData();

            // 項目ノードを更新する
            form.GetLayoutControl().ResetItemNode(child, item);

            //ボタンｓ
            form.SetRibbonToolBarEnable(true);
            //マウスを戻す
            LayoutView mainlv = form.GetLayoutControl().GetLayoutView(layout.header.id, child.cid);
            mainlv.SetMouseEnable(true);

            // The current layout is passed with this undo step because the rename changed the
            // layout item as well as the preset.
            form.method.undo.ModifyCurrentPreset(form.method.undo.GetCurrentLayout());
        }

        /// <summary>
        /// プリセットグリッドのカラムヘッダー編集開始時に発生するイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetPartnerGrid_ColumnHeaderEditBegin(object sender, ColumnHeaderEditEventArgs e)
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            Preset preset = pdata.presetManager.GetPreset(layout.header.id);
            EncodeTransfer et = DataCenter.GetET();
            mainStatusBar mainsb = MainFormNeoX.GetForm().GetMainStatusBar();

            // Mouse input on the layout view and the ribbon toolbar stay disabled until
            // ColumnHeaderEditEnd turns them back on.
            LayoutControl mainlc = MainFormNeoX.GetForm().GetLayoutControl();
            LayoutView mainlv = mainlc.GetLayoutView(layout.header.id, child.cid);
            // マウスイベフを停止する
            mainlv.SetMouseEnable(false);

            //やり直しとやめるボタンを無効にする
            MainFormNeoX.GetForm().SetRibbonToolBarEnable(false);
        }

        /// <summary>
        /// プリセットグリッドのダブルクリックして発生するイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetPartnerGrid_ReadOnlyDoubleClick(object sender, CellEditEventArgs e)
        {
            // When a read-only cell is double-clicked while a tree node other than the first is
            // selected, the tree switches to its first node and editing starts on the same cell
            // there. Edit permission, a preset, a valid cell and a selected node other than the
            // first are all required.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            if (!(pdata.passwordManager.IsEnableEditPreset()))
                return;
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            Preset preset = pdata.presetManager.GetPreset(layout.header.id);
            EncodeTransfer et = DataCenter.GetET();
            mainStatusBar mainsb = MainFormNeoX.GetForm().GetMainStatusBar();
            PresetGroupManager pgm = pdata.presetGroupManager;
            if (preset == null) return;
            if (e.Cell == null) return;
            if (e.Cell.RowIndex < 0) return;
            if (groupTree.SelectedNodes.Count <= 0) return;
            var node = groupTree.SelectedNodes[0];
            if (node.Key == groupTree.Nodes[0].Key) return;
            // ReadOnlyに指定したセルをダブルクリックしたというイベント
            long flag = preset.GetRowFlagFromRowIndex(e.Cell.RowIndex);
            string fieldName = e.Cell.ColumnName;

            // The row was saved as its flag before the tree selection changes and is turned back
            // into an index afterwards, so the same data row is found even if its index is
            // different once the first node is selected.
            groupTree.Nodes[0].Selected = true;

            int rowindex = preset.GetRowIndexFromRowFlag(flag);
            // The selection is cleared so that only this cell is selected and active when
            // SetPresetBeginEdit starts editing.
            presetPartnerGrid.ClearSelected();
            presetPartnerGrid.SetCellState(fieldName, rowindex, true);
            presetPartnerGrid.SetActiveCell(rowindex, fieldName);
            SetPresetBeginEdit();
        }

        /// <summary>
        /// プリセットグリッドの更新を行う際に呼ばれる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetPartnerGrid_FindAndReplace(object sender, EventArgs e)
        {
            FindAndReplace();
        }

        /// <summary>
        /// プリセットグリッドを行追加時に呼ばれる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetPartnerGrid_NewRowAdd(object sender, PartnerGrid.NewRowEventArgs e)
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            Preset preset = pdata.presetManager.GetPreset(layout.header.id);
            EncodeTransfer et = DataCenter.GetET();
            mainStatusBar mainsb = MainFormNeoX.GetForm().GetMainStatusBar();
            PresetRowExt rowExt = new PresetRowExt();
            layout.MakeAPresetRowExt(rowExt);
            // A flag of 0 or less gets no entry in rowExtsDic, but the undo step is still
            // recorded.
            if (e.flag > 0)
            {
                preset.rowExtsDic[e.flag] = rowExt;
            }
            MainFormNeoX.GetForm().method.undo.ModifyCurrentPreset();
        }

        /// <summary>
        /// プリセットグリッドの列幅が変わったときに呼ばれるイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetPartnerGrid_ColumnWidthChanged(object sender, EventArgs e)
        {
            // Column widths are saved into the preset and recorded for undo only when
            // IsEnableUndoByPresetGroup allows it; otherwise the change is not recorded here.
            if (!this.IsEnableUndoByPresetGroup())
                return;
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            Preset preset = pdata.presetManager.GetPreset(layout.header.id);
            EncodeTransfer et = DataCenter.GetET();
            mainStatusBar mainsb = MainFormNeoX.GetForm().GetMainStatusBar();
            preset.columnWidths = presetPartnerGrid.GetColumnWidth();
            MainFormNeoX.GetForm().method.undo.ModifyCurrentPreset();
        }

        /// <summary>
        /// プリセットグリッドの行高さが変わったときに呼ばれるイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetPartnerGrid_RowHeightChanged(object sender, RowEventArgs e)
        {
            if (!this.IsEnableUndoByPresetGroup())
                return;
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            Preset preset = pdata.presetManager.GetPreset(layout.header.id);
            EncodeTransfer et = DataCenter.GetET();
            mainStatusBar mainsb = MainFormNeoX.GetForm().GetMainStatusBar();

            // preset_rowHeights keeps only non-default heights, keyed by the row's
            // Preset_Row_Flag. Setting a row back to the default height removes its entry, which
            // matches the reset done by the default-height menu.
            if (e.Row.Height == PartnerGrid.GetRowHeightDefault())
            {
                preset.preset_rowHeights.Remove((long)e.Row.Cells["Preset_Row_Flag"].Value);
            }
            else
            {
                preset.preset_rowHeights[(long)e.Row.Cells["Preset_Row_Flag"].Value] = e.Row.Height;
            }
            MainFormNeoX.GetForm().method.undo.ModifyCurrentPreset();
        }

        public int GetPresetCurRowIndex()
        {
            // With no preset loaded this returns 0, so callers that compare it with a row index
            // treat row 0 as current.
            return this.myPreset == null ? 0 : this.myPreset.curRowIndex;
        }

        /// <summary>
        /// ［機能］
        ///   プリセットのカレント行を保持
        /// 
        /// ［引数］
        ///   index:指定行
        /// 
        /// </summary>
        public void SetPresetCurRowIndex(int index)
        {
            // Precondition: myPreset must be non-null here.
            myPreset.curRowIndex = index;
        }

        /// <summary>
        /// プリセットグリッドの行アクティブ化時に呼ばれる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetPartnerGrid_RowActived(object sender, RowActivedEventArgs e)
        {
            // When one or more rows are selected, row activation is ignored; the current row and
            // child layout are updated only when no rows are selected.
            int c = (presetPartnerGrid.GetSelectedRowsCount());
            if (c >= 1)
            {
                return;
            }
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            Preset preset = pdata.presetManager.GetPreset(layout.header.id);
            EncodeTransfer et = DataCenter.GetET();

            if (this.GetPresetCurRowIndex() != e.RowIndex)
            {
                this.SetPresetCurRowIndex(e.RowIndex);
                // The child layout reloads its data from the preset row only when the active row
                // actually changes.
                child.RefreshData(preset, GetPresetCurRowIndex(), pdata.tableManager, et);
            }
        }

        /// <summary>
        /// プリセットグリッドの件数が変わったときに呼ばれるイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetPartnerGrid_PresetCountRefresh(object sender, EventArgs e)
        {
            mainStatusBar mainsb = MainFormNeoX.GetForm().GetMainStatusBar();
            mainsb.SetPresetSizeStatusBarLabel();
        }

        /// <summary>
        /// プリセットグリッドのコピー時に呼ばれるイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetPartnerGrid_PresetCopy(object sender, EventArgs e)
        {
            // Copying only resets the ribbon toolbar buttons.
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        /// <summary>
        /// プリセットグリッドのEnter時に呼ばれるイベント（編集リボンをアクティブにする）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetPartnerGrid_Enter(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        /// <summary>
        /// プリセットグリッドでの列順変更時に発生するイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetPartnerGrid_ColumnsOrderChanged(object sender, ColumnsOrderChangedEventArgs e)
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            string[] columns = e.ColumnsOrder;
            // The grid's new column order becomes the child layout's input order. The undo step
            // includes the current layout because the layout itself has changed.
            child.SetInputOrder(new List<string>(columns));
            MainFormNeoX form = MainFormNeoX.GetForm();
            form.method.undo.ModifyCurrentPreset(form.method.undo.GetCurrentLayout());
        }
        #endregion
    }
}
