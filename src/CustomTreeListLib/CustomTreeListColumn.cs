/*
 * Extends the DevExpress tree list column with get and set methods that take and return plain
 * integers, objects and COM pointers. Options and sort order arrive as integers, are cast to
 * CustomColumnOptions or CustomSortOrder, and are mapped onto the base column's settings. Two
 * CellStyle slots, one for the cells and one for the header, are held here and handed out as
 * IUnknown pointers.
 */
namespace CustomTreeListLib;

using System;
using System.Runtime.InteropServices;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList;
using System.Windows.Forms;

[ComVisible(false)]
internal class CustomTreeListColumn : TreeListColumn
{
    /// <summary>
    /// Null until assigned, in which case the pointer getters below return IntPtr.Zero.
    /// </summary>
    private CellStyle columnStyle;
    private CellStyle columnHeaderStyle;
    
    public CellStyle ColumnStyle
    {
        get
        {
            return this.columnStyle;
        }
        set
        {
            this.columnStyle = value;
        }
    }
    
    public CellStyle ColumnHeaderStyle
    {
        get
        {
            return this.columnHeaderStyle;
        }
        set
        {
            this.columnHeaderStyle = value;
        }
    }
    
    public CustomTreeListColumn() : base()
    {        
    }
    
    public void SetCaption(string caption) 
    {
        base.Caption = caption;
    }
    
    public string GetFieldName() 
    {
        return base.FieldName;
    }
    
    public void SetFieldName(string fieldName) 
    {
        base.FieldName = fieldName;
    }
    
    public int GetWidth() 
    {
        return base.Width;
    }
    
    public void SetWidth(int width) 
    {
        base.Width = width;
    }
    
    public int GetVisibleWidth() 
    {
        return base.VisibleWidth;
    }
    
    public int GetVisibleIndex() 
    {
        return base.VisibleIndex;
    }
    
    public void SetVisibleIndex(int visibleIndex) 
    {
        base.VisibleIndex = visibleIndex;
    }
    
    public int GetAbsoluteIndex() 
    {
        return base.AbsoluteIndex;
    }
    
    public void SetAbsoluteIndex(int absoluteIndex) 
    {
        base.AbsoluteIndex = absoluteIndex;
    }
    
    /// <summary>
    /// Casting an int to an enum never fails in C#, so a value that matches no case falls through
    /// the switch and changes nothing.
    /// </summary>
    public void SetOptions(int iOption, bool enabled) 
    {
        CustomColumnOptions option = (CustomColumnOptions)iOption;
        switch (option) 
        {
            case CustomColumnOptions.CanFocused:
                base.OptionsColumn.AllowFocus = enabled;
                break;
            case CustomColumnOptions.CanMoved:
                base.OptionsColumn.AllowMove = enabled;
                break;
            case CustomColumnOptions.CanMovedToCustomizationForm:
                base.OptionsColumn.AllowMoveToCustomizationForm = enabled;
                break;
            case CustomColumnOptions.CanResized:
                base.OptionsColumn.AllowSize = enabled;
                break;
            case CustomColumnOptions.CanSorted:
                base.OptionsColumn.AllowSort = enabled;
                break;
            case CustomColumnOptions.FixedWidth:
                base.OptionsColumn.FixedWidth = enabled;
                break;
            case CustomColumnOptions.ReadOnly:
                base.OptionsColumn.ReadOnly = enabled;
                break;
            case CustomColumnOptions.ShowInCustomizationForm:
                base.OptionsColumn.ShowInCustomizationForm = enabled;
                break;
        }
    }
    
    /// <summary>
    /// Reads back the flag that SetOptions writes; an integer matching no option returns false
    /// rather than failing.
    /// </summary>
    public bool IsOption(int iOption) 
    {
        CustomColumnOptions option = (CustomColumnOptions)iOption;
        bool ret = false;
        switch (option) 
        {
            case CustomColumnOptions.CanFocused:
                ret = base.OptionsColumn.AllowFocus;
                break;
            case CustomColumnOptions.CanMoved:
                ret = base.OptionsColumn.AllowMove;
                break;
            case CustomColumnOptions.CanMovedToCustomizationForm:
                ret = base.OptionsColumn.AllowMoveToCustomizationForm;
                break;
            case CustomColumnOptions.CanResized:
                ret = base.OptionsColumn.AllowSize;
                break;
            case CustomColumnOptions.CanSorted:
                ret = base.OptionsColumn.AllowSort;
                break;
            case CustomColumnOptions.FixedWidth:
                ret = base.OptionsColumn.FixedWidth;
                break;
            case CustomColumnOptions.ReadOnly:
                ret = base.OptionsColumn.ReadOnly;
                break;
            case CustomColumnOptions.ShowInCustomizationForm:
                ret = base.OptionsColumn.ShowInCustomizationForm;
                break;
        }
        return ret;
    }
    
    public object GetTag() 
    {
        return base.Tag;
    }
    
    public void SetTag(object tag) 
    {
        base.Tag = tag;
    }
    
    /// <summary>
    /// Translates the base sort order through EnumTypeConverter; any base value other than none,
    /// ascending or descending reports None.
    /// </summary>
    public int GetSortOrder() 
    {
        return (int)EnumTypeConverter.GetCustomSortOrder(base.SortOrder);
    }
    
    /// <summary>
    /// An integer outside the known CustomSortOrder values maps to SortOrder.None, which sets the
    /// column's sort order to none instead of raising an error.
    /// </summary>
    public void SetSortOrder(int iSortOrder) 
    {
        base.SortOrder = EnumTypeConverter.GetSortOrder((CustomSortOrder)iSortOrder);
    }
    
    /// <summary>
    /// Each non-null result is an IUnknown pointer with a raised COM reference count that the
    /// caller must release; the header getter below behaves the same way.
    /// </summary>
    public IntPtr GetColumnStyle() 
    {
        return this.columnStyle == null ? IntPtr.Zero : Marshal.GetIUnknownForObject(this.columnStyle);
    }
    
    public IntPtr GetColumnHeaderStyle() 
    {
        return this.columnHeaderStyle == null ? IntPtr.Zero : Marshal.GetIUnknownForObject(this.columnHeaderStyle);
    }
}
