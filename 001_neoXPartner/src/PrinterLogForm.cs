/*
 * Edits a list of printer log definitions and the links between layout items and log fields, one
 * link table per child layout, as a dialog. Three copies of the data coexist: the committed Logs,
 * LytLogId and LinkedItems that the caller sets before showing the form, a working copy that
 * RecoverData rebuilds from them, and a snapshot taken on Load. The field grid runs in virtual
 * mode over the fieldGrid table, whose Flag column holds 1-based row numbers that the link tables
 * point at. Saving goes from FinishEdit into MakeLog or UpdateData, which validate, read the rows
 * back with GetData and renumber the links. Closing may prompt, and then links unlinked discount
 * items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Implementing IUIAppColorSet lets ResetUI restyle the grids, buttons, menu and group box from
    /// the shared UI setting. The constructor applies the current setting once, and no data is read
    /// until the Load event.
    /// </summary>
    public class PrinterLogForm : CommonDialog, IUIAppColorSet
    {
        /// <summary> 内部のラベルコントロール </summary>
        private System.Windows.Forms.Label label1;
        /// <summary> 履歴フィールド情報（データグリッドビュー） </summary>
        private System.Windows.Forms.DataGridView fieldsDataGridView;
        /// <summary> 履歴フィールド情報（データグリッドテーブル） </summary>
        private System.Data.DataTable fieldGrid = new System.Data.DataTable();
        /// <summary> 履歴 </summary>
        public PrinterLogManager Logs
        {
            // Committed log list. Load snapshots it into oldLogs and RecoverData fills the working
            // edittingLogs from it. UpdateData replaces it with edittingLogs.Copy(), and deleting
            // a log removes the entry here at once, without a save.
            get { return logs; }
            // Must be assigned before the form loads, because PrinterLogForm_Load copies from it.
            set { logs = value; }
        }
        /// <summary> 現在定義データ </summary>
        public PrinterLog Clog
        {
            // The definition shown in the editor. It is reassigned when another list row is
            // selected, by NewLog, and when PrinterLogShowForm returns a changed log, so a
            // reference held by a caller can stop being the one being edited.
            get { return clog; }
            set { clog = value; }
        }
        /// <summary> プレビューデータグリッド　フイールド項目　リスト </summary>
        private List<string> previewFields = new List<string>();
        /// <summary>
        /// Backs the preview grid. SetFieldPreview gives it one column per checked field and three
        /// empty rows, and GetAPrevRow fills only row 0 with sample values.
        /// </summary>
        private System.Data.DataTable prevFTable = new System.Data.DataTable();

        /// <summary>以前に表示した履歴</summary>
        private PrinterLogManager oldLogs = new PrinterLogManager();
        /// <summary>以前に表示した履歴定義ＩＤ</summary>
        private List<uint> oldLogIds = new List<uint>();
        /// <summary>以前に表示した項目リンク情報</summary>
        private List<Dictionary<string, byte>> oldLinkedItems = new List<Dictionary<string, byte>>();
        /// <summary>画面で使われたレイアウト </summary>
        private List<ChildLayout> allLayout = new List<ChildLayout>();
        /// <summary>画面で使われた履歴定義ＩＤ</summary>
        private List<uint> lytLogId = new List<uint>();
        /// <summary>画面で使われた履歴定義ＩＤ</summary>
        public List<uint> LytLogId
        {
            // Committed log id for each child layout. Index i pairs with allLayout[i] and
            // LinkedItems[i], and 0 means the child layout has no log, which is how deletion and
            // LinkDiscLayoutSpecialItemToLog treat it.
            get { return lytLogId; }
            // UpdateData refills this list in place with Clear and AddRange, so a list object the
            // caller passes in here sees the saved ids.
            set { lytLogId = value; }
        }
        /// <summary>画面で使われた項目リンク情報</summary>
        private List<Dictionary<string, byte>> linkedItems = new List<Dictionary<string, byte>>();
        /// <summary>画面で使われた項目リンク情報</summary>
        public List<Dictionary<string, byte>> LinkedItems
        {
            // Committed link tables, one per child layout. Each key is a layout item id and each
            // value is a 1-based field number, where 0 means unlinked.
            get { return linkedItems; }
            // UpdateData clears this list and refills it with newly built dictionaries, so
            // dictionaries the caller keeps from before are not updated.
            set { linkedItems = value; }
        }

        /// <summary>
        /// Backing field for Logs. It is reassigned on save but shortened in place on delete.
        /// </summary>
        private PrinterLogManager logs = new PrinterLogManager();
        /// <summary>定義データ </summary>
        private List<uint> edittingLytLogId = new List<uint>();
        /// <summary>定義データ</summary>
        private List<Dictionary<string, byte>> edittingLinkedItems = new List<Dictionary<string, byte>>();

        /// <summary>
        /// Working log list behind the list grid. New logs are inserted at index 0 here by GetData,
        /// and changes stay here until UpdateData commits them.
        /// </summary>
        private PrinterLogManager edittingLogs = new PrinterLogManager();
        /// <summary>
        /// GetData rebuilds this definition's type and fields from the grid on every save, and then
        /// stores a copy of it in edittingLogs.
        /// </summary>
        private PrinterLog clog = new PrinterLog();

        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button optioneButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DataGridView prevFieldsDataGridView;
        private System.Windows.Forms.Label label3;
        // 編集用のコンボボックス
        private PartnerComboBox fieldsTypeComboBox;
        /// <summary>
        /// Placed over the field grid's header by InitLog. Clicking it checks or clears the named
        /// rows, and CheckFieldsAllSel keeps it in step with the rows.
        /// </summary>
        private System.Windows.Forms.CheckBox selectAllCheckBox;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        /// <summary>
        /// Grid column 2 (DataType). Its item 0 is stored as 0 in fieldGrid and item 1 as 1, and
        /// CellValueNeeded indexes Items with the stored number.
        /// </summary>
        private System.Windows.Forms.DataGridViewComboBoxColumn Column3;
        /// <summary>
        /// Grid column 3 (Type). It is never edited in place: CellBeginEdit cancels the edit and
        /// lays fieldsTypeComboBox over the cell.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;

        /// <summary>
        /// okButton caption for add mode. FinishEdit calls MakeLog when the button shows this text,
        /// and selecting the new-entry row sets it.
        /// </summary>
        private string b1 = "追加保存";
        /// <summary>
        /// okButton caption for overwrite mode, set when an existing log row is selected.
        /// FinishEdit then calls UpdateData.
        /// </summary>
        private string b2 = "上書き保存";
        private System.Windows.Forms.Button setLogButton;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox captionTextBox;
        private System.Windows.Forms.GroupBox groupBox5;
        /// <summary>
        /// Row 0 is the new-entry row, and row i + 1 shows entry i of the working list.
        /// </summary>
        private LabelView logListDataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn Labels;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem deleteLabelToolStripMenuItem;
        private PartnerComboBox logTypeComboBox;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// Enabled only for an unsaved new log whose type matches the designer's current layout and
        /// whose current child layout has no log yet.
        /// </summary>
        private System.Windows.Forms.Button fromLayoutButton;

        /// <summary>
        /// Index into allLayout and the working id and link lists. GetAPrevRow looks there first
        /// for preview values. It starts at 0, and the form's own code only reads it.
        /// </summary>
        public int currentChildLayoutIndex = 0;
        /// <summary> ドラッグ元の行インデックス </summary>
        private int indexOfItemUnderMouseToDrag = -1;
        /// <summary> ドロップ先の行インデックス </summary>
        private int indexOfItemUnderMouseToDrop = -1;
        /// <summary>
        /// Row that currently carries the drop marker, or -1 for none. RowPostPaint draws a 2-pixel
        /// red line across the top of that row.
        /// </summary>
        private int indexOfItemUnderMouseOver = -1;
        /// <summary> ドラッグ開始判定のボックス </summary>
        private Rectangle dragBoxFromMouseDown = Rectangle.Empty;
        // フォーム読み取り専用
        private bool isReadOnly = false;
        // セル表示データ自動制御フラグ項目
        private bool autoSelCellValue = false;
        // 自動制御フラグ項目
        private bool autoSelLog = false;
        /// <summary> 編集終了処理中フラグ項目 </summary>
        private bool endedit = false;
        /// <summary> 既に表示データを作成したレイアウトＩＤ </summary>
        private List<uint> makedLayoutId = new List<uint>();

        /// <summary>
        /// Container for components created with it, such as the context menu. Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public PrinterLogForm()
        {
            // Controls must exist before ResetUI styles them, so InitializeComponent comes first.
            InitializeComponent();
            // AppColor
            ResetUI(UIAPPSettingManager.Setting);
        }
        #region IUIAppColorSet メンバ

        /// <summary>
        /// Styles the form colors, all three grids, the context menu, the four buttons, the group
        /// box and the fonts from one setting, and can be called again to restyle.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetDataGridView(this.logListDataGridView);
            setting.SetDataGridView(this.fieldsDataGridView);
            setting.SetDataGridView(this.prevFieldsDataGridView);
            setting.SetContexStripMenu(this.contextMenuStrip1);
            setting.SetButtonAppearance(this.okButton);
            setting.SetButtonAppearance(this.setLogButton);
            setting.SetButtonAppearance(this.optioneButton);
            setting.SetButtonAppearance(this.fromLayoutButton);
            setting.SetControls(this.groupBox5);
            setting.SetFont(this);

        }

        #endregion

        /// <summary>
        /// The container-held components are released only on an explicit dispose, then the base
        /// class finishes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 編集データを確定する
        /// </summary>
        /// <returns></returns>
        public bool UpdateData()
        {
            // Nothing is committed unless UpdateLog passes its caption and field checks. On false
            // the committed lists are untouched.
            if (!UpdateLog()) return false;
            // The committed list becomes the result of Copy on the working list, so it is a
            // separate list object from edittingLogs.
            logs = edittingLogs.Copy();
            // Clears and refills in place rather than assigning a new list, so whoever passed the
            // list through LytLogId sees the new ids.
            LytLogId.Clear();
            LytLogId.AddRange(edittingLytLogId);
            linkedItems.Clear();
            // Copies each working dictionary entry by entry, so the committed and working link
            // tables never share a dictionary and later edits leave the committed ones alone.
            for (int i = 0; i < edittingLinkedItems.Count; i++)
            {
                Dictionary<string, byte> orgT = edittingLinkedItems[i];
                Dictionary<string, byte> afterT = new Dictionary<string, byte>();

                foreach (KeyValuePair<string, byte> v in orgT)
                {
                    afterT[v.Key] = v.Value;
                }
                linkedItems.Add(afterT);
            }
            return true;
        }
        /// <summary>
        /// 履歴変更
        /// </summary>
        /// <returns></returns>
        private bool UpdateLog()
        {
            // Each check shows its own message box, and either one failing stops the save before
            // any data is changed.
            if (!CheckCaption()) return false;
            if (!CheckData()) return false;
            // GetData writes the grid into clog and the working list, remaps links to current row
            // positions, and resets every Flag to its row number.
            bool ret = GetData();
            // Renumbers clog's links from row positions to positions among checked rows, which
            // matches the 1-based index into clog.log.fields. For example, with rows 1 and 3
            // checked and row 2 not, a link 3 becomes 2. checkList renumbers each item at most
            // once.
            for (int i = 0; i < edittingLytLogId.Count; i++)
            {
                if (edittingLytLogId[i] == clog.log.id)
                {
                    Dictionary<string, byte> orgTable = edittingLinkedItems[i];

                    List<string> nameList = new List<string>();
                    foreach (KeyValuePair<string, byte> orgItem in orgTable)
                    {
                        nameList.Add(orgItem.Key);
                    }

                    List<string> checkList = new List<string>();
                    byte k = (byte)1;
                    foreach (System.Data.DataRow rowData in fieldGrid.Rows)
                    {
                        if (rowData[0] != null)
                        {
                            // Sel is a string column, so a stored true reads back as "True". Hence
                            // the case-insensitive text comparison here and elsewhere.
                            if (rowData[0].ToString().ToUpper() == "TRUE")
                            {
                                if (rowData[4] != null)
                                {
                                    int v;
                                    if (int.TryParse(rowData[4].ToString(), out v))
                                    {
                                        foreach (string aitem in nameList)
                                        {
                                            if (!checkList.Contains(aitem))
                                            {
                                                if (orgTable[aitem] == v)
                                                {
                                                    orgTable[aitem] = k;
                                                    checkList.Add(aitem);
                                                }
                                            }
                                        }
                                    }
                                }
                                // k advances only on checked rows, so it counts checked rows and
                                // not table rows.
                                k++;
                            }
                        }
                    }
                }
            }

            // Updates the caption of clog's list row. The row is i + 1 because row 0 is the
            // new-entry row, and the search runs over the committed logs.
            for (int i = 0; i < logs.logs.Count; i++)
            {
                if (logs.logs[i].log.id == clog.log.id)
                {
                    logListDataGridView.Rows[i + 1].Cells[0].Value = clog.log.caption;
                    break;
                }
            }
            return ret;
        }


        /// <summary>
        /// Discards working edits by rebuilding the working log list, ids and link tables from the
        /// committed data. clog and the grids are left as they are, and callers reload them if
        /// needed.
        /// </summary>
        public void RecoverData()
        {
            edittingLogs = logs.Copy();
            edittingLytLogId.Clear();
            edittingLytLogId.AddRange(LytLogId);
            edittingLinkedItems.Clear();
            // Link dictionaries are copied entry by entry so that working edits can't reach the
            // committed tables.
            for (int i = 0; i < linkedItems.Count; i++)
            {
                Dictionary<string, byte> orgT = linkedItems[i];
                Dictionary<string, byte> afterT = new Dictionary<string, byte>();

                foreach (KeyValuePair<string, byte> v in orgT)
                {
                    afterT[v.Key] = v.Value;
                }
                edittingLinkedItems.Add(afterT);
            }

        }

        /// <summary>
        /// 履歴定義読み取り
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrinterLogForm_Load(object sender, EventArgs e)
        {
            // Edit rights are read once here and decide isReadOnly for the whole session.
            PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
            // 操作区分
            this.isReadOnly = !partnerData.passwordManager.IsEnableEditAll();

            // 今デザインの全てのレイアウトを取る
            List<Layout> lyts = partnerData.layoutManager.layouts;
            // Flattens every layout's child layouts in order. allLayout[i] is paired with
            // lytLogId[i] and linkedItems[i] throughout the form, so this order must match the
            // order of the lists the caller passes in.
            lyts.ForEach((Layout ll) =>
            {
                allLayout.AddRange(ll.childLayouts);
            });

            this.okButton.Enabled = false;
            // Snapshot of the incoming data. FormClosing compares oldLogIds and oldLinkedItems
            // with the committed data.
            oldLogs = logs.Copy();
            oldLogIds.AddRange(lytLogId.ToArray());

            // Deep-copies each link table so the snapshot keeps the values from when the form
            // opened.
            foreach (Dictionary<string, byte> orgT in linkedItems)
            {
                Dictionary<string, byte> afterT = new Dictionary<string, byte>();

                foreach (KeyValuePair<string, byte> v in orgT)
                {
                    afterT[v.Key] = v.Value;
                }
                oldLinkedItems.Add(afterT);
            }

            // Order matters: RecoverData builds the working copy that InitLogList reads,
            // InitLogList picks the first log when any exist, and InitLog then fills the editor
            // from clog.
            RecoverData();
            InitLogList();
            InitLog();
            // Clears any change mark raised while the editor was being filled, so the loaded state
            // counts as unmodified.
            modifyData = false;
            // Read-only users can still browse logs and open dialogs, but cannot edit the caption,
            // type, fields or selection, or save.
            if (isReadOnly)
            {
                captionTextBox.Enabled = false;
                logTypeComboBox.Enabled = false;
                okButton.Enabled = false;
                fromLayoutButton.Enabled = false;
                selectAllCheckBox.Enabled = false;
                fieldsDataGridView.ReadOnly = true;
            }
        }

        /// <summary>
        /// 履歴画面内値の初期化
        /// </summary>
        private void InitLog()
        {
            // autoSelLog makes captionTextBox_TextChanged return early, so loading the caption is
            // not treated as an edit.
            autoSelLog = true;
            captionTextBox.Text = clog.log.caption;
            // The type choices depend on clog's layout type, so they are rebuilt before the grid
            // shows any Type values.
            InitLogFieldType();

            autoSelCellValue = true;

            // Rebuilds the table with five string columns: Sel, Name, DataType (0 or 1), Type and
            // Flag. Only the first four are shown in the grid.
            fieldGrid.Rows.Clear();
            fieldGrid.Columns.Clear();

            DataColumn newC = new DataColumn("Sel");
            fieldGrid.Columns.Add(newC);
            newC = new DataColumn("Name");
            fieldGrid.Columns.Add(newC);
            newC = new DataColumn("DataType");
            fieldGrid.Columns.Add(newC);
            newC = new DataColumn("Type");
            fieldGrid.Columns.Add(newC);
            newC = new DataColumn("Flag");
            fieldGrid.Columns.Add(newC);

            // Always 56 rows, whatever the log holds. The virtual grid gets the same RowCount,
            // because it asks fieldGrid for each cell by row index.
            for (int i = 0; i < 56; i++)
            {
                DataRow row = fieldGrid.NewRow();
                fieldGrid.Rows.Add(row);
            }
            this.fieldsDataGridView.RowCount = 56;
            // Saved fields fill the first rows in order and are all checked. Later rows stay
            // DBNull until the user fills them.
            for (int i = 0; i < clog.log.fields.Count; i++)
            {
                neoXLogField field = clog.log.fields[i];
                DataRow row = fieldGrid.Rows[i];

                row[0] = true;
                row[1] = field.caption;
                row[2] = field.isUsePrintData ? 1 : 0;
                row[3] = field.logType;
            }
            // Every row gets its 1-based position as its Flag text. Link values are compared with
            // the Flag, and drag and drop moves the Flag together with its row.
            for (int k = 0; k < fieldGrid.Rows.Count; k++)
            {
                fieldGrid.Rows[k][4] = (k + 1).ToString();
            }


            SetFieldCountLabel();
            SetFieldPreview();

            autoSelCellValue = false;

            // The type combo box is hosted inside the grid and stays hidden until CellBeginEdit on
            // column 3 places it over a cell.
            fieldsDataGridView.Controls.Add(fieldsTypeComboBox);
            fieldsTypeComboBox.Visible = false;

            // Create a Header CheckBox for the DataGridView
            fieldsDataGridView.Controls.Add(this.selectAllCheckBox);
            // Fixed offset into the header area. fieldsDataGridView_Scroll shifts Left as the grid
            // scrolls horizontally.
            selectAllCheckBox.Top = 4;
            selectAllCheckBox.Left = 35;
            CheckFieldsAllSel();

            fieldsDataGridView.Refresh();
            // Types below 12 are used directly as combo indices, and the listed larger types map
            // to indices 12–16, which GetData maps back. A type that matches none of them leaves
            // the current selection as it is.
            if ((int)clog.log.type < 12)
            {
                logTypeComboBox.SelectedIndex = (int)clog.log.type;
            }
            else
            {
                if (clog.log.type == LayoutType.CopyLayout)
                {
                    logTypeComboBox.SelectedIndex = 12;
                }
                if (clog.log.type == LayoutType.Beef)
                {
                    logTypeComboBox.SelectedIndex = 13;
                }
                if (clog.log.type == LayoutType.TableLayout)
                {
                    logTypeComboBox.SelectedIndex = 14;
                }
                if (clog.log.type == LayoutType.POPingNetzXLayout)
                {
                    logTypeComboBox.SelectedIndex = 15;
                }
                if ((int)clog.log.type == 81)
                {
                    logTypeComboBox.SelectedIndex = 16;
                }
            }

            autoSelLog = false;
        }

        /// <summary>
        /// 履歴項目タイプ初期化
        /// </summary>
        private void InitLogFieldType()
        {
            // Items 0–3 are the general types, and their index equals the stored Type value. Only
            // discount logs get eight more items, which are stored as 101–108: combo index i maps
            // to i - 3 + 100, so index 4 is 101 and index 11 is 108.
            this.fieldsTypeComboBox.Items.Clear();
            this.fieldsTypeComboBox.Items.Add(PartnerRes.MaintLogFieldTypeNormal);
            this.fieldsTypeComboBox.Items.Add(PartnerRes.MaintLogFieldTypePage);
            this.fieldsTypeComboBox.Items.Add(PartnerRes.MaintLogFieldTypeStoreNO);
            this.fieldsTypeComboBox.Items.Add(PartnerRes.MaintLogFieldTypeMNO);

            if (clog.log.type == LayoutType.Discount)
            {
                this.fieldsTypeComboBox.Items.Add(PartnerRes.MaintLogFieldTypeDiscEmpoyeeNo);
                this.fieldsTypeComboBox.Items.Add(PartnerRes.MaintLogFieldTypeDiscEmpoyerNo);
                this.fieldsTypeComboBox.Items.Add(PartnerRes.MaintLogFieldTypeDiscOldBarcode);
                this.fieldsTypeComboBox.Items.Add(PartnerRes.MaintLogFieldTypeDiscNewBarcode);
                this.fieldsTypeComboBox.Items.Add(PartnerRes.MaintLogFieldTypeDiscOldPrice);
                this.fieldsTypeComboBox.Items.Add(PartnerRes.MaintLogFieldTypeDiscNewPrice);
                this.fieldsTypeComboBox.Items.Add(PartnerRes.MaintLogFieldTypeDiscPercent);
                this.fieldsTypeComboBox.Items.Add(PartnerRes.MaintLogFieldTypeDiscPercentMethod);
            }
        }

        /// <summary>
        /// 履歴リスト初期化
        /// </summary>
        private void InitLogList()
        {
            // Saves and restores autoSelLog so that setting RowCount and clearing the selection
            // don't run the row-selection handler, even when the caller had already set the flag.
            bool old = autoSelLog;
            autoSelLog = true;
            // One row per committed log plus the new-entry row. Captions are then written from the
            // working list, so it must not have more entries than the committed one.
            logListDataGridView.RowCount = logs.logs.Count + 1;
            logListDataGridView.ClearSelection();
            logListDataGridView.Rows[0].Cells[0].Value = "新規追加";
            logListDataGridView.Rows[0].DividerHeight = 1;
            autoSelLog = old;
            // autoSelLog has already been restored here. When it was false, selecting row 1 runs
            // logListDataGridView_RowStateChanged, which loads that log and switches to the
            // overwrite caption.
            if (edittingLogs.logs.Count > 0)
            {
                for (int i = 0; i < edittingLogs.logs.Count; i++)
                {
                    logListDataGridView.Rows[i + 1].Cells[0].Value = edittingLogs.logs[i].log.caption;
                }
                okButton.Enabled = false;
                logListDataGridView.Rows[1].Selected = true;
                // clog is set to the working entry itself rather than a copy, which the selection
                // handler just loaded.
                clog = edittingLogs.logs[0];
            }
            else
            {
                // With no logs only the new-entry row is selected, which leads the selection
                // handler into NewLog when the handler is not suppressed.
                logListDataGridView.Rows[0].Selected = true;
            }
        }
        /// <summary>
        /// 履歴フィールドのタイトルのチェックボックスの状態をセットする
        /// </summary>
        private void CheckFieldsAllSel()
        {
            // autoSel guards against re-entry. Setting the check box below raises CheckedChanged,
            // whose handler returns while autoSel is true, so the rows are not checked or cleared
            // again.
            if (autoSel) return;
            autoSel = true;
            // Becomes true only if at least one row has a name and every named row is checked, and
            // unnamed rows are ignored. For example, names in rows 1–2 with only row 1 checked
            // give false, and no named rows at all also give false.
            bool allSel = false;
            foreach (System.Data.DataRow rowData in fieldGrid.Rows)
            {
                if (rowData[1] != null && rowData[1] != DBNull.Value && rowData[1].ToString() != "")
                {
                    allSel = true;
                    if (rowData[0] != null && rowData[0] != DBNull.Value && rowData[0].ToString().ToUpper() == "TRUE")
                    {
                        ;
                    }
                    else
                    {
                        allSel = false;
                        break;
                    }
                }
            }
            this.selectAllCheckBox.Checked = allSel;
            autoSel = false;
        }

        /// <summary>
        /// 保存ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okButton_Click(object sender, EventArgs e)
        {
            // The save result is ignored here. A failed validation has already shown its message
            // and left the editor as it was.
            FinishEdit();
        }

        private bool FinishEdit()
        {
            // The mode is read from the okButton caption: b1 means the editor holds a new log, b2
            // an existing one. Any other caption saves nothing and still returns true.
            if (this.okButton.Text == b1)
            {
                // Returns MakeLog's result directly, so modifyData is not cleared on this path.
                return MakeLog();
            }
            else if (this.okButton.Text == b2)
            {
                if (UpdateData())
                {
                    // After a successful overwrite the button is disabled until the next edit
                    // enables it again.
                    okButton.Enabled = false;
                }
                else
                {
                    return false;
                }
            }
            modifyData = false;

            return true;
        }
        /// <summary>
        /// 各行データ読み取り
        /// </summary>
        protected bool GetData()
        {
            // Used by the save paths, which also store clog in the working list.
            return GetData(false);
        }
        /// <summary>
        /// 各行データ読み取り
        /// </summary>
        protected bool GetData(bool editLog)
        {
            // Maps the type combo back to a LayoutType. Indices 0–11 are cast directly and 12–16
            // become named types, the reverse of the mapping in InitLog.
            this.clog.log.type = (LayoutType)this.logTypeComboBox.SelectedIndex;
            if (logTypeComboBox.SelectedIndex == 12)
            {
                this.clog.log.type = LayoutType.CopyLayout;
            }
            if (logTypeComboBox.SelectedIndex == 13)
            {
                this.clog.log.type = LayoutType.Beef;
            }
            if (logTypeComboBox.SelectedIndex == 14)
            {
                this.clog.log.type = LayoutType.TableLayout;
            }
            if (logTypeComboBox.SelectedIndex == 15)
            {
                this.clog.log.type = LayoutType.POPingNetzXLayout;
            }
            if (logTypeComboBox.SelectedIndex == 16)
            {
                this.clog.log.type = LayoutType.FA4Layout;
            }
            // Fields are rebuilt from checked rows only, in grid order, so field j comes from the
            // (j+1)-th checked row.
            this.clog.log.fields.Clear();
            foreach (System.Data.DataRow rowData in fieldGrid.Rows)
            {
                // A checked row whose Type is empty or not a number makes int.Parse throw, and the
                // catch leaves that row out of the fields.
                try
                {
                    if (rowData[0] != null && !(rowData[0] == DBNull.Value))
                    {
                        if (bool.Parse(rowData[0].ToString()))
                        {
                            neoXLogField data = new neoXLogField();
                            data.caption = rowData[1].ToString();
                            data.isUsePrintData = rowData[2].ToString() == "1";
                            data.logType = int.Parse(rowData[3].ToString());
                            this.clog.log.fields.Add(data);
                        }
                    }
                }
                catch
                {
                    ;
                }
            }
            // editLog true (from SetLayoutToLog) skips storing clog, but the link and Flag updates
            // below still run.
            if (!editLog)
            {
                if (okButton.Text == b1)
                {
                    // A new log goes to the front of the working list, so every existing entry
                    // shifts down one position, as does its list row after InitLogList.
                    edittingLogs.logs.Insert(0, clog.Copy());
                }
                else
                {
                    for (int i = 0; i < edittingLogs.logs.Count; i++)
                    {
                        if (edittingLogs.logs[i].log.id == clog.log.id)
                        {
                            edittingLogs.logs[i] = clog.Copy();
                            break;
                        }
                    }
                }
            }

            // Commits pending row changes in fieldGrid before the loops below read and rewrite the
            // rows.
            fieldGrid.AcceptChanges();
            DataTable table = fieldGrid.Copy();

            // Unchecked rows: every link in clog's child layouts that equals the row's Flag is set
            // to 0, so unchecking a field unlinks its layout items. Rows whose Flag isn't a byte
            // are skipped.
            for (int i = fieldGrid.Rows.Count - 1; i >= 0; i--)
            {
                System.Data.DataRow row = fieldGrid.Rows[i];
                if (row[0] != null && row[0] != DBNull.Value && row[0].ToString().ToUpper() == "TRUE")
                {
                }
                else
                {
                    string tmp = row[4].ToString();
                    byte num;
                    if (!byte.TryParse(tmp, out num))
                    {
                        continue;
                    }

                    for (int g = 0; g < edittingLinkedItems.Count; g++)
                    {

                        if (edittingLytLogId[g] == clog.log.id)
                        {
                            Dictionary<string, byte> orgTable = edittingLinkedItems[g];

                            List<string> nameList = new List<string>();
                            foreach (KeyValuePair<string, byte> orgItem in orgTable)
                            {
                                nameList.Add(orgItem.Key);
                            }

                            foreach (string aitem in nameList)
                            {
                                if (orgTable[aitem] == num)
                                {
                                    orgTable[aitem] = 0;
                                }
                            }
                        }
                    }
                }
            }
            // Checked rows whose Type is nonzero and is not one of the values in
            // neoXConst.discount_item_logType also lose their links. For example, Type 2 on Flag 5
            // zeroes every link equal to 5, while Type 0 rows keep theirs.
            for (int i = fieldGrid.Rows.Count - 1; i >= 0; i--)
            {
                System.Data.DataRow row = fieldGrid.Rows[i];
                if (row[0] != null && row[0] != DBNull.Value && row[0].ToString().ToUpper() == "TRUE")
                {
                     string tmp = row[4].ToString();
                     byte num;
                     if (!byte.TryParse(tmp, out num))
                     {
                         continue;
                     }
                    uint num2;
                    if (!uint.TryParse(row[3].ToString(), out num2))
                    {
                        continue;
                    }

                    for (int g = 0; g < edittingLinkedItems.Count; g++)
                    {

                        if (edittingLytLogId[g] == clog.log.id)
                        {
                            Dictionary<string, byte> orgTable = edittingLinkedItems[g];

                            List<string> nameList = new List<string>();
                            foreach (KeyValuePair<string, byte> orgItem in orgTable)
                            {
                                nameList.Add(orgItem.Key);
                            }

                            foreach (string aitem in nameList)
                            {
                                if (orgTable[aitem] == num && num2 > 0 && !neoXConst.discount_item_logType.ContainsValue((int)num2))
                                {
                                    orgTable[aitem] = 0;
                                }
                            }
                        }
                    }
                }
                else
                {
                }
            }

            // While endedit is true, CellValueNeeded supplies no values.
            this.endedit = true;
            // Remaps links from Flag values to current row positions, because a dragged row keeps
            // its Flag. For example, with rows ordered by Flags 3, 1, 2, links A=3, B=1 and C=2
            // become 1, 2 and 3. checkList stops A, now 1, from being matched again by the row
            // with Flag 1.
            for (int i = 0; i < edittingLytLogId.Count; i++)
            {
                if (edittingLytLogId[i] == clog.log.id)
                {
                    Dictionary<string, byte> orgTable = edittingLinkedItems[i];

                    List<string> nameList = new List<string>();
                    foreach (KeyValuePair<string, byte> orgItem in orgTable)
                    {
                        nameList.Add(orgItem.Key);
                    }

                    List<string> checkList = new List<string>();
                    for (int m = 0; m < fieldGrid.Rows.Count; m++)
                    {
                        System.Data.DataRow rowData = fieldGrid.Rows[m];
                        if (rowData[4] != null)
                        {
                            int v;
                            if (int.TryParse(rowData[4].ToString(), out v))
                            {
                                foreach (string aitem in nameList)
                                {
                                    if (!checkList.Contains(aitem))
                                    {
                                        if (orgTable[aitem] == v)
                                        {
                                            orgTable[aitem] = (byte)(m + 1);
                                            checkList.Add(aitem);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Flags are reset to row positions, so later remaps start from matching Flags and
            // positions.
            for (int i = 0; i < fieldGrid.Rows.Count; i++)
            {
                System.Data.DataRow row = fieldGrid.Rows[i];
                row[4] = (i + 1).ToString();
            }
            this.endedit = false;
            // Always true. Validation is done by CheckCaption and CheckData before this runs.
            return true;
        }
        /// <summary>
        /// 履歴フィールドの入力チェック
        /// </summary>
        /// <returns></returns>
        private bool CheckData()
        {
            // Counts checked rows through the grid, which pulls its values from fieldGrid, and
            // rejects more than 28 with a message.
            int num = 0;
            foreach (DataGridViewRow row in fieldsDataGridView.Rows)
            {
                if (row.Cells[0].Value != null && !(row.Cells[0].Value == DBNull.Value))
                {
                    bool flag;
                    if (bool.TryParse(row.Cells[0].Value.ToString(), out flag))
                    {
                        if (flag)
                        {
                            num++;
                        }
                    }
                }
            }
            if (num > 28)
            {
                string message = string.Format(MessageRes.MaintLogFieldCountMax, 28);
                MessageBox.Show(message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            else
            {

                // Each checked row needs a name whose length by DataCenter.GetET().GetLength is at
                // most 32. The first failing row gets the current cell and goes into edit mode.
                foreach (DataGridViewRow row in fieldsDataGridView.Rows)
                {
                    if (row.Cells[0].Value != null && !(row.Cells[0].Value == DBNull.Value))
                    {
                        bool flag;
                        if (bool.TryParse(row.Cells[0].Value.ToString(), out flag))
                        {
                            if (flag)
                            {
                                if (row.Cells[1].Value == null || row.Cells[1].Value == DBNull.Value || row.Cells[1].Value.ToString() == "")
                                {
                                    MessageBox.Show(MessageRes.MaintLogFieldNameEmpty, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    fieldsDataGridView.CurrentCell = row.Cells[1];
                                    fieldsDataGridView.BeginEdit(true);
                                    return false;
                                }
                                string name = row.Cells[1].Value.ToString();
                                if (DataCenter.GetET().GetLength(name) > 32)
                                {
                                    string message = string.Format(MessageRes.MaintLogFieldNameLength, 32);
                                    MessageBox.Show(message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    fieldsDataGridView.CurrentCell = row.Cells[1];
                                    fieldsDataGridView.BeginEdit(true);
                                    return false;
                                }
                                if (row.Cells[3].Value == null || row.Cells[3].Value == DBNull.Value || row.Cells[3].Value.ToString() == "")
                                {
                                    // An empty Type is set to 0 rather than rejected. In virtual
                                    // mode this assignment raises CellValuePushed, which stores 0
                                    // in fieldGrid.
                                    row.Cells[3].Value = 0;
                                }
                            }
                        }
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// 履歴オプション設定画面表示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void optioneButton_Click(object sender, EventArgs e)
        {
            using PrinterLogOptionForm frm = new PrinterLogOptionForm();
            // The option form receives clog itself and the working list. The copy taken before
            // showing it is compared afterwards to detect changes.
            frm.logs = edittingLogs;
            frm.log = clog;
            PrinterLog copyLog = clog.Copy();
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // In add mode a change only moves modifyNewData from null (a new entry not yet
                // touched) to true. In overwrite mode it enables saving.
                if (okButton.Text == b1)
                {
                    if (!copyLog.Equals(clog))
                    {
                        if (modifyNewData == null)
                        {
                            modifyNewData = true;
                        }
                    }
                }
                else
                {
                    if (!copyLog.Equals(clog))
                    {
                        okButton.Enabled = !isReadOnly;
                    }
                }
            }
        }
        /// <summary>
        /// 中身変更される場合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fieldsDataGridView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            // Translates each value the grid sends back into the form fieldGrid stores. Indices
            // outside the table are ignored, but the select-all state and the save button are
            // still updated.
            if (e.RowIndex >= 0 && e.RowIndex < fieldGrid.Rows.Count)
            {
                if (e.ColumnIndex >= 0 && e.ColumnIndex < fieldGrid.Columns.Count)
                {
                    string tmp = e.Value != null && e.Value != DBNull.Value ? e.Value.ToString() : "";

                    // Type is stored as a number. Null becomes "", the Normal type caption and any
                    // text that is not a number become 0, and numeric text keeps its value.
                    if (e.ColumnIndex == 3)
                    {
                        if (e.Value == null || e.Value == DBNull.Value)
                        {
                            fieldGrid.Rows[e.RowIndex][e.ColumnIndex] = "";
                        }
                        else
                        {
                            if (tmp == PartnerRes.MaintLogFieldTypeNormal)
                            {
                                fieldGrid.Rows[e.RowIndex][e.ColumnIndex] = 0;
                            }
                            else
                            {
                                string t = tmp;
                                int type;
                                if (!int.TryParse(t, out type))
                                {
                                    fieldGrid.Rows[e.RowIndex][e.ColumnIndex] = 0;
                                }
                                else
                                {
                                    fieldGrid.Rows[e.RowIndex][e.ColumnIndex] = type;
                                }
                            }
                        }
                    }
                    else if (e.ColumnIndex == 2)
                    {
                        // DataType becomes 0 for null or for the combo's first item, and 1 for
                        // anything else.
                        if (e.Value == null)
                        {
                            fieldGrid.Rows[e.RowIndex][e.ColumnIndex] = 0;
                        }
                        else
                        {
                            string type = e.Value.ToString();
                            if (type == ((DataGridViewComboBoxColumn)fieldsDataGridView.Columns[2]).Items[0].ToString())
                            {
                                fieldGrid.Rows[e.RowIndex][e.ColumnIndex] = 0;
                            }
                            else
                            {
                                fieldGrid.Rows[e.RowIndex][e.ColumnIndex] = 1;
                            }
                        }
                    }
                    else
                    {
                        if (e.ColumnIndex == 0)
                        {
                            // Sel becomes false for empty text or "false" in any case, and true
                            // for any other value.
                            if (tmp == "" || tmp.ToUpper() == "FALSE")
                            {
                                fieldGrid.Rows[e.RowIndex][e.ColumnIndex] = false;
                            }
                            else
                            {
                                fieldGrid.Rows[e.RowIndex][e.ColumnIndex] = true;
                            }
                        }
                        else
                        {
                            // The Name column stores the text as given, so a cleared name becomes
                            // "".
                            fieldGrid.Rows[e.RowIndex][e.ColumnIndex] = tmp;
                        }
                    }
                }
                // Only Sel, Name and DataType feed the preview, so a Type change doesn't rebuild
                // it.
                if (e.ColumnIndex >= 0 && e.ColumnIndex <= 2)
                {
                    SetFieldPreview();
                }
            }
            // Any pushed value may change which named rows are checked, so the header check box is
            // re-evaluated and saving enabled.
            CheckFieldsAllSel();

            okButton.Enabled = !isReadOnly;
        }
        /// <summary>
        /// 中身表示される場合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fieldsDataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Returns without a value while GetData is rewriting links and Flags.
            if (endedit) return;

            try
            {
                if (e.RowIndex >= 0 && e.RowIndex < fieldGrid.Rows.Count)
                {
                    if (e.ColumnIndex >= 0 && e.ColumnIndex < fieldGrid.Columns.Count)
                    {
                        // Type is shown as a caption: 0–3 map to the four general captions, and on
                        // discount logs 101–108 map to the eight discount captions. Anything else,
                        // such as 5, or 101 on a non-discount log, is shown as the raw stored
                        // value.
                        if (e.ColumnIndex == 3)
                        {
                            bool found = false;
                            if (fieldGrid.Rows[e.RowIndex][e.ColumnIndex].ToString() == "0")
                            {
                                e.Value = PartnerRes.MaintLogFieldTypeNormal;
                                found = true;
                            }
                            else if (fieldGrid.Rows[e.RowIndex][e.ColumnIndex].ToString() == "1")
                            {
                                e.Value = PartnerRes.MaintLogFieldTypePage;
                                found = true;
                            }
                            else if (fieldGrid.Rows[e.RowIndex][e.ColumnIndex].ToString() == "2")
                            {
                                e.Value = PartnerRes.MaintLogFieldTypeStoreNO;
                                found = true;
                            }
                            else if (fieldGrid.Rows[e.RowIndex][e.ColumnIndex].ToString() == "3")
                            {
                                e.Value = PartnerRes.MaintLogFieldTypeMNO;
                                found = true;
                            }
                            if (clog.log.type == LayoutType.Discount)
                            {
                                if (fieldGrid.Rows[e.RowIndex][e.ColumnIndex].ToString() == "101")
                                {
                                    e.Value = PartnerRes.MaintLogFieldTypeDiscEmpoyeeNo;
                                    found = true;
                                }
                                else if (fieldGrid.Rows[e.RowIndex][e.ColumnIndex].ToString() == "102")
                                {
                                    e.Value = PartnerRes.MaintLogFieldTypeDiscEmpoyerNo;
                                    found = true;
                                }
                                else if (fieldGrid.Rows[e.RowIndex][e.ColumnIndex].ToString() == "103")
                                {
                                    e.Value = PartnerRes.MaintLogFieldTypeDiscOldBarcode;
                                    found = true;
                                }
                                else if (fieldGrid.Rows[e.RowIndex][e.ColumnIndex].ToString() == "104")
                                {
                                    e.Value = PartnerRes.MaintLogFieldTypeDiscNewBarcode;
                                    found = true;
                                }
                                else if (fieldGrid.Rows[e.RowIndex][e.ColumnIndex].ToString() == "105")
                                {
                                    e.Value = PartnerRes.MaintLogFieldTypeDiscOldPrice;
                                    found = true;
                                }
                                else if (fieldGrid.Rows[e.RowIndex][e.ColumnIndex].ToString() == "106")
                                {
                                    e.Value = PartnerRes.MaintLogFieldTypeDiscNewPrice;
                                    found = true;
                                }
                                else if (fieldGrid.Rows[e.RowIndex][e.ColumnIndex].ToString() == "107")
                                {
                                    e.Value = PartnerRes.MaintLogFieldTypeDiscPercent;
                                    found = true;
                                }
                                else if (fieldGrid.Rows[e.RowIndex][e.ColumnIndex].ToString() == "108")
                                {
                                    e.Value = PartnerRes.MaintLogFieldTypeDiscPercentMethod;
                                    found = true;
                                }
                            }
                            if (!found)
                            {
                                e.Value = fieldGrid.Rows[e.RowIndex][e.ColumnIndex];
                            }
                        }
                        else if (e.ColumnIndex == 2)
                        {
                            // The stored 0 or 1 indexes the DataType combo's items. An empty cell
                            // makes int.Parse throw, and the catch leaves the cell without a
                            // value.
                            int i = int.Parse(fieldGrid.Rows[e.RowIndex][e.ColumnIndex].ToString());
                            e.Value = ((DataGridViewComboBoxColumn)fieldsDataGridView.Columns[2]).Items[i];
                        }
                        else
                        {
                            e.Value = fieldGrid.Rows[e.RowIndex][e.ColumnIndex];
                        }
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// 編集担当する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fieldsDataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Starts editing on double-click. For column 3 this leads to CellBeginEdit, which
            // shows the type combo instead.
            if (e.RowIndex >= 0 && e.RowIndex < fieldsDataGridView.RowCount)
            {
                if (e.ColumnIndex >= 0 && e.ColumnIndex < fieldsDataGridView.Columns.Count)
                {
                    fieldsDataGridView.BeginEdit(false);
                }
            }
        }
        /// <summary>
        /// リストの項目チェック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fieldsDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Any value change updates the count label and marks the data modified.
            SetFieldCountLabel();

            modifyData = true;
            // null marks a new entry not yet touched, and the first change sets it to true, so the
            // unsaved-changes prompts in FormClosing and the list handler apply from then on.
            if (modifyNewData == null)
            {
                modifyNewData = true;
            }
        }
        /// <summary>
        /// 選択フィールド数表示（２８を超える場合赤表示）
        /// </summary>
        private void SetFieldCountLabel()
        {
            // Counts checked rows the same way CheckData does, so the label turns red at exactly
            // the count that saving would reject.
            int num = 0;
            foreach (DataGridViewRow row in fieldsDataGridView.Rows)
            {
                if (row.Cells[0].Value != null && !(row.Cells[0].Value == DBNull.Value))
                {
                    bool flag;
                    if (bool.TryParse(row.Cells[0].Value.ToString(), out flag))
                    {
                        if (flag)
                        {
                            num++;
                        }
                    }
                }
            }
            string text = string.Format(PartnerRes.MaintLogFieldSelectedCount, num);
            this.label2.Text = text;

            if (num > 28)
            {
                this.label2.ForeColor = System.Drawing.Color.Red;
            }
            else
            {
                this.label2.ForeColor = System.Drawing.Color.Black;
            }
        }

        /// <summary>
        /// リストの項目のマウスアップ場合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fieldsDataGridView_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Only the check column is handled. EditedFormattedValue includes the click that
                // is still in edit, so it gives the new state before Value does.
                if (e.RowIndex >= 0 && e.RowIndex < fieldsDataGridView.RowCount && e.ColumnIndex >= 0 && e.ColumnIndex < fieldsDataGridView.Columns.Count)
                {
                    DataGridViewRow row = fieldsDataGridView.Rows[e.RowIndex];
                    if (e.ColumnIndex == 0)
                    {
                        if (!(bool)fieldsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].EditedFormattedValue)
                        {
                            // Unchecking only stores false. The other cells keep their values.
                            row.Cells[0].Value = false;
                            SetFieldCountLabel();
                            return;
                        }
                        row.Cells[0].Value = true;

                        SetFieldCountLabel();
                        // Checking a row fills its empty cells with defaults: a caption from
                        // clog.GetAFieldCaption given every name already in the grid, DataType
                        // from the combo's item 1 (stored as 1), and Type 0. Existing values are
                        // kept.
                        List<string> nameList = new List<string>();
                        foreach (DataGridViewRow orgItem in fieldsDataGridView.Rows)
                        {
                            if (orgItem.Cells[1].Value != null && orgItem.Cells[1].Value != DBNull.Value && orgItem.Cells[1].Value.ToString() != "")
                            {
                                nameList.Add(orgItem.Cells[1].Value.ToString());
                            }
                        }
                        string fieldCaption = this.clog.GetAFieldCaption(nameList);
                        if (row.Cells[1].Value != null && row.Cells[1].Value != DBNull.Value && row.Cells[1].Value.ToString() != "")
                        {
                        }
                        else
                        {
                            row.Cells[1].Value = fieldCaption;
                        }
                        if (row.Cells[2].Value != null && row.Cells[2].Value != DBNull.Value && row.Cells[2].Value.ToString() != "")
                        {
                        }
                        else
                        {
                            row.Cells[2].Value = ((DataGridViewComboBoxColumn)fieldsDataGridView.Columns[2]).Items[1].ToString();
                        }
                        if (row.Cells[3].Value != null && row.Cells[3].Value != DBNull.Value && row.Cells[3].Value.ToString() != "")
                        {
                        }
                        else
                        {
                            row.Cells[3].Value = 0;
                        }
                        // Redraws the clicked cell and the grid so the defaults just pushed into
                        // fieldGrid are displayed.
                        fieldsDataGridView.UpdateCellValue(e.ColumnIndex, e.RowIndex);
                        fieldsDataGridView.Refresh();
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception while applying the defaults is shown to the user instead of
                // propagating.
                MessageBox.Show(ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// リストの項目のマウスドラッグ場合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fieldsDataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a press on a cell can start a drag. Elsewhere the method returns and keeps the
            // stored row and box.
            DataGridView.HitTestInfo hit = fieldsDataGridView.HitTest(e.X, e.Y);
            if (hit.Type != DataGridViewHitTestType.Cell) return;
            indexOfItemUnderMouseToDrag = hit.RowIndex;
            if (indexOfItemUnderMouseToDrag > -1)
            {
                Size dragSize = SystemInformation.DragSize;
                // The drag box is centered on the press point. For example, if DragSize were 4×4
                // at (100, 50), the box spans 98–102 by 48–52, and a drag starts only once the
                // mouse leaves it.
                dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
            }
            else dragBoxFromMouseDown = Rectangle.Empty;
        }

        /// <summary>
        /// Releasing the button clears the box, so a later move without a new press starts no drag.
        /// </summary>
        private void fieldsDataGridView_MouseUp(object sender, MouseEventArgs e)
        {
            dragBoxFromMouseDown = Rectangle.Empty;
        }

        private void fieldsDataGridView_MouseMove(object sender, MouseEventArgs e)
        {
            // Read-only mode disables row dragging altogether.
            if (isReadOnly) return;
            /*
            * check that the current mouse position is within the drag rectangle, else returns
            * evaluate mouse position to determine if drag operation should occur, dragging with left button only
            */
            if ((e.Button & MouseButtons.Left) != MouseButtons.Left) return;
            // An empty box means no press on a cell, and a position still inside the box is not
            // yet a drag.
            if (dragBoxFromMouseDown == Rectangle.Empty || dragBoxFromMouseDown.Contains(e.X, e.Y)) return;

            //'index of the item under the mouse somehow it becomes -1
            if (indexOfItemUnderMouseToDrag < 0) return;

            //'fetch the row
            DataGridViewRow draggedRow = fieldsDataGridView.Rows[indexOfItemUnderMouseToDrag];

            //'start drag and drop operation
            DragDropEffects dropEffect = fieldsDataGridView.DoDragDrop(draggedRow, DragDropEffects.All);
            // DoDragDrop returns only when the drag ends, and clearing the hover row afterwards
            // removes the red marker.
            OnRowDragOver(-1);
        }

        /// <summary>
        /// Invalidates only the old and new marker rows so that RowPostPaint redraws just those.
        /// The same index does nothing.
        /// </summary>
        private void OnRowDragOver(int rowIndex)
        {
            if (indexOfItemUnderMouseOver == rowIndex) return;
            int previousIndexOfItemUnderMouse = indexOfItemUnderMouseOver;
            indexOfItemUnderMouseOver = rowIndex;
            if (previousIndexOfItemUnderMouse > -1) fieldsDataGridView.InvalidateRow(previousIndexOfItemUnderMouse);
            if (rowIndex > -1) fieldsDataGridView.InvalidateRow(rowIndex);
        }

        /// <summary>
        /// Dropping outside a cell or back on the dragged row itself is refused and clears the
        /// marker, and any other row becomes the marked target.
        /// </summary>
        private void fieldsDataGridView_DragOver(object sender, DragEventArgs e)
        {
            if (isReadOnly) return;
            //	the client area of the DataGridView control
            Point clientPoint = fieldsDataGridView.PointToClient(new Point(e.X, e.Y));
            DataGridView.HitTestInfo hit = fieldsDataGridView.HitTest(clientPoint.X, clientPoint.Y);
            if (hit.Type != DataGridViewHitTestType.Cell || hit.RowIndex == indexOfItemUnderMouseToDrag)
            {
                e.Effect = DragDropEffects.None;
                OnRowDragOver(-1);
            }
            else
            {
                e.Effect = DragDropEffects.Move;
                OnRowDragOver(hit.RowIndex);
            }
        }

        /// <summary>
        /// Read-only mode ignores drops as well, in case a drag arrives from elsewhere.
        /// </summary>
        private void fieldsDataGridView_DragDrop(object sender, DragEventArgs e)
        {
            if (isReadOnly) return;
            //	the client area of the DataGridView control
            Point clientPoint = fieldsDataGridView.PointToClient(new Point(e.X, e.Y));
            DataGridView.HitTestInfo hit = fieldsDataGridView.HitTest(clientPoint.X, clientPoint.Y);
            // A drop on the row just below the dragged one is ignored: removing row d and
            // inserting at d + 1 - 1 gives the same order.
            if (hit.Type != DataGridViewHitTestType.Cell || hit.RowIndex == indexOfItemUnderMouseToDrag + 1) return;

            //	set the index of the item under the mouse
            indexOfItemUnderMouseToDrop = hit.RowIndex;

            //	clone the row so we can paste it into the new position and then delete the original one
            DataRow row = fieldGrid.NewRow();
            // ItemArray carries every value, including Flag, so the moved row keeps its Flag and
            // GetData can later remap its links to the new position.
            row.ItemArray = fieldGrid.Rows[indexOfItemUnderMouseToDrag].ItemArray;

            //	delete the original row from the table
            fieldGrid.Rows.RemoveAt(indexOfItemUnderMouseToDrag);

            //	if row was dragged to a row with a smaller index than the drop row
            if (indexOfItemUnderMouseToDrag < indexOfItemUnderMouseToDrop) indexOfItemUnderMouseToDrop--;

            //	insert the row in it's new place
            fieldGrid.Rows.InsertAt(row, indexOfItemUnderMouseToDrop);

            // The row is now in its new place. For example, dragging row 1 onto row 4 removes row
            // 1, lowers the target to 3 and inserts there, just above the row that was at 4.
            fieldsDataGridView.Update();
            fieldsDataGridView.Refresh();

            // The order of checked rows decides the preview column order, so the preview is
            // rebuilt and the change recorded.
            SetFieldPreview();
            modifyData = true;
            okButton.Enabled = !isReadOnly;
            if (modifyNewData == null)
            {
                modifyNewData = true;
            }
        }

        private void fieldsDataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Draws the drop marker along the top edge of the hovered row, where the dragged row
            // will be inserted.
            if (e.RowIndex == indexOfItemUnderMouseOver)
                e.Graphics.FillRectangle(Brushes.Red, e.RowBounds.X, e.RowBounds.Y, e.RowBounds.Width, 2);
        }
        
        private void fieldsDataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete clears the current cell when it is not being edited and is not in the check
            // column. The null goes through CellValuePushed, which stores "" for Name and Type and
            // 0 for DataType.
            if (e.KeyCode == Keys.Delete)
            {
                if (fieldsDataGridView.IsCurrentCellInEditMode)
                {
                    if (fieldsDataGridView.CurrentCell.ColumnIndex == 0)
                    {
                    }
                }
                else
                {
                    if (fieldsDataGridView.CurrentCell.ColumnIndex > 0)
                    {
                        fieldsDataGridView.CurrentCell.Value = null;
                    }
                    else
                    {
                    }
                }
            }
        }

        /// <summary>
        /// プレビュー欄の列を選択フィールドに合わせて設定する
        /// </summary>
        private void SetFieldPreview()
        {
            // Skipped while autoSel is set during select-all, and the handler calls it once
            // afterwards.
            if (autoSel) return;
            // 現在のリストの中身取得
            List<string> tmpPreview = new List<string>();
            // A checked row without a name still gets a column, with an empty caption.
            foreach (System.Data.DataRow row in fieldGrid.Rows)
            {
                if (row[0] != null && row[0] != DBNull.Value && row[0].ToString().ToUpper() == "TRUE")
                {
                    if (row[1] != null && row[1] != DBNull.Value)
                    {
                        tmpPreview.Add(row[1].ToString());
                    }
                    else
                    {
                        tmpPreview.Add("");
                    }
                }
            }

            // Columns are rebuilt only when the checked names change in count or order. Otherwise
            // only the sample row is refreshed.
            bool findDif = false;
            if (tmpPreview.Count != previewFields.Count)
            {
                findDif = true;
            }
            if (!findDif)
            {
                for (int i = 0; i < tmpPreview.Count; i++)
                {
                    if (tmpPreview[i] != previewFields[i])
                    {
                        findDif = true;
                        break;
                    }
                }

            }

            if (findDif)
            {
                previewFields = tmpPreview;

                prevFTable.Rows.Clear();
                prevFTable.Columns.Clear();
                foreach (string v in previewFields)
                {
                    DataColumn column = new DataColumn();
                    column.Caption = v;
                    prevFTable.Columns.Add(column);
                }
                // Three blank rows give the preview its height, and only row 0 receives sample
                // values.
                for (int i = 0; i < 3; i++)
                {
                    DataRow row = prevFTable.NewRow();
                    prevFTable.Rows.Add(row);
                }
                // Rebound through null: Mono's grid keeps the old columns when the same table is set again.
                prevFieldsDataGridView.DataSource = null;
                prevFieldsDataGridView.DataSource = prevFTable;
                // Headers come from the column captions, and sorting is turned off so the column
                // order stays the field order.
                for (int i = 0; i < prevFieldsDataGridView.Columns.Count; i++)
                {
                    prevFieldsDataGridView.Columns[i].HeaderText = prevFTable.Columns[i].Caption;
                    prevFieldsDataGridView.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                }
            }
            GetAPrevRow();
        }
        /// <summary>
        /// プレビューデータ表示する
        /// </summary>
        private void GetAPrevRow()
        {
            // Builds one sample value per checked row. DataType 0 reads the linked item's input
            // data, and any other value reads its print text.
            List<string> tmpValue = new List<string>();
            foreach (System.Data.DataRow row in fieldGrid.Rows)
            {
                if (row[0] != null && row[0] != DBNull.Value && row[0].ToString().ToUpper() == "TRUE")
                {
                    string value = "";
                    bool orgValue = true;
                    // An empty DataType is DBNull, whose text is "", not "0", so print text is
                    // used.
                    if (row[2] != null)
                    {
                        orgValue = row[2].ToString() == "0";
                    }
                    int num;
                    if (!int.TryParse(row[4].ToString(), out num))
                    {
                        continue;
                    }
                    // The item linked to this row's Flag is looked up first in the layout at
                    // currentChildLayoutIndex, and only if clog is that layout's log. This expects
                    // the working id list to have an entry at that index.
                    if (edittingLytLogId[this.currentChildLayoutIndex] == clog.log.id)
                    {
                        Dictionary<string, byte> itemLink = edittingLinkedItems[this.currentChildLayoutIndex];
                        foreach (KeyValuePair<string, byte> item in itemLink)
                        {
                            if (item.Value == num)
                            {
                                value = GetItemData(this.currentChildLayoutIndex, item.Key, orgValue);
                                break;
                            }
                        }
                    }
                    // Otherwise the other child layouts linked to clog are tried in order until
                    // one gives a non-empty value.
                    for (int i = 0; i < edittingLinkedItems.Count; i++)
                    {
                        if (value != "")
                        {
                            break;
                        }
                        if (i == currentChildLayoutIndex)
                        {
                            continue;
                        }
                        else
                        {
                            if (edittingLytLogId[i] == clog.log.id)
                            {
                                Dictionary<string, byte> itemLink = edittingLinkedItems[i];
                                foreach (KeyValuePair<string, byte> item in itemLink)
                                {
                                    if (item.Value == num)
                                    {
                                        value = GetItemData(i, item.Key, orgValue);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    tmpValue.Add(value);
                }
            }
            // Writes the values into row 0 from left to right and ignores any beyond the last
            // column.
            for (int i = 0; i < tmpValue.Count; i++)
            {
                if (i < prevFTable.Columns.Count)
                {
                    prevFTable.Rows[0][i] = tmpValue[i];
                }
            }
        }

        private string GetItemData(int index, string id, bool inputData)
        {
            // An index outside allLayout gives "".
            if (index < 0 || index >= allLayout.Count) return "";
            PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
            ChildLayout child = allLayout[index];
            Preset preset = partnerData.GetPreset(child.owner.header.id);
            string value = "";
            try
            {
                // Each owning layout is refreshed from its preset only once per form session,
                // tracked in makedLayoutId, and only when the preset has data rows. Later lookups
                // reuse the item values from that refresh.
                if (!makedLayoutId.Contains((uint)child.owner.header.id))
                {
                    makedLayoutId.Add((uint)child.owner.header.id);
                    Dictionary<string, string> fInfo = new Dictionary<string, string>();
                    Dictionary<string, string> dateT = new Dictionary<string, string>();
                    if (preset.data.Rows.Count > 0)
                    {
                        child.RefreshData(preset, 0, partnerData.tableManager, DataCenter.GetET());
                    }
                }

                LayoutItemBase layoutItem = child.items[id];
                // A null item gives "", and so does any exception in this block.
                if (layoutItem == null) return "";
                if (layoutItem is ImageItem)
                {
                    // 印字データではデータがコードでありまして、履歴にフィールごとにデータを記録用に、コード変わり名前入れましょう
                    string imgId = layoutItem.inputData;
                    value = "";
                    foreach (PartnerImage image in partnerData.imageManager.images)
                    {
                        if (imgId == image.img.id.ToString())
                        {
                            value = image.img.caption;
                            break;
                        }
                    }
                    // An image id that matches no image shows the fixed text "なし" instead of an
                    // empty value.
                    if (value == "")
                    {
                        value = "なし";
                    }
                }
                else
                {
                    // inputData comes from the caller's DataType check: true for original data,
                    // false for print text.
                    if (inputData)
                    {
                        value = layoutItem.inputData;
                    }
                    else
                    {
                        value = layoutItem.printText;
                    }
                }
            }
            catch
            {
                return "";
            }
            // A null item value becomes "", so callers can test for "".
            if (value == null) return ""; else return value;
        }

        /// <summary>
        /// Cell that the type combo is editing, or -1 when none. SetFieldsTypeFromComboBox does
        /// nothing while either is -1.
        /// </summary>
        private int rowIndex = -1;
        private int columnIndex = -1;

        /// <summary>
        /// 編集するために前提の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fieldsDataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Only column 3 is redirected here, and other columns edit in place as usual.
            DataGridViewCell cell = fieldsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (e.ColumnIndex == 3)
            {
                try
                {
                    string text = "";
                    int selstart = 0;
                    int len = 0;
                    // When the combo was already open on this row, its typed text and selection
                    // are kept and put back after focusing, so a repeated begin-edit doesn't lose
                    // input.
                    if (this.rowIndex == e.RowIndex)
                    {
                        text = fieldsTypeComboBox.Text;
                        selstart = fieldsTypeComboBox.SelectionStart;
                        len = fieldsTypeComboBox.SelectionLength;
                    }
                    // The combo is placed over the cell's current on-screen rectangle. Scrolling
                    // closes it because this position is not updated.
                    this.fieldsTypeComboBox.Left = fieldsDataGridView.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false).X;
                    this.fieldsTypeComboBox.Top = fieldsDataGridView.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false).Y;
                    this.fieldsTypeComboBox.Width = fieldsDataGridView.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false).Width;
                    this.fieldsTypeComboBox.Visible = true;
                    // Cancels the grid's own editor, so only the combo takes input for this cell.
                    e.Cancel = true;
                    fieldsDataGridView.ClearSelection(); // clear the cell selection
                    // Otherwise the combo starts from the stored Type. On discount logs, 101–108
                    // become indices 4–11 (value - 100 + 3, so 105 becomes 8). An index in range
                    // selects that item, and any other number is shown as text.
                    if (text == "")
                    {
                        string tmp = fieldGrid.Rows[e.RowIndex][e.ColumnIndex].ToString();
                        if (tmp != "")
                        {
                            // Non-numeric stored text throws here, and the catch leaves the combo
                            // positioned but not filled.
                            int value = int.Parse(tmp);
                            if (clog.log.type == LayoutType.Discount)
                            {
                                if (value > 100 && value <= 108)
                                {
                                    value = value - 100 + 3;
                                }
                            }
                            if (value >= 0 && value < fieldsTypeComboBox.Items.Count)
                            {
                                fieldsTypeComboBox.SelectedIndex = value;
                            }
                            else
                            {
                                fieldsTypeComboBox.Text = value.ToString();
                            }
                        }
                        else
                        {
                            this.fieldsTypeComboBox.Text = "";
                        }
                    }
                    else
                    {
                    }

                    fieldsTypeComboBox.Focus();
                    // Records which cell the combo edits. SetFieldsTypeFromComboBox writes there
                    // and then resets both to -1.
                    this.rowIndex = e.RowIndex;
                    this.columnIndex = e.ColumnIndex;
                    if (text != "")
                    {
                        fieldsTypeComboBox.Text = text;
                        fieldsTypeComboBox.SelectionStart = selstart;
                        fieldsTypeComboBox.SelectionLength = len;
                    }
                }
                catch
                {
                    ;
                }
            }
        }
        /// <summary>
        /// カラムのイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fieldsTypeComboBox_Leave(object sender, EventArgs e)
        {
            // Losing focus hides the combo and commits its text into fieldGrid.
            this.fieldsTypeComboBox.Visible = false;
            SetFieldsTypeFromComboBox();
        }
        /// <summary>
        /// カラムのイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fieldsTypeComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the same way as leaving the combo.
            if (e.KeyCode == Keys.Return)
            {
                this.fieldsTypeComboBox.Visible = false;
                SetFieldsTypeFromComboBox();
            }
        }
        /// <summary>
        /// 選択する処理
        /// </summary>
        private void SetFieldsTypeFromComboBox()
        {
            try
            {
                // Does nothing unless a cell is being edited by the combo.
                if (rowIndex < 0 || columnIndex < 0) return;
                string text = fieldsTypeComboBox.Text;
                bool found = false;
                // Matching an item's text wins. Indices 0–3 store the index itself, and higher
                // indices store index - 3 + 100 on discount logs, so index 4 becomes 101.
                for (int i = 0; i < fieldsTypeComboBox.Items.Count; i++)
                {

                    if (text == fieldsTypeComboBox.Items[i].ToString())
                    {
                        if (i < 4)
                        {
                            fieldGrid.Rows[rowIndex][columnIndex] = i;
                        }
                        else
                        {
                            if (clog.log.type == LayoutType.Discount)
                            {
                                fieldGrid.Rows[rowIndex][columnIndex] = i - 3 + 100;
                            }
                        }
                        found = true;
                    }

                }
                if (!found)
                {
                    // Unmatched text must parse as a whole number that is not negative. For
                    // example, "7" stores 7, while "-1" or "abc" throws and the catch stores 0.
                    fieldGrid.Rows[rowIndex][columnIndex] = uint.Parse(text);
                }
            }
            catch
            {
                fieldGrid.Rows[rowIndex][columnIndex] = 0;
            }
            // The edited cell is forgotten even after a failure, so the next commit needs a new
            // CellBeginEdit.
            rowIndex = -1;
            columnIndex = -1;

            okButton.Enabled = !isReadOnly;
        }

        private void fieldsDataGridView_Scroll(object sender, ScrollEventArgs e)
        {
            // The combo was placed in the grid's client coordinates, so an open type edit is
            // closed and committed when the grid scrolls.
            if (fieldsTypeComboBox.Visible && rowIndex > 0 && columnIndex > 0)
            {
                this.fieldsTypeComboBox.Visible = false;
                SetFieldsTypeFromComboBox();
            }
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                // Horizontal scrolling moves the header check box by the scroll delta. For
                // example, scrolling from 0 to 20 moves it 20 pixels left.
                int move = e.NewValue - e.OldValue;
                selectAllCheckBox.Left = selectAllCheckBox.Left - move;
            }
        }
        /// <summary>
        /// 変更を保存するかどうかメッセージ案内
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrinterLogForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Prompts only when saving is enabled and the entry is not an untouched new one
            // (modifyNewData null).
            if (okButton.Enabled && modifyNewData != null)
            {
                
                DialogResult result = MessageBox.Show(MessageRes.TableFormCancel, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    // Yes runs the checks before FinishEdit. A failing check or save keeps the
                    // form open with the edits intact.
                    if (!CheckCaption())
                    {
                        e.Cancel = true;
                        return;
                    }
                    if (!CheckData())
                    {
                        e.Cancel = true;
                        return;
                    }
                    if (!FinishEdit())
                    {
                        e.Cancel = true;
                        return;
                    }
                    // After a successful save, unlinked discount items are linked and the dialog
                    // closes with OK.
                    LinkDiscLayoutSpecialItemToLog();
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    return;
                }
                else if (result == System.Windows.Forms.DialogResult.Cancel)
                {
                    // Cancel keeps the form open, while No falls through and closes without
                    // saving.
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                // Compares committed ids and link tables with the snapshot from Load, index by
                // index. A key that is missing from the snapshot or has a different value counts
                // as a change.
                bool adataChange = false;
                for (int i = 0; i < oldLogIds.Count; i++)
                {
                    if (oldLogIds[i] != lytLogId[i])
                    {
                        adataChange = true;
                        break;
                    }
                }
                if (!adataChange)
                {
                    for (int i = 0; i < linkedItems.Count; i++)
                    {
                        Dictionary<string, byte> orgT = linkedItems[i];
                        Dictionary<string, byte> oldT = oldLinkedItems[i];
                        foreach (KeyValuePair<string, byte> v in orgT)
                        {
                            if ((!oldT.ContainsKey(v.Key)) || oldT[v.Key] != v.Value)
                            {
                                adataChange = true;
                                break;
                            }
                        }
                        if (adataChange)
                        {
                            break;
                        }
                    }
                }

                // Without a prompt the form still links discount items and closes with OK.
                LinkDiscLayoutSpecialItemToLog();
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            // From here the list selection handler ignores row changes while the form closes.
            autoSelLog = true;
        }

        private void LinkDiscLayoutSpecialItemToLog()
        {
            // Works on committed data only. For each discount child layout that has a log, every
            // hidden discount input item that is still unlinked is linked to the first field whose
            // Type equals the item's discount log type.
            for (int i = 0; i < allLayout.Count; i++)
            {
                ChildLayout child = allLayout[i];
                uint flagId = lytLogId[i];
                // 0 means the child layout has no log, so there is nothing to link to.
                if (flagId == 0) continue;
                PrinterLog log = null;
                foreach (PrinterLog pLog in logs.logs)
                {
                    if (pLog.log.id == flagId)
                    {
                        log = pLog;
                        break;
                    }
                }
                // An id that no longer matches any committed log is skipped.
                if (log == null) continue;
                if (!child.owner.IsDiscLayout()) continue;
                {
                    Dictionary<string, byte> itemLinks = linkedItems[i];
                    List<string> nameList = new List<string>();
                    foreach (KeyValuePair<string, byte> orgItem in itemLinks)
                    {
                        nameList.Add(orgItem.Key);
                    }
                    foreach (string id in nameList)
                    {
                        LayoutItemBase item = child.items[id];
                        if (item == null) continue;
                        if (!item.IsDiscountHideInputItem()) continue;
                        // Items that already have a link keep it.
                        if (itemLinks[id] > 0) continue;
                        int type = -1;
                        // Item ids without an entry in neoXConst.discount_item_logType keep type
                        // -1 and are skipped.
                        if (neoXConst.discount_item_logType.ContainsKey(item.itemBase.id))
                        {
                            type = neoXConst.discount_item_logType[item.itemBase.id];
                        }
                        if (type > 0)
                        {
                            for (int j = 0; j < log.log.fields.Count; j++)
                            {
                                if (log.log.fields[j].logType == type)
                                {
                                    // Stores the field's 1-based position, the same numbering
                                    // UpdateLog gives checked rows. For example, a match in
                                    // fields[2] stores 3.
                                    linkedItems[i][id] = (byte)(j + 1);
                                    break;
                                }
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// すべて選択する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void selectAllCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // autoSel makes CheckFieldsAllSel and SetFieldPreview return early while SetAllCheck
            // pushes each row, and the preview is rebuilt once afterwards.
            if (autoSel) return;
            autoSel = true;
            SetAllCheck(this.selectAllCheckBox.Checked);
            autoSel = false;
            SetFieldPreview();
            if (modifyNewData == null)
            {
                modifyNewData = true;
            }
        }

        /// <summary>
        /// すべて選択する
        /// </summary>
        /// <param name="check"></param>
        public void SetAllCheck(bool check)
        {
            // Checking applies only to rows that have a name. Empty DataType and Type cells get 0
            // written straight into fieldGrid, unlike a single click, which defaults DataType to
            // 1.
            if (check)
            {
                // EndEdit commits any pending cell edit before the rows are changed.
                this.fieldsDataGridView.EndEdit();
                foreach (DataGridViewRow row in fieldsDataGridView.Rows)
                {
                    if (row.Cells[1].Value != null && row.Cells[1].Value != DBNull.Value && row.Cells[1].Value.ToString() != "")
                    {
                        row.Cells[0].Value = true;
                        if (row.Cells[2].Value != null && row.Cells[2].Value != DBNull.Value && row.Cells[2].Value.ToString() != "")
                        {
                        }
                        else
                        {
                            fieldGrid.Rows[row.Index][2] = 0;
                        }
                        if (row.Cells[3].Value != null && row.Cells[3].Value != DBNull.Value && row.Cells[3].Value.ToString() != "")
                        {
                        }
                        else
                        {
                            fieldGrid.Rows[row.Index][3] = 0;
                        }
                    }
                }
                this.fieldsDataGridView.Refresh();
            }
            else
            {
                // Clearing unchecks every row, named or not.
                this.fieldsDataGridView.EndEdit();
                foreach (DataGridViewRow row in fieldsDataGridView.Rows)
                {
                    row.Cells[0].Value = false;
                }
            }
        }
        /// <summary>
        /// レイアウトに使われる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void setLogButton_Click(object sender, EventArgs e)
        {
            SetLayoutToLog();
        }
        /// <summary>
        /// Scratch copies handed to PrinterLogShowForm. They replace the working links only when
        /// the dialog returns OK with a change, and otherwise are dropped.
        /// </summary>
        private List<Dictionary<string, byte>> listtmp = null;
        private List<uint> lytTmp = null;
        private void SetLayoutToLog()
        {
            // GetData(true) first syncs clog and remaps links to row positions, without storing
            // clog in the working list.
            if (!GetData(true)) return;
            // Deep copies, so the dialog can change links without touching the working tables
            // until OK.
            listtmp = new List<Dictionary<string, byte>>();
            foreach (Dictionary<string, byte> orgT in edittingLinkedItems)
            {
                Dictionary<string, byte> afterT = new Dictionary<string, byte>();

                foreach (KeyValuePair<string, byte> v in orgT)
                {
                    afterT[v.Key] = v.Value;
                }
                listtmp.Add(afterT);
            }
            lytTmp = new List<uint>();
            foreach (uint v in edittingLytLogId)
            {
                lytTmp.Add(v);
            }
            // For the dialog, links to clog are converted from row positions to positions among
            // checked rows. For example, with rows 1, 3 and 4 checked, a link 4 becomes 3.
            for (int i = 0; i < lytTmp.Count; i++)
            {
                if (lytTmp[i] == clog.log.id)
                {
                    Dictionary<string, byte> copyItem = listtmp[i];
                    List<string> linkedNameList = new List<string>();
                    foreach (KeyValuePair<string, byte> linkedItem in copyItem)
                    {
                        if (linkedItem.Value > 0)
                        {
                            linkedNameList.Add(linkedItem.Key);
                        }
                    }
                    foreach (string aitem in linkedNameList)
                    {
                        byte num = 0;
                        for (int m = 0; m < fieldsDataGridView.Rows.Count; m++)
                        {
                            bool isChecked;
                            if (fieldsDataGridView.Rows[m].Cells[0].Value != null && bool.TryParse(fieldsDataGridView.Rows[m].Cells[0].Value.ToString(), out isChecked) && isChecked)
                            {
                                num++;
                                if (copyItem[aitem] == m + 1)
                                {
                                    copyItem[aitem] = num;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            using PrinterLogShowForm frm = new PrinterLogShowForm();
            {
                // The dialog gets a copy of clog, so Cancel leaves the editor's log as it was.
                frm.log = clog.Copy();
                frm.LinkedItems = listtmp;
                frm.LytLogId = lytTmp;

                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Any differing link value, differing log id or changed log from the dialog
                    // marks the data modified. Each scratch table is expected to have the same
                    // keys as its working table.
                    for (int i = 0; i < edittingLinkedItems.Count; i++)
                    {
                        Dictionary<string, byte> orgTable = edittingLinkedItems[i];
                        Dictionary<string, byte> tmpTable = listtmp[i];
                        foreach (KeyValuePair<string, byte> v in orgTable)
                        {
                            if (v.Value != tmpTable[v.Key])
                            {
                                modifyData = true;
                                break;
                            }
                        }
                        if (modifyData)
                        {
                            break;
                        }
                    }
                    for (int k = 0; k < lytTmp.Count; k++)
                    {
                        if (lytTmp[k] != edittingLytLogId[k])
                        {
                            modifyData = true;
                            break;
                        }
                    }

                    // The dialog's log replaces clog only when it differs.
                    if (!frm.log.Equals(clog))
                    {
                        modifyData = true;
                        clog = frm.log.Copy();
                    }
                    if (modifyData)
                    {
                        if (modifyNewData == null)
                        {
                            modifyNewData = true;
                        }
                        // The scratch lists become the working lists, and their links are
                        // converted back to Flag values.
                        edittingLinkedItems = listtmp;
                        listtmp = null;
                        edittingLytLogId = lytTmp;
                        lytTmp = null;
                        int totalChecked = 0;
                        for (int i = 0; i < fieldGrid.Rows.Count; i++)
                        {
                            System.Data.DataRow rowData = fieldGrid.Rows[i];
                            if (rowData[0] != null && rowData[0] != DBNull.Value && rowData[0].ToString().ToUpper() == "TRUE")
                            {
                                totalChecked++;
                            }

                        }
                            // Walks rows from the bottom with newRowIndex counting down from the
                            // number of checked rows. With rows 1, 3 and 4 checked, position 3
                            // maps back to Flag 4, 2 to 3 and 1 to 1, and checkList stops a
                            // converted link being converted again.
                            int newRowIndex = totalChecked;
                            List<string> checkList = new List<string>();
                            for (int i = fieldGrid.Rows.Count - 1; i >= 0; i--)
                            {
                                System.Data.DataRow rowData = fieldGrid.Rows[i];
                                if (rowData[0] != null && rowData[0] != DBNull.Value && rowData[0].ToString().ToUpper() == "TRUE")
                                {
                                    byte num = 0;
                                    // An unparsable Flag leaves num at 0, so matching links are
                                    // set to 0.
                                    byte.TryParse(rowData[4].ToString(), out num);
                                    for (int j = 0; j < edittingLytLogId.Count; j++)
                                    {
                                        if (edittingLytLogId[j] == clog.log.id)
                                        {
                                            Dictionary<string, byte> orgTable = edittingLinkedItems[j];

                                            List<string> nameList = new List<string>();
                                            foreach (KeyValuePair<string, byte> orgItem in orgTable)
                                            {
                                                nameList.Add(orgItem.Key);
                                            }


                                            foreach (string aitem in nameList)
                                            {
                                                if (orgTable.ContainsKey(aitem))
                                                {
                                                    if (orgTable[aitem] == newRowIndex&&!checkList.Contains(aitem))
                                                    {
                                                        orgTable[aitem] = num;
                                                        checkList.Add(aitem);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    newRowIndex--;
                                }
                            }
                        okButton.Enabled = !isReadOnly;
                    }
                    // Refreshes the preview after OK whether or not anything changed.
                    SetFieldPreview();
                }
                else
                {
                    // Cancel drops the scratch copies, leaving the working data as GetData(true)
                    // left it.
                    listtmp = null;
                    lytTmp = null;
                }
            }
        }
        private void fieldsTypeComboBox_TextChanged(object sender, EventArgs e)
        {
            string text = fieldsTypeComboBox.Text;
        }
        /// <summary> 自動処理かどうかのフラグ項目 </summary>
        private bool autoSel = false;
        // 編集データ変更フラグ
        private bool modifyData = false;
        // 新規追加中の変更フラグ（null：新規追加直後で未変更）
        private bool? modifyNewData = false;

        /// <summary>
        /// 履歴リストの選択変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void logListDataGridView_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            // autoSelLog marks selections made by the form itself. Only user selections, and only
            // a row becoming selected, go further.
            if (autoSelLog) return;
            if (!e.Row.Selected) return;
            if (e.Row.Index == 0)
            {
                // Yes saves and No restores the working copy from the committed state. Cancel
                // reselects the log being edited and keeps the edits. An untouched new entry is left
                // without a prompt (Mono raises this event again when the selected row is first painted).
                if (okButton.Enabled && modifyNewData != null)
                {
                    DialogResult re = MessageBox.Show("履歴データの変更がありました。保存しますか？", PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
                    if (re == System.Windows.Forms.DialogResult.Yes)
                    {
                        // A failed save is treated as Cancel, so the edits stay and the previous
                        // row is reselected.
                        if (!FinishEdit())
                        {
                            re = System.Windows.Forms.DialogResult.Cancel;
                        }
                        else
                        {
                            // Refreshes the list captions from the committed logs, and writes only
                            // rows that exist.
                            for (int i = 0; i < logs.logs.Count; i++)
                            {
                                if (i < logListDataGridView.RowCount - 1)
                                {
                                    logListDataGridView.Rows[i + 1].Cells[0].Value = logs.logs[i].log.caption;
                                }
                            }
                        }
                    }
                    if (re == System.Windows.Forms.DialogResult.No)
                    {
                        modifyData = false;
                        RecoverData();
                    }
                    if (re == System.Windows.Forms.DialogResult.Cancel)
                    {
                        // Reselects by id because InitLogList preselects the first log, and clog
                        // becomes a copy of the working entry.
                        autoSelLog = true;
                        int currentLogId = clog.log.id;
                        InitLogList();
                        for (int i = 0; i < edittingLogs.logs.Count; i++)
                        {
                            if (edittingLogs.logs[i].log.id == currentLogId)
                            {
                                logListDataGridView.Rows[i + 1].Selected = true;
                                clog = edittingLogs.logs[i].Copy();
                                break;
                            }
                        }
                        okButton.Enabled = !isReadOnly;
                        autoSelLog = false;
                        return;
                    }
                }
                // Read-only users cannot start a new log.
                if (isReadOnly) return;
                // Starts a fresh definition in add mode and drops any scratch links from an
                // earlier dialog.
                NewLog();
                listtmp = null;
                lytTmp = null;
                okButton.Enabled = !isReadOnly;
                this.okButton.Text = this.b1;
                label6.Enabled = true;
                logTypeComboBox.Enabled = !isReadOnly;
                // The current child layout must be one of allLayout, or the index lookups below
                // fail.
                int currentIndex = allLayout.IndexOf(DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout().GetCurrentChildLayout());
                // Offers importing fields from the layout only when the committed or the working
                // id of the current child layout is 0, and that layout's type equals the new log's
                // type.
                if ((lytLogId[currentIndex] <= 0 || edittingLytLogId[currentIndex] <= 0) && allLayout[currentIndex].owner.header.type == clog.log.type)
                {
                    fromLayoutButton.Enabled = !isReadOnly;
                }
                else
                {
                    fromLayoutButton.Enabled = false;
                }

                // null marks an untouched new entry, so leaving it raises no save prompt until the
                // first edit.
                modifyNewData = null;
            }
            if (e.Row.Index > 0)
            {
                // Row r shows working entry r - 1 because row 0 is the new-entry row.
                int currentRowIndex = e.Row.Index - 1;
                if (okButton.Enabled && modifyNewData != null)
                {
                    // Remembers which log sits at the clicked position before a save can shift the
                    // list.
                    int oldLogId = edittingLogs.logs[currentRowIndex].log.id;
                    DialogResult re = MessageBox.Show("履歴データの変更がありました。保存しますか？", PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
                    if (re == System.Windows.Forms.DialogResult.Yes)
                    {
                        if (!FinishEdit())
                        {
                            re = System.Windows.Forms.DialogResult.Cancel;
                        }
                        else
                        {
                            // Saving a new log inserts it at the front, pushing entries down. If
                            // the clicked position now holds another id, the selection moves one
                            // row down to stay on the clicked log.
                            if (edittingLogs.logs[currentRowIndex].log.id != oldLogId)
                            {
                                currentRowIndex++;
                                autoSelLog = true;
                                logListDataGridView.Rows[currentRowIndex + 1].Selected = true;
                                autoSelLog = false;
                            }
                        }
                    }
                    if (re == System.Windows.Forms.DialogResult.No)
                    {
                        // No on a new entry just ends new mode. On an existing log the working
                        // copy is rebuilt from the committed data.
                        if (isNewLog)
                        {
                            isNewLog = false;
                        }
                        else
                        {
                            RecoverData();
                        }
                        modifyData = false;
                        modifyNewData = false;
                    }
                    if (re == System.Windows.Forms.DialogResult.Cancel)
                    {
                        autoSelLog = true;
                        oldLogId = clog.log.id;
                        // Cancel on a new entry reselects row 0 with autoSelLog set, so NewLog is
                        // not run again and the unsaved entry stays in the editor.
                        if (isNewLog)
                        {
                            logListDataGridView.Rows[0].Selected = true;
                        }
                        else
                        {
                            // For an existing log the list is rebuilt and the edited log
                            // reselected by id.
                            InitLogList();
                            for (int i = 0; i < edittingLogs.logs.Count; i++)
                            {
                                if (edittingLogs.logs[i].log.id == oldLogId)
                                {
                                    logListDataGridView.Rows[i + 1].Selected = true;
                                    clog = edittingLogs.logs[i].Copy();
                                    break;
                                }
                            }
                        }
                        okButton.Enabled = !isReadOnly;
                        autoSelLog = false;
                        return;
                    }
                }
                // Loads a copy of the working entry into the editor in overwrite mode, and the
                // button stays disabled until an edit. Rows past the committed count are not
                // loaded.
                if (currentRowIndex < logs.logs.Count)
                {
                    clog = edittingLogs.logs[currentRowIndex].Copy();
                    InitLog();
                    okButton.Enabled = false;
                    this.okButton.Text = this.b2;
                    listtmp = null;
                    lytTmp = null;
                }
                // An existing log's type cannot be changed here, and fields cannot be imported
                // from the layout.
                label6.Enabled = false;
                logTypeComboBox.Enabled = false;

                fromLayoutButton.Enabled = false;
            }
        }
        /// <summary>
        /// 新規追加の場合画面データを初期化する
        /// </summary>
        private void NewLog()
        {
            // isNewLog stays true until MakeLog succeeds or the user answers No when leaving the
            // entry.
            isNewLog = true;
            clog = new PrinterLog();
            // Caption and id are chosen by the working list's GetACaption and GetAId, before
            // InitLog shows them.
            clog.log.caption = edittingLogs.GetACaption();
            clog.log.id = edittingLogs.GetAId(null);
            InitLog();
            label6.Enabled = true;
            logTypeComboBox.Enabled = !isReadOnly;
            // Setting index 0 raises logTypeComboBox_SelectedIndexChanged, which changes clog only
            // while add mode is active with saving enabled.
            logTypeComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// 履歴の追加保存（保存ファイル名の重複チェック）
        /// </summary>
        /// <returns></returns>
        private bool MakeLog()
        {
            // Compared against every other log in the working list. Name formats are compared with
            // NUL characters trimmed from both ends, so formats that differ only in NUL padding
            // count as equal.
            foreach (PrinterLog aLog in edittingLogs.logs)
            {
                if (aLog.log.id != clog.log.id)
                {
                    // 記録先名称、保存場所、命名ルールの同じであれば登録できない
                    if (aLog.log.logFileDirectoryName == clog.log.logFileDirectoryName && aLog.log.logFileExtName == clog.log.logFileExtName && aLog.log.logFileNameFormat.Trim('\0') == clog.log.logFileNameFormat.Trim('\0') && aLog.log.savePlace == clog.log.savePlace)
                    {
                        MessageBox.Show("履歴保存ファイル名が既に使われています。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }
                }
            }
            // On success the list is rebuilt so the new log, inserted first by GetData, appears as
            // row 1, and the new-entry flags are reset.
            if (UpdateData())
            {
                InitLogList();
                fromLayout = false;
                this.isNewLog = false;
                modifyNewData = false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// True from NewLog until MakeLog succeeds or No is chosen in the list handler.
        /// </summary>
        private bool isNewLog = false;
        private void captionTextBox_TextChanged(object sender, EventArgs e)
        {
            // Edits go straight into clog. Programmatic caption changes during InitLog are skipped
            // through autoSelLog.
            if (autoSelLog) return;
            clog.log.caption = captionTextBox.Text;
            okButton.Enabled = !isReadOnly;
            if (modifyNewData == null)
            {
                modifyNewData = true;
            }
        }

        private void captionTextBox_Leave(object sender, EventArgs e)
        {
            // Shows a message on an invalid caption but does not keep focus in the box. Saving
            // checks again.
            CheckCaption();
        }

        private bool CheckCaption()
        {
            // Length is checked before emptiness, so an empty caption passes the length check and
            // then fails as undefined.
            string cTable = captionTextBox.Text;
            if (DataCenter.GetET().GetLength(cTable) > 32)
            {
                MessageBox.Show(string.Format("履歴名は最大英数字{0}桁（漢字{1}文字）です。", 32,16), PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            else if (cTable == "")
            {
                MessageBox.Show("履歴名を定義して下さい。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            else
            {
                // Another log in the committed list may not share the caption. clog's own entry is
                // excluded by id.
                foreach (PrinterLog aLog in logs.logs)
                {
                    if (aLog.log.caption == cTable && aLog.log.id != clog.log.id)
                    {
                        MessageBox.Show("履歴名が既に存在します。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// コンテキストメニュー上の削除履歴選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deleteLabelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Suppresses the selection handler while rows are removed, so it doesn't load or
                // prompt for each change.
                autoSelLog = true;
                int currentIndex = -1;
                for (int i = 0; i < logListDataGridView.RowCount; i++)
                {
                    if (logListDataGridView.Rows[i].Selected)
                    {
                        currentIndex = i;
                        break;
                    }
                }

                // Nothing selected, or the new-entry row, cannot be deleted.
                if (currentIndex <= 0) return;
                PrinterLog log = edittingLogs.logs[currentIndex - 1];

                // One confirmation is asked if any child layout uses the log, however many do.
                foreach (uint layoutId in edittingLytLogId)
                {
                    if (log.log.id == layoutId)
                    {
                        DialogResult result = MessageBox.Show("履歴定義が使用中です。\r\n削除したら、履歴記録ができなくなります。削除しますか？", PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if (result == System.Windows.Forms.DialogResult.No)
                        {
                            autoSelLog = false;
                            return;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                // Unlinks the log from every child layout in both the working and committed data
                // by zeroing the ids and all link values.
                for (int i = 0; i < edittingLytLogId.Count; i++)
                {
                    if (edittingLytLogId[i] == log.log.id)
                    {
                        edittingLytLogId[i] = 0;
                        Dictionary<string, byte> orgTable = edittingLinkedItems[i];

                        List<string> nameList = new List<string>();
                        foreach (KeyValuePair<string, byte> orgItem in orgTable)
                        {
                            nameList.Add(orgItem.Key);
                        }

                        foreach (string aitem in nameList)
                        {
                            orgTable[aitem] = 0;
                        }
                    }
                }
                for (int i = 0; i < lytLogId.Count; i++)
                {
                    if (lytLogId[i] == log.log.id)
                    {
                        lytLogId[i] = 0;
                        Dictionary<string, byte> orgTable = linkedItems[i];

                        List<string> nameList = new List<string>();
                        foreach (KeyValuePair<string, byte> orgItem in orgTable)
                        {
                            nameList.Add(orgItem.Key);
                        }

                        foreach (string aitem in nameList)
                        {
                            orgTable[aitem] = 0;
                        }
                    }
                }
                // The list row and the entries at the same index are removed from the working and
                // committed lists, which relies on both lists having the same order.
                logListDataGridView.Rows.RemoveAt(currentIndex);
                edittingLogs.logs.RemoveAt(currentIndex - 1);
                logs.logs.RemoveAt(currentIndex - 1);
                autoSelLog = false;
                // Selects the row that took the deleted one's place, or the new last row.
                // autoSelLog is already false, so this selection loads that log.
                logListDataGridView.ClearSelection();
                if (currentIndex < logListDataGridView.RowCount)
                {
                    logListDataGridView.Rows[currentIndex].Selected = true;
                }
                else
                {
                    logListDataGridView.Rows[currentIndex - 1].Selected = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // Delete is enabled only when a log row (not the new-entry row) is selected, logs
            // exist and the form is not read-only.
            int currentIndex = -1;
            for (int i = 0; i < logListDataGridView.RowCount; i++)
            {
                if (logListDataGridView.Rows[i].Selected)
                {
                    currentIndex = i;
                    break;
                }
            }
            if (edittingLogs.logs.Count <= 0 || currentIndex <= 0)
            {
                this.deleteLabelToolStripMenuItem.Enabled = false;
            }
            else
            {
                this.deleteLabelToolStripMenuItem.Enabled = !isReadOnly;
            }
        }

        private void logTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Acts only in add mode with saving enabled. Otherwise it just disables
            // fromLayoutButton.
            if (okButton.Enabled && okButton.Text == b1)
            {
                // Same index-to-type mapping as GetData.
                this.clog.log.type = (LayoutType)this.logTypeComboBox.SelectedIndex;
                if (logTypeComboBox.SelectedIndex == 12)
                {
                    this.clog.log.type = LayoutType.CopyLayout;
                }
                if (logTypeComboBox.SelectedIndex == 13)
                {
                    this.clog.log.type = LayoutType.Beef;
                }
                if (logTypeComboBox.SelectedIndex == 14)
                {
                    this.clog.log.type = LayoutType.TableLayout;
                }
                if (logTypeComboBox.SelectedIndex == 15)
                {
                    this.clog.log.type = LayoutType.POPingNetzXLayout;
                }
                if (logTypeComboBox.SelectedIndex == 16)
                {
                    this.clog.log.type = LayoutType.FA4Layout;
                }
                ChildLayout child = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout().GetCurrentChildLayout();
                int currentIndex = allLayout.IndexOf(child);

                // Rebuilds the type choices, since the discount items appear only for discount
                // logs.
                InitLogFieldType();
                // After an import from the layout, that child layout's link to this log is undone,
                // the fields are cleared and the grid emptied.
                if (fromLayout)
                {
                    if (edittingLytLogId[currentIndex] == clog.log.id)
                    {
                        edittingLytLogId[currentIndex] = 0;
                        Dictionary<string, byte> orgTable = edittingLinkedItems[currentIndex];

                        List<string> nameList = new List<string>();
                        foreach (KeyValuePair<string, byte> orgItem in orgTable)
                        {
                            nameList.Add(orgItem.Key);
                        }

                        foreach (string aitem in nameList)
                        {
                            orgTable[aitem] = 0;
                        }
                    }
                    clog.log.fields.Clear();
                    fieldGrid.Rows.Clear();
                    for (int i = 0; i < fieldsDataGridView.RowCount; i++)
                    {
                        System.Data.DataRow row = fieldGrid.NewRow();
                        fieldGrid.Rows.Add(row);
                    }
                    fromLayout = false;
                    // Setting false raises the select-all handler, which clears every row's check
                    // when the state changes.
                    selectAllCheckBox.Checked = false;
                }
                // For non-discount types, rows whose Type is above 100 are removed, then blank
                // rows are appended until the table matches the grid's row count. For example,
                // with two such rows among 56, 54 remain and two blank rows are added at the end.
                if (clog.log.type != LayoutType.Discount)
                {
                    for (int i = fieldGrid.Rows.Count - 1; i >= 0; i--)
                    {
                        if (fieldGrid.Rows[i][3] != null)
                        {
                            string v = fieldGrid.Rows[i][3].ToString();
                            int num;
                            if (int.TryParse(v, out num))
                            {
                                if (num > 100)
                                {
                                    fieldGrid.Rows.RemoveAt(i);
                                }
                            }
                        }
                    }
                    for (int i = fieldGrid.Rows.Count; i < fieldsDataGridView.RowCount; i++)
                    {
                        System.Data.DataRow row = fieldGrid.NewRow();
                        fieldGrid.Rows.Add(row);
                    }
                }
                fieldsDataGridView.Refresh();
                // Same enabling rule as for a new entry, but checking only the working id.
                if (edittingLytLogId[currentIndex] <= 0 && child.owner.header.type == clog.log.type)
                {
                    fromLayoutButton.Enabled = !isReadOnly;
                }
                else
                {
                    fromLayoutButton.Enabled = false;
                }
                // Changing the type counts as the first edit of a new entry.
                if (modifyNewData == null)
                {
                    modifyNewData = true;
                }

            }
            else
            {
                fromLayoutButton.Enabled = false;
            }
        }

        /// <summary>
        /// Set by fromLayoutButton_Click. It tells the type handler to undo that import, and
        /// MakeLog clears it.
        /// </summary>
        private bool fromLayout = false;
        private void fromLayoutButton_Click(object sender, EventArgs e)
        {
            PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = partnerData.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            // Works only when the designer's current layout type equals the log's type and its
            // current child layout has no working log id. The user is asked first.
            if (layout.header.type != clog.log.type) return;
            int currentIndex = allLayout.IndexOf(child);
            if (edittingLytLogId[currentIndex] != 0) return;

            if (MessageBox.Show(this, MessageRes.LogFieldFromLayout, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No) return;
            List<LayoutItemBase> items = child.items.ToList();
            // Discount layouts get the eight discount fields in rows 1–8, with Types 101–108,
            // DataType 1 and Flags 1–8. No item links are made here, and
            // LinkDiscLayoutSpecialItemToLog links such items when the form closes.
            if (layout.IsDiscLayout())
            {
                fieldGrid.Rows.Clear();
                for (int i = 0; i < fieldsDataGridView.RowCount; i++)
                {
                    System.Data.DataRow row = fieldGrid.NewRow();
                    fieldGrid.Rows.Add(row);
                }
                System.Data.DataRow rowData = fieldGrid.Rows[0];
                rowData[0] = true;
                rowData[1] = PartnerRes.MaintLogFieldTypeDiscEmpoyeeNo;
                rowData[3] = 101;
                rowData[2] = 1;
                rowData[4] = 1;

                rowData = fieldGrid.Rows[1];
                rowData[0] = true;
                rowData[1] = PartnerRes.MaintLogFieldTypeDiscEmpoyerNo;
                rowData[3] = 102;
                rowData[2] = 1;
                rowData[4] = 2;

                rowData = fieldGrid.Rows[2];
                rowData[0] = true;
                rowData[1] = PartnerRes.MaintLogFieldTypeDiscOldBarcode;
                rowData[3] = 103;
                rowData[2] = 1;
                rowData[4] = 3;

                rowData = fieldGrid.Rows[3];
                rowData[0] = true;
                rowData[1] = PartnerRes.MaintLogFieldTypeDiscNewBarcode;
                rowData[3] = 104;
                rowData[2] = 1;
                rowData[4] = 4;

                rowData = fieldGrid.Rows[4];
                rowData[0] = true;
                rowData[1] = PartnerRes.MaintLogFieldTypeDiscOldPrice;
                rowData[3] = 105;
                rowData[2] = 1;
                rowData[4] = 5;

                rowData = fieldGrid.Rows[5];
                rowData[0] = true;
                rowData[1] = PartnerRes.MaintLogFieldTypeDiscNewPrice;
                rowData[3] = 106;
                rowData[2] = 1;
                rowData[4] = 6;

                rowData = fieldGrid.Rows[6];
                rowData[0] = true;
                rowData[1] = PartnerRes.MaintLogFieldTypeDiscPercent;
                rowData[3] = 107;
                rowData[2] = 1;
                rowData[4] = 7;

                rowData = fieldGrid.Rows[7];
                rowData[0] = true;
                rowData[1] = PartnerRes.MaintLogFieldTypeDiscPercentMethod;
                rowData[3] = 108;
                rowData[2] = 1;
                rowData[4] = 8;

                // Every child layout of the same layout gets this log's id, not only the current
                // one.
                edittingLytLogId[currentIndex] = (uint)clog.log.id;
                for (int i = 0; i < allLayout.Count; i++)
                {
                    if (i < edittingLytLogId.Count)
                    {
                        if (allLayout[i].owner.header.id == layout.header.id)
                        {
                            edittingLytLogId[i] = (uint)clog.log.id;
                        }
                    }
                }
                // Checking the header box runs SetAllCheck(true) through its handler, which fills
                // empty DataType and Type cells of named rows.
                selectAllCheckBox.Checked = true;
                fieldsDataGridView.Refresh();
            }
            else
            {
                // Takes at most 28 items in layout order, skipping hidden items, line items and
                // text items with a fixed data source. If no item qualifies, nothing changes.
                List<LayoutItemBase> newItems = new List<LayoutItemBase>();
                int index = 0;
                foreach (LayoutItemBase item in items)
                {
                    if (item.itemBase.printProperty.isHidden) continue;
                    if (item is LineItem) continue;
                    if (item is TextItem && item.IsDataSource(DataSource.Fix)) continue;
                    newItems.Add(item);
                    index++;
                    if (index >= 28)
                    {
                        break;
                    }
                }
                items = newItems;
                if (items.Count <= 0) return;
                fieldGrid.Rows.Clear();
                for (int i = 0; i < fieldsDataGridView.RowCount; i++)
                {
                    System.Data.DataRow row = fieldGrid.NewRow();
                    fieldGrid.Rows.Add(row);
                }
                if (items.Count > 0)
                {
                    // The grid grows when the items outnumber its rows, and matching table rows
                    // are appended.
                    if (items.Count > fieldsDataGridView.RowCount)
                    {
                        fieldsDataGridView.RowCount = items.Count;
                        for (int i = fieldGrid.Rows.Count; i < fieldsDataGridView.RowCount; i++)
                        {
                            System.Data.DataRow row = fieldGrid.NewRow();
                            fieldGrid.Rows.Add(row);
                        }
                    }
                    for (int i = 0; i < items.Count; i++)
                    {
                        LayoutItemBase item = items[i];
                        if (i < fieldGrid.Rows.Count)
                        {
                            System.Data.DataRow rowData = fieldGrid.Rows[i];
                            // Each item becomes a checked row with its caption, Type 0, DataType 1
                            // and Flag i + 1.
                            rowData[0] = true;
                            rowData[1] = item.itemBase.caption;
                            rowData[3] = 0;
                            rowData[2] = 1;
                            rowData[4] = i + 1;
                        }
                    }

                    // Item i links to Flag i + 1 in the current child layout only. Other child
                    // layouts of the layout get the log id but keep their links.
                    for (byte i = 0; i < items.Count; i++)
                    {
                        edittingLinkedItems[currentIndex][items[i].itemBase.id] = (byte)(i + 1);
                    }
                    edittingLytLogId[currentIndex] = (uint)clog.log.id;
                    for (int i = 0; i < allLayout.Count; i++)
                    {
                        if (i < edittingLytLogId.Count)
                        {
                            if (allLayout[i].owner.header.id == layout.header.id)
                            {
                                edittingLytLogId[i] = (uint)clog.log.id;
                            }
                        }
                    }
                    selectAllCheckBox.Checked = true;
                    fieldsDataGridView.Refresh();
                }
            }
            // Marks the import so that a later type change undoes it.
            fromLayout = true;
            if (modifyNewData == null)
            {
                modifyNewData = true;
            }
        }

        private void logListDataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Double-clicking a selected log row (not the new-entry row) opens the layout-link
            // dialog, unless the form is read-only.
            if (e.RowIndex <= 0) return;
            if (isReadOnly) return;
            if (!logListDataGridView.Rows[e.RowIndex].Selected) return;
            SetLayoutToLog();
        }

        /// <summary>
        /// Creates and wires the controls. The field grid runs in virtual mode with drag and drop
        /// and all its handlers attached, Column3 holds the two DataType choices, the type combo
        /// has 17 resource items (indices 0–16, used by InitLog and GetData), and the log list uses
        /// contextMenuStrip1 for deletion.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrinterLogForm));
            this.label1 = new System.Windows.Forms.Label();
            this.fieldsDataGridView = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.okButton = new System.Windows.Forms.Button();
            this.optioneButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.prevFieldsDataGridView = new System.Windows.Forms.DataGridView();
            this.label3 = new System.Windows.Forms.Label();
            this.fieldsTypeComboBox = new neoXPartner.PartnerComboBox();
            this.selectAllCheckBox = new System.Windows.Forms.CheckBox();
            this.setLogButton = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.captionTextBox = new System.Windows.Forms.TextBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.logTypeComboBox = new neoXPartner.PartnerComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.fromLayoutButton = new System.Windows.Forms.Button();
            this.logListDataGridView = new neoXPartner.LabelView();
            this.Labels = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteLabelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.fieldsDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.prevFieldsDataGridView)).BeginInit();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logListDataGridView)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // fieldsDataGridView
            // 
            resources.ApplyResources(this.fieldsDataGridView, "fieldsDataGridView");
            this.fieldsDataGridView.AllowDrop = true;
            this.fieldsDataGridView.AllowUserToAddRows = false;
            this.fieldsDataGridView.AllowUserToDeleteRows = false;
            this.fieldsDataGridView.AllowUserToResizeColumns = false;
            this.fieldsDataGridView.AllowUserToResizeRows = false;
            this.fieldsDataGridView.BackgroundColor = System.Drawing.Color.White;
            this.fieldsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.fieldsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4});
            this.fieldsDataGridView.MultiSelect = false;
            this.fieldsDataGridView.Name = "fieldsDataGridView";
            this.fieldsDataGridView.RowHeadersVisible = false;
            this.fieldsDataGridView.RowTemplate.Height = 23;
            this.fieldsDataGridView.VirtualMode = true;
            this.fieldsDataGridView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.fieldsDataGridView_CellBeginEdit);
            this.fieldsDataGridView.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.fieldsDataGridView_CellMouseDoubleClick);
            this.fieldsDataGridView.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.fieldsDataGridView_CellMouseUp);
            this.fieldsDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.fieldsDataGridView_CellValueChanged);
            this.fieldsDataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.fieldsDataGridView_CellValueNeeded);
            this.fieldsDataGridView.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.fieldsDataGridView_CellValuePushed);
            this.fieldsDataGridView.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.fieldsDataGridView_RowPostPaint);
            this.fieldsDataGridView.Scroll += new System.Windows.Forms.ScrollEventHandler(this.fieldsDataGridView_Scroll);
            this.fieldsDataGridView.DragDrop += new System.Windows.Forms.DragEventHandler(this.fieldsDataGridView_DragDrop);
            this.fieldsDataGridView.DragOver += new System.Windows.Forms.DragEventHandler(this.fieldsDataGridView_DragOver);
            this.fieldsDataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fieldsDataGridView_KeyDown);
            this.fieldsDataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fieldsDataGridView_MouseDown);
            this.fieldsDataGridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.fieldsDataGridView_MouseMove);
            this.fieldsDataGridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.fieldsDataGridView_MouseUp);
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            // 
            // Column2
            // 
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            // 
            // Column3
            // 
            this.Column3.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            resources.ApplyResources(this.Column3, "Column3");
            this.Column3.Items.AddRange(new object[] {
            "元データを記録",
            "印字データを記録"});
            this.Column3.Name = "Column3";
            this.Column3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Column3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Column4
            // 
            resources.ApplyResources(this.Column4, "Column4");
            this.Column4.Name = "Column4";
            this.Column4.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // optioneButton
            // 
            resources.ApplyResources(this.optioneButton, "optioneButton");
            this.optioneButton.Name = "optioneButton";
            this.optioneButton.UseVisualStyleBackColor = true;
            this.optioneButton.Click += new System.EventHandler(this.optioneButton_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // prevFieldsDataGridView
            // 
            resources.ApplyResources(this.prevFieldsDataGridView, "prevFieldsDataGridView");
            this.prevFieldsDataGridView.AllowDrop = true;
            this.prevFieldsDataGridView.AllowUserToAddRows = false;
            this.prevFieldsDataGridView.AllowUserToDeleteRows = false;
            this.prevFieldsDataGridView.AllowUserToResizeColumns = false;
            this.prevFieldsDataGridView.AllowUserToResizeRows = false;
            this.prevFieldsDataGridView.BackgroundColor = System.Drawing.Color.White;
            this.prevFieldsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.prevFieldsDataGridView.MultiSelect = false;
            this.prevFieldsDataGridView.Name = "prevFieldsDataGridView";
            this.prevFieldsDataGridView.ReadOnly = true;
            this.prevFieldsDataGridView.RowHeadersVisible = false;
            this.prevFieldsDataGridView.RowTemplate.Height = 23;
            this.prevFieldsDataGridView.VirtualMode = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // fieldsTypeComboBox
            // 
            resources.ApplyResources(this.fieldsTypeComboBox, "fieldsTypeComboBox");
            this.fieldsTypeComboBox.FormattingEnabled = true;
            this.fieldsTypeComboBox.Name = "fieldsTypeComboBox";
            this.fieldsTypeComboBox.TextChanged += new System.EventHandler(this.fieldsTypeComboBox_TextChanged);
            this.fieldsTypeComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fieldsTypeComboBox_KeyDown);
            this.fieldsTypeComboBox.Leave += new System.EventHandler(this.fieldsTypeComboBox_Leave);
            // 
            // selectAllCheckBox
            // 
            resources.ApplyResources(this.selectAllCheckBox, "selectAllCheckBox");
            this.selectAllCheckBox.Name = "selectAllCheckBox";
            this.selectAllCheckBox.UseVisualStyleBackColor = true;
            this.selectAllCheckBox.CheckedChanged += new System.EventHandler(this.selectAllCheckBox_CheckedChanged);
            // 
            // setLogButton
            // 
            resources.ApplyResources(this.setLogButton, "setLogButton");
            this.setLogButton.Name = "setLogButton";
            this.setLogButton.UseVisualStyleBackColor = true;
            this.setLogButton.Click += new System.EventHandler(this.setLogButton_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // captionTextBox
            // 
            resources.ApplyResources(this.captionTextBox, "captionTextBox");
            this.captionTextBox.Name = "captionTextBox";
            this.captionTextBox.TextChanged += new System.EventHandler(this.captionTextBox_TextChanged);
            this.captionTextBox.Leave += new System.EventHandler(this.captionTextBox_Leave);
            // 
            // groupBox5
            // 
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Controls.Add(this.fieldsTypeComboBox);
            this.groupBox5.Controls.Add(this.prevFieldsDataGridView);
            this.groupBox5.Controls.Add(this.label2);
            this.groupBox5.Controls.Add(this.selectAllCheckBox);
            this.groupBox5.Controls.Add(this.fieldsDataGridView);
            this.groupBox5.Controls.Add(this.label3);
            this.groupBox5.Controls.Add(this.logTypeComboBox);
            this.groupBox5.Controls.Add(this.label6);
            this.groupBox5.Controls.Add(this.fromLayoutButton);
            this.groupBox5.Controls.Add(this.captionTextBox);
            this.groupBox5.Controls.Add(this.label5);
            this.groupBox5.Controls.Add(this.okButton);
            this.groupBox5.Controls.Add(this.label1);
            this.groupBox5.Controls.Add(this.setLogButton);
            this.groupBox5.Controls.Add(this.optioneButton);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // logTypeComboBox
            // 
            resources.ApplyResources(this.logTypeComboBox, "logTypeComboBox");
            this.logTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.logTypeComboBox.FormattingEnabled = true;
            this.logTypeComboBox.Items.AddRange(new object[] {
            resources.GetString("logTypeComboBox.Items"),
            resources.GetString("logTypeComboBox.Items1"),
            resources.GetString("logTypeComboBox.Items2"),
            resources.GetString("logTypeComboBox.Items3"),
            resources.GetString("logTypeComboBox.Items4"),
            resources.GetString("logTypeComboBox.Items5"),
            resources.GetString("logTypeComboBox.Items6"),
            resources.GetString("logTypeComboBox.Items7"),
            resources.GetString("logTypeComboBox.Items8"),
            resources.GetString("logTypeComboBox.Items9"),
            resources.GetString("logTypeComboBox.Items10"),
            resources.GetString("logTypeComboBox.Items11"),
            resources.GetString("logTypeComboBox.Items12"),
            resources.GetString("logTypeComboBox.Items13"),
            resources.GetString("logTypeComboBox.Items14"),
            resources.GetString("logTypeComboBox.Items15"),
            resources.GetString("logTypeComboBox.Items16")});
            this.logTypeComboBox.Name = "logTypeComboBox";
            this.logTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.logTypeComboBox_SelectedIndexChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // fromLayoutButton
            // 
            resources.ApplyResources(this.fromLayoutButton, "fromLayoutButton");
            this.fromLayoutButton.Name = "fromLayoutButton";
            this.fromLayoutButton.UseVisualStyleBackColor = true;
            this.fromLayoutButton.Click += new System.EventHandler(this.fromLayoutButton_Click);
            // 
            // logListDataGridView
            // 
            resources.ApplyResources(this.logListDataGridView, "logListDataGridView");
            this.logListDataGridView.AllowUserToAddRows = false;
            this.logListDataGridView.AllowUserToDeleteRows = false;
            this.logListDataGridView.AllowUserToResizeColumns = false;
            this.logListDataGridView.AllowUserToResizeRows = false;
            this.logListDataGridView.BackgroundColor = System.Drawing.Color.White;
            this.logListDataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.logListDataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.logListDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.logListDataGridView.ColumnHeadersVisible = false;
            this.logListDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Labels});
            this.logListDataGridView.ContextMenuStrip = this.contextMenuStrip1;
            this.logListDataGridView.MultiSelect = false;
            this.logListDataGridView.Name = "logListDataGridView";
            this.logListDataGridView.ReadOnly = true;
            this.logListDataGridView.RowHeadersVisible = false;
            this.logListDataGridView.RowTemplate.Height = 23;
            this.logListDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.logListDataGridView.ShowCellErrors = false;
            this.logListDataGridView.ShowCellToolTips = false;
            this.logListDataGridView.ShowEditingIcon = false;
            this.logListDataGridView.ShowRowErrors = false;
            this.logListDataGridView.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.logListDataGridView_CellMouseDoubleClick);
            this.logListDataGridView.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.logListDataGridView_RowStateChanged);
            // 
            // Labels
            // 
            resources.ApplyResources(this.Labels, "Labels");
            this.Labels.Name = "Labels";
            this.Labels.ReadOnly = true;
            // 
            // contextMenuStrip1
            // 
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteLabelToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // deleteLabelToolStripMenuItem
            // 
            resources.ApplyResources(this.deleteLabelToolStripMenuItem, "deleteLabelToolStripMenuItem");
            this.deleteLabelToolStripMenuItem.Name = "deleteLabelToolStripMenuItem";
            this.deleteLabelToolStripMenuItem.Click += new System.EventHandler(this.deleteLabelToolStripMenuItem_Click);
            // 
            // PrinterLogForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.logListDataGridView);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.label4);
            this.Name = "PrinterLogForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PrinterLogForm_FormClosing);
            this.Load += new System.EventHandler(this.PrinterLogForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.fieldsDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.prevFieldsDataGridView)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logListDataGridView)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
