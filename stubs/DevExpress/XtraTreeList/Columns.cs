// Stand-in for the commercial grid library (see README): columns and the column collection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Only Default and Custom exist in this stub, while the library's ColumnSortMode also has
    /// Value and DisplayText.
    /// </summary>
    public enum ColumnSortMode { Default, Custom }
}

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>
    /// This stub has no Right member, unlike the library's FixedStyle, which can also pin a column
    /// to the right edge.
    /// </summary>
    public enum FixedStyle { None, Left }

    public class TreeListColumn
    {
        private int width = 75;
        private SortOrder sortOrder = SortOrder.None;
        private string caption;

        public TreeList TreeList { get; internal set; }
        public string Name { get; set; } = "";
        public string FieldName { get; set; } = "";
        public object Tag { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public XtraGrid.ColumnSortMode SortMode { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public TreeListOptionsColumnFilter OptionsFilter { get; } = new TreeListOptionsColumnFilter();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();

        /// <summary>
        /// Falls back to the field name when no caption was set.
        /// </summary>
        public string Caption
        {
            get { return caption ?? FieldName; }
            set { caption = value; TreeList?.LayoutChanged(); }
        }

        public int Width
        {
            get { return width; }
            set
            {
                int newWidth = Math.Max(value, 1);
                if (newWidth == width) return;
                width = newWidth;
                TreeList?.OnColumnWidthChanged();
            }
        }

        /// <summary>
        /// The width the column has on screen, after auto width has stretched it.
        /// </summary>
        public int VisibleWidth
        {
            get { return TreeList == null || !Visible ? width : TreeList.GetColumnVisibleWidth(this); }
        }

        /// <summary>
        /// Position among the visible columns, or -1 when hidden. Setting it moves the column
        /// among the visible ones; -1 hides it.
        /// </summary>
        public int VisibleIndex
        {
            get { return TreeList == null ? -1 : TreeList.visibleColumns.IndexOf(this); }
            set { TreeList?.SetColumnVisibleIndex(this, value); }
        }

        public bool Visible
        {
            get { return VisibleIndex >= 0; }
            set
            {
                if (value == Visible || TreeList == null) return;
                VisibleIndex = value ? TreeList.visibleColumns.Count : -1;
            }
        }

        public int AbsoluteIndex
        {
            get { return TreeList == null ? -1 : TreeList.Columns.IndexOf(this); }
            set { TreeList?.Columns.Move(this, value); }
        }

        public FixedStyle Fixed
        {
            get { return fixedStyle; }
            set { fixedStyle = value; TreeList?.LayoutChanged(); }
        }
        private FixedStyle fixedStyle;

        public SortOrder SortOrder
        {
            get { return sortOrder; }
            set
            {
                if (sortOrder == value) return;
                sortOrder = value;
                TreeList?.OnSortChanged(this);
            }
        }

        internal void SetSortOrder(SortOrder value)
        {
            sortOrder = value;
        }
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly List<TreeListColumn> list = new List<TreeListColumn>();

        public TreeListColumnCollection(TreeList treeList)
        {
            TreeList = treeList;
        }

        public TreeList TreeList { get; private set; }
        public int Count { get { return list.Count; } }

        public TreeListColumn this[int index]
        {
            get { return index >= 0 && index < list.Count ? list[index] : null; }
        }

        /// <summary>
        /// The column with this field name, or null.
        /// </summary>
        public TreeListColumn this[string fieldName]
        {
            get { return list.Find(column => column.FieldName == fieldName); }
        }

        internal TreeListColumn Find(object columnID)
        {
            if (columnID is TreeListColumn) return list.Contains((TreeListColumn)columnID) ? (TreeListColumn)columnID : null;
            if (columnID is int) return this[(int)columnID];
            if (columnID is string) return this[(string)columnID];
            return null;
        }

        protected virtual TreeListColumn CreateColumn()
        {
            return new TreeListColumn();
        }

        /// <summary>
        /// Adds a hidden column bound to the field.
        /// </summary>
        public TreeListColumn AddField(string fieldName)
        {
            TreeListColumn column = CreateColumn();
            column.FieldName = fieldName;
            Insert(list.Count, column);
            return column;
        }

        internal void Insert(int index, TreeListColumn column)
        {
            column.TreeList = TreeList;
            list.Insert(index, column);
            OnInsertComplete(index, column);
        }

        public int IndexOf(TreeListColumn column)
        {
            return list.IndexOf(column);
        }

        public void Remove(TreeListColumn column)
        {
            int index = list.IndexOf(column);
            if (index < 0) return;
            list.RemoveAt(index);
            TreeList.ForgetColumn(column);
            OnRemoveComplete(index, column);
        }

        public void Clear()
        {
            foreach (TreeListColumn column in list) TreeList.ForgetColumn(column);
            list.Clear();
            OnClearComplete();
        }

        internal void Move(TreeListColumn column, int index)
        {
            int visibleIndex = column.VisibleIndex;
            Remove(column);
            Insert(Math.Max(0, Math.Min(index, list.Count)), column);
            column.VisibleIndex = visibleIndex;
        }

        protected virtual void OnInsertComplete(int index, TreeListColumn value)
        {
            TreeList.LayoutChanged();
        }

        protected virtual void OnRemoveComplete(int index, TreeListColumn value)
        {
            TreeList.LayoutChanged();
        }

        protected virtual void OnClearComplete()
        {
            TreeList.LayoutChanged();
        }

        public IEnumerator<TreeListColumn> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
