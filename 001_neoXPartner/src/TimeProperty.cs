/*
 * Property panel for a time item. The constructor builds the controls. Init stores the
 * DateTimeItem and passes it to InitItem, so `time` is null until Init has run. LoadDetail copies
 * the item's hour settings and flags into the controls, and SaveDetail writes them back.
 */
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 時刻項目のプロパティパネル
    /// </summary>
    public class TimeProperty : ItemPropertyBase
    {
        private DateTimeItem time = null;
        private TextBox formatTextBox;
        private ComboBox systemComboBox;
        private CheckBox numberFullCheckBox;
        private CheckBox adjustCheckBox;
        private ComboBox adjustUnitComboBox;

        public TimeProperty()
        {
            formatTextBox = AddTextBox("書式");
            formatTextBox.Validated += (s, e) => SetProperty(formatTextBox, true);
            // The order of these entries must match the TimeSystem numbering, because LoadDetail
            // and SaveDetail cast SelectedIndex to and from the enum directly.
            systemComboBox = AddComboBox("表記", "24時間", "12時間", "AM/PM", "午前/午後");
            numberFullCheckBox = AddCheckBox("数字を桁数まで0で埋める");
            adjustCheckBox = AddCheckBox("時刻を調整する");
            // The same rule applies here: positions 0 and 1 must match the TimeAdjustUnit values.
            adjustUnitComboBox = AddComboBox("調整単位", "時", "分");
            ResetUI(UIAPPSettingManager.Setting);
        }

        public void Init(DateTimeItem t)
        {
            time = t;
            InitItem(t);
        }

        protected override void LoadDetail()
        {
            neoXItemHour h = time.item.hour;
            // A null format shows as an empty box, so SaveDetail stores an empty string in its
            // place.
            formatTextBox.Text = h.format ?? "";
            systemComboBox.SelectedIndex = (int)h.timeSystem;
            numberFullCheckBox.Checked = time.item.isNumberFull;
            adjustCheckBox.Checked = time.item.isAdjust;
            adjustUnitComboBox.SelectedIndex = (int)h.adjustUnit;
            adjustUnitComboBox.Enabled = time.item.isAdjust;
        }

        protected override void SaveDetail()
        {
            neoXItemHour h = time.item.hour;
            h.format = formatTextBox.Text;
            // SelectedIndex is -1 when nothing is chosen; the guard keeps the stored value in that
            // case.
            if (systemComboBox.SelectedIndex >= 0) h.timeSystem = (TimeSystem)systemComboBox.SelectedIndex;
            time.item.isNumberFull = numberFullCheckBox.Checked;
            time.item.isAdjust = adjustCheckBox.Checked;
            if (adjustUnitComboBox.SelectedIndex >= 0) h.adjustUnit = (TimeAdjustUnit)adjustUnitComboBox.SelectedIndex;
            // After a save the unit combo is editable only while adjustment is checked, the same
            // rule LoadDetail applies.
            adjustUnitComboBox.Enabled = adjustCheckBox.Checked;
        }
    }
}
