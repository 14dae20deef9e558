/*
 * Property panel for a text item that loads and saves alignment, half-to-full width conversion and
 * zero padding to and from text.item. A text item's alignment is optional: when item.align is
 * null, the combo box is disabled and the value is left untouched. The panel also keeps a copy of
 * the owning child layout, which ResaveOldlyt refreshes.
 */
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// テキスト項目のプロパティパネル
    /// </summary>
    public class TextProperty : ItemPropertyBase
    {
        private TextItem text = null;
        /// <summary>
        /// A copy of text.owner that this panel owns; ResaveOldlyt disposes the previous copy
        /// before replacing it.
        /// </summary>
        private ChildLayout oldclyt = null;
        private ComboBox alignComboBox;
        private CheckBox halfToFullCheckBox;
        private CheckBox zeroAlignCheckBox;

        public TextProperty()
        {
            alignComboBox = AddComboBox("横位置", "左", "右", "中央", "均等", "両端");
            halfToFullCheckBox = AddCheckBox("半角を全角に変換する");
            zeroAlignCheckBox = AddCheckBox("数字は桁数まで0で埋める");
            ResetUI(UIAPPSettingManager.Setting);
        }

        public void Init(TextItem t)
        {
            text = t;
            InitItem(t);
        }

        protected override void LoadDetail()
        {
            alignComboBox.Enabled = text.item.align != null;
            if (text.item.align != null) alignComboBox.SelectedIndex = (int)text.item.align.align;
            halfToFullCheckBox.Checked = text.item.isHalfToFull;
            zeroAlignCheckBox.Checked = text.item.isZeroAlignWhenNumber;
        }

        protected override void SaveDetail()
        {
            if (text.item.align != null && alignComboBox.SelectedIndex >= 0) text.item.align.align = (HorAlign)alignComboBox.SelectedIndex;
            text.item.isHalfToFull = halfToFullCheckBox.Checked;
            text.item.isZeroAlignWhenNumber = zeroAlignCheckBox.Checked;
        }

        /// <summary>
        /// 項目の属する子レイアウトの写しを取り直す（前の写しは破棄する）
        /// </summary>
        public void ResaveOldlyt()
        {
            if (oldclyt != null) oldclyt.Dispose();
            // When no item has been set, the old copy is only dropped and the field becomes null.
            oldclyt = text != null ? text.owner.Copy() : null;
        }
    }
}
