/*
 * Runs a wizard dialog that produces one new Table for the current PartnerData. The table is
 * either designed row by row as a store, code, multi, tax or voice table, or taken from a table
 * file found in the folder that PartnerPath.GetExeTablePath returns. The Step setter shows one of
 * four panels and sets the Prev, Next and Finish buttons, and nextButton_Click and
 * prevButton_Click move between steps, checking the caption before the field step. The type radio
 * buttons refill fieldsDataGridView with default rows whose columns are select flag, caption, type
 * and size, and whose row header marks the Key, View or area row. finishButton_Click checks those
 * rows, builds the Table with the header options gathered by advButton_Click, sets DialogResult to
 * OK, and leaves the result in NewTable, plus marks and images for a file table.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

namespace neoXPartner
{
	/// <summary>
	/// Derives from CommonDialog and implements IUIAppColorSet so ResetUI can apply the
	/// application's colors and font. Most fields below hold state carried between wizard steps and
	/// copied into the new table's header at finish.
	/// </summary>
	public class AddTableForm : CommonDialog, IUIAppColorSet
	{
		/// <summary>
		/// Table manager given to the constructor; Load asks it whether store, tax and voice tables
		/// already exist, and the radio handlers ask it for default captions.
		/// </summary>
		TableManager tmg;
		/// <summary>
		/// Import table read by advButton_Click to adjust the advanced options; the code, multi and
		/// list-selection handlers reset it to null.
		/// </summary>
		Table importTable = null;
		/// <summary>
		/// Captions of tables that already exist, supplied by the caller through TablesCaption;
		/// nextButton_Click rejects a caption found in this list.
		/// </summary>
		List<string> tablesCaption = new List<string>();
		/// <summary>
		/// Wizard result, built in finishButton_Click or SetImportTable and exposed through
		/// NewTable.
		/// </summary>
		Table newTable;
		/// <summary>
		/// Used only for GetLength, which measures table and field captions against the limit of
		/// 32.
		/// </summary>
		EncodeTransfer et;
		AreaManager amg;
		/// <summary>
		/// Current page index: 0 is the type choice, 1 is the property page or the file list, and 2
		/// is the field grid. Change it through Step so the panels and buttons follow.
		/// </summary>
		int step;
		/// <summary>
		/// These four options start at their defaults, are reset by the code and multi handlers,
		/// are edited in SetTableAdvForm through advButton_Click, and go into the header at finish;
		/// the temporary options are applied only to multi tables.
		/// </summary>
		bool isTempTable = false;//テンポラリ
		LayoutType tableLayoutType = LayoutType.AllType;//テンポラリ
		TableInputPri inputPri = TableInputPri.NO;//テンポラリ
		bool inputPriKeep = false;//テンポラリ
		string tempTitle = "";
		TempTableMode tempMode = TempTableMode.NO;
		/// <summary>
		/// Reset to -1 whenever the file list selection changes; finishButton_Click reads the
		/// selected row from the grid instead.
		/// </summary>
		int selDalvenexTable = -1;
		/// <summary>
		/// Input settings passed to SetTableAdvForm and taken back from it on OK, then stored as is
		/// in the header of a designed table.
		/// </summary>
		InputProperty inputProperty;
		private System.Windows.Forms.Panel tableTypePanel;
		private System.Windows.Forms.Panel tablePropertyPanel;
		private System.Windows.Forms.Panel tableFieldsPanel;
		private System.Windows.Forms.Button prevButton;
		private System.Windows.Forms.Button nextButton;
		private System.Windows.Forms.Button finishButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton storeInfoRadioButton;
		private System.Windows.Forms.RadioButton codeRadioButton;
		private System.Windows.Forms.RadioButton multiRadioButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel mainPanel;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox captionTextBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label6;
		private TableFieldDatagridView fieldsDataGridView;
		private System.Windows.Forms.ContextMenuStrip storeRegionContextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem setRegionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem cancelRegionToolStripMenuItem;
		private System.Windows.Forms.RadioButton dalvenexTableRadioButton;
		private System.Windows.Forms.Panel dalvenexTablePanel;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label7;
		/// <summary>
		/// Marks and images that belong to a table picked from the file list; finishButton_Click
		/// replaces both lists with the entries for the chosen row.
		/// </summary>
		public List<PartnerImage> marks = new List<PartnerImage>();
		public List<PartnerImage> images = new List<PartnerImage>();
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem keyDisplayFieldToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem clearKeyToolStripMenuItem;
		private System.Windows.Forms.CheckBox displayInPrinterCheckBox;
		private System.Windows.Forms.CheckBox printZeroCheckBox;
		private System.Windows.Forms.Button advButton;
		private System.Windows.Forms.RadioButton taxTableRadioButton;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.DataGridViewCheckBoxColumn select;
		private System.Windows.Forms.DataGridViewTextBoxColumn fieldCaption;
		private System.Windows.Forms.DataGridViewComboBoxColumn fieldType;
		private System.Windows.Forms.DataGridViewTextBoxColumn fieldSize;
		bool isDalvenexTable = false;
		String importTableFileName = "";
		private TableFieldDatagridView dalvenextableDatagridView;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private System.Windows.Forms.RadioButton voiceRadioButton;
		/// <summary>
		/// Parallel lists filled by AddTableForm_Load, one entry per file read, in the same order
		/// as the rows of dalvenextableDatagridView. dalvenexTFList holds each file's full path,
		/// and the other three hold the converted table, its images and its marks.
		/// </summary>
		List<String> dalvenexTFList = new List<string>();
		List<Table> dalvenexList = new List<Table>();
		List<List<PartnerImage>> marksList = new List<List<PartnerImage>>();
		List<List<PartnerImage>> imagesList = new List<List<PartnerImage>>();

		/// <summary>
		/// Starting widths for the caption column and the row header. The constructor replaces both
		/// caption widths with half the grid width, and the row header width is reapplied each time
		/// a grid is refilled.
		/// </summary>
		int multiCaptionWidth = 170;
		int otherCaptionWidth = 205;
		int rowheadcellWidth = 65;
		Boolean autosetrow = false;	//Autoで行変更した場合にTrue

		Boolean autoSetCell = false;
		/// <summary>
		/// Re-entry guard for AutoSetField, because its own cell writes raise CellValueChanged,
		/// which calls AutoSetField again.
		/// </summary>
		Boolean autoSetField = false;
		/// <summary>
		/// Text box editor currently shown in the field grid; set in EditingControlShowing and
		/// cleared in CellEndEdit.
		/// </summary>
		DataGridViewTextBoxEditingControl edittingCell = null;



		/// <summary>
		/// Advanced header options edited in SetTableAdvForm and copied to the header at finish.
		/// The casts there are unchecked by default, so a scannerBarcodeAI of 40000 would be stored
		/// in the Int16 as -25536.
		/// </summary>
		uint userDefineValue = 0;
		bool allowErrorNo = false;
		bool isEnableScanner = false;
		byte scannerBarcodeType = 0;
		byte scannerBarcodeLength = 0;
		byte scannerBarcodeStart = 0;
		bool isScannerInfo = false;
		byte scannerBarcodeDataType = 0;
		ushort scannerBarcodeAI = 0;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// 設計した伝票テーブル
		/// </summary>
		public Table NewTable
		{
			get { return newTable; }
			set { newTable = value; }
		}

		/// <summary>
		/// The caller fills this before the property step; if it stays empty, the duplicate-caption
		/// check in nextButton_Click has nothing to compare with.
		/// </summary>
		public List<string> TablesCaption
		{
			get { return tablesCaption; }
			set { tablesCaption = value; }
		}

		/// <summary>
		/// 暗号化処理
		/// </summary>
		public EncodeTransfer Et
		{
			get { return et; }
			set { et = value; }
		}

		/// <summary>
		/// 領域管理クラス
		/// </summary>
		public AreaManager Amg
		{
			get { return amg; }
			set { amg = value; }
		}

		/// <summary>
		/// テンポラリテーブルかどうか HQ->store
		/// </summary>
		public bool IsTempTable
		{
			get { return isTempTable; }
			set { isTempTable = value; }
		}

		/// <summary>
		/// 前後左右レイアウトタイプ HQ->store
		/// </summary>
		public LayoutType TableLayoutType
		{
			get { return tableLayoutType; }
			set { tableLayoutType = value; }
		}

		/// <summary>
		/// 入力保障 store->HQ
		/// </summary>
		public TableInputPri InputPri
		{
			get { return inputPri; }
			set { inputPri = value; }
		}

		/// <summary>
		/// 入力保障 store->HQ
		/// </summary>
		public bool InputPriKeep
		{
			get { return inputPriKeep; }
			set { inputPriKeep = value; }
		}

		/// <summary>
		/// テンポラリテーブルのタイトル HQ->store
		/// </summary>
		public string TempTitle
		{
			get { return tempTitle; }
			set { tempTitle = value; }
		}

		/// <summary>
		/// テンポラリテーブルのモードタイプ HQ->store
		/// </summary>
		public TempTableMode TempMode
		{
			get { return tempMode; }
			set { tempMode = value; }
		}

		/// <summary>
		/// 向上伝票フォームのステップ設定
		/// </summary>
		public int Step
		{
			get { return step; }
			// The setter does the page switching. It docks the target panel to fill panel1, hides
			// the others, and sets the buttons. The file-list path has only steps 0 and 1, and a
			// value with no case here leaves the panels and buttons as they were.
			set 
			{ 
				step = value;
				// The mode is read from the radio button at the time of the call, so step 1 shows
				// the file list instead of the property page only while file-list mode is checked.
				if (dalvenexTableRadioButton.Checked)
				{
					switch (step)
					{
						case 0:
							tableTypePanel.Dock = DockStyle.Fill;
							tableTypePanel.Visible = true;
							tablePropertyPanel.Visible = false;
							tableFieldsPanel.Visible = false;
							dalvenexTablePanel.Visible = false;
							prevButton.Enabled = false;
							nextButton.Enabled = true;
							finishButton.Enabled = false;
							cancelButton.Enabled = true;
							break;
						case 1:
							dalvenexTablePanel.Dock = DockStyle.Fill;
							tableTypePanel.Visible = false;
							tablePropertyPanel.Visible = false;
							tableFieldsPanel.Visible = false;
							dalvenexTablePanel.Visible = true;
							prevButton.Enabled = true;
							// Step 1 is the last page of the file-list path, so Next is off and
							// Finish is on.
							nextButton.Enabled = false;
							finishButton.Enabled = true;
							cancelButton.Enabled = true;
							break;
					}
				}
				else
				{
					switch (step)
					{
						case 0:
							tableTypePanel.Dock = DockStyle.Fill;
							tableTypePanel.Visible = true;
							tablePropertyPanel.Visible = false;
							tableFieldsPanel.Visible = false;
							dalvenexTablePanel.Visible = false;
							prevButton.Enabled = false;
							nextButton.Enabled = true;
							finishButton.Enabled = false;
							cancelButton.Enabled = true;
							break;
						case 1:
							tablePropertyPanel.Dock = DockStyle.Fill;
							tableTypePanel.Visible = false;
							tablePropertyPanel.Visible = true;
							tableFieldsPanel.Visible = false;
							dalvenexTablePanel.Visible = false;
							prevButton.Enabled = true;
							cancelButton.Enabled = true;
							nextButton.Enabled = true;
							finishButton.Enabled = false;
							break;
						case 2:
							// Step 2 is the last page of a designed table and the only step where
							// the setter turns Finish on.
							tableFieldsPanel.Dock = DockStyle.Fill;
							tableTypePanel.Visible = false;
							tablePropertyPanel.Visible = false;
							tableFieldsPanel.Visible = true;
							dalvenexTablePanel.Visible = false;
							prevButton.Enabled = true;
							cancelButton.Enabled = true;
							nextButton.Enabled = false;
							finishButton.Enabled = true;
							break;
					}			
				}
			}
		}

		/// <summary>
		/// Fills the field grid from an existing table. Multi, store and tax tables get 16 rows
		/// with one ticked row per field, and code tables get exactly two locked rows. The header's
		/// keyFieldIndex and displayFieldIndex are 1-based, so field i is the key when
		/// keyFieldIndex equals i + 1; for example, keyFieldIndex 1 marks row 0 as Key.
		/// </summary>
		private void InitImportTableFields(Table importTable)
		{
			if ((importTable.IsMultiTable() || importTable.IsStoreTable() || importTable.IsTaxTable()))
			{
				fieldsDataGridView.Rows.Clear();
				fieldsDataGridView.RowCount = 16;
				fieldsDataGridView.Columns[1].Width = (fieldsDataGridView.Width / 2);
				fieldsDataGridView.RowHeadersWidth = rowheadcellWidth;
				for (int i = 0; i < importTable.fields.Count; i++)
				{
					neoXTableField field = importTable.fields[i];
					fieldsDataGridView.Rows[i].Cells[0].Value = true;
					fieldsDataGridView.Rows[i].Cells[1].Value = importTable.fields[i].caption;
					fieldsDataGridView.Rows[i].Cells[3].Value = importTable.fields[i].fieldSize;
					if (importTable.header.keyFieldIndex == i + 1)
					{
						fieldsDataGridView.Rows[i].HeaderCell.Value = "Key";
						// The key row shows an empty, read-only type cell, and finish reads an
						// empty type as the Key field type.
						fieldsDataGridView.Rows[i].Cells[2].Value = "";
						fieldsDataGridView.Rows[i].Cells[2].ReadOnly = true;
					}
					else if (importTable.header.displayFieldIndex == i + 1)
					{
						fieldsDataGridView.Rows[i].HeaderCell.Value = "View";
						// Only Text, Mark and Image have a grid label here; a field of any other
						// type leaves its type cell empty.
						if (field.type == TableFieldType.Text)
						{
							fieldsDataGridView.Rows[i].Cells[2].Value = PartnerRes.TableFieldTypeText;
						}
						if (field.type == TableFieldType.Mark)
						{
							fieldsDataGridView.Rows[i].Cells[2].Value = PartnerRes.TableFieldTypeMark;
						}
						if (field.type == TableFieldType.Image)
						{
							fieldsDataGridView.Rows[i].Cells[2].Value = PartnerRes.TableFieldTypeImage;
						}
					}
					else
					{
						fieldsDataGridView.Rows[i].HeaderCell.Value = "";
						if (field.type == TableFieldType.Text)
						{
							fieldsDataGridView.Rows[i].Cells[2].Value = PartnerRes.TableFieldTypeText;
						}
						if (field.type == TableFieldType.Mark)
						{
							fieldsDataGridView.Rows[i].Cells[2].Value = PartnerRes.TableFieldTypeMark;
						}
						if (field.type == TableFieldType.Image)
						{
							fieldsDataGridView.Rows[i].Cells[2].Value = PartnerRes.TableFieldTypeImage;
						}
					}
				}	
			}
			// A code table always has two fields here: index 0 is the key and index 1 is the text
			// word, and both rows stay ticked and locked.
			if (importTable.header.type == NeoXTableType.Code)
			{
				fieldsDataGridView.Rows.Clear();
				fieldsDataGridView.RowCount = 2;
				fieldsDataGridView.Rows[0].HeaderCell.Value = "Key";
				fieldsDataGridView.Rows[0].Cells[0].Value = true;
				fieldsDataGridView.Rows[0].Cells[0].ReadOnly = true;
				fieldsDataGridView.Rows[0].Cells[1].Value = importTable.fields[0].caption;
				fieldsDataGridView.Rows[0].Cells[2].ReadOnly = true;
				fieldsDataGridView.Rows[0].Cells[2].Value = "";
				fieldsDataGridView.Rows[0].Cells[3].Value = importTable.fields[0].fieldSize;
				fieldsDataGridView.Rows[1].Cells[0].Value = true;
				fieldsDataGridView.Rows[1].Cells[0].ReadOnly = true;
				fieldsDataGridView.Rows[1].Cells[1].Value = importTable.fields[1].caption;
				fieldsDataGridView.Rows[1].Cells[2].ReadOnly = true;
				neoXTableField field = importTable.fields[1];
				if (field.type == TableFieldType.Text)
				{
					fieldsDataGridView.Rows[1].Cells[2].Value = PartnerRes.TableFieldTypeText;
				}
				if (field.type == TableFieldType.Mark)
				{
					fieldsDataGridView.Rows[1].Cells[2].Value = PartnerRes.TableFieldTypeMark;
				}
				if (field.type == TableFieldType.Image)
				{
					fieldsDataGridView.Rows[1].Cells[2].Value = PartnerRes.TableFieldTypeImage;
				}
				fieldsDataGridView.Rows[1].Cells[3].Value = importTable.fields[1].fieldSize;
				fieldsDataGridView.Columns[1].Width = otherCaptionWidth;
				fieldsDataGridView.RowHeadersWidth = rowheadcellWidth;
				ResizeFieldRowHeight();
			}
		}

		/// <summary>
		/// Copies the header settings into the property page. The printer checkbox shows the
		/// inverse of isNotDisplayInPrinter, and finish inverts it back.
		/// </summary>
		private void InitImportTableProperty(Table importTable)
		{
			captionTextBox.Text = importTable.header.caption;
			printZeroCheckBox.Checked = importTable.header.isZeroKeyToNormalData;
			displayInPrinterCheckBox.Checked = !importTable.header.isNotDisplayInPrinter;
			// Kept in the field rather than in a control, so it reaches the new header only
			// through finish or advButton_Click.
			userDefineValue = (uint)importTable.header.userDefineValue;
		}

		public bool IsDalvenexTable
		{
			get { return isDalvenexTable; }
			set { isDalvenexTable = value; }
		}
		
		public string ImportTableFileName
		{
			get { return importTableFileName; }
			set { importTableFileName = value; }
		}

		/// <summary>
		/// Needs a TableManager. The designer's tab control is hidden and its four panels are added
		/// to panel1, which takes them off their tab pages. From then on only the Step setter
		/// decides which panel shows, and the form is narrowed to half its designed width.
		/// </summary>
		public AddTableForm(TableManager tmg)
		{
			InitializeComponent();
			this.tmg = tmg;

			tabControl1.Visible = false;
			this.Width = this.Width / 2;

			panel1.Controls.Add(tableFieldsPanel);
			panel1.Controls.Add(tablePropertyPanel);
			panel1.Controls.Add(tableTypePanel);
			panel1.Controls.Add(dalvenexTablePanel);

			// The caption column widths are taken after InitializeComponent, so they follow the
			// grid width from the resource layout.
			multiCaptionWidth = fieldsDataGridView.Width / 2;
			otherCaptionWidth = fieldsDataGridView.Width / 2;
			ResetUI(UIAPPSettingManager.Setting);

		}
		
		
		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a modal dialog closes it and returns Cancel to the caller;
			// NewTable is left as it was.
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Returns the index of the first row whose only cell is selected, or -1 when nothing is
		/// selected. The grid uses FullRowSelect with MultiSelect off, so at most one row can
		/// match.
		/// </summary>
		private int GetDalvenexTableSelectedIndex()
		{
			for (int i = 0; i < dalvenextableDatagridView.RowCount; i++)
			{
				if (dalvenextableDatagridView.Rows[i].Cells[0].Selected)
				{
					return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// Builds the result and closes with OK only when every check passes; a failed check shows
		/// a message and returns with the dialog still open. In file-list mode it takes the
		/// prepared table for the selected row. Otherwise it checks the field grid, creates a fresh
		/// Table from the grid and the stored options, and for tax or voice takes a prebuilt table
		/// from the table manager.
		/// </summary>
		private void finishButton_Click(object sender, System.EventArgs e)
		{
			PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
			LayoutList layoutlist = data.GetLayoutList();
			if (dalvenexTableRadioButton.Checked)
			{
				int index = GetDalvenexTableSelectedIndex();
				// With no row selected, Finish does nothing and the dialog stays open.
				if (index < 0) return;
				// dalvenexList, marksList, imagesList and the rows of dalvenextableDatagridView are
				// filled together in AddTableForm_Load, one entry per file, so a grid row index
				// selects the matching table, marks and images. The public marks and images lists
				// are replaced here so the caller can read them with the table.
				newTable = dalvenexList[index];
				marks = marksList[index];
				images = imagesList[index];
				// A store table from a file replaces the existing store table, but only after the
				// user agrees and only when no layout item uses the old store table as its data
				// source.
				if (newTable.IsStoreTable())
				{
					Table oldStore = null;
					foreach ( Table t in data.tableManager.tables)
					{
						if (t.IsStoreTable())
						{
							oldStore = t;
							break;
						}
					}
					if (oldStore != null)
					{
						// Button2 is the default, so pressing Enter answers No and keeps the old
						// store table.
						if (System.Windows.Forms.MessageBox.Show(MessageRes.ReplaceStoreInfoTable, PartnerRes.MessageBoxAffirm, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.No)
						{
							return;
						}
						foreach (Layout la in layoutlist.layouts)
						{
							foreach (ChildLayout cl in la.childLayouts)
							{
								LayoutItemBaseCollection lists = cl.items;
								foreach (LayoutItemBase li in lists)
								{
									if (li.IsDataSource(DataSource.Table))
									{
										// Any layout item whose tableId equals the old store id
										// blocks the replacement; removing the table would leave
										// that item's tableId pointing to a table that is gone.
										if (li.itemBase.tableId == oldStore.header.id)
										{
											System.Windows.Forms.MessageBox.Show(MessageRes.ReplaceStoreInfoTableError, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
											return;
										}
									}
								}
							}
						}
						// The old store table is removed from the manager here, before the caller
						// receives the new one; this method does not add the new table.
						data.tableManager.tables.Remove(oldStore);
					}
				}
				else
				{
					// A non-store table from a file needs a caption that no table in the manager
					// already uses; the comparison is exact.
					string caption = newTable.header.caption;
					foreach (Table t in data.tableManager.tables)
					{
						if (t.header.caption == caption)
						{
							String message = String.Format(MessageRes.ImportTableNameUsed, caption, caption);
							System.Windows.Forms.MessageBox.Show(message, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
							return;
						}
					}
				}
				// IsDalvenexTable tells the caller the table came from a file, and the file name is
				// cleared for this path.
				IsDalvenexTable = true;
				importTableFileName = "";
			}
			else
			{
				// Grid checks run for store, code, multi and voice; a tax table skips them and
				// takes its fields from InitTaxTable further down.
				if (storeInfoRadioButton.Checked || codeRadioButton.Checked || multiRadioButton.Checked|| voiceRadioButton.Checked)
				{
					//前後左右、伝票保管場所の必須チェック
					bool isMiss = true;	//不正は True!	配列が空だった時のエラー処理
					bool isKey = false;	//False = キー未設定
					// Grid columns are 0 select, 1 caption, 2 type and 3 size; columCheck 4 bounds
					// the loop below to columns 1 through 3.
					int typeColumn = 2;
					int sizeColumn = 3;
					int columCheck = 4;
					foreach (DataGridViewRow row in fieldsDataGridView.Rows)
					{
						// A row never ticked has a null select cell and is skipped, like an
						// unticked row.
						if (row.Cells[0].Value == null) continue;
						if ((bool)row.Cells[0].Value)
						{
							isMiss = false;
							// A ticked row with a non-empty header other than the area name sets
							// isKey, so either a Key or a View header passes the later key check.
							if (row.HeaderCell.Value != null && row.HeaderCell.Value.ToString() != "" && row.HeaderCell.Value.ToString() != PartnerRes.AreaName)
							{
								isKey = true;
							}
							for (int i = 1; i < columCheck; i++)
							{
								if (row.Index == 0 && i == 2)
								{
									//Key行のキャプション部は保存しないのでスルー
								}
								else
								{
									// An empty caption, type or size on a ticked row stops the
									// finish; row 0's type column is exempt because the key row
									// keeps its type empty.
									if (row.Cells[i].Value == null || row.Cells[i].Value.ToString() == "")
									{
										//欠部判定
										System.Windows.Forms.MessageBox.Show(MessageRes.TableFieldPropertyEmpty, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
										return;
									}
								}
							}

							String caption = row.Cells[1].Value.ToString();

							int size;
							// The caption's GetLength must not exceed 32. The message is formatted
							// with 16 and 32 as its two figures.
							if(et.GetLength(caption) > 32) //item size(16)*2byte
							{
								String message = String.Format(MessageRes.TableFieldCapLenError, 16, 32);
								System.Windows.Forms.MessageBox.Show(message, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
								return;
							}

							// Captions must be unique among ticked rows, and the row skips itself
							// so it does not match its own caption. With two equal captions, the
							// first of them in grid order raises the message.
							foreach (DataGridViewRow r in fieldsDataGridView.Rows)
							{
								if (row == r)
								{
									continue;
								}
								if (r.Cells[0].Value != null && (bool)r.Cells[0].Value)
								{
									if (r.Cells[1].Value != null)
									{
										if (r.Cells[1].Value.ToString() == caption)
										{
											System.Windows.Forms.MessageBox.Show(MessageRes.TableFieldAlreadyExist, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
											return;
										}
									}
								}
							}
					
							// A size that is not an integer reports the key range of 1 to 8 on a
							// Key row and 1 to 2000 on any other row.
							if (!int.TryParse(row.Cells[sizeColumn].Value.ToString(), out size))
							{
								String message;
								if (row.HeaderCell.Value != null && row.HeaderCell.Value.ToString() == "Key")
								{
									message = String.Format(MessageRes.TableKeyFieldSizeError, 1, 8);
								}
								else
								{
									message = String.Format(MessageRes.TableFieldSizeError, 1, 2000);
								}
								System.Windows.Forms.MessageBox.Show(message, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
								return;
							}

							String message2;
							// Key rows accept sizes 1 to 8, and every other row, including View
							// and area rows, accepts 1 to 2000. For example, size 9 fails on the
							// Key row and passes on a View row.
							if (row.HeaderCell.Value != null && row.HeaderCell.Value.ToString() == "Key" && row.HeaderCell.Value.ToString() != PartnerRes.AreaName)
							{
								message2 = String.Format(MessageRes.TableKeyFieldSizeError, 1, 8);
								if (size < 1 || size > 8)
								{
									System.Windows.Forms.MessageBox.Show(message2, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
									return;
								}
							}
							else
							{
								message2 = String.Format(MessageRes.TableFieldSizeError, 1, 2000);
								if (size < 1 || size > 2000)
								{
									System.Windows.Forms.MessageBox.Show(message2, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
									return;
								}
							}
						} // if DataGridViewRow
					} // foreach DataGridViewRow

					// isMiss is still true when no row was ticked at all; isKey is false when no
					// ticked row carried a Key or View header.
					if (isMiss)
					{
						System.Windows.Forms.MessageBox.Show(MessageRes.TableFieldEmptyError, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						return;
					}
					else
					{
						if (!isKey)
						{
							System.Windows.Forms.MessageBox.Show(MessageRes.TableMultiKeyError, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
							return;
						}
					}
				} //if ( storeInfoRadioButton.Checked || multiRadioButton.Checked)
            
				// Assigning through NewTable and then writing newTable works on the same object,
				// because the property setter stores into that field.
				NewTable = new Table();

				newTable.header.caption = captionTextBox.Text;
				
				newTable.header.isZeroKeyToNormalData = printZeroCheckBox.Checked;
				// Stored inverted, matching the inversion in InitImportTableProperty.
				newTable.header.isNotDisplayInPrinter = (!displayInPrinterCheckBox.Checked);
				newTable.header.userDefineValue = (int)userDefineValue;
				newTable.header.inputPri = inputPri;
				newTable.header.isInputPriKeep = inputPriKeep;
				newTable.header.isEnableScanner = IsEnableScanner;
				newTable.header.scannerBarcodeType = scannerBarcodeType;
				newTable.header.scannerBarcodeLength = scannerBarcodeLength;
				newTable.header.scannerBarcodeStart = scannerBarcodeStart;
				newTable.header.isScannerInfo = isScannerInfo;
				// ushort to Int16 in an unchecked cast, so values above 32767 come out negative.
				newTable.header.scannerBarcodeAI = (Int16)scannerBarcodeAI;
				newTable.header.scannerBarocdeDataType = scannerBarcodeDataType;
				newTable.header.inputProperty = inputProperty;

				// keyFieldIndex is fixed at 1, the first field added. The default grids put the
				// Key row at row 0, and rows are added in grid order, so the key lands first.
				newTable.header.keyFieldIndex = 1;
                int valSize;
				// A code table takes its two fields from grid rows 0 and 1. A size that does not
				// parse falls back to 8 for the key and 60 for the word.
				if (codeRadioButton.Checked)
				{
					NewTable.header.type = NeoXTableType.Code;
					neoXTableField field0 = new neoXTableField();
					field0.caption = fieldsDataGridView.Rows[0].Cells[1].Value.ToString();
					field0.type = TableFieldType.Key;
					if (int.TryParse(fieldsDataGridView.Rows[0].Cells[3].Value.ToString(), out valSize))
					{
						field0.fieldSize = (short)valSize;
					}
					else
						field0.fieldSize = 8;
					newTable.AddField(field0);

					neoXTableField field1 = new neoXTableField();
					field1.caption = fieldsDataGridView.Rows[1].Cells[1].Value.ToString();
					field1.type = TableFieldType.Text;
					if (int.TryParse(fieldsDataGridView.Rows[1].Cells[3].Value.ToString(), out valSize))
					{
						field1.fieldSize = (short)valSize;
					}
					else
						field1.fieldSize = 60;
					newTable.AddField(field1);
				}

				// Store and multi tables get one field per ticked row, in grid order; only a multi
				// table receives the temporary-table options.
				if (storeInfoRadioButton.Checked||multiRadioButton.Checked)//仕向
				{
					if (storeInfoRadioButton.Checked)
					{
						NewTable.header.type = NeoXTableType.Store;
					}
					else if (multiRadioButton.Checked)
					{
						NewTable.header.type = NeoXTableType.Multi;//仕向
						newTable.header.isTempTable = isTempTable;
						newTable.header.tempLayoutType = tableLayoutType;
						newTable.header.tempTitle = tempTitle;
						newTable.header.tempMode = tempMode;
					}
						
					int typeColumn = 2;
					int sizeColumn = 3;
					int columCheck = 4;
					foreach (DataGridViewRow row in fieldsDataGridView.Rows)
					{
						if (row.Cells[0].Value == null || (bool)row.Cells[0].Value == false) continue;
						if ((bool)row.Cells[0].Value)
						{
							neoXTableField field = new neoXTableField();

							field.caption = row.Cells[1].Value.ToString();
							// The type is chosen by comparing the type cell's text with the
							// resource labels, and an empty type marks the key row. A Mark field
							// also calls InitMark on the image manager.
							if (row.Cells[typeColumn].Value.ToString() == PartnerRes.TableFieldTypeMark)
							{
								field.type = TableFieldType.Mark;
								data.imageManager.InitMark();
							}
							if (row.Cells[typeColumn].Value.ToString() == PartnerRes.TableFieldTypeImage)
							{
								field.type = TableFieldType.Image;
							}
							if (row.Cells[typeColumn].Value.ToString() == PartnerRes.TELTAVIKImage)
							{
								field.type = TableFieldType.TeltavikImage;
							}
							if (row.Cells[typeColumn].Value.ToString() == PartnerRes.TELTAVIKMark)
							{
								field.type = TableFieldType.TeltavikMark;
							}
							if (row.Cells[typeColumn].Value.ToString() == PartnerRes.TELTAVIKPop)
							{
								field.type = TableFieldType.TeltavikPop;
							}
							if (row.Cells[typeColumn].Value.ToString() == PartnerRes.TableFieldTypeText)
							{
								field.type = TableFieldType.Text;
							}
							if (row.Cells[typeColumn].Value.ToString() == "")
							{
								field.type = TableFieldType.Key;
							}
							// When the size does not parse, the default is 8 for the key and 2000
							// for any other field.
							if (int.TryParse(row.Cells[sizeColumn].Value.ToString(), out valSize))
							{
								field.fieldSize = (short)valSize;
							}
							else
								if (field.type == TableFieldType.Key)
								{
									field.fieldSize = 8;
								}
								else
								{
									field.fieldSize = 2000;
								}
							NewTable.AddField(field);
							// areaFieldIndex and displayFieldIndex are 1-based positions in the
							// new field list, stored as bytes. For example, if the View row is the
							// third ticked row, displayFieldIndex becomes 3.
							if (row.HeaderCell.Value != null && row.HeaderCell.Value.ToString() == PartnerRes.AreaName)
							{
								newTable.header.areaFieldIndex = (byte)(newTable.fields.IndexOf(field) + 1);
							}
							if (row.HeaderCell.Value != null && row.HeaderCell.Value.ToString() == "View")
							{
								newTable.header.displayFieldIndex = (byte)(newTable.fields.IndexOf(field) + 1);
							}
						}
					}
				} //if ( storeInfoRadioButton.Checked || multiRadioButton.Checked)


				// For tax and voice, the table from the table manager replaces the one created
				// above. If InitTaxTable or InitVoiceTable returns null, the table created at the
				// start of this branch stays as the result.
				if (taxTableRadioButton.Checked)
				{
					Table taxTable = data.tableManager.InitTaxTable(DataCenter.GetET());
					if(taxTable != null)
					{
						newTable = taxTable;
						// A tax table is always hidden from the printer, whatever the checkbox
						// says.
						newTable.header.isNotDisplayInPrinter = true;
					}
				}
				if (voiceRadioButton.Checked)
				{
					Table voiceTable = data.tableManager.InitVoiceTable(DataCenter.GetET());
					if (voiceTable != null)
					{
						newTable = voiceTable;
					}
				}
			}
			// allowErrorNo is applied on every path that reaches here, including file tables,
			// after the result table has been chosen.
			NewTable.header.isAllowErrorNo = allowErrorNo;
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// インポートテーブルを開くとき。
		/// </summary>
		/// <param name="importTable"></param>
		/// <returns></returns>
		private bool SetImportTable(Table importTable)
		{
			// Runs the same grid checks as finishButton_Click but reports failure by returning
			// false. It then builds NewTable from the grid using importTable's kind and copies the
			// import's rows with CopyDataToNewTable. In the header it sets only the caption, print
			// options, user value and input priority, plus the temporary options for a multi
			// table.
			bool isMiss = true;	//不正は True!	配列が空だった時のエラー処理
			bool isKey = false;	//False = キー未設定
			int typeColumn = 2;
			int sizeColumn = 3;
			int columCheck = 4;
			// The rules match finishButton_Click: ticked rows need a caption, type and size, a
			// caption of at most 32 by et.GetLength, a caption unique among ticked rows, and a
			// size of 1 to 8 for Key rows or 1 to 2000 otherwise.
			foreach (DataGridViewRow row in fieldsDataGridView.Rows)
			{
				if (row.Cells[0].Value == null) continue;
				if ((bool)row.Cells[0].Value)
				{
					isMiss = false;
					if (row.HeaderCell.Value != null && row.HeaderCell.Value.ToString() != "" && row.HeaderCell.Value.ToString() != PartnerRes.AreaName)
					{
						isKey = true;
					}
					for (int i = 1; i < columCheck; i++)
					{
						if (row.Index == 0 && i == 2)
						{
							//Key行のキャプション部は保存しないのでスルー
						}
						else
						{
							if (row.Cells[i].Value == null || row.Cells[i].Value.ToString() == "")
							{
								System.Windows.Forms.MessageBox.Show(MessageRes.TableFieldPropertyEmpty, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
								return false;
							}
						}
					}

					String caption = row.Cells[1].Value.ToString();

					int size;
					if(et.GetLength(caption) > 32) //item size(16)*2byte
					{
						String message = String.Format(MessageRes.TableFieldCapLenError,16,32);
						System.Windows.Forms.MessageBox.Show(message, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						return false;
					}

					foreach (DataGridViewRow r in fieldsDataGridView.Rows)
					{
						if (row == r)
						{
							continue;
						}
						if (r.Cells[0].Value != null && (bool)r.Cells[0].Value)
						{
							if (r.Cells[1].Value != null)
							{
								if (r.Cells[1].Value.ToString() == caption)
								{
									System.Windows.Forms.MessageBox.Show(MessageRes.TableFieldAlreadyExist, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
									return false;
								}
							}
						}
					}
					
					if (!int.TryParse(row.Cells[sizeColumn].Value.ToString(), out size))
					{
						String message;
						if (row.HeaderCell.Value != null && row.HeaderCell.Value.ToString() == "Key")
						{
							message = String.Format(MessageRes.TableKeyFieldSizeError, 1, 8);
						}
						else
						{
							message = String.Format(MessageRes.TableFieldSizeError, 1, 2000);
						}
						System.Windows.Forms.MessageBox.Show(message, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						return false;
					}

					String message2;
					if (row.HeaderCell.Value != null && row.HeaderCell.Value.ToString() == "Key" && row.HeaderCell.Value.ToString() != PartnerRes.AreaName)
					{
						message2 = String.Format(MessageRes.TableKeyFieldSizeError, 1, 8);
						if (size < 1 || size > 8)
						{
							System.Windows.Forms.MessageBox.Show(message2, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
							return false;
						}
					}
					else
					{
						message2 = String.Format(MessageRes.TableFieldSizeError, 1, 2000);
						if (size < 1 || size > 2000)
						{
							System.Windows.Forms.MessageBox.Show(message2, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
							return false;
						}
					}

				} // if DataGridViewRow

			} // foreach DataGridViewRow

			if (isMiss)
			{
				System.Windows.Forms.MessageBox.Show(MessageRes.TableFieldEmptyError, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				return false;
			}
			else
			{
				if (!isKey)
				{
					System.Windows.Forms.MessageBox.Show(MessageRes.TableMultiKeyError, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					return false;
				}
			}

			NewTable = new Table();
			newTable.header.caption = captionTextBox.Text;
			newTable.header.isZeroKeyToNormalData = printZeroCheckBox.Checked;
			newTable.header.isNotDisplayInPrinter = (!displayInPrinterCheckBox.Checked);
			newTable.header.userDefineValue = (int)userDefineValue;
			newTable.header.isInputPriKeep = inputPriKeep;
			newTable.header.inputPri = inputPri;
			int valSize;
			// A code import becomes a code table built from the grid's two rows, and its data is
			// copied straight after.
			if (importTable.header.type == NeoXTableType.Code)
			{
				NewTable.header.type = NeoXTableType.Code;
				neoXTableField field0 = new neoXTableField();
				field0.caption = fieldsDataGridView.Rows[0].Cells[1].Value.ToString();
				field0.type = TableFieldType.Key;
				if (int.TryParse(fieldsDataGridView.Rows[0].Cells[3].Value.ToString(), out valSize))
				{
					field0.fieldSize = (short)valSize;
				}
				else
					field0.fieldSize = 8;
				newTable.AddField(field0);

				neoXTableField field1 = new neoXTableField();
				field1.caption = fieldsDataGridView.Rows[1].Cells[1].Value.ToString();
				field1.type = TableFieldType.Text;
				if (int.TryParse(fieldsDataGridView.Rows[1].Cells[3].Value.ToString(), out valSize))
				{
					field1.fieldSize = (short)valSize;
				}
				else
					field1.fieldSize = 60;
				newTable.AddField(field1);
				CopyDataToNewTable(importTable);
			}

			// The new type follows the radio buttons, not the import: store or tax when checked,
			// multi for anything else.
			if (importTable.IsMultiTable() || importTable.IsStoreTable() || importTable.IsTaxTable())
			{
				if (storeInfoRadioButton.Checked)
				{
					newTable.header.type = NeoXTableType.Store;
				}
				else if (taxTableRadioButton.Checked)
				{
					newTable.header.type = NeoXTableType.Tax;
				}
				else
				{
					newTable.header.isTempTable = isTempTable;
					newTable.header.tempLayoutType = tableLayoutType;
					newTable.header.tempTitle = tempTitle;
					newTable.header.tempMode = tempMode;
					newTable.header.type = NeoXTableType.Multi;
				}

				typeColumn = 2;
				sizeColumn = 3;
				columCheck = 4;
				foreach (DataGridViewRow row in fieldsDataGridView.Rows)
				{
					if (row.Cells[0].Value == null || (bool)row.Cells[0].Value == false) continue;
					if ((bool)row.Cells[0].Value)
					{
						neoXTableField field = new neoXTableField();

						field.caption = row.Cells[1].Value.ToString();
						// This mapping knows only Text, Image, Mark and the empty key type. Any
						// other label leaves field.type as the new field was created.
						if (row.Cells[typeColumn].Value.ToString() == PartnerRes.TableFieldTypeMark)
						{
							field.type = TableFieldType.Mark;
							DataCenter.GetData().GetCurrentPartnerData().imageManager.InitMark();
						}
						if (row.Cells[typeColumn].Value.ToString() == PartnerRes.TableFieldTypeImage)
						{
							field.type = TableFieldType.Image;
						}
						if (row.Cells[typeColumn].Value.ToString() == PartnerRes.TableFieldTypeText)
						{
							field.type = TableFieldType.Text;
						}
						if (row.Cells[typeColumn].Value.ToString() == "")
						{
							field.type = TableFieldType.Key;
						}
						if (int.TryParse(row.Cells[sizeColumn].Value.ToString(), out valSize))
						{
							field.fieldSize = (short)valSize;
						}
						else
							if (field.type == TableFieldType.Key)
							{
								field.fieldSize = 8;
							}
							else
							{
								field.fieldSize = 2000;
							}
						NewTable.AddField(field);
						if (row.HeaderCell.Value != null && row.HeaderCell.Value.ToString() == PartnerRes.AreaName)
						{
							newTable.header.areaFieldIndex = (byte)(newTable.fields.IndexOf(field) + 1);
						}
						if (row.HeaderCell.Value != null && row.HeaderCell.Value.ToString() == "View")
						{
							newTable.header.displayFieldIndex = (byte)(newTable.fields.IndexOf(field) + 1);
						}
					}
				}
				CopyDataToNewTable(importTable);
			}

			return true;
		}

		/// <summary>
		/// Copies data rows from importTable into NewTable and pads NewTable to 200 rows, storing
		/// each value as a string. For multi, store and tax imports the copy happens only when the
		/// field count, captions and types match position by position; otherwise NewTable keeps its
		/// rows. Any other import copies columns 0 and 1 only.
		/// </summary>
		private void CopyDataToNewTable(Table importTable)
		{
			if ((importTable.IsMultiTable() || importTable.IsStoreTable() || importTable.IsTaxTable()))
			{
				//全く同じかチェックする
				if (importTable.fields.Count == NewTable.fields.Count)
				{
					// isSame turns true at the first position where the caption or type differs,
					// so the copy below runs only while it stays false.
					bool isSame = false;
					for (int i = 0; i < importTable.fields.Count; i++)
					{
						if (importTable.fields[i].caption != NewTable.fields[i].caption
							|| importTable.fields[i].type != NewTable.fields[i].type)
						{
							isSame = true;
							break;
						}
					}
					if (!isSame)
					{
						// Existing rows are cleared first, so the import replaces the rows rather
						// than adding to them.
						NewTable.table.Rows.Clear();
						//全く同じのためデータを移行する
						foreach (System.Data.DataRow r in importTable.table.Rows)
						{
							System.Data.DataRow addRow = NewTable.table.NewRow();
							for (int i = 0; i < importTable.fields.Count; i++)
							{
								addRow[i] = r[i].ToString();
							}
							NewTable.table.Rows.Add(addRow);
						}
						// Pads to 200 rows: an import with 150 rows gets 50 empty rows, and with
						// 200 or more rows rowCount is zero or negative and the loop adds none.
						int rowCount = 200 - NewTable.table.Rows.Count;
						for (int i = 0; i < rowCount; i++)
						{
							System.Data.DataRow addRow = NewTable.table.NewRow();
							NewTable.table.Rows.Add(addRow);
						}
					}
				}
			}
			else
			{
				// Code-style imports copy the first two columns of each row, then pad to 200 in
				// the same way.
				NewTable.table.Rows.Clear();
				//フィールドのタイプもないので単純に移行
				foreach (System.Data.DataRow r in importTable.table.Rows)
				{
					System.Data.DataRow addRow = NewTable.table.NewRow();
					addRow[0] = r[0].ToString();
					addRow[1] = r[1].ToString();
					NewTable.table.Rows.Add(addRow);
				}
				int rowCount = 200 - NewTable.table.Rows.Count;
				for (int i = 0; i < rowCount; i++)
				{
					System.Data.DataRow addRow = NewTable.table.NewRow();
					NewTable.table.Rows.Add(addRow);
				}
			}
		}
		
		/// <summary>
		/// Moves forward one step. In file-list mode only step 0 moves on. In the design path, step
		/// 1 checks the caption: it must be non-empty, at most 32 by et.GetLength, and not in
		/// tablesCaption; any failure shows a message and stays on step 1.
		/// </summary>
		private void nextButton_Click(object sender, System.EventArgs e)
		{
			if (dalvenexTableRadioButton.Checked)
			{
				switch (step)
				{
					case 0:
						Step = 1;
						break;
				}
			}
			else
			{
				switch (step)
				{
					case 0:
						Step = 1;
						break;
					case 1:
						string caption = captionTextBox.Text;
						// Only the exact empty string fails here; a caption of spaces passes this
						// check.
						if (caption == "")
						{
							System.Windows.Forms.MessageBox.Show(MessageRes.TableCaptionEmptyError, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
							break;
						}
						if (et.GetLength(caption) > 32)	// item size(16[]) * 2byte
						{
							String message = string.Format(MessageRes.TableCaptionLenError, 16, 32);
							System.Windows.Forms.MessageBox.Show(message, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
							break;
						}
						if (tablesCaption.Contains(caption))
						{
							System.Windows.Forms.MessageBox.Show(MessageRes.TableCaptionAlreadyExist, PartnerRes.MessageBoxError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
							break;
						}
						Step = 2;
						break;
				}
			}
		}

		/// <summary>
		/// Steps back one page; from step 0 nothing happens.
		/// </summary>
		private void prevButton_Click(object sender, System.EventArgs e)
		{
			switch (step)
			{
				case 1:
					Step = 0;
					break;
				case 2:
					Step = 1;
					break;
				case 3:
					Step = 2;
					break;
			}
		}

		/// <summary>
		/// Prepares the first page. It fills the type column's choices, disables store, tax and
		/// voice when such tables already exist, and loads every file in the table folder into the
		/// file list.
		/// </summary>
		private void AddTableForm_Load(object sender, System.EventArgs e)
		{
			isKeyEsc = false;
			// Step is set before any radio button changes, so the type page is shown first.
			Step = 0;
			foreach (DataGridViewColumn column in fieldsDataGridView.Columns)
			{
				// Only Text, Image and Mark are offered as choices in the type column.
				if (column is DataGridViewComboBoxColumn)
				{
					DataGridViewComboBoxColumn columnCmb = (DataGridViewComboBoxColumn)column;
					columnCmb.Items.Add(PartnerRes.TableFieldTypeText);
					columnCmb.Items.Add(PartnerRes.TableFieldTypeImage);
					columnCmb.Items.Add(PartnerRes.TableFieldTypeMark);
				}
			}

			bool hasStore = false;
			foreach (Table t in tmg.tables)
			{
				if (t.IsStoreTable())
				{
					hasStore = true;
				}
			}
			// With a store table present, store cannot be chosen again; without one, store starts
			// checked, and multi is checked at the end of Load.
			if (hasStore)
			{
				storeInfoRadioButton.Enabled = false;
			}
			else
			{
				storeInfoRadioButton.Checked = true;
			}

			if (tmg.HasTaxTable(DataSystemEnum.Std))
			{
				taxTableRadioButton.Enabled = false;
			}
			if (tmg.HasVoiceTable())
			{
				voiceRadioButton.Enabled = false;
			}

			// Every file in the folder is read as a table, whatever its extension. Each file adds
			// one table, its images, its marks, its path and one grid row, which keeps the lists
			// aligned by index.
			String path = PartnerPath.GetExeTablePath();
			DirectoryInfo dirInfo = new DirectoryInfo(path);
			if (dirInfo.Exists)
			{
				FileInfo[] infos = dirInfo.GetFiles();
				dalvenexList.Clear();
				dalvenexTFList.Clear();
				// RowCount 0 empties the file grid before it is refilled.
				dalvenextableDatagridView.RowCount = 0;
				foreach(FileInfo i in infos)
				{
					neo7Table t = new neo7Table();
					List<neo7Image> markList = new List<neo7Image>();
					List<neo7Image> imgList = new List<neo7Image>();
					// The file is read into a neo7Table along with its mark and image lists. Those
					// are wrapped as PartnerImage, and the table is converted through neoXTable
					// into a Table.
					t.ReadNeo7TableFile(i.FullName, DataCenter.GetET(), markList, imgList);
					List<PartnerImage> marks= new List<PartnerImage>();
					foreach (neo7Image img in markList)
					{
						neoXImage x7 = new neoXImage();
						x7.FromNeo7Image(img);
						PartnerImage pi = new PartnerImage();
						pi.img = x7;
						marks.Add(pi);
					}
					List<PartnerImage> images = new List<PartnerImage>();
					foreach (neo7Image img in imgList)
					{
						neoXImage x7 = new neoXImage();
						x7.FromNeo7Image(img);
						PartnerImage pi = new PartnerImage();
						pi.img = x7;
						images.Add(pi);
					}
					neoXTable x7t = new neoXTable();
					x7t.FromNeo7Table(t);
					Table tmp = new Table();
					tmp.FromNeoXTable(x7t, DataCenter.GetET(), false);
					// A table whose id is 0xFFFF is given id 1 and type Store, so that file is
					// offered and finished as a store table.
					if (tmp.header.id == 0xFFFF)
					{
						tmp.header.id = 1;
						tmp.header.type = NeoXTableType.Store;
					}
					dalvenexList.Add(tmp);
					imagesList.Add(images);
					marksList.Add(marks);
					String title = "";
					// The row label appends the code or multi resource text in parentheses; any
					// other type gets empty parentheses, as in "Caption()" for a store table. The
					// caption comes from the file's own table.
					switch (tmp.header.type)
					{
						case NeoXTableType.Code:
							title += PartnerRes.TableCode;
							break;
						case NeoXTableType.Multi:
							title += PartnerRes.TableMulti;
							break;
					}
					dalvenextableDatagridView.RowCount++;
					dalvenextableDatagridView.Rows[dalvenextableDatagridView.RowCount - 1].Cells[0].Value = t.header.caption+"("+title+")";
					dalvenexTFList.Add(i.FullName);
				}
			}

			multiRadioButton.Checked = true;
		}

		/// <summary>
		/// Runs on every change of the store button's Checked value, both check and uncheck,
		/// because it does not test Checked.
		/// </summary>
		private void storeInfoRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			InitStoreInfoField();
		}

		/// <summary>
		/// 店舗情報の初期化をする。
		/// </summary>
		private void InitStoreInfoField()
		{
			// Fills the grid with the default store layout: a locked Key row of size 4, an area
			// row when areas exist, then six text rows of size 60, the first of which is View.
			// autosetrow stays true so the CellValueChanged events raised by these writes do not
			// run AutoSetField.
			PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
			autosetrow = true;
			captionTextBox.Text = PartnerRes.TableStore;
			fieldsDataGridView.Rows.Clear();
			fieldsDataGridView.RowCount = 16;
			fieldsDataGridView.Columns[1].Width = (fieldsDataGridView.Width / 2);
			fieldsDataGridView.RowHeadersWidth = rowheadcellWidth;

			int rowCount = 0;
			fieldsDataGridView.Rows[rowCount].HeaderCell.Value = "Key";
			fieldsDataGridView.Rows[rowCount].Cells[0].Value = true;
			fieldsDataGridView.Rows[rowCount].Cells[1].Value = PartnerRes.StoreTableColumn1;
			fieldsDataGridView.Rows[rowCount].Cells[2].Value = "";
			fieldsDataGridView.Rows[rowCount].Cells[3].Value = 4;

			// With areas, the area row takes row 1 and pushes the rest down one, so the View row
			// is row 2 instead of row 1. The area row is read-only and its header is the area
			// name, which finish turns into areaFieldIndex.
			if (data.areaManager.areas.Count > 0)
			{
				rowCount++;
				fieldsDataGridView.Rows[rowCount].Cells[0].Value = true;
				fieldsDataGridView.Rows[rowCount].Cells[1].Value = PartnerRes.AreaName;
				fieldsDataGridView.Rows[rowCount].Cells[2].Value = PartnerRes.TableFieldTypeText;
				fieldsDataGridView.Rows[rowCount].Cells[3].Value = 4;
			}
			rowCount++;
			fieldsDataGridView.Rows[rowCount].Cells[0].Value = true;
			fieldsDataGridView.Rows[rowCount].Cells[1].Value = PartnerRes.StoreTableColumn2;
			fieldsDataGridView.Rows[rowCount].Cells[2].Value = PartnerRes.TableFieldTypeText;
			fieldsDataGridView.Rows[rowCount].Cells[3].Value = 60;
			fieldsDataGridView.Rows[rowCount].HeaderCell.Value = "View";
			rowCount++;
			fieldsDataGridView.Rows[rowCount].Cells[0].Value = true;
			fieldsDataGridView.Rows[rowCount].Cells[1].Value = PartnerRes.StoreTableColumn3;
			fieldsDataGridView.Rows[rowCount].Cells[2].Value = PartnerRes.TableFieldTypeText;
			fieldsDataGridView.Rows[rowCount].Cells[3].Value = 60;
			rowCount++;
			fieldsDataGridView.Rows[rowCount].Cells[0].Value = true;
			fieldsDataGridView.Rows[rowCount].Cells[1].Value = PartnerRes.StoreTableColumn4;
			fieldsDataGridView.Rows[rowCount].Cells[2].Value = PartnerRes.TableFieldTypeText;
			fieldsDataGridView.Rows[rowCount].Cells[3].Value = 60;
			rowCount++;
			fieldsDataGridView.Rows[rowCount].Cells[0].Value = true;
			fieldsDataGridView.Rows[rowCount].Cells[1].Value = PartnerRes.StoreTableColumn5;
			fieldsDataGridView.Rows[rowCount].Cells[2].Value = PartnerRes.TableFieldTypeText;
			fieldsDataGridView.Rows[rowCount].Cells[3].Value = 60;
			rowCount++;
			fieldsDataGridView.Rows[rowCount].Cells[0].Value = true;
			fieldsDataGridView.Rows[rowCount].Cells[1].Value = PartnerRes.StoreTableColumn6;
			fieldsDataGridView.Rows[rowCount].Cells[2].Value = PartnerRes.TableFieldTypeText;
			fieldsDataGridView.Rows[rowCount].Cells[3].Value = 60;
			rowCount++;
			fieldsDataGridView.Rows[rowCount].Cells[0].Value = true;
			fieldsDataGridView.Rows[rowCount].Cells[1].Value = PartnerRes.StoreTableColumn7;
			fieldsDataGridView.Rows[rowCount].Cells[2].Value = PartnerRes.TableFieldTypeText;
			fieldsDataGridView.Rows[rowCount].Cells[3].Value = 60;
			fieldsDataGridView.Rows[0].Cells[0].ReadOnly = true;
			fieldsDataGridView.Rows[0].Cells[1].ReadOnly = true;
			fieldsDataGridView.Rows[0].Cells[2].ReadOnly = true;

			if (data.areaManager.areas.Count > 0)
			{
				fieldsDataGridView.Rows[1].ReadOnly = true;
				fieldsDataGridView.Rows[1].HeaderCell.Value = PartnerRes.AreaName;
			}
			ResizeFieldRowHeight();
			advButton.Visible = true;
			autosetrow = false;
		}
		/// <summary>
		/// Scales each current row's height by a step taken from the main form's fontScale: above 1
		/// up to 1.25 gives 1.25, above 1.25 gives 1.5, and anything else gives 1. It scales the
		/// height a row already has, so calling it twice on the same rows scales them twice.
		/// </summary>
		private void ResizeFieldRowHeight()
		{
			float scale = 1.0f;
			
			if (MainFormNeoX.GetForm().fontScale > 1f && MainFormNeoX.GetForm().fontScale <= 1.25)
			{
				scale = 1.25f;
			}
			if (MainFormNeoX.GetForm().fontScale > 1.25)
			{
				scale = 1.50f;
			}
			foreach (DataGridViewRow dr in fieldsDataGridView.Rows)
			{
				// The product is truncated to int; a 24 pixel row becomes 30 at 1.25 and 36 at
				// 1.5.
				dr.Height = (int)((float)dr.Height * scale);
			}
		}
		/// <summary>
		/// Resets the temporary and input-priority options and builds a fixed two-row grid: a Key
		/// row of size 8 and a word row of size 60, both always ticked, with locked type cells.
		/// Like the store handler, it runs on both check and uncheck.
		/// </summary>
		private void codeRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			inputPri = TableInputPri.NO;
			inputPriKeep = false;
			isTempTable = false;
			tableLayoutType = LayoutType.None;
			tempMode = TempTableMode.None;
			tempTitle = "";
			captionTextBox.Text = tmg.GetCaption(NeoXTableType.Code);
			fieldsDataGridView.Rows.Clear();
			fieldsDataGridView.RowCount = 2;
			fieldsDataGridView.Rows[0].HeaderCell.Value = "Key";
			fieldsDataGridView.Rows[0].Cells[0].Value = true;
			fieldsDataGridView.Rows[0].Cells[0].ReadOnly = true;
			fieldsDataGridView.Rows[0].Cells[1].Value = PartnerRes.TableCodeKey;
			fieldsDataGridView.Rows[0].Cells[2].ReadOnly = true;
			fieldsDataGridView.Rows[0].Cells[2].Value = "";
			fieldsDataGridView.Rows[0].Cells[3].Value = 8;
			fieldsDataGridView.Rows[1].Cells[0].Value = true;
			fieldsDataGridView.Rows[1].Cells[0].ReadOnly = true;
			fieldsDataGridView.Rows[1].Cells[1].Value = PartnerRes.TableCodeWord;
			fieldsDataGridView.Rows[1].Cells[2].ReadOnly = true;
			fieldsDataGridView.Rows[1].Cells[2].Value = PartnerRes.TableFieldTypeText;
			// Stores a ushort in the cell; finish reads it with ToString and int.TryParse, so the
			// stored type does not matter there.
			fieldsDataGridView.Rows[1].Cells[3].Value = (ushort)60;
			fieldsDataGridView.Columns[1].Width = otherCaptionWidth;
			fieldsDataGridView.RowHeadersWidth = rowheadcellWidth;
			ResizeFieldRowHeight();
			advButton.Visible = true;
			importTable = null;
			displayInPrinterCheckBox.Checked = true;
			printZeroCheckBox.Checked = false;
			userDefineValue = 0;
		}

		/// <summary>
		/// Refills the grid for a multi table and clears the temporary and input-priority options
		/// set for a previous choice.
		/// </summary>
		private void multiRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			InitMultiField();
			inputPri = TableInputPri.NO;
			inputPriKeep = false;
			isTempTable = false;
			tableLayoutType = LayoutType.None;
			tempMode = TempTableMode.None;
			tempTitle = "";
			advButton.Visible = true;
			importTable = null;
		}

		/// <summary>
		/// Leaves 16 rows with only the locked Key row filled, at size 8. Rows the user ticks or
		/// names are then completed with defaults by AutoSetField.
		/// </summary>
		private void InitMultiField()
		{
			autosetrow = true;
			displayInPrinterCheckBox.Checked = true;
			printZeroCheckBox.Checked = false;
			userDefineValue = 0;
			captionTextBox.Text = tmg.GetCaption(NeoXTableType.Multi);
			fieldsDataGridView.Rows.Clear();
			fieldsDataGridView.RowCount = 16;
			fieldsDataGridView.Columns[1].Width = multiCaptionWidth;
			fieldsDataGridView.RowHeadersWidth = rowheadcellWidth;
			fieldsDataGridView.Rows[0].HeaderCell.Value = "Key";
			fieldsDataGridView.Rows[0].Cells[0].Value = true;
			fieldsDataGridView.Rows[0].Cells[1].Value = "Key";
			fieldsDataGridView.Rows[0].Cells[2].Value = "";
			fieldsDataGridView.Rows[0].Cells[3].Value = 8;
			fieldsDataGridView.Rows[0].Cells[0].ReadOnly = true;
			fieldsDataGridView.Rows[0].Cells[2].ReadOnly = true;
			ResizeFieldRowHeight();

			autosetrow = false;
		}

		/// <summary>
		/// The same grid as InitMultiField, with the voice caption from the table manager.
		/// </summary>
		private void InitVoiceField()
		{
			autosetrow = true;
			displayInPrinterCheckBox.Checked = true;
			printZeroCheckBox.Checked = false;
			userDefineValue = 0;
			captionTextBox.Text = tmg.GetCaption(NeoXTableType.Voice);
			fieldsDataGridView.Rows.Clear();
			fieldsDataGridView.RowCount = 16;
			fieldsDataGridView.Columns[1].Width = multiCaptionWidth;
			fieldsDataGridView.RowHeadersWidth = rowheadcellWidth;
			fieldsDataGridView.Rows[0].HeaderCell.Value = "Key";
			fieldsDataGridView.Rows[0].Cells[0].Value = true;
			fieldsDataGridView.Rows[0].Cells[1].Value = "Key";
			fieldsDataGridView.Rows[0].Cells[2].Value = "";
			fieldsDataGridView.Rows[0].Cells[3].Value = 8;
			fieldsDataGridView.Rows[0].Cells[0].ReadOnly = true;
			fieldsDataGridView.Rows[0].Cells[2].ReadOnly = true;
			ResizeFieldRowHeight();

			autosetrow = false;
		}

		/// <summary>
		/// A double click opens the cell editor with its text selected.
		/// </summary>
		private void fieldsDataGridView_CellMouseDoubleClick(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
		{
			fieldsDataGridView.BeginEdit(true);
		}

		/// <summary>
		/// Editの終了について
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void fieldsDataGridView_CellEndEdit(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			// Drops the reference to the editor captured in EditingControlShowing once editing
			// ends.
			edittingCell = null;
		}


		/// <summary>
		/// 画面を閉じるときの処理。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AddTableForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
		}

		/// <summary>
		/// Looks at the single selected cell or the single selected row. Cancel is enabled only
		/// when that row holds the area header. Set is enabled only when the row is ticked and has
		/// no header.
		/// </summary>
		private void storeRegionContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			cancelRegionToolStripMenuItem.Enabled = false;
			if (fieldsDataGridView.SelectedCells.Count == 1)
			{
				DataGridViewRow row = fieldsDataGridView.Rows[fieldsDataGridView.SelectedCells[0].RowIndex];
				if (row.Cells[0].Value == null || (bool)row.Cells[0].Value == false)
				{
					setRegionToolStripMenuItem.Enabled = false;
				}
				else
					if (row.HeaderCell.Value != null && row.HeaderCell.Value.ToString() != "")
					{
						if (row.HeaderCell.Value.ToString() == PartnerRes.AreaName)
						{
							cancelRegionToolStripMenuItem.Enabled = true;
						}
						setRegionToolStripMenuItem.Enabled = false;
					}
					else
						setRegionToolStripMenuItem.Enabled = true;
			}
			else
			{
				setRegionToolStripMenuItem.Enabled = false;
				if (fieldsDataGridView.SelectedRows.Count == 1)
				{
					DataGridViewRow row = fieldsDataGridView.SelectedRows[0];
					if (row.Cells[0].Value == null || (bool)row.Cells[0].Value == false)
					{
						setRegionToolStripMenuItem.Enabled = false;
					}
					else
						if (row.HeaderCell.Value != null && row.HeaderCell.Value.ToString() != "")
						{
							if (row.HeaderCell.Value.ToString() == PartnerRes.AreaName)
							{
								cancelRegionToolStripMenuItem.Enabled = true;
							}
							setRegionToolStripMenuItem.Enabled = false;
						}
						else
							setRegionToolStripMenuItem.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Moves the area header: it clears the header from every row, then puts it on the row of
		/// the first selected cell, or else on the first selected row, so at most one row carries
		/// it.
		/// </summary>
		private void storeRegionContextMenuStrip_Click(object sender, System.EventArgs e)
		{
			foreach (DataGridViewRow row in fieldsDataGridView.Rows)
			{
				if (row.HeaderCell.Value != null && row.HeaderCell.Value.ToString() == PartnerRes.AreaName)
				{
					row.HeaderCell.Value = null;
				}
			}
			DataGridViewRow selRow = null;
			if (fieldsDataGridView.SelectedCells.Count > 0)
			{
				selRow = fieldsDataGridView.Rows[fieldsDataGridView.SelectedCells[0].RowIndex];
			}
			else
				if (fieldsDataGridView.SelectedRows.Count > 0)
				{
					selRow = fieldsDataGridView.SelectedRows[0];
				}
			selRow.HeaderCell.Value = PartnerRes.AreaName;
		}

		/// <summary>
		/// Removes the area header from every row; the table then gets no areaFieldIndex at finish.
		/// </summary>
		private void cancelRegionToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			foreach(DataGridViewRow row in fieldsDataGridView.Rows)
			{
				if(row.HeaderCell.Value != null && row.HeaderCell.Value.ToString() == PartnerRes.AreaName)
				{
					row.HeaderCell.Value = null;
				}
			}
		}

		/// <summary>
		/// Gridに編集した者について
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void fieldsDataGridView_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{ 
			// A caption edit completes the row through AutoSetField. For multi and voice, choosing
			// an image, mark or pop type fixes the size at 5 and locks it, and any other type
			// unlocks the size cell again.
			if (e.ColumnIndex == 1)
			{
				AutoSetField(e.RowIndex, e.ColumnIndex);
			}

			if (multiRadioButton.Checked || voiceRadioButton.Checked)
			{
				if (e.ColumnIndex == 2)
				{
					if (fieldsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == PartnerRes.TableFieldTypeMark)
					{
						// The size becomes 5, and the user cannot change it while this type stays
						// selected.
						fieldsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex + 1].Value = 5;
						fieldsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex + 1].ReadOnly = true;
					}
					else
						if (fieldsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == PartnerRes.TableFieldTypeImage)
						{
							fieldsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex + 1].Value = 5;
							fieldsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex + 1].ReadOnly = true;
						}
						else
							if (fieldsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == PartnerRes.TELTAVIKPop)
							{
								fieldsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex + 1].Value = 5;
								fieldsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex + 1].ReadOnly = true;
							}
							else
								if (fieldsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == PartnerRes.TELTAVIKMark)
								{
									fieldsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex + 1].Value = 5;
									fieldsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex + 1].ReadOnly = true;
								}
								else
									if (fieldsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == PartnerRes.TELTAVIKImage)
									{
										fieldsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex + 1].Value = 5;
										fieldsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex + 1].ReadOnly = true;
									}
									else
									{
										fieldsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex + 1].ReadOnly = false;
									}
				}
			}
		}

		/// <summary>
		/// 行を自動でセットす部分の処理
		/// </summary>
		/// <param name="rowIndex"></param>
		/// <param name="columnIndex"></param>
		private void AutoSetField(int rowIndex, int columnIndex)
		{
			//ダブルコールを防止する。
			if (autoSetField) return;
			// Completes a row when it is ticked or given a caption: it fills a default caption,
			// type Text and size 60, and gives the row the View header if no row has one yet. The
			// guards return early during its own writes, while a grid is being filled, for header
			// cells with negative indices, and for columns above 2.
			if (autosetrow) return;//データ選択の時はchangevalueが複数回freeされてしまうのを防止する
			if (rowIndex < 0 || columnIndex < 0) return;
			if (columnIndex > 2) return;

			autoSetField = true;
			try
			{
				//Viewがすでにはいってるかチェック
				Boolean outViewHead = true;
				foreach (DataGridViewRow r in fieldsDataGridView.Rows)
				{
					if (r.HeaderCell.Value != null && r.HeaderCell.Value.ToString() == "View")
					{
						outViewHead = false;
						break;
					}
				}
				DataGridViewCell c = fieldsDataGridView.Rows[rowIndex].Cells[columnIndex];
				DataGridViewRow cmpRow = fieldsDataGridView.Rows[rowIndex];
				if (c.EditedFormattedValue != null || c.EditedFormattedValue != DBNull.Value)
				{
					//選択がにフルだった時（フィールドの登録時における処理）
					if (columnIndex == 0)
					{
						if ((bool)c.EditedFormattedValue)
						{
							//Captionセットする
							for (int i = 1; i <= fieldsDataGridView.Rows.Count; i++)
							{
								// The default caption is TableFieldDefCaption plus the first
								// number from 1 up to the row count that no row uses yet. For
								// example, with the captions for 1 and 2 taken, an empty caption
								// gets 3. Only an empty caption is replaced.
								String checkCaption = PartnerRes.TableFieldDefCaption + i.ToString();
								foreach (DataGridViewRow r in fieldsDataGridView.Rows)
								{
									if (r.Cells[1].Value != null && r.Cells[1].Value != DBNull.Value)
									{
										if (r.Cells[1].Value.ToString() == checkCaption)
										{
											checkCaption = "";
											break;
										}
									}
								}
								if (checkCaption != "")
								{
									if (cmpRow.Cells[1].Value == null || cmpRow.Cells[1].Value == DBNull.Value || cmpRow.Cells[1].Value.ToString().Trim() == "")
									{
										cmpRow.Cells[1].Value = checkCaption;
										break;
									}
								}
							}
							// Type and size are filled only when empty, so values the user already
							// entered stay.
							int typeColumn = 2;
							int sizeColumn = 3;
							//Typeセットする
							if (cmpRow.Cells[typeColumn].Value == null || cmpRow.Cells[typeColumn].Value == DBNull.Value)
							{
								cmpRow.Cells[typeColumn].Value = PartnerRes.TableFieldTypeText;
							}
							if (cmpRow.Cells[sizeColumn].Value == null || cmpRow.Cells[sizeColumn].Value == DBNull.Value)
							{
								cmpRow.Cells[sizeColumn].Value = 60;
							}
							// View goes to this row only when the row has no header and
							// outViewHead shows that no row has View yet, so the first row
							// completed becomes the display field.
							if (cmpRow.HeaderCell.Value == null || cmpRow.HeaderCell.Value.ToString() == "")
							{
								if (outViewHead)
								{
									cmpRow.HeaderCell.Value = "View";
								}
							}
						}
					}
					//キャプションをセットした時（フィールドのキャプションを入力した時の処理）
					else 
						if (columnIndex ==1)
						{
							//選択数をセットする
							if (cmpRow.Cells[0].Value == null || cmpRow.Cells[0].Value == DBNull.Value)
							{
								// Typing a caption also ticks the row if its select cell was never
								// set.
								cmpRow.Cells[0].Value = true;
							}
							int typeColumn = 2;
							int sizeColumn = 3;
							//Typeセットする
							if (cmpRow.Cells[typeColumn].Value == null || cmpRow.Cells[typeColumn].Value == DBNull.Value)
							{
								cmpRow.Cells[typeColumn].Value = PartnerRes.TableFieldTypeText;
							}
							if (cmpRow.Cells[sizeColumn].Value == null || cmpRow.Cells[sizeColumn].Value == DBNull.Value)
							{
								cmpRow.Cells[sizeColumn].Value = 60;
							}
							if (cmpRow.HeaderCell.Value == null || cmpRow.HeaderCell.Value.ToString() == "")
							{
								if (outViewHead)
								{
									cmpRow.HeaderCell.Value = "View";
								}
							}
						}
				}
			}
			catch
			{

			}
			// Any exception from the cell writes above is dropped, and the guard is cleared here
			// in both cases so later edits are handled again.
			autoSetField = false;
		}

		private void fieldsDataGridView_CellClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{


		}

		/// <summary>
		/// Keeps the current text editor in edittingCell and attaches AddTableForm_TextChanged,
		/// whose body is empty.
		/// </summary>
		private void fieldsDataGridView_EditingControlShowing(object sender, System.Windows.Forms.DataGridViewEditingControlShowingEventArgs e)
		{
			if (e.Control is DataGridViewTextBoxEditingControl)
			{
				edittingCell = (DataGridViewTextBoxEditingControl)e.Control;
				edittingCell.TextChanged += new EventHandler(AddTableForm_TextChanged);
			}
		}

		private void AddTableForm_TextChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// フィールドをマウスのダウンで決定した場合の処理を追加する
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void fieldsDataGridView_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
		{
			// Ticking the select column is completed on mouse up. AutoSetField reads
			// EditedFormattedValue for this column, which holds the ticked state before it is
			// committed to Value.
			if (e.ColumnIndex == 0)
			{
				AutoSetField(e.RowIndex, e.ColumnIndex);
			}
		}

		private void setRegionToolStripMenuItem_Click(object sender, EventArgs e)
		{
		}

		private void dalvenexTableRadioButton_CheckedChanged(object sender, EventArgs e)
		{
		}

		private void fieldsDataGridView_KeyDown(object sender, KeyEventArgs e)
		{
		}

		/// <summary>
		/// Makes the single selected row the View field. If that row already has any header it
		/// returns; otherwise it sets View on the row and clears View from every other row, so only
		/// one row has View.
		/// </summary>
		private void keyDisplayFieldToolStripMenuItem_Click(object sender, EventArgs e)
		{
			int rowIndex = 0;
			if (fieldsDataGridView.SelectedCells.Count == 1)
			{
				rowIndex = fieldsDataGridView.SelectedCells[0].RowIndex;
			}
			else
				if (fieldsDataGridView.SelectedRows.Count == 1)
				{
					rowIndex = fieldsDataGridView.SelectedRows[0].Index;
				}
				else
				{
					return;
				}
			foreach (DataGridViewRow row in fieldsDataGridView.Rows)
			{
				if (row.Index == rowIndex)
				{
					if (row.HeaderCell.Value != null && row.HeaderCell.Value.ToString() != "")
					{
						return;
					}
				}
			}
			
			foreach (DataGridViewRow row in fieldsDataGridView.Rows)
			{
				if (row.Index == rowIndex)
				{
					row.HeaderCell.Value = "View";
				}
				else
					if (row.HeaderCell.Value != null && row.HeaderCell.Value.ToString() == "View")
					{
						row.HeaderCell.Value = "";
					}
			}
		}

		/// <summary>
		/// Removes View from all rows. Finish still passes its key check when a ticked row carries
		/// Key.
		/// </summary>
		private void clearKeyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			foreach (DataGridViewRow row in fieldsDataGridView.Rows)
			{
				if (row.HeaderCell.Value != null && row.HeaderCell.Value.ToString() == "View")
				{
					row.HeaderCell.Value = "";
				}
			}
		}

		/// <summary>
		/// Key display is offered only for a ticked row with no header, and clear only for a ticked
		/// row whose header is View. With no single selected cell or row, both items are off.
		/// </summary>
		private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
		{
			int rowIndex = 0;
			if (fieldsDataGridView.SelectedCells.Count == 1)
			{
				rowIndex = fieldsDataGridView.SelectedCells[0].RowIndex;
			}
			else
				if (fieldsDataGridView.SelectedRows.Count == 1)
				{
					rowIndex = fieldsDataGridView.SelectedRows[0].Index;
				}
				else
				{
					keyDisplayFieldToolStripMenuItem.Enabled = false;
					clearKeyToolStripMenuItem.Enabled = false;
					return;
				}
			if ((bool)fieldsDataGridView.Rows[rowIndex].Cells[0].EditedFormattedValue == false)
			{
				keyDisplayFieldToolStripMenuItem.Enabled = false;
				clearKeyToolStripMenuItem.Enabled = false;
			}
			else
				if (fieldsDataGridView.Rows[rowIndex].HeaderCell.Value != null && fieldsDataGridView.Rows[rowIndex].HeaderCell.Value.ToString() == "View")
				{
					keyDisplayFieldToolStripMenuItem.Enabled = false;
					clearKeyToolStripMenuItem.Enabled = true;
				}
				else
					if (fieldsDataGridView.Rows[rowIndex].HeaderCell.Value != null && fieldsDataGridView.Rows[rowIndex].HeaderCell.Value.ToString() != "" && fieldsDataGridView.Rows[rowIndex].HeaderCell.Value.ToString() != "View")
					{
						keyDisplayFieldToolStripMenuItem.Enabled = false;
						clearKeyToolStripMenuItem.Enabled = false;
					}
					else
					{
						keyDisplayFieldToolStripMenuItem.Enabled = true;
						clearKeyToolStripMenuItem.Enabled = false;
					}
		}

		public uint UserDefineValue
		{
			get { return userDefineValue; }
			set { userDefineValue = value; }
		}

		public bool AllowErrorNo
		{
			get { return allowErrorNo; }
			set { allowErrorNo = value; }
		}

		/// <summary>
		/// Scanner options read and written by the caller and by advButton_Click; they reach the
		/// header only on finishButton_Click's design path.
		/// </summary>
		public bool IsEnableScanner { get => isEnableScanner; set => isEnableScanner = value; }
		public byte ScannerBarcodeType { get => scannerBarcodeType; set => scannerBarcodeType = value; }
		public byte ScannerBarcodeLength { get => scannerBarcodeLength; set => scannerBarcodeLength = value; }
		public byte ScannerBarcodeStart { get => scannerBarcodeStart; set => scannerBarcodeStart = value; }
		public bool IsScannerInfo { get => isScannerInfo; set => isScannerInfo = value; }
		public byte ScannerBarcodeDataType { get => scannerBarcodeDataType; set => scannerBarcodeDataType = value; }
		public ushort ScannerBarcodeAI { get => scannerBarcodeAI; set => scannerBarcodeAI = value; }
		public InputProperty InputProperty { get => inputProperty; set => inputProperty = value; }

		/// <summary>
		/// Opens SetTableAdvForm with the current options and, on OK, copies every option back into
		/// the fields and checkboxes; on cancel nothing changes. The temporary options can be
		/// edited only for multi tables, and HasStore is passed only when a store table already
		/// exists.
		/// </summary>
		private void advButton_Click(object sender, EventArgs e)
		{
			PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
			using SetTableAdvForm frm = new SetTableAdvForm();
			frm.AllowErrorNo = allowErrorNo;
			frm.PrintZero = printZeroCheckBox.Checked;
			frm.Store = storeInfoRadioButton.Checked;
			frm.DisplayInPrinter = displayInPrinterCheckBox.Checked;
			frm.IsCodeTable = codeRadioButton.Checked;
			frm.InputPri = inputPri; //テンポラリ
			frm.InputPriKeep = inputPriKeep; //テンポラリ
			frm.IsTempTable = isTempTable; //テンポラリ
			frm.TableLayoutType = tableLayoutType; //テンポラリ
			frm.TempMode = tempMode;
			frm.TempTitle = tempTitle;
			frm.EnableChangeTemp = true;
			frm.UserDefineValue = userDefineValue;
			if (multiRadioButton.Checked)
			{
				if (data.tableManager.HasStoreTable())
				{
					frm.HasStore = true;
				}
			}
			else
			{
				//テンポラリを変更されたら困る。
				frm.EnableChangeTemp = false;
			}
			// In file-list mode with an import set, the code-table and store flags follow the
			// import, and the temporary options can be edited only for a multi import.
			if (dalvenexTableRadioButton.Checked)
			{
				if (importTable != null)
				{
					frm.IsCodeTable = !importTable.IsStoreTable();
					frm.HasStore = !frm.IsCodeTable;
					frm.EnableChangeTemp = true;
					if (!importTable.IsMultiTable())
					{
						//テンポラリを変更されたら困る。
						frm.EnableChangeTemp = false;
					}
				}
			}
			frm.IsEnableScanner = IsEnableScanner;
			frm.ScannerBarcodeType = scannerBarcodeType;
			frm.ScannerBarcodeLength = scannerBarcodeLength;
			frm.ScannerBarcodeStart = scannerBarcodeStart;
			frm.IsScannerInfo = isScannerInfo;
			frm.ScannerBarcodeAI = scannerBarcodeAI;
			frm.ScannerBarcodeDataType = scannerBarcodeDataType;
			frm.InputProperty = inputProperty;
			// The form is disposed at the end of the method by the using declaration, so its
			// values are read only inside this block.
			if (frm.ShowDialog() == DialogResult.OK)
			{
				inputProperty = frm.InputProperty;
				printZeroCheckBox.Checked = frm.PrintZero;
				displayInPrinterCheckBox.Checked = frm.DisplayInPrinter;
				userDefineValue = frm.UserDefineValue;
				isTempTable = frm.IsTempTable;
				tableLayoutType = frm.TableLayoutType;
				tempTitle = frm.TempTitle;
				tempMode = frm.TempMode;
				inputPri = frm.InputPri;
				inputPriKeep = frm.InputPriKeep;
				allowErrorNo = frm.AllowErrorNo;
				IsEnableScanner = frm.IsEnableScanner;
				scannerBarcodeType = frm.ScannerBarcodeType;
				scannerBarcodeLength = frm.ScannerBarcodeLength;
				scannerBarcodeStart = frm.ScannerBarcodeStart;
				scannerBarcodeDataType = frm.ScannerBarcodeDataType;
				scannerBarcodeAI = frm.ScannerBarcodeAI;
				isScannerInfo = frm.IsScannerInfo;
			}
		}

		private void displayInPrinterCheckBox_CheckedChanged(object sender, EventArgs e)
		{
		}

		private void printZeroCheckBox_CheckedChanged(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Clears importTable and selDalvenexTable; finish reads the selected row from the grid
		/// itself.
		/// </summary>
		private void dalvenexTableListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			importTable = null;
			selDalvenexTable = -1;
		}

		private void layoutTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// A tax table comes from the table manager and needs no more pages, so Next is off and
		/// Finish is on while tax is checked; unchecking turns Next back on and Finish off.
		/// </summary>
		private void TaxTableRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (taxTableRadioButton.Checked)
			{
				nextButton.Enabled = false;
				finishButton.Enabled = true;
			}
			else
			{
				nextButton.Enabled = true;
				finishButton.Enabled = false;
			}
		}

		#region IUIAppColorSet メンバー

		/// <summary>
		/// Applies the given settings to the form colors, both grids, the five buttons, both
		/// context menus, panel1 and the font. The constructor calls it with
		/// UIAPPSettingManager.Setting.
		/// </summary>
		public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
		{
			this.BackColor = setting.backColor;
			this.ForeColor = setting.foreColor;
			setting.SetDataGridView(this.fieldsDataGridView);
			setting.SetButtonAppearance(this.advButton);
			setting.SetButtonAppearance(this.prevButton);
			setting.SetButtonAppearance(this.nextButton);
			setting.SetButtonAppearance(this.finishButton);
			setting.SetButtonAppearance(this.cancelButton);

			setting.SetContexStripMenu(this.contextMenuStrip1);
			setting.SetContexStripMenu(this.storeRegionContextMenuStrip);
			setting.SetDataGridView(this.dalvenextableDatagridView);
			setting.SetControls(this.panel1);
			setting.SetFont(this);
		}

		#endregion

		/// <summary>
		/// Same button rule as tax: while voice is checked, the dialog can finish from the type
		/// page.
		/// </summary>
		private void voiceRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (voiceRadioButton.Checked)
			{
				nextButton.Enabled = false;
				finishButton.Enabled = true;
			}
			else
			{
				nextButton.Enabled = true;
				finishButton.Enabled = false;
			}
		}

		/// <summary>
		/// Disposes the designer container, which owns both context menus, and then the base class.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// Designer layout: creates the controls, applies the localized resources and wires the
		/// event handlers used above. The four panels start on tab pages here and are added to
		/// panel1 by the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddTableForm));
			this.tableTypePanel = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.taxTableRadioButton = new System.Windows.Forms.RadioButton();
			this.dalvenexTableRadioButton = new System.Windows.Forms.RadioButton();
			this.storeInfoRadioButton = new System.Windows.Forms.RadioButton();
			this.codeRadioButton = new System.Windows.Forms.RadioButton();
			this.multiRadioButton = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.tablePropertyPanel = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.advButton = new System.Windows.Forms.Button();
			this.printZeroCheckBox = new System.Windows.Forms.CheckBox();
			this.displayInPrinterCheckBox = new System.Windows.Forms.CheckBox();
			this.captionTextBox = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tableFieldsPanel = new System.Windows.Forms.Panel();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.fieldsDataGridView = new TableFieldDatagridView();
			this.select = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.fieldCaption = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.fieldType = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.fieldSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.keyDisplayFieldToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.clearKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.label6 = new System.Windows.Forms.Label();
			this.dalvenexTablePanel = new System.Windows.Forms.Panel();
			this.label7 = new System.Windows.Forms.Label();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.dalvenextableDatagridView = new TableFieldDatagridView();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.prevButton = new System.Windows.Forms.Button();
			this.nextButton = new System.Windows.Forms.Button();
			this.finishButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.mainPanel = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.storeRegionContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.setRegionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cancelRegionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.voiceRadioButton = new System.Windows.Forms.RadioButton();
			this.tableTypePanel.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tablePropertyPanel.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tableFieldsPanel.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fieldsDataGridView)).BeginInit();
			this.contextMenuStrip1.SuspendLayout();
			this.dalvenexTablePanel.SuspendLayout();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dalvenextableDatagridView)).BeginInit();
			this.mainPanel.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.storeRegionContextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableTypePanel
			// 
			resources.ApplyResources(this.tableTypePanel, "tableTypePanel");
			this.tableTypePanel.Controls.Add(this.groupBox1);
			this.tableTypePanel.Controls.Add(this.label1);
			this.tableTypePanel.Name = "tableTypePanel";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.voiceRadioButton);
			this.groupBox1.Controls.Add(this.taxTableRadioButton);
			this.groupBox1.Controls.Add(this.dalvenexTableRadioButton);
			this.groupBox1.Controls.Add(this.storeInfoRadioButton);
			this.groupBox1.Controls.Add(this.codeRadioButton);
			this.groupBox1.Controls.Add(this.multiRadioButton);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// taxTableRadioButton
			// 
			resources.ApplyResources(this.taxTableRadioButton, "taxTableRadioButton");
			this.taxTableRadioButton.Name = "taxTableRadioButton";
			this.taxTableRadioButton.TabStop = true;
			this.taxTableRadioButton.UseVisualStyleBackColor = true;
			this.taxTableRadioButton.CheckedChanged += new System.EventHandler(this.TaxTableRadioButton_CheckedChanged);
			// 
			// dalvenexTableRadioButton
			// 
			resources.ApplyResources(this.dalvenexTableRadioButton, "dalvenexTableRadioButton");
			this.dalvenexTableRadioButton.Name = "dalvenexTableRadioButton";
			this.dalvenexTableRadioButton.TabStop = true;
			this.dalvenexTableRadioButton.UseVisualStyleBackColor = true;
			this.dalvenexTableRadioButton.CheckedChanged += new System.EventHandler(this.dalvenexTableRadioButton_CheckedChanged);
			// 
			// storeInfoRadioButton
			// 
			resources.ApplyResources(this.storeInfoRadioButton, "storeInfoRadioButton");
			this.storeInfoRadioButton.Name = "storeInfoRadioButton";
			this.storeInfoRadioButton.TabStop = true;
			this.storeInfoRadioButton.UseVisualStyleBackColor = true;
			this.storeInfoRadioButton.CheckedChanged += new System.EventHandler(this.storeInfoRadioButton_CheckedChanged);
			// 
			// codeRadioButton
			// 
			resources.ApplyResources(this.codeRadioButton, "codeRadioButton");
			this.codeRadioButton.Name = "codeRadioButton";
			this.codeRadioButton.TabStop = true;
			this.codeRadioButton.UseVisualStyleBackColor = true;
			this.codeRadioButton.CheckedChanged += new System.EventHandler(this.codeRadioButton_CheckedChanged);
			// 
			// multiRadioButton
			// 
			resources.ApplyResources(this.multiRadioButton, "multiRadioButton");
			this.multiRadioButton.Name = "multiRadioButton";
			this.multiRadioButton.TabStop = true;
			this.multiRadioButton.UseVisualStyleBackColor = true;
			this.multiRadioButton.CheckedChanged += new System.EventHandler(this.multiRadioButton_CheckedChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tablePropertyPanel
			// 
			resources.ApplyResources(this.tablePropertyPanel, "tablePropertyPanel");
			this.tablePropertyPanel.Controls.Add(this.label2);
			this.tablePropertyPanel.Controls.Add(this.groupBox2);
			this.tablePropertyPanel.Name = "tablePropertyPanel";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.advButton);
			this.groupBox2.Controls.Add(this.printZeroCheckBox);
			this.groupBox2.Controls.Add(this.displayInPrinterCheckBox);
			this.groupBox2.Controls.Add(this.captionTextBox);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// advButton
			// 
			resources.ApplyResources(this.advButton, "advButton");
			this.advButton.Name = "advButton";
			this.advButton.UseVisualStyleBackColor = true;
			this.advButton.Click += new System.EventHandler(this.advButton_Click);
			// 
			// printZeroCheckBox
			// 
			resources.ApplyResources(this.printZeroCheckBox, "printZeroCheckBox");
			this.printZeroCheckBox.Name = "printZeroCheckBox";
			this.printZeroCheckBox.UseVisualStyleBackColor = true;
			this.printZeroCheckBox.CheckedChanged += new System.EventHandler(this.printZeroCheckBox_CheckedChanged);
			// 
			// displayInPrinterCheckBox
			// 
			resources.ApplyResources(this.displayInPrinterCheckBox, "displayInPrinterCheckBox");
			this.displayInPrinterCheckBox.Checked = true;
			this.displayInPrinterCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.displayInPrinterCheckBox.Name = "displayInPrinterCheckBox";
			this.displayInPrinterCheckBox.UseVisualStyleBackColor = true;
			this.displayInPrinterCheckBox.CheckedChanged += new System.EventHandler(this.displayInPrinterCheckBox_CheckedChanged);
			// 
			// captionTextBox
			// 
			resources.ApplyResources(this.captionTextBox, "captionTextBox");
			this.captionTextBox.Name = "captionTextBox";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// tableFieldsPanel
			// 
			resources.ApplyResources(this.tableFieldsPanel, "tableFieldsPanel");
			this.tableFieldsPanel.Controls.Add(this.groupBox3);
			this.tableFieldsPanel.Controls.Add(this.label6);
			this.tableFieldsPanel.Name = "tableFieldsPanel";
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.fieldsDataGridView);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// fieldsDataGridView
			// 
			resources.ApplyResources(this.fieldsDataGridView, "fieldsDataGridView");
			this.fieldsDataGridView.AllowUserToAddRows = false;
			this.fieldsDataGridView.BackgroundColor = System.Drawing.Color.White;
			this.fieldsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.fieldsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.select,
			this.fieldCaption,
			this.fieldType,
			this.fieldSize});
			this.fieldsDataGridView.ContextMenuStrip = this.contextMenuStrip1;
			this.fieldsDataGridView.Name = "fieldsDataGridView";
			this.fieldsDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.fieldsDataGridView.RowTemplate.Height = 24;
			this.fieldsDataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.fieldsDataGridView_CellClick);
			this.fieldsDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.fieldsDataGridView_CellEndEdit);
			this.fieldsDataGridView.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.fieldsDataGridView_CellMouseDoubleClick);
			this.fieldsDataGridView.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.fieldsDataGridView_CellMouseUp);
			this.fieldsDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.fieldsDataGridView_CellValueChanged);
			this.fieldsDataGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.fieldsDataGridView_EditingControlShowing);
			this.fieldsDataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fieldsDataGridView_KeyDown);
			// 
			// select
			// 
			resources.ApplyResources(this.select, "select");
			this.select.Name = "select";
			// 
			// fieldCaption
			// 
			resources.ApplyResources(this.fieldCaption, "fieldCaption");
			this.fieldCaption.Name = "fieldCaption";
			this.fieldCaption.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// fieldType
			// 
			this.fieldType.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
			resources.ApplyResources(this.fieldType, "fieldType");
			this.fieldType.Name = "fieldType";
			// 
			// fieldSize
			// 
			resources.ApplyResources(this.fieldSize, "fieldSize");
			this.fieldSize.Name = "fieldSize";
			this.fieldSize.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// contextMenuStrip1
			// 
			resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.keyDisplayFieldToolStripMenuItem,
			this.clearKeyToolStripMenuItem});
			this.contextMenuStrip1.Name = "storeRegionContextMenuStrip";
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
			// 
			// keyDisplayFieldToolStripMenuItem
			// 
			resources.ApplyResources(this.keyDisplayFieldToolStripMenuItem, "keyDisplayFieldToolStripMenuItem");
			this.keyDisplayFieldToolStripMenuItem.Name = "keyDisplayFieldToolStripMenuItem";
			this.keyDisplayFieldToolStripMenuItem.Click += new System.EventHandler(this.keyDisplayFieldToolStripMenuItem_Click);
			// 
			// clearKeyToolStripMenuItem
			// 
			resources.ApplyResources(this.clearKeyToolStripMenuItem, "clearKeyToolStripMenuItem");
			this.clearKeyToolStripMenuItem.Name = "clearKeyToolStripMenuItem";
			this.clearKeyToolStripMenuItem.Click += new System.EventHandler(this.clearKeyToolStripMenuItem_Click);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// dalvenexTablePanel
			// 
			resources.ApplyResources(this.dalvenexTablePanel, "dalvenexTablePanel");
			this.dalvenexTablePanel.Controls.Add(this.label7);
			this.dalvenexTablePanel.Controls.Add(this.groupBox4);
			this.dalvenexTablePanel.Name = "dalvenexTablePanel";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// groupBox4
			// 
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.Controls.Add(this.dalvenextableDatagridView);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.TabStop = false;
			// 
			// dalvenextableDatagridView
			// 
			resources.ApplyResources(this.dalvenextableDatagridView, "dalvenextableDatagridView");
			this.dalvenextableDatagridView.AllowUserToAddRows = false;
			this.dalvenextableDatagridView.AllowUserToDeleteRows = false;
			this.dalvenextableDatagridView.AllowUserToResizeColumns = false;
			this.dalvenextableDatagridView.AllowUserToResizeRows = false;
			this.dalvenextableDatagridView.BackgroundColor = System.Drawing.Color.White;
			this.dalvenextableDatagridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			this.dalvenextableDatagridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dalvenextableDatagridView.ColumnHeadersVisible = false;
			this.dalvenextableDatagridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.dataGridViewTextBoxColumn1});
			this.dalvenextableDatagridView.ContextMenuStrip = this.contextMenuStrip1;
			this.dalvenextableDatagridView.MultiSelect = false;
			this.dalvenextableDatagridView.Name = "dalvenextableDatagridView";
			this.dalvenextableDatagridView.RowHeadersVisible = false;
			this.dalvenextableDatagridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dalvenextableDatagridView.RowTemplate.Height = 36;
			this.dalvenextableDatagridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			// 
			// dataGridViewTextBoxColumn1
			// 
			resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			this.dataGridViewTextBoxColumn1.ReadOnly = true;
			this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// prevButton
			// 
			resources.ApplyResources(this.prevButton, "prevButton");
			this.prevButton.Name = "prevButton";
			this.prevButton.UseVisualStyleBackColor = true;
			this.prevButton.Click += new System.EventHandler(this.prevButton_Click);
			// 
			// nextButton
			// 
			resources.ApplyResources(this.nextButton, "nextButton");
			this.nextButton.Name = "nextButton";
			this.nextButton.UseVisualStyleBackColor = true;
			this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
			// 
			// finishButton
			// 
			resources.ApplyResources(this.finishButton, "finishButton");
			this.finishButton.Name = "finishButton";
			this.finishButton.UseVisualStyleBackColor = true;
			this.finishButton.Click += new System.EventHandler(this.finishButton_Click);
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// mainPanel
			// 
			resources.ApplyResources(this.mainPanel, "mainPanel");
			this.mainPanel.Controls.Add(this.panel1);
			this.mainPanel.Controls.Add(this.tabControl1);
			this.mainPanel.Name = "mainPanel";
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// tabControl1
			// 
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Controls.Add(this.tabPage4);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			// 
			// tabPage1
			// 
			resources.ApplyResources(this.tabPage1, "tabPage1");
			this.tabPage1.Controls.Add(this.tableTypePanel);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// tabPage2
			// 
			resources.ApplyResources(this.tabPage2, "tabPage2");
			this.tabPage2.Controls.Add(this.tablePropertyPanel);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// tabPage3
			// 
			resources.ApplyResources(this.tabPage3, "tabPage3");
			this.tabPage3.Controls.Add(this.tableFieldsPanel);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// tabPage4
			// 
			resources.ApplyResources(this.tabPage4, "tabPage4");
			this.tabPage4.Controls.Add(this.dalvenexTablePanel);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.UseVisualStyleBackColor = true;
			// 
			// storeRegionContextMenuStrip
			// 
			resources.ApplyResources(this.storeRegionContextMenuStrip, "storeRegionContextMenuStrip");
			this.storeRegionContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.setRegionToolStripMenuItem,
			this.cancelRegionToolStripMenuItem});
			this.storeRegionContextMenuStrip.Name = "storeRegionContextMenuStrip";
			this.storeRegionContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.storeRegionContextMenuStrip_Opening);
			this.storeRegionContextMenuStrip.Click += new System.EventHandler(this.storeRegionContextMenuStrip_Click);
			// 
			// setRegionToolStripMenuItem
			// 
			resources.ApplyResources(this.setRegionToolStripMenuItem, "setRegionToolStripMenuItem");
			this.setRegionToolStripMenuItem.Name = "setRegionToolStripMenuItem";
			this.setRegionToolStripMenuItem.Click += new System.EventHandler(this.setRegionToolStripMenuItem_Click);
			// 
			// cancelRegionToolStripMenuItem
			// 
			resources.ApplyResources(this.cancelRegionToolStripMenuItem, "cancelRegionToolStripMenuItem");
			this.cancelRegionToolStripMenuItem.Name = "cancelRegionToolStripMenuItem";
			this.cancelRegionToolStripMenuItem.Click += new System.EventHandler(this.cancelRegionToolStripMenuItem_Click);
			// 
			// voiceRadioButton
			// 
			resources.ApplyResources(this.voiceRadioButton, "voiceRadioButton");
			this.voiceRadioButton.Name = "voiceRadioButton";
			this.voiceRadioButton.TabStop = true;
			this.voiceRadioButton.UseVisualStyleBackColor = true;
			this.voiceRadioButton.CheckedChanged += new System.EventHandler(this.voiceRadioButton_CheckedChanged);
			// 
			// AddTableForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.nextButton);
			this.Controls.Add(this.prevButton);
			this.Controls.Add(this.finishButton);
			this.Controls.Add(this.mainPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "AddTableForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AddTableForm_FormClosing);
			this.Load += new System.EventHandler(this.AddTableForm_Load);
			this.tableTypePanel.ResumeLayout(false);
			this.tableTypePanel.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tablePropertyPanel.ResumeLayout(false);
			this.tablePropertyPanel.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.tableFieldsPanel.ResumeLayout(false);
			this.tableFieldsPanel.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fieldsDataGridView)).EndInit();
			this.contextMenuStrip1.ResumeLayout(false);
			this.dalvenexTablePanel.ResumeLayout(false);
			this.dalvenexTablePanel.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dalvenextableDatagridView)).EndInit();
			this.mainPanel.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			this.storeRegionContextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
