/*
 * Wraps a hit-test result and reports it as integers: the node's Id for the row, the column's
 * position in the Columns collection, the mouse point and a translated hit type. Row and column
 * are -1 when no node or column was hit.
 */
namespace CustomTreeListLib;

using DevExpress.XtraTreeList;
using System.Runtime.InteropServices;

[ComVisible(false)]
internal class CustomTreeListHitInfo
{
    private TreeListHitInfo hitInfo;
    
    public CustomTreeListHitInfo(TreeListHitInfo hitInfo) 
    {
        this.hitInfo = hitInfo;
    }
    
    public int GetRow() 
    {
        DevExpress.XtraTreeList.Nodes.TreeListNode node = hitInfo.Node;
        if (node != null) 
        {
            return node.Id;
        }
        return -1;
    }
    
    public int GetCol() 
    {
        DevExpress.XtraTreeList.Columns.TreeListColumn column = hitInfo.Column;
        if (column != null) 
        {
            return column.TreeList.Columns.IndexOf(column);
        }
        return -1;
    }
    
    public int GetMousePointX() 
    {
        return hitInfo.MousePoint.X;
    }
    
    public int GetMousePointY() 
    {
        return hitInfo.MousePoint.Y;
    }
    
    /// <summary>
    /// Hit types without a counterpart come back as None, not Empty.
    /// </summary>
    public int GetHitInfoType() 
    {
        return (int)EnumTypeConverter.GetCustomHitInfoType(hitInfo.HitInfoType);
    }
}
