/*
 * Two editors for the fonts of selected layout items. ItemFont shows the first item's font, width,
 * height, interval and style flags, and on each user change writes only the changed property to
 * every item. It then hands the edit to ownerCheck if one is set, and otherwise calls
 * ApplyToLayout. ItemFontEx offers buttons that toggle style flags or step width and height by one
 * for all items, and it always calls ApplyToLayout, which re-measures and remakes the items,
 * refreshes the layout view and records one undo step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Font editor of one or more items (IMyFont): font, character width and height, interval
    /// and style. An edit is written to every item; a property panel (ownerCheck) then applies
    /// it, otherwise the layout is redrawn and an undo step taken here.
    /// </summary>
    public class ItemFont : UserControl, IUIAppColorSet
    {
        /// <summary>
        /// Encoder passed to ApplyToLayout; when it is null, ApplyToLayout uses DataCenter.GetET().
        /// </summary>
        public EncodeTransfer et = null;
        /// <summary>
        /// When set, edits are handed to it through SetProperty instead of being applied to the
        /// layout here.
        /// </summary>
        public ICheckPropertyData ownerCheck = null;
        public LayoutControl ownerLayoutControl = null;

        /// <summary>
        /// Items being edited; all of them receive each change, but only the first one's values are
        /// shown.
        /// </summary>
        private List<IMyFont> fonts = new List<IMyFont>();
        /// <summary>
        /// True while Init fills the controls, so the change events it raises are not written back
        /// to the items.
        /// </summary>
        private bool isAutoSet = false;
        private PartnerComboBox fontComboBox = new PartnerComboBox();
        private PartnerNumericUpDown widthNumericUpDown = new PartnerNumericUpDown();
        private PartnerNumericUpDown heightNumericUpDown = new PartnerNumericUpDown();
        private PartnerNumericUpDown intervalNumericUpDown = new PartnerNumericUpDown();
        private CheckBox boldCheckBox = new CheckBox();
        private CheckBox italicCheckBox = new CheckBox();
        private CheckBox underlineCheckBox = new CheckBox();
        private CheckBox reverseCheckBox = new CheckBox();
        private CheckBox compressCommaCheckBox = new CheckBox();

        public ItemFont()
        {
            fontComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            widthNumericUpDown.Maximum = 9999;
            heightNumericUpDown.Maximum = 9999;
            // Interval range matches the sbyte the value is cast to in Value_Changed.
            intervalNumericUpDown.Minimum = -128;
            intervalNumericUpDown.Maximum = 127;
            // Each Row call advances y by 30, so four rows move it from 6 to 126. The check boxes
            // then sit at y 126, 92 px apart starting at x 8, and the control is 156 px high.
            int y = 6;
            Row("フォント", fontComboBox, ref y);
            Row("文字幅", widthNumericUpDown, ref y);
            Row("文字高さ", heightNumericUpDown, ref y);
            Row("文字間隔", intervalNumericUpDown, ref y);
            int x = 8;
            foreach (CheckBox c in new[] { boldCheckBox, italicCheckBox, underlineCheckBox, reverseCheckBox, compressCommaCheckBox })
            {
                c.SetBounds(x, y, 90, 24);
                c.CheckedChanged += Value_Changed;
                Controls.Add(c);
                x += 92;
            }
            boldCheckBox.Text = "太字";
            italicCheckBox.Text = "斜体";
            underlineCheckBox.Text = "下線";
            reverseCheckBox.Text = "反転";
            compressCommaCheckBox.Text = "カンマ詰め";
            fontComboBox.SelectedIndexChanged += Value_Changed;
            widthNumericUpDown.ValueChanged += Value_Changed;
            heightNumericUpDown.ValueChanged += Value_Changed;
            intervalNumericUpDown.ValueChanged += Value_Changed;
            Size = new Size(470, y + 30);
        }

        private void Row(string caption, Control c, ref int y)
        {
            Label l = new Label() { Text = caption, AutoSize = false };
            l.SetBounds(8, y + 3, 100, 20);
            c.SetBounds(112, y, 240, 24);
            Controls.Add(l);
            Controls.Add(c);
            y += 30;
        }

        private static decimal Clamp(NumericUpDown n, decimal v)
        {
            // Assigning NumericUpDown.Value outside Minimum..Maximum throws, so stored values are
            // pinned into range first; a width of 12000 shows as 9999.
            return Math.Max(n.Minimum, Math.Min(n.Maximum, v));
        }

        public void Init(List<IMyFont> items)
        {
            // A null list becomes empty, so later code never checks for null.
            fonts = items ?? new List<IMyFont>();
            isAutoSet = true;
            fontComboBox.Items.Clear();
            foreach (NeoFont f in DataCenter.GetData().GetCurrentPartnerData().fontManager.fonts) fontComboBox.Items.Add(f);
            // With no items, the controls keep their previous values, and Value_Changed ignores
            // edits until items are set.
            if (fonts.Count > 0)
            {
                neoXItemFont f0 = fonts[0].myFont;
                // Cleared first so a font number not in the list leaves no selection; the loop
                // does not stop early, so the last matching entry wins.
                fontComboBox.SelectedIndex = -1;
                for (int i = 0; i < fontComboBox.Items.Count; i++)
                {
                    if (((NeoFont)fontComboBox.Items[i]).id == f0.fontNo) fontComboBox.SelectedIndex = i;
                }
                widthNumericUpDown.Value = Clamp(widthNumericUpDown, f0.width);
                heightNumericUpDown.Value = Clamp(heightNumericUpDown, f0.height);
                intervalNumericUpDown.Value = Clamp(intervalNumericUpDown, f0.interval);
                boldCheckBox.Checked = (f0.style & FontPartnerStyle.Bold) != 0;
                italicCheckBox.Checked = (f0.style & FontPartnerStyle.Italic) != 0;
                underlineCheckBox.Checked = (f0.style & FontPartnerStyle.Underline) != 0;
                reverseCheckBox.Checked = (f0.style & FontPartnerStyle.Reverse) != 0;
                compressCommaCheckBox.Checked = f0.isCompressComma;
            }
            isAutoSet = false;
        }

        private static FontPartnerStyle SetFlag(FontPartnerStyle s, FontPartnerStyle f, bool on)
        {
            // Sets or clears one flag and keeps the others: Bold|Italic with Italic turned off
            // gives Bold.
            return on ? (s | f) : (s & ~f);
        }

        private void Value_Changed(object sender, EventArgs e)
        {
            if (isAutoSet || fonts.Count == 0) return;
            NeoFont nf = fontComboBox.SelectedItem as NeoFont;
            foreach (IMyFont it in fonts)
            {
                neoXItemFont f = it.myFont;
                // Only the property of the control that raised the event is written, so items keep
                // their own other values; changing the height of items 10, 20 and 30 wide leaves
                // those widths as they are.
                if (sender == fontComboBox && nf != null) f.fontNo = (short)nf.id;
                if (sender == widthNumericUpDown) f.width = (short)widthNumericUpDown.Value;
                if (sender == heightNumericUpDown) f.height = (short)heightNumericUpDown.Value;
                if (sender == intervalNumericUpDown) f.interval = (sbyte)intervalNumericUpDown.Value;
                if (sender == boldCheckBox) f.style = SetFlag(f.style, FontPartnerStyle.Bold, boldCheckBox.Checked);
                if (sender == italicCheckBox) f.style = SetFlag(f.style, FontPartnerStyle.Italic, italicCheckBox.Checked);
                if (sender == underlineCheckBox) f.style = SetFlag(f.style, FontPartnerStyle.Underline, underlineCheckBox.Checked);
                if (sender == reverseCheckBox) f.style = SetFlag(f.style, FontPartnerStyle.Reverse, reverseCheckBox.Checked);
                if (sender == compressCommaCheckBox) f.isCompressComma = compressCommaCheckBox.Checked;
            }
            if (ownerCheck != null)
            {
                // Returning here skips ApplyToLayout, and with it the redraw and the undo step,
                // when a property panel owns this editor.
                ownerCheck.SetProperty(this);
                return;
            }
            ApplyToLayout(fonts, et);
        }

        /// <summary>
        /// Re-measures the edited layout items, redraws the layout and takes an undo step.
        /// </summary>
        internal static void ApplyToLayout(System.Collections.IEnumerable items, EncodeTransfer et)
        {
            if (et == null) et = DataCenter.GetET();
            foreach (object o in items)
            {
                LayoutItemBase it = o as LayoutItemBase;
                // Entries that are not LayoutItemBase are skipped, so such IMyFont items are
                // changed but not re-measured.
                if (it == null) continue;
                it.MakeSize(et);
                it.Make(et);
            }
            // The view refresh and the undo step happen once after all items, so one edit of many
            // items is undone as a single step.
            MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
            MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            setting.SetControls(this);
            setting.SetFont(this);
        }
    }

    /// <summary>
    /// Compact font tool bar for several selected items: bold, italic and underline toggles and
    /// buttons that widen, narrow, heighten or lower the characters by one step.
    /// </summary>
    public class ItemFontEx : UserControl, IUIAppColorSet
    {
        public EncodeTransfer et = null;
        public LayoutControl ownerLayoutControl = null;
        private List<IMyFont> fonts = new List<IMyFont>();
        private PartnerToolsButton[] buttons;

        public ItemFontEx()
        {
            // Style buttons flip the flag on each item with XOR, so on a mixed selection a bold
            // item and a plain item swap states. Width and height grow without a limit here but
            // never shrink below 1.
            buttons = new PartnerToolsButton[]
            {
                Make(UIImageRes.ui_itemFontEx_bold, UIImageRes.ui_itemFontEx_bold_dis, "太字", f => f.style ^= FontPartnerStyle.Bold),
                Make(UIImageRes.ui_itemFontEx_italic, UIImageRes.ui_itemFontEx_italic_dis, "斜体", f => f.style ^= FontPartnerStyle.Italic),
                Make(UIImageRes.ui_itemFontEx_underline, UIImageRes.ui_itemFontEx_underline_dis, "下線", f => f.style ^= FontPartnerStyle.Underline),
                Make(UIImageRes.ui_itemFontEx_xUp, UIImageRes.ui_itemFontEx_xUp_dis, "文字幅＋", f => f.width++),
                Make(UIImageRes.ui_itemFontEx_xDown, UIImageRes.ui_itemFontEx_xDown_dis, "文字幅－", f => { if (f.width > 1) f.width--; }),
                Make(UIImageRes.ui_itemFontEx_yUp, UIImageRes.ui_itemFontEx_yUp_dis, "文字高さ＋", f => f.height++),
                Make(UIImageRes.ui_itemFontEx_yDown, UIImageRes.ui_itemFontEx_yDown_dis, "文字高さ－", f => { if (f.height > 1) f.height--; }),
            };
            for (int i = 0; i < buttons.Length; i++)
            {
                // Seven 36 px buttons sit 38 px apart, so the control is 2 + 7 × 38 = 268 px wide.
                buttons[i].SetBounds(2 + i * 38, 2, 36, 36);
                Controls.Add(buttons[i]);
            }
            Size = new Size(2 + buttons.Length * 38, 40);
        }

        private PartnerToolsButton Make(Image img, Image dis, string tip, Action<neoXItemFont> change)
        {
            PartnerToolsButton b = new PartnerToolsButton();
            b.Image = img;
            b.enableImage = img;
            b.disableImage = dis;
            b.toolTipText = tip;
            b.Click += (s, e) =>
            {
                // Clicking with no items does nothing; otherwise the change goes to every item and
                // ApplyToLayout runs, with no ownerCheck path here.
                if (fonts.Count == 0) return;
                foreach (IMyFont it in fonts) change(it.myFont);
                ItemFont.ApplyToLayout(fonts, et);
            };
            return b;
        }

        public void Init(List<IMyFont> items)
        {
            fonts = items ?? new List<IMyFont>();
            // Buttons are enabled only when the password manager allows editing everything and
            // there is at least one item.
            bool edit = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
            foreach (PartnerToolsButton b in buttons) b.Enabled = edit && fonts.Count > 0;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            foreach (PartnerToolsButton b in buttons) setting.SetToolsButtonAppearance(b);
            setting.SetFont(this);
        }
    }
}
