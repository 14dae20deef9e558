/*
 * Lets the user pick three voice scripts for an item: one for input start, one for input end and
 * one for input check. Before Init, the owner sets item and the three ids. Init fills each combo
 * from the script list, filtered by a general type and a type matching the item's class, and
 * selects the stored id. Choosing in any combo copies all three selections back into the public
 * ids and raises VoiceChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Voice (speech script) settings of an item: the scripts read when input starts, when it
    /// ends and when it is checked, chosen from the file's script list (JSManager). The owner
    /// sets the three ids and item, calls Init, and is told of changes by VoiceChanged.
    /// </summary>
    public class ItemVoice : UserControl, IUIAppColorSet
    {
        public event EventHandler VoiceChanged;
        public short voiceInId = 0;
        public short voiceOutId = 0;
        public short voiceInput = 0;
        public LayoutItemBase item = null;

        private PartnerComboBox inComboBox = new PartnerComboBox();
        private PartnerComboBox outComboBox = new PartnerComboBox();
        private PartnerComboBox checkComboBox = new PartnerComboBox();
        private bool isAutoSet = false;

        private class JsEntry
        {
            public short id;
            public string text;
            public override string ToString() { return text; }
        }

        public ItemVoice()
        {
            // Three rows 32 pixels apart, starting at y 8, end at y 104, giving a height of 112.
            int y = 8;
            foreach (var p in new[] { Tuple.Create("入力開始", inComboBox), Tuple.Create("入力終了", outComboBox), Tuple.Create("入力チェック", checkComboBox) })
            {
                Label l = new Label() { Text = p.Item1, AutoSize = false };
                l.SetBounds(8, y + 3, 110, 20);
                p.Item2.DropDownStyle = ComboBoxStyle.DropDownList;
                p.Item2.SetBounds(120, y, 300, 24);
                p.Item2.SelectedIndexChanged += Combo_Changed;
                Controls.Add(l);
                Controls.Add(p.Item2);
                y += 32;
            }
            Size = new Size(440, y + 8);
        }

        /// <summary>
        /// Each list starts with a none entry of id 0, which stays selected unless a script's id
        /// matches, so an id of 0 or one not in the list shows none. Each script shows its id and
        /// caption; for example, id 5 with caption X gives "5: X".
        /// </summary>
        private void Fill(ComboBox cb, short id, params JSTypeNoEnum[] types)
        {
            cb.Items.Clear();
            cb.Items.Add(new JsEntry() { id = 0, text = "(なし)" });
            cb.SelectedIndex = 0;
            foreach (JSFile f in DataCenter.GetData().GetCurrentPartnerData().jsManager.GetJSFiles(types))
            {
                int i = cb.Items.Add(new JsEntry() { id = (short)f.js.id, text = f.js.id + ": " + f.js.caption });
                if (f.js.id == id) cb.SelectedIndex = i;
            }
        }

        public void Init()
        {
            // Fill changes the selections, so change handling is blocked until all three lists are
            // filled.
            isAutoSet = true;
            // Items of any other class use the general types only, because the specific type then
            // equals the general one.
            JSTypeNoEnum s = JSTypeNoEnum.ItemInputStart, e = JSTypeNoEnum.ItemInputEnd, c = JSTypeNoEnum.ItemInputCheck;
            if (item is TextItem) { s = JSTypeNoEnum.TextItemInputStart; e = JSTypeNoEnum.TextItemInputEnd; c = JSTypeNoEnum.TextItemInputCheck; }
            else if (item is BarcodeItem) { s = JSTypeNoEnum.BarcodeItemInputStart; e = JSTypeNoEnum.BarcodeItemInputEnd; c = JSTypeNoEnum.BarcodeItemInputCheck; }
            else if (item is PriceItem) { s = JSTypeNoEnum.PriceItemInputStart; e = JSTypeNoEnum.PriceItemInputEnd; c = JSTypeNoEnum.PriceItemInputCheck; }
            else if (item is DateTimeItem) { s = JSTypeNoEnum.DateItemInputStart; e = JSTypeNoEnum.DateItemInputEnd; c = JSTypeNoEnum.DateItemInputCheck; }
            Fill(inComboBox, voiceInId, JSTypeNoEnum.ItemInputStart, s);
            Fill(outComboBox, voiceOutId, JSTypeNoEnum.ItemInputEnd, e);
            Fill(checkComboBox, voiceInput, JSTypeNoEnum.ItemInputCheck, c);
            isAutoSet = false;
        }

        private static short Id(ComboBox cb)
        {
            JsEntry j = cb.SelectedItem as JsEntry;
            // No selection counts as 0, the none id.
            return j == null ? (short)0 : j.id;
        }

        private void Combo_Changed(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            // All three ids are read together, whichever combo changed.
            voiceInId = Id(inComboBox);
            voiceOutId = Id(outComboBox);
            voiceInput = Id(checkComboBox);
            if (VoiceChanged != null) VoiceChanged(this, EventArgs.Empty);
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            setting.SetControls(this);
            setting.SetFont(this);
        }
    }
}
