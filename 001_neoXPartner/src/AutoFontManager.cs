/*
 * Provides a lookup of auto-font settings by a byte id; as written the lookup returns null for
 * every id, so callers have to cope with no setting.
 */
using System.Diagnostics.CodeAnalysis;

namespace neoXPartner
{
    // **********************************
    // 自動フォント管理クラス
    // **********************************
    public class AutoFontManager
    {
        // ==========================================
        //  自動フォントを取得する
        // ==========================================
        public neoXAutoFontSetting GetAutoFontSetting(byte autoFontId)
        {
            return null;
        }

    }
}
