/*
 * Defines the data types passed between the tree-list wrapper and its host: event-argument
 * classes, plain structs for rectangles and row contents, and enums that name events, options and
 * states. The mouse classes form a chain. MousePositionData holds the coordinates, MouseButtonData
 * adds the button, and CellRightClickData adds the node id and column index. The other argument
 * classes carry node ids, cell positions or sort-comparison inputs as plain integers. Callers read
 * all of these through public fields.
 */
using DevExpress.XtraTreeList.Localization;
using System;

namespace CustomTreeListLib
{
    /// <summary>
    /// Coordinates are stored exactly as passed in, with no conversion or range check.
    /// </summary>
    public class MousePositionData : EventArgs
    {
        public int mouseX;
        public int mouseY;
        public MousePositionData(int mouseX, int mouseY)
        {
            this.mouseX = mouseX;
            this.mouseY = mouseY;
        }
    }
    public class MouseButtonData : MousePositionData
    {
        public CustomMouseButtons customButtons;
        public MouseButtonData(int mouseX, int mouseY, CustomMouseButtons customButtons)
            : base(mouseX, mouseY)
        {
            this.customButtons = customButtons;
        }
    }

    /// <summary>
    /// The constructor forwards the position and button to MouseButtonData and keeps only the node
    /// id and column index itself.
    /// </summary>
    public class CellRightClickData : MouseButtonData
    {
        public int nodeId;
        public int columnIndex;
        public CellRightClickData(int nodeId, int columnIndex, int mouseX, int mouseY, CustomMouseButtons customButtons)
            : base(mouseX, mouseY, customButtons)
        {
            this.nodeId = nodeId;
            this.columnIndex = columnIndex;
        }
    }

    /// <summary>
    /// Derives from MousePositionData rather than MouseButtonData, so it has no button field.
    /// </summary>
    public class CellLeftDoubleClickData : MousePositionData
    {
        public int nodeId;
        public int columnIndex;
        public CellLeftDoubleClickData(int nodeId, int columnIndex, int mouseX, int mouseY) : base(mouseX, mouseY)
        {
            this.nodeId = nodeId;
            this.columnIndex = columnIndex;
        }
    }

    /// <summary>
    /// Every field is public and writable, including result, which starts as the value given to the
    /// constructor. sortOrder and result are plain ints, not CustomSortOrder values.
    /// </summary>
    public class SortNodeData : EventArgs
    {
        public int columnIndex;
        public int node1Id;
        public int node2Id;
        public int sortOrder;
        public int result;
        public SortNodeData(int columnIndex, int node1Id, int node2Id, int sortOrder, int result)
        {
            this.columnIndex = columnIndex;
            this.node1Id = node1Id;
            this.node2Id = node2Id;
            this.sortOrder = sortOrder;
            this.result = result;
        }
    }

    public class CellPosition : EventArgs
    {
        public int row;
        public int column;
        public CellPosition(int row, int column)
        {
            this.row = row;
            this.column = column;
        }
    }

    /// <summary>
    /// keyState and effect are raw integers and are not typed as CustomDragDropEffects.
    /// </summary>
    public class MouseDragData : MousePositionData
    {
        public int nodeId;
        public int keyState;
        public int effect;
        public MouseDragData(int nodeId, int mouseX, int mouseY, int keyState, int effect) : base(mouseX, mouseY)
        {
            this.nodeId = nodeId;
            this.keyState = keyState;
            this.effect = effect;
        }
    }

    public class ExpandCollapseData : EventArgs
    {
        public int nodeId;
        public ExpandCollapseData(int nodeId)
        {
            this.nodeId = nodeId;
        }
    }

    /// <summary>
    /// Handled is the only settable member. nodeId and fitsFilter are readonly, and the
    /// constructors are internal, so only this assembly creates instances.
    /// </summary>
    public class FilterNodeData : EventArgs
    {
        public bool Handled { get; set; }
        public readonly int nodeId;
        public readonly bool fitsFilter;
        /// <summary>
        /// This constructor leaves fitsFilter at its default of false.
        /// </summary>
        internal FilterNodeData(int nodeId)
        {
            this.nodeId = nodeId;
        }
        internal FilterNodeData(int nodeId, bool fitsFilter)
        {
            this.nodeId = nodeId;
            this.fitsFilter = fitsFilter;
        }
    }

    /// <summary>
    /// The constructor's node ids are stored in the fields named as row ids.
    /// </summary>
    public class FocusedRowChangedData : EventArgs
    {
        public readonly int oldRowId;
        public readonly int newRowId;
        internal FocusedRowChangedData(int oldNodeId, int newNodeId)
        {
            this.oldRowId = oldNodeId;
            this.newRowId = newNodeId;
        }
    }

    /// <summary>
    /// A rectangle in client coordinates, as the host reads it.
    /// </summary>
    public struct Rect
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;
    }

    /// <summary>
    /// One cell of a row added with AddNodeEx. Negative picture ids and colours (0x00BBGGRR) mean
    /// "not set".
    /// </summary>
    public struct _CellInfo
    {
        public object value;
        public int nPic;
        public int ForeColor;
        public int BackColor;
        public string DisplayText;
    }

    /// <summary>
    /// A row added with AddNodeEx: its cells by column position, the node tag (IntPtr.Zero for
    /// none) and the row font (a size of 0 and a null name keep the defaults).
    /// </summary>
    public struct _RowInfo
    {
        public _CellInfo[] CellinfoArray;
        public IntPtr iNodeTag;
        public float RowFontSize;
        public string RowFont;
    }

    /// <summary>
    /// Members have no explicit values, so each is numbered from 0 in declaration order. Reordering
    /// them changes the numbers a host sees.
    /// </summary>
    public enum CustomEventType
    {
        MouseDown,
        MouseUp,
        MouseMove,
        MouseClick,
        Click,
        CellRightMouse,
        CellLeftMouseDoubleClick,
        CellValueChanged,
        FocusedRowChanged,
        BeforeExpand,
        AfterExpand,
        AfterCollapse,
        ShowingEditor,
        ColumnWidthChanged,
        VScrollbarDrag,
        HScrollbarDrag,
        DragOver,
        DragDrop,
        FilterNode,
        InsertColumn,
        DeleteColumn,
        PasteData,
        PasteTable,
        CopyTable
    }

    public enum ColumnEditType
    {
        eTextEdit,
        eMemoEdit,
        eCheckEdit
    }

    /// <summary>
    /// Values run consecutively from 0 and the enum has no Flags attribute. Each member names one
    /// option, so members cannot be combined with bitwise OR.
    /// </summary>
    public enum CustomViewOptionsFlags
    {
        AutoCalcPreviewLineCount,
        AutoWidth,
        ShowButtons,
        ShowColumns,
        ShowFocusedFrame,
        ShowHorzLines,
        ShowIndentAsRowStyle,
        ShowIndicator,
        ShowPreview,
        ShowRoot,
        ShowRowFooterSummary,
        ShowSummaryFooter,
        ShowVertLines
    }

    /// <summary>
    /// Same layout as the view options: consecutive values from 0 and no Flags attribute, so each
    /// member selects a single behaviour option.
    /// </summary>
    public enum CustomBehaviorOptionsFlags
    {
        AutoChangeParent,
        AutoMoveRowFocus,
        AutoNodeHeight,
        AutoSelectAllInEditor,
        CanCloneNodesOnDrop,
        CloseEditorOnLostFocus,
        DragNodes,
        Editable,
        ExpandNodeOnDrag,
        EnterMovesNextColumn,
        KeepSelectedOnClick,
        MouseUpEditorActivation,
        MoveOnEdit,
        MultiSelect,
        PopulateServiceColumns,
        ResizeNodes,
        ShowToolTips
    }

    public enum CustomControlStyle
    {
        Default,
        Flat,
        Style3D,
        Office2003
    }

    public enum ImageType
    {
        Bitmap,
        Icon
    }

    /// <summary>
    /// None is 0, which is also the value a default instance of this enum holds.
    /// </summary>
    public enum CustomHitInfoType
    {
        None,
        Empty,
        Cell,
        RowEdge,
        ColumnHeader,
        ColumnEdge,
        RowButton
    }

    public enum CustomSortOrder
    {
        None,
        Asc,
        Desc
    }

    public enum CustomMouseButtons
    {
        None,
        Left,
        Right,
        Middle
    }

    /// <summary>
    /// All is simply the next value, 5, not a union of the other members, since none carry bit
    /// values.
    /// </summary>
    public enum CustomDragDropEffects
    {
        None,
        Copy,
        Move,
        Link,
        Scroll,
        All
    }

    /// <summary>
    /// Consecutive values without Flags, so each member names one column option rather than a bit.
    /// </summary>
    public enum CustomColumnOptions
    {
        CanFocused,
        CanMoved,
        CanMovedToCustomizationForm,
        CanResized,
        CanSorted,
        FixedWidth,
        ReadOnly,
        ShowInCustomizationForm
    }

    /// <summary>
    /// Chooses which branch ColumnChangeOperation.Execute takes on each node.
    /// </summary>
    public enum ColumnChangeOperationType
    {
        Add,
        Remove,
        Clear
    }
}
