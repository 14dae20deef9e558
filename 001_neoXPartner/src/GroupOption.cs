/*
 * Meets the option-panel contract for a group entry that has no editable fields: SetItem binds
 * nothing, and ResetItem only raises OptionChanged, so listeners are notified without any option
 * data changing.
 */
using System;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class GroupOption : UserControl, IUIAppColorSet, IPrintOptionSetContrl
    {
        public GroupOption()
        {
            InitializeComponent();
        }

        public event EventHandler OptionChanged;
        public void ResetItem()
        {
            if (OptionChanged != null)
            {
                OptionChanged(this, EventArgs.Empty);
            }
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetFont(this);
        }

        public void SetItem(neoX_Option option)
        {
        }
    }
}
