extern alias partner;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // The layout jobs through wizards, from the layout list's menu handlers in the shared main
    // window.
    [Collection(PartnerWindow.Name)]
    public class WizardJobTests : WindowTests
    {
        public WizardJobTests(PartnerWindow w) : base(w) { }

        // Goes through a wizard with its own buttons, pages as they come: on each page fill (if given), then Next
        // while it is enabled, else OK (where the wizard has one), until the wizard closes.
        static void Through(Form wizard)
        {
            Through(wizard, null, null);
        }

        // fill is given the page shown (the visible one in the wizard's panel of pages).
        static void Through(Form wizard, string pages, Action<Control> fill)
        {
            for (int i = 0; i < 20 && wizard.DialogResult == DialogResult.None; i++)
            {
                fill?.Invoke(PartnerWindow.Find<Control>(wizard, pages).Controls.Cast<Control>().Single(c => c.Visible));
                Button next = PartnerWindow.Find<Button>(wizard, "nextButton");
                PartnerWindow.Click(next.Enabled || wizard.Controls.Find("okButton", true).Length == 0 ? next : PartnerWindow.Find<Button>(wizard, "okButton"));
            }
            Assert.Equal(DialogResult.OK, wizard.DialogResult);
        }

        static Layout CurrentLayout()
        {
            return DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout();
        }

        // The markdown wizard, with the new price (old price shown) style checked besides its first
        // choices, Next to the last page and 終了, replaces the empty layout with a discount layout of those
        // styles holding discount items, listed in the item tree. Enter on page 1 does not finish the wizard.
        [Fact]
        public void DiscountWizardAddsADiscountLayout()
        {
            w.Fresh();
            DiscountGroupsEnum groups = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
            LayoutMenu("newDiscLayoutToolStripMenuItem_Click", f =>
            {
                // Enter on page 1, sent through the dialog's key processing, leaves the wizard open.
                Control box = PartnerWindow.Find<Control>(f, "discLayoutComboBox");
                box.Focus();
                PartnerWindow.PreProcess(box, PartnerWindow.WM_KEYDOWN, (int)Keys.Enter);
                Assert.Equal(DialogResult.None, f.DialogResult);
                Through(f, "panel1", page =>
                {
                    if (page is Step2 && groups == DiscountGroupsEnum.DISCOUNT_GROUP_NONE)
                    {
                        PartnerWindow.Find<CheckBox>(page, "newOldCheckBox").Checked = true;
                        groups = ((Step2)page).Option.group;
                    }
                });
            });
            w.Run(() =>
            {
                Layout l = Layouts().Single();
                Assert.Same(l, CurrentLayout());
                Assert.True(l.IsDiscLayout());
                Assert.True((groups & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) != 0);
                Assert.Equal(groups, l.discount.orDiscountGroups);
                Assert.NotEmpty(l.GetChildLayout(StockParam.ChildLayoutStockType.Normal).items.OfType<DiscountItem>());
                // The item tree lists the layout's items (all but the hidden input items).
                Assert.Equal(l.GetCurrentChildLayout().items.Where(i => !i.IsDiscountHideInputItem()).Select(i => i.itemBase.id),
                    LayoutJobTests.ItemNodes(w).Select(n => n.key));
            });
        }

        // The markdown wizard's barcode page, opened again on a barcode of the user's own (not a saved template): made
        // shorter than its parts, or given another price length, it stays the user's barcode (it took the last saved
        // template, whose settings the page then locked).
        [Fact]
        public void ChangedUserBarcodeStaysTheUsersOwn()
        {
            string dir = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Discount", "BarcodeTemplate");
            string file = Path.Combine(dir, "saved" + Guid.NewGuid().ToString("N") + ".ini");
            Directory.CreateDirectory(dir);
            Step5Option saved = new Step5Option();
            saved.Children.Add(new OutputBarcodeChild { ChildType = OutputBarcodeChildType.FixText, FixText = "29", DataLen = 2 });
            saved.Children.Add(new OutputBarcodeChild { ChildType = OutputBarcodeChildType.DiscountValue, DataLen = 5 });
            saved.Children.Add(new OutputBarcodeChild { ChildType = OutputBarcodeChildType.FixText, FixText = "12345", DataLen = 5 });
            saved.WriteToIni(file, true, "saved", false);
            try
            {
                foreach ((string box, decimal value) in new[] { ("barcodeLegthNumericUpDown", 14m), ("priceLengthNumericUpDown", 4m) })
                {
                    w.Run(() =>
                    {
                        Step5Option own = new Step5Option();
                        own.Children.Add(new OutputBarcodeChild { ChildType = OutputBarcodeChildType.FixText, FixText = "290000", DataLen = 6 });
                        own.Children.Add(new OutputBarcodeChild { ChildType = OutputBarcodeChildType.DiscountValue, DataLen = 5 });
                        own.Children.Add(new OutputBarcodeChild { ChildType = OutputBarcodeChildType.FixText, FixText = "1234", DataLen = 4 });
                        using (Step4 page = new Step4 { Option = new Step4Option { BarLength = 16, PriceLength = 5 }, Showop = own })
                        {
                            page.InitEx();
                            ComboBox types = PartnerWindow.Find<ComboBox>(page, "outputBarTypeComboBox");
                            Assert.Equal(types.Items.Count - 1, types.SelectedIndex);
                            PartnerWindow.Find<NumericUpDown>(page, box).Value = value;
                            Assert.Equal(types.Items.Count - 1, types.SelectedIndex);
                            Assert.Equal(OutputBarTypeEnum.Custom, page.Option.BarType);
                        }
                    });
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        // The traceability wizard, with AI 01 and AI 10 checked for the barcode and its other first
        // choices, adds a beef layout reading those AIs, with its items.
        [Fact]
        public void BeefWizardAddsABeefLayout()
        {
            w.Fresh();
            LayoutMenu("newBeefLayoutToolStripMenuItem_Click", f => Through(f, "mainPanel", page =>
            {
                if (page is BeefStep3)
                {
                    CheckedListBox ais = page.Controls.OfType<CheckedListBox>().First();
                    ais.SetItemChecked(0, true);
                    ais.SetItemChecked(1, true);
                }
            }));
            w.Run(() =>
            {
                Assert.Equal(2, Layouts().Count);
                Layout l = CurrentLayout();
                Assert.Same(Layouts().Last(), l);
                Assert.True(l.IsBeefLayout());
                Assert.Equal(new short[] { 1, 10 }, l.beef.ai1.Where(a => a > 0));
                Assert.NotEmpty(l.GetChildLayout(StockParam.ChildLayoutStockType.Normal).items);
            });
        }

        // The markdown wizard's barcode page on a barcode of the user's own, given a price length other than its
        // price part's: the page's option takes the length the page shows (it kept the default length that the
        // reset to the user-defined entry put in).
        [Fact]
        public void ChangedPriceLengthOfTheUsersBarcodeIsTheOptions()
        {
            int length = 0;
            w.Run(() =>
            {
                Step5Option own = new Step5Option();
                own.Children.Add(new OutputBarcodeChild { ChildType = OutputBarcodeChildType.FixText, FixText = "290000", DataLen = 6 });
                own.Children.Add(new OutputBarcodeChild { ChildType = OutputBarcodeChildType.DiscountValue, DataLen = 5 });
                own.Children.Add(new OutputBarcodeChild { ChildType = OutputBarcodeChildType.FixText, FixText = "1234", DataLen = 4 });
                using (Step4 page = new Step4 { Option = new Step4Option { BarLength = 16, PriceLength = 5 }, Showop = own })
                {
                    page.InitEx();
                    PartnerWindow.Find<NumericUpDown>(page, "priceLengthNumericUpDown").Value = 6;
                    length = page.Option.PriceLength;
                }
            });
            Assert.Equal(6, length);
        }
    }
}
