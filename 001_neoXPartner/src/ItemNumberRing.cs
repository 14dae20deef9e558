/*
 * Edits one neoXItemNumberRing through a fixed column of labelled rows. Init or SetDataLength
 * recompute the allowed ranges from dataLength and hasCD, then copy nring into the controls while
 * isAutoSet is set. After that, any user edit runs Value_Changed, which copies every control back
 * into nring and raises NumberingChanged. The preview button starts and stops a timer that renders
 * nring against sample data once per tick, with an increasing page number. The controls show a
 * ring only after Init or SetDataLength has run ShowRing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Numbering (number ring) settings of an item: counting type, position and length of the
    /// counted part inside the data, step, pages per number, base, range and whether the counter
    /// is kept. A preview steps the data through the pages. Edits are written to nring and
    /// reported by NumberingChanged.
    /// </summary>
    public class ItemNumberRing : UserControl, IUIAppColorSet
    {
        public event EventHandler NumberingChanged;
        public ICheckPropertyData ownerCheck = null;
        public neoXItemNumberRing nring = new neoXItemNumberRing();
        public int dataLength = 0;
        /// <summary>
        /// When set, the last character of the data is left out of the positions and lengths that
        /// can be chosen, and out of the preview sample.
        /// </summary>
        public bool hasCD = false;

        private LayoutItemBase item = null;
        /// <summary>
        /// True while ShowRing fills the controls, so the change events it causes do not copy
        /// half-loaded values back into nring.
        /// </summary>
        private bool isAutoSet = false;
        private PartnerComboBox typeComboBox = new PartnerComboBox();
        private PartnerNumericUpDown startNumericUpDown = new PartnerNumericUpDown();
        private PartnerNumericUpDown lengthNumericUpDown = new PartnerNumericUpDown();
        private PartnerNumericUpDown stepNumericUpDown = new PartnerNumericUpDown();
        private PartnerNumericUpDown pagesNumericUpDown = new PartnerNumericUpDown();
        private PartnerComboBox scrollComboBox = new PartnerComboBox();
        private TextBox startNumberTextBox = new TextBox();
        private TextBox endNumberTextBox = new TextBox();
        private CheckBox saveCheckBox = new CheckBox();
        private Button previewButton = new Button();
        private Label previewLabel = new Label();
        private Timer previewTimer = new Timer();
        /// <summary>
        /// Page index passed to the renderer; reset to 0 on each start and advanced by one per
        /// tick.
        /// </summary>
        private int previewPage = 0;
        /// <summary>
        /// Maps the scroll combo's item index to the stored scroll value and back; a stored value
        /// missing from the table shows as index 0.
        /// </summary>
        private static readonly byte[] scrolls = { 0, 1, 10, 16 };

        /// <summary>
        /// Minimal INumberRing that carries nring, so the shared renderer can be called with this
        /// control's settings.
        /// </summary>
        private class Ring : INumberRing
        {
            public neoXItemNumberRing numberRing { get; set; }
        }

        public ItemNumberRing()
        {
            typeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            typeComboBox.Items.AddRange(Enum.GetNames(typeof(NumberRingType)));
            scrollComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            scrollComboBox.Items.AddRange(new object[] { "自動", "A-Z", "10進", "16進" });
            stepNumericUpDown.Minimum = 1;
            stepNumericUpDown.Maximum = 255;
            pagesNumericUpDown.Minimum = 1;
            pagesNumericUpDown.Maximum = 255;
            saveCheckBox.Text = "番号を保存する";
            // Each Row call places one label and control and moves y down by 30. Starting at 6,
            // the eight rows end at y 246, the check box sits there, the preview row sits at 276,
            // and the control height becomes 276 + 36 = 312.
            int y = 6;
            Row("種類", typeComboBox, ref y);
            Row("開始位置", startNumericUpDown, ref y);
            Row("桁数", lengthNumericUpDown, ref y);
            Row("増減値", stepNumericUpDown, ref y);
            Row("枚数", pagesNumericUpDown, ref y);
            Row("進数", scrollComboBox, ref y);
            Row("開始番号", startNumberTextBox, ref y);
            Row("終了番号", endNumberTextBox, ref y);
            saveCheckBox.SetBounds(8, y, 200, 24);
            Controls.Add(saveCheckBox);
            y += 30;
            previewButton.SetBounds(8, y, 100, 26);
            previewButton.Text = PartnerRes.NumberRingPreviewStart;
            previewButton.Click += previewButton_Click;
            previewLabel.SetBounds(116, y + 4, 240, 20);
            Controls.Add(previewButton);
            Controls.Add(previewLabel);
            previewTimer.Interval = 500;
            previewTimer.Tick += previewTimer_Tick;
            // Handlers are attached only after the ranges and items above are set, so the clamping
            // those settings cause raises no change.
            typeComboBox.SelectedIndexChanged += Value_Changed;
            scrollComboBox.SelectedIndexChanged += Value_Changed;
            saveCheckBox.CheckedChanged += Value_Changed;
            foreach (NumericUpDown n in new[] { startNumericUpDown, lengthNumericUpDown, stepNumericUpDown, pagesNumericUpDown }) n.ValueChanged += Value_Changed;
            startNumberTextBox.TextChanged += Value_Changed;
            endNumberTextBox.TextChanged += Value_Changed;
            Size = new Size(380, y + 36);
        }

        private void Row(string caption, Control c, ref int y)
        {
            Label l = new Label() { Text = caption, AutoSize = false };
            l.SetBounds(8, y + 3, 100, 20);
            c.SetBounds(112, y, 200, 24);
            Controls.Add(l);
            Controls.Add(c);
            y += 30;
        }

        /// <summary>
        /// NumericUpDown throws when Value is set outside Minimum..Maximum, so stored values are
        /// pulled into range first; for example 9 with a maximum of 6 becomes 6.
        /// </summary>
        private static decimal Clamp(NumericUpDown n, decimal v)
        {
            return Math.Max(n.Minimum, Math.Min(n.Maximum, v));
        }

        public void Init(LayoutItemBase owner, neoXItemNumberRing numberRing, bool isShowPreview)
        {
            // Stops a running preview so it does not go on rendering the previous ring.
            StopPreview();
            item = owner;
            // A null ring is replaced by a fresh one, so nring is never null afterwards.
            nring = numberRing ?? new neoXItemNumberRing();
            previewButton.Visible = isShowPreview;
            previewLabel.Visible = isShowPreview;
            // Without an owner the previous dataLength is kept.
            if (owner != null) dataLength = owner.itemBase.dataLen;
            ShowRing();
        }

        /// <summary>
        /// Limits position and length to the data length (less the check digit when hasCD).
        /// </summary>
        public void SetDataLength(int len)
        {
            dataLength = len;
            // Only the display is clamped here; nring keeps its stored values until the user edits
            // a control.
            ShowRing();
        }

        private void ShowRing()
        {
            isAutoSet = true;
            // Example: dataLength 13 with hasCD gives usable 12, so start runs 0..11 and length
            // 1..6; dataLength 0 gives start 0..0 and length 0..0. Ranges are set before values so
            // the Clamp calls use the new limits.
            int usable = Math.Max(0, dataLength - (hasCD ? 1 : 0));
            startNumericUpDown.Maximum = Math.Max(0, usable - 1);
            lengthNumericUpDown.Minimum = usable > 0 ? 1 : 0;
            lengthNumericUpDown.Maximum = Math.Max(lengthNumericUpDown.Minimum, Math.Min(6, usable));
            // An enum value not found in the value list gives -1, which is shown as the first
            // type.
            typeComboBox.SelectedIndex = Math.Max(0, Array.IndexOf(Enum.GetValues(typeof(NumberRingType)), nring.type));
            startNumericUpDown.Value = Clamp(startNumericUpDown, nring.start);
            lengthNumericUpDown.Value = Clamp(lengthNumericUpDown, nring.length);
            stepNumericUpDown.Value = Clamp(stepNumericUpDown, nring.step);
            pagesNumericUpDown.Value = Clamp(pagesNumericUpDown, nring.pages);
            scrollComboBox.SelectedIndex = Math.Max(0, Array.IndexOf(scrolls, nring.scroll));
            startNumberTextBox.Text = nring.startNumber;
            endNumberTextBox.Text = nring.endNumber;
            saveCheckBox.Checked = nring.isSave;
            isAutoSet = false;
        }

        private void Value_Changed(object sender, EventArgs e)
        {
            // Every control is copied, not only the one that changed, so nring matches the whole
            // panel after each edit.
            if (isAutoSet) return;
            Array types = Enum.GetValues(typeof(NumberRingType));
            nring.type = (NumberRingType)types.GetValue(Math.Max(0, typeComboBox.SelectedIndex));
            nring.start = (byte)startNumericUpDown.Value;
            nring.length = (byte)lengthNumericUpDown.Value;
            nring.step = (byte)stepNumericUpDown.Value;
            nring.pages = (byte)pagesNumericUpDown.Value;
            nring.scroll = scrolls[Math.Max(0, scrollComboBox.SelectedIndex)];
            nring.startNumber = startNumberTextBox.Text;
            nring.endNumber = endNumberTextBox.Text;
            nring.isSave = saveCheckBox.Checked;
            if (NumberingChanged != null) NumberingChanged(this, EventArgs.Empty);
        }

        private void previewButton_Click(object sender, EventArgs e)
        {
            // The same button toggles: a click while the preview runs stops it.
            if (previewTimer.Enabled)
            {
                StopPreview();
                return;
            }
            previewPage = 0;
            previewButton.Text = PartnerRes.NumberRingPreviewStop;
            previewTimer.Start();
        }

        private void previewTimer_Tick(object sender, EventArgs e)
        {
            string data = nring.startNumber;
            int len = Math.Max(0, dataLength - (hasCD ? 1 : 0));
            // The stored start number is used as sample data only if it can hold the counted part.
            // With start 2 and length 4 it needs at least 6 characters; otherwise a string of
            // zeros as long as the usable data is shown.
            if (string.IsNullOrEmpty(data) || data.Length < nring.start + nring.length) data = new string('0', len);
            // The page is passed before it is incremented, so the first tick shows page 0.
            previewLabel.Text = NumberRing.GetNumberRingText(data, previewPage++, new Ring() { numberRing = nring });
        }

        public void StopPreview()
        {
            previewTimer.Stop();
            previewButton.Text = PartnerRes.NumberRingPreviewStart;
        }

        public void SetReadOnlyUI()
        {
            bool edit = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
            foreach (Control c in Controls)
            {
                // The preview button and label stay enabled, so the preview can still run when
                // editing is not allowed.
                if (c != previewButton && c != previewLabel) c.Enabled = edit;
            }
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            setting.SetControls(this);
            setting.SetButtonAppearance(previewButton);
            setting.SetFont(this);
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is not in Controls, so it is disposed here explicitly.
            if (disposing) previewTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
