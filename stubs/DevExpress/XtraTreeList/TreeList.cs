// Stand-in for the commercial grid library's tree list (see README): the data model part, written
// from this project's callers. Painting, hit testing and the mouse are in TreeList.View.cs, the
// column menu, column chooser, best fit and find panel in TreeList.Menu.cs.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList : Control, ISupportInitialize
    {
        private readonly TreeListColumnCollection columns;
        private readonly TreeListNodes nodes;
        private readonly Dictionary<int, TreeListNode> nodesById = new Dictionary<int, TreeListNode>();
        internal readonly List<TreeListColumn> visibleColumns = new List<TreeListColumn>();
        internal readonly List<TreeListColumn> sortedColumns = new List<TreeListColumn>();
        private List<TreeListNode> visibleNodes;
        private int nextNodeId;
        private int updateCount;
        private TreeListNode focusedNode;
        private TreeListColumn focusedColumn;
        private int topVisibleNodeIndex;
        private int rowHeight = 20;
        private int columnPanelRowHeight = 22;
        private int indicatorWidth = 12;
        private int treeLevelWidth = 18;

        public TreeList()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            columns = CreateColumns();
            nodes = new TreeListNodes(this, null);
            Selection = new TreeListMultiSelection(this);
            NodesIterator = new TreeListNodesIterator(this);
            InitView();
        }

        public TreeListColumnCollection Columns { get { return columns; } }
        public TreeListNodes Nodes { get { return nodes; } }
        public TreeListMultiSelection Selection { get; private set; }
        public TreeListNodesIterator NodesIterator { get; private set; }
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsNavigation OptionsNavigation { get; } = new TreeListOptionsNavigation();
        public TreeListOptionsDragAndDrop OptionsDragAndDrop { get; } = new TreeListOptionsDragAndDrop();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public ToolTipController ToolTipController { get; set; }
        /// <summary>
        /// Empty by default in this stub, unlike DevExpress, where KeyFieldName defaults to "ID",
        /// so FindNodeByKeyID has no key column to look up until a caller sets the name.
        /// </summary>
        public string KeyFieldName { get; set; } = "";
        public object SelectImageList { get; set; }

        public int RowHeight { get { return rowHeight; } set { rowHeight = value; LayoutChanged(); } }
        public virtual int ColumnPanelRowHeight { get { return columnPanelRowHeight; } set { columnPanelRowHeight = value; LayoutChanged(); } }
        public virtual int IndicatorWidth { get { return indicatorWidth; } set { indicatorWidth = value; LayoutChanged(); } }
        public int TreeLevelWidth { get { return treeLevelWidth; } set { treeLevelWidth = value; LayoutChanged(); } }

        public event CellValueChangedEventHandler CellValueChanged;
        public event CancelEventHandler ShowingEditor;
        public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event CustomDrawNodeButtonEventHandler CustomDrawNodeButton;
        public event CustomDrawColumnHeaderEventHandler CustomDrawColumnHeader;
        public event CustomDrawNodeIndicatorEventHandler CustomDrawNodeIndicator;
        public event CustomDrawNodeImagesEventHandler CustomDrawNodeImages;
        public event CompareNodeValuesEventHandler CompareNodeValues;
        public event BeforeExpandEventHandler BeforeExpand;
        public event BeforeCollapseEventHandler BeforeCollapse;
        public event NodeEventHandler AfterExpand;
        public event NodeEventHandler AfterCollapse;
        public event CalcNodeHeightEventHandler CalcNodeHeight;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event ColumnWidthChangedEventHandler ColumnWidthChanged;
        public event EventHandler TopVisibleNodeIndexChanged;
        public event EventHandler LeftCoordChanged;
        public event FilterNodeEventHandler FilterNode;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        void ISupportInitialize.BeginInit() { BeginUpdate(); }
        void ISupportInitialize.EndInit() { EndUpdate(); }

        protected virtual TreeListColumnCollection CreateColumns()
        {
            return new TreeListColumnCollection(this);
        }

        protected virtual TreeListNode CreateNode(int nodeID, TreeListNodes owner, object tag)
        {
            return new TreeListNode(nodeID, owner);
        }

        #region nodes
        public int AllNodesCount { get { return nodesById.Count; } }

        /// <summary>
        /// Values are given by column position; the node is appended to the parent's nodes, or to
        /// the root when the parent is null.
        /// </summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            TreeListNodes owner = parentNode == null ? nodes : parentNode.Nodes;
            TreeListNode node = CreateNode(nextNodeId++, owner, null);
            object[] values = nodeData as object[];
            if (values != null)
            {
                for (int i = 0; i < values.Length && i < columns.Count; i++)
                    node.values[columns[i]] = values[i];
            }
            owner.AddNode(node);
            Register(node);
            SortList(owner);
            NodesChanged();
            return node;
        }

        private void Register(TreeListNode node)
        {
            nodesById[node.Id] = node;
            foreach (TreeListNode child in node.Nodes) Register(child);
        }

        private void Unregister(TreeListNode node)
        {
            nodesById.Remove(node.Id);
            Selection.RemoveSilently(node);
            foreach (TreeListNode child in node.Nodes) Unregister(child);
        }

        public TreeListNode FindNodeByID(int nodeID)
        {
            TreeListNode node;
            return nodesById.TryGetValue(nodeID, out node) ? node : null;
        }

        /// <summary>
        /// The node whose value in the column named by KeyFieldName equals the key, or null.
        /// </summary>
        public TreeListNode FindNodeByKeyID(object keyID)
        {
            TreeListColumn keyColumn = columns[KeyFieldName];
            if (keyColumn == null) return null;
            TreeListNode found = null;
            NodesIterator.DoOperation(node =>
            {
                if (found == null && Equals(node.GetValue(keyColumn), keyID)) found = node;
            });
            return found;
        }

        public void SetNodeIndex(TreeListNode node, int index)
        {
            if (node == null) return;
            TreeListNodes owner = node.Owner;
            owner.RemoveNode(node);
            owner.InsertNode(Math.Max(0, Math.Min(index, owner.Count)), node);
            NodesChanged();
        }

        /// <summary>
        /// Makes the source the last child of the destination, or a root node when the destination
        /// is null. A node cannot move under itself or one of its descendants.
        /// </summary>
        public bool MoveNode(TreeListNode sourceNode, TreeListNode destinationNode)
        {
            if (sourceNode == null || sourceNode == destinationNode) return false;
            if (destinationNode != null && destinationNode.HasAsParent(sourceNode)) return false;
            sourceNode.Owner.RemoveNode(sourceNode);
            TreeListNodes owner = destinationNode == null ? nodes : destinationNode.Nodes;
            owner.AddNode(sourceNode);
            SortList(owner);
            NodesChanged();
            return true;
        }

        /// <summary>
        /// Removes the node with its subtree. Focus moves to the next visible node, else the
        /// previous one.
        /// </summary>
        public void DeleteNode(TreeListNode node)
        {
            if (node == null || FindNodeByID(node.Id) != node) return;
            TreeListNode newFocus = focusedNode;
            if (focusedNode != null && (focusedNode == node || focusedNode.HasAsParent(node)))
            {
                newFocus = null;
                List<TreeListNode> visible = VisibleNodeList;
                int index = visible.IndexOf(node);
                for (int i = index + 1; i < visible.Count && newFocus == null; i++)
                    if (visible[i] != node && !visible[i].HasAsParent(node)) newFocus = visible[i];
                for (int i = index - 1; i >= 0 && newFocus == null; i--)
                    newFocus = visible[i];
            }
            node.Owner.RemoveNode(node);
            Unregister(node);
            NodesChanged();
            if (newFocus != focusedNode) FocusedNode = newFocus;
        }

        public void ClearNodes()
        {
            TreeListNode old = focusedNode;
            nodes.ClearNodes();
            nodesById.Clear();
            Selection.RemoveSilently(null);
            focusedNode = null;
            topVisibleNodeIndex = 0;
            NodesChanged();
            if (old != null) OnFocusedNodeChanged(old, null);
        }
        #endregion

        #region visible order
        internal List<TreeListNode> VisibleNodeList
        {
            get
            {
                if (visibleNodes == null)
                {
                    visibleNodes = new List<TreeListNode>();
                    AddVisible(nodes, visibleNodes);
                }
                return visibleNodes;
            }
        }

        private static void AddVisible(TreeListNodes list, List<TreeListNode> result)
        {
            foreach (TreeListNode node in list)
            {
                if (!node.Visible) continue;
                result.Add(node);
                if (node.Expanded) AddVisible(node.Nodes, result);
            }
        }

        public int VisibleNodesCount { get { return VisibleNodeList.Count; } }

        public TreeListNode GetNodeByVisibleIndex(int visibleIndex)
        {
            List<TreeListNode> list = VisibleNodeList;
            return visibleIndex >= 0 && visibleIndex < list.Count ? list[visibleIndex] : null;
        }

        public int GetVisibleIndexByNode(TreeListNode node)
        {
            return node == null ? -1 : VisibleNodeList.IndexOf(node);
        }

        public List<TreeListColumn> VisibleColumns { get { return visibleColumns; } }

        public TreeListColumn GetColumnByVisibleIndex(int visibleIndex)
        {
            return visibleIndex >= 0 && visibleIndex < visibleColumns.Count ? visibleColumns[visibleIndex] : null;
        }

        internal void SetColumnVisibleIndex(TreeListColumn column, int visibleIndex)
        {
            visibleColumns.Remove(column);
            if (visibleIndex >= 0) visibleColumns.Insert(Math.Min(visibleIndex, visibleColumns.Count), column);
            LayoutChanged();
        }

        /// <summary>
        /// Scrolls so that the node with this visible index is the first row shown.
        /// </summary>
        public int TopVisibleNodeIndex
        {
            get { return topVisibleNodeIndex; }
            set
            {
                int index = Math.Max(0, Math.Min(value, MaxTopVisibleNodeIndex));
                if (index == topVisibleNodeIndex) return;
                topVisibleNodeIndex = index;
                LayoutChanged();
                TopVisibleNodeIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected void RaiseLeftCoordChanged()
        {
            LeftCoordChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void NodesChanged()
        {
            visibleNodes = null;
            int max = MaxTopVisibleNodeIndex;
            if (topVisibleNodeIndex > max) TopVisibleNodeIndex = max;
            LayoutChanged();
        }
        #endregion

        #region selection and focus
        public TreeListNode FocusedNode
        {
            get { return focusedNode; }
            set
            {
                if (value == focusedNode) return;
                TreeListNode old = focusedNode;
                focusedNode = value;
                if (!OptionsSelection.MultiSelect)
                {
                    Selection.RemoveSilently(null);
                    if (value != null) Selection.Add(value);
                }
                OnFocusedNodeChanged(old, value);
                Invalidate();
            }
        }

        private void OnFocusedNodeChanged(TreeListNode oldNode, TreeListNode newNode)
        {
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(oldNode, newNode));
        }

        public TreeListColumn FocusedColumn
        {
            get { return focusedColumn; }
            // No FocusedColumnChanged event is raised here, unlike DevExpress, which raises it
            // when the focused column changes.
            set { focusedColumn = value; Invalidate(); }
        }
        #endregion

        #region expand and collapse
        /// <summary>
        /// Raises BeforeExpand or BeforeCollapse, honours their answer, then raises AfterExpand or
        /// AfterCollapse. A node with no children and no HasChildren flag does not expand.
        /// </summary>
        internal void ChangeExpanded(TreeListNode node, bool expand)
        {
            // A node that is expanded while its BeforeExpand runs (its children being added there)
            // is already on its way: that expansion goes on, and the inner one is dropped.
            if (node.expanded == expand || (expand && (!node.HasChildren || node.expanding))) return;
            if (expand)
            {
                BeforeExpandEventArgs e = new BeforeExpandEventArgs(node);
                node.expanding = true;
                try { BeforeExpand?.Invoke(this, e); }
                finally { node.expanding = false; }
                if (!e.CanExpand) return;
            }
            else
            {
                BeforeCollapseEventArgs e = new BeforeCollapseEventArgs(node);
                BeforeCollapse?.Invoke(this, e);
                if (!e.CanCollapse) return;
            }
            node.expanded = expand;
            NodesChanged();
            NodeEventHandler after = expand ? AfterExpand : AfterCollapse;
            after?.Invoke(this, new NodeEventArgs(node));
        }

        public void FullExpand()
        {
            BeginUpdate();
            NodesIterator.DoOperation(node => node.Expanded = true);
            EndUpdate();
        }
        #endregion

        #region values and sorting
        internal void OnCellValueChanged(TreeListNode node, TreeListColumn column)
        {
            if (sortedColumns.Contains(column)) SortList(node.Owner);
            Invalidate();
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(node, column));
        }

        internal void OnColumnWidthChanged()
        {
            LayoutChanged();
            // The event args are built without the column, whereas in DevExpress the
            // ColumnWidthChanged handler is told which column's width changed.
            ColumnWidthChanged?.Invoke(this, new ColumnChangedEventArgs());
        }

        internal void OnSortChanged(TreeListColumn column)
        {
            sortedColumns.Remove(column);
            if (column.SortOrder != SortOrder.None) sortedColumns.Add(column);
            SortList(nodes);
            NodesChanged();
        }

        internal void ForgetColumn(TreeListColumn column)
        {
            visibleColumns.Remove(column);
            sortedColumns.Remove(column);
            if (focusedColumn == column) focusedColumn = null;
        }

        public void ClearSorting()
        {
            foreach (TreeListColumn column in sortedColumns.ToArray()) column.SetSortOrder(SortOrder.None);
            sortedColumns.Clear();
            LayoutChanged();
        }

        /// <summary>
        /// Orders a sibling list and the lists below it by the sorted columns. For a column whose
        /// SortMode is Custom each comparison is handed to CompareNodeValues.
        /// </summary>
        private void SortList(TreeListNodes list)
        {
            if (sortedColumns.Count == 0) return;
            list.Sort(CompareNodes);
            foreach (TreeListNode node in list) SortList(node.Nodes);
            visibleNodes = null;
        }

        private int CompareNodes(TreeListNode node1, TreeListNode node2)
        {
            foreach (TreeListColumn column in sortedColumns)
            {
                object value1 = node1.GetValue(column);
                object value2 = node2.GetValue(column);
                int result = CompareValues(value1, value2);
                if (column.SortMode == XtraGrid.ColumnSortMode.Custom && CompareNodeValues != null)
                {
                    // The handler gets only the two values and the default result here, unlike
                    // DevExpress, whose CompareNodeValues arguments also carry the two nodes and
                    // the column being compared.
                    CompareNodeValuesEventArgs e = new CompareNodeValuesEventArgs(value1, value2, result);
                    CompareNodeValues(this, e);
                    result = e.Result;
                }
                if (column.SortOrder == SortOrder.Descending) result = -result;
                if (result != 0) return result;
            }
            return 0;
        }

        private static int CompareValues(object value1, object value2)
        {
            if (value1 == null || value2 == null) return value1 == null ? (value2 == null ? 0 : -1) : 1;
            if (value1.GetType() == value2.GetType() && value1 is IComparable)
                return ((IComparable)value1).CompareTo(value2);
            return string.Compare(value1.ToString(), value2.ToString(), StringComparison.CurrentCulture);
        }
        #endregion

        #region filtering
        /// <summary>
        /// Offers each node to FilterNode. A node fits the default filter when there is no find
        /// text, or when it or a descendant shows that text in a visible column, ignoring case.
        /// Unless the handler sets Handled, the node's visibility becomes that result.
        /// </summary>
        public void FilterNodes()
        {
            if (!OptionsBehavior.EnableFiltering) return;
            BeginUpdate();
            NodesIterator.DoOperation(node =>
            {
                FilterNodeEventArgs e = new FilterNodeEventArgs(node, FitsFindText(node));
                FilterNode?.Invoke(this, e);
                if (!e.Handled) node.Visible = e.IsFitDefaultFilter;
            });
            EndUpdate();
        }

        private bool FitsFindText(TreeListNode node)
        {
            string text = FindFilterText;
            if (string.IsNullOrEmpty(text)) return true;
            foreach (TreeListColumn column in visibleColumns)
            {
                object value = node.GetValue(column);
                if (value != null && value.ToString().IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            }
            foreach (TreeListNode child in node.Nodes)
                if (FitsFindText(child)) return true;
            return false;
        }
        #endregion

        #region update locking
        public void BeginUpdate()
        {
            updateCount++;
        }

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0) LayoutChanged();
        }

        protected bool IsLockUpdate { get { return updateCount > 0; } }

        public void LayoutChanged()
        {
            if (IsLockUpdate) return;
            UpdateLayout();
            Invalidate();
        }
        #endregion
    }
}
