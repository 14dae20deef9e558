
namespace neoXPartner
{
    //FA4 FAフォント管理
    public class neo7FA4FontControl
    {
    }
}
