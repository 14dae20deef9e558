using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// 設定（オプション）データ一覧。ファイルには 1 件ごとに Option セクションとして書き込まれる
    /// </summary>
    public class neoXSettingManager
    {
        public List<neoXSetting> optionList = new List<neoXSetting>();
    }
}
