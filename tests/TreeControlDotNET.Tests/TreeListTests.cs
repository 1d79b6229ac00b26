/*
 * Checks the tree list's data operations against a control taken from the factory and placed on a
 * hidden form. Each test gets a fresh tree with three text columns and a pipe delimiter, so rows
 * can be added as one string. Every raised message is recorded in order, and `Last` returns the
 * newest payload of a given type so assertions can read it. Node ids are what `AddNode` and
 * `AddNodeEx` return, and -1 stands for "no node" both as a parent and as a result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CustomTreeListLib;
using Xunit;

namespace TreeControlDotNET.Tests
{
    /// <summary>
    /// The tree list's data jobs, through the interface a host gets from the factory.
    /// </summary>
    public class TreeListTests : IDisposable
    {
        /// <summary>
        /// The form owns the tree's window once `SetParent` is called, so disposing it in `Dispose`
        /// also tears down the tree.
        /// </summary>
        private readonly Form host = new Form { Width = 600, Height = 400 };
        private readonly ITreeControlDotNET tree = TreeListFactory.CreateTreeList();
        /// <summary>
        /// Every message in arrival order; tests that care only about later events call `Clear`
        /// first.
        /// </summary>
        private readonly List<KeyValuePair<CustomEventType, EventArgs>> messages = new List<KeyValuePair<CustomEventType, EventArgs>>();

        public TreeListTests()
        {
            // The parent must be set before sizing or adding columns, so that the control has a
            // host window to lay out in.
            tree.SetParent(host.Handle);
            tree.SetSize(500, 300);
            tree.Message += (handle, type, data) => messages.Add(new KeyValuePair<CustomEventType, EventArgs>(type, data));
            // Column indexes follow this order: Name is 0, Value is 1, Comment is 2; every test
            // relies on these numbers.
            foreach (string name in new[] { "Name", "Value", "Comment" })
            {
                tree.AddColumn(name, name, name + " caption", true, false, ColumnEditType.eTextEdit, true);
            }
            // The delimiter is a regex pattern, so the pipe is escaped; "a|1|x" then splits into
            // the cells "a", "1" and "x".
            tree.SetDelimiter("\\|");
        }

        public void Dispose()
        {
            host.Dispose();
        }

        /// <summary>
        /// Casts the payload of the newest message of the given type; with no such message
        /// `FindLast` yields a default pair, whose null value casts to null.
        /// </summary>
        private T Last<T>(CustomEventType type) where T : EventArgs
        {
            return (T)messages.FindLast(m => m.Key == type).Value;
        }

        [Fact]
        public void Placement_InTheHostWindow()
        {
            tree.SetLocation(10, 20);
            tree.SetSize(300, 200);
            Rect bounds = tree.GetBounds();
            Assert.Equal(new[] { 10, 20, 300, 200 }, new[] { bounds.X, bounds.Y, bounds.Width, bounds.Height });
            Control control = Control.FromHandle(tree.GetHandle());
            Assert.Same(host, control.Parent);
            host.Show();
            System.Drawing.Point origin = host.PointToScreen(new System.Drawing.Point(10, 20));
            // Screen conversion adds the tree's own screen origin, which is host client point (10,
            // 20), so client 5 maps to origin.X + 5 and back again.
            Assert.Equal(new[] { origin.X + 5, origin.Y + 7 }, new[] { tree.XToScreen(5), tree.YToScreen(7) });
            Assert.Equal(new[] { 5, 7 }, new[] { tree.XToClient(origin.X + 5), tree.YToClient(origin.Y + 7) });

            tree.HideControl();
            Assert.False(control.Visible);
            tree.ShowControl();
            Assert.True(control.Visible);
            tree.SetEnabled(false);
            Assert.False(control.Enabled);
        }

        [Fact]
        public void Columns_KeepVisibleOrderAndNodeCellsWhenRemoved()
        {
            int root = tree.AddNode("a|1|x", -1);
            tree.SetCellTag(root, 2, 7);
            // Moving Comment to visible slot 0 gives the visible order 2, 0, 1.
            tree.SetColumnVisibleIndex(2, 0);
            Assert.Equal(2, tree.GetColumnIndexByVisibleIndex(0));
            Assert.Equal(0, tree.GetColumnIndexByVisibleIndex(1));
            // A hidden column reports visible index -1 and drops out of the visible count, while
            // keeping its absolute index.
            tree.SetColumnVisible(1, false);
            Assert.Equal(-1, tree.GetColumnVisibleIndex(1));
            Assert.Equal(2, tree.GetVisibleColumnCount());

            // Removing column 1 shifts Comment down to index 1, and each node's value and tag move
            // with it rather than staying at index 2.
            tree.RemoveColumn(1);
            Assert.Equal(2, tree.GetColumnCount());
            Assert.Equal("x", tree.GetCellValue(root, 1));
            Assert.Equal(7, tree.GetCellTag(root, 1));
            Assert.Equal(1, tree.GetColumnIndexByFieldName("Comment"));
            tree.ClearColumns();
            Assert.Equal(0, tree.GetColumnCount());
        }

        [Fact]
        public void AddNode_SplitsByPatternUnderParentOrRoot()
        {
            int root = tree.AddNode("a|1|x", -1);
            int child = tree.AddNode("b|2", root);
            Assert.Equal("1", tree.GetCellValue(root, 1));
            Assert.Equal("b", tree.GetCellValue(child, 0));
            // "b|2" has fewer parts than columns, so the unfilled Comment cell is null, not an
            // empty string.
            Assert.Null(tree.GetCellValue(child, 2));
            Assert.Equal(root, tree.GetParentNodeId(child));
            // Adding a child leaves its parent expanded.
            Assert.True(tree.IsExpanded(root));
            Assert.Equal(2, tree.GetNodeCount());
            Assert.Equal(1, tree.GetRootNodeCount());
        }

        [Fact]
        public void AddNodeEx_TakesCellInfoAndTag()
        {
            var row = new _RowInfo
            {
                CellinfoArray = new[]
                {
                    new _CellInfo { value = "p", nPic = -1, ForeColor = 0x0000FF, BackColor = -1, DisplayText = "shown" },
                    new _CellInfo { value = 3.5, nPic = -1, ForeColor = -1, BackColor = -1 },
                },
                iNodeTag = new IntPtr(42),
            };
            int id = tree.AddNodeEx(row, -1);
            int child = tree.AddNodeEx(row, id);
            Assert.Equal("p", tree.GetCellValue(id, 0));
            Assert.Equal(3.5, tree.GetCellValue(id, 1));
            Assert.Equal(new IntPtr(42), tree.GetNodeTag(id));
            Assert.Equal(id, tree.GetParentNodeId(child));
            // An empty row info is refused with -1, as is a parent id that names no node.
            Assert.Equal(-1, tree.AddNodeEx(new _RowInfo(), -1));
            Assert.Equal(-1, tree.AddNodeEx(row, 99));
            Assert.Equal(-1, tree.AddNode("r", 99));
            // A node added by `AddNode` without a tag reports `IntPtr.Zero`.
            Assert.Equal(IntPtr.Zero, tree.GetNodeTag(tree.AddNode("q", -1)));
        }

        [Fact]
        public void SetCellValue_ReportsCellValueChanged()
        {
            int root = tree.AddNode("a|1|x", -1);
            tree.SetCellValue(root, 1, "2");
            Assert.Equal("2", tree.GetCellValue(root, 1));
            CellPosition position = Last<CellPosition>(CustomEventType.CellValueChanged);
            Assert.Equal(root, position.row);
            Assert.Equal(1, position.column);
            Assert.Null(tree.GetCellValue(root, 9));
            Assert.Equal(0, tree.GetCellTag(root, 0));
        }

        [Fact]
        public void Walk_ParentRootLevelSiblingsAndVisibleOrder()
        {
            int a = tree.AddNode("a", -1);
            int a1 = tree.AddNode("a1", a);
            int a1x = tree.AddNode("a1x", a1);
            int a2 = tree.AddNode("a2", a);
            int b = tree.AddNode("b", -1);
            Assert.Equal(a, tree.GetRootNodeId(a1x));
            // Levels count from 0 at the roots, so a grandchild is at level 2.
            Assert.Equal(2, tree.GetNodeLevel(a1x));
            Assert.Equal(a2, tree.GetNextSibling(a1));
            Assert.Equal(-1, tree.GetNextSibling(b));
            Assert.Equal(1, tree.GetNodeIndex(a2));
            // Visible order is depth first: after a1 comes its own child a1x, and a2 only follows
            // after that.
            Assert.Equal(a1x, tree.GetNextVisibleNodeId(a1));
            Assert.Equal(a2, tree.GetPreVisibleNodeId(b));
            // At either end the walk stays put: the first node's previous is itself and the last
            // node's next is itself, and the column walks do the same at 0 and 2.
            Assert.Equal(a, tree.GetPreVisibleNodeId(a));
            Assert.Equal(b, tree.GetNextVisibleNodeId(b));
            Assert.Equal(2, tree.GetNextVisibleColumnIndex(1));
            Assert.Equal(2, tree.GetNextVisibleColumnIndex(2));
            Assert.Equal(0, tree.GetPreVisibleColumnIndex(0));

            // Index 0 puts a2 ahead of a1 among a's children.
            tree.SetNodeIndex(a2, 0);
            Assert.Equal(0, tree.GetNodeIndex(a2));
            tree.MoveNode(b, a1);
            Assert.Equal(a1, tree.GetParentNodeId(b));
            // b was moved under a1, so removing a1 takes a1, a1x and b, leaving a and a2; a
            // removed id then reports parent -1.
            tree.RemoveNode(a1);
            Assert.Equal(2, tree.GetNodeCount());
            Assert.Equal(-1, tree.GetParentNodeId(a1x));
        }

        [Fact]
        public void ExpandCollapse_RaisesMessagesAndRestoresState()
        {
            int a = tree.AddNode("a", -1);
            tree.AddNode("a1", a);
            int b = tree.AddNode("b", -1);
            // b has no children yet but is marked as having some, so it can still be expanded and
            // its expand events are raised.
            tree.SetHasChildren(b);
            messages.Clear();

            tree.CollapseNode(a);
            Assert.Equal(a, Last<ExpandCollapseData>(CustomEventType.AfterCollapse).nodeId);
            // The snapshot is taken while a is collapsed and b has never been expanded, which is
            // the state `RestoreExpandedState` brings back.
            tree.SaveExpandedState();
            ((ITreeControlDotNET)tree).FullExpand();
            Assert.True(tree.IsExpanded(a));
            Assert.True(tree.IsExpanded(b));
            // b is the last node expanded, so the newest Before and After expand messages both
            // name it.
            Assert.Equal(b, Last<ExpandCollapseData>(CustomEventType.BeforeExpand).nodeId);
            Assert.Equal(b, Last<ExpandCollapseData>(CustomEventType.AfterExpand).nodeId);

            tree.RestoreExpandedState();
            Assert.False(tree.IsExpanded(a));
            Assert.False(tree.IsExpanded(b));
        }

        [Fact]
        public void LazyChildren_AddedInBeforeExpand_ReportOneExpansion()
        {
            int a = tree.AddNode("a", -1);
            tree.SetHasChildren(a);
            bool loaded = false;
            // The handler loads a's child only on the first BeforeExpand; the flag stops a second
            // load if the event is raised again.
            tree.Message += (handle, type, data) =>
            {
                if (type == CustomEventType.BeforeExpand && !loaded)
                {
                    loaded = true;
                    tree.AddNode("a1", a);
                }
            };
            messages.Clear();
            tree.FullExpandNode(a);
            Assert.True(tree.IsExpanded(a));
            // Children added inside BeforeExpand must not cause a second pass: exactly one Before
            // and one After message are expected.
            Assert.Single(messages, m => m.Key == CustomEventType.BeforeExpand);
            Assert.Single(messages, m => m.Key == CustomEventType.AfterExpand);
        }

        [Fact]
        public void Selection_AndFocusReportFocusedRowChanged()
        {
            int a = tree.AddNode("a", -1);
            int a1 = tree.AddNode("a1", a);
            int a2 = tree.AddNode("a2", a);
            tree.SetFocusedRow(a);
            tree.SetFocusedRow(a2);
            // Moving focus from a to a2 reports both ids, old then new.
            FocusedRowChangedData changed = Last<FocusedRowChangedData>(CustomEventType.FocusedRowChanged);
            Assert.Equal(a, changed.oldRowId);
            Assert.Equal(a2, changed.newRowId);
            Assert.Equal(a2, tree.GetFocusedRow());
            tree.SetFocusedCol(1);
            Assert.Equal(1, tree.GetFocusedCol());

            tree.SetAllowMultiSelection(true);
            tree.ClearSelection();
            // Only descendants are selected, not a itself, giving a1 and a2.
            tree.SelectOffspring(a);
            Assert.Equal(2, tree.GetSelectedNodesCount());
            Assert.True(tree.IsSelected(a1));
            Assert.False(tree.IsSelected(a));
            // Deselecting a1 leaves a2 as selection index 0; an index past the end returns -1.
            tree.SelectNode(a1, false);
            Assert.Equal(a2, tree.GetSelectedNodeId(0));
            Assert.Equal(-1, tree.GetSelectedNodeId(5));
        }

        [Fact]
        public void FilterNodes_HostHidesNodesThroughSetNodeVisible()
        {
            int a = tree.AddNode("a", -1);
            int b = tree.AddNode("b", -1);
            int c = tree.AddNode("c", -1);
            // The host hides b itself during its filter message and marks it handled, so the tree
            // does not decide b's visibility.
            tree.Message += (handle, type, data) =>
            {
                var filter = data as FilterNodeData;
                if (filter != null && filter.nodeId == b)
                {
                    tree.SetNodeVisible(b, false);
                    filter.Handled = true;
                }
            };
            tree.FilterNodes();
            Assert.Equal(2, tree.GetVisibleNodesCount());
            // With b hidden, the visible walk goes straight from a to c.
            Assert.Equal(c, tree.GetNextVisibleNodeId(a));
            // The newest filter message, after b's, still reports that its node fits.
            Assert.True(Last<FilterNodeData>(CustomEventType.FilterNode).fitsFilter);
        }

        [Fact]
        public void ExportDataToTxt_WritesVisibleColumnsTabSeparated()
        {
            int a = tree.AddNode("a|1|x", -1);
            tree.AddNode("b||y", a);
            // With Comment hidden, only Name and Value are exported.
            tree.SetColumnVisible(2, false);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            try
            {
                tree.ExportDataToTxt(file);
                // Captions form the header line, cells are tab-separated, rows end in CRLF with
                // none after the last, and the empty middle cell of "b||y" becomes "b\t".
                Assert.Equal("Name caption\tValue caption\r\na\t1\r\nb\t", File.ReadAllText(file));
                Assert.True(File.GetAttributes(file).HasFlag(FileAttributes.ReadOnly));
                // Exporting again over the read-only file must not throw.
                tree.ExportDataToTxt(file);
            }
            finally
            {
                // The read-only attribute is cleared first, because `File.Delete` refuses a
                // read-only file.
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }
        }

        [Fact]
        public void KeyFieldLookupAndTags()
        {
            int a = tree.AddNode("a|1", -1);
            int b = tree.AddNode("b|2", -1);
            // Lookup by key value searches the Name column; a value with no match gives -1.
            tree.SetKeyFieldName("Name");
            Assert.Equal(b, tree.GetNodeIdByKeyValue("b"));
            Assert.Equal(-1, tree.GetNodeIdByKeyValue("z"));
            tree.SetColumnTag(1, 5);
            Assert.Equal(5, tree.GetColumnTag(1));
            // Out-of-range lookups fall back to defaults: column tag 0, node tag `IntPtr.Zero`,
            // visibility false.
            Assert.Equal(0, tree.GetColumnTag(9));
            tree.SetNodeTag(a, "t");
            Assert.Equal("t", tree.GetNodeTag(a));
            Assert.Equal(IntPtr.Zero, tree.GetNodeTag(99));
            Assert.False(tree.GetColumnVisible(9));
        }
    }
}
