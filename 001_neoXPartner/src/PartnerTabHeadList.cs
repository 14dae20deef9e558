/*
 * Keeps tab heads in order while also letting each be found by its key, with every head storing
 * its own position in its index field. Most changes go to the base list first, then the key
 * dictionary is patched or rebuilt and the index fields are renumbered. ResetTabs is raised last,
 * once both are back in step with the list. The dictionary and the index fields are the shared
 * state each mutating method has to keep consistent.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    public class PartnerTabHeadList : List<PartnerTabHead>
    {
        /// <summary>
        /// Maps keys to heads. It must hold the same keys as the list, because the indexer and
        /// every duplicate check read only this dictionary.
        /// </summary>
        private Dictionary<string, PartnerTabHead> m_dic = new Dictionary<string, PartnerTabHead>();

        public PartnerTabHeadList()
        {
        }
        /// <summary>
        /// Gives null for an unknown key instead of throwing, and the add and insert methods use
        /// that null to spot duplicates.
        /// </summary>
        public PartnerTabHead this[string key]
        {
            get
            {
                if (m_dic.ContainsKey(key)) return m_dic[key];
                else return null;
            }
        }
        public event EventHandler ResetTabs;
        /// <summary>
        /// Builds a head from the text and colors and passes it to the checking Add below, so a key
        /// already present makes this call do nothing.
        /// </summary>
        public void Add(string key, string text, System.Drawing.Color flag1, System.Drawing.Color flag2, System.Drawing.Color backColor1, System.Drawing.Color backColor2, System.Drawing.Color foreColor1, System.Drawing.Color foreColor2, bool isButton = false)
        {
            PartnerTabHead head = new PartnerTabHead();
            head.text = text;
            head.key = key;
            head.headerFlagColor1 = flag1;
            head.headerFlagColor2 = flag2;
            head.headerBackColor1 = backColor1;
            head.headerBackColor2 = backColor2;
            head.headerForeColor1 = foreColor1;
            head.headerForeColor2 = foreColor2;
            head.isButton = isButton;
            this.Add(head);
        }
        /// <summary>
        /// A duplicate key returns at once, without adding the head or raising ResetTabs.
        /// </summary>
        public new void Add(PartnerTabHead head)
        {
            if (this[head.key] != null)
            {
                return;
            }
            base.Add(head);
            m_dic.Add(head.key, head);
            // Appending puts the head last, so only its own index needs setting: adding to a list
            // of 3 heads gives it index 3.
            head.index = this.Count - 1;
            if (this.ResetTabs != null) {
                this.ResetTabs(this, new EventArgs());
            }
        }
        public new void Insert(int index, PartnerTabHead head)
        {
            if (this[head.key] != null)
            {
                return;
            }
            
            base.Insert(index, head);
            m_dic.Add(head.key, head);
            // Every head after the insert point moves up one, so all indexes are renumbered.
            // Inserting at 1 into [a, b] gives a=0, new=1, b=2.
            this.ResetIndex();
            if (this.ResetTabs != null)
            {
                this.ResetTabs(this, new EventArgs());
            }
        }

        public new void AddRange(IEnumerable<PartnerTabHead> collection)
        {
            HashSet<string> seen = new HashSet<string>();
            foreach (PartnerTabHead head in collection)
            {
                // One existing key cancels the whole batch, so nothing is added. A key repeated
                // within the batch itself cancels it the same way.
                if (this[head.key] != null || !seen.Add(head.key))
                {
                    return;
                }
            }
            base.AddRange(collection);
            // The dictionary is rebuilt from the whole list rather than extended head by head.
            this.ResetDic();
            this.ResetIndex();
            if (this.ResetTabs != null) {
                this.ResetTabs(this, new EventArgs());
            }
        }

        /// <summary>
        /// Called after any change that can shift positions, so that index always equals the head's
        /// place in the list.
        /// </summary>
        private void ResetIndex()
        {
            for (int i = 0; i < this.Count; i++)
            {
                base[i].index = i;
            }
        }
        public new void Remove(PartnerTabHead head)
        {
            m_dic.Remove(head.key);
            base.Remove(head);
            this.ResetIndex();
            if (this.ResetTabs != null)
            {
                this.ResetTabs(this, new EventArgs());
            }
        }

        public new void RemoveAt(int index)
        {
            m_dic.Remove(base[index].key);
            base.RemoveAt(index);
            this.ResetIndex();
            if (this.ResetTabs != null)
            {
                this.ResetTabs(this, new EventArgs());
            }
        }

        public new void Clear()
        {
            base.Clear();
            m_dic.Clear();
            if (this.ResetTabs != null)
            {
                this.ResetTabs(this, new EventArgs());
            }
        }
        public new void Reverse()
        {
            base.Reverse();
            this.ResetIndex();
            if (this.ResetTabs != null)
            {
                this.ResetTabs(this, new EventArgs());
            }
        }
        public new void RemoveRange(int start, int end)
        {
            // List.RemoveRange reads its second argument as a count, so (2, 3) removes the heads
            // at positions 2, 3 and 4.
            base.RemoveRange(start, end);
            this.ResetDic();
            this.ResetIndex();
            if (this.ResetTabs != null)
            {
                this.ResetTabs(this, new EventArgs());
            }
        }

        public new void InsertRange(int index, IEnumerable<PartnerTabHead> collection)
        {
            // Any key already present cancels the whole insert, and nothing is added.
            foreach (PartnerTabHead head in collection)
            {
                if (this[head.key] != null)
                {
                    return;
                }
            }
            base.InsertRange(index, collection);
            this.ResetDic();
            this.ResetIndex();
            if (this.ResetTabs != null)
            {
                this.ResetTabs(this, new EventArgs());
            }
        }

        public new int RemoveAll(Predicate<PartnerTabHead> match)
        {
            // The count of removed heads is kept and returned after the index fields and
            // dictionary are refreshed.
            int result = base.RemoveAll(match);
            this.ResetIndex();
            this.ResetDic();
            if (this.ResetTabs != null)
            {
                this.ResetTabs(this, new EventArgs());
            }
            return result;
        }

        private void ResetDic()
        {
           m_dic.Clear();
            foreach (PartnerTabHead head in this)
            {
                m_dic.Add(head.key, head);
            }
        }
        /// <summary>
        /// For an unknown key the text stays unchanged, but ResetTabs is still raised.
        /// </summary>
        public void SetTabText(string key, string newText) {
            if (m_dic.ContainsKey(key))
            {
                m_dic[key].text = newText;
            }
            if (this.ResetTabs != null)
            {
                this.ResetTabs(this, new EventArgs());
            }
        }
    }
}
