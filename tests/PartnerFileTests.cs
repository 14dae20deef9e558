extern alias partner;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // 001 loaded into the test process, set up by the start steps the file and item code rest on
    // (ProgramStart: read setting, init font, the label list of init data).
    static class PartnerInit
    {
        static bool done;

        internal static EncodeTransfer Start()
        {
            if (!done)
            {
                done = true;
                PartnerPath.Init();
                ProgramStart start = ProgramStart.GetProgramStart();
                foreach (string step in new[] { "ReadSettingStep_Step", "InitFontStep_Step" })
                    typeof(ProgramStart).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(start, null);
                DataCenter.GetData().labelManager.Init();
            }
            return DataCenter.GetET();
        }

        // A new file's data (current: as the start's init data makes it, the one the item code draws with).
        internal static ChildLayout NewLabel(out PartnerData pdata, bool current = false)
        {
            pdata = DataCenter.GetData().NewPartnerData(current, DataSystemEnum.Std);
            return pdata.layoutManager.layouts.Last().GetChildLayout(StockParam.ChildLayoutStockType.Normal);
        }
    }

    // Issue 8: .lp10 written and read back as fileEdit saves and opens it; .lp7 read and converted.
    public class PartnerFileTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "partnerFile" + Guid.NewGuid().ToString("N"));

        public PartnerFileTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        static neoXFile Save(PartnerData pdata, EncodeTransfer et, string file)
        {
            neoXFile nfile = pdata.ToNeoXData(et).WriteToNeoXFile(et);
            nfile.Write(file, et);
            return nfile;
        }

        static PartnerData Open(string file, EncodeTransfer et)
        {
            neoXFile xf = new neoXFile();
            Assert.True(xf.Read(file, et, out bool zipError));
            Assert.Equal("", FileOpen.CheckFileOpen(zipError, xf.header));
            neoXData xd = new neoXData();
            xd.ReadFromNeoXFile(xf, et);
            PartnerData pdata = new PartnerData();
            pdata.FromNeoXData(xd, et);
            pdata.et = et;
            return pdata;
        }

        [Fact]
        public void Lp10ReadsBackEqual()
        {
            EncodeTransfer et = PartnerInit.Start();
            ChildLayout chl = PartnerInit.NewLabel(out PartnerData pdata);
            chl.owner.header.caption = "棚ラベル";
            TextItem text = new TextItem { owner = chl };
            text.item.id = chl.keys.GetItemKey(ItemType.Text, null);
            text.item.caption = "品名";
            chl.AddItem(text);
            BarcodeItem bar = new BarcodeItem { owner = chl };
            bar.item.id = chl.keys.GetItemKey(ItemType.Barcode, null);
            bar.item.barType = BarcodeType.CODE128;
            chl.AddItem(bar);

            string file = Path.Combine(dir, "a.lp10");
            neoXFile written = Save(pdata, et, file);
            PartnerData read = Open(file, et);

            ChildLayout rchl = read.layoutManager.layouts.Last().GetChildLayout(StockParam.ChildLayoutStockType.Normal);
            Assert.Equal("棚ラベル", rchl.owner.header.caption);
            Assert.Equal("品名", rchl.items.OfType<TextItem>().Single().item.caption);
            Assert.Equal(BarcodeType.CODE128, rchl.items.OfType<BarcodeItem>().Single().item.barType);

            neoXFile again = Save(read, et, Path.Combine(dir, "b.lp10"));
            Assert.Equal(written.header, again.header);
            Assert.Equal(written.dataSecs.Count, again.dataSecs.Count);
            for (int i = 0; i < written.dataSecs.Count; i++)
                Assert.True(written.dataSecs[i].Equals(again.dataSecs[i]), "section " + written.dataSecs[i]);
        }

        // An .lp7 in the layout neo7File/neo7Data read (big-endian): the 512-byte file header, then sections of a
        // 64-byte header and their data: a layout (header and one text item record), its label, a table, a
        // setting and the partner data (empty).
        static PartnerBuffer Lp7(EncodeTransfer et)
        {
            PartnerBuffer f = PartnerBuffer.MakeAPartnerBuffer();
            f.WriteString("Neo7Data", et, 8);
            f.WriteReverse(20);     // header id, versions, all-data flag
            f.WriteUint(300);       // dpi
            f.WriteUint(5);         // sections
            f.WriteUint(5);         // preset number length
            f.WriteReverse(512 - f.Length);

            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer();
            head.WriteUint(1);      // child 0, its header
            head.WriteUint(5);      // layout id
            head.WriteString("旧ラベル", et, 32);
            head.WriteAsciiString("L1", 36);
            head.WriteUshort(300);
            head.WriteUshort(400);
            head.WriteUshort(1);
            head.WriteReverse(1024);
            PartnerBuffer items = PartnerBuffer.MakeAPartnerBuffer();
            items.WriteUint(3);     // child 0, its items
            items.WriteSbyte((sbyte)ItemType.Text);
            items.WriteAsciiString("T001", 4);
            items.WriteString("旧品名", et, 32);
            items.WriteUshort(10);
            items.WriteUshort(10);
            items.WriteReverse(256 - 1 - 4 - 32 - 4);
            PartnerBuffer layout = PartnerBuffer.MakeAPartnerBuffer();
            foreach (PartnerBuffer rec in new[] { head, items })
            {
                layout.WriteUint((uint)rec.Length);
                layout.WritePartnerBuffer(rec, 0, rec.Length);
            }
            Section(f, et, neo7FileDataSectionType.Layout, 2, layout);

            PartnerBuffer label = PartnerBuffer.MakeAPartnerBuffer();
            label.WriteUint(200);
            label.WriteUint(0);
            label.WriteAsciiString("L1", 36);
            label.WriteString("40x30", et, 32);
            label.WriteUshort(30);
            label.WriteUshort(40);
            label.WriteReverse(200 - 76);
            Section(f, et, neo7FileDataSectionType.Label, 1, label);

            PartnerBuffer table = PartnerBuffer.MakeAPartnerBuffer();
            table.WriteUint(256 + 128 + 8);
            table.WriteUint(0);
            table.WriteUint(7);
            table.WriteString("産地", et, 32);
            table.WriteByte((byte)TableType.Code);
            table.WriteByte(1);
            table.WriteReverse(256 - 42);
            table.WriteByte(0);
            table.WriteString("産地名", et, 32);
            table.WriteUshort(8);
            table.WriteReverse(128 - 35);
            table.WriteString("静岡", et, 8);
            Section(f, et, neo7FileDataSectionType.Table, 1, table);

            PartnerBuffer setting = PartnerBuffer.MakeAPartnerBuffer();
            setting.WriteUint(64 + 128);
            setting.WriteUint(1);
            setting.WriteUint(1);
            setting.WriteReverse(56);
            setting.WriteUint(31);
            setting.WriteUint(0);
            setting.WriteString("2021", et, 120);
            Section(f, et, neo7FileDataSectionType.Setting, 1, setting);
            Section(f, et, neo7FileDataSectionType.PartnerData, 1, PartnerBuffer.MakeAPartnerBuffer(68));
            return f;
        }

        static void Section(PartnerBuffer f, EncodeTransfer et, neo7FileDataSectionType type, uint count, PartnerBuffer data)
        {
            f.WriteUint((uint)type);
            f.WriteString(type.ToString().Substring(0, 4), et, 4);
            f.WriteUint((uint)(64 + data.Length));
            f.WriteUint(count);
            f.WriteReverse(48);
            f.WritePartnerBuffer(data, 0, data.Length);
        }

        [Fact]
        public void Lp7IsReadAndConverted()
        {
            EncodeTransfer et = PartnerInit.Start();
            string file = Path.Combine(dir, "old.lp7");
            VarToByte.DataEndian = DataEndian.BigEndian;
            try { Lp7(et).SaveToFile(file); }
            finally { VarToByte.DataEndian = DataEndian.LittleEndian; }

            neo7File xf = new neo7File();
            xf.Read(file, et);
            neo7Data xd = new neo7Data();
            xd.ReadFromNeo7File(xf, et);
            Assert.Equal("", neo7Data.ToNeoXDataCheck.CheckAll(xd));
            neoXData xd2 = new neoXData();
            xd2.FromNeo7Data(xd);
            PartnerData pdata = new PartnerData();
            pdata.FromNeoXData(xd2, et);

            Layout lyt = pdata.layoutManager.layouts.Single(l => l.header.id == 5);
            Assert.Equal("旧ラベル", lyt.header.caption);
            Assert.Equal("旧品名", lyt.GetChildLayout(StockParam.ChildLayoutStockType.Normal).items.OfType<TextItem>().Single().item.caption);
            Table tbl = pdata.tableManager.tables.Single();
            Assert.Equal("産地", tbl.header.caption);
            Assert.Equal("静岡", tbl.table.Rows[0]["産地名"]);
            Assert.Equal("20,21", pdata.commData.jan13_4);
        }
    }
}
