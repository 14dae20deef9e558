extern alias partner;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // Jobs 57-64: the preset list of the current layout (the grid beside the label), the all-preset list, tables
    // and the data checks.
    [Collection(PartnerWindow.Name)]
    public class PresetJobTests : WindowTests
    {
        public PresetJobTests(PartnerWindow w) : base(w) { }

        MainFormNeoXMethod.PresetEdit Edit => w.Form.method.presetEdit;
        PresetControl Grid => w.Form.GetPresetControl();

        // A new file whose current layout's preset rows have these preset numbers, shown in the grid.
        internal static void Rows(PartnerWindow w, params string[] presetNos)
        {
            w.Fresh();
            w.Run(() =>
            {
                Preset pst = CurrentPreset();
                for (int i = 0; i < presetNos.Length; i++)
                {
                    if (i >= pst.data.Rows.Count) pst.data.Rows.Add(pst.data.NewRow());
                    pst.data.Rows[i]["PresetNo"] = presetNos[i];
                }
                w.Form.GetPresetControl().LoadPreset(pst);
            });
        }

        void Rows(params string[] presetNos) => Rows(w, presetNos);

        string[] PresetNos(int n) => w.Run(() => CurrentPreset().data.Rows.Cast<DataRow>().Take(n).Select(r => r["PresetNo"].ToString()).ToArray());

        // The PresetNo cell of a row selected (the sorts work on the selected column, the row jobs on the selected rows).
        void Select(int row) => w.Run(() => { Grid.presetPartnerGrid.ClearSelected(); Grid.presetPartnerGrid.SetCellState("PresetNo", row, true); });

        [Fact]
        public void ReplaceAllChangesTheFoundPresetCells()
        {
            Rows("11", "21", "31");
            FindAndReplacePresetForm find = w.Run(() => { Edit.FindData(); return FindAndReplacePresetForm.GetForm(Grid); });
            string said = null;
            try
            {
                w.Run(() =>
                {
                    PartnerWindow.Find<ComboBox>(find, "searchTextComboBox2").Text = "1";
                    PartnerWindow.Find<ComboBox>(find, "replaceTextComboBox").Text = "5";
                });
                w.Modal(() => PartnerWindow.Click(find, "replaceAllButton"), f => { said = Dialogs.MessageText(f); PartnerWindow.Answer(f, DialogResult.OK); });
            }
            finally { w.Run(() => find.Close()); }

            Assert.Equal(new[] { "55", "25", "35" }, PresetNos(3));
            Assert.EndsWith("3", said);
        }

        [Fact]
        public void SortsOrderTheRowsAsNumbersOrAsText()
        {
            Rows("10", "9", "100");
            Select(0);
            w.Run(() => Edit.AscNumber());
            Assert.Equal(new[] { "9", "10", "100" }, PresetNos(3));

            Select(0);
            w.Run(() => Edit.AscText());
            Assert.Equal(new[] { "10", "100", "9" }, PresetNos(3));

            Select(0);
            w.Run(() => Edit.DscNumber());
            Assert.Equal(new[] { "100", "10", "9" }, PresetNos(3));
        }

        [Fact]
        public void RowsAreInsertedAtTheEndAndTheSelectedOneDeleted()
        {
            Rows("1", "2", "3");
            int before = w.Run(() => CurrentPreset().data.Rows.Count);

            w.Modal(() => Edit.InsertRowTail(), f => { PartnerWindow.Find<NumericUpDown>(f, "countNumericUpDown").Value = 2; PartnerWindow.Click(f, "okButton"); });
            Assert.Equal(before + 2, w.Run(() => CurrentPreset().data.Rows.Count));

            Select(1);
            w.Run(() => Edit.DeleteRow());
            Assert.Equal(before + 1, w.Run(() => CurrentPreset().data.Rows.Count));
            Assert.Equal(new[] { "1", "3" }, PresetNos(2));
        }

        static void Menu(object owner, string item) => PartnerWindow.Field<ToolStripItem>(owner, item).PerformClick();

        [Fact]
        public void AutoPresetNumbersNumberTheSelectedRows()
        {
            Rows("", "", "", "");
            w.Run(() =>
            {
                Grid.presetPartnerGrid.ClearSelected();
                for (int i = 0; i < 3; i++) Grid.presetPartnerGrid.SetCellState("PresetNo", i, true);
            });
            w.Modal(() => Menu(Grid, "autoMakePresetNoPToolStripMenuItem"), f =>
            {
                PartnerWindow.Find<NumericUpDown>(f, "startIdNumericUpDown").Value = 7;
                PartnerWindow.Click(f, "okButton");
            });
            Assert.Equal(new[] { "7", "8", "9", "" }, PresetNos(4));
        }

        [Fact]
        public void RowsSortedInTheAllPresetListAreTakenBack()
        {
            Rows("10", "9", "100");
            w.Modal(() => Edit.ManagerPreset(false), f =>
            {
                PartnerGrid grid = PartnerWindow.Find<PartnerGrid>(f, "presetPartnerGrid");
                grid.ClearSelected();
                grid.SetCellState("PresetNo", 0, true);
                Menu(f, "ascNumberToolStripMenuItem");
                f.Close();
            });
            Assert.Equal(new[] { "9", "10", "100" }, PresetNos(3));
        }

        [Fact]
        public void TableIsMadeAndDeleted()
        {
            w.Fresh();
            var data = w.Form.GetRibbon().data;
            // New: a code table named through the wizard, then its edit window's OK.
            w.Modal(() => PartnerWindow.Click(data, "tableButton"),
                f =>
                {
                    PartnerWindow.Find<RadioButton>(f, "codeRadioButton").Checked = true;
                    PartnerWindow.Click(f, "nextButton");
                    PartnerWindow.Find<TextBox>(f, "captionTextBox").Text = "産地";
                    PartnerWindow.Click(f, "nextButton");
                    PartnerWindow.Click(f, "finishButton");
                },
                f => PartnerWindow.Click(f, "okButton"));

            Table table = w.Run(() => DataCenter.GetData().GetCurrentPartnerData().tableManager.tables.Single(t => t.header.caption == "産地"));
            Assert.True(table.IsCodeTable());

            // Delete, from the table's menu item, confirmed.
            w.Modal(() => data.GetType().GetMethod("DeleteTable_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(data, new object[] { new partner::neoXPartner.UI.PartnerControl.Ribbon.TableMenuItem(table), EventArgs.Empty }),
                f => PartnerWindow.Answer(f, DialogResult.Yes));
            Assert.Empty(w.Run(() => DataCenter.GetData().GetCurrentPartnerData().tableManager.tables));
        }
    }
}
