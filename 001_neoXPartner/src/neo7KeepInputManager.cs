/*
 * Converts an ordered list of keep inputs to and from a PartnerBuffer. Write emits a
 * length-prefixed block made of a fixed-size header, each input's record, then a trailing key
 * section, and Read consumes that layout in the same order. Both directions pass each input the
 * same key base offset, so the two must change together.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner
{
    public class neo7KeepInputManager
    {
        public List<neo7KeepInput> inputs = new List<neo7KeepInput>();
        /// <summary>
        /// Byte size reserved for the header block; it also starts the key base offset.
        /// </summary>
        public const int headerSize = 64;
        public bool IsWriteFile()
        {
            return inputs.Count > 0;
        }

        public void CopyTo(neo7KeepInputManager kim)
        {
            // Clearing first leaves the target holding exactly this manager's entries instead of
            // appending to old ones.
            kim.inputs.Clear();
            foreach(neo7KeepInput kk in inputs)
            {
                kim.inputs.Add(kk.Copy());
            }
        }

        public neo7KeepInputManager Copy()
        {
            neo7KeepInputManager kim = new neo7KeepInputManager();
            CopyTo(kim);
            return kim;
        }

        public override bool Equals(object obj)
        {
            // The same instance matches at once; otherwise both lists must have equal length and
            // equal entries in the same order.
            if (base.Equals(obj))
                return true;
            neo7KeepInputManager kim = obj as neo7KeepInputManager;
            if (kim == null)
                return false;
            if (kim.inputs.Count != inputs.Count)
                return false;
            for(int i = 0; i< inputs.Count; i++)
            {
                if (!inputs[i].Equals(kim.inputs[i]))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            uint size = read.ReadUint();
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, headerSize, false);
            uint header = pb.ReadUint();
            // The entry count is a single byte, matching the byte cast in Write.
            byte count = pb.ReadByte();
            pb.Dispose();
            inputs.Clear();
            for(int i = 0; i< count; i++)
            {
                neo7KeepInput input = new neo7KeepInput();
                input.Read(read, et);
                inputs.Add(input);
            }
            // Everything left after the input records goes to the key reader as one buffer.
            pb = PartnerBuffer.MakeAPartnerBuffer(read, read.Length - read.Position, false);
            foreach (neo7KeepInput input in inputs)
            {
                // With 3 inputs the base offset is 64 + 3 * 2048 = 6208, the same value Write
                // computes.
                input.ReadItemKey(pb, et, (uint)(headerSize + inputs.Count * 2048));
            }
            pb.Dispose();
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer sequences = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer keys = PartnerBuffer.MakeAPartnerBuffer();

            foreach (neo7KeepInput input in inputs)
            {
                // Keys go into their own buffer first so they can be appended after every input
                // record.
                input.WriteItemKey(keys, et, (uint)(headerSize + inputs.Count * 2048));
            }

            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(headerSize);
            header.WriteUint(1);
            header.WriteByte((byte)inputs.Count);
            sequences.WritePartnerBuffer(header);
            header.Dispose();
            foreach(neo7KeepInput input in inputs)
            {
                input.Write(sequences, et);
            }
            sequences.WritePartnerBuffer(keys);
            keys.Dispose();
            // The block's total length comes before the header, and Read consumes it first.
            write.WriteUint((uint)sequences.Length);
            write.WritePartnerBuffer(sequences);
            sequences.Dispose();
        }
    }
}
