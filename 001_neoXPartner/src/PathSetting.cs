using System.Xml.Serialization;

namespace neoXPartner
{
    /// <summary>
    /// 路径相关设置
    /// </summary>
    public class PathSetting
    {
    }
}
