/*
 * Declares a static printer-settings class whose Read method has an empty body.
 */
namespace midaTra
{
    static class PrinterSetting
    {
        public static void Read()
        {
  
        }

    }
}
