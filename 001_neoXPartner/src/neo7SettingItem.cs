/*
 * One 128-byte setting entry with an ID, a number and a text; it can be read from a buffer and
 * copied.
 */
using System;

namespace neoXPartner
{
    /// <summary>
    /// neo7 設定項目（固定 128 バイト：uint ID、uint 数値、文字列 120 バイト）
    /// </summary>
    public class neo7SettingItem
    {
        public const int size = 128;
        /// <summary>
        /// 4 bytes of ID, 4 bytes of number and 120 bytes of text fill the 128-byte entry exactly.
        /// </summary>
        public const int textLength = 120;

        public class SettingText
        {
            public string value = "";
        }

        public class SettingNumber
        {
            public uint value = 0;
        }

        public uint id = 0;
        public SettingNumber number = new SettingNumber();
        public SettingText text = new SettingText();

        public neo7SettingItem Copy()
        {
            // The new item builds its own holder objects and only the values are copied in, so the
            // copy shares no SettingNumber or SettingText with the source.
            neo7SettingItem item = new neo7SettingItem();
            item.id = id;
            item.number.value = number.value;
            item.text.value = text.value;
            return item;
        }

        public override string ToString()
        {
            return string.Format("{0} - {1} - {2}", id, number.value, text.value);
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            id = buf.ReadUint();
            number.value = buf.ReadUint();
            text.value = buf.ReadString(et, textLength);
            buf.Dispose();
        }
    }
}
