/*
 * Reads one size-prefixed preset record: the 64-byte header yields the layout ID, the version is
 * discarded, and the bytes after the header become the preset payload.
 */
using System;

namespace neoXPartner
{
    /// <summary>
    /// neo7 プリセットデータ
    /// 
    /// uint サイズ、64 バイトのヘッダ（uint バージョン、uint レイアウトID）、以降最後までプリセット値
    /// </summary>
    public class neo7Preset
    {
        public const int headerSize = 64;

        public uint layoutId = 0;
        public byte[] preset = new byte[0];

        public void Read(PartnerBuffer read)
        {
            uint size = read.ReadUint();
            PartnerBuffer temp = PartnerBuffer.MakeAPartnerBuffer(read, (long)size, false);

            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(temp, headerSize, false);
            head.ReadUint();    //version
            layoutId = head.ReadUint();
            head.Dispose();

            // Reads from just after the 64-byte header to the end of the record.
            preset = temp.ReadByteArrayToTail();
            temp.Dispose();
        }
    }
}
