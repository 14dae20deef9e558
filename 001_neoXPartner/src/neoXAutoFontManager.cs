/*
 * Stub with the same IsWriteFile, Read and Write shape as the other managers; it always reports
 * nothing to write, and its Read and Write leave both buffers untouched.
 */
namespace neoXPartner
{
    /// <summary>
    /// 自動文字間隔一括設定（文字間隔設定の管理クラス）
    /// AutofontManager.cs(neo32) [AutoFontSetting] をバイナリ化
    /// </summary>
    public class neoXAutoFontManager
    {
        public bool IsWriteFile()
        {
            return false;
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
        }
	public neoXAutoFontManager() { }
    }
}
