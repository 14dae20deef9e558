extern alias partner;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // Issue 10: items drawn through the font/barcode library (its stand-in), and the discount wizard's .ini template.
    public class PartnerRenderTests
    {
        static int DarkPixels(Bitmap bmp)
        {
            int n = 0;
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                    if (bmp.GetPixel(x, y).GetBrightness() < 0.5f) n++;
            return n;
        }

        [Fact]
        public void TextAndBarcodeImagesFollowTheirText()
        {
            EncodeTransfer et = PartnerInit.Start();
            ChildLayout chl = PartnerInit.NewLabel(out _, true);

            TextItem text = new TextItem { owner = chl };
            text.item.id = chl.keys.GetItemKey(ItemType.Text, null);
            text.item.isTextBox = true;
            text.item.textBox.width = 400;
            text.item.textBox.height = 40;
            text.item.printLen = 20;
            chl.AddItem(text);
            text.inputData = "A";
            text.Make(et);
            int shortText = DarkPixels(text.itemBmp.bmp);
            text.inputData = "ABCDEFGH";
            text.Make(et);
            Assert.Equal("ABCDEFGH", text.printText);
            Assert.True(shortText > 0 && DarkPixels(text.itemBmp.bmp) > shortText);

            BarcodeItem bar = new BarcodeItem { owner = chl };
            bar.item.id = chl.keys.GetItemKey(ItemType.Barcode, null);
            bar.item.barType = BarcodeType.CODE128;
            bar.item.dataLen = bar.item.printLen = 24;
            chl.AddItem(bar);
            bar.inputData = "12";
            bar.Make(et);
            Assert.False(bar.isNull);
            int shortBar = bar.itemBmp.bmp.Width;
            bar.inputData = "ABC123456789";
            bar.Make(et);
            bar.MakeSize(et);
            Assert.Equal("ABC123456789", bar.printText);
            Assert.True(bar.itemBmp.bmp.Width > shortBar);
            Assert.Equal(bar.itemBmp.bmp.Width, bar.width);
        }

        [Fact]
        public void DiscountBarcodeTemplateReadsBackFromIni()
        {
            PartnerInit.Start();
            Step5Option written = new Step5Option();
            written.Children.Add(new OutputBarcodeChild { ChildType = OutputBarcodeChildType.FixText, FixText = "29", DataLen = 2 });
            written.Children.Add(new OutputBarcodeChild { ChildType = OutputBarcodeChildType.OldBarcodeType, DataLen = 1, Jan13Flag = 3, UpcaFlag = 5 });
            written.Children.Add(new OutputBarcodeChild { ChildType = OutputBarcodeChildType.DiscountValue, DataLen = 4, PriceCheck = true });
            string file = Path.Combine(Path.GetTempPath(), "discTemplate" + Guid.NewGuid().ToString("N") + ".ini");
            try
            {
                written.WriteToIni(file, true, "値引き", true);
                Step5Option read = new Step5Option();
                read.ReadFromIni(file, out bool cd, out string caption, out bool jan2);

                Assert.True(cd && jan2);
                Assert.Equal("値引き", caption);
                Assert.True(read.EqualsEx(written));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
