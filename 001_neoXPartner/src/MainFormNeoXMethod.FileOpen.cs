/*
 * Opens project files into the shared DataCenter and checks the current project before it is saved
 * or sent. OpenFileByOpenFileDialog gets a path from SelectAFileToOpen or from its caller and
 * hands it to ReadFile. ReadFile turns the file into a new PartnerData, appends it to the open
 * list and makes it current, loads it into the main form, resets undo, moves the file lock and
 * updates the recent-file list. PrepareSaveFile runs a chain of checks in which the user either
 * cancels or accepts, and accepting may switch the save to a temporary file; PrepareSendFile runs
 * similar checks, but most failures there stop the send outright. The UndoMethod part records undo
 * operations that always put a manager of the current partner data first.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
namespace neoXPartner
{
    public partial class MainFormNeoXMethod
    {
        public partial class UndoMethod
        {
            /// <summary>
            /// Finds the preset through the current layout's header id, so it returns the preset
            /// that belongs to the layout being edited; the result is whatever GetPreset gives for
            /// that id.
            /// </summary>
            public IUndoData GetCurrentPreset()
            {
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();

                Layout lyt = pdata.layoutManager.GetCurrentLayout();
                Preset pst = pdata.GetPreset(lyt.header.id);

                return pst;
            }
            /// <summary>
            /// Records one undo operation whose data list starts with the current partner data's JS
            /// manager and then holds the given datas in order; with no arguments the list holds
            /// only the manager.
            /// </summary>
            public void ModifyJSFile(params IUndoData[] datas)
            {
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();

                JSManager jsm = pdata.jsManager;

                List<IUndoData> Datas = new List<IUndoData>();
                Datas.Add(jsm);
                Datas.AddRange(datas);

                AddOperation(MainUndoOperationEnum.ModifyJSFile, Datas);
            }
            /// <summary>
            /// Records the current partner data's manual as the single data of the undo operation.
            /// </summary>
            public void ModifyManual()
            {
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();

                Manual Manual = pdata.manual;
                AddOperation(MainUndoOperationEnum.ModifyManual, Manual);
            }
            /// <summary>
            /// Same pattern as ModifyJSFile, with the preset group manager first in the list.
            /// </summary>
            public void ModifyPresetGroup(params IUndoData[] datas)
            {
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();

                List<IUndoData> Datas = new List<IUndoData>();
                Datas.Add(pdata.presetGroupManager);
                Datas.AddRange(datas);

                AddOperation(MainUndoOperationEnum.ModifyPresetGroup, Datas);
            }
        }

        public partial class FileEdit
        {
            /// <summary>
            /// ReadFile calls InitUndo on this recorder after every successful load, so it must be
            /// supplied through the constructor before any file is read.
            /// </summary>
            UndoMethod undo = null;

            public FileEdit(UndoMethod undo)
            {
                this.undo = undo;
            }

            /// <summary>
            /// Returns the chosen path, or "" when the dialog is cancelled.
            /// </summary>
            public string SelectAFileToOpen()
            {
                string f = "";

                MainFormNeoX p = MainFormNeoX.GetForm();
                // Layout selection highlights are hidden before the modal dialog opens.
                p.GetLayoutControl().HideAllSelectLayout();

                using OpenFileForm of1 = new OpenFileForm();

                // A stored size of zero or less falls back to the main form's size. For example, a
                // stored width of 0 on a 1280-wide form gives a dialog width of 1280.
                OpenFileFormSetting.Read();
                of1.Width = OpenFileFormSetting.formWidth > 0 ? OpenFileFormSetting.formWidth : p.Width;
                of1.Height = OpenFileFormSetting.formHeight > 0 ? OpenFileFormSetting.formHeight : p.Height;

                // The last folder recorded by ReadFile becomes the starting folder; an empty value
                // leaves the dialog's own default.
                FileSetting.Read();
                if (FileSetting.currentPath != "")
                {
                    of1.InitialDirectory = FileSetting.currentPath;
                }
                of1.Multiselect = false;

                if (of1.ShowDialog(MainFormNeoX.GetForm()) == DialogResult.OK)
                {
                    f = of1.FileName;
                }
                else
                {
                    // Only on cancel are the current project's user and custom fonts reloaded and
                    // a full collection forced. A chosen file skips this, because ReadFile either
                    // deletes other font files on success or reloads fonts on failure.
                    DataCenter.GetData().GetCurrentPartnerData().fontManager.ReloadDLLUserAndCustomFont();

                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }

                // Runs whether a file was chosen or not, so the ribbon state is refreshed after
                // the dialog closes.
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();

                return f;
            }

            /// <summary>
            /// Returns "" when the current file was not saved. Otherwise it returns the chosen path
            /// even if reading it failed, and "" only if the dialog was cancelled. A file name given
            /// (a recent file) is opened without the dialog.
            /// </summary>
            public string OpenFileByOpenFileDialog(string fileName = null)
            {
                if (!SaveCurrentFile()) return "";

                MainFormNeoX p = MainFormNeoX.GetForm();
                // The wait cursor is reset at the end for every path past the save check, because
                // ReadFile reports failures through its return value rather than by throwing.
                p.Cursor = Cursors.WaitCursor;

                // A given name (a recent file) is read even when it no longer exists, so that its failure
                // removes it from the list and is shown, as the start dialog does.
                bool given = fileName != null;
                // The ?? only replaces null, so an explicitly given "" is kept, and the
                // empty-string test below then skips reading.
                fileName = fileName ?? SelectAFileToOpen();
                p.GetLayoutControl().HideAllSelectLayout();
                // For a dialog result, the File.Exists test makes a vanished file return its path
                // with no read and no message.
                if (!string.IsNullOrEmpty(fileName) && (given || File.Exists(fileName)))
                {
                    DataCenter data = DataCenter.GetData();

                    // Tooltips are hidden on every open project, not only the current one, because
                    // the file being read will become the new current project.
                    foreach (PartnerData pd in data.partnerDatas)
                    {
                        pd.layoutManager.HideAllTextToolTip();
                    }

                    string fn = fileName;
                    string err;
                    if (!ReadFile(fn, out err))
                    {
                        RecentFileListSetting.Read();
                        // The list is read before the removal and written after it, so the stored
                        // recent list drops the failed path.
                        RecentFileList.RemoveFile(fn, true);
                        RecentFileListSetting.Write();

                        // The generic open-error text is added only when err does not already
                        // contain it. For example, err "bad header" is shown as FileOpenError, a
                        // line break, then "bad header"; an err that already holds FileOpenError
                        // is shown unchanged.
                        MessageBox.Show(MainFormNeoX.GetForm(), err.IndexOf(MessageRes.FileOpenError) < 0 ? MessageRes.FileOpenError + "\r\n" + err : err, PartnerRes.MessageBoxError, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    fileName = fn;

                    // The collection runs on the thread pool after both success and failure, so
                    // this method returns without waiting for it.
                    Task.Run(() =>
                    {
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                    });
                }
                p.Cursor = Cursors.Default;
                // Returns the path even when reading failed; callers can't tell success from this
                // value alone.
                return fileName;
            }

            /// <summary>
            /// Returns true with err set to "" on success. Any exception inside either branch,
            /// including the check results thrown below, becomes err and a false return. A name
            /// that matches neither format test goes through neither branch and returns true
            /// without changing any state.
            /// </summary>
            public bool ReadFile(string fileName, out string err)
            {
                DataCenter data = DataCenter.GetData();

                err = "";
                // The file whose lock this call released, locked again if the read fails while it is still open.
                string unlocked = "";

                try
                {
                    // The neoX format is tested first; the neo7 standard and FA4 tests are tried
                    // only when it does not match.
                    if (FileSetting.IsNeoXFile(fileName))
                    {
                        // Whether the new file may be written is taken before the current file is
                        // unlocked; the new file is locked at the end only when this was true.
                        bool b = OpenFileManager.IsEnableWrite(fileName, true);

                        // The name is recorded while currentFileName still holds the previous
                        // file, because currentFileName is updated only after a successful load.
                        // This lets the catch lock that file again.
                        if (OpenFileManager.UnlockCurrentFile()) unlocked = OpenFileManager.currentFileName;

                        // Read also reports whether the file is encrypted; CheckFileOpen judges
                        // that flag together with the header, and a non-empty result is thrown so
                        // it takes the common failure path.
                        neoXFile xf = new neoXFile();
                        bool isEncrypt;
                        xf.Read(fileName, data.et, out isEncrypt);

                        string chk = FileOpen.CheckFileOpen(isEncrypt, xf.header);
                        if (!string.IsNullOrEmpty(chk))
                        {
                            throw new Exception(chk);
                        }

                        // The data moves from neoXFile to neoXData to PartnerData, and the
                        // intermediate neoXData is also registered through AddAPrinterData.
                        neoXData xd = new neoXData();
                        xd.ReadFromNeoXFile(xf, data.et);
                        data.AddAPrinterData(xd);
                        PartnerData pdata = new PartnerData();
                        pdata.FromNeoXData(xd, data.et);
                        pdata.layoutManager.InitDiscountLayoutInputItemAndPreset(data.et);
                        pdata.et = data.et;

                        // The new project is appended and made current by a copy of its guid,
                        // while earlier projects stay in the list. If a later step throws,
                        // GetCurrentPartnerData in the catch returns this new project.
                        data.partnerDatas.Add(pdata);
                        data.currentPartnerDataGUID = pdata.guid.Copy();

                        // テンポラリーを開く場合・・・
                        if (xd.isTmpFile)
                        {
                            pdata.presetManager.CheckAllData();
                        }

                        MainFormNeoX.GetForm().LoadPartnerData(pdata);

                        // Undo history is reset after the form has loaded the new project, so undo
                        // can't step back into the previous project.
                        undo.InitUndo();

                        MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                        MainFormNeoX.GetForm().SetReadOnlyUI();

                        // From this point, a failure no longer matches the unlocked name in the
                        // catch, so the previous file is not locked again.
                        OpenFileManager.currentFileName = fileName;

                        // The file's folder becomes the next starting folder for
                        // SelectAFileToOpen, except when it is the application's sample folder.
                        string path = new FileInfo(fileName).Directory.FullName;
                        if (path != PartnerPath.GetExeSamplePath())
                        {
                            FileSetting.currentPath = path;
                            FileSetting.Write();
                        }

                        MainFormNeoX.GetForm().ResetTitle();

                        if (b)
                        {
                            OpenFileManager.LockCurrentFile();
                        }

                        AutoSaveFile.AutoSaveWidthLock(fileName);
                        RecentFileListSetting.Read();
                        RecentFileList.AddFile(fileName);
                        RecentFileListSetting.Write();

                        // Runs after the recent list is updated; on failure, the catch instead
                        // reloads the current project's fonts.
                        pdata.fontManager.DeleteOtherUserAndCustomFontFile();

                        // Temporary files get CheckOpenTempFile as the last step, after locking,
                        // autosave and recent-list updates.
                        if (xd.isTmpFile)
                        {
                            CheckOpenTempFile();
                        }
                    }
                    else if (FileSetting.IsNeo7StdFile(fileName) || FileSetting.IsNeo7FA4File(fileName))
                    {
                        bool b = OpenFileManager.IsEnableWrite(fileName, true);

                        if (OpenFileManager.UnlockCurrentFile()) unlocked = OpenFileManager.currentFileName;

                        neo7File xf = new neo7File();
                        xf.Read(fileName, data.et);

                        neo7Data xd = new neo7Data();
                        xd.ReadFromNeo7File(xf, data.et);
                        string chk2 = neo7Data.ToNeoXDataCheck.CheckAll(xd);
                        if (!string.IsNullOrEmpty(chk2))
                        {
                            throw new Exception(chk2);
                        }

                        // FA4 files must also pass the open check for the Teltavik data system,
                        // using a plain unencrypted header.
                        if (FileSetting.IsNeo7FA4File(fileName))
                        {
                            string chk = FileOpen.CheckFileOpen(false, new neoXFileHeader() { dataSystem = DataSystemEnum.Teltavik });
                            if (!string.IsNullOrEmpty(chk))
                            {
                                throw new Exception(chk);
                            }
                        }

                        // In this branch the neo7Data, not a neoXData, is what gets registered
                        // with AddAPrinterData.
                        data.AddAPrinterData(xd);
                        neoXData xd2 = new neoXData();
                        xd2.FromNeo7Data(xd);
                        PartnerData pdata = new PartnerData();
                        pdata.FromNeoXData(xd2, data.et);
                        pdata.layoutManager.InitDiscountLayoutInputItemAndPreset(data.et);
                        pdata.et = data.et;

                        data.partnerDatas.Add(pdata);
                        data.currentPartnerDataGUID = pdata.guid.Copy();

                        // テンポラリーを開く場合・・・
                        if (xf.header.fileType == neo7FileType.Temp)
                        {
                            pdata.presetManager.CheckAllData();
                        }

                        MainFormNeoX.GetForm().LoadPartnerData(pdata);

                        undo.InitUndo();

                        MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                        MainFormNeoX.GetForm().SetReadOnlyUI();

                        OpenFileManager.currentFileName = fileName;

                        string path = new FileInfo(fileName).Directory.FullName;
                        if (path != PartnerPath.GetExeSamplePath())
                        {
                            FileSetting.currentPath = path;
                            FileSetting.Write();
                        }

                        MainFormNeoX.GetForm().ResetTitle();

                        if (b)
                        {
                            OpenFileManager.LockCurrentFile();
                        }

                        AutoSaveFile.AutoSaveWidthLock(fileName);
                        RecentFileListSetting.Read();
                        RecentFileList.AddFile(fileName);
                        RecentFileListSetting.Write();

                        pdata.fontManager.DeleteOtherUserAndCustomFontFile();

                        if (xd2.isTmpFile)
                        {
                            CheckOpenTempFile();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This is the previous project when the failure happened before the new one
                    // was made current, and the new project otherwise.
                    PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                    pdata.fontManager.ReloadDLLUserAndCustomFont();

                    MainFormNeoX.GetForm().ResetRibbonToolBarButton();

                    // The file unlocked by this call is locked again only while it is still
                    // recorded as current, meaning the failure came before currentFileName was
                    // updated.
                    if (unlocked == OpenFileManager.currentFileName)
                    {
                        OpenFileManager.LockCurrentFile();
                    }

                    err = ex.Message;
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Returns false when the user cancels at any prompt; the cursor is restored and the
            /// problem is selected in the UI. Returns true when saving may go on, with writeTmpFile
            /// telling whether to write a temporary file. Once writeTmpFile is true, every later
            /// check gated on it is skipped. For example, accepting an empty preset number skips
            /// the count, data, full, print-width and table checks.
            /// </summary>
            bool PrepareSaveFile(out bool writeTmpFile)
            {
                writeTmpFile = false;

                MainFormNeoX p = MainFormNeoX.GetForm();

                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();

                LayoutControl lc = p.GetLayoutControl();
                PresetControl pt = p.GetPresetControl();

                p.Cursor = Cursors.WaitCursor;

                // Fonts are replaced before any check runs, so the later size and layout checks
                // use the replacement fonts.
                pdata.ReplaceNormalWindowsFontUse();

                // Each child layout is refreshed from its layout's preset starting at row 0, so
                // the checks below see current data; layouts without a preset are left as they
                // are.
                pdata.layoutManager.layouts.ForEach(lytt =>
                {
                    Preset pstt = pdata.GetPreset(lytt.header.id);

                    lytt.childLayouts.ForEach(clytt =>
                    {
                        if (pstt != null)
                        {
                            clytt.RefreshData(pstt, 0, pdata.tableManager, DataCenter.GetET());
                        }
                    });
                });

                string id;
                int row = 0;
                // A value above zero names the layout whose item lies outside the label, together
                // with the item id and child layout row. That item is selected, activated and
                // redrawn before the question is asked.
                int lid = pdata.layoutManager.CheckLayoutItemOutLabel(out id, out row);
                if (lid > 0)
                {
                    Layout l = pdata.GetLayout(lid);
                    ChildLayout cl = l.GetChildLayout(row);
                    lc.SelectLayout(lid, row);
                    cl.ClearActived();
                    cl.SetActived(cl.items[id]);
                    lc.ShowProperty(cl);
                    lc.RefreshCurrentLayoutView();//レイアウトを再描画
                    // No is the default answer and cancels the save; Yes goes on without switching
                    // to a temporary file.
                    if (MessageBox.Show(p, string.Format(MessageRes.CheckItemOutLabel, cl.items[id].itemBase.caption), PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        p.Cursor = Cursors.Default;
                        return false;
                    }
                }
                if (!pdata.layoutManager.CheckLayoutSameName(out lid))
                {
                    if (MessageBox.Show(p, "重複なレイアウト名があります。保存しますか？", PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        // Row -1 selects the layout with the duplicate name without choosing a
                        // child layout.
                        lc.SelectLayout(lid, -1);
                        p.Cursor = Cursors.Default;
                        return false;
                    }
                }
                if (!pdata.CheckFreeBarcodeMinHeight(out lid, out row, out int col))
                {
                    if (MessageBox.Show("フリーバーコードの高さは設定された最低高さより短いです。保存しますか？", PartnerRes.MessageBoxAffirm, MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                    {
                        // Cancel points the preset grid at the PresetNo column of the reported
                        // layout.
                        pt.SetCellErrorStart(lid, col, "PresetNo");
                        p.Cursor = Cursors.Default;
                        return false;
                    }
                }
                if (!pdata.CheckEmptyPresetNo(out lid, out col))
                {
                    if (MessageBox.Show(p, MessageRes.AffirmSaveEmptyPresetNoData, PartnerRes.MessageBoxAffirm, MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                    {
                        pt.SetCellErrorStart(lid, col, "PresetNo");
                        p.Cursor = Cursors.Default;
                        return false;
                    }

                    // Accepting empty preset numbers forces a temporary-file save.
                    writeTmpFile = true;
                }

                // レコード数での保存可否判定
                int presetCount = 0;
                pdata.presetManager.GetAllPresetSize(out presetCount);
                // Only a total above 1,000,000 asks for confirmation: 1,000,001 presets prompt,
                // exactly 1,000,000 does not. Continuing forces a temporary-file save.
                if (!writeTmpFile && presetCount > 1000000)
                {
                    if (MessageBox.Show(p, MessageRes.PresetMaxCountNotSave, PartnerRes.MessageBoxAffirm, MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                    {
                        p.Cursor = Cursors.Default;
                        return false;
                    }

                    // レコード数が一定数が超えた場合はテンポラリーファイル保存
                    writeTmpFile = true;
                }

                string itemId;
                if (!writeTmpFile)
                {
                    // CheckAllData also reports the layout, row, column, id and item id of the
                    // first problem, which the preset grid uses on cancel to mark the bad cell.
                    if (!pdata.CheckAllData(out lid, out row, out col, out id, out itemId))
                    {
                        if (MessageBox.Show(p, MessageRes.AffirmSaveDataFile, PartnerRes.MessageBoxAffirm, MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                        {
                            pt.SetCellErrorStart(lid, row, col, id, itemId);
                            p.Cursor = Cursors.Default;
                            return false;
                        }
                        // データに不備がある場合もテンポラリーファイル保存
                        writeTmpFile = true;
                    }
                }
                if (!writeTmpFile)
                {
                    // A failure here means the data area is full; continuing forces a temporary
                    // file.
                    if (!pdata.CheckAllDataNotFull(out lid, out col, out id))
                    {
                        if (MessageBox.Show(p, MessageRes.PresetDataFullErrorSave, PartnerRes.MessageBoxAffirm, MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                        {
                            pt.SetCellErrorStart(lid, row, col, id);
                            p.Cursor = Cursors.Default;
                            return false;
                        }

                        // テンポラリー用のフォーマットエラー(データ部が満杯) → テンポラリーファイル保存
                        writeTmpFile = true;
                    }
                }
                if (!writeTmpFile)
                {
                    // 印字幅オーバー時はテンポラリーファイル保存へ
                    LayoutList lstt = pdata.GetLayoutList();
                    // Each layout that has a preset is checked child layout by child layout, and
                    // the check stops at the first item that is too wide.
                    foreach (Layout l in lstt.layouts)
                    {
                        Preset pstt = pdata.GetPreset(l.header.id);
                        if (pstt == null) continue;

                        foreach (ChildLayout cl in l.childLayouts)
                        {
                            List<LayoutItemBase> viewItems = cl.items.ToList();

                            if (!cl.CheckPrintSize(viewItems, out string itemId2, out int presetRow, pstt, DataCenter.GetET()))
                            {
                                if (MessageBox.Show(p, MessageRes.CheckPrintWidthBeforeSave, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question) == DialogResult.No)
                                {
                                    // On No, the offending item is selected. A fixed-source item
                                    // only shows its properties; any other item also selects its
                                    // preset grid cell when the preset has a column with the
                                    // item's id, and otherwise marks the whole preset row.
                                    lc.SelectLayout(l.header.id, cl.cid);
                                    LayoutItemBase item = cl.items[itemId2];
                                    if (item != null)
                                    {
                                        if (item.IsDataSource(DataSource.Fix))
                                        {
                                            cl.SetActived(item);
                                            lc.ShowProperty(cl);
                                        }
                                        else
                                        {
                                            cl.SetActived(item);
                                            lc.ShowProperty(cl);
                                            if (pstt.ContainsColumn(item.itemBase.id))
                                            {
                                                pt.presetPartnerGrid.ClearSelected();
                                                pt.presetPartnerGrid.SetActiveCell(presetRow, item.itemBase.id);
                                            }
                                            else
                                            {
                                                pt.presetPartnerGrid.ClearSelected();
                                                pt.presetPartnerGrid.SetRowState(presetRow, true);
                                            }
                                        }
                                    }
                                    p.Cursor = Cursors.Default;
                                    return false;
                                }
                                else
                                {
                                    // Yes forces a temporary file; this break leaves the child
                                    // loop, and the flag check below leaves the layout loop.
                                    writeTmpFile = true;
                                    break;
                                }
                            }
                        }
                        if (writeTmpFile) break;
                    }
                }
                if (!writeTmpFile)
                {
                    // テーブル読込方向設定でエラーがある場合はテンポラリーファイル保存へ
                    if (!pdata.tableManager.CheckAllTable(out int tableId, DataCenter.GetET()))
                    {
                        if (MessageBox.Show(p, MessageRes.TableDataErrorSave, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.No)
                        {
                            // On No, the table editor opens on the first table that failed the
                            // check.
                            p.method.tableEdit.SetTable(pdata.tableManager.GetTable(tableId));
                            p.Cursor = Cursors.Default;
                            return false;
                        }
                        writeTmpFile = true;
                    }
                }
                if (!writeTmpFile)
                {
                    // テーブルのレコード数で警告を出し、続ける場合はテンポラリーファイル保存へ
                    if (!pdata.tableManager.CheckAllTableRowCount(out int tableId))
                    {
                        // The figure 30000 appears only in the message text; the limit itself is
                        // decided by CheckAllTableRowCount.
                        if (MessageBox.Show(p, string.Format("レコード数は{0}件を超えました！\r\nそのまま保存できますが、保存するデータを本体で直接読込むことができません。\r\n継続しますか？", 30000), PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.No)
                        {
                            p.method.tableEdit.SetTable(pdata.tableManager.GetTable(tableId));
                            p.Cursor = Cursors.Default;
                            return false;
                        }
                        writeTmpFile = true;
                    }
                }

                p.Cursor = Cursors.Default;
                return true;
            }

            /// <summary>
            /// Unlike saving, sending has no temporary-file fallback. Too many presets, data
            /// errors, a full data area, print width, table errors and the table row count all stop
            /// the send. Out-of-label items, duplicate names, barcode height and empty preset
            /// numbers only ask for confirmation.
            /// </summary>
            public bool PrepareSendFile()
            {
                MainFormNeoX p = MainFormNeoX.GetForm();
                PresetControl pt = p.GetPresetControl();
                LayoutControl lc = p.GetLayoutControl();
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                EncodeTransfer et = DataCenter.GetET();

                int prsCount = 0;
                pdata.presetManager.GetAllPresetSize(out prsCount);
                // The preset count is checked before any layout refresh, so an oversized project
                // is rejected with an error box and no prompt.
                if (prsCount > 1000000)
                {
                    MessageBox.Show(p, MessageRes.PresetMaxCountNotSend, PartnerRes.MessageBoxError, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                    return false;
                }

                pdata.layoutManager.layouts.ForEach(lytt =>
                {
                    Preset pstt = pdata.GetPreset(lytt.header.id);

                    lytt.childLayouts.ForEach(clytt =>
                    {
                        if (pstt != null)
                        {
                            clytt.RefreshData(pstt, 0, pdata.tableManager, DataCenter.GetET());
                        }
                    });
                });

                string id;
                int row = 0;
                int lid = pdata.layoutManager.CheckLayoutItemOutLabel(out id, out row);
                if (lid > 0)
                {
                    Layout l = pdata.GetLayout(lid);
                    ChildLayout cl = l.GetChildLayout(row);
                    lc.SelectLayout(lid, row);
                    cl.ClearActived();
                    cl.SetActived(cl.items[id]);
                    lc.ShowProperty(cl);
                    lc.RefreshCurrentLayoutView();//レイアウトを再描画
                    if (MessageBox.Show(p, string.Format(MessageRes.CheckItemOutLabel, cl.items[id].itemBase.caption), PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        return false;
                    }
                }
                if (!pdata.layoutManager.CheckLayoutSameName(out lid))
                {
                    if (MessageBox.Show(p, "重複なレイアウト名があります。継続しますか？", PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        lc.SelectLayout(lid, -1);
                        p.Cursor = Cursors.Default;
                        return false;
                    }
                }
                if (!pdata.CheckFreeBarcodeMinHeight(out lid, out row, out int col))
                {
                    if (MessageBox.Show("フリーバーコードの高さは設定された最低高さより短いです。保存しますか？", PartnerRes.MessageBoxAffirm, MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                    {
                        pt.SetCellErrorStart(lid, col, "PresetNo");
                        p.Cursor = Cursors.Default;
                        return false;
                    }
                }
                // Here the last out value is an error text, which is appended under the generic
                // message.
                if (!pdata.CheckAllData(out lid, out row, out col, out id, out string errorText))
                {
                    MessageBox.Show(p, MessageRes.CheckErrorBeforeSend + "\r\n\r\n" + errorText, PartnerRes.MessageBoxError, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                    pt.SetCellErrorStart(lid, row, col, id);
                    return false;
                }
                if (!pdata.CheckEmptyPresetNo(out lid, out col))
                {
                    if (MessageBox.Show(p, MessageRes.AffirmSendEmptyPresetNoData, PartnerRes.MessageBoxWarn, MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                    {
                        pt.SetCellErrorStart(lid, row, col, "PresetNo");
                        return false;
                    }
                }
                if (!pdata.CheckAllDataNotFull(out lid, out col, out string itemId))
                {
                    MessageBox.Show(p, MessageRes.PresetDataFullErrorSend, PartnerRes.MessageBoxError, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                    pt.SetCellErrorStart(lid, row, col, itemId);
                    return false;
                }

                LayoutList lstt = pdata.GetLayoutList();
                foreach (Layout l in lstt.layouts)
                {
                    Preset pstt = pdata.GetPreset(l.header.id);
                    if (pstt == null) continue;

                    foreach (ChildLayout cl in l.childLayouts)
                    {
                        List<LayoutItemBase> viewItems = cl.items.ToList();

                        // This overload reports no preset row. Answering Yes runs a check of every
                        // preset's print size, and both answers stop the send.
                        if (!cl.CheckPrintSize(viewItems, out itemId, pstt, et))
                        {
                            if (MessageBox.Show(p, MessageRes.CheckPrintWidthBeforeSend, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                p.Cursor = Cursors.Default;
                                p.method.oc.CheckAllPresetPrintSize();
                            }
                            return false;
                        }
                    }
                }
                // テーブル読込方向設定のエラーチェック
                if (!pdata.tableManager.CheckAllTable(out int tableId, et))
                {
                    // The table editor opens on the failing table so the error can be corrected
                    // before sending again.
                    MessageBox.Show(p, MessageRes.TableDataErrorNotSend, PartnerRes.MessageBoxError, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                    p.method.tableEdit.SetTable(pdata.tableManager.GetTable(tableId));
                    return false;
                }

                // tableId is reused from the table check above and now receives the table whose
                // row count is over the limit.
                if (!pdata.tableManager.CheckAllTableRowCount(out tableId))
                {
                    MessageBox.Show(p, string.Format("レコード数は{0}件を超えました！送信できません！", 30000), PartnerRes.MessageBoxError, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                    p.method.tableEdit.SetTable(pdata.tableManager.GetTable(tableId));
                    return false;
                }

                // Reached only when every check passed or every confirmation was accepted.
                return true;
            }
        }
    }
}
