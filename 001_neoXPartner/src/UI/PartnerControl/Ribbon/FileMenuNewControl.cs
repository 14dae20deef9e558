/*
 * Drop-down page of the file menu that offers a new file and four kinds of new layout. Each
 * button's click handler asks the main form's method object to create the item, then raises
 * NewDataChanged so the owner can react. ResetUI copies colors, button appearance and font from a
 * settings object. SetButtomEnable decides from the current partner data whether the four layout
 * buttons may be used, and never changes the file button.
 */
using System;
using System.Windows.Forms;


using neoXPartner.UI;

namespace neoXPartner.UI.PartnerControl.Ribbon
{

    public partial class FileMenuNewControl : UserControl, IUIAppColorSet
    {
        /// <summary>
        /// Raised after the create call of any of the five buttons returns; it carries no data.
        /// </summary>
        public event EventHandler NewDataChanged;

        public FileMenuNewControl()
        {
            this.SetStyle(ControlStyles.ResizeRedraw |
              ControlStyles.AllPaintingInWmPaint |
              ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            // Applies the current global setting at construction; it runs after
            // InitializeComponent because it styles the buttons created there.
            ResetUI(UIAPPSettingManager.Setting);
        }


        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetToolsButtonAppearance(newFileButton);
            setting.SetToolsButtonAppearance(newLayoutButton);
            setting.SetToolsButtonAppearance(newDiscLayoutButton);
            setting.SetToolsButtonAppearance(newCopyLayoutButton);
            setting.SetToolsButtonAppearance(newBeefLayoutButton);
            setting.SetFont(this);
        }

        private void newFileButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.fileEdit.NewFile();
            // Checked for null so a click with no subscribers does not throw.
            if (NewDataChanged != null)
                NewDataChanged(this, EventArgs.Empty);
        }

        private void newLayoutButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.layoutEdit.NewLayout();
            if (NewDataChanged != null)
                NewDataChanged(this, EventArgs.Empty);
        }

        private void newDiscLayoutButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.layoutEdit.NewDiscountLayout();
            if (NewDataChanged != null)
                NewDataChanged(this, EventArgs.Empty);
        }

        private void newCopyLayoutButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.layoutEdit.NewCopyLayout();
            if (NewDataChanged != null)
                NewDataChanged(this, EventArgs.Empty);
        }

        private void newBeefLayoutButton_Click(object sender, EventArgs e)
        {
             MainFormNeoX.GetForm().method.layoutEdit.NewBeefLayout();
            if (NewDataChanged != null)
                NewDataChanged(this, EventArgs.Empty);
        }

        public void SetButtomEnable()
        {
            PartnerData pdata= DataCenter.GetData().GetCurrentPartnerData();
            // Full editing must be allowed and at least one count must be under its limit: 99
            // print layouts with 40 normal layouts still enables the buttons, while 99 with 100
            // disables them.
            bool b = pdata.passwordManager.IsEnableEditAll() && (pdata.layoutManager.GetLayoutList().GetPrintLayoutCount()<99 || pdata.layoutManager.GetLayoutList().GetNormalLayoutCount()<100);
            newLayoutButton.Enabled = b;
            newDiscLayoutButton.Enabled = b;
            newCopyLayoutButton.Enabled = b;
            newBeefLayoutButton.Enabled = b;
        }
    }
}
