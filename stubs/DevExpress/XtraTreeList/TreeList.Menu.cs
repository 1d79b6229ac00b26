// Stand-in for the commercial grid library (see README): the column menu, the column chooser,
// best fit and the find panel.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList
    {
        public TreeListCustomizationForm CustomizationForm { get; private set; }
        public Rectangle CustomizationFormBounds { get; private set; }
        public string FindFilterText { get; private set; } = "";
        public Control FindPanel { get; private set; }

        /// <summary>
        /// The height the find panel takes above the column headers, 0 when it is not shown.
        /// </summary>
        internal int FindPanelHeight
        {
            get { return 0; }
        }

        /// <summary>
        /// Builds, offers to PopupMenuShowing and shows the menu of a header or of the header panel
        /// after a right-click there.
        /// </summary>
        internal void ShowColumnMenu(TreeListHitInfo hitInfo)
        {
        }

        public void ColumnsCustomization()
        {
            ColumnsCustomization(XtraEditors.Customization.CustomizationFormBase.DefaultPoint);
        }

        public virtual void ColumnsCustomization(Point location)
        {
        }

        public void DestroyCustomization()
        {
        }

        public virtual void BestFitColumns(bool applyAutoWidth)
        {
        }

        public void BestFitColumns()
        {
            BestFitColumns(false);
        }
    }

    public class TreeListCustomizationForm : XtraEditors.Customization.CustomizationFormBase
    {
        public TreeListCustomizationForm(TreeList treeList, Control owner)
        {
            TreeList = treeList;
        }

        public TreeList TreeList { get; private set; }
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
