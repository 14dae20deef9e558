/*
 * Builds the discount option panel in code, stacking one caption and control per row, and copies
 * values between the controls and the DLayoutOption in both directions. Init loads Option into the
 * controls with isAutoSet raised, so the change events it triggers write nothing back.
 * ReadControls is the one place that copies control values into Option, and it is reached through
 * DoOk or, when SetProperty is on, through Value_Changed. The discount button presets skip the
 * controls: SetShortCut edits copies of their arrays in a dialog and stores the result straight
 * into Option.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Editor of a discount layout's options (DLayoutOption). Init shows Option, DoOk checks the
    /// inputs and writes them back to Option. With SetProperty on, every edit is written to
    /// Option at once and OptionChanged is raised, so an owner can apply it to the layout.
    /// </summary>
    public class DiscountLayoutOption : UserControl, IUIAppColorSet
    {
        private DLayoutOption option = new DLayoutOption();
        public bool SetProperty { get; set; } = false;
        public event EventHandler OptionChanged;

        private PartnerNumericUpDown maxRateNumericUpDown = new PartnerNumericUpDown();
        private PartnerNumericUpDown rateStepNumericUpDown = new PartnerNumericUpDown();
        private CheckBox selectRateStepCheckBox = new CheckBox();
        private PartnerComboBox decimalComboBox = new PartnerComboBox();
        private PartnerNumericUpDown digitBitNumericUpDown = new PartnerNumericUpDown();
        private CheckBox digitPriceOffCheckBox = new CheckBox();
        private CheckBox nonpluScannerCheckBox = new CheckBox();
        private CheckBox upceToUpcaCheckBox = new CheckBox();
        private CheckBox reserveCDCheckBox = new CheckBox();
        private Button shortCutButton = new Button();
        private Label shortCutLabel = new Label();
        /// <summary>
        /// Raised only while Init fills the controls, so Value_Changed ignores the events those
        /// assignments fire.
        /// </summary>
        private bool isAutoSet = false;

        /// <summary>
        /// Replacing the object does not update the controls; Init has to run to show the new
        /// values.
        /// </summary>
        public DLayoutOption Option
        {
            get { return option; }
            set { option = value; }
        }

        public DiscountLayoutOption()
        {
            // Running top edge of the next row: each AddRow adds 30 and each AddCheck adds 28, so
            // the first row sits at 8, the second at 38, the third at 68.
            int y = 8;
            AddRow("最大割引率(%)", maxRateNumericUpDown, ref y);
            // A maximum discount rate of 0 or 100 cannot be entered.
            maxRateNumericUpDown.Minimum = 1;
            maxRateNumericUpDown.Maximum = 99;
            AddRow("割引率の間隔(%)", rateStepNumericUpDown, ref y);
            // Minimum stays at the NumericUpDown default of 0, so a step of 0 to 50 can be
            // entered.
            rateStepNumericUpDown.Maximum = 50;
            AddCheck("割引率を間隔で選択する", selectRateStepCheckBox, ref y);
            AddRow("割引時の端数処理", decimalComboBox, ref y);
            decimalComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // The item index is cast directly to and from DecimalTreament in Init and
            // ReadControls, so this order has to match that enum's numbering.
            decimalComboBox.Items.AddRange(new object[] { "四捨五入", "切り上げ", "切り捨て" });
            AddRow("割引価格の端数桁数", digitBitNumericUpDown, ref y);
            digitBitNumericUpDown.Maximum = 9;
            AddCheck("割引価格末尾桁にOFFを表示", digitPriceOffCheckBox, ref y);
            AddCheck("ノンプラスキャナを使用する", nonpluScannerCheckBox, ref y);
            AddCheck("UPC-EをUPC-Aとして印字する", upceToUpcaCheckBox, ref y);
            AddCheck("ゼロ詰めUPC-EのCDを残す", reserveCDCheckBox, ref y);
            shortCutButton.Text = "値下ボタン定義...";
            shortCutButton.SetBounds(12, y + 4, 160, 28);
            shortCutButton.Click += (s, e) => SetShortCut();
            shortCutLabel.SetBounds(180, y + 4, 360, 60);
            Controls.Add(shortCutButton);
            Controls.Add(shortCutLabel);
            // The extra height leaves room under the last row for the button and the 60-pixel-high
            // label, both placed at y + 4.
            Size = new Size(570, y + 80);
        }

        /// <summary>
        /// Puts the caption at x 12 and the control at x 220 on the same row, then advances y by
        /// 30.
        /// </summary>
        private void AddRow(string caption, Control c, ref int y)
        {
            Label l = new Label() { Text = caption, AutoSize = false };
            l.SetBounds(12, y + 3, 200, 20);
            c.SetBounds(220, y, 160, 24);
            Controls.Add(l);
            Controls.Add(c);
            // Only NumericUpDown value changes and ComboBox selection changes are hooked; a
            // control of any other kind gets no handler.
            if (c is NumericUpDown) ((NumericUpDown)c).ValueChanged += Value_Changed;
            if (c is ComboBox) ((ComboBox)c).SelectedIndexChanged += Value_Changed;
            y += 30;
        }

        /// <summary>
        /// Check boxes take the full row width with their own text as caption and advance y by 28.
        /// </summary>
        private void AddCheck(string caption, CheckBox c, ref int y)
        {
            c.Text = caption;
            c.SetBounds(12, y, 400, 24);
            c.CheckedChanged += Value_Changed;
            Controls.Add(c);
            y += 28;
        }

        public void Init()
        {
            isAutoSet = true;
            // NumericUpDown throws when Value is outside Minimum..Maximum, so the stored rate is
            // clamped first: 0 shows as 1 and 120 shows as 99.
            maxRateNumericUpDown.Value = Math.Max(maxRateNumericUpDown.Minimum, Math.Min(maxRateNumericUpDown.Maximum, option.MaxDiscountRate));
            // Only the upper bound needs clamping here because the lower bound is 0.
            rateStepNumericUpDown.Value = Math.Min(rateStepNumericUpDown.Maximum, option.DiscountRateStep);
            selectRateStepCheckBox.Checked = option.IsSelectRateStep;
            // The enum value is used as the list index, as in ReadControls.
            decimalComboBox.SelectedIndex = (int)option.DigitProcessWhenPercentOff;
            digitBitNumericUpDown.Value = Math.Min(digitBitNumericUpDown.Maximum, option.DiscountDigitBit);
            digitPriceOffCheckBox.Checked = option.IsDigitPriceOff;
            nonpluScannerCheckBox.Checked = option.NonpluScanner;
            upceToUpcaCheckBox.Checked = option.IsExpandUPCEToUPCA;
            reserveCDCheckBox.Checked = option.IsReserveCDOfUPCEWhenZeroAlign;
            ShowShortCut();
            isAutoSet = false;
        }

        private void ShowShortCut()
        {
            // Each preset array is listed comma-separated, e.g. DiscPercent {10, 20, 30} shows as
            // "10, 20, 30".
            shortCutLabel.Text = string.Format("割引率: {0}\r\n割引額: {1}\r\n新価格: {2}",
                string.Join(", ", option.DiscPercent), string.Join(", ", option.DiscPrice), string.Join(", ", option.NewPrice));
        }

        private void ReadControls()
        {
            // The control ranges (1–99, 0–50, 0–9) all fit in a byte, so the casts keep the shown
            // value.
            option.MaxDiscountRate = (byte)maxRateNumericUpDown.Value;
            option.DiscountRateStep = (byte)rateStepNumericUpDown.Value;
            option.IsSelectRateStep = selectRateStepCheckBox.Checked;
            // SelectedIndex is -1 when nothing is selected; Math.Max turns that into the first
            // enum value.
            option.DigitProcessWhenPercentOff = (DecimalTreament)Math.Max(0, decimalComboBox.SelectedIndex);
            option.DiscountDigitBit = (byte)digitBitNumericUpDown.Value;
            option.IsDigitPriceOff = digitPriceOffCheckBox.Checked;
            option.NonpluScanner = nonpluScannerCheckBox.Checked;
            option.IsExpandUPCEToUPCA = upceToUpcaCheckBox.Checked;
            option.IsReserveCDOfUPCEWhenZeroAlign = reserveCDCheckBox.Checked;
        }

        private void Value_Changed(object sender, EventArgs e)
        {
            // Edits are ignored while Init is filling the controls or when SetProperty is off; in
            // that case Option is written only by DoOk.
            if (isAutoSet || !SetProperty) return;
            ReadControls();
            if (OptionChanged != null) OptionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Writes the controls into Option whatever SetProperty is set to, and returns true in
        /// every case.
        /// </summary>
        public bool DoOk()
        {
            ReadControls();
            return true;
        }

        /// <summary>
        /// Edits the six discount button presets (rate, price off, new price) in the shortcut
        /// dialog; OK writes them back to Option.
        /// </summary>
        public void SetShortCut()
        {
            using SetDiscShortcutForm form = new SetDiscShortcutForm();
            // Uses the maximum rate as currently shown, so an edit not yet written to Option still
            // limits the presets.
            form.MaxRate = (int)maxRateNumericUpDown.Value;
            form.PriceLength = option.PriceLength;
            // The dialog gets cloned arrays, so cancelling leaves Option's arrays untouched.
            form.Percent = (byte[])option.DiscPercent.Clone();
            form.DiscPrice = (uint[])option.DiscPrice.Clone();
            form.NewPrice = (uint[])option.NewPrice.Clone();
            // Any result other than OK returns with no change.
            if (form.ShowDialog(FindForm()) != DialogResult.OK) return;
            option.DiscPercent = form.Percent;
            option.DiscPrice = form.DiscPrice;
            option.NewPrice = form.NewPrice;
            ShowShortCut();
            // The presets were already stored in Option above; only raising OptionChanged depends
            // on SetProperty.
            if (SetProperty && OptionChanged != null) OptionChanged(this, EventArgs.Empty);
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            setting.SetControls(this);
            setting.SetButtonAppearance(shortCutButton);
            setting.SetFont(this);
        }
    }
}
