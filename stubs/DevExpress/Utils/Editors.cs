// Stand-in for the commercial grid library (see README): the in-cell editors' descriptions. Cells
// are only painted here; the tree list never opens an editor of its own.
using System.Drawing;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// A plain repository item paints nothing in a cell.
    /// </summary>
    public class RepositoryItem
    {
    }

    /// <summary>
    /// Paints the cell's text wrapped over several lines.
    /// </summary>
    public class RepositoryItemMemoEdit : RepositoryItem
    {
    }

    /// <summary>
    /// Paints a check box for the cell's value.
    /// </summary>
    public class RepositoryItemCheckEdit : RepositoryItem
    {
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    public class BaseEditViewInfo
    {
        public BaseEditViewInfo(Rectangle bounds) { Bounds = bounds; }
        public Rectangle Bounds { get; set; }
    }
}

namespace DevExpress.XtraEditors.Customization
{
    /// <summary>
    /// A small sizable tool window that the grid places itself.
    /// </summary>
    public class CustomizationFormBase : System.Windows.Forms.Form
    {
        /// <summary>
        /// Asks for the default place of the form.
        /// </summary>
        public static readonly Point DefaultPoint = new Point(-10000, -10000);

        public CustomizationFormBase()
        {
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            Size = new Size(180, 240);
        }
    }
}
