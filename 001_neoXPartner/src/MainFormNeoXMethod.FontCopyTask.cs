/*
 * Bundles the two PartnerData objects a font copy works on, the one that receives fonts and the
 * one that supplies them, both fixed when the task is constructed.
 */
namespace neoXPartner
{
    public partial class MainFormNeoXMethod
    {
        public partial class LayoutEdit
        {
            internal sealed partial class FontCopyTask
            {
                /// <summary>フォントを登録するデータ</summary>
                internal PartnerData pdata;
                /// <summary>フォントを取り出すデータ</summary>
                internal PartnerData pd;

                internal FontCopyTask(PartnerData pdata, PartnerData pd)
                {
                    this.pdata = pdata;
                    this.pd = pd;
                }
            }
        }
    }
}
