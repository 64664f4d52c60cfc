/*
 * Sets up and drives a simulation screen made of a DevExpress tree list of site nodes and a grid
 * of points, both bound to services.SiteItems (the grid through its "Points" data member). Cell
 * and node text is turned into readable labels through service lookups, rows that belong to a
 * connected node ignore mouse clicks, and a right-click on a data row can open the simulation
 * popup menu. Each point command collects the Oid of every selected grid row, passes the list to
 * the matching service call and then refreshes the tree. Initialise must run before the other
 * members, because it creates the ResourceManager that the column captions use. BeginUpdate and
 * EndUpdate work as a pair: the first detaches both data sources and paints a bitmap snapshot over
 * the grid, and the second rebinds them and removes the snapshot.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using ServiceTool.Services; 
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;



namespace ServiceTool.Presenter
{
    public class ViewSimulationPresenter
    {
        IServiceToolServices services;
        IViewSimulation view;
        /// <summary>
        /// Stays null until the SimulationPopupMenu setter assigns it; the mouse handler checks for
        /// null before showing it.
        /// </summary>
        DevExpress.XtraBars.PopupMenu simulationPopupMenu;
        /// <summary>
        /// Holds a picture of the grid taken in FreezeGrid and painted over the control until
        /// UnfreezeGrid disposes it. It is non-null only between BeginUpdate and EndUpdate.
        /// </summary>
        Bitmap gridControlBuffer;
        /// <summary>
        /// Created in Initialise, so any caption lookup made before that call would hit a null
        /// reference.
        /// </summary>
        ResourceManager resourceManager;
        string company;
        /// <summary>
        /// Compared with "DE" when the grid columns are built; only that value adds the detector
        /// number column.
        /// </summary>
        string locale;

        /// <summary>
        /// Write-only; the value goes straight to the file name label on the view.
        /// </summary>
        public string FileName
        {
            set
            {
                SetFileName(value);
            }
        }

        public DevExpress.XtraBars.PopupMenu SimulationPopupMenu
        {
            set
            {
                simulationPopupMenu = value;
            }
        }

        /// <summary>
        /// Computed on every read, so it reflects the current load state, simulation state and grid
        /// selection.
        /// </summary>
        public bool AllowSimulationButtonEnabled
        {
            get
            {
                return AllowButtonToBeEnabled();
            }
        }


        /// <summary>
        /// Only stores its dependencies. No control is configured until Initialise runs.
        /// </summary>
        public ViewSimulationPresenter(IViewSimulation view, IServiceToolServices services, string company, string locale)
        {
            this.view = view;
            this.services = services;
            this.company = company;
            this.locale = locale;
        }


        public void Initialise()
        {
            // This must come before the two calls below, because both read localized captions
            // through resourceManager.
            resourceManager = new ResourceManager("ServiceTool.Presenter.Resources.ViewPresenter", typeof(ViewSimulationPresenter).Assembly);
            InitialiseSiteList();
            InitialisePointsGrid();
            view.FieNameLabelControl.Text = "";
            // The points grid starts with its column headers and group panel hidden until a caller
            // shows them.
            ShowColumnHeaders(false);
        }


        void SetFileName(string value)
        {
            view.FieNameLabelControl.Text = value;
        }


        public void ShowColumnHeaders(bool show)
        {
            // May be called from a worker thread. In that case the call is posted to the UI thread
            // through view.Invoke, and the re-entered call then takes the direct path below.
            if (view.PointsGridControl.InvokeRequired)
            {
                view.Invoke(new MethodInvoker(delegate {
                    ShowColumnHeaders(show);
                }));

                return;
            }
            // The cast throws if the grid's main view is not a GridView.
            var gridView = (DevExpress.XtraGrid.Views.Grid.GridView)view.PointsGridControl.MainView;
            gridView.OptionsView.ShowColumnHeaders = show;
            gridView.OptionsView.ShowGroupPanel = show;
        }


        void InitialisePointsGrid()
        {
            // Counts visible positions in the order the columns are added. With locale "DE", Zone
            // gets 0, Address 1, SubAddress 2, DetectorNumber 3 and LocationText 4. Measurement
            // then uses 5 even though it is hidden, followed by BaseMeasurement 6, VisibleState 7
            // and Enabled 8. Without "DE", every column after SubAddress moves down by one.
            int visibleIndex = 0;

            view.PointsGridView.OptionsSelection.UseIndicatorForSelection = false;
            view.PointsGridView.OptionsView.ShowIndicator = false;
            view.PointsGridView.OptionsDetail.EnableMasterViewMode = false;
            view.PointsGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            // Full-row multi-selection is what the Simulate* commands read through
            // GetSelectedRows.
            view.PointsGridView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.RowSelect;
            view.PointsGridView.OptionsSelection.MultiSelect = true;
            view.PointsGridView.OptionsCustomization.AllowQuickHideColumns = false;
            view.PointsGridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;

            // These handlers are attached each time this method runs.
            view.PointsGridView.CustomColumnDisplayText += PointsGridViewCustomColumnDisplayText;
            view.PointsGridView.MouseDown += PointsGridViewMouseDown;
            view.PointsGridView.PopupMenuShowing += PointsGridViewPopupMenuShowing;

            // The ImageIndex values set on the columns below refer to this image list.
            view.PointsGridView.Images = view.HeadersImageList;

            // Any existing columns are removed so the grid shows only the columns defined below.
            view.PointsGridView.Columns.Clear();

            // NodeId stays hidden but is still read by field name in the mouse handler to check
            // for connected nodes.
            DevExpress.XtraGrid.Columns.GridColumn column = new DevExpress.XtraGrid.Columns.GridColumn();
            column.Name = "NodeId";
            column.FieldName = "NodeId";
            column.Caption = "NodeId";
            column.Width = 50;
            column.Visible = false;
            column.VisibleIndex = -1;
            column.OptionsColumn.AllowEdit = false;
            column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            column.AppearanceCell.Options.UseTextOptions = true;
            column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            column.AppearanceHeader.Options.UseTextOptions = true;
            column.OptionsFilter.AllowFilter = false;
            column.OptionsColumn.FixedWidth = true;
            view.PointsGridView.Columns.Add(column);
            
            column = new DevExpress.XtraGrid.Columns.GridColumn();
            column.Name = "Zone";
            column.FieldName = "Zone";
            column.Caption = resourceManager.GetString("Str_Zone");
            column.Width = 50;
            column.Visible = true;
            column.VisibleIndex = visibleIndex++;
            column.OptionsColumn.AllowEdit = false;
            column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            column.AppearanceCell.Options.UseTextOptions = true;
            column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            column.AppearanceHeader.Options.UseTextOptions = true;
            column.OptionsFilter.AllowFilter = false;
            column.OptionsColumn.FixedWidth = true;
            column.ImageIndex = 0;
            view.PointsGridView.Columns.Add(column);

            column = new DevExpress.XtraGrid.Columns.GridColumn();
            column.Name = "Address";
            column.FieldName = "Address";
            column.Caption = resourceManager.GetString("Str_Address");
            column.Width = 60;
            column.Visible = true;
            column.VisibleIndex = visibleIndex++;
            column.OptionsColumn.AllowEdit = false;
            column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            column.AppearanceCell.Options.UseTextOptions = true;
            column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            column.AppearanceHeader.Options.UseTextOptions = true;
            column.OptionsFilter.AllowFilter = false;
            column.OptionsColumn.FixedWidth = true;
            column.ImageIndex = 0;
            view.PointsGridView.Columns.Add(column);

            column = new DevExpress.XtraGrid.Columns.GridColumn();
            column.Name = "SubAddress";
            column.FieldName = "SubAddress";
            column.Caption = resourceManager.GetString("Str_SubAddress");
            column.Width = 90;
            column.Visible = true;
            column.VisibleIndex = visibleIndex++;
            column.OptionsColumn.AllowEdit = false;
            column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            column.AppearanceCell.Options.UseTextOptions = true;
            column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            column.AppearanceHeader.Options.UseTextOptions = true;
            column.OptionsFilter.AllowFilter = false;
            column.OptionsColumn.FixedWidth = true;
            column.OptionsColumn.AllowGroup = DefaultBoolean.False;
            view.PointsGridView.Columns.Add(column);

            // The detector number column exists only for this locale. Its display text is bounded
            // by the service's minimum and maximum in PointsGridViewCustomColumnDisplayText.
            if (locale == "DE")
            {
                column = new DevExpress.XtraGrid.Columns.GridColumn();
                column.Name = "DetectorNumber";
                column.FieldName = "DetectorNumber";
                column.Caption = resourceManager.GetString("Str_Detector_Number");
                column.Width = 120;
                column.Visible = true;
                column.VisibleIndex = visibleIndex++;
                column.OptionsColumn.AllowEdit = false;
                column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
                column.AppearanceCell.Options.UseTextOptions = true;
                column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
                column.AppearanceHeader.Options.UseTextOptions = true;
                column.OptionsFilter.AllowFilter = false;
                column.OptionsColumn.FixedWidth = true;
                column.OptionsColumn.AllowGroup = DefaultBoolean.False;
                view.PointsGridView.Columns.Add(column);
            }

            column = new DevExpress.XtraGrid.Columns.GridColumn();
            column.Name = "LocationText";
            column.FieldName = "LocationText";
            column.Caption = resourceManager.GetString("Str_Description");
            column.Visible = true;
            column.VisibleIndex = visibleIndex++;
            column.OptionsColumn.AllowEdit = false;
            column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            column.AppearanceCell.Options.UseTextOptions = true;
            column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            column.AppearanceHeader.Options.UseTextOptions = true;
            column.OptionsFilter.AllowFilter = false;
            column.OptionsColumn.AllowGroup = DefaultBoolean.False;
            view.PointsGridView.Columns.Add(column);
            
            // This column is added hidden, but it still takes a visibleIndex value.
            column = new DevExpress.XtraGrid.Columns.GridColumn();
            column.Name = "Measurement";
            column.FieldName = "Measurement";
            column.Caption = "Measurement";
            column.VisibleIndex = visibleIndex++;
            column.Visible = false;
            column.OptionsColumn.AllowEdit = false;
            column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            column.AppearanceCell.Options.UseTextOptions = true;
            column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            column.AppearanceHeader.Options.UseTextOptions = true;
            column.OptionsFilter.AllowFilter = false;
            column.ImageIndex = 0;
            view.PointsGridView.Columns.Add(column);

            // BaseMeasurement and VisibleState hold numeric codes that the CustomColumnDisplayText
            // handler replaces with text from the services.
            column = new DevExpress.XtraGrid.Columns.GridColumn();
            column.Name = "BaseMeasurement";
            column.FieldName = "BaseMeasurement";
            column.Caption = resourceManager.GetString("Str_Device_Type");
            column.Visible = true;
            column.VisibleIndex = visibleIndex++;
            column.OptionsColumn.AllowEdit = false;
            column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            column.AppearanceCell.Options.UseTextOptions = true;
            column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            column.AppearanceHeader.Options.UseTextOptions = true;
            column.OptionsFilter.AllowFilter = false;
            column.ImageIndex = 0;
            view.PointsGridView.Columns.Add(column);

            column = new DevExpress.XtraGrid.Columns.GridColumn();
            column.Name = "VisibleState";
            column.FieldName = "VisibleState";
            column.Caption = resourceManager.GetString("Str_Device_Status");
            column.Visible = true;
            column.VisibleIndex = visibleIndex++;
            column.OptionsColumn.AllowEdit = false;
            column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            column.AppearanceCell.Options.UseTextOptions = true;
            column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            column.AppearanceHeader.Options.UseTextOptions = true;
            column.OptionsFilter.AllowFilter = false;
            column.ImageIndex = 0;
            view.PointsGridView.Columns.Add(column);

            column = new DevExpress.XtraGrid.Columns.GridColumn();
            column.Name = "Enabled";
            column.FieldName = "Enabled";
            column.Caption = resourceManager.GetString("Str_Enabled");
            column.Width = 90;
            column.Visible = true;
            column.VisibleIndex = visibleIndex++;
            column.OptionsColumn.AllowEdit = false;
            column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            column.AppearanceCell.Options.UseTextOptions = true;
            column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            column.AppearanceHeader.Options.UseTextOptions = true;
            column.OptionsFilter.AllowFilter = false;
            column.OptionsColumn.FixedWidth = true;
            column.ImageIndex = 0;
            view.PointsGridView.Columns.Add(column);

            // The grid shows the "Points" list reached through SiteItems, while the tree list
            // binds to SiteItems directly.
            view.PointsGridControl.DataSource = services.SiteItems;
            view.PointsGridControl.DataMember = "Points";
        }

        private void PointsGridViewPopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            // Menu items are matched by their exact caption text, so only items whose caption
            // equals one of these strings are hidden.
            if (e.MenuType == DevExpress.XtraGrid.Views.Grid.GridMenuType.Group)
            {
                foreach (DevExpress.Utils.Menu.DXMenuItem item in e.Menu.Items)
                {
                    if (item.Caption == "Hide Group By Box")
                        item.Visible = false;
                }
            }
            else if (e.MenuType == DevExpress.XtraGrid.Views.Grid.GridMenuType.Column)
            {
                foreach (DevExpress.Utils.Menu.DXMenuItem item in e.Menu.Items)
                {
                    if (item.Caption == "Hide Group By Box")
                        item.Visible = false;
                    if (item.Caption == "Remove This Column")
                        item.Visible = false;
                    if (item.Caption == "Group By Box")
                        item.Visible = false;
                    if (item.Caption == "Column Chooser")
                        item.Visible = false;
                    if (item.Caption == "Best Fit")
                        item.Visible = false;
                    if (item.Caption == "Clear Filter")
                        item.Visible = false;
                    if (item.Caption == "Best Fit (all columns)")
                        item.Visible = false;
                }
            }
        }
  
        /// <summary>
        /// When the focused row is a data row whose NodeId belongs to a connected node, that row is
        /// removed from the selection. A null NodeId leaves the selection unchanged.
        /// </summary>
        void PointsGridViewFocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            var view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view.IsDataRow(e.FocusedRowHandle))
            {
                object val = view.GetRowCellValue(e.FocusedRowHandle, "NodeId");
                if (val == null)
                    return;
                // The unboxing cast requires NodeId to be stored as a byte.
                if (services.IsConnectedNode((byte)val))
                    view.UnselectRow(e.FocusedRowHandle);
            }
        }


        void PointsGridViewMouseDown(object sender, MouseEventArgs e)
        {
            // RowHandle is negative when the click is not on a data row, for example on headers or
            // empty space.
            int r = view.PointsGridView.CalcHitInfo(new Point(e.X, e.Y)).RowHandle;

            // Marking the event handled stops the grid from processing the click, so rows of a
            // connected node cannot be focused or selected with the mouse. The unboxing cast
            // expects NodeId to be a byte.
            if (r >= 0 && services.IsConnectedNode((byte)view.PointsGridView.GetRowCellValue(r, "NodeId")))
            {
                (e as DXMouseEventArgs).Handled = true;
            }

            if (e.Button == MouseButtons.Right)
            {
                // The menu opens only if one was supplied, an NCF file is loaded and the click hit
                // a data row outside the column headers and group panel. It opens at the screen
                // cursor position rather than at the grid coordinates.
                if (simulationPopupMenu != null && services.NCFFileLoaded && !view.PointsGridView.CalcHitInfo(new Point(e.X, e.Y)).InColumn && !view.PointsGridView.CalcHitInfo(new Point(e.X, e.Y)).InGroupPanel && r >= 0)
                    simulationPopupMenu.ShowPopup(Cursor.Position);
            }
        }


        void PointsGridViewCustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "DetectorNumber")
            {
                // Convert.ToInt32 turns a null value into 0. Any value outside the service's range
                // shows as "-"; for example, with a range of 1 to 99, a 0 shows "-" and a 5 shows
                // 5.
                int val = Convert.ToInt32(e.Value);
                if (val < services.GetMinDetectorNumber() || val > services.GetMaxDetectorNumber())
                    e.DisplayText = "-";
            }

            // The stored code is shown as the text the service returns for it. The underlying cell
            // value is not changed, so sorting and grouping still use the code.
            if (e.Column.FieldName == "BaseMeasurement")
            {
                e.DisplayText = services.GetBaseMeasurementText(Convert.ToInt32(e.Value));
            }

            if (e.Column.FieldName == "VisibleState")
            {
                e.DisplayText = services.GetVisibleStateText(Convert.ToInt32(e.Value));
            }
        }


        void InitialiseSiteList()
        {
            // The node panel can be neither floated, fill-docked nor closed, which keeps the tree
            // visible next to the grid.
            view.DockPanelNodes.Options.AllowFloating = false; 
            view.DockPanelNodes.Options.AllowDockFill = false;
            view.DockPanelNodes.Options.ShowCloseButton = false;
            view.DockPanelNodes.Text = resourceManager.GetString("Str_Nodes");

            view.SiteTreeList.OptionsView.ShowIndicator = false;
            // Column headers are hidden; the text of the Number column comes from
            // SiteTreeListGetNodeDisplayValue.
            view.SiteTreeList.OptionsView.ShowColumns = false;
            view.SiteTreeList.OptionsView.ShowHorzLines = false;
            view.SiteTreeList.OptionsView.ShowVertLines = false;
            view.SiteTreeList.OptionsView.FocusRectStyle = DrawFocusRectStyle.None;
            view.SiteTreeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            view.SiteTreeList.GetNodeDisplayValue += SiteTreeListGetNodeDisplayValue;
            view.SiteTreeList.GetStateImage += SiteTreeListGetStateImage;
            // The indexes chosen in SiteTreeListGetStateImage refer to this image list.
            view.SiteTreeList.StateImageList = view.ImageList24;


            // Number is the only visible column with a fixed size. Parent and Oid are added
            // hidden.
            TreeListColumn column = view.SiteTreeList.Columns.Add();
            column.Name = "Number";
            column.FieldName = "Number";
            column.Caption = "Number";
            column.Visible = true;
            column.OptionsColumn.AllowEdit = false;
            column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            column.AppearanceCell.Options.UseTextOptions = true;
            column.OptionsColumn.AllowSize = false;
            column.Width = 130;
            column.OptionsColumn.FixedWidth = false;

            column = view.SiteTreeList.Columns.Add();
            column.Name = "Name";
            column.FieldName = "Name";
            column.Caption = "Name";
            column.Visible = true;
            column.OptionsColumn.AllowEdit = false;

            column = view.SiteTreeList.Columns.Add();
            column.Name = "Parent";
            column.FieldName = "Parent";
            column.Caption = "Parent";
            column.Visible = false;

            column = view.SiteTreeList.Columns.Add();
            column.Name = "Oid";
            column.FieldName = "Oid";
            column.Caption = "Oid";
            column.Visible = false;

            // The hierarchy comes from these key and parent field names; they are set before the
            // data source is assigned.
            view.SiteTreeList.ParentFieldName = "Parent!";
            view.SiteTreeList.KeyFieldName = "This";
            view.SiteTreeList.DataSource = services.SiteItems;

            // Set before the layout is restored so that the localized panel caption assigned above
            // is kept instead of the caption stored in the XML.
            view.DockManager.SerializationOptions.RestoreDockPanelsText = false;
            SetDockingPosition();
        }


        void SetDockingPosition()
        {
            // A saved layout is applied only if the file exists under the application data folder;
            // otherwise the default docking stays. SaveLayout can write such a file.
            if (File.Exists(services.ApplicationDataPath + "\\Store\\sim.xml"))
            {
               view.DockManager.RestoreLayoutFromXml(services.ApplicationDataPath + "\\Store\\sim.xml");
            }
        }


        /// <summary>
        /// For the Number column, nodes whose data record the service reports as off-normal get a
        /// bold version of their current font.
        /// </summary>
        void SiteTreeListNodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            if (e.Column.Name == "Number")
            {
                object row = view.SiteTreeList.GetDataRecordByNode(e.Node);
                if (services.OffNormal(row))
                    e.Appearance.Font = new System.Drawing.Font(e.Appearance.Font, System.Drawing.FontStyle.Bold);
            }
        }


        /// <summary>
        /// Top-level nodes use image 1 and every deeper node uses image 4 from ImageList24.
        /// </summary>
        void SiteTreeListGetStateImage(object sender, DevExpress.XtraTreeList.GetStateImageEventArgs e)
        {
            if (e.Node.Level == 0)
            {
                e.NodeImageIndex = 1;
                return;
            }

            e.NodeImageIndex = 4;
        }


        void SiteTreeListGetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
        {
            // Child nodes replace their Number text with the loop name the service gives for the
            // node's record. Top-level nodes prefix the localized node word, so a value of 3
            // becomes that word, a space and "3". A null value leaves only the word and the space.
            if (e.Node.Level != 0)
            {
                if (e.Column.Name == "Number")
                {
                    e.Value = services.GetLoopName(view.SiteTreeList.GetDataRecordByNode(e.Node));
                }
            }
            else
            {
                if (e.Column.Name == "Number")
                {
                    e.Value = resourceManager.GetString("Str_Node") + " " + e.Value?.ToString();
                }
            }
        }


        /// <summary>
        /// The snapshot is taken first, while the grid still shows data. Detaching both sources
        /// then lets the services rebuild SiteItems without the controls reading it halfway
        /// through.
        /// </summary>
        public void BeginUpdate()
        {
            FreezeGrid();
            view.SiteTreeList.DataSource = null;
            view.PointsGridControl.DataSource = null;
            view.PointsGridView.BeginDataUpdate();
            view.SiteTreeList.BeginUpdate();
        }


        /// <summary>
        /// Rebinding happens before the update blocks end, so both controls redraw once from the
        /// new SiteItems. The snapshot is removed last so it covers the grid until the data is
        /// back.
        /// </summary>
        public void EndUpdate()
        {
            view.SiteTreeList.DataSource = services.SiteItems;
            view.PointsGridControl.DataSource = services.SiteItems;
            view.PointsGridControl.DataMember = "Points";
            view.PointsGridView.EndDataUpdate();
            view.SiteTreeList.EndUpdate();
            UnfreezeGrid();
        }


        /// <summary>
        /// Returns true only when an NCF file is loaded, a simulation is running and at least one
        /// grid row is selected. Any exception while checking yields false.
        /// </summary>
        bool AllowButtonToBeEnabled()
        {
            bool result = false;
            try
            {
                if (services.NCFFileLoaded && services.SimulationRunning && view.PointsGridView.SelectedRowsCount > 0)
                    result = true;
            }
            catch 
            {
            }
            
            return result;
        }

        public void SimulateActivate()
        {
            // GetSelectedRows returns row handles, and each row's Oid is read by field name. The
            // unboxing cast requires Oid to be stored as an int. With no selection, an empty list
            // is passed to the service.
            int[] rows = view.PointsGridView.GetSelectedRows();
            List<int> selectedOids = new List<int>();
            foreach (int r in rows)
            {
                int oid = (int)view.PointsGridView.GetRowCellValue(r, "Oid"); 
                selectedOids.Add(oid);
            }

            services.SimulateActivate(selectedOids);

            // The tree is refreshed so that state changes made by the service, such as off-normal
            // bolding, are redrawn.
            view.SiteTreeList.Refresh();
        }


        public void SimulateFault()
        {
            // Collects the selected rows' Oid values the same way as SimulateActivate and passes
            // them to the fault simulation.
            int[] rows = view.PointsGridView.GetSelectedRows();
            List<int> selectedOids = new List<int>();
            foreach (int r in rows)
            {
                int oid = (int)view.PointsGridView.GetRowCellValue(r, "Oid"); 
                selectedOids.Add(oid);
            }

            services.SimulateFault(selectedOids);

            view.SiteTreeList.Refresh();
        }


        public void SimulateNormal()
        {
            // Passes the Oid values of the selected rows to the service, which returns them to
            // normal, and then redraws the tree.
            int[] rows = view.PointsGridView.GetSelectedRows();
            List<int> selectedOids = new List<int>();
            foreach (int r in rows)
            {
                int oid = (int)view.PointsGridView.GetRowCellValue(r, "Oid"); 
                selectedOids.Add(oid);
            }

            services.SimulateNormal(selectedOids);

            view.SiteTreeList.Refresh();
        }


        public void SimulateDisable()
        {
            // The selected rows' Oid values go to the disable call; the Enabled column shows the
            // result once the grid data refreshes.
            int[] rows = view.PointsGridView.GetSelectedRows();
            List<int> selectedOids = new List<int>();
            foreach (int r in rows)
            {
                int oid = (int)view.PointsGridView.GetRowCellValue(r, "Oid");
                selectedOids.Add(oid);
            }

            services.SimulateDisable(selectedOids);

            view.SiteTreeList.Refresh();
        }


        public void SimulateEnable()
        {
            // Passes the Oid values of the selected rows to the enable call, then redraws the
            // tree.
            int[] rows = view.PointsGridView.GetSelectedRows();
            List<int> selectedOids = new List<int>();
            foreach (int r in rows)
            {
                int oid = (int)view.PointsGridView.GetRowCellValue(r, "Oid");
                selectedOids.Add(oid);
            }

            services.SimulateEnable(selectedOids);

            view.SiteTreeList.Refresh();
        }


        public void SimulateClearAll()
        {
            // The clear commands ignore the grid selection and act through the service alone; the
            // tree refresh then shows the cleared states.
            services.SimulateClearAll();
            view.SiteTreeList.Refresh();
        }


        public void SimulateClearActive()
        {
            services.SimulateClearActive();
            view.SiteTreeList.Refresh();
        }


        public void SimulateClearFault()
        {
            services.SimulateClearFault();
            view.SiteTreeList.Refresh();
        }


        public void SimulateClearDisabled()
        {
            services.SimulateClearDisabled();
            view.SiteTreeList.Refresh();
        }


        /// <summary>
        /// The selection is cleared before connecting, so rows that may now belong to a connected
        /// node are not left selected.
        /// </summary>
        public void ConnectSimulation()
        {
            view.PointsGridView.ClearSelection();
            services.ConnectSimulation();
        }


        #region GridControl freezing

        void FreezeGrid()
        {
            // The bitmap matches the grid's current size. A grid with zero width or height makes
            // the Bitmap constructor throw.
            gridControlBuffer = new Bitmap(view.PointsGridControl.Width,
                view.PointsGridControl.Height);

            view.PointsGridControl.DrawToBitmap(gridControlBuffer,
                new Rectangle(Point.Empty, view.PointsGridControl.Size));

            // From now on every repaint of the grid draws the snapshot over it, hiding the empty
            // grid while its data source is detached.
            view.PointsGridControl.Paint += gridControl_Paint;
        }


        void UnfreezeGrid()
        {
            // The handler is detached before the bitmap is disposed. Setting the field to null
            // also makes any pending paint skip the drawing.
            view.PointsGridControl.Paint -= gridControl_Paint;
            gridControlBuffer?.Dispose();
            gridControlBuffer = null;
        }


        void gridControl_Paint(object sender, PaintEventArgs e)
        {
            // The null check covers a paint that arrives after UnfreezeGrid has released the
            // snapshot.
            if (gridControlBuffer != null)
                e.Graphics.DrawImage(gridControlBuffer, Point.Empty);
        }

        #endregion


        /// <summary>
        /// Writes the dock layout as XML, which SetDockingPosition reads back on the next start
        /// when the same path is used.
        /// </summary>
        public void SaveLayout(string fileName)
        {
            // The target folder is created if it is missing, so SaveLayoutToXml can write the
            // file.
            if (!Directory.Exists(Path.GetDirectoryName(fileName)))
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));

            view.DockManager.SaveLayoutToXml(fileName);
        }
    }
}
