extern alias partner;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // The preset list of the current layout (the grid beside the label), the all-preset list and
    // tables.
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
            // A bad barcode in the third row, coloured by the program's own column check.
            string bar = LayoutJobTests.Place(w, AddItemStatus.AddBarcodeJan13, 60, 160).Single().itemBase.id;
            w.Run(() => { CurrentPreset().data.Rows[2][bar] = "x"; Grid.ShowColumnColor(bar); });
            int before = w.Run(() => CurrentPreset().data.Rows.Count);

            w.Modal(() => Edit.InsertRowTail(), f => { PartnerWindow.Find<NumericUpDown>(f, "countNumericUpDown").Value = 2; PartnerWindow.Click(f, "okButton"); });
            Assert.Equal(before + 2, w.Run(() => CurrentPreset().data.Rows.Count));

            Select(1);
            w.Run(() => Edit.DeleteRow());
            Assert.Equal(before + 1, w.Run(() => CurrentPreset().data.Rows.Count));
            Assert.Equal(new[] { "1", "3" }, PresetNos(2));
            // The bad cell keeps its error colour in its new place.
            Assert.Equal(w.Run(() => Grid.presetPartnerGrid.errorCellColor), w.Run(() => Grid.presetPartnerGrid.Grid.Rows[1].Cells[bar].Appearance.BackColor));
        }

        // The data check that meets a bad cell (a letter in a JAN barcode) leaves a free-size layout in the edit mode it was in.
        [Fact]
        public void DataCheckFindingABadCellKeepsFreeSizeEditing()
        {
            Rows("1");
            string bar = LayoutJobTests.Place(w, AddItemStatus.AddBarcodeJan13, 60, 160).Single().itemBase.id;
            ChildLayout cl = w.Run(() => LayoutJobTests.Current());
            try
            {
                w.Run(() => { CurrentPreset().data.Rows[0][bar] = "x"; cl.header.isFreeSize = true; cl.freeSize.SetEditting(true); });
                Assert.False(w.Run(() => CurrentPreset().CheckItemData(out _, out _, out _, DataCenter.GetET())));
                Assert.True(w.Run(() => cl.freeSize.isEdit));
            }
            finally { w.Run(() => { cl.header.isFreeSize = false; cl.freeSize.SetEditting(false); }); }
        }

        // The full data check, whose column checks run at once, leaves a free-size layout in the edit mode it was in.
        [Fact]
        public void FullDataCheckKeepsFreeSizeEditing()
        {
            Rows("1");
            for (int i = 0; i < 4; i++) LayoutJobTests.Place(w, AddItemStatus.AddText, 60, 60 + 40 * i);
            ChildLayout cl = w.Run(() => LayoutJobTests.Current());
            try
            {
                w.Run(() => { cl.header.isFreeSize = true; cl.freeSize.SetEditting(true); });
                for (int i = 0; i < 20; i++) w.Run(() => CurrentPreset().CheckAllData());
                Assert.True(w.Run(() => cl.freeSize.isEdit));
            }
            finally { w.Run(() => { cl.header.isFreeSize = false; cl.freeSize.SetEditting(false); }); }
        }

        // The group filter given an empty group list shows all rows again, as group 0 does.
        [Fact]
        public void EmptyGroupListShowsAllRows()
        {
            Rows("1", "2", "3");
            int before = w.Run(() => CurrentPreset().data.Rows.Count);
            w.Run(() => CurrentPreset().SetPresetGroupData(new System.Collections.Generic.List<int>()));
            Assert.Equal(before, w.Run(() => CurrentPreset().data.Rows.Count));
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

        // A press in from, a move into to and the release there, as the mouse drags over the preset grid.
        static void Drag(PartnerUltraGrid g, Rectangle from, Rectangle to)
        {
            LayoutJobTests.Mouse(g, "OnMouseDown", from.X + 5, from.Y + 5);
            LayoutJobTests.Mouse(g, "OnMouseMove", to.X + 5, to.Y + 5);
            LayoutJobTests.Mouse(g, "OnMouseUp", to.X + 5, to.Y + 5);
        }

        // 一括入力 over cells the mouse drag-selected fills each of them.
        [Fact]
        public void InputDataFillsTheDragSelectedCells()
        {
            Rows("1", "2", "3", "4");
            string text = LayoutJobTests.Place(w, AddItemStatus.AddText, 60, 60).Single().itemBase.id;
            w.Run(() =>
            {
                PartnerUltraGrid g = Grid.presetPartnerGrid.Grid;
                Drag(g, g.GetCellDisplayRectangle(g.Columns[text].Index, 0, false), g.GetCellDisplayRectangle(g.Columns[text].Index, 2, false));
            });
            w.Modal(() => Menu(Grid, "inputDataToolStripMenuItem"), f =>
            {
                PartnerWindow.Find<TextBox>(f, "dataTextBox").Text = "ab";
                PartnerWindow.Click(f, "okButton");
            });
            Assert.Equal(new[] { "ab", "ab", "ab", "" }, w.Run(() => CurrentPreset().data.Rows.Cast<DataRow>().Take(4).Select(r => r[text].ToString()).ToArray()));
        }

        // The preset grid: a placed item's column header reads the item's caption, and after a rename in the header's edit
        // box (a double-click on the header, a name typed, Return) the new one.
        [Fact]
        public void ColumnHeadersReadTheItemCaptions()
        {
            w.Fresh();
            LayoutItemBase item = LayoutJobTests.Place(w, AddItemStatus.AddText, 60, 60).Single();
            PartnerUltraGrid g = w.Run(() => Grid.presetPartnerGrid.Grid);
            Assert.Equal(item.itemBase.caption, w.Run(() => g.Columns[item.itemBase.id].HeaderText));
            w.Run(() =>
            {
                Rectangle r = g.GetCellDisplayRectangle(g.Columns[item.itemBase.id].Index, -1, false);
                LayoutJobTests.Mouse(g, "OnMouseDoubleClick", r.X + 5, r.Y + 5);
                TextBox box = PartnerWindow.Field<TextBox>(Grid.presetPartnerGrid, "columnEdit");
                box.Text = "NAMEX";
                PartnerWindow.PreProcess(box, PartnerWindow.WM_KEYDOWN, (int)Keys.Return);
            });
            Assert.Equal("NAMEX", w.Run(() => g.Columns[item.itemBase.id].HeaderText));
            Assert.Equal("NAMEX", w.Run(() => item.itemBase.caption));
            Assert.Equal("NAMEX", w.Run(() => LayoutJobTests.ItemNode(w, item.itemBase.id).Text));
        }

        // Rows selected by their headers and held under the mouse, with a group made, take the hand that
        // drags them onto a group node (the drag itself is Mono's X drag loop, which only a real pointer ends).
        [Fact]
        public void SelectedRowsUnderTheMouseAreReadyToDragOntoAGroup()
        {
            Rows("1", "2", "3");
            w.Modal(() => typeof(PresetControl).GetMethod("MenuNewGroup_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Grid, new object[] { null, EventArgs.Empty }),
                f => PartnerWindow.Click(f, "okButton"));
            PartnerUltraGrid g = w.Run(() => Grid.presetPartnerGrid.Grid);
            bool shown = MainUISetting.isShowPresetGroup;
            try
            {
                w.Run(() =>
                {
                    MainUISetting.isShowPresetGroup = true;
                    Rectangle second = g.GetCellDisplayRectangle(-1, 1, false);
                    Drag(g, g.GetCellDisplayRectangle(-1, 0, false), second);
                    LayoutJobTests.Mouse(g, "OnMouseMove", second.Right + 20, second.Y + 5);
                });
                Assert.True(ServerTests.WaitFor(() => w.Run(() => Grid.presetPartnerGrid.Drag), 5000));
                Assert.Equal(Cursors.Hand, w.Run(() => Grid.presetPartnerGrid.Cursor));
            }
            finally
            {
                w.Run(() => { MainUISetting.isShowPresetGroup = shown; Grid.presetPartnerGrid.Drag = false; });
            }
        }

        // The all-preset list heads its input columns with the item names and takes its sorted rows back.
        [Fact]
        public void RowsSortedInTheAllPresetListAreTakenBack()
        {
            Rows("10", "9", "100");
            LayoutItemBase item = LayoutJobTests.Place(w, AddItemStatus.AddText, 60, 60).Single();
            string header = null;
            w.Modal(() => Edit.ManagerPreset(false), f =>
            {
                PartnerGrid grid = PartnerWindow.Find<PartnerGrid>(f, "presetPartnerGrid");
                header = grid.Grid.Columns["Item1"].HeaderText;
                grid.ClearSelected();
                grid.SetCellState("PresetNo", 0, true);
                Menu(f, "ascNumberToolStripMenuItem");
                f.Close();
            });
            Assert.Equal(new[] { "9", "10", "100" }, PresetNos(3));
            Assert.Equal(item.itemBase.caption, header);
        }

        // The all-preset list closed after a sort (its rows taken back) is disposed on the window's UI thread, the
        // thread that made it.
        [Fact]
        public void AllPresetListClosedAfterASortIsDisposedOnTheUIThread()
        {
            Rows("10", "9", "100");
            int ui = w.Run(() => System.Threading.Thread.CurrentThread.ManagedThreadId), disposedOn = 0;
            w.Modal(() => Edit.ManagerPreset(false), f =>
            {
                PartnerGrid grid = PartnerWindow.Find<PartnerGrid>(f, "presetPartnerGrid");
                grid.ClearSelected();
                grid.SetCellState("PresetNo", 0, true);
                Menu(f, "ascNumberToolStripMenuItem");
                f.Disposed += (s, e) => disposedOn = System.Threading.Thread.CurrentThread.ManagedThreadId;
                f.Close();
            });
            ServerTests.WaitFor(() => disposedOn != 0, 5000);
            Assert.Equal(ui, disposedOn);
        }

        // A file's preset and layout tails holding a record for a layout that has no preset or layout here: the record
        // is passed over and the next layout's preset and layout still read their own records.
        [Fact]
        public void PresetTailSkipsARecordWithoutItsPreset()
        {
            EncodeTransfer et = PartnerInit.Start();
            ChildLayout chl = PartnerInit.NewLabel(out PartnerData pdata);
            Preset first = pdata.presetManager.presets.Single();
            Layout firstLayout = pdata.layoutManager.layouts.Single();
            Layout secondLayout = pdata.layoutManager.NewLayout(chl.header.labelGid, DataSystemEnum.Std);
            Preset second = pdata.presetManager.NewPreset(secondLayout.header.id);
            second.curRowIndex = 7;
            secondLayout.currentChildLayoutCid = 7;
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer();
            pdata.presetManager.WriteTail(buf, et);
            pdata.layoutManager.WriteTail(buf, et);

            pdata.presetManager.presets.Remove(first);
            pdata.layoutManager.layouts.Remove(firstLayout);
            second.curRowIndex = secondLayout.currentChildLayoutCid = 0;
            buf.Position = 0;
            pdata.presetManager.ReadTail(buf, et);
            pdata.layoutManager.ReadTail(buf, et);
            Assert.Equal(new[] { 7, 7 }, new[] { second.curRowIndex, secondLayout.currentChildLayoutCid });
        }

        // A master layout's preset taken for a new data system: the data gets its own preset with the layout-name
        // column, and the master data's preset stays as it was.
        [Fact]
        public void NewDataSystemLeavesTheMasterPresetAlone()
        {
            PartnerInit.NewLabel(out PartnerData pdata);
            Layout lyt = pdata.layoutManager.layouts.Single();
            lyt.header.dataSystem = DataSystemEnum.Teltavik;
            lyt.header.type = LayoutType.MasterLayout;
            MasterData master = new MasterData { masterSystem = DataSystemEnum.Teltavik };
            Preset masterPreset = new Preset { layoutid = lyt.header.id, owner = master.presetManager };
            master.presetManager.presets.Add(masterPreset);
            w.Run(() =>
            {
                DataCenter.GetData().partnerDatas.Add(master);
                try { pdata.presetManager.NewDataSystem(DataSystemEnum.Teltavik); }
                finally { DataCenter.GetData().partnerDatas.Remove(master); }
            });

            Assert.True(pdata.presetManager.presets.Last().data.Columns.Contains("LayoutName"));
            Assert.False(masterPreset.data.Columns.Contains("LayoutName"));
            Assert.Same(master.presetManager, masterPreset.owner);
        }

        // A store table whose area field (the last) is moved in front of the other two: on save the area number
        // follows it to field 2, just after the fixed first column.
        [Fact]
        public void AreaFieldMovedFirstKeepsItsNumberOnSave()
        {
            byte area = w.Run(() =>
            {
                Table t = new Table();
                t.header.type = NeoXTableType.Store;
                for (int i = 0; i < 4; i++) { t.NewField(); t.columnWidths.Add(60); }
                t.header.areaFieldIndex = 4;
                using (SetTableForm f = new SetTableForm(t, DataCenter.GetData().GetCurrentPartnerData().tableManager))
                {
                    PartnerWindow.Field<System.Collections.Generic.List<string>>(f, "columnOrder").AddRange(new[] { "Column4", "Column2", "Column3" });
                    typeof(SetTableForm).GetMethod("SaveColumnOrder", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, null);
                }
                return t.header.areaFieldIndex;
            });
            Assert.Equal(2, area);
        }

        [Fact]
        public void TableIsMadeAndDeleted()
        {
            w.Fresh();
            var data = w.Form.GetRibbon().data;
            // New: a code table named through the wizard, then its edit window's OK.
            w.CodeTable("産地");

            Table table = w.Run(() => DataCenter.GetData().GetCurrentPartnerData().tableManager.tables.Single(t => t.header.caption == "産地"));
            Assert.True(table.IsCodeTable());

            // Delete, from the table's menu item, confirmed.
            w.Modal(() => data.GetType().GetMethod("DeleteTable_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(data, new object[] { new partner::neoXPartner.UI.PartnerControl.Ribbon.TableMenuItem(table), EventArgs.Empty }),
                f => PartnerWindow.Answer(f, DialogResult.Yes));
            Assert.Empty(w.Run(() => DataCenter.GetData().GetCurrentPartnerData().tableManager.tables));
        }

        // A table's edit window closed without changes is disposed on the window's UI thread, the thread that made it.
        [Fact]
        public void TableEditClosedUnchangedIsDisposedOnTheUIThread()
        {
            w.Fresh();
            w.CodeTable("産地");
            Table table = w.Run(() => DataCenter.GetData().GetCurrentPartnerData().tableManager.tables.Single());
            int ui = w.Run(() => System.Threading.Thread.CurrentThread.ManagedThreadId), disposedOn = 0;
            w.Modal(() => w.Form.method.tableEdit.SetTable(table),
                f => { f.Disposed += (s, e) => disposedOn = System.Threading.Thread.CurrentThread.ManagedThreadId; f.Close(); });
            ServerTests.WaitFor(() => disposedOn != 0, 5000);
            Assert.Equal(ui, disposedOn);
        }

        // The all-preset list's menu opened with no cell selected opens with its sorts disabled (it threw, so the
        // menu did not open).
        [Fact]
        public void AllPresetListMenuOpensWithNoColumnSelected()
        {
            Rows("10", "9");
            bool[] sorts = null;
            w.Modal(() => Edit.ManagerPreset(false), f =>
            {
                try
                {
                    PartnerWindow.Find<PartnerGrid>(f, "presetPartnerGrid").ClearSelected();
                    f.GetType().GetMethod("presetContextMenuStrip_Opening", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { null, new System.ComponentModel.CancelEventArgs() });
                    sorts = new[] { "ascSortPToolStripMenuItem", "decSortPToolStripMenuItem" }.Select(m => PartnerWindow.Field<ToolStripItem>(f, m).Enabled).ToArray();
                }
                finally { f.Close(); }
            });
            Assert.Equal(new[] { false, false }, sorts);
        }

        // A value copied with two line breaks after it (a cell and an empty line), pasted from the all-preset
        // list's menu onto the first row's preset number, fills that cell only (the empty line was pasted too and
        // emptied the next row's number).
        [Fact]
        public void PasteEndingInTwoLineBreaksFillsOneRowOfTheAllPresetList()
        {
            Rows("10", "9", "100");
            string[] shown = null;
            w.Modal(() => Edit.ManagerPreset(false), f =>
            {
                PartnerGrid grid = PartnerWindow.Find<PartnerGrid>(f, "presetPartnerGrid");
                Clipboard.SetText("5\r\n\r\n");
                grid.ClearSelected();
                grid.SetCellState("PresetNo", 0, true);
                // The list's menu, opened (which enables its paste for the clipboard's text), and its paste clicked.
                f.GetType().GetMethod("presetContextMenuStrip_Opening", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { null, new System.ComponentModel.CancelEventArgs() });
                Menu(f, "pastePToolStripMenuItem");
                shown = Enumerable.Range(0, 3).Select(i => grid.Grid.Rows[i].Cells["PresetNo"].Value.ToString()).ToArray();
                f.Close();
            });
            Assert.Equal(new[] { "5", "9", "100" }, shown);
        }

        // A custom layout's preset kept in the file (the template's data) after a row was inserted in front: each
        // row reads back its own row extension (group id and extension data), not the one of the row before.
        [Fact]
        public void TemplateRowExtensionsStayOnTheirRowsAfterAnInsert()
        {
            EncodeTransfer et = PartnerInit.Start();
            PartnerInit.NewLabel(out PartnerData pdata);
            Preset pst = pdata.presetManager.presets.Single();
            pst.AddRows(2, out _);
            pst.InsertRows(0, 1, out _);
            int n = pst.data.Rows.Count;
            for (int i = 0; i < n; i++)
            {
                PresetRowExt ext = pst.rowExtsDic[pst.GetRowFlagFromRowIndex(i)];
                ext.groupId = (short)(i + 1);
                ext.extList.Add(new PresetRowExt.PresetExt { type = 1, length = 40, data = "row" + i });
            }
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer();
            pst.WriteTail(buf, et, true);
            buf.Position = 0;
            pst.ReadTail(buf, et);
            Assert.Equal(Enumerable.Range(1, n), Enumerable.Range(0, n).Select(i => (int)pst.rowExtsDic[pst.GetRowFlagFromRowIndex(i)].groupId));
            Assert.Equal("row0", pst.rowExtsDic[pst.GetRowFlagFromRowIndex(0)].GetData(1));
        }

        // 一括入力 with its "no input where the preset number is empty" box cleared fills the selected rows
        // without a preset number too.
        [Fact]
        public void InputDataFillsRowsWithoutAPresetNumberWhenAsked()
        {
            Rows("1", "", "3", "4");
            string text = LayoutJobTests.Place(w, AddItemStatus.AddText, 60, 60).Single().itemBase.id;
            w.Run(() =>
            {
                PartnerUltraGrid g = Grid.presetPartnerGrid.Grid;
                Drag(g, g.GetCellDisplayRectangle(g.Columns[text].Index, 0, false), g.GetCellDisplayRectangle(g.Columns[text].Index, 2, false));
            });
            w.Modal(() => Menu(Grid, "inputDataToolStripMenuItem"), f =>
            {
                PartnerWindow.Find<TextBox>(f, "dataTextBox").Text = "ab";
                PartnerWindow.Find<CheckBox>(f, "ignoreEmptyCheckBox").Checked = false;
                PartnerWindow.Click(f, "okButton");
            });
            Assert.Equal(new[] { "ab", "ab", "ab", "" }, w.Run(() => CurrentPreset().data.Rows.Cast<DataRow>().Take(4).Select(r => r[text].ToString()).ToArray()));
        }

        // A preset written out as a text file from the file menu: its blank rows after the last preset number are
        // left out, a blank row between numbered rows stays.
        [Fact]
        public void TextExportEndsAtTheLastPresetNumber()
        {
            Rows("1", "", "3", "", "");
            string file = Path.Combine(dir, "out.csv");
            w.Modal(() => w.Form.method.fileEdit.OutportCSV(), f => PartnerWindow.ChooseFile(f, file));
            string[] lines = File.ReadAllText(file).Split(new[] { "\r\n" }, StringSplitOptions.None);
            Assert.Equal(new[] { "\"1\"", "\"\"", "\"3\"", "" }, lines.Select(l => l.Split(',')[0]));
        }

        // A key put into an empty sorted list is the list's one element.
        [Fact]
        public void KeyInsertedIntoAnEmptyListIsKept()
        {
            System.Collections.Generic.List<int> keys = new System.Collections.Generic.List<int>();
            new Preset().Insert(keys, 5);
            Assert.Equal(new[] { 5 }, keys);
        }

        // A multi table whose display field (the fourth), search field (the second) and key field (the third) are
        // moved by a new column order: on save each number follows its column (they kept their old numbers).
        [Fact]
        public void DisplaySearchAndKeyFieldsFollowTheirColumnsOnSave()
        {
            byte[] numbers = w.Run(() =>
            {
                Table t = new Table();
                t.header.type = NeoXTableType.Multi;
                for (int i = 0; i < 4; i++) { t.NewField(); t.columnWidths.Add(60); }
                t.header.displayFieldIndex = 4;
                t.header.searchFieldIndex = 2;
                t.header.keyFieldIndex = 3;
                using (SetTableForm f = new SetTableForm(t, DataCenter.GetData().GetCurrentPartnerData().tableManager))
                {
                    PartnerWindow.Field<System.Collections.Generic.List<string>>(f, "columnOrder").AddRange(new[] { "Column4", "Column2", "Column3" });
                    typeof(SetTableForm).GetMethod("SaveColumnOrder", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, null);
                }
                return new[] { t.header.displayFieldIndex, t.header.searchFieldIndex, t.header.keyFieldIndex };
            });
            Assert.Equal(new byte[] { 2, 3, 4 }, numbers);
        }

        // A multi table keyed on its third field, with its second field moved behind the third in the edit window:
        // deleting the second field keeps the key on the third (the key number was compared with the deleted
        // field's place on screen, so it stayed 3 and fell on the fourth).
        [Fact]
        public void FieldDeletedBeforeTheKeyAfterAMoveKeepsTheKey()
        {
            w.Fresh();
            Table table = w.Run(() =>
            {
                Table t = new Table();
                t.header.type = NeoXTableType.Multi;
                for (int i = 0; i < 4; i++) { t.NewField(); t.columnWidths.Add(60); }
                t.header.keyFieldIndex = 3;
                t.InsertRow(0, 1);
                DataCenter.GetData().GetCurrentPartnerData().tableManager.AddTable(t);
                return t;
            });
            string key = null;
            w.Modal(() => w.Form.method.tableEdit.SetTable(table), f =>
            {
                SetTableForm edit = (SetTableForm)f;
                PartnerGrid grid = PartnerWindow.Find<PartnerGrid>(f, "tablePartnerGrid");
                grid.SetColumnOrder(new[] { "Column3", "Column2", "Column4" });
                f.GetType().GetMethod("tablePartnerGrid_ColumnsOrderChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { grid, null });
                grid.ClearSelected();
                grid.SetCellState("Column2", 0, true);
                f.GetType().GetMethod("deleteFieldToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { null, EventArgs.Empty });
                key = edit.NewTable.table.Columns[edit.NewTable.header.keyFieldIndex - 1].ColumnName;
                Dialogs.ClickLater(f, "cancelButton");
            }, f => PartnerWindow.Answer(f, DialogResult.No));
            Assert.Equal("Column3", key);
        }

        // A table's CSV export into a folder that cannot be written shows the error, and the edit window goes on
        // with the table its grid shows (the output copy, with image numbers turned into captions, stayed as the
        // edited table).
        [Fact]
        public void FailedCsvExportKeepsTheEditedTable()
        {
            w.Fresh();
            w.CodeTable("産地");
            Table table = w.Run(() => DataCenter.GetData().GetCurrentPartnerData().tableManager.tables.Single());
            SetTableForm edit = null;
            string said = null;
            bool same = false;
            w.Modal(() => w.Form.method.tableEdit.SetTable(table),
                f => { edit = (SetTableForm)f; Dialogs.ClickLater(f, "outputCSVButton"); },
                f => PartnerWindow.ChooseFile(f, "/proc/産地.csv"),
                f =>
                {
                    said = Dialogs.MessageText(f);
                    PartnerWindow.Answer(f, DialogResult.OK);
                    same = ReferenceEquals(PartnerWindow.Find<PartnerGrid>(edit, "tablePartnerGrid").Table, edit.NewTable.table);
                    Dialogs.ClickLater(edit, "cancelButton");
                });
            Assert.NotEmpty(said);
            Assert.True(same);
        }

        // The all-preset list's auto preset numbers chosen with no cell selected open no dialog and change no row
        // (the empty selection was indexed, and the menu item threw).
        [Fact]
        public void AllPresetListAutoPresetNumbersWithNoCellSelectedChangeNothing()
        {
            Rows("10", "9");
            w.Modal(() => Edit.ManagerPreset(false), f =>
            {
                try
                {
                    PartnerWindow.Find<PartnerGrid>(f, "presetPartnerGrid").ClearSelected();
                    Menu(f, "autoMakePresetNoPToolStripMenuItem");
                }
                finally { f.Close(); }
            });
            Assert.Equal(new[] { "10", "9" }, PresetNos(2));
        }

        // Undo and redo in the all-preset list with no active cell (none selected) undo and redo its sort (they read
        // the active cell's row and threw).
        [Fact]
        public void AllPresetListUndoesAndRedoesWithNoActiveCell()
        {
            Rows("10", "9", "100");
            string[] undone = null, redone = null;
            w.Modal(() => Edit.ManagerPreset(false), f =>
            {
                try
                {
                    PartnerGrid grid = PartnerWindow.Find<PartnerGrid>(f, "presetPartnerGrid");
                    string[] Shown() => Enumerable.Range(0, 3).Select(i => grid.Grid.Rows[i].Cells["PresetNo"].Value.ToString()).ToArray();
                    grid.ClearSelected();
                    grid.SetCellState("PresetNo", 0, true);
                    Menu(f, "ascNumberToolStripMenuItem");
                    grid.ClearSelected();
                    PartnerWindow.Click(f, "undoButton");
                    undone = Shown();
                    grid.ClearSelected();
                    PartnerWindow.Click(f, "redoButton");
                    redone = Shown();
                }
                finally { f.Close(); }
            });
            Assert.Equal(new[] { "10", "9", "100" }, undone);
            Assert.Equal(new[] { "9", "10", "100" }, redone);
        }

        // The all-preset list's auto preset numbers on more selected rows than the preset number length has numbers
        // for: the dialog offers them up to the largest number (it was given the row count as its end, and threw).
        [Fact]
        public void AllPresetListAutoPresetNumbersEndAtTheLargestPresetNumber()
        {
            Rows(Enumerable.Range(0, 10).Select(i => i.ToString()).ToArray());
            w.Run(() => DataCenter.GetData().GetCurrentPartnerData().SetCurrentPresetNoLength(1));
            decimal end = 0;
            w.Modal(() => Edit.ManagerPreset(false),
                f => f.BeginInvoke((MethodInvoker)(() =>
                {
                    try
                    {
                        PartnerGrid grid = PartnerWindow.Find<PartnerGrid>(f, "presetPartnerGrid");
                        grid.ClearSelected();
                        for (int i = 0; i < 10; i++) grid.SetCellState("PresetNo", i, true);
                        // Caught, as one left to the message loop closes every window.
                        Menu(f, "autoMakePresetNoPToolStripMenuItem");
                    }
                    catch (Exception) { }
                    finally { f.Close(); }
                })),
                d => { end = PartnerWindow.Find<NumericUpDown>(d, "endIdNumericUpDown").Value; PartnerWindow.Click(d, "cancelButton"); });
            Assert.Equal(9, end);
        }

        // A new Std data system over two Std layouts: each layout gets its own preset.
        [Fact]
        public void NewStdDataSystemGivesEachLayoutAPreset()
        {
            ChildLayout chl = PartnerInit.NewLabel(out PartnerData pdata);
            pdata.layoutManager.NewLayout(chl.header.labelGid, DataSystemEnum.Std);
            pdata.presetManager.presets.Clear();
            pdata.presetManager.NewDataSystem(DataSystemEnum.Std);
            Assert.Equal(pdata.layoutManager.layouts.Select(l => l.header.id), pdata.presetManager.presets.Select(p => p.layoutid));
        }

        // A new master data system over two master layouts, the first with no preset in the master data: the second
        // still gets its preset.
        [Fact]
        public void NewDataSystemGivesTheNextMasterLayoutItsPreset()
        {
            ChildLayout chl = PartnerInit.NewLabel(out PartnerData pdata);
            Layout second = pdata.layoutManager.NewLayout(chl.header.labelGid, DataSystemEnum.Std);
            foreach (Layout l in pdata.layoutManager.layouts)
            {
                l.header.dataSystem = DataSystemEnum.Teltavik;
                l.header.type = LayoutType.MasterLayout;
            }
            pdata.presetManager.presets.Clear();
            MasterData master = new MasterData { masterSystem = DataSystemEnum.Teltavik };
            master.presetManager.presets.Add(new Preset { layoutid = second.header.id, owner = master.presetManager });
            w.Run(() =>
            {
                DataCenter.GetData().partnerDatas.Add(master);
                try { pdata.presetManager.NewDataSystem(DataSystemEnum.Teltavik); }
                finally { DataCenter.GetData().partnerDatas.Remove(master); }
            });
            Assert.Equal(new[] { second.header.id }, pdata.presetManager.presets.Select(p => p.layoutid));
        }

        // Two rows inserted at row 3 of an all-preset table of 10 rows: the index returned is 3, where they start.
        [Fact]
        public void RowsInsertedIntoTheAllPresetTableGiveTheirStartIndex()
        {
            ChildLayout chl = PartnerInit.NewLabel(out PartnerData pdata);
            AllPresetDataTable all = new AllPresetDataTable();
            all.data.Columns.Add("lytId", typeof(int));
            all.data.Columns.Add("lytName");
            for (int i = 0; i < 10; i++) all.data.Rows.Add(all.data.NewRow());
            Assert.Equal(3, all.InsertRows(3, 2, out DataTable old, chl.owner));
            Assert.Equal(12, all.data.Rows.Count);
        }
    }
}
