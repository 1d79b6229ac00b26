// Stand-in for the commercial grid library (see README): look and feel settings.
using System;
using DevExpress.Utils.Drawing;

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, Style3D, Office2003, WindowsXP }
    public enum ActiveLookAndFeelStyle { Flat, Style3D, Office2003, WindowsXP }

    public class UserLookAndFeel
    {
        private LookAndFeelStyle style = LookAndFeelStyle.Flat;
        private bool useWindowsXPTheme;
        private bool useDefaultLookAndFeel = true;

        public event EventHandler StyleChanged;

        public LookAndFeelStyle Style { get { return style; } set { style = value; OnChanged(); } }
        public bool UseWindowsXPTheme { get { return useWindowsXPTheme; } set { useWindowsXPTheme = value; OnChanged(); } }
        public bool UseDefaultLookAndFeel { get { return useDefaultLookAndFeel; } set { useDefaultLookAndFeel = value; OnChanged(); } }

        public void SetFlatStyle()
        {
            useWindowsXPTheme = false;
            useDefaultLookAndFeel = false;
            Style = LookAndFeelStyle.Flat;
        }

        /// <summary>
        /// The style that painting uses: the Windows XP theme when it is asked for, else the
        /// style set here.
        /// </summary>
        public ActiveLookAndFeelStyle ActiveStyle
        {
            get { return useWindowsXPTheme ? ActiveLookAndFeelStyle.WindowsXP : (ActiveLookAndFeelStyle)style; }
        }

        /// <summary>
        /// The header painter of the active style.
        /// </summary>
        public HeaderObjectPainter GetHeaderPainter()
        {
            if (ActiveStyle == ActiveLookAndFeelStyle.WindowsXP)
                return new SkinHeaderObjectPainter(new Helpers.EmbeddedLookAndFeel(LookAndFeelStyle.WindowsXP));
            return new HeaderObjectPainter(new HeaderButtonPainter(style));
        }

        private void OnChanged()
        {
            StyleChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace DevExpress.LookAndFeel.Helpers
{
    /// <summary>
    /// A look and feel that hands out the painters of one style.
    /// </summary>
    public class EmbeddedLookAndFeel
    {
        public EmbeddedLookAndFeel(LookAndFeelStyle style)
        {
            Painter = new LookAndFeelPainters(style);
        }

        public LookAndFeelPainters Painter { get; private set; }
    }

    public class LookAndFeelPainters
    {
        public LookAndFeelPainters(LookAndFeelStyle style)
        {
            Button = new HeaderButtonPainter(style);
        }

        public ObjectPainter Button { get; private set; }
    }
}
