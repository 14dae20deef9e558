/*
 * Shows a dialog for editing the reference values of formula options, split across two grids: IDs
 * whose first character is 'H' go in the lower grid and all other IDs go in the upper grid. On
 * load it reduces the full option list to the IDs in InitOps, adds placeholder entries for IDs
 * that appear only in InitOps, copies saved values from Mng, and then splits the list by that
 * leading 'H'. On OK it rejects duplicate IDs within each grid, replaces Mng with a new manager
 * built from the grid rows, and records the checkbox state. Callers therefore set InitOps and Mng
 * before the form loads, and read Mng and ClearItemFormulaFlag after an OK result. Adding, editing
 * and OK are disabled when the password manager does not allow editing everything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace neoXPartner
{
    /// <summary>
    /// Dialog result handling goes through the DoOk override, and colour and appearance settings
    /// are applied through ResetUI.
    /// </summary>
    public class SetFormulaOptionForm : CommonDialog,IUIAppColorSet
    {
        /// <summary>
        /// Upper grid, holding the non-'H' options; column 0 holds the name (hidden), column 1 the
        /// ID and column 2 the reference value.
        /// </summary>
        private DataGridView printerSettingDataGridView;
        private Button okButton;
        private Button cancelButton;
        private Label label1;
        private Label label2;
        /// <summary>
        /// Lower grid, holding the 'H' options, with the same three-column layout as the upper
        /// grid.
        /// </summary>
        private DataGridView printerInfoDataGridView;
        private Button addbutton2;
        private Button addbutton1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem deleteToolStripMenuItem1;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem deleteToolStripMenuItem2;
        /// <summary>
        /// Column1 and Column4 are the hidden, read-only name columns; their values are still read
        /// in DoOk and passed to ResetOption.
        /// </summary>
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn Column6;
        /// <summary>
        /// Its state is copied into clearItemFormulaFlag only when OK succeeds.
        /// </summary>
        private CheckBox clearItemFormulaFlagCheckBox;

        //初期で表示したい項目
        private List<string> initOps = new List<string>();

        //初期で表示したい項目
        public List<string> InitOps
        {
            // The setter stores the caller's list reference, and Load removes entries from that
            // list in place, so the caller's own list is changed as well.
            get { return this.initOps; }
            set { this.initOps = value; }
        }
        //選択項目
        private List<FormulaOption> options = new List<FormulaOption>();
        /// <summary>
        /// After Load, options holds the loaded non-'H' options and options2 holds the 'H' ones;
        /// the delete menus use them to decide which rows may not be removed.
        /// </summary>
        private List<FormulaOption> options2 = new List<FormulaOption>();
        private FormulaOptionManager mng = new FormulaOptionManager();

        //選択項目
        public FormulaOptionManager Mng
        {
            // Load reads saved values from this manager, and a successful DoOk replaces it with a
            // new instance, so read it again after OK instead of keeping the reference passed in.
            get { return this.mng; }
            set { this.mng = value; }
        }

        private bool clearItemFormulaFlag = false;

        /// <summary>
        /// Written only in DoOk, so it keeps whatever value it had before whenever the dialog is
        /// cancelled.
        /// </summary>
        public bool ClearItemFormulaFlag { get => clearItemFormulaFlag; set => clearItemFormulaFlag = value; }

        /// <summary>
        /// 
        /// </summary>
        public SetFormulaOptionForm()
        {
            InitializeComponent();
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetFormulaOptionForm_Load(object sender, EventArgs e)
        {
            //印刷設定ファイルの読み込み
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = data.layoutManager.GetCurrentLayout();
            ChildLayout childLayout = layout.GetCurrentChildLayout();
            Preset preset = data.GetPreset(layout.header.id);
            // Decides further down whether the add buttons, OK button, checkbox and grid editing
            // are enabled.
            bool enable = data.passwordManager.IsEnableEditAll();

            //全項目を取得
            options = FormulaInputForm.GetFormulaOptions();

            //使用しない項目は消す

            //受注単位数量で入力を除外　24/08/23
            for (int i = initOps.Count - 1; i >= 0; i--)
            {
                // The loop walks backward so that RemoveAt never shifts an entry that is still to
                // be visited; O029 is removed in every case.
                if (initOps[i] == "O029")
                {
                    initOps.RemoveAt(i);
                }
                //諸掛の税率は消す　 23/07/06
                else if (initOps[i] == "O161" || initOps[i] == "O162")
                {
                    // O161 and O162 are dropped only when the layout manager reports that a tax
                    // rate is in use; otherwise they stay.
                    if (data.layoutManager.IsUseTaxRate())
                    {
                        initOps.RemoveAt(i);
                    }
                }

            }


            // Keeps only the options whose ID appears in initOps; for example, options {O001,
            // O002, H001} with initOps {O002, H001} leaves {O002, H001}.
            for (int i = options.Count - 1; i >= 0; i--)
            {
                FormulaOption op = options[i];

                bool found = false;
                foreach (string op2 in initOps)
                {
                    if (op2 == op.id)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    options.RemoveAt(i);
                }
            }

            //設定値にだけあるIDも追加する
            foreach (string id in initOps)
            {
                //ヘッダ情報項目はＩＤ保存項目を使うので、使用しない
                if (id.ToUpper() == "H003" || id.ToUpper() == "H007")
                {

                }
                else
                {

                    // For IDs in initOps that the full list lacks, a placeholder option named
                    // "ユーザ定義" with no value is appended; H003 and H007 (compared
                    // case-insensitively) never get a placeholder.
                    bool found = false;
                    foreach (FormulaOption op in options)
                    {
                        if (op.id == id)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {

                        FormulaOption op2 = new FormulaOption();
                        op2.id = id;
                        op2.name = "ユーザ定義";

                        options.Add(op2);
                    }
                }
            }

            //参照値をマージする
            FormulaOptionManager tmp = mng;
            // Copies the value of each saved option onto the displayed option with the same ID;
            // saved options with no displayed match are not shown, and DoOk, which rebuilds Mng
            // only from the grids, does not carry them over.
            FormulaOption[] savedOptions = tmp.options.ToArray();
            foreach (FormulaOption op in savedOptions)
            {
                foreach (FormulaOption op2 in options)
                {
                    if (op.id == op2.id)
                    {
                        op2.value = op.value;
                    }
                }
            }

            //options2を本体情報に移す
            for (int i = options.Count - 1; i >= 0; i--)
            {
                // The check is case-sensitive, so only an upper-case 'H' counts; inserting at
                // index 0 while walking backward keeps the original order, e.g. [O1,H1,O2,H2]
                // yields options2 [H1,H2].
                if (options[i].id[0] == 'H')
                {
                    this.options2.Insert(0, options[i]);

                    options.RemoveAt(i);
                }
            }

            //ヘッダーID
            foreach (FormulaOption op in options)
            {
                // Grows the grid by one row and fills the last row; loaded IDs are made read-only,
                // while rows added with the add buttons keep an editable ID.
                printerSettingDataGridView.RowCount++;
                DataGridViewRow row = printerSettingDataGridView.Rows[printerSettingDataGridView.RowCount - 1];

                row.Cells[0].Value = op.name;
                row.Cells[1].Value = op.id;
                row.Cells[1].ReadOnly = true;

                row.Cells[2].Value = op.value;

            }

            // Attached after the rows are filled; the Opening handler decides whether its delete
            // item is enabled.
            printerSettingDataGridView.ContextMenuStrip = contextMenuStrip1;

            //本体情報
            foreach (FormulaOption op in options2)
            {
                printerInfoDataGridView.RowCount++;
                DataGridViewRow row = printerInfoDataGridView.Rows[printerInfoDataGridView.RowCount - 1];

                row.Cells[0].Value = op.name;
                row.Cells[1].Value = op.id;
                row.Cells[1].ReadOnly = true;

                row.Cells[2].Value = op.value;

            }

            printerInfoDataGridView.ContextMenuStrip = contextMenuStrip2;

            // Applies the current application colour and appearance settings to this form's
            // controls.
            ResetUI(UIAPPSettingManager.Setting);

            addbutton1.Enabled = enable;
            addbutton2.Enabled = enable;

            okButton.Enabled = enable;

            clearItemFormulaFlagCheckBox.Enabled = enable;

            printerInfoDataGridView.ReadOnly = !enable;

            printerSettingDataGridView.ReadOnly = !enable;

        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a modally shown form, and nothing in Mng or the flag is
            // changed.
            this.DialogResult = DialogResult.Cancel;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            DoOk();
        }

        /// <summary>
        /// Validates both grids before touching Mng, so if a duplicate is found the dialog stays
        /// open and the previous manager remains unchanged.
        /// </summary>
        protected override void DoOk()
        {

            printerSettingDataGridView.ClearSelection();
            printerInfoDataGridView.ClearSelection();

            //ID重複チェック
            for (int i = 0; i < printerSettingDataGridView.RowCount; i++)
            {
                // Each row's ID is compared exactly with every earlier row in the same grid; for
                // rows with IDs [O001, O002, O001], the error is raised at row 2 and the cursor
                // moves there. Rows with a null ID are skipped, and an ID that appears in both
                // grids is not flagged.
                DataGridViewRow row = printerSettingDataGridView.Rows[i];
                if (row.Cells[1].Value == null)
                {
                }
                else
                {
                    string id = row.Cells[1].Value.ToString();

                    for (int j = 0; j < i; j++)
                    {
                        if (printerSettingDataGridView.Rows[j].Cells[1].Value != null &&
                            id == printerSettingDataGridView.Rows[j].Cells[1].Value.ToString())
                        {
                            MessageBox.Show("ID重複！", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            printerSettingDataGridView.CurrentCell = printerSettingDataGridView.Rows[i].Cells[1];
                            return;
                        }
                    }
                }
            }

            //ID重複チェック
            for (int i = 0; i < printerInfoDataGridView.RowCount; i++)
            {
                // Applies the same duplicate check to the lower grid, which runs only once the
                // upper grid has passed.
                DataGridViewRow row = printerInfoDataGridView.Rows[i];
                if (row.Cells[1].Value == null)
                {
                }
                else
                {
                    string id = row.Cells[1].Value.ToString();

                    for (int j = 0; j < i; j++)
                    {
                        if (printerInfoDataGridView.Rows[j].Cells[1].Value != null &&
                            id == printerInfoDataGridView.Rows[j].Cells[1].Value.ToString())
                        {
                            MessageBox.Show("ID重複！", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);

                            printerInfoDataGridView.CurrentCell = printerInfoDataGridView.Rows[i].Cells[1];
                            return;
                        }
                    }
                }
            }

            //パラメータの上書き
            mng = new FormulaOptionManager();

            // Rows whose ID is null or empty are skipped; a null value is written back into the
            // cell as "" so that ToString succeeds, and each row passes its ID, name and value to
            // ResetOption in that order.
            for (int i = 0; i < printerSettingDataGridView.RowCount; i++)
            {
                DataGridViewRow row = printerSettingDataGridView.Rows[i];
                if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "")
                {

                }
                else
                {
                    if (row.Cells[2].Value == null)
                    {
                        row.Cells[2].Value = "";
                    }
                    //代入
                    mng.ResetOption(row.Cells[1].Value.ToString(),
                        row.Cells[0].Value.ToString(),
                        row.Cells[2].Value.ToString());
                }
            }

            // The lower grid's rows are added after the upper grid's rows, into the same new
            // manager.
            for (int i = 0; i < printerInfoDataGridView.RowCount; i++)
            {
                DataGridViewRow row = printerInfoDataGridView.Rows[i];
                if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "")
                {

                }
                else
                {
                    if (row.Cells[2].Value == null)
                    {
                        row.Cells[2].Value = "";
                    }
                    //代入
                    mng.ResetOption(row.Cells[1].Value.ToString(),
                        row.Cells[0].Value.ToString(),
                        row.Cells[2].Value.ToString());
                }
            }

            // Set only after both checks pass, just before the OK result closes the dialog.
            this.clearItemFormulaFlag = clearItemFormulaFlagCheckBox.Checked;

            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Appends a row with the placeholder name, ID "O000" and value "1", then puts the cursor
        /// on the ID cell so it can be edited; adding twice without renaming gives two O000 rows,
        /// which DoOk rejects.
        /// </summary>
        private void addbutton1_Click(object sender, EventArgs e)
        {

            printerSettingDataGridView.RowCount++;
            DataGridViewRow row = printerSettingDataGridView.Rows[printerSettingDataGridView.RowCount - 1];
            row.Cells[0].Value = "ユーザ定義";
            row.Cells[1].Value = "O000";
            row.Cells[2].Value = "1";
            printerSettingDataGridView.ClearSelection();

            printerSettingDataGridView.CurrentCell = row.Cells[1];

            row.Cells[1].Selected = true;
        }

        /// <summary>
        /// Works the same way for the lower grid, with the default ID "H000".
        /// </summary>
        private void addbutton2_Click(object sender, EventArgs e)
        {

            printerInfoDataGridView.RowCount++;
            DataGridViewRow row = printerInfoDataGridView.Rows[printerInfoDataGridView.RowCount - 1];
            row.Cells[0].Value = "ユーザ定義";
            row.Cells[1].Value = "H000";
            row.Cells[2].Value = "1";

            printerInfoDataGridView.ClearSelection();

            printerInfoDataGridView.CurrentCell = row.Cells[1];

            row.Cells[1].Selected = true;

        }

        /// <summary>
        /// Gathers the distinct row indices of the selected cells; for example, cells in rows 2 and
        /// 5 give {2, 5}.
        /// </summary>
        private void deleteToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            List<int> rows = new List<int>();

            foreach (DataGridViewCell cell in printerSettingDataGridView.SelectedCells)
            {
                if (!rows.Contains(cell.RowIndex))
                {
                    rows.Add(cell.RowIndex);
                }
            }

            if (rows.Count <= 0)
            {
                return;
            }


            // This local array is a snapshot of the upper grid's loaded options, not the field of
            // the same name.
            FormulaOption[] options2 = options.ToArray();

            // Walks backward so that removing a row does not shift the indices still to be
            // checked; rows with a null ID, or an ID that is not among the loaded options, are
            // removed.
            for (int i = printerSettingDataGridView.RowCount - 1; i >= 0; i--)
            {
                DataGridViewRow row = printerSettingDataGridView.Rows[i];
                if (rows.Contains(row.Index))
                {
                    if (row.Cells[1].Value != null)
                    {
                        string id = row.Cells[1].Value.ToString();

                        // A row whose ID matches a loaded option (including the placeholders added
                        // from initOps) is kept, and so is a new row that has been renamed to such
                        // an ID.
                        if (FormulaOptionManager.ContainOption(options2, id))
                        {
                            //行を消去(消去不可)
                        }
                        else
                        {
                            printerSettingDataGridView.Rows.RemoveAt(i);
                        }
                    }
                    else
                    {
                        printerSettingDataGridView.Rows.RemoveAt(i);
                    }
                }
            }



        }

        /// <summary>
        /// The menu still opens, but Delete is enabled only when editing is allowed and at least
        /// one selected row has a null ID or an ID outside the loaded options, matching the rows
        /// the click handler would remove.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            //編集可能かどうか
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            bool enable = data.passwordManager.IsEnableEditAll();

            List<int> rows = new List<int>();

            //選択タグを探して、クエリを選択できるかどうかで決める
            foreach (DataGridViewCell cell in printerSettingDataGridView.SelectedCells)
            {
                if (!rows.Contains(cell.RowIndex))
                {
                    rows.Add(cell.RowIndex);
                }
            }

            if (rows.Count <= 0)
            {
                this.deleteToolStripMenuItem1.Enabled = false;
            }
            else
            {
                bool found = false;

                FormulaOption[] options2 = options.ToArray();
                foreach (int row in rows)
                {
                    if (printerSettingDataGridView.Rows[row].Cells[1].Value == null)
                    {
                        found = true;
                        break;
                    }
                    else
                    {
                        string name = printerSettingDataGridView.Rows[row].Cells[1].Value.ToString();

                        if (!FormulaOptionManager.ContainOption(options2, name))
                        {
                            found = true;
                            break;
                        }
                    }
                }

                this.deleteToolStripMenuItem1.Enabled = enable && found;
            }

        }
        /// <summary>
        /// Applies the same rule to the lower grid, checking against the loaded 'H' options.
        /// </summary>
        private void contextMenuStrip2_Opening(object sender, CancelEventArgs e)
        {
            //編集可能かどうか
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            bool enable = data.passwordManager.IsEnableEditAll();

            List<int> rows = new List<int>();

            //選択タグを探して、クエリを選択できるかどうかで決める
            foreach (DataGridViewCell cell in printerInfoDataGridView.SelectedCells)
            {
                if (!rows.Contains(cell.RowIndex))
                {
                    rows.Add(cell.RowIndex);
                }
            }

            if (rows.Count <= 0)
            {
                this.deleteToolStripMenuItem2.Enabled = false;
            }
            else
            {
                bool found = false;

                // Takes a snapshot of the options2 field; the click handler below checks against
                // the same loaded set.
                FormulaOption[] options3 = options2.ToArray();
                foreach (int row in rows)
                {
                    if (printerInfoDataGridView.Rows[row].Cells[1].Value == null)
                    {
                        found = true;
                        break;
                    }
                    else
                    {
                        string name = printerInfoDataGridView.Rows[row].Cells[1].Value.ToString();

                        //付加情報は削除不可
                        if (!FormulaOptionManager.ContainOption(options3, name))
                        {
                            found = true;
                            break;
                        }
                    }
                }

                this.deleteToolStripMenuItem2.Enabled = enable && found;
            }

        }

        /// <summary>
        /// Removes rows from the lower grid with the same backward walk, always keeping rows whose
        /// ID is one of the loaded 'H' options.
        /// </summary>
        private void deleteToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            List<int> rows = new List<int>();

            foreach (DataGridViewCell cell in printerInfoDataGridView.SelectedCells)
            {
                if (!rows.Contains(cell.RowIndex))
                {
                    rows.Add(cell.RowIndex);
                }
            }

            if (rows.Count <= 0)
            {
                return;
            }
            FormulaOption[] options3 = options2.ToArray();

            for (int i = printerInfoDataGridView.RowCount - 1; i >= 0; i--)
            {
                DataGridViewRow row = printerInfoDataGridView.Rows[i];
                if (rows.Contains(row.Index))
                {
                    if (row.Cells[1].Value != null)
                    {
                        string id = row.Cells[1].Value.ToString();

                        if (FormulaOptionManager.ContainOption(options3, id))
                        {
                            //行を消去(消去不可)
                        }
                        else
                        {
                            printerInfoDataGridView.Rows.RemoveAt(i);
                        }
                    }
                    else
                    {
                        printerInfoDataGridView.Rows.RemoveAt(i);
                    }
                }
            }

        }


        #region IUIAppFormの処理


        /// <summary>
        /// Load calls this after filling the grids; it sets the form colours, then styles the
        /// menus, buttons, grids and checkbox, and finally the font.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetContexStripMenu(this.contextMenuStrip1);
            setting.SetContexStripMenu(this.contextMenuStrip2);
            setting.SetButtonAppearance(this.addbutton1);
            setting.SetButtonAppearance(this.addbutton2);
            setting.SetButtonAppearance(this.okButton);
            setting.SetButtonAppearance(this.cancelButton);
            setting.SetDataGridView(this.printerInfoDataGridView);
            setting.SetDataGridView(this.printerSettingDataGridView);
            setting.SetCheckBox(this.clearItemFormulaFlagCheckBox);
            setting.SetFont(this);
        }

        #endregion

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // Both context menus were created with this container, so disposing it disposes them
            // too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.printerSettingDataGridView = new DataGridView();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.Column3 = new DataGridViewTextBoxColumn();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.label1 = new Label();
            this.label2 = new Label();
            this.printerInfoDataGridView = new DataGridView();
            this.Column4 = new DataGridViewTextBoxColumn();
            this.Column5 = new DataGridViewTextBoxColumn();
            this.Column6 = new DataGridViewTextBoxColumn();
            this.addbutton2 = new Button();
            this.addbutton1 = new Button();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem1 = new ToolStripMenuItem();
            this.contextMenuStrip2 = new ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem2 = new ToolStripMenuItem();
            this.clearItemFormulaFlagCheckBox = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.printerSettingDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printerInfoDataGridView)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // printerSettingDataGridView
            // 
            this.printerSettingDataGridView.AllowUserToAddRows = false;
            this.printerSettingDataGridView.AllowUserToDeleteRows = false;
            this.printerSettingDataGridView.AllowUserToResizeRows = false;
            this.printerSettingDataGridView.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.printerSettingDataGridView.BackgroundColor = System.Drawing.Color.White;
            this.printerSettingDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.printerSettingDataGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3});
            this.printerSettingDataGridView.Location = new System.Drawing.Point(12, 41);
            this.printerSettingDataGridView.Name = "printerSettingDataGridView";
            this.printerSettingDataGridView.RowHeadersVisible = false;
            this.printerSettingDataGridView.RowTemplate.Height = 23;
            this.printerSettingDataGridView.Size = new System.Drawing.Size(476, 315);
            this.printerSettingDataGridView.TabIndex = 0;
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Name";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column1.Visible = false;
            this.Column1.Width = 200;
            // 
            // Column2
            // 
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Column2.DefaultCellStyle = dataGridViewCellStyle1;
            this.Column2.HeaderText = "ID";
            this.Column2.Name = "Column2";
            this.Column2.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column2.Width = 200;
            // 
            // Column3
            // 
            this.Column3.HeaderText = "参照値";
            this.Column3.Name = "Column3";
            this.Column3.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column3.Width = 250;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(332, 610);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.cancelButton.Location = new System.Drawing.Point(413, 610);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 15);
            this.label1.TabIndex = 3;
            this.label1.Text = "本体設定ID";
            // 
            // label2
            // 
            this.label2.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 371);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 15);
            this.label2.TabIndex = 5;
            this.label2.Text = "本体情報";
            // 
            // printerInfoDataGridView
            // 
            this.printerInfoDataGridView.AllowUserToAddRows = false;
            this.printerInfoDataGridView.AllowUserToDeleteRows = false;
            this.printerInfoDataGridView.AllowUserToResizeRows = false;
            this.printerInfoDataGridView.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.printerInfoDataGridView.BackgroundColor = System.Drawing.Color.White;
            this.printerInfoDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.printerInfoDataGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.Column4,
            this.Column5,
            this.Column6});
            this.printerInfoDataGridView.Location = new System.Drawing.Point(12, 391);
            this.printerInfoDataGridView.Name = "printerInfoDataGridView";
            this.printerInfoDataGridView.RowHeadersVisible = false;
            this.printerInfoDataGridView.RowTemplate.Height = 23;
            this.printerInfoDataGridView.Size = new System.Drawing.Size(476, 194);
            this.printerInfoDataGridView.TabIndex = 4;
            // 
            // Column4
            // 
            this.Column4.HeaderText = "Name";
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            this.Column4.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column4.Visible = false;
            this.Column4.Width = 200;
            // 
            // Column5
            // 
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Column5.DefaultCellStyle = dataGridViewCellStyle2;
            this.Column5.HeaderText = "ID";
            this.Column5.Name = "Column5";
            this.Column5.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column5.Width = 200;
            // 
            // Column6
            // 
            this.Column6.HeaderText = "参照値";
            this.Column6.Name = "Column6";
            this.Column6.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column6.Width = 250;
            // 
            // addbutton2
            // 
            this.addbutton2.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.addbutton2.Location = new System.Drawing.Point(413, 362);
            this.addbutton2.Name = "addbutton2";
            this.addbutton2.Size = new System.Drawing.Size(75, 23);
            this.addbutton2.TabIndex = 6;
            this.addbutton2.Text = "新規追加";
            this.addbutton2.UseVisualStyleBackColor = true;
            this.addbutton2.Click += new System.EventHandler(this.addbutton2_Click);
            // 
            // addbutton1
            // 
            this.addbutton1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.addbutton1.Location = new System.Drawing.Point(413, 12);
            this.addbutton1.Name = "addbutton1";
            this.addbutton1.Size = new System.Drawing.Size(75, 23);
            this.addbutton1.TabIndex = 7;
            this.addbutton1.Text = "新規追加";
            this.addbutton1.UseVisualStyleBackColor = true;
            this.addbutton1.Click += new System.EventHandler(this.addbutton1_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.deleteToolStripMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(101, 26);
            this.contextMenuStrip1.Opening += new CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // deleteToolStripMenuItem1
            // 
            this.deleteToolStripMenuItem1.Name = "deleteToolStripMenuItem1";
            this.deleteToolStripMenuItem1.Size = new System.Drawing.Size(100, 22);
            this.deleteToolStripMenuItem1.Text = "削除";
            this.deleteToolStripMenuItem1.Click += new System.EventHandler(this.deleteToolStripMenuItem1_Click);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new ToolStripItem[] {
            this.deleteToolStripMenuItem2});
            this.contextMenuStrip2.Name = "contextMenuStrip1";
            this.contextMenuStrip2.Size = new System.Drawing.Size(101, 26);
            this.contextMenuStrip2.Opening += new CancelEventHandler(this.contextMenuStrip2_Opening);
            // 
            // deleteToolStripMenuItem2
            // 
            this.deleteToolStripMenuItem2.Name = "deleteToolStripMenuItem2";
            this.deleteToolStripMenuItem2.Size = new System.Drawing.Size(100, 22);
            this.deleteToolStripMenuItem2.Text = "削除";
            this.deleteToolStripMenuItem2.Click += new System.EventHandler(this.deleteToolStripMenuItem2_Click);
            // 
            // clearItemFormulaFlagCheckBox
            // 
            this.clearItemFormulaFlagCheckBox.AutoSize = true;
            this.clearItemFormulaFlagCheckBox.Location = new System.Drawing.Point(12, 591);
            this.clearItemFormulaFlagCheckBox.Name = "clearItemFormulaFlagCheckBox";
            this.clearItemFormulaFlagCheckBox.Size = new System.Drawing.Size(352, 19);
            this.clearItemFormulaFlagCheckBox.TabIndex = 8;
            this.clearItemFormulaFlagCheckBox.Text = "すべての印字条件と条件データの条件指定を指定なしにリセットします";
            this.clearItemFormulaFlagCheckBox.UseVisualStyleBackColor = true;
            // 
            // SetFormulaOptionForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(500, 645);
            this.Controls.Add(this.clearItemFormulaFlagCheckBox);
            this.Controls.Add(this.addbutton1);
            this.Controls.Add(this.addbutton2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.printerInfoDataGridView);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.printerSettingDataGridView);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "SetFormulaOptionForm";
            this.Text = "条件判断参照値設定";
            this.Load += new System.EventHandler(this.SetFormulaOptionForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.printerSettingDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printerInfoDataGridView)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
