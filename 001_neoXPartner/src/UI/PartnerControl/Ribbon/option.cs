/*
 * Builds one ribbon group of option tools: three plain buttons created in code, two drop-down menu
 * buttons from the designer, and a context menu that repeats the same commands. Every click
 * handler only looks up the main form and forwards to one method on its `method.oc` object, so the
 * actual work lives there. Enabled states are refreshed from shared state (current partner data,
 * current layout, password permission and the static `ProgressLayoutsForm.isCheckIng` flag) in two
 * places: `ResetRibbonButton` for the buttons and `ContextMenuStrip1_Opening` for the context
 * menu, and both must apply the same rules.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace neoXPartner.UI.PartnerControl.Ribbon
{
    public partial class option : UserControl,IUIAppColorSet,IShowMenuRibbonButton
    {
        /// <summary>
        /// Created in `Init` by `AddButton`, so they are null until the constructor has called
        /// `Init`.
        /// </summary>
        PartnerToolsButton barcodeCDButton = null;
        PartnerToolsButton blackPixButton = null;
        PartnerToolsButton optionButton = null;

        public option()
        {
            // Double buffering with full repaint on resize keeps the ribbon strip from flickering
            // while it is redrawn.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            InitializeComponent();
            // `Init` must run after `InitializeComponent` because it configures the
            // designer-created menu buttons and reads their sizes when laying out.
            Init();
            // Registered only after `Init`, so every button already exists when this control is
            // handed to the setting manager.
            UIAPPSettingManager.AddControl(this);
        }

        /// <summary>
        /// The button is added to `Controls` at its default position; `ResetLoc` places it later,
        /// so calling this after `ResetLoc` would leave a button at the origin.
        /// </summary>
        private PartnerToolsButton AddButton(string toolTipText)
        {
            PartnerToolsButton button = new PartnerToolsButton();
            button.Width = 36;
            button.Height = 36;
            button.toolTipText = toolTipText;

            this.Controls.Add(button);

            return button;
        }

        private void Init()
        {
            // Creation order matters because `ResetLoc` places each button from the `Right` edge
            // of the one before it.
            barcodeCDButton = AddButton(RibbonRes.option_cd);
            barcodeCDButton.Image = UIImageRes.ui_barcodeCD2;
            barcodeCDButton.enableImage  = UIImageRes.ui_barcodeCD2;
            barcodeCDButton.disableImage = UIImageRes.ui_barcodeCD2_dis;
            barcodeCDButton.Click += BarcodeCDButton_Click;

            //黑點符合性驗證功能，非黑點版別者隱藏，防止被破解啟用使用。
            blackPixButton = AddButton(RibbonRes.option_black);
            blackPixButton.Image = UIImageRes.ui_black_piex2;
            blackPixButton.enableImage = UIImageRes.ui_black_piex2;
            blackPixButton.disableImage = UIImageRes.ui_black_piex2_dis;
            blackPixButton.Click += blackPixButton_Click;
            // The black pixel check is visible only when at least one of the three version checks
            // is true; the same condition appears in `InitMenu` and `ResetLoc` and all three must
            // stay in step.
            if (!ProgramSetting.IsVerProOrAddVerDev() && !ProgramSetting.IsAddVerBusiness() && !ProgramSetting.IsAddVerService())//不可無
                blackPixButton.Visible = false;

            optionButton = AddButton(RibbonRes.option_setting);
            optionButton.Image = UIImageRes.ui_option;
            optionButton.enableImage = UIImageRes.ui_option;
            optionButton.disableImage = UIImageRes.ui_option_dis;
            optionButton.Click += OptionButton_Click;

            printSizeMenuListButton.mainButton.Image = UIImageRes.ui_printSize_check2;
            printSizeMenuListButton.mainButton.enableImage  = UIImageRes.ui_printSize_check2;
            printSizeMenuListButton.mainButton.disableImage = UIImageRes.ui_printSize_check2_dis;
            printSizeMenuListButton.mainButton.Text = "";
            printSizeMenuListButton.mainButton.toolTipText = RibbonRes.option_printSize;
            printSizeMenuListButton.Width = 36;
            printSizeMenuListButton.Height = 36;

            // The designer may leave items in the menu, so it is cleared first; the item order
            // here (preset, then table) is what callers of `menu.Items` index into.
            printSizeMenuListButton.menu.Items.Clear();
            printSizeMenuListButton.menu.Items.Add(RibbonRes.option_printSize_preset, null ,PrintSizePreset_Click);
            printSizeMenuListButton.menu.Items.Add(RibbonRes.option_printSize_table, null, PrintSizeTable_Click);

            checkDataMenuButton.mainButton.Image = UIImageRes.ui_preset_check;
            checkDataMenuButton.mainButton.enableImage  = UIImageRes.ui_preset_check;
            checkDataMenuButton.mainButton.disableImage = UIImageRes.ui_preset_check_dis;
            checkDataMenuButton.mainButton.Text = "";
            checkDataMenuButton.mainButton.toolTipText = RibbonRes.option_check;
            checkDataMenuButton.Width = 36;
            checkDataMenuButton.Height = 36;

            // `ResetRibbonButton` reads this menu by index, expecting the same-data item at 0 and
            // the data item at 1.
            checkDataMenuButton.menu.Items.Clear();
            checkDataMenuButton.menu.Items.Add(RibbonRes.option_same, null, SameDataButton_Click);
            checkDataMenuButton.menu.Items.Add(RibbonRes.option_data, null, DataButton_Click);

            // Layout runs after the widths above are set to 36, since `ResetLoc` uses each
            // control's `Right`, and the colors come last so they reach every button and the
            // context menu.
            InitMenu();
            ResetLoc();
            ResetUI(UIAPPSettingManager.Setting);
        }
        private void PrintSizePreset_Click(object sender, EventArgs e)
        {
            var form = MainFormNeoX.GetForm();
            form.method.oc.CheckAllPresetPrintSize();
        }
        private void PrintSizeTable_Click(object sender, EventArgs e)
        {
            var form = MainFormNeoX.GetForm();
            form.method.oc.CheckAllTablePrintSize();
        }
        private void OptionButton_Click(object sender, EventArgs e)
        {
            var form = MainFormNeoX.GetForm();
            form.method.oc.SetOption();
        }

        private void DataButton_Click(object sender, EventArgs e)
        {
            var form = MainFormNeoX.GetForm();
            form.method.oc.CheckAllData();
        }

        private void SameDataButton_Click(object sender, EventArgs e)
        {
            var form = MainFormNeoX.GetForm();
            form.method.oc.CheckSameData();
        }

        private void BarcodeCDButton_Click(object sender, EventArgs e)
        {
            var form = MainFormNeoX.GetForm();
            form.method.oc.SetBarcodeCD();
        }

        /// <summary>
        /// Builds the context menu with a fixed item order: 0 barcode CD, 1 black pixel, 2 print
        /// size, 3 data check, 4 setting; `ContextMenuStrip1_Opening` relies on these indices.
        /// </summary>
        private void InitMenu()
        {
            contextMenuStrip1.Opening += ContextMenuStrip1_Opening;

            contextMenuStrip1.Items.Clear();
            contextMenuStrip1.Items.Add(RibbonRes.option_cd, UIImageRes.ui_barcodeCD2, BarcodeCDButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.option_black, UIImageRes.ui_black_piex2, blackPixButton_Click);
            // The double negation reduces to the same visibility rule used for `blackPixButton`.
            contextMenuStrip1.Items[1].Visible = !(!ProgramSetting.IsVerProOrAddVerDev() && !ProgramSetting.IsAddVerBusiness() && !ProgramSetting.IsAddVerService());//不可無
            // The print size and data check entries get no click handler because their sub-items
            // are filled in lazily when the menu opens.
            contextMenuStrip1.Items.Add(RibbonRes.option_printSize, UIImageRes.ui_printSize_check2);
            contextMenuStrip1.Items.Add(RibbonRes.option_check, UIImageRes.ui_preset_check);
            contextMenuStrip1.Items.Add(RibbonRes.option_setting, UIImageRes.ui_option, OptionButton_Click);
        }

        /// <summary>
        /// Runs each time the context menu opens and refreshes the enabled state of its entries
        /// from the current data, mirroring `ResetRibbonButton`.
        /// </summary>
        private void ContextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // The casts hold because `Items.Add` with text and image creates `ToolStripMenuItem`
            // entries.
            ToolStripMenuItem item1 = (ToolStripMenuItem)contextMenuStrip1.Items[0];
            ToolStripMenuItem item2 = (ToolStripMenuItem)contextMenuStrip1.Items[1];
            ToolStripMenuItem item3 = (ToolStripMenuItem)contextMenuStrip1.Items[2];

            // Sub-items are added only on the first opening; the count check stops every later
            // opening from adding duplicates.
            if (item3.DropDownItems.Count <= 0)
            {
                item3.DropDownItems.Add(RibbonRes.option_printSize_preset, null, PrintSizePreset_Click);
                item3.DropDownItems.Add(RibbonRes.option_printSize_table, null, PrintSizeTable_Click);
            }

            // Index 4 is the setting entry, while the data check entry is index 3, read further
            // down as `item5`.
            ToolStripMenuItem item4 = (ToolStripMenuItem)contextMenuStrip1.Items[4];

            item3.Enabled = !ProgressLayoutsForm.isCheckIng;//各項檢查BUSY中 > 鎖定

            //取得各項資訊
            var form = MainFormNeoX.GetForm();
            PresetControl presetControl = form.GetPresetControl();
            LayoutControl layoutControl = form.GetLayoutControl();
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            neoXPartner.Layout layout = data.layoutManager.GetCurrentLayout();
            ChildLayout childLayout = layout.GetCurrentChildLayout();
            Preset preset = data.GetPreset(layout.header.id);
            EncodeTransfer et = DataCenter.GetET();

            //碼號設定
            item1.Enabled = data.passwordManager.IsEnableEditPreset() && !ProgressLayoutsForm.isCheckIng;//權限或檢查BUSY中 > 鎖定

            //資料檢查
            ToolStripMenuItem item5 = (ToolStripMenuItem)contextMenuStrip1.Items[3];

            if (item5.DropDownItems.Count <= 0)
            {
                item5.DropDownItems.Add(RibbonRes.option_same, null, SameDataButton_Click);
                item5.DropDownItems.Add(RibbonRes.option_data, null, DataButton_Click);
            }

            ToolStripItem item51 = item5.DropDownItems[0];
            ToolStripItem item52 = item5.DropDownItems[1];

            // Same-data check is allowed only when the current layout reports `IsNoneLayout()` and
            // no check is in progress.
            item51.Enabled = layout.IsNoneLayout() && !ProgressLayoutsForm.isCheckIng; //有圖層中 或 BUSY中 > 鎖定
            item52.Enabled = !ProgressLayoutsForm.isCheckIng;           //BUSY中 > 鎖定
        }

        /// <summary>
        /// Refreshes the enabled states once the control is loaded.
        /// </summary>
        private void option_Load(object sender, EventArgs e)
        {
            ResetRibbonButton();
        }

        /// <summary>
        /// Re-reads permission, the current layout and the busy flag to set which buttons and menu
        /// items can be used.
        /// </summary>
        public void ResetRibbonButton()
        {
            //取得各項資訊
            var form = MainFormNeoX.GetForm();
            PresetControl presetControl = form.GetPresetControl();
            LayoutControl layoutControl = form.GetLayoutControl();
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            neoXPartner.Layout layout = data.layoutManager.GetCurrentLayout();
            ChildLayout childLayout = layout.GetCurrentChildLayout();
            Preset preset = data.GetPreset(layout.header.id);
            EncodeTransfer et = DataCenter.GetET();

            //資料檢查
            if (checkDataMenuButton.menu.Items.Count >= 2)
            {
                ToolStripItem item51 = checkDataMenuButton.menu.Items[0];
                ToolStripItem item52 = checkDataMenuButton.menu.Items[1];

                item51.Enabled = layout.IsNoneLayout() && !ProgressLayoutsForm.isCheckIng; //有圖層中 或 BUSY中 > 鎖定
                item52.Enabled = !ProgressLayoutsForm.isCheckIng;           //BUSY中 > 鎖定
            }

            //碼號設定
            barcodeCDButton.Enabled = data.passwordManager.IsEnableEditPreset() && !ProgressLayoutsForm.isCheckIng;//權限或檢查BUSY中 > 鎖定

            //基準尺規
            printSizeMenuListButton.Enabled = !ProgressLayoutsForm.isCheckIng;
        }

        /// <summary>
        /// Lays the controls out left to right at `Top` 3, each starting at the previous control's
        /// `Right`. With 36-pixel widths: barcode 3 to 39, black pixel 39 to 75, print size 75 to
        /// 111, data check 111 to 147, setting 147 to 183.
        /// </summary>
        void ResetLoc()
        {
            barcodeCDButton.Top = 3;
            barcodeCDButton.Left = 3;

            blackPixButton.Top = 3;
            blackPixButton.Left = barcodeCDButton.Right;

            printSizeMenuListButton.Top = 3;
            // When the black pixel button is hidden, print size starts at 39 instead, so no gap
            // remains where it would be.
            if (ProgramSetting.IsVerProOrAddVerDev() || ProgramSetting.IsAddVerBusiness() || ProgramSetting.IsAddVerService())//不可無
                printSizeMenuListButton.Left = blackPixButton.Right;
            else
                printSizeMenuListButton.Left = barcodeCDButton.Right;

            checkDataMenuButton.Top = 3;
            checkDataMenuButton.Left = printSizeMenuListButton.Right;

            optionButton.Top = 3;
            optionButton.Left = checkDataMenuButton.Right;

            // A 3-pixel colored bar under the group spans from the first button to the last. With
            // the example above it is 180 wide at `Top` 42 (setting `Bottom` 39 plus 3). A new
            // panel is added on every call, so this method is meant to run once.
            Panel panel = new Panel();
            panel.BackColor = PartnerRibbon.buttonGroupColors[0];
            panel.Height = 3;
            panel.Width = optionButton.Right - barcodeCDButton.Left;
            panel.Top = optionButton.Bottom + 3;
            panel.Left = barcodeCDButton.Left;
            this.Controls.Add(panel);
        }

        /// <summary>
        /// Hides layout selection first, then shows the black pixel dialog on a copy of the current
        /// child layout so the original is not touched.
        /// </summary>
        private void blackPixButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX formNeoX = MainFormNeoX.GetForm();
            formNeoX.GetLayoutControl().HideAllSelectLayout();
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            neoXPartner.Layout layout = data.layoutManager.GetCurrentLayout();
            ChildLayout childLayout = layout.GetCurrentChildLayout();
            using BlackPixelForm blackPixelForm = new BlackPixelForm();
            blackPixelForm.lyt = childLayout.Copy();
            blackPixelForm.ShowDialog();
            // The copy is disposed once the modal dialog closes; the dialog itself is disposed by
            // the `using` declaration when the method returns.
            blackPixelForm.lyt.Dispose();
        }

        /// <summary>
        /// Applies colors and fonts to this control, the three plain buttons, both menu buttons and
        /// the context menu.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;

            setting.SetToolsButtonAppearance(barcodeCDButton);
            setting.SetToolsButtonAppearance(blackPixButton);
            setting.SetToolsButtonAppearance(optionButton);
            printSizeMenuListButton.ResetUI(setting);
            checkDataMenuButton.ResetUI(setting);
            setting.SetContexStripMenu(contextMenuStrip1);
            setting.SetFont(this);
        }

        /// <summary>
        /// Returns the same strip instance every time, so its `Opening` handler still refreshes
        /// enabled states wherever it is shown.
        /// </summary>
        public ContextMenuStrip GetMenu()
        {
            return contextMenuStrip1;
        }
    }
}
