/*
 * Event data that hands one FormSettings object, fixed when the arguments are created, to the
 * event's handlers.
 */
namespace Autodesk.Inventor.Forms.Utility;

using System;

public class PersistWindowStateEventArgs : EventArgs
{
    public PersistWindowStateEventArgs(FormSettings settings)
    {
        Settings = settings;
    }

    public FormSettings Settings { get; }
}
