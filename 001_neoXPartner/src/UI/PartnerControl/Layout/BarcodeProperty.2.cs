/*
 * Drives the barcode property panel's derived choices and keeps a barcode's NONPLU children in the
 * layout in step with the split shown in barNonPluControl. Ratio choices come from GetRatioString
 * for the module width, and ResetFixCD adds or removes the fixed check-digit choice based on
 * EnableFixCD. The Init methods load the font, input, numbering and nonplu tabs and enable them
 * per barcode type and data source. The NONPLU children form a chain in the owner layout's items,
 * linked from the barcode's firstItemKey through each child's nextItemKey. GetNonplu reads that
 * chain into the control, SetNonplu writes it back either by rebuilding through ClearNonplu and
 * MakeNonplu or by resizing in place, and CheckNonplu tests it against data-source and keep-input
 * use in this and other child layouts. GetNonplu and SetNonplu store a snapshot of the control's
 * marks and captions, and SetNonplu compares against that snapshot on its next run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;

namespace neoXPartner.UI.PartnerControl.Layout
{
    public partial class BarcodeProperty : UserControl, ICheckPropertyData, IInitFontEx, IInitInputEx, IInitNumberRingEx, IInitNonpluEx, IUIAppColorSet, IUndoProperty
    {
        /// <summary>
        /// ratioをセットする
        /// </summary>
        /// <param name="r"></param>
        private void SetBarRatio(bool r)
        {
            // When r is true, the ratio list is rebuilt for the current module width and the
            // stored item.item.barcode.ratio is shown by indexing the shared ratio string table
            // with its enum value. When r is false, the combo is pinned to "1:1" at index 0 and
            // disabled.
            if (r)
            {
                // Enabling has to come before SetBarRatioComboBox, because that method returns at
                // once while the combo is disabled.
                barRatioComboBox.Enabled = true;
                SetBarRatioComboBox();
                string s = neoXConst.barcode_RatiosString[(int)item.item.barcode.ratio];
                barRatioComboBox.Text = s;
            }
            else
            {
                // "1:1" is inserted only when index 0 does not already hold it, so repeated calls
                // with r false do not stack duplicates. On an empty list the Count test
                // short-circuits before Items[0] is read.
                if (barRatioComboBox.Items.Count <= 0 || barRatioComboBox.Items[0].ToString() != "1:1")
                {
                    barRatioComboBox.Items.Insert(0, "1:1");
                }
                barRatioComboBox.SelectedIndex = 0;
                barRatioComboBox.Enabled = false;
            }
        }

        /// <summary>
        /// barRatioComboBoxのセットする
        /// </summary>
        private void SetBarRatioComboBox()
        {
            // Rebuilds the ratio list from the module width while trying to keep the current
            // choice. The old text is saved before Clear and is reapplied only if an identical
            // string is among the new entries. A disabled combo is left untouched.
            if (!barRatioComboBox.Enabled) return;

            string s = this.barRatioComboBox.Text;
            this.barRatioComboBox.Items.Clear();

            // The NumericUpDown value is a decimal, and the int cast truncates it, so a fractional
            // width counts as its whole part.
            int mw = (int)this.barModuleWidthNumericUpDown.Value;

            string[] rat = GetRatioString(mw);

            this.barRatioComboBox.Items.AddRange(rat);
            // If several entries equal the saved text, the loop only sets the same text again, so
            // no break is needed.
            for (int i = 0; i < rat.Length; i++)
            {
                if (s == rat[i])
                {
                    this.barRatioComboBox.Text = rat[i];
                }
            }

            // An old choice that is not in the rebuilt list falls back to the first new entry.
            // Example: with width 3 the list has the Ratio1_0, Ratio0_1, Ratio2_1 and Ratio1_2
            // strings, so a previous Ratio1_1 choice is replaced by index 0.
            if (this.barRatioComboBox.Text == string.Empty)
            {
                this.barRatioComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// モジュール幅の値から使用可能な比を作る
        /// </summary>
        /// <param name="moduleWidth"></param>
        /// <returns></returns>
        public static string[] GetRatioString(int moduleWidth)
        {
            // Builds the ratio choices for a module width. A width of 1 to 8 yields the
            // Ratio1_0/Ratio0_1 pair plus one group for each n from 2 to 8 that divides the width.
            // Widths above 8 return the whole table. A width of zero or less returns null, not an
            // empty array.
            if (moduleWidth <= 0)
            {
                return null;
            }

            List<string> t = new List<string>();

            // Trace for width 8: the base pair, then Ratio1_1 from %2, Ratio3_1 and Ratio1_3 from
            // %4, and Ratio7_1, Ratio1_7, Ratio5_3 and Ratio3_5 from %8. The other divisors fail,
            // giving 9 entries in that order.
            if (moduleWidth <= 8)
            {
                // Inside this branch moduleWidth is already 1 to 8, so this test always passes and
                // the pair is added for every width up to 8.
                if (moduleWidth >= 1)
                {
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio1_0]);
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio0_1]);
                }

                // Going by the enum names, the group for divisor n holds the reduced ratios whose
                // two parts sum to n. So n = 4 adds 3:1 and 1:3 but not 2:2, which equals 1:1.
                if (moduleWidth % 2 == 0)
                {
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio1_1]);
                }

                if (moduleWidth % 3 == 0)
                {
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio2_1]);
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio1_2]);
                }

                if (moduleWidth % 4 == 0)
                {
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio3_1]);
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio1_3]);
                }

                if (moduleWidth % 5 == 0)
                {
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio3_2]);
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio2_3]);
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio4_1]);
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio1_4]);
                }

                // Width 6 passes the %2, %3 and %6 tests. The result is Ratio1_0, Ratio0_1,
                // Ratio1_1, Ratio2_1, Ratio1_2, Ratio5_1 and Ratio1_5: seven entries.
                if (moduleWidth % 6 == 0)
                {
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio5_1]);
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio1_5]);
                }

                // Width 7 has no divisor between 2 and 6, so only this block and the base pair
                // apply: eight entries. Width 1 gets only the base pair.
                if (moduleWidth % 7 == 0)
                {
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio4_3]);
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio3_4]);
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio5_2]);
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio2_5]);
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio6_1]);
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio1_6]);
                }

                if (moduleWidth % 8 == 0)
                {
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio7_1]);
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio1_7]);
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio5_3]);
                    t.Add(neoXConst.barcode_RatiosString[(int)BarRatio.Ratio3_5]);
                }
            }
            else
            {
                // 全部を使用可とする。
                string[] rat = new string[neoXConst.barcode_RatiosString.Length];
                // The table is copied into a new array, so the overwrites below change only the
                // returned copy and not neoXConst.barcode_RatiosString itself.
                neoXConst.barcode_RatiosString.CopyTo(rat, 0);
                // Positions 1 and 2 of the copy receive the Ratio0_1 and Ratio1_1 strings. If
                // those strings also sit at their own indexes, they appear twice, and GetRatio
                // maps such a string back to its first index.
                rat[1] = neoXConst.barcode_RatiosString[(int)BarRatio.Ratio0_1];
                rat[2] = neoXConst.barcode_RatiosString[(int)BarRatio.Ratio1_1];
                return rat;
            }

            // Entries keep the order in which the divisor tests add them, not numeric order;
            // SortRatioString(string[]) can reorder such a list.
            return t.ToArray();
        }

        private static void SortRatioString()
        {
            // Fills the static sortedRatioString cache once; later calls return at this null
            // check. Each string is ordered by the float at the same index in barcode_Ratios, so
            // the two tables must line up position for position.
            if (sortedRatioString != null) return;

            // Both tables are copied, so the swaps below never touch the shared constants.
            float[] ratios = new float[neoXConst.barcode_Ratios.Length];
            neoXConst.barcode_Ratios.CopyTo(ratios, 0);
            string[] rats = new string[neoXConst.barcode_RatiosString.Length];
            neoXConst.barcode_RatiosString.CopyTo(rats, 0);

            // For each position i, any later element with a smaller float is swapped into i, and
            // the string is swapped in the same step so the pair stays together. Example: floats
            // {2, 0.5, 1} become {0.5, 2, 1} at i = 0, then {0.5, 1, 2} at i = 1.
            for (int i = 0; i < neoXConst.barcode_Ratios.Length; i++)
            {
                for (int o = i; o < neoXConst.barcode_Ratios.Length; o++)
                {
                    if (ratios[i] > ratios[o])
                    {
                        float x = ratios[i];
                        ratios[i] = ratios[o];
                        ratios[o] = x;

                        string y = rats[i];
                        rats[i] = rats[o];
                        rats[o] = y;
                    }
                }
            }

            // The cache is static, so every BarcodeProperty instance shares one sorted order.
            sortedRatioString = new List<string>(rats);
        }

        private static string[] SortRatioString(string[] sorts)
        {
            // Returns the members of sorts in ascending numeric ratio order by filtering the
            // cached sorted table. A null input passes through as null, which matches what
            // GetRatioString returns for widths of zero or less.
            if (sorts == null) return null;

            // Fills the cache on first use, so callers do not need to build it beforehand.
            SortRatioString();

            List<string> rats = new List<string>();
            List<string> source = new List<string>(sorts);

            // Output order comes from the cached table, not from sorts. A string in sorts that is
            // not in the table is dropped, and a string repeated in sorts still appears once for
            // each time it occurs in the table.
            foreach (string rat in sortedRatioString)
            {
                if (source.Contains(rat))
                {
                    rats.Add(rat);
                }
            }

            return rats.ToArray();
        }

        /// <summary>
        /// 文字列からbarcode.ratioに対応する値を返す
        /// </summary>
        /// <param name="rat"></param>
        /// <returns></returns>
        public static BarRatio GetRatio(string rat)
        {
            // Linear search over the string table; the first matching index is cast to BarRatio. A
            // string that matches nothing, including null, yields (BarRatio)0, so an unknown ratio
            // maps to the value 0 instead of failing.
            int i = 0;
            for (int o = 0; o < neoXConst.barcode_RatiosString.Length; o++)
            {
                if (neoXConst.barcode_RatiosString[o] == rat)
                {
                    i = o;
                    break;
                }
            }
            return (BarRatio)i;
        }

        /// <summary>
        /// 「neo固定版」を追加、削除する
        /// </summary>
        private void ResetFixCD()
        {
            // Adds or removes the "neo固定版仕様に準拠" check-digit choice depending on EnableFixCD. The
            // code treats the first two entries as permanent and this choice as an appended third.
            bool fix = EnableFixCD();
            // autocd is true only while the item list is being changed here; it is reset to false
            // at the end.
            autocd = true;
            if (fix)
            {
                // The Count test keeps repeated calls from appending the choice twice.
                if (cdComboBox.Items.Count <= 2)
                {
                    cdComboBox.Items.Add("neo固定版仕様に準拠");
                }
            }
            else
            {
                if (cdComboBox.Items.Count > 2)
                {
                    cdComboBox.Items.RemoveAt(cdComboBox.Items.Count - 1);
                    // Removing the last entry can leave the selection index past the end; in that
                    // case it is reset to the first choice.
                    if (cdComboBox.SelectedIndex >= cdComboBox.Items.Count)
                    {
                        cdComboBox.SelectedIndex = 0;
                    }
                }
            }
            autocd = false;
        }

        /// <summary>
        /// 「neo固定版」を使用できるかどうか判定
        /// </summary>
        private bool EnableFixCD()
        {
            // Decides whether the fixed check-digit choice is allowed. Each check runs only while
            // fix is still true. The type must be EAN8, EAN13, UPCA or UPCE, the data must come
            // from input or a composite, and nonplu must be unchecked. A composite must then pass
            // further checks on its last child and its total length; a plain input source skips
            // those.
            bool fix = true;

            if (item.item.barType != BarcodeType.EAN8
                && item.item.barType != BarcodeType.EAN13
                && item.item.barType != BarcodeType.UPCA
                && item.item.barType != BarcodeType.UPCE)
            {
                fix = false;
            }

            if (fix)
            {
                if (!itemInput1.IsDataSource(DataSource.Input) && !itemInput1.IsDataSource(DataSource.Composite))
                {
                    fix = false;
                }
            }

            if (fix)
            {
                if (nonpluCheckBox.Checked)
                {
                    fix = false;
                }
            }

            if (fix)
            {
                if (itemInput1.IsDataSource(DataSource.Composite))
                {
                    // For a composite, the last child must be a TextItem that is fed by input,
                    // numeric, at most 9 digits long, and marked both MustFull and MustInput. An
                    // empty composite or a non-text last child rejects the choice.
                    List<LayoutItemBase> nodes = itemInput1.GetComChildren();
                    if (nodes.Count <= 0)
                    {
                        fix = false;
                    }
                    else
                    {
                        TextItem last = nodes[nodes.Count - 1] as TextItem;
                        if (last == null)
                        {
                            fix = false;
                        }
                        else
                        {
                            if (last.IsDataSource(DataSource.Input) == false) fix = false;
                            if (last.itemBase.dataLen > 9) fix = false;
                            if (last.itemBase.dataSet != ItemDataSet.Number) fix = false;
                            if (last.IsInputProperty(InputProperty.MustFull) == false || last.IsInputProperty(InputProperty.MustInput) == false) fix = false;
                        }

                        // The combined length must match the type: 8 for EAN8, 13 for EAN13, 7 for
                        // UPCE, 12 for UPCA. Example: an EAN13 composite of a 7-digit child and a
                        // qualifying 6-digit last child passes; with a 5-digit last child the
                        // total is 12 and it fails.
                        if (item.item.barType == BarcodeType.EAN8 && itemInput1.GetDataLength() != 8) fix = false;
                        if (item.item.barType == BarcodeType.EAN13 && itemInput1.GetDataLength() != 13) fix = false;
                        if (item.item.barType == BarcodeType.UPCE && itemInput1.GetDataLength() != 7) fix = false;
                        if (item.item.barType == BarcodeType.UPCA && itemInput1.GetDataLength() != 12) fix = false;
                    }
                }
            }

            return fix;
        }

        private void ClearBarTypeComboBox()
        {
            // Only the pages of tabControl2 are cleared; no combo box is touched here.
            tabControl2.TabPages.Clear();
        }

        /// <summary>
        /// フォント表記タブの初期化
        /// </summary>
        public void InitFont()
        {
            // Hands the editor context and owner to itemFont1 and loads the single item. HRI
            // position 1 (above) or 2 (below) enables the font tab unless readOnly, while 0 and 3
            // disable it. RSS reads rssHriLocComboBox and other linear types read
            // barHriLocComboBox. QR and PDF417 always disable the tab.
            itemFont1.et = et;
            itemFont1.ownerCheck = this;
            itemFont1.Init(new List<IMyFont>() { item });

            if (item.item.barType == BarcodeType.RSS)
            {
                // Any other index, such as -1 when nothing is selected, matches no case and leaves
                // itemFont1.Enabled as it was.
                switch (rssHriLocComboBox.SelectedIndex)
                {
                    case 0://印刷しない
                        itemFont1.Enabled = false;
                        break;
                    case 1://上に印刷
                        itemFont1.Enabled = !readOnly;
                        break;
                    case 2://下に印刷
                        itemFont1.Enabled = !readOnly;
                        break;
                    case 3://下に印刷(簡易)。ありえない
                        itemFont1.Enabled = false;
                        break;
                }
            }
            else if (item.IsQR() || item.item.barType == BarcodeType.PDF417)
            {
                itemFont1.Enabled = false;
            }
            else
            {
                switch (barHriLocComboBox.SelectedIndex)
                {
                    case 0://印刷しない
                        itemFont1.Enabled = false;
                        break;
                    case 1://上に印刷
                        itemFont1.Enabled = !readOnly;
                        break;
                    case 2://下に印刷
                        itemFont1.Enabled = !readOnly;
                        break;
                    case 3://下に印刷(簡易)
                        itemFont1.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// 入力属性の初期化
        /// </summary>
        public void InitInput()
        {
            // Loads the input tab, then adjusts it per barcode type. EAN128 re-applies the current
            // length with 4 and 2000, and RSS Expanded Stacked/Standard with 4 and 74. JAN2
            // disables the whole tab.
            itemInput1.et = et;
            itemInput1.isFixDataLength = item.isFixDataLength;
            itemInput1.ownerCheck = this;
            itemInput1.Init(item);

            if (item.item.barType == BarcodeType.EAN128)
            {
                itemInput1.SetDataLength(itemInput1.GetDataLength(), 4, 2000, true);
            }
            if (item.item.barType == BarcodeType.RSS)
            {
                if (item.item.rss.type == RssType.RssExpandedStacked || item.item.rss.type == RssType.RssExpandedStandard)
                {
                    itemInput1.SetDataLength(itemInput1.GetDataLength(), 4, 74, true);
                }
            }
            //JAN2
            if (item.IsJan2())
            {
                itemInput1.Enabled = false;
            }
            // A composite source sets the data range and re-applies the length with 0 and 2000,
            // keeping the current isEnableDatalength. Because this step comes after the
            // type-specific ones, its SetDataLength call is the last applied.
            if (item.IsDataSource(DataSource.Composite))
            {
                itemInput1.SetDataRange();
                itemInput1.SetDataLength(itemInput1.GetDataLength(), 0, 2000, itemInput1.isEnableDatalength);
            }

            // Runs last, so the per-type length-editing setting is applied after every
            // SetDataLength call above.
            InitDataLenEnableModify();
        }

        /// <summary>データ長の変更可否を初期化</summary>
        private void InitDataLenEnableModify()
        {
            // EAN8, EAN13, UPCA, UPCE and non-Expanded RSS lock the data length. RSS Expanded
            // Stacked/Standard and every other type allow editing it.
            switch (item.item.barType)
            {
                case BarcodeType.EAN8:
                case BarcodeType.EAN13:
                case BarcodeType.UPCA:
                case BarcodeType.UPCE:
                    itemInput1.SetDataLengthEnable(false);
                    break;
                case BarcodeType.RSS:
                    switch (item.item.rss.type)
                    {
                        case RssType.RssExpandedStacked:
                        case RssType.RssExpandedStandard:
                            itemInput1.SetDataLengthEnable(true);
                            break;
                        default:
                            itemInput1.SetDataLengthEnable(false);
                            break;
                    }
                    break;
                default:
                    itemInput1.SetDataLengthEnable(true);
                    break;
            }
        }

        /// <summary>
        /// ナンバリング属性の初期化
        /// </summary>
        public void InitNumberRing()
        {
            // Loads the numbering tab and refreshes it. The tab is enabled only for an input
            // source that is not a table, has a data length above 0, and is not a copy layout with
            // userDefineValue 1 or 2.
            itemNumberRing1.ownerCheck = this;
            itemNumberRing1.Init(item, item.item.numberRing, true);
            itemNumberRing1.Refresh();

            bool isUserDefine = true;
            
            // isUserDefine falls to false only in a copy layout; elsewhere userDefineValue is not
            // consulted.
            if (item.owner.owner.IsCopyLayout())
            {
                if (item.item.userDefineValue == 1 || item.item.userDefineValue == 2)
                {
                    isUserDefine = false;
                }
            }

            //ナンバリングが設定できない条件
            if (itemInput1.IsDataSource(DataSource.Input) == false || (itemInput1.IsDataSource(DataSource.Table)))
            {
                itemNumberRing1.Enabled = false;
            }
            else
            {
                //項目が入力でかつデータ長が0
                if (itemNumberRing1.dataLength <= 0)
                {
                    itemNumberRing1.Enabled = false;
                }
                else
                {
                    //文字設定不可機能が必要な種類なら、ナンバリングを禁止する
                    //コピークラスの場合
                    itemNumberRing1.Enabled = isUserDefine;
                }
            }
            // Any numbering type other than None always locks the input tab. Otherwise the lock
            // follows isFixDataLength.
            if (itemNumberRing1.nring.type != NumberRingType.None)
            {
                itemInput1.SetLock(true);
            }
            else
            {
                itemInput1.SetLock(itemInput1.isFixDataLength);
            }
        }

        /// <summary>
        /// NONPUU入力の初期化
        /// </summary>
        public void InitNonplu()
        {
            // isAutoSet is held true while the nonplu control is loaded and GetNonplu runs, and is
            // set to false afterward.
            bool bak = isAutoSet;
            isAutoSet = true;

            barNonPluControl.et = et;
            barNonPluControl.ownerCheck = this;
            barNonPluControl.Init(item);
            // Only EAN13 and EAN8 items read the stored nonplu split into the control.
            if (item.item.barType == BarcodeType.EAN13 || item.item.barType == BarcodeType.EAN8)
            {
                GetNonplu();
            }

            isAutoSet = false;
        }

        private void InitNonpluChildIds()
        {
            // Reloads the list of nonplu barcodes and clears the three flags that ClearNonplu,
            // SetNonplu and MakeNonplu set. After this, the flags reflect only actions taken after
            // this call.
            nonpluItems = item.owner.GetNonpluBarcodeAllItem(item);
            clearNonplu = false;
            changeNonpluLength = false;
            makeNonpluF = false;
        }

        /// <summary>
        /// NONPLUの情報を表示
        /// </summary>
        private void GetNonplu()
        {
            // Picks the JAN13 or JAN8 form of the control. For a nonplu barcode, it then walks the
            // composite chain to give the control each child's caption and length, and snapshots
            // the resulting marks and captions.
            if (item.item.barType == BarcodeType.EAN13)
            {
                barNonPluControl.BarcodeType = NonPluBarcode.Jan13;
            }
            else if (item.item.barType == BarcodeType.EAN8)
            {
                barNonPluControl.BarcodeType = NonPluBarcode.Jan8;
            }
            else
            {
                return;
            }

            // BarcodeType is set even when the barcode is not nonplu; only the chain reading is
            // skipped.
            if (!item.item.barcode.isNonplu) return;

            //NonpluのJANが設定されている場合は強制的にDataLengthを固定とする
            itemNumberRing1.Enabled = false;

            // The chain starts at firstItemKey and follows nextItemKey until the items indexer
            // yields null. The ids are keys of a Dictionary, so a chain that revisits an id throws
            // on Add instead of looping.
            string key = item.itemBase.comProperty.firstItemKey;
            LayoutItemBase next = item.owner.items[key];
            Dictionary<string, string> nonpluItem = new Dictionary<string, string>();

            while (next != null)
            {
                nonpluItem.Add(next.itemBase.id, next.itemBase.caption);
                next = item.owner.items[next.itemBase.comProperty.nextItemKey];
            }

            if (nonpluItem.Count > 0)
            {
                List<NonpluChildItem> items = new List<NonpluChildItem>();

                foreach (KeyValuePair<string, string> kv in nonpluItem)
                {
                    // Inside this loop the name item is the new NonpluChildItem, so the barcode
                    // and its layout are reached through this.item.
                    NonpluChildItem item = new NonpluChildItem();
                    if (this.item.owner.items[kv.Key] != null)
                    {
                        item.Caption = this.item.owner.items[kv.Key].itemBase.caption;
                        // Length is the child's printed length. For a PriceItem whose
                        // IsPrintLenAddR is true it is reduced by 3, e.g. a printLen of 8 becomes
                        // 5 in the control.
                        item.Length = this.item.owner.items[kv.Key].itemBase.printLen;
                        PriceItem price = this.item.owner.items[kv.Key] as PriceItem;
                        if (price != null)
                        {
                            if (price.IsPrintLenAddR())
                            {
                                item.Length -= 3;//上下2桁ではなく、下1桁を減らす
                            }
                        }
                        items.Add(item);
                    }
                }

                // Outside the loop, item is the barcode field again. The control is filled before
                // GetPrevMarkAndCaption, so the snapshot holds the marks it produced.
                barNonPluControl.SetNonplu(items, item.item.barcode.isPriceCheck);
                GetPrevMarkAndCaption();

                // The first child used by a child layout formula disables all three nonplu
                // controls and sets childLayoutFormulaDisableNonplu; no further children are
                // checked.
                foreach (KeyValuePair<string, string> kv in nonpluItem)
                {
                    LayoutItemBase child = this.item.owner.items[kv.Key];
                    if (child != null)
                    {
                        if (this.item.owner.IsUsedByChildLayoutFormula(child))
                        {
                            nonpluCheckBox.Enabled = false;
                            barNonPluControl.Enabled = false;
                            priceCheckCheckBox.Enabled = false;
                            childLayoutFormulaDisableNonplu = true;
                            break;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// NONPLUの情報をlayoutに反映
        /// </summary>
        private void SetNonplu(neoXItemComposite cp)
        {
            // Writes the control's nonplu split back into the layout. When nonplu is stored and
            // checked, the chain is rebuilt if its item count differs from the segment count;
            // otherwise it is resized in place when marks or captions changed. Checked but not
            // stored creates a chain; stored but unchecked removes it.
            neoXPartner.Preset preset = item.owner.owner.owner.owner.presetManager.GetPreset(item.owner.owner.header.id);

            //まず存在して、指定があるのに存在しない場合
            if (item.item.barcode.isNonplu && nonpluCheckBox.Checked)
            {
                // Collects the current chain in order, following the same firstItemKey/nextItemKey
                // links that MakeNonplu writes.
                string key = item.itemBase.comProperty.firstItemKey;
                LayoutItemBase next = item.owner.items[key];
                List<LayoutItemBase> items = new List<LayoutItemBase>();
                while (next != null)
                {
                    items.Add(next);
                    next = item.owner.items[next.itemBase.comProperty.nextItemKey];
                }
                //nonplu項目数と実際の項目数が違うなら
                if (items.Count != barNonPluControl.Marks.Count - 1)
                {
                    // Marks holds segment boundaries, so N segments need N+1 marks: marks 0, 2, 7,
                    // 12 describe 3 segments and match a 3-item chain. On a mismatch, a PriceItem
                    // in last place is kept while the other children are deleted, and MakeNonplu
                    // rebuilds around it; with no price kept, a new one is made.
                    PriceItem priceAlreadyMake = null;
                    if (items.Count > 0)
                    {
                        priceAlreadyMake = items[items.Count - 1] as PriceItem;
                        ClearNonplu(cp, false);
                    }
                    //nonpluを作る
                    MakeNonplu(false, priceAlreadyMake);
                }
                else
                {
                    // MovedMarks returns true when the marks are unchanged. This branch therefore
                    // runs when any mark moved or any caption changed; otherwise the chain is left
                    // as is.
                    if (!MovedMarks() || ChangedCaption())
                    {
                        //それぞれのnonpluサイズを変更
                        for (int i = 0; i < items.Count; i++)
                        {
                            LayoutItemBase nonplu = items[i];
                            // A child with this exact caption is skipped and keeps its size and
                            // caption.
                            if (nonplu.itemBase.caption == "___p_c___%")
                            {
                                continue;
                            }
                            string prev = nonplu.itemBase.caption;

                            int prevlen = nonplu.itemBase.printLen;
                            // Each child's length becomes its segment width from the control: with
                            // marks 2 and 7 around it, printLen and dataLen become 5. The source
                            // is forced to input and any entered data is cleared.
                            nonplu.itemBase.printLen = (ushort)(barNonPluControl.Marks[i + 1] - barNonPluControl.Marks[i]);
                            nonplu.inputData = string.Empty;
                            nonplu.itemBase.dataSource = DataSource.Input;
                            nonplu.itemBase.dataLen = nonplu.itemBase.printLen;
                            nonplu.itemBase.caption = barNonPluControl.Captions[i];

                            changeNonpluLength = true;

                            // For a price, the tax prices linked to it through tax.inputPriceId
                            // follow the new length. Each is re-measured, and a width that would
                            // shrink is put back, so resizing never narrows a dependent.
                            if (nonplu is PriceItem)
                            {
                                PriceItem price = nonplu as PriceItem;

                                if (price.item.tax.type == PriceType.IncludeTax)
                                {
                                    foreach (LayoutItemBase item in nonplu.owner.items)
                                    {
                                        if (item is PriceItem)
                                        {
                                            PriceItem p = item as PriceItem;
                                            if (p.item.tax.inputPriceId == price.itemBase.id && p.item.tax.type != PriceType.WithoutTax)
                                            {
                                                p.itemBase.printLen = nonplu.itemBase.dataLen;
                                                short wd = (short)p.width;
                                                p.MakeSize(et);
                                                if (wd > p.width)
                                                {
                                                    p.width = wd;
                                                    p.item.align.width = wd;
                                                }
                                                p.Make(et);
                                                nonplu.owner.ResizeAllItemGroup();
                                            }
                                        }
                                    }
                                }

                                // For a tax-exclusive price, Tax dependents take the new length.
                                // IncludeTax dependents take it too if they matched the old
                                // length; otherwise they take the new length plus one. Example:
                                // old length 5, an IncludeTax dependent at 6, and new length 4
                                // give the dependent 5.
                                if (price.item.tax.type == PriceType.WithoutTax)
                                {
                                    foreach (LayoutItemBase item in nonplu.owner.items)
                                    {
                                        if (item is PriceItem)
                                        {
                                            PriceItem p = item as PriceItem;
                                            if (p.item.tax.inputPriceId == price.itemBase.id && p.item.tax.type == PriceType.Tax)
                                            {
                                                p.itemBase.printLen = nonplu.itemBase.dataLen;
                                                short tax = (short)p.width;
                                                p.MakeSize(et);
                                                if (tax > p.width)
                                                {
                                                    p.width = tax;
                                                    p.item.align.width = tax;
                                                }
                                                p.Make(et);
                                                nonplu.owner.ResizeAllItemGroup();
                                            }

                                            if (p.item.tax.inputPriceId == price.itemBase.id && p.item.tax.type == PriceType.IncludeTax)
                                            {
                                                if (p.itemBase.printLen == prevlen)
                                                {
                                                    p.itemBase.printLen = nonplu.itemBase.dataLen;
                                                }
                                                else
                                                {
                                                    p.itemBase.printLen = (ushort)(nonplu.itemBase.dataLen + 1);
                                                }
                                                short tax = (short)p.width;
                                                p.MakeSize(et);
                                                if (tax > p.width)
                                                {
                                                    p.width = tax;
                                                    p.item.align.width = tax;
                                                }
                                                p.Make(et);
                                                nonplu.owner.ResizeAllItemGroup();
                                            }
                                        }
                                    }
                                }

                                // The price's own width is measured after its dependents, again
                                // keeping the previous width when the new one is smaller.
                                short prevWidth = (short)nonplu.width;
                                ((PriceItem)nonplu).MakeSize(et);
                                if (prevWidth > nonplu.width)
                                {
                                    nonplu.width = prevWidth;//比率の関係で固定サイズとした時に小さくなることがあるため
                                    ((PriceItem)nonplu).item.align.width = prevWidth;
                                }
                            }
                            else
                            {
                                nonplu.MakeSize(et);
                            }
                            nonplu.Make(et);
                            //黒のラベルなどに反映する必要がある
                            nonplu.owner.ResizeAllItemGroup();

                            // The caption was already replaced above. This compares it with the
                            // saved old caption and, when they differ, renames the preset column
                            // and marks the preset for saving.
                            if (nonplu.itemBase.caption != prev)
                            {
                                nonplu.itemBase.caption = barNonPluControl.Captions[i];
                                if (preset != null)
                                {
                                    preset.RenameColumn(nonplu.itemBase.id, nonplu.itemBase.caption);
                                    IsSavePreset = true;
                                }
                            }

                            // Syncs the preset table: an existing column is updated, while a
                            // missing one is added with an input order and recorded in
                            // resetPresetColumnItems. A length change also marks the preset for
                            // saving. The column colour is set even when there is no preset.
                            PresetControl p1 = MainFormNeoX.GetForm().GetPresetControl();
                            if (preset != null)
                            {
                                if (preset.ContainsColumn(nonplu.itemBase.id))
                                {
                                    p1.SetPresetTableColumn(nonplu);
                                }
                                else
                                {
                                    if (preset != null)
                                    {
                                        preset.ResetColumn(nonplu.itemBase.id, nonplu.itemBase.caption, true);
                                        nonplu.owner.AddInputOrder(nonplu);
                                        IsSavePreset = true;
                                        resetPresetColumnItems.Add(nonplu);
                                    }
                                }
                            }
                            if (prevlen != nonplu.itemBase.dataLen)
                            {
                                IsSavePreset = true;
                            }
                            p1.ShowColumnColor(nonplu.itemBase.id, true);
                        }
                    }

                    //もしサイズを変更せずに入力属性の項目なら、CompositeItemに戻しておく
                    item.item.dataSource = DataSource.Composite;
                }
            }
            //NONUPLが存在しないのに作成しなければならない場合
            if (!item.item.barcode.isNonplu && nonpluCheckBox.Checked)
            {
                // Not stored but checked: builds a new chain that includes a new price item.
                MakeNonplu(true);
            }
            //NONUPLが存在するのに不要な場合
            if (item.item.barcode.isNonplu && !nonpluCheckBox.Checked)
            {
                // Stored but unchecked: removes the whole chain, price and tax items included,
                // since deletePrice defaults to true.
                ClearNonplu(cp);
            }
            // Retaken on every call, so the next MovedMarks and ChangedCaption compare against
            // what was just written.
            GetPrevMarkAndCaption();
        }

        private bool ChangedCaption()
        {
            // True when the control's captions differ from the snapshot in count or at any index.
            // With unchanged marks, this alone triggers the in-place update in SetNonplu.
            if (prevCaption.Count != barNonPluControl.Captions.Count)
            {
                return true;
            }
            for (int i = 0; i < prevCaption.Count; i++)
            {
                if (prevCaption[i] != barNonPluControl.Captions[i])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// NONPLU指定を取り消した時の処理。
        /// </summary>
        /// <param name="cp"></param>
        private void ClearNonplu(neoXItemComposite cp, bool deletePrice = true)
        {
            //存在しないのにクリアしなければならない場合
            bool modify = false;
            // Deletes the children of the chain that starts at cp.firstItemKey. With deletePrice
            // false, items whose exact runtime type is PriceItem are kept along with their tax
            // items. With it true, each price also brings its tax items into the delete list. The
            // walk still steps through kept items to reach later ones.
            string key = cp.firstItemKey;
            LayoutItemBase next = item.owner.items[key];
            List<LayoutItemBase> items = new List<LayoutItemBase>();
            while (next != null)
            {
                if (deletePrice || next.GetType() != typeof(PriceItem))
                {
                    items.Add(next);

                    PriceItem price = next as PriceItem;
                    if (price != null)
                    {
                        List<LayoutItemBase> tax = item.owner.GetTaxItems(price);
                        items.AddRange(tax);
                    }
                }
                next = item.owner.items[next.itemBase.comProperty.nextItemKey];
            }
            // Everything is collected before the first delete, so the chain is walked while every
            // link still resolves. Deleting an item fed by input marks the preset for saving.
            foreach (LayoutItemBase firstItem in items)
            {
                if (firstItem.IsDataSourceInput())
                {
                    IsSavePreset = true;
                }
                firstItem.owner.DeleteItems(new LayoutItemBase[] { firstItem });
                modify = true;
            }
            clearNonplu = true;
            if (!nonpluCheckBox.Checked)
            {//NONPLU印刷が解除されるなら、初期化
                // With the checkbox off, the control is reset by barTypeComboBox: index 0 calls
                // InitJan13(false), index 1 calls InitJan8(false), and any other index leaves the
                // control as is.
                if (barTypeComboBox.SelectedIndex == 0)
                {
                    barNonPluControl.InitJan13(false);
                }
                if (barTypeComboBox.SelectedIndex == 1)
                {
                    barNonPluControl.InitJan8(false);
                }
            }
            return;
        }

        /// <summary>
        /// 新規にnonpluを作る
        /// </summary>
        private void MakeNonplu(bool makePrice = true, PriceItem priceO = null)
        {
            // Builds one new layout item per segment, left to right; segment i spans Marks[i-1] to
            // Marks[i] and takes Captions[i-1]. The last segment is the price, the one before it
            // is a hidden check item when price check is on, and the rest are numeric input text
            // items. Example: marks 0, 2, 7, 8, 12 with price check give 2- and 5-digit texts, a
            // check item and a 4-digit price.
            neoXPartner.Preset preset = item.owner.owner.owner.owner.presetManager.GetPreset(item.owner.owner.header.id);

            ///制御項目も考えて、お尻にテキスト項目を追加する
            List<LayoutItemBase> nonplus = new List<LayoutItemBase>();
            // With only two marks the single segment is the price. With fewer than two no items
            // are made, yet the barcode is still switched to a composite source.
            for (int i = 1; i < barNonPluControl.Marks.Count; i++)
            {
                if (i == barNonPluControl.Marks.Count - 1)
                {//最後の制御項目
                    // A new price is made when makePrice is true or there is none to reuse;
                    // otherwise priceO is reused and resized.
                    if (makePrice || priceO == null)
                    {
                        //価格項目は「\」入力属性
                        PriceItem priceCtrl = new PriceItem();
                        priceCtrl.itemBase.id = item.owner.keys.GetItemKey(priceCtrl.item.type);
                        priceCtrl.itemBase.caption = barNonPluControl.Captions[i - 1];
                        priceCtrl.itemBase.dataLen = (ushort)(barNonPluControl.Marks[i] - barNonPluControl.Marks[i - 1]);
                        priceCtrl.itemBase.printLen = priceCtrl.itemBase.dataLen;

                        priceCtrl.itemBase.printProperty.isPrintOut = false;
                        // The new price length is also stored on the barcode as nonpluPriceLength.
                        item.nonpluPriceLength = priceCtrl.itemBase.printLen;
                        priceCtrl.itemBase.printProperty.rotate = item.item.printProperty.rotate;
                        priceCtrl.isFixDataLength = true;
                        priceCtrl.itemBase.discountGroup = item.item.discountGroup;
                        item.owner.AddItem(priceCtrl, false);
                        if (preset != null)
                        {
                            preset.ResetColumn(priceCtrl.item.id, priceCtrl.item.caption, true);
                            item.owner.AddInputOrder(priceCtrl);
                            IsSavePreset = true;
                            resetPresetColumnItems.Add(priceCtrl);
                        }
                        priceCtrl.MakeSize(et);//価格項目で表示しない設定ではここで固定幅の値が消失する。
                        nonplus.Add(priceCtrl);
                    }
                    else
                    {
                        PriceItem priceCtrl = priceO;
                        short prevLen = (short)priceCtrl.itemBase.printLen;
                        short newLen = (short)(barNonPluControl.Marks[i] - barNonPluControl.Marks[i - 1]);
                        // sameBit is read before any length changes, so SetTaxsPrintLen below
                        // receives the state that held for the old length.
                        bool sameBit = priceCtrl.GetTaxSameBit();

                        // When the length changes, a price not fed by input is switched to input
                        // and added to the preset table; the preset is marked for saving either
                        // way.
                        if (prevLen != newLen)
                        {
                            if (!priceCtrl.IsDataSource(DataSource.Input))
                            {
                                priceCtrl.itemBase.dataSource = DataSource.Input;
                                //表に新たに追加
                                if (preset != null)
                                {
                                    preset.ResetColumn(priceCtrl.item.id, priceCtrl.item.caption, true);
                                    item.owner.AddInputOrder(priceCtrl);
                                    resetPresetColumnItems.Add(priceCtrl);
                                }
                            }
                            IsSavePreset = true;
                        }
                        // Only an input-fed price takes the new length. A non-input price whose
                        // length did not change keeps its own dataLen and printLen.
                        if (priceCtrl.IsDataSource(DataSource.Input))
                        {
                            priceCtrl.item.dataLen = newLen;
                            priceCtrl.item.printLen = priceCtrl.item.dataLen;
                        }

                        priceCtrl.lpTag = 10002;
                        // Width is measured again and restored if it shrank, as for the dependents
                        // in SetNonplu.
                        short w = (short)priceCtrl.width;
                        priceCtrl.MakeSize(et);
                        if (w > priceCtrl.width)
                        {
                            priceCtrl.width = w;//比率の関係で固定サイズとした時に小さくなることがあるため
                            priceCtrl.item.align.width = w;
                        }
                        nonplus.Add(priceCtrl);

                        // Tax items follow the price only when its length changed.
                        if (prevLen != newLen)
                        {
                            priceCtrl.SetTaxsPrintLen(sameBit, et, true);
                        }
                    }
                }
                //ユーザー仕様対応。外税率は後で追加しているため、価格チェック項目前で制御。
                else if (i == barNonPluControl.Marks.Count - 2 && priceCheckCheckBox.Checked)
                {
                    //チェック項目
                    TextItem t = new TextItem();
                    // The check item ignores its segment width. It always holds fixed data "1"
                    // with printLen 1 and dataLen 0, is hidden, and is not added to the preset
                    // table.
                    t.itemBase.x = 0;
                    t.itemBase.y = 0;
                    t.itemBase.id = item.owner.keys.GetItemKey(t.item.type);
                    t.itemBase.caption = barNonPluControl.Captions[i - 1];
                    t.itemBase.dataLen = 0;
                    t.itemBase.printLen = 1;
                    t.itemBase.printProperty.rotate = item.itemBase.printProperty.rotate;
                    t.itemBase.dataSource = DataSource.Fix;
                    t.itemBase.fixDataNo = item.owner.AddAFixData("1");
                    t.itemBase.printProperty.isHidden = true;
                    t.itemBase.dataSet = ItemDataSet.Number;
                    t.isFixDataLength = true;
                    t.itemBase.inputProperty |= InputProperty.MustFull;
                    t.itemBase.discountGroup = item.itemBase.discountGroup;
                    item.owner.AddItem(t, false);
                    nonplus.Add(t);
                    //表には追加しない
                    t.item.isTextBox = true;
                    t.item.textBox.width = (short)t.width;
                    t.item.textBox.height = (short)t.height;
                }
                else
                {
                    // Other segments become numeric, must-fill input text items of the segment
                    // width. They are not printed, are added to the preset table, and are moved
                    // out of the label by MoveNoPrintItemOutLabel.
                    TextItem nonplu = new TextItem();
                    nonplu.itemBase.x = 0;
                    nonplu.itemBase.y = 0;
                    nonplu.itemBase.id = item.owner.keys.GetItemKey(nonplu.item.type);
                    nonplu.itemBase.caption = barNonPluControl.Captions[i - 1];
                    nonplu.itemBase.dataLen = (ushort)(barNonPluControl.Marks[i] - barNonPluControl.Marks[i - 1]);
                    nonplu.itemBase.printLen = nonplu.itemBase.dataLen;
                    nonplu.itemBase.printProperty.rotate = item.itemBase.printProperty.rotate;
                    nonplu.itemBase.printProperty.isPrintOut = false;
                    nonplu.itemBase.dataSet = ItemDataSet.Number;
                    nonplu.itemBase.dataSource = DataSource.Input;
                    nonplu.isFixDataLength = true;
                    nonplu.itemBase.inputProperty |= InputProperty.MustFull;
                    nonplu.itemBase.discountGroup = item.itemBase.discountGroup;
                    item.owner.AddItem(nonplu, false);
                    //表に追加
                    if (preset != null)
                    {
                        preset.ResetColumn(nonplu.item.id, nonplu.item.caption, true);
                        item.owner.AddInputOrder(nonplu);
                        IsSavePreset = true;
                        resetPresetColumnItems.Add(nonplu);
                    }
                    nonplus.Add(nonplu);

                    nonplu.item.isTextBox = true;
                    nonplu.item.textBox.width = (short)nonplu.width;
                    nonplu.item.textBox.height = (short)nonplu.height;

                    item.owner.MoveNoPrintItemOutLabel(new string[] { nonplu.item.id });
                }
            }
            //選択したバーコードのComPropertyに必要な情報を保存
            if (nonplus.Count > 0)
            {
                // Links the new items into a chain: firstItemKey points at the first, each
                // nextItemKey at the following item, and every id is appended to childrenKey. Each
                // child gets fill character '0' with FillLeft mode.
                item.itemBase.comProperty.firstItemKey = nonplus[0].itemBase.id;
                for (int i = 0; i < nonplus.Count - 1; i++)
                {
                    nonplus[i].itemBase.comProperty.nextItemKey = nonplus[i + 1].itemBase.id;
                    childrenKey.Add(nonplus[i].itemBase.id);
                }
                for (int i = 0; i < nonplus.Count; i++)
                {
                    nonplus[i].itemBase.comProperty.fillChar = (sbyte)'0';
                    nonplus[i].itemBase.comProperty.fillMode = CompositeFillMode.FillLeft;
                }
                // The last id is added after the loop, because the loop stops one short so that it
                // never reads past the end.
                childrenKey.Add(nonplus[nonplus.Count - 1].itemBase.id);
            }
            item.item.dataSource = DataSource.Composite;

            // makeNonpluF records that a chain was built; InitNonpluChildIds clears it.
            makeNonpluF = true;
        }

        /// <summary>
        /// NONPLUの区切り位置が前回から変わっていないかを判定する。
        /// </summary>
        /// <returns></returns>
        private bool MovedMarks()
        {
            // True means the current marks equal the snapshot in count and in every value, that
            // is, the split did not move.
            bool result = true;
            if (prevMark.Count != barNonPluControl.Marks.Count)
            {
                result = false;
            }
            if (result)
            {
                for (int i = 0; i < prevMark.Count; i++)
                {
                    if (prevMark[i] != barNonPluControl.Marks[i])
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        private void GetPrevMarkAndCaption()
        {
            // The entries are copied into separate lists, so later edits in the control do not
            // change the snapshot.
            prevMark.Clear();
            prevCaption.Clear();
            prevMark.AddRange(barNonPluControl.Marks);
            prevCaption.AddRange(barNonPluControl.Captions);
        }

        private bool CheckNonplu(bool isShowMsg, bool checkPrice = true)
        {
            // Returns true when the nonplu chain may be changed. A barcode that is not nonplu
            // passes at once. Otherwise the barcode's own layout, and then each other child
            // layout's matching nonplu barcode, must pass CheckLayoutNonplu. Here err means
            // success, and the first failing child layout ends the loop.
            bool err = true;
            //NONPLUの使用状況チェック
            if (!item.item.barcode.isNonplu) return err;
            if (!CheckLayoutNonplu(isShowMsg, item.owner, item, false, checkPrice)) return false;

            //子レイアウトのNonpluBarcodeを探す。
            foreach (ChildLayout c in item.owner.owner.childLayouts)
            {
                // The barcode's own layout was checked above, so it is skipped here.
                if (c.cid == item.owner.cid) continue;
                BarcodeItem nonplu = null;
                // Child layouts with no matching nonplu barcode return null and are not checked.
                nonplu = c.GetChildLayoutNonpluBarcode(item.owner.GetNonpluBarcodeAllItem(item));

                if (nonplu != null)
                {
                    if (!CheckLayoutNonplu(isShowMsg, c, nonplu, true, checkPrice))
                    {
                        err = false;
                        break;
                    }
                }
            }

            return err;
        }

        private bool CheckLayoutNonplu(bool isShowMsg, ChildLayout lyt, BarcodeItem barcode, bool isChildLayout, bool checkPrice = true)
        {
            // Walks the barcode's chain in lyt. It fails on the first child, or tax item of a
            // price child, that an item other than this barcode uses as a data source, or that a
            // keep-input field uses. With checkPrice false the walk stops at the first price
            // child, so that child and any later ones are not checked.
            LayoutItemBaseCollection items = lyt.items;
            LayoutItemBase child = items[barcode.item.comProperty.firstItemKey];

            while (child != null)
            {
                if (!checkPrice && child is PriceItem)
                {
                    break;
                }

                List<LayoutItemBase> checkItems = new List<LayoutItemBase>();
                checkItems.Add(child);

                PriceItem price = child as PriceItem;
                if (price != null)
                {
                    List<LayoutItemBase> tax = lyt.GetTaxItems(price);
                    checkItems.AddRange(tax);
                }

                foreach (LayoutItemBase check in checkItems)
                {
                    List<LayoutItemBase> ds = lyt.GetDataSrouceItem(check);

                    ushort pos;

                    // The data-source users are scanned for any item other than the barcode
                    // itself, since the barcode's own use of its children is expected.
                    if (ds.Count > 0)
                    {
                        LayoutItemBase addWrong = null;//小計に使用された項目で、子レイアウトNonpluを指定した子レイアウトのNonplu。
                        foreach (LayoutItemBase d in ds)
                        {
                            if (d.itemBase.id != barcode.itemBase.id)
                            {
                                addWrong = d;
                                break;
                            }
                        }
                        if (addWrong != null)
                        {
                            // In a child layout a fixed message is shown; in the barcode's own
                            // layout the message names the barcode, the checked child and the item
                            // using it. Both boxes appear regardless of isShowMsg.
                            if (isChildLayout)
                            {
                                MessageBox.Show(string.Format("NONPLU項目が使用されているため、変更できません。", new object[] { }),
                                    PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                            string msg = string.Format(MessageRes.DeleteErrorMsg6, barcode.itemBase.caption, check.itemBase.caption, addWrong.itemBase.caption);
                            MessageBox.Show(msg, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                    // Keep-input usage is checked next. Only here is isShowMsg passed on, through
                    // ShowItemUsedMessage, and only for the barcode's own layout.
                    if (child.owner.owner.owner.owner.keepInputManager.CheckItemUsedByInputFields(check, out pos))
                    {
                        if (isChildLayout)
                        {
                            MessageBox.Show(string.Format("NONPLU項目が使用されているため、変更できません。", new object[] { }),
                                    PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        child.owner.owner.owner.owner.keepInputManager.ShowItemUsedMessage(check, pos, isShowMsg);
                        return false;
                    }
                }//end foreach check

                // Steps to the next child; an unresolved key ends the walk and the layout passes.
                child = items[child.itemBase.comProperty.nextItemKey];
            }//end while

            return true;
        }
    }
}
