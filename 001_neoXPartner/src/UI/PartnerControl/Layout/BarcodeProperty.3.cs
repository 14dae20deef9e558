/*
 * Handles the edit events of the barcode property panel. Each handler returns at once while
 * isAutoSet is true. Any handler that changes other controls in code keeps isAutoSet set during
 * those changes, so their own events are ignored, and then calls SetProperty to write the panel
 * back to the item. Linear barcode, HRI, Nonplu, QR, PDF417 and RSS handlers follow this pattern;
 * several also save auto, force it true while adjusting dependent controls, and restore it. HRI
 * and Nonplu handlers first run checks such as CheckBarHri and CheckNonplu and roll the control
 * back when a check fails. The remaining helpers compare split texts, snapshot the owning layout,
 * apply colours, switch read-only mode and stop the number-ring preview on dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Linq;



namespace neoXPartner.UI.PartnerControl.Layout
{
    /// <summary>
    /// バーコードプロパティコントロール
    /// </summary>
    public partial class BarcodeProperty : UserControl, ICheckPropertyData, IInitFontEx,
                                                        IInitInputEx,
                                                        IInitNumberRingEx,
                                                        IInitNonpluEx,
                                                        IUIAppColorSet,
                                                        IUndoProperty
    {
        #region バーコード

        /// <summary>
        /// モジュール幅が変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BarModuleWidthNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            // isAutoSet is the shared re-entrancy guard: while another handler is changing
            // controls in code, this event is ignored, so SetProperty is not run in the middle of
            // that update.
            if (isAutoSet) return;

            decimal value;
            // If the sender is not a PartnerNumericUpDown, or its text does not parse, the range
            // check is skipped and the handler carries on.
            PartnerNumericUpDown ndp = sender as PartnerNumericUpDown;
            if (ndp != null)
            {
                if (decimal.TryParse(ndp.Text, out value))
                {
                    // Text that parses but lies outside Minimum..Maximum is ignored, so partial
                    // typing never reaches the item. For example, with Minimum 2 and Maximum 20,
                    // typing '1' on the way to '15' returns here.
                    if (value < ndp.Minimum || value > ndp.Maximum) return;
                }
            }

            // Raised while SetBarRatioComboBox updates the ratio combo, so
            // barRatioComboBox_SelectedIndexChanged returns early instead of running SetProperty a
            // second time.
            isAutoSet = true;

            // auto is saved, forced true for the duration of SetBarRatioComboBox, and then
            // restored to whatever value it had before.
            bool oa = auto;
            auto = true;
            SetBarRatioComboBox();
            auto = oa;

            isAutoSet = false;

            // SetProperty runs only after isAutoSet is cleared, so it is called once per user
            // edit.
            SetProperty();
        }

        /// <summary>
        /// バーコードコントロールのb/s比が変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barRatioComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            // Setting and clearing isAutoSet with nothing in between changes no other control; a
            // ratio change goes straight to SetProperty with the guard off.
            isAutoSet = true;

            isAutoSet = false;

            SetProperty();
        }

        /// <summary>
        /// バーコードコントロール チェックデジットコンボボックスが変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cdComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            // Also ignored while initBarType is set, so check-digit changes made during
            // barcode-type initialisation do not rewrite the number ring.
            if (initBarType) return;

            isAutoSet = true;

            // hasCD follows barType. CODE128 and EAN128 are always false and EAN13, EAN8, UPCA and
            // UPCE are always true. CODE39, CODEBAR and ITF follow the combo, where index 0 means
            // a check digit. Any other type leaves hasCD unchanged.
            switch (item.item.barType)
            {
                case BarcodeType.CODE128:
                    itemNumberRing1.hasCD = false;
                    break;
                case BarcodeType.CODE39:
                    itemNumberRing1.hasCD = cdComboBox.SelectedIndex == 0;
                    break;
                case BarcodeType.CODEBAR:
                    itemNumberRing1.hasCD = cdComboBox.SelectedIndex == 0;
                    break;
                case BarcodeType.EAN128:
                    itemNumberRing1.hasCD = false;
                    break;
                case BarcodeType.EAN13:
                    itemNumberRing1.hasCD = true;
                    break;
                case BarcodeType.EAN8:
                    itemNumberRing1.hasCD = true;
                    break;
                case BarcodeType.ITF:
                    itemNumberRing1.hasCD = cdComboBox.SelectedIndex == 0;
                    break;
                case BarcodeType.UPCA:
                    itemNumberRing1.hasCD = true;
                    break;
                case BarcodeType.UPCE:
                    itemNumberRing1.hasCD = true;
                    break;
            }

            // Called after hasCD is set, so the ring receives the current input data length with
            // its new check-digit setting already in place.
            itemNumberRing1.SetDataLength(itemInput1.GetDataLength());

            // For CODE128 and EAN128, hasCD stays false above, yet choosing combo index 0 still
            // changes the input mode through SetInputFull(true).
            if (item.item.barType == BarcodeType.CODE128 || item.item.barType == BarcodeType.EAN128)
            {
                // CDにしたら半角数値限定
                if (cdComboBox.SelectedIndex == 0)
                {
                    itemInput1.SetInputFull(true);
                }
            }

            isAutoSet = false;
            // enableChangeFixData is opened only for this SetProperty call and closed right after
            // it, so fixed-data changes triggered by a check-digit switch are allowed during this
            // call only.
            itemInput1.enableChangeFixData = true;
            SetProperty();
            itemInput1.enableChangeFixData = false;
        }

        /// <summary>
        /// バーコードコントロール 拡張設定ボタンが押されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void advanceButton_Click(object sender, EventArgs e)
        {
            // isAutoSet stays true for the whole modal dialog, so events raised while it is open
            // do not trigger SetProperty.
            isAutoSet = true;

            using SetBarAdvanceForm form = new SetBarAdvanceForm();
            // The dialog is seeded from item.item.barcode, and its values are copied back only on
            // OK. Cancel leaves the barcode settings untouched, but SetProperty still runs
            // afterward.
            form.IsCode128Ext = item.item.barcode.isCode128Ext;
            form.IsEanMark = item.item.barcode.isGreaterMarkForEAN;
            form.IsSpaceReverse = item.item.barcode.isSpaceReserve;
            form.CodebarStart = item.item.barcode.codebarStart;
            form.CodebarEnd = item.item.barcode.codebarEnd;
            form.IsItf = item.item.barcode.isITF25BearerBarsEnable;
            form.IsCode128CodeC = item.item.barcode.isCode128CodeC;
            if (form.ShowDialog() == DialogResult.OK)
            {
                item.item.barcode.codebarEnd = form.CodebarEnd;
                item.item.barcode.codebarStart = form.CodebarStart;
                item.item.barcode.isSpaceReserve = form.IsSpaceReverse;
                item.item.barcode.isGreaterMarkForEAN = form.IsEanMark;
                item.item.barcode.isCode128Ext = form.IsCode128Ext;
                item.item.barcode.isITF25BearerBarsEnable = form.IsItf;
                item.item.barcode.isCode128CodeC = form.IsCode128CodeC;
            }

            isAutoSet = false;
            SetProperty();
        }

        #endregion

        #region バーコードHRI

        /// <summary>
        /// バーコードHRI位置が変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barHriLocComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            isAutoSet = true;
            // The last entry of the location combo is the user-defined split mode; switching to
            // any other entry must first pass CheckBarHri.
            if (barHriLocComboBox.SelectedIndex < barHriLocComboBox.Items.Count-1) // ユーザー定義変更ではない。
            {
                // チェック。
                if (!CheckBarHri())
                {
                    // On a failed check the combo is forced back to the last entry. Because
                    // isAutoSet is still true, this does not re-enter the handler, and SetProperty
                    // is skipped.
                    barHriLocComboBox.SelectedIndex = barHriLocComboBox.Items.Count-1;
                    isAutoSet = false;
                    return;
                }
            }

            bool oa = auto;
            auto = true;
            // Index 0 disables alignment, split text and font, and clears the split text. Indexes
            // 1 and 2 enable alignment and font. Index 3 enables only the split box and keeps its
            // text. Clearing the text fires barHirSplitTextBox_TextChanged, which returns because
            // of isAutoSet.
            switch (barHriLocComboBox.SelectedIndex)
            {
                case 0:
                    barHriAlignComboBox.Enabled = false;
                    barHirSplitTextBox.Enabled = false;
                    itemFont1.Enabled = false;
                    barHirSplitTextBox.Text = "";
                    break;
                case 1:
                    barHriAlignComboBox.Enabled = true;
                    barHirSplitTextBox.Enabled = false;
                    itemFont1.Enabled = true;
                    barHirSplitTextBox.Text = "";
                    break;
                case 2:
                    barHriAlignComboBox.Enabled = true;
                    barHirSplitTextBox.Enabled = false;
                    itemFont1.Enabled = true;
                    barHirSplitTextBox.Text = "";
                    break;
                case 3:
                    barHriAlignComboBox.Enabled = false;
                    barHirSplitTextBox.Enabled = true;
                    itemFont1.Enabled = false;
                    break;
            }

            // makehri is set on every location change that gets this far; the split-text handlers
            // set it as well.
            makehri = true;

            auto = oa;
            // For location index 2, alignment is disabled again when barTypeComboBox is at index
            // 0, 1, 6 or 7, overriding the enable done in the switch above.
            if (barHriLocComboBox.SelectedIndex == 2)
            {
                if (barTypeComboBox.SelectedIndex == 0 ||
                    barTypeComboBox.SelectedIndex == 1 ||
                    barTypeComboBox.SelectedIndex == 6 ||
                    barTypeComboBox.SelectedIndex == 7)
                {
                    barHriAlignComboBox.Enabled = false;
                }
            }

            isAutoSet = false;
            SetProperty();
        }


        /// <summary>
        /// バーコードHRI左右位置が変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barHriAlignComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            isAutoSet = true;

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// バーコードHRIスプリット記号が変更された時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barHirSplitTextBox_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            // Returns when the text equals oldbarHir, the last value that passed the user-defined
            // check.
            if (oldbarHir == barHirSplitTextBox.Text) return;

            isAutoSet = true;
            
            
            // In user-defined mode, every edit to the split text is checked. On failure the text
            // is put back to oldbarHir under isAutoSet, and SetProperty is skipped.
            if (barHriLocComboBox.SelectedIndex == barHriLocComboBox.Items.Count-1) // ユーザー定義
            {
                // チェック。
                if (!CheckBarHri())
                {
                    barHirSplitTextBox.Text = oldbarHir;
                    isAutoSet = false;
                    return;
                }
            }

            // oldbarHir records the accepted text; it is used both for the rollback above and for
            // the equality test at the top.
            oldbarHir = barHirSplitTextBox.Text;

            string tmp = barHirSplitTextBox.Text;
            

            // CheckHriTxt ignores half-width and full-width spaces, so an edit from 'A-B' to 'A -
            // B' leaves makehri alone. A real change must also pass CheckSplit before makehri is
            // set and prevSplit is updated; prevSplit is shared with
            // rssHriSplitTextBox_TextChanged.
            if (!CheckHriTxt(tmp, prevSplit))
            {
                if (CheckSplit())
                {
                    makehri = true;
                    prevSplit = barHirSplitTextBox.Text;
                }
            }


            isAutoSet = false;
            SetProperty();
        }

        #endregion

        #region バーコードコントロール Nonpluたちのイベント

        /// <summary>
        /// Nonplu コントロール ノンプルチェックボックスが変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nonpluCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            isAutoSet = true;

            // oa is captured before the check, so the early return below leaves auto unchanged.
            bool oa = auto;

            // Only unchecking is validated. If CheckNonplu(true, true) refuses, the box is
            // re-checked under isAutoSet and the handler returns without calling SetProperty.
            if (!nonpluCheckBox.Checked)
            {
                // ノンプル削除。
                if (!CheckNonplu(true, true))
                {
                    nonpluCheckBox.Checked = true;
                    isAutoSet = false;
                    return;
                }
            }


            auto = true;

            // When checked, the Nonplu editor and price-check box are shown, direct input is
            // disabled, and the number ring is removed and disabled. When unchecked, both are
            // hidden, price check is cleared, input is re-enabled with DataSource.Input on both
            // the control and item.item.dataSource, and the ring is enabled.
            if (nonpluCheckBox.Checked)
            {
                barNonPluControl.Visible = true;
                priceCheckCheckBox.Visible = true;
                itemInput1.Enabled = false;
                RemoveNumbRing();
                itemNumberRing1.Enabled = false;
            }
            else
            {
                barNonPluControl.Visible = false;
                priceCheckCheckBox.Visible = false;
                priceCheckCheckBox.Checked = false;
                itemInput1.Enabled = true;
                itemInput1.SetDataSource(DataSource.Input);
                item.item.dataSource = DataSource.Input;

                itemNumberRing1.Enabled = true;

                // クリアフラグ
                itemInput1.ClearComposite();

            }

            auto = oa;
            // ResetFixCD runs after auto is restored, in both branches.
            ResetFixCD();


            isAutoSet = false;
            SetProperty();
            // itemInput1 is re-initialised from item after SetProperty, so it reflects the data
            // source set above.
            itemInput1.Init(item);
        }


        /// <summary>
        /// バーコードコントロール プライスチェックチェックボックスが変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void priceCheckCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            isAutoSet = true;

            // On refusal from CheckNonplu(false, true), the box is flipped back; its own event is
            // swallowed by isAutoSet, and SetProperty is skipped.
            if (!CheckNonplu(false, true))
            {
                priceCheckCheckBox.Checked = !priceCheckCheckBox.Checked;
                isAutoSet = false;
            }
            else
            {
                // The Nonplu control's Pc flag is set to match the checkbox before the property is
                // written.
                barNonPluControl.Pc = priceCheckCheckBox.Checked;

                isAutoSet = false;
                SetProperty();
            }

        }

        /// <summary>
        /// Nonplu コントロール 子レイアウトのキャプションが変更されたとき（マークが追加されたとき）。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Nonplu_ChangeChildCaption(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            // Nothing changes between setting and clearing the guard; a caption change only
            // triggers SetProperty.
            isAutoSet = true;

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// Nonplu コントロール マークが変更される前。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Nonplu_MarkMoved(object sender, MarkMovedEventArgs e)
        {
            if (isAutoSet) return;

            isAutoSet = true;

            bool oa = auto;
            auto = true;


            // The move is vetted only when MovedMarks returns false and earlier marks exist. Every
            // refusal path sets e.Cancel.
            if (!MovedMarks())
            {
                if (prevMark.Count > 0)
                {
                    List<int> MoveMarks = barNonPluControl.Marks;
                                                    
                    // With at least two marks before and after, the width of the last segment is
                    // compared. For example, marks 0,4,9 before and 0,4,11 after give 5 versus 7,
                    // so this branch is entered.
                    if (prevMark.Count >= 2 && MoveMarks.Count >= 2)
                    {
                        if (prevMark[prevMark.Count-1] - prevMark[prevMark.Count-2] != MoveMarks[MoveMarks.Count-1] - MoveMarks[MoveMarks.Count-2])
                        {
                            // The last common child of this barcode is treated as the item that
                            // matches the last segment.
                            List<LayoutItemBase> nums = item.owner.GetComChildrenList(item);
                            if (nums.Count > 0)
                            {
                                PriceItem pi2 = nums[nums.Count - 1] as PriceItem;
                                // Only when that child's printLen differs from the new width (7 in
                                // the example) is the length change checked against the owning
                                // layout; a refusal shows an error naming the child and cancels.
                                if (pi2.itemBase.printLen != MoveMarks[MoveMarks.Count - 1] - MoveMarks[MoveMarks.Count - 2])
                                {
                                    if (!item.owner.EnableChangeChildLayoutItemDatalen(pi2.itemBase.id, et, item.itemBase.id))
                                    {
                                        MessageBox.Show(string.Format("{0}の桁数変更不可。", pi2.itemBase.caption), 
                                                        PartnerRes.MessageBoxError, 
                                                        MessageBoxButtons.OK, 
                                                        MessageBoxIcon.Error);
                                        e.Cancel = true;

                                        isAutoSet = false;
                                        return;
                                    }

                                    // For an input-sourced child, every other child layout of the
                                    // owner's owner is checked as well, since items there may use
                                    // it.
                                    if (pi2.IsDataSource(DataSource.Input)) // 入力のミラーのときは。
                                    {
                                        foreach (var chlyt in item.owner.owner.childLayouts) // とりあえずここに入るはず。
                                        {
                                            // The layout that owns this barcode was already
                                            // checked above, so it is skipped here.
                                            if (chlyt.cid == item.owner.cid)
                                            {
                                                continue;
                                            }

                                            var its = chlyt.items.ToList();
                                            string pid = null; // リマップ對象子レイアウトの親。

                                            // pid becomes the id of a Nonplu barcode in this
                                            // layout whose common children include pi2. If several
                                            // match, the last one wins; if none match, pid stays
                                            // null and is passed as null.
                                            foreach (LayoutItemBase itt in its)
                                            {
                                                BarcodeItem barItem = itt as BarcodeItem;
                                                if (barItem != null && barItem.item.barcode.isNonplu)
                                                {
                                                    
                                                    List<LayoutItemBase> chis = chlyt.GetComChildrenList(itt);

                                                    chis.ForEach(child =>
                                                    {
                                                        if (child.itemBase.id == pi2.itemBase.id)
                                                        {
                                                            pid = itt.itemBase.id;
                                                        }
                                                    });
                                                }
                                            }


                                            // This check passes DataCenter.GetET() together with
                                            // the pid found above. A refusal names both the item
                                            // and the child layout's caption.
                                            if (!chlyt.EnableChangeChildLayoutItemDatalen(pi2.itemBase.id, DataCenter.GetET(), pid))
                                            {
                                                MessageBox.Show(
                                                    string.Format("「{0}」項目は、子レイアウト「{1}」の項目に使用されているため、桁数の変更できません。",
                                                    pi2.itemBase.caption,
                                                    chlyt.header.caption),
                                                    PartnerRes.MessageBoxError,
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Error);

                                                e.Cancel = true;
                                                isAutoSet = false;
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // display becomes true when a common child that is not hidden is either not
                    // Input-sourced or is Table-sourced; in that case the user must confirm the
                    // change.
                    List<LayoutItemBase> items = item.owner.GetComChildrenList(item);
                    bool display = false;

                    foreach (LayoutItemBase it in items)
                    {
                        if (!it.IsDataSource(DataSource.Input) || it.IsDataSource(DataSource.Table))
                        {
                            if (!it.itemBase.printProperty.isHidden)
                            {
                                display = true;
                                break;
                            }
                        }
                    }

                    // 項目が表示の場合
                    if (display)
                    {
                        // The dialog defaults to No. Answering No cancels the move, restores auto
                        // and returns without calling SetProperty.
                        if (MessageBox.Show(MessageRes.ChangeNonpluChildItemDatalen, PartnerRes.MessageBoxWarn,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2)
                            == DialogResult.No)
                        {
                            // No。
                            e.Cancel = true;
                            auto = oa;
                            isAutoSet = false;
                            return;
                        }
                    }
                }
            }

            auto = oa;

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// Nonplu コントロール マークが移動する前。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Nonplu_BeforMarkModify(object sender, BeforMarkModifyEventArgs e)
        {
            // Runs without the isAutoSet guard. Every modification request is passed to
            // CheckNonplu(false, true) and cancelled on refusal, and SetProperty is never called
            // here.
            if (!CheckNonplu(false, true))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handles marks being added or removed; it only writes the property back under the usual
        /// guard.
        /// </summary>
        private void Nonplu_AddOrRemovedMarks()
        {
            if (isAutoSet) return;

            isAutoSet = true;

            isAutoSet = false;
            SetProperty();
        }
        #endregion

        #region 二次元シンボル（QR)

        /// <summary>
        /// QRコード セルサイズが変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void QrCellSizeNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            // Same range filter as module width: parseable text outside Minimum..Maximum is
            // ignored until it is complete.
            decimal value;
            PartnerNumericUpDown ndp = sender as PartnerNumericUpDown;
            if (ndp != null)
            {
                if (decimal.TryParse(ndp.Text, out value))
                {
                    if (value < ndp.Minimum || value > ndp.Maximum) return;
                }
            }

            isAutoSet = true;

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// QRコード GS1 QRコードチェックボックスが変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gs1qrcheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            isAutoSet = true;

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// QRコード バージョンNumericUpDownが変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void QrVersionPartnerNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            // No range filter here, unlike the cell size; every version text change goes through
            // to SetProperty.
            isAutoSet = true;
            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// QRコード マスクパターンコンボボックスが変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void qrMaskNoComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            isAutoSet = true;

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// QRコード エラー訂正レベルコンボボックスが変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void qrErrLvlComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            isAutoSet = true;

            isAutoSet = false;
            SetProperty();
        }

        #endregion

        #region 二次元シンボル（PDF417)

        /// <summary>
        /// PDF417 エラー訂正コードレベルが変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PdfErrorLvaNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            isAutoSet = true;

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// PDF417 列数が変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PdfColumnCountNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            isAutoSet = true;

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// PDF417 行数が変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PdfRowCountNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            isAutoSet = true;

            isAutoSet = false;
            SetProperty();
        }


        /// <summary>
        /// PDF417 モジュールの高さが変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PdfModuleHeightNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            decimal value;
            PartnerNumericUpDown ndp = sender as PartnerNumericUpDown;
            if (ndp != null)
            {
                if (decimal.TryParse(ndp.Text, out value))
                {
                    if (value < ndp.Minimum || value > ndp.Maximum) return;
                }
            }


            isAutoSet = true;

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// PDF417 モジュールの幅が変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PdfModuleWidthNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            decimal value;
            PartnerNumericUpDown ndp = sender as PartnerNumericUpDown;
            if (ndp != null)
            {
                if (decimal.TryParse(ndp.Text, out value))
                {
                    if (value < ndp.Minimum || value > ndp.Maximum) return;
                }
            }


            isAutoSet = true;

            bool oa = auto;
            auto = true;

            // PDF module height is kept at no less than three times the width. Minimum is reset to
            // 0 before Value is adjusted, then set to the new floor. For example, width 2 gives a
            // floor of 6: a height of 4 becomes 6, while a height of 8 stays 8 with Minimum 6.
            decimal val = pdfModuleWidthNumericUpDown.Value * 3;
            pdfModuleHeightNumericUpDown.Minimum = 0;
            if (pdfModuleHeightNumericUpDown.Value < val)
            {
                pdfModuleHeightNumericUpDown.Value = val;
                
            }
            pdfModuleHeightNumericUpDown.Minimum = val;

            auto = oa;
            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// PDF417 エラー訂正レベルコンボボックスが変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pdfErrorLvlComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            isAutoSet = true;
            bool oa = auto;
            auto = true;
            // The numeric error level is editable only when the last combo entry is selected.
            // Otherwise it is disabled and reset to 0, and its TextChanged is swallowed by
            // isAutoSet.
            pdfErrorLvaNumericUpDown.Enabled = 
                pdfErrorLvlComboBox.SelectedIndex == pdfErrorLvlComboBox.Items.Count - 1;
            if (!pdfErrorLvaNumericUpDown.Enabled)
            {
                pdfErrorLvaNumericUpDown.Value = 0;
            }
            auto = oa;

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// ピクセル縦横比が変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pdfRatiotextBox_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            isAutoSet = true;

            isAutoSet = false;
            SetProperty();
        }

        #endregion

        #region 二次元シンボル（RSS)

        /// <summary>
        /// 二次元シンボル1行内の文字数が変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RssCharsInLineNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            isAutoSet = true;

            isAutoSet = false;
            SetProperty();
        }
        
        /// <summary>
        /// 二次元シンボルのバーの高さが変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RssBarHeightNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            decimal value;
            PartnerNumericUpDown ndp = sender as PartnerNumericUpDown;
            if (ndp != null)
            {
                if (decimal.TryParse(ndp.Text, out value))
                {
                    // Same Minimum..Maximum filter as the other numeric fields before the bar
                    // height is written.
                    if (value < ndp.Minimum || value > ndp.Maximum) return;
                }
            }


            isAutoSet = true;

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// 二次元シンボルのモジュールの幅が変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RssModuleWidthNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            decimal value;
            PartnerNumericUpDown ndp = sender as PartnerNumericUpDown;
            if (ndp != null)
            {
                if (decimal.TryParse(ndp.Text, out value))
                {
                    if (value < ndp.Minimum || value > ndp.Maximum) return;
                }
            }

            isAutoSet = true;

            bool oa = auto;
            auto = true;

            // Bar-height limits depend on the RSS index in barTypeComboBox, 14 to 20.
            // SetRssBarHeightEnable receives a per-type number, and a flag that is true for the
            // LIMITED and EXPANDED entries and false for the STACK ones. Any other index changes
            // nothing.
            switch (barTypeComboBox.SelectedIndex)
            {
                case 14: // RSS LIMITED
                    SetRssBarHeightEnable(33, true);
                    break;
                case 15: // RSS EXPANDED
                    SetRssBarHeightEnable(13, true);
                    break;
                case 16: // RSS EXPANDED STACK
                    SetRssBarHeightEnable(13, false);
                    break;
                case 17: // RSS STACK
                    SetRssBarHeightEnable(33, false);
                    break;
                case 18: // W-RSS LIMITED
                    SetRssBarHeightEnable(10, true);
                    break;
                case 19: // W-RSS EXPANDED
                    SetRssBarHeightEnable(34, true);
                    break;
                case 20: // W-RSS EXPANDED STACK
                    SetRssBarHeightEnable(34, false);
                    break;
            }

            auto = oa;
            isAutoSet = false;
            SetProperty();
        }


        

        /// <summary>
        /// RSS CDの扱い方法が変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cdMethodComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            if (isAutoSet) return;
            // Only barTypeComboBox indexes 14 and above, the RSS entries listed in
            // RssModuleWidthNumericUpDown_TextChanged, are handled.
            if (barTypeComboBox.SelectedIndex < 14) return;

            isAutoSet = true;

            // Only Rss14Limited lets the combo decide hasCD, with index 0 meaning a check digit;
            // every other RSS type always has one. Both branches pass the input data length to the
            // ring again.
            switch (item.item.rss.type)
            {
                case RssType.Rss14Limited:
                    {
                        itemNumberRing1.hasCD = cdMethodComboBox.SelectedIndex == 0;
                        itemNumberRing1.SetDataLength(itemInput1.GetDataLength());
                        break;
                    }
                default:
                    {
                        itemNumberRing1.hasCD = true;
                        itemNumberRing1.SetDataLength(itemInput1.GetDataLength());
                        break;
                    }
            }        

            isAutoSet = false;
            // As in cdComboBox_SelectedIndexChanged, fixed-data changes are allowed only for this
            // one SetProperty call.
            itemInput1.enableChangeFixData = true;
            SetProperty();
            itemInput1.enableChangeFixData = false;
        }

        #endregion

        #region 二次元シンボルHRI


        /// <summary>
        /// 2次元シンボルの表示位置が変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rssHriLocComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            isAutoSet = true;

            // Same rule as the barcode HRI location: leaving user-defined mode must pass
            // CheckBarHri, or the combo snaps back to its last entry.
            if (rssHriLocComboBox.SelectedIndex < rssHriLocComboBox.Items.Count - 1) // ユーザー定義変更ではない。
            {
                // チェック。
                if (!CheckBarHri())
                {
                    rssHriLocComboBox.SelectedIndex = rssHriLocComboBox.Items.Count-1;
                    isAutoSet = false;
                    return;
                }
            }


            bool oa = auto;
            auto = true;
            // Index 0 disables alignment, split text and font; 1 and 2 enable alignment and font;
            // 3 enables only the split box. Clearing the split text here is swallowed by
            // isAutoSet.
            switch (rssHriLocComboBox.SelectedIndex)
            {
                case 0:
                    rssHriAlignComboBox.Enabled = false;
                    rssHriSplitTextBox.Enabled = false;
                    rssHriSplitTextBox.Text = "";
                    itemFont1.Enabled = false;
                    break;
                case 1:
                    rssHriAlignComboBox.Enabled = true;
                    rssHriSplitTextBox.Enabled = false;
                    rssHriSplitTextBox.Text = "";
                    itemFont1.Enabled = true;
                    break;
                case 2:
                    rssHriAlignComboBox.Enabled = true;
                    rssHriSplitTextBox.Enabled = false;
                    rssHriSplitTextBox.Text = "";
                    itemFont1.Enabled = true;
                    break;
                case 3:
                    rssHriAlignComboBox.Enabled = false;
                    rssHriSplitTextBox.Enabled = true;
                    itemFont1.Enabled = false;
                    break;
            }
            auto = oa;

            makehri = true;

            // The location index is stored only after the change has passed the check and the
            // controls are updated.
            oldrssHriLocIndex = rssHriLocComboBox.SelectedIndex;

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// 2次元シンボルの左右揃えが変更されたとき。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rssHriAlignComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            isAutoSet = true;

            isAutoSet = false;
            SetProperty();
        }

        /// <summary>
        /// スプリット記号が変更される時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rssHriSplitTextBox_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            if (oldrssHir == rssHriSplitTextBox.Text)
            {
                return;
            }

            isAutoSet = true;

            // In user-defined mode the new split text must pass CheckBarHri; on failure it reverts
            // to oldrssHir without calling SetProperty.
            if (rssHriLocComboBox.SelectedIndex == rssHriLocComboBox.Items.Count-1) // ユーザー定義
            {
                //チェック。
                if (!CheckBarHri())
                {
                    rssHriSplitTextBox.Text = oldrssHir;
                    isAutoSet = false;
                    return;
                }
            }


            oldrssHir = rssHriSplitTextBox.Text;

            string tmp = rssHriSplitTextBox.Text;

            // prevSplit is shared with barHirSplitTextBox_TextChanged, so the comparison is
            // against whichever split text last passed CheckSplit in either box.
            if (!CheckHriTxt(tmp, prevSplit))
            {
                if (CheckSplit())
                {
                    makehri = true;
                    prevSplit = rssHriSplitTextBox.Text;
                }
            }
        
            isAutoSet = false;
            SetProperty();
        }

        #endregion



        /// <summary>
        /// Compares two split texts after removing half-width and full-width spaces, so ' / ' and
        /// '/' are equal. Both arguments must be non-null, because Replace is called on them
        /// directly.
        /// </summary>
        bool CheckHriTxt(string txt1, string txt2)
        {
            string tmp1 = txt1.Replace(" ", "");
            tmp1 = tmp1.Replace("　", "");

            string tmp2 = txt2.Replace(" ", "");
            tmp2 = tmp2.Replace("　", "");

            return tmp1 == tmp2;
        }

        public void ResaveOldlyt()
        {
            // Any previous copy is disposed before being replaced, so only one snapshot of the
            // owning layout is held in oldclyt.
            if (oldclyt != null)
            {
                oldclyt.Dispose();
            }
            oldclyt = item.owner.Copy();
        }

        /// <summary>
        /// Applies theme colours to this control and passes the setting on to each child control.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {

            BackColor = setting.backColor;
            ForeColor = setting.foreColor;

            itemFont1.ResetUI(setting);
            itemInput1.ResetUI(setting);
            itemNumberRing1.ResetUI(setting);

            barNonPluControl.ResetUI(setting);

            setting.SetFormulaButtonAppearance(formulaButton);

            // The formula button's colour depends on whether the owner's formulas contain the
            // item's formulaPrintOut key; this is skipped when no item or owner is attached.
            if (item != null && item.owner != null)
                formulaButton.ResetFormulaColor(item.owner.formulas.ContainsKey(item.itemBase.formulaPrintOut));

            setting.SetButtonAppearance(advanceButton);
            setting.SetTabControls(tabControl2);
            partnerTabControl1.ResetUI(setting);
            itemVoice1.ResetUI(setting);

            setting.SetControls(panelSP1);

            setting.SetFont(this);
            
            
        }

        public void SetReadOnlyUI()
        {
            // Acts only when readOnlyex equals IsEnableEditAll, meaning the stored state no longer
            // matches edit permission. readOnlyex is then set to the negation, and the panel is
            // re-initialised through Init.
            if (readOnlyex == DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll())
            {
                readOnlyex = !DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
                Init(item);

                // If itemInput1 has no item yet, it is given this one before its SetReadOnlyUI
                // runs.
                if (itemInput1.item == null)
                {
                    itemInput1.item = item;
                }

                itemInput1.SetReadOnlyUI();
                itemNumberRing1.SetReadOnlyUI();
                panelSP1.Enabled = !readOnly;


                voicePanel.Enabled = !readOnly;


                itemFont1.Enabled = !readOnly;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The number-ring preview is stopped before components and the base control are
            // disposed.
            itemNumberRing1.StopPreview();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


    }
}
