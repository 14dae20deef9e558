/*
 * Property panel for the original or discounted price part of a discount item, choosing which of
 * the two from the item's type.
 */
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 割引項目（元価格・割引後価格）のプロパティパネル
    /// </summary>
    public class DiscPriceProperty : ItemPropertyBase
    {
        private DiscountItem disc = null;
        private ComboBox alignComboBox;
        private CheckBox commaCheckBox;
        private CheckBox markCheckBox;

        public DiscPriceProperty() : base(false, true, true)
        {
            alignComboBox = AddComboBox("横位置", "左", "右", "中央", "均等", "両端");
            commaCheckBox = AddCheckBox("3桁ごとにカンマを入れる");
            markCheckBox = AddCheckBox("価格の前に円マークを印字する");
            ResetUI(UIAPPSettingManager.Setting);
        }

        public void Init(DiscountItem d)
        {
            disc = d;
            // Must run before loading, since Price reads disc.
            InitItem(d);
        }

        private neoXDiscountItem.DiscPrice Price
        {
            // NewPrice selects newPrice; every other type falls back to oldPrice.
            get { return disc.item.type == DiscountItemType.NewPrice ? disc.item.newPrice : disc.item.oldPrice; }
        }

        protected override void LoadDetail()
        {
            // The list index is the HorAlign value itself, so the five entries must follow that
            // enum's numbering.
            alignComboBox.SelectedIndex = (int)Price.align.align;
            commaCheckBox.Checked = Price.isInsertComma;
            markCheckBox.Checked = Price.isMarkBeforePrice;
        }

        protected override void SaveDetail()
        {
            // With no selection the stored alignment is kept.
            if (alignComboBox.SelectedIndex >= 0) Price.align.align = (HorAlign)alignComboBox.SelectedIndex;
            Price.isInsertComma = commaCheckBox.Checked;
            Price.isMarkBeforePrice = markCheckBox.Checked;
        }
    }
}
