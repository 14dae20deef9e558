/*
 * Carries the index of the child being shown to a handler.
 */
using System;

namespace neoXPartner
{
    /// <summary>
    /// 出力バーコードの子項目を表示する時のイベント引数。受け手が Message に表示文字列を設定する
    /// </summary>
    public class ShowOutBarChildEventArgs : EventArgs
    {
        public int ActiveChild { get; set; }
        public string Message { get; set; } = "";
    }
}
