
namespace neoXPartner
{
    //印字面積自動調整用
    public class neo7AutoFont
    {
    }
}
