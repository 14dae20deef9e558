/*
 * Collects a two-key sort order. The caller fills List and the current choices, Load shows them,
 * and DoOk writes them back as column ids. Each key has a group with a combo box,
 * ascending/descending radio buttons and a numeric check box. Key 2's combo box has an extra
 * leading "なし" entry, so its indices are shifted by one against List, while key 1's indices match
 * List directly. The global MainSetting.isPresetSortNumber forces both numeric boxes on at load.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// プリセットの並べ替え条件（第１キー・第２キー、昇順/降順、数値として比較）を指定するダイアログ
    /// </summary>
    public class SortPresetForm : CommonDialog, IUIAppColorSet
    {
        /// <summary>並べ替えに使える列</summary>
        public List<ColumnId> List { get; set; } = new List<ColumnId>();
        /// <summary>
        /// Id of the first key column; an id that matches no column falls back to the first column
        /// of List.
        /// </summary>
        public string FirstKey { get; set; } = "";
        /// <summary>空文字は第２キーなし</summary>
        public string SecondKey { get; set; } = "";
        public bool Asc { get; set; } = true;
        public bool Asc2 { get; set; } = true;
        public bool SortNumber1 { get; set; } = false;
        public bool SortNumber2 { get; set; } = false;

        private GroupBox group1, group2;
        private ComboBox key1ComboBox, key2ComboBox;
        private RadioButton asc1RadioButton, desc1RadioButton, asc2RadioButton, desc2RadioButton;
        private CheckBox number1CheckBox, number2CheckBox;
        private Button okButton, cancelButton;

        public SortPresetForm()
        {
            InitializeComponent();
        }

        private void SortPresetForm_Load(object sender, EventArgs e)
        {
            key2ComboBox.Items.Add("なし");
            foreach (ColumnId c in List)
            {
                key1ComboBox.Items.Add(c);
                key2ComboBox.Items.Add(c);
            }
            // FindIndex returns -1 when no id matches, and Math.Max turns that into the first
            // column.
            key1ComboBox.SelectedIndex = Math.Max(0, List.FindIndex(c => c.id == FirstKey));
            // The +1 skips "なし": an unmatched or empty SecondKey gives -1 + 1 = 0, which selects
            // "なし", and a match at List index 2 selects item 3.
            key2ComboBox.SelectedIndex = List.FindIndex(c => c.id == SecondKey) + 1;
            asc1RadioButton.Checked = Asc;
            desc1RadioButton.Checked = !Asc;
            asc2RadioButton.Checked = Asc2;
            desc2RadioButton.Checked = !Asc2;
            // When the global switch is on, the boxes start checked, so DoOk writes true unless
            // the user unchecks them.
            number1CheckBox.Checked = SortNumber1 || MainSetting.isPresetSortNumber;
            number2CheckBox.Checked = SortNumber2 || MainSetting.isPresetSortNumber;
            ResetUI(UIAPPSettingManager.Setting);
        }

        protected override void DoOk()
        {
            // Without a first key, OK does nothing and the dialog stays open.
            if (key1ComboBox.SelectedIndex < 0) return;
            FirstKey = List[key1ComboBox.SelectedIndex].id;
            // Item 0 ("なし") becomes an empty SecondKey, and item n maps back to List[n - 1].
            SecondKey = key2ComboBox.SelectedIndex <= 0 ? "" : List[key2ComboBox.SelectedIndex - 1].id;
            Asc = asc1RadioButton.Checked;
            Asc2 = asc2RadioButton.Checked;
            SortNumber1 = number1CheckBox.Checked;
            SortNumber2 = number2CheckBox.Checked;
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetControls(group1);
            setting.SetControls(group2);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        /// <summary>
        /// Builds one key group at top y and returns its controls through out parameters, so both
        /// sets of fields are filled by one call each.
        /// </summary>
        private GroupBox NewGroup(string text, int y, out ComboBox key, out RadioButton asc, out RadioButton desc, out CheckBox number)
        {
            GroupBox g = new GroupBox { Location = new Point(12, y), Size = new Size(330, 80), Text = text };
            key = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(10, 20), Size = new Size(180, 23) };
            asc = new RadioButton { Location = new Point(198, 20), Size = new Size(62, 24), Text = "昇順" };
            desc = new RadioButton { Location = new Point(262, 20), Size = new Size(62, 24), Text = "降順" };
            number = new CheckBox { AutoSize = true, Location = new Point(10, 50), Text = "数値として並べ替える" };
            g.Controls.AddRange(new Control[] { key, asc, desc, number });
            return g;
        }

        private void InitializeComponent()
        {
            group1 = NewGroup("第１キー", 8, out key1ComboBox, out asc1RadioButton, out desc1RadioButton, out number1CheckBox);
            group2 = NewGroup("第２キー", 94, out key2ComboBox, out asc2RadioButton, out desc2RadioButton, out number2CheckBox);
            okButton = new Button { Location = new Point(166, 184), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(257, 184), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(354, 221);
            Controls.AddRange(new Control[] { group1, group2, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "SortPresetForm";
            Text = "並べ替え";
            Load += SortPresetForm_Load;
        }
    }
}
