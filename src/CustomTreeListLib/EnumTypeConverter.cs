/*
 * Translates between DevExpress and Windows Forms enums and this library's Custom enums, with one
 * switch per method. Every method has a default branch, so an unmatched input never throws and
 * falls back to None. Callers exchange these values as integers through the casts in the column
 * and hit-info classes.
 */
namespace CustomTreeListLib;

using System.Windows.Forms;
using DevExpress.XtraTreeList;
using System.Runtime.InteropServices;

[ComVisible(false)]
internal class EnumTypeConverter
{
    /// <summary>
    /// Two names change: Column becomes ColumnHeader and Button becomes RowButton. Any hit type not
    /// listed maps to None, which stays distinct from Empty.
    /// </summary>
    public static CustomHitInfoType GetCustomHitInfoType(HitInfoType hitInfoType)
    {
        CustomHitInfoType customHitInfoType;
        switch (hitInfoType)
        {
            case HitInfoType.Empty:
                customHitInfoType = CustomHitInfoType.Empty;
                break;
            case HitInfoType.Cell:
                customHitInfoType = CustomHitInfoType.Cell;
                break;
            case HitInfoType.RowEdge:
                customHitInfoType = CustomHitInfoType.RowEdge;
                break;
            case HitInfoType.Column:
                customHitInfoType = CustomHitInfoType.ColumnHeader;
                break;
            case HitInfoType.ColumnEdge:
                customHitInfoType = CustomHitInfoType.ColumnEdge;
                break;
            case HitInfoType.Button:
                customHitInfoType = CustomHitInfoType.RowButton;
                break;
            default:
                customHitInfoType = CustomHitInfoType.None;
                break;
        }
        return customHitInfoType;
    }

    /// <summary>
    /// Ascending and Descending become Asc and Desc; None and any other value become None.
    /// </summary>
    public static CustomSortOrder GetCustomSortOrder(SortOrder sortOrder)
    {
        CustomSortOrder customSortOrder;
        switch (sortOrder)
        {
            case SortOrder.None:
                customSortOrder = CustomSortOrder.None;
                break;
            case SortOrder.Ascending:
                customSortOrder = CustomSortOrder.Asc;
                break;
            case SortOrder.Descending:
                customSortOrder = CustomSortOrder.Desc;
                break;
            default:
                customSortOrder = CustomSortOrder.None;
                break;
        }
        return customSortOrder;
    }

    /// <summary>
    /// The reverse of GetCustomSortOrder. An integer cast by the caller that matches no member also
    /// lands on None.
    /// </summary>
    public static SortOrder GetSortOrder(CustomSortOrder customSortOrder)
    {
        SortOrder sortOrder;
        switch (customSortOrder)
        {
            case CustomSortOrder.None:
                sortOrder = SortOrder.None;
                break;
            case CustomSortOrder.Asc:
                sortOrder = SortOrder.Ascending;
                break;
            case CustomSortOrder.Desc:
                sortOrder = SortOrder.Descending;
                break;
            default:
                sortOrder = SortOrder.None;
                break;
        }
        return sortOrder;
    }

    /// <summary>
    /// The switch compares whole values, and MouseButtons is a flags enum. So a combination such as
    /// Left | Right, as well as XButton1 or XButton2, returns None.
    /// </summary>
    public static CustomMouseButtons GetCustomMouseButtons(MouseButtons mouseButtons)
    {
        CustomMouseButtons customMouseButtons;
        switch (mouseButtons)
        {
            case MouseButtons.Left:
                customMouseButtons = CustomMouseButtons.Left;
                break;
            case MouseButtons.Right:
                customMouseButtons = CustomMouseButtons.Right;
                break;
            case MouseButtons.Middle:
                customMouseButtons = CustomMouseButtons.Middle;
                break;
            default:
                customMouseButtons = CustomMouseButtons.None;
                break;
        }
        return customMouseButtons;
    }

    /// <summary>
    /// DragDropEffects is a flags enum, and each case matches one exact value. All is itself a
    /// single predefined combination, so it maps, but other combinations fall to None. Example:
    /// Copy | Link, value 5, returns None rather than Copy.
    /// </summary>
    public static CustomDragDropEffects GetCustomDragDropEffects(DragDropEffects effect)
    {
        CustomDragDropEffects customEffect = CustomDragDropEffects.None;
        switch (effect)
        {
            case DragDropEffects.None:
                customEffect = CustomDragDropEffects.None;
                break;
            case DragDropEffects.All:
                customEffect = CustomDragDropEffects.All;
                break;
            case DragDropEffects.Copy:
                customEffect = CustomDragDropEffects.Copy;
                break;
            case DragDropEffects.Link:
                customEffect = CustomDragDropEffects.Link;
                break;
            case DragDropEffects.Move:
                customEffect = CustomDragDropEffects.Move;
                break;
            case DragDropEffects.Scroll:
                customEffect = CustomDragDropEffects.Scroll;
                break;
            default:
                customEffect = CustomDragDropEffects.None;
                break;
        }
        return customEffect;
    }

    /// <summary>
    /// The same exact-value matching in reverse: any value outside the listed members gives
    /// DragDropEffects.None.
    /// </summary>
    public static DragDropEffects GetDragDropEffects(CustomDragDropEffects customEffect)
    {
        DragDropEffects effect = DragDropEffects.None;
        switch (customEffect)
        {
            case CustomDragDropEffects.None:
                effect = DragDropEffects.None;
                break;
            case CustomDragDropEffects.All:
                effect = DragDropEffects.All;
                break;
            case CustomDragDropEffects.Copy:
                effect = DragDropEffects.Copy;
                break;
            case CustomDragDropEffects.Link:
                effect = DragDropEffects.Link;
                break;
            case CustomDragDropEffects.Move:
                effect = DragDropEffects.Move;
                break;
            case CustomDragDropEffects.Scroll:
                effect = DragDropEffects.Scroll;
                break;
            default:
                effect = DragDropEffects.None;
                break;
        }
        return effect;
    }
}
