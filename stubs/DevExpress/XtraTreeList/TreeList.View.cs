// Stand-in for the commercial grid library (see README): the view of the tree list, a plain grid.
// One layout serves painting, hit testing and ViewInfo.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList
    {
        public TreeListViewInfo ViewInfo { get; private set; } = new TreeListViewInfo();

        private void InitView()
        {
        }

        /// <summary>
        /// Lays out the rows and cells for the current size, scroll position and columns.
        /// </summary>
        private void UpdateLayout()
        {
        }

        internal int GetColumnVisibleWidth(TreeListColumn column)
        {
            return column.Width;
        }

        internal int MaxTopVisibleNodeIndex
        {
            get { return Math.Max(0, VisibleNodesCount - 1); }
        }

        public TreeListHitInfo CalcHitInfo(Point point)
        {
            return new TreeListHitInfo(point, HitInfoType.None, null, null);
        }
    }
}
