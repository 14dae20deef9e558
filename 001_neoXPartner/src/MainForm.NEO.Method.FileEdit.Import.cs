/*
 * Merges an imported document held in ndata into the open document pdata, one resource kind at a
 * time. For tables, images, fonts, number rings, script files, printer logs and labels, an Adapt
 * method first works on ndata: it prunes items ndata does not use, maps items that a pdata item
 * accepts onto that item's id, releases items beyond a cap where one exists, and gives the rest
 * fresh ids and captions that differ from pdata's. It then rewrites the references in ndata
 * through the resulting map. The matching Import method moves or copies what remains into pdata
 * and adds the changed objects to undoObjs, so a kind's Adapt step has to run before its Import.
 * AdapterImportLayout places the imported layouts and moves their presets, while infoMsgs collects
 * notices about released items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Ionic.Zip;

namespace neoXPartner {
	public partial class MainFormNeoXMethod {
		public partial class FileEdit {
			internal sealed partial class ImportContext {
				/// <summary>
				/// Inserts a copy of every imported layout into pdata at a position chosen from
				/// insertPosId and moves each layout's preset across. Every inserted or deleted
				/// object is recorded in undoObjs, and the last imported layout ends up selected
				/// with its preset loaded.
				/// </summary>
				internal void AdapterImportLayout() {
					bool commIsUseComDecimalTreament;          
					DecimalTreament commMethod;     
					byte commDigitBits;        
					bool commIsNotTreaTax;
					// The company-wide tax decimal setting of pdata is read once and, when
					// enabled, stamped onto every imported layout before it is copied.
					pdata.setting.GetTaxDecimalTreament(out commIsUseComDecimalTreament, out commMethod, out commDigitBits, out commIsNotTreaTax);
					MainFormNeoX mfrm = MainFormNeoX.GetForm();
					LayoutControl layoutctrl = mfrm.GetLayoutControl();

					LayoutList pLayoutList = pdata.GetLayoutList();
					Layout pCurrentLayout = pdata.layoutManager.GetCurrentLayout();

					ndata.layoutManager.layouts.ForEach(lyt => {
						lyt.InitDiscountInputItemAndPreset(et);
						if (commIsUseComDecimalTreament) {
							lyt.SetCommTaxDecimal(commMethod, commDigitBits, commIsNotTreaTax);
						}
					});

					int afterLayoutId;
					// A positive insertPosId names the layout to insert next to; if no such layout
					// exists, the current layout stays the anchor.
					if (insertPosId > 0) {
						Layout layout = pdata.GetLayout(insertPosId);
						if (layout != null) {
							pCurrentLayout = layout;
						}
					}
					afterLayoutId = pdata.layoutManager.GetNextLayoutId(pCurrentLayout.header.id);
					// A negative insertPosId appends at the end (afterLayoutId -1), unless the
					// anchor is empty and exactly one layout is imported; in that case the anchor
					// position is kept so the new layout can take its place.
					if (insertPosId < 0) {
						if (!pCurrentLayout.IsEmptyItems() || ndata.layoutManager.layouts.Count > 1) {
							afterLayoutId = -1;
						}
					}

					LayoutList nLayoutList = ndata.GetLayoutList();
					for (int i = 0; i < nLayoutList.layouts.Count; i++) {
						Layout nLyt = nLayoutList.layouts[i];
						Layout pLyt = nLyt.Copy();
						pLyt.owner = pdata.layoutManager;

						// Only on the first pass, an empty anchor is deleted together with its
						// view and preset when a single layout is imported or an explicit position
						// was given, and both deleted objects go into undoObjs. Example: with an
						// empty current layout, two imported layouts and insertPosId -1,
						// afterLayoutId is -1, the empty layout is kept and both imports are
						// appended.
						if (i == 0 && pCurrentLayout.IsEmptyItems() && (nLayoutList.layouts.Count == 1 || insertPosId > 0)) {
							Layout delLyt = pCurrentLayout;
							Preset delpst = pdata.GetPreset(pCurrentLayout.header.id);
							pLayoutList.DeleteLayout(pCurrentLayout.header.id);
							layoutctrl.DeleteLayoutView(pCurrentLayout.header.id, -1);
							pdata.presetManager.DeletePreset(pCurrentLayout.header.id);

							undoObjs.Add(delLyt);
							undoObjs.Add(delpst);
						}

						// afterLayoutId does not change inside the loop, so every imported layout
						// goes through the same branch.
						if (afterLayoutId < 0) {
							pLayoutList.AddLayout(pLyt);
							layoutctrl.LoadLayout(pLyt, et);
						} else {
							pdata.layoutManager.InsertLayout(afterLayoutId, pLyt);
							layoutctrl.InsertLayout(afterLayoutId, pLyt, et);
						}

						// The preset is moved rather than copied: it is relinked to the new
						// layout's id and owner, added to pdata, removed from ndata and then
						// checked.
						Preset pst = ndata.GetPreset(nLyt.header.id);
						if (pst != null) {
							pst.layoutid = pLyt.header.id;
							pst.owner = pdata.presetManager;
							pdata.presetManager.presets.Add(pst);
							ndata.presetManager.presets.Remove(pst);
							pst.CheckAllData();
						}
						// Only the last imported layout is selected and has its preset loaded.
						if (i == nLayoutList.layouts.Count - 1) {
							layoutctrl.SelectLayout(pLyt.header.id, -1);
							mfrm.LoadPreset(pst);
						}

						undoObjs.Add(pLyt);
						undoObjs.Add(pst);
					}
					pLayoutList = pdata.GetLayoutList();
					undoObjs.Add(pLayoutList);
				}
				/// <summary>
				/// Decides for each imported table whether it is kept, reused, renumbered or
				/// released, filling replaceTableIdDic, where a value of 0 releases the reference,
				/// and applies that map to ndata at the end. Throws when a manual-id table collides
				/// with an existing id.
				/// </summary>
				internal void AdaptTables() {
					for (int i = ndata.tableManager.tables.Count - 1; i >= 0; i--) {
						if (!ndata.IsUseTable(ndata.tableManager.tables[i].header.id)) {
							ndata.tableManager.tables.RemoveAt(i);
						}
					}

					// exceptIds starts with all ndata table ids, so a fresh id cannot collide with
					// an id still present in ndata before the rewrite; exceptCaps starts with
					// pdata captions and grows with each renamed table.
					Dictionary<int, int> replaceTableIdDic = new Dictionary<int, int>();
					List<int> exceptIds = new List<int>();
					List<string> exceptCaps = new List<string>();

					ndata.tableManager.tables.ForEach(t => exceptIds.Add(t.header.id));
					pdata.tableManager.tables.ForEach(t => exceptCaps.Add(t.header.caption));

					for (int i = ndata.tableManager.tables.Count - 1; i >= 0; i--) {
						Table nt = ndata.tableManager.tables[i];
						Table pt0 = null;
						foreach (Table pt in pdata.tableManager.tables) {
							// The first pdata table whose ImportUseExistEnable accepts the
							// imported one is reused, and the imported copy is dropped.
							if (pt.ImportUseExistEnable(nt)) {
								pt0 = pt;
								break;
							}
						}
						if (pt0 == null) {
							// A table with a manual id keeps that id, and the whole import fails
							// with an exception if pdata already has a table with it.
							if (nt.header.isManualId) {
								Table tt = pdata.tableManager.GetTable(nt.header.id);
								if (tt != null) {
									throw new Exception(MessageRes.ModifyTableManualId);
								} else {
									replaceTableIdDic[nt.header.id] = nt.header.id;
								}
							} else {
								replaceTableIdDic[nt.header.id] = pdata.tableManager.GetATableId(exceptIds);
								exceptIds.Add(replaceTableIdDic[nt.header.id]);

								nt.header.caption = DifferenceText.GetDifferenceText(nt.header.caption, exceptCaps, DataCenter.GetET());
								exceptCaps.Add(nt.header.caption);
							}
						} else {
							replaceTableIdDic[nt.header.id] = pt0.header.id;
							ndata.tableManager.tables.RemoveAt(i);
						}
					}

					// Store tables are kept to one per data system. When pdata's store table for
					// the same system is in use, the imported one is released with two notices;
					// when it is unused, pdata's is removed instead. An imported tax table is
					// mapped onto pdata's standard tax table whenever one exists.
					for (int i = ndata.tableManager.tables.Count - 1; i >= 0; i--) {
						Table nt = ndata.tableManager.tables[i];
						if (nt.IsStoreTable()) {
							DataSystemEnum sid = nt.header.dataSystemId;
							for (int n = pdata.tableManager.tables.Count - 1; n >= 0; n--) {
								Table pt = pdata.tableManager.tables[n];
								if (pt.IsStoreTable() && pt.header.dataSystemId == sid) {
									if (pdata.IsUseTable(pt.header.id)) {
										replaceTableIdDic[nt.header.id] = 0;
										infoMsgs.Add(MessageRes.ReplaceStoreInfoTableError);
										infoMsgs.Add(MessageRes.ImportStoreTableItemRelease);
										ndata.tableManager.tables.RemoveAt(i);
									} else {
										pdata.tableManager.tables.RemoveAt(n);
									}
									break;
								}
							}
						}
						if (nt.IsTaxTable()) {
							if (pdata.tableManager.HasTaxTable(DataSystemEnum.Std)) {
								replaceTableIdDic[nt.header.id] = pdata.tableManager.GetTaxTable(DataSystemEnum.Std).header.id;
								ndata.tableManager.tables.RemoveAt(i);
							}
						}
					}

					// Tables above a total of 100 are released from the end of ndata's list,
					// non-store tables before store tables. Example: pdata 95 and ndata 8 gives
					// num 3, so the last three non-store tables are mapped to 0 and removed; if
					// only one non-store table existed, two store tables would follow.
					int num = pdata.tableManager.tables.Count + ndata.tableManager.tables.Count - 100;
					if (num > 0) {
						bool releaseFlag = false;
						for (int n = ndata.tableManager.tables.Count - 1; n >= 0; n--) {
							Table nt = ndata.tableManager.tables[n];
							if (nt.IsStoreTable()) {
								continue;
							}
							replaceTableIdDic[nt.header.id] = 0;
							releaseFlag = true;
							ndata.tableManager.tables.RemoveAt(n);
							num--;
							if (num <= 0) {
								break;
							}
						}
						if (releaseFlag) {
							infoMsgs.Add(MessageRes.ImportTableItemRelease);
						}

						if (num > 0) {
							releaseFlag = false;
							for (int n = ndata.tableManager.tables.Count - 1; n >= 0; n--) {
								Table nt = ndata.tableManager.tables[n];
								if (nt.IsStoreTable()) {
									replaceTableIdDic[nt.header.id] = 0;
									releaseFlag = true;
									ndata.tableManager.tables.RemoveAt(n);
									num--;
									if (num <= 0) {
										break;
									}
								}
							}
							if (releaseFlag) {
								infoMsgs.Add(MessageRes.ImportStoreTableItemRelease);
							}
						}
					}

					// Each entry, including the identity entries for manual ids, is applied
					// through ndata.ReplaceTableId.
					foreach (KeyValuePair<int, int> kv in replaceTableIdDic) {
						ndata.ReplaceTableId(kv.Key, kv.Value);
					}
				}
				/// <summary>
				/// Moves the remaining tables from ndata into pdata and sets their owner; because
				/// the loop walks backwards, they are appended to pdata in reverse order. Each
				/// table is recorded for undo, pdata's table order is recorded when at least one
				/// was moved, and the ribbon's table menu is refreshed.
				/// </summary>
				internal void ImportTables() {
					bool modify = false;
					for (int n = ndata.tableManager.tables.Count - 1; n >= 0; n--) {
						Table nt = ndata.tableManager.tables[n];
						ndata.tableManager.tables.RemoveAt(n);
						pdata.tableManager.tables.Add(nt);
						nt.owner = pdata.tableManager;
						undoObjs.Add(nt);
						modify = true;
					}
					if (modify) {
						undoObjs.Add(pdata.tableManager.tableOrder);
					}
					MainFormNeoX.GetForm().GetRibbon().data.RefreshTableMenu();
				}
				/// <summary>
				/// Follows the same pattern for images, using -1 as the release value and 500 as
				/// the cap.
				/// </summary>
				internal void AdaptImages() {
					//empty data remove;
					for (int i = ndata.imageManager.images.Count - 1; i >= 0; i--) {
						PartnerImage nimg = ndata.imageManager.images[i];
						if (nimg.IsImage()) {
							if (!ndata.IsUseImage(nimg.img.id)) {
								ndata.imageManager.RemoveImageById(nimg.img.id);
							}
						} else if (nimg.IsMark()) {
							// A mark is kept only when ndata uses one and pdata does not; entries
							// that are neither an image nor a mark are always dropped.
							if (!ndata.IsUseMark() || pdata.IsUseMark()) {
								ndata.imageManager.RemoveImageById(nimg.img.id);
							}
						} else {
							ndata.imageManager.RemoveImageById(nimg.img.id);
						}
					}

					SortedDictionary<int, int> replaceImages = new SortedDictionary<int, int>();
					// n_exceptids is filled before matching images are removed, so ids handed out
					// later avoid every id ndata held.
					List<int> n_exceptids = new List<int>();
					foreach (PartnerImage nimg in ndata.imageManager.images) {
						n_exceptids.Add(nimg.img.id);
					}
					//same data exist;
					for (int n = ndata.imageManager.images.Count - 1; n >= 0; n--) {
						PartnerImage nimg = ndata.imageManager.images[n];
						if (!nimg.IsImage()) {
							continue;
						} else {
							foreach (PartnerImage pimg in pdata.imageManager.images) {
								if (pimg.ImportUseExistEnable(nimg)) {
									replaceImages[nimg.img.id] = pimg.img.id;
									ndata.imageManager.RemoveImageById(nimg.img.id);
									break;
								}
							}
						}
					}

					int nImgCount = ndata.imageManager.GetImageCount();
					int pImgCount = pdata.imageManager.images.Count;
					// Images above a total of 500 are released from the end of ndata's list and
					// mapped to -1; marks are skipped and not counted. Example: pdata holding 498
					// with 5 imported gives num 3, which releases the last three.
					int num = pImgCount + nImgCount - 500;
					if (num > 0) {
						for (int n = ndata.imageManager.images.Count - 1; n >= 0; n--) {
							PartnerImage nimg = ndata.imageManager.images[n];
							if (!nimg.IsImage()) {
								continue;
							}
							replaceImages[nimg.img.id] = -1;
							ndata.imageManager.RemoveImageById(nimg.img.id);
							num--;
							if (num <= 0) {
								break;
							}
						}
					}

					List<string> p_exceptcaps = new List<string>();
					foreach (PartnerImage pimg in pdata.imageManager.images) {
						p_exceptcaps.Add(pimg.img.caption);
					}
					// Every remaining entry, a kept mark included, gets a fresh id and a caption
					// distinct from pdata's and from earlier renamed ones.
					foreach (PartnerImage nimg in ndata.imageManager.images) {
						int imgid = pdata.imageManager.GetImageId(0, n_exceptids);
						replaceImages[nimg.img.id] = imgid;
						n_exceptids.Add(imgid);

						nimg.img.caption = DifferenceText.GetDifferenceText(nimg.img.caption, p_exceptcaps, DataCenter.GetET());
						p_exceptcaps.Add(nimg.img.caption);
					}

					// The SortedDictionary applies the replacements in ascending order of the old
					// id.
					foreach (KeyValuePair<int, int> kvp in replaceImages) {
						ndata.ReplaceImageId(kvp.Key, kvp.Value);
					}
				}
				/// <summary>
				/// Copies all images and original images into pdata and then disposes ndata's image
				/// manager. pdata's manager is recorded for undo when anything was added.
				/// </summary>
				internal void ImportImages() {
					bool modify = false;
					foreach (PartnerImage nimg in ndata.imageManager.images) {
						pdata.imageManager.images.Add(nimg.Copy());
						modify = true;
					}
					foreach (PartnerImage nimg in ndata.imageManager.orgImages) {
						pdata.imageManager.orgImages.Add(nimg.Copy());
						modify = true;
					}
					ndata.imageManager.Dispose();
					if (modify) {
						undoObjs.Add(pdata.imageManager);
					}
				}
				/// <summary>
				/// Unloads user and custom fonts the imported layouts do not use, releases excess
				/// references, then numbers the remaining fonts for pdata. Printer fonts are never
				/// unloaded here.
				/// </summary>
				internal void AdaptFonts() {
					for (int i = ndata.fontManager.fonts.Count - 1; i >= 0; i--) {
						NeoFont font = ndata.fontManager.fonts[i];
						if (font.IsPrinterFont()) {
							continue;
						} else {
							if (!ndata.layoutManager.IsUsedFontId(font.id)) {
								if (font.IsCustomFont()) {
									ndata.fontManager.UnloadCustomFont(font.id, true);
								}
								if (font.IsUserFont()) {
									ndata.fontManager.UnloadUserFont(font.id, true);
								}
							}
						}
					}

					// The cap of 200 counts pdata's fonts list plus its user and custom fonts
					// against ndata's user and custom fonts. Overflow references are set to 0,
					// user fonts from the end of their list first, then custom fonts; the fonts
					// stay in their lists and are still renumbered below.
					int maxFonts = 200;
					int nFonts = ndata.fontManager.userFontManager.fonts.Count + ndata.fontManager.customFontManager.fonts.Count;
					int pFonts = pdata.fontManager.fonts.Count + pdata.fontManager.userFontManager.fonts.Count + pdata.fontManager.customFontManager.fonts.Count;
					int num = pFonts + nFonts - maxFonts;
					if (num > 0) {
						//Unload Excess Font;
						for (int i = ndata.fontManager.userFontManager.fonts.Count - 1; i >= 0; i--) {
							CreateFontDataType font = ndata.fontManager.userFontManager.fonts[i];
							ndata.ReplaceFontNo(font.fontNo, 0);
							num--;
							if (num <= 0) {
								break;
							}
						}

						if (num > 0) {
							for (int i = ndata.fontManager.customFontManager.fonts.Count - 1; i >= 0; i--) {
								FontFileId font = ndata.fontManager.customFontManager.fonts[i];
								ndata.ReplaceFontNo(font.id, 0);
								num--;
								if (num <= 0) {
									break;
								}
							}
						}
					}

					Dictionary<int, int> fid_replace_dic = new Dictionary<int, int>();
					// exceptIds holds every ndata user font number and custom font id and grows
					// with each id handed out, so no two imported fonts receive the same new id.
					List<int> exceptIds = new List<int>();
					ndata.fontManager.userFontManager.fonts.ForEach(f => exceptIds.Add(f.fontNo));
					ndata.fontManager.customFontManager.fonts.ForEach(f => exceptIds.Add(f.id));
					ndata.fontManager.userFontManager.fonts.ForEach(f => {
						int id = pdata.fontManager.GetANewFontId(FontManager.ExtFontTypeEnum.User, exceptIds);
						fid_replace_dic[f.fontNo] = id;
						exceptIds.Add(id);
					});
					ndata.fontManager.customFontManager.fonts.ForEach(f => {
						int id = pdata.fontManager.GetANewFontId(FontManager.ExtFontTypeEnum.Custom, exceptIds);
						fid_replace_dic[f.id] = id;
						exceptIds.Add(id);
					});

					// ndata's user and custom fonts are reloaded before the references are
					// rewritten with the new numbers.
					ndata.fontManager.ReloadDLLUserAndCustomFont();

					foreach (KeyValuePair<int, int> kv in fid_replace_dic) {
						ndata.ReplaceFontNo(kv.Key, kv.Value);
					}
				}
				/// <summary>
				/// Reloads pdata's user and custom fonts. Each imported user or custom font then
				/// gets a copy of its file under a new name from GetANewFontFileFullName, and the
				/// copy is registered and loaded. File.Copy throws if that name already exists, and
				/// pdata's font manager is recorded for undo when anything was added.
				/// </summary>
				internal void ImportFonts() {
					pdata.fontManager.ReloadDLLUserAndCustomFont();
					bool modify = false;
					ndata.fontManager.userFontManager.fonts.ForEach(f => {
						CreateFontDataType newFont = f.Copy();
						newFont.fileName = pdata.fontManager.GetANewFontFileFullName();
						File.Copy(f.fileName, newFont.fileName);
						pdata.fontManager.userFontManager.fonts.Add(newFont);
						pdata.fontManager.LoadFont(newFont.fileName);
						modify = true;
					});
					ndata.fontManager.customFontManager.fonts.ForEach(f => {
						FontFileId newFont = f.Copy();
						newFont.fileName = pdata.fontManager.GetANewFontFileFullName();
						File.Copy(f.fileName, newFont.fileName);
						pdata.fontManager.customFontManager.fonts.Add(newFont);
						pdata.fontManager.LoadFont(newFont.fileName);
						modify = true;
					});
					if (modify) {
						undoObjs.Add(pdata.fontManager);
					}
				}
				/// <summary>
				/// Keeps only the number rings reached from imported layouts, either directly or
				/// through ring formulas, and then reuses, caps and renumbers them.
				/// </summary>
				internal void AdaptComNumberRings() {
					List<ComNumberRing> releaseComNumberRings = new List<ComNumberRing>();

					//items referenced from a layout are moved to the list;
					for (int n = ndata.comNumberRingManager.comNumberRings.Count - 1; n >= 0; n--) {
						if (ndata.layoutManager.IsUseComNumberRing(ndata.comNumberRingManager.comNumberRings[n].ring.id)) {
							releaseComNumberRings.Add(ndata.comNumberRingManager.comNumberRings[n]);
							ndata.comNumberRingManager.comNumberRings.RemoveAt(n);
						}
					}

					ComNumberRingManager unusedComNmManager = new ComNumberRingManager();
					unusedComNmManager.comNumberRings = releaseComNumberRings;
					bool nextCycle = true;
					// Passes repeat until one adds nothing, following chains of rings used in the
					// formulas of rings already collected. Example: a layout uses A, A's formula
					// uses B and B's uses C; each ring joins once a pass finds it referenced by a
					// collected one.
					while (nextCycle) {
						nextCycle = false;
						for (int n = ndata.comNumberRingManager.comNumberRings.Count - 1; n >= 0; n--) {
							if (unusedComNmManager.IsUseComNumberRingInComNumberFormula(ndata.comNumberRingManager.comNumberRings[n].ring.id)) {
								releaseComNumberRings.Add(ndata.comNumberRingManager.comNumberRings[n]);
								ndata.comNumberRingManager.comNumberRings.RemoveAt(n);
								nextCycle = true;
							}
						}
					}

					// The collected set replaces ndata's manager, so rings that were not reached
					// are dropped.
					ndata.comNumberRingManager = unusedComNmManager;
					unusedComNmManager.owner = ndata;

					Dictionary<int, int> replaceComNumberRingId = new Dictionary<int, int>();
					List<int> n_exceptids = new List<int>();
					ndata.comNumberRingManager.comNumberRings.ForEach(cnr => n_exceptids.Add(cnr.ring.id));
					for (int n = ndata.comNumberRingManager.comNumberRings.Count - 1; n >= 0; n--) {
						ComNumberRing ncnr = ndata.comNumberRingManager.comNumberRings[n];
						ComNumberRing pcnr0 = null;
						foreach (ComNumberRing pcnr in pdata.comNumberRingManager.comNumberRings) {
							if (pcnr.ImportUseExistEnable(ncnr)) {
								pcnr0 = pcnr;
								break;
							}
						}
						if (pcnr0 != null) {
							replaceComNumberRingId[ncnr.ring.id] = pcnr0.ring.id;
							ndata.comNumberRingManager.comNumberRings.RemoveAt(n);
						}
					}

					// Rings above a total of 32 are released from the end of ndata's list and
					// mapped to 0.
					int num = ndata.comNumberRingManager.comNumberRings.Count + pdata.comNumberRingManager.comNumberRings.Count - 32;
					if (num > 0) {
						for (int n = ndata.comNumberRingManager.comNumberRings.Count - 1; n >= 0; n--) {
							ComNumberRing ncnr = ndata.comNumberRingManager.comNumberRings[n];
							replaceComNumberRingId[ncnr.ring.id] = 0;
							ndata.comNumberRingManager.comNumberRings.RemoveAt(n);
							num--;
							if (num <= 0) {
								break;
							}
						}
					}

					List<string> p_caps = new List<string>();
					pdata.comNumberRingManager.comNumberRings.ForEach(cnr => p_caps.Add(cnr.ring.name));
					// Each remaining ring gets an id from GetAID that avoids every id in
					// n_exceptids, and a name distinct from pdata's names.
					for (int n = ndata.comNumberRingManager.comNumberRings.Count - 1; n >= 0; n--) {
						ComNumberRing ncnr = ndata.comNumberRingManager.comNumberRings[n];
						int acid = pdata.comNumberRingManager.GetAID(n_exceptids);
						replaceComNumberRingId[ncnr.ring.id] = acid;
						n_exceptids.Add(acid);

						ncnr.ring.name = DifferenceText.GetDifferenceText(ncnr.ring.name, p_caps, DataCenter.GetET());
						p_caps.Add(ncnr.ring.name);
					}

					foreach (KeyValuePair<int, int> kv in replaceComNumberRingId) {
						ndata.ReplaceComNumberRingId(kv.Key, kv.Value);
					}
				}
				/// <summary>
				/// Copies each adapted ring into pdata and records pdata's ring manager for undo
				/// when one was added.
				/// </summary>
				internal void ImportComNumberRings() {
					bool modify = false;
					ndata.comNumberRingManager.comNumberRings.ForEach(cnr => {
						pdata.comNumberRingManager.comNumberRings.Add(cnr.Copy());
						modify = true;
					});
					if (modify) {
						undoObjs.Add(pdata.comNumberRingManager);
					}
				}
				/// <summary>
				/// Follows the same pattern for script files, without a cap. Unused files are
				/// dropped, matching ones are mapped onto pdata's ids, and the rest get an id
				/// chosen by their jsType and a distinct caption.
				/// </summary>
				internal void AdaptJsFiles() {
					Dictionary<int, int> replaceJsIds = new Dictionary<int, int>();
					List<int> exceptIds = new List<int>();
					List<string> jsCaps = new List<string>();
					pdata.jsManager.jsFiles.ForEach(jsf => jsCaps.Add(jsf.js.caption));
					ndata.jsManager.jsFiles.ForEach(jsf => exceptIds.Add(jsf.js.id));

					for (int n = ndata.jsManager.jsFiles.Count - 1; n >= 0; n--) {
						JSFile jsf0 = ndata.jsManager.jsFiles[n];
						if (ndata.IsUsedJsFile(jsf0.js.id)) { //usable
							JSFile jsf1 = null;
							foreach (JSFile jsf in pdata.jsManager.jsFiles) {
								if (jsf.ImportUseExistEnable(jsf0)) {
									jsf1 = jsf;
									break;
								}
							}
							if (jsf1 == null) {
								int id = pdata.jsManager.GetId(jsf0.jsType, exceptIds);
								replaceJsIds[jsf0.js.id] = id;
								exceptIds.Add(id);

								jsf0.js.caption = DifferenceText.GetDifferenceText(jsf0.js.caption, jsCaps, DataCenter.GetET());
								jsCaps.Add(jsf0.js.caption);
							} else {
								replaceJsIds[jsf0.js.id] = jsf1.js.id;
								ndata.jsManager.jsFiles.RemoveAt(n);
							}
						} else {
							ndata.jsManager.jsFiles.RemoveAt(n);
						}
					}

					foreach (KeyValuePair<int, int> kv in replaceJsIds) {
						ndata.ReplaceJsFileId(kv.Key, kv.Value);
					}
				}
				internal void ImportJsFiles() {
					bool modify = false;
					ndata.jsManager.jsFiles.ForEach(jsf => {
						pdata.jsManager.jsFiles.Add(jsf.Copy());
						modify = true;
					});
					if (modify) {
						undoObjs.Add(pdata.jsManager);
					}
				}
				/// <summary>
				/// Follows the same pattern for printer logs, without a cap.
				/// </summary>
				internal void AdaptPrinterLogs() {
					Dictionary<int, int> replaceLogIds = new Dictionary<int, int>();
					List<string> logcaps = new List<string>();
					List<int> ids = new List<int>();
					pdata.logManager.logs.ForEach(log => logcaps.Add(log.log.caption));
					ndata.logManager.logs.ForEach(log => ids.Add(log.log.id));

					for (int n = ndata.logManager.logs.Count - 1; n >= 0; n--) {
						PrinterLog ndata_log = ndata.logManager.logs[n];
						if (ndata.IsUseLog(ndata_log.log.id)) {
							PrinterLog pdata_log = null;
							foreach (PrinterLog log in pdata.logManager.logs) {
								if (log.ImportUseExistEnable(ndata_log)) {
									pdata_log = log;
									break;
								}
							}
							if (pdata_log == null) {
								int id = pdata.logManager.GetAId(ids);
								replaceLogIds[ndata_log.log.id] = id;
								ids.Add(id);

								ndata_log.log.caption = DifferenceText.GetDifferenceText(ndata_log.log.caption, logcaps, DataCenter.GetET());
								logcaps.Add(ndata_log.log.caption);
							} else {
								replaceLogIds[ndata_log.log.id] = pdata_log.log.id;
								ndata.logManager.logs.RemoveAt(n);
							}
						} else {
							ndata.logManager.logs.RemoveAt(n);
						}
					}

					foreach (KeyValuePair<int, int> kv in replaceLogIds) {
						ndata.ReplaceLogId(kv.Key, kv.Value);
					}
				}
				internal void ImportPrinterLogs() {
					bool modify = false;
					ndata.logManager.logs.ForEach(log => {
						pdata.logManager.logs.Add(log.Copy());
						modify = true;
					});
					if (modify) {
						undoObjs.Add(pdata.logManager);
					}
				}
				/// <summary>
				/// Labels are keyed by a string gid. An unmatched label gets a new GUID, written
				/// onto the label at once and into the map, and a caption distinct from pdata's; no
				/// cap applies.
				/// </summary>
				internal void AdaptLabels() {
					Dictionary<string, string> replaceLblIds = new Dictionary<string, string>();
					List<string> senames = new List<string>();
					foreach (PartnerLabel lbl in pdata.labelManager.labels) {
						senames.Add(lbl.label.caption);
					}

					for (int n = ndata.labelManager.labels.Count - 1; n >= 0; n--) {
						PartnerLabel ndata_lbl = ndata.labelManager.labels[n];
						if (!ndata.IsUseLabel(ndata_lbl.label.gid)) {
							ndata.labelManager.labels.RemoveAt(n);
							continue;
						}
						PartnerLabel pdata_lbl = null;
						foreach (PartnerLabel lbl in pdata.labelManager.labels) {
							if (lbl.ImportUseExistEnable(ndata_lbl)) {
								pdata_lbl = lbl;
								break;
							}
						}
						if (pdata_lbl != null) {
							replaceLblIds[ndata_lbl.label.gid] = pdata_lbl.label.gid;
							ndata.labelManager.labels.RemoveAt(n);
						} else {
							string guid = System.Guid.NewGuid().ToString();
							replaceLblIds[ndata_lbl.label.gid] = guid;
							ndata_lbl.label.gid = guid;

							ndata_lbl.label.caption = DifferenceText.GetDifferenceText(ndata_lbl.label.caption, senames, DataCenter.GetET());
							senames.Add(ndata_lbl.label.caption);
						}
					}

					foreach (KeyValuePair<string, string> kv in replaceLblIds) {
						ndata.ReplaceLabelGid(kv.Key, kv.Value);
					}
				}
				internal void ImportLabels() {
					bool modify = false;
					ndata.labelManager.labels.ForEach(lbl => {
						pdata.labelManager.labels.Add(lbl.Copy());
						modify = true;
					});
					if (modify) {
						undoObjs.Add(pdata.labelManager);
					}
				}
				/// <summary>
				/// Decides whether ndata's preset groups survive, without adding them to pdata.
				/// They are cleared when pdata already has groups, and otherwise cleared unless
				/// something in ndata uses them.
				/// </summary>
				internal void ImportPresetGroup() {
					if (pdata.presetGroupManager.groups.Count > 0) {
						ndata.presetGroupManager.groups.Clear();
					} else {
						// A group counts as used when any preset row has a groupId above 0, when a
						// group is referenced by a formula, or when a ring of type PresetGroup
						// points at it.
						bool isUsed = false;
						foreach (Preset pst in ndata.presetManager.presets) {
							foreach (var kv in pst.rowExtsDic) {
								if (kv.Value.groupId > 0) {
									isUsed = true;
									break;
								}
							}
							if (isUsed) break;
						}
						if (!isUsed) {
							foreach (PresetGroup pg in ndata.presetGroupManager.groups) {
								if (ndata.presetGroupManager.IsUsedByFormula(pg.group.id)) {
									isUsed = true;
									break;
								}
								foreach (ComNumberRing cnr in ndata.comNumberRingManager.comNumberRings) {
									if (cnr.ring.useType != ComNumberRingType.PresetGroup) continue;
									if (cnr.ring.useTypePresetGroupId == pg.group.id) {
										isUsed = true;
										break;
									}
								}
								if (isUsed) break;
							}
						}
						if (!isUsed) {
							ndata.presetGroupManager.groups.Clear();
						}
					}
				}
				/// <summary>
				/// Replaces pdata's preset group manager with a copy of ndata's, but only when
				/// pdata has no groups and ndata has some, and keeps pdata's partnerId. The new
				/// manager is recorded for undo, and the preset control reloads its groups.
				/// </summary>
				internal void ImportPresetGroupForce() {
					if (pdata.presetGroupManager.groups.Count > 0) return;
					if (!(ndata.presetGroupManager.groups.Count > 0)) return;
					string presetId = pdata.presetGroupManager.partnerId;
					pdata.presetGroupManager = ndata.presetGroupManager.Copy();
					pdata.presetGroupManager.partnerId = presetId;

					undoObjs.Add(pdata.presetGroupManager);

					MainFormNeoX.GetForm().GetPresetControl().LoadPresetGroup();
				}
			}
		}
	}
}
