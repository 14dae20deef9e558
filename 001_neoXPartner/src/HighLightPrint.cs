namespace neoXPartner
{
    // ************************************
    // ハイライト印刷
    // ************************************
    public class HighLightPrint
    {
        #region パブリック変数

        // ハイライト印刷データ
        public neoXHighLightPrint ap = new neoXHighLightPrint();

        #endregion
    }
}
