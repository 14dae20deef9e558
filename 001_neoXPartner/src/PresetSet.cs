/*
 * Wraps a neoXPresetSet for copying, comparison and display. CopyTo gives the target set.Copy()
 * instead of sharing the reference, Equals holds for the same object or equal sets, and ToString
 * returns only the set's caption.
 */
using System;
using neoXPartner;
using System.Windows.Forms;

namespace neoXPartner
{
    public class PresetSet
    {
        public neoXPresetSet set = new neoXPresetSet();
        public PresetSet()
        {
        }

        public PresetSet Copy()
        {
            PresetSet ps = new PresetSet();
            CopyTo(ps);
            return ps;
        }

        public void CopyTo(PresetSet ps)
        {
            ps.set = this.set.Copy();
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;
            PresetSet new_ps = obj as PresetSet;
            if (new_ps == null)
                return false;
            if (!new_ps.set.Equals(this.set))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return set.caption;
        }
    }// PresetSet
}// neoXPartner
