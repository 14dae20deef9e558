/*
 * Builds the dialog that edits preset data rows in a grid next to a tree of preset groups, and
 * handles its context menus and single-preset online printing. The constructor creates the grid
 * and tree in code, wires their events, restores the stored splitter position and builds the group
 * and print menus; the isOnlinePreset argument turns off row dragging, the group context menu and
 * dropping on the tree. The group move and rename handlers change the tree first, then push the
 * new key order or caption into pgMng, recolour the nodes and record an undo step before
 * refreshing the undo and redo buttons. OnlinePrintSingle finds a row by the preset number entered
 * in a dialog, maps its cells to the current layout's input ids, checks each value and sends the
 * result as a print job.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;

namespace neoXPartner
{
    /// <summary>
    /// 全プリセットグループのフォームと処理。<br/>
    /// Form to set preset groups and contents.
    /// </summary>
    public partial class PresetGroupForm : CommonDialog, IUIAppColorSet, IFindAndReplaceForm
    {
        /// <summary>
        /// SetSelectRowPage writes the chosen page count into this column of each affected row of
        /// preset.data.
        /// </summary>
        public const string PagesColumnName = "PGS";        // プリセットデータのページ数を収めたカラム名 / Name of the column containing the preset data pages

        #region コントロール / control

        /// <summary>プリセットデータのグリッド / Grid for the preset data</summary>
        private PartnerGrid presetPartnerGrid;
        /// <summary>プリセットグループのツリーリスト / Treelist to set the preset groups</summary>
        private UltraTree presetGroup;
        /// <summary>オンライン画面上で使うプリセットデータのメニュー / Menu for the preset data used on the online screen</summary>
        private ContextMenuStrip onlinePrint;

        #endregion
        

        # region 印刷レイアウトの列名 / Column name of the print layout

        public const string LayoutId = "lytId";           // 印刷レイアウトIDの列名 / Column name of the print layout ID
        public const string LayoutName = "lytName";       // 印刷レイアウト名の列名 / Column name of the print layout name
        private const string LayoutCaption = "レイアウト名";     // 印刷レイアウト名の見出し / Header name of the print layout

        #endregion
        

        #region 一時的に使うオブジェクト / Temporarily used objects

        /// <summary>端末連携のデータ暗号化用オブジェクト / Data encryption object for POS link</summary>
        private EncodeTransfer et;
        /// <summary>最大ページ数 / Maximum number of pages</summary>
        private const int maxPages = 9999;

        #endregion


        #region プリセット情報 / Preset Information
        /// <summary>
        /// Stored only as the constructor's last step; the constructor itself reads its parameter,
        /// not this field, when it sets up dragging, the group menu and dropping.
        /// </summary>
        private bool isOnlinePreset = false;
        /// <summary>プリセットデータ / Preset data</summary>
        private AllPresetDataTable preset = new AllPresetDataTable();
        /// <summary>
        /// OnlinePrintSingle and SetSelectRowPage read and write preset.data directly, so assigning
        /// a new table changes what those handlers act on.
        /// </summary>
        public AllPresetDataTable Preset { get { return preset; } set { preset = value; } }
        /// <summary>レイアウトIDのキーごとのプリセットNoの辞書 / Dictionary of preset numbers for each key layout ID</summary>
        private Dictionary<long, Dictionary<long, bool>> presetNoDic = new Dictionary<long, Dictionary<long, bool>>();
        /// <summary>プリセットグループ情報を保存するオブジェクト / Object to save preset group information</summary>
        private PresetGroupManager pgMng = new PresetGroupManager();        
        /// <summary>
        /// RenameGroup searches this manager's groups by caption, and the up and down handlers
        /// overwrite its group order through SortGroup.
        /// </summary>
        public PresetGroupManager PgMng { get { return pgMng; } set { pgMng = value; } }
        #endregion
        
        /// <summary>
        /// Number of leading columns before the layout input columns: input i is read from column i
        /// + 1 + headerColumnCount, so with 3 the first input (i = 0) is column 4.
        /// </summary>
        public int headerColumnCount = 3;

        /// <summary>設定可能な印字レイアウトの一覧 / List of configurable print layouts</summary>
        List<Layout> layouts = new List<Layout>();

        /// <summary>
        /// Created in the constructor; RenameGroup takes the node image for a group's colour from
        /// it.
        /// </summary>
        PresetGroupColorImages presetGroupColors = null;

        private int curLayoutIndex = -1;        // 現在選択しているレイアウトのインデックス / Index of the currently selected layout

        /// <summary>
        /// True only while the constructor runs InitializeComponent and restores the splitter, and
        /// cleared again before the tree is built.
        /// </summary>
        private bool auto = false;

        #region オンライン印刷のメニュー / Menu for online printing

        private ContextMenuStrip onlineMenu = new ContextMenuStrip();

        #endregion
        

        #region プリセットグループのメニュー（右クリックメニュー） / Preset group menu (right-click menu)
        /// <summary>
        /// copy, cut, paste and page are enabled or disabled together by onlineMenu_Opening from a
        /// single password check.
        /// </summary>
        private ContextMenuStrip presetGroupMenu = null;
        private ToolStripMenuItem copy = null;
        private ToolStripMenuItem cut = null;
        private ToolStripMenuItem paste = null;
        private ToolStripMenuItem page = null;
        #endregion


        /// <summary>
        /// Undo recorder: row edits call ModifyPreset and group edits call ModifyPresetGroup, each
        /// followed by ResetUndoRedoButton so the buttons match the history.
        /// </summary>
        PresetGroupForm.AllPresetFormUndoMethod undo = null;

        /// <summary>
        /// コンテクストメニュー用 下矢印で選択済みにする / For context menus. Put down arrow to selected
        /// </summary>
        private bool autoSelectPresetGroup = false;

        /// <summary>
        /// 編集する前のノードを表す。
        /// Represents the node before editing.
        /// </summary>
        private UltraTreeNode oldNode = null;

        /// <summary>
        /// 現在の状態を保存する。
        /// Save the current state.
        /// </summary>
        private AllPresetDataTable backUpData = null;

        readonly Color lytEmpytCellColor = Color.LightGray;
        readonly Color readOnlyCellColor = Color.LightGray;

        Dictionary<int, int> editCells = new Dictionary<int, int>();

        private bool presetModified = false; // プリセットの編集があったことを保持するフラグ Flag to keep track of preset edits
        private bool presetGroupModified = false; // プリセットグループの編集があったことを保持するフラグ Flag to keep track of preset group edits
        
        /// <summary>
        /// OnlinePrintSingle takes the current child layout of this layout for the input order, the
        /// items to check and the cut-page setting.
        /// </summary>
        private Layout curLyt = null;
        private bool isEndEdit = false;
        private bool showMsg = true;
        string oldCellValue = "";

        private SplitContainer splitContainer1;
        private Panel panel2;
        private Panel panel1;
        private ContextMenuStrip presetContextMenuStrip;
        private ToolStripMenuItem copyPToolStripMenuItem;
        private ToolStripMenuItem cutPToolStripMenuItem;
        private ToolStripMenuItem deletePToolStripMenuItem;
        private ToolStripMenuItem pastePToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator28;
        private ToolStripMenuItem insertRowPToolStripMenuItem;
        private ToolStripMenuItem deleteRowPToolStripMenuItem;
        private ToolStripMenuItem newPresetRowsPToolStripMenuItem;
        private ToolStripMenuItem insertInTableHeadPToolStripMenuItem;
        private ToolStripMenuItem insertInTableTailPToolStripMenuItem;
        private ToolStripMenuItem insertInCurrencyPToolStripMenuItem;
        private ToolStripMenuItem enterChangeToolStripMenuItem;
        private ToolStripMenuItem enterRightToolStripMenuItem;
        private ToolStripMenuItem enterDownToolStripMenuItem;
        private ToolStripMenuItem ascSortPToolStripMenuItem;
        private ToolStripMenuItem ascTextToolStripMenuItem;
        private ToolStripMenuItem ascNumberToolStripMenuItem;
        private ToolStripMenuItem decSortPToolStripMenuItem;
        private ToolStripMenuItem dscTextToolStripMenuItem;
        private ToolStripMenuItem dscNumberToolStripMenuItem;
        private ToolStripMenuItem custSortPresetPToolStripMenuItem;
        private ToolStripMenuItem setSortToolStripMenuItem;
        private ToolStripMenuItem hideColumnToolStripMenuItem;
        private ToolStripMenuItem showColumnToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator29;
        private ToolStripMenuItem previewPToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator30;
        private ToolStripMenuItem autoMakePresetNoPToolStripMenuItem;
        private System.ComponentModel.IContainer components = null;
        private ToolStripMenuItem setGroupToolStripMenuItem;
        private ToolStripMenuItem removeGroupToolStripMenuItem;
        private PartnerToolsButton redoButton;
        private PartnerToolsButton undoButton;
        private StatusStrip statusStrip1;
        private ToolStripProgressBar getDataProBar;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem printToolStripMenuItem;
        private Panel gridPanel;
        private Button printAllButton;
        private Button printCurAllButton;
        private Button printGroupAllButton;
        private Button printSelectButton;
        private Panel panel3;
        private Button pbu7Button;
        private Button onlinePrintSettingButton;
        private LayoutPreview layoutPreview1;

        Dictionary<Table, List<string>> tablekeyData = new Dictionary<Table, List<string>>(); // テーブルキー情報のリスト Table key information list
        Dictionary<Table, List<int>> tablekeyInt = new Dictionary<Table, List<int>>(); // テーブルキー情報のリスト Table key information list

        /// <summary>
        /// Passing true disables row dragging in the grid, leaves the group tree without its
        /// context menu and turns off dropping on the tree.
        /// </summary>
        public PresetGroupForm(bool isOnlinePreset = false)
        {
            // Takes the shared encoding object from DataCenter; OnlinePrintSingle fetches its own
            // through GetET when it checks data.
            this.et = DataCenter.GetET();

            auto = true;

            // Controls used below, such as gridPanel, splitContainer1 and the preview menu item,
            // are touched only after this call.
            InitializeComponent();

            // グリッドの作成 / Grid creation
            PartnerGrid g = new PartnerGrid();
            // The grid is built in code and docked to fill gridPanel, then kept in
            // presetPartnerGrid for all handlers.
            gridPanel.Controls.Add(g);
            g.Dock = DockStyle.Fill;
            presetPartnerGrid = g;
            // Row dragging is allowed only in the normal editing mode, not in the online mode.
            if (!isOnlinePreset) presetPartnerGrid.IsEnableDragRow = true;

            presetPartnerGrid.IsPastedEx = true;

            // Routes the grid's edit, selection, paste, delete, resize, new-row and search events
            // to this form's handlers.
            presetPartnerGrid.CellBeginEdit += new EventHandler<CellEditEventArgs>(presetPartnerGrid_CellBeginEdit);
            presetPartnerGrid.CellEndEdit += new EventHandler<CellEditEventArgs>(presetPartnerGrid_CellEndEdit);
            presetPartnerGrid.CellSelected += new EventHandler<CellSelectedEventArgs>(presetPartnerGrid_CellSelected);
            presetPartnerGrid.CellUpdate += new EventHandler<CellEditEventArgs>(presetPartnerGrid_CellUpdate);
            presetPartnerGrid.CellValueChanged += new EventHandler<CellValueChangedEventArgs>(presetPartnerGrid_CellValueChanged);
            presetPartnerGrid.DataDeleted += new EventHandler<PartnerUltraGrid.DeleteDataEventArgs>(PresetPartnerGrid_DataDeleted);
            presetPartnerGrid.DataPasted += new EventHandler<PartnerUltraGrid.PasteDataEventArgs>(PresetPartnerGrid_DataPasted);
            presetPartnerGrid.RowSelected += new EventHandler<RowSelectedEventArgs>(presetPartnerGrid_RowSelected);
            presetPartnerGrid.RowHeightChanged += new EventHandler<Infragistics.Win.UltraWinGrid.RowEventArgs>(presetPartnerGrid_RowHeightChanged);
            presetPartnerGrid.ColumnWidthChanged += new EventHandler(presetPartnerGrid_ColumnWidthChanged);
            presetPartnerGrid.NewRowAdd += new EventHandler<PartnerGrid.NewRowEventArgs>(presetPartnerGrid_NewRowAdd);
            presetPartnerGrid.FindAndReplace += new EventHandler(presetPartnerGrid_FindAndReplace);
            presetPartnerGrid.ReadOnlyDoubleClick += new EventHandler<CellEditEventArgs>(presetPartnerGrid_ReadOnlyDoubleClick);
            presetPartnerGrid.RowResizeAuto += new EventHandler<RowResizeEventArgs>(presetPartnerGrid_RowResizeAuto);

            #region プリセットグループの設定オブジェクトの読み込み / Loading the preset group settings object

            // プリセットグループの設定オブジェクトの読み込み
            AllPresetFormSetting.Read();
            // プリセットグループ設定画面渡りの場合、プリセットグループ設定画面渡り前のスプリッター位置を保存し、戻ってきたら画面を復元する。
            // For preset group setting screen crossings, save the splitter position before the preset group setting screen crossing and restore the screen when it returns.
            if (AllPresetFormSetting.presetSplitterDistance > 0)
            {
                // Any positive stored distance is applied; zero or a negative value counts as none
                // stored, and the current distance is saved instead.
                splitContainer1.SplitterDistance = AllPresetFormSetting.presetSplitterDistance;
            }
            else
            {
                // プリセットグループ設定画面渡りではないなら、現在のスプリッター位置を保存する。
                // If it is not the preset group settings screen crossing, save the current splitter position.
                AllPresetFormSetting.presetSplitterDistance = splitContainer1.SplitterDistance;
            }
            // With the left panel fixed, resizing the form changes only the width of the grid
            // side.
            splitContainer1.FixedPanel = FixedPanel.Panel1; // 左パネルの幅を固定 Keep the left panel width fixed

            #endregion

            auto = false;

            #region プリセットグループの作成 / Creating a Preset Group

            // The tree is built in code and docked into panel1; HideSelection false keeps the
            // selected group visible while the grid has focus.
            presetGroup = new UltraTree();
            presetGroup.Dock = DockStyle.Fill;
            presetGroup.HideSelection = false;
            presetGroup.AllowDrop = true;
            presetGroup.AllowAutoDragScrolling = true;
            presetGroup.AfterSelect += new AfterNodeSelectEventHandler(presetGroup_AfterSelect);
            presetGroup.MouseDoubleClick += new MouseEventHandler(presetGroup_MouseDoubleClick);
            presetGroup.DragDrop += new DragEventHandler(presetGroup_DragDrop);
            presetGroup.DragEnter += new DragEventHandler(presetGroup_DragEnter);
            presetGroup.DragOver += new DragEventHandler(presetGroup_DragOver);
            presetGroupColors = new PresetGroupColorImages();
            panel1.Controls.Add(presetGroup);

            UltraTreeNode n;
            // Two fixed roots: root1 is always first and root2 is added last. The move and rename
            // handlers treat the first and last top-level nodes as these ends and refuse to move
            // or rename them.
            n = new UltraTreeNode("root1", PartnerRes.PresetGroupAll);
            presetGroup.Nodes.Add(n);
            UltraTreeNode n1 = new UltraTreeNode("root2", PartnerRes.PresetGroupNot);
            presetGroup.Nodes.Add(n1);
            // Only the first root is expanded at start.
            n.ExpandAll();

            #endregion

            #region プリセットグループのメニュー（右クリック）の作成 / Creating a Preset Group Menu (Right-Click)

            // Group menu items for new, delete, rename, move up and move down, each wired to its
            // handler, plus a final item.
            presetGroupMenu = new ContextMenuStrip();

            ToolStripMenuItem menuNew = new ToolStripMenuItem();
            menuNew.Text = "新規";
            menuNew.Click += new EventHandler(menuNewGroup_Click);
            presetGroupMenu.Items.Add(menuNew);

            ToolStripMenuItem menuDelete = new ToolStripMenuItem();
            menuDelete.Text = "削除";
            menuDelete.Click += new EventHandler(menuDeleteGroup_Click);
            presetGroupMenu.Items.Add(menuDelete);

            ToolStripMenuItem menuRename = new ToolStripMenuItem();
            menuRename.Text = "変更";
            menuRename.Click += new EventHandler(menuRename_Click);
            presetGroupMenu.Items.Add(menuRename);

            ToolStripMenuItem menuUp = new ToolStripMenuItem();
            menuUp.Text = "上へ移動";
            menuUp.Click += new EventHandler(menuUp_Click);
            presetGroupMenu.Items.Add(menuUp);

            ToolStripMenuItem menuDown = new ToolStripMenuItem();
            menuDown.Text = "下へ移動";
            menuDown.Click += new EventHandler(menuDown_Click);
            presetGroupMenu.Items.Add(menuDown);

            ToolStripMenuItem menuMakePresetNoGroup = new ToolStripMenuItem();
            menuMakePresetNoGroup.Text = "移動先";
            presetGroupMenu.Items.Add(menuMakePresetNoGroup);

            // The group menu is attached only outside the online mode, but its Opening handler is
            // wired in both modes.
            if (!isOnlinePreset) presetGroup.ContextMenuStrip = presetGroupMenu;
            else
            {
                presetGroup.AllowDrop = false;
            }
            presetGroupMenu.Opening += new System.ComponentModel.CancelEventHandler(presetGroupMenu_Opening);

            #endregion

            #region オンライン印刷のメニューの作成 / Creating an Online Print Menu

            // The preview item and its separator are made visible on the grid's context menu.
            previewPToolStripMenuItem.Visible = true;
            toolStripSeparator29.Visible = true;
            // The online print menu has two items: sending the on-screen data calls
            // OnlinePrintSingle, and printing the preset data calls PrintPreset(true).
            ToolStripMenuItem onlineMenuItem = new ToolStripMenuItem();
            onlineMenuItem.Text = "画面データを印字発行";
            onlineMenuItem.Image = UIImageRes.ui_onlinePrintEx;
            onlineMenuItem.Click += new EventHandler(onlinePresetMenu_Click);

            onlinePrint = new ContextMenuStrip();
            onlinePrint.Items.Add(onlineMenuItem);
            ToolStripMenuItem printMenuItem = new ToolStripMenuItem();
            printMenuItem.Text = "プリセットデータを印刷…";
            printMenuItem.Click += new EventHandler(printPresetMenu_Click);
            onlinePrint.Items.Add(printMenuItem);

            #endregion

            #region Undo Redoボタンの初期化 / Initializing Undo Redo buttons

            // Each button gets one image for its enabled state and one for its disabled state.
            undoButton.enableBackImage = UIImageRes.ui_undo_black;
            undoButton.disableBackImage = UIImageRes.ui_undo_dis;
            redoButton.enableBackImage = UIImageRes.ui_redo_black;
            redoButton.disableBackImage = UIImageRes.ui_redo_dis;

            #endregion
            this.isOnlinePreset = isOnlinePreset;
        }

        private void presetPartnerGrid_RowResizeAuto(object sender, RowResizeEventArgs e)
        {
        }

        #region オンラインメニュー / Online menu 

        /// <summary>
        /// Reads the current partner data's password manager each time the menu opens, so the four
        /// items follow the present edit permission; all four get the same result.
        /// </summary>
        private void onlineMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
            copy.Enabled = partnerData.passwordManager.IsEnableEditPreset();
            cut.Enabled = partnerData.passwordManager.IsEnableEditPreset();
            paste.Enabled = partnerData.passwordManager.IsEnableEditPreset();
            page.Enabled = partnerData.passwordManager.IsEnableEditPreset();
        }

        /// <summary>
        /// Asks for a page count in SetOnlinePrintPagesForm and applies it to the selected rows
        /// only when the dialog returns OK.
        /// </summary>
        private void page2_Click(object sender, EventArgs e)
        {
            using SetOnlinePrintPagesForm form = new SetOnlinePrintPagesForm();
            if (form.ShowDialog() == DialogResult.OK)
            {
                int page = form.Pages;
                SetSelectRowPage(page);
            }
        }

        /// <summary>
        /// Takes the page count from the clicked item's text; a sender that is not a menu item, or
        /// text that is not an integer, does nothing. An item labelled 2 sets 2 pages.
        /// </summary>
        private void page1_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item == null) return;

            string pageStr = item.Text;
            int page;
            if (!int.TryParse(pageStr, out page)) return;

            SetSelectRowPage(page);
        }

        /// <summary>
        /// Sets page in PagesColumnName for every row that has at least one selected cell. Cells
        /// are keyed by RowIndex so each row is written once: cells in rows 3, 3 and 5 give the
        /// keys 3 and 5. One undo step covers the whole batch.
        /// </summary>
        private void SetSelectRowPage(int page)
        {
            List<PartnerGridCell> lists = presetPartnerGrid.GetSelectedRowCells();

            Dictionary<int, PartnerGridCell> d = new Dictionary<int, PartnerGridCell>();
            for (int i = lists.Count - 1; i >= 0; i--)
            {
                d[lists[i].RowIndex] = lists[i];
            }
            d.ToList().ForEach(k =>
            {
                // The grid row index is used directly as the index into preset.data.Rows.
                preset.data.Rows[k.Key][PagesColumnName] = page;
            });

            undo.ModifyPreset();
            ResetUndoRedoButton();
        }

        /// <summary>
        /// These three handlers hand the work to the grid's own paste, cut and copy operations.
        /// </summary>
        private void paste_Click(object sender, EventArgs e)
        {
            presetPartnerGrid.DataPaste();
        }

        private void cut_Click(object sender, EventArgs e)
        {
            presetPartnerGrid.CutData();
        }

        private void copy_Click(object sender, EventArgs e)
        {
            presetPartnerGrid.CopyData();
        }

        #endregion


        /// <summary>
        /// オンライン画面上でプリセットデータを印刷する。
        /// Print preset data on the online screen.
        /// </summary>
        private void printPresetMenu_Click(object sender, EventArgs e)
        {
            PrintPreset(true);
        }

        /// <summary>
        /// オンライン画面上でプリセットデータを印刷する。
        /// Print preset data on the online screen.
        /// </summary>
        private void onlinePresetMenu_Click(object sender, EventArgs e)
        {
            OnlinePrintSingle();
        }

        /// <summary>
        /// オンライン印刷
        /// </summary>
        private void OnlinePrintSingle()
        {
            // The preset number dialog opens with 1 as its starting id.
            int num = 1;
            // Starts as the active row and is replaced by the matched row when the search below
            // finds one.
            int rowIndex = presetPartnerGrid.GetActiveRowIndex();
            string presetNo = presetPartnerGrid.GetCellValue("PresetNo", rowIndex);

            using PrintOnePresetForm form = new PrintOnePresetForm();
            form.PresetId = num;
            if (form.ShowDialog() == DialogResult.OK)
            {
                // Finds the first row whose PresetNo text equals the entered id and makes it the
                // only selected row. Entering 12 matches a cell whose text is 12, but not one
                // whose text is 012, because the comparison is on strings.
                int index = -1;
                string searchId = form.PresetId.ToString();
                for (int i = 0; i < preset.data.Rows.Count; i++)
                {
                    if (preset.data.Rows[i]["PresetNo"] != null && 
                        preset.data.Rows[i]["PresetNo"].ToString() == searchId)
                    {
                        presetPartnerGrid.ClearSelected();
                        presetPartnerGrid.SetRowState(i, true);
                        rowIndex = i;
                        index = i;
                        break;
                    }
                }

                // The current child layout is taken before the not-found check, so curLyt must
                // already be set.
                Layout l = curLyt;
                ChildLayout childLayout = l.GetCurrentChildLayout();

                // No row with that preset number: show an error and stop before the wait cursor is
                // set.
                if (index < 0)
                {
                    MessageBox.Show(MessageRes.PresetNoNotExist, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                #region アイテムの取得処理とチェック / Item retrieval process and check

                List<LayoutInputStruct> inputs = childLayout.GetInputOrder();

                // Maps each layout input id to this row's cell text, plus PresetNo to the entered
                // id. With headerColumnCount 3, inputs 0, 1 and 2 come from columns 4, 5 and 6. An
                // input whose id is PresetNo overwrites the entered id.
                Dictionary<string, string> replaceDic = new Dictionary<string, string>();
                replaceDic["PresetNo"] = form.PresetId.ToString();
                for (int i = 0; i < inputs.Count; i++)
                {
                    replaceDic[inputs[i].id] = preset.data.Rows[index][i + 1 + headerColumnCount].ToString();
                }

                // Only items whose id has a value in replaceDic are checked; CheckData returns
                // false with an error message when the value is refused.
                List<LayoutItemBase> items = childLayout.items.ToList();

                foreach (var item in items)
                {
                    if (replaceDic.ContainsKey(item.itemBase.id))
                    {
                        string errMsg = "";
                        if (!item.CheckData(replaceDic[item.itemBase.id], out errMsg, DataCenter.GetET()))
                        {
                            int i2 = GetInputItemId(inputs, item.itemBase.id);
                            // A value that fails its check stops the print only when GetInputItemId returns an
                            // index of 0 or more. Otherwise the loop moves on and the print can
                            // still go ahead.
                            if (i2 >= 0)
                            {
                                presetPartnerGrid.ClearSelected();
                                // The input index from GetInputItemId gives the failing cell as
                                // column i2 + 1 + headerColumnCount on the matched row, matching
                                // the mapping above.
                                presetPartnerGrid.SetCellState(preset.data.Columns[i2 + 1 + headerColumnCount].ColumnName, rowIndex, true);
                                MessageBox.Show(errMsg, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                    }
                }
                #endregion


                // From here on the wait cursor is shown until the send dialog closes or an error
                // message is dismissed.
                this.Cursor = Cursors.WaitCursor;

                ComOperatorEx abc = new ComOperatorEx();
                try
                {
                    int errorCode = 0;
                    // The job is built from the child layout, the replacement values, the page
                    // count entered in the dialog and the layout's cut-page setting.
                    OnlinePrintJob job = OnlinePrintJob.Make(childLayout, replaceDic, form.Pages, "", 0, out errorCode, childLayout.printSetting.cutPage, DiscountGroupsEnum.DISCOUNT_GROUP_NONE);
                    using SendDataForm sendForm = new SendDataForm();
                    // The send runs only when SendDataForm raises SendData while it is shown
                    // modally, so the transfer happens within the dialog's lifetime and uses it
                    // for progress.
                    sendForm.SendData += new EventHandler((s1, e1) =>
                    {
                        abc.OnlinePrint(job, sendForm);
                    });
                    sendForm.ShowDialog(this);
                }
                catch (Exception ex)
                {
                    // An exception while building or sending the job shows only its message text.
                    MessageBox.Show(ex.Message);
                }

                // Reached after the try/catch, so the cursor is also restored after an error
                // message.
                this.Cursor = Cursors.Default;
            }
        }

        #region プリセットグループメニュー / Preset group menu 
        /// <summary>
        /// Moves the single selected group one place down among its siblings, rebuilds the full key
        /// order for pgMng and records an undo step. Any exception is caught and ignored, leaving
        /// the tree in whatever state it reached.
        /// </summary>
        private void menuDown_Click(object sender, EventArgs e)
        {
            try
            {
                if (presetGroup.SelectedNodes.Count != 1) return;

                UltraTreeNode selectNode = presetGroup.SelectedNodes[0];
                // At top level, the first root, the last root and the node just before the last
                // root stay put, since that node cannot pass the fixed last root.
                if (selectNode.Key == presetGroup.Nodes[0].Key) return;
                //最後から2番目
                if (selectNode.Key == presetGroup.Nodes[presetGroup.Nodes.Count - 1].Key) return;
                if (selectNode.Key == presetGroup.Nodes[presetGroup.Nodes.Count - 2].Key) return;

                UltraTreeNode parent = selectNode.Parent;
                if (parent == null)
                {
                    int idx = -1;
                    // The search stops before the last node, which the checks above have already
                    // ruled out.
                    for (int i = 0; i < presetGroup.Nodes.Count - 1; i++)
                    {
                        if (presetGroup.Nodes[i].Key == selectNode.Key)
                        {
                            idx = i;
                            break;
                        }
                    }
                    if (idx < 0) return;

                    // Removing and inserting one index later swaps the node with its next sibling;
                    // its children move with it.
                    presetGroup.Nodes.Remove(selectNode);
                    presetGroup.Nodes.Insert(idx + 1, selectNode);

                    // Key order for SortGroup: each top-level node between the two fixed roots,
                    // followed by the keys GetAllChildUltraTreeNode returns for it. Roots all, A,
                    // B with child b1, and the last root give A, B, b1.
                    List<string> keys = new List<string>();
                    for (int i = 1; i < presetGroup.Nodes.Count - 1; i++)
                    {
                        keys.Add(presetGroup.Nodes[i].Key);
                        List<UltraTreeNode> nodes = PresetControl.GetAllChildUltraTreeNode(presetGroup.Nodes[i]);
                        foreach (UltraTreeNode node in nodes)
                        {
                            keys.Add(node.Key);
                        }
                    }
                    pgMng.SortGroup(keys);
                    // The active node is cleared before the moved node is selected at its new
                    // index, so the selection follows the node.
                    presetGroup.ActiveNode = null;
                    presetGroup.Nodes[idx + 1].Selected = true;
                }
                else
                {
                    int idx = -1;
                    // A child found at the last index is left alone; it cannot move further down.
                    for (int i = 0; i < parent.Nodes.Count - 1; i++)
                    {
                        if (parent.Nodes[i].Key == selectNode.Key)
                        {
                            idx = i;
                            break;
                        }
                    }
                    if (idx < 0) return;
                    if (idx >= parent.Nodes.Count - 1) return;

                    parent.Nodes.Remove(selectNode);
                    parent.Nodes.Insert(idx + 1, selectNode);

                    List<string> keys = new List<string>();
                    for (int i = 1; i < presetGroup.Nodes.Count - 1; i++)
                    {
                        keys.Add(presetGroup.Nodes[i].Key);
                        List<UltraTreeNode> nodes = PresetControl.GetAllChildUltraTreeNode(presetGroup.Nodes[i]);
                        foreach (UltraTreeNode node in nodes)
                        {
                            keys.Add(node.Key);
                        }
                    }
                    pgMng.SortGroup(keys);
                    presetGroup.ActiveNode = null;
                    parent.Nodes[idx + 1].Selected = true;
                }
                // Colours are reapplied after every move, because the tree order has changed.
                SetPresetGroupColor();

                // The undo step is recorded only after pgMng has the new order, so it captures the
                // moved state.
                undo.ModifyPresetGroup();
                ResetUndoRedoButton();

                // Reopens the group menu 16 pixels lower than its last position.
                presetGroupMenu.Show(presetGroupMenu.Left, presetGroupMenu.Top + 16);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves the single selected group one place up, the reverse of menuDown_Click. At top
        /// level the last root, the first root and the node at index 1 are refused, since index 1
        /// is the first movable group and cannot pass the first root.
        /// </summary>
        private void menuUp_Click(object sender, EventArgs e)
        {
            try
            {
                if (presetGroup.SelectedNodes.Count != 1) return;

                UltraTreeNode selectNode = presetGroup.SelectedNodes[0];
                if (selectNode.Key == presetGroup.Nodes[presetGroup.Nodes.Count - 1].Key) return;
                if (selectNode.Key == presetGroup.Nodes[0].Key) return;
                if (selectNode.Key == presetGroup.Nodes[1].Key) return;

                UltraTreeNode parent = selectNode.Parent;
                if (parent == null)
                {
                    // A node with no parent is a top-level node, so the search finds it, and the
                    // checks above put it at index 2 or later, making idx - 1 at least 1.
                    int idx = 0;
                    for (int i = 0; i < presetGroup.Nodes.Count; i++)
                    {
                        if (presetGroup.Nodes[i].Key == selectNode.Key)
                        {
                            idx = i;
                            break;
                        }
                    }

                    presetGroup.Nodes.Remove(selectNode);
                    presetGroup.Nodes.Insert(idx - 1, selectNode);

                    List<string> keys = new List<string>();
                    for (int i = 1; i < presetGroup.Nodes.Count - 1; i++)
                    {
                        keys.Add(presetGroup.Nodes[i].Key);
                        List<UltraTreeNode> nodes = PresetControl.GetAllChildUltraTreeNode(presetGroup.Nodes[i]);
                        foreach (UltraTreeNode node in nodes)
                        {
                            keys.Add(node.Key);
                        }
                    }
                    pgMng.SortGroup(keys);
                    presetGroup.ActiveNode = null;
                    presetGroup.Nodes[idx - 1].Selected = true;
                }
                else
                {
                    int idx = -1;
                    for (int i = 0; i < parent.Nodes.Count; i++)
                    {
                        if (parent.Nodes[i].Key == selectNode.Key)
                        {
                            idx = i;
                            break;
                        }
                    }
                    // A child already first among its siblings, or not found, stays where it is.
                    if (idx <= 0) return;

                    parent.Nodes.Remove(selectNode);
                    parent.Nodes.Insert(idx - 1, selectNode);

                    List<string> keys = new List<string>();
                    for (int i = 1; i < presetGroup.Nodes.Count - 1; i++)
                    {
                        keys.Add(presetGroup.Nodes[i].Key);
                        List<UltraTreeNode> nodes = PresetControl.GetAllChildUltraTreeNode(presetGroup.Nodes[i]);
                        foreach (UltraTreeNode node in nodes)
                        {
                            keys.Add(node.Key);
                        }
                    }
                    pgMng.SortGroup(keys);
                    presetGroup.ActiveNode = null;
                    parent.Nodes[idx - 1].Selected = true;
                }
                // Same follow-up as moving down: recolour, record the undo step, refresh the
                // buttons.
                SetPresetGroupColor();

                undo.ModifyPresetGroup();
                ResetUndoRedoButton();

                // Reopens the group menu 16 pixels higher than its last position.
                presetGroupMenu.Show(presetGroupMenu.Left, presetGroupMenu.Top - 16);
            }
            catch
            {
            }
        }

        private void menuRename_Click(object sender, EventArgs e)
        {
            RenameGroup();
        }

        /// <summary>
        /// プリセットグループの名前を変更する。
        /// Change the Preset Group name.
        /// </summary>
        private void RenameGroup()
        {
            // Holds the group's csv id from before the dialog, for the change check after it.
            int preCsvId = 0;

            //リネームするノード名 There are nodes to rename
            string preNodeName = presetGroup.SelectedNodes[0].Text;
            // The fixed roots are recognised by their text and are never renamed.
            if (preNodeName == presetGroup.Nodes[0].Text || preNodeName == presetGroup.Nodes[presetGroup.Nodes.Count - 1].Text) return;
            // Strips the trailing [...] part of the node text so it matches the stored caption:
            // Drinks[ID: 5] becomes Drinks.
            if(preNodeName.LastIndexOf("[") >= 0)
            {
                preNodeName = preNodeName.Substring(0, preNodeName.LastIndexOf("["));
            }

            using SetPresetGroupForm form = new SetPresetGroupForm();
            form.Pgroup = null;
            // Scans from the end, so when several groups share the caption, the one with the
            // lowest index ends up in Pgroup.
            for (int i = pgMng.groups.Count - 1; i >= 0; i--)
            {
                if (pgMng.groups[i].group.caption == preNodeName)
                {
                    form.Pgroup = pgMng.groups[i];
                    preCsvId = form.Pgroup.group.csvId;
                }
            }
            // Collects the captions and csv ids of every other group so the dialog can check the
            // new name and id against them.
            for (int i = pgMng.groups.Count - 1; i >= 0; i--)
            {
                if (pgMng.groups[i].group.caption != preNodeName)
                {
                    form.ExistId.Add(pgMng.groups[i].group.caption);
                    form.CsvIds.Add(pgMng.groups[i].group.csvId);
                }
            }

            // The dialog edits Pgroup in place, so the old colour, like the old caption and csv
            // id, must be captured before it is shown.
            Color preColor = (form.Pgroup != null) ? form.Pgroup.group.groupColor : Color.Empty;
            // The dialog is shown only when a group with the node's caption was found; otherwise
            // nothing happens.
            if (form.Pgroup != null && form.ShowDialog() == DialogResult.OK)
            {
                if (preNodeName != form.Pgroup.group.caption || preCsvId != form.Pgroup.group.csvId || preColor != form.Pgroup.group.groupColor)
                {
                    // The node shows the csv id, or the internal id when the csv id is 0: caption
                    // Drinks with csv id 0 and id 7 becomes Drinks[ID: 7].
                    int grpId = (form.Pgroup.group.csvId == 0) ? form.Pgroup.group.id : form.Pgroup.group.csvId;
                    presetGroup.SelectedNodes[0].Text = form.Pgroup.group.caption + $"[ID: {grpId}]";
                    // The node image is looked up from the group's new colour.
                    presetGroup.SelectedNodes[0].Override.NodeAppearance.Image = presetGroupColors.GetImage(form.Pgroup.group.groupColor);
                    SetPresetGroupColor();

                    // One undo step per rename, recorded only when something actually changed.
                    undo.ModifyPresetGroup();
                    ResetUndoRedoButton();
                }
            }
        }
        #endregion

    }
}
