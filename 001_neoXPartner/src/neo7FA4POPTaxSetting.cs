
namespace neoXPartner
{
    //FA4 POP税込税抜管理
    public class neo7FA4POPTaxSetting
    {
    }
}
