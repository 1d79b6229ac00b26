// Stand-in for the commercial grid library (see README): hit test results and the on-screen
// layout of rows and cells.
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum HitInfoType { None, Empty, Cell, Button, RowEdge, Column, ColumnEdge, Panel, Row, RowIndicator, FindPanel }

    public class TreeListHitInfo
    {
        public TreeListHitInfo(Point mousePoint, HitInfoType hitInfoType, TreeListNode node, TreeListColumn column)
        {
            MousePoint = mousePoint; HitInfoType = hitInfoType; Node = node; Column = column;
        }
        public Point MousePoint { get; private set; }
        public HitInfoType HitInfoType { get; private set; }
        public TreeListNode Node { get; private set; }
        public TreeListColumn Column { get; private set; }
    }
}

namespace DevExpress.XtraTreeList.ViewInfo
{
    /// <summary>
    /// One layout of the view, shared by painting and hit testing.
    /// </summary>
    public class TreeListViewInfo
    {
        public RowsInfo RowsInfo { get; } = new RowsInfo();

        /// <summary>The view's area, without the scroll bars.</summary>
        internal Rectangle ViewBounds;
        /// <summary>The column header panel, empty when the headers are hidden.</summary>
        internal Rectangle HeaderPanelBounds;
        /// <summary>Where rows are shown, below the headers.</summary>
        internal Rectangle RowsBounds;
        internal int IndicatorWidth;
        /// <summary>Left edge of the columns that scroll, right of the fixed-left ones.</summary>
        internal int ScrollStart;
        /// <summary>Right edge of the last column.</summary>
        internal int ContentRight;
        internal int MaxLeftCoord;
        /// <summary>Number of rows shown whole.</summary>
        internal int FullRows;
        /// <summary>Columns in display order: fixed-left ones first. The first holds the tree.</summary>
        internal readonly List<ColumnInfo> Columns = new List<ColumnInfo>();

        internal ColumnInfo this[TreeListColumn column]
        {
            get { return Columns.Find(info => info.Column == column); }
        }
    }

    /// <summary>
    /// A visible column's header and the x range of its cells.
    /// </summary>
    internal class ColumnInfo
    {
        public ColumnInfo(TreeListColumn column, Rectangle bounds, bool isFixed)
        {
            Column = column; Bounds = bounds; Fixed = isFixed;
        }
        public TreeListColumn Column { get; private set; }
        /// <summary>The header; its x range is also the column's in every row.</summary>
        public Rectangle Bounds { get; private set; }
        public bool Fixed { get; private set; }
    }

    /// <summary>
    /// The rows on screen; a node that is not on screen reads as null.
    /// </summary>
    public class RowsInfo
    {
        internal readonly List<RowInfo> Rows = new List<RowInfo>();

        public RowInfo this[TreeListNode node]
        {
            get { return node == null ? null : Rows.Find(row => row.Node == node); }
        }
    }

    public class RowInfo
    {
        internal readonly List<CellInfo> Cells = new List<CellInfo>();

        public RowInfo(TreeListNode node, Rectangle bounds) { Node = node; Bounds = bounds; }
        public TreeListNode Node { get; private set; }
        public Rectangle Bounds { get; internal set; }
        internal Rectangle IndicatorBounds { get; set; }
        /// <summary>The tree indent left of the first column's cell, with the image area.</summary>
        internal Rectangle IndentBounds { get; set; }
        /// <summary>The expand button, empty when the node shows none.</summary>
        internal Rectangle ButtonBounds { get; set; }
        /// <summary>The node image area, empty without SelectImageList.</summary>
        internal Rectangle ImageBounds { get; set; }

        /// <summary>
        /// The cell of the column in this row, or null for a hidden column.
        /// </summary>
        public CellInfo this[TreeListColumn column]
        {
            get { return Cells.Find(cell => cell.Column == column); }
        }
    }

    public class CellInfo
    {
        public CellInfo(TreeListColumn column, Rectangle bounds) { Column = column; Bounds = bounds; }
        public TreeListColumn Column { get; private set; }
        public Rectangle Bounds { get; internal set; }
        /// <summary>Whether the cell scrolls with LeftCoord, so it is clipped at ScrollStart.</summary>
        internal bool Scrolled { get; set; }
    }

    public class TreeListCellToolTipInfo
    {
        public TreeListCellToolTipInfo(TreeListNode node, TreeListColumn column) { Node = node; Column = column; }
        public TreeListNode Node { get; private set; }
        public TreeListColumn Column { get; private set; }
    }
}
