/*
 * Offers CSV and table export buttons. Each click runs the matching export through the main form's
 * fileEdit and then raises OutportData. SetButtomEnable gates the buttons on permissions and
 * current data, and ResetUI restyles them from a UIAPPSetting.
 */
using neoXPartner.UI.PartnerControl.Ribbon;
using System;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class FileMenuOutportControl : UserControl, IUIAppColorSet
    {
        /// <summary>
        /// Raised with empty args after either export call returns.
        /// </summary>
        public event EventHandler OutportData;
        public FileMenuOutportControl()
        {
            SetStyle(ControlStyles.ResizeRedraw |  ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            ResetUI(UIAPPSettingManager.Setting);
        }
        private void outportCSVButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX main = MainFormNeoX.GetForm();
            main.method.fileEdit.OutportCSV();
            if (OutportData != null) { OutportData(this, EventArgs.Empty); }
        }
        private void outportTableButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX main = MainFormNeoX.GetForm();
            main.method.fileEdit.OutportTable();
            if (OutportData != null) { OutportData(this, EventArgs.Empty); }
        }
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetToolsButtonAppearance(outportCSVButton);
            setting.SetToolsButtonAppearance(outportTableButton);
            setting.SetFont(this);
        }

        public void SetButtomEnable()
        {
            PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
            // Table export needs full edit rights and at least one table, so an empty table list
            // disables it.
            outportTableButton.Enabled = partnerData.passwordManager.IsEnableEditAll() && DataCenter.GetData().GetCurrentPartnerData().tableManager.tables.Count>0;
            // CSV export uses the same condition as the CSV import button: preset edit rights and
            // a current layout that reports IsNoneLayout.
            outportCSVButton.Enabled  = partnerData.passwordManager.IsEnableEditPreset() && partnerData.layoutManager.GetCurrentLayout().IsNoneLayout();
        }
    }
}
