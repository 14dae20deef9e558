/*
 * Read-only dialog that shows printer information handed in through printerInfo. On load it parses
 * that text with PrinterInfo and writes each group as a bracketed heading followed by indented
 * "first : second" lines, then applies the color settings. The close button only ends the dialog
 * with OK.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// プリンタから取得した情報を表示するダイアログ
    /// </summary>
    public class PrinterInfoForm : CommonDialog, IUIAppColorSet
    {
        public string printerInfo = "";

        private TextBox infoTextBox;
        private Button closeButton;

        public PrinterInfoForm()
        {
            InitializeComponent();
        }

        private void PrinterInfoForm_Load(object sender, EventArgs e)
        {
            // The reply is the JSON that PrinterInfo reads: groups (groupName) of items (first, second).
            var sb = new StringBuilder();
            foreach (PrinterInfoGroup group in new PrinterInfo(printerInfo).groups)
            {
                sb.AppendLine("[" + group.groupName + "]");
                // A group with no subList prints just its heading instead of failing on a null
                // list.
                foreach (PrinterInfoGroup.InfoItem item in group.subList ?? new PrinterInfoGroup.InfoItem[0])
                    sb.AppendLine("    " + item.first + " : " + item.second);
            }
            infoTextBox.Text = sb.ToString();
            // Places the caret at the very start with nothing selected, so the text box opens at
            // the top.
            infoTextBox.Select(0, 0);
            ResetUI(UIAPPSettingManager.Setting);
        }

        protected override void DoOk()
        {
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetTextBox(infoTextBox);
            setting.SetButtonAppearance(closeButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            infoTextBox = new TextBox
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Location = new Point(12, 12), Size = new Size(420, 300), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false,
            };
            closeButton = new Button { Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new Point(347, 322), Size = new Size(85, 25), Text = "閉じる" };
            closeButton.Click += (s, e) => DoOk();
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(444, 359);
            Controls.AddRange(new Control[] { infoTextBox, closeButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "PrinterInfoForm";
            Text = "プリンタ情報";
            Load += PrinterInfoForm_Load;
        }
    }
}
