/*
 * Property panel for a line item. The constructor adds a line-type list and a width field limited
 * to 1–255. Init binds a LineItem, and LoadDetail and SaveDetail copy values between those
 * controls and the item's lineType and lineWidth.
 */
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 線項目のプロパティパネル
    /// </summary>
    public class LineProperty : ItemPropertyBase
    {
        protected LineItem line = null;
        private ComboBox lineTypeComboBox;
        private NumericUpDown lineWidthNumericUpDown;

        public LineProperty() : base(false, false, false)
        {
            lineTypeComboBox = AddComboBox("線種", "実線", "点線", "破線", "一点鎖線");
            lineWidthNumericUpDown = AddNumeric("線幅", 1, 255);
            ResetUI(UIAPPSettingManager.Setting);
        }

        public void Init(LineItem l)
        {
            line = l;
            InitItem(l);
        }

        protected override void LoadDetail()
        {
            // The list index is used directly as the LineType value, so the order of the list
            // entries must match the enum.
            lineTypeComboBox.SelectedIndex = (int)line.item.lineType;
            SetValue(lineWidthNumericUpDown, line.item.lineWidth);
        }

        protected override void SaveDetail()
        {
            // Index -1 means nothing is selected, so the current line type is kept.
            if (lineTypeComboBox.SelectedIndex >= 0) line.item.lineType = (LineType)lineTypeComboBox.SelectedIndex;
            // The 1–255 range of the numeric field keeps this byte cast in range.
            line.item.lineWidth = (byte)lineWidthNumericUpDown.Value;
        }
    }
}
