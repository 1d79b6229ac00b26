namespace Autodesk.Inventor.Forms.Utility;

using System;
using System.Windows.Forms;

/// <summary>
/// Gives a form back its stored location, size (a sizable form's only) and window state on load, and
/// stores them on close.
/// </summary>
public class WindowStatePersister
{
    private readonly Form m_form;
    private readonly FormSettings m_settings;

    public WindowStatePersister(Form form, PersistWindowStateAttribute attribute)
    {
        m_form = form;
        // Each form class keeps its values under its own settings key.
        m_settings = new FormSettings(form.GetType().FullName);
        form.Load += this.Form_Load;
        form.FormClosed += this.Form_FormClosed;
    }

    public event EventHandler<PersistWindowStateEventArgs> LoadState;

    public event EventHandler<PersistWindowStateEventArgs> SaveState;

    private void Form_Load(object sender, EventArgs e)
    {
        // An empty size is the default: nothing was stored yet.
        if (!m_settings.FormSize.IsEmpty)
        {
            m_form.StartPosition = FormStartPosition.Manual;
            m_form.Location = m_settings.FormLocation;
            // A form whose border the user cannot resize keeps the size it was designed with.
            if (m_form.FormBorderStyle == FormBorderStyle.Sizable || m_form.FormBorderStyle == FormBorderStyle.SizableToolWindow)
                m_form.Size = m_settings.FormSize;
            m_form.WindowState = m_settings.FormState;
        }

        LoadState?.Invoke(this, new PersistWindowStateEventArgs(m_settings));
    }

    private void Form_FormClosed(object sender, FormClosedEventArgs e)
    {
        // A maximized or minimized form stores its normal bounds, to come back to on restore.
        var bounds = m_form.WindowState == FormWindowState.Normal ? m_form.Bounds : m_form.RestoreBounds;
        m_settings.FormLocation = bounds.Location;
        m_settings.FormSize = bounds.Size;
        m_settings.FormState = m_form.WindowState;

        SaveState?.Invoke(this, new PersistWindowStateEventArgs(m_settings));
        m_settings.Save();
    }
}
