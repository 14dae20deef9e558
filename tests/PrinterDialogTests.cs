extern alias partner;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // The printer options dialog treats owner group 0 as the top level.
    public class PrinterDialogTests
    {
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
    }
}
