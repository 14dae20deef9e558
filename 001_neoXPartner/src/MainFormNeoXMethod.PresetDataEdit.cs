/*
 * Handles the menu commands for presets, data settings and data checks. Most methods fetch the
 * main form singleton, its preset control and the current partner data and layout when called,
 * rather than holding them. PresetEdit passes sort, find and row commands on to the preset
 * control. It also rebuilds the per-layout presets from the combined table edited in the
 * preset-group dialog. DataEdit applies a new preset-number length and the shared tax-decimal
 * setting to every layout. OptionCheck places and opens progress forms that check or set data
 * across layouts. Changed layouts, presets and settings are gathered into undo lists and handed to
 * an UndoMethod, sometimes on a worker thread.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using neoXPartner;
using SkiaSharp;
using System.IO;
using Ionic.Zip;

#region Using directives using directives.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using System.Threading.Tasks;
using System.Windows.Forms;


using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Microsoft.VisualBasic;

#endregion
namespace neoXPartner
{
    public partial class MainFormNeoXMethod
    {
        public partial class LayoutEdit
        {
            internal sealed partial class FontCopyTask
            {
                /// <summary>
                /// Copies every user font and every custom font of pd into pdata. Each font record
                /// is copied and given a new file name from pdata's font manager. The font file is
                /// then copied to that name, and the record is added to pdata's matching list and
                /// loaded. The reload runs first, so the added fonts go into pdata's freshly
                /// reloaded lists. File.Copy without an overwrite flag throws if the target file
                /// already exists, which stops the loop part-way.
                /// </summary>
                internal void CopyFonts()
                {
                    pdata.fontManager.ReloadDLLUserAndCustomFont();
                    bool modify = false;
                    pd.fontManager.userFontManager.fonts.ForEach(f =>
                    {
                        CreateFontDataType newFont = f.Copy();
                        newFont.fileName = pdata.fontManager.GetANewFontFileFullName();
                        File.Copy(f.fileName, newFont.fileName);
                        pdata.fontManager.userFontManager.fonts.Add(newFont);
                        pdata.fontManager.LoadFont(newFont.fileName);
                        modify = true;
                    });
                    pd.fontManager.customFontManager.fonts.ForEach(f =>
                    {
                        FontFileId newFont = f.Copy();
                        newFont.fileName = pdata.fontManager.GetANewFontFileFullName();
                        File.Copy(f.fileName, newFont.fileName);
                        pdata.fontManager.customFontManager.fonts.Add(newFont);
                        pdata.fontManager.LoadFont(newFont.fileName);
                        modify = true;
                    });
                }
            }
        }

        /// <summary>
        /// Editing commands for the preset grid. Every command asks the main form for the current
        /// preset control at call time, so it acts on whatever preset is shown then.
        /// </summary>
        public class PresetEdit
        {
            /// <summary>
            /// Receives the undo list built when ManagerPreset rewrites presets.
            /// </summary>
            private UndoMethod undo = null;

            public PresetEdit(UndoMethod undo)
            {
                this.undo = undo;
            }

            public void FindData()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();
                pstC.FindAndReplace();
            }

            public void Sort()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();

                pstC.CustSortPreset();
            }

            /// <summary>
            /// The four Asc/Dsc methods differ only in sort direction and in the global
            /// MainSetting.isPresetSortNumber flag. The flag is set before the sort call and stays
            /// set afterwards, so it keeps the last chosen mode for any later code that reads it.
            /// </summary>
            public void AscText()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();

                MainSetting.isPresetSortNumber = false;
                pstC.SortPresetAsc();
            }

            public void AscNumber()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();

                MainSetting.isPresetSortNumber = true;
                pstC.SortPresetAsc();
            }

            public void DscText()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();

                MainSetting.isPresetSortNumber = false;
                pstC.SortPresetDec();
            }

            public void DscNumber()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();

                MainSetting.isPresetSortNumber = true;
                pstC.SortPresetDec();
            }

            public void InsertRow()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();

                pstC.InsertRow();
            }

            public void DeleteRow()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();

                pstC.DeleteRow();
            }

            /// <summary>
            /// InsertRowHead, InsertRowTail and InsertRowCurrent choose where rows go: at the head,
            /// at the tail or at the current position of the preset control.
            /// </summary>
            public void InsertRowHead()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();
                pstC.AddRowsInHead();
            }

            public void InsertRowTail()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();
                pstC.AddRowsInTail();
            }

            public void InsertRowCurrent()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();
                pstC.AddRows();
            }

            /// <summary>
            /// Opens the print-preset dialog for the current layout. An OK result triggers no
            /// further work in this method.
            /// </summary>
            public void PrintPreset()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();

                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();

                Layout lyt = pd.layoutManager.GetCurrentLayout();

                PrintPresetForm frm = new PrintPresetForm();
                frm.Lyt = lyt;
                if (frm.ShowDialog() == DialogResult.OK)
                {
                }
            }


            /// <summary>
            /// Opens the preset-group dialog on a copy of the group manager and the presets, then
            /// applies the edits only if the password manager allows preset editing. A group change
            /// replaces the manager. A preset change clears the preset of each none or print layout
            /// and refills it from the dialog's combined table, sending each row to its layout by
            /// the lytId column. Undo is recorded on a worker thread, and the view is refreshed at
            /// the end in every case.
            /// </summary>
            public void ManagerPreset(bool isOnlinePrint)
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                Layout lyt = pdata.layoutManager.GetCurrentLayout();

                PresetGroupForm frm = new PresetGroupForm(isOnlinePrint);
                List<IUndoData> undoList = new List<IUndoData>();
                // The dialog edits a copy, so nothing reaches pdata until the modified flags are
                // checked below.
                frm.PgMng = pdata.presetGroupManager.Copy();

                AllPresetFormSetting.Read();
                // All four stored values equal to -1 means no saved placement. The dialog is then
                // centred on the main form and given its size. Otherwise the saved position and
                // size are restored.
                if ((AllPresetFormSetting.formX == -1) && (AllPresetFormSetting.formY == -1) && (AllPresetFormSetting.formWidth == -1) && (AllPresetFormSetting.formHeight == -1))
                {
                    frm.StartPosition = FormStartPosition.CenterParent;
                    frm.Size = mfrm.Size;
                }
                else
                {
                    frm.StartPosition = FormStartPosition.Manual;
                    frm.Left = AllPresetFormSetting.formX;
                    frm.Top = AllPresetFormSetting.formY;
                    frm.Width = AllPresetFormSetting.formWidth;
                    frm.Height = AllPresetFormSetting.formHeight;
                }


                // The dialog result is not checked; only its PresetModified and
                // PresetGroupModified flags decide what is applied.
                frm.ShowDialog();

                mfrm.Cursor = Cursors.WaitCursor;

                #region データによっては激遅なので
                // Read now because frm may be disposed and set to null inside the preset branch,
                // before the column offset is used.
                int headerCount = frm.headerColumnCount;

                #region < 8705 >2020/09/09「問い合わせ」
                // Without edit permission, both modified flags are ignored and the dialog's
                // changes are dropped. Only the disposal and refresh below still run.
                if (pdata.passwordManager.IsEnableEditPreset())
                {
                    if ((frm.PresetModified == true) || frm.PresetGroupModified)
                    {
                        if (frm.PresetGroupModified)
                        {
                            // Copied again so pdata does not share the manager object held by the
                            // dialog. The new manager becomes the first undo entry.
                            pdata.presetGroupManager = frm.PgMng.Copy();
                            undoList.Add(pdata.presetGroupManager);

                            mfrm.GetPresetControl().LoadPresetGroup();
                        }

                        // Captured here because frm is disposed inside the branch, while the flag
                        // is still needed for the reload further down.
                        bool isPresetModified = frm.PresetModified;

                        #region ライブラリーデータ
                        Task task = null;
                        if (isPresetModified)
                        {
                            // AcceptChanges removes rows marked deleted and marks the rest
                            // unchanged. The copy therefore holds only the surviving rows, and row
                            // index r below matches the dialog's row flags.
                            frm.Preset.data.AcceptChanges();
                            AllPresetDataTable frmPreset = frm.Preset.Copy();


                            // The dialog is disposed here, on the UI thread that made it, so frm
                            // is null from this point; only the collection runs on a worker thread
                            // while the presets are rebuilt, and is waited on at the end of this
                            // block.
                            frm.Dispose();
                            frm = null;
                            Task taskFrmDispose = Task.Run(() =>
                            {
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                GC.Collect();
                            });

                            // All three maps are keyed by the layout id as a string, the same form
                            // as the lytId column in the dialog rows.
                            Dictionary<string, Layout> lytsList = new Dictionary<string, Layout>();
                            Dictionary<string, Preset> psts = new Dictionary<string, Preset>();
                            Dictionary<string, List<LayoutInputStruct>> lytinputs = new Dictionary<string, List<LayoutInputStruct>>();

                            LayoutList lytList = pdata.GetLayoutList();
                            foreach (Layout l in lytList.layouts)
                            {
                                // Only none and print layouts that have a preset are rebuilt.
                                // Their rows, row extras and error cells are cleared before
                                // refilling, and each cleared preset joins the undo list. Presets
                                // of other layouts keep their rows.
                                if (l.IsNoneLayout() || l.IsPrintLayout())
                                {
                                    Preset tmpPreset = pdata.GetPreset(l.header.id);
                                    if (tmpPreset == null) continue;
                                    ChildLayout tmpCLyt = l.GetCurrentChildLayout();
                                    lytsList[l.header.id.ToString()] = l;
                                    psts[l.header.id.ToString()] = tmpPreset;
                                    tmpPreset.data.Rows.Clear();
                                    tmpPreset.rowExtsDic.Clear();
                                    tmpPreset.errCellDics.Clear();
                                    List<LayoutInputStruct> paras = tmpCLyt.GetInputOrder();
                                    lytinputs[l.header.id.ToString()] = paras;
                                    undoList.Add(tmpPreset);
                                }
                            }


                            //全プリセットを見つけて、それぞれのプリセットに追加
                            for (int r = 0; r < frmPreset.data.Rows.Count; r++)
                            {
                                DataRow spr = frmPreset.data.Rows[r];
                                string lytId = spr["lytId"].ToString();

                                // The indexers throw KeyNotFoundException if a dialog row names a
                                // layout that was not cleared above.
                                Layout tmplyt = lytsList[lytId];
                                Preset tmpPreset = psts[lytId];

                                DataRow tpr = tmpPreset.data.NewRow();

                                tpr["Preset_Row_Flag"] = spr["Preset_Row_Flag"];
                                tpr["PresetNo"] = spr["PresetNo"];
                                List<LayoutInputStruct> paras = lytinputs[lytId];
                                for (int l = 0; l < paras.Count; l++)
                                {
                                    // Input l of the layout reads dialog column l + headerCount +
                                    // 1, so the leading columns are skipped. For example, with
                                    // headerCount 2, input 0 reads column 3 and input 1 reads
                                    // column 4, while the row flag and preset number are copied by
                                    // name above.
                                    tpr[paras[l].id] = spr[l + headerCount + 1].ToString();
                                }

                                tmpPreset.data.Rows.Add(tpr);


                                // The row flag of dialog row r is the key for that row's extra
                                // data. The copy gives each rebuilt preset its own object instead
                                // of sharing one with the disposable dialog table.
                                long tmpPresetRowFlag = frmPreset.GetRowFlagFromRowIndex(r);
                                tmpPreset.rowExtsDic[tmpPresetRowFlag] = frmPreset.rowExtsDic[tmpPresetRowFlag].Copy();
                            }


                            // Runs over every layout, not only the rebuilt ones. Each one gets its
                            // preset-number list rebuilt, InitRowCount with 200 for none layouts
                            // and 1 for the others, and a full data check.
                            foreach (Layout l in lytList.layouts)
                            {
                                Preset tmpPreset2 = pdata.GetPreset(l.header.id);
                                if (tmpPreset2 == null) continue;
                                tmpPreset2.SetPresetNoList();

                                if (l.IsNoneLayout())
                                {
                                    tmpPreset2.InitRowCount(200);
                                }
                                else
                                {
                                    tmpPreset2.InitRowCount(1);
                                }

                                tmpPreset2.CheckAllData();
                            }


                            frmPreset.Dispose();
                            frmPreset = null;

                            //タスク終了待ち
                            taskFrmDispose.Wait();
                        }


                        // Runs whenever a group or preset change was accepted, with the undo
                        // entries collected above. The task is not waited on in this method.
                        task = Task.Run(() =>
                        {
                            undo.ModifyAllPreset(undoList);
                        });
                        #endregion


                        // Only a preset change needs the grid reloaded from the current layout's
                        // preset; a group change alone was already loaded through LoadPresetGroup.
                        if (isPresetModified)
                        {
                            pstC.LoadPreset(pdata.GetPreset(lyt.header.id));
                        }
                        mfrm.GetMainStatusBar().SetAllStatus();
                        mfrm.GetRibbon().ResetTitle();
                    }
                }
                #endregion
                #endregion

                // frm is still set when the preset branch did not run: no edit permission, no
                // change, or a group change only. It is disposed here with the same forced
                // collection, but on the UI thread.
                if (frm != null)
                {
                    frm.Dispose();
                    frm = null;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }

                mfrm.PresetRefreshCurrentLayoutView(false);
                mfrm.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Settings that apply across all layouts of the current partner data, with each change
        /// recorded for undo.
        /// </summary>
        public class DataEdit
        {
            private UndoMethod undo = null;

            public DataEdit(UndoMethod undo)
            {
                this.undo = undo;
            }

            /// <summary>
            /// Asks for a new preset-number length. If it is confirmed and different, the method
            /// stores it, checks preset numbers in the background, and gives every preset-number
            /// print item in every child layout that length as its printLen. Each layout with at
            /// least one such item is recorded for undo, and the view is refreshed.
            /// </summary>
            public void SetPresetNo()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();
                LayoutControl lytC = mfrm.GetLayoutControl();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout lyt = pd.layoutManager.GetCurrentLayout();
                ChildLayout clyt = lyt.GetCurrentChildLayout();
                Preset pst = pd.GetPreset(lyt.header.id);
                EncodeTransfer et = DataCenter.GetET();

                using PresetNoLengthForm frm = new PresetNoLengthForm();
                // The dialog opens showing the current length. The same value on OK counts as no
                // change and nothing runs.
                frm.presetNoLength = pd.GetCurrentPresetNoLength();

                if (frm.ShowDialog() == DialogResult.OK)
                {
                    if (frm.presetNoLength != pd.GetCurrentPresetNoLength())
                    {
                        mfrm.Cursor = Cursors.WaitCursor;

                        #region < 8705 >2020/09/09「問い合わせ」

                        // The new length is stored before the check and before the print items
                        // are changed; the value comes from the dialog and is cast to byte.
                        pd.SetCurrentPresetNoLength((byte)frm.presetNoLength);

                        // The preset-number check runs on a worker thread while the layouts are
                        // updated below; the wait before the final refresh makes sure it has
                        // finished. Its cell colours are painted on the UI thread, once the UI
                        // thread is free again.
                        Task taskCheckData = Task.Run(() =>
                        {
                            pst.CheckPresetNo();
                            pstC.BeginInvoke((MethodInvoker)(() => pstC.ShowPresetNoCell(true)));
                        });

                        LayoutList lytList = pd.GetLayoutList();
                        List<IUndoData> undoDatas = new List<IUndoData>();
                        foreach (Layout l in lytList.layouts)
                        {
                            bool isModified = false;
                            foreach (ChildLayout lyto in l.childLayouts)
                            {
                                List<PresetNoItem> pstNos = lyto.GetItemList<PresetNoItem>();
                                foreach (PresetNoItem item in pstNos)
                                {
                                    // Every preset-number item gets the same length. A layout
                                    // counts as modified as soon as it has one such item, even if
                                    // its printLen already equalled the new value.
                                    item.item.printLen = frm.presetNoLength;
                                    isModified = true;
                                }
                            }

                            if (isModified)
                            {
                                undoDatas.Add(l);

                                // The view is refreshed during the loop only when the modified
                                // layout is the current one; the refresh after the wait covers the
                                // final state.
                                if (l.header.id == lyt.header.id)
                                {
                                    mfrm.PresetRefreshCurrentLayoutView(false);
                                }
                            }
                        }

                        // Undo goes through the main form's method.undo, not through the undo
                        // field passed to this class's constructor.
                        mfrm.method.undo.ModifyDataSystem(undoDatas.ToArray());

                        taskCheckData.Wait();

                        
                        mfrm.PresetRefreshCurrentLayoutView(false);
                        mfrm.GetLayoutControl().ShowProperty(null, false);
                        mfrm.Cursor = Cursors.Default;
                        #endregion
                    }
                }
            }
            /// <summary>
            /// Reads the four tax-decimal values into the dialog. If any of them changed on OK, the
            /// method writes them back to the setting and applies the new values to every layout.
            /// Layouts whose SetCommTaxDecimal reports a change are recorded for undo.
            /// </summary>
            public void SetCommonTaxDecimal()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();
                LayoutControl lytC = mfrm.GetLayoutControl();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout lyt = pd.layoutManager.GetCurrentLayout();
                ChildLayout clyt = lyt.GetCurrentChildLayout();
                Preset pst = pd.GetPreset(lyt.header.id);
                EncodeTransfer et = DataCenter.GetET();


                pd.setting.GetTaxDecimalTreament(out bool isUseCommoTax, out DecimalTreament digitProcess, out byte priceDigitBit, out bool isNotTreaTax);



                using SetComTaxDecimalForm frm = new SetComTaxDecimalForm();
                frm.isUseCommoTax = isUseCommoTax;
                frm.isNotTreaTax = isNotTreaTax;
                frm.digitProcess = digitProcess;
                frm.priceDigitBit = priceDigitBit;
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // All four values are compared. Confirming without a change writes nothing and
                    // records no undo.
                    if (frm.isUseCommoTax != isUseCommoTax || frm.isNotTreaTax != isNotTreaTax || frm.digitProcess != digitProcess || frm.priceDigitBit != priceDigitBit)
                    {
                        // The setting is stored before any layout is updated, so the layouts take
                        // the new values passed in explicitly.
                        pd.setting.SetTaxDecimalTreament(frm.isUseCommoTax, frm.digitProcess, frm.priceDigitBit, frm.isNotTreaTax);

                        #region 複数ライブラリー適用箇所
                        List<IUndoData> undoDatas = new List<IUndoData>();
                        pd.layoutManager.layouts.ForEach(lytt =>
                        {
                            // This local bool named undo hides the undo field only inside the
                            // lambda. The undo used after the lambda is the field again.
                            bool undo = lytt.SetCommTaxDecimal(frm.digitProcess, frm.priceDigitBit, frm.isNotTreaTax);
                            if (undo)
                            {
                                undoDatas.Add(lytt);
                            }
                            // Only the layout and child layout on screen have their properties and
                            // preset view refreshed; the other layouts are only updated.
                            if (lytt.header.id == lyt.header.id && lytt.GetCurrentChildLayout().cid == clyt.cid)
                            {
                                lytC.ShowProperty(clyt, false);
                                mfrm.PresetRefreshCurrentLayoutView(pst);
                            }
                        });

                        // The list may be empty when no layout reports a change, and it is still
                        // passed on together with the setting change.
                        undo.ModifySetting(undoDatas.ToArray());

                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Opens ProgressLayoutsForm in different check or set states across the layouts of the
        /// current partner data.
        /// </summary>
        public class OptionCheck
        {
            private UndoMethod undo = null;

            public OptionCheck(UndoMethod undo)
            {
                this.undo = undo;
            }

            /// <summary>
            /// Opens a non-modal progress form in the preset-error check state and turns off layout
            /// selection while it is open. The form is placed 120 pixels below the top of the main
            /// form, and to the right of the visible layout width plus 20 pixels. For example,
            /// widthD 400 at scale 150 gives 600; a view 500 wide caps this to 500, so Left is the
            /// main form's Left plus 520.
            /// </summary>
            public void CheckAllData()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();
                LayoutControl lytC = mfrm.GetLayoutControl();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout lyt = pd.layoutManager.GetCurrentLayout();
                ChildLayout clyt = lyt.GetCurrentChildLayout();
                Preset pst = pd.GetPreset(lyt.header.id);
                EncodeTransfer et = DataCenter.GetET();
                PartnerLabel pl = clyt.GetLabel();

                pl.GetLabelDot(0);

                ProgressLayoutsForm frm = new ProgressLayoutsForm();
                frm.State = CheckItemPreset.CheckPresetError;
                frm.StartPosition = FormStartPosition.Manual;
                frm.PData = pd;
                // The barcode check-digit end handler is also attached in this check state, so a
                // raised SetBarcodeCDEnd event applies its results to the presets here as well.
                frm.SetBarcodeCDEnd += frm_SetBarcodeCDEnd;

                lytC.SetLayoutSelectEnable(false);

                Point p1 = new Point(0, 0);
                frm.Top = p1.Y + mfrm.Top + 120;
                // The cast truncates toward zero. For labels rotated 90 or 270 degrees, the height
                // takes the place of the width, because it is the horizontal extent on screen.
                int layoutWidth = (int)(pl.widthD * clyt.vop.scalePercent / 100);
                if (clyt.rotation == LabelRotation.R90 || clyt.rotation == LabelRotation.R270)
                {
                    layoutWidth = (int)(clyt.GetHeightD() * clyt.vop.scalePercent / 100);
                }
                LayoutView lv = lytC.GetLayoutView(lyt.header.id, clyt.cid);
                int menuWidth = lv.Width > layoutWidth ? layoutWidth : lv.Width; 
                frm.Left = p1.X + menuWidth + 20 + mfrm.Left;
                frm.Show(mfrm);
            }

            /// <summary>
            /// Same placement and selection lock as CheckAllData, but in the print-width check
            /// state and without the barcode end handler.
            /// </summary>
            public void CheckAllPresetPrintSize()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();
                LayoutControl lytC = mfrm.GetLayoutControl();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout lyt = pd.layoutManager.GetCurrentLayout();
                ChildLayout clyt = lyt.GetCurrentChildLayout();
                Preset pst = pd.GetPreset(lyt.header.id);
                EncodeTransfer et = DataCenter.GetET();
                PartnerLabel pl = clyt.GetLabel();

                pl.GetLabelDot(0);

                ProgressLayoutsForm frm = new ProgressLayoutsForm();
                frm.State = CheckItemPreset.CheckPrintWidth;
                frm.StartPosition = FormStartPosition.Manual;
                frm.PData = pd;

                lytC.SetLayoutSelectEnable(false);

                Point p1 = new Point(0, 0);
                frm.Top = p1.Y + mfrm.Top + 120;
                int layoutWidth = (int)(pl.widthD * clyt.vop.scalePercent / 100);
                if (clyt.rotation == LabelRotation.R90 || clyt.rotation == LabelRotation.R270)
                {
                    layoutWidth = (int)(clyt.GetHeightD() * clyt.vop.scalePercent / 100);
                }
                LayoutView lv = lytC.GetLayoutView(lyt.header.id, clyt.cid);
                int menuWidth = lv.Width > layoutWidth ? layoutWidth : lv.Width;
                frm.Left = p1.X + menuWidth + 20 + mfrm.Left;
                frm.Show(mfrm);
            }
            /// <summary>
            /// Same as CheckAllPresetPrintSize, but in the table-data print-width check state.
            /// </summary>
            public void CheckAllTablePrintSize()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();
                LayoutControl lytC = mfrm.GetLayoutControl();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout lyt = pd.layoutManager.GetCurrentLayout();
                ChildLayout clyt = lyt.GetCurrentChildLayout();
                Preset pst = pd.GetPreset(lyt.header.id);
                EncodeTransfer et = DataCenter.GetET();
                PartnerLabel pl = clyt.GetLabel();

                pl.GetLabelDot(0);

                ProgressLayoutsForm frm = new ProgressLayoutsForm();
                frm.State = CheckItemPreset.CheckTableDataPrintWidth;
                frm.StartPosition = FormStartPosition.Manual;
                frm.PData = pd;

                lytC.SetLayoutSelectEnable(false);

                Point p1 = new Point(0, 0);
                frm.Top = p1.Y + mfrm.Top + 120;
                int layoutWidth = (int)(pl.widthD * clyt.vop.scalePercent / 100);
                if (clyt.rotation == LabelRotation.R90 || clyt.rotation == LabelRotation.R270)
                {
                    layoutWidth = (int)(clyt.GetHeightD() * clyt.vop.scalePercent / 100);
                }
                LayoutView lv = lytC.GetLayoutView(lyt.header.id, clyt.cid);
                int menuWidth = lv.Width > layoutWidth ? layoutWidth : lv.Width;
                frm.Left = p1.X + menuWidth + 20 + mfrm.Left;
                frm.Show(mfrm);
            }


            /// <summary>
            /// Runs the barcode check-digit setting in a modal progress form placed like the check
            /// forms. The results are applied by frm_SetBarcodeCDEnd when the form raises its end
            /// event. The using declaration disposes the form once ShowDialog returns. Layout
            /// selection is not disabled here, because the modal dialog already blocks the main
            /// form.
            /// </summary>
            public void SetBarcodeCD()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();
                LayoutControl lytC = mfrm.GetLayoutControl();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout lyt = pd.layoutManager.GetCurrentLayout();
                ChildLayout clyt = lyt.GetCurrentChildLayout();
                Preset pst = pd.GetPreset(lyt.header.id);
                EncodeTransfer et = DataCenter.GetET();
                PartnerLabel pl = clyt.GetLabel();

                pl.GetLabelDot(0);

                using ProgressLayoutsForm frm = new ProgressLayoutsForm();
                frm.State = CheckItemPreset.SetBarcodeCD;
                frm.StartPosition = FormStartPosition.Manual;
                frm.PData = pd;

                frm.SetBarcodeCDEnd += frm_SetBarcodeCDEnd;

                Point p1 = new Point(0, 0);
                frm.Top = p1.Y + mfrm.Top + 120;
                int layoutWidth = (int)(pl.widthD * clyt.vop.scalePercent / 100);
                if (clyt.rotation == LabelRotation.R90 || clyt.rotation == LabelRotation.R270)
                {
                    layoutWidth = (int)(clyt.GetHeightD() * clyt.vop.scalePercent / 100);
                }
                LayoutView lv = lytC.GetLayoutView(lyt.header.id, clyt.cid);
                int menuWidth = lv.Width > layoutWidth ? layoutWidth : lv.Width;
                frm.Left = p1.X + menuWidth + 20 + mfrm.Left;
                frm.ShowDialog(mfrm);
            }


            /// <summary>
            /// Applies barcode check-digit results. It does nothing if the sender is not a
            /// ProgressLayoutsForm or if setBarcodeCdDic is empty.
            /// </summary>
            private void frm_SetBarcodeCDEnd(object sender, EventArgs e)
            {
                ProgressLayoutsForm frm = sender as ProgressLayoutsForm;
                if (frm == null) return;

                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                LayoutControl lytC = mfrm.GetLayoutControl();
                PresetControl pstC = mfrm.GetPresetControl();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout lyt = pd.layoutManager.GetCurrentLayout();
                Preset pst = pd.GetPreset(lyt.header.id);

                if (frm.setBarcodeCdDic.Count > 0)
                {
                    pst.data.AcceptChanges();
                    // The current preset gets a fresh copy of its table before SetBarcodeCDEndMake
                    // makes its changes. AcceptChanges first makes the copy start with no pending
                    // row states.
                    pst.data = pst.data.Copy();

                    frm.SetBarcodeCDEndMake();

                    if (frm.modifyPsts.Count > 0)
                    {
                        List<Preset> psts = new List<Preset>();
                        // The current layout's preset is removed from the form's own modifyPsts
                        // dictionary, so it is left out of the undo entries built from the
                        // remaining presets.
                        if (frm.modifyPsts.ContainsKey(lyt.header.id))
                        {
                            frm.modifyPsts.Remove(lyt.header.id);
                        }
                        foreach (var r in frm.modifyPsts)
                        {
                            psts.Add(r.Value);
                        }

                        // Undo is recorded on a worker thread while the grid is reloaded, and the
                        // wait below makes sure it finishes before the handler returns.
                        Task task = Task.Run(() => {
                            undo.ModifyCurrentPreset(psts.ToArray());
                        });

                        int nowColumn;
                        int nowRow;
                        // The scroll position is saved before the grid is rebuilt from the preset
                        // and restored afterwards, so the user stays at the same place.
                        pstC.presetPartnerGrid.GetScrollPosition(out nowColumn, out nowRow);
                        pstC.SetPresetToGrid(true);
                        pstC.InitAllCell(false, false);
                        pstC.presetPartnerGrid.SetScrollPosition(nowColumn, nowRow);

                        task.Wait();
                    }
                }
            }
            /// <summary>
            /// Finds rows with duplicate values in the columns selected in the preset grid. Marks
            /// from an earlier run are cleared first. The form is non-modal, so its FormClosed
            /// handler clears the marks again when it closes.
            /// </summary>
            public void CheckSameData()
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();
                LayoutControl lytC = mfrm.GetLayoutControl();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout lyt = pd.layoutManager.GetCurrentLayout();
                ChildLayout clyt = lyt.GetCurrentChildLayout();
                Preset pst = pd.GetPreset(lyt.header.id);
                EncodeTransfer et = DataCenter.GetET();
                PartnerLabel pl = clyt.GetLabel();

                pl.GetLabelDot(0);

                pstC.ClearSameDataRow(true);

                ProgressLayoutsForm frm = new ProgressLayoutsForm();
                // An empty selection is passed as it is; the form decides which columns are
                // compared.
                List<string> keys = pstC.GetSelectedColumnKeys();
                frm.CheckSameColumn = keys;
                frm.PData = pd;
                frm.State = CheckItemPreset.CheckPresetSameData;
                frm.StartPosition = FormStartPosition.Manual;

                Point p1 = new Point(0, 0);
                frm.Top = p1.Y + mfrm.Top + 120;
                int layoutWidth = (int)(pl.widthD * clyt.vop.scalePercent / 100);
                if (clyt.rotation == LabelRotation.R90 || clyt.rotation == LabelRotation.R270)
                {
                    layoutWidth = (int)(clyt.GetHeightD() * clyt.vop.scalePercent / 100);
                }
                LayoutView lv = lytC.GetLayoutView(lyt.header.id, clyt.cid);
                int menuWidth = lv.Width > layoutWidth ? layoutWidth : lv.Width;
                frm.Left = p1.X + menuWidth + 20 + mfrm.Left;
                frm.FormClosed += new FormClosedEventHandler(SameDataCheck_FormClosed);

                lytC.SetLayoutSelectEnable(false);

                frm.Show(mfrm);
            }
            /// <summary>
            /// Clears both kinds of same-data marks, false and then true, once the check form is
            /// closed.
            /// </summary>
            private void SameDataCheck_FormClosed(object sender, FormClosedEventArgs e)
            {
                MainFormNeoX mfrm = MainFormNeoX.GetForm();
                PresetControl pstC = mfrm.GetPresetControl();
                LayoutControl lytC = mfrm.GetLayoutControl();

                pstC.ClearSameDataRow(false);
                pstC.ClearSameDataRow(true);
            }
            /// <summary>
            /// Opens the option dialog modally over the main form and disposes it when the method
            /// ends.
            /// </summary>
            public void SetOption()
            {
                using OptionForm frm = new OptionForm();
                frm.ShowDialog(MainFormNeoX.GetForm());
            }
        }
    }
}
