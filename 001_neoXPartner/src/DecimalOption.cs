/*
 * Edits one neoX_DecimalOption through number boxes, text boxes and True/False lists. SetItem
 * binds an option and fills the controls with isAutoSet raised, so the change handlers stay
 * silent. After that, each user edit runs ResetItem, which copies every control back into the
 * bound option and raises OptionChanged. The length box caps the value, min and max boxes at
 * 10^length − 1, and the digitLength box sets how many decimal places they show. Each input
 * carries a numeric Tag: its Enter handler records it in PrinterSettingForm.ItemNode.curPos, and
 * SelectControlByIndex uses it to find and outline a control.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class DecimalOption : UserControl, IUIAppColorSet, IPrintOptionSetContrl
    {
        /// <summary>
        /// The option bound by SetItem; it is null when nothing is bound or a non-decimal option
        /// was passed, and then ResetItem does nothing.
        /// </summary>
        neoX_DecimalOption decop = null;
        /// <summary>
        /// True only while SetItem fills the controls; each change handler returns early on it, so
        /// loading an option neither writes half-loaded values back nor raises OptionChanged.
        /// </summary>
        bool isAutoSet = false;

        public DecimalOption()
        {
            InitializeComponent();
        }

        public event EventHandler OptionChanged;

        /// <summary>
        /// Writes the whole control state into the bound option, not just the field that changed.
        /// It then re-derives the three maxima from the stored length (length 3 gives 10^3 − 1 =
        /// 999) and notifies listeners. Decimal values become double, and length and digitLength
        /// are cast to int.
        /// </summary>
        public void ResetItem()
        {
            if (decop == null) return;

            decop.value = (double)valueNumericUpDown.Value;
            decop.length = (int)lengthNumericUpDown.Value;
            decop.min = (double)minNumericUpDown.Value;
            decop.max = (double)maxNumericUpDown.Value;
            decop.startUnit = startUnitTextBox.Text;
            decop.endUnit = endUnitTextBox.Text;
            // Index 1 is the "True" entry and index 0 is "False"; no selection (−1) also stores
            // false.
            decop.isMinus = isMinusComboBox.SelectedIndex == 1;
            decop.viewRange = viewRangeComboBox.SelectedIndex == 1;
            decop.digitLength = (int)digitLengthPartnerNumericUpDown.Value;

            valueNumericUpDown.Maximum = (decimal)(Math.Pow(10, decop.length) - 1);
            minNumericUpDown.Maximum = (decimal)(Math.Pow(10, decop.length) - 1);
            maxNumericUpDown.Maximum = (decimal)(Math.Pow(10, decop.length) - 1);

            // Listeners hear of a change only after the option already holds the new values.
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

        /// <summary>
        /// Binds option only if it is a neoX_DecimalOption; null or any other type unbinds, and the
        /// controls keep showing their last values.
        /// </summary>
        public void SetItem(neoX_Option option)
        {
            neoX_DecimalOption op = option as neoX_DecimalOption;

            if (op == null)
            {
                decop = null;
            }
            else
            {
                isAutoSet = true;

                // The maxima are set before the values, as in NumberOption, so a value up to this option's
                // length fits.
                valueNumericUpDown.Maximum = (decimal)(Math.Pow(10, op.length) - 1);
                minNumericUpDown.Maximum = (decimal)(Math.Pow(10, op.length) - 1);
                maxNumericUpDown.Maximum = (decimal)(Math.Pow(10, op.length) - 1);
                valueNumericUpDown.Value = (decimal)op.value;
                minNumericUpDown.Value = (decimal)op.min;
                maxNumericUpDown.Value = (decimal)op.max;
                // The maxima were already computed from op.length above, so loading the length box
                // needs no further work, and its handler is skipped under isAutoSet anyway.
                lengthNumericUpDown.Value = (decimal)op.length;
                startUnitTextBox.Text = op.startUnit;
                endUnitTextBox.Text = op.endUnit;
                isMinusComboBox.SelectedIndex = op.isMinus ? 1 : 0;
                viewRangeComboBox.SelectedIndex = op.viewRange ? 1 : 0;
                digitLengthPartnerNumericUpDown.Value = (decimal)op.digitLength;

                // Decimal places are read back from the digitLength box just loaded; for example,
                // digitLength 2 shows the value, min and max boxes to two places.
                valueNumericUpDown.DecimalPlaces = (int)this.digitLengthPartnerNumericUpDown.Value;
                minNumericUpDown.DecimalPlaces = (int)this.digitLengthPartnerNumericUpDown.Value;
                maxNumericUpDown.DecimalPlaces = (int)this.digitLengthPartnerNumericUpDown.Value;

                // Bound only after every control is filled, so the option is never written during
                // loading.
                decop = op;

                isAutoSet = false;
            }
        }

        private void valueNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            ResetItem();
        }

        /// <summary>
        /// Updates the maxima before ResetItem reads the boxes. When the new cap is below a box's
        /// current Value, NumericUpDown lowers that Value to the cap, so the clamped number is what
        /// gets stored.
        /// </summary>
        private void lengthNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            valueNumericUpDown.Maximum = (decimal)(Math.Pow(10, (double)lengthNumericUpDown.Value) - 1);
            minNumericUpDown.Maximum = (decimal)(Math.Pow(10, (double)lengthNumericUpDown.Value) - 1);
            maxNumericUpDown.Maximum = (decimal)(Math.Pow(10, (double)lengthNumericUpDown.Value) - 1);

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

        /// <summary>
        /// Changes how many fractional places the value, min and max boxes display, then stores
        /// digitLength through ResetItem.
        /// </summary>
        private void digitLengthPartnerNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            valueNumericUpDown.DecimalPlaces = (int)this.digitLengthPartnerNumericUpDown.Value;
            minNumericUpDown.DecimalPlaces = (int)this.digitLengthPartnerNumericUpDown.Value;
            maxNumericUpDown.DecimalPlaces = (int)this.digitLengthPartnerNumericUpDown.Value;

            ResetItem();
        }

        /// <summary>
        /// Focuses the first control whose Tag text equals rst (rst 15 matches maxNumericUpDown)
        /// and outlines it with flagButton. Labels and flagButton have no Tag and never match. When
        /// nothing matches, the flag stays hidden.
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
                    // The red button is grown 2 px beyond each side of the control and sent behind
                    // it, so only a red frame shows around the field.
                    flagButton.Top = con.Top - 2;
                    flagButton.Left = con.Left - 2;
                    flagButton.Width = con.Width + 4;
                    flagButton.Height = con.Height + 4;
                    flagButton.SendToBack();
                    break;
                }
            }
        }

        /// <summary>
        /// Records the entered control's Tag number (12 here) in
        /// PrinterSettingForm.ItemNode.curPos, the same numbers SelectControlByIndex matches; a Tag
        /// that is not an integer leaves curPos unchanged.
        /// </summary>
        private void valueNumericUpDown_Enter(object sender, EventArgs e)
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
        /// Same pattern as valueNumericUpDown_Enter; this box's Tag is 13.
        /// </summary>
        private void lengthNumericUpDown_Enter(object sender, EventArgs e)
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

        private void minNumericUpDown_Enter(object sender, EventArgs e)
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

        private void maxNumericUpDown_Enter(object sender, EventArgs e)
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

        private void startUnitTextBox_Enter(object sender, EventArgs e)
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

        private void endUnitTextBox_Enter(object sender, EventArgs e)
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

        private void isMinusComboBox_Enter(object sender, EventArgs e)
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

        private void viewRangeComboBox_Enter(object sender, EventArgs e)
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
        /// Last of the matching Enter handlers; it records Tag 20.
        /// </summary>
        private void digitLengthPartnerNumericUpDown_Enter(object sender, EventArgs e)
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
    }
}
