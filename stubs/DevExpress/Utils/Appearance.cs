// Stand-in for the commercial grid library (see README): appearances and their text drawing.
using System.Drawing;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum WordWrap { Default, NoWrap, Wrap }
    public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
        public Trimming Trimming { get; set; }
    }

    public class AppearanceOptions
    {
        /// <summary>
        /// Starts true in this stub, and assigning a colour never changes these flags, unlike
        /// DevExpress, where each Use flag starts false and turns true once its property is set.
        /// </summary>
        public bool UseBackColor { get; set; } = true;
        public bool UseTextOptions { get; set; }
    }

    public class AppearanceObject
    {
        private Font font;

        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get { return font ?? System.Windows.Forms.Control.DefaultFont; } set { font = value; } }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

        /// <summary>
        /// A copy whose unset colours come from the defaults, used for one painting pass.
        /// </summary>
        public AppearanceObject Combine(AppearanceObject defaults)
        {
            AppearanceObject result = new AppearanceObject();
            result.BackColor = BackColor.IsEmpty ? defaults.BackColor : BackColor;
            result.ForeColor = ForeColor.IsEmpty ? defaults.ForeColor : ForeColor;
            result.font = font ?? defaults.font;
            result.TextOptions.HAlignment = TextOptions.HAlignment == HorzAlignment.Default ? defaults.TextOptions.HAlignment : TextOptions.HAlignment;
            result.TextOptions.WordWrap = TextOptions.WordWrap == WordWrap.Default ? defaults.TextOptions.WordWrap : TextOptions.WordWrap;
            result.TextOptions.Trimming = TextOptions.Trimming == Trimming.Default ? defaults.TextOptions.Trimming : TextOptions.Trimming;
            return result;
        }

        /// <summary>
        /// The string format that the text options describe: alignment, wrapping and trimming.
        /// </summary>
        public StringFormat GetStringFormat()
        {
            StringFormat format = new StringFormat();
            format.Alignment = TextOptions.HAlignment == HorzAlignment.Center ? StringAlignment.Center
                : TextOptions.HAlignment == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
            // Text is always centred vertically in this stub because its text options have no
            // vertical setting, unlike the library's TextOptions, which has VAlignment.
            format.LineAlignment = StringAlignment.Center;
            if (TextOptions.WordWrap != WordWrap.Wrap) format.FormatFlags |= StringFormatFlags.NoWrap;
            switch (TextOptions.Trimming)
            {
                case Trimming.None: format.Trimming = StringTrimming.None; break;
                case Trimming.Character: format.Trimming = StringTrimming.Character; break;
                case Trimming.Word: format.Trimming = StringTrimming.Word; break;
                case Trimming.EllipsisWord: format.Trimming = StringTrimming.EllipsisWord; break;
                case Trimming.EllipsisPath: format.Trimming = StringTrimming.EllipsisPath; break;
                default: format.Trimming = StringTrimming.EllipsisCharacter; break;
            }
            return format;
        }

        public void DrawString(Drawing.GraphicsCache cache, string text, Rectangle bounds, StringFormat format)
        {
            using (Brush brush = new SolidBrush(ForeColor.IsEmpty ? SystemColors.WindowText : ForeColor))
                DrawString(cache, text, bounds, Font, brush, format);
        }

        public void DrawString(Drawing.GraphicsCache cache, string text, Rectangle bounds, Font font, Brush foreBrush, StringFormat format)
        {
            if (string.IsNullOrEmpty(text) || bounds.Width <= 0 || bounds.Height <= 0) return;
            cache.Graphics.DrawString(text, font, foreBrush, bounds, format);
        }
    }
}
