/*
 * Holds the filter settings that decide which layout items appear in the item list of the detail
 * settings screen, and applies them through IsItemView. The settings can be cloned with
 * Copy/CopyTo, compared with Equals, and saved or restored as a length-prefixed block through
 * UndoWrite/UndoRead. The dependency filter reads the parentItems and childItems lists, which only
 * ResetUseItems fills. Those lists are not copied, compared or serialized, so ResetUseItems must
 * run for the current layout before IsItemView relies on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 集團明細画面項目の絞込み条件
    /// </summary>
    public class ChildLayoutItemViewOption:IUndoWrite, IDisposable
    {
        /// <summary>
        /// Builds a fresh instance and fills it through CopyTo. The new object gets its own
        /// collapseRootList holding the same strings. Its parentItems and childItems start empty,
        /// so the clone needs ResetUseItems before its dependency filter can match anything.
        /// </summary>
        public ChildLayoutItemViewOption Copy()
        {
            ChildLayoutItemViewOption at = new ChildLayoutItemViewOption();
            this.CopyTo(at);
            return at;
        }
        public void CopyTo(ChildLayoutItemViewOption op)
        {
            op.isAllItems = this.isAllItems;
            op.isDataSource = this.isDataSource;
            op.source = this.source;
            op.isChange = this.isChange;
            op.isChangeKey = this.isChangeKey;
            op.isChangeFormula = this.isChangeFormula;
            op.isChangeCall = this.isChangeCall;
            op.isUseItem = this.isUseItem;
            op.itemId = this.itemId;
            op.useStatus = this.useStatus;
            // The target list is cleared before AddRange; without this, entries already in the
            // target would survive next to the copied ones.
            op.collapseRootList.Clear();
            op.collapseRootList.AddRange(this.collapseRootList);
        }

        /// <summary>
        /// Reference equality returns early. Otherwise every filter field must match, and
        /// collapseRootList is compared by size plus membership. The derived parentItems and
        /// childItems lists take no part in the comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            ChildLayoutItemViewOption op = obj as ChildLayoutItemViewOption;
            if (op == null) return false;
            if (op.isAllItems != this.isAllItems) return false;
            if (op.isDataSource != this.isDataSource) return false;
            if (op.source != this.source) return false;
            if (op.isChange != this.isChange) return false;
            if (op.isChangeCall != this.isChangeCall) return false;
            if (op.isChangeKey != this.isChangeKey) return false;
            if (op.isChangeFormula != this.isChangeFormula) return false;
            if (op.isUseItem != this.isUseItem) return false;
            if (op.itemId != this.itemId) return false;
            if (op.useStatus != this.useStatus) return false;
            // Order is ignored: with equal counts, each entry of this list only has to appear
            // somewhere in the other, so ["a","b"] equals ["b","a"].
            if (op.collapseRootList.Count != this.collapseRootList.Count) return false;
            foreach (var c in this.collapseRootList)
            {
                if (!op.collapseRootList.Contains(c)) return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        /// <summary>
        /// Copied, compared and serialized with the other settings, but IsItemView never reads it.
        /// </summary>
        public List<string> collapseRootList = new List<string>();

        /// <summary>
        /// すべて
        /// </summary>
        public bool isAllItems = true;
        /// <summary>
        /// データソースにて絞込むか
        /// </summary>
        public bool isDataSource = false;
        /// <summary>
        /// データソース
        /// </summary>
        public DataSource source = DataSource.None;

        /// <summary>
        /// 入力データが変わるか
        /// </summary>
        public bool isChange = false;
        /// <summary>
        /// キーボードにて変更
        /// </summary>
        public bool isChangeKey = false;
        /// <summary>
        /// Callにて変更
        /// </summary>
        public bool isChangeCall = false;
        /// <summary>
        /// 計算式にて変更
        /// </summary>
        public bool isChangeFormula = false;
        /// <summary>
        /// 依存する項目の指定
        /// </summary>
        public bool isUseItem = false;
        /// <summary>
        /// 依存する項目
        /// </summary>
        public string itemId = "";
        /// <summary>
        /// 依存項目の選択状態
        /// </summary>
        public enum UseItemType
        {
            /// <summary>
            /// 依存性あり
            /// </summary>
            All,
            /// <summary>
            /// 依存元のみ
            /// </summary>
            Parent,
            /// <summary>
            /// 依存先のみ
            /// </summary>
            Child,
        }
        /// <summary>
        /// 絞り込みの条件に影響する内容
        /// </summary>
        public UseItemType useStatus = UseItemType.All;

        /// <summary>
        /// 親項目の対象リスト
        /// </summary>
        List<string> parentItems = new List<string>();
        /// <summary>
        /// 子要素の対象リスト
        /// </summary>
        List<string> childItems = new List<string>();


        /// <summary>
        /// じゃんけん明細設定画面、入力項目一覧に表示されるか
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool IsItemView(LayoutItemBase item)
        {
            // An item without an owning layout is hidden even when isAllItems is set, because this
            // check runs first.
            if (item.owner == null) return false;
            // When isAllItems is set, every later filter is skipped.
            if (isAllItems) return true;
            ChildLayout clyt = item.owner;
            // Each enabled filter below can only reject an item, so the filters combine as AND.
            if (isDataSource)
            {
                // DataSource is tested as bit flags: the item passes when it shares at least one
                // bit with source.
                if ((item.itemBase.dataSource & source) == DataSource.None) return false;
            }
            if (isChange)
            {
                // The three change kinds combine as OR. If isChange is set but none of
                // isChangeKey, isChangeCall or isChangeFormula is set, ok stays false and every
                // item is hidden.
                bool ok = false;
                if (isChangeKey)
                {
                    if (item.IsInputProperty(InputProperty.ModifyByKey))
                    {
                        ok = true;
                    }
                }
                if (isChangeCall)
                {
                    if (item.IsInputProperty(InputProperty.ModifyWhenCall))
                    {
                        ok = true;
                    }
                }
                if (isChangeFormula)
                {
                    // The item counts as formula-changed when the layout's formulas map has an
                    // entry under the item's formulaTempInputData key.
                    if (clyt.formulas.ContainsKey(item.itemBase.formulaTempInputData))
                    {
                        ok = true;
                    }
                }
                if (!ok) return false;
            }
            if (isUseItem)
            {
                // If itemId is not an item of this layout, the dependency filter is skipped and
                // does not hide anything.
                if (clyt.items.Contains(itemId))
                {
                    if (useStatus == UseItemType.All)
                    {
                        // All keeps an item found in either list. Parent and Child below each test
                        // a single list.
                        if (!parentItems.Contains(item.itemBase.id) && !childItems.Contains(item.itemBase.id))
                            return false;
                    }
                    if (useStatus == UseItemType.Parent)
                    {
                        if (!parentItems.Contains(item.itemBase.id))
                            return false;
                    }
                    if (useStatus == UseItemType.Child)
                    {
                        if (!childItems.Contains(item.itemBase.id))
                            return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 子要素対象リストの設定
        /// </summary>
        /// <param name="clyt"></param>
        public void ResetUseItems(ChildLayout clyt)
        {
            // Both lists are cleared first, so an itemId missing from the layout leaves them empty
            // instead of holding results for a previous item.
            parentItems.Clear();
            childItems.Clear();
            if (clyt.items.Contains(itemId))
            {
                LayoutItemBase item = clyt.items[itemId];
                List<LayoutItemBase> chLst = clyt.GetDataSrouceItem(item);
                chLst.ForEach((it) =>
                {
                    childItems.Add(it.itemBase.id);
                });
                List<LayoutItemBase> paLst = clyt.GetParentItem(item);
                paLst.ForEach((it) =>
                {
                    parentItems.Add(it.itemBase.id);
                });
            }
        }

        #region Dispose
        /// <summary>
        /// Managed, UnManaged resource Free
        /// </summary>
        public void Dispose()
        {

        }
        #endregion
        #region serialize
        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            // Reads the byte length written by UndoWrite and passes it, with the outer buffer, to
            // MakeAPartnerBuffer, which supplies the buffer the fields are read from.
            int len = read.ReadInt();
            var pb = PartnerBuffer.MakeAPartnerBuffer(read, len, false);
            {
                // Fields must be read in exactly the order UndoWrite writes them. Note that
                // isChangeCall comes before isChangeKey here.
                isAllItems = pb.ReadBool();
                isDataSource = pb.ReadBool();
                source = (DataSource)pb.ReadInt();
                isChange = pb.ReadBool();
                isChangeCall = pb.ReadBool();
                isChangeKey = pb.ReadBool();
                isChangeFormula = pb.ReadBool();
                isUseItem = pb.ReadBool();
                // itemId is stored as a fixed 4-wide ASCII field on both sides.
                itemId = pb.ReadAsciiString(4);
                useStatus = (UseItemType)pb.ReadInt();
                int num = pb.ReadInt();
                collapseRootList.Clear();
                for (int i = 0; i < num; i++)
                {
                    collapseRootList.Add(pb.ReadString(et, 32));
                }
            }
            pb.Dispose();
        }
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            // Fields go into a temporary buffer first, so that its length can be written ahead of
            // the data and UndoRead knows how many bytes the block spans.
            var pb = PartnerBuffer.MakeAPartnerBuffer();
            {
                pb.WriteBool(isAllItems);
                pb.WriteBool(isDataSource);
                pb.WriteInt((int)source);
                pb.WriteBool(isChange);
                pb.WriteBool(isChangeCall);
                pb.WriteBool(isChangeKey);
                pb.WriteBool(isChangeFormula);
                pb.WriteBool(isUseItem);
                pb.WriteAsciiString(itemId, 4);
                pb.WriteInt((int)useStatus);

                pb.WriteInt(collapseRootList.Count);
                collapseRootList.ForEach((r) =>
                {
                    pb.WriteString(r, et, 32);
                });
            }

            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }
        #endregion
    }
}
