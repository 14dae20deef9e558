/*
 * Property panel for one child layout's header. Init loads a header into the controls while change
 * handlers are muted, and keeps a copy of it. Each control change then runs SetProperty, which
 * writes every value back into the header, refreshes the owner's view and records undo through
 * AddUndo. AddUndo compares the header with that copy to decide whether anything changed. Editing
 * is disabled as a whole when the current password settings do not allow editing everything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 子レイアウト（見出し・消費税率・枚数・特殊値）のプロパティパネル
    /// </summary>
    public class ChildLayoutProperty : UserControl, ICheckPropertyData, IUIAppColorSet, IUndoProperty
    {
        public LayoutControl owner = null;

        private ChildLayout clyt = null;
        /// <summary>
        /// Snapshot of the header at the last Init or recorded undo; AddUndo compares against it.
        /// </summary>
        private neoXChildLayoutHeader oldHeader = null;
        /// <summary>
        /// True while Init fills the controls, so the change events it causes do not write back or
        /// add undo.
        /// </summary>
        private bool isAutoSet = false;
        /// <summary>
        /// Set by SetReadOnlyUI; SetProperty ignores changes and the tax box stays disabled while
        /// it is true.
        /// </summary>
        private bool readOnly = false;
        private Panel mainPanel;
        private TextBox captionTextBox;
        private GroupBox taxGroupBox;
        private RadioButton taxNoneRadioButton, tax1RadioButton, tax2RadioButton;
        private CheckBox fixPagesCheckBox, defaultPagesCheckBox;
        private NumericUpDown fixPagesNumericUpDown, defaultPagesNumericUpDown, userDefineNumericUpDown, tagNumericUpDown;
        private Label userDefineLabel, tagLabel;

        public bool IsSavePreset { get; set; }
        public bool IsModify { get; set; }

        /// <summary>
        /// This panel edits no layout item, so there is always none to report.
        /// </summary>
        public LayoutItemBase itemChange
        {
            get { return null; }
        }

        public ChildLayoutProperty()
        {
            InitializeComponent();
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            ResetUI(UIAPPSettingManager.Setting);
        }

        /// <summary>
        /// The copy of the header is taken before any control is set, so the first real change
        /// compares against the loaded state.
        /// </summary>
        public void Init(ChildLayout c)
        {
            clyt = c;
            oldHeader = c.header.Copy();
            isAutoSet = true;
            // 見出しの無い子レイアウト（値引きウィザードで作ったもの等）はレイアウトの名前を引き継ぐ
            captionTextBox.Text = string.IsNullOrEmpty(c.header.caption) ? c.owner.header.caption : c.header.caption;
            // A tax value other than 1 or 2 shows as common, and SetProperty then saves it as 0.
            taxNoneRadioButton.Checked = c.header.tax != 1 && c.header.tax != 2;
            tax1RadioButton.Checked = c.header.tax == 1;
            tax2RadioButton.Checked = c.header.tax == 2;
            fixPagesCheckBox.Checked = c.header.hasFixPages;
            // The stored page count is clamped into 0..9999 because a Value outside the box range
            // would throw; for example -5 gives 0 and 12000 gives 9999.
            fixPagesNumericUpDown.Value = Math.Max(0, Math.Min((int)fixPagesNumericUpDown.Maximum, (int)c.header.fixPages));
            defaultPagesCheckBox.Checked = c.header.hasDefaultPages;
            defaultPagesNumericUpDown.Value = Math.Max(0, Math.Min((int)defaultPagesNumericUpDown.Maximum, (int)c.header.defaultPages));
            userDefineNumericUpDown.Value = Math.Max(0, c.header.userDefineValue);
            tagNumericUpDown.Value = Math.Max(0, c.header.tag);
            fixPagesNumericUpDown.Enabled = fixPagesCheckBox.Checked;
            defaultPagesNumericUpDown.Enabled = defaultPagesCheckBox.Checked;
            bool pro = ProgramSetting.IsVerProOrAddVerDev();
            // Special value and tag are shown only in the pro or developer edition; they are
            // loaded either way and SetProperty saves them.
            userDefineLabel.Visible = userDefineNumericUpDown.Visible = tagLabel.Visible = tagNumericUpDown.Visible = pro;
            SetTaxGroupBoxEnable();
            IsModify = false;
            IsSavePreset = false;
            isAutoSet = false;
            // Runs after isAutoSet is cleared and recomputes readOnly, then sets the tax box state
            // again with the new value.
            SetReadOnlyUI();
        }

        /// <summary>
        /// 税計算付きの価格項目がある子レイアウトだけ消費税率を選べるようにする
        /// </summary>
        public void SetTaxGroupBoxEnable()
        {
            bool has = false;
            if (clyt != null)
            {
                // Stops at the first price item whose tax type is not None; with no such item, or
                // no layout, the tax choice stays disabled.
                foreach (LayoutItemBase it in clyt.items)
                {
                    PriceItem p = it as PriceItem;
                    if (p != null && p.item.tax.type != PriceType.None)
                    {
                        has = true;
                        break;
                    }
                }
            }
            taxGroupBox.Enabled = has && !readOnly;
        }

        /// <summary>
        /// Writes every control back into the header, not only the one that changed, so sender is
        /// not used here. A blank caption is skipped and the old caption stays.
        /// </summary>
        public void SetProperty(Control sender, bool isCallOSet = true)
        {
            if (isAutoSet || clyt == null || readOnly) return;
            fixPagesNumericUpDown.Enabled = fixPagesCheckBox.Checked;
            defaultPagesNumericUpDown.Enabled = defaultPagesCheckBox.Checked;
            if (captionTextBox.Text.Trim() != "") clyt.header.caption = captionTextBox.Text.Trim();
            // 子レイアウトが一つならレイアウトの名前（タブの表示）も同じにする
            if (captionTextBox.Text.Trim() != "" && clyt.owner.childLayouts.Count == 1) clyt.owner.header.caption = clyt.header.caption;
            clyt.header.tax = (byte)(tax1RadioButton.Checked ? 1 : tax2RadioButton.Checked ? 2 : 0);
            clyt.header.hasFixPages = fixPagesCheckBox.Checked;
            // The short casts cannot overflow, because both boxes are capped at 9999.
            clyt.header.fixPages = (short)fixPagesNumericUpDown.Value;
            clyt.header.hasDefaultPages = defaultPagesCheckBox.Checked;
            clyt.header.defaultPages = (short)defaultPagesNumericUpDown.Value;
            clyt.header.userDefineValue = (int)userDefineNumericUpDown.Value;
            clyt.header.tag = (int)tagNumericUpDown.Value;
            // The view is refreshed before undo is recorded, so the screen shows the change even
            // when AddUndo finds nothing new.
            if (owner != null) owner.RefreshLayoutView(clyt.owner.header.id, clyt.cid);
            AddUndo(true);
        }

        /// <summary>
        /// Returns whether the header differs from the snapshot or a change was flagged. With add
        /// false it only reports this. With add true it records an undo step (on the current preset
        /// when IsSavePreset), updates the title, takes a new snapshot and clears both flags, so
        /// the same edit is not recorded twice.
        /// </summary>
        public bool AddUndo(bool add)
        {
            if (clyt == null) return false;
            bool modified = IsModify || IsSavePreset || oldHeader == null || !clyt.header.Equals(oldHeader);
            if (!modified || !add) return modified;
            var undo = MainFormNeoX.GetForm().method.undo;
            if (IsSavePreset) undo.ModifyCurrentLayout(undo.GetCurrentPreset());
            else undo.ModifyCurrentLayout();
            MainFormNeoX.GetForm().ResetTitle();
            oldHeader = clyt.header.Copy();
            IsModify = false;
            IsSavePreset = false;
            return true;
        }

        /// <summary>
        /// Only the caption is checked: a blank or whitespace-only name fails. isShowMsg false lets
        /// a caller test without a message box.
        /// </summary>
        public bool CheckData(bool isShowMsg = true)
        {
            if (clyt == null) return true;
            if (captionTextBox.Text.Trim() == "")
            {
                if (isShowMsg) MessageBox.Show("レイアウト名を入力してください。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        public void SetReadOnlyUI()
        {
            // Recomputed on each call from the current password state, so calling it again after a
            // permission change updates the panel.
            readOnly = !DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
            mainPanel.Enabled = !readOnly;
            SetTaxGroupBoxEnable();
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetControls(mainPanel);
            setting.SetFont(this);
        }

        /// <summary>
        /// Shared handler for every editor control; each change goes through SetProperty and so
        /// through undo.
        /// </summary>
        private void Changed(object sender, EventArgs e)
        {
            SetProperty(sender as Control, true);
        }

        /// <summary>
        /// Builds the controls in code and wires their change events to Changed. The caption is
        /// committed on Validated and on Enter, not on every keystroke, so typing does not add one
        /// undo step per character.
        /// </summary>
        private void InitializeComponent()
        {
            mainPanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            captionTextBox = new TextBox { Location = new Point(130, 12), Size = new Size(220, 23) };
            captionTextBox.Validated += Changed;
            // Enter は KeyDown の前にダイアログ（PropertyForm の OK）に取られるので PreviewKeyDown で受ける
            captionTextBox.PreviewKeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Changed(captionTextBox, e); };
            taxGroupBox = new GroupBox { Location = new Point(12, 44), Size = new Size(338, 50), Text = "消費税率" };
            taxNoneRadioButton = new RadioButton { AutoSize = true, Location = new Point(10, 20), Text = "共通" };
            tax1RadioButton = new RadioButton { AutoSize = true, Location = new Point(100, 20), Text = "税率1" };
            tax2RadioButton = new RadioButton { AutoSize = true, Location = new Point(190, 20), Text = "税率2" };
            taxGroupBox.Controls.AddRange(new Control[] { taxNoneRadioButton, tax1RadioButton, tax2RadioButton });
            fixPagesCheckBox = new CheckBox { AutoSize = true, Location = new Point(14, 106), Text = "印刷枚数を固定する" };
            fixPagesNumericUpDown = new PartnerNumericUpDown { Location = new Point(200, 104), Size = new Size(80, 23), Maximum = 9999 };
            defaultPagesCheckBox = new CheckBox { AutoSize = true, Location = new Point(14, 136), Text = "印刷枚数の初期値" };
            defaultPagesNumericUpDown = new PartnerNumericUpDown { Location = new Point(200, 134), Size = new Size(80, 23), Maximum = 9999 };
            userDefineLabel = new Label { AutoSize = true, Location = new Point(12, 169), Text = "特殊値" };
            userDefineNumericUpDown = new PartnerNumericUpDown { Location = new Point(130, 166), Size = new Size(120, 23), Maximum = int.MaxValue };
            tagLabel = new Label { AutoSize = true, Location = new Point(12, 199), Text = "Tag値" };
            tagNumericUpDown = new PartnerNumericUpDown { Location = new Point(130, 196), Size = new Size(120, 23), Maximum = int.MaxValue };
            foreach (RadioButton r in new[] { taxNoneRadioButton, tax1RadioButton, tax2RadioButton }) r.CheckedChanged += (s, e) => { if (((RadioButton)s).Checked) Changed(s, e); };
            fixPagesCheckBox.CheckedChanged += Changed;
            defaultPagesCheckBox.CheckedChanged += Changed;
            fixPagesNumericUpDown.ValueChanged += Changed;
            defaultPagesNumericUpDown.ValueChanged += Changed;
            userDefineNumericUpDown.ValueChanged += Changed;
            tagNumericUpDown.ValueChanged += Changed;
            mainPanel.Controls.AddRange(new Control[] { new Label { AutoSize = true, Location = new Point(12, 15), Text = "レイアウト名" }, captionTextBox, taxGroupBox,
                fixPagesCheckBox, fixPagesNumericUpDown, defaultPagesCheckBox, defaultPagesNumericUpDown, userDefineLabel, userDefineNumericUpDown, tagLabel, tagNumericUpDown });
            Controls.Add(mainPanel);
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "ChildLayoutProperty";
            Size = new Size(370, 240);
        }
    }
}
