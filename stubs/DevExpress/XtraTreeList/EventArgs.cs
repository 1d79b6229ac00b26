// Stand-in for the commercial grid library (see README): the tree list's events and their data.
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);
    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);
    public delegate void CustomDrawNodeButtonEventHandler(object sender, CustomDrawNodeButtonEventArgs e);
    public delegate void CustomDrawColumnHeaderEventHandler(object sender, CustomDrawColumnHeaderEventArgs e);
    public delegate void CustomDrawNodeIndicatorEventHandler(object sender, CustomDrawNodeIndicatorEventArgs e);
    public delegate void CustomDrawNodeImagesEventHandler(object sender, CustomDrawNodeImagesEventArgs e);
    public delegate void CompareNodeValuesEventHandler(object sender, CompareNodeValuesEventArgs e);
    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);
    public delegate void BeforeCollapseEventHandler(object sender, BeforeCollapseEventArgs e);
    public delegate void CalcNodeHeightEventHandler(object sender, CalcNodeHeightEventArgs e);
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
    public delegate void ColumnWidthChangedEventHandler(object sender, ColumnChangedEventArgs e);
    public delegate void FilterNodeEventHandler(object sender, FilterNodeEventArgs e);
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; private set; }
    }

    public class BeforeExpandEventArgs : NodeEventArgs
    {
        public BeforeExpandEventArgs(TreeListNode node) : base(node) { }
        public bool CanExpand { get; set; } = true;
    }

    public class BeforeCollapseEventArgs : NodeEventArgs
    {
        public BeforeCollapseEventArgs(TreeListNode node) : base(node) { }
        public bool CanCollapse { get; set; } = true;
    }

    public class CellValueChangedEventArgs : NodeEventArgs
    {
        public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column) : base(node) { Column = column; }
        public TreeListColumn Column { get; private set; }
    }

    /// <summary>
    /// Empty in this stub, unlike the library's ColumnChangedEventArgs, whose Column property names
    /// the column that changed. Width-change handlers here therefore cannot tell which column was
    /// resized.
    /// </summary>
    public class ColumnChangedEventArgs : EventArgs
    {
    }

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
        public TreeListNode OldNode { get; private set; }
    }

    public class FilterNodeEventArgs : NodeEventArgs
    {
        public FilterNodeEventArgs(TreeListNode node, bool isFitDefaultFilter) : base(node) { IsFitDefaultFilter = isFitDefaultFilter; }
        public bool IsFitDefaultFilter { get; private set; }
        public bool Handled { get; set; }
    }

    /// <summary>
    /// Result comes preset to the default comparison of the two values, in ascending order.
    /// </summary>
    public class CompareNodeValuesEventArgs : EventArgs
    {
        /// <summary>
        /// Only the two values reach a handler in this stub, while the library's arguments also
        /// carry the two nodes, the column and the sort order.
        /// </summary>
        public CompareNodeValuesEventArgs(object value1, object value2, int result)
        {
            NodeValue1 = value1; NodeValue2 = value2; Result = result;
        }
        public object NodeValue1 { get; private set; }
        public object NodeValue2 { get; private set; }
        public int Result { get; set; }
    }

    public class CalcNodeHeightEventArgs : NodeEventArgs
    {
        public CalcNodeHeightEventArgs(TreeListNode node, int nodeHeight) : base(node) { NodeHeight = nodeHeight; }
        public int NodeHeight { get; set; }
    }

    public class GetCustomNodeCellEditEventArgs : NodeEventArgs
    {
        public GetCustomNodeCellEditEventArgs(TreeListNode node, TreeListColumn column, RepositoryItem item) : base(node)
        {
            Column = column;
            RepositoryItem = item;
        }
        public TreeListColumn Column { get; private set; }
        public RepositoryItem RepositoryItem { get; set; }
    }

    public class GetCustomNodeCellStyleEventArgs : NodeEventArgs
    {
        public GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance) : base(node)
        {
            Column = column;
            Appearance = appearance;
        }
        public TreeListColumn Column { get; private set; }
        public AppearanceObject Appearance { get; private set; }
    }

    /// <summary>
    /// Common data of the custom draw events: where to draw, with what, and whether the handler
    /// has drawn it.
    /// </summary>
    public class CustomDrawEventArgs : EventArgs
    {
        public CustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance)
        {
            Cache = cache; Bounds = bounds; Appearance = appearance;
        }
        public GraphicsCache Cache { get; private set; }
        public Graphics Graphics { get { return Cache.Graphics; } }
        public Rectangle Bounds { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public bool Handled { get; set; }
    }

    public class CustomDrawNodeCellEventArgs : CustomDrawEventArgs
    {
        public CustomDrawNodeCellEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node,
            TreeListColumn column, BaseEditViewInfo editViewInfo, string cellText, bool focused)
            : base(cache, bounds, appearance)
        {
            Node = node; Column = column; EditViewInfo = editViewInfo; CellText = cellText; Focused = focused;
        }
        public TreeListNode Node { get; private set; }
        public TreeListColumn Column { get; private set; }
        public BaseEditViewInfo EditViewInfo { get; private set; }
        public string CellText { get; set; }
        public bool Focused { get; private set; }
    }

    public class CustomDrawNodeButtonEventArgs : CustomDrawEventArgs
    {
        public CustomDrawNodeButtonEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node)
            : base(cache, bounds, appearance) { Node = node; }
        public TreeListNode Node { get; private set; }
        public bool Expanded { get { return Node.Expanded; } }
    }

    public class CustomDrawNodeIndicatorEventArgs : CustomDrawEventArgs
    {
        public CustomDrawNodeIndicatorEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node)
            : base(cache, bounds, appearance) { Node = node; }
        public TreeListNode Node { get; private set; }
    }

    public class CustomDrawNodeImagesEventArgs : CustomDrawEventArgs
    {
        public CustomDrawNodeImagesEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node)
            : base(cache, bounds, appearance) { Node = node; }
        public TreeListNode Node { get; private set; }
    }

    public class CustomDrawColumnHeaderEventArgs : CustomDrawEventArgs
    {
        public CustomDrawColumnHeaderEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance,
            TreeListColumn column, string caption, bool pressed, ObjectInfoArgs objectArgs, ObjectPainter painter)
            : base(cache, bounds, appearance)
        {
            Column = column; Caption = caption; Pressed = pressed; ObjectArgs = objectArgs; Painter = painter;
        }
        public TreeListColumn Column { get; private set; }
        public string Caption { get; private set; }
        public bool Pressed { get; private set; }
        public ObjectInfoArgs ObjectArgs { get; private set; }
        public ObjectPainter Painter { get; private set; }
    }

    /// <summary>
    /// Only the menu, the point and Allow exist in this stub, while the library's arguments also
    /// give HitInfo and MenuType, which say what was right-clicked.
    /// </summary>
    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(DXPopupMenu menu, Point point)
        {
            Menu = menu;
            Point = point;
        }
        public DXPopupMenu Menu { get; private set; }
        public Point Point { get; private set; }
        public bool Allow { get; set; } = true;
    }
}
