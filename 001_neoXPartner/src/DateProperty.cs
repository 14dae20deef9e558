/*
 * Property panel that copies a date item's settings into its controls and back. Init stores the
 * DateTimeItem before calling InitItem, since LoadDetail, SaveDetail and ResetAdjust all read it
 * through the date field. ResetAdjust is public so the adjust settings can be shown again on their
 * own when the item's adjust state changes from outside.
 */
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 日付項目のプロパティパネル
    /// </summary>
    public class DateProperty : ItemPropertyBase
    {
        private DateTimeItem date = null;
        private TextBox formatTextBox;
        private ComboBox weekComboBox;
        private CheckBox weekBracketCheckBox;
        private CheckBox jpnCalenderCheckBox;
        private CheckBox jpnNameCheckBox;
        private CheckBox numberFullCheckBox;
        private CheckBox adjustCheckBox;
        private ComboBox adjustUnitComboBox;

        public DateProperty()
        {
            formatTextBox = AddTextBox("書式");
            // The format is written back only once the text box has been validated, not on each
            // keystroke.
            formatTextBox.Validated += (s, e) => SetProperty(formatTextBox, true);
            weekComboBox = AddComboBox("曜日", "なし", "短縮", "全て");
            weekBracketCheckBox = AddCheckBox("曜日を括弧で囲む");
            jpnCalenderCheckBox = AddCheckBox("和暦で印字する");
            jpnNameCheckBox = AddCheckBox("元号名を印字する");
            numberFullCheckBox = AddCheckBox("数字を桁数まで0で埋める");
            adjustCheckBox = AddCheckBox("日付を調整する");
            adjustUnitComboBox = AddComboBox("調整単位", "日", "月", "年");
            ResetUI(UIAPPSettingManager.Setting);
        }

        public void Init(DateTimeItem d)
        {
            date = d;
            InitItem(d);
        }

        protected override void LoadDetail()
        {
            neoXItemDate dt = date.item.date;
            formatTextBox.Text = dt.format;
            // The enum value is used directly as the list index, so the list order of none, short
            // and all must follow WeekFormat's numbering.
            weekComboBox.SelectedIndex = (int)dt.weekFormat;
            weekBracketCheckBox.Checked = dt.isWeekBracket;
            jpnCalenderCheckBox.Checked = dt.isUseJpnCalender;
            jpnNameCheckBox.Checked = dt.isPrintJpnName;
            numberFullCheckBox.Checked = date.item.isNumberFull;
            ResetAdjust();
        }

        protected override void SaveDetail()
        {
            neoXItemDate dt = date.item.date;
            dt.format = formatTextBox.Text;
            // A selected index of -1 leaves the stored week format unchanged.
            if (weekComboBox.SelectedIndex >= 0) dt.weekFormat = (WeekFormat)weekComboBox.SelectedIndex;
            dt.isWeekBracket = weekBracketCheckBox.Checked;
            dt.isUseJpnCalender = jpnCalenderCheckBox.Checked;
            dt.isPrintJpnName = jpnNameCheckBox.Checked;
            date.item.isNumberFull = numberFullCheckBox.Checked;
            date.item.isAdjust = adjustCheckBox.Checked;
            if (adjustUnitComboBox.SelectedIndex >= 0) dt.adjustUnit = (AdjustUnit)adjustUnitComboBox.SelectedIndex;
            // The unit list is usable only while adjusting is checked, matching what ResetAdjust
            // sets on load.
            adjustUnitComboBox.Enabled = adjustCheckBox.Checked;
        }

        /// <summary>
        /// 日付の調整（データの加減算で変わる）を項目から表示し直す
        /// </summary>
        public void ResetAdjust()
        {
            if (date == null) return;
            // isAutoSet is raised while the controls are filled and then restored to its earlier
            // value, not cleared, so a call made during another automatic load leaves it set.
            bool bak = isAutoSet;
            isAutoSet = true;
            adjustCheckBox.Checked = date.item.isAdjust;
            adjustUnitComboBox.SelectedIndex = (int)date.item.date.adjustUnit;
            adjustUnitComboBox.Enabled = date.item.isAdjust;
            isAutoSet = bak;
        }
    }
}
