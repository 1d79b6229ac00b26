/*
 * Pairs a node with a column to form one cell. The value lives on the node and is read and written
 * through it, while the cell itself keeps only its own style and tag.
 */
namespace CustomTreeListLib;

using System;
using System.Runtime.InteropServices;

[ComVisible(false)]
internal class CustomTreeListCell
{
    private CustomTreeListColumn column;
    private CustomTreeListNode node;
    private CellStyle cellStyle;
    private object cellTag;
    
    public CellStyle CellStyle
    {
        get
        {
            return this.cellStyle;
        }
        set
        {
            this.cellStyle = value;
        }
    }
    
    public CustomTreeListCell(CustomTreeListNode node, CustomTreeListColumn column)
    {
        this.node = node;
        this.column = column;
    }

    public object GetTag()
    {
        return this.cellTag;
    }

    public void SetTag(object tag)
    {
        this.cellTag = tag;
    }

    public object GetValue() 
    {
        return node.GetValue(column);
    }
    
    public void SetValue(object cellValue) 
    {
        node.SetValue(column, cellValue);
    }
    
    /// <summary>
    /// Returns an IUnknown pointer with its COM reference count raised, which the caller must
    /// release, or IntPtr.Zero when no style is set.
    /// </summary>
    public IntPtr GetStyle() 
    {
        return cellStyle == null ? IntPtr.Zero : Marshal.GetIUnknownForObject(cellStyle);
    }
}
