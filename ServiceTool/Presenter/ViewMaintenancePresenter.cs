/*
 * Binds three DevExpress grids and a docked nodes panel to the services' data and keeps them in
 * step with it. Initialise must run once before anything else: it loads the resource texts, builds
 * every column, binds the data sources and subscribes to service and grid events. Display text is
 * rewritten per cell from service lookups and a cached category map, which is re-read before each
 * devices refresh. Grouping, filtering, category assignment and output act on the devices grid or
 * on the grid of the shown tab, and printing and export share one printing system whose category
 * column they may hide and then show again.
 */
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using ServiceTool.Services;
using ServiceTool.TransferObjects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ServiceTool.Presenter
{
    /// <summary>
    /// Drives the maintenance view: the devices, logs and history grids over the services' points,
    /// logs and histories, and the nodes panel over the site's nodes. The devices can be grouped
    /// by node, zone, device type or loop, filtered by a filter's query, and given categories.
    /// </summary>
    public class ViewMaintenancePresenter
    {
        IServiceToolServices services;
        IViewMaintenance view;
        DevExpress.XtraBars.PopupMenu gridPopupMenu;
        ResourceManager resourceManager;
        /// <summary>
        /// Category id to title, read by the display-text handler; ReadCategories swaps in a new
        /// map rather than editing this one.
        /// </summary>
        Dictionary<Guid, string> categories = new Dictionary<Guid, string>();
        /// <summary>
        /// Set only by AutoExpandGroups; while true, each regrouping expands every group.
        /// </summary>
        bool autoExpand;
        string company;
        /// <summary>
        /// Compared with the exact string "DE" when the devices columns are built; any other value,
        /// "de" included, leaves out the detector number column.
        /// </summary>
        string locale;

        public DevExpress.XtraBars.PopupMenu GridPopupMenu
        {
            set { gridPopupMenu = value; }
        }

        /// <summary>
        /// Whether grouped devices are always shown expanded.
        /// </summary>
        public bool AutoExpand
        {
            get { return autoExpand; }
        }

        /// <summary>
        /// Only stores its arguments; the resource manager and all grid set-up wait for Initialise,
        /// so no other member may be used before it runs.
        /// </summary>
        public ViewMaintenancePresenter(IViewMaintenance view, IServiceToolServices services, string company, string locale)
        {
            this.view = view;
            this.services = services;
            this.company = company;
            this.locale = locale;
        }

        /// <summary>
        /// Casts the main view, so a log grid whose main view is not a GridView throws
        /// InvalidCastException here.
        /// </summary>
        GridView LogGridView
        {
            get { return (GridView)view.LogGrid.MainView; }
        }

        GridView HistoryGridView
        {
            get { return (GridView)view.HistoryGrid.MainView; }
        }

        /// <summary>
        /// Columns are built before the data sources are bound, so the grids open with these
        /// columns; each call adds the event handlers again, so a second call would run every
        /// handler twice.
        /// </summary>
        public void Initialise()
        {
            resourceManager = new ResourceManager("ServiceTool.Presenter.Resources.ViewPresenter", typeof(ViewMaintenancePresenter).Assembly);
            view.DevicesTabPage.Text = resourceManager.GetString("Str_Devices");
            view.LogsTabPage.Text = resourceManager.GetString("Str_Logs");
            view.HistoryTabPage.Text = resourceManager.GetString("Str_Histories");
            view.DockPanel.Text = resourceManager.GetString("Str_Nodes");
            view.DeleteMenuItem.Text = resourceManager.GetString("Str_Delete");

            InitialiseDevicesGrid();
            InitialiseLogGrid();
            InitialiseHistoryGrid();
            InitialiseNodesPanel();

            view.DataGrid.DataSource = services.PointsData;
            view.LogGrid.DataSource = services.LogData;
            view.HistoryGrid.DataSource = services.HistoryData;
            view.NodeGrid.DataSource = services.NodesView;
            services.OnNodeChanged += ServicesNodeChanged;
            // When the services reload categories, the map is re-read and the devices grid redrawn
            // so category titles change.
            services.OnCategoriesReloaded += (sender, e) => UpdatePointEntries();
            view.DeleteMenuItem.Click += DeleteMenuItemClick;
            ReadCategories();
            // Every grid starts without column headers or a group panel until
            // ShowColumnHeaders(true).
            ShowColumnHeaders(false);
        }

        /// <summary>
        /// VisibleIndex is the column count before the add, so columns show left to right in the
        /// order they are added; every column is read-only.
        /// </summary>
        static GridColumn AddColumn(GridView gridView, string fieldName, string caption, int width)
        {
            GridColumn column = new GridColumn();
            column.Name = fieldName;
            column.FieldName = fieldName;
            column.Caption = caption;
            column.Width = width;
            column.OptionsColumn.AllowEdit = false;
            column.Visible = true;
            column.VisibleIndex = gridView.Columns.Count;
            gridView.Columns.Add(column);
            return column;
        }

        /// <summary>
        /// Where a row's device is: node, zone when the rows have one, loop, address, sub address.
        /// </summary>
        void AddLocationColumns(GridView gridView, bool zone)
        {
            AddColumn(gridView, "Node", resourceManager.GetString("Str_Node"), 50);
            // The log and device grids pass true; only the history grid leaves zone out.
            if (zone)
            {
                AddColumn(gridView, "Zone", resourceManager.GetString("Str_Zone"), 50);
            }
            AddColumn(gridView, "Loop", resourceManager.GetString("Str_Loop"), 50);
            AddColumn(gridView, "Address", resourceManager.GetString("Str_Address"), 60);
            AddColumn(gridView, "SubAddress", resourceManager.GetString("Str_SubAddress"), 60);
        }

        /// <summary>
        /// Adds a 120-pixel date column shown in the general "g" format, short date plus short
        /// time.
        /// </summary>
        static void AddDateColumn(GridView gridView, string fieldName, string caption)
        {
            GridColumn column = AddColumn(gridView, fieldName, caption, 120);
            column.DisplayFormat.FormatType = FormatType.DateTime;
            column.DisplayFormat.FormatString = "g";
        }

        void InitialiseDevicesGrid()
        {
            GridView gridView = view.MasterGridView;
            gridView.Columns.Clear();
            AddLocationColumns(gridView, true);
            if (locale == "DE")
            {
                AddColumn(gridView, "DetectorNumber", resourceManager.GetString("Str_Detector_Number"), 60);
            }
            AddColumn(gridView, "Description", resourceManager.GetString("Str_Description"), 200);
            AddColumn(gridView, "BaseMeasurement", resourceManager.GetString("Str_Device_Type"), 120);
            AddColumn(gridView, "VisibleState", resourceManager.GetString("Str_Device_Status"), 120);
            AddColumn(gridView, "UnitlessValue", resourceManager.GetString("Str_Value"), 60);
            AddColumn(gridView, "PercentageDrift", resourceManager.GetString("Str_PercentageDrift"), 60);
            AddColumn(gridView, "Enabled", resourceManager.GetString("Str_Enabled"), 60);
            // Holds a GUID; the display-text handler swaps in the category title.
            AddColumn(gridView, "CategoryId", resourceManager.GetString("Str_Category"), 120);
            AddColumn(gridView, "PrimarySignalStrength", resourceManager.GetString("Str_Primary_Signal"), 80);
            AddColumn(gridView, "BackupSignalStrength", resourceManager.GetString("Str_Backup_Signal"), 80);
            AddColumn(gridView, "BatteryLevel", resourceManager.GetString("Str_Battery_Level"), 80);
            AddColumn(gridView, "BatteryEfficiency", resourceManager.GetString("Str_Battery_Efficiency"), 80);
            // Row multi-selection lets SelectedPoints and the category commands act on several
            // devices at once.
            gridView.OptionsSelection.MultiSelect = true;
            gridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            gridView.CustomColumnDisplayText += GridCustomColumnDisplayText;
            gridView.PopupMenuShowing += GridPopupMenuShowing;
            // Right-clicks on the devices grid open the popup menu set through GridPopupMenu,
            // while the grids' built-in menus are emptied by GridPopupMenuShowing.
            gridView.MouseDown += DevicesGridMouseDown;
        }

        void InitialiseLogGrid()
        {
            GridView gridView = LogGridView;
            gridView.Columns.Clear();
            AddLocationColumns(gridView, true);
            AddColumn(gridView, "VisibleState", resourceManager.GetString("Str_Device_Status"), 120);
            AddColumn(gridView, "AnalogueValue", resourceManager.GetString("Str_Value"), 60);
            AddDateColumn(gridView, "Time", resourceManager.GetString("Str_Date"));
            gridView.OptionsSelection.MultiSelect = true;
            gridView.CustomColumnDisplayText += GridCustomColumnDisplayText;
            gridView.PopupMenuShowing += GridPopupMenuShowing;
        }

        void InitialiseHistoryGrid()
        {
            GridView gridView = HistoryGridView;
            gridView.Columns.Clear();
            AddLocationColumns(gridView, false);
            AddDateColumn(gridView, "Created", resourceManager.GetString("Str_Created"));
            AddDateColumn(gridView, "LastActivated", resourceManager.GetString("Str_LastActivated"));
            AddDateColumn(gridView, "LastTest", resourceManager.GetString("Str_LastTest"));
            AddDateColumn(gridView, "LastDisable", resourceManager.GetString("Str_LastDisable"));
            AddDateColumn(gridView, "LastEnable", resourceManager.GetString("Str_LastEnable"));
            gridView.OptionsSelection.MultiSelect = true;
            gridView.CustomColumnDisplayText += GridCustomColumnDisplayText;
            gridView.PopupMenuShowing += GridPopupMenuShowing;
        }

        void InitialiseNodesPanel()
        {
            view.DockPanel.Options.AllowFloating = false;
            view.DockPanel.Options.AllowDockFill = false;
            view.DockPanel.Options.ShowCloseButton = false;
            view.NodeListLayoutView.Columns.Clear();
            // The nested conditional maps each field to its caption key: NetworkId to Str_Node,
            // Name to Str_Name, ProductVersion to Str_Product and the rest, Timestamp, to
            // Str_Timestamp.
            foreach (string field in new[] { "NetworkId", "Name", "ProductVersion", "Timestamp" })
            {
                GridColumn column = new DevExpress.XtraGrid.Views.Layout.LayoutViewColumn();
                column.FieldName = field;
                column.Caption = resourceManager.GetString(field == "NetworkId" ? "Str_Node" : field == "Name" ? "Str_Name" : field == "ProductVersion" ? "Str_Product" : "Str_Timestamp");
                column.Visible = true;
                column.VisibleIndex = view.NodeListLayoutView.Columns.Count;
                view.NodeListLayoutView.Columns.Add(column);
            }
            view.NodeListLayoutView.OptionsSelection.MultiSelect = true;
        }

        /// <summary>
        /// The event may arrive on another thread; the handler then runs itself again through
        /// view.Invoke and returns, so the grid is rebound only on the UI thread.
        /// </summary>
        void ServicesNodeChanged(object sender, EventArgs e)
        {
            if (view.NodeGrid.InvokeRequired)
            {
                view.Invoke(new MethodInvoker(delegate { ServicesNodeChanged(sender, e); }));
                return;
            }
            // Rebinding fetches NodesView again rather than refreshing the old source.
            view.NodeGrid.DataSource = services.NodesView;
        }

        /// <summary>
        /// Deletes the nodes picked in the nodes panel, with their points, logs and histories.
        /// </summary>
        void DeleteMenuItemClick(object sender, EventArgs e)
        {
            List<NodeTO> nodes = new List<NodeTO>();
            foreach (int handle in view.NodeListLayoutView.GetSelectedRows())
            {
                DataRowView row = view.NodeListLayoutView.GetRow(handle) as DataRowView;
                if (row != null)
                {
                    // Rows that are not DataRowView are skipped; a NetworkId outside 0 to 65535
                    // makes Convert.ToUInt16 throw OverflowException.
                    nodes.Add(new NodeTO { NodeId = Convert.ToInt32(row["NodeId"]), NetworkId = Convert.ToUInt16(row["NetworkId"]), Name = Convert.ToString(row["Name"]) });
                }
            }
            // With nothing selected the services are not called and no grid is refreshed; after a
            // delete all three grids refresh, the points one re-reading categories too.
            if (nodes.Count > 0)
            {
                services.DeleteNodes(nodes);
                UpdatePointEntries();
                UpdateLogEntries();
                UpdateHistoryEntries();
            }
        }

        void ReadCategories()
        {
            // ToDictionary throws ArgumentException if two categories share an id.
            categories = services.GetCategories().ToDictionary(category => category.CategoryId, category => category.Title);
        }

        /// <summary>
        /// Shows the services' texts for device types, states, categories and wireless values;
        /// values the panel marks invalid show as "-".
        /// </summary>
        void GridCustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            // Empty cells keep the grid's own text, which also keeps the conversions below from
            // meeting DBNull.
            if (e.Value == null || e.Value == DBNull.Value)
            {
                return;
            }
            switch (e.Column.FieldName)
            {
                case "BaseMeasurement":
                    e.DisplayText = services.GetBaseMeasurementText(Convert.ToInt32(e.Value));
                    break;
                case "VisibleState":
                    e.DisplayText = services.GetVisibleStateText(Convert.ToInt32(e.Value));
                    break;
                case "CategoryId":
                    string title;
                    // An id with no entry in the map, such as a category no longer listed, shows
                    // as empty text; a value that is not a Guid makes the cast throw.
                    e.DisplayText = categories.TryGetValue((Guid)e.Value, out title) ? title : "";
                    break;
                case "PercentageDrift":
                    // Valid drift values keep the grid's default text; Convert.ToSByte throws
                    // OverflowException for a value outside -128 to 127.
                    if (services.IsInvalidDriftValue(Convert.ToSByte(e.Value))) e.DisplayText = "-";
                    break;
                case "PrimarySignalStrength":
                case "BackupSignalStrength":
                    if (services.IsInvalidValue(Convert.ToSByte(e.Value))) e.DisplayText = "-";
                    break;
                case "BatteryLevel":
                    // The same value is tested for invalidity as a signed byte first and only then
                    // converted to an int for the text lookup.
                    e.DisplayText = services.IsInvalidValue(Convert.ToSByte(e.Value)) ? "-" : services.GetBatteryLevelText(Convert.ToInt32(e.Value));
                    break;
                case "BatteryEfficiency":
                    e.DisplayText = services.IsInvalidValue(Convert.ToSByte(e.Value)) ? "-" : services.GetBatteryEfficiencyText(Convert.ToInt32(e.Value));
                    break;
                case "Created":
                case "LastActivated":
                case "LastTest":
                case "LastDisable":
                case "LastEnable":
                    // A date the services count as zero shows as "-"; other dates keep the "g"
                    // format from AddDateColumn.
                    if (services.IsZeroDateTime(Convert.ToDateTime(e.Value))) e.DisplayText = "-";
                    break;
            }
        }

        /// <summary>
        /// Hides, without removing, every item of the grid's built-in menu, so none of the grids
        /// shows it with entries.
        /// </summary>
        void GridPopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            foreach (DevExpress.Utils.Menu.DXMenuItem item in e.Menu.Items)
            {
                item.Visible = false;
            }
        }

        void DevicesGridMouseDown(object sender, MouseEventArgs e)
        {
            // Only a right-click on a data row, whose handle is zero or more, opens the menu;
            // group rows and empty space have negative handles and are ignored, as is every click
            // while no menu is set.
            if (e.Button == MouseButtons.Right && gridPopupMenu != null && view.MasterGridView.CalcHitInfo(new Point(e.X, e.Y)).RowHandle >= 0)
            {
                // Cursor.Position is in screen coordinates, which ShowPopup takes, unlike the
                // client-relative e.X and e.Y.
                gridPopupMenu.ShowPopup(Cursor.Position);
            }
        }

        /// <summary>
        /// The grid of the tab shown now.
        /// </summary>
        GridView ActiveGridView
        {
            get
            {
                // Any tab other than logs or history, the devices tab included, gives the devices
                // grid.
                if (view.ViewTabControl.SelectedTabPage == view.LogsTabPage) return LogGridView;
                if (view.ViewTabControl.SelectedTabPage == view.HistoryTabPage) return HistoryGridView;
                return view.MasterGridView;
            }
        }

        /// <summary>
        /// Acts on whichever grid's tab is shown.
        /// </summary>
        public void SelectAll()
        {
            ActiveGridView.SelectAll();
        }

        void GroupDevicesBy(string fieldName)
        {
            // Exactly the column whose field name matches gets group index 0 and all others -1, so
            // one field groups at a time; ViewByZone, for example, groups by Zone and ungroups
            // Node. Passing null matches no column and ungroups all.
            foreach (GridColumn column in view.MasterGridView.Columns)
            {
                column.GroupIndex = column.FieldName == fieldName ? 0 : -1;
            }
            view.DataGrid.RefreshDataSource();
            if (autoExpand)
            {
                view.MasterGridView.ExpandAllGroups();
            }
        }

        public void ViewByNode()
        {
            GroupDevicesBy("Node");
        }

        public void ViewByZone()
        {
            GroupDevicesBy("Zone");
        }

        public void ViewByDeviceType()
        {
            GroupDevicesBy("BaseMeasurement");
        }

        public void ViewByLoop()
        {
            GroupDevicesBy("Loop");
        }

        public void ViewAllDevices()
        {
            GroupDevicesBy(null);
        }

        public void AutoExpandGroups(bool expand)
        {
            autoExpand = expand;
            // Turning the option off leaves groups as they are; only turning it on expands them at
            // once.
            if (expand)
            {
                ExpandAll();
            }
        }

        public void ExpandAll()
        {
            view.MasterGridView.ExpandAllGroups();
        }

        public void CollapseAll()
        {
            view.MasterGridView.CollapseAllGroups();
        }

        /// <summary>
        /// The selected devices, each with the category its row holds.
        /// </summary>
        IList<PointTO> SelectedPoints()
        {
            List<PointTO> points = new List<PointTO>();
            foreach (int handle in view.MasterGridView.GetSelectedRows())
            {
                DataRowView row = view.MasterGridView.GetRow(handle) as DataRowView;
                if (row != null)
                {
                    PointTO point = new PointTO(row.Row);
                    // A CategoryId cell holding DBNull or anything else that is not a Guid becomes
                    // Guid.Empty.
                    point.CategoryId = row["CategoryId"] is Guid ? (Guid)row["CategoryId"] : Guid.Empty;
                    points.Add(point);
                }
            }
            // Points are sorted by PointId whatever the selection order, so rows picked as ids 7
            // then 3 come back as 3 then 7.
            return points.OrderBy(point => point.PointId).ToList();
        }

        public void AssignCategories(CategoryTO categoryto)
        {
            // The services receive the sorted selection; the map and devices grid are then
            // refreshed so the new titles show.
            services.AssignCategory(categoryto, SelectedPoints(), false);
            UpdatePointEntries();
        }

        public void UnAssignCategories()
        {
            services.UnAssignCategory(SelectedPoints(), false);
            UpdatePointEntries();
        }

        public bool CanAssignCategory()
        {
            // True only on the devices tab with at least one row selected and at least one
            // category existing; the checks stop at the first false one.
            return ActiveGridView == view.MasterGridView && view.MasterGridView.SelectedRowsCount > 0 && services.GetCategoryCount() > 0;
        }

        public bool CanUnassignCategory()
        {
            // The services decide from the selected points whether unassigning applies; the list
            // is built anew on every call.
            return ActiveGridView == view.MasterGridView && view.MasterGridView.SelectedRowsCount > 0 && services.CategoryAssignedInPoints(SelectedPoints());
        }

        public void ShowColumnHeaders(bool show)
        {
            // Marshals to the UI thread like ServicesNodeChanged; the single flag sets both
            // headers and group panel on all three grids.
            if (view.DataGrid.InvokeRequired)
            {
                view.Invoke(new MethodInvoker(delegate { ShowColumnHeaders(show); }));
                return;
            }
            foreach (GridView gridView in new[] { view.MasterGridView, LogGridView, HistoryGridView })
            {
                gridView.OptionsView.ShowColumnHeaders = show;
                gridView.OptionsView.ShowGroupPanel = show;
            }
        }

        public void UpdatePointEntries()
        {
            // Categories are read before the redraw so category cells show the current titles.
            ReadCategories();
            view.DataGrid.RefreshDataSource();
        }

        public void UpdateLogEntries()
        {
            view.LogGrid.RefreshDataSource();
        }

        public void UpdateHistoryEntries()
        {
            view.HistoryGrid.RefreshDataSource();
        }

        /// <summary>
        /// Shows only the rows that fit a filter's query; an empty query shows every row. A grid
        /// whose rows lack a column the query names is not filtered.
        /// </summary>
        public void ApplyFilterQueryToGrids(string query)
        {
            foreach (GridControl grid in new[] { view.DataGrid, view.LogGrid, view.HistoryGrid })
            {
                // A DataTable source is reached through IListSource, whose GetList gives its
                // default DataView; a grid whose source yields no DataView is left unfiltered.
                IListSource source = grid.DataSource as IListSource;
                DataView rows = source == null ? grid.DataSource as DataView : source.GetList() as DataView;
                if (rows != null)
                {
                    // The regular expression wraps each bracketed column name followed by LIKE or
                    // NOT LIKE, so "[Node] LIKE '1%'" becomes "Convert([Node], 'System.String')
                    // LIKE '1%'"; a null query throws ArgumentNullException, which this catch does
                    // not take.
                    try
                    {
                        // DataView compares text alone with LIKE: a keyed column (a number, a
                        // GUID) is compared as its text.
                        rows.RowFilter = Regex.Replace(query, @"(\[[^\]]+\])(\s+(NOT\s+)?LIKE\s)", "Convert($1, 'System.String')$2");
                    }
                    catch (EvaluateException)
                    {
                        // Clearing also drops any filter an earlier query set on this grid.
                        rows.RowFilter = "";
                    }
                    grid.RefreshDataSource();
                }
            }
        }

        bool Option(string option)
        {
            // Convert.ToBoolean gives false for a null option, parses "True" or "False" in any
            // case, and throws FormatException on any other string.
            return Convert.ToBoolean(services.GetOption(option));
        }

        /// <summary>
        /// Links the grids the options include to the view's printing system, under a title that
        /// names the filter; the category column goes along only where the options say so.
        /// </summary>
        DevExpress.XtraPrinting.PrintingSystem PrintingSystemFor(string filterCaption)
        {
            DevExpress.XtraPrinting.PrintingSystem printingSystem = view.PrintingSystem;
            // A caption " Alarms " is trimmed, so the document is named by the app name, " - " and
            // "Alarms"; a null caption throws.
            printingSystem.Document.Name = resourceManager.GetString("Str_App_Name") + " - " + filterCaption.Trim();
            // The view's one printing system is reused, so links from the last print or export are
            // cleared first.
            printingSystem.Links.Clear();
            // Hiding the category column here changes the live grid too; every caller shows it
            // again once output is done.
            view.MasterGridView.Columns["CategoryId"].Visible = Option("IncludeCategories");
            foreach (var part in new[] { Tuple.Create("IncludeDevices", view.DataGrid), Tuple.Create("IncludeLogs", view.LogGrid), Tuple.Create("IncludeHistories", view.HistoryGrid) })
            {
                if (Option(part.Item1))
                {
                    // Refreshing first makes the link print the current rows; links are added in
                    // the order devices, logs, histories, each in landscape.
                    part.Item2.RefreshDataSource();
                    printingSystem.Links.Add(new DevExpress.XtraPrinting.PrintableComponentLink { Component = part.Item2, PrintingSystemBase = printingSystem, Landscape = true });
                }
            }
            return printingSystem;
        }

        /// <summary>
        /// Writes the document to the file the user picks, then opens it where the options ask.
        /// </summary>
        void Export(string filterCaption, string fileFilter, Action<DevExpress.XtraPrinting.PrintingSystem, string> export)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = resourceManager.GetString("Str_Save_As_Caption");
                dialog.Filter = fileFilter;
                // Cancelling the save dialog returns before the printing system or the category
                // column is touched.
                if (dialog.ShowDialog(view.Parent) != DialogResult.OK)
                {
                    return;
                }
                export(PrintingSystemFor(filterCaption), dialog.FileName);
                view.MasterGridView.Columns["CategoryId"].Visible = true;
                if (Option("OpenFileAfterExport"))
                {
                    Open(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Hands a file to the desktop's opener (xdg-open on Unix, where a document cannot be
        /// started itself); where none can open it, the user is told.
        /// </summary>
        void Open(string file)
        {
            // Shared by both failure paths: a start that throws Win32Exception and, on Unix,
            // xdg-open exiting with a nonzero code.
            Action failed = () => MessageBox.Show(view.Parent, resourceManager.GetString("Str_Cannot_Open_File") + "\n\n" + file, resourceManager.GetString("Str_App_Name"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            try
            {
                if (Environment.OSVersion.Platform != PlatformID.Unix)
                {
                    // Off Unix the file name goes straight to Process.Start; a Win32Exception from
                    // it shows the failure message.
                    Process.Start(file);
                    return;
                }
                // The path is quoted as one argument; EnableRaisingEvents is needed for Exited to
                // fire, and SynchronizingObject makes it run on the form's thread when view.Parent
                // is an ISynchronizeInvoke.
                Process opener = new Process { StartInfo = new ProcessStartInfo("xdg-open", "\"" + file + "\"") { UseShellExecute = false }, EnableRaisingEvents = true, SynchronizingObject = view.Parent as ISynchronizeInvoke };
                // ExitCode is read only after xdg-open exits, by which time Open itself has
                // already returned.
                opener.Exited += (sender, e) => { if (opener.ExitCode != 0) failed(); };
                opener.Start();
            }
            catch (Win32Exception)
            {
                failed();
            }
        }

        public void SaveAsHtml(string filterCaption)
        {
            Export(filterCaption, "HTML (*.html)|*.html", (printingSystem, file) => printingSystem.ExportToHtml(file));
        }

        public void SaveAsPdf(string filterCaption)
        {
            Export(filterCaption, "PDF (*.pdf)|*.pdf", (printingSystem, file) => printingSystem.ExportToPdf(file));
        }

        public void SaveAsXlsx(string filterCaption)
        {
            Export(filterCaption, "Excel (*.xlsx)|*.xlsx", (printingSystem, file) => printingSystem.ExportToXlsx(file));
        }

        public void SendToPrinter(string filterCaption)
        {
            // PrintDlg lets the user choose a printer first; the category column is shown again
            // afterwards either way.
            PrintingSystemFor(filterCaption).PrintDlg();
            view.MasterGridView.Columns["CategoryId"].Visible = true;
        }

        public void QuickPrint(string filterCaption)
        {
            // Print sends straight to the default printer with no dialog.
            PrintingSystemFor(filterCaption).Print();
            view.MasterGridView.Columns["CategoryId"].Visible = true;
        }

        public void SaveLayout(string fileName)
        {
            // The folder of the file is created when missing before the dock manager writes to it;
            // only the dock layout goes into the file.
            if (!Directory.Exists(Path.GetDirectoryName(fileName)))
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));

            view.DockManager.SaveLayoutToXml(fileName);
        }
    }
}
