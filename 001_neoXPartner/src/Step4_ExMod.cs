/*
 * Holds the custom entry's suffix, shared by every Step4 instance.
 */
using System.Windows.Forms;
using neoXPartner;

namespace neoXPartner
{
    partial class Step4
    {
        private static string custS = "";
    }
}
