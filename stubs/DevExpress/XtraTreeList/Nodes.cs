// Stand-in for the commercial grid library (see README): nodes, node lists and the nodes iterator.
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        internal readonly Dictionary<TreeListColumn, object> values = new Dictionary<TreeListColumn, object>();
        internal bool expanded;
        internal bool expanding;
        private bool hasChildren;
        private bool visible = true;

        public TreeListNode(int id, TreeListNodes owner)
        {
            Id = id;
            Owner = owner;
            TreeList = owner.TreeList;
            Nodes = new TreeListNodes(TreeList, this);
        }

        public int Id { get; private set; }
        public TreeList TreeList { get; private set; }
        public TreeListNodes Nodes { get; private set; }
        internal TreeListNodes Owner { get; set; }
        public TreeListNode ParentNode { get { return Owner.ParentNode; } }
        public object Tag { get; set; }
        public int ImageIndex { get; set; }
        public int SelectImageIndex { get; set; }

        public TreeListNode RootNode
        {
            get
            {
                TreeListNode node = this;
                while (node.ParentNode != null) node = node.ParentNode;
                return node;
            }
        }

        public int Level { get { return ParentNode == null ? 0 : ParentNode.Level + 1; } }

        /// <summary>
        /// True when the node has children, or when the flag was set to show the expand button
        /// before any child is added.
        /// </summary>
        public bool HasChildren
        {
            get { return Nodes.Count > 0 || hasChildren; }
            set { hasChildren = value; TreeList.LayoutChanged(); }
        }

        public bool HasAsParent(TreeListNode parentNode)
        {
            for (TreeListNode node = ParentNode; node != null; node = node.ParentNode)
                if (node == parentNode) return true;
            return false;
        }

        public bool Expanded
        {
            get { return expanded; }
            set { TreeList.ChangeExpanded(this, value); }
        }

        public void ExpandAll()
        {
            TreeList.BeginUpdate();
            Expanded = true;
            foreach (TreeListNode child in Nodes) child.ExpandAll();
            TreeList.EndUpdate();
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value) return;
                visible = value;
                TreeList.NodesChanged();
            }
        }

        /// <summary>
        /// The column is a TreeListColumn, its absolute index or its field name.
        /// </summary>
        public object GetValue(object columnID)
        {
            TreeListColumn column = TreeList.Columns.Find(columnID);
            object value;
            return column != null && values.TryGetValue(column, out value) ? value : null;
        }

        public void SetValue(object columnID, object value)
        {
            TreeListColumn column = TreeList.Columns.Find(columnID);
            if (column == null) return;
            values[column] = value;
            TreeList.OnCellValueChanged(this, column);
        }

        public object this[object columnID]
        {
            get { return GetValue(columnID); }
            set { SetValue(columnID, value); }
        }
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> list = new List<TreeListNode>();

        public TreeListNodes(TreeList treeList, TreeListNode parentNode)
        {
            TreeList = treeList;
            ParentNode = parentNode;
        }

        public TreeList TreeList { get; private set; }
        public TreeListNode ParentNode { get; private set; }
        public int Count { get { return list.Count; } }

        public TreeListNode this[int index]
        {
            get { return index >= 0 && index < list.Count ? list[index] : null; }
        }

        public int IndexOf(TreeListNode node)
        {
            return list.IndexOf(node);
        }

        public void Remove(TreeListNode node)
        {
            if (list.Contains(node)) TreeList.DeleteNode(node);
        }

        internal void AddNode(TreeListNode node)
        {
            InsertNode(list.Count, node);
        }

        internal void InsertNode(int index, TreeListNode node)
        {
            list.Insert(index, node);
            node.Owner = this;
        }

        internal void RemoveNode(TreeListNode node)
        {
            list.Remove(node);
        }

        internal void ClearNodes()
        {
            list.Clear();
        }

        internal void Sort(Comparison<TreeListNode> comparison)
        {
            // A stable sort, so equal nodes keep their order.
            List<TreeListNode> sorted = new List<TreeListNode>(list);
            int[] order = new int[sorted.Count];
            for (int i = 0; i < order.Length; i++) order[i] = i;
            Array.Sort(order, (a, b) =>
            {
                int result = comparison(sorted[a], sorted[b]);
                return result != 0 ? result : a.CompareTo(b);
            });
            list.Clear();
            foreach (int i in order) list.Add(sorted[i]);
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

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    /// <summary>
    /// Only Execute exists in this stub, so the iterator always visits every node. The library's
    /// operation also has NeedsVisitChildren and CanContinueIteration, which can skip a subtree or
    /// stop the walk.
    /// </summary>
    public abstract class TreeListOperation
    {
        public abstract void Execute(TreeListNode node);
    }

    public class TreeListNodesIterator
    {
        private readonly TreeList treeList;

        public TreeListNodesIterator(TreeList treeList)
        {
            this.treeList = treeList;
        }

        /// <summary>
        /// Visits every node, parents before their children, in list order.
        /// </summary>
        public void DoOperation(TreeListOperation operation)
        {
            DoOperation(operation.Execute);
        }

        internal void DoOperation(Action<TreeListNode> action)
        {
            Visit(treeList.Nodes, action);
        }

        private static void Visit(TreeListNodes nodes, Action<TreeListNode> action)
        {
            foreach (TreeListNode node in new List<TreeListNode>(nodes))
            {
                action(node);
                Visit(node.Nodes, action);
            }
        }
    }
}
