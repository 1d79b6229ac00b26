/*
 * Tests the tree list's column header menu, column chooser, best fit and find panel by sending
 * real right-clicks to a hosted tree and picking items from the menu it shows. The constructor
 * builds a tree in a shown form with three text columns: apple with its child banana, then cherry.
 * Every Message the tree raises is recorded in messages. RightClick clears menu and sends the
 * mouse messages; the PopupMenuShowing handler then stores the menu, which Shown, Captions and
 * Pick read. Each test gets a fresh instance, and Dispose frees the host form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CustomTreeListLib;
using DevExpress.Utils.Menu;
using DevExpress.XtraTreeList;
using TreeControlDotNET_Utilities;
using Xunit;

namespace TreeControlDotNET.Tests
{
    /// <summary>
    /// The column header menu, column chooser, best fit and find panel, with the user's right-click
    /// and picks on the menu shown.
    /// </summary>
    public class MenuTests : IDisposable
    {
        private readonly Form host = new Form { Width = 600, Height = 400 };
        private readonly ITreeControlDotNET tree = TreeListFactory.CreateTreeList();
        private readonly TreeList control;
        private readonly List<KeyValuePair<CustomEventType, EventArgs>> messages = new List<KeyValuePair<CustomEventType, EventArgs>>();
        /// <summary>
        /// Node ids returned by AddNode; banana is a child of apple.
        /// </summary>
        private readonly int apple, banana, cherry;
        /// <summary>
        /// Null until a right-click raises PopupMenuShowing.
        /// </summary>
        private DXPopupMenu menu;

        public MenuTests()
        {
            control = (TreeList)tree;
            tree.SetParent(host.Handle);
            tree.SetSize(500, 300);
            tree.DisableColumnAutoWidth(true);
            tree.Message += (handle, type, data) => messages.Add(new KeyValuePair<CustomEventType, EventArgs>(type, data));
            // Runs after the project's own handler, so it sees the menu as the user gets it.
            control.PopupMenuShowing += (sender, e) => menu = e.Menu;
            // Columns 0, 1 and 2 are Name, Value and Comment, filled in that order from each node
            // string.
            foreach (string name in new[] { "Name", "Value", "Comment" })
            {
                tree.AddColumn(name, name, name + " caption", true, false, ColumnEditType.eTextEdit, true);
            }
            // The pipe is passed escaped. Each node string below splits on it into three cells, so
            // "apple|1|a" fills Name, Value and Comment.
            tree.SetDelimiter("\\|");
            apple = tree.AddNode("apple|1|a", -1);
            banana = tree.AddNode("banana|2|a much longer comment than the caption", apple);
            cherry = tree.AddNode("cherry|3|c", -1);
            host.Show();
            // Lets the form create and lay out the tree before any test measures headers.
            Application.DoEvents();
        }

        public void Dispose()
        {
            host.Dispose();
        }

        /// <summary>
        /// Expected captions come from the same loader, so the tests hold for whatever localization
        /// it returns.
        /// </summary>
        private static string L(EContextMenuStringId id)
        {
            return ContextMenuStringLoader.GetLocalizedString(id);
        }

        private T Last<T>(CustomEventType type) where T : EventArgs
        {
            // Returns null when no message of that type was recorded.
            return (T)messages.FindLast(m => m.Key == type).Value;
        }

        /// <summary>
        /// The middle of a header, or of the header panel right of the last header for -1.
        /// </summary>
        private Point Header(int col)
        {
            // Starts past the row indicator and adds the width of each visible column before the
            // wanted one. If no visible column matches, x ends past the last header. The point is
            // 5 pixels right of that x and halfway down the header row.
            int x = control.IndicatorWidth;
            foreach (var column in control.VisibleColumns)
            {
                if (column == control.Columns[col]) break;
                x += column.VisibleWidth;
            }
            return new Point(x + 5, control.ColumnPanelRowHeight / 2);
        }

        private void RightClick(Point point)
        {
            menu = null;
            // A button-down then a button-up at the same point. DoEvents lets the popup handler
            // run and set menu.
            ViewTests.Send(control, ViewTests.RButtonDown, point, 2);
            ViewTests.Send(control, ViewTests.RButtonUp, point);
            Application.DoEvents();
        }

        private DXMenuItem[] Shown()
        {
            return menu.Items.ToArray();
        }

        private string[] Captions()
        {
            return Shown().Select(item => item.Caption).ToArray();
        }

        private void Pick(string caption)
        {
            // Single throws unless exactly one shown item has the caption. GenerateClickEvent runs
            // the item as if the user picked it.
            Shown().Single(item => item.Caption == caption).GenerateClickEvent();
            Application.DoEvents();
        }

        private string[] RowNames()
        {
            // Names in visible order, so they reflect sorting and filtering.
            return Enumerable.Range(0, tree.GetVisibleNodesCount())
                .Select(i => (string)tree.GetCellValue(tree.GetNodeIdByVisibleIndex(i), 0)).ToArray();
        }

        [Fact]
        public void HeaderMenu_Localized_LoaderCaptionsClearSortSwapped()
        {
            tree.SetSupportLocalizeFromClient(true);
            // The ascending item stays in the menu but disabled, as the checks below show.
            tree.EnableSortAsendingMenu(false);
            RightClick(Header(1));
            // Descending on Value (1, 2, 3) puts cherry first, and banana stays under apple.
            Pick(L(EContextMenuStringId.SORTDESCENDING));
            Assert.Equal(new[] { "cherry", "apple", "banana" }, RowNames());

            // With a sort on the column, Clear Sort appears as the last item.
            RightClick(Header(1));
            Assert.Equal(new[] { L(EContextMenuStringId.SORTASCENDING), L(EContextMenuStringId.SORTDESCENDING), L(EContextMenuStringId.BESTFIT),
                L(EContextMenuStringId.BESTFITALLCOLUMNS), L(EContextMenuStringId.CLEARSORT) }, Captions());
            Assert.False(Shown()[0].Enabled);
            Pick(L(EContextMenuStringId.CLEARSORT));
            Assert.Equal(SortOrder.None, control.Columns[1].SortOrder);
        }

        [Fact]
        public void StylesMenu_SendsItsMessagesWithTheClickedColumn()
        {
            tree.SetSupportLocalizeFromClient(true);
            // On column 0 the styles menu offers only best fit and the two table items; on column
            // 2 it has seven items.
            tree.SetStylesColumnMenu(true);
            RightClick(Header(0));
            Assert.Equal(new[] { L(EContextMenuStringId.BESTFIT), L(EContextMenuStringId.BESTFITALLCOLUMNS),
                L(EContextMenuStringId.BENDTABLEPASTETABLE), L(EContextMenuStringId.BENDTABLECOPYTABLE) }, Captions());
            Pick(L(EContextMenuStringId.BENDTABLECOPYTABLE));
            Assert.Equal(0, Last<CellPosition>(CustomEventType.CopyTable).column);

            var items = new Dictionary<EContextMenuStringId, CustomEventType>
            {
                { EContextMenuStringId.BENDTABLEINSERTCOLUMN, CustomEventType.InsertColumn },
                { EContextMenuStringId.BENDTABLEDELETECOLUMN, CustomEventType.DeleteColumn },
                { EContextMenuStringId.BENDTABLEPASTEDATA, CustomEventType.PasteData },
                { EContextMenuStringId.BENDTABLEPASTETABLE, CustomEventType.PasteTable },
                { EContextMenuStringId.BENDTABLECOPYTABLE, CustomEventType.CopyTable },
            };
            // Each item gets a new right-click on column 2, which also focuses that column. The
            // item's message must carry column 2.
            foreach (var item in items)
            {
                RightClick(Header(2));
                Assert.Equal(7, Captions().Length);
                Assert.Equal(2, tree.GetFocusedCol());
                Pick(L(item.Key));
                Assert.Equal(2, Last<CellPosition>(item.Value).column);
            }
        }

        [Fact]
        public void EquationStyle_BestFitSplitsTwoToOne()
        {
            tree.SetSupportLocalizeFromClient(true);
            tree.SetCustomEqnStyleColMenu(true);
            // The tree is 300 wide and column 0 is fixed at 100. Best fit gives columns 1 and 2
            // two thirds and one third of the 200 left, fractions dropped: 133 and 66.
            tree.SetSize(300, 300);
            tree.SetColumnWidth(0, 100);
            RightClick(Header(1));
            Assert.Equal(new[] { L(EContextMenuStringId.BESTFITALLCOLUMNS) }, Captions());
            Pick(L(EContextMenuStringId.BESTFITALLCOLUMNS));
            Assert.Equal(new[] { 100, 133, 66 }, new[] { tree.GetColumnWidth(0), tree.GetColumnWidth(1), tree.GetColumnWidth(2) });
        }

        [Fact]
        public void ColumnChooser_OpensOnceWithTitleUntilHandleGoes()
        {
            tree.SetColumnCustomFormName("Columns");
            // A second call reuses the open chooser instead of opening another. The chooser takes
            // the set title and the host as owner, and is disposed when the host goes.
            tree.CreateColumnCustomization();
            TreeListCustomizationForm form = control.CustomizationForm;
            tree.CreateColumnCustomization();
            Assert.Same(form, control.CustomizationForm);
            Assert.Single(Application.OpenForms.OfType<TreeListCustomizationForm>());
            Assert.Equal("Columns", form.Text);
            Assert.Same(host, form.Owner);
            host.Dispose();
            Assert.Null(control.CustomizationForm);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void Find_FiltersAfterTheDelayThroughFilterNode()
        {
            tree.EnableFind();
            // Marks cherry's filter data as handled. cherry does not contain "APP", yet it stays
            // listed while its fitsFilter stays false.
            tree.Message += (handle, type, data) =>
            {
                var filter = data as FilterNodeData;
                if (filter != null && filter.nodeId == cherry) filter.Handled = true;
            };
            control.FindPanel.Controls.OfType<TextBox>().Single().Text = "APP";
            // Typing does not filter at once, and the find text reads as empty until the delay
            // passes. The loop pumps messages for 600 ms so the delayed search can run, and "APP"
            // then matches "apple".
            Assert.True(tree.IsFindTextEmpty());
            for (DateTime end = DateTime.Now.AddMilliseconds(600); DateTime.Now < end;) Application.DoEvents();

            Assert.False(tree.IsFindTextEmpty());
            Assert.Equal(new[] { "apple", "cherry" }, RowNames());
            Assert.False(messages.Select(m => m.Value).OfType<FilterNodeData>().Single(f => f.nodeId == cherry).fitsFilter);
        }

        [Fact]
        public void LocalizedMenus_ChooserItemAndPanel()
        {
            tree.SetSupportLocalizeFromClient(true);
            tree.EnableColumnCustomizationMenu(true);
            RightClick(Header(0));
            // The chooser item comes third after the two sort items, and hiding the sort items
            // moves it to the front.
            Assert.Equal(L(EContextMenuStringId.COLUMNCHOOSER), Captions()[2]);
            Assert.True(Shown()[2].Enabled);
            tree.ShowContextMenuSortItems(false);
            RightClick(Header(0));
            Assert.Equal(new[] { L(EContextMenuStringId.COLUMNCHOOSER), L(EContextMenuStringId.BESTFIT), L(EContextMenuStringId.BESTFITALLCOLUMNS) }, Captions());

            // 40 pixels in from the tree's right edge is past the last header. There the menu
            // lists chooser, best fit all and clear sort, with the chooser disabled.
            RightClick(new Point(tree.GetWidth() - 40, Header(0).Y));
            Assert.Equal(new[] { L(EContextMenuStringId.COLUMNCHOOSER), L(EContextMenuStringId.BESTFITALLCOLUMNS), L(EContextMenuStringId.CLEARSORT) }, Captions());
            Assert.False(Shown()[0].Enabled);
        }

        [Fact]
        public void FindPanel_AboveHeadersWithPromptAndFocus()
        {
            tree.EnableFind();
            // The find panel's empty prompt is the loader's localized keyword text.
            Assert.Equal(L(EContextMenuStringId.TYPEKEYWORD), control.OptionsFind.FindNullPrompt);
            Assert.False(tree.IsFindPanelHasFocus());
            control.FindPanel.Controls[0].Focus();
            Assert.True(tree.IsFindPanelHasFocus());
        }

        [Fact]
        public void ColumnChooser_ClosedKeepsBoundsForTheNextOne()
        {
            tree.CreateColumnCustomization();
            control.CustomizationForm.Location = new Point(50, 60);
            // Closing the chooser drops it but keeps its bounds, so the next chooser opens at the
            // same place.
            control.CustomizationForm.Close();
            Application.DoEvents();
            Assert.Null(control.CustomizationForm);
            Assert.Equal(new Point(50, 60), control.CustomizationFormBounds.Location);
            tree.CreateColumnCustomization();
            Assert.Equal(new Point(50, 60), control.CustomizationForm.Location);
        }
    }
}
