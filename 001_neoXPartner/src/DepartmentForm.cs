/*
 * Dialog that edits the current data's department list in place. The list box rows follow the
 * order of departnerments, so every handler uses the selected row index directly as the list
 * index; after each change RefreshList rebuilds the rows and reselects a clamped index. Add,
 * delete and rename are enabled only when the password manager allows editing everything, while
 * the close button stays usable.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 部門の追加・削除・名称変更を行うダイアログ。変更は現在のデータにすぐ反映される。
    /// </summary>
    public class DepartmentForm : CommonDialog, IUIAppColorSet
    {
        private ListBox depListBox;
        private TextBox nameTextBox;
        private Button addButton, deleteButton, renameButton, closeButton;

        public DepartmentForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Looked up again on every use, so the dialog always works on whichever data is current at
        /// that moment.
        /// </summary>
        private PartnerData PData { get { return DataCenter.GetData().GetCurrentPartnerData(); } }

        private void DepartmentForm_Load(object sender, EventArgs e)
        {
            RefreshList(0);
            bool edit = PData.passwordManager.IsEnableEditAll();
            addButton.Enabled = deleteButton.Enabled = renameButton.Enabled = edit;
            ResetUI(UIAPPSettingManager.Setting);
        }

        private void RefreshList(int sel)
        {
            depListBox.Items.Clear();
            foreach (PartnerDerpartment d in PData.departmentManager.departnerments)
                depListBox.Items.Add(string.Format("{0}: {1}", d.id, d.name));
            // The requested row is clamped to the list: with 3 rows, sel 5 selects row 2 and sel
            // -1 selects row 0; an empty list selects nothing.
            if (depListBox.Items.Count > 0) depListBox.SelectedIndex = Math.Max(0, Math.Min(sel, depListBox.Items.Count - 1));
        }

        private void depListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i = depListBox.SelectedIndex;
            if (i >= 0) nameTextBox.Text = PData.departmentManager.departnerments[i].name;
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            PartnerDerpartment dp = PData.departmentManager.NewDepartment();
            // A new department with id 0 is taken back out of the list and never passed to
            // PData.NewDepartment.
            if (dp.id == 0)
            {
                PData.departmentManager.departnerments.Remove(dp);
                return;
            }
            PData.NewDepartment(dp);
            RefreshList(PData.departmentManager.departnerments.Count - 1);
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            int i = depListBox.SelectedIndex;
            if (i < 0) return;
            PartnerDerpartment dp = PData.departmentManager.departnerments[i];
            // No is the default button, so pressing Enter keeps the department.
            if (MessageBox.Show(this, string.Format("部門「{0}」を削除しますか？", dp.name), PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;
            // The data is told first while the department is still in the list, then the row is
            // dropped; RefreshList(i) then selects the next row, or the new last one when the last
            // was deleted.
            PData.RemoveDepartment(dp);
            PData.departmentManager.departnerments.RemoveAt(i);
            RefreshList(i);
        }

        private void renameButton_Click(object sender, EventArgs e)
        {
            int i = depListBox.SelectedIndex;
            string name = nameTextBox.Text.Trim();
            // Blank or whitespace-only names are ignored.
            if (i < 0 || name == "") return;
            PData.departmentManager.departnerments[i].name = name;
            RefreshList(i);
        }

        protected override void DoOk()
        {
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetListBox(depListBox);
            setting.SetTextBox(nameTextBox);
            setting.SetButtonAppearance(addButton);
            setting.SetButtonAppearance(deleteButton);
            setting.SetButtonAppearance(renameButton);
            setting.SetButtonAppearance(closeButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            depListBox = new ListBox { Location = new Point(12, 12), Size = new Size(220, 200), IntegralHeight = false };
            nameTextBox = new TextBox { Location = new Point(12, 220), Size = new Size(220, 23), MaxLength = 32 };
            addButton = new Button { Location = new Point(242, 12), Size = new Size(85, 25), Text = "追加" };
            deleteButton = new Button { Location = new Point(242, 43), Size = new Size(85, 25), Text = "削除" };
            renameButton = new Button { Location = new Point(242, 219), Size = new Size(85, 25), Text = "名称変更" };
            closeButton = new Button { Location = new Point(242, 256), Size = new Size(85, 25), Text = "閉じる" };
            depListBox.SelectedIndexChanged += depListBox_SelectedIndexChanged;
            addButton.Click += addButton_Click;
            deleteButton.Click += deleteButton_Click;
            renameButton.Click += renameButton_Click;
            closeButton.Click += (s, e) => DoOk();
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(339, 293);
            Controls.AddRange(new Control[] { depListBox, nameTextBox, addButton, deleteButton, renameButton, closeButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "DepartmentForm";
            Text = "部門設定";
            Load += DepartmentForm_Load;
        }
    }
}
