/*
 * Base form that applies a process-wide font and owner window when it loads, and sets up
 * window-state persistence when the concrete class carries PersistWindowStateAttribute. Callers
 * set the shared owner and font once through the static setters. Each form copies them in OnLoad
 * unless its UseWindowOwner or UseWindowFont flag is cleared. When persistence is active, the
 * persister's load and save events are forwarded to the overridable OnLoadSettings and
 * OnSaveSettings hooks.
 */
namespace Autodesk.Inventor.Forms;

using System;
using System.Drawing;
using System.Windows.Forms;

using Utility;

[System.CLSCompliant(false)]
public class CommonForm : Form
{
    private WindowStatePersister m_statePersister;

    /// <summary>
    /// Both flags default to true, so a subclass opts out by clearing them in its own constructor,
    /// which runs after this one but before OnLoad.
    /// </summary>
    protected CommonForm()
    {
        UseWindowOwner = true;
        UseWindowFont = true;

        // GetType() returns the most derived type even here, so the attribute on the subclass is
        // found before the subclass constructor has run.
        CheckPersistWindowState();
    }

    protected bool UseWindowOwner
    {
        get;
        set;
    }

    protected bool UseWindowFont
    {
        get;
        set;
    }

    /// <summary>
    /// Stores the owner of the form to be used on the next load.
    /// </summary>
    public static IWin32Window CommonWindowOwner
    {
        get;
        set;
    }

    public static Font CommonWindowFont
    {
        get;
        set;
    }

    /// <summary>
    /// Call this method to set the common window owner for all
    /// windows forms.
    /// </summary>
    public static void SetCommonWindowOwner(IntPtr ownerHWnd)
    {
        // Wraps the raw handle so it can be stored as an IWin32Window and its Handle read later in
        // UpdateOwner.
        var nwin = new NativeWindow();
        nwin.AssignHandle(ownerHWnd);
        CommonWindowOwner = nwin;
    }

    public static void SetInventorDisplayFont(Font inventorDisplayFont)
    {
        // Stores a clone rather than the caller's font, so disposing the passed font leaves the
        // shared one intact.
        CommonWindowFont = (Font)inventorDisplayFont.Clone();
    }

    private void CheckPersistWindowState()
    {
        // With inherit set to true, the attribute on any base class also enables persistence, and
        // only the first match is used.
        var attr = GetType().GetCustomAttributes(typeof(PersistWindowStateAttribute), true);
        if (attr.Length == 0)
        {
            return;
        }

        var settings = (PersistWindowStateAttribute)attr[0];
        m_statePersister = new WindowStatePersister(this, settings);
        m_statePersister.LoadState += this.m_statePersister_LoadState;
        m_statePersister.SaveState += this.m_statePersister_SaveState;
    }

    private void m_statePersister_SaveState(object sender, PersistWindowStateEventArgs e)
    {
        this.OnSaveSettings(e.Settings);
    }

    private void m_statePersister_LoadState(object sender, PersistWindowStateEventArgs e)
    {
        this.OnLoadSettings(e.Settings);
    }

    protected virtual void OnSaveSettings(FormSettings settings)
    {
    }

    protected virtual void OnLoadSettings(FormSettings settings)
    {
    }

    protected override void OnLoad(EventArgs e)
    {
        // Font and owner are applied before base.OnLoad raises Load, so Load handlers already see
        // them.
        this.UpdateFont();
        this.UpdateOwner();

        base.OnLoad(e);
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        base.OnFormClosed(e);

        this.m_statePersister = null;
    }

    protected virtual void UpdateFont()
    {
        if (this.UseWindowFont && CommonWindowFont is not null)
        {
            this.Font = CommonWindowFont;
        }
    }

    protected virtual void UpdateOwner()
    {
        // An owner already set through Form.Owner wins, so the shared owner goes only to unowned
        // forms.
        if (this.UseWindowOwner && this.Owner is null && CommonWindowOwner is not null)
        {
            WinAPI.SetWindowOwner(this.Handle, CommonWindowOwner.Handle);
        }
    }

    public virtual FormSettings GetFormSettings()
    {
        return null;
    }
}
