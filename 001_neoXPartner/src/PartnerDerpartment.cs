/*
 * A plain data holder for one department's name and id, defaulting to empty and 0.
 */
using System.Drawing.Imaging;
using System.Security.Cryptography;

namespace neoXPartner
{
    /// <summary>
    /// 部門情報
    /// </summary>
    public class PartnerDerpartment
    {
        public string name = "";
        public uint id = 0;


        public PartnerDerpartment()
        {
        }
    }
}
