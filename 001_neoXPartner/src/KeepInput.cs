using System.Windows.Forms;

namespace neoXPartner
{
    // ------------------------------
    // 連続入力
    // ------------------------------
    public class KeepInput 
    {
        #region パブリック変数

        // 連続入力データ
        public neoXKeepInput input = new neoXKeepInput();

        #endregion

    }
}
