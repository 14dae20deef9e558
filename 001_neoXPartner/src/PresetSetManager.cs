/*
 * Holds a partner's preset sets and converts them to and from the neoX form, with each PresetSet
 * wrapping a copy of one neoX set; Copy and CopyTo duplicate the list item by item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner
{
	public class PresetSetManager
	{
		public List<PresetSet> sets = new List<PresetSet>();

		public PresetSetManager Copy()
		{
			PresetSetManager psm = new PresetSetManager ();
			CopyTo (psm);
			return psm;
		}

		public void CopyTo(PresetSetManager psm)
		{
			psm.sets.Clear ();

			foreach (PresetSet ps in sets) {
				psm.sets.Add (ps.Copy ());
			}
		}

		/// <summary>
		/// Unlike group equality, sets are compared position by position, so the same sets in a
		/// different order are not equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (base.Equals (obj)) return true;

			PresetSetManager psm = obj as PresetSetManager;

			if (psm == null) return false;

			if (psm.sets.Count != sets.Count) return false;

			for (int i = 0; i < sets.Count; i++) {
				if (!sets[i].Equals(psm.sets[i])) return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		public override string ToString()
		{
			return base.ToString ();
		}

		#region 変換関連
		/// <summary>
		/// Clears sets first, so the result matches npsm in count and order.
		/// </summary>
		public void FromNeoXPresetSetManager(neoXPresetSetManager npsm)
		{
			sets.Clear ();

			foreach (neoXPresetSet nps in npsm.sets) {
				PresetSet ps = new PresetSet ();
				ps.set = nps.Copy ();

				sets.Add (ps);
			}
		}

		public neoXPresetSetManager ToNeoXPresetSetManager()
		{
			neoXPresetSetManager psm = new neoXPresetSetManager ();

			foreach (PresetSet ps in sets) {
				psm.sets.Add (ps.set.Copy ());
			}

			return psm;
		}
		#endregion
	}
}
