/*
 * Reads and writes the preset-set section: an int byte length, a 64-byte header holding a version
 * and a count, then that many neoXPresetSet records. Write always stamps version 1 with the
 * current count, while Read uses only the count from the header. FromNeo7PresetSetManager replaces
 * the list with converted neo7 sets.
 */
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// プリセットセット欄データ
    /// 
    /// int サイズ、64 バイトのヘッダ（int バージョン、int 件数）、件数分の neoXPresetSet
    /// </summary>
    public class neoXPresetSetManager
    {
        public const int headerSize = 64;
        public List<neoXPresetSet> sets = new List<neoXPresetSet>();

        public bool IsWriteFile()
        {
            // The section is worth writing only when it holds at least one set.
            return sets.Count > 0;
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            int size = read.ReadInt();
            // The header and the sets are all read from this sub-buffer, which is bounded by the
            // length prefix.
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size);
            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(buf, headerSize);
            // The version is read only to step past it.
            head.ReadInt();//version
            int cnt = head.ReadInt();//set data count
            head.Dispose();
            // The list is cleared once the header is read, so Read replaces the sets rather than
            // appending to them.
            sets.Clear();
            for (int i = 0; i < cnt; i++)
            {
                neoXPresetSet data = new neoXPresetSet();
                data.Read(buf, et);
                sets.Add(data);
            }
            buf.Dispose();
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(headerSize);
            head.WriteInt(1);
            head.WriteInt(sets.Count);
            buf.WritePartnerBuffer(head);
            head.Dispose();
            foreach (neoXPresetSet set in sets)
            {
                set.Write(buf, et);
            }
            // The length prefix counts the header plus every set, which is the size Read takes
            // first.
            write.WriteInt((int)buf.Length);
            write.WritePartnerBuffer(buf);
            buf.Dispose();
        }

        public void FromNeo7PresetSetManager(neo7PresetSetManager setMng, DataSystemEnum sys)
        {
            sets.Clear();
            foreach (neo7PresetSet set in setMng.sets)
            {
                neoXPresetSet cnv = new neoXPresetSet();
                cnv.FromNeo7PresetSet(set);
                // Every converted set is stamped with the caller's system after conversion.
                cnv.system = sys;
                sets.Add(cnv);
            }
        }
    }
}
