/*
 * Holds the preset groups for one partner, where each group points to its parent through ownerId
 * (0 for a top-level group), so the groups form a tree. The tree helpers follow these links with
 * linear searches over groups. GetEnableLinkTo combines those helpers to decide which groups a
 * given group may be moved under, keeping moves within five levels. The list also converts to and
 * from the neoX form, copies itself, and serialises into a length-prefixed undo block.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner
{
    public class PresetGroupManager : IUndoData, IUndoWrite, IDisposable
    {
        /// <summary>
        /// Size of the header sub-buffer that holds the group count; UndoWrite and UndoRead must
        /// agree on it, because the reader slices exactly this many bytes off the block before
        /// reading groups.
        /// </summary>
        private const int headSize = 128;

        private PartnerGUId guid = new PartnerGUId();

        public string partnerId { get { return guid.guid; } set { guid.guid = value; } }
		public PartnerData owner = null;

        public List<PresetGroup> groups = new List<PresetGroup>();

		public PresetGroupManager Copy()
		{
			PresetGroupManager pgm = new PresetGroupManager ();
			CopyTo (pgm);
			return pgm;
		}

		/// <summary>
		/// Overwrites pgm: the guid and every group are copied through their Copy methods, while
		/// owner is shared as the same reference.
		/// </summary>
		public void CopyTo(PresetGroupManager pgm)
		{
            pgm.guid = guid.Copy();

			pgm.owner = owner;

			pgm.groups.Clear ();

			foreach (PresetGroup pg in groups) {
				pgm.groups.Add (pg.Copy ());
			}
		}

        /// <summary>
        /// Equality ignores order: each group here is looked up in the other manager by id and must
        /// equal the one found, so with equal counts {1,2} matches {2,1}.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            PresetGroupManager pgm = obj as PresetGroupManager;

            if (pgm == null) return false;

            if (pgm.groups.Count != groups.Count) return false;

            for (int i = 0; i < groups.Count; i++) {
                PresetGroup pg = groups[i];
                PresetGroup pgo = pgm.GetGroup(pg.group.id);

                if (pgo != null && pg.Equals(pgo)) continue;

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

        #region 変換関連
        public void FromNeoXPresetGroupManager(neoXPresetGroupManager npgm)
		{
			groups.Clear ();

			foreach (neoXPresetGroup npg in npgm.groups) {
				PresetGroup pg = new PresetGroup ();
				pg.group = npg.Copy ();

				groups.Add (pg);
			}
		}

		public neoXPresetGroupManager ToNeoXPresetGroupManager()
		{
			neoXPresetGroupManager pgm = new neoXPresetGroupManager ();

			foreach (PresetGroup pg in groups) {
				pgm.groups.Add (pg.group.Copy ());
			}

			return pgm;
		}
		#endregion
		public void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et)
		{
            UndoWrite(write, et);
        }

		public void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et)
		{
            UndoRead(read, et);
        }

        /// <summary>
        /// Writes an int byte length followed by a block made of the header (the group count) and
        /// then each group's own undo data in list order; UndoRead expects exactly this layout.
        /// </summary>
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer count = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(headSize);
            header.WriteInt(groups.Count);
            count.WritePartnerBuffer(header);
            header.Dispose();

            groups.ForEach(g => g.UndoWrite(count, et));

            // The length is taken after all groups are written, so it covers the header and every
            // group.
            write.WriteInt((int)count.Length);

            write.WritePartnerBuffer(count);

            count.Dispose();
        }

        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            int size = read.ReadInt();

            // Wraps the next size bytes of read as a separate buffer, so group reads stay inside
            // this manager's block.
            PartnerBuffer count = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(count, headSize, false);
            int n = header.ReadInt();
            header.Dispose();

            // Existing groups are discarded and n new ones are filled in the order they were
            // written.
            groups.Clear();
            for (int i = 0; i < n; i++) {
                PresetGroup group = new PresetGroup();
                group.UndoRead(count, et);
                groups.Add(group);
            }

			count.Dispose ();
		}

		public void Dispose()
		{
		}

		#region データメソッド
		public PresetGroup GetOwner(PresetGroup pg)
		{
			return GetGroup (pg.group.ownerId);
		}

		/// <summary>
		/// Walks the ownerId links upward and returns the nearest parent first and the root last; a
		/// group whose owner is not found gives an empty list.
		/// </summary>
		public List<PresetGroup> GetOwners(PresetGroup pg)
		{
			List<PresetGroup> ownerList = new List<PresetGroup> ();

			PresetGroup pgOwner = GetOwner(pg);

			if (pgOwner != null) {
				ownerList.Add (pgOwner);
				ownerList.AddRange (GetOwners (pgOwner));
			}

			return ownerList;
		}

		public PresetGroup GetGroup(int id)
		{
			foreach (PresetGroup pg in groups) {
				if (pg.group.id == id) {
					return pg;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the groups pg may be re-parented under. A candidate is skipped if it is pg
		/// itself, pg's current parent, or a descendant of pg (its owner chain contains pg), since
		/// that would form a loop. The candidate's level plus the height of pg's subtree must also
		/// not exceed 5.
		/// </summary>
		public List<PresetGroup> GetEnableLinkTo(PresetGroup pg)
		{
			List<PresetGroup> list = new List<PresetGroup> ();

			groups.ForEach (a => {
				// 自身
				if (a.group.id == pg.group.id) return;

				// 元親
				if (a.group.id == pg.group.ownerId) return;

				// 輪回チェック
				List<PresetGroup> ownerList = GetOwners (a);

				bool exist = false;

				ownerList.ForEach (b => {
					if (b.group.id == pg.group.id) exist = true;
				});

				if (exist) return;

				// 階層判定

				// 付け替え先メンバーの最大階層の判定

				byte plus = 1;

				List<PresetGroup> leafs = new List<PresetGroup> (GetAllLeafs (pg));

				if (leafs.Count > 0) {
					// plus is the height of pg's subtree: the deepest descendant's level minus
					// pg's level, plus one. For example, pg at level 2 with its deepest leaf at
					// level 4 gives 4 − 2 + 1 = 3, so a candidate at level 2 passes (5) and one at
					// level 3 fails (6).
					plus = (byte)(GetAllLevelCount (leafs) - GetLevelCount (pg) + 1);
				}
				
				// 付け替え先の階層判定

				byte levCount = GetLevelCount (a);

				if (plus + levCount > 5) return;

				list.Add (a);
			});

			return list;
		}

		/// <summary>
		/// Recursive: each direct child is followed by its own descendants, so the result is in
		/// depth-first pre-order.
		/// </summary>
		public PresetGroup[] GetAllLeafs(PresetGroup pg)
		{
			List<PresetGroup> list = new List<PresetGroup> ();

			foreach (PresetGroup a in groups) {
				if (a.group.ownerId == pg.group.id) {
					list.Add (a);
					list.AddRange (GetAllLeafs (a));
				}
			}

			return list.ToArray();
		}

		public bool IsOwner(PresetGroup child, PresetGroup owner)
		{
			List<PresetGroup> ownerList = GetOwners (child);

			foreach (PresetGroup a in ownerList) {
				if (a.group.id == owner.group.id) return true;
			}

			return false;
		}

		/// <summary>
		/// Rebuilds groups in the order of the given id strings, comparing them as text with
		/// group.id.ToString(); groups whose id is not in the list are left out of the new list.
		/// </summary>
		public void SortGroup(List<string> list)
		{
			List<PresetGroup> nList = new List<PresetGroup> ();

			foreach (string id in list) {
				foreach (PresetGroup pg in groups) {
					if (pg.group.id.ToString () == id) {
						nList.Add (pg);
						break;
					}
				}
			}

			groups = nList;
		}

		/// <summary>
		/// Returns the maximum level among the given groups, never below 1; the parameter hides the
		/// groups field.
		/// </summary>
		private byte GetAllLevelCount(List<PresetGroup> groups)
		{
			byte maxLevCount = 1;

			groups.ForEach (a => {
				byte levCount = GetLevelCount (a);

				if (levCount > maxLevCount) {
					maxLevCount = levCount;
				}
			});

			return maxLevCount;
		}

		/// <summary>
		/// Counts levels from the top: ownerId 0, or an owner that is not found, counts as level 1,
		/// and each parent adds one. For example, A (ownerId 0) is 1, B under A is 2 and C under B
		/// is 3.
		/// </summary>
		private byte GetLevelCount(PresetGroup a)
		{
			if (a.group.ownerId == 0) return 1;

			PresetGroup pgOwner = GetGroup(a.group.ownerId);

			if (pgOwner == null) return 1;

			return (byte)(GetLevelCount(pgOwner) + 1);
		}

        /// <summary>
        /// Returns false when there is no owner; otherwise checks every formula of every child
        /// layout in the owner's layout list and stops at the first one that references groupId.
        /// </summary>
        public bool IsUsedByFormula(int groupId)
        {
            if (owner == null) return false;

            List<Layout> layouts = owner.GetLayoutList().layouts;

            foreach (Layout layout in layouts) {
                List<ChildLayout> childLayouts = layout.childLayouts;
                foreach (ChildLayout child in childLayouts) {
                    foreach (var f in child.formulas) {
                        if (IsUsedGroupByFormula(f.Value, groupId, this, owner.comNumberRingManager, child)) return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Parses f with the group and ring managers and returns true when any item has a
        /// preset-group right side whose rightValueEx parses to groupId; a formula that does not
        /// parse, or a non-numeric value, counts as no reference.
        /// </summary>
        public static bool IsUsedGroupByFormula(string f, int groupId, PresetGroupManager pgm, ComNumberRingManager cnrm, ChildLayout clyt = null)
        {
            Formula formula = Formula.FromFormulaString(f, pgm, cnrm, clyt);

            if (formula != null) {
                int id;

                foreach (var i in formula.items) {
                    if (i.rightType == FormulaItemRightTypeEnum.Special_PresetGroup) {
                        if (int.TryParse(i.rightValueEx, out id)) {
                            if (id == groupId) return true;
                        }
                    }
                }
            }

            return false;
        }

		#endregion
		/// <summary>
		/// Returns the lowest free id from 1 to 999: with ids {1, 2, 4} it returns 3, and 0 means
		/// every id is taken.
		/// </summary>
		public int GetAId()
		{
			for (int i = 1; i <= 999; i++) {
				bool exist = false;

				foreach (PresetGroup pg in groups) {
					if (pg.group.id == i) {
						exist = true;
						break;
					}
				}

				if (!exist) {
					return i;
				}
			}

			return 0;
		}

		/// <summary>
		/// Appends to the fixed prefix the lowest number from 1 that is not already used as a
		/// caption, and falls back to the bare prefix if the loop runs out.
		/// </summary>
		public string GetAName()
		{
			for (uint i = 1; i < 999999; i++) {
				bool exist = false;

				string text = "分類" + i.ToString ();

				foreach (PresetGroup pg in groups) {
					if (pg.group.caption == text) {
						exist = true;
						break;
					}
				}

				if (!exist) {
					return text;
				}
			}

			return "分類";
		}

		public List<PresetGroup> GetSystemGroups(DataSystemEnum dse)
		{
			List<PresetGroup> list = new List<PresetGroup> ();

			foreach (PresetGroup pg in groups) {
				if (pg.group.system == dse) {
					list.Add (pg);
				}
			}

			return list;
		}
	}
}
