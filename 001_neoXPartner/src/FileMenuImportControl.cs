/*
 * Shows a panel of import buttons. Each click gets the main form through MainFormNeoX.GetForm,
 * runs the matching import on its fileEdit, and then raises ImportData so a host can react.
 * SetButtomEnable reads the current PartnerData and enables each button from edit permissions and
 * item counts, so it should run before the panel is shown. ResetUI applies colors, button looks
 * and font from a UIAPPSetting.
 */
using neoXPartner.UI.PartnerControl.Ribbon;
using System;
using System.Linq;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class FileMenuImportControl : UserControl, IUIAppColorSet
    {
        /// <summary>
        /// Raised after each import call returns. It carries no data, so listeners must re-read
        /// state themselves.
        /// </summary>
        public event EventHandler ImportData;
        public FileMenuImportControl()
        {
            SetStyle(ControlStyles.ResizeRedraw |  ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            // The current setting is applied only after InitializeComponent, because ResetUI
            // styles the buttons that InitializeComponent creates.
            ResetUI(UIAPPSettingManager.Setting);
        }
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetToolsButtonAppearance(importCSVButton);
            setting.SetToolsButtonAppearance(csvWizzardButton);
            setting.SetToolsButtonAppearance(importTableButton);
            setting.SetToolsButtonAppearance(importLayoutButton);
            setting.SetToolsButtonAppearance(importMenuButton);

            setting.SetFont(this);
        }

        private void importCSVButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX main = MainFormNeoX.GetForm();
            main.method.fileEdit.ImportCSV();
            // The null check skips the raise when nothing is subscribed.
            if (ImportData != null)
            {
                ImportData(this, EventArgs.Empty);
            }
        }

        private void csvWizzardButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX main = MainFormNeoX.GetForm();
            main.method.fileEdit.ImportCSVWizzard();
            if (ImportData != null)
            {
                ImportData(this, EventArgs.Empty);
            }
        }

        private void importTableButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX main = MainFormNeoX.GetForm();
            main.method.fileEdit.ImportTable();
            if (ImportData != null)
            {
                ImportData(this, EventArgs.Empty);
            }
        }

        private void importLayoutButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX main = MainFormNeoX.GetForm();
            main.method.fileEdit.ImportFileByOpenFileForm();
            if (ImportData != null)
            {
                ImportData(this, EventArgs.Empty);
            }
        }

        public void SetButtomEnable()
        {
            PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
            // The button is enabled when either limit still has room. For example, 99 print
            // layouts and 50 normal ones still allow import, because 50 < 100.
            importLayoutButton.Enabled = partnerData.passwordManager.IsEnableEditAll() 
                && (partnerData.layoutManager.GetLayoutList().GetPrintLayoutCount() < 99 || partnerData.layoutManager.GetLayoutList().GetNormalLayoutCount() < 100);
            importCSVButton.Enabled =  partnerData.passwordManager.IsEnableEditPreset() && partnerData.layoutManager.GetCurrentLayout().IsNoneLayout();
            // Table import is disabled once there are 100 tables.
            importTableButton.Enabled = partnerData.passwordManager.IsEnableEditAll() && partnerData.tableManager.tables.Count<100;
            bool hasNoneLayout = false;
            // Scans every layout and sets hasNoneLayout to true if any one reports IsNoneLayout.
            partnerData.GetLayoutList().layouts.ForEach( lyt => {
                if (lyt.IsNoneLayout()) { hasNoneLayout = true; }
                });
            // The wizard needs preset edit rights and at least one such layout found above. The
            // CSV button, by contrast, tests only the current layout.
            csvWizzardButton.Enabled = partnerData.passwordManager.IsEnableEditPreset() & hasNoneLayout;
            importMenuButton.Enabled = partnerData.passwordManager.IsEnableEditAll();
        }

        private void importMenuButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX main = MainFormNeoX.GetForm();
            main.method.fileEdit.ImportPrinterMenu();
            if (ImportData != null)
            {
                ImportData(this, EventArgs.Empty);
            }
        }
    }
}
