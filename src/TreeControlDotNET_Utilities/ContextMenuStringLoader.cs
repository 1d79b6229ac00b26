/*
 * Maps context menu string IDs to text from the project resources, using a dictionary filled once
 * in the static constructor. The resource values are read at that moment, so later lookups return
 * the strings as they were when the class was first used.
 */
namespace TreeControlDotNET_Utilities;

using System;
using System.Collections.Generic;
using TreeControlDotNET.Properties;

public static class ContextMenuStringLoader
{
    private static Dictionary<EContextMenuStringId, String> _Dictionary;

    static ContextMenuStringLoader()
    {
        _Dictionary = new Dictionary<EContextMenuStringId, String>()
        {
            {EContextMenuStringId.SORTASCENDING, Resources.MENU_SortAscending},
            {EContextMenuStringId.SORTDESCENDING, Resources.MENU_SortDescending},
            {EContextMenuStringId.COLUMNCHOOSER, Resources.MENU_ColumnChooser},
            {EContextMenuStringId.BESTFIT, Resources.MENU_BestFit},
            {EContextMenuStringId.BESTFITALLCOLUMNS, Resources.MENU_BestFitAll},
            {EContextMenuStringId.CLEARSORT, Resources.MENU_ClearSort},
            {EContextMenuStringId.BENDTABLECOPYTABLE, Resources.MENU_CopyTable},
            {EContextMenuStringId.BENDTABLEPASTETABLE, Resources.MENU_PasteTable},
            {EContextMenuStringId.BENDTABLEINSERTCOLUMN, Resources.MENU_InsertColumn},
            {EContextMenuStringId.BENDTABLEDELETECOLUMN, Resources.MENU_DeleteColumn},
            {EContextMenuStringId.BENDTABLEPASTEDATA, Resources.MENU_PasteData},
            {EContextMenuStringId.TYPEKEYWORD, Resources.TypeKeyword}
        };
    }

    /// <summary>
    /// An extension method, callable as id.GetLocalizedString(). An ID missing from the dictionary
    /// throws KeyNotFoundException.
    /// </summary>
    public static String GetLocalizedString(this EContextMenuStringId id)
    {
        return _Dictionary[id];
    }
}
