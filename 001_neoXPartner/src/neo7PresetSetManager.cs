/*
 * Reads a size-prefixed list of preset sets: the 64-byte header gives the count, and then that
 * many 512-byte sets are read one after another from the same data block.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// neo7 プリセットセット欄データ
    /// 
    /// uint サイズ、64 バイトのヘッダ（uint バージョン、uint 件数）、件数分の neo7PresetSet
    /// </summary>
    public class neo7PresetSetManager
    {
        public const int headerSize = 64;

        public List<neo7PresetSet> sets = new List<neo7PresetSet>();

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            uint totalSize = read.ReadUint();
            PartnerBuffer data = PartnerBuffer.MakeAPartnerBuffer(read, (long)totalSize, false);

            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(data, headerSize, false);
            head.ReadUint();    //version
            uint dataCount = head.ReadUint();
            head.Dispose();

            // Clearing first makes a second Read replace the list rather than append to it.
            sets.Clear();
            // A long counter covers the full uint range of dataCount.
            for (long i = 0; i < dataCount; i++)
            {
                neo7PresetSet set = new neo7PresetSet();
                set.Read(data, et);
                sets.Add(set);
            }
            data.Dispose();
        }
    }
}
