/*
 * Property panel for a line item drawn as a rectangle, covering line type, line width from 1 to
 * 255, fill pattern, and an option to skip the border. Init stores the item, then LoadDetail and
 * SaveDetail copy these settings between the item and the controls. Combo indexes are cast
 * directly to LineType and FillType, so each list's order must follow its enum.
 */
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 矩形（線項目の矩形）のプロパティパネル
    /// </summary>
    public class RectangleProperty : ItemPropertyBase
    {
        private LineItem rect = null;
        private ComboBox lineTypeComboBox;
        private NumericUpDown lineWidthNumericUpDown;
        private ComboBox fillComboBox;
        private CheckBox noBorderCheckBox;

        public RectangleProperty() : base(false, false, false)
        {
            lineTypeComboBox = AddComboBox("線種", "実線", "点線", "破線", "一点鎖線");
            // The 1 to 255 range exactly fits the byte cast in SaveDetail.
            lineWidthNumericUpDown = AddNumeric("線幅", 1, 255);
            fillComboBox = AddComboBox("塗りつぶし", "白", "ドット", "斜線1", "斜線2", "網", "黒");
            noBorderCheckBox = AddCheckBox("枠線を印字しない");
            ResetUI(UIAPPSettingManager.Setting);
        }

        public void Init(LineItem r)
        {
            rect = r;
            InitItem(r);
        }

        protected override void LoadDetail()
        {
            lineTypeComboBox.SelectedIndex = (int)rect.item.lineType;
            SetValue(lineWidthNumericUpDown, rect.item.lineWidth);
            fillComboBox.SelectedIndex = (int)rect.item.fillType;
            noBorderCheckBox.Checked = rect.item.isNotPrintOutBorder;
        }

        protected override void SaveDetail()
        {
            // An index of -1 keeps the stored line type; the fill check below works the same way.
            if (lineTypeComboBox.SelectedIndex >= 0) rect.item.lineType = (LineType)lineTypeComboBox.SelectedIndex;
            rect.item.lineWidth = (byte)lineWidthNumericUpDown.Value;
            if (fillComboBox.SelectedIndex >= 0) rect.item.fillType = (FillType)fillComboBox.SelectedIndex;
            rect.item.isNotPrintOutBorder = noBorderCheckBox.Checked;
        }
    }
}
