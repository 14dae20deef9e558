using neoXPartner;

namespace neoXPartner
{
    /// <summary>
    /// Compile-time switches; being const, changing one requires rebuilding every assembly that
    /// reads it.
    /// </summary>
    public abstract class ConstSetting
    {
        /// <summary>
        /// 测试软件时不连接控制卡
        /// </summary>
        public const bool isTestNotCom = false;

        /// <summary>
        /// 输出图片时，是否输出打印参数到文件
        /// </summary>
        public const bool isWriteOnlinePrintDataToFile = false;

        /// <summary>
        /// 输出图片时，是否打开打印参数到文件
        /// </summary>
        public const bool isShowOnlinePrintDataImage = false;    // 显示模拟打印结果
    }
}
