
namespace neoXPartner
{
    //FA4 CSV列設定定義
    public class neo7FA4CSVColumnSetting
    {
    }
}
