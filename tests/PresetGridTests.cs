extern alias partner;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // Issue 16: rules of the preset grid (PartnerGrid over the grid stand-in) that the preset jobs rest on.
    public class PresetGridTests
    {
        static DataTable Preset(int rows)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("PresetNo");
            for (int i = 1; i <= rows; i++) dt.Rows.Add(i.ToString());
            return dt;
        }

        static void OnGrid(Action<PartnerGrid> job)
        {
            PartnerInit.Start();
            using (Form f = new Form())
            {
                PartnerGrid grid = new PartnerGrid(true);
                f.Controls.Add(grid);
                f.CreateControl();
                job(grid);
            }
        }

        // The CSV import and the sorts bind a copy of the table: the columns keep the table's order, so the captions
        // UpdateData copies by position sit over their own data.
        [Fact]
        public void ColumnsKeepTheTableOrderWhenACopyIsBound()
        {
            OnGrid(grid =>
            {
                DataTable dt = Preset(3);
                grid.Table = dt;
                dt.Columns.Add("T000").Caption = "text";
                grid.Table = dt.Copy();
                grid.UpdateData();
                var columns = grid.Grid.DisplayLayout.Bands[0].Columns;
                Assert.Equal(new[] { "PresetNo", "T000" }, columns.Select(c => c.Key));
                Assert.Equal("text", columns["T000"].Header.Caption);
            });
        }

        // 一括入力 accepts the table's changes before it reads the selection: the drag-selected cells stay selected.
        [Fact]
        public void SelectionOutlivesTheTableAcceptingItsChanges()
        {
            OnGrid(grid =>
            {
                DataTable dt = Preset(5);
                dt.Columns.Add("T000");
                grid.Table = dt;
                for (int i = 1; i <= 3; i++) grid.Grid.Rows[i].Cells["T000"].Selected = true;
                dt.Rows[0]["T000"] = "x";
                dt.AcceptChanges();
                Assert.Equal(new[] { 1, 2, 3 }, grid.GetSelectedRowCells().Where(c => c.ColumnName == "T000").Select(c => c.RowIndex));
            });
        }
    }
}
