/*
 * Holds an ordered list of highlight prints and stores them as a length-prefixed block: a small
 * versioned header, then each print written in turn. It also converts to and from the neo7 manager
 * form. There is no separate index: each print reads and writes its own bytes, so Read must
 * consume them in the same sequence that Write produced them.
 */
namespace neoXPartner
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    #region neoXHighLightPrintManager
    public class neoXHighLightPrintManager
    {
        public List<neoXHighLightPrint> apList = new List<neoXHighLightPrint>();
        /// <summary>
        /// Header width that Read slices off before the prints. Write creates its header buffer
        /// with the literal 64, which equals this value.
        /// </summary>
        public const int headerSize = 64;

        #region Copy
        /// <summary>
        /// Deep copy: the target list is emptied and refilled with copies of each print, in order.
        /// </summary>
        public void CopyTo(neoXHighLightPrintManager apm)
        {
            apm.apList.Clear();
            foreach (neoXHighLightPrint print in apList)
            {
                apm.apList.Add(print.Copy());
            }
        }

        public neoXHighLightPrintManager Copy()
        {
            neoXHighLightPrintManager apm = new neoXHighLightPrintManager();
            CopyTo(apm);
            return apm;
        }
        #endregion

        #region Equals HashCode ToString
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                return true;
            }
            else
            {
                neoXHighLightPrintManager proper = obj as neoXHighLightPrintManager;
                if (proper == null)
                {
                    return false;
                }

                if (proper.apList.Count != apList.Count)
                {
                    return false;
                }
                for (int n = 0; n < proper.apList.Count; n++)
                {
                    if (!(apList[n].Equals(proper.apList[n])))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString();
        }
        #endregion

        #region Write Read
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            {
                PartnerBuffer headPB = PartnerBuffer.MakeAPartnerBuffer(64);
                headPB.WriteInt(1);//version
                headPB.WriteInt(apList.Count);
                pb.WritePartnerBuffer(headPB);
                headPB.Dispose();

                // Prints follow the header directly in the same buffer, each appended by its own
                // Write.
                foreach (neoXHighLightPrint peption in apList)
                {
                    peption.Write(pb, et);
                }
            }
            // The int length prefix lets Read bound the block before parsing it.
            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            int length = read.ReadInt();
            // Rejects a negative length or one longer than the bytes left, so the slice below
            // cannot run past the end of the input.
            if (length < 0 || length > read.Length - read.Position)
            {
                throw new InvalidDataException("Highlight print block length does not match the stored data.");
            }

            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, length, false);
            {
                PartnerBuffer headPB = PartnerBuffer.MakeAPartnerBuffer(pb, headerSize, false);
                int version = headPB.ReadInt();
                int count = headPB.ReadInt();
                headPB.Dispose();

                // A count above the block's byte length cannot be real, for example 500 prints in
                // a 300-byte block. The block buffer is disposed before throwing.
                if (count < 0 || count > length)
                {
                    pb.Dispose();
                    throw new InvalidDataException("Highlight print count does not match the stored data.");
                }

                // Clearing happens only after the header passes its check, so a failed count check
                // leaves the old list intact.
                apList.Clear();
                for (int n = 0; n < count; n++)
                {
                    neoXHighLightPrint print = new neoXHighLightPrint();
                    print.Read(pb, et);
                    apList.Add(print);
                }
            }
            pb.Dispose();
        }

        /// <summary>
        /// True only when at least one print exists.
        /// </summary>
        public bool IsWriteFile()
        {
            return apList.Count > 0;
        }

        public void FromNeo7HighLightPrintManager(neo7HighLightPrintManager apm)
        {
            // Replaces the current list with one converted print per source print, keeping their
            // order.
            apList.Clear();
            foreach (neo7HighLightPrint printA in apm.apList)
            {
                neoXHighLightPrint printX = new neoXHighLightPrint();
                printX.FromNeo7HighLightPrint(printA);
                apList.Add(printX);
            }
        }

        /// <summary>
        /// Builds a new neo7 manager and leaves this manager's list unchanged.
        /// </summary>
        public neo7HighLightPrintManager ToNeo7HighLightPrintManager()
        {
            neo7HighLightPrintManager apm = new neo7HighLightPrintManager();
            apm.apList.Clear();
            foreach (neoXHighLightPrint printX in apList)
            {
                apm.apList.Add(printX.ToNeo7HighLightPrint());
            }
            return apm;
        }
        #endregion
    }
    #endregion
}
