using midaTra;

namespace neoXPartner
{
    /// <summary>
    /// 通信制御クラス
    /// </summary>
    public abstract class ComControl
    {

        /// Open
        ///
        /// <summary>
        ///     通信接続
        /// </summary>
        public abstract void Open();
        /// Close
        ///
        /// <summary>
        ///     通信切断
        /// </summary>
        public abstract void Close();
        /// Write
        ///
        /// <summary>
        ///     コマンド送信
        /// </summary>
        public abstract void Write(byte[] data);
        /// Read
        ///
        /// <summary>
        ///     通信読込
        /// </summary>
        public abstract byte[] Read();
        /// IsOpened
        ///
        /// <summary>
        ///     通信接続可能
        /// </summary>
        public abstract bool IsOpened();



    }
}
