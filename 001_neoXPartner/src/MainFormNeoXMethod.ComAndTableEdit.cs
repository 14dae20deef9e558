/*
 * Connects the editor to the printer and edits tables. Each printer operation in Com creates a
 * ComOperatorEx and attaches the real exchange to the SendData event of a SendDataForm. It shows
 * that form modally and then uses results that the handler stored in captured locals; any
 * exception is shown in a message box. TableEdit opens SetTableForm on a copy of a table. When the
 * user confirms a modified table, it copies the result back into the original object, re-points
 * layouts, linked tables, keep inputs and presets from the old table id to the new one, and
 * records undo data. Shared state includes the current PartnerData from DataCenter, the static
 * connection fields of ComSetting and the static SetTableForm.ModifiedItems lists, which must be
 * cleared after each use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace neoXPartner
{
	public partial class MainFormNeoXMethod
	{
		public partial class Com
		{
			/// <summary>
			/// Repeats a dialog for preset number and page count until the user cancels, which
			/// returns without printing, or until the chosen preset row passes CheckData for every
			/// item of the current child layout that has a value in that row. It then selects that
			/// row's PresetNo cell and sends one online print job through SendDataForm.
			/// </summary>
			public void OnlinePrintSinglePreset()
			{
				MainFormNeoX parent = MainFormNeoX.GetForm();

				parent.GetLayoutControl().HideAllSelectLayout();

				DataCenter data = DataCenter.GetData();
				PartnerData partnerData = data.GetCurrentPartnerData();
				Layout lyt = partnerData.layoutManager.GetCurrentLayout();
				ChildLayout cldlyt = lyt.GetCurrentChildLayout();
				// The preset table is looked up by the current layout's header id, so its rows are
				// the presets of the layout being printed.
				Preset pst = partnerData.presetManager.GetPreset(lyt.header.id);
				EncodeTransfer et = data.et;

				MainFormNeoX frm = MainFormNeoX.GetForm();
				PresetControl prstc = frm.GetPresetControl();
				PartnerGrid dgv = prstc.presetPartnerGrid;

				// The active grid row supplies the starting preset number; an empty or non-numeric
				// PresetNo cell makes TryParse set pn to 0.
				int pno = dgv.GetActiveRowIndex();
				string presetno = dgv.GetCellValue("PresetNo", pno);
				int pn;
				int.TryParse(presetno, out pn);
				// Starts from the page count used last time; it is written back after every OK so
				// the next call reopens with it.
				int pages = ComSetting.tempOnlinePrintPage;

				int found;
				Dictionary<string, string> itmDic;
				while (true)
				{
					// Reset on every pass, because the layout check below sets it again each time.
					bool isCustLayout = false;
					using PrintOnePresetForm inForm = new PrintOnePresetForm();

					//入力していないなら、0を渡す
					if (lyt.IsCustomLayout())
					{
						pn = 0;
						inForm.IsCustLayout = true;
						isCustLayout = true;
					}
					inForm.PresetId = pn;
					inForm.Pages = pages;
					if (inForm.ShowDialog() != DialogResult.OK)
					{
						return;
					}
					pn = inForm.PresetId;
					pages = inForm.Pages;
					ComSetting.tempOnlinePrintPage = pages;
					found = -1;
					// Linear search: rows whose PresetNo is not an integer are skipped, and with
					// duplicate numbers the earliest row wins; for example, entering 3 with rows
					// "1", "x", "3" gives found = 2.
					for (int i = 0; i < pst.data.Rows.Count; i++)
					{
						string s = pst.data.Rows[i]["PresetNo"].ToString();
						int n = -1;
						if (int.TryParse(s, out n))
						{
							if (n == inForm.PresetId)
							{
								found = i;
								break;
							}
						}
					}

					// With zero rows the search loop never runs, so found stays -1 and the
					// not-found message is shown even for a custom layout.
					if (isCustLayout && pst.data.Rows.Count > 0) found = 0;

					//見つからなかった
					if (found < 0)
					{
						// After this message the while loop shows the dialog again with the values
						// just entered, because pn and pages already hold them.
						MessageBox.Show(MessageRes.PresetNoNotExist, PartnerRes.MessageBoxError
							, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
					else
					{
						PresetRowExt pstrx = new PresetRowExt();
						// itmDic maps a layout item id to that item's value in the chosen row;
						// only items present in it are checked below.
						itmDic = pst.GetRowData(found, out pstrx);
						//入力チェック
						bool isChecked = true;

						LayoutItemBaseCollection items = cldlyt.items;
						// Stops at the first item that fails. It highlights that item's cell in
						// the found row and shows the checker's message, then falls through to
						// reopen the dialog.
						foreach (LayoutItemBase item in items)
						{
							if (itmDic.ContainsKey(item.itemBase.id))
							{
								string chkResult = "";
								if (!item.CheckData(itmDic[item.itemBase.id], out chkResult, et))
								{
									//プリセットの、当該行を選択状態にする
									dgv.ClearSelected();
									dgv.SetCellState(item.itemBase.id, found, true);

									MessageBox.Show(chkResult, PartnerRes.MessageBoxError
										, MessageBoxButtons.OK, MessageBoxIcon.Hand);
									isChecked = false;
									break;
								}
							}
						}
						// This break and the cancel return are the only ways out of the loop, so
						// after it found is a valid row index and itmDic is assigned.
						if (isChecked) break;
					}
				}

				// Leaves the printed preset's number cell as the only selection in the grid.
				dgv.ClearSelected();
				dgv.SetCellState("PresetNo", found, true);

				MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(false);
				//チェックが完了し、実際の印刷作業を開始する
				MainFormNeoX.GetForm().Cursor = Cursors.WaitCursor;

				// Created outside the try so the SendData handler can capture it.
				ComOperatorEx co = new ComOperatorEx();
				try
				{
					// The job is built before the send form exists, so an exception from Make is
					// caught below and shown without any transfer dialog opening.
					OnlinePrintJob jobm = OnlinePrintJob.Make(cldlyt, itmDic, pages, "", 0, out int discb2rgb, cldlyt.printSetting.cutPage, DiscountGroupsEnum.DISCOUNT_GROUP_NONE);
					using SendDataForm frms = new SendDataForm();
					// The print transfer runs only when SendDataForm raises SendData during
					// ShowDialog, and the form is passed in so the operator can report through it.
					frms.SendData += delegate (object sender, EventArgs e)
					{
						co.OnlinePrint(jobm, frms);
					};
					frms.ShowDialog(MainFormNeoX.GetForm());
				}
				catch (Exception err)
				{
					MessageBox.Show(err.Message);
				}
				finally
				{
					// Restores the cursor on success, on a caught exception and on a dialog close
					// alike.
					MainFormNeoX.GetForm().Cursor = Cursors.Default;
				}
			}

			/// <summary>
			/// Serializes the whole current partner data into a temporary .lp10 file and sends its
			/// bytes to the printer; isModifierKeyAlt is handed to the ComOperatorEx unchanged.
			/// </summary>
			public void SendAllData(bool isModifierKeyAlt)
			{
				MainFormNeoX parent = MainFormNeoX.GetForm();
				parent.Cursor = Cursors.WaitCursor;
				// If preparation fails, the method restores the cursor here, because this return
				// happens before the try/finally that normally resets it.
				if (!parent.method.fileEdit.PrepareSendFile())
				{
					parent.Cursor = Cursors.Default;
					return;
				}

				parent.GetLayoutControl().HideAllSelectLayout();

				DataCenter data = DataCenter.GetData();
				PartnerData partnerData = data.GetCurrentPartnerData();

				// Runs before ToNeoXData so that the conversion sees the items' out-label state
				// already reset.
				partnerData.layoutManager.ResetItemAllOutLabel();

				neoXData nd = partnerData.ToNeoXData(data.et, false);
				// nd is registered with DataCenter before being written out, then written to a
				// file through the same EncodeTransfer.
				data.AddAPrinterData(nd);
				neoXFile nf = nd.WriteToNeoXFile(data.et);
				string tmpFileName = SpecialFolder.GetATempFileFullName(".lp10");

				// The file is written to disk and read back, so the bytes sent are exactly the
				// bytes of the file format.
				nf.Write(tmpFileName, data.et);
				byte[] fileData = System.IO.File.ReadAllBytes(tmpFileName);

				ComOperatorEx co = new ComOperatorEx();
				co.isModifierKeyAlt = isModifierKeyAlt;
				try
				{
					using SendDataForm frms = new SendDataForm();
					frms.SendData += delegate (object sender, EventArgs e)
					{
						// The text passed here is a confirmation prompt warning that a full send
						// erases the data already in the printer, and it asks whether to continue.
						co.SendAllData(fileData, frms, "全データ送信するとプリンタの元データが全部消えてしまいます。継続しますか？");
					};
					frms.ShowDialog(MainFormNeoX.GetForm());
				}
				catch (Exception err)
				{
					MessageBox.Show(err.Message);
				}
				finally
				{
					parent.Cursor = Cursors.Default;
				}
			}

			/// <summary>
			/// Both outputs start empty, so a caller gets "" when the handler never runs or an
			/// exception is caught.
			/// </summary>
			public void GetPrinterSetting(out string currentOption, out string factoryOption, Form ownerForm)
			{
				currentOption = "";
				factoryOption = "";
				ComOperatorEx co = new ComOperatorEx();
				try
				{
					// Out parameters cannot be used inside an anonymous method, so the handler
					// stores its results in these locals and they are copied to the outputs after
					// ShowDialog returns.
					string curOptO = "";
					string facOptO = "";
					using SendDataForm frms = new SendDataForm();
					frms.SendData += delegate (object sender, EventArgs e)
					{
						co.GetPrinterSetting(out string curOpt, out string facOpt, frms);
						curOptO = curOpt;
						facOptO = facOpt;
					};
					frms.ShowDialog(ownerForm);
					currentOption = curOptO;
					factoryOption = facOptO;
				}
				catch (Exception err)
				{
					MessageBox.Show(err.Message);
				}
			}

			/// <summary>
			/// Returns the operator's result; it is true if the handler never ran, and false after
			/// a caught exception.
			/// </summary>
			public bool SetPrinterSetting(string currentOption, string factoryOption
				, Form ownerForm, bool isModifierKeyAlt)
			{
				ComOperatorEx co = new ComOperatorEx();
				co.isModifierKeyAlt = isModifierKeyAlt;
				try
				{
					bool ret = true;
					using SendDataForm frms = new SendDataForm();
					frms.SendData += delegate (object sender, EventArgs e)
					{
						ret = co.SetPrinterSetting(currentOption, factoryOption, frms);
					};
					frms.ShowDialog(ownerForm);
					return ret;
				}
				catch (Exception err)
				{
					MessageBox.Show(err.Message);
					return false;
				}
			}

			/// <summary>
			/// Downloads the printer's full data and opens it as a new current document. The data
			/// is written to a fixed getPrinterData.lp10 file that is overwritten each time, read
			/// back and validated, converted into a new PartnerData, loaded into a read-only UI and
			/// auto-saved with a lock.
			/// </summary>
			public void GetPrinterData()
			{
				ComOperatorEx co = new ComOperatorEx();
				try
				{
					byte[] rstData = null;
					using SendDataForm frms = new SendDataForm();
					frms.SendData += delegate (object sender, EventArgs e)
					{
						rstData = co.GetPrinterData(frms);
					};
					frms.ShowDialog(MainFormNeoX.GetForm());
					// A null or empty result ends the method silently, with no message.
					if (rstData != null && rstData.Length > 0)
					{
						string path = PartnerPath.GetUserProgramGUIDGetPrinterDataPath();
						path = path + "\\getPrinterData.lp10";
						System.IO.File.WriteAllBytes(path, rstData);

						DataCenter data = DataCenter.GetData();
						EncodeTransfer et = DataCenter.GetET();
						neoXFile nf = new neoXFile();
						bool isBackup;
						nf.Read(path, et, out isBackup);
						// A non-empty message from CheckFileOpen is thrown, so the catch below
						// shows it and the new data is never added.
						string msg = FileOpen.CheckFileOpen(isBackup, nf.header);
						if (!String.IsNullOrEmpty(msg))
						{
							throw new Exception(msg);
						}

						neoXData nxd = new neoXData();
						nxd.ReadFromNeoXFile(nf, et);
						PartnerData pdata = new PartnerData();
						pdata.FromNeoXData(nxd, et);

						// Discount layout inputs and presets are set up before the data is added
						// to DataCenter or loaded into the form.
						pdata.layoutManager.InitDiscountLayoutInputItemAndPreset(et);

						pdata.et = et;

						data.partnerDatas.Add(pdata);
						// The new data becomes current before LoadPartnerData, so code reading the
						// current partner data during loading sees it.
						data.currentPartnerDataGUID = pdata.guid.Copy();
						MainFormNeoX.GetForm().LoadPartnerData(pdata);
						MainFormNeoX.GetForm().method.undo.InitUndo();
						MainFormNeoX.GetForm().ResetRibbonToolBarButton();

						MainFormNeoX.GetForm().SetReadOnlyUI();

						// An empty current file name keeps the title from showing a file, because
						// the data came from the printer and not from a user file.
						OpenFileManager.currentFileName = "";
						MainFormNeoX.GetForm().ResetTitle();

						AutoSaveFile.AutoSaveWidthLock(path);

						//プリンタから取得したデータのフォントファイルが、自分や他者フォントフォルダに配置されていたら
						//削除しておく
						pdata.fontManager.DeleteOtherUserAndCustomFontFile();
					}
				}
				catch (Exception err)
				{
					MessageBox.Show(err.Message);
				}
			}

			/// <summary>
			/// Downloads the printer's history, saves each embedded free file into a folder the
			/// user picks, and then asks the printer to clear its history. The clear step runs only
			/// after every file has been written without an exception; if the folder dialog is
			/// cancelled or the history holds no files, nothing is cleared.
			/// </summary>
			public void GetPrinterLog()
			{
				ComOperatorEx co = new ComOperatorEx();
				try
				{
					byte[] rstData = null;
					SendDataForm frms = new SendDataForm();
					frms.SendData += delegate (object sender, EventArgs e)
					{
						rstData = co.GetPrinterLog(frms);
					};
					frms.ShowDialog(MainFormNeoX.GetForm());
					// Disposed explicitly because frms is assigned again below for the clear step
					// and so cannot be a using declaration.
					frms.Dispose();
					if (rstData != null && rstData.Length > 0)
					{
						string path = PartnerPath.GetUserProgramGUIDGetPrinterDataPath();
						path = path + "\\getPrinterLogs.lp10";
						System.IO.File.WriteAllBytes(path, rstData);

						DataCenter data = DataCenter.GetData();
						EncodeTransfer et = DataCenter.GetET();
						neoXFile nf = new neoXFile();
						bool isBackup;
						nf.Read(path, et, out isBackup);
						string msg = FileOpen.CheckFileOpen(isBackup, nf.header);
						if (!String.IsNullOrEmpty(msg))
						{
							throw new Exception(msg);
						}

						neoXData nxd = new neoXData();
						nxd.ReadFromNeoXFile(nf, et);

						List<neoXFreeFile> freeFiles = nxd.freeFiles;
						if (freeFiles.Count > 0)
						{
							FolderBrowserDialog dlg = new FolderBrowserDialog();
							dlg.ShowNewFolderButton = true;
							dlg.Description = "履歴データを保存するフォルダを選択して下さい。";
							// The folder dialog starts at the configured logs folder when it
							// exists, and otherwise at the desktop.
							if (System.IO.Directory.Exists(MainSetting.logsPath))
							{
								dlg.SelectedPath = MainSetting.logsPath;
							}
							else
							{
								dlg.SelectedPath = SpecialFolder.GetMyDesktopFolder();
							}

							if (dlg.ShowDialog() == DialogResult.Cancel) return;
							// Drops a trailing backslash so that joining it with names that always
							// start with one gives a single separator: "D:\Logs\" becomes
							// "D:\Logs".
							string dirName = new System.IO.DirectoryInfo(dlg.SelectedPath).FullName;
							if (dirName.Length > 0)
							{
								if (dirName[dirName.Length - 1] == '\\')
								{
									dirName = dirName.Substring(0, dirName.Length - 1);
								}
							}
							foreach (var file in freeFiles)
							{
								// Names stored with '/' are converted and given a leading '\':
								// "sub/a.log" becomes "\sub\a.log", and then "D:\Logs\sub\a.log".
								string fileName = file.header.fileName.Replace("/", "\\");
								fileName = fileName[0] == '\\' ? fileName : "\\" + fileName;
								// GetFullPath resolves ".." parts, and the case-insensitive prefix
								// test skips any file whose resolved path is not inside the chosen
								// folder.
								string fullName = System.IO.Path.GetFullPath(dirName + fileName);
								if (!fullName.StartsWith(dirName + System.IO.Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
								{
									continue;
								}
								// Write appends, so a file of the same name already in the folder
								// grows instead of being replaced.
								Write(file, fullName);
							}


							// A new form is needed because the first one has been disposed; this
							// second transfer asks the printer to clear its history.
							frms = new SendDataForm();
							frms.SendData += delegate (object sender, EventArgs e)
							{
								co.ClearLog(frms);
							};
							frms.ShowDialog(MainFormNeoX.GetForm());
							frms.Dispose();
						}
						else
						{
							MessageBox.Show("プリンタに履歴データがありません。", PartnerRes.MessageBoxNotice
								, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
					}
				}
				catch (Exception err)
				{
					MessageBox.Show(err.Message);
				}
			}

			/// <summary>
			/// Creates the target directory when needed and appends all of the file's data bytes,
			/// creating the file if it does not exist.
			/// </summary>
			internal static void Write(neoXFreeFile file, string fileName)
			{
				System.IO.FileInfo finfo = new System.IO.FileInfo(fileName);
				if (!finfo.Directory.Exists)
				{
					finfo.Directory.Create();
				}
				using (System.IO.FileStream frs = new System.IO.FileStream(fileName, System.IO.FileMode.Append, System.IO.FileAccess.Write))
				{
					frs.Write(file.data, 0, file.data.Length);
				}
			}

			/// <summary>
			/// Does the same steps as Write: it creates the directory when needed and appends the
			/// full data to the file.
			/// </summary>
			internal static void WriteLogFile(neoXFreeFile file, string fileName)
			{
				System.IO.FileInfo finfo = new System.IO.FileInfo(fileName);
				if (!finfo.Directory.Exists)
				{
					finfo.Directory.Create();
				}
				using (System.IO.FileStream frs = new System.IO.FileStream(fileName, System.IO.FileMode.Append, System.IO.FileAccess.Write))
				{
					frs.Write(file.data, 0, file.data.Length);
				}
			}

			/// <summary>
			/// Fetches the printer's maintenance log bytes and shows them in ShowMaintLogForm, or
			/// shows a notice that there is no history data when the result is null or empty.
			/// </summary>
			public void GetMaintLog()
			{
				ComOperatorEx co = new ComOperatorEx();
				try
				{
					byte[] rstData = null;
					using SendDataForm frms = new SendDataForm();
					frms.SendData += delegate (object sender, EventArgs e)
					{
						rstData = co.GetMaintLogs(frms);
					};
					frms.ShowDialog(MainFormNeoX.GetForm());
					if (rstData != null && rstData.Length > 0)
					{
						using ShowMaintLogForm form = new ShowMaintLogForm();
						form.data = rstData;
						form.ShowDialog(MainFormNeoX.GetForm());
					}
					else
					{
						MessageBox.Show("プリンタに履歴データがありません。", PartnerRes.MessageBoxNotice
							, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
				catch (Exception err)
				{
					MessageBox.Show(err.Message);
				}
			}

			/// <summary>
			/// Sends one maintenance log entry as a 54-byte record: the id is written through
			/// WriteInt as 4 bytes, followed by the summary in a 50-byte field encoded with the
			/// shared EncodeTransfer.
			/// </summary>
			public bool AddMaintLog(short id, string summary, Form ownerForm)
			{
				ComOperatorEx co = new ComOperatorEx();
				byte[] sendDat = null;
				PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(
					sizeof(int)                             //管理ID
					+ 50                                    //概要
					);
				buffer.WriteInt(id);
				buffer.WriteString(summary, DataCenter.GetET(), 50);
				// Rewinds after writing so that ReadByteArrayToTail returns the whole record from
				// its first byte.
				buffer.Position = 0;
				sendDat = buffer.ReadByteArrayToTail();
				buffer.Dispose();
				if (sendDat != null)
				{
					try
					{
						// Starts true, so the result is true unless the handler sets it otherwise;
						// a caught exception returns false.
						bool ret = true;
						using SendDataForm frms = new SendDataForm();
						frms.SendData += delegate (object sender, EventArgs e)
						{
							ret = co.AddMaintLogs(ownerForm, sendDat);
						};
						frms.ShowDialog(ownerForm);
						return ret;
					}
					catch (Exception err)
					{
						MessageBox.Show(err.Message);
						return false;
					}
				}
				else return false;
			}

			/// <summary>
			/// Reads the printer's full information text and opens PrinterInfoForm only when that
			/// text is non-empty.
			/// </summary>
			public void GetPrinterInfo(Form ownerForm)
			{
				string printerInfo = "";
				ComOperatorEx co = new ComOperatorEx();
				try
				{
					string sysTxt = "";
					using SendDataForm frms = new SendDataForm();
					frms.SendData += delegate (object sender, EventArgs e)
					{
						co.GetPrinterAllInfo(out string sys, frms);
						sysTxt = sys;
					};
					frms.ShowDialog(ownerForm);
					printerInfo = sysTxt;
					if (!String.IsNullOrEmpty(sysTxt))
					{
						using PrinterInfoForm pfrm = new PrinterInfoForm();
						pfrm.printerInfo = printerInfo;
						pfrm.ShowDialog(ownerForm);
					}
				}
				catch (Exception err)
				{
					MessageBox.Show(err.Message);
				}
			}

			/// <summary>
			/// Lets the user choose the printer connection and saves it in ComSetting. The dialog
			/// is preloaded from the current setting: the USB flag, or the IP or MAC address that
			/// socketSelect names.
			/// </summary>
			public bool SetPort(Form ownerForm)
			{
				MainFormNeoX parent = MainFormNeoX.GetForm();
				parent.GetLayoutControl().HideAllSelectLayout();

				using SelectLanPrinter lp = new SelectLanPrinter();
				if (ComSetting.comType == PrinterComTypeEnum.USB)
				{
					lp.isUSB = true;
				}
				if (ComSetting.comType == PrinterComTypeEnum.Socket)
				{
					if (ComSetting.socketSelect == ComSetting.SocketSelectEnum.IP)
					{
						lp.ip = ComSetting.ip;
					}
					if (ComSetting.socketSelect == ComSetting.SocketSelectEnum.MAC)
					{
						lp.mac = ComSetting.mac;
					}
				}

				DialogResult ret = lp.ShowDialog(ownerForm);
				if (ret == DialogResult.OK)
				{
					// On OK, USB clears both addresses. Otherwise a non-empty IP wins over a MAC
					// and is remembered in prev_ip, and a MAC alone is remembered in prev_mac. If
					// both are empty, comType is left as it was, yet the setting is still written.
					if (lp.isUSB)
					{
						ComSetting.comType = PrinterComTypeEnum.USB;
						ComSetting.ip = "";
						ComSetting.mac = "";
					}
					else
					{
						if (!String.IsNullOrEmpty(lp.ip))
						{
							ComSetting.comType = PrinterComTypeEnum.Socket;
							ComSetting.socketSelect = ComSetting.SocketSelectEnum.IP;
							ComSetting.ip = lp.ip;
							ComSetting.mac = "";
							ComSetting.prev_ip = ComSetting.ip;
						}
						else if (!String.IsNullOrEmpty(lp.mac))
						{
							ComSetting.comType = PrinterComTypeEnum.Socket;
							ComSetting.socketSelect = ComSetting.SocketSelectEnum.MAC;
							ComSetting.ip = "";
							ComSetting.mac = lp.mac;
							ComSetting.prev_mac = ComSetting.mac;
						}
					}
					ComSetting.Write();
				}
				// The ribbon is refreshed whatever the dialog result; the return value tells the
				// caller only whether the user pressed OK.
				parent.ResetRibbonToolBarButton();
				return (ret == DialogResult.OK);
			}
		}

		public class TableEdit
		{
			/// <summary>
			/// The undo recorder given at construction; both editing methods hand it the objects
			/// they change.
			/// </summary>
			private UndoMethod undo = null;

			public TableEdit(UndoMethod undo)
			{
				this.undo = undo;
			}


			/// <summary>
			/// Edits the given table and returns its new caption when it was renamed, or "" when it
			/// was not renamed or was not changed.
			/// </summary>
			public string SetTable(Table table)
			{
				MainFormNeoX parent = MainFormNeoX.GetForm();
				parent.GetLayoutControl().HideAllSelectLayout();

				PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
				EncodeTransfer et = DataCenter.GetET();
				MainFormNeoX mfrm = MainFormNeoX.GetForm();
				string changedCaption = "";

				Table tbl = table;
				string oldCap = tbl.header.caption;

				Task task = null;

				// The form works on a copy and on a copy of the keep-input manager, so Cancel or
				// an unmodified OK leaves the stored data untouched.
				SetTableForm frm = new SetTableForm(tbl.Copy(), tbl.owner);
				//テーブル格納項目を検索して、行が1行選択されたら発生する
				frm.StoreRowSelected += frmt_StoreRowSelected;

				frm.Amg = pdata.areaManager;
				frm.Et = et;
				frm.LytMng = pdata.layoutManager;
				frm.InputMng = pdata.keepInputManager.Copy();
				foreach (Table t in pdata.tableManager.tables)
				{
					frm.Captions.Add(t.header.caption);
				}

				if (frm.ShowDialog() == DialogResult.OK)
				{
					if (frm.Modified)
					{
						pdata.keepInputManager = frm.InputMng.Copy();
						// The old id is saved before CopyTo because the edited table may carry a
						// new id; every Modify call below maps the old id to the new one.
						int oldTableId = tbl.header.id;
						// Copying into the existing object keeps every reference to tbl valid,
						// including the one added to the undo data.
						frm.NewTable.CopyTo(tbl);
						frm.Dispose();
						frm = null;

						// Garbage collection runs on a background task that is not awaited.
						Task.Run(() =>
						{
							GC.Collect();
							GC.WaitForPendingFinalizers();
							GC.Collect();
						});

						if (tbl.header.caption != oldCap)
						{
							changedCaption = tbl.header.caption;
						}
						//表に関連したレイアウトのテーブル表示フィールド値や
						//帳票gridといったプリセットを一括修正する→Layoutを一個一個変更しないとだめだ。
						List<Layout> modifiedLayouts = new List<Layout>();
						List<Preset> modifiedPresets = new List<Preset>();

						List<Layout> modLyts;
						pdata.layoutManager.ModifyItemsTableFieldNo(SetTableForm.ModifiedItems
							, SetTableForm.ModifiedItemsEx, (short)tbl.header.id
							, out modLyts);
						modifiedLayouts.AddRange(modLyts);

						pdata.layoutManager.ModifyItemsTableNo(oldTableId, tbl.header.id, out modLyts);
						modifiedLayouts.AddRange(modLyts);

						pdata.layoutManager.ModifyLayoutTableLink(oldTableId, tbl.header.id, out modLyts);
						modifiedLayouts.AddRange(modLyts);

						//使用されているテーブルIDのリンクも付け替える
						List<Table> modTables;
						pdata.tableManager.ModifyTableLinkTable(oldTableId, tbl.header.id, out modTables);

						//キープ入力も付け替える
						pdata.keepInputManager.ModifyKeepInputTableId(oldTableId, tbl.header.id);

						SetTableForm.ModifiedItems.Clear();
						SetTableForm.ModifiedItemsEx.Clear();

						bool hasModDatum = pdata.layoutManager.ModifyItemsDataLenth(tbl, et, out modLyts);
						modifiedLayouts.AddRange(modLyts);

						// Removes duplicate layouts by header id, keeping the first one met, so
						// each layout goes into the undo data once.
						Dictionary<int, Layout> diclyt = new Dictionary<int, Layout>();
						modifiedLayouts.ForEach(delegate (Layout lyt)
						{
							if (!diclyt.ContainsKey(lyt.header.id))
							{
								diclyt[lyt.header.id] = lyt;
							}
						});

						// Undo data order: the table, the keep-input manager, linked tables,
						// changed layouts, the table order, and then the rechecked presets.
						List<IUndoData> datas = new List<IUndoData>();
						datas.Add(tbl);
						datas.Add(pdata.keepInputManager);
						datas.AddRange(modTables);
						foreach (var item in diclyt)
						{
							datas.Add(item.Value);
						}
						datas.Add(pdata.tableManager.tableOrder);

						LayoutList lo = pdata.GetLayoutList();
						foreach (Layout lyt in lo.layouts)
						{
							// Beef and disc layouts are skipped. In every other layout, each input
							// item fed from this table triggers CheckItemAllData on that layout's
							// preset, and each preset is listed once.
							if (lyt.IsBeefLayout() || lyt.IsDiscLayout()) continue;
							Preset pst = pdata.GetPreset(lyt.header.id);
							ChildLayout cldLyt = lyt.GetCurrentChildLayout();
							foreach (LayoutItemBase item in cldLyt.items)
							{
								if (item.IsDataSourceInput() && item.IsDataSourceTable())
								{
									if (item.itemBase.tableId == tbl.header.id)
									{
										pst.CheckItemAllData(item);
										if (!modifiedPresets.Contains(pst))
										{
											modifiedPresets.Add(pst);
										}
									}
								}
							}

						}
						modifiedPresets.ForEach(delegate (Preset pst)
						{
							datas.Add(pst);
						});
						// Recording undo runs in the background while the UI refreshes, and it is
						// waited on before returning.
						task = Task.Run(() =>
						{
							undo.ModifyTable(
									datas.ToArray()
								);
						});

						//プリセットオブジェクトに何らかの修正があったら
						foreach (Preset pst in modifiedPresets)
						{
							// One modified preset from the current layout is enough to
							// reinitialize the preset grid once; RefreshData runs in every case.
							if (pst.layoutid == pdata.layoutManager.currentLayoutId)
							{
								//選択されているレイアウトのプリセットを修正したら
								//プリセットを初期化して一からやり直し
								mfrm.GetPresetControl().InitAllCell(false, true);
								break;
							}
						}
						mfrm.GetPresetControl().RefreshData();

						mfrm.GetToolBar().data.RefreshTableMenu();
					}
				}
				//格納項目検索スレッドを破棄する
				if (frm != null)
				{
					// A form that was not modified is disposed of here, on the UI thread that made
					// it; only the collection runs in the background.
					frm.Dispose();
					frm = null;
					Task.Run(() =>
					{
						GC.Collect();
						GC.WaitForPendingFinalizers();
						GC.Collect();
					});
				}

				// Runs on every path, including cancel, and re-applies table columns and layout
				// tree nodes for each item of the current child layout.
				Layout currentLyt = pdata.layoutManager.GetCurrentLayout();

				ChildLayout curcl = currentLyt.GetCurrentChildLayout();

				foreach (LayoutItemBase item in curcl.items)
				{
					mfrm.GetPresetControl().SetPresetTableColumn(item);
					mfrm.GetLayoutControl().ResetItemNode(curcl, item);
				}

				mfrm.PresetRefreshCurrentLayoutView(false);
				mfrm.GetMainStatusBar().SetTableStatusBarLabel();

				if (task != null)
				{
					task.Wait();
				}

				return changedCaption;
			}

			/// <summary>
			/// Opens the table whose caption equals capName read-only, preselecting rowIndex, and
			/// returns if no caption matches. With a duplicate caption, the first table in the
			/// manager is used.
			/// </summary>
			public void ShowTable(string capName, int rowIndex)
			{
				MainFormNeoX mfrm = MainFormNeoX.GetForm();
				PresetControl presetCon = mfrm.GetPresetControl();
				LayoutControl layoutCon = mfrm.GetLayoutControl();
				PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
				EncodeTransfer et = DataCenter.GetET();
				TableManager tmnger = pdata.tableManager;
				string changedCaption = "";

				Table tbl = null;
				foreach (Table t in tmnger.tables)
				{
					if (t.header.caption == capName)
					{
						tbl = t;
						break;
					}
				}
				if (tbl == null)
				{
					return;
				}
				SetTableForm frm = new SetTableForm(tbl.Copy(), tbl.owner);
				//テーブル格納項目を検索して、行が1行選択されたら発生する
				frm.StoreRowSelected += frmt_StoreRowSelected;
				//格納項目1行選択で発生するイベントパターン２
				frm.RowSelected += frm_RowSelected;

				frm.Amg = pdata.areaManager;
				frm.Et = et;
				frm.LytMng = pdata.layoutManager;
				frm.InputMng = pdata.keepInputManager.Copy();
				foreach (Table t in pdata.tableManager.tables)
				{
					frm.Captions.Add(t.header.caption);
				}
				frm.SetTableReadOnly();
				if (tbl.IsStoreTable())
				{
					// For a store table the row index is set on the stored table itself; for other
					// tables it goes on the form's working copy.
					tbl.storeInfoSelectIndex = rowIndex;
				}
				else
				{
					frm.NewTable.tempSelectedIndex = rowIndex;
				}

				foreach (Table t in tmnger.tables)
				{
					frm.Captions.Add(t.header.caption);
				}

				if (frm.ShowDialog() == DialogResult.OK)
				{
					if (frm.Modified)
					{
						pdata.keepInputManager = frm.InputMng.Copy();
						int oldTableId = tbl.header.id;
						frm.NewTable.CopyTo(tbl);
						frm.Dispose();
						frm = null;

						// Unlike in SetTable, garbage collection here runs on the UI thread and
						// blocks until it finishes.
						GC.Collect();
						GC.WaitForPendingFinalizers();
						GC.Collect();

						if (tbl.header.caption != capName)
						{
							changedCaption = tbl.header.caption;
						}

						mfrm.GetToolBar().data.RefreshTableMenu();
						mfrm.GetMainStatusBar().SetTableStatusBarLabel();
						//表に関連したレイアウトのテーブル表示フィールド値や
						//帳票gridといったプリセットを一括修正する→Layoutを一個一個変更しないとだめだ。
						List<Layout> modLyts;
						pdata.layoutManager.ModifyItemsTableFieldNo(SetTableForm.ModifiedItems
							, SetTableForm.ModifiedItemsEx, (short)tbl.header.id
							, out modLyts);
						SetTableForm.ModifiedItems.Clear();
						SetTableForm.ModifiedItemsEx.Clear();

						List<Layout> ld = new List<Layout>();
						pdata.layoutManager.ModifyItemsDataLenth(tbl, et, out ld);

						List<Layout> odts = new List<Layout>();
						pdata.layoutManager.ModifyItemsTableNo(oldTableId, tbl.header.id, out odts);

						//差込んでいるテーブルが削除された場合、その表も削除しているテーブルも
						//なくなる。
						List<Table> tbls = new List<Table>();
						tmnger.ModifyTableLinkTable(oldTableId, tbl.header.id, out tbls);

						List<Layout> lytList = new List<Layout>();

						// Merges the three changed-layout lists in the order modLyts, ld, odts,
						// keeping the first layout seen for each header id.
						modLyts.ForEach(delegate (Layout lyt)
						{
							bool isEx = false;
							lytList.ForEach(delegate (Layout llyt)
							{
								if (llyt.header.id == lyt.header.id)
								{
									isEx = true;
								}
							});
							if (!isEx)
							{
								lytList.Add(lyt);
							}
						});

						ld.ForEach(delegate (Layout lyt)
						{
							bool isEx = false;
							lytList.ForEach(delegate (Layout llyt)
							{
								if (llyt.header.id == lyt.header.id)
								{
									isEx = true;
								}
							});
							if (!isEx)
							{
								lytList.Add(lyt);
							}
						});
						odts.ForEach(delegate (Layout lyt)
						{
							bool isEx = false;
							lytList.ForEach(delegate (Layout llyt)
							{
								if (llyt.header.id == lyt.header.id)
								{
									isEx = true;
								}
							});
							if (!isEx)
							{
								lytList.Add(lyt);
							}
						});

						// Undo gets the merged layouts, the linked tables and then the table
						// itself, recorded synchronously.
						List<IUndoData> undos = new List<IUndoData>();
						lytList.ForEach(delegate (Layout lyt)
						{
							undos.Add(lyt);
						});
						tbls.ForEach(delegate (Table tb)
						{
							undos.Add(tb);
						});
						undos.Add(tbl);

						undo.ModifyTable(undos.ToArray());
					}
				}
				//格納項目検索スレッドを破棄する
				if (frm != null)
				{
					frm.Dispose();
					frm = null;
					GC.Collect();
					GC.WaitForPendingFinalizers();
					GC.Collect();
				}

				Layout currentLyt = pdata.layoutManager.GetCurrentLayout();

				ChildLayout curcl = currentLyt.GetCurrentChildLayout();

				foreach (LayoutItemBase item in curcl.items)
				{
					presetCon.SetPresetTableColumn(item);
					layoutCon.ResetItemNode(curcl, item);
				}

				mfrm.PresetRefreshCurrentLayoutView(false);
				mfrm.GetMainStatusBar().SetAllStatus();
			}


			/// <summary>
			/// Exposes the form's selected store table through the static
			/// ChildLayout.tmpStoreInfoTable for a single preview refresh, then sets it back to
			/// null so later refreshes do not use it.
			/// </summary>
			public void frmt_StoreRowSelected(object sender, EventArgs e)
			{
				if (SetTableForm.StoreInfoTable != null)
				{
					ChildLayout.tmpStoreInfoTable = SetTableForm.StoreInfoTable;
				}
				MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
				ChildLayout.tmpStoreInfoTable = null;
				MainFormNeoX.GetForm().ResetRibbonToolBarButton();
			}

			/// <summary>
			/// Adds a copy of the form's store table through AddTmpTable and does not reset it
			/// afterwards, so it stays in effect for later preview refreshes.
			/// </summary>
			private void frm_RowSelected(object sender, EventArgs e)
			{
				ChildLayout.AddTmpTable(SetTableForm.StoreInfoTable.Copy());      //コレをAddTmpTableにすることで帳票が組み替わった
				MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
				MainFormNeoX.GetForm().ResetRibbonToolBarButton();
			}
		}


		public partial class LayoutEdit
		{
			/// <summary>
			/// The undo recorder given at construction.
			/// </summary>
			private UndoMethod undo = null;

			public LayoutEdit(UndoMethod undo)
			{
				this.undo = undo;
			}
		}
	}
}
