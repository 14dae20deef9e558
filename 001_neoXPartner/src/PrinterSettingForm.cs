/*
 * Edits two sets of printer setting items, the current set and the factory set, one set at a time
 * in a tree where each group node holds the items whose ownerGroupId equals its groupId. The sets
 * arrive as JSON text in currentOption and factoryOption, from the printer, or from a .se10 file.
 * PrinterSetting parses them into PrinterSettingItem lists, and each item is wrapped in an
 * ItemNode whose guid string is both the tree node key and its Tag. RefreshSetting rebuilds the
 * tree and the static ItemNodeView registry from the set typeComboBox selects, then makes that
 * set's list the registry list itself, so later adds and removes in the registry change the set.
 * Load parses the text and Shown sets the type to 0, which builds the first tree; sending, saving
 * or packing first validates both sets with CheckAllOption and then writes copies back into
 * PrinterSetting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using static neoXPartner.PrinterSettingForm;

namespace neoXPartner
{
    public partial class PrinterSettingForm : CommonDialog,IUIAppColorSet
    {
        public const string currentOptionFile = "currentOption.json";
        public const string factoryOptionFile = "factoryOption.json";

        /// <summary>
        /// Read once in Load to show or hide packButton, so a caller must set it before the form
        /// loads. packButton_Click ends the dialog with DialogResult.OK.
        /// </summary>
        public bool isAddToPack = false;
        /// <summary>
        /// JSON text of the current set. InitCurrentItems parses it at Load and after getButton.
        /// packButton_Click writes the validated set back here, or an empty string when the set
        /// serializes to "[]".
        /// </summary>
        public string currentOption = "";
        /// <summary>
        /// Same role as currentOption, for the factory set; read by InitFactoryItems.
        /// </summary>
        public string factoryOption = "";

        /// <summary>
        /// Parser and writer for both sets. Its currentItems and factoryItems lists are rebuilt
        /// from the form's ItemNode lists just before every send, save and pack, so edits reach it
        /// only at those points.
        /// </summary>
        PrinterSetting setting = new PrinterSetting();
        /// <summary>
        /// ItemNode list of the current set. After RefreshSetting shows this set, it is the same
        /// list object as ItemNodeView.items, so the tree code edits it in place.
        /// </summary>
        List<ItemNode> currentItems = new List<ItemNode>();
        /// <summary>
        /// Factory counterpart of currentItems, bound to ItemNodeView.items in the same way
        /// whenever typeComboBox's index is not 0.
        /// </summary>
        List<ItemNode> factoryItems = new List<ItemNode>();
        /// <summary>
        /// Editor for the selected item, docked into itemPanel at Load; OpCtrl_OptionChanged
        /// handles its OptionChanged event.
        /// </summary>
        optionControl opCtrl = new optionControl();
        /// <summary>
        /// Registry that pairs tree nodes with ItemNodes through the guid string: an ItemNode is
        /// found by item.guid.guid and a TreeNode by its Tag. Both lookups scan their list in order
        /// and return the first match. Because the lists are static, every instance of the form
        /// shares them; RefreshSetting refills them each time the tree is rebuilt.
        /// </summary>
        static class ItemNodeView
        {
            public static List<TreeNode> nodes = new List<TreeNode>();
            public static List<ItemNode> items = new List<ItemNode>();

            /// <summary>
            /// Returns the first registered item with this guid, or null when none is registered.
            /// </summary>
            public static ItemNode GetNode(string guid)
            {
                foreach (var it in items)
                {
                    if (it.guid.guid == guid) return it;
                }
                return null;
            }

            /// <summary>
            /// Matches on Tag.ToString(), so every node in the list needs a non-null Tag. Returns
            /// null when no node matches.
            /// </summary>
            public static TreeNode GetTreeNode(string guid)
            {
                foreach (var node in nodes)
                {
                    if (node.Tag.ToString() == guid) return node;
                }
                return null;
            }

            /// <summary>
            /// Collects every descendant of a group in depth-first pre-order, walking the tree
            /// node's children and resolving each through its Tag. A non-group yields an empty
            /// list. The group's own node must be registered, since its Nodes are read without a
            /// null check. Example: group G holding group A, which holds C, and then item B gives
            /// [A, C, B].
            /// </summary>
            public static List<ItemNode> GetAllChildNode(ItemNode n)
            {
                var rt = new List<ItemNode>();

                if (n.item.IsGroupOption())
                {
                    var nd = GetTreeNode(n.guid.guid);
                    foreach (TreeNode cnd in nd.Nodes)
                    {
                        var cit = GetNode(cnd.Tag.ToString());
                        rt.Add(cit);
                        rt.AddRange(GetAllChildNode(cit));
                    }
                }
                return rt;
            }

            /// <summary>
            /// Drops the guid's entry from each list on its own. The TreeView itself is not
            /// touched, so callers remove the visible node separately.
            /// </summary>
            public static void Remove(string guid)
            {
                var nd = GetTreeNode(guid);
                if (nd != null)
                {
                    nodes.Remove(nd);
                }
                var it = GetNode(guid);
                if (it != null)
                {
                    items.Remove(it);
                }
            }
        }
        /// <summary>
        /// Wraps one PrinterSettingItem with a PartnerGUId. Each new ItemNode gets a new guid,
        /// which identifies the item in the tree and in ItemNodeView for as long as the form shows
        /// it.
        /// </summary>
        public class ItemNode
        {
            /// <summary>
            /// Search cursor shared by all items: the index, in the field list SearchText builds,
            /// of the last match. -1 means no match yet in the selected item, and
            /// optionTreeView_AfterSelect resets it to -1.
            /// </summary>
            public static int curPos = -1;

            /// <summary>
            /// Passed to opCtrl.SelectControlByIndex whenever the tree selection changes.
            /// </summary>
            public const int empty = -999;
            public PrinterSettingItem item = new PrinterSettingItem();
            public PartnerGUId guid = new PartnerGUId();

            /// <summary>
            /// Two ItemNodes are equal when they are the same object, or when their items and guids
            /// are equal by their own Equals. The List.Contains calls in the context menu and in
            /// MoveItemToGroup rely on this.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (base.Equals(obj)) return true;
                var nd = obj as ItemNode;
                if (nd == null) return false;
                if (!nd.item.Equals(item)) return false;
                if (!nd.guid.Equals(guid)) return false;
                return true;
            }
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            public override string ToString()
            {
                // The tree node text comes from here, so each node shows its option's menuName.
                return item.option.menuName;
            }

            /// <summary>
            /// Builds a new ItemNode and overwrites both of its fields through CopyTo. The result
            /// carries guid.Copy() of this guid, not the fresh guid the constructor made. Callers
            /// that need a separate identity, as cloning and copying to the other set do, assign a
            /// new PartnerGUId afterwards.
            /// </summary>
            public ItemNode Copy()
            {
                ItemNode it = new ItemNode();
                CopyTo(it);
                return it;
            }

            public void CopyTo(ItemNode item)
            {
                item.item = this.item.Copy();
                item.guid = guid.Copy();
            }

            /// <summary>
            /// Checks the option's value by trying each option type in turn with as, and stops at
            /// the first failure with err set. An option that matches none of these types, such as
            /// a group or a menu, passes.
            /// </summary>
            public bool CheckData(out string err)
            {
                err = "";
                var no = item.option as neoX_NumberDotOption;
                if (no != null)
                {
                    // An empty NumberDot value is allowed and returns true at once. Any other text
                    // must parse as a double in the current culture.
                    if (no.value == "") return true;
                    double t = 0;
                    if (!double.TryParse(no.value, out t))
                    {
                        err = "Value Error";
                        return false;
                    }
                }

                var on = item.option as neoX_NumberOption;
                if (on != null)
                {
                    // Both bounds are inclusive: with min 0 and max 10, a value of 10 passes and
                    // 11 fails.
                    if (on.value<on.min || on.value > on.max)
                    {
                        err = "Value Error";
                        return false;
                    }
                }

                var os = item.option as neoX_StringOption;
                if(os != null)
                {
                    // Counts characters: with length 4, "ABCD" passes and "ABCDE" fails.
                    if (os.value.Length > os.length)
                    {
                        err = "Value length Error";
                        return false;
                    }
                }

                var od = item.option as neoX_DecimalOption;
                if (od != null)
                {
                    // The length rule applies to the text form of the value, so a sign or decimal
                    // separator counts: -1.5 is four characters and fails a length of 3.
                    var vl = od.value.ToString();
                    if (vl.Length > od.length)
                    {
                        err = "Value length Error";
                        return false;
                    }
                    if (od.value < od.min || od.value > od.max)
                    {
                        err = "Value Error";
                        return false;
                    }
                }

                var oi = item.option as neoX_IpOption;
                if(oi !=null)
                {
                    // An empty address is allowed.
                    if (oi.value == "") return true;
                    // Four dot-separated parts, each from 0 to 255. A part of 256 fails, and one-
                    // to three-digit parts with leading zeros, such as 001, pass.
                    var ptn = @"^(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$";
                    if (!System.Text.RegularExpressions.Regex.IsMatch(oi.value, ptn))
                    {
                        err = "IP Error";
                        return false;
                    }
                }

                var oc = item.option as neoX_ChoiceOption;
                if(oc !=null)
                {
                    // Maps each choice value (second) to its label (first). A repeated value
                    // overwrites its earlier entry, so a map smaller than the list means a
                    // duplicate value: values 0, 1, 1 give two keys for three choices and fail.
                    var dict = new Dictionary<int, string>();
                    oc.choiceList.ForEach(cl =>
                    {
                        dict[cl.second] = cl.first;
                    });
                    if(dict.Count<oc.choiceList.Count)
                    {
                        err = "ChoiceList value Error";
                        return false;
                    }
                    // The selected value must be one of the choice values.
                    if(!dict.ContainsKey(oc.value))
                    {
                        err = "Value Error";
                        return false;
                    }
                    // emphasis is optional. When it is set, it must also name an existing choice
                    // value.
                    if(oc.emphasis !=null)
                    {
                        if(!dict.ContainsKey(oc.emphasis.Value))
                        {
                            err = "Emphasis Error";
                            return false;
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// A group only needs a groupId of 0 or more, and a menu passes without an id. Any
            /// other option needs an id of one letter A–Z or a–z followed by exactly three digits:
            /// "A123" passes, while "AB12" and "A1234" fail.
            /// </summary>
            public bool CheckId(out string errMsg)
            {
                errMsg = "";
                var gp = item.option as neoX_GroupOption;
                if (gp != null)
                {
                    if (gp.groupId < 0)
                    {
                        errMsg = "GroupId Error";
                        return false;
                    }
                }
                else
                {
                    var mn = item.option as neoX_MenuOption;
                    if (mn != null) return true;

                    if (string.IsNullOrEmpty(item.option.id))
                    {
                        errMsg = "ID Empty Error";
                        return false;
                    }

                    var ptn = @"^[A-Za-z]\d{3}$";
                    if (!System.Text.RegularExpressions.Regex.IsMatch(item.option.id, ptn))
                    {
                        errMsg = "ID Format Error";
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Lists the option's fields as text in a fixed order: the twelve shared fields first
            /// (indexes 0 to 11), then the fields of its own type. Returns the index of the first
            /// entry that contains text, ignoring case through ToLower, or -1 when none does. A
            /// forward search goes up from startPos and a backward search goes down from it.
            /// Frm_SearchText passes the index to opCtrl.SelectControlByIndex, so changing this
            /// order changes the position a match reports.
            /// </summary>
            public int SearchText(string text, int startPos = 0, SearchOptionForm.SearchTypeEnum searchType = SearchOptionForm.SearchTypeEnum.next)
            {
                var txtList = new List<string>();
                txtList.Add(item.option.type);
                txtList.Add(item.option.groupId.ToString());
                txtList.Add(item.option.title);
                txtList.Add(item.option.menuName);
                txtList.Add(item.option.ownerGroupId.ToString());
                txtList.Add(item.option.id);
                txtList.Add(item.option.version);
                txtList.Add(item.option.systemId.ToString());
                txtList.Add(item.option.departmentNo.ToString());
                txtList.Add(item.option.caption);
                txtList.Add(item.option.isHidden.ToString());
                txtList.Add(item.option.reserved);

                var no = item.option as neoX_NumberDotOption;
                if (no != null)
                {
                    txtList.Add(no.value);
                }
                var nm = item.option as neoX_NumberOption;
                if (nm != null)
                {
                    txtList.Add(nm.value.ToString());
                    txtList.Add(nm.length.ToString());
                    txtList.Add(nm.min.ToString());
                    txtList.Add(nm.max.ToString());
                    txtList.Add(nm.isPassword.ToString());
                    txtList.Add(nm.startUnit);
                    txtList.Add(nm.endUnit);
                    txtList.Add(nm.isMinus.ToString());
                    txtList.Add(nm.viewRange.ToString());
                }
                var ns = item.option as neoX_StringOption;
                if (ns != null)
                {
                    txtList.Add(ns.value);
                    txtList.Add(ns.isPassword.ToString());
                    txtList.Add(ns.length.ToString());
                    txtList.Add(ns.keyType.ToString());
                }
                var nd = item.option as neoX_DecimalOption;
                if (nd != null)
                {
                    txtList.Add(nd.value.ToString());
                    txtList.Add(nd.length.ToString());
                    txtList.Add(nd.min.ToString());
                    txtList.Add(nd.max.ToString());
                    txtList.Add(nd.startUnit);
                    txtList.Add(nd.endUnit);
                    txtList.Add(nd.isMinus.ToString());
                    txtList.Add(nd.viewRange.ToString());
                    txtList.Add(nd.digitLength.ToString());
                }
                var ni = item.option as neoX_IpOption;
                if (ni != null)
                {
                    txtList.Add(ni.value);
                }
                var nmn = item.option as neoX_MenuOption;
                if (nmn != null)
                {
                    txtList.Add(nmn.value.ToString());
                }
                var nb = item.option as neoX_BoolOption;
                if (nb != null)
                {
                    txtList.Add(nb.value.ToString());
                    txtList.Add(nb.emphasis.ToString());
                    foreach (var c in nb.choiceList)
                    {
                        txtList.Add(c.second.ToString());
                        txtList.Add(c.first);

                    }
                }
                var nc = item.option as neoX_ChoiceOption;
                if (nc != null)
                {
                    txtList.Add(nc.value.ToString());
                    txtList.Add(nc.emphasis.ToString());
                    foreach (var c in nc.choiceList)
                    {
                        txtList.Add(c.second.ToString());
                        txtList.Add(c.first);

                    }
                }

                if (searchType == SearchOptionForm.SearchTypeEnum.next)
                {
                    for (int i = startPos; i < txtList.Count; i++)
                    {
                        if (txtList[i].ToLower().IndexOf(text.ToLower()) >= 0)
                        {
                            return i;
                        }
                    }
                }
                else
                {
                    // Positions past the end are skipped, so a large startPos, such as the 99999
                    // that Frm_SearchText uses, starts at the last entry. Example: with 14
                    // entries, the first one tested is index 13.
                    for (int i = startPos; i >= 0; i--)
                    {
                        if (i >= txtList.Count) continue;
                        if (txtList[i].ToLower().IndexOf(text.ToLower()) >= 0)
                        {
                            return i;
                        }
                    }

                }
                return -1;
            }
        }
        /// <summary>
        /// Subscribes to the editor once, for the life of the form.
        /// </summary>
        public PrinterSettingForm()
        {
            InitializeComponent();
            opCtrl.OptionChanged += OpCtrl_OptionChanged;
        }

       

        /// <summary>
        /// Runs after the editor changes an item. The node's text is refreshed, and the node moves
        /// under the group its ownerGroupId now names. For a group, each direct child's
        /// ownerGroupId is set to the group's groupId so the children follow a changed groupId: a
        /// group edited from groupId 3 to 5 leaves its children with ownerGroupId 5. Deeper items
        /// keep their own owner, which is their own group.
        /// </summary>
        private void OpCtrl_OptionChanged(object sender, optionControl.OptionChangedEventArgs e)
        {
            var item = e.item;
            string guid = item.guid.guid;
            var nd = ItemNodeView.GetTreeNode(guid);
            if (nd != null)
            {
                nd.Text = item.item.option.menuName;
                // The node moves only when the target differs from its current place, as
                // MoveItemToGroup decides.
                MoveItemToGroup(item, item.item.option.ownerGroupId);
                if (item.item.IsGroupOption())
                {
                    foreach(TreeNode cnd in nd.Nodes)
                    {
                        string cGuid = cnd.Tag.ToString();
                        var cit = ItemNodeView.GetNode(cGuid);
                        if(cit!=null)
                        {
                            cit.item.option.ownerGroupId = item.item.option.groupId;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the colors, button look and font of the given setting to the form and to the
        /// embedded editor. The font is set last, after the buttons.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.ForeColor = setting.foreColor;
            this.BackColor = setting.backColor;

            setting.SetButtonAppearance(sendButton);
            setting.SetButtonAppearance(getButton);
            setting.SetButtonAppearance(saveFileButton);
            setting.SetButtonAppearance(openFileButton);
            setting.SetButtonAppearance(closeButton);
            setting.SetButtonAppearance(packButton);
            opCtrl.ResetUI(setting);
            setting.SetFont(this);
        }

        /// <summary>
        /// Parses both JSON texts into the item lists. The tree stays empty until Shown sets the
        /// type, which runs RefreshSetting.
        /// </summary>
        private void PrinterSettingForm_Load(object sender, EventArgs e)
        {
            InitItems();
            itemPanel.Controls.Add(opCtrl);
            opCtrl.Dock = DockStyle.Fill;
            ResetUI(UIAPPSettingManager.Setting);
            packButton.Visible = isAddToPack;
        }

        void InitItems()
        {
            InitCurrentItems();
            InitFactoryItems();
        }
        /// <summary>
        /// Replaces setting.factoryItems before ReadFromJsonText fills it, then wraps a copy of
        /// each parsed item in a new ItemNode with a fresh guid. The previous factoryItems list
        /// object is dropped, not cleared, which leaves ItemNodeView.items intact when it is that
        /// same object.
        /// </summary>
        void InitFactoryItems()
        {
            setting.factoryItems = new List<PrinterSettingItem>();
            factoryItems = new List<ItemNode>();
            setting.ReadFromJsonText(factoryOption, neoXOptionTypeEnum.Factory);
            foreach (var item in setting.factoryItems)
            {
                var it = new ItemNode();
                it.item = item.Copy();
                factoryItems.Add(it);
            }
        }
        /// <summary>
        /// Same steps as InitFactoryItems, for the current set.
        /// </summary>
        void InitCurrentItems()
        {
            setting.currentItems = new List<PrinterSettingItem>();
            currentItems = new List<ItemNode>();
            setting.ReadFromJsonText(currentOption, neoXOptionTypeEnum.Current);
            foreach (var item in setting.currentItems)
            {
                var it = new ItemNode();
                it.item = item.Copy();
                currentItems.Add(it);
            }
        }

        /// <summary>
        /// Rebuilds the tree for the set chosen in typeComboBox. Items are sorted by ownerGroupId
        /// and placed one by one through AddItemToTree, which fills ItemNodeView in placement
        /// order. That registry list then becomes the set's list, so the set ends up in placement
        /// order, with an owning group ahead of its members wherever the owner was found.
        /// </summary>
        void RefreshSetting()
        {
            ItemNodeView.nodes.Clear();
            // A new list is made instead of clearing the old one. The old registry list can be the
            // very list GetEditItemList is about to return, and clearing it would empty the set
            // being rebuilt.
            ItemNodeView.items = new List<ItemNode>();
            optionTreeView.Nodes.Clear();
            var itemList = SortByOwnerGroupId(GetEditItemList());
            foreach (var item in itemList)
            {
                AddItemToTree(itemList, item);
            }
            // The rebuilt registry list replaces only the list of the shown set; the other set is
            // untouched.
            if (typeComboBox.SelectedIndex == 0)
            {
                currentItems = ItemNodeView.items;
            }
            else
            {
                factoryItems = ItemNodeView.items;
            }

            // Shows the node that is still selected after the rebuild, or clears the editor when
            // none is.
            RefreshItem();
        }

        /// <summary>
        /// Stable insertion sort by ownerGroupId, ascending. An item is inserted before the first
        /// entry with a strictly greater key, so equal keys keep their input order. Example: keys
        /// 2, 0, 2, 1 give 0, 1, 2, 2, with the two 2s in their original order. The cost grows with
        /// the square of the list size.
        /// </summary>
        static List<ItemNode> SortByOwnerGroupId(List<ItemNode> itemList)
        {
            var sorted = new List<ItemNode>();
            foreach (var item in itemList)
            {
                bool inserted = false;
                for (int i = 0; i < sorted.Count; i++)
                {
                    if (sorted[i].item.option.ownerGroupId > item.item.option.ownerGroupId)
                    {
                        sorted.Insert(i, item);
                        inserted = true;
                        break;
                    }
                }
                if (!inserted)
                {
                    sorted.Add(item);
                }
            }
            return sorted;
        }

        /// <summary>
        /// Picks the set shown in the tree, or, with isReverse, the other set. Index 0 means
        /// current and any other index means factory; reversed, index 1 means current and any other
        /// index means factory. At index -1 both forms return factoryItems.
        /// </summary>
        List<ItemNode> GetEditItemList(bool isReverse=false)
        {
            if (isReverse)
            {
                return typeComboBox.SelectedIndex == 1 ? currentItems : factoryItems;
            }
            else
            {
                return typeComboBox.SelectedIndex == 0 ? currentItems : factoryItems;
            }
        }

        /// <summary>
        /// The items AddItemToTree is placing, from the outermost call in.
        /// </summary>
        readonly List<ItemNode> itemsBeingPlaced = new List<ItemNode>();

        /// <summary>
        /// Places an item under the group whose groupId equals its ownerGroupId, adding that group
        /// first. An ownerGroupId of 0 or less, or one with no matching group in items, puts the
        /// item at the top level. The guid serves as both the node key used by ContainsKey and the
        /// node's Tag, so an item already under the same parent is not added twice. An item already
        /// in the tree is not added again. An owner group that an outer call is placing (the item
        /// itself, or a group whose owner chain leads back to it) is not taken: a group that owns
        /// itself goes to the top level, and of groups that own each other the first one reached does,
        /// holding the others. CheckOption reports both.
        /// </summary>
        void AddItemToTree(List<ItemNode> items, ItemNode item, ItemNode afterNode=null)
        {
            // FindNode searches the whole tree by key, so an item already placed anywhere,
            // including an owning group placed by an earlier recursive call, stays where it is.
            if (FindNode(item.guid.guid) != null) return;
            if (item.item.option.ownerGroupId > 0)
            {
                bool groupExists = false;
                // The item stays in the list only while its owner is being searched for, and is
                // removed again below, before any fallback to the top level.
                itemsBeingPlaced.Add(item);
                foreach (var sectItem in items)
                {
                    var grp = sectItem.item.option as neoX_GroupOption;
                    if (grp != null)
                    {
                        // The first matching group wins, because the loop breaks after handling
                        // it.
                        if (sectItem.item.option.groupId == item.item.option.ownerGroupId && !itemsBeingPlaced.Contains(sectItem))
                        {
                            // The owning group is added first so that its node exists. For a group
                            // already in the tree, the check at the start makes this call do
                            // nothing.
                            AddItemToTree(items, sectItem);
                            var nd = FindNode(sectItem.guid.guid);
                            // ContainsKey checks the node names given as keys to Add and Insert,
                            // which here are guids.
                            if (nd != null && !nd.Nodes.ContainsKey(item.guid.guid))
                            {
                                while(true)
                                {
                                    // Without an anchor, the item becomes the last child of the
                                    // group.
                                    if (afterNode == null)
                                    {
                                        nd.Nodes.Add(item.guid.guid, item.ToString());
                                        var ndc = nd.Nodes[item.guid.guid];
                                        ndc.ToolTipText = Json.Serialize<neoX_Option>(item.item.option);
                                        ndc.Tag = item.guid.guid;
                                        ItemNodeView.items.Add(item);
                                        ItemNodeView.nodes.Add(ndc);
                                        break;
                                    }
                                    else
                                    {
                                        // With an anchor, the item goes right after it among the
                                        // group's children, and each registry list gets the item
                                        // right after the anchor's entry. When the anchor is not a
                                        // child of this group, for example when the selected node
                                        // is the group itself, afterNode is cleared and the loop
                                        // runs once more to append the item at the end.
                                        bool found = false;
                                        for (int i = 0; i < nd.Nodes.Count; i++)
                                        {
                                            var nd1 = nd.Nodes[i];
                                            if (nd1.Tag.ToString() == afterNode.guid.guid)
                                            {
                                                nd.Nodes.Insert(i + 1, item.guid.guid, item.ToString());
                                                var ndc = nd.Nodes[item.guid.guid];
                                                ndc.ToolTipText = Json.Serialize<neoX_Option>(item.item.option);
                                                ndc.Tag = item.guid.guid;
                                                for (int a=0;a< ItemNodeView.items.Count; a++)
                                                {
                                                    if(ItemNodeView.items[a].guid.guid == afterNode.guid.guid)
                                                    {
                                                        ItemNodeView.items.Insert(a + 1, item);
                                                        break;
                                                    }
                                                }
                                                for (int b = 0; b < ItemNodeView.nodes.Count; b++)
                                                {
                                                    if (ItemNodeView.nodes[b].Tag.ToString() == afterNode.guid.guid)
                                                    {
                                                        ItemNodeView.nodes.Insert(b + 1, ndc);
                                                        break;
                                                    }
                                                }
                                                found = true;
                                                break;
                                            }
                                        }
                                        if (found) break;
                                        else
                                        {
                                            afterNode = null;
                                        }
                                    }
                                }
                            }
                            // Set even when nothing was added because the item was already under
                            // that group, so such an item does not fall back to the top level.
                            groupExists = true;
                            break;
                        }
                    }
                }
                itemsBeingPlaced.Remove(item);
                // Reached when no group in items has the wanted groupId, or when the only such
                // group is being placed by an outer call.
                if (!groupExists)
                {
                    if (!optionTreeView.Nodes.ContainsKey(item.guid.guid))
                    {
                        while(true)
                        {
                            if (afterNode == null)
                            {
                                optionTreeView.Nodes.Add(item.guid.guid, item.ToString());
                                var node = optionTreeView.Nodes[item.guid.guid];
                                node.ToolTipText = Json.Serialize<neoX_Option>(item.item.option);
                                node.Tag = item.guid.guid;
                                ItemNodeView.items.Add(item);
                                ItemNodeView.nodes.Add(node);
                                break;
                            }
                            else
                            {
                                bool found = false;
                                for (int i = 0; i < optionTreeView.Nodes.Count; i++)
                                {
                                    var nd1 = optionTreeView.Nodes[i];
                                    if (nd1.Tag.ToString() == afterNode.guid.guid)
                                    {
                                        optionTreeView.Nodes.Insert(i + 1, item.guid.guid, item.ToString());
                                        var ndc = optionTreeView.Nodes[item.guid.guid];
                                        ndc.ToolTipText = Json.Serialize<neoX_Option>(item.item.option);
                                        ndc.Tag = item.guid.guid;
                                        for (int a = 0; a < ItemNodeView.items.Count; a++)
                                        {
                                            if (ItemNodeView.items[a].guid.guid == afterNode.guid.guid)
                                            {
                                                ItemNodeView.items.Insert(a + 1, item);
                                                break;
                                            }
                                        }
                                        for (int b = 0; b < ItemNodeView.nodes.Count; b++)
                                        {
                                            if (ItemNodeView.nodes[b].Tag.ToString() == afterNode.guid.guid)
                                            {
                                                ItemNodeView.nodes.Insert(b + 1, ndc);
                                                break;
                                            }
                                        }
                                        found = true;
                                        break;
                                    }
                                }
                                if (found) break;
                                else
                                {
                                    afterNode = null;
                                }
                            }
                        }
                      
                    }
                }
            }
            else
            {
                // An ownerGroupId of 0 or less always means the top level. The item goes right
                // after the anchor when the anchor is a top-level node, and otherwise at the end.
                if (!optionTreeView.Nodes.ContainsKey(item.guid.guid))
                {
                    while(true)
                    {
                        if (afterNode == null)
                        {
                            optionTreeView.Nodes.Add(item.guid.guid, item.ToString());
                            var node = optionTreeView.Nodes[item.guid.guid];
                            node.ToolTipText = Json.Serialize<neoX_Option>(item.item.option);
                            node.Tag = item.guid.guid;
                            ItemNodeView.items.Add(item);
                            ItemNodeView.nodes.Add(node);
                            break;
                        }
                        else
                        {
                            bool found = false;
                            for (int i = 0; i < optionTreeView.Nodes.Count; i++)
                            {
                                var nd1 = optionTreeView.Nodes[i];
                                if (nd1.Tag.ToString() == afterNode.guid.guid)
                                {
                                    optionTreeView.Nodes.Insert(i + 1, item.guid.guid, item.ToString());
                                    var ndc = optionTreeView.Nodes[item.guid.guid];
                                    ndc.ToolTipText = Json.Serialize<neoX_Option>(item.item.option);
                                    ndc.Tag = item.guid.guid;
                                    for (int a = 0; a < ItemNodeView.items.Count; a++)
                                    {
                                        if (ItemNodeView.items[a].guid.guid == afterNode.guid.guid)
                                        {
                                            ItemNodeView.items.Insert(a + 1, item);
                                            break;
                                        }
                                    }
                                    for (int b = 0; b < ItemNodeView.nodes.Count; b++)
                                    {
                                        if (ItemNodeView.nodes[b].Tag.ToString() == afterNode.guid.guid)
                                        {
                                            ItemNodeView.nodes.Insert(b + 1, ndc);
                                            break;
                                        }
                                    }
                                    found = true;
                                    break;
                                }
                            }
                            if (found) break;
                            else
                            {
                                afterNode = null;
                            }
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Depth-first search by key. At each level the direct children are checked by key before
        /// any subtree is entered; returns null when no node in the tree has that key. Nodes match
        /// on Name, which Nodes.Add and Nodes.Insert set from their key argument.
        /// </summary>
        TreeNode FindNode(string guid, TreeNode parentNode = null)
        {
            if (parentNode == null)
            {
                if (optionTreeView.Nodes.ContainsKey(guid))
                {
                    return optionTreeView.Nodes[guid];
                }
                foreach (TreeNode nd in optionTreeView.Nodes)
                {
                    var node = FindNode(guid, nd);
                    if (node != null) return node;
                }
            }
            else
            {
                if (parentNode.Nodes.ContainsKey(guid))
                {
                    return parentNode.Nodes[guid];
                }
                foreach (TreeNode nd in parentNode.Nodes)
                {
                    var node = FindNode(guid, nd);
                    if (node != null) return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Shows in the editor the ItemNode behind the selected node, looked up by its Tag guid.
        /// The editor gets null when nothing is selected or the guid is not registered.
        /// </summary>
        void RefreshItem()
        {
            var nd = optionTreeView.SelectedNode;
            if (nd == null)
            {
                opCtrl.SetItem(null);
                return;
            }
            string guid = nd.Tag.ToString();
            var item = ItemNodeView.GetNode(guid);
            if (item == null)
            {
                opCtrl.SetItem(null);
                return;
            }
            opCtrl.SetItem(item);
        }

        /// <summary>
        /// Selecting a node restarts the search cursor at the start of the new item's field list.
        /// </summary>
        private void optionTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            RefreshItem();
            ItemNode.curPos = -1;
            opCtrl.SelectControlByIndex(ItemNode.empty);
        }

        private void getButton_Click(object sender, EventArgs e)
        {
            string cur = "";
            string fct = "";
            // Both texts come back as out values. When both are empty, nothing on the form
            // changes.
            MainFormNeoX.GetForm().method.com.GetPrinterSetting(out cur,out fct,MainFormNeoX.GetForm());
            if (string.IsNullOrEmpty(cur) && string.IsNullOrEmpty(fct)) return;

            currentOption = cur;
            factoryOption = fct;

            // Parses the fetched texts, then sets the index to -1 and back to 0 so
            // SelectedIndexChanged fires even when 0 was already chosen. The handler returns early
            // on -1, and the change to 0 rebuilds the tree with the current set.
            InitItems();
            typeComboBox.SelectedIndex = -1;
            typeComboBox.SelectedIndex = 0;
            MessageBox.Show(this, "Get setting from printer OK!", PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void sendButton_Click(object sender, EventArgs e)
        {
            // Holding Alt at click time passes forceSend to SetPrinterSetting.
            bool forceSend = Control.ModifierKeys == Keys.Alt;
            // Both sets are validated first. On a failure the failing node is selected and nothing
            // is sent.
            if (!CheckAllOption()) return;
            // Refills the setting's two lists with item.Copy() results from the form's sets, then
            // serializes each list to JSON.
            setting.currentItems.Clear();
            setting.factoryItems.Clear();
            currentItems.ForEach(item =>
            {
                setting.currentItems.Add(item.item.Copy());
            });
            factoryItems.ForEach(item =>
            {
                setting.factoryItems.Add(item.item.Copy());
            });
            string crt = setting.WriteToJsonText(neoXOptionTypeEnum.Current);
            string fct = setting.WriteToJsonText(neoXOptionTypeEnum.Factory);
            // The success message appears only when SetPrinterSetting returns true.
            if (MainFormNeoX.GetForm().method.com.SetPrinterSetting(crt,fct,this,forceSend))
            {
                MessageBox.Show(this, "Send setting to printer OK!", PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Loads a .se10 file through setting.ReadSettingFile, wraps each item of both sets in a
        /// new ItemNode with a fresh guid, and rebuilds the tree for the selected type. Any
        /// exception is shown in an error box. Because the read comes first, a failed read leaves
        /// the form's own lists as they were.
        /// </summary>
        private void openFileButton_Click(object sender, EventArgs e)
        {
            var openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Multiselect = false;
            openFileDialog1.AddExtension = true;
            openFileDialog1.Filter = "PrinterSetting File(*.se10)|*.se10";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    setting.ReadSettingFile(openFileDialog1.FileName);
                    // Clear works in place: when currentItems is the registry list,
                    // ItemNodeView.items empties as well until RefreshSetting rebuilds it.
                    currentItems.Clear();
                    foreach (var item in setting.currentItems)
                    {
                        var it = new ItemNode();
                        it.item = item.Copy();
                        currentItems.Add(it);
                    }
                    factoryItems.Clear();
                    foreach(var item in setting.factoryItems)
                    {
                        var it = new ItemNode();
                        it.item = item.Copy();
                        factoryItems.Add(it);
                    }
                    RefreshSetting();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }


            }
        }

        /// <summary>
        /// Validates both sets and refills the setting's lists before the dialog opens, so those
        /// lists are updated even if the user cancels. The file name defaults to "option", and the
        /// filter limits the choice to .se10 files.
        /// </summary>
        private void saveFileButton_Click(object sender, EventArgs e)
        {
            if (!CheckAllOption()) return;
            setting.currentItems.Clear();
            setting.factoryItems.Clear();
            currentItems.ForEach(item =>
            {
                setting.currentItems.Add(item.item.Copy());
            });
            factoryItems.ForEach(item =>
            {
                setting.factoryItems.Add(item.item.Copy());
            });
            var saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.AddExtension = true;
            saveFileDialog1.FileName = "option";
            saveFileDialog1.Filter = "PrinterSetting File(*.se10)|*.se10";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    setting.WriteSettingFile(saveFileDialog1.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Set while the handler flips the combo back by itself, so that flip does not run the
        /// validation again.
        /// </summary>
        bool isAutoSetType = false;
        /// <summary>
        /// Validates the set being left before showing the new one. SelectedIndex already holds the
        /// new index, so the reversed list is the previous set: switching from 0 to 1 checks
        /// currentItems. On a failure the index is put back without a rebuild, so the tree still
        /// shows the failing set, and the failing node is selected and the message shown. When that
        /// node is not in the tree, the previous set is rebuilt instead, with no message.
        /// </summary>
        private void typeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSetType) return;
            // An index of -1, as getButton_Click sets it, is ignored.
            if (typeComboBox.SelectedIndex < 0) return;
            var itemList = GetEditItemList(true);
            ItemNode errItem = null;
            string errMsg = "";
            if (!CheckOption(itemList, out errItem, out errMsg))
            {
                isAutoSetType = true;
                typeComboBox.SelectedIndex = typeComboBox.SelectedIndex == 0 ? 1 : 0;
                isAutoSetType = false;
                var nd = ItemNodeView.GetTreeNode(errItem.guid.guid);
                if (nd != null)
                {
                    optionTreeView.SelectedNode = nd;
                    MessageBox.Show(this, errMsg, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    optionTreeView.Select();
                    return;
                }
            }
            RefreshSetting();
        }

        /// <summary>
        /// The editor is initialised before the first tree is built. Setting index 0 raises
        /// SelectedIndexChanged from the designer's unset state, and that runs the first
        /// RefreshSetting.
        /// </summary>
        private void PrinterSettingForm_Shown(object sender, EventArgs e)
        {
            opCtrl.Init();
            typeComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Builds a group option with its type name and a default menuName and title, leaves its
        /// ids at the option's defaults, and places it through NewOptionItem. The other New
        /// handlers follow the same pattern for their own types.
        /// </summary>
        private void groupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var option = new PrinterSettingItem();
            option.option = new neoX_GroupOption();
            option.option.type = "jp.co.oblanex.neoXprinter.system.GroupOption";
            var opt = option.option as neoX_GroupOption;
            opt.menuName = "NewGroup";
            opt.title = opt.menuName;
            NewOptionItem(option);
        }

        private void boolToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var option = new PrinterSettingItem();
            option.option = new neoX_BoolOption();
            option.option.type = "jp.co.oblanex.neoXprinter.system.BoolOption";
            var opt = option.option as neoX_BoolOption;
            // The bool option gets its choice list set up before use; no other type's handler does
            // this.
            opt.InitChoiceList();
            opt.menuName = "NewBool";
            opt.title = opt.menuName;
            NewOptionItem(option);
        }

        /// <summary>
        /// Adds a new item to the shown set next to the selection. A selected group becomes the
        /// owner, and the item goes last among its children, since the group is not one of its own
        /// children. A selected non-group lends its ownerGroupId, so the item lands right after it
        /// as a sibling: a selected item with ownerGroupId 4 yields a new item with ownerGroupId 4
        /// placed just after it. Selecting the new node then shows it in the editor.
        /// </summary>
        void NewOptionItem(PrinterSettingItem item)
        {
            // After RefreshSetting this list is ItemNodeView.items, so registering the item in
            // AddItemToTree also adds it to the set.
            var itemList = GetEditItemList();
            var selnd = optionTreeView.SelectedNode;
            int ownerGroupId = 0;
            if (selnd != null)
            {
                string guid = selnd.Tag.ToString();
                var selit = ItemNodeView.GetNode(guid);
                var grp = selit.item.option as neoX_GroupOption;
                if (grp != null)
                {
                    ownerGroupId = grp.groupId;
                }
                else
                {
                    ownerGroupId = selit.item.option.ownerGroupId;
                }
                item.option.ownerGroupId = ownerGroupId;
                var itNode = new ItemNode();
                itNode.item = item;
                AddItemToTree(itemList, itNode, selit);
                var nd = ItemNodeView.GetTreeNode(itNode.guid.guid);
                if (nd != null)
                {
                    optionTreeView.SelectedNode = nd;
                }
            }
            else
            {
                // With no selection, the item keeps the ownerGroupId its option starts with, and
                // AddItemToTree places it by that value.
                var itNode = new ItemNode();
                itNode.item = item;
                AddItemToTree(itemList, itNode);
                var nd = ItemNodeView.GetTreeNode(itNode.guid.guid);
                if (nd != null)
                {
                    optionTreeView.SelectedNode = nd;
                }
            }
        }

        private void stringToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var option = new PrinterSettingItem();
            option.option = new neoX_StringOption();
            option.option.type = "jp.co.oblanex.neoXprinter.system.StringOption";
            var opt = option.option as neoX_StringOption;
            opt.menuName = "NewString";
            opt.title = opt.menuName;
            NewOptionItem(option);
        }

        private void iPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var option = new PrinterSettingItem();
            option.option = new neoX_IpOption();
            option.option.type = "jp.co.oblanex.neoXprinter.system.IpOption";
            var opt = option.option as neoX_IpOption;
            opt.menuName = "NewIp";
            opt.title = opt.menuName;
            NewOptionItem(option);
        }

        private void numberToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var option = new PrinterSettingItem();
            option.option = new neoX_NumberOption();
            option.option.type = "jp.co.oblanex.neoXprinter.system.NumberOption";
            var opt = option.option as neoX_NumberOption;
            opt.menuName = "NewNumber";
            opt.title = opt.menuName;
            NewOptionItem(option);
        }

        private void decimalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var option = new PrinterSettingItem();
            option.option = new neoX_DecimalOption();
            option.option.type = "jp.co.oblanex.neoXprinter.system.DecimalOption";
            var opt = option.option as neoX_DecimalOption;
            opt.menuName = "NewDecimal";
            opt.title = opt.menuName;
            NewOptionItem(option);
        }

        private void choiceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var option = new PrinterSettingItem();
            option.option = new neoX_ChoiceOption();
            option.option.type = "jp.co.oblanex.neoXprinter.system.ChoiceOption";
            var opt = option.option as neoX_ChoiceOption;
            opt.menuName = "NewChoice";
            opt.title = opt.menuName;
            NewOptionItem(option);
        }

        private void menuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var option = new PrinterSettingItem();
            option.option = new neoX_MenuOption();
            option.option.type = "jp.co.oblanex.neoXprinter.system.MenuOption";
            var opt = option.option as neoX_MenuOption;
            opt.menuName = "NewMenu";
            opt.title = opt.menuName;
            NewOptionItem(option);
        }

        private void numberDotToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var option = new PrinterSettingItem();
            option.option = new neoX_NumberDotOption();
            option.option.type = "jp.co.oblanex.neoXprinter.system.NumberDotOption";
            var opt = option.option as neoX_NumberDotOption;
            opt.menuName = "NewNumberDot";
            opt.title = opt.menuName;
            NewOptionItem(option);
        }

        /// <summary>
        /// Validates the shown set, then the other set. For the other set the combo is flipped
        /// first, so the tree is rebuilt from that set and the failing node can be found and
        /// selected. Returns true when neither check reports a failure with a node it can select.
        /// </summary>
        bool CheckAllOption()
        {
            ItemNode errItem = null;
            string errMsg = "";
            var itemList = GetEditItemList();
            if (!CheckOption(itemList, out errItem, out errMsg))
            {
                if (errItem != null)
                {
                    var nd = ItemNodeView.GetTreeNode(errItem.guid.guid);
                    if (nd != null)
                    {
                        optionTreeView.SelectedNode = nd;
                        MessageBox.Show(this, errMsg, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        optionTreeView.Select();
                        return false;
                    }
                }

            }
            itemList = GetEditItemList(true);
            if (!CheckOption(itemList, out errItem, out errMsg))
            {
                if (errItem != null)
                {
                    // Flipping the combo runs SelectedIndexChanged, which checks the set being
                    // left (the one that just passed) and then rebuilds the tree from the failing
                    // set.
                    typeComboBox.SelectedIndex = typeComboBox.SelectedIndex == 0 ? 1 : 0;
                    var nd = ItemNodeView.GetTreeNode(errItem.guid.guid);
                    if (nd != null)
                    {
                        optionTreeView.SelectedNode = nd;
                        MessageBox.Show(this, errMsg, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        optionTreeView.Select();
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Runs four passes over the list and stops at the first failure: id format, then duplicate
        /// ids, then group ownership loops, then values. An id format error on any item is
        /// therefore reported before any duplicate or value error. errItem stays null only when the
        /// method returns true.
        /// </summary>
        bool CheckOption(List<ItemNode> list, out ItemNode errItem, out string errMsg)
        {
            errItem = null;
            errMsg = "";
            foreach (var item in list)
            {
                if (!item.CheckId(out errMsg))
                {
                    errItem = item;
                    return false;
                }
            }
            // Every pair is compared in both directions, and an item is skipped against itself by
            // guid. For a group, a clash means another group with the same systemId, departmentNo and
            // groupId. For other items it means the same systemId, departmentNo and id, with menu
            // items exempt.
            // The work grows with the square of the list size.
            foreach (var item1 in list)
            {
                foreach (var item2 in list)
                {
                    if (!item1.guid.Equals(item2.guid))
                    {
                        if (item1.item.IsGroupOption())
                        {
                            if (item1.item.option.systemId == item2.item.option.systemId
                                && item1.item.option.departmentNo == item2.item.option.departmentNo
                                && item1.item.option.groupId == item2.item.option.groupId
                                && item2.item.IsGroupOption())
                            {
                                // A group clash reports the second item of the pair and any other
                                // clash reports the first. Since both orders are visited, list
                                // order decides which of the two clashing items is shown.
                                errItem = item2;
                                errMsg = "GroupId (same DataSystem, same department) already used.";
                                return false;
                            }
                        }
                        else
                        {
                            if (item1.item.option.systemId == item2.item.option.systemId
                                && item1.item.option.departmentNo == item2.item.option.departmentNo
                                && item1.item.option.id == item2.item.option.id
                                && !item1.item.IsMenuOption())
                            {
                                errItem = item1;
                                errMsg = "Id (same DataSystem, same department) already used.";
                                return false;
                            }
                        }
                    }
                }
            }

            // Catches a group whose groupId is its own ownerGroupId, and a group that holds,
            // anywhere below it in the tree, a group whose groupId is its own ownerGroupId. Example:
            // group A with groupId 1 and ownerGroupId 2 holds group B with groupId 2. B would then be
            // both inside A and A's owner.
            foreach (var item in list)
            {
                if (!item.item.IsGroupOption()) continue;
                if (item.item.option.ownerGroupId > 0 && item.item.option.groupId == item.item.option.ownerGroupId)
                {
                    errItem = item;
                    errMsg = string.Format("GroupId is the ownerGroupId of {0}.", item.item.option.menuName);
                    return false;
                }
                // The descendant check needs the item to be in ItemNodeView, so it runs only for
                // the set the tree currently shows.
                var nd = ItemNodeView.GetNode(item.guid.guid);
                if (nd != null)
                {
                    var lstOwner = ItemNodeView.GetAllChildNode(nd);
                    foreach (var o in lstOwner)
                    {
                        if (o.item.IsGroupOption())
                        {
                            if (o.item.option.groupId == item.item.option.ownerGroupId)
                            {
                                errItem = o;
                                errMsg = string.Format("GroupId is the ownerGroupId of {0}.", item.item.option.menuName);
                                return false;
                            }
                        }
                    }
                }
            }

            // Value checks run last, through ItemNode.CheckData.
            foreach (var item in list)
            {
                string err;
                if (!item.CheckData(out err))
                {
                    errItem = item;
                    errMsg = err;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Deletes the selected node and its whole subtree, asking first when the node has
        /// children. Each guid is removed from the shown set and from ItemNodeView; when the set is
        /// the registry list itself, the first removal already drops the entry there. Removing the
        /// node from its parent, or from the top level, takes its children with it, and then the
        /// selection and editor are cleared.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var selnd = optionTreeView.SelectedNode;
            if (selnd == null) return;
            if (selnd.Nodes.Count > 0)
            {
                if (MessageBox.Show(this, "Delete this item with all the children?", PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo
                    , MessageBoxIcon.Question) == DialogResult.No) return;
            }
            var lst = GetAllItemGuid(selnd);
            var itemList = GetEditItemList();
            foreach(var guid in lst)
            {
                // Scans from the end and stops at the first match, so at most one entry per guid
                // is removed.
                for(int i = itemList.Count-1;i>=0;i--)
                {
                    var it = itemList[i];
                    if (it.guid.guid == guid)
                    {
                        itemList.RemoveAt(i);
                        ItemNodeView.Remove(guid);
                        break;
                    }
                }
            }
            var parent = selnd.Parent;
            if (parent == null)
            {
                optionTreeView.Nodes.Remove(selnd);
                optionTreeView.SelectedNode = null;
                opCtrl.SetItem(null);
            }
            else
            {
                parent.Nodes.Remove(selnd);
                optionTreeView.SelectedNode = null;
                opCtrl.SetItem(null);
            }
        }

        /// <summary>
        /// Lists the Tag guids of a node and all its descendants in pre-order, the node first. A
        /// null node gives an empty list.
        /// </summary>
        List<string> GetAllItemGuid(TreeNode nd)
        {
            var lst = new List<string>();
            if (nd == null) return lst;

            lst.Add(nd.Tag.ToString());
            foreach (TreeNode child in nd.Nodes)
            {
                var lstChild = GetAllItemGuid(child);
                lst.AddRange(lstChild);
            }
            return lst;
        }

        /// <summary>
        /// Clones the selected node, with its subtree after confirmation, then selects and focuses
        /// the copy.
        /// </summary>
        private void cloneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var selnd = optionTreeView.SelectedNode;
            if (selnd == null) return;
            if(selnd.Nodes.Count>0)
            {
                if (MessageBox.Show(this, "Clone this item with all the children?", PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo
                    , MessageBoxIcon.Question) == DialogResult.No) return;
            }
            var newTreeNode = CloneTreeNode(selnd);       
            if(newTreeNode!=null)
            {
                optionTreeView.SelectedNode = newTreeNode;
                optionTreeView.Select();
            }
        }

        /// <summary>
        /// Copies the node's item with a new guid and makes a matching node whose Tag is that guid
        /// and whose Text is the menuName. The top call inserts the copy right after the original
        /// among its siblings, and recursive calls append each child copy under the new parent in
        /// the original order. Registry entries go at the end of both lists. The copies keep their
        /// groupId, id and ownerGroupId, so CheckOption reports a duplicate against the originals
        /// for any copied group or non-menu item until one of them is changed.
        /// </summary>
        TreeNode CloneTreeNode(TreeNode selNd, TreeNode ownerNode=null)
        {
            // A node without a Tag or without a registered item is not cloned, and neither is its
            // subtree.
            if (selNd == null || selNd.Tag == null) return null;
            var item = ItemNodeView.GetNode(selNd.Tag.ToString());
            if (item == null) return null;
            var newNd = new TreeNode();
            var newItem = item.Copy();
            newItem.guid = new PartnerGUId();
            newNd.Tag = newItem.guid.guid;
            newNd.Text = newItem.item.option.menuName;
            if(ownerNode == null)
            {
                if (selNd.Parent == null)
                {
                    for (int i = 0; i < optionTreeView.Nodes.Count; i++)
                    {
                        if (optionTreeView.Nodes[i].Tag.ToString() == selNd.Tag.ToString())
                        {
                            optionTreeView.Nodes.Insert(i + 1, newNd);
                            ItemNodeView.items.Add(newItem);
                            ItemNodeView.nodes.Add(newNd);
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < selNd.Parent.Nodes.Count; i++)
                    {
                        if (selNd.Parent.Nodes[i].Tag.ToString() == selNd.Tag.ToString())
                        {
                            selNd.Parent.Nodes.Insert(i + 1, newNd);
                            ItemNodeView.items.Add(newItem);
                            ItemNodeView.nodes.Add(newNd);
                            break;
                        }
                    }
                }
            }
            else
            {
                ownerNode.Nodes.Add(newNd);
                ItemNodeView.items.Add(newItem);
                ItemNodeView.nodes.Add(newNd);
            }
 
            foreach(TreeNode child in selNd.Nodes)
            {
                CloneTreeNode(child, newNd);
            }
            return newNd;
        }

        /// <summary>
        /// The MoveTo list is rebuilt on every open. It starts with a "NULL" entry whose Tag is
        /// null, for the top level. Then comes every group in the edited set except the selected
        /// item and the groups under it, each with its ItemNode in Tag.
        /// </summary>
        private void itemTreeContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Emptied on every open so that entries from earlier openings do not pile up.
            moveToToolStripMenuItem.DropDownItems.Clear();
            
            var nd = optionTreeView.SelectedNode;
            if (nd == null)
            {
                // With no selection there is nothing to move.
                moveToToolStripMenuItem.Enabled = false;
                return;
            }
            string guid = nd.Tag.ToString();
            var it = ItemNodeView.GetNode(guid);
            if (it == null)
            {
                moveToToolStripMenuItem.Enabled = false;
                return;
            }
            moveToToolStripMenuItem.Enabled = true;
            ToolStripMenuItem itm1 = new ToolStripMenuItem();
            itm1.Tag = null;
            itm1.Text = "NULL";
            itm1.Click += It1_Click;
            moveToToolStripMenuItem.DropDownItems.Add(itm1);
            var itemList = GetEditItemList();
            foreach(var c in itemList)
            {
                // Excludes the item itself and every item below it, using ItemNode.Equals through
                // Contains, so the menu never offers a group a place inside its own subtree.
                if(c.item.IsGroupOption() && !c.guid.Equals(it.guid) && !ItemNodeView.GetAllChildNode(it).Contains(c))
                {
                    itm1 = new ToolStripMenuItem();
                    itm1.Tag = c;
                    itm1.Text = c.item.option.menuName;
                    itm1.Click += It1_Click;
                    moveToToolStripMenuItem.DropDownItems.Add(itm1);
                }
            }

        }

        /// <summary>
        /// Moves the selected item to the chosen group's groupId, or to 0, meaning the top level,
        /// for the NULL entry.
        /// </summary>
        private void It1_Click(object sender, EventArgs e)
        {
            var itm = sender as ToolStripMenuItem;
            var nd = optionTreeView.SelectedNode;
            if (nd == null) return;
            string guid = nd.Tag.ToString();
            var item = ItemNodeView.GetNode(guid);
            if (item == null) return;
            MoveItemToGroup(item,itm.Tag == null?0:((ItemNode)itm.Tag).item.option.groupId);
        }

        /// <summary>
        /// The target is the first group in the edited set whose groupId equals ownerGroupId.
        /// Without one, or with ownerGroupId 0 (as in AddItemToTree), the node goes to the top level.
        /// A top-level node moves only when such a group exists. A nested node moves when the target is the top level, or when the
        /// groupId of the group it sits under differs from the target's groupId. A removed TreeNode keeps its children,
        /// so a group moves with its subtree and lands as the last child. A group does not move into itself or a group under it.
        /// </summary>
        void MoveItemToGroup(ItemNode item,int ownerGroupId,bool selectNode=true)
        {
            string guid = item.guid.guid;
            var nd = ItemNodeView.GetTreeNode(guid);
            if (nd == null) return;
            var parent = nd.Parent;
            TreeNode parentOwner = null;
            ItemNode parentOwnerItem = null;
            var itemList = GetEditItemList();
            foreach (var it in itemList)
            {
                if (ownerGroupId > 0 && it.item.IsGroupOption() && it.item.option.groupId == ownerGroupId)
                {
                    parentOwnerItem = it;
                    parentOwner = ItemNodeView.GetTreeNode(it.guid.guid);
                    break;
                }
            }
            // Stops when the target is the node itself or a group anywhere below it.
            if (parentOwner != null && (parentOwner == nd || ItemNodeView.GetAllChildNode(item).Contains(parentOwnerItem))) return;
            bool canMove = false;
            if (parent == null && parentOwner != null)
            {
                
                // A top-level node moves only when a target group exists; asking to move it to the
                // top level does nothing.
                optionTreeView.Nodes.Remove(nd);
                canMove = true;
            }
            else if(parent!=null && (parentOwner == null || ItemNodeView.GetNode(parent.Tag.ToString()).item.option.groupId != parentOwnerItem.item.option.groupId))
            {
                // A nested node leaves its parent when moving to the top level or to a group with
                // a different groupId. A target with the same groupId as the current parent leaves
                // it in place: under groupId 2, a target of 5 moves it and a target of 2 does not.
                parent.Nodes.Remove(nd);
                canMove = true;
            }
            if (canMove)
            {
                // The node is appended last, in the tree only; the registry order does not change.
                if(parentOwner == null)
                {
                    optionTreeView.Nodes.Add(nd);
                }
                else
                {
                    parentOwner.Nodes.Add(nd);
                }
                // The item's ownerGroupId is written only after an actual move.
                item.item.option.ownerGroupId = ownerGroupId;
                if (selectNode)
                {
                    optionTreeView.SelectedNode = nd;
                }
            }
        }

        /// <summary>
        /// Validates both sets, refills the setting's lists, and stores their JSON in currentOption
        /// and factoryOption for the caller. An empty set serializes to "[]" and is stored as an
        /// empty string. Setting DialogResult closes the form when it was shown with ShowDialog.
        /// </summary>
        private void packButton_Click(object sender, EventArgs e)
        {
            if (!CheckAllOption()) return;
            setting.currentItems.Clear();
            setting.factoryItems.Clear();
            currentItems.ForEach(item =>
            {
                setting.currentItems.Add(item.item.Copy());
            });
            factoryItems.ForEach(item =>
            {
                setting.factoryItems.Add(item.item.Copy());
            });

            string crt = setting.WriteToJsonText(neoXOptionTypeEnum.Current);
            string fct = setting.WriteToJsonText(neoXOptionTypeEnum.Factory);
            currentOption = crt == "[]" ? "" : crt;
            factoryOption = fct == "[]" ? "" : fct;

            this.DialogResult = DialogResult.OK;
        }

        #region Search
        /// <summary>
        /// Opens the search window only when none is open; while one is open, Ctrl+F does nothing.
        /// When SearchOptionForm.left is above -998, the window opens at the saved left and top,
        /// with isAutoMove true only while they are applied. The window is owned by this form and
        /// does not block it.
        /// </summary>
        void SearchItem()
        {
            if (searchForm == null)
            {
                var frm = new SearchOptionForm();
                frm.FormClosed += Frm_FormClosed;
                frm.SearchText += Frm_SearchText;
                if (SearchOptionForm.left > -998)
                {
                    frm.isAutoMove = true;
                    frm.StartPosition = FormStartPosition.Manual;
                    frm.Left = SearchOptionForm.left;
                    frm.Top = SearchOptionForm.top;
                    frm.isAutoMove = false;
                }
                searchForm = frm;
                frm.Show(this);
            }
        }

        /// <summary>
        /// Finds the next or previous field that matches the search text, going through items in
        /// tree pre-order from the selected node and the cursor in ItemNode.curPos. The selected
        /// node is searched from just past or just before the cursor, and every later node from its
        /// first or last field. On a match the node is selected before curPos is stored, because
        /// the selection change resets curPos to -1. The search does not wrap: running off the end
        /// shows "Search End.".
        /// </summary>
        private void Frm_SearchText(object sender, SearchOptionForm.SearchEventArg e)
        {
            var nd = optionTreeView.SelectedNode;
            if (nd == null) return;

            string guid = nd.Tag.ToString();
            int curPos = ItemNode.curPos;
            var ndLst = GetNodeToSearch();
            if (e.searchType == SearchOptionForm.SearchTypeEnum.next)
            {
                // Moves past the last match. Example: with curPos 3 the selected item is searched
                // from field 4, and each following node from field 0.
                curPos++;
                bool beginFind = false;
                int beginPos = -1;
                for (int i = 0; i < ndLst.Count; i++)
                {
                    var nd1 = ndLst[i];
                    string guid1 = nd1.Tag.ToString();
                    if (guid == guid1)
                    {
                        beginFind = true;
                    }

                    if (!beginFind) continue;
                    var itNode = ItemNodeView.GetNode(guid1);
                    int pos = itNode.SearchText(e.text, curPos);
                    if (pos >= 0)
                    {
                        optionTreeView.SelectedNode = nd1;
                        opCtrl.SelectControlByIndex(pos);
                        ItemNode.curPos = pos;
                        beginPos = i;
                        break;
                    }
                    // Every node after the selected one starts from its first field.
                    curPos = 0;


                }
                if (beginPos < 0)
                {
                    MessageBox.Show(this, "Search End.", PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                // With curPos -1 this gives -2, so the selected item itself is skipped and the
                // search starts at the previous node.
                curPos--;
                bool beginFind = false;
                int beginPos = -1;
                for (int i = ndLst.Count - 1; i >= 0; i--)
                {
                    var nd1 = ndLst[i];
                    string guid1 = nd1.Tag.ToString();
                    if (guid == guid1)
                    {
                        beginFind = true;
                    }

                    if (!beginFind) continue;
                    var itNode = ItemNodeView.GetNode(guid1);
                    int pos = itNode.SearchText(e.text, curPos, SearchOptionForm.SearchTypeEnum.previou);
                    if (pos >= 0)
                    {
                        optionTreeView.SelectedNode = nd1;
                        opCtrl.SelectControlByIndex(pos);
                        ItemNode.curPos = pos;
                        beginPos = i;
                        break;
                    }
                    // Earlier nodes start from their last field, because SearchText skips
                    // positions past the end.
                    curPos = 99999;
                }
                if (beginPos < 0)
                {
                    MessageBox.Show(this, "Search End.", PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Flattens the tree in pre-order, each node before its children, which is the
        /// top-to-bottom order of a fully expanded tree.
        /// </summary>
        private List<TreeNode> GetNodeToSearch(TreeNode parent = null)
        {
            var lst = new List<TreeNode>();
            if (parent == null)
            {
                foreach (TreeNode nd in optionTreeView.Nodes)
                {
                    lst.AddRange(GetNodeToSearch(nd));
                }
            }
            else
            {
                lst.Add(parent);
                foreach (TreeNode nd in parent.Nodes)
                {
                    lst.AddRange(GetNodeToSearch(nd));
                }
            }
            return lst;
        }

        /// <summary>
        /// Dropping the reference lets Ctrl+F open a new window; the editor also gets -1 through
        /// SelectControlByIndex.
        /// </summary>
        private void Frm_FormClosed(object sender, FormClosedEventArgs e)
        {
            searchForm = null;
            opCtrl.SelectControlByIndex(-1);
        }
        #endregion

        SearchOptionForm searchForm = null;
        private void PrinterSettingForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Ctrl with F opens search, since ModifierKeys must equal Control exactly:
            // Ctrl+Shift+F does nothing.
            if (e.KeyCode == Keys.F && Control.ModifierKeys == Keys.Control)
            {
                SearchItem();
            }
        }

        /// <summary>
        /// Copies the selected item, with its subtree after confirmation, into the set that is not
        /// shown.
        /// </summary>
        private void copyToToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var selnd = optionTreeView.SelectedNode;
            if (selnd == null) return;
            if (selnd.Nodes.Count > 0)
            {
                if (MessageBox.Show(this, "Copy this item with all the children?", PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo
                    , MessageBoxIcon.Question) == DialogResult.No) return;
            }
            CopyTreeNodeToAnother(selnd);

        }

        /// <summary>
        /// Copies one item into the other set, then recurses into the node's children. An existing
        /// group matches when the copy is also a group with the same groupId; an entry that is
        /// neither a group nor a menu matches when its id equals the copy's id. Every match gets a
        /// copy of the item but keeps its own guid and place; without a match, the copy is appended
        /// with a new guid. Example: copying a group with groupId 3 into a set that has a groupId 3
        /// group replaces that group's item and leaves its children there. The other set's tree
        /// shows the result only once the type is switched.
        /// </summary>
        void CopyTreeNodeToAnother(TreeNode selNd)
        {
            if (selNd == null || selNd.Tag == null) return;
            var item = ItemNodeView.GetNode(selNd.Tag.ToString());
            if (item == null) return;
            var newItem = item.Copy();
            newItem.guid = new PartnerGUId();
            var itemList = GetEditItemList(true);
            bool found = false;
            foreach(var it in itemList)
            {
                if((it.item.IsGroupOption() && newItem.item.IsGroupOption() && it.item.option.groupId == newItem.item.option.groupId)
                    || (!it.item.IsMenuOption() && !it.item.IsGroupOption() && it.item.option.id == newItem.item.option.id))
                {
                    it.item = newItem.item.Copy();
                    found = true;
                }
            }
            if(!found)
            {
                itemList.Add(newItem);
            }
            foreach (TreeNode child in selNd.Nodes)
            {
                CopyTreeNodeToAnother(child);
            }
        }
    }
}
