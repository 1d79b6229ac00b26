namespace Autodesk.Inventor.Forms.Utility;

using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal static class WinAPI
{
    private const int GWL_HWNDPARENT = -8;

    [DllImport("user32.dll")]
    private static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

    /// <summary>
    /// Makes the owner window own the window, so it stays above its owner.
    /// </summary>
    public static void SetWindowOwner(IntPtr window, IntPtr owner)
    {
        try
        {
            SetWindowLong(window, GWL_HWNDPARENT, owner);
        }
        catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
        {
            // Without user32 (Mono off Windows) the owner is set through WinForms.
            if (Control.FromHandle(window) is Form form && Control.FromHandle(owner) is Form ownerForm)
            {
                form.Owner = ownerForm;
            }
        }
    }
}
