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
    public class TreeListViewInfo
    {
        public RowsInfo RowsInfo { get; } = new RowsInfo();
    }

    /// <summary>
    /// The rows on screen; a node that is not on screen reads as null.
    /// </summary>
    public class RowsInfo
    {
        internal readonly List<RowInfo> Rows = new List<RowInfo>();

        public RowInfo this[TreeListNode node]
        {
            get { return Rows.Find(row => row.Node == node); }
        }
    }

    public class RowInfo
    {
        internal readonly List<CellInfo> Cells = new List<CellInfo>();

        public RowInfo(TreeListNode node, Rectangle bounds) { Node = node; Bounds = bounds; }
        public TreeListNode Node { get; private set; }
        public Rectangle Bounds { get; internal set; }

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
    }

    public class TreeListCellToolTipInfo
    {
        public TreeListCellToolTipInfo(TreeListNode node, TreeListColumn column) { Node = node; Column = column; }
        public TreeListNode Node { get; private set; }
        public TreeListColumn Column { get; private set; }
    }
}
