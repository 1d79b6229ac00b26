/*
 * Keeps one tree-list node's cell list in step with a column change. The tree list calls Execute
 * on a node, and each call inserts a new cell tied to column col, removes the cell at position
 * col, or empties the cells, depending on the type given to the constructor.
 */
using System;
using System.Runtime.InteropServices;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace CustomTreeListLib
{
    [ComVisible(false)]
    internal class ColumnChangeOperation : TreeListOperation
    {
        private ColumnChangeOperationType operationType;
        private CustomTreeListColumnCollection columns;
        private int col;
        public ColumnChangeOperation(ColumnChangeOperationType _operationType, int _col, CustomTreeListColumnCollection _columns)
        {
            this.operationType = _operationType;
            this.columns = _columns;
            this.col = _col;
        }

        public override void Execute(TreeListNode node)
        {
            CustomTreeListNode treenode = node as CustomTreeListNode;
            switch (this.operationType)
            {
                case ColumnChangeOperationType.Add:
                    CustomTreeListCell cell = new CustomTreeListCell(treenode, columns[col] as CustomTreeListColumn);
                    // A position past the end of the cell list appends instead of inserting. For
                    // example, col 5 on a node with 3 cells adds the cell as the fourth.
                    if (col > treenode.Cells.Count)
                        treenode.Cells.Add(cell);
                    else
                        treenode.Cells.Insert(col, cell);
                    break;

                case ColumnChangeOperationType.Remove:
                    treenode.Cells.RemoveAt(col);
                    break;

                case ColumnChangeOperationType.Clear:
                    treenode.Cells.Clear();
                    break;
            }
        }
    }
}
