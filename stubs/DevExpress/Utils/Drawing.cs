// Stand-in for the commercial grid library (see README): header painting objects. Painting is a
// plain grid, not the vendor's look: each look style gets its own simple header.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.Utils.Drawing
{
    public enum ObjectState { Normal, Pressed }

    /// <summary>
    /// Graphics and the brushes and pens made for one painting pass.
    /// </summary>
    public class GraphicsCache
    {
        public GraphicsCache(Graphics graphics) { Graphics = graphics; }
        public Graphics Graphics { get; private set; }
    }

    public class ObjectInfoArgs
    {
        public Rectangle Bounds { get; set; }
        public GraphicsCache Cache { get; set; }
        public Graphics Graphics { get { return Cache?.Graphics; } }
        public ObjectState State { get; set; }
    }

    /// <summary>
    /// What a header shows: its caption area, appearance, and the glyphs inside it.
    /// </summary>
    public class HeaderObjectInfoArgs : ObjectInfoArgs
    {
        public AppearanceObject Appearance { get; set; } = new AppearanceObject();
        public string Caption { get; set; }
        public Point TopLeft { get { return Bounds.Location; } }
        public Rectangle CaptionRect { get; set; }
        public InnerElementsCollection InnerElements { get; } = new InnerElementsCollection();
    }

    /// <summary>
    /// Glyphs drawn inside a header, such as the sort arrow, placed relative to the header.
    /// </summary>
    public class InnerElementsCollection
    {
        private readonly List<KeyValuePair<ObjectPainter, ObjectInfoArgs>> elements = new List<KeyValuePair<ObjectPainter, ObjectInfoArgs>>();

        public int Count { get { return elements.Count; } }

        public void Add(ObjectPainter painter, ObjectInfoArgs args)
        {
            elements.Add(new KeyValuePair<ObjectPainter, ObjectInfoArgs>(painter, args));
        }

        /// <summary>
        /// Draws each element offset by the given point from the owner's top-left corner.
        /// </summary>
        public void DrawObjects(ObjectInfoArgs owner, GraphicsCache cache, Point offset)
        {
            foreach (KeyValuePair<ObjectPainter, ObjectInfoArgs> element in elements)
            {
                Rectangle saved = element.Value.Bounds;
                Rectangle bounds = saved;
                bounds.Offset(owner.Bounds.X + offset.X, owner.Bounds.Y + offset.Y);
                element.Value.Bounds = bounds;
                element.Value.Cache = cache;
                element.Key.DrawObject(element.Value);
                element.Value.Bounds = saved;
            }
        }
    }

    public class ObjectPainter
    {
        public virtual void DrawObject(ObjectInfoArgs e)
        {
        }

        /// <summary>
        /// The area inside the object's border.
        /// </summary>
        public virtual Rectangle GetObjectClientRectangle(ObjectInfoArgs e)
        {
            Rectangle r = e.Bounds;
            r.Inflate(-2, -2);
            return r;
        }
    }

    /// <summary>
    /// The background and border of a header, in one of the look styles.
    /// </summary>
    public class HeaderButtonPainter : ObjectPainter
    {
        private readonly LookAndFeelStyle style;

        public HeaderButtonPainter(LookAndFeelStyle style) { this.style = style; }

        public override void DrawObject(ObjectInfoArgs e)
        {
            HeaderObjectInfoArgs header = e as HeaderObjectInfoArgs;
            Color back = header == null || header.Appearance.BackColor.IsEmpty ? SystemColors.Control : header.Appearance.BackColor;
            Rectangle r = e.Bounds;
            Graphics g = e.Graphics;
            switch (style)
            {
                case LookAndFeelStyle.Office2003:
                    using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(r, ControlPaint.LightLight(back), back, 90f))
                        g.FillRectangle(brush, r);
                    g.DrawLine(SystemPens.ControlDark, r.Right - 1, r.Top + 3, r.Right - 1, r.Bottom - 4);
                    g.DrawLine(SystemPens.ControlDark, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
                    break;
                case LookAndFeelStyle.Style3D:
                    using (var brush = new SolidBrush(back)) g.FillRectangle(brush, r);
                    ControlPaint.DrawBorder3D(g, r, e.State == ObjectState.Pressed ? Border3DStyle.Sunken : Border3DStyle.Raised);
                    break;
                case LookAndFeelStyle.WindowsXP:
                    using (var brush = new SolidBrush(back)) g.FillRectangle(brush, r);
                    using (var pen = new Pen(ControlPaint.Dark(back))) g.DrawLine(pen, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
                    using (var pen = new Pen(ControlPaint.Light(back))) g.DrawLine(pen, r.Right - 1, r.Top + 4, r.Right - 1, r.Bottom - 5);
                    break;
                default:
                    using (var brush = new SolidBrush(back)) g.FillRectangle(brush, r);
                    ControlPaint.DrawBorder(g, r, SystemColors.ControlDark, e.State == ObjectState.Pressed ? ButtonBorderStyle.Inset : ButtonBorderStyle.Solid);
                    break;
            }
        }
    }

    public class HeaderObjectPainter : ObjectPainter
    {
        public HeaderObjectPainter(ObjectPainter buttonPainter) { ButtonPainter = buttonPainter; }

        public ObjectPainter ButtonPainter { get; private set; }

        /// <summary>
        /// Draws the button, then the inner glyphs and the caption, both placed relative to the
        /// client rectangle: CaptionRect offset by (client location minus TopLeft) is the caption
        /// area.
        /// </summary>
        public override void DrawObject(ObjectInfoArgs e)
        {
            HeaderObjectInfoArgs info = (HeaderObjectInfoArgs)e;
            Rectangle client = GetObjectClientRectangle(info);
            Point offset = new Point(client.X - info.TopLeft.X, client.Y - info.TopLeft.Y);
            ButtonPainter.DrawObject(info);
            info.InnerElements.DrawObjects(info, info.Cache, offset);
            Rectangle caption = info.CaptionRect;
            caption.Offset(offset);
            info.Appearance.DrawString(info.Cache, info.Caption, caption, info.Appearance.GetStringFormat());
        }
    }

    /// <summary>
    /// The header painter of the Windows XP look, which paints through its look-and-feel provider.
    /// </summary>
    public class SkinHeaderObjectPainter : HeaderObjectPainter
    {
        public SkinHeaderObjectPainter(LookAndFeel.Helpers.EmbeddedLookAndFeel provider) : base(provider.Painter.Button)
        {
            Provider = provider;
        }

        public object Provider { get; private set; }
    }

    /// <summary>
    /// The sort arrow of a sorted column's header.
    /// </summary>
    public class SortedShapeObjectPainter : ObjectPainter
    {
        public override void DrawObject(ObjectInfoArgs e)
        {
            SortedShapeObjectInfoArgs info = (SortedShapeObjectInfoArgs)e;
            Rectangle r = e.Bounds;
            int cx = r.X + r.Width / 2;
            Point[] arrow = info.Ascending
                ? new[] { new Point(cx, r.Top + 2), new Point(r.Left + 1, r.Bottom - 3), new Point(r.Right - 1, r.Bottom - 3) }
                : new[] { new Point(cx, r.Bottom - 3), new Point(r.Left + 1, r.Top + 2), new Point(r.Right - 1, r.Top + 2) };
            e.Graphics.FillPolygon(SystemBrushes.ControlDarkDark, arrow);
        }
    }

    public class SortedShapeObjectInfoArgs : ObjectInfoArgs
    {
        public bool Ascending { get; set; }
    }
}
