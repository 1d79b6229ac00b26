/*
 * Checks the tree list's painting, hit testing and mouse handling by feeding raw window messages
 * straight into the control's `WndProc` and reading pixels from bitmaps it draws of itself. Each
 * test starts from three columns, the last a check column, and three nodes: root, its child and a
 * second root, other, whose Flag cell is null. Cell positions come from `GetCellBounds`, so clicks
 * and pixel reads land wherever the layout puts a cell. Colours passed to the tree are converted
 * by `Argb` before they are compared with bitmap pixels, and every message the tree raises is
 * recorded for `Last` to read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CustomTreeListLib;
using Xunit;

namespace TreeControlDotNET.Tests
{
    /// <summary>
    /// The tree list's view: painting, hit testing and the mouse, driven through window messages
    /// so that the control handles them as it would for a user.
    /// </summary>
    public class ViewTests : IDisposable
    {
        /// <summary>
        /// Mouse message ids passed to `Send`; `internal` lets other test classes reuse them.
        /// </summary>
        internal const int LButtonDown = 0x201, LButtonUp = 0x202, LButtonDblClk = 0x203, RButtonDown = 0x204, RButtonUp = 0x205;
        private readonly Form host = new Form { Width = 600, Height = 400 };
        private readonly ITreeControlDotNET tree = TreeListFactory.CreateTreeList();
        private readonly List<KeyValuePair<CustomEventType, EventArgs>> messages = new List<KeyValuePair<CustomEventType, EventArgs>>();
        private readonly int root, child, other;

        public ViewTests()
        {
            tree.SetParent(host.Handle);
            tree.SetSize(500, 300);
            tree.Message += (handle, type, data) => messages.Add(new KeyValuePair<CustomEventType, EventArgs>(type, data));
            tree.AddColumn("Name", "Name", "Name", true, false, ColumnEditType.eTextEdit, true);
            tree.AddColumn("Value", "Value", "Value", true, false, ColumnEditType.eTextEdit, true);
            tree.AddColumn("Flag", "Flag", "Flag", true, false, ColumnEditType.eCheckEdit, true);
            tree.SetDelimiter("\\|");
            // "other|3" has only two parts, so its Flag cell stays null;
            // `NullCellGetsTheEmptyEditor` relies on this.
            root = tree.AddNode("root|1|false", -1);
            child = tree.AddNode("child|2|true", root);
            other = tree.AddNode("other|3", -1);
            // The form is shown and pending messages are processed so that the tree has laid
            // itself out before any cell bounds are read.
            host.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            host.Dispose();
        }

        /// <summary>
        /// The factory result is also the Windows Forms control, so the cast gives access to its
        /// handle, size and drawing.
        /// </summary>
        private Control Control { get { return (Control)tree; } }

        private T Last<T>(CustomEventType type) where T : EventArgs
        {
            return (T)messages.FindLast(m => m.Key == type).Value;
        }

        private void Send(int msg, Point p, int keys = 0)
        {
            Send(Control, msg, p, keys);
        }

        /// <summary>Hands the control a mouse message at the point, as the window system does.</summary>
        internal static void Send(Control control, int msg, Point p, int keys = 0)
        {
            // lParam carries Y in the high 16 bits and X in the low 16, so (100, 40) becomes (40
            // << 16) | 100; the keys value goes in wParam, and the tests pass 1 with left-button
            // messages and 2 with right ones.
            Message m = Message.Create(control.Handle, msg, (IntPtr)keys, (IntPtr)((p.Y << 16) | (p.X & 0xffff)));
            // The protected `WndProc` is called through reflection, so the message is handled at
            // once, before this call returns, instead of waiting in the message queue.
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { m });
        }

        private void Click(Point p)
        {
            // The button-down carries 1 in wParam and the button-up carries 0.
            Send(LButtonDown, p, 1);
            Send(LButtonUp, p);
        }

        private Point Center(int row, int col)
        {
            Rect r = tree.GetCellBounds(row, col);
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        private Bitmap Draw()
        {
            // The bitmap matches the control's current size, so cell bounds can be used as pixel
            // coordinates.
            Bitmap bitmap = new Bitmap(Control.Width, Control.Height);
            Control.DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            return bitmap;
        }

        /// <summary>The colour near a cell's bottom-right corner, away from its text.</summary>
        private Color Back(Bitmap bitmap, int row, int col)
        {
            Rect r = tree.GetCellBounds(row, col);
            // Three pixels in from the bottom-right corner keeps clear of both the text and the
            // cell's border lines.
            return bitmap.GetPixel(r.X + r.Width - 3, r.Y + r.Height - 3);
        }

        private static int Argb(int hostColour)
        {
            // Host colours keep red in the low byte, green in the next and blue in the third, so
            // 0x000000FF gives red 255, green 0, blue 0.
            return Color.FromArgb(hostColour & 0xFF, (hostColour >> 8) & 0xFF, (hostColour >> 16) & 0xFF).ToArgb();
        }

        [Fact]
        public void CellPaintsTheCombinedStyleThatNodeCellStyleHandsOn()
        {
            // Colours are set at column, row, cell and selected-row level, so each asserted cell
            // shows which setting wins.
            tree.SetColumnBackColor(1, 0x0000FFFF);
            tree.SetRowBackColor(other, 0x00FF0000);
            tree.SetCellBackColor(other, 1, 0x000000FF);
            tree.SetRowSelectedBackColor(child, 0x00008000);
            tree.SelectNode(child, true);
            using (Bitmap bitmap = Draw())
            {
                // root's Value cell has only the column colour; other shows its row colour in Name
                // but its cell colour in Value, so the cell setting wins over the row setting.
                Assert.Equal(Argb(0x0000FFFF), Back(bitmap, root, 1).ToArgb());
                Assert.Equal(Argb(0x00FF0000), Back(bitmap, other, 0).ToArgb());
                Assert.Equal(Argb(0x000000FF), Back(bitmap, other, 1).ToArgb());
                Assert.Equal(Argb(0x00008000), Back(bitmap, child, 0).ToArgb());
            }
            // With row highlighting off, the selected child shows its Value column's colour
            // instead of the selected-row colour.
            tree.EnableRowSelectHighLight(false);
            using (Bitmap bitmap = Draw())
                Assert.Equal(Argb(0x0000FFFF), Back(bitmap, child, 1).ToArgb());
        }

        [Fact]
        public void CentredCellTextIsPaintedInTheMiddle()
        {
            tree.SetCellAlignCenter(other, 1);
            using (Bitmap bitmap = Draw())
            {
                // Scans columns left to right and returns the first x, relative to the cell, where
                // a pixel differs from the cell background, which marks where the text starts; -1
                // means no text was found.
                Func<int, int> textLeft = row =>
                {
                    Rect r = tree.GetCellBounds(row, 1);
                    Color back = Back(bitmap, row, 1);
                    for (int x = r.X + 2; x < r.X + r.Width - 2; x++)
                        for (int y = r.Y + 2; y < r.Y + r.Height - 2; y++)
                            if (bitmap.GetPixel(x, y) != back) return x - r.X;
                    return -1;
                };
                Assert.InRange(textLeft(root), 0, 10);
                // Centred text starts between a third and a half of the cell width, while root's
                // left-aligned text starts within 10 pixels.
                Assert.InRange(textLeft(other), tree.GetCellBounds(other, 1).Width / 3, tree.GetCellBounds(other, 1).Width / 2);
            }
        }

        [Fact]
        public void RedrawOffStopsPaintingUntilTurnedBackOn()
        {
            // `ReDraw` is not counted: two calls turning it off are undone by one call turning it
            // on.
            tree.ReDraw(false);
            tree.ReDraw(false);
            tree.ReDraw(true);
            tree.SetCellBackColor(other, 1, 0x000000FF);
            using (Bitmap bitmap = Draw())
                Assert.Equal(Argb(0x000000FF), Back(bitmap, other, 1).ToArgb());
            // Push and pop are counted, so after two pushes and one pop painting is still off and
            // the new cell colour does not show.
            tree.PushDisableRedraw();
            tree.PushDisableRedraw();
            tree.PopDisableRedraw();
            using (Bitmap bitmap = Draw())
                Assert.NotEqual(Argb(0x000000FF), Back(bitmap, other, 1).ToArgb());
            tree.PopDisableRedraw();
            using (Bitmap bitmap = Draw())
                Assert.Equal(Argb(0x000000FF), Back(bitmap, other, 1).ToArgb());
            // A balanced push and pop does not undo `ReDraw(false)`; the colour set while painting
            // was off appears only after `ReDraw(true)`.
            tree.ReDraw(false);
            tree.PushDisableRedraw();
            tree.PopDisableRedraw();
            tree.SetCellBackColor(other, 1, 0x0000FF00);
            tree.ReDraw(true);
            using (Bitmap bitmap = Draw())
                Assert.Equal(Argb(0x0000FF00), Back(bitmap, other, 1).ToArgb());
        }

        [Fact]
        public void HitTestingFindsCellHeaderButtonAndEmptyArea()
        {
            Point cell = Center(child, 1);
            Rect first = tree.GetCellBounds(root, 0);
            Rect last = tree.GetCellBounds(other, 1);
            Point header = new Point(cell.X, 5);
            // Nine pixels left of root's first cell, at its vertical middle, is where root's
            // expand button is expected.
            Point button = new Point(first.X - 9, first.Y + first.Height / 2);
            // Twenty pixels below the last row lies past every row.
            Point empty = new Point(cell.X, last.Y + last.Height + 20);
            Assert.Equal(new[] { child, 1, (int)CustomHitInfoType.Cell }, new[] { tree.GetRowByPoint(cell.X, cell.Y), tree.GetColByPoint(cell.X, cell.Y), tree.GetHitInfoTypeByPoint(cell.X, cell.Y) });
            // A point on the header reports a column but row -1.
            Assert.Equal(new[] { -1, 1, (int)CustomHitInfoType.ColumnHeader }, new[] { tree.GetRowByPoint(header.X, header.Y), tree.GetColByPoint(header.X, header.Y), tree.GetHitInfoTypeByPoint(header.X, header.Y) });
            Assert.Equal(new[] { root, (int)CustomHitInfoType.RowButton }, new[] { tree.GetRowByPoint(button.X, button.Y), tree.GetHitInfoTypeByPoint(button.X, button.Y) });
            Assert.Equal(new[] { -1, (int)CustomHitInfoType.Empty }, new[] { tree.GetRowByPoint(empty.X, empty.Y), tree.GetHitInfoTypeByPoint(empty.X, empty.Y) });
        }

        [Fact]
        public void ClickOnCellReportsTheFocusedCell()
        {
            Click(Center(child, 1));
            CellPosition click = Last<CellPosition>(CustomEventType.Click);
            Assert.Equal(new[] { child, 1 }, new[] { click.row, click.column });
            Assert.Equal(new[] { child, 1 }, new[] { tree.GetFocusedRow(), tree.GetFocusedCol() });
            // A click on a cell is reported as `Click` with its position, and no `MouseClick`
            // message is raised.
            Assert.DoesNotContain(messages, m => m.Key == CustomEventType.MouseClick);
        }

        [Fact]
        public void RightClickOnCellReportsCellRightMouse()
        {
            Point p = Center(other, 1);
            Send(RButtonDown, p, 2);
            Send(RButtonUp, p);
            CellRightClickData data = Last<CellRightClickData>(CustomEventType.CellRightMouse);
            Assert.Equal(new[] { other, 1, p.X, p.Y }, new[] { data.nodeId, data.columnIndex, data.mouseX, data.mouseY });
        }

        [Fact]
        public void DoubleClickExpandsTheNode()
        {
            tree.CollapseNode(root);
            Point p = Center(root, 0);
            // The sequence down, up, double-click, up matches what the window system sends for a
            // double click.
            Click(p);
            Send(LButtonDblClk, p, 1);
            Send(LButtonUp, p);
            Assert.True(tree.IsExpanded(root));
            Assert.Equal(root, Last<ExpandCollapseData>(CustomEventType.AfterExpand).nodeId);
            Assert.Equal(root, Last<CellLeftDoubleClickData>(CustomEventType.CellLeftMouseDoubleClick).nodeId);
        }

        [Fact]
        public void ClickOnFocusedCellRaisesShowingEditorAndOpensNoEditor()
        {
            Point p = Center(child, 1);
            // The first click only moves focus to the cell; a second click on the cell that
            // already has focus raises `ShowingEditor`.
            Click(p);
            Assert.DoesNotContain(messages, m => m.Key == CustomEventType.ShowingEditor);
            Click(p);
            CellPosition cell = Last<CellPosition>(CustomEventType.ShowingEditor);
            Assert.Equal(new[] { child, 1 }, new[] { cell.row, cell.column });
            // No text editor is added as a child control and the value stays "2", even though
            // `ShowingEditor` was raised.
            Assert.DoesNotContain(Control.Controls.Cast<Control>(), c => c is TextBoxBase);
            Assert.Equal("2", tree.GetCellValue(child, 1));
        }

        [Fact]
        public void NullCellGetsTheEmptyEditor()
        {
            // A check column draws a box for "false" but nothing at all for a null value.
            using (Bitmap bitmap = Draw())
            {
                // Counts the distinct pixel colours inside a row's check cell: a drawn box gives
                // more than one, an empty cell exactly one.
                Func<int, int> colours = row =>
                {
                    Rect r = tree.GetCellBounds(row, 2);
                    var set = new HashSet<int>();
                    for (int x = r.X; x < r.X + r.Width; x++)
                        for (int y = r.Y; y < r.Y + r.Height; y++) set.Add(bitmap.GetPixel(x, y).ToArgb());
                    return set.Count;
                };
                Assert.True(colours(root) > 1);
                Assert.Equal(1, colours(other));
            }
        }

        [Fact]
        public void LayoutFollowsIndicatorHeaderTreeLevelAndRowHeight()
        {
            // With the default layout, root's first cell starts at (30, 35).
            Assert.Equal(new[] { 30, 35 }, new[] { tree.GetCellBounds(root, 0).X, tree.GetCellBounds(root, 0).Y });
            tree.ShowRowIndicator(false);
            tree.SetColumnHeaderHeight(50);
            tree.SetTreeLevelWidth(30);
            tree.SetRowHeight(child, 30);
            Rect r = tree.GetCellBounds(other, 0);
            // other sits below the 50-pixel header, root's 20-pixel row and child's 30-pixel row,
            // so at y 100; with the indicator hidden, root-level cells start at x 30.
            Assert.Equal(new[] { 30, 50 + 20 + 30, 19 }, new[] { r.X, r.Y, r.Height });
            // child is one tree level deeper than other, so its cell starts one level width of 30
            // further right, at 60.
            Assert.Equal(60, tree.GetCellBounds(child, 0).X);
            tree.SetViewOptions((int)CustomViewOptionsFlags.ShowColumns, false);
            // With column headers hidden, the first row starts at y 0.
            Assert.Equal(0, tree.GetCellBounds(root, 1).Y);
        }

        [Fact]
        public void HeaderClickSortsAndEdgeDragResizes()
        {
            Point header = new Point(Center(root, 1).X, 5);
            // Two clicks on the Value header change the sort order, after which other, with value
            // 3, is the top row at y 40.
            Click(header);
            Click(header);
            Assert.Equal(other, tree.GetRowByPoint(header.X, 40));
            int width = tree.GetCellBounds(root, 1).Width;
            Rect name = tree.GetCellBounds(root, 0);
            // The press lands one pixel inside Name's right edge, so the drag resizes Name instead
            // of sorting.
            Point edge = new Point(name.X + name.Width - 1, 5);
            Send(LButtonDown, edge, 1);
            // A message sent at the dragged point, between the press and the release, with the
            // left button flag held.
            Send(0x200, new Point(edge.X + 40, 5), 1);
            Send(LButtonUp, new Point(edge.X + 40, 5));
            Assert.Contains(messages, m => m.Key == CustomEventType.ColumnWidthChanged);
            // Name grows by about the 40 pixels dragged, and the next column, Value, becomes
            // narrower.
            Assert.InRange(tree.GetCellBounds(root, 0).Width, name.Width + 39, name.Width + 41);
            Assert.True(tree.GetCellBounds(root, 1).Width < width);
        }

        [Fact]
        public void ViewAndBehaviourOptionsTakeEffect()
        {
            int menus = 0;
            ((DevExpress.XtraTreeList.TreeList)tree).PopupMenuShowing += (sender, e) => { menus++; e.Allow = false; };
            Point header = new Point(Center(root, 1).X, 5);
            tree.EnableColumnMenu(false);
            Send(RButtonDown, header, 2);
            Send(RButtonUp, header);
            // The handler counts each popup and cancels it; with the column menu off, a right
            // click on the header raises no popup at all.
            Assert.Equal(0, menus);
            tree.EnableColumnMenu(true);
            Send(RButtonDown, header, 2);
            Send(RButtonUp, header);
            Assert.Equal(1, menus);

            int x = tree.GetCellBounds(root, 0).X;
            tree.ShowNodeImage(true);
            // Turning on node images moves cell content 18 pixels right.
            Assert.Equal(x + 18, tree.GetCellBounds(root, 0).X);

            host.BackColor = Color.FromArgb(0, 128, 0);
            // Forty pixels below other's Value cell lies empty space, so the pixel there shows
            // either the tree's own background or the host's.
            Point empty = new Point(header.X, tree.GetCellBounds(other, 1).Y + 40);
            using (Bitmap bitmap = Draw())
                Assert.NotEqual(host.BackColor.ToArgb(), bitmap.GetPixel(empty.X, empty.Y).ToArgb());
            tree.MakeEmptySpaceTransparent(true);
            using (Bitmap bitmap = Draw())
                Assert.Equal(host.BackColor.ToArgb(), bitmap.GetPixel(empty.X, empty.Y).ToArgb());

            Point cell = Center(child, 1);
            // With editing turned off, a second click on the focused cell raises no
            // `ShowingEditor`.
            tree.SetBehaviorOptions((int)CustomBehaviorOptionsFlags.Editable, false);
            Click(cell);
            Click(cell);
            Assert.DoesNotContain(messages, m => m.Key == CustomEventType.ShowingEditor);
        }

        [Fact]
        public void HeaderStyleIsPaintedInEachLookStyle()
        {
            tree.SetColumnHeaderBackColor(1, 0x00FF00FF);
            Rect cell = tree.GetCellBounds(root, 1);
            foreach (int style in new[] { 0, 1 })
            {
                tree.SetLookStyle(style);
                using (Bitmap bitmap = Draw())
                    Assert.Equal(Argb(0x00FF00FF), bitmap.GetPixel(cell.X + cell.Width - 6, 17).ToArgb());
            }
        }

        [Fact]
        public void ScrollingMovesRowsAndIsReported()
        {
            // Thirty more roots make the list taller than the control, so it can scroll.
            for (int i = 0; i < 30; i++) tree.AddNode("n" + i + "|" + i, -1);
            Point p = Center(root, 1);
            // -120 is shifted into the high word of wParam, and the test expects the view to move
            // down as a result.
            Send(0x20A, p, -120 << 16);
            Assert.True(tree.GetTopVisibleNodeIndex() > 0);
            Assert.Contains(messages, m => m.Key == CustomEventType.VScrollbarDrag);
            // A row scrolled out of view reports a zero-height cell.
            Assert.Equal(0, tree.GetCellBounds(root, 1).Height);
            int top = tree.GetNodeIdByVisibleIndex(tree.GetTopVisibleNodeIndex());
            // Whatever row is now at the top sits right below the header, at y 35, where root was
            // before scrolling.
            Assert.Equal(35, tree.GetCellBounds(top, 1).Y);
        }
    }
}
