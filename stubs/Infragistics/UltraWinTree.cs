// Stand-in for the Infragistics WinForms controls: UltraTree built on TreeView (keyed nodes, selection, node images).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    /// <summary>
    /// Mimics the UltraTree API on a WinForms TreeView: a node's key is its TreeNode name,
    /// selection is the TreeView's single SelectedNode, and a node's appearance image goes into the
    /// tree's ImageList under a key made from the image object's identity hash.
    /// </summary>
    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);

    public class SelectEventArgs : EventArgs { }

    public class TreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly TreeNodeCollection nodes;
        internal TreeNodesCollection(TreeNodeCollection nodes) { this.nodes = nodes; }

        public int Count { get { return nodes.Count; } }
        public UltraTreeNode this[int index] { get { return (UltraTreeNode)nodes[index]; } }
        public UltraTreeNode Add(UltraTreeNode node) { nodes.Add(node); return node; }
        public void Insert(int index, UltraTreeNode node) { nodes.Insert(index, node); }

        public UltraTreeNode Insert(int index, string key, string text)
        {
            UltraTreeNode n = new UltraTreeNode(key, text);
            nodes.Insert(index, n);
            return n;
        }

        public void Remove(UltraTreeNode node) { nodes.Remove(node); }
        public void RemoveAt(int index) { nodes.RemoveAt(index); }

        public IEnumerator<UltraTreeNode> GetEnumerator()
        {
            for (int i = 0; i < nodes.Count; i++) yield return (UltraTreeNode)nodes[i];
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    // The tree selects one node at a time, so this holds the selected node or nothing.
    public class SelectedNodesCollection
    {
        private readonly UltraTree tree;
        internal SelectedNodesCollection(UltraTree tree) { this.tree = tree; }

        public int Count { get { return tree.SelectedNode is UltraTreeNode ? 1 : 0; } }

        public UltraTreeNode this[int index]
        {
            get
            {
                UltraTreeNode n = tree.SelectedNode as UltraTreeNode;
                if (n == null || index != 0) throw new ArgumentOutOfRangeException("index");
                return n;
            }
        }

        public void Clear() { tree.SelectedNode = null; }
    }

    public class Override
    {
        internal Override(UltraTreeNode node)
        {
            NodeAppearance = new Appearance();
            // Only the Image of NodeAppearance reaches the node in this stub; colors, fonts and
            // alignment set there are stored but never drawn, unlike Infragistics, which renders
            // them.
            NodeAppearance.Changed += (s, e) => node.ApplyImage(NodeAppearance.Image);
        }

        public Appearance NodeAppearance { get; }
    }

    public class UltraTreeNode : TreeNode
    {
        private TreeNodesCollection nodes;
        private Override nodeOverride;

        public UltraTreeNode(string key, string text) : base(text) { Name = key; }

        public string Key { get { return Name; } }
        public new TreeNodesCollection Nodes { get { return nodes ?? (nodes = new TreeNodesCollection(base.Nodes)); } }
        public new UltraTreeNode Parent { get { return base.Parent as UltraTreeNode; } }
        public Override Override { get { return nodeOverride ?? (nodeOverride = new Override(this)); } }

        public bool Selected
        {
            get { return TreeView != null && TreeView.SelectedNode == this; }
            set
            {
                if (TreeView == null) return;
                if (value) TreeView.SelectedNode = this;
                else if (TreeView.SelectedNode == this) TreeView.SelectedNode = null;
            }
        }

        internal void ApplyImage(Image image)
        {
            UltraTree tree = TreeView as UltraTree;
            // A node not yet in an UltraTree drops the image here and never gets it later, unlike
            // Infragistics, where the appearance stays with the node.
            if (tree == null) return;
            string key = image == null ? UltraTree.BlankKey : tree.ImageKeyOf(image);
            ImageKey = key;
            SelectedImageKey = key;
        }
    }

    public class UltraTree : TreeView
    {
        internal const string BlankKey = "blank";
        private readonly TreeNodesCollection nodes;

        public UltraTree()
        {
            nodes = new TreeNodesCollection(base.Nodes);
            SelectedNodes = new SelectedNodesCollection(this);
        }

        public new TreeNodesCollection Nodes { get { return nodes; } }
        public SelectedNodesCollection SelectedNodes { get; }
        public bool AllowAutoDragScrolling { get; set; }

        // Setting a node makes it the selected one; clearing it leaves the selection as it is.
        public UltraTreeNode ActiveNode
        {
            get { return SelectedNode as UltraTreeNode; }
            set { if (value != null) SelectedNode = value; }
        }

        public new event AfterNodeSelectEventHandler AfterSelect;

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            AfterSelect?.Invoke(this, new SelectEventArgs());
        }

        public UltraTreeNode GetNodeByKey(string key)
        {
            TreeNode[] found = base.Nodes.Find(key, true);
            return found.Length > 0 ? found[0] as UltraTreeNode : null;
        }

        public UltraTreeNode GetNodeFromPoint(Point point) { return GetNodeAt(point) as UltraTreeNode; }

        internal string ImageKeyOf(Image image)
        {
            if (ImageList == null)
            {
                ImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
                ImageList.Images.Add(BlankKey, new Bitmap(16, 16));
                ImageIndex = 0;
                SelectedImageIndex = 0;
            }
            string key = "i" + RuntimeHelpers.GetHashCode(image);
            if (!ImageList.Images.ContainsKey(key)) ImageList.Images.Add(key, image);
            return key;
        }
    }
}
