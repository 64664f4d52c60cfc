/*
 * Provides the maintenance user control that a presenter drives through IViewMaintenance. The
 * control only builds its layout and hands out its grids, views, tab pages, image lists, printing
 * system, dock parts and delete menu item; nothing here binds data or handles events.
 * InitializeComponent creates a tab control with device, log and history grids, a bottom-docked
 * panel holding a card-layout node grid with a Delete context menu, and a categories popup. In the
 * device grid, gridViewDetail is nested under gridViewMaster through the Level1 relation. Texts,
 * sizes and images come from the resource file, so localized resources follow the UI culture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTab;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraPrinting;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraLayout;
using DevExpress.XtraGrid.Views.BandedGrid;

using ServiceTool.Presenter;

using ServiceTool;

namespace ServiceTool.View
{
    /// <summary>
    /// This class implements the IViewMaintenance interface.
    /// The view for maintenance actions.
    /// </summary>
    public class ViewMaintenance : System.Windows.Forms.UserControl, global::ServiceTool.Presenter.IViewMaintenance
    {
        #region Private Attributes
        /// <summary>
        /// Window handed to the constructor; the Parent property below returns it.
        /// </summary>
        private System.Windows.Forms.IWin32Window parent;
        /// <summary>
        /// Owns the context menu, dock manager, image lists and printing system, so Dispose
        /// releases all of them together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.Docking.DockManager dockManager;
        private DevExpress.XtraBars.Docking.DockPanel dockPanel;
        private DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;
        private DevExpress.XtraTab.XtraTabControl viewTabControl;
        private DevExpress.XtraTab.XtraTabPage devicesTab;
        private DevExpress.XtraGrid.GridControl dataGrid;
        /// <summary>
        /// Level template for the Level1 relation, so it shows the child rows of a master row
        /// rather than being a main view.
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewDetail;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewMaster;
        private DevExpress.XtraTab.XtraTabPage logsTab;
        private DevExpress.XtraGrid.GridControl logGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView logViewMaster;
        private DevExpress.XtraTab.XtraTabPage historyTab;
        private DevExpress.XtraGrid.GridControl historyGrid;
        /// <summary>
        /// Banded view with the single band gridBand1; its column headers are hidden.
        /// </summary>
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView hstoryViewMaster;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
        private DevExpress.XtraEditors.PopupContainerControl categoriesPopupContainerControl;
        private DevExpress.XtraEditors.PanelControl categoriesPopupPanel;
        /// <summary>
        /// Plain WinForms grid inside the categories popup, limited to one full-row selection with
        /// no adding, deleting or resizing by the user.
        /// </summary>
        private System.Windows.Forms.DataGridView categoriesPopupDataGrid;
        private DevExpress.XtraEditors.LabelControl popupmenuCatergoriesHeader;
        /// <summary>
        /// Images are keyed by file name (cross, Tick, expand, collapse, history), so they can be
        /// looked up by key as well as by index.
        /// </summary>
        private System.Windows.Forms.ImageList ilGridImages;
        private System.Windows.Forms.ImageList ilHeadersImages;
        private DevExpress.XtraPrinting.PrintingSystem printingSystem;
        private System.Windows.Forms.Panel dataPanel;
        private DevExpress.XtraGrid.GridControl nodeGridControl;
        /// <summary>
        /// Card view of the node grid with editing turned off; every card is shaped by the template
        /// layoutViewCard1.
        /// </summary>
        private DevExpress.XtraGrid.Views.Layout.LayoutView layoutView;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewCard layoutViewCard1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDelete;
        #endregion Private Attributes

        #region IViewMaintenance

        #region Public Properties

        #region Gridcontrols and views

        /// <summary>
        /// Devices grid whose main view is gridViewMaster; detail rows appear through
        /// gridViewDetail.
        /// </summary>
        public DevExpress.XtraGrid.GridControl DataGrid
        {
            get
            {
                return dataGrid;
            }
        }
        public DevExpress.XtraGrid.GridControl LogGrid
        {
            get
            {
                return logGrid;
            }
        }

		public DevExpress.XtraGrid.GridControl HistoryGrid
		{
			get
			{
				return historyGrid;
			}
		}

		/// <summary>
		/// Node grid inside the docked panel; layoutView is its only view, and the delete context
		/// menu is attached to it.
		/// </summary>
		public DevExpress.XtraGrid.GridControl NodeGrid
        {
            get
            {
                return nodeGridControl;
            }
        }

        public DevExpress.XtraGrid.Views.Grid.GridView MasterGridView
        {
            get
            {
                return gridViewMaster;
            }
        }

        public DevExpress.XtraGrid.Views.Grid.GridView DetailGridView
        {
            get
            {
                return gridViewDetail;
            }
        }

        public System.Windows.Forms.DataGridView CategoriesPopupDataGrid
        {
            get
            {
                return categoriesPopupDataGrid;
            }
        }

        #endregion Gridcontrols and views

        #region Tab Controls

        /// <summary>
        /// Tabs run in the order devices, logs, history, and the devices tab is selected at start.
        /// </summary>
        public DevExpress.XtraTab.XtraTabControl ViewTabControl
        {
            get
            {
                return viewTabControl;
            }
        }

        public DevExpress.XtraTab.XtraTabPage DevicesTabPage
        {
            get
            {
                return devicesTab;
            }
        }

        public DevExpress.XtraTab.XtraTabPage LogsTabPage
        {
            get
            {
                return logsTab;
            }
        }

		public DevExpress.XtraTab.XtraTabPage HistoryTabPage
		{
			get
			{
				return historyTab;
			}
		}

		#endregion Tab Controls

        #region Print  

        /// <summary>
        /// Printing component created in the components container and released when this control is
        /// disposed.
        /// </summary>
        public DevExpress.XtraPrinting.PrintingSystem PrintingSystem
        {
            get
            {
                return printingSystem;
            }
        }

        #endregion Print

        #region ImageLists

        public System.Windows.Forms.ImageList GridImages
        {
            get
            {
                return ilGridImages;
            }
        }

        public System.Windows.Forms.ImageList HeadersImageList
        {
            get
            {
                return ilHeadersImages;
            }
        }

        #endregion ImageLists

        #region Layout View

        /// <summary>
        /// The view of the node list when in DxLayout Card view. The node list or group node list view.
        /// </summary>
        public DevExpress.XtraGrid.Views.Layout.LayoutView NodeListLayoutView
        {
            get
            {
                return layoutView;
            }
        }

        /// <summary>
        /// The only item of the node grid's context menu; no click handler is attached in this
        /// control.
        /// </summary>
        public ToolStripMenuItem DeleteMenuItem
		{
			get { return contextMenuDelete; }
		}
		
        #endregion Layout View

        /// <summary>
        /// Bottom-docked panel holding dataPanel and the node grid, so moving or hiding it carries
        /// the card list along.
        /// </summary>
        public DockPanel DockPanel
		{
			get { return dockPanel; }
		}
		
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Manager hosted on this control, with dockPanel as its only root panel, kept below bars,
        /// status bars and ribbons.
        /// </summary>
        public DockManager DockManager
		{
			get { return dockManager; }
        }
		#endregion Public Methods

        #endregion IViewMaintenance

        /// <summary>
        /// Hides Control.Parent: through a ViewMaintenance reference this returns the constructor's
        /// window, while code typed as Control still gets the containing control.
        /// </summary>
        public System.Windows.Forms.IWin32Window Parent { get { return parent; } }

        #region Ctors

        /// <summary>
        /// Ctor
        /// </summary>
        public ViewMaintenance(System.Windows.Forms.IWin32Window parent)
        {
            // Creates every control the properties return, which stay null until this has run.
            InitializeComponent();

            this.parent = parent;
        }

        #endregion Ctors

        #region Protected methods

        protected override void Dispose(bool disposing)
        {
            // components is null only if InitializeComponent never ran. With disposing false,
            // managed children are left alone.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Protected methods

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewMaintenance));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.gridViewDetail = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.dataGrid = new DevExpress.XtraGrid.GridControl();
            this.gridViewMaster = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.dockManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.dockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.dataPanel = new System.Windows.Forms.Panel();
            this.nodeGridControl = new DevExpress.XtraGrid.GridControl();
            this.layoutView = new DevExpress.XtraGrid.Views.Layout.LayoutView();
            this.layoutViewCard1 = new DevExpress.XtraGrid.Views.Layout.LayoutViewCard();
            this.viewTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.devicesTab = new DevExpress.XtraTab.XtraTabPage();
            this.logsTab = new DevExpress.XtraTab.XtraTabPage();
            this.logGrid = new DevExpress.XtraGrid.GridControl();
            this.logViewMaster = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.historyTab = new DevExpress.XtraTab.XtraTabPage();
            this.historyGrid = new DevExpress.XtraGrid.GridControl();
            this.hstoryViewMaster = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.categoriesPopupContainerControl = new DevExpress.XtraEditors.PopupContainerControl();
            this.categoriesPopupPanel = new DevExpress.XtraEditors.PanelControl();
            this.categoriesPopupDataGrid = new System.Windows.Forms.DataGridView();
            this.popupmenuCatergoriesHeader = new DevExpress.XtraEditors.LabelControl();
            this.ilGridImages = new System.Windows.Forms.ImageList(this.components);
            this.ilHeadersImages = new System.Windows.Forms.ImageList(this.components);
            this.printingSystem = new DevExpress.XtraPrinting.PrintingSystem(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewMaster)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            this.dockPanel.SuspendLayout();
            this.dockPanel1_Container.SuspendLayout();
            this.dataPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nodeGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewCard1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewTabControl)).BeginInit();
            this.viewTabControl.SuspendLayout();
            this.devicesTab.SuspendLayout();
            this.logsTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.logViewMaster)).BeginInit();
            this.historyTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.historyGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hstoryViewMaster)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.categoriesPopupContainerControl)).BeginInit();
            this.categoriesPopupContainerControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.categoriesPopupPanel)).BeginInit();
            this.categoriesPopupPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.categoriesPopupDataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem)).BeginInit();
            this.SuspendLayout();
            // 
            // gridViewDetail
            // 
            this.gridViewDetail.DetailHeight = 663;
            this.gridViewDetail.FooterPanelHeight = 38;
            this.gridViewDetail.GridControl = this.dataGrid;
            this.gridViewDetail.Name = "gridViewDetail";
            this.gridViewDetail.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewDetail.OptionsCustomization.AllowColumnResizing = false;
            this.gridViewDetail.OptionsCustomization.AllowFilter = false;
            this.gridViewDetail.OptionsEditForm.PopupEditFormWidth = 1200;
            this.gridViewDetail.OptionsMenu.EnableColumnMenu = false;
            this.gridViewDetail.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewDetail.OptionsSelection.MultiSelect = true;
            this.gridViewDetail.OptionsSelection.UseIndicatorForSelection = false;
            this.gridViewDetail.OptionsView.ShowGroupPanel = false;
            this.gridViewDetail.OptionsView.ShowIndicator = false;
            // 
            // dataGrid
            // 
            resources.ApplyResources(this.dataGrid, "dataGrid");
            this.dataGrid.EmbeddedNavigator.Margin = ((System.Windows.Forms.Padding)(resources.GetObject("dataGrid.EmbeddedNavigator.Margin")));
            this.dataGrid.EmbeddedNavigator.ShowToolTips = false;
            gridLevelNode1.LevelTemplate = this.gridViewDetail;
            gridLevelNode1.RelationName = "Level1";
            this.dataGrid.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.dataGrid.MainView = this.gridViewMaster;
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewMaster,
            this.gridViewDetail});
            // 
            // gridViewMaster
            // 
            this.gridViewMaster.DetailHeight = 663;
            this.gridViewMaster.FooterPanelHeight = 95;
            this.gridViewMaster.GridControl = this.dataGrid;
            this.gridViewMaster.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.gridViewMaster.Name = "gridViewMaster";
            this.gridViewMaster.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewMaster.OptionsCustomization.AllowColumnResizing = false;
            this.gridViewMaster.OptionsCustomization.AllowFilter = false;
            this.gridViewMaster.OptionsDetail.ShowDetailTabs = false;
            this.gridViewMaster.OptionsEditForm.PopupEditFormWidth = 1200;
            this.gridViewMaster.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewMaster.OptionsSelection.MultiSelect = true;
            this.gridViewMaster.OptionsSelection.UseIndicatorForSelection = false;
            this.gridViewMaster.OptionsView.ShowColumnHeaders = false;
            this.gridViewMaster.OptionsView.ShowGroupPanel = false;
            this.gridViewMaster.OptionsView.ShowIndicator = false;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenuDelete});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // contextMenuDelete
            // 
            this.contextMenuDelete.Name = "contextMenuDelete";
            resources.ApplyResources(this.contextMenuDelete, "contextMenuDelete");
            // 
            // dockManager
            // 
            this.dockManager.Form = this;
            this.dockManager.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.dockPanel});
            this.dockManager.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            // 
            // dockPanel
            // 
            this.dockPanel.Controls.Add(this.dockPanel1_Container);
            this.dockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
            this.dockPanel.ID = new System.Guid("0885a60c-837c-4f1a-a26a-cd2c52746ff0");
            resources.ApplyResources(this.dockPanel, "dockPanel");
            this.dockPanel.Name = "dockPanel";
            this.dockPanel.OriginalSize = new System.Drawing.Size(367, 200);
            // 
            // dockPanel1_Container
            // 
            this.dockPanel1_Container.Controls.Add(this.dataPanel);
            resources.ApplyResources(this.dockPanel1_Container, "dockPanel1_Container");
            this.dockPanel1_Container.Name = "dockPanel1_Container";
            // 
            // dataPanel
            // 
            this.dataPanel.Controls.Add(this.nodeGridControl);
            resources.ApplyResources(this.dataPanel, "dataPanel");
            this.dataPanel.Name = "dataPanel";
            // 
            // nodeGridControl
            // 
            this.nodeGridControl.ContextMenuStrip = this.contextMenuStrip;
            resources.ApplyResources(this.nodeGridControl, "nodeGridControl");
            this.nodeGridControl.EmbeddedNavigator.Margin = ((System.Windows.Forms.Padding)(resources.GetObject("nodeGridControl.EmbeddedNavigator.Margin")));
            this.nodeGridControl.MainView = this.layoutView;
            this.nodeGridControl.Name = "nodeGridControl";
            this.nodeGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.layoutView});
            // 
            // layoutView
            // 
            this.layoutView.CardMinSize = new System.Drawing.Size(499, 38);
            this.layoutView.DetailHeight = 663;
            this.layoutView.GridControl = this.nodeGridControl;
            this.layoutView.Name = "layoutView";
            this.layoutView.OptionsBehavior.Editable = false;
            this.layoutView.OptionsBehavior.ImmediateUpdateRowPosition = false;
            this.layoutView.OptionsBehavior.KeepFocusedRowOnUpdate = false;
            this.layoutView.OptionsView.AllowHotTrackFields = false;
            this.layoutView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.layoutView.TemplateCard = this.layoutViewCard1;
            // 
            // layoutViewCard1
            // 
            resources.ApplyResources(this.layoutViewCard1, "layoutViewCard1");
            this.layoutViewCard1.HeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            this.layoutViewCard1.Name = "layoutViewTemplateCard";
            // 
            // viewTabControl
            // 
            resources.ApplyResources(this.viewTabControl, "viewTabControl");
            this.viewTabControl.Name = "viewTabControl";
            this.viewTabControl.SelectedTabPage = this.devicesTab;
            this.viewTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.devicesTab,
            this.logsTab,
            this.historyTab});
            // 
            // devicesTab
            // 
            resources.ApplyResources(this.devicesTab, "devicesTab");
            this.devicesTab.Controls.Add(this.dataGrid);
            this.devicesTab.Name = "devicesTab";
            // 
            // logsTab
            // 
            resources.ApplyResources(this.logsTab, "logsTab");
            this.logsTab.Controls.Add(this.logGrid);
            this.logsTab.Name = "logsTab";
            // 
            // logGrid
            // 
            resources.ApplyResources(this.logGrid, "logGrid");
            this.logGrid.EmbeddedNavigator.Margin = ((System.Windows.Forms.Padding)(resources.GetObject("logGrid.EmbeddedNavigator.Margin")));
            this.logGrid.MainView = this.logViewMaster;
            this.logGrid.Name = "logGrid";
            this.logGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.logViewMaster});
            // 
            // logViewMaster
            // 
            this.logViewMaster.DetailHeight = 663;
            this.logViewMaster.GridControl = this.logGrid;
            this.logViewMaster.Name = "logViewMaster";
            this.logViewMaster.OptionsEditForm.PopupEditFormWidth = 1200;
            this.logViewMaster.OptionsSelection.UseIndicatorForSelection = false;
            this.logViewMaster.OptionsView.ShowColumnHeaders = false;
            this.logViewMaster.OptionsView.ShowGroupPanel = false;
            this.logViewMaster.OptionsView.ShowIndicator = false;
            // 
            // historyTab
            // 
            resources.ApplyResources(this.historyTab, "historyTab");
            this.historyTab.Controls.Add(this.historyGrid);
            this.historyTab.Name = "historyTab";
            // 
            // historyGrid
            // 
            resources.ApplyResources(this.historyGrid, "historyGrid");
            this.historyGrid.EmbeddedNavigator.Margin = ((System.Windows.Forms.Padding)(resources.GetObject("historyGrid.EmbeddedNavigator.Margin")));
            this.historyGrid.MainView = this.hstoryViewMaster;
            this.historyGrid.Name = "historyGrid";
            this.historyGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.hstoryViewMaster});
            // 
            // hstoryViewMaster
            // 
            this.hstoryViewMaster.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand1});
            this.hstoryViewMaster.DetailHeight = 663;
            this.hstoryViewMaster.GridControl = this.historyGrid;
            this.hstoryViewMaster.Name = "hstoryViewMaster";
            this.hstoryViewMaster.OptionsEditForm.PopupEditFormWidth = 1200;
            this.hstoryViewMaster.OptionsView.ShowColumnHeaders = false;
            // 
            // gridBand1
            // 
            resources.ApplyResources(this.gridBand1, "gridBand1");
            this.gridBand1.VisibleIndex = 0;
            // 
            // categoriesPopupContainerControl
            // 
            resources.ApplyResources(this.categoriesPopupContainerControl, "categoriesPopupContainerControl");
            this.categoriesPopupContainerControl.Controls.Add(this.categoriesPopupPanel);
            this.categoriesPopupContainerControl.Controls.Add(this.popupmenuCatergoriesHeader);
            this.categoriesPopupContainerControl.Name = "categoriesPopupContainerControl";
            // 
            // categoriesPopupPanel
            // 
            resources.ApplyResources(this.categoriesPopupPanel, "categoriesPopupPanel");
            this.categoriesPopupPanel.Controls.Add(this.categoriesPopupDataGrid);
            this.categoriesPopupPanel.Name = "categoriesPopupPanel";
            // 
            // categoriesPopupDataGrid
            // 
            this.categoriesPopupDataGrid.AllowUserToAddRows = false;
            this.categoriesPopupDataGrid.AllowUserToDeleteRows = false;
            this.categoriesPopupDataGrid.AllowUserToOrderColumns = true;
            this.categoriesPopupDataGrid.AllowUserToResizeColumns = false;
            this.categoriesPopupDataGrid.AllowUserToResizeRows = false;
            this.categoriesPopupDataGrid.BackgroundColor = System.Drawing.Color.White;
            this.categoriesPopupDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.categoriesPopupDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.categoriesPopupDataGrid.ColumnHeadersVisible = false;
            resources.ApplyResources(this.categoriesPopupDataGrid, "categoriesPopupDataGrid");
            this.categoriesPopupDataGrid.MultiSelect = false;
            this.categoriesPopupDataGrid.Name = "categoriesPopupDataGrid";
            this.categoriesPopupDataGrid.RowHeadersVisible = false;
            this.categoriesPopupDataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // popupmenuCatergoriesHeader
            // 
            this.popupmenuCatergoriesHeader.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("popupmenuCatergoriesHeader.Appearance.Font")));
            this.popupmenuCatergoriesHeader.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.popupmenuCatergoriesHeader, "popupmenuCatergoriesHeader");
            this.popupmenuCatergoriesHeader.Name = "popupmenuCatergoriesHeader";
            // 
            // ilGridImages
            // 
            this.ilGridImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilGridImages.ImageStream")));
            this.ilGridImages.TransparentColor = System.Drawing.Color.Fuchsia;
            this.ilGridImages.Images.SetKeyName(0, "cross.bmp");
            this.ilGridImages.Images.SetKeyName(1, "Tick.bmp");
            this.ilGridImages.Images.SetKeyName(2, "expand.bmp");
            this.ilGridImages.Images.SetKeyName(3, "collapse.bmp");
            this.ilGridImages.Images.SetKeyName(4, "history.bmp");
            this.ilGridImages.Images.SetKeyName(5, "History.ico");
            // 
            // ilHeadersImages
            // 
            this.ilHeadersImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilHeadersImages.ImageStream")));
            this.ilHeadersImages.TransparentColor = System.Drawing.Color.Fuchsia;
            this.ilHeadersImages.Images.SetKeyName(0, "Group2.bmp");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DarkGray;
            this.Controls.Add(this.categoriesPopupContainerControl);
            this.Controls.Add(this.viewTabControl);
            this.Controls.Add(this.dockPanel);
            this.Name = "ViewMaintenance";
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDetail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewMaster)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            this.dockPanel.ResumeLayout(false);
            this.dockPanel1_Container.ResumeLayout(false);
            this.dataPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nodeGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewCard1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewTabControl)).EndInit();
            this.viewTabControl.ResumeLayout(false);
            this.devicesTab.ResumeLayout(false);
            this.logsTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.logGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.logViewMaster)).EndInit();
            this.historyTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.historyGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hstoryViewMaster)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.categoriesPopupContainerControl)).EndInit();
            this.categoriesPopupContainerControl.ResumeLayout(false);
            this.categoriesPopupContainerControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.categoriesPopupPanel)).EndInit();
            this.categoriesPopupPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.categoriesPopupDataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Component Designer generated code
    }
}
