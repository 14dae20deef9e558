/*
 * Edits the single text value of a neoX_IpOption. SetItem binds the option and copies its value
 * into the text box with isAutoSet raised, so that assignment's TextChanged is ignored. After
 * that, each edit copies the text as typed into the option and raises OptionChanged. The box's Tag
 * 12 is recorded in PrinterSettingForm.ItemNode.curPos on focus and matched by
 * SelectControlByIndex to outline the box in red.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class IpOption : UserControl, IUIAppColorSet, IPrintOptionSetContrl
    {
        public IpOption()
        {
            InitializeComponent();
        }

        public event EventHandler OptionChanged;

        neoX_IpOption intop = null;
        bool isAutoSet = false;

        public void ResetItem()
        {
            // With no bound option (null or another option type given to SetItem), edits are
            // neither stored nor announced.
            if (intop == null) return;
            intop.value = this.valueTextBox.Text;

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
            neoX_IpOption op = option as neoX_IpOption;

            if (op == null)
            {
                intop = null;
            }
            else
            {
                isAutoSet = true;

                valueTextBox.Text = op.value;

                intop = op;

                isAutoSet = false;
            }
        }

        private void valueTextBox_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            ResetItem();
        }

        private void valueTextBox_Enter(object sender, EventArgs e)
        {
            Control cont = sender as Control;
            if (cont.Tag != null)
            {
                int val;
                if (int.TryParse(cont.Tag.ToString(), out val))
                {
                    PrinterSettingForm.ItemNode.curPos = val;
                }
            }
        }

        /// <summary>
        /// Outlines the control whose Tag text equals rst; only valueTextBox has a Tag, so only rst
        /// 12 shows the flag, and any other number just hides it.
        /// </summary>
        public void SelectControlByIndex(int rst)
        {
            flagButton.Visible = false;


            foreach (Control con in this.Controls)
            {
                if (con.Tag != null && con.Tag.ToString() == rst.ToString())
                {
                    con.Select();
                    con.Focus();
                    flagButton.Visible = true;
                    flagButton.Top = con.Top - 2;
                    flagButton.Left = con.Left - 2;
                    flagButton.Width = con.Width + 4;
                    flagButton.Height = con.Height + 4;
                    flagButton.SendToBack();
                    break;
                }
            }
        }
    }
}
