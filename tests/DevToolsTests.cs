/*
 * Makes new label data and drives the printer menu editor and the JavaScript file manager
 * directly, without the shared main window. In each, one grid row is selected by code, and the
 * test checks that the edit boxes show that row's entry and that typing into them changes only
 * that entry.
 */
extern alias partner;
using System.Reflection;
using System.Windows.Forms;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // The printer menu and JavaScript editors show and edit the row the user selects;
    // Mono raises a row's state change before the grid's selection holds it.
    public class DevToolsTests
    {
        [Fact]
        public void MenuAndScriptEditorsFollowTheSelectedRow()
        {
            PartnerInit.Start();
            PartnerData pdata;
            PartnerInit.NewLabel(out pdata, true);
            using (PrinterMenuForm form = new PrinterMenuForm())
            {
                form.Show();
                // The new-entry handler is not public, so reflection reaches it; null sender and
                // event arguments are enough here.
                MethodInfo newMenu = typeof(PrinterMenuForm).GetMethod("newMenuButton_Click", BindingFlags.NonPublic | BindingFlags.Instance);
                newMenu.Invoke(form, new object[] { null, null });
                // The first entry of an empty list is shown at once, ready to edit.
                Assert.True(PartnerWindow.Field<Panel>(form, "propertyPanel").Enabled);
                newMenu.Invoke(form, new object[] { null, null });
                // Selecting row 0 after a second entry is added must move the editor back to the
                // first entry, whose id the box then shows as 1.
                PartnerWindow.Field<DataGridView>(form, "menuDataGridView").Rows[0].Selected = true;
                Assert.Equal(1, (int)PartnerWindow.Field<NumericUpDown>(form, "idNumericUpDown").Value);
                PartnerWindow.Field<TextBox>(form, "nameTextBox").Text = "Edited";
                Assert.Equal("Edited", form.menuMng.menus[0].menu.name);
                // The edit must not reach the entry that is not selected.
                Assert.NotEqual("Edited", form.menuMng.menus[1].menu.name);
            }
            using (JSFileManagerForm form = new JSFileManagerForm())
            {
                foreach (string text in new[] { "first", "second" })
                {
                    JSFile jsf = new JSFile();
                    jsf.jsType = JSTypeEnum.Item;
                    // Ids follow the count before each add: 30001 for "first", 30002 for "second".
                    jsf.js.id = 30001 + form.jsMng.jsFiles.Count;
                    jsf.js.caption = text;
                    jsf.js.data = new byte[0];
                    form.jsMng.jsFiles.Add(jsf);
                }
                form.Show();
                PartnerWindow.Field<DataGridView>(form, "jsdataGridView").Rows[1].Selected = true;
                TextBox caption = PartnerWindow.Field<TextBox>(form, "captionTextBox");
                Assert.Equal("second", caption.Text);
                caption.Text = "second2";
                Assert.Equal("second2", form.jsMng.jsFiles[1].js.caption);
                // The row not selected keeps its caption.
                Assert.Equal("first", form.jsMng.jsFiles[0].js.caption);
            }
        }
    }
}
