/*
 * Property panel for a preset number item, with an alignment list and three check boxes for zero
 * fill, no zero fill when printing, and wide printing. Init stores the item and passes it to
 * InitItem. LoadDetail and SaveDetail then copy each setting between the item and the controls.
 * Both overrides dereference presetNo, so Init must run before either is called.
 */
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// プリセットNo項目のプロパティパネル
    /// </summary>
    public class PresetNoProperty : ItemPropertyBase
    {
        private PresetNoItem presetNo = null;
        private ComboBox alignComboBox;
        private CheckBox fullZeroCheckBox;
        private CheckBox cancelFullZeroPrintCheckBox;
        private CheckBox wideCheckBox;

        public PresetNoProperty() : base(false, true, true)
        {
            // The list order must follow HorAlign, because the selected index is cast straight to
            // and from the enum.
            alignComboBox = AddComboBox("横位置", "左", "右", "中央", "均等", "両端");
            fullZeroCheckBox = AddCheckBox("桁数まで0で埋める");
            cancelFullZeroPrintCheckBox = AddCheckBox("印字では0埋めしない");
            wideCheckBox = AddCheckBox("倍幅で印字する");
            ResetUI(UIAPPSettingManager.Setting);
        }

        public void Init(PresetNoItem p)
        {
            presetNo = p;
            InitItem(p);
        }

        protected override void LoadDetail()
        {
            alignComboBox.SelectedIndex = (int)presetNo.item.align.align;
            fullZeroCheckBox.Checked = presetNo.item.isFullZero;
            cancelFullZeroPrintCheckBox.Checked = presetNo.item.isCancelFullZeroPrint;
            wideCheckBox.Checked = presetNo.item.isPrintWide;
        }

        protected override void SaveDetail()
        {
            // An index of -1 (nothing selected) leaves the stored alignment unchanged.
            if (alignComboBox.SelectedIndex >= 0) presetNo.item.align.align = (HorAlign)alignComboBox.SelectedIndex;
            presetNo.item.isFullZero = fullZeroCheckBox.Checked;
            presetNo.item.isCancelFullZeroPrint = cancelFullZeroPrintCheckBox.Checked;
            presetNo.item.isPrintWide = wideCheckBox.Checked;
        }
    }
}
