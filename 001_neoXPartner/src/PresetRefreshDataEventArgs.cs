/*
 * Carries the selected preset and its row index to a layout refresh handler.
 */
using System;

namespace neoXPartner
{
    /// <summary>
    /// プリセット行選択時のレイアウト再表示イベント引数
    /// </summary>
    public class PresetRefreshDataEventArgs : EventArgs
    {
        public Preset preset = null;
        public int index = 0;
    }
}
