/*
 * Parses one length-prefixed preset index into a lookup from preset number to its record. After a
 * uint total length and a 64-byte header holding the type and a layout number, PresetNo indexes
 * carry 12-byte records that fill presetIndexs. CopyTo rebuilds every record so copies share
 * nothing.
 */
using neoXPartner;
using System.Collections.Generic;
using System.Windows.Forms;

namespace neoXPartner
{
    // プリセット番号のインデックスデータ
    public class neo7PresetIndex
    {
        /// <summary>
        /// Header length, 0x40 = 64 bytes; Read takes only three uint values from it.
        /// </summary>
        public const int headerSize = 0x00000040;

        public class PresetIndex
        {
            public uint presetNo;
            public uint offset;
            public ushort layoutNo;
            public ushort groupId;

            public PresetIndex(uint presetNo, uint offset, ushort layoutNo, ushort groupId)
            {
                this.presetNo = presetNo;
                this.offset = offset;
                this.layoutNo = layoutNo;
                this.groupId = groupId;
            }
            public override string ToString()
            {
                return $"{presetNo} - {layoutNo} - {groupId} - {offset}";
            }
        }

        public neo7PresetIndexType type = neo7PresetIndexType.PresetNo;
        public uint layoutNo = 0;
        /// <summary>
        /// Keyed by presetNo, so a repeated preset number keeps only the last record read.
        /// </summary>
        public Dictionary<uint, PresetIndex> presetIndexs = new Dictionary<uint, PresetIndex>();

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            uint fullSize = read.ReadUint();

            PartnerBuffer full = PartnerBuffer.MakeAPartnerBuffer(read, fullSize, false);

            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(full, headerSize, false);
            int size = (int)header.ReadUint();
            type = (neo7PresetIndexType)header.ReadUint();
            layoutNo = header.ReadUint();

            switch (type)
            {
                case neo7PresetIndexType.PresetNo:
                    break;
                case neo7PresetIndexType.Barcode:
                    break;
                case neo7PresetIndexType.SearchItem:
                    break;
            }

            header.Dispose();

            // For Barcode and SearchItem nothing is parsed, and the dictionary is neither cleared
            // nor filled.
            switch (type)
            {
                case neo7PresetIndexType.PresetNo:
                    presetIndexs.Clear();
                    // Each record is 4+2+2+4 = 12 bytes, so reading continues only while a whole
                    // record remains. For example, with Length 100 the last read starts at
                    // Position 88, and a shorter tail is ignored.
                    while (full.Position <= full.Length - 12)
                    {
                        uint presetNo = full.ReadUint();
                        // A local per-record value; the layoutNo field from the header is left as
                        // it is.
                        ushort layoutNo = full.ReadUshort();
                        ushort groupId = full.ReadUshort();
                        uint offset = full.ReadUint();

                        // Constructor order differs from stream order: presetNo, offset, layoutNo,
                        // groupId.
                        PresetIndex pi = new PresetIndex(presetNo, offset, layoutNo, groupId);
                        presetIndexs[presetNo] = pi;
                    }
                    break;
                case neo7PresetIndexType.Barcode:
                    break;
                case neo7PresetIndexType.SearchItem:
                    break;
            }


            full.Dispose();
        }

        public neo7PresetIndex Copy()
        {
            neo7PresetIndex presetIndex = new neo7PresetIndex();
            CopyTo(presetIndex);
            return presetIndex;
        }
        public void CopyTo(neo7PresetIndex npi)
        {
            npi.type = type;
            npi.layoutNo = layoutNo;

            npi.presetIndexs.Clear();
            foreach (var kvp in presetIndexs)
                npi.presetIndexs[kvp.Key] = new PresetIndex(kvp.Value.presetNo, kvp.Value.offset, kvp.Value.layoutNo, kvp.Value.groupId);
        }
    }
}
