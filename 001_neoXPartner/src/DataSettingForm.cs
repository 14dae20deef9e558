/*
 * Edits shared calendar, tax and flag settings through public fields. The caller fills the fields,
 * Load copies them into the controls, and DoOk copies them back and closes with OK. Tax rates are
 * kept as fractions in the fields but shown as percentages: ToPercent converts them on the way in,
 * and DoOk divides by 100 on the way back. When the current data does not allow full editing, OK
 * is disabled and DoOk returns without writing anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 共通データ（和暦・消費税率・NONPLUフラグ）の設定ダイアログ
    /// </summary>
    public class DataSettingForm : CommonDialog, IUIAppColorSet
    {
        public bool isSendJpnYear = false;
        public int jpnFirstYear = 2019;
        public string jpnYearName = "";
        public bool isSendTax = false;
        public double taxRate = 0.08d;
        public double taxRate1 = 0.08d;
        public double taxRate2 = 0.10d;
        public bool isSendNonpluFlag = false;
        public string jan13_4 = "";
        public string jan13_5 = "";
        public string jan13_6 = "";
        public string jan13_pc_4 = "";
        public string jan13_plu = "";
        public string jan8 = "";

        private GroupBox yearGroupBox, taxGroupBox, nonpluGroupBox;
        private CheckBox sendJpnYearCheckBox, sendTaxCheckBox, sendNonpluCheckBox;
        private NumericUpDown firstYearNumericUpDown, taxRateNumericUpDown, taxRate1NumericUpDown, taxRate2NumericUpDown;
        private TextBox yearNameTextBox;
        private TextBox[] janTextBoxes;
        private Button okButton, cancelButton;

        public DataSettingForm()
        {
            InitializeComponent();
        }

        private void DataSettingForm_Load(object sender, EventArgs e)
        {
            sendJpnYearCheckBox.Checked = isSendJpnYear;
            // Clamped to the control's range because setting Value outside Minimum and Maximum
            // throws.
            firstYearNumericUpDown.Value = Math.Max(firstYearNumericUpDown.Minimum, Math.Min(firstYearNumericUpDown.Maximum, jpnFirstYear));
            yearNameTextBox.Text = jpnYearName;
            sendTaxCheckBox.Checked = isSendTax;
            taxRateNumericUpDown.Value = ToPercent(taxRate);
            taxRate1NumericUpDown.Value = ToPercent(taxRate1);
            taxRate2NumericUpDown.Value = ToPercent(taxRate2);
            sendNonpluCheckBox.Checked = isSendNonpluFlag;
            // This order must match the caps array in InitializeComponent, since both are paired
            // with janTextBoxes by index.
            string[] jans = { jan13_4, jan13_5, jan13_6, jan13_pc_4, jan13_plu, jan8 };
            for (int i = 0; i < jans.Length; i++) janTextBoxes[i].Text = jans[i];
            okButton.Enabled = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
            ResetUI(UIAPPSettingManager.Setting);
        }

        /// <summary>
        /// Converts a fraction to a percentage rounded to one decimal and clamped to 0 to 100. For
        /// example, 0.08 gives 8.0, and 0.0825 gives 8.25, which becomes 8.2 because decimal
        /// rounding defaults to round half to even.
        /// </summary>
        private static decimal ToPercent(double rate)
        {
            return Math.Max(0m, Math.Min(100m, Math.Round((decimal)rate * 100m, 1)));
        }

        protected override void DoOk()
        {
            // Guards calls that do not come through the disabled button, so nothing is written
            // without edit permission.
            if (!okButton.Enabled) return;
            isSendJpnYear = sendJpnYearCheckBox.Checked;
            jpnFirstYear = (int)firstYearNumericUpDown.Value;
            jpnYearName = yearNameTextBox.Text;
            isSendTax = sendTaxCheckBox.Checked;
            // For example, a percentage of 10.0 becomes 0.1 here.
            taxRate = (double)(taxRateNumericUpDown.Value / 100m);
            taxRate1 = (double)(taxRate1NumericUpDown.Value / 100m);
            taxRate2 = (double)(taxRate2NumericUpDown.Value / 100m);
            isSendNonpluFlag = sendNonpluCheckBox.Checked;
            jan13_4 = janTextBoxes[0].Text;
            jan13_5 = janTextBoxes[1].Text;
            jan13_6 = janTextBoxes[2].Text;
            jan13_pc_4 = janTextBoxes[3].Text;
            jan13_plu = janTextBoxes[4].Text;
            jan8 = janTextBoxes[5].Text;
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetControls(yearGroupBox);
            setting.SetControls(taxGroupBox);
            setting.SetControls(nonpluGroupBox);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private static NumericUpDown NewRate(int x, int y)
        {
            return new PartnerNumericUpDown { Location = new Point(x, y), Size = new Size(70, 23), DecimalPlaces = 1, Increment = 0.5m, Maximum = 100 };
        }

        /// <summary>
        /// Builds the three group boxes. The flag text boxes sit two to a row, so entry i goes to
        /// column i % 2 and row i / 2; this puts JAN13PC(4), with i = 3, at x 185 and y 73.
        /// </summary>
        private void InitializeComponent()
        {
            yearGroupBox = new GroupBox { Location = new Point(12, 8), Size = new Size(360, 80), Text = "和暦" };
            sendJpnYearCheckBox = new CheckBox { AutoSize = true, Location = new Point(10, 20), Text = "共通に設定する" };
            firstYearNumericUpDown = new PartnerNumericUpDown { Location = new Point(80, 46), Size = new Size(70, 23), Minimum = 1868, Maximum = 2999, Value = 2019 };
            yearNameTextBox = new TextBox { Location = new Point(230, 46), Size = new Size(110, 23), MaxLength = 8 };
            yearGroupBox.Controls.AddRange(new Control[] { sendJpnYearCheckBox, new Label { AutoSize = true, Location = new Point(10, 49), Text = "紀元年" }, firstYearNumericUpDown,
                new Label { AutoSize = true, Location = new Point(170, 49), Text = "名称" }, yearNameTextBox });

            taxGroupBox = new GroupBox { Location = new Point(12, 94), Size = new Size(360, 80), Text = "消費税率(%)" };
            sendTaxCheckBox = new CheckBox { AutoSize = true, Location = new Point(10, 20), Text = "共通に設定する" };
            taxRateNumericUpDown = NewRate(10, 46);
            taxRate1NumericUpDown = NewRate(125, 46);
            taxRate2NumericUpDown = NewRate(240, 46);
            taxGroupBox.Controls.AddRange(new Control[] { sendTaxCheckBox, taxRateNumericUpDown, taxRate1NumericUpDown, taxRate2NumericUpDown });

            nonpluGroupBox = new GroupBox { Location = new Point(12, 180), Size = new Size(360, 130), Text = "NONPLUフラグ" };
            sendNonpluCheckBox = new CheckBox { AutoSize = true, Location = new Point(10, 20), Text = "共通に設定する" };
            nonpluGroupBox.Controls.Add(sendNonpluCheckBox);
            string[] caps = { "JAN13(4)", "JAN13(5)", "JAN13(6)", "JAN13PC(4)", "PLU", "JAN8" };
            janTextBoxes = new TextBox[caps.Length];
            for (int i = 0; i < caps.Length; i++)
            {
                int x = 10 + (i % 2) * 175, y = 46 + (i / 2) * 27;
                nonpluGroupBox.Controls.Add(new Label { AutoSize = true, Location = new Point(x, y + 3), Text = caps[i] });
                janTextBoxes[i] = new TextBox { Location = new Point(x + 80, y), Size = new Size(80, 23), MaxLength = 20 };
                nonpluGroupBox.Controls.Add(janTextBoxes[i]);
            }

            okButton = new Button { Location = new Point(196, 320), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(287, 320), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(384, 357);
            Controls.AddRange(new Control[] { yearGroupBox, taxGroupBox, nonpluGroupBox, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "DataSettingForm";
            Text = "データ設定";
            Load += DataSettingForm_Load;
        }
    }
}
