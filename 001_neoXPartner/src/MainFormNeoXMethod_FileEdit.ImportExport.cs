/*
 * Handles the File menu's import and export commands for the current partner data: CSV import into
 * the current layout's preset, either through a wizard or straight from a file, printer menu
 * import from an .mn10 file, table and CSV export, reopening the program on another file, document
 * protection, and a data-compatibility message. It also holds private helpers that merge a table's
 * mark and image pictures into the partner image list. The import commands read the current
 * PartnerData from DataCenter and the main form's controls, change the preset, image or menu
 * managers, and then refresh the grid, ribbon and status bar. After a CSV import the undo snapshot
 * runs on a background task while the UI refreshes, and that task is waited on before the method
 * returns.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class MainFormNeoXMethod
    {
        public partial class FileEdit
        {
            /// <summary>
            /// Shows the CSV wizard with the partner's table and layout managers. On OK, the
            /// wizard's result table becomes the preset data of the layout that is current after
            /// the dialog. The data is replaced only if it differs from the existing preset in size
            /// or in any cell; otherwise nothing happens besides a possible layout switch.
            /// </summary>
            public void ImportCSVWizzard()
            {
                var et = DataCenter.GetET();
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pctrl = mfrm.GetPresetControl();
                LayoutControl lctrl = mfrm.GetLayoutControl();
                // Captured before the dialog so that a layout change made inside the wizard can be
                // detected afterwards by comparing ids.
                Layout curLayout = pdata.layoutManager.GetCurrentLayout();
                // Starts as an empty table so the background disposal at the end always has a
                // table to dispose, whether or not the preset data gets replaced.
                DataTable tmp = new DataTable();
                CSVWizzardForm frm = new CSVWizzardForm();
                frm.Tmg = pdata.tableManager;
                frm.LytMng = pdata.layoutManager;
                if (frm.ShowDialog(mfrm) == DialogResult.OK)
                {
                    // Read again after the dialog, because the id check below treats the wizard as
                    // able to change the current layout.
                    Layout layout = pdata.layoutManager.GetCurrentLayout();
                    Preset preset = pdata.GetPreset(layout.header.id);
                    DataTable dt = frm.rstTable;
                    if (layout.header.id != curLayout.header.id)
                    {
                        // The layout control is switched and the shift is recorded in undo before
                        // the preset data is swapped, so the later preset snapshot follows the
                        // layout change.
                        lctrl.SelectLayout(layout.header.id, -1);
                        undo.ShiftLayout();
                    }
                    bool IsDataChange = false;
                    // A difference in row or column count marks a change without scanning cells;
                    // for example, 10 rows against 12 rows is a change at once. Two tables of
                    // equal size, including two empty ones, are compared cell by cell below.
                    if (preset.data.Rows.Count != dt.Rows.Count || preset.data.Columns.Count != dt.Columns.Count)
                    {
                        IsDataChange = true;
                    }
                    else
                    {
                        for (int i = 0; i < preset.data.Rows.Count; i++)
                        {
                            for (int j = 0; j < preset.data.Columns.Count; j++)
                            {
                                // Cells are compared by their string form, so an integer 1 and a
                                // string "1" count as equal.
                                if (preset.data.Rows[i][j].ToString() != dt.Rows[i][j].ToString())
                                {
                                    IsDataChange = true;
                                    break;
                                }
                            }
                            // The inner break only leaves the column loop; this check stops the
                            // row loop at the first differing cell.
                            if (IsDataChange)
                                break;
                        }
                    }
                    if (IsDataChange)
                    {
                        // The old table is kept in tmp so the background task at the end disposes
                        // it after the preset points at the wizard's table.
                        tmp = preset.data;
                        preset.data = dt;
                        // Each row of the new data needs a row extension keyed by its row flag.
                        // Existing entries are kept and only missing ones are created from the
                        // layout, so extensions for rows that were already present survive the
                        // swap.
                        for (int j = 0; j < preset.data.Rows.Count; j++)
                        {
                            var flag = preset.GetRowFlagFromRowIndex(j);
                            if (!(preset.rowExtsDic.ContainsKey(flag)))
                            {
                                PresetRowExt rowExt = new PresetRowExt();
                                layout.MakeAPresetRowExt(rowExt);
                                preset.rowExtsDic[flag] = rowExt;
                            }
                        }
                        // Post-processing on the child layout and preset runs before the undo
                        // snapshot and the grid reload, so both of them see the cleaned data.
                        ChildLayout clayout = layout.GetCurrentChildLayout();
                        clayout.ResetMarkDataZero();
                        clayout.RemoveBarcodeDataBlank();
                        preset.SetPresetNoList();
                        preset.CheckAllData();
                        // The undo snapshot of the current preset is taken on a worker thread
                        // while the grid, view, ribbon and status bar are rebuilt on the UI
                        // thread.
                        var t = Task.Run(() =>
                        {
                            undo.ModifyCurrentPreset();
                        });
                        pctrl.SetPresetToGrid();
                        pctrl.InitAllCell(false, false);
                        mfrm.PresetRefreshCurrentLayoutView();
                        mfrm.ResetRibbonToolBarButton();
                        mfrm.GetRibbon().ResetTitle();
                        mfrm.GetMainStatusBar().SetAllStatus();
                        // Blocks until the snapshot is done, so the command does not return while
                        // the undo record is still being written.
                        t.Wait();
                    }
                }
                // The form is disposed on the UI thread; the table disposal and a forced double
                // collection run off it. The second Collect reclaims objects freed by finalizers.
                frm.Dispose();
                Task.Run(() =>
                {
                    tmp.Dispose();
                    frm = null;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                });
            }

            /// <summary>
            /// ファイル-インポート-CSV
            /// </summary>
            public void ImportCSV()
            {
                // Imports a CSV file into the current layout's preset, either overwriting from the
                // first row or appending after the last filled row. Returns without showing any
                // dialog when there is no current layout or no preset for it.
                var et = DataCenter.GetET();
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pdata.layoutManager.GetCurrentLayout();
                if (layout == null)
                    return;
                ChildLayout cl = layout.GetCurrentChildLayout();
                Preset preset = pdata.GetPreset(layout.header.id);
                if (preset == null)
                    return;
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pctrl = mfrm.GetPresetControl();
                LayoutControl lctrl = mfrm.GetLayoutControl();

                // dt keeps the original table for the filled-row scan and is disposed in the
                // background after a successful import. Every write goes into the copy that now
                // backs the preset.
                DataTable dt = preset.data;
                preset.data = dt.Copy();

                int dataCount = 0;
                int rowNo = 0;
                // Finds the row just past the last row that has at least one non-empty cell,
                // checking each row until its first non-empty cell. This value decides whether
                // the overwrite or append dialog is shown, and it is the append start row.
                foreach (DataRow dr in dt.Rows)
                {
                    rowNo++;
                    foreach (DataColumn dc in dt.Columns)
                    {
                        if (dr[dc] != null && dr[dc].ToString() != "")
                        {
                            dataCount = rowNo;
                            break;
                        }
                    }
                }
                // Yes means writing from row 0. When the preset already has filled rows, the
                // recover dialog decides: Cancel leaves the command, No appends at dataCount, and
                // any other result writes from row 0.
                DialogResult result = DialogResult.Yes;
                if (dataCount > 0)
                {
                    // The dialog is disposed right after it returns its result, before the file
                    // dialog opens.
                    using (CSVImportReCoverDataForm f = new CSVImportReCoverDataForm()) result = f.ShowDialog(mfrm);
                    if (result == DialogResult.Cancel)
                    {
                        return;
                    }
                }

                //CSVファイルを開く
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Multiselect = false;
                ofd.Filter = "CSV File(*.csv)|*.csv";
                if (ofd.ShowDialog(mfrm) == DialogResult.OK)
                {
                    mfrm.Cursor = Cursors.WaitCursor;
                    try
                    {
                        // If the chosen file no longer exists, nothing is imported and only the
                        // cursor is reset.
                        System.IO.FileInfo fi = new System.IO.FileInfo(ofd.FileName);
                        if (fi.Exists)
                        {
                            // PrintMessageLine returns a time stamp; each stage subtracts it from
                            // DateTime.Now to trace its elapsed seconds.
                            var timeAllImportCSV = PartnerTrace.PrintMessageLine(" import csv start...", TraceType.NormalCommand, true);
                            string csvString = "";
                            var timeOpenFile = PartnerTrace.PrintMessageLine(" --- open file start...", TraceType.NormalCommand, true);
                            using (System.IO.FileStream fs = new System.IO.FileStream(fi.FullName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                            {
                                // The whole file is read into one byte array and decoded with the
                                // EncodeTransfer from DataCenter, so et decides how the text is
                                // decoded.
                                byte[] bytes = new byte[fs.Length];
                                fs.Read(bytes, 0, bytes.Length);
                                csvString = et.GetString(bytes);
                            }

                            PartnerTrace.PrintMessageLine(" --- open file end: " + (DateTime.Now - timeOpenFile).TotalSeconds.ToString("0.###"), TraceType.NormalCommand, true);

                            var timeSplitCSV = PartnerTrace.PrintMessageLine(" --- split csv start...", TraceType.NormalCommand, true);
                            //入力順
                            List<LayoutInputStruct> inputOrder = cl.GetInputOrder();
                            //csv->dataTableに変換します
                            string[][] dataRowList = CSVUtil.SplitCSV(csvString, 1000);

                            PartnerTrace.PrintMessageLine(" --- split csv end: " + (DateTime.Now - timeSplitCSV).TotalSeconds.ToString("0.###"), TraceType.NormalCommand, true);

                            //csvのキャプション->画像NOに変換します
                            Dictionary<string, string> imgCapToIdDic = pdata.imageManager.GetImageCaption_No();

                            // The grid's scroll position is saved here and restored after the grid
                            // is rebuilt, so the view stays where it was.
                            int oldUpperRowIndex, oldLeftColumnIndex;
                            pctrl.presetPartnerGrid.GetScrollPosition(out oldLeftColumnIndex, out oldUpperRowIndex);

                            int copyRowCursor = 0;
                            if (result == DialogResult.No)
                            {
                                // In append mode writing starts at dataCount, the row after the
                                // last filled row.
                                copyRowCursor = dataCount;
                            }

                            var timeSetDataTable = PartnerTrace.PrintMessageLine(" --- set dataTable start...", TraceType.NormalCommand, true);

                            // kvb maps each input-order id to its child layout item, so the cell
                            // loop can look up an item's type and its keep-input setting by id.
                            // CSV column j, counting from 1, goes to the data column named by
                            // inputOrder[j - 1].id.
                            Dictionary<string, LayoutItemBase> kvb = new Dictionary<string, LayoutItemBase>();
                            foreach (var key in inputOrder)
                            {
                                kvb[key.id] = cl.items[key.id];
                            }

                            for (int i = 0; i < dataRowList.Length; i++)
                            {
                                // When the cursor reaches the end of the preset, 20 rows are added
                                // at once. For example, with 25 rows and 30 CSV lines, the table
                                // grows to 45 rows when the 26th line is written. The table handed
                                // back through temp is disposed on a worker thread.
                                if (!(copyRowCursor < preset.data.Rows.Count))
                                {
                                    DataTable temp;
                                    preset.AddRows(20, out temp, false);
                                    Task.Run(() =>
                                    {
                                        temp.Dispose();
                                    });
                                }
                                for (int j = 0; j < dataRowList[i].Length; j++)
                                {
                                    string cell = dataRowList[i][j];
                                    // CSV cells beyond the preset's column count are dropped for
                                    // the rest of that line.
                                    if (!(j < preset.data.Columns.Count))
                                    {
                                        break;
                                    }
                                    // The three replacements turn every line break form into CRLF
                                    // without doubling existing ones: "a\r\nb\nc\rd" becomes
                                    // "a\nb\nc\rd", then "a\rb\rc\rd", then "a\r\nb\r\nc\r\nd".
                                    cell = cell.Replace("\r\n", "\n");   //\r\n->\n
                                    cell = cell.Replace("\n", "\r");     //\n  ->\r
                                    cell = cell.Replace("\r", "\r\n");   //\r  ->\r\n
                                    // The first CSV column is written by index into data column 1;
                                    // data column 0 is never filled from the CSV.
                                    if (j == 0)
                                    {
                                        preset.data.Rows[copyRowCursor][j+1] = cell;
                                    }
                                    else if(j <= inputOrder.Count)
                                    {
                                        // Only columns 1 through inputOrder.Count are mapped to
                                        // items; later CSV columns are ignored.
                                        string id = inputOrder[j - 1].id;
                                        try
                                        {
                                            // For an image item that is not a mark, a cell that
                                            // matches an image caption is replaced by that image's
                                            // number. Text that matches no caption is stored
                                            // unchanged.
                                            if (kvb[id] is ImageItem)
                                            {
                                                ImageItem ii = (ImageItem)kvb[id];
                                                if (!ii.IsMark())
                                                {
                                                    if (imgCapToIdDic.ContainsKey(cell))
                                                    {
                                                        cell = imgCapToIdDic[cell];
                                                    }
                                                }
                                            }

                                            // Items whose keepInputId is above 0 keep their
                                            // current value, so the CSV cell for them is not
                                            // written. Any exception while looking up or setting
                                            // one cell is caught below; that cell keeps its value
                                            // and the loop continues with the next column.
                                            if (!(kvb[id].itemBase.keepInputId > 0))
                                            {
                                                preset.data.Rows[copyRowCursor][id] = cell;
                                            }
                                            else
                                            {
                                                // 記入値保持の場合入力しない。
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }
                                // The cursor advances for each CSV line, even one with no cells,
                                // so the CSV line order is kept row for row.
                                copyRowCursor++;

                                // Import stops once 1,000,000 rows have been reached, and in
                                // append mode this count includes the rows before dataCount. The
                                // notice is shown only when CSV lines remain, so a file that ends
                                // exactly at the limit is imported without it.
                                if (copyRowCursor >= 1000000 && i < dataRowList.Length - 1)
                                {
                                    MessageBox.Show(string.Format("CSVファイルの行数が最大行数を超えましたので先頭の{0}万行のみをインポートします。", 100), PartnerRes.MessageBoxAffirm, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    break;
                                }
                            }

                            PartnerTrace.PrintMessageLine(" --- set dataTable end: " + (DateTime.Now - timeSetDataTable).TotalSeconds.ToString("0.###"), TraceType.NormalCommand, true);

                            // The same post-processing as in the wizard import runs on the child
                            // layout and preset before the undo snapshot is taken.
                            cl.RemoveBarcodeDataBlank();
                            preset.SetPresetNoList();
                            cl.ResetMarkDataZero();
                            preset.CheckAllData();
                            var t = Task.Run(() =>
                            {
                                undo.ModifyCurrentPreset();
                            });

                            var timeLoadData = PartnerTrace.PrintMessageLine(" --- load data start...", TraceType.NormalCommand, true);

                            pctrl.SetPresetToGrid();
                            pctrl.InitAllCell(false, false);
                            // Restores the position saved before the import, passing the left
                            // column and upper row in the same order that GetScrollPosition
                            // returned them.
                            pctrl.presetPartnerGrid.SetScrollPosition(oldLeftColumnIndex, oldUpperRowIndex);
                            
                            mfrm.ResetTitle();
                            mfrm.PresetRefreshCurrentLayoutView();
                            mfrm.ResetRibbonToolBarButton();
                            mfrm.GetMainStatusBar().SetAllStatus();

                            PartnerTrace.PrintMessageLine(" --- load data end: " + (DateTime.Now - timeLoadData).TotalSeconds.ToString("0.###"), TraceType.NormalCommand, true);

                            // Waits for the undo snapshot before the total time is traced and
                            // before the original table is released.
                            t.Wait();
                            PartnerTrace.PrintMessageLine(" import csv end: " + (DateTime.Now - timeAllImportCSV).TotalSeconds.ToString("0.###"), TraceType.NormalCommand, true);

                            // The original table is disposed on a worker thread, since the preset
                            // already holds the copy.
                            Task.Run(() =>
                            {
                                dt.Dispose();
                            });
                        }
                    }
                    catch (Exception err)
                    {
                        // Any exception during reading, splitting or writing is shown as an error
                        // message; the cursor is reset on both paths.
                        MessageBox.Show(err.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    mfrm.Cursor = Cursors.Default;
                }
            }

            //テーブル関連ここまで

            /// <summary>
            /// プリンタメニューをインポートします
            /// </summary>
            public void ImportPrinterMenu()
            {
                //作業用変数
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                // Replaces the partner's printer menu and its menu images with those read from a
                // neo-10 menu file. The loaded images are renumbered so their ids fit the
                // partner's image list.
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                //ファイル選択ダイアログ
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = string.Format("neo-10 menu file(*{0})|*{1}", ".mn10", ".mn10");
                ofd.Multiselect = false;
                ofd.AddExtension = true;
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    string fileName = ofd.FileName;
                    // A missing file ends the command before the wait cursor is set.
                    if (!System.IO.File.Exists(fileName))
                    {
                        return;
                    }

                    mfrm.Cursor = Cursors.WaitCursor;

                    //プリンタ側メニューファイル読込
                    neoXImageManager imgMng;
                    // The reader returns the menu manager and fills imgMng through the out
                    // argument. If either is null, the command ends and the partner data is
                    // unchanged.
                    neoXMenuManager mnuMng = neoXFile.ReadNeoXMenuFile(fileName, DataCenter.GetET(), out imgMng);

                    //プリンタメニューファイル取得失敗
                    if (mnuMng == null || imgMng == null)
                    {
                        mfrm.Cursor = Cursors.Default;
                        return;
                    }

                    //現在のメニュー画像を削除する
                    List<int> oldMenuImgIds = new List<int>();
                    // The existing menu image ids are collected first and removed in a second
                    // pass, so removal does not run inside the enumeration of the images list.
                    pdata.imageManager.images.ForEach((PartnerImage img) =>
                    {
                        if (img.IsMenuImage())
                        {
                            oldMenuImgIds.Add(img.img.id);
                        }
                    });
                    oldMenuImgIds.ForEach((int id) =>
                    {
                        pdata.imageManager.RemoveImageById(id);
                    });

                    //ファイルから読み込んだメニュー画像のIDを取得する
                    List<int> imgIds = new List<int>();
                    // imgIds starts with every menu image id from the file, so the new ids chosen
                    // below avoid those ids as well as ids already picked.
                    imgMng.images.ForEach((neoXImage img) =>
                    {
                        if (img.type == neoXImageType.Menu)
                        {
                            imgIds.Add(img.id);
                        }
                    });

                    //現在の画像リストのIDと、ファイルから読み込むIDの重複をなくす処理
                    Dictionary<int, int> imgIdConvertDic = new Dictionary<int, int>();
                    // Every loaded image, whether menu type or not, receives a new id from
                    // GetImageId using the growing exclusion list. Each chosen id is added to that
                    // list, so no two images get the same new id. imgIdConvertDic records old id
                    // to new id for the menus below.
                    imgMng.images.ForEach((neoXImage img) =>
                    {
                        int srcId = img.id;
                        img.id = pdata.imageManager.GetImageId(neoXImageType.Menu, imgIds);
                        imgIds.Add(img.id);
                        //IDを変換する必要があるとき用にDictionaryをとっておく
                        imgIdConvertDic[srcId] = img.id;
                    });

                    //ロードしたメニュー画像を現在のパートナー設定の画像リストに登録していく
                    imgMng.images.ForEach((neoXImage img) =>
                    {
                        // Only menu-type images are added to the partner's image list; other
                        // images in the file only take part in the renumbering.
                        if (img.type == neoXImageType.Menu)
                        {
                            PartnerImage pimg = new PartnerImage();
                            pimg.img = img;
                            pdata.imageManager.AddImage(pimg);
                        }
                    });

                    PrinterMenuManager mnuManager = new PrinterMenuManager();
                    // The new manager is built from the file but keeps the current partnerId.
                    mnuManager.FromNeoXMenuManager(mnuMng);
                    mnuManager.partnerId = pdata.printerMenuManager.partnerId;
                    //メニューが持ってる変換前の画像IDを、変換後のIDに置き換える
                    mnuManager.menus.ForEach((PrinterMenu m) =>
                    {
                        // Each menu's two image references are rewritten through the map; an id
                        // with no entry is left as it is.
                        if (imgIdConvertDic.ContainsKey(m.menu.imageId1))
                        {
                            m.menu.imageId1 = imgIdConvertDic[m.menu.imageId1];
                        }
                        if (imgIdConvertDic.ContainsKey(m.menu.imageId2))
                        {
                            m.menu.imageId2 = imgIdConvertDic[m.menu.imageId2];
                        }
                    });

                    // The whole printer menu manager is replaced, not merged, and undo records the
                    // new menu manager and image manager together.
                    pdata.printerMenuManager = mnuManager;

                    undo.ModifyMenuManager(pdata.printerMenuManager, pdata.imageManager);

                    MessageBox.Show("インポート終了しました。", PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    mfrm.GetRibbon().ResetTitle();
                    mfrm.GetMainStatusBar().SetAllStatus();
                    mfrm.Cursor = Cursors.Default;
                }
            }

            /// <summary>
            /// ファイル-エクスポート-表
            /// </summary>
            public void OutportTable()
            {
                // Exports one table, chosen by caption, to a file together with every image its
                // image or mark columns refer to. Returns at once when the partner has no tables.
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pctrl = mfrm.GetPresetControl();
                LayoutControl lctrl = mfrm.GetLayoutControl();

                if (pdata.tableManager.tables.Count <= 0)
                    return;

                using OutportTableForm frm = new OutportTableForm();
                //テーブルをフォームに追加
                foreach (Table t in pdata.tableManager.tables)
                {
                    // Captions are added in table order, so the form's TableIndex is used directly
                    // as an index into tables.
                    frm.Tables.Add(t.header.caption);
                }
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        Table table = pdata.tableManager.tables[frm.TableIndex];
                        string tableName = table.header.caption;
                        SaveFileDialog sfd = new SaveFileDialog();
                        sfd.AddExtension = true;
                        sfd.Title = PartnerRes.OutTableTitle;
                        sfd.Filter = PartnerRes.TableOutFile;
                        // The table caption is the suggested file name.
                        sfd.FileName = tableName;

                        if (sfd.ShowDialog() == DialogResult.OK)
                        {
                            List<PartnerImage> imgs = new List<PartnerImage>();
                            //テーブルから使用している画像を取得して、保持します
                            for (int i = 0; i < table.fields.Count; i++)
                            {
                                neoXTableField field = table.fields[i];
                                if (field.type == TableFieldType.Image || field.type == TableFieldType.Mark)
                                {
                                    foreach (DataRow dr in table.table.Rows)
                                    {
                                        string value = "";
                                        if (dr[i] != null)
                                        {
                                            value = dr[i].ToString();
                                            int n;
                                            if (int.TryParse(value, out n))
                                            {
                                                PartnerImage pimg = pdata.imageManager.GetImage(n);
                                                if (pimg != null && !imgs.Contains(pimg))
                                                {
                                                    imgs.Add(pimg);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // The table is written with the collected images and the
                            // EncodeTransfer from DataCenter.
                            table.WriteToFile(sfd.FileName, imgs, et);
                        }
                    }
                    catch (Exception err)
                    {
                        MessageBox.Show(err.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            public void OutportCSV()
            {
                // Exports the current layout's preset as CSV, with the layout caption as the
                // default file name. Returns silently when there is no current layout or no preset
                // for it.
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pctrl = mfrm.GetPresetControl();
                LayoutControl lctrl = mfrm.GetLayoutControl();

                Layout l = pdata.layoutManager.GetCurrentLayout();
                if (l == null)
                    return;
                Preset preset = pdata.GetPreset(l.header.id);
                if (preset == null)
                    return;

                ChildLayout cl = l.GetCurrentChildLayout();
                try
                {
                    SaveFileDialog sfd = new SaveFileDialog();
                    sfd.Filter = PartnerRes.CSVFile;
                    sfd.Title = PartnerRes.OutCSVTitle;
                    sfd.AddExtension = true;
                    sfd.FileName = l.header.caption;

                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        System.IO.FileInfo fi = new System.IO.FileInfo(sfd.FileName);
                        //画像列取得
                        List<String> imgIdCol = cl.GetImageColumnList();
                        // The writer receives the same input order that ImportCSV uses to map
                        // columns, plus the child layout's image column list.
                        preset.WriteCSVFileToOutport(sfd.FileName, cl.GetInputOrder(), imgIdCol);
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            /// <summary>
            /// 指定されたファイルを開く
            /// </summary>
            public void OpenFileByOtherExe()
            {
                // The chosen path is passed unchanged to the overload below.
                string fileName = SelectAFileToOpen();
                OpenFileByOtherExe(fileName);
            }

            /// <summary>
            /// Restarts the program with the file name wrapped in double quotes, so a path
            /// containing spaces stays one command-line argument.
            /// </summary>
            public void OpenFileByOtherExe(string fileName)
            {
                //指定のファイルを開く
                Program.Restart($"\"{fileName}\"");
            }

            /// <summary>
            /// With no password set, the protection settings dialog opens. With a password set and
            /// the document read-only, the unlock flow runs. With a password set and the document
            /// editable, ClearPwdForm chooses between removing protection, which empties the modify
            /// password, and locking again, which sets read-only back to true and refreshes the
            /// read-only UI.
            /// </summary>
            public void SetPassword()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                var ribbon = mfrm.GetRibbon();
                PresetControl pctrl = mfrm.GetPresetControl();
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();

                if (pdata.passwordManager.HasPassword())
                {
                    //文書のパスワードを解除したい場合
                    if (pdata.passwordManager.isReadOnly == true)
                    {
                        //文書解除処理
                        this.Do_構成_文書保護解除();
                    }
                    else
                    {
                        using ClearPwdForm frmCP = new ClearPwdForm();

                        //解除の種類選択を行う
                        if (frmCP.ShowDialog() == DialogResult.OK)
                        {
                            //文書保護を完全解除する場合
                            if (frmCP.IsClearPwd == true)
                            {
                                // Only the password is cleared here; isReadOnly keeps its current
                                // value, which is false on this branch.
                                pdata.passwordManager.partnerModifyPassword = "";
                                ribbon.ResetTitle();
                            }
                            else//一時解除処理
                            {
                                pdata.passwordManager.isReadOnly = true;
                                mfrm.ResetRibbonToolBarButton();
                                mfrm.SetReadOnlyUI();
                                ribbon.ResetTitle();
                            }
                        }
                    }
                }
                else
                {
                    //パスワード設定未設定の場合、王都設定画面を表示
                    this.Do_構成_文書保護設定();
                }
            }

            /// <summary>
            /// データ構成管理で管理されている、データのバージョン情報をダイアログで表示する
            /// </summary>
            public void ShowDataVersion()
            {
                // Builds a two-block message from the minimum partner and printer versions that
                // DataVersion reports for the current data, with an optional memo line in each
                // block.
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();

                string pVersion = "1.0";
                string pMemo = "";

                DataVersion.GetPartnerDataVersion(pdata, out pVersion, out pMemo);

                string prVersion = "1.0";
                string prMemo = "";

                DataVersion.GetPrinterDataVersion(pdata, out prVersion, out prMemo);

                string msg = string.Format("{0}\t{1}", "対応するラベルパートナーの最低バージョン：", pVersion);
                // The memo line is added only when DataVersion returned a non-empty memo. Labels
                // and values are separated by a tab.
                if (pMemo != "")
                {
                    msg += "\r\n" + string.Format("{0}\t{1}", "新機能：", pMemo);
                }
                // A blank line separates the partner block from the printer block.
                msg += "\r\n\r\n";

                msg += string.Format("{0}\t{1}", "対応する本体システムの最低バージョン：", prVersion);
                if (prMemo != "")
                {
                    msg += "\r\n" + string.Format("{0}\t{1}", "新機能：", prMemo);
                }
                MessageBox.Show(msg, "データ互換性情報", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            /// <summary>
            /// 表で使用しているマーク画像をパートナーの画像リストに登録し、表のマーク番号を付け替えます
            /// </summary>
            private static void ImportTableMarks(Table t, List<PartnerImage> marks, PartnerData pdata)
            {
                // Merges the marks used by a table into the partner's images and rewrites the
                // table's mark cells to the resulting ids. Tables without a mark field are left
                // untouched.
                bool hasMarkField = false;
                foreach (neoXTableField field in t.fields)
                {
                    if (field.type == TableFieldType.Mark)
                    {
                        hasMarkField = true;
                        break;
                    }
                }
                if (!hasMarkField)
                    return;

                // With no marks to import, the partner's marks are reinitialised and the table
                // cells are not rewritten.
                if (marks.Count == 0)
                {
                    pdata.imageManager.InitMark();
                    return;
                }

                //パートナーが既にマーク画像を持っているか
                bool hasMarkImage = false;
                // hasMarkImage only decides whether the search for an identical existing mark
                // needs to run.
                foreach (PartnerImage pimg in pdata.imageManager.images)
                {
                    if (pimg.IsMark())
                    {
                        hasMarkImage = true;
                        break;
                    }
                }

                List<int> changedRows = new List<int>();
                foreach (PartnerImage mark in marks)
                {
                    // The source id is kept before the loop below, because that loop overwrites
                    // mark.img.id.
                    int srcId = mark.img.id;
                    bool isSame = false;
                    if (hasMarkImage)
                    {
                        //同じマーク画像があればそのIDを使う
                        foreach (PartnerImage pimg in pdata.imageManager.images)
                        {
                            if (pimg.IsMark())
                            {
                                // The mark's id is set to the candidate's before Equals, so when
                                // they match the mark already carries the id to reuse and the loop
                                // can stop.
                                mark.img.id = pimg.img.id;
                                if (mark.Equals(pimg))
                                {
                                    isSame = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (!isSame)
                    {
                        // With no identical mark, the mark gets a fresh number from GetMarkNo and
                        // is added; this replaces whatever id the search left on it.
                        mark.img.id = pdata.imageManager.GetMarkNo();
                        pdata.imageManager.AddImage(mark);
                    }
                    // changedRows is shared across all marks, so a cell already rewritten is not
                    // matched again when its new id equals a later source id. This guard works per
                    // cell, so other mark columns in the same row are still rewritten.
                    ReplaceTableMarkId(t, srcId, mark.img.id, changedRows);
                }
            }

            /// <summary>
            /// 表のマーク列で変換前のIDを変換後のIDに置き換えます（置き換え済みのセルは対象外）
            /// </summary>
            private static void ReplaceTableMarkId(Table t, int srcId, int newId, List<int> changedRows)
            {
                // Scans every mark column of every row and rewrites cells equal to srcId, skipping
                // cells already listed in changedRows.
                for (int rowIndex = 0; rowIndex < t.table.Rows.Count; rowIndex++)
                {
                    DataRow dr = t.table.Rows[rowIndex];
                    foreach (neoXTableField field in t.fields)
                    {
                        if (field.type == TableFieldType.Mark)
                        {
                            int colIndex = t.fields.IndexOf(field);
                            // Each cell gets a unique key from its row and column; with 5 fields,
                            // row 2 column 3 gives 2 * 5 + 3 = 13.
                            int cellKey = rowIndex * t.fields.Count + colIndex;
                            if (changedRows.Contains(cellKey))
                                continue;
                            // Cells are compared as strings, so a stored "3" matches srcId 3; the
                            // new id is written as an int.
                            if (dr[colIndex].ToString() == srcId.ToString())
                            {
                                dr[colIndex] = newId;
                                if (!changedRows.Contains(cellKey))
                                {
                                    changedRows.Add(cellKey);
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// 表で使用している資料画像をパートナーの画像リストに登録し、表の画像番号を付け替えます
            /// </summary>
            private static void ImportTableImages(Table t, List<PartnerImage> imgs, PartnerData pdata, EncodeTransfer et)
            {
                // Adds the table's images to the partner's images under new ids and distinct
                // captions, then rewrites the table's image cells. Returns at once when there are
                // no images.
                if (imgs.Count <= 0)
                    return;

                // captions starts with every existing caption and grows with each imported one, so
                // two imported images also get different captions.
                List<string> captions = new List<string>();
                foreach (PartnerImage pimg in pdata.imageManager.images)
                {
                    captions.Add(pimg.img.caption);
                }
                // imgIds starts with all source ids, so a new id never equals the source id of an
                // image that has not been renumbered yet.
                List<int> imgIds = new List<int>();
                foreach (PartnerImage pimg in imgs)
                {
                    imgIds.Add(pimg.img.id);
                }

                //IDの重複をなくし、キャプションの重複も避ける
                Dictionary<int, int> imgIdConvertDic = new Dictionary<int, int>();
                foreach (PartnerImage pimg in imgs)
                {
                    int srcId = pimg.img.id;
                    // The new id is picked using the growing exclusion list and recorded as old to
                    // new. The caption is made distinct after the image has been added.
                    pimg.img.id = pdata.imageManager.GetImageId(0, imgIds);
                    imgIdConvertDic[srcId] = pimg.img.id;
                    imgIds.Add(pimg.img.id);
                    pdata.imageManager.AddImage(pimg);
                    pimg.img.caption = DifferenceText.GetDifferenceText(pimg.img.caption, captions, et);
                    captions.Add(pimg.img.caption);
                }

                //表の画像列のIDを変換後のIDに置き換える
                for (int i = 0; i < t.fields.Count; i++)
                {
                    if (t.fields[i].type == TableFieldType.Image)
                    {
                        foreach (DataRow dr in t.table.Rows)
                        {
                            if (dr[i] != null)
                            {
                                string value = dr[i].ToString();
                                if (value != "")
                                {
                                    ushort n;
                                    // Cells are parsed as ushort and rewritten only when the map
                                    // has an entry. Empty, non-numeric or out-of-range values, and
                                    // ids with no entry, stay as they are. For example, "7"
                                    // becomes the new id of source image 7.
                                    if (ushort.TryParse(value, out n) && imgIdConvertDic.ContainsKey(n))
                                    {
                                        dr[i] = imgIdConvertDic[n];
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
