extern alias partner;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // Issue 15: the printer options dialog (job 72) treats owner group 0 as the top level.
    public class PrinterDialogTests
    {
        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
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
                TreeView tree = (TreeView)Field(form, "optionTreeView");
                TreeNode group = tree.Nodes[0];

                // The title box of the options panel, as a user types one character into it.
                ((List<Control>)Field(Field(form, "opCtrl"), "commons"))[2].Text += "X";

                Assert.Equal("NewGroupX", ((PrinterSettingForm.ItemNode)Field(Field(form, "opCtrl"), "item")).item.option.title);
                Assert.Single(tree.Nodes);
                Assert.Same(group, tree.Nodes[0]);
                Assert.Empty(group.Nodes);
            }
        }
    }
}
