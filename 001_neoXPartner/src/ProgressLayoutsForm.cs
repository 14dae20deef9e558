/*
 * Runs one of several checks or bulk edits over the current partner data's layouts and their
 * preset tables, chosen by State, and shows their progress in a modal dialog. The Shown handler
 * sets the bar's maximum and starts the first pass. Each interactive check runs on the UI thread
 * until it meets the first problem. It then stores where it stopped in fields, selects the problem
 * cell and enables the buttons. The do button re-checks from that spot after the user edits, the
 * ignore button carries on past it, and cancel clears the goAhead flags. FormClosed undoes the
 * event subscriptions and the flags that Shown set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Data;

namespace neoXPartner
{
	public class ProgressLayoutsForm : CommonDialog, IUIAppColorSet
	{
		/// <summary>
		/// Set true when an interactive check starts in Shown and reset in FormClosed. Each change
		/// is followed by ResetRibbonToolBarButton so the main form can react to it.
		/// </summary>
		public static bool isCheckIng = false;

		/// <summary>
		/// Read only by cancel and by the table-data width check; the other methods fetch the
		/// current partner data from DataCenter. It must be set before the dialog is shown, because
		/// cancel dereferences it.
		/// </summary>
		private PartnerData pData = null;
		public PartnerData PData
		{
			get { return pData; }
			set { pData = value; }
		}

		/// <summary>
		/// Chooses which check Shown starts and which branch the do and ignore buttons take.
		/// </summary>
		private CheckItemPreset state = CheckItemPreset.CheckPrintWidth;
		public CheckItemPreset State
		{
			get { return state; }
			set { state = value; }
		}

		private System.Windows.Forms.ProgressBar layoutsProgressBar;
		private System.Windows.Forms.Button doButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button igronButton;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Cleared by cancel. CheckPresetPerCell stops on it, and ShowEnd and ShowPresetErrorEnd
		/// use it to choose between the finished and stopped messages.
		/// </summary>
		private bool goAhead = true;
		private List<string> checkSameColumn = new List<string>();
		/// <summary>
		/// Resume state for the duplicate check. checkedItems holds column ids in the order they
		/// were started, and its last entry is the column in progress. rowIndex is the row being
		/// compared and toIndex the last row it was compared against.
		/// </summary>
		public class CheckSameDataStatus
		{
			public Dictionary<int, int> sameP = new Dictionary<int, int>();
			public List<string> checkedItems = new List<string>();
			public int rowIndex = 0;
			public int toIndex = 0;
		}
		/// <summary>
		/// Keyed by layout header id; holds each preset whose table SetBarcodeCDEndMake actually
		/// changed.
		/// </summary>
		public Dictionary<int, Preset> modifyPsts = new Dictionary<int, Preset>();

		public bool GoAhead
		{
			get { return goAhead; }
			set { goAhead = value; }
		}
		/// <summary>
		/// Index into the layout list where the width checks and the preset error check resume.
		/// </summary>
		int layoutCheckingIndex = 0;
		/// <summary>
		/// cid of the child layout where a width check resumes; Shown sets it to the first child
		/// seen and a failure sets it to the failing child.
		/// </summary>
		int layoutcid = 0;
		public List<string> CheckSameColumn
		{
			get { return checkSameColumn; }
			set { checkSameColumn = value; }
		}

		CheckSameDataStatus lyt_same = new CheckSameDataStatus();

		public ProgressLayoutsForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clears goAhead on the form and on every child layout so the running checks see the stop.
		/// </summary>
		private void cancelButton_Click(object sender, EventArgs e)
		{
			goAhead = false;
			foreach (Layout lyt in pData.layoutManager.layouts)
			{
				List<ChildLayout> clayts = lyt.childLayouts;
				foreach (ChildLayout clyt in clayts)
				{
					clyt.goAhead = false;
				}
			}
			DialogResult = DialogResult.Cancel;
			// The condition holds for both width checks, the preset error check and the duplicate
			// check, so in those states the dialog closes at once.
			if (!(state != CheckItemPreset.CheckPresetError && state != CheckItemPreset.CheckPrintWidth &&
				state != CheckItemPreset.CheckTableDataPrintWidth) || state == CheckItemPreset.CheckPresetSameData)
			{
				Close();
			}
		}

		/// <summary>
		/// Layout header id, then item id, then row index, mapped to the barcode value computed for
		/// that cell. SetBarcodeCD fills it and SetBarcodeCDEndMake writes it into the tables.
		/// </summary>
		public Dictionary<int, Dictionary<string, Dictionary<int, string>>> setBarcodeCdDic = new Dictionary<int, Dictionary<string, Dictionary<int, string>>>();

		/// <summary>
		/// Resume position of the preset error check. An empty column means the start of the row,
		/// and "PresetNo" means the row's preset number cell.
		/// </summary>
		int checkPresetErrorRowIndex = 0;
		string checkPresetCol = "";

		private void EnableButton(bool e = true)
		{
			doButton.Enabled = e;
			igronButton.Enabled = e;
			cancelButton.Enabled = e;
		}

		/// <summary>
		/// Progress ticks counted since the last ItemCheckPrintSize event; the do button subtracts
		/// them so the item that gets re-checked is not counted twice.
		/// </summary>
		int add = 0;

		private void ProgressLayoutsForm_Shown(object sender, EventArgs e)
		{
			MainFormNeoX mainForm = MainFormNeoX.GetForm();
			PresetControl pstControl = mainForm.GetPresetControl();
			LayoutControl lytControl = mainForm.GetLayoutControl();
			PartnerData pData = DataCenter.GetData().GetCurrentPartnerData();
			Layout lytLay = pData.layoutManager.GetCurrentLayout();
			ChildLayout clytLay = lytLay.GetCurrentChildLayout();
			Preset pstLay = pData.GetPreset(lytLay.header.id);
			EncodeTransfer et = DataCenter.GetET();

			int strcut_cid = 0;
			if (state == CheckItemPreset.CheckPrintWidth)
			{
				Text = PartnerRes.CheckPrintWidth;
				EnableButton(false);
				// The maximum is the sum, over layouts that have a preset and over every child
				// layout, of rows times the number of TextItem, PriceItem and PresetNoItem items.
				// For example, children with 3 and 1 such items over a 10-row preset give 40.
				// GetType is compared exactly, so subclasses are not counted.
				LayoutList lyts = pData.GetLayoutList();
				int e_cnt = 0;
				foreach (Layout lyt in lyts.layouts)
				{
					Preset pst = pData.GetPreset(lyt.header.id);
					if (pst == null)
					{
						continue;
					}
					foreach (ChildLayout chlyt in lyt.childLayouts)
					{
						if(layoutcid <= 0)
						{
							layoutcid = chlyt.cid;
						}
						// One subscription per child for each dialog; FormClosed removes them.
						chlyt.ItemCheckPrintSize += new System.EventHandler(this.layout_ItemCheckPrintSize);
						chlyt.ItemCheckPrintSizeRow += new System.EventHandler(this.layout_ItemCheckPrintSizeRow);
						List<LayoutItemBase> itms = chlyt.items.ToList();
						for (int j = itms.Count - 1; j >= 0; j--)
						{
							LayoutItemBase itm = itms[j];
							if (itm.GetType() != typeof(TextItem) && itm.GetType() != typeof(PriceItem) && itm.GetType() != typeof(PresetNoItem))
							{
								itms.RemoveAt(j);
								continue;
							}
						}
						e_cnt += (pst.data.Rows.Count * itms.Count);
					}
				}
				layoutsProgressBar.Maximum = e_cnt;
				lytControl.SetLayoutSelectEnable(false);
				isCheckIng = true;
				mainForm.ResetRibbonToolBarButton();
				CheckItemPrintSize(false);
			}
			else if (state == CheckItemPreset.CheckTableDataPrintWidth)
			{
				Text = PartnerRes.CheckPrintWidth;
				EnableButton(false);
				LayoutList lyts = pData.GetLayoutList();
				int e_cnt = 0;
				foreach (Layout lyt in lyts.layouts)
				{
					Preset pst = pData.GetPreset(lyt.header.id);
					if (pst == null)
					{
						continue;
					}
					foreach (ChildLayout chlyt in lyt.childLayouts)
					{
						if (layoutcid <= 0)
						{
							layoutcid = chlyt.cid;
						}
						chlyt.ItemCheckPrintSize += new System.EventHandler(this.layout_ItemCheckPrintSize);
						chlyt.ItemCheckPrintSizeRow += new System.EventHandler(this.layout_ItemCheckPrintSizeRow);
						List<LayoutItemBase> itms = chlyt.items.ToList();
						for (int j = itms.Count - 1; j >= 0; j--)
						{
							LayoutItemBase itm = itms[j];
							if (itm.GetType() != typeof(TextItem) && itm.GetType() != typeof(PriceItem) && itm.GetType() != typeof(PresetNoItem))
							{
								itms.RemoveAt(j);
								continue;
							}
							else
							{
								// In this mode only items whose data source is a table are
								// counted.
								if (!itm.IsDataSourceTable())
								{
									itms.RemoveAt(j);
									continue;
								}
							}
						}
						e_cnt += (pst.data.Rows.Count * itms.Count);
					}
				}
				layoutsProgressBar.Maximum = e_cnt;
				lytControl.SetLayoutSelectEnable(false);
				isCheckIng = true;
				mainForm.ResetRibbonToolBarButton();
				CheckItemPrintSize(false);
			}
			else if (state == CheckItemPreset.CheckPresetSameData)
			{
				Text = PartnerRes.CheckSameCap;
				doButton.Text = PartnerRes.CheckSameRep;
				igronButton.Text = PartnerRes.CheckSameIg;
				cancelButton.Text = PartnerRes.CheckSameCancel;
				EnableButton(false);
				int sameCheckMax = 0;
				sameCheckMax = GetSameDataCheckMax(checkSameColumn, lytLay);
				// A zero count is replaced with 100 so the bar still has a usable range.
				if (sameCheckMax <= 0)
				{
					sameCheckMax = 100;
				}
				layoutsProgressBar.Maximum = sameCheckMax;
				lytControl.SetLayoutSelectEnable(false);
				// The resume state must be cleared before the first pass, or CheckSameRowDataEr
				// would treat columns as already started.
				PrepareCheckSameData();
				isCheckIng = true;
				mainForm.ResetRibbonToolBarButton();
				CheckLayoutSameData(false);
			}
			else if (state == CheckItemPreset.SetBarcodeCD)
			{
				// Barcode mode hides every button and runs to completion inside Shown without any
				// user choice.
				Text = "バーコードのCDを自動計算する";
				doButton.Visible = false;
				igronButton.Visible = false;
				cancelButton.Visible = false;
				layoutsProgressBar.Maximum = GetBacodeCDCount();
				SetDataBarcodeCD();
			}
			else if (state == CheckItemPreset.CheckPresetError)
			{
				Text = "データチェック";
				doButton.Text = PartnerRes.CheckSameRep;
				igronButton.Text = PartnerRes.CheckSameIg;
				cancelButton.Text = PartnerRes.CheckSameCancel;
				EnableButton(false);
				// Besides counting, GetPresetCellsCount resets the resume row and column to the
				// start.
				int sameCheckMax = GetPresetCellsCount();
				layoutsProgressBar.Maximum = sameCheckMax;
				lytControl.SetLayoutSelectEnable(false);
				isCheckIng = true;
				mainForm.ResetRibbonToolBarButton();
				CheckPresetError(false);
			}
		}

		private void PrepareCheckSameData()
		{
			lyt_same.sameP.Clear();
			lyt_same.checkedItems.Clear();
			lyt_same.rowIndex = 0;
			lyt_same.toIndex = 0;
		}


		/// <summary>
		/// Counts the current child's items whose ids are listed and adds one for "PresetNo", then
		/// multiplies by the preset's rows. For example, the list {PresetNo, A, B} with A and B
		/// present over 50 rows gives 150. Without a preset it returns 0.
		/// </summary>
		private int GetSameDataCheckMax(List<string> checkSameColumn, Layout lyt)
		{
			PartnerData pData = DataCenter.GetData().GetCurrentPartnerData();
			Preset pst = pData.GetPreset(lyt.header.id);
			ChildLayout clyt = lyt.GetCurrentChildLayout();
			List<LayoutItemBase> bases = new List<LayoutItemBase>();
			checkSameColumn.ForEach(cs =>
			{
				if (clyt.items[cs] != null)
				{
					bases.Add(clyt.items[cs]);
				}
			});
			int itmCnt = bases.Count;
			if (checkSameColumn.Contains("PresetNo"))
			{
				itmCnt++;
			}
			if (pst != null) return pst.data.Rows.Count * itmCnt;
			return 0;
		}

		/// <summary>
		/// Runs one pass of the duplicate search. If nothing is found it fills the bar, tells the
		/// user and closes. Otherwise it enables the buttons, reports the pair and marks and
		/// selects the first row of the pair in the preset grid.
		/// </summary>
		private void CheckLayoutSameData(bool igorn)
		{
			MainFormNeoX mainForm = MainFormNeoX.GetForm();
			PresetControl pstControl = mainForm.GetPresetControl();
			LayoutControl lytControl = mainForm.GetLayoutControl();
			PartnerData pData = DataCenter.GetData().GetCurrentPartnerData();
			Layout lytLay = pData.layoutManager.GetCurrentLayout();
			ChildLayout clytLay = lytLay.GetCurrentChildLayout();
			Preset pstLay = pData.GetPreset(lytLay.header.id);
			EncodeTransfer et = DataCenter.GetET();

			EnableButton(false);
			string sameId = "";
			int sameRowIndex;
			int sameIndex;
			CheckSameData(lytLay, checkSameColumn, igorn, out sameId, out sameRowIndex, out sameIndex);
			if(sameRowIndex < 0)
			{
				layoutsProgressBar.Maximum = 1;
				layoutsProgressBar.Value = layoutsProgressBar.Maximum;
				MessageBox.Show(mainForm, MessageRes.CheckSameDataEnd,
					PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
				Close();
			}
			else
			{
				EnableButton(true);
				// Row indexes are shown 1-based, so rows 0 and 4 appear as 1 and 5.
				string str = string.Format(MessageRes.CheckSameData, sameRowIndex + 1, sameIndex + 1);
				MessageBox.Show(str, PartnerRes.MessageBoxWarn, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				pstControl.SetPresetSameDataRow(sameId, sameRowIndex, sameIndex);
				pstControl.SetPresetCellSelect(sameRowIndex, sameId);
			}
		}

		/// <summary>
		/// Only items of the current child whose ids are listed and whose data source is Input are
		/// checked. "PresetNo" comes first, then the items in child-layout order, and the search
		/// stops at the first duplicate. Columns that are already finished are skipped inside
		/// CheckSameRowDataEr.
		/// </summary>
		private void CheckSameData(Layout lyt, List<string> checkSameColumn, bool igorn, out string id, out int rowIndex, out int sameIndex)
		{
			id = "";
			rowIndex = -1;
			sameIndex = -1;
			ChildLayout clyt = lyt.GetCurrentChildLayout();
			List<LayoutItemBase> bases = clyt.items.ToList();

			for (int i = bases.Count - 1; i >= 0; i--)
			{
				if (!checkSameColumn.Contains(bases[i].itemBase.id) || !bases[i].IsDataSource(DataSource.Input))
				{
					bases.RemoveAt(i);
				}
			}
			if (checkSameColumn.Contains("PresetNo"))
			{
				if (CheckSameRowDataEr(lyt, igorn, "PresetNo", out id, out rowIndex, out sameIndex)) return;
			}
			foreach (LayoutItemBase itm in bases)
			{
				if (CheckSameRowDataEr(lyt, igorn, itm.itemBase.id, out id, out rowIndex, out sameIndex)) return;
			}
		}

		/// <summary>
		/// When checkId is the column in progress, the search resumes from the stored row and
		/// toIndex. Without ignore, toIndex steps back one so the pair just reported is compared
		/// again after the user's edit; with ignore the search moves past it. A finished column
		/// returns false, and a new column is recorded and scanned from row 0.
		/// </summary>
		private bool CheckSameRowDataEr(Layout lyt, bool igorn, string checkId, out string id, out int rowIndex, out int sameIndex)
		{
			id = "";
			rowIndex = -1;
			sameIndex = -1;
			if (lyt_same.checkedItems.Count > 0)
			{
				if (lyt_same.checkedItems[lyt_same.checkedItems.Count - 1] == checkId)
				{
					if (!igorn)
					{
						lyt_same.toIndex--;
					}
					if (CheckSameRowData(lyt, checkId, lyt_same.rowIndex, lyt_same.toIndex, out rowIndex, out sameIndex))
					{
						id = checkId;
						return true;
					}
				}
				else
				{
					if (lyt_same.checkedItems.Contains(checkId))
					{
						return false;
					}
					lyt_same.checkedItems.Add(checkId);
					if (CheckSameRowData(lyt, checkId, 0, 0, out rowIndex, out sameIndex))
					{
						id = checkId;
						return true;
					}
				}
			}
			else
			{
				lyt_same.checkedItems.Add(checkId);
				if (CheckSameRowData(lyt, checkId, 0, 0, out rowIndex, out sameIndex))
				{
					id = checkId;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Compares each non-empty value at row i with every later row, starting after toIndex.
		/// lyt_same.toIndex rises with each comparison, so on a match it equals sameIndex. Example:
		/// values [A, B, A] find rows 0 and 2 with toIndex 2. An ignore resume then starts j at 3,
		/// finds nothing for row 0, moves on to B and returns false. A missing preset or column
		/// counts as no duplicate.
		/// </summary>
		private bool CheckSameRowData(Layout lyt, string p, int startRowIndex, int toIndex, out int rowIndex, out int sameIndex)
		{
			MainFormNeoX mainForm = MainFormNeoX.GetForm();
			PresetControl pstControl = mainForm.GetPresetControl();
			LayoutControl lytControl = mainForm.GetLayoutControl();
			PartnerData pData = DataCenter.GetData().GetCurrentPartnerData();
			ChildLayout clytLay = lyt.GetCurrentChildLayout();
			Preset pstLay = pData.GetPreset(lyt.header.id);
			EncodeTransfer et = DataCenter.GetET();
			sameIndex = -1;
			rowIndex = -1;
			if (pstLay == null) return false;
			if (!pstLay.ContainsColumn(p)) return false;
			lyt_same.rowIndex = startRowIndex;
			lyt_same.toIndex = toIndex;
			for (int i = startRowIndex; i < pstLay.data.Rows.Count; i++)
			{
				DataRow dr = pstLay.data.Rows[i];
				string colValue = dr[p].ToString();
				// One tick per row per column, empty cells included.
				lyt_CheckSameRow();
				if (colValue == "")
				{
					toIndex = i + 1;
					lyt_same.toIndex = toIndex;
					continue;
				}
				// The last row has nothing after it to compare with.
				if (i < pstLay.data.Rows.Count - 1)
				{
					for (int j = (toIndex + 1); j < pstLay.data.Rows.Count; j++)
					{
						lyt_same.toIndex++;
						if (colValue == pstLay.data.Rows[j][p].ToString())
						{
							lyt_same.rowIndex = i;
							rowIndex = i;
							sameIndex = j;
							return true;
						}
					}
				}
				toIndex = i + 1;
				lyt_same.toIndex = toIndex;
			}
			return false;
		}

		/// <summary>
		/// Capped at Maximum because ProgressBar throws when Value goes past it.
		/// </summary>
		private void lyt_CheckSameRow()
		{
			if (layoutsProgressBar.Value < layoutsProgressBar.Maximum)
				layoutsProgressBar.Value++;
		}


		/// <summary>
		/// Counts, for layouts where IsNoneLayout() is true and a preset exists, the input-sourced
		/// BarcodeItems of the current child times the rows. For example, 2 items over 30 rows give
		/// 60, which the Math.Max raises to 100.
		/// </summary>
		private int GetBacodeCDCount()
		{
			MainFormNeoX mainForm = MainFormNeoX.GetForm();
			PresetControl pstControl = mainForm.GetPresetControl();
			LayoutControl lytControl = mainForm.GetLayoutControl();
			PartnerData pData = DataCenter.GetData().GetCurrentPartnerData();
			LayoutList lyts = pData.GetLayoutList();
			int lytCnt = 0;
			foreach (Layout lyt in lyts.layouts)
			{
				if (!lyt.IsNoneLayout())
				{
					continue;
				}
				Preset pst = pData.GetPreset(lyt.header.id);
				if (pst == null)
				{
					continue;
				}
				int itmCnt = 0;
				ChildLayout clyt = lyt.GetCurrentChildLayout();
				foreach (LayoutItemBase itm in clyt.items)
				{
					if (itm is BarcodeItem)
					{
						if (!itm.IsDataSourceInput()) 
						{
							continue;
						}
						itmCnt++;
					}
				}
				lytCnt += (itmCnt * pst.data.Rows.Count);
			}
			return Math.Max(lytCnt,100);
		}


		/// <summary>
		/// Raised after every computed value is in setBarcodeCdDic and before any table is changed;
		/// SetBarcodeCDEndMake is what writes them.
		/// </summary>
		public event EventHandler SetBarcodeCDEnd;

		/// <summary>
		/// Computes check digits for every layout that has a preset, raises SetBarcodeCDEnd, fills
		/// the bar, shows the end message and closes.
		/// </summary>
		private void SetDataBarcodeCD()
		{
			MainFormNeoX mainForm = MainFormNeoX.GetForm();
			PresetControl pstControl = mainForm.GetPresetControl();
			LayoutControl lytControl = mainForm.GetLayoutControl();
			PartnerData pData = DataCenter.GetData().GetCurrentPartnerData();
			EncodeTransfer et = DataCenter.GetET();

			LayoutList lyts = pData.GetLayoutList();
			foreach (Layout lyt in lyts.layouts)
			{
				Preset pst = pData.GetPreset(lyt.header.id);
				if (pst == null)
				{
					continue;
				}
				SetBarcodeCD(lyt, pst, et);
			}
			if (SetBarcodeCDEnd != null)
			{
				SetBarcodeCDEnd(this, new EventArgs());
			}
			layoutsProgressBar.Maximum = 1;
			layoutsProgressBar.Value = 1;
			System.Threading.Thread.Sleep(100);
			MessageBox.Show(MessageRes.BarcodeSetEnd,
				PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
			Close();
		}

		/// <summary>
		/// For each input-sourced BarcodeItem whose id is a preset column, passes every non-empty
		/// cell to SetBarcodeCd. The table itself is left untouched here; results only go into
		/// setBarcodeCdDic. The bar ticks once per row of such an item, empty cells included.
		/// </summary>
		private void SetBarcodeCD(Layout lyt, Preset pst, EncodeTransfer et)
		{
			bool isModifyP = false;
			ChildLayout clyt = lyt.GetCurrentChildLayout();
			List<LayoutItemBase> itms = clyt.items.ToList();
			foreach (LayoutItemBase itm in itms)
			{
				if (itm.IsDataSource(DataSource.Input) && itm is BarcodeItem && pst.ContainsColumn(itm.itemBase.id))
				{
					for (int i = 0; i < pst.data.Rows.Count; i++)
					{
						DataRow dr = pst.data.Rows[i];
						if (dr[itm.itemBase.id] != null)
						{
							string value = dr[itm.itemBase.id].ToString();
							if (value != "")
							{
								string autoSetCD;
								bool catchCD = ((BarcodeItem)itm).SetBarcodeCd(value, out autoSetCD, et);
								// A value is recorded only when SetBarcodeCd returns false and
								// gives back something different from the cell.
								if (!catchCD && autoSetCD != value)
								{
									if (!setBarcodeCdDic.ContainsKey(lyt.header.id))
									{
										setBarcodeCdDic[lyt.header.id] = new Dictionary<string, Dictionary<int, string>>();
									}
									Dictionary<string, Dictionary<int, string>> edic = setBarcodeCdDic[lyt.header.id];
									if (!edic.ContainsKey(itm.itemBase.id))
									{
										edic[itm.itemBase.id] = new Dictionary<int, string>();
									}
									edic[itm.itemBase.id][i] = autoSetCD;
									isModifyP = true;
								}
							}
						}
						lyt_SetBarcodeCDE();
					}
				}
			}
		}

		/// <summary>
		/// Writes the recorded values into the preset tables. Row indexes outside the current table
		/// and columns the preset lacks are skipped. A preset enters modifyPsts the first time a
		/// write changes a value, and each written cell has its error entry removed.
		/// </summary>
		public void SetBarcodeCDEndMake()
		{
			MainFormNeoX mainForm = MainFormNeoX.GetForm();
			PresetControl pstControl = mainForm.GetPresetControl();
			LayoutControl lytControl = mainForm.GetLayoutControl();
			PartnerData pData = DataCenter.GetData().GetCurrentPartnerData();

			LayoutList lyts = pData.GetLayoutList();
			foreach (Layout lyt in lyts.layouts)
			{
				if (!setBarcodeCdDic.ContainsKey(lyt.header.id))
				{
					continue;
				}
				Preset pst = pData.GetPreset(lyt.header.id);
				if (pst == null)
				{
					continue;
				}
				Dictionary<string, Dictionary<int, string>> edic = setBarcodeCdDic[lyt.header.id];
				if (edic == null)
				{
					continue;
				}
				ChildLayout clyt = lyt.GetCurrentChildLayout();
				foreach (LayoutItemBase itm in clyt.items)
				{
					if (edic.ContainsKey(itm.itemBase.id))
					{
						Dictionary<int, string> icds = edic[itm.itemBase.id];
						if (icds == null)
						{
							continue;
						}
						foreach (KeyValuePair<int, string> icd in icds)
						{
							if (icd.Key < 0 || icd.Key >= pst.data.Rows.Count || !pst.ContainsColumn(itm.itemBase.id))
							{
								continue;
							}
							if (!modifyPsts.ContainsKey(lyt.header.id))
							{
								// The old value is compared before the write, so a preset counts
								// as modified only if some value really differs.
								if (pst.data.Rows[icd.Key][itm.itemBase.id].ToString() != icd.Value)
								{
									modifyPsts[lyt.header.id] = pst;
								}
							}
							pst.data.Rows[icd.Key][itm.itemBase.id] = icd.Value;
							Dictionary<long, bool> colErrorDic = pst.GetErrorDic(itm.itemBase.id);
							// Error entries are keyed by a row flag rather than a row index, so
							// the index is converted first.
							colErrorDic.Remove(pst.GetRowFlagFromRowIndex(icd.Key));
						}
					}
				}
			}
		}


		private void lyt_SetBarcodeCDE()
		{
			if (layoutsProgressBar.Value < layoutsProgressBar.Maximum)
				layoutsProgressBar.Value++;
		}

		/// <summary>
		/// Resets the preset error check to its start and returns the number of cells it will tick.
		/// For layouts where IsNoneLayout() is true and a preset exists, the count is (input-order
		/// columns present in the preset + 1 for PresetNo) times rows. For example, 3 inputs with 1
		/// missing over 20 rows give (2+1)×20 = 60.
		/// </summary>
		private int GetPresetCellsCount()
		{
			checkPresetErrorRowIndex = 0;
			checkPresetCol = "";
			MainFormNeoX mainForm = MainFormNeoX.GetForm();
			PresetControl pstControl = mainForm.GetPresetControl();
			LayoutControl lytControl = mainForm.GetLayoutControl();
			PartnerData pData = DataCenter.GetData().GetCurrentPartnerData();
			LayoutList lyts = pData.GetLayoutList();
			int lytCnt = 0;
			foreach (Layout lyt in lyts.layouts)
			{
				if (!lyt.IsNoneLayout())
				{
					continue;
				}
				Preset pst = pData.GetPreset(lyt.header.id);
				if (pst == null)
				{
					continue;
				}
				List<LayoutInputStruct> inputs = lyt.GetCurrentChildLayout().GetInputOrder();
				for (int i = inputs.Count - 1; i >= 0; i--)
				{
					if (!pst.ContainsColumn(inputs[i].id))
					{
						inputs.RemoveAt(i);
					}
				}
				lytCnt += ((inputs.Count + 1) * pst.data.Rows.Count);
			}
			return lytCnt;
		}

		private void CheckPresetError(bool igorn)
		{
			MainFormNeoX mainForm = MainFormNeoX.GetForm();
			PresetControl pstControl = mainForm.GetPresetControl();
			LayoutControl lytControl = mainForm.GetLayoutControl();
			PartnerData pData = DataCenter.GetData().GetCurrentPartnerData();
			EncodeTransfer et = DataCenter.GetET();
			LayoutList lyts = pData.GetLayoutList();
			EnableButton(false);

			// Commits any pending grid edit with messages suppressed, so the check reads the
			// committed values.
			pstControl.isShowMsg = false;
			pstControl.PresetEndEdit();
			pstControl.isShowMsg = true;
			foreach (Layout lyt in lyts.layouts)
			{
				Preset pst = pData.GetPreset(lyt.header.id);
				if (pst == null)
				{
					continue;
				}
				// Runs for every preset, not just those from layoutCheckingIndex on.
				pst.SetPresetNoList();
				
			}
			// Resumes at the stored layout. On moving to a new layout the row, column and ignore
			// flag are reset, so an ignore affects only the layout where the problem was found.
			for (int idx = layoutCheckingIndex; idx < lyts.layouts.Count; idx++)
			{
				Layout lyt = lyts.layouts[idx];
				Preset pst = pData.GetPreset(lyt.header.id);
				if (pst == null)
				{
					continue;
				}
				if (layoutCheckingIndex != idx)
				{
					checkPresetErrorRowIndex = 0;
					checkPresetCol = "";
					igorn = false;
				}
				layoutCheckingIndex = idx;
				int rowIndex;
				string msg;
				string colId;
				// True means the layout has nothing more to report; false returns the failing row,
				// column and message.
				if (CheckPresetPerCell(lyt, pst, igorn, out rowIndex, out colId, out msg, et))
				{
					continue;
				}
				else
				{
					string msgShow = msg;
					PartnerGrid.NotSelectCell = true;
					lytControl.SelectLayout(lyt.header.id);
					PartnerGrid.NotSelectCell = false;
					MessageBox.Show(mainForm, msgShow,
						PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					pstControl.SetPresetCellSelect(rowIndex, colId);
					pstControl.SetPresetBeginEdit();
					EnableButton(true);
					return;
				}
			}
			// Reached when every layout is done. The grid edit is committed again before closing.
			ShowPresetErrorEnd();
			pstControl.PresetEndEdit();
			Close();
		}

		/// <summary>
		/// Layouts where IsNoneLayout() is false pass at once. The columns are the child's input
		/// order restricted to preset columns. With ignore, the stored position first moves forward
		/// one cell: last column to the next row's PresetNo (or true on the last row), PresetNo to
		/// the first column, and any other column to the next one. For example, with [A,B] at row
		/// 3, B becomes row 4, PresetNo.
		/// </summary>
		private bool CheckPresetPerCell(Layout lyt, Preset pst, bool igorn, out int rowIndex, out string id, out string msg, EncodeTransfer et)
		{
			LayoutList lyts = lyt.owner.owner.GetLayoutList();
			rowIndex = 0;
			id = "";
			msg = "";
			if (!lyt.IsNoneLayout()) return true;
			ChildLayout clyt = lyt.GetCurrentChildLayout();
			List<LayoutInputStruct> itms = clyt.GetInputOrder();
			List<string> cols = new List<string>();
			itms.ForEach( c =>
			{
				cols.Add(c.id);
			});
			for (int i = cols.Count - 1; i >= 0; i--)
			{
				if (!pst.ContainsColumn(cols[i]))
				{
					cols.RemoveAt(i);
				}
			}
			if (igorn)
			{
				if (cols.Count > 0)
				{
					if (checkPresetCol == cols[cols.Count - 1])
					{
						if (checkPresetErrorRowIndex < pst.data.Rows.Count - 1)
						{
							checkPresetErrorRowIndex++;
							checkPresetCol = "PresetNo";
						}
						else
						{
							return true;
						}
					}
					else
					{
						if (checkPresetCol == "PresetNo")
						{
							checkPresetCol = cols[0];
						}
						else
						{
							int index = cols.IndexOf(checkPresetCol);
							if (index < cols.Count - 1)
							{
								checkPresetCol = cols[++index];
							}							
						}
					}
				}
				else
				{
					// With no columns, each row only has its PresetNo cell, so ignore moves
					// straight to the next row.
					checkPresetErrorRowIndex++;
				}
			}
			List<LayoutItemBase> list = clyt.items.ToList();
			Dictionary<string, LayoutItemBase> itmDic =
				new Dictionary<string, LayoutItemBase>();
			foreach (LayoutItemBase itm in list)
			{
				if (cols.Contains(itm.itemBase.id))
				{
					itmDic[itm.itemBase.id] = itm;
				}
			}
			// The largest allowed preset number is 10^length − 1, so a length of 4 allows 1 to
			// 9999.
			double maxPresetNoValue = lyt.owner.owner.GetCurrentPresetNoLength();
			maxPresetNoValue = Math.Pow(10, maxPresetNoValue);
			maxPresetNoValue -= 1;
			for (int i = checkPresetErrorRowIndex; i < pst.data.Rows.Count; i++)
			{
				checkPresetErrorRowIndex = i;
				DataRow dr = pst.data.Rows[i];
				bool isErr = false;
				string errMsg = "";
				// An empty preset number is allowed. A value that is not an integer or lies
				// outside 1..max is an error.
				if (checkPresetCol == "" || checkPresetCol == "PresetNo")
				{
					checkPresetCol = "PresetNo";
					if (dr["PresetNo"] != null)
					{
						string pstno = dr["PresetNo"].ToString();
						if (pstno != "")
						{
							int catchpno;
							if (!int.TryParse(pstno, out catchpno))
							{
								errMsg = String.Format(MessageRes.CheckPresetNo, 1, maxPresetNoValue);
								isErr = true;
							}
							else
							{
								if (catchpno < 1 || catchpno > maxPresetNoValue)
								{
									errMsg = String.Format(MessageRes.CheckPresetNo, 1, maxPresetNoValue);
									isErr = true;
								}
								else
								{
									int pstCnt = 0;
									foreach (Layout lyt1 in lyts.layouts)
                                    {
										Preset pst1 = lyt.owner.owner.GetPreset(lyt1.header.id);
										if (pst1 == null)
										{
											continue;
										}
										// Uses are summed across all presets in the list, so a
										// number used once in each of two presets reaches 2 and is
										// reported. The loop does not break after the error.
										pstCnt += pst1.GetPresetNoUsedCount(catchpno);
										if (pstCnt > 1)
										{
											errMsg = MessageRes.CheckPresetAlreadExist;
											isErr = true;
										}
									}
								}
							}
						}
					}
					// One tick per PresetNo cell, matching the +1 in GetPresetCellsCount.
					lyt_CheckPresetEv();
					if (isErr)
					{
						rowIndex = i;
						id = "PresetNo";
						msg = errMsg;
						return false;
					}
					// A stop returns true, so no error is reported for the rest of this layout.
					if (!goAhead) return true;
					if (cols.Count > 0)
					{
						checkPresetCol = cols[0];
					}
				}
				// Checks the column cells from the stored column to the end of the row, keeping
				// checkPresetCol on the current cell so a resume returns to it.
				if (checkPresetCol != "PresetNo")
				{
					string presetno = "";
					int start = cols.IndexOf(checkPresetCol);
					if (start < 0 || start >= cols.Count) continue;
					for (int j = start; j < cols.Count; j++)
					{
						presetno = cols[j];
						checkPresetCol = presetno;
						if (dr[presetno] != null)
						{
							string value = dr[presetno].ToString();
							if (value != "")
							{
								// Empty cells are skipped. Otherwise the item's CheckData decides,
								// and a MustFull item also needs an encoded length of at least
								// dataLen, so dataLen 5 with a 3-unit value fails.
								if (!itmDic[presetno].CheckData(
									value, out errMsg, et))
								{
									isErr = true;
								}
								else
								{
									if (itmDic[presetno].IsInputProperty(InputProperty.MustFull))
									{
										if (et.GetLength(value) < itmDic[presetno].itemBase.dataLen)
										{
											errMsg = MessageRes.DataMustFull;
											isErr = true;
										}
									}
								}
							}
						}
						lyt_CheckPresetEv();
						if (isErr)
						{
							rowIndex = i;
							id = presetno;
							msg = errMsg;
							return false;
						}
						if (!goAhead) return true;
					}
					// With the row done, the next row starts at its PresetNo cell.
					checkPresetCol = "PresetNo";
				}
			}
			return true;
		}
		
		/// <summary>
		/// The bar is filled only when the check ran to its end.
		/// </summary>
		public void ShowPresetErrorEnd()
		{
			MainFormNeoX mainForm = MainFormNeoX.GetForm();
			if (goAhead)
			{
				layoutsProgressBar.Maximum = 1;
				layoutsProgressBar.Value = layoutsProgressBar.Maximum;
				MessageBox.Show(mainForm, MessageRes.PresetCheckToolEnd,
					PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				MessageBox.Show(mainForm, MessageRes.PresetCheckToolStop,
					PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void lyt_CheckPresetEv()
		{
			if (layoutsProgressBar.Value < layoutsProgressBar.Maximum)
				layoutsProgressBar.Value++;
		}

		/// <summary>
		/// Raised by a child layout for each row it checks. It ticks the bar, counts the tick in
		/// add and pumps the message queue so the bar repaints during the long check. The pumping
		/// also lets other UI events run in the middle of it.
		/// </summary>
		private void layout_ItemCheckPrintSizeRow(object sender, EventArgs e)
		{
			if (layoutsProgressBar.Value < layoutsProgressBar.Maximum)
			{
				layoutsProgressBar.Value++;
				add++;
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Resets add, so add counts only the rows ticked since the last such event.
		/// </summary>
		private void layout_ItemCheckPrintSize(object sender, EventArgs e)
		{
			add = 0;
		}

		/// <summary>
		/// Resumes at layoutCheckingIndex and skips child layouts until the one whose cid is
		/// layoutcid. Once start is true it stays true, so every later child and layout is checked.
		/// Each child validates itself and returns true to continue. On false the dialog selects
		/// the place, shows the message, remembers the child's cid and enables the buttons. The
		/// ignore flag is passed to the child.
		/// </summary>
		private void CheckItemPrintSize(bool igorn)
		{
			MainFormNeoX mainForm = MainFormNeoX.GetForm();
			PresetControl pstControl = mainForm.GetPresetControl();
			LayoutControl lytControl = mainForm.GetLayoutControl();
			PartnerData pData = DataCenter.GetData().GetCurrentPartnerData();
			EncodeTransfer et = DataCenter.GetET();
			LayoutList lyts = pData.GetLayoutList();
			bool start = false;
			EnableButton(false);
			if (state == CheckItemPreset.CheckPrintWidth)
			{
				var startTime = DateTime.Now;
				for (int idx = layoutCheckingIndex; idx < lyts.layouts.Count; idx++)
				{
					Layout lyt = lyts.layouts[idx];
					layoutCheckingIndex = idx;
					int rowIndex = 0;
					int pstId = 0;
					Preset pst = pData.GetPreset(lyt.header.id);
					if (pst == null)
					{
						continue;
					}
					foreach (ChildLayout clyt in lyt.childLayouts)
					{
						if(clyt.cid != layoutcid && !start)
						{
							continue;
						}
						start = true;
						string itmId;
						string colId;
						string errMsg;
						if (clyt.CheckPrintSize(out itmId, out rowIndex, igorn, out pstId, out colId, out errMsg, pst, et))
						{
							continue;
						}
						else
						{
							// A failure with no item id returns with the buttons enabled and shows
							// no message.
							if (itmId != "")
							{
								PartnerGrid.NotSelectCell = true;
								lytControl.SelectLayout(lyt.header.id, clyt.cid);
								PartnerGrid.NotSelectCell = false;
								string showmsg = String.Format(MessageRes.ItemPrintSizeBeyongTextBox, itmId);
								// A message from the child takes precedence over the default text.
								if (errMsg != "")
								{
									showmsg = errMsg;
								}
								MessageBox.Show(mainForm, showmsg,
									PartnerRes.MessageBoxWarn, MessageBoxButtons.OK, MessageBoxIcon.Warning);
								pstControl.SetPresetCellSelect(pstId, colId);
								layoutcid = clyt.cid;
							}
							EnableButton(true);
							return;
						}
					}
				}
				ShowEnd();
				Close();
			}
			else if (state == CheckItemPreset.CheckTableDataPrintWidth)
			{
				for (int idx = layoutCheckingIndex; idx < lyts.layouts.Count; idx++)
				{
					Layout lyt = lyts.layouts[idx];
					layoutCheckingIndex = idx;
					int rowIndex = 0;
					string itmId;
					string tableId;
					int tableX = 0;
					int tableY = 0;
					foreach (ChildLayout clyt in lyt.childLayouts)
					{
						if (clyt.cid != layoutcid && !start)
						{
							continue;
						}
						start = true;
						// Uses the table manager of the PData property. A failure opens the table
						// editor at the reported table and row.
						if (clyt.CheckTableDataPrintSize(this.pData.tableManager, igorn, out itmId, out tableId, out rowIndex, out tableY, out tableX, et))
						{
							continue;
						}
						else
						{
							if (itmId != "")
							{
								lytControl.SelectLayout(lyt.header.id, clyt.cid);
								string showmsg = String.Format(MessageRes.CheckItemTableData, itmId);
								MessageBox.Show(mainForm, showmsg, PartnerRes.MessageBoxWarn, MessageBoxButtons.OK, MessageBoxIcon.Warning);
								mainForm.method.tableEdit.ShowTable(tableId, rowIndex);
								layoutcid = clyt.cid;
							}
							EnableButton(true);
							return;
						}
					}
				}
				ShowEnd();
				Close();
			}
		}

		public void ShowEnd()
		{
			MainFormNeoX mainForm = MainFormNeoX.GetForm();
			if (goAhead)
			{
				layoutsProgressBar.Maximum = 1;
				layoutsProgressBar.Value = layoutsProgressBar.Maximum;
				MessageBox.Show(mainForm, MessageRes.CheckItemPrintSizeEnd,
					PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				MessageBox.Show(mainForm, MessageRes.CheckItemPrintSizeStop,
					PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Runs for every state. It restores goAhead on every child of the current data, removes
		/// the handlers Shown added, clears the child layouts' temporary table and re-enables
		/// layout selection.
		/// </summary>
		private void ProgressLayoutsForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			MainFormNeoX mainForm = MainFormNeoX.GetForm();
			PartnerData pData = DataCenter.GetData().GetCurrentPartnerData();
			LayoutList lyts = pData.GetLayoutList();
			foreach (Layout lyt in lyts.layouts)
			{
				foreach (ChildLayout clyt in lyt.childLayouts)
				{
					clyt.goAhead = true;
					clyt.ItemCheckPrintSize -= new System.EventHandler(this.layout_ItemCheckPrintSize);
					clyt.ItemCheckPrintSizeRow -= new System.EventHandler(this.layout_ItemCheckPrintSizeRow);
				}
			}
			ChildLayout.ClearTmpTable();
			isCheckIng = false;
			mainForm.ResetRibbonToolBarButton();
			mainForm.GetLayoutControl().SetLayoutSelectEnable(true);
		}

		/// <summary>
		/// Re-checks the reported spot without skipping it. For the duplicate and preset error
		/// checks the bar steps back one tick because that cell will be ticked again. For the width
		/// checks the ticks since the current item started are taken back, unless that would go
		/// below zero.
		/// </summary>
		private void doButton_Click(object sender, EventArgs e)
		{
			if (state == CheckItemPreset.CheckPresetSameData)
			{
				layoutsProgressBar.Value--;
				CheckLayoutSameData(false);
			}
			else if (state == CheckItemPreset.CheckPresetError)
			{
				layoutsProgressBar.Value--;
				CheckPresetError(false);
			}
			else
			{
				if ((layoutsProgressBar.Value - add) >= 0)
				{
					layoutsProgressBar.Value -= add;					
				}
				add = 0;
				CheckItemPrintSize(false);
			}
		}

		private void ProgressLayoutsForm_Load(object sender, EventArgs e)
		{
			ResetUI(UIAPPSettingManager.Setting);
		}

		/// <summary>
		/// Resumes past the reported problem by passing true to the running check.
		/// </summary>
		private void igronButton_Click(object sender, EventArgs e)
		{
			if (state == CheckItemPreset.CheckPresetSameData)
			{
				CheckLayoutSameData(true);
			}
			else if (state == CheckItemPreset.CheckPresetError)
			{
				CheckPresetError(true);
			}
			else
			{
				CheckItemPrintSize(true);
			}
		}

		/// <summary>
		/// Applies the colors, button appearance and font from the settings; called from Load.
		/// </summary>
		public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
		{
			this.BackColor = setting.backColor;
			this.ForeColor = setting.foreColor;
			setting.SetButtonAppearance(this.doButton);
			setting.SetButtonAppearance(this.igronButton);
			setting.SetButtonAppearance(this.cancelButton);
			setting.SetFont(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls, applies their localized resources and wires the button and form
		/// handlers.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressLayoutsForm));
			this.layoutsProgressBar = new System.Windows.Forms.ProgressBar();
			this.doButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.igronButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// layoutsProgressBar
			// 
			resources.ApplyResources(this.layoutsProgressBar, "layoutsProgressBar");
			this.layoutsProgressBar.Name = "layoutsProgressBar";
			this.layoutsProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			// 
			// doButton
			// 
			resources.ApplyResources(this.doButton, "doButton");
			this.doButton.Name = "doButton";
			this.doButton.UseVisualStyleBackColor = true;
			this.doButton.Click += new System.EventHandler(this.doButton_Click);
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// igronButton
			// 
			resources.ApplyResources(this.igronButton, "igronButton");
			this.igronButton.Name = "igronButton";
			this.igronButton.UseVisualStyleBackColor = true;
			this.igronButton.Click += new System.EventHandler(this.igronButton_Click);
			// 
			// ProgressLayoutsForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.igronButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.doButton);
			this.Controls.Add(this.layoutsProgressBar);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ProgressLayoutsForm";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProgressLayoutsForm_FormClosed);
			this.Load += new System.EventHandler(this.ProgressLayoutsForm_Load);
			this.Shown += new System.EventHandler(this.ProgressLayoutsForm_Shown);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

	}
}
