/*
 * Extends the DevExpress tree list node with a per-row height, a row style and a list of cells,
 * with one slot per column counted when the node is built. Callers navigate the tree through it by
 * node IDs and indexes, and receive related nodes as IUnknown pointers. GetCell creates cells
 * lazily and keeps them, so repeated calls hand out the same object.
 */
namespace CustomTreeListLib;

using System;
using DevExpress.XtraTreeList.Nodes;
using System.Collections;
using System.Runtime.InteropServices;

[ComVisible(false)]
internal class CustomTreeListNode : TreeListNode
{
    private int rowHeight;
    private CellStyle rowStyle;
    private ArrayList cells;
    
    public int RowHeight
    {
        get
        {
            return this.rowHeight;
        }
        set
        {
            this.rowHeight = value;
        }
    }

    public CellStyle RowStyle
    {
        get
        {
            return this.rowStyle;
        }
        set
        {
            this.rowStyle = value;
        }
    }
    
    public ArrayList Cells
    {
        get
        {
            return this.cells;
        }
    }
    
    public CustomTreeListNode(int id, TreeListNodes nodes) : base(id, nodes) 
    {
        // Copies the tree's row height at creation, so a later change to the tree's RowHeight does
        // not reach existing nodes.
        this.rowHeight = base.TreeList.RowHeight;
        // An ArrayList built from an array of nulls has that many elements, so cells[col] can be
        // read and assigned straight away without adding.
        this.cells = new ArrayList(new object[base.TreeList.Columns.Count]);
    }
    
    public int GetId() 
    {
        return base.Id;
    }
    
    /// <summary>
    /// Returns the node's position among its siblings: a top-level node is looked up in the tree's
    /// own Nodes, and any other node in its parent's.
    /// </summary>
    public int GetIndex() 
    {
        if (base.ParentNode == null) 
        {
            return base.TreeList.Nodes.IndexOf(this);
        }
        return base.ParentNode.Nodes.IndexOf(this);
    }
    
    public void SetIndex(int index) 
    {
        base.TreeList.SetNodeIndex(this, index);
    }
    
    public int GetLevel() 
    {
        return base.Level;
    }
    
    public int GetRowHeight() 
    {
        return this.rowHeight;
    }
    
    public void SetRowHeight(int height) 
    {
        this.rowHeight = height;
    }
    
    public bool HasChildren() 
    {
        return base.HasChildren;    
    }
    
    public void RemoveChild(int nodeId) 
    {
        // The ID is resolved across the whole tree, not only among this node's children.
        TreeListNode node = base.TreeList.FindNodeByID(nodeId);
        base.Nodes.Remove(node);
    }
    
    public int GetChildIndex(int nodeId) 
    {
        TreeListNode node = base.TreeList.FindNodeByID(nodeId);
        return base.Nodes.IndexOf(node);
    }

    public bool HasParent(int parentId)
    {
        TreeListNode parent = base.TreeList.FindNodeByID(parentId);
        return base.HasAsParent(parent);
    }
    
    /// <summary>
    /// Returns a COM IUnknown for the host, and the host owns the reference it receives. A root
    /// node has no parent and returns IntPtr.Zero.
    /// </summary>
    public IntPtr GetParentNode() 
    {
        CustomTreeListNode parent = base.ParentNode as CustomTreeListNode;
        return parent == null ? IntPtr.Zero : Marshal.GetIUnknownForObject(parent);
    }
    
    public IntPtr GetChildNode(int index) 
    {
        return Marshal.GetIUnknownForObject(base.Nodes[index] as CustomTreeListNode);
    }
    
    public void SetTag(object tagValue) 
    {
        base.Tag = tagValue;
    }
    
    public object GetTag() 
    {
        return base.Tag;
    }

    public bool GetExpandedStatus()
    {
        return base.Expanded;
    }

    public void SetExpandedStatus(bool expanded)
    {
        base.Expanded = expanded;
    }
    
    public IntPtr GetRootNode() 
    {
        return Marshal.GetIUnknownForObject(base.RootNode as CustomTreeListNode);
    }
    
    /// <summary>
    /// Example with three columns: the first GetCell(1) creates a cell for column 1 and stores it,
    /// and later calls return that same cell. GetCell(3) or GetCell(-1) returns null.
    /// </summary>
    public CustomTreeListCell GetCell(int col) 
    {
        if (col >= 0 && col < base.TreeList.Columns.Count) 
        {
            CustomTreeListCell cell = cells[col] as CustomTreeListCell;
            if (cell == null) 
            {
                cell = new CustomTreeListCell(this, base.TreeList.Columns[col] as CustomTreeListColumn);
                cells[col] = cell;
            }
            return cell;
        }
        return null;
    }
}
