/*
 * Makes the tree create CustomTreeListColumn instances. After each insert, remove or clear, it
 * runs a ColumnChangeOperation across the nodes through the tree's node iterator, before the base
 * notification. The operation receives the change type, the affected column index (-1 for a clear)
 * and this collection.
 */
namespace CustomTreeListLib;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes.Operations;

[System.Runtime.InteropServices.ComVisible(false)]
internal class CustomTreeListColumnCollection : TreeListColumnCollection
{
    public CustomTreeListColumnCollection(TreeList owner): base(owner)
    {        
    }

    /// <summary>
    /// Columns created through this collection are CustomTreeListColumn, which the cast in
    /// CustomTreeListNode.GetCell expects.
    /// </summary>
    protected override TreeListColumn CreateColumn()
    {
        return new CustomTreeListColumn();
    }

    protected override void OnInsertComplete(int index, TreeListColumn value)
    {
        ColumnChangeOperation op = new ColumnChangeOperation(ColumnChangeOperationType.Add, index, this);
        base.TreeList.NodesIterator.DoOperation(op);
        base.OnInsertComplete(index, value);
    }

    protected override void OnRemoveComplete(int index, TreeListColumn value)
    {
        ColumnChangeOperation op = new ColumnChangeOperation(ColumnChangeOperationType.Remove, index, this);
        base.TreeList.NodesIterator.DoOperation(op);
        base.OnRemoveComplete(index, value);
    }

    protected override void OnClearComplete()
    {
        ColumnChangeOperation op = new ColumnChangeOperation(ColumnChangeOperationType.Clear, -1, this);
        base.TreeList.NodesIterator.DoOperation(op);     
        base.OnClearComplete();
    }
}
