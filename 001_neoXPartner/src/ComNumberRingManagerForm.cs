/*
 * Edits the shared numbering rings held in NumberRingManager in place. The list box mirrors
 * comNumberRings by index, and selecting an entry copies its name, start, end and step into the
 * edit fields. Apply writes those fields back, while Add and Delete change the collection and then
 * call RefreshList to rebuild the list. On Load, Add, Delete and Apply are disabled when the
 * current data's password manager does not allow full editing. Close reports OK and undoes
 * nothing, so every change is already in the manager object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 共通ナンバリング（通し番号）の一覧を編集するダイアログ。NumberRingManager のコピーを直接編集する。
    /// </summary>
    public class ComNumberRingManagerForm : CommonDialog, IUIAppColorSet
    {
        public ComNumberRingManager NumberRingManager { get; set; } = new ComNumberRingManager();

        private ListBox ringListBox;
        private Label nameLabel, startLabel, endLabel, stepLabel;
        private TextBox nameTextBox, startTextBox, endTextBox;
        private NumericUpDown stepNumericUpDown;
        private Button addButton, deleteButton, applyButton, closeButton;

        public ComNumberRingManagerForm()
        {
            InitializeComponent();
        }

        private void ComNumberRingManagerForm_Load(object sender, EventArgs e)
        {
            RefreshList(0);
            bool edit = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
            addButton.Enabled = deleteButton.Enabled = applyButton.Enabled = edit;
            ResetUI(UIAPPSettingManager.Setting);
        }

        /// <summary>
        /// Rebuilds the list from the collection and selects sel clamped to the valid range, which
        /// fires SelectedIndexChanged and fills the fields; for example, deleting the last of three
        /// rings calls this with 2, and Math.Min(2, 1) selects index 1.
        /// </summary>
        private void RefreshList(int sel)
        {
            ringListBox.Items.Clear();
            foreach (ComNumberRing r in NumberRingManager.comNumberRings) ringListBox.Items.Add(string.Format("{0}: {1}", r.ring.id, r.ring.name));
            // With no rings nothing can be selected, so the handler is called directly; it then
            // sees index -1 and blanks every field.
            if (ringListBox.Items.Count > 0) ringListBox.SelectedIndex = Math.Max(0, Math.Min(sel, ringListBox.Items.Count - 1));
            else ringListBox_SelectedIndexChanged(null, null);
        }

        private void ringListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i = ringListBox.SelectedIndex;
            ComNumberRing r = i >= 0 ? NumberRingManager.comNumberRings[i] : null;
            nameTextBox.Text = r != null ? r.ring.name : "";
            startTextBox.Text = r != null ? r.ring.numberRing.startNumber : "";
            endTextBox.Text = r != null ? r.ring.numberRing.endNumber : "";
            // A stored step of 0 is shown as 1, because the control's minimum is 1 and setting a
            // smaller Value would throw.
            stepNumericUpDown.Value = r != null ? Math.Max((byte)1, r.ring.numberRing.step) : 1;
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            ComNumberRing r = new ComNumberRing();
            r.ring.id = NumberRingManager.GetAID();
            r.ring.name = NumberRingManager.GetAName();
            // New rings start at step 1 so that they fit the step control's minimum.
            r.ring.numberRing.step = 1;
            NumberRingManager.comNumberRings.Add(r);
            RefreshList(NumberRingManager.comNumberRings.Count - 1);
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            int i = ringListBox.SelectedIndex;
            if (i < 0) return;
            ComNumberRing r = NumberRingManager.comNumberRings[i];
            // A ring that a numbering formula or any layout text item still refers to by id is
            // kept, and the user is told why.
            if (NumberRingManager.IsUseComNumberRingInComNumberFormula(r.ring.id) || IsUsedInLayouts(r.ring.id))
            {
                MessageBox.Show(this, "使用されているため削除できません。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            NumberRingManager.comNumberRings.RemoveAt(i);
            RefreshList(i);
        }

        /// <summary>
        /// Walks every layout, child layout and item of the current data and returns true at the
        /// first text item whose number ring points to the given shared ring id.
        /// </summary>
        private static bool IsUsedInLayouts(int id)
        {
            foreach (neoXPartner.Layout lyt in DataCenter.GetData().GetCurrentPartnerData().layoutManager.layouts)
                foreach (ChildLayout cl in lyt.childLayouts)
                    foreach (LayoutItemBase item in cl.items)
                        if (item is TextItem && ((TextItem)item).item.numberRing != null && ((TextItem)item).item.numberRing.comNumberRingId == id) return true;
            return false;
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            int i = ringListBox.SelectedIndex;
            // Nothing is written when no row is selected or the trimmed name is empty; start and
            // end are stored as trimmed text with no numeric check.
            if (i < 0 || nameTextBox.Text.Trim() == "") return;
            ComNumberRing r = NumberRingManager.comNumberRings[i];
            r.ring.name = nameTextBox.Text.Trim();
            r.ring.numberRing.startNumber = startTextBox.Text.Trim();
            r.ring.numberRing.endNumber = endTextBox.Text.Trim();
            // The control's 1 to 255 range keeps this byte cast from overflowing.
            r.ring.numberRing.step = (byte)stepNumericUpDown.Value;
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
            setting.SetListBox(ringListBox);
            setting.SetTextBox(nameTextBox);
            setting.SetTextBox(startTextBox);
            setting.SetTextBox(endTextBox);
            setting.SetNumericUpDown(stepNumericUpDown);
            setting.SetButtonAppearance(addButton);
            setting.SetButtonAppearance(deleteButton);
            setting.SetButtonAppearance(applyButton);
            setting.SetButtonAppearance(closeButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            ringListBox = new ListBox { Location = new Point(12, 12), Size = new Size(220, 230), IntegralHeight = false };
            addButton = new Button { Location = new Point(12, 250), Size = new Size(85, 25), Text = "追加" };
            deleteButton = new Button { Location = new Point(103, 250), Size = new Size(85, 25), Text = "削除" };
            nameLabel = new Label { AutoSize = true, Location = new Point(244, 15), Text = "名称" };
            nameTextBox = new TextBox { Location = new Point(320, 12), Size = new Size(150, 23), MaxLength = 32 };
            startLabel = new Label { AutoSize = true, Location = new Point(244, 45), Text = "開始番号" };
            startTextBox = new TextBox { Location = new Point(320, 42), Size = new Size(150, 23), MaxLength = 20 };
            endLabel = new Label { AutoSize = true, Location = new Point(244, 75), Text = "終了番号" };
            endTextBox = new TextBox { Location = new Point(320, 72), Size = new Size(150, 23), MaxLength = 20 };
            stepLabel = new Label { AutoSize = true, Location = new Point(244, 105), Text = "増分" };
            stepNumericUpDown = new PartnerNumericUpDown { Location = new Point(320, 102), Size = new Size(70, 23), Minimum = 1, Maximum = 255, Value = 1 };
            applyButton = new Button { Location = new Point(385, 134), Size = new Size(85, 25), Text = "変更" };
            closeButton = new Button { Location = new Point(385, 250), Size = new Size(85, 25), Text = "閉じる" };
            ringListBox.SelectedIndexChanged += ringListBox_SelectedIndexChanged;
            addButton.Click += addButton_Click;
            deleteButton.Click += deleteButton_Click;
            applyButton.Click += applyButton_Click;
            closeButton.Click += (s, e) => DoOk();
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(482, 287);
            Controls.AddRange(new Control[] { ringListBox, addButton, deleteButton, nameLabel, nameTextBox, startLabel, startTextBox, endLabel, endTextBox, stepLabel, stepNumericUpDown, applyButton, closeButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "ComNumberRingManagerForm";
            Text = "通し番号";
            Load += ComNumberRingManagerForm_Load;
        }
    }
}
