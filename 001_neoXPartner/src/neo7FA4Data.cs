
namespace neoXPartner
{
    //FA4 Dataレイアウト
    public class neo7FA4Data
    {
    }
}
