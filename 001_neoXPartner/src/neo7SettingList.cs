using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// neo7 版の集約設定（OPT0）一覧とプリンタ情報一覧
    /// </summary>
    public class neo7SettingList
    {
        /// <summary>
        /// OPT0リスト部分
        /// </summary>
        public List<neo7SettingKeyValue> settings = new List<neo7SettingKeyValue>();
        /// <summary>
        /// OPT0以下リスト部分
        /// </summary>
        public List<neo7SettingKeyValue> infos = new List<neo7SettingKeyValue>();
    }
}
