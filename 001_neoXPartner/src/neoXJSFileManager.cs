/*
 * Reads and writes a list of script entries as one block. The block has an int size, a 64-byte
 * header holding a flag and an entry count, and then that many self-sized neoXJSFile records in a
 * row.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    public class neoXJSFileManager
    {
        private const int headSize = 64;
        public List<neoXJSFile> jsFiles = new List<neoXJSFile>();

        public override bool Equals(object obj)
        {
            if(base.Equals(obj)) return true;
            neoXJSFileManager ifo = obj as neoXJSFileManager;
            if(ifo == null) return false;
            if(ifo.jsFiles.Count != this.jsFiles.Count) return false;
            for(int i = 0; i < this.jsFiles.Count; i++)
            {
                if(!ifo.jsFiles[i].Equals(this.jsFiles[i])) return false;
            }
            return true;
        }

        public override int GetHashCode() 
        {
            return base.GetHashCode();
        }
        
        public neoXJSFileManager Copy()
        {
            neoXJSFileManager jsm = new neoXJSFileManager();
            this.CopyTo(jsm);
            return jsm;
        }
        public void CopyTo(neoXJSFileManager jsm)
        {
            // The target's list is cleared first, so CopyTo gives the target exactly this object's
            // entries, each copied through neoXJSFile.Copy.
            jsm.jsFiles.Clear();
            jsFiles.ForEach(js =>
            {
                jsm.jsFiles.Add(js.Copy());
            });
        }
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            int size = read.ReadInt();
            PartnerBuffer body = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            PartnerBuffer h = PartnerBuffer.MakeAPartnerBuffer(body, headSize, false);
            // The flag is written as 1 and is read here but not used. The count alone decides how
            // many entries follow.
            int flag = h.ReadInt();
            int count = h.ReadInt();
            h.Dispose();

            // Clearing first means Read replaces the list instead of adding to it. A count of 0
            // leaves it empty.
            jsFiles.Clear();
            for (int i = 0; i < count; i++)
            {
                neoXJSFile jsFile = new neoXJSFile();
                jsFile.Read(body, et);
                jsFiles.Add(jsFile);
            }
            body.Dispose();
        }
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer ifo = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(headSize);
            pb.WriteInt(1);
            pb.WriteInt(jsFiles.Count);
            ifo.WritePartnerBuffer(pb);
            pb.Dispose();

            jsFiles.ForEach(js =>
            {
                js.Write(ifo, et);
            });
            // The size is taken only after all entries are in ifo, so it covers the header and
            // every entry.
            write.WriteInt((int)ifo.Length);
            write.WritePartnerBuffer(ifo);
            ifo.Dispose();
        }
        public bool IsWriteFile()
        {
            return jsFiles.Count > 0;
        }
    }
}
