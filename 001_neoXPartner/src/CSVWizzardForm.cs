/*
 * Imports a delimited text file into the data table of a layout's preset through a two-page
 * wizard. On the first tab the user opens a file; OpenFile decodes it, splits it on the current
 * separator and shows it in previewDataGridView. The user also picks one of the layouts collected
 * in Load, can limit the line range (rows outside it are painted gray), and can choose a caption
 * row. Next copies the surviving rows into csvDataGridView and builds the virtual-mode
 * presetDataGridView, which is backed by the field dt, a schema clone of preset.data. The
 * transfer, edit and Delete actions fill dt. Finish merges dt into a copy of preset.data from the
 * chosen start line and hands it back in rstTable. LytMng must be set before the form loads, Tmg
 * before Next, and presetIds restores the preset's call-number list on Previous and on close.
 */
using Infragistics.Win.UltraWinTabControl;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class CSVWizzardForm : CommonDialog, IUIAppColorSet
    {
        /// <summary>
        /// Set by the caller through LytMng; Load reads lytMng.owner without a null check, so it
        /// must be assigned before the form is shown.
        /// </summary>
        LayoutManager lytMng = null;
        /// <summary>
        /// Looked up in AddColumn and finishButton_Click to find the table behind a table-sourced
        /// item; it must be set before Next or Finish run.
        /// </summary>
        TableManager tmg = null;

        /// <summary>
        /// Holds the layout from before the latest Next, so afterButton_Click recomputes the start
        /// line only when the user picked a different layout.
        /// </summary>
        Layout prevLayout = null;
        /// <summary>
        /// Current layout: set in Load from curLyt and replaced on each Next with the list box
        /// selection; stays null when no layout qualifies.
        /// </summary>
        Layout layout = null;

        /// <summary>
        /// Despite its name, finishButton_Click stores layout.header.id here, not a list position.
        /// </summary>
        int curLayoutIndex = 0;

        /// <summary>
        /// Path of the last opened file; separator changes reparse it only when it is non-null.
        /// </summary>
        string csvFileName = null;

        /// <summary>
        /// Separator handed to CSVUtil.SplitCSV; the radio buttons and separatorComboBox change it
        /// and then reparse the file.
        /// </summary>
        char separater = ',';

        /// <summary>
        /// True while OpenFile rewrites the range controls, so the start/end ValueChanged handlers
        /// return early instead of clamping each other mid-update.
        /// </summary>
        bool bfresh = false;

        /// <summary>
        /// Layouts offered in layoutsListBox, in the same order as its items, so a list box index
        /// is also an index here.
        /// </summary>
        List<Layout> lytList = new List<Layout>();
        /// <summary>
        /// Index into lytList of the layout whose id equals currentLayoutId; falls back to 0 when
        /// any layout is listed, otherwise stays -1.
        /// </summary>
        int curLyt = -1;
        /// <summary>
        /// Backing store for the virtual-mode presetDataGridView: preset.data's schema with one
        /// empty row per imported CSV row; CellValueNeeded reads it and CellValuePushed writes it.
        /// </summary>
        DataTable dt = null;
        /// <summary>
        /// Snapshot of preset.PresetNoList taken on Next; Previous and FormClosed copy it back, and
        /// append mode rebuilds the list from it.
        /// </summary>
        List<int> presetIds = new List<int>();

        /// <summary>
        /// Only finishButton_Click assigns it (to false); callers read it through Modified.
        /// </summary>
        bool modified = false;

        /// <summary>
        /// Result handed back to the caller; finishButton_Click replaces it with the merged table,
        /// otherwise it remains an empty table.
        /// </summary>
        public DataTable rstTable = new DataTable();

        /// <summary>
        /// ResetUI must run after InitializeComponent because it styles controls that the designer
        /// creates.
        /// </summary>
        public CSVWizzardForm()
        {
            InitializeComponent();
            ResetUI(UIAPPSettingManager.Setting);
            FormBorderStyle = FormBorderStyle.FixedDialog;
        }

        public LayoutManager LytMng
        {
            get { return lytMng; }
            set { lytMng = value; }
        }
        public TableManager Tmg
        {
            get { return tmg; }
            set { tmg = value; }
        }
        public int CurLayoutIndex
        {
            get { return curLayoutIndex; }
            set { curLayoutIndex = value; }
        }
        /// <summary>
        /// The path is stored in csvFileName before parsing, so a later separator change can
        /// reparse the same file without asking again.
        /// </summary>
        private void openButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "すべてのﾌｧｲﾙ(*.*)|*.*";
            dlg.Multiselect = false;
            dlg.AddExtension = true;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                Cursor = Cursors.WaitCursor;

                string fileName = dlg.FileName;
                csvFileName = fileName;
                OpenFile(fileName);

                Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Reads the whole file into one byte array, converts it from the encoding
        /// DataCenter.GetET().ec to UTF-16 and splits it into rows and fields. It then binds a
        /// fresh DataTable to previewDataGridView and resets the start/end range controls. Any
        /// exception is shown in a message box and the earlier preview stays bound.
        /// </summary>
        private void OpenFile(string fileName)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(fileName);

                string str = "";

                DataTable dt = new DataTable();
                {
                    using (FileStream st = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read))
                    {
                        byte[] buf = new byte[st.Length];
                        st.Read(buf, 0, buf.Length);
                        // Encoding.Convert re-encodes the raw bytes as UTF-16 so they can be
                        // decoded with Encoding.Unicode on the next line.
                        buf = System.Text.Encoding.Convert(DataCenter.GetET().ec, System.Text.Encoding.Unicode, buf);
                        str = System.Text.Encoding.Unicode.GetString(buf);
                    }

                    string[][] arr = CSVUtil.SplitCSV(str, separater, 1000);
                    // A null result from SplitCSV aborts with an error message and leaves the
                    // current preview and range controls untouched.
                    if (arr == null)
                    {
                        MessageBox.Show(MessageRes.CSVFileOpenError,
                            PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Each field is cut at its first NUL character, so "ab\0cd" becomes "ab".
                    foreach (string[] strs in arr)
                    {
                        for (int i = 0; i < strs.Length; i++)
                        {
                            int ii = strs[i].IndexOf('\0');
                            if (ii >= 0)
                                strs[i] = strs[i].Substring(0, ii);
                        }
                    }

                    // 最大列数を得る
                    int maxColumnCount = 0;
                    // The preview gets as many columns as the longest row: rows with 3, 5 and 2
                    // fields give 5 columns, and shorter rows keep DBNull in their missing cells.
                    for (int i = 0; i < arr.Length; i++)
                        maxColumnCount = Math.Max(maxColumnCount, arr[i].Length);
                    // プレビュー用データ列を作る
                    for (int i = 0; i < maxColumnCount; i++)
                    {
                        DataColumn col = new DataColumn();
                        dt.Columns.Add(col);
                        // GetCaption runs after the add, so its search range includes the new
                        // column. For the third column it tries default+1 and default+2 (already
                        // used) and returns default+3.
                        col.Caption = GetCaption(dt);
                        col.ColumnName = col.Caption;
                    }

                    // One DataRow is appended per parsed row, so preview row i always matches
                    // arr[i].
                    for (int i = 0; i < arr.Length; i++)
                    {
                        if (i >= dt.Rows.Count)
                        {
                            DataRow dr = dt.NewRow();
                            dt.Rows.Add(dr);
                        }
                        for (int j = 0; j < arr[i].Length; j++)
                        {
                            string val = arr[i][j];
                            // These three replacements turn "\r\n", a lone "\n" and a lone "\r"
                            // into "\r\n": "a\nb\rc" becomes "a\r\nb\r\nc".
                            val = val.Replace("\r\n", "\n");
                            val = val.Replace("\n", "\r");
                            val = val.Replace("\r", "\r\n");

                            if (j >= dt.Columns.Count) break;
                            dt.Rows[i][j] = val;
                        }
                    }
                }
                previewDataGridView.Columns.Clear();            // ｲﾍﾞﾝﾄを引っ掛けないように先にクリアする。
                previewDataGridView.DataSource = dt;
                // Next is enabled only when a layout is also selected, matching the check in
                // layoutsListBox_SelectedIndexChanged.
                if (layoutsListBox.SelectedIndex >= 0)
                    afterButton.Enabled = true;
                ShowHeaderIndex(previewDataGridView);

                {
                    // 列ヘッダーをソート不可にセット、行高さを可変に
                    foreach (DataGridViewColumn col in previewDataGridView.Columns)
                    {
                        col.SortMode = DataGridViewColumnSortMode.NotSortable;
                        col.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                    }
                }
                // Maximums are set while bfresh is still false. bfresh goes true just below so the
                // value assignments in the branches do not trigger the handlers' clamping and
                // repainting.
                startNumericUpDown.Maximum = previewDataGridView.RowCount - 1;
                endNumericUpDown.Maximum = previewDataGridView.RowCount;
                bfresh = true;

                // With 5 rows, start allows up to 4 and end up to 5, and start=1, end=5. End is
                // capped at 1,000,000 even when more rows were read.
                if (previewDataGridView.RowCount > 1)
                {
                    startNumericUpDown.Value = 1;
                    //特殊実装。全部のデータでも良いが、60万件読んで60秒かかったため
                    //いったん100万件で終了することにした。
                    if (previewDataGridView.RowCount > 1000000)
                        endNumericUpDown.Value = 1000000;
                    else
                        endNumericUpDown.Value = previewDataGridView.RowCount;
                    startNumericUpDown.Minimum = 1;
                    endNumericUpDown.Minimum = startNumericUpDown.Value;
                }
                else if (previewDataGridView.RowCount == 1)
                {
                    // With a single row the range is pinned to 1..1; otherwise start's maximum of
                    // RowCount-1 would be 0, below its minimum of 1.
                    startNumericUpDown.Minimum = 1;
                    startNumericUpDown.Maximum = 1;
                    startNumericUpDown.Value = 1;
                    endNumericUpDown.Minimum = 1;
                    endNumericUpDown.Maximum = 1;
                    endNumericUpDown.Value = 1;
                }
                else
                {
                    // An empty file sets both range values and minimums to 0.
                    startNumericUpDown.Minimum = 0;
                    endNumericUpDown.Minimum = 0;
                    startNumericUpDown.Value = 0;
                    endNumericUpDown.Value = 0;
                }
                bfresh = false;

                // Range selection needs rows; with none it is disabled and unchecked, which also
                // resets the caption-row controls through its handler.
                if (previewDataGridView.RowCount > 0)
                {
                    setLinesCheckBox.Enabled = true;
                }
                else
                {
                    setLinesCheckBox.Enabled = false;
                    setLinesCheckBox.Checked = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message,
                    PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the first default+i (i from 1) that no column's caption already uses, or the
        /// bare default if every candidate is taken.
        /// </summary>
        string GetCaption(DataTable dt)
        {
            for (int i = 1; i < dt.Columns.Count + 1; i++)
            {
                string str = PartnerRes.ColumnNameDefault + i;
                bool find = false;
                foreach (DataColumn col in dt.Columns)
                {
                    if (col.Caption == str)
                    {
                        find = true;
                        break;
                    }
                }
                if (find == false)
                    return str;
            }
            return PartnerRes.ColumnNameDefault;
        }
        /// <summary>
        /// Numbers the first 50 rows, which is the window around index 0.
        /// </summary>
        private void ShowHeaderIndex(DataGridView dgv)
        {
            if (dgv == null) return;
            ShowHeaderIndex(dgv, 0);
        }
        /// <summary>
        /// Writes 1-based row numbers into row header cells from startIndex-50 to startIndex+49,
        /// skipping headers that already have a value and stopping at the last row. RowPrePaint
        /// calls it, so numbering fills in lazily around painted rows instead of walking up to a
        /// million rows at once.
        /// </summary>
        private void ShowHeaderIndex(DataGridView dgv, int startIndex)
        {
            if (dgv == null) return;
            for(int i = startIndex - 50; i < startIndex + 50; i++)
            {
                if (i < 0) continue;
                if (i >= dgv.RowCount) return;
                DataGridViewRow dr = dgv.Rows[i];

                if (dr.HeaderCell.Value == null)
                    dr.HeaderCell.Value = (dr.Index + 1).ToString();
            }
        }

        /// <summary>
        /// Starts on the first tab with only Cancel enabled and the second tab hidden. It fills the
        /// layout list, selects the current layout and fits the form to the screen.
        /// </summary>
        private void CSVWizzardForm_Load(object sender, EventArgs e)
        {
            previousButton.Enabled = false;
            afterButton.Enabled = false;
            finishButton.Enabled = false;
            cancelButton.Enabled = true;

            csvUltraTabControl.Tabs[1].Visible = false;

            separatorComboBox.Enabled = false;

            int layPos = -1;

            LayoutList lylist = lytMng.owner.GetLayoutList();
            for (int i = 0; i < lylist.layouts.Count; i++)
            {
                Layout lyt = lylist.layouts[i];

                // Only layouts that pass IsNoneLayout and already have a preset are offered;
                // layPos counts only these, so curLyt indexes lytList.
                if (lyt.IsNoneLayout())
                {
                    Preset preset = lytMng.owner.GetPreset(lyt.header.id);
                    if (preset != null)
                    {
                        layPos++;
                        if (lyt.header.id == lylist.currentLayoutId)
                            curLyt = layPos;
                        lytList.Add(lyt);
                    }
                }
            }
            foreach (Layout lyt in lytList)
            {
                string name = lyt.header.caption;
                layoutsListBox.Items.Add(name);
            }

            if (curLyt < 0)
            {
                if (layoutsListBox.Items.Count > 0)
                    curLyt = 0;
            }

            // With no listed layout, curLyt is still -1 here and layout stays null.
            if (curLyt >= 0)
                layout = lytList[curLyt];

            // Selects the last of the 128 separator items. The index itself becomes the separator
            // character code elsewhere, so the last index is 127. Because no file is open yet, its
            // handler resets separater to ','.
            separatorComboBox.SelectedIndex = separatorComboBox.Items.Count - 1;
            // This fires appendComboBox_SelectedIndexChanged, which reads layout.header when there
            // is a layout, so layout must be assigned before this line.
            appendComboBox.SelectedIndex = 0;

            // Setting -1 when no layout qualifies leaves the list unselected. Next stays disabled
            // in any case, because no file has been loaded yet.
            layoutsListBox.SelectedIndex = curLyt;

            CalculateLayoutPresetFreeCount();

            // Re-applies the comma after the combo box events above may have changed it.
            separater = ',';

            //
            // 自由に指定できませんでした。
            // 無理にサイズを変更すると操作できなくなるため、サイズを最大化し、
            // パネルに入れてスクロールできるようにしました。
            //
            int scrWidth = Screen.PrimaryScreen.WorkingArea.Width;
            int scrHeight = Screen.PrimaryScreen.WorkingArea.Height;

            // An oversized form is shrunk to 20 pixels less than the working area in the oversized
            // direction, and all its controls move into a scrolling panel.
            if (Height > scrHeight || Width > scrWidth)
            {
                if (Height > scrHeight)
                {
                    Height = scrHeight - 20;
                }
                if (Width > scrWidth)
                {
                    Width = scrWidth - 20;
                }

                Panel pnl = new Panel();
                pnl.Dock = DockStyle.Fill;
                pnl.AutoScroll = true;
                pnl.Height = Height;
                pnl.Width = Width;

                // The controls are copied to a list first, because adding a control to the panel
                // removes it from this.Controls, which would change the collection during
                // enumeration.
                List<Control> barControlList = new List<Control>();
                foreach (Control con in this.Controls)
                {
                    barControlList.Add(con);
                }

                foreach (Control con in barControlList)
                {
                    pnl.Controls.Add(con);
                }
                this.Controls.Add(pnl);

                // Scrolls the new panel back to its top-left corner after the controls are moved
                // in.
                pnl.VerticalScroll.Value = 0;
                pnl.HorizontalScroll.Value = 0;
            }

            label5.BackColor = Color.Transparent;
            label1.SendToBack();

            // The RowPrePaint handlers are attached here, after the grids exist, so each painted
            // row numbers its neighbours.
            this.previewDataGridView.RowPrePaint += previewDataGridView_RowPrePaint;
            this.csvDataGridView.RowPrePaint += csvDataGridView_RowPrePaint;
            this.presetDataGridView.RowPrePaint += presetDataGridView_RowPrePaint;
        }

        #region DataGridView行ヘッダ番号つける処理
        private void presetDataGridView_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // 行ヘッダのセルに行インデックスをセットする
            ShowHeaderIndex(presetDataGridView, e.RowIndex);
        }

        private void csvDataGridView_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // 行ヘッダのセルに行インデックスをセットする
            ShowHeaderIndex(csvDataGridView, e.RowIndex);
        }

        private void previewDataGridView_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // 行ヘッダのセルに行インデックスをセットする
            ShowHeaderIndex(previewDataGridView, e.RowIndex);
        }
        #endregion

        void CalculateLayoutPresetFreeCount()
        {

        }
        /// <summary>
        /// Enables Next once both a layout and a loaded preview exist; it never disables Next.
        /// </summary>
        private void layoutsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (layoutsListBox.SelectedIndex < 0) return;
            if (layoutsListBox.SelectedIndex >= 0 && previewDataGridView.DataSource != null)
                afterButton.Enabled = true;
        }

        #region 「次へ」ボタンをクリックしたときの処理
        /// <summary>
        /// Acts only from the first tab. It swaps tabs and builds the second page from the selected
        /// layout and a filtered copy of the preview data. If no layout is selected, only the tab
        /// swap and button changes happen.
        /// </summary>
        private void afterButton_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            if (csvUltraTabControl.Tabs[0].Visible)
            {
                csvUltraTabControl.Tabs[1].Visible = true;
                csvUltraTabControl.Tabs[0].Visible = false;

                previousButton.Enabled = true;
                afterButton.Enabled = false;

                if (layoutsListBox.SelectedIndex >= 0)
                {
                    // The previous layout is saved before the new one is taken, for the start-line
                    // check further down.
                    prevLayout = layout;

                    layout = lytList[layoutsListBox.SelectedIndex];

                    presetDataGridView.Columns.Clear();

                    // Works on a copy, so removing rows here never touches the preview table;
                    // Previous followed by Next starts again from the full file.
                    DataTable csvdt = ((DataTable)previewDataGridView.DataSource).Copy();

                    #region 項目を表示する, 非表示にする処理

                    List<string> colNames = new List<string>();
                    // The caption-row control is enabled only while fieldRowCheckBox is checked.
                    // With value 2, the cells of the second CSV row become column captions. That
                    // row stays in the data unless it falls outside the start/end range.
                    if (fieldRowNumericUpDown.Enabled)
                    {
                        // An out-of-range row number leaves colNames empty, so no captions or
                        // header texts are taken from the data.
                        if (fieldRowNumericUpDown.Value >= 1 && fieldRowNumericUpDown.Value <= csvdt.Rows.Count)
                        {
                            int row = (int)fieldRowNumericUpDown.Value;
                            //非表示処理だけ項目を表示する処理で使用したflagと一緒
                            foreach (DataColumn col in csvdt.Columns)
                            {
                                colNames.Add(csvdt.Rows[row - 1][col].ToString());
                            }
                        }

                        for (int i = 0; i < colNames.Count; i++)
                        {
                            if (i >= csvdt.Columns.Count) break;
                            csvdt.Columns[i].Caption = colNames[i];

                        }

                    }

                    // Rows that ShowStartAndEndLines painted gray are dropped. The loop runs
                    // backwards so that each RemoveAt leaves the lower indexes valid, and preview
                    // row i matches csvdt row i because the preview is unsorted and adds no rows.
                    if (setLinesCheckBox.Checked)
                    {
                        for (int i = previewDataGridView.RowCount - 1; i >= 0; i--)
                        {
                            if (previewDataGridView.Rows[i].DefaultCellStyle.BackColor == Color.Gray)
                            {
                                csvdt.Rows.RemoveAt(i);
                            }
                        }
                    }
                    else
                    {
                        // Without a range, only the first 1,000,000 rows are kept: a 1,200,000-row
                        // file loses rows 1,000,000 to 1,199,999.
                        for (int i = previewDataGridView.RowCount - 1; i >= 1000000; i--)
                        {
                            //多めに読んだcsvデータを消す(プレビュー部分、プレビューを設定しない場合は100万件越えたデータがある)
                            csvdt.Rows.RemoveAt(i);
                        }
                    }

                    #endregion

                    csvDataGridView.DataSource = csvdt;

                    #region 取り込み項目の列名を非表示にしない場合、取り込みデータの見出し行の項目名も表示する
                    if (fieldRowNumericUpDown.Enabled)
                    {
                        for (int i = 0; i < colNames.Count; i++)
                        {
                            if (i >= csvDataGridView.Columns.Count) break;
                            csvDataGridView.Columns[i].HeaderText = colNames[i];
                        }
                    }
                    else
                    {
                        for (int i = 0; i < csvDataGridView.Columns.Count; i++)
                        {
                            // Without a caption row the CSV headers read default+1, default+2 and
                            // so on.
                            csvDataGridView.Columns[i].HeaderText = PartnerRes.ColumnNameDefault + (i + 1).ToString();
                        }
                    }
                    #endregion

                    ShowHeaderIndex(csvDataGridView);


                    // Always added first, before any item column. Its Name "PresetNo" is also the
                    // column name used to read and write call numbers in dt.
                    DataGridViewTextBoxColumn presetNoCol = new DataGridViewTextBoxColumn();
                    presetNoCol.Name = "PresetNo";
                    presetNoCol.HeaderText = "呼出番号";
                    presetNoCol.SortMode = DataGridViewColumnSortMode.NotSortable;
                    presetDataGridView.Columns.Add(presetNoCol);

                    // AddColumn adds one grid column per item of the current child layout that is
                    // fed by input; other items get no column.
                    ChildLayout chlyt = layout.GetCurrentChildLayout();
                    List<LayoutItemBase> items = chlyt.items.ToList();

                    foreach (LayoutItemBase item in items)
                    {
                        AddColumn(item);
                    }

                    Preset preset = (lytMng.owner.GetPreset(layout.header.id));

                    // dt gets preset.data's schema with one empty row per remaining CSV row, so
                    // grid rows and CSV rows match by index.
                    dt = preset.data.Clone();
                    for (int i = 0; i < csvdt.Rows.Count; i++)
                    {
                        DataRow dr = dt.NewRow();
                        dt.Rows.Add(dr);
                    }

                    // Snapshot of the call-number list before replace mode or edits change it;
                    // Previous and FormClosed restore from it.
                    presetIds.Clear();
                    foreach (int id in preset.PresetNoList)
                        presetIds.Add(id);

                    {
                        // 列ヘッダーをソート不可にセット、行高さを可変に
                        foreach (DataGridViewColumn col in csvDataGridView.Columns)
                        {
                            col.SortMode = DataGridViewColumnSortMode.NotSortable;
                            col.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                        }
                        foreach (DataGridViewColumn col in presetDataGridView.Columns)
                        {
                            col.SortMode = DataGridViewColumnSortMode.NotSortable;
                            col.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                        }
                        // DataGridView refuses FullColumnSelect while any column is sortable, so
                        // the NotSortable loops above must run first. Column selection is what the
                        // transfer buttons read.
                        csvDataGridView.SelectionMode = DataGridViewSelectionMode.FullColumnSelect;
                        presetDataGridView.SelectionMode = DataGridViewSelectionMode.FullColumnSelect;
                    }

                    // In virtual mode the row count is set explicitly; cell values come from dt
                    // through CellValueNeeded.
                    presetDataGridView.RowCount = dt.Rows.Count;

                    ShowHeaderIndex(presetDataGridView);

                    List<LayoutInputStruct> inputList = chlyt.GetInputOrder();
                    // Display order is applied before SetColumnIndexChar, because the letter
                    // suffix is derived from each column's DisplayIndex.
                    SetDataGridViewColumnsOrder(inputList);
                    SetColumnIndexChar();

                    // The highest start line is one past the preset's last row, which appends
                    // directly after the existing data.
                    startLineNumericUpDown.Maximum = preset.data.Rows.Count + 1;
                    // Keeps a start line the user edited when Next is pressed again with the same
                    // layout.
                    if (prevLayout != layout)
                    {
                        SetStartLineNumber();
                        label5.Text = startLineNumericUpDown.Value.ToString();
                    }

                    // Replace mode empties the preset's list; the original numbers are still held
                    // in presetIds.
                    if (appendComboBox.SelectedIndex > 0)
                    {
                        // 置き換えモードの場合は呼出番号をクリアする
                        preset.PresetNoList = new List<int>();
                    }

                    finishButton.Enabled = true;

                    // Runs a blocking full collection on a thread-pool thread after the large
                    // tables are built, so the UI thread does not wait for it.
                    Task.Run(() =>
                    {
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                    });
                }
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// 取込結果プレビュー表示のヘッダーを設定されている並び順に変更
        /// </summary>
        /// <param name="list">設定された並び順が記録されたチャイルド入力項目リスト</param>
        public void SetDataGridViewColumnsOrder(List<LayoutInputStruct> list)
        {
            // Positions start at 1, leaving DisplayIndex 0 to PresetNo. The input order [b, a]
            // puts b at 1 and a at 2, and an entry without a grid column still uses up its
            // position number.
            for (int i = 1; i <= list.Count; i++)
            {
                if (presetDataGridView.Columns.Contains(list[i - 1].id))
                {
                    DataGridViewColumn col = presetDataGridView.Columns[list[i - 1].id];
                    col.DisplayIndex = i;
                }
            }
        }

        /// <summary>
        /// 取込結果プレビュー表示に項目のカラムを追加
        /// </summary>
        /// <param name="item">項目</param>
        public void AddColumn(LayoutItemBase item)
        {
            //データ参照元の末尾が"-INPUT"でなければ終了
            if (!item.IsDataSource(DataSource.Input) || item.IsDataSource(DataSource.Fix)) return;

            //取引先情報の参照関連の特殊処理
            Table tbl = null;
            // Values for combo columns are read from column 0 of the item's table.
            int column = 0;
            // A table is looked up only for items fed by both a table and input; every other item
            // gets a text box column below.
            if (item.IsDataSource(DataSource.Table) && item.IsDataSource(DataSource.Input))
            {
                int tableId = item.itemBase.tableId;
                tbl = tmg.GetTable(tableId);
            }
            //分類などの入力必須項目。リストからしか受け付けない
            if (tbl != null && (tbl.header.type == NeoXTableType.Code || tbl.header.type == NeoXTableType.Multi))
            {
                // Code and Multi tables become a combo box column whose items are the table's
                // values. DisplayStyle Nothing hides the drop-down button.
                DataGridViewComboBoxColumn col = new DataGridViewComboBoxColumn();
                col.Name = item.itemBase.id;
                col.HeaderText = item.itemBase.caption;
                col.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
                presetDataGridView.Columns.Add(col);

                if (column >= 0)
                {
                    // A numeric value is added in every zero-padded width from its own length up
                    // to fieldSize: "7" with size 3 adds "7", "07" and "007". A value longer than
                    // fieldSize adds nothing.
                    int size = tbl.fields[0].fieldSize;
                    foreach (DataRow dr in tbl.table.Rows)
                    {
                        if (dr[column] == null || dr[column] == DBNull.Value) continue;
                        int lVal;
                        string str = dr[column].ToString();
                        if (Int32.TryParse(str, out lVal))
                        {
                            for (int i = str.Length; i <= size; i++)
                            {
                                StringBuilder sb = new StringBuilder();
                                for (int j = 0; j < i; j++)
                                {
                                    sb.Append("0");
                                }
                                col.Items.Add(lVal.ToString(sb.ToString()));
                            }
                        }
                        else
                            if (str != "")
                            col.Items.Add(dr[column].ToString());
                    }
                }

            }
            else
            {
                //自由入力の項目はテキストボックスとして追加する
                DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                col.Name = item.itemBase.id;
                col.HeaderText = item.itemBase.caption;
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
                presetDataGridView.Columns.Add(col);

                //項目欄の複数行入力設定。 改行文字を表示するようにする
                TextItem tItem = item as TextItem;
                // Multi-line text box items wrap in the grid so embedded line breaks stay visible.
                if (tItem != null && tItem.item.isTextBox)
                {
                    col.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                }
            }
        }

        /// <summary>
        /// 取込結果プレビュー表示の列ヘッダーに列アルファベットを表示
        /// </summary>
        private void SetColumnIndexChar()
        {
            // Appends "(letters)" to each header from its DisplayIndex: 0 gives "(A)", 2 gives
            // "(C)", 26 gives "(BA)" and 27 gives "(BB)". Headers are rebuilt on each Next because
            // the columns are recreated then.
            for (int i = presetDataGridView.Columns.Count - 1; i >= 0; i--)
            {
                DataGridViewColumn col = presetDataGridView.Columns[i]; //列取得
                int pos = col.DisplayIndex; //表示順番
                int pos1 = pos / 26; //十の位
                int pos2 = pos % 26; //一の位
                string colHeadText = col.HeaderText; //ヘッダー文言
                string columnChar = "";
                // For two-letter positions the last character of the current header text is
                // removed before the suffix is appended.
                if (pos1 > 0) //十の位がある場合
                {
                    //一旦ヘッダー文言から括弧部分を除外する
                    colHeadText = colHeadText.Substring(0, colHeadText.Length - 1);

                    //十の位の文字を反映する
                    columnChar = columnChar + Convert.ToChar(pos1 + 65).ToString();
                }

                //一の位の文字を反映する
                columnChar = columnChar + Convert.ToChar(pos2 + 65).ToString();

                //括弧を付ける
                columnChar = "(" + columnChar + ")";

                //ヘッダー文言を変更する
                try
                {
                    // Any exception from setting the header text is swallowed, and the header
                    // keeps its old text.
                    col.HeaderText = colHeadText + columnChar;
                }
                catch { }
            }
        }
        #endregion

        #region 「前へ」ボタンをクリックしたときの処理
        /// <summary>
        /// Returns to the first tab, disables Finish and puts the preset's call-number list back to
        /// the snapshot, undoing replace mode and edits from the second page.
        /// </summary>
        private void previousButton_Click(object sender, EventArgs e)
        {
            if (csvUltraTabControl.Tabs[1].Visible)
            {
                csvUltraTabControl.Tabs[0].Visible = true;
                csvUltraTabControl.Tabs[1].Visible = false;

                if (layoutsListBox.SelectedIndex >= 0 && previewDataGridView.DataSource != null)
                    afterButton.Enabled = true;

                previousButton.Enabled = false;
                finishButton.Enabled = false;

                // layout is dereferenced here, so this path relies on a layout having been taken
                // on Next.
                Preset preset = (lytMng.owner.GetPreset(layout.header.id));
                preset.PresetNoList.Clear();
                foreach (int id in presetIds)
                    preset.PresetNoList.Add(id);

                csvDataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
                previewDataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
                // Mono's Columns.Clear on the next After throws while columns of the preset grid are selected.
                presetDataGridView.ClearSelection();
            }
        }
        #endregion

        #region キャンセルボタンをクリックしたときの処理
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal form with Cancel; FormClosed then restores the
            // call-number list.
            DialogResult = DialogResult.Cancel;
        }
        #endregion

        #region プレビュー表示_描画のときの処理
        /// <summary>
        /// Supplies each virtual cell from dt, matched by grid column name. Exceptions are shown in
        /// a message box, and the cell then stays empty.
        /// </summary>
        private void presetDataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (dt == null) return;
            try
            {
                if (dt.Rows.Count == 0 || presetDataGridView.Columns.Count == 0) return;

                if (presetDataGridView.RowCount == 0) return;

                if (e.RowIndex >= dt.Rows.Count) return;
                DataRow dr = dt.Rows[e.RowIndex];

                DataGridViewColumn col = presetDataGridView.Columns[e.ColumnIndex];

                DataGridViewCell dgvc = presetDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];

                // A combo cell shows the stored value only when it equals the text of one of its
                // items, otherwise DBNull. For example "7" shows only if "7" is an item, not just
                // "007".
                if (col is DataGridViewComboBoxColumn)
                {
                    DataGridViewComboBoxColumn comboCol = (DataGridViewComboBoxColumn)col;
                    bool flag = false;
                    for (int i = 0; i < comboCol.Items.Count; i++)
                    {
                        if (dt.Columns.Count > e.ColumnIndex)
                        {
                            if (comboCol.Items[i].ToString() == dr[col.Name].ToString())
                            {
                                flag = true;
                                break;
                            }
                        }
                    }
                    if (flag)
                        e.Value = dr[col.Name];
                    else
                        e.Value = DBNull.Value;
                }
                else
                {
                    if (dt.Columns.Count > 0 && e.ColumnIndex < dt.Columns.Count)
                    {
                        string val = "";
                        val = dr[col.Name].ToString();
                        LayoutItemBase item = layout.GetCurrentChildLayout().items[col.Name];
                        {
                            string msg;
                            if (item != null)
                            {
                                // Validation and coloring run only for cells on screen. A cell
                                // whose value fails the item's CheckData turns pink, and one that
                                // passes turns back to white.
                                if (dgvc.Displayed)
                                {
                                    if (!item.CheckData(val, out msg, DataCenter.GetET()))
                                    {
                                        presetDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.Pink;
                                    }
                                    else
                                        presetDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.White;
                                }
                            }
                            if (col.Name == "PresetNo")
                            {
                                if (dgvc.Displayed)
                                {
                                    int lVal;
                                    // A non-empty call number turns pink when it is not an integer
                                    // or when the owner's CheckPresetNo rejects it.
                                    if (val != "" && (!Int32.TryParse(val, out lVal) || !lytMng.owner.CheckPresetNo(lVal, out msg)))
                                    {
                                        presetDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.Pink;
                                    }
                                    else
                                        presetDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.White;
                                }

                            }
                        }
                        e.Value = val;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message,
                    PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Empty handler for the column state event wired in the designer; it does nothing.
        /// </summary>
        private void presetDataGridView_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
        {
        }
        #endregion

        #region 取り込んだデータを転送するボタンをクリックしたときの処理
        // すべての列を転送する
        private void allColumnsButton_Click(object sender, EventArgs e)
        {
            // Rebuilds dt with one empty row per CSV row, then copies CSV column i into the grid
            // column shown at display position i. CSV column 0 therefore lands in PresetNo.
            this.Cursor = Cursors.WaitCursor;
            int rowCount = csvDataGridView.RowCount;
            dt.Rows.Clear();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            for (int i = 0; i < rowCount; i++)
            {
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
            }

            DataTable csv = (DataTable)csvDataGridView.DataSource;

            for (int i = 0; i < presetDataGridView.ColumnCount; i++)
            {
                string columnName = "";
                foreach (DataGridViewColumn pdCol in presetDataGridView.Columns)
                {
                    if (pdCol.DisplayIndex == i)
                    {
                        columnName = pdCol.Name;
                        break;
                    }
                }
                // Copying stops once display positions run past the CSV column count; grid columns
                // beyond it stay empty.
                if (i >= csvDataGridView.ColumnCount) break;

                for (int j = 0; j < presetDataGridView.RowCount; j++)
                {
                    int j2 = j;
                    if (j2 >= csvDataGridView.RowCount) break;
                    string val = csv.Rows[j2][i].ToString();
                    // Leading half-width and full-width spaces are trimmed when preCheckBox is
                    // checked, and trailing ones when afterCheckBox is checked.
                    if (preCheckBox.Checked)
                        val = val.TrimStart(new char[] { ' ', '　' });
                    if (afterCheckBox.Checked)
                        val = val.TrimEnd(new char[] { ' ', '　' });
                    // Writes straight into dt, so CellValuePushed does not run for these values
                    // and the call-number list and width conversion are not updated.
                    dt.Rows[j][columnName] = val;
                }
            }

            presetDataGridView.Refresh();
            this.Cursor = Cursors.Default;
        }
        // 選択した列を転送する
        private void selectColumnButton_Click(object sender, EventArgs e)
        {
            // Needs a selected column in both grids; otherwise it returns without changing
            // anything.
            if (csvDataGridView.SelectedColumns.Count <= 0) return;
            if (presetDataGridView.SelectedColumns.Count <= 0) return;
            this.Cursor = Cursors.WaitCursor;

            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            int presetCol = presetDataGridView.SelectedColumns[0].Index;
            int presetDisplayIndex = presetDataGridView.SelectedColumns[0].DisplayIndex;
            int csvCol = csvDataGridView.SelectedColumns[0].Index;

            // Finds the leftmost selected grid column by DisplayIndex; copying starts there.
            foreach (DataGridViewColumn col in presetDataGridView.SelectedColumns)
            {
                //自分より小さい表示位置が存在すればその位置を表示位置の基準とする。
                //こうすることで左上を1番目としたときの位置を算出できる。
                if (presetDataGridView.Columns[presetCol].DisplayIndex > col.DisplayIndex)
                {
                    presetCol = col.Index;
                    presetDisplayIndex = col.DisplayIndex;
                }
            }
            // The CSV source also starts at its leftmost selected column. The CSV columns are
            // never reordered, so index and display position agree.
            foreach (DataGridViewColumn col in csvDataGridView.SelectedColumns)
            {
                //自分より小さい表示位置が存在すればその位置を表示位置の基準とする。
                //こうすることで左上を1番目としたときの位置を算出できる。
                if (csvDataGridView.Columns[csvCol].DisplayIndex > col.DisplayIndex)
                {
                    csvCol = col.Index;
                }
            }
            DataTable csv = (DataTable)csvDataGridView.DataSource;
            for (int i = 0; i < csvDataGridView.SelectedColumns.Count; i++)
            {
                // With CSV columns 2 and 3 selected and the grid column at display 4 selected, CSV
                // 2 goes to display 4 and CSV 3 to display 5. Copying stops at the last grid
                // column.
                int col = presetDisplayIndex + i;
                if (col >= presetDataGridView.Columns.Count) break;

                foreach (DataGridViewColumn pdCol in presetDataGridView.Columns)
                {
                    if (pdCol.DisplayIndex == col)
                    {
                        col = pdCol.Index;
                        break;
                    }
                }

                for (int j = 0; j < presetDataGridView.RowCount; j++)
                {
                    int j2 = j;
                    if (j2 >= csvDataGridView.RowCount) break;
                    string val = csv.Rows[j2][csvCol + i].ToString();
                    if (preCheckBox.Checked)
                        val = val.TrimStart(new char[] { ' ', '　' });
                    if (afterCheckBox.Checked)
                        val = val.TrimEnd(new char[] { ' ', '　' });
                    // Assigning Value on a virtual-mode cell raises CellValuePushed, so call
                    // numbers and width conversion apply to these values.
                    presetDataGridView.Rows[j].Cells[col].Value = val;
                }
            }

            presetDataGridView.Refresh();
            this.Cursor = Cursors.Default;
        }
        #endregion

        #region プレビュー表示_変更通知のときの処理
        /// <summary>
        /// Stores an edited value in dt. For PresetNo it first removes the old number from the
        /// preset's list and then adds the new one, so the list tracks the numbers currently in the
        /// grid.
        /// </summary>
        private void presetDataGridView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            try
            {
                Preset preset = LytMng.owner.GetPreset(layout.header.id);
                ChildLayout chlyt = layout.GetCurrentChildLayout();
                DataRow dr = dt.Rows[e.RowIndex];
                string colName = presetDataGridView.Columns[e.ColumnIndex].Name;
                int presetNo;

                if (colName == "PresetNo")
                {
                    if (Int32.TryParse(dr[colName].ToString(), out presetNo))
                    {
                        if (preset.PresetNoList.Contains(presetNo))
                            preset.PresetNoList.Remove(presetNo);
                    }
                }

                if (e.Value == null || e.Value == DBNull.Value)
                {
                    dr[colName] = e.Value;
                }
                else
                {
                    string val = e.Value.ToString();

                    LayoutItemBase item = chlyt.items[colName];
                    if (item != null)
                    {
                        if ((item is TextItem) && ((TextItem)item).item.isTextBox)
                        {
                        }
                        else
                        {
                            // Items that are not multi-line text boxes lose their line breaks:
                            // "a\r\nb" becomes "ab".
                            val = val.Replace("\r\n", "");
                        }
                    }
                    if (colName == "PresetNo")
                    {
                        val = val.Replace("\r\n", "");
                        // StrConv with Narrow under locale 1041 (Japanese) turns full-width
                        // characters into half-width, so "１２" parses as 12 before being added to
                        // the list.
                        val = Microsoft.VisualBasic.Strings.StrConv(val, Microsoft.VisualBasic.VbStrConv.Narrow, 1041);
                        if (Int32.TryParse(val, out presetNo))
                        {
                            if (!preset.PresetNoList.Contains(presetNo))
                            {
                                preset.PresetNoList.Add(presetNo);
                            }
                        }
                        dr[colName] = val;
                    }

                    {
                        if (item != null)
                        {
                            if (item is PriceItem || item is DateTimeItem)
                            {
                                // Price and date items are converted to half-width before storing,
                                // the same way as call numbers.
                                val = Microsoft.VisualBasic.Strings.StrConv(val, Microsoft.VisualBasic.VbStrConv.Narrow, 1041);
                            }
                        }
                    }
                    dr[colName] = val;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message,
                    PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        public bool Modified
        {
            get { return modified; }
            set { modified = value; }
        }

        #region 「終了」ボタンをクリックしたときの処理
        /// <summary>
        /// After a Yes (the default button is No), builds a translated copy of dt, merges it into a
        /// copy of preset.data from the start line and returns it in rstTable with DialogResult OK.
        /// Answering No leaves the dialog open.
        /// </summary>
        private void finishButton_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();

            ChildLayout chlyt = layout.GetCurrentChildLayout();

            Preset preset = data.GetPreset(layout.header.id);

            if (MessageBox.Show(MessageRes.ImportCSVWizzardEnd,
                PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                modified = false;

                Dictionary<string, string> idNoPairs =
                    data.imageManager.GetImageCaption_No(false);

                try
                {
                    // dtcopy has dt's schema and one row per dt row, each with Preset_Row_Flag set
                    // to Preset.GetRowFlag().
                    DataTable dtcopy = dt.Clone();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow dr = dtcopy.NewRow();
                        dr["Preset_Row_Flag"] = Preset.GetRowFlag();
                        dtcopy.Rows.Add(dr);
                    }
                    //translation item
                    Dictionary<string, Dictionary<int, string>> dicTableColumns = new Dictionary<string, Dictionary<int, string>>();
                    // For each table-sourced combo column, maps the integer value of each table
                    // row's first cell to its text. For example, table values "007" and "12" give
                    // {7:"007", 12:"12"}.
                    foreach (DataGridViewColumn dgvcol in presetDataGridView.Columns)
                    {
                        if (dgvcol is DataGridViewComboBoxColumn)
                        {
                            LayoutItemBase item = chlyt.items[dgvcol.Name];
                            if (item != null)
                            {
                                if (item.IsDataSource(DataSource.Table))
                                {
                                    Dictionary<int, string> dic = new Dictionary<int, string>();
                                    foreach (Table table in tmg.tables)
                                    {
                                        if (table.header.id == item.itemBase.tableId)
                                        {
                                            foreach (DataRow dr in table.table.Rows)
                                            {
                                                string val = dr[0].ToString();
                                                int ii;
                                                if (Int32.TryParse(val, out ii))
                                                {
                                                    dic[ii] = val;
                                                }
                                            }
                                        }
                                    }
                                    dicTableColumns[item.itemBase.id] = dic;
                                }
                            }
                        }
                    }

                    // Column 0 of dtcopy is skipped. Columns are matched to grid columns by name,
                    // and the loop stops once idx1 passes the grid column count.
                    for (int idx1 = 1; idx1 < dtcopy.Columns.Count; idx1++)
                    {
                        if (idx1 >= presetDataGridView.Columns.Count + 1) break;

                        foreach (DataGridViewColumn col in presetDataGridView.Columns)
                        {
                            if (col.Name == dtcopy.Columns[idx1].ColumnName)
                            {
                                for (int idx = 0; idx < dtcopy.Rows.Count; idx++)
                                {
                                    if (idx >= presetDataGridView.Rows.Count) break;
                                    string val = dt.Rows[idx][col.Name] == null ? "" : dt.Rows[idx][col.Name].ToString();
                                    // A numeric value in a translated combo column becomes its
                                    // table text: "7" becomes "007". A number with no table entry
                                    // leaves the cell empty, and non-numeric text is copied
                                    // unchanged.
                                    if (col is DataGridViewComboBoxColumn && dicTableColumns.ContainsKey(col.Name))
                                    {
                                        string val2 = val;
                                        int id;
                                        if (Int32.TryParse(val2, out id))
                                        {
                                            if (dicTableColumns[col.Name].ContainsKey(id))
                                            {
                                                dtcopy.Rows[idx][idx1] = dicTableColumns[col.Name][id];
                                            }
                                        }
                                        else
                                            dtcopy.Rows[idx][idx1] = val2;
                                    }
                                    else
                                        dtcopy.Rows[idx][idx1] = val;
                                }
                            }
                        }
                    }

                    List<string> imageColumnList = chlyt.GetImageColumnList();

                    // AcceptChanges commits pending changes on the preset's own table before it is
                    // copied; the merge is done on the copy.
                    preset.data.AcceptChanges();
                    DataTable user = preset.data.Copy();

                    // Replace mode keeps the existing rows but blanks every cell except
                    // Preset_Row_Flag before the import overwrites them.
                    if (appendComboBox.SelectedIndex != 0)
                    {
                        //置換の場合は古いデータを全て削除する
                        foreach (DataRow dr in user.Rows)
                        {
                            foreach (DataColumn col in user.Columns)
                            {
                                if (col.ColumnName == "Preset_Row_Flag")
                                    continue;
                                else
                                    dr[col] = "";
                            }
                        }
                    }

                    int startPos = (int)(startLineNumericUpDown.Value - 2);
                    for (int i = 0; i < dtcopy.Rows.Count; i++)
                    {
                        // A row is appended when the target row does not exist yet. Once the table
                        // holds 1,000,000 rows the remaining imported rows are dropped.
                        if (startPos + 1 >= user.Rows.Count)
                        {
                            if (user.Rows.Count >= 1000000)
                                break;
                            DataRow newRow = user.NewRow();
                            newRow["Preset_Row_Flag"] = Preset.GetRowFlag();
                            user.Rows.Add(newRow);
                        }
                        for (int j = 1; j < dtcopy.Columns.Count; j++)
                        {
                            // Columns are copied by position from 1 on, reading dtcopy by the name
                            // of user's column j; this relies on dtcopy being a clone of the same
                            // schema.
                            string val = dtcopy.Rows[i][user.Columns[j].ColumnName].ToString();
                            if (imageColumnList.Contains(dtcopy.Columns[j].ColumnName))
                            {
                                // In image columns a value found as a key in idNoPairs is replaced
                                // by its paired value; other values are copied unchanged.
                                if (idNoPairs.ContainsKey(val))
                                {
                                    val = idNoPairs[val];
                                }
                            }
                            user.Rows[startPos + 1][j] = val;
                        }

                        startPos++;
                    }

                    curLayoutIndex = layout.header.id;
                    data.layoutManager.currentLayoutId = layout.header.id;
                    rstTable = user;
                }
                catch
                {
                }
                Cursor = Cursors.Default;
                DialogResult = DialogResult.OK;
            }

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// 呼出し番号を追加する次の行を取得
        /// </summary>
        int GetPresetAppendPos()
        {
            // Returns the index of the last preset row with any non-empty cell, -1 when all cells
            // are empty, and 1 when there is no layout. The caller adds 2 to get the 1-based start
            // line.
            int pos = -1;

            if (layout == null) return 1;
            Preset preset = lytMng.owner.GetPreset(layout.header.id);

            for (int i = preset.data.Rows.Count - 1; i >= 0; i--)
            {
                for (int j = 0; j < preset.data.Columns.Count; j++)
                {
                    string str = preset.data.Rows[i][j].ToString();
                    if (str != "")
                    {
                        pos = i;
                        break;
                    }
                }

                // The scan stops at the first non-empty row from the bottom. A match at row 0
                // gives 0 because the loop ends there anyway.
                if (pos > 0) break;
            }

            return pos;
        }
        #endregion

        /// <summary>
        /// Runs on every close, OK included, and copies the snapshot back into the preset's
        /// call-number list.
        /// </summary>
        private void CSVWizzardForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (layout != null)
            {
                Preset preset = LytMng.owner.GetPreset(layout.header.id);
                preset.PresetNoList.Clear();
                foreach (int id in presetIds)
                    preset.PresetNoList.Add(id);
            }
        }

        private void CSVWizzardForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape cancels the dialog the same way as the Cancel button.
            if (e.KeyData == Keys.Escape)
                DialogResult = DialogResult.Cancel;
        }

        #region コントロールのチェック変更に伴うコントロールの有効化または無効化の処理
        /// <summary>
        /// Enables the range controls and the caption-row checkbox together, with the caption-row
        /// number disabled until its checkbox is ticked. Unchecking also unticks the caption row
        /// and clears every gray row.
        /// </summary>
        private void setLinesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            bool enabled = setLinesCheckBox.Checked;
            label7.Enabled = enabled;
            label8.Enabled = enabled;
            startNumericUpDown.Enabled = enabled;
            endNumericUpDown.Enabled = enabled;

            fieldRowCheckBox.Enabled = enabled;
            fieldRowNumericUpDown.Enabled = false;
            if (enabled)
            {
                int count = previewDataGridView.RowCount;
                // Values are clamped to the row count before the maximums are lowered. Here start
                // may reach the row count, while OpenFile set its maximum to one less.
                if (startNumericUpDown.Value > count) startNumericUpDown.Value = count;
                startNumericUpDown.Maximum = count;
                if (endNumericUpDown.Value > count) endNumericUpDown.Value = count;
                endNumericUpDown.Maximum = count;
                fieldRowNumericUpDown.Minimum = 1;
                fieldRowNumericUpDown.Maximum = count;
                ShowStartAndEndLines();
            }
            else
            {
                fieldRowCheckBox.Checked = false;
                for (int i = 0; i < previewDataGridView.RowCount; i++)
                {
                    if (previewDataGridView.Rows[i].DefaultCellStyle.BackColor == Color.Gray)
                    {
                        previewDataGridView.Rows[i].DefaultCellStyle.BackColor = Color.White;
                    }
                }
            }
        }
        #endregion

        #region 始め・終わりの行番号の指定をしたときの処理
        /// <summary>
        /// Keeps end at or above start and the span at most 1,000,000 lines: start 10 with end
        /// 1,500,000 moves end to 1,000,009.
        /// </summary>
        private void startNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            //特殊実装。100万件だけ表示しても、現在のパソコンでは動きが重く使えないので
            // 100万件以上は選択できないようにする
            if (bfresh) return;
            // Raising end's minimum can push end's value up, which runs
            // endNumericUpDown_ValueChanged in turn.
            endNumericUpDown.Minimum = startNumericUpDown.Value;
            if (endNumericUpDown.Value - startNumericUpDown.Value > 999999)
            {
                endNumericUpDown.Value = startNumericUpDown.Value + 1000000 - 1;
            }

            ShowStartAndEndLines();
        }
        /// <summary>
        /// Paints rows outside the 1-based inclusive start..end range gray and those inside white;
        /// afterButton_Click drops the gray rows. With 7 rows, start 3 and end 5, rows 0, 1, 5 and
        /// 6 are gray.
        /// </summary>
        private void ShowStartAndEndLines()
        {
            if (!setLinesCheckBox.Checked) return;
            // Skips painting when either bound exceeds the row count, so the loops never index
            // past the last row.
            if (startNumericUpDown.Value > previewDataGridView.RowCount) return;
            if (endNumericUpDown.Value > previewDataGridView.RowCount) return;
            for (int i = 0; i < startNumericUpDown.Value - 1; i++)
            {
                if (previewDataGridView.Rows[i].DefaultCellStyle.BackColor != Color.Gray)
                    previewDataGridView.Rows[i].DefaultCellStyle.BackColor = Color.Gray;
            }
            for (int i = (int)endNumericUpDown.Value; i < previewDataGridView.RowCount; i++)
            {
                if (previewDataGridView.Rows[i].DefaultCellStyle.BackColor != Color.Gray)
                    previewDataGridView.Rows[i].DefaultCellStyle.BackColor = Color.Gray;
            }

            for (int i = (int)startNumericUpDown.Value - 1; i < endNumericUpDown.Value; i++)
            {
                if (previewDataGridView.Rows[i].DefaultCellStyle.BackColor == Color.Gray)
                    previewDataGridView.Rows[i].DefaultCellStyle.BackColor = Color.White;
            }
        }
        /// <summary>
        /// Mirror of the start handler: start's maximum follows end, and start rises to end-999,999
        /// when the span grows too large.
        /// </summary>
        private void endNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            //特殊実装。100万件だけ表示しても、現在のパソコンでは動きが重く使えないので
            // 100万件以上は選択できないようにする
            if (bfresh) return;
            startNumericUpDown.Maximum = endNumericUpDown.Value;
            if (endNumericUpDown.Value - startNumericUpDown.Value > 999999)
            {
                startNumericUpDown.Value = endNumericUpDown.Value - 1000000 + 1;
            }

            ShowStartAndEndLines();
        }
        #endregion

        #region 取り込んだデータを編集ボタンをクリックしたときの処理
        /// <summary>
        /// Writes the text from CsvFixDataForm into every selected grid cell. Assigning Value goes
        /// through CellValuePushed, so the usual conversions apply.
        /// </summary>
        private void fixDataButton_Click(object sender, EventArgs e)
        {
            using CsvFixDataForm dlg = new CsvFixDataForm();

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string val = dlg.InputData;
                foreach (DataGridViewCell dgvc in presetDataGridView.SelectedCells)
                {
                    dgvc.Value = val;
                }
            }
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
        #endregion

        #region セパレータのラジオボタンをクリックしたときの処理
        /// <summary>
        /// CheckedChanged also fires on the radio button being unchecked; only the one that becomes
        /// checked sets the separator and reparses.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton1.Checked)
            {
                separater = ',';
                if (csvFileName != null)
                    OpenFile(csvFileName);
            }
        }

        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton2.Checked)
            {
                separater = '\t';
                if (csvFileName != null)
                    OpenFile(csvFileName);
            }
        }

        private void radioButton3_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton3.Checked)
            {
                separater = ' ';
                if (csvFileName != null)
                    OpenFile(csvFileName);
            }
        }

        private void radioButton4_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton4.Checked)
            {
                // The combo box index is used directly as the separator's character code, so index
                // 9 would mean a tab.
                separater = Convert.ToChar(separatorComboBox.SelectedIndex);
                if (csvFileName != null)
                    OpenFile(csvFileName);
                // The combo box is editable only while this radio button is checked.
                separatorComboBox.Enabled = true;
            }
            else
                separatorComboBox.Enabled = false;
        }

        /// <summary>
        /// Choosing a separator before any file is open leaves the comma in effect, because nothing
        /// is parsed yet.
        /// </summary>
        private void separatorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (separatorComboBox.SelectedIndex < 0) return;
            separater = Convert.ToChar(separatorComboBox.SelectedIndex);
            if (csvFileName != null)
                OpenFile(csvFileName);
            else
                separater = ',';

        }
        #endregion

        #region データグリッドでキーを押したときの処理
        /// <summary>
        /// Delete blanks every selected cell through Value, so CellValuePushed also removes deleted
        /// call numbers from the list.
        /// </summary>
        private void presetDataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Delete)
            {
                foreach (DataGridViewCell cell in presetDataGridView.SelectedCells)
                {
                    cell.Value = "";
                }
            }
        }
        #endregion

        #region 取り込みプレビューのデータソースが設定されたあとに発生
        private void previewDataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Re-applies the gray marking after each rebind, such as a reparse with a new
            // separator.
            ShowStartAndEndLines();
        }
        #endregion

        #region 現在の呼出し番号に追加するの変更に伴う処理
        /// <summary>
        /// Switching between append (index 0) and replace first recomputes the start line. It then
        /// rebuilds the preset's call-number list: the snapshot plus dt's numbers in append mode,
        /// only dt's numbers in replace mode. The Refresh recolors PresetNo cells against the new
        /// list.
        /// </summary>
        private void appendComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs before the null check on layout; GetPresetAppendPos checks it itself.
            SetStartLineNumber();

            if (layout == null) return;
            Preset preset = (lytMng.owner.GetPreset(layout.header.id));
            if (appendComboBox.SelectedIndex == 0)
            {
                preset.PresetNoList.Clear();
                foreach (int id in presetIds)
                {
                    if (!preset.PresetNoList.Contains(id))
                    {
                        preset.PresetNoList.Add(id);
                    }
                }
            }
            else
            {
                preset.PresetNoList = new List<int>();
            }

            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    int presetNo;
                    // Every PresetNo value in dt that parses as an integer is added once, skipping
                    // numbers already in the list.
                    if (Int32.TryParse(dr["PresetNo"].ToString(), out presetNo))
                    {
                        if (!preset.PresetNoList.Contains(presetNo))
                        {
                            preset.PresetNoList.Add(presetNo);
                        }
                    }
                }
            }
            presetDataGridView.Refresh();
        }
        private void SetStartLineNumber()
        {
            if (appendComboBox.SelectedIndex < 0) return;
            if (appendComboBox.SelectedIndex == 0)
            {

                startLineNumericUpDown.Value = GetPresetAppendPos() + 2;
            }
            else
                startLineNumericUpDown.Value = 1;

        }
        #endregion

        #region 開始行の変更に伴う処理
        private void startLineNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // Mirrors the start line in label5 whenever it changes.
            label5.Text = startLineNumericUpDown.Value.ToString();
        }
        #endregion

        #region 取り込んだデータ_hedder_cellクリック
        /// <summary>
        /// Clears the selection of every column except the one clicked, so a new click starts from
        /// a single selected column.
        /// </summary>
        private void presetDataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            foreach (DataGridViewColumn col in presetDataGridView.SelectedColumns)
            {
                if (col.Index != e.ColumnIndex)
                {
                    col.Selected = false;
                }
            }
        }

        #endregion

        #region 取り込んだデータ_hedder_cellクリック
        private void csvDataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            foreach (DataGridViewColumn col in csvDataGridView.SelectedColumns)
            {
                if (col.Index != e.ColumnIndex)
                {
                    col.Selected = false;
                }

            }
        }

        #endregion

        #region 項目を表示しないのチェック変更に伴いコントロール制御をする処理
        /// <summary>
        /// Unchecking also puts the caption row number back to 1.
        /// </summary>
        private void fieldRowCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            bool check = fieldRowCheckBox.Checked;

            fieldRowNumericUpDown.Enabled = check;
            if (!check)
            {
                fieldRowNumericUpDown.Value = 1;
            }
        }
        #endregion

        #region UI
        /// <summary>
        /// Applies the shared application colors, button look, grid style and font; called from the
        /// constructor after the designer has created the controls.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetButtonAppearance(openButton);
            setting.SetButtonAppearance(afterButton);
            setting.SetButtonAppearance(fixDataButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetButtonAppearance(finishButton);
            setting.SetButtonAppearance(previousButton);

            setting.SetButtonAppearance(selectColumnButton);
            setting.SetButtonAppearance(allColumnsButton);

            setting.SetDataGridView(csvDataGridView);
            setting.SetDataGridView(presetDataGridView);

            setting.SetDataGridView(previewDataGridView);

            setting.SetFont(this);
        }
        #endregion
    }
}
