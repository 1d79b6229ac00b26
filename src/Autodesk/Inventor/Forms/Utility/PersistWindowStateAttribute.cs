namespace Autodesk.Inventor.Forms.Utility;

using System;

/// <summary>
/// Marks a CommonForm whose location, size and window state are stored when it closes and given
/// back the next time it loads.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class PersistWindowStateAttribute : Attribute
{
}
