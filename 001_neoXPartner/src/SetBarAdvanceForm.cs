/*
 * Dialog for extended barcode options. The caller sets the properties, and Load copies them into
 * five check boxes and two CODABAR start and stop lists. OK copies the controls back and closes
 * with DialogResult.OK, while Cancel leaves the properties as they were. The start and stop values
 * are stored as sbyte character codes and shown as one of the letters A to D.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// バーコードの拡張設定ダイアログ
    /// </summary>
    public class SetBarAdvanceForm : CommonDialog, IUIAppColorSet
    {
        public bool IsCode128Ext { get; set; }
        public bool IsEanMark { get; set; }
        public bool IsSpaceReverse { get; set; }
        /// <summary>
        /// Holds a character code rather than a list index; for example, 65 stands for 'A'.
        /// </summary>
        public sbyte CodebarStart { get; set; }
        public sbyte CodebarEnd { get; set; }
        public bool IsItf { get; set; }
        public bool IsCode128CodeC { get; set; }

        /// <summary>
        /// The array order sets the combo indexes: index 0 is A and index 3 is D.
        /// </summary>
        private static readonly string[] codebarChars = { "A", "B", "C", "D" };
        private CheckBox code128ExtCheckBox, code128CodeCCheckBox, eanMarkCheckBox, spaceReverseCheckBox, itfCheckBox;
        private GroupBox codebarGroupBox;
        private ComboBox codebarStartComboBox, codebarEndComboBox;
        private Button okButton, cancelButton;

        public SetBarAdvanceForm()
        {
            InitializeComponent();
        }

        private void SetBarAdvanceForm_Load(object sender, EventArgs e)
        {
            code128ExtCheckBox.Checked = IsCode128Ext;
            code128CodeCCheckBox.Checked = IsCode128CodeC;
            eanMarkCheckBox.Checked = IsEanMark;
            spaceReverseCheckBox.Checked = IsSpaceReverse;
            itfCheckBox.Checked = IsItf;
            // The code is cast to a char and upper-cased, so a lowercase 'b' (98) also selects
            // index 1. Any other character gives -1 and leaves the list empty.
            codebarStartComboBox.SelectedIndex = Array.IndexOf(codebarChars, ((char)CodebarStart).ToString().ToUpper());
            codebarEndComboBox.SelectedIndex = Array.IndexOf(codebarChars, ((char)CodebarEnd).ToString().ToUpper());
            ResetUI(UIAPPSettingManager.Setting);
        }

        protected override void DoOk()
        {
            IsCode128Ext = code128ExtCheckBox.Checked;
            IsCode128CodeC = code128CodeCCheckBox.Checked;
            IsEanMark = eanMarkCheckBox.Checked;
            IsSpaceReverse = spaceReverseCheckBox.Checked;
            IsItf = itfCheckBox.Checked;
            // 未選択（元の値が A～D 以外）のときは元の値のまま
            if (codebarStartComboBox.SelectedIndex >= 0) CodebarStart = (sbyte)codebarChars[codebarStartComboBox.SelectedIndex][0];
            // The code written back is always the uppercase letter's, so an original 'd' (100)
            // becomes 'D' (68) after OK.
            if (codebarEndComboBox.SelectedIndex >= 0) CodebarEnd = (sbyte)codebarChars[codebarEndComboBox.SelectedIndex][0];
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetCheckBox(code128ExtCheckBox);
            setting.SetCheckBox(code128CodeCCheckBox);
            setting.SetCheckBox(eanMarkCheckBox);
            setting.SetCheckBox(spaceReverseCheckBox);
            setting.SetCheckBox(itfCheckBox);
            setting.SetControls(codebarGroupBox);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            code128ExtCheckBox = new CheckBox { AutoSize = true, Location = new Point(12, 12), Text = "CODE128 拡張" };
            code128CodeCCheckBox = new CheckBox { AutoSize = true, Location = new Point(12, 37), Text = "CODE128 コードC を使用する" };
            eanMarkCheckBox = new CheckBox { AutoSize = true, Location = new Point(12, 62), Text = "EAN/JAN に「>」マークを印字する" };
            spaceReverseCheckBox = new CheckBox { AutoSize = true, Location = new Point(12, 87), Text = "空白位置を確保する" };
            itfCheckBox = new CheckBox { AutoSize = true, Location = new Point(12, 112), Text = "ITF ベアラーバーを印字する" };
            codebarGroupBox = new GroupBox { Location = new Point(12, 140), Size = new Size(260, 55), Text = "CODABAR(NW-7)" };
            codebarStartComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(60, 20), Size = new Size(50, 23) };
            codebarEndComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(180, 20), Size = new Size(50, 23) };
            codebarStartComboBox.Items.AddRange(codebarChars);
            codebarEndComboBox.Items.AddRange(codebarChars);
            codebarGroupBox.Controls.AddRange(new Control[] { new Label { AutoSize = true, Location = new Point(10, 23), Text = "スタート" }, codebarStartComboBox,
                new Label { AutoSize = true, Location = new Point(130, 23), Text = "ストップ" }, codebarEndComboBox });
            okButton = new Button { Location = new Point(96, 205), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(187, 205), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(284, 242);
            Controls.AddRange(new Control[] { code128ExtCheckBox, code128CodeCCheckBox, eanMarkCheckBox, spaceReverseCheckBox, itfCheckBox, codebarGroupBox, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "SetBarAdvanceForm";
            Text = "拡張設定";
            Load += SetBarAdvanceForm_Load;
        }
    }
}
