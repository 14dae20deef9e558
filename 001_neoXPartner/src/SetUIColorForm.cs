/*
 * Lets the user recolour the screen. On Load it walks every public instance Color field of
 * UIAPPSetting by reflection, adds one grid row per field, and paints the second cell with that
 * field's value from setting. Double-clicking a row opens a ColorDialog set to the current value,
 * then writes the chosen colour back into setting and into the cell. OK only sets DialogResult, so
 * the edited values stay in setting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 画面の配色（UIAPPSetting の各色）を編集するダイアログ。setting のコピーを編集する。
    /// </summary>
    public class SetUIColorForm : CommonDialog, IUIAppColorSet
    {
        /// <summary>
        /// Assign this before the form loads, because Load reads its colours to fill the grid, and
        /// the double-click handler changes it in place.
        /// </summary>
        public UIAPPSettingManager.UIAPPSetting setting = new UIAPPSettingManager.UIAPPSetting();

        private DataGridView colorDataGridView;
        private Button okButton, cancelButton;
        /// <summary>
        /// Row i of the grid maps to colorFields[i], in the order GetFields returns; Load fills
        /// both lists together.
        /// </summary>
        private readonly List<FieldInfo> colorFields = new List<FieldInfo>();

        public SetUIColorForm()
        {
            InitializeComponent();
        }

        private void SetUIColorForm_Load(object sender, EventArgs e)
        {
            foreach (FieldInfo f in typeof(UIAPPSettingManager.UIAPPSetting).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.FieldType != typeof(Color)) continue;
                colorFields.Add(f);
                int r = colorDataGridView.Rows.Add(f.Name, "");
                // SelectionBackColor is set as well, so a row selected under full-row selection
                // still shows its colour and not the highlight.
                colorDataGridView.Rows[r].Cells[1].Style.BackColor = (Color)f.GetValue(setting);
                colorDataGridView.Rows[r].Cells[1].Style.SelectionBackColor = (Color)f.GetValue(setting);
            }
            ResetUI(UIAPPSettingManager.Setting);
        }

        private void colorDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Skips header clicks (RowIndex -1) and any row that has no field behind it.
            if (e.RowIndex < 0 || e.RowIndex >= colorFields.Count) return;
            FieldInfo f = colorFields[e.RowIndex];
            using (ColorDialog cd = new ColorDialog())
            {
                cd.Color = (Color)f.GetValue(setting);
                // Cancel leaves both setting and the cell unchanged.
                if (cd.ShowDialog(this) != DialogResult.OK) return;
                f.SetValue(setting, cd.Color);
                colorDataGridView.Rows[e.RowIndex].Cells[1].Style.BackColor = cd.Color;
                colorDataGridView.Rows[e.RowIndex].Cells[1].Style.SelectionBackColor = cd.Color;
            }
        }

        protected override void DoOk()
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The parameter hides the field of the same name, so the form is styled from whatever is
        /// passed in, which Load makes the global setting, not the copy being edited.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            colorDataGridView = new DataGridView
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Location = new Point(12, 12), Size = new Size(320, 300),
                AllowUserToAddRows = false, AllowUserToDeleteRows = false, ReadOnly = true, RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false,
            };
            colorDataGridView.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "項目", Width = 220 });
            colorDataGridView.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "色", Width = 80 });
            colorDataGridView.CellDoubleClick += colorDataGridView_CellDoubleClick;
            okButton = new Button { Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new Point(156, 322), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new Point(247, 322), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(344, 359);
            Controls.AddRange(new Control[] { colorDataGridView, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "SetUIColorForm";
            Text = "画面の配色";
            Load += SetUIColorForm_Load;
        }
    }
}
