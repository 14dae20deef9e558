/*
 * Implements part of the preset page: a find over one column of the grid, the string matching and
 * replacing behind find and replace, colouring of row headers by preset group, print-size checks
 * on pasted or edited layout items, column setup after items are added or changed, and enabling of
 * the preset group context menu. Most members read the current partner data, layout and preset
 * from DataCenter and work on the shared presetPartnerGrid, myPreset and groupTree.
 * SearchFromColumn sends every comparison through CompareString, and ReplaceString calls
 * CompareString again when folding changes the length of the text. It uses the cell the find form
 * remembered to restore the current cell when nothing is found. The single-item size checks show a
 * message on failure and flag the failing cell or row in the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;

namespace neoXPartner {

    /// <summary>
    /// Presetページ本体
    /// </summary>
    public partial class PresetControl : CheckControl, IUIAppColorSet {

        #region 検索

        /// <summary>
        /// マス目内での検索
        /// </summary>
        /// <param name="data">検索対象文字列</param>
        /// <param name="layoutId">レイアウトＩＤ／見つからない場合は"-1"を返却</param>
        /// <param name="rowIndex">行Index／見つからない場合は"-1"を返却</param>
        /// <param name="columnIndex">列Index／見つからない場合は"-1"を返却</param>
        /// <param name="fullHalf">全角半角区別</param>
        /// <param name="uperLower">大文字小文字区別</param>
        /// <param name="sameWord">文字と同じ</param>
        /// <param name="forward">方向（true:正 false:逆）</param>
        /// <param name="isPrintData">印刷イメージから探す</param>
        /// <returns>検索結果（true:存在する false:存在しない</returns>
        private bool SearchFromColumn(string data, out int layoutId, out int rowIndex, out int columnIndex, bool fullHalf, bool uperLower, bool sameWord, bool forward, bool isPrintData) {
            // Searches only the column of the current cell, and never its own row: the two loops
            // in each branch visit every other row once, wrapping around the end of the grid. With
            // forward true the scan runs upward from the row above to row 0, then from the last
            // row up to the row below. With forward false it runs downward to the last row, then
            // from row 0 to the row above. Example with 5 rows and current row 2: forward true
            // visits 1, 0, 4, 3; forward false visits 3, 4, 0, 1.
            PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
            Layout ly = pd.layoutManager.GetCurrentLayout();
            ChildLayout ct = ly.GetCurrentChildLayout();
            Preset st = pd.presetManager.GetPreset(ly.header.id);
            EncodeTransfer et = DataCenter.GetET();
            FindAndReplacePresetForm form = FindAndReplacePresetForm.GetForm(this);
            // The out values start at -1, so every path that ends without a match reports not
            // found. A match sets all three: the row, the column of the current cell, and the
            // current layout's id.
            layoutId = -1;
            rowIndex = -1;
            columnIndex = -1;
            // tmpc is the cell the find form last remembered. It is used to put the current cell
            // back when the search ends without a match. Its column key (or the current cell's when
            // it is absent) also picks the layout item used for the print-image comparison.
            UltraGridCell tmpc = presetPartnerGrid.GetCell(form.CurCellRowIndex, form.CurCellColumnIndex);
            UltraGridCell curCell = presetPartnerGrid.GetCurrentCell();
            // With no current cell, or one with a negative row or column index, the top-left cell
            // is used, so the search starts from row 0 and scans column 0.
            if (!(curCell != null && curCell.Row.Index >= 0 && curCell.Column.Index >= 0)) {
                curCell = presetPartnerGrid.GetCell(0, 0);
            }
            bool hasResult = false;
            string textId = (tmpc != null ? tmpc : curCell).Column.Key;
            // The item is looked up once, from the remembered cell's column key, and reused for
            // the print-image comparison of every row.
            LayoutItemBase item = ct.items[textId];
            if (forward) {
                //逆方向
                //上側
                for (int row = curCell.Row.Index - 1; row >= 0; row--) {
                    // Each row goes through three steps in order: the cell's text is compared,
                    // then EndSearch may stop the scan at this row, then, only with isPrintData,
                    // the item's printed text is compared.
                    string searchStr = presetPartnerGrid.GetCell(row, curCell.Column.Index).Value.ToString();
                    hasResult = CompareString(data, fullHalf, uperLower, sameWord, searchStr, et);
                    if (hasResult) {
                        //一致の場合
                        form.Searched = true;
                        rowIndex = row;
                        columnIndex = curCell.Column.Index;
                        layoutId = ly.header.id;
                        presetPartnerGrid.ClearSelected();
                        presetPartnerGrid.SetCurrentCell(row, curCell.Column.Key);
                        //最終チェック
                        if (this.EndSearch(row, curCell.Column.Index)) {
                            this.ShowEndSearchMsg();
                            form.Searched = false;
                        }
                        return hasResult;
                    } else {
                        // When the cell does not match and EndSearch reports true for this row,
                        // the search ends as not found. The remembered cell becomes current again
                        // and the end message is shown. This check comes before the print-image
                        // step, so the printed text of that row is never compared.
                        if (this.EndSearch(row, curCell.Column.Index)) {
                            //最終データまで来た。
                            //カレントセルの復元
                            if (tmpc != null) {
                                presetPartnerGrid.SetCurrentCell(tmpc.Row.Index, tmpc.Column.Key);
                            }
                            layoutId = -1;
                            this.ShowEndSearchMsg();
                            form.Searched = false;
                            return hasResult;
                        }
                    }
                    //印刷イメージから検索
                    if (isPrintData) {
                        // Only an item whose runtime type is exactly DateTimeItem is compared by
                        // its printed text, because GetType equality excludes subclasses. The text
                        // comes from the child layout for this row, using the preset, table
                        // manager and encoder. A match here returns true without the EndSearch
                        // check, so it never shows the end message.
                        if (item.GetType() == typeof(DateTimeItem)) {
                            string txt = ct.GetItemPrintData(item, row, st, pd.tableManager, et);
                            if (CompareString(data, fullHalf, uperLower, sameWord, txt, et)) {
                                form.Searched = true;
                                rowIndex = row;
                                columnIndex = curCell.Column.Index;
                                layoutId = ly.header.id;
                                presetPartnerGrid.ClearSelected();
                                presetPartnerGrid.SetCurrentCell(row, curCell.Column.Key);
                                return true;
                            }
                        }
                    }
                }
                //下側
                for (int row = presetPartnerGrid.GetRowsCount() - 1; row > curCell.Row.Index; row--) {
                    string searchStr = presetPartnerGrid.GetCell(row, curCell.Column.Index).Value.ToString();
                    hasResult = CompareString(data, fullHalf, uperLower, sameWord, searchStr, et);
                    if (hasResult) {
                        //一致の場合
                        form.Searched = true;
                        rowIndex = row;
                        columnIndex = curCell.Column.Index;
                        layoutId = ly.header.id;
                        presetPartnerGrid.ClearSelected();
                        presetPartnerGrid.SetCurrentCell(row, curCell.Column.Key);
                        //最終チェック
                        if (this.EndSearch(row, curCell.Column.Index)) {
                            this.ShowEndSearchMsg();
                            form.Searched = false;
                        }
                        return hasResult;
                    } else {
                        if (this.EndSearch(row, curCell.Column.Index)) {
                            //最終データまで来た。
                            //カレントセルの復元
                            if (tmpc != null) {
                                presetPartnerGrid.SetCurrentCell(tmpc.Row.Index, tmpc.Column.Key);
                            }
                            layoutId = -1;
                            this.ShowEndSearchMsg();
                            form.Searched = false;
                            return hasResult;
                        }
                    }
                    //印刷イメージから検索
                    if (isPrintData) {
                        if (item.GetType() == typeof(DateTimeItem)) {
                            string txt = ct.GetItemPrintData(item, row, st, pd.tableManager, et);
                            if (CompareString(data, fullHalf, uperLower, sameWord, txt, et)) {
                                form.Searched = true;
                                rowIndex = row;
                                columnIndex = curCell.Column.Index;
                                layoutId = ly.header.id;
                                presetPartnerGrid.ClearSelected();
                                presetPartnerGrid.SetCurrentCell(row, curCell.Column.Key);
                                return true;
                            }
                        }
                    }

                }
            } else {
                //正方向
                //下側
                for (int row = curCell.Row.Index + 1; row < presetPartnerGrid.GetRowsCount(); row++) {
                    string searchStr = presetPartnerGrid.GetCell(row, curCell.Column.Index).Value.ToString();
                    hasResult = CompareString(data, fullHalf, uperLower, sameWord, searchStr, et);
                    if (hasResult) {
                        //一致の場合
                        form.Searched = true;
                        rowIndex = row;
                        columnIndex = curCell.Column.Index;
                        layoutId = ly.header.id;
                        presetPartnerGrid.ClearSelected();
                        presetPartnerGrid.SetCurrentCell(row, curCell.Column.Key);
                        //最終チェック
                        if (this.EndSearch(row, curCell.Column.Index)) {
                            this.ShowEndSearchMsg();
                            form.Searched = false;
                        }
                        return hasResult;
                    } else {
                        if (this.EndSearch(row, curCell.Column.Index)) {
                            //最終データまで来た。
                            //カレントセルの復元
                            if (tmpc != null) {
                                presetPartnerGrid.SetCurrentCell(tmpc.Row.Index, tmpc.Column.Key);
                            }
                            layoutId = -1;
                            this.ShowEndSearchMsg();
                            form.Searched = false;
                            return hasResult;
                        }
                    }
                    //印刷イメージから検索
                    if (isPrintData) {
                        if (item.GetType() == typeof(DateTimeItem)) {
                            string txt = ct.GetItemPrintData(item, row, st, pd.tableManager, et);
                            if (CompareString(data, fullHalf, uperLower, sameWord, txt, et)) {
                                form.Searched = true;
                                rowIndex = row;
                                columnIndex = curCell.Column.Index;
                                layoutId = ly.header.id;
                                presetPartnerGrid.ClearSelected();
                                presetPartnerGrid.SetCurrentCell(row, curCell.Column.Key);
                                return true;
                            }
                        }
                    }
                }
                //上側
                for (int row = 0; row < curCell.Row.Index; row++) {
                    string searchStr = presetPartnerGrid.GetCell(row, curCell.Column.Index).Value.ToString();
                    hasResult = CompareString(data, fullHalf, uperLower, sameWord, searchStr, et);
                    if (hasResult) {
                        //一致の場合
                        form.Searched = true;
                        rowIndex = row;
                        columnIndex = curCell.Column.Index;
                        layoutId = ly.header.id;
                        presetPartnerGrid.ClearSelected();
                        presetPartnerGrid.SetCurrentCell(row, curCell.Column.Key);
                        //最終チェック
                        if (this.EndSearch(row, curCell.Column.Index)) {
                            this.ShowEndSearchMsg();
                            form.Searched = false;
                        }
                        return hasResult;
                    } else {
                        if (this.EndSearch(row, curCell.Column.Index)) {
                            //最終データまで来た。
                            //カレントセルの復元
                            if (tmpc != null) {
                                presetPartnerGrid.SetCurrentCell(tmpc.Row.Index, tmpc.Column.Key);
                            }
                            layoutId = -1;
                            this.ShowEndSearchMsg();
                            form.Searched = false;
                            return hasResult;
                        }
                    }
                    //印刷イメージから検索
                    if (isPrintData) {
                        if (item.GetType() == typeof(DateTimeItem)) {
                            string txt = ct.GetItemPrintData(item, row, st, pd.tableManager, et);
                            if (CompareString(data, fullHalf, uperLower, sameWord, txt, et)) {
                                form.Searched = true;
                                rowIndex = row;
                                columnIndex = curCell.Column.Index;
                                layoutId = ly.header.id;
                                presetPartnerGrid.ClearSelected();
                                presetPartnerGrid.SetCurrentCell(row, curCell.Column.Key);
                                return true;
                            }
                        }
                    }
                }
            }
            //カレントセルの復元
            if (tmpc != null) {
                presetPartnerGrid.SetCurrentCell(tmpc.Row.Index, tmpc.Column.Key);
            }
            layoutId = -1;
            this.ShowEndSearchMsg();
            form.Searched = false;
            return hasResult;
        }


        /// <summary>
        /// 文字列比較
        /// </summary>
        /// <param name="data">検索対象文字列</param>
        /// <param name="fullHalf">全角半角区別</param>
        /// <param name="uperLower">大文字小文字区別</param>
        /// <param name="sameWord">文字と同じ</param>
        /// <param name="value">比較対象文字列</param>
        /// <param name="et">EncodeTransfer</param>
        /// <returns>True:マッチしている False:マッチしていない</returns>
        private bool CompareString(string data, bool fullHalf, bool uperLower, bool sameWord, string value, EncodeTransfer et) {
            // Both strings are folded the same way before they are compared. fullHalf false runs
            // both through ConvertToNarrow, and uperLower false runs both through
            // ConvertToUppercase, so a flag set to true keeps that distinction. Example: if
            // folding gives data 'AB' and value 'XAB', a partial match finds index 1 and returns
            // true, while sameWord compares the whole strings and returns false.
            bool result = false;

            //情報を整える
            if (!fullHalf) {
                value = et.ConvertToNarrow(value);
                data = et.ConvertToNarrow(data);
            }
            if (!uperLower) {
                value = et.ConvertToUppercase(value);
                data = et.ConvertToUppercase(data);
            }

            // Partial matching uses IndexOf, so an empty data string matches any value, because
            // IndexOf returns 0 for it.
            if (sameWord) {
                //完全一致
                result = (value == data);
            } else {
                //部分一致
                result = (value.IndexOf(data) >= 0);
            }
            return result;

        }

        /// <summary>
        /// 置換対象文字列を置換する。
        /// </summary>
        /// <param name="data">検索対象文字列</param>
        /// <param name="replaceData">置換後文字列</param>
        /// <param name="fullHalf">全角半角区別</param>
        /// <param name="uperLower">大文字小文字区別</param>
        /// <param name="sameWord">文字と同じ</param>
        /// <param name="value">置換対象文字列</param>
        /// <param name="et">EncodeTransfer</param>
        private void ReplaceString(string data, string replaceData, bool fullHalf, bool uperLower, bool sameWord, ref string value, EncodeTransfer et) {
            // value is the text that is rewritten and handed back. newValue is a folded copy used
            // only to find positions. buff keeps the unfolded search text for the CompareString
            // calls in the branch where the length changed. Folding here uses ConvertToWide and
            // ConvertToLowercase, whereas CompareString uses ConvertToNarrow and
            // ConvertToUppercase.
            string newValue = value;
            string buff = data;
            //情報を整える
            if (!fullHalf) {
                newValue = et.ConvertToWide(value);
                data = et.ConvertToWide(data);
            }
            if (!uperLower) {
                newValue = et.ConvertToLowercase(newValue);
                data = et.ConvertToLowercase(data);
            }
            int index;
            // With sameWord the whole value becomes replaceData; this method makes no comparison
            // before doing so.
            if (sameWord) {
                //完全一致
                value = replaceData;
            } else {
                //部分一致
                index = newValue.IndexOf(data);
                //同じ位置を繰り返し置換しないために一時的に制御文字を代入し、置換後に入れ替える。
                if (newValue.Length == value.Length) {
                    // If folding left the length unchanged, positions in newValue equal positions
                    // in value. Each match found in newValue is cut out of both strings at the
                    // same index and replaced by one 0x03 marker, so both strings shrink alike and
                    // stay aligned. The next search starts one past the marker, so the replacement
                    // text cannot be matched again. Example: value 'abcab', data 'ab', replaceData
                    // 'X', with folding changing nothing: matches at 0 and then at 2 leave marker,
                    // 'c', marker, and the final Replace gives 'XcX'.
                    while (index >= 0) {

                        value = value.Remove(index, data.Length);
                        value = value.Insert(index, ((char)0x03).ToString());

                        newValue = newValue.Remove(index, data.Length);
                        newValue = newValue.Insert(index, ((char)0x03).ToString());

                        // Keeps the start of the next IndexOf inside the string; once the marker
                        // is the last character the loop ends.
                        if (index + 1 < value.Length) {
                            index = newValue.IndexOf(data, index + 1);
                        } else {
                            break;
                        }
                    }

                    value = value.Replace(((char)0x03).ToString(), replaceData);

                } else {
                    // If folding changed the length, positions from newValue do not fit value. The
                    // original text is therefore scanned directly, using CompareString with the
                    // unfolded buff. The first IndexOf only decides whether there is any match at
                    // all.
                    if (index >= 0) {
                        index = 0;
                        while (index < value.Length) {
                            // Starting at index, endIndex grows one character at a time until
                            // value[index..endIndex] contains buff, which gives the end of the
                            // first match. If endIndex reaches the end of value, there is no
                            // further match and the loop stops.
                            int endIndex = index;
                            string tmpMozi = value.Substring(index, endIndex - index + 1);
                            while (!CompareString(buff, fullHalf, uperLower, sameWord, tmpMozi, et)) {
                                endIndex++;
                                if (endIndex == value.Length)
                                    break;
                                tmpMozi = value.Substring(index, endIndex - index + 1);
                            }

                            if (endIndex == value.Length)
                                break;

                            // From that end, startIndex moves left until
                            // value[startIndex..endIndex] contains buff, which gives the shortest
                            // match ending there. Example: value 'xxabyy', buff 'ab', with folding
                            // having no effect: the end stops at 3 ('xxab'), then the start walks
                            // back from 3 to 2 ('ab'), so 'ab' becomes a marker and the result is
                            // 'xxXyy' for replaceData 'X'.
                            int startIndex = endIndex;
                            string tmpMozi2 = value.Substring(startIndex, endIndex - startIndex + 1);
                            while (!CompareString(buff, fullHalf, uperLower, sameWord, tmpMozi2, et)) {
                                startIndex--;
                                if (startIndex < index)
                                    break;
                                tmpMozi2 = value.Substring(startIndex, endIndex - startIndex + 1);
                            }
                            if (startIndex < index)
                                break;

                            //置換文字を一時代入
                            value = value.Remove(startIndex, endIndex - startIndex + 1);
                            value = value.Insert(startIndex, ((char)0x03).ToString());
                            index = startIndex + 1;
                        }
                        //最終的に置換する。
                        value = value.Replace(((char)0x03).ToString(), replaceData);
                    }
                }
            }
        }

        #endregion

        #region マーク

        /// <summary>
        /// マーク用ツールバー初期化
        /// </summary>
        private void InitToolBar() {
        }

        /// <summary>
        /// マーク用ツールバーリセット（マークの有無に影響）
        /// </summary>
        private void ResetToolBar() {
        }

        private void markButton_Click(object sender, EventArgs e) {
        }

        private void prevMarkButton_Click(object sender, EventArgs e) {
        }

        private void nextMarkbutton_Click(object sender, EventArgs e) {
        }

        private void deleteMarkButton_Click(object sender, EventArgs e) {
        }

        private void findButton_Click(object sender, EventArgs e) {
        }

        private void prevButton_Click(object sender, EventArgs e) {
        }

        private void nextButton_Click(object sender, EventArgs e) {
        }
        #endregion

        #region プリセットグループ

        /// <summary>
        /// プリセットグループが表示されているかどうかチェック
        /// </summary>
        /// <returns></returns>
        private bool IsEnableUndoByPresetGroup() {
            // Returns false only when a node is selected and the first selected node's key is not
            // 'root1'. With no selection, or with 'root1' selected, it returns true.
            if (((groupTree.SelectedNodes.Count > 0))) {
                if (groupTree.SelectedNodes[0].Key != "root1") {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// プリセットグループセットカラー
        /// </summary>
        /// <param name="groupId"></param>
        public void SetPresetGroupColor(int groupId) {
            // Colours the rows of one group. All row headers are first reset to AliceBlue, then
            // the headers of rows whose group id equals groupId get that group's colour. A groupId
            // of 0 or less only resets the headers, and nothing happens when the current layout
            // has no preset.
            PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
            PresetGroupManager pgm = pd.presetGroupManager;
            Layout ly = pd.layoutManager.GetCurrentLayout();
            Preset pst = pd.GetPreset(ly.header.id);
            MainFormNeoX mf = MainFormNeoX.GetForm();
            if (pst == null) return;
            if (groupId > 0) {
                presetPartnerGrid.SetRowHeaderColor(Color.AliceBlue, true);

                // AliceBlue stays the colour if no group has this id; if several groups share the
                // id, the first one in pgm.groups wins.
                Color groupColor = Color.AliceBlue;
                foreach (PresetGroup p in pgm.groups) {
                    if (p.group.id == groupId) {
                        groupColor = p.group.groupColor;
                        break;
                    }
                }
                for (int i = 0; i < pst.data.Rows.Count; i++) {
                    DataRow row = pst.data.Rows[i];
                    // A row's group id is found through its row flag: GetRowFlagFromRowIndex turns
                    // the row index into a flag, and the flag is the key into rowExtsDic. The same
                    // index i is used for the data row and for the grid row header.
                    int targetGroupId = pst.rowExtsDic[pst.GetRowFlagFromRowIndex(i)].groupId;
                    if (targetGroupId == groupId) {
                        presetPartnerGrid.SetRowHeaderColor(i, groupColor, false);
                    }
                }
            } else {
                presetPartnerGrid.SetRowHeaderColor(Color.AliceBlue, true);
            }
        }
        /// <summary>
        /// プリセットグループセットカラー
        /// </summary>
        public void SetPresetGroupColor() {
            // Colours every row by its own group. Unlike the overload that takes a groupId, it
            // sets each header in turn, grouped or not.
            PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
            PresetGroupManager pgm = pd.presetGroupManager;
            Layout ly = pd.layoutManager.GetCurrentLayout();
            Preset pst = pd.GetPreset(ly.header.id);
            MainFormNeoX mf = MainFormNeoX.GetForm();

            if (pst == null) return;

            DateTime time = DateTime.Now;
            // The id-to-colour map is built once, so each row needs only a lookup; if ids repeat,
            // the last group listed wins. Every positive group id on a row must be a key here,
            // because the Dictionary indexer throws KeyNotFoundException for a missing key.
            Dictionary<int, Color> groupColors = new Dictionary<int, Color>();
            foreach (PresetGroup p in pgm.groups) {
                groupColors[p.group.id] = p.group.groupColor;
            }
            presetPartnerGrid.SetRowHeaderColor(Color.AliceBlue, true);
            for (int i = 0; i < pst.data.Rows.Count; i++) {
                DataRow row = pst.data.Rows[i];
                int targetGroupId = pst.rowExtsDic[pst.GetRowFlagFromRowIndex(i)].groupId;
                if (targetGroupId > 0) {
                    Color groupColor = groupColors[targetGroupId];
                    presetPartnerGrid.SetRowHeaderColor(i, groupColor, false);
                } else {
                    presetPartnerGrid.SetRowHeaderColor(i, Color.AliceBlue, true);
                }
            }
        }
        /// <summary>
        /// プリセットグループリリースカラー
        /// </summary>
        private void ReleasePresetGroupColor() {
            PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
            PresetGroupManager pgm = pd.presetGroupManager;
            Layout ly = pd.layoutManager.GetCurrentLayout();
            Preset pst = pd.GetPreset(ly.header.id);
            MainFormNeoX mf = MainFormNeoX.GetForm();
            if (pst == null) return;
            // Resets each row header to AliceBlue with the same arguments the colour methods use
            // for rows without a group.
            for (int i = 0; i < pst.data.Rows.Count; i++) {
                presetPartnerGrid.SetRowHeaderColor(i, Color.AliceBlue, true);
            }
        }
        #endregion プリセットグループ

        #region 貼付・切取

        /// <summary>
        /// 貼付アイテム(チェックイベントのみ使用)
        /// </summary>
        /// <param name="items"></param>
        public void CheckPasteItems(List<LayoutItemBase> items) {
            // A single pasted item is checked on its own and, on failure, gets a warning and is
            // flagged in the grid. Several items go to CheckFilePrintWidth instead, and an empty
            // list does nothing.
            PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
            EncodeTransfer et = DataCenter.GetET();
            Layout ly = pd.layoutManager.GetCurrentLayout();
            ChildLayout ct = ly.GetCurrentChildLayout();
            Preset st = pd.presetManager.GetPreset(ly.header.id);

            //貼付可能かどうかのの確認
            if (items.Count == 1) {
                int index;
                string buff;
                // index comes back as the failing row. buff is an optional message that replaces
                // the default text when it is not empty.
                if (!ct.CheckSingleItemSize(items[0], out index, out buff, st, et)) {
                    string msg = String.Format(MessageRes.ItemPrintSizeBeyongTextBox, items[0].itemBase.caption);
                    if (buff != "") {
                        msg = buff;
                    }
                    MessageBox.Show(msg,
                          PartnerRes.MessageBoxWarn, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    // Input items are flagged by one cell, found from the item id and the failing
                    // row; all other items are flagged by the whole row.
                    if (items[0].IsDataSource(DataSource.Input)) {
                        //入力データ
                        presetPartnerGrid.SetCellState(items[0].itemBase.id, index, true);
                    } else {
                        presetPartnerGrid.SetRowState(index, true);
                    }
                }
            }

            //複数アイテム選択時
            if (items.Count > 1) {
                this.CheckFilePrintWidth(ct, items, false);
            }
        }

        #endregion

        #region プレセット列幅の初期化
        /// <summary>
        /// プレセット列幅の初期化
        /// </summary>
        public void InitPresetColumnWidth() {
            presetPartnerGrid.InitColumnWidth();
        }
        #endregion

        #region  列追加
        /// <summary>
        /// 列追加
        /// </summary>
        /// <param name="list"></param>
        public void SetColumnAddProperty(List<LayoutItemBase> list) {
            // An empty list changes nothing, not even the widths or the font.
            if (list.Count > 0) {
                ChildLayout ct = list[0].owner;

                foreach (var item in list) {
                    TextItem tItem = item as TextItem;
                    // Text items set as text boxes and QR barcodes get multiline columns; all
                    // other items leave multiline as it was.
                    if (tItem != null) {
                        if (tItem.item.isTextBox) {
                            presetPartnerGrid.SetColumnMultiline(tItem.item.id, true);
                        }
                    }
                    BarcodeItem bItem = item as BarcodeItem;
                    if (bItem != null) {
                        if (bItem.IsQR()) {
                            presetPartnerGrid.SetColumnMultiline(bItem.item.id, true);
                        }
                    }

                    this.ShowColumnColor(item.itemBase.id, true);
                    this.SetPresetTableColumn(item);
                }
                // The image column setup, the three width steps, the font and the refresh run
                // once, after the whole list has been handled.
                this.SetImagePresetColumn();


                //列幅の調整
                presetPartnerGrid.SetColumnWidthMin();
                presetPartnerGrid.SetColumnFix();
                presetPartnerGrid.InitColumnWidth();

                InitGridFont();
                presetPartnerGrid.RefreshData();
            }
        }
        #endregion

        #region プロパティ変更
        /// <summary>
        /// プロパティの変更確定時
        /// </summary>
        /// <param name="item"></param>
        /// <param name="et"></param>
        public void SetColumnItemPropertyChanged(LayoutItemBase item, EncodeTransfer et, bool isCheck = true) {
            // Brings the grid column in line with an edited item. Multiline follows the text-box
            // or QR setting, and existing barcode data is passed through SetRightData when a check
            // digit is added. After that, the column, colours, font and widths are refreshed.
            TextItem tItem = item as TextItem;
            if (tItem != null) {
                // CancelTextBox runs only when the item is no longer a text box and
                // SetColumnMultiline returned true.
                bool isMultiline = presetPartnerGrid.SetColumnMultiline(item.itemBase.id, tItem.item.isTextBox);
                if (!tItem.item.isTextBox &&
                     isMultiline) {
                    myPreset.CancelTextBox(item.itemBase.id);
                }
            }

            BarcodeItem bItem = item as BarcodeItem;
            if (bItem != null) {
                // Every barcode that is not QR loses multiline and has CancelTextBox run on its
                // column.
                if (bItem.IsQR()) {
                    presetPartnerGrid.SetColumnMultiline(item.itemBase.id, true);
                } else {
                    presetPartnerGrid.SetColumnMultiline(item.itemBase.id, false);
                    myPreset.CancelTextBox(item.itemBase.id);
                }
                // For EAN-13, EAN-8, UPC-E and UPC-A with CDWay.Add, each cell in the item's
                // column is replaced by the result of SetRightData, and an empty result leaves the
                // cell as it was. If the preset has no such column, no row is touched.
                if ((bItem.item.barType == BarcodeType.EAN13) ||
                     (bItem.item.barType == BarcodeType.EAN8) ||
                     (bItem.item.barType == BarcodeType.UPCE) ||
                     (bItem.item.barType == BarcodeType.UPCA)) {
                    if (bItem.item.barcode.cd == CDWay.Add) {
                        if (myPreset.ContainsColumn(item.itemBase.id)) {
                            foreach (DataRow row in myPreset.data.Rows) {
                                string srcText = row[bItem.item.id].ToString();
                                string targetText = srcText;
                                bItem.SetRightData(targetText, out targetText, et);
                                if (targetText != "") {
                                    row[bItem.item.id] = targetText;
                                }
                            }
                        }
                    }
                }

                // RSS barcodes get the same rewrite when rss.cd is CDWay.Add, unless their type is
                // expanded standard or expanded stacked.
                if (bItem.item.barType == BarcodeType.RSS) {
                    if ((bItem.item.rss.type != RssType.RssExpandedStandard) &&
                         (bItem.item.rss.type != RssType.RssExpandedStacked)) {
                        if (bItem.item.rss.cd == CDWay.Add) {
                            if (myPreset.ContainsColumn(item.itemBase.id)) {
                                foreach (DataRow row in myPreset.data.Rows) {
                                    string srcText = row[bItem.item.id].ToString();
                                    string targetText = srcText;
                                    bItem.SetRightData(targetText, out targetText, et);
                                    if (targetText != "") {
                                        row[bItem.item.id] = targetText;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (item is ImageItem) {
                this.SetImagePresetColumn();
            }
            // isCheck is passed on to the colour call for the item and, when the item is
            // composite, to the calls for its input children.
            this.SetPresetTableColumn(item);
            this.ShowColumnColor(item.itemBase.id, isCheck);
            this.ShowChildrenColumnColor(item.owner, item.itemBase.id, isCheck);
            InitGridFont();
            presetPartnerGrid.SetColumnWidthMin();
            presetPartnerGrid.InitColumnWidth();
            presetPartnerGrid.RefreshData();
        }


        private void ShowChildrenColumnColor(ChildLayout clyt, String id, bool isCheck = true) {
            // Handles composite items only: each input child returned by GetComChildrenListEx has
            // its column colour set with the same isCheck. A missing id or an item that is not
            // composite returns with nothing changed.
            LayoutItemBase liBase = clyt.items[id];
            if (liBase == null)
                return;

            if (!liBase.IsDataSource(DataSource.Composite))
                return;

            List<LayoutItemBase> childrenList = clyt.GetComChildrenListEx(liBase);

            foreach (LayoutItemBase subitem in childrenList) {
                if (subitem.IsDataSourceInput()) {
                    this.ShowColumnColor(subitem.itemBase.id, isCheck);
                }

            }
        }

        /// <summary>
        /// プロパティの変更確定時のチェック
        /// </summary>
        /// <param name="item"></param>
        /// <param name="et"></param>
        public bool CheckItemPropertyChangePrintSize(LayoutItemBase item, EncodeTransfer et) {

            // Returns false, after showing an error, when a print-size check fails, and true
            // otherwise. A null item, or one with isCheckPrintSizeWhenSetProperty false, passes
            // without a check.
            if (item == null) return true;

            bool hasEditRow = true;
            UltraGridCell curCell = presetPartnerGrid.GetCurrentCell();
            if (curCell == null) {
                hasEditRow = false;
            }
            if (item.isCheckPrintSizeWhenSetProperty) {

                //行単位で確定時チェック
                if (hasEditRow) {
                    // With a current cell, that row's data is checked first, and a failure returns
                    // here without flagging anything. If the row passes, or reading it throws,
                    // hasEditRow is set false, so the single-item check below runs on every path
                    // that has not returned.
                    try {
                        int rowIndex = curCell.Row.Index;
                        PresetRowExt rowExt;
                        Dictionary<string, string> dic = myPreset.GetRowData(rowIndex, out rowExt);
                        if (!item.owner.CheckItemPrintSize(item, dic, et)) {
                            string msg = String.Format(MessageRes.ItemPrintSizeBeyongTextBox, item.itemBase.caption);
                            MessageBox.Show(msg,
                                 PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        } else {
                            //後でセル単位でサイズチェック
                            hasEditRow = false;
                        }
                    } catch {
                        hasEditRow = false;
                    }
                }

                //行単位でチェック出来ない時はセル単位でチェック
                if (!hasEditRow) {
                    int index;
                    string buff;
                    // This check runs over the whole preset. index is the failing row, and buff,
                    // when not empty, replaces the message. Input items are flagged by one cell
                    // and others by the whole row before false is returned.
                    if (!item.owner.CheckSingleItemSize(item, out index, out buff, myPreset, et)) {
                        string msg = String.Format(MessageRes.ItemPrintSizeBeyongTextBox, item.itemBase.caption);
                        if (buff != "") {
                            msg = buff;
                        }
                        MessageBox.Show(msg,
                             PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        if (item.IsDataSourceInput()) {
                            //入力データ
                            presetPartnerGrid.SetCellState(item.itemBase.id, index, true);
                        } else {
                            presetPartnerGrid.SetRowState(index, true);
                        }
                        return false;
                    }
                }
            }

            return true;
        }
        #endregion

        #region 共通

        /// <summary>
        /// 列を選択する
        /// </summary>
        /// <param name="itemId"></param>
        public void SelectColumn(String itemId) {
            // Does nothing when the preset has no such column or has no rows. Otherwise the old
            // selection is cleared, so only this column ends up selected.
            if (!myPreset.ContainsColumn(itemId))
                return;
            if (!(myPreset.data.Rows.Count > 0))
                return;

            presetPartnerGrid.ClearSelected();
            presetPartnerGrid.SetColumnState(itemId, true);
        }

        /// <summary>
        /// グリッドのみ更新する
        /// </summary>
        public void RefreshData() {
            presetPartnerGrid.RefreshData();
        }
        #endregion

        #region プリセットグループメニュー
        /// <summary>
        /// プリセットグループメニュー表示時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetGroupMenu_Opening(object sender, CancelEventArgs e) {
            // Menu items are addressed by position: 0 add, 1 rename, 2 delete, 3 up, 4 down and 6
            // move. Without full edit permission, items 0, 1, 3, 4 and 6 are disabled and item 2
            // keeps its previous state. In that case ResetShiftLayoutGroupMenuEnable is not
            // called.
            PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
            var result = pd.passwordManager.IsEnableEditAll();
            if (!result) {
                presetGroupMenu.Items[0].Enabled = false;//追加
                presetGroupMenu.Items[1].Enabled = false;//グループ名変更
                presetGroupMenu.Items[3].Enabled = false;//上へ
                presetGroupMenu.Items[4].Enabled = false;//下へ
                presetGroupMenu.Items[6].Enabled = false;
            } else {
                PresetGroupManager pgm = pd.presetGroupManager;
                //ルート決め打ち
                presetGroupMenu.Items[3].Enabled = true;//上へ
                presetGroupMenu.Items[4].Enabled = true;//下へ
                // Rename, delete and move need a selected group node. With nothing selected, or
                // with the first or last top-level node selected, add is the only one of items 0,
                // 1, 2 and 6 that stays enabled.
                if (!(groupTree.SelectedNodes.Count > 0)) {
                    presetGroupMenu.Items[0].Enabled = true;//追加
                    presetGroupMenu.Items[1].Enabled = false;//名称変更
                    presetGroupMenu.Items[2].Enabled = false;//削除
                    presetGroupMenu.Items[6].Enabled = false;//移動
                } else {
                    //グループノードはただしく選択時のみ変更可能(ルートが選択されている時はダメ)
                    if (groupTree.Nodes[0].Selected || groupTree.Nodes[groupTree.Nodes.Count - 1].Selected) {
                        presetGroupMenu.Items[0].Enabled = true;//追加
                        presetGroupMenu.Items[1].Enabled = false;//グループ名変更
                        presetGroupMenu.Items[2].Enabled = false;//削除
                        presetGroupMenu.Items[6].Enabled = false;//移動
                    } else {
                        presetGroupMenu.Items[0].Enabled = true;//追加
                        presetGroupMenu.Items[1].Enabled = true;
                        presetGroupMenu.Items[2].Enabled = true;
                        presetGroupMenu.Items[6].Enabled = true;
                    }
                }
                //グループ数上限チェック
                presetGroupMenu.Items[0].Enabled = pgm.groups.Count < 100;
                //アイコン数上限チェック
                if (presetGroupMenu.Items[0].Enabled) {
                    if (groupTree.SelectedNodes.Count > 0) {
                        UltraTreeNode selectedNode = groupTree.SelectedNodes[0];
                        //選択ノードがすべてのグループの場合は追加できない
                        if (selectedNode.Key == "root2") {
                            presetGroupMenu.Items[0].Enabled = false;//追加
                        } else {
                            // The selected key is compared with each group's id as text. If that
                            // group already has 4 or more owners from GetOwners, adding is
                            // disabled; a key that matches no group leaves add enabled.
                            foreach (PresetGroup p in pgm.groups) {
                                if (p.group.id.ToString() == selectedNode.Key) {
                                    List<PresetGroup> owners = pgm.GetOwners(p);
                                    if (owners.Count >= 4) {
                                        presetGroupMenu.Items[0].Enabled = false;//追加
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                // Down needs exactly one selected node. Among top-level nodes only indexes 1 to
                // Count-3 can move down, so the first node and the last two stay in place; with 5
                // top-level nodes, indexes 1 and 2 qualify. A child node can move down unless it
                // is the last of its siblings.
                if (presetGroupMenu.Items[4].Enabled) {
                    //下へは選択されていなければ操作対象に無い
                    if (!(groupTree.SelectedNodes.Count == 1)) {
                        presetGroupMenu.Items[4].Enabled = false;//下へ
                    } else {
                        UltraTreeNode selNode = groupTree.SelectedNodes[0];
                        UltraTreeNode parent = selNode.Parent;
                        int index = -1;
                        if (parent == null) {
                            //ルートノード
                            for (int i = 0; i < groupTree.Nodes.Count; i++) {
                                if (groupTree.Nodes[i].Key == selNode.Key) {
                                    index = i;
                                    break;
                                }
                            }
                            if ((index <= 0) || (index >= (groupTree.Nodes.Count - 2))) {
                                presetGroupMenu.Items[4].Enabled = false;//下へ
                            }
                        } else {
                            for (int i = 0; i < parent.Nodes.Count; i++) {
                                if (parent.Nodes[i].Key == selNode.Key) {
                                    index = i;
                                    break;
                                }
                            }
                            if (index >= (parent.Nodes.Count - 1)) {
                                presetGroupMenu.Items[4].Enabled = false;//下へ
                            }
                        }
                    }
                }
                // Up needs exactly one selected node. Top-level nodes at indexes 2 to Count-2 can
                // move up, so the nodes at 0 and 1 and the last node stay in place; with 5
                // top-level nodes, indexes 2 and 3 qualify. A child node can move up unless it is
                // the first of its siblings.
                if (presetGroupMenu.Items[3].Enabled) {
                    //上へは選択されていなければ操作対象に無い
                    if (!(groupTree.SelectedNodes.Count == 1)) {
                        presetGroupMenu.Items[3].Enabled = false;//上へ
                    } else {
                        UltraTreeNode selNode = groupTree.SelectedNodes[0];
                        UltraTreeNode parent = selNode.Parent;
                        int index = -1;
                        if (parent == null) {
                            //ルートノード
                            for (int i = 0; i < groupTree.Nodes.Count; i++) {
                                if (groupTree.Nodes[i].Key == selNode.Key) {
                                    index = i;
                                    break;
                                }
                            }
                            if ((index <= 1) || (index >= (groupTree.Nodes.Count - 1))) {
                                presetGroupMenu.Items[3].Enabled = false;//上へ
                            }
                        } else {
                            for (int i = 0; i < parent.Nodes.Count; i++) {
                                if (parent.Nodes[i].Key == selNode.Key) {
                                    index = i;
                                    break;
                                }
                            }
                            if (index <= 0) {
                                presetGroupMenu.Items[3].Enabled = false;//上へ
                            }
                        }
                    }
                }
                // Item 6 can only be enabled here when a node is selected, so SelectedNodes[0]
                // exists. Its drop-down is rebuilt at each opening from the captions of the groups
                // GetEnableLinkTo returns, with the all-groups entry put first when the group has
                // an owner, and each entry's Click goes to Mt_Click. An empty list disables the
                // item, and a key that is not a number leaves the item and its old drop-down as
                // they were.
                if (presetGroupMenu.Items[6].Enabled) {
                    string key = groupTree.SelectedNodes[0].Key;
                    int id;
                    if (int.TryParse(key, out id)) {
                        PresetGroup group = pgm.GetGroup(id);
                        List<PresetGroup> list = pgm.GetEnableLinkTo(group);
                        List<String> ids = new List<string>();
                        list.ForEach(a => {
                            ids.Add(a.group.caption);
                        });

                        //親のいる場合、全体へ移動できる
                        if (group.group.ownerId != 0) {
                            //一番最初へ
                            ids.Insert(0, PartnerRes.PresetGroupAll);
                        }

                        if (!(ids.Count > 0)) {
                            presetGroupMenu.Items[6].Enabled = false;
                        } else {
                            ((ToolStripMenuItem)presetGroupMenu.Items[6]).DropDownItems.Clear();
                            ids.ForEach(a => {
                                ToolStripMenuItem m = new ToolStripMenuItem();
                                m.Text = a;
                                m.Click += new EventHandler(Mt_Click);
                                ((ToolStripMenuItem)presetGroupMenu.Items[6]).DropDownItems.Add(m);
                            });
                        }
                    }
                }
                // Runs on every opening with edit permission, after all group menu items have been
                // set.
                this.ResetShiftLayoutGroupMenuEnable();
            }
        }

        #endregion プリセットグループメニュー
    }
}
