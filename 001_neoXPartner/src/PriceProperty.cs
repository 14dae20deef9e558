/*
 * Property panel for a price item, covering alignment, comma grouping, printing of zero prices, a
 * leading yen mark and 0 to 3 decimal places. Init must supply the item before LoadDetail or
 * SaveDetail runs. Those two copy each setting between the item's fields and the controls, casting
 * the alignment index to HorAlign.
 */
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 価格項目のプロパティパネル
    /// </summary>
    public class PriceProperty : ItemPropertyBase
    {
        protected PriceItem price = null;
        private ComboBox alignComboBox;
        private CheckBox commaCheckBox;
        private CheckBox zeroPriceCheckBox;
        private CheckBox markCheckBox;
        private NumericUpDown decimalNumericUpDown;

        public PriceProperty()
        {
            alignComboBox = AddComboBox("横位置", "左", "右", "中央", "均等", "両端");
            commaCheckBox = AddCheckBox("3桁ごとにカンマを入れる");
            zeroPriceCheckBox = AddCheckBox("0円を印字する");
            markCheckBox = AddCheckBox("価格の前に円マークを印字する");
            // This 0 to 3 range is what keeps the byte cast in SaveDetail from overflowing.
            decimalNumericUpDown = AddNumeric("小数点以下の桁数", 0, 3);
            ResetUI(UIAPPSettingManager.Setting);
        }

        public void Init(PriceItem p)
        {
            price = p;
            InitItem(p);
        }

        protected override void LoadDetail()
        {
            alignComboBox.SelectedIndex = (int)price.item.align.align;
            commaCheckBox.Checked = price.item.isInsertComma;
            zeroPriceCheckBox.Checked = price.item.isPrintZeroPrice;
            markCheckBox.Checked = price.item.isMarkBeforePrice;
            SetValue(decimalNumericUpDown, price.item.decimalBit);
        }

        protected override void SaveDetail()
        {
            // With nothing selected (-1), the stored alignment is kept; otherwise the list
            // position becomes the HorAlign value.
            if (alignComboBox.SelectedIndex >= 0) price.item.align.align = (HorAlign)alignComboBox.SelectedIndex;
            price.item.isInsertComma = commaCheckBox.Checked;
            price.item.isPrintZeroPrice = zeroPriceCheckBox.Checked;
            price.item.isMarkBeforePrice = markCheckBox.Checked;
            // The spinner caps the value at 3, so the byte cast keeps it whole; for example, 2 is
            // stored as 2.
            price.item.decimalBit = (byte)decimalNumericUpDown.Value;
        }
    }
}
