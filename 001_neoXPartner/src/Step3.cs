/*
 * Edits a Step3Option holding the employee number settings: whether numbers are used, their
 * length, zero padding, and whether a manager number is needed for max-discount-limit or new-price
 * entry. Init or InitEx copies the option into the controls while autoSetManagerNo is set, so the
 * manager and price handlers ignore those programmatic changes. After that, each handler writes
 * user edits straight back into the option. The manager box drives both price boxes, and clearing
 * both price boxes clears the manager box in turn.
 */
using System;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class Step3 : UserControl,IUIAppColorSet
    {
        /// <summary>
        /// The setter replaces the option object; InitEx reads whatever is assigned here, while
        /// Init swaps in a fresh default instance.
        /// </summary>
        public Step3Option Option { get { return option; } set { option = value; } }
        private Step3Option option = new Step3Option();
        /// <summary>
        /// True only while Init or InitEx set the manager and price boxes themselves. The manager,
        /// max-price and new-price handlers return early while it is set, so loading an option with
        /// only IsMaxPriceUser does not let managerCheckBox_CheckedChanged tick the new-price box
        /// too.
        /// </summary>
        private bool autoSetManagerNo = false;
        public Step3()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds a new default Step3Option, so any value assigned through Option beforehand is not
        /// used here. Init never sets hasUserNoCheckBox and only ever sets the price boxes to true,
        /// so boxes already checked stay checked.
        /// </summary>
        public void Init()
        {
            option = new Step3Option();
            if (!option.HasUserNo)
            {
                userNoLengthNumericUpDown.Enabled = false;
                isFullZeroCheckBox.Checked = false;
                isFullZeroCheckBox.Enabled = false;
                managerCheckBox.Checked = false;
                managerCheckBox.Enabled = false;
            }
            else
            {
                userNoLengthNumericUpDown.Enabled = true;
                userNoLengthNumericUpDown.Value = option.UserNoLength;
                isFullZeroCheckBox.Enabled = true;
                isFullZeroCheckBox.Checked = option.IsFullZero;
                maxPriceCheckBox.Enabled = true;
                autoSetManagerNo = true;
                if (option.IsMaxPriceUser)
                {
                    maxPriceCheckBox.Checked = true;
                    managerCheckBox.Checked = true;
                }
                if (option.IsNewPriceUser)
                {
                    newPriceCheckBox.Checked = true;
                    managerCheckBox.Checked = true;
                }
                autoSetManagerNo = false;
            }
            ResetUI(UIAPPSettingManager.Setting);
        }
        /// <summary>
        /// Loads the current option without replacing it. Unlike Init, it first clears all three
        /// manager-related boxes, so only the option's flags turn them back on; with neither flag
        /// set, the price boxes end unchecked and disabled. Changing hasUserNoCheckBox fires its
        /// handler, which writes HasUserNo back and toggles the dependent controls.
        /// </summary>
        public void InitEx()
        {
            if (!option.HasUserNo)
            {
                userNoLengthNumericUpDown.Enabled = false;
                isFullZeroCheckBox.Checked = false;
                isFullZeroCheckBox.Enabled = false;
                managerCheckBox.Checked = false;
                managerCheckBox.Enabled = false;
                hasUserNoCheckBox.Checked = false;
            }
            else
            {
                hasUserNoCheckBox.Checked = true;
                userNoLengthNumericUpDown.Enabled = true;
                userNoLengthNumericUpDown.Value = option.UserNoLength;
                isFullZeroCheckBox.Enabled = true;
                isFullZeroCheckBox.Checked = option.IsFullZero;
                maxPriceCheckBox.Enabled = true;
                autoSetManagerNo = true;
                maxPriceCheckBox.Checked = false;
                newPriceCheckBox.Checked = false;
                managerCheckBox.Checked = false;
                if (option.IsMaxPriceUser)
                {
                    maxPriceCheckBox.Checked = true;
                    managerCheckBox.Checked = true;
                }
                if (option.IsNewPriceUser)
                {
                    newPriceCheckBox.Checked = true;
                    managerCheckBox.Checked = true;
                }

                if (!managerCheckBox.Checked)
                {
                    newPriceCheckBox.Enabled = false;
                    maxPriceCheckBox.Enabled = false;
                }
                autoSetManagerNo = false;
            }

            // Runs last so it overrides the enabling above; the loaded checkbox state stays, and
            // only editing is blocked.
            if (!option.EnableModifyUserNo)
            {
                hasUserNoCheckBox.Enabled = false;
                userNoLengthNumericUpDown.Enabled = false;
            }
        }

        /// <summary>
        /// Copies the price flags again, because the price handlers skip writing them while Init or
        /// InitEx set the boxes. Always returns true.
        /// </summary>
        public bool DoOk()
        {
            option.IsNewPriceUser = newPriceCheckBox.Checked;
            option.IsMaxPriceUser = maxPriceCheckBox.Checked;
            return true;
        }

        /// <summary>
        /// Each price box change here fires its own handler, which stores the flag. When
        /// unchecking, the second cleared box sets managerCheckBox.Checked to false, which is
        /// already false, so no further event follows.
        /// </summary>
        private void managerCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (autoSetManagerNo) return;
            if (managerCheckBox.Checked)
            {
                maxPriceCheckBox.Enabled = true;
                newPriceCheckBox.Enabled = true;
                maxPriceCheckBox.Checked = true;
                newPriceCheckBox.Checked = true;
            }
            else
            {
                maxPriceCheckBox.Checked = false;
                newPriceCheckBox.Checked = false;
                maxPriceCheckBox.Enabled = false;
                newPriceCheckBox.Enabled = false;
            }
        }

        private void userNoLengthNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            option.UserNoLength = (int)userNoLengthNumericUpDown.Value;
        }

        private void isFullZeroCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            option.IsFullZero = isFullZeroCheckBox.Checked;
        }

        private void maxPriceCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (autoSetManagerNo) return;
            option.IsMaxPriceUser = maxPriceCheckBox.Checked;
            // Example: with the new-price box already clear, unticking max price leaves neither
            // box checked, so the manager box is cleared; its handler then disables both price
            // boxes.
            if (!newPriceCheckBox.Checked && !maxPriceCheckBox.Checked)
            {
                managerCheckBox.Checked = false;
            }
        }

        private void newPriceCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (autoSetManagerNo) return;
            option.IsNewPriceUser = newPriceCheckBox.Checked;
            if (!newPriceCheckBox.Checked && !maxPriceCheckBox.Checked)
            {
                managerCheckBox.Checked = false;
            }
        }

        /// <summary>
        /// Turning numbers off clears the zero-padding and manager boxes before disabling them, and
        /// their handlers cascade to the option's flags. Turning numbers on only re-enables these
        /// boxes and leaves them unchecked.
        /// </summary>
        private void hasUserNoCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            bool isChecked = hasUserNoCheckBox.Checked;

            userNoLengthNumericUpDown.Enabled = isChecked;
            if (!isChecked)
            {
                isFullZeroCheckBox.Checked = isChecked;
                managerCheckBox.Checked = isChecked;
            }
            isFullZeroCheckBox.Enabled = isChecked;
            managerCheckBox.Enabled = isChecked;
            option.HasUserNo = isChecked;
        }
        /// <summary>
        /// Applies the shared colour and font setting to this panel and the controls in groupBox1;
        /// Init calls it last.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetControls(groupBox1);
            setting.SetFont(this);
        }
    }    
}
