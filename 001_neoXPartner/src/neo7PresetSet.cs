/*
 * Reads one fixed 512-byte preset set: an ID, a 32-byte caption decoded with the given
 * EncodeTransfer, and 60 preset numbers.
 */
using System;

namespace neoXPartner
{
    /// <summary>
    /// neo7 プリセットセット（固定 512 バイト：ID、キャプション 32 バイト、プリセット番号 60 件）
    /// </summary>
    public class neo7PresetSet
    {
        public const int size = 512;

        public uint id = 0;
        public string caption = "";
        public uint[] presetNos = new uint[60];

        public override string ToString()
        {
            return string.Format("{0}({1})", caption, id);
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // The fields use 4 + 32 + 60 × 4 = 276 bytes, and the rest of the 512-byte block is
            // not read.
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            id = buf.ReadUint();
            caption = buf.ReadString(et, 32);
            for (int i = 0; i < presetNos.Length; i++)
            {
                presetNos[i] = buf.ReadUint();
            }
            buf.Dispose();
        }
    }
}
