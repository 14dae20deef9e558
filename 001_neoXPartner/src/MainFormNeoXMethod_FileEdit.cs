/*
 * Drives the main form's file lifecycle: it checks data after a temporary file is opened, saves to
 * the current or a newly chosen .lp10 file, starts a new file, asks whether unsaved changes should
 * be saved, and imports whole files or single tables into the current partner data. Both save
 * paths run PrepareSaveFile, convert the current PartnerData to neoXData and then neoXFile, and
 * write it. They then relock the file, clear undo, and record the path in the settings and the
 * recent-file list. Unsaved state is read from the undo stack: CheckFileSaved treats any available
 * undo as unsaved work, so every save or load here ends with undo.InitUndo. Imports turn a neoX or
 * neo7 file into a temporary PartnerData, merge its fonts and layouts into the current data, and
 * register the touched layouts as one undo step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class MainFormNeoXMethod
    {
        // ファイル編集
        public partial class FileEdit
        {
            /// <summary>
            /// Runs a fixed chain of checks on the current partner data and stops at the first
            /// failure, pointing the UI at the offending cell, layout item or table. The order is:
            /// empty preset numbers, total preset count, invalid values, short values, print area
            /// of each child layout, table data, then table row counts. The closing notice appears
            /// only when every check passes.
            /// </summary>
            public void CheckOpenTempFile()
            {
                MainFormNeoX form = MainFormNeoX.GetForm();
                PresetControl presetControl = form.GetPresetControl();
                LayoutControl layoutControl = form.GetLayoutControl();
                PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
                EncodeTransfer et = DataCenter.GetET();
                // This notice is shown before any check runs, so the user sees it even when every
                // check later passes.
                MessageBox.Show(form, MessageRes.NoticeOpenTempFile, PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                int tLayoutId;
                int tPresetNo;
                string tTestColumnNo;
                string tTestVal;
                string tColumnNo;
                // CheckEmptyPresetNo returns false when a preset row has no number and reports
                // that row's layout id and preset number; in that case the method returns at once
                // and no later check runs.
                if (!data.CheckEmptyPresetNo(out tLayoutId, out tPresetNo, DataSystemEnum.None))
                {
                    MessageBox.Show(form, "呼出番号のないデータがあります！", PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Layout tLayout = data.GetLayout(tLayoutId);
                    // Only non-master layouts get a cell error, placed on the "PresetNo" column of
                    // the reported row; for a master layout only the notice is shown.
                    if (!tLayout.IsMasterLayout())
                    {
                        presetControl.SetCellErrorStart(tLayoutId, tPresetNo, "PresetNo");
                    }
                    return;
                }

                // GetAllPresetSize writes the total preset count across the data; a total above
                // 1,000,000 ends the chain with a notice and nothing highlighted, e.g. 1,000,001
                // fails while exactly 1,000,000 passes.
                int tPresetCount = 0;
                data.presetManager.GetAllPresetSize(out tPresetCount);
                if (tPresetCount > 1000000)
                {
                    MessageBox.Show(form, "プリセット件数は最大件数を超えました！", PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else if (!data.CheckAllData(out tLayoutId, out tPresetNo, out tPresetCount, out tTestColumnNo, out tTestVal, DataSystemEnum.None))
                {
                    // CheckAllData reused tPresetCount as one of its out values, so from here on
                    // it holds what that call reported, not the total counted above; that value is
                    // passed on to SetCellErrorStart.
                    MessageBox.Show(form, "プリセットデータに無効なデータがあります！", PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Layout tLayout = data.GetLayout(tLayoutId);
                    // GetLayout can return null for the reported id, so the layout is checked
                    // before IsMasterLayout is called on it.
                    if (tLayout != null)
                    {
                        if (!tLayout.IsMasterLayout())
                        {
                            presetControl.SetCellErrorStart(tLayoutId, tPresetNo, tPresetCount, tTestColumnNo, tTestVal);
                        }
                    }
                }
                else if (!data.CheckAllDataNotFull(out tLayoutId, out tPresetNo, out tColumnNo, DataSystemEnum.None))
                {
                    // CheckAllDataNotFull reports a layout, preset row and column number; the
                    // error cell is addressed by that column number alone, unlike the
                    // invalid-value branch, which also passes a count and value.
                    MessageBox.Show(form, "桁不足なデータがあります！", PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Layout tLayout = data.GetLayout(tLayoutId);
                    if (tLayout != null)
                    {
                        if (!tLayout.IsMasterLayout())
                        {
                            presetControl.SetCellErrorStart(tLayoutId, tPresetNo, tColumnNo);
                        }
                    }
                }
                else
                {
                    // The print-area check is reached only when all preset checks pass; it walks
                    // every non-master layout that has a preset, and each child layout inside it.
                    LayoutList tLayouts = data.GetLayoutList();

                    foreach (Layout tLayout in tLayouts.layouts)
                    {
                        if (tLayout.IsMasterLayout())
                        {
                            continue;
                        }
                        Preset tPreset = data.GetPreset(tLayout.header.id);
                        // A layout without a preset is skipped, since CheckPrintSize is given the
                        // layout's preset to measure items against.
                        if (tPreset == null)
                        {
                            continue;
                        }
                        else
                        {
                            foreach (ChildLayout cLayout in tLayout.childLayouts)
                            {
                                // ToList gives CheckPrintSize its own List of the child layout's
                                // items rather than the items collection itself.
                                List<LayoutItemBase> tAllItems = cLayout.items.ToList();
                                string invalidItemKey;
                                int tInvalidPresetRowNo = 0;
                                // On failure CheckPrintSize reports the key of the item outside
                                // the printable area and the preset row involved. The layout and
                                // child are selected and the item is activated with its properties
                                // shown, then the method returns, so the table checks do not run.
                                if (!cLayout.CheckPrintSize(tAllItems, out invalidItemKey, out tInvalidPresetRowNo, tPreset, et))
                                {
                                    MessageBox.Show(form, "有効印字範囲からはみ出している項目があります！", PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    layoutControl.SelectLayout(tLayout.header.id, cLayout.cid);
                                    LayoutItemBase selectedItem = cLayout.items[invalidItemKey];
                                    if (selectedItem != null)
                                    {
                                        // For an item whose data source is Fix, only the layout
                                        // item and its properties are shown; for other sources the
                                        // preset grid is moved as well.
                                        if (selectedItem.IsDataSource(DataSource.Fix))
                                        {
                                            cLayout.SetActived(selectedItem);
                                            layoutControl.ShowProperty(cLayout);
                                        }
                                        else
                                        {
                                            cLayout.SetActived(selectedItem);
                                            layoutControl.ShowProperty(cLayout);
                                            // If the preset has a column matching the item's id,
                                            // that cell is activated in row tPresetNo; otherwise
                                            // the whole row reported by CheckPrintSize is marked
                                            // instead.
                                            if (tPreset.ContainsColumn(selectedItem.itemBase.id))
                                            {
                                                presetControl.presetPartnerGrid.ClearSelected();
                                                presetControl.presetPartnerGrid.SetActiveCell(tPresetNo, selectedItem.itemBase.id);
                                            }
                                            else
                                            {
                                                presetControl.presetPartnerGrid.ClearSelected();
                                                presetControl.presetPartnerGrid.SetRowState(tInvalidPresetRowNo, true);
                                            }
                                        }
                                    }
                                    return;
                                }
                                // DoEvents lets the form process pending window messages between
                                // child layouts, so the UI keeps redrawing during a long scan.
                                Application.DoEvents();
                            }
                        }
                    }
                    // Table checks run only after every layout passes; CheckAllTable reports the
                    // id of a table with invalid data, and that table is opened in the table
                    // editor.
                    int tableId = 0;
                    if (!data.tableManager.CheckAllTable(out tableId, et))
                    {
                        MessageBox.Show(form, "テーブルに無効なデータがあります。", PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        form.method.tableEdit.SetTable(data.tableManager.GetTable(tableId));
                    }
                    else if (!data.tableManager.CheckAllTableRowCount(out tableId))
                    {
                        // The 30000 here is only formatted into the message text; the limit
                        // applied is whatever CheckAllTableRowCount tests.
                        MessageBox.Show(form, string.Format("レコード数は{0}件を超えました！", 30000), PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        form.method.tableEdit.SetTable(data.tableManager.GetTable(tableId));
                    }
                    else
                        MessageBox.Show(form, "無効なデータを自動修正しました。上書き保存してください。", PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            /// <summary>
            /// Saves over the current file. It switches to SaveFileAsNewFile when there is no
            /// current name or the name is not a neoX file, and to a save-as with the default
            /// caption when the current file cannot be written. It returns false when preparation
            /// fails or any step throws.
            /// </summary>
            public bool SaveFile()
            {
                MainFormNeoX form = MainFormNeoX.GetForm();
                form.GetLayoutControl().HideAllSelectLayout();
                if (OpenFileManager.currentFileName == "" || !FileSetting.IsNeoXFile(OpenFileManager.currentFileName))
                {
                    return SaveFileAsNewFile();
                }
                // A current file that cannot be written is not overwritten; after the error the
                // save-as dialog is offered with PartnerRes.AutoFileCaption as the suggested name.
                if (!OpenFileManager.IsEnableWriteCurrentFile())
                {
                    MessageBox.Show(form, MessageRes.FileReadOnly3, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return SaveFileAsNewFile(PartnerRes.AutoFileCaption);
                }
                bool tIsCopyDbPrinterData;
                // PrepareSaveFile decides whether database printer data is copied into the output;
                // a false result stops the save before the cursor changes or anything is written.
                if (!PrepareSaveFile(out tIsCopyDbPrinterData))
                {
                    return false;
                }

                form.Cursor = Cursors.WaitCursor;
                try
                {
                    // The lock on the current file is released before the same path is rewritten,
                    // and LockCurrentFile takes it again only after the write and title reset
                    // succeed.
                    OpenFileManager.UnlockCurrentFile();
                    DataCenter data = DataCenter.GetData();
                    PartnerData pdata = data.GetCurrentPartnerData();
                    pdata.layoutManager.ResetItemAllOutLabel();
                    // The conversion runs in a fixed order: convert to neoXData with the shared
                    // encoder, register it through AddAPrinterData, serialize to neoXFile, then
                    // write under the name from GetANeoXFileName.
                    neoXData ndata = pdata.ToNeoXData(data.et, tIsCopyDbPrinterData);
                    data.AddAPrinterData(ndata);
                    neoXFile nfile = ndata.WriteToNeoXFile(data.et);
                    // GetANeoXFileName maps the current name to the name that is written;
                    // SaveFileAsNewFile uses the same mapping for its suggested file name.
                    string currentFileName = OpenFileManager.GetANeoXFileName(OpenFileManager.currentFileName);
                    nfile.Write(currentFileName, data.et);
                    string currectDir = new FileInfo(currentFileName).Directory.FullName;
                    // The folder is remembered only when it differs from
                    // PartnerPath.GetExeSamplePath(), so saving into that folder leaves the
                    // dialogs' starting folder unchanged.
                    if (currectDir != PartnerPath.GetExeSamplePath())
                    {
                        FileSetting.currentPath = new FileInfo(currentFileName).Directory.FullName;
                        FileSetting.Write();
                    }
                    MainFormNeoX.GetForm().ResetTitle();
                    OpenFileManager.LockCurrentFile();
                    // Clearing undo is what makes CheckFileSaved report the file as saved from now
                    // on.
                    undo.InitUndo();

                    AutoSaveFile.AutoSaveWidthLock(currentFileName);
                    // The recent-file settings are read before AddFile and written after it, so
                    // the entry is added to the list as currently stored rather than to an older
                    // in-memory copy.
                    RecentFileListSetting.Read();
                    RecentFileList.AddFile(currentFileName);
                    RecentFileListSetting.Write();
                }
                catch (Exception ex)
                {
                    // On any exception the cursor is restored, the message is shown, the ribbon is
                    // reset and false is returned; the current file is left unlocked if the
                    // failure came after UnlockCurrentFile.
                    form.Cursor = Cursors.Default;
                    MessageBox.Show(form, ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                    return false;
                }
                form.Cursor = Cursors.Default;
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                return true;
            }
            /// <summary>
            /// Asks for a target path and saves there, making it the current file. defaultFileName
            /// is used only when no file is open, and an empty value falls back to
            /// PartnerRes.AutoFileCaption.
            /// </summary>
            public bool SaveFileAsNewFile(string defaultFileName = "")
            {
                bool isCopyDbPrinterData;
                // Preparation runs before the dialog, so a failed check ends the call before the
                // user is asked for a name.
                if (!PrepareSaveFile(out isCopyDbPrinterData))
                {
                    return false;
                }
                else
                {
                    try
                    {
                        MainFormNeoX form = MainFormNeoX.GetForm();
                        form.GetLayoutControl().HideAllSelectLayout();
                        SaveFileDialog saveFileDialog = new SaveFileDialog();
                        saveFileDialog.AddExtension = true;
                        // Only .lp10 is offered, and AddExtension appends it when the typed name
                        // has no extension.
                        saveFileDialog.Filter = "neo-10 Data File(*.lp10)|*.lp10";
                        // Settings are read again here so InitialDirectory uses the folder last
                        // stored by FileSetting.Write.
                        FileSetting.Read();
                        if (FileSetting.currentPath != "")
                        {
                            saveFileDialog.InitialDirectory = FileSetting.currentPath;
                        }
                        if (OpenFileManager.currentFileName == "")
                        {
                            if (defaultFileName == "")
                            {
                                saveFileDialog.FileName = PartnerRes.AutoFileCaption;
                            }
                            else
                            {
                                saveFileDialog.FileName = defaultFileName;
                            }
                        }
                        else
                        {
                            // When a file is open, the suggestion is its neoX name with the folder
                            // stripped, so the starting folder still comes from InitialDirectory.
                            string tNewFileName = OpenFileManager.GetANeoXFileName(OpenFileManager.currentFileName);
                            saveFileDialog.FileName = Path.GetFileName(tNewFileName);
                        }
                        bool isFileSelected = false;
                        // The dialog is shown again until the user cancels or picks a writable
                        // path; a read-only choice shows an error and resets the suggestion to
                        // PartnerRes.AutoFileCaption.
                        while (true)
                        {
                            PartnerUltraGrid.isSaveAsFile = true;
                            if (saveFileDialog.ShowDialog(form) != DialogResult.OK)
                            {
                                break;
                            }
                            if (OpenFileManager.IsEnableWrite(saveFileDialog.FileName))
                            {
                                isFileSelected = true;
                                break;
                            }
                            MessageBox.Show(form, MessageRes.FileReadOnly3, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            saveFileDialog.FileName = PartnerRes.AutoFileCaption;
                        }
                        // This branch follows the same convert-and-write order as SaveFile, but
                        // writes to the chosen name.
                        if (isFileSelected)
                        {
                            form.Cursor = Cursors.WaitCursor;
                            OpenFileManager.UnlockCurrentFile();
                            DataCenter data = DataCenter.GetData();
                            PartnerData pdata = data.GetCurrentPartnerData();
                            pdata.layoutManager.ResetItemAllOutLabel();
                            neoXData ndata = pdata.ToNeoXData(data.et, isCopyDbPrinterData);
                            data.AddAPrinterData(ndata);
                            neoXFile nfile = ndata.WriteToNeoXFile(data.et);
                            string currentFileName = saveFileDialog.FileName;
                            nfile.Write(currentFileName, data.et);

                            // The chosen name becomes the current file before ResetTitle and
                            // LockCurrentFile, so both act on the new path.
                            OpenFileManager.currentFileName = currentFileName;
                            string currectDir = new FileInfo(currentFileName).Directory.FullName;
                            if (currectDir != PartnerPath.GetExeSamplePath())
                            {
                                FileSetting.currentPath = currectDir;
                                FileSetting.Write();
                            }
                            MainFormNeoX.GetForm().ResetTitle();
                            OpenFileManager.LockCurrentFile();
                            undo.InitUndo();

                            AutoSaveFile.AutoSaveWidthLock(OpenFileManager.currentFileName);
                            RecentFileListSetting.Read();
                            RecentFileList.AddFile(OpenFileManager.currentFileName);
                            RecentFileListSetting.Write();
                            form.Cursor = Cursors.Default;
                        }
                        // The ribbon reset and the true result are reached both when a file was
                        // written and when the dialog was cancelled.
                        MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // On an exception the cursor is restored, the message is shown and false
                        // is returned.
                        MainFormNeoX.GetForm().Cursor = Cursors.Default;
                        MessageBox.Show(MainFormNeoX.GetForm(), ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            /// <summary>
            /// Starts a new file after giving the user the chance to save; Cancel, or a failed
            /// save, ends it with nothing changed. While NewLabelForm is open, the current data
            /// holds a fresh PartnerLabelManager, and the user's own manager is kept in a local
            /// variable.
            /// </summary>
            public void NewFile()
            {
                if (!SaveCurrentFile())
                    return;
                MainFormNeoX.GetForm().GetLayoutControl().HideAllSelectLayout();
                MainFormNeoX form = MainFormNeoX.GetForm();
                DataCenter data = DataCenter.GetData();
                PartnerData currentPartnerData = data.GetCurrentPartnerData();
                EncodeTransfer et = DataCenter.GetET();
                // This reference to the user's label manager is what gets restored on cancel or
                // disposed on OK.
                PartnerLabelManager labelManager = currentPartnerData.labelManager;
                //新規作成では標準帳票のラベルマネージャを持たして起動する。ユーザー帳票のラベルマネージャは隠しておく
                currentPartnerData.labelManager = new PartnerLabelManager();
                using NewLabelForm newLabelForm = new NewLabelForm();
                newLabelForm.isKeyEsc = false;
                newLabelForm.isNewFile = true;
                newLabelForm.isRunFirst = false;
                // On OK, the kept manager is disposed and replaced by a copy of the one filled in
                // the dialog. The old PartnerData is then disposed and removed, and a new Std
                // PartnerData takes the copy, with the copy's owner set to it.
                if (newLabelForm.ShowDialog(form) == DialogResult.OK)
                {
                    //新規ファイルの作成OK
                    PartnerData oldData = data.GetCurrentPartnerData();
                    labelManager.Dispose();
                    // The copy is taken before oldData is disposed, so the new file keeps the
                    // labels chosen in the dialog.
                    labelManager = currentPartnerData.labelManager.Copy();
                    oldData.Dispose();
                    data.RemovePartnerData(oldData.guid);

                    PartnerData pdata = data.NewPartnerData(true, DataSystemEnum.Std);
                    pdata.labelManager = labelManager;
                    labelManager.owner = pdata;
                    // Every child of the new current layout gets the gid and free-size flag of the
                    // first label in the manager.
                    Layout currentLayout = pdata.layoutManager.GetCurrentLayout();
                    foreach (ChildLayout l in currentLayout.childLayouts)
                    {
                        l.header.labelGid = pdata.labelManager.labels[0].label.gid;
                        l.header.isFreeSize = pdata.labelManager.labels[0].label.isFreesizeLabel;
                        // A free-size child is put into free-size editing and printed as PeelOff
                        // with cutPage 1, and the layout caption is computed from the layout.
                        if (l.header.isFreeSize)
                        {
                            l.freeSize.SetEditting(true);
                            currentLayout.header.caption =
                                pdata.layoutManager.GetLayoutCaption(
                                    currentLayout, DataCenter.GetET(),
                                    pdata.currentSystemId);
                            l.printSetting.printMode = neoXPrintMode.PeelOff;
                            l.printSetting.cutPage = 1;
                        }
                    }

                    // The caption is computed again from the first child's label, the layout type
                    // and id, the free-size and free-barcode flags and the data system, replacing
                    // any caption set in the loop.
                    currentLayout.header.caption = pdata.layoutManager.GetLayoutCaption(
                        currentLayout.childLayouts[0].GetLabel(),
                        currentLayout.header.type,
                        currentLayout.header.id,
                        currentLayout.childLayouts[0].header.isFreeSize,
                        currentLayout.childLayouts[0].header.isFreeBarcode,
                        et,
                        currentLayout.header.dataSystem);
                    // After loading, undo is cleared and the ribbon and read-only UI are reset;
                    // the file is unlocked and the name cleared, so the next SaveFile goes through
                    // SaveFileAsNewFile.
                    form.LoadPartnerData(pdata);
                    undo.InitUndo();
                    form.ResetRibbonToolBarButton();
                    form.SetReadOnlyUI();
                    OpenFileManager.UnlockCurrentFile();
                    OpenFileManager.currentFileName = "";
                    form.ResetTitle();
                }
                else
                {
                    // On cancel the user's label manager goes back onto the current data, and the
                    // temporary one created for the dialog is simply dropped.
                    currentPartnerData.labelManager = labelManager;
                }
            }

            /// <summary>
            /// A file counts as saved exactly when the undo stack has nothing to undo; any undoable
            /// edit counts as unsaved.
            /// </summary>
            public bool CheckFileSaved()
            {
                bool isSaved = true;
                isSaved = !MainUndo.GetUndo().IsEnableUndo();
                return isSaved;
            }

            /// <summary>
            /// Returns NoSave without asking when nothing is unsaved. Otherwise it asks
            /// Yes/No/Cancel, naming the file without its extension, or the default caption when
            /// the file is unnamed. Any dialog result other than Yes or No counts as Cancel.
            /// </summary>
            public CloseFileEnum CheckCloseFile()
            {
                if (CheckFileSaved())
                {
                    return CloseFileEnum.NoSave;
                }
                string s;
                if (string.IsNullOrEmpty(OpenFileManager.currentFileName))
                {
                    s = string.Format(MessageRes.FileChanged2, PartnerRes.AutoFileCaption);
                }
                else
                {
                    s = string.Format(MessageRes.FileChanged1, Path.GetFileNameWithoutExtension(OpenFileManager.currentFileName));
                }
                switch (MessageBox.Show(MainFormNeoX.GetForm(), s, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        return CloseFileEnum.Save;
                    case DialogResult.No:
                        return CloseFileEnum.NoSave;
                    case DialogResult.Cancel:
                        return CloseFileEnum.Cancel;
                    default:
                        return CloseFileEnum.Cancel;
                }
            }

            /// <summary>
            /// True means the caller may go on: the file was saved through SaveFile or the user
            /// declined to save. False means the user cancelled or the save failed.
            /// </summary>
            public bool SaveCurrentFile()
            {
                switch (CheckCloseFile())
                {
                    case CloseFileEnum.Save:
                        return SaveFile();
                    case CloseFileEnum.NoSave:
                        return true;
                    case CloseFileEnum.Cancel:
                        return false;
                    default:
                        return false;
                }
            }

            /// <summary>
            /// Imports a file chosen in OpenFileForm in import mode, with only one file selectable.
            /// </summary>
            public void ImportFileByOpenFileForm()
            {
                MainFormNeoX form = MainFormNeoX.GetForm();
                form.GetLayoutControl().HideAllSelectLayout();
                using OpenFileForm openFileDialog = new OpenFileForm();
                openFileDialog.isImport = true;
                OpenFileFormSetting.Read();
                // A stored size of zero or less falls back to the main form's size, e.g. a
                // formWidth of 0 gives the dialog form.Width.
                openFileDialog.Width = OpenFileFormSetting.formWidth > 0 ? OpenFileFormSetting.formWidth : form.Width;
                openFileDialog.Height = OpenFileFormSetting.formHeight > 0 ? OpenFileFormSetting.formHeight : form.Height;
                FileSetting.Read();
                if (FileSetting.currentPath != "")
                {
                    openFileDialog.InitialDirectory = FileSetting.currentPath;
                }
                openFileDialog.Multiselect = false;
                if (openFileDialog.ShowDialog(form) == DialogResult.OK)
                {
                    string fileName = openFileDialog.FileName;
                    // The call does nothing further if the returned name is empty or the file no
                    // longer exists; otherwise tooltips are hidden on every partner data before
                    // the import.
                    if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
                    {
                        form.Cursor = Cursors.WaitCursor;
                        DataCenter data = DataCenter.GetData();
                        foreach (PartnerData pdata in data.partnerDatas)
                        {
                            pdata.layoutManager.HideAllTextToolTip();
                        }
                        string message;
                        List<string> infoMsgs = new List<string>();
                        // The layout ids picked in the dialog limit what is imported, and -1 is
                        // passed as the insert position. On failure the error text is prefixed
                        // with MessageRes.FileOpenError unless it already contains it.
                        if (!ImportFile(fileName, out message, openFileDialog.importLayoutIds, -1, infoMsgs))
                        {
                            MessageBox.Show(MainFormNeoX.GetForm(), message.IndexOf(MessageRes.FileOpenError) < 0 ? MessageRes.FileOpenError + "\r\n" + message : message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            if (infoMsgs.Count > 0)
                            {
                                string msg = "";
                                // Informational messages from the import are joined with CRLF and
                                // shown together in one notice.
                                infoMsgs.ForEach(s =>
                                {
                                    msg += s + "\r\n";
                                });
                                MessageBox.Show(MainFormNeoX.GetForm(), msg, PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        form.Cursor = Cursors.Default;
                        // The first collection queues finalizable objects,
                        // WaitForPendingFinalizers runs their finalizers, and the second
                        // collection reclaims what those finalizers released.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                    }
                }
                else
                {
                    // When the dialog is cancelled, the current data's fonts are reloaded and
                    // DeleteOtherUserAndCustomFontFile runs before memory is collected.
                    DataCenter.GetData().GetCurrentPartnerData().fontManager.ReloadDLLUserAndCustomFont();
                    DataCenter.GetData().GetCurrentPartnerData().fontManager.DeleteOtherUserAndCustomFontFile();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }

            /// <summary>
            /// Reads a neoX, neo7 standard or neo7 FA4 file into a temporary PartnerData. It then
            /// merges all of it when importLayoutIds is null, or only the listed layouts at
            /// insertPosId otherwise. Every failure is caught and returned as false with the
            /// message in err, which is "" on success. For any other file type ndata stays null;
            /// only the font merge and view refresh run, and the method returns true.
            /// </summary>
            public bool ImportFile(string fileName, out string err,
                List<int> importLayoutIds = null, int insertPosId = -1, List<string> infoMsgs = null)
            {
                EncodeTransfer et = DataCenter.GetET();
                err = "";
                // This list collects every layout changed by the import, so the whole import can
                // be undone as one step.
                List<IUndoData> undoObjs = new List<IUndoData>();
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                PartnerData ndata = null;
                try
                {
                    if (FileSetting.IsNeoXFile(fileName))
                    {
                        neoXFile file = new neoXFile();
                        bool isPasswordSet;
                        file.Read(fileName, et, out isPasswordSet);
                        // CheckFileOpen returns a non-empty message when the file may not be
                        // opened, based on the password flag and header; throwing it sends the
                        // text out through err.
                        string checkResult = FileOpen.CheckFileOpen(isPasswordSet, file.header);
                        if (!string.IsNullOrEmpty(checkResult))
                        {
                            throw new Exception(checkResult);
                        }
                        neoXData idata = new neoXData();
                        idata.ReadFromNeoXFile(file, et);
                        ndata = new PartnerData();
                        ndata.FromNeoXData(idata, et);
                        ndata.layoutManager.InitDiscountLayoutInputItemAndPreset(et);
                        ndata.et = et;
                    }
                    else if (FileSetting.IsNeo7StdFile(fileName) || FileSetting.IsNeo7FA4File(fileName))
                    {
                        neo7File file = new neo7File();
                        file.Read(fileName, et);
                        neo7Data idata = new neo7Data();
                        idata.ReadFromNeo7File(file, et);
                        // The neo7 content must pass the conversion check before anything is
                        // converted.
                        string checkResult = neo7Data.ToNeoXDataCheck.CheckAll(idata);
                        if (!string.IsNullOrEmpty(checkResult))
                        {
                            throw new Exception(checkResult);
                        }
                        // FA4 files are checked as if they were a password-free neoX file with the
                        // Teltavik data system, so the same open rules apply to them.
                        if (FileSetting.IsNeo7FA4File(fileName))
                        {
                            string checkResult2 = FileOpen.CheckFileOpen(false, new neoXFileHeader()
                            {
                                dataSystem = DataSystemEnum.Teltavik
                            });
                            if (!string.IsNullOrEmpty(checkResult2))
                            {
                                throw new Exception(checkResult2);
                            }
                        }
                        // The neo7 data is converted to neoXData first, then goes through the same
                        // PartnerData steps as the neoX branch.
                        neoXData dataToIn = new neoXData();
                        dataToIn.FromNeo7Data(idata);
                        ndata = new PartnerData();
                        ndata.FromNeoXData(dataToIn, et);
                        ndata.layoutManager.InitDiscountLayoutInputItemAndPreset(et);
                        ndata.et = et;
                    }
                    if (ndata != null)
                    {
                        pdata.fontManager.ReloadDLLUserAndCustomFont();
                        pdata.fontManager.ResetUserCustumFontOrder(false, false, et);
                        if (importLayoutIds == null)
                        {
                            // For a full merge, when the imported font manager's IsChangeUserFont
                            // returns true, the twelve layout types below are added to the current
                            // data from its master layouts before fonts and data are merged.
                            if (ndata.fontManager.IsChangeUserFont(et))
                            {
                                pdata.AddLayoutFromMasterLayout(LayoutType.neo10Label);
                                pdata.AddLayoutFromMasterLayout(LayoutType.LabelWithBackgroundImage);
                                pdata.AddLayoutFromMasterLayout(LayoutType.Graph57);
                                pdata.AddLayoutFromMasterLayout(LayoutType.Table57);
                                pdata.AddLayoutFromMasterLayout(LayoutType.Template57);
                                pdata.AddLayoutFromMasterLayout(LayoutType.neo10Preset);
                                pdata.AddLayoutFromMasterLayout(LayoutType.neo10StretchPreset);
                                pdata.AddLayoutFromMasterLayout(LayoutType.ReceipePreset);
                                pdata.AddLayoutFromMasterLayout(LayoutType.StretchReceipePreset);
                                pdata.AddLayoutFromMasterLayout(LayoutType.SealPreset);
                                pdata.AddLayoutFromMasterLayout(LayoutType.PriceListPreset);
                                pdata.AddLayoutFromMasterLayout(LayoutType.DiscountLabel);
                            }
                            pdata.fontManager.MergeUserFont();
                            // The imported user font files and then custom font files are cloned
                            // into the current data before MergPartnerbData fills undoObjs and
                            // infoMsgs.
                            pdata.fontManager.CloneUserCustomFont(ndata.fontManager.GetAllUserFontFileInfo(false));
                            pdata.fontManager.CloneUserCustomFont(ndata.fontManager.GetAllCustomFontFileInfo(false));
                            neoXData.MergPartnerbData(pdata, ndata, et, out undoObjs, infoMsgs);
                        }
                        else
                        {
                            pdata.layoutManager.ImportLayouts(ndata, importLayoutIds, et, out undoObjs, insertPosId, infoMsgs);
                        }
                        // After either path, every non-master layout's preset list is checked
                        // against its preset.
                        foreach (Layout l in pdata.layoutManager.layouts)
                        {
                            if (l.IsMasterLayout())
                            {
                                continue;
                            }
                            l.CheckPresetList(pdata.GetPreset(l.header.id), et);
                        }
                        // The imported file is added to the recent list, but
                        // OpenFileManager.currentFileName is not changed, so the import does not
                        // become the current file.
                        string currentFileName = fileName;
                        MainFormNeoX.GetForm().ResetTitle();
                        RecentFileListSetting.Read();
                        RecentFileList.AddFile(currentFileName);
                        RecentFileListSetting.Write();
                    }
                    // MergAllUserFont runs for every import and returns the ids of layouts whose
                    // fonts changed; each is added to undoObjs once, so one undo step also covers
                    // the font changes.
                    List<int> changedFontLayouts = pdata.fontManager.MergAllUserFont();
                    pdata.fontManager.DeleteOtherUserAndCustomFontFile();
                    foreach (int layoutId in changedFontLayouts)
                    {
                        Layout l = pdata.GetLayout(layoutId);
                        if (!undoObjs.Contains(l))
                        {
                            undoObjs.Add(l);
                        }
                    }
                    // An undo entry is registered only when something changed, while the preset
                    // view is refreshed on every successful call.
                    if (undoObjs.Count > 0)
                    {
                        MainFormNeoX.GetForm().method.undo.ImportLayouts(undoObjs);
                    }
                    MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView();
                }
                catch (Exception ex)
                {
                    // On failure, DeleteOtherUserAndCustomFontFile and the ribbon reset run before
                    // the exception text is returned through err.
                    pdata.fontManager.DeleteOtherUserAndCustomFontFile();
                    MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                    err = ex.Message;
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Imports one table file into the current data. The table is named after the file, cut
            /// by et.SubString to 32, and tagged with the current system id. A store table replaces
            /// the existing store table once confirmed, and only if no layout uses it; any other
            /// table is added under a unique caption. The result is then validated, and any
            /// exception rolls the table list back.
            /// </summary>
            public void ImportTable()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                MainFormNeoX form = MainFormNeoX.GetForm();
                PresetControl presetControl = form.GetPresetControl();
                LayoutControl layoutControl = form.GetLayoutControl();

                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = PartnerRes.TableFile;
                // If the user cancels the plain OpenFileDialog, the method ends with nothing
                // changed.
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    Table oldTable = null;
                    Table importTable = null;
                    try
                    {
                        string importFileName = openFileDialog.FileName;
                        Table imTable = new Table();
                        List<PartnerImage> imBitmaps = new List<PartnerImage>();
                        List<PartnerImage> bitmaps2 = new List<PartnerImage>();
                        imTable.ReadFromFile(importFileName, out imBitmaps, out bitmaps2, et);

                        FileInfo fileInfo = new FileInfo(importFileName);
                        string tableName = Path.GetFileNameWithoutExtension(fileInfo.Name);
                        tableName = et.SubString(tableName, 32);
                        imTable.header.caption = tableName;
                        imTable.header.isManualId = false;
                        imTable.header.dataSystemId = pdata.currentSystemId;
                        bool isUndoTable = false;
                        if (imTable.IsStoreTable())
                        {
                            // Only the first existing store table found becomes the candidate for
                            // replacement.
                            Table oTable = null;
                            foreach (Table t in pdata.tableManager.tables)
                            {
                                if (t.IsStoreTable())
                                {
                                    oTable = t;
                                    break;
                                }
                            }
                            if (oTable == null)
                            {
                                pdata.tableManager.AddTable(imTable);
                                importTable = imTable;
                                importTable.owner = pdata.tableManager;
                            }
                            else
                            {
                                // No is the default button; these returns and the ones below leave
                                // the table list untouched, because nothing has been removed yet.
                                if (MessageBox.Show(MessageRes.ReplaceStoreInfoTable, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                                {
                                    return;
                                }
                                foreach (Layout l in pdata.layoutManager.layouts)
                                {
                                    // Replacement is refused when a table layout links to the old
                                    // table's id, or when any item in any child layout uses it as
                                    // its table or extended table data source.
                                    if (l.IsTableLayout() && l.header.linkTableId == oTable.header.id)
                                    {
                                        MessageBox.Show(MessageRes.ReplaceStoreInfoTableError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return;
                                    }

                                    foreach (ChildLayout cl in l.childLayouts)
                                    {
                                        List<LayoutItemBase> items = cl.items.ToList();
                                        foreach (LayoutItemBase item in items)
                                        {
                                            if (item.IsDataSource(DataSource.Table) || item.IsExtendDataSource(DataSource.Table))
                                            {
                                                if (item.itemBase.tableId == oTable.header.id)
                                                {
                                                    MessageBox.Show(MessageRes.ReplaceStoreInfoTableError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                }
                                // oldTable is remembered so the catch block can put it back; the
                                // new table takes the old partnerId and is added with its own
                                // header id through the two-argument AddTable.
                                oldTable = oTable;
                                imTable.partnerId = oldTable.partnerId;
                                importTable = imTable;
                                importTable.owner = pdata.tableManager;

                                pdata.tableManager.tables.Remove(oTable);
                                pdata.tableManager.AddTable(imTable, imTable.header.id);
                                isUndoTable = true;
                            }
                        }
                        else
                        {
                            // If any existing table already has this caption,
                            // DifferenceText.GetDifferenceText derives one not in the caption
                            // list; an empty result keeps the file-based caption.
                            string searchName = imTable.header.caption;
                            bool isCaptionDup = false;
                            List<string> captions = new List<string>();
                            foreach (Table t in pdata.tableManager.tables)
                            {
                                if (t.header.caption == searchName)
                                {
                                    isCaptionDup = true;
                                }
                                captions.Add(t.header.caption);
                            }
                            if (isCaptionDup)
                            {
                                searchName = DifferenceText.GetDifferenceText(searchName, captions, et);
                                if (searchName != "")
                                {
                                    imTable.header.caption = searchName;
                                }
                            }
                            pdata.tableManager.AddTable(imTable);
                            importTable = imTable;
                            importTable.owner = pdata.tableManager;
                        }
                        if (importTable != null)
                        {
                            bool success2 = true;
                            // The new table must have 1 to 16 fields, a non-negative id and every
                            // field size from 1 to 2000, e.g. 17 fields or a fieldSize of 0 fails.
                            // A bare exception sends a failure into the rollback below.
                            if (importTable.fields.Count < 1 || importTable.fields.Count > 16)
                            {
                                success2 = false;
                            }
                            if (importTable.header.id < 0)
                            {
                                success2 = false;
                            }
                            foreach (neoXTableField f in importTable.fields)
                            {
                                if (f.fieldSize <= 0 || f.fieldSize > 2000)
                                {
                                    success2 = false;
                                    break;
                                }
                            }
                            if (!success2)
                            {
                                throw new Exception();
                            }
                        }

                        // The two image lists read with the table are added through separate
                        // helpers; pdata is passed by ref to both.
                        AddTableImage(imTable, bitmaps2, ref pdata);
                        AddTableGraphicImage(imTable, imBitmaps, ref pdata);
                        // A replacement is recorded as a ModifyTable undo step, and a new table as
                        // AddSingleTable.
                        if (isUndoTable)
                        {
                            undo.ModifyTable(imTable, pdata.tableManager.tableOrder, pdata.imageManager);
                        }
                        else
                        {
                            undo.AddSingleTable(imTable, pdata.tableManager.tableOrder, pdata.imageManager);
                        }

                        MessageBox.Show(string.Format("テーブル「{0}」をインポートしました。", imTable.header.caption), PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        form.GetRibbon().data.RefreshTableMenu();
                        form.ResetTitle();
                        form.GetMainStatusBar().SetAllStatus();
                    }
                    catch
                    {
                        // The rollback removes the imported table and re-adds the old one, which
                        // List.Add places at the end of the list. The menu is refreshed only if
                        // the list changed, and every failure shows the same
                        // MessageRes.FileOpenError.
                        bool isNeedRefreshTableMenu = false;
                        if (importTable != null)
                        {
                            pdata.tableManager.tables.Remove(importTable);
                            isNeedRefreshTableMenu = true;
                        }
                        if (oldTable != null)
                        {
                            pdata.tableManager.tables.Add(oldTable);
                            isNeedRefreshTableMenu = true;
                        }
                        if (isNeedRefreshTableMenu)
                        {
                            form.GetRibbon().data.RefreshTableMenu();
                        }
                        MessageBox.Show(MessageRes.FileOpenError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }
    }
}
