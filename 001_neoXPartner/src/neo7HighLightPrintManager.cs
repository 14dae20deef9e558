/*
 * Holds an ordered list of highlight print records and serializes it as a length-prefixed block: a
 * uint size, then a header sized by headerSize carrying a storage-type flag and the record count,
 * then each record in turn. Copying and equality work element by element through each record's own
 * Copy and Equals.
 */
using System.Collections.Generic;
using System;

namespace neoXPartner
{
    public class neo7HighLightPrintManager
    {
        /// <summary>
        /// Order matters here: Equals compares records by position, and Write emits them in list
        /// order.
        /// </summary>
        public List<neo7HighLightPrint> apList = new List<neo7HighLightPrint>();

        public const int headerSize = 64;

        /// <summary>
        /// Replaces the target's contents rather than appending, and each element goes through its
        /// own Copy, so the two lists do not hold the same record objects.
        /// </summary>
        public void CopyTo(neo7HighLightPrintManager apm)
        {
            apm.apList.Clear();
            foreach (neo7HighLightPrint p in apList)
                apm.apList.Add(p.Copy());
        }

        public neo7HighLightPrintManager Copy()
        {
            neo7HighLightPrintManager apm = new neo7HighLightPrintManager();

            CopyTo(apm);
            return apm;
        }
        /// <summary>
        /// Reference-equal objects match at once; otherwise equality needs the same count and
        /// pairwise Equals in order, so the same prints in a different order are unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            neo7HighLightPrintManager apm = obj as neo7HighLightPrintManager;
            if (apm == null)
                return false;

            if (apm.apList.Count != apList.Count)
                return false;

            for (int index = 0; index < apm.apList.Count; ++index)
            {
                if (!apList[index].Equals(apm.apList[index]))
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


        /// <summary>
        /// The body is built in a separate buffer first so that its total length is known and can
        /// be written as the leading uint.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer body = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer secondaryHeader = PartnerBuffer.MakeAPartnerBuffer(headerSize);
            secondaryHeader.WriteUint((uint)NeoStorageType.NeoStorageList);
            secondaryHeader.WriteUint((uint)apList.Count);
            body.WritePartnerBuffer(secondaryHeader); secondaryHeader.Dispose();

            //Write Data
            foreach (neo7HighLightPrint apm in apList)
                apm.Write(body, et);

            write.WriteUint((uint)body.Length);
            write.WritePartnerBuffer(body);
            body.Dispose();
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            uint size = read.ReadUint();
            // Rejects a block smaller than the header or longer than the source buffer, e.g. a
            // size of 10 throws before any slicing.
            if (size < headerSize || size > read.Length)
                throw new FormatException("Highlight print list block size is out of range.");
            PartnerBuffer body = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            PartnerBuffer secondaryHeader = PartnerBuffer.MakeAPartnerBuffer(body, headerSize, false);
            uint storageTypeFlag = secondaryHeader.ReadUint();
            uint numberOfPrints = secondaryHeader.ReadUint();
            secondaryHeader.Dispose();

            // Clearing first makes Read replace any earlier list instead of merging into it.
            apList.Clear();
            for (int index = 0; index < (long)numberOfPrints; ++index)
            {
                neo7HighLightPrint apm = new neo7HighLightPrint();
                // Each record reads itself from body in turn, so records must appear in the order
                // Write emitted them.
                apm.Read(body, et);
                apList.Add(apm);
            }

            body.Dispose();
        }
    }
}
