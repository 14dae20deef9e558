/*
 * Edits the caption, CSV ID and color of the PresetGroup in Pgroup. Load copies them into the
 * controls, and the color button changes only the preview panel. DoOk validates against ExistId
 * and CsvIds before writing all three back and closing with OK. When Pgroup is null, the checks
 * still run and OK only closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// プリセットグループの名称・CSV ID・色を設定するダイアログ。OK で Pgroup を書き換える。
    /// </summary>
    public class SetPresetGroupForm : CommonDialog, IUIAppColorSet
    {
        public PresetGroup Pgroup { get; set; } = null;
        /// <summary>他のグループの名称</summary>
        public List<string> ExistId { get; set; } = new List<string>();
        /// <summary>他のグループの CSV ID</summary>
        public List<int> CsvIds { get; set; } = new List<int>();

        private Label captionLabel, csvIdLabel, colorLabel;
        private TextBox captionTextBox;
        private NumericUpDown csvIdNumericUpDown;
        private Panel colorPanel;
        private Button colorButton, okButton, cancelButton;

        public SetPresetGroupForm()
        {
            InitializeComponent();
        }

        private void SetPresetGroupForm_Load(object sender, EventArgs e)
        {
            if (Pgroup != null)
            {
                captionTextBox.Text = Pgroup.group.caption;
                // Clamped into 0 to 99999, the up-down's range, because setting Value outside it
                // throws; a stored ID of -5 shows as 0.
                csvIdNumericUpDown.Value = Math.Max(0, Math.Min((int)csvIdNumericUpDown.Maximum, Pgroup.group.csvId));
                colorPanel.BackColor = Pgroup.group.groupColor;
            }
            ResetUI(UIAPPSettingManager.Setting);
        }

        private void colorButton_Click(object sender, EventArgs e)
        {
            using (ColorDialog cd = new ColorDialog())
            {
                cd.Color = colorPanel.BackColor;
                // The chosen color lives only in the panel until DoOk copies it, so Cancel
                // discards it.
                if (cd.ShowDialog(this) == DialogResult.OK) colorPanel.BackColor = cd.Color;
            }
        }

        protected override void DoOk()
        {
            string cap = captionTextBox.Text.Trim();
            // ExistId is searched as given, so it must not contain this group's own name, or
            // saving without renaming fails. The name is trimmed first, so " A " is checked and
            // stored as "A".
            if (cap == "" || ExistId.Contains(cap))
            {
                MessageBox.Show(this, cap == "" ? "グループ名を入力してください。" : "同じ名前のグループがあります。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            int csvId = (int)csvIdNumericUpDown.Value;
            // ID 0 skips the duplicate check, so any number of groups may share it.
            if (csvId != 0 && CsvIds.Contains(csvId))
            {
                MessageBox.Show(this, "同じIDのグループがあります。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (Pgroup != null)
            {
                Pgroup.group.caption = cap;
                Pgroup.group.csvId = csvId;
                Pgroup.group.groupColor = colorPanel.BackColor;
            }
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetTextBox(captionTextBox);
            setting.SetNumericUpDown(csvIdNumericUpDown);
            setting.SetButtonAppearance(colorButton);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            captionLabel = new Label { AutoSize = true, Location = new Point(12, 15), Text = "グループ名" };
            captionTextBox = new TextBox { Location = new Point(100, 12), Size = new Size(190, 23), MaxLength = 40 };
            csvIdLabel = new Label { AutoSize = true, Location = new Point(12, 45), Text = "ID" };
            csvIdNumericUpDown = new PartnerNumericUpDown { Location = new Point(100, 42), Size = new Size(90, 23), Maximum = 99999 };
            colorLabel = new Label { AutoSize = true, Location = new Point(12, 76), Text = "色" };
            colorPanel = new Panel { BorderStyle = BorderStyle.FixedSingle, Location = new Point(100, 72), Size = new Size(40, 23) };
            colorButton = new Button { Location = new Point(150, 71), Size = new Size(85, 25), Text = "変更..." };
            colorButton.Click += colorButton_Click;
            okButton = new Button { Location = new Point(114, 110), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(205, 110), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(304, 147);
            Controls.AddRange(new Control[] { captionLabel, captionTextBox, csvIdLabel, csvIdNumericUpDown, colorLabel, colorPanel, colorButton, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "SetPresetGroupForm";
            Text = "グループの設定";
            Load += SetPresetGroupForm_Load;
        }
    }
}
