/*
 * Shared base for item property panels. The constructor builds the detail tab with caption, print
 * and rotate rows. Depending on its flags, it also adds a data tab holding ItemInput and a font
 * tab holding ItemFont. Subclasses add their own rows through the Add helpers and override
 * LoadDetail and SaveDetail. A subclass's Init calls InitItem, which loads the item into the
 * controls while isAutoSet is set and keeps a copy in oldItem. Each later change runs SetProperty,
 * which writes the panel into the item, rebuilds it, updates layout, preset and tree, and lets
 * AddUndo record a step when the item differs from that copy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 項目プロパティパネル（TextProperty など）の共通部分。
    /// 詳細タブ（見出し・印字・回転と各パネル固有の設定）、データタブ（ItemInput）、フォントタブ（ItemFont）を持つ。
    /// 値が変わるたびに項目へ書き戻し、表示を更新して元に戻す操作を記録する。
    /// </summary>
    public class ItemPropertyBase : UserControl, ICheckPropertyData, IUIAppColorSet, IUndoProperty
    {
        public LayoutControl owner = null;

        protected LayoutItemBase item = null;
        /// <summary>
        /// Copy of the item as last loaded or recorded; AddUndo compares against it and replaces it
        /// after each recorded step.
        /// </summary>
        protected LayoutItemBase oldItem = null;
        protected EncodeTransfer et = null;
        /// <summary>true の間はコントロールの変更を項目に書き戻さない</summary>
        protected bool isAutoSet = false;
        /// <summary>
        /// While true, SetProperty writes nothing back.
        /// </summary>
        protected bool readOnly = false;

        protected TabControl tabControl;
        protected Panel detailPanel;
        protected TextBox captionTextBox;
        protected CheckBox printOutCheckBox;
        protected ComboBox rotateComboBox;
        protected ItemInput itemInput = null;
        protected ItemFont itemFont = null;
        /// <summary>
        /// Top of the next detail row; each AddRow advances it by 29.
        /// </summary>
        private int nextY = 12;
        /// <summary>
        /// Labels and controls in the order they were added, so a captioned control's label is the
        /// entry just before it.
        /// </summary>
        private readonly List<Control> detailControls = new List<Control>();

        public bool IsSavePreset { get; set; }
        public bool IsModify { get; set; }

        public LayoutItemBase itemChange
        {
            get { return item; }
        }

        protected ItemPropertyBase() : this(true, true, true)
        {
        }

        protected ItemPropertyBase(bool hasData, bool hasFont, bool hasRotate)
        {
            SuspendLayout();
            tabControl = new TabControl { Dock = DockStyle.Fill };
            detailPanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            TabPage detailPage = new TabPage("詳細");
            detailPage.Controls.Add(detailPanel);
            tabControl.TabPages.Add(detailPage);

            captionTextBox = AddTextBox("項目名");
            // The caption has no per-keystroke handler; it is written back when the box is
            // validated or on Enter.
            captionTextBox.Validated += (s, e) => SetProperty(captionTextBox, true);
            captionTextBox.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) SetProperty(captionTextBox, true); };
            printOutCheckBox = AddCheckBox("印字する");
            rotateComboBox = AddComboBox("回転", "0°", "90°", "180°", "270°");
            rotateComboBox.Visible = hasRotate;
            // Hides the rotate row's label together with the combo box, using the entry just
            // before the combo in detailControls.
            detailControls[detailControls.IndexOf(rotateComboBox) - 1].Visible = hasRotate;

            if (hasData)
            {
                itemInput = new ItemInput { Dock = DockStyle.Fill };
                TabPage dataPage = new TabPage("データ") { AutoScroll = true };
                dataPage.Controls.Add(itemInput);
                tabControl.TabPages.Add(dataPage);
            }
            if (hasFont)
            {
                itemFont = new ItemFont { Location = new Point(3, 0) };
                TabPage fontPage = new TabPage("フォント") { AutoScroll = true };
                fontPage.Controls.Add(itemFont);
                tabControl.TabPages.Add(fontPage);
            }
            Controls.Add(tabControl);
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Size = new Size(520, 420);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            ResumeLayout(false);
        }

        #region 詳細タブに行を追加する

        /// <summary>
        /// Captioned rows put the label at x 12 and the control at x 150; a null caption places the
        /// control alone at x 14. With nextY starting at 12, the caption row sits at 12, print at
        /// 41, rotate at 70, and a subclass's first row at 99. A width of 0 keeps the control's own
        /// width.
        /// </summary>
        private void AddRow(string caption, Control c, int width)
        {
            if (caption != null)
            {
                Label l = new Label { AutoSize = true, Location = new Point(12, nextY + 3), Text = caption };
                detailPanel.Controls.Add(l);
                detailControls.Add(l);
                c.Location = new Point(150, nextY);
            }
            else
            {
                c.Location = new Point(14, nextY);
            }
            if (width > 0) c.Width = width;
            detailPanel.Controls.Add(c);
            detailControls.Add(c);
            nextY += 29;
        }

        /// <summary>
        /// Unlike the other helpers this hooks no change handler; the caller decides when the text
        /// is written back.
        /// </summary>
        protected TextBox AddTextBox(string caption)
        {
            TextBox t = new TextBox();
            AddRow(caption, t, 220);
            return t;
        }

        protected CheckBox AddCheckBox(string text)
        {
            CheckBox c = new CheckBox { AutoSize = true, Text = text };
            c.CheckedChanged += (s, e) => SetProperty(c, true);
            AddRow(null, c, 0);
            return c;
        }

        protected ComboBox AddComboBox(string caption, params string[] items)
        {
            ComboBox c = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            c.Items.AddRange(items);
            c.SelectedIndexChanged += (s, e) => SetProperty(c, true);
            AddRow(caption, c, 160);
            return c;
        }

        protected NumericUpDown AddNumeric(string caption, decimal min, decimal max)
        {
            NumericUpDown n = new PartnerNumericUpDown { Minimum = min, Maximum = max };
            n.ValueChanged += (s, e) => SetProperty(n, true);
            AddRow(caption, n, 100);
            return n;
        }

        /// <summary>値を範囲内に収めて設定する</summary>
        protected static void SetValue(NumericUpDown n, decimal v)
        {
            // Setting Value outside the range throws, so v is clamped first: 300 with a maximum of
            // 255 sets 255.
            n.Value = Math.Max(n.Minimum, Math.Min(n.Maximum, v));
        }

        #endregion

        /// <summary>
        /// 項目を表示する。各パネルの Init から呼ばれる。
        /// </summary>
        protected void InitItem(LayoutItemBase it)
        {
            readOnly = !DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
            // Stays true until the detail controls, ItemInput and ItemFont are all loaded, so
            // their change events do not write partial values back.
            isAutoSet = true;
            item = it;
            // The previous baseline is disposed before a new copy replaces it.
            if (oldItem != null) oldItem.Dispose();
            oldItem = it.Copy();
            // 表示時のデータ元を覚える（SetItemAllChildLayout が入力項目になったかを比べる）
            LayoutItemBase.oldDataSource = it.itemBase.dataSource;
            // Uses the owning control's encoder when its partner data is set, otherwise the global
            // one.
            et = owner != null && owner.myPData != null ? owner.myPData.et : DataCenter.GetET();

            captionTextBox.Text = it.itemBase.caption;
            printOutCheckBox.Checked = it.itemBase.printProperty.isPrintOut;
            // Rotate values outside 0..3 are shown as the nearest end of the combo's range.
            rotateComboBox.SelectedIndex = Math.Max(0, Math.Min(3, (int)it.itemBase.printProperty.rotate));
            rotateComboBox.Enabled = !(it.owner.header.isFreeSize || it.owner.header.isFreeBarcode);
            LoadDetail();
            if (itemInput != null)
            {
                itemInput.et = et;
                itemInput.isFixDataLength = it.isFixDataLength;
                itemInput.ownerCheck = this;
                itemInput.Init(it);
            }
            // The font tab is loaded only for items that implement IMyFont; otherwise it keeps
            // what it showed before.
            if (itemFont != null && it is IMyFont)
            {
                itemFont.et = et;
                itemFont.ownerCheck = this;
                itemFont.Init(new List<IMyFont>() { (IMyFont)it });
            }
            // A fresh load starts with nothing pending, so AddUndo sees only changes made after
            // this point.
            IsModify = false;
            IsSavePreset = false;
            isAutoSet = false;
            SetReadOnlyUI();
        }

        /// <summary>各パネル固有のコントロールに項目の値を表示する</summary>
        protected virtual void LoadDetail()
        {
        }

        /// <summary>各パネル固有のコントロールの値を項目に書き戻す</summary>
        protected virtual void SaveDetail()
        {
        }

        public void SetProperty(Control sender, bool isCallOSet = true)
        {
            // 元に戻すで子レイアウトごと置き換わった項目には、パネルに残った編集を書き戻さない
            if (isAutoSet || item == null || readOnly || !item.owner.owner.childLayouts.Contains(item.owner)) return;
            // Set for the whole update so control events raised by the writes and refreshes below
            // do not re-enter SetProperty; the finally block clears it even when a step throws.
            isAutoSet = true;
            try
            {
                // The preset is found through the owner chain by the layout's header id and may be
                // null.
                Preset preset = item.owner.owner.owner.owner.presetManager.GetPreset(item.owner.owner.header.id);
                string cap = captionTextBox.Text.Trim();
                // A blank or unchanged caption leaves the item's caption as it was.
                if (cap != "" && cap != item.itemBase.caption)
                {
                    item.itemBase.caption = cap;
                    // The preset column is renamed only when the preset already has a column for
                    // this item id, and the preset is then marked for saving.
                    if (preset != null && preset.ContainsColumn(item.itemBase.id))
                    {
                        preset.RenameColumn(item.itemBase.id, cap);
                        MainFormNeoX.GetForm().GetPresetControl().SetPresetTableColumn(item);
                        IsSavePreset = true;
                    }
                }
                item.itemBase.printProperty.isPrintOut = printOutCheckBox.Checked;
                // With no selection the stored rotation stays unchanged.
                if (rotateComboBox.SelectedIndex >= 0) item.itemBase.printProperty.rotate = (ItemRotate)rotateComboBox.SelectedIndex;
                // SaveDetail runs before MakeSize and Make, so the item is sized and built from
                // the new values.
                SaveDetail();
                item.MakeSize(et);
                item.Make(et);
                if (owner != null)
                {
                    owner.SetItemAllChildLayout(item);
                    // プリセット列のない入力項目（入力になったばかり）は、SetItemAllChildLayout 後の id で列を足し入力順に加える
                    if (preset != null && item.IsDataSourceInput() && preset.ResetColumn(item.itemBase.id, item.itemBase.caption, true))
                    {
                        item.owner.AddInputOrder(item);
                        IsSavePreset = true;
                        MainFormNeoX.GetForm().GetPresetControl().SetColumnAddProperty(new List<LayoutItemBase>() { item });
                    }
                    // 次の変更はこのデータ元と比べる
                    LayoutItemBase.oldDataSource = item.itemBase.dataSource;
                    // 固定データ・計算式の値は選択中のプリセット行と合わせて描き直す
                    item.owner.ResizeAllItemGroup();
                    MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
                    owner.ResetItemNode(item.owner, item);
                }
                // Runs on every write that passed the guard, with or without an owner; it records
                // a step only if something changed.
                AddUndo(true);
            }
            finally
            {
                isAutoSet = false;
            }
        }

        /// <summary>
        /// 表示時から変わっていれば（add のとき）元に戻す操作を記録する。変更があったかどうかを返す。
        /// </summary>
        public bool AddUndo(bool add)
        {
            if (item == null) return false;
            // Counts as modified when either flag is pending, when there is no baseline, or when
            // the item differs from oldItem by Equals.
            bool modified = IsModify || IsSavePreset || oldItem == null || !item.Equals(oldItem);
            // With add false the method only reports; nothing is recorded or reset.
            if (!modified || !add) return modified;
            var undo = MainFormNeoX.GetForm().method.undo;
            // A pending preset change is recorded together with the current preset.
            if (IsSavePreset) undo.ModifyCurrentLayout(undo.GetCurrentPreset());
            else undo.ModifyCurrentLayout();
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            if (oldItem != null) oldItem.Dispose();
            // The new copy becomes the baseline: after a caption edit is recorded, a second call
            // with no further change returns false.
            oldItem = item.Copy();
            IsModify = false;
            IsSavePreset = false;
            return true;
        }

        public virtual bool CheckData(bool isShowMsg = true)
        {
            // Without a loaded item there is nothing to check, so the panel counts as valid.
            if (item == null) return true;
            if (captionTextBox.Text.Trim() == "")
            {
                // With isShowMsg false the result is the same but no message box appears.
                if (isShowMsg) MessageBox.Show("項目名を入力してください。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (itemInput != null && !itemInput.CheckData(isShowMsg)) return false;
            return true;
        }

        public void SetReadOnlyUI()
        {
            readOnly = !DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
            detailPanel.Enabled = !readOnly;
            // ItemInput is updated only when an item has been loaded into it.
            if (itemInput != null && item != null) itemInput.SetReadOnlyUI();
            if (itemFont != null) itemFont.Enabled = !readOnly;
        }

        public virtual void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetControls(detailPanel);
            if (itemInput != null) itemInput.ResetUI(setting);
            if (itemFont != null) itemFont.ResetUI(setting);
            setting.SetTabControls(tabControl);
            setting.SetFont(this);
        }
    }
}
