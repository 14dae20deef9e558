/*
 * Event data whose file name list starts empty until the raiser replaces it.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// ファイル取得パネルのファイル取得イベント引数。空のリストはクリアを表す
    /// </summary>
    public class GetFileEventArgs : EventArgs
    {
        public List<string> fileNames = new List<string>();
    }
}
