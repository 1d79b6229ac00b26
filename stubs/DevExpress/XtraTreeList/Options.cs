// Stand-in for the commercial grid library (see README): the option sets. Options that nothing
// here draws (footer, preview, summaries) only store their value.
using DevExpress.Utils;

namespace DevExpress.XtraTreeList
{
    /// <summary>
    /// The library's DrawFocusRectStyle also has RowFocus, which this stub lacks.
    /// </summary>
    public enum DrawFocusRectStyle { None, CellFocus, RowFullFocus }
    /// <summary>
    /// The library's DragNodesMode also has Single, which this stub lacks.
    /// </summary>
    public enum DragNodesMode { None, Multiple }
    /// <summary>
    /// Filter is the only member in this stub, so an unset Behavior reads as Filter, while the
    /// library's FindPanelBehavior also has Default and Search.
    /// </summary>
    public enum FindPanelBehavior { Filter }

    public class TreeListOptionsView
    {
        public bool AutoCalcPreviewLineCount { get; set; }
        public bool AutoWidth { get; set; } = true;
        public bool ShowButtons { get; set; } = true;
        public bool ShowColumns { get; set; } = true;
        public DrawFocusRectStyle FocusRectStyle { get; set; } = DrawFocusRectStyle.CellFocus;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowIndentAsRowStyle { get; set; }
        public bool ShowIndicator { get; set; } = true;
        public bool ShowPreview { get; set; }
        public bool ShowRoot { get; set; } = true;
        public bool ShowRowFooterSummary { get; set; }
        public bool ShowSummaryFooter { get; set; }
        public bool ShowVertLines { get; set; } = true;
    }

    public class TreeListOptionsBehavior
    {
        public bool AllowExpandOnDblClick { get; set; } = true;
        public bool AutoChangeParent { get; set; } = true;
        public bool AutoNodeHeight { get; set; } = true;
        public bool AutoSelectAllInEditor { get; set; } = true;
        public bool CloseEditorOnLostFocus { get; set; } = true;
        public bool Editable { get; set; } = true;
        public bool EnableFiltering { get; set; }
        public bool PopulateServiceColumns { get; set; }
        public bool ResizeNodes { get; set; } = true;
        public bool ShowToolTips { get; set; } = true;
    }

    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
    }

    public class TreeListOptionsNavigation
    {
        public bool AutoMoveRowFocus { get; set; }
    }

    public class TreeListOptionsDragAndDrop
    {
        public bool CanCloneNodesOnDrop { get; set; }
        public DragNodesMode DragNodesMode { get; set; }
        public bool ExpandNodeOnDrag { get; set; } = true;
    }

    public class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool ShowAutoFilterRowItem { get; set; } = true;
        public bool ShowExpandCollapseItems { get; set; } = true;
    }

    public class TreeListOptionsFind
    {
        public bool AllowFindPanel { get; set; } = true;
        public bool AllowIncrementalSearch { get; set; }
        public bool AlwaysVisible { get; set; }
        public FindPanelBehavior Behavior { get; set; }
        public bool ClearFindOnClose { get; set; } = true;
        public bool ExpandNodesOnIncrementalSearch { get; set; }
        public int FindDelay { get; set; } = 1000;
        public string FindNullPrompt { get; set; } = "";
        public bool HighlightFindResults { get; set; } = true;
        public bool ShowFindButton { get; set; } = true;
    }

    public class TreeListOptionsColumn
    {
        public bool AllowFocus { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowMoveToCustomizationForm { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool FixedWidth { get; set; }
        public bool ReadOnly { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
    }

    public class TreeListOptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
    }

    public class TreeListAppearanceCollection
    {
        public AppearanceObject Empty { get; } = new AppearanceObject { BackColor = System.Drawing.SystemColors.Window };
        public AppearanceObject Row { get; } = new AppearanceObject { BackColor = System.Drawing.SystemColors.Window, ForeColor = System.Drawing.SystemColors.WindowText };
        public AppearanceObject SelectedRow { get; } = new AppearanceObject { BackColor = System.Drawing.SystemColors.Highlight, ForeColor = System.Drawing.SystemColors.HighlightText };
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject { BackColor = System.Drawing.SystemColors.Highlight, ForeColor = System.Drawing.SystemColors.HighlightText };
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject { BackColor = System.Drawing.SystemColors.Control, ForeColor = System.Drawing.SystemColors.ControlText };
        public AppearanceObject HorzLine { get; } = new AppearanceObject();
        public AppearanceObject VertLine { get; } = new AppearanceObject();
    }
}
