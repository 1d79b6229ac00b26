// Stand-in for the commercial grid library (see README): painting helpers, tool tips and form
// placement.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Paint
{
    /// <summary>
    /// Plain GDI+ drawing calls.
    /// </summary>
    public class XPaint
    {
        public static XPaint Graphics { get; } = new XPaint();

        /// <summary>
        /// Text is always drawn with GDI+ here, so there is nothing to switch.
        /// </summary>
        public static void ForceTextRenderPaint()
        {
        }

        public void FillRectangle(System.Drawing.Graphics g, Brush brush, Rectangle r)
        {
            g.FillRectangle(brush, r);
        }

        public void DrawRectangle(System.Drawing.Graphics g, Pen pen, Rectangle r)
        {
            g.DrawRectangle(pen, r.X, r.Y, r.Width - 1, r.Height - 1);
        }

        public void DrawFocusRectangle(System.Drawing.Graphics g, Rectangle r, Color foreColor, Color backColor)
        {
            ControlPaint.DrawFocusRectangle(g, r, foreColor, backColor);
        }
    }
}

namespace DevExpress.Utils
{
    public static class ControlUtils
    {
        /// <summary>
        /// Moves a form of the given size so that it stays on the screen that holds the location.
        /// </summary>
        public static Point CalcLocation(Point location, Point screenPoint, Size size)
        {
            Rectangle screen = Screen.FromPoint(screenPoint).WorkingArea;
            int x = Math.Max(screen.Left, Math.Min(location.X, screen.Right - size.Width));
            int y = Math.Max(screen.Top, Math.Min(location.Y, screen.Bottom - size.Height));
            return new Point(x, y);
        }
    }

    public delegate void ToolTipControllerBeforeShowEventHandler(object sender, ToolTipControllerShowEventArgs e);

    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public ToolTipControllerShowEventArgs(Control selectedControl, object selectedObject, string toolTip)
        {
            SelectedControl = selectedControl;
            SelectedObject = selectedObject;
            ToolTip = toolTip;
        }
        public Control SelectedControl { get; private set; }
        public object SelectedObject { get; private set; }
        public string ToolTip { get; set; }
        public bool Show { get; set; } = true;
    }

    /// <summary>
    /// Shows tool tips for a control after BeforeShow has had its say.
    /// </summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip toolTip = new ToolTip();

        public ToolTipController()
        {
        }

        public ToolTipController(IContainer container) : this()
        {
            container?.Add(this);
        }

        public event ToolTipControllerBeforeShowEventHandler BeforeShow;

        /// <summary>
        /// Raises BeforeShow and shows the tip at the point unless the handler said no. Returns
        /// whether it was shown.
        /// </summary>
        public bool ShowHint(Control control, object selectedObject, string text, Point clientPoint)
        {
            ToolTipControllerShowEventArgs e = new ToolTipControllerShowEventArgs(control, selectedObject, text);
            BeforeShow?.Invoke(this, e);
            if (!e.Show || string.IsNullOrEmpty(e.ToolTip))
            {
                HideHint(control);
                return false;
            }
            toolTip.Show(e.ToolTip, control, clientPoint.X + 12, clientPoint.Y + 16);
            return true;
        }

        public void HideHint(Control control)
        {
            toolTip.Hide(control);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
