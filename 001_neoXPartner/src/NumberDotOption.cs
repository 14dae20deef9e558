/*
 * Keeps one text option value in step with a text box. SetItem loads a matching option while
 * isAutoSet mutes TextChanged. After that, every change to the text, one keystroke at a time,
 * writes the whole string into the option and raises OptionChanged. Entering the box stores its
 * Tag number as the shared position PrinterSettingForm.ItemNode.curPos, and SelectControlByIndex
 * reads the same numbers back to refocus the box and frame it in red.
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
    public partial class NumberDotOption : UserControl, IUIAppColorSet, IPrintOptionSetContrl
	{
        public event EventHandler OptionChanged;

        //Members

        private neoX_NumberDotOption ndop = null;
        /// <summary>
        /// Set only around the Text assignment in SetItem. Without it, loading an option would
        /// write the text into the option that was loaded before and raise OptionChanged.
        /// </summary>
        private bool isAutoSet = false;

        //Methods
        #region 

        public NumberDotOption()
		{
			InitializeComponent();
		}
        public void ResetItem()
        {
            if (ndop == null) return;
            // The text is stored as typed, with no parsing or checks, and an empty box stores an
            // empty string.
            ndop.value = valueTextBox.Text;


            if (OptionChanged != null)
            {
                OptionChanged(this, EventArgs.Empty);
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
            neoX_NumberDotOption op = option as neoX_NumberDotOption;
            if (op == null)
            {
                // A non-matching option detaches the control, and the old text stays visible.
                ndop = null;
            }
            else
            {
                isAutoSet = true;

                valueTextBox.Text = op.value;


                ndop = op;
                isAutoSet = false;

            }

        }

        private void valueTextBox_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            ResetItem();
        }

        public void SelectControlByIndex(int rst)
        {

            // Hiding the flag first leaves no frame when rst matches no Tag; the loop stops at the
            // first match.
            flagButton.Visible = false;
            foreach (Control c in this.Controls)
            {
                if (c.Tag != null && c.Tag.ToString() == rst.ToString())
                {
                    c.Select();
                    c.Focus();
                    flagButton.Visible = true;
                    // The flag grows 2 pixels past the control on every side and goes behind it,
                    // so a red outline shows around the box.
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

        private void valueTextBox_Enter(object sender, EventArgs e)
        {
            Control c = sender as Control;
            if (c.Tag != null)
            {
                int rst;
                if (int.TryParse(c.Tag.ToString(), out rst))
                {
                    // A Tag that does not parse as an integer leaves the stored position
                    // unchanged.
                    PrinterSettingForm.ItemNode.curPos = rst;
                }
            }
        }
    }
}
