/*
 * Property panel for the price-off or percent-off part of a discount item. Sub picks percentSub
 * for PercentDisc and priceSub for every other type, and both LoadDetail and SaveDetail go through
 * it.
 */
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 割引項目（値引額・割引率）のプロパティパネル
    /// </summary>
    public class DiscSubProperty : ItemPropertyBase
    {
        private DiscountItem disc = null;
        private ComboBox alignComboBox;
        private CheckBox commaCheckBox;
        private CheckBox halfCheckBox;
        private CheckBox kanjiPercentCheckBox;
        private CheckBox noMarkCheckBox;
        private TextBox tailTextBox;

        public DiscSubProperty() : base(false, true, true)
        {
            alignComboBox = AddComboBox("横位置", "左", "右", "中央", "均等", "両端");
            commaCheckBox = AddCheckBox("3桁ごとにカンマを入れる");
            halfCheckBox = AddCheckBox("50%を「半額」と印字する");
            kanjiPercentCheckBox = AddCheckBox("割引率を漢字（割）で印字する");
            noMarkCheckBox = AddCheckBox("記号を印字しない");
            tailTextBox = AddTextBox("後に付ける文字");
            // The suffix is stored once the text box is validated rather than on each keystroke.
            tailTextBox.Validated += (s, e) => SetProperty(tailTextBox, true);
            ResetUI(UIAPPSettingManager.Setting);
        }

        public void Init(DiscountItem d)
        {
            disc = d;
            InitItem(d);
        }

        private neoXDiscountItem.DiscSub Sub
        {
            get { return disc.item.type == DiscountItemType.PercentDisc ? disc.item.percentSub : disc.item.priceSub; }
        }

        protected override void LoadDetail()
        {
            // The list index is the HorAlign value itself, so the entries must follow that enum's
            // numbering.
            alignComboBox.SelectedIndex = (int)Sub.align.align;
            commaCheckBox.Checked = Sub.isInsertComma;
            halfCheckBox.Checked = Sub.isPrintHalfWhenFiftyPercent;
            kanjiPercentCheckBox.Checked = Sub.isPrintKanjiPercent;
            noMarkCheckBox.Checked = Sub.isNotPrintMark;
            tailTextBox.Text = Sub.tail;
            bool percent = disc.item.type == DiscountItemType.PercentDisc;
            // The half-price and kanji options apply only to percent discounts, so they are greyed
            // out otherwise.
            halfCheckBox.Enabled = kanjiPercentCheckBox.Enabled = percent;
        }

        protected override void SaveDetail()
        {
            if (alignComboBox.SelectedIndex >= 0) Sub.align.align = (HorAlign)alignComboBox.SelectedIndex;
            Sub.isInsertComma = commaCheckBox.Checked;
            // These are written back even when disabled, so a price sub keeps whatever the greyed
            // boxes show.
            Sub.isPrintHalfWhenFiftyPercent = halfCheckBox.Checked;
            Sub.isPrintKanjiPercent = kanjiPercentCheckBox.Checked;
            Sub.isNotPrintMark = noMarkCheckBox.Checked;
            Sub.tail = tailTextBox.Text;
        }
    }
}
