// Stand-in for the commercial grid library (see README): the selected nodes.
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    /// <summary>
    /// One node at a time unless OptionsSelection.MultiSelect is on.
    /// </summary>
    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        private readonly TreeList treeList;
        private readonly List<TreeListNode> list = new List<TreeListNode>();

        public TreeListMultiSelection(TreeList treeList)
        {
            this.treeList = treeList;
        }

        public int Count { get { return list.Count; } }

        public TreeListNode this[int index]
        {
            // In this stub, an index outside the list gives null instead of throwing.
            get { return index >= 0 && index < list.Count ? list[index] : null; }
        }

        public void Add(TreeListNode node)
        {
            if (node == null || list.Contains(node)) return;
            if (!treeList.OptionsSelection.MultiSelect) list.Clear();
            list.Add(node);
            treeList.Invalidate();
        }

        public void Remove(TreeListNode node)
        {
            if (list.Remove(node)) treeList.Invalidate();
        }

        public bool Contains(TreeListNode node)
        {
            return list.Contains(node);
        }

        public void Clear()
        {
            list.Clear();
            treeList.Invalidate();
        }

        /// <summary>
        /// Drops the node, or every node for null, without repainting.
        /// </summary>
        internal void RemoveSilently(TreeListNode node)
        {
            if (node == null) list.Clear();
            else list.Remove(node);
        }

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
