/*
 * Keeps items in a list that holds their order, with a dictionary mapping string keys to the same
 * items, so callers can read by position or by key and enumerate in list order. Add, Insert and
 * Remove update both stores together. Storing under an existing key first removes that key's old
 * item from the list.
 */
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>To be used if someone need key list class</summary>
    public class KeyItemList<T> : IEnumerable<T> where T: class
    {
        private List<T> items = new List<T>();
        private Dictionary<string, T> dics = new Dictionary<string, T>();

        public System.Collections.Generic.IEnumerator<T> GetEnumerator()
        {
            foreach (T x in items)
                yield return x;
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public int Count { get { return items.Count; } }
        public T this[int pos] { get { return items[pos]; } }
        /// <summary>
        /// The setter goes through Add, so assigning to an existing key moves it to the end: with
        /// keys a, b, setting this["a"] gives the order b, a.
        /// </summary>
        public T this[string key] { get { return dics[key]; } set { T v = value; Add(key, v); } }

        public void Add(string key, T item)
        {
            if (dics.ContainsKey(key))
            {
                T id = dics[key];
                // List.Remove drops the first equal entry, keeping one list entry per key.
                items.Remove(id);
            }
            dics[key] = item;
            items.Add(item);
        }

        public void Insert(int pos, string key, T item)
        {
            if (dics.ContainsKey(key))
            {
                T id = dics[key];
                items.Remove(id);
            }
            dics[key] = item;
            // The old item is already gone, so pos counts positions in the shorter list.
            items.Insert(pos, item);
        }

        public void Remove(string key)
        {
            if (dics.ContainsKey(key))
            {
                T id = dics[key];
                items.Remove(id);
                dics.Remove(key);
            }
        }

        public void RemoveAt(int pos)
        {
            T t = items[pos];
            items.RemoveAt(pos);
            // Finding the key needs a scan over every pair; since T is a class, == compares
            // references, and only the first matching key is removed.
            if (dics.ContainsValue(t))
            {
                string ki = "";
                foreach (KeyValuePair<string, T> keyValue in dics)
                {
                    if (keyValue.Value == t)
                    {
                        ki = keyValue.Key;
                        break;
                    }
                }

                if (!string.IsNullOrEmpty(ki))
                {
                    dics.Remove(ki);
                }
            }
        }

        public void Clear()
        {
            items.Clear();
            dics.Clear();
        }

        public bool Contains(string key)
        {
            return dics.ContainsKey(key);
        }
    }
}
