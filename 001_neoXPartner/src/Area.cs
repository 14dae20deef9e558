namespace neoXPartner
{
    // ******************************
    // エリアクラス
    // ******************************
    public class Area
    {
        #region パブリック変数

        // エリアデータ
        public neoXArea area = new neoXArea();

        #endregion

    }
}
