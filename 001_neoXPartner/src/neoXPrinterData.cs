
/*
 * Read and Write leave both buffers untouched, and IsWriteFile always reports false.
 */
namespace neoXPartner;

public class neoXPrinterData
{
    public void Read(PartnerBuffer read, EncodeTransfer et)
    {

    }
    public void Write(PartnerBuffer write, EncodeTransfer et)
    {

    }
    public bool IsWriteFile()
    {
        return false;
    }
}
