/*
 * Checks rules that the tree list's features depend on, each on a fresh tree with one text column.
 * The tests cover custom sort, per-axis UI scaling of widths and picture offsets, and picture
 * bounds read from a node tag. They also cover a shaded row's height and hatch, and a drag taking
 * its effect from the host's Message handler. Only the row-height test parents the tree to a shown
 * form so it lays out and paints. Dispose frees the control.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CustomTreeListLib;
using DevExpress.XtraTreeList;
using Xunit;

namespace TreeControlDotNET.Tests
{
    /// <summary>
    /// The rules that the tree list's jobs rest on: custom sort order, UI scaling, picture bounds
    /// and the host's answer to a drag.
    /// </summary>
    public class RuleTests : IDisposable
    {
        private readonly ITreeControlDotNET tree = TreeListFactory.CreateTreeList();
        private readonly TreeList control;

        public RuleTests()
        {
            control = (TreeList)tree;
            tree.AddColumn("Name", "Name", "Name", true, false, ColumnEditType.eTextEdit, true);
        }

        public void Dispose()
        {
            control.Dispose();
        }

        [Fact]
        public void CustomSort_NumbersBySuffixThenText_BothWays()
        {
            // Leading numbers sort by value, then by the text after them, and plain text comes
            // after all numbers. Ascending gives 2 a, 2 b, 10, 20 a, abc, and descending gives the
            // exact reverse.
            string[] values = { "abc", "20 a", "2 b", "10", "2 a" };
            foreach (string value in values)
            {
                tree.AddNode(value, -1);
            }
            tree.SetColumnCustomSortMode(0, true);
            var column = (CustomTreeListColumn)control.Columns[0];
            column.SetSortOrder((int)CustomSortOrder.Asc);
            Assert.Equal(new[] { "2 a", "2 b", "10", "20 a", "abc" }, RootValues());
            column.SetSortOrder((int)CustomSortOrder.Desc);
            Assert.Equal(new[] { "abc", "20 a", "10", "2 b", "2 a" }, RootValues());
        }

        private string[] RootValues()
        {
            // With only root nodes, the first GetRootNodeCount visible rows are the roots in
            // display order.
            string[] values = new string[tree.GetRootNodeCount()];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = (string)tree.GetCellValue(tree.GetNodeIdByVisibleIndex(i), 0);
            }
            return values;
        }

        [Fact]
        public void UIScale_EachAxisByItsOwnFactor()
        {
            // The first factor scales horizontal sizes and the second vertical ones. Level and
            // indicator widths of 20 become 30, while header height stays 20.
            tree.SetUIScaleFactor(1.5, 1.0);
            tree.SetTreeLevelWidth(20);
            Assert.Equal(30, control.TreeLevelWidth);
            tree.SetIndicatorWidth(20);
            Assert.Equal(30, control.IndicatorWidth);
            tree.SetColumnHeaderHeight(20);
            Assert.Equal(20, control.ColumnPanelRowHeight);

            var images = new ImageCollection();
            using (var bitmap = new Bitmap(16, 16))
            using (var target = new Bitmap(64, 64))
            using (Graphics g = Graphics.FromImage(target))
            {
                images.AddImage(1, bitmap.GetHbitmap().ToInt64(), (int)ImageType.Bitmap, 16, 16);
                var drawer = new CustomDrawer(images);
                drawer.SetUIScaleFactor(1.5, 1.0);
                var bounds = new Rectangle(0, 0, 64, 20);
                // bounds is passed by ref and comes back with X at 24, which is the 16-pixel
                // picture width times 1.5.
                drawer.DrawPicture(g, ref bounds, 1, false, false);
                Assert.Equal(24, bounds.X);
            }
        }

        [Fact]
        public void GetPictureBounds_IsEmptyForAnotherTag()
        {
            // While the node tag is an IntPtr the picture bounds are empty; once the tag is a
            // Rect, GetPictureBounds returns that Rect.
            var row = new _RowInfo { CellinfoArray = new[] { new _CellInfo { value = "a", nPic = -1, ForeColor = -1, BackColor = -1 } }, iNodeTag = new IntPtr(5) };
            int id = tree.AddNodeEx(row, -1);
            Assert.Equal(0, tree.GetPictureBounds(id).Width);
            tree.SetNodeTag(id, new Rect { X = 1, Y = 2, Width = 3, Height = 4 });
            Assert.Equal(3, tree.GetPictureBounds(id).Width);
        }

        [Fact]
        public void RowHeightAndHatch_OfATallShadedCell()
        {
            using (var host = new Form { Width = 400, Height = 300 })
            {
                tree.SetParent(host.Handle);
                tree.SetSize(300, 200);
                tree.DisableColumnAutoWidth(true);
                tree.SetColumnWidth(0, 40);
                int id = tree.AddNode("a", -1);
                tree.SetRowHeight(id, 61);
                tree.SetRowShadeStyle(id, true);
                host.Show();
                Application.DoEvents();
                Rect cell = tree.GetCellBounds(id, 0);
                Assert.InRange(cell.Height, 60, 61);
                // The cell must be 60 or 61 tall and at least 10 pixels narrower than it is tall.
                Assert.InRange(cell.Width, 10, cell.Height - 10);

                using (var bitmap = new Bitmap(control.Width, control.Height))
                {
                    control.DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                    // Every hatch line runs at 45 degrees, 3 pixels from the next.
                    int lines = 0;
                    // Only pixels inside the cell's one-pixel edge are checked. Needing more black
                    // pixels than the cell is tall shows that more than one hatch line was drawn.
                    for (int x = cell.X + 1; x < cell.X + cell.Width - 1; x++)
                    {
                        for (int y = cell.Y + 1; y < cell.Y + cell.Height - 1; y++)
                        {
                            if (bitmap.GetPixel(x, y).ToArgb() == Color.Black.ToArgb())
                            {
                                Assert.Equal(0, (x + y - cell.X - cell.Y) % 3);
                                lines++;
                            }
                        }
                    }
                    Assert.True(lines > cell.Height);
                }
            }
        }

        [Fact]
        public void Drag_TakesTheHostsEffect()
        {
            int id = tree.AddNode("a", -1);
            tree.Message += (handle, type, data) =>
            {
                if (type == CustomEventType.DragOver || type == CustomEventType.DragDrop)
                {
                    ((MouseDragData)data).effect = (int)CustomDragDropEffects.Copy;
                }
            };
            // The node is stored under its type's full name. OnDragOver and OnDragDrop are
            // protected, so they are invoked through reflection.
            var dataObject = new DataObject(typeof(CustomTreeListNode).FullName, control.FindNodeByID(id));
            foreach (string method in new[] { "OnDragOver", "OnDragDrop" })
            {
                // The args start with Move as the effect. Only the host handler's Copy can make
                // the effect come back as Copy.
                var e = new DragEventArgs(dataObject, 0, 5, 5, DragDropEffects.All, DragDropEffects.Move);
                typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
                Assert.Equal(DragDropEffects.Copy, e.Effect);
            }
        }
    }
}
