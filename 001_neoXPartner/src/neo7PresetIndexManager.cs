/*
 * Collects preset index blocks. Each Read call parses one more neo7PresetIndex from the stream and
 * appends it, so repeated calls accumulate in stream order and nothing is cleared. Copy
 * deep-copies every index through its own Copy.
 */
using neoXPartner;

using System.Collections.Generic;

namespace neoXPartner
{
    // プリセットインデックスマネージャー
    public class neo7PresetIndexManager
    {
        public List<neo7PresetIndex> presetIndexs = new List<neo7PresetIndex>();

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            neo7PresetIndex pi = new neo7PresetIndex();
            pi.Read(read, et);
            presetIndexs.Add(pi);
        }
        public neo7PresetIndexManager Copy()
        {
            neo7PresetIndexManager presetIndexMgr = new neo7PresetIndexManager();
            CopyTo(presetIndexMgr);
            return presetIndexMgr;
        }
        public void CopyTo(neo7PresetIndexManager npim)
        {
            npim.presetIndexs.Clear();
            foreach (neo7PresetIndex presetIndex in presetIndexs)
                npim.presetIndexs.Add(presetIndex.Copy());
        }
    }
}
