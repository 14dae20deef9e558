
namespace neoXPartner
{
    //FA4 Item定義
    public class neo7FA4Item
    {
    }
}
