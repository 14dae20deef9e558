/*
 * Shows one ItemNode's option for editing. SetItem loads the twelve common inputs, then picks the
 * editor for the option's concrete type, holding isAutoSet so the change handlers ignore the
 * values it loads. After that, every user edit goes through Common_Changed, an AddValueRow
 * handler, or a type editor's own event, and each of these ends in RaiseChanged. String, bool and
 * choice options share valuePanel, which BuildValuePanel rebuilds for each item. Field_Enter and
 * SelectControlByIndex connect fields to search positions through their Tags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Editor of one printer setting item: the common fields of every option (Tags 0 to 11, the
    /// order PrinterSettingForm.ItemNode.SearchText uses) and below them the editor of the
    /// option's own type (Tags from 12). Every edit is written to the item at once and reported
    /// through OptionChanged.
    /// </summary>
    public class optionControl : UserControl, IUIAppColorSet
    {
        public class OptionChangedEventArgs : EventArgs
        {
            public PrinterSettingForm.ItemNode item;
        }

        public event EventHandler<OptionChangedEventArgs> OptionChanged;

        /// <summary>
        /// The node being edited. It is null while nothing is selected, which disables the control
        /// and makes every change handler return early.
        /// </summary>
        private PrinterSettingForm.ItemNode item = null;
        /// <summary>
        /// True while SetItem loads values; it stops the handlers from writing half-loaded fields
        /// back into the option.
        /// </summary>
        private bool isAutoSet = false;
        private Panel commonPanel = new Panel();
        private Panel typePanel = new Panel();
        /// <summary>
        /// Orange frame placed behind a common field to mark a search hit; it stays hidden until
        /// SelectControlByIndex uses it.
        /// </summary>
        private Panel flagPanel = new Panel();
        private List<Control> commons = new List<Control>();
        /// <summary>
        /// The editor shown under the common fields. It is one of the six type editors or
        /// valuePanel, or null when the option matches none of them.
        /// </summary>
        private Control typeControl = null;
        private NumberOption numberOption = new NumberOption();
        private NumberDotOption numberDotOption = new NumberDotOption();
        private DecimalOption decimalOption = new DecimalOption();
        private IpOption ipOption = new IpOption();
        private MenuOption menuOption = new MenuOption();
        private GroupOption groupOption = new GroupOption();
        private Panel valuePanel = new Panel();

        /// <summary>
        /// Captions of the common rows. The index of each caption is also its row's Tag and its
        /// slot in commons.
        /// </summary>
        private static readonly string[] commonCaptions = { "type", "groupId", "title", "menuName", "ownerGroupId", "id", "version", "systemId", "departmentNo", "caption", "isHidden", "reserved" };

        public optionControl()
        {
            AutoScroll = true;
            commonPanel.Dock = DockStyle.Top;
            typePanel.Dock = DockStyle.Top;
            typePanel.AutoSize = true;
            flagPanel.BackColor = Color.Orange;
            flagPanel.Visible = false;
            for (int i = 0; i < commonCaptions.Length; i++)
            {
                Label l = new Label() { Text = commonCaptions[i], AutoSize = false };
                l.SetBounds(8, 8 + i * 28, 120, 22);
                Control c;
                // Index 0 (type) is read-only, and Common_Changed never writes it. Indexes 1, 4, 7
                // and 8 are int fields that accept the full int range, and index 10 is the
                // isHidden check box.
                if (i == 0) c = new TextBox() { ReadOnly = true };
                else if (i == 1 || i == 4 || i == 7 || i == 8) c = new PartnerNumericUpDown() { Minimum = int.MinValue, Maximum = int.MaxValue };
                else if (i == 10) c = new CheckBox();
                else c = new TextBox();
                // Each row sits 28 pixels below the previous one; the input of row 3 is at y = 6 +
                // 3 × 28 = 90.
                c.SetBounds(136, 6 + i * 28, 320, 22);
                c.Tag = i;
                c.Enter += Field_Enter;
                // The changed event is chosen per control kind, so every common input reports
                // edits through Common_Changed.
                if (c is NumericUpDown) ((NumericUpDown)c).ValueChanged += Common_Changed;
                else if (c is CheckBox) ((CheckBox)c).CheckedChanged += Common_Changed;
                else c.TextChanged += Common_Changed;
                commonPanel.Controls.Add(l);
                commonPanel.Controls.Add(c);
                commons.Add(c);
            }
            commonPanel.Controls.Add(flagPanel);
            // Twelve rows give a height of 12 + 12 × 28 = 348 pixels.
            commonPanel.Height = 12 + commonCaptions.Length * 28;
            foreach (Control c in new Control[] { numberOption, numberDotOption, decimalOption, ipOption, menuOption, groupOption })
            {
                c.Visible = false;
                typePanel.Controls.Add(c);
            }
            numberOption.OptionChanged += Sub_OptionChanged;
            numberDotOption.OptionChanged += Sub_OptionChanged;
            decimalOption.OptionChanged += Sub_OptionChanged;
            ipOption.OptionChanged += Sub_OptionChanged;
            menuOption.OptionChanged += Sub_OptionChanged;
            groupOption.OptionChanged += Sub_OptionChanged;
            valuePanel.Visible = false;
            valuePanel.AutoSize = true;
            typePanel.Controls.Add(valuePanel);
            // Adding typePanel before commonPanel makes WinForms dock commonPanel first, so the
            // common fields take the top and the type editor sits below them.
            Controls.Add(typePanel);
            Controls.Add(commonPanel);
            // The control stays disabled until SetItem receives a node.
            Enabled = false;
        }

        public void Init()
        {
            SetItem(null);
            ResetUI(UIAPPSettingManager.Setting);
        }

        public void SetItem(PrinterSettingForm.ItemNode node)
        {
            item = node;
            Enabled = node != null;
            // The previous editor is hidden before the new one is chosen, so a change of option
            // type never leaves two editors visible.
            if (typeControl != null) typeControl.Visible = false;
            typeControl = null;
            if (node == null) return;
            neoX_Option op = node.item.option;
            // Setting the inputs below fires their changed events. With isAutoSet on,
            // Common_Changed returns instead of copying, say, the previous item's title into this
            // option while only some fields are loaded.
            isAutoSet = true;
            commons[0].Text = op.type;
            ((NumericUpDown)commons[1]).Value = op.groupId;
            commons[2].Text = op.title;
            commons[3].Text = op.menuName;
            ((NumericUpDown)commons[4]).Value = op.ownerGroupId;
            commons[5].Text = op.id;
            commons[6].Text = op.version;
            ((NumericUpDown)commons[7]).Value = op.systemId;
            ((NumericUpDown)commons[8]).Value = op.departmentNo;
            commons[9].Text = op.caption;
            ((CheckBox)commons[10]).Checked = op.isHidden;
            commons[11].Text = op.reserved;
            // The first matching type wins; an option of any other type shows only the common
            // fields.
            if (op is neoX_NumberOption) typeControl = numberOption;
            else if (op is neoX_NumberDotOption) typeControl = numberDotOption;
            else if (op is neoX_DecimalOption) typeControl = decimalOption;
            else if (op is neoX_IpOption) typeControl = ipOption;
            else if (op is neoX_MenuOption) typeControl = menuOption;
            else if (op is neoX_GroupOption) typeControl = groupOption;
            else if (op is neoX_StringOption || op is neoX_BoolOption || op is neoX_ChoiceOption)
            {
                // The rows are rebuilt for each item because their setters are bound to this
                // option instance.
                BuildValuePanel(op);
                typeControl = valuePanel;
            }
            // valuePanel is a plain Panel, so only an editor that implements the interface
            // receives the option here.
            IPrintOptionSetContrl sub = typeControl as IPrintOptionSetContrl;
            if (sub != null) sub.SetItem(op);
            if (typeControl != null) typeControl.Visible = true;
            isAutoSet = false;
        }

        /// <summary>
        /// Inputs for the string, bool and choice options, tagged in SearchText order: value 12,
        /// then (string) isPassword 13, length 14, keyType 15, or (bool/choice) emphasis 13 and the
        /// text of choice i at 15 + 2i.
        /// </summary>
        private void BuildValuePanel(neoX_Option op)
        {
            // Rows of the previous item are removed so their setters stop writing into that
            // option.
            valuePanel.Controls.Clear();
            int y = 6;
            var ns = op as neoX_StringOption;
            var nb = op as neoX_BoolOption;
            var nc = op as neoX_ChoiceOption;
            if (ns != null)
            {
                AddValueRow("value", new TextBox() { Text = ns.value }, 12, ref y, c => ns.value = c.Text);
                AddValueRow("isPassword", new CheckBox() { Checked = ns.isPassword }, 13, ref y, c => ns.isPassword = ((CheckBox)c).Checked);
                // The stored length is clamped into 0..9999 before it is shown, so an out-of-range
                // value cannot fail the assignment. The option keeps its stored value until the
                // user edits this field.
                AddValueRow("length", new PartnerNumericUpDown() { Maximum = 9999, Value = Math.Max(0, Math.Min(9999, ns.length)) }, 14, ref y, c => ns.length = (int)((NumericUpDown)c).Value);
                PartnerComboBox kt = new PartnerComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
                kt.Items.AddRange(new object[] { "Ascii", "Number", "Kanji/Ascii", "Kanji/Kanji" });
                // A keyType outside 0..3 is shown as Ascii, and the selected index is stored back
                // as the keyType.
                kt.SelectedIndex = ns.keyType >= 0 && ns.keyType < 4 ? ns.keyType : 0;
                AddValueRow("keyType", kt, 15, ref y, c => ns.keyType = ((ComboBox)c).SelectedIndex);
            }
            if (nb != null)
            {
                AddValueRow("value", new CheckBox() { Checked = nb.value }, 12, ref y, c => nb.value = ((CheckBox)c).Checked);
                // A null emphasis shows as unchecked; the first edit stores an actual true or
                // false.
                AddValueRow("emphasis", new CheckBox() { Checked = nb.emphasis == true }, 13, ref y, c => nb.emphasis = ((CheckBox)c).Checked);
                for (int i = 0; i < nb.choiceList.Count; i++)
                {
                    var ch = nb.choiceList[i];
                    // ch is declared inside the loop, so each closure edits its own choice; the
                    // text of choice 1 is tagged 15 + 2 = 17.
                    AddValueRow(ch.second.ToString(), new TextBox() { Text = ch.first }, 15 + i * 2, ref y, c => ch.first = c.Text);
                }
            }
            if (nc != null)
            {
                PartnerComboBox v = new PartnerComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
                foreach (var ch in nc.choiceList) v.Items.Add(ch);
                // The last choice whose second equals the value is selected. If none matches, the
                // combo stays empty and nothing is written until the user picks an item.
                for (int i = 0; i < nc.choiceList.Count; i++) if (nc.choiceList[i].second == nc.value) v.SelectedIndex = i;
                AddValueRow("value", v, 12, ref y, c => { var s = ((ComboBox)c).SelectedItem as neoX_ChoiceOption.ChoiceListItem; if (s != null) nc.value = s.second; });
                // -1 stands for no emphasis. A null emphasis shows as -1 and any negative entry is
                // stored back as null, while an entry of 2 is stored as 2.
                PartnerNumericUpDown em = new PartnerNumericUpDown() { Minimum = -1, Maximum = int.MaxValue, Value = nc.emphasis ?? -1 };
                AddValueRow("emphasis", em, 13, ref y, c => { int x = (int)((NumericUpDown)c).Value; nc.emphasis = x < 0 ? (int?)null : x; });
                for (int i = 0; i < nc.choiceList.Count; i++)
                {
                    var ch = nc.choiceList[i];
                    AddValueRow(ch.second.ToString(), new TextBox() { Text = ch.first }, 15 + i * 2, ref y, c => ch.first = c.Text);
                }
            }
            // The new rows get the current UI setting, since ResetUI reached only the controls
            // that existed when it ran.
            UIAPPSettingManager.Setting.SetControls(valuePanel);
        }

        private void AddValueRow(string caption, Control c, int tag, ref int y, Action<Control> apply)
        {
            Label l = new Label() { Text = caption, AutoSize = false };
            l.SetBounds(8, y + 2, 120, 22);
            c.SetBounds(136, y, 320, 22);
            c.Tag = tag;
            c.Enter += Field_Enter;
            // Like the common fields, a row ignores events while values load or while no item is
            // set; otherwise it runs its own setter and reports the change.
            EventHandler h = (s, e) => { if (isAutoSet || item == null) return; apply(c); RaiseChanged(); };
            // ComboBox is tested before the general TextChanged case, so a list selection is
            // reported through its index change.
            if (c is NumericUpDown) ((NumericUpDown)c).ValueChanged += h;
            else if (c is CheckBox) ((CheckBox)c).CheckedChanged += h;
            else if (c is ComboBox) ((ComboBox)c).SelectedIndexChanged += h;
            else c.TextChanged += h;
            valuePanel.Controls.Add(l);
            valuePanel.Controls.Add(c);
            y += 28;
        }

        private void Common_Changed(object sender, EventArgs e)
        {
            if (isAutoSet || item == null) return;
            neoX_Option op = item.item.option;
            // Every editable common field is copied back at once, whichever one changed; the type
            // at index 0 is never written.
            op.groupId = (int)((NumericUpDown)commons[1]).Value;
            op.title = commons[2].Text;
            op.menuName = commons[3].Text;
            op.ownerGroupId = (int)((NumericUpDown)commons[4]).Value;
            op.id = commons[5].Text;
            op.version = commons[6].Text;
            op.systemId = (int)((NumericUpDown)commons[7]).Value;
            op.departmentNo = (int)((NumericUpDown)commons[8]).Value;
            op.caption = commons[9].Text;
            op.isHidden = ((CheckBox)commons[10]).Checked;
            op.reserved = commons[11].Text;
            RaiseChanged();
        }

        private void Sub_OptionChanged(object sender, EventArgs e)
        {
            // The type editor has handled the edit itself; this only forwards it as OptionChanged
            // for the current item.
            if (isAutoSet || item == null) return;
            RaiseChanged();
        }

        private void RaiseChanged()
        {
            if (OptionChanged != null) OptionChanged(this, new OptionChangedEventArgs() { item = item });
        }

        private void Field_Enter(object sender, EventArgs e)
        {
            int pos;
            Control c = sender as Control;
            // The entered field's Tag becomes the shared ItemNode.curPos; a control without a
            // numeric Tag leaves it unchanged.
            if (c != null && c.Tag != null && int.TryParse(c.Tag.ToString(), out pos)) PrinterSettingForm.ItemNode.curPos = pos;
        }

        /// <summary>
        /// Focuses and frames the field with the given Tag (a search hit); any other index just
        /// removes the frame.
        /// </summary>
        public void SelectControlByIndex(int index)
        {
            flagPanel.Visible = false;
            if (index >= 0 && index < commons.Count)
            {
                Control c = commons[index];
                // The frame is 2 pixels larger on each side and sent behind the field, so it shows
                // as an orange border around it.
                flagPanel.SetBounds(c.Left - 2, c.Top - 2, c.Width + 4, c.Height + 4);
                flagPanel.Visible = true;
                flagPanel.SendToBack();
                c.Focus();
                return;
            }
            // Other indexes go to the active editor. Group options and a null typeControl get no
            // focus, and the frame stays hidden because it lives in commonPanel.
            if (typeControl == numberOption) numberOption.SelectControlByIndex(index);
            else if (typeControl == numberDotOption) numberDotOption.SelectControlByIndex(index);
            else if (typeControl == decimalOption) decimalOption.SelectControlByIndex(index);
            else if (typeControl == ipOption) ipOption.SelectControlByIndex(index);
            else if (typeControl == menuOption) menuOption.SelectControlByIndex(index);
            else if (typeControl == valuePanel)
            {
                foreach (Control c in valuePanel.Controls)
                {
                    // Labels carry no Tag, so only the inputs are compared, by the text of their
                    // Tag.
                    if (c.Tag != null && c.Tag.ToString() == index.ToString()) { c.Focus(); break; }
                }
            }
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            // The setting reaches every editor, shown or hidden, so switching items later needs no
            // restyling.
            setting.SetControls(this);
            setting.SetControls(commonPanel);
            numberOption.ResetUI(setting);
            numberDotOption.ResetUI(setting);
            decimalOption.ResetUI(setting);
            ipOption.ResetUI(setting);
            menuOption.ResetUI(setting);
            groupOption.ResetUI(setting);
            setting.SetControls(valuePanel);
            setting.SetFont(this);
        }
    }
}
