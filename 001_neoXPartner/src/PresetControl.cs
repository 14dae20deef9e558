/*
 * A WinForms control that shows the current layout's preset records in a grid, with a group tree
 * beside it. On load it places the toolbar buttons, builds the group tree and its context menu,
 * applies the app settings and registers with UIAPPSettingManager; InitGrid builds the grid with a
 * 200-row starter table and wires its events. The paste and delete handlers follow one pattern:
 * copy the preset's DataTable, edit the copy, swap it into the preset, rebuild the preset numbers
 * and record undo in the background. They then rebuild the grid while keeping selection and
 * scroll, hide empty rows, and wait for the undo task. Both handlers read the current partner data
 * and layout from DataCenter and use presetPartnerGrid, so InitGrid must have run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;

namespace neoXPartner
{
    /// <summary>
    /// プリセットコントロール
    /// </summary>
    public partial class PresetControl : CheckControl, IUIAppColorSet
    {
        /// <summary>プリセットのグリッド</summary>
        public PartnerGrid presetPartnerGrid;
        public event EventHandler<PresetRefreshDataEventArgs> RefreshLayout;
        public PartnerData myPData = null;
        private Preset myPreset = null;
        /// <summary>
        /// Holds the tree that InitGroup creates; it stays null until the load handler has run.
        /// </summary>
        Infragistics.Win.UltraWinTree.UltraTree groupTree = null;
        ContextMenuStrip presetGroupMenu = null;
        /// <summary>
        /// Unlike the other group menu items, this one is kept in a field, so it can still be
        /// reached after InitGroup returns.
        /// </summary>
        ToolStripMenuItem menuShiftLayout = null;

        /// <summary>初期化</summary>
        public PresetControl()
        {
            // Double buffering, with all painting done in WM_PAINT, avoids flicker, and
            // ResizeRedraw repaints the whole control on every resize instead of only the exposed
            // strip.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
        }

        bool isAutoSelectColumn = false;
        public bool isShowMsg = true;
        bool isEndEdit = false;
        bool isEnableRibbon = true;
        string oldCellValue = "";
        bool isJumpToErrorCell = false;
        List<string> sameId = new List<string>();
        List<int> sameIndex1 = new List<int>();
        List<int> sameIndex2 = new List<int>();
        List<string> old_sameId = new List<string>();
        List<int> old_sameIndex1 = new List<int>();
        List<int> old_sameIndex2 = new List<int>();
        public bool setGridSize = true;
        bool readOnlyPresetCellDC = false;

        /// <summary>
        /// Runs in a fixed order: toolbar layout, then the group tree, then ResetUI with the
        /// current settings, then registration. Whatever ResetUI styles can therefore already
        /// include the tree built by InitGroup.
        /// </summary>
        private void PresetControl_Load(object sender, EventArgs e)
        {
            InitToolsBar();
            InitGroup();
            ResetUI(UIAPPSettingManager.Setting);
            UIAPPSettingManager.AddControl(this);
        }

        /// <summary>
        /// Assigns the toolbar images, then positions the buttons by hand instead of using docking.
        /// </summary>
        private void InitToolsBar()
        {
            this.findButton.Image = PresetRec.findImage;
            this.prevButton.Image = PresetRec.upImage;
            this.nextButton.Image = PresetRec.downImage;
            this.markButton.Image = PresetRec.bookmarkImage;
            this.prevMarkButton.Image = PresetRec.bookMarkUpImage;
            this.nextMarkbutton.Image = PresetRec.bookmarkDownImage;
            this.deleteMarkButton.Image = PresetRec.bookmarkdeleteImage;

            // The bookmark buttons are packed left to right from x = 0 and centred vertically. For
            // example, a 30-pixel buttonPanel1 with a 24-pixel markButton gives Top = 3, and every
            // following button reuses that Top.
            this.markButton.Left = 0;
            this.markButton.Top = (this.buttonPanel1.Height - this.markButton.Height) / 2;
            this.prevMarkButton.Top = markButton.Top;
            this.prevMarkButton.Left = markButton.Right;
            this.nextMarkbutton.Top = markButton.Top;
            this.nextMarkbutton.Left = prevMarkButton.Right;
            this.deleteMarkButton.Top = markButton.Top;
            this.deleteMarkButton.Left = nextMarkbutton.Right;

            // The search controls are packed from the right edge of buttonPanel2 leftward: next,
            // prev, find, text box, then the result label, each placed against the left edge of
            // the one before. They take markButton.Top, which is computed from buttonPanel1's
            // height.
            this.nextButton.Top = markButton.Top;
            this.nextButton.Left = this.buttonPanel2.Width - this.nextButton.Width;
            this.prevButton.Top = nextButton.Top;
            this.prevButton.Left = nextButton.Left - prevButton.Width;
            this.findButton.Top = nextButton.Top;
            this.findButton.Left = prevButton.Left - findButton.Width;
            this.findTextBox.Top = nextButton.Top;
            this.findTextBox.Left = findButton.Left - findTextBox.Width;
            this.rstLabel.Top = nextButton.Top;
            this.rstLabel.Left = findTextBox.Left - rstLabel.Width;

        }



        UltraTreeNode oldNode;

        /// <summary>プリセットの分類を作成する</summary>
        private void InitGroup()
        {
            Infragistics.Win.UltraWinTree.UltraTree tree = new Infragistics.Win.UltraWinTree.UltraTree();
            tree.Dock = DockStyle.Fill;
            // With HideSelection off, the selected group stays highlighted after the tree loses
            // focus, for example while the user works in the grid.
            tree.HideSelection = false;
            tree.AllowDrop = true;
            tree.AllowAutoDragScrolling = true;
            tree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(GroupTree_AfterSelect);
            tree.MouseDoubleClick += new MouseEventHandler(GroupTree_MouseDoubleClick);
            tree.DragDrop += new DragEventHandler(GroupTree_DragDrop);
            tree.DragEnter += new DragEventHandler(GroupTree_DragEnter);
            tree.DragOver += new DragEventHandler(GroupTree_DragOver);


            //ノード作成

            Infragistics.Win.UltraWinTree.UltraTreeNode node = new Infragistics.Win.UltraWinTree.UltraTreeNode("root1", PartnerRes.PresetGroupAll);
            // The root keys "root1" and "root2" identify these two fixed nodes; their captions
            // come from PartnerRes.
            tree.Nodes.Add(node);

            Infragistics.Win.UltraWinTree.UltraTreeNode node2 = new Infragistics.Win.UltraWinTree.UltraTreeNode("root2", PartnerRes.PresetGroupNot);
            tree.Nodes.Add(node2);

            presetGroupMenu = new ContextMenuStrip();
            ToolStripMenuItem menuNew = new ToolStripMenuItem();
            menuNew.Text = "新規";
            menuNew.Click += MenuNewGroup_Click;
            presetGroupMenu.Items.Add(menuNew);
            ToolStripMenuItem menuDel = new ToolStripMenuItem();
            menuDel.Text = "削除";
            menuDel.Click += MenuDeleteGroup_Click;
            presetGroupMenu.Items.Add(menuDel);
            ToolStripMenuItem menuRename = new ToolStripMenuItem();
            menuRename.Text = "変更";
            menuRename.Click += MenuRename_Click;
            presetGroupMenu.Items.Add(menuRename);
            ToolStripMenuItem menuUp = new ToolStripMenuItem();
            menuUp.Text = "上へ移動";
            menuUp.Click += MenuUp_Click;
            presetGroupMenu.Items.Add(menuUp);
            ToolStripMenuItem menuDown = new ToolStripMenuItem();
            menuDown.Text = "下へ移動";
            menuDown.Click += MenuDown_Click;
            presetGroupMenu.Items.Add(menuDown);

            // Built like the other items, but the reference is kept in menuShiftLayout.
            menuShiftLayout = new ToolStripMenuItem();

            menuShiftLayout.Text = "この分類に登録したレイアウトへ移動";
            menuShiftLayout.Click += MenuShiftLayout_Click;
            presetGroupMenu.Items.Add(menuShiftLayout);


            // This item gets no Click handler here, so choosing it on its own starts no action
            // from this method.
            ToolStripMenuItem moveMenuReg = new ToolStripMenuItem();
            moveMenuReg.Text = "移動先";
            presetGroupMenu.Items.Add(moveMenuReg);

            tree.ContextMenuStrip = presetGroupMenu;
            // The Opening handler is attached after the menu is assigned to the tree, so it runs
            // every time the menu is about to show on the tree.
            presetGroupMenu.Opening += new CancelEventHandler(PresetGroupMenu_Opening);

            // Only the first root is expanded. The second root has no children at this point.
            node.ExpandAll();

            groupViewPanel.Controls.Add(tree);
            // The field is set last, after the tree is fully wired and placed in the panel.
            groupTree = tree;
        }


        private bool autoSelectPresetGroup = false;
        private PresetGroupColorImages presetGroupColors = new PresetGroupColorImages();

        /// <summary>
        /// Creates the preset grid and its two base columns. Every row carries a Preset_Row_Flag
        /// value from Preset.GetRowFlag, and the handlers below use that flag, not the row index,
        /// to track cell errors and restore the selection.
        /// </summary>
        public void InitGrid()
        {
            LogManager.WriteLog("init preset grid...start", LogType.ProStart);

            PartnerGrid grid = new PartnerGrid(true);
            grid.IsPastedEx = true;
            grid.EnableChangeColumnCaption = true;
            grid.Dock = DockStyle.Fill;

            DataTable table = new DataTable();
            DataColumn col;
            col = new DataColumn();
            col.ColumnName = "Preset_Row_Flag";
            col.Caption = "Preset_Row_Flag";
            // Typed Int64 so each flag is stored as a long, which is the type the handlers cast
            // Preset_Row_Flag to.
            col.DataType = typeof(System.Int64);
            table.Columns.Add(col);

            col = new DataColumn();
            col.ColumnName = "PresetNo";
            col.Caption = PartnerRes.PresetNoColumnKey;
            // No DataType is set, so this column takes the DataColumn default, string.
            table.Columns.Add(col);

            // Fills the table with 200 empty rows, each with its own flag, before the table is
            // bound to the grid.
            for (int i = 0; i < 200; i++)
            {
                DataRow row = table.NewRow();
                row["Preset_Row_Flag"] = Preset.GetRowFlag();
                table.Rows.Add(row);
            }
            // The table is bound before the grid is added to the panel and before any event
            // handler is attached, so filling the rows raises none of this control's grid
            // handlers.
            grid.Table = table;
            gridPanel.Controls.Add(grid);
            presetPartnerGrid = grid;

            presetPartnerGrid.IsEnableDragRow = true; //ドラッグで行順序の入れ替えを行うように設定

            presetPartnerGrid.ContextMenuStrip = presetContextMenuStrip;

            presetPartnerGrid.EnableModifyFreeSizeDev = true; //グリッドに従った寸法変更を有効化
            presetPartnerGrid.CellBeginEdit += new EventHandler<CellEditEventArgs>(PresetPartnerGrid_CellBeginEdit);
            presetPartnerGrid.CellEndEdit += new EventHandler<CellEditEventArgs>(PresetPartnerGrid_CellEndEdit);
            presetPartnerGrid.CellSelected += new EventHandler<CellSelectedEventArgs>(PresetPartnerGrid_CellSelected);
            presetPartnerGrid.CellUpdate += new EventHandler<CellEditEventArgs>(PresetPartnerGrid_CellUpdate);
            presetPartnerGrid.CellValueChanged += new EventHandler<CellValueChangedEventArgs>(PresetPartnerGrid_CellValueChanged);
            presetPartnerGrid.ColumnActived += new EventHandler<ColumnActivedEventArgs>(PresetPartnerGrid_ColumnActived);
            presetPartnerGrid.ColumnsOrderChanged += new EventHandler<ColumnsOrderChangedEventArgs>(PresetPartnerGrid_ColumnsOrderChanged);
            presetPartnerGrid.Enter += new EventHandler(PresetPartnerGrid_Enter);
            presetPartnerGrid.PresetCopy += new EventHandler(PresetPartnerGrid_PresetCopy);
            presetPartnerGrid.PresetCountRefresh += new EventHandler(PresetPartnerGrid_PresetCountRefresh);
            presetPartnerGrid.RowActived += new EventHandler<RowActivedEventArgs>(PresetPartnerGrid_RowActived);
            presetPartnerGrid.RowSelected += new EventHandler<RowSelectedEventArgs>(PresetPartnerGrid_RowSelected);
            presetPartnerGrid.RowHeightChanged += new EventHandler<RowEventArgs>(PresetPartnerGrid_RowHeightChanged);
            presetPartnerGrid.ColumnWidthChanged += new EventHandler(PresetPartnerGrid_ColumnWidthChanged);
            presetPartnerGrid.NewRowAdd += new EventHandler<PartnerGrid.NewRowEventArgs>(PresetPartnerGrid_NewRowAdd);
            presetPartnerGrid.FindAndReplace += new EventHandler(PresetPartnerGrid_FindAndReplace);
            presetPartnerGrid.ReadOnlyDoubleClick += new EventHandler<CellEditEventArgs>(PresetPartnerGrid_ReadOnlyDoubleClick);
            presetPartnerGrid.ColumnHeaderEditBegin += new EventHandler<ColumnHeaderEditEventArgs>(PresetPartnerGrid_ColumnHeaderEditBegin);
            presetPartnerGrid.ColumnHeaderEditEnd += new EventHandler<ColumnHeaderEditEventArgs>(PresetPartnerGrid_ColumnHeaderEditEnd);
            presetPartnerGrid.RowResizeAuto += new EventHandler<RowResizeEventArgs>(PresetPartnerGrid_RowResizeAuto);
            presetPartnerGrid.DataPasted += new EventHandler<PartnerUltraGrid.PasteDataEventArgs>(PresetPartnerGrid_DataPasted);
            presetPartnerGrid.DataDeleted += new EventHandler<PartnerUltraGrid.DeleteDataEventArgs>(PresetPartnerGrid_DataDeleted);

            presetPartnerGrid.SetTimer();
            LogManager.WriteLog("init preset grid...end", LogType.ProStart);
            LogManager.WriteLog("init preset grid...end..." + presetPartnerGrid.ToString(), LogType.ProStart);
        }

        /// <summary>
        /// Blanks the deleted cells in a copy of the preset table and swaps the copy in. The
        /// rebuild and undo steps after that match the paste handler.
        /// </summary>
        private void PresetPartnerGrid_DataDeleted(object sender, PartnerUltraGrid.DeleteDataEventArgs e)
        {
            // A delete that happens while a cell editor is open is left to the editor, and the
            // preset table is not touched.
            if (e.edittingCell != null)
            { //セル編集中は実行させない。
                return;
            }

            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            Layout lyt = data.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            Preset pre = data.GetPreset(lyt.header.id);
            EncodeTransfer et = DataCenter.GetET();
            MainFormNeoX mform = MainFormNeoX.GetForm();
            // The wait cursor is reset after the try/catch, so it is restored on both success and
            // failure.
            mform.Cursor = Cursors.WaitCursor;

            try
            {
                // AcceptChanges commits pending edits first, so the copy starts with every row
                // unchanged.
                pre.data.AcceptChanges();
                DataTable newdt = pre.data.Copy();

                // Each entry pairs a row index with a column name. The index is used directly
                // against the copied table, so grid row order and preset table row order must
                // match.
                foreach (var deleteData in e.delCellList)
                {
                    int rowIndex = deleteData.Item1;
                    string column = deleteData.Item2;
                    DataRow row = newdt.Rows[rowIndex];
                    long flag = (long)row["Preset_Row_Flag"];

                    // A cleared cell holds an empty string, not DBNull, and its error mark is
                    // removed, because an empty cell is not validated.
                    row[column] = "";

                    pre.SetCellError(flag, column, false);
                }

                //セルの結合表示を取得しておく。
                DataTable tmpdt = pre.data;
                //ここでpresetDataの変更自体はInitAllCell()→DataTableSetOrg()→GetPreset().data→pre.dataに反映される。
                pre.data = newdt;
                // The preset number list is rebuilt from the new table before the check runs on
                // it.
                pre.SetPresetNoList();
                pre.CheckPresetNo();

                //UndoにセットするpresetData == DBから読み込んだままのpresetData(from m_PresetData)
                var presetUndoTask = Task.Run(() => { MainFormNeoX.GetForm().method.undo.ModifyCurrentPreset(); });

                int pX, pY;
                // The current row index is captured before the rebuild and passed back as the row
                // to restore.
                int row_index = presetPartnerGrid.GetCurrentCell().Row.Index;
                presetPartnerGrid.GetScrollPosition(out pX, out pY); //スクロール状態を記録

                List<long> rowFlags;
                List<string> columns;
                List<Tuple<long, string>> matrix;
                // The selection is captured by row flag and column name, so it still matches after
                // SetPresetToGrid recreates the grid rows.
                presetPartnerGrid.GetSelectRowColumnCells_RowFlag(out rowFlags, out columns, out matrix);

                SetPresetToGrid(true);//リセット

                presetPartnerGrid.SetSelectRowColumnCells_RowFlag(rowFlags, columns, matrix, row_index);

                presetPartnerGrid.SetScrollPosition(pX, pY); //スクロール状態を復元

                //セルの結合表示を解除して、長文の切り捨て表示も解除する
                var disTask = Task.Run(() => { tmpdt.Dispose(); });

                InitAllCell(false, false);// 空行を非表示にする。

                // The status bar preset size is refreshed once the new table is in place.
                mform.GetMainStatusBar().SetPresetSizeStatusBarLabel();

                // The undo task must finish before the forced garbage collection starts. The
                // collection task itself is not awaited.
                presetUndoTask.Wait(); //Undo情報をためるスレッドを待機
                presetUndoTask = Task.Run(new System.Action(() => {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }));
            }
            catch (Exception exp)
            {
                MessageBox.Show(MainFormNeoX.GetForm(), exp.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            mform.Cursor = Cursors.Default;
        }

        //コピペなどから
        private void PresetPartnerGrid_DataPasted(object sender, PartnerUltraGrid.PasteDataEventArgs e)
        {
            if (e.edittingCell != null)
            { //セル編集中は実行させない。
                return;
            }

            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            Layout lyt = data.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            Preset pre = data.GetPreset(lyt.header.id);
            EncodeTransfer et = DataCenter.GetET();

            // Nothing is pasted when there is no preset for the layout, or when the layout reports
            // IsBeefLayout or IsDiscLayout.
            if (pre == null || lyt.IsBeefLayout() || lyt.IsDiscLayout())
            {
                return;
            }

            string copyText = "";
            try
            {
                // Clipboard.GetText can throw when another process holds the clipboard. Any
                // exception here ends the paste quietly.
                copyText = Clipboard.GetText();
            }
            catch
            {
                return;
            }

            if (string.IsNullOrEmpty(copyText))
            {
                return;
            }

            MainFormNeoX mform = MainFormNeoX.GetForm();
            mform.Cursor = Cursors.WaitCursor;

            //事前のチェックに従い、全角文字を半角に変更する(列数が変わる)。
            var charConvertedCol = new Dictionary<string, bool>();
            foreach (string col in e.columns)
            {
                if (col == "PresetNo")
                {
                    charConvertedCol[col] = true;
                    continue;
                }
                LayoutItemBase item = clyt.items[col];
                //金額項目は場合によって'¥'がつくので、無条件に除外
                if (item is PriceItem || item is DateTimeItem || (item is SpecialItem si && si.item.specialType == SpecialItemTypeEnum.Tax))
                {
                    charConvertedCol[col] = true;
                    continue;
                }

                TextItem ti = item as TextItem;
                if (ti != null)
                {
                    if (ti.item.dataSet != ItemDataSet.All)
                    {//全角→半角
                        charConvertedCol[col] = true;
                        continue;
                    }
                }

                BarcodeItem bi = item as BarcodeItem;
                if (bi != null)// チェックを行わない
                {
                    if (!bi.IsQR() && bi.item.barType == BarcodeType.PDF417)
                    {// 全角→半角(QR#000007)
                        charConvertedCol[col] = true;
                        continue;
                    }
                }
            }

            try
            {
                //TextBoxの貼り付け値の最後に改行コードが自動で付加されてしまうので改行コード削除
                if (2 <= copyText.Length)
                {
                    string newline = copyText.Substring(copyText.Length - 2, 2);
                    string cpTextSub = copyText.Substring(0, copyText.Length - 2);
                    if (newline == "\r\n")
                    {
                        if (2 <= cpTextSub.Length)
                        {
                            newline = cpTextSub.Substring(cpTextSub.Length - 2, 2);
                            if (newline != "\r\n")
                            {
                                copyText = copyText.Substring(0, copyText.Length - 2);//最後の改行コードを削除
                            }
                        }
                    }
                }

                string[] lines = presetPartnerGrid.GetCellsLinesFromPasteText(copyText);
                // The full clipboard string is dropped once it has been split into lines.
                copyText = null;


                //コピーとみなしてよいコラムに振り分け
                var multiLineDic = new Dictionary<string, bool>();
                e.columns.ForEach(c =>
                {
                    //Columnが存在しないケースがある CopyPasteの場面により発生 (re#13028)
                    if (clyt.items[c] == null)
                    {
                        multiLineDic[c] = false;
                        return;
                    }

                    LayoutItemBase item = clyt.items[c];
                    TextItem ti = item as TextItem;
                    if (ti != null)
                    {
                        if (ti.item.isTextBox)
                        {
                            multiLineDic[c] = true;
                        }
                        else
                        {
                            multiLineDic[c] = false;
                        }
                        return;
                    }

                    BarcodeItem bi = item as BarcodeItem;
                    if (bi != null)
                    {
                        if (bi.IsQR())
                        {
                            multiLineDic[c] = true;
                        }
                        else
                        {
                            multiLineDic[c] = false;
                        }
                        return;
                    }

                    multiLineDic[c] = false;
                });

                // For columns with a drop-down, two maps are collected: number to text, and text
                // to text. Columns where the grid returns null are left out, and the cell loop
                // treats them as free text.
                var colDropMatch = new Dictionary<string, Dictionary<int, string>>();
                for (int i = 0; i < e.columns.Count; i++)
                {
                    Dictionary<int, string> dic = presetPartnerGrid.GetColumnDropDownListMatch(e.columns[i]);
                    if (dic == null)
                    {
                        continue;
                    }

                    colDropMatch[e.columns[i]] = dic;
                }
                var colDropText = new Dictionary<string, Dictionary<string, string>>();
                for (int i = 0; i < e.columns.Count; i++)
                {
                    Dictionary<string, string> dic = presetPartnerGrid.GetColumnDropDownListText(e.columns[i]);
                    if (dic == null)
                    {
                        continue;
                    }

                    colDropText[e.columns[i]] = dic;
                }


                pre.data.AcceptChanges();
                DataTable newdt = pre.data.Copy();

                // When PasteNewRow is on, the table grows to fit the paste. For example, 200 rows
                // with 5 lines pasted at row 198 need 203 rows, so 3 rows are added, each with a
                // new flag and a prebuilt row extension. When it is off, a line past the end makes
                // Rows[pasteRow] throw, the catch shows the message, and pre.data keeps its old
                // table.
                if (presetPartnerGrid.PasteNewRow)
                {
                    int newRowCount = lines.Length + e.rowIndex;
                    if (newRowCount > newdt.Rows.Count)
                    { //行が不足しているため追加
                        newRowCount -= newdt.Rows.Count;
                        for (int rowc = 0; rowc < newRowCount; rowc++)
                        {
                            DataRow row = newdt.NewRow();
                            long flag = Preset.GetRowFlag();
                            row["Preset_Row_Flag"] = flag;
                            newdt.Rows.Add(row);

                            //初回表示が遅いため行拡張情報を追加しておく
                            PresetRowExt rowExt = new PresetRowExt();
                            lyt.MakeAPresetRowExt(rowExt);
                            pre.rowExtsDic[flag] = rowExt;
                        }
                    }
                }

                for (int i = 0; i < lines.Length; i++)
                {
                    string l = lines[i];
                    string[] cells = presetPartnerGrid.GetCellsFromLineString(l);

                    int pasteRow = e.rowIndex + i;

                    DataRow row = newdt.Rows[pasteRow];

                    // Extra cells beyond e.columns are ignored. A line with fewer cells stops
                    // early and leaves its remaining columns unchanged.
                    for (int j = 0; j < e.columns.Count; j++)
                    {
                        if (j >= cells.Length)
                        {
                            break;
                        }

                        string col = e.columns[j];
                        string cell = cells[j];
                        bool cellError = false;

                        if (!multiLineDic[col])
                        {
                            //単一行の改行は取り除く (例：見返し部分の文字は改行コードが入らないが2つ目はクリップボード上で手動で\r\nを加えてあるため)
                            cell = cell.Replace("\r", "").Replace("\n", "");
                        }

                        // Drop-down values are resolved in order. A number such as "2" is first
                        // replaced by its mapped entry. If the result is not a key of the text
                        // map, it is matched against the map's values and replaced by that key. If
                        // it is found in neither, the cell is marked as an error.
                        if (!string.IsNullOrEmpty(cell))
                        {
                            if (colDropMatch.ContainsKey(col))
                            {
                                int matchNo;
                                if (int.TryParse(cell, out matchNo))
                                {
                                    if (colDropMatch[col].ContainsKey(matchNo))
                                    {
                                        cell = colDropMatch[col][matchNo];
                                    }
                                }
                            }
                            if (colDropText.ContainsKey(col))
                            {
                                if (!colDropText[col].ContainsKey(cell))
                                {
                                    bool cellErrorFlag = true;
                                    foreach (KeyValuePair<string, string> keyValue in colDropText[col])
                                    {
                                        if (keyValue.Value == cell)
                                        {
                                            cell = keyValue.Key;
                                            cellErrorFlag = false;
                                            break;
                                        }
                                    }
                                    cellError = cellErrorFlag;
                                }
                            }
                        }

                        if (charConvertedCol.ContainsKey(col))
                        {
                            // Conversion runs only when et.GetLength reports more than the
                            // character count, so strings where the two agree are stored
                            // unchanged.
                            if (cell.Length < et.GetLength(cell))
                            {
                                cell = et.ConvertToNarrow(cell);
                            }
                        }


                        // Item validation is skipped for cells already marked by the drop-down
                        // check, for PresetNo, and for columns with no layout item. Its warning
                        // text is discarded, and only the pass or fail result is kept.
                        if (!cellError && col != "PresetNo" && clyt.items[col] != null)
                        {//不正な値がないかをチェック
                            LayoutItemBase item = clyt.items[col];
                            BarcodeItem bi = item as BarcodeItem;
                            if (bi != null)
                            {//バーコードデータの転記はデータ項目の先頭にスペースを入れたうえペーストいただく
                                cell = clyt.RemoveBarcodeDataBlank(col, cell);
                            }

                            if (!string.IsNullOrEmpty(cell))
                            {
                                string warnMsg;
                                if (!item.CheckData(cell, out warnMsg, et))
                                {
                                    cellError = true;
                                }
                            }
                        }

                        // The error flag is written for every pasted cell, so a valid value clears
                        // an earlier error. The value itself is stored even when it is flagged.
                        pre.SetCellError((long)row["Preset_Row_Flag"], col, cellError);

                        row[col] = cell;
                    }
                }

                //セルの結合表示を取得しておく。
                DataTable tmpdt = pre.data;
                //ここでpresetDataの変更自体はInitAllCell()→DataTableSetOrg()→GetPreset().data→pre.dataに反映される。
                pre.data = newdt;
                pre.SetPresetNoList();
                pre.CheckPresetNo();

                //UndoにセットするpresetData == DBから読み込んだままのpresetData(from m_PresetData)
                var presetUndoTask = Task.Run(() => { MainFormNeoX.GetForm().method.undo.ModifyCurrentPreset(); });

                int pX, pY;
                presetPartnerGrid.GetScrollPosition(out pX, out pY); //スクロール状態を記録

                List<long> rowFlags;
                List<string> columns;
                List<Tuple<long, string>> matrix;
                presetPartnerGrid.GetSelectRowColumnCells_RowFlag(out rowFlags, out columns, out matrix);

                SetPresetToGrid(true);//リセット

                presetPartnerGrid.SetSelectRowColumnCells_RowFlag(rowFlags, columns, matrix, e.rowIndex);

                presetPartnerGrid.SetScrollPosition(pX, pY); //スクロール状態を復元

                //セルの結合表示を解除して、長文の切り捨て表示も解除する
                var disTask = Task.Run(() => { tmpdt.Dispose(); });

                InitAllCell(false, false);// 空行を非表示にする。

                mform.GetMainStatusBar().SetPresetSizeStatusBarLabel();


                presetUndoTask.Wait(); //Undo情報をためるスレッドを待機
                presetUndoTask = Task.Run(new System.Action(() => {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }));
            }
            catch (Exception exp)
            {
                MessageBox.Show(MainFormNeoX.GetForm(), exp.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            mform.Cursor = Cursors.Default;
        }

        public void InitControlSize()
        {
        }
    }
}
