/*
 * Builds the simulation screen and hands its controls out through the IViewSimulation properties,
 * with no logic of its own. InitializeComponent creates a dock manager with a left-docked panel
 * holding the site tree, the points grid, the file name label and two image lists, taking layout
 * and images from the class's resources. Every getter returns the field InitializeComponent fills,
 * so the constructor must run it first.
 */
using DevExpress.XtraBars;
using System.Windows.Forms;
using ServiceTool.Presenter;
using System;
using System.ComponentModel;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraTab;
using System.Drawing;
using DevExpress.XtraRichEdit;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Controls;
using System.Collections.Generic;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraPrinting;
using DevExpress.XtraEditors.Popup;

namespace ServiceTool.View
{
	/// <summary>
	/// Simulation view with the site tree, the points grid and the file name label.
	/// </summary>

	public class ViewSimulation : System.Windows.Forms.UserControl, IViewSimulation
	{
        /// <summary>
        /// Kept from the constructor and returned unchanged by Parent.
        /// </summary>
        private IWin32Window parent;

        #region Designer Generated Components

        private DevExpress.XtraBars.Docking.DockManager dockManager;
        private DevExpress.XtraGrid.GridControl pointsGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView pointsGridView;
        /// <summary>
        /// Registered in the grid's view collection, but pointsGridView is the main view the grid
        /// shows.
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DockPanel dockPanelNodes;
        private ControlContainer dockPanel1_Container;
        private DevExpress.XtraTreeList.TreeList siteTreeList;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        /// <summary>
        /// Holds five icons keyed by file name at indexes 0 to 4, so lookups by index depend on
        /// this order.
        /// </summary>
        private ImageList imageList24;
        /// <summary>
        /// Holds one image, drawn with fuchsia as its transparent colour.
        /// </summary>
        private ImageList ilHeadersImages;
        private IContainer components;
        private LabelControl fileNameLabelControl;

        #endregion Designer Generated Components

        #region IViewSimulation members

        public DevExpress.XtraTreeList.TreeList SiteTreeList
        {
            get { return siteTreeList; }
        }

        public DevExpress.XtraGrid.GridControl PointsGridControl
        {
            get { return pointsGridControl; }
        }


        public DevExpress.XtraGrid.Views.Grid.GridView PointsGridView
        {
            get { return pointsGridView; }
        }

        public System.Windows.Forms.ImageList ImageList24
        {
            get { return this.imageList24; }
        }

        public DevExpress.XtraBars.Docking.DockManager DockManager
        {
            get { return this.dockManager; }
        }

        public DevExpress.XtraBars.Docking.DockPanel DockPanelNodes
        {
            get { return this.dockPanelNodes; }
        }

        public DevExpress.XtraEditors.LabelControl FieNameLabelControl
        {
            get { return fileNameLabelControl; }
        }

        /// <summary>
        /// This property returns the window passed in, not the base Control.Parent.
        /// </summary>
        public IWin32Window Parent
        {
            get { return this.parent; }
        }

        public ImageList HeadersImageList
        {
            get { return this.ilHeadersImages; }
        }

        #endregion

        public ViewSimulation(IWin32Window parent)
		{
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.parent = parent;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				// The container owns the dock manager and both image lists, since they were
				// created with it; child controls are released by base.Dispose.
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        #region Designer Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewSimulation));
            this.dockManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.dockPanelNodes = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.siteTreeList = new DevExpress.XtraTreeList.TreeList();
            this.pointsGridControl = new DevExpress.XtraGrid.GridControl();
            this.pointsGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.imageList24 = new System.Windows.Forms.ImageList(this.components);
            this.ilHeadersImages = new System.Windows.Forms.ImageList(this.components);
            this.fileNameLabelControl = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            this.dockPanelNodes.SuspendLayout();
            this.dockPanel1_Container.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.siteTreeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pointsGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pointsGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            this.SuspendLayout();
            // 
            // dockManager
            // 
            this.dockManager.Form = this;
            this.dockManager.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.dockPanelNodes});
            this.dockManager.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            // 
            // dockPanelNodes
            // 
            this.dockPanelNodes.Controls.Add(this.dockPanel1_Container);
            this.dockPanelNodes.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.dockPanelNodes.FloatSize = new System.Drawing.Size(200, 201);
            this.dockPanelNodes.ID = new System.Guid("70ad0363-d5b8-4965-beb9-a6eb4539064c");
            resources.ApplyResources(this.dockPanelNodes, "dockPanelNodes");
            this.dockPanelNodes.Name = "dockPanelNodes";
            this.dockPanelNodes.OriginalSize = new System.Drawing.Size(200, 200);
            // 
            // dockPanel1_Container
            // 
            this.dockPanel1_Container.Controls.Add(this.siteTreeList);
            resources.ApplyResources(this.dockPanel1_Container, "dockPanel1_Container");
            this.dockPanel1_Container.Name = "dockPanel1_Container";
            // 
            // siteTreeList
            // 
            resources.ApplyResources(this.siteTreeList, "siteTreeList");
            this.siteTreeList.Name = "siteTreeList";
            // 
            // pointsGridControl
            // 
            resources.ApplyResources(this.pointsGridControl, "pointsGridControl");
            this.pointsGridControl.LookAndFeel.SkinName = "Blue";
            this.pointsGridControl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pointsGridControl.MainView = this.pointsGridView;
            this.pointsGridControl.Name = "pointsGridControl";
            this.pointsGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.pointsGridView,
            this.gridView2});
            // 
            // pointsGridView
            // 
            this.pointsGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1});
            this.pointsGridView.GridControl = this.pointsGridControl;
            this.pointsGridView.Name = "pointsGridView";
            // 
            // gridColumn1
            // 
            resources.ApplyResources(this.gridColumn1, "gridColumn1");
            this.gridColumn1.Name = "gridColumn1";
            // 
            // gridView2
            // 
            this.gridView2.GridControl = this.pointsGridControl;
            this.gridView2.Name = "gridView2";
            // 
            // imageList24
            // 
            this.imageList24.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList24.ImageStream")));
            this.imageList24.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList24.Images.SetKeyName(0, "Spacer24.ico");
            this.imageList24.Images.SetKeyName(1, "Panel.ico");
            this.imageList24.Images.SetKeyName(2, "Loop.ico");
            this.imageList24.Images.SetKeyName(3, "BaseCard2.ico");
            this.imageList24.Images.SetKeyName(4, "BlandLoop.ico");
            // 
            // ilHeadersImages
            // 
            this.ilHeadersImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilHeadersImages.ImageStream")));
            this.ilHeadersImages.TransparentColor = System.Drawing.Color.Fuchsia;
            this.ilHeadersImages.Images.SetKeyName(0, "Group2.bmp");
            // 
            // fileNameLabelControl
            // 
            resources.ApplyResources(this.fileNameLabelControl, "fileNameLabelControl");
            this.fileNameLabelControl.Name = "fileNameLabelControl";
            // 
            // ViewSimulation
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pointsGridControl);
            this.Controls.Add(this.fileNameLabelControl);
            this.Controls.Add(this.dockPanelNodes);
            this.Name = "ViewSimulation";
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            this.dockPanelNodes.ResumeLayout(false);
            this.dockPanel1_Container.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.siteTreeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pointsGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pointsGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Designer Generated Code

    }
}
