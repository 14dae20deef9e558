using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Node of the item tree. key is the item id (or the group text for a heading), displayText
    /// is what the owner-drawn tree shows.
    /// </summary>
    public class ItemTreeNode : TreeNode
    {
        public string key = "";
        public string displayText = "";
    }
}
