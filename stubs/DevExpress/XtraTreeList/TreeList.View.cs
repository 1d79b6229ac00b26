// Stand-in for the commercial grid library (see README): the view of the tree list, a plain grid.
// One layout serves painting, hit testing and ViewInfo.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList
    {
        /// <summary>Width of the zone at a header's right edge that resizes the column.</summary>
        private const int ColumnEdgeWidth = 4;
        private const int MinColumnWidth = 8;
        private const int ButtonSize = 9;

        private TreeListViewInfo viewInfo = new TreeListViewInfo();
        private VScrollBar vScrollBar;
        private HScrollBar hScrollBar;
        private bool inLayout;
        private bool painting;
        private bool updatingScrollBars;
        private int leftCoord;
        private int availableColumnsWidth = -1;

        // Mouse state.
        private TreeListColumn pressedColumn;
        private bool pressedColumnHot;
        private TreeListColumn sizingColumn;
        private int sizingStartX;
        private int sizingStartWidth;
        private int sizingWidth;
        private TreeListNode dragNode;
        private Point mouseDownPoint;
        private bool clickOnFocusedCell;
        private TreeListNode draggedNode;

        // Cell tool tips.
        private Timer toolTipTimer;
        private TreeListNode toolTipNode;
        private TreeListColumn toolTipColumn;
        private Point toolTipPoint;

        /// <summary>
        /// The current layout. It is laid out again on each read, except while updates are locked
        /// or while the view is painting, when the layout of that pass is kept.
        /// </summary>
        public TreeListViewInfo ViewInfo
        {
            get { return EnsureLayout(); }
        }

        private void InitView()
        {
            vScrollBar = new VScrollBar { Visible = false, SmallChange = 1, TabStop = false };
            hScrollBar = new HScrollBar { Visible = false, SmallChange = 16, TabStop = false };
            vScrollBar.ValueChanged += (sender, e) => { if (!updatingScrollBars) TopVisibleNodeIndex = vScrollBar.Value; };
            hScrollBar.ValueChanged += (sender, e) => { if (!updatingScrollBars) LeftCoord = hScrollBar.Value; };
            Controls.Add(vScrollBar);
            Controls.Add(hScrollBar);
            toolTipTimer = new Timer { Interval = 500 };
            toolTipTimer.Tick += (sender, e) => ShowCellToolTip();
            Disposed += (sender, e) => toolTipTimer.Dispose();
            LookAndFeel.StyleChanged += (sender, e) => LayoutChanged();
        }

        #region layout
        /// <summary>
        /// Lays out the rows and cells for the current size, scroll position and columns, and
        /// places the scroll bars.
        /// </summary>
        private void UpdateLayout()
        {
            if (inLayout || painting) return;
            inLayout = true;
            try
            {
                viewInfo = CalcViewInfo();
                UpdateScrollBars(viewInfo);
            }
            finally
            {
                inLayout = false;
            }
        }

        private TreeListViewInfo EnsureLayout()
        {
            if (!IsLockUpdate) UpdateLayout();
            return viewInfo;
        }

        /// <summary>
        /// Horizontal scroll offset of the columns that are not fixed, in pixels.
        /// </summary>
        public int LeftCoord
        {
            get { return leftCoord; }
            set
            {
                int coord = Math.Max(0, Math.Min(value, viewInfo.MaxLeftCoord));
                if (coord == leftCoord) return;
                leftCoord = coord;
                LayoutChanged();
                RaiseLeftCoordChanged();
            }
        }

        internal int GetColumnVisibleWidth(TreeListColumn column)
        {
            List<TreeListColumn> order = DisplayColumns();
            int available = availableColumnsWidth >= 0 ? availableColumnsWidth : ClientSize.Width - (OptionsView.ShowIndicator ? IndicatorWidth : 0);
            int[] widths = CalcColumnWidths(order, available);
            int index = order.IndexOf(column);
            return index < 0 ? column.Width : widths[index];
        }

        /// <summary>
        /// The largest index that still fills the rows area down to the last node.
        /// </summary>
        internal int MaxTopVisibleNodeIndex
        {
            get { return CalcMaxTopIndex(viewInfo.RowsBounds.Height); }
        }

        private int CalcMaxTopIndex(int rowsHeight)
        {
            int index = VisibleNodesCount - 1;
            if (index <= 0) return 0;
            int height = CalcRowHeight(GetNodeByVisibleIndex(index));
            while (index > 0)
            {
                int above = CalcRowHeight(GetNodeByVisibleIndex(index - 1));
                if (height + above > rowsHeight) break;
                height += above;
                index--;
            }
            return index;
        }

        private bool AllRowsFit(int rowsHeight)
        {
            int height = 0;
            for (int i = 0; i < VisibleNodesCount; i++)
            {
                height += CalcRowHeight(GetNodeByVisibleIndex(i));
                if (height > rowsHeight) return false;
            }
            return true;
        }

        /// <summary>
        /// RowHeight unless a CalcNodeHeight handler answers otherwise.
        /// </summary>
        private int CalcRowHeight(TreeListNode node)
        {
            CalcNodeHeightEventArgs e = new CalcNodeHeightEventArgs(node, RowHeight);
            CalcNodeHeight?.Invoke(this, e);
            return Math.Max(1, e.NodeHeight);
        }

        /// <summary>
        /// The visible columns in display order: fixed-left ones first.
        /// </summary>
        private List<TreeListColumn> DisplayColumns()
        {
            // Only FixedStyle.Left columns are pinned here; a column with FixedStyle.Right is laid
            // out, scrolled and hit-tested like an ordinary scrolled column, unlike DevExpress,
            // where right-fixed columns stay pinned at the right edge.
            List<TreeListColumn> order = visibleColumns.FindAll(column => column.Fixed == FixedStyle.Left);
            order.AddRange(visibleColumns.FindAll(column => column.Fixed != FixedStyle.Left));
            return order;
        }

        /// <summary>
        /// Each column's Width, or with AutoWidth the available width shared in proportion to them.
        /// </summary>
        private int[] CalcColumnWidths(List<TreeListColumn> order, int available)
        {
            int[] widths = new int[order.Count];
            long total = 0;
            for (int i = 0; i < order.Count; i++)
            {
                widths[i] = order[i].Width;
                total += widths[i];
            }
            if (!OptionsView.AutoWidth || available <= 0 || total == 0) return widths;
            long sum = 0;
            int previous = 0;
            for (int i = 0; i < order.Count; i++)
            {
                sum += order[i].Width;
                int edge = (int)(available * sum / total);
                widths[i] = edge - previous;
                previous = edge;
            }
            return widths;
        }

        private int ImageAreaWidth
        {
            get
            {
                return SelectImageList == null ? 0 : ((ImageList)SelectImageList).ImageSize.Width + 2;
            }
        }

        private TreeListViewInfo CalcViewInfo()
        {
            TreeListViewInfo vi = new TreeListViewInfo();
            Size client = ClientSize;
            int top = Math.Max(0, FindPanelHeight);
            int headerHeight = OptionsView.ShowColumns ? ColumnPanelRowHeight : 0;
            int indicator = OptionsView.ShowIndicator ? IndicatorWidth : 0;
            List<TreeListColumn> order = DisplayColumns();
            int[] widths = null;
            int viewWidth = 0, viewHeight = 0, fixedWidth = 0, scrollableWidth = 0;
            bool vScroll = false, hScroll = false;
            for (int pass = 0; pass < 3; pass++)
            {
                viewWidth = Math.Max(0, client.Width - (vScroll ? vScrollBar.Width : 0));
                viewHeight = Math.Max(0, client.Height - (hScroll ? hScrollBar.Height : 0));
                widths = CalcColumnWidths(order, viewWidth - indicator);
                fixedWidth = scrollableWidth = 0;
                for (int i = 0; i < order.Count; i++)
                {
                    if (order[i].Fixed == FixedStyle.Left) fixedWidth += widths[i];
                    else scrollableWidth += widths[i];
                }
                bool needH = indicator + fixedWidth + scrollableWidth > viewWidth;
                bool needV = !AllRowsFit(viewHeight - top - headerHeight);
                if (needH == hScroll && needV == vScroll) break;
                hScroll = needH;
                vScroll = needV;
            }
            availableColumnsWidth = viewWidth - indicator;
            vi.ViewBounds = new Rectangle(0, 0, viewWidth, viewHeight);
            vi.IndicatorWidth = indicator;
            vi.HeaderPanelBounds = headerHeight > 0 ? new Rectangle(0, top, viewWidth, headerHeight) : Rectangle.Empty;
            vi.RowsBounds = new Rectangle(0, top + headerHeight, viewWidth, Math.Max(0, viewHeight - top - headerHeight));

            // Columns: fixed-left ones stay put, the others scroll by LeftCoord.
            int x = indicator;
            for (int i = 0; i < order.Count; i++)
            {
                if (order[i].Fixed != FixedStyle.Left) continue;
                vi.Columns.Add(new ColumnInfo(order[i], new Rectangle(x, top, widths[i], headerHeight), true));
                x += widths[i];
            }
            vi.ScrollStart = x;
            vi.MaxLeftCoord = Math.Max(0, scrollableWidth - (viewWidth - x));
            leftCoord = Math.Max(0, Math.Min(leftCoord, vi.MaxLeftCoord));
            x -= leftCoord;
            for (int i = 0; i < order.Count; i++)
            {
                if (order[i].Fixed == FixedStyle.Left) continue;
                vi.Columns.Add(new ColumnInfo(order[i], new Rectangle(x, top, widths[i], headerHeight), false));
                x += widths[i];
            }
            vi.ContentRight = Math.Max(x, vi.ScrollStart);

            // Rows from the top visible node down to the bottom of the rows area.
            topVisibleNodeIndex = Math.Max(0, Math.Min(topVisibleNodeIndex, CalcMaxTopIndex(vi.RowsBounds.Height)));
            int y = vi.RowsBounds.Top;
            for (int index = topVisibleNodeIndex; index < VisibleNodesCount && y < vi.RowsBounds.Bottom; index++)
            {
                TreeListNode node = GetNodeByVisibleIndex(index);
                int height = CalcRowHeight(node);
                vi.RowsInfo.Rows.Add(CalcRowInfo(vi, node, y, height));
                if (y + height <= vi.RowsBounds.Bottom) vi.FullRows++;
                y += height;
            }
            return vi;
        }

        private RowInfo CalcRowInfo(TreeListViewInfo vi, TreeListNode node, int y, int height)
        {
            RowInfo row = new RowInfo(node, new Rectangle(0, y, vi.ViewBounds.Width, height));
            if (vi.IndicatorWidth > 0) row.IndicatorBounds = new Rectangle(0, y, vi.IndicatorWidth, height);
            int vertLine = OptionsView.ShowVertLines ? 1 : 0;
            int horzLine = OptionsView.ShowHorzLines ? 1 : 0;
            for (int i = 0; i < vi.Columns.Count; i++)
            {
                ColumnInfo column = vi.Columns[i];
                int cellX = column.Bounds.X;
                int cellWidth = column.Bounds.Width;
                if (i == 0)
                {
                    // The first column holds the tree: the indent with the expand button, then the
                    // node image area.
                    int levels = node.Level + (OptionsView.ShowRoot ? 1 : 0);
                    int indent = levels * TreeLevelWidth;
                    if (OptionsView.ShowButtons && node.HasChildren && levels > 0)
                    {
                        int size = Math.Max(3, Math.Min(ButtonSize, Math.Min(TreeLevelWidth, height) - 2));
                        int slotX = cellX + (levels - 1) * TreeLevelWidth;
                        row.ButtonBounds = new Rectangle(slotX + (TreeLevelWidth - size) / 2, y + (height - size) / 2, size, size);
                    }
                    int imageWidth = ImageAreaWidth;
                    if (imageWidth > 0) row.ImageBounds = new Rectangle(cellX + indent, y, imageWidth, height - horzLine);
                    row.IndentBounds = new Rectangle(cellX, y, Math.Min(indent + imageWidth, cellWidth), height);
                    cellX += indent + imageWidth;
                    cellWidth -= indent + imageWidth;
                }
                Rectangle bounds = new Rectangle(cellX, y, Math.Max(0, cellWidth - vertLine), Math.Max(0, height - horzLine));
                if (!column.Fixed && (bounds.Right <= vi.ScrollStart || bounds.Left >= vi.ViewBounds.Right)) continue;
                row.Cells.Add(new CellInfo(column.Column, bounds) { Scrolled = !column.Fixed });
            }
            return row;
        }

        private void UpdateScrollBars(TreeListViewInfo vi)
        {
            updatingScrollBars = true;
            try
            {
                bool vScroll = vi.ViewBounds.Width < ClientSize.Width;
                bool hScroll = vi.ViewBounds.Height < ClientSize.Height;
                if (vScroll)
                {
                    int large = Math.Max(1, vi.FullRows);
                    vScrollBar.SetBounds(vi.ViewBounds.Right, 0, vScrollBar.Width, vi.ViewBounds.Height);
                    vScrollBar.Minimum = 0;
                    vScrollBar.Maximum = CalcMaxTopIndex(vi.RowsBounds.Height) + large - 1;
                    vScrollBar.LargeChange = large;
                    vScrollBar.Value = Math.Min(topVisibleNodeIndex, vScrollBar.Maximum);
                }
                if (hScroll)
                {
                    int large = Math.Max(1, vi.ViewBounds.Right - vi.ScrollStart);
                    hScrollBar.SetBounds(0, vi.ViewBounds.Bottom, vi.ViewBounds.Width, hScrollBar.Height);
                    hScrollBar.Minimum = 0;
                    hScrollBar.Maximum = vi.MaxLeftCoord + large - 1;
                    hScrollBar.LargeChange = large;
                    hScrollBar.Value = Math.Min(leftCoord, hScrollBar.Maximum);
                }
                vScrollBar.Visible = vScroll;
                hScrollBar.Visible = hScroll;
            }
            finally
            {
                updatingScrollBars = false;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            LayoutChanged();
        }
        #endregion

        #region hit testing
        /// <summary>
        /// What lies under a point in client coordinates, from the same layout as painting.
        /// </summary>
        public TreeListHitInfo CalcHitInfo(Point point)
        {
            TreeListViewInfo vi = EnsureLayout();
            if (!vi.ViewBounds.Contains(point)) return new TreeListHitInfo(point, HitInfoType.None, null, null);
            if (point.Y < FindPanelHeight) return new TreeListHitInfo(point, HitInfoType.FindPanel, null, null);
            if (vi.HeaderPanelBounds.Contains(point))
            {
                if (point.X < vi.IndicatorWidth) return new TreeListHitInfo(point, HitInfoType.None, null, null);
                ColumnInfo column = ColumnAt(vi, point.X);
                if (column == null) return new TreeListHitInfo(point, HitInfoType.Panel, null, null);
                HitInfoType type = point.X >= column.Bounds.Right - ColumnEdgeWidth ? HitInfoType.ColumnEdge : HitInfoType.Column;
                return new TreeListHitInfo(point, type, null, column.Column);
            }
            RowInfo row = vi.RowsInfo.Rows.Find(r => point.Y >= r.Bounds.Top && point.Y < r.Bounds.Bottom);
            if (row == null) return new TreeListHitInfo(point, HitInfoType.Empty, null, null);
            if (point.X < vi.IndicatorWidth)
            {
                HitInfoType type = OptionsBehavior.ResizeNodes && point.Y >= row.Bounds.Bottom - 3 ? HitInfoType.RowEdge : HitInfoType.RowIndicator;
                return new TreeListHitInfo(point, type, row.Node, null);
            }
            Rectangle button = row.ButtonBounds;
            button.Inflate(2, 2);
            if (!row.ButtonBounds.IsEmpty && button.Contains(point) && (vi.Columns[0].Fixed || point.X >= vi.ScrollStart))
                return new TreeListHitInfo(point, HitInfoType.Button, row.Node, null);
            ColumnInfo hitColumn = ColumnAt(vi, point.X);
            if (hitColumn == null) return new TreeListHitInfo(point, HitInfoType.Empty, null, null);
            CellInfo cell = row[hitColumn.Column];
            if (cell != null && point.X >= cell.Bounds.X) return new TreeListHitInfo(point, HitInfoType.Cell, row.Node, cell.Column);
            return new TreeListHitInfo(point, HitInfoType.Row, row.Node, null);
        }

        /// <summary>
        /// The column whose x range holds x: a fixed one first, a scrolled one only right of them.
        /// </summary>
        private static ColumnInfo ColumnAt(TreeListViewInfo vi, int x)
        {
            foreach (ColumnInfo column in vi.Columns)
                if (column.Fixed && x >= column.Bounds.Left && x < column.Bounds.Right) return column;
            if (x < vi.ScrollStart) return null;
            foreach (ColumnInfo column in vi.Columns)
                if (!column.Fixed && x >= column.Bounds.Left && x < column.Bounds.Right) return column;
            return null;
        }
        #endregion

        #region painting
        /// <summary>
        /// The view paints its background itself in OnPaint, so that nothing at all is painted
        /// while updates are locked or the derived control skips OnPaint.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!IsLockUpdate)
            {
                TreeListViewInfo vi = EnsureLayout();
                painting = true;
                try
                {
                    DrawView(e, vi);
                }
                finally
                {
                    painting = false;
                }
            }
            base.OnPaint(e);
        }

        private void DrawView(PaintEventArgs e, TreeListViewInfo vi)
        {
            GraphicsCache cache = new GraphicsCache(e.Graphics);
            DrawEmptyArea(e);
            if (!vi.HeaderPanelBounds.IsEmpty) DrawHeaders(cache, vi);
            foreach (RowInfo row in vi.RowsInfo.Rows) DrawRow(cache, vi, row);
            if (sizingColumn != null)
            {
                ColumnInfo column = vi[sizingColumn];
                if (column != null)
                {
                    int x = column.Bounds.X + sizingWidth;
                    e.Graphics.DrawLine(SystemPens.ControlDarkDark, x, vi.HeaderPanelBounds.Top, x, vi.ViewBounds.Bottom);
                }
            }
        }

        /// <summary>
        /// Appearance.Empty over the control's background (and BackgroundImage); without
        /// UseBackColor the parent's background shows through.
        /// </summary>
        private void DrawEmptyArea(PaintEventArgs e)
        {
            AppearanceObject empty = Appearance.Empty;
            if (!empty.Options.UseBackColor && Parent != null)
            {
                GraphicsState state = e.Graphics.Save();
                e.Graphics.TranslateTransform(-Left, -Top);
                Rectangle clip = ClientRectangle;
                clip.Offset(Left, Top);
                InvokePaintBackground(Parent, new PaintEventArgs(e.Graphics, clip));
                e.Graphics.Restore(state);
                return;
            }
            base.OnPaintBackground(e);
            if (empty.Options.UseBackColor && empty.BackColor.A > 0)
            {
                using (Brush brush = new SolidBrush(empty.BackColor)) e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }

        private static AppearanceObject Copy(AppearanceObject appearance)
        {
            return new AppearanceObject().Combine(appearance);
        }

        private Rectangle ScrollClip(TreeListViewInfo vi)
        {
            return new Rectangle(vi.ScrollStart, vi.ViewBounds.Top, Math.Max(0, vi.ViewBounds.Right - vi.ScrollStart), vi.ViewBounds.Height);
        }

        private void DrawHeaders(GraphicsCache cache, TreeListViewInfo vi)
        {
            Graphics g = cache.Graphics;
            HeaderObjectPainter painter = LookAndFeel.GetHeaderPainter();
            Rectangle panel = vi.HeaderPanelBounds;
            if (vi.IndicatorWidth > 0) DrawEmptyHeader(cache, painter, new Rectangle(0, panel.Y, vi.IndicatorWidth, panel.Height));
            if (vi.ContentRight < panel.Right) DrawEmptyHeader(cache, painter, new Rectangle(vi.ContentRight, panel.Y, panel.Right - vi.ContentRight, panel.Height));
            GraphicsState state = g.Save();
            g.SetClip(ScrollClip(vi));
            foreach (ColumnInfo column in vi.Columns)
                if (!column.Fixed) DrawColumnHeader(cache, painter, column);
            g.Restore(state);
            foreach (ColumnInfo column in vi.Columns)
                if (column.Fixed) DrawColumnHeader(cache, painter, column);
        }

        private void DrawEmptyHeader(GraphicsCache cache, HeaderObjectPainter painter, Rectangle bounds)
        {
            painter.ButtonPainter.DrawObject(new HeaderObjectInfoArgs { Bounds = bounds, Cache = cache, Appearance = Copy(Appearance.HeaderPanel) });
        }

        /// <summary>
        /// Offers the header to CustomDrawColumnHeader; the painter draws what is left unhandled.
        /// CaptionRect and the sort glyph are placed relative to the painter's client rectangle.
        /// </summary>
        private void DrawColumnHeader(GraphicsCache cache, HeaderObjectPainter painter, ColumnInfo column)
        {
            TreeListColumn treeColumn = column.Column;
            bool pressed = treeColumn == pressedColumn && pressedColumnHot;
            AppearanceObject appearance = Copy(Appearance.HeaderPanel);
            HeaderObjectInfoArgs info = new HeaderObjectInfoArgs
            {
                Bounds = column.Bounds,
                Cache = cache,
                Appearance = appearance,
                Caption = treeColumn.Caption,
                State = pressed ? ObjectState.Pressed : ObjectState.Normal
            };
            Rectangle client = painter.GetObjectClientRectangle(info);
            Rectangle caption = new Rectangle(client.X + 2, client.Y, Math.Max(0, client.Width - 4), client.Height);
            if (treeColumn.SortOrder != SortOrder.None && client.Width > 20)
            {
                Rectangle glyph = new Rectangle(client.Width - 12, (client.Height - 8) / 2, 9, 8);
                info.InnerElements.Add(new SortedShapeObjectPainter(), new SortedShapeObjectInfoArgs { Bounds = glyph, Ascending = treeColumn.SortOrder == SortOrder.Ascending });
                caption.Width = Math.Max(0, caption.Width - 14);
            }
            caption.Offset(info.TopLeft.X - client.X, info.TopLeft.Y - client.Y);
            info.CaptionRect = caption;
            CustomDrawColumnHeaderEventArgs e = new CustomDrawColumnHeaderEventArgs(cache, column.Bounds, appearance, treeColumn,
                treeColumn.Caption, pressed, info, painter);
            CustomDrawColumnHeader?.Invoke(this, e);
            if (!e.Handled) painter.DrawObject(info);
        }

        private void DrawRow(GraphicsCache cache, TreeListViewInfo vi, RowInfo row)
        {
            Graphics g = cache.Graphics;
            TreeListNode node = row.Node;
            if (!row.IndicatorBounds.IsEmpty)
            {
                CustomDrawNodeIndicatorEventArgs e = new CustomDrawNodeIndicatorEventArgs(cache, row.IndicatorBounds, Copy(Appearance.HeaderPanel), node);
                CustomDrawNodeIndicator?.Invoke(this, e);
                if (!e.Handled) DrawIndicator(e, node == focusedNode);
            }

            // Scrolled columns first, clipped right of the fixed ones; then the fixed columns.
            bool treeScrolled = vi.Columns.Count > 0 && !vi.Columns[0].Fixed;
            GraphicsState state = g.Save();
            g.SetClip(ScrollClip(vi));
            if (treeScrolled) DrawTreeParts(cache, row);
            foreach (CellInfo cell in row.Cells)
                if (cell.Scrolled) DrawCell(cache, vi, row, cell);
            g.Restore(state);
            if (vi.Columns.Count > 0 && !treeScrolled) DrawTreeParts(cache, row);
            foreach (CellInfo cell in row.Cells)
                if (!cell.Scrolled) DrawCell(cache, vi, row, cell);

            DrawLines(g, vi, row);
            if (node == focusedNode && Focused && OptionsView.FocusRectStyle != DrawFocusRectStyle.None && OptionsView.FocusRectStyle != DrawFocusRectStyle.CellFocus)
            {
                Rectangle focus = new Rectangle(vi.IndicatorWidth, row.Bounds.Y, vi.ContentRight - vi.IndicatorWidth, row.Bounds.Height - 1);
                ControlPaint.DrawFocusRectangle(g, focus);
            }
        }

        /// <summary>
        /// The tree indent, the expand button and the node image area of a row.
        /// </summary>
        private void DrawTreeParts(GraphicsCache cache, RowInfo row)
        {
            Graphics g = cache.Graphics;
            TreeListNode node = row.Node;
            AppearanceObject rowAppearance = Copy(Appearance.Row);
            if (OptionsView.ShowIndentAsRowStyle && !row.IndentBounds.IsEmpty)
            {
                using (Brush brush = new SolidBrush(rowAppearance.BackColor)) g.FillRectangle(brush, row.IndentBounds);
            }
            if (!row.ButtonBounds.IsEmpty)
            {
                CustomDrawNodeButtonEventArgs e = new CustomDrawNodeButtonEventArgs(cache, row.ButtonBounds, rowAppearance, node);
                CustomDrawNodeButton?.Invoke(this, e);
                if (!e.Handled) DrawNodeButton(e);
            }
            if (!row.ImageBounds.IsEmpty)
            {
                CustomDrawNodeImagesEventArgs e = new CustomDrawNodeImagesEventArgs(cache, row.ImageBounds, Copy(Appearance.Row), node);
                CustomDrawNodeImages?.Invoke(this, e);
                if (!e.Handled) DrawNodeImage(e);
            }
        }

        private static void DrawIndicator(CustomDrawNodeIndicatorEventArgs e, bool focused)
        {
            Rectangle r = e.Bounds;
            using (Brush brush = new SolidBrush(e.Appearance.BackColor)) e.Graphics.FillRectangle(brush, r);
            e.Graphics.DrawLine(SystemPens.ControlDark, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
            e.Graphics.DrawLine(SystemPens.ControlDark, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
            if (focused && r.Width > 6)
            {
                int cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
                e.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(cx - 2, cy - 4), new Point(cx + 2, cy), new Point(cx - 2, cy + 4) });
            }
        }

        private static void DrawNodeButton(CustomDrawNodeButtonEventArgs e)
        {
            Rectangle r = e.Bounds;
            Graphics g = e.Graphics;
            g.FillRectangle(SystemBrushes.Window, r);
            g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
            int cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
            g.DrawLine(SystemPens.ControlText, r.X + 2, cy, r.Right - 3, cy);
            if (!e.Expanded) g.DrawLine(SystemPens.ControlText, cx, r.Y + 2, cx, r.Bottom - 3);
        }

        /// <summary>
        /// The node's image from SelectImageList: SelectImageIndex for the focused node, else
        /// ImageIndex.
        /// </summary>
        private void DrawNodeImage(CustomDrawNodeImagesEventArgs e)
        {
            using (Brush brush = new SolidBrush(e.Appearance.BackColor)) e.Graphics.FillRectangle(brush, e.Bounds);
            ImageList images = SelectImageList as ImageList;
            int index = e.Node == focusedNode ? e.Node.SelectImageIndex : e.Node.ImageIndex;
            if (images == null || index < 0 || index >= images.Images.Count) return;
            Image image = images.Images[index];
            e.Graphics.DrawImage(image, e.Bounds.X + 1, e.Bounds.Y + (e.Bounds.Height - image.Height) / 2, image.Width, image.Height);
        }

        /// <summary>
        /// The appearance a cell starts with: the column's cell appearance over Row, then the
        /// selected, focused row and focused cell appearances where they apply.
        /// </summary>
        private AppearanceObject GetCellAppearance(TreeListNode node, TreeListColumn column)
        {
            AppearanceObject appearance = column.AppearanceCell.Combine(Appearance.Row);
            if (Selection.Contains(node))
            {
                appearance = Appearance.SelectedRow.Combine(appearance);
                if (!ContainsFocus) appearance = Appearance.HideSelectionRow.Combine(appearance);
            }
            if (node == focusedNode)
            {
                appearance = (ContainsFocus ? Appearance.FocusedRow : Appearance.HideSelectionRow).Combine(appearance);
                if (column == focusedColumn && OptionsView.FocusRectStyle == DrawFocusRectStyle.CellFocus)
                    appearance = Appearance.FocusedCell.Combine(appearance);
            }
            return appearance;
        }

        private static string GetCellText(TreeListNode node, TreeListColumn column)
        {
            object value = node.GetValue(column);
            return value == null ? "" : value.ToString();
        }

        /// <summary>
        /// Raises CustomNodeCellEdit, NodeCellStyle and CustomDrawNodeCell for the cell, clipped to
        /// it, and paints by default what the handler leaves unhandled.
        /// </summary>
        private void DrawCell(GraphicsCache cache, TreeListViewInfo vi, RowInfo row, CellInfo cell)
        {
            if (cell.Bounds.Width <= 0 || cell.Bounds.Height <= 0) return;
            Graphics g = cache.Graphics;
            TreeListNode node = row.Node;
            TreeListColumn column = cell.Column;
            bool focused = node == focusedNode && column == focusedColumn;

            GetCustomNodeCellEditEventArgs edit = new GetCustomNodeCellEditEventArgs(node, column, column.ColumnEdit);
            CustomNodeCellEdit?.Invoke(this, edit);
            AppearanceObject appearance = GetCellAppearance(node, column);
            NodeCellStyle?.Invoke(this, new GetCustomNodeCellStyleEventArgs(node, column, appearance));

            GraphicsState state = g.Save();
            g.SetClip(cell.Bounds, CombineMode.Intersect);
            CustomDrawNodeCellEventArgs e = new CustomDrawNodeCellEventArgs(cache, cell.Bounds, appearance, node, column,
                new BaseEditViewInfo(cell.Bounds), GetCellText(node, column), focused);
            CustomDrawNodeCell?.Invoke(this, e);
            if (!e.Handled) DrawCellContent(e, edit.RepositoryItem);
            if (focused && Focused && OptionsView.FocusRectStyle == DrawFocusRectStyle.CellFocus)
                ControlPaint.DrawFocusRectangle(g, cell.Bounds, appearance.ForeColor, appearance.BackColor);
            g.Restore(state);
        }

        /// <summary>
        /// The background, then by the editor: nothing for a plain RepositoryItem, a check box for
        /// RepositoryItemCheckEdit, wrapped text for RepositoryItemMemoEdit, else the text.
        /// </summary>
        private static void DrawCellContent(CustomDrawNodeCellEventArgs e, RepositoryItem item)
        {
            Graphics g = e.Graphics;
            using (Brush brush = new SolidBrush(e.Appearance.BackColor)) g.FillRectangle(brush, e.Bounds);
            if (item != null && item.GetType() == typeof(RepositoryItem)) return;
            if (item is RepositoryItemCheckEdit)
            {
                object value = e.Node.GetValue(e.Column);
                // The stub ignores the RepositoryItemCheckEdit's ValueChecked and ValueUnchecked
                // settings: a cell shows checked only for a bool true, the text "true" in any
                // case, or "1". In DevExpress, the editor compares the value with its ValueChecked
                // setting.
                bool isChecked = value is bool ? (bool)value
                    : value != null && (string.Equals(value.ToString(), "true", StringComparison.OrdinalIgnoreCase) || value.ToString() == "1");
                int size = Math.Min(13, Math.Min(e.Bounds.Width, e.Bounds.Height));
                Rectangle box = new Rectangle(e.Bounds.X + (e.Bounds.Width - size) / 2, e.Bounds.Y + (e.Bounds.Height - size) / 2, size, size);
                ControlPaint.DrawCheckBox(g, box, ButtonState.Flat | (isChecked ? ButtonState.Checked : ButtonState.Normal));
                return;
            }
            StringFormat format = e.Appearance.GetStringFormat();
            if (item is RepositoryItemMemoEdit) format.FormatFlags &= ~StringFormatFlags.NoWrap;
            Rectangle text = e.Bounds;
            text.Inflate(-2, -1);
            e.Appearance.DrawString(e.Cache, e.CellText, text, format);
        }

        private void DrawLines(Graphics g, TreeListViewInfo vi, RowInfo row)
        {
            if (OptionsView.ShowHorzLines && vi.ContentRight > vi.IndicatorWidth)
            {
                using (Pen pen = new Pen(LineColor(Appearance.HorzLine)))
                    g.DrawLine(pen, vi.IndicatorWidth, row.Bounds.Bottom - 1, Math.Min(vi.ContentRight, vi.ViewBounds.Right) - 1, row.Bounds.Bottom - 1);
            }
            if (!OptionsView.ShowVertLines) return;
            using (Pen pen = new Pen(LineColor(Appearance.VertLine)))
            {
                foreach (ColumnInfo column in vi.Columns)
                {
                    int x = column.Bounds.Right - 1;
                    if (!column.Fixed && (x < vi.ScrollStart || x >= vi.ViewBounds.Right)) continue;
                    g.DrawLine(pen, x, row.Bounds.Top, x, row.Bounds.Bottom - 1);
                }
            }
        }

        private static Color LineColor(AppearanceObject appearance)
        {
            return appearance.BackColor.IsEmpty ? SystemColors.ControlDark : appearance.BackColor;
        }
        #endregion

        #region mouse
        /// <summary>
        /// Raises MouseDown first, then: the expand button toggles, a cell or row focuses and selects
        /// its node (Ctrl toggles it in multi-select), a header edge starts resizing, a header is
        /// pressed for sorting.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            HideCellToolTip();
            if (CanFocus && !Focused) Focus();
            base.OnMouseDown(e);
            mouseDownPoint = e.Location;
            clickOnFocusedCell = false;
            dragNode = null;
            if (e.Button != MouseButtons.Left) return;
            TreeListHitInfo hit = CalcHitInfo(e.Location);
            switch (hit.HitInfoType)
            {
                case HitInfoType.ColumnEdge:
                    if (hit.Column.OptionsColumn.AllowSize)
                    {
                        sizingColumn = hit.Column;
                        sizingStartX = e.X;
                        sizingStartWidth = sizingWidth = hit.Column.VisibleWidth;
                        Capture = true;
                        Invalidate();
                        break;
                    }
                    goto case HitInfoType.Column;
                case HitInfoType.Column:
                    pressedColumn = hit.Column;
                    pressedColumnHot = true;
                    Capture = true;
                    Invalidate();
                    break;
                case HitInfoType.Button:
                    hit.Node.Expanded = !hit.Node.Expanded;
                    break;
                case HitInfoType.Cell:
                    clickOnFocusedCell = hit.Node == focusedNode && hit.Column == focusedColumn;
                    SelectByMouse(hit.Node);
                    if (hit.Column.OptionsColumn.AllowFocus) FocusedColumn = hit.Column;
                    dragNode = hit.Node;
                    break;
                case HitInfoType.Row:
                case HitInfoType.RowIndicator:
                    SelectByMouse(hit.Node);
                    dragNode = hit.Node;
                    break;
            }
        }

        private void SelectByMouse(TreeListNode node)
        {
            if (OptionsSelection.MultiSelect)
            {
                if ((ModifierKeys & Keys.Control) != 0)
                {
                    if (Selection.Contains(node) && node != focusedNode) Selection.Remove(node);
                    else Selection.Add(node);
                }
                else
                {
                    Selection.RemoveSilently(null);
                    Selection.Add(node);
                }
            }
            FocusedNode = node;
            if (!OptionsSelection.MultiSelect) Selection.Add(node);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (sizingColumn != null)
            {
                sizingWidth = Math.Max(MinColumnWidth, sizingStartWidth + e.X - sizingStartX);
                Invalidate();
                return;
            }
            TreeListHitInfo hit = CalcHitInfo(e.Location);
            if (pressedColumn != null)
            {
                bool hot = (hit.HitInfoType == HitInfoType.Column || hit.HitInfoType == HitInfoType.ColumnEdge) && hit.Column == pressedColumn;
                if (hot != pressedColumnHot)
                {
                    pressedColumnHot = hot;
                    Invalidate();
                }
                return;
            }
            if (dragNode != null && e.Button == MouseButtons.Left && OptionsDragAndDrop.DragNodesMode != DragNodesMode.None)
            {
                Size drag = SystemInformation.DragSize;
                if (Math.Abs(e.X - mouseDownPoint.X) > drag.Width / 2 || Math.Abs(e.Y - mouseDownPoint.Y) > drag.Height / 2)
                {
                    TreeListNode node = dragNode;
                    dragNode = null;
                    StartNodeDrag(node);
                    return;
                }
            }
            Cursor = hit.HitInfoType == HitInfoType.ColumnEdge && hit.Column.OptionsColumn.AllowSize ? Cursors.VSplit : Cursors.Default;
            TrackCellToolTip(hit, e.Location);
        }

        /// <summary>
        /// Ends a resize (ColumnWidthChanged) or a header press (sorting by it), raises
        /// ShowingEditor after a click on the already focused cell, and shows the column menu after
        /// a right-click on a header or the header panel. Then raises MouseUp.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            TreeListHitInfo hit = CalcHitInfo(e.Location);
            Capture = false;
            if (sizingColumn != null)
            {
                TreeListColumn column = sizingColumn;
                sizingColumn = null;
                SetVisibleWidth(column, sizingWidth);
                Invalidate();
            }
            else if (pressedColumn != null)
            {
                TreeListColumn column = pressedColumn;
                bool hot = pressedColumnHot;
                pressedColumn = null;
                Invalidate();
                if (hot && column.OptionsColumn.AllowSort) SortByClick(column);
            }
            else if (e.Button == MouseButtons.Left && clickOnFocusedCell && hit.HitInfoType == HitInfoType.Cell
                && hit.Node == focusedNode && hit.Column == focusedColumn)
            {
                ShowEditorByClick();
            }
            else if (e.Button == MouseButtons.Right && OptionsMenu.EnableColumnMenu
                && (hit.HitInfoType == HitInfoType.Column || hit.HitInfoType == HitInfoType.ColumnEdge || hit.HitInfoType == HitInfoType.Panel))
            {
                ShowColumnMenu(hit);
            }
            clickOnFocusedCell = false;
            dragNode = null;
            base.OnMouseUp(e);
        }

        /// <summary>
        /// The width the user dragged a column to. With AutoWidth the column's Width is chosen so
        /// that its share of the available width comes out at that size.
        /// </summary>
        private void SetVisibleWidth(TreeListColumn column, int visibleWidth)
        {
            if (!OptionsView.AutoWidth || availableColumnsWidth <= visibleWidth)
            {
                column.Width = visibleWidth;
                return;
            }
            long others = 0;
            foreach (TreeListColumn other in visibleColumns)
                if (other != column) others += other.Width;
            column.Width = others == 0 ? visibleWidth : (int)Math.Round((double)visibleWidth * others / (availableColumnsWidth - visibleWidth));
        }

        /// <summary>
        /// Sorts by this column alone: ascending, or descending when already ascending.
        /// </summary>
        private void SortByClick(TreeListColumn column)
        {
            SortOrder order = column.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            BeginUpdate();
            ClearSorting();
            column.SortOrder = order;
            EndUpdate();
        }

        /// <summary>
        /// Asks ShowingEditor whether the focused cell may be edited. This stand-in has no editor of
        /// its own, so nothing opens either way.
        /// </summary>
        private void ShowEditorByClick()
        {
            if (!OptionsBehavior.Editable || focusedColumn == null || focusedColumn.OptionsColumn.ReadOnly) return;
            ShowingEditor?.Invoke(this, new System.ComponentModel.CancelEventArgs());
        }

        /// <summary>
        /// A double-click on a row expands or collapses it when AllowExpandOnDblClick.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (e.Button != MouseButtons.Left || !OptionsBehavior.AllowExpandOnDblClick) return;
            TreeListHitInfo hit = CalcHitInfo(e.Location);
            if ((hit.HitInfoType == HitInfoType.Cell || hit.HitInfoType == HitInfoType.Row) && hit.Node.HasChildren)
                hit.Node.Expanded = !hit.Node.Expanded;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            int lines = Math.Max(1, SystemInformation.MouseWheelScrollLines);
            TopVisibleNodeIndex -= Math.Sign(e.Delta) * lines;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            HideCellToolTip();
        }
        #endregion

        #region drag and drop
        /// <summary>
        /// Drags the node with the node in the data under its own type.
        /// </summary>
        private void StartNodeDrag(TreeListNode node)
        {
            AllowDrop = true;
            HideCellToolTip();
            DataObject data = new DataObject();
            data.SetData(node.GetType(), node);
            draggedNode = node;
            try
            {
                DoDragDrop(data, DragDropEffects.Move | DragDropEffects.Copy);
            }
            finally
            {
                draggedNode = null;
            }
        }

        /// <summary>
        /// A node of this list is moved by default, or copied with Ctrl when CanCloneNodesOnDrop.
        /// </summary>
        private void SetNodeDragEffect(DragEventArgs e)
        {
            if (draggedNode == null || !e.Data.GetDataPresent(draggedNode.GetType())) return;
            bool copy = OptionsDragAndDrop.CanCloneNodesOnDrop && (e.KeyState & 8) != 0;
            e.Effect = (copy ? DragDropEffects.Copy : DragDropEffects.Move) & e.AllowedEffect;
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            SetNodeDragEffect(e);
            base.OnDragEnter(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            SetNodeDragEffect(e);
            base.OnDragOver(e);
        }
        #endregion

        #region tool tips
        private void TrackCellToolTip(TreeListHitInfo hit, Point point)
        {
            TreeListNode node = hit.HitInfoType == HitInfoType.Cell ? hit.Node : null;
            TreeListColumn column = node != null ? hit.Column : null;
            if (node == toolTipNode && column == toolTipColumn) return;
            HideCellToolTip();
            toolTipNode = node;
            toolTipColumn = column;
            toolTipPoint = point;
            if (node != null && OptionsBehavior.ShowToolTips && ToolTipController != null) toolTipTimer.Start();
        }

        /// <summary>
        /// Offers the cell's text to ToolTipController.BeforeShow with a TreeListCellToolTipInfo;
        /// the tip shows unless the handler says no.
        /// </summary>
        private void ShowCellToolTip()
        {
            toolTipTimer.Stop();
            if (toolTipNode == null || ToolTipController == null || !OptionsBehavior.ShowToolTips || IsDisposed) return;
            string text = GetCellText(toolTipNode, toolTipColumn);
            if (text.Length == 0) return;
            ToolTipController.ShowHint(this, new TreeListCellToolTipInfo(toolTipNode, toolTipColumn), text, toolTipPoint);
        }

        private void HideCellToolTip()
        {
            toolTipTimer.Stop();
            if (toolTipNode != null && ToolTipController != null && IsHandleCreated) ToolTipController.HideHint(this);
            toolTipNode = null;
            toolTipColumn = null;
        }
        #endregion
    }
}
