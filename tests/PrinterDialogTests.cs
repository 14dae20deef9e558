extern alias partner;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // The printer options dialog's tree: owner group 0 is the top level, any other puts a node under the group of
    // that groupId.
    public class PrinterDialogTests
    {
        // A shown options dialog with groups A (groupId 1) holding B (2) and D (4), and C (3) at the top level; the
        // tree's nodes by name.
        static PrinterSettingForm Groups(out Dictionary<string, TreeNode> nodes)
        {
            PartnerInit.Start();
            string group(string name, int id, int owner) => "{\"type\":\"" + PrinterSettingItem.typeText_GroupOption + "\",\"menuName\":\"" + name + "\",\"groupId\":" + id + ",\"ownerGroupId\":" + owner + "}";
            PrinterSettingForm form = new PrinterSettingForm { currentOption = "[" + string.Join(",", group("A", 1, 0), group("B", 2, 1), group("C", 3, 0), group("D", 4, 1)) + "]" };
            form.Show();
            var found = new Dictionary<string, TreeNode>();
            void add(TreeNodeCollection c) { foreach (TreeNode n in c) { found[n.Text] = n; add(n.Nodes); } }
            add(PartnerWindow.Field<TreeView>(form, "optionTreeView").Nodes);
            nodes = found;
            return form;
        }

        // The owner group box of the options panel, as a user sets it for the node selected.
        static void OwnerGroup(PrinterSettingForm form, TreeNode node, int ownerGroupId)
        {
            PartnerWindow.Field<TreeView>(form, "optionTreeView").SelectedNode = node;
            ((NumericUpDown)PartnerWindow.Field<List<Control>>(PartnerWindow.Field<object>(form, "opCtrl"), "commons")[4]).Value = ownerGroupId;
        }

        // A nested group given another owner group in the options panel moves under that group (it stayed, as its
        // stored owner group was already the new one when the tree was checked).
        [Fact]
        public void NestedGroupMovesUnderTheOwnerGroupTyped()
        {
            using (PrinterSettingForm form = Groups(out var nodes))
            {
                OwnerGroup(form, nodes["D"], 3);
                Assert.Same(nodes["C"], nodes["D"].Parent);
            }
        }

        // A group is not offered the groups under it in its MoveTo menu, and one of them typed as its owner group
        // leaves it where it is (it went into its own subtree and out of the tree).
        [Fact]
        public void GroupDoesNotMoveIntoAGroupUnderIt()
        {
            using (PrinterSettingForm form = Groups(out var nodes))
            {
                PartnerWindow.Field<TreeView>(form, "optionTreeView").SelectedNode = nodes["A"];
                typeof(PrinterSettingForm).GetMethod("itemTreeContextMenuStrip_Opening", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { null, new System.ComponentModel.CancelEventArgs() });
                Assert.Equal(new[] { "NULL", "C" }, PartnerWindow.Field<ToolStripMenuItem>(form, "moveToToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));

                OwnerGroup(form, nodes["A"], 2);
                Assert.Contains(nodes["A"], PartnerWindow.Field<TreeView>(form, "optionTreeView").Nodes.Cast<TreeNode>());
            }
        }

        [Fact]
        public void NewGroupStaysAtTopLevelWhenItsTitleIsTyped()
        {
            PartnerInit.Start();
            using (PrinterSettingForm form = new PrinterSettingForm())
            {
                form.Show();
                typeof(PrinterSettingForm).GetMethod("groupToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { null, null });
                TreeView tree = PartnerWindow.Field<TreeView>(form, "optionTreeView");
                TreeNode group = tree.Nodes[0];

                // The title box of the options panel, as a user types one character into it.
                PartnerWindow.Field<List<Control>>(PartnerWindow.Field<object>(form, "opCtrl"), "commons")[2].Text += "X";

                Assert.Equal("NewGroupX", PartnerWindow.Field<PrinterSettingForm.ItemNode>(PartnerWindow.Field<object>(form, "opCtrl"), "item").item.option.title);
                Assert.Single(tree.Nodes);
                Assert.Same(group, tree.Nodes[0]);
                Assert.Empty(group.Nodes);
            }
        }

        // The check of a set, as send, save and the set switch run it: false with its message for a fault.
        static bool Check(PrinterSettingForm form, List<PrinterSettingForm.ItemNode> set, out string message)
        {
            object[] args = { set, null, null };
            bool ok = (bool)typeof(PrinterSettingForm).GetMethod("CheckOption", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
            message = (string)args[2];
            return ok;
        }

        // A number option of groupId 0 (as every option has it), id A123.
        const string Number = "{\"type\":\"" + PrinterSettingItem.typeText_NumberOption + "\",\"menuName\":\"N\",\"id\":\"A123\",\"value\":1,\"length\":1,\"min\":0,\"max\":9}";

        // A group typed as its own owner group is reported by the check (it passed, and the tree's next rebuild
        // recursed until the stack overflowed).
        [Fact]
        public void GroupTypedAsItsOwnOwnerGroupIsReported()
        {
            using (PrinterSettingForm form = Groups(out var nodes))
            {
                OwnerGroup(form, nodes["C"], 3);
                Assert.False(Check(form, PartnerWindow.Field<List<PrinterSettingForm.ItemNode>>(form, "currentItems"), out string message));
                Assert.Equal("GroupId is the ownerGroupId of C.", message);
            }
        }

        // A new group (groupId 0) beside an option of the same data system and department passes the duplicate
        // check (the option's groupId was compared as a group's).
        [Fact]
        public void NewGroupBesideAnOptionIsNoDuplicateGroupId()
        {
            PartnerInit.Start();
            using (PrinterSettingForm form = new PrinterSettingForm { currentOption = "[" + Number + "]" })
            {
                form.Show();
                typeof(PrinterSettingForm).GetMethod("groupToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { null, null });
                Assert.True(Check(form, PartnerWindow.Field<List<PrinterSettingForm.ItemNode>>(form, "currentItems"), out string message), message);
            }
        }

        // An option copied to the other set is added there beside that set's group of groupId 0 (it replaced the
        // group).
        [Fact]
        public void OptionCopiedToTheOtherSetLeavesItsGroup()
        {
            PartnerInit.Start();
            string group = "{\"type\":\"" + PrinterSettingItem.typeText_GroupOption + "\",\"menuName\":\"G\",\"groupId\":0}";
            using (PrinterSettingForm form = new PrinterSettingForm { currentOption = "[" + Number + "]", factoryOption = "[" + group + "]" })
            {
                form.Show();
                TreeView tree = PartnerWindow.Field<TreeView>(form, "optionTreeView");
                tree.SelectedNode = tree.Nodes[0];
                typeof(PrinterSettingForm).GetMethod("copyToToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { null, null });
                Assert.Equal(new[] { "G", "N" }, PartnerWindow.Field<List<PrinterSettingForm.ItemNode>>(form, "factoryItems").Select(i => i.item.option.menuName));
            }
        }
    }
}
