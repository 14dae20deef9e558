/*
 * Edits the caption and millimetre size of the label held in Option, and opens LabelProForm for
 * the remaining settings. Init fills the controls from Option.Label. When the label has no gid
 * yet, it first substitutes a copy of the default label with a fresh GUID. DoOk writes the
 * controls back and calls GetLabelDot. The detail button chains both: it saves the inputs, edits a
 * copy in LabelProForm and, on OK, takes that copy and reruns Init.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Label of a new discount layout: caption, width and height in millimetres, and a button for
    /// the detailed label settings (LabelProForm). DoOk writes the inputs to Option.Label.
    /// </summary>
    public class SetDiscLabel : UserControl, IUIAppColorSet
    {
        private LabelOption option = new LabelOption();
        private TextBox captionTextBox = new TextBox();
        private PartnerNumericUpDown widthNumericUpDown = new PartnerNumericUpDown();
        private PartnerNumericUpDown heightNumericUpDown = new PartnerNumericUpDown();
        private Button detailButton = new Button();

        public LabelOption Option
        {
            get { return option; }
            set { option = value; }
        }

        public SetDiscLabel()
        {
            // Rows start at y 6 and step 30, so the three rows sit at 6, 36 and 66, the button at
            // 96, and the control's height is 96 + 32 = 128.
            int y = 6;
            Row("ラベル名", captionTextBox, ref y);
            Row("幅(mm)", widthNumericUpDown, ref y);
            Row("高さ(mm)", heightNumericUpDown, ref y);
            foreach (NumericUpDown n in new[] { widthNumericUpDown, heightNumericUpDown })
            {
                n.DecimalPlaces = 1;
                n.Increment = 0.1m;
                n.Minimum = 1;
                n.Maximum = 800;
            }
            detailButton.Text = "詳細設定...";
            detailButton.SetBounds(112, y, 160, 26);
            detailButton.Click += detailButton_Click;
            Controls.Add(detailButton);
            Size = new Size(320, y + 32);
        }

        private void Row(string caption, Control c, ref int y)
        {
            Label l = new Label() { Text = caption, AutoSize = false };
            l.SetBounds(8, y + 3, 100, 20);
            c.SetBounds(112, y, 160, 24);
            Controls.Add(l);
            Controls.Add(c);
            y += 30;
        }

        public void Init()
        {
            if (option.Label.label.gid == "")
            {
                option.Label = DataCenter.GetData().GetCurrentPartnerData().labelManager.GetDefaultLabel().Copy();
                option.Label.label.gid = Guid.NewGuid().ToString();
            }
            neoXLabel l = option.Label.label;
            captionTextBox.Text = l.caption;
            // Clamped into 1 to 800 because setting Value outside the range throws. A stored width
            // of 0 shows as 1 and 900 shows as 800, and the next DoOk writes that clamped value
            // back.
            widthNumericUpDown.Value = Math.Max(widthNumericUpDown.Minimum, Math.Min(widthNumericUpDown.Maximum, (decimal)l.widthF));
            heightNumericUpDown.Value = Math.Max(heightNumericUpDown.Minimum, Math.Min(heightNumericUpDown.Maximum, (decimal)l.heightF));
        }

        public bool DoOk()
        {
            neoXLabel l = option.Label.label;
            l.caption = captionTextBox.Text;
            l.widthF = (float)widthNumericUpDown.Value;
            l.heightF = (float)heightNumericUpDown.Value;
            option.Label.GetLabelDot();
            return true;
        }

        private void detailButton_Click(object sender, EventArgs e)
        {
            // Saving first hands LabelProForm the values just typed. Because LabelProForm gets a
            // copy, Cancel there leaves Option.Label untouched.
            DoOk();
            using LabelProForm form = new LabelProForm();
            form.label = option.Label.Copy();
            if (form.ShowDialog(FindForm()) == DialogResult.OK)
            {
                option.Label = form.label.Copy();
                // Init refreshes the controls from the label returned by LabelProForm.
                Init();
            }
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            setting.SetControls(this);
            setting.SetButtonAppearance(detailButton);
            setting.SetFont(this);
        }
    }
}
