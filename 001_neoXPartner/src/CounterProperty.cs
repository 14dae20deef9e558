/*
 * Property panel for a counter item. Init stores the item and hands it to the base panel;
 * LoadDetail copies its counter settings into the controls, and SaveDetail copies them back. The
 * head and tail text boxes also call SetProperty once their input has passed validation.
 */
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// カウンター（枚数）項目のプロパティパネル
    /// </summary>
    public class CounterProperty : ItemPropertyBase
    {
        private CounterItem counter = null;
        private ComboBox typeComboBox;
        private ComboBox alignComboBox;
        private CheckBox zeroAlignCheckBox;
        private TextBox headTextBox;
        private TextBox tailTextBox;

        public CounterProperty() : base(false, true, true)
        {
            typeComboBox = AddComboBox("種類", "印刷済み枚数", "残り枚数", "総枚数");
            alignComboBox = AddComboBox("横位置", "左", "右", "中央", "均等", "両端");
            zeroAlignCheckBox = AddCheckBox("桁数まで0で埋める");
            headTextBox = AddTextBox("前に付ける文字");
            headTextBox.Validated += (s, e) => SetProperty(headTextBox, true);
            tailTextBox = AddTextBox("後に付ける文字");
            tailTextBox.Validated += (s, e) => SetProperty(tailTextBox, true);
            ResetUI(UIAPPSettingManager.Setting);
        }

        /// <summary>
        /// Both overrides dereference the counter field, which starts null, so this must run before
        /// the base panel loads or saves details.
        /// </summary>
        public void Init(CounterItem c)
        {
            counter = c;
            InitItem(c);
        }

        protected override void LoadDetail()
        {
            // The combo entries follow the order of the CounterType and HorAlign values, so each
            // enum value is used directly as the list index.
            typeComboBox.SelectedIndex = (int)counter.item.coutner.type;
            alignComboBox.SelectedIndex = (int)counter.item.align.align;
            zeroAlignCheckBox.Checked = counter.item.coutner.isZeroAlign;
            headTextBox.Text = counter.item.coutner.headChar;
            tailTextBox.Text = counter.item.coutner.tailChar;
        }

        protected override void SaveDetail()
        {
            // An index of -1 means nothing is selected, and the stored value is then left as it
            // was.
            if (typeComboBox.SelectedIndex >= 0) counter.item.coutner.type = (CounterType)typeComboBox.SelectedIndex;
            if (alignComboBox.SelectedIndex >= 0) counter.item.align.align = (HorAlign)alignComboBox.SelectedIndex;
            counter.item.coutner.isZeroAlign = zeroAlignCheckBox.Checked;
            counter.item.coutner.headChar = headTextBox.Text;
            counter.item.coutner.tailChar = tailTextBox.Text;
        }
    }
}
