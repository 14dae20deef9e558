/*
 * Binds the current layout's preset DataTable to the preset grid and sets up its columns
 * (multiline state, image drop-down lists, PresetNo visibility, sizes, order and fonts), and
 * repaints cells from the preset's per-column error dictionaries. It also holds the search and
 * replace entry points used with FindAndReplacePresetForm. These pick a starting cell and lock the
 * form's remembered position while a mode-specific search runs. They then write replaced text into
 * both the bound cell and any cell being edited, report real changes to the undo manager and
 * refresh the main form's layout view. Most methods fetch the current partner data, layout, child
 * layout and preset from DataCenter on each call, so they act on whatever layout is current at
 * that moment. SetPresetToGrid has to assign the table before the column-level setup steps can
 * address its columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;
using System.IO;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Editors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using Microsoft.VisualBasic.FileIO;
using Infragistics.Win;

namespace neoXPartner
{
    public partial class PresetControl : CheckControl, IUIAppColorSet
    {
        /// <summary>
        /// グリッドのフォントを設定
        /// </summary>
        public void InitGridFont()
        {
            // Only the preset is read later, and only in the non-Teltavik branch, where its
            // columns are listed; the layout is needed to look it up by header id.
            PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = partnerData.layoutManager.GetCurrentLayout();
            ChildLayout childLayout = layout.GetCurrentChildLayout();
            Preset preset = partnerData.presetManager.GetPreset(layout.header.id);

            // In the Teltavik branch every column is first reset to the default font and then
            // overridden column by column. Every other system gives each preset column a fixed
            // 11-point font in this control's font family and puts the header fonts back to their
            // defaults.
            if (partnerData.currentSystemId == DataSystemEnum.Teltavik)
            {
                // 一旦、今現在のグリッドに表示している項目のフォントをプリントデータのフォントにすべて設定
                presetPartnerGrid.SetDefaultFont();

                // プリントデータのフォント設定を得る
                string[] keys = presetPartnerGrid.GetColumnOrderWidthOutPresetNoKey();
                // If the grid returns no key list, the method returns before the PresetNo column
                // gets its 11-point font, so every column keeps what SetDefaultFont gave it.
                if (keys == null) return;
                foreach (var key in keys)
                {
                    // A column whose layout item does not use text font control gets the fixed
                    // 11-point font; a column whose item does use it is passed null instead of a
                    // Font.
                    if (this.GetColumnEnableInsertTextChar(key) == false)
                    {
                        // Each matching column gets its own new Font instance built from this
                        // control's font name.
                        presetPartnerGrid.SetColumnFont(key, new Font(this.Font.Name, 11.0f));
                    }
                    else
                    {
                        presetPartnerGrid.SetColumnFont(key, null);
                    }
                }

                // PresetNoカラムのみ特別にフォント設定を行う
                presetPartnerGrid.SetColumnFont("PresetNo", new Font(this.Font.Name, 11.0f));
            }
            else
            {
                // 通常印字データを直接編集している時はプリントデータのフォント設定を無視して
                // デフォルトフォントを使用する
                foreach (DataColumn datacolumn in preset.data.Columns)
                {
                    // Every column of the preset table, PresetNo and Preset_Row_Flag included,
                    // receives the 11-point font here, because the loop goes over the DataTable's
                    // columns and not over layout items.
                    presetPartnerGrid.SetColumnFont(datacolumn.ColumnName, new Font(this.Font.Name, 11.0f));
                }
                // Column and row headers are handled apart from the cell fonts and go back to the
                // grid's default fonts.
                presetPartnerGrid.SetColumnHeaderDefaultFont();
                presetPartnerGrid.SetRowHeaderDefaultFont();
            }
        }

        /// <summary>
        /// 文字列挿入編集がON or OFF
        /// </summary>
        /// <param name="itemId">アイテムID</param>
        /// <returns>ON or OFF</returns>
        private bool GetColumnEnableInsertTextChar(string itemId)
        {
            // This returns false for anything that is not the Teltavik system, has no item with this
            // id, or is not a TextItem. Only a TextItem with isUseTextFontControl set returns
            // true.
            bool result = false;

            // Any exception raised during the lookup is caught and replaced by a new Exception
            // with no message, so a caller sees that exception and not the one that was first
            // raised.
            try
            {
                PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();

                // イシ編か否か？
                if (!(partnerData.currentSystemId == DataSystemEnum.Teltavik)) return false;

                Layout layout = partnerData.layoutManager.GetCurrentLayout();
                ChildLayout childLayout = layout.GetCurrentChildLayout();
                // The item is looked up in the current child layout by column key. Grid column
                // keys and layout item ids are treated as the same string here.
                LayoutItemBase item = childLayout.items[itemId];

                if (item == null) return false;

                TextItem textItem = item as TextItem;
                if (textItem == null) return false;

                // Only a TextItem reaches this line, so the result is exactly that item's
                // isUseTextFontControl flag.
                result = textItem.item.isUseTextFontControl;
            }
            catch
            {
                throw new Exception();
            }
            return result;
        }

        /// <summary>
        /// プリセットグリッドのクリア
        /// </summary>
        public void ClearGridTable()
        {
            // Detaches the preset DataTable from the grid; SetPresetToGrid assigns a table again.
            presetPartnerGrid.Table = null;
        }
        
        /// <summary>
        /// プリセットをグリッドに表示
        /// </summary>
        public void SetPresetToGrid(bool setGridSize = true)
        {
            // This overload reads the current layout's child layout, preset and EncodeTransfer
            // from DataCenter and hands them to the full overload.
            PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = partnerData.layoutManager.GetCurrentLayout();
            ChildLayout childLayout = layout.GetCurrentChildLayout();
            Preset preset = partnerData.presetManager.GetPreset(layout.header.id);
            EncodeTransfer encodetransfer = DataCenter.GetET();

            // setGridSize passes through unchanged, so by default widths and row heights are
            // restored from the preset.
            SetPresetToGrid(setGridSize,childLayout, preset, encodetransfer);
        }

        /// <summary>
        /// The full overload binds pst.data to the grid and then configures it.
        /// SetImagePresetColumn, SetCurtomLayoutHidePresetNoColumn, GetGridSizeFromPreset and
        /// InitGridFont read the current layout from DataCenter rather than clyt and pst. The
        /// arguments therefore have to belong to the current layout for every step to describe the
        /// same table.
        /// </summary>
        public void SetPresetToGrid(bool setGridSize,
            ChildLayout clyt,
            Preset pst,
            EncodeTransfer et)
        {
            // The layout here comes from the child layout passed in, and is used for the
            // custom-layout flag and the add-row rule at the end.
            Layout layout = clyt.owner;
            //ユーザレイアウトは編集不可 ここでセットする
            presetPartnerGrid.Table = pst.data;
            // The grid is told whether this is a custom layout right after the table is assigned,
            // before colors, data refresh and column settings are applied.
            presetPartnerGrid.IsCustomLayout = layout.IsCustomLayout();

            // Group colors are applied and the data is refreshed before per-column settings, so
            // that those settings address the columns of the table just assigned.
            this.SetPresetGroupColor();
            presetPartnerGrid.RefreshData();

            LayoutItemBaseCollection items = clyt.items;

            // Text items take their multiline state from isTextBox, in both directions. QR
            // barcodes are switched to multiline, while other barcodes are left as they are here,
            // unlike in SetAllMutiLineRow. SetPresetTableColumn then runs for every item, whatever
            // its type.
            foreach (LayoutItemBase item in items)
            {
                //テキストボックスをソート不可にする、レイアウト上で見きれなくする
                if (item is TextItem)
                {
                    if (((TextItem)item).item.isTextBox)
                    {
                        presetPartnerGrid.SetColumnMultiline(item.itemBase.id, true);
                    }
                    else
                    {
                        presetPartnerGrid.SetColumnMultiline(item.itemBase.id, false);
                    }
                }

                if (item is BarcodeItem)
                {
                    if (((BarcodeItem)item).IsQR())
                    {
                        presetPartnerGrid.SetColumnMultiline(item.itemBase.id, true);
                    }
                }

                //image path以外のカラムの設定
                SetPresetTableColumn(item);
            }

            // image 用のパスのコンボ
            SetImagePresetColumn();
            // 自由レイアウトはPresetNoカラムを非表示
            SetCurtomLayoutHidePresetNoColumn();

            // Passing false skips restoring column widths and row heights, so the grid keeps the
            // sizes it already has.
            if (setGridSize)
            {
                //グリッドサイズをレイアウトごとにすり合わせる
                //ここの処理が重いので毎回プリセットを読み込むときには呼ばない
                GetGridSizeFromPreset();
            }

            //表示順序をClyt.GetInputOrderから得る
            List<LayoutInputStruct> order = clyt.GetInputOrder();
            // The column order is the input order's ids taken in sequence; for example, entries
            // with ids A, C, B give {"A", "C", "B"}.
            string[] columnOrder = new string[order.Count];
            for (int i = 0; i < order.Count; i++)
            {
                columnOrder[i] = order[i].id;
            }

            // Fonts are set after the column order, because the Teltavik font path reads the grid's
            // current column order.
            presetPartnerGrid.SetColumnOrder(columnOrder);
            //グリッドのフォントを設定
            InitGridFont();
            //レイアウトが空欄レイアウトのときだけテーブルの行の追加を許可（36アイテムのみ）
            presetPartnerGrid.EnableAddRow = layout.IsNoneLayout();
            //EnableAddRowがTrueならPasteNewRowもtrueにする
            //EnableAddRowはレイアウトが変わるたびにセットしているのでクリアされる。
            presetPartnerGrid.PasteNewRow = presetPartnerGrid.EnableAddRow;
        }

        /// <summary>
        /// Reapplies multiline state for every text and barcode item of the current child layout.
        /// It also tells the preset to cancel text-box content for some columns: a text item that
        /// is not a text box does so when the grid call returns true, and a non-QR barcode always
        /// does so.
        /// </summary>
        public void SetAllMutiLineRow()
        {
            // Only the child layout's items and the preset are used; the encode transfer object is
            // fetched but not read.
            PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = partnerData.layoutManager.GetCurrentLayout();
            ChildLayout childLayout = layout.GetCurrentChildLayout();
            Preset preset = partnerData.presetManager.GetPreset(layout.header.id);
            EncodeTransfer encodetransfer = DataCenter.GetET();

            LayoutItemBaseCollection items = childLayout.items;

            foreach (LayoutItemBase item in items)
            {
                //テキストボックスをソート不可にする、レイアウト上で見きれなくする
                if (item is TextItem)
                {
                    // The grid's return value is used only when the item is not a text box; a true
                    // result there leads to CancelTextBox for that column.
                    bool isCancel = presetPartnerGrid.SetColumnMultiline(item.itemBase.id,  ((TextItem)item).item.isTextBox);
                    if (!((TextItem)item).item.isTextBox && isCancel)
                    {
                        preset.CancelTextBox(item.itemBase.id);
                    }
                }

                //テキストボックスをソート不可にする、レイアウト上で見きれなくする
                if (item is BarcodeItem)
                {
                    // QR barcodes are set multiline and nothing is cancelled. Non-QR barcodes are
                    // set single-line, and CancelTextBox runs whatever SetColumnMultiline returns.
                    if (((BarcodeItem)item).IsQR())
                    {
                        presetPartnerGrid.SetColumnMultiline(item.itemBase.id, true);
                    }
                    else
                    {
                        bool isCancel = presetPartnerGrid.SetColumnMultiline(item.itemBase.id, false);
                        preset.CancelTextBox(item.itemBase.id);
                    }
                }

            }
        }

        /// <summary>
        /// Builds drop-down lists for image columns. Five groups of (display text, stored value)
        /// lists are keyed by ImageType, plus one mark list, all filled from every image the image
        /// manager holds. Each ImageItem fed from input data then gets a combo with its own group's
        /// lists and the shared mark list.
        /// </summary>
        public void SetImagePresetColumn()
        {
            PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = partnerData.layoutManager.GetCurrentLayout();
            // The method stops quietly when there is no current layout, child layout or preset,
            // leaving image columns as they were.
            if (layout == null) return;

            ChildLayout childLayout = layout.GetCurrentChildLayout();
            Preset preset = partnerData.presetManager.GetPreset(layout.header.id);
            EncodeTransfer encodetransfer = DataCenter.GetET();

            //パスカラムのValueのコレクション
            if (childLayout == null) return;
            if (preset == null) return;

            // These two lists are cleared for each item, so each SetImageColumn call receives
            // exactly one column id and one mark flag.
            List<string> columnIds = new List<string>();
            List<bool> isMarks = new List<bool>();
            // Within a group, the text list and the value list are parallel: the i-th display text
            // is shown for the i-th stored value.
            Dictionary<ImageType, List<string>> pathTexts = new Dictionary<ImageType, List<string>>(); // ValueListのDisplayTextCollection
            Dictionary<ImageType, List<string>> pathValues = new Dictionary<ImageType, List<string>>(); // ValueListのDataValueCollection

            // 親印字データのValueListを得る
            int imageParentGroupId = 1;
            // Group 1 starts with empty lists and gets no "なし" entry, unlike groups 0, 2, 3 and 4.
            pathTexts[(ImageType)imageParentGroupId] = new List<string>();
            pathValues[(ImageType)imageParentGroupId] = new List<string>();

            // 自由印字データのValueListを得る
            int imageSelfGroupId = 0;
            // Group 0 receives every image that is neither a mark, a menu image nor any Teltavik
            // kind.
            pathTexts[(ImageType)imageSelfGroupId] = new List<string>();
            pathValues[(ImageType)imageSelfGroupId] = new List<string>();

            // 自由印字データに「なし」を追加
            pathTexts[(ImageType)imageSelfGroupId].Add("なし");
            // The "none" entry for free images stores a single space instead of an empty string.
            // Each Teltavik group instead uses its own fixed code for "none".
            pathValues[(ImageType)imageSelfGroupId].Add(" ");

            // シェフイシダ画像のValueListを得る
            int imageTeltavikGroupId = 2;
            pathTexts[(ImageType)imageTeltavikGroupId] = new List<string>();
            pathValues[(ImageType)imageTeltavikGroupId] = new List<string>();

            // なし
            pathTexts[(ImageType)imageTeltavikGroupId].Add("なし");
            // Each Teltavik group starts with a "なし" display text paired with its own fixed value
            // code.
            pathValues[(ImageType)imageTeltavikGroupId].Add("21000");

            // シェフイシダマークのValueListを得る
            int imageTeltavikMarkGroupId = 3;
            pathTexts[(ImageType)imageTeltavikMarkGroupId] = new List<string>();
            pathValues[(ImageType)imageTeltavikMarkGroupId] = new List<string>();

            // なし
            pathTexts[(ImageType)imageTeltavikMarkGroupId].Add("なし");
            pathValues[(ImageType)imageTeltavikMarkGroupId].Add("20000");

            // シェフイシダポップのValueListを得る
            int imageTeltavikPopGroupId = 4;
            pathTexts[(ImageType)imageTeltavikPopGroupId] = new List<string>();
            pathValues[(ImageType)imageTeltavikPopGroupId] = new List<string>();

            // なし
            pathTexts[(ImageType)imageTeltavikPopGroupId].Add("なし");
            pathValues[(ImageType)imageTeltavikPopGroupId].Add("22000");

            // The mark list is built once and passed to every image column, each time together
            // with that column's IsMark flag.
            List<string> markTexts = new List<string>();
            List<string> markValues = new List<string>();

            // マークのValueListを得る
            markTexts.Add("なし");
            // The "なし" mark stores a single space as its value, the same way the free image group
            // does.
            markValues.Add(" ");
            // Each image goes to exactly one list. Marks go to the mark list, menu images are left
            // out, and everything else goes to an image group. If several Teltavik checks match, the
            // last one wins (Pop over Mark over Image).
            foreach (PartnerImage image in partnerData.imageManager.images)
            {
                //マーク
                if (image.IsMark())
                {
                    // The caption is shown and the image id, as a string, is stored; an image that
                    // is a mark never reaches the group lists.
                    markTexts.Add(image.img.caption);
                    markValues.Add(image.img.id.ToString());
                }
                //メニュー画像は除外
                else if (!image.IsMenuImage())
                {
                    // 自由画像追加
                    ImageType groupType = ImageType.Image;
                    // イシダ画像追加
                    if (image.IsTeltavikImage())
                    {
                        groupType = ImageType.TeltavikImage;
                    }
                    if (image.IsTeltavikMark())
                    {
                        groupType = ImageType.TeltavikMark;
                    }
                    if (image.IsTeltavikPop())
                    {
                        groupType = ImageType.TeltavikPop;
                    }
                    // An image goes to exactly one group. For example, an image for which only
                    // IsTeltavikMark is true goes to TeltavikMark, and an image for which none of
                    // the three checks is true stays in Image.
                    pathTexts[groupType].Add(image.img.caption);
                    pathValues[groupType].Add(image.img.id.ToString());
                }
            }

            // 画像アイテムのカラムを設定
            LayoutItemBaseCollection items = childLayout.items;
            foreach (LayoutItemBase item in items)
            {
                columnIds.Clear();
                isMarks.Clear();

                ImageItem imageItem = item as ImageItem;
                if (imageItem != null)
                {
                    // Only image items whose data source is Input get a combo; items fed from
                    // other sources keep their column unchanged here.
                    if (imageItem.IsDataSource(DataSource.Input))
                    {
                        columnIds.Add(imageItem.item.id);
                        isMarks.Add(imageItem.IsMark());
                        // The item's imageType, cast to ImageType, chooses which group's lists the
                        // combo shows. An item whose type has no key among the five added above
                        // would make the dictionary indexer throw.
                        presetPartnerGrid.SetImageColumn(columnIds, isMarks, pathTexts[(ImageType)imageItem.item.imageType], pathValues[(ImageType)imageItem.item.imageType], markTexts, markValues);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the selection first, so exactly one row or one cell is left selected afterwards.
        /// </summary>
        public void SetPresetCellSelect(int rowIndex, string capName)
        {
            presetPartnerGrid.ClearSelected();

            //ここにくるとき｛capName_Print_1｝など存在してないばあいがある。
            //例：レイアウトを選択時
            if (!presetPartnerGrid.ContainsColumn(capName))
            {
                //列全体を選択
                presetPartnerGrid.SetRowState(rowIndex, true);
            }
            else
            {
                // The cell is addressed by column key and row index, not by column position.
                presetPartnerGrid.SetCellState(capName, rowIndex, true);
            }           
        }

        /// <summary>
        /// AutoSize1 is switched on only while BeginEdit runs and is switched off again straight
        /// after, so the setting applies only to entering edit mode.
        /// </summary>
        public void SetPresetBeginEdit()
        {            
            presetPartnerGrid.AutoSize1 = true;
            presetPartnerGrid.BeginEdit();
            presetPartnerGrid.AutoSize1 = false;
        }

        /// <summary>
        /// 全セルを初期化(Bindingのパワーで、データソースの変更したのを)
        /// </summary>
        public void InitAllCell(bool isCheckPresetNo = true, bool isResetEmptyCellColor = true)
        {
            // Optionally checks PresetNo consistency and then refreshes the PresetNo cells. It
            // then goes through the error dictionary of each data column except PresetNo and
            // Preset_Row_Flag, where each row flag maps to an error flag. Error cells are painted
            // errorCellColor, and entries marked as not in error are removed from the dictionaries
            // GetErrorDic returns.
            PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = partnerData.layoutManager.GetCurrentLayout();
            ChildLayout childLayout = layout.GetCurrentChildLayout();
            Preset preset = partnerData.presetManager.GetPreset(layout.header.id);
            EncodeTransfer encodetransfer = DataCenter.GetET();

            // プリセットデータの整合性チェック
            if (isCheckPresetNo)
            {
                // The PresetNo check runs before ShowPresetNoCell so that the PresetNo cells are
                // shown from checked data.
                preset.CheckPresetNo();
            }
            // プリセットNo列で使用中のPresetNoかを確認
            ShowPresetNoCell(isResetEmptyCellColor);

            // All four maps are keyed by column name. For one column, position i of the row-index,
            // state and row-flag lists describes the same error entry.
            Dictionary<string, List<int>> dicRowIndexs = new Dictionary<string, List<int>>();
            Dictionary<string, List<bool>> dicRowStates = new Dictionary<string, List<bool>>();
            Dictionary<string, List<long>> dicPresetRowFlag = new Dictionary<string, List<long>>();
            Dictionary<string, Dictionary<long, bool>> dicErrorData = new Dictionary<string, Dictionary<long, bool>>();

            // With isResetEmptyCellColor false, entries marked not in error are pruned first. The
            // later loop then sees only true entries, so cells that are not in error keep their
            // current background color.
            if (isResetEmptyCellColor == false)
            {
                // 既知のエラーのみ背景色を再設定するので
                // エラーでない(=false)ものを除外
                foreach (DataColumn dataColumn in preset.data.Columns)
                {
                    // PresetNoカラムは除外
                    if (dataColumn.ColumnName == "PresetNo" ||
                        dataColumn.ColumnName == "Preset_Row_Flag") continue;

                    Dictionary<long, bool> errors = preset.GetErrorDic(dataColumn.ColumnName);
                    List<long> correctIds = new List<long>();

                    // Keys are gathered first and removed after the loop, because removing from a
                    // Dictionary while enumerating it with foreach throws
                    // InvalidOperationException.
                    foreach (KeyValuePair<long, bool> data in errors)
                    {
                        if (data.Value == false)
                        {
                            correctIds.Add(data.Key);
                        }
                    }
                    foreach (long removeId in correctIds)
                    {
                        errors.Remove(removeId);
                    }
                }
            }

            // ErrorDicからエラー有無とRowインデックスを取得
            foreach (DataColumn dataColumn in preset.data.Columns)
            {
                // PresetNoカラムは除外
                if (dataColumn.ColumnName == "PresetNo" ||
                    dataColumn.ColumnName == "Preset_Row_Flag") continue;

                // This reads the same dictionary again, already pruned by the first pass when
                // isResetEmptyCellColor is false.
                Dictionary<long, bool> errors = preset.GetErrorDic(dataColumn.ColumnName);

                List<bool> errorStates = new List<bool>();
                List<int> rowIndexs = new List<int>();
                List<long> presetRowFlags = new List<long>();
                foreach (KeyValuePair<long, bool> pair in errors)
                {
                    presetRowFlags.Add(pair.Key);
                    // Row flags are turned into grid row indexes; for example, if row flag 105
                    // sits at row index 3, its entry paints the cell in row 3 of that column.
                    rowIndexs.Add(preset.GetRowIndexFromRowFlag(pair.Key));
                    errorStates.Add(pair.Value);
                }

                dicPresetRowFlag[dataColumn.ColumnName] = presetRowFlags;
                dicRowIndexs[dataColumn.ColumnName] = rowIndexs;
                dicRowStates[dataColumn.ColumnName] = errorStates;
                dicErrorData[dataColumn.ColumnName] = errors;
            }

            // データ設定を行いながらエラー背景色を設定
            foreach (KeyValuePair<string, List<bool>> pairError in dicRowStates)
            {
                // The loop runs over the list snapshots and not over the dictionary, so removing
                // entries from errors inside it does not disturb the enumeration.
                List<int> rowIndexs = dicRowIndexs[pairError.Key];
                List<bool> rowStates = pairError.Value;
                List<long> rowFlags = dicPresetRowFlag[pairError.Key];
                Dictionary<long, bool> errors = dicErrorData[pairError.Key];

                for (int rowIndex = 0; rowIndex < rowStates.Count; rowIndex++)
                {
                    int index = rowIndexs[rowIndex];
                    // A true state paints the error color. A false state paints the empty-cell
                    // color only when isResetEmptyCellColor is true, and in both cases drops that
                    // row flag from the error dictionary.
                    if (rowStates[rowIndex] == true)
                    {
                        presetPartnerGrid.SetCellBackColor(pairError.Key, index, presetPartnerGrid.errorCellColor);
                    }
                    else
                    {
                        if (isResetEmptyCellColor)
                        {
                            presetPartnerGrid.SetCellBackColor(pairError.Key, index, presetPartnerGrid.GetEmptyCellBackColor());
                        }
                        // エラーになっていないセルは
                        // 管理用辞書からその情報を削除する
                        errors.Remove(rowFlags[rowIndex]);
                    }
                }
            }
        }

        /// <summary> 自由レイアウトはPresetNoカラムを非表示 </summary>
        public void SetCurtomLayoutHidePresetNoColumn()
        {
            // Only the current layout is used here; the child layout, preset and encode transfer
            // fetched below are not read.
            PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
            //レイアウト
            Layout layout = partnerData.layoutManager.GetCurrentLayout();

            //印字色切り替え用
            ChildLayout childLayout = layout.GetCurrentChildLayout();
            Preset preset = partnerData.presetManager.GetPreset(layout.header.id);
            EncodeTransfer encodetransfer = DataCenter.GetET();

            // Visibility is set on every call, in both directions, so moving from a custom layout
            // to another layout shows the PresetNo column again.
            if (layout.IsCustomLayout())
            {
                presetPartnerGrid.SetColumnVisible("PresetNo", false);
            }
            else
            {
                presetPartnerGrid.SetColumnVisible("PresetNo", true);
            }
        }

        /// <summary>
        /// プリセットのグリッドサイズ設定をセットにGUIに反映しInitGridSizeで初期設定を行う
        /// </summary>
        private void GetGridSizeFromPreset() {
            // Restores stored column widths and row heights for the current layout's preset, then
            // lets the grid finish sizing with InitGridSize.
            PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
            //レイアウト
            Layout layout = partnerData.layoutManager.GetCurrentLayout();
            //印字色切り替え用
            ChildLayout childLayout = layout.GetCurrentChildLayout();
            Preset preset = partnerData.presetManager.GetPreset(layout.header.id);
            EncodeTransfer encodetransfer = DataCenter.GetET();

            //カラム
            presetPartnerGrid.SetColumnWidthMin();
            // Widths are reset to their minimums first and then set from preset.columnWidths.
            presetPartnerGrid.SetColumnWidth(preset.columnWidths);

            //行高さ
            Dictionary<int, int> rowHeights = new Dictionary<int, int>();
            foreach(var rh in  preset.preset_rowHeights)
            {
                // Stored heights are keyed by row flag and turned into row-index keys; for
                // example, {105: 40} with flag 105 at row 3 becomes {3: 40}. If two flags give the
                // same index, the later one wins.
                rowHeights[preset.GetRowIndexFromRowFlag(rh.Key)] = rh.Value;
            }
            
            presetPartnerGrid.SetRowHeight(rowHeights);

            // InitGridSize runs last, after both widths and heights are applied.
            presetPartnerGrid.InitGridSize();
        }

        /// <summary>
        /// Copies the grid's current cell position into the find/replace form, or -1 for both
        /// indexes when there is no current cell. It also resets the form's item index and stores
        /// the current layout id. The form's ItemsId list is cleared only while the form is not
        /// locked.
        /// </summary>
        public void SetCurrentCell()
        {
            FindAndReplacePresetForm form = FindAndReplacePresetForm.GetForm(this);
            // 置換データ入力画面の値設定
            UltraGridCell currentCell = presetPartnerGrid.GetCurrentCell();
            if (currentCell != null)
            {
                form.CurCellRowIndex = currentCell.Row.Index;
                form.CurCellColumnIndex = currentCell.Column.Index;
            }
            else
            {
                form.CurCellRowIndex = -1;
                form.CurCellColumnIndex = -1;
            }
            // While a search or replace holds the lock, this keeps ItemsId, so a grid update
            // triggered during the search leaves the search's item state in place.
            if (form.LockCurrentCell == false)
            {
                form.ItemsId.Clear();
            }
            form.ItemIndex = -1;
            form.CurLayoutId = DataCenter.GetData().GetCurrentPartnerData().layoutManager.currentLayoutId;
        }

        /// <summary>
        /// All out values start at -1. The result is whatever the mode's search routine reports; a
        /// mode not handled by the switch leaves result false and the outs at -1.
        /// </summary>
        public bool SearchFromPreset(string data,
            SearchAndReplaceMode searchMode, 
            out int layoutId,
            out int rowIndex,
            out int columnIndex,
            bool fullHalf, 
            bool uperLower, 
            bool sameWord, 
            bool forward,
            bool isPrintData)
        {
            FindAndReplacePresetForm form = FindAndReplacePresetForm.GetForm(this);

            bool result = false;

            layoutId = -1;
            rowIndex = -1;
            columnIndex = -1;

            // The starting cell is picked in this order: the cell the form remembers, then the
            // grid's current cell, then cell (0,0). If GetCell(0,0) returns no cell either, the
            // remembered indexes become 0.
            UltraGridCell cell = presetPartnerGrid.GetCell(form.CurCellRowIndex, form.CurCellColumnIndex);
            if (cell == null)
            {
                cell = presetPartnerGrid.GetCurrentCell();
                if (cell != null)
                {
                    form.CurCellRowIndex = cell.Row.Index;
                    form.CurCellColumnIndex = cell.Column.Index;
                }
            }
            // Even a cell that was found is dropped when the grid reports it has no cell at that
            // column key and row index, and the search then starts from (0,0).
            if (cell == null || !presetPartnerGrid.HasCell(cell.Column.Key, cell.Row.Index))
            {
                cell = presetPartnerGrid.GetCell(0, 0);
                form.CurCellRowIndex = cell != null ? cell.Row.Index : 0;
                form.CurCellColumnIndex = cell != null ? cell.Column.Index : 0;
            }
            
            // 検索処理の中でMainForm更新処理が発生した時に検索起点がとんでもない場所になってしまうこと(MainFormLayoutの変更等)を無効にするためCurCellRowIndex,CurCellColumnIndexをロック
            form.LockCurrentCell = true;
            // The lock stays on for the whole mode-specific search, so SetCurrentCell calls made
            // meanwhile keep the form's ItemsId.
            switch (searchMode)
            {
                case SearchAndReplaceMode.Layout:
                    result = this.SearchFromLayout(data, out layoutId, out rowIndex, out columnIndex, fullHalf, uperLower, sameWord, forward, isPrintData);
                    break;

                case SearchAndReplaceMode.File:
                    result = this.SearchFromFile(data, out layoutId, out rowIndex, out columnIndex, fullHalf, uperLower, sameWord, forward, isPrintData);
                    break;

                case SearchAndReplaceMode.Column:
                    result = this.SearchFromColumn(data, out layoutId, out rowIndex, out columnIndex, fullHalf, uperLower, sameWord, forward, isPrintData);
                    break;

                case SearchAndReplaceMode.Row:
                    result = this.SearchFromRow(data, out layoutId, out rowIndex, out columnIndex, fullHalf, uperLower, sameWord, forward, isPrintData);
                    break;
            }
            form.LockCurrentCell = false;

            // The layout view is refreshed only when something was found; a failed search leaves
            // the main form as it is.
            if (result == true)
            {
                // 他のレイアウト選択時の描画がおかしくならない様にするために再描画
                MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
            }

            return result;
        }

        /// <summary>
        /// Replaces at most once per call. If the grid's current cell already matches, that cell is
        /// replaced and the method stops. Otherwise the mode's search runs (with isPrintData false)
        /// and the cell it finds is replaced. Undo is notified only when some text actually
        /// changed, and the view is refreshed whenever result is true.
        /// </summary>
        public bool ReplaceFromPreset(string data,
            SearchAndReplaceMode searchMode,
            string replaceData,
            out int layoutId, 
            out int rowIndex,
            out int columnIndex,
            bool fullHalf,
            bool uperLower,
            bool sameWord,
            bool forward)
        {
            FindAndReplacePresetForm form = FindAndReplacePresetForm.GetForm(this);
            EncodeTransfer encodeTransfer = DataCenter.GetET();

            bool result = false;

            layoutId = -1;
            rowIndex = -1;
            columnIndex = -1;

            UltraGridCell cell = presetPartnerGrid.GetCurrentCell();
            // A current cell with a negative row or column index is treated as no cell, so the
            // method goes straight to searching.
            if (cell == null || cell.Row.Index < 0 || cell.Column.Index < 0)
            {
                cell = null;
            }
            // Unlike SearchFromPreset, this only resets the remembered indexes to 0 when they no
            // longer resolve to a cell; it does not fall back to the current cell.
            UltraGridCell curCell = presetPartnerGrid.GetCell(form.CurCellRowIndex, form.CurCellColumnIndex);
            if (curCell == null)
            {
                form.CurCellRowIndex = 0;
                form.CurCellColumnIndex = 0;
            }

            bool isChanged = false;
            // 検索処理の中でMainForm更新処理が発生した時に検索起点がとんでもない場所になってしまうこと(MainFormLayoutの変更等)を無効にするためCurCellRowIndex,CurCellColumnIndexをロック
            form.LockCurrentCell = true;

            // 起点セルが置換対象であれば置換してから再検索
            switch (searchMode)
            {
                case SearchAndReplaceMode.Layout:
                    if (cell != null)
                    {
                        // CompareString decides whether the cell matches under the
                        // full/half-width, case and whole-word options; ReplaceString then
                        // rewrites the copied text through its ref argument.
                        if (this.CompareString(data, fullHalf, uperLower, sameWord, cell.Value.ToString(), encodeTransfer) == true)
                        {
                            // 置換処理
                            string cellValue = cell.Value.ToString();
                            ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref cellValue, encodeTransfer);
                            // isChanged becomes true only when the text really differs, so a match
                            // whose replacement equals the original sends no undo notice.
                            if (isChanged == false && cell.Value.ToString() != cellValue)
                            {
                                isChanged = true;
                            }
                            cell.Value = cellValue;

                            // 編集中の場合は、編集中の値も更新
                            if (presetPartnerGrid.GetEdittingCell() != null)
                            {
                                if (presetPartnerGrid.GetEdittingCell().Row.Index == cell.Row.Index &&
                                    presetPartnerGrid.GetEdittingCell().Column.Index == cell.Column.Index)
                                {
                                    if (isChanged == false && presetPartnerGrid.GetEdittingCell().Value.ToString() != cellValue)
                                    {
                                        isChanged = true;
                                    }
                                    presetPartnerGrid.GetEdittingCell().Value = cellValue;
                                }
                            }
                            result = true;
                            // The break leaves the switch, so a match at the start cell is
                            // replaced alone and no further search runs in this call.
                            break;
                        }
                    }
                    // 置換対象文字列がなかったら再検索
                    result = this.SearchFromLayout(data, out layoutId, out rowIndex, out columnIndex, fullHalf, uperLower, sameWord, forward, false);
                    // Layout, Column and Row modes also require a non-negative layout id and fetch
                    // the found cell by the returned row and column indexes.
                    if (result == true && layoutId >= 0)
                    {
                        // 既に検索時にカレントセルが設定されているので即時置換
                        cell = presetPartnerGrid.GetCell(rowIndex, columnIndex);
                        string cellValue = cell.Value.ToString();
                        ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref cellValue, encodeTransfer);
                        if (isChanged == false && cell.Value.ToString() != cellValue)
                        {
                            isChanged = true;
                        }
                        cell.Value = cellValue;
                    }
                    break;

                case SearchAndReplaceMode.File:
                    if (cell != null)
                    {
                        if (this.CompareString(data, fullHalf, uperLower, sameWord, cell.Value.ToString(), encodeTransfer) == true)
                        {
                            // 置換処理
                            string cellValue = cell.Value.ToString();
                            ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref cellValue, encodeTransfer);
                            if (isChanged == false && cell.Value.ToString() != cellValue)
                            {
                                isChanged = true;
                            }
                            cell.Value = cellValue;

                            // 編集中の場合は、編集中の値も更新
                            if (presetPartnerGrid.GetEdittingCell() != null)
                            {
                                if (presetPartnerGrid.GetEdittingCell().Row.Index == cell.Row.Index &&
                                    presetPartnerGrid.GetEdittingCell().Column.Index == cell.Column.Index)
                                {
                                    if (isChanged == false && presetPartnerGrid.GetEdittingCell().Value.ToString() != cellValue)
                                    {
                                        isChanged = true;
                                    }
                                    presetPartnerGrid.GetEdittingCell().Value = cellValue;
                                }
                            }
                            result = true;
                            break;
                        }
                    }
                    // 置換対象文字列がなかったら再検索
                    result = this.SearchFromFile(data, out layoutId, out rowIndex, out columnIndex, fullHalf, uperLower, sameWord, forward, false);
                    if (result == true)
                    {
                        // 既に検索時にカレントセルが設定されているので即時置換
                        cell = presetPartnerGrid.GetCurrentCell();
                        string cellValue = cell.Value.ToString();
                        ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref cellValue, encodeTransfer);
                        if (isChanged == false && cell.Value.ToString() != cellValue)
                        {
                            isChanged = true;
                        }
                        cell.Value = cellValue;
                    }
                    break;

                case SearchAndReplaceMode.Column:
                    if (cell != null)
                    {
                        if (this.CompareString(data, fullHalf, uperLower, sameWord, cell.Value.ToString(), encodeTransfer) == true)
                        {
                            // 置換処理
                            string cellValue = cell.Value.ToString();
                            ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref cellValue, encodeTransfer);
                            if (isChanged == false && cell.Value.ToString() != cellValue)
                            {
                                isChanged = true;
                            }
                            cell.Value = cellValue;

                            // 編集中の場合は、編集中の値も更新
                            if (presetPartnerGrid.GetEdittingCell() != null)
                            {
                                if (presetPartnerGrid.GetEdittingCell().Row.Index == cell.Row.Index &&
                                    presetPartnerGrid.GetEdittingCell().Column.Index == cell.Column.Index)
                                {
                                    if (isChanged == false && presetPartnerGrid.GetEdittingCell().Value.ToString() != cellValue)
                                    {
                                        isChanged = true;
                                    }
                                    presetPartnerGrid.GetEdittingCell().Value = cellValue;
                                }
                            }
                            result = true;
                            break;
                        }
                    }
                    // 置換対象文字列がなかったら再検索
                    result = this.SearchFromColumn(data, out layoutId, out rowIndex, out columnIndex, fullHalf, uperLower, sameWord, forward, false);
                    if (result == true && layoutId >= 0)
                    {
                        // 既に検索時にカレントセルが設定されているので即時置換
                        cell = presetPartnerGrid.GetCell(rowIndex, columnIndex);
                        string cellValue = cell.Value.ToString();
                        ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref cellValue, encodeTransfer);
                        if (isChanged == false && cell.Value.ToString() != cellValue)
                        {
                            isChanged = true;
                        }
                        cell.Value = cellValue;
                    }
                    break;

                case SearchAndReplaceMode.Row:
                    if (cell != null)
                    {
                        if (this.CompareString(data, fullHalf, uperLower, sameWord, cell.Value.ToString(), encodeTransfer) == true)
                        {
                            // 置換処理
                            string cellValue = cell.Value.ToString();
                            ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref cellValue, encodeTransfer);
                            if (isChanged == false && cell.Value.ToString() != cellValue)
                            {
                                isChanged = true;
                            }
                            cell.Value = cellValue;

                            // 編集中の場合は、編集中の値も更新
                            if (presetPartnerGrid.GetEdittingCell() != null)
                            {
                                if (presetPartnerGrid.GetEdittingCell().Row.Index == cell.Row.Index &&
                                    presetPartnerGrid.GetEdittingCell().Column.Index == cell.Column.Index)
                                {
                                    if (isChanged == false && presetPartnerGrid.GetEdittingCell().Value.ToString() != cellValue)
                                    {
                                        isChanged = true;
                                    }
                                    presetPartnerGrid.GetEdittingCell().Value = cellValue;
                                }
                            }
                            result = true;
                            break;
                        }
                    }
                    // 置換対象文字列がなかったら再検索
                    result = this.SearchFromRow(data, out layoutId, out rowIndex, out columnIndex, fullHalf, uperLower, sameWord, forward, false);
                    if (result == true && layoutId >= 0)
                    {
                        // 既に検索時にカレントセルが設定されているので即時置換
                        cell = presetPartnerGrid.GetCell(rowIndex, columnIndex);
                        string cellValue = cell.Value.ToString();
                        ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref cellValue, encodeTransfer);
                        if (isChanged == false && cell.Value.ToString() != cellValue)
                        {
                            isChanged = true;
                        }
                        cell.Value = cellValue;
                    }
                    break;
            }
            form.LockCurrentCell = false;

            // The undo manager is told once per call, and only when at least one value really
            // changed.
            if (isChanged == true)
            {
                MainFormNeoX.GetForm().method.undo.ModifyCurrentPreset();
            }

            // 検索処理の中でMainForm更新処理が発生した時に変更通知が行われていない場合がある
            // 置換・即時置換・再検索時の置換結果が全て含まれるように毎回発生させておく
            if (result == true)
            {
                // 他のレイアウト選択時の描画がおかしくならない様にするために再描画
                MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
            }
            return result;
        }

        /// <summary>
        /// Replaces every match within the chosen scope and returns how many cells matched. The
        /// count goes up on each CompareString match, even when ReplaceString leaves the text the
        /// same, so three matching cells return 3 whether or not their text changed. Undo is
        /// notified once at the end when anything changed.
        /// </summary>
        public int ReplaceAllDataFromPreset(string data, 
            SearchAndReplaceMode searchMode,
            string replaceData,
            bool fullHalf,
            bool uperLower,
            bool sameWord)
        {
            EncodeTransfer encodeTransfer = DataCenter.GetET();
            bool isChanged = false;
            // 複数レイアウトも存在する可能性があるので切り替え処理がややこしくなる
            // だったら最初から修正対象を予め取集しておいたほうが良い
            List<IUndoData> editedPresetList = new List<IUndoData>();
            int resultCount = 0;

            switch (searchMode)
            {
                case SearchAndReplaceMode.Layout:
                    // Layout mode walks every row and cell of the grid shown now; only
                    // Preset_Row_Flag is skipped, so the PresetNo column is searched as well.
                    var rows = presetPartnerGrid.GetRows();
                    foreach (UltraGridRow row in rows)
                    {
                        foreach (UltraGridCell cell in row.Cells)
                        {
                            // Preset_Row_Flagカラムは検索対象外
                            if (cell.Column.Key == "Preset_Row_Flag") continue;

                            if (this.CompareString(data, fullHalf, uperLower, sameWord, cell.Value.ToString(), encodeTransfer) == true)
                            {
                                string cellValue = cell.Value.ToString();
                                ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref cellValue, encodeTransfer);
                                if (isChanged == false && cell.Value.ToString() != cellValue)
                                {
                                    isChanged = true;
                                }
                                cell.Value = cellValue;
                                resultCount++;

                                // 編集中の場合は、編集中の値も更新
                                if (presetPartnerGrid.GetEdittingCell() != null)
                                {
                                    if (presetPartnerGrid.GetEdittingCell().Row.Index == cell.Row.Index &&
                                        presetPartnerGrid.GetEdittingCell().Column.Index == cell.Column.Index)
                                    {
                                        if (isChanged == false && presetPartnerGrid.GetEdittingCell().Value.ToString() != cellValue)
                                        {
                                            isChanged = true;
                                        }
                                        presetPartnerGrid.GetEdittingCell().Value = cellValue;
                                    }
                                }
                            }
                        }
                    }
                    // 他のレイアウト選択時の描画がおかしくならない様にするために再描画
                    // 操作結果が表示されるように必ず変更通知(描画)を発生させる
                    if (resultCount > 0)
                    {
                        MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
                    }
                    break;

                case SearchAndReplaceMode.File:
                    // File mode edits each layout's DataTable directly, without switching layouts.
                    // The editing cell belongs to the grid that is shown, so it is matched by row
                    // and column index only while the shown layout is being processed.
                    UltraGridCell editCell = presetPartnerGrid.GetEdittingCell();

                    PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
                    LayoutList layoutList = partnerData.GetLayoutList();
                    // Every layout in the partner data's layout list is visited, and each one's
                    // preset table is changed in place, so layouts not on screen are changed too.
                    for (int layoutIndex = 0; layoutIndex < layoutList.layouts.Count; layoutIndex++)
                    {
                        Layout layout = layoutList.layouts[layoutIndex];
                        // isAdded resets for each layout, so each layout's preset enters the undo
                        // list at most once, on its first real change.
                        bool isAdded = false;
                        Preset preset = partnerData.presetManager.GetPreset(layout.header.id);
                        DataTable dataTable = preset.data;
                        for (int rowIndex = 0; rowIndex < dataTable.Rows.Count; rowIndex++)
                        {
                            DataRow row = dataTable.Rows[rowIndex];
                            for (int columnIndex = 0; columnIndex < dataTable.Columns.Count; columnIndex++)
                            {
                                // Preset_Row_Flagカラムは検索対象外
                                if (dataTable.Columns[columnIndex].ColumnName == "Preset_Row_Flag") continue;
                                
                                // The value goes through ToString, so a DBNull cell is compared as
                                // an empty string.
                                string cell = row[columnIndex].ToString();
                                if (this.CompareString(data, fullHalf, uperLower, sameWord, cell, encodeTransfer) == true)
                                {
                                    ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref cell, encodeTransfer);
                                    // After the first real change in this layout, isAdded is true
                                    // and later changes in it skip this check.
                                    if (isAdded == false && row[columnIndex].ToString() != cell)
                                    {
                                        editedPresetList.Add(preset);
                                        isAdded = true;
                                        isChanged = true;
                                    }
                                    row[columnIndex] = cell;
                                    resultCount++;

                                    // 編集中の場合は、編集中の値も更新
                                    if (editCell != null && layout == partnerData.layoutManager.GetCurrentLayout())
                                    {
                                        if (editCell.Row.Index == rowIndex &&
                                            editCell.Column.Index == columnIndex)
                                        {
                                            if (isAdded == false && editCell.Value.ToString() != cell)
                                            {
                                                editedPresetList.Add(preset);
                                                isAdded = true;
                                                isChanged = true;
                                            }
                                            editCell.Value = cell;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // 置換対象が現在表示しているレイアウト以外である可能性が非常に高いが一応
                    if (resultCount > 0)
                    {
                        MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
                    }
                    break;

                case SearchAndReplaceMode.Column:
                    // Column mode uses the column of the current cell and searches that column in
                    // every row of the grid shown now.
                    UltraGridCell current_column_cell = presetPartnerGrid.GetCurrentCell();
                    // With no usable current cell the method returns 0 at once, with no refresh
                    // and no undo notice.
                    if (current_column_cell == null || current_column_cell.Row.Index < 0 || current_column_cell.Column.Index < 0) return 0;

                    var column_rows = presetPartnerGrid.GetRows();
                    foreach (UltraGridRow row in column_rows)
                    {
                        // Cells are taken by column position; unlike the other modes, this loop
                        // does not skip Preset_Row_Flag.
                        UltraGridCell cell = row.Cells[current_column_cell.Column.Index];
                        if (this.CompareString(data, fullHalf, uperLower, sameWord, cell.Value.ToString(), encodeTransfer) == true)
                        {
                            string cellValue = cell.Value.ToString();
                            ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref cellValue, encodeTransfer);
                            if (isChanged == false && cell.Value.ToString() != cellValue)
                            {
                                isChanged = true;
                            }
                            cell.Value = cellValue;
                            resultCount++;

                            // 編集中の場合は、編集中の値も更新
                            if (presetPartnerGrid.GetEdittingCell() != null)
                            {
                                if (presetPartnerGrid.GetEdittingCell().Row.Index == cell.Row.Index &&
                                    presetPartnerGrid.GetEdittingCell().Column.Index == cell.Column.Index)
                                {
                                    if (isChanged == false && presetPartnerGrid.GetEdittingCell().Value.ToString() != cellValue)
                                    {
                                        isChanged = true;
                                    }
                                    presetPartnerGrid.GetEdittingCell().Value = cellValue;
                                }
                            }
                        }
                    }
                    if (resultCount > 0)
                    {
                        // 他のレイアウト選択時の描画がおかしくならない様にするために再描画
                        MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
                    }
                    break;

                case SearchAndReplaceMode.Row:
                    // Row mode needs a valid current cell as well and searches only that cell's
                    // row.
                    UltraGridCell current_row_cell = presetPartnerGrid.GetCurrentCell();
                    if (current_row_cell == null || current_row_cell.Row.Index < 0 || current_row_cell.Column.Index < 0) return 0;

                    UltraGridRow currentRow = current_row_cell.Row;
                    foreach (UltraGridCell cell in currentRow.Cells)
                    {
                        // Preset_Row_Flagカラムは検索対象外
                        if (cell.Column.Key == "Preset_Row_Flag") continue;

                        if (this.CompareString(data, fullHalf, uperLower, sameWord, cell.Value.ToString(), encodeTransfer) == true)
                        {
                            string cellValue = cell.Value.ToString();
                            ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref cellValue, encodeTransfer);
                            if (isChanged == false && cell.Value.ToString() != cellValue)
                            {
                                isChanged = true;
                            }
                            cell.Value = cellValue;
                            resultCount++;

                            // 編集中の場合は、編集中の値も更新
                            if (presetPartnerGrid.GetEdittingCell() != null)
                            {
                                if (presetPartnerGrid.GetEdittingCell().Row.Index == cell.Row.Index &&
                                    presetPartnerGrid.GetEdittingCell().Column.Index == cell.Column.Index)
                                {
                                    if (isChanged == false && presetPartnerGrid.GetEdittingCell().Value.ToString() != cellValue)
                                    {
                                        isChanged = true;
                                    }
                                    presetPartnerGrid.GetEdittingCell().Value = cellValue;
                                }
                            }
                        }
                    }
                    if (resultCount > 0)
                    {
                        // 他のレイアウト選択時の描画がおかしくならない様にするために再描画
                        MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
                    }
                    break;
            }
            // 変更情報を通知
            if (isChanged == true)
            {
                // In Layout, Column and Row modes the list is empty; File mode passes every preset
                // that really changed.
                MainFormNeoX.GetForm().method.undo.ModifyCurrentPreset(editedPresetList.ToArray());
            }
            return resultCount;
        }
    }
}
