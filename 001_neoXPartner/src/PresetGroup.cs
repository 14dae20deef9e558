/*
 * Wraps a neoXPresetGroup so it can be copied, compared, shown as text, recoloured and saved to
 * the undo stream. Copy and CopyTo give the target its own group.Copy() result rather than sharing
 * the reference. Equals holds for the same object or when the groups compare equal. In the undo
 * stream a group is stored as an int length followed by that many bytes.
 */
using System;
using neoXPartner;
using System.Windows.Forms;
using System.Drawing;

namespace neoXPartner
{
    public class PresetGroup : IUndoWrite, IDisposable
    {
        public neoXPresetGroup group = new neoXPresetGroup();
        public PresetGroup()
        {
        }

        public PresetGroup Copy()
        {
            PresetGroup pg = new PresetGroup();
            CopyTo(pg);
            return pg;
        }

        public void CopyTo(PresetGroup pg)
        {
            pg.group = group.Copy();
        }

        public void Dispose()
        {
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;
            PresetGroup new_pg = obj as PresetGroup;
            if (new_pg == null)
                return false;
            if (!new_pg.group.Equals(this.group))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return group.ToString();
        }

        /// <summary>
        /// Reads the length prefix that UndoWrite puts first, then gives group.Read a buffer made
        /// from read for that size and disposes it afterwards.
        /// </summary>
        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            int size = read.ReadInt();
            PartnerBuffer buff = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            group.Read(buff, et);
            buff.Dispose();            
        }

        /// <summary>
        /// The group is written into a scratch buffer first so that its byte length is known and
        /// can be written ahead of the data.
        /// </summary>
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {            
            PartnerBuffer buff = PartnerBuffer.MakeAPartnerBuffer();            
            group.Write(buff, et);            
            write.WriteInt((int)buff.Length);
            write.WritePartnerBuffer(buff);
            buff.Dispose();
        }

        public void SetGroupColor(Color c)
        {
            group.groupColor = c;
        }
    }// PresetGroup
}// neoXPartner
