/*
 * Property panel for the user part of a discount item, copying alignment, half-to-full conversion
 * and zero filling between the controls and disc.item.user.
 */
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 割引項目（担当者番号）のプロパティパネル
    /// </summary>
    public class DiscUserProperty : ItemPropertyBase
    {
        private DiscountItem disc = null;
        private ComboBox alignComboBox;
        private CheckBox halfToFullCheckBox;
        private CheckBox fullZeroCheckBox;
        private CheckBox cancelFullZeroPrintCheckBox;

        public DiscUserProperty() : base(false, true, true)
        {
            alignComboBox = AddComboBox("横位置", "左", "右", "中央", "均等", "両端");
            halfToFullCheckBox = AddCheckBox("半角を全角に変換する");
            fullZeroCheckBox = AddCheckBox("桁数まで0で埋める");
            // Zero filling and its cancel for printing are separate flags; each box is stored as
            // shown, with no dependency between them.
            cancelFullZeroPrintCheckBox = AddCheckBox("印字では0埋めしない");
            ResetUI(UIAPPSettingManager.Setting);
        }

        public void Init(DiscountItem d)
        {
            disc = d;
            InitItem(d);
        }

        protected override void LoadDetail()
        {
            neoXDiscountItem.DiscUser u = disc.item.user;
            // The list index is the HorAlign value itself, so the entries must follow that enum's
            // numbering.
            alignComboBox.SelectedIndex = (int)u.align.align;
            halfToFullCheckBox.Checked = u.isShiftHalfToFull;
            fullZeroCheckBox.Checked = u.isFullZero;
            cancelFullZeroPrintCheckBox.Checked = u.isCancelFullZeroPrint;
        }

        protected override void SaveDetail()
        {
            neoXDiscountItem.DiscUser u = disc.item.user;
            // An empty selection keeps the stored alignment.
            if (alignComboBox.SelectedIndex >= 0) u.align.align = (HorAlign)alignComboBox.SelectedIndex;
            u.isShiftHalfToFull = halfToFullCheckBox.Checked;
            u.isFullZero = fullZeroCheckBox.Checked;
            u.isCancelFullZeroPrint = cancelFullZeroPrintCheckBox.Checked;
        }
    }
}
