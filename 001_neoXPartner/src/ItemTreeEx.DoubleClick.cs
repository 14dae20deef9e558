/*
 * Exposes the tree's isDClick field as the read-write property nodeDBClick.
 */
namespace neoXPartner
{
    public partial class ItemTreeEx : CheckControl, IUIAppColorSet
    {
        /// <summary>
        /// 項目ノードがダブルクリックされた（保留中の名前編集を始めない）
        /// </summary>
        public bool nodeDBClick
        {
            get { return isDClick; }
            set { isDClick = value; }
        }
    }
}
