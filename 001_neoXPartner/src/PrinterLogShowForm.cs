/*
 * Dialog that lists which layout item feeds which field of one printer log, and lets the user
 * change the field. Load flattens the child layouts of every layout into one list whose positions
 * line up with LinkedItems and LytLogId. It then adds a grid row for each item entry whose layout
 * uses this log's id, recording the row's key in rowKeys. DoOk pairs grid row r with rowKeys[r],
 * so the rows must stay in the order they were added.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 履歴定義 log を使うレイアウトの項目と履歴フィールドの対応を表示・編集するダイアログ。
    /// LinkedItems[i] / LytLogId[i] は全子レイアウトをレイアウト順に並べた i 番目に対応する。
    /// OK で LinkedItems の値（フィールド番号、0 はなし）を書き換える。
    /// </summary>
    public class PrinterLogShowForm : CommonDialog, IUIAppColorSet
    {
        public PrinterLog log = new PrinterLog();
        public List<Dictionary<string, byte>> LinkedItems { get; set; } = new List<Dictionary<string, byte>>();
        public List<uint> LytLogId { get; set; } = new List<uint>();

        private DataGridView linkDataGridView;
        private Button okButton, cancelButton;
        /// <summary>
        /// Each entry holds the position in LinkedItems and the item key that the matching grid row
        /// writes back to.
        /// </summary>
        private readonly List<Tuple<int, string>> rowKeys = new List<Tuple<int, string>>();

        public PrinterLogShowForm()
        {
            InitializeComponent();
        }

        private void PrinterLogShowForm_Load(object sender, EventArgs e)
        {
            Text = string.Format("履歴の使用状況 - {0}", log.log.caption);
            DataGridViewComboBoxColumn fieldColumn = (DataGridViewComboBoxColumn)linkDataGridView.Columns[2];
            fieldColumn.Items.Add("0:なし");
            // A combo entry's index equals its field number: entry 0 means no field, and entry i+1
            // is fields[i].
            for (int i = 0; i < log.log.fields.Count; i++) fieldColumn.Items.Add(string.Format("{0}:{1}", i + 1, log.log.fields[i].caption));

            List<ChildLayout> all = new List<ChildLayout>();
            DataCenter.GetData().GetCurrentPartnerData().layoutManager.layouts.ForEach(l => all.AddRange(l.childLayouts));
            for (int i = 0; i < LinkedItems.Count && i < LytLogId.Count; i++)
            {
                if (LytLogId[i] != (uint)log.log.id) continue;
                // When there are fewer child layouts than entries, the row falls back to the
                // position number and the raw item key for its captions.
                ChildLayout clyt = i < all.Count ? all[i] : null;
                foreach (KeyValuePair<string, byte> kv in LinkedItems[i])
                {
                    LayoutItemBase item = clyt != null ? clyt.items[kv.Key] : null;
                    // A stored field number beyond the list is shown as entry 0. With two fields,
                    // for example, a stored 5 displays as "none", and OK then writes 0 back.
                    int v = kv.Value < fieldColumn.Items.Count ? kv.Value : 0;
                    linkDataGridView.Rows.Add(clyt != null ? clyt.owner.header.caption : i.ToString(), item != null ? item.itemBase.caption : kv.Key, fieldColumn.Items[v]);
                    rowKeys.Add(Tuple.Create(i, kv.Key));
                }
            }
            okButton.Enabled = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
            ResetUI(UIAPPSettingManager.Setting);
        }

        protected override void DoOk()
        {
            if (!okButton.Enabled) return;
            // Commits a combo cell that is still being edited, so its new choice is read below.
            linkDataGridView.EndEdit();
            DataGridViewComboBoxColumn fieldColumn = (DataGridViewComboBoxColumn)linkDataGridView.Columns[2];
            for (int r = 0; r < rowKeys.Count; r++)
            {
                // Looking up the cell's text recovers the field number; -1 (no match) leaves the
                // stored value alone.
                int v = fieldColumn.Items.IndexOf(linkDataGridView.Rows[r].Cells[2].Value);
                if (v >= 0) LinkedItems[rowKeys[r].Item1][rowKeys[r].Item2] = (byte)v;
            }
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetDataGridView(linkDataGridView);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            linkDataGridView = new DataGridView
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Location = new Point(12, 12), Size = new Size(520, 300),
                AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.CellSelect, EditMode = DataGridViewEditMode.EditOnEnter,
            };
            linkDataGridView.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "レイアウト", ReadOnly = true, Width = 170 });
            linkDataGridView.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "項目", ReadOnly = true, Width = 170 });
            linkDataGridView.Columns.Add(new DataGridViewComboBoxColumn { HeaderText = "履歴フィールド", Width = 160 });
            okButton = new Button { Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new Point(356, 322), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new Point(447, 322), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(544, 359);
            Controls.AddRange(new Control[] { linkDataGridView, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "PrinterLogShowForm";
            Load += PrinterLogShowForm_Load;
        }
    }
}
