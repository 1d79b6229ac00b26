namespace TreeControlDotNET_Utilities;

/// <summary>
/// The ids of the localized menu and find panel strings that ContextMenuStringLoader serves.
/// </summary>
public enum EContextMenuStringId
{
    SORTASCENDING,
    SORTDESCENDING,
    COLUMNCHOOSER,
    BESTFIT,
    BESTFITALLCOLUMNS,
    CLEARSORT,
    BENDTABLECOPYTABLE,
    BENDTABLEPASTETABLE,
    BENDTABLEINSERTCOLUMN,
    BENDTABLEDELETECOLUMN,
    BENDTABLEPASTEDATA,
    TYPEKEYWORD
}
