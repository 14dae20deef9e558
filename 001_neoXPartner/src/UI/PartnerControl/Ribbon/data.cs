/*
 * Builds a ribbon page as a UserControl whose buttons and context menu open modal editors for the
 * current PartnerData: tables, print logs, shared images, labels, custom fonts, FTP settings and
 * common settings. The constructor runs InitializeComponent, then Init, which creates the tool
 * buttons, fills the context menu, applies colours and lays the buttons out in three colour-marked
 * groups. Most handlers give a dialog a copy of a manager, compare the result with the original,
 * write it back, and record an undo step only when something differs. Afterwards they refresh
 * parts of MainFormNeoX. ResetRibbonButton and the menu's Opening handler enable the table actions
 * from the edit-all permission and a cap of 100 tables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using neoXPartner.UI.MainForm.Others;
using System.Linq;
using System.IO;
using Ionic.Zip;

namespace neoXPartner.UI.PartnerControl.Ribbon
{
    public partial class data : UserControl,IUIAppColorSet,IShowMenuRibbonButton
    {
        /// <summary>
        /// Gap in pixels used as the top margin of every placed button, as the space on each side
        /// of a separator, and as the space between a button row and its colour strip.
        /// </summary>
        private const int papSpace = 3;

        /// <summary>
        /// The three group boxes are 2×32 pixel controls created in InitializeComponent and used as
        /// vertical separators; groupBox1 is hidden in Init, and ResetLoc moves the other two.
        /// </summary>
        GroupBox groupBox1;
        /// <summary>
        /// Tool buttons are assigned in Init through AddButton. The ones Init hides (custom font,
        /// set, auto font, highlight print, keep input and department) are never moved by ResetLoc
        /// and stay at the origin.
        /// </summary>
        PartnerToolsButton labelButton = null;
        PartnerToolsButton customButton = null;
        PartnerToolsButton ftpButton = null;
        /// <summary>
        /// Both menu buttons come from InitializeComponent, so they exist before Init sets up their
        /// mainButton; RefreshTableMenu fills their menus with one item per listed table.
        /// </summary>
        MenuButton deleteTableMenuButton;
        MenuButton editTableMenuButton;
        PartnerToolsButton tableButton = null;
        PartnerToolsButton setButton = null;
        PartnerToolsButton autoFontButton = null;
        PartnerToolsButton logButton = null;
        PartnerToolsButton imageButton = null;
        PartnerToolsButton neoXButton = null;
        PartnerToolsButton highLightPrintButton = null;
        PartnerToolsButton keepInputButton = null;
        PartnerToolsButton departmentButton = null;
        GroupBox groupBox2;
        GroupBox groupBox3;
        /// <summary>
        /// Created with the components container, so Dispose releases it with that container;
        /// InitMenu fills it, and GetMenu hands it out.
        /// </summary>
        ContextMenuStrip contextMenuStrip1;

        /// <summary>
        /// InitializeComponent must run before Init, because Init sets up editTableMenuButton,
        /// deleteTableMenuButton, the group boxes and contextMenuStrip1, which InitializeComponent
        /// creates.
        /// </summary>
        public data()
        {
            // Double buffering with all painting in WM_PAINT avoids flicker, and ResizeRedraw
            // repaints the whole control whenever its size changes.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            Init();
            // Registers the fully built control with UIAPPSettingManager, after Init has already
            // applied the current setting once through ResetUI.
            UIAPPSettingManager.AddControl(this);
        }

        /// <summary>
        /// Button enabled states depend on the current PartnerData, so they are computed when the
        /// control loads rather than in the constructor.
        /// </summary>
        private void data_Load(object sender, EventArgs e)
        {
            ResetRibbonButton();
        }

        #region ボタン

        /// <summary>
        /// ツールボタンの追加
        /// </summary>
        private PartnerToolsButton AddButton(string toolTipText)
        {
            // Every tool button is 36×36 and is added to Controls at its default location;
            // ResetLoc later moves the visible ones into place.
            PartnerToolsButton ptb = new PartnerToolsButton();
            ptb.Width = 36;
            ptb.Height = 36;
            ptb.toolTipText = toolTipText;
            this.Controls.Add(ptb);
            return ptb;
        }
        /// <summary>
        /// 最初の初期状態
        /// </summary>
        private void Init()
        {
            //ラベルボタン
            labelButton = AddButton(RibbonRes.data_label);
            // Each button takes the same picture for Image and enableImage, plus a _dis variant as
            // disableImage; the same pattern repeats for every button below.
            labelButton.Image = UIImageRes.ui_labelSetting_2;
            labelButton.enableImage = UIImageRes.ui_labelSetting_2;
            labelButton.disableImage = UIImageRes.ui_labelSetting_2_dis;
            labelButton.Click += labelButton_Click;

            //呼出時フォント設定ボタン
            customButton = AddButton(RibbonRes.data_customFont);
            customButton.Image = UIImageRes.ui_customFont;
            customButton.enableImage = UIImageRes.ui_customFont;
            customButton.disableImage = UIImageRes.ui_customFont_dis;
            customButton.Click += customButton_Click;
            // Hidden on the ribbon; its handler can be reached only through the context menu item,
            // which InitMenu hides as well.
            customButton.Visible = false;

            //ＦＴＰ設定ボタン
            ftpButton = AddButton(RibbonRes.data_ftp);
            ftpButton.Image = UIImageRes.ui_ftpSetting_2;
            ftpButton.enableImage = UIImageRes.ui_ftpSetting_2;
            ftpButton.disableImage = UIImageRes.ui_ftpSetting_2_dis;
            ftpButton.Click += FtpButton_Click;

            //テーブルを作るボタン
            tableButton = AddButton(RibbonRes.data_newTable);
            tableButton.Image = UIImageRes.ui_newTable;
            tableButton.enableImage = UIImageRes.ui_newTable;
            tableButton.disableImage = UIImageRes.ui_newTable_dis;
            tableButton.Click += TableButton_Click;

            //テーブルを編集ボタン
            editTableMenuButton.mainButton.Text = "";
            editTableMenuButton.mainButton.Image = UIImageRes.ui_editTable;
            editTableMenuButton.mainButton.enableImage = UIImageRes.ui_editTable;
            editTableMenuButton.mainButton.disableImage = UIImageRes.ui_editTable_dis;
            editTableMenuButton.mainButton.toolTipText = RibbonRes.data_editTable;
            editTableMenuButton.Width = 36;
            editTableMenuButton.Height = 36;

            //テーブル抹消ボタン
            deleteTableMenuButton.mainButton.Text = "";
            deleteTableMenuButton.mainButton.Image = UIImageRes.ui_deleteTable;
            deleteTableMenuButton.mainButton.enableImage = UIImageRes.ui_deleteTable;
            deleteTableMenuButton.mainButton.disableImage = UIImageRes.ui_deleteTable_dis;
            deleteTableMenuButton.mainButton.toolTipText = RibbonRes.data_deleteTable;
            deleteTableMenuButton.Width = 36;
            deleteTableMenuButton.Height = 36;

            //設定ボタン
            setButton = AddButton(RibbonRes.data_set);
            setButton.Image = UIImageRes.ui_set;
            setButton.enableImage = UIImageRes.ui_set;
            setButton.disableImage = UIImageRes.ui_set_dis;
            setButton.Visible = false;

            //フォントサイズ自動調整ボタン
            autoFontButton = AddButton(RibbonRes.data_autoFont);
            autoFontButton.Image = UIImageRes.ui_autoFont;
            autoFontButton.enableImage = UIImageRes.ui_autoFont;
            autoFontButton.disableImage = UIImageRes.ui_autoFont_dis;
            autoFontButton.Visible = false;

            //印刷ログテーブルボタン
            logButton = AddButton(RibbonRes.data_log);
            logButton.Image = UIImageRes.ui_log;
            logButton.enableImage = UIImageRes.ui_log;
            logButton.disableImage = UIImageRes.ui_log_dis;
            logButton.Click += logButton_Click;

            //共有画像ボタン
            imageButton = AddButton(RibbonRes.data_image);
            imageButton.Image = UIImageRes.ui_imageManager_2;
            imageButton.enableImage = UIImageRes.ui_imageManager_2;
            imageButton.disableImage = UIImageRes.ui_imageManager_2_dis;
            imageButton.Click += imageButton_Click;

            //NeoX設定ボタン
            neoXButton = AddButton(RibbonRes.data_setting);
            neoXButton.Image = UIImageRes.ui_neoxSetting;
            neoXButton.enableImage = UIImageRes.ui_neoxSetting;
            neoXButton.disableImage = UIImageRes.ui_neoxSetting_dis;
            neoXButton.Click += NeoXButton_Click;

            //項目色付き印刷ボタン
            highLightPrintButton = AddButton(RibbonRes.data_hignLight);
            highLightPrintButton.Image = UIImageRes.ui_hignlight;
            highLightPrintButton.enableImage = UIImageRes.ui_hignlight;
            highLightPrintButton.disableImage = UIImageRes.ui_hignlight_dis;
            highLightPrintButton.Visible = false;

            //テーブル入力保存ボタン
            keepInputButton = AddButton(RibbonRes.data_keepinput);
            keepInputButton.Image = UIImageRes.ui_keepInput;
            keepInputButton.enableImage = UIImageRes.ui_keepInput;
            keepInputButton.disableImage = UIImageRes.ui_keepInput_dis;
            keepInputButton.Visible = false;

            //部門ボタン
            departmentButton = AddButton(RibbonRes.data_dep);
            departmentButton.Image = UIImageRes.ui_department;
            departmentButton.enableImage = UIImageRes.ui_department;
            departmentButton.disableImage = UIImageRes.ui_department_dis;
            departmentButton.Click += departmentButton_Click;
            departmentButton.Visible = false;

            // groupBox1 is not used as a separator in this layout; ResetLoc places only groupBox2
            // and groupBox3.
            groupBox1.Visible = false;

            // InitMenu runs before ResetUI, so the menu already holds its items when ResetUI
            // passes it to SetContexStripMenu.
            InitMenu();

            //色などの設定
            ResetUI(UIAPPSettingManager.Setting);

            //ボタンの配置
            ResetLoc();

        }
        #endregion

        /// <summary>
        /// NeoX設定ボタンがクリックされるとき
        /// </summary>
        private void NeoXButton_Click(object sender, EventArgs e)
        {
            // The dialog edits a copy of commData. The original stays untouched for the comparison
            // after the dialog and is replaced only on OK.
            MainFormNeoX form = MainFormNeoX.GetForm();
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            CommData comm = pdata.commData.Copy();

            using DataSettingForm frmt = new DataSettingForm();
            frmt.isSendJpnYear = comm.isSendJpnYear;
            frmt.jpnFirstYear = comm.jpnFirstYear;
            frmt.jpnYearName = comm.jpnYearName;
            frmt.isSendTax = comm.isSendTax;
            frmt.taxRate = comm.taxRate;
            frmt.taxRate1 = comm.taxRate1;
            frmt.taxRate2 = comm.taxRate2;
            frmt.isSendNonpluFlag = comm.isSendNonpluFlag;
            frmt.jan13_4 = comm.jan13_4;
            frmt.jan13_5 = comm.jan13_5;
            frmt.jan13_6 = comm.jan13_6;
            frmt.jan13_pc_4 = comm.jan13_pc_4;
            frmt.jan13_plu = comm.jan13_plu;
            frmt.jan8 = comm.jan8;

            // On Cancel nothing is written to the data or to DataSetting.
            if (frmt.ShowDialog(form) == DialogResult.OK)
            {
                comm.isSendJpnYear = frmt.isSendJpnYear;
                comm.jpnFirstYear = frmt.jpnFirstYear;
                comm.jpnYearName = frmt.jpnYearName;

                // When the era values are not sent, they are also stored in DataSetting and saved
                // through Write(); the tax block below does the same for the three rates.
                if (!comm.isSendJpnYear)
                {
                    DataSetting.jpnFirstYear = comm.jpnFirstYear;
                    DataSetting.jpnYearName = comm.jpnYearName;
                    DataSetting.Write();
                }

                comm.isSendTax = frmt.isSendTax;
                comm.taxRate = frmt.taxRate;
                comm.taxRate1 = frmt.taxRate1;
                comm.taxRate2 = frmt.taxRate2;
                if (!comm.isSendTax)
                {
                    DataSetting.taxRate = comm.taxRate;
                    DataSetting.taxRate1 = comm.taxRate1;
                    DataSetting.taxRate2 = comm.taxRate2;
                    DataSetting.Write();
                }

                // The JAN and non-PLU values are only copied into comm; unlike the era and tax
                // values, they never go to DataSetting.
                comm.isSendNonpluFlag = frmt.isSendNonpluFlag;
                comm.jan13_4 = frmt.jan13_4;
                comm.jan13_5 = frmt.jan13_5;
                comm.jan13_6 = frmt.jan13_6;
                comm.jan13_pc_4 = frmt.jan13_pc_4;
                comm.jan13_plu = frmt.jan13_plu;
                comm.jan8 = frmt.jan8;

                // CommDataEquals ignores the values of any group whose send flag is off on both
                // sides. For example, if isSendTax stays false and taxRate changes from 8 to 10,
                // no undo step is recorded. The new rates are still stored, because both branches
                // assign the copy to pdata.commData.
                if (!CommDataEquals(comm, pdata.commData))
                {
                    pdata.commData = comm;
                    form.method.undo.ModifyCommData();
                }
                else
                {
                    pdata.commData = comm;
                }
            }
        }

        /// <summary>
        /// ＦＴＰ設定ボタンがクリックされるとき
        /// </summary>
        private void FtpButton_Click(object sender, EventArgs e)
        {
            // set holds the values read from pdata and stays unchanged. The dialog gets
            // set.Copy(), so the two can be compared with Equals after OK.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            using SetCSVFileStringForm frmt = new SetCSVFileStringForm();
            SetCSVFileStringForm.FTPModeSetting set = new SetCSVFileStringForm.FTPModeSetting();
            set.ReadFromData(pdata);
            frmt.Setting = set.Copy();
            if (frmt.ShowDialog() == DialogResult.OK)
            {
                // Data is written back, and an undo step recorded, only when OK was pressed and
                // the settings differ from those read; the write happens before ModifyFTPSetting.
                if (!set.Equals(frmt.Setting))
                {
                    frmt.Setting.WriteToData(pdata);
                    MainFormNeoX.GetForm().method.undo.ModifyFTPSetting();
                }
            }
        }

        #region メニューの追加
        /// <summary>
        /// メニュー初期化
        /// </summary>
        private void InitMenu()
        {
            // Item order is fixed: 0 department (hidden), 1 separator (hidden), 2 new table, 3
            // edit table, 4 delete table. ContextMenuStrip1_Opening casts items 2 to 4 by index,
            // so inserting an item before them would break those casts.
            contextMenuStrip1.Opening += ContextMenuStrip1_Opening;
            contextMenuStrip1.Items.Clear();
            contextMenuStrip1.Items.Add(RibbonRes.data_dep, UIImageRes.ui_department, departmentButton_Click);
            // Each hidden entry is hidden through Items[Count - 1] right after it is added,
            // because that index is the item just added.
            contextMenuStrip1.Items[contextMenuStrip1.Items.Count - 1].Visible = false;
            // On a context menu, adding the text "-" creates a separator rather than a menu item.
            contextMenuStrip1.Items.Add("-");
            contextMenuStrip1.Items[contextMenuStrip1.Items.Count - 1].Visible = false;
            contextMenuStrip1.Items.Add(RibbonRes.data_newTable, UIImageRes.ui_newTable, TableButton_Click);
            // The edit and delete entries have no click handler. They act only as parents for the
            // per-table submenus that ContextMenuStrip1_Opening rebuilds.
            contextMenuStrip1.Items.Add(RibbonRes.data_editTable, UIImageRes.ui_editTable);
            contextMenuStrip1.Items.Add(RibbonRes.data_deleteTable, UIImageRes.ui_deleteTable);
            contextMenuStrip1.Items.Add("-");
            contextMenuStrip1.Items.Add(RibbonRes.data_set, UIImageRes.ui_set);
            contextMenuStrip1.Items[contextMenuStrip1.Items.Count - 1].Visible = false;
            contextMenuStrip1.Items.Add(RibbonRes.data_log, UIImageRes.ui_log, logButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.data_image, UIImageRes.ui_imageManager_2, imageButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.data_label, UIImageRes.ui_labelSetting_2, labelButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.data_keepinput, UIImageRes.ui_keepInput);
            contextMenuStrip1.Items[contextMenuStrip1.Items.Count - 1].Visible = false;
            contextMenuStrip1.Items.Add(RibbonRes.data_hignLight, UIImageRes.ui_hignlight);
            contextMenuStrip1.Items[contextMenuStrip1.Items.Count - 1].Visible = false;
            contextMenuStrip1.Items.Add(RibbonRes.data_autoFont, UIImageRes.ui_autoFont);
            contextMenuStrip1.Items[contextMenuStrip1.Items.Count - 1].Visible = false;
            contextMenuStrip1.Items.Add(RibbonRes.data_customFont, UIImageRes.ui_customFont, customButton_Click);
            contextMenuStrip1.Items[contextMenuStrip1.Items.Count - 1].Visible = false;
            contextMenuStrip1.Items.Add("-");
            contextMenuStrip1.Items.Add(RibbonRes.data_ftp, UIImageRes.ui_ftpSetting_2, FtpButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.data_setting, UIImageRes.ui_neoxSetting, NeoXButton_Click);
        }

        /// <summary>
        /// Rebuilds the edit and delete submenus each time the menu opens, so they always list the
        /// current tables, then sets the enabled state of the three table entries.
        /// </summary>
        private void ContextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            TableManager tableMng = pdata.tableManager;
            bool enable = pdata.passwordManager.IsEnableEditAll();
            ToolStripMenuItem menu1 = (ToolStripMenuItem)contextMenuStrip1.Items[2];
            ToolStripMenuItem menu2 = (ToolStripMenuItem)contextMenuStrip1.Items[3];
            menu2.DropDownItems.Clear();
            ToolStripMenuItem menu3 = (ToolStripMenuItem)contextMenuStrip1.Items[4];
            menu3.DropDownItems.Clear();
            foreach (Table table in tableMng.tables)
            {
                // A table is listed when its dataSystemId equals currentSystemId or is 0. For
                // example, with currentSystemId 2, tables tagged 2 and 0 appear and a table tagged
                // 5 is skipped.
                if (table.header.dataSystemId != pdata.currentSystemId
                    && (UInt32)table.header.dataSystemId != 0)
                {
                    continue;
                }
                // Two separate TableMenuItem objects are needed, because a ToolStripItem can
                // belong to only one item collection; adding one item to both submenus would move
                // it out of the first.
                TableMenuItem ti = new TableMenuItem(table);
                ti.Click += EditTable_Click;
                menu2.DropDownItems.Add(ti);

                TableMenuItem tin = new TableMenuItem(table);
                tin.Click += DeleteTable_Click;
                menu3.DropDownItems.Add(tin);
            }
            // Edit needs at least one listed table, and delete also needs edit-all permission. New
            // table needs permission and fewer than 100 tables counted across all systems, not
            // only the listed ones, so at 100 tables it is disabled.
            menu2.Enabled = menu2.DropDownItems.Count > 0;
            menu3.Enabled = enable && menu3.DropDownItems.Count > 0;
            menu1.Enabled = enable && pdata.tableManager.tables.Count < 100;
        }

        #endregion

        /// <summary>
        /// パートナー部分のLocation調整
        /// </summary>
        private void ResetLoc()
        {
            // Buttons are laid out left to right. With papSpace 3 and 36-pixel buttons, the table
            // button spans 3–39, edit 39–75 and delete 75–111.
            tableButton.Top = papSpace;
            tableButton.Left = papSpace;
            editTableMenuButton.Top = papSpace;
            editTableMenuButton.Left = tableButton.Right;
            deleteTableMenuButton.Top = papSpace;
            deleteTableMenuButton.Left = editTableMenuButton.Right;
            //グループ別色ボタンを追加（テーブル）
            Panel panel = new Panel();
            panel.BackColor = PartnerRibbon.buttonGroupColors[0];
            panel.Height = 3;
            // Every call to this method adds three new Panel strips; in this class only Init calls
            // it.
            panel.Width = deleteTableMenuButton.Right - tableButton.Left;
            panel.Top = deleteTableMenuButton.Bottom + papSpace;
            panel.Left = tableButton.Left;
            Controls.Add(panel);


            // The separator starts at 114 (111 plus 3) and ends at 116, so the log button starts
            // at 119.
            groupBox2.Top = 0;
            groupBox2.Left = deleteTableMenuButton.Right + papSpace;

            logButton.Top = papSpace;
            logButton.Left = groupBox2.Right + papSpace;

            imageButton.Top = papSpace;
            imageButton.Left = logButton.Right;

            labelButton.Top = papSpace;
            labelButton.Left = imageButton.Right;


            //グループ別色ボタンを追加（その他）
            panel = new Panel();
            // buttonGroupColors is read at indexes 0, 1 and 2, so it must hold at least three
            // colours.
            panel.BackColor = PartnerRibbon.buttonGroupColors[1];
            panel.Height = 3;
            // Log, image and label span 119–227, so this strip is also 108 pixels wide.
            panel.Width = labelButton.Right - logButton.Left;
            panel.Top = labelButton.Bottom + papSpace;
            panel.Left = logButton.Left;
            Controls.Add(panel);


            groupBox3.Top = 0;
            groupBox3.Left = labelButton.Right + papSpace;

            // groupBox3 spans 230–232, so the FTP button starts at 235.
            ftpButton.Top = papSpace;
            ftpButton.Left = groupBox3.Right + papSpace;

            neoXButton.Top = papSpace;
            // Unlike the other groups, the NeoX button gets an extra papSpace gap, so it starts at
            // 274 (271 plus 3). The strip below spans 235–310, 75 pixels.
            neoXButton.Left = ftpButton.Right + papSpace;


            //グループ別色ボタンを追加（ＦＴＰ、ＮｅｏＸ）
            panel = new Panel();
            panel.BackColor = PartnerRibbon.buttonGroupColors[2];
            panel.Height = 3;
            panel.Width = neoXButton.Right - ftpButton.Left;
            panel.Top = neoXButton.Bottom + papSpace;
            panel.Left = ftpButton.Left;
            Controls.Add(panel);

        }

        /// <summary>
        /// パートナーリボンのラベル編集ボタン押下
        /// </summary>
        private void labelButton_Click(object sender, EventArgs e)
        {
            // Clears the layout selection and ends free-size and free-barcode editing before the
            // modal dialog opens.
            MainFormNeoX.GetForm().GetLayoutControl().HideAllSelectLayout();
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);

            using LabelManagerForm frmt = new LabelManagerForm();
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            neoXPartner.Layout lyt = pdata.layoutManager.GetCurrentLayout();
            ChildLayout chdLyt = lyt.GetCurrentChildLayout();
            // oldLabel is a snapshot for the comparison after the dialog. The form gets a separate
            // copy, plus a copy of the label manager.
            PartnerLabel oldLabel = chdLyt.GetLabel().Copy();
            frmt.label = oldLabel.Copy();
            frmt.labelManager = pdata.labelManager.Copy();
            frmt.isMakingNewLabel = false;
            frmt.isEndCloseForm = false;
            frmt.curLayoutLabelGuid = frmt.label.label.gid;
            // The dialog result is not checked. The label is read again from the child layout
            // afterwards, so only what the dialog stored into that layout is detected as a change.
            frmt.ShowDialog();
            PartnerLabel newLabel = chdLyt.GetLabel();
            // GetLabel can yield null here, and then the preview is not reset. The view refresh
            // and ribbon reset below run in every case.
            if (newLabel != null
                && !newLabel.Equals(oldLabel))
            {
                LayoutView lytView = MainFormNeoX.GetForm().GetLayoutControl().GetLayoutView(lyt.header.id, chdLyt.cid);
                lytView.ResetLayoutPreview(chdLyt.pviewOp.isShow);
            }
            MainFormNeoX.GetForm().RefreshCurrentLayoutView();
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        /// <summary>
        /// 部門設定
        /// </summary>
        private void departmentButton_Click(object sender, EventArgs e)
        {
            // Opens DepartmentForm modally and refreshes the ribbon toolbar afterwards, whatever
            // the dialog returns.
            MainFormNeoX.GetForm().GetLayoutControl().HideAllSelectLayout();
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            using DepartmentForm frmt = new DepartmentForm();
            if (frmt.ShowDialog() == DialogResult.OK)
            {
            }
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        /// <summary>
        /// 画像編集ボタンがクリックされるとき
        /// </summary>
        private void imageButton_Click(object sender, EventArgs e)
        {
            // The dialog works on a copy of the image manager and receives the shared
            // EncodeTransfer from DataCenter.
            MainFormNeoX.GetForm().GetLayoutControl().HideAllSelectLayout();
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            ImageManager imgMng = pdata.imageManager;
            MainFormNeoX form = MainFormNeoX.GetForm();
            using ImageManagerForm frmt = new ImageManagerForm();
            frmt.imageMng = imgMng.Copy();
            frmt.et = DataCenter.GetET();
            if (frmt.ShowDialog() == DialogResult.OK)
            {
                // The difference must be taken before CopyTo, because after copying the two
                // managers would compare equal and no undo step would be recorded.
                bool flag = !frmt.imageMng.Equals(imgMng);
                frmt.imageMng.CopyTo(imgMng);
                // The status bar, preset image column, preset view and image list are refreshed
                // after every OK, even when nothing changed; only the undo step depends on flag.
                form.GetMainStatusBar().SetImageStatusBarLabel();
                form.GetPresetControl().SetImagePresetColumn();
                form.PresetRefreshCurrentLayoutView(false);
                form.GetLayoutControl().RefreshImagePropertyImageList();
                if (flag)
                {
                    form.method.undo.ModifyImageManager();
                }
            }
            form.ResetRibbonToolBarButton();
        }

        /// <summary>
        /// テーブルのメニューの更新
        /// </summary>
        public void RefreshTableMenu()
        {
            // Both menus are cleared and rebuilt with the same system filter as
            // ContextMenuStrip1_Opening; this method is public and is called after a table is
            // added or deleted.
            editTableMenuButton.menu.Items.Clear();
            deleteTableMenuButton.menu.Items.Clear();
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            TableManager tableMng = pdata.tableManager;
            foreach (Table table in tableMng.tables)
            {
                if (table.header.dataSystemId != pdata.currentSystemId
                    && (UInt32)table.header.dataSystemId != 0)
                {
                    continue;
                }
                TableMenuItem ti = new TableMenuItem(table);
                ti.Click += EditTable_Click;
                editTableMenuButton.menu.Items.Add(ti);

                TableMenuItem tin = new TableMenuItem(table);
                tin.Click += DeleteTable_Click;
                deleteTableMenuButton.menu.Items.Add(tin);
            }
        }

        /// <summary>
        /// テーブルを削除ボタンがクリックされるとき
        /// </summary>
        private void DeleteTable_Click(object sender, EventArgs e)
        {
            // Deleting passes several gates in order: keep-input use, a table-list layout link,
            // item references (with a prompt) or a plain confirmation, and use by another table.
            // Only after all of them are the table, its links and its undo step changed.
            MainFormNeoX.GetForm().GetLayoutControl().HideAllSelectLayout();

            // Only TableMenuItem senders carry a table; any other sender ends the method with
            // nothing changed.
            TableMenuItem item = sender as TableMenuItem;
            if (item == null) return;
            Table table = item.table;
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            EncodeTransfer et = DataCenter.GetET();
            MainFormNeoX form = MainFormNeoX.GetForm();
            mainStatusBar statusBar = form.GetMainStatusBar();
            String delTableText = table.header.caption;

            //キー入力設定で使われているか？
            if (pdata.keepInputManager.CheckTableUsedByInputFields(
                (short)table.header.id, out var area))
            {
                // When keep-input fields use the table, only a message with the caption and area
                // is shown, and nothing is deleted.
                pdata.keepInputManager.ShowTableUsedMessage(
                    table.header.caption, (UInt16)area);
            }
            else
            {
                //項目でテーブルが使われているか
                foreach (var lyt in pdata.layoutManager.layouts)
                {
                    // A table-list layout whose linkTableId points at this table blocks deletion
                    // with an error box.
                    if (lyt.IsTableLayout()
                        && lyt.header.linkTableId == table.header.id)
                    {
                        MessageBox.Show("テーブル一覧発行レイアウトに指定されていますので、削除できません。",
                                        PartnerRes.MessageBoxError,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                // flag becomes true when the user agrees to unlink referencing items. In that case
                // the plain confirmation below is skipped and the unlinking block runs after
                // deletion.
                bool flag = false;

                foreach (var lyt in pdata.layoutManager.layouts)
                {
                    foreach (var chdLyt in lyt.childLayouts)
                    {
                        LayoutItemBaseCollection items = chdLyt.items;
                        foreach (var item2 in items)
                        {
                            // Items whose source is Table or Input and whose tableId matches count
                            // as references. Only the first match prompts, with No as the default
                            // button.
                            if (item2.IsDataSource(DataSource.Table)
                                || item2.IsDataSource(DataSource.Input))
                            {
                                if (item2.itemBase.tableId == table.header.id)
                                {
                                    if (MessageBox.Show("テーブルが参照されています。テーブルを削除するため、参照している項目との関連付けを解除しなければなりません（解除後、項目の入力方式は通常入力となります）。",
                                                        PartnerRes.MessageBoxAffirm,
                                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                                        MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                                    {
                                        // Yes leaves the items loop, and the flag checks after it
                                        // leave the child and layout loops too, so the user is
                                        // asked at most once.
                                        flag = true;
                                        break;
                                    }
                                    // Answering No ends the method before anything is deleted.
                                    return;
                                }
                            }
                        }
                        if (flag)
                        {
                            break;
                        }
                    }
                    if (flag)
                    {
                        break;
                    }
                }
                if (!flag)
                {
                    // MessageRes.DeleteTable is formatted with the caption as its {0} argument.
                    String mes = String.Format(MessageRes.DeleteTable, table.header.caption);
                    if (MessageBox.Show(mes, PartnerRes.MessageBoxAffirm,
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                        MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    {
                        return;
                    }
                }
                // This check runs after the user has confirmed, so a confirmed deletion can still
                // be refused here, with nothing changed.
                if (pdata.tableManager.UsedByOtherTable(table.header.id))
                {
                    // by[0] requires GetUsedByOtherTables to return at least one table whenever
                    // UsedByOtherTable is true; only the first table is named in the message.
                    List<Table> by = pdata.tableManager.GetUsedByOtherTables(table.header.id);
                    string mes = string.Format("テーブル「{0}」のデータ元です。削除できません。",
                                        by[0].header.caption);
                    MessageBox.Show(mes, PartnerRes.MessageBoxError,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // The undo list holds the deleted table first, then every changed layout, then
                    // every changed preset, and tableOrder last; it goes to DeleteSingleTable as
                    // one undo step.
                    List<IUndoData> list = new List<IUndoData>();
                    pdata.tableManager.DeleteTable(table.header.id);
                    list.Add(table);
                    // Item links are removed only when the user agreed to unlink. Otherwise no
                    // item referenced the table, as the scan above found.
                    if (flag)
                    {
                        // Keyed by layout id so that each layout and preset enters the undo list
                        // once, however many of its items change.
                        Dictionary<int, neoXPartner.Layout> dicLyt =
                            new Dictionary<int, neoXPartner.Layout>();
                        Dictionary<int, neoXPartner.Preset> dicPst =
                            new Dictionary<int, neoXPartner.Preset>();
                        foreach (var lyt in pdata.layoutManager.layouts)
                        {
                            // Whether the layout has several child layouts decides how an unlinked
                            // item is converted below.
                            bool multiChildLayout = lyt.HasMultiChildLayout();
                            neoXPartner.Preset pst = pdata.presetManager.GetPreset(lyt.header.id);
                            foreach (var chdLyt in lyt.childLayouts)
                            {
                                LayoutItemBaseCollection items = chdLyt.items;
                                foreach (var lytItem in items)
                                {
                                    // The item loses its table link: tableId, tableFieldNo and
                                    // extendFlag are all set to 0.
                                    if (lytItem.IsDataSource(DataSource.Table))
                                    {
                                        if (lytItem.itemBase.tableId == table.header.id)
                                        {
                                            if (!dicLyt.ContainsKey(lyt.header.id))
                                            {
                                                dicLyt[lyt.header.id] = lyt;
                                            }
                                            lytItem.itemBase.tableId = 0;
                                            lytItem.itemBase.tableFieldNo = 0;
                                            lytItem.itemBase.extendFlag = 0;
                                            if (multiChildLayout)
                                            {
                                                // In a multi-child layout, only items that also
                                                // report an Input source become plain input items;
                                                // the rest are turned into fixed-source items by
                                                // MakeItemToFixDataSource.
                                                if (lytItem.IsDataSource(DataSource.Input))
                                                {
                                                    // Becoming an input item means dataLen takes the
                                                    // printed length and the item needs its own preset
                                                    // column, added once per item id.
                                                    lytItem.itemBase.dataLen = lytItem.itemBase.printLen;
                                                    lytItem.itemBase.dataSource = DataSource.Input;
                                                    if (!pst.ContainsColumn(lytItem.itemBase.id))
                                                    {
                                                        pst.AddColumn(lytItem.itemBase.id, lytItem.itemBase.caption);
                                                        if (!dicPst.ContainsKey(pst.layoutid))
                                                        {
                                                            dicPst[pst.layoutid] = pst;
                                                        }
                                                        // When the layout is its owner's current layout, the
                                                        // preset control is given the new column's
                                                        // properties at once.
                                                        if (lyt.header.id == lyt.owner.currentLayoutId)
                                                        {
                                                            PresetControl presetCtrl =
                                                                MainFormNeoX.GetForm().GetPresetControl();
                                                            presetCtrl.SetColumnAddProperty(new List<LayoutItemBase>() { lytItem });
                                                        }
                                                    }
                                                    if (lyt.header.id == pdata.layoutManager.currentLayoutId)
                                                    {
                                                        form.GetPresetControl().SetPresetTableColumn(lytItem);
                                                    }
                                                }
                                                else
                                                {
                                                    chdLyt.MakeItemToFixDataSource(lytItem);
                                                }
                                            }
                                            else
                                            {
                                                // A single-child layout always converts the item to
                                                // plain input, in the same way as the input case
                                                // above.
                                                lytItem.itemBase.dataLen = lytItem.itemBase.printLen;
                                                lytItem.itemBase.dataSource = DataSource.Input;
                                                if (!pst.ContainsColumn(lytItem.itemBase.id))
                                                {
                                                    pst.AddColumn(lytItem.itemBase.id, lytItem.itemBase.caption);
                                                    if (!dicPst.ContainsKey(pst.layoutid))
                                                    {
                                                        dicPst[pst.layoutid] = pst;
                                                    }
                                                    if (lyt.header.id == lyt.owner.currentLayoutId)
                                                    {
                                                        PresetControl presetCtrl =
                                                            MainFormNeoX.GetForm().GetPresetControl();
                                                        presetCtrl.SetColumnAddProperty(new List<LayoutItemBase>() { lytItem });
                                                    }
                                                }
                                                if (lyt.header.id == pdata.layoutManager.currentLayoutId)
                                                {
                                                    form.GetPresetControl().SetPresetTableColumn(lytItem);
                                                }

                                            }
                                        }
                                    }
                                    // Extended table links are checked separately for every item,
                                    // whether or not its main source matched. The extended fields
                                    // are reset, and extendDataSource becomes None.
                                    if (lytItem.IsExtendDataSource(DataSource.Table))
                                    {

                                        if (lytItem.itemBase.extendTableId == table.header.id)
                                        {
                                            if (!dicLyt.ContainsKey(lyt.header.id))
                                            {
                                                dicLyt[lyt.header.id] = lyt;
                                            }
                                            lytItem.itemBase.extendFlag = 0;
                                            lytItem.itemBase.extendTableId = 0;
                                            lytItem.itemBase.extendTableField = 0;
                                            lytItem.itemBase.extendDataSource = DataSource.None;
                                        }
                                    }
                                }
                            }
                        }
                        foreach (var kv in dicLyt)
                        {
                            list.Add(kv.Value);
                        }

                        foreach (var kv in dicPst)
                        {
                            list.Add(kv.Value);
                        }
                        // After unlinking, the item tree for the current child layout is rebuilt,
                        // the property view is cleared, and the preset data and column widths are
                        // refreshed.
                        form.GetLayoutControl().RefreshItemTree(
                            pdata.layoutManager.GetCurrentLayout().GetCurrentChildLayout());
                        form.GetLayoutControl().ShowProperty(null, false);
                        form.GetPresetControl().RefreshData();
                        form.GetPresetControl().InitPresetColumnWidth();
                    }
                    // tableOrder is added in every successful deletion, whether or not items were
                    // unlinked.
                    list.Add(pdata.tableManager.tableOrder);
                    form.method.undo.DeleteSingleTable(list.ToArray());
                    // The ribbon menus, status bar counts and toolbar buttons are refreshed so
                    // they no longer show the deleted table.
                    RefreshTableMenu();
                    statusBar.SetTableStatusBarLabel();
                    statusBar.SetImageStatusBarLabel();
                    form.ResetRibbonToolBarButton();
                }
            }
        }

        /// <summary>
        /// テーブルを編集クリックされるとき
        /// </summary>
        private void EditTable_Click(object sender, EventArgs e)
        {
            // Only TableMenuItem senders carry a table; the selected table goes to the main form's
            // table editor through SetTable.
            MainFormNeoX.GetForm().GetLayoutControl().HideAllSelectLayout();
            TableMenuItem item = sender as TableMenuItem;
            if (item == null) return;
            Table table = item.table;
            MainFormNeoXMethod method = MainFormNeoX.GetForm().method;
            method.tableEdit.SetTable(table);
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        /// <summary>
        /// テーブルを作るボタンがクリックされるとき
        /// </summary>
        private void TableButton_Click(object sender, EventArgs e)
        {
            // Creating a table has two dialogs: AddTableForm builds the table, then SetTableForm
            // edits it after it has already been added to the manager.
            MainFormNeoX.GetForm().GetLayoutControl().HideAllSelectLayout();

            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            EncodeTransfer et = DataCenter.GetET();
            MainFormNeoX form = MainFormNeoX.GetForm();
            mainStatusBar statusBar = form.GetMainStatusBar();
            Table table = null;
            using AddTableForm frmAdd = new AddTableForm(pdata.tableManager);
            frmAdd.Et = et;
            frmAdd.Amg = pdata.areaManager;

            // Captions of all tables, from every system, are handed to the add form.
            foreach (Table tbl in pdata.tableManager.tables)
            {
                frmAdd.TablesCaption.Add(tbl.header.caption);
            }

            //テーブルをシート・データベースから
            if (frmAdd.ShowDialog() == DialogResult.OK)
            {
                table = frmAdd.NewTable;
            }
            // Cancel or a missing NewTable ends the method with nothing added.
            if (table == null)
            {
                return;
            }
            if (frmAdd.IsDalvenexTable)
            {
                //申請テーブルはテーブル種別を変更しない。（ユーザが値を決めています。）
                ImportTableMarks(table,frmAdd.marks);
                ImportTableImages(table, frmAdd.images);
            }
            else
            {
                // The condition reduces to a multi-row, store or tax table. Such a table takes
                // this branch even when it is also a code table, so its displayFieldIndex is left
                // unchanged.
                if (!(!table.IsMultiTable() && !table.IsStoreTable()) || table.IsTaxTable())
                {
                    //店舗テーブル・複数行テーブル・税率テーブルは、key=searchの型に設定（検索フィールド）にする。
                    table.header.searchFieldIndex = table.header.keyFieldIndex;
                }
                else if (table.IsCodeTable())
                {
                    // Only a code table that is not multi-row, store or tax reaches this branch,
                    // where displayFieldIndex is set to 2 and search follows the key field.
                    table.header.displayFieldIndex = 2;
                    //コードテーブルは、key=disp=searchの型に設定（検索フィールド）にする。
                    table.header.searchFieldIndex = table.header.keyFieldIndex;
                }
                if (table.IsTaxTable())
                {
                    // A tax table gets tax1IndexEx and header.taxS both set to 1, including a tax
                    // table that took the first branch above.
                    table.tax1IndexEx = 1;
                    table.header.taxS = 1;
                }

            }
            // Tagging the table with currentSystemId makes it pass the system filter of the table
            // menus.
            table.InitEmptyRow();
            table.header.dataSystemId = pdata.currentSystemId;
            pdata.tableManager.AddTable(table);
            // The snapshot is taken after AddTable, so it already holds the empty row and system
            // id; Cancel in the edit dialog restores this state.
            Table copyTable = table.Copy();

            //テーブルを修正ウインド
            SetTableForm frmt = new SetTableForm(table, table.owner);
            frmt.StoreRowSelected += form.method.tableEdit.frmt_StoreRowSelected;
            frmt.Amg = pdata.areaManager;
            frmt.Et = et;
            frmt.LytMng = pdata.layoutManager;
            // The edit form gets a copy of the keep-input manager, so the stored manager is not
            // handed to it.
            frmt.InputMng = pdata.keepInputManager.Copy();
            foreach (var tbl in pdata.tableManager.tables)
            {
                frmt.Captions.Add(tbl.header.caption);
            }
            if (frmt.ShowDialog() == DialogResult.OK)
            {
                //何もしない
            }
            else
            {
                // On Cancel, the edited table is disposed and replaced by the snapshot in the last
                // slot of tables, which requires AddTable to have appended the table at the end.
                table.Dispose();
                table = copyTable;
                pdata.tableManager.tables[pdata.tableManager.tables.Count - 1] = table;
            }
            // The add is recorded for undo after either result, because the table stays in the
            // manager in both cases.
            form.method.undo.AddSingleTable(new IUndoData[] { table, pdata.tableManager.tableOrder });
            // The edit form is disposed here by hand rather than with using. The collect, wait for
            // finalizers, collect sequence then also reclaims objects freed by finalizers.
            frmt.Dispose();
            frmt = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            RefreshTableMenu();
            statusBar.SetTableStatusBarLabel();
            statusBar.SetImageStatusBarLabel();
            form.ResetRibbonToolBarButton();
        }

        /// <summary>
        /// Imports the marks delivered with the table into the image manager and rewrites the
        /// table's Mark cells from each mark's old id to its new id.
        /// </summary>
        private void ImportTableMarks(Table t, List<PartnerImage> marks)
        {

            // Without any Mark-type field, nothing is imported and the image status bar is not
            // refreshed.
            bool flag = false;
            foreach (var f in t.fields)
            {
                if (f.type == TableFieldType.Mark)
                {
                    flag = true;
                    break;
                }
            }


            if (!flag )
            {
                return;
            }

            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();

            // When the table brings no marks, the image manager's InitMark is called instead of
            // importing anything.
            if (marks.Count == 0)
            {
                pdata.imageManager.InitMark();
            }
            else
            {
                //テキスト画像が既に存在
                bool exist = false;
                foreach (PartnerImage img in pdata.imageManager.images)
                {
                    if (img.IsMark())
                    {
                        exist = true;
                        break;
                    }
                }
                if (exist)
                {
                    // import holds the rows already rewritten. Such rows are skipped for every
                    // later mark, in all Mark columns, so a new id cannot be taken for a later
                    // mark's old id. For example, with 1→2 and 2→3, a cell holding 1 ends as 2,
                    // not 3.
                    List<int> import = new List<int>();
                    //Menuが既に存在かどうか
                    foreach (var mark in marks)
                    {
                        var flg = false;
                        // oldid is saved first, because the comparison below overwrites
                        // mark.img.id with each existing mark's id.
                        var oldid = mark.img.id;
                        //データベースに既に存在
                        foreach (PartnerImage img in pdata.imageManager.images)
                        {
                            if (img.IsMark())
                            {
                                // An incoming mark counts as already stored when, given an
                                // existing mark's id, it equals that mark. It then keeps that id,
                                // so the existing image is reused and nothing is added.
                                mark.img.id = img.img.id;
                                if (mark.Equals(img))
                                {
                                    flg = true;
                                    break;
                                }
                            }
                        }
                        if (flg)
                        {
                            //データベースにあり
                            for(var i = 0; i < t.table.Rows.Count; i++)
                            {
                                if (import.Contains(i)) continue;
                                var row = t.table.Rows[i];
                                foreach (var c in t.fields)
                                {
                                    if (c.type == TableFieldType.Mark)
                                    {
                                        // Cells are compared as text with the old id. The column
                                        // index is the field's position in t.fields, so t.fields
                                        // and the columns of t.table must be in the same order.
                                        if (row[t.fields.IndexOf(c)].ToString()
                                        == oldid.ToString())
                                        {
                                            row[t.fields.IndexOf(c)] = mark.img.id;
                                            if (!import.Contains(i))
                                            {
                                                import.Add(i);
                                            }
                                        }
                                    }
                                }
                            }                           
                        }
                        else
                        {
                            //データベースになし
                            mark.img.id = pdata.imageManager.GetMarkNo();
                            pdata.imageManager.AddImage(mark);
                            for (var i = 0; i < t.table.Rows.Count; i++)
                            {
                                if (import.Contains(i)) continue;
                                var row = t.table.Rows[i];
                                foreach (var c in t.fields)
                                {
                                    if (c.type == TableFieldType.Mark)
                                    {
                                        if (row[t.fields.IndexOf(c)].ToString()
                                            == oldid.ToString())
                                        {
                                            row[t.fields.IndexOf(c)] = mark.img.id;
                                            if (!import.Contains(i))
                                            {
                                                import.Add(i);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    //Menuが存在しない
                    List<int> import = new List<int>();
                    // When the manager holds no mark yet, every incoming mark gets a fresh number
                    // and is added. Rows are walked from last to first, which does not change
                    // which cells are rewritten.
                    foreach (var mark in marks)
                    {
                        var oldid = mark.img.id;
                        mark.img.id = pdata.imageManager.GetMarkNo();
                        pdata.imageManager.AddImage(mark);
                        for (var i = t.table.Rows.Count-1; i >= 0; i--)
                        {
                            if (import.Contains(i)) continue;
                            var row = t.table.Rows[i];
                            foreach (var c in t.fields)
                            {
                                if (c.type == TableFieldType.Mark)
                                {
                                    if (row[t.fields.IndexOf(c)].ToString()
                                        == oldid.ToString())
                                    {
                                        row[t.fields.IndexOf(c)] = mark.img.id;
                                        if (!import.Contains(i))
                                        {
                                            import.Add(i);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Refreshes the image count whenever the table had a Mark field, even when no marks
            // were added.
            MainFormNeoX.GetForm().GetMainStatusBar().SetImageStatusBarLabel();
        }
        private void ImportTableImages(Table t, List<PartnerImage> images)
        {
            // An empty list leaves the image manager and the table untouched.
            if (images.Count <= 0) return;

            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();

            // Existing captions are collected before any incoming image is added, so clashes are
            // checked only against images that were already stored.
            List<string> imgCaptions = new List<string>();
            foreach (var img in pdata.imageManager.images)
            {
                imgCaptions.Add(img.img.caption);
            }
            Dictionary<int, int> idMap = new Dictionary<int, int>();
            foreach (var img in images)
            {
                int oldid = img.img.id;
                // Every incoming image gets a new id from GetImageId. idMap records old id to new
                // id for rewriting the table cells below.
                img.img.id = pdata.imageManager.GetImageId(0, null);
                idMap[oldid] = img.img.id;
                pdata.imageManager.AddImage(img);
                // A caption that clashes with an existing one is replaced by the text
                // DifferenceText.GetDifferenceText produces from the caption and the existing
                // list.
                if (imgCaptions.Contains(img.img.caption))
                {
                    img.img.caption = DifferenceText.GetDifferenceText(
                                            img.img.caption, imgCaptions,
                                            DataCenter.GetET());
                }
            }
            // The field index i is used directly as the column index of t.table, so fields and
            // columns must be in the same order.
            for (var i = 0; i < t.fields.Count; i++)
            {
                if (t.fields[i].type == TableFieldType.Image)
                {
                    //制御テーブルの画像のｶﾗﾑ
                    foreach (DataRow row in t.table.Rows)
                    {
                        if (row[i] != null)
                        {
                            var str = row[i].ToString();
                            if (str != "")
                            {
                                // Only non-empty cells that parse as UInt16 and appear in idMap
                                // are changed. For example, "12" with idMap[12] = 40 becomes 40,
                                // while "abc" or "70000" (above 65535) stays as it is.
                                if (UInt16.TryParse(str,out var id))
                                {
                                    if (idMap.ContainsKey((int)id))
                                    {
                                        row[i] = idMap[(int)id];
                                    }
                                }
                            }

                        }

                    }
                }
            }
        }

        #region ボタンのアップデート

        /// <summary>
        /// ボタンの状態をアップデートします
        /// </summary>
        public void ResetRibbonButton()
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            EncodeTransfer et = DataCenter.GetET();

            // The same rules as the context menu, applied to the ribbon buttons. Counts cover all
            // tables rather than only this system's, so with 0 tables edit and delete are
            // disabled, and at 100 tables new is disabled.
            bool enable = pdata.passwordManager.IsEnableEditAll(); 
            tableButton.Enabled = enable && pdata.tableManager.tables.Count < 100; //テーブルを作成
            editTableMenuButton.Enabled = pdata.tableManager.tables.Count > 0; //テーブルを編集
            deleteTableMenuButton.Enabled = enable && pdata.tableManager.tables.Count > 0; //テーブル抹消

        }
        #endregion

        /// <summary>
        /// パートナーリボンの印刷ログボタン押下
        /// </summary>
        private void logButton_Click(object sender, EventArgs e)
        {
            // The whole dialog round-trip is inside try; any exception is shown in an error
            // message box and no undo step is recorded.
            MainFormNeoX.GetForm().GetLayoutControl().HideAllSelectLayout();
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();

            try
            {

                using PrinterLogForm frmt = new PrinterLogForm();
                ChildLayout currentLayout = pdata.layoutManager.GetCurrentLayout().GetCurrentChildLayout();
                frmt.Logs = pdata.logManager.Copy();
                // all flattens every child layout of every layout. Index i in all lines up with
                // frmt.LinkedItems[i] and frmt.LytLogId[i], which are appended in the same loop
                // and order.
                List<ChildLayout> all = new List<ChildLayout>();
                pdata.layoutManager.layouts.ForEach(ll => all.AddRange(ll.childLayouts));
                // IndexOf gives -1 when the current child layout is not among those collected.
                frmt.currentChildLayoutIndex = all.IndexOf(currentLayout);
                foreach (ChildLayout clyt in all)
                {
                    // Maps each item id to its log field number; if an id occurs twice, the later
                    // item's value wins.
                    Dictionary<string, Byte> dic = new Dictionary<string, byte>();
                    List<LayoutItemBase> items = clyt.items.ToList();
                    foreach (LayoutItemBase item in items)
                    {
                        dic[item.itemBase.id] = item.itemBase.logFieldNo;
                    }
                    frmt.LinkedItems.Add(dic);
                    // The owner's log id is added once per child layout, so a layout with two
                    // children appears twice in LytLogId.
                    frmt.LytLogId.Add((UInt32)clyt.owner.header.logId);
                }

                if (frmt.ShowDialog() == DialogResult.OK)
                {
                    List<IUndoData> list = new List<IUndoData>();
                    // The log manager is replaced by a copy of the dialog's logs only when the two
                    // differ, and only then joins the undo list.
                    bool flag = !pdata.logManager.Equals(frmt.Logs);
                    if (flag)
                    {
                        pdata.logManager = frmt.Logs.Copy();
                        list.Add(pdata.logManager);
                    }

                    Dictionary<int, neoXPartner.Layout> dicLyt = new Dictionary<int, neoXPartner.Layout>();

                    // Changes are detected before the values are applied below; in the other order
                    // every comparison would match and no layout would be recorded.
                    for (int i = 0; i < all.Count; i++)
                    {
                        ChildLayout clyt = all[i];
                        // A changed log id marks the owning layout; otherwise the first item whose
                        // log field number differs marks it and ends the scan of that child.
                        if (clyt.owner.header.logId != (long)frmt.LytLogId[i])
                        {
                            if (!dicLyt.ContainsKey(clyt.owner.header.id))
                            {
                                dicLyt[clyt.owner.header.id] = clyt.owner;
                            }
                        }
                        else
                        {
                            Dictionary<string, Byte> dic = frmt.LinkedItems[i];
                            foreach (KeyValuePair<string, Byte> kv in dic)
                            {
                                // Items are looked up by id, and ids no longer found in the child
                                // layout are skipped.
                                LayoutItemBase item = clyt.items[kv.Key];
                                if (item != null)
                                {
                                    if (item.itemBase.logFieldNo != kv.Value)
                                    {
                                        if (!dicLyt.ContainsKey(clyt.owner.header.id))
                                        {
                                            dicLyt[clyt.owner.header.id] = clyt.owner;
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    foreach (var kv in dicLyt)
                    {
                        list.Add(kv.Value);
                    }
                    // Log ids and log field numbers are written for every child layout, whether or
                    // not it was detected as changed.
                    for (int i = 0; i < all.Count; i++)
                    {
                        ChildLayout clyt = all[i];
                        clyt.owner.header.logId = (int)frmt.LytLogId[i];
                        Dictionary<string, Byte> dic = frmt.LinkedItems[i];
                        foreach (KeyValuePair<string, Byte> kv in dic)
                        {
                            var item = clyt.items[kv.Key];
                            if (item != null)
                            {
                                item.itemBase.logFieldNo = kv.Value;
                            }
                        }

                    }
                    // An undo step is recorded only when the logs or at least one layout changed.
                    if (list.Count > 0)
                    {
                        MainFormNeoX.GetForm().method.undo.ModifyPrintLogManager(list.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 呼出時フォント設定ボタンのクリック
        /// </summary>
        private void customButton_Click(object sender, EventArgs e)
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            using SetCustomFontForm frmt = new SetCustomFontForm();
            // Only custom fonts are offered. The same SetCustomFont entries go into both the form
            // and copyFonts, and copyFonts is later compared with the form's list through
            // FontsContains.
            List<SetCustomFontForm.SetCustomFont> copyFonts = new List<SetCustomFontForm.SetCustomFont>();
            // カスタムフォントのみを管理する
            foreach (NeoFont f in pdata.fontManager.fonts)
            {
                if (f.IsCustomFont())
                {
                    SetCustomFontForm.SetCustomFont scf = new SetCustomFontForm.SetCustomFont();
                    // Each entry gets a fresh GUID for this dialog session.
                    scf.guid = Guid.NewGuid().ToString();
                    scf.font = f;
                    scf.isUsed = pdata.layoutManager.IsUsedFontId(f.id);
                    scf.fileName = pdata.fontManager.GetFontFile(f.id);
                    scf.data = null;
                    scf.fontName = f.name;
                    // Outline fonts report width and height 0; other fonts take their stored width
                    // and height, cast to UInt16.
                    if (!f.isOutLine)
                    {
                        scf.width = (UInt16)f.fontWidth;
                        scf.height = (UInt16)f.fontHeight;
                    }
                    else
                    {
                        scf.width = 0;
                        scf.height = 0;
                    }
                    // File size comes from reading the whole font file, so a missing file throws
                    // here, before the dialog opens.
                    scf.fileSize = File.ReadAllBytes(scf.fileName).Length;
                    scf.id = f.id;

                    frmt.Fonts.Add(scf);
                    copyFonts.Add(scf);
                }
            }
            if (frmt.ShowDialog() == DialogResult.OK)
            {
                bool flag = false;
                // A change is a different count, or any dialog entry that FontsContains does not
                // find among the originals.
                if (!(frmt.Fonts.Count == copyFonts.Count))
                {
                    flag = true;
                }
                else
                {
                    foreach (SetCustomFontForm.SetCustomFont scf in frmt.Fonts)
                    {
                        if (!SetCustomFontForm.FontsContains(scf, copyFonts))
                        {
                            flag = true;
                            break;
                        }
                    }
                }
                if (flag)
                {

                    // Originals missing from the dialog's list are unloaded and removed. The loop
                    // runs backwards, so RemoveAt does not shift indexes that have not yet been
                    // visited.
                    for (int i = copyFonts.Count - 1; i >= 0; i--)
                    {
                        if (!SetCustomFontForm.FontsContains(copyFonts[i], frmt.Fonts))
                        {
                            SetCustomFontForm.SetCustomFont f = copyFonts[i];
                            pdata.fontManager.UnloadCustomFont(f.id, true);
                            copyFonts.RemoveAt(i);
                        }
                    }
                    // Dialog entries not found among the remaining originals are new. Their data
                    // is written to a fresh file from GetANewFontFileFullName, loaded, and
                    // recorded with the returned id in customFontManager.
                    for (int i = 0; i < frmt.Fonts.Count; i++)
                    {
                        if (!SetCustomFontForm.FontsContains(frmt.Fonts[i], copyFonts))
                        {
                            SetCustomFontForm.SetCustomFont f = frmt.Fonts[i];
                            String fullName = pdata.fontManager.GetANewFontFileFullName();
                            File.WriteAllBytes(fullName, f.data);
                            if (fullName != "" && fullName != null)
                            {
                                Int32 id = pdata.fontManager.LoadFont(fullName);
                                FontFileId ff = new FontFileId();
                                ff.id = id;
                                ff.fileName = fullName;
                                pdata.fontManager.customFontManager.fonts.Add(ff);
                            }
                        }
                    }
                    // One undo step covers all removals and additions.
                    MainFormNeoX.GetForm().method.undo.ModifyCustomFont();
                }
            }
        }

        #region IUIAppColorSet 成员

        /// <summary>
        /// Applies the colour setting to the control, to every tool button (hidden ones included),
        /// to both menu buttons through their own ResetUI, to the separators, to the context menu
        /// and to the font.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetToolsButtonAppearance(departmentButton);
            setting.SetToolsButtonAppearance(tableButton);
            editTableMenuButton.ResetUI(setting);
            deleteTableMenuButton.ResetUI(setting);
            setting.SetToolsButtonAppearance(setButton);
            setting.SetToolsButtonAppearance(logButton);
            setting.SetToolsButtonAppearance(imageButton);
            setting.SetToolsButtonAppearance(labelButton);
            setting.SetToolsButtonAppearance(keepInputButton);
            setting.SetToolsButtonAppearance(highLightPrintButton);
            setting.SetToolsButtonAppearance(autoFontButton);
            setting.SetToolsButtonAppearance(customButton);
            setting.SetToolsButtonAppearance(ftpButton);
            setting.SetToolsButtonAppearance(neoXButton);
            setting.SetControls(this.groupBox1);
            setting.SetControls(this.groupBox2);
            setting.SetControls(this.groupBox3);
            setting.SetContexStripMenu(contextMenuStrip1);
            setting.SetFont(this);
        }
        #endregion

        /// <summary>
        /// Returns the same menu that InitMenu filled, whose table submenus are rebuilt each time
        /// it opens.
        /// </summary>
        public ContextMenuStrip GetMenu()
        {
            return contextMenuStrip1;
        }

        /// <summary>
        /// 共通データの比較
        /// </summary>
        internal static bool CommDataEquals(CommData cmdd1, CommData cmdd2)
        {
            // Compares three groups: era, non-PLU/JAN and tax. Within a group, the values are
            // compared only when both send flags are on; one flag on and one off means not equal,
            // and both off means the values are ignored.
            if (cmdd1.isSendJpnYear && cmdd2.isSendJpnYear)
            {
                if (cmdd1.jpnFirstYear != cmdd2.jpnFirstYear) return false;
                if (cmdd1.jpnYearName != cmdd2.jpnYearName) return false;
            }
            else if (cmdd1.isSendJpnYear || cmdd2.isSendJpnYear)
            {
                return false;
            }
            if (cmdd1.isSendNonpluFlag && cmdd2.isSendNonpluFlag)
            {
                if (cmdd1.jan13_4 != cmdd2.jan13_4) return false;
                if (cmdd1.jan13_5 != cmdd2.jan13_5) return false;
                if (cmdd1.jan13_6 != cmdd2.jan13_6) return false;
                if (cmdd1.jan13_pc_4 != cmdd2.jan13_pc_4) return false;
                if (cmdd1.jan13_plu != cmdd2.jan13_plu) return false;
                if (cmdd1.jan8 != cmdd2.jan8) return false;
            }
            else if (cmdd1.isSendNonpluFlag || cmdd2.isSendNonpluFlag)
            {
                return false;
            }
            if (cmdd1.isSendTax && cmdd2.isSendTax)
            {
                // Tax rates are equal when they differ by less than 1e-06. For example, 10.0 and
                // 10.0000005 differ by 5e-07 and count as equal, while 8 and 10 do not.
                if (Math.Abs(cmdd1.taxRate - cmdd2.taxRate) >= 1e-06) return false;
                if (Math.Abs(cmdd1.taxRate1 - cmdd2.taxRate1) >= 1e-06) return false;
                if (Math.Abs(cmdd1.taxRate2 - cmdd2.taxRate2) >= 1e-06) return false;
            }
            else if (cmdd1.isSendTax || cmdd2.isSendTax)
            {
                return false;
            }
            return true;
        }
    }
}
