/*
 * Part of the barcode property panel that checks the controls' input, writes their values back to
 * the barcode item, rebuilds linked split-HRI text items and records undo steps. The type combo's
 * positions are shared across the file: 0–8 are linear symbols, 9–10 QR, 11–13 PDF417 and 14
 * onward GS1 DataBar. SaveBarType, RefreshBarType and GetSplitTextBox all branch on these ranges.
 * isAutoSet is raised while code changes controls, so event handlers return early instead of
 * calling SetProperty again. SetProperty ends in AddUndo, which compares the item with the
 * snapshot in oldBar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace neoXPartner.UI.PartnerControl.Layout
{
    /// <summary>
    /// バーコードプロパティ：コントロールの値を項目へ書き戻す処理、チェック、元に戻す操作の記録
    /// </summary>
    public partial class BarcodeProperty
    {
        /// <summary>
        /// Set when a preset column was renamed or added, so AddUndo records the preset with the
        /// layout; AddUndo clears it.
        /// </summary>
        public bool IsSavePreset { get; set; }
        /// <summary>
        /// Forces AddUndo to record a step even when the item compares equal to its snapshot; set
        /// after a formula change and cleared by AddUndo.
        /// </summary>
        public bool IsModify { get; set; }

        #region 入力チェック

        /// <summary>
        /// 入力内容が正しいかを調べる。isShowMsg が true なら誤りをメッセージで知らせる。
        /// </summary>
        public bool CheckData(bool isShowMsg = true)
        {
            if (item == null) return true;
            // Cleared on each call and set at the first failure. The checks stop there, so at most
            // one message is shown.
            isError = false;
            if (captionTextBox.Text.Trim() == "")
            {
                if (isShowMsg) MessageBox.Show("項目名を入力してください。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                isError = true;
                return false;
            }
            if (!itemInput1.CheckData(isShowMsg))
            {
                isError = true;
                return false;
            }
            TextBox split = GetSplitTextBox();
            // The split is checked only for types that have a split box, while that box is enabled
            // and holds something.
            if (split != null && split.Enabled && split.Text.Trim() != "" && !CheckSplit(split.Text, isShowMsg))
            {
                isError = true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 表示中のシンボルの「分割」テキストボックス（HRI分割位置が使える種類のときだけ）
        /// </summary>
        private TextBox GetSplitTextBox()
        {
            int idx = barTypeComboBox.SelectedIndex;
            // Linear types use the bar tab's box and DataBar types the RSS tab's box; QR and
            // PDF417 have no split, so null.
            if (idx >= 0 && idx < 9) return barHirSplitTextBox;
            if (idx >= 14) return rssHriSplitTextBox;
            return null;
        }

        /// <summary>
        /// HRI の分割指定（例 "4,6,3"）を調べる。正の整数をカンマで区切り、合計がデータ長を超えないこと。
        /// </summary>
        private bool CheckSplit()
        {
            TextBox split = GetSplitTextBox();
            // This overload always shows the message. A type without a split box counts as valid.
            return split == null || CheckSplit(split.Text, true);
        }

        private bool CheckSplit(string text, bool isShowMsg)
        {
            List<int> lens;
            // Example: "4,6,3" sums to 13, which passes when the data length is 13 and fails at
            // 12. A text that does not parse fails the same way.
            if (!ParseSplit(text, out lens) || SumOf(lens) > GetBarDataLength())
            {
                if (isShowMsg)
                {
                    MessageBox.Show(string.Format("分割の指定が正しくありません。カンマで区切った桁数の合計を{0}桁以内にしてください。", GetBarDataLength()),
                        PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
            return true;
        }

        private static bool ParseSplit(string text, out List<int> lens)
        {
            lens = new List<int>();
            // Removes half- and full-width spaces, turns full-width commas into commas and trims
            // outer commas, so " 4，6 ," becomes "4,6". An empty result is valid and yields an
            // empty list.
            string s = text.Replace(" ", "").Replace("　", "").Replace("，", ",").Trim(',');
            if (s == "") return true;
            foreach (string p in s.Split(','))
            {
                int n;
                // A part that is empty (as in "4,,6"), not a number, zero or negative rejects the
                // whole text.
                if (!int.TryParse(p, out n) || n <= 0) return false;
                lens.Add(n);
            }
            return true;
        }

        private static int SumOf(List<int> lens)
        {
            int sum = 0;
            lens.ForEach(l => sum += l);
            return sum;
        }

        private int GetBarDataLength()
        {
            int len = itemInput1.GetDataLength();
            // Uses the input control's length when it is positive; otherwise the larger of the
            // item's data and print lengths.
            return len > 0 ? len : Math.Max(item.itemBase.dataLen, item.itemBase.printLen);
        }

        /// <summary>
        /// 分割HRI（このバーコードにリンクしたテキスト項目）を消してよいかを調べる。
        /// 他の項目のデータ元や保持入力に使われていれば、理由を表示して false を返す。
        /// </summary>
        private bool CheckBarHri()
        {
            // Loops over a snapshot of the layout's items and considers only HRI text items whose
            // parent key is this barcode's id.
            foreach (LayoutItemBase it in item.owner.items.ToList())
            {
                TextItem t = it as TextItem;
                if (t == null || !t.item.isHri || t.item.link.parentItemKey != item.item.id) continue;
                foreach (LayoutItemBase src in item.owner.GetDataSrouceItem(t))
                {
                    // An HRI may take its data from this barcode or from another HRI; any other
                    // source blocks deletion, with a message naming the barcode, the HRI and that
                    // source.
                    if (src.itemBase.id == item.itemBase.id || (src is TextItem && ((TextItem)src).item.isHri)) continue;
                    MessageBox.Show(string.Format(MessageRes.DeleteErrorMsg2, item.itemBase.caption, t.itemBase.caption, src.itemBase.caption),
                        PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                ushort pos;
                // Also blocks when a keep-input field uses the HRI. Only the first blocking case
                // is reported.
                if (item.owner.owner.owner.owner.keepInputManager.CheckItemUsedByInputFields(t, out pos))
                {
                    item.owner.owner.owner.owner.keepInputManager.ShowItemUsedMessage(t, pos, true);
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region 項目への書き戻し

        public void SetProperty(Control sender, bool isCallOSet = true)
        {
            SetProperty();
        }

        /// <summary>
        /// コントロールの値を項目に書き戻し、表示を更新して元に戻す操作を記録する
        /// </summary>
        private void SetProperty()
        {
            // 元に戻すで子レイアウトごと置き換わった項目には、パネルに残った編集を書き戻さない
            if (isAutoSet || item == null || readOnly || !item.owner.owner.childLayouts.Contains(item.owner)) return;
            // Raised for the whole write so that control events fired by the code below return at
            // once. The finally clears it even if a step throws.
            isAutoSet = true;
            try
            {
                string cap = captionTextBox.Text.Trim();
                // An empty caption is not written; the old caption stays and CheckData reports the
                // empty one.
                if (cap != "" && cap != item.itemBase.caption)
                {
                    item.itemBase.caption = cap;
                    // If the layout's preset has a column for this item, the column is renamed to
                    // match, the preset grid is refreshed, and the preset is flagged for the undo
                    // step.
                    neoXPartner.Preset preset = item.owner.owner.owner.owner.presetManager.GetPreset(item.owner.owner.header.id);
                    if (preset != null && preset.ContainsColumn(item.itemBase.id))
                    {
                        preset.RenameColumn(item.itemBase.id, cap);
                        MainFormNeoX.GetForm().GetPresetControl().SetPresetTableColumn(item);
                        IsSavePreset = true;
                    }
                }
                if (rotateComboBox.SelectedIndex >= 0) item.item.printProperty.rotate = (ItemRotate)rotateComboBox.SelectedIndex;
                item.item.printProperty.isPrintOut = isPrintCheckBox.Checked;
                item.item.tag = (int)tagNumericUpDown.Value;
                // Clamps before the cast, because converting a decimal above int.MaxValue to int
                // throws OverflowException.
                item.item.userDefineValue = (int)Math.Min(int.MaxValue, userDefineNumericUpDown.Value);
                item.item.isCheckBeforePrint = checkBeforePrintCheckBox.Checked;
                // The character set is written only while its group is shown; otherwise the item
                // keeps its current set.
                if (dataSetGroupBox.Visible)
                {
                    if (kanjiRadioButton.Checked) item.item.dataSet = ItemDataSet.All;
                    else if (numberRadioButton.Checked) item.item.dataSet = ItemDataSet.Number;
                    else if (asciiRadioButton.Checked) item.item.dataSet = ItemDataSet.Number | ItemDataSet.Mark | ItemDataSet.Letter;
                }
                item.item.voiceInId = itemVoice1.voiceInId;
                item.item.voiceOutId = itemVoice1.voiceOutId;
                item.item.voiceInput = itemVoice1.voiceInput;

                // The type is saved first. Then all four symbol setting groups are saved whatever
                // the type, so values on hidden tabs are stored as well.
                SaveBarType(barTypeComboBox.SelectedIndex);
                SaveLinear();
                SaveQr();
                SavePdf();
                SaveRss();

                // NONPLU の区切りは EAN13/EAN8 のときだけ項目に反映する
                if ((item.item.barType == BarcodeType.EAN13 || item.item.barType == BarcodeType.EAN8) && (nonpluCheckBox.Checked || item.item.barcode.isNonplu))
                {
                    // Runs when NONPLU is checked and also when the item had it before, so
                    // switching it off still goes through SetNonplu before the flag is cleared
                    // below.
                    SetNonplu(item.item.comProperty);
                }
                // Non-EAN types always end up without NONPLU, and the price check can only stay on
                // together with NONPLU.
                item.item.barcode.isNonplu = nonpluCheckBox.Checked && (item.item.barType == BarcodeType.EAN13 || item.item.barType == BarcodeType.EAN8);
                item.item.barcode.isPriceCheck = item.item.barcode.isNonplu && priceCheckCheckBox.Checked;

                // makehri is set by a type change; the HRI items are rebuilt once and the flag is
                // cleared.
                if (makehri)
                {
                    MakeHri();
                    makehri = false;
                }

                item.MakeSize(et);
                item.Make(et);
                // Without an owner the item itself is updated, but views, the tree node and preset
                // columns are left as they were.
                if (owner != null)
                {
                    owner.SetItemAllChildLayout(item);
                    // プリセット列のない入力項目（入力になったばかり）は、SetItemAllChildLayout 後の id で列を足し入力順に加える
                    neoXPartner.Preset pst = item.owner.owner.owner.owner.presetManager.GetPreset(item.owner.owner.header.id);
                    if (pst != null && item.IsDataSourceInput() && pst.ResetColumn(item.itemBase.id, item.itemBase.caption, true))
                    {
                        item.owner.AddInputOrder(item);
                        IsSavePreset = true;
                        resetPresetColumnItems.Add(item);
                    }
                    // 次の変更はこのデータ元と比べる
                    LayoutItemBase.oldDataSource = item.itemBase.dataSource;
                    owner.RefreshCurrentLayoutView();
                    owner.ResetItemNode(item.owner, item);
                }
                // Items that gained a preset column, here or earlier, are handed to the preset
                // control together; then the list starts empty again.
                if (resetPresetColumnItems.Count > 0)
                {
                    MainFormNeoX.GetForm().GetPresetControl().SetColumnAddProperty(resetPresetColumnItems);
                    resetPresetColumnItems = new List<LayoutItemBase>();
                }
                // Called after every write; AddUndo records nothing when the item matches its
                // snapshot and no flag is set.
                AddUndo(true);
            }
            finally
            {
                isAutoSet = false;
            }
        }

        /// <summary>
        /// 種類コンボの位置（Init の対応表と同じ）からバーコード種類を項目に設定する
        /// </summary>
        private void SaveBarType(int idx)
        {
            // -1 (nothing selected) keeps the current type.
            if (idx < 0) return;
            // The array order must match combo positions 0–8.
            BarcodeType[] linear = { BarcodeType.EAN13, BarcodeType.EAN8, BarcodeType.ITF, BarcodeType.CODEBAR, BarcodeType.CODE39,
                BarcodeType.CODE128, BarcodeType.UPCA, BarcodeType.UPCE, BarcodeType.EAN128 };
            if (idx < 9)
            {
                item.item.barType = linear[idx];
            }
            else if (idx <= 10)
            {
                // Position 9 gives Model 2 and 10 gives Micro QR; the GS1 checkbox decides between
                // GS1QR and plain QR.
                item.item.barType = gs1qrcheckBox.Checked ? BarcodeType.GS1QR : BarcodeType.QR;
                item.item.qr.type = idx == 9 ? QrType.Module2 : QrType.ModuleMicro;
            }
            else if (idx <= 13)
            {
                item.item.barType = BarcodeType.PDF417;
                // Position 11 gives Standard, 12 Truncated and 13 Micro PDF417.
                item.item.pdf.type = idx == 11 ? Pdf417Type.Standard : idx == 12 ? Pdf417Type.Truncated : Pdf417Type.MicroPdf147Standard;
            }
            else
            {
                RssType[] rss = { RssType.Rss14Standard, RssType.Rss14Truncated, RssType.Rss14Stacked, RssType.Rss14StackedOmni,
                    RssType.Rss14Limited, RssType.RssExpandedStandard, RssType.RssExpandedStacked };
                item.item.barType = BarcodeType.RSS;
                // Position 14 maps to rss[0] and 20 to rss[6]; Math.Min maps any higher position
                // to the last entry too.
                item.item.rss.type = rss[Math.Min(idx - 14, rss.Length - 1)];
            }
        }

        /// <summary>
        /// Combo positions map to these arrays; both the linear and the DataBar HRI combos use
        /// them.
        /// </summary>
        private static readonly HorAlign[] hriAligns = { HorAlign.Left, HorAlign.Center, HorAlign.Right, HorAlign.Equal };
        private static readonly HriLocation[] hriLocs = { HriLocation.None, HriLocation.Top, HriLocation.Bottom, HriLocation.Attribute };

        private void SaveLinear()
        {
            item.item.barcode.moduleWidth = (byte)barModuleWidthNumericUpDown.Value;
            item.item.barcode.height = (short)barHeightNumericUpDown.Value;
            // The ratio is written only while its combo is enabled and not empty.
            if (barRatioComboBox.Enabled && barRatioComboBox.Text != "") item.item.barcode.ratio = GetRatio(barRatioComboBox.Text);
            if (cdComboBox.SelectedIndex >= 0)
            {
                // 3番目（neo固定版仕様）は固定チェックデジット、0 は付加、1 はチェックのみ
                item.item.barcode.isFixCD = cdComboBox.Items.Count > 2 && cdComboBox.SelectedIndex == cdComboBox.Items.Count - 1;
                // With a fixed check digit the cd value is left unchanged.
                if (!item.item.barcode.isFixCD) item.item.barcode.cd = cdComboBox.SelectedIndex == 0 ? CDWay.Add : CDWay.Check;
            }
            if (barHriLocComboBox.SelectedIndex >= 0) item.item.barcode.hriLoc = hriLocs[barHriLocComboBox.SelectedIndex];
            if (barHriAlignComboBox.SelectedIndex >= 0) item.item.barcode.hriAlign = hriAligns[barHriAlignComboBox.SelectedIndex];
        }

        private void SaveQr()
        {
            item.item.qr.cellSize = (byte)qrCellSizeNumericUpDown.Value;
            // Position 0 stores 9; the others shift down by one, so position 1 stores 0 and
            // position 5 stores 4.
            if (qrMaskNoComboBox.SelectedIndex >= 0) item.item.qr.maskNo = (byte)(qrMaskNoComboBox.SelectedIndex == 0 ? 9 : qrMaskNoComboBox.SelectedIndex - 1);
            // The position is stored as the level.
            if (qrErrLvlComboBox.SelectedIndex >= 0) item.item.qr.ecLevel = (byte)qrErrLvlComboBox.SelectedIndex;
            item.item.qr.version = (byte)qrVersionPartnerNumericUpDown.Value;
            item.item.qr.isUseGS1 = gs1qrcheckBox.Checked;
        }

        private void SavePdf()
        {
            item.item.pdf.moduleWidthX = (byte)pdfModuleWidthNumericUpDown.Value;
            item.item.pdf.moduleWidthY = (byte)pdfModuleHeightNumericUpDown.Value;
            item.item.pdf.column = (byte)pdfColumnCountNumericUpDown.Value;
            item.item.pdf.row = (byte)pdfRowCountNumericUpDown.Value;
            if (pdfErrorLvlComboBox.SelectedIndex >= 0)
            {
                // 最後の項目は割合指定（ecLevel を負にして ecPersentage を使う）
                bool persent = pdfErrorLvlComboBox.SelectedIndex == pdfErrorLvlComboBox.Items.Count - 1;
                // Example with five entries: positions 0–3 are stored as is and position 4 stores
                // -1. The percentage below is always stored.
                item.item.pdf.ecLevel = (sbyte)(persent ? -1 : pdfErrorLvlComboBox.SelectedIndex);
            }
            item.item.pdf.ecPersentage = (short)pdfErrorLvaNumericUpDown.Value;
            item.item.pdf.ratio = (float)pdfRatioPartnerNumericUpDown.Value;
        }

        private void SaveRss()
        {
            item.item.rss.moduleWidth = (byte)rssModuleWidthNumericUpDown.Value;
            item.item.rss.height = (short)rssBarHeightNumericUpDown.Value;
            item.item.rss.symbolsX = (byte)rssCharsInLineNumericUpDown.Value;
            // DataBar has only two choices: position 0 is Add and anything else is Check.
            if (cdMethodComboBox.SelectedIndex >= 0) item.item.rss.cd = cdMethodComboBox.SelectedIndex == 0 ? CDWay.Add : CDWay.Check;
            if (rssHriLocComboBox.SelectedIndex >= 0) item.item.rss.hriLoc = hriLocs[rssHriLocComboBox.SelectedIndex];
            if (rssHriAlignComboBox.SelectedIndex >= 0) item.item.rss.hriAlign = hriAligns[rssHriAlignComboBox.SelectedIndex];
        }

        /// <summary>
        /// 分割HRIのテキスト項目を作り直す。分割印字のときは「分割」の桁数ごとにリンクしたテキスト項目を作る。
        /// </summary>
        private void MakeHri()
        {
            neoXItemFont font = GetHriFont();
            // Old HRI items are collected from a snapshot and deleted in one call. This happens
            // even when no new ones will be made.
            List<LayoutItemBase> olds = new List<LayoutItemBase>();
            foreach (LayoutItemBase it in item.owner.items.ToList())
            {
                TextItem t = it as TextItem;
                if (t != null && t.item.isHri && t.item.link.parentItemKey == item.item.id) olds.Add(t);
            }
            if (olds.Count > 0) item.owner.DeleteItems(olds);

            bool rss = item.item.barType == BarcodeType.RSS;
            HriLocation loc = rss ? item.item.rss.hriLoc : item.item.barcode.hriLoc;
            TextBox split = GetSplitTextBox();
            List<int> lens;
            // New items are made only when HRI location is Attribute, the type has a split box and
            // the split parses. An empty split parses to no lengths, so nothing is made.
            if (loc != HriLocation.Attribute || split == null || !ParseSplit(split.Text, out lens)) return;

            // Example: caption "A" with split "4,6,3" makes "AHRI1", "AHRI2" and "AHRI3" with
            // offsets 0, 4 and 10 and lengths 4, 6 and 3. They sit side by side from the barcode's
            // x, with a 4-pixel gap, 2 pixels below the barcode.
            int offset = 0;
            int x = item.itemBase.x;
            for (int i = 0; i < lens.Count; i++)
            {
                TextItem t = new TextItem();
                t.itemBase.id = item.owner.keys.GetItemKey(t.item.type);
                t.itemBase.caption = string.Format("{0}HRI{1}", item.itemBase.caption, i + 1);
                t.item.isHri = true;
                t.item.link.parentItemKey = item.item.id;
                t.item.link.offset = offset;
                t.itemBase.dataSource = DataSource.Link;
                t.itemBase.dataLen = lens[i];
                t.itemBase.printLen = lens[i];
                t.itemBase.dataSet = item.itemBase.dataSet;
                t.itemBase.printProperty.rotate = item.itemBase.printProperty.rotate;
                t.itemBase.discountGroup = item.itemBase.discountGroup;
                t.itemBase.x = (short)x;
                t.itemBase.y = (short)(item.itemBase.y + item.height + 2);
                // Each HRI gets its own copy of the font.
                if (font != null) t.item.myFont = font.Copy();
                // The item is added and sized before x advances, because the next position depends
                // on this item's width.
                item.owner.AddItem(t, false);
                t.MakeSize(et);
                t.Make(et);
                x += t.width + 4;
                offset += lens[i];
            }
        }

        /// <summary>
        /// 価格区切り（NONPLU）を使うときは番号（ナンバーリング）を外す
        /// </summary>
        private void RemoveNumbRing()
        {
            // Replaces the numbering with a fresh object and re-initializes its control on it.
            item.item.numberRing = new neoXItemNumberRing();
            itemNumberRing1.Init(item, item.item.numberRing, true);
        }

        #endregion

        #region 元に戻す

        /// <summary>
        /// 表示時から変わっていれば（add のとき）元に戻す操作を記録する。変更があったかどうかを返す。
        /// </summary>
        public bool AddUndo(bool add)
        {
            if (item == null) return false;
            // A change counts when either flag is set, when there is no snapshot yet, or when the
            // item differs from the snapshot.
            bool modified = IsModify || IsSavePreset || oldBar == null || !item.Equals(oldBar);
            // With add false the method only reports whether something changed.
            if (!modified || !add) return modified;
            var undo = MainFormNeoX.GetForm().method.undo;
            if (IsSavePreset) undo.ModifyCurrentLayout(undo.GetCurrentPreset());
            else undo.ModifyCurrentLayout();
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            // The old snapshot is disposed and replaced by a copy of the current item, so the next
            // call compares against this state.
            if (oldBar != null) oldBar.Dispose();
            oldBar = (BarcodeItem)item.Copy();
            IsModify = false;
            IsSavePreset = false;
            return true;
        }

        #endregion

        #region 画面の切り替え

        /// <summary>
        /// 選ばれた種類に合わせてシンボルのタブ、NONPLU、比、チェックデジットの表示を切り替える
        /// </summary>
        private void RefreshBarType(bool isInit, bool isChangeType)
        {
            int idx = barTypeComboBox.SelectedIndex;
            // The previous value is restored at the end, so a call made while isAutoSet is already
            // raised leaves it raised.
            bool bak = isAutoSet;
            isAutoSet = true;
            // Only the tab for the selected symbol family is shown.
            tabControl2.TabPages.Clear();
            if (idx < 9) tabControl2.TabPages.Add(barTabPage);
            else if (idx <= 10) tabControl2.TabPages.Add(qrTabPage);
            else if (idx <= 13) tabControl2.TabPages.Add(pdfTabPage);
            else tabControl2.TabPages.Add(rssTabPage);

            // Positions 0 and 1 are EAN13 and EAN8, the only types offering NONPLU.
            bool ean = idx == 0 || idx == 1;
            nonpluCheckBox.Visible = ean;
            barNonPluControl.Visible = ean && nonpluCheckBox.Checked;
            priceCheckCheckBox.Visible = ean && nonpluCheckBox.Checked;
            advanceButton.Enabled = idx >= 0 && idx < 9 && !readOnly;

            if (isChangeType && idx >= 0 && idx < 9)
            {
                // On a type change, positions 2–4 (ITF, CODEBAR, CODE39) get the ratio setting.
                // Positions 2–5 and 8 get the add/not-add check digit choices; EAN13, EAN8, UPCA
                // and UPCE get auto-add/check. The selection is taken from the item's cd.
                SetBarRatio(idx >= 2 && idx <= 4);
                cdComboBox.Items.Clear();
                if (idx >= 2 && idx <= 5 || idx == 8)
                {
                    cdComboBox.Items.Add(PartnerRes.BarcodeCDAdd);
                    cdComboBox.Items.Add(PartnerRes.BarcodeCDNotAdd);
                }
                else
                {
                    cdComboBox.Items.Add(PartnerRes.BarcodeCDAutoAdd);
                    cdComboBox.Items.Add(PartnerRes.BarcodeCDCheck);
                }
                cdComboBox.SelectedIndex = item.item.barcode.cd == CDWay.Add ? 0 : 1;
                ResetFixCD();
            }
            if (idx >= 14)
            {
                // Per DataBar position 14–20: the module count used for the minimum bar height,
                // and whether the height can be edited.
                int[] modules = { 33, 13, 13, 33, 10, 34, 34 };
                bool[] enables = { true, true, false, false, true, true, false };
                int r = Math.Min(idx - 14, modules.Length - 1);
                SetRssBarHeightEnable(modules[r], enables[r]);
                // Only position 20 (Expanded Stacked) lets the user set characters per line.
                rssCharsInLineNumericUpDown.Enabled = idx == 20 && !readOnly;
            }
            if (idx >= 11 && idx <= 13)
            {
                // Micro PDF417 allows up to 4 rows; the other PDF417 types allow 30.
                pdfRowCountNumericUpDown.Maximum = idx == 13 ? 4 : 30;
            }
            // Init の最後に呼ばれるときは、フォント・ナンバーリング・NONPLU のタブも新しい項目で作り直す
            if (isInit)
            {
                InitFont();
                InitNumberRing();
                if (ean) InitNonplu();
            }
            isAutoSet = bak;
        }

        /// <summary>
        /// GS1 DataBar のバーの高さを、種類ごとのモジュール数とモジュール幅から決まる下限に合わせる。
        /// enable が false の種類（二層型など）は高さが固定になる。
        /// </summary>
        private void SetRssBarHeightEnable(int modules, bool enable)
        {
            // Example: 33 modules at module width 2 give a minimum of 66, kept between 1 and the
            // maximum. Minimum is dropped to 0 first, because setting Value below the current
            // Minimum throws ArgumentOutOfRangeException.
            decimal min = Math.Min(rssBarHeightNumericUpDown.Maximum, Math.Max(1, modules * rssModuleWidthNumericUpDown.Value));
            rssBarHeightNumericUpDown.Minimum = 0;
            // Types with a fixed height are always set to the minimum; the others are raised only
            // when below it.
            if (!enable || rssBarHeightNumericUpDown.Value < min) rssBarHeightNumericUpDown.Value = min;
            rssBarHeightNumericUpDown.Minimum = min;
            rssBarHeightNumericUpDown.Enabled = enable && !readOnly;
        }

        /// <summary>
        /// 印字する／しないに合わせて印字条件ボタンと回転を切り替える
        /// </summary>
        private void ResetPrintOutUI(bool isInit)
        {
            // While a print formula is set, the print checkbox is disabled and the formula button
            // shows the formula colour.
            isPrintCheckBox.Enabled = item.item.formulaPrintOut <= 0 && !readOnly;
            formulaButton.ResetFormulaColor(item.item.formulaPrintOut > 0);
        }

        #endregion

        #region イベント

        private void captionTextBox_Validated(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            SetProperty();
        }

        private void captionTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the caption without leaving the box.
            if (e.KeyCode == Keys.Enter && !isAutoSet) SetProperty();
        }

        private void rotateComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            SetProperty();
        }

        private void isPrintCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            SetProperty();
        }

        private void checkBeforePrintCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            SetProperty();
        }

        private void dataSetRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires for the button being unchecked; only the newly checked one
            // saves.
            if (isAutoSet || !((RadioButton)sender).Checked) return;
            SetProperty();
        }

        /// <summary>
        /// 種類が変わったとき：NONPLU が使えない種類なら先に外し、データ長・文字種を種類の既定に合わせる
        /// </summary>
        private void barTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet || item == null) return;
            int idx = barTypeComboBox.SelectedIndex;
            if (idx < 0) return;
            isAutoSet = true;
            // Moving away from EAN with NONPLU on needs CheckNonplu to pass. If it fails, the
            // previous type is reselected while isAutoSet is still raised, so that change does not
            // re-enter.
            if (nonpluCheckBox.Checked && idx > 1)
            {
                if (!CheckNonplu(true, true))
                {
                    barTypeComboBox.SelectedIndex = oldBarTypeSelectedIndex;
                    isAutoSet = false;
                    return;
                }
                nonpluCheckBox.Checked = false;
                SetNonplu(item.item.comProperty);
                item.item.barcode.isNonplu = false;
                // Dropping NONPLU returns the data source to Input.
                item.item.dataSource = DataSource.Input;
            }
            SaveBarType(idx);
            item.item.dataSet = BarcodeItem.GetDefaultDataSet(item.item.barType, item.item.rss.type);
            // Fixed-length types set data and print length: EAN13 13, EAN8 8, UPCA 12, UPCE 7, and
            // fixed-length DataBar 14. This happens only while the data source is Input.
            int fixLen = 0;
            switch (item.item.barType)
            {
                case BarcodeType.EAN13: fixLen = 13; break;
                case BarcodeType.EAN8: fixLen = 8; break;
                case BarcodeType.UPCA: fixLen = 12; break;
                case BarcodeType.UPCE: fixLen = 7; break;
                case BarcodeType.RSS:
                    if (item.IsFixLengthBarcode()) fixLen = 14;
                    break;
            }
            if (fixLen > 0 && item.IsDataSource(DataSource.Input))
            {
                item.itemBase.dataLen = fixLen;
                item.itemBase.printLen = fixLen;
            }
            itemNumberRing1.hasCD = item.IsFixLengthBarcode();
            if (item.item.dataSet == ItemDataSet.All) kanjiRadioButton.Checked = true;
            else if (item.item.dataSet == ItemDataSet.Number) numberRadioButton.Checked = true;
            else asciiRadioButton.Checked = true;
            // isChangeType true rebuilds the ratio and check digit choices for the new type.
            RefreshBarType(false, true);
            InitInput();
            InitNumberRing();
            oldBarTypeSelectedIndex = idx;
            // makehri makes SetProperty rebuild the HRI items. isAutoSet is cleared first, because
            // SetProperty returns early while it is raised.
            makehri = true;
            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// 印字条件（式）を設定する。空にすると式を外す。
        /// </summary>
        private void formulaButton_Click(object sender, EventArgs e)
        {
            if (item == null) return;
            using FormulaInputForm formulaInputForm = new FormulaInputForm();
            // A formula number of 0 or less means the item has no print formula.
            short no = item.itemBase.formulaPrintOut;
            formulaInputForm.isFormulaCheck = true;
            formulaInputForm.ownerLayout = item.owner;
            formulaInputForm.itemId = item.itemBase.id;
            formulaInputForm.Init();
            formulaInputForm.SetFormula(no > 0 && item.owner.formulas.ContainsKey(no) ? item.owner.formulas[no] : "");
            if (formulaInputForm.ShowDialog() != DialogResult.OK) return;
            string f = formulaInputForm.GetFormula();
            bool isDirty = false;
            // Three cases: clearing an existing formula removes it from the item and frees unused
            // formula data, editing replaces the stored text, and a new text adds a formula. An
            // unchanged text does nothing.
            if (f == "" && no > 0)
            {
                item.itemBase.formulaPrintOut = 0;
                item.owner.CheckFreeFormulaData();
                isDirty = true;
            }
            else if (no > 0 && f != item.owner.formulas[no])
            {
                item.owner.formulas[no] = f;
                isDirty = true;
            }
            else if (no <= 0 && f != "")
            {
                item.itemBase.formulaPrintOut = item.owner.AddAFormula(f);
                isDirty = true;
            }
            if (isDirty)
            {
                ResetPrintOutUI(false);
                // The formula text is kept on the owner layout, not on the item, so IsModify makes
                // AddUndo record the step.
                IsModify = true;
                SetProperty();
            }
        }

        /// <summary>
        /// バーの高さが変更されたとき。範囲外の入力は反映しない。
        /// </summary>
        private void BarHeightNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            decimal value;
            PartnerNumericUpDown ndp = sender as PartnerNumericUpDown;
            // Values outside the range are not written while typing. Text that does not parse
            // still goes on to SetProperty.
            if (ndp != null && decimal.TryParse(ndp.Text, out value) && (value < ndp.Minimum || value > ndp.Maximum)) return;
            SetProperty();
        }

        private void ItemNumberRing1_NumberingChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            SetProperty();
        }

        private void ItemInput1_DataLengthChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            // The numbering's length follows the new input length, and the fixed check digit is
            // re-evaluated.
            itemNumberRing1.SetDataLength(itemInput1.GetDataLength());
            ResetFixCD();
        }

        private void ItemInput1_ComDataLenSet(object sender, SetComDataLenEventArgs e)
        {
            // This handler is not guarded by isAutoSet, so the numbering length follows the common
            // data length even during code-driven updates.
            itemNumberRing1.SetDataLength(e.Len);
        }

        private void ItemInput1_LockDataLengthChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            isAutoSet = true;
            // isAutoSet is raised around the rebuild so the numbering control's change events do
            // not call SetProperty.
            InitNumberRing();
            isAutoSet = false;
        }

        private void ItemInput1_DataSourceChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            isAutoSet = true;
            InitNumberRing();
            ResetFixCD();
            isAutoSet = false;
        }

        private void ItemInput1_FixORTableORComDataChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            ResetFixCD();
        }

        private void PartnerTabControl1_SelectedChanged(object sender, EventArgs e)
        {
            // Remembers the selected tab.
            tabSelectedIndex = partnerTabControl1.SelectedIndex;
        }

        #endregion
    }
}
