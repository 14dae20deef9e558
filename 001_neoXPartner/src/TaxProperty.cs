/*
 * Property panel for a price item with tax. The constructor adds its combo boxes and check boxes
 * to the base panel, and Init stores the PriceItem before passing it to InitItem. The LoadDetail
 * and SaveDetail overrides move values between the controls and price.item, so price must be set
 * through Init before either of them runs.
 */
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 税額・税込/税抜価格項目（税計算付きの価格項目）のプロパティパネル
    /// </summary>
    public class TaxProperty : ItemPropertyBase
    {
        private PriceItem price = null;
        private ComboBox alignComboBox;
        private CheckBox commaCheckBox;
        private CheckBox zeroPriceCheckBox;
        private ComboBox digitComboBox;
        private ComboBox processComboBox;
        private CheckBox notTreaTaxCheckBox;

        public TaxProperty()
        {
            alignComboBox = AddComboBox("横位置", "左", "右", "中央", "均等", "両端");
            commaCheckBox = AddCheckBox("3桁ごとにカンマを入れる");
            zeroPriceCheckBox = AddCheckBox("0円を印字する");
            digitComboBox = AddComboBox("端数処理桁", "指定なし", "小数点後1桁", "小数点後2桁");
            processComboBox = AddComboBox("端数処理", "切捨て", "切上げ", "四捨五入");
            notTreaTaxCheckBox = AddCheckBox("算出価格で端数処理する");
            ResetUI(UIAPPSettingManager.Setting);
        }

        public void Init(PriceItem p)
        {
            price = p;
            InitItem(p);
        }

        /// <summary>
        /// Maps processComboBox rows to DecimalTreament values in the order of its items: 切捨て, 切上げ,
        /// 四捨五入.
        /// </summary>
        private static readonly DecimalTreament[] processes = { DecimalTreament.Strip, DecimalTreament.Carry, DecimalTreament.Round };

        protected override void LoadDetail()
        {
            // The HorAlign value is used directly as the row index, so the five items must stay in
            // HorAlign's order.
            alignComboBox.SelectedIndex = (int)price.item.align.align;
            commaCheckBox.Checked = price.item.isInsertComma;
            zeroPriceCheckBox.Checked = price.item.isPrintZeroPrice;
            // Any value above 2 shows as the last row, so saving writes 2; for example, a stored 3
            // becomes 2 once saved.
            digitComboBox.SelectedIndex = System.Math.Min(2, (int)price.item.tax.priceDigitBit);
            // A digitProcess that is not in processes gives -1 (no selection), and SaveDetail then
            // leaves the stored value as it was.
            processComboBox.SelectedIndex = System.Array.IndexOf(processes, price.item.tax.digitProcess);
            notTreaTaxCheckBox.Checked = price.item.tax.isNotTreaTax;
        }

        protected override void SaveDetail()
        {
            // Each combo box is written back only when a row is selected, so an unselected box
            // keeps the stored value.
            if (alignComboBox.SelectedIndex >= 0) price.item.align.align = (HorAlign)alignComboBox.SelectedIndex;
            price.item.isInsertComma = commaCheckBox.Checked;
            price.item.isPrintZeroPrice = zeroPriceCheckBox.Checked;
            if (digitComboBox.SelectedIndex >= 0) price.item.tax.priceDigitBit = (byte)digitComboBox.SelectedIndex;
            if (processComboBox.SelectedIndex >= 0) price.item.tax.digitProcess = processes[processComboBox.SelectedIndex];
            price.item.tax.isNotTreaTax = notTreaTaxCheckBox.Checked;
        }
    }
}
