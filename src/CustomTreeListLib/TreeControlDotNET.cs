/*
 * Lets a host program drive a DevExpress TreeList through ITreeControlDotNET, naming nodes by
 * their Id and columns by their absolute index in Columns. Host calls add columns and nodes, set
 * values, tags and style overrides, and query geometry, selection and focus. Style overrides are
 * CellStyle objects kept on the cell, the node and the column; the id-based getters create them on
 * demand. During painting, the DevExpress style and draw events merge those three layers and fill
 * the gaps from the default appearance. They then draw text, pictures, hatching or drop-down
 * buttons, while user input and control events go to the host as CustomEventType messages through
 * the Message event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Paint;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.Localization;
using System.Resources;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using DevExpress.LookAndFeel.Helpers;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Linq;
namespace CustomTreeListLib
{
    /// <summary>
    /// Nodes come from CreateNode as CustomTreeListNode and columns from a
    /// CustomTreeListColumnCollection. The "as CustomTreeListNode" and "as CustomTreeListColumn"
    /// casts below rely on this, and the methods that check a cast fall back to -1, 0, null or no
    /// action when it yields null.
    /// </summary>
    class TreeControlDotNET : TreeList, ITreeControlDotNET
    {
        /// <summary>
        /// Read only by the column context menu handler, and only while bSupportLocalizeFromClient
        /// is set; it enables or removes the column chooser item there.
        /// </summary>
        private bool bEnableColumnCustomizationMenu = false;
        /// <summary>
        /// Once set by SetAlwaysCustomDrawNodeCell it stays true. It makes CustomDrawNodeCell draw
        /// the text itself for any styled cell that no earlier branch handled.
        /// </summary>
        private bool bAlwaysCustomDrawNodeCell = false;
        /// <summary>
        /// False while painting is suspended, and OnPaint then skips base painting; after
        /// construction it is changed only through ReDraw_.
        /// </summary>
        private bool fReDraw;
        /// <summary>
        /// Regular-expression pattern that AddNode uses to split its single parameter string into
        /// cell values. Until SetDelimiter is called it is null, and AddNode then puts the whole
        /// string into one cell.
        /// </summary>
        private string delimiter;
        /// <summary>
        /// When false, BeforeExpand and BeforeCollapse veto expanding or collapsing while the mouse
        /// pointer is over a cell, and SetAutoExpand also turns off double-click expansion.
        /// </summary>
        private bool m_bAutoExpand;
        /// <summary>
        /// One collection shared with customDrawer, which receives this same instance in the
        /// constructor; AddImage fills it by image id, and drawing passes the ids stored in
        /// CellStyle.
        /// </summary>
        private ImageCollection imageCollection;
        private CustomDrawer customDrawer;
        /// <summary>
        /// Returned by node lookups for "no node". As the parent id for AddNode or AddNodeEx, it
        /// appends a root node instead.
        /// </summary>
        private const int InvalidNodeId = -1;
        private const int InvalidColumnIndex = -1;
        private System.ComponentModel.IContainer components;
        private RepositoryItemMemoEdit repositoryItemMemoEdit1;
        private RepositoryItemCheckEdit repositoryItemCheckEdit1;
        /// <summary>
        /// Bare RepositoryItem handed out for cells whose value is null, so those cells are not
        /// rendered through the column's memo or check editor.
        /// </summary>
        private RepositoryItem emptyEditor;
        private string ColumnCustomMenuName;
        private string ColumnCustomFormTitle;
        private bool bStylesColumnMenu;
        private bool bCustomEqnStyleColMenu;
        /// <summary>
        /// Gate for TreeControlDotNET_ShowTreeListMenu: while false, the DevExpress context menu is
        /// shown unchanged and none of the menu flags or localized captions apply.
        /// </summary>
        private bool bSupportLocalizeFromClient;
        private bool bEnableRowSelectHighLight = true;
        private bool bEnableSortAsendingMenu = true;
        private bool bEnableSortDesendingMenu = true;
        private bool bShowSortMenuItems = true;
        /// <summary>
        /// Separates a sortable prefix from a suffix in CompareNodeValues, so "10 kg" splits into
        /// "10" and "kg".
        /// </summary>
        private char splitCharacter = ' ';
        /// <summary>
        /// Multipliers for logical sizes, set by SetUIScaleFactor, where 1 means no scaling. X
        /// scales widths (indicator, tree level, drop-down arrow) and Y scales heights (rows,
        /// column header, arrow).
        /// </summary>
        private double dXUIScaleFactor = 1d;
        private double dYUIScaleFactor = 1d;

        #region "Handle events"
        /// <summary>
        /// Passes the window handle rather than this object as the sender, so the host receives the
        /// same value GetHandle returns. Reading Handle creates the window handle if it does not
        /// exist yet. With no subscriber nothing is raised.
        /// </summary>
        private void RaiseEventMessage(CustomEventType eventType, EventArgs parameters)
        {
            if (Message != null)
                Message(this.Handle, eventType, parameters);
        }

        /// <summary>
        /// Single outlet for host notifications: the forwarding handlers below pack their data into
        /// a CustomEventType plus an EventArgs subclass and raise it here.
        /// </summary>
        public event TreeControlDotNETMessage Message;
        #endregion "Handle events"
        /// <summary>
        /// Order matters here. InitializeComponent creates the components container that
        /// InitControl hands to the ToolTipController, and the repository items must exist before
        /// AddColumn assigns them to columns.
        /// </summary>
        public TreeControlDotNET()
        {
            InitializeComponent();
            this.fReDraw = true;
            this.m_bAutoExpand = true;

            // Created before customDrawer because the drawer is given this same instance.
            this.imageCollection = new ImageCollection();
            this.customDrawer = new CustomDrawer(this.imageCollection);
            this.repositoryItemMemoEdit1 = new RepositoryItemMemoEdit();
            this.repositoryItemCheckEdit1 = new RepositoryItemCheckEdit();
            this.emptyEditor = new RepositoryItem();

            InitControl();
        }

        /// <summary>
        /// Resolves a context-menu string id through TreeControlDotNET_Utilities; used for the menu
        /// captions and the find panel prompt.
        /// </summary>
        string LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId resIndex)
        {
            return TreeControlDotNET_Utilities.ContextMenuStringLoader.GetLocalizedString(resIndex);
        }


        
        /// <summary>
        /// BeginInit and EndInit bracket the creation of the components container that later owns
        /// the ToolTipController.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.components = new System.ComponentModel.Container();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #region "Member functions of ITreeControlDotNET"
        public void EnableColumnCustomizationMenu(bool EnableColumnCustomizationMenu)
        {
            bEnableColumnCustomizationMenu = EnableColumnCustomizationMenu;
        }

        public void EnableRowSelectHighLight(bool EnableRowSelectHighLight)
        {
            bEnableRowSelectHighLight = EnableRowSelectHighLight;
        }

        /// <summary>
        /// Applied to the first two column-menu items only while bShowSortMenuItems is true and
        /// client localization is on.
        /// </summary>
        public void EnableSortAsendingMenu(bool bEnableSortAsend)
        {
            bEnableSortAsendingMenu = bEnableSortAsend;
        }

        public void EnableSortDesndingMenu(bool bEnableSortDesend)
        {
            bEnableSortDesendingMenu = bEnableSortDesend;
        }


        /// <summary>
        /// Passing true clears UseBackColor on the Empty appearance, so its BackColor is no longer
        /// applied to the empty area of the control.
        /// </summary>
        public void MakeEmptySpaceTransparent(bool transparent)
        {
            Appearance.Empty.Options.UseBackColor = !transparent;
        }

        public void DisableColumnAutoWidth(bool bDisableAutoWidth)
        {
            if (bDisableAutoWidth)
            {
                OptionsView.AutoWidth = false;
            }
        }

        public void CreateColumnCustomization()
        {
            // create customization form
            base.ColumnsCustomization();
        }

        /// <summary>
        /// Turns painting on or off. BeginUpdate and EndUpdate stay paired: BeginUpdate only when
        /// painting goes from on to off, EndUpdate only when it goes from off to on. Turning it on
        /// always repaints.
        /// </summary>
        void ReDraw_(bool ReDraw)
        {
            // Resetting the nesting count here makes any direct call to ReDraw_ cancel all pending
            // PushDisableRedraw levels.
            m_redrawCount = 0;
            bool wasReDraw = fReDraw;
            this.fReDraw = ReDraw;
            if(fReDraw)
            {
                if(!wasReDraw)
                    EndUpdate();
                Refresh();
            }
            else if(wasReDraw)
            {
                BeginUpdate();
            }
        }
        /// <summary>
        /// Pops every pending level first, then applies the requested state. With two pushes
        /// outstanding, ReDraw(false) pops to 1 and then to 0, which turns painting on and
        /// refreshes. ReDraw_(false) then turns painting off again with a fresh BeginUpdate.
        /// </summary>
        public void ReDraw(bool ReDraw)
        {
            while(m_redrawCount != 0)
            PopDisableRedraw();
            ReDraw_(ReDraw);
            
        }

        /// <summary>
        /// Nesting depth of PushDisableRedraw calls not yet matched by PopDisableRedraw; painting
        /// is off whenever it is above zero.
        /// </summary>
        int m_redrawCount;
        /// <summary>
        /// Only the first push switches painting off, and later pushes just count. Push, Push, Pop
        /// leaves the count at 1 with painting still off.
        /// </summary>
        public void PushDisableRedraw()
        {
            if(m_redrawCount == 0)
                ReDraw_(false);

            m_redrawCount++;
        }

        /// <summary>
        /// Extra pops at zero are ignored, so the count never goes negative. The pop that reaches
        /// zero turns painting back on and refreshes.
        /// </summary>
        public void PopDisableRedraw()
        {
            if(m_redrawCount > 0)
            {
                m_redrawCount--;
                if(m_redrawCount <= 0)
                    ReDraw_(true);
            }
        }

        /// <summary>
        /// Skipping base painting while redraw is off keeps the control blank between BeginUpdate
        /// and EndUpdate even when Windows asks for a repaint.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            if (fReDraw)
                base.OnPaint(pe);
        }


        // internal functions
        protected override TreeListNode CreateNode(int nodeID, 
         TreeListNodes owner, object tag)
        {                  
            // Always builds a CustomTreeListNode and ignores tag; the casts to CustomTreeListNode
            // throughout this class depend on this factory.
            return new CustomTreeListNode(nodeID, owner);
        }

        protected override TreeListColumnCollection CreateColumns() 
        {
            // Supplies the custom column collection in place of the default one.
            return new CustomTreeListColumnCollection(this);
        }


        /// <summary>
        /// Opens the column customization form at most once at a time: if one already exists, the
        /// call returns without moving or recreating it.
        /// </summary>
        public override void ColumnsCustomization(System.Drawing.Point location) 
        {
            if (CustomizationForm != null) return;
            
            // For the default point, the form is placed at its remembered bounds, adjusted by
            // ControlUtils.CalcLocation against the control's Size.
            if(location == DevExpress.XtraEditors.Customization.CustomizationFormBase.DefaultPoint) {
                location = this.CustomizationFormBounds.Location;
                location = DevExpress.Utils.ControlUtils.CalcLocation(location, 
                    location, Size);
            }
            base.ColumnsCustomization(location);

            if (CustomizationForm != null)
            {
                // An empty or null title keeps the form's default caption.
                if (ColumnCustomFormTitle != null && ColumnCustomFormTitle.Length > 0)
                {
                    CustomizationForm.Text = ColumnCustomFormTitle;
                }
                // The form is hidden before Show(this), so it is shown again with this control as
                // its owner.
                CustomizationForm.Visible = false;
                CustomizationForm.Show(this);
            }
        }

        /// <summary>
        /// In custom-eqn style, applyAutoWidth is ignored: column 0 keeps its width and the rest of
        /// the control width is split 2:1 between columns 1 and 2. With a width of 600 and column 0
        /// at 150, 450 remains, so column 1 gets 300 and column 2 gets 150. Integer division drops
        /// the remainders, so 451 also gives 300 and 150.
        /// </summary>
        public override void BestFitColumns(bool applyAutoWidth)
        {
            if (bCustomEqnStyleColMenu)
            {
                int totalW = GetWidth();
                totalW -= GetColumnWidth(0);
                SetColumnWidth(1, (2 * totalW) / 3);
                SetColumnWidth(2, totalW / 3);
            }
            else
            {
                base.BestFitColumns(applyAutoWidth);
            }
        }

        /// <summary>
        /// The customization form, and the components container with the tooltip controller, are
        /// disposed before the base class so that they do not outlive the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(CustomizationForm != null)
                CustomizationForm.Dispose();
            if(disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// Called from the constructor. It sets the view defaults, then wires the DevExpress and
        /// WinForms events that this class turns into host messages or custom drawing.
        /// </summary>
        public void InitControl()
        {
            XPaint.ForceTextRenderPaint();
            // Stored unscaled; the overridden getter multiplies it by the Y scale factor on every
            // read.
            ColumnPanelRowHeight = 35;
            OptionsBehavior.ResizeNodes = false;
            OptionsBehavior.PopulateServiceColumns = true;

            OptionsMenu.ShowAutoFilterRowItem = false;
            OptionsMenu.ShowExpandCollapseItems = false;
            //initialize find.
            OptionsFind.AllowFindPanel = false;

            this.Appearance.VertLine.BackColor = SystemColors.WindowFrame;
            this.Appearance.HorzLine.BackColor = SystemColors.WindowFrame;
            // Focused cells, and selected rows in an unfocused control, reuse the selected-row
            // colors, so selection looks the same whether or not the control has focus.
            this.Appearance.FocusedCell.BackColor = Appearance.SelectedRow.BackColor;
            this.Appearance.FocusedCell.ForeColor = Appearance.SelectedRow.ForeColor;
            this.Appearance.HideSelectionRow.BackColor = this.Appearance.SelectedRow.BackColor;
            this.Appearance.HideSelectionRow.ForeColor = this.Appearance.SelectedRow.ForeColor;
            this.Appearance.Row.TextOptions.WordWrap = WordWrap.Wrap; //wrap column value

            this.LookAndFeel.SetFlatStyle();

            //TreeControl events
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TreeControlDotNET_Paint);
            this.Click += new System.EventHandler(this.TreeControlDotNET_Click);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TreeControlDotNET_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TreeControlDotNET_MouseUp);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TreeControlDotNET_MouseMove);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.TreeControlDotNET_MouseDoubleClick);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TreeControlDotNET_MouseClick);
            this.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.TreeControlDotNET_CellValueChanged);
            this.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.TreeControlDotNET_ShowingEditor);
            this.CustomNodeCellEdit += new GetCustomNodeCellEditEventHandler(this.TreeControlDotNET_GetCustomNodeCellEdit);
            this.NodeCellStyle += new GetCustomNodeCellStyleEventHandler(this.TreeControlDotNET_GetCustomNodeCellStyle);
            this.CustomDrawNodeCell += new CustomDrawNodeCellEventHandler(this.TreeControlDotNET_CustomDrawNodeCell);
            this.CustomDrawNodeButton += new CustomDrawNodeButtonEventHandler(this.TreeControlDotNET_CustomDrawNodeButton);
            this.CustomDrawColumnHeader += new CustomDrawColumnHeaderEventHandler(this.TreeControlDotNET_CustomDrawColumnHeader);
            this.CustomDrawNodeIndicator += new CustomDrawNodeIndicatorEventHandler(this.TreeControlDotNET_CustomDrawNodeIndicator);
            this.CustomDrawNodeImages += new CustomDrawNodeImagesEventHandler(this.TreeControlDotNET_CustomDrawNodeImages);
            this.CompareNodeValues += new CompareNodeValuesEventHandler(this.TreeControlDotNET_CompareNodeValues);
            this.BeforeCollapse += new BeforeCollapseEventHandler(this.TreeControlDotNET_BeforeCollapse);
            this.BeforeExpand += new BeforeExpandEventHandler(this.TreeControlDotNET_BeforeExpand);
            this.CalcNodeHeight += new CalcNodeHeightEventHandler(this.TreeControlDotNET_CalcNodeHeight);
            this.AfterCollapse += new NodeEventHandler(this.TreeControlDotNET_AfterCollapse);
            this.AfterExpand += new NodeEventHandler(this.TreeControlDotNET_AfterExpand);
            
            this.PopupMenuShowing += new PopupMenuShowingEventHandler(this.TreeControlDotNET_ShowTreeListMenu);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.TreeControlDotNET_DragOver);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.TreeControlDotNET_DragDrop);
            this.HandleDestroyed += new EventHandler(this.TreeControlDotNET_HandleDestroyed);
            this.ColumnWidthChanged += new DevExpress.XtraTreeList.ColumnWidthChangedEventHandler(this.TreeControlDotNET_ColumnWidthChanged);
            // Created inside components, so Dispose releases it together with the container.
            this.ToolTipController = new ToolTipController(components);
            this.ToolTipController.BeforeShow += new ToolTipControllerBeforeShowEventHandler(this.ToolTipController_BeforeShow);
            this.TopVisibleNodeIndexChanged += new EventHandler(TreeControlDotNET_TopVisibleNodeIndexChanged);
            this.LeftCoordChanged += new EventHandler(TreeControlDotNET_LeftCoordChanged);

            // Filtering stays enabled so that FilterNodes raises FilterNode, whose handler lets
            // the host handle each node.
            this.OptionsBehavior.EnableFiltering = true;
            this.FilterNode += new FilterNodeEventHandler(TreeControlDotNET_FilterNode);
            this.FocusedNodeChanged += new FocusedNodeChangedEventHandler(TreeControlDotNET_FocusedRowChanged);
        }

        public void ShowControl()
        {
            this.Show();
        }


        public void HideControl()
        {
            this.Hide();
        }

        public void SetParent(System.IntPtr parent)
        {
            // Control.FromHandle returns null when the handle belongs to no WinForms control, and
            // the control is then detached from its current parent.
            this.Parent = System.Windows.Forms.Control.FromHandle(parent);
        }

        public System.IntPtr GetHandle()
        {
            return this.Handle;
        }

        public Rect GetBounds()
        {
            // Bounds are in the parent's coordinates and are copied field by field into the host's
            // Rect.
            return new Rect { X = this.Bounds.X, Y = this.Bounds.Y, Width = this.Bounds.Width, Height = this.Bounds.Height };
        }

        /// <summary>
        /// Works only for rows present in ViewInfo.RowsInfo. When no row info or cell info is
        /// found, a default Rect comes back; otherwise the cell bounds are in this control's client
        /// coordinates.
        /// </summary>
        public Rect GetCellBounds(int row, int col)
        {
            DevExpress.XtraTreeList.ViewInfo.CellInfo ci;
            Rect rect = new Rect();

            DevExpress.XtraTreeList.ViewInfo.RowInfo ri = this.ViewInfo.RowsInfo[this.FindNodeByID(row)];
            if (ri == null) return rect;
            ci = ri[this.Columns[col]];
            if (ci == null) return rect;
            rect.X = ci.Bounds.X;
            rect.Y = ci.Bounds.Y;
            rect.Width = ci.Bounds.Width;
            rect.Height = ci.Bounds.Height;
            return rect;
        }

        /// <summary>
        /// Returns the state-image bounds that CustomDrawNodeCell stores in the node Tag while
        /// painting. A node whose Tag is not a Rect gives an empty Rect, so the value exists only
        /// after that row has been painted with a state image.
        /// </summary>
        public Rect GetPictureBounds(int row)
        {
            TreeListNode node = this.FindNodeByID(row);
            Rect rect = new Rect();
            rect.X = 0;
            rect.Y = 0;
            rect.Width = 0;
            rect.Height = 0;
            if (node.Tag is Rect)
            {
                rect = (Rect)node.Tag;
            }
            return rect;
        }

        public int GetX()
        {
            return this.Left;
        }

        public int GetY()
        {
            return this.Top;
        }

        public int GetWidth()
        {
            return this.Width;
        }

        public int GetHeight()
        {
            return this.Height;
        }

        /// <summary>
        /// The cursor position is converted into this control's client coordinates; BeforeExpand
        /// and BeforeCollapse feed these into CalcHitInfo.
        /// </summary>
        public int GetMousePointX()
        {
            return this.PointToClient(System.Windows.Forms.Control.MousePosition).X;
        }

        public int GetMousePointY()
        {
            return this.PointToClient(System.Windows.Forms.Control.MousePosition).Y;
        }

        /// <summary>
        /// Each of these conversions maps one axis only; the other axis is fixed at 0 and
        /// discarded.
        /// </summary>
        public int XToScreen(int x)
        {
            return this.PointToScreen(new Point(x, 0)).X;
        }

        public int YToScreen(int y)
        {
            return this.PointToScreen(new Point(0, y)).Y;
        }

        public int XToClient(int x)
        {
            return this.PointToClient(new Point(x, 0)).X;
        }

        public int YToClient(int y)
        {
            return this.PointToClient(new Point(0, y)).Y;
        }

        public void SetSize(int width, int height)
        {
            this.Width = width;
            this.Height = height;
        }

        public void SetLocation(int x, int y)
        {
            this.Left = x;
            this.Top = y;
        }

        public void SetFocus()
        {
            this.Focus();
        }

        public void SetEnabled(bool enabled)
        {
            this.Enabled = enabled;
        }

        public void SetTabIndex(int tabIndex)
        {
            this.TabIndex = tabIndex;
        }

        /// <summary>
        /// lBitmap is a GDI bitmap handle passed as a 32-bit integer and converted to IntPtr. The
        /// empty-area color is made transparent so that the image shows through.
        /// </summary>
        public void SetBackgroundImage(System.Int32 lBitmap)
        {
            Image image = Image.FromHbitmap((IntPtr)lBitmap);
            if (this.Appearance.Empty != null)
            {
                this.Appearance.Empty.BackColor = Color.Transparent;
            }
            this.BackgroundImage = image;
        }

        public void SetDelimiter(string delimiter)
        {
            this.delimiter = delimiter;
        }

        /// <summary>
        /// Scales once, when set: with a Y factor of 1.5, 20 becomes 30, and 21 becomes 31 because
        /// the cast truncates. A later SetUIScaleFactor does not rescale it.
        /// </summary>
        public void SetRowHeight(int height)
        {
            this.RowHeight = (int)(height * this.dYUIScaleFactor);
        }

        public void SetColumnHeaderHeight(int height)
        {
            this.ColumnPanelRowHeight = height;
        }

        /// <summary>
        /// Only the getter is overridden, so assignments store the unscaled value in the base and
        /// every read scales it. For example, 35 at a factor of 1.25 reads as 43.
        /// </summary>
        public override int ColumnPanelRowHeight 
        {   get
            {
                return (int)(base.ColumnPanelRowHeight * this.dYUIScaleFactor);
            }
        }

        /// <summary>
        /// Same pattern as ColumnPanelRowHeight, using the X factor: SetIndicatorWidth stores the
        /// logical width, and reads return it scaled.
        /// </summary>
        public override int IndicatorWidth
        {
            get
            {
                return (int)(base.IndicatorWidth * this.dXUIScaleFactor);
            }
        }

        public int GetColumnCount()
        {
            return this.Columns.Count;
        }

        public int GetNodeCount()
        {
            return this.AllNodesCount;
        }

        public int GetRootNodeCount()
        {
            return this.Nodes.Count;
        }

        public string GetKeyFieldName()
        {
            return base.KeyFieldName;
        }

        public void SetKeyFieldName(string keyFieldName)
        {
            base.KeyFieldName = keyFieldName;
        }

        /// <summary>
        /// False removes the select image list. True assigns an empty ImageList only when none is
        /// set, so an existing list and its images are kept.
        /// </summary>
        public void ShowNodeImage(bool show)
        {
            if (!show)
            {
                this.SelectImageList = null;
            }
            else
            {
                if (null == this.SelectImageList)
                {
                    this.SelectImageList = new ImageList();
                }
            }
        }

        public void EnableColumnMenu(bool allow)
        {
            this.OptionsMenu.EnableColumnMenu = allow;
        }

        public void EnableFooterMenu(bool allow)
        {
            this.OptionsMenu.EnableFooterMenu = allow;
        }

        /// <summary>
        /// iOption is cast to CustomViewOptionsFlags, and a value that matches no case is ignored.
        /// </summary>
        public void SetViewOptions(int iOption, bool enabled)
        {
            switch ((CustomViewOptionsFlags)iOption)
            {
                case CustomViewOptionsFlags.AutoCalcPreviewLineCount:
                    this.OptionsView.AutoCalcPreviewLineCount = enabled;
                    break;
                case CustomViewOptionsFlags.AutoWidth:
                    this.OptionsView.AutoWidth = enabled;
                    break;
                case CustomViewOptionsFlags.ShowButtons:
                    this.OptionsView.ShowButtons = enabled;
                    break;
                case CustomViewOptionsFlags.ShowColumns:
                    this.OptionsView.ShowColumns = enabled;
                    break;
                case CustomViewOptionsFlags.ShowFocusedFrame:
                    this.OptionsView.FocusRectStyle = DrawFocusRectStyle.RowFullFocus;
                    break;
                case CustomViewOptionsFlags.ShowHorzLines:
                    this.OptionsView.ShowHorzLines = enabled;
                    break;
                case CustomViewOptionsFlags.ShowIndentAsRowStyle:
                    this.OptionsView.ShowIndentAsRowStyle = enabled;
                    break;
                case CustomViewOptionsFlags.ShowIndicator:
                    this.OptionsView.ShowIndicator = enabled;
                    break;
                case CustomViewOptionsFlags.ShowPreview:
                    this.OptionsView.ShowPreview = enabled;
                    break;
                case CustomViewOptionsFlags.ShowRoot:
                    this.OptionsView.ShowRoot = enabled;
                    break;
                case CustomViewOptionsFlags.ShowRowFooterSummary:
                    this.OptionsView.ShowRowFooterSummary = enabled;
                    break;
                case CustomViewOptionsFlags.ShowSummaryFooter:
                    this.OptionsView.ShowSummaryFooter = enabled;
                    break;
                case CustomViewOptionsFlags.ShowVertLines:
                    this.OptionsView.ShowVertLines = enabled;
                    break;
            }
        }

        /// <summary>
        /// iOption is cast to CustomBehaviorOptionsFlags and mapped onto OptionsBehavior,
        /// OptionsNavigation, OptionsDragAndDrop or OptionsSelection; unmatched values are ignored.
        /// </summary>
        public void SetBehaviorOptions(int iOption, bool enabled)
        {
            switch ((CustomBehaviorOptionsFlags)iOption)
            {
                case CustomBehaviorOptionsFlags.AutoChangeParent:
                    this.OptionsBehavior.AutoChangeParent = enabled;
                    break;
                case CustomBehaviorOptionsFlags.AutoMoveRowFocus:
                    this.OptionsNavigation.AutoMoveRowFocus = enabled;
                    break;
                case CustomBehaviorOptionsFlags.AutoNodeHeight:
                    this.OptionsBehavior.AutoNodeHeight = enabled;
                    break;
                case CustomBehaviorOptionsFlags.AutoSelectAllInEditor:
                    this.OptionsBehavior.AutoSelectAllInEditor = enabled;
                    break;
                case CustomBehaviorOptionsFlags.CanCloneNodesOnDrop:
                    this.OptionsDragAndDrop.CanCloneNodesOnDrop = enabled;
                    break;
                case CustomBehaviorOptionsFlags.CloseEditorOnLostFocus:
                    this.OptionsBehavior.CloseEditorOnLostFocus = enabled;
                    break;
                case CustomBehaviorOptionsFlags.DragNodes:
                    this.OptionsDragAndDrop.DragNodesMode = DragNodesMode.Multiple;
                    break;
                case CustomBehaviorOptionsFlags.Editable:
                    this.OptionsBehavior.Editable = enabled;
                    break;
                case CustomBehaviorOptionsFlags.ExpandNodeOnDrag:
                    this.OptionsDragAndDrop.ExpandNodeOnDrag = enabled;
                    break;
                case CustomBehaviorOptionsFlags.EnterMovesNextColumn:
                    break;
                case CustomBehaviorOptionsFlags.KeepSelectedOnClick:
                    break;
                case CustomBehaviorOptionsFlags.MouseUpEditorActivation:
                    break;
                case CustomBehaviorOptionsFlags.MoveOnEdit:
                    break;
                case CustomBehaviorOptionsFlags.MultiSelect:
                    this.OptionsSelection.MultiSelect = enabled;
                    break;
                case CustomBehaviorOptionsFlags.PopulateServiceColumns:
                    this.OptionsBehavior.PopulateServiceColumns = enabled;
                    break;
                case CustomBehaviorOptionsFlags.ResizeNodes:
                    this.OptionsBehavior.ResizeNodes = enabled;
                    break;
                case CustomBehaviorOptionsFlags.ShowToolTips:
                    this.OptionsBehavior.ShowToolTips = enabled;
                    break;
            }
        }

        /// <summary>
        /// Flat, Style3D and Office2003 pin an explicit style and turn off the default look and
        /// feel. Any other value hands the look back to the default look and feel with the XP
        /// theme.
        /// </summary>
        public void SetLookStyle(int iStyle)
        {
            switch ((CustomControlStyle)iStyle)
            {
                case CustomControlStyle.Flat:
                    this.LookAndFeel.UseWindowsXPTheme = false;
                    this.LookAndFeel.UseDefaultLookAndFeel = false;
                    this.LookAndFeel.Style = LookAndFeelStyle.Flat;
                    break;
                case CustomControlStyle.Style3D:
                    this.LookAndFeel.UseWindowsXPTheme = false;
                    this.LookAndFeel.UseDefaultLookAndFeel = false;
                    this.LookAndFeel.Style = LookAndFeelStyle.Style3D;
                    break;
                case CustomControlStyle.Office2003:
                    this.LookAndFeel.UseWindowsXPTheme = false;
                    this.LookAndFeel.UseDefaultLookAndFeel = false;
                    this.LookAndFeel.Style = LookAndFeelStyle.Office2003;
                    break;
                default:
                    this.LookAndFeel.UseWindowsXPTheme = true;
                    this.LookAndFeel.UseDefaultLookAndFeel = true;
                    break;
            }
        }

        #endregion

        /// <summary>
        /// The index comes from CustomTreeListNode.GetIndex; a missing id gives -1.
        /// </summary>
        public int GetNodeIndexById(int row)
        {
            CustomTreeListNode node = this.FindNodeByID(row) as CustomTreeListNode;
            if (node != null)
            {
                return node.GetIndex();
            }
            return InvalidNodeId;
        }

        /// <summary>
        /// Explicit interface members route host calls to the TreeList members of the same name.
        /// </summary>
        void ITreeControlDotNET.FilterNodes()
        {
            FilterNodes();
        }

        void ITreeControlDotNET.ClearNodes()
        {
            base.ClearNodes();
        }

        void ITreeControlDotNET.FullExpand()
        {
            base.FullExpand();
        }

        /// <summary>
        /// Steps one place left in display order and clamps at the first visible column, so the
        /// first column returns itself. A hidden column has VisibleIndex -1, which matches
        /// InvalidColumnIndex and returns -1.
        /// </summary>
        public int GetPreVisibleColumnIndex(int col)
        {
            int visibleIndex = this.GetColumnVisibleIndex(col);
            if (visibleIndex == InvalidColumnIndex)
            {
                return InvalidColumnIndex;
            }
            if (visibleIndex > 0)
            {
                visibleIndex--;
            }
            return this.GetColumnIndexByVisibleIndex(visibleIndex);
        }

        /// <summary>
        /// Mirror of GetPreVisibleColumnIndex: it clamps at the last visible column, which returns
        /// itself.
        /// </summary>
        public int GetNextVisibleColumnIndex(int col)
        {
            int visibleIndex = this.GetColumnVisibleIndex(col);
            if (visibleIndex == InvalidColumnIndex)
            {
                return InvalidColumnIndex;
            }
            if (visibleIndex < this.VisibleColumns.Count - 1)
            {
                visibleIndex++;
            }
            return this.GetColumnIndexByVisibleIndex(visibleIndex);
        }

        /// <summary>
        /// Works in visible-row order, so it crosses parent and child boundaries. The first visible
        /// node returns its own id, and -1 comes back when the node has no visible index.
        /// </summary>
        public int GetPreVisibleNodeId(int nodeId)
        {
            int visibleIndex = this.GetNodeVisibleIndex(nodeId);
            if (visibleIndex == InvalidNodeId)
            {
                return InvalidNodeId;
            }
            if (visibleIndex > 0)
            {
                visibleIndex--;
            }
            return this.GetNodeIdByVisibleIndex(visibleIndex);
        }

        /// <summary>
        /// Clamps at VisibleNodesCount - 1, so the last visible node returns its own id.
        /// </summary>
        public int GetNextVisibleNodeId(int nodeId)
        {
            int visibleIndex = GetNodeVisibleIndex(nodeId);
            if (visibleIndex == InvalidNodeId)
            {
                return InvalidNodeId;
            }
            if (visibleIndex < this.VisibleNodesCount - 1)
            {
                visibleIndex++;
            }
            return this.GetNodeIdByVisibleIndex(visibleIndex);
        }

        /// <summary>
        /// Reads by absolute column index through the node indexer; returns null when either the id
        /// or the column index resolves to nothing.
        /// </summary>
        public object GetCellValue(int row, int col)
        {
            TreeListNode node = this.FindNodeByID(row);
            TreeListColumn column = this.Columns[col];
            if ((node == null) || (column == null))
            {
                return null;
            }
            return node[col];
        }

        public object GetColumnCaption(int col)
        {
            TreeListColumn column = this.Columns[col];
            if (column == null)
                return null;
            return column.Caption;
        }

        public void SetCellValue(int row, int col, object cellValue)
        {
            TreeListNode node = this.FindNodeByID(row);
            TreeListColumn column = this.Columns[col];
            if ((node != null) && (column != null))
            {
                node.SetValue(col, cellValue);
            }
        }

        public void SetColumnCaption(int col, string cellValue)
        {
            TreeListColumn column = this.Columns[col];
            if (column != null)
            {
                column.Caption = cellValue;
            }
        }

        public void SetAllowMultiSelection(bool bEnable)
        {
            this.OptionsSelection.MultiSelect = bEnable;
        }

        /// <summary>
        /// Cell tags are ints stored on the CustomTreeListCell that GetCell returns for the column
        /// index.
        /// </summary>
        public void SetCellTag(int row, int col, int cellTag)
        {
            CustomTreeListNode node = this.FindNodeByID(row) as CustomTreeListNode;
            TreeListColumn column = this.Columns[col];
            if ((node != null) && (column != null))
            {
                node.GetCell(col).SetTag(cellTag);
            }
        }

        /// <summary>
        /// Returns 0 for a missing node, column or tag, so a tag of 0 cannot be told apart from no
        /// tag.
        /// </summary>
        public int GetCellTag(int row, int col)
        {
            CustomTreeListNode node = this.FindNodeByID(row) as CustomTreeListNode;
            TreeListColumn column = this.Columns[col];
            int intTag = 0;
            if ((node != null) && (column != null))
            {
                object tag = node.GetCell(col).GetTag();
                if (tag != null)
                {
                    intTag = (int)tag;
                }
            }
            return intTag;
        }

        public void SetColumnTag(int col, int newTag)
        {
            CustomTreeListColumn column = this.Columns[col] as CustomTreeListColumn;
            if (column != null)
            {
                column.SetTag(newTag);
            }
        }

        /// <summary>
        /// Same convention as GetCellTag: 0 when there is no custom column or no tag.
        /// </summary>
        public int GetColumnTag(int col)
        {
            CustomTreeListColumn column = this.Columns[col] as CustomTreeListColumn;
            int retTag = 0;
            if (column != null)
            {
                object tag = column.GetTag();
                if (tag != null)
                {
                    retTag = (int)tag;
                }
            }
            return retTag;
        }

        public void RemoveAllNodes()
        {
            ClearNodes();
        }

        public void SetHasChildren(int row)
        {
            TreeListNode node = this.FindNodeByID(row);
            node.HasChildren = true;
        }

        /// <summary>
        /// Walks depth-first over the HasChildren flag and the Nodes collection. It adds every
        /// descendant to the selection but not the node itself, and leaves the existing selection
        /// in place.
        /// </summary>
        public void SelectOffspring(int row)
        {
            TreeListNode node = this.FindNodeByID(row);
            if (node.HasChildren)
            {
                for (int i = 0; i < node.Nodes.Count; i++)
                {
                    TreeListNode child = node.Nodes[i];
                    Selection.Add(child);
                    SelectOffspring(child.Id);
                }
            }
        }

        /// <summary>
        /// Siblings are looked up in the parent's Nodes, or in the root Nodes for a top-level node;
        /// the last sibling and an unknown id both give -1.
        /// </summary>
        public int GetNextSibling(int row)
        {
            TreeListNode node = this.FindNodeByID(row);
            if (node == null)
            {
                return InvalidNodeId;
            }
            TreeListNodes owner;
            if (node.ParentNode != null)
            {
                owner = node.ParentNode.Nodes;
            }
            else
            {
                owner = this.Nodes;
            }
            int index = owner.IndexOf(node);
            if (index + 1 == owner.Count)
            {
                return InvalidNodeId;
            }
            return owner[index + 1].Id;
        }

        public bool IsSelected(int row)
        {
            TreeListNode node = this.FindNodeByID(row);
            return Selection.Contains(node);
        }

        public void SelectNode(int row, bool bSelect)
        {
            TreeListNode node = this.FindNodeByID(row);
            if (node != null)
            {
                if (bSelect)
                {
                    Selection.Add(node);
                }
                else
                {
                    Selection.Remove(node);
                }
            }
        }

        /// <summary>
        /// Creates the header style on first use through GetColumnHeaderStyle(int);
        /// CustomDrawColumnHeader applies the alignment when drawing.
        /// </summary>
        public void SetColumnHeaderAlignCenter(int col)
        {
            CellStyle columnHeaderStyle = this.GetColumnHeaderStyle(col);
            if (columnHeaderStyle != null)
            {
                columnHeaderStyle.Horz_Alignment = HorzAlignment.Center;
            }
        }

        public void SetCellAlignCenter(int row, int col)
        {
            CellStyle cellStyle = this.GetCellStyle(row, col);
            if (cellStyle != null)
            {
                cellStyle.Horz_Alignment = HorzAlignment.Center;
            }
        }

        public void SetColumnHeaderFontGdiCharSet(int col, byte fontGdiCharSet)
        {
            CellStyle cellStyle = this.GetColumnHeaderStyle(col);
            if (cellStyle != null)
            {
                cellStyle.SetFontGdiCharSet(fontGdiCharSet);
            }
        }

        /// <summary>
        /// Selected colors matter only while the row is hot: GetCustomStyle swaps them in when
        /// drawing a selected or focused row.
        /// </summary>
        public void SetRowSelectedBackColor(int row, int iSelectedBackColor)
        {
            CellStyle cellStyle = this.GetRowStyle(row);
            if (cellStyle != null)
            {
                cellStyle.SetSelectedBackColor(iSelectedBackColor);
            }
        }

        public void SetRowSelectedForeColor(int row, int iSelectedForeColor)
        {
            CellStyle cellStyle = this.GetRowStyle(row);
            if (cellStyle != null)
            {
                cellStyle.SetSelectedForeColor(iSelectedForeColor);
            }
        }

        public void SetRowFontGdiCharSet(int row, byte gdiCharSet)
        {
            CellStyle cellStyle = this.GetRowStyle(row);
            if (cellStyle != null)
            {
                cellStyle.SetFontGdiCharSet(gdiCharSet);
            }
        }

        /// <summary>
        /// Keeps double-click expansion in step with the hit-test veto in BeforeExpand and
        /// BeforeCollapse.
        /// </summary>
        public void SetAutoExpand(bool bAutoExpand)
        {
            m_bAutoExpand = bAutoExpand;
            OptionsBehavior.AllowExpandOnDblClick = bAutoExpand;
        }

        public void EnableColumnSort(int col, bool bEnable)
        {
            TreeListColumn column = this.Columns[col];
            if (null != column)
            {
                column.OptionsColumn.AllowSort = bEnable;
            }
        }

        /// <summary>
        /// IntPtr.Zero stands for no tag, both for an unknown id and for a null Tag;
        /// CustomDrawNodeCell checks for it before storing picture bounds.
        /// </summary>
        public object GetNodeTag(int row)
        {
            TreeListNode node = this.FindNodeByID(row);
            if (null == node)
            {
                return IntPtr.Zero;
            }
            return node.Tag ?? IntPtr.Zero;
        }

        /// <summary>
        /// Associates an object with the node.
        /// </summary>
        /// <param name="row">the row of node you want to do operation</param>
        /// <param name="tag">the tag you want to associate with</param>
        public void SetNodeTag(int row, Object tag)
        {
            TreeListNode node = this.FindNodeByID(row);
            if (null != node)
            {
                node.Tag = tag;
            }
        }

        /// <summary>
        /// Controls node visibility.
        /// </summary>
        /// <param name="row">the row of node you want to do operation</param>
        /// <param name="visible">whether the node is visible</param>
        public void SetNodeVisible(int row, bool visible)
        {
            TreeListNode node = this.FindNodeByID(row);
            if (null != node)
            {
                node.Visible = visible;
            }
        }

        /// <summary>
        /// Returns -1 for an unknown id or a null RootNode; otherwise returns the id of the node
        /// RootNode reports.
        /// </summary>
        public int GetRootNodeId(int row)
        {
            TreeListNode node = this.FindNodeByID(row);
            if (node == null)
            {
                return InvalidNodeId;
            }
            TreeListNode root = node.RootNode;
            if (root == null)
            {
                return InvalidNodeId;
            }
            return root.Id;
        }

        public int GetParentNodeId(int row)
        {
            TreeListNode node = this.FindNodeByID(row);
            if (node == null)
            {
                return InvalidNodeId;
            }
            TreeListNode parent = node.ParentNode;
            if (parent == null)
            {
                return InvalidNodeId;
            }
            return parent.Id;
        }

        public int GetNodeLevel(int row)
        {
            TreeListNode node = this.FindNodeByID(row);
            if (node == null)
            {
                return InvalidNodeId;
            }
            return node.Level;
        }

        /// <summary>
        /// Position among siblings, counted in the parent's Nodes or, for top-level nodes, in the
        /// root Nodes.
        /// </summary>
        public int GetNodeIndex(int row)
        {
            TreeListNode node = this.FindNodeByID(row);
            if (node == null)
            {
                return InvalidNodeId;
            }
            if (node.ParentNode != null)
            {
                return node.ParentNode.Nodes.IndexOf(node);
            }
            return this.Nodes.IndexOf(node);
        }

        /// <summary>
        /// Resolves the id and defers to TreeList.SetNodeIndex for the move among siblings; an
        /// unknown id does nothing.
        /// </summary>
        public void SetNodeIndex(int row, int index)
        {
            TreeListNode node = this.FindNodeByID(row);
            if (node == null)
            {
                return;
            }
            SetNodeIndex(node, index);
        }

        /// <summary>
        /// Per-node height that CalcNodeHeight reports. Unlike SetRowHeight(int), it is stored as
        /// given, without the Y scale factor.
        /// </summary>
        public void SetRowHeight(int row, int height)
        {
            CustomTreeListNode node = this.FindNodeByID(row) as CustomTreeListNode;
            node.RowHeight = height;
        }

        /// <summary>
        /// Returns -1 for an unknown column, which no real width can be.
        /// </summary>
        public int GetColumnWidth(int col)
        {
            TreeListColumn column = this.Columns[col];
            if (column == null)
            {
                return -1;
            }
            return column.Width;
        }

        public void SetColumnWidth(int col, int width) 
        {
            TreeListColumn column = this.Columns[col];
            if (column != null)
            {
                column.Width = width;
            }
        }

        /// <summary>
        /// True pins the column to the left edge, and false unpins it.
        /// </summary>
        public void SetColumnFixedLeft(int col, bool bFixedleft)
        {
            TreeListColumn column = this.Columns[col];
            if (null != column)
            {
                column.Fixed = bFixedleft ? FixedStyle.Left : FixedStyle.None;
            }
        }

        public void SetColumnTextIndent(int col, int textIndent)
        {
            CellStyle cellStyle = this.GetColumnStyle(col);
            if (cellStyle != null)
            {
                cellStyle.SetTextIndent(textIndent);
            }
        }

        public void SetColumnImageIndent(int col, int imageIndent)
        {
            CellStyle cellStyle = this.GetColumnStyle(col);
            if (cellStyle != null)
            {
                cellStyle.SetImageIndent(imageIndent);
            }
        }

        public bool GetColumnVisible(int col)
        {
            TreeListColumn column = this.Columns[col];
            return column != null && column.Visible;
        }

        public void SetColumnVisible(int col, bool visible)
        {
            TreeListColumn column = this.Columns[col];
            if (column != null)
            {
                column.Visible = visible;
            }
        }

        public bool GetColumnCustomSortMode(int col)
        {
            TreeListColumn column = this.Columns[col];
            return column != null && DevExpress.XtraGrid.ColumnSortMode.Custom == column.SortMode;
        }

        public void SetColumnCustomSortMode(int col, bool customSort)
        {
            TreeListColumn column = this.Columns[col];
            if (column != null)
            {
                column.SortMode = customSort ? DevExpress.XtraGrid.ColumnSortMode.Custom : DevExpress.XtraGrid.ColumnSortMode.Default;
            }
        }

        /// <summary>
        /// UseTextOptions must be set for the column's own TextOptions to take effect; trimType is
        /// cast directly to the DevExpress Trimming enum.
        /// </summary>
        public void SetColumnTextOptionTrimming(int col, int trimType)
        {
            TreeListColumn column = this.Columns[col];
            if (column != null)
            {
                column.AppearanceCell.Options.UseTextOptions = true;
                column.AppearanceCell.TextOptions.Trimming = (Trimming)trimType;
            }
        }

        /// <summary>
        /// GetVisibleIndexByNode gives the node's position among the currently visible rows; an
        /// unknown id gives -1.
        /// </summary>
        public int GetNodeVisibleIndex(int row)
        {
            TreeListNode node = this.FindNodeByID(row);
            if (node == null)
            {
                return InvalidNodeId;
            }
            return GetVisibleIndexByNode(node);
        }

        public int GetColumnVisibleIndex(int col)
        {
            TreeListColumn column = Columns[col];
            if (null == column)
            {
                return InvalidColumnIndex;
            }
            return column.VisibleIndex;
        }

        public void SetColumnVisibleIndex(int col, int visibleIndex)
        {
            TreeListColumn column = Columns[col];
            if (column != null)
            {
                column.VisibleIndex = visibleIndex;
            }
        }

        public int GetVisibleColumnCount()
        {
            return this.VisibleColumns.Count;
        }

        public int GetVisibleNodesCount()
        {
            return this.VisibleNodesCount;
        }

        /// <summary>
        /// Reverse of GetNodeVisibleIndex; when no node is found at that index, it returns -1.
        /// </summary>
        public int GetNodeIdByVisibleIndex(int visibleIndex)
        {
            TreeListNode node = this.GetNodeByVisibleIndex(visibleIndex);
            if (node == null)
            {
                return InvalidNodeId;
            }
            return node.Id;
        }

        public int GetColumnIndexByVisibleIndex(int visibleIndex)
        {
            TreeListColumn column = this.GetColumnByVisibleIndex(visibleIndex);
            if (column == null)
            {
                return InvalidColumnIndex;
            }
            return this.Columns.IndexOf(column);
        }

        public int GetSelectedNodesCount()
        {
            return Selection.Count;
        }

        /// <summary>
        /// selectedIndex is a position in Selection, not a node id; valid values run from 0 to
        /// GetSelectedNodesCount() - 1.
        /// </summary>
        public int GetSelectedNodeId(int selectedIndex)
        {
            TreeListNode node = Selection[selectedIndex];
            if (node == null)
            {
                return InvalidNodeId;
            }
            return node.Id;
        }

        public int GetFocusedCol()
        {
            if (FocusedColumn == null)
            {
                return InvalidColumnIndex;
            }
            return this.Columns.IndexOf(FocusedColumn);
        }

        public int GetFocusedRow()
        {
            if(FocusedNode == null)
            {
                return InvalidNodeId;
            }

            return this.FocusedNode.Id;
        }

        public void SetFocusedCol(int col)
        {
            TreeListColumn column = this.Columns[col];
            if (column != null)
            {
                FocusedColumn = column;
            }
        }

        /// <summary>
        /// -1 clears focus; an unknown id leaves focus where it is.
        /// </summary>
        public void SetFocusedRow(int row)
        {
            if (row != InvalidNodeId)
            {
                TreeListNode node = this.FindNodeByID(row);
                if (node != null)
                {
                    FocusedNode = node;
                }
            }
            else
            {
                FocusedNode = null;
            }
        }

        /// <summary>
        /// x and y are client coordinates of this control, as CalcHitInfo expects; returns -1 when
        /// the point is not over a column.
        /// </summary>
        public int GetColByPoint(int x, int y)
        {
            TreeListHitInfo hitInfo = CalcHitInfo(new System.Drawing.Point(x, y));
            if (hitInfo.Column == null)
            {
                return InvalidColumnIndex;
            }
            return Columns.IndexOf(hitInfo.Column);
        }

        public int GetRowByPoint(int x, int y)
        {
            TreeListHitInfo hitInfo = this.CalcHitInfo(new System.Drawing.Point(x, y));
            if (hitInfo.Node == null)
            {
                return InvalidNodeId;
            }
            return hitInfo.Node.Id;
        }

        /// <summary>
        /// EnumTypeConverter translates the DevExpress hit type into the host's enum, which is
        /// returned as an int.
        /// </summary>
        public int GetHitInfoTypeByPoint(int x, int y)
        {
            TreeListHitInfo hitInfo = this.CalcHitInfo(new System.Drawing.Point(x, y));
            return (int)EnumTypeConverter.GetCustomHitInfoType(hitInfo.HitInfoType);
        }

        /// <summary>
        /// Looks the value up in the key field set through SetKeyFieldName.
        /// </summary>
        public int GetNodeIdByKeyValue(object keyValue)
        {
            TreeListNode node = this.FindNodeByKeyID(keyValue);
            if (node == null)
            {
                return InvalidNodeId;
            }
            return node.Id;
        }

        public int GetColumnIndexByFieldName(string fieldName)
        {
            TreeListColumn column = this.Columns[fieldName];
            if (column == null)
            {
                return InvalidColumnIndex;
            }
            return this.Columns.IndexOf(column);
        }

        public int GetTopVisibleNodeIndex()
        {
            return this.TopVisibleNodeIndex;
        }

        public void SetTopVisibleNodeIndex(int index)
        {
            TopVisibleNodeIndex = index;
        }

        /// <summary>
        /// Both ids are resolved and handed to TreeList.MoveNode.
        /// </summary>
        public void MoveNode(int sourceNodeId, int destinationNodeId)
        {
            TreeListNode sourceNode = this.FindNodeByID(sourceNodeId);
            TreeListNode destinationNode = this.FindNodeByID(destinationNodeId);
            this.MoveNode(sourceNode, destinationNode);
        }

        public void RemoveNode(int row)
        {
            TreeListNode node = this.FindNodeByID(row);
            DeleteNode(node);
        }

        public void RemoveColumn(int col)
        {
            TreeListColumn column = Columns[col];
            Columns.Remove(column);
        }

        public void ClearColumns()
        {
            Columns.Clear();
        }

        public void ClearSelection()
        {
            Selection.Clear();
        }

        public void FullExpandNode(int nodeId)
        {
            TreeListNode node = this.FindNodeByID(nodeId);
            node.ExpandAll();
        }

        public bool IsExpanded(int nodeId)
        {
            TreeListNode node = this.FindNodeByID(nodeId);
            return node.Expanded;
        }

        public void CollapseNode(int nodeId)
        {
            TreeListNode node = this.FindNodeByID(nodeId);
            node.Expanded = false;
        }

        /// <summary>
        /// Registers an image under ID_Image in the collection the drawer uses; cell, column,
        /// header and row styles then refer to it by that id.
        /// </summary>
        public void AddImage(int ID_Image, int lImage, int iImageType, int width, int height)
        {
            imageCollection.AddImage(ID_Image, lImage, iImageType, width, height);
        }

        /// <summary>
        /// Returns the absolute column index that every other column method takes. The field name
        /// binds the column to node values, and type is both stored in Tag and used to pick the
        /// editor.
        /// </summary>
        public int AddColumn(string property, string fieldName, String caption, bool visible, bool readOnly, object type, bool bCanMoved)
        {
            TreeListColumn newCol = Columns.AddField(fieldName);
            newCol.Name = "treeListColumn" + property;
            newCol.Caption = caption;
            newCol.Tag = type;
            int nColumn = Columns.IndexOf(newCol);
            newCol.OptionsColumn.ReadOnly = readOnly;

            // A visible column is placed at its absolute index in display order, and -1 hides it.
            newCol.VisibleIndex = visible ? nColumn : -1;
            // AllowMove is touched only when moving is to be forbidden, so passing true leaves the
            // default.
            if (!bCanMoved)
            {
                newCol.OptionsColumn.AllowMove = bCanMoved;
            }

            // Memo and check columns share one repository item each, so a change to
            // repositoryItemMemoEdit1 or repositoryItemCheckEdit1 affects every such column.
            if ((ColumnEditType)type == ColumnEditType.eMemoEdit)
            {
                newCol.ColumnEdit = this.repositoryItemMemoEdit1;
            }
            else if ((ColumnEditType)type == ColumnEditType.eCheckEdit)
            {
                newCol.ColumnEdit = this.repositoryItemCheckEdit1;
            }
            // Per-column filtering is off even though tree filtering is on; node visibility goes
            // through the FilterNode handler.
            newCol.OptionsFilter.AllowFilter = false;
            return nColumn;
        }

        /// <summary>
        /// Returns -1 for an empty cell array, for a parent id with no node, or when the base control
        /// throws ArgumentException.
        /// The node is created first and then every cell gets its own style object, so GetCellStyle
        /// never has to create one later for these cells.
        /// </summary>
        public int AddNodeEx(_RowInfo rowInfo, int parentID)
        {
            int id = InvalidNodeId;
            if ((rowInfo.CellinfoArray == null) || (rowInfo.CellinfoArray.Length == 0))
            {
                return id;
            }
            try
            {

                // Cell values are collected in order, so cell i lands in column i.
                _CellInfo[] ci = rowInfo.CellinfoArray;
                object[] parametersArray = new object[ci.Length];
                for (int i = 0; i < ci.Length; i++)
                {
                    parametersArray[i] = ci[i].value;
                }
                CustomTreeListNode node = this.AddObjectNode(parametersArray, parentID);
                if (node == null)
                {
                    return id;
                }
                // A zero handle means no tag, so the node keeps its default Tag.
                if (rowInfo.iNodeTag != IntPtr.Zero)
                {
                    node.Tag = rowInfo.iNodeTag;
                }
                // A row style is always attached; only a positive size and a non-null font name
                // override its defaults.
                CellStyle rowStyle = new CellStyle();
                node.RowStyle = rowStyle;
                if (rowInfo.RowFontSize > 0.0f)
                {
                    rowStyle.FontSize = rowInfo.RowFontSize;
                }
                if (rowInfo.RowFont != null)
                {
                    rowStyle.FontName = rowInfo.RowFont;
                }
                // Each cell gets its own CustomTreeListCell and CellStyle, placed at the same
                // index as its column.
                for (int i = 0; i < ci.Length; i++)
                {
                    _CellInfo _ci = ci[i];
                    CustomTreeListCell cell = new CustomTreeListCell(node, this.Columns[i] as CustomTreeListColumn);
                    CellStyle cellStyle = new CellStyle();
                    cell.CellStyle = cellStyle;
                    node.Cells[i] = cell;
                    // Negative image ids and colors are not-set sentinels. A BackColor of -1, for
                    // example, leaves the cell back color empty, so the row or column style can
                    // supply it.
                    if (_ci.nPic >= 0)
                    {
                        cellStyle.ID_Image = _ci.nPic;
                    }
                    if (_ci.ForeColor >= 0)
                    {
                        cellStyle.SetForeColor(_ci.ForeColor);
                    }
                    if (_ci.BackColor >= 0)
                    {
                        cellStyle.SetBackColor(_ci.BackColor);
                    }
                    if (_ci.DisplayText != null)
                    {
                        cellStyle.DisplayText = _ci.DisplayText;
                    }
                }
                // The id is read only after all styling has succeeded; an ArgumentException
                // anywhere in the block yields -1.
                id = node.Id;
            }
            catch (ArgumentException)
            {
                id = InvalidNodeId;
            }
            return id;
        }

        /// <summary>
        /// Like AddNodeEx, this returns -1 for a parent id with no node.
        /// </summary>
        public int AddNode(System.String parameters, int parentNodeId)
        {

            // Values come from splitting the string with the delimiter pattern; ParseParameters
            // handles the null cases.
            object[] parametersArray = this.ParseParameters(parameters, this.delimiter);
            CustomTreeListNode node = this.AddObjectNode(parametersArray, parentNodeId);
            return node == null ? InvalidNodeId : node.Id;
        }

        public void SetColumnCustomMenuName(string name)
        {
            ColumnCustomMenuName = name;
        }

        public void SetColumnCustomFormName(string name)
        {
            ColumnCustomFormTitle = name;
        }

        public void ShowContextMenuSortItems(bool bShow)
        {
            this.bShowSortMenuItems = bShow;
        }

        public void SetStylesColumnMenu(bool bStyle)
        {
            this.bStylesColumnMenu = bStyle;
        }

        public void SetCustomEqnStyleColMenu(bool bStyle)
        {
            this.bCustomEqnStyleColMenu = bStyle;
        }

        public void SetSupportLocalizeFromClient(bool bSupport)
        {
            this.bSupportLocalizeFromClient = bSupport;
        }

        /// <summary>
        /// Turns on an always-visible find panel that filters nodes after a 250 ms delay,
        /// highlights matches and expands nodes during incremental search. The prompt text comes
        /// from the localized resources.
        /// </summary>
        public void EnableFind()
        {
            OptionsFind.AllowFindPanel = true;
            OptionsFind.Behavior = FindPanelBehavior.Filter;
            OptionsFind.ClearFindOnClose = true;
            OptionsFind.HighlightFindResults = true;
            OptionsFind.FindDelay = 250;
            OptionsFind.AlwaysVisible = true;
            OptionsFind.AllowIncrementalSearch = true;
            OptionsFind.ExpandNodesOnIncrementalSearch = true;
            OptionsFind.ShowFindButton = false;
            OptionsFind.FindNullPrompt = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.TYPEKEYWORD);
        }

        public bool IsFindTextEmpty()
        {
            return string.IsNullOrEmpty(this.FindFilterText);
        }

        public bool IsFindPanelHasFocus()
        {
            return this.FindPanel.ContainsFocus;
        }

        /// <summary>
        /// Stores the factors here and in customDrawer, so that picture drawing uses the same
        /// scale. Values scaled at assignment (row height, tree level width) are not updated, while
        /// getters that scale on read pick up the new factors at once.
        /// </summary>
        public void SetUIScaleFactor(double dXScale, double dYScale)
        {
            this.dXUIScaleFactor = dXScale;
            this.dYUIScaleFactor = dYScale;
            this.customDrawer.SetUIScaleFactor(dXScale, dYScale);
        }

        public void SetIndicatorWidth(int width)
        {
            IndicatorWidth = width;
        }

        /// <summary>
        /// Scaled once, at assignment: 18 at an X factor of 1.5 becomes 27.
        /// </summary>
        public void SetTreeLevelWidth(int width)
        {
            this.TreeLevelWidth = (int)(width * this.dXUIScaleFactor);
        }
        #region "helper functions"

        /// <summary>
        /// A parentNodeId of -1 appends a root node. Any other negative id, or an id with no node,
        /// appends nothing and returns null.
        /// </summary>
        private CustomTreeListNode AddObjectNode(
            System.Object[] parametersArray, 
            int parentNodeId)
        {
            //get parent node
            TreeListNode parent = null;
            TreeListNode newNode = null;
            //if parentNodeId == -1 then add root node.
            if (parentNodeId == InvalidNodeId)
            {
                newNode = this.AppendNode(parametersArray, null as TreeListNode);
            }
            else if (parentNodeId >= 0)
            {
                parent = this.FindNodeByID(parentNodeId);
                if (parent != null)
                {
                    newNode = this.AppendNode(parametersArray, parent);
                    // The parent is expanded so that the new child is visible at once.
                    if (!parent.Expanded)
                    {
                        parent.Expanded = true;
                    }
                }
            }
            if (newNode != null)
            {
                // Image indexes of -1 keep the node from showing a default image from the image
                // lists.
                newNode.ImageIndex = -1;
                newNode.SelectImageIndex = -1;
            }
            return newNode as CustomTreeListNode;
        }

        /// <summary>
        /// Splits with the delimiter as a regular expression: "a;b;c" with ";" gives three cells,
        /// and metacharacters such as "." or "|" act as regex operators, not literals. A null
        /// string or a null delimiter yields a one-element array holding the string as it is.
        /// </summary>
        private object[] ParseParameters(string parameters, string delimiter)
        {
            if (null == parameters || null == delimiter)
            {
                return new object[] { parameters };
            }
            Regex regex = new Regex(delimiter);
            return regex.Split(parameters);
        }

        /// <summary>
        /// Creates the header style on demand, so the setters below can style a column that had
        /// none; the column-object overload never creates one.
        /// </summary>
        private CellStyle GetColumnHeaderStyle(int col)
        {
            CustomTreeListColumn column = this.Columns[col] as CustomTreeListColumn;
            if (null == column)
            {
                return null;
            }
            if (column.ColumnHeaderStyle == null)
            {
                column.ColumnHeaderStyle = new CellStyle();
            }
            return column.ColumnHeaderStyle;
        }



        /// <summary>
        /// Used while painting. Returning null here lets headers without a style fall back to
        /// default DevExpress drawing.
        /// </summary>
        private CellStyle GetColumnHeaderStyle(CustomTreeListColumn column)
        {
            if (null == column)
            {
                return null;
            }
            return column.ColumnHeaderStyle;
        }

        public void SetColumnHeaderBackColor(int col, int iBackColor)
        {
            CellStyle cellStyle = this.GetColumnHeaderStyle(col);
            if (cellStyle != null)
            {
                cellStyle.SetBackColor(iBackColor);
            }
        }

        public void SetColumnHeaderForeColor(int col, int iForeColor)
        {
            CellStyle cellStyle = this.GetColumnHeaderStyle(col);
            if (cellStyle != null)
            {
                cellStyle.SetForeColor(iForeColor);
            }
        }

        public void SetColumnHeaderPicture(int col, int ID_Image)
        {
            CellStyle cellStyle = this.GetColumnHeaderStyle(col);
            if (cellStyle != null)
            {
                cellStyle.SetPicture(ID_Image);
            }
        }

        public void SetColumnHeaderFontName(int col, string fontName)
        {
            CellStyle cellStyle = this.GetColumnHeaderStyle(col);
            if (cellStyle != null)
            {
                cellStyle.SetFontName(fontName);
            }
        }

        public void SetColumnHeaderFontSize(int col, float fontSize)
        {
            CellStyle cellStyle = this.GetColumnHeaderStyle(col);
            if (cellStyle != null)
            {
                cellStyle.SetFontSize(fontSize);
            }
        }

        public void SetColumnHeaderDisplayText(int col, string displayText)
        {
            CellStyle cellStyle = this.GetColumnHeaderStyle(col);
            if (cellStyle != null)
            {
                cellStyle.SetDisplayText(displayText);
            }
        }

        // store column options refer to DevExpress.XtraTreeList.ColumnOptions
        public void SetColumnOptions(int col, int iOption, bool enabled)
        {
            // iOption and enabled are passed unchanged to the column's SetOptions; a column that
            // is not a CustomTreeListColumn is skipped.
            CustomTreeListColumn column = this.Columns[col] as CustomTreeListColumn;
            if (column != null)
            {
                column.SetOptions(iOption, enabled);
            }
        }

        /// <summary>
        /// Same on-demand pattern as GetColumnHeaderStyle(int), for the column layer of the cell
        /// style cascade.
        /// </summary>
        private CellStyle GetColumnStyle(int col)
        {
            CustomTreeListColumn column = this.Columns[col] as CustomTreeListColumn;
            if (null == column)
            {
                return null;
            }
            if (column.ColumnStyle == null)
            {
                column.ColumnStyle = new CellStyle();
            }
            return column.ColumnStyle;
        }

        private CellStyle GetColumnStyle(CustomTreeListColumn column)
        {
            if (null == column)
            {
                return null;
            }
            return column.ColumnStyle;
        }

        public void SetColumnBackColor(int col, int iBackColor)
        {
            CellStyle cellStyle = this.GetColumnStyle(col);
            if (cellStyle != null)
            {
                cellStyle.SetBackColor(iBackColor);
            }
        }

        public void SetColumnForeColor(int col, int iForeColor)
        {
            CellStyle cellStyle = this.GetColumnStyle(col);
            if (cellStyle != null)
            {
                cellStyle.SetForeColor(iForeColor);
            }
        }

        public void SetColumnPicture(int col, int ID_Image)
        {
            CellStyle cellStyle = this.GetColumnStyle(col);
            if (cellStyle != null)
            {
                cellStyle.SetPicture(ID_Image);
            }
        }

        public void SetColumnFontName(int col, string fontName)
        {
            CellStyle cellStyle = this.GetColumnStyle(col);
            if (cellStyle != null)
            {
                cellStyle.SetFontName(fontName);
            }
        }

        public void SetColumnFontSize(int col, float fontSize)
        {
            CellStyle cellStyle = this.GetColumnStyle(col);
            if (cellStyle != null)
            {
                cellStyle.SetFontSize(fontSize);
            }
        }

        /// <summary>
        /// Collects the text of all nodes with GetDataOperation through NodesIterator, then
        /// overwrites filename with it and leaves the file read-only.
        /// </summary>
        public void ExportDataToTxt(string filename)
        {
            GetDataOperation operation = new GetDataOperation(this);
            this.NodesIterator.DoOperation(operation);
            // 是否已有该文件
            if (!System.IO.File.Exists(filename))//不存在
            {
                using (System.IO.StreamWriter sw = System.IO.File.CreateText(filename))
                {
                    sw.Write(operation.GetNodesText());
                    System.IO.File.SetAttributes(filename, System.IO.FileAttributes.ReadOnly);
                }
            }
            else//存在
            {
                //修改文件为读写模式
                System.IO.File.SetAttributes(filename, System.IO.FileAttributes.Normal);
                using (System.IO.StreamWriter sw = System.IO.File.CreateText(filename))
                {
                    sw.Write(operation.GetNodesText());
                    System.IO.File.SetAttributes(filename, System.IO.FileAttributes.ReadOnly);
                }
            }
        }

        public void ShowRowIndicator(bool bshow)
        {
            if (!bshow)
            {
                OptionsView.ShowIndicator = bshow;
            }
        }

        /// <summary>
        /// Creates a cell style on demand for a cell whose CellStyle is still null, so the setters
        /// below always have an object to modify.
        /// </summary>
        private CellStyle GetCellStyle(int row, int col)
        {
            CustomTreeListColumn column = this.Columns[col] as CustomTreeListColumn;
            CustomTreeListNode node = this.FindNodeByID(row) as CustomTreeListNode;
            if (node == null || column == null)
            {
                return null;
            }
            CustomTreeListCell cell = node.GetCell(col);
            if (cell.CellStyle == null)
            {
                cell.CellStyle = new CellStyle();
            }
            return cell.CellStyle;
        }

        /// <summary>
        /// Painting-time lookup that never creates anything. It returns null when the node has no
        /// CustomTreeListCell at that column's index, so unstyled cells cause no allocation.
        /// </summary>
        private CellStyle GetCellStyle(CustomTreeListNode node, CustomTreeListColumn column)
        {
            if (null == node || null == column)
            {
                return null;
            }
            CustomTreeListCell cell = node.Cells[Columns.IndexOf(column)] as CustomTreeListCell;
            if (cell == null)
            {
                return null;
            }
            return cell.CellStyle;
        }

        public void SetCellBackColor(int row, int col, int iBackColor)
        {
            CellStyle cellStyle = this.GetCellStyle(row, col);
            if (cellStyle != null)
            {
                cellStyle.SetBackColor(iBackColor);
            }
        }

        public void SetCellForeColor(int row, int col, int iForeColor)
        {
            CellStyle cellStyle = this.GetCellStyle(row, col);
            if (cellStyle != null)
            {
                cellStyle.SetForeColor(iForeColor);
            }
        }

        public void SetCellRenderAsDropDownButton(int row, int col, bool renderAsDropDownButton)
        {
            CellStyle cellStyle = GetCellStyle(row, col);
            if (cellStyle != null)
                cellStyle.RenderAsDropDownButton = renderAsDropDownButton;
        }

        public void SetCellPicture(int row, int col, int ID_Image)
        {
            CellStyle cellStyle = this.GetCellStyle(row, col);
            if (cellStyle != null)
            {
                cellStyle.SetPicture(ID_Image);
            }
        }

        public void SetCellFontName(int row, int col, string fontName)
        {
            CellStyle cellStyle = this.GetCellStyle(row, col);
            if (cellStyle != null)
            {
                cellStyle.SetFontName(fontName);
            }
        }

        public void SetCellFontSize(int row, int col, float fontSize)
        {
            CellStyle cellStyle = this.GetCellStyle(row, col);
            if (cellStyle != null)
            {
                cellStyle.SetFontSize(fontSize);
            }
        }

        public void SetCellDisplayText(int row, int col, string displayText)
        {
            CellStyle cellStyle = this.GetCellStyle(row, col);
            if (cellStyle != null)
            {
                cellStyle.SetDisplayText(displayText);
            }
        }

        /// <summary>
        /// Row layer, created on demand; AddNodeEx attaches one when it creates the node.
        /// </summary>
        private CellStyle GetRowStyle(int row)
        {
            CustomTreeListNode node = this.FindNodeByID(row) as CustomTreeListNode;
            if (node == null)
            {
                return null;
            }
            if (node.RowStyle == null)
            {
                node.RowStyle = new CellStyle();
            }
            return node.RowStyle;
        }

        private CellStyle GetRowStyle(CustomTreeListNode node)
        {
            if (null == node)
            {
                return null;
            }
            return node.RowStyle;
        }

        public void SetRowBackColor(int row, int iBackColor)
        {
            CellStyle cellStyle = this.GetRowStyle(row);
            if (cellStyle != null)
            {
                cellStyle.SetBackColor(iBackColor);
            }
        }

        public void SetRowForeColor(int row, int iForeColor)
        {
            CellStyle cellStyle = this.GetRowStyle(row);
            if (cellStyle != null)
            {
                cellStyle.SetForeColor(iForeColor);
            }
        }

        public void SetRowFontName(int row, string fontName)
        {
            CellStyle cellStyle = this.GetRowStyle(row);
            if (cellStyle != null)
            {
                cellStyle.SetFontName(fontName);
            }
        }

        public void SetRowFontSize(int row, float fontSize)
        {
            CellStyle cellStyle = this.GetRowStyle(row);
            if (cellStyle != null)
            {
                cellStyle.SetFontSize(fontSize);
            }
        }

        public void SetRowFontBold(int row, bool bold)
        {
            CellStyle cellStyle = this.GetRowStyle(row);
            if (cellStyle != null)
            {
                cellStyle.SetFontBold(bold);
            }
        }

        /// <summary>
        /// A shaded row makes CustomDrawNodeCell cover each of its cells with diagonal hatching
        /// instead of text.
        /// </summary>
        public void SetRowShadeStyle(int row, bool bShade)
        {
            CellStyle cellStyle = GetRowStyle(row);
            if (cellStyle != null)
                cellStyle.SetShade(bShade);
        }

        public void SetColPicHCenter(int col, bool bCenter)
        {
            CellStyle cellStyle = this.GetColumnStyle(col);
            if (cellStyle != null)
            {
                cellStyle.SetPicHCenter(bCenter);
            }
        }

        /// <summary>
        /// Merges three layers in the order cell, row, column, and the first layer that sets a
        /// value wins. With no cell back color, a red row back color and a blue column back color,
        /// the cell paints red. When all three are null, the result is null and the handlers leave
        /// drawing to DevExpress.
        /// </summary>
        private CellStyle GetCombinedCellStyle(CustomTreeListNode node, CustomTreeListColumn column)
        {
            CellStyle rowStyle = this.GetRowStyle(node);
            CellStyle columnStyle = this.GetColumnStyle(column);
            CellStyle cellStyle = this.GetCellStyle(node, column);
            cellStyle = this.CombineCellStyle(cellStyle, rowStyle);
            cellStyle = this.CombineCellStyle(cellStyle, columnStyle);
            return cellStyle;
        }

        /// <summary>
        /// Fills only what the child leaves unset. Booleans are OR-ed, so any layer can turn bold,
        /// shade, underline or picture centering on, but none can turn them off. Empty colors, a
        /// null font name, a size of 0 or less and zero indents are taken from the parent. Fields
        /// not listed here come only from the child copy.
        /// </summary>
        private CellStyle CombineCellStyle(CellStyle childStyle, CellStyle parentStyle)
        {
            if (parentStyle == null)
            {
                return childStyle;
            }
            CellStyle combinedStyle = new CellStyle(childStyle);
            combinedStyle.FontBold = combinedStyle.FontBold ? combinedStyle.FontBold : parentStyle.FontBold;
            combinedStyle.Shade = combinedStyle.Shade ? combinedStyle.Shade : parentStyle.Shade;
            combinedStyle.PicHCenter = combinedStyle.PicHCenter ? combinedStyle.PicHCenter : parentStyle.PicHCenter;
            combinedStyle.BackColor = combinedStyle.BackColor.IsEmpty ? parentStyle.BackColor : combinedStyle.BackColor;
            combinedStyle.ForeColor = combinedStyle.ForeColor.IsEmpty ? parentStyle.ForeColor : combinedStyle.ForeColor;
            combinedStyle.FontName = combinedStyle.FontName == null ? parentStyle.FontName : combinedStyle.FontName;
            combinedStyle.FontSize = combinedStyle.FontSize <= 0.0f ? parentStyle.FontSize : combinedStyle.FontSize;
            combinedStyle.SelectedBackColor = combinedStyle.SelectedBackColor.IsEmpty ? parentStyle.SelectedBackColor : combinedStyle.SelectedBackColor;
            combinedStyle.SelectedForeColor = combinedStyle.SelectedForeColor.IsEmpty ? parentStyle.SelectedForeColor : combinedStyle.SelectedForeColor;
            combinedStyle.FontUnderLine = combinedStyle.FontUnderLine ? combinedStyle.FontUnderLine : parentStyle.FontUnderLine;
            combinedStyle.TextIndent = combinedStyle.TextIndent == 0 ? parentStyle.TextIndent : combinedStyle.TextIndent;
            combinedStyle.ImageIndent = combinedStyle.ImageIndent == 0 ? parentStyle.ImageIndent : combinedStyle.ImageIndent;
            return combinedStyle;
        }

        /// <summary>
        /// Completes a merged style from the DevExpress appearance for drawing. For a hot cell
        /// (selected, focused or pressed), the appearance colors replace the style colors, and
        /// SelectedBackColor and SelectedForeColor replace those in turn when set. A red cell in a
        /// selected row with no SelectedBackColor draws in the appearance's back color; with a
        /// yellow SelectedBackColor it draws yellow.
        /// </summary>
        private CellStyle GetCustomStyle(CellStyle cellStyle, AppearanceObject defaultStyle, bool Hot)
        {
            if (cellStyle == null)
            {
                return null;
            }
            CellStyle customStyle = new CellStyle(cellStyle);

            if (customStyle.FontName == null)
            {
                customStyle.FontName = defaultStyle.Font.Name;
            }
            if (customStyle.FontSize <= 0)
            {
                customStyle.FontSize = defaultStyle.Font.Size;
            }
            // A GdiCharSet of 0 counts as unset and takes the default font's value.
            if (customStyle.FontGdiCharSet == 0)
            {
                customStyle.FontGdiCharSet = defaultStyle.Font.GdiCharSet;
            }
            if (customStyle.BackColor.IsEmpty || Hot)
            {
                customStyle.BackColor = defaultStyle.BackColor;
            }
            if (customStyle.ForeColor.IsEmpty || Hot)
            {
                customStyle.ForeColor = defaultStyle.ForeColor;
            }
            if (Hot && !customStyle.SelectedBackColor.IsEmpty)
            {
                customStyle.BackColor = customStyle.SelectedBackColor;
            }
            if (Hot && !customStyle.SelectedForeColor.IsEmpty)
            {
                customStyle.ForeColor = customStyle.SelectedForeColor;
            }
            return customStyle;
        }
        #endregion

        #region "Events Handlers"

        /// <summary>
        /// A right press on a cell reports the node id and column index as CellRightMouse; any
        /// other press becomes a plain MouseDown with position and button. Exceptions, including
        /// those thrown by the host's handler, are swallowed so that input handling continues.
        /// </summary>
        private void TreeControlDotNET_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            CustomMouseButtons customMouseButton = EnumTypeConverter.GetCustomMouseButtons(e.Button);
            try
            {
                TreeListHitInfo hitInfo = CalcHitInfo(new System.Drawing.Point(e.X, e.Y));
                if (hitInfo.HitInfoType == HitInfoType.Cell && e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    this.RaiseEventMessage(CustomEventType.CellRightMouse, new CellRightClickData(hitInfo.Node.Id, Columns.IndexOf(hitInfo.Column), e.X, e.Y, customMouseButton));
                }
                else
                {
                    this.RaiseEventMessage(CustomEventType.MouseDown, new MouseButtonData(e.X, e.Y, customMouseButton));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Raised for every button release; the try/catch keeps a throwing host handler from
        /// escaping into the control's mouse processing.
        /// </summary>
        private void TreeControlDotNET_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            CustomMouseButtons customMouseButton = EnumTypeConverter.GetCustomMouseButtons(e.Button);
            try
            {
                this.RaiseEventMessage(CustomEventType.MouseUp, new MouseButtonData(e.X, e.Y, customMouseButton));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Raised on every pointer move over the control, so the host handler runs very often.
        /// </summary>
        private void TreeControlDotNET_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                this.RaiseEventMessage(CustomEventType.MouseMove, new MousePositionData(e.X, e.Y));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only left double-clicks on a cell are forwarded; other buttons and other areas raise
        /// nothing.
        /// </summary>
        private void TreeControlDotNET_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            CustomMouseButtons customMouseButton = EnumTypeConverter.GetCustomMouseButtons(e.Button);
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    TreeListHitInfo hitInfo = CalcHitInfo(new System.Drawing.Point(e.X, e.Y));
                    if (hitInfo.HitInfoType == HitInfoType.Cell)
                    {
                        this.RaiseEventMessage(CustomEventType.CellLeftMouseDoubleClick, new CellLeftDoubleClickData(hitInfo.Node.Id, Columns.IndexOf(hitInfo.Column), e.X, e.Y));
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Forwards left clicks that land outside cells; clicks on cells reach the host through the
        /// Click handler as a cell position instead.
        /// </summary>
        private void TreeControlDotNET_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            CustomMouseButtons customMouseButton = EnumTypeConverter.GetCustomMouseButtons(e.Button);
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    if (CalcHitInfo(new System.Drawing.Point(e.X, e.Y)).HitInfoType != HitInfoType.Cell)
                    {
                        this.RaiseEventMessage(CustomEventType.MouseClick, new MousePositionData(e.X, e.Y));
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Values are compared as text that is either a number or a number plus one space plus a
        /// suffix. When both are numeric, 2 sorts before 10, and equal numbers fall back to ordinal
        /// suffix order, so "10 g" comes before "10 kg". A number sorts before text, two texts
        /// compare ordinally, and a null value returns without setting Result.
        /// </summary>
        private void TreeControlDotNET_CompareNodeValues(object sender, CompareNodeValuesEventArgs e)
        {
            if (e.NodeValue1 == null || e.NodeValue2 == null)
            {
                return;
            }
            string str1 = e.NodeValue1.ToString();
            string str2 = e.NodeValue2.ToString();
            try
            {
                double d1 = 0.0;
                double d2 = 0.0;
                bool beginCompareFormat = false;
                string[] beginComparestrs1 = null;
                string[] beginComparestrs2 = null;
                // Fast path when both values contain exactly one space: the prefixes are compared,
                // and the parts are kept for the tie-break.
                if (str1.Contains(this.splitCharacter) && str2.Contains(this.splitCharacter))
                {
                    beginComparestrs1 = str1.Split(this.splitCharacter);
                    beginComparestrs2 = str2.Split(this.splitCharacter);
                    if (beginComparestrs1.Length == 2 && beginComparestrs2.Length == 2)
                    {
                        str1 = beginComparestrs1[0];
                        str2 = beginComparestrs2[0];
                        beginCompareFormat = true;
                    }
                }
                // double.TryParse uses the current culture here, so the decimal separator follows
                // the system settings.
                if (double.TryParse(str1, out d1) && double.TryParse(str2, out d2))
                {
                    if (d1 - d2 == 0.0)
                    {
                        if (beginCompareFormat && beginComparestrs1 != null && beginComparestrs2 != null)
                        {
                            e.Result = string.Compare(beginComparestrs1[1], beginComparestrs2[1], StringComparison.Ordinal);
                        }
                        else
                        {
                            e.Result = 0;
                        }
                    }
                    else if (d1 - d2 > 0.0)
                    {
                        e.Result = 1;
                    }
                    else
                    {
                        e.Result = -1;
                    }
                }
                else
                {
                    // Slow path, for values where only one side has a suffix or the whole strings
                    // did not parse: each side is reduced to its prefix on its own. "5" against "5
                    // a" gives prefixes 5 and 5 with suffixes "" and "a", so "5" sorts first.
                    if (str1.Contains(this.splitCharacter))
                    {
                        beginComparestrs1 = str1.Split(this.splitCharacter);
                        if (beginComparestrs1.Length == 2)
                        {
                            str1 = beginComparestrs1[0];
                        }
                    }
                    if (str2.Contains(this.splitCharacter))
                    {
                        beginComparestrs2 = str2.Split(this.splitCharacter);
                        if (beginComparestrs2.Length == 2)
                        {
                            str2 = beginComparestrs2[0];
                        }
                    }
                    // Two numeric prefixes compare by value, then by suffix; a number alone sorts
                    // before non-numeric text.
                    bool bNumber1 = double.TryParse(str1, out d1);
                    bool bNumber2 = double.TryParse(str2, out d2);
                    if (bNumber1 && bNumber2)
                    {
                        string suffix1 = beginComparestrs1 != null && beginComparestrs1.Length == 2 ? beginComparestrs1[1] : string.Empty;
                        string suffix2 = beginComparestrs2 != null && beginComparestrs2.Length == 2 ? beginComparestrs2[1] : string.Empty;
                        e.Result = d1 != d2 ? d1.CompareTo(d2) : string.Compare(suffix1, suffix2, StringComparison.Ordinal);
                    }
                    else if (bNumber1)
                    {
                        e.Result = -1;
                    }
                    else if (bNumber2)
                    {
                        e.Result = 1;
                    }
                    else
                    {
                        e.Result = string.Compare(str1, str2, StringComparison.Ordinal);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Raised only when both the old and the new node exist, so gaining focus for the first
        /// time and losing it to null are not reported.
        /// </summary>
        private void TreeControlDotNET_FocusedRowChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            try
            {
                if (e.OldNode != null && e.Node != null)
                {
                    this.RaiseEventMessage(CustomEventType.FocusedRowChanged, new FocusedRowChangedData(e.OldNode.Id, e.Node.Id));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reports the focused cell as a node id and absolute column index; nothing is raised if
        /// either part is missing.
        /// </summary>
        private void TreeControlDotNET_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.FocusedNode != null && this.FocusedColumn != null)
                {
                    int intRow = FocusedNode.Id;
                    int intCol = this.Columns.IndexOf(FocusedColumn);
                    this.RaiseEventMessage(CustomEventType.Click, new CellPosition(intRow, intCol));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Collapsing is reported only after the fact; unlike expanding, it has no host message
        /// beforehand.
        /// </summary>
        private void TreeControlDotNET_AfterCollapse(object sender, NodeEventArgs e)
        {
            try
            {
                this.RaiseEventMessage(CustomEventType.AfterCollapse, new ExpandCollapseData(e.Node.Id));
            }
            catch
            {
            }
        }

        private void TreeControlDotNET_AfterExpand(object sender, NodeEventArgs e)
        {
            try
            {
                this.RaiseEventMessage(CustomEventType.AfterExpand, new ExpandCollapseData(e.Node.Id));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Null values get the bare editor, so an empty cell is not drawn through the column's
        /// check or memo editor.
        /// </summary>
        private void TreeControlDotNET_GetCustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
        {
            if (e.Node.GetValue(e.Column.AbsoluteIndex) == null)
            {
                e.RepositoryItem = this.emptyEditor;
            }
        }

        /// <summary>
        /// Builds a cell font from the style's name, size and charset, reusing the default font's
        /// unit and vertical flag. The style is the default font's if the family supports it,
        /// otherwise the first of Regular, Bold, Italic, Strikeout and Underline that it supports.
        /// If the final Font cannot be built, the default font itself is returned, which is why
        /// callers compare with the default before disposing.
        /// </summary>
        private Font BuildFont(CellStyle cellStyle, Font defaultFont)
        {
            FontFamily fontFamily;
            try
            {
                fontFamily = new FontFamily(cellStyle.FontName);
            }
            catch (System.Exception)
            {
                fontFamily = defaultFont.FontFamily;
            }
            FontStyle fontStyle = defaultFont.Style;
            Font cellFont = null;
            if (fontFamily.IsStyleAvailable(defaultFont.Style))
            {
                fontStyle = defaultFont.Style;
            }
            else if (fontFamily.IsStyleAvailable(FontStyle.Regular))
            {
                fontStyle = FontStyle.Regular;
            }
            else if (fontFamily.IsStyleAvailable(FontStyle.Bold))
            {
                fontStyle = FontStyle.Bold;
            }
            else if (fontFamily.IsStyleAvailable(FontStyle.Italic))
            {
                fontStyle = FontStyle.Italic;
            }
            else if (fontFamily.IsStyleAvailable(FontStyle.Strikeout))
            {
                fontStyle = FontStyle.Strikeout;
            }
            else if (fontFamily.IsStyleAvailable(FontStyle.Underline))
            {
                fontStyle = FontStyle.Underline;
            }
            try
            {
                cellFont = new Font(cellStyle.FontName, cellStyle.FontSize,
                    fontStyle, defaultFont.Unit, cellStyle.FontGdiCharSet,
                    defaultFont.GdiVerticalFont);
            }
            catch (System.Exception)
            {
                cellFont = defaultFont;
            }
            return cellFont;
        }

        /// <summary>
        /// Applies the merged style through the appearance, which DevExpress then uses for its own
        /// drawing. Here a focused node counts as selected too, while CustomDrawNodeCell checks
        /// Selection only.
        /// </summary>
        private void TreeControlDotNET_GetCustomNodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            CellStyle cellStyle = this.GetCombinedCellStyle(e.Node as CustomTreeListNode, e.Column as CustomTreeListColumn);
            if (cellStyle != null)
            {
                bool bSelected = (Selection.Contains(e.Node) || e.Node == FocusedNode)&&bEnableRowSelectHighLight;
                cellStyle = this.GetCustomStyle(cellStyle, e.Appearance, bSelected);
                Font defaultFont = e.Appearance.Font;
                Font cellFont = this.BuildFont(cellStyle, defaultFont);
                e.Appearance.Font = cellFont;
                e.Appearance.BackColor = cellStyle.BackColor;
                e.Appearance.ForeColor = cellStyle.ForeColor;
                e.Appearance.TextOptions.HAlignment = cellStyle.Horz_Alignment;
            }
        }

        /// <summary>
        /// Logical arrow size at scale 1; at a scale of 1.5 the arrow becomes 21 by 24 pixels.
        /// </summary>
        private static Size m_dropDownArrowSize = new Size(14, 16);

        private int GetDropDownArrowHeight()
        {
            return (int)(m_dropDownArrowSize.Height * this.dYUIScaleFactor);
        }

        private int GetDropDownArrowWidth()
        {
            return (int)(m_dropDownArrowSize.Width * this.dXUIScaleFactor);
        }

        /// <summary>
        /// Draws with the visual-styles renderers: a push button over the whole cell, ellipsized
        /// text in a rectangle inset by 2 pixels that leaves room for the arrow, and a split-button
        /// arrow at the right edge.
        /// </summary>
        private void RenderThemedDropDownButton(CustomDrawNodeCellEventArgs e)
        {
            // The pressed look is inferred solely from the appearance back color being the
            // InactiveCaption system color.
            bool bPressed = Color.FromKnownColor(KnownColor.InactiveCaption) == e.Appearance.BackColor;
            Rectangle bounds = e.Bounds;
            Rectangle dropDownButtonRect = bounds;
            System.Windows.Forms.VisualStyles.PushButtonState state = bPressed
                        ? System.Windows.Forms.VisualStyles.PushButtonState.Disabled
                        : System.Windows.Forms.VisualStyles.PushButtonState.Normal;
                // Draw Button
            ButtonRenderer.DrawButton(e.Graphics, dropDownButtonRect, state);

            // Draw Text
            var textRect = new Rectangle(
                dropDownButtonRect.X + 2,
                dropDownButtonRect.Y + 2,
                dropDownButtonRect.Width - 4 - GetDropDownArrowWidth(),
                dropDownButtonRect.Height - 4);

            TextFormatFlags flags = TextFormatFlags.Default;
            flags &= ~TextFormatFlags.NoClipping;
            flags |= TextFormatFlags.EndEllipsis;

            Color textColor = Color.FromKnownColor(bPressed ? KnownColor.InactiveCaptionText : KnownColor.ControlText);
                // If button is pressed use a different text color

            TextRenderer.DrawText(e.Graphics, e.CellText, e.Appearance.Font, textRect,
                                       textColor, flags);

            
                // Draw Arrow
            var arrowSize = new Size(GetDropDownArrowWidth(), GetDropDownArrowHeight());
            // The arrow sits 1 pixel from the right edge and is centered vertically: in a cell 20
            // pixels high, a 16-pixel arrow starts 2 pixels down.
            var arrowRect = new Rectangle(bounds.X + bounds.Width - arrowSize.Width - 1,
                                               bounds.Y + (bounds.Height - arrowSize.Height) / 2, arrowSize.Width,
                                               arrowSize.Height);

            // Use the same state as for the button and the renderer
            var renderer = new VisualStyleRenderer(bPressed
                                                        ? System.Windows.Forms.VisualStyles.VisualStyleElement.ToolBar.SplitButtonDropDown.Disabled
                                                        // Pressed won't work for dropdown button
                                                        : System.Windows.Forms.VisualStyles.VisualStyleElement.ToolBar.SplitButtonDropDown.Normal);

            renderer.DrawBackground(e.Graphics, arrowRect);
        }

        /// <summary>
        /// Fallback without visual styles: a sunken 3D border inset by 1 pixel, wrapping ellipsized
        /// text, and a classic combo button placed right after the text rectangle.
        /// </summary>
        private void RenderUnthemedDropDownButton(CustomDrawNodeCellEventArgs e)
        {
            bool bPressed = Color.FromKnownColor(KnownColor.InactiveCaption) == e.Appearance.BackColor;
            Rectangle bounds = e.Bounds;
            Rectangle dropDownButtonRect = new Rectangle(bounds.X + 1, bounds.Y + 1, bounds.Width - 1, bounds.Height - 1);

            System.Windows.Forms.ControlPaint.DrawBorder3D(e.Graphics, dropDownButtonRect, System.Windows.Forms.Border3DStyle.Sunken);

            // Draw Text
            var textRect = new Rectangle(
                dropDownButtonRect.X + 2,
                dropDownButtonRect.Y + 2,
                dropDownButtonRect.Width - 4 - GetDropDownArrowWidth(),
                dropDownButtonRect.Height - 4);

            StringFormat stringFormat = new StringFormat(StringFormat.GenericDefault);
            stringFormat.FormatFlags &= ~StringFormatFlags.NoWrap;
            stringFormat.Trimming |= StringTrimming.EllipsisCharacter;

            e.Appearance.DrawString(e.Cache, e.CellText, textRect, stringFormat);
                                    
           
            // Draw Arrow
            var arrowRect = new Rectangle(textRect.X + textRect.Width, textRect.Y,
                                               GetDropDownArrowWidth(), textRect.Height);

            System.Windows.Forms.ButtonState state = bPressed
                                              ? System.Windows.Forms.ButtonState.Inactive
                                              : System.Windows.Forms.ButtonState.Normal;
            System.Windows.Forms.ControlPaint.DrawComboButton(e.Graphics, arrowRect, state);
        }

        /// <summary>
        /// VisualStyleRenderer.IsSupported is false when visual styles are not in effect, and the
        /// classic drawing is used then.
        /// </summary>
        private void RenderDropDownButton(CustomDrawNodeCellEventArgs e)
        {
            if (VisualStyleRenderer.IsSupported)
            {
                RenderThemedDropDownButton(e);
            }
            else
            {
                RenderUnthemedDropDownButton(e);
            }
        }

        /// <summary>
        /// Lazily yields the CustomTreeListNode items of a collection and then, recursively, their
        /// descendants; nodes of any other type are skipped along with their subtrees. For roots A
        /// and B, where A has a child A1, the order is A, B, A1.
        /// </summary>
        static IEnumerable<CustomTreeListNode> GetAllNodes(TreeListNodes nodes)
        {
            var nodesOfType = nodes.OfType<CustomTreeListNode>();
            var children = nodesOfType.SelectMany(customNode => GetAllNodes(customNode.Nodes));

            return nodesOfType.Concat(children);
        }

        /// <summary>
        /// Records expanded flags only for nodes with children, keyed by each node's own GetId
        /// value; any earlier saved state is discarded.
        /// </summary>
        public void SaveExpandedState()
        {
            m_expandedState.Clear();
            foreach (var node in GetAllNodes(this.Nodes))
            {
                var id = node.GetId();
                if (node.HasChildren())
                {
                    m_expandedState[id] = node.Expanded;
                }
            }
        }

        /// <summary>
        /// Applies saved flags to nodes whose ids are still present and then forgets them, so each
        /// save is restored at most once. Nodes added since the save keep their current state.
        /// </summary>
        public void RestoreExpandedState()
        {
            foreach (var node in GetAllNodes(this.Nodes))
            {
                var id = node.GetId();
                if (m_expandedState.TryGetValue(id, out var expanded))
                {
                    node.Expanded = expanded;
                }
            }
            m_expandedState.Clear();
        }

        /// <summary>
        /// Shared by SaveExpandedState and RestoreExpandedState; it is empty outside a save-restore
        /// pair.
        /// </summary>
        readonly System.Collections.Generic.IDictionary<int, bool> m_expandedState
            = new System.Collections.Generic.Dictionary<int, bool>();

        /// <summary>
        /// Draws a cell itself when a merged style exists, and the order of the branches decides
        /// the result. Shading comes first, then bold or underlined text without an image, then an
        /// image with optional text and state image, then a drop-down button, then plain indented
        /// text if always-custom-draw is on. Each drawing branch sets e.Handled, and the last two
        /// run only while nothing has been drawn, so a cell with an image never shows as a
        /// drop-down button.
        /// </summary>
        private void TreeControlDotNET_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            CellStyle cellStyle = this.GetCombinedCellStyle(e.Node as CustomTreeListNode, e.Column as CustomTreeListColumn);
            if (cellStyle != null)
            {
                // Only nodes in Selection count as selected here, not the focused node.
                bool bSelected = Selection.Contains(e.Node) && bEnableRowSelectHighLight;
                cellStyle = this.GetCustomStyle(cellStyle, e.Appearance, bSelected);
                Rectangle cellBounds = e.EditViewInfo.Bounds;
                // The back color is filled over the editor bounds first, so every branch draws on
                // the style's background.
                XPaint.Graphics.FillRectangle(e.Graphics, cellStyle.BackBrush, cellBounds);
                if (cellStyle.Shade)
                {
                    Pen pen = new Pen(Color.Black);
                    Rectangle cellRect = e.Bounds;
                    Point left_bottom = cellRect.Location;
                    left_bottom.Offset(0, cellRect.Height);
                    Point right_top = cellRect.Location;
                    right_top.Offset(cellRect.Width, 0);
                    Point beginPoint;
                    Point endPoint = beginPoint = cellRect.Location;

                    if (cellRect.Width > cellRect.Height)
                    {
                        //first : left ->right
                        while (beginPoint.Y < left_bottom.Y)
                        {
                            e.Graphics.DrawLine(pen, beginPoint, endPoint);
                            beginPoint.Offset(0, 3);
                            endPoint.Offset(3, 0);
                        }
                        //second: top ->bottom
                        beginPoint.Offset(beginPoint.Y - left_bottom.Y, -(beginPoint.Y - left_bottom.Y));
                        while (endPoint.X < right_top.X)
                        {
                            e.Graphics.DrawLine(pen, beginPoint, endPoint);
                            beginPoint.Offset(3, 0);
                            endPoint.Offset(3, 0);
                        }
                        //third: right ->left
                        endPoint.Offset(-(endPoint.X - right_top.X), (endPoint.X - right_top.X));
                        while (endPoint.Y < left_bottom.Y)
                        {
                            e.Graphics.DrawLine(pen, beginPoint, endPoint);
                            beginPoint.Offset(3, 0);
                            endPoint.Offset(0, 3);
                        }
                    }
                    else
                    {
                        while (endPoint.X < right_top.X)
                        {
                            e.Graphics.DrawLine(pen, beginPoint, endPoint);
                            beginPoint.Offset(0, 3);
                            endPoint.Offset(3, 0);
                        }
                        endPoint.Offset(-(endPoint.X - right_top.X), (endPoint.X - right_top.X));
                        while (beginPoint.Y < left_bottom.Y)
                        {
                            e.Graphics.DrawLine(pen, beginPoint, endPoint);
                            beginPoint.Offset(0, 3);
                            endPoint.Offset(0, 3);
                        }
                        beginPoint.Offset(beginPoint.Y - left_bottom.Y, -(beginPoint.Y - left_bottom.Y));
                        while (beginPoint.X < right_top.X)
                        {
                            e.Graphics.DrawLine(pen, beginPoint, endPoint);
                            beginPoint.Offset(3, 0);
                            endPoint.Offset(0, 3);
                        }
                     }
                       
                    pen.Dispose();
                e.Handled = true;
                return;
                }
                else if (cellStyle.FontBold && cellStyle.ID_Image == null)
                {
                    // Bold text shows DisplayText in place of the cell's text when it is set.
                    Font defaultFont = e.Appearance.Font;
                    Font cellFont = new Font(cellStyle.FontName, cellStyle.FontSize,
                        defaultFont.Style | FontStyle.Bold, defaultFont.Unit, cellStyle.FontGdiCharSet,
                        defaultFont.GdiVerticalFont);
                    e.Appearance.DrawString(e.Cache, cellStyle.DisplayText == null ? e.CellText : cellStyle.DisplayText, cellBounds, cellFont, cellStyle.ForeBrush, e.Appearance.GetStringFormat());
                    cellFont.Dispose();
                    e.Handled = true;
                }
                if (cellStyle.FontUnderLine && cellStyle.ID_Image == null)
                {
                    Rectangle cellRect = e.Bounds;
                    // Underlined text starts 20 pixels to the right of the cell's left edge.
                    cellRect.X = cellBounds.X + 20;
                    Font defaultFont = e.Appearance.Font;
                    Font cellFont = new Font(cellStyle.FontName, cellStyle.FontSize,
                        defaultFont.Style | FontStyle.Underline, defaultFont.Unit, cellStyle.FontGdiCharSet,
                        defaultFont.GdiVerticalFont);
                    e.Appearance.DrawString(e.Cache, e.CellText, cellRect, cellFont, cellStyle.ForeBrush, e.Appearance.GetStringFormat());
                    cellFont.Dispose();
                    e.Handled = true;
                }
                if (cellStyle.ID_Image != null)
                {
                    // ImageIndent shifts the picture; DrawPicture takes cellBounds by ref, and the
                    // text below is drawn in whatever bounds it returns.
                    cellBounds.X += cellStyle.ImageIndent;
                    this.customDrawer.DrawPicture(e.Graphics, ref cellBounds, cellStyle.ID_Image, bSelected, cellStyle.PicHCenter);
                    if (e.CellText != null || cellStyle.DisplayText != null)
                    {
                        Font defaultFont = e.Appearance.Font;
                        Font cellFont;
                        if (cellStyle.FontBold)
                        {
                            cellFont = new Font(cellStyle.FontName, cellStyle.FontSize,
                                defaultFont.Style | FontStyle.Bold, defaultFont.Unit, cellStyle.FontGdiCharSet,
                                defaultFont.GdiVerticalFont);
                        }
                        else
                        {
                            cellFont = this.BuildFont(cellStyle, defaultFont);
                        }
                        e.Appearance.DrawString(e.Cache, cellStyle.DisplayText == null ? e.CellText : cellStyle.DisplayText, cellBounds, 
                            cellFont, cellStyle.ForeBrush, e.Appearance.GetStringFormat());
                        if (cellStyle.FontUnderLine)
                        {
                            if (cellFont != defaultFont)
                                cellFont.Dispose();
                            cellFont = new Font(cellStyle.FontName, cellStyle.FontSize,
                                defaultFont.Style | FontStyle.Underline, defaultFont.Unit, cellStyle.FontGdiCharSet,
                                defaultFont.GdiVerticalFont);
                        }
                        e.Appearance.DrawString(e.Cache, cellStyle.DisplayText == null ? e.CellText : cellStyle.DisplayText, cellBounds,
                            cellFont, cellStyle.ForeBrush, e.Appearance.GetStringFormat());
                        if (cellFont != defaultFont)
                            cellFont.Dispose();
                    }

                    // Focused cells get a focus rectangle in the style's colors; other cells get
                    // an outline drawn with the back-color pen.
                    if (e.Focused)
                    {
                        XPaint.Graphics.DrawFocusRectangle(e.Graphics, e.Bounds, cellStyle.ForeColor, cellStyle.BackColor);
                    }
                    else
                    {
                        XPaint.Graphics.DrawRectangle(e.Graphics, cellStyle.BackPen, e.Bounds);
                    }
                    //判断是否有状态图，如果有，在最右面画上
                    if (cellStyle.ID_ImageState != null)
                    {
                        // The state image is placed from the control's left bounds. The bounds it
                        // reports are stored as the Tag of the node at the cell's top-left corner,
                        // and GetPictureBounds reads them back from there. A tag that the host gave
                        // the node is kept instead.
                        cellBounds.X = this.Bounds.X;
                        Rect pictureBounds = new Rect();
                        this.customDrawer.DrawStateImage(e.Graphics, ref cellBounds, cellStyle.ID_ImageState, bSelected, ref pictureBounds);
                        int row = this.GetRowByPoint(e.Bounds.X, e.Bounds.Y);
                        object tag = this.GetNodeTag(row);
                        if (tag is Rect || IntPtr.Zero.Equals(tag))
                            this.SetNodeTag(row, pictureBounds);
                    }
                    e.Handled = true;
                }

                // Reached only when no branch above has drawn the cell.
                if (!e.Handled && cellStyle.RenderAsDropDownButton)
                {
                    RenderDropDownButton(e);
                    e.Handled = true;
                }

                // Fallback for styled cells after SetAlwaysCustomDrawNodeCell: text shifted by
                // TextIndent, drawn with the built font.
                if (!e.Handled && bAlwaysCustomDrawNodeCell)
                {
                    Font defaultFont = e.Appearance.Font;
                    Rectangle cellRect = e.EditViewInfo.Bounds;
                    cellRect.X += cellStyle.TextIndent;
                    Font cellFont = this.BuildFont(cellStyle, defaultFont);
                    e.Appearance.DrawString(e.Cache, e.CellText, cellRect, cellFont,
                        cellStyle.ForeBrush, e.Appearance.GetStringFormat());
                    e.Handled = true;
                }
            }
        }

        private void TreeControlDotNET_CustomDrawNodeButton(object sender, CustomDrawNodeButtonEventArgs e)
        {
        }

        /// <summary>
        /// Draws headers that have a style. It paints the background in the style's back color, the
        /// sort glyph unless a styled menu mode is on, the style's picture, and then DisplayText or
        /// the caption with the style's font and alignment. Headers without a style are left to
        /// DevExpress.
        /// </summary>
        private void TreeControlDotNET_CustomDrawColumnHeader(object sender, CustomDrawColumnHeaderEventArgs e)
        {
            CellStyle columnHeaderStyle = this.GetColumnHeaderStyle(e.Column as CustomTreeListColumn);
            if (columnHeaderStyle != null)
            {
                // A pressed header counts as hot, so SelectedBackColor and SelectedForeColor apply
                // while it is pressed.
                columnHeaderStyle = this.GetCustomStyle(columnHeaderStyle, e.Appearance, e.Pressed);
                HeaderObjectInfoArgs info = e.ObjectArgs as HeaderObjectInfoArgs;
                HeaderObjectPainter painter = e.Painter as HeaderObjectPainter;
                info.Appearance.BackColor = columnHeaderStyle.BackColor;
                // Outside the WindowsXP style, the header's own button painter draws the
                // background; under WindowsXP, the skin provider's button painter is used when one
                // is available.
                if (this.LookAndFeel.ActiveStyle != DevExpress.LookAndFeel.ActiveLookAndFeelStyle.WindowsXP)
                    painter.ButtonPainter.DrawObject(info);
                else
                {
                    SkinHeaderObjectPainter skinHeaderPainter = painter as SkinHeaderObjectPainter;
                    if (skinHeaderPainter != null)
                    {
                        EmbeddedLookAndFeel skinPaintProvider = skinHeaderPainter.Provider as EmbeddedLookAndFeel;
                        if (skinPaintProvider != null)
                            skinPaintProvider.Painter.Button.DrawObject(info);
                    }
                }
                Rectangle rectangle =  painter.GetObjectClientRectangle(info);
                // Inner elements and the caption rectangle are shifted by the client rectangle's
                // offset from the header's top-left corner.
                Point point = new Point(rectangle.X - info.TopLeft.X, rectangle.Y - info.TopLeft.Y);
                if (!this.bStylesColumnMenu && !this.bCustomEqnStyleColMenu) //skip sorting symbols
                    info.InnerElements.DrawObjects(info, info.Cache, point);

                rectangle = info.CaptionRect;
                rectangle.Offset(point);
                this.customDrawer.DrawPicture(e.Graphics, ref rectangle, columnHeaderStyle.ID_Image, e.Pressed, false);
                if (columnHeaderStyle.DisplayText != null || e.Column != null && e.Caption != null)
                {
                    StringFormat format = new StringFormat(info.Appearance.GetStringFormat());
                    // Near and default alignments keep the appearance's string format.
                    if (columnHeaderStyle.Horz_Alignment == HorzAlignment.Center)
                    {
                        format.Alignment = StringAlignment.Center;
                    }
                    else if (columnHeaderStyle.Horz_Alignment == HorzAlignment.Far)
                    {
                        format.Alignment = StringAlignment.Far;
                    }

                    Font defaultFont = e.Appearance.Font;
                    Font cellFont = this.BuildFont(columnHeaderStyle, defaultFont);

                    info.Appearance.DrawString(e.Cache, columnHeaderStyle.DisplayText == null ? e.Column.Caption : columnHeaderStyle.DisplayText,
                        rectangle, cellFont, columnHeaderStyle.ForeBrush, format);
                }
                e.Handled = true;
            }
        }

        private void TreeControlDotNET_CustomDrawNodeIndicator(object sender, CustomDrawNodeIndicatorEventArgs e)
        {
        }

        /// <summary>
        /// The id overload of GetRowStyle creates an empty row style for a node that has none. When
        /// the drawer reports that the row style needs custom drawing, the image area is filled
        /// with the appearance back color and the row style's picture is drawn there.
        /// </summary>
        private void TreeControlDotNET_CustomDrawNodeImages(object sender, CustomDrawNodeImagesEventArgs e)
        {
            CellStyle rowStyle = GetRowStyle(e.Node.Id);
            if (customDrawer.NeedCustomDraw(rowStyle))
            {
                Rectangle cellBounds = e.Bounds; //draw on image cell.
                //set background color
                using (SolidBrush backBrush = new SolidBrush(e.Appearance.BackColor))
                    e.Graphics.FillRectangle(backBrush, cellBounds);
                //draw state image.
                customDrawer.DrawPicture(e.Graphics, ref cellBounds, rowStyle.ID_Image, false, false);

                e.Handled = true;
            }
        }

        /// <summary>
        /// Custom nodes report their own RowHeight, set through SetRowHeight(row, height).
        /// </summary>
        private void TreeControlDotNET_CalcNodeHeight(object sender, CalcNodeHeightEventArgs e)
        {
            CustomTreeListNode node = e.Node as CustomTreeListNode;
            if (node != null)
            {
                e.NodeHeight = node.RowHeight;
            }
        }

        /// <summary>
        /// Editing never opens in place: the host is told which cell was asked for, and the editor
        /// is always cancelled.
        /// </summary>
        private void TreeControlDotNET_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int row = FocusedNode.Id;
            int col = Columns.IndexOf(FocusedColumn);
            try
            {
                this.RaiseEventMessage(CustomEventType.ShowingEditor, new CellPosition(row, col));
            }
            catch
            {
            }

            e.Cancel = true;
        }

        /// <summary>
        /// Only the cell position is sent, not the new value.
        /// </summary>
        private void TreeControlDotNET_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            int row = e.Node.Id;
            int col = Columns.IndexOf(e.Column);
            try
            {
                this.RaiseEventMessage(CustomEventType.CellValueChanged, new CellPosition(row, col));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds the context menu only when client localization is on.
        /// </summary>
        private void TreeControlDotNET_ShowTreeListMenu(object sender, PopupMenuShowingEventArgs e)
        {
            if (!this.bSupportLocalizeFromClient)
            {
                return;
            }
            TreeListHitInfo hitInfo = this.CalcHitInfo(e.Point);
            
            // Loaded up front because both the column branch and the panel branch append a Clear
            // Sorting item with this caption.
            string cstrClearSortingMenuItem = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.CLEARSORT);
            if (hitInfo.HitInfoType == HitInfoType.Column)
            {
                DXMenuItemCollection headerMenuItems = new DXMenuItemCollection(null);
                // Items are relabelled by their TreeListStringId tag. The DevExpress Clear Sorting
                // and multi-column style items are collected and removed after the loop, because
                // removing inside an index loop would skip the next item.
                for (int i = 0; i < e.Menu.Items.Count; i++)
                {
                    TreeListStringId menuItemID = (TreeListStringId)e.Menu.Items[i].Tag;

                    if (menuItemID.Equals(TreeListStringId.MenuColumnSortAscending))
                    {
                        e.Menu.Items[i].Caption = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.SORTASCENDING);
                    }
                    else if (menuItemID.Equals(TreeListStringId.MenuColumnSortDescending))
                    {
                        e.Menu.Items[i].Caption = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.SORTDESCENDING);
                    }
                    else if (menuItemID.Equals(TreeListStringId.MenuColumnColumnCustomization))
                    {
                        e.Menu.Items[i].Caption = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.COLUMNCHOOSER);
                    }
                    else if (menuItemID.Equals(TreeListStringId.MenuColumnBestFit))
                    {
                        e.Menu.Items[i].Caption = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.BESTFIT);
                    }
                    else if (menuItemID.Equals(TreeListStringId.MenuColumnBestFitAllColumns))
                    {
                        e.Menu.Items[i].Caption = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.BESTFITALLCOLUMNS);
                    }
                    else if (menuItemID.Equals(TreeListStringId.MenuColumnClearSorting))
                    {
                       headerMenuItems.Add(e.Menu.Items[i]);
                    }
                    else if (menuItemID.Equals(TreeListStringId.MenuColumnMultiColumnCustomStyle))
                    {
                        headerMenuItems.Add(e.Menu.Items[i]);
                    }
                }
                foreach (DXMenuItem headerMenuItem in headerMenuItems)
                {
                    e.Menu.Items.Remove(headerMenuItem);
                }

                // Index 2 is taken to be the column chooser at this point.
                e.Menu.Items[2].Enabled = this.bEnableColumnCustomizationMenu;

                // Styles-column menu: the first three items are removed from the highest index
                // down, so the lower indexes stay valid. Table actions are then appended from
                // index 2, with separators.
                if (this.bStylesColumnMenu)
                {
                    int nAbsoluteIndex = InvalidColumnIndex;
                    if (hitInfo.Column != null)
                    {
                        nAbsoluteIndex = Columns.IndexOf(hitInfo.Column);
                    }

                    e.Menu.Items.BeginUpdate();
                    e.Menu.Items.RemoveAt(2);
                    e.Menu.Items.RemoveAt(1);
                    e.Menu.Items.RemoveAt(0);
                    e.Menu.Items[0].BeginGroup = false;
                    e.Menu.Items[1].BeginGroup = false;
                    // Column 0 gets only paste and copy of the whole table.
                    if (nAbsoluteIndex == 0)
                    {
                        string s_PasteTable = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.BENDTABLEPASTETABLE);
                        string s_CopyTable = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.BENDTABLECOPYTABLE);

                        e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem(s_PasteTable, new EventHandler(this.MenuItemPasteTable), null));
                        e.Menu.Items[2].BeginGroup = true;
                        e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem(s_CopyTable, new EventHandler(this.MenuItemCopyTable), null));

                        e.Menu.Items.EndUpdate();
                        // The clicked column is focused so that the menu item handlers, which read
                        // GetFocusedCol, act on it.
                        this.SetFocusedCol(nAbsoluteIndex);
                    }
                    else if (nAbsoluteIndex > 0)
                    {
                        string s_InsertColumn = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.BENDTABLEINSERTCOLUMN);
                        string s_DeleteColumn = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.BENDTABLEDELETECOLUMN);
                        string s_PasteData = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.BENDTABLEPASTEDATA);
                        string s_PasteTable = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.BENDTABLEPASTETABLE);
                        string s_CopyTable = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.BENDTABLECOPYTABLE);

                        e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem(s_InsertColumn, new EventHandler(this.MenuItemInsertColumn_Click), null));
                        e.Menu.Items[2].BeginGroup = true;

                        // Delete is offered only with more than two columns, the same bound
                        // MenuItemDeleteColumn_Click checks; the separator then lands on the paste
                        // item, at index 4 or 3.
                        if (this.Columns.Count > 2)
                        {
                            e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem(s_DeleteColumn, new EventHandler(this.MenuItemDeleteColumn_Click), null));
                            e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem(s_PasteData, new EventHandler(this.MenuItemPasteData), null)); 
                            e.Menu.Items[4].BeginGroup = true;
                        }
                        else
                        {
                            e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem(s_PasteData, new EventHandler(this.MenuItemPasteData), null));
                            e.Menu.Items[3].BeginGroup = true; 
                        }
                        e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem(s_PasteTable, new EventHandler(this.MenuItemPasteTable), null));
                        e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem(s_CopyTable, new EventHandler(this.MenuItemCopyTable), null));
                        e.Menu.Items.EndUpdate();
                        this.SetFocusedCol(nAbsoluteIndex);
                    }
                    else
                    {
                        // With no column under the pointer nothing is added, but EndUpdate still
                        // pairs the BeginUpdate above.
                        e.Menu.Items.EndUpdate();
                    }
                }
                else if (this.bCustomEqnStyleColMenu)
                {
                    // Custom-eqn mode strips the first four items and leaves the rest, starting
                    // with the former index 4, without a separator.
                    e.Menu.Items.BeginUpdate();
                    e.Menu.Items.RemoveAt(3);
                    e.Menu.Items.RemoveAt(2);
                    e.Menu.Items.RemoveAt(1);
                    e.Menu.Items.RemoveAt(0);
                    e.Menu.Items[0].BeginGroup = false;

                    e.Menu.Items.EndUpdate();
                }
                else
                {
                    // The sort items stay but follow their enable flags; the column chooser is
                    // removed when customization is disabled, and a localized Clear Sorting item
                    // is appended.
                    if (this.bShowSortMenuItems)
                    {
                        e.Menu.Items[0].Enabled = this.bEnableSortAsendingMenu;
                        e.Menu.Items[1].Enabled = this.bEnableSortDesendingMenu;
                        if (!this.bEnableColumnCustomizationMenu)
                        {
                            e.Menu.Items.BeginUpdate();
                            e.Menu.Items.RemoveAt(2);
                            e.Menu.Items.EndUpdate();
                        }

                        e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem(cstrClearSortingMenuItem, new EventHandler(this.MenuItemClearSorting_Click), null));
                    }
                    else
                    {
                        // Without sort items, the first two are removed and the new first item
                        // loses its separator.
                        e.Menu.Items.BeginUpdate();
                        e.Menu.Items.RemoveAt(1);
                        e.Menu.Items.RemoveAt(0);
                        e.Menu.Items[0].BeginGroup = false;
                        e.Menu.Items.EndUpdate();
                    }

                }
            }
            else if (hitInfo.HitInfoType == HitInfoType.Panel)
            {
                // A menu of more than four items gets the five column-menu captions; a shorter one
                // gets the column chooser and best-fit-all captions. In both cases the first item
                // is then disabled and Clear Sorting is appended.
                if (e.Menu.Items.Count > 4)
                {
                    e.Menu.Items[0].Caption = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.SORTASCENDING);
                    e.Menu.Items[1].Caption = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.SORTDESCENDING);
                    e.Menu.Items[2].Caption = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.COLUMNCHOOSER);
                    e.Menu.Items[3].Caption = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.BESTFIT);
                    e.Menu.Items[4].Caption = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.BESTFITALLCOLUMNS);
                }
                else
                {
                    e.Menu.Items[0].Caption = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.COLUMNCHOOSER);
                    e.Menu.Items[1].Caption = this.LoadStringFromResource(TreeControlDotNET_Utilities.EContextMenuStringId.BESTFITALLCOLUMNS);
                }

                e.Menu.Items[0].Enabled = false;
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem(cstrClearSortingMenuItem, new EventHandler(this.MenuItemClearSorting_Click), null));
            }
        }

        /// <summary>
        /// LayoutChanged recalculates and repaints the tree after the sort is cleared.
        /// </summary>
        private void MenuItemClearSorting_Click(object sender, System.EventArgs e)
        {
            this.ClearSorting();
            LayoutChanged();
        }

        /// <summary>
        /// Column-level actions report row 0 and the column focused when the menu was built.
        /// </summary>
        private void MenuItemPasteData(object sender, System.EventArgs e)
        {
            try
            {
                int col = this.GetFocusedCol();
                this.RaiseEventMessage(CustomEventType.PasteData, new CellPosition(0, col));
            }
            catch
            {
            }
        }

        private void MenuItemPasteTable(object sender, System.EventArgs e)
        {
            try
            {
                int col = this.GetFocusedCol();
                this.RaiseEventMessage(CustomEventType.PasteTable, new CellPosition(0, col));
            }
            catch
            {
            }
        }

        private void MenuItemCopyTable(object sender, System.EventArgs e)
        {
            try
            {
                int col = this.GetFocusedCol();
                this.RaiseEventMessage(CustomEventType.CopyTable, new CellPosition(0, col));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Column 0 and single-column trees raise nothing; LayoutChanged runs either way, so
        /// changes the host made are shown.
        /// </summary>
        private void MenuItemInsertColumn_Click(object sender, System.EventArgs e)
        {
            int col = this.GetFocusedCol();
            if (this.Columns.Count > 1 && col != 0)
            {
                try
                {
                    this.RaiseEventMessage(CustomEventType.InsertColumn, new CellPosition(0, col));
                }
                catch
                {
                }
            }
            this.LayoutChanged();
        }


        /// <summary>
        /// Needs more than two columns and a column other than 0, matching when the menu offers the
        /// item.
        /// </summary>
        private void MenuItemDeleteColumn_Click(object sender, System.EventArgs e)
        {
            int col = this.GetFocusedCol();
            if (this.Columns.Count > 2 && col != 0)
            {
                try
                {
                    this.RaiseEventMessage(CustomEventType.DeleteColumn, new CellPosition(0, col));
                }
                catch
                {
                }
            }
            this.LayoutChanged();
        }

        /// <summary>
        /// The drag effect goes out in the host's enum inside MouseDragData and comes back from
        /// data.effect, so the host can change it. If the data holds no CustomTreeListNode, reading
        /// source.Id throws, the catch takes it, and the effect is left as it was.
        /// </summary>
        private void TreeControlDotNET_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            CustomTreeListNode source = e.Data.GetData(typeof(CustomTreeListNode)) as CustomTreeListNode;
            try
            {
                int dropEffect = (int)EnumTypeConverter.GetCustomDragDropEffects(e.Effect);
                MouseDragData data = new MouseDragData(source.Id, e.X, e.Y, e.KeyState, dropEffect);
                this.RaiseEventMessage(CustomEventType.DragOver, data);
                e.Effect = EnumTypeConverter.GetDragDropEffects((CustomDragDropEffects)data.effect);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same round trip as DragOver, raised once at the drop.
        /// </summary>
        private void TreeControlDotNET_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            CustomTreeListNode source = e.Data.GetData(typeof(CustomTreeListNode)) as CustomTreeListNode;
            try
            {
                int dropEffect = (int)EnumTypeConverter.GetCustomDragDropEffects(e.Effect);
                MouseDragData data = new MouseDragData(source.Id, e.X, e.Y, e.KeyState, dropEffect);
                this.RaiseEventMessage(CustomEventType.DragDrop, data);
                e.Effect = EnumTypeConverter.GetDragDropEffects((CustomDragDropEffects)data.effect);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Drops the customization form when the window handle goes away, so the form does not
        /// outlive its owner window.
        /// </summary>
        private void TreeControlDotNET_HandleDestroyed(object sender, EventArgs e)
        {
            DestroyCustomization();
        }

        /// <summary>
        /// Sent with EventArgs.Empty, so the changed column is not identified.
        /// </summary>
        private void TreeControlDotNET_ColumnWidthChanged(object sender, ColumnChangedEventArgs e)
        {
            try
            {
               this.RaiseEventMessage(CustomEventType.ColumnWidthChanged, EventArgs.Empty);
            }
            catch
            {
            }
        } 

        private void TreeControlDotNET_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
        }

        private void ToolTipController_BeforeShow(object sender, DevExpress.Utils.ToolTipControllerShowEventArgs e)
        {
            //hide tool tip in automatic mode when appearance and runtime styles overlap (Q213898)
            if ((e.SelectedControl is TreeControlDotNET) && (e.SelectedObject is DevExpress.XtraTreeList.ViewInfo.TreeListCellToolTipInfo))
            {
                e.Show = false;
            }
        }

        /// <summary>
        /// Fires whenever the top visible node changes, whatever the cause, and reaches the host as
        /// VScrollbarDrag.
        /// </summary>
        private void TreeControlDotNET_TopVisibleNodeIndexChanged(object sender, EventArgs e)
        {
            try 
            {
               this.RaiseEventMessage(CustomEventType.VScrollbarDrag, EventArgs.Empty);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Horizontal counterpart, raised as HScrollbarDrag when the left coordinate changes.
        /// </summary>
        private void TreeControlDotNET_LeftCoordChanged(object sender, EventArgs e)
        {
            try 
            {
               this.RaiseEventMessage(CustomEventType.HScrollbarDrag, EventArgs.Empty);
            }
            catch
            {
            }
        }

        private void TreeControlDotNET_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            // Hit-testing uses the current pointer position, not the expand request. With
            // auto-expand off, even a keyboard expansion is refused while the pointer rests on a
            // cell.
            TreeListHitInfo ht = CalcHitInfo(new System.Drawing.Point(GetMousePointX(), GetMousePointY()));

            if (!m_bAutoExpand && ht.HitInfoType == HitInfoType.Cell)
            {
                e.CanExpand = false;
            }

            // The host hears BeforeExpand only for expansions that were not vetoed.
            if (e.CanExpand)
            {
                try
                {
                    this.RaiseEventMessage(CustomEventType.BeforeExpand, new ExpandCollapseData(e.Node.Id));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The node id and the DevExpress default filter verdict go to the host, and the Handled
        /// value it sets is copied back to the event.
        /// </summary>
        private void TreeControlDotNET_FilterNode(object sender, FilterNodeEventArgs e)
        {
            try
            {
                FilterNodeData data = new FilterNodeData(e.Node.Id, e.IsFitDefaultFilter);
                this.RaiseEventMessage(CustomEventType.FilterNode, data);
                e.Handled = data.Handled;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same pointer-based veto as BeforeExpand, without a host message.
        /// </summary>
        private void TreeControlDotNET_BeforeCollapse(object sender, BeforeCollapseEventArgs e)
        {
            TreeListHitInfo ht = CalcHitInfo(new System.Drawing.Point(GetMousePointX(), GetMousePointY()));

            if (!m_bAutoExpand && ht.HitInfoType == HitInfoType.Cell)
            {
                e.CanCollapse = false;
            }
        }

        /// <summary>
        /// Underline goes on the cell layer and is OR-ed with the row and column layers, so a cell
        /// cannot turn off underline set on its row or column.
        /// </summary>
        public void SetFontUnderLine(int row, int col, bool underline)
        {
            CellStyle cellStyle = this.GetCellStyle(row, col);
            if (cellStyle != null)
                cellStyle.SetFontUnderLine(underline);
        }

        /// <summary>
        /// State images are drawn only for cells that also have a picture (ID_Image), because
        /// CustomDrawNodeCell handles them inside that branch.
        /// </summary>
        public void SetCellStateImage(int row, int col, int ID_ImageState)
        {
            CellStyle cellStyle = this.GetCellStyle(row, col);
            if (cellStyle != null)
            {
                cellStyle.SetStateImage(ID_ImageState);
            }
        }

        /// <summary>
        /// No setter turns this back off.
        /// </summary>
        public void SetAlwaysCustomDrawNodeCell()
        {
            bAlwaysCustomDrawNodeCell = true;
        }
        #endregion "Events Handlers"

        #region helper class
        /// <summary>
        /// Helper whose private constructor allows no instances outside itself; its MinSize reports
        /// Size.Empty.
        /// </summary>
        class TreeListCustomizationFormAccess : TreeListCustomizationForm
        {
            private TreeListCustomizationFormAccess()
                : base(null, null)
            {

            }

            public static Size MinSize
            {
                get
                {
                    return Size.Empty;
                }
            }
        }
        #endregion
    }
}
