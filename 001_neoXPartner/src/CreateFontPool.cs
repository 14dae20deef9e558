/*
 * CallCreateFont starts a CreateFont instance and returns its pipe name, the same hand-off that
 * CheckFontPool.CallCheckFont uses for font checking.
 */
namespace neoXPartner
{
    /// <summary>
    /// フォント作成
    /// </summary>
    public static class CreateFontPool
    {
        static int createFontCountMax;

        /// <summary>
        /// 初期化
        /// </summary>
        public static void Init()
        {
        }

        /// <summary>
        /// フォント作成を呼ぶ
        /// </summary>
        public static string CallCreateFont()
        {
            // The returned pipName is read after CallCreateFont has run on the new instance.
            CreateFont chk = new CreateFont();
            chk.CallCreateFont();

            return chk.pipName;
        }

        /// <summary>
        /// すべてのフォント作成を待つ
        /// </summary>
        public static void WaitAllCreateFont()
        {
        }


    }
}
