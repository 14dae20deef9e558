/*
 * Declares FTP, an empty class with only a parameterless constructor.
 */
namespace neoXPartner
{
    public class FTP
    {
        public FTP()
        {
        }
    }
}
