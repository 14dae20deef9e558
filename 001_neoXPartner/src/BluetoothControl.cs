using midaTra;

namespace neoXPartner
{
    /// <summary>
    /// ブルートゥース通信制御クラス
    /// </summary>
    public abstract class BluetoothControl : ComControl
    {
    }
}
