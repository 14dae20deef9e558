/*
 * Edits a numeric option through nine fields: value, length, min, max, three False/True lists and
 * two unit texts. SetItem fills every field while isAutoSet mutes the handlers, then keeps the
 * option. After that, any user edit calls ResetItem, which copies all nine fields back into the
 * option together and raises OptionChanged. The length field sets how large value, min and max may
 * be: the limit is 10^length − 1. Each field's Enter handler stores its Tag number (12–20) in
 * PrinterSettingForm.ItemNode.curPos, and SelectControlByIndex matches those numbers to refocus a
 * field and frame it in red.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using System.Xml.Serialization;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;

namespace neoXPartner
{
    public partial class NumberOption : UserControl, IUIAppColorSet ,IPrintOptionSetContrl 
	{
        public event EventHandler OptionChanged;

        //Members

        private neoX_NumberOption numop = null;
        /// <summary>
        /// Raised for the whole of SetItem, because each field assignment there fires that field's
        /// change handler. Without it, the first field set would copy partly loaded fields into the
        /// option loaded before.
        /// </summary>
        private bool isAutoSet = false;

        //Methods
        #region 

        public NumberOption()
		{
			InitializeComponent();
		}
        public void ResetItem()
        {
            if (numop == null) return;
            // All fields are copied on every change, not only the one that was edited. If any
            // assignment throws, the catch drops the error and OptionChanged is not raised for
            // that edit.
            try
            {
                numop.value = (int)valueNumericUpDown.Value;
                numop.length = (int)lengthNumericUpDown.Value;
                numop.min = (int)minNumericUpDown.Value;
                numop.max = (int)maxNumericUpDown.Value;
                
                // The lists hold "False" at index 0 and "True" at index 1, so only index 1 counts
                // as true; no selection (−1) gives false.
                numop.isPassword = isPasswordComboBox.SelectedIndex == 1;
                numop.startUnit = startUnitTextBox.Text;
                numop.endUnit = endUnitTextBox.Text;
                numop.isMinus = isMinusComboBox.SelectedIndex == 1;
                numop.viewRange = viewRangeComboBox.SelectedIndex == 1;                

                if (OptionChanged != null)
                {
                    OptionChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception)
            {
                
            }
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetFont(this);
        }

        public void SetItem(neoX_Option option)
        {
            neoX_NumberOption op = option as neoX_NumberOption;
            if (op == null)
            {
                numop = null;
            }
            else
            {
                isAutoSet = true;
                // The maxima are set before the values so they fit. For example, length 3 gives
                // 10^3 − 1 = 999. A value above the new maximum would make the Value assignment
                // throw.
                valueNumericUpDown.Maximum = (decimal)Math.Pow(10, op.length) - 1;
                minNumericUpDown.Maximum = (decimal)Math.Pow(10, op.length) - 1;
                maxNumericUpDown.Maximum = (decimal)Math.Pow(10, op.length) - 1;

                valueNumericUpDown.Value = op.value;
                // The length box allows 0 to 10. Length 0 gives a maximum of 10^0 − 1 = 0, which
                // pins value, min and max at 0.
                lengthNumericUpDown.Value = op.length;
                minNumericUpDown.Value = op.min;
                maxNumericUpDown.Value = op.max;
                isPasswordComboBox.SelectedIndex = op.isPassword ? 1 : 0;
                startUnitTextBox.Text = op.startUnit;
                endUnitTextBox.Text = op.endUnit;
                isMinusComboBox.SelectedIndex = op.isMinus ? 1 : 0;
                viewRangeComboBox.SelectedIndex = op.viewRange ? 1 : 0;               

                // The option is stored only after every field holds its values, so ResetItem has
                // nothing to write into while loading.
                numop = op;
                isAutoSet = false;

            }

        }

        private void valueNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            ResetItem();
        }

        private void lengthNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            // Lowering Maximum below a box's current value pulls that value down to the new
            // maximum. For example, with value 12345, changing length to 4 gives a maximum of
            // 9999, so value becomes 9999 before ResetItem copies it.
            valueNumericUpDown.Maximum = (decimal)Math.Pow(10, (double)lengthNumericUpDown.Value) - 1;
            minNumericUpDown.Maximum = (decimal)Math.Pow(10, (double)lengthNumericUpDown.Value) - 1;
            maxNumericUpDown.Maximum = (decimal)Math.Pow(10, (double)lengthNumericUpDown.Value) - 1;


            ResetItem();
        }

        private void minNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            ResetItem();
        }

        private void maxNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            ResetItem();
        }

        private void isPasswordComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            ResetItem();
        }

        private void startUnitTextBox_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            ResetItem();
        }

        private void endUnitTextBox_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            ResetItem();
        }

        private void isMinusComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            ResetItem();
        }

        private void viewRangeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            ResetItem();
        }

        public void SelectControlByIndex(int rst)
        {

            // The flag stays hidden when no field's Tag matches rst.
            flagButton.Visible = false;
            foreach (Control c in this.Controls)
            {
                if (c.Tag != null && c.Tag.ToString() == rst.ToString())
                {
                    c.Select();
                    c.Focus();
                    flagButton.Visible = true;
                    // Framing leaves a 2-pixel red edge around the field. SendToBack keeps the
                    // flag from covering the field itself.
                    flagButton.Top = c.Top - 2;
                    flagButton.Left = c.Left - 2;
                    flagButton.Width = c.Width + 4;
                    flagButton.Height = c.Height + 4;

                    flagButton.SendToBack();
                    break;
                }
            }
        }

        #endregion

        private void valueNumericUpDown_Enter(object sender, EventArgs e)
        {
            Control c = sender as Control;
            if (c.Tag != null)
            {
                int rst;
                if (int.TryParse(c.Tag.ToString(), out rst))
                {
                    // The value field records 12; the other fields record 13 to 20 through their
                    // own identical Enter handlers.
                    PrinterSettingForm.ItemNode.curPos = rst;
                }
            }
        }

        private void lengthNumericUpDown_Enter(object sender, EventArgs e)
        {
            Control c = sender as Control;
            if (c.Tag != null)
            {
                int rst;
                if (int.TryParse(c.Tag.ToString(), out rst))
                {
                    PrinterSettingForm.ItemNode.curPos = rst;
                }
            }
        }

        private void minNumericUpDown_Enter(object sender, EventArgs e)
        {
            Control c = sender as Control;
            if (c.Tag != null)
            {
                int rst;
                if (int.TryParse(c.Tag.ToString(), out rst))
                {
                    PrinterSettingForm.ItemNode.curPos = rst;
                }
            }
        }

        private void maxNumericUpDown_Enter(object sender, EventArgs e)
        {
            Control c = sender as Control;
            if (c.Tag != null)
            {
                int rst;
                if (int.TryParse(c.Tag.ToString(), out rst))
                {
                    PrinterSettingForm.ItemNode.curPos = rst;
                }
            }
        }

        private void isPasswordComboBox_Enter(object sender, EventArgs e)
        {
            Control c = sender as Control;
            if (c.Tag != null)
            {
                int rst;
                if (int.TryParse(c.Tag.ToString(), out rst))
                {
                    PrinterSettingForm.ItemNode.curPos = rst;
                }
            }
        }

        private void startUnitTextBox_Enter(object sender, EventArgs e)
        {
            Control c = sender as Control;
            if (c.Tag != null)
            {
                int rst;
                if (int.TryParse(c.Tag.ToString(), out rst))
                {
                    PrinterSettingForm.ItemNode.curPos = rst;
                }
            }
        }

        private void endUnitTextBox_Enter(object sender, EventArgs e)
        {
            Control c = sender as Control;
            if (c.Tag != null)
            {
                int rst;
                if (int.TryParse(c.Tag.ToString(), out rst))
                {
                    PrinterSettingForm.ItemNode.curPos = rst;
                }
            }
        }

        private void isMinusComboBox_Enter(object sender, EventArgs e)
        {
            Control c = sender as Control;
            if (c.Tag != null)
            {
                int rst;
                if (int.TryParse(c.Tag.ToString(), out rst))
                {
                    PrinterSettingForm.ItemNode.curPos = rst;
                }
            }
        }

        private void viewRangeComboBox_Enter(object sender, EventArgs e)
        {
            Control c = sender as Control;
            if (c.Tag != null)
            {
                int rst;
                if (int.TryParse(c.Tag.ToString(), out rst))
                {
                    PrinterSettingForm.ItemNode.curPos = rst;
                }
            }
        }
    }
}
