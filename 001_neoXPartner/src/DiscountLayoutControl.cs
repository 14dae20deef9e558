/*
 * Side panel for the current discount layout. Selecting a tree node maps its text back to a group,
 * makes it the child layout's current discount and raises DiscTreeSelect; SelectGroup selects a
 * node from code without that effect. The add-group menu offers only groups not yet in
 * CurrentGroups and reports the pick through NewGroup and GroupChanged. Option edits are written
 * straight into the layout, recorded for undo and announced with ModifyData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Side panel of a discount layout: the tree of its label groups (selecting one makes it the
    /// current group of the child layout), a menu to add a group the layout does not have yet,
    /// the discount options of the layout, and a button for an online test print.
    /// </summary>
    public class DiscountLayoutControl : UserControl, IUIAppColorSet
    {
        public TreeView treeViewDisFormats = new TreeView();
        private DiscountLayoutOption optionControl = new DiscountLayoutOption();
        private Button addGroupButton = new Button();
        private Button onlinePrintButton = new Button();
        private ContextMenuStrip addGroupMenu = new ContextMenuStrip();
        /// <summary>
        /// True while SelectGroup changes the selection, so AfterSelect records the text but leaves
        /// the layout and listeners alone.
        /// </summary>
        private bool isAutoSelect = false;

        public event EventHandler DiscTreeSelect;
        public event EventHandler ModifyData;
        public event EventHandler OnlinePrintDisc;
        public event EventHandler GroupChanged;

        /// <summary>
        /// Treated as bit flags: a group counts as present when its bits overlap these.
        /// </summary>
        public DiscountGroupsEnum CurrentGroups { get; set; } = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
        /// <summary>
        /// Set by the menu just before GroupChanged is raised; handlers read the chosen group here.
        /// </summary>
        public DiscountGroupsEnum NewGroup { get; set; } = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
        public string DiscTreeSelectNodeText { get; set; } = "";

        public DiscountLayoutControl()
        {
            Panel buttons = new Panel() { Dock = DockStyle.Top, Height = 64 };
            addGroupButton.Text = "グループ追加";
            addGroupButton.SetBounds(2, 2, 150, 28);
            addGroupButton.Click += (s, e) => ShowAddGroupMenu();
            onlinePrintButton.Text = "オンライン印刷";
            onlinePrintButton.SetBounds(2, 32, 150, 28);
            // The panel does no printing itself; it only raises OnlinePrintDisc.
            onlinePrintButton.Click += (s, e) => { if (OnlinePrintDisc != null) OnlinePrintDisc(this, EventArgs.Empty); };
            buttons.Controls.Add(addGroupButton);
            buttons.Controls.Add(onlinePrintButton);
            treeViewDisFormats.Dock = DockStyle.Top;
            treeViewDisFormats.Height = 160;
            treeViewDisFormats.HideSelection = false;
            treeViewDisFormats.AfterSelect += treeViewDisFormats_AfterSelect;
            optionControl.Dock = DockStyle.Fill;
            optionControl.AutoScroll = true;
            optionControl.SetProperty = true;
            optionControl.OptionChanged += optionControl_OptionChanged;
            Controls.Add(optionControl);
            Controls.Add(treeViewDisFormats);
            // Added last so it docks first: the buttons sit on top, the tree below them, and the
            // options fill the rest.
            Controls.Add(buttons);
        }

        /// <summary>
        /// Groups and tree nodes are matched by display text, so node texts must equal these
        /// resource strings.
        /// </summary>
        private static List<KeyValuePair<DiscountGroupsEnum, string>> Groups()
        {
            return new List<KeyValuePair<DiscountGroupsEnum, string>>()
            {
                new KeyValuePair<DiscountGroupsEnum, string>(DiscountGroupsEnum.DISCOUNT_GROUP_NONE, PartnerRes.LayoutDiscGroupNone),
                new KeyValuePair<DiscountGroupsEnum, string>(DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT, PartnerRes.LayoutDiscGroupPercent),
                new KeyValuePair<DiscountGroupsEnum, string>(DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE, PartnerRes.LayoutDiscGroupPercentNoOld),
                new KeyValuePair<DiscountGroupsEnum, string>(DiscountGroupsEnum.DISCOUNT_GROUP_PRICE, PartnerRes.LayoutDiscGroupPrice),
                new KeyValuePair<DiscountGroupsEnum, string>(DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE, PartnerRes.LayoutDiscGroupPriceNoOld),
                new KeyValuePair<DiscountGroupsEnum, string>(DiscountGroupsEnum.DISCOUNT_GROUP_NEW, PartnerRes.LayoutDiscGroupNew),
                new KeyValuePair<DiscountGroupsEnum, string>(DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE, PartnerRes.LayoutDiscGroupNeoNoOld),
            };
        }

        private static Layout CurrentLayout()
        {
            return DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout();
        }

        private void treeViewDisFormats_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node == null) return;
            DiscTreeSelectNodeText = e.Node.Text;
            if (isAutoSelect) return;
            Layout lyt = CurrentLayout();
            // Nothing changes unless the current layout is a discount layout.
            if (lyt == null || !lyt.IsDiscLayout()) return;
            foreach (var g in Groups())
            {
                if (g.Value == e.Node.Text)
                {
                    // A node whose text matches no group leaves currentDiscount unchanged, but
                    // DiscTreeSelect is still raised.
                    lyt.GetCurrentChildLayout().currentDiscount = g.Key;
                    break;
                }
            }
            if (DiscTreeSelect != null) DiscTreeSelect(this, EventArgs.Empty);
        }

        public void SelectGroup(DiscountGroupsEnum group)
        {
            foreach (var g in Groups())
            {
                if (g.Key != group) continue;
                // Only top-level nodes are searched; a group without a node selects nothing.
                foreach (TreeNode n in treeViewDisFormats.Nodes)
                {
                    if (n.Text != g.Value) continue;
                    isAutoSelect = true;
                    treeViewDisFormats.SelectedNode = n;
                    isAutoSelect = false;
                    return;
                }
            }
        }

        private void ShowAddGroupMenu()
        {
            addGroupMenu.Items.Clear();
            foreach (var g in Groups())
            {
                // The none group is never offered.
                if (g.Key == DiscountGroupsEnum.DISCOUNT_GROUP_NONE || (CurrentGroups & g.Key) != 0) continue;
                ToolStripItem item = addGroupMenu.Items.Add(g.Value);
                // Each menu item's handler gets its own copy of the group it adds.
                DiscountGroupsEnum key = g.Key;
                item.Click += (s, e) =>
                {
                    NewGroup = key;
                    if (GroupChanged != null) GroupChanged(this, EventArgs.Empty);
                };
            }
            // The menu opens just below the button, and not at all when every group is already
            // present.
            if (addGroupMenu.Items.Count > 0) addGroupMenu.Show(addGroupButton, 0, addGroupButton.Height);
        }

        /// <summary>
        /// Shows the options of the current discount layout again.
        /// </summary>
        public void RefreshDiscountLayout()
        {
            Layout lyt = CurrentLayout();
            if (lyt == null || !lyt.IsDiscLayout()) return;
            // A fresh option object is filled from the layout each time, so the panel does not
            // show values left from a layout shown before.
            DLayoutOption op = new DLayoutOption();
            op.ReadFromLayout(lyt);
            optionControl.Option = op;
            optionControl.Init();
            // Without edit rights the options and the add button are disabled; the print button
            // stays usable.
            bool edit = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
            optionControl.Enabled = edit;
            addGroupButton.Enabled = edit;
        }

        private void optionControl_OptionChanged(object sender, EventArgs e)
        {
            Layout lyt = CurrentLayout();
            if (lyt == null || !lyt.IsDiscLayout()) return;
            // The edited option is copied into the layout before the undo step is recorded, and
            // listeners are told last.
            optionControl.Option.WriteToLayout(lyt);
            MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
            if (ModifyData != null) ModifyData(this, EventArgs.Empty);
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetNormalTree(treeViewDisFormats);
            setting.SetButtonAppearance(addGroupButton);
            setting.SetButtonAppearance(onlinePrintButton);
            setting.SetContexStripMenu(addGroupMenu);
            optionControl.ResetUI(setting);
            setting.SetFont(this);
        }
    }
}
