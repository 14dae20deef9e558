/*
 * Writes a three-part discount barcode template (fixed text, old barcode type, discount value) to
 * a temporary .ini and reads it back into a new Step5Option, checking the flags, caption and
 * children.
 */
extern alias partner;
using System;
using System.IO;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // The discount wizard's .ini template.
    public class PartnerRenderTests
    {
        [Fact]
        public void DiscountBarcodeTemplateReadsBackFromIni()
        {
            // Runs the program's start steps once per test process, before any ini code.
            PartnerInit.Start();
            Step5Option written = new Step5Option();
            written.Children.Add(new OutputBarcodeChild { ChildType = OutputBarcodeChildType.FixText, FixText = "29", DataLen = 2 });
            written.Children.Add(new OutputBarcodeChild { ChildType = OutputBarcodeChildType.OldBarcodeType, DataLen = 1, Jan13Flag = 3, UpcaFlag = 5 });
            written.Children.Add(new OutputBarcodeChild { ChildType = OutputBarcodeChildType.DiscountValue, DataLen = 4, PriceCheck = true });
            // The GUID keeps each run's file apart, and the finally block deletes it even when an
            // assert fails.
            string file = Path.Combine(Path.GetTempPath(), "discTemplate" + Guid.NewGuid().ToString("N") + ".ini");
            try
            {
                written.WriteToIni(file, true, "値引き", true);
                Step5Option read = new Step5Option();
                // The two flags and the caption passed to WriteToIni come back as out values.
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
