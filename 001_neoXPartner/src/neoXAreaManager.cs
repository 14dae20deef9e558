/*
 * Manager stub: IsWriteFile always returns false, and Read and Write do nothing with their
 * buffers, so nothing is loaded or saved.
 */
namespace neoXPartner
{
    public class neoXAreaManager
    {
        public bool IsWriteFile()
        {
            return false;
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
        }
	public neoXAreaManager() { }
    }
}
