
namespace neoXPartner
{
    //FA4 ログ設定
    public class neo7FA4Log
    {
    }
}
