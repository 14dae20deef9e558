/*
 * Carries the name of the recent file to open; it is empty unless set.
 */
using System;

namespace neoXPartner
{
    /// <summary>
    /// 最近使ったファイルを開くイベント引数
    /// </summary>
    public class RecentFileEventArgs : EventArgs
    {
        public string FileName { get; set; } = "";
    }
}
