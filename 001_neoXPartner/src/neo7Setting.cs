/*
 * Holds a list of setting items read from a size-prefixed block whose 64-byte header gives the
 * item count, and can deep-copy that list.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// neo7 設定データ
    /// 
    /// uint サイズ、64 バイトのヘッダ（uint バージョン、uint 件数）、件数分の neo7SettingItem
    /// </summary>
    public class neo7Setting
    {
        public const int headerSize = 64;

        public List<neo7SettingItem> settings = new List<neo7SettingItem>();

        /// <summary>
        /// Each item is copied through neo7SettingItem.Copy, so editing the copy leaves this
        /// instance's items untouched.
        /// </summary>
        public neo7Setting Copy()
        {
            neo7Setting setting = new neo7Setting();
            foreach (neo7SettingItem item in settings)
            {
                setting.settings.Add(item.Copy());
            }
            return setting;
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            uint totalSize = read.ReadUint();
            PartnerBuffer data = PartnerBuffer.MakeAPartnerBuffer(read, (long)totalSize, false);

            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(data, headerSize, false);
            head.ReadUint();    //version
            uint dataCount = head.ReadUint();
            head.Dispose();

            // The list is cleared first so that reading again replaces the items instead of
            // appending to them; the long counter in the loop covers any uint count.
            settings.Clear();
            for (long i = 0; i < dataCount; i++)
            {
                neo7SettingItem item = new neo7SettingItem();
                item.Read(data, et);
                settings.Add(item);
            }
            data.Dispose();
        }
    }
}
