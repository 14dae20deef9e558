/*
 * Keeps one static printer list, shared across the whole process.
 */
using System.Collections.Generic;
using neoXPartner;
using midaTra;
using System.Windows.Forms;

namespace neoXPartner
{
    public static class neoXPrinterManager
    {
        public static List<midaTra.neoXPrinter> printerList = new List<midaTra.neoXPrinter>();
        public static void RefreshPrinters()
        {
        }
    }
}
