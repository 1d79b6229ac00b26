// Stand-in for the commercial grid library (see README): the column menu, the column chooser,
// best fit and the find panel.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Localization;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList
    {
        private const int CellTextPadding = 8;
        private const int HeaderTextPadding = 24;
        private ContextMenuStrip columnMenuStrip;
        private Panel findPanel;
        private TextBox findBox;
        private Timer findTimer;

        public TreeListCustomizationForm CustomizationForm { get; private set; }
        public Rectangle CustomizationFormBounds { get; private set; }
        public string FindFilterText { get; private set; } = "";

        /// <summary>
        /// The panel with the find box above the column headers. It exists from the first read and
        /// shows while OptionsFind.AllowFindPanel and AlwaysVisible are set.
        /// </summary>
        public Control FindPanel
        {
            get
            {
                UpdateFindPanel();
                return findPanel;
            }
        }

        /// <summary>
        /// The height the find panel takes above the column headers, 0 when it is not shown.
        /// </summary>
        internal int FindPanelHeight
        {
            get
            {
                UpdateFindPanel();
                return findPanel.Visible ? findPanel.Height : 0;
            }
        }

        #region column menu
        /// <summary>
        /// Builds, offers to PopupMenuShowing and shows the menu of a header or of the header panel
        /// after a right-click there.
        /// </summary>
        internal void ShowColumnMenu(TreeListHitInfo hitInfo)
        {
            if (!OptionsMenu.EnableColumnMenu) return;
            DXPopupMenu menu = CreateColumnMenu(hitInfo);
            if (menu == null) return;
            PopupMenuShowingEventArgs e = new PopupMenuShowingEventArgs(menu, hitInfo.MousePoint);
            PopupMenuShowing?.Invoke(this, e);
            if (!e.Allow || menu.Items.Count == 0) return;
            ShowMenu(menu, hitInfo.MousePoint);
        }

        /// <summary>
        /// The built-in menu of a header (sort both ways, clear sorting when sorted, chooser, best
        /// fit of the column and of all) or of the panel (chooser, best fit of all); null elsewhere.
        /// Each item's Tag is its TreeListStringId.
        /// </summary>
        internal DXPopupMenu CreateColumnMenu(TreeListHitInfo hitInfo)
        {
            DXPopupMenu menu = new DXPopupMenu();
            TreeListColumn column = hitInfo.Column;
            bool onHeader = column != null
                && (hitInfo.HitInfoType == HitInfoType.Column || hitInfo.HitInfoType == HitInfoType.ColumnEdge);
            if (onHeader)
            {
                bool canSort = column.OptionsColumn.AllowSort;
                AddMenuItem(menu, TreeListStringId.MenuColumnSortAscending, "Sort Ascending",
                    () => SortByMenu(column, SortOrder.Ascending)).Enabled = canSort;
                AddMenuItem(menu, TreeListStringId.MenuColumnSortDescending, "Sort Descending",
                    () => SortByMenu(column, SortOrder.Descending)).Enabled = canSort;
                if (sortedColumns.Count > 0)
                    AddMenuItem(menu, TreeListStringId.MenuColumnClearSorting, "Clear Sorting", ClearSorting);
                AddMenuItem(menu, TreeListStringId.MenuColumnColumnCustomization, "Column Chooser", ColumnsCustomization).BeginGroup = true;
                AddMenuItem(menu, TreeListStringId.MenuColumnBestFit, "Best Fit", () => BestFitColumn(column)).BeginGroup = true;
                AddMenuItem(menu, TreeListStringId.MenuColumnBestFitAllColumns, "Best Fit (all columns)", BestFitColumns);
            }
            else if (hitInfo.HitInfoType == HitInfoType.Panel)
            {
                AddMenuItem(menu, TreeListStringId.MenuColumnColumnCustomization, "Column Chooser", ColumnsCustomization);
                AddMenuItem(menu, TreeListStringId.MenuColumnBestFitAllColumns, "Best Fit (all columns)", BestFitColumns).BeginGroup = true;
            }
            else
            {
                return null;
            }
            return menu;
        }

        private static DXMenuItem AddMenuItem(DXPopupMenu menu, TreeListStringId id, string caption, Action action)
        {
            DXMenuItem item = new DXMenuItem(caption, (sender, e) => action(), null) { Tag = id };
            menu.Items.Add(item);
            return item;
        }

        /// <summary>
        /// The menu sorts by this column alone.
        /// </summary>
        private void SortByMenu(TreeListColumn column, SortOrder order)
        {
            ClearSorting();
            column.SortOrder = order;
        }

        /// <summary>
        /// Shows the items as a context menu at the point; BeginGroup puts a separator
        /// before an item. Picking an item calls its click handler.
        /// </summary>
        private void ShowMenu(DXPopupMenu menu, Point point)
        {
            ContextMenuStrip strip = new ContextMenuStrip();
            foreach (DXMenuItem item in menu.Items)
            {
                if (item.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                ToolStripMenuItem stripItem = new ToolStripMenuItem(item.Caption, item.Image) { Enabled = item.Enabled };
                DXMenuItem target = item;
                stripItem.Click += (sender, e) => target.GenerateClickEvent();
                strip.Items.Add(stripItem);
            }
            if (columnMenuStrip == null) Disposed += (sender, e) => columnMenuStrip?.Dispose();
            else columnMenuStrip.Dispose();
            columnMenuStrip = strip;
            strip.Show(this, point);
        }
        #endregion

        #region column chooser
        public void ColumnsCustomization()
        {
            ColumnsCustomization(XtraEditors.Customization.CustomizationFormBase.DefaultPoint);
        }

        /// <summary>
        /// Shows the column chooser at the screen location, kept on the screen. It takes the size of
        /// the last chooser.
        /// </summary>
        public virtual void ColumnsCustomization(Point location)
        {
            TreeListCustomizationForm form = new TreeListCustomizationForm(this, this);
            Size size = CustomizationFormBounds.Size.IsEmpty ? form.Size : CustomizationFormBounds.Size;
            form.Bounds = new Rectangle(Utils.ControlUtils.CalcLocation(location, location, size), size);
            form.FormClosed += (sender, e) => ForgetCustomizationForm(form);
            CustomizationForm = form;
            form.Show(this);
        }

        private void ForgetCustomizationForm(TreeListCustomizationForm form)
        {
            if (CustomizationForm != form) return;
            CustomizationFormBounds = form.Bounds;
            CustomizationForm = null;
        }

        /// <summary>
        /// Closes and disposes the column chooser, keeping its bounds.
        /// </summary>
        public void DestroyCustomization()
        {
            TreeListCustomizationForm form = CustomizationForm;
            if (form == null) return;
            ForgetCustomizationForm(form);
            form.Close();
            form.Dispose();
        }
        #endregion

        #region best fit
        /// <summary>
        /// Makes each visible column as wide as its widest caption or cell text.
        /// </summary>
        public virtual void BestFitColumns(bool applyAutoWidth)
        {
            BeginUpdate();
            foreach (TreeListColumn column in visibleColumns.ToArray()) BestFitColumn(column);
            EndUpdate();
        }

        public void BestFitColumns()
        {
            BestFitColumns(false);
        }

        /// <summary>
        /// The caption with room for the sort glyph, and the text of every visible node's cell; the
        /// first column shown also holds the node's tree indent and image area, as the view lays
        /// them out.
        /// </summary>
        internal void BestFitColumn(TreeListColumn column)
        {
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                int width = Measure(g, column.Caption, Appearance.HeaderPanel.Font) + HeaderTextPadding;
                List<TreeListColumn> shown = DisplayColumns();
                bool treeColumn = shown.Count > 0 && shown[0] == column;
                foreach (TreeListNode node in VisibleNodeList)
                {
                    object value = node.GetValue(column);
                    int cell = Measure(g, value == null ? "" : value.ToString(), Appearance.Row.Font) + CellTextPadding;
                    if (treeColumn) cell += (node.Level + (OptionsView.ShowRoot ? 1 : 0)) * TreeLevelWidth + ImageAreaWidth;
                    width = Math.Max(width, cell);
                }
                column.Width = width;
            }
        }

        private static int Measure(Graphics g, string text, Font font)
        {
            return string.IsNullOrEmpty(text) ? 0 : (int)Math.Ceiling(g.MeasureString(text, font).Width);
        }
        #endregion

        #region find panel
        /// <summary>
        /// Creates the find panel on first use and shows or hides it as the find options say.
        /// </summary>
        private void UpdateFindPanel()
        {
            if (findPanel == null)
            {
                findBox = new FindTextBox(this);
                findBox.TextChanged += (sender, e) => { findTimer.Stop(); findTimer.Interval = Math.Max(1, OptionsFind.FindDelay); findTimer.Start(); };
                findTimer = new Timer();
                findTimer.Tick += (sender, e) => ApplyFindText();
                findPanel = new Panel { Visible = false, BackColor = Appearance.HeaderPanel.BackColor };
                findPanel.Height = findBox.PreferredHeight + 8;
                findBox.SetBounds(4, 4, 200, findBox.PreferredHeight);
                findPanel.Controls.Add(findBox);
                findPanel.SetBounds(0, 0, Math.Max(0, ClientSize.Width), findPanel.Height);
                findPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                Controls.Add(findPanel);
                Disposed += (sender, e) => findTimer.Dispose();
            }
            bool show = OptionsFind.AllowFindPanel && OptionsFind.AlwaysVisible;
            if (findPanel.Visible != show)
            {
                findPanel.Visible = show;
                LayoutChanged();
            }
        }

        /// <summary>
        /// Called FindDelay ms after the last keystroke: the box's text becomes the find text, and
        /// the nodes are filtered by it (Filter is the only behavior).
        /// </summary>
        private void ApplyFindText()
        {
            findTimer.Stop();
            FindFilterText = findBox.Text;
            FilterNodes();
        }

        /// <summary>
        /// A text box that draws FindNullPrompt in grey while it is empty.
        /// </summary>
        private class FindTextBox : TextBox
        {
            private const int WM_PAINT = 0x000F;
            private readonly TreeList treeList;

            public FindTextBox(TreeList treeList)
            {
                this.treeList = treeList;
            }

            protected override void WndProc(ref Message m)
            {
                base.WndProc(ref m);
                if (m.Msg == WM_PAINT && TextLength == 0 && !string.IsNullOrEmpty(treeList.OptionsFind.FindNullPrompt))
                {
                    using (Graphics g = CreateGraphics())
                    {
                        TextRenderer.DrawText(g, treeList.OptionsFind.FindNullPrompt, Font, new Rectangle(2, 1, ClientSize.Width - 2, ClientSize.Height - 1),
                            SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// The column chooser: lists the hidden columns that may show in it; double-clicking one shows
    /// it again at the end of the visible columns.
    /// </summary>
    public class TreeListCustomizationForm : XtraEditors.Customization.CustomizationFormBase
    {
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

        public TreeListCustomizationForm(TreeList treeList, Control owner)
        {
            TreeList = treeList;
            Text = "Customization";
            list.DoubleClick += (sender, e) => ShowSelectedColumn();
            Controls.Add(list);
            if (treeList != null)
            {
                treeList.Invalidated += TreeListInvalidated;
                UpdateColumns();
            }
        }

        public TreeList TreeList { get; private set; }

        /// <summary>
        /// The hidden columns listed, in column order.
        /// </summary>
        internal IList<TreeListColumn> ListedColumns
        {
            get { return list.Items.Cast<ColumnItem>().Select(item => item.Column).ToList(); }
        }

        /// <summary>
        /// What a double-click does: shows the selected column again.
        /// </summary>
        internal void ShowSelectedColumn()
        {
            ColumnItem item = list.SelectedItem as ColumnItem;
            if (item != null) item.Column.Visible = true;
            UpdateColumns();
        }

        private void TreeListInvalidated(object sender, InvalidateEventArgs e)
        {
            UpdateColumns();
        }

        private void UpdateColumns()
        {
            List<TreeListColumn> hidden = TreeList.Columns
                .Where(column => !column.Visible && column.OptionsColumn.ShowInCustomizationForm).ToList();
            if (hidden.SequenceEqual(ListedColumns)) return;
            list.BeginUpdate();
            list.Items.Clear();
            foreach (TreeListColumn column in hidden) list.Items.Add(new ColumnItem(column));
            list.EndUpdate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && TreeList != null) TreeList.Invalidated -= TreeListInvalidated;
            base.Dispose(disposing);
        }

        private class ColumnItem
        {
            public ColumnItem(TreeListColumn column) { Column = column; }
            public TreeListColumn Column { get; private set; }
            public override string ToString() { return Column.Caption; }
        }
    }
}

namespace DevExpress.XtraTreeList.Localization
{
    public enum TreeListStringId
    {
        MenuColumnSortAscending,
        MenuColumnSortDescending,
        MenuColumnColumnCustomization,
        MenuColumnBestFit,
        MenuColumnBestFitAllColumns,
        MenuColumnClearSorting,
        MenuColumnMultiColumnCustomStyle
    }
}
