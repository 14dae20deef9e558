/*
 * Carries a child index and its new caption for a caption change event.
 */
using System;

namespace neoXPartner
{
    /// <summary>
    /// 出力バーコードの子項目のキャプション変更イベント引数
    /// </summary>
    public class ChangeCaptionEventArgs : EventArgs
    {
        public int ActiveChild { get; set; }
        public string Caption { get; set; } = "";
    }
}
