/*
 * Shows the strings in Tables in a list box and lets the user pick one. The Load handler reads
 * Tables, so it must be filled before the dialog is shown; it also selects the first entry and
 * applies the current UI colours. OK or a double-click copies the selected position into
 * TableIndex and closes with DialogResult.OK, and Cancel closes with DialogResult.Cancel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 書き出すテーブルを選ぶダイアログ。Tables に見出しを入れ、選んだ位置を TableIndex で返す。
    /// </summary>
    public class OutportTableForm : CommonDialog, IUIAppColorSet
    {
        public List<string> Tables { get; set; } = new List<string>();
        /// <summary>
        /// Stays -1 when the dialog is cancelled, so callers should check the DialogResult before
        /// using it as an index into Tables.
        /// </summary>
        public int TableIndex { get; private set; } = -1;

        private ListBox tableListBox;
        private Button okButton, cancelButton;

        public OutportTableForm()
        {
            InitializeComponent();
        }

        private void OutportTableForm_Load(object sender, EventArgs e)
        {
            tableListBox.Items.AddRange(Tables.ToArray());
            if (tableListBox.Items.Count > 0) tableListBox.SelectedIndex = 0;
            ResetUI(UIAPPSettingManager.Setting);
        }

        protected override void DoOk()
        {
            // With an empty Tables nothing is selected, so OK does nothing and the dialog stays
            // open.
            if (tableListBox.SelectedIndex < 0) return;
            TableIndex = tableListBox.SelectedIndex;
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetListBox(tableListBox);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            tableListBox = new ListBox { Location = new Point(12, 12), Size = new Size(260, 200), IntegralHeight = false };
            tableListBox.DoubleClick += (s, e) => DoOk();
            okButton = new Button { Location = new Point(96, 222), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(187, 222), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(284, 259);
            Controls.AddRange(new Control[] { tableListBox, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "OutportTableForm";
            Text = "テーブルの書き出し";
            Load += OutportTableForm_Load;
        }
    }
}
