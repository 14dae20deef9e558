/*
 * Edits the line type, width, fill and border printing of a list of line items. Init loads the
 * first item's values into the inputs under the isAutoSet guard. Each later user change runs
 * SetProperty, which writes the inputs to every item and then applies them to the layout through
 * ItemFont.ApplyToLayout. Fill and border inputs are enabled only when editing is allowed and
 * every item is a non-Line shape.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Property editor of one or more line/rectangle items: line type, line width, fill and
    /// whether the border is printed. SetProperty writes the inputs to every line, then the
    /// layout is redrawn and an undo step taken.
    /// </summary>
    public class itemLine : UserControl, ICheckPropertyData, IUIAppColorSet
    {
        public Control owner = null;
        public EncodeTransfer et = null;
        /// <summary>Set when shown in the small property form.</summary>
        public bool isSmallPro = false;

        private List<LineItem> lines = new List<LineItem>();
        /// <summary>
        /// True while Init fills the inputs, so the change events it raises do not write back to
        /// the items.
        /// </summary>
        private bool isAutoSet = false;
        /// <summary>
        /// True when every item in lines is something other than a plain line; it gates the fill
        /// and border inputs.
        /// </summary>
        private bool isRect = false;
        private PartnerComboBox lineTypeComboBox = new PartnerComboBox();
        private PartnerNumericUpDown lineWidthNumericUpDown = new PartnerNumericUpDown();
        private PartnerComboBox fillComboBox = new PartnerComboBox();
        private CheckBox notPrintBorderCheckBox = new CheckBox();

        public itemLine()
        {
            lineTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            lineTypeComboBox.Items.AddRange(new object[] { "実線", "点線", "破線", "一点鎖線" });
            fillComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            fillComboBox.Items.AddRange(new object[] { "白", "ドット", "斜線1", "斜線2", "網", "黒" });
            lineWidthNumericUpDown.Minimum = 1;
            lineWidthNumericUpDown.Maximum = 255;
            notPrintBorderCheckBox.Text = "枠線を印字しない";
            // Rows are stacked 30 pixels apart starting at y = 6: captions at 6, 36 and 66, the
            // checkbox at 96, and a height of 96 + 30 = 126.
            int y = 6;
            Row("線種", lineTypeComboBox, ref y);
            Row("線幅", lineWidthNumericUpDown, ref y);
            Row("塗りつぶし", fillComboBox, ref y);
            notPrintBorderCheckBox.SetBounds(8, y, 300, 24);
            Controls.Add(notPrintBorderCheckBox);
            lineTypeComboBox.SelectedIndexChanged += Value_Changed;
            lineWidthNumericUpDown.ValueChanged += Value_Changed;
            fillComboBox.SelectedIndexChanged += Value_Changed;
            notPrintBorderCheckBox.CheckedChanged += Value_Changed;
            Size = new Size(400, y + 30);
        }

        private void Row(string caption, Control c, ref int y)
        {
            Label l = new Label() { Text = caption, AutoSize = false };
            l.SetBounds(8, y + 3, 100, 20);
            c.SetBounds(112, y, 200, 24);
            Controls.Add(l);
            Controls.Add(c);
            y += 30;
        }

        public LayoutItemBase itemChange
        {
            // The first item stands for a multiple selection; the value is null when nothing is
            // loaded.
            get { return lines.Count > 0 ? lines[0] : null; }
        }

        public void Init(List<LineItem> items)
        {
            lines = items ?? new List<LineItem>();
            // An empty list leaves the inputs and their enabled state as they were.
            if (lines.Count == 0) return;
            neoXLineItem l = lines[0].item;
            isAutoSet = true;
            // An out-of-range stored value falls back to index 0, so the combo box always gets a
            // valid index.
            lineTypeComboBox.SelectedIndex = (int)l.lineType >= 0 && (int)l.lineType < lineTypeComboBox.Items.Count ? (int)l.lineType : 0;
            // A stored width of 0 is shown as 1, the input's Minimum.
            lineWidthNumericUpDown.Value = Math.Max(1, (int)l.lineWidth);
            fillComboBox.SelectedIndex = (int)l.fillType < fillComboBox.Items.Count ? (int)l.fillType : 0;
            isRect = lines.TrueForAll(x => x.item.lineItemType != LineItemType.Line);
            notPrintBorderCheckBox.Checked = l.isNotPrintOutBorder;
            isAutoSet = false;
            SetReadOnlyUI();
        }

        private void Value_Changed(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            SetProperty(sender as Control);
        }

        public bool CheckData(bool isShowMsg = true)
        {
            return lines.Count > 0;
        }

        public void SetProperty(Control sender, bool isCallOSet = true)
        {
            if (lines.Count == 0) return;
            foreach (LineItem l in lines)
            {
                // Math.Max maps an unselected combo box (index -1) to 0.
                l.item.lineType = (LineType)Math.Max(0, lineTypeComboBox.SelectedIndex);
                l.item.lineWidth = (byte)lineWidthNumericUpDown.Value;
                // Plain lines keep their fill and border flag; only the other shapes take these
                // values.
                if (l.item.lineItemType != LineItemType.Line)
                {
                    l.item.fillType = (FillType)Math.Max(0, fillComboBox.SelectedIndex);
                    l.item.isNotPrintOutBorder = notPrintBorderCheckBox.Checked;
                }
            }
            // Passing false lets a caller update the items without applying them to the layout
            // yet.
            if (isCallOSet) ItemFont.ApplyToLayout(lines, et);
        }

        public void SetReadOnlyUI()
        {
            bool edit = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
            foreach (Control c in Controls) c.Enabled = edit;
            // The loop above enabled every child; fill and border are then limited to selections
            // in which every item is a non-Line shape.
            fillComboBox.Enabled = edit && isRect;
            notPrintBorderCheckBox.Enabled = edit && isRect;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            setting.SetControls(this);
            setting.SetFont(this);
        }
    }
}
