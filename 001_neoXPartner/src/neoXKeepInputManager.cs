using System;
using System.Collections.Generic;
using neoXPartner;
using System.Windows.Forms;

namespace neoXPartner
{
    public class neoXKeepInputManager
    {

        /// <summary>
        /// Order matters: Write emits entries in list order, Read rebuilds them in that same order,
        /// and Equals compares them index by index.
        /// </summary>
        public List<neoXKeepInput> inputs = new List<neoXKeepInput>();
        public bool IsWriteFile()
        {
            return inputs.Count > 0;
        }

        /// <summary>
        /// Clears the target and fills it with per-element copies from neoXKeepInput.Copy, so the
        /// two managers never share the list or its entries.
        /// </summary>
        public void CopyTo(neoXKeepInputManager kim)
        {
            kim.inputs.Clear();
            foreach( neoXKeepInput ki in inputs)
            {
                kim.inputs.Add(ki.Copy());
            }
        }

        public neoXKeepInputManager Copy()
        {
            neoXKeepInputManager kim = new neoXKeepInputManager();
            CopyTo(kim);
            return kim;
        }


        public override bool Equals(object obj)
        {
            // The same reference returns true at once; otherwise the managers are equal when their
            // counts match and the inputs at each index are Equal.
            if (base.Equals(obj)) return true;
            else
            {
                neoXKeepInputManager o = obj as neoXKeepInputManager;
                if (o == null) return false;
                else if (o.inputs.Count != this.inputs.Count) return false;
                else
                {
                    for (int i = 0; i < this.inputs.Count; i++)
                    {
                        if (!this.inputs[i].Equals(o.inputs[i])) return false;
                    }
                    return true;
                }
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

        /// <summary>
        /// Read and Write both size the header block with this value, so changing it changes the
        /// file layout.
        /// </summary>
        public const int headerSize = 64;//reserver space with pointers
        #region file processing functions
        /// <summary>
        /// Expects the layout Write produces: an int length prefix, the header block, each input's
        /// data in order, then the key pointer area filling the rest of the buffer.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            
            int jumpsize = read.ReadInt();

            //header area
            PartnerBuffer headerArea = PartnerBuffer.MakeAPartnerBuffer(read, headerSize);
            int first_item_position = headerArea.ReadInt();
            // The count is stored as a single byte, so only 0 to 255 inputs round-trip.
            byte key_count = headerArea.ReadByte();
            headerArea.Dispose();
            inputs.Clear();
            for (int i = 0; i < key_count;i++ )
            {
                neoXKeepInput ki = new neoXKeepInput();
                ki.Read(read, et);
                inputs.Add(ki);
            }

            //pointer area
            PartnerBuffer keyPtrArea = PartnerBuffer.MakeAPartnerBuffer(read, read.Length - read.Position);
            foreach(neoXKeepInput ki in inputs)
            {
                // Every input gets the same base offset of headerSize plus 2048 per input; with 3
                // inputs that is 64 + 3 * 2048 = 6208. It must match the value Write passes.
                ki.ReadItemKey(keyPtrArea, et, headerSize + inputs.Count * 2048);
            }
            keyPtrArea.Dispose();
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer file = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer keyPtrArea = PartnerBuffer.MakeAPartnerBuffer();
            
            // The key area is built before the item data but appended after it, matching Read,
            // which consumes the items before the key area.
            foreach (neoXKeepInput ki in inputs)
            {
                ki.WriteItemKey(keyPtrArea, et, headerSize + inputs.Count * 2048);
            }

            PartnerBuffer pointHeader = PartnerBuffer.MakeAPartnerBuffer(headerSize);
            pointHeader.WriteInt(1);//version
            // The cast keeps only the low 8 bits, so a count above 255 is not read back correctly.
            pointHeader.WriteByte((byte)inputs.Count);
            file.WritePartnerBuffer(pointHeader);//header
            pointHeader.Dispose();
            foreach (neoXKeepInput ki in inputs)
            {
                ki.Write(file, et);
            }
            file.WritePartnerBuffer(keyPtrArea);
            keyPtrArea.Dispose();
            // The file is built in a separate buffer first so that its total length can be written
            // ahead of it.
            write.WriteInt((int)file.Length);//jumpsize
            write.WritePartnerBuffer(file);
            file.Dispose();
            
        }
        #endregion

        #region Old Data Convert

        /// <summary>
        /// Replaces the current inputs with a conversion of each old-format entry, keeping their
        /// order.
        /// </summary>
        public void FromNeo7KeepInputManager(neo7KeepInputManager kim)
        {
            inputs.Clear();
            foreach (var v in kim.inputs)
            {
                var nXki = new neoXKeepInput();
                nXki.FromNeo7KeepInput(v);
                inputs.Add(nXki);
            }
        }
        /// <summary>
        /// Builds a new old-format manager and leaves this one unchanged.
        /// </summary>
        public neo7KeepInputManager ToNeo7KeepInputManager()
        {
            neo7KeepInputManager kim = new neo7KeepInputManager();
            foreach (var v in inputs)
            {
                neo7KeepInput nki = v.ToNeo7KeepInput();

                kim.inputs.Add(nki);
            }
            return kim;
        }

        #endregion

    }
}
