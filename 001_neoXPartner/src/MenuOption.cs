/*
 * Keeps one integer option value in step with a numeric box. SetItem loads a matching option while
 * isAutoSet mutes the change handler. After that, each user edit goes through ResetItem, which
 * writes the value back and raises OptionChanged. Entering the box stores its Tag number in
 * PrinterSettingForm.ItemNode.curPos, and SelectControlByIndex uses the same Tag numbers to move
 * focus back to that control and mark it.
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
    public partial class MenuOption : UserControl, IUIAppColorSet ,IPrintOptionSetContrl 
	{
        public event EventHandler OptionChanged;



        //Members

        private neoX_MenuOption menuIt = null;
        /// <summary>
        /// True only while SetItem fills the box, so values the code sets itself are not written
        /// back and do not raise OptionChanged.
        /// </summary>
        private bool isAutoSet = false;

        //Methods
        #region 

        public MenuOption()
		{
			InitializeComponent();
		}
        public void ResetItem()
        {
            if (menuIt == null) return;
            menuIt.value = (int)valueNumericUpDown.Value;

            
            if (OptionChanged!=null)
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
            neoX_MenuOption op = option as neoX_MenuOption;
            if (op==null)
            {
                // An option of another type clears the reference, so later edits write nowhere,
                // while the box keeps its old value.
                menuIt = null;
            }
            else
            {
                isAutoSet = true;

                valueNumericUpDown.Value = op.value;

                
                menuIt = op;
                isAutoSet = false;

            }

        }

        private void valueNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            ResetItem();
        }

        public void SelectControlByIndex(int rst)
        {



            // Hidden first, so no marker remains when no Tag matches.
            flagButton.Visible = false;
            foreach (Control c in this.Controls)
            {
                if (c.Tag!=null && c.Tag.ToString()== rst.ToString() )
                {
                    c.Select();
                    c.Focus();
                    flagButton.Visible = true;
                    // The flag is 2 pixels larger on each side and sent behind the control, so
                    // only a red border shows. For example, the value box at (165,2) sized 557×25
                    // gets a flag at (163,0) sized 561×29.
                    flagButton.Top = c.Top - 2;
                    flagButton.Left = c.Left - 2;
                    flagButton.Width = c.Width + 4;
                    flagButton.Height = c.Height + 4;

                    flagButton.SendToBack();
                    break;
                }
            }


        }

        private void valueNumericUpDown_Enter(object sender, EventArgs e)
        {
            Control c = sender as Control;
            if (c.Tag != null)
            {
                int rst;
                if (int.TryParse(c.Tag.ToString(), out rst))
                {
                    // For example, the value box's Tag "12" becomes position 12, the number
                    // SelectControlByIndex matches to focus it again.
                    PrinterSettingForm.ItemNode.curPos = rst;
                }
            }
        }
        #endregion
    }
}
