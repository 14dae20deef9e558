/*
 * Keeps LayoutItemBase objects in an ordered list and in a dictionary keyed by itemBase.id, so
 * items can be reached by position or by id. Every mutator updates both stores together, and when
 * IsReadOnly is set each one returns without changing anything. Dispose disposes every held item
 * and empties both stores. CopyTo and Copy put the same item references into another collection
 * instead of cloning them. Enumeration, ForEach and ToArray all read the list, so they follow
 * insertion order.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    public class LayoutItemBaseCollection : IDisposable, IList<LayoutItemBase>
    {
        /// <summary>
        /// Holds the order and may contain several items with the same id.
        /// </summary>
        private List<LayoutItemBase> list = new List<LayoutItemBase>();
        /// <summary>
        /// Maps an id to the item stored last under it, so a duplicate id replaces the earlier
        /// dictionary entry while both stay in the list.
        /// </summary>
        private Dictionary<string, LayoutItemBase> dict = new Dictionary<string, LayoutItemBase>();

        /// <summary>
        /// Lets Dispose run its work once; CopyTo clears it on the target so that collection can be
        /// filled and disposed again.
        /// </summary>
        private bool isDisposed = false;
        public bool IsReadOnly { set; get; } = false;

        /// <summary>
        /// 생성자
        /// </summary>
        public LayoutItemBaseCollection()
        {
        }

        /// <summary>
        /// 생성자
        /// </summary>
        public LayoutItemBaseCollection(LayoutItemBase[] items)
        {
            // Each item goes through Add, so both stores are filled, unless IsReadOnly has already
            // been set.
            for (int i = 0; i < items.Length; i++)
            {
                Add(items[i]);
            }
        }

        /// <summary>
        /// Scans the whole list and compares item.guid.guid, since the dictionary is keyed by id
        /// and cannot answer this lookup. An empty list is returned when nothing matches.
        /// </summary>
        public List<LayoutItemBase> GetList(string guid)
        {
            List<LayoutItemBase> items = new List<LayoutItemBase>();
            foreach (LayoutItemBase item in list)
            {
                if (item.guid.guid == guid)
                {
                    items.Add(item);
                }
            }
            return items;
        }

        #region Operator

        public LayoutItemBase this[int index] 
        { 
            set
            {
                if (IsReadOnly)
                    return;
                // The old item's id is removed from the dictionary before the new item is stored.
                dict.Remove(list[index].itemBase.id);
                list[index] = value;
                // The indexer assignment adds or replaces the entry, so it does not throw if
                // another item already has the same id.
                dict[value.itemBase.id] = value;
            }
            get => list[index];
        }
        public LayoutItemBase this[string id]
        {
            get
            {
                // Unknown ids return null instead of throwing, and Contains(string) and
                // Remove(string) depend on that.
                if (dict.ContainsKey(id))
                    return dict[id];
                else
                    return null;
            }
        }

        /// <summary>
        /// 같은지 비교
        /// </summary>
        public override bool Equals(object obj)
        {
            // Returns true at once when obj is this same instance.
            if (base.Equals(obj))
                return true;

            LayoutItemBaseCollection col = obj as LayoutItemBaseCollection;
            if (col == null)
                return false;

            if (col.Count != Count)
                return false;

            // Compares items position by position, so two collections with the same items in a
            // different order are not equal.
            for (int i = 0; i < Count; i++)
            {
                if (col[i].Equals(this[i]) == false)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 같은 개체의 경우 동일한 해쉬코드를 반환
        /// </summary>
        public override int GetHashCode()
        {
            // Gives a reference-based hash, so two collections can be equal under Equals and still
            // return different hash codes.
            return base.GetHashCode();
        }

        public void CopyTo(LayoutItemBaseCollection col)
        {
            if (col.IsReadOnly)
                return;
            // Dispose also disposes the items the target held before the copy.
            col.Dispose();
            col.isDisposed = false;
            foreach (LayoutItemBase item in list)
            {
                // Items are shared, not cloned, so disposing either collection later disposes the
                // items both of them hold.
                col.Add(item);
            }
        }

        public LayoutItemBaseCollection Copy()
        {
            LayoutItemBaseCollection col = new LayoutItemBaseCollection();
            CopyTo(col);
            return col;
        }

        #endregion

        #region IList<LayoutItemBase>

        /// <summary>
        /// 개체의 개수
        /// </summary>
        public int Count
        {
            get => ((IList<LayoutItemBase>)list).Count;
        }

        /// <summary>
        /// 리소스를 해제하다.
        /// </summary>
        public void Dispose()
        {
            if (isDisposed)
                return;
            isDisposed = true;

            foreach (LayoutItemBase item in list)
            {
                // Each item is disposed before the stores are cleared.
                item.Dispose();
            }
            list.Clear();
            dict.Clear();
        }

        /// <summary>
        /// Indexof 
        /// </summary>
        public int IndexOf(LayoutItemBase item)
        {
            return list.IndexOf(item);
        }

        /// <summary>
        /// Insert 
        /// </summary>
        public void Insert(int index, LayoutItemBase item)
        {
            if (IsReadOnly)
                return;
            list.Insert(index, item);
            // The dictionary is written only after List.Insert succeeds, so an index out of range
            // throws and leaves both stores unchanged.
            dict[item.itemBase.id] = item;
        }

        /// <summary>
        /// RemoveAt
        /// </summary>
        public void RemoveAt(int index)
        {
            if (IsReadOnly)
                return;
            // An index out of range is ignored and does not throw.
            if (index >= 0 && index < list.Count)
            {
                dict.Remove(list[index].itemBase.id);
                list.RemoveAt(index);
            }
        }

        #endregion

        #region ICollection<LayoutItemBase>

        /// <summary>
        /// Add
        /// </summary>
        public void Add(LayoutItemBase item)
        {
            if (IsReadOnly)
                return;
            list.Add(item);
            dict[item.itemBase.id] = item;
        }

        /// <summary>
        /// Clear
        /// </summary>
        public void Clear()
        {
            // Unlike Dispose, Clear only empties the stores and does not dispose the items.
            if (IsReadOnly)
                return;
            list.Clear();
            dict.Clear();
        }

        /// <summary>
        /// contain item
        /// </summary>
        public bool Contains(LayoutItemBase item)
        {
            // Matches by id only, so another instance that has the same id counts as contained.
            return dict.ContainsKey(item.itemBase.id);
        }

        public bool Contains(string id)
        {
            return this[id] != null;
        }

        /// <summary>
        /// 배열로 카피
        /// </summary>
        public void CopyTo(LayoutItemBase[] array, int arrayIndex)
        {
            // arrayIndex is the start position in this list, and copying goes to array from index
            // 0. Example: with 5 items, arrayIndex 2 and an array of length 2, list[2] and list[3]
            // are copied and list[4] is not.
            if (arrayIndex < 0 || arrayIndex >= list.Count)
                return;
            for (int i = arrayIndex; i < list.Count; i++)
            {
                if (i - arrayIndex < array.Length)
                {
                    array[i - arrayIndex] = list[i];
                }
            }
        }

        /// <summary>
        /// Remove item
        /// </summary>        
        public bool Remove(LayoutItemBase item)
        {
            if (IsReadOnly)
                return false;
            // The dictionary entry is removed by id before the list scan, and only the first list
            // item with that id is removed.
            dict.Remove(item.itemBase.id);

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].itemBase.id == item.itemBase.id)
                {
                    list.RemoveAt(i);
                    break;
                }
            }
            // Returns true whenever the collection is not read-only, even if no item had that id.
            return true;
        }

        /// <summary>
        /// Remove item
        /// </summary>        
        public bool Remove(string id)
        {
            LayoutItemBase item = this[id];
            if (item == null)
                return false;
            return Remove(item);
        }
        #endregion

        #region IEnumerable<LayoutItemBase>

        /// <summary>
        /// Enumerator
        /// </summary>
        public IEnumerator<LayoutItemBase> GetEnumerator()
        {
            // Enumerates the underlying List directly, so changing the collection during the loop
            // makes List's enumerator throw InvalidOperationException.
            foreach (LayoutItemBase item in list)
            {
                yield return item;
            }
            yield break;
        }
        #endregion

        #region System.Collections.IEnumerable

        /// <summary>
        /// Enumerator
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region Other
        public LayoutItemBase[] ToArray()
        {
            return list.ToArray();
        }

        public void ForEach(Action<LayoutItemBase> value)
        {
            // Goes through the enumerator above, so an action that adds or removes items will
            // throw.
            foreach (LayoutItemBase itemBase in this)
            {
                value(itemBase);
            }
        }
        #endregion
    }
}
