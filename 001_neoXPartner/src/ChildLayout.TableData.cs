/*
 * Builds the printable text of layout items whose values come from other items or from tables, and
 * works out the tax rate a layout uses. A composite item is printed by walking its children
 * through the firstItemKey/nextItemKey chain. Each visible child's value is fetched, padded or cut
 * to its print width, and joined with the composite's interval string. Table-bound items are
 * resolved in a fixed order: a temporary table registered in the static tmpTables list with a
 * selected row is used first; otherwise a key from presetData or from an extension lookup is
 * matched against table rows, and store-info tables are read from layout, master or in-progress
 * edit data. The tax rate comes from the tax special item, the layout header, or the common data,
 * in that order.
 */
using System;
using System.Drawing.Imaging;
using midaTra;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class ChildLayout : IDisposable, IUndoWrite, IWriteTail
    {
        #region メソッド
        /// <summary>
        /// 複合項目の表示データを取得する
        /// </summary>
        /// <param name="item">複合項目</param>
        /// <param name="presetData">入力データ（テーブルキー等が入力される）</param>
        /// <param name="tmg">表管理オブジェクト</param>
        /// <param name="et">エンコード変換オブジェクト</param>
        /// <returns></returns>
        private string GetItemCompositeData(LayoutItemBase item, Dictionary<string, string> presetData, TableManager tmg, EncodeTransfer et)
        {
            // printData collects each visible child's finished text plus
            // item.itemBase.comInterval, and the trailing interval is trimmed after the loop.
            // hasData only records whether some child returned non-empty raw data.
            string printData = "";
            bool hasData = false;

            // The walk starts at the composite's firstItemKey and follows each child's
            // nextItemKey, ending only when the items lookup yields null.
            LayoutItemBase child = items[item.itemBase.comProperty.firstItemKey];

            while (child != null)
            {
                //子項目が非表示項目の場合は処理を行わない
                if (child.itemBase.printProperty.isHidden == false)
                {
                    //子項目がnonplu項目かどうかチェック
                    if (this.IsNonpluChild(child))
                    {
                        //非plu項目を使用する場合には、数量、数値項目の印字幅を固定幅にする
                        //※数値項目単独で印字幅を超える値を入力した場合には、値が印字幅にきっちり納まるように
                        //　丸め処理して出力をしていたが、複合項目の場合は他の項目が後ろに詰められてしまうため
                        //　非plu項目として扱われているときには丸め処理を行わないようにする。
                        makeDecimalNormal = true;
                    }

                    // makeDecimalNormal is a shared field that is set just before GetItemData and
                    // cleared right after it, so the fixed-width numeric behaviour applies to this
                    // one child only and cannot leak into the next child or into later calls.
                    string data;

                    //データを取得し接続処理を行う
                    data = this.GetItemData(child, presetData, tmg, et, true, false, null, false);

                    //非plu項目に対する数値の桁丸め解除
                    makeDecimalNormal = false;

                    // This is tested on the value as GetItemData returned it, before any fill
                    // characters are added, so padding alone never makes hasData true.
                    if (data != "")
                    {
                        // Once set, hasData stays true for the rest of the chain; it becomes
                        // item.isCheckPrintWidth after the loop.
                        hasData = true;
                    }

                    //日付時刻型の項目の場合、日付時刻型は値として存在するが表記する文字列によって文字数が変わるため
                    //複合での桁数がずれてしまっていたため、日付時刻型の処理を分ける。
                    if (child is DateTimeItem)
                    {
                        // Date-time children are sized by their compositeMode instead of by
                        // printLen. Each case stores the raw value in inputData first, because the
                        // item's string conversion reads from there.
                        switch (((DateTimeItem)child).item.compositeMode)
                        {
                            // FixLength runs MakeItemString once on the stored input, then takes
                            // the width-fixed text from GetFixLengthData.
                            case TimeCompositeMode.FixLength:  //固定長指定
                                //値設定時点ではまだ、文字列変換されていないため入力文字列を設定する
                                child.inputData = data;

                                //文字列生成一度だけ行わないと独立した値と連結使用したときに値が違う
                                ((DateTimeItem)child).MakeItemString(et, true);

                                // The fixed-length result replaces data as it is; this branch adds
                                // no further padding.
                                data = ((DateTimeItem)child).GetFixLengthData(et);
                                break;
                            // PrintData uses the converted printText as it is, so its width
                            // follows the formatted text rather than a set column count.
                            case TimeCompositeMode.PrintData: //文字長指定の場合、文字列変換後の値を使用する
                                child.inputData = data;
                                ((DateTimeItem)child).MakeItemString(et, true);
                                // printText is read only after MakeItemString has rebuilt it from
                                // the inputData set just above.
                                data = ((DateTimeItem)child).printText;
                                break;
                            // SourceData outputs the value as it was formatted, cut or padded to a
                            // width taken from the item's own settings.
                            case TimeCompositeMode.SourceData:                            //出力フォーマット通りに出力する場合は特殊処理
                                {
                                    // The cast cannot fail here, because this switch is only
                                    // entered when child is a DateTimeItem.
                                    DateTimeItem dtchild = child as DateTimeItem;

                                    // The target width is the input data length when
                                    // isInputDateTimeData is set, otherwise adjustLength when
                                    // isAdjust is set. If neither flag is set it stays 0, and then
                                    // the padding step below adds nothing.
                                    int len = 0;

                                    if (dtchild.item.isInputDateTimeData)
                                    {
                                        // GetInputDataLen supplies the width when the item takes
                                        // date-time input data; that check comes before isAdjust,
                                        // so it wins when both flags are set.
                                        len = dtchild.GetInputDataLen();
                                    }
                                    else if (dtchild.item.isAdjust)
                                    {
                                        // adjustLength is used only when the item does not take
                                        // date-time input data.
                                        len = dtchild.item.adjustLength;
                                    }

                                    //値設定時点ではまだ、文字列変換されていないため入力文字列を設定する
                                    child.inputData = data;

                                    //切り詰め等がニ回処理されることを防止するため、切り詰める位置が文字列の左端となるように
                                    //SubStringを呼び出しておく
                                    data = et.SubString(data, len);
                                    // The length is measured with the same EncodeTransfer that did
                                    // the cut, so dataLen and len are in the same units.
                                    int dataLen = et.GetLength(data);
                                    // Only a value shorter than len is padded. Example: len 8,
                                    // dataLen 5 and FillLeft gives three fill characters in front
                                    // of the value.
                                    if (dataLen < len)
                                    {
                                        // addCnt is the shortfall, which is always positive here
                                        // because dataLen < len.
                                        int addCnt = len - dataLen;
                                        // The pad string is built one fill character per missing
                                        // position.
                                        string spaceStr = "";
                                        // fillChar is stored as a number and cast to a char, so
                                        // the pad uses whatever character that code maps to.
                                        char fillChar = (char)child.itemBase.comProperty.fillChar;
                                        for (int i = 0; i < addCnt; i++)
                                        {
                                            spaceStr += fillChar.ToString();
                                        }

                                        // Only FillLeft and FillRight pad; any other fill mode
                                        // leaves the value shorter than len.
                                        if (child.itemBase.comProperty.fillMode == CompositeFillMode.FillLeft)
                                            data = spaceStr + data;
                                        else if (child.itemBase.comProperty.fillMode == CompositeFillMode.FillRight)
                                            data = data + spaceStr;
                                    }
                                    // Ends the SourceData case; the padded or cut data then falls
                                    // through to be appended with the interval below.
                                    break;
                                }
                        }
                    }
                    else
                    {
                        //描画のズレを防ぐため文字数調整を行う
                        int len = et.GetLength(data);
                        // Non-date children are fitted to printLen: shorter values are padded with
                        // the fill character, and all others are cut. Example: printLen 6, data
                        // "12", fill '0', FillLeft gives "000012".
                        if (len < child.itemBase.printLen)
                        {
                            // addCnt is how many positions the value is short of printLen, counted
                            // in EncodeTransfer length units.
                            int addCnt = child.itemBase.printLen - len;
                            // The pad string starts empty and grows by one fill character per
                            // missing position.
                            string spaceStr = "";
                            // The same numeric-to-char fill rule as the date-time SourceData
                            // branch applies here.
                            char fillChar = (char)child.itemBase.comProperty.fillChar;
                            for (int i = 0; i < addCnt; i++)
                            {
                                spaceStr += fillChar.ToString();
                            }

                            // As with date-time children, fill modes other than FillLeft and
                            // FillRight leave a short value unpadded.
                            if (child.itemBase.comProperty.fillMode == CompositeFillMode.FillLeft)
                                data = spaceStr + data;
                            else if (child.itemBase.comProperty.fillMode == CompositeFillMode.FillRight)
                                data = data + spaceStr;
                        }
                        else
                        {
                            // This branch also runs when the length already equals printLen, so
                            // SubString is applied to every value that is not shorter.
                            data = et.SubString(data, child.itemBase.printLen);
                        }


                        //合成項目の中にある連番項目が空だったらデフォルト文字列をいれます
                        //連番項目の先頭0付加は存在している連番項を0付加させたく本処理を入れました
                        if (child is PresetNoItem)
                        {
                            // Padding has already run, so data can still be empty here only when
                            // printLen is 0 or the fill mode adds nothing. In those cases the
                            // item's defaultText is used instead.
                            if (data == "")
                            {
                                // defaultText is used as it is; it is not refitted to printLen.
                                data = child.defaultText;
                            }
                            // The cast cannot fail because this block is only entered when child
                            // is a PresetNoItem.
                            PresetNoItem pni = (PresetNoItem)child;
                            //先頭０付加
                            if (pni.item.isFullZero)
                            {
                                // Zero-fill counts data.Length in UTF-16 characters against
                                // pni.item.printLen, not the EncodeTransfer length used above.
                                // Example: printLen 4 and "7" gives "0007"; a value of 4 or more
                                // characters is left unchanged.
                                if (data.Length < pni.item.printLen)
                                {
                                    // n is fixed before the loop, so exactly printLen minus the
                                    // starting length zeros are prepended.
                                    for (int i = 0, n = pni.item.printLen - data.Length; i < n; i++)
                                    {
                                        // Each step adds one zero in front, so the digits stay
                                        // right-aligned.
                                        data = "0" + data;
                                    }
                                }
                            }
                        }

                        // Price children get the same empty-value fallback to defaultText, but no
                        // zero-fill.
                        if (child is PriceItem)
                        {
                            // As with the numbered child above, data can only be empty here after
                            // padding when printLen is 0 or the fill mode adds nothing.
                            if (data == "")
                            {
                                data = child.defaultText;
                            }
                        }
                    }

                    // The interval is appended after every visible child, including the last one,
                    // and is removed once after the loop. Hidden children add neither text nor an
                    // interval.
                    printData += data + item.itemBase.comInterval;
                }

                // The chain moves on from the current child whether or not it was hidden, so
                // hidden children do not break the walk.
                child = items[child.itemBase.comProperty.nextItemKey];
            }

            //最後のインターバルを削除
            if ((item.itemBase.comInterval.Length > 0) && (printData.Length > 0))
                printData = printData.Substring(0, printData.Length - item.itemBase.comInterval.Length);

            // Callers reading isCheckPrintWidth learn whether any child produced real data, not
            // whether the padded string is non-empty.
            item.isCheckPrintWidth = hasData;

            // The result has the trailing interval removed whenever both the interval and the
            // collected text are non-empty.
            return printData;
        }

        /// <summary>
        /// 対象の項目がnonplu合成項目に含まれているかどうか。
        /// </summary>
        /// <param name="child">対象の子項目</param>
        /// <returns>判定結果</returns>
        public bool IsNonpluChild(LayoutItemBase child)
        {
            // Looks through every layout item for a BarcodeItem that is marked isNonplu and takes
            // its data from a composite, then walks that barcode's child chain. It returns true as
            // soon as the given child is found in any such chain.
            foreach (LayoutItemBase item in this.items)
            {
                // Items that are not barcodes are skipped.
                if (!(item is BarcodeItem))
                {
                    // Goes on to the next layout item without touching its chain.
                    continue;
                }

                // The cast cannot fail here because the item was just checked to be a BarcodeItem.
                var nonpluItem = item as BarcodeItem;
                // Barcodes without the nonplu flag never make a child count as a nonplu child.
                if (!nonpluItem.item.barcode.isNonplu)
                {
                    // Skips this barcode and keeps scanning.
                    continue;
                }

                // Only a barcode whose data source is Composite has a child chain worth walking.
                if (!nonpluItem.IsDataSource(DataSource.Composite))
                {
                    // Skips this barcode and keeps scanning.
                    continue;
                }

                // Uses the same firstItemKey/nextItemKey chain, ended by a null lookup, that the
                // composite builder walks.
                var next = this.items[nonpluItem.item.comProperty.firstItemKey];
                while (next != null)
                {
                    // Items are matched by itemBase.id rather than by reference.
                    if (next.itemBase.id == child.itemBase.id)
                    {
                        // The first matching chain decides; the remaining barcodes are not
                        // checked.
                        return true;
                    }

                    // Moves to the next child in this barcode's chain.
                    next = this.items[next.itemBase.comProperty.nextItemKey];
                }
            }

            // False when no nonplu composite barcode lists this child.
            return false;
        }

        /// <summary>
        /// Resolves a table-linked item's value. Input-sourced items take a key from presetData, or
        /// the selected row of a temporary table. Other items look their row up through a key item
        /// on the same table, or read store information. getCodeTableKey asks for a code table's
        /// key column instead of its text column.
        /// </summary>
        private string GetTableData(LayoutItemBase item, Dictionary<String, String> presetData, TableManager tmg, EncodeTransfer et,bool getCodeTableKey)
        {
            // Stays empty when no table matches, no row matches, or nothing is selected.
            string data = "";
            // Input-sourced items: the value is typed in, and a code table turns the typed key
            // into text.
            if (item.IsDataSource(DataSource.Input))
            {
                string id = item.itemBase.id;
                // isExistInputData lets a missing presetData entry count as an empty key instead
                // of throwing on the dictionary read.
                bool isExistInputData = presetData.ContainsKey(id);
                // tableId links the item to one table in tmg.tables; only the first table with
                // that id is used.
                int tableId = item.itemBase.tableId;

                // Only the first table whose id matches is processed; the break after its handling
                // ends the scan.
                foreach (Table t in tmg.tables)
                {
                    if (t.header.id == tableId)
                    {
                        //入力データによるコード表関係の値設定
                        if (t.IsCodeTable() == true)
                        {
                            // A temporary table with this id takes the place of preset input.
                            // Since GetTmpTable only returns a table whose id equals t.header.id,
                            // which equals tableId, the preset path is taken exactly when no
                            // temporary table is registered.
                            Table ctl = GetTmpTable(t.header.id);
                            if (ctl == null || ctl.header.id != item.itemBase.tableId)
                            {
                                // key stays empty when presetData has no entry for this item.
                                string key = "";
                                //データが入力されていたら値を設定する
                                if (isExistInputData)
                                {
                                    // The value entered for this item's own id is used as the
                                    // code-table key.
                                    key = presetData[id];
                                }

                                if (getCodeTableKey)
                                {
                                    // When the key itself is wanted, it is returned as entered,
                                    // without checking it against the table.
                                    data = key;
                                }
                                else
                                {
                                    //キーが入力されていたら
                                    if (key != "")
                                    {
                                        // Each row's column 0 is parsed as an int key and compared
                                        // with the parsed input key; on a match, column 1 is the
                                        // text. The loop has no break, so the last matching row
                                        // wins. Rows or keys that are not integers never match.
                                        // Example: key "03" parses to 3 and matches a row whose
                                        // first column is "3".
                                        foreach (System.Data.DataRow row in t.table.Rows)
                                        {
                                            // inKey is the parsed typed key; the same key is
                                            // parsed again for each row.
                                            int inKey;
                                            // decKey is the row's parsed column-0 key.
                                            int decKey;
                                            if (int.TryParse(row[0].ToString(), out decKey))
                                            {
                                                if (int.TryParse(key, out inKey))
                                                {
                                                    if (inKey == decKey)
                                                    {
                                                        // A match does not stop the loop, so a later row
                                                        // with the same key replaces this text.
                                                        data = row[1].ToString();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A negative tempSelectedIndex means no row is selected, and data
                                // stays empty.
                                if (ctl.tempSelectedIndex >= 0)
                                {
                                    // The selected row is read directly, so tempSelectedIndex must
                                    // be within the temporary table's row count.
                                    System.Data.DataRow row = ctl.table.Rows[ctl.tempSelectedIndex];
                                    //キー入力以外は二列目を取る
                                    if (getCodeTableKey)
                                    {
                                        // Column 0 holds the code key and column 1 its text.
                                        data = row[0].ToString();
                                    }
                                    else
                                    {
                                        // Column 1 is the text shown when the key itself is not
                                        // wanted.
                                        data = row[1].ToString();
                                    }
                                }
                            }
                        }

                        //入力データによる汎用、店情報、消費税表関係の値設定
                        if (t.IsMultiTable() == true || t.IsStoreTable() == true || t.IsTaxTable() == true)
                        {
                            // For multi, store and tax tables with no temporary table, the raw
                            // preset value is returned as it is, with no row lookup.
                            Table ctl = GetTmpTable(t.header.id);
                            if (ctl == null || ctl.header.id != item.itemBase.tableId)
                            {
                                //データが入力されていたら値を設定する
                                if (isExistInputData)
                                {
                                    // The value is only set when presetData has an entry for this
                                    // item; otherwise it stays empty.
                                    data = presetData[id];
                                }
                            }
                            else
                            {
                                // A negative tempSelectedIndex leaves data empty.
                                if (ctl.tempSelectedIndex >= 0)
                                {
                                    System.Data.DataRow row = ctl.table.Rows[ctl.tempSelectedIndex];
                                    // tableFieldNo is 1-based, hence the -1. Example: tableFieldNo
                                    // 3 reads column index 2.
                                    data = row[item.itemBase.tableFieldNo - 1].ToString();
                                }
                            }

                        }
                        // Stops after the first table with the matching id.
                        break;
                    }
                }

                //拡張項目による拡張値取得
                if (item.itemBase.extendFlag == 2 && data == "")
                {
                    // Extension flag 2 acts as a fallback: it only runs when the table step left
                    // data empty.
                    data = this.GetItemDataEx(item, presetData, tmg, et, true, getCodeTableKey, null);
                }
            }
            else //表データによる値設定
            {
                // Table-sourced items: the row is found through a key item, an extension value, or
                // the temporary table's selected row.
                int tableId = item.itemBase.tableId;
                // Only the first table with a matching id is processed; the break at the end of
                // this block ends the scan.
                foreach (Table t in tmg.tables)
                {
                    // Multi, code and tax tables always go through the key lookup. Store tables do
                    // so only when isNotUserPrinterStoreInfo is set; otherwise the store-info
                    // branch below handles them.
                    if (t.header.id == tableId)
                    {
                        //コード表含む
                        if (t.IsMultiTable() == true || t.IsCodeTable() == true || (t.IsStoreTable() == true && item.itemBase.isNotUserPrinterStoreInfo == true) || t.IsTaxTable() == true)
                        {
                            // As in the input branch, a registered temporary table with this id
                            // takes priority over any key lookup.
                            Table ctl = GetTmpTable(t.header.id);
                            if (ctl == null || ctl.header.id != item.itemBase.tableId)
                            {
                                // id holds the key item's id while its preset value is read.
                                string id;
                                // With extendFlag 0, another table-sourced item on the same table
                                // supplies the key. It must sit on the table's key field and, when
                                // keyItemIdWhenUseMultiTable is set, be that exact item. Unlike
                                // GetTableDataEx, the item itself is not excluded from this
                                // search.
                                if (item.itemBase.extendFlag == 0)
                                {
                                    //キー項目であることを探す
                                    foreach (LayoutItemBase search in items)
                                    {
                                        //入力項目か
                                        if (search.IsDataSource(DataSource.Table))
                                        {
                                            //表ＩＤ、キー項目、キー項目（マルチ時向けキー項目）が一致するか
                                            if (search.itemBase.tableId == tableId && search.itemBase.tableFieldNo == t.header.keyFieldIndex)
                                            {
                                                //マルチ時向けキー項目が一致しない場合は無し（キー項目関連付けされていない項目）
                                                if (item.itemBase.keyItemIdWhenUseMultiTable == "")
                                                {

                                                }
                                                else
                                                {
                                                    // Any other item on the key field is skipped when a
                                                    // specific key item is named.
                                                    if (search.itemBase.id != item.itemBase.keyItemIdWhenUseMultiTable)
                                                    {
                                                        // Moves on to the next candidate key item.
                                                        continue;
                                                    }
                                                }

                                                //拡張による入力データか
                                                if (search.itemBase.extendFlag != 1)
                                                {
                                                    //データが入っていたらコード表から値を取る
                                                    id = search.itemBase.id;
                                                    // The key item's preset value is the key. If that
                                                    // value is empty and the key item has extendFlag 2,
                                                    // its extension value is used instead.
                                                    if (presetData.ContainsKey(id))
                                                    {
                                                        // An empty string here means the key item exists in
                                                        // presetData but has no value.
                                                        string key = presetData[id];

                                                        //値が設定されていない場合は、拡張によりデータを取得する
                                                        if (key == "")
                                                        {
                                                            if (search.itemBase.extendFlag == 2)
                                                            {
                                                                // The extension lookup fills in a key only when the
                                                                // preset entry was present but empty.
                                                                key = GetItemDataEx(search, presetData, tmg, et, true, getCodeTableKey, null);
                                                            }
                                                        }

                                                        // Both the key and the row's key column are parsed
                                                        // as int, and the first matching row wins. The outer
                                                        // loop over items keeps going, though, so a later
                                                        // qualifying key item can overwrite data. Example:
                                                        // keyFieldIndex 1, tableFieldNo 3, key "12" takes
                                                        // column 2 of the row whose column 0 parses to 12.
                                                        foreach (System.Data.DataRow row in t.table.Rows)
                                                        {
                                                            // inKey is the key parsed as an integer; a
                                                            // non-numeric key never matches any row.
                                                            int inKey;
                                                            // decKey is the parsed value of the row's key
                                                            // column.
                                                            int decKey;

                                                            //一致したら、表を指定して表データから値を取る
                                                            if (int.TryParse(key, out inKey))
                                                            {
                                                                // keyFieldIndex is 1-based, like tableFieldNo.
                                                                if (int.TryParse(row[t.header.keyFieldIndex - 1].ToString(), out decKey))
                                                                {
                                                                    if (inKey == decKey)
                                                                    {
                                                                        // The wanted column is taken from the matched row.
                                                                        data = row[item.itemBase.tableFieldNo - 1].ToString();
                                                                        // Only the row loop ends here; the search over other
                                                                        // candidate key items continues.
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    //データが入っていたら、表を指定して表データから値を取る
                                                    string key = GetItemDataEx(search, presetData, tmg, et, true, getCodeTableKey, null);

                                                    // A key item with extendFlag 1 always takes its key
                                                    // from GetItemDataEx, never from presetData.
                                                    foreach (System.Data.DataRow row in t.table.Rows)
                                                    {
                                                        // inKey is the extension key parsed as an integer.
                                                        int inKey;
                                                        // decKey is the parsed row key.
                                                        int decKey;

                                                        //一致したら、表を指定して表データから値を取る
                                                        if (int.TryParse(key, out inKey))
                                                        {
                                                            // keyFieldIndex is 1-based.
                                                            if (int.TryParse(row[t.header.keyFieldIndex - 1].ToString(), out decKey))
                                                            {
                                                                if (inKey == decKey)
                                                                {
                                                                    // The wanted column is taken from the matched row.
                                                                    data = row[item.itemBase.tableFieldNo - 1].ToString();
                                                                    // Only the row loop ends; later key items can still
                                                                    // overwrite data.
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                //拡張項目によるデータ取得
                                if (item.itemBase.extendFlag == 1)
                                {
                                    // When the item itself has extendFlag 1, its own extension
                                    // value is the key. The key-item search above was skipped
                                    // because it needs extendFlag 0.
                                    string key = GetItemDataEx(item, presetData, tmg, et, true, getCodeTableKey, null);

                                    // Rows are matched with the same int comparison on the key
                                    // column.
                                    foreach (System.Data.DataRow row in t.table.Rows)
                                    {
                                        // inKey is the item's own extension key parsed as an
                                        // integer.
                                        int inKey;
                                        // decKey is the parsed row key.
                                        int decKey;

                                        //一致したら、表を指定して表データから値を取る
                                        if (int.TryParse(key, out inKey))
                                        {
                                            // keyFieldIndex is 1-based.
                                            if (int.TryParse(row[t.header.keyFieldIndex - 1].ToString(), out decKey))
                                            {
                                                if (inKey == decKey)
                                                {
                                                    // tableFieldNo picks the column for non-code tables.
                                                    data = row[item.itemBase.tableFieldNo - 1].ToString();
                                                    // For code tables the text column 1 replaces
                                                    // whatever tableFieldNo selected.
                                                    if (t.IsCodeTable() == true)
                                                    {
                                                        data = row[1].ToString();
                                                    }

                                                    // The first matching row ends the lookup.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A negative tempSelectedIndex leaves data empty.
                                if (ctl.tempSelectedIndex >= 0)
                                {
                                    // The temporary table's selected row supplies the value.
                                    System.Data.DataRow row = ctl.table.Rows[ctl.tempSelectedIndex];
                                    // The column is chosen by the 1-based tableFieldNo.
                                    data = row[item.itemBase.tableFieldNo - 1].ToString();
                                }
                            }
                        }
                        else if (t.IsStoreTable() == true && item.itemBase.isNotUserPrinterStoreInfo == false)
                        {
                            //店情報の初期値読み込み処理

                            //店情報替え合わせ時に、SetTableFormの画面でマスタから編集して印刷プレビューを起動するいれこ動作のとき、
                            //storeInfoSelectIndexはマスタ編集の状態が反映されない
                            //編集中データはtmpStoreInfoTableが持っているため、レイアウトの店情報テーブルの初期値かマスタかで処理を分ける。

                            if (t.storeInfoSelectIndex < 0) //初期レイアウトデータを取得するパターン
                            {
                                // With no store selected, the first row whose key-field column is
                                // non-empty supplies the value.
                                foreach (System.Data.DataRow row in t.table.Rows)
                                {
                                    //印刷可能フラグ
                                    string visible = row[t.header.keyFieldIndex - 1].ToString();
                                    //印刷可能 = 1のときだけ取る
                                    if (visible != "")
                                    {
                                        // tableFieldNo picks the column from that first qualifying
                                        // row.
                                        data = row[item.itemBase.tableFieldNo - 1].ToString();
                                        // Later rows are not looked at.
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                //店情報初期値もマスタによるレイアウト情報もない場合は、マスタから議事取得する。
                                if (tmpStoreInfoTable == null && t.storeInfoSelectIndex >= 0 && t.storeInfoSelectIndex < t.table.Rows.Count)
                                {
                                    //マスタ登録データ取得
                                    data = t.table.Rows[t.storeInfoSelectIndex][item.itemBase.tableFieldNo - 1].ToString();
                                }
                                else
                                {
                                    //編集中データから取得する
                                    if (tmpStoreInfoTable != null && t.storeInfoSelectIndex >= 0 && t.storeInfoSelectIndex < tmpStoreInfoTable.table.Rows.Count)
                                    {
                                        // Store data being edited is read from tmpStoreInfoTable.
                                        // The column normally comes from tableFieldNo, but
                                        // SetTableForm.ModifiedItems can replace it with a 1-based
                                        // field number recorded for this layout position, cid and
                                        // item id.
                                        int fieldindex = item.itemBase.tableFieldNo - 1;
                                        // The remapping is only tried when SetTableForm has
                                        // recorded modified items.
                                        if (neoXPartner.SetTableForm.ModifiedItems.Count > 0)
                                        {
                                            // pIndex is this layout's position in the owning
                                            // layout list, found by matching header ids.
                                            // ModifiedItems is indexed by that position.
                                            LayoutList pList = owner.owner.owner.GetLayoutList();
                                            // pIndex stays -1 when this layout's id is not in the
                                            // list, and then no remapping is done.
                                            int pIndex = -1;
                                            for (int i = 0; i < pList.layouts.Count; i++)
                                            {
                                                // The layout is matched by header id, not by
                                                // reference.
                                                if (pList.layouts[i].header.id == this.owner.header.id)
                                                {
                                                    // The first matching position is used.
                                                    pIndex = i;
                                                    // The search stops at the first match.
                                                    break;
                                                }
                                            }
                                            // With no matching layout, fieldindex keeps the
                                            // tableFieldNo-based column.
                                            if (pIndex >= 0)
                                            {
                                                // Entries for this position are keyed by cid, then
                                                // by item id.
                                                if (neoXPartner.SetTableForm.ModifiedItems[pIndex].ContainsKey(this.cid))
                                                {
                                                    // Only items with a recorded field number get a
                                                    // different column.
                                                    if (neoXPartner.SetTableForm.ModifiedItems[pIndex][this.cid].ContainsKey(item.itemBase.id))
                                                    {
                                                        // The stored number is 1-based, like tableFieldNo,
                                                        // hence the -1.
                                                        fieldindex = neoXPartner.SetTableForm.ModifiedItems[pIndex][this.cid][item.itemBase.id] - 1;
                                                    }
                                                }
                                            }
                                        }

                                        // The row is the selected store, already checked to be
                                        // within tmpStoreInfoTable's rows.
                                        data = tmpStoreInfoTable.table.Rows[t.storeInfoSelectIndex][fieldindex].ToString();
                                    }
                                }
                            }
                        }
                        // Only the first table with the matching id is handled.
                        break;
                    }
                }
            }

            // Empty when no path above produced a value.
            return data;
        }

        /// <summary>
        /// Same lookup as the table-sourced branch of GetTableData, but for an item's extension: it
        /// uses extendTableId and extendTableField. Key items with extendFlag 0 read presetData
        /// with no fallback to extension 2; key items with extendFlag 1 use their extension value;
        /// the item itself is never its own key.
        /// </summary>
        private string GetTableDataEx(LayoutItemBase item, Dictionary<String, String> presetData, TableManager tmg, EncodeTransfer et, bool getCodeTableKey)
        {
            // Stays empty when no table, key or row matches.
            string data = "";

            // The extension table is chosen by extendTableId, not tableId.
            int tableId = item.itemBase.extendTableId;
            // Only the first table with a matching id is processed.
            foreach (Table t in tmg.tables)
            {
                if (t.header.id == tableId)
                {
                    // Non-store tables, or store tables with isNotUserPrinterStoreInfo set, use
                    // key lookup; other store tables use the store-info branch.
                    if (t.IsStoreTable() == false || item.itemBase.isNotUserPrinterStoreInfo == true)
                    {
                        // A registered temporary table with this id takes priority over the key
                        // lookup.
                        Table ctl = GetTmpTable(t.header.id);
                        // GetTmpTable only returns tables whose id equals t.header.id, which is
                        // extendTableId here, so this is true exactly when no temporary table is
                        // registered.
                        if (ctl == null || ctl.header.id != item.itemBase.extendTableId)
                        {
                            // id holds the key item's id while its preset value is read.
                            string id;
                            foreach (LayoutItemBase search in items)
                            {
                                //入力項目を探す
                                if (search.IsDataSource(DataSource.Table))
                                    {
                                    //自身は除外。
                                    if (search.itemBase.id == item.itemBase.id)
                                    {
                                        // The item never serves as its own key.
                                        continue;
                                    }

                                    //表ＩＤ、キー項目、キー項目（マルチ時向けキー項目）が一致するか
                                    if (search.itemBase.tableId == tableId && search.itemBase.tableFieldNo == t.header.keyFieldIndex)
                                    {
                                        //マルチ時向けキー項目が一致しない場合は無し（キー項目関連付けされていない項目）
                                        if (item.itemBase.keyItemIdWhenUseMultiTable == "")
                                        {

                                        }
                                        else
                                        {
                                            // When a specific key item is named, other items on
                                            // the key field are skipped.
                                            if (search.itemBase.id != item.itemBase.keyItemIdWhenUseMultiTable)
                                            {
                                                // Moves on to the next candidate.
                                                continue;
                                            }
                                        }

                                        //標準
                                        if (search.itemBase.extendFlag == 0)
                                        {
                                            //データが入っていたらコード表から値を取る
                                            id = search.itemBase.id;
                                            // An empty or non-numeric preset key finds no row,
                                            // because there is no extension fallback in this
                                            // branch.
                                            if (presetData.ContainsKey(id))
                                            {
                                                // The key item's preset value, if present, is the
                                                // key.
                                                string key = presetData[id];
                                                // The row's key column is compared with the parsed
                                                // key.
                                                foreach (System.Data.DataRow row in t.table.Rows)
                                                {
                                                    // inKey is the preset key parsed as an integer.
                                                    int inKey;
                                                    // decKey is the parsed row key.
                                                    int decKey;

                                                    //一致したら、表を指定して表データから値を取る
                                                    if (int.TryParse(key, out inKey))
                                                    {
                                                        // keyFieldIndex is 1-based.
                                                        if (int.TryParse(row[t.header.keyFieldIndex - 1].ToString(), out decKey))
                                                        {
                                                            if (inKey == decKey)
                                                            {
                                                                // extendTableField is 1-based, so the -1 gives the
                                                                // column index.
                                                                data = row[item.itemBase.extendTableField - 1].ToString();
                                                                // The first matching row wins; other key items in
                                                                // the outer loop can still overwrite data.
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        //拡張
                                        if (search.itemBase.extendFlag == 1)
                                        {
                                            // Key items with extendFlag 1 take their key from
                                            // GetItemDataEx.
                                            string key = GetItemDataEx(search, presetData, tmg, et, true, getCodeTableKey, null);

                                            // Rows are matched with the same integer comparison on
                                            // the key column.
                                            foreach (System.Data.DataRow row in t.table.Rows)
                                            {
                                                // inKey is the extension key parsed as an integer.
                                                int inKey;
                                                // decKey is the parsed row key.
                                                int decKey;

                                                //一致したら、表を指定して表データから値を取る
                                                if (int.TryParse(key, out inKey))
                                                {
                                                    // keyFieldIndex is 1-based.
                                                    if (int.TryParse(row[t.header.keyFieldIndex - 1].ToString(), out decKey))
                                                    {
                                                        if (inKey == decKey)
                                                        {
                                                            // extendTableField picks the column from the matched
                                                            // row.
                                                            data = row[item.itemBase.extendTableField - 1].ToString();
                                                            // Ends only the row loop.
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A negative tempSelectedIndex leaves data empty.
                            if (ctl.tempSelectedIndex >= 0)
                            {
                                // The selected row of the temporary table is read directly.
                                System.Data.DataRow row = ctl.table.Rows[ctl.tempSelectedIndex];
                                // The column is chosen by the 1-based extendTableField.
                                data = row[item.itemBase.extendTableField - 1].ToString();
                            }
                        }
                    }
                    else if (t.IsStoreTable() == true && item.itemBase.isNotUserPrinterStoreInfo == false)
                    {
                        //店情報の初期値読み込み処理

                        //店情報替え合わせ時に、SetTableFormの画面でマスタから編集して印刷プレビューを起動するいれこ動作のとき、
                        //storeInfoSelectIndexはマスタ編集の状態が反映されない
                        //編集中データはtmpStoreInfoTableが持っているため、レイアウトの店情報テーブルの初期値かマスタかで処理を分ける。

                        if (t.storeInfoSelectIndex < 0) //初期レイアウトデータを取得するパターン
                        {
                            // With no store selected, the first row with a non-empty key-field
                            // column supplies the value.
                            foreach (System.Data.DataRow row in t.table.Rows)
                            {
                                //印刷可能フラグ
                                string visible = row[t.header.keyFieldIndex - 1].ToString();
                                //印刷可能 = 1のときだけ取る
                                if (visible != "")
                                {
                                    // extendTableField picks the column from that first qualifying
                                    // row.
                                    data = row[item.itemBase.extendTableField - 1].ToString();
                                    // Later rows are not examined.
                                    break;
                                }
                            }
                        }
                        else
                        {
                            //店情報初期値もマスタによるレイアウト情報もない場合は、マスタから議事取得する。
                            if (tmpStoreInfoTable == null && t.storeInfoSelectIndex >= 0 && t.storeInfoSelectIndex < t.table.Rows.Count)
                            {
                                //マスタ登録データ取得
                                data = t.table.Rows[t.storeInfoSelectIndex][item.itemBase.extendTableField - 1].ToString();
                            }
                            else
                            {
                                //編集中データから取得する
                                if (tmpStoreInfoTable != null && t.storeInfoSelectIndex >= 0 && t.storeInfoSelectIndex < tmpStoreInfoTable.table.Rows.Count)
                                {
                                    // As in GetTableData, a field number recorded in ModifiedItems
                                    // for this layout position, cid and item id replaces
                                    // extendTableField.
                                    int fieldindex = item.itemBase.extendTableField - 1;
                                    // The remapping is only tried when modified items exist.
                                    if (neoXPartner.SetTableForm.ModifiedItems.Count > 0)
                                    {
                                        // The layout's list position is looked up by header id.
                                        LayoutList pList = owner.owner.owner.GetLayoutList();
                                        // pIndex stays -1 when the layout is not found, and then
                                        // no remapping is done.
                                        int pIndex = -1;
                                        for (int i = 0; i < pList.layouts.Count; i++)
                                        {
                                            // Layouts are matched by header id.
                                            if (pList.layouts[i].header.id == this.owner.header.id)
                                            {
                                                // The first matching position is used.
                                                pIndex = i;
                                                // The search stops at the first match.
                                                break;
                                            }
                                        }
                                        // Without a matching layout, fieldindex keeps the
                                        // extendTableField column.
                                        if (pIndex >= 0)
                                        {
                                            // Entries are keyed first by cid.
                                            if (neoXPartner.SetTableForm.ModifiedItems[pIndex].ContainsKey(this.cid))
                                            {
                                                // Then by item id.
                                                if (neoXPartner.SetTableForm.ModifiedItems[pIndex][this.cid].ContainsKey(item.itemBase.id))
                                                {
                                                    // The recorded number is 1-based.
                                                    fieldindex = neoXPartner.SetTableForm.ModifiedItems[pIndex][this.cid][item.itemBase.id] - 1;
                                                }
                                            }
                                        }
                                    }

                                    // The row index was already checked against
                                    // tmpStoreInfoTable's row count.
                                    data = tmpStoreInfoTable.table.Rows[t.storeInfoSelectIndex][fieldindex].ToString();
                                }
                            }
                        }
                    }
                    // Only the first table with the matching id is handled.
                    break;
                }
            }

            // Empty when nothing matched.
            return data;
        }

        /// <summary>
        /// tmpTables is static, so temporary tables are shared across every ChildLayout instance
        /// until ClearTmpTable runs. The lookup is a linear scan that returns the first entry with
        /// the given id, or null.
        /// </summary>
        public static Table GetTmpTable(int id)
        {
            // The list is scanned in insertion order.
            foreach (Table tb in tmpTables)
            {
                if (tb.header.id == id)
                {
                    // The first table with this id is returned.
                    return tb;
                }
            }
            // Null tells the callers to fall back to preset or key-based lookup.
            return null;
        }

        /// <summary>
        /// Replaces any temporary table with the same id: it removes at most one earlier entry,
        /// then appends. As long as entries are only added here, each id appears at most once.
        /// </summary>
        public static void AddTmpTable(Table t)
        {
            //同一の表を一時的に変更していたら削除
            for (int i = tmpTables.Count - 1; i >= 0; i--)
            {
                // Matching is by header id only.
                if (tmpTables[i].header.id == t.header.id)
                {
                    // Only the first match found from the end is removed.
                    tmpTables.RemoveAt(i);
                    // Stops after one removal.
                    break;
                }
            }

            // The new table goes at the end of the list.
            tmpTables.Add(t);
        }

        /// <summary>
        /// Drops all temporary tables for every layout at once.
        /// </summary>
        public static void ClearTmpTable()
        {
            // After this, every GetTmpTable call returns null until tables are added again.
            tmpTables.Clear();
        }
        /// <summary>
        /// 消費税率の取得（データを元に処理を要判定）
        /// </summary>
        /// <param name="data"></param>
        /// <param name="tmg"></param>
        /// <returns></returns>
        public float GetTaxRate(Dictionary<string, string> data, TableManager tmg)
        {
            // Returns the rate as a fraction, e.g. a parsed 10 becomes 0.1. Percentage text that
            // cannot be parsed falls back to 8, giving 0.08.
            float rate = 0;
            // rateVal holds the percentage before it is divided by 100.
            float rateVal = 0f;
            // Only the first tax special item in the items list is considered.
            SpecialItem item = GetTaxRateItem();

            // Without a tax item, the layout header's tax setting is used instead.
            if (item != null)
            {
                //固定データ
                if (item.IsDataSource(DataSource.Fix))
                {
                    // A fixed tax item reads its value from fixDatas, defaulting to "1" when no
                    // entry exists. "1" selects taxRate1 and any other value selects taxRate2.
                    string val = "1";
                    // taxrate holds the percentage as text before it is parsed.
                    string taxrate = "";

                    // A missing fixDataNo leaves val at "1", so taxRate1 is used.
                    if (fixDatas.ContainsKey(item.item.fixDataNo))
                    {
                        // The fixed value chooses between the two common rates.
                        val = fixDatas[item.item.fixDataNo];
                    }

                    if (val == "1")
                    {
                        // The common rates are fractions; multiplying by 100 turns them into
                        // percentage text that is parsed back just below.
                        taxrate = (this.owner.owner.owner.commData.taxRate1 * 100.0).ToString();
                    }
                    else
                    {
                        // Any value other than "1" selects taxRate2.
                        taxrate = (this.owner.owner.owner.commData.taxRate2 * 100.0).ToString();
                    }

                    // Parsing and formatting both use the current culture, so the round trip
                    // matches.
                    if (!float.TryParse(taxrate, out rateVal))
                    {
                        // A failed parse falls back to 8 percent.
                        rateVal = 8; //初期値
                    }

                    // Returns the fraction, e.g. 8 becomes 0.08.
                    return rate = (rateVal / 100f);
                }
                //消費税項目
                else if (item.IsDataSource(DataSource.Input))
                {
                    // For an input tax item, the rate comes from the first presetData entry whose
                    // key is a tax special item; the dictionary's enumeration order decides which
                    // entry that is.
                    foreach (KeyValuePair<string, string> kv in data)
                    {
                        //Excelレイアウトで合成項目の消費税の税区分を対応
                        if (items[kv.Key] != null
                            && items[kv.Key] is SpecialItem
                            && (items[kv.Key] as SpecialItem).item.specialType == SpecialItemTypeEnum.Tax)
                        {
                            // The cast cannot fail because the condition above checked the type.
                            SpecialItem taxItem = items[kv.Key] as SpecialItem;
                            // taxval stays empty, and so ends at the 8% fallback, when the key is
                            // not numeric or the table is missing.
                            string taxval = "";
                            // A table-sourced tax item's value is a key compared as text with the
                            // table header. header.tax selects taxRate2, header.taxS selects
                            // taxRate1 and is checked second, so it wins if both match, and
                            // anything else selects taxRate.
                            if (taxItem.IsDataSource(DataSource.Table)) //テーブルなら
                            {
                                // The entered key is kept as text for the header comparison below.
                                string key = kv.Value;

                                // inKey is only used to confirm that the key is numeric.
                                float inKey;
                                //キーを取得
                                if (float.TryParse(key, out inKey))
                                {
                                    //キーを元に表を参照して消費税率を取得
                                    Table t = tmg.GetTable(taxItem.item.tableId);
                                    // A missing table leaves taxval empty.
                                    if (t != null)
                                    {
                                        // flg records whether the key matched either special
                                        // header value.
                                        bool flg = false;
                                        if (key == t.header.tax.ToString())
                                        {
                                            // A key equal to header.tax selects taxRate2.
                                            taxval = (this.owner.owner.owner.commData.taxRate2 * 100.0).ToString();
                                            flg = true;
                                        }
                                        if (key == t.header.taxS.ToString())
                                        {
                                            // A key equal to header.taxS selects taxRate1,
                                            // overriding an earlier match.
                                            taxval = (this.owner.owner.owner.commData.taxRate1 * 100.0).ToString();
                                            flg = true;
                                        }
                                        if (!flg)
                                        {
                                            // Any other numeric key uses the general common rate.
                                            taxval = (this.owner.owner.owner.commData.taxRate * 100.0).ToString();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Otherwise the entered value is itself the percentage, e.g. "10"
                                // gives 0.1.
                                taxval = kv.Value;
                            }
                            // Unparsable text falls back to 8 percent.
                            if (!float.TryParse(taxval, out rateVal))
                            {
                                rateVal = 8; //初期値
                            }

                            // Returns on the first tax entry found; entries after it are ignored.
                            return rate = (rateVal / 100f);
                        }
                    }
                }
            }
            else
            {
                //データ上の一致する箇所があり存在する場合は、運用ヘッダの一致部を返す
                if (this.header.tax > 0)
                {
                    // Header tax 1 selects taxRate1 and 2 selects taxRate2. Any other positive
                    // value leaves taxval empty, so the rate becomes the 8% fallback.
                    string taxval = "";
                    if(this.header.tax == 1)
                    {
                        // The rate is scaled to percentage text, like the fixed-item path.
                        taxval = (this.owner.owner.owner.commData.taxRate1 * 100.0).ToString();
                    }
                    else if (this.header.tax == 2)
                    {
                        // Header tax 2 selects the second common rate.
                        taxval = (this.owner.owner.owner.commData.taxRate2 * 100.0).ToString();
                    }

                    // Empty or unparsable text gives the 8% fallback.
                    if (!float.TryParse(taxval, out rateVal))
                    {
                        // 8 percent, i.e. 0.08.
                        rateVal = 8; //初期値
                    }

                    // Returns the fraction.
                    return rate = (rateVal / 100f);
                }
            }
            //それ以外の場合は、コモンの値
            rate = (float)this.owner.owner.owner.commData.taxRate;
            // No scaling is applied on this path.
            return rate;
        }

        /// <summary>
        /// 項目コレクションから消費税項目を取得
        /// </summary>
        /// <returns></returns>
        public SpecialItem GetTaxRateItem()
        {
            // Returns the first tax special item in items order, or null; GetTaxRate depends on
            // this order.
            foreach (LayoutItemBase item in items)
            {
                // Only special items can be tax items.
                if (item is SpecialItem)
                {
                    // The special type must be Tax.
                    if ((item as SpecialItem).item.specialType == SpecialItemTypeEnum.Tax) //消費税
                    {
                        // The first match is returned.
                        return (item as SpecialItem);
                    }
                }
            }
            // Null sends GetTaxRate to the header-based rate.
            return null;
        }

        /// <summary>
        /// 計算項目の表示データを取得する
        /// </summary>
        /// <param name="item">計算項目</param>
        /// <param name="presetData">計算データを求めるのに必要な入力データ</param>
        /// <param name="tmg">表管理オブジェクト</param>
        /// <param name="et">エンコード変換オブジェクト</param>
        /// <returns></returns>
        private string GetItemFormulaData(LayoutItemBase item, Dictionary<String, String> presetData, TableManager tmg, EncodeTransfer et)
        {
            // An item whose formulaNo is not registered prints as an empty string.
            if (!this.formulas.ContainsKey(item.itemBase.formulaNo))
                return "";

            // f is the formula text stored under this item's formulaNo.
            string f = this.formulas[item.itemBase.formulaNo];
            // isdummy receives the overload's out value, which is not used here.
            bool isdummy;
            // The work is passed to the overload that takes the formula text, together with the
            // item's isFormulaInput flag.
            return GetItemFormulaData(f, presetData, tmg, et, item.isFormulaInput, out isdummy);
        }
        #endregion
    }
}
